/*
 * Imports a receipt file as stock movements. Init prepares the per-run caches and the supplier
 * number, Import runs once per file line, and Fin (or a direct call to Enregistrement) writes the
 * result. Import resolves store, collection, model and size from the database and gathers sizes,
 * prices and quantities into LigneRec entries. Enregistrement turns these into headers, lines and
 * details, joins headers that share collection, date and tag across stores, and sends them to the
 * replicator in batches. _ForcerMonnaies is shared state: Import clears it as soon as a price
 * comes from the database, which changes later lines and the headers.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Text;

using DalvaFen;
using PlugIns;
using TemplateObjet;
using RepGestionSQL;
using RepGestionBase.Replication;
using GestionBase.ClassWrite;

using LoadResources;

using mellaNia.Common;
using mellaNia.Utilitaire;
using ParamsControl = TemplateObjet.ParamsControl;

namespace mellaNia.Importateur
{
    /// <summary>
    /// Classe d'Importations de données pour les réceptions
    /// </summary>
    public class IReception : Extracteur
    {
        /// <summary>
        /// Pending receipt entries, filled by Import and read by Enregistrement. They are keyed by
        /// store, collection, model, delivery date and tag, so file lines that differ only by size
        /// merge into one entry. The dictionary is created in Init, so Import must not run before
        /// it.
        /// </summary>
        private Dictionary<string, LigneRec> _DicLignes = null;
        /// <summary>
        /// Supplier number read from param_referencier in Init and copied onto every header built
        /// in Enregistrement.
        /// </summary>
        private string _No_Fournisseur = "";
        /// <summary>
        /// Tax sets cached under a "store-tax group" key, so each pair is read from the database
        /// once per run.
        /// </summary>
        private Dictionary<string, LTaxes> _Taxes = null;

        /// <summary>
        /// Store used for every line when the file has no active store column.
        /// </summary>
        private string _No_Magasin = "";

        /// <summary>
        /// Date du bon
        /// </summary>
        private DateTime _DateBon = DateTime.MinValue;
        /// <summary>
        /// Multiplier applied to the catalogue price PCF to get PA when no real purchase price
        /// column is active; for example, PCF 10 with a coefficient of 1.2 gives PA 12.
        /// </summary>
        private decimal _Coef_Pa = 1;
        /// <summary>
        /// Copied as Frais onto each header built in Enregistrement.
        /// </summary>
        private decimal _Frais = 0;
        /// <summary>
        /// Marque à rechercher obligatoirement
        /// </summary>
        private string _No_Marque = "";
        /// <summary>
        /// Formule permettant de Valider le No_CritMod par rapport à des codes colonnes de modèle de [No_Marque]
        /// </summary>
        private RModele _RModele = null;

        /// <summary>
        /// Initialise le constructeur
        /// </summary>
        public IReception(IExtracteur IExtracteur, TemplateObjet.ParamsControl.IParamsValues UserParams, OptionImp OptionImp,
                            string No_Param_Referencier, string No_Collection, string No_Marque, string No_Magasin, DateTime DateBon,
                            decimal Coef_Pa, decimal Frais, bool ForcerMonnaies, string No_Monnaies)
            :
            base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, ForcerMonnaies, No_Monnaies)
        {
            _No_Magasin = No_Magasin;
            _DateBon = DateBon;
            _Coef_Pa = Coef_Pa;
            _Frais = Frais;
            _No_Marque = No_Marque;
            // _RModele gets this instance and the brand. On the model search path of Import it
            // supplies the WHERE condition and may rewrite the code being validated.
            _RModele = new RModele(this, No_Marque);
        }

        #region Processing
        public override TImp TypeImport { get { return TImp.Reception; } }

        /// <summary>
        /// Handles one file line. It resolves the store, searches the article, then either merges
        /// the size into an existing entry of _DicLignes or creates a new entry. Lines that fail a
        /// lookup are reported and left out. Nothing is written here except pending _Instructions,
        /// which are sent when the store code cannot be computed.
        /// </summary>
        protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
        {
            // Rounding rule, used only on the converted sale price when currencies are forced.
            ParamsControl.TypeParametre.Arrondi Arrondi = (ParamsControl.TypeParametre.Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee;

            LigneRec LLigne = new LigneRec();
            string Key = "";
            string Err_Coll = null;
            // Code of the line. It is the key of the size inside an entry, and RetourWhere can
            // rewrite it by ref on the model search path.
            string gencodToValid = Gencod(Ligne);

            InfoTable It_Mag = _IExtracteur.InfoTables["ref_magasin"];
            InfoTable It_Col = _IExtracteur.InfoTables["ref_collection"];
            DescriptionChamp Dch_Mag = It_Mag.Champs["code_magasin"];
            DescriptionChamp Dch_Coll = It_Col.Champs["code_collection"];

            InfoChamp ChampInfo = _InfoImportation[ChampDImportation.Magasin];
            if (ChampInfo.Actif)
            {
                // When this option is false, _CalculNo computes the store number and fills
                // LLigne.Magasin with the raw code, which Enregistrement uses for a second lookup.
                // Otherwise the code is looked up directly with NoMagasin.
                if (_InfoImportation[OptionImportion.MagasinRensaren].TBool == TBool.False)
                {
                    LLigne.No_Magasin = _CalculNo(Source, ALaBonneTaille(ChampInfo.Champ, Dch_Mag), _ErrMagasin,
                        _RMagasin, ref _OpenMagasin, ref LLigne.Magasin,
                        "ref_magasin", "code_magasin", LoadPack.Translate("Le code magasin ({0}) n'est pas défini"), ref Key);
                    // An empty number ends the line, but first the instructions gathered so far
                    // are sent and cleared, so they are neither lost nor sent twice.
                    if (LLigne.No_Magasin == "")
                    {
                        _IExtracteur.SendToReplicateur(Source, _Instructions);
                        _Instructions.Clear();
                            return;

                    }
                }
                else
                {

                    LLigne.No_Magasin = NoMagasin(Source, ALaBonneTaille(ChampInfo.Champ, Dch_Mag));

                        if (LLigne.No_Magasin == "")
                        {
                            return;
                        }
                }
            }
            else
                LLigne.No_Magasin = _No_Magasin;

                // The movement tag is lowercased and cut to the size of entmvt.tag. It stays empty
                // when the column is inactive, and it is part of every grouping key here and in
                // Enregistrement.
                ChampInfo = _InfoImportation[ChampDImportation.EnteteMvt];
            InfoTable ITable;
            DescriptionChamp DChamp;
                if (ChampInfo.Actif)
                {
                    ITable = _IExtracteur.InfoTables["entmvt"];
                    DChamp = ITable.Champs["tag"];
                    LLigne.TagMvt = ALaBonneTaille(ChampInfo.Champ.ToLower(), DChamp);
                }

                string SqlRecherchePV_PA = "";

                // Both searches return the same seven columns in the same order, which
                // readGencode_DatasTraitment relies on. One search uses a model condition on the
                // store's articles. The other goes from the code through critcode, with a LEFT
                // JOIN on article, so a code with no article in this store still yields its model
                // and size.
                if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
                {
                    SqlRecherchePV_PA = string.Format
                        (
                        "SELECT "
                        + " a.no_critmod,"
                        + " a.no_libtaille,"
                        + " a.no_article,"
                        + " m.no_groupe_taxe,"
                        + " a.pa_hc,"
                        + " a.pva,"
                        + " cm.pm "
                        + "FROM"
                        + " article AS a"
                        + " LEFT JOIN critmod AS cm ON cm.no_critmod = a.no_critmod"
                        + " LEFT JOIN modele AS m ON m.no_modele = cm.no_modele"
                        + " LEFT JOIN libtaille AS lt ON lt.no_libtaille = a.no_libtaille"
                        + " LEFT JOIN niveau1 AS n1 ON n1.no_niveau1 = cm.no_niveau1"
                        + " LEFT JOIN niveau2 AS n2 ON n2.no_niveau2 = cm.no_niveau2"
                        + " LEFT JOIN niveau3 AS n3 ON n3.no_niveau3 = cm.no_niveau3"
                        + " LEFT JOIN niveau4 AS n4 ON n4.no_niveau4 = cm.no_niveau4"
                        + " WHERE a.no_magasin = '{0}' AND {1}"
                        , LLigne.No_Magasin, _RModele.RetourWhere(Source, Cpt, Ligne, ref gencodToValid)
                        );
                }
                else
                {
                    // Backslashes are doubled before quotes are escaped, so the backslashes added
                    // for quotes are not doubled in turn.
                    SqlRecherchePV_PA = string.Format
                        (
                            "SELECT "
                            + " cc.no_critmod,"
                            + " cc.no_libtaille,"
                            + " a.no_article,"
                            + " m.no_groupe_taxe,"
                            + " a.pa_hc,"
                            + " a.pva,"
                            + " cm.pm "
                            + "FROM "
                            + " code AS c"
                            + " LEFT JOIN critcode AS cc ON cc.no_code = c.no_code"
                            + " LEFT JOIN article AS a ON a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin = '{0}'"
                            + " LEFT JOIN critmod AS cm ON cm.no_critmod = cc.no_critmod"
                            + " LEFT JOIN modele AS m ON m.no_modele = cm.no_modele"
                            + " WHERE c.code = '{1}' AND {2}"
                            , LLigne.No_Magasin, gencodToValid.Replace("\\", "\\\\").Replace("'", "\\'")
                            , ConditionCode.RetourWhereArticle("c")
                        );
                }

                // The reader raises readGencode_DatasTraitment, which leaves the result null when
                // no row matches.
                SQLDirectReader ReadGen = new SQLDirectReader(_IExtracteur.SqlConnection, SqlRecherchePV_PA);

                ReadGen.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readGencode_DatasTraitment);
                ReadGen.Execute(Source);

                if (ReadGen.ContextReturnData == null)
                {
                    // The message shows only the part of the code before the first dash.
                    MessageErr(LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", gencodToValid.Split('-')[0]));
                }
                else
                {
                    // Positions follow the array built by readGencode_DatasTraitment: 0 model, 1
                    // size label, 2 article (empty when none), 3 tax group, 4 catalogue purchase
                    // price, 5 sale price, 6 Pm.
                    LLigne.No_CritMod = (string)ReadGen.ContextReturnDatas[0];
                    LLigne.No_Groupe_Taxe = (string)ReadGen.ContextReturnDatas[3];
                    LLigne.Pm = (bool)ReadGen.ContextReturnDatas[6];

                    ChampInfo = _InfoImportation[ChampDImportation.Collection];
                    if (ChampInfo.Actif)
                    {
                        // The collection is resolved the same way as the store; LLigne.Collection
                        // keeps the raw code for a retry in Enregistrement.
                        LLigne.No_Collection = _CalculNo(Source, ALaBonneTaille(ChampInfo.Champ, Dch_Coll), _ErrCollection,
                            _RCollection, ref _OpenCollection, ref LLigne.Collection,
                            "ref_collection", "code_collection", LoadPack.Translate("Le code collection ({0}) n'est pas défini"), ref Err_Coll);
                    }
                    else
                        LLigne.No_Collection = _No_Collection;

                    ChampInfo = _InfoImportation[ChampDImportation.DateLiv];
                    if (ChampInfo.Actif)
                    {
                        try
                        {
                            // A date that cannot be parsed is reported, and DateLiv keeps
                            // DateTime.MinValue, so the line is still grouped under that value.
                            LLigne.DateLiv = DeFormatDate(ChampInfo.Champ, OptionImportion.TypeDate);
                        }
                        catch
                        {
                            MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", ChampInfo.Champ));
                        }
                    }
                    else
                        LLigne.DateLiv = _DateBon;

                    // Grouping key. The {3:d} format drops the time of day. When the key already
                    // exists, the entry built above is dropped and the stored one receives the
                    // size.
                    Key = string.Format("'{0}-{1}-{2}-{3:d}-{4}", LLigne.No_Magasin, LLigne.No_Collection, LLigne.No_CritMod, LLigne.DateLiv, LLigne.TagMvt);
                    if (!_DicLignes.ContainsKey(Key))
                    {
                        _DicLignes.Add(Key, LLigne);
                    }
                    else
                        LLigne = _DicLignes[Key];

                    // A code seen for the first time in this entry creates a size. A repeat only
                    // adds its quantity.
                    if (!LLigne.Tailles.ContainsKey(gencodToValid))
                    {
                        structureTaille ST = new structureTaille();
                        ST.No_Article = (string)ReadGen.ContextReturnDatas[2];
                        ST.No_LibTaille = (string)ReadGen.ContextReturnDatas[1];

                        InfoChamp IchampPa = _InfoImportation[ChampDImportation.PA];
                        if (IchampPa.Actif)
                        {
                            // File prices fill both the working values and the *file copies. The
                            // copies keep the file currency after any conversion below.
                            ST.PCF = IchampPa.ChampNumeric;
                            ST.PCFfile = IchampPa.ChampNumeric;
                            ST.PA_Reel = IchampPa.ChampNumeric;
                            ST.PA_Reelfile = IchampPa.ChampNumeric;
                        }
                        else if (ST.No_Article != "")
                        {
                            // on ne fait rien sauf si il y a un prix
                            if ((decimal)ReadGen.ContextReturnDatas[4] != 0)
                            {
                                ST.PCF = (decimal)ReadGen.ContextReturnDatas[4];
                                ST.PA_Reel = (decimal)ReadGen.ContextReturnDatas[4];
                            }
                            // Taking prices from an existing article turns currency forcing off
                            // for the rest of the run, even when the stored price is zero. This
                            // covers the conversions of later lines and the header parity in
                            // Enregistrement.
                            _ForcerMonnaies = false;
                        }
                        else
                        {
                            // With no article in this store and no price column, the size is still
                            // built with a zero price and the error is reported.
                            MessageErr(LoadPack.StringFormat("Il n'a pas de prix d'achat catalogue dans le magasin ([(MAG {1})]) pour le gencod({0})", gencodToValid, LLigne.No_Magasin));
                        }

                        InfoChamp IchampPaReel = _InfoImportation[ChampDImportation.PA_Reel];
                        if (IchampPaReel.Actif)
                        {
                            ST.PA_Reel = IchampPaReel.ChampNumeric;
                            ST.PA_Reelfile = IchampPaReel.ChampNumeric;
                        }
                        else if (ST.No_Article != "")
                        {
                            // on ne fait rien sauf si il y a un prix
                            if ((decimal)ReadGen.ContextReturnDatas[4] != 0)
                            {
                                ST.PA_Reel = (decimal)ReadGen.ContextReturnDatas[4];
                            }
                            _ForcerMonnaies = false;
                        }
                        else
                        {
                            MessageErr(LoadPack.StringFormat("Il n'a pas de prix d'achat réel dans le magasin ([(MAG {1})]) pour le gencod({0})", gencodToValid, LLigne.No_Magasin));
                        }

                        InfoChamp IchampPv = _InfoImportation[ChampDImportation.PV];
                        if (IchampPv.Actif)
                        {
                            ST.Pv = IchampPv.ChampNumeric;
                            ST.Pvfile = IchampPv.ChampNumeric;
                        }
                        else if (ST.No_Article != "")
                        {
                            // on ne fait rien sauf si il y a un prix
                            if ((decimal)ReadGen.ContextReturnDatas[5] != 0)
                                ST.Pv = (decimal)ReadGen.ContextReturnDatas[5];
                            _ForcerMonnaies = false;
                        }
                        else
                        {
                            MessageErr(LoadPack.StringFormat("Il n'a pas de prix de vente dans le magasin ([(MAG {1})]) pour le gencod({0})", gencodToValid, LLigne.No_Magasin));
                        }

                        // Prices given in hundredths: each file value is divided by 100 once, so
                        // 1250 becomes 12.50. The else-if stops PA_Reel from being divided twice
                        // when both purchase columns are active, because the PA branch already
                        // divides it.
                        if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
                        {
                            if (IchampPa.Actif)
                            {
                                ST.PCF /= 100;
                                ST.PCFfile /= 100;
                                ST.PA_Reel /= 100;
                                ST.PA_Reelfile /= 100;
                            }
                            else if (IchampPaReel.Actif)
                            {
                                ST.PA_Reel /= 100;
                                ST.PA_Reelfile /= 100;
                            }
                            if (IchampPv.Actif)
                            {

                                ST.Pv /= 100;
                                ST.Pvfile /= 100;

                            }
                        }

                        // Only file values are converted from _Monnaies into the store's currency,
                        // and only the sale price is rounded with Arrondi. The *file copies stay
                        // unconverted and feed PA2, PA_HC2 and PV2 in Enregistrement.
                        if (_ForcerMonnaies)
                        {
                            LMonnaies Monnaie = RetourMonnaiesMagasin(LLigne.No_Magasin, Source);

                            if (IchampPa.Actif)
                            {
                                ST.PCF = Monnaie.ToConvert(ST.PCF, _Monnaies, _UserParams.Comportement.TailleDecimal);
                                ST.PA_Reel = Monnaie.ToConvert(ST.PA_Reel, _Monnaies, _UserParams.Comportement.TailleDecimal);
                            }
                            else if (IchampPaReel.Actif)
                            {
                                ST.PA_Reel = Monnaie.ToConvert(ST.PA_Reel, _Monnaies, _UserParams.Comportement.TailleDecimal);
                            }
                            if (IchampPv.Actif)
                                ST.Pv = Arrondi.Round(Monnaie.ToConvert(ST.Pv, _Monnaies, _UserParams.Comportement.TailleDecimal), _UserParams.Comportement.TailleDecimal);
                        }

                        ChampInfo = _InfoImportation[ChampDImportation.Qte];
                        if (ChampInfo.Actif)
                        {
                            ST.Qte = ChampInfo.ChampInt;
                        }
                        // A size is kept only with a positive quantity. Without an active quantity
                        // column Qte stays 0, so the size is skipped with a message.
                        if (ST.Qte > 0)
                            LLigne.Tailles.Add(gencodToValid, ST);
                        else
                            IExtracteur.Message(LoadPack.StringFormat("Il n'a pas de quantité pour le gencod ({0})", gencodToValid));
                    }
                    else
                    {
                        ChampInfo = _InfoImportation[ChampDImportation.Qte];
                        if (ChampInfo.Actif)
                        {
                            // A repeated code adds its quantity to the existing size and is
                            // reported as an error; its prices are ignored.
                            LLigne.Tailles[gencodToValid].Qte += ChampInfo.ChampInt;
                        }
                        MessageErr(LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", gencodToValid));
                    }
                }
        }

        /// <summary>
        /// Keeps only the last row read; with no row the result stays null. Columns 4 to 6 are read
        /// only when column 2 (the article) is not null, so a code with no article in the store
        /// gives zero prices and Pm false. The array puts the article at position 2 and column 3 at
        /// position 3.
        /// </summary>
        void readGencode_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Reader.ContextReturnData = null;
            while (SqlDataResult.DataReader.Read())
            {
                string No_Critmod = SqlDataResult.DataReader.GetString(0);
                string No_LibTaille = SqlDataResult.DataReader.GetString(1);
                string No_Article = SqlDataResult.DataReader.GetString(3);
                decimal PA = 0;
                decimal PA_HC = 0;
                bool Pm = false;
                string No_Article2 = "";
                if (!SqlDataResult.DataReader.IsDBNull(2))
                {
                    Reader.CancelCheck();
                    No_Article2 = SqlDataResult.DataReader.GetString(2);
                    PA_HC = SqlDataResult.DataReader.GetDecimal(4);
                    Pm = SqlDataResult.DataReader.GetBoolean(6);
                    if (!SqlDataResult.DataReader.IsDBNull(5))
                        PA = SqlDataResult.DataReader.GetDecimal(5);
                }
                Reader.ContextReturnData = new object[] { No_Critmod, No_LibTaille, No_Article2, No_Article, PA_HC, PA, Pm };
            }
        }

        #endregion

        #region Initializing
        /// <summary>
        /// Must run before Import. It resets the progress step, creates the two caches and reads
        /// the supplier number from the referencier parameters.
        /// </summary>
        protected override void Init(ProgressTraitment Source)
        {
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des réceptions"), LoadPack.Translate("Traitement du fichier"), false));
            Source.Stats.Invalidate();
            IExtracteur.Message(LoadPack.Translate("Traitement des réceptions"));
            _DicLignes = new Dictionary<string, LigneRec>();
            _Taxes = new Dictionary<string, LTaxes>();
            _No_Fournisseur = IExtracteur.DonneeMoiLeNoDe(Source, string.Format("SELECT no_fournisseur FROM param_referencier WHERE no_param_referencier = '{0}'", _No_Param_Referencier));

        }

        /// <summary>
        /// When errors were counted, _ToBeContinue is set false and nothing is written. Otherwise
        /// writing runs here only for a graphical extractor.
        /// </summary>
        protected override void Fin(ProgressTraitment Source)
        {
            if (CptError != 0)
            {
                _ToBeContinue = false;
                return;
            }

            if (_IExtracteur.Graphique)
                Enregistrement(Source);
        }

        /// <summary>
        /// Builds headers, lines and details from _DicLignes, then writes them group by group. All
        /// lookups happen before the first write, so a store or collection that cannot be resolved
        /// ends the method with nothing written.
        /// </summary>
        public override void Enregistrement(ProgressTraitment Source)
        {
            int CptEcriture = 0;

            InfoChamp IMagasin = _InfoImportation[ChampDImportation.Magasin];
            InfoChamp IColl = _InfoImportation[ChampDImportation.Collection];

            // DEnt holds one header per store, collection, date and tag. DEntJointes joins those
            // headers across stores by collection, date and tag. DLigCrit lists the lines of each
            // header. DDLigJointes holds, for each joined group, the lines of each model across
            // stores.
            Dictionary<string, TEntMvt> DEnt = new Dictionary<string, TEntMvt>();
            Dictionary<string, List<TEntMvt>> DEntJointes = new Dictionary<string, List<TEntMvt>>();
            Dictionary<TEntMvt, List<TLigMvt>> DLigCrit = new Dictionary<TEntMvt, List<TLigMvt>>();
            Dictionary<string, Dictionary<string, List<TLigMvt>>> DDLigJointes = new Dictionary<string, Dictionary<string, List<TLigMvt>>>();

            InfoTable ITab = _IExtracteur.InfoTables["entmvt"];
            DescriptionChamp DCh = ITab.Champs["libelle"];

            // Whether the real purchase price column is active decides both the header coefficient
            // and how each detail's PA is computed.
            InfoChamp Ichamp = _InfoImportation[ChampDImportation.PA_Reel];

            foreach (LigneRec LRec in _DicLignes.Values)
            {
                if (LRec.Tailles.Count == 0)
                    continue;

                // Entries whose store number is not usable are looked up again by their raw store
                // code.
                if (!_AModifier(LRec.No_Magasin) && IMagasin.Actif)
                {
                    LRec.No_Magasin = NoMagasin(Source, LRec.Magasin.Replace("\\", "\\\\").Replace("'", "\\'"));
                    if (!_AModifier(LRec.No_Magasin))
                    {
                        MessageErr(LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini, le fichier est ignoré", LRec.Magasin.ToUpper()));
                        return;
                    }
                }
                if (!_AModifier(LRec.No_Collection) && IColl.Actif)
                {
                    LRec.No_Collection = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RCollection, LRec.Collection.Replace("\\", "\\\\").Replace("'", "\\'"), _No_Param_Referencier));
                    if (!_AModifier(LRec.No_Collection))
                    {
                        MessageErr(LoadPack.StringFormat("Le code collection ({0}) n'est pas défini, le fichier est ignoré", LRec.Collection.ToUpper()));
                        return;
                    }
                }

                // Taxes are read at the receipt date _DateBon, not at the line's delivery date,
                // and are cached per store and tax group.
                string Key = string.Format("{0}-{1}", LRec.No_Magasin, LRec.No_Groupe_Taxe);
                if (!_Taxes.ContainsKey(Key))
                {
                    SQLDirectReader ReadGen = new SQLDirectReader(_IExtracteur.SqlConnection);
                    ReadGen.RawTraitement += new SQLDirectReader.RawTraitementEventHandler(readTaxes_RawTraitement);
                    ReadGen.Execute(Source, LRec.No_Groupe_Taxe, _DateBon.Date, LRec.No_Magasin);

                    LGroupe_Taxe LGT = (LGroupe_Taxe)ReadGen.ContextReturnData;

                    _Taxes.Add(Key, LGT.Taxes);
                }

                Key = string.Format("{0}-{1}-{2:d}-{3}", LRec.No_Magasin, LRec.No_Collection, LRec.DateLiv, LRec.TagMvt);

                TEntMvt LEnt = null;
                if (!DEnt.ContainsKey(Key))
                {
                    LEnt = new TEntMvt();
                    // When real purchase prices come from the file, PA already holds them, so the
                    // coefficient is 1.
                    if (!Ichamp.Actif)
                        LEnt.Coef_Pa = _Coef_Pa;
                    else
                        LEnt.Coef_Pa = 1;
                    LEnt.Date_Ent = LRec.DateLiv;
                    LEnt.Flag_Type = TypeMvt.Reception;
                    LEnt.No_Collection = LRec.No_Collection;
                    LEnt.No_Fournisseur = _No_Fournisseur;
                    LEnt.No_Magasin = LRec.No_Magasin;
                    LEnt.Frais = _Frais;
                    LEnt.Libelle = ALaBonneTaille(LoadPack.StringFormat("Importation du fichier {0}", new System.IO.FileInfo(_FileName).Name), DCh);
                    // MAJ starts at -1 and is set to 2 by the last batch of the group, once all
                    // its lines are written.
                    LEnt.MAJ = -1;
                    LEnt.TagMvt = LRec.TagMvt;
                    if (_ForcerMonnaies)
                    {
                        LEnt.No_Double_Monnaie = _Monnaies.No_Interne;
                        LMonnaies Monnaie = RetourMonnaiesMagasin(LEnt.No_Magasin, Source);
                        LEnt.Multi = true;
                        // Parity is the conversion of one unit of the import currency into the
                        // store's currency.
                        LEnt.Parite = Monnaie.ToConvert(1, _Monnaies, _UserParams.Comportement.TailleDecimal);
                    }

                    DEnt.Add(Key, LEnt);

                    // Headers from different stores that share collection, date and tag are
                    // collected so they can be written together.
                    string KeyJointes = string.Format("{0}-{1:d}-{2}", LRec.No_Collection, LRec.DateLiv, LRec.TagMvt);
                    if (!DEntJointes.ContainsKey(KeyJointes))
                    {
                        List<TEntMvt> LJointes = new List<TEntMvt>();
                        LJointes.Add(LEnt);
                        DEntJointes.Add(KeyJointes, LJointes);
                    }
                    else
                        DEntJointes[KeyJointes].Add(LEnt);

                }
                else
                {
                    LEnt = DEnt[Key];
                }

                // One write is counted per entry. The progress step is sized with this count and
                // advances once per line written.
                CptEcriture++;

                TLigMvt LLig = new TLigMvt();
                SCritMod Sc = new SCritMod();
                Sc.Pm = LRec.Pm;
                Sc.SetNo_Critmod(LRec.No_CritMod); // au cas ou c'est un code et pas un modèle
                Sc.ForceNew();
                LLig.SetCritMod(Sc);

                if (!DLigCrit.ContainsKey(LEnt))
                {
                    List<TLigMvt> LCritMod = new List<TLigMvt>();
                    LCritMod.Add(LLig);
                    DLigCrit.Add(LEnt, LCritMod);
                }
                else
                    DLigCrit[LEnt].Add(LLig);

                // Inside each joined group, lines are also grouped by model, so one batch holds
                // the same model for every store.
                Key = string.Format("{0}-{1:d}-{2}", LRec.No_Collection, LRec.DateLiv, LRec.TagMvt);
                Dictionary<string, List<TLigMvt>> DLigneCommun = null;
                if (!DDLigJointes.ContainsKey(Key))
                {
                    DLigneCommun = new Dictionary<string, List<TLigMvt>>();
                    DDLigJointes.Add(Key, DLigneCommun);
                }
                else
                    DLigneCommun = DDLigJointes[Key];

                Key = string.Format("{0}-{1}-{2:d}-{3}", LRec.No_CritMod, LRec.No_Collection, LRec.DateLiv, LRec.TagMvt);
                if (!DLigneCommun.ContainsKey(Key))
                {
                    List<TLigMvt> LJointes = new List<TLigMvt>();
                    LJointes.Add(LLig);
                    DLigneCommun.Add(Key, LJointes);
                }
                else
                    DLigneCommun[Key].Add(LLig);


                // Key is reset to the tax cache key, because it was reused above for the other
                // dictionaries.
                Key = string.Format("{0}-{1}", LRec.No_Magasin, LRec.No_Groupe_Taxe);
                Dictionary<string, TDetMvt> DDet = new Dictionary<string, TDetMvt>();
                foreach (structureTaille ST in LRec.Tailles.Values)
                {
                    // Sizes are merged by size label: two codes with the same label add their
                    // quantities, and the first code's prices are kept.
                    string Key2 = string.Format("{0}", ST.No_LibTaille);
                    if (DDet.ContainsKey(Key2))
                    {
                        DDet[Key2].Qt_Liv += ST.Qte;
                        continue;
                    }

                    TDetMvt LDet = new TDetMvt();
                    DDet.Add(Key2, LDet);
                    if (ST.No_Article != "")
                    {
                        LDet.No_Article = ST.No_Article;
                        LDet.Qt_Liv += ST.Qte;
                    }
                    else
                    {
                        // Without an existing article, the detail gets an RArticle carrying model,
                        // size, store and prices, with PA computed by the same rule as the detail.
                        RArticle RArt = new RArticle();
                        RArt.No_Critmod = LRec.No_CritMod;
                        RArt.No_LibTaille = ST.No_LibTaille;
                        RArt.No_Magasin = LRec.No_Magasin;
                        if (Ichamp.Actif)
                            RArt.PA = ST.PA_Reel;
                        else
                            RArt.PA = ST.PCF * _Coef_Pa;
                        RArt.PA_HC = ST.PCF;
                        RArt.PVA = ST.Pv;
                        LDet.SetArticle(RArt);
                        LDet.Qt_Liv += ST.Qte;
                    }

                    LDet.No_LibTaille = ST.No_LibTaille;
                    // PA is the file's real price when that column is active; otherwise it is PCF
                    // times _Coef_Pa.
                    if (Ichamp.Actif)
                        LDet.PA = ST.PA_Reel;
                    else
                        LDet.PA = ST.PCF * _Coef_Pa;
                    LDet.PA_HC = ST.PCF;
                    LDet.PV = ST.Pv;
                    LDet.SetTaxes(_Taxes[Key]);

                    // Second-currency values come from the unconverted *file copies. TPaMonnaies
                    // records them against the import currency and the detail's article.
                    if (_ForcerMonnaies)
                    {
                        if (Ichamp.Actif)
                            LDet.PA2 = ST.PA_Reelfile;
                        else
                            LDet.PA2 = ST.PCFfile * _Coef_Pa;
                        LDet.PA_HC2 = ST.PCFfile;
                        LDet.PV2 = ST.Pvfile;
                        TPaMonnaies PaMon = new TPaMonnaies();
                        PaMon.No_Article = LDet.No_Article;
                        PaMon.No_Monnaies = _Monnaies.No_Interne;
                        PaMon.Pa_HC = LDet.PA_HC2;
                        PaMon.PaModif = LDet.PA_HC2;
                        PaMon.PA = LDet.PA2;
                        LDet.PaMonnaies = PaMon;
                    }

                    LLig.DetMvts.Add(LDet);
                }
            }

            // bilan des données à filer dans la base
            Source.Stats.ClearSteps();
            // The step is created for the whole write phase, and CurrentNbMade counts lines until
            // it reaches CptEcriture.
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des réceptions"), LoadPack.Translate("Ecriture dans la base"), true));
            Source.Stats.ChangeToStep(0, CptEcriture);
            Source.Stats.Invalidate();

            // Each joined group is written in three steps: its headers, then its lines model by
            // model, then the MAJ update together with the control file instruction.
            foreach (List<TEntMvt> DEntMvt in DEntJointes.Values)
            {
                TEntMvt LEnt = null;
                TEntMvts Ents = new TEntMvts();
                foreach (TEntMvt LEntMvt in DEntMvt)
                {
                    LEnt = LEntMvt;
                    Ents.Add(LEnt);
                }

                Instructions LInsts = Ents.InstructionWrite();
                NoReturns LNoRes = _IExtracteur.SendToReplicateur(Source, LInsts);

                // One header number is enough. The query below finds every header that shares its
                // entmulti, which gives the number of each store's header.
                string No_Interne = LNoRes.ReturnNo_Interne("entmvt");

                //On récupère les no et code entête du groupe d'ent pour mettre à jour la liste
                SQLDirectReader ReadEnt = new SQLDirectReader(_IExtracteur.SqlConnection, 
                    string.Format("SELECT DISTINCT e.no_magasin, e.no_entmvt, e.entmulti, e.code_ent, e.no_collection FROM entmvt AS e WHERE e.entmulti IN(SELECT entmulti FROM entmvt WHERE no_entmvt = '{0}')",
                        No_Interne)
                    );
                ReadEnt.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readent_DatasTraitment);
                ReadEnt.Execute(Source);

                Dictionary<string, string> DNo_Mag_No_Ent = (Dictionary<string, string>)ReadEnt.ContextReturnDatas[0];
                string No_Entmulti = (string)ReadEnt.ContextReturnDatas[1];

                foreach (TEntMvt LEntMvt in DEntMvt)
                {
                    LEnt = LEntMvt;
                    // Headers and their lines get their database numbers through the store, which
                    // is the key of the map built by readent_DatasTraitment.
                    string No_EntMvt = DNo_Mag_No_Ent[LEnt.No_Magasin];
                    LEnt.SetNoInterne(No_EntMvt);
                    LEnt.Entmulti = No_Entmulti;
                    foreach (TLigMvt LLigMvt in DLigCrit[LEnt])
                    {
                        LLigMvt.No_Entmvt = No_EntMvt;
                    }
                }

                Ents.ForceNew();

                // Ecriture des intitulé
                string Key = string.Format("{0}-{1:d}-{2}", Ents[0].No_Collection, Ents[0].Date_Ent, Ents[0].TagMvt);
                // Ents[0] gives the collection, date and tag shared by the whole group, which
                // matches the key under which DDLigJointes stored its lines.
                foreach (List<TLigMvt> LDLigCom in DDLigJointes[Key].Values)
                {
                    foreach (TLigMvt LLigMvt in LDLigCom)
                    {
                        // Each line is attached to the header whose number it received above.
                        LEnt = Ents.RetClassWrite(LLigMvt.No_Entmvt);
                        LEnt.LigMvts.Add(LLigMvt);
                        Source.Stats.CurrentNbMade++;
                    }

                    LInsts = Ents.InstructionWrite();
                    LNoRes = _IExtracteur.SendToReplicateur(Source, LInsts);

                    // Lines are cleared after each write, so the next model's batch does not send
                    // them again.
                    foreach (TEntMvt LEntMvt in Ents)
                    {
                        LEnt = LEntMvt;
                        LEnt.LigMvts.Clear();
                    }
                    Ents.ForceNew();
                }

                // écriture des maj en fin de structure
                LInsts = new Instructions();
                foreach (TEntMvt LEntMvt in Ents)
                {
                    LEnt = LEntMvt;
                    InstUpdateNoInterne LInst = new InstUpdateNoInterne(
                        "entmvt",
                        new Field[] { new Field("maj", 2) },
                        LEnt.No_Interne);
                    LInsts.Add(LInst);
                }

                // The control file instruction goes with the last batch of the group.
                LInsts.Add(AddControlFile());
                LNoRes = _IExtracteur.SendToReplicateur(Source, LInsts);
            }
        }

        /// <summary>
        /// Builds the tax group from the values passed to Execute, in order: tax group, date,
        /// store.
        /// </summary>
        private void readTaxes_RawTraitement(SQLDirectReader Reader)
        {
            Reader.ContextReturnData = LGroupe_Taxe.CreateOnGroupe_Taxe((string)Reader.ContextDatas[0],
                (DateTime)Reader.ContextDatas[1], (string)Reader.ContextDatas[2], Reader);
        }

        /// <summary>
        /// Maps each store to its header number within the entmulti group and reports every receipt
        /// created, with its formatted code. The entmulti kept is the one from the last row read.
        /// </summary>
        private void readent_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<string, string> DNo_Mag_No_Ent = new Dictionary<string, string>();
            string No_Entmulti = "";
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                No_Entmulti = SqlDataResult.DataReader.GetString(2);
                DNo_Mag_No_Ent.Add(SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetString(1));

                IExtracteur.Message(LoadPack.StringFormat("Création du bon de réception N° {0} de la collection [(COL {1})]",
                    ProcedureFormatage.PCode(_UserParams, SqlDataResult.DataReader.GetInt64(3)),
                    SqlDataResult.DataReader.GetString(4)
                    ));
            }
            Reader.ContextReturnData = new object[] { DNo_Mag_No_Ent, No_Entmulti };
        }

        #endregion

        #region LigneRec

        /// <summary>
        /// One pending receipt line: a model in a store, collection, delivery date and tag, with
        /// its sizes keyed by code.
        /// </summary>
        private class LigneRec
        {
            public DateTime DateLiv = DateTime.MinValue;
            public string No_CritMod = "";
            public string No_Magasin = "";
            public string No_Collection = "";
            public string No_Groupe_Taxe = "";
            public bool Pm = false;
            public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();
            /// <summary>
            /// Libellé de l'interface magasin
            /// </summary>
            public string Magasin = "";
            /// <summary>
            /// Raw collection code from the file, used to retry the lookup in Enregistrement.
            /// </summary>
            public string Collection = "";
            public string TagMvt = "";
        }

        /// <summary>
        /// One size of a line with its quantity and prices. The *file fields keep the file values
        /// after the hundredths division but before any currency conversion.
        /// </summary>
        private class structureTaille
        {
            public string No_Article = "";
            public string No_LibTaille = "";
            public string Gencod = "";

            public decimal PCF = 0;
            public decimal PA_Reel = 0;
            public decimal Pv = 0;

            public decimal PARevient = 0;

            public int Qte = 0;

            public decimal PCFfile = 0;
            public decimal Pvfile = 0;
            public decimal PA_Reelfile = 0;
        }
        #endregion
    }
}
