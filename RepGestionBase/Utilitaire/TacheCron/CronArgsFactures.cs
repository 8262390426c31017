using System;
using TemplateObjet;
using System.ComponentModel;
using DalvaFen.Formats;
using LoadResources;

/// <summary>
/// Classe de stockage des arguments pour le rapport de factures client
/// </summary>
namespace RepGestionBase.Utilitaire.TacheCron 
{
	/// <summary>
    /// Arguments pour le rapport des factures client
    /// </summary>
    [Serializable]
    public class CronArgsFactures : SerializableXml<CronArgsFactures>
    {
		#region Attributs Membres serialisables
		/// <summary>
        /// Notes de la facture
        /// </summary>
        public string Notes = "";
        /// <summary>
        /// Avec ou sans Siret
        /// </summary>
        public bool MontrerSIRET = true;

        /// <summary>
        /// Imprime les titres en MIXE (Under_score vers Under score)
        /// </summary>
        public bool TitreMixe = true;

        /// <summary>
        /// Modèle pour imprimer le type d'article
        /// </summary>
        public TypeModele DesignationModele = TypeModele.Modele | TypeModele.LibCritere | TypeModele.LibModele;

        /// <summary>
        /// Photo des articles sur la facture
        /// </summary>
        public PhotoFacture TypePhoto = PhotoFacture.None;
        /// <summary>
        /// Stored values 0 to 2 are persisted in the settings. Keep them stable.
        /// </summary>
        public enum PhotoFacture
        {
            [Description("Sans photo")]
            None = 0,
            [Description("Petite photo")]
            Min = 1,
            [Description("Grande photo")]
            Max = 2,
        }
        /// <summary>
        /// Sortie seulement les clients ayants effectués au moins une fois un achat
        /// </summary>
        public bool SeulementClientAvecAchat = true;

        /// <summary>
        /// N'impirme que les factures ayant un solde non nul
        /// </summary>
        public bool SeulementFactureAvecSoldeNonNul = true;

        /// <summary>
        /// Sortie en euro ou monnaie saisie
        /// </summary>
        public bool EquivSecondeMonnaie = false;

        /// <summary>
        /// La monnaie à utiliser 0 pour la monnaie principale
        /// </summary>
        public string NoDevise = "0";
        /// <summary>
        /// Traduire les montants de la facture dans la monnaie du pays du client
        /// </summary>
        public bool Traduire = false;

        /// <summary>
        /// Utilisé les montants de TTC au lieu du HT
        /// </summary>
        public bool UseTTC = false;

        /// <summary>
        /// Date de l'éxigibilité par defaut.
        /// Date du jour + 1 mois
        /// </summary>
        public DateTime Exigibilite = DateTime.Now.AddMonths(1);

        /// <summary>
        /// The numeric values are persisted. Reordering the members would change the sort of saved
        /// jobs.
        /// </summary>
        public enum FacturesSortMethods
        {   
            [Description("Nom")]
            Nom = 0,
            [Description("Codes postaux")]
            CodePostaux = 1,
            [Description("Date de facturation")]
            Date = 2
        };
        public FacturesSortMethods Sorting = FacturesSortMethods.Nom;

        /// <summary>
        /// Les options du rapport
        /// </summary>
        public CronArgsReport ReportOptions = new CronArgsReport();
        /// <summary>
        /// Les émetteurs possibles de la facture
        /// </summary>
        public enum FacturesAdrMethods
        {
            /// <summary>
            /// Value 4 (Autre) is the case in which the Custom* fields below supply the issuer
            /// details.
            /// </summary>
            SocieteVendeuse = 0,
            MagasinVendeur = 1,
            Societe = 2,
            Magasin = 3,
            Autre = 4,
        };
        public FacturesAdrMethods Emetteur = FacturesAdrMethods.SocieteVendeuse;

        /// <summary>
        /// Les champs sont scannés et remplacés automatiquement à la volée lors de l'envoi (cf. remplacement standard des rapports: {y}, {m} {j}, {d}...)
        /// </summary>
        public string CustomNo = "";
        /// <summary>
        /// The placeholder replacement described for CustomNo applies to these fields as well.
        /// </summary>
        public string CustomNom = "";
        public string CustomAdr1 = "";
        public string CustomAdr2 = "";
        public string CustomCP = "";
        public string CustomVille = "";
        public string CustomPays = "";
        public string CustomTel = "";
        public string CustomFax = "";
        public string CustomEmail = "";
        public string CustomSite = "";
        public string CustomSIRET = "";

		#endregion
		#region Constructeurs
		public CronArgsFactures()
        {
            // Overrides the generic report name so the file name carries the report type and a
            // timestamp down to the minute.
            ReportOptions.Name = LoadResources.LoadPack.ProductName + "-" + LoadResources.LoadPack.Translate("Factures_clients") + "-{y}-{m}-{d}-{h}-{i}";
        }

		#endregion
	}
}
