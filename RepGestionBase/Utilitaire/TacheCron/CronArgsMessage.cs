using System;
using TemplateObjet;
using System.Xml.Serialization;
using LoadResources;

/// <summary>
/// Classe de stockage des arguments pour le message
/// </summary>
namespace RepGestionBase.Utilitaire.TacheCron 
{
	/// <summary>
    /// Arguments de type de message
    /// </summary>
    [Serializable]
    public class CronArgsMessage : SerializableXml<CronArgsMessage>
    {
		#region Attributs Membres serialisables
		/// <summary>
        /// Message a faire passer
        /// </summary>
        public string Message = "";
        /// <summary>
        /// Section message envoyé a tous
        /// </summary>
        public bool SendToAllNetwork = false;
		#endregion
		#region Constructeurs
		/// <summary>
		/// Parameterless constructor required by XML deserialization. The defaults are an empty
		/// message sent only locally.
		/// </summary>
		public CronArgsMessage()
        {
        }

		#endregion
	}
}
