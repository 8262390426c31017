using System.ComponentModel;
using System.Reflection;

namespace IOLicence
{
    /// <summary>
    /// Catalogue of user rights. Each member's numeric value is its identity, not its position:
    /// values are set explicitly and the declaration order does not follow them (for example 312,
    /// 213 and 163 sit next to each other). Anything that holds a right as an integer depends on
    /// these values staying fixed, so give a new right a new, unused number rather than
    /// renumbering. The underlying type is int. Category holds a display path whose levels are
    /// separated by a single backslash (written "\\" in C#). Some members have no Category, some
    /// have an empty Description, and some also carry PluginName.
    /// </summary>
    public enum CSTRights
    {
        /// <summary>
        /// Value 0 is default(CSTRights), so an unassigned field or a failed parse that falls back
        /// to the default reads as this member. It has an empty Description and no Category.
        /// </summary>
        [Description("")]
        NoRightsNeeded=0,
        /// <summary>
        /// No Category and an empty Description, like the other low-numbered markers (0 to 2). Any
        /// screen that groups rights by category or shows their descriptions gets no group and no
        /// text for it.
        /// </summary>
        [Description("")]
        Connected=1,
        /// <summary>
        /// Same as the member above: value 2, no Category and an empty Description.
        /// </summary>
        [Description("")]
        NeverAccess=2,
        /// <summary>
        /// Autorisation pour changer les droits des utilisateurs. Il ne peut donner plus de droit qu'il n'en possède.
        /// </summary>
        [Category("Administration")]
        [Description("Pouvoir changer les droits des autres utilisateurs (ne peut pas donner plus de droits qu'à lui-même)")]
        Admin_ChangeOtherRigths = 3,
        /// <summary>
        /// Autorisation pour changer les profils utilisateurs.
        /// </summary>
        [Category("Administration")]
        [Description("Pouvoir modifier les profils des utilisateurs")]
        Admin_ChangeProfils=4,
        /// <summary>
        /// Autorisation de rechercher et de upgrader
        /// </summary>
        [Category("Administration")]
        [Description("Pouvoir rechercher et mettre à jour le logiciel")]
        Admin_SearchUpdates = 5,
        /// <summary>
        /// Autorisation d'administrer les utilisateurs connectés
        /// </summary>
        [Category("Administration")]
        [Description("Pouvoir administrer et modérer les utilisateurs connectés")]
        Admin_KillUsers=6,
        /// <summary>
        /// Autorisation d'éteindre le service
        /// </summary>
        [Category("Administration\\Réplication")]
        [Description("Pouvoir tuer le service de réplication")]
        Admin_StopService = 7,

        /// <summary>
        /// Autorisation de changer la configuration de réplication
        /// </summary>
        [Category("Administration\\Réplication")]
        [Description("Pouvoir configurer le schéma de réplication")]
        Admin_ConfigRep=8,

        /// <summary>
        /// Autorisation de mettre en pause la réplication
        /// </summary>
        [Category("Administration\\Réplication")]
        [Description("Pouvoir mettre en pause l'envoi des données au service supérieur")]
        Admin_PauseSend = 9,
        /// <summary>
        /// Autorisation de mettre en pause la réplication
        /// </summary>
        [Category("Administration\\Réplication")]
        [Description("Pouvoir mettre en pause la réception des données du service supérieur")]
        Admin_PauseReceive = 10,

        /// <summary>
        /// Autorisation de créer et gérer les groupes de boutiques
        /// </summary>
        [Category("Administration\\Réplication")]
        [Description("Pouvoir créer et modifier les groupes de magasins")]
        Admin_ConfigGroupesMag = 312,

        /// <summary>
        /// Autorisation de voir les informations de services
        /// </summary>
        [Category("Administration\\Réplication")]
        [Description("Pouvoir consulter l'état de la réplication")]
        Admin_ViewRep = 213,

        /// <summary>
        /// Autorisation pour regénérer les token
        /// </summary>
        [Category("Administration\\Réplication")]
        [Description("Pouvoir regénérer les jetons (en cas de perte)")]
        Admin_RegenerateToken = 163,

        /// <summary>
        /// Autorisation de lancer un resync
        /// </summary>
        [Category("Administration\\Réplication")]
        [Description("Pouvoir déclencher une resynchronisation générale de la base")]
        Admin_Resync = 164,
        /// <summary>
        /// Autorisation de lancer un resync du service local
        /// </summary>
        [Category("Administration\\Réplication")]
        [Description("Pouvoir déclencher une synchronisation locale du service de réplication")]
        Admin_LocalResync = 258,

        /// <summary>
        /// Autorisation de changer les mots de passe des utilisateurs
        /// </summary>
        [Category("Administration")]
        [Description("Autorisation de changer les mots de passe des utilisateurs")]
        Admin_ChangePassword = 165,
        /// <summary>
        /// Autorisation pour sauvegarder la bdd
        /// </summary>
        [Category("Administration")]
        [Description("Autorisation d'effectuer une sauvegarde de la base de données")]
        Admin_SaveBDD = 176,
        /// <summary>
        /// Autorisation pour restaurer la bdd
        /// </summary>
        [Category("Administration")]
        [Description("Autorisation de restaurer la base de données")]
        Admin_RestoreBDD = 217,

        /// <summary>
        /// Autorisation pour isoler le service de réplication
        /// </summary>
        [Category("Administration")]
        [Description("Pouvoir contrôler l'isolation du service de réplication")]
        Admin_ControlIsolation = 238,
        /// <summary>
        /// Droits pour dire des messages instantanés
        /// </summary>
        [Category("Administration")]
        [Description("Pouvoir diffuser des messages instantanés")]
        Admin_SayMsg=177,
        /// <summary>
        /// Droits pour modifier la conf machine
        /// </summary>
        [Category("Administration\\Paramétrage")]
        [Description("Pouvoir changer les paramétrages d'une machine")]
        Admin_ParamChange_Machine=182,
        /// <summary>
        /// Droits pour modifier la conf site
        /// </summary>
        [Category("Administration\\Paramétrage")]
        [Description("Pouvoir changer les paramétrages systèmes d'un site")]
        Admin_ParamChange_Site=183,
        /// <summary>
        /// Droits pour modifier la conf bdd
        /// </summary>
        [Category("Administration\\Paramétrage")]
        [Description("Pouvoir changer les paramétrages systèmes globaux")]
        Admin_ParamChange_Bdd=184,

        /// <summary>
        /// Read and write rights for automated tasks use the consecutive codes 205 and 206. Each
        /// has its own value, so holding one does not imply holding the other.
        /// </summary>
        [Category("Administration\\Paramétrage")]
        [Description("Pouvoir consulter les tâches automatisées")]
        Admin_TacheCron_Read = 205,
        /// <summary>
        /// Write counterpart of the read right above. Keep it in the same
        /// "Administration\\Paramétrage" category so the two appear together.
        /// </summary>
        [Category("Administration\\Paramétrage")]
        [Description("Pouvoir changer les tâches automatisées")]
        Admin_TacheCron_Write = 206,

        /// <summary>
        /// Autorisation pour la modif des enregistrements fantome
        /// </summary>
        [Category("Administration\\Paramétrage")]
        [Description("Pouvoir modifier les enregistrements fantômes")]
        Admin_Fantome=212,


        /// <summary>
        /// Autorisation d'importer et d'exporter son thème graphique
        /// </summary>
        [Category("Administration\\Paramétrage")]
        [Description("Pouvoir importer ou exporter son thème graphique")]
        ImportExport_Themes=219,

        /// <summary>
        /// Les droits sur les spécifiques
        /// </summary>
        [Category("Administration\\Paramétrage")]
        [Description("Droits sur la gestion des spécifiques")]
        Specifique=252,

        /// <summary>
        /// Autorisation d'administrer les groupes d'utilisateurs
        /// </summary>
        [Category("Administration")]
        [Description("Pouvoir administrer les groupes d'utilisateurs")]
        GroupeDroits=313,

        /// <summary>
        /// Empty Description but a Category, so it is grouped under "Administration" with no
        /// description text.
        /// </summary>
        [Category("Administration")]
        [Description("")]
        Admin_Update_SGBD=334,

        /// <summary>
        /// Droits pour envoyer un message à tout le monde
        /// </summary>
        [Category("Messagerie interne")]
        [Description("Pouvoir envoyer un message à tout le monde")]
        NoIMailRestrictions=310,
        /// <summary>
        /// Autorisation pour la gestion des listes de diffusion publiques
        /// </summary>
        [Category("Messagerie interne")]
        [Description("Pouvoir créer et administrer des listes de diffusions publiques")]
        CreerListeDiffusionPublique=311,

        #region GESTIONNAIRE D'EDITIONS

        /// <summary>
        /// permet de modifier et de supprimer une analyse publique
        /// </summary>
        [Category("Gestionnaire d'éditions")]
        [Description("Pouvoir créer, modifier ou supprimer des analyses publiques")]
        ManagedReport_Manage=11,
        /// <summary>
        /// Permet d'ajouter des données
        /// </summary>
        [Category("Gestionnaire d'éditions")]
        [Description("Pouvoir ajouter des données à une édition")]
        ManagedReport_AddData = 12,
        /// <summary>
        /// Permet de gérer les éléments d'analyses
        /// </summary>
        [Category("Gestionnaire d'éditions")]
        [Description("Pouvoir créer, modifier ou supprimer des éléments d'analyses")]
        ManagedReport_ManageReportElements = 13,
        /// <summary>
        /// This entry and the next two have no summary; their Description gives the display text.
        /// Codes 197 to 199 are consecutive and all three share the "Gestionnaire d'éditions"
        /// category with codes 11 to 13.
        /// </summary>
        [Category("Gestionnaire d'éditions")]
        [Description("Exécuteur de requête")]
        ManagedReport_RequeteSQL = 197,
        /// <summary>
        /// Same category as its neighbours. Its Description is identical to the category name.
        /// </summary>
        [Category("Gestionnaire d'éditions")]
        [Description("Gestionnaire d'éditions")]
        ManagedReport_GestionEdition = 198,
        /// <summary>
        /// Last of the three consecutive codes 197 to 199.
        /// </summary>
        [Category("Gestionnaire d'éditions")]
        [Description("Statistique par graphiques")]
        ManagedReport_Graphique = 199,
        #endregion


        #region Browse
        /// <summary>
        /// Only a Description, with no Category, so it is not grouped with any other right by
        /// category.
        /// </summary>
        [Description("Pouvoir exporter les données des listes au format CSV ou XML")]
        PermitBrowseDataExportation = 14,
        #endregion Browse


        #region Sortie Bons Etiquettes

        /// <summary>
        /// Autorisation de sortir les étiquettes
        /// </summary>
        [Category("Etiquettes et bons")]
        [Description("Pouvoir sortir les étiquettes")]
        AllowEtiquette = 159,
        /// <summary>
        /// Autorisation de sortir les bons de commandes
        /// </summary>
        [Category("Etiquettes et bons")]
        [Description("Pouvoir sortir les bons de commandes")]
        AllowEditBonCde = 160,
        /// <summary>
        /// Autorisation de sortir les bons de mouvements
        /// </summary>
        [Category("Etiquettes et bons")]
        [Description("Pouvoir sortir les bons de mouvements")]
        AllowEditBonLiv = 161,
        /// <summary>
        /// Autorisation de sortir les bons de transferts
        /// </summary>
        [Category("Etiquettes et bons")]
        [Description("Pouvoir sortir les bons de transferts")]
        AllowEditBonTra = 162,
        #endregion Sortie Bons Etiquettes

        #region Accés Aux Fonctions Paramètres Vente
        /// <summary>
        /// Autorisation d'accés aux réservations
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des réservations, devis ou commande client")]
        Params_ReadReservation = 288,
        /// <summary>
        /// Autorisation d'accés aux cartes pré-payées
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des cartes pré-payées")]
        Params_ReadCartePaie = 281,
        /// <summary>
        /// Autorisation de consultation des comptes de compta
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des comptes de comptabilité")]
        Params_ReadCompta = 277,
        /// <summary>
        /// Autorisation d'accés au paramétrage liste de remise en banque
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des listes de remise en banque")]
        Params_ReadListeRemiseBanque = 275,
        /// <summary>
        /// Autorisation d'accés au paramétrage comptes bancaires
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des comptes bancaires")]
        Params_ReadCptBanque = 273,
        /// <summary>
        /// Autorisation d'accés au paramétrage banques
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des banques")]
        Params_ReadBanque = 270,
        /// <summary>
        /// Autorisation d'accés aux taxes
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des taxes")]
        Params_ReadTaxe=15,
        /// <summary>
        /// Autorisation d'accés aux Saisons
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des saisons")]
        Params_ReadSaison=16,
        /// <summary>
        /// Autorisation d'accés aux grilles de tailles
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des grilles de tailles")]
        Params_ReadGT=17,
        /// <summary>
        /// Autorisation d'accés au thèmes (mots clés produits)
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des mots clés de produits")]
        Params_ReadTheme=18,
        /// <summary>
        /// Autorisation d'accés aux catégories
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des catégories")]
        Params_ReadCategorie=19,
        /// <summary>
        /// Autorisation d'accés aux niveaux
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des niveaux de déclinaisons")]
        Params_ReadNiveau=20,
        /// <summary>
        /// Autorisation d'accés aux sociétes
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des sociétés")]
        Params_ReadSociete=21,
        /// <summary>
        /// Autorisation d'accés aux magasins
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des magasins/boutiques")]
        Params_ReadMagasin=22,
        /// <summary>
        /// Autorisation d'accés aux sous-familles
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des sous-familles")]
        Params_ReadRFS=23,
        /// <summary>
        /// Autorisation d'accés aux fournisseurs
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des fournisseurs")]
        Params_ReadFournisseur=24,
        /// <summary>
        /// Autorisation d'accés aux contacts fournisseurs
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des contacts fournisseurs")]
        Params_ReadContactFournisseur=25,
        /// <summary>
        /// Autorisation d'accés aux marques
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des marques")]
        Params_ReadMarque=26,
        /// <summary>
        /// Autorisation d'accés aux contacts de Marques
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des contacts marques")]
        Params_ReadContactMarque=27,
        /// <summary>
        /// Autorisation d'accés aux vendeurs
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des vendeurs")]
        Params_ReadVendeur=28,
        /// <summary>
        /// Autorisation d'accés aux pays
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des pays")]
        Params_ReadPays=29,
        /// <summary>
        /// Autorisation d'accés aux monnaies
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des monnaies")]
        Params_ReadMonnaies=30,
        /// <summary>
        /// Autorisation d'accés aux collections
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des collections")]
        Params_ReadCollection=31,
        /// <summary>
        /// Autorisation d'accés aux parité monétaires
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des parités")]
        Params_ReadParite=32,
        /// <summary>
        /// Autorisation d'accés aux formats étiquettes codes barres
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des formats d'étiquettes")]
        Params_ReadEtiquette=33,
        /// <summary>
        /// Autorisation d'accés aux codes postaux et villes
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des codes postaux")]
        Params_ReadCP=34,
        /// <summary>
        /// Autorisation d'accés aux secteurs commerciaux
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des secteurs commerciaux")]
        Params_ReadSecteurCom=35,
        /// <summary>
        /// Autorisation d'accés aux tarifications
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des tarifications")]
        Params_ReadTarifications=188,
        /// <summary>
        /// Autorisation d'accés aux grilles quantitatives
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des grilles quantitatives")]
        Params_ReadGtQte=190,
        /// <summary>
        /// Autorisation d'accés aux règlements
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des règlements")]
        Params_ReadReglement=192,
        /// <summary>
        /// Grilles de niveau
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des gilles de niveaux")]
        Params_ReadGrilleNiveau=208,
        /// <summary>
        /// Fiche stock
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation de la fiche stock")]
        Params_ReadFicheStock=210,
        #endregion Paramètres Vente

        #region Modif Des Fonctions Paramètres Vente
        /// <summary>
        /// Autorisation de modification des réservations
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des réservations, devis ou commande client")]
        Params_WriteReservation = 289,
        /// <summary>
        /// Autorisation de modification des cartes pré-payées
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des cartes pré-payées")]
        Params_WriteCartePaie = 282,
        /// <summary>
        /// Autorisation de modification des comptes de compta
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des comptes de comptabilité")]
        Params_WriteCompta = 278,
        /// <summary>
        /// Autorisation de modification des listes de remise en banques
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des listes de remises en banques")]
        Params_WriteListRemiseBanque = 274,
        /// <summary>
        /// Autorisation de modification des comptes bancaires
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des comptes bancaires")]
        Params_WriteCptBanque = 272,
        /// <summary>
        /// Autorisation de modification des banques
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des banques")]
        Params_WriteBanque = 271,
        /// <summary>
        /// Autorisation de modification des taxes
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des taxes")]
        Params_WriteTaxe=36,
        /// <summary>
        /// Autorisation de modification des saison
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des saisons")]
        Params_WriteSaison=37,
        /// <summary>
        /// Autorisation de modification des grilles de tailles
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des grilles de tailles")]
        Params_WriteGT=38,
        /// <summary>
        /// Autorisation de modification des thèmes (mots clés produits)
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des mots clés de produits")]
        Params_WriteTheme=39,
        /// <summary>
        /// Autorisation de modification des categories
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des catégories")]
        Params_WriteCategorie=40,
        /// <summary>
        /// Autorisation de modification des niveaux
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des niveaux de déclinaisons")]
        Params_WriteNiveau=41,
        /// <summary>
        /// Autorisation de modification des sociétés
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des sociétés")]
        Params_WriteSociete=42,
        /// <summary>
        /// Autorisation de modification des magasins
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des magasins/boutiques")]
        Params_WriteMagasin=43,
        /// <summary>
        /// Autorisation de modification des sous-Familles
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des sous-familles")]
        Params_WriteRFS=44,
        /// <summary>
        /// Autorisation de modification des fournisseurs
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des fournisseurs")]
        Params_WriteFournisseur=45,
        /// <summary>
        /// Autorisation de modification des contacts fournisseurs
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des contacts fournisseurs")]
        Params_WriteContactFournisseur=46,
        /// <summary>
        /// Autorisation de modification des marques
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des marques")]
        Params_WriteMarque=47,
        /// <summary>
        /// Autorisation de modification des contacts de Marques
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des contacts de marques")]
        Params_WriteContactMarque=48,
        /// <summary>
        /// Autorisation de modification des vendeurs
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des vendeurs")]
        Params_WriteVendeur=49,
        /// <summary>
        /// Autorisation de modification des pays
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des pays")]
        Params_WritePays=50,
        /// <summary>
        /// Autorisation de modification des monnaies
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des monnaies")]
        Params_WriteMonnaies=51,
        /// <summary>
        /// Autorisation de modification des collections
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des collections")]
        Params_WriteCollection=52,
        /// <summary>
        /// Autorisation de modification des paritées
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des parités")]
        Params_WriteParite=53,
        /// <summary>
        /// Autorisation de modification des formats étiquettes codes barres
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des formats d'étiquettes")]
        Params_WriteEtiquette=54,
        /// <summary>
        /// Autorisation de modification des codes postaux et villes
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des codes postaux")]
        Params_WriteCP=55,
        /// <summary>
        /// Autorisation de modification des secteurs commerciaux
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des secteurs commerciaux")]
        Params_WriteSecteurCom=56,
        /// <summary>
        /// Autorisation de modification des tarifications
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des tarifications")]
        Params_WriteTarifications=189,
        /// <summary>
        /// Autorisation de modification des grilles quantitatives
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des grilles quantitatives")]
        Params_WriteGtQte=191,
        /// <summary>
        /// Autorisation de modification des règlements
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des règlements")]
        Params_WriteReglement=193,
        /// <summary>
        /// Grilles de niveau
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des grilles de niveaux")]
        Params_WriteGrilleNiveau=209,
        /// <summary>
        /// Modifications fiche stock
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Ajout, modification, suppression des modèles dans la fiche stock")]
        Params_WriteFicheStock=211,
        #endregion Modif Des Fonctions Paramètres Vente

        #region Accés Aux Fonctions Fichier Clients  
        /// <summary>
        /// Autorisation d'accéder aux cartes clients
        /// </summary>
        [Category("Fichier client")]
        [Description("Consultation des cartes clients")]
        Client_ReadCarte=262,
        /// <summary>
        /// Autorisation de modifier les cartes clients
        /// </summary>
        [Category("Fichier client")]
        [Description("Modification des cartes clients")]
        Client_WriteCarte=263,

        /// <summary>
        /// Autorisation d'accéder aux achats clients
        /// </summary>
        [Category("Fichier client")]
        [Description("Consultation des achats clients")]
        Client_ReadAchats=57,
        /// <summary>
        /// Autorisation d'accéder aux comptes clients
        /// </summary>
        [Category("Fichier client")]
        [Description("Consultation des comptes clients")]
        Client_ReadCompte=58,
        /// <summary>
        /// Autorisation de modifier les comptes clients
        /// </summary>
        [Category("Fichier client")]
        [Description("Modification des comptes clients")]
        Client_WriteCompte=59,
        /// <summary>
        /// Autorisation de modifier les achats clients
        /// </summary>
        [Category("Fichier client")]
        [Description("Modification des achats clients")]
        Client_WriteAchats=187,
        /// <summary>
        /// Autorisation d'accéder aux membres clients
        /// </summary>
        [Category("Fichier client")]
        [Description("Consultation des membres clients")]
        Client_ReadMembres=60,
        /// <summary>
        /// Autorisation de saisir les membres clients
        /// </summary>
        [Category("Fichier client")]
        [Description("Saisie des membres clients")]
        Client_WriteMembres=61,
        /// <summary>
        /// Autorisation d'accéder aux mémos sur les clients
        /// </summary>
        [Category("Fichier client")]
        [Description("Consultation des mémos sur les clients")]
        Client_ReadMemo=62,
        /// <summary>
        /// Autorisation de saisie et modif des mémos sur les clients
        /// </summary>
        [Category("Fichier client")]
        [Description("Saisie et modification des mémos sur les clients")]
        Client_WriteMemo=63,
        /// <summary>
        /// Autorisaion pour faire des factures
        /// </summary>
        [Category("Fichier client")]
        [Description("Edition de factures clients")]
        Client_Factures=157,
        /// <summary>
        /// Autorisaion pour faire la balance clients
        /// </summary>
        [Category("Fichier client")]
        [Description("Edition de la balance clients")]
        Client_Balance=268,
        /// <summary>
        /// Autorisation pour faire des relevés de compte de clients
        /// </summary>
        [Category("Fichier client")]
        [Description("Edition des relevés de compte clients")]
        Client_Releve=269,
        /// <summary>
        /// Autorisaion pour faire des factures avec la modification de l'émetteur
        /// </summary>
        [Category("Fichier client")]
        [Description("Autorisation de modifier l'émetteur des factures")]
        Client_FacturesModifEmetteur=158,
        /// <summary>
        /// Autorisaion pour créer des types de cartes
        /// </summary>
        [Category("Fichier client")]
        [Description("Manipulation des types cartes et de leurs paramètrages")]
        Client_ParametrageCarte=195,
        /// <summary>
        /// Autorisation pour faire des chèques cadeaux automatiques
        /// </summary>
        [Category("Fichier client")]
        [Description("Gestion des chèques cadeaux en automatique")]
        Client_ChequeAuto=196,
        #endregion Fichier Clients

        #region Accés Aux Fonctions Module De Vente 

        #region Autorisation
        /// <summary>
        /// Autorisation de saisie de remise sans justificatif (pour rester compatible réseau)
        /// </summary>
        [Category("Module de vente\\Autorisation")]
        [Description("Autoriser la saisie de remise sans justificatif")]
        Autorisation_ReSansjustificatif = 335,
        /// <summary>
        /// Autorisation de vendre des articles inexistants
        /// </summary>
        [Category("Module de vente\\Autorisation")]
        [Description("Autoriser les ventes d'articles inexistants")]
        Autorisation_VteInexistant = 315,
        /// <summary>
        /// Ne demander aucun mot de passe pour vendre des articles inexistants
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour autoriser les ventes d'articles Inexistants")]
        Question_VteInexistant = 316,

        /// <summary>
        /// Autorisation de vendre des articles en quarantaine
        /// </summary>
        [Category("Module de vente\\Autorisation")]
        [Description("Autoriser les ventes d'articles en quarantaine")]
        Autorisation_vtequarantaine = 317,
        /// <summary>
        /// Ne demander aucun mot de passe pour vendre des articles en quarantaine
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour autoriser les ventes d'articles en quarantaine")]
        Question_vtequarantaine = 318,


        /// <summary>
        /// Autorisation de vendre des articles sans stock
        /// </summary>
        [Category("Module de vente\\Autorisation")]
        [Description("Autoriser les ventes d'articles sans stock")]
        Autorisation_VteSansStock = 319,
        /// <summary>
        /// Ne demander aucun mot de passe pour vendre des articles sans stock
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour autoriser les ventes d'articles sans stock")]
        Question_VteSansStock = 320,


        /// <summary>
        /// Autorisation de vendre des articles d'une sous famille interdite
        /// </summary>
        [Category("Module de vente\\Autorisation")]
        [Description("Autoriser les ventes sous-famille")]
        Autorisation_VteRFS = 321,
        /// <summary>
        /// Ne demander aucun mot de passe pour vendre des articles d'une sous famille interdite
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour autoriser les ventes sous-famille")]
        Question_VteRFS = 322,


        /// <summary>
        /// Autorisation de Remboursement
        /// </summary>
        [Category("Module de vente\\Autorisation")]
        [Description("Autoriser les remboursements")]
        Autorisation_Remboursement = 306,
        /// <summary>
        /// Ne demander aucun mot de passe pour Remboursement
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour autoriser les remboursements")]
        Question_Remboursement = 307,

        /// <summary>
        /// Autorisation de creation du fond de caisse
        /// </summary>
        [Category("Module de vente\\Autorisation")]
        [Description("Autoriser la création du fond de caisse")]
        Autorisation_CreatFondC = 304,
        /// <summary>
        /// Ne demander aucun mot de passe pour création fond de caisse
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour autoriser la création du fond de caisse")]
        Question_CreatFondC = 305,

        /// <summary>
        /// Autorisation de la recharge de carte pré-payées
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la recharge des cartes pré-payées")]
        Autorisation_RPP = 284,
        /// <summary>
        /// Ne demander aucun mot de passe pour la recharge de carte pré-payées
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la recharge des cartes pré-payées")]
        Question_RPP = 285,

        /// <summary>
        /// Autorisation du paiement par cartes pré-payées
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser le paiement par cartes pré-payées")]
        Autorisation_CPP = 286,
        /// <summary>
        /// Ne demander aucun mot de passe pour le paiement par cartes pré-payées
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser le paiement par cartes pré-payées")]
        Question_CPP = 287,

        /// <summary>
        /// Autorisation d'accéder aux fonctions d'édition des modèles uniquement
        /// </summary>
        [Category("Module de vente\\Autorisation")]
        [Description("Edition des modèles vendus sur imprimante ticket")]
        EditionModeles=279,

        /// <summary>
        /// Autorisation d'accéder aux remises en banque (Consultation)
        /// </summary>
        [Category("Module de vente\\Autorisation")]
        [Description("Lecture des remises en banques")]
        RemiseBanque_Read = 266,
        /// <summary>
        /// Autorisation d'accéder aux fonctions de remise en banque
        /// </summary>
        [Category("Module de vente\\Autorisation")]
        [Description("Modification des remises en banques")]
        RemiseBanque_Write=267,

        /// <summary>
        /// Autorisation d'accéder à l'indice
        /// </summary>
        [Category("Module de vente\\Autorisation")]
        [Description("Autoriser l'affichage de l'indice")]
        Autorisation_Indice = 261,

        
        /// <summary>
        /// Ne demander aucun mot de passe pour autoriser le force sur les tpé
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour forcer la validation sur les TPE")]
        Question_ForceTPE = 256,
        /// <summary>
        /// Autorisation de forcé la  validation sur les tpé
        /// </summary>
        [Category("Module de vente\\Autorisation")]
        [Description("Forcer la validation sur les TPE")]
        ForceTPE = 257,

        #endregion Autorisation

        /// <summary>
        /// Autorisation d'accéder aux Lots, ventes quantité, promotions
        /// </summary>
        [Category("Module de vente")]
        [Description("Consultation des lots, ventes quantitatives et promotions")]
        Lot_Read = 253,
        /// <summary>
        /// Autorisation de gérer les Lots, ventes quantité, promotions
        /// </summary>
        [Category("Module de vente")]
        [Description("Saisie des lots, ventes quantitatives et promotions")]
        Lot_Write = 254,


        /// <summary>
        /// Autorisation d'accéder aux ventes
        /// </summary>
        [Category("Module de vente")]
        [Description("Consultation des ventes")]
        Ventes_Read=64,
        /// <summary>
        /// Autorisation de saisie des ventes
        /// </summary>
        [Category("Module de vente")]
        [Description("Saisie des ventes")]
        Ventes_Write=65,
        /// <summary>
        /// Autorisation d'accéder aux objectifs
        /// </summary>
        [Category("Module de vente")]
        [Description("Consultation des objectifs")]
        Ventes_ReadObjectif=66,
        /// <summary>
        /// Autorisation de saisie des objectifs
        /// </summary>
        [Category("Module de vente")]
        [Description("Saisie des objectifs")]
        Ventes_WriteObjectif=67,
        /// <summary>
        /// Autorisation d'imprimer le Z
        /// </summary>
        [Category("Module de vente")]
        [Description("Edition du Z")]
        EditZ=245,
        /// <summary>
        /// Autorisation d'imprimer le brouillard
        /// </summary>
        [Category("Module de vente")]
        [Description("Edition du brouillard")]
        EditBrouillard=246,
        /// <summary>
        /// Autorisation d'imprimer la feuille de journée
        /// </summary>
        [Category("Module de vente")]
        [Description("Edition de la feuille de journée")]
        EditFeuilleJournee=314,
        /// <summary>
        /// Autorisation d'effectuer les mises à jour
        /// </summary>
        [Category("Module de vente")]
        [Description("Mise à jour des ventes")]
        MiseAJourVente=247,
        /// <summary>
        /// Autorisation d'effectuer le rapport des ventes par rayon/famille/sous famille et vendeurs
        /// </summary>
        [Category("Module de vente")]
        [Description("C.A. Par Rayon/Famille/Sous-famille et vendeur")]
        CaRFSV=248,
        /// <summary>
        /// Autorisation d'effectuer le calcul du C.A. Général
        /// </summary>
        [Category("Module de vente")]
        [Description("C.A. Général")]
        CaGeneral=249,
        /// <summary>
        /// Autorisation d'effectuer le calcul du C.A. Par tranche horaires
        /// </summary>
        [Category("Module de vente")]
        [Description("C.A. Par tranche horaires")]
        CaTrancheHoraire=250,
        /// <summary>
        /// Autorisation d'effectuer le calcul du C.A.
        /// </summary>
        [Category("Module de vente")]
        [Description("Analyse C.A.")]
        Ventes_CA=251,

        #region Modification
        /// <summary>
        /// Autorisation de modification d'une journée de vente
        /// </summary>
        [Category("Module de vente\\Autorisation\\Autorisation de modification")]
        [Description("D'une journée de vente autre qu'aujourd'hui")]
        Modif_Ventes = 68,
        /// <summary>
        /// Ne demander aucun mot de passe pour modifier une journée de vente
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour modifier une journée de vente autre qu'aujourd'hui")]
        Question_Ventes = 82,

        /// <summary>
        /// Autorisation d'accéder à une grille et à une donnée.
        /// </summary>
        [Category("Consultation des données\\Données sensibles de la fiche stock")]
        [Description("Voir le prix d'achat dans les grilles de données")]
        PaFicheST=244,
        /// <summary>
        /// Autorisation de modification d'une journée de vente : correction de débit
        /// </summary>
        [Category("Module de vente\\Autorisation\\Autorisation de modification")]
        [Description("Correction d'un débit")]
        Modif_CorrectionVentes = 178,
        /// <summary>
        /// Ne demander aucun mot de passe pour la correction d'un débit
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour la correction d'un débit")]
        Question_CorrectionVentes = 180,
        /// <summary>
        /// Autorisation de modification du fond de caisse
        /// </summary>
        [Category("Module de vente\\Autorisation\\Autorisation de modification")]
        [Description("Du fond de caisse")]
        Modif_Fond_Caisse = 73,
        /// <summary>
        /// Ne demander aucun mot de passe pour modifier le fond de caisse
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour modifier le fond de caisse")]
        Question_Fond_Caisse = 74,
        /// <summary>
        /// Autorisation de modification de la date de vente
        /// </summary>
        [Category("Module de vente\\Autorisation\\Autorisation de modification")]
        [Description("De la date de vente")]
        Modif_Date_Vente = 75,
        /// <summary>
        /// Ne demander aucun mot de passe pour modifier la date de vente
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour modifier la date de vente")]
        Question_Date_Vente = 76,
        /// <summary>
        /// Autorisation d'ouverture du tiroir
        /// </summary>
        [Category("Module de vente\\Autorisation")]
        [Description("Ouverture du tiroir")]
        Modif_Ouverture_Tiroir = 77,
        /// <summary>
        /// Ne demander aucun mot de passe pour l'ouverture du tiroir
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour l'ouverture du tiroir")]
        Question_Ouverture_Tiroir = 78,
        /// <summary>
        /// Autorisation d'affichage du C.A. des journée de vente à débuter
        /// </summary>
        [Category("Module de vente\\Autorisation")]
        [Description("Voir le C.A. des journées de vente")]
        Read_CA_Vente = 79,
        /// <summary>
        /// Autorisation de modification de l'émetteur du chèque
        /// </summary>
        [Category("Module de vente\\Autorisation\\Autorisation de modification")]
        [Description("L'ordre des chèques")]
        Modif_OrdreCheque = 80,
        /// <summary>
        /// Ne demander aucun mot de passe pour modifier l'ordre des chèques
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour modifier l'ordre des chèques")]
        Question_OrdreCheque = 81,
        /// <summary>
        /// Autorisation de modification pour les remises en banques
        /// </summary>
        [Category("Module de vente\\Autorisation\\Autorisation de modification")]
        [Description("Remise en banque")]
        Modif_RemiseBanque = 83,
        /// <summary>
        /// Ne demander aucun mot de passe pour modifier une remise en banque
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour effectuer la remise en banque")]
        Question_RemiseBanque = 84,
        #endregion Modification

        /// <summary>
        /// Autorisation pour effectuer le brouillard de caisse
        /// </summary>
        [Category("Module de vente\\Brouillard de caisse")]
        [Description("Edition du brouillard de caisse")]
        BrouillardCaisse=85,
        /// <summary>
        /// Autorisation pour effectuer les détails vendeur
        /// </summary>
        [Category("Module de vente\\Brouillard de caisse")]
        [Description("Edition du détail vendeur")]
        BrouillardVendeur=86,
        /// <summary>
        /// Autorisation pour effectuer le document comptable
        /// </summary>
        [Category("Module de vente\\Brouillard de caisse")]
        [Description("Edition du document comptable")]
        BrouillardDocComptable=87,
        /// <summary>
        /// Autorisation de modifier les bons
        /// </summary>
        [Category("Module de vente")]
        [Description("Saisie des bons")]
        Bons_Write=88,
        /// <summary>
        /// Autorisation d'acceder aux bons cadeaux
        /// </summary>
        [Category("Module de vente")]
        [Description("Consultation des bons")]
        Bons_Read=89,

        /// <summary>
        /// Autorisation de saisie de bons d'achats périmés
        /// </summary>
        [Category("Module de vente\\Autorisation")]
        [Description("Autoriser la saisie de bons périmés")]
        Autorisation_BonPerime=91,
        /// <summary>
        /// Ne demander aucun mot de passe pour saisie de bons d'achats périmés
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie de bons périmés")]
        Question_BonPerime=92,
        /// <summary>
        /// Autorisation de saisie de retour pour des avoirs sans bons
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des retours d'avoirs sans bon")]
        Autorisation_RA=93,
        /// <summary>
        /// Ne demander aucun mot de passe pour des avoirs sans bons
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des retours d'avoirs sans bon")]
        Question_RA=94,
        /// <summary>
        /// Autorisation de saisie de retour pour des bons cadeaux sans bons
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des retours de bons cadeaux sans bon")]
        Autorisation_RB=95,
        /// <summary>
        /// Ne demander aucun mot de passe pour des bons cadeaux sans bons
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des retours de bons cadeaux sans bon")]
        Question_RB=96,
        /// <summary>
        /// Autorisation de saisie de retour pour des arrhes sans bons
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des retours d'arrhes sans bon")]
        Autorisation_RR=97,
        /// <summary>
        /// Ne demander aucun mot de passe pour des arrhes sans bons
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des retours d'arrhes sans bon")]
        Question_RR=98,
        /// <summary>
        /// Autorisation de saisie de retour pour des acomptes sans bons
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des retours d'acomptes sans bon")]
        Autorisation_RP=99,
        /// <summary>
        /// Ne demander aucun mot de passe pour des acomptes sans bons
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des retours d'acomptes sans bon")]
        Question_RP=100,
        /// <summary>
        /// Autorisation de saisie de Remise pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie d'une remise")]
        Autorisation_RE=101,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie de Remise pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie d'une remise")]
        Question_RE=102,
        /// <summary>
        /// Autorisation de saisie d'un soldé pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation")]
        [Description("Autoriser la saisie d'un article soldé")]
        Autorisation_S=103,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie d'un soldé pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie d'un article soldé")]
        Question_S=104,
        /// <summary>
        /// Autorisation de saisie du Prix unitaire pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Autorisation de modification")]
        [Description("Prix de vente unitaire (Contrôle fin de débit)")]
        Autorisation_PU=105,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie du Prix unitaire pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour modifier le prix de vente unitaire (Contrôle fin de débit)")]
        Question_PU=106,
        /// <summary>
        /// Autorisation de saisie de frais de caisse pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des frais de caisse")]
        Autorisation_FC=107,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie de Frais de caisse pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des frais de caisse")]
        Question_FC=108,
        /// <summary>
        /// Autorisation de saisie d'émission d'avoir pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des émissions d'avoirs")]
        Autorisation_EA=109,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie d'émission d'avoir pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des émissions d'avoirs")]
        Question_EA=110,
        /// <summary>
        /// Autorisation de saisie d'émission de crédit pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des émissions de crédits")]
        Autorisation_EC=111,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie d'émission de crédit pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des émissions de crédits")]
        Question_EC=112,
        /// <summary>
        /// Autorisation de saisie de retour de crédit pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des retours de crédits")]
        Autorisation_RC=113,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie de retour de crédit pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des retours de crédits")]
        Question_RC=114,
        /// <summary>
        /// Autorisation de saisie d'espèces pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des espèces")]
        Autorisation_ES=115,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie d'espèces pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des espèces")]
        Question_ES=116,
        /// <summary>
        /// Autorisation de saisie de carte de crédit pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des cartes de crédit")]
        Autorisation_CC=117,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie de carte de crédit pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des cartes de crédit")]
        Question_CC=118,
        /// <summary>
        /// Autorisation de saisie des détaxes pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des détaxes")]
        Autorisation_DE=119,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie du détaxes pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des détaxes")]
        Question_DE=120,
        /// <summary>
        /// Autorisation de saisie des retours detaxes pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des retours détaxes")]
        Autorisation_RD=121,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie du retour detaxes pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des retours détaxes")]
        Question_RD=122,
        /// <summary>
        /// Autorisation de saisie de chèque pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des chèques")]
        Autorisation_CH=123,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie de chèque pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des chèques")]
        Question_CH=124,
        /// <summary>
        /// Autorisation de saisie de chèques différés pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des chèques différés")]
        Autorisation_CD=127,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie de chèques différés pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des chèques différés")]
        Question_CD=128,
        /// <summary>
        /// Autorisation de saisie de Règlement
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des règlements généraux")]
        Autorisation_RG=129,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie de Règlement
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des règlements généraux")]
        Question_RG=130,
        /// <summary>
        /// Autorisation de saisie d'annulation de transaction pour les commandes
        /// </summary>
        [Category("Module de vente\\Autorisation\\Commandes")]
        [Description("Autoriser la saisie de l'annulation de transaction")]
        Autorisation_AT=131,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie d'annulation de transaction pour les commandes
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Commandes")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie de l'annulation de transaction")]
        Question_AT=132,
        /// <summary>
        /// Autorisation de saisie de Débit en attente pour les commandes
        /// </summary>
        [Category("Module de vente\\Autorisation\\Commandes")]
        [Description("Autoriser la saisie d'un débit en attente")]
        Autorisation_DA=133,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie de Débit en attente pour les commandes
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Commandes")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie d'un débit en attente")]
        Question_DA=134,
        /// <summary>
        /// Autorisation de saisie de seconde monnaie en espèces pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie de la seconde monnaie en espèces")]
        Autorisation_EE=135,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie de seconde monnaie en espèces pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie de la seconde monnaie en espèces")]
        Question_EE=136,
        /// <summary>
        /// Autorisation de saisie de seconde monnaie en cartes de crédit pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie de la seconde monnaie en carte de crédit")]
        Autorisation_CE=137,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie de seconde monnaie en cartes de crédit pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie de la seconde monnaie en carte de crédit")]
        Question_CE=138,
        /// <summary>
        /// Autorisation de saisie de seconde monnaie en chèque pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie de la seconde monnaie en chèque")]
        Autorisation_HE=139,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie de seconde monnaie en chèque pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie de la seconde monnaie en chèque")]
        Question_HE=140,
        /// <summary>
        /// Autorisation de saisie de seconde monnaie en chèques différés pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie de la seconde monnaie en chèque différé")]
        Autorisation_UE=141,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie de seconde monnaie en chèques différés pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie de la seconde monnaie en chèque différé")]
        Question_UE=142,
        /// <summary>
        /// Autorisation de saisie d'émission d'arrhes pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des émissions d'arrhes")]
        Autorisation_ER=143,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie d'émission d'arrhes pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des émissions d'arrhes")]
        Question_ER=144,
        /// <summary>
        /// Autorisation de saisie d'émission d'acomptes pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des émissions d'acomptes")]
        Autorisation_EP=145,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie d'émission d'acomptes pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des émissions d'acomptes")]
        Question_EP=146,
        /// <summary>
        /// Autorisation de saisie d'émission de bons d'achat pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des émissions des bons d''achats")]
        Autorisation_EB=147,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie d'émission de bons d'achat pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des émissions des bons d''achats")]
        Question_EB=148,
        /// <summary>
        /// Autorisation de saisie d'émission de bons cadeaux pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des émissions des chèques cadeaux")]
        Autorisation_EH=149,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie d'émission de bons cadeaux pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des émissions des chèques cadeaux")]
        Question_EH=150,
        /// <summary>
        /// Autorisation de saisie de devise pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie d'une devise")]
        Autorisation_DS=151,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie de devise pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie d'une devise")]
        Question_DS=152,
        /// <summary>
        /// Autorisation de saisie des retours de bons cadeaux pour les règlements
        /// </summary>
        [Category("Module de vente\\Autorisation\\Règlements")]
        [Description("Autoriser la saisie des retours des chèques cadeaux")]
        Autorisation_RH=153,
        /// <summary>
        /// Ne demander aucun mot de passe pour la saisie de retours de bons cadeaux pour les règlements
        /// </summary>
        [Category("Module de vente\\Demande de confirmation\\Règlements")]
        [Description("Ne demander aucun mot de passe pour autoriser la saisie des retours des chèques cadeaux")]
        Question_RH=154,
        /// <summary>
        /// Autorisation de saisir les soldes
        /// </summary>
        [Category("Module de vente")]
        [Description("Saisie des soldes")]
        Solde_Write=155,
        /// <summary>
        /// Autorisation d'accéder aux soldes
        /// </summary>
        [Category("Module de vente")]
        [Description("Consultation des soldes")]
        Solde_Read=156,
        /// <summary>
        /// Autorisation de modification du prix de vente unitaire en saisie de ligne
        /// </summary>
        [Category("Module de vente\\Autorisation")]
        [Description("Autoriser la modification du prix de vente unitaire (Contrôle saisie de ligne)")]
        Autorisation_ModifPVU=242,
        /// <summary>
        /// Ne demander aucun mot de passe pour la modification du prix de vente unitaire en saisie de ligne
        /// </summary>
        [Category("Module de vente\\Demande de confirmation")]
        [Description("Ne demander aucun mot de passe pour autoriser la modification du prix de vente unitaire (Contrôle saisie de ligne)")]
        Question_ModifPVU=243,
        #endregion Module De Vente

        #region Acces Aux Fonctions Designer & Studio 

        #region Designer
        /// <summary>
        /// Autorisation d'acceder aux paramètres de designer d'étiquettes
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Création de nouveaux formats d'étiquettes")]
        Designer_Etiquettes=69,
        /// <summary>
        /// Autorisation d'acceder aux paramètres de designer de clavier tactile
        /// </summary>
        [Category("Paramétrage de la base")]
        [Description("Création de nouveaux claviers tactiles")]
        Designer_ClavierTactil=90,
        #endregion Designer

        #region Inventaires
        /// <summary>
        /// Autorisation d'accéder aux inventaires
        /// </summary>
        [Category("Inventaires")]
        [Description("Consultation des données d'inventaire")]
        Inventaire_read =166,
        /// <summary>
        /// Autorisation d'accéder et de modifier les inventaires
        /// </summary>
        [Category("Inventaires")]
        [Description("Création et modification d'inventaire")]
        Inventaire_write=167,
        /// <summary>
        /// Autorisation de saisir dans les inventaires existants et préparés
        /// </summary>
        [Category("Inventaires")]
        [Description("Pouvoir saisir dans un inventaire existant et préparé")]
        Inventaire_saisie=169,
        #endregion Inventaires

        #region  Mailing
        /// <summary>
        /// Autorisation d'accéder à l'affichage du mailing des clients
        /// </summary>
        [Category("Fichier client")]
        [Description("Consultation des données de Mailing")]
        Mailing_read =185,
        /// <summary>
        /// Autorisation de mettre à jour le mailing des clients
        /// </summary>
        [Category("Fichier client")]
        [Description("Création et modification de Mailing")]
        Mailing_write=186,
        #endregion Mailing
        /// <summary>
        /// No summary; the Description names what the right governs. It is the only member in the
        /// "Utilitaires" category, and it carries no PluginName, unlike the entries that follow.
        /// </summary>
        [Category("Utilitaires")]
        [Description("Utilisation de RensarenSync")]
        RensarenSync_Use = 220,
        #region  DataExport
        /// <summary>
        /// Autorisation pour accéder au module d'export
        /// </summary>
        [Category("Exportation")]
        [Description("Exportation automatique de données")]
        [PluginName("DataExport")]
        DataExport = 239,

        #endregion Plugin

        #region  iCatalog
        /// <summary>
        /// Autorisation pour accéder au module  de consultation templates site
        /// </summary>
        [Category("Sites Internet")]
        [Description("Consultation des paramétrages de sites Internet")]
        [PluginName("iCatalog")]
        SITemplate_read = 224,
        /// <summary>
        /// Autorisation pour accéder au module  de modification des templates site
        /// </summary>
        [Category("Sites Internet")]
        [Description("Modification des paramétrages de sites Internet")]
        [PluginName("iCatalog")]
        SITemplate_write = 225,
        /// <summary>
        /// Autorisation pour accéder au module  de consultation du catalogue sur site
        /// </summary>
        [Category("Sites Internet")]
        [Description("Consultation du catalogue Internet")]
        [PluginName("iCatalog")]
        SICatalogue_read = 231,
        /// <summary>
        /// Autorisation pour accéder au module  de modification du catalogue réduit sur site
        /// </summary>
        [Category("Sites Internet")]
        [Description("Edition du catalogue Internet")]
        [PluginName("iCatalog")]
        SICatalogue_write = 232,
        /// <summary>
        /// Autorisation pour accéder au service d'initialisation du compteur de visite
        /// </summary>
        [Category("Sites Internet")]
        [Description("Réinitialisation du compteur de visite")]
        [PluginName("iCatalog")]
        SIResetCritmodVisit = 233,
        /// <summary>
        /// Autorisation pour accéder à la liste des commandes internet
        /// </summary>
        [Category("Sites Internet")]
        [Description("Consulter la liste des commandes Internet")]
        [PluginName("iCatalog")]
        SIListeCommandesClient = 234,
        /// <summary>
        /// Autorisation pour accéder à la liste des colis internet
        /// </summary>
        [Category("Sites Internet")]
        [Description("Consulter la liste des colis Internet")]
        [PluginName("iCatalog")]
        SIListeColisClient = 235,
        /// <summary>
        /// Autorisation pour accéder à la liste des commandes preneur
        /// </summary>
        [Category("Sites Internet")]
        [Description("Prendre en charge une commande Internet")]
        [PluginName("iCatalog")]
        SIPrepareCommandesClient = 236,
        /// <summary>
        /// Autorisation pour changer le preneur d'une commande
        /// </summary>
        [Category("Sites Internet")]
        [Description("Réaffecter les commandes Internet")]
        [PluginName("iCatalog")]
        SIChangeCdeOwner = 240,
        /// <summary>
        /// Autorisation pour préparer les colis internet
        /// </summary>
        [Category("Sites Internet")]
        [Description("Préparation des colis")]
        [PluginName("iCatalog")]
        SIPreparationColis = 237,

        #endregion Plugin

        #region  HELPDESK
        /// <summary>
        /// Autorisation pour accéder au module de gestion commerciale
        /// </summary>
        [Category("Gestion commerciale")]
        [Description("Pouvoir utiliser le module de gestion commerciale")]
        [PluginName("HDeskHelp")]
        PluginAntares = 168,

        #endregion Helpdesk

        /// <summary>
        /// Autorisation pour accéder aux travaux fin de saison
        /// </summary>
        [Category("Administration")]
        [Description("Travaux de fin de saison")]
        Admin_TFS = 264,
        /// <summary>
        /// Autorisation pour accéder au service de récolte d'historique
        /// </summary>
        [Category("Administration")]
        [Description("Récolte des données d'historique")]
        Admin_Historique = 276,

        #endregion

        #region Acces Aux Fonctions Mouvements

        /// <summary>
        /// Autorisation d'accéder au calcul des remises arrières
        /// </summary>
        [Category("Mouvements")]
        [Description("Calcul de remises arrières")]
        Mouvement_Calculderemisesarrieres=338,
        /// <summary>
        /// Autorisation d'accéder à la correction des négatifs
        /// </summary>
        [Category("Mouvements")]
        [Description("Correction des négatifs")]
        Mouvement_Correctiondesnegatifs=339,

        /// <summary>
        /// Autorisation d'accéder aux commandes
        /// </summary>
        [Category("Mouvements")]
        [Description("Création et modification des commandes")]
        Mouvement_Commande=170,
        /// <summary>
        /// Autorisation d'accéder aux réceptions
        /// </summary>
        [Category("Mouvements")]
        [Description("Création et modification des réceptions")]
        Mouvement_Reception=171,
        /// <summary>
        /// Autorisation d'accéder aux transferts
        /// </summary>
        [Category("Mouvements")]
        [Description("Création et modification des transferts")]
        Mouvement_Tra=172,
        /// <summary>
        /// Autorisation de modification les commandes
        /// </summary>
        [Category("Mouvements\\Automates")]
        [Description("Annulation, Changement de collection...  des commandes")]
        Mouvement_Modif_Cde=173,
        /// <summary>
        /// Autorisation de modification les réceptions
        /// </summary>
        [Category("Mouvements\\Automates")]
        [Description("Annulation, Changement de collection...  des réceptions")]
        Mouvement_Modif_Rec=174,
        /// <summary>
        /// Autorisation de modification les transferts
        /// </summary>
        [Category("Mouvements\\Automates")]
        [Description("Annulation, Changement de collection...  des transferts")]
        Mouvement_Modif_Tra=175,

        /// <summary>
        /// Autorisation de modification les commandes de réassort RCD
        /// </summary>
        [Category("Mouvements\\Mouvement de commandes")]
        [Description("Création ou modification des commandes de réassort (RCD)")]
        Mouvement_Modif_Cde_RCD = 290,
        /// <summary>
        /// Autorisation de modification les commandes de saisons SCD
        /// </summary>
        [Category("Mouvements\\Mouvement de commandes")]
        [Description("Création ou modification des commandes de saison (SCD)")]
        Mouvement_Modif_Cde_SCD = 291,

        /// <summary>
        /// Autorisation de modification les transferts directs TD
        /// </summary>
        [Category("Mouvements\\Mouvement de transfert")]
        [Description("Création ou modification des transferts directs (TD)")]
        Mouvement_Modif_Tra_TD = 293,
        /// <summary>
        /// Autorisation de modification les demandes de transfert DT
        /// </summary>
        [Category("Mouvements\\Mouvement de transfert")]
        [Description("Création ou modification des demandes de transferts (DT)")]
        Mouvement_Modif_Tra_DT = 294,
        /// <summary>
        /// Autorisation de modification les commandes internes CI
        /// </summary>
        [Category("Mouvements\\Mouvement de transfert")]
        [Description("Création ou modification des commandes internes (CI)")]
        Mouvement_Modif_Tra_CI = 295,

        /// <summary>
        /// Autorisation de modification les réceptions sur commandes LC
        /// </summary>
        [Category("Mouvements\\Mouvement de stock")]
        [Description("Création ou modification des réceptions sur commandes (LC)")]
        Mouvement_Modif_Mvt_LC = 296,
        /// <summary>
        /// Autorisation de modification les réceptions directes LD
        /// </summary>
        [Category("Mouvements\\Mouvement de stock")]
        [Description("Création ou modification des réceptions directs (LD)")]
        Mouvement_Modif_Mvt_LD = 297,
        /// <summary>
        /// Autorisation de modification les ajustements sur erreurs AE
        /// </summary>
        [Category("Mouvements\\Mouvement de stock")]
        [Description("Création ou modification des ajustements sur erreurs (AE)")]
        Mouvement_Modif_Mvt_AE = 298,
        /// <summary>
        /// Autorisation de modification les changements de prix CP
        /// </summary>
        [Category("Mouvements\\Mouvement de stock")]
        [Description("Création ou modification des changements de prix (CP)")]
        Mouvement_Modif_Mvt_CP = 299,
        /// <summary>
        /// Autorisation de modification les création de tarifications CT
        /// </summary>
        [Category("Mouvements\\Mouvement de stock")]
        [Description("Création ou modification des créations de tarifications (CT)")]
        Mouvement_Modif_Mvt_CT = 300,
        /// <summary>
        /// Autorisation de modification les demandes d'étiquettes ET
        /// </summary>
        [Category("Mouvements\\Mouvement de stock")]
        [Description("Création ou modification des demandes d'étiquettes (ET)")]
        Mouvement_Modif_Mvt_ET = 301,
        /// <summary>
        /// Autorisation de modification les retours fournisseurs RF
        /// </summary>
        [Category("Mouvements\\Mouvement de stock")]
        [Description("Création ou modification des retours fournisseurs (RF)")]
        Mouvement_Modif_Mvt_RF = 302,
        /// <summary>
        /// Autorisation de modification les reprise de stocks RS
        /// </summary>
        [Category("Mouvements\\Mouvement de stock")]
        [Description("Création ou modification des reprises de stocks (RS)")]
        Mouvement_Modif_Mvt_RS = 303,

        /// <summary>
        /// Autorisation de visualisation du plan d'achat
        /// </summary>
        [Category("Mouvements")]
        [Description("Consultation des données du plan d'achats")]
        PLanAchat_read = 214,
        /// <summary>
        /// Autorisation de modification le montant du plan d'achat
        /// </summary>
        [Category("Mouvements")]
        [Description("Saisie des montants du plan d'achat")]
        PLanAchat_write = 215,
        /// <summary>
        /// Autorisation de créer et supprimer les lignes des plans d'achats
        /// </summary>
        [Category("Mouvements")]
        [Description("Création et modification d'un plan d'achats")]
        PLanAchat_Create = 218,
        /// <summary>
        /// Autorisation d'utilisation du retour fournisseur automatique
        /// </summary>
        [Category("Mouvements")]
        [Description("Retour fournisseur automatique des défectueux")]
        Mouvement_RetourDefectueux = 283,

        /// <summary>
        /// Autorisation de créer des transferts avec comme émetteur un autre magasin
        /// </summary>
        [Category("Mouvements")]
        [Description("Pouvoir créer des transferts avec comme émetteur un autre magasin")]
        Mouvement_TraOtherEmet=333,

        /// <summary>
        /// Autorisation de changer le prix d'achat en saisie de réception sur commande
        /// </summary>
        [Category("Mouvements")]
        [Description("Pouvoir modifier le prix d'achat en réception sur commande")]
        Mouvement_RepCde_Modif_PCF = 336,
        /// <summary>
        /// Autorisation de changer le prix de vente en saisie de réception sur commande
        /// </summary>
        [Category("Mouvements")]
        [Description("Pouvoir modifier le prix de vente en réception sur commande")]
        Mouvement_RepCde_Modif_PV = 337,

        /// <summary>
        /// Autorisation de gérer les stocks d'alerte
        /// </summary>
        [Category("Mouvements")]
        [Description("Création et modification des stocks d'alerte")]
        StockIdeal=241,
        /// <summary>
        /// Autorisation de créer des plan de boules de gueltes
        /// </summary>
        [Category("Mouvements")]
        [Description("Création et modification des plans de gueltes")]
        Gueltes=255,

        /// <summary>
        /// Autorisation de gérer les échéanciers fournisseurs (créer, modifier, pointer...)
        /// </summary>
        [Category("Mouvements")]
        [Description("Création et modification des échéanciers fournisseurs")]
        Echeanciers=280,
        
        #region Autorisation de modification de prix d'achat et de prix de revient sans mot de passe
        /// <summary>
        /// Autorisation de modification des prix d'achat moyens pondérés
        /// </summary>
        [Category("Mouvements")]
        [Description("Autorisation de modification des prix d'achat moyens pondérés")]
        PAMP_Modification=259,
        /// <summary>
        /// Autorisation de modification des prix de revient
        /// </summary>
        [Category("Mouvements")]
        [Description("Autorisation de modification des prix de revient")]
        PR_Modification=260,
        #endregion Autorisation de modification de prix d'achat et de prix de revient sans mot de passe

        #region Autorisation de modification du prix d'achat et du prix de vente en saisie par code barre
        /// <summary>
        /// Autorisation de modification du prix d'achat par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres")]
        [Description("Autorisation de modification du prix d'achat en saisie par code barre")]
        PA_Modification=323,

        /// <summary>
        /// Autorisation de modification du prix de vente par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres")]
        [Description("Autorisation de modification du prix de vente en saisie par code barre")]
        PV_Modification=324,

        /// <summary>
        /// Ne pas demander le mot de passe en modification du prix d'achat 
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres\\Question")]
        [Description("Ne pas demander un mot de passe lors de la modification du prix d'achat en saisie par code barre")]
        Question_PA_Modification=325,

        /// <summary>
        /// Ne pas demander le mot de passe en modification du prix de vente
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres\\Question")]
        [Description("Ne pas demander un mot de passe lors de la modification du prix de vente en saisie par code barre")]
        Question_PV_Modification=326,
        #endregion Autorisation de modification du prix d'achat et du prix de vente en saisie par code barre

        /// <summary>
        /// No summary. Code 265 sits in the "Mouvements" category alongside the purchase and cost
        /// price rights 259 and 260, but its value is independent of theirs.
        /// </summary>
        [Category("Mouvements")]
        [Description("Autorisation de modification des prix d'un modèle")]
        PrixModele_Modification=265,
        #endregion

        #region Autorisation de génération de donnée d'impression

        /// <summary>
        /// Autorisation de géré les prépas d'impressions
        /// </summary>
        [Category("Etiquettes et bons")]
        [Description("Autorisation de gestion des préparations d'impressions")]
        PrepaImpression_Gestion = 308,

        /// <summary>
        /// Autorisation d'imprimer les prépas d'impressions
        /// </summary>
        [Category("Etiquettes et bons")]
        [Description("Autorisation d'impression des préparations d'impressions")]
        PrepaImpression_Impression = 309,

        #endregion
        /// <summary>
        /// Autorisation d'accéder au journal de l'application
        /// </summary>
        [Category("Administration")]
        [Description("Accès au journal de l'application")]
        LogApplicatif_Read = 70,
        /// <summary>
        /// Autorisation d'effacer les entrées du journal de l'application
        /// </summary>
        [Category("Administration")]
        [Description("Pouvoir effacer le journal de l'application")]
        LogApplicatif_Delete = 181,

        /// <summary>
        /// Autorisation de modifier les photos
        /// </summary>
        [Description("Modification des photos")]
        Photo_Write=71,

        /// <summary>
        /// Autorisation d'accéder aux photos
        /// </summary>
        [Description("Consultation des photos")]
        Photo_Read=72,


        #region Saisie Par Code Barre
        /// <summary>
        /// Autorisation d'acceder à la saisie des inventaires par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres")]
        [Description("Saisie de l'inventaire")]
        SaisieParCodeBarre_Inventaire=200,
        /// <summary>
        /// Autorisation d'accéder à la saisie des réceptions par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres")]
        [Description("Saisie des réceptions")]
        SaisieParCodeBarre_Reception=201,
        /// <summary>
        /// Autorisation d'accéder à la saisie des transferts par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres")]
        [Description("Saisie des transferts")]
        SaisieParCodeBarre_Transfert=202,
        /// <summary>
        /// Autorisation d'accéder à la saisie des retours fournisseurs par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres")]
        [Description("Saisie des retours fournisseurs")]
        SaisieParCodeBarre_RetourFournisseur=203,
        /// <summary>
        /// Autorisation d'accéder à la saisie des changements de prix par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres")]
        [Description("Saisie des changements de prix")]
        SaisieParCodeBarre_ChangementPrix=204,


        /// <summary>
        /// Autorisation d'accéder à la mise à jour des inventaires par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres")]
        [Description("Pouvoir mettre à jour les inventaires")]
        SaisieParCodeBarre_MiseAJourInv=226,
        /// <summary>
        /// Autorisation d'accéder à la mise à jour des transferts par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres")]
        [Description("Pouvoir mettre à jour les transferts")]
        SaisieParCodeBarre_MiseAJourTra=227,
        /// <summary>
        /// Autorisation d'accéder à la mise à jour des changements de prix par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres")]
        [Description("Pouvoir mettre à jour les changements de prix")]
        SaisieParCodeBarre_MiseAJourChgPrix=228,
        /// <summary>
        /// Autorisation d'accéder à la mise à jour des retours fournisseurs par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres")]
        [Description("Pouvoir mettre à jour les retours fournisseur")]
        SaisieParCodeBarre_MiseAJourRet=229,
        /// <summary>
        /// Autorisation d'accéder à la mise à jour des réceptions par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres")]
        [Description("Pouvoir mettre à jour les réceptions")]
        SaisieParCodeBarre_MiseAJourRec=230,

        /// <summary>
        /// Autorisation d'accéder à la saisie des trasfert direct par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Création ou modification de transfert direct")]
        SaisieParCodeBarre_TraTD=327,
        /// <summary>
        /// Autorisation d'accéder à la saisie des trasfert demande de transfert par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Création ou modification de demande de transfert")]
        SaisieParCodeBarre_TraDT=328,
        /// <summary>
        /// Autorisation d'accéder à la saisie des trasfert commande interne par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Création ou modification de commande interne")]
        SaisieParCodeBarre_TraCI=329,
        /// <summary>
        /// Autorisation d'accéder à la saisie des trasfert comparaison par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Création ou modification de comparaison")]
        SaisieParCodeBarre_TraC0=330,
        /// <summary>
        /// Autorisation d'accéder à la saisie des trasfert vérification de demande par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Création ou modification de vérification de demande de transfert")]
        SaisieParCodeBarre_TraVV=331,
        /// <summary>
        /// Autorisation d'accéder à la saisie des trasfert validation de demande par code barre
        /// </summary>
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Création ou modification de validation de demande de transfert")]
        SaisieParCodeBarre_TraVD=332,

        #endregion

        #region Utilitaires
        /// <summary>
        /// Autorisation d'acceder aux utilitaire de base
        /// </summary>
        [Description("Utilitaire de base")]
        Utilitaire_Read=207,
        #endregion
        #region Référenciers
        /// <summary>
        /// Autorisation d'acceder à l'importation d'un référencier
        /// </summary>
        [Category("Consultation des données")]
        [Description("Importation d'un référencier")]
        Ref_Importation = 221,
        /// <summary>
        /// Autorisation de paramétrage des référenciers
        /// </summary>
        [Category("Consultation des données")]
        [Description("Parametrage des référenciers")]
        Ref_Write = 222,
        /// <summary>
        /// Autorisation d'acceder à la consultation des référenciers
        /// </summary>
        [Category("Consultation des données")]
        [Description("Consultation des référenciers")]
        Ref_Read = 223,
        #endregion
        #region Compléments
        /// <summary>
        /// Autorisation de changer les paramétrages propres à un utilisateur
        /// </summary>
        [Category("Administration\\Paramétrage")]
        [Description("Pouvoir changer les paramétrages d'un utilisateur")]
        PARAMS_EDIT_USER = 340,
        /// <summary>
        /// Autorisation de gérer les filtres et de travailler sur les listes ou filtres de modèles et de clients
        /// </summary>
        [Category("Analyses")]
        [Description("Gestion des filtres et travaux sur listes ou filtres")]
        ChangeZooms = 341,
        /// <summary>
        /// Autorisation de consulter les comptes et achats clients de la session en cours
        /// </summary>
        [Category("Fichier client")]
        [Description("Consultation des comptes et achats clients de la session en cours")]
        Clients_Comptes_IncompletSessionEnCours = 342,
        /// <summary>
        /// Autorisation de consulter les comptes et achats clients de toutes les sessions
        /// </summary>
        [Category("Fichier client")]
        [Description("Consultation des comptes et achats clients de toutes les sessions")]
        Clients_Comptes_IncompletToutSession = 343,
        /// <summary>
        /// Autorisation d'accéder aux comptes internes des clients
        /// </summary>
        [Category("Fichier client")]
        [Description("Accès aux comptes internes des clients")]
        Clients_Comptes_Accesinterne = 344,
        /// <summary>
        /// Autorisation d'administrer les tâches d'importation des compteurs de passages
        /// </summary>
        [Category("Administration")]
        [Description("Administration")]
        administration = 345,
        /// <summary>
        /// Autorisation de voir et réimprimer les travaux de tous les magasins
        /// </summary>
        [Category("Répertoire")]
        [Description("Accès aux travaux de tous les magasins")]
        Repertoire_AccesTousMagasins = 346,
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Saisie des transferts (sorties)")]
        RightToModify_SorTraCodeBarre = 360,
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Saisie des départs")]
        RightToModify_DepTraCodeBarre = 361,
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Saisie des arrivages")]
        RightToModify_ArrTraCodeBarre = 362,
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Saisie des entrées")]
        RightToModify_EntTraCodeBarre = 363,
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Saisie des pertes")]
        RightToModify_SorInvCodeBarre = 364,
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Saisie des articles trouvés")]
        RightToModify_EntInvCodeBarre = 365,
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Créer des transferts d'origine")]
        Créer_des_transferts = 366,
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Modifier des transferts d'origine")]
        Modifier_des_transferts = 367,
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Supprimer des transferts d'origine")]
        Supprimer_des_transferts = 368,
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Valider des transferts d'origine")]
        Valider_des_transferts = 369,
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Créer un transfert direct")]
        Créer_un_transfert = 370,
        [Category("Mouvements\\Saisie par codes barres\\Transferts")]
        [Description("Émettre un transfert direct")]
        Émettre_un_transfert = 371,
        /// <summary>
        /// Onglet des analyses de la fiche stock (020)
        /// </summary>
        [Category("Gestionnaire d'éditions")]
        [Description("Aperçu des analyses dans la fiche stock")]
        ApercuAnalyses = 700,
        #endregion
        [Category("Module de vente\\Autorisation")]
        [Description("Modifier la quantité d'une ligne de vente")]
        MODIF_QUANTITE_VENTE = 820,
        [Category("Module de vente\\Autorisation")]
        [Description("Utiliser le multiplicateur de vente")]
        MULTIPLICATEUR_VENTE = 821,
    }
}
