using System;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;

namespace TemplateObjet
{
	/// <summary>
	/// Lecture des attributs portés par les membres d'énumération ([Description], [Category], ...)
	/// </summary>
	public static class EnumDescription
	{
		/// <summary>
		/// Le champ de l'énumération correspondant à Value (null si Value n'est pas un membre déclaré)
		/// </summary>
		private static FieldInfo ReturnField(object Value)
		{
			if (Value == null || !(Value is Enum))
				return null;
			string Nom = Enum.GetName(Value.GetType(), Value);
			if (Nom == null)
				return null;
			return Value.GetType().GetField(Nom, BindingFlags.Public | BindingFlags.Static);
		}

		/// <summary>
		/// Retourne l'attribut de type AttributeType porté par le membre d'énumération Value (null s'il n'en a pas)
		/// </summary>
		public static Attribute ReturnAttribute(Type AttributeType, object Value)
		{
			FieldInfo Field = ReturnField(Value);
			if (Field == null)
				return null;
			object[] Attributes = Field.GetCustomAttributes(AttributeType, false);
			// Une valeur sous plusieurs noms : l'attribut du nom qui le porte
			foreach (FieldInfo Autre in Value.GetType().GetFields(BindingFlags.Public | BindingFlags.Static))
				if (Attributes.Length == 0 && Equals(Autre.GetValue(null), Value))
					Attributes = Autre.GetCustomAttributes(AttributeType, false);
			return Attributes.Length > 0 ? (Attribute)Attributes[0] : null;
		}

		/// <summary>
		/// Retourne la description ([Description]) de Value traduite dans la langue de l'interface, ou son nom s'il n'en a pas
		/// </summary>
		public static string ReturnDescription(object Value)
		{
			return ReturnDescription(LoadResources.LoadPack.CurrentLangage, Value);
		}

		/// <summary>
		/// La même description, appelée sur la valeur : Operation.ReturnDescription()
		/// </summary>
		public static string ReturnDescription(this Enum Value)
		{
			return ReturnDescription((object)Value);
		}

		/// <summary>
		/// Retourne la description ([Description]) de Value pour la culture Culture, ou son nom s'il n'en a pas
		/// </summary>
		public static string ReturnDescription(CultureInfo Culture, object Value)
		{
			if (Value == null)
				return "";
			DescriptionAttribute Description = ReturnAttribute(typeof(DescriptionAttribute), Value) as DescriptionAttribute;
			if (Description == null)
				return Value.ToString();
			return LoadResources.LoadPack.Translate(Culture, Description.Description);
		}

		/// <summary>
		/// Retourne la description ([Description]) de Value, ou "" s'il n'en a pas
		/// </summary>
		public static string ReturnDescriptionIfExists(CultureInfo Culture, object Value)
		{
			DescriptionAttribute Description = ReturnAttribute(typeof(DescriptionAttribute), Value) as DescriptionAttribute;
			if (Description == null)
				return "";
			return LoadResources.LoadPack.Translate(Culture, Description.Description);
		}

		/// <summary>
		/// Retourne les descriptions de tous les membres de l'énumération EnumType, dans l'ordre des valeurs
		/// </summary>
		public static string[] ReturnDescriptions(Type EnumType)
		{
			Array Values = Enum.GetValues(EnumType);
			string[] Result = new string[Values.Length];
			for (int i = 0; i < Values.Length; i++)
				Result[i] = ReturnDescription(Values.GetValue(i));
			return Result;
		}

		/// <summary>
		/// Retourne la catégorie ([Category]) de Value, ou "" s'il n'en a pas
		/// </summary>
		public static string ReturnCategory(object Value)
		{
			CategoryAttribute Category = ReturnAttribute(typeof(CategoryAttribute), Value) as CategoryAttribute;
			if (Category == null)
				return "";
			return LoadResources.LoadPack.Translate(Category.Category);
		}

		/// <summary>
		/// Retourne le nom d'icône de Value : le nom du membre, identique dans toutes les langues
		/// </summary>
		public static string ReturnIcon(object Value)
		{
			if (Value == null)
				return "";
			return Value.ToString();
		}
	}

	/// <summary>
	/// Attribut de membre d'énumération portant une valeur associée (Tag)
	/// </summary>
	public interface IAttributeEnum
	{
		object Tag { get; }
	}

	/// <summary>
	/// Lecture de la valeur (Tag) d'un attribut <see cref="IAttributeEnum"/> de type TAttribute porté par un membre
	/// d'énumération
	/// </summary>
	public static class AttributeEnum<TAttribute> where TAttribute : Attribute, IAttributeEnum
	{
		/// <summary>
		/// Le Tag de l'attribut TAttribute du membre Value, ou null si le membre ne le porte pas
		/// </summary>
		public static object Return(object Value)
		{
			TAttribute Attribute = EnumDescription.ReturnAttribute(typeof(TAttribute), Value) as TAttribute;
			if (Attribute == null)
				return null;
			return Attribute.Tag;
		}
	}

	/// <summary>
	/// Associe à un membre d'énumération le type de ses options
	/// </summary>
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = false)]
	public class OptionAttribut : Attribute
	{
		private readonly Type _Option;

		public OptionAttribut(Type Option)
		{
			_Option = Option;
		}

		/// <summary>
		/// Le type des options
		/// </summary>
		public Type Option
		{
			get { return _Option; }
		}
	}
}
