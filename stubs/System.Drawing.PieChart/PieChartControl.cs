// Stand-in for System.Drawing.PieChart, the outside "3D pie chart" control (not a BCL namespace,
// served by no registry) that 013 DesignProgress (VProgressControl) and 061 Rensaren
// (ConnectionUtilisateur) use to show a progress as a pie. This small Panel draws the pie they
// configure: one slice per value, sized by its share of the total, starting at InitialAngle,
// in the given colours, pushed out by its relative displacement, with a side of
// SliceRelativeHeight, edges, slice texts and tooltips. Only the members the callers use are here.
using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace System.Drawing.PieChart
{
	/// <summary>How the slice edges are coloured.</summary>
	public enum EdgeColorType
	{
		/// <summary>Black on light slices, white on dark ones.</summary>
		FullContrast,
		/// <summary>One colour for every edge: the control's ForeColor.</summary>
		GlobalColor
	}

	/// <summary>How the side of the pie is shaded.</summary>
	public enum ShadowStyle
	{
		/// <summary>The side darkens gradually towards the bottom.</summary>
		GradualShadow,
		/// <summary>The side is a uniformly darker tone of the slice.</summary>
		MediumShadow
	}

	public class PieChartControl : Panel
	{
		private decimal[] _Values = new decimal[0];
		private Color[] _Colors = new Color[0];
		private string[] _Texts = new string[0];
		private string[] _ToolTips = null;
		private float[] _SliceRelativeDisplacements = new float[0];
		private float _SliceRelativeHeight = 0F;
		private float _InitialAngle = 0F;
		private bool _FitChart = false;
		private float _EdgeLineWidth = 1F;
		private int _LeftMargin, _RightMargin, _TopMargin, _BottomMargin;
		private EdgeColorType _EdgeColorType = EdgeColorType.FullContrast;
		private ShadowStyle _ShadowStyle = ShadowStyle.GradualShadow;
		private readonly ToolTip _ToolTip = new ToolTip();
		private int _ToolTipSlice = -1;

		public PieChartControl()
		{
			SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw, true);
		}

		public decimal[] Values { get { return _Values; } set { _Values = value ?? new decimal[0]; Invalidate(); } }
		public Color[] Colors { get { return _Colors; } set { _Colors = value ?? new Color[0]; Invalidate(); } }
		public string[] Texts { get { return _Texts; } set { _Texts = value ?? new string[0]; Invalidate(); } }
		public string[] ToolTips { get { return _ToolTips; } set { _ToolTips = value; _ToolTipSlice = -1; _ToolTip.SetToolTip(this, ""); } }
		public float[] SliceRelativeDisplacements { get { return _SliceRelativeDisplacements; } set { _SliceRelativeDisplacements = value ?? new float[0]; Invalidate(); } }
		/// <summary>Height of the pie's side, relative to the pie's height.</summary>
		public float SliceRelativeHeight { get { return _SliceRelativeHeight; } set { _SliceRelativeHeight = value; Invalidate(); } }
		/// <summary>Start angle of the first slice, in degrees, clockwise from 3 o'clock.</summary>
		public float InitialAngle { get { return _InitialAngle; } set { _InitialAngle = value; Invalidate(); } }
		/// <summary>True: the pie fills the area inside the margins; false: it keeps a round top.</summary>
		public bool FitChart { get { return _FitChart; } set { _FitChart = value; Invalidate(); } }
		public float EdgeLineWidth { get { return _EdgeLineWidth; } set { _EdgeLineWidth = value; Invalidate(); } }
		public int LeftMargin { get { return _LeftMargin; } set { _LeftMargin = value; Invalidate(); } }
		public int RightMargin { get { return _RightMargin; } set { _RightMargin = value; Invalidate(); } }
		public int TopMargin { get { return _TopMargin; } set { _TopMargin = value; Invalidate(); } }
		public int BottomMargin { get { return _BottomMargin; } set { _BottomMargin = value; Invalidate(); } }
		public EdgeColorType EdgeColorType { get { return _EdgeColorType; } set { _EdgeColorType = value; Invalidate(); } }
		public ShadowStyle ShadowStyle { get { return _ShadowStyle; } set { _ShadowStyle = value; Invalidate(); } }

		private struct Slice
		{
			public float Start, Sweep;
			public RectangleF Top;
			public Color Color;
		}

		/// <summary>The slices as drawn now: angles, top ellipse (displacement applied) and colour.</summary>
		private Slice[] Layout(out float Depth)
		{
			Depth = 0F;
			decimal Total = 0M;
			foreach (decimal v in _Values)
				if (v > 0M) Total += v;
			RectangleF Area = new RectangleF(_LeftMargin, _TopMargin,
				ClientSize.Width - _LeftMargin - _RightMargin, ClientSize.Height - _TopMargin - _BottomMargin);
			if (Total <= 0M || Area.Width <= 1F || Area.Height <= 1F)
				return new Slice[0];

			float MaxDisplacement = 0F;
			foreach (float d in _SliceRelativeDisplacements)
				MaxDisplacement = Math.Max(MaxDisplacement, d);
			// Room for the side below the top ellipse, and for the slices pushed outwards.
			float Height = Area.Height / (1F + Math.Max(0F, _SliceRelativeHeight));
			float Width = Area.Width;
			if (!_FitChart)
				Width = Height = Math.Min(Width, Height);
			Depth = Height * Math.Max(0F, _SliceRelativeHeight);
			float Scale = 1F / (1F + MaxDisplacement);
			RectangleF Top = new RectangleF(Area.X + (Area.Width - Width * Scale) / 2F,
				Area.Y + (Area.Height - Depth - Height * Scale) / 2F, Width * Scale, Height * Scale);

			Slice[] Slices = new Slice[_Values.Length];
			float Angle = _InitialAngle;
			for (int i = 0; i < _Values.Length; i++)
			{
				float Sweep = _Values[i] > 0M ? (float)(_Values[i] / Total * 360M) : 0F;
				float Displacement = i < _SliceRelativeDisplacements.Length ? _SliceRelativeDisplacements[i] : 0F;
				double Middle = (Angle + Sweep / 2F) * Math.PI / 180.0;
				RectangleF R = Top;
				if (Sweep < 360F)
					R.Offset((float)(Math.Cos(Middle) * Displacement * Top.Width / 2F), (float)(Math.Sin(Middle) * Displacement * Top.Height / 2F));
				Slices[i].Start = Angle;
				Slices[i].Sweep = Sweep;
				Slices[i].Top = R;
				Slices[i].Color = _Colors.Length > 0 ? _Colors[i % _Colors.Length] : Color.Gray;
				Angle += Sweep;
			}
			return Slices;
		}

		private static Color Darker(Color C, float Factor)
		{
			return Color.FromArgb(C.A, (int)(C.R * Factor), (int)(C.G * Factor), (int)(C.B * Factor));
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			float Depth;
			Slice[] Slices = Layout(out Depth);
			Graphics G = e.Graphics;
			G.SmoothingMode = SmoothingMode.AntiAlias;

			// The side: the slice repeated from the bottom up, darker than its top.
			int Steps = (int)Math.Ceiling(Depth);
			for (int s = Steps; s > 0; s--)
			{
				float Factor = _ShadowStyle == ShadowStyle.GradualShadow ? 0.45F + 0.3F * (Steps - s) / Math.Max(1, Steps) : 0.6F;
				foreach (Slice Sl in Slices)
				{
					if (Sl.Sweep <= 0F) continue;
					using (Brush B = new SolidBrush(Darker(Sl.Color, Factor)))
						G.FillPie(B, Sl.Top.X, Sl.Top.Y + s, Sl.Top.Width, Sl.Top.Height, Sl.Start, Sl.Sweep);
				}
			}

			for (int i = 0; i < Slices.Length; i++)
			{
				Slice Sl = Slices[i];
				if (Sl.Sweep <= 0F) continue;
				using (Brush B = new SolidBrush(Sl.Color))
					G.FillPie(B, Sl.Top.X, Sl.Top.Y, Sl.Top.Width, Sl.Top.Height, Sl.Start, Sl.Sweep);
				if (_EdgeLineWidth > 0F)
				{
					Color Edge = _EdgeColorType == EdgeColorType.GlobalColor ? ForeColor : (Sl.Color.GetBrightness() > 0.5F ? Color.Black : Color.White);
					using (Pen P = new Pen(Edge, _EdgeLineWidth))
						G.DrawPie(P, Sl.Top.X, Sl.Top.Y, Sl.Top.Width, Sl.Top.Height, Sl.Start, Sl.Sweep);
				}
				if (i < _Texts.Length && !String.IsNullOrEmpty(_Texts[i]))
				{
					double Middle = (Sl.Start + Sl.Sweep / 2F) * Math.PI / 180.0;
					PointF At = new PointF(Sl.Top.X + Sl.Top.Width / 2F + (float)(Math.Cos(Middle) * Sl.Top.Width / 3F),
						Sl.Top.Y + Sl.Top.Height / 2F + (float)(Math.Sin(Middle) * Sl.Top.Height / 3F));
					using (StringFormat F = new StringFormat { Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center })
					using (Brush B = new SolidBrush(ForeColor))
						G.DrawString(_Texts[i], Font, B, At, F);
				}
			}
		}

		/// <summary>Index of the slice whose top is under the point, or -1.</summary>
		private int SliceAt(Point P)
		{
			float Depth;
			Slice[] Slices = Layout(out Depth);
			for (int i = 0; i < Slices.Length; i++)
			{
				Slice Sl = Slices[i];
				if (Sl.Sweep <= 0F) continue;
				double Dx = (P.X - (Sl.Top.X + Sl.Top.Width / 2F)) / (Sl.Top.Width / 2F);
				double Dy = (P.Y - (Sl.Top.Y + Sl.Top.Height / 2F)) / (Sl.Top.Height / 2F);
				if (Dx * Dx + Dy * Dy > 1.0) continue;
				double Angle = Math.Atan2(Dy, Dx) * 180.0 / Math.PI - Sl.Start;
				Angle = ((Angle % 360.0) + 360.0) % 360.0;
				if (Angle <= Sl.Sweep) return i;
			}
			return -1;
		}

		protected override void OnMouseMove(MouseEventArgs e)
		{
			base.OnMouseMove(e);
			int i = _ToolTips == null ? -1 : SliceAt(e.Location);
			if (i != _ToolTipSlice)
			{
				_ToolTipSlice = i;
				_ToolTip.SetToolTip(this, i >= 0 && i < _ToolTips.Length ? _ToolTips[i] : "");
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing) _ToolTip.Dispose();
			base.Dispose(disposing);
		}
	}
}
