/*
 * Tool strip button that can draw a small rounded badge with PuceText near the lower-right corner,
 * after the normal button painting.
 */
#region Using Directives

using System.Drawing;
using System.Windows.Forms;

#endregion

namespace MelnoBex
{
	public class VToolStripButton : ToolStripButton
	{
		public string PuceText = "";
		public Color PuceColor = Color.Crimson;
		public Color PuceTextColor = Color.White;

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);

			if (PuceText != "" && PuceText != null)
			{


				using (Brush puceBrush = new SolidBrush(PuceColor))
				using (Brush textBrush = new SolidBrush(PuceTextColor))
				using (Font textFont = new Font(Font, FontStyle.Bold))
				using (StringFormat format = new StringFormat())
				{


					e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
					e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.High;
					e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

					format.Alignment = StringAlignment.Center;
					format.LineAlignment = StringAlignment.Center;

					string string2display = PuceText;
					bool OK = false;
					SizeF textSize;
					do
					{
						textSize = e.Graphics.MeasureString(string2display, textFont);
						// Removes leading characters until the text fits in 70% of the content
						// width. For example, with a 40-pixel content width the limit is 28, so a
						// label measuring 35 loses characters from the front until it measures 28
						// or less. If no text fits, the loop ends on an empty string.
						if (textSize.Width > ContentRectangle.Width * 0.7)
						{
							string2display = string2display.Substring(1);
							OK = true;
						}
						else
							break;
					} while (string2display != "");
					// The ellipsis marks a shortened text and is added after the kept tail.
					if (OK) string2display += "…";
					// Measuring with an extra W adds about one character's width of padding to the
					// badge.
					textSize = e.Graphics.MeasureString(string2display + "W", textFont);

					// Places the badge so its right and bottom edges line up with the content
					// width and height.
					RectangleF rct = new RectangleF(ContentRectangle.Width - textSize.Width, ContentRectangle.Height - textSize.Height, textSize.Width, textSize.Height);

					System.Drawing.Drawing2D.GraphicsPath gp = utilitaires.Drawsplus.GetRoundedRect(rct, 3);
					e.Graphics.FillPath(puceBrush, gp);
					// The two-pixel outline uses the text brush, so the badge border matches the
					// text color.
					using (Pen linePen = new Pen(textBrush, 2))
						e.Graphics.DrawPath(linePen, gp);
					e.Graphics.DrawString(string2display, textFont, textBrush, rct, format);
					gp.Dispose();
				}
			}

		}
	}
}
