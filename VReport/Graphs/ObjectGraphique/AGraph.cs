/*
 * Abstract IGraph base that stores the Stat given at construction in _Stat for subclasses, leaving
 * every interface member, including painting, generation, XML save and load, and display flags,
 * for subclasses to implement.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

using VReport.Graphs.TypeDonnees;

using TemplateObjet.ParamsControl;

namespace VReport.Graphs.ObjectGraphique
{
  public abstract class AGraph : IGraph
  {
    /// <summary>
    /// Holds the data passed to the constructor; may be null if a null Stat is passed.
    /// </summary>
    protected Stat _Stat = null;

    public AGraph(Stat Stat)
    {
      this._Stat = Stat;
    }

    #region IGraph Membres

    public abstract void OnPaint(IParamsValues UserParams, Rectangle Rectangle, Graphics Graphics);

    public abstract void GenerationGraph();

    public abstract Size MinRegion();

    public abstract void AffectColor(IParamsValues UserParams);

    public abstract string SaveXML();

    public abstract void LoadXML(string XML);

    public abstract List<InfoToolTip> ListInfoToolTips { get; }

    public abstract bool VisibleEchelle { get; set; }

    public abstract bool VisibleLegende { get; set; }

    public abstract bool Camembert { get; set; }

    public abstract int Degres { get; set; }
    #endregion
  }
}
