/*
 * Holds the drawing style of one printable cell: a font modifier, an XStringFormat and optional
 * foreground and background brushes. A new style centers text both ways and has no brushes. Clone
 * shares the brushes but gets its own XStringFormat carrying the same alignments.
 * FetchFromElementStyle maps an ElementStyle onto the style through the styler's preferred
 * brushes.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using PdfSharp.Drawing;
using VReport.Configuration;
using VReport.ReportDatas;

namespace VReport.Formaters.PrintableUtils
{
	public class PrintableFormaterStyle
	{
		public PFontModifier FontModifier = PFontModifier.None;
		public XStringFormat StringFormat = null;
		public XBrush BrushForeground = null;
		public XBrush BrushBackground = null;

		public PrintableFormaterStyle()
		{
			FontModifier = PFontModifier.None;
			StringFormat = new XStringFormat();
			StringFormat.LineAlignment = XLineAlignment.Center;
			StringFormat.Alignment = XStringAlignment.Center;
			BrushForeground = null;
			BrushBackground = null;
		}

		public PrintableFormaterStyle Clone()
		{
			PrintableFormaterStyle Clone = new PrintableFormaterStyle();
			Clone.BrushBackground = BrushBackground;
			Clone.BrushForeground = BrushForeground;
			Clone.FontModifier = FontModifier;

			Clone.StringFormat = new XStringFormat();
			Clone.StringFormat.Alignment = StringFormat.Alignment;
			Clone.StringFormat.LineAlignment = StringFormat.LineAlignment;

			return Clone;
		}

		public void FetchFromElementStyle(PrintableFormaterStyles Styler,ElementStyle Style)
		{
			// Black text, and a white or transparent background, count as defaults and leave the
			// brush null.
			if(Style.TextColor != Color.Black) BrushForeground = Styler.GetPreferedForeground(new XSolidBrush(GetXColorFromColor(Style.TextColor)));
			else BrushForeground = null;
			if(Style.BackColor != Color.White && Style.BackColor != Color.Transparent)
			{
				BrushBackground = Styler.GetPreferedBackground(new XSolidBrush(GetXColorFromColor(Style.BackColor)));
			}
			else BrushBackground = null;

			// Text style bits are OR'd in, so repeated calls accumulate styles; HaveStyle is set
			// only for a non-regular style.
			FontModifier.Style |= PFontModifier.WrapStyle(Style.TextStyle);
			if(Style.TextStyle != FontStyle.Regular)FontModifier.HaveStyle = true;
		}

		#region Manips

		public static XColor GetXColorFromColor(Color Color)
		{
			// Alpha is kept, so a translucent color stays translucent.
			return XColor.FromArgb(Color.A,Color.R,Color.G,Color.B);
		}
		#endregion
	}
}
