/*
 * Builds the BaseSetup plug-in's menu and settings. GetEntries assembles pipe-separated menu paths
 * from translated segments and returns form entries, separators and extra tabs for the supplier,
 * profile and brand edit forms, each tied to read and write rights. Twelve entries take their
 * titles from the current user's category and level labels, and small ReloadTitle handlers compute
 * those titles again from the same labels. SetParamsList declares the setting categories and
 * parameters, two of them for each name in Libelles, and ApplyParams reads them back by the same
 * keys onto a PreParamsComportement, using reflection for the label names. Every key declared in
 * SetParamsList must be spelled the same in ApplyParams.
 */
using System;
using System.Windows.Forms;
using ObnoTor;
using PlugIns;
using IOLicence;
using LoadResources;
using TemplateObjet.ParamsControl;

namespace BaseSetup
{
    /// <summary>
    /// Plug-in descriptor for the work-base setup screens. The host reads its priority, name, menu
    /// entries and parameter definitions through the overrides below, and the ReloadTitle handlers
    /// are plain instance methods attached to entries inside GetEntries.
    /// </summary>
    public class PlugInfos : Plugin
    {
        /// <summary>
        /// Cette fonction doit retourner la priorité du plug-in. En général, 
        /// les plug-in de contenu, qui ajoute des fonctionalités au produit, utilisent 7000, alors 
        /// que les plug-in de tiers utilsent 5000. Les plug-in système ont typiquement la priorité 
        /// la plus base, 3000 ou moins.
        /// </summary>
        protected override int GetPriority()
        {
            // Evaluates to 7000, the value the summary above gives for content plug-ins.
            return 1000 * 7;
        }

        /// <summary>
        /// Cette fonction doit retourner le nom de la bibliothèque du Plug-in
        /// </summary>
        protected override String GetName()
        {
            // Returned as a literal and never passed through LoadPack.Translate, unlike every menu
            // label built in GetEntries.
            return "BaseSetup";
        }

        /// <summary>
        /// Définit les raccourcis que l'on souhaite ajouter sur le produit.
        /// </summary>
        protected override PluginEntry[] GetEntries()
        {
            // Each menu prefix is translated one segment at a time and ends with "|", so a child
            // label can be appended directly. For example, sMasterName becomes the translated
            // "&Base de travail" followed by "|", and tauxMaster adds the translated "&Taxes et
            // Monnaies" and another "|".
            String sMasterName = LoadResources.LoadPack.Translate("&Base de travail") + "|";
            String EntityMasterName = sMasterName + LoadResources.LoadPack.Translate("&Entités") + "|";
            String classificationMaster = sMasterName + LoadResources.LoadPack.Translate("C&lassifications") + "|";
            String tauxMaster = sMasterName + LoadResources.LoadPack.Translate("&Taxes et Monnaies") + "|";
            String zoneMaster = sMasterName + LoadResources.LoadPack.Translate("&Zones") + "|";
            // catMaster and niveauMaster nest under classificationMaster rather than sMasterName.
            // Their paths therefore have three segments, base, classifications and then categories
            // or levels, before the user's label is appended.
            String catMaster = classificationMaster + LoadResources.LoadPack.Translate("&Catégories") + "|";
            String niveauMaster = classificationMaster + LoadResources.LoadPack.Translate("&Niveaux") + "|";
            String materielMaster = sMasterName + LoadResources.LoadPack.Translate("&Matériels") + "|";
            String aideSaisieMaster = sMasterName + LoadResources.LoadPack.Translate("&Aide à la saisie") + "|";
            String complMaster = sMasterName + LoadResources.LoadPack.Translate("C&omptabilité") + "|";

            // Assigned once below, after the ReloadTitle handlers have been attached to the shared
            // catNiv entries, so the returned array holds the same wired-up objects.
            PluginEntry[] allEntries;

            // The titles of these twelve entries come from the current user's settings rather than
            // from translated text, so they reflect the labels in force when GetEntries runs. The
            // ReloadTitle handlers attached below supply the later values. All four category
            // entries use the category list and record rights, all four level entries use the
            // level rights, and all four grids use the level-grid rights.
            VFormPluginEntry[] catNiv = new VFormPluginEntry[]{
                new VFormPluginEntry("", catMaster               + Parametre.CurrentUser.Params.Comportement.Categorie1, "", typeof(ParamCategorie1), CSTRights.Params_ReadCategorie, CSTRights.Params_WriteCategorie),
                new VFormPluginEntry("", catMaster               + Parametre.CurrentUser.Params.Comportement.Categorie2, "", typeof(ParamCategorie2), CSTRights.Params_ReadCategorie, CSTRights.Params_WriteCategorie),
                new VFormPluginEntry("", catMaster               + Parametre.CurrentUser.Params.Comportement.Categorie3, "", typeof(ParamCategorie3), CSTRights.Params_ReadCategorie, CSTRights.Params_WriteCategorie),
                new VFormPluginEntry("", catMaster               + Parametre.CurrentUser.Params.Comportement.Categorie4, "", typeof(ParamCategorie4), CSTRights.Params_ReadCategorie, CSTRights.Params_WriteCategorie),
                new VFormPluginEntry("", niveauMaster            + Parametre.CurrentUser.Params.Comportement.Niveau1, "", typeof(ParamNiveau1), CSTRights.Params_ReadNiveau, CSTRights.Params_WriteNiveau),
                new VFormPluginEntry("", niveauMaster            + Parametre.CurrentUser.Params.Comportement.Niveau2, "", typeof(ParamNiveau2), CSTRights.Params_ReadNiveau, CSTRights.Params_WriteNiveau),
                new VFormPluginEntry("", niveauMaster            + Parametre.CurrentUser.Params.Comportement.Niveau3, "", typeof(ParamNiveau3), CSTRights.Params_ReadNiveau, CSTRights.Params_WriteNiveau),
                new VFormPluginEntry("", niveauMaster            + Parametre.CurrentUser.Params.Comportement.Niveau4, "", typeof(ParamNiveau4), CSTRights.Params_ReadNiveau, CSTRights.Params_WriteNiveau),
                new VFormPluginEntry("", aideSaisieMaster +         LoadResources.LoadPack.StringFormat("&Grille de \"{0}\"", new object[] { Parametre.CurrentUser.Params.Comportement.Niveau1 }),  "", typeof(BaseSetup.AideSaisie.GrilleNiveau1), CSTRights.Params_ReadGrilleNiveau, CSTRights.Params_WriteGrilleNiveau),
                new VFormPluginEntry("", aideSaisieMaster +         LoadResources.LoadPack.StringFormat("&Grille de \"{0}\"", new object[] { Parametre.CurrentUser.Params.Comportement.Niveau2 }),  "", typeof(BaseSetup.AideSaisie.GrilleNiveau2), CSTRights.Params_ReadGrilleNiveau, CSTRights.Params_WriteGrilleNiveau),
                new VFormPluginEntry("", aideSaisieMaster +         LoadResources.LoadPack.StringFormat("&Grille de \"{0}\"", new object[] { Parametre.CurrentUser.Params.Comportement.Niveau3 }),  "", typeof(BaseSetup.AideSaisie.GrilleNiveau3), CSTRights.Params_ReadGrilleNiveau, CSTRights.Params_WriteGrilleNiveau),
                new VFormPluginEntry("", aideSaisieMaster +         LoadResources.LoadPack.StringFormat("&Grille de \"{0}\"", new object[] { Parametre.CurrentUser.Params.Comportement.Niveau4 }),  "", typeof(BaseSetup.AideSaisie.GrilleNiveau4), CSTRights.Params_ReadGrilleNiveau, CSTRights.Params_WriteGrilleNiveau)
            };
            
            // Handlers are attached by array index, so they must follow the order of the catNiv
            // initializer: indexes 0 to 3 are categories 1 to 4, 4 to 7 are levels 1 to 4, and 8
            // to 11 are the level grids 1 to 4. Reordering the initializer without reordering
            // these lines would give an entry another entry's title.
            catNiv[0].ReloadTitle += new PluginEntryAskNameDelegate(ReloadTitleCat1);
            catNiv[1].ReloadTitle += new PluginEntryAskNameDelegate(ReloadTitleCat2);
            catNiv[2].ReloadTitle += new PluginEntryAskNameDelegate(ReloadTitleCat3);
            catNiv[3].ReloadTitle += new PluginEntryAskNameDelegate(ReloadTitleCat4);
            catNiv[4].ReloadTitle += new PluginEntryAskNameDelegate(ReloadTitleNiveau1);
            catNiv[5].ReloadTitle += new PluginEntryAskNameDelegate(ReloadTitleNiveau2);
            catNiv[6].ReloadTitle += new PluginEntryAskNameDelegate(ReloadTitleNiveau3);
            catNiv[7].ReloadTitle += new PluginEntryAskNameDelegate(ReloadTitleNiveau4);
            catNiv[8].ReloadTitle += new PluginEntryAskNameDelegate(ReloadTitleGNiveau1);
            catNiv[9].ReloadTitle += new PluginEntryAskNameDelegate(ReloadTitleGNiveau2);
            catNiv[10].ReloadTitle += new PluginEntryAskNameDelegate(ReloadTitleGNiveau3);
            catNiv[11].ReloadTitle += new PluginEntryAskNameDelegate(ReloadTitleGNiveau4);
            

            // Array order is menu order. The eight category and level entries come first, while
            // catNiv[8] to catNiv[11] are placed after "Gestion des quantités", so the four grids
            // close the "Aide à la saisie" submenu. Each separator is given only its parent path,
            // so it lands inside that submenu. The PluginWindowsAddonTab items create no menu
            // item. Each names a target form by its type's full name, a container control name and
            // the tab type, and GestionContacts is added to both the supplier and the brand forms.
            allEntries = new PluginEntry[]{
              catNiv[0],
              catNiv[1],
              catNiv[2],
              catNiv[3],
              catNiv[4],
              catNiv[5],
              catNiv[6],
              catNiv[7],

              
              new VFormPluginEntry("", EntityMasterName       + LoadResources.LoadPack.Translate("&Sociétés"),                   "", typeof(ParamSocietes), CSTRights.Params_ReadSociete,                 CSTRights.Params_WriteSociete),
              new VFormPluginEntry("", EntityMasterName       + LoadResources.LoadPack.Translate("&Magasins"),                   "", typeof(ParamMagasins), CSTRights.Params_ReadMagasin,                 CSTRights.Params_WriteMagasin),
              new VFormPluginEntry("", EntityMasterName       + LoadResources.LoadPack.Translate("&Groupes de magasins"),        "", typeof(ParamGroupesMagasins), CSTRights.Admin_ConfigGroupesMag, CSTRights.Admin_ConfigGroupesMag),
              new PluginMenuSeparator        ("", EntityMasterName, CSTRights.NoRightsNeeded),
              new VFormPluginEntry("", EntityMasterName       + LoadResources.LoadPack.Translate("&Fournisseurs"),               "", typeof(ParamFournisseurs), CSTRights.Params_ReadFournisseur,         CSTRights.Params_WriteFournisseur),
              new PluginMenuSeparator        ("", EntityMasterName, CSTRights.NoRightsNeeded),
              new VFormPluginEntry("", EntityMasterName       + LoadResources.LoadPack.Translate("Contacts des &fournisseurs"),  "", typeof(ParamContactFourn), CSTRights.Params_ReadContactFournisseur, CSTRights.Params_WriteContactFournisseur),
              new PluginMenuSeparator        ("", EntityMasterName, CSTRights.NoRightsNeeded),
              new VFormPluginEntry("", EntityMasterName       + LoadResources.LoadPack.Translate("&Vendeurs"),                   "", typeof(ParamVendeurs), CSTRights.Params_ReadVendeur,                 CSTRights.Params_WriteVendeur),
              new PluginMenuSeparator        ("", EntityMasterName, CSTRights.NoRightsNeeded),
              new VFormPluginEntry("", EntityMasterName       + LoadResources.LoadPack.Translate("&Banque"),                     "", typeof(ParamBanque), CSTRights.Params_ReadBanque,               CSTRights.Params_WriteBanque),
              new VFormPluginEntry("", EntityMasterName       + LoadResources.LoadPack.Translate("&Comptes Bancaires"),          "", typeof(ParamCompteBanque), CSTRights.Params_ReadCptBanque, CSTRights.Params_WriteCptBanque),
              
              new VFormPluginEntry("", complMaster            + LoadResources.LoadPack.Translate("&Comptes de comptabilité"),    "", typeof(ParamCompta),     CSTRights.Params_ReadCompta,                CSTRights.Params_WriteCompta),
              new VFormPluginEntry("", complMaster            + LoadResources.LoadPack.Translate("&Journaux de comptabilité"),   "", typeof(ParamJournal),    CSTRights.Params_ReadCompta,                CSTRights.Params_WriteCompta),
              new VFormPluginEntry("", classificationMaster + LoadResources.LoadPack.Translate("C&ollections"),                "", typeof(ParamCollections),      CSTRights.Params_ReadCollection,    CSTRights.Params_WriteCollection),
              new VFormPluginEntry("", classificationMaster + LoadResources.LoadPack.Translate("Cont&acts des marques"),       "", typeof(ParamContactMarque),   CSTRights.Params_ReadMarque,  CSTRights.Params_WriteMarque),
              new VFormPluginEntry("", classificationMaster + LoadResources.LoadPack.Translate("G&rilles de tailles"),         "", typeof(ParamGT),               CSTRights.Params_ReadGT,   CSTRights.Params_WriteGT),
              new VFormPluginEntry("", classificationMaster + LoadResources.LoadPack.Translate("Gro&upes de tailles"),         "", typeof(ParamGroupeTaille),     CSTRights.Params_ReadGT,   CSTRights.Params_WriteGT),
              new VFormPluginEntry("", classificationMaster + LoadResources.LoadPack.Translate("&Marques"),                    "", typeof(ParamMarques),         CSTRights.Params_ReadMarque,                 CSTRights.Params_WriteMarque),
              new VFormPluginEntry("", classificationMaster + LoadResources.LoadPack.Translate("&Saisons"),                    "", typeof(ParamSaisons),          CSTRights.Params_ReadSaison,                 CSTRights.Params_WriteSaison),
              new VFormPluginEntry("", classificationMaster + LoadResources.LoadPack.Translate("Sous-&familles"),              "", typeof(ParamRFS),        CSTRights.Params_ReadRFS,                    CSTRights.Params_WriteRFS),
              new VFormPluginEntry("", classificationMaster + LoadResources.LoadPack.Translate("&Mots clés"),                  "", typeof(ParamThemes),           CSTRights.Params_ReadTheme,                 CSTRights.Params_WriteTheme),
              new VFormPluginEntry("", tauxMaster           + LoadResources.LoadPack.Translate("&Monnaies et parités"),        "", typeof(ParamMonnaies),         CSTRights.Params_ReadMonnaies,                 CSTRights.Params_WriteMonnaies),
              new VFormPluginEntry("", tauxMaster           + LoadResources.LoadPack.Translate("&Taxes"),                      "", typeof(ParamTaxes),            CSTRights.Params_ReadTaxe,               CSTRights.Params_WriteTaxe),
              new VFormPluginEntry("", tauxMaster           + LoadResources.LoadPack.Translate("Modes de &règlement"),         "", typeof(ParamModeRegl),    CSTRights.Params_ReadReglement,               CSTRights.Params_WriteReglement),
              new VFormPluginEntry("", zoneMaster           + LoadResources.LoadPack.Translate("&Pays"),                       "", typeof(ParamPays),           CSTRights.Params_ReadPays,                       CSTRights.Params_WritePays),
              new VFormPluginEntry("", zoneMaster           + LoadResources.LoadPack.Translate("&Codes postaux"),              "", typeof(ParamCP),             CSTRights.Params_ReadCP,                        CSTRights.Params_WriteCP),
              new VFormPluginEntry("", zoneMaster           + LoadResources.LoadPack.Translate("&Secteurs commerciaux"),       "", typeof(ParamSecteurCom),      CSTRights.Params_ReadSecteurCom,       CSTRights.Params_WriteSecteurCom),
              new VFormPluginEntry("", aideSaisieMaster     + LoadResources.LoadPack.Translate("&Gestion des quantités"),      "", typeof(ParamGestionQtes),  CSTRights.Params_ReadGtQte,  CSTRights.Params_WriteGtQte),
              
              
              catNiv[8],
              catNiv[9],
              catNiv[10],
              catNiv[11],
              
              new PluginMenuSeparator        ("", sMasterName, CSTRights.NoRightsNeeded),
              new VFormPluginEntry("", sMasterName            + LoadResources.LoadPack.Translate("&Etiquettes"),                 "", typeof(ParamEtiquettes),       CSTRights.Params_ReadEtiquette,                 CSTRights.Params_WriteEtiquette),
              new VFormPluginEntry("", sMasterName            + LoadResources.LoadPack.Translate("&Tickets"),                    "", typeof(TicketDesigner),                         CSTRights.Params_ReadEtiquette,                 CSTRights.Params_WriteEtiquette),
              new PluginMenuSeparator        ("", sMasterName, CSTRights.NoRightsNeeded),
              // Onglets des Fournisseurs
              new PluginWindowsAddonTab      (typeof(ParamFournisseursModif).ToString(),"vTabFormConteneur", "-", typeof(GestionContacts), 	CSTRights.NoRightsNeeded ),
              new PluginWindowsAddonTab      (typeof(ParamFournisseursModif).ToString(),"vTabFormConteneur", "-", typeof(GestionMarques), 		CSTRights.NoRightsNeeded ),
              // Onglets du profil
              new PluginWindowsAddonTab      (typeof(ParamProfilsModif).ToString(),"vContainer", "-", typeof(BaseSetup.Profils.VTabPageGroupes), 											CSTRights.NoRightsNeeded ),
              new PluginWindowsAddonTab      (typeof(ParamProfilsModif).ToString(),"vContainer", "-", typeof(BaseSetup.Profils.VTabPageListesDiffusion), 								CSTRights.NoRightsNeeded ),
              // Onglets des Marques
              new PluginWindowsAddonTab      (typeof(ParamMarquesModif).ToString(),"vTabFormConteneur", "-", typeof(GestionContacts), 	            CSTRights.NoRightsNeeded ),
              new PluginWindowsAddonTab      (typeof(ParamMarquesModif).ToString(),"vTabFormConteneur", "-", typeof(GestionFournisseurs),   	CSTRights.NoRightsNeeded )
            };
            
            // A new array and new entry objects are built on every call. Each call therefore reads
            // the current labels again and attaches its own handlers.
            return allEntries;
        }

        /// <summary>
        /// Gives only the bare category label from the current user's comportement. The menu path
        /// prefix used when the entry was built in GetEntries is not added back, and the Source
        /// argument is not read.
        /// </summary>
        void ReloadTitleCat1(PluginEntry Source, out String Title)
        {
            Title = Parametre.CurrentUser.Params.Comportement.Categorie1;
        }

        void ReloadTitleCat2(PluginEntry Source, out String Title)
        {
            Title = Parametre.CurrentUser.Params.Comportement.Categorie2;
        }

        void ReloadTitleCat3(PluginEntry Source, out String Title)
        {
            Title = Parametre.CurrentUser.Params.Comportement.Categorie3;
        }

        void ReloadTitleCat4(PluginEntry Source, out String Title)
        {
            Title = Parametre.CurrentUser.Params.Comportement.Categorie4;
        }

        /// <summary>
        /// Same shape as the category handlers: the bare level label, with no menu path prefix and
        /// Source unused.
        /// </summary>
        void ReloadTitleNiveau1(PluginEntry Source, out String Title)
        {
            Title = Parametre.CurrentUser.Params.Comportement.Niveau1;
        }

        void ReloadTitleNiveau2(PluginEntry Source, out String Title)
        {
            Title = Parametre.CurrentUser.Params.Comportement.Niveau2;
        }

        void ReloadTitleNiveau3(PluginEntry Source, out String Title)
        {
            Title = Parametre.CurrentUser.Params.Comportement.Niveau3;
        }

        void ReloadTitleNiveau4(PluginEntry Source, out String Title)
        {
            Title = Parametre.CurrentUser.Params.Comportement.Niveau4;
        }

        /// <summary>Libellés des niveaux, catégories et tarifs, propriétés de même nom du comportement (et leur utilisation, U…).</summary>
        private static readonly string[] Libelles = { "Niveau1", "Niveau2", "Niveau3", "Niveau4", "Categorie1", "Categorie2", "Categorie3", "Categorie4",
            "TarificationA", "TarificationB", "TarificationC", "TarificationD", "TarificationE", "TarificationF" };

        /// <summary>
        /// Valeurs par défaut des fiches, décimales, délais de saisie et libellés de la base de travail : le comportement de
        /// l'utilisateur (Parametre.CurrentUser.Params.Comportement) que les modules lisent.
        /// </summary>
        public override void SetParamsList(ParamsSet Params)
        {
            // The base declarations are added first, and the categories and parameters below are
            // then appended to the same ParamsSet.
            base.SetParamsList(Params);
            // All three categories added here sit under the "OptionsGenerales" parent and carry
            // the order values 1, 2 and 3, which is the order they are declared in. Parameters
            // refer to their category by its key, for example "OptionsGeneralesSaisies", and not
            // by the translated title.
            Params.AddCategory(new ParamCategory("OptionsGenerales", "OptionsGeneralesSaisies", 1, LoadPack.Translate("Options de saisie par défaut"), ""));
            // The seven default-record settings are typed pickers with an empty default and are
            // stored at the DataBase location. ApplyParams reads each of them back as a string
            // under the same key.
            Params.AddParam(new Param("OptionsGeneralesSaisies", "ParamsCollectionDefaut", LoadPack.Translate("Collection par défaut"), ParamType.ptCollection, "", ParamLocation.DataBase,
                LoadPack.Translate("Collection des mouvements, réassorts et importations")));
            Params.AddParam(new Param("OptionsGeneralesSaisies", "ParamsMonnaieDefaut", LoadPack.Translate("Monnaie par défaut"), ParamType.ptMonnaie, "", ParamLocation.DataBase));
            Params.AddParam(new Param("OptionsGeneralesSaisies", "ParamsPaysDefaut", LoadPack.Translate("Pays par défaut"), ParamType.ptPays, "", ParamLocation.DataBase,
                LoadPack.Translate("Pays des nouveaux clients, magasins et commandes")));
            Params.AddParam(new Param("OptionsGeneralesSaisies", "ParamsTaxeDefaut", LoadPack.Translate("Taxe par défaut"), ParamType.ptTaxe, "", ParamLocation.DataBase));
            Params.AddParam(new Param("OptionsGeneralesSaisies", "ParamsSocieteDefaut", LoadPack.Translate("Société par défaut"), ParamType.ptSociete, "", ParamLocation.DataBase));
            Params.AddParam(new Param("OptionsGeneralesSaisies", "ParamsDepotDefaut", LoadPack.Translate("Dépôt par défaut"), ParamType.ptDepot, "", ParamLocation.DataBase));
            Params.AddParam(new Param("OptionsGeneralesSaisies", "ParamsEtiquetteDefaut", LoadPack.Translate("Etiquette par défaut"), ParamType.ptEtiquette, "", ParamLocation.DataBase));
            Params.AddCategory(new ParamCategory("OptionsGenerales", "OptionsAffichage", 2, LoadPack.Translate("Affichage et délais de saisie"), ""));
            // The decimal count defaults to 2 and is stored at the COMPANY location. Its key is
            // "ParamTailleDecimal", without the "s" the other keys have, and ApplyParams uses that
            // exact spelling.
            Params.AddParam(new Param("OptionsAffichage", "ParamTailleDecimal", LoadPack.Translate("Nombre de décimales"), ParamType.Integer, 2, ParamLocation.COMPANY));
            // Both delays are in milliseconds, default to 0 and are stored per user. The
            // explanatory text given for 0 says the lists keep their own delay.
            Params.AddParam(new Param("OptionsAffichage", "ParamsLatenceDeSaisie", LoadPack.Translate("Délai avant recherche (ms)"), ParamType.Integer, 0, ParamLocation.User,
                LoadPack.Translate("0 garde le délai des listes")));
            Params.AddParam(new Param("OptionsAffichage", "ParamsLatenceDeChangementDeLigne", LoadPack.Translate("Délai au changement de ligne (ms)"), ParamType.Integer, 0, ParamLocation.User,
                LoadPack.Translate("0 garde le délai des listes")));

            // The label settings are generated from Libelles, which holds fourteen names: four
            // levels, four categories and six pricing labels.
            Params.AddCategory(new ParamCategory("OptionsGenerales", "OptionsLibelles", 3, LoadPack.Translate("Libellés des niveaux, catégories et tarifs"), ""));
            // A freshly constructed comportement supplies the defaults, so each label's default is
            // whatever the PreParamsComportement constructor sets.
            PreParamsComportement Defaut = new PreParamsComportement();
            foreach (string Nom in Libelles)
            {
                // Reflection looks up a public property with exactly the Libelles name.
                // GetProperty returns null for a name with no match, and the GetValue call then
                // throws, so every entry in Libelles must exist as a string property on
                // PreParamsComportement.
                string Libelle = (string)typeof(PreParamsComportement).GetProperty(Nom).GetValue(Defaut, null);
                // Two keys are derived from each name. For "Niveau1" they are "ParamsNiveau1", the
                // label text stored at the COMPANY location, and, on the next line,
                // "ParamsUNiveau1". The default label is used both as the parameter's caption and
                // as its default value.
                Params.AddParam(new Param("OptionsLibelles", "Params" + Nom, Libelle, ParamType.String, Libelle, ParamLocation.COMPANY));
                // The usage setting is an enum stored per user with SurDemande as its default. Its
                // caption inserts the default label, for example the label for Categorie2 inside
                // "Utilisation de «…»".
                Params.AddParam(new Param("OptionsLibelles", "ParamsU" + Nom, LoadPack.StringFormat("Utilisation de «{0}»", new object[] { Libelle }), ParamType.Enum,
                    PreParamsComportement.TypeUtilisation.SurDemande, ParamLocation.User));
            }
        }

        public override void ApplyParams(IParamsValues ParamsValues)
        {
            // The base values are applied first. Everything below writes into the Comportement
            // object exposed by ParamsValues, not into a new instance.
            base.ApplyParams(ParamsValues);
            PreParamsComportement Comportement = ParamsValues.Comportement;
            // Each key here must match the key declared in SetParamsList, while the property names
            // on the left follow their own spelling. TaxeDefault and EtiquetteDefault end in
            // "Default", yet they are read from the "ParamsTaxeDefaut" and "ParamsEtiquetteDefaut"
            // keys.
            Comportement.CollectionDefaut = ParamsValues.GetString("ParamsCollectionDefaut");
            Comportement.MonnaieDefaut = ParamsValues.GetString("ParamsMonnaieDefaut");
            Comportement.PaysDefaut = ParamsValues.GetString("ParamsPaysDefaut");
            Comportement.TaxeDefault = ParamsValues.GetString("ParamsTaxeDefaut");
            Comportement.SocieteDefaut = ParamsValues.GetString("ParamsSocieteDefaut");
            Comportement.DepotDefaut = ParamsValues.GetString("ParamsDepotDefaut");
            Comportement.EtiquetteDefault = ParamsValues.GetString("ParamsEtiquetteDefaut");
            // The three integers come back through GetInt32. The two delays are per user and may
            // therefore differ from one user to another, while the decimal count is stored per
            // company.
            Comportement.TailleDecimal = ParamsValues.GetInt32("ParamTailleDecimal");
            Comportement.LatenceDeSaisie = ParamsValues.GetInt32("ParamsLatenceDeSaisie");
            Comportement.LatenceDeChangementDeLigne = ParamsValues.GetInt32("ParamsLatenceDeChangementDeLigne");
            // This loop mirrors the one in SetParamsList and uses the same fourteen names, so each
            // label and its usage setting are written back onto the property they were read from.
            foreach (string Nom in Libelles)
            {
                // For "Categorie3" this stores GetString("ParamsCategorie3") into
                // Comportement.Categorie3, which is the property the category title handlers and
                // GetEntries read.
                typeof(PreParamsComportement).GetProperty(Nom).SetValue(Comportement, ParamsValues.GetString("Params" + Nom), null);
                // The usage value is fetched as an object and passed through Convert.ToInt32
                // before SetValue, so an enum stored as SurDemande reaches the "U" property as its
                // integer value. A missing "U" property makes GetProperty return null, and this
                // call then throws.
                typeof(PreParamsComportement).GetProperty("U" + Nom).SetValue(Comportement, Convert.ToInt32(ParamsValues.GetValue("ParamsU" + Nom)), null);
            }
        }

        /// <summary>
        /// Rebuilds the grid title with the same "&amp;Grille de \"{0}\"" template that GetEntries
        /// uses, so a changed level label shows up inside the same wording. If the template is
        /// changed, it has to be changed in both places, or the reloaded title will differ from the
        /// first one.
        /// </summary>
        void ReloadTitleGNiveau1(PluginEntry Source, out String Title)
        {
            Title = LoadResources.LoadPack.StringFormat("&Grille de \"{0}\"", new object[] { Parametre.CurrentUser.Params.Comportement.Niveau1 });
        }

        void ReloadTitleGNiveau2(PluginEntry Source, out String Title)
        {
            Title = LoadResources.LoadPack.StringFormat("&Grille de \"{0}\"", new object[] { Parametre.CurrentUser.Params.Comportement.Niveau2 });
        }

        void ReloadTitleGNiveau3(PluginEntry Source, out String Title)
        {
            Title = LoadResources.LoadPack.StringFormat("&Grille de \"{0}\"", new object[] { Parametre.CurrentUser.Params.Comportement.Niveau3 });
        }

        void ReloadTitleGNiveau4(PluginEntry Source, out String Title)
        {
            Title = LoadResources.LoadPack.StringFormat("&Grille de \"{0}\"", new object[] { Parametre.CurrentUser.Params.Comportement.Niveau4 });
        }
    }
}
