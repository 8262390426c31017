using System;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using TemplateObjet;

namespace DesignProgress
{
    /// <summary>
    /// Formulaire indiquant la progression en direct d'un certain nombre d'étapes.
    /// </summary>
    internal sealed class VTraitmentProgressWin : VForm
    {
        #region "Variables internes"

        internal VProgressControl vProgressBox;
        private System.ComponentModel.IContainer components = null;

        #endregion


        #region "Constructeur"

        /// <summary>
        /// Constructeur.
        /// Initialise les évènements de la fenêtre.
        /// </summary>
        public VTraitmentProgressWin()
        {
            InitializeComponent();

            Load += new EventHandler(VTraitmentProgressWin_Load);
            // Closing cancels the running operation, and FormClosed then ends it, so both run in
            // that order when the window goes away.
            Closing += new System.ComponentModel.CancelEventHandler(VTraitmentProgressWin_Closing);
        }

        #endregion


        #region "Evênements associés"

        /// <summary>
        ///  Evènement déclenché lorsque la fenêtre est affichée.
        /// </summary>
        private void VTraitmentProgressWin_Load(Object sender, EventArgs e)
        {
            // Height grows 30 pixels per step on a 150 pixel base, so 4 steps give a 270 pixel
            // window; with no steps only the base height remains.
            Height = 150 + vProgressBox.ProgressStats.NbSteps * 30;
        }

        /// <summary>
        ///  Evènement déclenché lorsque la fenêtre est fermée.
        /// </summary>
        private void VTraitmentProgressWin_Closing(Object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The close is never vetoed here; cancelling only stops the work shown in the progress
            // control.
            vProgressBox.Cancel();
        }

        /// <summary>
        /// Evènement déclenché lorsqu'on utilise le procédé ProcessCmdKey.
        /// Permet de gérer les évènements liés à une touche du clavier.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Enter is swallowed by returning true, so it cannot trigger a default button or close
            // the window while steps are running.
            if (keyData == Keys.Return)
            {
                return true;
            }
            // Every other key keeps the standard command handling.
            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Evènement déclenché lorsque la fenêtre est fermée à travers la fermeture de l'application personnalisée.
        /// </summary>
        private void VTraitmentProgressWin_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs after Closing has already cancelled, so EndOperation sees an operation that is
            // stopped.
            vProgressBox.EndOperation();
        }

        #endregion


        #region "Codes générés automatiquement"

        /// <summary>
        /// Libère toutes les ressources utilisées.
        /// </summary>
        /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vProgressBox = new DesignProgress.VProgressControl();

            this.SuspendLayout();

            // vProgressBox
            this.vProgressBox.BackColor = System.Drawing.SystemColors.Control;
            this.vProgressBox.ColorDone = System.Drawing.Color.LimeGreen;
            this.vProgressBox.ColorToDo = System.Drawing.Color.Gold;
            this.vProgressBox.ColorToDoThisStep = System.Drawing.Color.IndianRed;
            this.vProgressBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vProgressBox.Location = new System.Drawing.Point(0, 0);
            this.vProgressBox.Name = "vProgressBox";
            this.vProgressBox.PanelAttente = true;
            this.vProgressBox.PanelProgression = true;
            this.vProgressBox.ProcessTitle = "Traitement des informations";
            this.vProgressBox.ProgressStats.CurrentNbMade = (long)0;
            this.vProgressBox.ProgressStats.CurrentNbToDo = (long)1;
            this.vProgressBox.ProgressStats.CurrentStepIndex = -1;
            this.vProgressBox.Size = new System.Drawing.Size(498, 176);
            this.vProgressBox.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vProgressBox, "");
            // 
            // VTraitmentProgressWin
            // 
            this.AuthorizePlugin = false;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.ClientSize = new System.Drawing.Size(498, 176);
            this.ControlBox = false;
            this.Controls.Add(this.vProgressBox);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "VTraitmentProgressWin";
            this.SauvePos = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Traitement en cours ...";
            this.vToolTip.SetToolTip(this, "");
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.VTraitmentProgressWin_FormClosed);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
