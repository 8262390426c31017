using System;
using System.Xml.Serialization;
using DalvaFen;
using LoadResources;
using TemplateObjet;

namespace norteRo.Utilitaire.Inventaires
{
	/// <summary>
	/// Classe contenant les informations sur un inventaire
	/// </summary>
	public class Inventaire : SerializableXml<Inventaire>
	{
		/// <summary>
		/// Numéro de l'invenaire en cours
		/// </summary>
		public string NoInvent;
		/// <summary>
		/// Date de l'inventaire
		/// </summary>
		public DateTime Date;
		/// <summary>
		/// Nom de l'inventaire en cours
		/// </summary>
		public string Name;
		/// <summary>
		/// Si correspond à vrai, conserve les quantité, dans le cas contraire, les quantités
		/// sont remises à 0 en démarrant l'inventaire
		/// </summary>
		public bool KeepQty;
		/// <summary>
		/// Indique si l'inventaire en cours à commencée
		/// </summary>
		public bool Private;
		/// <summary>
		/// Filtre XML pour cet inventaire
		/// </summary>
		public string XMLFilter;
		/// <summary>
		/// Etat de l'inventaire en cours
		/// </summary>
		public InventaireStates State;
		/// <summary>
		/// Liste des numéros des monnaies qui seront affectées par tout ajustement 
		/// d'inventaire
		/// </summary>
		public string NoMonnaies;
		/// <summary>
		/// Numéro de l'entité à affecter pour l'ajustement de stock en multi-devise
		/// </summary>
		public string Ajust_NoEntMulti;
		/// <summary>
		/// Si correspond à vrai, l'inventaire a été modifié depuis son dernier enregistrement
		/// </summary>
		public bool HaveBeenModified;

		public string GetFilterQuery()
		{
			// This is the fixed FROM clause that the filter for this inventory builds on;
			// conditions may only reference these three tables.
			return "FROM article, critmod, modele";
		}

		/// <summary>
		/// constructeur par défaut
		/// </summary>
		public Inventaire()
		{
			this.NoInvent = "";
			// The default date is yesterday relative to creation time, and the default name is
			// built from the same day.
			this.Date = DateTime.Now.AddDays(-1);
			this.Name = LoadPack.StringFormat("Inventaire du {0}",DateTime.Now.AddDays(-1).ToLongDateString());
			this.KeepQty = false;
			this.Private = false;
			this.XMLFilter = "";
			// A new inventory starts Stopped, not private and unmodified; KeepQty false means
			// quantities are reset to 0 when it is started.
			this.State = InventaireStates.None;
			this.NoMonnaies = "";
			this.Ajust_NoEntMulti = "";
			this.HaveBeenModified = false;
		}
	}
}
