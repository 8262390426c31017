/*
 * Provides a data-entry block that applies one to six UserPrixS price boxes in bulk to the models
 * chosen through a filter control. When the business object initialises, event data seeds the
 * filter, and the number of visible boxes then follows the count from GetSoldeEnteteNDemarque.
 * Saving runs in three steps. AvantEnregistrement confirms suspect box values, gathers one
 * InfoCalcul per visible box and builds the bulk query from the filter and checkbox.
 * ActionEnregistrement passes both to Sauvegarde and records the new header number, and
 * ApresEnregistrement reports completion.
 */
using ExtractionWindow;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelnoBex;
using LoadResources;
using Filters;
using LienSGBDM.UIs;
using norteRo.Metier.Mouvement;
using TemplateObjet;
using RepGestionBase;
using TemplateRecord.Block;
using LienSGBDM;

namespace GestionVte.Solde
{
	/// <summary>
	/// Description résumée de BSoldeEnMasse.
	/// </summary>
	internal class BSoldeEnMasse : VBlockSaisie, IBlockSaisie<MetierSolde>
	{
		/// <summary>
		/// Index i of this list is box i+1, which is what the visibility rule relies on. It is
		/// filled only after InitializeComponent, so it is still empty while the designer code
		/// runs.
		/// </summary>
		private List<UserPrixS> UserPrixSx = new List<UserPrixS>();
		/// <summary> 
		/// Variable nécessaire au concepteur.
		/// </summary>
		private IContainer components = null;
		private FileSchema fileSoldeEntete;
		private FiltersControl filtersControl1;
		internal FrontEndFilterComponent frontEndFilterComponent1;
		private VCheckBox vCheckDejaSolde;
		private UserPrixS userPrixS1;
		private UserPrixS userPrixS2;
		private UserPrixS userPrixS3;
		private UserPrixS userPrixS4;
		private UserPrixS userPrixS5;
		private UserPrixS userPrixS6;
		private VChoixBouton vChoixFiltre;
		private VChoixBouton vChoixSaisie;
		private VPanel vPanel1;

		public BSoldeEnMasse()
		{
			InitializeComponent();
			// e.Data selects a filter seed from its first int. Mode 0 copies XMLFilter from the
			// FilterComponent at o[1][0]. Mode 1 clears "Modele" and includes the single id at
			// o[1][1]. Mode 2 clears "Modele" and includes every id in the string[] at o[1]. Any
			// other mode, or missing data, leaves the filter as designed.
			EvMetierInit += delegate(object sender, EventArgData e)
			{
				frontEndFilterComponent1.FilterQuery(
				    "SELECT c.no_critmod FROM modele AS m LEFT JOIN critmod AS c ON(m.no_modele = c.no_modele)");
                object[] o = e.Data as object[];
                if (o != null)
                { if (o.Length > 0)
                {
                    switch ((int)o[0])
                    {
                        case 0:
                            frontEndFilterComponent1.XMLFilter = ((FilterComponent)((object[])o[1])[0]).XMLFilter;
                            break;
                        case 1:
                            frontEndFilterComponent1.ExcludeAll("Modele");
                            string id_article = (string)((object[])o[1])[1];
                            frontEndFilterComponent1.Include("Modele", id_article);
                            break;
                        case 2:
                            frontEndFilterComponent1.ExcludeAll("Modele");
                            string[] id_articles = (string[])((object[])o[1]);
                            foreach (string id in id_articles)
                                frontEndFilterComponent1.Include("Modele", id);
                            break;
                        default: break;
                    }
                }}
				
				Metier.EvChangedNDemarque += new EventHandler(Metier_EvChangedNDemarque);
				// The handler is called once here so the boxes match the current count before any
				// change event fires.
				Metier_EvChangedNDemarque(Metier, EventArgs.Empty);
			};
			UserPrixSx.Add(userPrixS1);
			UserPrixSx.Add(userPrixS2);
			UserPrixSx.Add(userPrixS3);
			UserPrixSx.Add(userPrixS4);
			UserPrixSx.Add(userPrixS5);
			UserPrixSx.Add(userPrixS6);

		}

		/// <summary>
		/// Shows box i when the count is at least i+1; a count of 3 shows boxes 1 to 3 and hides
		/// boxes 4 to 6. A box that has just appeared gets IsUse true, a hidden box gets IsUse
		/// false, and a box that stays visible keeps its IsUse.
		/// </summary>
		void Metier_EvChangedNDemarque(object sender, EventArgs e)
		{

			int num = Metier.GetSoldeEnteteNDemarque();
			int width = 0;
			for (int i = 0; i < UserPrixSx.Count; i++)
			{
				bool b = UserPrixSx[i].Visible;
				UserPrixSx[i].Visible = num >= (i + 1);
				if (!b && UserPrixSx[i].Visible)
                    UserPrixSx[i].IsUse = true;
				else
					if (!UserPrixSx[i].Visible)
                    UserPrixSx[i].IsUse = false;
                if (UserPrixSx[i].Visible)
					width += UserPrixSx[i].Width;
			}
			// The visible boxes' widths set the scroll width, for example 3 × 126 = 378, so a
			// narrower panel scrolls horizontally.
			vPanel1.AutoScrollMinSize = new Size(width, 0);
			SizeHeight();
		}

		private void SizeHeight()
		{
			// The panel is resized inside InitializeComponent, before the boxes are listed.
			if (UserPrixSx.Count == 0) return;
			// Adds the 10 + 10 padding to the 118 box height, giving 138, plus the scroll bar
			// height when it shows.
			int h = vPanel1.Padding.Top + vPanel1.Padding.Bottom + this.UserPrixSx[0].Height + (vPanel1.HorizontalScroll.Visible ? SystemInformation.HorizontalScrollBarHeight : 0);
			// Setting Height raises SizeChanged, which calls this method again; the recomputed
			// height is then equal, so the re-entrant call stops.
			if (vPanel1.Height != h)
			{
				vPanel1.Height = h;
			}
		}


		public MetierSolde Metier
		{
			get
			{
				return (MetierSolde)_GetMetier.Metier;
			}
		}

		/// <summary>
		/// Returns false only when the user cancels the warning, and Cancel is the default button.
		/// ActionEnregistrement reads Options positionally: index 0 is the list and index 1 is the
		/// query.
		/// </summary>
		public override bool AvantEnregistrement(out object[] Options)
		{
			Options = new object[2];
			bool warningPrix = false;
			for (int i = 0; i < UserPrixSx.Count; i++)
			{
				if (UserPrixSx[i].Visible)
					warningPrix |= UserPrixSx[i].IsWarning();			
			}

			if (warningPrix)
			{
				if (MessageBox.Show(FindForm(), LoadPack.Translate("La demande de pourcentage de solde ou de montant fixe semble erronée.\nVoulez-vous continuer?"), LoadPack.Translate("Attention"), MessageBoxButtons.OKCancel, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button2) == DialogResult.Cancel)
					return false;
			}

			List<MetierSolde.InfoCalcul> lNDemarqueNPrix = new List<MetierSolde.InfoCalcul>();

			for (int i = 0; i < UserPrixSx.Count; i++)
			{
				if (UserPrixSx[i].Visible)
					lNDemarqueNPrix.Add(UserPrixSx[i].GetInfoCalcul());
			}

			// Captures the filter and checkbox state now, before the save step runs.
			MetierSolde.CalCulQueryMassif sqlsolde = Metier.GetCalCulQueryMassif(frontEndFilterComponent1, this.vCheckDejaSolde.Checked);
			Options = new object[] { lNDemarqueNPrix, sqlsolde };
			return true;
		}

		public override bool ActionEnregistrement(ProgressTraitment ProgressTraitment, object[] Options)
		{
			//preparation du metier
			List<MetierSolde.InfoCalcul> lNDemarqueNPrix = (List<MetierSolde.InfoCalcul>)Options[0];
			MetierSolde.CalCulQueryMassif sqlSolde = (MetierSolde.CalCulQueryMassif)Options[1];
			Metier.Sauvegarde(new ContexteFrontEnd(ProgressTraitment), sqlSolde, lNDemarqueNPrix);
			// The header number is read after Sauvegarde and passed back to _GetMetier.
			_GetMetier.SetNo(Metier.GetSoldeEnteteNo_SoldeEntete());
			return true;
		}

		public override bool ApresEnregistrement(object[] Options)
		{
			MessageBox.Show(FindForm(), LoadPack.Translate("Terminé"), "", MessageBoxButtons.OK, MessageBoxIcon.Information);
			return true;
		}

		/// <summary>
		/// Wired in the designer so that docking or resizing cannot change the fixed height.
		/// </summary>
		private void vPanel1_SizeChanged(object sender, EventArgs e)
		{
			SizeHeight();
		}

		/// <summary> 
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// components owns fileSoldeEntete and frontEndFilterComponent1, which were created
			// with it.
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
            this.components = new System.ComponentModel.Container();
            this.fileSoldeEntete = new LienSGBDM.UIs.FileSchema(this.components);
            this.filtersControl1 = new ExtractionWindow.FiltersControl();
            this.frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
            this.vCheckDejaSolde = new MelnoBex.VCheckBox();
            this.vChoixFiltre = new TemplateRecord.Block.VChoixBouton();
            this.vChoixSaisie = new TemplateRecord.Block.VChoixBouton();
            this.vPanel1 = new MelnoBex.VPanel();
            this.userPrixS6 = new GestionVte.Solde.UserPrixS();
            this.userPrixS5 = new GestionVte.Solde.UserPrixS();
            this.userPrixS4 = new GestionVte.Solde.UserPrixS();
            this.userPrixS3 = new GestionVte.Solde.UserPrixS();
            this.userPrixS2 = new GestionVte.Solde.UserPrixS();
            this.userPrixS1 = new GestionVte.Solde.UserPrixS();
            this.vPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // fileSoldeEntete
            // 
            this.fileSoldeEntete.Table = "soldeentete";
            // 
            // filtersControl1
            // 
            this.filtersControl1.BackColor = System.Drawing.SystemColors.Control;
            this.filtersControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.filtersControl1.ExtractComponent = this.frontEndFilterComponent1;
            this.filtersControl1.Location = new System.Drawing.Point(0, 198);
            this.filtersControl1.MinimumSize = new System.Drawing.Size(420, 240);
            this.filtersControl1.Name = "filtersControl1";
            this.filtersControl1.Size = new System.Drawing.Size(1069, 392);
            this.filtersControl1.TabIndex = 1;
            // 
            // frontEndFilterComponent1
            // 
            this.frontEndFilterComponent1.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.No;
            this.frontEndFilterComponent1.Name_OwnedFilter = "";
            this.frontEndFilterComponent1.No_OwnedFilter = "";
            this.frontEndFilterComponent1.XMLFilter = "";
            // 
            // vCheckDejaSolde
            // 
            this.vCheckDejaSolde.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.vCheckDejaSolde.ImageFromIconPack = null;
            this.vCheckDejaSolde.Location = new System.Drawing.Point(0, 590);
            this.vCheckDejaSolde.Name = "vCheckDejaSolde";
            this.vCheckDejaSolde.Size = new System.Drawing.Size(1069, 30);
            this.vCheckDejaSolde.TabIndex = 2;
            this.vCheckDejaSolde.Text = "Ne pas sélectionner les articles déjà soldés dans ce plan de solde";
            this.vCheckDejaSolde.UseVisualStyleBackColor = true;
            // 
            // vChoixFiltre
            // 
            this.vChoixFiltre.Dock = System.Windows.Forms.DockStyle.Top;
            this.vChoixFiltre.Font = new System.Drawing.Font("Arial Black", 8.25F);
            this.vChoixFiltre.IconSize = 32;
            this.vChoixFiltre.ImageFromIconPack = null;
            this.vChoixFiltre.Location = new System.Drawing.Point(0, 161);
            this.vChoixFiltre.MultiLineLabel = true;
            this.vChoixFiltre.Name = "vChoixFiltre";
            this.vChoixFiltre.Size = new System.Drawing.Size(1069, 37);
            this.vChoixFiltre.TabIndex = 3;
            this.vChoixFiltre.TabStop = false;
            this.vChoixFiltre.Text = "Selectionner les modèles à l\'aide des filtres";
            this.vChoixFiltre.TitreInfo = "Selectionner les modèles à l\'aide des filtres";
            this.vChoixFiltre.UseVisualStyleBackColor = true;
            // 
            // vChoixSaisie
            // 
            this.vChoixSaisie.Dock = System.Windows.Forms.DockStyle.Top;
            this.vChoixSaisie.Font = new System.Drawing.Font("Arial Black", 8.25F);
            this.vChoixSaisie.IconSize = 32;
            this.vChoixSaisie.ImageFromIconPack = null;
            this.vChoixSaisie.Location = new System.Drawing.Point(0, 0);
            this.vChoixSaisie.MultiLineLabel = true;
            this.vChoixSaisie.Name = "vChoixSaisie";
            this.vChoixSaisie.Size = new System.Drawing.Size(1069, 37);
            this.vChoixSaisie.TabIndex = 4;
            this.vChoixSaisie.TabStop = false;
            this.vChoixSaisie.Text = "Saisir la(es) démarque(s) à appliquer";
            this.vChoixSaisie.TitreInfo = "Saisir la(es) démarque(s) à appliquer";
            this.vChoixSaisie.UseVisualStyleBackColor = true;
            // 
            // vPanel1
            // 
            this.vPanel1.AutoScroll = true;
            this.vPanel1.Controls.Add(this.userPrixS6);
            this.vPanel1.Controls.Add(this.userPrixS5);
            this.vPanel1.Controls.Add(this.userPrixS4);
            this.vPanel1.Controls.Add(this.userPrixS3);
            this.vPanel1.Controls.Add(this.userPrixS2);
            this.vPanel1.Controls.Add(this.userPrixS1);
            this.vPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanel1.Location = new System.Drawing.Point(0, 37);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Padding = new System.Windows.Forms.Padding(3, 10, 3, 10);
            this.vPanel1.Size = new System.Drawing.Size(1069, 124);
            this.vPanel1.TabIndex = 0;
            this.vPanel1.SizeChanged += new System.EventHandler(this.vPanel1_SizeChanged);
            // 
            // userPrixS6
            // 
            this.userPrixS6.BackColor = System.Drawing.SystemColors.Control;
            this.userPrixS6.Dock = System.Windows.Forms.DockStyle.Left;
            this.userPrixS6.IsFixe = false;
            this.userPrixS6.IsUse = true;
            this.userPrixS6.Location = new System.Drawing.Point(633, 10);
            this.userPrixS6.MaximumSize = new System.Drawing.Size(126, 118);
            this.userPrixS6.MinimumSize = new System.Drawing.Size(126, 118);
            this.userPrixS6.Name = "userPrixS6";
            this.userPrixS6.Nom = "6éme démarque";
            this.userPrixS6.Size = new System.Drawing.Size(126, 118);
            this.userPrixS6.TabIndex = 5;
            this.userPrixS6.Valeur = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // userPrixS5
            // 
            this.userPrixS5.BackColor = System.Drawing.SystemColors.Control;
            this.userPrixS5.Dock = System.Windows.Forms.DockStyle.Left;
            this.userPrixS5.IsFixe = false;
            this.userPrixS5.IsUse = true;
            this.userPrixS5.Location = new System.Drawing.Point(507, 10);
            this.userPrixS5.MaximumSize = new System.Drawing.Size(126, 118);
            this.userPrixS5.MinimumSize = new System.Drawing.Size(126, 118);
            this.userPrixS5.Name = "userPrixS5";
            this.userPrixS5.Nom = "5éme démarque";
            this.userPrixS5.Size = new System.Drawing.Size(126, 118);
            this.userPrixS5.TabIndex = 4;
            this.userPrixS5.Valeur = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // userPrixS4
            // 
            this.userPrixS4.BackColor = System.Drawing.SystemColors.Control;
            this.userPrixS4.Dock = System.Windows.Forms.DockStyle.Left;
            this.userPrixS4.IsFixe = false;
            this.userPrixS4.IsUse = true;
            this.userPrixS4.Location = new System.Drawing.Point(381, 10);
            this.userPrixS4.MaximumSize = new System.Drawing.Size(126, 118);
            this.userPrixS4.MinimumSize = new System.Drawing.Size(126, 118);
            this.userPrixS4.Name = "userPrixS4";
            this.userPrixS4.Nom = "4éme démarque";
            this.userPrixS4.Size = new System.Drawing.Size(126, 118);
            this.userPrixS4.TabIndex = 3;
            this.userPrixS4.Valeur = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // userPrixS3
            // 
            this.userPrixS3.BackColor = System.Drawing.SystemColors.Control;
            this.userPrixS3.Dock = System.Windows.Forms.DockStyle.Left;
            this.userPrixS3.IsFixe = false;
            this.userPrixS3.IsUse = true;
            this.userPrixS3.Location = new System.Drawing.Point(255, 10);
            this.userPrixS3.MaximumSize = new System.Drawing.Size(126, 118);
            this.userPrixS3.MinimumSize = new System.Drawing.Size(126, 118);
            this.userPrixS3.Name = "userPrixS3";
            this.userPrixS3.Nom = "3éme démarque";
            this.userPrixS3.Size = new System.Drawing.Size(126, 118);
            this.userPrixS3.TabIndex = 2;
            this.userPrixS3.Valeur = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // userPrixS2
            // 
            this.userPrixS2.BackColor = System.Drawing.SystemColors.Control;
            this.userPrixS2.Dock = System.Windows.Forms.DockStyle.Left;
            this.userPrixS2.IsFixe = false;
            this.userPrixS2.IsUse = true;
            this.userPrixS2.Location = new System.Drawing.Point(129, 10);
            this.userPrixS2.MaximumSize = new System.Drawing.Size(126, 118);
            this.userPrixS2.MinimumSize = new System.Drawing.Size(126, 118);
            this.userPrixS2.Name = "userPrixS2";
            this.userPrixS2.Nom = "2éme démarque";
            this.userPrixS2.Size = new System.Drawing.Size(126, 118);
            this.userPrixS2.TabIndex = 1;
            this.userPrixS2.Valeur = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // userPrixS1
            // 
            this.userPrixS1.BackColor = System.Drawing.SystemColors.Control;
            this.userPrixS1.Dock = System.Windows.Forms.DockStyle.Left;
            this.userPrixS1.IsFixe = false;
            this.userPrixS1.IsUse = true;
            this.userPrixS1.Location = new System.Drawing.Point(3, 10);
            this.userPrixS1.MaximumSize = new System.Drawing.Size(126, 118);
            this.userPrixS1.MinimumSize = new System.Drawing.Size(126, 118);
            this.userPrixS1.Name = "userPrixS1";
            this.userPrixS1.Nom = "1ére démarque";
            this.userPrixS1.Size = new System.Drawing.Size(126, 118);
            this.userPrixS1.TabIndex = 0;
            this.userPrixS1.Valeur = new decimal(new int[] {
            0,
            0,
            0,
            0});
            // 
            // BSoldeEnMasse
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.filtersControl1);
            this.Controls.Add(this.vChoixFiltre);
            this.Controls.Add(this.vCheckDejaSolde);
            this.Controls.Add(this.vPanel1);
            this.Controls.Add(this.vChoixSaisie);
            this.Name = "BSoldeEnMasse";
            this.Size = new System.Drawing.Size(1069, 620);
            this.vPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

		}
		#endregion
	}
}
