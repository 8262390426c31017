/*
 * Lays out, measures and draws one cell of a report column on the PDF graphics held by the
 * column's schema. A PCell copies its width, style, line count and data source from a CCell.
 * RenderDataLine picks one path for each row: a schema override if one answers, otherwise
 * RenderDetail for detail rows, RenderNormal for rows at the schema's last level, and RenderLevel
 * for other level rows. Each path merges styles with GetMixedStyle, reads the value with GetValue
 * and returns the height it used; with the evaluate flag set it only measures. GetMaxSize gives
 * the same height parts as separate base and extra values.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Formaters.PrintableUtils.C;
using VReport.ReportDatas;
using VReport.Utilitaires;

namespace VReport.Formaters.PrintableUtils.P
{
    public class PCell
    {
        /// <summary>
        /// Copied from the source cell; the render methods place the cell with the parent column's
        /// PosX and Width, not this field.
        /// </summary>
        public double Width;
        public readonly PSingleColumn BaseColumn;
        public readonly ColumnParameter ReportColumn;
        public readonly ColumnParameter.ExtendedInfo DetailInfo;
        public readonly PrintableConditionStyle CellStyle;
        /// <summary>
        /// Copied from the source cell; the render paths take their line count from the row's
        /// NbLinesToDraw.
        /// </summary>
        public double NbLines = 1.0f;
        /// <summary>
        /// RenderNormal uses this as the line count for image cells in place of the row's
        /// NbLinesToDraw.
        /// </summary>
        public double MinLineHeightMult = 1.0f;
        public CCell.TypeCell DataType = CCell.TypeCell.Text;
        /// <summary>
        /// When not null, the cell shows this fixed text in the schema's InlineHeaders style and
        /// ignores row data.
        /// </summary>
        public string Text = null;
        /// <summary>
        /// When false, the render methods still compute and return the height but draw nothing, so
        /// the row keeps its space.
        /// </summary>
        public bool Shown = true;
        /// <summary>
        /// Icons are keyed by resource name for this cell only; a failed load is stored as null so
        /// it is not tried again.
        /// </summary>
        private Dictionary<string, Image> _IconCache = new Dictionary<string, Image>();

        /// <summary>
        /// Copies the source cell's layout and data settings; an image cell also flags its parent
        /// column as holding images.
        /// </summary>
        public PCell(PSingleColumn Parent, CCell BaseCell)
        {
            BaseColumn = Parent;
            CellStyle = BaseCell.CellStyle;
            Width = BaseCell.Width;
            DetailInfo = BaseCell.DetailInfo;
            NbLines = BaseCell.NbLines;
            ReportColumn = BaseCell.ReportColumn;
            Text = BaseCell.Text;
            DataType = BaseCell.DataType;
            MinLineHeightMult = BaseCell.MinHeightMultiply;
            if (DataType == CCell.TypeCell.Img) BaseColumn.ContainsImages = true;
        }

        /// <summary>
        /// Shrinks the rectangle by MarginW on the left and right and by MarginH on the top and
        /// bottom, e.g. X 10, width 100, MarginW 3 gives X 13, width 94.
        /// </summary>
        public static XRect RectMinusMarge(XRect Original, double MarginW, double MarginH)
        {
            return new XRect(Original.X + MarginW, Original.Y + MarginH, Original.Width - 2 * MarginW, Original.Height - 2 * MarginH);
        }

        /// <summary>
        /// Builds the effective style for this cell on a row from up to four layers (cell, detail,
        /// level and schema default), each picking its normal or on-condition variant from the
        /// matching flag.
        /// </summary>
        private PrintableFormaterStyle GetMixedStyle(bool cCondition, bool dCondition, bool lCondition, DataSetLine Data)
        {
            // The shared inline header style is returned as is, not cloned; callers only change
            // the returned style when Text is null.
            if (Text != null)
            {
                return BaseColumn.Schema.Styles.InlineHeaders;
            }

            // Level styles are indexed directly by the row's Level.
            PrintableFormaterStyle levelStyle = (lCondition ? BaseColumn.Schema.Styles.Levels[Data.Level].OnCondition : BaseColumn.Schema.Styles.Levels[Data.Level].Normal);
            PrintableFormaterStyle cStyle = cCondition ? CellStyle.OnCondition : CellStyle.Normal;
            PrintableFormaterStyle dStyle = null;
            // Detail levels count from 1, so DetailLevel 2 reads Details[1]; a level-0 row has no
            // detail layer.
            if (Data.DetailLevel > 0)
                dStyle = dCondition ? BaseColumn.Schema.Styles.Details[Data.DetailLevel - 1].OnCondition : BaseColumn.Schema.Styles.Details[Data.DetailLevel - 1].Normal;
            // With no detail style, a copy of the cell style with no font modifier stands in, so
            // it adds nothing to the font but repeats the cell's brushes.
            if (dStyle == null)
            {
                dStyle = cStyle.Clone();
                dStyle.FontModifier = PFontModifier.None;
            }

            // The font modifier starts from the cell style, merges level, then detail, then the
            // cell modifier again, so the cell's own font settings are applied last.
            PrintableFormaterStyle finalStyle = cStyle.Clone();
            finalStyle.FontModifier = finalStyle.FontModifier.MergeWith(levelStyle.FontModifier).MergeWith(dStyle.FontModifier).MergeWith(cStyle.FontModifier);
            XBrush BrushBg = null;
            // The background is the first non-null brush in the order cell, detail, level, schema
            // default.
            if (BrushBg == null) BrushBg = cStyle.BrushBackground;
            if (BrushBg == null) BrushBg = dStyle.BrushBackground;
            if (BrushBg == null) BrushBg = levelStyle.BrushBackground;
            if (BrushBg == null) BrushBg = BaseColumn.Schema.Styles.DefaultStyle.BrushBackground;
            finalStyle.BrushBackground = BrushBg;
            XBrush BrushFg = null;
            // The foreground brush uses the same order as the background.
            if (BrushFg == null) BrushFg = cStyle.BrushForeground;
            if (BrushFg == null) BrushFg = dStyle.BrushForeground;
            if (BrushFg == null) BrushFg = levelStyle.BrushForeground;
            if (BrushFg == null) BrushFg = BaseColumn.Schema.Styles.DefaultStyle.BrushForeground;
            finalStyle.BrushForeground = BrushFg;
            return finalStyle;
        }

        /// <summary>
        /// Returns the text to print for this row and sets IsEAN when that text must be drawn as an
        /// EAN13 barcode, which the render methods draw at triple height.
        /// </summary>
        public PrintableString GetValue(DataSetLine Data, out bool IsEAN)
        {
            if (Text != null) //Texte inliné dans le rapport.
            {
                IsEAN = false;
                return new PrintableString(Text);
            }

            if (ReportColumn != null) //Données de colonnes
            {
                IsEAN = (ReportColumn.TextTransformation == TextTransformations.EAN13);
                // Without detail info the value comes from the column's own data slot.
                if (DetailInfo == null)
                {
                    return ReportColumn.Format(Data.ColumnsDatas[ReportColumn.DataStockIndex]);
                }
                
                // A detail data index outside the row's data list gives an empty string instead of
                // a read.
                if (Data.ColumnsDatas.Count > DetailInfo.DataIndex && DetailInfo.DataIndex >= 0) // on tente
                {
                    return ReportColumn.DetailedFormat(Data.ColumnsDatas[DetailInfo.DataIndex]);
                }

                return new PrintableString("");
            }

            // A cell with neither text nor column shows the row's key: for a level row its key
            // formatted by that level's parameter.
            if (Data.DetailLevel == 0) //Données de niveau
            {
                if (Data.Level != 0)
                {
                    // Levels count from 1 in LevelsDesc, so Level 2 uses LevelsDesc[1].
                    LevelParameter l = Data.Set.Report.LevelsDesc[Data.Level - 1];
                    IsEAN = (l.TextTransformation == TextTransformations.EAN13);
                    return l.Format(Data.Key);
                }

                // Level 0 is the grand total row: it is blank when the NoMainTotalLine option is
                // set, otherwise it shows the translated total label in upper case for the render
                // culture.
                if ((Data.Set.Report.Options & ReportOptions.NoMainTotalLine) > 0)
                {
                    IsEAN = false;
                    return new PrintableString("");
                }

                IsEAN = false;
                return new PrintableString(LoadResources.LoadPack.Translate(Data.Set.RenderCulture, "Total général").ToUpper(Data.Set.RenderCulture));
            }

            //Données de détail
            DetailParameter d = Data.Set.Report.DetailsDesc[Data.DetailLevel - 1];
            // Detail rows format their key with the matching detail parameter, which is also
            // counted from 1.
            IsEAN = (d.TextTransformation == TextTransformations.EAN13);
            return d.Format(Data.Key);
        }

        /// <summary>
        /// Draws an icon whose resource name is the cell's formatted text, scaled to fit the
        /// rectangle and centred.
        /// </summary>
        private void RenderIcon(XRect rect, DataSetLine Data)
        {
            if (ReportColumn != null)
            {
                // récupérer les données à afficher dans la cellule (en cas de détail ou pas)
                if (_IconCache == null) _IconCache = new Dictionary<string, Image>();

                string ResourceName = "";
                if (DetailInfo == null)
                {
                    // The formatted text is used as a lookup key, not printed.
                    ResourceName = ReportColumn.Format(Data.ColumnsDatas[ReportColumn.DataStockIndex]).Text;
                }
                else
                {
                    // As in GetValue, a negative DataIndex is checked here too.
                    if (Data.ColumnsDatas.Count > DetailInfo.DataIndex && DetailInfo.DataIndex >= 0)
                        ResourceName = ReportColumn.Format(Data.ColumnsDatas[DetailInfo.DataIndex]).Text;
                }
                
                // vérifier la cache à images, mettre le résultat en cache si nécessaire
                Image Result = null;
                // An empty name, including an out-of-range detail index, draws nothing.
                if (ResourceName != "")
                {
                    if (!_IconCache.ContainsKey(ResourceName))
                    {
                        try
                        {
                            // Any exception from the loader is caught and cached as null for this
                            // name.
                            _IconCache.Add(ResourceName, LoadResources.LoadPack.Images(ResourceName));
                        }
                        catch
                        {
                            _IconCache.Add(ResourceName, null);
                        }
                    }
                    Result = _IconCache[ResourceName];
                }
                
                // dessiner l'image en mettant à l'échelle pour tenir dans le rectangle, mais sans détourer (cf. Render Image)
                if (Result != null && Result.Width > 0 && Result.Height > 0)
                {
                    // Scales to the rectangle's width first, then to its height if too tall; e.g.
                    // a 200x100 image in a 100x20 rect gives 40x20 and is then shifted right by
                    // 30.
                    XRect theRect1 = new XRect(rect.X, rect.Y, Result.Width, Result.Height);
                    double theRatio1 = Result.Width / (double)Result.Height;
                    theRect1.Width = rect.Width;
                    theRect1.Height = theRect1.Width / theRatio1;
                    if (theRect1.Height > rect.Height)
                    {
                        theRect1.Height = rect.Height;
                        theRect1.Width = rect.Height * theRatio1;
                    }

                    // Centres the scaled image within the leftover space on each axis.
                    theRect1.X += (rect.Width - theRect1.Width) / 2;
                    theRect1.Y += (rect.Height - theRect1.Height) / 2;
                    BaseColumn.Schema.Renderer.DrawImage(XImageGdi.FromGdiPlusImage(Result), theRect1);
                }
            }
        }
        
        /// <summary>
        /// Draws the image produced by the column's FormatImage for this row, scaled to fit and
        /// centred like an icon, without an image cache.
        /// </summary>
        private void RenderImg(XRect rect, DataSetLine Data)
        {
            if (ReportColumn != null)
            {
                // récupérer les données à afficher dans la cellule (en cas de détail ou pas)
                Image Result = null;
                // A missing temporary data file only means no image; other exceptions still
                // propagate.
                try
                {
                    if (DetailInfo == null)
                    {
                        Result = ReportColumn.FormatImage(Data.ColumnsDatas[ReportColumn.DataStockIndex]);
                    }
                    else
                    {
                        if (Data.ColumnsDatas.Count > DetailInfo.DataIndex && DetailInfo.DataIndex >= 0)
                            Result = ReportColumn.FormatImage(Data.ColumnsDatas[DetailInfo.DataIndex]);
                    }
                } catch (TmpDataFile.NotFoundException)
                {
                    // pas de présentation image, on sort tranquillou.
                }

                // dessiner l'image en mettant à l'échelle pour tenir dans le rectangle, mais sans détourer
                if (Result != null && Result.Width > 0 && Result.Height > 0)
                {
                    // renderer comme pour une cellule normale
                    XRect theRect = new XRect(rect.X, rect.Y, Result.Width, Result.Height);
                    // Same fit as in RenderIcon: e.g. a 200x100 image in a 50x40 rect becomes
                    // 50x25 and moves down by 7.5.
                    double theRatio = Result.Width / (double)Result.Height;
                    theRect.Width = rect.Width;
                    theRect.Height = theRect.Width / theRatio;
                    if (theRect.Height > rect.Height)
                    {
                        theRect.Height = rect.Height;
                        theRect.Width = rect.Height * theRatio;
                    }

                    theRect.X += (rect.Width - theRect.Width) / 2;
                    theRect.Y += (rect.Height - theRect.Height) / 2;
                    BaseColumn.Schema.Renderer.DrawImage(XImageGdi.FromGdiPlusImage(Result), theRect);
                }
            }
        }


        /// <summary>
        /// Handles rows at the schema's last level: the height is lines times the base line height
        /// plus one tenth of a line of padding, and drawing happens only when Evaluate is false and
        /// the cell is shown.
        /// </summary>
        public double RenderNormal(double Position, DataSetLine Data, bool Evaluate, bool cCondition, bool lCondition)
        {
            XGraphics gfx = BaseColumn.Schema.Renderer;
            double Found;

            PrintableFormaterStyles styles = BaseColumn.Schema.Styles;
            PrintableFormaterStyle style = GetMixedStyle(cCondition, false, lCondition, Data);
            PrintableFontStyle.FontData font = styles.GetFont(style.FontModifier);
            
            // Image cells use their own height multiplier rather than the row's line count.
            double NbLinesLocal = Data.NbLinesToDraw;
            if (DataType == CCell.TypeCell.Img)
                NbLinesLocal = MinLineHeightMult;
            
            double height = font.BaseLineHeight(gfx);

            
            bool IsEAN = false;
            PrintableString value = GetValue(Data, out IsEAN);

            // Barcode values take three times the base line height, matching the triple-size
            // barcode font chosen below.
            if (IsEAN)
                height *= 3;

            // The padding is 0.1 of a line height; e.g. height 10 and 2 lines give Found 10*2 + 1
            // = 21.
            double es = height * 1.1 - height;
            Found = height * NbLinesLocal + es;

            if (!Evaluate && Shown)
            {
                PdfSharp.Drawing.XRect rect = new XRect(BaseColumn.PosX, Position, BaseColumn.Width, Found);
                // Key cells (no text, no column) are indented by HLLSpace on the left and narrowed
                // by the same amount.
                if (Text == null && ReportColumn == null)
                {
                    rect.X += BaseColumn.Schema.Styles.HLLSpace;
                    rect.Width -= BaseColumn.Schema.Styles.HLLSpace;
                }
                if (style.BrushBackground != null)
                    gfx.DrawRectangle(style.BrushBackground, rect);
                if (DataType == CCell.TypeCell.Img)
                {
                    RenderImg(rect, Data);
                }
                else if (DataType == CCell.TypeCell.Icon)
                {
                    RenderIcon(rect, Data);
                } else
                {
                    XFont useFont;
                    // Barcode text uses the font named here at three times the style's font size.
                    if (IsEAN)
                        useFont = BaseColumn.Schema.Styles.FontCollection.Get("EanBwrP36Tt",font.Font.Size * 3,System.Drawing.FontStyle.Regular);
                    else
                        useFont = font.Font;
                    // Values marked deleted are drawn with strikeout added to whichever font was
                    // chosen.
                    if (value.Deleted)
                    {
                        useFont = BaseColumn.Schema.Styles.FontCollection.Get(useFont.FontFamily.Name, useFont.Size, useFont.Style | XFontStyle.Strikeout);
                    }

                    // Text is inset horizontally by HConvSpace on each side, with no vertical
                    // inset.
                    PrintableFormater.AdvancedDrawString(BaseColumn.Schema.Styles, BaseColumn.Schema.Renderer, value.Text, useFont,
                        style.BrushForeground, RectMinusMarge(rect, styles.HConvSpace, 0), style.StringFormat);
                }
            }
            return Found;
        }

        /// <summary>
        /// Handles detail rows: the height is lines times the base line height with no padding, and
        /// key cells show the detail title and key right-aligned.
        /// </summary>
        public double RenderDetail(double Position, DataSetLine Data, bool Evaluate, bool cCondition, bool lCondition, bool dCondition)
        {
            XGraphics gfx = BaseColumn.Schema.Renderer;
            bool centerOutput = (ReportColumn != null &&
                                 ReportColumn.StyleCondition.IsActive &&
                                 (ReportColumn.StyleCondition.Evaluate(Data) == ElementCondition.ConditionResult.isTrue));
            double Found;
            PrintableFormaterStyles styles = BaseColumn.Schema.Styles;
            PrintableFormaterStyle style = GetMixedStyle(cCondition, dCondition, lCondition, Data);
            // Key cells drop bold and add italic before the font is looked up, so the change shows
            // in the drawn text.
            if (Text == null && ReportColumn == null)
                style.FontModifier = new PFontModifier(style.FontModifier.Name, style.FontModifier.VarSize, style.FontModifier.Style & ~XFontStyle.Bold | XFontStyle.Italic);
            PrintableFontStyle.FontData font = styles.GetFont(style.FontModifier);
            double NbLinesLocal = Data.NbLinesToDraw;
            double height = font.BaseLineHeight(gfx);

            bool IsEAN = false;
            PrintableString value = GetValue(Data, out IsEAN);

            if (IsEAN)
                height *= 3;

            // No padding is added here; e.g. height 10 and 2 lines give 20, matching Add = 0 in
            // GetMaxSize.
            Found = height * NbLinesLocal;

            if (!Evaluate && Shown)
            {
                PdfSharp.Drawing.XRect rect = new XRect(BaseColumn.PosX, Position, BaseColumn.Width, Found);
                if (style.BrushBackground != null)
                    gfx.DrawRectangle(style.BrushBackground, rect);

                // Alignment is copied into a new format so that right-aligning a key cell does not
                // alter the shared style's format.
                XStringFormat form = new XStringFormat();
                form.Alignment = style.StringFormat.Alignment;
                form.LineAlignment = style.StringFormat.LineAlignment;
                // The key cell text becomes the detail's localized title, a space, then its
                // formatted key, replacing what GetValue returned.
                if (Text == null && ReportColumn == null && Data.DetailLevel != 0)
                {
                    value = new PrintableString(Data.Set._DetailsDef[Data.DetailLevel - 1].Title[Data.Set.RenderCulture] + " " +
                        Data.Set._DetailsDef[Data.DetailLevel - 1].Format(Data.Key));
                    form.Alignment = XStringAlignment.Far;
                }
                // Image cells draw only their background on detail rows.
                if (DataType == CCell.TypeCell.Img)
                {
                    // data "detail" non géré pour le moment
                }
                else if (DataType == CCell.TypeCell.Icon)
                {
                    RenderIcon(rect, Data);
                }
                else
                {
                    XFont useFont;
                    if (IsEAN)
                        useFont = BaseColumn.Schema.Styles.FontCollection.Get("EanBwrP36Tt", font.Font.Size * 3, System.Drawing.FontStyle.Regular);
                    else
                        useFont = font.Font;
                    if (value.Deleted)
                    {
                        useFont = BaseColumn.Schema.Styles.FontCollection.Get(useFont.FontFamily.Name, useFont.Size, useFont.Style | XFontStyle.Strikeout);
                    }
                    PrintableFormater.AdvancedDrawString(BaseColumn.Schema.Styles, BaseColumn.Schema.Renderer, value.Text, useFont, style.BrushForeground,
                        RectMinusMarge(rect, styles.HConvSpace, 0), form);
                }
            }
            return Found;
        }


        /// <summary>
        /// Handles level rows other than the last level: the height gets 0.4 of a line of padding,
        /// and a light border plus, for key cells, nesting lines and a level title tag are drawn.
        /// </summary>
        public double RenderLevel(double Position, DataSetLine Data, bool Evaluate, bool cCondition, bool lCondition)
        {
            XGraphics gfx = BaseColumn.Schema.Renderer;
            bool centerOutput = (ReportColumn != null &&
                                 ReportColumn.StyleCondition.IsActive &&
                                 (ReportColumn.StyleCondition.Evaluate(Data) == ElementCondition.ConditionResult.isTrue));

            double Found;
            PrintableFormaterStyles styles = BaseColumn.Schema.Styles;
            
            PrintableFormaterStyle style = GetMixedStyle(cCondition, false, lCondition, Data);
            
            PrintableFontStyle.FontData font = styles.GetFont(style.FontModifier);

            double NbLinesLocal = Data.NbLinesToDraw;

            double height = font.BaseLineHeight(gfx);

            bool IsEAN = false;
            PrintableString value = GetValue(Data, out IsEAN);

            if (IsEAN)
                height *= 3;


            // The padding is 0.4 of a line height; e.g. height 10 and 1 line give Found 14.
            double es = height * 1.4 - height;
            Found = height * NbLinesLocal + es;

            if (!Evaluate && Shown)
            {
                PdfSharp.Drawing.XRect rect = new XRect(BaseColumn.PosX, Position, BaseColumn.Width, Found);
                if (style.BrushBackground != null)
                    gfx.DrawRectangle(style.BrushBackground, rect);

                if (DataType == CCell.TypeCell.Img)
                {
                    // data lvl non géréees pour le moment
                } 
                else if (DataType == CCell.TypeCell.Icon)
                {
                    RenderIcon(rect, Data);
                } else
                {
                    XFont useFont;
                    if (IsEAN)
                        useFont = BaseColumn.Schema.Styles.FontCollection.Get("EanBwrP36Tt", font.Font.Size * 3, System.Drawing.FontStyle.Regular);
                    else
                        useFont = font.Font;
                    if (value.Deleted)
                    {
                        useFont = BaseColumn.Schema.Styles.FontCollection.Get(useFont.FontFamily.Name, useFont.Size, useFont.Style | XFontStyle.Strikeout);
                    }
                    PrintableFormater.AdvancedDrawString(styles, gfx, value.Text, useFont, style.BrushForeground,
                        RectMinusMarge(rect, styles.HConvSpace, 0), style.StringFormat);
                }
                
                // The light border is drawn around every shown level cell, after its content.
                gfx.DrawRectangle(styles.PenLight, rect);

                // Key cells of level rows get one vertical line to their left for each level
                // deeper than this row's level.
                if (ReportColumn == null && Text == null && Data.DetailLevel == 0){
                    double thisX = rect.X;
                    double thePenWidth = styles.PenLight.Width;
                    // Each line sits 2 units further left and 0.2 thicker; e.g. 3 levels and Level
                    // 1 draw two lines at X-2 and X-4.
                    for (int i = Data.Set._nbLevels; i > Data.Level; i--)
                    {
                        thePenWidth += 0.2f;
                        XPen thePen = new XPen(styles.PenLight.Color, thePenWidth);
                        thisX -= 2;
                        gfx.DrawLine(thePen, thisX, rect.Y, thisX, rect.Bottom);
                    }

                    // Rows below the grand total also get their level's full localized title as a
                    // small tag over the top border.
                    if (Data.Level > 0)
                    {
                        double w = styles.HConvSpace * 2;
                        double mwidth = rect.Width - w * 2;
                        string text = Data.Set._LevelsDef[Data.Level - 1].CompleteLocalizedTitle;
                        XFont mfont = styles.GetFont(styles.Mark.FontModifier).Font;
                        XSize size = gfx.MeasureString(text, mfont, styles.Mark.StringFormat);
                        size.Width += 2 * styles.HConvSpace;
                        // Moving the tag up by half its height makes it straddle the cell's top
                        // edge; the white box covers the border behind the text.
                        rect.Y -= size.Height / 2;
                        XRect nRect = new XRect(rect.X + w, rect.Y, size.Width, size.Height); 
                        gfx.DrawRectangle(XBrushes.White, nRect);
                        nRect.X += styles.HConvSpace;
                        nRect.Width -= styles.HConvSpace * 2;
                        XBrush br = styles.Mark.BrushForeground;
                        if (br == null) br = styles.DefaultStyle.BrushForeground;
                        gfx.DrawString(text, mfont, br, nRect, styles.Mark.StringFormat);
                    }
                }

            }
            return Found;
        }

        /// <summary>
        /// Reports the height parts a row would use without drawing: BaseLine is the line height
        /// (tripled for barcodes) and Add is the padding of the matching render path, using the
        /// style with no conditions active.
        /// </summary>
        public void GetMaxSize(DataSetLine Data, ref double BaseLine, ref double Add)
        {
            XGraphics gfx = BaseColumn.Schema.Renderer;
            PrintableFormaterStyles styles = BaseColumn.Schema.Styles;
            PrintableFormaterStyle style = GetMixedStyle(false, false, false, Data);
            PrintableFontStyle.FontData font = BaseColumn.Schema.Styles.GetFont(style.FontModifier);

            bool IsEAN = false;
            PrintableString value = GetValue(Data, out IsEAN);

            // Detail rows add no padding, as in RenderDetail.
            if (Data.DetailLevel != 0)
            {
                if (Text == null && ReportColumn == null)
                    style.FontModifier = new PFontModifier(style.FontModifier.Name, style.FontModifier.VarSize, style.FontModifier.Style & ~XFontStyle.Bold | XFontStyle.Italic);

                BaseLine = font.BaseLineHeight(gfx);
                if (IsEAN)
                    BaseLine = BaseLine * 3;
                Add = 0;
            }
            else
            {
                // Rows at the last level add 0.1 of a line, as in RenderNormal; other level rows
                // add 0.4, as in RenderLevel.
                if (Data.Level == BaseColumn.Schema.IndexLastLevel)
                {
                    BaseLine = font.BaseLineHeight(gfx);
                    if (IsEAN)
                        BaseLine = BaseLine * 3;
                    Add = BaseLine * 1.1 - BaseLine;
                }
                else
                {
                    BaseLine = font.BaseLineHeight(gfx);
                    if (IsEAN)
                        BaseLine = BaseLine * 3;
                    Add = BaseLine * 1.4 - BaseLine;
                }
            }
        }

        /// <summary>
        /// Entry point for one cell on one row: it works out whether the column's style condition
        /// holds, then either lets an override draw the cell or sends the row to the detail,
        /// last-level or other-level path; Simulate only measures.
        /// </summary>
        public double RenderDataLine(double Position, DataSetLine Data, bool Simulate, bool lCondition, bool dCondition)
        {
            bool centerOutput = (ReportColumn != null &&
                                 ReportColumn.StyleCondition.IsActive &&
                                 (ReportColumn.StyleCondition.Evaluate(Data) == ElementCondition.ConditionResult.isTrue));
            // A non-negative result from the override is taken as the height used; a negative one
            // falls back to the built-in paths.
            if (BaseColumn.Schema.RenderCellOverriding)
            {
                double under = BaseColumn.Schema.OnOverrideRenderCell(this, Position, Data, Simulate, lCondition, dCondition, centerOutput);
                if (under >= 0) return under;
            }

            if (Data.DetailLevel != 0)
            {
                return RenderDetail(Position, Data, Simulate, centerOutput, lCondition, dCondition);
            }

            if (Data.Level == BaseColumn.Schema.IndexLastLevel)
            {
                return RenderNormal(Position, Data, Simulate, centerOutput, lCondition);
            }

            return RenderLevel(Position, Data, Simulate, centerOutput, lCondition);
        }
    }
}
