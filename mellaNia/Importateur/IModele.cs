/*
 * Imports product models from a parsed file into the database and creates the matching articles
 * for each target store. Import runs once per file line: it resolves referential codes to internal
 * numbers through _CalculNo or NoMagasin, builds a key from the model code, some resolved codes
 * and the level labels, and merges all lines with the same key into one StuctureModele whose sizes
 * are keyed by barcode. Enregistrement then retries unresolved codes and calls RechercheExistant
 * for each model; RechercheExistant finds any existing model or critmod, compares it through
 * _ControleModification, _CalculPhoto and _ControlGencod, and calls CreationModele. CreationModele
 * picks a size grid that holds every size, builds the model, critmod, photo sequence and per-store
 * articles, and sends the instructions to the replicator. Init empties the dictionary, and Fin
 * sends the base class's pending mapping instructions in batches.
 */
using System;

using System.Collections.Generic;

using System.Text;


using System.Data.SqlClient;


using System.Data;

using System.IO;



using DalvaFen;


using RepClient;





using GestionBase.ClassWrite;




using RepGestionSQL;




using logger;

using IOLicence;

using GestionBase;

using RepGestionBase;

using TemplateObjet.ParamsControl;

using System.Drawing;

using System.Drawing.Imaging;

using RepGestionBase.Replication;

using TemplateObjet;

using LoadResources;



using Parametre;

using TemplateObjet.API;

using mellaNia.EDI;

using mellaNia.Common;

using mellaNia.Utilitaire;
using ParamsControl = TemplateObjet.ParamsControl;



namespace mellaNia.Importateur

{
    /// <summary>
    /// Keeps one run's models in _DicListeModele. The season, brand and store list given to the
    /// constructor are defaults for files without those columns, and the _Open* flags are passed by
    /// ref to _CalculNo on every line.
    /// </summary>
    public class IModele : Extracteur

    {

        /// <summary>
        /// One size of a grid as read from libtaille. CreationModele keys these by trimmed
        /// lowercase label inside each grid.
        /// </summary>
        private class _ITaille

        {

            public string No_LibTaille = "";

            public string Libelle = "";

            /// <summary>
            /// Position of the size in its grid, taken from lt.ordre.
            /// </summary>
            public int Ordre = 0;

            /// <summary>
            /// Label of the grid the size belongs to. It is only used to name the old and new grids
            /// in the grid-change message.
            /// </summary>
            public string LibelleGrille = "";

        }



        /// <summary>
        /// One model and level combination, built from one or more file lines. The No_* fields hold
        /// internal numbers; the fields of the same name without No_ hold the file codes kept for
        /// later retries and error messages.
        /// </summary>
        public class StuctureModele

        {

            public string Code_Modele = "";

            public string LibelleModele = "";

            public string No_Sous_Famille = "";

            public string No_Marque = "";

            public string No_Categorie1 = "";

            public string No_Categorie2 = "";

            public string No_Categorie3 = "";

            public string No_Categorie4 = "";

            public string No_Saison = "";

            public string No_Collection = "";

            public string No_Magasin = "";

            public string LibelleCritere = "";

            /// <summary>
            /// Level labels. Each active one is appended to the merge key, and they select the
            /// critmod of an existing model unless the matching CrontroleNiv option is on.
            /// </summary>
            public string N1 = "";

            public string N2 = "";

            public string N3 = "";

            public string N4 = "";

            /// <summary>
            /// Computed only when ForceModele is on: true when the modele row in the database
            /// differs from the file values.
            /// </summary>
            public bool ModifModele = false;

            /// <summary>
            /// Same as ModifModele, for the critmod label, collection, season and level labels.
            /// </summary>
            public bool ModifCritmod = false;



            /// <summary>
            /// Receives the file code through _CalculNo's ref argument. Enregistrement uses it to
            /// retry the lookup and to name the code in error messages; the fields below play the
            /// same role for their own tables.
            /// </summary>
            public string Sous_Famille = "";

            public string Marque = "";

            public string Categorie1 = "";

            public string Categorie2 = "";

            public string Categorie3 = "";

            public string Categorie4 = "";

            public string Saison = "";

            public string Collection = "";

            public string Magasin = "";



            /// <summary>
            /// Read from the critmod. CreationModele sets it for a new critmod whose sizes have
            /// different prices. When it is true, existing store articles of a size are not
            /// rewritten and no existing article prices are read.
            /// </summary>
            public bool Pm = false;



            /// <summary>
            /// Keyed by barcode, so a second line with the same barcode either updates the entry or
            /// is rejected instead of adding a size.
            /// </summary>
            public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();



            /// <summary>
            /// Empty until a lookup finds the model in the database. An empty No_CritMod likewise
            /// marks a critmod that CreationModele will create.
            /// </summary>
            public string No_Modele = "";

            public string No_CritMod = "";

            public string No_Grille_Taille = "";



            /// <summary>
            /// Set by _ControlGencod from its checks and by CreationModele after sending. In
            /// graphical mode, models with this flag are removed at the end of Enregistrement.
            /// </summary>
            public bool DejaImporter = false;



            /// <summary>
            /// "%nil%" marks the absence of a photo sequence, both here and when CreationModele
            /// clears the photos.
            /// </summary>
            public string No_SequencePhoto = "%nil%";

            /// <summary>
            /// One or more photo file names separated by the SeparateurPhoto option, taken relative
            /// to the CheminPhotos option.
            /// </summary>
            public string CheminDeLaPhoto = "";

            public bool ModifPhoto = false;



            /// <summary>
            /// Filled once by _CalculPhoto; once non-empty, the files are not read again.
            /// </summary>
            internal List<_Photo> Photos = new List<_Photo>();

        }



        /// <summary>
        /// Prices and alert stock for one barcode of a model.
        /// </summary>
        public class structureTaille

        {

            public string Taille = "";

            public string Gencod = "";

            public decimal PCF = 0;



            /// <summary>
            /// Defaults to PCF when the file has no real purchase price column.
            /// </summary>
            public decimal PA_Reel = 0;

            public decimal Pv = 0;

            public decimal PARevient = 0;



            /// <summary>
            /// Alert stock, written to the article's qsm column.
            /// </summary>
            public int StockA = 0;

        }



        /// <summary>
        /// A resized, re-encoded image and the Md5Hash.HexaHash of those bytes. These are compared
        /// with the md5 and size stored in the photo table.
        /// </summary>
        internal class _Photo

        {

            public string Md5 = "";



            public byte[] PhotoBytes = null;

        }

        /// <summary>
        /// Keyed by the merge key built in Import. Init clears it at the start of each run.
        /// </summary>
        private Dictionary<string, StuctureModele> _DicListeModele = new Dictionary<string, StuctureModele>();
        public Dictionary<string, StuctureModele> DicListeModele
        {
            get
            {
                return _DicListeModele;
            }
        }

        private string _No_Saison = "";

        /// <summary>
        /// Passed by ref to _CalculNo for every sub-family lookup and exposed through
        /// OpenSous_Famille. The other _Open* fields do the same for their own tables.
        /// </summary>
        private bool _OpenSous_Famille = false;
        public bool OpenSous_Famille
        {
            get
            {
                return _OpenSous_Famille;
            }
            set
            {
                _OpenSous_Famille = value;
            }
        }

        /// <summary>
        /// Target stores used when a model has no store of its own. _ControlGencod and
        /// CreationModele then check or create articles in each of them.
        /// </summary>
        private List<string> _ListMagasin = null;

        private bool _OpenCollection = false;
        public bool OpenCollection
        {
            get
            {
                return _OpenCollection;
            }
            set
            {
                _OpenCollection = value;
            }
        }

        private bool _OpenMagasin = false;
        public bool OpenMagasin
        {
            get
            {
                return _OpenMagasin;
            }
            set
            {
                _OpenMagasin = value;
            }
        }

        private bool _OpenSaison = false;
        public bool OpenSaison
        {
            get
            {
                return _OpenSaison;
            }
            set
            {
                _OpenSaison = value;
            }
        }

        /// <summary>
        /// Brand number used when the file has no brand column.
        /// </summary>
        private string _No_Marque = "";

        private bool _OpenMarque = false;
        public bool OpenMarque
        {
            get
            {
                return _OpenMarque;
            }
            set
            {
                _OpenMarque = value;
            }
        }

        private bool _OpenCategorie1 = false;
        public bool OpenCategorie1
        {
            get
            {
                return _OpenCategorie1;
            }
            set
            {
                _OpenCategorie1 = value;
            }
        }

        private bool _OpenCategorie2 = false;
        public bool OpenCategorie2
        {
            get
            {
                return _OpenCategorie2;
            }
            set
            {
                _OpenCategorie2 = value;
            }
        }

        private bool _OpenCategorie3 = false;
        public bool OpenCategorie3
        {
            get
            {
                return _OpenCategorie3;
            }
            set
            {
                _OpenCategorie3 = value;
            }
        }

        private bool _OpenCategorie4 = false;
        public bool OpenCategorie4
        {
            get
            {
                return _OpenCategorie4;
            }
            set
            {
                _OpenCategorie4 = value;
            }
        }

        /// <summary>
        /// Exposes the base class's referential parameter number used in the lookups.
        /// </summary>
        public string No_Param_Referencier
        {
            get
            {
                return _No_Param_Referencier;
            }
        }

        /// <summary>
        /// The collection number is passed to the base class. Season, brand and store list are kept
        /// here as per-model defaults.
        /// </summary>
        public IModele(IExtracteur IExtracteur, TemplateObjet.ParamsControl.IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier, string No_Collection, string No_Marque, string No_Saison, List<string> ListMagasin, bool ForcerMonnaies, string No_Monnaies)

            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, ForcerMonnaies, No_Monnaies)

        {

            _No_Saison = No_Saison;

            _ListMagasin = ListMagasin;

            _No_Marque = No_Marque;

        }



        public override TImp TypeImport

        {

            get

            {

                return TImp.Modele;

            }

        }



        /// <summary>
        /// Called once per file line. Values are fitted to column sizes read from the table
        /// metadata, and the line is either merged into an existing StuctureModele or added as a
        /// new one.
        /// </summary>
        protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
        {
            StuctureModele stModele = new StuctureModele();

            // Starts with the model code and is extended through the ref argument of the _CalculNo
            // calls for sub-family, brand, categories and store, then by the level labels.
            // Collection and season get TestExistantComplet instead, so they never change the key.
            string TestExistant = "";

            string TestExistantComplet = null;



            // Table metadata is read for each line to get the column sizes that ALaBonneTaille
            // fits values to.
            InfoTable info_magasin = _IExtracteur.InfoTables.ReturnObject("ref_magasin");

            InfoTable info_collection = _IExtracteur.InfoTables.ReturnObject("ref_collection");

            InfoTable info_saison = _IExtracteur.InfoTables.ReturnObject("ref_saison");

            InfoTable info_ssf = _IExtracteur.InfoTables.ReturnObject("ref_sous_famille");

            InfoTable info_marque = _IExtracteur.InfoTables.ReturnObject("ref_marque");

            InfoTable info_cat1 = _IExtracteur.InfoTables.ReturnObject("ref_categorie1");

            InfoTable info_cat2 = _IExtracteur.InfoTables.ReturnObject("ref_categorie2");

            InfoTable info_cat3 = _IExtracteur.InfoTables.ReturnObject("ref_categorie3");

            InfoTable info_cat4 = _IExtracteur.InfoTables.ReturnObject("ref_categorie4");

            InfoTable info_modele = _IExtracteur.InfoTables.ReturnObject("modele");

            InfoTable info_critmod = _IExtracteur.InfoTables.ReturnObject("critmod");

            InfoTable info_niv1 = _IExtracteur.InfoTables.ReturnObject("niveau1");

            InfoTable info_niv2 = _IExtracteur.InfoTables.ReturnObject("niveau2");

            InfoTable info_niv3 = _IExtracteur.InfoTables.ReturnObject("niveau3");

            InfoTable info_niv4 = _IExtracteur.InfoTables.ReturnObject("niveau4");

            InfoTable info_taille = _IExtracteur.InfoTables.ReturnObject("libtaille");



            DescriptionChamp desc_magasin = info_magasin.Champs.ReturnObject("code_magasin");

            DescriptionChamp desc_collection = info_collection.Champs.ReturnObject("code_collection");

            DescriptionChamp desc_saison = info_saison.Champs.ReturnObject("code_saison");

            DescriptionChamp desc_ssf = info_ssf.Champs.ReturnObject("code_sous_famille");

            DescriptionChamp desc_marque = info_marque.Champs.ReturnObject("code_marque");

            DescriptionChamp desc_cat1 = info_cat1.Champs.ReturnObject("code_categorie1");

            DescriptionChamp desc_cat2 = info_cat2.Champs.ReturnObject("code_categorie2");

            DescriptionChamp desc_cat3 = info_cat3.Champs.ReturnObject("code_categorie3");

            DescriptionChamp desc_cat4 = info_cat4.Champs.ReturnObject("code_categorie4");

            DescriptionChamp desc_modele = info_modele.Champs.ReturnObject("code_modele");

            DescriptionChamp desc_libModel = info_modele.Champs.ReturnObject("libelle");

            DescriptionChamp desc_libCri = info_critmod.Champs.ReturnObject("libelle");

            DescriptionChamp desc_niv1 = info_niv1.Champs.ReturnObject("libelle");

            DescriptionChamp desc_niv2 = info_niv2.Champs.ReturnObject("libelle");

            DescriptionChamp desc_niv3 = info_niv3.Champs.ReturnObject("libelle");

            DescriptionChamp desc_niv4 = info_niv4.Champs.ReturnObject("libelle");

            DescriptionChamp desc_taille = info_taille.Champs.ReturnObject("libelle");



            InfoChamp ImportationCode_modele = _InfoImportation[ChampDImportation.Code_modele];

            // The model code column is required. Without it the line aborts with the same error
            // used for other missing required columns.
            if (ImportationCode_modele.Actif)
            {

                // The fitted model code starts the merge key.
                stModele.Code_Modele = ALaBonneTaille(ImportationCode_modele.Champ, desc_modele);

                TestExistant += stModele.Code_Modele;

            }
            else
            {
                throw new UEG_Exception(16777319, LoadPack.Translate("Modèles"));

            }



            // With RFSRensaren, the Groupe3 value alone is the sub-family code and is looked up
            // with _RSousFamilleNormal. Otherwise the active Groupe0 to Groupe3 values are
            // concatenated in order and looked up with _RSousFamille: "A", "B" and "12" give
            // "AB12".
            if (_InfoImportation[OptionImportion.RFSRensaren].TBool == TBool.True)
            {

                InfoChamp ImportationSousfamille = _InfoImportation[ChampDImportation.Groupe3];

                if (ImportationSousfamille.Actif)
                {

                    stModele.No_Sous_Famille = _CalculNo(Source, ImportationSousfamille.Champ, _ErrSous_Famille, _RSousFamilleNormal, ref _OpenSous_Famille, ref  stModele.Sous_Famille, "ref_sous_famille", "code_sous_famille", LoadPack.Translate("Le code RFS fournisseur ({0}) n'est pas défini"), ref TestExistant);

                }

                else
                {

                    throw new UEG_Exception(16777319, LoadPack.Translate("Sous-Famille"));

                }

            }

            else
            {

                InfoChamp ImportationSousfamille0 = _InfoImportation[ChampDImportation.Groupe0];

                InfoChamp ImportationSousfamille1 = _InfoImportation[ChampDImportation.Groupe1];

                InfoChamp ImportationSousfamille2 = _InfoImportation[ChampDImportation.Groupe2];

                InfoChamp ImportationSousfamille3 = _InfoImportation[ChampDImportation.Groupe3];



                string buildSSF = "";

                int buildSSFNbOk = 0;

                if (ImportationSousfamille0.Actif)
                {

                    buildSSF += ImportationSousfamille0.Champ;

                    buildSSFNbOk++;

                }
                if (ImportationSousfamille1.Actif)
                {

                    buildSSF += ImportationSousfamille1.Champ;
                    buildSSFNbOk++;

                }
                if (ImportationSousfamille2.Actif)
                {

                    buildSSF += ImportationSousfamille2.Champ;
                    buildSSFNbOk++;

                }
                if (ImportationSousfamille3.Actif)
                {

                    buildSSF += ImportationSousfamille3.Champ;
                    buildSSFNbOk++;

                }
                // The concatenated code is not truncated: if it is longer than the
                // code_sous_famille column, the line aborts.
                if (buildSSF.Length > desc_ssf.Taille) throw new UEG_Exception(16777331);

                // When no group column is active, the sub-family stays empty and CreationModele
                // later replaces it with the default number. Active columns that are all empty
                // abort the line instead.
                if (buildSSF != "")
                {

                    stModele.No_Sous_Famille = _CalculNo(Source, buildSSF, _ErrSous_Famille, _RSousFamille, ref _OpenSous_Famille, ref  stModele.Sous_Famille, "ref_sous_famille", "code_sous_famille", LoadPack.Translate("Le code RFS fournisseur ({0}) n'est pas défini"), ref TestExistant);

                }
                else
                {
                    if (buildSSFNbOk != 0)
                    {
                        throw new UEG_Exception(16777319, LoadPack.Translate("Sous-Famille"));
                    }
                }
            }



            InfoChamp ImportationMarque = _InfoImportation[ChampDImportation.Marque];



            // Without a brand column, every model takes the brand number given to the constructor.
            if (ImportationMarque.Actif)
            {

                stModele.No_Marque = _CalculNo(Source, ALaBonneTaille(ImportationMarque.Champ, desc_marque), _ErrMarque, _RMarque, ref _OpenMarque, ref  stModele.Marque, "ref_marque", "code_marque", LoadPack.Translate("Le code marque ({0}) n'est pas défini"), ref TestExistant);

            }
            else
                stModele.No_Marque = _No_Marque;



            InfoChamp importationCollection = _InfoImportation[ChampDImportation.Collection];



            if (importationCollection.Actif)
            {

                // Collection and season pass TestExistantComplet, so two lines that differ only by
                // collection or season merge into the same model.
                stModele.No_Collection = _CalculNo(Source, ALaBonneTaille(importationCollection.Champ, desc_collection), _ErrCollection, _RCollection, ref _OpenCollection, ref  stModele.Collection, "ref_collection", "code_collection", LoadPack.Translate("Le code collection ({0}) n'est pas défini"), ref TestExistantComplet);

            }

            else

                stModele.No_Collection = _No_Collection;



            InfoChamp importationSaison = _InfoImportation[ChampDImportation.Saison];



            if (importationSaison.Actif)
            {

                stModele.No_Saison = _CalculNo(Source, ALaBonneTaille(importationSaison.Champ, desc_saison), _ErrSaison, _RSaison, ref _OpenSaison, ref  stModele.Saison, "ref_saison", "code_saison", LoadPack.Translate("Le code saison ({0}) n'est pas défini"), ref TestExistantComplet);

            }

            else

                stModele.No_Saison = _No_Saison;



            InfoChamp importationCategorie1 = _InfoImportation[ChampDImportation.Categorie1];



            // An inactive or empty category column gets "16384", the same value ForceChampsDefaut
            // gives to empty numbers in CreationModele.
            if (importationCategorie1.Actif && importationCategorie1.Champ != "")
            {

                stModele.No_Categorie1 = _CalculNo(Source, ALaBonneTaille(importationCategorie1.Champ, desc_cat1), _ErrCategorie1, _RCat1, ref _OpenCategorie1, ref  stModele.Categorie1, "ref_categorie1", "code_categorie1", LoadPack.Translate("Le code categorie1 ({0}) n'est pas défini"), ref TestExistant);

            }

            else

                stModele.No_Categorie1 = "16384";



            InfoChamp importationCategorie2 = _InfoImportation[ChampDImportation.Categorie2];



            if (importationCategorie2.Actif && importationCategorie2.Champ != "")
            {

                stModele.No_Categorie2 = _CalculNo(Source, ALaBonneTaille(importationCategorie2.Champ, desc_cat2), _ErrCategorie2, _RCat2, ref _OpenCategorie2, ref  stModele.Categorie2, "ref_categorie2", "code_categorie2", LoadPack.Translate("Le code categorie2 ({0}) n'est pas défini"), ref TestExistant);

            }

            else

                stModele.No_Categorie2 = "16384";



            InfoChamp importationCategorie3 = _InfoImportation[ChampDImportation.Categorie3];



            if (importationCategorie3.Actif && importationCategorie3.Champ != "")
            {

                stModele.No_Categorie3 = _CalculNo(Source, ALaBonneTaille(importationCategorie3.Champ, desc_cat3), _ErrCategorie3, _RCat3, ref _OpenCategorie3, ref  stModele.Categorie3, "ref_categorie3", "code_categorie3", LoadPack.Translate("Le code categorie3 ({0}) n'est pas défini"), ref TestExistant);

            }

            else

                stModele.No_Categorie3 = "16384";



            InfoChamp importationCategorie4 = _InfoImportation[ChampDImportation.Categorie4];



            if (importationCategorie4.Actif && importationCategorie4.Champ != "")
            {

                stModele.No_Categorie4 = _CalculNo(Source, ALaBonneTaille(importationCategorie4.Champ, desc_cat4), _ErrCategorie4, _RCat4, ref _OpenCategorie4, ref  stModele.Categorie4, "ref_categorie4", "code_categorie4", LoadPack.Translate("Le code categorie4 ({0}) n'est pas défini"), ref TestExistant);

            }

            else

                stModele.No_Categorie4 = "16384";



            InfoChamp importationMagasin = _InfoImportation[ChampDImportation.Magasin];



            if (importationMagasin.Actif)
            {

                // With MagasinRensaren, NoMagasin looks the store code up directly, and an unknown
                // store drops the line silently before it reaches the dictionary. Otherwise
                // _CalculNo handles it like the other codes. Without an active store column,
                // No_Magasin stays empty and the constructor's store list applies.
                if (_InfoImportation[OptionImportion.MagasinRensaren].TBool == TBool.False)
                {

                    stModele.No_Magasin = _CalculNo(Source, ALaBonneTaille(importationMagasin.Champ, desc_magasin), _ErrMagasin, _RMagasin, ref _OpenMagasin, ref  stModele.Magasin, "ref_magasin", "code_magasin", LoadPack.Translate("Le code magasin ({0}) n'est pas défini"), ref TestExistant);

                }

                else
                {

                    stModele.No_Magasin = NoMagasin(Source, ALaBonneTaille(importationMagasin.Champ, desc_magasin));

                    if (stModele.No_Magasin == "") return;

                }

            }



            InfoChamp importationLibModele = _InfoImportation[ChampDImportation.LibModele];



            if (importationLibModele.Actif)
            {

                stModele.LibelleModele = ALaBonneTaille(importationLibModele.Champ, desc_libModel);

            }





            InfoChamp importationLibCriMod = _InfoImportation[ChampDImportation.LibCrit];



            if (importationLibCriMod.Actif)
            {

                stModele.LibelleCritere = ALaBonneTaille(importationLibCriMod.Champ, desc_libCri);

            }





            InfoChamp importationNiveau1 = _InfoImportation[ChampDImportation.Niveau1];



            if (importationNiveau1.Actif)
            {

                stModele.N1 = ALaBonneTaille(importationNiveau1.Champ, desc_niv1);

                // Levels are separated by dashes: model "AB1" with levels "RED" and "M" adds
                // "-RED-M" after whatever the lookups appended.
                TestExistant += "-" + stModele.N1;

            }

            InfoChamp importationNiveau2 = _InfoImportation[ChampDImportation.Niveau2];



            if (importationNiveau2.Actif)
            {

                stModele.N2 = ALaBonneTaille(importationNiveau2.Champ, desc_niv2);

                TestExistant += "-" + stModele.N2;

            }

            InfoChamp importationNiveau3 = _InfoImportation[ChampDImportation.Niveau3];



            if (importationNiveau3.Actif)
            {

                stModele.N3 = ALaBonneTaille(importationNiveau3.Champ, desc_niv3);

                TestExistant += "-" + stModele.N3;

            }

            InfoChamp importationNiveau4 = _InfoImportation[ChampDImportation.Niveau4];



            if (importationNiveau4.Actif)
            {

                stModele.N4 = ALaBonneTaille(importationNiveau4.Champ, desc_niv4);

                TestExistant += "-" + stModele.N4;

            }

            InfoChamp importationPhotos = _InfoImportation[ChampDImportation.Photo];



            if (importationPhotos.Actif)
            {

                // Kept as read. _CalculPhoto splits the value and reads the files only when the
                // model reaches the database comparison.
                stModele.CheminDeLaPhoto = importationPhotos.Champ;

            }





            // The first line of a key stores its model. Later lines reuse that stored object and
            // only add sizes and prices, so their model-level values are dropped.
            if (!_DicListeModele.ContainsKey(TestExistant)) _DicListeModele.Add(TestExistant, stModele);


            else
                stModele = _DicListeModele[TestExistant];






            // Lines without a barcode add no size but still create or reuse the model entry.
            string codeGencod = Gencod(Ligne);



            if (codeGencod != "")
            {

                // A barcode not yet seen for this model becomes a new size.
                if (!stModele.Tailles.ContainsKey(codeGencod))
                {

                    structureTaille SetailleModele = new structureTaille();



                    InfoChamp importationTaille = _InfoImportation[ChampDImportation.Taille];



                    if (importationTaille.Actif)
                    {

                        SetailleModele.Taille = ALaBonneTaille(importationTaille.Champ, desc_taille);

                        // A blank size, or a missing size column, falls back to the translated
                        // "tu" label fitted to the column.
                        if (SetailleModele.Taille == "") SetailleModele.Taille = ALaBonneTaille(LoadPack.Translate("tu"), desc_taille);

                    }
                    else
                        SetailleModele.Taille = ALaBonneTaille(LoadPack.Translate("tu"), desc_taille);



                    SetailleModele.Gencod = codeGencod;

                    InfoChamp importationPA = _InfoImportation[ChampDImportation.PA];



                    if (importationPA.Actif)
                    {

                        // An unparsable price becomes 0 and is reported, and the line goes on. The
                        // other numeric columns below follow the same rule.
                        try
                        {

                            SetailleModele.PCF = importationPA.ChampNumeric;

                        }

                        catch
                        {

                            SetailleModele.PCF = 0;

                            MessageErr(LoadPack.StringFormat("Pas de prix d'achats catalogue pour le modèle : {0}", stModele.Code_Modele));

                        }

                    }

                    InfoChamp importationPAReel = _InfoImportation[ChampDImportation.PA_Reel];

                    if (importationPAReel.Actif)
                    {
                        try
                        {
                            SetailleModele.PA_Reel = importationPAReel.ChampNumeric;
                        }
                        catch
                        {
                            SetailleModele.PA_Reel = 0;
                            MessageErr(LoadPack.StringFormat("Pas de prix d'achats réel pour le modèle : {0}", stModele.Code_Modele));
                        }
                    }
                    else
                    {
                        // Without a real purchase price column, PA_Reel copies the catalogue price
                        // read just above.
                        SetailleModele.PA_Reel = SetailleModele.PCF;
                    }
                    InfoChamp importationPV = _InfoImportation[ChampDImportation.PV];



                    if (importationPV.Actif)
                    {

                        try
                        {

                            SetailleModele.Pv = importationPV.ChampNumeric;

                        }

                        catch
                        {

                            SetailleModele.Pv = 0;

                            MessageErr(LoadPack.StringFormat("Pas de prix de ventes pour le modèle : {0}", stModele.Code_Modele));

                        }

                    }



                    // With TypeDePrix, the file holds prices in hundredths, so 1999 becomes 19.99.
                    if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
                    {

                        SetailleModele.PCF /= 100;

                        SetailleModele.PA_Reel /= 100;

                        SetailleModele.Pv /= 100;

                    }



                    InfoChamp importationStockA = _InfoImportation[ChampDImportation.StockAlert];



                    if (importationStockA.Actif)
                    {

                        try
                        {

                            SetailleModele.StockA = importationStockA.ChampInt;

                        }
                        catch
                        {

                            SetailleModele.StockA = 0;

                            MessageErr(LoadPack.StringFormat("Pas de stock d'alerte pour le modèle : {0}", stModele.Code_Modele));

                        }

                    }

                    // The size joins the model under its barcode only after all its values are
                    // set.
                    stModele.Tailles.Add(codeGencod, SetailleModele);



                }

                else if ((TBool)_InfoImportation[OptionImportion.DoubleLigne].Donnee == TBool.True)
                {

                    // Double ligne

                    structureTaille SetailleModele = stModele.Tailles[codeGencod];

                    // With DoubleLigne, a repeated barcode carries part of the prices, chosen by
                    // Cpt. 0 sets PCF and PA_Reel from the PA column, 1 sets Pv, and any other
                    // value leaves the size unchanged. There is no try/catch here, so an
                    // unparsable price propagates out of Import.
                    switch (Cpt)
                    {

                        case 0:
                            // PCF et PA-Reel

                            InfoChamp importationPA = _InfoImportation[ChampDImportation.PA];

                            if (importationPA.Actif)
                            {
                                SetailleModele.PCF = importationPA.ChampNumeric;
                                SetailleModele.PA_Reel = importationPA.ChampNumeric;
                            }
                            if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
                            {

                                SetailleModele.PCF /= 100;

                                SetailleModele.PA_Reel /= 100;
                            }
                            break;

                        case 1:

                            InfoChamp importationPV = _InfoImportation[ChampDImportation.PV];

                            if (importationPV.Actif)
                            {

                                SetailleModele.Pv = importationPV.ChampNumeric;

                            }



                            if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
                            {

                                SetailleModele.Pv /= 100;

                            }

                            break;

                    }

                }

                else
                {

                    // Without DoubleLigne, a repeated barcode is reported and the first line's
                    // values are kept.
                    MessageErr(LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", codeGencod));

                }







            }
        }

        /// <summary>
        /// Runs after all lines were read. For each model it retries the codes still unresolved,
        /// and passes only fully resolved models to RechercheExistant.
        /// </summary>
        public override void Enregistrement(ProgressTraitment Source)

        {

            Source.Stats.ClearSteps();

            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des modèles"), LoadPack.Translate("Ecriture dans la base"), true));

            // One progress unit per model, counted at the end of each iteration.
            Source.Stats.ChangeToStep(0, _DicListeModele.Values.Count);

            Source.Stats.Invalidate();



            IExtracteur.Message(LoadPack.Translate("Vérification et importation des modéles"));



            InfoChamp importationMagasin = _InfoImportation[ChampDImportation.Magasin];

            InfoChamp importationCollection = _InfoImportation[ChampDImportation.Collection];

            InfoChamp importationSaison = _InfoImportation[ChampDImportation.Saison];

            InfoChamp importationMarque = _InfoImportation[ChampDImportation.Marque];

            // Number of active sub-family columns. With none, an unresolved sub-family is not
            // checked here, and CreationModele later forces the default.
            int nbses = 0;

            InfoChamp importationSousfamille = _InfoImportation[ChampDImportation.Groupe3];

            if (_InfoImportation[OptionImportion.RFSRensaren].TBool == TBool.False)
            {

                InfoChamp importationSousfamille0 = _InfoImportation[ChampDImportation.Groupe0];

                InfoChamp importationSousfamille1 = _InfoImportation[ChampDImportation.Groupe1];

                InfoChamp importationSousfamille2 = _InfoImportation[ChampDImportation.Groupe2];



                if (importationSousfamille0.Actif) nbses++;

                if (importationSousfamille1.Actif) nbses++;

                if (importationSousfamille2.Actif) nbses++;

                if (importationSousfamille.Actif) nbses++;

            }

            else
            {

                if (importationSousfamille.Actif) nbses++;

            }

            InfoChamp importationCategorie1 = _InfoImportation[ChampDImportation.Categorie1];

            InfoChamp importationCategorie2 = _InfoImportation[ChampDImportation.Categorie2];

            InfoChamp importationCategorie3 = _InfoImportation[ChampDImportation.Categorie3];

            InfoChamp importationCategorie4 = _InfoImportation[ChampDImportation.Categorie4];



            foreach (StuctureModele stModele in _DicListeModele.Values)
            {

                // Checked per model, so a cancelled run stops between models.
                Source.CancelCheck();

                bool modif_trouve_dans_base = false;

                // A code is retried only when _AModifier rejects the number found in Import and
                // the code's column was active. A retry that still fails is reported and blocks
                // this model.
                if (!_AModifier(stModele.No_Sous_Famille) && nbses > 0)
                {

                    // Only the concatenated mode retries the lookup here; with RFSRensaren the
                    // number from Import stands and is only reported.
                    if (_InfoImportation[OptionImportion.RFSRensaren].TBool == TBool.False)
                    {
                        stModele.No_Sous_Famille = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RSousFamille, _EchapperSQL(stModele.Sous_Famille), _No_Param_Referencier));
                    }
                    if (!_AModifier(stModele.No_Sous_Famille))
                    {

                        MessageErr(LoadPack.StringFormat("Le code sous-famille ({0}) n'est pas défini pour le modèle {1}", stModele.Sous_Famille.ToUpper(), CodageModele(stModele)));

                        modif_trouve_dans_base = true;

                    }

                }

                if (!_AModifier(stModele.No_Magasin) && importationMagasin.Actif)
                {

                    // The store code is escaped before NoMagasin is called.
                    stModele.No_Magasin = NoMagasin(Source, _EchapperSQL(stModele.Magasin));



                    if (!_AModifier(stModele.No_Magasin))
                    {

                        MessageErr(LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini pour le modèle {1}", stModele.Magasin.ToUpper(), CodageModele(stModele)));

                        modif_trouve_dans_base = true;

                    }

                }

                if (!_AModifier(stModele.No_Collection) && importationCollection.Actif)
                {

                    stModele.No_Collection = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RCollection, _EchapperSQL(stModele.Collection), _No_Param_Referencier));



                    if (!_AModifier(stModele.No_Collection))
                    {

                        MessageErr(LoadPack.StringFormat("Le code collection ({0}) n'est pas défini pour le modèle {1}", stModele.Collection.ToUpper(), CodageModele(stModele)));

                        modif_trouve_dans_base = true;

                    }

                }

                if (!_AModifier(stModele.No_Saison) && importationSaison.Actif)
                {

                    stModele.No_Saison = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RSaison, _EchapperSQL(stModele.Saison), _No_Param_Referencier));



                    if (!_AModifier(stModele.No_Saison))
                    {

                        MessageErr(LoadPack.StringFormat("Le code saison ({0}) n'est pas défini pour le modèle {1}", stModele.Saison.ToUpper(), CodageModele(stModele)));

                        modif_trouve_dans_base = true;

                    }

                }

                if (!_AModifier(stModele.No_Marque) && importationMarque.Actif)
                {

                    stModele.No_Marque = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RMarque, _EchapperSQL(stModele.Marque), _No_Param_Referencier));

                    if (!_AModifier(stModele.No_Marque))
                    {

                        MessageErr(LoadPack.StringFormat("Le code marque ({0}) n'est pas défini pour le modèle {1}", stModele.Marque.ToUpper(), CodageModele(stModele)));

                        modif_trouve_dans_base = true;

                    }

                }

                if (!_AModifier(stModele.No_Categorie1) && importationCategorie1.Actif)
                {

                    stModele.No_Categorie1 = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RCat1, _EchapperSQL(stModele.Categorie1), _No_Param_Referencier));



                    if (!_AModifier(stModele.No_Categorie1))
                    {

                        MessageErr(LoadPack.StringFormat("Le code categorie1 ({0}) n'est pas défini pour le modèle {1}", stModele.Categorie1.ToUpper(), CodageModele(stModele)));

                        modif_trouve_dans_base = true;

                    }

                }

                if (!_AModifier(stModele.No_Categorie2) && importationCategorie2.Actif)
                {

                    stModele.No_Categorie2 = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RCat2, _EchapperSQL(stModele.Categorie2), _No_Param_Referencier));



                    if (!_AModifier(stModele.No_Categorie2))
                    {

                        MessageErr(LoadPack.StringFormat("Le code categorie2 ({0}) n'est pas défini pour le modèle {1}", stModele.Categorie2.ToUpper(), CodageModele(stModele)));

                        modif_trouve_dans_base = true;

                    }

                }

                if (!_AModifier(stModele.No_Categorie3) && importationCategorie3.Actif)
                {

                    stModele.No_Categorie3 = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RCat3, _EchapperSQL(stModele.Categorie3), _No_Param_Referencier));



                    if (!_AModifier(stModele.No_Categorie3))
                    {

                        MessageErr(LoadPack.StringFormat("Le code categorie3 ({0}) n'est pas défini pour le modèle {1}", stModele.Categorie3.ToUpper(), CodageModele(stModele)));

                        modif_trouve_dans_base = true;

                    }

                }

                if (!_AModifier(stModele.No_Categorie4) && importationCategorie4.Actif)
                {

                    stModele.No_Categorie4 = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RCat4, _EchapperSQL(stModele.Categorie4), _No_Param_Referencier));



                    if (!_AModifier(stModele.No_Categorie4))
                    {

                        MessageErr(LoadPack.StringFormat("Le code categorie4 ({0}) n'est pas défini pour le modèle {1}", stModele.Categorie4.ToUpper(), CodageModele(stModele)));

                        modif_trouve_dans_base = true;

                    }

                }

                // A model with any unresolved code is skipped and stays in the dictionary with
                // DejaImporter false.
                if (!modif_trouve_dans_base)
                {

                    RechercheExistant(Source, stModele);

                }


                Source.Stats.CurrentNbMade++;

            }



            // Only in graphical mode are models flagged DejaImporter dropped, so DicListeModele
            // then lists only the others.
            if (IExtracteur.Graphique)
            {

                List<string> ListeCodeRemove = new List<string>();

                // Keys are collected first, because removing entries while enumerating a
                // Dictionary throws.
                foreach (KeyValuePair<string, StuctureModele> pair in _DicListeModele)
                {

                    if (pair.Value.DejaImporter)
                    {

                        ListeCodeRemove.Add(pair.Key);

                    }

                }

                foreach (string cleremove in ListeCodeRemove)
                {

                    _DicListeModele.Remove(cleremove);

                }

            }



            IExtracteur.Message(LoadPack.Translate("Traitement des modéles en automatique terminé"));



        }





        /// <summary>
        /// Looks for the database counterpart of one model, by barcodes unless RechercheModele is
        /// set and otherwise by model code and filters. It then decides whether CreationModele
        /// runs.
        /// </summary>
        public void RechercheExistant(ProgressTraitment Source, StuctureModele stModele)

        {



            // The model's barcodes. They form the IN list for the lookup below and are passed to
            // _ControlGencod.
            List<string> TailleGencods = new List<string>();

            foreach (structureTaille stTaille in stModele.Tailles.Values)

            {

                if (TailleGencods.IndexOf(stTaille.Gencod) < 1) TailleGencods.Add(stTaille.Gencod);

            }



            List<string> listegencod = null;



            // The code type is EAN13 unless CodeRensaren or, failing that, CodeBizarre is set.
            if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.False)

            {

                TTypeDeCode typecode = TTypeDeCode.EAN13;



                if (_InfoImportation[OptionImportion.CodeRensaren].TBool == TBool.True)

                    typecode = TTypeDeCode.CodeRensaren;

                else if (_InfoImportation[OptionImportion.CodeBizarre].TBool == TBool.True)

                    typecode = TTypeDeCode.CodeBizarre;



                SQLDirectReader readmodelegencod = new SQLDirectReader(_IExtracteur.SqlConnection,

                    string.Format("SELECT DISTINCT " +

                    "cc.no_critmod, " +

                    "m.no_marque " +

                    "FROM code AS co " +

                    "LEFT JOIN critcode AS cc ON(cc.no_code = co.no_code) " +

                    "LEFT JOIN critmod AS c ON(c.no_critmod = cc.no_critmod) " +

                    "LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) " +

                    "WHERE co.code IN({0}) AND co.type = '{1}'",

                        StringSQL.GenerationINCote(TailleGencods),

                        (int)typecode));



                readmodelegencod.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readmodelegencod_DatasTraitment);



                readmodelegencod.Execute(Source);

                // The handler fills the list with column 0: the critmod numbers that own one of
                // the barcodes.
                listegencod = (List<string>)readmodelegencod.ContextReturnData;

            }

            else
            {

                // With RechercheModele the barcode search is skipped, and the empty list sends the
                // model to the code-and-filter search.
                listegencod = new List<string>();

            }



            bool ModifCritmod = false;



            InfoChamp importationStockA = _InfoImportation[ChampDImportation.StockAlert];



            // With a single critmod, it is compared, and the method stops when every barcode and
            // store article already matches, nothing differs and there is no alert stock column.
            // Stock updates are written only in CreationModele.
            if (listegencod.Count == 1)

            {



                ModifCritmod = _ControleModification(listegencod[0], Source, stModele);



                if (_ControlGencod(Source, TailleGencods, stModele) && !ModifCritmod && !importationStockA.Actif) return;

            }

            else if (listegencod.Count > 1)

            {

                // Barcodes spread over several critmods cannot be assigned to one, so the model is
                // reported and skipped.
                MessageErr(LoadPack.StringFormat("Critère en double sur la lecture par gencod : ({0}) ", CodageModele(stModele)));

                return;

            }

            else

            {

                // When no critmod is found, the model is matched on model code and brand. Each
                // category and the sub-family that has a number is added unless its Crontrole
                // option is on: with CrontroleCat1 off and No_Categorie1 "5", the filter gains "
                // AND m.no_categorie1 = '5'".
                string req_recherche_libelle = string.Format("m.code_modele = '{0}' AND m.no_marque = '{1}'", _EchapperSQL(stModele.Code_Modele), stModele.No_Marque);



                if (_AModifier(stModele.No_Categorie1) && _InfoImportation[OptionImportion.CrontroleCat1].TBool == TBool.False)
                {

                    req_recherche_libelle += string.Format(" AND m.no_categorie1 = '{0}'", stModele.No_Categorie1);

                }

                if (_AModifier(stModele.No_Categorie2) && _InfoImportation[OptionImportion.CrontroleCat2].TBool == TBool.False)
                {

                    req_recherche_libelle += string.Format(" AND m.no_categorie2 = '{0}'", stModele.No_Categorie2);

                }

                if (_AModifier(stModele.No_Categorie3) && _InfoImportation[OptionImportion.CrontroleCat3].TBool == TBool.False)
                {

                    req_recherche_libelle += string.Format(" AND m.no_categorie3 = '{0}'", stModele.No_Categorie3);

                }

                if (_AModifier(stModele.No_Categorie4) && _InfoImportation[OptionImportion.CrontroleCat4].TBool == TBool.False)
                {

                    req_recherche_libelle += string.Format(" AND m.no_categorie4 = '{0}'", stModele.No_Categorie4);

                }

                if (_AModifier(stModele.No_Sous_Famille) && _InfoImportation[OptionImportion.CrontroleRFS].TBool == TBool.False)
                {

                    req_recherche_libelle += string.Format(" AND m.no_sous_famille = '{0}'", stModele.No_Sous_Famille);

                }



                SQLDirectReader readModele = new SQLDirectReader(_IExtracteur.SqlConnection,
                    string.Format("SELECT " +
                        "m.no_categorie1, " +
                        "m.no_categorie2, " +
                        "m.no_categorie3, " +
                        "m.no_categorie4, " +
                        "m.no_sous_famille, " +
                        "m.no_modele, " +
                        "m.libelle, " +
                        "m.no_grille_taille " +
                        "FROM modele AS m " +
                        "WHERE {0}",
                            req_recherche_libelle));



                readModele.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readModele_DatasTraitment);



                // The model is passed as context data so readModele_DatasTraitment can update it.
                readModele.Execute(Source, stModele);





                // The handler stops at the second row, so Suita is 0, 1 or 2.
                int Suita = (int)readModele.ContextReturnData;





                // When one model is found, its critmod is searched by level labels, each label
                // ignored when its CrontroleNiv option is on.
                if (Suita == 1)

                {

                    StringBuilder query = new StringBuilder();

                    query.AppendFormat("SELECT " +

                        "c.no_critmod, " +

                        "c.no_saison, " +

                        "c.no_collection, " +

                        "c.libelle " +

                        "FROM critmod AS c " +

                        "LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) " +

                        "LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) " +

                        "LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) " +

                        "LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) " +

                        "WHERE c.no_modele = '{0}'",

                            stModele.No_Modele);



                    if (_InfoImportation[OptionImportion.CrontroleNiv1].TBool == TBool.False)
                    {

                        query.AppendFormat(" AND n1.libelle = '{0}' ", _EchapperSQL(stModele.N1));

                    }

                    if (_InfoImportation[OptionImportion.CrontroleNiv2].TBool == TBool.False)
                    {

                        query.AppendFormat(" AND n2.libelle = '{0}' ", _EchapperSQL(stModele.N2));

                    }

                    if (_InfoImportation[OptionImportion.CrontroleNiv3].TBool == TBool.False)
                    {

                        query.AppendFormat(" AND n3.libelle = '{0}' ", _EchapperSQL(stModele.N3));

                    }

                    if (_InfoImportation[OptionImportion.CrontroleNiv4].TBool == TBool.False)
                    {

                        query.AppendFormat(" AND n4.libelle = '{0}' ", _EchapperSQL(stModele.N4));

                    }



                    SQLDirectReader read = new SQLDirectReader(_IExtracteur.SqlConnection, query.ToString());



                    read.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readcrit_DatasTraitment);





                    read.Execute(Source, stModele);



                    // The handler has already left the critmod number on the model, plus
                    // collection, season and label when ForceModele is off.
                    if ((int)read.ContextReturnData == 1)

                    {

                        // A single critmod goes through the same comparison and early return as
                        // the barcode path.
                        ModifCritmod = _ControleModification(stModele.No_CritMod, Source, stModele);

                        if (_ControlGencod(Source, TailleGencods, stModele) && !ModifCritmod && !importationStockA.Actif) return;



                    }

                    else if ((int)read.ContextReturnData > 1)

                    {

                        MessageErr(LoadPack.StringFormat("Des modèles de type : ({0}) existent déjà mais il est impossible de déterminer le bon", CodageModele(stModele)));

                        return;

                    }



                }

                else if (Suita > 1)

                {

                    // Several matching models cannot be told apart, so the model is reported and
                    // skipped.
                    MessageErr(LoadPack.StringFormat("Des modèles de type : ({0}) existent déjà mais il est impossible de déterminer le bon", CodageModele(stModele)));

                    return;

                }

            }








            // Counts the sub-family and categories whose usage setting is Toujours but which still
            // have no usable number. Any such field prevents creation.
            int nbre = 0;



            if (Parametre.CurrentUser.Params.Comportement.USous_Famille == (int)PreParamsComportement.TypeUtilisation.Toujours && !_AModifier(stModele.No_Sous_Famille))
            {

                nbre++;

            }

            if (Parametre.CurrentUser.Params.Comportement.UCategorie1 == (int)PreParamsComportement.TypeUtilisation.Toujours && !_AModifier(stModele.No_Categorie1))
            {

                nbre++;

            }

            if (Parametre.CurrentUser.Params.Comportement.UCategorie2 == (int)PreParamsComportement.TypeUtilisation.Toujours && !_AModifier(stModele.No_Categorie2))
            {

                nbre++;

            }

            if (Parametre.CurrentUser.Params.Comportement.UCategorie3 == (int)PreParamsComportement.TypeUtilisation.Toujours && !_AModifier(stModele.No_Categorie3))
            {

                nbre++;

            }

            if (Parametre.CurrentUser.Params.Comportement.UCategorie4 == (int)PreParamsComportement.TypeUtilisation.Toujours && !_AModifier(stModele.No_Categorie4))
            {

                nbre++;

            }



            // Reads the photo files when _ControleModification has not already done so.
            _CalculPhoto(Source, stModele);



            // Nothing is written for a model with such a missing field, or when SaisieManuel is
            // set.
            if (nbre == 0
                    && _InfoImportation[OptionImportion.SaisieManuel].TBool == TBool.False
                    ) CreationModele(Source, stModele, ModifCritmod);





        }

        /// <summary>
        /// Reads the critmod together with its model and levels. With ForceModele off, database
        /// values replace the file values. With it on, file values stay, and ModifModele and
        /// ModifCritmod record any difference. Returns true when the model, the critmod or the
        /// photos differ.
        /// </summary>
        private bool _ControleModification(string no_critmod, ProgressTraitment Source, StuctureModele stModele)
        {

            SQLDirectReader read = new SQLDirectReader(_IExtracteur.SqlConnection,
                string.Format("SELECT " +
                "c.no_collection, " +
                "c.no_saison, " +
                "c.libelle, " +
                "m.code_modele, " +
                "m.libelle, " +
                "m.no_sous_famille, " +
                "m.no_categorie1, " +
                "m.no_categorie2, " +
                "m.no_categorie3, " +
                "m.no_categorie4, " +
                "n1.libelle, " +
                "n2.libelle, " +
                "n3.libelle, " +
                "n4.libelle, " +
                "m.no_grille_taille, " +
                "c.pm, " +
                "m.no_modele, " +
                "c.no_critmod, " +
                "c.no_sequencephoto " +
                "FROM critmod AS c " +
                "LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) " +
                "LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) " +
                "LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) " +
                "LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) " +
                "LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) " +
                "WHERE c.no_critmod = '{0}'",
                    no_critmod));



            read.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(
                delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {

                    while (SqlDataResult.DataReader.Read())
                    {

                        Reader.CancelCheck();



                        // With ForceModele off, ModifModele and ModifCritmod are not computed, so
                        // only photos decide the result.
                        if (_InfoImportation[OptionImportion.ForceModele].TBool == TBool.False)
                        {

                            stModele.No_Collection = SqlDataResult.DataReader.GetString(0);

                            stModele.No_Saison = SqlDataResult.DataReader.GetString(1);

                            stModele.LibelleCritere = SqlDataResult.DataReader.GetString(2);

                            stModele.Code_Modele = SqlDataResult.DataReader.GetString(3);

                            stModele.LibelleModele = SqlDataResult.DataReader.GetString(4);

                            stModele.No_Sous_Famille = SqlDataResult.DataReader.GetString(5);

                            stModele.No_Categorie1 = SqlDataResult.DataReader.GetString(6);

                            stModele.No_Categorie2 = SqlDataResult.DataReader.GetString(7);

                            stModele.No_Categorie3 = SqlDataResult.DataReader.GetString(8);

                            stModele.No_Categorie4 = SqlDataResult.DataReader.GetString(9);

                            stModele.N1 = SqlDataResult.DataReader.GetString(10);

                            stModele.N2 = SqlDataResult.DataReader.GetString(11);

                            stModele.N3 = SqlDataResult.DataReader.GetString(12);

                            stModele.N4 = SqlDataResult.DataReader.GetString(13);

                            if (!SqlDataResult.DataReader.IsDBNull(18)) stModele.CheminDeLaPhoto = "";// Si pas null on vide le chemin : comparaison via la photo

                        }

                        else
                        {

                            // A different code, label, sub-family or category marks the modele row
                            // as changed.
                            stModele.ModifModele =

                        !(

                        (stModele.Code_Modele == SqlDataResult.DataReader.GetString(3)) &&

                        (stModele.LibelleModele == SqlDataResult.DataReader.GetString(4)) &&

                        (stModele.No_Sous_Famille == SqlDataResult.DataReader.GetString(5)) &&

                        (stModele.No_Categorie1 == SqlDataResult.DataReader.GetString(6)) &&

                        (stModele.No_Categorie2 == SqlDataResult.DataReader.GetString(7)) &&

                        (stModele.No_Categorie3 == SqlDataResult.DataReader.GetString(8)) &&

                        (stModele.No_Categorie4 == SqlDataResult.DataReader.GetString(9))

                        );



                            // A different critmod label, collection, season or level marks the
                            // critmod as changed.
                            stModele.ModifCritmod =

                                !(

                                (stModele.LibelleCritere == SqlDataResult.DataReader.GetString(2)) && // critmod

                                (stModele.No_Collection == SqlDataResult.DataReader.GetString(0)) && // critmod

                                (stModele.No_Saison == SqlDataResult.DataReader.GetString(1)) && // critmod

                                (stModele.N1 == SqlDataResult.DataReader.GetString(10)) &&

                                (stModele.N2 == SqlDataResult.DataReader.GetString(11)) &&

                                (stModele.N3 == SqlDataResult.DataReader.GetString(12)) &&

                                (stModele.N4 == SqlDataResult.DataReader.GetString(13))

                                );

                        }

                        // Grid, Pm, numbers and photo sequence always come from the database,
                        // whatever ForceModele says.
                        stModele.No_Grille_Taille = SqlDataResult.DataReader.GetString(14);

                        stModele.Pm = SqlDataResult.DataReader.GetBoolean(15);

                        stModele.No_Modele = SqlDataResult.DataReader.GetString(16);

                        stModele.No_CritMod = SqlDataResult.DataReader.GetString(17);

                        if (!SqlDataResult.DataReader.IsDBNull(18)) stModele.No_SequencePhoto = SqlDataResult.DataReader.GetString(18);

                        else stModele.No_SequencePhoto = "%nil%";



                    }

                });



            read.Execute(Source, stModele);

            _CalculPhoto(Source, stModele);

            // Equivalent to ModifModele || ModifPhoto || ModifCritmod.
            return !(!(stModele.ModifModele) && !(stModele.ModifPhoto)) || stModele.ModifCritmod;

        }

        /// <summary>
        /// Loads the photos at most once per model. It sets ModifPhoto when they differ from the
        /// critmod's stored sequence, or when there is no critmod yet.
        /// </summary>
        private void _CalculPhoto(ProgressTraitment Source, StuctureModele stModele)
        {

            if (stModele.CheminDeLaPhoto != "" && stModele.Photos.Count == 0)
            {

                // The directory gets exactly one trailing '/': "C:\img\" becomes "C:\img/". An
                // empty option becomes "/" and is reset to "", so names are used as given.
                string dirPhotos = _InfoImportation[OptionImportion.CheminPhotos].String.TrimEnd('\\', '/') + '/';

                if (dirPhotos == "/") dirPhotos = "";



                // Names are split with the configured separator and read in order. That order is
                // the index order compared against the stored sequence.
                List<string> ListPhotos = LecteurFile.AvSplit(stModele.CheminDeLaPhoto, (TSeparateur)_InfoImportation[OptionImportion.SeparateurPhoto].Donnee);

                foreach (string subPhoto in ListPhotos)
                {

                    string currentTestPhoto = dirPhotos + subPhoto;

                    // A missing or unreadable file throws, and nothing in this method catches it.
                    Image imgPhoto = Image.FromFile(currentTestPhoto);

                    Image imgPhotoRetaillee = LoadPack.RetailImg(imgPhoto, 600);

                    MemoryStream photoBytes = new MemoryStream();



                    // GIF, PNG and icon images keep their format; every other format is saved as
                    // JPEG.
                    ImageFormat imgformat = ImageFormat.Jpeg;

                    if (imgPhoto.RawFormat.Guid == ImageFormat.Gif.Guid
                        || imgPhoto.RawFormat.Guid == ImageFormat.Png.Guid
                        || imgPhoto.RawFormat.Guid == ImageFormat.Icon.Guid
                        )
                    {

                        imgformat = imgPhoto.RawFormat;

                    }



                    // The resized image is what gets saved; the original's format only chooses the
                    // encoder.
                    imgPhotoRetaillee.Save(photoBytes, imgformat);



                    _Photo photo = new _Photo();

                    photo.PhotoBytes = photoBytes.ToArray();

                    photoBytes.Dispose();

                    imgPhotoRetaillee.Dispose();

                    imgPhoto.Dispose();

                    // The hash covers the re-encoded bytes rather than the original file, since
                    // those bytes are what gets stored and compared later.
                    photo.Md5 = Md5Hash.HexaHash(photo.PhotoBytes);

                    stModele.Photos.Add(photo);

                }





                // Stored photos are compared by sequence index. The photo at each stored index
                // must have the same md5 and byte size as the file photo at that index.
                if (stModele.No_CritMod != "")
                {



                    StringBuilder query = new StringBuilder();



                    query.Append("SELECT p.md5, p.size, lsp.index ");

                    query.Append("FROM sequencephoto AS sp ");

                    query.Append("LEFT JOIN listesequencephoto AS lsp ON(lsp.no_sequencephoto = sp.no_sequencephoto) ");

                    query.Append("LEFT JOIN photo AS p ON(lsp.no_photo = p.no_photo) ");

                    // The subquery follows the critmod's current photo sequence, and ordering by
                    // index lines the rows up with the Photos list.
                    query.AppendFormat("WHERE sp.no_sequencephoto IN(SELECT no_sequencephoto FROM critmod WHERE no_critmod = '{0}') ", stModele.No_CritMod);

                    query.Append("ORDER BY lsp.index");



                    SQLDirectReader read = new SQLDirectReader(_IExtracteur.SqlConnection, query.ToString());



                    read.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(
                        delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                        {



                            // Stays true when the sequence has no row at all.
                            bool w = true;

                            int nbLu = 0;

                            while (SqlDataResult.DataReader.Read())
                            {

                                Reader.CancelCheck();



                                w = false;

                                nbLu++;



                                string Md5 = SqlDataResult.DataReader.GetString(0);

                                int size = SqlDataResult.DataReader.GetInt32(1);

                                int index = SqlDataResult.DataReader.GetInt32(2);



                                // More stored photos than file photos counts as a change.
                                if (index >= stModele.Photos.Count)

                                {

                                    stModele.ModifPhoto = true;

                                    break;

                                }



                                if ((stModele.Photos[index].Md5 != Md5) || (stModele.Photos[index].PhotoBytes.Length != size))

                                {

                                    stModele.ModifPhoto = true;

                                    break;

                                }



                            }



                            // Also a change when nothing is stored, or when fewer stored photos
                            // were read than the file has: for example three file photos against
                            // two matching stored ones.
                            if (w || nbLu < stModele.Photos.Count) stModele.ModifPhoto = true;





                        });



                    read.Execute(Source);



                }

                else stModele.ModifPhoto = true;

            }

        }

        /// <summary>
        /// Collects column 0 of every row as the result of the barcode lookup in RechercheExistant.
        /// </summary>
        private void readmodelegencod_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {

            List<string> listegencod = new List<string>();

            while (SqlDataResult.DataReader.Read())
            {

                Reader.CancelCheck();

                listegencod.Add(SqlDataResult.DataReader.GetString(0));

            }

            Reader.ContextReturnData = listegencod;

        }

        /// <summary>
        /// Updates the model passed to Execute. Each row overwrites No_CritMod, and also the
        /// season, collection and label when ForceModele is off. More than one row throws;
        /// otherwise the row count is returned.
        /// </summary>
        private void readcrit_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {

            StuctureModele stModele_local = (StuctureModele)Reader.ContextDatas[0];



            int Nbres = 0;

            while (SqlDataResult.DataReader.Read())
            {

                Reader.CancelCheck();

                Nbres++;



                stModele_local.No_CritMod = SqlDataResult.DataReader.GetString(0);



                if (_InfoImportation[OptionImportion.ForceModele].TBool == TBool.False)
                {

                    stModele_local.No_Saison = SqlDataResult.DataReader.GetString(1);

                    stModele_local.No_Collection = SqlDataResult.DataReader.GetString(2);

                    stModele_local.LibelleCritere = SqlDataResult.DataReader.GetString(3);

                }

            }



            if (Nbres > 1)

                throw new UEG_Exception(16777325);



            Reader.ContextReturnData = Nbres;

        }

        /// <summary>
        /// Copies only the first row, and the loop stops at the second, so the returned count is at
        /// most 2.
        /// </summary>
        private void readModele_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {

            StuctureModele stModele_local = (StuctureModele)Reader.ContextDatas[0];

            string no_categorie1 = "";

            string no_categorie2 = "";

            string no_categorie3 = "";

            string no_categorie4 = "";

            string no_sous_famille = "";

            string no_modele = "";

            string libelle = "";

            string no_grille_taille = "";

            int Nbres = 0;

            while (SqlDataResult.DataReader.Read())
            {

                Reader.CancelCheck();

                Nbres++;

                if (Nbres == 1)
                {

                    no_categorie1 = SqlDataResult.DataReader.GetString(0);

                    no_categorie2 = SqlDataResult.DataReader.GetString(1);

                    no_categorie3 = SqlDataResult.DataReader.GetString(2);

                    no_categorie4 = SqlDataResult.DataReader.GetString(3);

                    no_sous_famille = SqlDataResult.DataReader.GetString(4);

                    no_modele = SqlDataResult.DataReader.GetString(5);

                    libelle = SqlDataResult.DataReader.GetString(6);

                    no_grille_taille = SqlDataResult.DataReader.GetString(7);

                }
                else
                    break;

            }

            if (Nbres == 1)
            {

                // Categories, sub-family and label come from the database only when ForceModele is
                // off; model and grid numbers are always taken.
                if (_InfoImportation[OptionImportion.ForceModele].TBool == TBool.False)
                {

                    stModele_local.No_Categorie1 = no_categorie1;

                    stModele_local.No_Categorie2 = no_categorie2;

                    stModele_local.No_Categorie3 = no_categorie3;

                    stModele_local.No_Categorie4 = no_categorie4;

                    stModele_local.No_Sous_Famille = no_sous_famille;

                    stModele_local.LibelleModele = libelle;

                }

                stModele_local.No_Modele = no_modele;

                stModele_local.No_Grille_Taille = no_grille_taille;

            }



            Reader.ContextReturnData = Nbres;

        }

        /// <summary>
        /// Sets DejaImporter, and returns it, from whether every barcode appears once per target
        /// store with the file's size label, the model's critmod and an article in that store.
        /// </summary>
        private bool _ControlGencod(ProgressTraitment Source, List<string> listegencod, StuctureModele stModele)
        {



            string No_magasinCondition = "";



            // A model's own store is used alone, otherwise the IN list of _ListMagasin; an empty
            // result throws.
            if (stModele.No_Magasin != "")

                No_magasinCondition = stModele.No_Magasin;



            else

                No_magasinCondition = StringSQL.GenerationIN(_ListMagasin);



            if (No_magasinCondition == "") throw new UEG_Exception(16777326);



            // EAN13 unless CodeRensaren, CodeBizarre or CodeDoublon is set, checked in that order.
            TTypeDeCode typecode = TTypeDeCode.EAN13;



            if (_InfoImportation[OptionImportion.CodeRensaren].TBool == TBool.True)

                typecode = TTypeDeCode.CodeRensaren;

            else if (_InfoImportation[OptionImportion.CodeBizarre].TBool == TBool.True)

                typecode = TTypeDeCode.CodeBizarre;

            else if (_InfoImportation[OptionImportion.CodeDoublon].TBool == TBool.True)

                typecode = TTypeDeCode.CodeDoublon;



            bool doublonSupport = _InfoImportation[OptionImportion.CodeDoublon].TBool == TBool.True;



            // The article join is limited to the target stores, so a barcode present in two of
            // them returns two rows. When no target store has the article, the barcode returns one
            // row with a null article.
            SQLDirectReader readPhoto = new SQLDirectReader(_IExtracteur.SqlConnection,
                string.Format("SELECT " +
                    "co.code, " +
                    "cc.no_libtaille, " +
                    "lt.libelle, " +
                    "a.no_article, " +
                    "cc.no_critmod " +
                    "FROM code AS co " +
                    "LEFT JOIN critcode AS cc ON(cc.no_code = co.no_code) " +
                    "LEFT JOIN libtaille AS lt ON(lt.no_libtaille = cc.no_libtaille) " +
                    "LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin IN({2})) " +
                    "WHERE co.code IN({0}) AND co.type = '{1}'",
                        StringSQL.GenerationINCote(listegencod),
                        (int)typecode,
                        No_magasinCondition
                        ));



            readPhoto.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(
                delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {

                    // ococ counts the rows seen for each of the model's barcodes.
                    Dictionary<string, int> ococ = new Dictionary<string, int>();

                    int nbPasOk = 0;

                    while (SqlDataResult.DataReader.Read())
                    {

                        Reader.CancelCheck();

                        string tailleTest = SqlDataResult.DataReader.GetString(0).Trim();



                        // Rows whose barcode is not one of the model's are ignored.
                        if (stModele.Tailles.ContainsKey(tailleTest))
                        {

                            if (!ococ.ContainsKey(tailleTest)) ococ.Add(tailleTest, 0);

                            ococ[tailleTest]++;



                            // No article exists in the store for this size.
                            if (SqlDataResult.DataReader.IsDBNull(3))
                            {// Article manquant

                                nbPasOk++;

                            }



                            // The size label in the database differs from the file's.
                            if (SqlDataResult.DataReader.GetString(2) != stModele.Tailles[SqlDataResult.DataReader.GetString(0).Trim()].Taille)
                            {

                                nbPasOk++;

                            }



                            // A barcode under another critmod is a mismatch. With CodeDoublon the
                            // row is skipped instead, after it has already been counted in ococ.
                            if (SqlDataResult.DataReader.GetString(4) != stModele.No_CritMod)
                            {
                                if (doublonSupport)
                                {
                                    continue;
                                }
                                nbPasOk++;

                            }

                        }

                    }



                    foreach (int oc in ococ.Values)
                    {

                        // Each barcode must appear once per target store: once for a model with
                        // its own store, _ListMagasin.Count times otherwise. With two stores and a
                        // barcode found in only one, 1 differs from 2 and counts as a mismatch.
                        if (oc != (stModele.No_Magasin != "" ? 1 : _ListMagasin.Count))

                            nbPasOk++;



                    }
                    // True only when every barcode was found and no check failed.
                    stModele.DejaImporter = ococ.Count == listegencod.Count && nbPasOk == 0; // Je n'ai pas importe toutes les tailles || Un Article est manquant || tailles differentes || critmod differents

                });



            readPhoto.Execute(Source);

            if (stModele.DejaImporter) return true;



            return false;

        }

        /// <summary>
        /// Builds and sends the model, critmod, photos and per-store articles. ModifModele, passed
        /// from RechercheExistant and possibly raised by the barcode check below, decides whether
        /// existing store articles are rewritten and whether the model is written when no article
        /// is new.
        /// </summary>
        public void CreationModele(ProgressTraitment Source, StuctureModele stModele, bool ModifModele)
        {



            Instructions instrToWrite = new Instructions();





            // Force
            ForceChampsDefaut(ref stModele.No_Sous_Famille);
            // Empty or "%nil%" numbers become the default "16384" before anything is written.
            ForceChampsDefaut(ref stModele.No_Categorie1);
            ForceChampsDefaut(ref stModele.No_Categorie2);
            ForceChampsDefaut(ref stModele.No_Categorie3);
            ForceChampsDefaut(ref stModele.No_Categorie4);

            // Les Tailles
            Dictionary<string, Dictionary<string, _ITaille>> listGrille = new Dictionary<string, Dictionary<string, _ITaille>>();



            if (stModele.No_Sous_Famille == "") throw new UEG_Exception(16777319, LoadPack.Translate("Sous-Famille"));



            // Loads every size of every grid in the size group of the sub-family's grid, without
            // quarantined grids or sizes, ordered by grid then by size order.
            SQLDirectReader read = new SQLDirectReader(_IExtracteur.SqlConnection, string.Format(
                        "SELECT " +
                        "lt.libelle, " +
                        "lt.ordre, " +
                        "lt.no_grille_taille, " +
                        "lt.no_libtaille, " +
                        "g.libelle " +
                        "FROM libtaille AS lt " +
                        "LEFT JOIN grille_taille AS g ON(g.no_grille_taille = lt.no_grille_taille) " +
                        "WHERE " +
                        "lt.no_grille_taille IN(SELECT no_grille_taille FROM grille_taille WHERE no_groupe_taille IN(SELECT g.no_groupe_taille FROM sous_famille AS sf LEFT JOIN grille_taille AS g ON(g.no_grille_taille = sf.no_grille_taille) WHERE sf.no_sous_famille = '{0}')) AND g.quarantaine = 0 AND lt.quarantaine = 0 ORDER BY lt.no_grille_taille, lt.ordre",
                        stModele.No_Sous_Famille
                        ));

            read.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(
                delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {



                    while (SqlDataResult.DataReader.Read())
                    {

                        Reader.CancelCheck();



                        Dictionary<string, _ITaille> currGrille = null;



                        string no_grille = SqlDataResult.DataReader.GetString(2);



                        if (listGrille.ContainsKey(no_grille))
                        {

                            currGrille = listGrille[no_grille];

                        }
                        else
                        {

                            currGrille = new Dictionary<string, _ITaille>();

                            listGrille.Add(no_grille, currGrille);

                        }



                        // Sizes are keyed by trimmed lowercase label. A label repeated in one grid
                        // keeps its first, lowest-order entry.
                        string libelle = SqlDataResult.DataReader.GetString(0).Trim().ToLower();



                        if (!currGrille.ContainsKey(libelle))
                        {

                            _ITaille t = new _ITaille();



                            t.Libelle = libelle;

                            t.Ordre = SqlDataResult.DataReader.GetInt32(1);

                            t.No_LibTaille = SqlDataResult.DataReader.GetString(3);

                            t.LibelleGrille = SqlDataResult.DataReader.GetString(4);

                            currGrille.Add(libelle, t);

                        }





                    }



                });



            read.Execute(Source);







            // _ReturnGrille picks a grid that holds every file size, keeping the model's current
            // grid when it qualifies.
            string CurrentGrilleTaille = _ReturnGrille(stModele, stModele.No_Grille_Taille, listGrille);



            // A model without a grid takes the chosen one. When none fits, _ReturnGrille has
            // already reported it and nothing is created.
            if (stModele.No_Grille_Taille == "")

            {



                if (CurrentGrilleTaille == "") return;



                stModele.No_Grille_Taille = CurrentGrilleTaille;



            }



            else if (CurrentGrilleTaille == "")

            {

                // An existing model whose sizes fit no grid is left unchanged.
                MessageErr(LoadPack.StringFormat("Le changement de grille de tailles est impossible car aucune autre grille n'est compatible avec le modèle : {0}", CodageModele(stModele)));

                return;

            }

            else if (stModele.No_Grille_Taille != CurrentGrilleTaille)

            {



                string TailleOld = "";

                string BuildLibelleGrille = "";

                // A grid change needs both the new grid and the old one to belong to the
                // sub-family's group. Each grid's label is read from its first size entry for the
                // message.
                if (!listGrille.ContainsKey(CurrentGrilleTaille))

                {

                    MessageErr(LoadPack.StringFormat("Le changement de grille de tailles est impossible car la nouvelle grille du modèle n'est plus compatible avec sa sous-famille : {0}", CodageModele(stModele)));

                    return;

                }

                foreach (_ITaille s in listGrille[CurrentGrilleTaille].Values)

                {

                    BuildLibelleGrille = s.LibelleGrille;

                    break;

                }

                if (!listGrille.ContainsKey(stModele.No_Grille_Taille))

                {

                    MessageErr(LoadPack.StringFormat("Le changement de grille de tailles est impossible car la grille du modèle n'est plus compatible avec sa sous-famille : {0}", CodageModele(stModele)));

                    return;

                }

                foreach (_ITaille s in listGrille[stModele.No_Grille_Taille].Values)

                {

                    TailleOld = s.LibelleGrille;

                    break;

                }



                IExtracteur.Message(LoadPack.StringFormat("Changement de grille de tailles du modèle : {0} de la grille {1} vers la grille {2}", CodageModele(stModele), FormatString.Style(TailleOld), FormatString.Style(BuildLibelleGrille)));





                try
                {

                    // The new grid is set on the model before the update is sent, so the later
                    // steps use it. A failure is reported and stops this model.
                    stModele.No_Grille_Taille = CurrentGrilleTaille;

                    // Update Modele

                    InstructionUpdate updateModele = new InstructionUpdate("modele",
                        new Field[] { new Field("no_grille_taille", CurrentGrilleTaille), new Field("decalage",true) },
                        stModele.No_Modele);

                    NoReturns noreturn = IExtracteur.SendToReplicateur(Source, updateModele);

                }
                catch (Exception ew)
                {

                    MessageErr(LoadPack.StringFormat("Changement de grille de : {0}", CodageModele(stModele)));

                    IExtracteur.WriteException(ew);

                    return;

                }



            }



            // Recup No_groupetaxe et No_Etiquette

            string no_etiquette = "";

            string no_taxe = "";



            // Tax group and label come from the sub-family, unless the user's settings force
            // default values.
            SQLDirectReader readsf = new SQLDirectReader(_IExtracteur.SqlConnection,string.Format(
                "SELECT " +
                "no_groupe_taxe, " +
                "no_etiquette " +
                "FROM sous_famille " +
                "WHERE " +
                "no_sous_famille = '{0}'"
                    , stModele.No_Sous_Famille));

            readsf.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(
                delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {

                    while (SqlDataResult.DataReader.Read())
                    {

                        Reader.CancelCheck();

                        no_taxe = SqlDataResult.DataReader.GetString(0);

                        no_etiquette = SqlDataResult.DataReader.GetString(1);



                    }





                });



            readsf.Execute(Source);



            if (Parametre.CurrentUser.Params.Comportement.ForceEtiquette)
            {

                no_etiquette = Parametre.CurrentUser.Params.Comportement.EtiquetteDefault;

            }



            if (Parametre.CurrentUser.Params.Comportement.ForceTaxe)
            {

                no_taxe = Parametre.CurrentUser.Params.Comportement.TaxeDefault;

            }



            // Rounding rule applied to sale prices after currency conversion.
            ParamsControl.TypeParametre.Arrondi typeArrondi = (TemplateObjet.ParamsControl.TypeParametre.Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee;



            /// SModele

            SModele sModele = new SModele();



            sModele.No_Sous_Famille = stModele.No_Sous_Famille;

            sModele.No_Categorie1 = stModele.No_Categorie1;

            sModele.No_Categorie2 = stModele.No_Categorie2;

            sModele.No_Categorie3 = stModele.No_Categorie3;

            sModele.No_Categorie4 = stModele.No_Categorie4;

            sModele.No_Grille_Taille = stModele.No_Grille_Taille;

            sModele.No_Marque = stModele.No_Marque;

            sModele.Libelle = stModele.LibelleModele;

            sModele.Code_Modele = stModele.Code_Modele;

            sModele.No_Groupe_Taxe = no_taxe;

            sModele.No_Etiquette = no_etiquette;



            // ForceNew is called unless ForceModele is on and the modele row differs. The critmod
            // below follows the same rule with ModifCritmod.
            sModele.SetNo_Modele(stModele.No_Modele);



            if (_InfoImportation[OptionImportion.ForceModele].TBool == TBool.False || !stModele.ModifModele)

            {

                sModele.ForceNew();

            }



            /// SCritMod

            SCritMod SetCritMod = new SCritMod();



            // Level labels go to the critmod as text. SetNo_Critmod carries the existing number,
            // which is empty for a new critmod.
            SetCritMod.Niveau1.Libelle = stModele.N1;

            SetCritMod.Niveau2.Libelle = stModele.N2;

            SetCritMod.Niveau3.Libelle = stModele.N3;

            SetCritMod.Niveau4.Libelle = stModele.N4;



            SetCritMod.Libelle = stModele.LibelleCritere;

            SetCritMod.No_Collection = stModele.No_Collection;

            SetCritMod.No_Saison = stModele.No_Saison;

            SetCritMod.Pm = stModele.Pm; // PM du critere modele



            SetCritMod.SetNo_Critmod(stModele.No_CritMod);



            /// Photo

            SetCritMod.SauvePhoto = false;



            if (_InfoImportation[OptionImportion.ForceModele].TBool == TBool.False || !stModele.ModifCritmod)
            {

                SetCritMod.ForceNew();

            }



            // Photos are written only when _CalculPhoto found a difference; otherwise SauvePhoto
            // stays false.
            if (stModele.ModifPhoto)
            {

                if (stModele.Photos.Count == 0)
                {
                    // With no file photos, the critmod's sequence is cleared with "%nil%".
                    SetCritMod.No_SequencePhoto = "%nil%";
                    SetCritMod.SauvePhoto=true;
                }

                else
                {



                    // A new sequence is built from all file photos, not only the changed ones.
                    TSequencePhoto sSequence = new TSequencePhoto();

                    // The current sequence number is handed to the new sequence as
                    // No_SequencePhotoQuarantaine.
                    sSequence.No_SequencePhotoQuarantaine = stModele.No_SequencePhoto;



                    foreach (_Photo photo in stModele.Photos)
                    {

                        TListeSequencePhoto listeSeq = new TListeSequencePhoto();

                        listeSeq.Photo.MD5 = photo.Md5;

                        listeSeq.Photo.Size = photo.PhotoBytes.Length;

                        // Image bytes are sent base64-encoded with their hash and size.
                        listeSeq.Photo.Data = Convert.ToBase64String(photo.PhotoBytes);

                        sSequence.ListeSequencePhotos.Add(listeSeq);



                    }



                    Instructions instrc = sSequence.InstructionWrite();



                    try
                    {
                        if ((instrc.Count >= 0))
                        {
                            NoReturns noretursequencephoto = IExtracteur.SendToReplicateur(Source, instrc);
                            SetCritMod.SauvePhoto = true;
                            // The critmod points to the sequence number returned by the
                            // replicator.
                            SetCritMod.No_SequencePhoto = noretursequencephoto.ReturnNo_Interne("sequencephoto");

                            IExtracteur.Message(LoadPack.StringFormat("Importation photo de : {0}", stModele.CheminDeLaPhoto));
                        }
                    }
                    catch (Exception en)
                    {

                        // A photo failure is reported and logged, and the model is still written.
                        MessageErr(LoadPack.StringFormat("Erreur d'importation photo de : {0}", stModele.CheminDeLaPhoto));

                        IExtracteur.WriteException(en);

                    }



                }



            }



            /// Tarification des tailles

            decimal ComparePCF = -1;

            // -1 marks that no size has been compared yet.
            decimal Comparepv = -1;

            decimal ComparePA_Reel = -1;



            // ReZo des articles

            SetCritMod.Gencods = new TGencods();



            TTypeDeCode typecode = TTypeDeCode.EAN13;



            if (_InfoImportation[OptionImportion.CodeRensaren].TBool == TBool.True)

                typecode = TTypeDeCode.CodeRensaren;

            else if (_InfoImportation[OptionImportion.CodeBizarre].TBool == TBool.True)

                typecode = TTypeDeCode.CodeBizarre;

            else if (_InfoImportation[OptionImportion.CodeDoublon].TBool == TBool.True)

                typecode = TTypeDeCode.CodeDoublon;



            // The grid chosen above. Sizes missing from it get no barcode and are reported once
            // per store below.
            Dictionary<string, _ITaille> grille = listGrille[stModele.No_Grille_Taille];

            foreach (structureTaille s in stModele.Tailles.Values)
            {

                structureTaille Taille = s;

                if (grille.ContainsKey(Taille.Taille))
                {

                    // Code Barre

                    TGencod RGenCode = new TGencod();



                    // Each size found in the grid gets a barcode record tied to the critmod number
                    // and to the grid's libtaille number for that label.
                    RGenCode.Code = Taille.Gencod;

                    RGenCode.No_CritMod = stModele.No_CritMod;

                    RGenCode.No_LibTaille = grille[Taille.Taille].No_LibTaille;

                    RGenCode.Type = typecode;



                    SetCritMod.Gencods.Add(RGenCode);



                    // When SetCritMod carries a critmod number and nothing has changed yet, each
                    // barcode is checked against the database. testg stays true when the barcode
                    // is unknown or belongs to another critmod, which sets ModifModele so the
                    // model is written.
                    if (!ModifModele && SetCritMod.No_Critmod != "")
                    {

                        bool testg = true;



                        SQLDirectReader readgencod = new SQLDirectReader(_IExtracteur.SqlConnection, 
                            string.Format("SELECT cc.no_critmod FROM code AS c LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) WHERE c.code = '{0}' AND c.type = {1}",_EchapperSQL(Taille.Gencod), (int)typecode));



                        readgencod.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(
                            delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                            {



                                while (SqlDataResult.DataReader.Read())
                                {

                                    testg = false;
                                    // Only the first row is read: testg ends false only when that
                                    // row's critmod equals this critmod.
                                    if (SetCritMod.No_Critmod != SqlDataResult.DataReader.GetString(0)) testg = true;

                                    break;

                                }





                            });



                        readgencod.Execute(Source);

                        if (testg) ModifModele = true;

                    }

                }



                // For a new critmod, any price difference between consecutive sizes sets Pm: sizes
                // with sale prices 10.00 and 12.00 give a critmod with Pm true.
                if (ComparePCF != -1)
                {

                    if ((ComparePCF != Taille.PCF) || (Comparepv != Taille.Pv) || (ComparePA_Reel != Taille.PA_Reel))

                        if (stModele.No_CritMod == "") SetCritMod.Pm = true; // Pm du critere modele

                }

                // The current size becomes the reference for the next one.
                ComparePCF = Taille.PCF;

                Comparepv = Taille.Pv;

                ComparePA_Reel = Taille.PA_Reel;



            }





            /// Magasins

            List<string> magasins = null;



            // A model's own store alone, otherwise every store of _ListMagasin.
            if (stModele.No_Magasin != "")
            {

                magasins = new List<string>();

                magasins.Add(stModele.No_Magasin);

            }

            else

                magasins = _ListMagasin;





            // Becomes true once any article is queued, which forces the model write.
            bool checkracompru = false;

            foreach (string magasin in magasins)
            {

                SQLDirectReader readtaillepresente = null;



                bool testtrouved = false;



                Dictionary<string, int> dictailleexiste = new Dictionary<string, int>();



                // Prices of an existing article of this critmod in this store. When one is found,
                // they are reused for every size.
                decimal r_pcf = 0;

                decimal r_pa = 0;

                decimal r_pv = 0;

                decimal r_pamp = 0;



                // For an existing critmod, the first article's prices are read unless Pm is set,
                // and the sizes already present in the store are read with their alert stock.
                if (stModele.No_CritMod != "")
                {

                    if (!stModele.Pm)
                    {



                        SQLDirectReader readarticle = new SQLDirectReader(_IExtracteur.SqlConnection, 
                            string.Format("SELECT a.pa_hc, a.pa, a.pva, a.pamp FROM article AS a WHERE a.no_critmod = '{0}' AND a.no_magasin = '{1}'",
                                stModele.No_CritMod,
                                magasin
                            ));



                        readarticle.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(
                            delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                            {



                                while (SqlDataResult.DataReader.Read())
                                {

                                    testtrouved = true;

                                    r_pcf = SqlDataResult.DataReader.GetDecimal(0);

                                    r_pa = SqlDataResult.DataReader.GetDecimal(1);

                                    r_pv = SqlDataResult.DataReader.GetDecimal(2);

                                    r_pamp = SqlDataResult.DataReader.GetDecimal(3);

                                    break;



                                }



                            });



                        readarticle.Execute(Source);

                    }



                    readtaillepresente = new SQLDirectReader(_IExtracteur.SqlConnection, string.Format("SELECT DISTINCT a.no_libtaille, a.qsm FROM article AS a WHERE a.no_critmod = '{0}' AND a.no_magasin = '{1}'", stModele.No_CritMod, magasin));

                    readtaillepresente.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(
                        delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                        {





                            while (SqlDataResult.DataReader.Read())
                            {

                                Reader.CancelCheck();



                                dictailleexiste.Add(SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetInt32(1));

                            }





                        });



                    readtaillepresente.Execute(Source);



                }



                foreach (structureTaille s in stModele.Tailles.Values)
                {

                    structureTaille Taille = s;

                    // Without an existing article, each size uses the prices from the file.
                    if (!testtrouved)
                    {

                        r_pcf = Taille.PCF;

                        r_pa = Taille.PA_Reel;

                        r_pv = Taille.Pv;

                        r_pamp = Taille.PA_Reel;

                    }



                    // Creation du magasin

                    if (grille.ContainsKey(Taille.Taille))
                    {



                        // Le magasin est présent

                        if (dictailleexiste.ContainsKey(grille[Taille.Taille].No_LibTaille))
                        {

                            // A size already in the store only gets its qsm updated when the alert
                            // stock changed. It is not recreated when Pm is set or ModifModele is
                            // false.
                            InfoChamp importationStockAlerte = _InfoImportation[ChampDImportation.StockAlert];



                            if (importationStockAlerte.Actif)
                            {

                                if (dictailleexiste[grille[Taille.Taille].No_LibTaille] != Taille.StockA)
                                {

                                    // The update targets the article by critmod, size and store
                                    // rather than by its own number.
                                    InstructionUpdateWithCondition update = new InstructionUpdateWithCondition("article", new Field[] { new Field("qsm", Taille.StockA) }
                                        , "no_critmod = {0} AND no_libtaille = {1} AND no_magasin = {2}"
                                        , new Field[] { new Field("no_critmod", stModele.No_CritMod), new Field("no_libtaille", grille[Taille.Taille].No_LibTaille), new Field("no_magasin", magasin) });

                                    instrToWrite.Add(update);

                                }

                            }



                            if ((stModele.Pm || !ModifModele))
                            {

                                continue;

                            }



                        }



                        // Only file prices are converted to the store's currency; prices copied
                        // from an existing article are kept as they are. The sale price is also
                        // rounded.
                        if (_ForcerMonnaies && !testtrouved)
                        {

                            LMonnaies TM = RetourMonnaiesMagasin(magasin, Source);

                            r_pcf = TM.ToConvert(r_pcf, _Monnaies, _UserParams.Comportement.TailleDecimal);

                            r_pa = TM.ToConvert(r_pa, _Monnaies, _UserParams.Comportement.TailleDecimal);

                            r_pv = typeArrondi.Round(TM.ToConvert(r_pv, _Monnaies, _UserParams.Comportement.TailleDecimal), _UserParams.Comportement.TailleDecimal);

                            r_pamp = TM.ToConvert(r_pamp, _Monnaies, _UserParams.Comportement.TailleDecimal);

                        }



                        /***************** Creation d'un article pour le magasin dans la base de reference ********************/

                        RArticle Raticle = new RArticle();



                        // PA_HC takes the catalogue price and PA the real purchase price.
                        Raticle.No_Critmod = stModele.No_CritMod;

                        Raticle.No_Magasin = magasin;

                        Raticle.No_LibTaille = grille[Taille.Taille].No_LibTaille;

                        Raticle.PA = r_pa;

                        Raticle.PA_HC = r_pcf;



                        InfoChamp importationStockA = _InfoImportation[ChampDImportation.StockAlert];



                        // Without an alert stock column, the article's QSM settings keep the
                        // RArticle defaults.
                        if (importationStockA.Actif)
                        {

                            Raticle.QSM = Taille.StockA;

                            Raticle.PasDeQSM = false;

                        }



                        Raticle.PVA = r_pv;



                        // Articles are attached to the critmod and written together with the
                        // model.
                        SetCritMod.Articles.Add(Raticle);



                        checkracompru = true;



                        // A zero sale price is still written but is reported.
                        if (r_pv == 0)
                        {

                            MessageErr(LoadPack.StringFormat("La taille ({0}) pour le modèle ({1}) a un prix de vente à 0", Taille.Taille, CodageModele(stModele)));

                        }



                    }

                    else
                    {

                        // The size is reported once for each target store.
                        MessageErr(LoadPack.StringFormat("La taille ({0}) n'existe pas pour le modèle ({1})", Taille.Taille, CodageModele(stModele)));

                    }



                }



            }





            sModele.CritMods.Add(SetCritMod);



            Instructions instructions = null;

            // The model is written when it changed or when an article was added. The stock updates
            // are appended in every case.
            if (ModifModele || checkracompru)
                instructions = sModele.InstructionWrite();

            else
                instructions = new Instructions();





            instructions.Add(instrToWrite);



            // Envois

            try
            {
                // DejaImporter is set even when there was nothing to send. A send failure is
                // reported and logged, and skips that assignment.
                if ((instructions.Count > 0))
                {
                    NoReturns noreturn = IExtracteur.SendToReplicateur(Source, instructions);

                    IExtracteur.Message(LoadPack.StringFormat("Importation de : {0}", CodageModele(stModele)));
                }
                stModele.DejaImporter = true;
            }
            catch (Exception ea)
            {

                MessageErr(LoadPack.StringFormat("Erreur d'importation de : {0}", CodageModele(stModele)));

                IExtracteur.WriteException(ea);

            }



        }

        /// <summary>
        /// Doubles backslashes, then escapes quotes with a backslash: O'K becomes O\'K. A null
        /// value throws.
        /// </summary>
        private static string _EchapperSQL(string valeur)
        {

            return valeur.Replace("\\", "\\\\").Replace("'", "\\'");

        }

        /// <summary>
        /// "16384" replaces both an empty number and the "%nil%" marker.
        /// </summary>
        private void ForceChampsDefaut(ref string No_Interne)
        {

            if (No_Interne == "" || No_Interne == "%nil%") No_Interne = "16384";

        }

        /// <summary>
        /// A grid qualifies only if it contains every size label of the model. Labels are looked up
        /// as given in grid dictionaries whose keys are trimmed lowercase labels: with sizes s and
        /// m, grid A {s, m, l} qualifies and grid B {m, l} does not. The given grid wins when it
        /// qualifies, otherwise the first qualifying grid found is returned. When none qualifies,
        /// the result is "" and an error lists the sizes.
        /// </summary>
        private string _ReturnGrille(StuctureModele stModele, string no_grille_taille, Dictionary<string, Dictionary<string, _ITaille>> ListGrille)
        {



            List<string> listeokabsolut = new List<string>();

            int nb;

            foreach (KeyValuePair<string, Dictionary<string, _ITaille>> pair in ListGrille)
            {

                nb = 0;

                foreach (structureTaille s in stModele.Tailles.Values)
                {

                    if (pair.Value.ContainsKey(s.Taille)) nb++;

                }



                if (nb == stModele.Tailles.Count) listeokabsolut.Add(pair.Key);



            }



            // On retourne l'ancienne si elle est dans la liste

            if (listeokabsolut.Count > 0)
            {

                if (no_grille_taille != "" && listeokabsolut.IndexOf(no_grille_taille) >= 0) return no_grille_taille;

                else return listeokabsolut[0];

            }

            else
            {

                string BuildErrLibelleTaille = "";

                foreach (structureTaille s in stModele.Tailles.Values)
                {

                    BuildErrLibelleTaille += " " + s.Taille;

                }

                MessageErr(LoadPack.StringFormat("Impossible de trouver la bonne grille de taille ({1}) pour le modèle ({0})", CodageModele(stModele), BuildErrLibelleTaille.Trim()));



                return "";

            }



        }

        /// <summary>
        /// Starts a run with a fresh progress step and an empty model dictionary.
        /// </summary>
        protected override void Init(ProgressTraitment Source)
        {
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des modèles"), LoadPack.Translate("Traitement du fichier"), false));
            Source.Stats.Invalidate();

            IExtracteur.Message(LoadPack.Translate("Traitement des modèles"));

            _DicListeModele.Clear();

        }

        /// <summary>
        /// Sends the base class's pending _Instructions in batches. A batch is sent as soon as it
        /// holds more than 20 instructions, that is at 21, and the remainder is sent after the
        /// loop.
        /// </summary>
        protected override void Fin(ProgressTraitment Source)
        {

            if (_Instructions.Count > 0) IExtracteur.Message(LoadPack.Translate("Création des nouveaux mappages"));

            Instructions instrs = new Instructions();



            foreach (Instruction instruction in _Instructions)
            {

                instrs.Add(instruction);

                if (instrs.Count > 20)
                {
                    NoReturns noreturn = IExtracteur.SendToReplicateur(Source, instrs);
                    instrs = new Instructions();
                    
                }

            }



            if (instrs.Count > 0)
            {
                NoReturns noreturn = IExtracteur.SendToReplicateur(Source, instrs);
                
            }
        }

        /// <summary>
        /// The uppercased model code, a dash, then the levels through FormatString.SansChaineVide;
        /// used to name the model in every message.
        /// </summary>
        private string CodageModele(StuctureModele StuctureModele)
        {

            return string.Format("{0}-{1}", StuctureModele.Code_Modele.ToUpper(), FormatString.SansChaineVide(StuctureModele.N1, StuctureModele.N2, StuctureModele.N3, StuctureModele.N4));

        }

    }

}
