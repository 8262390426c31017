/*
 * Describes one item placed on a label design: its position and size in millimetres, rotation,
 * text layout, font, colours with optional gradients, and frame. The XFont and XColor fields are
 * excluded from XML serialisation. The string properties Police and Color* carry them instead, so
 * saving and loading go through those text forms. Callers that work in points read and write the
 * rectangle through SetBoundsInPoint and GetBoundsInPoint, which convert to and from the
 * millimetre Bounds.
 */
using System;
using PdfSharp.Drawing;
using XFontStyle = PdfSharp.Drawing.XFontStyleEx;
using System.Drawing;

using TemplateObjet;

namespace VReport.Etiquette
{
    public class DesignableField : TemplateObjet.Interfaces.IObjectDesignable
    {
        #region Propriété pour la sérialisation XML
        /// <summary>
        /// Text form of Font as family;size;style, with the size written in invariant culture, e.g.
        /// arial;10;Regular. The setter needs all three parts in that order and parses the style by
        /// its enum name, so a malformed string throws instead of keeping the old font.
        /// </summary>
        public string Police
        {
            get { return Font.FontFamily.Name + ";" + Convert.ToString(Font.Size, System.Globalization.CultureInfo.InvariantCulture) + ";" + Font.Style; }
            set
            {
                string[] values = value.Split(';');
                Font = new XFont(values[0], Convert.ToDouble(values[1], System.Globalization.CultureInfo.InvariantCulture), (XFontStyle)Enum.Parse(typeof(XFontStyle), values[2]));
            }
        }
        /// <summary>
        /// Each Color* property reads and writes the RgbCmykG text of its XColor field; because the
        /// colours are fields of a struct type, the setter changes the stored colour in place.
        /// </summary>
        public string ColorFore1
        {
            get { return ForeColor1.RgbCmykG; } set { ForeColor1.RgbCmykG = value; }
        }
        public string ColorFore2
        {
            get { return ForeColor2.RgbCmykG; } set { ForeColor2.RgbCmykG = value; }
        }
        public string ColorBack1
        {
            get { return BackColor1.RgbCmykG; } set { BackColor1.RgbCmykG = value; }
        }
        public string ColorBack2
        {
            get { return BackColor2.RgbCmykG; } set { BackColor2.RgbCmykG = value; }
        }
        public string ColorFrame1
        {
            get { return FrameColor1.RgbCmykG; } set { FrameColor1.RgbCmykG = value; }
        }
        public string ColorFrame2
        {
            get { return FrameColor2.RgbCmykG; } set { FrameColor2.RgbCmykG = value; }
        }
        /// <summary>
        /// Bounds are kept in millimetres; each coordinate is converted from points, so 72 pt
        /// becomes 25.4 mm.
        /// </summary>
        public void SetBoundsInPoint(RectangleF NewBounds)
        {
            Bounds = new RectangleF((float)XUnit.FromPoint(NewBounds.X).Millimeter, (float)XUnit.FromPoint(NewBounds.Y).Millimeter, (float)XUnit.FromPoint(NewBounds.Width).Millimeter, (float)XUnit.FromPoint(NewBounds.Height).Millimeter);
        }
        /// <summary>
        /// Inverse of SetBoundsInPoint: 25.4 mm in Bounds comes back as 72 pt; float rounding can
        /// make a round trip differ slightly.
        /// </summary>
        public RectangleF GetBoundsInPoint()
        {
            return new RectangleF((float)XUnit.FromMillimeter(Bounds.X).Point, (float)XUnit.FromMillimeter(Bounds.Y).Point, (float)XUnit.FromMillimeter(Bounds.Width).Point, (float)XUnit.FromMillimeter(Bounds.Height).Point);
        }
        /// <summary>
        /// Rotation in degrees, applied by EtiquetteField.Render about the field centre.
        /// </summary>
        public float GetOrientation()
        {
            return Orientation;
        }
        #endregion

        #region Propiétés utiles pour le dessinateur - rajoutées ici pour la sérialisation XML
        /// <summary>
        /// Position of the field in its label's list, assigned by Etiquette.ReIndex and used as the
        /// key into EtiquetteData when the field is data-bound; not written to XML.
        /// </summary>
        [NonSerialized]
        [System.Xml.Serialization.XmlIgnore]
        public int ID = 0;
        #endregion

        /// <summary>
        /// A FieldUID starting with '{' makes Etiquette.Render fetch the value from the data row;
        /// any other value, including this translated default, is drawn as literal text.
        /// </summary>
        public string FieldUID = LoadResources.LoadPack.Translate("Modifier");
        public string FieldUIDLibs = "";
        public string Name = "";
        /// <summary>
        /// BeginRender divides this by 10 and uses the result as the frame pen width and as the
        /// margin in millimetres added to each side of the gradient area; zero suppresses the frame
        /// in Render.
        /// </summary>
        public float FrameWidth = 0;
        public float Orientation = 0;
        public global::VReport.Constantes.TextTransformations TextTransformation = global::VReport.Constantes.TextTransformations.None;
        public EtiquetteMoneyMode Symbole = EtiquetteMoneyMode.None;
        public XStringAlignment Alignment = XStringAlignment.Center;
        public XLineAlignment LineAlignment = XLineAlignment.Center;
        public global::VReport.Constantes.ReportLibFormat LibFormat = global::VReport.Constantes.ReportLibFormat.Longest;
        /// <summary>
        /// Position and size in millimetres relative to the label's top-left origin; Render
        /// translates to its centre before drawing.
        /// </summary>
        public RectangleF Bounds = new RectangleF();
        /// <summary>
        /// The font and colours below are not written to XML; Police and the Color* properties
        /// carry them.
        /// </summary>
        [NonSerialized]
        [System.Xml.Serialization.XmlIgnore]
        [NonClone]
        public XFont Font = new XFont("arial", 10.0);
        [NonSerialized]
        [System.Xml.Serialization.XmlIgnore]
        [NonClone]
        public XColor ForeColor1 = XColors.Black;
        [NonSerialized]
        [System.Xml.Serialization.XmlIgnore]
        [NonClone]
        public XColor ForeColor2 = XColors.Black;
        [NonSerialized]
        [System.Xml.Serialization.XmlIgnore]
        [NonClone]
        public XColor BackColor1 = XColors.Transparent;
        [NonSerialized]
        [System.Xml.Serialization.XmlIgnore]
        [NonClone]
        public XColor BackColor2 = XColors.Transparent;
        [NonSerialized]
        [System.Xml.Serialization.XmlIgnore]
        [NonClone]
        public XColor FrameColor1 = XColors.Black;
        [NonSerialized]
        [System.Xml.Serialization.XmlIgnore]
        [NonClone]
        public XColor FrameColor2 = XColors.Black;
        /// <summary>
        /// BeginRender uses the fore and back modes only when the two colours of that pair differ.
        /// </summary>
        public XLinearGradientMode ForeColorDegradeMode = XLinearGradientMode.BackwardDiagonal;
        public XLinearGradientMode BackColorDegradeMode = XLinearGradientMode.BackwardDiagonal;
        public XLinearGradientMode FrameColorDegradeMode = XLinearGradientMode.BackwardDiagonal;
        /// <summary>
        /// Turns on wrapping after spaces and punctuation in EtiquetteField.DrawString; TxtShadow
        /// adds a grey copy of the text offset by 0.1 mm.
        /// </summary>
        public bool AutoCesure = false;
        public bool TxtShadow = false;
        public bool KeepArticleRef = false;
    }
}
