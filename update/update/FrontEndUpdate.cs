using System;
using System.Drawing;
using System.Windows.Forms;

namespace update
{
    /// <summary>
    /// Fenêtre de la mise à jour lancée depuis le poste client : l'étape en cours et l'avancement du
    /// remplacement des fichiers. La mise à jour démarre quand la fenêtre est affichée.
    /// </summary>
    public class FrontEndUpdate : Form
    {
        private Label _Step;
        private ProgressBar _Progress;

        public FrontEndUpdate()
        {
            _Step = new Label();
            _Step.Dock = DockStyle.Top;
            _Step.Height = 40;
            _Step.TextAlign = ContentAlignment.MiddleLeft;
            _Progress = new ProgressBar();
            _Progress.Dock = DockStyle.Bottom;
            _Progress.Minimum = 0;
            _Progress.Maximum = 100;

            Text = "Mise à jour";
            ClientSize = new Size(400, 70);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            ControlBox = false;
            Controls.Add(_Step);
            Controls.Add(_Progress);
            Shown += delegate { Program.GeneralSignal.Set(); };
        }

        /// <summary>
        /// Etape en cours (écrite depuis le traitement de mise à jour).
        /// </summary>
        public string Step
        {
            set { OnUI(delegate { _Step.Text = value; }); }
        }

        /// <summary>
        /// Avancement en pourcentage (écrit depuis le traitement de mise à jour).
        /// </summary>
        public int Progress
        {
            set { OnUI(delegate { _Progress.Value = Math.Max(0, Math.Min(100, value)); }); }
        }

        private void OnUI(MethodInvoker Action)
        {
            if (InvokeRequired)
                BeginInvoke(Action);
            else
                Action();
        }
    }
}
