/*
 * Shows the purchase plan and keeps it current. The plan state is reached through static InfoPlan
 * members, not through the infoPlan1 instance. Each timer tick asks SGBDM for the last
 * modification of the plan tables, and its callback compares the result with
 * InfoPlan.DateDernierModif. The recalculation button runs InfoPlan.CalculPlan and reloads the
 * plan in its completion callback. The refresh button resets the reading directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Templates;
using Browse;
using TemplateObjet;
using ObnoTor;
using MelnoBex;
using MelnoBex.Templates;
using Listes;
using DalvaFen;
using DesignProgress;
using LienSGBDM;

namespace PlanAchat
{
	/// <summary>
	/// Budget and purchase plan window. A timer polls the entplan and detplan tables and reloads
	/// the plan when they have changed since the last known modification.
	/// </summary>
	public class AffichagePlan : ObnoTor.VForm
	{
        private InfoPlan infoPlan1;
        private VButtonTemplate vClose;
        private System.ComponentModel.IContainer components = null;
        private VButton vButton1;
        private VButton vButton2;
        /// <summary>
        /// Enabled in InitializeComponent, so polling starts with the form at 5000 ms, until
        /// UpdateIU replaces the interval.
        /// </summary>
        private Timer timer1;
        public AffichagePlan()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}


         private void AffichagePlan_Load(object sender, EventArgs e)
         {
             // Called on the InfoPlan type, so the default plan set here is shared state that the
             // buttons and the timer callback read later.
             InfoPlan.OnEvChangeDefaut();
         }
         #region InitializeComponent
         private void InitializeComponent()
         {
             this.components = new System.ComponentModel.Container();
             this.vClose = new MelnoBex.Templates.VButtonTemplate();
             this.vButton1 = new MelnoBex.VButton();
             this.vButton2 = new MelnoBex.VButton();
             this.infoPlan1 = new InfoPlan();
             this.timer1 = new System.Windows.Forms.Timer(this.components);
             this.SuspendLayout();
             // 
             // vClose
             // 
             this.vClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
             this.vClose.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
             this.vClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
             this.vClose.ForeColorLabel = System.Drawing.SystemColors.ControlText;
             this.vClose.HotColorLabel = System.Drawing.Color.Empty;
             this.vClose.IconSize = 32;
             this.vClose.Image = null;
             this.vClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
             this.vClose.ImageFromIconPack = "Fermer";
             this.vClose.Location = new System.Drawing.Point(643, 332);
             this.vClose.MultiLineLabel = true;
             this.vClose.Name = "vClose";
             this.vClose.Size = new System.Drawing.Size(75, 23);
             this.vClose.TabIndex = 1;
             this.vClose.Text = "&Fermer";
             this.vToolTip.SetToolTip(this.vClose, "Ferme la fenêtre");
             this.vClose.UseVisualStyleBackColor = true;
             this.vClose.Click += new System.EventHandler(this.vClose_Click);
             // 
             // vButton1
             // 
             this.vButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
             this.vButton1.ForeColorLabel = System.Drawing.SystemColors.ControlText;
             this.vButton1.HotColorLabel = System.Drawing.Color.Empty;
             this.vButton1.IconSize = 32;
             this.vButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
             this.vButton1.ImageFromIconPack = "Traitement";
             this.vButton1.Location = new System.Drawing.Point(12, 332);
             this.vButton1.MultiLineLabel = true;
             this.vButton1.Name = "vButton1";
             this.vButton1.Size = new System.Drawing.Size(135, 23);
             this.vButton1.TabIndex = 2;
             this.vButton1.Text = "Re-&calcul du plan";
             this.vToolTip.SetToolTip(this.vButton1, "Re-calcul les données de quantités commandées et reçues");
             this.vButton1.UseVisualStyleBackColor = true;
             this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
             // 
             // vButton2
             // 
             this.vButton2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
             this.vButton2.ForeColorLabel = System.Drawing.SystemColors.ControlText;
             this.vButton2.HotColorLabel = System.Drawing.Color.Empty;
             this.vButton2.IconSize = 32;
             this.vButton2.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
             this.vButton2.ImageFromIconPack = "Reload";
             this.vButton2.Location = new System.Drawing.Point(153, 332);
             this.vButton2.MultiLineLabel = true;
             this.vButton2.Name = "vButton2";
             this.vButton2.Size = new System.Drawing.Size(163, 23);
             this.vButton2.TabIndex = 3;
             this.vButton2.Text = "Forcer le &rafraichissement ";
             this.vToolTip.SetToolTip(this.vButton2, "Force le plan d\'achats en cours à se rafraichir");
             this.vButton2.UseVisualStyleBackColor = true;
             this.vButton2.Click += new System.EventHandler(this.vButton2_Click);
             // 
             // infoPlan1
             // 
             this.infoPlan1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
             this.infoPlan1.BackColor = System.Drawing.SystemColors.Control;
             this.infoPlan1.Location = new System.Drawing.Point(12, 12);
             this.infoPlan1.Name = "infoPlan1";
             this.infoPlan1.Size = new System.Drawing.Size(706, 314);
             this.infoPlan1.TabIndex = 0;
             this.vToolTip.SetToolTip(this.infoPlan1, "");
             // 
             // timer1
             // 
             this.timer1.Enabled = true;
             this.timer1.Interval = 5000;
             this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
             // 
             // AffichagePlan
             // 
             this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
             this.CancelButton = this.vClose;
             this.ClientSize = new System.Drawing.Size(730, 367);
             this.Controls.Add(this.vButton2);
             this.Controls.Add(this.vButton1);
             this.Controls.Add(this.vClose);
             this.Controls.Add(this.infoPlan1);
             this.Name = "AffichagePlan";
             this.Text = "Budget et Achats";
             this.vToolTip.SetToolTip(this, "");
             this.Load += new System.EventHandler(this.AffichagePlan_Load);
             this.ResumeLayout(false);

         }
         #endregion

        public override void UpdateIU(TemplateObjet.UserConfort UserConfort)
        {
            // In design mode the user parameters are not read, so the timer keeps the 5000 ms
            // interval set in InitializeComponent.
            if (Parametre.Params.DesignMode) return;
            base.UpdateIU(UserConfort);
            // Replaces the 5000 ms designer interval with the user's automatic refresh setting.
            timer1.Interval = Parametre.CurrentUser.Params.Comportement.RefreshBrowseAuto;
        }
        private void vClose_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void vButton1_Click(object sender, EventArgs e)
        {
            // With no default plan there is nothing to recalculate.
            if (InfoPlan.PlanAchatDefaut != "")
            {
                InfoPlan.CalculPlan(this, InfoPlan.PlanAchatDefaut, calculplan_TraitmentComplete);
            }
        }

        void calculplan_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // Reloads the default plan once the recalculation ends. Only the plan is given; the
            // other arguments are left empty.
            InfoPlan.LecturePlan((Form)Source.GraphicsInvokeControl, InfoPlan.PlanAchatDefaut, "", DateTime.MinValue, "", "", "", "", "", "", "", "", "", "", "");
        }

        private void vButton2_Click(object sender, EventArgs e)
        {
            // Resets without checking the modification date and leaves DateDernierModif unchanged,
            // so the next tick reloads only on a newer change.
            InfoPlan.ResetLecture();
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // No polling while the window is disabled or hidden.
            if (Enabled && Visible)
            {
                // Both tables are named in one comma-separated string, and the date comes back in
                // ContextReturnDatas[0] of the callback.
                SGBDM.ModificationFichier(this.FindForm(), "entplan, detplan", traiment_TraitmentComplete);
            }
        }

        void traiment_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // A null entry means no date came back, and nothing is reloaded.
            if (Source.ContextReturnDatas[0] != null)
            {
                DateTime resultat = (DateTime)Source.ContextReturnDatas[0];
                // The plan reloads only for a strictly newer date, so ticks with no change do
                // nothing.
                if (InfoPlan.DateDernierModif < resultat)
                {
                    // The date is stored before the reset, so later ticks that return the same
                    // date leave the plan alone.
                    InfoPlan.DateDernierModif = resultat;
                    InfoPlan.ResetLecture();
                }
            }
        }
    }
}
