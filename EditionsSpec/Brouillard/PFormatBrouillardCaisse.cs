/*
 * Lays out and draws cash-register daily sheets page by page, one line of the dataset at a time.
 * ComputeColumnsSchema builds one column schema per group of report columns, and the type value in
 * each line's first column picks which schema draws it. BeginRender and ManualMoveNextLine walk
 * the lines and track each line's date/shop/register key and type. When either changes,
 * ManualRenderLine forces a new page, and the page header repeats the title for the new key. Lines
 * of each type get their own rules, separators or subtotal headers.
 */
namespace EditionsSpec.Brouillard
{
    using System;
    using System.Collections.Generic;
    using VReport;
    using VReport.ReportDatas;
    using VReport.Configuration;
    using VReport.Formaters;
    using VReport.Formaters.PrintableUtils;
    using VReport.Utilitaires;
    using LoadResources;
    using PdfSharp.Drawing;
    using System.Drawing;
    using VReport.Formaters.PrintableUtils.C;
    using VReport.Formaters.PrintableUtils.P;
    using static RepGestionBase.Utilitaire.TacheCron.CronArgsBrouillard;

    /// <summary>
    /// Runs in manual mode, so the base formatter asks this class whether a line remains, advances
    /// it, and has each line measured or drawn through ManualRenderLine.
    /// </summary>
    public class PFormatBrouillardCaisse : PrintableFormater
    {
        /// <summary>
        /// Uppercased "Total" translated for RenderCulture; type 0 lines whose second column equals
        /// it get a full-width rule under them.
        /// </summary>
        private string _TOTALVendeurRef;

        /// <summary>
        /// Set when the line just moved to has a different key or type from the one before; it
        /// makes the next render call break the page.
        /// </summary>
        private bool _Changed;

        private BrouillardDataSet BDataSet
        { get { return (BrouillardDataSet)ReportDataSet; } }
        /// <summary>
        /// Key of the current line; the page title reads its date, shop number and register number.
        /// </summary>
        private DateMagCaisseIndex _NextIndex = new DateMagCaisseIndex();

        public PFormatBrouillardCaisse()
            : base()
        {
            // Lines are supplied by this class rather than by the base line iteration.
            _ManualMode = true;
        }

        public override string ToString()
        {
            return LoadPack.Translate("Brouillard(s) de caisse");
        }

        /// <summary>
        /// Resets the walk to the first line and records its key and type, so the first page header
        /// already describes that line.
        /// </summary>
        public override void BeginRender()
        {
            base.BeginRender();
            _IndexRender = 0;
            _oldType = -1;
            _Changed = false;
            if (_IndexRender < BDataSet.BrouillardLines.Count) 
            {
                _NextIndex = (DateMagCaisseIndex)BDataSet.BrouillardLines[_IndexRender].Key;
                _oldType = (int)BDataSet.BrouillardLines[_IndexRender].ColumnsDatas[0];
            }
        }

        /// <summary>
        /// Type of the previous line; compared with each new line's type to detect a group change.
        /// </summary>
        private int _oldType = 0;
        /// <summary>
        /// Uppercased "Total" in the default translation, used as a prefix test on type 2 lines,
        /// unlike _TOTALVendeurRef which needs an exact match.
        /// </summary>
        private string _TotalTag = LoadPack.Translate("Total").ToUpper();
        /// <summary>
        /// One schema per column group, indexed by a line's type value.
        /// </summary>
        private PSchema[] _MultiSchema = null;

        private int _IndexRender = 0;

        /// <summary>
        /// Splits the report columns into groups, each starting at a column whose UID begins with
        /// "{REF.". Example: {REF.1}, A, {REDIM.x}, B, {REF.2}, C gives two schemas, [{REF.1}, A,
        /// {REDIM.x}, B] and [{REF.2}, C]. Every schema is then widened to the page through its
        /// first "{REDIM." column, or its first column if it has none, and the smallest width ratio
        /// is kept.
        /// </summary>
        protected override bool ComputeColumnsSchema()
        {
            Styles.HLLSpace = 0;
            Styles.RoundedAlternateLine = false;

            // GRatio starts at 1.0, so only a group that needs shrinking replaces it; if none
            // does, BestPageBounds stays the current bounds.
            double GRatio = 1.0;
            XRect BestPageBounds = PageBounds;

            _TOTALVendeurRef = LoadPack.Translate(RenderCulture, "Total").ToUpper();

            List<CSchema> CSchemaList = new List<CSchema>();
            List<PSchema> PSchemaList = new List<PSchema>();

            CColumn LastRedimColumn;

            foreach (ColumnParameter cp in Report.ColumnsDesc)
            {
                // The first column is expected to start a group; otherwise CSchemaList is still
                // empty when a column is added to index L.
                if (cp.UID.StartsWith("{REF."))
                {
                    // When a new group starts, the group just finished is measured against the
                    // full page before the new schema is opened.
                    if (CSchemaList.Count - 1 >= 0)
                    {
                        // Falls back to the first column when no "{REDIM." column exists in the
                        // group.
                        LastRedimColumn = CSchemaList[CSchemaList.Count - 1].Columns[0];
                        foreach (CColumn pcol in CSchemaList[CSchemaList.Count - 1].Columns)
                        {
                            CSingleColumn psc = (CSingleColumn)pcol;
                            if (psc.Cells[0].ReportColumn.UID.StartsWith("{REDIM."))
                            {
                                LastRedimColumn = psc;
                                break;
                            }
                        }
                        // Bounds are reset to the page minus the real margins before each
                        // measurement, so every group is measured from the same width.
                        PageBounds = new XRect(
                            Renderer.PageOrigin.X + _RealPageMargins.Left,
                            Renderer.PageOrigin.Y + _RealPageMargins.Top,
                            Renderer.PageSize.Width - _RealPageMargins.Width,
                            Renderer.PageSize.Height - _RealPageMargins.Height);
                        double TmpRatio = ExtendToPageBounds(CSchemaList[CSchemaList.Count - 1], LastRedimColumn, PageBounds);
                        RecomputePageBounds(TmpRatio);
                        if (TmpRatio < GRatio)
                        {
                            GRatio = TmpRatio;
                            BestPageBounds = PageBounds;
                        }
                    }
                    // The new schema receives this "{REF." column and every following column up to
                    // the next "{REF.".
                    CSchemaList.Add(new CSchema(Styles, Renderer, ReportDataSet));
                }

                int L = CSchemaList.Count - 1;

                PrintableConditionStyle PCStyle = Styles.GetStyleForColumn(cp);
                // The "{REF.2}" column is right-aligned.
                if (cp.UID == "{REF.2}")
                    PCStyle.Normal.StringFormat.Alignment = XStringAlignment.Far;

                CSchemaList[L].Columns.Add
                    (new CSingleColumn(CSchemaList[L], PCStyle, cp, null));
            }

            // Second pass: every schema is widened against the same best bounds and given the
            // shared GRatio, so all groups render at one scale.
            foreach (CSchema cs in CSchemaList)
            {
                LastRedimColumn = cs.Columns[0];
                foreach (CColumn pcol in cs.Columns)
                {
                    CSingleColumn psc = (CSingleColumn)pcol;
                    if (psc.Cells[0].ReportColumn.UID.StartsWith("{REDIM."))
                    {
                        LastRedimColumn = psc;
                        break;
                    }
                }
                PageBounds = BestPageBounds;
                double TmpRatio = ExtendToPageBounds(cs, LastRedimColumn, PageBounds);
                RecomputePageBounds(TmpRatio);

                PSchemaList.Add(new PSchema(ReportDataSet, cs, BestPageBounds));
                PSchemaList[PSchemaList.Count - 1].GRatio = GRatio;
            }

            // Leaves the page bounds at the best bounds found, whichever schema was widened last.
            PageBounds = BestPageBounds;

            _MultiSchema = PSchemaList.ToArray();
            // The active schema is the one whose index matches the current line's type; with no
            // lines left an empty schema stands in so rendering has columns to work with.
            if (_IndexRender < BDataSet.BrouillardLines.Count)
            {
                _oldType = (int)BDataSet.BrouillardLines[_IndexRender].ColumnsDatas[_IndexRender];
                ColumnsSchema = _MultiSchema[_oldType];
            }
            else
            {
                ColumnsSchema = new PSchema(ReportDataSet, new CSchema(Styles, Renderer, ReportDataSet), PageBounds);
                ColumnsSchema.GRatio = GRatio;
            }

            return false;
        }

        /// <summary>
        /// Reports whether a line remains to be rendered at _IndexRender.
        /// </summary>
        protected override bool ManualMoveCurrentLine()
        {
            if (_IndexRender < BDataSet.BrouillardLines.Count) return true;
            return false;
        }

        /// <summary>
        /// Moves to the next line and sets _Changed when its type or its date/shop/register key
        /// differs from the previous line. The block line counter is reset on such a change. Past
        /// the last line nothing changes, and ManualMoveCurrentLine then returns false.
        /// </summary>
        protected override void ManualMoveNextLine()
        {
            _IndexRender++;
            if (_IndexRender < BDataSet.BrouillardLines.Count)
            {
                DateMagCaisseIndex OldIn = _NextIndex;
                _NextIndex = (DateMagCaisseIndex)BDataSet.BrouillardLines[_IndexRender].Key;
                int Type = (int)BDataSet.BrouillardLines[_IndexRender].ColumnsDatas[0];
                if (_oldType != Type || OldIn.CompareTo(_NextIndex) != 0)
                {
                    _oldType = Type;
                    _Changed = true;
                    NoLineInLastBlock = 0;
                }
                else
                    _Changed = false;
            }
        }

        /// <summary>
        /// Draws or measures the current line and returns the height used. The type in column 0
        /// decides the rule or separator drawn with it, and NoLineInLastBlock counts the lines of
        /// the current block.
        /// </summary>
        protected override double ManualRenderLine(double Position, bool Simulate)
        {
            double CurrentPosition = Position;
            DataSetLine dsl = BDataSet.BrouillardLines[_IndexRender];
            // A group change returns twice the page size, a height that cannot fit on the current
            // page. The flag is cleared, so the next call renders this same line after the new
            // page header.
            if (_Changed)
            {
                _Changed = false;
                return GetPageSize() * 2;
            }
            switch ((int)dsl.ColumnsDatas[0])
            {
                case 0:
                    if (!Simulate)
                        NoLineInLastBlock++;
                    Position += RenderLine(Position, dsl, Simulate);
                    if (!Simulate)
                    {
                        // Vendor total rows are underlined across the whole page width, one pen
                        // width above the line bottom.
                        if ((string)dsl.ColumnsDatas[1] == _TOTALVendeurRef)
                        {
                            PColumn lastCol = ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1];
                            Renderer.DrawLine(Styles.PenLight, PageBounds.X, Position - Styles.PenLight.Width,
                                 PageBounds.X + PageBounds.Width, Position - Styles.PenLight.Width);
                        }
                    }
                    break;
                case 1:
                    // Type 1 lines count toward the block only when their second column is
                    // non-empty.
                    if (!Simulate && (string)dsl.ColumnsDatas[1] != "")
                        NoLineInLastBlock++;
                    Position += RenderLine(Position, dsl, Simulate);
                    if (!Simulate)
                    {
                        // Filled lines get a solid rule from just left of column 1 to the right
                        // edge of the last column.
                        if ((string)dsl.ColumnsDatas[1] != "")
                        {
                            PColumn lastCol = ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1];
                            Renderer.DrawLine(Styles.PenLight,
                                ColumnsSchema.Columns[1].PosX - Styles.HConvSpace / 2,
                                Position - Styles.PenLight.Width,
                                lastCol.PosX + lastCol.Width,
                                Position - Styles.PenLight.Width);
                        }
                        else
                        {
                            // An empty type 1 line gets a dashed rule only when the next line is
                            // also type 1 with a non-empty third column, marking the start of that
                            // next entry.
                            bool PutFirstLine = false;
                            if (_IndexRender + 1 < BDataSet.BrouillardLines.Count)
                            {
                                DataSetLine dslNext = BDataSet.BrouillardLines[_IndexRender + 1];
                                PutFirstLine = (int)dslNext.ColumnsDatas[0] == 1 && (string)dslNext.ColumnsDatas[2] != "";
                            }
                            if (PutFirstLine)
                            {
                                PColumn lastCol = ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1];
                                XPen CPen = new XPen(Styles.PenLight.Color, Styles.PenLight.Width);
                                CPen.DashStyle = XDashStyle.Dash;
                                Renderer.DrawLine(CPen,
                                    ColumnsSchema.Columns[1].PosX - Styles.HConvSpace / 2,
                                    Position - CPen.Width,
                                    lastCol.PosX + lastCol.Width,
                                    Position - CPen.Width);
                            }
                        }
                    }
                    break;
                // Type 2 lines are separators or totals; a line whose text starts with "TOTAL"
                // resets the block count to 0, any other sets it to 1, in simulation too.
                case 2:
                    double LineHeight = Styles.VConvSpace;

                    bool IsTotal = ((string)dsl.ColumnsDatas[1]).ToUpper().StartsWith(_TotalTag);
                    if (IsTotal)
                        NoLineInLastBlock = 0;
                    else
                        NoLineInLastBlock = 1;

                    // "-" draws a rule across the last column only and "--" across all columns,
                    // both at mid-height of a line one VConvSpace tall; any other text renders as
                    // a normal line.
                    if ((string)dsl.ColumnsDatas[1] == "-")
                    {
                        if (!Simulate)
                        {
                            Renderer.DrawLine(Styles.PenLight,
                                ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].PosX,
                                Position + LineHeight / 2,
                                ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].PosX
                                + ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].Width,
                                Position + LineHeight / 2);
                        }
                        Position += LineHeight;
                    }
                    else
                        if ((string)dsl.ColumnsDatas[1] == "--")
                        {
                            if (!Simulate)
                            {
                                Renderer.DrawLine(Styles.PenLight,
                                    ColumnsSchema.Columns[0].PosX,
                                    Position + LineHeight / 2,
                                    ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].PosX
                                    + ColumnsSchema.Columns[ColumnsSchema.Columns.Length - 1].Width,
                                    Position + LineHeight / 2);
                            }
                            Position += LineHeight;
                        }
                        else
                        {
                            Position += RenderLine(Position, dsl, Simulate);
                        }
                    break;
                // Type 3 lines whose second column holds a string are section headers for
                // accounting documents; other type 3 lines render as data.
                case 3:
                    if (!Simulate)
                        NoLineInLastBlock++;
                    object NoTotal = dsl.ColumnsDatas[1];
                    if (NoTotal is string)
                    {
                        Position += DrawDocComptableHeader(Simulate, Position, dsl, NoTotal.ToString());
                    }
                    else
                        Position += RenderLine(Position, dsl, Simulate);
                    break;
                default:
                    Position += RenderLine(Position, dsl, Simulate);
                    break;
            }
            // Height consumed is the difference between the advanced position and the start.
            return Position - CurrentPosition;
        }

        /// <summary>
        /// Adds a tiny fixed height at the end of the report and draws nothing.
        /// </summary>
        protected override double EndEditionRender(double Position, bool Simulate)
        {
            return .01;
        }

        /// <summary>
        /// Every page repeats the first-page header, so each new page shows the title for the
        /// current key.
        /// </summary>
        protected override double BeginPageDrawHeader(bool Evaluate, double Position)
        {
            return BeginPageDrawFirstPageHeader(Evaluate, Position);
        }

        /// <summary>
        /// Handles three header codes. "-1" titles the first column "Total des caisses", any other
        /// code except "-2" titles it with the register name, and both then draw the column
        /// headers. "-2" instead draws the line itself as a payments total row framed by
        /// separators. Returns the height used, including two VConvSpace margins above and below.
        /// </summary>
        protected double DrawDocComptableHeader(bool Evaluate, double Position, DataSetLine line, string NoTotal)
        {
            // A horizontal separator closes whatever block precedes the header.
            if (!Evaluate)
                RenderHSep();
            double ptop;
            if (NoTotal != "-2")
            {
                ptop = Position + Styles.VConvSpace * 2;
                // The title is written onto the schema's first column and stays there for later
                // column header renders until the next header replaces it.
                if (NoTotal == "-1")
                    ColumnsSchema.Columns[0].Title = new PrintableString(LoadPack.StringLangFormat(RenderCulture,
                        "Total des caisses"));
                else
                    ColumnsSchema.Columns[0].Title = new PrintableString(LoadPack.StringLangFormat(RenderCulture,
                        "Caisse «{0}»", NoTotal));
                // Block bounds are cleared so the separator logic does not frame anything across
                // this header.
                if (!Evaluate)
                {
                    _StartBlockPosition = 0;
                    _LastBlockPosition = 0;
                }
                ptop += RenderColumnsHeader(ptop, Evaluate);
                ptop += Styles.VConvSpace * 2;
                return ptop - Position;
            }
            // The "-2" case: block bounds bracket the single rendered line so RenderHSep frames
            // exactly that row.
            ptop = Position + Styles.VConvSpace * 2;
            if (!Evaluate)
            {
                _StartBlockPosition = ptop;
            }

            // The cell override is attached only for this one line and detached right after, so
            // other lines render their own data.
            ColumnsSchema.RenderCellOverriding = true;
            ColumnsSchema.OverrideRenderCell += ColumnsSchema_OverrideRenderCell;
            ptop += RenderLine(ptop, line, Evaluate);
            if (!Evaluate)
            {
                _LastBlockPosition = ptop;
                RenderHSep();
                _StartBlockPosition = 0;
                _LastBlockPosition = 0;
            }
            ColumnsSchema.OverrideRenderCell -= ColumnsSchema_OverrideRenderCell;
            ColumnsSchema.RenderCellOverriding = false;
            ptop += Styles.VConvSpace * 2;
            return ptop - Position;
        }

        /// <summary>
        /// Replaces the text of the first column's cell with "Total des paiements" and leaves the
        /// other cells as they are. Text is reset to null after drawing so the label set here does
        /// not stay on the cell.
        /// </summary>
        void ColumnsSchema_OverrideRenderCell(PSchema Schema, PSchema.OverrideRenderCellEventArgs Args)
        {
            if (Args.Cell.BaseColumn == ColumnsSchema.Columns[0])
            {
                Args.Cell.Text = LoadPack.Translate(RenderCulture, "Total des paiements");
            }
            Args.Cell.RenderNormal(Args.StartPosition, Args.DataLine, Args.Simulate, false, false);
            Args.Cell.Text = null;
        }

        /// <summary>
        /// Chooses the schema for the current line's type and rebinds it to the active renderer.
        /// Draws a framed title block for the current key, then the column headers below it. Type 3
        /// pages with the GroupCaisseOnComptable option get an accounting-document title without a
        /// register number and without column headers. Returns the total header height.
        /// </summary>
        protected override double BeginPageDrawFirstPageHeader(bool Evaluate, double Position)
        {
            bool DrawTitle = true;
            if (_IndexRender < BDataSet.BrouillardLines.Count)
            {
                int Type = (int)BDataSet.BrouillardLines[_IndexRender].ColumnsDatas[0];
                // Both flag tests must hold: the line is type 3 and the option bit is set in the
                // report's options.
                if (Type == 3 && (((BrouillardCaisse)BaseReport).BrouillardOptions & BrouillardOptions.GroupCaisseOnComptable) == BrouillardOptions.GroupCaisseOnComptable)
                    DrawTitle = false;
                ColumnsSchema = _MultiSchema[Type];
                if (ColumnsSchema.Renderer != Renderer)
                    ColumnsSchema.Renderer = Renderer;
            }

            if (DrawTitle)
            {
                PrintableFontStyle.FontData sfontFirstline = Styles.GetFont(Styles.MainTitle.FontModifier);
                // Two title lines plus four VConvSpace of padding; for example a line height of 10
                // and VConvSpace of 2 give 28.
                double blockHeightFirstLine = sfontFirstline.BaseLineHeight(Renderer) * 2 + Styles.VConvSpace * 4;
                string title1 = LoadPack.StringLangFormat(RenderCulture,
                    "Brouillard de caisse du {0}\nPour le magasin «{1}» - caisse {2}".ToUpper(), _NextIndex.date.ToString("dddd") + " " + _NextIndex.date.ToShortDateString(), BDataSet.GetRef(BDataSet.Magasins, _NextIndex.no_magasin), _NextIndex.no_caisse);
                // A non-empty label for the day adds a third title line and one more line height,
                // giving 38 in the example above.
                if (BDataSet.LibelleJournees.ContainsKey(_NextIndex))
                {
                    string LibelleJ = BDataSet.LibelleJournees[_NextIndex];
                    if (LibelleJ != "")
                    {
                        title1 = title1 + "\n(" + LibelleJ + ")";
                        blockHeightFirstLine += sfontFirstline.BaseLineHeight(Renderer);
                    }
                }

                // The title block spans the full page width from the top of the page bounds.
                XRect PageRect = new XRect(PageBounds.X, PageBounds.Y, PageBounds.Width, blockHeightFirstLine);
                if (!Evaluate)
                {
                    if (Styles.MainTitle.BrushBackground != null)
                        Renderer.DrawRoundedRectangle(Styles.MainTitle.BrushBackground, PageRect, Styles.BoundsForRectangle);
                    // The background is filled first when a brush is set, then the border is drawn
                    // with the fat pen and the text drawn on top.
                    Renderer.DrawRoundedRectangle(Styles.PenFat, PageRect, Styles.BoundsForRectangle);

                    AdvancedDrawString(Styles, Renderer, title1,
                            sfontFirstline.Font,
                            Styles.MainTitle.BrushForeground,
                            PageRect, Styles.MainTitle.StringFormat);
                }
                // Column headers start one VConvSpace below the title block, and the returned
                // height adds two VConvSpace after the block plus the header height.
                return PageRect.Height + Styles.VConvSpace * 2 + RenderColumnsHeader(PageBounds.Y + PageRect.Height + Styles.VConvSpace, Evaluate);
            }
            else
            {
                PrintableFontStyle.FontData sfontFirstline = Styles.GetFont(Styles.MainTitle.FontModifier);
                double blockHeightFirstLine = sfontFirstline.BaseLineHeight(Renderer) * 2 + Styles.VConvSpace * 4;
                // Same layout as the register title but names only the day and the shop.
                string title1 = LoadPack.StringLangFormat(RenderCulture,
                    "Document comptable au {0}\nPour le magasin «{1}»".ToUpper(), _NextIndex.date.ToString("dddd") + " " + _NextIndex.date.ToShortDateString(), BDataSet.GetRef(BDataSet.Magasins, _NextIndex.no_magasin), _NextIndex.no_caisse);
                if (BDataSet.LibelleJournees.ContainsKey(_NextIndex))
                {
                    string LibelleJ = BDataSet.LibelleJournees[_NextIndex];
                    if (LibelleJ != "")
                    {
                        title1 = title1 + "\n(" + LibelleJ + ")";
                        blockHeightFirstLine += sfontFirstline.BaseLineHeight(Renderer);
                    }
                }

                XRect PageRect = new XRect(PageBounds.X, PageBounds.Y, PageBounds.Width, blockHeightFirstLine);
                if (!Evaluate)
                {
                    if (Styles.MainTitle.BrushBackground != null)
                        Renderer.DrawRoundedRectangle(Styles.MainTitle.BrushBackground, PageRect, Styles.BoundsForRectangle);
                    Renderer.DrawRoundedRectangle(Styles.PenFat, PageRect, Styles.BoundsForRectangle);

                    AdvancedDrawString(Styles, Renderer, title1,
                            sfontFirstline.Font,
                            Styles.MainTitle.BrushForeground,
                            PageRect, Styles.MainTitle.StringFormat);
                }
                // No column headers are drawn here; type 3 lines draw their own through
                // DrawDocComptableHeader.
                return PageRect.Height + Styles.VConvSpace * 2;
            }
        }
    }
}
