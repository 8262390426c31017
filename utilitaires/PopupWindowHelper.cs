using System;
using System.Drawing;
using System.Windows.Forms;

namespace utilitaires
{
    /// <summary>
    /// Affiche une fenêtre surgissante (calendrier, arbre de sélection...) à une position écran,
    /// possédée par la fenêtre appelante, et la ferme dès qu'elle perd l'activation.
    /// </summary>
    public class PopupWindowHelper
    {
        private Form _Popup = null;

        public PopupWindowHelper()
        {
        }

        /// <summary>
        /// Montre Popup en Location (coordonnées écran) au-dessus de Owner.
        /// </summary>
        public void ShowPopup(Form Owner, Form Popup, Point Location)
        {
            ClosePopup();
            _Popup = Popup;
            Popup.StartPosition = FormStartPosition.Manual;
            Popup.ShowInTaskbar = false;
            Popup.Location = Location;
            Popup.Deactivate += new EventHandler(Popup_Deactivate);
            Popup.FormClosed += new FormClosedEventHandler(Popup_FormClosed);
            if (Owner != null)
            {
                Popup.Owner = Owner;
                Popup.Show(Owner);
            }
            else
                Popup.Show();
            // Show peut replacer la fenêtre : la position demandée est réappliquée.
            Popup.Location = Location;
            Popup.Activate();
        }

        private void ClosePopup()
        {
            if (_Popup != null && !_Popup.IsDisposed && _Popup.Visible)
                _Popup.Close();
            _Popup = null;
        }

        private void Popup_Deactivate(object sender, EventArgs e)
        {
            Form Popup = sender as Form;
            if (Popup != null && !Popup.IsDisposed && Popup.Visible) Popup.Close();
        }

        private void Popup_FormClosed(object sender, FormClosedEventArgs e)
        {
            Form Popup = (Form)sender;
            Popup.Deactivate -= new EventHandler(Popup_Deactivate);
            Popup.FormClosed -= new FormClosedEventHandler(Popup_FormClosed);
            if (Popup.Owner != null) Popup.Owner.Activate();
            if (_Popup == Popup) _Popup = null;
        }
    }
}
