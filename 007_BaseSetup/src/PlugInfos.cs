using System;
using System.Windows.Forms;
using ObnoTor;
using PlugIns;
using Parametres.Profils;
using Parametres.Utilisateurs;
using Parametres.Portables;
using IOLicence;

namespace BaseSetup
{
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
            // This evaluates to 7000, which is the content plug-in priority described in the
            // comment above.
            return (int)1000 * (int)7;
        }

        /// <summary>
        /// Cette fonction doit retourner le nom de la bibliothèque du Plug-in
        /// </summary>
        protected override String GetName()
        {
            // This string is returned as the plug-in's library name, so it should stay in step
            // with the BaseSetup assembly.
            return "BaseSetup";
        }

        /// <summary>
        /// Définit les raccourcis que l'on souhaite ajouter sur le produit.
        /// </summary>
        protected override PluginEntry[] GetEntries()
        {
            // Each menu path is a chain of translated segments, each ending with "|", and every
            // sub-master is built from sMasterName. For example, catMaster becomes the base, then
            // the classifications segment, then the categories segment, each followed by "|". The
            // item title is appended after the last "|", so each master string must keep its
            // trailing separator.
            String sMasterName = LoadResources.LoadPack.Translate("&Base de travail") + "|";
            // A separator entry is given only its master path, with no item title, so it is drawn
            // inside that submenu.
            String EntityMasterName = sMasterName + LoadResources.LoadPack.Translate("&Entités") + "|";
            String classificationMaster = sMasterName + LoadResources.LoadPack.Translate("C&lassifications") + "|";
            String tauxMaster = sMasterName + LoadResources.LoadPack.Translate("&Taxes et Monnaies") + "|";
            String zoneMaster = sMasterName + LoadResources.LoadPack.Translate("&Zones") + "|";
            String catMaster = classificationMaster + LoadResources.LoadPack.Translate("&Catégories") + "|";
            String niveauMaster = classificationMaster + LoadResources.LoadPack.Translate("&Niveaux") + "|";
            String materielMaster = sMasterName + LoadResources.LoadPack.Translate("&Matériels") + "|";
            String aideSaisieMaster = sMasterName + LoadResources.LoadPack.Translate("&Aide à la saisie") + "|";
            String complMaster = sMasterName + LoadResources.LoadPack.Translate("C&omptabilité") + "|";

            // This is assigned once below as a single array literal, and that array is the value
            // returned.
            PluginEntry[] allEntries;

            // The titles of these twelve entries come from the current user's settings rather than
            // from translated text, so they reflect the labels in force when GetEntries runs. The
            // ReloadTitle handlers attached below supply the later values. All four category
            // entries use the Categorie1 list and record rights, all four level entries use the
            // Niveau1 rights, and all four grids use the GrilleN1 rights.
            VFormPluginEntry[] catNiv = new VFormPluginEntry[]{
                new VFormPluginEntry("", catMaster               + Parametre.CurrentUser.Params.Comportement.Categorie1, "", typeof(ParamCategorie1), (CSTRights)CstDroits.CLASSIFICATION_ListeCategorie1, (CSTRights)CstDroits.CLASSIFICATION_FicheCategorie1),
                new VFormPluginEntry("", catMaster               + Parametre.CurrentUser.Params.Comportement.Categorie2, "", typeof(ParamCategorie2), (CSTRights)CstDroits.CLASSIFICATION_ListeCategorie1, (CSTRights)CstDroits.CLASSIFICATION_FicheCategorie1),
                new VFormPluginEntry("", catMaster               + Parametre.CurrentUser.Params.Comportement.Categorie3, "", typeof(ParamCategorie3), (CSTRights)CstDroits.CLASSIFICATION_ListeCategorie1, (CSTRights)CstDroits.CLASSIFICATION_FicheCategorie1),
                new VFormPluginEntry("", catMaster               + Parametre.CurrentUser.Params.Comportement.Categorie4, "", typeof(ParamCategorie4), (CSTRights)CstDroits.CLASSIFICATION_ListeCategorie1, (CSTRights)CstDroits.CLASSIFICATION_FicheCategorie1),
                new VFormPluginEntry("", niveauMaster            + Parametre.CurrentUser.Params.Comportement.Niveau1, "", typeof(ParamNiveau1), (CSTRights)CstDroits.CLASSIFICATION_ListeNiveau1, (CSTRights)CstDroits.CLASSIFICATION_FicheNiveau1),
                new VFormPluginEntry("", niveauMaster            + Parametre.CurrentUser.Params.Comportement.Niveau2, "", typeof(ParamNiveau2), (CSTRights)CstDroits.CLASSIFICATION_ListeNiveau1, (CSTRights)CstDroits.CLASSIFICATION_FicheNiveau1),
                new VFormPluginEntry("", niveauMaster            + Parametre.CurrentUser.Params.Comportement.Niveau3, "", typeof(ParamNiveau3), (CSTRights)CstDroits.CLASSIFICATION_ListeNiveau1, (CSTRights)CstDroits.CLASSIFICATION_FicheNiveau1),
                new VFormPluginEntry("", niveauMaster            + Parametre.CurrentUser.Params.Comportement.Niveau4, "", typeof(ParamNiveau4), (CSTRights)CstDroits.CLASSIFICATION_ListeNiveau1, (CSTRights)CstDroits.CLASSIFICATION_FicheNiveau1),
                new VFormPluginEntry("", aideSaisieMaster +         LoadResources.LoadPack.StringFormat("&Grille de \"{0}\"", new object[] { Parametre.CurrentUser.Params.Comportement.Niveau1 }),  "", typeof(BaseSetup.AideSaisie.GrilleNiveau1), (CSTRights)CstDroits.AideSaisie_ListeGrilleN1, (CSTRights)CstDroits.AideSaisie_FicheGrilleN1),
                new VFormPluginEntry("", aideSaisieMaster +         LoadResources.LoadPack.StringFormat("&Grille de \"{0}\"", new object[] { Parametre.CurrentUser.Params.Comportement.Niveau2 }),  "", typeof(BaseSetup.AideSaisie.GrilleNiveau2), (CSTRights)CstDroits.AideSaisie_ListeGrilleN1, (CSTRights)CstDroits.AideSaisie_FicheGrilleN1),
                new VFormPluginEntry("", aideSaisieMaster +         LoadResources.LoadPack.StringFormat("&Grille de \"{0}\"", new object[] { Parametre.CurrentUser.Params.Comportement.Niveau3 }),  "", typeof(BaseSetup.AideSaisie.GrilleNiveau3), (CSTRights)CstDroits.AideSaisie_ListeGrilleN1, (CSTRights)CstDroits.AideSaisie_FicheGrilleN1),
                new VFormPluginEntry("", aideSaisieMaster +         LoadResources.LoadPack.StringFormat("&Grille de \"{0}\"", new object[] { Parametre.CurrentUser.Params.Comportement.Niveau4 }),  "", typeof(BaseSetup.AideSaisie.GrilleNiveau4), (CSTRights)CstDroits.AideSaisie_ListeGrilleN1, (CSTRights)CstDroits.AideSaisie_FicheGrilleN1)
            };
            
            // These handlers are bound by array position: index 0 to 3 are the categories, 4 to 7
            // the levels and 8 to 11 the input grids. Reordering, inserting or removing an entry
            // in catNiv without moving these lines would attach the wrong title source to an
            // entry.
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
            

            // The same catNiv objects, with their ReloadTitle handlers already attached, are
            // placed here. Entries 0 to 7 go at the top of the classification menus and entries 8
            // to 11 go further down among the input-aid entries, so the split between the two
            // groups sets where the grid entries appear.
            allEntries = new PluginEntry[]{
              catNiv[0],
              catNiv[1],
              catNiv[2],
              catNiv[3],
              catNiv[4],
              catNiv[5],
              catNiv[6],
              catNiv[7],

              
              new VFormPluginEntry("", EntityMasterName       + LoadResources.LoadPack.Translate("&Sociétés"),                   "", typeof(ParamSocietes), (CSTRights)Droits.ENTITES_ListeSociete,                 (CSTRights)Droits.ENTITES_FicheSociete),
              new VFormPluginEntry("", EntityMasterName       + LoadResources.LoadPack.Translate("&Magasins"),                   "", typeof(ParamMagasins), (CSTRights)Droits.ENTITES_ListeMagasin,                 (CSTRights)Droits.ENTITES_FicheMagasin),
              new VFormPluginEntry("", EntityMasterName       + LoadResources.LoadPack.Translate("&Groupes de magasins"),        "", typeof(ParamGroupesMagasins), (CSTRights)Droits.ENTITES_LISTE_GROUPES_MAGASINS, (CSTRights)Droits.ENTITES_LISTE_GROUPES_MAGASINS),
              new PluginMenuSeparator        ("", EntityMasterName, CSTRights.NoRightsNeeded),
              new VFormPluginEntry("", EntityMasterName       + LoadResources.LoadPack.Translate("&Fournisseurs"),               "", typeof(ParamFournisseurs), (CSTRights)Droits.ENTITES_ListeFournisseur,         (CSTRights)Droits.ENTITES_FicheFournisseur),
              new PluginMenuSeparator        ("", EntityMasterName, CSTRights.NoRightsNeeded),
              new VFormPluginEntry("", EntityMasterName       + LoadResources.LoadPack.Translate("Contacts des &fournisseurs"),  "", typeof(ParamContactFourn), (CSTRights)Droits.ENTITES_ListeContactFournisseur, (CSTRights)Droits.ENTITES_FicheContactFournisseur),
              new PluginMenuSeparator        ("", EntityMasterName, CSTRights.NoRightsNeeded),
              new VFormPluginEntry("", EntityMasterName       + LoadResources.LoadPack.Translate("&Vendeurs"),                   "", typeof(ParamVendeurs), (CSTRights)Droits.ENTITES_ListeVendeur,                 (CSTRights)Droits.ENTITES_FicheVendeur),
              new PluginMenuSeparator        ("", EntityMasterName, CSTRights.NoRightsNeeded),
              new VFormPluginEntry("", EntityMasterName       + LoadResources.LoadPack.Translate("&Banque"),                     "", typeof(ParamBanque), (CSTRights)Droits.BASEREG_ListeBanque,               (CSTRights)Droits.BASEREG_FicheBanque),
              new VFormPluginEntry("", EntityMasterName       + LoadResources.LoadPack.Translate("&Comptes Bancaires"),          "", typeof(ParamCompteBanque), (CSTRights)Droits.BASEREG_ListeCompteBancaire, (CSTRights)Droits.BASEREG_FicheCompteBancaire),
              
              new VFormPluginEntry("", complMaster            + LoadResources.LoadPack.Translate("&Comptes de comptabilité"),    "", typeof(ParamCompta),     (CSTRights)Droits.COMPT_ListeCompta,                (CSTRights)Droits.COMPT_FicheCompta),
              new VFormPluginEntry("", complMaster            + LoadResources.LoadPack.Translate("&Journaux de comptabilité"),   "", typeof(ParamJournal),    (CSTRights)Droits.COMPT_ListeCompta,                (CSTRights)Droits.COMPT_FicheCompta),
              new VFormPluginEntry("", classificationMaster + LoadResources.LoadPack.Translate("C&ollections"),                "", typeof(ParamCollections),      (CSTRights)Droits.ENTITES_ListeCollection,    (CSTRights)Droits.ENTITES_FicheCollection),
              new VFormPluginEntry("", classificationMaster + LoadResources.LoadPack.Translate("Cont&acts des marques"),       "", typeof(ParamContactMarque),   (CSTRights)Droits.ENTITES_ListeMarque,  (CSTRights)Droits.ENTITES_FicheMarque),
              new VFormPluginEntry("", classificationMaster + LoadResources.LoadPack.Translate("G&rilles de tailles"),         "", typeof(ParamGT),               (CSTRights)Droits.ENTITES_ListeTaille,   (CSTRights)Droits.ENTITES_FicheTaille),
              new VFormPluginEntry("", classificationMaster + LoadResources.LoadPack.Translate("Gro&upes de tailles"),         "", typeof(ParamGroupeTaille),     (CSTRights)Droits.ENTITES_ListeTaille,   (CSTRights)Droits.ENTITES_FicheTaille),
              new VFormPluginEntry("", classificationMaster + LoadResources.LoadPack.Translate("&Marques"),                    "", typeof(ParamMarques),         (CSTRights)Droits.ENTITES_ListeMarque,                 (CSTRights)Droits.ENTITES_FicheMarque),
              new VFormPluginEntry("", classificationMaster + LoadResources.LoadPack.Translate("&Saisons"),                    "", typeof(ParamSaisons),          (CSTRights)Droits.ENTITES_ListeSaison,                 (CSTRights)Droits.ENTITES_FicheSaison),
              new VFormPluginEntry("", classificationMaster + LoadResources.LoadPack.Translate("Sous-&familles"),              "", typeof(ParamRFS),        (CSTRights)Droits.ENTITES_ListeRFS,                    (CSTRights)Droits.ENTITES_FicheRFS),
              new VFormPluginEntry("", classificationMaster + LoadResources.LoadPack.Translate("&Mots clés"),                  "", typeof(ParamThemes),           (CSTRights)Droits.ENTITES_ListeTheme,                 (CSTRights)Droits.ENTITES_FicheTheme),
              new VFormPluginEntry("", tauxMaster           + LoadResources.LoadPack.Translate("&Monnaies et parités"),        "", typeof(ParamMonnaies),         (CSTRights)Droits.DIV_ListeMonnaie,                 (CSTRights)Droits.DIV_FicheMonnaie),
              new VFormPluginEntry("", tauxMaster           + LoadResources.LoadPack.Translate("&Taxes"),                      "", typeof(ParamTaxes),            (CSTRights)Droits.DIV_ListeTaxes,               (CSTRights)Droits.DIV_FicheTaxes),
              new VFormPluginEntry("", tauxMaster           + LoadResources.LoadPack.Translate("Modes de &règlement"),         "", typeof(ParamModeRegl),    (CSTRights)Droits.BASEREG_ListeModeReg,               (CSTRights)Droits.BASEREG_FicheModeReg),
              new VFormPluginEntry("", zoneMaster           + LoadResources.LoadPack.Translate("&Pays"),                       "", typeof(ParamPays),           (CSTRights)Droits.DIV_ListePays,                       (CSTRights)Droits.DIV_FichePays),
              new VFormPluginEntry("", zoneMaster           + LoadResources.LoadPack.Translate("&Codes postaux"),              "", typeof(ParamCP),             (CSTRights)Droits.DIV_ListeCP,                        (CSTRights)Droits.DIV_FicheCP),
              new VFormPluginEntry("", zoneMaster           + LoadResources.LoadPack.Translate("&Secteurs commerciaux"),       "", typeof(ParamSecteurCom),      (CSTRights)Droits.ENTITES_ListeSecteurCommercial,       (CSTRights)Droits.ENTITES_FicheSecteurCommercial),
              new VFormPluginEntry("", aideSaisieMaster     + LoadResources.LoadPack.Translate("&Gestion des quantités"),      "", typeof(ParamGestionQtes),  (CSTRights)Droits.AideSaisie_ListeQuantites,  (CSTRights)Droits.AideSaisie_FicheQuantites),
              
              
              catNiv[8],
              catNiv[9],
              catNiv[10],
              catNiv[11],
              
              new PluginMenuSeparator        ("", sMasterName, CSTRights.NoRightsNeeded),
              new VFormPluginEntry("", sMasterName            + LoadResources.LoadPack.Translate("&Etiquettes"),                 "", typeof(ParamEtiquettes),       (CSTRights)Droits.DIV_ListeEtiquette,                 (CSTRights)Droits.DIV_FicheEtiquette),
              new VFormPluginEntry("", sMasterName            + LoadResources.LoadPack.Translate("&Tickets"),                    "", typeof(TicketDesigner),                         (CSTRights)Droits.DIV_ListeEtiquette,                 (CSTRights)Droits.DIV_FicheEtiquette),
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
            
            // Entries are returned in declaration order, and that order sets the position of items
            // and separators within each submenu.
            return allEntries;
        }

        void ReloadTitleCat1(PluginEntry Source, out String Title)
        {
            // The out parameter must be assigned on every path. Source is not read; the title
            // depends only on the current user's behaviour settings at the moment of the call.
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

        void ReloadTitleNiveau1(PluginEntry Source, out String Title)
        {
            // This returns the raw level label, with no prefix. The menu path comes from the
            // entry, so only the last segment is refreshed.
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

        void ReloadTitleGNiveau1(PluginEntry Source, out String Title)
        {
            // This uses the same format string as the matching grid entry in GetEntries, so the
            // reloaded title matches the title shown at first. If one copy changes, the other must
            // change with it, or the label will differ after a reload.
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
