using System;
using System.Xml.Serialization;
using TemplateObjet;
using LoadResources;

/// <summary>
/// Classe de stockage des arguments pour la sauvegarde ftp
/// </summary>
namespace RepGestionBase.Utilitaire.TacheCron 
{
	/// <summary>
    /// Arguments pour la sauvegarde ftp
    /// </summary>
    [Serializable]
    public class CronArgsSaveBDD : SerializableXml<CronArgsSaveBDD>
    {
		#region Attributs Membres serialisables
		/// <summary>
        /// NetworkLayer.Utilitaires.VNWURL du serveur ftp en sortie du fichier
        /// </summary>
        public NetworkLayer.Utilitaires.VNWURL FTP_URL = new NetworkLayer.Utilitaires.VNWURL();
        /// <summary>
        /// Nom du fichier de sortie s'il y a écriture sur disque
        /// </summary>
        public string Name = ""+LoadPack.ProductName + "-{j}";
		#endregion
		#region Constructeurs
		public CronArgsSaveBDD()
        {
        }

		#endregion
		#region Propriétés
		/// <summary>
		/// Not serialized. Recomputed from the current time at each read, with the same
		/// placeholders as CronArgsReport.FileName but with the ".rensaren.sav" extension.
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
                           .Replace("{s}", string.Format("{0:00}", Today.Second)) + ".rensaren.sav";
            }
        }

		#endregion
	}
}
