using System;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;

namespace Rensaren
{
    /// <summary>
    /// Alerte d'un traitement en cours sur le service (notice de progression) : le message et une
    /// barre de pourcentage. formRensaren la ferme quand PercentMade dépasse 99.
    /// </summary>
    public class ProgressAlertWindow : GeneralAlertWindow
    {
        private int _PercentMade = 0;

        public ProgressAlertWindow(String Message)
            : base("", Message, 0)
        {
        }

        public int PercentMade
        {
            get { return _PercentMade; }
            set
            {
                _PercentMade = value;
                if (_PercentMade > 99)
                    Close();
                else
                    Invalidate();
            }
        }

        protected override void DrawContains(PaintEventArgs e)
        {
            base.DrawContains(e);
            Rectangle bar = new Rectangle(8, Height - 16, Width - 16, 8);
            e.Graphics.DrawRectangle(Pens.White, bar);
            e.Graphics.FillRectangle(Brushes.White, bar.X, bar.Y, bar.Width * Math.Max(0, Math.Min(100, _PercentMade)) / 100, bar.Height);
        }
    }
}
