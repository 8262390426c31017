/*
 * Draws the visible series of a statistic with GDI+, either as bars and lines on one shared
 * vertical scale or as a pie chart of the first visible series. GenerationGraph has to run before
 * OnPaint: it fills the category labels for the horizontal axis and the scale bounds that the
 * drawing uses. OnPaint clears and rebuilds the tooltip regions, and ListInfoToolTips exposes
 * them. The display options come from the properties or from LoadXML, and SaveXML writes them back
 * out. Colors are read from the user parameters when the object is built and again on each
 * AffectColor call.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml;

using VReport.Graphs.TypeDonnees;

using TemplateObjet.ParamsControl;

namespace VReport.Graphs.ObjectGraphique
{
  /// <summary>
  /// Graphique de synthèse : histogrammes et courbes des séries d'une statistique sur une échelle
  /// commune, ou camembert de la première série visible.
  /// </summary>
  public class HistoLigne : AGraph
  {
    // Nombre de couleurs déclarées dans les paramètres Graph2D (color0 à color11)
    private const int NbCouleurs = 12;

    private readonly List<Color> _Couleurs = new List<Color>();
    private readonly List<InfoToolTip> _ToolTips = new List<InfoToolTip>();
    private List<string> _Legendes = new List<string>();
    /// <summary>
    /// Both bounds restart at zero in GenerationGraph, so the scale always includes the zero line.
    /// </summary>
    private decimal _Max = 0;
    private decimal _Min = 0;

    private bool _VisibleEchelle = true;
    private bool _VisibleLegende = true;
    private bool _Camembert = false;
    /// <summary>
    /// Start angle of the pie in degrees, passed as the first angle to FillPie.
    /// </summary>
    private int _Degres = 0;

    public HistoLigne(IParamsValues UserParams, Stat Stat)
      : base(Stat)
    {
      AffectColor(UserParams);
    }

    #region IGraph Membres

    /// <summary>
    /// Clears the palette and reloads all twelve colors, so calling it again replaces the colors
    /// rather than adding to them.
    /// </summary>
    public override void AffectColor(IParamsValues UserParams)
    {
      _Couleurs.Clear();
      for (int i = 0; i < NbCouleurs; i++)
        _Couleurs.Add(UserParams.GetColor("color" + i.ToString(CultureInfo.InvariantCulture)));
    }

    /// <summary>
    /// The index wraps around the palette: with 12 colors, series color 13 uses entry 1.
    /// </summary>
    private Color CouleurSerie(int Index)
    {
      if (_Couleurs.Count == 0) return Color.RoyalBlue;
      return _Couleurs[Index % _Couleurs.Count];
    }

    /// <summary>
    /// Calcule les légendes de l'axe horizontal et les bornes de l'échelle des séries visibles.
    /// </summary>
    public override void GenerationGraph()
    {
      _Legendes = new List<string>();
      Dictionary<string, int> Ordre = _Stat.RetourneLegende();
      // Each dictionary value is used as a position in the array, so the values must be 0 to
      // Count-1.
      string[] Tri = new string[Ordre.Count];
      foreach (KeyValuePair<string, int> Pair in Ordre) Tri[Pair.Value] = Pair.Key;
      _Legendes.AddRange(Tri);

      // Only visible series set the bounds; values from 5 to 20 give Min 0 and Max 20.
      _Max = 0;
      _Min = 0;
      foreach (Serie S in _Stat.Series)
      {
        if (!S.Visible) continue;
        foreach (Donnee D in S)
        {
          if (D.Valeur > _Max) _Max = D.Valeur;
          if (D.Valeur < _Min) _Min = D.Valeur;
        }
      }
      // When no value moves the bounds, both stay at 0 and Max becomes 1, so YDe never divides by
      // zero.
      if (_Max == _Min) _Max = _Min + 1;
    }

    public override Size MinRegion()
    {
      return new Size(200, 150);
    }

    public override void OnPaint(IParamsValues UserParams, Rectangle Rectangle, Graphics Graphics)
    {
      _ToolTips.Clear();
      Graphics.SmoothingMode = SmoothingMode.AntiAlias;
      Graphics.FillRectangle(Brushes.White, Rectangle);

      // Font height follows the drawing height, with a floor of 8 pixels: a 600-pixel area gives
      // 15-pixel text.
      using (Font Police = new Font(FontFamily.GenericSansSerif, Math.Max(8f, Rectangle.Height / 40f), GraphicsUnit.Pixel))
      {
        Rectangle Zone = Rectangle;
        if (_VisibleLegende)
        {
          // The legend takes the rightmost fifth of the area, for example 100 of 500 pixels, and
          // the chart uses what is left.
          int LargeurLegende = Rectangle.Width / 5;
          DrawLegende(Graphics, Police, new Rectangle(Rectangle.Right - LargeurLegende, Rectangle.Top, LargeurLegende, Rectangle.Height));
          Zone.Width -= LargeurLegende;
        }
        if (_Camembert) DrawCamembert(Graphics, Zone);
        else DrawHistoLigne(Graphics, Police, Zone);
      }
    }

    private Serie PremiereSerieVisible()
    {
      foreach (Serie S in _Stat.Series)
        if (S.Visible) return S;
      return null;
    }

    private void DrawLegende(Graphics Graphics, Font Police, Rectangle Zone)
    {
      float Y = Zone.Top + Police.Height;
      float Carre = Police.Height * 0.8f;
      // In pie mode the legend lists the points of the first visible series, with the same
      // index-based colors as the slices.
      if (_Camembert)
      {
        Serie S = PremiereSerieVisible();
        if (S == null) return;
        int i = 0;
        foreach (Donnee D in S)
        {
          using (Brush B = new SolidBrush(CouleurSerie(i++)))
            Graphics.FillRectangle(B, Zone.Left, Y, Carre, Carre);
          Graphics.DrawString(D.Legende, Police, Brushes.Black, Zone.Left + Carre * 1.5f, Y);
          Y += Police.Height * 1.3f;
        }
        return;
      }
      foreach (Serie S in _Stat.Series)
      {
        if (!S.Visible) continue;
        using (Brush B = new SolidBrush(CouleurSerie(S.Couleur)))
          Graphics.FillRectangle(B, Zone.Left, Y, Carre, Carre);
        Graphics.DrawString(S.Name, Police, Brushes.Black, Zone.Left + Carre * 1.5f, Y);
        Y += Police.Height * 1.3f;
      }
    }

    private void DrawCamembert(Graphics Graphics, Rectangle Zone)
    {
      Serie S = PremiereSerieVisible();
      if (S == null) return;
      decimal Total = 0;
      // Only positive values count toward the total, and a total of zero draws nothing.
      foreach (Donnee D in S) if (D.Valeur > 0) Total += D.Valeur;
      if (Total == 0) return;

      // The disc is a square whose side is the smaller dimension minus 20, centered in the zone.
      int Cote = Math.Min(Zone.Width, Zone.Height) - 20;
      Rectangle Disque = new Rectangle(Zone.Left + (Zone.Width - Cote) / 2, Zone.Top + (Zone.Height - Cote) / 2, Cote, Cote);
      float Angle = _Degres;
      int i = 0;
      foreach (Donnee D in S)
      {
        // The color index advances before non-positive points are skipped, so each slice keeps the
        // same color as its legend entry.
        Color C = CouleurSerie(i++);
        if (D.Valeur <= 0) continue;
        // Each sweep is proportional to the value: values 30 and 10 give a total of 40 and sweeps
        // of 270 and 90 degrees.
        float Balayage = (float)(D.Valeur / Total * 360m);
        using (Brush B = new SolidBrush(C))
          Graphics.FillPie(B, Disque, Angle, Balayage);
        Graphics.DrawPie(Pens.White, Disque, Angle, Balayage);
        // The tooltip region of every slice is the whole bounding rectangle of the disc.
        _ToolTips.Add(new InfoToolTip(Disque, D.Legende + " : " + D.Valeur.ToString(S.FormatText)));
        Angle += Balayage;
      }
    }

    private void DrawHistoLigne(Graphics Graphics, Font Police, Rectangle Zone)
    {
      // The left margin holds the scale labels when the scale is shown, and the bottom margin
      // holds the category labels.
      int MargeG = _VisibleEchelle ? Police.Height * 5 : 10;
      int MargeB = Police.Height * 2;
      Rectangle Trace = new Rectangle(Zone.Left + MargeG, Zone.Top + Police.Height, Zone.Width - MargeG - 10, Zone.Height - MargeB - Police.Height);
      if (Trace.Width <= 0 || Trace.Height <= 0 || _Legendes.Count == 0) return;

      // Maps a value linearly, with _Min at the bottom and _Max at the top: with Min 0, Max 20,
      // height 200 and bottom 300, the value 5 maps to 250.
      Func<decimal, float> YDe = delegate (decimal V) { return Trace.Bottom - (float)((V - _Min) / (_Max - _Min)) * Trace.Height; };

      // Echelle : axe zéro et graduations
      Graphics.DrawLine(Pens.Black, Trace.Left, Trace.Top, Trace.Left, Trace.Bottom);
      Graphics.DrawLine(Pens.Black, Trace.Left, YDe(0), Trace.Right, YDe(0));
      if (_VisibleEchelle)
      {
        // Five gridlines sit at 0, 25, 50, 75 and 100 percent of the range.
        for (int g = 0; g <= 4; g++)
        {
          decimal V = _Min + (_Max - _Min) * g / 4;
          float Y = YDe(V);
          Graphics.DrawLine(Pens.LightGray, Trace.Left, Y, Trace.Right, Y);
          Graphics.DrawString(V.ToString("0.##"), Police, Brushes.Black, Zone.Left, Y - Police.Height / 2f);
        }
      }

      // Each category gets an equal horizontal slot of width Pas.
      float Pas = (float)Trace.Width / _Legendes.Count;
      for (int l = 0; l < _Legendes.Count; l++)
      {
        RectangleF Case = new RectangleF(Trace.Left + l * Pas, Trace.Bottom + 2, Pas, MargeB);
        using (StringFormat Format = new StringFormat { Alignment = StringAlignment.Center, Trimming = StringTrimming.EllipsisCharacter })
          Graphics.DrawString(_Legendes[l], Police, Brushes.Black, Case, Format);
      }

      int NbCote = _Stat.NbCoteACote;
      // The bars share 80% of a slot among the side-by-side series, leaving 10% on each side: with
      // Pas 100 and two series, each bar is 40 wide, and the second bar starts 50 into the slot.
      float LargeurBarre = Pas * 0.8f / NbCote;
      int Rang = 0;
      foreach (Serie S in _Stat.Series)
      {
        if (!S.Visible) continue;
        Color C = CouleurSerie(S.Couleur);
        if (S.TypeGraph == TypeGraphSerie.Histogramme)
        {
          using (Brush B = new SolidBrush(C))
            foreach (Donnee D in S)
            {
              // Points whose label is not on the axis are not drawn.
              int l = _Legendes.IndexOf(D.Legende);
              if (l < 0) continue;
              float X = Trace.Left + l * Pas + Pas * 0.1f + Rang * LargeurBarre;
              float Y0 = YDe(0), Y1 = YDe(D.Valeur);
              // Each bar runs from the zero line to the value, so negative values extend downward;
              // Min and Abs keep the rectangle height positive.
              RectangleF Barre = new RectangleF(X, Math.Min(Y0, Y1), LargeurBarre, Math.Abs(Y1 - Y0));
              Graphics.FillRectangle(B, Barre);
              _ToolTips.Add(new InfoToolTip(Rectangle.Round(Barre), S.Name + " - " + D.Legende + " : " + D.Valeur.ToString(S.FormatText)));
            }
          Rang++;
        }
        else
        {
          // Every non-histogram series is drawn as a line through the centers of its slots, with a
          // dot at each point.
          List<PointF> Points = new List<PointF>();
          foreach (Donnee D in S)
          {
            int l = _Legendes.IndexOf(D.Legende);
            if (l < 0) continue;
            Points.Add(new PointF(Trace.Left + l * Pas + Pas / 2, YDe(D.Valeur)));
          }
          // DrawLines needs at least two points, so a single point shows only as a dot.
          using (Pen P = new Pen(C, Math.Max(2f, Police.Height / 6f)))
            if (Points.Count > 1) Graphics.DrawLines(P, Points.ToArray());
          using (Brush B = new SolidBrush(C))
            foreach (PointF Pt in Points) Graphics.FillEllipse(B, Pt.X - 3, Pt.Y - 3, 6, 6);
        }
      }
    }

    /// <summary>
    /// Options d'affichage du graphique, en XML.
    /// </summary>
    public override string SaveXML()
    {
      // Booleans are written as True or False, which bool.Parse reads back in LoadXML.
      XmlDocument Doc = new XmlDocument();
      XmlElement Root = Doc.CreateElement("HistoLigne");
      Root.SetAttribute("Echelle", _VisibleEchelle.ToString());
      Root.SetAttribute("Legende", _VisibleLegende.ToString());
      Root.SetAttribute("Camembert", _Camembert.ToString());
      Root.SetAttribute("Degres", _Degres.ToString(CultureInfo.InvariantCulture));
      Doc.AppendChild(Root);
      return Doc.OuterXml;
    }

    /// <summary>
    /// GetAttribute returns an empty string for a missing attribute, so all four attributes must be
    /// present or the parse throws.
    /// </summary>
    public override void LoadXML(string XML)
    {
      XmlDocument Doc = new XmlDocument();
      Doc.LoadXml(XML);
      XmlElement Root = Doc.DocumentElement;
      _VisibleEchelle = bool.Parse(Root.GetAttribute("Echelle"));
      _VisibleLegende = bool.Parse(Root.GetAttribute("Legende"));
      _Camembert = bool.Parse(Root.GetAttribute("Camembert"));
      _Degres = int.Parse(Root.GetAttribute("Degres"), CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The same list instance is returned, and OnPaint clears and refills it on each paint.
    /// </summary>
    public override List<InfoToolTip> ListInfoToolTips { get { return _ToolTips; } }

    public override bool VisibleEchelle { get { return _VisibleEchelle; } set { _VisibleEchelle = value; } }
    public override bool VisibleLegende { get { return _VisibleLegende; } set { _VisibleLegende = value; } }
    public override bool Camembert { get { return _Camembert; } set { _Camembert = value; } }
    public override int Degres { get { return _Degres; } set { _Degres = value; } }

    #endregion
  }
}
