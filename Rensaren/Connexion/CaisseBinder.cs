/*
 * The modal dialog is built entirely in code. It has a spin box and two buttons whose DialogResult
 * closes the form when clicked. The caller shows it with ShowDialog and then reads NoCaisse.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;

namespace Rensaren.Connexion
{
    /// <summary>
    /// Demande le numéro de caisse à attribuer à ce poste quand le service de réplication le
    /// réclame à la connexion. NoCaisse vaut 0 tant qu'aucun numéro n'est validé.
    /// </summary>
    public class CaisseBinder : Form
    {
        private NumericUpDown _Numero = new NumericUpDown();

        public CaisseBinder()
        {
            Text = LoadPack.Translate("Numéro de caisse");
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MinimizeBox = false;
            MaximizeBox = false;
            ClientSize = new Size(320, 110);

            Label explication = new Label();
            explication.Text = LoadPack.Translate("Ce poste n'a pas encore de numéro de caisse. Quel numéro souhaitez-vous lui attribuer ?");
            explication.SetBounds(8, 8, 304, 36);
            _Numero.SetBounds(8, 48, 100, 20);
            // The range 1 to 9999 keeps 0 out of reach, which lets 0 mean "no number".
            _Numero.Minimum = 1;
            _Numero.Maximum = 9999;

            Button ok = new Button();
            ok.Text = LoadPack.Translate("OK");
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(156, 78, 75, 24);
            Button cancel = new Button();
            cancel.Text = LoadPack.Translate("Annuler");
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(237, 78, 75, 24);

            Controls.AddRange(new Control[] { explication, _Numero, ok, cancel });
            // Enter clicks OK and Escape clicks Annuler.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public int NoCaisse
        {
            // The property should be read after the dialog closes. Annuler, or closing from the
            // title bar, gives Cancel and so returns 0. With OK, a spin value of 12 returns 12.
            get { return DialogResult == DialogResult.OK ? (int)_Numero.Value : 0; }
        }
    }
}
