/*
 * Prints a history report whose layout depends on each data line's level. Top-level lines draw a
 * large bold title and then the column headers, because the normal page header is suppressed.
 * Second-level lines draw an upper-case section heading, with a separator line above every part
 * except Ventes. Deepest-level lines set the value type of all columns from bits of the line key,
 * then render normally. A cell-render override draws lines with an odd key in the cumul style.
 * That style is built in InitBrushesStylesAndColors and read by the override, so it must exist
 * before any cell is rendered.
 */
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;

using VReport;
using VReport.Constantes;
using VReport.Configuration;
using VReport.ReportDatas;
using VReport.Formaters;
using VReport.Formaters.PrintableUtils;

using VReport.Formaters.PrintableUtils.P; 

using EditionsSpec.Historiques;

namespace EditionsSpec.EditionsPhotos
{
	public class HistoriqueParFormater : PrintableFormater
	{
		/// <summary>
		/// Style for lines whose key has bit 0 set; it is filled from the styles of level index 2.
		/// </summary>
		private PrintableConditionStyle _CumulStyle ;
		
		public HistoriqueParFormater() : base()
		{
		}

		protected override bool ComputeColumnsSchema()
		{
			bool RetVal = base.ComputeColumnsSchema();
			
			// Without this flag the OverrideRenderCell handler below is not used.
			ColumnsSchema.RenderCellOverriding = true;
			ColumnsSchema.OverrideRenderCell +=
				delegate(PSchema Schema, PSchema.OverrideRenderCellEventArgs Args)
				{
					// An odd key marks a cumul line, which is drawn here; even keys fall through
					// to normal rendering.
					if(((int)Args.DataLine.Key & 1) == 1)
					{
						XGraphics MyRenderer = Args.Cell.BaseColumn.Schema.Renderer;
						PrintableFormaterStyle Style = _CumulStyle.Normal;
						
						// Cells with no text and no report column are switched from bold to
						// italic. Only this cell's font is changed; the shared _CumulStyle.Normal
						// object is left as it is.
						PFontModifier CellFontModifier = Style.FontModifier;
						if(Args.Cell.Text == null && Args.Cell.ReportColumn == null)
							CellFontModifier = new PFontModifier(Style.FontModifier.Name, Style.FontModifier.VarSize, Style.FontModifier.Style & ~XFontStyle.Bold | XFontStyle.Italic);
						PrintableFontStyle.FontData FD = Args.Cell.BaseColumn.Schema.Styles.GetFont(CellFontModifier);
						
						// Height is one base line of the cumul font times the line count, and it
						// is set even when simulating so layout measurement matches drawing.
						// Args.Size is replaced here, whereas the normal branch adds to it.
						double HLines = Args.DataLine.NbLinesToDraw;
						double LineHeight = FD.BaseLineHeight(MyRenderer);
						
						Args.Size = LineHeight * HLines;
						if(!Args.Simulate && Args.Cell.Shown)
						{
							bool OnCondition;
							string MText = Args.Cell.GetValue(Args.DataLine, out OnCondition).Text; 
							
							XRect TheRect = new XRect(Args.Cell.BaseColumn.PosX, Args.StartPosition, Args.Cell.BaseColumn.Width, Args.Size);
							
							if(Style.BrushBackground != null) MyRenderer.DrawRectangle(Style.BrushBackground, TheRect);
							XStringFormat TheFormat = new XStringFormat();
							TheFormat.Alignment = XStringAlignment.Far;
							TheFormat.LineAlignment = XLineAlignment.Center;
							// The text is right-aligned and centred vertically, inside the cell
							// rectangle minus an HConvSpace horizontal margin.
							AdvancedDrawString(Args.Cell.BaseColumn.Schema.Styles, Args.Cell.BaseColumn.Schema.Renderer, MText, FD.Font, Style.BrushForeground, PCell.RectMinusMarge(TheRect, Styles.HConvSpace, 0d), TheFormat);
						}
					}
					else
					{
						Args.Size += Args.Cell.RenderNormal(Args.StartPosition, Args.DataLine, Args.Simulate, Args.CCondition, Args.LCondition);
					}
				};
			
			return RetVal;
		}
		
		protected override void InitBrushesStylesAndColors()
		{
			base.InitBrushesStylesAndColors();

			// Style cumul
			_CumulStyle = new PrintableConditionStyle(new PrintableFormaterStyle());
			// These defaults, italic at 0.9 size, can be replaced by the level style read on the
			// next line; that line needs at least three levels in LevelsDesc.
			_CumulStyle.Normal.FontModifier = new PFontModifier((double)0.9, XFontStyle.Italic);
			_CumulStyle.FetchFromElementStyle(Styles, (BaseReport.LevelsDesc)[2].NormalStyle, (BaseReport.LevelsDesc)[2].StyleOnCondition);
		}

		protected override double RenderColumnsHeader(double Position, bool Evaluate)
		{
			// Returning 0 means no header is drawn at page level; headers are drawn under each
			// top-level title in RenderLine instead.
			return 0d;
		}

		protected override double RenderLine(double Position, DataSetLine Data, bool Evaluate)
		{
			double NextPos = 0d;
			
			// A level equal to the number of level descriptions marks a detail line.
			if(Data.Level == BaseDataSet.Report.LevelsDesc.Count)
			{
				ElementFieldType SaveType = ElementFieldType.Texte;
				int TypeLigne = System.Convert.ToInt32(Data.Key);

				// Bit 1 is tested before bit 2. A key of 6 gives Quantity, 5 gives Money, and 1
				// stays Texte.
				if((TypeLigne & 2) == 2)
					SaveType = ElementFieldType.Quantity;
				else if((TypeLigne & 4) == 4)
					SaveType =  ElementFieldType.Money;
				
				// Keys from 4000 to 6100 leave the alternate-line flag unchanged, so they keep the
				// shading of the line before. Elsewhere odd keys get false and even keys get true.
				if(TypeLigne < 4000 || TypeLigne > 6100)
				{
					if((TypeLigne & 1) == 1)
						_LastAlternateLine = false;
					else
						_LastAlternateLine = true;
				}
				
				// The type is written on every report column, so it applies to the whole line and
				// stays until the next detail line sets it.
				foreach(ColumnParameter Column in BaseDataSet.Report.ColumnsDesc)
					Column.Type = SaveType;
				return base.RenderLine(Position, Data, Evaluate);
			}
			else if(Data.Level == 1)
			{
				// Top-level title uses a bold font at twice the base size.
				var FD =Styles.FontCollection.Get(Styles.BaseFont.Name, Styles.BaseFont.Size * 2, System.Drawing.FontStyle.Bold);
				XStringFormat TheFormat = new XStringFormat();
				TheFormat.Alignment = XStringAlignment.Near;
				TheFormat.LineAlignment = XLineAlignment.Center;
				string Lib = BaseDataSet.Report.LevelsDesc[0].Format(Data.Key).Text;
				XSize Size = Renderer.MeasureString(Lib, FD, TheFormat);
				// Height adds ten VConvSpace of padding to the measured text height.
				XRect TheRect = new XRect(PageBounds.X, Position, Size.Width + Styles.HConvSpace, Size.Height + (Styles.VConvSpace * 10d));

				if(!Evaluate) AdvancedDrawString(Styles, Renderer, Lib, FD, Styles.DefaultStyle.BrushForeground, TheRect, TheFormat);
				double H = TheRect.Height;
				// The column headers go right under the title, and the returned height covers
				// both.
				H += DrawColumnsHeader(Position + H, ColumnsSchema, Evaluate);
				NextPos += H;
				return NextPos;
			}
			else
			{
				var FD =Styles.FontCollection.Get(Styles.BaseFont.Name, Styles.BaseFont.Size * 1.1, System.Drawing.FontStyle.Bold);
				XStringFormat TheFormat = new XStringFormat();
				TheFormat.Alignment = XStringAlignment.Near;
				TheFormat.LineAlignment = XLineAlignment.Center;
				// Section headings use the second level's format on the key, in upper case.
				string Lib = BaseDataSet.Report.LevelsDesc[1].Format(Data.Key).Text.ToUpper();
				XSize Size = Renderer.MeasureString(Lib, FD, TheFormat);
				XRect TheRect = new XRect(PageBounds.X, Position + Styles.VConvSpace, Size.Width + Styles.HConvSpace, Size.Height + (Styles.VConvSpace * 4d));

				if(!Evaluate)
				{
					// The separator runs the full page width at the top of the heading rectangle.
					if((HistoriquePar.HistoParts)Data.Key != HistoriquePar.HistoParts.Ventes)
						Renderer.DrawLine(Styles.PenSeparator, PageBounds.X, TheRect.Y, PageBounds.X + PageBounds.Width, TheRect.Y);
					AdvancedDrawString(Styles, Renderer, Lib, FD, Styles.DefaultStyle.BrushForeground, TheRect, TheFormat);
				}
				
				// The rectangle starts one VConvSpace below Position, so this height also covers
				// that gap and leaves one more below.
				return TheRect.Height + (Styles.VConvSpace * 2d);
			}
		}

		protected override double LastRefMessage(double Position, bool Evaluate)
		{
			// Nothing is drawn and no space is reserved for a last-reference message.
			return 0d;
		}
	}
}
