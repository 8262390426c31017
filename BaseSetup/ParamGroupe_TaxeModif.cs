/*
 * Edits one tax group in the groupe_taxe table for a single country code, which SetBrowseContext
 * must set first because every tax call passes it. CreationMetier or ModificationMetier builds the
 * business object. DataLoaded, PrepareData, CheckData and both checkbox handlers use that object,
 * so it must exist before any box changes. Ticking a box adds or takes back a tax of that type,
 * and unticking deletes it. PrepareData copies the label back and CheckData validates before
 * saving.
 */
using System;
using System.Linq.Expressions;
using RepMetier;
using RepGestionSQL;
using TemplateRecord;

using norroZo;
using DalvaFen;
using LoadResources;
using RepGestionBase.Replication;
using RepGestionBase;
using norteRo.Metier.BaseSetup;
using LienSGBDM;
using LienSGBDM.UIs;
using ObnoTor;

namespace BaseSetup
{
	public class ParamGroupe_TaxeModif : RecordMetier
	{

		private SchemaTextBox vTextBoxLibelle;
		private MelnoBex.VLabel vLabelLibelle;
		private Browse.BrowseColumnHeader browseColumnHeader1;
		private Browse.BrowseColumnHeader browseColumnHeader2;
		private AvTextBox.AvRechFile avRechFile1;
		private MelnoBex.VLabel vLabel1;
		private MelnoBex.VTabControl vTabControl1;
		private MelnoBex.VTabPage vTabPage1;
		private MelnoBex.VTabPage vTabPage2;
		private avTauxTaxe avTva;
		private avTauxTaxe avFederale;
		string _No_Pays = "";
		/// <summary>
		/// Shared by every override and both handlers; null until CreationMetier or
		/// ModificationMetier runs, so a box changed earlier would throw.
		/// </summary>
		MetierGroupeTaxe  _MetierGroupeTaxe = null;
		/// <summary>
		/// Entries returned by AddTaxe, kept so unticking deletes exactly that entry; null while
		/// the box has never been ticked, in which case unticking deletes nothing.
		/// </summary>
		MagicNumber _MagicTVA = null;
		MagicNumber _MagicFederale = null;

		#region Constructeur de l'objet

		public ParamGroupe_TaxeModif() : base() {
			InitializeComponent();

			avTva.vCheckBox1.Text = LoadPack.Translate("Utiliser la TVA");
			avFederale.vCheckBox1.Text = LoadPack.Translate("Utiliser la taxe fédérale");

			// Gérer les taxes en fonction des checkbox activées
			avTva.vCheckBox1.CheckedChanged += delegate(object sender, EventArgs e) {
				// Checking this box also runs this handler: a new record adds its VAT at that moment,
				// a loaded one takes back the group's own (AddTaxe); the business object must
				// already exist by then.
				if (avTva.vCheckBox1.Checked) {
					// Ajouter la taxe.
					_MagicTVA = _MetierGroupeTaxe.AddTaxe(_No_Pays, TypeTaxe.TVA);
					avTva.AddList(_MagicTVA, _MetierGroupeTaxe);
				} else {
					// Supprimer la taxe.
					if (_MagicTVA != null)
						_MetierGroupeTaxe.DeleteTaxe(_MagicTVA);
				}
			};
			// Unticking the box deletes the tax ticking it added or took back.
			avFederale.vCheckBox1.CheckedChanged += delegate(object sender, EventArgs e) {
				if (avFederale.vCheckBox1.Checked) {
					// Ajouter la taxe.
					_MagicFederale = _MetierGroupeTaxe.AddTaxe(_No_Pays, TypeTaxe.TVA_NF);
					// Same flow as the VAT tab, but for the TVA_NF tax type.
					avFederale.AddList(_MagicFederale, _MetierGroupeTaxe);

				} else {
					// Supprimer la taxe.
					if (_MagicFederale != null)
						_MetierGroupeTaxe.DeleteTaxe(_MagicFederale);
				}
			};
		}

		#endregion

		#region Surcharges

		protected override String GetSQLTableName() {
			return "groupe_taxe";
		}

		protected override string GetTitleOnCreate() {
			return LoadPack.Translate("Création d'un groupe de taxe");
		}

		protected override string GetTitleOnUpdate() {
			return LoadPack.Translate("Modification d'un groupe de taxe");
		}

		public override void SetBrowseContext(object Data) {
			// Data is cast directly, so a non-string context throws InvalidCastException and null
			// leaves the country null.
			_No_Pays = (string)Data;
		}

		protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment) {
			// The record reference is turned into a string key, and the country narrows which
			// group is loaded.
			_MetierGroupeTaxe = MetierGroupeTaxe.LoadFromGroupeTaxe(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference), _No_Pays);
			return _MetierGroupeTaxe;
		}

		protected override CMetier CreationMetier() {
			_MetierGroupeTaxe = new MetierGroupeTaxe();
			return _MetierGroupeTaxe;
		}

		protected override void OnOpeningCreation() {
			base.OnOpeningCreation();
			avRechFile1.Choix = _No_Pays;
			// Setting Checked to true fires the VAT handler, so a new group starts with a VAT
			// entry for the country.
			avTva.vCheckBox1.Checked = true;
		}

		protected override void PrepareData() {
			base.PrepareData();
			_MetierGroupeTaxe.SetGroupeTaxeLibelle(vTextBoxLibelle.Text);
		}

		protected override void DataLoaded(object LoadedData) {
			vTextBoxLibelle.Text = _MetierGroupeTaxe.GetGroupeTaxeLibelle();
			// The country picker is locked on an existing record and only shows the loaded
			// country.
			avRechFile1.Enabled = false;
			avRechFile1.Choix = _No_Pays;
			// Only taxes that are not in quarantine tick their box, and ticking a box takes the tax
			// back through the CheckedChanged handler.
			foreach (MetierGroupeTaxe.Taxe Item in _MetierGroupeTaxe.GetTaxes(_No_Pays)) {
				if (Item.Quarantaine == TypeQuarantaine.DeQuarantaine && Item.TypeTaxe == DalvaFen.TypeTaxe.TVA)
					avTva.vCheckBox1.Checked = true;
				if (Item.Quarantaine == TypeQuarantaine.DeQuarantaine && Item.TypeTaxe == DalvaFen.TypeTaxe.TVA_NF)
					avFederale.vCheckBox1.Checked = true;
			}
		}

		protected override bool  CheckData() {
			return  _MetierGroupeTaxe.CheckData(new EventHandler<RepMetier.CMetier.CheckDataEventArgs>(delegate(object sender, CMetier.CheckDataEventArgs e)  {
				switch (e.Erreur) {
					case 1:
						// Error code 1 from the business check marks the label box; other codes
						// get no marker here.
						new VCtrlHotSpot(vTextBoxLibelle, 150994945);
						break;
				}
			}));
		
		}

		#endregion

		#region Code généré par le Concepteur de Windows Form
		private void InitializeComponent()
		{
			this.vTextBoxLibelle = new LienSGBDM.UIs.SchemaTextBox();
			this.vLabelLibelle = new MelnoBex.VLabel();
			this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
			this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
			this.avRechFile1 = new AvTextBox.AvRechFile();
			this.vLabel1 = new MelnoBex.VLabel();
			this.vTabControl1 = new MelnoBex.VTabControl();
			this.vTabPage1 = new MelnoBex.VTabPage();
			this.avTva = new avTauxTaxe();
			this.vTabPage2 = new MelnoBex.VTabPage();
			this.avFederale = new avTauxTaxe();
			this.vTabControl1.SuspendLayout();
			this.vTabPage1.SuspendLayout();
			this.vTabPage2.SuspendLayout();
			this.SuspendLayout();
			// 
			// vTextBoxLibelle
			// 
			this.vTextBoxLibelle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vTextBoxLibelle.Champs = "libelle";
			this.vTextBoxLibelle.FileSchema = this.TableSchema;
			this.vTextBoxLibelle.ForceColor = false;
			this.vTextBoxLibelle.Location = new System.Drawing.Point(66, 0);
			this.vTextBoxLibelle.Name = "vTextBoxLibelle";
			this.vTextBoxLibelle.Size = new System.Drawing.Size(250, 20);
			this.vTextBoxLibelle.TabIndex = 1;
			this.vToolTip.SetToolTip(this.vTextBoxLibelle, "Désignation du groupe taxe");
			// 
			// vLabelLibelle
			// 
			this.vLabelLibelle.AutoSize = true;
			this.vLabelLibelle.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelLibelle.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelLibelle.Location = new System.Drawing.Point(-3, 3);
			this.vLabelLibelle.Name = "vLabelLibelle";
			this.vLabelLibelle.Size = new System.Drawing.Size(37, 13);
			this.vLabelLibelle.TabIndex = 0;
			this.vLabelLibelle.Text = "&Libellé";
			this.vLabelLibelle.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
			// 
			// browseColumnHeader1
			// 
			this.browseColumnHeader1.AutoTrie = false;
			this.browseColumnHeader1.ChampSQL = "t.libelle, gp.date_validite, t.no_tax,t.Quarantaine";
			this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader1.IconPackImg = null;
			this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader1.Width = 200;
			// 
			// browseColumnHeader2
			// 
			this.browseColumnHeader2.AutoTrie = false;
			this.browseColumnHeader2.ChampSQL = "gp.taux";
			this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
			this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.browseColumnHeader2.FormatChamp = Listes.ColumnCasing.Numeric;
			this.browseColumnHeader2.IconPackImg = null;
			this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.browseColumnHeader2.Width = 120;
			// 
			// avRechFile1
			// 
			this.avRechFile1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.avRechFile1.BackColor = System.Drawing.SystemColors.Control;
			this.avRechFile1.FormSize = new System.Drawing.Size(0, 0);
			this.avRechFile1.IgnoreRef = "";
			this.avRechFile1.Location = new System.Drawing.Point(66, 26);
			this.avRechFile1.Name = "avRechFile1";
			this.avRechFile1.PreActiveRechereche = false;
			this.avRechFile1.Size = new System.Drawing.Size(250, 21);
			this.avRechFile1.TabIndex = 3;
		    this.avRechFile1.TableToUse = AvTextBox.AvRechFile.table.Pays;
			this.avRechFile1.Titre = "";
			// 
			// vLabel1
			// 
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.Location = new System.Drawing.Point(-3, 26);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(51, 21);
			this.vLabel1.TabIndex = 2;
			this.vLabel1.Text = "Pays";
			this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// vTabControl1
			// 
			this.vTabControl1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vTabControl1.Controls.Add(this.vTabPage1);
			this.vTabControl1.Controls.Add(this.vTabPage2);
			this.vTabControl1.Location = new System.Drawing.Point(0, 53);
			this.vTabControl1.Name = "vTabControl1";
			this.vTabControl1.SelectedIndex = 0;
			this.vTabControl1.Size = new System.Drawing.Size(316, 313);
			this.vTabControl1.TabIndex = 4;
			// 
			// vTabPage1
			// 
			this.vTabPage1.Controls.Add(this.avTva);
			this.vTabPage1.Location = new System.Drawing.Point(4, 22);
			this.vTabPage1.Name = "vTabPage1";
			this.vTabPage1.Size = new System.Drawing.Size(308, 287);
			this.vTabPage1.TabIndex = 0;
			this.vTabPage1.Text = "TVA";
			// 
			// avTva
			// 
			this.avTva.BackColor = System.Drawing.SystemColors.Control;
			this.avTva.Dock = System.Windows.Forms.DockStyle.Fill;
			this.avTva.Location = new System.Drawing.Point(0, 0);
			this.avTva.Name = "avTva";
			this.avTva.Size = new System.Drawing.Size(308, 287);
			this.avTva.TabIndex = 0;
			// 
			// vTabPage2
			// 
			this.vTabPage2.Controls.Add(this.avFederale);
			this.vTabPage2.Location = new System.Drawing.Point(4, 22);
			this.vTabPage2.Name = "vTabPage2";
			this.vTabPage2.Size = new System.Drawing.Size(308, 287);
			this.vTabPage2.TabIndex = 1;
			this.vTabPage2.Text = "Taxe fédérale";
			// 
			// avFederale
			// 
			this.avFederale.BackColor = System.Drawing.SystemColors.Control;
			this.avFederale.Dock = System.Windows.Forms.DockStyle.Fill;
			this.avFederale.Location = new System.Drawing.Point(0, 0);
			this.avFederale.Name = "avFederale";
			this.avFederale.Size = new System.Drawing.Size(308, 287);
			this.avFederale.TabIndex = 0;
			// 
			// ParamGroupe_TaxeModif
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Controls.Add(this.vTextBoxLibelle);
			this.Controls.Add(this.vTabControl1);
			this.Controls.Add(this.vLabelLibelle);
			this.Controls.Add(this.vLabel1);
			this.Controls.Add(this.avRechFile1);
			this.Name = "ParamGroupe_TaxeModif";
			this.Size = new System.Drawing.Size(316, 366);
			this.vTabControl1.ResumeLayout(false);
			this.vTabPage1.ResumeLayout(false);
			this.vTabPage2.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion

	}
}
