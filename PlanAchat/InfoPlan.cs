/*
 * Shows the purchase-plan summary for one plan and can recompute that plan's figures. The table
 * has six rows: purchase rights, remaining rights, order backlog, received plus transferred, and a
 * percentage row after each of the last two. Each row gives an amount, a quantity and an average
 * price, with an optional per-size histogram beside the table. All instances share static state:
 * the plan header last read, the filter values last used, and one result list. LecturePlan starts
 * a background Traitment whose procedure reads the header and the detplan sums under _Mutex; its
 * completion handler stores the results and raises a static event that every registered control
 * handles by taking the shared list. CalculPlan is a separate background job that aggregates
 * movements, transfers and order backlogs, sends detplan updates in blocks to the replicator, and
 * then calls ResetLecture so the displays read the plan again.
 */
using System;
using System.Collections.Generic;
using System.Text;
using MelnoBex;
using RepGestionBase;
using System.Data.Common;
using RepGestionBase.Replication;
using RepClient;
using Listes;
using DesignProgress;
using RepGestionSQL;
using System.Windows.Forms;
using VReport.Graphs.TypeDonnees;
using VReport.Graphs;
using ExtractionWindow;
using DalvaFen;
using LoadResources;
using System.Data;
using TemplateObjet;
using Filters.Extractor;
using logger;
using Parametre;
using LienSGBDM;
using VReport;
using Filters;
using DalvaFen.Constantes;
using NetworkLayer.Comm;
using GraphStat;

namespace PlanAchat
{
    /// <summary>
    /// Every live instance shows the same shared result, so reading the plan once refreshes all
    /// open windows through the static _EvAffectation event.
    /// </summary>
    public class InfoPlan : VUserControl
    {
        /// <summary>
        /// Plan number that every refresh path (ResetLecture, the EvChangeDefaut handler, UpdateIU)
        /// passes to LecturePlan; it is set from outside this class.
        /// </summary>
        public static String PlanAchatDefaut = "";
        /// <summary>
        /// Plan whose header was last read; TraitmentProc compares the requested plan with it to
        /// decide whether to read the header again, and emptying it forces that read or marks the
        /// plan as unusable.
        /// </summary>
        private static String _No_EntPlan = "";
        /// <summary>
        /// Detail-level flags read from entplan.niveaudetail; its Taille flag decides whether the
        /// size graph panel is shown and whether sizes are read.
        /// </summary>
        private static ElementDeSaisie _NiveauDetail = 0;
        /// <summary>
        /// Entry-level flags read from entplan.niveausaisie; _CalNiveauSql turns them into the
        /// WHERE and GROUP BY clauses on detplan.
        /// </summary>
        private static ElementDeSaisie _NiveauSaisie = 0;
        /// <summary>
        /// Update state read from the header; readEnt_DatasTraitment keeps the plan only when it
        /// equals OpMaj.TraiteCorrectement.
        /// </summary>
        private static OpMaj _Maj = 0;
        /// <summary>
        /// First day of the plan's collection, from collection.date_debut.
        /// </summary>
        private static DateTime _DateDebut = DateTime.MinValue;
        /// <summary>
        /// Last day of the plan's collection: the day before the next collection starts.
        /// </summary>
        private static DateTime _DateFin = DateTime.MinValue;
        /// <summary>
        /// After a header read this holds the collection filter that was requested, not the plan's
        /// own collection, so the refresh paths pass the same filter again.
        /// </summary>
        private static String _No_Collection = "";
        /// <summary>
        /// Result of the last _CalNiveauSql call on the entry level: true when one of its axes had
        /// an empty value.
        /// </summary>
        private static Boolean _PasDePlan = true;
        /// <summary>
        /// Serialises the reading procedure and ResetLecture, because both read and rewrite the
        /// static fields of this class.
        /// </summary>
        private static readonly object _Mutex = new object();

        /// <summary>
        /// The filter values below are the ones behind the current _Items; if any of them differs
        /// from a new request, the detail queries run again.
        /// </summary>
        private static String _No_Magasin = "";
        private static String _No_Marque = "";
        private static String _No_Sous_Famille = "";
        private static String _No_Categorie1 = "";
        private static String _No_Categorie2 = "";
        private static String _No_Categorie3 = "";
        private static String _No_Categorie4 = "";
        private static String _No_Niveau1 = "";
        private static String _No_Niveau2 = "";
        private static String _No_Niveau3 = "";
        private static String _No_Niveau4 = "";
        /// <summary>
        /// Date filter last requested, stored by readEnt_DatasTraitment; DateTime.MinValue means no
        /// date check.
        /// </summary>
        private static DateTime _Date = DateTime.MinValue;
        /// <summary>
        /// Latest modification time reported for the entplan and detplan caches; it only ever moves
        /// forward.
        /// </summary>
        public static DateTime DateDernierModif = DateTime.MinValue;

        /// <summary>
        /// Instances registered in their constructor and removed when their form closes;
        /// ResetLecture uses the first one that is not disposed to find a form.
        /// </summary>
        private static List<InfoPlan> _ListeControlInfo = new List<InfoPlan>();

        /// <summary>
        /// One shared item collection; the same instance is assigned to every control's list, so it
        /// must not be changed in place for a single window.
        /// </summary>
        private static BListViewItemCollection _Items = null;
        /// <summary>
        /// Size figures keyed by libtaille.ordre, or null when sizes do not apply; it is passed to
        /// the controls along with _Items.
        /// </summary>
        public static Dictionary<Int32, DonneesPlan> _DicTaille = null;
        /// <summary>
        /// Four columns: label, purchase amount, quantity and average purchase price, filled by
        /// readdetail_DatasTraitment.
        /// </summary>
        private BListView bListDonnee;
        private BColumnHeader bStat;
        private BColumnHeader bPa;
        private BColumnHeader bQte;
        private BColumnHeader bPaMoy;
        private BStyle bStyle1;
        private BStyle bStyle2;
        private BStyle bStyle3;
        private BStyle bStyle4;
        private BStyle bStyle5;
        private VSplitContainer vSplitContainer1;
        /// <summary>
        /// Histogram of backlog and received quantities per size, placed in the splitter's second
        /// panel.
        /// </summary>
        private Statistique statGraph1;
        private FrontEndFilterComponent frontPlan;

        /// <summary>
        /// Every registered control subscribes to this; lectureDetail_TraitmentComplete raises it
        /// with the shared items and size dictionary.
        /// </summary>
        private static event EventHandler<ItemsEventArgs> _EvAffectation;
        /// <summary>
        /// Raised by OnEvChangeDefaut; each subscribed control then starts its own read of
        /// PlanAchatDefaut.
        /// </summary>
        private static event EventHandler EvChangeDefaut;

        public InfoPlan()
        {
            InitializeComponent();
            // In the designer the control is not hooked to the static events or the list, so no
            // reads start.
            if (!Params.DesignMode)
            {
                _EvAffectation += new EventHandler<ItemsEventArgs>(InfoPlan__EvAffectation);
                EvChangeDefaut += new EventHandler(InfoPlan_EvChangeDefaut);
                // The list is locked wherever it is read or changed, because ResetLecture can be
                // reached from CalculPlan's job procedure.
                lock (_ListeControlInfo)
                    _ListeControlInfo.Add(this);
            }
        }

        /// <summary>
        /// Empties _No_EntPlan so the next read reloads the header and detail, then starts a single
        /// LecturePlan with the stored filters. Lock order here is _Mutex then _ListeControlInfo.
        /// </summary>
        public static void ResetLecture()
        {
            lock (_Mutex)
            {
                _No_EntPlan = "";
                lock (_ListeControlInfo)
                foreach (InfoPlan itemControl in _ListeControlInfo)
                {
                    // A disposed control has no usable form, so it is skipped.
                    if (!itemControl.IsDisposed)
                    {
                        // The form of the first live control only hosts the background job; the
                        // result reaches every control through _EvAffectation.
                        InfoPlan.LecturePlan(itemControl.FindForm(), InfoPlan.PlanAchatDefaut, _No_Collection, _Date, _No_Magasin, _No_Marque
                            , _No_Sous_Famille, _No_Categorie1, _No_Categorie2, _No_Categorie3, _No_Categorie4
                            , _No_Niveau1, _No_Niveau2, _No_Niveau3, _No_Niveau4);
                        // One read is enough, because every control is served by the shared event.
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// Each subscribed control calls LecturePlan, so with N open controls N reads are started;
        /// after the first one the others find unchanged filters and return no new data.
        /// </summary>
        public static void OnEvChangeDefaut()
        {
            if (EvChangeDefaut != null)
                EvChangeDefaut(null, EventArgs.Empty);
        }

        /// <summary>
        /// Reads the default plan again with the filters last stored, for example after
        /// PlanAchatDefaut has changed.
        /// </summary>
        private void InfoPlan_EvChangeDefaut(object sender, EventArgs e)
        {
            InfoPlan.LecturePlan(base.FindForm(), InfoPlan.PlanAchatDefaut, _No_Collection, _Date, _No_Magasin, _No_Marque, _No_Sous_Famille
                , _No_Categorie1, _No_Categorie2, _No_Categorie3, _No_Categorie4
                , _No_Niveau1, _No_Niveau2, _No_Niveau3, _No_Niveau4);
        }


        /// <summary>
        /// Refreshes the display only outside design mode and only when the replicator link state
        /// has the Authentificated flag set.
        /// </summary>
        public override void UpdateIU(UserConfort UserConfort)
        {
            if (Params.DesignMode) return;
            base.UpdateIU(UserConfort);
            // Bitwise test: the refresh happens whenever the Authentificated bit is set, whatever
            // other bits are also set.
            if ((LienSGBDM.SGBDM.Replicateur.LinkState & RepClient.Constantes.RepLinkStatus.Authentificated) > 0)
                InfoPlan.LecturePlan(base.FindForm(), InfoPlan.PlanAchatDefaut, _No_Collection, _Date, _No_Magasin, _No_Marque, _No_Sous_Famille
                , _No_Categorie1, _No_Categorie2, _No_Categorie3, _No_Categorie4
                , _No_Niveau1, _No_Niveau2, _No_Niveau3, _No_Niveau4);
        }

        /// <summary>
        /// Handles the shared result: a control already showing this same collection instance skips
        /// the work, so raising the event again with unchanged items does not redraw anything.
        /// </summary>
        void InfoPlan__EvAffectation(object sender, ItemsEventArgs e)
        {
            // Instances whose form never closed are still subscribed after disposal; this stops
            // them from touching disposed children.
            if (IsDisposed) return;
            if (!object.ReferenceEquals(bListDonnee.Items, e.Items))
            {
                bListDonnee.Items = e.Items;
                bListDonnee.Invalidate();
                // The graph panel opens only when the detail level includes sizes; otherwise it is
                // collapsed.
                if ((_NiveauDetail & ElementDeSaisie.Taille) == ElementDeSaisie.Taille)
                {
                    vSplitContainer1.Panel2Collapsed = false;
                    // Null means sizes were not read for this request, so the graph is cleared
                    // instead of filled.
                    if (e.DicTaille != null)
                    {
                        // BeginGraph and EndGraph bracket the rebuild in try/finally, so EndGraph
                        // runs even when adding a series throws.
                        statGraph1.BeginGraph();
                        try
                        {
                            statGraph1.Stat.Clear();

                            // Two histogram series with one point per size label: order backlog
                            // (QteRestCde) and received plus transferred (StockEncours).
                            Serie serieReliquat = new Serie(LoadPack.Translate("Reliquat de commandes"), "n", TypeGraphSerie.Histogramme);
                            Serie serieRecu = new Serie(LoadPack.Translate("Reçus + Transférés réalisés"), "n", TypeGraphSerie.Histogramme);
                            foreach (Int32 ordre in e.DicTaille.Keys)
                            {
                                DonneesPlan donnees = e.DicTaille[ordre];

                                // A size with an empty label gets no point; its quantities are not
                                // drawn.
                                if (donnees.Taille.Length > 0)
                                {
                                    serieReliquat.Add(donnees.Taille.ToUpper(), donnees.QteRestCde);
                                    serieRecu.Add(donnees.Taille.ToUpper(), donnees.StockEncours);
                                }
                            }

                            // Both series go under the same quantity label so they share one axis.
                            statGraph1.Stat.Add(LoadPack.Translate("Quantité"), serieReliquat);
                            statGraph1.Stat.Add(LoadPack.Translate("Quantité"), serieRecu);
                        }
                        finally
                        {
                            statGraph1.EndGraph();
                        }
                    }
                    else
                    {
                        // Clearing keeps a graph from an earlier plan from staying on screen.
                        statGraph1.BeginGraph();
                        try
                        {
                            statGraph1.Stat.Clear();
                        }
                        finally
                        {
                            statGraph1.EndGraph();
                        }
                    }
                }
                else
                    vSplitContainer1.Panel2Collapsed = true;
            }
        }

        /// <summary>
        /// Builds the six-row, four-column skeleton with only the translated labels set.
        /// readdetail_DatasTraitment writes into rows 0 to 5 by index, so the row order here must
        /// not change.
        /// </summary>
        private static void _FormeListe(out BListViewItemCollection items)
        {
            items = new BListViewItemCollection();
            BListViewItem item = new BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("Droits aux achats");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            // The rights row uses appearance 4, the remaining row 1 and the two percentage rows 3;
            // the other rows keep the default.
            item.data[0].Apparence = 4;
            item.data[1].Apparence = 4;
            item.data[2].Apparence = 4;
            item.data[3].Apparence = 4;
            items.Add(item);

            item = new BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("Reste des droits aux achats");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            item.data[0].Apparence = 1;
            item.data[1].Apparence = 1;
            item.data[2].Apparence = 1;
            item.data[3].Apparence = 1;
            items.Add(item);

            item = new BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("Reliquat de commandes");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            items.Add(item);

            item = new BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("% Reliquats de commandes");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            item.data[0].Apparence = 3;
            item.data[1].Apparence = 3;
            item.data[2].Apparence = 3;
            item.data[3].Apparence = 3;
            items.Add(item);

            item = new BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("Reçus + Transférés réalisés");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            items.Add(item);

            item = new BListViewItem(4);
            item.data[0].donnee = LoadPack.Translate("% Reçus + Transférés réalisés");
            item.data[1].donnee = "";
            item.data[2].donnee = "";
            item.data[3].donnee = "";
            item.data[0].Apparence = 3;
            item.data[1].Apparence = 3;
            item.data[2].Apparence = 3;
            item.data[3].Apparence = 3;
            items.Add(item);

        }

        /// <summary>
        /// Starts a background read and returns at once. The argument order must match the
        /// ContextDatas indexes 0 to 13 read in lectureDetail_TraitmentProc.
        /// </summary>
        public static void LecturePlan(Form Form, String No_EntPlan, String No_Collection, DateTime Date, String No_Magasin, String No_Marque, String No_Sous_Famille
            , String No_Categorie1, String No_Categorie2, String No_Categorie3, String No_Categorie4
            , String No_Niveau1, String No_Niveau2, String No_Niveau3, String No_Niveau4)
        {
            Traitment traitment = new Traitment();
            traitment.TraitmentProc += new Traitment.TraitmentEventHandler(lectureDetail_TraitmentProc);
            traitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(lectureDetail_TraitmentComplete);
            traitment.BeginExecute(Form, No_EntPlan, No_Collection, Date, No_Magasin, No_Marque, No_Sous_Famille
            , No_Categorie1, No_Categorie2, No_Categorie3, No_Categorie4
            , No_Niveau1, No_Niveau2, No_Niveau3, No_Niveau4);
        }

        /// <summary>
        /// Runs when the read job finishes. On error it does nothing and leaves ExceptionHandled as
        /// it was. With no return data (filters unchanged) the previous _Items are kept, or a blank
        /// skeleton is built when there are none yet.
        /// </summary>
        private static void lectureDetail_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                if (Source.ContextReturnData != null)
                {
                    // Indexes follow the array built in the procedure: 0 items, 1 size dictionary,
                    // 2 cache modification time.
                    _Items = (BListViewItemCollection)Source.ContextReturnDatas[0];
                    _DicTaille = (Dictionary<Int32, DonneesPlan>)Source.ContextReturnDatas[1];
                    if (Source.ContextReturnDatas[2] != null)
                    {
                        DateTime dateModif = (DateTime)Source.ContextReturnDatas[2];
                        // DateDernierModif only moves forward: a later stamp replaces it, and an
                        // older one, such as from a read that started earlier and finished late,
                        // is ignored.
                        if (DateDernierModif < dateModif)
                        {                                                        
                            DateDernierModif = dateModif;
                        }
                    }
                }
                else
                {
                    // Only the very first completion without data builds a skeleton, so the
                    // controls show labels instead of an empty list.
                    if (_Items == null)
                    {
                        _FormeListe(out _Items);
                        _DicTaille = null;
                    }
                }
                // Raised even when nothing was read; the ReferenceEquals check in the handler
                // makes that a no-op for controls that already show the list.
                if (_EvAffectation != null)
                    _EvAffectation(Source, new ItemsEventArgs(_Items, _DicTaille));
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal, e.g. O'B becomes
        /// O''B. Null passes through unchanged.
        /// </summary>
        private static String _EchapSql(String Valeur)
        {
            return Valeur == null ? null : Valeur.Replace("'", "''");
        }

        /// <summary>
        /// Job procedure: gets the cache time stamps, reads the header when the plan changed, then
        /// reads rights, detail sums and sizes when the plan or any filter changed. All of it runs
        /// under _Mutex.
        /// </summary>
        private static void lectureDetail_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            lock (_Mutex)
            {
                // Stays DateTime.MinValue when there is no replicator or its answer carries fewer
                // than three strings.
                DateTime MajEntPlan = DateTime.MinValue;
                RepStream repstream = LienSGBDM.SGBDM.Replicateur;
                if (repstream != null)
                {
                    // Asks the replicator about the cached tables entplan and detplan; strings 1
                    // and 2 are their times and the later one is kept. For example, if detplan is
                    // newer than entplan, the detplan time is used.
                    RepMessage repMessageMajEntPlan = repstream.Send(Source, TALDABEXPacket.BuildQuery("querycache", "entplan, detplan"));
                    if (repMessageMajEntPlan.StringDatas.Length > 2)
                    {
                        MajEntPlan = StringSQL.FromSQLDateTime(repMessageMajEntPlan.StringDatas[1]);
                        DateTime MajDetPlan = StringSQL.FromSQLDateTime(repMessageMajEntPlan.StringDatas[2]);
                        if (MajDetPlan > MajEntPlan)
                            MajEntPlan = MajDetPlan;
                    }
                }

                // Unpacks the context in the exact order LecturePlan passed it.
                String No_EntPlan = (String)Source.ContextDatas[0];
                String No_Collection = (String)Source.ContextDatas[1];
                DateTime Date = (DateTime)Source.ContextDatas[2];
                String No_Magasin = (String)Source.ContextDatas[3];
                String No_Marque = (String)Source.ContextDatas[4];
                String No_Sous_Famille = (String)Source.ContextDatas[5];
                String No_Categorie1 = (String)Source.ContextDatas[6];
                String No_Categorie2 = (String)Source.ContextDatas[7];
                String No_Categorie3 = (String)Source.ContextDatas[8];
                String No_Categorie4 = (String)Source.ContextDatas[9];
                String No_Niveau1 = (String)Source.ContextDatas[10];
                String No_Niveau2 = (String)Source.ContextDatas[11];
                String No_Niveau3 = (String)Source.ContextDatas[12];
                String No_Niveau4 = (String)Source.ContextDatas[13];
                // The job can be cancelled between steps; CancelCheck is called again before each
                // costly stage.
                Source.CancelCheck();

                // An empty request clears the stored plan, so the comparison below sees no change
                // and the blank branch is taken.
                if (No_EntPlan == "")
                    _No_EntPlan = "";
                Boolean newreference = false;
                // A different plan needs its header read again; readEnt_DatasTraitment may then
                // empty _No_EntPlan if the plan fails its checks, which sends the flow to the
                // blank branch.
                if (No_EntPlan != _No_EntPlan)
                {
                    newreference = true;
                    _No_EntPlan = No_EntPlan;
                    //Lecture de l'entete
                    String ljf = String.Format("SELECT e.niveaudetail, e.niveausaisie, e.maj, e.no_collection, c.date_debut, (SELECT MIN(c1.date_debut) FROM collection AS c1 WHERE c1.date_debut > c.date_debut) FROM entplan AS e LEFT JOIN collection AS c ON(e.no_collection = c.no_collection) WHERE e.no_entplan = '{0}'", _EchapSql(No_EntPlan));
                    // The requested collection and date go in as context so the header reader can
                    // check them against the plan.
                    SQLDirectReader readEnt = new SQLDirectReader(SGBDM.ListeConnexions, ljf);
                    readEnt.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readEnt_DatasTraitment);
                    readEnt.Execute(Source, No_Collection, Date);
                    Source.CancelCheck();
                }

                // No plan, or an invalid one: the levels are reset and a blank skeleton is
                // returned with an empty size dictionary, which clears the graph when sizes apply.
                if (_No_EntPlan == "")
                {
                    _FormeListe(out _Items);
                    _NiveauDetail = 0;
                    _NiveauSaisie = 0;
                    _PasDePlan = true;
                    Source.ContextReturnData = new Object[] { _Items, new Dictionary<Int32, DonneesPlan>(), MajEntPlan };
                }
                else
                // (a shared list emptied by the closing of the window that showed it is read again)
                if ((newreference) || _Items == null || _Items.Count == 0
                  || _No_Magasin != No_Magasin || _No_Marque != No_Marque || _No_Niveau1 != No_Niveau1 || _No_Niveau2 != No_Niveau2 || _No_Niveau3 != No_Niveau3 || _No_Niveau4 != No_Niveau4
                    || _No_Categorie1 != No_Categorie1 || _No_Categorie2 != No_Categorie2 || _No_Categorie3 != No_Categorie3 || _No_Categorie4 != No_Categorie4
                  || _No_Sous_Famille != No_Sous_Famille)
                {
                    //Traitement des saisies
                    String strWhereSaisie = "";
                    // Reached when the plan changed, the shared list is missing or empty, or any
                    // filter differs; otherwise no return data is set and the completion handler
                    // reuses _Items.
                    String strGroupSaisie = "";
                    // Builds the WHERE clause from the plan number and each entry-level axis that
                    // has a value; the grouping columns come back as a comma-separated list.
                    _PasDePlan = _CalNiveauSql(_NiveauSaisie, out strWhereSaisie, out strGroupSaisie, No_Magasin, No_Marque, No_Sous_Famille
                            , No_Categorie1, No_Categorie2, No_Categorie3, No_Categorie4
                            , No_Niveau1, No_Niveau2, No_Niveau3, No_Niveau4);
                    String strField = "";
                    // When there are grouping columns they are also selected, e.g. group "X" gives
                    // the field list ", X" and the clause " GROUP BY X", so each group row carries
                    // its key.
                    if (strGroupSaisie.Length > 0)
                    {
                        strField = ", " + strGroupSaisie;
                        strGroupSaisie = " GROUP BY " + strGroupSaisie;
                    }

                    // MAX of the entered quantity and amount per group; readsaisie_DatasTraitment
                    // keeps only the first row.
                    String sqlSaisie = String.Format("SELECT MAX(dp.qtesai) AS qtesai, MAX(dp.pasai) AS pasai {1} FROM detplan AS dp WHERE {0}{2}", strWhereSaisie, strField, strGroupSaisie);

                    //Traitement des niveaux
                    String strWhereDetail = "";
                    String strGroupDetail = "";
                    // Detail sums use the same level and filters as the rights, so the
                    // subtractions in readdetail_DatasTraitment compare like with like.
                    _CalNiveauSql(_NiveauSaisie, out strWhereDetail, out strGroupDetail, No_Magasin, No_Marque, No_Sous_Famille
                            , No_Categorie1, No_Categorie2, No_Categorie3, No_Categorie4
                            , No_Niveau1, No_Niveau2, No_Niveau3, No_Niveau4);
                    if (strGroupDetail.Length > 0)
                        strGroupDetail = " GROUP BY " + strGroupDetail;

                    String sqlDetail = String.Format("SELECT SUM(dp.qteencours), SUM(dp.paencours), SUM(dp.qterestcde), SUM(dp.parestcde) FROM detplan AS dp WHERE {0}{1}"
                                                        , strWhereDetail, strGroupDetail);

                    // Size sums are grouped by libtaille.ordre so they can be matched to the size
                    // grid read from the subfamily.
                    String sqlTaille = String.Format("SELECT SUM(dp.qteencours), SUM(dp.paencours), SUM(dp.qterestcde), SUM(dp.parestcde) , lt.ordre FROM detplan AS dp LEFT JOIN libtaille AS lt ON(lt.no_libtaille = dp.no_libtaille)"
                                                      + "WHERE {0} GROUP BY lt.ordre ORDER BY lt.ordre", strWhereDetail);

                    //On forme la liste d'affichage
                    BListViewItemCollection items;
                    // A new collection for each read, so every control sees a different instance
                    // and takes it in the event handler.
                    _FormeListe(out items);

                    Source.CancelCheck();

                    //On lance les lectures 
                    Int32 Saisi_Qte = 0;
                    // Rights stay at zero when the rights query returns no row.
                    Decimal Saisi_PA = 0;
                    SQLDirectReader readersaisie = new SQLDirectReader(SGBDM.ListeConnexions, sqlSaisie);
                    readersaisie.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readsaisie_DatasTraitment);
                    readersaisie.Execute(Source);
                    if (readersaisie.ContextReturnData != null)
                    {
                        Saisi_Qte = (Int32)readersaisie.ContextReturnDatas[0];
                        Saisi_PA = (Decimal)readersaisie.ContextReturnDatas[1];
                    }

                    Source.CancelCheck();
                    SQLDirectReader readerdetail = new SQLDirectReader(SGBDM.ListeConnexions, sqlDetail);
                    readerdetail.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readdetail_DatasTraitment);
                    // The items and the rights are passed as context; readdetail_DatasTraitment
                    // fills the rows from them and the detail sums.
                    readerdetail.Execute(Source, items, Saisi_Qte, Saisi_PA);

                    // Stays null unless sizes apply; the completion handler then passes null and
                    // the controls clear the graph.
                    Dictionary<Int32, DonneesPlan> dicTaille = null;
                    // Sizes are read only when the detail level has the Taille flag and a
                    // subfamily is chosen, since the size grid comes from that subfamily.
                    if ((_NiveauDetail & ElementDeSaisie.Taille) == ElementDeSaisie.Taille && No_Sous_Famille != "")
                    {
                        String ljt = String.Format("SELECT lt.libelle, lt.ordre FROM libtaille AS lt LEFT JOIN sous_famille AS sf ON(lt.no_grille_taille = sf.no_grille_taille)"
                                                +" WHERE sf.no_sous_famille = '{0}' ORDER BY lt.ordre", _EchapSql(No_Sous_Famille));
                        SQLDirectReader readgrille = new SQLDirectReader(SGBDM.ListeConnexions, ljt);
                        readgrille.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readgrille_DatasTraitment);
                        readgrille.Execute(Source);
                        // The grid dictionary holds each size label under its order; readertaille
                        // then fills the quantities for those orders.
                        dicTaille = (Dictionary<Int32, DonneesPlan>)readgrille.ContextReturnData;

                        SQLDirectReader readertaille = new SQLDirectReader(SGBDM.ListeConnexions, sqlTaille);
                        readertaille.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readtaille_DatasTraitment);
                        readertaille.Execute(Source, dicTaille);

                    }
                    // Array order here is what lectureDetail_TraitmentComplete reads by index.
                    Source.ContextReturnData = new Object[] { items, dicTaille, MajEntPlan };
                    // Filters are stored only after a full read, so a later identical request
                    // skips the queries.
                    _No_Magasin = No_Magasin;
                    _No_Marque = No_Marque;
                    _No_Niveau1 = No_Niveau1;
                    _No_Niveau2 = No_Niveau2;
                    _No_Niveau3 = No_Niveau3;
                    _No_Niveau4 = No_Niveau4;
                    _No_Categorie1 = No_Categorie1;
                    _No_Categorie2 = No_Categorie2;
                    _No_Categorie3 = No_Categorie3;
                    _No_Categorie4 = No_Categorie4;
                    _No_Sous_Famille = No_Sous_Famille;
                }
            }
        }

        /// <summary>
        /// Builds order → size label for the subfamily's size grid; a repeated order value would
        /// make Dictionary.Add throw.
        /// </summary>
        private static void readgrille_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<int, DonneesPlan> dicTaille = new Dictionary<Int32, DonneesPlan>();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                DonneesPlan donnee = new DonneesPlan();
                donnee.Taille = SqlDataResult.DataReader.GetString(0);
                dicTaille.Add(SqlDataResult.DataReader.GetInt32(1), donnee);
            }
            Reader.ContextReturnData = dicTaille;
        }

        /// <summary>
        /// Fills the four sums into the grid entries by order; rows whose order is not in the grid,
        /// including those with no libtaille match, are ignored.
        /// </summary>
        private static void readtaille_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<int, DonneesPlan> dicTaille = (Dictionary<Int32, DonneesPlan>)Reader.ContextDatas[0];
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                // The order column is found by name because it comes after the four sums.
                Int32 Taille = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("ordre"));
                if (dicTaille.ContainsKey(Taille))
                {
                    dicTaille[Taille].StockEncours = SqlDataResult.DataReader.GetInt32(0);
                    dicTaille[Taille].PaEncours = SqlDataResult.DataReader.GetDecimal(1);
                    dicTaille[Taille].QteRestCde = SqlDataResult.DataReader.GetInt32(2);
                    dicTaille[Taille].PaRestCde = SqlDataResult.DataReader.GetDecimal(3);
                }
            }
        }

        /// <summary>
        /// Returns the quantity and amount of the first row only; with no row, ContextReturnData
        /// stays unset and the caller keeps its zeros.
        /// </summary>
        private static void readsaisie_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            if (SqlDataResult.DataReader.Read())
            {
                Reader.ContextReturnData = new Object[] { SqlDataResult.DataReader.GetInt32(0), SqlDataResult.DataReader.GetDecimal(1) };
            }
        }

        /// <summary>
        /// Stores the plan header and decides whether the plan can be shown; a missing header
        /// throws UEG_Exception.
        /// </summary>
        private static void readEnt_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            String No_Collection = (String)Reader.ContextDatas[0];
            DateTime Date = (DateTime)Reader.ContextDatas[1];
            // Needs one header row; without it the whole read job fails.
            if (!SqlDataResult.DataReader.Read()) throw new UEG_Exception(16777310);
            _NiveauDetail = (ElementDeSaisie)SqlDataResult.DataReader.GetInt32(0);
            _NiveauSaisie = (ElementDeSaisie)SqlDataResult.DataReader.GetInt32(1);
            _Maj = (OpMaj)SqlDataResult.DataReader.GetInt32(2);
            _No_Collection = SqlDataResult.DataReader.GetString(3);
            _DateDebut = SqlDataResult.DataReader.GetDateTime(4);
            // Column 5 is the start of the next collection; one day earlier is the last day of
            // this one. If the next collection starts on day D, the range ends on day D−1.
            _DateFin = SqlDataResult.DataReader.GetDateTime(5).AddDays(-1);
            // Valid only when the update state is TraiteCorrectement, the requested collection is
            // empty or equals the plan's, and the date is MinValue or within the collection's
            // first and last days inclusive.
            Boolean valide = _Maj == OpMaj.TraiteCorrectement && (No_Collection == "" || No_Collection == _No_Collection)
                && (Date == DateTime.MinValue || (Date >= _DateDebut && Date <= _DateFin));
            // Emptying the plan number sends TraitmentProc to the blank branch and forces the
            // header to be read again next time.
            if (!valide)
                _No_EntPlan = "";
            // The requested filters replace the plan's own collection so the refresh paths repeat
            // the same request.
            _No_Collection = No_Collection;
            _Date = Date;
        }

        /// <summary>
        /// Fills the six rows from the rights and the first detail row. Remaining = rights −
        /// received − backlog: rights 100 units and 1000 in amount, received 30 and 300, backlog 20
        /// and 200 give 50 units, 500 in amount and an average of 10.
        /// </summary>
        private static void readdetail_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // With no detail row, the value cells keep the empty strings from _FormeListe.
            if (!SqlDataResult.DataReader.Read()) return;
            BListViewItemCollection items = (BListViewItemCollection)Reader.ContextDatas[0];
            Int32 SaisiQte = (Int32)Reader.ContextDatas[1];
            Decimal SaisiPA = (Decimal)Reader.ContextDatas[2];

            Int32 QteAchatDetail = SqlDataResult.DataReader.GetInt32(0);
            Decimal PaAchatDetail = SqlDataResult.DataReader.GetDecimal(1);
            Int32 QteReliquat = SqlDataResult.DataReader.GetInt32(2);
            Decimal PaReliquat = SqlDataResult.DataReader.GetDecimal(3);
            Int32 reste = SaisiQte - QteAchatDetail - QteReliquat;
            Decimal resteCout = SaisiPA - PaAchatDetail - PaReliquat;

            // Amounts use no decimals; the averages use TailleDecimal places, e.g. TailleDecimal 2
            // gives the format "{0:n2}".
            items[0].data[1].donnee = String.Format("{0:n0}", SaisiPA);
            items[0].data[2].donnee = String.Format("{0}", SaisiQte);
            // Each average and percentage is guarded against a zero divisor; a guarded cell stays
            // empty.
            if (SaisiQte != 0)
                items[0].data[3].donnee = String.Format("{0:n" + CurrentUser.Params.Comportement.TailleDecimal + "}", SaisiPA / SaisiQte);
            items[1].data[1].donnee = String.Format("{0:n0}", resteCout);
            items[1].data[2].donnee = String.Format("{0}", reste);
            // Remaining can be negative when purchases and backlog exceed the rights; the average
            // is still amount divided by quantity.
            if (reste != 0)
                items[1].data[3].donnee = String.Format("{0:n" + CurrentUser.Params.Comportement.TailleDecimal + "}", resteCout / reste);
            items[2].data[1].donnee = String.Format("{0:n0}", PaReliquat);
            items[2].data[2].donnee = String.Format("{0}", QteReliquat);
            if (QteReliquat != 0)
                items[2].data[3].donnee = String.Format("{0:n" + CurrentUser.Params.Comportement.TailleDecimal + "}", PaReliquat / QteReliquat);
            // Percentage of the rights' amount: backlog 200 out of 1000 gives 0.2, shown as twenty
            // percent in the current culture's format.
            if (SaisiPA != 0)
                items[3].data[1].donnee = String.Format("{0:p}", PaReliquat / SaisiPA);
            if (SaisiQte != 0)
                items[3].data[2].donnee = String.Format("{0:p}", (Decimal)QteReliquat / SaisiQte);
            items[4].data[1].donnee = String.Format("{0:n0}", PaAchatDetail);
            items[4].data[2].donnee = String.Format("{0}", QteAchatDetail);
            if (QteAchatDetail != 0)
                items[4].data[3].donnee = String.Format("{0:n" + CurrentUser.Params.Comportement.TailleDecimal + "}", PaAchatDetail / QteAchatDetail);
            if (SaisiPA != 0)
                items[5].data[1].donnee = String.Format("{0:p}", PaAchatDetail / SaisiPA);
            if (SaisiQte != 0)
                items[5].data[2].donnee = String.Format("{0:p}", (Decimal)QteAchatDetail / SaisiQte);
        }
        /// <summary>
        /// Builds the detplan WHERE and GROUP BY clauses for the flags in Element. Each axis that
        /// has a value adds "AND dp.col = 'value'" and its column, while an axis with an empty
        /// value makes the result true. For example, point of sale "M1" with an empty brand gives
        /// one added condition, one group column, and a result of true.
        /// </summary>
        private static Boolean _CalNiveauSql(ElementDeSaisie Element, out String SqlWhere, out String SqlGroup, String No_Magasin, String No_Marque, String No_Sous_Famille
            , String No_Categorie1, String No_Categorie2, String No_Categorie3, String No_Categorie4
            , String No_Niveau1, String No_Niveau2, String No_Niveau3, String No_Niveau4)
        {
            // Stays false only if every axis in Element has a value.
            Boolean PasDePlan = false;
            SqlGroup = "";
            // The WHERE clause always starts with the stored plan number, so the other conditions
            // can each begin with " AND".
            SqlWhere = String.Format("dp.no_entplan = '{0}'", _EchapSql(_No_EntPlan));

            // Taille is skipped because sizes are grouped separately through libtaille.ordre.
            foreach (ElementDeSaisie saisie in Enum.GetValues(typeof(ElementDeSaisie)))
            {
                if (saisie == ElementDeSaisie.Aucun || saisie == ElementDeSaisie.Taille)
                    continue;

                // The mask keeps only the flags present in Element; TagNInterne.Return maps a flag
                // to its detplan column name.
                switch (Element & saisie)
                {
                    case ElementDeSaisie.Categorie1:
                        PasDePlan = No_Categorie1 == "" ? true : PasDePlan; // si l'element est vide ça ne fleche pas l'axe.
                        if (No_Categorie1 != "")
                        {
                            // Values are quote-escaped before they are placed in the literal.
                            SqlWhere += String.Format(" AND dp.{0} = '{1}'", TagNInterne.Return(Element & saisie), _EchapSql(No_Categorie1));
                            SqlGroup += ", " + TagNInterne.Return(Element & saisie);
                        }
                        break;
                    case ElementDeSaisie.Categorie2:
                        PasDePlan = No_Categorie2 == "" ? true : PasDePlan;
                        if (No_Categorie2 != "")
                        {
                            SqlWhere += String.Format(" AND dp.{0} = '{1}'", TagNInterne.Return(Element & saisie), _EchapSql(No_Categorie2));
                            SqlGroup += ", " + TagNInterne.Return(Element & saisie);
                        }
                        break;
                    case ElementDeSaisie.Categorie3:
                        PasDePlan = No_Categorie3 == "" ? true : PasDePlan;
                        if (No_Categorie3 != "")
                        {
                            SqlWhere += String.Format(" AND dp.{0} = '{1}'", TagNInterne.Return(Element & saisie), _EchapSql(No_Categorie3));
                            SqlGroup += ", " + TagNInterne.Return(Element & saisie);
                        }
                        break;
                    case ElementDeSaisie.Categorie4:
                        PasDePlan = No_Categorie4 == "" ? true : PasDePlan;
                        if (No_Categorie4 != "")
                        {
                            SqlWhere += String.Format(" AND dp.{0} = '{1}'", TagNInterne.Return(Element & saisie), _EchapSql(No_Categorie4));
                            SqlGroup += ", " + TagNInterne.Return(Element & saisie);
                        }
                        break;
                    case ElementDeSaisie.PointDeVente:
                        PasDePlan = No_Magasin == "" ? true : PasDePlan;
                        if (No_Magasin != "")
                        {
                            SqlWhere += String.Format(" AND dp.{0} = '{1}'", TagNInterne.Return(Element & saisie), _EchapSql(No_Magasin));
                            SqlGroup += ", " + TagNInterne.Return(Element & saisie);
                        }
                        break;
                    case ElementDeSaisie.Marque:
                        PasDePlan = No_Marque == "" ? true : PasDePlan;
                        if (No_Marque != "")
                        {
                            SqlWhere += String.Format(" AND dp.{0} = '{1}'", TagNInterne.Return(Element & saisie), _EchapSql(No_Marque));
                            SqlGroup += ", " + TagNInterne.Return(Element & saisie);
                        }
                        break;
                    case ElementDeSaisie.Niveau1:
                        PasDePlan = No_Niveau1 == "" ? true : PasDePlan;
                        if (No_Niveau1 != "")
                        {
                            SqlWhere += String.Format(" AND dp.{0} = '{1}'", TagNInterne.Return(Element & saisie), _EchapSql(No_Niveau1));
                            SqlGroup += ", " + TagNInterne.Return(Element & saisie);
                        }
                        break;
                    case ElementDeSaisie.Niveau2:
                        PasDePlan = No_Niveau2 == "" ? true : PasDePlan;
                        if (No_Niveau2 != "")
                        {
                            SqlWhere += String.Format(" AND dp.{0} = '{1}'", TagNInterne.Return(Element & saisie), _EchapSql(No_Niveau2));
                            SqlGroup += ", " + TagNInterne.Return(Element & saisie);
                        }
                        break;
                    case ElementDeSaisie.Niveau3:
                        PasDePlan = No_Niveau3 == "" ? true : PasDePlan;
                        if (No_Niveau3 != "")
                        {
                            SqlWhere += String.Format(" AND dp.{0} = '{1}'", TagNInterne.Return(Element & saisie), _EchapSql(No_Niveau3));
                            SqlGroup += ", " + TagNInterne.Return(Element & saisie);
                        }
                        break;
                    case ElementDeSaisie.Niveau4:
                        PasDePlan = No_Niveau4 == "" ? true : PasDePlan;
                        if (No_Niveau4 != "")
                        {
                            SqlWhere += String.Format(" AND dp.{0} = '{1}'", TagNInterne.Return(Element & saisie), _EchapSql(No_Niveau4));
                            SqlGroup += ", " + TagNInterne.Return(Element & saisie);
                        }
                        break;
                    case ElementDeSaisie.SousFamille:
                        PasDePlan = No_Sous_Famille == "" ? true : PasDePlan;
                        if (No_Sous_Famille != "")
                        {
                            SqlWhere += String.Format(" AND dp.{0} = '{1}'", TagNInterne.Return(Element & saisie), _EchapSql(No_Sous_Famille));
                            SqlGroup += ", " + TagNInterne.Return(Element & saisie);
                        }
                        break;
                    // Rayon and Famille have no input of their own; they are derived from the
                    // chosen subfamily, so an empty subfamily leaves them unfiltered.
                    case ElementDeSaisie.Rayon:
                        PasDePlan = No_Sous_Famille == "" ? true : PasDePlan;
                        if (No_Sous_Famille != "")
                        {
                            // A subquery finds the subfamily's rayon; the same column name is used
                            // on detplan and on rayon.
                            SqlWhere += String.Format(" AND dp.{0} = (SELECT r.{0} FROM rayon AS r LEFT JOIN famille AS f ON(f.no_rayon = r.no_rayon) LEFT JOIN sous_famille AS sf ON(sf.no_famille = f.no_famille) WHERE sf.no_sous_famille = '{1}')", TagNInterne.Return(Element & saisie), _EchapSql(No_Sous_Famille));
                            SqlGroup += ", " + TagNInterne.Return(Element & saisie);
                        }
                        break;
                    case ElementDeSaisie.Famille:
                        PasDePlan = No_Sous_Famille == "" ? true : PasDePlan;
                        if (No_Sous_Famille != "")
                        {
                            // The same pattern for the family that owns the subfamily.
                            SqlWhere += String.Format(" AND dp.{0} = (SELECT f.{0} FROM famille AS f LEFT JOIN sous_famille AS sf ON(sf.no_famille = f.no_famille) WHERE sf.no_sous_famille = '{1}')", TagNInterne.Return(Element & saisie), _EchapSql(No_Sous_Famille));
                            SqlGroup += ", " + TagNInterne.Return(Element & saisie);
                        }
                        break;
                }
            }
            // Removes the leading ", ", e.g. ", A, B" becomes "A, B".
            if (SqlGroup.Length > 0)
                SqlGroup = SqlGroup.Substring(2);
            return PasDePlan;
        }

        /// <summary>
        /// Starts the background recalculation of one plan with two progress steps, checks and
        /// saving; the caller's handler runs when the job completes.
        /// </summary>
        public static void CalculPlan(Form Form, String No_Entplan, Traitment.TraitmentCompleteEventHandler Complete)
        {
            Traitment traitment = new Traitment();
            traitment.Stats.ClearSteps();
            traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Calculs"), LoadPack.Translate("Contrôle"), false));
            traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Enregistrement"), LoadPack.Translate("Enregistrement du plan d'achats"), true));
            traitment.TraitmentProc += new Traitment.TraitmentEventHandler(calculplan_TraitmentProc);
            traitment.TraitmentComplete += Complete;
            traitment.BeginExecute(Form, No_Entplan);
        }

        /// <summary>
        /// Recalculation: reads the header and filter, checks both collections' dates, sums
        /// receptions and transfers for the current collection and its order backlog per detail
        /// key, then updates detplan through the replicator in blocks.
        /// </summary>
        private static void calculplan_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            String No_Entplan = (String)Source.ContextDatas[0];

            //Lecture de l'entete
            String ljfe = String.Format("SELECT filtrexml, niveaudetail ,niveausaisie, maj, no_collection,no_collectionref FROM entplan WHERE no_entplan =  '{0}'", _EchapSql(No_Entplan));
            SQLReader readEnt = new SQLReader(ljfe);
            readEnt.DatasTraitment += new SQLReader.DataTraitmentEventHandler(readplan_DatasTraitment);
            readEnt.Execute();
            // Indexes follow readplan_DatasTraitment: 0 filter XML, 1 detail level, 2 entry level,
            // 3 collection, 4 reference collection.
            String XMLFilter = (String)readEnt.ContextReturnDatas[0];
            ElementDeSaisie niveauDetail = (ElementDeSaisie)readEnt.ContextReturnDatas[1];
            String No_Collection = (String)readEnt.ContextReturnDatas[3];
            String No_CollectionRef = (String)readEnt.ContextReturnDatas[4];


            //Recherche du filtre quand on a commandé...
            FrontEndFilterComponent filter = new FrontEndFilterComponent();
            // The filter's SQL uses the aliases m, c and a, so the queries below must keep those
            // aliases for filterQuery to fit.
            filter.FilterQuery("FROM modele AS m, critmod AS c, article AS a");
            filter.XMLFilter = XMLFilter;
            String filterQuery = filter.SQLFilter;

            //Recherche des dates de la collection courante
            Source.Stats[0].Description = LoadPack.Translate("Contôles des collections");
            // Current collection: start date and the next collection's start; the reader throws if
            // either is missing.
            String il = String.Format("SELECT c.date_debut, (SELECT MIN(c1.date_debut) FROM collection AS c1 WHERE c1.date_debut > c.date_debut) FROM collection AS c WHERE no_collection = '{0}'", _EchapSql(No_Collection));
            SQLReader readercollection = new SQLReader(il);
            readercollection.DatasTraitment += new SQLReader.DataTraitmentEventHandler(readercollection_DatasTraitment);
            // With ThrowErrors set, a failure here stops the job instead of leaving
            // ContextReturnDatas empty.
            readercollection.ThrowErrors = true;
            readercollection.Execute(Source);
            DateTime collectiondebutcourante = (DateTime)readercollection.ContextReturnDatas[0];
            DateTime collectionfincourante = (DateTime)readercollection.ContextReturnDatas[1];

            //Recherche des dates de la collection de ref
            String im = String.Format("SELECT c.date_debut, (SELECT MIN(c1.date_debut) FROM collection AS c1 WHERE c1.date_debut > c.date_debut) FROM collection AS c WHERE no_collection = '{0}'", _EchapSql(No_CollectionRef));
            SQLReader readerref = new SQLReader(im);
            readerref.DatasTraitment += new SQLReader.DataTraitmentEventHandler(readercollection_DatasTraitment);
            readerref.ThrowErrors = true;
            readerref.Execute(Source);
            DateTime collectiondebutref = (DateTime)readerref.ContextReturnDatas[0];
            DateTime collectionfinref = (DateTime)readerref.ContextReturnDatas[1];
            // Step 0 counts two sub-steps: the stock read and the order read each add one to
            // CurrentNbMade.
            Stats[0].Quantifiable = true;
            Stats.ChangeToStep(0, 2);

            String strSelect = "";
            // One select column per detail flag, taken from the table that holds it: model (m),
            // article (a), critmod (c) or family (f). The readers treat every column from index 3
            // on as part of the key.
            foreach (ElementDeSaisie saisie in Enum.GetValues(typeof(ElementDeSaisie)))
            {
                // Unlike _CalNiveauSql, Taille is kept here; the size column comes from the
                // article.
                if (saisie == ElementDeSaisie.Aucun)
                    continue;

                switch (niveauDetail & saisie)
                {
                    case ElementDeSaisie.SousFamille:
                    case ElementDeSaisie.Marque:
                    case ElementDeSaisie.Categorie1:
                    case ElementDeSaisie.Categorie2:
                    case ElementDeSaisie.Categorie3:
                    case ElementDeSaisie.Categorie4:
                        strSelect += String.Format(", m.{0}", TagNInterne.Return(niveauDetail & saisie));
                        break;
                    case ElementDeSaisie.PointDeVente:
                    case ElementDeSaisie.Taille:
                        strSelect += String.Format(", a.{0}", TagNInterne.Return(niveauDetail & saisie));
                        break;
                    case ElementDeSaisie.Niveau1:
                    case ElementDeSaisie.Niveau2:
                    case ElementDeSaisie.Niveau3:
                    case ElementDeSaisie.Niveau4:
                        strSelect += String.Format(", c.{0}", TagNInterne.Return(niveauDetail & saisie));
                        break;
                    case ElementDeSaisie.Rayon:
                    case ElementDeSaisie.Famille:
                        strSelect += String.Format(", f.{0}", TagNInterne.Return(niveauDetail & saisie));
                        break;
                }
            }

            // Keyed by the detail columns' values joined with "-".
            Dictionary<String, DonneesPlan> dicDonnees = new Dictionary<String, DonneesPlan>();

            // Every query selects a constant tag, a quantity, an amount, then the key columns. The
            // tags 2, 3, 4 and 8 keep the rows of one query from matching another's, so UNION does
            // not merge them.
            String sqlrclt = String.Format("SELECT 2, - COALESCE(SUM(dm.qt_liv), 0), - COALESCE(SUM(dm.qt_liv * dm.pa), 0){0} ", strSelect)
                                        + "FROM detmvt AS dm LEFT JOIN ligmvt AS lm ON(lm.no_ligmvt = dm.no_ligmvt) LEFT JOIN entmvt AS em ON(em.no_entmvt = lm.no_entmvt) LEFT JOIN article AS a ON(dm.no_article = a.no_article) LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) LEFT JOIN sous_famille AS sf ON(sf.no_sous_famille = m.no_sous_famille) LEFT JOIN famille AS f ON(f.no_famille = sf.no_famille)";
            String sqltransc = String.Format("SELECT 3, - COALESCE(SUM(dtc.qt_t), 0), - COALESCE(SUM(dtc.qt_t * dtc. pac), 0){0} ", strSelect)
                                        + "FROM dettra AS dtc LEFT JOIN ligtra AS ltc ON(ltc.no_ligtra = dtc.no_ligtra) LEFT JOIN enttra AS etc ON(etc.no_enttra = ltc.no_enttra) LEFT JOIN article AS a ON(dtc.no_articlec = a.no_article) LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) LEFT JOIN sous_famille AS sf ON(sf.no_sous_famille = m.no_sous_famille) LEFT JOIN famille AS f ON(f.no_famille = sf.no_famille)";
            String sqltransd = String.Format("SELECT 4, COALESCE(SUM(dtd.qt_t), 0), COALESCE(SUM(dtd.qt_t * dtd.pad), 0){0} ", strSelect)
                                        + "FROM dettra AS dtd LEFT JOIN ligtra AS ltd ON(ltd.no_ligtra = dtd.no_ligtra) LEFT JOIN enttra AS etd ON(etd.no_enttra = ltd.no_enttra) LEFT JOIN article AS a ON (dtd.no_articled = a.no_article) LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) LEFT JOIN sous_famille AS sf ON(sf.no_sous_famille = m.no_sous_famille) LEFT JOIN famille AS f ON(f.no_famille = sf.no_famille)";
            // Backlog per line = ordered − delivered − cancelled, e.g. 10 − 6 − 1 = 3 still
            // expected, valued at the line's purchase price.
            String sqlreliquat = String.Format("SELECT 8, SUM(dc.qt_cde - dc.qt_liv - dc.qt_ann), SUM((dc.qt_cde - dc.qt_liv - dc.qt_ann) * dc.pa){0} ", strSelect)
                                        + "FROM detcde AS dc LEFT JOIN ligcde AS lc ON(lc.no_ligcde = dc.no_ligcde) LEFT JOIN entcde AS ec ON(ec.no_entcde = lc.no_entcde) LEFT JOIN article AS a ON(dc.no_article = a.no_article) LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) LEFT JOIN sous_famille AS sf ON(sf.no_sous_famille = m.no_sous_famille) LEFT JOIN famille AS f ON(f.no_famille = sf.no_famille)";

            // Distinct articles reached through critmod, collection and model; it is completed
            // into the IN list of configmodele.
            String sqljoin = "SELECT DISTINCT a.no_article FROM article AS a LEFT JOIN critmod AS c ON(a.no_critmod = c.no_critmod) LEFT JOIN collection AS co ON(co.no_collection = c.no_collection) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ";

            /////////////////////////////////////////////////////////////////////////////////////////////////////////////////////
            //calcul des stocks en fin
            Stats.CurrentNbMade++;
            Stats[0].Description = LoadPack.Translate("Réception en cours");
            Stats.Invalidate();
            // Critmods that appear on movement lines whose header belongs to the current
            // collection and passes InstPlantAchat.SqlTypeMvt.
            String modelecollection = String.Format("SELECT DISTINCT l.no_critmod FROM ligmvt AS l LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) WHERE e.no_collection = '{0}' AND {1}", _EchapSql(No_Collection), InstPlantAchat.SqlTypeMvt("e"));
            String configmodele = String.Format("{0} WHERE (c.no_critmod IN({3})) AND {2} ", sqljoin, StringSQL.FormatSQLDate(collectionfincourante), filterQuery, modelecollection);
            // Movements from the collection's start up to, but not including, the next
            // collection's start.
            String sqlstocksup = String.Format("{0} WHERE a.no_article IN({1}) AND em.date_ent >= '{2}' AND em.date_ent < '{3}' AND {4}", sqlrclt, configmodele, StringSQL.FormatSQLDate(collectiondebutcourante), StringSQL.FormatSQLDate(collectionfincourante), InstPlantAchat.SqlTypeMvt("em"));
            String sqlstocksupc = String.Format("{0} WHERE a.no_article IN({1}) AND etc.date_ent >= '{2}' AND etc.date_ent < '{3}'", sqltransc, configmodele, StringSQL.FormatSQLDate(collectiondebutcourante), StringSQL.FormatSQLDate(collectionfincourante));
            String sqlstocksupd = String.Format("{0} WHERE a.no_article IN({1}) AND etd.date_ent >= '{2}' AND etd.date_ent < '{3}'", sqltransd, configmodele, StringSQL.FormatSQLDate(collectiondebutcourante), StringSQL.FormatSQLDate(collectionfincourante));
            // Grouping by the key columns; without detail flags each query returns one total row.
            if (strSelect.Length > 0)
            {
                sqlstocksup += String.Format(" GROUP BY {0}", strSelect.Substring(2));
                sqlstocksupc += String.Format(" GROUP BY {0}", strSelect.Substring(2));
                sqlstocksupd += String.Format(" GROUP BY {0}", strSelect.Substring(2));
            }

            // The reader negates columns 1 and 2, which gives receptions + outgoing-side transfers
            // − incoming-side transfers: 50 received, 10 and 4 transferred give 56.
            SQLReader readerstockfin = new SQLReader(String.Format("{0} UNION {1} UNION {2}", sqlstocksup, sqlstocksupc, sqlstocksupd));
            readerstockfin.ThrowErrors = true;
            readerstockfin.DatasTraitment += new SQLReader.DataTraitmentEventHandler(newreaderstockfin_DatasTraitment);
            readerstockfin.Execute(Source, dicDonnees);

            ///////////////////////////////////////////////////////////////////////////////////////////////////////////////////
            //Lecture des commandes !!!
            Stats.CurrentNbMade++;
            Stats[0].Description = LoadPack.Translate("Calcul des commandes de la nouvelle collection");
            Stats.Invalidate();

            // The backlog is limited to the current collection's orders and the plan's filter,
            // with no date range.
            String sqlCde = String.Format("{0} WHERE ec.no_collection = '{1}' AND {2}", sqlreliquat, _EchapSql(No_Collection), filterQuery);
            if (strSelect.Length > 0)
            {
                sqlCde += String.Format(" GROUP BY {0}", strSelect.Substring(2));
            }
            SQLReader readercde = new SQLReader(sqlCde);
            readercde.ThrowErrors = true;
            readercde.DatasTraitment += new SQLReader.DataTraitmentEventHandler(readercde_DatasTraitment2);
            // Backlog rows are added to the same dictionary, so a key that has only orders still
            // gets a detplan update.
            readercde.Execute(dicDonnees);

            Instructions instructions = new Instructions();
            List<String> listeChamp = new List<string>();
            String condition = "";
            // Produces the update condition with {0}, {1}… placeholders and the matching column
            // names; both this and strSelect walk Enum.GetValues in order, so key value i fills
            // column i+1.
            CalculBorne(listeChamp, ref condition, niveauDetail);
            foreach (DonneesPlan donnee in dicDonnees.Values)
            {
                Source.CancelCheck();
                // Field 0 is the plan number; the rest are the key values in detail-level order.
                Field[] fields = new Field[donnee.NiveauxDetail.Count + 1];
                fields[0] = new Field("no_entplan", No_Entplan);
                for (int i = 0; i < donnee.NiveauxDetail.Count; i++)
                {
                    fields[i + 1] = new Field(listeChamp[i + 1], donnee.NiveauxDetail[i]);
                }
                // Updates the four running figures of the matching detplan row, with amounts
                // rounded to TailleDecimal places.
                InstructionUpdateWithCondition inst = new InstructionUpdateWithCondition("detplan", new Field[] { new Field("qteencours", donnee.StockEncours)
                    , new Field("paencours" , Math.Round(donnee.PaEncours , CurrentUser.Params.Comportement.TailleDecimal))
                    , new Field("qterestcde" , donnee.QteRestCde)
                    , new Field("parestcde", Math.Round(donnee.PaRestCde , CurrentUser.Params.Comportement.TailleDecimal)) }, condition, fields);

                inst.Erreur = false;
                instructions.Add(inst);
            }
            Stats[1].Quantifiable = true;
            // Step 1 counts instructions so the progress bar moves as the blocks are sent.
            Stats.ChangeToStep(1, instructions.Count);

            // Instructions go in blocks; a block is sent once it holds more than 20, so 50
            // instructions leave as 21, 21 and then 8.
            Instructions block = new Instructions();
            foreach (Instruction inst in instructions)
            {
                Source.CancelCheck();
                block.Add(inst);
                if (block.Count > 20)
                {
                    RepMessage repmsg = SGBDM.SendToReplicateur(Source, RepPriorities.RepSchedule, block);
                    // A non-OK answer throws RepException and ends the job; blocks already sent
                    // are not taken back.
                    if (repmsg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                    {
                        throw new RepException(repmsg);
                    }
                    Source.Stats.CurrentNbMade += block.Count;
                    block.Clear();
                }
            }
            // Sends whatever is left after the loop.
            if (block.Count > 0)
            {
                Source.CancelCheck();
                RepMessage repmsg = SGBDM.SendToReplicateur(Source, RepPriorities.RepSchedule, block);
                if (repmsg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                {
                    throw new RepException(repmsg);
                }
                Source.Stats.CurrentNbMade += block.Count;
                block.Clear();
            }
            // Makes every open control read the plan again with the new figures.
            ResetLecture();
        }

        /// <summary>
        /// Appends the plan-number condition and one "AND col = '{n}'" per flag in ElementDeSaisie,
        /// and lists the columns in the same order. Two flags give "no_entplan = '{0}' AND A =
        /// '{1}' AND B = '{2}'" and [no_entplan, A, B].
        /// </summary>
        public static void CalculBorne(List<String> ListChamp, ref String Condition, ElementDeSaisie ElementDeSaisie)
        {
            Int32 iItem = 0;
            String item;
            // The post-increment makes the first placeholder {0} and the next {1}.
            Condition = Condition + "no_entplan = '{" + iItem++ + "}'";
            ListChamp.Add("no_entplan");
            foreach (ElementDeSaisie saisie in Enum.GetValues(typeof(ElementDeSaisie)))
            {
                // Flags missing from the mask are skipped, so placeholder numbers stay
                // consecutive.
                if (saisie == ElementDeSaisie.Aucun || (ElementDeSaisie & saisie) == ElementDeSaisie.Aucun)
                    continue;

                item = TagNInterne.Return(ElementDeSaisie & saisie);
                Condition += (String.Format(" AND {0} = '{1}'", item, "{" + iItem++ + "}"));
                ListChamp.Add(item);
            }
        }

        /// <summary>
        /// Checks and unpacks the plan header for CalculPlan; throws when there is no row or when
        /// the maj column is not 2.
        /// </summary>
        private static void readplan_DatasTraitment(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            if (!SqlDataResult.DataReader.Read()) throw new UEG_Exception(16777310);
            if (SqlDataResult.DataReader.GetInt32(3) != 2) throw new UEG_Exception(16777313);
            // Values in the order calculplan_TraitmentProc reads them: filter XML, detail level,
            // entry level, collection, reference collection.
            Reader.ContextReturnData = new object[] { SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetInt32(1), SqlDataResult.DataReader.GetInt32(2) , SqlDataResult.DataReader.GetString(4) , SqlDataResult.DataReader.GetString(5) };
        }

        /// <summary>
        /// Returns a collection's start date and the next collection's start date; throws when the
        /// collection is missing or either date is NULL, as for a collection with no later one.
        /// </summary>
        private static void readercollection_DatasTraitment(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            if (!SqlDataResult.DataReader.Read()) throw new UEG_Exception(16777311);
            DateTime debut = DateTime.MinValue;
            DateTime fin = DateTime.MinValue;
            if (!SqlDataResult.DataReader.IsDBNull(0))
            {
                debut = SqlDataResult.DataReader.GetDateTime(0);
            }
            else
            {
                throw new UEG_Exception(150994992);
            }

            if (!SqlDataResult.DataReader.IsDBNull(1))
            {
                fin = SqlDataResult.DataReader.GetDateTime(1);
            }
            else
            {
                throw new UEG_Exception(150994992);
            }

            // Index 0 is the start and index 1 the exclusive end used in the date ranges.
            Reader.ContextReturnData = new object[] { debut, fin };
            Reader.CancelCheck();
        }

        /// <summary>
        /// Sums order backlog per detail key. A new key creates an entry with its levels; an
        /// existing key, e.g. one already filled by the stock read, has the backlog added to it.
        /// </summary>
        private static void readercde_DatasTraitment2(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<String, DonneesPlan> Datas = (Dictionary<String, DonneesPlan>)Reader.ContextDatas[0];
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                DonneesPlan donnee = new DonneesPlan();
                String cle = "";
                // Columns 0 to 2 are tag, quantity and amount, so the key starts at index 3; e.g.
                // values "A" and "12" give the key "A-12".
                for (int i = 3; i < SqlDataResult.DataReader.FieldCount; i++)
                {
                    String item = SqlDataResult.DataReader.GetString(i);
                    donnee.NiveauxDetail.Add(item);
                    cle += "-" + item;
                }
                // Drops the leading "-"; with no detail flags the key is empty and all rows share
                // one entry.
                if (cle.Length > 0) cle = cle.Substring(1);

                // The levels list is kept only for the first row of a key; later rows only add
                // their quantity and amount.
                if (!Datas.ContainsKey(cle))
                {
                    donnee.QteRestCde = SqlDataResult.DataReader.GetInt32(1);
                    donnee.PaRestCde = SqlDataResult.DataReader.GetDecimal(2);
                    Datas.Add(cle, donnee);
                }
                else
                {
                    Datas[cle].QteRestCde += SqlDataResult.DataReader.GetInt32(1);
                    Datas[cle].PaRestCde += SqlDataResult.DataReader.GetDecimal(2);
                }
            }
        }

        /// <summary>
        /// Adds up stock movement per detail key from the combined UNION result, negating each
        /// row's quantity and amount.
        /// </summary>
        private static void newreaderstockfin_DatasTraitment(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            Dictionary<String, DonneesPlan> Datas = (Dictionary<String, DonneesPlan>)Reader.ContextDatas[0];
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                DonneesPlan donnee = new DonneesPlan();
                String cle = "";
                for (int i = 3; i < SqlDataResult.DataReader.FieldCount; i++)
                {
                    String item = SqlDataResult.DataReader.GetString(i);
                    donnee.NiveauxDetail.Add(item);
                    cle += "-" + item;
                }
                if (cle.Length > 0) cle = cle.Substring(1);

                if (!Datas.ContainsKey(cle))
                {
                    // Negating the tagged sums: receptions and outgoing-side transfers, already
                    // negative in the query, become positive; incoming-side transfers become
                    // negative.
                    donnee.StockEncours = -SqlDataResult.DataReader.GetInt32(1);
                    donnee.PaEncours = -SqlDataResult.DataReader.GetDecimal(2);
                    Datas.Add(cle, donnee);
                }
                else
                {
                    // Subtracting here applies the same negation to rows of a key that already
                    // exists.
                    Datas[cle].StockEncours -= SqlDataResult.DataReader.GetInt32(1);
                    Datas[cle].PaEncours -= SqlDataResult.DataReader.GetDecimal(2);
                }
            }
        }

        /// <summary>
        /// Hooks the hosting form's closing so the control leaves the static event and list;
        /// FindForm needs the control to be sited on a form by Load.
        /// </summary>
        private void InfoPlan_Load(object sender, EventArgs e)
        {
            if (!Params.DesignMode)
                this.FindForm().FormClosed += new FormClosedEventHandler(InfoPlan_FormClosed);
        }

        void InfoPlan_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!Params.DesignMode)
            {
                // A new delegate with the same target and method removes the existing
                // subscription.
                _EvAffectation -= new EventHandler<ItemsEventArgs>(InfoPlan__EvAffectation);
                EvChangeDefaut -= new EventHandler(InfoPlan_EvChangeDefaut);
                // Once removed, ResetLecture no longer uses this control's form to start reads.
                lock (_ListeControlInfo)
                if (_ListeControlInfo.IndexOf(this) >= 0)
                    _ListeControlInfo.Remove(this);
            }
        }

        /// <summary>
        /// Disposes the designer container and then the base control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Designer layout: the list fills the first panel, and the graph sits in the second panel,
        /// collapsed until a detail level with sizes opens it.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.bListDonnee = new Listes.BListView();
            this.bStat = new Listes.BColumnHeader();
            this.bPa = new Listes.BColumnHeader();
            this.bQte = new Listes.BColumnHeader();
            this.bPaMoy = new Listes.BColumnHeader();
            this.bStyle1 = new Listes.BStyle();
            this.bStyle2 = new Listes.BStyle();
            this.bStyle3 = new Listes.BStyle();
            this.bStyle4 = new Listes.BStyle();
            this.bStyle5 = new Listes.BStyle();
            this.vSplitContainer1 = new MelnoBex.VSplitContainer();
            this.statGraph1 = new GraphStat.Statistique();
            this.frontPlan = new ExtractionWindow.FrontEndFilterComponent(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
            this.vSplitContainer1.Panel1.SuspendLayout();
            this.vSplitContainer1.Panel2.SuspendLayout();
            this.vSplitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bListDonnee
            // 
            this.bListDonnee.AllowDrop = true;
            this.bListDonnee.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.bListDonnee.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.bListDonnee.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.bListDonnee.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.bListDonnee.ColorGrille = System.Drawing.Color.LightGray;
            this.bListDonnee.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.bListDonnee.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.bListDonnee.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.bListDonnee.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.bListDonnee.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bStat,
            this.bPa,
            this.bQte,
            this.bPaMoy});
            this.bListDonnee.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bListDonnee.FenetrePop = false;
            this.bListDonnee.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.bListDonnee.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.bListDonnee.HeaderCliquable = false;
            this.bListDonnee.Location = new System.Drawing.Point(0, 0);
            this.bListDonnee.Metro = false;
            this.bListDonnee.Name = "bListDonnee";
            this.bListDonnee.Size = new System.Drawing.Size(667, 182);
            this.bListDonnee.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyle1,
            this.bStyle2,
            this.bStyle3,
            this.bStyle4,
            this.bStyle5});
            this.bListDonnee.TabIndex = 1;
            this.bListDonnee.TailleHeader = 20;
            this.bListDonnee.Tailleligne = 18;
            this.bListDonnee.TailleSupHeader = 20;
            this.bListDonnee.Text = "bListView2";
            this.bListDonnee.TreeColumn = null;
            // 
            // bStat
            // 
            this.bStat.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStat.ColForeColor = System.Drawing.Color.Black;
            this.bStat.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStat.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStat.IconPackImg = null;
            this.bStat.ListView = this.bListDonnee;
            this.bStat.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bStat.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStat.Text = "Statistiques";
            this.bStat.Width = 120;
            // 
            // bPa
            // 
            this.bPa.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPa.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPa.ColForeColor = System.Drawing.Color.Black;
            this.bPa.ColonneEdit = true;
            this.bPa.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPa.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPa.FormatChamp = ((Listes.ColumnCasing)(1));
            this.bPa.IconPackImg = null;
            this.bPa.InfoToolTip = "Total du prix d\'achat";
            this.bPa.ListView = this.bListDonnee;
            this.bPa.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPa.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPa.Text = "Prix d\'achat";
            this.bPa.TypeSaisie = 1;
            this.bPa.Width = 90;
            // 
            // bQte
            // 
            this.bQte.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bQte.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQte.ColForeColor = System.Drawing.Color.Black;
            this.bQte.ColonneEdit = true;
            this.bQte.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQte.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bQte.FormatChamp = ((Listes.ColumnCasing)(1));
            this.bQte.IconPackImg = null;
            this.bQte.ListView = this.bListDonnee;
            this.bQte.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bQte.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bQte.Text = "Quantités";
            this.bQte.TypeSaisie = 1;
            this.bQte.Width = 90;
            // 
            // bPaMoy
            // 
            this.bPaMoy.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bPaMoy.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPaMoy.ColForeColor = System.Drawing.Color.Black;
            this.bPaMoy.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPaMoy.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPaMoy.FormatChamp = ((Listes.ColumnCasing)(1));
            this.bPaMoy.IconPackImg = null;
            this.bPaMoy.InfoToolTip = "Prix d\'achat moyen";
            this.bPaMoy.ListView = this.bListDonnee;
            this.bPaMoy.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPaMoy.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPaMoy.Text = "PA Moyen";
            this.bPaMoy.Width = 90;
            // 
            // bStyle1
            // 
            this.bStyle1.BackColor = System.Drawing.Color.White;
            this.bStyle1.CadreColor = System.Drawing.Color.Black;
            this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle1.IconPackImg = null;
            this.bStyle1.IconSize = 32;
            this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle2
            // 
            this.bStyle2.BackColor = System.Drawing.Color.White;
            this.bStyle2.Bordure = System.Windows.Forms.AnchorStyles.Bottom;
            this.bStyle2.CadreColor = System.Drawing.Color.Silver;
            this.bStyle2.EcritureStyleDefaut = false;
            this.bStyle2.FixFont = true;
            this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle2.IconPackImg = null;
            this.bStyle2.IconSize = 32;
            this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle3
            // 
            this.bStyle3.BackColor = System.Drawing.Color.White;
            this.bStyle3.Bordure = System.Windows.Forms.AnchorStyles.Bottom;
            this.bStyle3.CadreColor = System.Drawing.Color.Silver;
            this.bStyle3.EcritureStyleDefaut = false;
            this.bStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle3.ForeColor = System.Drawing.Color.RoyalBlue;
            this.bStyle3.IconPackImg = null;
            this.bStyle3.IconSize = 32;
            this.bStyle3.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle3.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle3.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle4
            // 
            this.bStyle4.BackColor = System.Drawing.Color.White;
            this.bStyle4.CadreColor = System.Drawing.Color.Black;
            this.bStyle4.EcritureStyleDefaut = false;
            this.bStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle4.ForeColor = System.Drawing.Color.RoyalBlue;
            this.bStyle4.IconPackImg = null;
            this.bStyle4.IconSize = 32;
            this.bStyle4.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle4.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle4.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle5
            // 
            this.bStyle5.BackColor = System.Drawing.Color.White;
            this.bStyle5.CadreColor = System.Drawing.Color.Black;
            this.bStyle5.EcritureStyleDefaut = false;
            this.bStyle5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle5.ForeColor = System.Drawing.Color.Brown;
            this.bStyle5.IconPackImg = null;
            this.bStyle5.IconSize = 32;
            this.bStyle5.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle5.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle5.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // vSplitContainer1
            // 
            this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vSplitContainer1.Location = new System.Drawing.Point(0, 0);
            this.vSplitContainer1.Name = "vSplitContainer1";
            // 
            // vSplitContainer1.Panel1
            // 
            this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel1.Controls.Add(this.bListDonnee);
            // 
            // vSplitContainer1.Panel2
            // 
            this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel2.Controls.Add(this.statGraph1);
            this.vSplitContainer1.Panel2Collapsed = true;
            this.vSplitContainer1.Size = new System.Drawing.Size(667, 182);
            this.vSplitContainer1.SplitterDistance = 400;
            this.vSplitContainer1.TabIndex = 2;
            this.vSplitContainer1.TabStop = false;
            // 
            // statGraph1
            // 
            this.statGraph1.BackColor = System.Drawing.SystemColors.Control;
            this.statGraph1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statGraph1.Location = new System.Drawing.Point(0, 0);
            this.statGraph1.Name = "statGraph1";
            this.statGraph1.Size = new System.Drawing.Size(96, 100);
            this.statGraph1.TabIndex = 1;
            // 
            // frontPlan
            // 
            this.frontPlan.IncludeQuarantineDatas = ((Filters.Extractor.Filters.QuarantineState)(0));
            this.frontPlan.Name_OwnedFilter = "";
            this.frontPlan.No_OwnedFilter = "";
            this.frontPlan.XMLFilter = "";
            // 
            // InfoPlan
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vSplitContainer1);
            this.Name = "InfoPlan";
            this.Size = new System.Drawing.Size(667, 182);
            this.Load += new System.EventHandler(this.InfoPlan_Load);
            this.vSplitContainer1.Panel1.ResumeLayout(false);
            this.vSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
            this.vSplitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
