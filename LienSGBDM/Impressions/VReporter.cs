using System;
using System.Globalization;
using System.Windows.Forms;
using DesignProgress;
using LoadResources;
using TemplateObjet;

namespace LienSGBDM.Impressions
{
    /// <summary>
    /// Construction d'un rapport VReport en tâche de fond puis ouverture de son aperçu
    /// </summary>
    public static class VReporter
    {
        /// <summary>
        /// Construit le rapport sur les connexions de l'application et ouvre l'aperçu avant impression
        /// </summary>
        public static void BuildAndPreview(Form Owner, VReport.VReport Report, CultureInfo RenderCulture)
        {
            Traitment Creation = new Traitment(LoadPack.StringFormat("Edition des {0}", Report));
            Report.OnCreateTraitment(Creation);
            Creation.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                Source.ContextReturnData = Report.Build(SGBDM.ListeConnexions, Source, RenderCulture);
            };
            Creation.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error == null)
                    VPreviewWindow.CreatePreviewBox((VReport.Formaters.IPrintableFormater)Source.ContextReturnData);
            };
            Creation.BeginExecute(Owner);
        }
    }
}
