using System;
using LienSGBDM.UIs;
using MelnoBex;

namespace TemplateRecord.Block.Defaut {
	public class OArrondi : VBlockSaisie, IBlockSaisie<RepMetier.CMetier>, IBlockSaisie {
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components;

		
		public OArrondi() {
			this.components = null;
			InitializeComponent();

			//A faire pour raffraichir l'arrondi si changement dans l'enregiostrement de l'entete
			EvReAffectarion += delegate(object sender, EventArgs e) {
				controlArrondi1.Arrondi = ((norteRo.Metier.IOptionOArondi)Metier).GetArrondi();
			};
		}

		public new RepMetier.CMetier Metier { get { return _GetMetier.Metier; } }

		public override void AddBlockControl(BlockSaisies Parent, System.Windows.Forms.Control Control) {
			if (Parent.GetMetier().Metier is norteRo.Metier.IOptionOArondi)
				base.AddBlockControl(Parent, Control);
			else
				throw new logger.UEG_Exception(logger.UEG_Exception.CodeErreur.ObjetDoitEtreInterfaceDonnees, new Object[] { "Object metier doit être de d'interface IOptionOArondi" });
		}
		
		/// <summary> 
		/// Libération des ressources utilisées.
		/// </summary>
		/// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
		protected override void Dispose(bool disposing) {
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		
		#region Code généré par le Concepteur de composants

		/// <summary> 
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent() {
            components = new System.ComponentModel.Container();
            fileSoldeEntete = new LienSGBDM.UIs.FileSchema(components);
            controlArrondi1 = new Parametrage.Controls.ControlArrondi();
            vChoixSolde = new VChoixBouton();
            this.SuspendLayout();
            // 
            // fileSoldeEntete
            // 
            fileSoldeEntete.Table = "soldeentete";
            // controlArrondi1
            // 
            ((System.Windows.Forms.Control)controlArrondi1).BackColor = System.Drawing.SystemColors.Control;
            ((System.Windows.Forms.Control)controlArrondi1).Dock = System.Windows.Forms.DockStyle.Fill;
            ((System.Windows.Forms.Control)controlArrondi1).Location = new System.Drawing.Point(0, 48);
            ((System.Windows.Forms.Control)controlArrondi1).Name = "controlArrondi1";
            ((System.Windows.Forms.Control)controlArrondi1).Size = new System.Drawing.Size(748, 433);
            ((System.Windows.Forms.Control)controlArrondi1).TabIndex = 2;
            // 
            // vChoixSolde
            // 
            ((System.Windows.Forms.Control)this.vChoixSolde).Dock = System.Windows.Forms.DockStyle.Top;
            this.vChoixSolde.IconSize = 32;
            this.vChoixSolde.ImageFromIconPack = null;
            this.vChoixSolde.InfoFormation = "Paramétrer les calculs des arrondis pour les prochaines saisies";
            ((System.Windows.Forms.Control)this.vChoixSolde).Location = new System.Drawing.Point(0, 0);
            this.vChoixSolde.MultiLineLabel = true;
            ((System.Windows.Forms.Control)this.vChoixSolde).Name = "vChoixSolde";
            ((System.Windows.Forms.Control)this.vChoixSolde).Size = new System.Drawing.Size(748, 48);
            ((System.Windows.Forms.Control)this.vChoixSolde).TabIndex = 9;
            this.vChoixSolde.Text = "Arrondis ";
            this.vChoixSolde.TitreInfo = "Arrondis ";
            this.vChoixSolde.UseVisualStyleBackColor = true;
            // 
            // OArondie
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.controlArrondi1);
            this.Controls.Add(this.vChoixSolde);
            this.Name = "OArondie";
            this.Size = new System.Drawing.Size(748, 481);
            this.ResumeLayout(false);
        }

		#endregion

        LienSGBDM.UIs.FileSchema fileSoldeEntete;

        private  void r(object sender, EventArgs e) {
            controlArrondi1.Arrondi = ((norteRo.Metier.IOptionOArondi)Metier).GetArrondi();
        }

        Parametrage.Controls.ControlArrondi controlArrondi1;

        private VChoixBouton vChoixSolde;
	}
}
