/*
 * Shows an installed report's title with a preview button and computes that report on a fixed XML
 * filter. Pressing Aperçu, or showing the window when AutoStart is set, runs Calculer as a
 * background Traitment. The first run reads the report by uid, raises AfterFirstReportLoad and
 * sets the title through Invoke, then caches the report in _Report. Each run applies the filter,
 * computes the report and renders it into a PrintableFormater, and the completion handler opens a
 * preview from that formatter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DesignProgress;
using LoadResources;
using ManagedReports;
using MelnoBex;
using MReportDesigner.Manager;
using ObnoTor;
using TemplateObjet;
using VReport.Formaters;

namespace MReportDesigner.UI.Manager
{
    /// <summary>
    /// Édition d'une analyse installée (mr_report.uid_export) sur un filtre donné : l'analyse est
    /// lue (AfterFirstReportLoad permet d'en ajuster les paramètres), puis calculée et montrée en
    /// aperçu avant impression ; AutoStart la lance dès l'ouverture de la fenêtre.
    /// </summary>
    public class ReportBuilder : VForm
    {
        /// <summary>
        /// Carries the report just read, so subscribers can adjust it before its first compute.
        /// </summary>
        public class AfterFirstReportLoadEventArgs : EventArgs
        {
            public readonly ManagedReport Report;

            public AfterFirstReportLoadEventArgs(ManagedReport Report)
            {
                this.Report = Report;
            }
        }

        public delegate void AfterFirstReportLoadEventHandler(ReportBuilder Source, AfterFirstReportLoadEventArgs e);

        /// <summary>L'analyse vient d'être lue, avant son premier calcul.</summary>
        public event AfterFirstReportLoadEventHandler AfterFirstReportLoad = null;

        private readonly string _Uid;
        private readonly string _XMLFilter;
        /// <summary>
        /// Stays null until a load succeeds, so a failed load is retried on the next run, and the
        /// event fires only once per window.
        /// </summary>
        private FEManagedReport _Report = null;
        private VLabel vLabelTitre;

        public ReportBuilder(string Uid, string XMLFilter, bool AutoStart)
        {
            _Uid = Uid;
            _XMLFilter = XMLFilter;
            Text = LoadPack.Translate("Édition");
            ClientSize = new Size(360, 90);
            vLabelTitre = new VLabel();
            vLabelTitre.SetBounds(10, 10, 340, 40);
            VButton vApercu = new VButton();
            vApercu.Text = LoadPack.Translate("&Aperçu");
            vApercu.SetBounds(190, 55, 75, 25);
            vApercu.Click += delegate { Calculer(); };
            VButton vFermer = new VButton();
            vFermer.Text = LoadPack.Translate("&Fermer");
            vFermer.SetBounds(275, 55, 75, 25);
            vFermer.Click += delegate { Close(); };
            Controls.AddRange(new Control[] { vLabelTitre, vApercu, vFermer });
            CancelButton = vFermer;
            // With AutoStart, the compute begins when the window is first shown, as if Aperçu had
            // been pressed.
            if (AutoStart)
                Shown += delegate { Calculer(); };
        }

        /// <summary>Lit l'analyse (la première fois), la calcule sur le filtre et en ouvre l'aperçu.</summary>
        private void Calculer()
        {
            Traitment Calcul = new Traitment(LoadPack.Translate("Calcul de l'édition"));
            Calcul.TraitmentProc += delegate (Traitment Source, ProgressStats Stats)
            {
                if (_Report == null)
                {
                    FEManagedReport Report = new FEManagedReport();
                    // A false result means no row matched the uid; the exception ends the run with
                    // an error, so no preview opens.
                    if (!Report.LoadReportFromBdd(Source, null, _Uid))
                        throw new Exception(LoadPack.StringFormat("L'analyse {0} n'est pas installée", _Uid));
                    // Invoke runs the event and the label update on the window's thread, and the
                    // background proc waits for them.
                    Invoke((MethodInvoker)delegate
                    {
                        if (AfterFirstReportLoad != null)
                            AfterFirstReportLoad(this, new AfterFirstReportLoadEventArgs(Report));
                        vLabelTitre.Text = Report.Parametres.Title.Translate();
                    });
                    // The report is cached only after subscribers have seen it, so their changes
                    // are in place before Compute.
                    _Report = Report;
                }
                // A fresh filter component is built on every run and given the same XML, then set
                // on the cached report.
                Filters.FilterComponent Filtre = _Report.GetNewFilterComponent();
                Filtre.XMLFilter = _XMLFilter;
                _Report.SetFilters(Filtre);
                PrintableFormater Formater = new PrintableFormater();
                Formater.Render(_Report.Compute(Source, new ManagedReport.MngReportArgs(null)));
                // The rendered formatter reaches the completion handler through ContextReturnData.
                Source.ContextReturnData = Formater;
            };
            Calcul.TraitmentComplete += delegate (Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // The preview opens only when the run ended without an error.
                if (Error == null)
                    LienSGBDM.Impressions.VPreviewWindow.CreatePreviewBox((IPrintableFormater)Source.ContextReturnData);
            };
            Calcul.BeginExecute(this);
        }
    }
}
