using System;
using System.Drawing.Printing;
using System.Security;
using System.Runtime.Versioning;
using System.Windows.Forms;
using Parametre;
using logger;

namespace LienSGBDM.Impressions
{
    /// <summary>
    /// Action possible de la roulette de la souris
    /// </summary>
    public enum PreviewMouseWheelAction
    {
        /// <summary>
        /// Zoom+/Zoom-
        /// </summary>
        Zoom,
        /// <summary>
        /// Déplace le rapport vers le haut/bas
        /// </summary>
        VerticalScroll
    }
}
