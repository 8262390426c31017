/*
 * A date box preceded by a check box: the inner AvDate starts disabled and only the check box
 * turns it on, while Date and TextFromDate pass straight through to it whatever the check state.
 * IsUsed reads and sets the check box, so callers test it to know whether the date counts.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

using MelnoBex;

namespace ObnoTor
{
	public class AvDateNull :  VUserControl
	{
		private VCheckBox vCheckBoxNullOrNot;
		public bool IsUsed
		{
			get
			{
				return vCheckBoxNullOrNot.Checked;
			}
			set
			{
				vCheckBoxNullOrNot.Checked = value;
			}
		}

		/// <summary>
		/// Retourne ou défini la date
		/// </summary> 
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Description("Retourne ou définit la date")]
		[Category("Données")]
		public DateTime Date
		{
			set
			{
				avDate1.Date = value;
			}
			get { return avDate1.Date; }
		}

		public string TextFromDate { get { return avDate1.TextFromDate; } }

		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		public AvDateNull()
		{
			// Cet appel est requis par le concepteur Windows Form.
			InitializeComponent();		
		}
		private void vCheckBoxNullOrNot_CheckedChanged(object sender, System.EventArgs e)
		{
			// Checking enables the inner box, moves focus to it and selects its text for typing;
			// unchecking only disables it and keeps its date.
			if (vCheckBoxNullOrNot.Checked)
			{
				avDate1.Enabled = true;
				avDate1.Focus();
				avDate1.SelectToCorrect();
			}
			else
				avDate1.Enabled =  false;
		}
		#region Code généré par le Concepteur de composants
		
		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
				if (vTooltip1 != null)
				{
					vTooltip1.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.vCheckBoxNullOrNot = new MelnoBex.VCheckBox();
            this.vTooltip1 = new MelnoBex.VTooltip();
            this.avDate1 = new ObnoTor.AvDate();
            this.SuspendLayout();
            // 
            // vCheckBoxNullOrNot
            // 
            this.vCheckBoxNullOrNot.AutoSize = true;
            this.vCheckBoxNullOrNot.ImageFromIconPack = null;
            this.vCheckBoxNullOrNot.Location = new System.Drawing.Point(0, 4);
            this.vCheckBoxNullOrNot.Name = "vCheckBoxNullOrNot";
            this.vCheckBoxNullOrNot.Size = new System.Drawing.Size(15, 14);
            this.vCheckBoxNullOrNot.TabIndex = 1;
            this.vTooltip1.SetToolTip(this.vCheckBoxNullOrNot, "Cochez cette case pour tenir compte de la date saisie.");
            this.vCheckBoxNullOrNot.UseVisualStyleBackColor = true;
            this.vCheckBoxNullOrNot.CheckedChanged += new System.EventHandler(this.vCheckBoxNullOrNot_CheckedChanged);
            // 
            // avDate1
            // 
            this.avDate1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.avDate1.BackColor = System.Drawing.SystemColors.Control;
            this.avDate1.DateMin = null;
            this.avDate1.Enabled = false;
            this.avDate1.Location = new System.Drawing.Point(24, 0);
            this.avDate1.Name = "avDate1";
            this.avDate1.Size = new System.Drawing.Size(101, 21);
            this.avDate1.TabIndex = 0;
            this.vTooltip1.SetToolTip(this.avDate1, "");
            // 
            // AvDateNull
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vCheckBoxNullOrNot);
            this.Controls.Add(this.avDate1);
            this.Name = "AvDateNull";
            this.Size = new System.Drawing.Size(125, 20);
            this.vTooltip1.SetToolTip(this, "");
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

        private VTooltip vTooltip1;
        private AvDate avDate1;

	}
}
