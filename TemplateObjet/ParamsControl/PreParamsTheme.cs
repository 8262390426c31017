/*
 * Groups the colours, fonts and alert opacity used to draw the interface and the HTML pages into
 * one object whose properties callers assign. Each property starts with a default: either a fixed
 * ARGB or named colour, or a SystemColors entry that follows the user's Windows colour scheme.
 * This means a new object can draw a coherent screen before any parameter is applied.
 */
using System.Drawing;

namespace TemplateObjet.ParamsControl
{
    /// <summary>
    /// Thème graphique : couleurs et polices de l'interface et des pages HTML. Un objet neuf porte
    /// les couleurs par défaut ; les modules les règlent d'après les paramètres (ApplyParams).
    /// </summary>
    public class PreParamsTheme
    {
        public Color ParamsCouleurfond1 { get; set; } = Color.FromArgb(220, 232, 255);
        public Color ParamsCouleurEcriture { get; set; } = SystemColors.WindowText;
        public Color ParamsCouleurText { get; set; } = SystemColors.ControlText;
        public Color ParamsCouleurTextTotal { get; set; } = Color.Black;
        public Color ParamsCouleurFondTotal { get; set; } = Color.FromArgb(255, 255, 192);
        public Color ParamsCouleurImportant1 { get; set; } = Color.DarkRed;
        public Color ParamsCouleurImportant2 { get; set; } = Color.DarkBlue;
        public Color ParamsCouleurImportant3 { get; set; } = Color.DarkGreen;
        public Color ParamsCouleurSelect { get; set; } = SystemColors.Highlight;
        public Color ParamsCouleurSelecteMenu { get; set; } = SystemColors.HighlightText;
        public Color ParamsCouleurGrille { get; set; } = Color.Silver;
        /// <summary>
        /// Starts with the same value as ParamsCouleurfond1, so the first of the two alternating
        /// rows matches the general background until one of them is changed.
        /// </summary>
        public Color ParamsCouleurLigne1 { get; set; } = Color.FromArgb(220, 232, 255);
        public Color ParamsCouleurLigne2 { get; set; } = SystemColors.Window;
        public Color ParamsCouleurSaisie { get; set; } = SystemColors.WindowText;
        public Color ParamsCouleurSeparateur1 { get; set; } = Color.SteelBlue;
        public Color ParamsCouleurSeparateur2 { get; set; } = Color.LightSteelBlue;
        public Color ParamsCouleurUserAlertTBack { get; set; } = SystemColors.Info;
        public Color ParamsCouleurUserAlertTitle { get; set; } = SystemColors.InfoText;
        /// <summary>Opacité (0-255) des bulles d'alerte.</summary>
        public int ParamsTransparencyUserAlert { get; set; } = 230;
        public Color ParamsCouleurAlert1Html { get; set; } = Color.FromArgb(255, 240, 200);
        public Color ParamsCouleurAlert2Html { get; set; } = Color.FromArgb(255, 220, 180);
        public Color ParamsCouleurAlert3Html { get; set; } = Color.FromArgb(255, 200, 200);
        /// <summary>
        /// The HTML border and title background both start at SteelBlue, like
        /// ParamsCouleurSeparateur1, with white title text for contrast.
        /// </summary>
        public Color ParamsCouleurBordureHtml { get; set; } = Color.SteelBlue;
        public Color ParamsCouleurFondTitreHtml { get; set; } = Color.SteelBlue;
        public Color ParamsCouleurEcritureTitreHtml { get; set; } = Color.White;
        /// <summary>
        /// Every new object creates its own two Font instances, which hold GDI+ resources, so a
        /// replaced font is left to be disposed or collected.
        /// </summary>
        public Font ParamsFontLigne { get; set; } = new Font("Microsoft Sans Serif", 8.25f);
        public Font ParamsFontEntete { get; set; } = new Font("Microsoft Sans Serif", 8.25f, FontStyle.Bold);
        /// <summary>Listes à une ligne sur deux colorée.</summary>
        public bool ParamsUneligneSur2 { get; set; } = true;
    }
}
