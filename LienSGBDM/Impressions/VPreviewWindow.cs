using System.Windows.Forms;
using VReport.Formaters;

namespace LienSGBDM.Impressions
{
    /// <summary>
    /// Fenêtre d'aperçu avant impression d'un imprimable VReport
    /// </summary>
    public static class VPreviewWindow
    {
        /// <summary>
        /// Ouvre l'aperçu du formateur (rendu par VReport.Renderer.PrintDocument)
        /// </summary>
        public static void CreatePreviewBox(IPrintableFormater Formater)
        {
            VReport.Renderer.PrintDocument document = new VReport.Renderer.PrintDocument(Formater);

            using (PrintPreviewDialog preview = new PrintPreviewDialog())
            {
                preview.Document = document.WindowsDocument;
                preview.Text = document.WindowsDocument.DocumentName;
                preview.ShowDialog();
            }
        }
    }
}
