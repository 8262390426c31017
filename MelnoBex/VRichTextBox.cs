/*
 * A RichTextBox subclass whose constructor only turns on all-in-WM_PAINT and optimized
 * double-buffered painting; its designer hook InitializeComponent is empty.
 */
using System.Windows.Forms;

namespace MelnoBex
{
    public class VRichTextBox : RichTextBox
    {

        #region Constructeur

        public VRichTextBox()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            this.InitializeComponent();
        }

        #endregion

        #region Code généré par le Concepteur de composants

        private void InitializeComponent()
        {

        }

        #endregion


    }
}
