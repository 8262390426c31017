using System;
using System.Windows.Forms;
using DesignProgress;
using LoadResources;
using ManagedReports;
using ObnoTor.FormFlottante;
using TemplateObjet;

namespace MReportDesigner.Manager
{
    /// <summary>
    /// Sorte de fiche dont un onglet d'analyses fait partie
    /// </summary>
    public enum TypeMiniReport
    {
        /// <summary>fiche stock d'un modèle (020)</summary>
        MiniReportFiche
    }

    /// <summary>
    /// Onglet d'une fiche qui liste les analyses (mr_report) du profil ; la fiche lui donne les
    /// éléments (numéros de critères) qu'elle montre, et l'analyse choisie est calculée sur leurs
    /// modèles puis montrée en graphique (ManagedReport.MakeSyntheticGraph).
    /// </summary>
    public class MiniReporterTab : TabForm
    {
        private CategoriseurAnalyses categoriseurAnalyses1;
        private GraphStat.Statistique statistique1;
        private TypeMiniReport _TypeRapport = TypeMiniReport.MiniReportFiche;
        private string[] _NoElems = new string[0];
        private ManagedReport _Report = null;

        public MiniReporterTab()
        {
            categoriseurAnalyses1 = new CategoriseurAnalyses();
            categoriseurAnalyses1.Dock = DockStyle.Left;
            categoriseurAnalyses1.Width = 220;
            categoriseurAnalyses1.Name = "categoriseurAnalyses1";
            categoriseurAnalyses1.CanCreate(false);
            categoriseurAnalyses1.SelectedReport += delegate(CategoriseurAnalyses Source, CategoriseurAnalyses.SelectedReportEventArgs Args)
            {
                _Report = Args.SelectedReport;
                Calcule();
            };
            statistique1 = new GraphStat.Statistique();
            statistique1.Dock = DockStyle.Fill;
            statistique1.Name = "statistique1";
            Controls.Add(statistique1);
            Controls.Add(categoriseurAnalyses1);
        }

        /// <summary>
        /// Sorte de fiche de l'onglet : la liste des analyses se lit alors
        /// </summary>
        public void TypeRapport(TypeMiniReport Type)
        {
            _TypeRapport = Type;
            if (!Parametre.Params.DesignMode)
                categoriseurAnalyses1.LoadAnalyses();
        }

        /// <summary>
        /// Eléments de la fiche (numéros) sur lesquels portent les analyses
        /// </summary>
        public void SetNoElem(string[] NoElems)
        {
            _NoElems = NoElems ?? new string[0];
            Calcule();
        }

        /// <summary>
        /// La liste de la fiche a changé de ligne : l'analyse porte sur son critère
        /// </summary>
        public override void ContextControlChanged(Control ContextControl, bool IsVisible)
        {
            base.ContextControlChanged(ContextControl, IsVisible);
            if (ContextControl is Listes.ListeAvecBouton && ((Listes.ListeAvecBouton)ContextControl).ChampDeReference != null)
                SetNoElem(new string[] { Convert.ToString(((Listes.ListeAvecBouton)ContextControl).ChampDeReference) });
        }

        /// <summary>
        /// Calcule l'analyse choisie sur les modèles des critères de la fiche et en montre le graphique
        /// </summary>
        private void Calcule()
        {
            ManagedReport Report = _Report;
            string[] NoElems = _NoElems;
            if (Report == null || NoElems.Length == 0 || Parametre.Params.DesignMode)
                return;
            Traitment Calcul = new Traitment(LoadPack.Translate("Calcul de l'analyse"));
            Calcul.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                Report.LoadReport(Source);
                // Les modèles des critères, retenus par le filtre de l'analyse
                Filters.FilterComponent Modeles = Report.GetNewFilterComponent();
                Modeles.FilterQuery(PlugIns.PluginSelectModele.SQL);
                Modeles.ExcludeAll("Modele");
                RepGestionSQL.SQLDirectReader Lecture = new RepGestionSQL.SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions,
                    "SELECT DISTINCT no_modele FROM critmod WHERE no_critmod IN (" + DalvaFen.StringSQL.GenerationIN(NoElems) + ")");
                Lecture.DatasTraitment += delegate(RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult Result)
                {
                    while (Result.DataReader.Read())
                        Modeles.Include("Modele", Convert.ToString(Result.DataReader.GetValue(0)));
                };
                Lecture.Execute(Source);
                Filters.FilterComponent Filtre = Report.GetNewFilterComponent();
                Filtre.XMLFilter = Modeles.XMLFilter;
                Report.SetFilters(Filtre);
                Source.ContextReturnData = Report.Compute(Source, new ManagedReport.MngReportArgs(null));
            };
            Calcul.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error != null || Report != _Report) return;
                VReport.ReportDatas.DataSet Donnees = (VReport.ReportDatas.DataSet)Source.ContextReturnData;
                statistique1.BeginGraph();
                try
                {
                    Report.MakeSyntheticGraph(Donnees, statistique1.Stat, Donnees.Report.Options);
                }
                finally
                {
                    statistique1.EndGraph();
                }
            };
            Calcul.BeginExecute(FindForm());
        }
    }
}
