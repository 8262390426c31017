using System.Drawing;
using System.Windows.Forms;

namespace MelnoBex
{
    /// <summary>
    /// VButton d'ouverture d'une liste surgissante : une flèche vers le bas est dessinée sur son bord droit.
    /// </summary>
    public class VButtonComboBox : VButton
    {
        private const int LargeurFleche = 7;

        protected override void OnPaint(PaintEventArgs pevent)
        {
            base.OnPaint(pevent);
            int x = ClientRectangle.Right - LargeurFleche - 5;
            int y = ClientRectangle.Top + (ClientRectangle.Height - 4) / 2;
            Color Couleur = Enabled ? ForeColor : SystemColors.GrayText;
            using (SolidBrush Pinceau = new SolidBrush(Couleur))
            {
                pevent.Graphics.FillPolygon(Pinceau, new Point[] {
                    new Point(x, y), new Point(x + LargeurFleche, y), new Point(x + LargeurFleche / 2, y + 4) });
            }
        }
    }
}
