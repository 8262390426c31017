/*
 * Lets the user choose filters, then runs a two-step background job that builds stock adjustments
 * for one inventory. On validation the Query template is formatted with the inventory date,
 * limited to rows of that inventory with a nonzero qsi - qsr gap and combined with the user's
 * filter. Each row read becomes one SaisieDirecteInfos with its own header, grouped by no_critmod
 * in a dictionary that the reader callback fills and the processing step reads back. Each group is
 * then saved in one SaisieInventaire.SaveAjustCrit call, and the form closes when the job ends.
 */
using System;
using System.Collections.Generic;
using ObnoTor;
using DesignProgress;
using ExtractionWindow;
using Filters;
using static Inventaires.ListeSaisieDirecte;
using LienSGBDM;
using LoadResources;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using MelnoBex;
using MelnoBex.Templates;

namespace Inventaires
{
	/// <summary>
	/// The vToolTip used in InitializeComponent is not declared here, so it comes from the VForm
	/// base.
	/// </summary>
	public class AjustementsAuto : ObnoTor.VForm
	{
		/// <summary>
		/// Placeholder {0} takes the reference date and {1} the quarantine flag; each tax joins the
		/// latest rate dated on or before {0}. Column order must match the indexes read in
		/// findCritmod_DatasTraitment.
		/// </summary>
		public const string Query = "SELECT a.no_critmod, ia.no_invarticle, a.no_article, a.no_libtaille, a.no_magasin, " +
			"l.ordre, a.pa, a.pva, ia.qsi - ia.qsr, COALESCE(tt1.taux,0), COALESCE(tt2.taux,0), mag.no_monnaies " +
			"FROM invarticle AS ia " +
			"LEFT JOIN article AS a ON (ia.no_article = a.no_article) " +
			"LEFT JOIN libtaille AS l ON (l.no_libtaille = a.no_libtaille) " +
			"LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) " +
			"LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) " +
			"LEFT JOIN magasin AS mag ON (mag.no_magasin = a.no_magasin) " +
			"LEFT JOIN taxe AS t1 ON(m.no_groupe_taxe = t1.no_groupe_taxe AND t1.no_pays = mag.no_pays AND t1.ordre = 1) " +
			"LEFT JOIN tauxtaxe AS tt1 ON(tt1.no_taxe = t1.no_taxe AND tt1.date IN " +
			"(SELECT MAX(tt.date) FROM tauxtaxe AS tt WHERE tt.date <= '{0}' AND tt.no_taxe = t1.no_taxe AND tt.quarantaine = '{1}')) " +
			"LEFT JOIN taxe AS t2 ON(m.no_groupe_taxe = t2.no_groupe_taxe AND t2.no_pays = mag.no_pays AND t2.ordre = 10) " +
			"LEFT JOIN tauxtaxe AS tt2 ON(tt2.no_taxe = t2.no_taxe AND tt2.date IN " +
			"(SELECT MAX(tt.date) FROM tauxtaxe AS tt WHERE tt.date <= '{0}' AND tt.no_taxe = t2.no_taxe AND tt.quarantaine = '{1}')) ";
		private MelnoBex.Templates.VButtonTemplate vButtonTemplateOK;
		private MelnoBex.Templates.VButtonTemplate vButtonTemplateCancel;
		private MelnoBex.Templates.VExplainations vExplainations1;
		/// <summary>
		/// Holds the query template and turns the choices made in filtersControl1, which is linked
		/// to it in InitializeComponent, into SQLFilter.
		/// </summary>
		private ExtractionWindow.FrontEndFilterComponent frontEndFilterComponent1;
		private ExtractionWindow.FiltersControl filtersControl1;
		private MelnoBex.VSeparator vSeparator1;
		private System.ComponentModel.IContainer components = null;
		/// <summary>
		/// Assigned by the caller after construction; it stays null until then.
		/// </summary>
		public norteRo.Utilitaire.Inventaires.Inventaire Inventaire = null;

		public AjustementsAuto()
		{
			// Must run first, because frontEndFilterComponent1 is only created inside
			// InitializeComponent.
			InitializeComponent();
			// The filter builder gets the query template; its SQLFilter is appended after the
			// WHERE clause built during processing.
			frontEndFilterComponent1.FilterQuery(Query);
		}

		/// <summary>
		/// Closes without running any processing; the button's DialogResult is also Cancel.
		/// </summary>
		private void vButtonTemplateCancel_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Inventaire must be set before validating, since the processing reads its Date and
		/// NoInvent.
		/// </summary>
		private void vButtonTemplateOK_Click(object sender, System.EventArgs e)
		{
			Traitment ajust = new Traitment();
			ajust.Title = LoadPack.Translate("Ajustement automatique");
			ajust.Stats.AddStep(new ProgressStep(LoadPack.Translate("Recherche des informations"),LoadPack.Translate("Le serveur de base de données est interrogé pour connaître les ajustements à effectuer..."),false));
			ajust.Stats.AddStep(new ProgressStep(LoadPack.Translate("Génération des ajustements"),LoadPack.Translate("En fonction des données collectées, les ajustements sont créés et validés..."),true));
			// Both handlers are attached before BeginExecute so that the work and the closing both
			// run.
			ajust.TraitmentProc += new Traitment.TraitmentEventHandler(ajust_TraitmentProc);
			ajust.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(ajust_TraitmentComplete);
			ajust.BeginExecute(this);
		}

		private void ajust_TraitmentComplete(DesignProgress.Traitment Source, System.Exception Error, ref bool ExceptionHandled)
		{
			// The form closes whatever Error holds.
			this.Close();
		}

		private void ajust_TraitmentProc(DesignProgress.Traitment Source, ProgressStats Stats)
		{
			Stats.ChangeToStep(0, 3);
			Stats.CurrentNbMade++;
			// Only rows of this inventory whose gap qsi - qsr is nonzero are read; quarantine is
			// fixed to 0.
			string sql = string.Format(Query, StringSQL.FormatSQLDate(Inventaire.Date), 0) + string.Format(" WHERE ia.no_invent = '{0}' AND (ia.qsi - ia.qsr) <> 0", Inventaire.NoInvent);
			// An empty filter keeps every row of the inventory.
			if (frontEndFilterComponent1.SQLFilter != "") sql += " AND (" + frontEndFilterComponent1.SQLFilter + ")";

			// Keyed by no_critmod; findCritmod_DatasTraitment fills it during Execute, and this
			// method reads it once Execute returns.
			Dictionary<string, List<SaisieDirecteInfos>> ajust_actions = new Dictionary<string, List<SaisieDirecteInfos>>();
			SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, sql);
			reader.ContextData = new Dictionary<string, SaisieDirecteEnteteInfos>();
			reader.ContextReturnData = ajust_actions;
			// Attached before Execute, so every batch of results goes through the grouping
			// callback.
			reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(findCritmod_DatasTraitment);
			reader.Execute();

			// Step 1 counts one unit per no_critmod group, because each group is saved in one
			// call.
			Stats.ChangeToStep(1, ajust_actions.Count);
			
			// With rows spread over three no_critmod values, step 1 has 3 units and SaveAjustCrit
			// runs three times, once per group.
			foreach(KeyValuePair<string, List<SaisieDirecteInfos>> motif_ajustement in ajust_actions)
			{
				// Cancellation is checked between groups, so groups saved before it stay saved.
				Source.CancelCheck();
				// The key is the no_critmod, and that group's rows are passed as an array.
				SaisieInventaire.SaveAjustCrit(Source, Inventaire, motif_ajustement.Key, motif_ajustement.Value.ToArray());
				Stats.CurrentNbMade++;
			}
		}

		/// <summary>
		/// Receives the query result through the reader and reads the shared dictionary from
		/// ContextReturnData.
		/// </summary>
		private void findCritmod_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			// Rows are grouped by no_critmod; a key gets its list on its first row.
			Dictionary<string, List<SaisieDirecteInfos>> ajust_actions = (Dictionary<string, List<SaisieDirecteInfos>>) Reader.ContextReturnData;
			while(SqlDataResult.DataReader.Read())
			{
				// Checking on every row lets cancellation stop a long read partway through.
				Reader.CancelCheck();
				// Indexes 0 to 11 follow the column order of Query's SELECT list.
				string no_critmod = SqlDataResult.DataReader.GetString(0);
				if (!ajust_actions.ContainsKey(no_critmod)) ajust_actions.Add(no_critmod, new List<SaisieDirecteInfos>());
				List<SaisieDirecteInfos> actions = ajust_actions[no_critmod];
				// The store is read once and copied into both the header and the row.
				string no_magasin = SqlDataResult.DataReader.GetString(4);
				// Each row gets its own header with its store, tax factors and currency.
				SaisieDirecteEnteteInfos oninventaireEntete = new SaisieDirecteEnteteInfos();
				oninventaireEntete.No_Magasin = no_magasin;
				// Stored rate plus one gives the factor, e.g. 0.2 becomes 1.2; a missing rate is
				// coalesced to 0 and gives 1.
				oninventaireEntete.Taxe1 = SqlDataResult.DataReader.GetDecimal(9)+1;
				oninventaireEntete.Taxe2 = SqlDataResult.DataReader.GetDecimal(10)+1;
				// The currency comes from the store joined through mag.
				oninventaireEntete.No_Monnaies = SqlDataResult.DataReader.GetString(11);
				SaisieDirecteInfos oninventaire = new SaisieDirecteInfos(oninventaireEntete);
				oninventaire.No_InvArticle = SqlDataResult.DataReader.GetString(1);
				oninventaire.No_Article = SqlDataResult.DataReader.GetString(2);
				oninventaire.No_LibTaille = SqlDataResult.DataReader.GetString(3);
				oninventaire.No_Magasin = no_magasin;
				// Comes from l.ordre, the size label's order.
				oninventaire.PositionGrilleTaille = SqlDataResult.DataReader.GetInt32(5);
				oninventaire.PA = SqlDataResult.DataReader.GetDecimal(6);
				oninventaire.PV = SqlDataResult.DataReader.GetDecimal(7);
				// QSA is the gap qsi - qsr, which must come back as an int.
				oninventaire.QSA = SqlDataResult.DataReader.GetInt32(8);
				// Only QSA carries the adjustment; QSOA is always 0 for rows built here.
				oninventaire.QSOA = 0;
				actions.Add(oninventaire);
			}
		}

		#region Code généré par le Concepteur Windows Form
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// Disposes the designer container only on an explicit dispose, then lets the base form
			// release its own resources.
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Inventaires.AjustementsAuto));
			this.vButtonTemplateOK = new MelnoBex.Templates.VButtonTemplate();
			this.vButtonTemplateCancel = new MelnoBex.Templates.VButtonTemplate();
			this.vExplainations1 = new MelnoBex.Templates.VExplainations();
			this.frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
			this.filtersControl1 = new ExtractionWindow.FiltersControl();
			this.vSeparator1 = new MelnoBex.VSeparator();
			this.SuspendLayout();
			// 
			// vButtonTemplateOK
			// 
			this.vButtonTemplateOK.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.vButtonTemplateOK.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
			this.vButtonTemplateOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.vButtonTemplateOK.IconSize = 32;
			this.vButtonTemplateOK.Image = null;
			this.vButtonTemplateOK.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplateOK.ImageFromIconPack = "Ok";
			this.vButtonTemplateOK.Location = new System.Drawing.Point(435, 337);
			this.vButtonTemplateOK.MultiLineLabel = true;
			this.vButtonTemplateOK.Name = "vButtonTemplateOK";
			this.vButtonTemplateOK.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplateOK.TabIndex = 0;
			this.vButtonTemplateOK.Text = "&Valider";
			this.vToolTip.SetToolTip(this.vButtonTemplateOK, "Valide les modifications et ferme la fenêtre");
			this.vButtonTemplateOK.UseVisualStyleBackColor = true;
			this.vButtonTemplateOK.Click += new System.EventHandler(this.vButtonTemplateOK_Click);
			// 
			// vButtonTemplateCancel
			// 
			this.vButtonTemplateCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
			this.vButtonTemplateCancel.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
			this.vButtonTemplateCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButtonTemplateCancel.IconSize = 32;
			this.vButtonTemplateCancel.Image = null;
			this.vButtonTemplateCancel.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonTemplateCancel.ImageFromIconPack = "Annuler";
			this.vButtonTemplateCancel.Location = new System.Drawing.Point(516, 337);
			this.vButtonTemplateCancel.MultiLineLabel = true;
			this.vButtonTemplateCancel.Name = "vButtonTemplateCancel";
			this.vButtonTemplateCancel.Size = new System.Drawing.Size(75, 23);
			this.vButtonTemplateCancel.TabIndex = 1;
			this.vButtonTemplateCancel.Text = "&Annuler";
			this.vToolTip.SetToolTip(this.vButtonTemplateCancel, "Annule la modification des données et revient aux valeurs précédentes");
			this.vButtonTemplateCancel.UseVisualStyleBackColor = true;
			this.vButtonTemplateCancel.Click += new System.EventHandler(this.vButtonTemplateCancel_Click);
			// 
			// vExplainations1
			// 
			this.vExplainations1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
            this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
			this.vExplainations1.Image = null;
			this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vExplainations1.Location = new System.Drawing.Point(12, 9);
			this.vExplainations1.Name = "vExplainations1";
			this.vExplainations1.Size = new System.Drawing.Size(579, 34);
			this.vExplainations1.TabIndex = 2;
			this.vExplainations1.Text = "Sélectionnez les modèles dont vous souhaitez ajuster automatiquement les quantité" +
				"s à l\'aide des filtres ci-dessous et validez votre choix.";
			this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vToolTip.SetToolTip(this.vExplainations1, "");
			// 
			// frontEndFilterComponent1
			// 
			this.frontEndFilterComponent1.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.No;
			this.frontEndFilterComponent1.Name_OwnedFilter = "";
			this.frontEndFilterComponent1.No_OwnedFilter = "";
			this.frontEndFilterComponent1.XMLFilter = "";
			// 
			// filtersControl1
			// 
			this.filtersControl1.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
            this.filtersControl1.BackColor = System.Drawing.SystemColors.Control;
			this.filtersControl1.ExtractComponent = this.frontEndFilterComponent1;
			this.filtersControl1.Location = new System.Drawing.Point(15, 46);
			this.filtersControl1.MinimumSize = new System.Drawing.Size(507, 205);
			this.filtersControl1.Name = "filtersControl1";
			this.filtersControl1.Size = new System.Drawing.Size(576, 269);
			this.filtersControl1.TabIndex = 3;
			this.vToolTip.SetToolTip(this.filtersControl1, "");
			// 
			// vSeparator1
			// 
			this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
			this.vSeparator1.Location = new System.Drawing.Point(12, 321);
			this.vSeparator1.Name = "vSeparator1";
			this.vSeparator1.Size = new System.Drawing.Size(579, 10);
			this.vSeparator1.TabIndex = 4;
			this.vSeparator1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSeparator1, "");
			// 
			// AjustementsAuto
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(603, 372);
			this.Controls.Add(this.vSeparator1);
			this.Controls.Add(this.filtersControl1);
			this.Controls.Add(this.vExplainations1);
			this.Controls.Add(this.vButtonTemplateCancel);
			this.Controls.Add(this.vButtonTemplateOK);
			this.MinimumSize = new System.Drawing.Size(610, 400);
			this.Name = "AjustementsAuto";
			this.Text = "Ajustements automatiques";
			this.vToolTip.SetToolTip(this, "");
			this.ResumeLayout(false);

		}
		#endregion
	}
}
