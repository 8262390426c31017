using System;
using System.Xml.Serialization;
using NetworkLayer.Utilitaires;
using TemplateObjet;
using logger;

namespace EditionsSpec.Cron
{
	/// <summary>
	/// Settings for the photo export task, serialized as XML.
	/// </summary>
	public class ExportPhotosCronArgs : SerializableXml<ExportPhotosCronArgs>
	{
		/// <summary>
		/// Uri "FTP" pour envoyer l'export.
		/// </summary>
		public VNWURL FTP_URL = new VNWURL();

		/// <summary>
		/// XML du filtre.
		/// </summary>
		public string Filters = "";

		/// <summary>
		/// Target size passed to the resize routine, with Strict and HTMLColor.
		/// </summary>
		public Int32 Width = 512;
		public Int32 Height = 512;
		public bool Strict = false;
		public string HTMLColor;
		/// <summary>
		/// Prefix for uploaded files: photo number 42 becomes "photo-42.jpg".
		/// </summary>
		public string Filename = "photo-";

		/// <summary>
		/// Informer par email du bon déroulement de l'export.
		/// </summary>
		public bool Inform = true;
	}
}
