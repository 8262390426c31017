/*
 * Holds one label layout: label size and margins in millimetres, the sheet paper, margins and
 * orientation, an optional background picture used while designing, and the list of fields. A
 * render pass is BeginRender, then one Render per label placed on the sheet, then EndRender.
 * Render sorts fields by Order on first use and draws each inside a saved graphics state, scaled
 * when a correction factor is set. QuantityPerPage works out how many labels fit on a sheet, and
 * ApplyCorrections shifts margins and sets the scale after loading.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

using PdfSharp.Drawing;

namespace VReport.Etiquette
{
    [Serializable]
    public class Etiquette
    {
        #region Propriétés utiles pour la sérialisation XML

        /// <summary>
        /// Background picture in the text form produced by DalvaFen.StringSQL, so it can be stored
        /// in XML while the image field itself is XmlIgnore.
        /// </summary>
        public string BgHelper
        {
            get { return DalvaFen.StringSQL.ImgToSQL(BackgroundHelped); }
            set { BackgroundHelped = DalvaFen.StringSQL.ImgFromSQL(value); }
        }

        public System.Drawing.SizeF EtiquetteSize
        { get { return _EtiquetteSize; } set { _EtiquetteSize = value; } }
        public System.Drawing.Printing.Margins EtiquetteMargins
        { get { return _EtiquetteMargins; } set { _EtiquetteMargins = value; } }

        public System.Drawing.Printing.PaperSize PlanchePaperSize
        { get { return _PlanchePaperSize; } set { _PlanchePaperSize = value; } }
        public System.Drawing.Printing.Margins PlancheMargins
        { get { return _PlancheMargins; } set { _PlancheMargins = value; } }
        public bool PlancheOrientation
        { get { return _PlancheOrientation; } set { _PlancheOrientation = value; } }
        public bool PlancheListing
        { get { return _PlancheListing; } set { _PlancheListing = value; } }
        /// <summary>
        /// The XML setter replaces the list and raises _LastOrder to the highest Order read, so
        /// fields added later get numbers above every loaded one; it never lowers _LastOrder. The
        /// getter returns a new array, so edits to it do not reach the list.
        /// </summary>
        public EtiquetteField[] Fields
        {
            get { return _Fields.ToArray(); }
            set
            {
                _Fields.Clear();
                _Fields.AddRange(value);
                foreach (EtiquetteField ef in _Fields)
                    if (ef.Order > _LastOrder) _LastOrder = ef.Order;
            }
        }

        #endregion

        #region Champs utiles pour la sérialisation XML
        [NonSerialized]
        [XmlIgnore]
        public System.Drawing.Image BackgroundHelped = null;

        protected System.Drawing.Printing.PaperSize _PlanchePaperSize = new System.Drawing.Printing.PaperSize();
        protected System.Drawing.Printing.Margins _PlancheMargins = new System.Drawing.Printing.Margins(5, 5, 5, 5);

        protected System.Drawing.SizeF _EtiquetteSize = new SizeF(50, 50);
        protected System.Drawing.Printing.Margins _EtiquetteMargins = new System.Drawing.Printing.Margins(0, 0, 0, 0);

        protected bool _PlancheOrientation = false;
        protected bool _PlancheListing = false;
        #endregion

        /// <summary>
        /// Public but XmlIgnore: Fields is the serialised view, so changes to the layout go through
        /// this list or AddField.
        /// </summary>
        [NonSerialized]
        [XmlIgnore]
        public readonly List<EtiquetteField> _Fields = new List<EtiquetteField>();

        /// <summary>
        /// Tolerance of 1 mm, about 2.83 pt, added to the right edge so a row whose last label
        /// overshoots by rounding still counts; MargeErreurInMM is a const, so it is already set
        /// when this static field is computed.
        /// </summary>
        internal static readonly double MargeErreurInPoint = PdfSharp.Drawing.XUnit.FromMillimeter(MargeErreurInMM).Point;
        internal const double MargeErreurInMM = 1;

        /// <summary>
        /// Counts the labels that fit on the page row by row; throws if the label is wider than
        /// the page with X at the page origin.
        /// </summary>
        public int QuantityPerPage(XRect PageBounds)
        {
            int Result = 0;
            // Recalculer le rectangle englobant étendu
            double X = 0;
            double Y = 0;
            // Each label cell is its size plus its margins, converted from millimetres to points.
            XSize Taille = new XSize(XUnit.FromMillimeter(EtiquetteMargins.Left).Point + XUnit.FromMillimeter(EtiquetteMargins.Right).Point + XUnit.FromMillimeter(EtiquetteSize.Width).Point, XUnit.FromMillimeter(EtiquetteMargins.Top).Point + XUnit.FromMillimeter(EtiquetteMargins.Bottom).Point + XUnit.FromMillimeter(EtiquetteSize.Height).Point);

            // Worked case on A4 (595.28 x 841.89 pt) with PageBounds at 0,0 and a 50 mm square
            // label with no margins (141.73 pt): four labels fit per row before X plus width
            // passes 598.1, rows start at Y 0 up to 566.9, and the result is 20.
            for(;;)
            {
                // Retour a la ligne
                if (X + Taille.Width > PageBounds.X + PageBounds.Width + MargeErreurInPoint)
                {
                    // True only when a label placed alone at the start of a row still passes the
                    // right edge.
                    if (X == PageBounds.X)
                        throw new Exception(LoadResources.LoadPack.Translate("L'étiquette ne tient pas dans le format de papier sélectionné. Merci de sélectionner un autre format."));

                    X = PageBounds.X;
                    // The new row is checked before any label in it is counted, so a row that fits
                    // only partly in height adds nothing.
                    Y += Taille.Height;
                    // Fin de page atteinte
                    if (Y + Taille.Height > PageBounds.Bottom)
                    {
                        return Result;
                    }
                }

                X += Taille.Width;
                Result++;
            }
            return Result;
        }

        public void Compact()
        {
            // Releases the design-time background image; callers that only print can drop it.
            if (BackgroundHelped != null) BackgroundHelped.Dispose();
            BackgroundHelped = null;
        }
        /// <summary>
        /// Numbers fields by their list position at the time of the call; that number is the ID
        /// Render looks up in EtiquetteData.
        /// </summary>
        public void ReIndex()
        {
            int i = 0;
            foreach (EtiquetteField ef in _Fields)
                ef.ID = i++;
        }

        public IEnumerator<EtiquetteField> GetEnumerator()
        { return _Fields.GetEnumerator(); }

        #region Field Management
        public void Add(object Field)
        {
            if (Field is EtiquetteField)
                AddField((EtiquetteField)Field);
        }
        /// <summary>
        /// Order 0 means unassigned: the field gets the next number after the highest seen, and an
        /// empty name becomes a translated "Objet #n" using that number.
        /// </summary>
        public void AddField(EtiquetteField Field)
        {
            if (Field.Order == 0)
                Field.Order = ++_LastOrder;
            if (Field.Name == "")
                Field.Name = LoadResources.LoadPack.StringFormat("Objet #{0}", Field.Order);
            _Fields.Add(Field);
        }
        public void RemoveField(EtiquetteField Field)
        {
            _Fields.Remove(Field);
        }
        private int _LastOrder = 0;
        /// <summary>
        /// Cleared once ReOrderFields has sorted; nothing shown sets it again, so only the first
        /// Render sorts.
        /// </summary>
        private bool _ToReorder = true;
        public void ReOrderFields()
        {
            _Fields.Sort(EtiquetteField.OrderSorter);
            _ToReorder = false;
        }
        #endregion

        #region Post Render
        // Apply Post rendering corrections
        private double _ScaleFactor = 0;
        /// <summary>
        /// Factor is a percentage reduction used by Render (5 gives a scale of 0.95). Decalage and
        /// Position are truncated to whole units and added to the top of the label and sheet
        /// margins; Margins is a class, so += through the getter changes the stored object, and
        /// each call adds again.
        /// </summary>
        public void ApplyCorrections(double Decalage, double Position, double Factor)
        {
            _ScaleFactor = Factor;
            EtiquetteMargins.Top += (int)Decalage;
            PlancheMargins.Top += (int)Position;
        }
        #endregion

        #region Render
        public void BeginRender()
        {
            // Clears brushes from a previous pass first, since each field's BeginRender sets a
            // background or text brush only when that colour is visible.
            EndRender();
            foreach (EtiquetteField ef in _Fields)
                ef.BeginRender();
        }
        public void EndRender()
        {
            foreach (EtiquetteField ef in _Fields)
                ef.EndRender();
        }
        public void Render(XGraphics Graph, double X, double Y, EtiquetteData Data, bool DesignMode, ref Dictionary<string, Image> ImageBuffer)
        {
            // Sorts by Order so fields with higher Order are drawn later, on top.
            if (_ToReorder) ReOrderFields();

            XGraphicsState State = Graph.Save();
            try
            {
                // Zero means no correction; the scale covers everything drawn for this label,
                // including the X and Y offsets passed to the fields.
                if (_ScaleFactor != 0)
                    Graph.ScaleTransform(1d - _ScaleFactor / 100);
                foreach (EtiquetteField ef in _Fields)
                {
                    // '{' marks a data-bound field: its value comes from the row by field ID, and
                    // SecureGetData gives an empty string when the row has no column for it, which
                    // then draws no text.
                    if (ef.FieldUID.Length > 0 && ef.FieldUID[0] == '{')
                    {
                        ef.Render(Graph, X, Y, Data.SecureGetData(ef.ID), DesignMode, ref ImageBuffer);
                    }
                    else
                        ef.Render(Graph, X, Y, ef.FieldUID, DesignMode, ref ImageBuffer);
                }
            }
            finally
            {
                // Undoes the scale so it does not accumulate across labels.
                Graph.Restore(State);
            }
        }
        #endregion
    }
}
