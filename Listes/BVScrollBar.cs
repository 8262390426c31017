using System.Windows.Forms;

namespace Listes
{
    /// <summary>
    /// "BVScrollBar" is the derived class of  "VScrollBar.
    /// This is used to eliminate flicker
    /// </summary>
    class BVScrollBar : VScrollBar
    {
        /// <summary>
        /// BVScrollBar constructor set ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer
        ///  to true & using this eliminate flicker.
        ///  Auto redraw the form flag is set false
        /// </summary>
        public BVScrollBar()
        {
            // OptimizedDoubleBuffer paints into an off-screen buffer first; DoubleBuffer is kept
            // alongside it for the older style flag.
            SetStyle(ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            // ResizeRedraw off means a size change does not invalidate the whole bar; only newly
            // exposed areas get repainted, which avoids extra full redraws.
            SetStyle(ControlStyles.ResizeRedraw, false);
            // Runs after the styles are set.
            InitializeComponent();
        }
        #region Component_Designer_generated_code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // BVScrollBar
            // 
            this.ResumeLayout(false);

        }
        #endregion
    }
}
