using System;
using TemplateObjet;
using System.Xml.Serialization;
using LoadResources;
using PdfSharp;
using VReport.Renderer;
using VReport.Utilitaires;
using VReport.Formaters;
using PdfSharp.Drawing;

/// <summary>
/// Classe de stockage des options communes au rapport
/// </summary>
namespace RepGestionBase.Utilitaire.TacheCron 
{
	/// <summary>
    /// Les options communes au rapport
    /// </summary>
    [Serializable]
    public class CronArgsReport : SerializableXml<CronArgsReport>
    {
		#region Attributs Membres serialisables
		/// <summary>
        /// NetworkLayer.Utilitaires.VNWURL du serveur ftp en sortie du fichier
        /// </summary>
        public NetworkLayer.Utilitaires.VNWURL FTP_URL = new NetworkLayer.Utilitaires.VNWURL();
        /// <summary>
        /// Adresse email de sortie du document
        /// </summary>
        public string EmailAddress = "";
        public string EmailSubject = "";

        /// <summary>
        /// No Destinataire
        /// </summary>
        public string NoDestinataire = "";
        /// <summary>
        /// Destinataire
        /// </summary>
        public string Destinataires = "";
        /// <summary>
        /// Nom du fichier de sortie s'il y a écriture sur disque
        /// </summary>
        public string Name = LoadPack.ProductName + "-{y}-{m}-{d}-{h}-{i}";
        /// <summary>
        /// Computed at each read from the current time and never serialized. Two reads a minute
        /// apart can return different names. Numeric fields are zero-padded, so month 3 gives "03"
        /// and minute 7 gives "07". {y2} is the last two digits of the year, {ja} is the
        /// three-digit day of the year, and {j} is the DayOfWeek enum name. ".pdf" is always
        /// appended.
        /// </summary>
        [XmlIgnore]
        public string FileName
        {
            get
            {
                DateTime Today = DateTime.Now;
                return Name.Replace("{y}", Today.Year.ToString()).Replace("{y2}", Today.Year.ToString().Substring(2))
                           .Replace("{m}", string.Format("{0:00}", Today.Month)).Replace("{d}", string.Format("{0:00}", Today.Day))
                           .Replace("{j}", string.Format("{0}", Today.DayOfWeek.ToString())).Replace("{ja}", string.Format("{0:000}", Today.DayOfYear))
                           .Replace("{h}", string.Format("{0:00}", Today.Hour)).Replace("{i}", string.Format("{0:00}", Today.Minute))
                           .Replace("{s}", string.Format("{0:00}", Today.Second)) + ".pdf";
            }
        }

        /// <summary>
        /// Options communes du rendering
        /// </summary>
        public bool DrawOptionFax = false;
        /// <summary>
        /// Options communes du rendering
        /// </summary>
        public bool DrawOptionClearEmptyLines = true;
        /// <summary>
        /// Options communes du rendering
        /// </summary>
        public bool DrawOptionLegends = true;
        /// <summary>
        /// Options communes du rendering
        /// </summary>
        public bool DrawOptionFilters = true;

        /// <summary>
        /// Passer cette option à true permet d'annuler l'envoie d'un fichier vide à la base de données comptable ou mail. Attention l'option supprime l'impression du rapport à l'écran
        /// </summary>
        public bool DontSendIfEmpty = true;

        /// <summary>
        /// Les filtres appliqué sous forme XML. A aller chercher parmis les éléments du report engine
        /// </summary>
        public string Filters = "";
        /// <summary>
        /// Les filtres de comparisons appliqué sous forme XML.
        /// </summary>
        public string ComparativeFilters = "";

        /// <summary>
        /// Culture du rendu, si vide prend la culture de l'utilisateur.
        /// </summary>
        public string RenderCultureCode = "";

        /// <summary>
        /// La page size du document de sortie
        /// </summary>
        public PageSize PageSize = PdfSharp.PageSize.A4;

        /// <summary>
        /// Les formats standards embarqués
        /// </summary>
        public ReportSpecialFormats SpecialFormat = ReportSpecialFormats.Standard;
		#endregion
		#region Constructeurs
		public CronArgsReport()
        {
        }
        public void AdvFormat(PDF PdfRenderer, IPrintableFormater pf)
        {
            switch (SpecialFormat)
            {
                // Unknown values fall back to the standard layout with the configured PageSize.
                case ReportSpecialFormats.Standard: default: PdfRenderer.PageType = PageSize; break;
                case ReportSpecialFormats.iPhone:
                    // The page size becomes Undefined so that the explicit 105 x 148 mm size and
                    // the 4 mm margins apply.
                    PdfRenderer.PageType = PdfSharp.PageSize.Undefined;
                    PdfRenderer.PageWidth = XUnit.FromMillimeter(105);
                    PdfRenderer.PageHeight = XUnit.FromMillimeter(148);
                    pf.PageMargins = new XMargins(XUnit.FromMillimeter(4).Point, XUnit.FromMillimeter(4).Point, XUnit.FromMillimeter(4).Point, XUnit.FromMillimeter(4).Point);
                    break;
            }
        }

        /// <summary>
        /// Only adds option bits, never clears them, so options already set on the report remain.
        /// </summary>
        public void ApplyOptions(VReport.VReport report)
        {
            if (DrawOptionClearEmptyLines)
                report.Options |= VReport.Constantes.ReportOptions.ClearEmptyLines;

            if (DrawOptionFax)
                report.Options |= VReport.Constantes.ReportOptions.Fax;

            if (DrawOptionFilters)
                report.Options |= VReport.Constantes.ReportOptions.Filters;

            if (DrawOptionLegends)
                report.Options |= VReport.Constantes.ReportOptions.Legends;
        }
		#endregion
	}
}
