using System;
using System.Windows.Forms;
using ObnoTor.FormFlottante;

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
    /// éléments (numéros) qu'elle montre.
    /// </summary>
    public class MiniReporterTab : TabForm
    {
        private CategoriseurAnalyses categoriseurAnalyses1;
        private TypeMiniReport _TypeRapport = TypeMiniReport.MiniReportFiche;
        private string[] _NoElems = new string[0];

        public MiniReporterTab()
        {
            categoriseurAnalyses1 = new CategoriseurAnalyses();
            categoriseurAnalyses1.Dock = DockStyle.Fill;
            categoriseurAnalyses1.Name = "categoriseurAnalyses1";
            categoriseurAnalyses1.CanCreate(false);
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
        }
    }
}
