/*
 * XML-serialisable settings of a data export: the SQL query blocks, delivery targets, file naming,
 * CSV formatting and the date used for <date> markers. Export reads these fields and calls
 * FileName once per output file.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using NetworkLayer.Utilitaires;
using TemplateObjet;
using logger;
using RepGestionSQL;

namespace EditionsSpec.Cron
{
	public class ExportCronArgs : SerializableXml<ExportCronArgs>
	{
		/// <summary>
		/// One SELECT of the export. Its fragments are Base64 UTF-8 SQL, and Ensemble joins it to
		/// the following block.
		/// </summary>
		public class BlockRequet
		{
			public string b64SqlQueryFields = "";
			public string b64SqlQueryJoin = "";
			public string b64SqlQueryWhere = "";
			public string b64SqlQueryNext = "";
			public Ensemble Ensemble = Ensemble.UNION;
		}

		public List<BlockRequet> ListRequet = new List<BlockRequet>();

		/// <summary>
		/// Base64 SQL appended after the parenthesised combination, only when there is more than
		/// one block.
		/// </summary>
		public string b64SqlQueryUnion = string.Empty;
		// Fonction voulant transformer les {y}, {m}, etc de l'export en la date actuelle.
		public string FileName(Int32 Code_magasin)
		{
			// Now is read once, so all placeholders refer to the same instant. {j} gives the
			// English day name such as Monday, {ja} gives the day of year in three digits (5 gives
			// 005), and {mag:3} with code 7 gives 007.
			DateTime Dnow = DateTime.Now;

			return Name
				.Replace("{y}",		Dnow.Year.ToString() )
				.Replace("{y2}",	Dnow.Year.ToString().Substring(2) )
				.Replace("{m}",		string.Format("{0:00}", Dnow.Month))
				.Replace("{d}",		string.Format("{0:00}", Dnow.Day))
				.Replace("{j}",		Dnow.DayOfWeek.ToString())
				.Replace("{ja}",	string.Format("{0:000}", Dnow.DayOfYear))
				.Replace("{h}",		string.Format("{0:00}", Dnow.Hour))
				.Replace("{i}",		string.Format("{0:00}", Dnow.Minute))
				.Replace("{s}",		string.Format("{0:00}", Dnow.Second))
				.Replace("{mag:1}",	string.Format("{0:0}", Code_magasin))
				.Replace("{mag:2}",	string.Format("{0:00}", Code_magasin))
				.Replace("{mag:3}",	string.Format("{0:000}", Code_magasin))
				.Replace("{mag:4}",	string.Format("{0:0000}", Code_magasin))
				.Replace("{mag:5}",	string.Format("{0:00000}", Code_magasin));
		}


		/// <summary>
		/// Uri "FTP" pour envoyer l'export.
		/// </summary>
		public VNWURL FTP_URL = new VNWURL();

		/// <summary>
		/// Adresse pour la gestion des envois d'email.
		/// </summary>
		public string EmailAddress = string.Empty;

		public string EmailSubject = string.Empty;

		/// <summary>
		/// Nom du fichier.
		/// </summary>
		public string Name = "export-{y}-{m}-{d}-{h}-{i}.csv";
		/// <summary>
		/// XML du filtre.
		/// </summary>
		public string Filters = string.Empty;

		/// <summary>
		/// compression des fichiers?
		/// </summary>
		public bool Compression = false;

		public bool OptionEOF = false;

		/// <summary>
		/// Export also accepts a decimal character code or the word tab here.
		/// </summary>
		public string Separateur = ";";

		public ExportTypeEncapsulationChamps TypeEncapsulation = ExportTypeEncapsulationChamps.Always;
		public char Encapsulateur = '\"';
		public ExportEncodage Encodage = ExportEncodage.UTF8;

		public bool UseDate = false;
		public DateTime Date = DateTime.MinValue;
	}
}
