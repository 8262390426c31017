using System.Drawing;
using System.Globalization;
using System.IO;
using System;
using System.Diagnostics;
using EditionsSpec.Etiquettes;
using EditionsSpec.TravailPrepare;
using norroZo.Parametre;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Etiquette;
using VReport.Formaters;
using VReport.Renderer;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// A label sheet (051 PlancheEtiquettes) printed to PDF: the sheet builds with its own default
    /// formater (PlancheEtiquettesFormater, given the used-slot offset of the configuration) and
    /// VReport.Renderer.PDF writes the pages. The article rows stand for the stock query.
    /// </summary>
    public class PlancheEtiquettesTests
    {
        private static readonly CultureInfo Fr = new CultureInfo("fr-FR");

        static PlancheEtiquettesTests()
        {
            new VReport.ParametresPlugin().SetParamsList(Parametre.Params.Set);
            PolicesDejaVu.Installe();
        }

        /// <summary>Sheet whose rows are given (article, quantity of labels, designation).</summary>
        private class PlancheArticles : PlancheEtiquettes
        {
            private readonly object[][] _Lignes;

            public PlancheArticles(Etiquette Etiquette, params object[][] Lignes)
                : base(MetierParametre.CreateFromMagasinProfil((IOLicence.IOLicence)null, Parametre.Params.Set,
                    new MetierParametre.ParamLocationParam(ParamLocation.User, ParamLocation.COMPANY), "", ""), Etiquette, "'1'")
            {
                _Lignes = Lignes;
                LevelsDesc.Add(new LevelParameter(Fr, 0, "{ETIQ_NO_OBJECT}", "Article", "Article", "", ElementFieldType.Texte));
                ColumnsDesc.Add(new ColumnParameter(Fr, 1, "{ETIQ_QTE_ETIQUETTE}", "Quantité", "Quantité", "", ElementFieldType.Quantity, VReportAgregatMode.Sum));
                ColumnParameter Designation = new ColumnParameter(Fr, 2, "{DESIGNATION}", "Désignation", "Désignation", "", ElementFieldType.Texte, VReportAgregatMode.Invariant);
                Designation.Tag = Etiquette.Fields[0];
                ColumnsDesc.Add(Designation);
            }

            protected override VReport.ReportDatas.DataSet OnBuild(RepGestionSQL.ISqlConnectionsPool SQLLink, ProgressTraitment BuildTraitment, CultureInfo RenderCulture)
            {
                PlancheEtiquettesDataSet Set = new PlancheEtiquettesDataSet(BuildTraitment, SQLLink, this, ConfigurationTravail.Etiquette, RenderCulture);
                foreach (object[] Ligne in _Lignes) Set.AddData(Ligne);
                Set.ConstructMappage();
                return Set;
            }
        }

        /// <summary>A 60 x 30 mm label with the designation: 3 across and 9 down an A4 sheet with 5 mm margins.</summary>
        private static Etiquette Etiquette6030()
        {
            Etiquette Etiq = new Etiquette();
            Etiq.EtiquetteSize = new SizeF(60, 30);
            EtiquetteField Designation = new EtiquetteField();
            Designation.FieldUID = "{DESIGNATION}";
            Designation.Bounds = new RectangleF(2, 2, 56, 10);
            Etiq.AddField(Designation);
            Etiq.ReIndex();
            return Etiq;
        }

        private static PdfDocument Imprimer(PlancheEtiquettes Planche)
        {
            ProgressTraitment Traitment = new ProgressTraitment();
            Planche.OnCreateTraitment(Traitment);
            VReportFormater Formater = Planche.Build(null, Traitment, Fr);
            Assert.IsType<PlancheEtiquettesFormater>(Formater);
            using (MemoryStream Flux = new MemoryStream())
            {
                new PDF((IPrintableFormater)Formater).Render(Traitment, Planche.UserParams, Flux);
                return PdfReader.Open(new MemoryStream(Flux.ToArray()), PdfDocumentOpenMode.Import);
            }
        }

        [Fact]
        public void LabelsOfEachArticleFillTheSheetsInTheirQuantity()
        {
            // 20 + 10 labels: a 27-label A4 sheet, then a second one for the last 3.
            PlancheArticles Planche = new PlancheArticles(Etiquette6030(),
                new object[] { 101L, 20m, "Escarpin cuir noir 38" },
                new object[] { 102L, 10m, "Sac bandoulière" });

            using (PdfDocument Doc = Imprimer(Planche))
            {
                Assert.Equal(2, Doc.PageCount);
                Assert.True(Doc.Pages[0].Height.Point > Doc.Pages[0].Width.Point);
            }
        }

        [Fact]
        public void UsedSlotsOfTheFirstSheetAreSkipped()
        {
            // 5 labels fit one sheet, but with 8 lines already used only 3 slots are left on it.
            PlancheArticles Planche = new PlancheArticles(Etiquette6030(), new object[] { 101L, 5m, "Escarpin cuir noir 38" });
            using (PdfDocument Doc = Imprimer(Planche))
                Assert.Equal(1, Doc.PageCount);

            Planche = new PlancheArticles(Etiquette6030(), new object[] { 101L, 5m, "Escarpin cuir noir 38" });
            Planche.ConfigurationTravail.DecalageLine = 8;
            using (PdfDocument Doc = Imprimer(Planche))
                Assert.Equal(2, Doc.PageCount);
        }
        [Fact]
        public void AFieldOfTwoBackColoursIsShadedAcrossItsWholeWidth()
        {
            // The designation, without text, shaded from white at its left edge to black at its right
            Etiquette Etiq = Etiquette6030();
            Etiq.Fields[0].BackColor1 = XColors.White;
            Etiq.Fields[0].BackColor2 = XColors.Black;
            Etiq.Fields[0].BackColorDegradeMode = XLinearGradientMode.Horizontal;
            string Fichier = Path.GetTempFileName();
            try
            {
                using (PdfDocument Doc = Imprimer(new PlancheArticles(Etiq, new object[] { 101L, 1m, "" })), Page = new PdfDocument())
                {
                    Page.AddPage(Doc.Pages[0]);
                    Page.Save(Fichier);
                }
                // The page's top left corner at 254 dpi, 10 pixels a millimetre: the field lies from 7 to 63 mm across, 7 to 17 mm down
                ProcessStartInfo Info = new ProcessStartInfo("pdftoppm", "-r 254 -W 700 -H 200 -png -singlefile \"" + Fichier + "\"") { UseShellExecute = false, RedirectStandardOutput = true };
                using (Process Rendu = Process.Start(Info))
                using (MemoryStream Png = new MemoryStream())
                {
                    Rendu.StandardOutput.BaseStream.CopyTo(Png);
                    Rendu.WaitForExit();
                    using (Bitmap Image = new Bitmap(Png))
                    {
                        // A tenth of its width from each edge: nearly white, then nearly black
                        Assert.InRange(Image.GetPixel(126, 120).R, 200, 250);
                        Assert.InRange(Image.GetPixel(574, 120).R, 0, 60);
                    }
                }
            }
            finally { File.Delete(Fichier); }
        }

        [Fact]
        public void LabelRollJobCountsItsLabelsAndSizesPagesToTheRoll()
        {
            // The prepared job for a two-across roll: 3 labels to print, the article without
            // quantity gives none.
            PlancheArticles Planche = new PlancheArticles(Etiquette6030(),
                new object[] { 101L, 3m, "Escarpin cuir noir 38" },
                new object[] { 102L, 0m, "Sac bandoulière" });

            int NbEtq, NbIntercal;
            TravailImpressionPreparee Travail = Planche.GetTravailPrepare(new ProgressTraitment(), null, out NbEtq, out NbIntercal, TypeFormatPlanche.ListingDouble);

            Assert.Equal(3, NbEtq);
            Assert.Equal(0, NbIntercal);
            using (PdfDocument Doc = PdfReader.Open(new MemoryStream(Convert.FromBase64String(Travail.b64PDF)), PdfDocumentOpenMode.Import))
            {
                // One label high, two labels plus 3 mm each wide: 2 labels on the first page, 1 on the second.
                Assert.Equal(2, Doc.PageCount);
                Assert.Equal(126, Doc.Pages[0].Width.Millimeter, 1);
                Assert.Equal(30, Doc.Pages[0].Height.Millimeter, 1);
            }
        }
    }
}
