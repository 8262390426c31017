using System.Collections.Generic;
using System.Data;
using System.IO;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace valsaNo
{
	/// <summary>
	/// Données passées dans le cron.
	/// </summary>
	internal class Data
	{
		/// <summary>
		/// Objet d'écriture de fichier.
		/// </summary>
		public StreamWriter					Flux			= null;

		/// <summary>
		/// Objet qui permet d'afficher une progressBar dans TPE.
		/// </summary>
		public ProgressTraitment			CronTraitment	= null;

		/// <summary>
		/// Connection SQL.
		/// </summary>
		public IDbConnection				SqlConnection	= null;

		/// <summary>
		/// Paramètres des ancienne version du cron.
		/// </summary>
		public CronArgsCompta				CronArgsCompta	= null;
		
		/// <summary>
		/// Dictionnaire des entêtes de vente ou de réception de marchandises modifiées.
		/// </summary>
		public Dictionary<string, bool>		DicEnt			= new Dictionary<string, bool>();
		
		/// <summary>
		/// Valeurs paramétrables de l'utilisateur.
		/// </summary>
		public IParamsValues				UserParam		= null;

		/// <summary>
		/// Opérateur ASCII 16.
		/// </summary>
		public static string GetTextASCII(string chaine16)
		{
			// This returns its argument unchanged.
			return chaine16;
		}
	}
}
