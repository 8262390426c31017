using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using ObnoTor;
using AvTextBox;
using LienSGBDM;
using LienSGBDM.UIs;
using Listes;
using Objectif.Object;
using MelnoBex;
using MelnoBex.Templates;
using AvControl;
namespace Objectif
{
	public partial class SaisieObjectifs
	{
		#region Code généré par le Concepteur de formulaires Windows
		
		/// <summary>
		/// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SaisieObjectifs));
            this.vFermer = new MelnoBex.Templates.VButtonTemplate();
            this.vOk = new MelnoBex.Templates.VButtonTemplate();
            this.vSeparator1 = new MelnoBex.VSeparator();
            this.vSeparator2 = new MelnoBex.VSeparator();
            this.avMagasin = new AvTextBox.AvMagasin();
            this.vLabel1 = new MelnoBex.VLabel();
            this.avDate = new ObnoTor.AvDate();
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.vPlusMois = new MelnoBex.VButton();
            this.vMoinsMois = new MelnoBex.VButton();
            this.vPanel1 = new MelnoBex.VPanel();
            this.bSamedi = new Listes.BStyle();
            this.bSeparateur = new Listes.BStyle();
            this.vRetractGroup21 = new MelnoBex.VRetractGroup2();
            this.vTabControl1 = new MelnoBex.VTabControl();
            this.vTabReport = new MelnoBex.VTabPage();
            this.vApRepoter = new MelnoBex.Templates.VButtonTemplate();
            this.vGroupBoxNmoins1 = new MelnoBex.VGroupBox();
            this.vLabel3 = new MelnoBex.VLabel();
            this.vRObjectif = new MelnoBex.VRadioButton();
            this.vRCa = new MelnoBex.VRadioButton();
            this.vNmoins1 = new MelnoBex.VNumericUpDown();
            this.vGroupBox1 = new MelnoBex.VGroupBox();
            this.avDateObjCopieMag = new ObnoTor.AvDate();
            this.vLabel5 = new MelnoBex.VLabel();
            this.vLabel4 = new MelnoBex.VLabel();
            this.avRechFileObjCopie = new AvTextBox.AvRechFile();
            this.vRSelection = new MelnoBex.VRadioButton();
            this.vRAnnee_1 = new MelnoBex.VRadioButton();
            this.vTabSJour = new MelnoBex.VTabPage();
            this.vApSJour = new MelnoBex.Templates.VButtonTemplate();
            this.vGroupBox2 = new MelnoBex.VGroupBox();
            this.vSaisieJObjectif = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.fileobjectif = new LienSGBDM.UIs.FileSchema(this.components);
            this.vLabel6 = new MelnoBex.VLabel();
            this.avSelectDays1 = new AvTextBox.AvSelectDays();
            this.vTabMagasin = new MelnoBex.VTabPage();
            this.vDupliquation = new MelnoBex.Templates.VButtonTemplate();
            this.avMultiMag1 = new AvControl.AvMultiMag();
            this.vTabVendeur = new MelnoBex.VTabPage();
            this.vButtonDVendeur = new MelnoBex.Templates.VButtonTemplate();
            this.avMultiVd1 = new AvControl.AvMultiVendeurs();
            this.vTabDispatchMags = new MelnoBex.VTabPage();
            this.vVentilObjPerc = new MelnoBex.VNumericUpDown();
            this.vLabel14 = new MelnoBex.VLabel();
            this.vLabel15 = new MelnoBex.VLabel();
            this.vButtonVentilObj = new MelnoBex.Templates.VButtonTemplate();
            this.avMultiVendeurs1 = new AvControl.AvMultiVendeurs();
            this.vLabel16 = new MelnoBex.VLabel();
            this.vSplitContainer1 = new MelnoBex.VSplitContainer();
            this.vTabControlObjectif = new MelnoBex.VTabControl();
            this.vTabObjectif = new MelnoBex.VTabPage();
            this.vCheckMJ = new MelnoBex.VCheckBox();
            this.vCheckRelatif = new MelnoBex.VCheckBox();
            this.vCheckCn = new MelnoBex.VCheckBox();
            this.vCheckC = new MelnoBex.VCheckBox();
            this.vCheckOn = new MelnoBex.VCheckBox();
            this.vTrie = new MelnoBex.AvComboBoxEnum();
            this.vCheckO = new MelnoBex.VCheckBox();
            this.listeObjectif1 = new Objectif.Object.NewListeObjectif();
            this.bJour = new Listes.BColumnHeader();
            this.bObjectif = new Listes.BColumnHeader();
            this.bRealiser = new Listes.BColumnHeader();
            this.bVariation = new Listes.BColumnHeader();
            this.bJour2 = new Listes.BColumnHeader();
            this.bOjectifAnn_1 = new Listes.BColumnHeader();
            this.bRaliserAnn_1 = new Listes.BColumnHeader();
            this.bVariationAnn_1 = new Listes.BColumnHeader();
            this.bVariationAAnn_1 = new Listes.BColumnHeader();
            this.bJourC = new Listes.BColumnHeader();
            this.bObjectifC = new Listes.BColumnHeader();
            this.bRealiserC = new Listes.BColumnHeader();
            this.bVariationC = new Listes.BColumnHeader();
            this.bJour2C = new Listes.BColumnHeader();
            this.bOjectifAnn_1C = new Listes.BColumnHeader();
            this.bRaliserAnn_1C = new Listes.BColumnHeader();
            this.bVariationAnn_1C = new Listes.BColumnHeader();
            this.bVariationAAnn_1C = new Listes.BColumnHeader();
            this.vTabGrapheMois = new MelnoBex.VTabPage();
            this.statistiqueMois = new GraphStat.Statistique();
            this.vTabGrapheAnnee = new MelnoBex.VTabPage();
            this.statistiqueAnnee = new GraphStat.Statistique();
            this.vTagLabel = new MelnoBex.VLabel();
            this.avVendeur = new AvTextBox.AvVendeur();
            this.vCheckTout = new MelnoBex.VCheckBox();
            this.vPanel1.SuspendLayout();
            this.vRetractGroup21.vPanelContainer.SuspendLayout();
            this.vRetractGroup21.SuspendLayout();
            this.vTabControl1.SuspendLayout();
            this.vTabReport.SuspendLayout();
            this.vGroupBoxNmoins1.SuspendLayout();
            this.vGroupBox1.SuspendLayout();
            this.vTabSJour.SuspendLayout();
            this.vGroupBox2.SuspendLayout();
            this.vTabMagasin.SuspendLayout();
            this.vTabVendeur.SuspendLayout();
            this.vTabDispatchMags.SuspendLayout();
            this.vSplitContainer1.Panel1.SuspendLayout();
            this.vSplitContainer1.Panel2.SuspendLayout();
            this.vSplitContainer1.SuspendLayout();
            this.vTabControlObjectif.SuspendLayout();
            this.vTabObjectif.SuspendLayout();
            this.vTabGrapheMois.SuspendLayout();
            this.vTabGrapheAnnee.SuspendLayout();
            this.SuspendLayout();
            // 
            // vFermer
            // 
            this.vFermer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vFermer.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
            this.vFermer.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vFermer.IconSize = 32;
            this.vFermer.Image = null;
            this.vFermer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vFermer.ImageFromIconPack = "Fermer";
            this.vFermer.Location = new System.Drawing.Point(713, 418);
            this.vFermer.MultiLineLabel = true;
            this.vFermer.Name = "vFermer";
            this.vFermer.Size = new System.Drawing.Size(75, 23);
            this.vFermer.TabIndex = 8;
            this.vFermer.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vFermer, "Ferme la fenêtre");
            this.vFermer.UseVisualStyleBackColor = true;
            this.vFermer.Click += new System.EventHandler(this.vFermer_Click);
            // 
            // vOk
            // 
            this.vOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vOk.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
            this.vOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.vOk.IconSize = 32;
            this.vOk.Image = null;
            this.vOk.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vOk.ImageFromIconPack = "Ok";
            this.vOk.Location = new System.Drawing.Point(632, 418);
            this.vOk.MultiLineLabel = true;
            this.vOk.Name = "vOk";
            this.vOk.Size = new System.Drawing.Size(75, 23);
            this.vOk.TabIndex = 7;
            this.vOk.Text = "&Valider";
            this.vToolTip.SetToolTip(this.vOk, "Valide les modifications et ferme la fenêtre");
            this.vOk.UseVisualStyleBackColor = true;
            this.vOk.Click += new System.EventHandler(this.vOk_Click);
            // 
            // vSeparator1
            // 
            this.vSeparator1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator1.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator1.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator1.InverseColor = true;
            this.vSeparator1.Location = new System.Drawing.Point(12, 0);
            this.vSeparator1.Name = "vSeparator1";
            this.vSeparator1.Size = new System.Drawing.Size(776, 10);
            this.vSeparator1.TabIndex = 1;
            this.vSeparator1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vSeparator2
            // 
            this.vSeparator2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSeparator2.BackColor = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorEnd = System.Drawing.SystemColors.Control;
            this.vSeparator2.ColorStart = System.Drawing.SystemColors.Control;
            this.vSeparator2.InverseColor = true;
            this.vSeparator2.Location = new System.Drawing.Point(12, 410);
            this.vSeparator2.Name = "vSeparator2";
            this.vSeparator2.Size = new System.Drawing.Size(776, 2);
            this.vSeparator2.TabIndex = 3;
            this.vSeparator2.TabStop = false;
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // avMagasin
            // 
            this.avMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.avMagasin.HideCheckBox = true;
            this.avMagasin.Intitule = "&Magasin";
            this.avMagasin.Location = new System.Drawing.Point(70, 12);
            this.avMagasin.LongueurIntitule = 0;
            this.avMagasin.MinimumSize = new System.Drawing.Size(174, 0);
            this.avMagasin.Name = "avMagasin";
            this.avMagasin.Size = new System.Drawing.Size(240, 21);
            this.avMagasin.TabIndex = 0;
            this.avMagasin.TMagasin = AvTextBox.AvMagasin.TypeAvMagasin.AvecDesactive;
            this.vToolTip.SetToolTip(this.avMagasin, "Sélectionner le magasin ou cocher la case pour prndre en compte l\'intégralité des " +
                    "magasins");
            this.avMagasin.DataChanged += new System.EventHandler(this.avMagasin_DataChanged);
            // 
            // vLabel1
            // 
            this.vLabel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(14, -1);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(83, 21);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Pério&de";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // avDate
            // 
            this.avDate.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.avDate.BackColor = System.Drawing.SystemColors.Control;
            this.avDate.DateMin = null;
            this.avDate.FormatDate = "MMMM yyyy";
            this.avDate.Location = new System.Drawing.Point(103, 0);
            this.avDate.MoisAnnee = true;
            this.avDate.Name = "avDate";
            this.avDate.Size = new System.Drawing.Size(145, 21);
            this.avDate.TabIndex = 1;
            this.vToolTip.SetToolTip(this.avDate, "Période à prendre en compte");
            this.avDate.DataChanged += new System.EventHandler(this.avDate_DataChanged);
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ImageIndex = 1;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Width = 65;
            // 
            // vPlusMois
            // 
            this.vPlusMois.IconSize = 32;
            this.vPlusMois.ImageFromIconPack = "sqlpc_slow";
            this.vPlusMois.Location = new System.Drawing.Point(252, 0);
            this.vPlusMois.MultiLineLabel = true;
            this.vPlusMois.Name = "vPlusMois";
            this.vPlusMois.Size = new System.Drawing.Size(21, 21);
            this.vPlusMois.TabIndex = 2;
            this.vPlusMois.TabStop = false;
            this.vToolTip.SetToolTip(this.vPlusMois, "");
            this.vPlusMois.UseVisualStyleBackColor = true;
            this.vPlusMois.Click += new System.EventHandler(this.vPlusMois_Click);
            // 
            // vMoinsMois
            // 
            this.vMoinsMois.IconSize = 32;
            this.vMoinsMois.ImageFromIconPack = "sqlpc_fast";
            this.vMoinsMois.Location = new System.Drawing.Point(274, 0);
            this.vMoinsMois.MultiLineLabel = true;
            this.vMoinsMois.Name = "vMoinsMois";
            this.vMoinsMois.Size = new System.Drawing.Size(21, 21);
            this.vMoinsMois.TabIndex = 3;
            this.vMoinsMois.TabStop = false;
            this.vToolTip.SetToolTip(this.vMoinsMois, "");
            this.vMoinsMois.UseVisualStyleBackColor = true;
            this.vMoinsMois.Click += new System.EventHandler(this.vMoinsMois_Click);
            // 
            // vPanel1
            // 
            this.vPanel1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel1.Controls.Add(this.vLabel1);
            this.vPanel1.Controls.Add(this.vPlusMois);
            this.vPanel1.Controls.Add(this.vMoinsMois);
            this.vPanel1.Controls.Add(this.avDate);
            this.vPanel1.Location = new System.Drawing.Point(494, 12);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(294, 20);
            this.vPanel1.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vPanel1, "");
            // 
            // bSamedi
            // 
            this.bSamedi.BackColor = System.Drawing.Color.White;
            // 
            // bSamedi.Bordure
            // 
            this.bSamedi.Bordure = System.Windows.Forms.AnchorStyles.Right;
            this.bSamedi.CadreColor = System.Drawing.Color.DimGray;
            this.bSamedi.EcritureStyleDefaut = false;
            this.bSamedi.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSamedi.ForeColor = System.Drawing.Color.Red;
            this.bSamedi.IconPackImg = null;
            this.bSamedi.IconSize = 32;
            // 
            // bSamedi.SelectBackColor
            // 
            this.bSamedi.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bSamedi.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSamedi.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bSeparateur
            // 
            this.bSeparateur.BackColor = System.Drawing.Color.White;
            // 
            // bSeparateur.Bordure
            // 
            this.bSeparateur.Bordure = System.Windows.Forms.AnchorStyles.Right;
            this.bSeparateur.CadreColor = System.Drawing.Color.DimGray;
            this.bSeparateur.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSeparateur.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bSeparateur.IconPackImg = null;
            this.bSeparateur.IconSize = 32;
            // 
            // bSeparateur.SelectBackColor
            // 
            this.bSeparateur.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bSeparateur.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bSeparateur.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // vRetractGroup21
            // 
            this.vRetractGroup21.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.vRetractGroup21.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vRetractGroup21.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.Location = new System.Drawing.Point(12, 0);
            this.vRetractGroup21.MinimumSize = new System.Drawing.Size(1, 1);
            this.vRetractGroup21.Name = "vRetractGroup21";
            this.vRetractGroup21.Size = new System.Drawing.Size(778, 173);
            this.vRetractGroup21.TabIndex = 0;
            this.vRetractGroup21.Title = "Aide à la saisie";
            this.vToolTip.SetToolTip(this.vRetractGroup21, "");
            this.vRetractGroup21.UseLeftMargin = false;
            // 
            // _vRetractGroup.vPanelContainer
            // 
            this.vRetractGroup21.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.vTabControl1);
            this.vRetractGroup21.vPanelContainer.Location = new System.Drawing.Point(0, 21);
            this.vRetractGroup21.vPanelContainer.Name = "_vPanelContainer";
            this.vRetractGroup21.vPanelContainer.Size = new System.Drawing.Size(778, 152);
            this.vRetractGroup21.vPanelContainer.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vRetractGroup21.vPanelContainer, "");
            this.vRetractGroup21.Expanded += new System.EventHandler(this.vRetractGroup21_Expanded);
            this.vRetractGroup21.Collapsed += new System.EventHandler(this.vRetractGroup21_Collapsed);
            // 
            // vTabControl1
            // 
            this.vTabControl1.Controls.Add(this.vTabReport);
            this.vTabControl1.Controls.Add(this.vTabSJour);
            this.vTabControl1.Controls.Add(this.vTabMagasin);
            this.vTabControl1.Controls.Add(this.vTabVendeur);
            this.vTabControl1.Controls.Add(this.vTabDispatchMags);
            this.vTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vTabControl1.Location = new System.Drawing.Point(0, 0);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(778, 152);
            this.vTabControl1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vTabControl1, "");
            // 
            // vTabReport
            // 
            this.vTabReport.Controls.Add(this.vApRepoter);
            this.vTabReport.Controls.Add(this.vGroupBoxNmoins1);
            this.vTabReport.Controls.Add(this.vGroupBox1);
            this.vTabReport.Location = new System.Drawing.Point(4, 22);
            this.vTabReport.Name = "vTabReport";
            this.vTabReport.Size = new System.Drawing.Size(770, 126);
            this.vTabReport.TabIndex = 0;
            this.vTabReport.Text = "Reporter";
            this.vToolTip.SetToolTip(this.vTabReport, "");
            // 
            // vApRepoter
            // 
            this.vApRepoter.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vApRepoter.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
            this.vApRepoter.IconSize = 32;
            this.vApRepoter.Image = null;
            this.vApRepoter.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vApRepoter.ImageFromIconPack = "Appliquer";
            this.vApRepoter.Location = new System.Drawing.Point(695, 103);
            this.vApRepoter.MultiLineLabel = true;
            this.vApRepoter.Name = "vApRepoter";
            this.vApRepoter.Size = new System.Drawing.Size(75, 23);
            this.vApRepoter.TabIndex = 2;
            this.vApRepoter.Text = "Appli&quer";
            this.vToolTip.SetToolTip(this.vApRepoter, "Applique toutes les modifications sans fermer la fenêtre");
            this.vApRepoter.UseVisualStyleBackColor = true;
            this.vApRepoter.Click += new System.EventHandler(this.vApRepoter_Click);
            // 
            // vGroupBoxNmoins1
            // 
            this.vGroupBoxNmoins1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxNmoins1.Controls.Add(this.vLabel3);
            this.vGroupBoxNmoins1.Controls.Add(this.vRObjectif);
            this.vGroupBoxNmoins1.Controls.Add(this.vRCa);
            this.vGroupBoxNmoins1.Controls.Add(this.vNmoins1);
            this.vGroupBoxNmoins1.Location = new System.Drawing.Point(3, 3);
            this.vGroupBoxNmoins1.Name = "vGroupBoxNmoins1";
            this.vGroupBoxNmoins1.Size = new System.Drawing.Size(219, 95);
            this.vGroupBoxNmoins1.TabIndex = 0;
            this.vGroupBoxNmoins1.TabStop = false;
            this.vGroupBoxNmoins1.Text = "Reporter X %";
            this.vToolTip.SetToolTip(this.vGroupBoxNmoins1, "");
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(10, 69);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(96, 21);
            this.vLabel3.TabIndex = 2;
            this.vLabel3.Text = "X %";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel3, "");
            // 
            // vRObjectif
            // 
            this.vRObjectif.AutoSize = true;
            this.vRObjectif.BackColor = System.Drawing.SystemColors.Control;
            this.vRObjectif.Checked = true;
            this.vRObjectif.Location = new System.Drawing.Point(10, 19);
            this.vRObjectif.Name = "vRObjectif";
            this.vRObjectif.Size = new System.Drawing.Size(125, 17);
            this.vRObjectif.TabIndex = 0;
            this.vRObjectif.TabStop = true;
            this.vRObjectif.Text = "de l\'objectif thé&orique";
            this.vToolTip.SetToolTip(this.vRObjectif, "Choisit le report d\'après l\'objectif théorique de N-1");
            this.vRObjectif.UseVisualStyleBackColor = false;
            // 
            // vRCa
            // 
            this.vRCa.AutoSize = true;
            this.vRCa.BackColor = System.Drawing.SystemColors.Control;
            this.vRCa.Location = new System.Drawing.Point(10, 42);
            this.vRCa.Name = "vRCa";
            this.vRCa.Size = new System.Drawing.Size(87, 17);
            this.vRCa.TabIndex = 1;
            this.vRCa.Text = "du CA &réalisé";
            this.vToolTip.SetToolTip(this.vRCa, "Choisit le report d\'après le CA réalisé de N-1");
            this.vRCa.UseVisualStyleBackColor = false;
            // 
            // vNmoins1
            // 
            this.vNmoins1.BackColor = System.Drawing.SystemColors.Window;
            this.vNmoins1.DecimalPlaces = 2;
            this.vNmoins1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNmoins1.Location = new System.Drawing.Point(117, 69);
            this.vNmoins1.Maximum = new decimal(new int[] {
            100000,
            0,
            0,
            0});
            this.vNmoins1.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vNmoins1.Name = "vNmoins1";
            this.vNmoins1.Size = new System.Drawing.Size(96, 20);
            this.vNmoins1.TabIndex = 3;
            this.vToolTip.SetToolTip(this.vNmoins1, "Pourcentage à appliquer sur l\'objectif ou CA de N-1");
            this.vNmoins1.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.avDateObjCopieMag);
            this.vGroupBox1.Controls.Add(this.vLabel5);
            this.vGroupBox1.Controls.Add(this.vLabel4);
            this.vGroupBox1.Controls.Add(this.avRechFileObjCopie);
            this.vGroupBox1.Controls.Add(this.vRSelection);
            this.vGroupBox1.Controls.Add(this.vRAnnee_1);
            this.vGroupBox1.Location = new System.Drawing.Point(228, 3);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(534, 95);
            this.vGroupBox1.TabIndex = 1;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "De ";
            this.vToolTip.SetToolTip(this.vGroupBox1, "");
            // 
            // avDateObjCopieMag
            // 
            this.avDateObjCopieMag.BackColor = System.Drawing.SystemColors.Control;
            this.avDateObjCopieMag.DateMin = null;
            this.avDateObjCopieMag.Enabled = false;
            this.avDateObjCopieMag.FormatDate = "MMMM yyyy";
            this.avDateObjCopieMag.Location = new System.Drawing.Point(211, 68);
            this.avDateObjCopieMag.MoisAnnee = true;
            this.avDateObjCopieMag.Name = "avDateObjCopieMag";
            this.avDateObjCopieMag.Size = new System.Drawing.Size(181, 21);
            this.avDateObjCopieMag.TabIndex = 5;
            this.vToolTip.SetToolTip(this.avDateObjCopieMag, "Choisit la période à prendre en compte pour la recopie");
            // 
            // vLabel5
            // 
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(122, 42);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(79, 21);
            this.vLabel5.TabIndex = 2;
            this.vLabel5.Text = "&Magasin";
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel5, "");
            // 
            // vLabel4
            // 
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(122, 68);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(82, 21);
            this.vLabel4.TabIndex = 4;
            this.vLabel4.Text = "Pour la périod&e";
            this.vLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel4, "");
            // 
            // avRechFileObjCopie
            // 
            this.avRechFileObjCopie.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFileObjCopie.Enabled = false;
            this.avRechFileObjCopie.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFileObjCopie.IgnoreRef = "";
            this.avRechFileObjCopie.Location = new System.Drawing.Point(211, 42);
            this.avRechFileObjCopie.Name = "avRechFileObjCopie";
            this.avRechFileObjCopie.PreActiveRechereche = false;
            this.avRechFileObjCopie.Size = new System.Drawing.Size(181, 21);
            this.avRechFileObjCopie.TableToUse = AvTextBox.AvRechFile.table.Magasin;
            this.avRechFileObjCopie.TabIndex = 3;
            this.avRechFileObjCopie.Titre = "";
            this.vToolTip.SetToolTip(this.avRechFileObjCopie, "Choisit le magasin");
            // 
            // vRSelection
            // 
            this.vRSelection.AutoSize = true;
            this.vRSelection.BackColor = System.Drawing.SystemColors.Control;
            this.vRSelection.Location = new System.Drawing.Point(15, 42);
            this.vRSelection.Name = "vRSelection";
            this.vRSelection.Size = new System.Drawing.Size(82, 17);
            this.vRSelection.TabIndex = 1;
            this.vRSelection.Text = "&La sélection";
            this.vToolTip.SetToolTip(this.vRSelection, "");
            this.vRSelection.UseVisualStyleBackColor = true;
            this.vRSelection.CheckedChanged += new System.EventHandler(this.vRSelection_CheckedChanged);
            // 
            // vRAnnee_1
            // 
            this.vRAnnee_1.AutoSize = true;
            this.vRAnnee_1.BackColor = System.Drawing.SystemColors.Control;
            this.vRAnnee_1.Checked = true;
            this.vRAnnee_1.Location = new System.Drawing.Point(15, 19);
            this.vRAnnee_1.Name = "vRAnnee_1";
            this.vRAnnee_1.Size = new System.Drawing.Size(75, 17);
            this.vRAnnee_1.TabIndex = 0;
            this.vRAnnee_1.TabStop = true;
            this.vRAnnee_1.Text = "L\'&année -1";
            this.vToolTip.SetToolTip(this.vRAnnee_1, "");
            this.vRAnnee_1.UseVisualStyleBackColor = true;
            // 
            // vTabSJour
            // 
            this.vTabSJour.Controls.Add(this.vApSJour);
            this.vTabSJour.Controls.Add(this.vGroupBox2);
            this.vTabSJour.Controls.Add(this.avSelectDays1);
            this.vTabSJour.Location = new System.Drawing.Point(4, 22);
            this.vTabSJour.Name = "vTabSJour";
            this.vTabSJour.Size = new System.Drawing.Size(770, 126);
            this.vTabSJour.TabIndex = 1;
            this.vTabSJour.Text = "Saisie journées";
            this.vToolTip.SetToolTip(this.vTabSJour, "");
            // 
            // vApSJour
            // 
            this.vApSJour.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vApSJour.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
            this.vApSJour.IconSize = 32;
            this.vApSJour.Image = null;
            this.vApSJour.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vApSJour.ImageFromIconPack = "Appliquer";
            this.vApSJour.Location = new System.Drawing.Point(695, 103);
            this.vApSJour.MultiLineLabel = true;
            this.vApSJour.Name = "vApSJour";
            this.vApSJour.Size = new System.Drawing.Size(75, 23);
            this.vApSJour.TabIndex = 2;
            this.vApSJour.Text = "Appli&quer";
            this.vToolTip.SetToolTip(this.vApSJour, "Applique toutes les modifications sans fermer la fenêtre");
            this.vApSJour.UseVisualStyleBackColor = true;
            this.vApSJour.Click += new System.EventHandler(this.vApSJour_Click);
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox2.Controls.Add(this.vSaisieJObjectif);
            this.vGroupBox2.Controls.Add(this.vLabel6);
            this.vGroupBox2.Location = new System.Drawing.Point(3, 6);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(272, 91);
            this.vGroupBox2.TabIndex = 0;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Objectif pour  les journées";
            this.vToolTip.SetToolTip(this.vGroupBox2, "");
            // 
            // vSaisieJObjectif
            // 
            this.vSaisieJObjectif.BackColor = System.Drawing.SystemColors.Window;
            this.vSaisieJObjectif.Champs = "ca_prev";
            this.vSaisieJObjectif.FileSchema = this.fileobjectif;
            this.vSaisieJObjectif.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vSaisieJObjectif.Location = new System.Drawing.Point(170, 34);
            this.vSaisieJObjectif.Name = "vSaisieJObjectif";
            this.vSaisieJObjectif.Size = new System.Drawing.Size(96, 20);
            this.vSaisieJObjectif.TabIndex = 9;
            this.vToolTip.SetToolTip(this.vSaisieJObjectif, "");
            // 
            // fileobjectif
            // 
            this.fileobjectif.Table = "objectif";
            // 
            // vLabel6
            // 
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel6.Location = new System.Drawing.Point(6, 34);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(96, 20);
            this.vLabel6.TabIndex = 0;
            this.vLabel6.Text = "L\'&objectif de ";
            this.vLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel6, "");
            // 
            // avSelectDays1
            // 
            this.avSelectDays1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.avSelectDays1.BackColor = System.Drawing.SystemColors.Control;
            this.avSelectDays1.DaysList = ",0,1,2,3,4,5,6,";
            this.avSelectDays1.Libelle = "Reporter l\'objectif sur les jours...";
            this.avSelectDays1.Location = new System.Drawing.Point(281, 6);
            this.avSelectDays1.Name = "avSelectDays1";
            this.avSelectDays1.Size = new System.Drawing.Size(486, 91);
            this.avSelectDays1.TabIndex = 1;
            this.avSelectDays1.TitreGroupBox = "Reporter l\'objectif sur les jours...";
            this.vToolTip.SetToolTip(this.avSelectDays1, "");
            // 
            // vTabMagasin
            // 
            this.vTabMagasin.Controls.Add(this.vDupliquation);
            this.vTabMagasin.Controls.Add(this.avMultiMag1);
            this.vTabMagasin.Location = new System.Drawing.Point(4, 22);
            this.vTabMagasin.Name = "vTabMagasin";
            this.vTabMagasin.Size = new System.Drawing.Size(770, 126);
            this.vTabMagasin.TabIndex = 2;
            this.vTabMagasin.Text = "Dupliquer la saisie en cours";
            this.vToolTip.SetToolTip(this.vTabMagasin, "");
            // 
            // vDupliquation
            // 
            this.vDupliquation.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vDupliquation.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
            this.vDupliquation.IconSize = 32;
            this.vDupliquation.Image = null;
            this.vDupliquation.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vDupliquation.ImageFromIconPack = "Appliquer";
            this.vDupliquation.Location = new System.Drawing.Point(695, 103);
            this.vDupliquation.MultiLineLabel = true;
            this.vDupliquation.Name = "vDupliquation";
            this.vDupliquation.Size = new System.Drawing.Size(75, 23);
            this.vDupliquation.TabIndex = 3;
            this.vDupliquation.Text = "Appli&quer";
            this.vToolTip.SetToolTip(this.vDupliquation, "Applique toutes les modifications sans fermer la fenêtre");
            this.vDupliquation.UseVisualStyleBackColor = true;
            this.vDupliquation.Click += new System.EventHandler(this.vDupliquation_Click);
            // 
            // avMultiMag1
            // 
            this.avMultiMag1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avMultiMag1.BackColor = System.Drawing.SystemColors.Control;
            this.avMultiMag1.Location = new System.Drawing.Point(-1, 0);
            this.avMultiMag1.Name = "avMultiMag1";
            this.avMultiMag1.Size = new System.Drawing.Size(771, 97);
            this.avMultiMag1.TabIndex = 9;
            this.vToolTip.SetToolTip(this.avMultiMag1, "");
            // 
            // vTabVendeur
            // 
            this.vTabVendeur.Controls.Add(this.vButtonDVendeur);
            this.vTabVendeur.Controls.Add(this.avMultiVd1);
            this.vTabVendeur.Location = new System.Drawing.Point(4, 22);
            this.vTabVendeur.Name = "vTabVendeur";
            this.vTabVendeur.Size = new System.Drawing.Size(770, 126);
            this.vTabVendeur.TabIndex = 4;
            this.vTabVendeur.Text = "Dupliquer la saisie en cours";
            this.vToolTip.SetToolTip(this.vTabVendeur, "");
            // 
            // vButtonDVendeur
            // 
            this.vButtonDVendeur.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonDVendeur.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
            this.vButtonDVendeur.IconSize = 32;
            this.vButtonDVendeur.Image = null;
            this.vButtonDVendeur.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonDVendeur.ImageFromIconPack = "Appliquer";
            this.vButtonDVendeur.Location = new System.Drawing.Point(692, 103);
            this.vButtonDVendeur.MultiLineLabel = true;
            this.vButtonDVendeur.Name = "vButtonDVendeur";
            this.vButtonDVendeur.Size = new System.Drawing.Size(75, 23);
            this.vButtonDVendeur.TabIndex = 10;
            this.vButtonDVendeur.Text = "Appli&quer";
            this.vToolTip.SetToolTip(this.vButtonDVendeur, "Applique toutes les modifications sans fermer la fenêtre");
            this.vButtonDVendeur.UseVisualStyleBackColor = true;
            this.vButtonDVendeur.Click += new System.EventHandler(this.vButtonDVendeur_Click);
            // 
            // avMultiVd1
            // 
            this.avMultiVd1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avMultiVd1.BackColor = System.Drawing.SystemColors.Control;
            this.avMultiVd1.Location = new System.Drawing.Point(4, 0);
            this.avMultiVd1.Name = "avMultiVd1";
            this.avMultiVd1.OnlyWithMagasin = false;
            this.avMultiVd1.Size = new System.Drawing.Size(763, 97);
            this.avMultiVd1.TabIndex = 11;
            this.vToolTip.SetToolTip(this.avMultiVd1, "");
            // 
            // vTabDispatchMags
            // 
            this.vTabDispatchMags.Controls.Add(this.vVentilObjPerc);
            this.vTabDispatchMags.Controls.Add(this.vLabel14);
            this.vTabDispatchMags.Controls.Add(this.vLabel15);
            this.vTabDispatchMags.Controls.Add(this.vButtonVentilObj);
            this.vTabDispatchMags.Controls.Add(this.avMultiVendeurs1);
            this.vTabDispatchMags.Controls.Add(this.vLabel16);
            this.vTabDispatchMags.Location = new System.Drawing.Point(4, 22);
            this.vTabDispatchMags.Name = "vTabDispatchMags";
            this.vTabDispatchMags.Size = new System.Drawing.Size(770, 126);
            this.vTabDispatchMags.TabIndex = 3;
            this.vTabDispatchMags.Text = "Ventilation de l\'obj. magasin";
            this.vToolTip.SetToolTip(this.vTabDispatchMags, "");
            // 
            // vVentilObjPerc
            // 
            this.vVentilObjPerc.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vVentilObjPerc.BackColor = System.Drawing.SystemColors.Window;
            this.vVentilObjPerc.DecimalPlaces = 2;
            this.vVentilObjPerc.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vVentilObjPerc.Location = new System.Drawing.Point(692, 53);
            this.vVentilObjPerc.Name = "vVentilObjPerc";
            this.vVentilObjPerc.Size = new System.Drawing.Size(54, 21);
            this.vVentilObjPerc.TabIndex = 20;
            this.vToolTip.SetToolTip(this.vVentilObjPerc, "");
            this.vVentilObjPerc.Value = new decimal(new int[] {
            100,
            0,
            0,
            0});
            // 
            // vLabel14
            // 
            this.vLabel14.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel14.AutoSize = true;
            this.vLabel14.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel14.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel14.Location = new System.Drawing.Point(692, 78);
            this.vLabel14.Name = "vLabel14";
            this.vLabel14.Size = new System.Drawing.Size(69, 13);
            this.vLabel14.TabIndex = 19;
            this.vLabel14.Text = "des objectifs.";
            this.vToolTip.SetToolTip(this.vLabel14, "");
            // 
            // vLabel15
            // 
            this.vLabel15.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel15.AutoSize = true;
            this.vLabel15.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel15.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel15.Location = new System.Drawing.Point(692, 35);
            this.vLabel15.Name = "vLabel15";
            this.vLabel15.Size = new System.Drawing.Size(48, 13);
            this.vLabel15.TabIndex = 18;
            this.vLabel15.Text = "Ventiler :";
            this.vToolTip.SetToolTip(this.vLabel15, "");
            // 
            // vButtonVentilObj
            // 
            this.vButtonVentilObj.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonVentilObj.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
            this.vButtonVentilObj.IconSize = 32;
            this.vButtonVentilObj.Image = null;
            this.vButtonVentilObj.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonVentilObj.ImageFromIconPack = "Appliquer";
            this.vButtonVentilObj.Location = new System.Drawing.Point(692, 101);
            this.vButtonVentilObj.MultiLineLabel = true;
            this.vButtonVentilObj.Name = "vButtonVentilObj";
            this.vButtonVentilObj.Size = new System.Drawing.Size(75, 23);
            this.vButtonVentilObj.TabIndex = 17;
            this.vButtonVentilObj.Text = "Appli&quer";
            this.vToolTip.SetToolTip(this.vButtonVentilObj, "Applique toutes les modifications sans fermer la fenêtre");
            this.vButtonVentilObj.UseVisualStyleBackColor = true;
            this.vButtonVentilObj.Click += new System.EventHandler(this.vButtonVentilObj_Click);
            // 
            // avMultiVendeurs1
            // 
            this.avMultiVendeurs1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avMultiVendeurs1.BackColor = System.Drawing.SystemColors.Control;
            this.avMultiVendeurs1.Location = new System.Drawing.Point(2, 35);
            this.avMultiVendeurs1.Name = "avMultiVendeurs1";
            this.avMultiVendeurs1.OnlyWithMagasin = true;
            this.avMultiVendeurs1.Size = new System.Drawing.Size(684, 89);
            this.avMultiVendeurs1.TabIndex = 16;
            this.vToolTip.SetToolTip(this.avMultiVendeurs1, "");
            // 
            // vLabel16
            // 
            this.vLabel16.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabel16.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel16.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel16.Location = new System.Drawing.Point(-1, 3);
            this.vLabel16.Name = "vLabel16";
            this.vLabel16.Size = new System.Drawing.Size(768, 29);
            this.vLabel16.TabIndex = 15;
            this.vLabel16.Text = resources.GetString("vLabel16.Text");
            this.vLabel16.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vToolTip.SetToolTip(this.vLabel16, "");
            // 
            // vSplitContainer1
            // 
            this.vSplitContainer1.Action = false;
            this.vSplitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
            this.vSplitContainer1.IsSplitterFixed = true;
            this.vSplitContainer1.Location = new System.Drawing.Point(0, 39);
            this.vSplitContainer1.Name = "vSplitContainer1";
            this.vSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // vSplitContainer1.Panel1
            // 
            this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel1.Controls.Add(this.vRetractGroup21);
            this.vToolTip.SetToolTip(this.vSplitContainer1.Panel1, "");
            // 
            // vSplitContainer1.Panel2
            // 
            this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel2.Controls.Add(this.vTabControlObjectif);
            this.vSplitContainer1.Panel2.Controls.Add(this.vSeparator1);
            this.vToolTip.SetToolTip(this.vSplitContainer1.Panel2, "");
            this.vSplitContainer1.Size = new System.Drawing.Size(802, 365);
            this.vSplitContainer1.SplitterDistance = 175;
            this.vSplitContainer1.TabIndex = 2;
            this.vSplitContainer1.TabStop = false;
            this.vToolTip.SetToolTip(this.vSplitContainer1, "");
            // 
            // vTabControlObjectif
            // 
            this.vTabControlObjectif.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabControlObjectif.Controls.Add(this.vTabObjectif);
            this.vTabControlObjectif.Controls.Add(this.vTabGrapheMois);
            this.vTabControlObjectif.Controls.Add(this.vTabGrapheAnnee);
            this.vTabControlObjectif.Location = new System.Drawing.Point(12, 16);
            this.vTabControlObjectif.Name = "vTabControlObjectif";
            this.vTabControlObjectif.SelectedIndex = 0;
            this.vTabControlObjectif.Size = new System.Drawing.Size(778, 167);
            this.vTabControlObjectif.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vTabControlObjectif, "");
            this.vTabControlObjectif.SelectedIndexChanged += new System.EventHandler(this.vTabControlObjectif_SelectedIndexChanged);
            // 
            // vTabObjectif
            // 
            this.vTabObjectif.Controls.Add(this.vCheckMJ);
            this.vTabObjectif.Controls.Add(this.vCheckRelatif);
            this.vTabObjectif.Controls.Add(this.vCheckCn);
            this.vTabObjectif.Controls.Add(this.vCheckC);
            this.vTabObjectif.Controls.Add(this.vCheckOn);
            this.vTabObjectif.Controls.Add(this.vTrie);
            this.vTabObjectif.Controls.Add(this.vCheckO);
            this.vTabObjectif.Controls.Add(this.listeObjectif1);
            this.vTabObjectif.Location = new System.Drawing.Point(4, 22);
            this.vTabObjectif.Name = "vTabObjectif";
            this.vTabObjectif.Size = new System.Drawing.Size(770, 141);
            this.vTabObjectif.TabIndex = 0;
            this.vTabObjectif.Text = "Objectifs";
            this.vToolTip.SetToolTip(this.vTabObjectif, "");
            // 
            // vCheckMJ
            // 
            this.vCheckMJ.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckMJ.ImageFromIconPack = null;
            this.vCheckMJ.Location = new System.Drawing.Point(572, 3);
            this.vCheckMJ.Name = "vCheckMJ";
            this.vCheckMJ.Size = new System.Drawing.Size(100, 17);
            this.vCheckMJ.TabIndex = 7;
            this.vCheckMJ.Text = "Même jour";
            this.vToolTip.SetToolTip(this.vCheckMJ, "Compare sur le même jour de la semaine les objectifs en cours et les objectifs de" +
                    " l\'année précédente");
            this.vCheckMJ.UseVisualStyleBackColor = true;
            this.vCheckMJ.CheckedChanged += new System.EventHandler(this.vCheckMJ_CheckedChanged);
            // 
            // vCheckRelatif
            // 
            this.vCheckRelatif.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckRelatif.ImageFromIconPack = null;
            this.vCheckRelatif.Location = new System.Drawing.Point(466, 3);
            this.vCheckRelatif.Name = "vCheckRelatif";
            this.vCheckRelatif.Size = new System.Drawing.Size(100, 17);
            this.vCheckRelatif.TabIndex = 6;
            this.vCheckRelatif.Text = "Relatif";
            this.vToolTip.SetToolTip(this.vCheckRelatif, "La variation est relative au lieu d\'être absolue");
            this.vCheckRelatif.UseVisualStyleBackColor = true;
            this.vCheckRelatif.CheckedChanged += new System.EventHandler(this.vCheckRelatif_CheckedChanged);
            // 
            // vCheckCn
            // 
            this.vCheckCn.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckCn.ImageFromIconPack = null;
            this.vCheckCn.Location = new System.Drawing.Point(328, 3);
            this.vCheckCn.Name = "vCheckCn";
            this.vCheckCn.Size = new System.Drawing.Size(132, 17);
            this.vCheckCn.TabIndex = 4;
            this.vCheckCn.Text = "Objectifs cumulés N-1";
            this.vToolTip.SetToolTip(this.vCheckCn, "Affiche les données sur les objectifs cumulés de l\'année précédente");
            this.vCheckCn.UseVisualStyleBackColor = true;
            this.vCheckCn.CheckedChanged += new System.EventHandler(this.vCheckCn_CheckedChanged);
            // 
            // vCheckC
            // 
            this.vCheckC.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckC.ImageFromIconPack = null;
            this.vCheckC.Location = new System.Drawing.Point(212, 3);
            this.vCheckC.Name = "vCheckC";
            this.vCheckC.Size = new System.Drawing.Size(110, 17);
            this.vCheckC.TabIndex = 3;
            this.vCheckC.Text = "Objectifs cumulés";
            this.vToolTip.SetToolTip(this.vCheckC, "Affiche les données sur les objectifs cumulés en cours");
            this.vCheckC.UseVisualStyleBackColor = true;
            this.vCheckC.CheckedChanged += new System.EventHandler(this.vCheckC_CheckedChanged);
            // 
            // vCheckOn
            // 
            this.vCheckOn.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckOn.ImageFromIconPack = null;
            this.vCheckOn.Location = new System.Drawing.Point(106, 3);
            this.vCheckOn.Name = "vCheckOn";
            this.vCheckOn.Size = new System.Drawing.Size(100, 17);
            this.vCheckOn.TabIndex = 2;
            this.vCheckOn.Text = "Objectifs N-1";
            this.vToolTip.SetToolTip(this.vCheckOn, "Affiche les données sur les objectifs de l\'année précédente");
            this.vCheckOn.UseVisualStyleBackColor = true;
            this.vCheckOn.CheckedChanged += new System.EventHandler(this.vCheckOn_CheckedChanged);
            // 
            // vTrie
            // 
            this.vTrie.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTrie.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vTrie.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vTrie.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vTrie.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vTrie.DropDownWidth = 357;
            this.vTrie.Enumeration = "Objectif.TrieRapide";
            this.vTrie.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vTrie.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vTrie.FormattingEnabled = true;
            this.vTrie.Location = new System.Drawing.Point(0, 26);
            this.vTrie.Name = "vTrie";
            this.vTrie.Size = new System.Drawing.Size(767, 21);
            this.vTrie.TabIndex = 5;
            this.vToolTip.SetToolTip(this.vTrie, "Tri rapide des colonnes de la liste si dessous");
            this.vTrie.DataChanged += new System.EventHandler(this.vTrie_DataChanged);
            // 
            // vCheckO
            // 
            this.vCheckO.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckO.ImageFromIconPack = null;
            this.vCheckO.Location = new System.Drawing.Point(0, 3);
            this.vCheckO.Name = "vCheckO";
            this.vCheckO.Size = new System.Drawing.Size(100, 17);
            this.vCheckO.TabIndex = 1;
            this.vCheckO.Text = "Objectifs";
            this.vToolTip.SetToolTip(this.vCheckO, "Affiche les données sur les objectifs en cours");
            this.vCheckO.UseVisualStyleBackColor = true;
            this.vCheckO.CheckedChanged += new System.EventHandler(this.vCheckO_CheckedChanged);
            // 
            // listeObjectif1
            // 
            this.listeObjectif1.ActiveLecture = false;
            this.listeObjectif1.AllowDrop = true;
            this.listeObjectif1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listeObjectif1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.listeObjectif1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.listeObjectif1.BCreer = null;
            this.listeObjectif1.BModifier = null;
            this.listeObjectif1.BSelect = null;
            this.listeObjectif1.BSupprimer = null;
            this.listeObjectif1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.listeObjectif1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.listeObjectif1.ColorGrille = System.Drawing.Color.LightGray;
            this.listeObjectif1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.listeObjectif1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.listeObjectif1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.listeObjectif1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.listeObjectif1.ColumnMove = false;
            this.listeObjectif1.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bJour,
            this.bObjectif,
            this.bRealiser,
            this.bVariation,
            this.bJour2,
            this.bOjectifAnn_1,
            this.bRaliserAnn_1,
            this.bVariationAnn_1,
            this.bVariationAAnn_1,
            this.bJourC,
            this.bObjectifC,
            this.bRealiserC,
            this.bVariationC,
            this.bJour2C,
            this.bOjectifAnn_1C,
            this.bRaliserAnn_1C,
            this.bVariationAnn_1C,
            this.bVariationAAnn_1C});
            this.listeObjectif1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.listeObjectif1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.listeObjectif1.LigneTotal = true;
            this.listeObjectif1.Location = new System.Drawing.Point(0, 53);
            this.listeObjectif1.Name = "listeObjectif1";
            this.listeObjectif1.SaisieBox = true;
            this.listeObjectif1.SelectNiveauTree = 0;
            this.listeObjectif1.Size = new System.Drawing.Size(770, 88);
            this.listeObjectif1.StyleCase.AddRange(new Listes.BStyle[] {
            this.bSamedi,
            this.bSeparateur});
            this.listeObjectif1.SupHeaderVisible = true;
            this.listeObjectif1.TabIndex = 0;
            this.listeObjectif1.TailleHeader = 20;
            this.listeObjectif1.Tailleligne = 18;
            this.listeObjectif1.TailleSupHeader = 20;
            this.listeObjectif1.Text = "listeObjectif1";
            this.listeObjectif1.TreeColumn = null;
            this.listeObjectif1.TypeFormSaisie = "";
            this.vToolTip.SetToolTip(this.listeObjectif1, "");
            this.listeObjectif1.EventResizeColonne += new System.EventHandler(this.listeObjectif1_EventResizeColonne);
            this.listeObjectif1.ValideChampSaisie += new Listes.BListView.PEdit(this.listeObjectif1_ValideChampSaisie);
            this.listeObjectif1.ChangeColonneDePlace += new Listes.BListView.PChangeColonneDePlace(this.listeObjectif1_ChangeColonneDePlace);
            this.listeObjectif1.EventAvantGesliste += new System.EventHandler(this.listeObjectif1_EventAvantGesliste);
            this.listeObjectif1.ApresConstructionListe += new Listes.EventBrowse(this.listeObjectif1_ApresConstructionListe);
            this.listeObjectif1.ApresRestaureColonnes += new System.EventHandler(this.listeObjectif1_ApresRestaureColonnes);
            this.listeObjectif1.ApresDefautColonne += new System.EventHandler(this.listeObjectif1_ApresDefautColonne);
            // 
            // bJour
            // 
            this.bJour.AutoTrie = false;
            this.bJour.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJour.ColForeColor = System.Drawing.Color.Black;
            this.bJour.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJour.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bJour.FormatChamp = Listes.ColumnCasing.ProcString;
            this.bJour.IconPackImg = null;
            this.bJour.ListView = this.listeObjectif1;
            this.bJour.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bJour.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bJour.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJour.Text = "Jour ";
            this.bJour.TitreSuperieur = "Standard";
            this.bJour.Width = 60;
            // 
            // bObjectif
            // 
            this.bObjectif.AutoTrie = false;
            this.bObjectif.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bObjectif.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bObjectif.ColForeColor = System.Drawing.Color.Black;
            this.bObjectif.ColonneEdit = true;
            this.bObjectif.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bObjectif.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bObjectif.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bObjectif.IconPackImg = null;
            this.bObjectif.ListView = this.listeObjectif1;
            this.bObjectif.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bObjectif.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bObjectif.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bObjectif.Text = "Objectif";
            this.bObjectif.TitreSuperieur = "Standard";
            this.bObjectif.TypeSaisie = 1;
            this.bObjectif.Width = 60;
            // 
            // bRealiser
            // 
            this.bRealiser.AutoTrie = false;
            this.bRealiser.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bRealiser.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRealiser.ColForeColor = System.Drawing.Color.Black;
            this.bRealiser.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRealiser.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bRealiser.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bRealiser.IconPackImg = null;
            this.bRealiser.ListView = this.listeObjectif1;
            this.bRealiser.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bRealiser.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bRealiser.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRealiser.Text = "Réalisé";
            this.bRealiser.TitreSuperieur = "Standard";
            this.bRealiser.Width = 60;
            // 
            // bVariation
            // 
            this.bVariation.AutoTrie = false;
            this.bVariation.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bVariation.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariation.ColForeColor = System.Drawing.Color.Black;
            this.bVariation.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariation.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bVariation.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bVariation.IconPackImg = null;
            this.bVariation.ListView = this.listeObjectif1;
            this.bVariation.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bVariation.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bVariation.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariation.Text = "Variation";
            this.bVariation.TitreSuperieur = "Standard";
            this.bVariation.Width = 60;
            // 
            // bJour2
            // 
            this.bJour2.AutoTrie = false;
            this.bJour2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJour2.ColForeColor = System.Drawing.Color.Black;
            this.bJour2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJour2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bJour2.FormatChamp = Listes.ColumnCasing.ProcString;
            this.bJour2.IconPackImg = null;
            this.bJour2.ListView = this.listeObjectif1;
            this.bJour2.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bJour2.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bJour2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJour2.Text = "Jour N-1";
            this.bJour2.TitreSuperieur = "Standard";
            this.bJour2.Width = 60;
            // 
            // bOjectifAnn_1
            // 
            this.bOjectifAnn_1.AutoTrie = false;
            this.bOjectifAnn_1.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bOjectifAnn_1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bOjectifAnn_1.ColForeColor = System.Drawing.Color.Black;
            this.bOjectifAnn_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bOjectifAnn_1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bOjectifAnn_1.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bOjectifAnn_1.IconPackImg = null;
            this.bOjectifAnn_1.InfoToolTip = "La totalisation se fait sur le mois entier et non sur la sélection ci-dessus";
            this.bOjectifAnn_1.ListView = this.listeObjectif1;
            this.bOjectifAnn_1.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bOjectifAnn_1.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bOjectifAnn_1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bOjectifAnn_1.Text = "Objectif N-1";
            this.bOjectifAnn_1.TitreSuperieur = "Standard";
            this.bOjectifAnn_1.Width = 80;
            // 
            // bRaliserAnn_1
            // 
            this.bRaliserAnn_1.AutoTrie = false;
            this.bRaliserAnn_1.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bRaliserAnn_1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRaliserAnn_1.ColForeColor = System.Drawing.Color.Black;
            this.bRaliserAnn_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRaliserAnn_1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bRaliserAnn_1.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bRaliserAnn_1.IconPackImg = null;
            this.bRaliserAnn_1.InfoToolTip = "La totalisation des réalisations se fait sur le mois entier et non sur la sélecti" +
                "on ci-dessus";
            this.bRaliserAnn_1.ListView = this.listeObjectif1;
            this.bRaliserAnn_1.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bRaliserAnn_1.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bRaliserAnn_1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRaliserAnn_1.Text = "Réalisé N-1";
            this.bRaliserAnn_1.TitreSuperieur = "Standard";
            this.bRaliserAnn_1.Width = 80;
            // 
            // bVariationAnn_1
            // 
            this.bVariationAnn_1.AutoTrie = false;
            this.bVariationAnn_1.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bVariationAnn_1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariationAnn_1.ColForeColor = System.Drawing.Color.Black;
            this.bVariationAnn_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariationAnn_1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bVariationAnn_1.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bVariationAnn_1.IconPackImg = null;
            this.bVariationAnn_1.ListView = this.listeObjectif1;
            this.bVariationAnn_1.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bVariationAnn_1.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bVariationAnn_1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariationAnn_1.Text = "Variation N-1";
            this.bVariationAnn_1.TitreSuperieur = "Standard";
            this.bVariationAnn_1.Width = 80;
            // 
            // bVariationAAnn_1
            // 
            this.bVariationAAnn_1.AutoTrie = false;
            this.bVariationAAnn_1.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bVariationAAnn_1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariationAAnn_1.ColForeColor = System.Drawing.Color.Black;
            this.bVariationAAnn_1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariationAAnn_1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bVariationAAnn_1.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bVariationAAnn_1.IconPackImg = null;
            this.bVariationAAnn_1.ListView = this.listeObjectif1;
            this.bVariationAAnn_1.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bVariationAAnn_1.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bVariationAAnn_1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariationAAnn_1.Text = "Variation N/N-1";
            this.bVariationAAnn_1.TitreSuperieur = "Standard";
            this.bVariationAAnn_1.Width = 90;
            // 
            // bJourC
            // 
            this.bJourC.AutoTrie = false;
            this.bJourC.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJourC.ColForeColor = System.Drawing.Color.Black;
            this.bJourC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJourC.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bJourC.FormatChamp = Listes.ColumnCasing.ProcString;
            this.bJourC.IconPackImg = null;
            this.bJourC.Lieur = 1;
            this.bJourC.ListView = this.listeObjectif1;
            this.bJourC.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bJourC.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bJourC.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJourC.Text = "Jour ";
            this.bJourC.TitreSuperieur = "Cumulé";
            this.bJourC.Width = 60;
            // 
            // bObjectifC
            // 
            this.bObjectifC.AutoTrie = false;
            this.bObjectifC.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bObjectifC.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bObjectifC.ColForeColor = System.Drawing.Color.Black;
            this.bObjectifC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bObjectifC.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bObjectifC.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bObjectifC.IconPackImg = null;
            this.bObjectifC.Lieur = 1;
            this.bObjectifC.ListView = this.listeObjectif1;
            this.bObjectifC.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bObjectifC.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bObjectifC.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bObjectifC.Text = "Objectif";
            this.bObjectifC.TitreSuperieur = "Cumulé";
            this.bObjectifC.Width = 60;
            // 
            // bRealiserC
            // 
            this.bRealiserC.AutoTrie = false;
            this.bRealiserC.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bRealiserC.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRealiserC.ColForeColor = System.Drawing.Color.Black;
            this.bRealiserC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRealiserC.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bRealiserC.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bRealiserC.IconPackImg = null;
            this.bRealiserC.Lieur = 1;
            this.bRealiserC.ListView = this.listeObjectif1;
            this.bRealiserC.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bRealiserC.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bRealiserC.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRealiserC.Text = "Réalisé";
            this.bRealiserC.TitreSuperieur = "Cumulé";
            this.bRealiserC.Width = 60;
            // 
            // bVariationC
            // 
            this.bVariationC.AutoTrie = false;
            this.bVariationC.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bVariationC.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariationC.ColForeColor = System.Drawing.Color.Black;
            this.bVariationC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariationC.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bVariationC.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bVariationC.IconPackImg = null;
            this.bVariationC.Lieur = 1;
            this.bVariationC.ListView = this.listeObjectif1;
            this.bVariationC.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bVariationC.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bVariationC.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariationC.Text = "Variation";
            this.bVariationC.TitreSuperieur = "Cumulé";
            this.bVariationC.Width = 60;
            // 
            // bJour2C
            // 
            this.bJour2C.AutoTrie = false;
            this.bJour2C.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJour2C.ColForeColor = System.Drawing.Color.Black;
            this.bJour2C.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJour2C.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bJour2C.FormatChamp = Listes.ColumnCasing.ProcString;
            this.bJour2C.IconPackImg = null;
            this.bJour2C.Lieur = 1;
            this.bJour2C.ListView = this.listeObjectif1;
            this.bJour2C.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bJour2C.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bJour2C.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bJour2C.Text = "Jour N-1";
            this.bJour2C.TitreSuperieur = "Cumulé";
            this.bJour2C.Width = 60;
            // 
            // bOjectifAnn_1C
            // 
            this.bOjectifAnn_1C.AutoTrie = false;
            this.bOjectifAnn_1C.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bOjectifAnn_1C.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bOjectifAnn_1C.ColForeColor = System.Drawing.Color.Black;
            this.bOjectifAnn_1C.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bOjectifAnn_1C.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bOjectifAnn_1C.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bOjectifAnn_1C.IconPackImg = null;
            this.bOjectifAnn_1C.InfoToolTip = "La totalisation se fait sur le mois entier et non sur la sélection ci-dessus";
            this.bOjectifAnn_1C.Lieur = 1;
            this.bOjectifAnn_1C.ListView = this.listeObjectif1;
            this.bOjectifAnn_1C.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bOjectifAnn_1C.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bOjectifAnn_1C.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bOjectifAnn_1C.Text = "Objectif N-1";
            this.bOjectifAnn_1C.TitreSuperieur = "Cumulé";
            this.bOjectifAnn_1C.Width = 80;
            // 
            // bRaliserAnn_1C
            // 
            this.bRaliserAnn_1C.AutoTrie = false;
            this.bRaliserAnn_1C.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bRaliserAnn_1C.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRaliserAnn_1C.ColForeColor = System.Drawing.Color.Black;
            this.bRaliserAnn_1C.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRaliserAnn_1C.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bRaliserAnn_1C.FormatChamp = Listes.ColumnCasing.Monetaire;
            this.bRaliserAnn_1C.IconPackImg = null;
            this.bRaliserAnn_1C.InfoToolTip = "La totalisation des réalisations se fait sur le mois entier et non sur la sélecti" +
                "on ci-dessus";
            this.bRaliserAnn_1C.Lieur = 1;
            this.bRaliserAnn_1C.ListView = this.listeObjectif1;
            this.bRaliserAnn_1C.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bRaliserAnn_1C.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bRaliserAnn_1C.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bRaliserAnn_1C.Text = "Réalisé N-1";
            this.bRaliserAnn_1C.TitreSuperieur = "Cumulé";
            this.bRaliserAnn_1C.Width = 80;
            // 
            // bVariationAnn_1C
            // 
            this.bVariationAnn_1C.AutoTrie = false;
            this.bVariationAnn_1C.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bVariationAnn_1C.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariationAnn_1C.ColForeColor = System.Drawing.Color.Black;
            this.bVariationAnn_1C.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariationAnn_1C.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bVariationAnn_1C.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bVariationAnn_1C.IconPackImg = null;
            this.bVariationAnn_1C.Lieur = 1;
            this.bVariationAnn_1C.ListView = this.listeObjectif1;
            this.bVariationAnn_1C.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bVariationAnn_1C.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bVariationAnn_1C.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariationAnn_1C.Text = "Variation N-1";
            this.bVariationAnn_1C.TitreSuperieur = "Cumulé";
            this.bVariationAnn_1C.Width = 80;
            // 
            // bVariationAAnn_1C
            // 
            this.bVariationAAnn_1C.AutoTrie = false;
            this.bVariationAAnn_1C.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bVariationAAnn_1C.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariationAAnn_1C.ColForeColor = System.Drawing.Color.Black;
            this.bVariationAAnn_1C.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariationAAnn_1C.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bVariationAAnn_1C.FormatChamp = Listes.ColumnCasing.Pourcentage;
            this.bVariationAAnn_1C.IconPackImg = null;
            this.bVariationAAnn_1C.Lieur = 1;
            this.bVariationAAnn_1C.ListView = this.listeObjectif1;
            this.bVariationAAnn_1C.MargeColumn = new System.Drawing.Rectangle( 0,  0,  0,  0);
            this.bVariationAAnn_1C.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.bVariationAAnn_1C.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bVariationAAnn_1C.Text = "Variation N/N-1";
            this.bVariationAAnn_1C.TitreSuperieur = "Cumulé";
            this.bVariationAAnn_1C.Width = 90;
            // 
            // vTabGrapheMois
            // 
            this.vTabGrapheMois.Controls.Add(this.statistiqueMois);
            this.vTabGrapheMois.Location = new System.Drawing.Point(4, 22);
            this.vTabGrapheMois.Name = "vTabGrapheMois";
            this.vTabGrapheMois.Size = new System.Drawing.Size(770, 141);
            this.vTabGrapheMois.TabIndex = 1;
            this.vTabGrapheMois.Text = "Graphique des objectifs";
            this.vToolTip.SetToolTip(this.vTabGrapheMois, "");
            // 
            // statistiqueMois
            // 
            this.statistiqueMois.BackColor = System.Drawing.SystemColors.Control;
            this.statistiqueMois.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statistiqueMois.Location = new System.Drawing.Point(0, 0);
            this.statistiqueMois.Name = "statistiqueMois";
            this.statistiqueMois.Size = new System.Drawing.Size(770, 141);
            this.statistiqueMois.TabIndex = 0;
            this.vToolTip.SetToolTip(this.statistiqueMois, "");
            // 
            // vTabGrapheAnnee
            // 
            this.vTabGrapheAnnee.Controls.Add(this.statistiqueAnnee);
            this.vTabGrapheAnnee.Location = new System.Drawing.Point(4, 22);
            this.vTabGrapheAnnee.Name = "vTabGrapheAnnee";
            this.vTabGrapheAnnee.Size = new System.Drawing.Size(770, 141);
            this.vTabGrapheAnnee.TabIndex = 2;
            this.vTabGrapheAnnee.Text = "Graphique des objectifs sur l\'année";
            this.vToolTip.SetToolTip(this.vTabGrapheAnnee, "");
            // 
            // statistiqueAnnee
            // 
            this.statistiqueAnnee.BackColor = System.Drawing.SystemColors.Control;
            this.statistiqueAnnee.Dock = System.Windows.Forms.DockStyle.Fill;
            this.statistiqueAnnee.Location = new System.Drawing.Point(0, 0);
            this.statistiqueAnnee.Name = "statistiqueAnnee";
            this.statistiqueAnnee.Size = new System.Drawing.Size(770, 141);
            this.statistiqueAnnee.TabIndex = 1;
            this.vToolTip.SetToolTip(this.statistiqueAnnee, "");
            // 
            // vTagLabel
            // 
            this.vTagLabel.AutoSize = true;
            this.vTagLabel.BackColor = System.Drawing.SystemColors.Control;
            this.vTagLabel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vTagLabel.Location = new System.Drawing.Point(11, 15);
            this.vTagLabel.Name = "vTagLabel";
            this.vTagLabel.Size = new System.Drawing.Size(53, 13);
            this.vTagLabel.TabIndex = 9;
            this.vTagLabel.Text = "Magasin :";
            this.vToolTip.SetToolTip(this.vTagLabel, "");
            // 
            // avVendeur
            // 
            this.avVendeur.BackColor = System.Drawing.SystemColors.Control;
            this.avVendeur.HideCheckBox = true;
            this.avVendeur.Intitule = "&Vendeur";
            this.avVendeur.Location = new System.Drawing.Point(70, 11);
            this.avVendeur.LongueurIntitule = 0;
            this.avVendeur.MinimumSize = new System.Drawing.Size(174, 0);
            this.avVendeur.Name = "avVendeur";
            this.avVendeur.Size = new System.Drawing.Size(240, 21);
            this.avVendeur.TabIndex = 10;
            this.vToolTip.SetToolTip(this.avVendeur, "Sélectionner le vendeur");
            this.avVendeur.DataChanged += new System.EventHandler(this.avMagasin_DataChanged);
            // 
            // vCheckTout
            // 
            this.vCheckTout.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckTout.ImageFromIconPack = null;
            this.vCheckTout.Location = new System.Drawing.Point(316, 14);
            this.vCheckTout.Name = "vCheckTout";
            this.vCheckTout.Size = new System.Drawing.Size(100, 17);
            this.vCheckTout.TabIndex = 11;
            this.vCheckTout.Text = "Tous";
            this.vToolTip.SetToolTip(this.vCheckTout, "La somme de tous les éléments");
            this.vCheckTout.UseVisualStyleBackColor = true;
            this.vCheckTout.CheckedChanged += new System.EventHandler(this.vCheckTout_CheckedChanged);
            // 
            // SaisieObjectifs
            // 
            this.AcceptButton = this.vOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF( 6F,  13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.vFermer;
            this.ClientSize = new System.Drawing.Size(800, 453);
            this.Controls.Add(this.vCheckTout);
            this.Controls.Add(this.avVendeur);
            this.Controls.Add(this.avMagasin);
            this.Controls.Add(this.vTagLabel);
            this.Controls.Add(this.vPanel1);
            this.Controls.Add(this.vSeparator2);
            this.Controls.Add(this.vOk);
            this.Controls.Add(this.vFermer);
            this.Controls.Add(this.vSplitContainer1);
            this.MinimumSize = new System.Drawing.Size(690, 383);
            this.Name = "SaisieObjectifs";
            this.Text = "Saisie des objectifs magasins";
            this.vToolTip.SetToolTip(this, "");
            this.ApresLectureXml += new System.EventHandler(this.SaisieObjectifs_ApresLectureXml);
            this.AvantSauvegardXml += new System.EventHandler(this.SaisieObjectifs_AvantSauvegardXml);
            this.vPanel1.ResumeLayout(false);
            this.vRetractGroup21.vPanelContainer.ResumeLayout(false);
            this.vRetractGroup21.ResumeLayout(false);
            this.vRetractGroup21.PerformLayout();
            this.vTabControl1.ResumeLayout(false);
            this.vTabReport.ResumeLayout(false);
            this.vGroupBoxNmoins1.ResumeLayout(false);
            this.vGroupBoxNmoins1.PerformLayout();
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.vTabSJour.ResumeLayout(false);
            this.vGroupBox2.ResumeLayout(false);
            this.vTabMagasin.ResumeLayout(false);
            this.vTabVendeur.ResumeLayout(false);
            this.vTabDispatchMags.ResumeLayout(false);
            this.vTabDispatchMags.PerformLayout();
            this.vSplitContainer1.Panel1.ResumeLayout(false);
            this.vSplitContainer1.Panel2.ResumeLayout(false);
            this.vSplitContainer1.ResumeLayout(false);
            this.vTabControlObjectif.ResumeLayout(false);
            this.vTabObjectif.ResumeLayout(false);
            this.vTabGrapheMois.ResumeLayout(false);
            this.vTabGrapheAnnee.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
	}
}
