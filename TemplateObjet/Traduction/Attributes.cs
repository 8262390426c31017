using System;

namespace TemplateObjet.Traduction
{
	/// <summary>
	/// Libellé (texte français à traduire) d'un champ de paramétrage
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public class TraductionAttribute : Attribute
	{
		public readonly string Texte;

		public TraductionAttribute(string Texte)
		{
			this.Texte = Texte;
		}
	}

	/// <summary>
	/// Bulle d'aide d'un champ de paramétrage, décrivant la valeur attendue côté serveur
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public class ToolTipServeurAttribute : Attribute
	{
		public readonly string Texte;

		public ToolTipServeurAttribute(string Texte)
		{
			this.Texte = Texte;
		}
	}

	/// <summary>
	/// La valeur du champ est obligatoire
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public class ValueRequis : Attribute
	{
	}

	/// <summary>
	/// La valeur du champ doit être une adresse électronique
	/// </summary>
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false)]
	public class ValueEmail : Attribute
	{
	}
}
