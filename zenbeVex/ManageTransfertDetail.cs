/*
 * Holds one size-level detail of a stock transfer line and applies quantity edits and stock checks
 * to it, then builds the TDetTra row to save. Quantities live in Qt_T, Qt_A and Qt_D, and the
 * transfer type of the parent transfer decides which of them QteATransferer is computed from.
 * MiseAJour caps the quantity by a stock dictionary that is shared with the other details and
 * drawn down by each one. Enregistrer then fills in purchase and sale prices for the receiving
 * store when needed, converting them between the two stores' currencies, and returns the row.
 */
using System;
using System.Collections.Generic;
using GestionBase.ClassWrite;
using DalvaFen;
using static RepGestionBase.Replication.InstArticle;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.API;

namespace zenbeVex
{
    /// <summary>
    /// Wraps one Detail and reaches the owning line through _LigneParente to get the transfer type,
    /// options, stores and coefficient.
    /// </summary>
    public class ManageTransfertDetail
    {
        /// <summary>
        /// Plain data holder copied to and from TDetTra; an empty No_DetTra marks a detail that is
        /// not yet in the database.
        /// </summary>
        public class Detail : AutoObject
        {
            public string No_LigTra = "";
            public string No_DetTra = "";
            public string No_LibTaille = "";
            
            public string No_ArticleC = "";
            public string No_ArticleD = "";

            /// <summary>
            /// Working quantities; every edit method below changes these and never the Ref_ copies.
            /// </summary>
            public int Qt_T = 0;
            public int Qt_A = 0;
            public int Qt_D = 0;

            public decimal PAC = 0;
            public decimal PVC = 0;
            public decimal PAD = 0;
            public decimal PVD = 0;

            /// <summary>
            /// Quantities as they were loaded by CreateDetail, or 0 for a detail built from
            /// articles; CreateDetTra writes them before ForceNew.
            /// </summary>
            public int Ref_Qt_T = 0;
            public int Ref_Qt_A = 0;
            public int Ref_Qt_D = 0;

            public decimal TaxeC1 = 0;
            public decimal TaxeC2 = 0;
            public decimal TaxeD1 = 0;
            public decimal PCF = 0;
            public decimal TaxeD2 = 0;

            /// <summary>
            /// When TaxeE is set, CreateDetTra takes taxes from TaxeE and TaxeR and ignores the
            /// four tax figures above.
            /// </summary>
            [NonClone]
            public LTaxes TaxeE = null;
            [NonClone]
            public LTaxes TaxeR = null;

            [NonClone]
            public RArticle Article = null;

            /// <summary>
            /// Emitting-store article, set only by the article-based constructor; CreateDetail
            /// leaves it null, so Enregistrer skips currency conversion for loaded details.
            /// </summary>
            public InfosArticle ArticleE = null;

            /// <summary>
            /// Copies a stored row and seeds the Ref_Qt_ fields with the same quantities; PCF,
            /// Article, the taxes and ArticleE are left unset.
            /// </summary>
            public static Detail CreateDetail(TDetTra DetTra)
            {
                return new Detail
                {
                    No_LigTra = DetTra.No_LigTra,
                    No_DetTra = DetTra.No_Interne,

                    No_LibTaille = DetTra.No_LibTaille,

                    No_ArticleC = DetTra.No_ArticleC,
                    No_ArticleD = DetTra.No_ArticleD,

                    Qt_T = DetTra.Qt_T,
                    Qt_A = DetTra.Qt_A,
                    Qt_D = DetTra.Qt_D,

                    PAC = DetTra.PAC,
                    PVC = DetTra.PVC,
                    PAD = DetTra.PAD,
                    PVD = DetTra.PVD,

                    Ref_Qt_T = DetTra.Qt_T,
                    Ref_Qt_A = DetTra.Qt_A,
                    Ref_Qt_D = DetTra.Qt_D,

                    TaxeC1 = DetTra.TaxeC1,
                    TaxeC2 = DetTra.TaxeC2,
                    TaxeD1 = DetTra.TaxeD1,
                    TaxeD2 = DetTra.TaxeD2
                };
            }

            /// <summary>
            /// Rebuilds a TDetTra: PaModif takes PAC and QteModif takes Ref_Qt_T, and the
            /// quantities are set twice around ForceNew, first the Ref_ values and then the current
            /// ones.
            /// </summary>
            public TDetTra CreateDetTra()
            {
                TDetTra currDet = new TDetTra();
                currDet.No_LigTra = No_LigTra;
                currDet.SetNoInterne(No_DetTra);

                currDet.No_LibTaille = No_LibTaille;

                currDet.No_ArticleC = No_ArticleC;
                currDet.No_ArticleD = No_ArticleD;

                currDet.PAC = PAC;
                currDet.PVC = PVC;
                currDet.PAD = PAD;
                currDet.PVD = PVD;

                currDet.PaModif = PAC;

                currDet.Qt_T = Ref_Qt_T;
                currDet.Qt_A = Ref_Qt_A;
                currDet.Qt_D = Ref_Qt_D;

                currDet.QteModif = Ref_Qt_T;

                // Article is only present on details created from articles, so loaded details keep
                // their stored article references.
                if (Article != null)
                    currDet.SetArticle(Article);

                if (TaxeE != null)
                    currDet.SetTaxes(TaxeE, TaxeR);
                else
                {
                    currDet.TaxeC1 = TaxeC1;
                    currDet.TaxeC2 = TaxeC2;
                    currDet.TaxeD1 = TaxeD1;
                    currDet.TaxeD2 = TaxeD2;
                }

                // ForceNew sits between the two quantity assignments: at that call the row holds
                // the loaded quantities, and the edited ones are written afterwards.
                currDet.ForceNew();

                currDet.Qt_T = Qt_T;
                currDet.Qt_A = Qt_A;
                currDet.Qt_D = Qt_D;

                return currDet;
            }
        }

        /// <summary>
        /// The owning line, shared with clones of this detail.
        /// </summary>
        private readonly ManageTransfertLigne _LigneParente;

        /// <summary>
        /// Read from the current user's settings at construction; only AffectPrice uses it, as a
        /// fallback currency for GuessPrice.
        /// </summary>
        private string _MonnaieDefaut = "";

        private Detail _Detail = null;

        public string NoLibTaille
        {
            get { return _Detail.No_LibTaille; }
        }

        public string NoArticleR
        {
            get { return _Detail.No_ArticleC; }
        }

        /// <summary>
        /// Direct transfers count Qt_T minus Qt_A, while requests and orders count Qt_D minus Qt_A;
        /// for example Qt_D 10 and Qt_A 3 give 7. Any other type throws.
        /// </summary>
        public int QteATransferer
        {
            get
            {

                switch (_LigneParente.TransfertParent.TypeTransfert)
                {
                    case OpTra.TransfertDirect:
                        return _Detail.Qt_T - _Detail.Qt_A;
                    case OpTra.DemandeTransfert:
                    case OpTra.CommandeTransfert:
                        return _Detail.Qt_D - _Detail.Qt_A;
                    default:
                        throw new NotSupportedException();
                }
            }
        }

        public int QteOriginaleDemandee
        {
            get { return _Detail.Qt_D; }
        }

        public int QteEnAnnulation
        {
            get { return _Detail.Qt_A; }
        }

        /// <summary>
        /// Set by MiseAJour to the quantity that could not be transferred, and carried over by
        /// Clone.
        /// </summary>
        private int _QteNonTransfereeApresMiseAJour = 0;
        public int QteNonTransfereeApresMiseAJour
        {
            get { return _QteNonTransfereeApresMiseAJour; }
        }

        /// <summary>
        /// Both constructors end up here, so the default currency is read every time an instance is
        /// made.
        /// </summary>
        internal ManageTransfertDetail(ManageTransfertLigne ligneParente, Detail detTra)
        {
            _LigneParente = ligneParente;
            _Detail = detTra;

            _MonnaieDefaut = Parametre.CurrentUser.Params.Comportement.MonnaieDefaut;
        }

        /// <summary>
        /// Builds a new detail from an emitting article E and a receiving article R; No_DetTra and
        /// No_ArticleC stay empty, which later sends Enregistrer to AffectPrice.
        /// </summary>
        internal ManageTransfertDetail(ManageTransfertLigne ligneParente, InfosArticle articleE, InfosArticle articleR, bool Sens)
            : this(ligneParente, new Detail())
        {
            _Detail.No_ArticleD = articleE.No_Article;

            _Detail.No_LigTra = _LigneParente.NoLigneTransfert;

            _Detail.Article = articleR.ToRArticle();

            _Detail.No_LibTaille = articleE.Taille.No_Interne;

            // Default prices; PAC may be replaced just below, depending on the store-pair options.
            _Detail.PAC = articleR.PA;
            _Detail.PAD = articleE.PA;

            // Options are looked up for the emitting and receiving store pair.
            RepGestionBase.Utilitaire.OptionTra.InfoOptionTra OptionCochée = ligneParente._TransfertParent._OptionTra.ReturnInfo(articleE.Magasin.NoMagasin, articleR.Magasin.NoMagasin);

            // Catalogue mode only changes PAC when Sens is true; PAMP is used only together with
            // UseChgPrix, and with neither flag PAC keeps articleR.PA. Example: PA 20 and CoefPA
            // 1.1 give PAC 22.
            if (OptionCochée.UseCatalogue)
            {
                if (Sens)
                {
                    _Detail.PAC = articleE.PAHC * _LigneParente.TransfertParent.CoefPA;
                }
            }
            else if (OptionCochée.UsePAMP && OptionCochée.UseChgPrix)
            {
                _Detail.PAC = articleE.Pamp * _LigneParente.TransfertParent.CoefPA;
            }
            else if (OptionCochée.UseChgPrix)
            {
                _Detail.PAC = articleE.PA * _LigneParente.TransfertParent.CoefPA;
            }

            _Detail.PVC = articleR.PV;
            _Detail.PVD = articleE.PV;

            _Detail.TaxeE = articleE.Taxes;
            _Detail.TaxeR = articleR.Taxes;

            _Detail.ArticleE = articleE;
        }

        /// <summary>
        /// Sets an absolute quantity; for direct transfers Qt_D follows Qt_T.
        /// </summary>
        internal void ModifierQteATransferer(int qte)
        {
            switch (_LigneParente.TransfertParent.TypeTransfert)
            {
                case OpTra.TransfertDirect:
                    _Detail.Qt_T = qte;
                    _Detail.Qt_D = _Detail.Qt_T;
                    break;
                case OpTra.DemandeTransfert:
                case OpTra.CommandeTransfert:
                    // On an existing line with ModificationAvecAnnulation, a reduction keeps Qt_D
                    // and records the gap in Qt_A; for example Qt_D 10 and qte 6 give Qt_A 4, so
                    // QteATransferer is 6. A larger qte, or any other case, rewrites Qt_D and
                    // clears Qt_A.
                    if (_LigneParente.Exists && _LigneParente.TransfertParent.ModificationAvecAnnulation && qte <= _Detail.Qt_D)
                    {
                        _Detail.Qt_A = _Detail.Qt_D - qte;
                    }
                    else
                    {
                        _Detail.Qt_D = qte;
                        _Detail.Qt_A = 0;
                    }
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Adds a signed delta to the quantity to transfer.
        /// </summary>
        internal void ModifierQteATransfererRelatif(int qte)
        {
            switch (_LigneParente.TransfertParent.TypeTransfert)
            {
                case OpTra.TransfertDirect:
                    _Detail.Qt_T += qte;
                    _Detail.Qt_D = _Detail.Qt_T;
                    break;
                case OpTra.DemandeTransfert:
                case OpTra.CommandeTransfert:
                    // The delta first gives back quantity held in Qt_A. Example: with Qt_D 10 and
                    // Qt_A 4, +2 leaves Qt_A 2, so 8 is transferred. With +7 the else branch runs,
                    // Qt_D becomes 10+7-4=13 and Qt_A becomes 0, which is the previous 6 plus 7.
                    if (_LigneParente.Exists && _LigneParente.TransfertParent.ModificationAvecAnnulation && qte <= _Detail.Qt_A)
                    {
                        _Detail.Qt_A -= qte;
                    }
                    else
                    {
                        _Detail.Qt_D += qte - _Detail.Qt_A;
                        _Detail.Qt_A = 0;
                    }
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Cancels the whole quantity of this detail.
        /// </summary>
        internal void ModifierQteAnnuleTransferer()
        {
            switch (_LigneParente.TransfertParent.TypeTransfert)
            {
                case OpTra.TransfertDirect:
                    _Detail.Qt_T = 0;
                    _Detail.Qt_A = _Detail.Qt_D;
                    break;
                case OpTra.DemandeTransfert:
                case OpTra.CommandeTransfert:
                    // With cancellation tracking, Qt_A takes everything in Qt_D that Qt_T does not
                    // cover, so QteATransferer falls to Qt_T; without it, both Qt_D and Qt_A are
                    // zeroed.
                    if (_LigneParente.Exists && _LigneParente.TransfertParent.ModificationAvecAnnulation)
                    {
                        _Detail.Qt_A = _Detail.Qt_D - _Detail.Qt_T;
                    }
                    else
                    {
                        _Detail.Qt_D = 0;
                        _Detail.Qt_A = 0;
                    }
                    break;
                default:
                    throw new NotSupportedException();
            }
        }

        /// <summary>
        /// Clearing Qt_A brings QteATransferer back to the full Qt_D, or to Qt_T for direct
        /// transfers.
        /// </summary>
        internal void RestaurerQteATransferer()
        {
            _Detail.Qt_A = 0;
        }

        /// <summary>
        /// The Detail is copied through its own Clone, while the parent line stays shared with the
        /// original.
        /// </summary>
        public ManageTransfertDetail Clone()
        {
            return new ManageTransfertDetail(_LigneParente, (Detail)_Detail.Clone())
            {
                _QteNonTransfereeApresMiseAJour = _QteNonTransfereeApresMiseAJour,
            };
        }

        public override string ToString()
        {
            return string.Format("Taille : {0}, Qté à transférer : {1}",
                _Detail.No_LibTaille, QteATransferer);
        }

        /// <summary>
        /// Fits the quantity to the remaining stock of article No_ArticleD. The dictionary must
        /// hold that key, otherwise its indexer throws.
        /// </summary>
        internal void MiseAJour(Dictionary<string, int> stocks, MiseAJourArgs args)
        {
            int qteNonTraite;

            // The store-pair options decide whether negative stock may be forced.
            RepGestionBase.Utilitaire.OptionTra.InfoOptionTra OptionCochée = _LigneParente._TransfertParent._OptionTra.ReturnInfo(_LigneParente.MagE.NoMagasin, _LigneParente.MagR.NoMagasin);

            // The full quantity goes through when the stock covers it, or when ForceNegTra is set
            // and neither reliquat requests nor supplier orders are to be generated.
            if (QteATransferer <= stocks[_Detail.No_ArticleD] ||
                ((args.Options & (OptionsMiseAJour.GenererDemandeTransfertAvecReliquats | OptionsMiseAJour.GenererCommandesFournisseur)) == 0
                && OptionCochée.ForceNegTra))
            {
                _Detail.Qt_T = QteATransferer;
                // QteATransferer is read again after Qt_T changes; the result is clamped at zero.
                qteNonTraite = _Detail.Qt_D - QteATransferer;
                if (qteNonTraite < 0) qteNonTraite = 0;
            }
            else
            {
                // Partial case: only the available stock is transferred and the rest is added to
                // Qt_A. Example: a request with Qt_D 10, Qt_A 0 and stock 6 ends with Qt_T 6, Qt_A
                // 4 and 4 not handled.
                if (stocks[_Detail.No_ArticleD] >= 0)
                {
                    // QteATransferer must be read before Qt_A is raised, because for requests it
                    // depends on Qt_A.
                    qteNonTraite = QteATransferer - stocks[_Detail.No_ArticleD];
                    _Detail.Qt_T = stocks[_Detail.No_ArticleD];
                    _Detail.Qt_A += qteNonTraite;
                }
                else
                {
                    // With negative stock nothing is transferred, and Qt_A is overwritten with the
                    // whole pending quantity rather than added to.
                    _Detail.Qt_T = 0;
                    qteNonTraite = QteATransferer;
                    _Detail.Qt_A = qteNonTraite;
                }
            }

            // Drawing down the shared stock makes later details of the same article see only what
            // is left; in the forced case it can go below zero.
            stocks[_Detail.No_ArticleD] -= _Detail.Qt_T;

            _QteNonTransfereeApresMiseAJour = qteNonTraite;
        }

        /// <summary>
        /// Returns null for a new detail with nothing to transfer; otherwise it settles the prices
        /// and returns a fresh TDetTra.
        /// </summary>
        public TDetTra Enregistrer(ProgressTraitment saveTraitment, ISqlConnectionsPool sqlPool, RepGestionBase.Utilitaire.LogWriter logWriter, int Round)
        {
            if (_Detail.No_DetTra != "" || QteATransferer != 0) // si _Detail.No_DetTra != "", alors ce détail de transfert existe déjà dans la base de données.
            {                                                   // sinon, c'est un nouveau détail. Pour éviter de créer des lignes avec 0 qté, on compare QteATransferer
                // Pour un nouveau détail ou qui respecte les critères de prise en charge des prix.
                if (_Detail.No_DetTra == "" && _Detail.No_ArticleC == "")
                {
                    // Sens is true when the receiving store has a depot and the emitting store is
                    // that depot.
                    AffectPrice(saveTraitment, sqlPool, logWriter, Round, _LigneParente.MagR.Depot != null && _LigneParente.MagE.NoMagasin == _LigneParente.MagR.Depot.NoMagasin);
                }
                else
                {
                    // Existing details, and new ones that already have No_ArticleC, only get their
                    // prices converted when the two stores use different currencies and the
                    // emitting article is known.
                    if ((_LigneParente.MagE.Monnaie.NoMonnaie != _LigneParente.MagR.Monnaie.NoMonnaie) &&
                        (_Detail.ArticleE != null))
                    {
                        RepGestionBase.Utilitaire.OptionTra.InfoOptionTra OptionCochée = _LigneParente._TransfertParent._OptionTra.ReturnInfo(_LigneParente.MagE.NoMagasin, _LigneParente.MagR.NoMagasin);
                        // Same gate as in AffectPrice: price change without catalogue, or
                        // catalogue when the emitter is the receiver's depot.
                        if ((OptionCochée.UseChgPrix && !OptionCochée.UseCatalogue)
                            || (OptionCochée.UseCatalogue
                                && _LigneParente.MagR.Depot != null
                                && _LigneParente.MagE.NoMagasin == _LigneParente.MagR.Depot.NoMagasin))
                        {
                            InfosReaders.InfosMonnaie monnaieE = _LigneParente.MagE.Monnaie;
                            InfosReaders.InfosMonnaie monnaieR = _LigneParente.MagR.Monnaie;

                            // Parite is built with the emitter's rate first, so Monnaie1ToMonnaie2
                            // is applied to emitter-side prices.
                            Parite parite = RecuperationParite(saveTraitment, sqlPool, monnaieE.NoMonnaie, monnaieR.NoMonnaie);

                            decimal PAC = _Detail.PAC;
                            if (OptionCochée.UseCatalogue)
                                PAC = parite.Monnaie1ToMonnaie2(_Detail.ArticleE.PAHC * _LigneParente.TransfertParent.CoefPA, Round);
                            else if (OptionCochée.UsePAMP)
                                PAC = parite.Monnaie1ToMonnaie2(_Detail.ArticleE.Pamp * _LigneParente.TransfertParent.CoefPA, Round);
                            else
                                PAC = parite.Monnaie1ToMonnaie2(_Detail.PAD * _LigneParente.TransfertParent.CoefPA, Round);
                            // PVC is always converted from PVD, whatever the purchase-price
                            // source.
                            _Detail.PAC = PAC;
                            _Detail.PVC = parite.Monnaie1ToMonnaie2(_Detail.PVD, Round);
                        }
                    }
                }

                return _Detail.CreateDetTra();
            }
            // New details with a zero quantity produce no row.
            return null;
        }

        /// <summary>
        /// Doubles single quotes so the value can sit inside a quoted SQL literal; null is returned
        /// as null.
        /// </summary>
        private static string EchapperSQL(string valeur)
        {
            return valeur == null ? null : valeur.Replace("'", "''");
        }

        /// <summary>
        /// Runs two queries, one for each currency's rate in force today, and combines the two rate
        /// and flag pairs into a Parite, emitter first.
        /// </summary>
        private Parite RecuperationParite(ProgressTraitment saveTraitment, ISqlConnectionsPool sqlPool, string no_monnaieE, string no_monnaieR)
        {
            string parite_query =
                string.Format("SELECT p.parite, p.flag FROM parites AS p WHERE p.no_monnaies = '{0}' AND date_debut <= '{1}' AND date_fin >= '{1}'",
                    EchapperSQL(no_monnaieE),
                    StringSQL.FormatSQLDate(DateTime.Now));
            // Execute fills ContextReturnData through getParite_DatasTraitment.
            SQLDirectReader parite_a =
            new SQLDirectReader(sqlPool, parite_query);
            parite_a.DatasTraitment += getParite_DatasTraitment;
            parite_a.Execute(saveTraitment);
            object[] paE = (object[])parite_a.ContextReturnData;

            // Same query as above, but for the receiving currency; a new reader is created for it.
            parite_query =
                string.Format("SELECT p.parite, p.flag FROM parites AS p WHERE p.no_monnaies = '{0}' AND date_debut <= '{1}' AND date_fin >= '{1}'",
                    EchapperSQL(no_monnaieR),
                    StringSQL.FormatSQLDate(DateTime.Now));
            parite_a =
                new SQLDirectReader(sqlPool, parite_query);
            parite_a.DatasTraitment += getParite_DatasTraitment;
            parite_a.Execute(saveTraitment);
            object[] paR = (object[])parite_a.ContextReturnData;

            // The casts match the boxed decimal and int that the handler stores.
            return new Parite((decimal)paE[0], (int)paE[1], (decimal)paR[0], (int)paR[1]);
        }

        /// <summary>
        /// Keeps the last row read and checks for cancellation on each row; when no row matches it
        /// still returns 0 and 0.
        /// </summary>
        private void getParite_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            decimal parite = 0;
            int flag = 0;

            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                parite = SqlDataResult.DataReader.GetDecimal(0);
                flag = SqlDataResult.DataReader.GetInt32(1);
            }

            Reader.ContextReturnData = new object[] { parite, flag };
        }

        /// <summary>
        /// Reads the size label, used only in log messages, and returns an empty string when there
        /// is no row.
        /// </summary>
        private string RecuperationLibTaille(ProgressTraitment saveTraitment, ISqlConnectionsPool sqlPool, string no_libTaille)
        {
            string libTaille_query =
                string.Format("SELECT libelle FROM libtaille WHERE no_libtaille = '{0}' ",
                    EchapperSQL(no_libTaille));
            SQLDirectReader libTaille_a =
            new SQLDirectReader(sqlPool, libTaille_query);
            libTaille_a.DatasTraitment += SQLDirectReader.ReadScalarDataTraitment;
            // Cleared before Execute so that a query returning nothing leaves null, which is then
            // mapped to "".
            libTaille_a.ContextReturnData = null;
            libTaille_a.Execute(saveTraitment);
            string libTaille = (string)libTaille_a.ContextReturnData;

            if (libTaille != null)
                return libTaille;

            return "";
        }

        /// <summary>
        /// Sets prices for a new detail and logs where they came from. It relies on Article and
        /// ArticleE, which only the article-based constructor sets.
        /// </summary>
        private void AffectPrice(ProgressTraitment saveTraitment, ISqlConnectionsPool sqlPool, RepGestionBase.Utilitaire.LogWriter logWriter, int Round, bool Sens)
        {
            // Both stores are reloaded from the database by number rather than taken from the
            // line's MagE and MagR.
            InfosReaders.InfosMagasin magE = InfosReaders.InfosMagasin.CreateFromNo(saveTraitment, sqlPool, _LigneParente.NoMagasinE);
            InfosReaders.InfosMagasin magR = InfosReaders.InfosMagasin.CreateFromNo(saveTraitment, sqlPool, _LigneParente.NoMagasinR);

            InfosReaders.InfosMonnaie monnaieE = magE.Monnaie;
            InfosReaders.InfosMonnaie monnaieR = magR.Monnaie;

            Parite parite = RecuperationParite(saveTraitment, sqlPool, monnaieE.NoMonnaie, monnaieR.NoMonnaie);

            string currTaille = RecuperationLibTaille(saveTraitment, sqlPool, _Detail.No_LibTaille);

            RepGestionBase.Utilitaire.OptionTra.InfoOptionTra OptionCochée = _LigneParente._TransfertParent._OptionTra.ReturnInfo(_LigneParente.MagE.NoMagasin, _LigneParente.MagR.NoMagasin);

            // Copy from the emitting article: price change without catalogue, or catalogue in the
            // depot direction (Sens). Otherwise the price is looked up from a similar article.
            if ((OptionCochée.UseChgPrix && !OptionCochée.UseCatalogue)
                || (OptionCochée.UseCatalogue
                    && Sens))
            {
                // Same currency: Article.PA is the chosen source times CoefPA, with the source
                // being catalogue PAHC, Pamp or PAD in that order of precedence. Example: PAD 20
                // and CoefPA 1.25 give 25. Sale prices copy PVD.
                if (monnaieE.NoMonnaie == monnaieR.NoMonnaie)
                {
                    if (OptionCochée.UseCatalogue)
                    {
                        _Detail.Article.PA = _Detail.ArticleE.PAHC * _LigneParente.TransfertParent.CoefPA;
                        _Detail.Article.PA_HC = _Detail.ArticleE.PAHC;
                        _Detail.Article.PVA = _Detail.PVD;
                        _Detail.PVC = _Detail.Article.PVA;
                    }
                    else if (OptionCochée.UsePAMP)
                    {
                        _Detail.Article.PA = _Detail.ArticleE.Pamp * _LigneParente.TransfertParent.CoefPA;
                        _Detail.Article.PA_HC = _Detail.ArticleE.PAHC;
                        _Detail.Article.PVA = _Detail.PVD;
                        _Detail.PVC = _Detail.PVD;
                    }
                    else
                    {
                        _Detail.Article.PA = _Detail.PAD * _LigneParente.TransfertParent.CoefPA;
                        _Detail.Article.PA_HC = _Detail.ArticleE.PAHC;
                        _Detail.Article.PVA = _Detail.PVD;
                        _Detail.PVC = _Detail.PVD;
                    }
                    // PAC is kept in line with the article's purchase price.
                    _Detail.PAC = _Detail.Article.PA;
                }
                else
                {
                    // Different currencies: the same choices apply, but each price is passed
                    // through the rate, rounded with Round.
                    if (OptionCochée.UseCatalogue)
                    {
                        _Detail.Article.PA = parite.Monnaie1ToMonnaie2(_Detail.ArticleE.PAHC * _LigneParente.TransfertParent.CoefPA, Round);
                        _Detail.Article.PA_HC = parite.Monnaie1ToMonnaie2(_Detail.ArticleE.PAHC, Round);
                        _Detail.PVC = parite.Monnaie1ToMonnaie2(_Detail.PVD, Round);
                        _Detail.Article.PVA = _Detail.PVC;
                    }
                    else if (OptionCochée.UsePAMP)
                    {
                        _Detail.Article.PA = parite.Monnaie1ToMonnaie2(_Detail.ArticleE.Pamp * _LigneParente.TransfertParent.CoefPA, Round);
                        _Detail.Article.PA_HC = parite.Monnaie1ToMonnaie2(_Detail.ArticleE.PAHC, Round);
                        _Detail.Article.PVA = parite.Monnaie1ToMonnaie2(_Detail.PVD, Round);
                        _Detail.PVC = _Detail.Article.PVA;
                    }
                    else
                    {
                        _Detail.Article.PA = parite.Monnaie1ToMonnaie2(_Detail.PAD * _LigneParente.TransfertParent.CoefPA, Round);
                        _Detail.Article.PA_HC = parite.Monnaie1ToMonnaie2(_Detail.ArticleE.PAHC, Round);
                        _Detail.Article.PVA = parite.Monnaie1ToMonnaie2(_Detail.PVD, Round);
                        _Detail.PVC = _Detail.Article.PVA;
                    }
                    _Detail.PAC = _Detail.Article.PA;
                }

                // Logged as information because the price comes straight from the emitting
                // article.
                logWriter.Add(string.Format("Le prix d'achat de l'article de taille {0} dans le magasin «{1}» a été affecté depuis l'article émetteur.", currTaille, magR.Libelle), RepGestionBase.Utilitaire.Typeligne.Information);
            }
            else
            {
                // GuessPrice searches by model, criterion, receiving store, size and currency, and
                // falls back on the default currency.
                GuessPrice gp = new GuessPrice();

                // When a price is found, PA, PCF and PVA from GuessPrice feed both the article and
                // the detail, and the result is logged as a warning.
                if (gp.FindPrice(saveTraitment, sqlPool, _LigneParente.Pm, _LigneParente.NoCritmod, magR.NoMagasin, _Detail.No_LibTaille, magR.Monnaie.NoMonnaie, _MonnaieDefaut, Round))
                {
                    _Detail.Article.PA = gp.PA;
                    _Detail.Article.PA_HC = gp.PCF;
                    _Detail.Article.PVA = gp.PVA;
                    _Detail.PAC = _Detail.Article.PA;
                    _Detail.PVC = gp.PVA;

                    logWriter.Add(string.Format("Le prix d'achat de l'article de taille {0} dans le magasin «{1}» a été affecté depuis un article similaire. Il se peut que le prix ne soit pas le bon.", currTaille, magR.Libelle), RepGestionBase.Utilitaire.Typeligne.Warning);
                }
                else
                {
                    // When nothing is found, the prices set by the constructor are left unchanged
                    // and an error is logged.
                    logWriter.Add(string.Format("Aucun prix n'a pu être trouvé pour l'article de taille {0} dans le magasin «{1}»", currTaille, magR.Libelle), RepGestionBase.Utilitaire.Typeligne.Erreur);
                }
            }
        }
    }
}
