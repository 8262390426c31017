namespace CronDesigner.CronTabConfControls
{
    partial class ArgsBalanceClientsConf
    {
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Nettoyage des ressources utilisées.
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

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            EditionsSpec.BalanceClients.BalanceClientsArgs balanceClientsArgs1 = new EditionsSpec.BalanceClients.BalanceClientsArgs();
            this.balanceClientsArgsDesigner1 = new CronDesigner.LocalControls.BalanceClientsArgsDesigner();
            this.vRetractGroup21 = new MelnoBex.VRetractGroup2();
            this.vRetractGroup22 = new MelnoBex.VRetractGroup2();
            this.cronReportConfig1 = new CronDesigner.LocalControls.CronReportConfig();
            this.vRetractGroup21.vPanelContainer.SuspendLayout();
            this.vRetractGroup21.SuspendLayout();
            this.vRetractGroup22.vPanelContainer.SuspendLayout();
            this.vRetractGroup22.SuspendLayout();
            this.SuspendLayout();
            // 
            // balanceClientsArgsDesigner1
            // 
            this.balanceClientsArgsDesigner1.Args = balanceClientsArgs1;
            this.balanceClientsArgsDesigner1.BackColor = System.Drawing.SystemColors.Control;
            this.balanceClientsArgsDesigner1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.balanceClientsArgsDesigner1.Location = new System.Drawing.Point(0, 0);
            this.balanceClientsArgsDesigner1.MinimumSize = new System.Drawing.Size(553, 448);
            this.balanceClientsArgsDesigner1.Name = "balanceClientsArgsDesigner1";
            this.balanceClientsArgsDesigner1.Size = new System.Drawing.Size(565, 459);
            this.balanceClientsArgsDesigner1.TabIndex = 0;
            // 
            // vRetractGroup21
            // 
            this.vRetractGroup21.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vRetractGroup21.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.Dock = System.Windows.Forms.DockStyle.Top;
            this.vRetractGroup21.Location = new System.Drawing.Point(0, 0);
            this.vRetractGroup21.MinimumSize = new System.Drawing.Size(1, 1);
            this.vRetractGroup21.Name = "vRetractGroup21";
            this.vRetractGroup21.Size = new System.Drawing.Size(583, 480);
            this.vRetractGroup21.TabIndex = 1;
            this.vRetractGroup21.Title = "Paramètre de la balance clients à éditer";
            // 
            // vRetractGroup21.vPanelContainer
            // 
            this.vRetractGroup21.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.balanceClientsArgsDesigner1);
            this.vRetractGroup21.vPanelContainer.Location = new System.Drawing.Point(18, 21);
            this.vRetractGroup21.vPanelContainer.Name = "_vPanelContainer";
            this.vRetractGroup21.vPanelContainer.Size = new System.Drawing.Size(565, 459);
            this.vRetractGroup21.vPanelContainer.TabIndex = 2;
            // 
            // vRetractGroup22
            // 
            this.vRetractGroup22.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vRetractGroup22.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup22.Dock = System.Windows.Forms.DockStyle.Top;
            this.vRetractGroup22.Location = new System.Drawing.Point(0, 480);
            this.vRetractGroup22.MinimumSize = new System.Drawing.Size(1, 1);
            this.vRetractGroup22.Name = "vRetractGroup22";
            this.vRetractGroup22.Size = new System.Drawing.Size(583, 503);
            this.vRetractGroup22.TabIndex = 2;
            this.vRetractGroup22.Title = "Configuration de la sortie";
            // 
            // vRetractGroup22.vPanelContainer
            // 
            this.vRetractGroup22.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup22.vPanelContainer.Controls.Add(this.cronReportConfig1);
            this.vRetractGroup22.vPanelContainer.Location = new System.Drawing.Point(18, 21);
            this.vRetractGroup22.vPanelContainer.Name = "_vPanelContainer";
            this.vRetractGroup22.vPanelContainer.Size = new System.Drawing.Size(565, 482);
            this.vRetractGroup22.vPanelContainer.TabIndex = 2;
            // 
            // cronReportConfig1
            // 
            this.cronReportConfig1.BackColor = System.Drawing.SystemColors.Control;
            this.cronReportConfig1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cronReportConfig1.Filename = "";
            this.cronReportConfig1.Location = new System.Drawing.Point(0, 0);
            this.cronReportConfig1.Name = "cronReportConfig1";
            this.cronReportConfig1.ReportFilterActived = false;
            this.cronReportConfig1.SaisieFilename = true;
            this.cronReportConfig1.Size = new System.Drawing.Size(565, 482);
            this.cronReportConfig1.TabIndex = 0;
            // 
            // ArgsBalanceClientsConf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.Controls.Add(this.vRetractGroup22);
            this.Controls.Add(this.vRetractGroup21);
            this.Name = "ArgsBalanceClientsConf";
            this.Size = new System.Drawing.Size(583, 560);
            this.vRetractGroup21.vPanelContainer.ResumeLayout(false);
            this.vRetractGroup21.ResumeLayout(false);
            this.vRetractGroup21.PerformLayout();
            this.vRetractGroup22.vPanelContainer.ResumeLayout(false);
            this.vRetractGroup22.ResumeLayout(false);
            this.vRetractGroup22.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private LocalControls.BalanceClientsArgsDesigner balanceClientsArgsDesigner1;
        private MelnoBex.VRetractGroup2 vRetractGroup21;
        private MelnoBex.VRetractGroup2 vRetractGroup22;
        private LocalControls.CronReportConfig cronReportConfig1;
    }
}
