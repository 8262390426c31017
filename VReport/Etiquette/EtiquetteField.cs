/*
 * Draws one field of a label with PdfSharp. BeginRender builds the brushes, frame pen and text
 * format from the field's colours and alignment. Render uses them once per label to paint the
 * background, an image or wrapped and truncated text, the frame and, in design mode, an outline
 * with the field name. EndRender drops them, so Render runs between the two; outside that, the
 * brushes it tests are null and nothing but the outline draws. Images are written once to
 * temporary files tracked in the caller's ImageBuffer and reused on later labels.
 */
using System;
using System.Collections.Generic;
using PdfSharp.Drawing;
using System.Drawing;
using System.IO;

using TemplateObjet;

namespace VReport.Etiquette
{
    #region EtiquetteField
    [Serializable]
    public class EtiquetteField : DesignableField
    {
        #region Propriétés utiles pour la sérialisation XML
        /// <summary>
        /// Drawing order within the label: lower values are drawn first, so later fields cover
        /// earlier ones; 0 means not yet numbered (see Etiquette.AddField).
        /// </summary>
        public int Order = 0;
        #endregion

        #region Utilitaires pour le rendu des étiquettes

        /// <summary>
        /// Ascending comparison for List.Sort; that sort is not stable, so fields with equal Order
        /// may swap places.
        /// </summary>
        public static int OrderSorter(EtiquetteField entry1, EtiquetteField entry2)
        {
            if (entry1.Order > entry2.Order) return 1;
            else if (entry1.Order < entry2.Order) return -1;
            else return 0;
        }

        /// <summary>
        /// Drawing objects built by BeginRender; a null brush or pen means that part is not
        /// painted.
        /// </summary>
        [NonClone]
        protected XBrush BrushBack = null;
        [NonClone]
        protected XBrush BrushFore = null;
        [NonClone]
        protected XBrush BrushShadow = null;
        [NonClone]
        protected XPen PenFrame = null;
        [NonClone]
        protected XStringFormat TxtAlignement = null;

        public void BeginRender()
        {
            // FrameWidth 5 gives an offset of 0.5, used in millimetres to enlarge the gradient
            // area and as the pen width.
            float FrameOffset = FrameWidth / 10;
            // Gradient area covers the field plus the frame thickness on each side, in points about
            // the field centre, where Render draws it.
            PdfSharp.Drawing.XRect EnglobingRect = new PdfSharp.Drawing.XRect(XUnit.FromMillimeter(-Bounds.Width / 2 - FrameOffset).Point, XUnit.FromMillimeter(-Bounds.Height / 2 - FrameOffset).Point, XUnit.FromMillimeter(Bounds.Width + FrameOffset * 2).Point, XUnit.FromMillimeter(Bounds.Height + FrameOffset * 2).Point);

            // Utilitaires – BackColor
            if (BackColor1 != XColors.Transparent || BackColor2 != XColors.Transparent)
            {
                // Equal colours give a solid brush, different ones a gradient across the enlarged
                // area; when both are transparent the brush is left as it was, which is why
                // Etiquette.BeginRender calls EndRender first.
                if (BackColor1 == BackColor2)
                    BrushBack = new XSolidBrush(BackColor1);
                else
                    BrushBack = new XLinearGradientBrush(EnglobingRect, BackColor1, BackColor2, BackColorDegradeMode);
            }
            // Utilitaires - ForeColor
            if (ForeColor1 != XColors.Transparent || ForeColor2 != XColors.Transparent)
            {
                if (ForeColor1 == ForeColor2)
                    BrushFore = new XSolidBrush(ForeColor1);
                else
                    BrushFore = new XLinearGradientBrush(EnglobingRect, ForeColor1, ForeColor2, ForeColorDegradeMode);
            }
            // Utilitaires - FrameColor
            if (FrameColor1 != XColors.Transparent || FrameColor2 != XColors.Transparent)
            {
                // Only FrameColor1 is used for the pen.
                PenFrame = new XPen(FrameColor1, FrameOffset);
            }
            else
                PenFrame = null;

            // Utilitaires – TextShadow
            BrushShadow = new XLinearGradientBrush(EnglobingRect, XColors.White, XColors.Black, XLinearGradientMode.Vertical);

            // Utilitaires - Alignment
            TxtAlignement = new XStringFormat();
            // Text alignment inside the field rectangle; Render places images with the same two
            // settings.
            TxtAlignement.Alignment = this.Alignment;
            TxtAlignement.LineAlignment = this.LineAlignment;
        }

        public void EndRender()
        {
            BrushBack = null;
            BrushFore = null;
            PenFrame = null;
            TxtAlignement = null;
        }

        /// <summary>
        /// Converts millimetres to the current page unit, e.g. 10 mm becomes about 28.35 when the
        /// unit is points.
        /// </summary>
        public double ConvertMM2ToGraphicsUnit(XGraphics Graphics, double Value)
        {
            PdfSharp.Drawing.XUnit U = PdfSharp.Drawing.XUnit.FromMillimeter(Value);
            U.ConvertType(Graphics.PageUnit);
            return U.Value;
        }

        /// <summary>
        /// Splits one line into pieces that fit bounds.Width, breaking just after a space or one of
        /// the listed punctuation marks, and appends them to Lines; it steps back to the previous
        /// break and recurses on the rest. Example with room for about five characters: "ABC DEF"
        /// is too wide, stepping back stops after the space, "ABC " fits, then "DEF" is processed.
        /// A line with no break point is added whole.
        /// </summary>
        private void _AutoCesure(List<string> Lines, string NewLine, XGraphics Renderer, XFont font, XRect bounds, XStringFormat format)
        {
            int StringSize = NewLine.Length;
            // fin
            if (StringSize == 0)
                return;

            // The extra "i" leaves a little slack; the width is measured again after each break
            // found, so a prefix still too wide keeps moving back to an earlier break.
            while (Renderer.MeasureString(NewLine.Substring(0, StringSize) + "i", font, format).Width > bounds.Width)
            {
                bool Searching = true;
                while (Searching)
                {
                    StringSize--;
                    // fin
                    if (StringSize <= 0)
                    {
                        Lines.Add(NewLine);
                        return;
                    }

                    // fin de mot trouvé
                    if (StringSize - 1 >= 0 && (
                        NewLine[StringSize - 1] == ' ' ||
                        NewLine[StringSize - 1] == '!' ||
                        NewLine[StringSize - 1] == '+' ||
                        NewLine[StringSize - 1] == ',' ||
                        NewLine[StringSize - 1] == '-' ||
                        NewLine[StringSize - 1] == '.' ||
                        NewLine[StringSize - 1] == '/' ||
                        NewLine[StringSize - 1] == ':' ||
                        NewLine[StringSize - 1] == ';' ||
                        NewLine[StringSize - 1] == '=' ||
                        NewLine[StringSize - 1] == '?'
                        ))
                        Searching = false;
                }
            }
            // Each piece keeps its trailing break character, spaces included.
            Lines.Add(NewLine.Substring(0, StringSize));
            // Reprendre le reste ?
            if (NewLine.Length > StringSize)
                _AutoCesure(Lines, NewLine.Substring(StringSize), Renderer, font, bounds, format);
        }

        /// <summary>
        /// Draws text in bounds, breaking lines at newline or '|', with optional automatic wrapping
        /// and an ellipsis on any line too wide.
        /// </summary>
        private void DrawString(XGraphics Renderer, string Txt, XFont font, XBrush brush, XRect bounds, XStringFormat format)
        {
            // Null or empty text draws nothing; a null format falls back to top-left, as in the
            // design-mode name.
            if (Txt == null || Txt == "") return;
            if (format == null)
                format = XStringFormats.TopLeft;

            /// Suprimer les "\r" parasites
            string tmp = Txt.Replace("\r", "");
            /// Gérer le retour a la ligne
            string[] Lines = tmp.Split('\n', '|');

            /// Gérer la césure automatique
            if (AutoCesure)
            {
                List<string> NewLines = new List<string>();
                foreach (string NewLine in Lines)
                    _AutoCesure(NewLines, NewLine, Renderer, font, bounds, format);
                Lines = NewLines.ToArray();
            }

            // Single line: characters are dropped from the end and "…" appended until it fits; if
            // every character goes, "…" alone is drawn.
            if (Lines.Length == 1)
            {
                string text = Txt;
                while (Renderer.MeasureString(text, font, format).Width > bounds.Width)
                {
                    Txt = Txt.Substring(0, Txt.Length - 1);
                    text = Txt + "…";
                    if (Txt == "")
                    {
                        break;
                    }
                }
                Renderer.DrawString(text, font, brush, bounds, format);
            }
            else
            {
                double LineHeight = Renderer.MeasureString("Wy°", font).Height + 0.1; // bugs in pdfsharp all obj at font height + 1 and in drawstring on top left
                int CurrentLine = 0;
                int offset = 0;
                if (format.LineAlignment == XLineAlignment.Center)
                {
                    // Only centred text is shifted down; the cast applies before the halving, so a
                    // 40-unit box with three lines of 11.5 gives (int)5.5 = 5, then 5 / 2 = 2.
                    // When the lines are taller than the box the shift is 0 and they start at the
                    // top.
                    offset = (int)(bounds.Height - Lines.Length * LineHeight) / 2;
                    if (offset < 0) offset = 0;
                }
                foreach (string Line in Lines)
                {
                    string word = Line;
                    Txt = word;
                    while (Renderer.MeasureString(Txt, font, format).Width > bounds.Width)
                    {
                        word = word.Substring(0, word.Length - 1);
                        Txt = word + "…";
                        if (word == "")
                        {
                            break;
                        }
                    }

                    // Line tops are truncated to whole units; each line gets its own strip one
                    // line high, and the format aligns text within that strip.
                    int Y = (int)(bounds.Y + offset + LineHeight * CurrentLine);
                    // The first line that would pass the bottom ends drawing, so it and all later
                    // lines are dropped.
                    if (Y + LineHeight <= bounds.Y + bounds.Height)
                    {
                        XRect R = new XRect(bounds.X, Y, bounds.Width, LineHeight);
                        Renderer.DrawString(Txt, font, brush, R, format);
                    }
                    else
                    {
                        break;
                    }

                    CurrentLine++;
                }
            }
        }

        /// <summary>
        /// Draws the field for one label whose top-left is at X, Y in graphics units, with Value
        /// shown as an image or as text.
        /// </summary>
        public void Render(XGraphics Graph, double X, double Y, object Value, bool DesignMode, ref Dictionary<string, Image> ImageBuffer)
        {
            XGraphicsState State = Graph.Save();
            try
            {
                // Moves the origin to the field centre so the rotation below turns the field about
                // its own middle; R is then centred on that origin.
                Graph.TranslateTransform(X + ConvertMM2ToGraphicsUnit(Graph, Bounds.X + Bounds.Width / 2), Y + ConvertMM2ToGraphicsUnit(Graph, Bounds.Y + Bounds.Height / 2));
                Graph.RotateTransform(this.Orientation);
                PdfSharp.Drawing.XRect R = new PdfSharp.Drawing.XRect(ConvertMM2ToGraphicsUnit(Graph, -Bounds.Width / 2), ConvertMM2ToGraphicsUnit(Graph, -Bounds.Height / 2), ConvertMM2ToGraphicsUnit(Graph, Bounds.Width), ConvertMM2ToGraphicsUnit(Graph, Bounds.Height));
                if (BrushBack != null)
                    Graph.DrawRectangle(BrushBack, R);

                if (Value != null)
                {
                    Image Image = Value as Image;
                    if (Image != null)
                    {
                        try
                        {
                            // ImgScale sizes the image for R; the result is placed by the field's
                            // alignments, e.g. Far puts it against the right or bottom edge and
                            // Center splits the spare room evenly.
                            SizeF Size = DalvaFen.StringSQL.ImgScale(Image.Size, new SizeF((float)R.Width, (float)R.Height));
                            double X1, Y1;
                            switch (this.Alignment)
                            {
                                case XStringAlignment.Far:
                                    X1 = R.Right - Size.Width;
                                    break;
                                case XStringAlignment.Near:
                                    X1 = R.Left;
                                    break;
                                case XStringAlignment.Center:
                                default:
                                    X1 = R.X + (R.Width - Size.Width) / 2;
                                    break;
                            }
                            switch (this.LineAlignment)
                            {
                                case XLineAlignment.Far:
                                    Y1 = R.Bottom - Size.Height;
                                    break;
                                case XLineAlignment.Near:
                                    Y1 = R.Y;
                                    break;
                                case XLineAlignment.Center:
                                default:
                                    Y1 = R.Y + (R.Height - Size.Height) / 2;
                                    break;
                            }

                            // Keep the image in temp
                            string Key = "";
                            // The buffer maps a temp file path to the image saved there and is
                            // kept by the caller across labels, so an image already written is
                            // loaded from its existing file.
                            foreach (KeyValuePair<string, Image> bim in ImageBuffer)
                            {
                                if (bim.Value.Equals(Image))
                                {
                                    Key = bim.Key;
                                    break;
                                }
                            }

                            XImage Img = null;
                            if (Key != "")
                                Img = XImage.FromFile(Key);
                            else
                            {
                                // First use of this image: save it to a new temp file and record
                                // it; nothing here deletes the file, so the caller holding
                                // ImageBuffer owns it.
                                String TFN = Path.GetTempFileName();
                                Image.Save(TFN);
                                ImageBuffer.Add(TFN, Image);
                                Img = XImage.FromFile(TFN);
                            }

                            // A failure while scaling, saving, loading or drawing the image is
                            // caught below and only the image is skipped; the frame and design
                            // outline still draw.
                            Graph.DrawImage(Img, new XRect(X1, Y1, Size.Width, Size.Height));
                        }
                        catch
                        { }
                    }
                    else
                    {
                        // Non-string values go through Convert.ToString; text is drawn only when a
                        // text brush exists and the string is not empty.
                        string Text = Value as string;
                        if (Text == null)
                            Text = Convert.ToString(Value);

                        if (BrushFore != null)
                        {
                            if (Text.Length > 0)
                            {
                                if (TxtShadow)
                                {
                                    // Shadow: the same text in grey (130, 130, 130) shifted 0.1 mm
                                    // right and down, drawn first so the coloured text sits on
                                    // top.
                                    DrawString(Graph, Text, Font, new XSolidBrush(XColor.FromArgb(130, 130, 130)),
                                            new XRect(R.X + ConvertMM2ToGraphicsUnit(Graph, 0.1),
                                                        R.Y + ConvertMM2ToGraphicsUnit(Graph, 0.1),
                                                        R.Width,
                                                        R.Height), TxtAlignement);
                                }
                                DrawString(Graph, Text, Font, BrushFore, R, TxtAlignement);
                            }
                        }
                    }
                }
                // The frame is drawn after the content, and only when FrameWidth is above zero.
                if (PenFrame != null && FrameWidth > 0)
                    Graph.DrawRectangle(PenFrame, R.X, R.Y, R.Width, R.Height);
                // Design aid: a dotted grey outline of R and the field name in a size-3 font along
                // the bottom, inset by a third of the width of "Wy" on each side.
                if (DesignMode)
                {
                    var GrayPen = new PdfSharp.Drawing.XPen(XColor.FromArgb(128, 128, 128), 0.1);
                    GrayPen.DashStyle = PdfSharp.Drawing.XDashStyle.Dot;
                    Graph.DrawRectangle(GrayPen, R.X, R.Y, R.Width, R.Height);
                    PdfSharp.Drawing.XFont lfont = new PdfSharp.Drawing.XFont("arial", 3);
                    PdfSharp.Drawing.XBrush lbrush = new XSolidBrush(XColor.FromArgb(128, 128, 128));
                    XSize S = Graph.MeasureString("Wy", lfont);
                    this.DrawString(Graph, Name, lfont, lbrush, new PdfSharp.Drawing.XRect(R.X + S.Width / 3, R.Bottom - S.Height, R.Width - S.Width / 1.5, S.Height), null);
                }
            }
            finally
            {
                // Restores the transform so the next field starts from the label's coordinate
                // space.
                Graph.Restore(State);
            }
        }
        #endregion
    }
    #endregion
}
