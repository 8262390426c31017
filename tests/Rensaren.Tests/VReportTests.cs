/*
 * Tests the VReport engine on small analyses whose rows are held in memory, with no database. A
 * static constructor registers the plug-in's settings once for the class. Each report subclass
 * replays its rows in OnBuild, so Build can be given a null connection pool. RendrePdf builds the
 * printable formater and writes it to PDF bytes in memory. Lire checks those bytes and opens them
 * with PdfSharp. LigneDuRayon builds a report and returns the total line of one department, for
 * the tests on aggregation.
 */
using System;
using System.Globalization;
using System.IO;
using norroZo.Parametre;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Formaters;
using VReport.Renderer;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// An analysis rendered to PDF as the scheduled tasks send it (051 CronUtils.SendPDF): the report
    /// is built into its PrintableFormater, then VReport.Renderer.PDF writes the pages.
    /// </summary>
    public class VReportTests
    {
        /// <summary>
        /// Report names, levels and columns are declared in this culture, and Build runs with it
        /// too.
        /// </summary>
        private static readonly CultureInfo Fr = new CultureInfo("fr-FR");

        /// <summary>
        /// Runs once, before the first test of the class, so every Utilisateur() call finds the
        /// VReport settings and their defaults already declared.
        /// </summary>
        static VReportTests()
        {
            // Settings declared by the VReport plug-in, with their defaults (fonts, colours).
            new VReport.ParametresPlugin().SetParamsList(Parametre.Params.Set);
            PolicesDejaVu.Installe();
        }

        private static IParamsValues Utilisateur()
        {
            // Each call builds a new values object at user level, with a null licence and empty
            // strings. The font test relies on this: it reads the setting again through an object
            // that did no printing.
            return MetierParametre.CreateFromMagasinProfil((IOLicence.IOLicence)null, Parametre.Params.Set,
                new MetierParametre.ParamLocationParam(ParamLocation.User, ParamLocation.COMPANY), "", "");
        }

        /// <summary>
        /// Sales by department: the rows come from the report itself, as the EditionsSpec reports
        /// fill their DataSet in OnBuild.
        /// </summary>
        private class VentesParRayon : VReport.VReport
        {
            private readonly object[][] _Lignes;

            public VentesParRayon(IParamsValues UserParams, params object[][] Lignes)
                : base(UserParams)
            {
                _Lignes = Lignes;
                SetName(Fr, "Ventes par rayon");
                // Positions 0, 1 and 2 match the order of each row array: department, quantity,
                // amount.
                LevelsDesc.Add(new LevelParameter(Fr, 0, "RAY", "Rayon", "Rayon", "", ElementFieldType.Texte));
                ColumnsDesc.Add(new ColumnParameter(Fr, 1, "QTE", "Quantité", "Quantité", "", ElementFieldType.Quantity, VReportAgregatMode.Sum));
                ColumnsDesc.Add(new ColumnParameter(Fr, 2, "CA", "Chiffre d'affaires", "CA", "", ElementFieldType.Money, VReportAgregatMode.Sum));
            }

            /// <summary>
            /// SQLLink is only passed on to the DataSet. Each stored row is added in order, so an
            /// empty row list gives a set with no data lines.
            /// </summary>
            protected override VReport.ReportDatas.DataSet OnBuild(RepGestionSQL.ISqlConnectionsPool SQLLink, ProgressTraitment BuildTraitment, CultureInfo RenderCulture)
            {
                VReport.ReportDatas.DataSet Set = new VReport.ReportDatas.DataSet(BuildTraitment, SQLLink, this, RenderCulture);
                foreach (object[] Ligne in _Lignes) Set.AddData(Ligne);
                return Set;
            }
        }

        /// <summary>
        /// Brand of each department, merged with the given mode.
        /// </summary>
        private class MarquesParRayon : VReport.VReport
        {
            private readonly object[][] _Lignes;

            public MarquesParRayon(IParamsValues UserParams, VReportAgregatMode Mode, params object[][] Lignes)
                : base(UserParams)
            {
                _Lignes = Lignes;
                SetName(Fr, "Marques par rayon");
                LevelsDesc.Add(new LevelParameter(Fr, 0, "RAY", "Rayon", "Rayon", "", ElementFieldType.Texte));
                // The caller's mode decides how brand texts merge inside one department; the
                // quantity column always sums.
                ColumnsDesc.Add(new ColumnParameter(Fr, 1, "MARQUE", "Marque", "Marque", "", ElementFieldType.Texte, Mode));
                ColumnsDesc.Add(new ColumnParameter(Fr, 2, "QTE", "Quantité", "Quantité", "", ElementFieldType.Quantity, VReportAgregatMode.Sum));
            }

            protected override VReport.ReportDatas.DataSet OnBuild(RepGestionSQL.ISqlConnectionsPool SQLLink, ProgressTraitment BuildTraitment, CultureInfo RenderCulture)
            {
                VReport.ReportDatas.DataSet Set = new VReport.ReportDatas.DataSet(BuildTraitment, SQLLink, this, RenderCulture);
                foreach (object[] Ligne in _Lignes) Set.AddData(Ligne);
                return Set;
            }
        }

        /// <summary>
        /// Returns null when no child of the main total line has the given key.
        /// string.Equals(object) also copes with a null key.
        /// </summary>
        private static VReport.ReportDatas.DataSetLine LigneDuRayon(VReport.VReport Report, string Rayon)
        {
            ProgressTraitment Traitment = new ProgressTraitment();
            // Every test calls OnCreateTraitment on the traitment before Build, in that order.
            Report.OnCreateTraitment(Traitment);
            VReportFormater Formater = Report.Build(null, Traitment, Fr);
            foreach (VReport.ReportDatas.DataSetLine Ligne in Formater.BaseDataSet.MainTotalLevelLine.Childs)
                if (Rayon.Equals(Ligne.Key)) return Ligne;
            return null;
        }

        private static byte[] RendrePdf(VReport.VReport Report, out IPrintableFormater Edition)
        {
            ProgressTraitment Traitment = new ProgressTraitment();
            Report.OnCreateTraitment(Traitment);
            // The cast throws InvalidCastException if the built formater is not printable.
            Edition = (IPrintableFormater)Report.Build(null, Traitment, Fr);
            using (MemoryStream Flux = new MemoryStream())
            {
                PDF Rendu = new PDF(Edition);
                Rendu.Render(Traitment, Report.UserParams, Flux);
                // ToArray is called inside the using block, after Render has finished writing,
                // while the stream is still open.
                return Flux.ToArray();
            }
        }

        private static PdfDocument Lire(byte[] Pdf)
        {
            // A PDF file starts with "%PDF", so this fails early when the renderer wrote something
            // else.
            Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(Pdf, 0, 4));
            return PdfReader.Open(new MemoryStream(Pdf), PdfDocumentOpenMode.Import);
        }

        [Fact]
        public void AnalysisIsWrittenAsAPdfPage()
        {
            VentesParRayon Report = new VentesParRayon(Utilisateur(),
                new object[] { "Chaussures", 3m, 150m },
                new object[] { "Maroquinerie", 1m, 80m },
                new object[] { "Chaussures", 2m, 95.5m });

            IPrintableFormater Edition;
            // Edition is filled by the out parameter before the document is read.
            using (PdfDocument Doc = Lire(RendrePdf(Report, out Edition)))
            {
                Assert.False(Edition.IsEmpty);
                Assert.Equal(1, Doc.PageCount);
                // The PDF title comes from the name set by SetName in the report's constructor.
                Assert.Equal("Ventes par rayon", Doc.Info.Title);
                // Portrait A4 by default.
                Assert.True(Doc.Pages[0].Height.Point > Doc.Pages[0].Width.Point);
            }
        }

        [Fact]
        public void APrintedAnalysisLeavesTheTextFontOfTheSettingsToTheNextOne()
        {
            // Each printing builds its styles from the font setting and disposes what it read: the setting's own font stays
            // (disposed, the next reading, or two at once as the service's tasks print, failed or freed it twice)
            IPrintableFormater Edition;
            RendrePdf(new VentesParRayon(Utilisateur(), new object[] { "Chaussures", 3m, 150m }), out Edition);
            // The font is read through a new values object, after a printing that built its styles
            // from the same setting.
            Assert.True(Utilisateur().GetFont("VReport_TextFont").GetHeight() > 0);
        }

        [Fact]
        public void AnalysisWithoutRowsStillGivesItsPage()
        {
            // Only the grand total line is left: headers and total are still printed.
            VentesParRayon Report = new VentesParRayon(Utilisateur());

            IPrintableFormater Edition;
            using (PdfDocument Doc = Lire(RendrePdf(Report, out Edition)))
                Assert.Equal(1, Doc.PageCount);
        }

        [Fact]
        public void LandscapeOptionTurnsThePages()
        {
            VentesParRayon Report = new VentesParRayon(Utilisateur(), new object[] { "Chaussures", 3m, 150m });
            // |= adds Landscape and keeps the options already set.
            Report.Options |= ReportOptions.Landscape;

            IPrintableFormater Edition;
            using (PdfDocument Doc = Lire(RendrePdf(Report, out Edition)))
                Assert.True(Doc.Pages[0].Width.Point > Doc.Pages[0].Height.Point);
        }

        [Fact]
        public void ManyLinesFlowOntoSeveralPages()
        {
            object[][] Lignes = new object[200][];
            // The "000" format gives 200 distinct keys, from "Rayon 000" to "Rayon 199", so no two
            // rows merge and there are 200 department lines.
            for (int i = 0; i < Lignes.Length; i++) Lignes[i] = new object[] { "Rayon " + i.ToString("000"), 1m, 10m };
            VentesParRayon Report = new VentesParRayon(Utilisateur(), Lignes);

            IPrintableFormater Edition;
            using (PdfDocument Doc = Lire(RendrePdf(Report, out Edition)))
                Assert.True(Doc.PageCount > 1);
        }

        [Fact]
        public void SyntheticChartIsDrawnIntoTheAnalysis()
        {
            VentesParRayon Sans = new VentesParRayon(Utilisateur(),
                new object[] { "Chaussures", 3m, 150m }, new object[] { "Maroquinerie", 1m, 80m });
            VentesParRayon Avec = new VentesParRayon(Utilisateur(),
                new object[] { "Chaussures", 3m, 150m }, new object[] { "Maroquinerie", 1m, 80m });
            // The two reports differ only by this option, so the difference in size comes from the
            // chart.
            Avec.Options |= ReportOptions.PrimaryHistogramme;

            // Edition is overwritten by the second call; only the byte arrays are compared.
            IPrintableFormater Edition;
            byte[] PdfSans = RendrePdf(Sans, out Edition);
            byte[] PdfAvec = RendrePdf(Avec, out Edition);

            // The chart is embedded as a picture: the document grows by its image.
            using (PdfDocument Doc = Lire(PdfAvec))
                Assert.True(Doc.PageCount >= 1);
            // The 1000-byte margin expects more than small drawing commands from the chart.
            Assert.True(PdfAvec.Length > PdfSans.Length + 1000);
        }

        [Fact]
        public void RowsOfTheLastLevelAreKeptWhenItsTotalGoesAtTheBottom()
        {
            VentesParRayon Report = new VentesParRayon(Utilisateur(),
                new object[] { "Chaussures", 3m, 150m }, new object[] { "Maroquinerie", 1m, 80m });
            // Moves the first level's total to the bottom (Bas); the two departments must still
            // give two level 1 lines.
            Report.LevelsDesc[0].PositionTotal = PositionTotal.Bas;
            ProgressTraitment Traitment = new ProgressTraitment();
            Report.OnCreateTraitment(Traitment);
            VReportFormater Formater = Report.Build(null, Traitment, Fr);
            Assert.Equal(2, Formater.BaseDataSet.Datas.FindAll(l => l.Level == 1).Count);
        }

        [Fact]
        public void TextColumnOfAGroupShowsADashWhenItsRowsDiffer()
        {
            // 056 Bons ask their text columns for the first value: the engine keeps text columns
            // invariant, so a department with two brands shows "-" and its quantities still add up.
            VReport.VReport Report = new MarquesParRayon(Utilisateur(), VReportAgregatMode.Invariant,
                new object[] { "Chaussures", "Arche", 3m },
                new object[] { "Chaussures", "Mephisto", 2m },
                new object[] { "Maroquinerie", "Lancel", 1m });

            // Chaussures has the brands Arche and Mephisto, with quantities 3 and 2; Maroquinerie
            // has only Lancel.
            VReport.ReportDatas.DataSetLine Chaussures = LigneDuRayon(Report, "Chaussures");
            VReport.ReportDatas.DataSetLine Maroquinerie = LigneDuRayon(Report, "Maroquinerie");

            // ColumnsDatas counts only the columns, not the level, so index 0 is MARQUE and index
            // 1 is QTE.
            Assert.Equal("-", Chaussures.ColumnsDatas[0]);
            Assert.Equal(5m, Chaussures.ColumnsDatas[1]);
            // With one row in the department, the Invariant mode keeps that row's brand.
            Assert.Equal("Lancel", Maroquinerie.ColumnsDatas[0]);
        }
    }
}
