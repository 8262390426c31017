using System.Windows.Forms;

namespace MelnoBex
{
    /// <summary>
    /// VButton qui ne prend jamais le focus : un clic laisse le focus sur la saisie en cours.
    /// </summary>
    public class BoutonSansFocus : VButton
    {
        public BoutonSansFocus()
        {
            SetStyle(ControlStyles.Selectable, false);
            TabStop = false;
        }
    }
}
