/*
 * Holds the XML-serializable choice of which data flow to the supervising service, upload,
 * download or both, a scheduled task pauses or resumes. The default resumes both directions.
 */
using System;
using TemplateObjet;
using System.ComponentModel;

namespace RepGestionBase.Utilitaire.TacheCron 
{
	/// <summary>
    /// Arguments de type de contrôle de la réplication
    /// </summary>
    [Serializable]
    public class CronArgsCtrlRep : SerializableXml<CronArgsCtrlRep>
    {
		#region Attributs Membres serialisables
		/// <summary>
        /// Le type d'action
        /// </summary>
        public TypeCtrlRep TypeCtrl = TypeCtrlRep.ResumeUploadAndDownload;
        /// <summary>
        /// Liste les différents comportements possibles
        /// </summary>
        public enum TypeCtrlRep
        {
            /// <summary>
            /// The values run 0 to 5 in pause/resume pairs: upload, then download, then both. Each
            /// Description holds the French label for its action.
            /// </summary>
            [Description("Arrêter l'envoi des données vers le service superviseur")]
            PauseUpload = 0, [Description("Reprendre l'envoi des données vers le service superviseur")]
            ResumeUpload = 1, [Description("Arrêter la réception des données depuis le service superviseur")]
            PauseDownload = 2, [Description("Reprendre la réception des données depuis le service superviseur")]
            ResumeDownload = 3, [Description("Arrêter l'envoi vers, et la réception des données depuis, le service superviseur")]
            PauseUploadAndDownload = 4, [Description("Reprendre l'envoi vers, et la réception des données depuis, le service superviseur")]
            ResumeUploadAndDownload = 5,
        };

		#endregion
		#region Constructeurs
		/// <summary>
		/// Needs no setup, because TypeCtrl already defaults to ResumeUploadAndDownload.
		/// </summary>
		public CronArgsCtrlRep()
        {
        }
		#endregion
	}
}
