/*
 * Imports a file of goods received against supplier orders and writes the result as reception
 * movements. Init resets the shared dictionaries and reads the supplier, then Import runs once per
 * file line. Import resolves the store and tags, finds the model and size from the line's code,
 * and stores prices and quantity in _DicLignes, grouped by store, collection, model, delivery date
 * and tags. Fin blocks writing when errors were counted. Otherwise Enregistrement builds movement
 * headers, spreads each received quantity over the open order lines of its model, and writes
 * headers, lines and a final status update through the replicator in that order.
 */
using GestionBase.ClassWrite;
using System;
using System.Collections.Generic;
using System.Text;
using DalvaFen;
using TemplateObjet;
using TemplateObjet.ParamsControl.TypeParametre;
using TemplateObjet.ParamsControl;
using RepGestionSQL;
using System.Data;
using RepGestionBase;
using RepGestionBase.Replication;
using LoadResources;
using mellaNia.Common;
using mellaNia.Utilitaire;
using System.IO;

namespace mellaNia.Importateur
{
    public class IRecCde: Extracteur
    {
        /// <summary>
        /// Keeps the run-wide defaults: the store used when the store column is inactive, the
        /// voucher date used when the delivery date column is inactive, the price coefficient and
        /// the fees. The RModele built here supplies the WHERE clause when the model-search option
        /// is on.
        /// </summary>
        public IRecCde(IExtracteur IExtracteur, IParamsValues UserParams, mellaNia.Common.OptionImp OptionImp, string No_Param_Referencier, string No_Collection, string No_Marque, string No_Magasin, DateTime DateBon, decimal Coef_Pa, decimal Frais, bool ForcerMonnaies, string No_Monnaies)
            : base(IExtracteur, UserParams, OptionImp, No_Param_Referencier, No_Collection, ForcerMonnaies, No_Monnaies)
        {
            _No_Magasin = No_Magasin;
            _DateBon = DateBon;
            _Coef_Pa = Coef_Pa;
            _Frais = Frais;
            _No_Marque = No_Marque;
            _RModele = new RModele(this, No_Marque);
        }

        /// <summary>
        /// One group of received sizes. Import builds the group key from store, collection, model,
        /// delivery date and both tags. Every file line that yields the same key adds its code to
        /// the same instance.
        /// </summary>
        private class LigneRec
        {
            public DateTime DateLiv = DateTime.MinValue;
            public string No_EntCde = "";
            public string No_CritMod = "";
            public string No_Magasin = "";
            public string No_Collection = "";
            public string No_Groupe_Taxe = "";
            public bool Pm = false;
            /// <summary>
            /// Keyed by the code returned from Gencod or rewritten by RetourWhere, so each code
            /// appears once per group. A repeated code adds its quantity to the existing entry
            /// instead.
            /// </summary>
            public Dictionary<string, structureTaille> Tailles = new Dictionary<string, structureTaille>();
            /// <summary>
            /// Import passes this by ref to _CalculNo. Enregistrement reads it back to look the
            /// store up again by code when the stored number is not accepted by _AModifier.
            /// Collection plays the same role for collections.
            /// </summary>
            public string Magasin = "";
            public string Collection = "";
            public string TagCde = "";
            public string TagMvt = "";
        }

        /// <summary>
        /// One size of a group. It holds the article (empty when the store has no article for the
        /// model and size), the working prices in the store's currency and the quantity still left
        /// to distribute. Enregistrement lowers Qte as it hands quantities out to order lines.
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

            //Fichier
            public decimal PCFfile = 0;
            public decimal Pvfile = 0;
            public decimal PA_Reelfile = 0;
        }

        //Pour mémoriser un détail de la commande
        private class CdeArt
        {
            /// <summary>
            /// Open quantity of one order detail, computed in SQL as ordered minus delivered minus
            /// cancelled. readdetail_DatasTraitment keys it by size, so the distribution can cap
            /// what a non-final order line receives.
            /// </summary>
            public int Qte = 0;
            public string No_DetCde = "";
            public string No_LibTaille = "";
        }

        /// <summary>
        /// Created in Init, filled by Import and read by Enregistrement. Import must therefore not
        /// run before Init.
        /// </summary>
        private Dictionary<string, LigneRec> _DicLignes = null;
        /// <summary>
        /// Read once in Init from param_referencier for the chosen referencing parameter, and
        /// copied onto every header.
        /// </summary>
        private string _No_Fournisseur = "";
        /// <summary>
        /// Tax cache keyed "store-taxgroup", filled lazily in Enregistrement so each pair is
        /// queried only once per run.
        /// </summary>
        private Dictionary<string, LTaxes> _Taxes = null;
        private string _No_Magasin = "";
        private DateTime _DateBon = DateTime.MinValue;
        /// <summary>
        /// Multiplies PCF to give PA when the PA_Reel column is inactive. For example, PCF 20 with
        /// a coefficient of 1.1 gives a PA of 22.
        /// </summary>
        private decimal _Coef_Pa = 1;
        private decimal _Frais = 0;
        private string _No_Marque = "";
        private RModele _RModele = null;


        public override TImp TypeImport
        {
            get { return TImp.RecCde; }
        }


        /// <summary>
        /// Handles one file line. It resolves the store, reads both tags, runs one SQL lookup for
        /// the code, fills or merges a LigneRec and then adds or accumulates one size. A line is
        /// dropped when the store cannot be resolved or the code is not found. Problems with
        /// prices, dates and repeated codes go to MessageErr while processing continues.
        /// </summary>
        protected override void Import(ProgressTraitment Source, int Cpt, string Ligne)
        {
            // Rounding mode, used only on the sale price after currency conversion.
            Arrondi Arrodir = (Arrondi)_InfoImportation[OptionImportion.TypeArrondi].Donnee;
            LigneRec InfoLig = new LigneRec();
            string code = "", Clef = "", No_Collection = null;
            // May be rewritten through ref by RetourWhere in model-search mode. The rewritten
            // value becomes the size key and appears in messages.
            string codeTmp = Gencod(Ligne);//Les codes renvoyés sont convertis en code EAN
            var Reg_TabMagasin = _IExtracteur.InfoTables.ReturnObject("ref_magasin");
            var Reg_TabCollec = _IExtracteur.InfoTables.ReturnObject("ref_collection");
            DescriptionChamp codeMagasinDesc = Reg_TabMagasin.Champs.ReturnObject("code_magasin");
            DescriptionChamp codeCollecDesc = Reg_TabCollec.Champs.ReturnObject("code_collection");


            InfoChamp InfoMagasin = _InfoImportation[ChampDImportation.Magasin];
            if (InfoMagasin.Actif)
            {
                // When the MagasinRensaren option is false, the code goes through _CalculNo. If no
                // number comes back, the pending _Instructions are sent to the replicator and
                // cleared before the line is abandoned, so they are not left queued. The other
                // branch returns without that flush.
                if (_InfoImportation[OptionImportion.MagasinRensaren].TBool == TBool.False)
                {
                    code = ALaBonneTaille(InfoMagasin.Champ, codeMagasinDesc);
                    InfoLig.No_Magasin = _CalculNo(Source, code, _ErrMagasin, _RMagasin, ref _OpenMagasin, ref InfoLig.Magasin, "ref_magasin", "code_magasin", LoadPack.Translate("Le code magasin ({0}) n'est pas défini"), ref Clef);

                    if (InfoLig.No_Magasin == "")
                    {
                        _IExtracteur.SendToReplicateur(Source, _Instructions);
                        _Instructions.Clear();
                        return;
                    }
                }
                else
                {
                    InfoLig.No_Magasin = NoMagasin(Source, ALaBonneTaille(InfoMagasin.Champ, codeMagasinDesc));
                    if (InfoLig.No_Magasin == "") return;
                }
            }
            else
                InfoLig.No_Magasin = _No_Magasin;

            InfoChamp InfoTag = _InfoImportation[ChampDImportation.EnteteCde];
            if (InfoTag.Actif)
            {
                var Reg_EntCde = _IExtracteur.InfoTables.ReturnObject("entcde");
                var descTag = Reg_EntCde.Champs.ReturnObject("tag");
                // Tags are lower-cased and cut to the width of the tag column before use. They
                // take part in the group key, so tags that differ only in letter case fall into
                // the same group.
                InfoLig.TagCde = ALaBonneTaille(InfoTag.Champ.ToLower(), descTag);
            }

            InfoTag = _InfoImportation[ChampDImportation.EnteteMvt];
            if (InfoTag.Actif)
            {
                var Reg_EntMvt = _IExtracteur.InfoTables.ReturnObject("entmvt");
                var descTag = Reg_EntMvt.Champs.ReturnObject("tag");
                InfoLig.TagMvt = ALaBonneTaille(InfoTag.Champ.ToLower(), descTag);
            }

            string sql = "";
            // Model mode filters article rows of the store with RModele's clause. Code mode starts
            // from the code table and left-joins the store's article, so no_article can be null
            // when the store has no article for that model and size.
            if (_InfoImportation[OptionImportion.RechercheModele].TBool == TBool.True)
            {
                sql = string.Format(@"SELECT a.no_critmod, a.no_libtaille, a.no_article, m.no_groupe_taxe, a.pa_hc, a.pva, cm.pm " +
                        @" FROM article AS a " +
                        @" LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod)" +
                        @" LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele)" +
                        @" LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille)" +
                        @" LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1)" +
                        @" LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2)" +
                        @" LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3)" +
                        @" LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4)" +
                        @" WHERE a.no_magasin = '{0}' AND {1}", InfoLig.No_Magasin, _RModele.RetourWhere(Source, Cpt, Ligne, ref codeTmp));
            }
            else
            {
                sql = string.Format(@"SELECT cc.no_critmod, cc.no_libtaille, a.no_article, m.no_groupe_taxe, a.pa_hc, a.pva, cm.pm " +
                        @" FROM code AS c" +
                        @" LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code)" +
                        @" LEFT JOIN article AS a ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND a.no_magasin = '{0}')" +
                        @" LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod)" +
                        @" LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele)" +
                        @" WHERE c.code = '{1}' AND {2}", InfoLig.No_Magasin, codeTmp.Replace(@"\", @"\\").Replace("'", @"\'"), DalvaFen.ConditionCode.RetourWhereArticle("c"));
            }


            // The handler keeps only the last row read, so when the query returns several rows the
            // last one decides the model and size.
            SQLDirectReader readGencode = new SQLDirectReader(_IExtracteur.SqlConnection, sql);
            readGencode.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readGencode_DatasTraitment);
            readGencode.Execute(Source);

            // No row was found, so the line is reported and dropped. The message shows only the
            // part of the code before its first '-'.
            if (readGencode.ContextReturnData == null)
            {
                MessageErr(LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", codeTmp.Split('-')[0]));

            }
            else
            {
                // Indices follow the SELECT order: 0 model criterion, 1 size, 2 article, 3 tax
                // group, 4 pa_hc, 5 pva, 6 pm.
                InfoLig.No_CritMod = (string)readGencode.ContextReturnDatas[0];
                InfoLig.No_Groupe_Taxe = (string)readGencode.ContextReturnDatas[3];
                InfoLig.Pm = (bool)readGencode.ContextReturnDatas[6];

                InfoChamp ImportateurInfo = _InfoImportation[ChampDImportation.Collection];
                if (ImportateurInfo.Actif)
                {
                    // The collection code goes through the same _CalculNo resolution as the store,
                    // using the collection lookup query and error list.
                    InfoLig.No_Collection = _CalculNo(Source, ALaBonneTaille(ImportateurInfo.Champ, codeCollecDesc), _ErrCollection, _RCollection, ref _OpenCollection, ref InfoLig.Collection, "ref_collection", "code_collection", LoadPack.Translate("Le code collection ({0}) n'est pas défini"), ref No_Collection);
                }
                else
                    InfoLig.No_Collection = _No_Collection;

                ImportateurInfo = _InfoImportation[ChampDImportation.DateLiv];
                if (ImportateurInfo.Actif)
                {
                    try
                    {
                        // If the date cannot be parsed, an error is reported and DateLiv keeps
                        // DateTime.MinValue, so the line still joins a group under that date.
                        InfoLig.DateLiv = DeFormatDate(ImportateurInfo.Champ, OptionImportion.TypeDate);
                    }
                    catch
                    {
                        MessageErr(LoadPack.StringFormat("Erreur de format de date ({0})", ImportateurInfo.Champ));
                    }
                }
                else
                    InfoLig.DateLiv = _DateBon;

                // Lines that agree on store, collection, model, delivery date and both tags merge.
                // For example, two lines for sizes 38 and 40 of one model delivered the same day
                // give one LigneRec with two sizes. When the key exists, the freshly built InfoLig
                // is discarded, so the first line's raw store and collection codes stay.
                Clef = string.Format("'{0}-{1}-{2}-{3:d}-{4}-{5}", InfoLig.No_Magasin, InfoLig.No_Collection, InfoLig.No_CritMod, InfoLig.DateLiv, InfoLig.TagCde, InfoLig.TagMvt);
                if (!_DicLignes.ContainsKey(Clef))
                {
                    _DicLignes.Add(Clef, InfoLig);
                }
                else
                    InfoLig = _DicLignes[Clef];

                // First time this code appears in the group, so a new size is built with its
                // prices and quantity.
                if (!InfoLig.Tailles.ContainsKey(codeTmp))
                {
                    structureTaille InfoTaille = new structureTaille();
                    InfoTaille.No_Article = (string)readGencode.ContextReturnDatas[2];
                    InfoTaille.No_LibTaille = (string)readGencode.ContextReturnDatas[1];

                    // Purchase price precedence: an active PA column sets PCF and PA_Reel
                    // together. Otherwise a non-zero database pa_hc is used when the article
                    // exists. Otherwise an error is reported and the prices stay 0.
                    InfoChamp InfoPrix = _InfoImportation[ChampDImportation.PA];
                    if (InfoPrix.Actif)
                    {
                        InfoTaille.PCF = InfoPrix.ChampNumeric;
                        InfoTaille.PA_Reel = InfoPrix.ChampNumeric;
                        InfoTaille.PCFfile = InfoPrix.ChampNumeric;
                        InfoTaille.PA_Reelfile = InfoPrix.ChampNumeric;
                    }
                    else if (InfoTaille.No_Article != "")
                    {
                        if ((decimal)readGencode.ContextReturnDatas[4] != 0)
                        {
                            InfoTaille.PCF = (decimal)readGencode.ContextReturnDatas[4];
                            InfoTaille.PA_Reel = (decimal)readGencode.ContextReturnDatas[4];
                        }
                        // Once any size takes its price from the database, currency forcing is
                        // switched off in the field. It then stays off for later lines and for
                        // Enregistrement.
                        _ForcerMonnaies = false;
                    }
                    else
                    {
                        MessageErr(LoadPack.StringFormat("Il n'a pas de prix d'achat catalogue dans le magasin ([(MAG {1})]) pour le gencod({0})", codeTmp, InfoLig.No_Magasin));
                    }


                    // An active PA_Reel column overrides the PA_Reel just set from the PA column
                    // or the database.
                    InfoChamp InfoPrixReel = _InfoImportation[ChampDImportation.PA_Reel];
                    if (InfoPrixReel.Actif)
                    {
                        InfoTaille.PA_Reel = InfoPrixReel.ChampNumeric;
                        InfoTaille.PA_Reelfile = InfoPrixReel.ChampNumeric;
                    }
                    else if (InfoTaille.No_Article != "")
                    {
                        if ((decimal)readGencode.ContextReturnDatas[4] != 0)
                            InfoTaille.PA_Reel = (decimal)readGencode.ContextReturnDatas[4];
                        _ForcerMonnaies = false;
                    }
                    else
                    {
                        MessageErr(LoadPack.StringFormat("Il n'a pas de prix d'achat réel dans le magasin ([(MAG {1})]) pour le gencod({0})", codeTmp, InfoLig.No_Magasin));
                    }

                    // The sale price follows the same precedence: file column, then a non-zero
                    // database pva, then an error.
                    InfoChamp InfoPrixVente = _InfoImportation[ChampDImportation.PV];
                    if (InfoPrixVente.Actif)
                    {
                        InfoTaille.Pv = InfoPrixVente.ChampNumeric;
                        InfoTaille.Pvfile = InfoPrixVente.ChampNumeric;
                    }
                    else if (InfoTaille.No_Article != "")
                    {
                        if ((decimal)readGencode.ContextReturnDatas[5] != 0)
                            InfoTaille.Pv = (decimal)readGencode.ContextReturnDatas[5];
                        _ForcerMonnaies = false;
                    }
                    else
                    {
                        MessageErr(LoadPack.StringFormat("Il n'a pas de prix de vente dans le magasin ([(MAG {1})]) pour le gencod({0})", codeTmp, InfoLig.No_Magasin));
                    }



                    // Prices given in hundredths are divided by 100, so 1250 becomes 12.50. Only
                    // values read from the file are divided. The else-if ensures PA_Reel is
                    // divided once even when both purchase columns are active.
                    if ((TBool)_InfoImportation[OptionImportion.TypeDePrix].Donnee == TBool.True)
                    {
                        if (InfoPrix.Actif)
                        {
                            InfoTaille.PCF = InfoTaille.PCF / 100;
                            InfoTaille.PCFfile = InfoTaille.PCFfile / 100;
                            InfoTaille.PA_Reel = InfoTaille.PA_Reel / 100;
                            InfoTaille.PA_Reelfile = InfoTaille.PA_Reelfile / 100;
                        }
                        else if (InfoPrixReel.Actif)
                        {
                            InfoTaille.PA_Reel = InfoTaille.PA_Reel / 100;
                            InfoTaille.PA_Reelfile = InfoTaille.PA_Reelfile / 100;
                        }
                        if (InfoPrixVente.Actif)
                        {
                            InfoTaille.Pv = InfoTaille.Pv / 100;
                            InfoTaille.Pvfile = InfoTaille.Pvfile / 100;
                        }

                    }

                    // File prices are converted with the store's currency object against _Monnaies
                    // at TailleDecimal decimals. The sale price is also rounded with the
                    // configured mode. The *file copies keep the unconverted values.
                    if (_ForcerMonnaies)
                    {
                        LMonnaies mGeCatW = RetourMonnaiesMagasin(InfoLig.No_Magasin, Source);
                        if (InfoPrix.Actif)
                        {
                            InfoTaille.PCF = mGeCatW.ToConvert(InfoTaille.PCF, _Monnaies, _UserParams.Comportement.TailleDecimal);
                            InfoTaille.PA_Reel = mGeCatW.ToConvert(InfoTaille.PA_Reel, _Monnaies, _UserParams.Comportement.TailleDecimal);
                        }
                        else if (InfoPrixReel.Actif)
                            InfoTaille.PA_Reel = mGeCatW.ToConvert(InfoTaille.PA_Reel, _Monnaies, _UserParams.Comportement.TailleDecimal);
                        if (InfoPrixVente.Actif)
                            InfoTaille.Pv = Arrodir.Round(mGeCatW.ToConvert(InfoTaille.Pv, _Monnaies, _UserParams.Comportement.TailleDecimal), _UserParams.Comportement.TailleDecimal);
                    }

                    // Without an active quantity column Qte stays 0, so the size is not added and
                    // only an informational message is sent.
                    InfoChamp ImportateurQte = _InfoImportation[ChampDImportation.Qte];
                    if (ImportateurQte.Actif)
                    {
                        InfoTaille.Qte = ImportateurQte.ChampInt;
                    }
                    // Sizes with zero or negative quantity never enter the group.
                    if (InfoTaille.Qte > 0)
                        InfoLig.Tailles.Add(codeTmp, InfoTaille);
                    else
                        IExtracteur.Message(LoadPack.StringFormat("Il n'a pas de quantité pour le gencod ({0})", codeTmp));
                }
                else
                {
                    // A repeated code in the same group adds its quantity to the existing size and
                    // is also reported as an error.
                    ImportateurInfo = _InfoImportation[ChampDImportation.Qte];
                    if (ImportateurInfo.Actif)
                    {
                        InfoLig.Tailles[codeTmp].Qte += ImportateurInfo.ChampInt;
                    }
                    MessageErr(LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", codeTmp));
                }
            }
        }

        /// <summary>
        /// Resets the result first, so an empty result set leaves null, which Import treats as an
        /// unknown code. Each row overwrites the previous one. When the left-joined article is
        /// null, the article number stays empty, both prices stay 0 and pm stays false.
        /// </summary>
        private void readGencode_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Reader.ContextReturnData = null;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                string no_crit = SqlDataResult.DataReader.GetString(0);
                string no_libt = SqlDataResult.DataReader.GetString(1);
                string no_grp_taxe = SqlDataResult.DataReader.GetString(3);
                decimal No_Art_Pa_HC = 0, No_Art_PVA = 0;
                bool pm = false;
                string no_art = "";
                if (!SqlDataResult.DataReader.IsDBNull(2))
                {
                    no_art = SqlDataResult.DataReader.GetString(2);
                    No_Art_Pa_HC = SqlDataResult.DataReader.GetDecimal(4);
                    pm = SqlDataResult.DataReader.GetBoolean(6);
                    if (!SqlDataResult.DataReader.IsDBNull(5))
                        No_Art_PVA = SqlDataResult.DataReader.GetDecimal(5);
                }

                Reader.ContextReturnData = new object[] { no_crit, no_libt, no_art, no_grp_taxe, No_Art_Pa_HC, No_Art_PVA, pm };
            }
        }


        /// <summary>
        /// Must run before the first Import. It sets up the progress step, gives _DicLignes and
        /// _Taxes fresh dictionaries, and fetches the supplier of the referencing parameter.
        /// </summary>
        protected override void Init(ProgressTraitment Source)
        {
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des réceptions sur commandes"), LoadPack.Translate("Traitement du fichier"), false));
            Source.Stats.Invalidate();
            IExtracteur.Message(LoadPack.Translate("Traitement des réceptions sur commandes"));

            _DicLignes = new Dictionary<string, LigneRec>();
            _Taxes = new Dictionary<string, LTaxes>();

            _No_Fournisseur = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(@"SELECT no_fournisseur FROM param_referencier WHERE no_param_referencier = '{0}'", _No_Param_Referencier));
        }

        /// <summary>
        /// Any counted error cancels the continuation flag and nothing is written. Without errors,
        /// writing happens here only when the extractor is in graphical mode.
        /// </summary>
        protected override void Fin(ProgressTraitment Source)
        {
            //Contrôle des données avant écriture
            if (CptError != 0)
            {
                _ToBeContinue = false;
            }
            else
            {
                if (_IExtracteur.Graphique)
                    Enregistrement(Source);
            }
        }


        /// <summary>
        /// Works in two phases. The first turns each LigneRec into headers, movement lines and
        /// details in memory, spreading quantities over the model's order lines. The second writes
        /// each batch: headers first, then line groups one call at a time, then the final status
        /// update with the control file.
        /// </summary>
        public override void Enregistrement(ProgressTraitment Source)
        {
            int nbLig = 0;
            InfoChamp Magasin_Imp = _InfoImportation[ChampDImportation.Magasin];
            InfoChamp Collection_Imp = _InfoImportation[ChampDImportation.Collection];
            // entetes maps "store-collection-date-tags" to its header. bonsss maps
            // "collection-date-tags" to the headers of every store, written together as one batch.
            // ligBons holds each header's lines. liaisons groups lines per batch key, then per
            // model, collection, order line, date and order tag.
            Dictionary<string, REntMvt> entetes = new Dictionary<string, REntMvt>();
            Dictionary<string, List<REntMvt>> bonsss = new Dictionary<string, List<REntMvt>>();
            Dictionary<REntMvt, List<RLigMvt>> ligBons = new Dictionary<REntMvt, List<RLigMvt>>();
            Dictionary<string, Dictionary<string, List<RLigMvt>>> liaisons = new Dictionary<string, Dictionary<string, List<RLigMvt>>>();

            var Reg_EntMvt = _IExtracteur.InfoTables.ReturnObject("entmvt");
            var desLibelle = Reg_EntMvt.Champs.ReturnObject("libelle");
            var Reg_EntCde = _IExtracteur.InfoTables.ReturnObject("entcde");
            var descTag = Reg_EntCde.Champs.ReturnObject("tag");

            InfoChamp ImportateurPA = _InfoImportation[ChampDImportation.PA_Reel];


            string Clef = "";
            SQLDirectReader readCodeMagasin;
            LGroupe_Taxe Groupe_Taxe;
            REntMvt Entete = null;
            LMonnaies GMonnaieOrigin;
            SQLDirectReader readCodeCollection;
            string Key;
            List<REntMvt> ListEntetes;
            SQLDirectReader readCodeLiv;
            int idLiv;
            RLigMvt LigMvt;
            Dictionary<string, CdeArt> DicArtCde;
            SQLDirectReader readDetailCde;
            Dictionary<string, RDetMvt> DetailBon;
            CdeArt CdeArticle;
            string ClefTaille;
            RDetMvt DetMvt;
            RArticle GArticle;
            TPaMonnaies PaMonnaiesW;
            List<RLigMvt> ListLigneMvt;
            Dictionary<string, List<RLigMvt>> DicLiaisonCollec;
            List<RLigMvt> ListLiaison;
            REntMvts Bons;
            Instructions write;
            NoReturns returnNo;
            string no_Ent;
            SQLDirectReader readID;
            string no_interne;
            InstUpdateNoInterne instMaj;
            foreach (LigneRec InfoLig in _DicLignes.Values)
            {
                // Groups whose every code was dropped for lack of quantity have no sizes and are
                // skipped.
                if (InfoLig.Tailles.Count == 0)
                    continue;
                // The number is retried from the raw store code. A second failure leaves the whole
                // method before phase two, so nothing from this file is written.
                if (!_AModifier(InfoLig.No_Magasin) && Magasin_Imp.Actif)
                {
                    InfoLig.No_Magasin = NoMagasin(Source, InfoLig.Magasin.Replace(@"\", @"\\").Replace("'", @"\'"));
                    if (!_AModifier(InfoLig.No_Magasin))
                    {
                        MessageErr(LoadPack.StringFormat("Le code magasin ({0}) n'est pas défini, le fichier est ignoré", InfoLig.Magasin.ToUpper()));
                        return;
                    }
                }

                if (!_AModifier(InfoLig.No_Collection) && Collection_Imp.Actif)
                {

                    InfoLig.No_Collection = IExtracteur.DonneeMoiLeNoDe(Source, string.Format(_RCollection, InfoLig.Collection.Replace(@"\", @"\\").Replace("'", @"\'"), _No_Param_Referencier));
                    if (!_AModifier(InfoLig.No_Collection))
                    {
                        MessageErr(LoadPack.StringFormat("Le code collection ({0}) n'est pas défini, le fichier est ignoré", InfoLig.Collection.ToUpper()));
                        return;
                    }
                }

                //Calcule des taxes de la marque
                Clef = string.Format("{0}-{1}", InfoLig.No_Magasin, InfoLig.No_Groupe_Taxe);
                // Taxes are fetched for the voucher date _DateBon, not the delivery date, and
                // cached per store and tax group.
                if (!_Taxes.ContainsKey(Clef))
                {
                    readCodeMagasin = new SQLDirectReader(_IExtracteur.SqlConnection);
                    readCodeMagasin.RawTraitement += new SQLDirectReader.RawTraitementEventHandler(readTaxes_RawTraitement);
                    readCodeMagasin.Execute(Source, InfoLig.No_Groupe_Taxe, _DateBon.Date, InfoLig.No_Magasin);
                    Groupe_Taxe = (LGroupe_Taxe)readCodeMagasin.ContextReturnData;
                    _Taxes.Add(Clef, Groupe_Taxe.Taxes);
                }

                // The model is not in this key, so all models received for the same store,
                // collection, date and tags share one header.
                Clef = string.Format("{0}-{1}-{2:d}-{3}-{4}", InfoLig.No_Magasin, InfoLig.No_Collection, InfoLig.DateLiv, InfoLig.TagCde, InfoLig.TagMvt);
                Entete = null;
                if (!entetes.ContainsKey(Clef))
                {
                    Entete = new REntMvt();
                    // When real purchase prices come from the file, the coefficient on the header
                    // is 1 because PA needs no scaling.
                    if (!ImportateurPA.Actif)
                        Entete.Coef_Pa = _Coef_Pa;
                    else
                        Entete.Coef_Pa = 1;
                    Entete.Date_Ent = InfoLig.DateLiv;
                    Entete.Flag_Type = TypeMvt.Receptioncommande;
                    Entete.No_Collection = InfoLig.No_Collection;
                    Entete.No_Fournisseur = _No_Fournisseur;
                    Entete.No_Magasin = InfoLig.No_Magasin;
                    Entete.Frais = _Frais;
                    Entete.Libelle = ALaBonneTaille(LoadPack.StringFormat("Importation du fichier {0}", (new FileInfo(_FileName)).Name), desLibelle);
                    // Headers start with MAJ -1. The last write of their batch sets maj to 2.
                    Entete.MAJ = -1;
                    Entete.TagMvt = InfoLig.TagMvt;
                    // In double-currency mode the header records _Monnaies and a parity equal to 1
                    // unit converted from the store's currency.
                    if (_ForcerMonnaies)
                    {
                        Entete.No_Double_Monnaie = _Monnaies.No_Interne;
                        GMonnaieOrigin = RetourMonnaiesMagasin(Entete.No_Magasin, Source);
                        Entete.Multi = true;
                        Entete.Parite = GMonnaieOrigin.ToConvert(1, _Monnaies, _UserParams.Comportement.TailleDecimal);
                    }

                    Entete.TagCde = InfoLig.TagCde;
                    // An order tag links the header to an order. readCde_DatasTraitment prefers an
                    // order of the same store, otherwise takes the last one returned, and gives
                    // "%nil%" when none matches.
                    if (InfoLig.TagCde != "")
                    {
                        InfoLig.TagCde = ALaBonneTaille(InfoLig.TagCde, descTag);
                        readCodeCollection = new SQLDirectReader(_IExtracteur.SqlConnection, string.Format("SELECT no_entcde, no_magasin FROM entcde WHERE tag = '{0}'", InfoLig.TagCde.Replace(@"\", @"\\").Replace("'", @"\'")));
                        readCodeCollection.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readCde_DatasTraitment);
                        readCodeCollection.Execute(Source, new object[] { InfoLig.No_Magasin });
                        Entete.No_Entcde = (string)readCodeCollection.ContextReturnData;
                    }

                    entetes.Add(Clef, Entete);

                    // Headers of different stores that share collection, date and tags go into the
                    // same batch list.
                    Key = string.Format("{0}-{1:d}-{2}-{3}", InfoLig.No_Collection, InfoLig.DateLiv, InfoLig.TagCde, InfoLig.TagMvt);
                    if (!bonsss.ContainsKey(Key))
                    {
                        ListEntetes = new List<REntMvt>();
                        ListEntetes.Add(Entete);
                        bonsss.Add(Key, ListEntetes);
                    }
                    else
                        bonsss[Key].Add(Entete);
                }
                else
                {
                    Entete = entetes[Clef];
                }

                nbLig++;
                //Les lignes commandes correspondantes à l'entête
                List<string> lignesCdes;
                // Order lines of this model come sorted by delivery date. When there are none, or
                // the header has no order, a single "%nil%" entry gives one movement line with no
                // order link.
                if (Entete.No_Entcde != "%nil%")
                {
                    readCodeLiv = new SQLDirectReader(_IExtracteur.SqlConnection, string.Format(@"SELECT l.no_ligcde, l.date_liv" +
                                                                            @" FROM ligcde AS l WHERE l.no_entcde = '{0}' AND l.no_critmod = '{1}'" +
                                                                            @" ORDER BY l.date_liv", Entete.No_Entcde, InfoLig.No_CritMod));
                    readCodeLiv.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readligcde_DatasTraitment);
                    readCodeLiv.Execute(Source);
                    lignesCdes = (List<string>)readCodeLiv.ContextReturnData;
                }
                else
                    lignesCdes = new List<string>();
                if (lignesCdes.Count == 0) lignesCdes.Add("%nil%");

                // idLiv marks the last order line. Every earlier line receives per size at most
                // its order detail's open quantity, and the last receives whatever remains. For
                // example, receiving 10 against lines A (open 4) and B (open 3) gives A 4 and B 6.
                // A size with no detail on an earlier line gets 0 there.
                idLiv = 0;
                foreach (string NoLigCde in lignesCdes)
                {
                    idLiv++;
                    LigMvt = new RLigMvt();
                    LigMvt.PM = InfoLig.Pm;
                    LigMvt.No_Critmod = InfoLig.No_CritMod;
                    LigMvt.No_Ligcde = NoLigCde;
                    if (NoLigCde != "%nil%")
                    {
                        //On va mettre en mémoire les infos commandes pour savoir les quantités dejà distribuées
                        DicArtCde = null;
                        // Open quantity per size for this order line, computed in SQL, plus the
                        // detail number used to link each reception detail.
                        readDetailCde = new SQLDirectReader(_IExtracteur.SqlConnection, string.Format(@"SELECT d.qt_cde - d.qt_liv - d.qt_ann, a.no_libtaille, d.no_detcde" +
                                                                                " FROM detcde AS d LEFT JOIN article AS a ON(a.no_article = d.no_article) WHERE d.no_ligcde = '{0}'", NoLigCde));
                        readDetailCde.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readdetail_DatasTraitment);
                        readDetailCde.Execute(Source);
                        DicArtCde = (Dictionary<string, CdeArt>)readDetailCde.ContextReturnData;
                    }
                    else
                        DicArtCde = new Dictionary<string, CdeArt>();

                    // Clef was reused for other keys above, so the tax key is rebuilt before
                    // _Taxes is read further down.
                    Clef = string.Format("{0}-{1}", InfoLig.No_Magasin, InfoLig.No_Groupe_Taxe);//Le regroupement des taxes est déjà fait si l'import matricielle pour chaque collection
                    DetailBon = new Dictionary<string, RDetMvt>();
                    foreach (structureTaille Taille in InfoLig.Tailles.Values)
                    {
                        // Sizes already fully handed out to earlier order lines are skipped.
                        if (Taille.Qte <= 0) continue;
                        //Pour distribuer les quantités reçues par rapport aux livraisons de la commande non honorées des tailles correspondantes
                        CdeArticle = null;
                        if (DicArtCde.ContainsKey(Taille.No_LibTaille))
                            CdeArticle = DicArtCde[Taille.No_LibTaille];

                        // DetailBon is rebuilt for each order line, so this key repeats only when
                        // two codes of the group map to the same size. In that case the second
                        // code's quantity is added to the existing detail.
                        ClefTaille = string.Format("{0}-{1}-{2}-{3:d}-{4}-{5}-{6}", InfoLig.No_CritMod, InfoLig.No_Collection, NoLigCde, InfoLig.DateLiv, InfoLig.TagCde, Taille.No_LibTaille, InfoLig.TagMvt);
                        if (DetailBon.ContainsKey(ClefTaille))
                        {
                            if (idLiv == lignesCdes.Count)
                            {
                                DetailBon[ClefTaille].Qt_Liv += Taille.Qte;
                                Taille.Qte = 0;
                            }
                            else if (CdeArticle != null)
                            {
                                if (Taille.Qte > CdeArticle.Qte)
                                {
                                    DetailBon[ClefTaille].Qt_Liv += CdeArticle.Qte;
                                    Taille.Qte -= CdeArticle.Qte;
                                }
                                else
                                {
                                    DetailBon[ClefTaille].Qt_Liv += Taille.Qte;
                                    Taille.Qte = 0;
                                }
                            }
                        }
                        else
                        {
                            //On va créer les détails en calculant éventuellement le détail commande correspondant
                            DetMvt = new RDetMvt();
                            DetailBon.Add(ClefTaille, DetMvt);
                            //On va chercher l'article avec la combinaison modèle+taille
                            if (Taille.No_Article != "")
                            {
                                if (idLiv == lignesCdes.Count)
                                {
                                    DetMvt.Qt_Liv += Taille.Qte;
                                    Taille.Qte = 0;
                                }
                                else if (CdeArticle != null)
                                {
                                    if (Taille.Qte > CdeArticle.Qte)
                                    {
                                        DetMvt.Qt_Liv += CdeArticle.Qte;
                                        Taille.Qte -= CdeArticle.Qte;
                                    }
                                    else
                                    {
                                        DetMvt.Qt_Liv += Taille.Qte;
                                        Taille.Qte = 0;
                                    }
                                }
                                DetMvt.No_Article = Taille.No_Article;
                            }
                            else
                            {
                                GArticle = new RArticle();
                                GArticle.No_Critmod = InfoLig.No_CritMod;
                                GArticle.No_LibTaille = Taille.No_LibTaille;
                                GArticle.No_Magasin = InfoLig.No_Magasin;
                                if (ImportateurPA.Actif)
                                    GArticle.PA = Taille.PA_Reel;
                                else
                                    GArticle.PA = Taille.PCF * _Coef_Pa;
                                GArticle.PA_HC = Taille.PCF;
                                GArticle.PVA = Taille.Pv;
                                DetMvt.SetArticle(GArticle);
                                if (idLiv == lignesCdes.Count)
                                {
                                    DetMvt.Qt_Liv += Taille.Qte;
                                    Taille.Qte = 0;
                                }
                                else if (CdeArticle != null)
                                {
                                    if (Taille.Qte > CdeArticle.Qte)
                                    {
                                        DetMvt.Qt_Liv += CdeArticle.Qte;
                                        Taille.Qte -= CdeArticle.Qte;
                                    }
                                    else
                                    {
                                        DetMvt.Qt_Liv += Taille.Qte;
                                        Taille.Qte = 0;
                                    }
                                }
                            }

                            // The detail is linked to the order detail of its size whenever one
                            // exists, including on the last order line.
                            if (CdeArticle != null)
                                DetMvt.No_DetCde = CdeArticle.No_DetCde;

                            DetMvt.No_LibTaille = Taille.No_LibTaille;
                            // PA is the file's real price when that column is active, otherwise
                            // PCF times the coefficient. PA_HC and PV are taken unchanged.
                            if (ImportateurPA.Actif)
                                DetMvt.PA = Taille.PA_Reel;
                            else
                                DetMvt.PA = Taille.PCF * _Coef_Pa;
                            DetMvt.PA_HC = Taille.PCF;
                            DetMvt.PV = Taille.Pv;
                            // In double-currency mode the second-currency prices come from the
                            // unconverted *file values. The same PA rule applies to them, and a
                            // TPaMonnaies entry for _Monnaies is attached.
                            if (_ForcerMonnaies)
                            {
                                if (ImportateurPA.Actif)
                                    DetMvt.PA2 = Taille.PA_Reelfile;
                                else
                                    DetMvt.PA2 = Taille.PCFfile * _Coef_Pa;
                                DetMvt.PA_HC2 = Taille.PCFfile;
                                DetMvt.PV2 = Taille.Pvfile;
                                PaMonnaiesW = new TPaMonnaies();
                                PaMonnaiesW.No_Article = DetMvt.No_Article;
                                PaMonnaiesW.No_Monnaies = _Monnaies.No_Interne;
                                PaMonnaiesW.Pa_HC = DetMvt.PA_HC2;
                                PaMonnaiesW.PaModif = DetMvt.PA_HC2;
                                PaMonnaiesW.PA = DetMvt.PA2;
                                DetMvt.PaMonnaies = PaMonnaiesW;
                            }
                            DetMvt.SetTaxes(_Taxes[Clef]);
                            // Details that received nothing on this order line are built but not
                            // attached.
                            if (DetMvt.Qt_Liv > 0) LigMvt.DetMvts.Add(DetMvt);
                        }
                    }

                    // Movement lines without any detail are dropped and never reach ligBons or
                    // liaisons.
                    if (LigMvt.DetMvts.Count > 0)
                    {
                        if (!ligBons.ContainsKey(Entete))
                        {
                            ListLigneMvt = new List<RLigMvt>();
                            ListLigneMvt.Add(LigMvt);
                            ligBons.Add(Entete, ListLigneMvt);
                        }
                        else
                            ligBons[Entete].Add(LigMvt);

                        // This key has the same shape as the bonsss key, so phase two can find a
                        // batch's lines from its first header.
                        Clef = string.Format("{0}-{1:d}-{2}-{3}", InfoLig.No_Collection, InfoLig.DateLiv, InfoLig.TagCde, InfoLig.TagMvt);
                        DicLiaisonCollec = null;
                        if (!liaisons.ContainsKey(Clef))
                        {
                            DicLiaisonCollec = new Dictionary<string, List<RLigMvt>>();
                            liaisons.Add(Clef, DicLiaisonCollec);
                        }
                        else
                            DicLiaisonCollec = liaisons[Clef];

                        // Lines for the same model, collection, order line, date and order tag
                        // share one list and are written in the same call.
                        Key = string.Format("{0}-{1}-{2}-{3:d}-{4}", InfoLig.No_CritMod, InfoLig.No_Collection, NoLigCde, InfoLig.DateLiv, InfoLig.TagCde, InfoLig.TagMvt);
                        if (!DicLiaisonCollec.ContainsKey(Key))
                        {
                            ListLiaison = new List<RLigMvt>();
                            ListLiaison.Add(LigMvt);
                            DicLiaisonCollec.Add(Key, ListLiaison);
                        }
                        else
                            DicLiaisonCollec[Key].Add(LigMvt);
                    }
                }
            }
            // Phase two: the progress target is the number of groups handled above, and each
            // written movement line advances it.
            Source.Stats.ClearSteps();
            Source.Stats.AddStep(new ProgressStep(LoadPack.Translate("Importation des réceptions"), LoadPack.Translate("Ecriture dans la base"), true));
            Source.Stats.ChangeToStep(0, nbLig);
            Source.Stats.Invalidate();

            string Multi = "";
            Dictionary<string, string> DicMag_ID = null;
            // Each batch is written in one call first. The number of one new header then finds
            // every header sharing its entmulti value. Within a batch the headers differ only by
            // store, so the store alone maps back to each header's number.
            foreach (List<REntMvt> listBons in bonsss.Values)
            {
                Bons = new REntMvts();
                foreach (REntMvt Bon in listBons)
                {
                    Entete = Bon;
                    Bons.Add(Entete);
                }
                write = Bons.InstructionWrite();
                returnNo = _IExtracteur.SendToReplicateur(Source, write);
                no_Ent = returnNo.ReturnNo_Interne("entmvt");
                readID = new SQLDirectReader(_IExtracteur.SqlConnection, string.Format(@"SELECT DISTINCT e.no_magasin, e.no_entmvt, e.entmulti, e.code_ent, e.no_collection FROM entmvt AS e" +
                                                                                    @" WHERE e.entmulti IN(SELECT entmulti FROM entmvt WHERE no_entmvt = '{0}')", no_Ent));
                readID.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readent_DatasTraitment);
                readID.Execute(Source);
                DicMag_ID = (Dictionary<string, string>)readID.ContextReturnDatas[0];
                Multi = (string)readID.ContextReturnDatas[1];

                foreach (REntMvt Bon in listBons)
                {
                    Entete = Bon;
                    no_interne = DicMag_ID[Entete.No_Magasin];
                    Entete.SetNoInterne(no_interne);
                    Entete.Entmulti = Multi;
                    // Lines get their header's new number, which RetClassWrite uses below to put
                    // each line back under its header.
                    foreach (RLigMvt ligmvt in ligBons[Entete])
                    {
                        ligmvt.No_Entmvt = no_interne;
                    }
                }
                Bons.ForceNew();

                // Bons[0] gives the batch key whose line groups are written next.
                Clef = string.Format("{0}-{1:d}-{2}-{3}", Bons[0].No_Collection, Bons[0].Date_Ent, Bons[0].TagCde, Bons[0].TagMvt);
                // Each line group is attached to its headers, written in one call, and then
                // cleared from the headers so the next write carries only the next group.
                foreach (List<RLigMvt> LigneMvts in liaisons[Clef].Values)
                {
                    foreach (RLigMvt ligmvt in LigneMvts)
                    {
                        LigMvt = ligmvt;
                        Entete = Bons.RetClassWrite(LigMvt.No_Entmvt);
                        Entete.LigMvts.Add(LigMvt);
                        Source.Stats.CurrentNbMade++;
                    }

                    write = Bons.InstructionWrite();
                    returnNo = _IExtracteur.SendToReplicateur(Source, write);
                    foreach (object elt in Bons)
                    {
                        Entete = (REntMvt)elt;
                        Entete.LigMvts.Clear();
                    }
                    Bons.ForceNew();
                }
                // Final write of the batch: maj is set to 2 on every header, and the control file
                // instruction is added to the same call.
                write = new Instructions();
                foreach (object elt in Bons)
                {
                    Entete = (REntMvt)elt;
                    instMaj = new InstUpdateNoInterne("entmvt", new Field[] { new Field("maj", 2) }, Entete.No_Interne);
                    write.Add(instMaj);
                }
                write.Add(AddControlFile());
                returnNo = _IExtracteur.SendToReplicateur(Source, write);
            }
        }

        /// <summary>
        /// Builds a map from size to open quantity and order detail. Two details of the same order
        /// line with the same size would make Add throw.
        /// </summary>
        private void readdetail_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<string, CdeArt> Art = new Dictionary<string, CdeArt>();

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                CdeArt NewArt = new CdeArt();
                NewArt.Qte = SqlDataResult.DataReader.GetInt32(0);
                NewArt.No_LibTaille = SqlDataResult.DataReader.GetString(1);
                NewArt.No_DetCde = SqlDataResult.DataReader.GetString(2);
                Art.Add(NewArt.No_LibTaille, NewArt);
            }
            Reader.ContextReturnData = Art;
        }

        /// <summary>
        /// Returns the order line numbers in query order, which is ascending delivery date, so the
        /// latest line is the one that takes the remainder.
        /// </summary>
        private void readligcde_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            List<string> Art = new List<string>();

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                Art.Add(SqlDataResult.DataReader.GetString(0));
            }
            Reader.ContextReturnData = Art;
        }

        /// <summary>
        /// The store comes from the object array passed to Execute. The scan stops at the first
        /// order of that store. Otherwise the last row read wins, and with no rows the result is
        /// "%nil%".
        /// </summary>
        private void readCde_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            string No_Magasin = (string)Reader.ContextDatas[0];
            string NoCde = "%nil%";
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                NoCde = SqlDataResult.DataReader.GetString(0);
                if (No_Magasin == SqlDataResult.DataReader.GetString(1))
                    break;
            }
            Reader.ContextReturnData = NoCde;

        }

        /// <summary>
        /// Builds the tax group from the values passed to Execute, in this order: tax group,
        /// voucher date, store.
        /// </summary>
        private void readTaxes_RawTraitement(SQLDirectReader Reader)
        {
            Reader.ContextReturnData = LGroupe_Taxe.CreateOnGroupe_Taxe((string)Reader.ContextDatas[0], (DateTime)Reader.ContextDatas[1], (string)Reader.ContextDatas[2], Reader);
        }

        /// <summary>
        /// Maps each store to its new no_entmvt and keeps the entmulti shared by the batch. It
        /// reports every created voucher with its formatted code and collection. A store appearing
        /// twice would make Add throw.
        /// </summary>
        private void readent_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<string, string> Id = new Dictionary<string, string>();
            string Out_Entmulti = "";
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                Out_Entmulti = SqlDataResult.DataReader.GetString(2);
                Id.Add(SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetString(1));
                IExtracteur.Message(LoadPack.StringFormat("Création du bon de réception sur commande N° {0} de la collection [(COL {1})]", ProcedureFormatage.PCode(_UserParams, SqlDataResult.DataReader.GetInt64(3)), SqlDataResult.DataReader.GetString(4)));
            }
            Reader.ContextReturnData = new object[] { Id, Out_Entmulti };
        }
    }
}
