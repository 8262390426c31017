/*
 * Draws a Stat's visible series by hand. Each legend key gets an equal-width slot along the x
 * axis. Histogram series become side-by-side bars in the slot, and other series become lines
 * through slot centres. BeginGraph and EndGraph nest through a counter: while the counter is above
 * zero, painting is skipped, and only the closing EndGraph invalidates.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using VReport.Graphs;
using VReport.Graphs.TypeDonnees;

namespace GraphStat
{
	/// <summary>
	/// Graphique des séries d'une Stat : une abscisse par légende, les séries en histogramme côte à côte
	/// ou en ligne. Entre BeginGraph et EndGraph le graphique n'est pas redessiné.
	/// </summary>
	public class Graph : UserControl
	{
		readonly Stat _Stat = new Stat();
		/// <summary>
		/// This counts the BeginGraph calls that are still open. Two Begins followed by one End
		/// leave 1, so nothing is repainted yet.
		/// </summary>
		int _Update = 0;

		public Graph()
		{
			// Layout depends on client size, so ResizeRedraw repaints the whole control when it is
			// resized.
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.UserPaint, true);
			BackColor = Color.White;
		}

		/// <summary>
		/// Données du graphique
		/// </summary>
		public Stat Stat
		{
			get { return _Stat; }
		}

		public void BeginGraph()
		{
			_Stat.BeginStat();
			_Update++;
		}

		public void EndGraph()
		{
			_Stat.EndStat();
			// The guard stops the count going negative after an unmatched EndGraph, so a later
			// BeginGraph still suppresses painting.
			if (_Update > 0) _Update--;
			if (_Update == 0) Invalidate();
		}

		/// <summary>
		/// Texte de légende d'une série (sa première ligne)
		/// </summary>
		public static string RetournLegende(string Legende)
		{
			return Stat.RetourneLegende(Legende);
		}

		static readonly Color[] _Couleurs = new Color[] { Color.SteelBlue, Color.IndianRed, Color.SeaGreen, Color.Goldenrod, Color.MediumPurple, Color.DarkOrange, Color.Teal, Color.SlateGray };

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_Update > 0) return;
			Graphics g = e.Graphics;
			Rectangle zone = ClientRectangle;
			zone.Inflate(-8, -8);
			if (zone.Width <= 40 || zone.Height <= 40) return;

			List<Serie> series = new List<Serie>();
			// The visible series are copied under a lock, and the rest of OnPaint works on that
			// copy.
			lock (_Stat)
				foreach (Serie s in _Stat.Series)
					if (s.Visible) series.Add(s);
			Dictionary<string, int> legendes = _Stat.RetourneLegende();
			if (series.Count == 0 || legendes.Count == 0) return;

			// Both bounds start at 0, so zero always lies in the range. Values from 5 to 20 give
			// min 0 and max 20.
			decimal max = 0, min = 0;
			foreach (Serie s in series)
				foreach (Donnee d in s)
				{
					if (d.Valeur > max) max = d.Valeur;
					if (d.Valeur < min) min = d.Valeur;
				}
			// When every value is 0, max becomes 1 so that y never divides by zero.
			if (max == min) max = min + 1;

			int hauteurTexte = Font.Height + 2;
			Rectangle trace = new Rectangle(zone.Left, zone.Top, zone.Width, zone.Height - hauteurTexte);
			// This maps a value to a pixel row. With min 0, max 20 and a height of 200, the value
			// 5 sits 50 pixels above the bottom.
			Func<decimal, float> y = v => trace.Bottom - (float)((v - min) / (max - min)) * trace.Height;
			float largeur = (float)trace.Width / legendes.Count;

			using (Pen axe = new Pen(ForeColor))
			{
				g.DrawLine(axe, trace.Left, y(0), trace.Right, y(0));
				g.DrawLine(axe, trace.Left, trace.Top, trace.Left, trace.Bottom);
			}

			int nbCoteACote = _Stat.NbCoteACote;
			int iHisto = 0;
			for (int i = 0; i < series.Count; i++)
			{
				Serie s = series[i];
				// The colour index comes from the full Series list, so a series keeps its colour
				// when others are hidden. Colours cycle after eight.
				Color c = _Couleurs[_Stat.Series.IndexOf(s) % _Couleurs.Length];
				if (s.TypeGraph == TypeGraphSerie.Histogramme)
				{
					// The bars fill 80% of the slot with a 10% margin on each side. With a
					// 100-pixel slot and NbCoteACote 2, each bar is 40 pixels, and iHisto shifts
					// the next one.
					float lb = largeur * 0.8f / nbCoteACote;
					using (Brush b = new SolidBrush(c))
						foreach (Donnee d in s)
						{
							float x = trace.Left + legendes[d.Legende] * largeur + largeur * 0.1f + iHisto * lb;
							float y0 = y(0), y1 = y(d.Valeur);
							// The top and the absolute height let negative values hang below the
							// zero axis. Width is at least 1 pixel.
							g.FillRectangle(b, x, Math.Min(y0, y1), Math.Max(lb - 1, 1), Math.Abs(y1 - y0));
						}
					iHisto++;
				}
				else
				{
					List<PointF> points = new List<PointF>();
					foreach (Donnee d in s)
						points.Add(new PointF(trace.Left + legendes[d.Legende] * largeur + largeur / 2, y(d.Valeur)));
					// Sorting by x makes the line run left to right whatever order the data is in.
					// A lone point is drawn as a small circle.
					points.Sort((a, b) => a.X.CompareTo(b.X));
					using (Pen p = new Pen(c, 2))
						if (points.Count > 1) g.DrawLines(p, points.ToArray());
						else if (points.Count == 1) g.DrawEllipse(p, points[0].X - 2, points[0].Y - 2, 4, 4);
				}
			}

			using (Brush texte = new SolidBrush(ForeColor))
			using (StringFormat sf = new StringFormat())
			{
				sf.Alignment = StringAlignment.Center;
				sf.Trimming = StringTrimming.EllipsisCharacter;
				// Each label is centred under its slot, trimmed with an ellipsis, and shows only
				// the first line of its key.
				foreach (KeyValuePair<string, int> kp in legendes)
					g.DrawString(RetournLegende(kp.Key), Font, texte, new RectangleF(trace.Left + kp.Value * largeur, trace.Bottom + 2, largeur, hauteurTexte), sf);
			}
		}
	}
}
