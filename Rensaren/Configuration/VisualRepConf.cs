using System;
using System.Windows.Forms;
using ObnoTor;
using Parametrage.Replication;

namespace Rensaren.Configuration
{
    /// <summary>
    /// Fenêtre "Schéma de la réplication" du menu Système : les services de réplication
    /// (rep_replicateur) avec leur service parent et leur état en direct (grille RepBrowseMem,
    /// rafraîchie par son minuteur ; la barre de progression montre le temps avant le prochain
    /// rafraîchissement).
    /// </summary>
    public class VisualRepConf : VForm
    {
        private RepBrowseMem repBrowseMem;
        private MelnoBex.VProgressBar vProgressBar;

        public VisualRepConf()
        {
            InitializeComponent();
            // La barre doit être donnée avant OnStart (le minuteur s'en sert)
            this.repBrowseMem.SetProgressBar(this.vProgressBar);
        }

        private void InitializeComponent()
        {
            this.repBrowseMem = new RepBrowseMem();
            this.vProgressBar = new MelnoBex.VProgressBar();
            this.SuspendLayout();

            this.repBrowseMem.Dock = DockStyle.Fill;
            this.repBrowseMem.Name = "repBrowseMem";
            this.repBrowseMem.TabIndex = 0;

            this.vProgressBar.Dock = DockStyle.Bottom;
            this.vProgressBar.Height = 8;
            this.vProgressBar.Name = "vProgressBar";

            this.ClientSize = new System.Drawing.Size(760, 380);
            this.Controls.Add(this.repBrowseMem);
            this.Controls.Add(this.vProgressBar);
            this.Name = "VisualRepConf";
            this.Text = LoadResources.LoadPack.Translate("Schéma de la réplication");
            this.Shown += new EventHandler(VisualRepConf_Shown);
            this.FormClosed += new FormClosedEventHandler(VisualRepConf_FormClosed);
            this.ResumeLayout(false);
        }

        private void VisualRepConf_Shown(object sender, EventArgs e)
        {
            this.repBrowseMem.OnStart();
        }

        private void VisualRepConf_FormClosed(object sender, FormClosedEventArgs e)
        {
            this.repBrowseMem.OnClose();
        }
    }
}
