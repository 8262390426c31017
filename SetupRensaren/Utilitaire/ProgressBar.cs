/*
 * Builds a waiting banner with a title, a description, the current operation, a marquee bar and a
 * cancel button. The three text properties go through SetText, so a background worker can update
 * them while the UI thread owns the labels. Clicking cancel disables the button and raises Cancel
 * once, leaving the stop to the subscriber.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace SetupRensaren.Utilitaire
{
    /// <summary>
    /// Bandeau d'attente d'un traitement de l'assistant : titre, description, opération en cours,
    /// barre de défilement et bouton d'annulation. Les textes peuvent être changés depuis le thread
    /// du traitement.
    /// </summary>
    public class ProgressBar : UserControl
    {
        private Label labelTitle;
        private Label labelDescription;
        private Label labelOperation;
        private System.Windows.Forms.ProgressBar progressBar;
        private Button buttonCancel;

        /// <summary>
        /// L'utilisateur demande l'annulation du traitement
        /// </summary>
        public event EventHandler Cancel;

        /// <summary>
        /// Every child gets hard-coded bounds inside a fixed 668x104 control, and the labels run
        /// 560 wide beside the button column at x=580.
        /// </summary>
        public ProgressBar()
        {
            labelTitle = new Label();
            labelTitle.Font = new Font(Font, FontStyle.Bold);
            labelTitle.SetBounds(8, 6, 560, 18);
            labelDescription = new Label();
            labelDescription.SetBounds(8, 26, 560, 30);
            labelOperation = new Label();
            labelOperation.ForeColor = SystemColors.ControlDarkDark;
            labelOperation.SetBounds(8, 58, 560, 18);
            progressBar = new System.Windows.Forms.ProgressBar();
            // The marquee style only shows activity and never a percentage, so no progress value
            // is ever set.
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.SetBounds(8, 80, 560, 14);
            buttonCancel = new Button();
            buttonCancel.Text = Utils.Translate("Annuler");
            buttonCancel.SetBounds(580, 74, 80, 24);
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            Controls.AddRange(new Control[] { labelTitle, labelDescription, labelOperation, progressBar, buttonCancel });
            Size = new Size(668, 104);
        }

        public string Title
        {
            get { return labelTitle.Text; }
            set { SetText(labelTitle, value); }
        }

        public string Description
        {
            get { return labelDescription.Text; }
            set { SetText(labelDescription, value); }
        }

        /// <summary>
        /// Opération en cours
        /// </summary>
        public string Operation
        {
            get { return labelOperation.Text; }
            set { SetText(labelOperation, value); }
        }

        private delegate void SetTextHandler(Label Target, string Text);

        private void SetText(Label Target, string Text)
        {
            // From a non-UI thread with a created handle, the call is queued by BeginInvoke and
            // re-enters SetText on the UI thread. The setter therefore returns before the label
            // actually changes.
            if (InvokeRequired && IsHandleCreated)
                BeginInvoke(new SetTextHandler(SetText), Target, Text);
            else
                Target.Text = Text;
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // The button is disabled before the event is raised, so a second click cannot raise
            // Cancel again.
            buttonCancel.Enabled = false;
            if (Cancel != null)
                Cancel(this, EventArgs.Empty);
        }
    }
}
