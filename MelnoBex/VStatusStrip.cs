/*
 * A StatusStrip that only turns on all-in-WM_PAINT and optimized double-buffered painting when
 * constructed.
 */
using System.Windows.Forms ;

namespace MelnoBex
{
    public class VStatusStrip : StatusStrip 
    {
        #region Constructeur

        public VStatusStrip()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
        }

        #endregion


    }
}
