using System;

using MelnoBex;

namespace Listes.DragDroppers
{
	public partial class BoutonSwap
	{
		private System.ComponentModel.IContainer components = null;

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur de composants

		private void InitializeComponent()
		{
			this.vHaut = new MelnoBex.BoutonSansFocus();
			this.vBas = new MelnoBex.BoutonSansFocus();
			this.vSplitContainerBoutonSwap = new MelnoBex.VSplitContainer();
			this.vSplitContainerBoutonSwap.Panel1.SuspendLayout();
			this.vSplitContainerBoutonSwap.Panel2.SuspendLayout();
			this.vSplitContainerBoutonSwap.SuspendLayout();
			this.SuspendLayout();
			// 
			// vHaut
			// 
			this.vHaut.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vHaut.IconSize = 32;
			this.vHaut.ImageFromIconPack = "FlecheUp";
			this.vHaut.Location = new System.Drawing.Point(0, 0);
			this.vHaut.MultiLineLabel = true;
			this.vHaut.Name = "vHaut";
			this.vHaut.Size = new System.Drawing.Size(20, 48);
			this.vHaut.TabIndex = 0;
			this.vHaut.UseVisualStyleBackColor = true;
			this.vHaut.Click += new System.EventHandler(this.vHaut_Click);
			// 
			// vBas
			// 
			this.vBas.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vBas.IconSize = 32;
			this.vBas.ImageFromIconPack = "FlecheDown";
			this.vBas.Location = new System.Drawing.Point(0, 0);
			this.vBas.MultiLineLabel = true;
			this.vBas.Name = "vBas";
			this.vBas.Size = new System.Drawing.Size(20, 48);
			this.vBas.TabIndex = 1;
			this.vBas.UseVisualStyleBackColor = true;
			this.vBas.Click += new System.EventHandler(this.vBas_Click);
			// 
			// vSplitContainerBoutonSwap
			// 
			this.vSplitContainerBoutonSwap.Action = false;
			this.vSplitContainerBoutonSwap.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainerBoutonSwap.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vSplitContainerBoutonSwap.IsSplitterFixed = true;
			this.vSplitContainerBoutonSwap.Location = new System.Drawing.Point(0, 0);
			this.vSplitContainerBoutonSwap.Name = "vSplitContainerBoutonSwap";
			this.vSplitContainerBoutonSwap.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// vSplitContainerBoutonSwap.Panel1
			// 
			this.vSplitContainerBoutonSwap.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainerBoutonSwap.Panel1.Controls.Add(this.vHaut);
			this.vSplitContainerBoutonSwap.Panel1MinSize = 10;
			// 
			// vSplitContainerBoutonSwap.Panel2
			// 
			this.vSplitContainerBoutonSwap.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainerBoutonSwap.Panel2.Controls.Add(this.vBas);
			this.vSplitContainerBoutonSwap.Panel2MinSize = 10;
			this.vSplitContainerBoutonSwap.SavOrientation = false;
			this.vSplitContainerBoutonSwap.Size = new System.Drawing.Size(20, 100);
			this.vSplitContainerBoutonSwap.SplitterDistance = 48;
			this.vSplitContainerBoutonSwap.TabIndex = 2;
			this.vSplitContainerBoutonSwap.TabStop = false;
			// 
			// BoutonSwap
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.vSplitContainerBoutonSwap);
			this.Name = "BoutonSwap";
			this.Size = new System.Drawing.Size(20, 100);
			this.vSplitContainerBoutonSwap.Panel1.ResumeLayout(false);
			this.vSplitContainerBoutonSwap.Panel2.ResumeLayout(false);
			this.vSplitContainerBoutonSwap.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		private MelnoBex.BoutonSansFocus vHaut;
		private MelnoBex.BoutonSansFocus vBas;
		private MelnoBex.VSplitContainer vSplitContainerBoutonSwap;

		#endregion
	}
}
