/*
 * Turns a column layout built elsewhere into positioned print columns and measures and draws one
 * data line at a time on a PdfSharp surface. The PSchema constructor asks the base schema to
 * compute its layout, copies its sizes and styles, then builds one PSingleColumn or PMultiColumns
 * per base column, placed left to right. RenderDataLine adds spacing that depends on the line's
 * level, draws either a separator or an alternate background, and evaluates the level and detail
 * style conditions. It then gets the line height either from a per-level cache filled once from
 * the columns' GetMaxSize or by rendering every column and keeping the tallest. PSingleColumn
 * stacks its cells vertically and adds their heights, while PMultiColumns sets its sub-columns
 * side by side and keeps the largest. LastLineSize carries the height of one line into the next
 * call, where it sizes the background rectangle.
 */
using System;

using VReport.Utilitaires;
using VReport.ReportDatas;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Formaters.PrintableUtils.C;

using PdfSharp.Drawing;

namespace VReport.Formaters
{
  namespace PrintableUtils.P
  {
    public class PSchema
    {
      public readonly PrintableFormaterStyles Styles;
      public XGraphics Renderer;
      public readonly XRect PageBounds;
      public readonly int IndexLastLevel;
      /// <summary>
      /// Cached base height per level, indexed directly by Data.Level; 0 means not yet measured.
      /// </summary>
      public readonly double[] ApproxLevelsHeightsBaseLine;
      /// <summary>
      /// Cached base height per detail level, indexed by DetailLevel - 1; 0 means not yet measured.
      /// </summary>
      public readonly double[] ApproxDetailsHeightsBaseLine;
      public readonly double[] ApproxLevelsHeightsAdd;
      public readonly double[] ApproxDetailsHeightsAdd;
      /// <summary>
      /// Copied from the base schema's NbLines and used as the divisor in the minimum-height
      /// formula of RenderDataLine.
      /// </summary>
      public readonly double NbCellsInLine;
      public readonly double Width;
      public readonly bool ContainMultiColumns;
      public readonly PColumn[] Columns;
      /// <summary>
      /// Left indent where separators and alternate backgrounds start: the HLLSpace style, or 0
      /// when the report has no reference column.
      /// </summary>
      public double FirstColDecay;
      public bool Approx = true; // si true, on approxime la hauteur des lignes ==> accélère le formatage des données
      /// <summary>
      /// Applied as a scale transform only in UpdateRenderer, and only when it differs from 1.
      /// </summary>
      public double GRatio = 1.0; // la ligne est comprimée pour tenir sur une seule page.
      public double MinLineHeightMult = 1.0; // Multiplier les lignes si la dernière ligne est moins haute que les autres.
      /// <summary>
      /// Full height, offsets included, of the line last processed by RenderDataLine; the next
      /// drawn line uses it as its background height.
      /// </summary>
      public double LastLineSize = 0.0; // Dernière ligne affichée

      // image encapsulées
      public bool ContainsImages = false;

      /// <summary>
      /// UpdateRenderer turns this off, so no alternate background is drawn after the renderer is
      /// replaced.
      /// </summary>
      public bool AlternateLine = true;

      public bool FirstLastLevelLine = false; // pour un trait horizontal au premier ou dernier niveau

      public bool RenderCellOverriding = false; // si true, un rendu de cellule est impossible, il faut passer par l'extensibilité.

      #region Evenement override de rendu de cellule
      public delegate void OverrideRenderCellEventHandler(PSchema Schema, OverrideRenderCellEventArgs Args);
      public class OverrideRenderCellEventArgs
      {
        // Cellule à formater. Si null, on désigne une cellule vierge
        public readonly PCell Cell;
        public readonly double StartPosition;
        public readonly DataSetLine DataLine;
        public readonly bool Simulate;
        public readonly bool LCondition, CCondition, DCondition;

        // Taille consommée en sortie, par défaut c'est zéro
        public double Size = 0.0;

        /// <summary>
        /// Parameter order is D before C, unlike the field order; each value is assigned by name,
        /// so the order does not mix them up.
        /// </summary>
        internal OverrideRenderCellEventArgs(PCell Cell, double StartPosition, DataSetLine DataLine, bool Simulate, bool LCondition, bool DCondition, bool CCondition)
        {
          this.Cell = Cell;
          this.StartPosition = StartPosition;
          this.DataLine = DataLine;
          this.Simulate = Simulate;
          this.LCondition = LCondition;
          this.CCondition = CCondition;
          this.DCondition = DCondition;
        }
      }

      public event OverrideRenderCellEventHandler OverrideRenderCell;
      #endregion

      /// <summary>
      /// Returns -1 when no handler is attached, so callers can tell "no handler" from a handler
      /// that consumed 0. Otherwise it returns the Size left in the args: 0 unless a handler sets
      /// it, and with several handlers the last value written.
      /// </summary>
      internal double OnOverrideRenderCell(PCell Cell, double StartPosition, DataSetLine DataLine, bool Simulate, bool LCondition, bool DCondition, bool CCondition)
      {
        if (OverrideRenderCell != null)
        {
          OverrideRenderCellEventArgs Args = new OverrideRenderCellEventArgs(Cell, StartPosition, DataLine, Simulate, LCondition, DCondition, CCondition);

          OverrideRenderCell(this, Args);

          return Args.Size;
        }
        else return -1;
      }

      /// <summary>
      /// When Base is null, nothing is computed: Columns, Styles and the cache arrays stay null.
      /// </summary>
      public PSchema(DataSet Set, CSchema Base, XRect PageBounds)
      {
        if (Set.Report.DoNotApproximateLineSize)
        {
          Approx = false;
        }

        if (Base != null)
        {
          // Must run before Width, NbLines, MinHeightMultiply and Columns are read from the base.
          Base.ComputeLayout(Set);

          this.PageBounds = PageBounds;
          ContainMultiColumns = Base.ContainMultiColumns;
          Width = Base.Width;
          NbCellsInLine = Base.NbLines;
          Renderer = Base.Renderer;
          Styles = Base.Styles;
          // Lines whose Level equals this count are treated as last-level lines in RenderDataLine.
          IndexLastLevel = Set.Report.LevelsDesc.Count;
          MinLineHeightMult = Base.MinHeightMultiply;
          FirstColDecay = Styles.HLLSpace;
          if ((Set.Report.Options & ReportOptions.NoRefColumn) == ReportOptions.NoRefColumn) FirstColDecay = 0; // optimisation si la première colonne n'existe pas 

          // Level arrays get one extra slot because they are indexed by Data.Level from 0 up to
          // _nbLevels; detail arrays use DetailLevel - 1.
          ApproxLevelsHeightsAdd = new double[Set._nbLevels + 1];
          ApproxDetailsHeightsAdd = new double[Set._nbDetails];
          ApproxLevelsHeightsBaseLine = new double[Set._nbLevels + 1];
          ApproxDetailsHeightsBaseLine = new double[Set._nbDetails];

          // Calcul de la taille des lignes
          int i;
          // New arrays are already zero; 0 is the "not measured" marker tested in RenderDataLine.
          for (i = 0; i < ApproxLevelsHeightsAdd.Length; i++) ApproxLevelsHeightsAdd[i] = 0;
          for (i = 0; i < ApproxDetailsHeightsAdd.Length; i++) ApproxDetailsHeightsAdd[i] = 0;
          for (i = 0; i < ApproxLevelsHeightsBaseLine.Length; i++) ApproxLevelsHeightsBaseLine[i] = 0;
          for (i = 0; i < ApproxDetailsHeightsBaseLine.Length; i++) ApproxDetailsHeightsBaseLine[i] = 0;

          // Convertion
          Columns = new PColumn[Base.Columns.Count];
          int Col = 0;
          // Columns are placed left to right, each one starting after the previous width plus
          // HConvSpace: with X = 20, widths 100 and 50, and a gap of 5, they start at 20 and 125.
          double Pos = PageBounds.X;
          PColumn C;
          foreach (CColumn Column in Base.Columns)
          {
            if (Column is CSingleColumn) C = new PSingleColumn(this, (CSingleColumn)Column, Pos);
            else if (Column is CMultiColumns) C = new PMultiColumns(this, (CMultiColumns)Column, Pos);
            else throw new ArgumentException(LoadResources.LoadPack.Translate("Paramètre non pris en charge"), Column.GetType().ToString());
            Columns[Col++] = C;
            Pos += C.Width + Styles.HConvSpace;
          }
        }
      }
      /// <summary>
      /// Switches to a new drawing surface and re-applies the compression ratio to it.
      /// </summary>
      public void UpdateRenderer(XGraphics x)
      {
        Renderer = x;
        if (GRatio != 1) Renderer.ScaleTransform(GRatio);
        AlternateLine = false;
      }
      /// <summary>
      /// Stops at the first column whose SetVisibility recognises the DataUID and returns it;
      /// returns null if none matches.
      /// </summary>
      public PColumn SetVisibility(string DataUID, bool Visible)
      {
        PColumn Result = null;
        foreach (PColumn C in Columns)
        {
          Result = C.SetVisibility(DataUID, Visible);
          if (Result != null)
          {
            break;
          }
        }
        return Result;
      }
      /// <summary>
      /// Treats column 0 as the reference column, so at least one column must exist.
      /// </summary>
      public PColumn SetRefVisibility(bool Visible)
      {
        Columns[0].SetVisibility(Columns[0].DataUID, Visible);
        return Columns[0];
      }

      /// <summary>
      /// Returns the vertical space used: content height + VOffset + YDec. For a group line (not
      /// last level, DetailLevel 0) with VConvSpace 3 and content 20, the result is 20 + 6 + 6 =
      /// 32. With Simulate set, nothing is drawn, but the height is still computed.
      /// </summary>
      public double RenderDataLine(double Position, DataSetLine Data, bool Simulate)
      {
        double VOffset = 0;
        double YDec = 0;
        double LastHeight = 0;

        // Group header lines get double spacing, last-level main lines get single spacing only
        // when detail styles exist, and detail lines get none.
        if (Data.Level != IndexLastLevel)
        {
          if (Data.DetailLevel == 0)
          {
            VOffset = Styles.VConvSpace * 2;
            YDec = Styles.VConvSpace * 2;
          }
        }
        else
        {
          if (Data.DetailLevel == 0 && Styles.Details.Length > 0)
          {
            VOffset = Styles.VConvSpace;
            YDec = Styles.VConvSpace;
          }
        }

        Position += VOffset;

        if (!Simulate)
        {
          if ((Data.Set._parentReport.Options & ReportOptions.LotusMode) > 0)
          {
            // Only the separator is drawn in this mode, at Position - YDec, the top of the spacing
            // gap, above each last-level main line unless FirstLastLevelLine is set.
            if (!FirstLastLevelLine && Data.Level == IndexLastLevel && Data.DetailLevel == 0) // au dernier niveau
            {
              // On dessine seulement le trait de séparation horizontal
              Renderer.DrawLine(Styles.PenSeparator, PageBounds.X + FirstColDecay, Position - YDec, PageBounds.X + PageBounds.Width, Position - YDec);
            }
          }
          else
          {
            XBrush B;
            if (AlternateLine)
            {
              // Tracé des alternance de couleurs
              B = Styles.BrushAlternativeBackgroundColor;
              if (B != null)
              {
                if (Styles.RoundedAlternateLine)
                {
                  // The rectangle height is LastLineSize from the previous call, not the height of
                  // the line being drawn now.
                  Renderer.DrawRoundedRectangle(B, new XRect(PageBounds.X + FirstColDecay, Position, PageBounds.Width - FirstColDecay, LastLineSize), Styles.BoundsForRectangle);
                }
                else
                {
                  Renderer.DrawRectangle(B, new XRect(PageBounds.X + FirstColDecay, Position, PageBounds.Width - FirstColDecay, LastLineSize));
                }
              }
            }
          }
        }

        #region Evaluation RenderCondition (pour mise en valeur des lignes)

        bool IsLStyleCondition = false;
        VisualElementParameter L;
        // Level definitions are indexed by Level - 1, so level 0 lines never have a level style
        // condition.
        if (Data.Level > 0)
        {
          L = Data.Set._LevelsDef[Data.Level - 1];
          IsLStyleCondition = L.StyleCondition.IsActive && L.StyleCondition.Evaluate(Data) == ElementCondition.ConditionResult.isTrue;
        }

        bool IsDStyleCondition = false;
        if (Data.DetailLevel > 0)
        {
          VisualElementParameter Db;
          Db = Data.Set._DetailsDef[Data.DetailLevel - 1];
          IsDStyleCondition = Db.StyleCondition.IsActive && Db.StyleCondition.Evaluate(Data) == ElementCondition.ConditionResult.isTrue;
        }

        #endregion

        if (Approx)
        {
          double HeightMult = 1.0;
          double BaseLine, Add;

          if (Data.DetailLevel > 0)
          {
            BaseLine = ApproxDetailsHeightsBaseLine[Data.DetailLevel - 1];
            Add = ApproxDetailsHeightsAdd[Data.DetailLevel - 1];

            // The first line met at each detail level fills the cache; later lines at that level
            // reuse its height even if their content differs.
            if (BaseLine == 0.0) // pas encore initialisé
            {
              double ColBaseLine;
              double ColAdd;

              foreach (PColumn C in Columns)
              {
                ColBaseLine = 0.0;
                ColAdd = 0.0;
                C.GetMaxSize(Data, ref ColBaseLine, ref ColAdd);

                // Base height and extra height are each taken as the maximum over all columns,
                // independently.
                if (ColBaseLine > BaseLine) BaseLine = ColBaseLine;
                if (ColAdd > Add) Add = ColAdd;
              }

              ApproxDetailsHeightsBaseLine[Data.DetailLevel - 1] = BaseLine;
              ApproxDetailsHeightsAdd[Data.DetailLevel - 1] = Add;
            }
          }
          else
          {
            BaseLine = ApproxLevelsHeightsBaseLine[Data.Level];
            Add = ApproxLevelsHeightsAdd[Data.Level];
            if (BaseLine == 0.0)
            {
              double ColBaseLine;
              double ColAdd;

              foreach (PColumn C in Columns)
              {
                ColBaseLine = 0.0;
                ColAdd = 0.0;
                C.GetMaxSize(Data, ref ColBaseLine, ref ColAdd);

                if (ColBaseLine > BaseLine) BaseLine = ColBaseLine;
                if (ColAdd > Add) Add = ColAdd;
              }

              ApproxLevelsHeightsBaseLine[Data.Level] = BaseLine;
              ApproxLevelsHeightsAdd[Data.Level] = Add;
            }

            // Uniquement lors des lignes de données
            if (Data.Level == ApproxLevelsHeightsAdd.Length - 1) HeightMult = MinLineHeightMult;
          }

          // BaseLine 12, 1 line, Add 2 gives 14. With NbCellsInLine 2 and HeightMult 3, the
          // minimum is 12 / 2 * 3 + 2 = 20, so 20 wins.
          if (HeightMult == 1.0)
          {
            LastHeight = BaseLine * Data.NbLinesToDraw + Add;
          }
          else
          {
            double Mult = BaseLine * Data.NbLinesToDraw + Add;
            double UniqueMult = (BaseLine / NbCellsInLine) * HeightMult + Add;

            if (Mult > UniqueMult) LastHeight = Mult;
            else LastHeight = UniqueMult;
          }

          if (!Simulate)
          {
            // Columns are drawn here, but their returned sizes are ignored; the approximated
            // height is kept.
            foreach (PColumn C in Columns)
            {
              C.RenderDataLine(Position, Data, Simulate, IsLStyleCondition, IsDStyleCondition);
            }
          }
        }
        else
        {
          // (Approximation désactivé)
          double Size;
          // Without approximation, every column is rendered or simulated, and the tallest one sets
          // the line height.
          foreach (PColumn C in Columns)
          {
            Size = C.RenderDataLine(Position, Data, Simulate, IsLStyleCondition, IsDStyleCondition);
            if (Size > LastHeight) LastHeight = Size;
          }
        }

        LastLineSize = LastHeight + VOffset + YDec;
        return LastLineSize;
      }
    }
  }

  namespace PrintableUtils
  {
    namespace P
    {
      /// <summary>
      /// Base for print columns: holds the placement and size copied from the base column and the
      /// contract used by PSchema.
      /// </summary>
      public abstract class PColumn
      {
        public readonly PSchema Schema;
        public readonly string DataUID;
        public readonly double PosX;
        public double Width;
        public double NbLines;
        public double MinLineHeightMult;
        public PrintableString Title = new PrintableString("");
        public readonly string MultiTitle = "";
        
        // image encapsulées
        private bool _ContainsImages = false;
        /// <summary>
        /// Setting true also flags the owning schema; setting false never clears the schema flag.
        /// </summary>
        public bool ContainsImages
        {
          get
          {
            return _ContainsImages;
          }
          set
          {
            _ContainsImages = value;
            if (value) Schema.ContainsImages = true;
          }
        }

        public PColumn(PSchema Schema, CColumn Base, double XPos)
        {
          this.Schema = Schema;
          PosX = XPos;
          Title = Base.Title;
          MultiTitle = Base.MultiTitle;
          Width = Base.Width;
          NbLines = Base.NbLines;
          DataUID = Base.DataUID;
          MinLineHeightMult = Base.MinHeightMultiply;
        }
        public override string ToString()
        {
          if (MultiTitle != "") return MultiTitle + "/" + Title;
          else return Title.Text;
        }
        /// <summary>
        /// Returns the column that owns the DataUID, or null.
        /// </summary>
        public abstract PColumn SetVisibility(string DataUID, bool Visible);
        /// <summary>
        /// Draws a vertical separator from Y to pY.
        /// </summary>
        public abstract void RenderHSep(double Y, double pY);
        /// <summary>
        /// Adds to or raises the ref values, so callers pass them in at zero.
        /// </summary>
        public abstract void GetMaxSize(DataSetLine Data, ref double BaseLine, ref double Add);
        public abstract double RenderDataLine(double Position, DataSetLine Data, bool Simulate, bool lCondition, bool dCondition);
      }
      /// <summary>
      /// Column whose cells are stacked vertically in one slot.
      /// </summary>
      public class PSingleColumn : PColumn
      {
        public readonly PCell[] Cells;
        public PSingleColumn(PSchema Schema, CSingleColumn Base, double XPos)
          : base(Schema, Base, XPos)
        {
          Cells = new PCell[Base.Cells.Count];
          int i = 0;
          foreach (CCell cell in Base.Cells) Cells[i++] = new PCell(this, cell);
        }
        public override void RenderHSep(double Y, double pY)
        {
          // The separator sits in the middle of the gap before the column: PosX 125 with
          // HConvSpace 5 gives X = 122.5.
          double X = PosX - Schema.Styles.HConvSpace / 2.0;

          Schema.Renderer.DrawLine(Schema.Styles.PenSeparator, X, Y, X, pY);
        }

        /// <summary>
        /// Cells are stacked, so their heights are summed, unlike PMultiColumns, which takes the
        /// maximum.
        /// </summary>
        public override void GetMaxSize(DataSetLine Data, ref double BaseLine, ref double Add)
        {
          double lBaseLine;
          double lAdd;
          foreach (PCell cell in Cells)
          {
            lBaseLine = 0;
            lAdd = 0;
            cell.GetMaxSize(Data, ref lBaseLine, ref lAdd);
            Add += lAdd;
            BaseLine += lBaseLine;
          }
        }
        public override PColumn SetVisibility(string DataUID, bool Visible)
        {
          if (this.DataUID == DataUID)
          {
            foreach (PCell Cell in Cells)
            {
              Cell.Shown = Visible;
            }
            return this;
          }
          else return null;
        }
        public override double RenderDataLine(double Position, DataSetLine Data, bool Simulate, bool lCondition, bool dCondition)
        {
          double OldPosition = Position;
          foreach (PCell cell in Cells)
          {
            // A cell is rendered when it has no report column, when its condition is inactive, or
            // when the condition is true; skipped cells take no height.
            if (cell.ReportColumn == null || !cell.ReportColumn.ShowLineMultiColumnsCondition.IsActive || cell.ReportColumn.ShowLineMultiColumnsCondition.Evaluate(Data) == ElementCondition.ConditionResult.isTrue)
            {
              Position += cell.RenderDataLine(Position, Data, Simulate, lCondition, dCondition);
            }
          }
          // Height is how far the cells moved the position.
          return Position - OldPosition;
        }
      }
      /// <summary>
      /// Group of single columns placed side by side, beginning at the group's own X.
      /// </summary>
      public class PMultiColumns : PColumn
      {
        public readonly PSingleColumn[] Columns;

        public PMultiColumns(PSchema Schema, CMultiColumns Base, double XPos)
          : base(Schema, Base, XPos)
        {
          Columns = new PSingleColumn[Base.Columns.Count];

          int i = 0;
          PSingleColumn C;
          foreach (CSingleColumn Column in Base.Columns)
          {
            // Sub-columns start at the group's X and each one moves the next by its width plus
            // HConvSpace.
            C = new PSingleColumn(Schema, Column, XPos);
            Columns[i++] = C;
            XPos += C.Width + Schema.Styles.HConvSpace;
          }
        }

        public override void RenderHSep(double Y, double pY)
        {
          foreach (PSingleColumn Column in Columns) Column.RenderHSep(Y, pY);
        }

        public override void GetMaxSize(DataSetLine Data, ref double BaseLine, ref double Add)
        {
          double lBaseLine;
          double lAdd;
          foreach (PSingleColumn Column in Columns)
          {
            lBaseLine = 0.0;
            lAdd = 0.0;
            Column.GetMaxSize(Data, ref lBaseLine, ref lAdd);

            // Sub-columns are side by side, so the tallest sets the height.
            if (lAdd > Add) Add = lAdd;
            if (lBaseLine > BaseLine) BaseLine = lBaseLine;
          }
        }
        public override PColumn SetVisibility(string DataUID, bool Visible)
        {
          PColumn R = null;

          foreach (PSingleColumn Col in Columns)
          {
            R = Col.SetVisibility(DataUID, Visible);
            if (R != null)
            {
              break;
            }
          }

          return R;
        }
        /// <summary>
        /// Every sub-column renders from the same Position; the tallest height is returned.
        /// </summary>
        public override double RenderDataLine(double Position, DataSetLine Data, bool Simulate, bool lCondition, bool dCondition)
        {
          double Height = 0.0;
          double cHeight;
          foreach (PSingleColumn Col in Columns)
          {
            cHeight = Col.RenderDataLine(Position, Data, Simulate, lCondition, dCondition);
            if (cHeight > Height) Height = cHeight;
          }
          return Height;
        }
      }
    }
  }
}
