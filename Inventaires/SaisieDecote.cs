/*
 * Collects a discount percentage and an article filter for one inventory, then applies that
 * discount to the matching inventory articles. Validation builds a SELECT over the inventory's
 * articles, appends the filter's SQL and hands both values to a Traitment with two progress steps.
 * Its procedure reads the rows into per-store lists, then sends "decote" update instructions to
 * the replicator in batches, one store per job. The form closes only when the run finishes without
 * error.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObnoTor;
using norteRo.Utilitaire.Inventaires;
using LienSGBDM;
using DesignProgress;
using LoadResources;
using RepClient;
using DalvaFen.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;

namespace Inventaires
{
	/// <summary>
	/// Description résumée de SaisieDecote.
	/// </summary>
	internal class SaisieDecote : ObnoTor.VForm
	{
		// Nb d'articles dans un job d'instruction
		internal const int NbArticlesOnInstructions = 50;

		private MelnoBex.VGroupBox vGroupBox2;
		private ExtractionWindow.FiltersControl filtersControl1;
		private ExtractionWindow.FrontEndFilterComponent frontEndFilterComponent1;
		private MelnoBex.Templates.VButtonTemplate vButtonTemplateCancel;
		private MelnoBex.Templates.VButtonTemplate vButtonTemplateValid;
		private MelnoBex.Templates.VExplainations vExplainations1;
		private MelnoBex.VLabel vLabel1;
		private MelnoBex.VNumericUpDown vNumericUpDown1;
		private MelnoBex.VSeparator vSeparator1;
		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Stays null with the parameterless constructor, yet validation and the procedure both
		/// read it, so the form must be built with an inventory.
		/// </summary>
		public readonly Inventaire Inventaire = null;

		public SaisieDecote()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
			// Declares the tables the filter may use; the validation query joins these same three
			// tables, so filter conditions on their columns stay valid.
			frontEndFilterComponent1.FilterQuery("FROM article, critmod, modele");
		}

		public SaisieDecote(Inventaire Inventaire) : this()
		{
			this.Inventaire = Inventaire;
		}

		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaisieDecote));
			this.vGroupBox2 = new MelnoBex.VGroupBox();
			this.filtersControl1 = new ExtractionWindow.FiltersControl();
			this.frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
			this.vButtonTemplateCancel = new MelnoBex.Templates.VButtonTemplate();
			this.vButtonTemplateValid = new MelnoBex.Templates.VButtonTemplate();
			this.vExplainations1 = new MelnoBex.Templates.VExplainations();
			this.vLabel1 = new MelnoBex.VLabel();
			this.vNumericUpDown1 = new MelnoBex.VNumericUpDown();
			this.vSeparator1 = new MelnoBex.VSeparator();
			this.vGroupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// vGroupBox2
			// 
			this.vGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox2.Controls.Add(this.filtersControl1);
			this.vGroupBox2.Location = new System.Drawing.Point(12, 114);
			this.vGroupBox2.Name = "vGroupBox2";
			this.vGroupBox2.Size = new System.Drawing.Size(523, 264);
			this.vGroupBox2.TabIndex = 4;
			this.vGroupBox2.TabStop = false;
			this.vGroupBox2.Text = "Filtre d'extraction pour l'attribution de la décôte";
			this.vToolTip.SetToolTip(this.vGroupBox2, "");
			// 
			// filtersControl1
			// 
			this.filtersControl1.BackColor = System.Drawing.SystemColors.Control;
			this.filtersControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.filtersControl1.ExtractComponent = this.frontEndFilterComponent1;
			this.filtersControl1.Location = new System.Drawing.Point(3, 16);
			this.filtersControl1.MinimumSize = new System.Drawing.Size(507, 205);
			this.filtersControl1.Name = "filtersControl1";
			this.filtersControl1.Size = new System.Drawing.Size(517, 245);
			this.filtersControl1.TabIndex = 0;
			this.vToolTip.SetToolTip(this.filtersControl1, "");
			// 
			// frontEndFilterComponent1
			// 
			this.frontEndFilterComponent1.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.No;
			this.frontEndFilterComponent1.Name_OwnedFilter = "";
			this.frontEndFilterComponent1.No_OwnedFilter = "";
			this.frontEndFilterComponent1.XMLFilter = "";
			// 
			// vButtonTemplateCancel
			// 
			this.vButtonTemplateCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonTemplateCancel.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
			this.vButtonTemplateCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButtonTemplateCancel.IconSize = 32;
			this.vButtonTemplateCancel.Image = null;
			this.vButtonTemplateCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplateCancel.ImageFromIconPack = "Annuler";
			this.vButtonTemplateCancel.Location = new System.Drawing.Point(460, 384);
			this.vButtonTemplateCancel.MultiLineLabel = true;
			this.vButtonTemplateCancel.Name = "vButtonTemplateCancel";
			this.vButtonTemplateCancel.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplateCancel.TabIndex = 6;
			this.vButtonTemplateCancel.Text = "&Annuler";
			this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "Annule la modification des données et revient aux valeurs précédentes");
			this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
			this.vButtonTemplateCancel.Click += new System.EventHandler(this.vButtonTemplateCancel_Click);
			// 
			// vButtonTemplateValid
			// 
			this.vButtonTemplateValid.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonTemplateValid.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
			this.vButtonTemplateValid.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.vButtonTemplateValid.IconSize = 32;
			this.vButtonTemplateValid.Image = null;
			this.vButtonTemplateValid.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplateValid.ImageFromIconPack = "Ok";
			this.vButtonTemplateValid.Location = new System.Drawing.Point(379, 384);
			this.vButtonTemplateValid.MultiLineLabel = true;
			this.vButtonTemplateValid.Name = "vButtonTemplateValid";
			this.vButtonTemplateValid.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplateValid.TabIndex = 5;
			this.vButtonTemplateValid.Text = "&Valider";
			this.vToolTip.SetToolTip(this.vButtonTemplateValid, "Valide les modifications et ferme la fenêtre");
			this.vButtonTemplateValid.UseVisualStyleBackColor = true;
			this.vButtonTemplateValid.Click += new System.EventHandler(this.vButtonTemplateValid_Click);
			// 
			// vExplainations1
			// 
			this.vExplainations1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
			this.vExplainations1.ColorFix = true;
			this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
			this.vExplainations1.Image = null;
			this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vExplainations1.Location = new System.Drawing.Point(12, 9);
			this.vExplainations1.Name = "vExplainations1";
			this.vExplainations1.Size = new System.Drawing.Size(520, 55);
			this.vExplainations1.TabIndex = 0;
			this.vExplainations1.Text = resources.GetString("vExplainations1.Text");
			this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vExplainations1, "");
			// 
			// vLabel1
			// 
			this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vLabel1.AutoSize = true;
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(216, 91);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(173, 13);
			this.vLabel1.TabIndex = 2;
			this.vLabel1.Text = "Pourcentage de décôte à affecter :";
			this.vToolTip.SetToolTip(this.vLabel1, "");
			// 
			// vNumericUpDown1
			// 
			this.vNumericUpDown1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vNumericUpDown1.BackColor = System.Drawing.SystemColors.Window;
			this.vNumericUpDown1.DecimalPlaces = 2;
			this.vNumericUpDown1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vNumericUpDown1.Increment = 0.01m;
			this.vNumericUpDown1.Location = new System.Drawing.Point(395, 87);
			this.vNumericUpDown1.Maximum = 100m;
			this.vNumericUpDown1.Minimum = 0m;
			this.vNumericUpDown1.Name = "vNumericUpDown1";
			this.vNumericUpDown1.SelectionLength = 0;
			this.vNumericUpDown1.SelectionStart = 0;
			this.vNumericUpDown1.Size = new System.Drawing.Size(140, 21);
			this.vNumericUpDown1.TabIndex = 3;
			this.vToolTip.SetToolTip(this.vNumericUpDown1, "");
			this.vNumericUpDown1.Value = 0m;
			this.vNumericUpDown1.ValueDouble = 0d;
			this.vNumericUpDown1.ValueInt = 0;
			// 
			// vSeparator1
			// 
			this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
			this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
			this.vSeparator1.InverseColor = true;
			this.vSeparator1.Location = new System.Drawing.Point(12, 67);
			this.vSeparator1.Name = "vSeparator1";
			this.vSeparator1.Size = new System.Drawing.Size(523, 11);
			this.vSeparator1.TabIndex = 1;
			this.vSeparator1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSeparator1, "");
			// 
			// SaisieDecote
			// 
			this.AcceptButton = this.vButtonTemplateValid;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.vButtonTemplateCancel;
			this.ClientSize = new System.Drawing.Size(547, 419);
			this.Controls.Add(this.vSeparator1);
			this.Controls.Add(this.vNumericUpDown1);
			this.Controls.Add(this.vLabel1);
			this.Controls.Add(this.vExplainations1);
			this.Controls.Add(this.vButtonTemplateValid);
			this.Controls.Add(this.vButtonTemplateCancel);
			this.Controls.Add(this.vGroupBox2);
			this.MinimumSize = new System.Drawing.Size(555, 453);
			this.Name = "SaisieDecote";
			this.Text = "Utilitaire d'affectation de la décôte";
			this.vToolTip.SetToolTip(this, "");
			this.vGroupBox2.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion

		/// <summary>
		/// Annulation
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void vButtonTemplateCancel_Click(object sender, System.EventArgs e)
		{
			// The button also carries DialogResult.Cancel, so a modal caller sees Cancel.
			Close();
		}

		/// <summary>
		/// Valide
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void vButtonTemplateValid_Click(object sender, System.EventArgs e)
		{
			// Column 0 is the inventory-article number and column 1 the store number, the order
			// selectArt_DatasTraitment relies on; single quotes in the inventory number are
			// doubled to keep the literal intact.
			string s = string.Format("SELECT ia.no_invarticle, art.no_magasin " +
				"FROM invarticle AS ia " +
				"LEFT JOIN article AS art ON (art.no_article = ia.no_article) " +
				"LEFT JOIN critmod AS c ON (c.no_critmod = art.no_critmod) " +
				"LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) " +
				"WHERE ia.no_invent = '{0}'",
				Convert.ToString((object)Inventaire.NoInvent).Replace("'", "''"));
			frontEndFilterComponent1.FilterQuery(s);
			// With an empty filter nothing is appended, so every article of the inventory is
			// selected.
			if (frontEndFilterComponent1.SQLFilter != "") s += " AND " + frontEndFilterComponent1.SQLFilter;

			Traitment traitment = new Traitment();
			traitment.Title = LoadPack.Translate("Application de la décôte");
			traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Identification des articles concernés"),
				LoadPack.Translate("Le programme passe en revue les articles pouvant convenir à vos critères de recherche"),
				false));
			traitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Mise à jour des décôtes"),
				LoadPack.Translate("Les décôtes de tous les articles trouvés sont mises à jour"),
				true));
			traitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(this.applyDecote_TraitmentComplete);
			traitment.TraitmentProc += new Traitment.TraitmentEventHandler(this.applyDecote_TraitmentProc);
			// The procedure reads the query and the raw percentage back as elements 0 and 1 of
			// ContextData.
			traitment.BeginExecute(this, s, vNumericUpDown1.Value);
		}

		/// <summary>
		/// Groups inventory-article numbers by store so each replication job targets one store;
		/// NbTotal sizes the second progress step.
		/// </summary>
		private class DecoteInfos
		{
			public Dictionary<string, List<string>> NoInvArticleByMags = new Dictionary<string, List<string>>(); // <No_Magasin, listOfNoInvArticle>
			public int NbTotal = 0;
		}

		#region Des procédés

		/// <summary>
		/// Applique la décôte donnée (en pourcentage) aux articles acquis par le filtre donné
		/// </summary>
		/// <param name="Source"></param>
		/// <param name="Stats"></param>
		private void applyDecote_TraitmentProc(Traitment Source, ProgressStats Stats)
		{
			string sqlSelect = (string)((object[])Source.ContextData)[0];
			// Turns the percentage into a fraction, e.g. 15.5 becomes 0.155.
			var decote = (decimal)((object[])Source.ContextData)[1] / 100m;

			// Étape 1
			Stats.ChangeToStep(0, 3);
			Stats.CurrentNbMade++;
			var reader = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, sqlSelect);
			reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(selectArt_DatasTraitment);
			reader.Execute(Source);
			// Filled by selectArt_DatasTraitment once the reader has consumed every row.
			var ret = (DecoteInfos)reader.ContextReturnData;

			// Étape 2
			Stats.ChangeToStep(1, ret.NbTotal);
			Instructions ins = new Instructions();
			foreach (var kvp in ret.NoInvArticleByMags) {
				foreach (string no_invarticle in kvp.Value) {
					ins.Add(new InstructionUpdate("InvArticle", new Field[] { new Field("decote", decote) }, no_invarticle));
					// Si le nombre de propriétés à mettre à jour excèdent le nombre spécifié, on envoi les instructions au réplicateur.
					if (ins.Count > NbArticlesOnInstructions) {
						Source.CancelCheck();
						// A batch is sent once it holds 51 instructions; for 120 articles in one
						// store this sends 51, then 51, and the closing block sends the last 18.
						var job = new RepJob(ins) {
							Priority = RepPriorities.RepSchedule, 
							No_Magasins = new[] {kvp.Key}, 
							JobType = (Inventaire.Private ? JobTypes.TempInventairePrivate : JobTypes.TempInventaire)
						};
						var resultat = SGBDM.SendToReplicateur(Source, job);
						if (resultat.AnswerCode != RepClient.RepMessaging.RepProtocol.OK) {
							// A non-OK answer throws and stops the remaining articles and stores.
							throw new RepException(resultat);
						}
						ins = new Instructions();
					}
					Stats.CurrentNbMade++;
				}
				// Sends what is left for this store before moving on, so no job mixes stores.
				if (ins.Count > 0) {
					var job = new RepJob(ins) {
						Priority = RepPriorities.RepSchedule, 
						No_Magasins = new[] {kvp.Key}, 
						JobType = (Inventaire.Private ? JobTypes.TempInventairePrivate : JobTypes.TempInventaire)
					};
					var resultat = SGBDM.SendToReplicateur(Source, job);
					if (resultat.AnswerCode != RepClient.RepMessaging.RepProtocol.OK) {
						throw new RepException(resultat);
					}
					// Starts the next store with an empty batch.
					ins = new Instructions();
				}
			}
		}

		private void selectArt_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			var decoteInfos = new DecoteInfos();
			while (SqlDataResult.DataReader.Read()) {
				// Checked on every row so a cancellation can interrupt a long read.
				Reader.CancelCheck();
				string no_mag = SqlDataResult.DataReader.GetString(1);
				List<string> lst_NoInvArticle;
				// A store seen for the first time gets a new list; later rows append to it.
				if (decoteInfos.NoInvArticleByMags.ContainsKey(no_mag)) {
					lst_NoInvArticle = decoteInfos.NoInvArticleByMags[no_mag];
				}
				else {
					lst_NoInvArticle = new List<string>();
					decoteInfos.NoInvArticleByMags.Add(no_mag, lst_NoInvArticle);
				}
				lst_NoInvArticle.Add(SqlDataResult.DataReader.GetString(0));
				// Counts every row, including repeated article numbers, since each one becomes an
				// instruction.
				decoteInfos.NbTotal++;
			}
			Reader.ContextReturnData = decoteInfos;
		}

		private void applyDecote_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			// On error the form stays open.
			if (Error == null) Close();
		}
		#endregion
	}
}
