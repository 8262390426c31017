using System.Drawing;
using System.Windows.Forms;

namespace SetupRensaren
{
    /// <summary>
    /// Trait de séparation en relief (horizontal ou vertical) entre deux zones de l'assistant
    /// </summary>
    public class Separator : Control
    {
        public enum Orientation
        {
            Horizontal,
            Vertical
        }

        private Orientation _DisplayMode = Orientation.Horizontal;

        public Separator()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer | ControlStyles.AllPaintingInWmPaint, true);
        }

        public Orientation DisplayMode
        {
            get { return _DisplayMode; }
            set
            {
                _DisplayMode = value;
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (_DisplayMode == Orientation.Vertical)
            {
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, 0, Height);
                e.Graphics.DrawLine(SystemPens.ControlLightLight, 1, 0, 1, Height);
            }
            else
            {
                e.Graphics.DrawLine(SystemPens.ControlDark, 0, 0, Width, 0);
                e.Graphics.DrawLine(SystemPens.ControlLightLight, 0, 1, Width, 1);
            }
        }
    }
}
