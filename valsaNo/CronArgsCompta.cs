using System.Collections.Generic;
using NetworkLayer.Utilitaires;
using DalvaFen;

namespace valsaNo
{
	/// <summary>
	/// Paramètres du cron d'export comptable.
	/// </summary>
	public class CronArgsCompta : TemplateObjet.SerializableXml<CronArgsCompta>
	{
		/// <summary>
		/// Formatage de date par défaut.
		/// </summary>
		public static string			DateDefaut()
			{return "yyyy-MM-dd";}

		/// <summary>
		/// Url des points de vente desquels on doit extraire les ventes à synchroniser.
		/// </summary>
		public VNWURL					URL				= new VNWURL();
		
		/// <summary>
		/// Nomre de jours d'exportation, à compter de la date du jour.
		/// </summary>
		public int						NbJours			= 10;
		
		/// <summary>
		/// Force l'export en fonction des dates choisies, sinon export à partir d'une date de batch.
		/// </summary>
		public bool						ForceExport		= false;
		
		/// <summary>
		/// Date de début, de fin et passage d'export.
		/// </summary>
		public System.DateTime			DateDeb			= System.DateTime.Now;
		/// <summary>
		/// Both dates default to the moment the object is created. They only limit the export when
		/// ForceExport is false.
		/// </summary>
		public System.DateTime			DateFin			= System.DateTime.Now;
		
		/// <summary>
		/// Liste des magasins autorisés à l'extraction en exclusion.
		/// </summary>
		public List<string>				ListeMagasin	= new List<string>();

		/// <summary>
		/// Liste des journaux sélectionnés.
		/// </summary>
		public List<JournauxCompta>		ListJournaux	= new List<JournauxCompta>();
		
		/// <summary>
		/// Adresse mail de destination.
		/// </summary>
		public string					EmailAddress	= "";
		
		/// <summary>
		/// Objet du mail envoyé.
		/// </summary>
		public string					EmailSubject	= "";
		
		/// <summary>
		/// Format des dates dans le fichier.
		/// </summary>
		public string					FormatDate		= DateDefaut();

		/// <summary>
		/// Fichier entête.
		/// </summary>
		public bool						Entete			= true;
		
		/// <summary>
		/// Format UTF8.
		/// </summary>
		public bool						UTF8			= false;
		
		/// <summary>
		/// Inclure les règlements de FCJ ?
		/// </summary>
		public bool						IncludeFCJRegl	= false;
		
		/// <summary>
		/// Code de monnaie. E = Euros, F = Francs.
		/// </summary>
		public string					Monnaies		= "E";
		
		/// <summary>
		/// Séparateur décimal. . = Anglais, , = Autres.
		/// </summary>
		public string					Decimal			= ".";
		
		/// <summary>
		/// Extension du fichier à exporter.
		/// </summary>
		public string					Extension		= "csv";
		
		/// <summary>
		/// Format du fichier exporté.
		/// </summary>
		public FormatCompta				Format			= FormatCompta.Normal;
		
		/// <summary>
		/// Export par entête de vente.
		/// </summary>
		public bool						EntVte			= false;
	}
}
