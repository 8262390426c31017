using System.Globalization;
using System.IO;
using CustomReports;
using CustomReports.Description;
using norroZo.Parametre;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using VReport.Renderer;
using web_ui.Connectors;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// A customisable document (012): its layout is declared as a user setting, as 051 declares the
    /// "BON_CDE" purchase order, read back from the user's settings and printed to PDF.
    /// </summary>
    public class CustomReportsTests
    {
        private static readonly CultureInfo Fr = new CultureInfo("fr-FR");

        static CustomReportsTests()
        {
            new VReport.ParametresPlugin().SetParamsList(Parametre.Params.Set);
            PolicesDejaVu.Installe();
        }

        [Fact]
        public void LayoutDeclaredAsASettingIsPrintedToPdf()
        {
            Parametre.Params.Set.AddParam(CustomReport.CreateDefaultForReport("TEST_BON",
                new CustomReportDesc("entcde.no_entcde",
                    new CustomReportGroupDesc(null,
                        new ConnectorDesc.From("1", "entcde", "entcde.no_entcde IN (##FILTRE0##)"),
                        new CustomReportBlock().SetBackColor(System.Drawing.Color.IndianRed).SetColor(System.Drawing.Color.Black).AddItem(
                            new CRItem().SetPosition(0, 0).SetFontSizeModifier(4).SetDimension(180, 10).SetText("Bon de commande").SetAlign(CRTextAlign.BottomRight)),
                        new CustomReportBlock().SetBackColor(System.Drawing.Color.LightBlue).AddItem(
                            new CRItem().SetPosition(0, 0).SetDimension(180, 10).SetText("pied de page").SetAlign(CRTextAlign.MiddleLeft))))
                .AddGroup(new CustomReportLevelableGroupDesc(
                    new ConnectorDesc.From(null, "detcde LEFT JOIN ligcde ON (ligcde.no_ligcde = detcde.no_ligcde)", "ligcde.no_entcde IN (##FILTRE0##)"),
                    new CustomReportBlock().AddItem(new CRItem().SetPosition(0, 0).SetDimension(180, 10).SetText("Lignes").SetAlign(CRTextAlign.MiddleLeft)),
                    null))));
            IParamsValues Utilisateur = MetierParametre.CreateFromMagasinProfil((IOLicence.IOLicence)null, Parametre.Params.Set,
                new MetierParametre.ParamLocationParam(ParamLocation.User, ParamLocation.COMPANY), "", "");

            CustomReport Bon = new CustomReport(Utilisateur, "test_bon");
            Assert.Equal("entcde.no_entcde", Bon.ReportDescription.Entity);

            CustomReportFormater Edition = new CustomReportFormater(Bon, Utilisateur, Fr);
            using (MemoryStream Flux = new MemoryStream())
            {
                new PDF(Edition).Render(new ProgressTraitment(), Utilisateur, Flux);
                using (PdfDocument Doc = PdfReader.Open(new MemoryStream(Flux.ToArray()), PdfDocumentOpenMode.Import))
                    Assert.Equal(1, Doc.PageCount);
            }
        }
    }
}
