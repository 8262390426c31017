/*
 * Paginates a report held in a DataSet. Render binds the data set and builds the sort explanation,
 * and BeginRender resets every cursor and collects the legend entries. RenderPage is then called
 * until it returns true, and EndRender disposes the generated images. Each page visits fixed
 * sections in order: main filters, comparative filters, sort legend, legends, graphics, then data
 * lines. _WhatIamDoing and one index per section let a section cut short by the page end resume on
 * the next call. Each element is first measured, then drawn only if it fits the remaining space;
 * the drawing hooks here only return zero, and manual mode hands line iteration to the overridable
 * Manual* methods.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VReport.ReportDatas;
using VReport.Configuration;
using LoadResources;
using VReport.Constantes;
using logger;
using System.Globalization;
using TemplateObjet;
using System.Threading;
using PdfSharp.Drawing;
using VReport.Utilitaires;
using VReport.Graphs.TypeDonnees;

namespace VReport.Formaters
{
    public abstract class VReportFormater
    {
        /// <summary>
        /// Sections in the order RenderPage visits them; the stored value is the section the next
        /// page resumes at.
        /// </summary>
        private enum WhatIamDoingType
        {
            RenderLegend,
            RenderSortsLegend,
            RenderFilters,
            RenderComparativeFilters,
            RenderGraphiques,
            RenderEdition
        }

        /// <summary>
        /// Backing delegates for the two events, invoked directly by OnSurveyAlert and BeginRender.
        /// </summary>
        private SurveyAlertEventHandler _SurveyAlert = null;
        private BeginRenderEventHandler _BeginRenderEvent = null;
        /// <summary>
        /// True when BeginRender found at least one Stat; _GraphicsGenerated then makes the first
        /// RenderPage call compute images only once.
        /// </summary>
        bool _HaveGraphics = false;
        bool _GraphicsGenerated = false;
        /// <summary>
        /// Stays null when ComputeGraphique yields no image, so the graphics section never enters
        /// its loop.
        /// </summary>
        private List<XImage> _Graphiques = null;

        /// <summary>
        /// Filled once by the constructor from ObtainPreviewActionsList.
        /// </summary>
        List<ReportFormaterPreviewAction> _PreviewActions = new List<ReportFormaterPreviewAction>();
        public List<ReportFormaterPreviewAction> PreviewActions { get { return this._PreviewActions; } }

        /// <summary>
        /// Section state machine; BeginRender sets it back to RenderFilters.
        /// </summary>
        WhatIamDoingType _WhatIamDoing;
        /// <summary>
        /// Nombre total de pages générées pour le rapport.
        /// </summary>
        protected int _NbPages = 0;
        /// <summary>
        /// Incremented by every RenderPage or ManualRenderPage call, simulated or not, and reset by
        /// BeginRender.
        /// </summary>
        public int NbPages { get { return this._NbPages; } }
        /// <summary>
        /// La mise en page du rapport est-elle gérée en mode manuel ?
        /// </summary>
        protected bool _ManualMode = false;
        /// <summary>
        /// Cursor into DataSetLines for the next line to consider; it survives across RenderPage
        /// calls so each page continues where the previous one stopped, and starts at 1 when
        /// OmitFirstLine is set.
        /// </summary>
        int _IndexNextElement = 0;
        /// <summary>
        /// Each of these indexes the next item of its own section, so an item that did not fit is
        /// retried on the next page.
        /// </summary>
        int _IndexNextSortsLegend = 0;
        int _IndexNextLegend = 0;
        int _IndexNextGraphique = 0;
        int _IndexNextFilter = 0;
        int _IndexNextComparativeFilter = 0;
        /// <summary>
        /// Nombre de lignes consécutives affichées dans le dernier niveau.
        /// </summary>
        protected int NoLineInLastBlock = 0;
        /// <summary>
        /// Level and detail level of the last processed line, compared with the current line to
        /// detect a change of group and reset the limit counters.
        /// </summary>
        int _LastIndexLevel = 0;
        int _LastIndexDetail = 0;
        /// <summary>
        /// Position en page dans le rapport
        /// </summary>
        protected int _NoPage = 0;
        /// <summary>
        /// Filled by ObtainInfos at the start of BeginRender.
        /// </summary>
        protected int _nbLevels;
        protected int _nbDetails;
        /// <summary>
        /// Culture dans laquelle on traduit le rapport.
        /// </summary>
        public CultureInfo RenderCulture { get { if (this.ReportDataSet!=null) return ReportDataSet.RenderCulture; else return LoadPack.CurrentCulture; } }
        /// <summary>
        /// Définition de rapport.
        /// </summary>
        protected VReport Report = null;
        /// <summary>
        /// Assigned by Render; almost every other member dereferences it, so Render must come
        /// first.
        /// </summary>
        protected DataSet ReportDataSet = null;
        /// <summary>
        /// Lignes de données du rapport.
        /// </summary>
        protected List<DataSetLine> DataSetLines = null;
        /// <summary>
        /// Computed by BeginRender in the data set's render culture.
        /// </summary>
        protected string ReportLocalizedName;
        protected string ReportLocalizedSubName;
        /// <summary>
        /// Lignes expliquant le tri appliqué au rapport par l'utilisateur.
        /// </summary>
        public List<string[]> SortsExplained = new List<string[]>();
        /// <summary>
        /// Only updated by a real (non-simulated) drawing of a data line.
        /// </summary>
        protected DataSetLine _LastVisibleLine = null;
        /// <summary>
        /// Légendes affichées dans le rapport.
        /// </summary>
        private VisualElementParameter[] _vep_legends=null;
        /// <summary>
        /// Derniers niveaux visibles dans le rapport
        /// </summary>
        private object[] _LastVisibleLevels = null;
        /// <summary>
        /// Nb d'éléments (<see cref="LevelParameter"/>) d'un niveau d'enregistrement.
        /// </summary>
        private int[] _NbElementsInLevels = null;
        /// <summary>
        /// Nb d'éléments (<see cref="LevelParameter"/>) d'un niveau de détail.
        /// </summary>
        private int[] _NbElementsInDetails = null;
        /// <summary>
        /// Y a t'il une ligne d'entête de rapport
        /// </summary>
        protected bool _HaveMultiHeader = false;
        /// <summary>
        /// Cet événement peut être déclenché dans deux cas :
        /// - Lorsqu'une page est générée mais non enregistrée.
        /// - Lorsqu'une page est générée et enregistrée.
        /// 
        /// Dans ces cas on a besoin de savoir pour appliquer d'éventuelles configurations  sur le format.
        /// </summary>
        public event SurveyAlertEventHandler SurveyAlert 
        {
            // Reads the delegate, combines it with the new handler and swaps it in only if the
            // field still holds what was read; if another thread changed it meanwhile, the loop
            // retries with the value found.
            add
            {
                SurveyAlertEventHandler comparand = this._SurveyAlert;
                SurveyAlertEventHandler update;
                do
                {
                    update = comparand;
                    SurveyAlertEventHandler value2 = (SurveyAlertEventHandler)Delegate.Combine(update, value);
                    comparand = Interlocked.CompareExchange<SurveyAlertEventHandler>(ref this._SurveyAlert, value2, update);
                }
                while (comparand != update);
            }
            // Same compare-and-retry loop as add, removing the handler instead.
            remove
            {
                SurveyAlertEventHandler comparand = this._SurveyAlert;
                SurveyAlertEventHandler update;
                do
                {
                    update = comparand;
                    SurveyAlertEventHandler value2 = (SurveyAlertEventHandler)Delegate.Remove(update, value);
                    comparand = Interlocked.CompareExchange<SurveyAlertEventHandler>(ref this._SurveyAlert, value2, update);
                }
                while (comparand != update);
            }
        }
        /// <summary>
        /// Evènement pour indiquer que l'on commence à générer le rapport à partir du dataset.
        /// </summary>
        public event BeginRenderEventHandler BeginRenderEvent
        {
            // Same compare-and-retry pattern as the SurveyAlert accessors.
            add
            {
                BeginRenderEventHandler comparand = this._BeginRenderEvent;
                BeginRenderEventHandler update;
                do
                {
                    update = comparand;
                    BeginRenderEventHandler value2 = (BeginRenderEventHandler)Delegate.Combine(update, value);
                    comparand = Interlocked.CompareExchange<BeginRenderEventHandler>(ref this._BeginRenderEvent, value2, update);
                }
                while (comparand != update);
            }
            // Same compare-and-retry removal as SurveyAlert.
            remove 
            {
                BeginRenderEventHandler comparand = this._BeginRenderEvent;
                BeginRenderEventHandler update;
                do
                {
                    update = comparand;
                    BeginRenderEventHandler value2 = (BeginRenderEventHandler)Delegate.Remove(update, value);
                    comparand = Interlocked.CompareExchange<BeginRenderEventHandler>(ref this._BeginRenderEvent, value2, update);
                }
                while (comparand != update);
            }
        }

        /// <summary>
        /// Set by ManualBreakPage, cleared at the start of each manual page and checked after every
        /// manual line.
        /// </summary>
        bool _NeedBreakPage;

        /// <summary>
        /// Constructeur par défaut.
        /// </summary>
        public VReportFormater()
        {
            // The virtual call runs before a derived constructor body, so an override can only
            // rely on field initializers; a null result adds nothing.
            IEnumerable<ReportFormaterPreviewAction> actions = ObtainPreviewActionsList();
            if (actions != null) this._PreviewActions.AddRange(actions);
        }

        /// <summary>
        /// Position is writable: a handler moves it down by the height it uses, and OnSurveyAlert
        /// returns the difference.
        /// </summary>
        public class SurveyAlertEventArgs
        {
            /// <summary>
            /// Position en y de là où l'on annonce une alerte.
            /// </summary>
            public double Position;
            /// <summary>
            /// Configuration de l'alerte s'étant déclenchée.
            /// </summary>
            public SurveyParameter Survey;
            /// <summary>
            /// Ligne de données où se trouve l'alerte.
            /// </summary>
            public DataSetLine Line;
            /// <summary>
            /// La génération est-elle simulée ?
            /// </summary>
            public bool Simulate;
            internal SurveyAlertEventArgs(double Position, SurveyParameter Survey, DataSetLine Line, bool Simulate)
            {
                this.Position = Position;
                this.Survey = Survey;
                this.Line = Line;
                this.Simulate = Simulate;
            }
        }

        public class BeginRenderEventArgs
        {
            /// <summary>
            /// Set by BeginRender to the data set being rendered before the event is raised.
            /// </summary>
            public DataSet ReportDataSet;

            public BeginRenderEventArgs()
            {
            }
        }


        /// <summary>
        /// Signatures of the two events; the source formatter is passed as first argument.
        /// </summary>
        public delegate void SurveyAlertEventHandler(VReportFormater Source, SurveyAlertEventArgs Args);
        public delegate void BeginRenderEventHandler(VReportFormater Formater, BeginRenderEventArgs Args);

        /// <summary>
        /// Réinitialise les surveillances de valeurs.
        /// </summary>
        public void SurveyReset()
        {
            // Clears every survey defined on the bound data set; throws if Render has not assigned
            // it.
            foreach (SurveyParameter Survey in this.ReportDataSet._SurveysDef) Survey.Clear();
        }

        public override string ToString()
        {
            return LoadPack.Translate("Formatage par défaut");
        }

        public virtual string GetReportSubName()
        {
            // Appends the currency label after ", en " when LibelleMonnaie is neither null nor
            // empty; otherwise returns the report sub-name alone.
            string Currency = this.ReportDataSet.LibelleMonnaie;
            if (Currency != null && Currency != "") return string.Format("{0}, en {1}", Report.GetSubName(this.ReportDataSet.RenderCulture), TemplateObjet.API.FormatString.Style(Currency));
            return Report.GetSubName(this.ReportDataSet.RenderCulture);
        }
        public void InvalidateReportSubName()
        {
            // Recomputes the cached sub-name, for instance after the data set's currency has
            // changed.
            this.ReportLocalizedSubName = this.GetReportSubName();
        }

        protected DataSetLine LookNextDataLine()
        {
            // Peeks one line past the cursor without moving it; null at the last line.
            if (_IndexNextElement + 1 < DataSetLines.Count) return DataSetLines[_IndexNextElement + 1];
            else return null;
        }

        protected DataSetLine LookPreviousDataLine()
        {
            // Index 0 is returned as well, since it holds the first data line.
            if (_IndexNextElement - 1 >= 0) return DataSetLines[_IndexNextElement - 1];
            else return null;
        }

        /// <summary>
        /// Initialise le formateur avant de debuter la génération du document.
        /// </summary>
        public virtual void BeginRender()
        {
            // Reads the level and detail counts used to size _LastVisibleLevels.
            ReportDataSet.ObtainInfos(out _nbLevels, out _nbDetails);
            this.ReportLocalizedName = Report.GetName(this.ReportDataSet.RenderCulture);
            this.InvalidateReportSubName();

            // An empty reference title for the render culture is replaced by the translated
            // default, so legends and sort text always have a label.
            if (Report.RefTitle[this.ReportDataSet.RenderCulture] == "") Report.RefTitle[this.ReportDataSet.RenderCulture] = LoadPack.Translate(this.ReportDataSet.RenderCulture, "Référence");


            /* Remise à zéro des surveillances */
            this.SurveyReset();

            /* Initialisation des variables */
            _NbPages = 0;
            // Rewinds page numbering and cursors so the same formatter can render again.
            _NoPage = 0;
            _LastIndexLevel = 0;
            _LastIndexDetail = 0;
            _IndexNextElement = 0;

            /* Passer la première ligne si il faut ignorer les entêtes de colonnes du rapport */
            if ((Report.Options & ReportOptions.OmitFirstLine) > 0)
            {
                // Skipping index 0 makes the first data line never rendered.
                _IndexNextElement++;
            }

            _NbElementsInLevels = new int[this.ReportDataSet._nbLevels];
            _NbElementsInDetails = new int[this.ReportDataSet._nbDetails];

            for (int i = 0; i < _NbElementsInLevels.Length; i++) _NbElementsInLevels[i] = 0;
            for (int i = 0; i < _NbElementsInDetails.Length; i++) _NbElementsInDetails[i] = 0;
            _IndexNextLegend = 0;
            _IndexNextGraphique = 0;
            _IndexNextSortsLegend = 0;
            _IndexNextFilter = 0;
            _IndexNextComparativeFilter = 0;
            // Every render starts with the main filters section.
            _WhatIamDoing = WhatIamDoingType.RenderFilters;

            _LastVisibleLevels = new object[_nbLevels];

            // Remplir le dictionnaire des légendes du document
            Dictionary<string, VisualElementParameter> AffichageFilters = new Dictionary<string, VisualElementParameter>();
            // ResolveTitle must run before Title is read; only visible definitions become legend
            // entries.
            foreach (LevelParameter lp in ReportDataSet._LevelsDef)
            {
                lp.ResolveTitle(this.Report);
                if (lp.Visible)
                {
                    string Title = lp.Title[this.ReportDataSet.RenderCulture];
                    if (!AffichageFilters.ContainsKey(Title)) AffichageFilters.Add(Title, lp);
                }
            }
            foreach (DetailParameter dp in ReportDataSet._DetailsDef)
            {
                dp.ResolveTitle (this.Report);
                if (dp.Visible)
                {
                    string Title = dp.Title[this.ReportDataSet.RenderCulture];
                    if (!AffichageFilters.ContainsKey(Title)) AffichageFilters.Add(Title, dp);
                }
            }
            this._HaveMultiHeader = false;
            foreach (ColumnParameter cp in ReportDataSet._ColumnsDef)
            {
                cp.ResolveTitle (this.Report);
                if (cp.DetailsElement != null) cp.DetailsElement.ResolveTitle (this.Report);
                if (cp.Visible)
                {
                    // Any visible column with a non-empty header in the render culture turns on
                    // the multi-line header.
                    if (cp.Header[this.ReportDataSet.RenderCulture] != "") _HaveMultiHeader = true;

                    string Title = cp.CompleteLocalizedTitle;
                    if (!AffichageFilters.ContainsKey(Title)) AffichageFilters.Add(Title, cp);
                    if (cp.DetailsElement != null)
                    {
                        Title = cp.DetailsElement.CompleteLocalizedTitle;
                        if (!AffichageFilters.ContainsKey(Title)) AffichageFilters.Add(Title, cp.DetailsElement);
                    }
                }
            }
            // Snapshot of the distinct legend entries, consumed in order by the legend section of
            // RenderPage.
            this._vep_legends = new VisualElementParameter[AffichageFilters.Count];
            AffichageFilters.Values.CopyTo(this._vep_legends, 0);


            // Builds the statistics once here only to know whether images will be needed; they are
            // computed later in RenderPage.
            this._HaveGraphics = this.GetStatistiques().Count > 0;
            _GraphicsGenerated = false;

            // Raised last, so handlers see a fully reset formatter and resolved titles.
            if (this._BeginRenderEvent != null) { var args=new BeginRenderEventArgs(); args.ReportDataSet=this.ReportDataSet; this._BeginRenderEvent(this, args); }
        }

        /// <summary>
        /// Returns at most one Stat, built fresh on each call, and only when the PrimaryGraph
        /// option is set.
        /// </summary>
        private List<Stat> GetStatistiques()
        {
            List<Stat> Stats = new List<Stat>();
            if ((this.Report.Options & ReportOptions.PrimaryGraph) != 0) Stats.Add(this.BaseDataSet.MakeSyntheticGraph(null, this.Report.Options));
            return Stats;
        }

        /// <summary>
        /// Base returns no image, which drops the Stat; overrides produce the image to place in the
        /// graphics section.
        /// </summary>
        protected virtual XImage ComputeGraphique(Stat Statistique)
        {
            return null;
        }

        /// <summary>
        /// Call after the last page; disposes and forgets the images, while BeginRender resets
        /// _GraphicsGenerated so a new render recomputes them.
        /// </summary>
        public virtual void EndRender()
        {
            this._vep_legends = null;

            if (_Graphiques!=null)
            {
                foreach (XImage Xi in _Graphiques) Xi.Dispose();
                _Graphiques.Clear();
                _Graphiques = null;
            }
        }

        /// <summary>
        /// Height hooks: each returns the height it uses, and a true Evaluate or Simulate means
        /// measure without drawing. BeginPage may also move the starting Y through Position, and
        /// its return is subtracted from the free space.
        /// </summary>
        protected virtual double BeginPage(bool Evaluate, ref double Position)
        {
            return 0;
        }
        protected virtual double RenderColumnsHeader(double Position, bool Evaluate)
        {
            return 0;
        }
        /// <summary>
        /// Height reserved at the bottom of each page, subtracted before any content is placed.
        /// </summary>
        protected virtual double EndPage(bool Evaluate)
        {
            return 0;
        }
        /// <summary>
        /// Called once per page with the final Y; both callers ignore its return value.
        /// </summary>
        protected virtual double OnPrintedPageEnded(double Position, bool Evaluate)
        {
            return 0;
        }

        /// <summary>
        /// Called twice per shown line: first with true to measure, then with false to draw at the
        /// same position.
        /// </summary>
        protected virtual double RenderLine(double Position, DataSetLine Data, bool Evaluate)
        {
            return 0;
        }

        /// <summary>
        /// Sort legend rows are the two-element arrays of SortsExplained: a label and the text.
        /// </summary>
        protected virtual double RenderSortsLegendLine(double Position, string[] Element, bool Evaluate)
        {
            return 0;
        }
        /// <summary>
        /// Called at the top of the section on every page it appears on, even when resuming.
        /// </summary>
        protected virtual void StartRenderSortsLegend(double Position, bool Simulate)
        {
        }
        /// <summary>
        /// Its height is measured first and it is drawn only if it fits; it is also called to close
        /// the block when a row does not fit.
        /// </summary>
        protected virtual double EndRenderSortsLegend(double Position, bool Simulate)
        {
            return 0;
        }

        /// <summary>
        /// One call per entry of _vep_legends.
        /// </summary>
        protected virtual double RenderLegendLine(double Position, VisualElementParameter Element, bool Evaluate)
        {
            return 0;
        }
        protected virtual void StartRenderLegend(double Position, bool Simulate)
        {
        }
        protected virtual double EndRenderLegend(double Position, bool Simulate)
        {
            return 0;
        }

        /// <summary>
        /// One call per image in _Graphiques.
        /// </summary>
        protected virtual double RenderGraphique(double Position, XImage Graphique, bool Evaluate)
        {
            return 0;
        }
        protected virtual void StartRenderGraphiques(double Position, bool Simulate)
        {
        }
        protected virtual double EndRenderGraphiques(double Position, bool Simulate)
        {
            return 0;
        }

        

        /// <summary>
        /// MainFilter is true for TextualShowedFilters and false for
        /// TextualShowedComparativeFilters.
        /// </summary>
        protected virtual double RenderFilterLine(double Position, FilterShowData Filter, bool MainFilter, bool Evaluate)
        {
            return 0;
        }
        protected virtual void StartRenderFilters(double Position, bool MainFilter, bool Simulate)
        {
        }
        protected virtual double EndRenderFilters(double Position, bool MainFilter, bool Simulate)
        {
            return 0;
        }
        /// <summary>
        /// Closing block after the last data line; callers add 0.01 to its height, so it needs
        /// strictly more room than it reports.
        /// </summary>
        protected virtual double EndEditionRender(double Position, bool Simulate)
        {
            return 0;
        }

        /// <summary>
        /// Génération du message annonçant une alerte de calcul.
        /// </summary>
        /// <param name="Position">Position en Y à laquelle on doit générer le message.</param>
        /// <param name="Survey">Définition de l'alerte</param>
        /// <param name="Line">Ligne de données où l'alerte s'est déclenchée.</param>
        /// <param name="Simulate">La génération est-elle une simulation ?</param>
        /// <returns></returns>
        protected virtual double OnSurveyAlert(double Position, SurveyParameter Survey, DataSetLine Line, bool Simulate)
        {
            if (this._SurveyAlert != null)
            {
                SurveyAlertEventArgs theArgs = new SurveyAlertEventArgs(Position, Survey, Line, Simulate);
                this._SurveyAlert(this, theArgs);
                return theArgs.Position - Position;
            }
            return 0;
        }

        /// <summary>
        /// Usable page height in the same units as the hook heights; the base value 1 is only a
        /// default.
        /// </summary>
        protected virtual double GetPageSize()
        {
            return 1;
        }

        /// <summary>
        /// Unlike GetReportSubName, this carries no currency and defaults to RenderCulture.
        /// </summary>
        public string GetSubName(CultureInfo renderCulture=null)
        {
            if (renderCulture == null) renderCulture = this.RenderCulture;
            return this.BaseReport.GetSubName(renderCulture);
        }
        public string GetName(CultureInfo renderCulture = null)
        {
            if (renderCulture == null) renderCulture = this.RenderCulture;
            return this.BaseReport.GetName(renderCulture);
        }
        public CultureInfo GetRenderCulture()
        {
            return this.RenderCulture;
        }
        public bool IsLandscape { get { return (this.BaseReport.Options & ReportOptions.Landscape) > 0; } }
        /// <summary>
        /// Level is 1-based; formats the key last stored for that level, which is null until a line
        /// of that level has fitted on a page.
        /// </summary>
        public PrintableString GetCurrentLevel(int Level)
        {
            return this.ReportDataSet._LevelsDef[Level - 1].Format(this._LastVisibleLevels[Level - 1]);
        }

        /// <summary>
        /// Called from the base constructor; null means no preview actions.
        /// </summary>
        protected virtual IEnumerable<ReportFormaterPreviewAction> ObtainPreviewActionsList()
        {
            return null;
        }

        public VReport BaseReport { get { return this.Report; } }
        public DataSet BaseDataSet { get { return this.ReportDataSet; } }
        /// <summary>
        /// Null when the cursor is out of range, for instance once every line has been consumed.
        /// </summary>
        public DataSetLine CurrentDataLine { get { if (this._IndexNextElement >= this.DataSetLines.Count || this._IndexNextElement < 0) return null; else return this.DataSetLines[this._IndexNextElement]; } }

        /// <summary>
        /// Teste si la ligne de données passe le filtre préparé par le viewer.
        /// </summary>
        protected virtual bool ControlDataLine(DataSetLine DataLine)
        {
            return true;
        }

        /// <summary>
        /// Handler vous informant d'un changement de niveau dans les données à afficher.
        /// </summary>
        /// <param name="LastLevel">Ancient niveau du changement des données.</param>
        /// <param name="DataLine">Nouvelle ligne de données.</param>
        protected virtual void OnChangeLevel(int LastLevel, DataSetLine DataLine)
        {
        }

        /// <summary>
        /// Only read by ManualRenderPage, which ends the page after the current line if a line was
        /// already placed.
        /// </summary>
        protected virtual void ManualBreakPage()
        {
            this._NeedBreakPage = true;
        }
        /// <summary>
        /// Called after each line placed in manual mode.
        /// </summary>
        protected virtual void ManualMoveNextLine()
        {
            this.NoLineInLastBlock++;
        }
        /// <summary>
        /// Returning false means no manual line remains, so the closing block is attempted.
        /// </summary>
        protected virtual bool ManualMoveCurrentLine()
        {
            return false;
        }
        /// <summary>
        /// Measured with true first, then drawn with false at the same position if it fits.
        /// </summary>
        protected virtual double ManualRenderLine(double Position, bool Simulate)
        {
            return 0;
        }
        /// <summary>
        /// Same space computation as RenderPage, without the filter, legend and graphics sections.
        /// </summary>
        protected virtual bool ManualRenderPage(bool Simulate)
        {
            bool isLastPage = false;
            this._NbPages++;
            this._NoPage++;
            double posY = 0;
            double temp;

            double currentPageFreespace = 0;
            currentPageFreespace -= BeginPage(Simulate, ref posY);
            currentPageFreespace += GetPageSize();
            currentPageFreespace -= EndPage(Simulate);
            // Thrown when header and footer leave no room: page size 800, BeginPage 60 and EndPage
            // 40 leave 700, while 850 in total would throw.
            if (currentPageFreespace <= 0) throw new UEG_Exception(0x0200008C);
            double maxSpace = currentPageFreespace;
            this._NeedBreakPage = false;
            while (currentPageFreespace > 0)
            {
                if (!ManualMoveCurrentLine())
                {
                    // The 0.01 margin requires the closing block to fit strictly.
                    temp = this.EndEditionRender(posY, true) + 0.01;
                    if (temp > currentPageFreespace)
                    {
                        break;
                    }
                    // On a real pass the drawn height replaces the measured one.
                    if (!Simulate) temp = this.EndEditionRender(posY, Simulate);
                    currentPageFreespace -= temp;
                    posY += temp;

                    isLastPage = true;
                    break;
                }
                else
                {
                    temp = this.ManualRenderLine(posY, true);
                    if (temp > currentPageFreespace)
                    {
                        break;
                    }
                    if (!Simulate) this.ManualRenderLine(posY, Simulate);
                    posY += temp;
                    currentPageFreespace -= temp;
                    ManualMoveNextLine();

                    // Breaking only after space was used stops a break request at the top of a
                    // page from producing an empty page.
                    if (this._NeedBreakPage && maxSpace != currentPageFreespace)
                    {
                        break;
                    }
                }

            }
            OnPrintedPageEnded(posY, Simulate);

            // No space consumed means no progress, which would otherwise make callers loop forever
            // on empty pages.
            if (maxSpace == currentPageFreespace)
            {
                throw new UEG_Exception(0x0200008C);
            }
            return isLastPage;
        }
        protected virtual void OnBeforeEndEdition()
        {
        }
        /// <summary>
        /// Simule ou imprime dans le rapport une page et retourne si il reste ou non des éléments à afficher.
        /// </summary>
        /// <param name="Simulate">Est-ce une simulation ou une vraie génération ?</param>
        /// <returns>Si true, il n'y a plus d'éléments à afficher et rien d'autre n'est nécessaire faire d'autre, sinon on doit rappeler la méthode.</returns>
        public virtual bool RenderPage(bool Simulate)
        {
            // Images are computed lazily on the first call and kept until EndRender.
            if (this._HaveGraphics && !this._GraphicsGenerated)
            {
                List<Stat> Stats = this.GetStatistiques();
                if (Stats.Count > 0)
                {
                    this._Graphiques = null;
                    foreach (Stat aStat in Stats)
                    {
                        XImage theXImage = this.ComputeGraphique(aStat);
                        if (theXImage != null)
                        {
                            if (this._Graphiques == null) this._Graphiques = new List<XImage>();
                            this._Graphiques.Add(theXImage);
                        }
                    }
                }
                this._GraphicsGenerated = true;
            }

            // Manual mode bypasses every section and the data-line logic below.
            if (this._ManualMode) return this.ManualRenderPage(Simulate);

            bool isLastPage = false;
            
            this._NbPages++;
            this._NoPage++;
            double posY = 0;
            double temp;

            double currentPageFreespace = 0;
            currentPageFreespace -= BeginPage(Simulate, ref posY);
            currentPageFreespace += GetPageSize();
            currentPageFreespace -= EndPage(Simulate);
            if (currentPageFreespace <= 0) throw new UEG_Exception(0x0200008C);
            double maxSpace = currentPageFreespace;
            // Runs only in this state, with filters to show and the Filters option set; otherwise
            // the state moves straight on.
            if (this._WhatIamDoing == WhatIamDoingType.RenderFilters && this.Report.TextualShowedFilters.Count > 0 && (this.Report.Options & ReportOptions.Filters) > 0)
            {
                StartRenderFilters(posY, true, Simulate);
                while (currentPageFreespace > 0)
                {
                    if (_IndexNextFilter >= this.Report.TextualShowedFilters.Count)
                    {
                        // The closing block is measured first; if it does not fit, the state
                        // stays, so the next page calls StartRenderFilters again before closing.
                        temp = this.EndRenderFilters(posY, true, true);
                        if (temp > currentPageFreespace)
                        {
                            break;
                        }

                        if (!Simulate) EndRenderFilters(posY, true, false);
                        currentPageFreespace -= temp;
                        posY += temp;

                        this._WhatIamDoing = WhatIamDoingType.RenderComparativeFilters;
                        break;

                    }
                    FilterShowData Filter = this.Report.TextualShowedFilters[_IndexNextFilter];
                    temp = this.RenderFilterLine(posY, Filter, true, true);

                    // Strict comparison: a line whose height equals the remaining space waits for
                    // the next page; with 20 left, a 20-high line is deferred.
                    if (temp < currentPageFreespace)
                    {
                        if (!Simulate) this.RenderFilterLine(posY, Filter, true, false );
                    }
                    else
                    {
                        // Closes the block on this page; the index is not advanced, so the same
                        // filter is retried first on the next page.
                        EndRenderFilters(posY, true, Simulate);
                        break;
                    }
                    currentPageFreespace -= temp;
                    posY += temp;

                    this._IndexNextFilter++;
                }
            }
            else if (this._WhatIamDoing == WhatIamDoingType.RenderFilters) this._WhatIamDoing = WhatIamDoingType.RenderComparativeFilters;

            // Same pattern as the main filters, with MainFilter false.
            if (this._WhatIamDoing == WhatIamDoingType.RenderComparativeFilters && this.Report.TextualShowedComparativeFilters.Count > 0 && (this.Report.Options & ReportOptions.Filters) > 0)
            {
                StartRenderFilters(posY, false, Simulate);
                while (currentPageFreespace > 0)
                {
                    if (_IndexNextComparativeFilter >= this.Report.TextualShowedComparativeFilters.Count)
                    {
                        temp = this.EndRenderFilters(posY, false, true);
                        if (temp > currentPageFreespace)
                        {
                            break;
                        }

                        if (!Simulate) EndRenderFilters(posY, false, false);
                        currentPageFreespace -= temp;
                        posY += temp;

                        this._WhatIamDoing = WhatIamDoingType.RenderSortsLegend;

                        break;

                    }
                    FilterShowData Filter = this.Report.TextualShowedComparativeFilters[_IndexNextComparativeFilter];
                    temp = this.RenderFilterLine(posY, Filter, false, true);

                    if (temp < currentPageFreespace)
                    {
                        if (!Simulate) this.RenderFilterLine(posY, Filter, false, false);
                    }
                    else
                    {
                        EndRenderFilters(posY, false, Simulate);
                        break;
                    }
                    currentPageFreespace -= temp;
                    posY += temp;

                    this._IndexNextComparativeFilter++;
                }

            }
            else if (this._WhatIamDoing == WhatIamDoingType.RenderComparativeFilters) this._WhatIamDoing = WhatIamDoingType.RenderSortsLegend;

            // No count check here: with an empty SortsExplained the section goes straight to its
            // closing block.
            if (this._WhatIamDoing == WhatIamDoingType.RenderSortsLegend && (this.Report.Options & ReportOptions.SortLegend) > 0)
            {
                StartRenderSortsLegend(posY, Simulate);
                while (currentPageFreespace > 0)
                {
                    if (_IndexNextSortsLegend >= this.SortsExplained.Count)
                    {
                        temp = this.EndRenderSortsLegend(posY, true);
                        if (temp > currentPageFreespace)
                        {
                            break;
                        }

                        if (!Simulate) EndRenderSortsLegend(posY, false);
                        currentPageFreespace -= temp;
                        posY += temp;

                        this._WhatIamDoing = WhatIamDoingType.RenderLegend;

                        break;

                    }
                    string[] Line = this.SortsExplained[this._IndexNextSortsLegend];
                    temp = this.RenderSortsLegendLine(posY, Line, true);

                    if (temp < currentPageFreespace)
                    {
                        if (!Simulate) this.RenderSortsLegendLine(posY, Line, false);
                    }
                    else
                    {
                        EndRenderSortsLegend(posY, Simulate);
                        break;
                    }
                    currentPageFreespace -= temp;
                    posY += temp;

                    this._IndexNextSortsLegend++;
                }

            }
            else if (this._WhatIamDoing == WhatIamDoingType.RenderSortsLegend) this._WhatIamDoing = WhatIamDoingType.RenderLegend;

            // Runs whatever the options, relying on _vep_legends built by BeginRender.
            if (this._WhatIamDoing == WhatIamDoingType.RenderLegend)
            {
                StartRenderLegend(posY, Simulate);
                while (currentPageFreespace > 0)
                {
                    if (_IndexNextLegend >= this._vep_legends.Length)
                    {
                        temp = this.EndRenderLegend(posY, true);
                        if (temp > currentPageFreespace)
                        {
                            break;
                        }

                        if (!Simulate) EndRenderLegend(posY, false);
                        currentPageFreespace -= temp;
                        posY += temp;

                        this._WhatIamDoing = WhatIamDoingType.RenderGraphiques;

                        break;

                    }
                    VisualElementParameter vep = this._vep_legends[this._IndexNextLegend];
                    temp = this.RenderLegendLine(posY, vep, true);

                    if (temp < currentPageFreespace)
                    {
                        if (!Simulate)
                        {
                            this.RenderLegendLine(posY, vep, false);
                        }
                    }
                    else
                    {

                        EndRenderLegend(posY, Simulate);
                        break;
                    }
                    currentPageFreespace -= temp;
                    posY += temp;

                    this._IndexNextLegend++;
                }

            }
            else if (this._WhatIamDoing == WhatIamDoingType.RenderLegend) this._WhatIamDoing = WhatIamDoingType.RenderGraphiques;

            // With _Graphiques null only StartRenderGraphiques runs and the state stays
            // RenderGraphiques, so later pages take this branch again.
            if (this._WhatIamDoing == WhatIamDoingType.RenderGraphiques)
            {
                StartRenderGraphiques(posY, Simulate);
                if (this._Graphiques != null)
                {
                    while (currentPageFreespace > 0)
                    {
                        if (_IndexNextGraphique >= this._Graphiques.Count)
                        {
                            temp = this.EndRenderGraphiques(posY, true);
                            if (temp > currentPageFreespace)
                            {
                                break;
                            }

                            if (!Simulate) EndRenderGraphiques(posY, false);
                            currentPageFreespace -= temp;
                            posY += temp;

                            this._WhatIamDoing = WhatIamDoingType.RenderEdition;

                            break;

                        }
                        XImage Image = this._Graphiques[this._IndexNextGraphique];
                        temp = this.RenderGraphique(posY, Image, true);

                        if (temp < currentPageFreespace)
                        {
                            if (!Simulate) this.RenderGraphique(posY,
                                Image,
                                false);
                        }
                        else
                        {
                            EndRenderGraphiques(posY, Simulate);
                            break;
                        }
                        currentPageFreespace -= temp;
                        posY += temp;

                        this._IndexNextGraphique++;
                    }
                }
            }
            else if (this._WhatIamDoing != WhatIamDoingType.RenderEdition)
            {
                temp = this.RenderColumnsHeader(posY, Simulate);
                currentPageFreespace -= temp;
                posY += temp;
            }
            // The data-line loop runs on every page with whatever space the sections left. The
            // count of lines placed on this page decides when the column header is added and is
            // passed to Survey.Check.
            int WrotedElementsInPage = 0;
            this.NoLineInLastBlock = 0;
            while (currentPageFreespace > 0)
            {
                // End of data: OnBeforeEndEdition runs on each attempt, so more than once if the
                // closing block must wait for another page.
                if (_IndexNextElement >= this.DataSetLines.Count)
                {
                    OnBeforeEndEdition();
                    temp = this.EndEditionRender(posY, true) + 0.01;
                    if (temp > currentPageFreespace)
                    {
                        break;
                    }
                    if (!Simulate) temp = this.EndEditionRender(posY, Simulate) + 0.01;
                    currentPageFreespace -= temp;
                    posY += temp;

                    isLastPage = true;
                    break;

                }

                DataSetLine ligne = this.DataSetLines[_IndexNextElement];

                /*
                 * Attention:
                 * Il y a aussi un controle fait plus tard 
                 * pour la limitation des résultats du rapport.
                 */
                if (this.ControlDataLine(ligne))
                {
                    bool linelimited = true;
                    // -1 for a line of level 0; only used where Level is positive.
                    int indexelementsinlevel = ligne.Level - 1;
                    
                    // Detail lines: a change of detail level zeroes the counters from that level
                    // down. linelimited becomes false once LimitResults is reached; with a limit
                    // of 3, the fourth consecutive line of that detail level is refused.
                    if (ligne.DetailLevel > 0)
                    {
                        if (this._LastIndexDetail != ligne.DetailLevel)
                        {
                            for (int ii = ligne.DetailLevel - 1; ii < this._NbElementsInDetails.Length; ii++) this._NbElementsInDetails[ii] = 0;
                        }
                        if (this.ReportDataSet._DetailsDef[ligne.DetailLevel - 1].LimitResults > 0 && this.ReportDataSet._DetailsDef[ligne.DetailLevel - 1].LimitResults <= this._NbElementsInDetails[ligne.DetailLevel - 1]) linelimited = false;
                    }
                    else
                    {
                        if (ligne.Level > 0)
                        {
                            // Same limit check for group lines, also notifying OnChangeLevel of
                            // the previous level.
                            if (this._LastIndexLevel != ligne.Level)
                            {
                                for (int ii = indexelementsinlevel; ii < this._NbElementsInLevels.Length; ii++) this._NbElementsInLevels[ii] = 0;
                                this.OnChangeLevel(this._LastIndexLevel, ligne);
                            }
                            if (this.ReportDataSet._LevelsDef[indexelementsinlevel].LimitResults > 0 && this.ReportDataSet._LevelsDef[indexelementsinlevel].LimitResults <= this._NbElementsInLevels[indexelementsinlevel]) linelimited = false;
                        }
                    }

                    // linelimited true means the line is within its limit.
                    if (linelimited && ligne.IsShown())
                    {
                        /* Détection d'un saut de page */
                        if (ligne.DetailLevel == 0 && WrotedElementsInPage > 0)
                        {
                            // Il faut réaliser essayer de faire un saut de page si on prends un nouveau regroupement.
                            if (this._IndexNextElement > 1 && ligne.Level > 0 && this.ReportDataSet._LevelsDef[indexelementsinlevel].BreakPage)
                            {
                                break;
                            }
                        }
                        // Without a total the line takes no height and is not drawn, yet counters
                        // and surveys are still processed.
                        bool provideTotal = true;
                        if (ligne.Level > 0)
                        {
                            if (!ligne.Set._LevelsDef[ligne.Level - 1].ProvideTotal) provideTotal = false;
                            if (ligne.DetailLevel > 0)
                            {
                                if (!ligne.Set._DetailsDef[ligne.DetailLevel - 1].ProvideTotal) provideTotal = false;
                            }
                        }
                        /* On itère le nombre de lignes consolidées qui n'ont pas été détaillées */
                        if (ligne.Level == this.ReportDataSet._nbLevels)
                        {
                            if (ligne.DetailLevel == 0) this.NoLineInLastBlock++;
                        }
                        else this.NoLineInLastBlock = 0;

                        if (provideTotal) temp = this.RenderLine(posY, ligne, true
                                            );
                        else temp = 0;

                        bool surveyAlarmActivated = false;
                        // Measuring pass: every survey that triggers adds its alert height to the
                        // line height.
                        foreach (SurveyParameter Survey in this.ReportDataSet._SurveysDef)
                        {
                            if (Survey.Check(ligne, WrotedElementsInPage == 0))
                            {
                                temp += OnSurveyAlert(posY, Survey, ligne, true);
                                surveyAlarmActivated = true;
                            }
                        }

                        if (provideTotal)
                        {
                            // The first line of a page must fit together with the column header,
                            // strictly; otherwise the page ends before it.
                            if (WrotedElementsInPage == 0)
                            {
                                double entete = this.RenderColumnsHeader(posY, true);
                                if (currentPageFreespace > entete + temp)
                                {
                                    if (!Simulate) this.RenderColumnsHeader(posY, Simulate);
                                    currentPageFreespace -= entete;
                                    posY += entete;
                                }
                                else
                                {
                                    break;
                                }
                            }
                            if (temp < currentPageFreespace)
                            {
                                // Stored in simulation too, so GetCurrentLevel matches the page
                                // being measured.
                                if (ligne.Level > 0 && ligne.DetailLevel == 0) this._LastVisibleLevels[indexelementsinlevel] = ligne.Key;
                                if (!Simulate)
                                {
                                    double currentOffset = 0;
                                    if (surveyAlarmActivated)
                                    {
                                        // Real pass: alerts found in the measuring pass are drawn
                                        // above the line, each one pushing the offset down.
                                        foreach (SurveyParameter Survey in this.ReportDataSet._SurveysDef)
                                        {
                                            if (Survey.LookChecked())
                                                currentOffset += this.OnSurveyAlert(posY + currentOffset, Survey, ligne, false);
                                        }
                                    }
                                    // The line is drawn below any alerts, at the offset they
                                    // consumed.
                                    this.RenderLine(posY + currentOffset, ligne, Simulate);

                                    this._LastVisibleLine = ligne;
                                }
                                WrotedElementsInPage++;
                            }
                            else
                            {
                                break;
                            }
                        }

                        //Comptage des éléments des l'entête actuelle.

                        if (ligne.DetailLevel > 0) this._NbElementsInDetails[ligne.DetailLevel - 1] += 1;
                        else if (ligne.Level > 0) this._NbElementsInLevels[indexelementsinlevel] += 1;

                        _LastIndexLevel = ligne.Level;
                        _LastIndexDetail = ligne.DetailLevel;

                        // temp already includes the alert heights added above.
                        currentPageFreespace -= temp;
                        posY += temp;

                    }
                    else
                    {
                        // Hidden or over-limit line: its subtree is skipped. For a limited level-2
                        // line, ColonneMaximum is 1, so every following line deeper than level 1
                        // is passed over; a hidden line within its limit keeps 2 and skips only
                        // deeper lines.
                        _LastIndexLevel = ligne.Level;
                        _LastIndexDetail = ligne.DetailLevel;
                        /* On va chercher la prochaine ligne qui soit un total de ce qui n'a pas été imprimé */
                        if (ligne.DetailLevel > 0)
                        {
                            int ColonneMaximum = ligne.DetailLevel;
                            if (!linelimited) ColonneMaximum--;
                            do
                            {
                                _IndexNextElement += 1;
                                if (_IndexNextElement >= this.DataSetLines.Count)
                                {
                                    break;
                                }
                                ligne = this.DataSetLines[_IndexNextElement];
                            }
                            while (ligne.DetailLevel > ColonneMaximum);
                            // Steps back onto the last skipped line so the increment at the end of
                            // the loop lands on the first line kept; at the end of data this
                            // leaves the cursor at Count.
                            _IndexNextElement -= 1;
                        }
                        else
                        {
                            int ColonneMaximum = ligne.Level;
                            if (!linelimited) ColonneMaximum--;
                            do
                            {
                                _IndexNextElement += 1;
                                if (_IndexNextElement >= this.DataSetLines.Count)
                                {
                                    break;
                                }
                                ligne = this.DataSetLines[_IndexNextElement];
                            }
                            while (ligne.Level > ColonneMaximum);
                            _IndexNextElement -= 1;
                        }
                    }
                }
                else
                {
                    // Filtered-out lines only update the last level and detail; no counter reset
                    // or OnChangeLevel happens.
                    _LastIndexLevel = ligne.Level;
                    _LastIndexDetail = ligne.DetailLevel;
                }
                _IndexNextElement += 1;

            }
            OnPrintedPageEnded(posY, Simulate);

            if (maxSpace == currentPageFreespace)
            {
                // détection de boucle sans génération, erreur fatale
                throw new UEG_Exception(0x0200008C);
            }
            return isLastPage;
        }

        /// <summary>
        /// Génération du rapport en fonction du générateur <see cref="DataSet"/>.
        /// </summary>
        public virtual void Render(DataSet DataSet)
        {
            // Binds the data set and report; BeginRender and RenderPage must be called afterwards
            // to lay out pages.
            this.ReportDataSet = DataSet;
            this.Report = this.ReportDataSet.Report;
            this.DataSetLines = ReportDataSet.Datas;

            this.SortsExplained.Clear();
            // The sort text comes only from the first level's SortDescription.
            if (this.ReportDataSet._LevelsDef.Length > 0 && this.ReportDataSet._LevelsDef[0].SortDescription.ToSort.Count > 0)
            {
                DataSetSorter ds = this.ReportDataSet._LevelsDef[0].SortDescription;
                string txt = "";
                // Each criterion is formatted with an empty first argument, producing prefix plus
                // title. After concatenation, the prefix that Format(fmt, "", "") yields is cut
                // off once at the start: criteria A then B give "A (order), puis par B (order)".
                string fmt = LoadPack.Translate(this.ReportDataSet.RenderCulture, "{0}, puis par {1}");
                foreach (DataSetSorter.Descriptor d in ds.ToSort)
                {
                    if (d.Order != ReportSortOrder.NotSorted)
                    {
                        if (d.Column != null)
                        {
                            txt += string.Format(fmt, "", d.Column.CompleteLocalizedTitle) + " (" + EnumDescription.ReturnDescription(this.ReportDataSet.RenderCulture, d.Order).ToLower() + ")";
                        }
                        else
                        {
                            // A criterion without a column and with an empty ColumnUID stands for
                            // the reference column; other criteria without a column are left out.
                            if (d.ColumnUID == "")
                            {
                                // Render runs before BeginRender fills an empty reference title,
                                // hence the fallback here.
                                string zText = this.Report.RefTitle[this.ReportDataSet.RenderCulture];
                                if (zText == "") zText = LoadPack.Translate(this.ReportDataSet.RenderCulture, "Référence");
                                txt += string.Format(fmt, "", zText) + " (" + EnumDescription.ReturnDescription(this.ReportDataSet.RenderCulture, d.Order).ToLower() + ")";
                            }
                        }
                    }
                }
                // Adds one row, a translated label and the text, only when at least one criterion
                // was described.
                if (txt.Length > 0) this.SortsExplained.Add(
                    new string[] { LoadPack.Translate(this.ReportDataSet.RenderCulture, "Tri de l'édition"), txt.Substring(string.Format(fmt, "", "").Length) }
                    );
            }
            DataSet.InitBiggestValues();
        }
        /// <summary>
        /// Reuses another formatter's data set, so that formatter must already have been given one
        /// through Render.
        /// </summary>
        public void Render(VReportFormater Formater)
        {
            this.Render(Formater.ReportDataSet);
        }
        /// <summary>
        /// Raw cursor value, counting skipped and filtered lines; equals the line count once the
        /// data is consumed.
        /// </summary>
        public int GetRenderingLineIndex()
        {
            return this._IndexNextElement;
        }
    }
}
