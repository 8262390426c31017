/*
 * Renders a printable formatter into a PDFsharp document one page at a time and saves it to a
 * stream or a file, optionally with a progress object checked before each page. Every Render
 * overload ends in the stream overload that takes progress. Page size comes from PageType, A4 by
 * default, which AutoDetectPageSize can replace, falling back to PageWidth and PageHeight when it
 * is Undefined, so that method must run before Render to take effect. When the formatter is a
 * PrintableFormater, its RenderNewTotalLine event builds nested bookmarks, sharing
 * _CurrentRenderingPage and _LastOutlinesByLevel with the render loop.
 */
namespace VReport.Renderer
{
    using System;
    using System.Drawing;
    using System.Drawing.Printing;
    using System.IO;
    using TemplateObjet.ParamsControl;
    using PdfSharp.Pdf;
    using PdfSharp.Drawing;
    using global::VReport.Formaters;

    public class PDF : IRenderer
    {
        /// <summary>
        /// Supplied once at construction and used for every render; the document title, subject and
        /// language also come from it.
        /// </summary>
        private IPrintableFormater _Formater;

        public PDF(IPrintableFormater Formater)
        {
            _Formater = Formater;
        }

        /// <summary>
        /// Génère la page(s), et envoi vers un fichier
        /// </summary>
        /// <param name="userParams">Option utilisateur, et role utilisateur</param>
        /// <param name="Filename">Chemin du fichier</param>
        public void Render(IParamsValues userParams, string Filename)
        {
            this.Render(null, userParams, Filename);
        }

        /// <summary>
        /// Génère la page(s), et envoi vers un stream
        /// </summary>
        /// <param name="userParams">Option utilisateur, et role utilisateur</param>
        /// <param name="WriteStream">Flux où écrire</param>
        public void Render(IParamsValues userParams, Stream WriteStream)
        {
            this.Render(null, userParams, WriteStream);
        }

        public void Render(TemplateObjet.ProgressTraitment SaveTraitment, IParamsValues userParams, string Filename)
        {
            // File.Create overwrites an existing file; the finally block closes it even when
            // rendering throws.
            Stream WriteFile = File.Create(Filename);
            try
            {
                this.Render(SaveTraitment, userParams, WriteFile);
            }
            finally
            {
                WriteFile.Close();
            }
        }

        /// <summary>
        /// Used for the page only when PageType is Undefined; AutoDetectPageSize fills both, in
        /// points.
        /// </summary>
        public XUnit PageHeight; 
        public XUnit PageWidth;

        /// <summary>
        /// Set for each page in the render loop so the total-line handler can point each bookmark
        /// at the page being drawn; cleared in finally.
        /// </summary>
        private PdfPage _CurrentRenderingPage = null;
        /// <summary>
        /// Slot 0 holds the grand total bookmark and slot n the last bookmark made for level n, so
        /// a deeper level attaches to the most recent line of the level above.
        /// </summary>
        private PdfOutline[] _LastOutlinesByLevel = null;

        public void AutoDetectPageSize(PageSettings Settings)
        {
            // PaperSize is in hundredths of an inch; converting to points and truncating turns A4
            // (827 x 1169) into 595 x 841.
            Size TheSize = new Size((int)XUnit.FromInch(Settings.PaperSize.Width / 100.0).Point, (int)XUnit.FromInch(Settings.PaperSize.Height / 100.0).Point);
            this.PageWidth = XUnit.FromPoint(TheSize.Width);
            this.PageHeight = XUnit.FromPoint(TheSize.Height);
            // A paper size matches a PDFsharp size when both dimensions lie within 5 points, so
            // 595 x 841 matches A4 at 595 x 842; the first match in enum order wins.
            int Tolerance = 5;
            XSize TheXSize;
            foreach (PdfSharp.PageSize Size in Enum.GetValues(typeof(PdfSharp.PageSize)))
            {
                try
                {
                    // Sizes that PageSizeConverter cannot convert throw and are skipped by the
                    // empty catch.
                    if (Size != PdfSharp.PageSize.Undefined)
                    {
                        TheXSize = PdfSharp.PageSizeConverter.ToSize(Size);
                        if (TheSize.Width >= TheXSize.Width - Tolerance && TheSize.Width <= TheXSize.Width + Tolerance &&
                            TheSize.Height >= TheXSize.Height - Tolerance && TheSize.Height <= TheXSize.Height + Tolerance)
                        {
                            this.PageType = Size;
                            return;
                        }
                    }
                }
                catch
                { }
            }
            // With no match, Render uses PageWidth and PageHeight instead of a named size.
            this.PageType = PdfSharp.PageSize.Undefined;
        }

        /// <summary>
        /// Public and A4 by default, so a Render without AutoDetectPageSize produces A4 pages.
        /// </summary>
        public PdfSharp.PageSize PageType = PdfSharp.PageSize.A4;

        public void Render(TemplateObjet.ProgressTraitment SaveTraitment, IParamsValues userParams, Stream WriteStream)
        {
            PdfDocument TheDoc = new PdfDocument();
            TheDoc.Info.Author = TemplateObjet.API.FormatString.StylePrenom( userParams.Username); 
            TheDoc.Info.CreationDate = DateTime.Now;
            TheDoc.Info.Creator = LoadResources.LoadPack.ProductName + " " + LoadResources.LoadPack.ProductRelease;
            TheDoc.Info.Title = _Formater.GetName(null);
            TheDoc.Info.Subject = _Formater.GetSubName(null);
            TheDoc.Language = _Formater.GetRenderCulture().EnglishName;
            TheDoc.Options.CompressContentStreams = true;
            PdfPage TheCurrentPage;
            // Reset on each call so bookmarks from an earlier render are not reused; one slot per
            // level description plus slot 0.
            this._LastOutlinesByLevel = null;
            PrintableFormater Formater = _Formater as PrintableFormater;
            if (Formater != null)
                this._LastOutlinesByLevel = new PdfOutline[Formater.BaseReport.LevelsDesc.Count + 1];
            try
            {
                // The handler is attached only when bookmarks can be built, and the finally block
                // detaches it with the same test, so a reused formatter stops calling back into
                // this renderer.
                if (this._LastOutlinesByLevel != null)
                    Formater.RenderNewTotalLine += new PrintableFormater.RenderNewTotalLineEventHandler(_Formater_RenderNewTotalLine);
                _Formater.BeginRender();
                while (true)
                {
                    if (SaveTraitment != null) SaveTraitment.CancelCheck();
                    TheCurrentPage = TheDoc.AddPage();
                    this._CurrentRenderingPage = TheCurrentPage;
                    if (this.PageType != PdfSharp.PageSize.Undefined)
                        TheCurrentPage.Size = this.PageType;
                    // Any positive "landscape" report option makes every page landscape.
                    if (_Formater.GetReportOption("landscape") > 0)
                        TheCurrentPage.Orientation = PdfSharp.PageOrientation.Landscape;
                    else
                        TheCurrentPage.Orientation = PdfSharp.PageOrientation.Portrait;
                    // PDFsharp 6 turns the page when the orientation is set: a page of its own size
                    // takes that size afterwards, as it is given.
                    if (this.PageType == PdfSharp.PageSize.Undefined)
                    {
                        TheCurrentPage.Width = PageWidth;
                        TheCurrentPage.Height = PageHeight;
                    }
                    // The grand total bookmark is created once, on the first page, and is the
                    // parent of level 1 bookmarks.
                    if (this._LastOutlinesByLevel != null && this._LastOutlinesByLevel[0] == null)
                    {
                        this._LastOutlinesByLevel[0] = new PdfOutline(LoadResources.LoadPack.Translate("Total général"), TheCurrentPage);
                        this._LastOutlinesByLevel[0].Style = PdfOutlineStyle.BoldItalic;
                        TheDoc.Outlines.Add(this._LastOutlinesByLevel[0]);
                    }
                    XGraphics TheGraphics = XGraphics.FromPdfPage(TheCurrentPage, XGraphicsUnit.Point);
                    TheGraphics.SmoothingMode = XSmoothingMode.HighQuality;
                    //on trace notre page
                    _Formater.RenderOn(TheGraphics);
                    // RenderOn hands the page's graphics to the formatter and RenderPage draws
                    // onto it, returning true after the last page; the graphics object is disposed
                    // before the next page is added.
                    var IsEnd = _Formater.RenderPage(false);
                    TheGraphics.Dispose();
                    if (IsEnd)
                    {
                        // On sauvegarde, et on quitte
                        break;
                    }
                }
                // The document is saved only after EndRender, so if anything throws earlier
                // nothing is written to the stream.
                _Formater.EndRender();
                TheDoc.Save(WriteStream);
            }
            finally
            {
                if (this._LastOutlinesByLevel != null)
                    Formater.RenderNewTotalLine -= new PrintableFormater.RenderNewTotalLineEventHandler(_Formater_RenderNewTotalLine);
                TheDoc = null;
                this._CurrentRenderingPage = null;
            }
        }

        private void _Formater_RenderNewTotalLine(PrintableFormater Source, global::VReport.ReportDatas.DataSetLine ResultLine)
        {
            // Lines at level 0 and at level _nbLevels + 1 get no bookmark; the label is the line
            // key formatted by the definition at index Level - 1.
            if (ResultLine.Level > 0 && ResultLine.Level != ResultLine.Set._nbLevels + 1)
            {
                PdfOutline Outline = new PdfOutline(ResultLine.Set._LevelsDef[ResultLine.Level - 1].Format(ResultLine.Key).Text, this._CurrentRenderingPage);
                if (ResultLine.Level == 1)
                    Outline.Style = PdfOutlineStyle.Bold;
                // The bookmark goes under the latest one of the level above, and is dropped if
                // that slot is empty. Example: after a level 1 line "North", the next level 2 line
                // is added under North and stored in slot 2.
                PdfOutline ParentOutline = this._LastOutlinesByLevel[ResultLine.Level - 1];
                if (ParentOutline != null)
                {
                    ParentOutline.Outlines.Add(Outline);
                    this._LastOutlinesByLevel[ResultLine.Level] = Outline;
                }
            }
        }
    }
}
