/*
 * Draws one ticket field, either a text or an image, into a PdfSharp XGraphics at a place given in
 * millimetres. BeginRender builds the background brush, text brush, frame pen and text format from
 * the field's colours and alignment. Render uses them and EndRender drops them, so calls go
 * BeginRender, then Render, then EndRender. Render moves the origin to the field centre and
 * rotates by Orientation, so each rectangle it draws is centred on zero. Text goes through
 * DrawString, which splits lines, can wrap them with _AutoCesure, and shortens lines that are too
 * wide with an ellipsis.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using PdfSharp.Drawing;
using System.IO;
using System.Xml.Serialization;

namespace BaseSetup
{
	// Les TextField sont les champs standards.
	// Ils affiche simplement un texte issu d'une colonne de requête.
	public class TicketField : VReport.Etiquette.DesignableField
	{
        public TicketPositionKey Position;

		[NonSerialized, XmlIgnore()]
		internal Ticket _Ticket;
        
        /// <summary>
        /// Place en commencant par position la plus haute
        /// </summary>
        public int Order = 0;

        /// <summary>
        /// These drawing resources are created by BeginRender and are null before it. Render checks
        /// BrushBack and PenFrame for null and skips the background or frame when they are missing.
        /// </summary>
        [TemplateObjet.NonClone]
		protected XBrush BrushBack = null;
        [TemplateObjet.NonClone]
		protected XBrush BrushFore = null;
        [TemplateObjet.NonClone]
		protected XBrush BrushShadow = null;
        [TemplateObjet.NonClone]
		protected XPen PenFrame = null;
        [TemplateObjet.NonClone]
		protected XStringFormat TxtAlignement = null;

		public TicketField() : base()
		{
		}
		
		public TicketField(Ticket Ticket) : base()
		{
			this._Ticket =Ticket;
		}
		
		/// <summary>
		/// This must run before Render. Without it the brushes stay null, and Render draws neither
		/// background nor text.
		/// </summary>
		public void BeginRender()
		{
			// FrameWidth is stored in tenths, so a width of 5 gives a 0.5 pen and widens the
			// gradient rectangle by 0.5 mm on each side; the rectangle is in points about the
			// field centre, where Render draws it.
			float FrameWithTmp = this.FrameWidth / 10.0f;

			XRect RectGradient = new XRect(XUnit.FromMillimeter(-this.Bounds.Width / 2 - FrameWithTmp).Point, XUnit.FromMillimeter(-this.Bounds.Height / 2 - FrameWithTmp).Point, XUnit.FromMillimeter(this.Bounds.Width + FrameWithTmp * 2.0f).Point, XUnit.FromMillimeter(this.Bounds.Height + FrameWithTmp * 2.0f).Point);

			// If both colours are transparent, BrushBack keeps its current value. Equal colours
			// give a solid brush, and different colours give a gradient across the widened
			// rectangle in the chosen direction.
			if (this.BackColor1 != XColors.Transparent || this.BackColor2 != XColors.Transparent)
			{
				if(this.BackColor1 == this.BackColor2)					
					BrushBack = new XSolidBrush(this.BackColor1);
				else
					BrushBack = new XLinearGradientBrush(RectGradient, this.BackColor1, this.BackColor2, this.BackColorDegradeMode);
			}
	
			if (this.ForeColor1 != XColors.Transparent || this.ForeColor2 != XColors.Transparent)
			{
                if (this.ForeColor1 == this.ForeColor2)
                {
                    BrushFore = new XSolidBrush(this.ForeColor1);
                }
                else
                {
                    BrushFore = new XLinearGradientBrush(RectGradient, this.ForeColor1, this.ForeColor2, this.ForeColorDegradeMode);
                }
			}

			if (this.FrameColor1 != XColors.Transparent || this.FrameColor2 != XColors.Transparent)
			{
				PenFrame = new XPen(this.FrameColor1, FrameWithTmp);
			}
			else
				PenFrame = null;


			this.BrushShadow = new XLinearGradientBrush(RectGradient, XColors.White, XColors.Black,	XLinearGradientMode.Vertical);

			TxtAlignement = new XStringFormat();
			TxtAlignement.Alignment = Alignment;
			TxtAlignement.LineAlignment = LineAlignment;

		}

		/// <summary>
		/// Clears what BeginRender set, so a later Render draws no background, text or frame until
		/// BeginRender runs again.
		/// </summary>
		public void EndRender()
		{
			BrushBack = null;
			BrushFore = null;
			PenFrame = null;
			TxtAlignement = null;
		}

		/// <summary>
		/// Converts millimetres to the graphics page unit; with a point page unit, 10 mm gives
		/// about 28.35.
		/// </summary>
		public double ConvertMM2ToGraphicsUnit(XGraphics Graphics, double Value)
		{
			XUnit ConvTmp = XUnit.FromMillimeter(Value);
			ConvTmp.ConvertType(Graphics.PageUnit);
			return ConvTmp.Value;
		}

		/// <summary>
		/// Wraps one line into Lines by recursion. It shortens the prefix until it fits, breaking
		/// just after a separator character, adds that prefix, then wraps the rest. For example, if
		/// 'abc def' is too wide, CharCount drops from 7 to 4, where the preceding character is the
		/// space, so 'abc ' is added and 'def' is wrapped next. If no separator is found, the whole
		/// line is added unbroken.
		/// </summary>
		private void _AutoCesure(List<string> Lines, string NewLine, XGraphics Renderer, XFont font, XRect bounds, XStringFormat format)
		{
			int CharCount = NewLine.Length;

			if (CharCount == 0) return;

			while (Renderer.MeasureString(NewLine.Substring(0, CharCount) + "i", font, format).Width > bounds.Width)
			{
				for (bool bSearchSep = true; bSearchSep; )
				{
					if (--CharCount <= 0)
					{
						Lines.Add(NewLine);
						return;
					}
					if (CharCount - 1 >= 0)
					switch (NewLine[CharCount - 1])
					{
						case ' ':
						case '!':
						case '+':
						case '-':
						case '=':
						case '.':
						case ',':
						case ';':
						case ':':
						case '/':
						case '?':
						bSearchSep = false;
						break;
					}
				}
			}
			Lines.Add(NewLine.Substring(0, CharCount));

			if (NewLine.Length > CharCount)
				_AutoCesure(Lines, NewLine.Substring(CharCount), Renderer, font, bounds, format);

		}
		/// <summary>
		/// Both a line feed and '|' start a new line and carriage returns are dropped, so 'A|B'
		/// prints as two lines. A null format falls back to top-left.
		/// </summary>
		private void DrawString(XGraphics Renderer, string Txt, XFont font, XBrush brush, XRect bounds, XStringFormat format)
		{
			if (Txt == null || Txt == "") return;

			if (format == null) format = XStringFormats.TopLeft;

			string[] separators = Txt.Replace("\r", "").Split('\n', '|');

			if (AutoCesure)
			{
				List<string> Lines = new List<string>();
				foreach (string NewLine in separators)
				{
					_AutoCesure(Lines, NewLine, Renderer, font, bounds, format);
				}
				separators = Lines.ToArray();
			}

			// A single line loses one character at a time, with '…' appended, until it fits the
			// width. If the text runs out, only '…' is drawn.
			if (separators.Length == 1)
			{ // Ajoute "..." qd le texte dépasse la place disponible
				Txt = separators[0];
				string TxtTmp = Txt;
				while (Renderer.MeasureString(TxtTmp, font, format).Width > bounds.Width)
				{
					Txt = Txt.Substring(0, Txt.Length - 1);
					TxtTmp = Txt + "…";
					if (Txt == "")
					{
						break;
					}
				}
				Renderer.DrawString(TxtTmp, font, brush, bounds, format);
			}
			else
			{
				// Calcul de la taille d'une ligne séparée par | :
				double MaxLineSize = Renderer.MeasureString("Wy", font).Height;

				// Calcul de l'emplacement Y si align Middle ou Bottom
				int LineCount = 0;
				// Only a centred format gets a top offset, which is half the space left over by
				// all lines. For example, a height of 50 with three lines of 12 gives (50-36)/2 =
				// 7. Other alignments start at the top, and a negative offset is clamped to 0.
				int VerticalSpaces = 0;
				if (format.LineAlignment == XLineAlignment.Center)
				{
					VerticalSpaces = (int)(bounds.Height - separators.Length * MaxLineSize) / 2;
					if (VerticalSpaces < 0) VerticalSpaces = 0; // On peux pas faire mieux....
				}

				foreach (string InitialString in separators)
				{
					string TextLine = InitialString;
					string TxtTmp = TextLine;

					while (Renderer.MeasureString(TxtTmp, font, format).Width > bounds.Width)
					{
						TextLine = TextLine.Substring(0, TextLine.Length - 1);
						TxtTmp = TextLine + "…";
						if (TextLine == "")
						{
							break;
						}
					}

					int LineWidth = (int)(bounds.Y + VerticalSpaces + MaxLineSize * LineCount);

					// Lines are drawn in order until one would pass the bottom edge; the remaining
					// lines are dropped, not shrunk.
					if (LineWidth + MaxLineSize <= bounds.Y + bounds.Height)
					{
						// On affiche que ce qui va bien...
						XRect CustomRect = new XRect(bounds.X,
													 LineWidth,
													 bounds.Width,
													 MaxLineSize);
						Renderer.DrawString(TxtTmp, font, brush, CustomRect, format);
					}
					else
						break;
					LineCount++;
				}
			}
		}

		/// <summary>
		/// X and Y are the ticket origin in page units, and Bounds are in millimetres relative to
		/// it. ImageBuffer maps temp file names to images already written and is extended here. The
		/// graphics state is restored in finally, so the translate and rotate never carry over to
		/// the next field.
		/// </summary>
		public void Render(XGraphics Graph, double X, double Y, object Value, bool DesignMode, ref Dictionary<string, Image> ImageBuffer)
		{
			XGraphicsState state = Graph.Save();
			try
			{
				Graph.TranslateTransform(X + ConvertMM2ToGraphicsUnit(Graph, this.Bounds.X + this.Bounds.Width / 2),
					Y + ConvertMM2ToGraphicsUnit(Graph, this.Bounds.Y + this.Bounds.Height / 2));
				Graph.RotateTransform(this.Orientation);

				XRect DrawArea = new XRect(ConvertMM2ToGraphicsUnit(Graph, -this.Bounds.Width / 2),
								  ConvertMM2ToGraphicsUnit(Graph, -this.Bounds.Height / 2),
								  ConvertMM2ToGraphicsUnit(Graph, this.Bounds.Width),
								  ConvertMM2ToGraphicsUnit(Graph, this.Bounds.Height));

				if (BrushBack != null) 
					Graph.DrawRectangle(BrushBack, DrawArea);
			

				if (Value != null)
				{
					if (Value is System.Drawing.Image)
					{
						try
						{
							SizeF Taille = DalvaFen.StringSQL.ImgScale(
													((Image)Value).Size,
													new SizeF((float)DrawArea.Width, (float)DrawArea.Height)
													);

							double ImgX;
							// The scaled image is placed in DrawArea using the text alignments:
							// Near goes left or top, Far goes right or bottom, and anything else
							// is centred.
							switch (this.Alignment)
							{
								default:
								case XStringAlignment.Center: ImgX = DrawArea.X + (DrawArea.Width - Taille.Width) / 2; break;
								case XStringAlignment.Far: ImgX = DrawArea.Right - Taille.Width; break;
								case XStringAlignment.Near: ImgX = DrawArea.Left; break;
							}
							double ImgY;
							switch (this.LineAlignment)
							{
								default:
								case XLineAlignment.Center: ImgY = DrawArea.Y + (DrawArea.Height - Taille.Height) / 2; break;
								case XLineAlignment.Far: ImgY = DrawArea.Bottom - Taille.Height; break;
								case XLineAlignment.Near: ImgY = DrawArea.Y; break;
							}

							// Retrouve l'image
							string Filename = "";
							// XImage is loaded from a file, so the image is matched against the
							// buffer with Equals to reuse the file it was saved to before. If
							// there is no match, it is saved to a new temp file and recorded.
							foreach (KeyValuePair<string, Image> Item in ImageBuffer)
							{
								if (Item.Value.Equals((Image)Value))
								{
									Filename = Item.Key;
									break;
								}
							}

                            XImage ImgTmp = null;
							if(Filename != "")
								ImgTmp = XImage.FromFile(Filename);
							else
							{
								Filename = Path.GetTempFileName();
								((Image)Value).Save(Filename);
								ImageBuffer.Add(Filename, (Image)Value);

								ImgTmp = XImage.FromFile(Filename);
							}

							Graph.DrawImage(ImgTmp,
								new XRect(ImgX,
										  ImgY,
										  Taille.Width,
										  Taille.Height)
								);
							ImgTmp.Dispose();

						}
						catch { } /* C un soucie avec l'image surement issu du nom d'image. On continu para juste */
					}
					else
					{
						// Any other value becomes text through Convert.ToString. Text is drawn
						// only when BrushFore exists and the string is not empty.
						if (!(Value is string)) Value = Convert.ToString(Value);

						if (BrushFore != null)
							if (((string)Value).Length > 0)
							{
								// The shadow is the same text in grey 130,130,130, shifted 0.1 mm
								// right and down. It is drawn first so the main text covers it.
								if (this.TxtShadow)
								{
									DrawString(Graph, (string)Value, Font, new XSolidBrush(XColor.FromArgb(130, 130, 130)),
										new XRect(DrawArea.X + ConvertMM2ToGraphicsUnit(Graph, 0.1),
												  DrawArea.Y + ConvertMM2ToGraphicsUnit(Graph, 0.1),
												  DrawArea.Width, DrawArea.Height),
										TxtAlignement);
								}

								DrawString(Graph, (string)Value, Font, BrushFore, DrawArea, TxtAlignement);
							}
					}
				}

				if (PenFrame != null && this.FrameWidth > 0)
					Graph.DrawRectangle(PenFrame, DrawArea.X, DrawArea.Y, DrawArea.Width, DrawArea.Height);

				// In design mode, a dotted grey outline and the field Name, in 3-unit Arial along
				// the bottom edge, show where the field lies.
				if (DesignMode)
				{
					XPen TmpLine = new XPen(XColors.Gray, 0.1);
					TmpLine.DashStyle = XDashStyle.Dot;
					Graph.DrawRectangle(TmpLine, DrawArea.X, DrawArea.Y, DrawArea.Width, DrawArea.Height);

					XFont TmpFont = new XFont("arial", 3);

					XBrush TmpBrush = new XSolidBrush(XColors.Gray);



					XSize FontHeigth = Graph.MeasureString("Wy", TmpFont);

					DrawString(Graph, this.Name, TmpFont, TmpBrush,
							new XRect(DrawArea.X + FontHeigth.Width / 3,
									  DrawArea.Bottom - FontHeigth.Height,
									  DrawArea.Width - FontHeigth.Width / 1.5,
									  FontHeigth.Height),
							null);
				}
			}
			finally 
			{
				Graph.Restore(state);
			}
		}
	}
}
