/*
 * ParamListe turns a list window into a table browser from a single Decrit call. That call takes
 * the SQL table expression with its joins, the key column, the assembly-qualified type name of the
 * edit form, a title, an introduction, the rights and the column pairs. Most derived classes here
 * only call Decrit from their constructor. ParamTaxes also selects a hidden country column and
 * fills the context handed to the form on create and modify. ParamNiveau builds table, key and
 * form names from a level number shared by its four subclasses.
 */
using System;
using Browse;
using Listes;
using Templates;
using IOLicence;
using LoadResources;
using LienSGBDM;
using Parametre;

namespace BaseSetup
{
    /// <summary>
    /// Fenêtres de liste de la Base de travail (PlugInfos) et des recherches (AvRechFile.BaseModifier) :
    /// une table, sa clé (celle que la recherche attend en retour), ses colonnes et la fiche qu'ouvrent
    /// Créer / Modifier. Une liste sans fiche sert à consulter et à choisir.
    /// </summary>
    public class ParamListe : ManagingWindow
    {
        /// <summary>
        /// Droits : ceux qu'il faut pour créer, modifier et supprimer par la fiche FormSaisie. Colonnes :
        /// champ SQL puis titre, par paires ; la première sert à la recherche.
        /// </summary>
        protected void Decrit(string Table, string Reference, string FormSaisie, string Titre, string Introduction, CSTRights Droits, params string[] Colonnes)
        {
            // Pairs are read two at a time and a trailing unpaired entry is ignored: 8 strings
            // give 4 columns of width 150, while 3 strings give 1 column.
            for (int i = 0; i + 1 < Colonnes.Length; i += 2)
                browse.AjouteColonne(Colonnes[i], Colonnes[i + 1], 150, ColumnCasing.Normal);
            // Search always uses the first column in ascending order, so Colonnes must hold at
            // least one pair.
            ORecherche Recherche = new ORecherche();
            Recherche.ColonneRecherche = browse.Columns[0];
            Recherche.OrdreCroissant = true;
            browse.ColonnesRecherche.Add(Recherche);
            // Table is the FROM expression and may contain joins. When it gives the main table an
            // alias, Reference and the column fields must use that alias, as in s.no_societe with
            // societe AS s.
            browse.SqlAddTable = Table;
            browse.SqlChampDeReference = Reference;
            browse.TypeFormSaisie = FormSaisie;
            // Sans fiche, la liste est en consultation : ses boutons Créer / Modifier / Supprimer restent éteints
            if (FormSaisie == "")
                browse.AutorisationDeModification = false;
            else
                Rights = Droits;
            // Title and introduction are translated here, so callers pass the untranslated French
            // text.
            Text = LoadPack.Translate(Titre);
            Intro = LoadPack.Translate(Introduction);
            // The window name becomes the concrete class name, for example ParamSocietes rather
            // than ParamListe.
            Name = GetType().Name;
        }
    }

    public class ParamSocietes : ParamListe
    {
        public ParamSocietes()
        {
            // The LEFT JOIN keeps companies with no country or an unknown one; they are shown with
            // an empty Pays cell.
            Decrit("societe AS s LEFT JOIN pays AS p ON (p.no_pays = s.no_pays)", "s.no_societe", "BaseSetup.ParamSocietesModif, BaseSetup", "Fenêtre des sociétés", "Gérer ici les sociétés.", CSTRights.Params_WriteSociete,
                "s.nom", "Société", "s.ville", "Ville", "p.pays", "Pays", "s.siret", "Siret");
        }
    }

    public class ParamGroupesMagasins : ParamListe
    {
        public ParamGroupesMagasins()
        {
            // Without an alias, Reference and the columns simply use the bare column names.
            Decrit("groupe_magasins", "no_groupe_magasins", "BaseSetup.ParamGroupesMagasinsModif, BaseSetup", "Fenêtre des groupes de magasins", "Gérer ici les groupes de magasins.", CSTRights.Admin_ConfigGroupesMag,
                "libelle", "Libellé");
        }
    }

    public class ParamVendeurs : ParamListe
    {
        public ParamVendeurs()
        {
            // A seller with no store still appears, with an empty Magasin column.
            Decrit("vendeur AS v LEFT JOIN magasin AS m ON (m.no_magasin = v.no_magasin)", "v.no_vendeur", "BaseSetup.ParamVendeursModif, BaseSetup", "Fenêtre des vendeurs", "Gérer ici les vendeurs.", CSTRights.Params_WriteVendeur,
                "v.code_vendeur", "Code", "v.nom", "Nom", "v.prenom", "Prénom", "m.nom", "Magasin");
        }
    }

    public class ParamBanque : ParamListe
    {
        public ParamBanque()
        {
            Decrit("banque AS b", "b.no_banque", "BaseSetup.ParamBanqueModif, BaseSetup", "Fenêtre des banques", "Gérer ici les banques.", CSTRights.Params_WriteBanque,
                "b.nom", "Banque", "b.ville", "Ville");
        }
    }

    public class ParamCompteBanque : ParamListe
    {
        public ParamCompteBanque()
        {
            // Search runs on cb.nom; the bank name comes from the join and is empty for an account
            // without a bank.
            Decrit("comptebanque AS cb LEFT JOIN banque AS b ON (b.no_banque = cb.no_banque)", "cb.no_comptebanque", "BaseSetup.ParamCompteBanqueModif, BaseSetup", "Fenêtre des comptes bancaires", "Gérer ici les comptes bancaires.", CSTRights.Params_WriteCptBanque,
                "cb.nom", "Compte", "b.nom", "Banque", "cb.numerocompte", "Numéro");
        }
    }

    public class ParamCompta : ParamListe
    {
        public ParamCompta()
        {
            Decrit("cpt_compte", "no_cpt_compte", "BaseSetup.ParamComptaModif, BaseSetup", "Fenêtre des comptes de comptabilité", "Gérer ici les comptes de comptabilité.", CSTRights.Params_WriteCompta,
                "compte", "Compte", "libelle", "Libellé");
        }
    }

    public class ParamJournal : ParamListe
    {
        public ParamJournal()
        {
            // Journals share the accounting right with ParamCompta.
            Decrit("cpt_journal AS j LEFT JOIN magasin AS m ON (m.no_magasin = j.no_magasin)", "j.no_cpt_journal", "BaseSetup.ParamJournalModif, BaseSetup", "Fenêtre des journaux de comptabilité", "Gérer ici les journaux de comptabilité.", CSTRights.Params_WriteCompta,
                "j.codejournal", "Journal", "m.nom", "Magasin");
        }
    }

    public class ParamCollections : ParamListe
    {
        public ParamCollections()
        {
            Decrit("collection", "no_collection", "BaseSetup.ParamCollectionsModif, BaseSetup", "Fenêtre des collections", "Gérer ici les collections.", CSTRights.Params_WriteCollection,
                "libelle", "Libellé");
        }
    }

    public class ParamGT : ParamListe
    {
        public ParamGT()
        {
            // Size grids share Params_WriteGT with ParamGroupeTaille.
            Decrit("grille_taille AS gt LEFT JOIN groupe_taille AS g ON (g.no_groupe_taille = gt.no_groupe_taille)", "gt.no_grille_taille", "BaseSetup.ParamGTModif, BaseSetup", "Fenêtre des grilles de tailles", "Gérer ici les grilles de tailles.", CSTRights.Params_WriteGT,
                "gt.libelle", "Grille de tailles", "g.libelle", "Groupe de tailles");
        }
    }

    public class ParamGroupeTaille : ParamListe
    {
        public ParamGroupeTaille()
        {
            Decrit("groupe_taille", "no_groupe_taille", "BaseSetup.ParamGroupeTailleModif, BaseSetup", "Fenêtre des groupes de tailles", "Gérer ici les groupes de tailles.", CSTRights.Params_WriteGT,
                "libelle", "Libellé");
        }
    }

    public class ParamSaisons : ParamListe
    {
        public ParamSaisons()
        {
            Decrit("saison", "no_saison", "BaseSetup.ParamSaisonsModif, BaseSetup", "Fenêtre des saisons", "Gérer ici les saisons.", CSTRights.Params_WriteSaison,
                "libelle", "Libellé");
        }
    }

    public class ParamThemes : ParamListe
    {
        public ParamThemes()
        {
            Decrit("theme", "no_theme", "BaseSetup.ParamThemesModif, BaseSetup", "Fenêtre des mots clés", "Gérer ici les mots clés.", CSTRights.Params_WriteTheme,
                "libelle", "Mot clé");
        }
    }

    public class ParamMonnaies : ParamListe
    {
        public ParamMonnaies()
        {
            // Search runs on nom, the first of the three columns.
            Decrit("monnaies", "no_monnaies", "BaseSetup.ParamMonnaiesModif, BaseSetup", "Fenêtre des monnaies", "Gérer ici les monnaies.", CSTRights.Params_WriteMonnaies,
                "nom", "Monnaie", "symbole", "Symbole", "code_int", "Code");
        }
    }

    /// <summary>
    /// Groupes de taxes, une ligne par pays où le groupe a une taxe. La fiche (ParamGroupe_TaxeModif)
    /// reçoit le pays en contexte : celui de la ligne, ou celui du magasin pour un nouveau groupe.
    /// </summary>
    public class ParamTaxes : ParamListe
    {
        public ParamTaxes()
        {
            // The inner SELECT DISTINCT keeps one row per group and country among taxes with
            // quarantaine = 0. A group with taxes in two countries therefore shows twice, and a
            // group with no such tax shows once with an empty country.
            Decrit("groupe_taxe AS g LEFT JOIN (SELECT DISTINCT no_groupe_taxe, no_pays FROM taxe WHERE quarantaine = 0) AS t ON (t.no_groupe_taxe = g.no_groupe_taxe) LEFT JOIN pays AS p ON (p.no_pays = t.no_pays)",
                "g.no_groupe_taxe", "BaseSetup.ParamGroupe_TaxeModif, BaseSetup", "Fenêtre des taxes", "Gérer ici les groupes de taxes.", CSTRights.Params_WriteTaxe,
                "g.libelle", "Groupe de taxes", "p.pays", "Pays");
            // The country number is selected without a visible column, and the modification
            // handler reads it back with GetCustomData(0).
            browse.SqlAddColSelect = "t.no_pays";
            // A new group has no row to take a country from, so the form receives the current
            // store's country.
            browse.EventCreation += delegate(object sender, BrowseEventDataArgs e) { e.BrowseContext = PaysDuMagasin(); };
            browse.EventModification += delegate(object sender, BrowseEventDataArgs e)
            {
                // For a group without tax the LEFT JOIN yields no country, and Convert.ToString
                // turns null or DBNull into an empty string. That empty string sends the store's
                // country instead.
                string NoPays = Convert.ToString(browse.GetCustomData(0));
                e.BrowseContext = NoPays != "" ? NoPays : PaysDuMagasin();
            };
        }

        static string PaysDuMagasin()
        {
            // Reads the country number of the store attached to the current service.
            return SGBDM.Magasins.GetByNoSafe(SGBDM.Replicateur.CurrentService.NoMagasin).Pays.NoPays;
        }
    }

    public class ParamPays : ParamListe
    {
        public ParamPays()
        {
            Decrit("pays", "no_pays", "BaseSetup.ParamPaysModif, BaseSetup", "Fenêtre des pays", "Gérer ici les pays.", CSTRights.Params_WritePays,
                "pays", "Pays", "province", "Province", "codeiso", "Code ISO");
        }
    }

    public class ParamCP : ParamListe
    {
        public ParamCP()
        {
            // Postal codes are searched on c.code_poste, the first column.
            Decrit("code_postal AS c LEFT JOIN pays AS p ON (p.no_pays = c.no_pays)", "c.no_code_postal", "BaseSetup.ParamCPModif, BaseSetup", "Fenêtre des codes postaux", "Gérer ici les codes postaux.", CSTRights.Params_WriteCP,
                "c.code_poste", "Code postal", "c.ville", "Ville", "p.pays", "Pays");
        }
    }

    public class ParamSecteurCom : ParamListe
    {
        public ParamSecteurCom()
        {
            // The seller name comes through the LEFT JOIN, so sectors without a seller stay
            // listed.
            Decrit("secteurcom AS s LEFT JOIN vendeur AS v ON (v.no_vendeur = s.no_vendeur)", "s.no_secteurcom", "BaseSetup.ParamSecteurComModif, BaseSetup", "Fenêtre des secteurs commerciaux", "Gérer ici les secteurs commerciaux.", CSTRights.Params_WriteSecteurCom,
                "s.libelle", "Secteur", "v.nom", "Vendeur");
        }
    }

    /// <summary>
    /// Les quatre niveaux de déclinaison, nommés par le comportement de l'utilisateur comme les catégories.
    /// </summary>
    public class ParamNiveau : ParamListe
    {
        /// <summary>
        /// Level 2 gives table niveau2, key no_niveau2 and form BaseSetup.ParamNiveau2Modif. The
        /// title is the same for every level; only the introduction carries the level's name.
        /// </summary>
        protected ParamNiveau(int Niveau, string Nom)
        {
            Decrit("niveau" + Niveau, "no_niveau" + Niveau, "BaseSetup.ParamNiveau" + Niveau + "Modif, BaseSetup", "Fenêtre des niveaux",
                LoadPack.StringFormat("Gérer ici les niveaux '{0}'.", Nom), CSTRights.Params_WriteNiveau, "libelle", "Libellé");
        }
    }

    public class ParamNiveau1 : ParamNiveau
    {
        /// <summary>
        /// The level name is read once when the window is built, so the introduction shows the name
        /// as it was at opening time.
        /// </summary>
        public ParamNiveau1() : base(1, CurrentUser.Params.Comportement.Niveau1) { }
    }

    public class ParamNiveau2 : ParamNiveau
    {
        public ParamNiveau2() : base(2, CurrentUser.Params.Comportement.Niveau2) { }
    }

    public class ParamNiveau3 : ParamNiveau
    {
        public ParamNiveau3() : base(3, CurrentUser.Params.Comportement.Niveau3) { }
    }

    public class ParamNiveau4 : ParamNiveau
    {
        public ParamNiveau4() : base(4, CurrentUser.Params.Comportement.Niveau4) { }
    }
}
