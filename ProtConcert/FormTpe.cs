/*
 * Shows the progress of a card-terminal exchange by polling the linked CommunicationTpe every 200
 * ms. Each tick copies its _Action text and turns its _Typecom direction into a translated label.
 * The Abandon button stops the exchange, records the abandon as its error, then closes the form.
 * Closing the form stops the timer.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;

namespace ProtConcert
{
    /// <summary>
    /// Fenêtre affichée pendant un paiement par TPE : elle montre l'étape de l'échange
    /// (CommunicationTpe._Action) et qui a la main ; Abandonner arrête l'échange, qui est alors
    /// rendu comme non abouti. CommunicationTpe la ferme à la fin de l'échange.
    /// </summary>
    internal class FormTpe : ObnoTor.VForm
    {
        internal CommunicationTpe _CommunicationTpe = null;

        private MelnoBex.VLabel vLabelAction;
        private MelnoBex.VLabel vLabelSens;
        private MelnoBex.VButton vButtonAbandon;
        private Timer timerEtat;

        public FormTpe()
        {
            InitializeComponent();
        }

        private void timerEtat_Tick(object sender, EventArgs e)
        {
            // The timer starts inside InitializeComponent, so ticks that come before
            // _CommunicationTpe is assigned are skipped.
            if (_CommunicationTpe == null) return;
            vLabelAction.Text = _CommunicationTpe._Action;
            switch (_CommunicationTpe._Typecom)
            {
                case TypeCom.TPV: vLabelSens.Text = LoadPack.Translate("Caisse vers TPE"); break;
                case TypeCom.Attente: vLabelSens.Text = LoadPack.Translate("En attente du TPE"); break;
                case TypeCom.TPE: vLabelSens.Text = LoadPack.Translate("TPE vers caisse"); break;
            }
        }

        private void vButtonAbandon_Click(object sender, EventArgs e)
        {
            if (_CommunicationTpe != null)
            {
                // Avorte is called before Erreur. The form closes even when no exchange is linked.
                _CommunicationTpe.Avorte();
                _CommunicationTpe.Erreur(LoadPack.Translate("Abandon de l'opération"));
            }
            Close();
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            timerEtat.Stop();
            base.OnFormClosed(e);
        }

        private void InitializeComponent()
        {
            this.vLabelAction = new MelnoBex.VLabel();
            this.vLabelSens = new MelnoBex.VLabel();
            this.vButtonAbandon = new MelnoBex.VButton();
            this.timerEtat = new Timer();
            this.SuspendLayout();
            //
            // vLabelAction
            //
            this.vLabelAction.Location = new Point(12, 12);
            this.vLabelAction.Size = new Size(296, 20);
            //
            // vLabelSens
            //
            this.vLabelSens.Location = new Point(12, 40);
            this.vLabelSens.Size = new Size(296, 20);
            //
            // vButtonAbandon
            //
            this.vButtonAbandon.Location = new Point(208, 72);
            this.vButtonAbandon.Size = new Size(100, 26);
            this.vButtonAbandon.Text = LoadPack.Translate("Abandonner");
            this.vButtonAbandon.Click += new EventHandler(this.vButtonAbandon_Click);
            //
            // timerEtat
            //
            this.timerEtat.Interval = 200;
            this.timerEtat.Tick += new EventHandler(this.timerEtat_Tick);
            this.timerEtat.Start();
            //
            // FormTpe
            //
            this.ClientSize = new Size(320, 110);
            this.Controls.Add(this.vLabelAction);
            this.Controls.Add(this.vLabelSens);
            this.Controls.Add(this.vButtonAbandon);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = LoadPack.Translate("Paiement par carte");
            this.ResumeLayout(false);
        }
    }
}
