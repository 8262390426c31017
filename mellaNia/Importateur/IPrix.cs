/*
 * Turns a price-change import file into price-change movements. Import is called once per file
 * line. It resolves the line's store or stores, looks up the code or model in the database and
 * gathers per-size prices in _DicLignes, keyed by store, collection and critmod. Init must run
 * first, because it creates _DicLignes and _Taxes. Fin stops if any error was counted and
 * otherwise calls Enregistrement when the extractor is graphical. Enregistrement groups records
 * into one header per store and collection, one line per record and one detail per size, then
 * sends them to the replicator in stages: headers, then lines grouped by critmod, then a final
 * header update.
 */
using System;
using System.IO;
using System.Collections.Generic;

using quaveZa;
using mellaNia.Common;
using mellaNia.Utilitaire;

using TemplateObjet;
using TemplateObjet.ParamsControl;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using GestionBase.ClassWrite;
using LoadResources;
using logger;
using ParamsControl = TemplateObjet.ParamsControl;

namespace mellaNia.Importateur
{
    public class IPrix : Extracteur
    {
        #region Variables
        /// <summary>
        /// One accumulated record per store, collection and critmod. Tailles is keyed by the gencod
        /// of each import line and holds one structureTaille per size. Magasin and Collection keep
        /// the raw codes so Enregistrement can resolve the numbers again.
        /// </summary>
        private class LigneRec
        {
            public string No_CritMod = "";
            public string No_Magasin = "";
            public string No_Collection = "";
            public string No_Groupe_Taxe = "";
            public bool Pm = false;
            public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();

            public string Magasin = "";
            public string Collection = "";
        }

        /// <summary>
        /// Prices for one size. The *file fields keep the values as read from the file, after the
        /// optional division by 100. PCF, PA_Reel, Pv and Pamp can instead come from the database
        /// or be converted into the store currency. Enregistrement writes the *file values into the
        /// second-currency fields.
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
            public decimal Pamp = 0;

            public decimal PCFfile = 0;
            public decimal PA_Reelfile = 0;
            public decimal Pvfile = 0;
        }

        /// <summary>
        /// Date given to every movement header and to the tax lookup.
        /// </summary>
        private DateTime _DateBon;
        /// <summary>
        /// Null until Init runs; Import fills it and Enregistrement reads it.
        /// </summary>
        private Dictionary<string, LigneRec> _DicLignes = null;
        /// <summary>
        /// Tax cache filled in Enregistrement, keyed "storeNo-taxGroupNo", so each store and tax
        /// group pair is read from the database once.
        /// </summary>
        private Dictionary<string, LTaxes> _Taxes = null;
        /// <summary>
        /// Stores each import line is applied to. When the store field is active, Import replaces
        /// this with a one-element list for the current line.
        /// </summary>
        private List<string> _ListMagasin = null;
        private string _No_Marque = "";
        private RModele _RModele = null;
        #endregion

        #region Constructeur
        public IPrix(IExtracteur IExtracteur, IParamsValues UserParams, OptionImp OptionImp, string No_Param_Referencier, string No_Collection, string No_Marque, List<string> ListMagasin, DateTime DateBon, bool ForcerMonnaies, string No_Monnaies)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, ForcerMonnaies, No_Monnaies)
        {
            _ListMagasin = ListMagasin;
            _No_Marque = No_Marque;
            _DateBon = DateBon;
            // Used by Import to build the WHERE clause when the RechercheModele option is on.
            _RModele = new RModele(this, No_Marque);
        }

        public override TImp TypeImport
        {
            get { return TImp.ChangementPrix; }
        }
        #endregion

        #region Méthodes de l'extracteur
        /// <summary>
        /// Handles one file line. Cpt and Ligne are only passed on to the model WHERE builder. Some
        /// checks end the whole call with return, so any remaining stores of this line are not
        /// processed.
        /// </summary>
        protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
        {
            #region Chargement des champs de configuration globales
            // Rounding rule applied only to the sale price after currency conversion.
            ParamsControl.TypeParametre.Arrondi cofTypeArrondi = (ParamsControl.TypeParametre.Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee;
            #endregion

            #region Variables
            LigneRec _Lig = new LigneRec();
            string _LigId = "";
            string _GrpModel = null;

            // The gencod keys the sizes in a record and feeds the code lookup. RetourWhere takes
            // it by ref and may change it.
            string _Gencod = Gencod(Ligne);

            InfoTable _ITMagasin = _IExtracteur.InfoTables["ref_magasin"];
            InfoTable _ITCollection = _IExtracteur.InfoTables["ref_collection"];
            DescriptionChamp _DCodeMagasin = _ITMagasin.Champs["code_magasin"];
            DescriptionChamp _DCodeCollection = _ITCollection.Champs["code_collection"];
            #endregion

            #region Récupération∕Création des clés
            // With an active store field, the store comes from the line itself rather than from
            // the constructor list.
            InfoChamp _IChampMagasin = _InfoImportation[ChampDImportation.Magasin];
            string _NoMag;
            if (_IChampMagasin.Actif)
            {
                _ListMagasin = new List<string>();
                _NoMag = "";

                // _CalculNo fills _Lig.Magasin with the raw code. When it returns an empty number,
                // any instructions it queued in _Instructions are sent to the replicator and
                // cleared before the line is skipped.
                if (_InfoImportation[OptionImportion.MagasinRensaren].TBool == TBool.False)
                {
                    _NoMag = _CalculNo(Source, ALaBonneTaille(_IChampMagasin.Champ, _DCodeMagasin), _ErrMagasin, _RMagasin, ref _OpenMagasin, ref _Lig.Magasin, "ref_magasin", "code_magasin", LoadPack.Translate("Le code magasin ({0}) n'est pas défini"), ref _LigId);

                    if (_NoMag == "")
                    {
                        _IExtracteur.SendToReplicateur(Source, _Instructions);
                        _Instructions.Clear();
                        return;
                    }

                    _ListMagasin.Add(_NoMag);
                }
                else
                {
                    // In this branch the store number is looked up directly, and an empty result
                    // skips the line without a message.
                    _NoMag = NoMagasin(Source, ALaBonneTaille(_IChampMagasin.Champ, _DCodeMagasin));
                    if (_NoMag == "") return;

                    _ListMagasin.Add(_NoMag);
                }
            }
            #endregion

            // The first pass reuses _Lig, whose No_Magasin is still empty. Each later store gets a
            // fresh record that keeps only the raw store code, so each store gets its own
            // accumulated entry.
            foreach (string _Mag in _ListMagasin)
            {
                if (_Lig.No_Magasin != "")
                {
                    LigneRec _LigPrecedente = _Lig;
                    _Lig = new LigneRec();
                    _Lig.Magasin = _LigPrecedente.Magasin;
                }

                _NoMag = _Mag;
                _Lig.No_Magasin = _NoMag;

                #region Recherche dans la base de donnée
                string _Find = "";
                // The model search reads article rows filtered by store and the RModele condition,
                // so an unmatched model returns no row.
                if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
                {
                    _Find = string.Format(
                                   "SELECT a.no_critmod, a.no_libtaille, a.no_article, m.no_groupe_taxe, a.pa_hc, a.pva, cm.pm, a.stock " +
                                   "FROM article AS a " +
                                   "LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod) " +
                                   "LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) " +
                                   "LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) " +
                                   "LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) " +
                                   "LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) " +
                                   "LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) " +
                                   "LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) " +
                                   "WHERE a.no_magasin = '{0}' AND {1}", _Lig.No_Magasin, _RModele.RetourWhere(Source, Cpt, Ligne, ref _Gencod));

                }
                else
                {
                    // The code search starts from the code table. Backslashes and quotes in the
                    // gencod are escaped, so a\b'c becomes a\\b\'c. Article is LEFT JOINed, so a
                    // code with no article in this store still returns a row, with null article
                    // columns.
                    _Find = string.Format(
                                    "SELECT cc.no_critmod, cc.no_libtaille, a.no_article, m.no_groupe_taxe, " +
                                      "a.pa_hc, a.pva, cm.pm, a.stock " +
                                    "FROM code AS c " +
                                    "LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) " +
                                    "LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin = '{0}') " +
                                    "LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) " +
                                    "LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) " +
                                    "WHERE c.code = '{1}' AND {2}", _Lig.No_Magasin, _Gencod.Replace("\\", "\\\\").Replace("'", "\\'"), ConditionCode.RetourWhereArticle("c"));

                }


                // The handler leaves ContextReturnData holding the last row read, or null when the
                // query returned nothing. Values are then read by position: 0 critmod, 1 size
                // label, 2 article, 3 tax group, 4 catalogue purchase price, 5 sale price, 6 pm
                // flag, 7 stock.
                SQLDirectReader _readGencode = new SQLDirectReader(_IExtracteur.SqlConnection, _Find);
                _readGencode.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readGencode_DatasTraitment);
                _readGencode.Execute(Source);
                if (_readGencode.ContextReturnData == null)
                {
                    // Only the part of the gencod before the first '-' is shown, so "ABC-42" is
                    // reported as "ABC".
                    MessageErr(LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base",
                                                        _Gencod.Split('-')[0]));
                    return;
                }

                _Lig.No_CritMod = (string)_readGencode.ContextReturnDatas[0];
                _Lig.No_Groupe_Taxe = (string)_readGencode.ContextReturnDatas[3];
                _Lig.Pm = (bool)_readGencode.ContextReturnDatas[6];
                #endregion

                // An active collection field resolves the collection per line; otherwise the
                // collection passed to the constructor is used.
                InfoChamp _IChampColl = _InfoImportation[ChampDImportation.Collection];
                if (_IChampColl.Actif)
                {
                    _Lig.No_Collection = _CalculNo(Source, ALaBonneTaille(_IChampColl.Champ, _DCodeCollection), _ErrCollection, _RCollection, ref _OpenCollection, ref _Lig.Collection, "ref_collection", "code_collection", LoadPack.Translate("Le code collection ({0}) n'est pas défini"), ref _GrpModel);
                }
                else _Lig.No_Collection = _No_Collection;

                // For store M1, collection C2 and critmod K3, the key is 'M1-C2-K3. Lines sharing
                // a key add their sizes to the first record stored under it, which replaces _Lig
                // here.
                _LigId = string.Format("'{0}-{1}-{2}", _Lig.No_Magasin, _Lig.No_Collection, _Lig.No_CritMod);

                if (!_DicLignes.ContainsKey(_LigId)) _DicLignes.Add(_LigId, _Lig);
                else _Lig = _DicLignes[_LigId];

                // A gencod already present in the same record is reported and not added again.
                if (!_Lig.Tailles.ContainsKey(_Gencod))
                {
                    #region Correctioon des Tailles
                    structureTaille _sTailles = new structureTaille();
                    _sTailles.No_Article = (string)_readGencode.ContextReturnDatas[2];
                    _sTailles.No_LibTaille = (string)_readGencode.ContextReturnDatas[1];

                    // Purchase price from the file sets both the catalogue and real prices.
                    // Otherwise, an existing article takes pa_hc when it is non-zero. That branch
                    // also sets _ForcerMonnaies to false, which turns off conversion for this and
                    // every later line, and the currency fields in Enregistrement.
                    InfoChamp _IChampPCF = _InfoImportation[ChampDImportation.PA];
                    if (_IChampPCF.Actif)
                    {
                        _sTailles.PCF = _IChampPCF.ChampNumeric;
                        _sTailles.PCFfile = _IChampPCF.ChampNumeric;
                        _sTailles.PA_Reel = _IChampPCF.ChampNumeric;
                        _sTailles.PA_Reelfile = _IChampPCF.ChampNumeric;
                    }
                    else
                    {
                        if (_sTailles.No_Article != "")
                        {
                            if ((decimal)_readGencode.ContextReturnDatas[4] != 0)
                            {
                                _sTailles.PCF = (decimal)_readGencode.ContextReturnDatas[4];
                                _sTailles.PA_Reel = (decimal)_readGencode.ContextReturnDatas[4];
                            }
                            _ForcerMonnaies = false;
                        }
                        else
                        {
                            // Without a file price and without an article in this store, the size
                            // keeps a zero price and an error is counted.
                            MessageErr(LoadPack.StringFormat("Il n'a pas de prix d'achat catalogue dans le magasin ([(MAG {1})]) pour le gencod({0})", _Gencod, _Lig.No_Magasin));
                        }
                    }

                    // A real purchase price from the file overrides the one just taken from the
                    // catalogue price field.
                    InfoChamp _IChampPAReel = _InfoImportation[ChampDImportation.PA_Reel];
                    if (_IChampPAReel.Actif)
                    {
                        _sTailles.PA_Reel = _IChampPAReel.ChampNumeric;
                        _sTailles.PA_Reelfile = _IChampPAReel.ChampNumeric;
                    }
                    else
                    {
                        if (_sTailles.No_Article != "")
                        {
                            if ((decimal)_readGencode.ContextReturnDatas[4] != 0) _sTailles.PA_Reel = (decimal)_readGencode.ContextReturnDatas[4];
                            _ForcerMonnaies = false;
                        }
                        else
                        {
                            MessageErr(LoadPack.StringFormat("Il n'a pas de prix d'achat réel dans le magasin ([(MAG {1})]) pour le gencod({0})", _Gencod, _Lig.No_Magasin));
                        }
                    }

                    // PAMP comes only from the file; when the field is inactive it stays 0.
                    InfoChamp _IChampPamp = _InfoImportation[ChampDImportation.PAMP];
                    if (_IChampPamp.Actif)
                    {
                        _sTailles.Pamp = _IChampPamp.ChampNumeric;
                    }

                    // A sale price column is mandatory. Without it the exception ends the import.
                    InfoChamp _IChampPV = _InfoImportation[ChampDImportation.PV];
                    if (_IChampPV.Actif)
                    {
                        _sTailles.Pv = _IChampPV.ChampNumeric;
                        _sTailles.Pvfile = _IChampPV.ChampNumeric;
                    }
                    else
                    {
                        throw new UEG_Exception(16777330);
                    }

                    // With this option the file values are divided by 100, so 1250 becomes 12.50.
                    // Only values that came from the file are divided. When both purchase fields
                    // are active, PA_Reel holds the real-price value and is divided once.
                    if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
                    {
                        _sTailles.Pamp = _sTailles.Pamp / 100;
                        if (_IChampPCF.Actif)
                        {
                            _sTailles.PCF = _sTailles.PCF / 100;
                            _sTailles.PCFfile = _sTailles.PCFfile / 100;
                            _sTailles.PA_Reel = _sTailles.PA_Reel / 100;
                            _sTailles.PA_Reelfile = _sTailles.PA_Reelfile/ 100;
                        }
                        else if (_IChampPAReel.Actif)
                        {
                            _sTailles.PA_Reel = _sTailles.PA_Reel / 100;
                            _sTailles.PA_Reelfile = _sTailles.PA_Reelfile / 100;
                        }
                        if (_IChampPV.Actif)
                        {
                            _sTailles.Pv = _sTailles.Pv / 100;
                            _sTailles.Pvfile = _sTailles.Pvfile / 100;
                        }
                    }

                    // File prices are converted with the store currency against _Monnaies at the
                    // user's decimal size. Only the sale price is also rounded. The *file copies
                    // stay unconverted.
                    if (_ForcerMonnaies)
                    {
                        LMonnaies _Monnaie = RetourMonnaiesMagasin(_Lig.No_Magasin, Source);

                        if (_IChampPCF.Actif)
                        {
                            _sTailles.PCF = _Monnaie.ToConvert(_sTailles.PCF, _Monnaies, _UserParams.Comportement.TailleDecimal);
                            _sTailles.PA_Reel = _Monnaie.ToConvert(_sTailles.PA_Reel, _Monnaies, _UserParams.Comportement.TailleDecimal);
                        }
                        else if (_IChampPAReel.Actif)
                        {
                            _sTailles.PA_Reel = _Monnaie.ToConvert(_sTailles.PA_Reel, _Monnaies, _UserParams.Comportement.TailleDecimal);
                        }
                        if (_IChampPV.Actif) _sTailles.Pv = cofTypeArrondi.Round(_Monnaie.ToConvert(_sTailles.Pv, _Monnaies, _UserParams.Comportement.TailleDecimal), _UserParams.Comportement.TailleDecimal);
                        if (_IChampPamp.Actif) _sTailles.Pamp = _Monnaie.ToConvert(_sTailles.Pamp, _Monnaies, _UserParams.Comportement.TailleDecimal);
                    }

                    // Stock is 0 when the size has no article in this store. A size with negative
                    // stock is dropped without a message.
                    _sTailles.Qte = (int)_readGencode.ContextReturnDatas[7];

                    if (_sTailles.Qte >= 0) _Lig.Tailles.Add(_Gencod, _sTailles);
                    #endregion
                }
                else
                {
                    MessageErr(LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", _Gencod));
                }
            }
        }

        /// <summary>
        /// Reads every row; each row overwrites the previous, so the last row wins. Setting null
        /// first makes an empty result detectable. Article-dependent columns are read only when the
        /// article number is not null, and a null sale price gives 0.
        /// </summary>
        void readGencode_DatasTraitment(RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
        {
            Reader.ContextReturnData = null;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();

                string NoCrit = SqlDataResult.DataReader.GetString(0);
                string NoLibTaille = SqlDataResult.DataReader.GetString(1);
                string NoGroupeTaxe = SqlDataResult.DataReader.GetString(3);
                bool NoPM = SqlDataResult.DataReader.GetBoolean(6);
                decimal NoPa = 0;
                decimal NoPv = 0;
                int nbQte = 0;
                string NoArticle = "";

                if (!SqlDataResult.DataReader.IsDBNull(2))
                {
                    NoArticle = SqlDataResult.DataReader.GetString(2);
                    NoPa = SqlDataResult.DataReader.GetDecimal(4);
                    if (!SqlDataResult.DataReader.IsDBNull(5))
                        NoPv = SqlDataResult.DataReader.GetDecimal(5);
                    nbQte = SqlDataResult.DataReader.GetInt32(7);
                }

                Reader.ContextReturnData = new object[] { NoCrit, NoLibTaille, NoArticle, NoGroupeTaxe, NoPa, NoPv, NoPM, nbQte };

            }
        }

        /// <summary>
        /// Resets the progress steps and creates the dictionaries Import and Enregistrement use. It
        /// must run before the first Import call.
        /// </summary>
        protected override void Init(ProgressTraitment Source)
        {
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des changements de prix"), LoadPack.Translate("Traitement du fichier"), false));
            Source.Stats.Invalidate();

            IExtracteur.Message(LoadPack.Translate("Traitement des changements de prix"));

            _DicLignes = new Dictionary<string, LigneRec>();
            _Taxes = new Dictionary<string, LTaxes>();
        }

        /// <summary>
        /// Any counted error stops the whole file before writing, through _ToBeContinue.
        /// </summary>
        protected override void Fin(ProgressTraitment Source)
        {
            #region Vérifications avant le traitement
            if (CptError != 0)
            {
                _ToBeContinue = false;
                return;
            }
            #endregion

            #region Traitement des écritures ne demandant pas de réidentification
            if (_IExtracteur.Graphique) Enregistrement(Source);
            #endregion
        }

        /// <summary>
        /// Builds the movement objects from _DicLignes, then writes them collection by collection.
        /// Each collection's headers are written first, and their internal numbers are read back
        /// from the database so the lines can point to them. Lines are then sent in groups, and the
        /// headers are finally marked with maj = 2.
        /// </summary>
        public override void Enregistrement(ProgressTraitment Source)
        {
            #region info des champs
            int _cptRow = 0;
            InfoChamp _IChampMagasin = _InfoImportation[ChampDImportation.Magasin];
            InfoChamp _IChampCollection = _InfoImportation[ChampDImportation.Collection];
            #endregion

            #region Variables
            // _DicEntmvts holds one header per "store-collection". _ListColl groups headers by
            // collection. _DicLigmvts maps each header to its lines. _DicCollLig maps collection
            // to "critmod-collection" line groups.
            Dictionary<string, TEntMvt> _DicEntmvts = new Dictionary<string, TEntMvt>();
            Dictionary<string, List<TEntMvt>> _ListColl = new Dictionary<string, List<TEntMvt>>();
            Dictionary<TEntMvt, List<TLigMvt>> _DicLigmvts = new Dictionary<TEntMvt, List<TLigMvt>>();
            Dictionary<string, Dictionary<string, List<TLigMvt>>> _DicCollLig = new Dictionary<string, Dictionary<string, List<TLigMvt>>>();
            Dictionary<string, List<TLigMvt>> _ListLigmvts = null;
            List<TEntMvt> _GEListe;
            List<TLigMvt> _GLListe;

            InfoTable _entmvt = _IExtracteur.InfoTables["entmvt"];
            DescriptionChamp _chlibelle = _entmvt.Champs["libelle"];
            #endregion

            #region Création des écritures
            foreach (LigneRec _Ent in _DicLignes.Values)
            {
                // Records whose sizes were all dropped, through negative stock or duplicates,
                // produce no line.
                if (_Ent.Tailles.Count == 0) continue;

                #region Chargement des magasins
                // A store number that _AModifier rejects is resolved again from the raw code. If
                // that also fails, the method returns before the write section, so nothing from
                // this file is written.
                if (!_AModifier(_Ent.No_Magasin) && _IChampMagasin.Actif)
                {
                    _Ent.No_Magasin = NoMagasin(Source, _Ent.Magasin.Replace("\\", "\\\\").Replace("'", "\\'"));
                    if (!_AModifier(_Ent.No_Magasin))
                    {
                        MessageErr(LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini, le fichier est ignoré", _Ent.Magasin.ToUpper()));
                        return;
                    }
                }
                #endregion

                #region Chargement des collections
                // Same re-resolution for the collection, using the _RCollection query format with
                // the referencer parameter.
                if (!_AModifier(_Ent.No_Collection) && _IChampCollection.Actif)
                {
                    _Ent.No_Collection = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RCollection, _Ent.Collection.Replace("\\", "\\\\").Replace("'", "\\'"), _No_Param_Referencier));
                    if (!_AModifier(_Ent.No_Collection))
                    {
                        MessageErr(LoadPack.StringFormat("Le code collection ({0}) n'est pas défini, le fichier est ignoré", _Ent.Collection.ToUpper()));
                        return;
                    }
                }
                #endregion

                #region Chargement des taxes
                string _RefTaxe = string.Format("{0}-{1}", _Ent.No_Magasin, _Ent.No_Groupe_Taxe);
                // The tax reader receives the tax group, bon date and store as context data, and
                // readTaxes_RawTraitement turns them into the group's taxes.
                if (!_Taxes.ContainsKey(_RefTaxe))
                {
                    SQLDirectReader _readtaxes = new SQLDirectReader(_IExtracteur.SqlConnection);
                    _readtaxes.RawTraitement += new SQLDirectReader.RawTraitementEventHandler(readTaxes_RawTraitement);
                    _readtaxes.Execute(Source, _Ent.No_Groupe_Taxe, _DateBon.Date, _Ent.No_Magasin);
                    LGroupe_Taxe _Grp = (LGroupe_Taxe)_readtaxes.ContextReturnData;

                    _Taxes.Add(_RefTaxe, _Grp.Taxes);
                }
                #endregion

                #region Création des entêtes
                string _RefEntMvt = string.Format("{0}-{1}", _Ent.No_Magasin, _Ent.No_Collection);
                TEntMvt _Entmvt = null;
                // One header per store and collection, created as a price change with no supplier.
                // MAJ starts at -1 and is raised to 2 by the last write of its collection.
                if (!_DicEntmvts.ContainsKey(_RefEntMvt))
                {
                    _Entmvt = new TEntMvt();
                    _Entmvt.Date_Ent = _DateBon;
                    _Entmvt.Flag_Type = TypeMvt.e_ChangePrix;
                    _Entmvt.No_Collection = _Ent.No_Collection;
                    _Entmvt.No_Fournisseur = "%nil%";
                    _Entmvt.No_Magasin = _Ent.No_Magasin;

                    _Entmvt.Libelle = ALaBonneTaille(LoadPack.StringFormat("Importation du fichier {0}", new System.IO.FileInfo(_FileName).Name), _chlibelle);

                    //Mise en place des monnaies
                    if (_ForcerMonnaies)
                    {
                        _Entmvt.No_Double_Monnaie = _Monnaies.No_Interne;
                        LMonnaies _Monnaie = RetourMonnaiesMagasin(_Entmvt.No_Magasin, Source);
                        _Entmvt.Multi = true;
                        _Entmvt.Parite = _Monnaie.ToConvert(1, _Monnaies, _UserParams.Comportement.TailleDecimal);
                    }

                    _Entmvt.MAJ = -1;

                    _DicEntmvts.Add(_RefEntMvt, _Entmvt);

                    //Sauvegarde de l'entête de la liste
                    if (!_ListColl.ContainsKey(_Ent.No_Collection))
                    {
                        _GEListe = new List<TEntMvt>();
                        _GEListe.Add(_Entmvt);
                        _ListColl.Add(_Ent.No_Collection, _GEListe);
                    }
                    else
                        _ListColl[_Ent.No_Collection].Add(_Entmvt);
                }
                else
                {
                    _Entmvt = _DicEntmvts[_RefEntMvt];
                }
                #endregion

                // Counts records, one per line built. This is the total for the write progress
                // step, advanced once per line sent.
                _cptRow++;

                #region Création des lignes d'entête
                TLigMvt _Ligmvt = new TLigMvt();

                // ForceNew on the critmod makes it be written as a new object with this line.
                SCritMod _CritMod = new SCritMod();
                _CritMod.Pm = _Ent.Pm;
                _CritMod.SetNo_Critmod(_Ent.No_CritMod);
                _CritMod.ForceNew();
                _Ligmvt.SetCritMod(_CritMod);

                //Sauvegarde de l'entête de la liste
                if (!_DicLigmvts.ContainsKey(_Entmvt))
                {
                    _GLListe = new List<TLigMvt>();
                    _GLListe.Add(_Ligmvt);
                    _DicLigmvts.Add(_Entmvt, _GLListe);
                }
                else
                    _DicLigmvts[_Entmvt].Add(_Ligmvt);

                // Lines of every store that share a critmod and collection go into the same group,
                // so they are sent together in one later batch.
                string _NoLMov = _Ent.No_Collection;
                if (_DicCollLig.ContainsKey(_NoLMov))
                    _ListLigmvts = _DicCollLig[_NoLMov];
                else
                {
                    _ListLigmvts = new Dictionary<string, List<TLigMvt>>();
                    _DicCollLig.Add(_NoLMov, _ListLigmvts);
                }

                _NoLMov = string.Format("{0}-{1}", _Ent.No_CritMod, _Ent.No_Collection);
                if (!_ListLigmvts.ContainsKey(_NoLMov))
                {
                    _GLListe = new List<TLigMvt>();

                    _GLListe.Add(_Ligmvt);
                    _ListLigmvts.Add(_NoLMov, _GLListe);
                }
                else
                    _ListLigmvts[_NoLMov].Add(_Ligmvt);
                #endregion

                InfoChamp _IChampPamp = _InfoImportation[ChampDImportation.PAMP];
                decimal _PampToMaj = 0;
                _RefTaxe = string.Format("{0}-{1}", _Ent.No_Magasin, _Ent.No_Groupe_Taxe);

                #region Création des lignes de mouvements
                // Each size becomes one detail line carrying the purchase, catalogue and sale
                // prices, the stock as delivered quantity and the cached taxes.
                foreach (structureTaille _sTailles in _Ent.Tailles.Values)
                {
                    InfoChamp _IChampPA = _InfoImportation[ChampDImportation.PA];

                    _PampToMaj = _sTailles.Pamp;
                    
                    TDetMvt _Detmvt = new TDetMvt();
                    // For an existing article, the PAMP update goes through the article's internal
                    // number, and only when the record's pm flag is set.
                    if (_sTailles.No_Article != "")
                    {
                        _Detmvt.No_Article = _sTailles.No_Article;
                        if (_IChampPamp.Actif && _Ent.Pm) _Detmvt.InstructionsToRender.Add(
                            new InstUpdateNoInterne("article",
                            new Field[] { new Field("pamp", _sTailles.Pamp) }
                            , _Detmvt.No_Article));

                    }
                    else
                    {
                        // A size without an article in this store gets a new article built from
                        // the record's critmod and store and the size's prices. Its PAMP update
                        // targets the row by critmod, store and size label.
                        RArticle _Art = new RArticle();
                        _Art.No_Critmod = _Ent.No_CritMod;
                        _Art.No_LibTaille = _sTailles.No_LibTaille;
                        _Art.No_Magasin = _Ent.No_Magasin;
                        _Art.PA = _sTailles.PA_Reel;
                        _Art.PA_HC = _sTailles.PCF;
                        _Art.PVA = _sTailles.Pv;

                        _Detmvt.SetArticle(_Art);

                        if (_IChampPamp.Actif && _Ent.Pm) _Art.InstructionsToRender.Add(
                            new InstructionUpdateWithCondition("article",
                            new Field[] { new Field("pamp", _PampToMaj) },
                            "no_critmod = '{0}' AND no_magasin = '{1}' AND no_libtaille = '{2}'",
                            new Field[] {
                            new Field("no_critmod", _Ligmvt.No_Critmod),
                            new Field("no_magasin", _Entmvt.No_Magasin),
                            new Field("no_libtaille", _sTailles.No_LibTaille)
                            }));
                    }
                    _Detmvt.No_LibTaille = _sTailles.No_LibTaille;
                    _Detmvt.PA = _sTailles.PA_Reel;
                    _Detmvt.PA_HC = _sTailles.PCF;
                    _Detmvt.PV = _sTailles.Pv;

                    // The second-currency prices keep the file values, and the same values are
                    // copied into the per-article currency price record.
                    if (_ForcerMonnaies)
                    {
                        _Detmvt.PA2 = _sTailles.PA_Reelfile;
                        _Detmvt.PA_HC2 = _sTailles.PCFfile;
                        _Detmvt.PV2 = _sTailles.Pvfile;

                        TPaMonnaies _Pamonn = new TPaMonnaies();
                        _Pamonn.No_Article = _Detmvt.No_Article;
                        _Pamonn.No_Monnaies = _Monnaies.No_Interne;
                        _Pamonn.Pa_HC = _Detmvt.PA_HC2;
                        _Pamonn.PaModif = _Detmvt.PA_HC2;
                        _Pamonn.PA = _Detmvt.PA2;

                        _Detmvt.PaMonnaies = _Pamonn;
                    }

                    _Detmvt.Qt_Liv = _sTailles.Qte;

                    _Detmvt.SetTaxes(_Taxes[_RefTaxe]);

                    _Ligmvt.DetMvts.Add(_Detmvt);
                }
                // Without the pm flag, one update sets PAMP for every size of the critmod in the
                // store. It uses the PAMP of the last size iterated, or 0 when no size was
                // iterated.
                if (_IChampPamp.Actif && !_Ent.Pm) _Ligmvt.InstructionsToRender.Add(
                            new InstructionUpdateWithCondition("article",
                                new Field[] { new Field("pamp", _PampToMaj) },
                                "no_critmod = '{0}' AND no_magasin = '{1}'",
                                new Field[] {
                                new Field("no_critmod", _Ligmvt.No_Critmod),
                                new Field("no_magasin", _Entmvt.No_Magasin)
                                }));
                #endregion
            }
            #endregion

            #region Ecriture dans la base
            // One progress step counts the lines written for all collections.
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des réceptions"), LoadPack.Translate("Ecriture dans la base"), true));
            Source.Stats.ChangeToStep(0, _cptRow);
            Source.Stats.Invalidate();

            // Each collection is written as its own batch of headers.
            foreach (List<TEntMvt> _ListEntLine in _ListColl.Values)
            {
                TEntMvts _ListEntmvts = new TEntMvts();
                foreach (TEntMvt _Entmvt in _ListEntLine)
                {
                    _ListEntmvts.Add(_Entmvt);
                }

                // The first send writes headers only, since no lines are attached yet. One
                // returned header number is used to find every header created with the same
                // entmulti.
                Instructions _Inst = _ListEntmvts.InstructionWrite();
                NoReturns _NoInt = _IExtracteur.SendToReplicateur(Source, _Inst);

                string entrId = _NoInt.ReturnNo_Interne("entmvt");

                //Reprise des pièces à créer
                SQLDirectReader _Reader = new SQLDirectReader(_IExtracteur.SqlConnection,
                                    string.Format("SELECT DISTINCT e.no_magasin, e.no_entmvt, e.entmulti, e.code_ent, e.no_collection FROM entmvt AS e WHERE e.entmulti IN(SELECT entmulti FROM entmvt WHERE no_entmvt = '{0}')", entrId));
                _Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readent_DatasTraitment);
                _Reader.Execute(Source);

                // Store number maps to the new header number. Headers in one collection batch have
                // distinct stores because they are keyed by store and collection, so each store
                // finds its own header.
                Dictionary<string, string> _DicMagNoEnt = (Dictionary<string, string>)_Reader.ContextReturnDatas[0];
                string _Entmulti = (string)_Reader.ContextReturnDatas[1];

                foreach (TEntMvt _Entmvt in _ListEntLine)
                {
                    string _Id = _DicMagNoEnt[_Entmvt.No_Magasin];
                    // Assigning the database numbers lets the following writes attach lines to
                    // existing headers, and gives each line its header number.
                    _Entmvt.SetNoInterne(_Id);
                    _Entmvt.Entmulti = _Entmulti;

                    foreach (TLigMvt _Ligmvt in _DicLigmvts[_Entmvt])
                    {
                        _Ligmvt.No_Entmvt = _Id;
                    }
                }

                // For each critmod group, lines are attached to their header by No_Entmvt,
                // written, then cleared and reset with ForceNew. Each send therefore carries only
                // that group's lines.
                _ListEntmvts.ForceNew();
                // The collection key is taken from the batch's first header, which every header of
                // the batch shares.
                foreach (List<TLigMvt> _DicGLigne in _DicCollLig[_ListEntmvts[0].No_Collection].Values)
                {
                    foreach (TLigMvt _LigMvt in _DicGLigne)
                    {
                        TLigMvt _Ligmvt = _LigMvt;
                        TEntMvt _Entmvt = _ListEntmvts.RetClassWrite(_Ligmvt.No_Entmvt);

                        _Entmvt.LigMvts.Add(_Ligmvt);
                        Source.Stats.CurrentNbMade++;
                    }

                    _Inst = _ListEntmvts.InstructionWrite();
                    _NoInt = _IExtracteur.SendToReplicateur(Source, _Inst);

                    //Forcer le vidage de la ligne
                    foreach (TEntMvt _Entmvt in _ListEntmvts)
                        _Entmvt.LigMvts.Clear();

                    _ListEntmvts.ForceNew();
                }

                // A final batch sets maj to 2 on each header of the collection and appends the
                // control file instruction.
                _Inst = new Instructions();
                foreach (TEntMvt _Entmvt in _ListEntmvts)
                {
                    _Inst.Add(new InstUpdateNoInterne("entmvt", new Field[] { new Field("maj", 2) }, _Entmvt.No_Interne));
                }

                _Inst.Add(AddControlFile());
                _NoInt = _IExtracteur.SendToReplicateur(Source, _Inst);
            }
            #endregion
        }

        /// <summary>
        /// The context data holds the tax group, date and store in the order given to Execute in
        /// Enregistrement.
        /// </summary>
        void readTaxes_RawTraitement(SQLDirectReader Reader)
        {
            Reader.ContextReturnData = LGroupe_Taxe.CreateOnGroupe_Taxe((string)Reader.ContextDatas[0], (DateTime)Reader.ContextDatas[1], (string)Reader.ContextDatas[2], Reader);
        }

        /// <summary>
        /// Builds the store-to-header map. Entmulti comes from the last row read, and all rows
        /// share it through the query's filter. A message is logged for each header, with its code
        /// formatted by PCode.
        /// </summary>
        void readent_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<string, string> _DicMagNoEnt = new Dictionary<string, string>();
            string _Entmulti = "";
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                _Entmulti = SqlDataResult.DataReader.GetString(2);
                _DicMagNoEnt.Add(SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetString(1));

                IExtracteur.Message(LoadPack.StringFormat("Création du bon de changements de prix N° {0} de la collection [(COL {1})]",
                    ProcedureFormatage.PCode(_UserParams, SqlDataResult.DataReader.GetInt64(3)),
                    SqlDataResult.DataReader.GetString(4)));
            }

            // Enregistrement reads this pair back as the map at index 0 and the entmulti at index
            // 1.
            Reader.ContextReturnData = new object[] { _DicMagNoEnt, _Entmulti };
        }
        #endregion
    }
}
