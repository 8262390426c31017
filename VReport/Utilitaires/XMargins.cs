/*
 * Holds page margins in points and converts them from millimetres or hundredths of an inch, and
 * back to System.Drawing.Printing.Margins, using PdfSharp's XUnit.
 */
using System;
using System.Drawing.Printing;

using System.Drawing;
using PdfSharp.Drawing;


namespace VReport.Utilitaires
{
	public struct XMargins
	{
		public double Left;
		public double Right;
		public double Top;
		public double Bottom;

		/// <summary>
		/// Width and Height are the sums of opposite margins, i.e. the space the margins take off
		/// the page.
		/// </summary>
		public double Width { get { return Left + Right; } }
		public double Height { get { return Top + Bottom; } }

		public XMargins(double Left, double Right, double Top, double Bottom)
		{
			this.Left = Left;
			this.Right = Right;
			this.Top = Top;
			this.Bottom = Bottom;
		}

		public static XMargins Null { get { return new XMargins(0, 0, 0, 0); } }

		/// <summary>
		/// Treats the integer Margins values as millimetres.
		/// </summary>
		public static XMargins CreateFromMMMargin(Margins MMMargin)
		{
			return new XMargins(XUnit.FromMillimeter(MMMargin.Left).Point, XUnit.FromMillimeter(MMMargin.Right).Point, XUnit.FromMillimeter(MMMargin.Top).Point, XUnit.FromMillimeter(MMMargin.Bottom).Point);
		}
		public static XMargins CreateFromSquareMM(double MM)
		{
			double Result = XUnit.FromMillimeter(MM).Point;
			return new XMargins(Result, Result, Result, Result);
		}
		/// <summary>
		/// Inputs are in hundredths of an inch, hence the division by 100; e.g. a page width of 850
		/// with an area at 25 and width 800 gives a right margin of 612 - 576 - 18 = 18 points.
		/// </summary>
		public static XMargins CreateFromCInchMargin(RectangleF PrintArea, RectangleF WindowsPageSize)
		{
			XRect WPS = new XRect(XUnit.FromInch(WindowsPageSize.Left).Point / 100, XUnit.FromInch(WindowsPageSize.Top).Point / 100, XUnit.FromInch(WindowsPageSize.Width).Point / 100, XUnit.FromInch(WindowsPageSize.Height).Point / 100);
			XRect PA = new XRect(XUnit.FromInch(PrintArea.Left).Point / 100, XUnit.FromInch(PrintArea.Top).Point / 100, XUnit.FromInch(PrintArea.Width).Point / 100, XUnit.FromInch(PrintArea.Height).Point / 100);

			return new XMargins(PA.Left - WPS.Left, WPS.Width - PA.Width - PA.Left, PA.Top - WPS.Top, WPS.Height - PA.Height - PA.Top);
		}

		/// <summary>
		/// Converts back to hundredths of an inch, rounded by Convert.ToInt32, e.g. 36 points gives
		/// 50.
		/// </summary>
		public Margins GetInchMargins()
		{
			return new Margins(Convert.ToInt32(XUnit.FromPoint(Left).Inch * 100), Convert.ToInt32(XUnit.FromPoint(Right).Inch * 100), Convert.ToInt32(XUnit.FromPoint(Top).Inch * 100), Convert.ToInt32(XUnit.FromPoint(Bottom).Inch * 100));
		}
	}
}
