using System.Windows.Forms;

namespace Listes
{
    /// <summary>
    /// Barre de défilement horizontale de BListView, sans scintillement (pendant de BVScrollBar).
    /// </summary>
    class BHScrollBar : HScrollBar
    {
        public BHScrollBar()
        {
            SetStyle(ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, false);
        }
    }
}
