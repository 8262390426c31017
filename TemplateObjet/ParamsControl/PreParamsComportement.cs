using System;
using TemplateObjet.ParamsControl.TypeParametre;

namespace TemplateObjet.ParamsControl
{
    /// <summary>
    /// Comportement de l'application pour l'utilisateur connecté : nombre de décimales, libellés des
    /// niveaux et catégories, valeurs par défaut des fiches, options de génération des codes barres,
    /// délais de l'interface… Un objet neuf porte les valeurs par défaut ; les modules les règlent
    /// d'après les paramètres (ApplyParams).
    /// </summary>
    public class PreParamsComportement
    {
        /// <summary>
        /// Affichage d'une colonne ou d'un champ facultatif (propriétés U…, stockées en entier, comme les lisent
        /// les listes et les fiches : -1 caché, 0 affiché, 1 affiché et obligatoire).
        /// </summary>
        public enum TypeUtilisation
        {
            Jamais = -1,
            SurDemande = 0,
            Toujours = 1
        }

        /// <summary>
        /// Ce que la mise à jour d'un client reprend des ventes.
        /// </summary>
        public enum TypeAMajClient
        {
            Achats = 0,
            ComptesEnBanque = 1,
            AchatsEtComptes = 2
        }

        /// <summary>
        /// Arrondi proposé par défaut : une tranche V1_1 à partir de 0 avec ses deux règles au
        /// centime, sans fin imposée (l'éditeur des tranches attend deux règles).
        /// </summary>
        public static Arrondi DefautArrondi()
        {
            Arrondi arrondi = new Arrondi();
            BorneArrondi borne = new BorneArrondi();
            borne.TArrondi = BorneArrondi.TypeArrondi.V1_1;
            borne.ArrondireAs.Add(new ArrondireA());
            borne.ArrondireAs.Add(new ArrondireA());
            arrondi.BorneArrondis.Add(borne);
            return arrondi;
        }

        #region Montants et tailles
        public int TailleDecimal { get; set; } = 2;
        public Arrondi Arrondi { get; set; } = DefautArrondi();
        public string MonnaieDefaut { get; set; } = "";
        public bool RbRemise { get; set; }
        /// <summary>Nombre maximal de tailles d'une grille.</summary>
        public int NombreMaxTaille { get; set; } = 20;
        /// <summary>Largeur par défaut d'une colonne de taille.</summary>
        public int TailleDefaut { get; set; } = 40;
        #endregion

        #region Libellés des niveaux, catégories et tarifs
        public string Niveau1 { get; set; } = "Niveau 1";
        public string Niveau2 { get; set; } = "Niveau 2";
        public string Niveau3 { get; set; } = "Niveau 3";
        public string Niveau4 { get; set; } = "Niveau 4";
        public string Categorie1 { get; set; } = "Catégorie 1";
        public string Categorie2 { get; set; } = "Catégorie 2";
        public string Categorie3 { get; set; } = "Catégorie 3";
        public string Categorie4 { get; set; } = "Catégorie 4";
        public string TarificationA { get; set; } = "Tarif A";
        public string TarificationB { get; set; } = "Tarif B";
        public string TarificationC { get; set; } = "Tarif C";
        public string TarificationD { get; set; } = "Tarif D";
        public string TarificationE { get; set; } = "Tarif E";
        public string TarificationF { get; set; } = "Tarif F";
        /// <summary>Libellé de la colonne du thème.</summary>
        public string Theme { get; set; } = "Thème";
        #endregion

        #region Utilisation des champs (TypeUtilisation en entier)
        public int UNiveau1 { get; set; } = (int)TypeUtilisation.SurDemande;
        public int UNiveau2 { get; set; } = (int)TypeUtilisation.SurDemande;
        public int UNiveau3 { get; set; } = (int)TypeUtilisation.SurDemande;
        public int UNiveau4 { get; set; } = (int)TypeUtilisation.SurDemande;
        public int UCategorie1 { get; set; } = (int)TypeUtilisation.SurDemande;
        public int UCategorie2 { get; set; } = (int)TypeUtilisation.SurDemande;
        public int UCategorie3 { get; set; } = (int)TypeUtilisation.SurDemande;
        public int UCategorie4 { get; set; } = (int)TypeUtilisation.SurDemande;
        public int USous_Famille { get; set; } = (int)TypeUtilisation.SurDemande;
        public int ULibCritere { get; set; } = (int)TypeUtilisation.SurDemande;
        public int ULibModeles { get; set; } = (int)TypeUtilisation.SurDemande;
        public int UTarificationA { get; set; } = (int)TypeUtilisation.SurDemande;
        public int UTarificationB { get; set; } = (int)TypeUtilisation.SurDemande;
        public int UTarificationC { get; set; } = (int)TypeUtilisation.SurDemande;
        public int UTarificationD { get; set; } = (int)TypeUtilisation.SurDemande;
        public int UTarificationE { get; set; } = (int)TypeUtilisation.SurDemande;
        public int UTarificationF { get; set; } = (int)TypeUtilisation.SurDemande;
        #endregion

        #region Formats d'affichage (énumérations DalvaFen.Formats en entier)
        public int TypeMembre { get; set; }
        public int TypeMagasin { get; set; }
        public int TypeVendeur { get; set; }
        public int TypeModele { get; set; }
        public int TypePhone { get; set; }
        public int AffJourSemaine { get; set; }
        /// <summary>Mot codant les chiffres des prix d'achat : le caractère d'indice n code le chiffre n.</summary>
        public string MotAchatCode { get; set; } = "";
        #endregion

        #region Valeurs par défaut des fiches
        public string CollectionDefaut { get; set; } = "";
        public string PaysDefaut { get; set; } = "";
        public string TaxeDefault { get; set; } = "";
        public string EtiquetteDefault { get; set; } = "";
        public string NoWebsiteDefaut { get; set; } = "";
        public string SocieteDefaut { get; set; } = "";
        public string DepotDefaut { get; set; } = "";
        public bool ForceEtiquette { get; set; }
        public bool ForceTaxe { get; set; }
        public bool CodeFournisseur { get; set; }
        /// <summary>Libellés des deux dates d'événement d'un client.</summary>
        public string EvtClient1 { get; set; } = "";
        public string EvtClient2 { get; set; } = "";
        public TypeAMajClient AMajClient { get; set; } = TypeAMajClient.AchatsEtComptes;
        #endregion

        #region Génération des articles, prix et codes barres
        public bool GenerationAllArticle { get; set; }
        public bool GenerationAllPrix { get; set; }
        public bool GenerationGencod { get; set; }
        public string MaskGencod { get; set; } = "";
        public bool GenerationScriptGencod { get; set; }
        public ScriptGencodParams GenerationScriptGencodParams { get; set; } = new ScriptGencodParams();
        public bool CreationPrixCatalogue { get; set; }
        public bool PlanAchatTempReel { get; set; }
        #endregion

        #region Mouvements
        public DateTime DateDActivation { get; set; } = DateTime.MinValue;
        public bool AllowRetourNegatif { get; set; }
        public bool DTFromReapproOnly { get; set; }
        public bool OptionsTraBase { get; set; }
        public bool OptionsTraMagasin { get; set; }
        public int PolitiqueDeTransfert { get; set; }
        public bool UseChgPrixBase { get; set; }
        public bool UseChgPrixProfil { get; set; }
        public bool UsePAMPBase { get; set; }
        public bool UsePAMPProfil { get; set; }
        public bool UseCatalogueBase { get; set; }
        public bool UseCatalogueProfil { get; set; }
        public bool ForceNegTraBase { get; set; }
        public bool ForceNegTraProfil { get; set; }
        #endregion

        #region Interface
        /// <summary>Délai (ms) avant recherche pendant la saisie ; 0 garde le délai du contrôle.</summary>
        public int LatenceDeSaisie { get; set; }
        /// <summary>Délai (ms) au changement de ligne ; 0 garde le délai du contrôle.</summary>
        public int LatenceDeChangementDeLigne { get; set; }
        public bool ActiveRechercheAvancer { get; set; }
        public int LantenceRechercheAvancer { get; set; }
        public int AlertDurationSec { get; set; } = 5;
        public int ErrorBullDurationSec { get; set; }
        /// <summary>Minutes d'inactivité avant déconnexion ; 0 désactive.</summary>
        public int IdleMaxTime { get; set; }
        /// <summary>Période (ms) de rafraîchissement automatique des listes.</summary>
        public int RefreshBrowseAuto { get; set; } = 60000;
        public int DiaporamaInsertPhotoMaxSize { get; set; } = 1024;
        /// <summary>Durée (s) d'une photo du diaporama.</summary>
        public int DiaporamaDefaultSlideTime { get; set; } = 5;
        public bool DiaporamaModificationEnLigne { get; set; }
        #endregion
    }
}
