/*
 * Holds the twelve series colours Colors0 to Colors11 as settable properties, each starting at a
 * different named System.Drawing colour, so a new object already gives a full palette before any
 * parameter sets them.
 */
using System.Drawing;

namespace TemplateObjet.ParamsControl
{
    /// <summary>
    /// Couleurs des séries des graphiques (réglées par les paramètres "color0" à "color11").
    /// </summary>
    public class PreParamsGraphs
    {
        /// <summary>
        /// The number in each property name matches the one in its parameter name, "color0" for
        /// Colors0 up to "color11".
        /// </summary>
        public Color Colors0 { get; set; } = Color.SteelBlue;
        public Color Colors1 { get; set; } = Color.IndianRed;
        public Color Colors2 { get; set; } = Color.OliveDrab;
        public Color Colors3 { get; set; } = Color.Goldenrod;
        public Color Colors4 { get; set; } = Color.MediumPurple;
        public Color Colors5 { get; set; } = Color.CadetBlue;
        public Color Colors6 { get; set; } = Color.Chocolate;
        public Color Colors7 { get; set; } = Color.SeaGreen;
        public Color Colors8 { get; set; } = Color.SlateGray;
        public Color Colors9 { get; set; } = Color.Orchid;
        public Color Colors10 { get; set; } = Color.DarkKhaki;
        public Color Colors11 { get; set; } = Color.Tomato;
    }
}
