namespace Clients
{
    partial class ClientsModif
    {
        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.vTabFormConteneur = new ObnoTor.FormFlottante.ConteneurTabForm();
            this.vTabPage1 = new MelnoBex.VTabPage();
            this.vGroupeCarte = new MelnoBex.VGroupBox();
            this.avRechFileCarte = new AvTextBox.AvRechFile();
            this.vCheckBoxMailing = new MelnoBex.VCheckBox();
            this.vCheckCompte = new MelnoBex.VCheckBox();
            this.diaporama1 = new SqlPhotosCollection.Diaporama();
            this.vGroupBoxInfosComp = new MelnoBex.VGroupBox();
            this.avComboMonthMM3 = new AvTextBox.AvComboMonth();
            this.avComboMonthMM2 = new AvTextBox.AvComboMonth();
            this.avComboMonthMM1 = new AvTextBox.AvComboMonth();
            this.vNumericUpDownAge = new MelnoBex.VNumericUpDown();
            this.vNumericUpDownAA1 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabelEvt1 = new MelnoBex.VLabel();
            this.vNumericUpDownJJ1 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vNumericUpDownAA3 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabelAge = new MelnoBex.VLabel();
            this.vLabelNee = new MelnoBex.VLabel();
            this.vLabelEvt2 = new MelnoBex.VLabel();
            this.vNumericUpDownJJ2 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vNumericUpDownAA2 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vNumericUpDownJJ3 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vGroupBoxSexe = new MelnoBex.VGroupBox();
            this.vRadioButtonFemme = new MelnoBex.VRadioButton();
            this.vRadioButtonInconnu = new MelnoBex.VRadioButton();
            this.vRadioButtonHomme = new MelnoBex.VRadioButton();
            this.vGroupBoxCriteres = new MelnoBex.VGroupBox();
            this.vLabelCrit3 = new MelnoBex.VLabel();
            this.vLabelCrit2 = new MelnoBex.VLabel();
            this.vLabelCrit1 = new MelnoBex.VLabel();
            this.vNumericUpDownCrit3 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vNumericUpDownCrit1 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vNumericUpDownCrit2 = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vTextBoxPrenom = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelPrenom = new MelnoBex.VLabel();
            this.vTextBoxNom = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelNom = new MelnoBex.VLabel();
            this.vTextBoxIdent = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelIdent = new MelnoBex.VLabel();
            this.vLabelPays = new MelnoBex.VLabel();
            this.SchemaAdresses = new LienSGBDM.UIs.FileSchema(this.components);
            this.TableSchemaFamilleClient = new LienSGBDM.UIs.FileSchema(this.components);
            this.vTextBoxAdr3 = new LienSGBDM.UIs.SchemaTextBox();
            this.vTextBoxAdr2 = new LienSGBDM.UIs.SchemaTextBox();
            this.vTextBoxAdr1 = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelCP = new MelnoBex.VLabel();
            this.vLabelAdresse = new MelnoBex.VLabel();
            this.vLabelTel2 = new MelnoBex.VLabel();
            this.vLabelTel = new MelnoBex.VLabel();
            this.vGroupBoxCoordTel = new MelnoBex.VGroupBox();
            this.avPhoneFax = new AvTextBox.AvPhone();
            this.avPhoneTelPortable = new AvTextBox.AvPhone();
            this.avPhoneTelBureau = new AvTextBox.AvPhone();
            this.avPhoneTelAutre = new AvTextBox.AvPhone();
            this.vLabelFax = new MelnoBex.VLabel();
            this.vLabelTel3 = new MelnoBex.VLabel();
            this.vTextBoxEMail = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelEMail = new MelnoBex.VLabel();
            this.vGroupBoxCoord = new MelnoBex.VGroupBox();
            this.avRechFileCPVille = new AvTextBox.AvRechFile();
            this.browseColumnHeaderCPVilleCP = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCPVilleVille = new Browse.BrowseColumnHeader();
            this.avPays1 = new AvTextBox.AvRechFile();
            this.vButtonCheckNames = new MelnoBex.VButton();
            this.browseColumnHeaderCPCP = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCPVille = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderVilleCP = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderVilleVille = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderVil = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderCode = new Browse.BrowseColumnHeader();
            this.fileCode_Postal = new LienSGBDM.UIs.FileSchema(this.components);
            this.browseColumnHeaderCP = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderVille = new Browse.BrowseColumnHeader();
            this.vLabelMagasin = new MelnoBex.VLabel();
            this.vTextBoxCodeClient = new LienSGBDM.UIs.SchemaTextBox();
            this.fileCode = new LienSGBDM.UIs.FileSchema(this.components);
            this.vLabelCodeClient = new MelnoBex.VLabel();
            this.vLabelDateCrea = new MelnoBex.VLabel();
            this.avDateCrea = new ObnoTor.AvDate();
            this.vLabelTypeClient = new MelnoBex.VLabel();
            this.vCombTypeClient = new MelnoBex.AvComboBoxEnum();
            this.vGroupMain = new MelnoBex.VGroupBox();
            this.avRechercheMagasin = new AvTextBox.AvRechFile();
            this.vSplitContainer1 = new MelnoBex.VSplitContainer();
            this.vTabFormConteneur.SuspendLayout();
            this.vTabPage1.SuspendLayout();
            this.vGroupeCarte.SuspendLayout();
            this.vGroupBoxInfosComp.SuspendLayout();
            this.vGroupBoxSexe.SuspendLayout();
            this.vGroupBoxCriteres.SuspendLayout();
            this.vGroupBoxCoordTel.SuspendLayout();
            this.vGroupBoxCoord.SuspendLayout();
            this.vGroupMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
            this.vSplitContainer1.Panel1.SuspendLayout();
            this.vSplitContainer1.Panel2.SuspendLayout();
            this.vSplitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // TableSchema
            // 
            this.TableSchema.Table = "membre";
            // 
            // vTabFormConteneur
            // 
            this.vTabFormConteneur.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabFormConteneur.Controls.Add(this.vTabPage1);
            this.vTabFormConteneur.Location = new System.Drawing.Point(0, 267);
            this.vTabFormConteneur.Name = "vTabFormConteneur";
            this.vTabFormConteneur.SelectedIndex = 0;
            this.vTabFormConteneur.Size = new System.Drawing.Size(620, 236);
            this.vTabFormConteneur.TabIndex = 1;
            // 
            // vTabPage1
            // 
            this.vTabPage1.Controls.Add(this.vGroupeCarte);
            this.vTabPage1.Controls.Add(this.vCheckBoxMailing);
            this.vTabPage1.Controls.Add(this.vCheckCompte);
            this.vTabPage1.Controls.Add(this.diaporama1);
            this.vTabPage1.Controls.Add(this.vGroupBoxInfosComp);
            this.vTabPage1.Controls.Add(this.vGroupBoxSexe);
            this.vTabPage1.Location = new System.Drawing.Point(4, 23);
            this.vTabPage1.Name = "vTabPage1";
            this.vTabPage1.Size = new System.Drawing.Size(612, 209);
            this.vTabPage1.TabIndex = 0;
            this.vTabPage1.Text = "Informations complémentaires";
            // 
            // vGroupeCarte
            // 
            this.vGroupeCarte.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vGroupeCarte.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupeCarte.Controls.Add(this.avRechFileCarte);
            this.vGroupeCarte.Location = new System.Drawing.Point(0, 129);
            this.vGroupeCarte.Name = "vGroupeCarte";
            this.vGroupeCarte.Size = new System.Drawing.Size(414, 51);
            this.vGroupeCarte.TabIndex = 3;
            this.vGroupeCarte.TabStop = false;
            this.vGroupeCarte.Text = "T&ype de carte client par défaut";
            // 
            // avRechFileCarte
            // 
            this.avRechFileCarte.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avRechFileCarte.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFileCarte.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFileCarte.IgnoreRef = "";
            this.avRechFileCarte.Location = new System.Drawing.Point(9, 19);
            this.avRechFileCarte.Name = "avRechFileCarte";
            this.avRechFileCarte.PreActiveRechereche = false;
            this.avRechFileCarte.Size = new System.Drawing.Size(400, 21);
            this.avRechFileCarte.TabIndex = 0;
            this.avRechFileCarte.TableToUse = AvTextBox.AvRechFile.table.TypeCarte;
            this.avRechFileCarte.Titre = "";
            this.avRechFileCarte.DataValidated += new System.EventHandler(this.avRechFileCarte_DataValidated);
            // 
            // vCheckBoxMailing
            // 
            this.vCheckBoxMailing.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vCheckBoxMailing.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxMailing.ImageFromIconPack = null;
            this.vCheckBoxMailing.Location = new System.Drawing.Point(306, 183);
            this.vCheckBoxMailing.Name = "vCheckBoxMailing";
            this.vCheckBoxMailing.Size = new System.Drawing.Size(303, 23);
            this.vCheckBoxMailing.TabIndex = 8;
            this.vCheckBoxMailing.Text = "Le client souhaite recevoir les mailin&gs";
            this.vCheckBoxMailing.UseVisualStyleBackColor = true;
            // 
            // vCheckCompte
            // 
            this.vCheckCompte.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vCheckCompte.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckCompte.ImageFromIconPack = null;
            this.vCheckCompte.Location = new System.Drawing.Point(0, 183);
            this.vCheckCompte.Name = "vCheckCompte";
            this.vCheckCompte.Size = new System.Drawing.Size(303, 23);
            this.vCheckCompte.TabIndex = 7;
            this.vCheckCompte.Text = "&Utiliser le même compte pour les membres";
            this.vCheckCompte.UseVisualStyleBackColor = true;
            // 
            // diaporama1
            // 
            this.diaporama1.AllowDrop = true;
            this.diaporama1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.diaporama1.BackColor = System.Drawing.SystemColors.Window;
            this.diaporama1.Location = new System.Drawing.Point(419, 3);
            this.diaporama1.Modifiable = SqlPhotosCollection.DiaporamaModifiableState.Always;
            this.diaporama1.Name = "diaporama1";
            this.diaporama1.OnePictureOnly = true;
            this.diaporama1.PhotosSizeMax = 0;
            this.diaporama1.Size = new System.Drawing.Size(193, 177);
            this.diaporama1.SlideTime = 2000;
            this.diaporama1.TabIndex = 6;
            this.diaporama1.TitleDiaporamaByDefault = "Diaporama";
            // 
            // vGroupBoxInfosComp
            // 
            this.vGroupBoxInfosComp.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxInfosComp.Controls.Add(this.avComboMonthMM3);
            this.vGroupBoxInfosComp.Controls.Add(this.avComboMonthMM2);
            this.vGroupBoxInfosComp.Controls.Add(this.avComboMonthMM1);
            this.vGroupBoxInfosComp.Controls.Add(this.vNumericUpDownAge);
            this.vGroupBoxInfosComp.Controls.Add(this.vNumericUpDownAA1);
            this.vGroupBoxInfosComp.Controls.Add(this.vLabelEvt1);
            this.vGroupBoxInfosComp.Controls.Add(this.vNumericUpDownJJ1);
            this.vGroupBoxInfosComp.Controls.Add(this.vNumericUpDownAA3);
            this.vGroupBoxInfosComp.Controls.Add(this.vLabelAge);
            this.vGroupBoxInfosComp.Controls.Add(this.vLabelNee);
            this.vGroupBoxInfosComp.Controls.Add(this.vLabelEvt2);
            this.vGroupBoxInfosComp.Controls.Add(this.vNumericUpDownJJ2);
            this.vGroupBoxInfosComp.Controls.Add(this.vNumericUpDownAA2);
            this.vGroupBoxInfosComp.Controls.Add(this.vNumericUpDownJJ3);
            this.vGroupBoxInfosComp.Location = new System.Drawing.Point(87, 0);
            this.vGroupBoxInfosComp.Name = "vGroupBoxInfosComp";
            this.vGroupBoxInfosComp.Size = new System.Drawing.Size(327, 123);
            this.vGroupBoxInfosComp.TabIndex = 1;
            this.vGroupBoxInfosComp.TabStop = false;
            this.vGroupBoxInfosComp.Text = "Principales &dates";
            // 
            // avComboMonthMM3
            // 
            this.avComboMonthMM3.BackColor = System.Drawing.SystemColors.Control;
            this.avComboMonthMM3.Location = new System.Drawing.Point(171, 96);
            this.avComboMonthMM3.MaximumSize = new System.Drawing.Size(10000, 21);
            this.avComboMonthMM3.MinimumSize = new System.Drawing.Size(10, 21);
            this.avComboMonthMM3.Name = "avComboMonthMM3";
            this.avComboMonthMM3.Size = new System.Drawing.Size(94, 21);
            this.avComboMonthMM3.TabIndex = 12;
            // 
            // avComboMonthMM2
            // 
            this.avComboMonthMM2.BackColor = System.Drawing.SystemColors.Control;
            this.avComboMonthMM2.Location = new System.Drawing.Point(171, 70);
            this.avComboMonthMM2.MaximumSize = new System.Drawing.Size(10000, 21);
            this.avComboMonthMM2.MinimumSize = new System.Drawing.Size(10, 21);
            this.avComboMonthMM2.Name = "avComboMonthMM2";
            this.avComboMonthMM2.Size = new System.Drawing.Size(94, 21);
            this.avComboMonthMM2.TabIndex = 8;
            // 
            // avComboMonthMM1
            // 
            this.avComboMonthMM1.BackColor = System.Drawing.SystemColors.Control;
            this.avComboMonthMM1.Location = new System.Drawing.Point(171, 19);
            this.avComboMonthMM1.MaximumSize = new System.Drawing.Size(10000, 21);
            this.avComboMonthMM1.MinimumSize = new System.Drawing.Size(10, 21);
            this.avComboMonthMM1.Name = "avComboMonthMM1";
            this.avComboMonthMM1.Size = new System.Drawing.Size(94, 21);
            this.avComboMonthMM1.TabIndex = 2;
            this.avComboMonthMM1.DataChanged += new System.EventHandler(this.avComboMonth1_DataChanged);
            // 
            // vNumericUpDownAge
            // 
            this.vNumericUpDownAge.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownAge.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownAge.Location = new System.Drawing.Point(119, 43);
            this.vNumericUpDownAge.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.vNumericUpDownAge.Name = "vNumericUpDownAge";
            this.vNumericUpDownAge.Size = new System.Drawing.Size(46, 20);
            this.vNumericUpDownAge.TabIndex = 5;
            // 
            // vNumericUpDownAA1
            // 
            this.vNumericUpDownAA1.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownAA1.Champs = "aa1";
            this.vNumericUpDownAA1.FileSchema = this.TableSchema;
            this.vNumericUpDownAA1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownAA1.Location = new System.Drawing.Point(271, 20);
            this.vNumericUpDownAA1.Name = "vNumericUpDownAA1";
            this.vNumericUpDownAA1.Size = new System.Drawing.Size(50, 20);
            this.vNumericUpDownAA1.TabIndex = 3;
            this.vNumericUpDownAA1.ThousandsSeparator = false;
            this.vNumericUpDownAA1.ValueChanged += new System.EventHandler(this.vNumericUpDownAA1_ValueChanged);
            // 
            // vLabelEvt1
            // 
            this.vLabelEvt1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelEvt1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelEvt1.Location = new System.Drawing.Point(6, 69);
            this.vLabelEvt1.Name = "vLabelEvt1";
            this.vLabelEvt1.Size = new System.Drawing.Size(108, 20);
            this.vLabelEvt1.TabIndex = 6;
            this.vLabelEvt1.Text = "Evènement 1";
            this.vLabelEvt1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vNumericUpDownJJ1
            // 
            this.vNumericUpDownJJ1.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownJJ1.Champs = "jj1";
            this.vNumericUpDownJJ1.FileSchema = this.TableSchema;
            this.vNumericUpDownJJ1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownJJ1.Location = new System.Drawing.Point(119, 19);
            this.vNumericUpDownJJ1.Name = "vNumericUpDownJJ1";
            this.vNumericUpDownJJ1.Size = new System.Drawing.Size(46, 20);
            this.vNumericUpDownJJ1.TabIndex = 1;
            this.vNumericUpDownJJ1.ValueChanged += new System.EventHandler(this.vNumericUpDownJJ1_ValueChanged);
            // 
            // vNumericUpDownAA3
            // 
            this.vNumericUpDownAA3.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownAA3.Champs = "aa3";
            this.vNumericUpDownAA3.FileSchema = this.TableSchema;
            this.vNumericUpDownAA3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownAA3.Location = new System.Drawing.Point(271, 96);
            this.vNumericUpDownAA3.Name = "vNumericUpDownAA3";
            this.vNumericUpDownAA3.Size = new System.Drawing.Size(50, 20);
            this.vNumericUpDownAA3.TabIndex = 13;
            this.vNumericUpDownAA3.ThousandsSeparator = false;
            this.vNumericUpDownAA3.ValueChanged += new System.EventHandler(this.vNumericUpDownAA3_ValueChanged);
            // 
            // vLabelAge
            // 
            this.vLabelAge.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelAge.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelAge.Location = new System.Drawing.Point(6, 43);
            this.vLabelAge.Name = "vLabelAge";
            this.vLabelAge.Size = new System.Drawing.Size(80, 20);
            this.vLabelAge.TabIndex = 4;
            this.vLabelAge.Text = "Age";
            this.vLabelAge.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabelNee
            // 
            this.vLabelNee.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelNee.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelNee.Location = new System.Drawing.Point(6, 19);
            this.vLabelNee.Name = "vLabelNee";
            this.vLabelNee.Size = new System.Drawing.Size(80, 20);
            this.vLabelNee.TabIndex = 0;
            this.vLabelNee.Text = "Né(e) le";
            this.vLabelNee.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabelEvt2
            // 
            this.vLabelEvt2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelEvt2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelEvt2.Location = new System.Drawing.Point(6, 97);
            this.vLabelEvt2.Name = "vLabelEvt2";
            this.vLabelEvt2.Size = new System.Drawing.Size(107, 20);
            this.vLabelEvt2.TabIndex = 10;
            this.vLabelEvt2.Text = "Evènement 2";
            this.vLabelEvt2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vNumericUpDownJJ2
            // 
            this.vNumericUpDownJJ2.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownJJ2.Champs = "jj2";
            this.vNumericUpDownJJ2.FileSchema = this.TableSchema;
            this.vNumericUpDownJJ2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownJJ2.Location = new System.Drawing.Point(119, 69);
            this.vNumericUpDownJJ2.Name = "vNumericUpDownJJ2";
            this.vNumericUpDownJJ2.Size = new System.Drawing.Size(46, 20);
            this.vNumericUpDownJJ2.TabIndex = 7;
            this.vNumericUpDownJJ2.ValueChanged += new System.EventHandler(this.vNumericUpDownJJ2_ValueChanged);
            // 
            // vNumericUpDownAA2
            // 
            this.vNumericUpDownAA2.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownAA2.Champs = "aa2";
            this.vNumericUpDownAA2.FileSchema = this.TableSchema;
            this.vNumericUpDownAA2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownAA2.Location = new System.Drawing.Point(271, 70);
            this.vNumericUpDownAA2.Name = "vNumericUpDownAA2";
            this.vNumericUpDownAA2.Size = new System.Drawing.Size(50, 20);
            this.vNumericUpDownAA2.TabIndex = 9;
            this.vNumericUpDownAA2.ThousandsSeparator = false;
            this.vNumericUpDownAA2.ValueChanged += new System.EventHandler(this.vNumericUpDownAA2_ValueChanged);
            // 
            // vNumericUpDownJJ3
            // 
            this.vNumericUpDownJJ3.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownJJ3.Champs = "jj3";
            this.vNumericUpDownJJ3.FileSchema = this.TableSchema;
            this.vNumericUpDownJJ3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownJJ3.Location = new System.Drawing.Point(119, 97);
            this.vNumericUpDownJJ3.Name = "vNumericUpDownJJ3";
            this.vNumericUpDownJJ3.Size = new System.Drawing.Size(46, 20);
            this.vNumericUpDownJJ3.TabIndex = 11;
            this.vNumericUpDownJJ3.ValueChanged += new System.EventHandler(this.vNumericUpDownJJ3_ValueChanged);
            // 
            // vGroupBoxSexe
            // 
            this.vGroupBoxSexe.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxSexe.Controls.Add(this.vRadioButtonFemme);
            this.vGroupBoxSexe.Controls.Add(this.vRadioButtonInconnu);
            this.vGroupBoxSexe.Controls.Add(this.vRadioButtonHomme);
            this.vGroupBoxSexe.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxSexe.Name = "vGroupBoxSexe";
            this.vGroupBoxSexe.Size = new System.Drawing.Size(81, 123);
            this.vGroupBoxSexe.TabIndex = 0;
            this.vGroupBoxSexe.TabStop = false;
            this.vGroupBoxSexe.Text = "Sexe";
            // 
            // vRadioButtonFemme
            // 
            this.vRadioButtonFemme.AutoSize = true;
            this.vRadioButtonFemme.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonFemme.Location = new System.Drawing.Point(9, 95);
            this.vRadioButtonFemme.Name = "vRadioButtonFemme";
            this.vRadioButtonFemme.Size = new System.Drawing.Size(59, 17);
            this.vRadioButtonFemme.TabIndex = 2;
            this.vRadioButtonFemme.TabStop = true;
            this.vRadioButtonFemme.Tag = "2";
            this.vRadioButtonFemme.Text = "&Femme";
            this.vRadioButtonFemme.UseVisualStyleBackColor = false;
            this.vRadioButtonFemme.CheckedChanged += new System.EventHandler(this.vRadioButtonFemme_CheckedChanged);
            // 
            // vRadioButtonInconnu
            // 
            this.vRadioButtonInconnu.AutoSize = true;
            this.vRadioButtonInconnu.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonInconnu.Location = new System.Drawing.Point(9, 19);
            this.vRadioButtonInconnu.Name = "vRadioButtonInconnu";
            this.vRadioButtonInconnu.Size = new System.Drawing.Size(64, 17);
            this.vRadioButtonInconnu.TabIndex = 0;
            this.vRadioButtonInconnu.TabStop = true;
            this.vRadioButtonInconnu.Tag = "0";
            this.vRadioButtonInconnu.Text = "&Inconnu";
            this.vRadioButtonInconnu.UseVisualStyleBackColor = false;
            // 
            // vRadioButtonHomme
            // 
            this.vRadioButtonHomme.AutoSize = true;
            this.vRadioButtonHomme.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonHomme.Location = new System.Drawing.Point(9, 57);
            this.vRadioButtonHomme.Name = "vRadioButtonHomme";
            this.vRadioButtonHomme.Size = new System.Drawing.Size(61, 17);
            this.vRadioButtonHomme.TabIndex = 1;
            this.vRadioButtonHomme.TabStop = true;
            this.vRadioButtonHomme.Tag = "1";
            this.vRadioButtonHomme.Text = "&Homme";
            this.vRadioButtonHomme.UseVisualStyleBackColor = false;
            this.vRadioButtonHomme.CheckedChanged += new System.EventHandler(this.vRadioButtonHomme_CheckedChanged);
            // 
            // vGroupBoxCriteres
            // 
            this.vGroupBoxCriteres.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxCriteres.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxCriteres.Controls.Add(this.vLabelCrit3);
            this.vGroupBoxCriteres.Controls.Add(this.vLabelCrit2);
            this.vGroupBoxCriteres.Controls.Add(this.vLabelCrit1);
            this.vGroupBoxCriteres.Controls.Add(this.vNumericUpDownCrit3);
            this.vGroupBoxCriteres.Controls.Add(this.vNumericUpDownCrit1);
            this.vGroupBoxCriteres.Controls.Add(this.vNumericUpDownCrit2);
            this.vGroupBoxCriteres.Location = new System.Drawing.Point(2, 159);
            this.vGroupBoxCriteres.Name = "vGroupBoxCriteres";
            this.vGroupBoxCriteres.Size = new System.Drawing.Size(304, 51);
            this.vGroupBoxCriteres.TabIndex = 1;
            this.vGroupBoxCriteres.TabStop = false;
            // 
            // vLabelCrit3
            // 
            this.vLabelCrit3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCrit3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCrit3.Location = new System.Drawing.Point(192, 4);
            this.vLabelCrit3.Name = "vLabelCrit3";
            this.vLabelCrit3.Size = new System.Drawing.Size(60, 17);
            this.vLabelCrit3.TabIndex = 4;
            this.vLabelCrit3.Text = "Critère 3";
            this.vLabelCrit3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabelCrit2
            // 
            this.vLabelCrit2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCrit2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCrit2.Location = new System.Drawing.Point(99, 4);
            this.vLabelCrit2.Name = "vLabelCrit2";
            this.vLabelCrit2.Size = new System.Drawing.Size(60, 17);
            this.vLabelCrit2.TabIndex = 2;
            this.vLabelCrit2.Text = "Critère 2";
            this.vLabelCrit2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabelCrit1
            // 
            this.vLabelCrit1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCrit1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCrit1.Location = new System.Drawing.Point(6, 4);
            this.vLabelCrit1.Name = "vLabelCrit1";
            this.vLabelCrit1.Size = new System.Drawing.Size(60, 17);
            this.vLabelCrit1.TabIndex = 0;
            this.vLabelCrit1.Text = "C&ritère 1";
            this.vLabelCrit1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vNumericUpDownCrit3
            // 
            this.vNumericUpDownCrit3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vNumericUpDownCrit3.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownCrit3.Champs = "crit3";
            this.vNumericUpDownCrit3.FileSchema = this.TableSchema;
            this.vNumericUpDownCrit3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownCrit3.Location = new System.Drawing.Point(195, 24);
            this.vNumericUpDownCrit3.Name = "vNumericUpDownCrit3";
            this.vNumericUpDownCrit3.Size = new System.Drawing.Size(103, 21);
            this.vNumericUpDownCrit3.TabIndex = 5;
            // 
            // vNumericUpDownCrit1
            // 
            this.vNumericUpDownCrit1.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownCrit1.Champs = "crit1";
            this.vNumericUpDownCrit1.FileSchema = this.TableSchema;
            this.vNumericUpDownCrit1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownCrit1.Location = new System.Drawing.Point(9, 24);
            this.vNumericUpDownCrit1.Name = "vNumericUpDownCrit1";
            this.vNumericUpDownCrit1.Size = new System.Drawing.Size(87, 21);
            this.vNumericUpDownCrit1.TabIndex = 1;
            // 
            // vNumericUpDownCrit2
            // 
            this.vNumericUpDownCrit2.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownCrit2.Champs = "crit2";
            this.vNumericUpDownCrit2.FileSchema = this.TableSchema;
            this.vNumericUpDownCrit2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownCrit2.Location = new System.Drawing.Point(102, 24);
            this.vNumericUpDownCrit2.Name = "vNumericUpDownCrit2";
            this.vNumericUpDownCrit2.Size = new System.Drawing.Size(87, 21);
            this.vNumericUpDownCrit2.TabIndex = 3;
            // 
            // vTextBoxPrenom
            // 
            this.vTextBoxPrenom.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Prenom;
            this.vTextBoxPrenom.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxPrenom.Champs = "prenom";
            this.vTextBoxPrenom.FileSchema = this.TableSchema;
            this.vTextBoxPrenom.ForceColor = false;
            this.vTextBoxPrenom.Location = new System.Drawing.Point(199, 35);
            this.vTextBoxPrenom.Name = "vTextBoxPrenom";
            this.vTextBoxPrenom.Size = new System.Drawing.Size(105, 20);
            this.vTextBoxPrenom.SupportTransparency = false;
            this.vTextBoxPrenom.TabIndex = 6;
            this.vTextBoxPrenom.TextInterieur = "";
            // 
            // vLabelPrenom
            // 
            this.vLabelPrenom.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelPrenom.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelPrenom.Location = new System.Drawing.Point(196, 16);
            this.vLabelPrenom.Name = "vLabelPrenom";
            this.vLabelPrenom.Size = new System.Drawing.Size(62, 16);
            this.vLabelPrenom.TabIndex = 2;
            this.vLabelPrenom.Text = "&Prénom";
            this.vLabelPrenom.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vTextBoxNom
            // 
            this.vTextBoxNom.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Upper;
            this.vTextBoxNom.Champs = "nom";
            this.vTextBoxNom.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
            this.vTextBoxNom.FileSchema = this.TableSchema;
            this.vTextBoxNom.ForceColor = false;
            this.vTextBoxNom.Location = new System.Drawing.Point(65, 35);
            this.vTextBoxNom.Name = "vTextBoxNom";
            this.vTextBoxNom.Size = new System.Drawing.Size(103, 20);
            this.vTextBoxNom.SupportTransparency = false;
            this.vTextBoxNom.TabIndex = 4;
            this.vTextBoxNom.TextInterieur = "";
            // 
            // vLabelNom
            // 
            this.vLabelNom.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelNom.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelNom.Location = new System.Drawing.Point(62, 16);
            this.vLabelNom.Name = "vLabelNom";
            this.vLabelNom.Size = new System.Drawing.Size(72, 16);
            this.vLabelNom.TabIndex = 1;
            this.vLabelNom.Text = "&Nom";
            this.vLabelNom.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vTextBoxIdent
            // 
            this.vTextBoxIdent.Champs = "ident";
            this.vTextBoxIdent.FileSchema = this.TableSchema;
            this.vTextBoxIdent.ForceColor = false;
            this.vTextBoxIdent.Location = new System.Drawing.Point(9, 35);
            this.vTextBoxIdent.Name = "vTextBoxIdent";
            this.vTextBoxIdent.Size = new System.Drawing.Size(50, 20);
            this.vTextBoxIdent.SupportTransparency = false;
            this.vTextBoxIdent.TabIndex = 3;
            this.vTextBoxIdent.TextInterieur = "";
            this.vTextBoxIdent.Leave += new System.EventHandler(this.vTextBoxIdent_Leave);
            // 
            // vLabelIdent
            // 
            this.vLabelIdent.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelIdent.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelIdent.Location = new System.Drawing.Point(6, 16);
            this.vLabelIdent.Name = "vLabelIdent";
            this.vLabelIdent.Size = new System.Drawing.Size(40, 16);
            this.vLabelIdent.TabIndex = 0;
            this.vLabelIdent.Text = "Id&ent.";
            this.vLabelIdent.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelPays
            // 
            this.vLabelPays.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelPays.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelPays.Location = new System.Drawing.Point(6, 184);
            this.vLabelPays.Name = "vLabelPays";
            this.vLabelPays.Size = new System.Drawing.Size(40, 21);
            this.vLabelPays.TabIndex = 16;
            this.vLabelPays.Text = "Pay&s";
            this.vLabelPays.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // SchemaAdresses
            // 
            this.SchemaAdresses.Table = "adresses";
            // 
            // TableSchemaFamilleClient
            // 
            this.TableSchemaFamilleClient.Table = "familleclient";
            // 
            // vTextBoxAdr3
            // 
            this.vTextBoxAdr3.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Normal;
            this.vTextBoxAdr3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxAdr3.Champs = "adresse3";
            this.vTextBoxAdr3.FileSchema = this.SchemaAdresses;
            this.vTextBoxAdr3.ForceColor = false;
            this.vTextBoxAdr3.Location = new System.Drawing.Point(9, 125);
            this.vTextBoxAdr3.Name = "vTextBoxAdr3";
            this.vTextBoxAdr3.Size = new System.Drawing.Size(295, 20);
            this.vTextBoxAdr3.SupportTransparency = false;
            this.vTextBoxAdr3.TabIndex = 10;
            this.vTextBoxAdr3.TextInterieur = "";
            // 
            // vTextBoxAdr2
            // 
            this.vTextBoxAdr2.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Normal;
            this.vTextBoxAdr2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxAdr2.Champs = "adresse2";
            this.vTextBoxAdr2.FileSchema = this.SchemaAdresses;
            this.vTextBoxAdr2.ForceColor = false;
            this.vTextBoxAdr2.Location = new System.Drawing.Point(9, 102);
            this.vTextBoxAdr2.Name = "vTextBoxAdr2";
            this.vTextBoxAdr2.Size = new System.Drawing.Size(295, 20);
            this.vTextBoxAdr2.SupportTransparency = false;
            this.vTextBoxAdr2.TabIndex = 9;
            this.vTextBoxAdr2.TextInterieur = "";
            // 
            // vTextBoxAdr1
            // 
            this.vTextBoxAdr1.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Normal;
            this.vTextBoxAdr1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxAdr1.Champs = "adresse1";
            this.vTextBoxAdr1.FileSchema = this.SchemaAdresses;
            this.vTextBoxAdr1.ForceColor = false;
            this.vTextBoxAdr1.Location = new System.Drawing.Point(9, 79);
            this.vTextBoxAdr1.Name = "vTextBoxAdr1";
            this.vTextBoxAdr1.Size = new System.Drawing.Size(295, 20);
            this.vTextBoxAdr1.SupportTransparency = false;
            this.vTextBoxAdr1.TabIndex = 8;
            this.vTextBoxAdr1.TextInterieur = "";
            // 
            // vLabelCP
            // 
            this.vLabelCP.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCP.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCP.Location = new System.Drawing.Point(6, 158);
            this.vLabelCP.Name = "vLabelCP";
            this.vLabelCP.Size = new System.Drawing.Size(97, 16);
            this.vLabelCP.TabIndex = 11;
            this.vLabelCP.Text = "&Code postal et ville";
            this.vLabelCP.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelAdresse
            // 
            this.vLabelAdresse.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelAdresse.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelAdresse.Location = new System.Drawing.Point(6, 60);
            this.vLabelAdresse.Name = "vLabelAdresse";
            this.vLabelAdresse.Size = new System.Drawing.Size(100, 16);
            this.vLabelAdresse.TabIndex = 7;
            this.vLabelAdresse.Text = "&Adresse";
            this.vLabelAdresse.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelTel2
            // 
            this.vLabelTel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelTel2.Location = new System.Drawing.Point(153, 16);
            this.vLabelTel2.Name = "vLabelTel2";
            this.vLabelTel2.Size = new System.Drawing.Size(71, 16);
            this.vLabelTel2.TabIndex = 1;
            this.vLabelTel2.Text = "Tél. portable";
            this.vLabelTel2.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelTel
            // 
            this.vLabelTel.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTel.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelTel.Location = new System.Drawing.Point(6, 16);
            this.vLabelTel.Name = "vLabelTel";
            this.vLabelTel.Size = new System.Drawing.Size(72, 16);
            this.vLabelTel.TabIndex = 0;
            this.vLabelTel.Text = "Téléphone";
            this.vLabelTel.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vGroupBoxCoordTel
            // 
            this.vGroupBoxCoordTel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxCoordTel.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxCoordTel.Controls.Add(this.avPhoneFax);
            this.vGroupBoxCoordTel.Controls.Add(this.avPhoneTelPortable);
            this.vGroupBoxCoordTel.Controls.Add(this.avPhoneTelBureau);
            this.vGroupBoxCoordTel.Controls.Add(this.avPhoneTelAutre);
            this.vGroupBoxCoordTel.Controls.Add(this.vLabelFax);
            this.vGroupBoxCoordTel.Controls.Add(this.vLabelTel3);
            this.vGroupBoxCoordTel.Controls.Add(this.vTextBoxEMail);
            this.vGroupBoxCoordTel.Controls.Add(this.vLabelEMail);
            this.vGroupBoxCoordTel.Controls.Add(this.vLabelTel);
            this.vGroupBoxCoordTel.Controls.Add(this.vLabelTel2);
            this.vGroupBoxCoordTel.Location = new System.Drawing.Point(2, 0);
            this.vGroupBoxCoordTel.Name = "vGroupBoxCoordTel";
            this.vGroupBoxCoordTel.Size = new System.Drawing.Size(304, 153);
            this.vGroupBoxCoordTel.TabIndex = 0;
            this.vGroupBoxCoordTel.TabStop = false;
            this.vGroupBoxCoordTel.Text = "Coordonnées téléphoni&ques";
            // 
            // avPhoneFax
            // 
            this.avPhoneFax.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Normal;
            this.avPhoneFax.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avPhoneFax.Champs = "fax";
            this.avPhoneFax.FileSchema = this.SchemaAdresses;
            this.avPhoneFax.ForceColor = false;
            this.avPhoneFax.Location = new System.Drawing.Point(156, 74);
            this.avPhoneFax.Name = "avPhoneFax";
            this.avPhoneFax.Number = "";
            this.avPhoneFax.Size = new System.Drawing.Size(142, 20);
            this.avPhoneFax.SupportTransparency = false;
            this.avPhoneFax.TabIndex = 7;
            this.avPhoneFax.TextInterieur = "";
            // 
            // avPhoneTelPortable
            // 
            this.avPhoneTelPortable.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Normal;
            this.avPhoneTelPortable.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avPhoneTelPortable.Champs = "tel1";
            this.avPhoneTelPortable.FileSchema = this.TableSchema;
            this.avPhoneTelPortable.ForceColor = false;
            this.avPhoneTelPortable.Location = new System.Drawing.Point(156, 35);
            this.avPhoneTelPortable.Name = "avPhoneTelPortable";
            this.avPhoneTelPortable.Number = "";
            this.avPhoneTelPortable.Size = new System.Drawing.Size(142, 20);
            this.avPhoneTelPortable.SupportTransparency = false;
            this.avPhoneTelPortable.TabIndex = 3;
            this.avPhoneTelPortable.TextInterieur = "";
            // 
            // avPhoneTelBureau
            // 
            this.avPhoneTelBureau.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Normal;
            this.avPhoneTelBureau.Champs = "tel2";
            this.avPhoneTelBureau.FileSchema = this.TableSchema;
            this.avPhoneTelBureau.ForceColor = false;
            this.avPhoneTelBureau.Location = new System.Drawing.Point(9, 35);
            this.avPhoneTelBureau.Name = "avPhoneTelBureau";
            this.avPhoneTelBureau.Number = "";
            this.avPhoneTelBureau.Size = new System.Drawing.Size(141, 20);
            this.avPhoneTelBureau.SupportTransparency = false;
            this.avPhoneTelBureau.TabIndex = 2;
            this.avPhoneTelBureau.TextInterieur = "";
            // 
            // avPhoneTelAutre
            // 
            this.avPhoneTelAutre.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Normal;
            this.avPhoneTelAutre.Champs = "tel1";
            this.avPhoneTelAutre.FileSchema = this.SchemaAdresses;
            this.avPhoneTelAutre.ForceColor = false;
            this.avPhoneTelAutre.Location = new System.Drawing.Point(9, 74);
            this.avPhoneTelAutre.Name = "avPhoneTelAutre";
            this.avPhoneTelAutre.Number = "";
            this.avPhoneTelAutre.Size = new System.Drawing.Size(141, 20);
            this.avPhoneTelAutre.SupportTransparency = false;
            this.avPhoneTelAutre.TabIndex = 6;
            this.avPhoneTelAutre.TextInterieur = "";
            // 
            // vLabelFax
            // 
            this.vLabelFax.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelFax.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelFax.Location = new System.Drawing.Point(153, 56);
            this.vLabelFax.Name = "vLabelFax";
            this.vLabelFax.Size = new System.Drawing.Size(71, 16);
            this.vLabelFax.TabIndex = 5;
            this.vLabelFax.Text = "Fax";
            this.vLabelFax.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelTel3
            // 
            this.vLabelTel3.AutoSize = true;
            this.vLabelTel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelTel3.Location = new System.Drawing.Point(6, 58);
            this.vLabelTel3.Name = "vLabelTel3";
            this.vLabelTel3.Size = new System.Drawing.Size(91, 13);
            this.vLabelTel3.TabIndex = 4;
            this.vLabelTel3.Text = "Téléphone (autre)";
            this.vLabelTel3.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vTextBoxEMail
            // 
            this.vTextBoxEMail.Affichage = LienSGBDM.UIs.SchemaTextBox.TAffichage.Lower;
            this.vTextBoxEMail.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxEMail.ForceColor = false;
            this.vTextBoxEMail.Location = new System.Drawing.Point(9, 114);
            this.vTextBoxEMail.Name = "vTextBoxEMail";
            this.vTextBoxEMail.Size = new System.Drawing.Size(289, 20);
            this.vTextBoxEMail.SupportTransparency = false;
            this.vTextBoxEMail.TabIndex = 9;
            this.vTextBoxEMail.TextInterieur = "";
            // 
            // vLabelEMail
            // 
            this.vLabelEMail.AutoSize = true;
            this.vLabelEMail.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelEMail.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelEMail.Location = new System.Drawing.Point(6, 98);
            this.vLabelEMail.Name = "vLabelEMail";
            this.vLabelEMail.Size = new System.Drawing.Size(36, 13);
            this.vLabelEMail.TabIndex = 8;
            this.vLabelEMail.Text = "E-Mai&l";
            // 
            // vGroupBoxCoord
            // 
            this.vGroupBoxCoord.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxCoord.Controls.Add(this.avRechFileCPVille);
            this.vGroupBoxCoord.Controls.Add(this.avPays1);
            this.vGroupBoxCoord.Controls.Add(this.vButtonCheckNames);
            this.vGroupBoxCoord.Controls.Add(this.vLabelIdent);
            this.vGroupBoxCoord.Controls.Add(this.vLabelPays);
            this.vGroupBoxCoord.Controls.Add(this.vLabelNom);
            this.vGroupBoxCoord.Controls.Add(this.vTextBoxNom);
            this.vGroupBoxCoord.Controls.Add(this.vLabelPrenom);
            this.vGroupBoxCoord.Controls.Add(this.vTextBoxAdr3);
            this.vGroupBoxCoord.Controls.Add(this.vTextBoxPrenom);
            this.vGroupBoxCoord.Controls.Add(this.vTextBoxAdr2);
            this.vGroupBoxCoord.Controls.Add(this.vTextBoxIdent);
            this.vGroupBoxCoord.Controls.Add(this.vTextBoxAdr1);
            this.vGroupBoxCoord.Controls.Add(this.vLabelAdresse);
            this.vGroupBoxCoord.Controls.Add(this.vLabelCP);
            this.vGroupBoxCoord.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupBoxCoord.Location = new System.Drawing.Point(0, 0);
            this.vGroupBoxCoord.Name = "vGroupBoxCoord";
            this.vGroupBoxCoord.Size = new System.Drawing.Size(310, 211);
            this.vGroupBoxCoord.TabIndex = 0;
            this.vGroupBoxCoord.TabStop = false;
            this.vGroupBoxCoord.Text = "Coordonnées postales";
            // 
            // avRechFileCPVille
            // 
            this.avRechFileCPVille.BackColor = System.Drawing.SystemColors.Control;
            this.avRechFileCPVille.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeaderCPVilleCP,
            this.browseColumnHeaderCPVilleVille});
            this.avRechFileCPVille.FormSize = new System.Drawing.Size(0, 0);
            this.avRechFileCPVille.IgnoreRef = "";
            this.avRechFileCPVille.Location = new System.Drawing.Point(109, 156);
            this.avRechFileCPVille.ModeCreation = true;
            this.avRechFileCPVille.Name = "avRechFileCPVille";
            this.avRechFileCPVille.PreActiveRechereche = false;
            this.avRechFileCPVille.Size = new System.Drawing.Size(195, 21);
            this.avRechFileCPVille.TabIndex = 11;
            this.avRechFileCPVille.Titre = "";
            // 
            // browseColumnHeaderCPVilleCP
            // 
            this.browseColumnHeaderCPVilleCP.ChampSQL = "code_poste";
            this.browseColumnHeaderCPVilleCP.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderCPVilleCP.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderCPVilleCP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderCPVilleCP.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderCPVilleCP.IconPackImg = null;
            this.browseColumnHeaderCPVilleCP.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderCPVilleCP.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            // 
            // browseColumnHeaderCPVilleVille
            // 
            this.browseColumnHeaderCPVilleVille.ChampSQL = "ville";
            this.browseColumnHeaderCPVilleVille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderCPVilleVille.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderCPVilleVille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderCPVilleVille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderCPVilleVille.IconPackImg = null;
            this.browseColumnHeaderCPVilleVille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderCPVilleVille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            // 
            // avPays1
            // 
            this.avPays1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.avPays1.BackColor = System.Drawing.SystemColors.Control;
            this.avPays1.FormSize = new System.Drawing.Size(0, 0);
            this.avPays1.IgnoreRef = "";
            this.avPays1.Location = new System.Drawing.Point(79, 184);
            this.avPays1.Name = "avPays1";
            this.avPays1.PreActiveRechereche = false;
            this.avPays1.Size = new System.Drawing.Size(225, 21);
            this.avPays1.TabIndex = 13;
            this.avPays1.TableToUse = AvTextBox.AvRechFile.table.Pays;
            this.avPays1.Titre = "";
            // 
            // vButtonCheckNames
            // 
            this.vButtonCheckNames.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.vButtonCheckNames.IconSize = 32;
            this.vButtonCheckNames.ImageFromIconPack = null;
            this.vButtonCheckNames.Location = new System.Drawing.Point(174, 34);
            this.vButtonCheckNames.MultiLineLabel = true;
            this.vButtonCheckNames.Name = "vButtonCheckNames";
            this.vButtonCheckNames.Size = new System.Drawing.Size(21, 21);
            this.vButtonCheckNames.TabIndex = 5;
            this.vButtonCheckNames.TabStop = false;
            this.vButtonCheckNames.Text = "?";
            this.vButtonCheckNames.UseVisualStyleBackColor = true;
            this.vButtonCheckNames.Click += new System.EventHandler(this.vButtonCheckNames_Click);
            // 
            // browseColumnHeaderCPCP
            // 
            this.browseColumnHeaderCPCP.ChampSQL = "code_poste";
            this.browseColumnHeaderCPCP.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderCPCP.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderCPCP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderCPCP.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderCPCP.IconPackImg = null;
            this.browseColumnHeaderCPCP.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderCPCP.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            // 
            // browseColumnHeaderCPVille
            // 
            this.browseColumnHeaderCPVille.ChampSQL = "ville";
            this.browseColumnHeaderCPVille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderCPVille.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderCPVille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderCPVille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderCPVille.IconPackImg = null;
            this.browseColumnHeaderCPVille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderCPVille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            // 
            // browseColumnHeaderVilleCP
            // 
            this.browseColumnHeaderVilleCP.ChampSQL = "code_poste";
            this.browseColumnHeaderVilleCP.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderVilleCP.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderVilleCP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderVilleCP.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderVilleCP.IconPackImg = null;
            this.browseColumnHeaderVilleCP.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderVilleCP.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            // 
            // browseColumnHeaderVilleVille
            // 
            this.browseColumnHeaderVilleVille.ChampSQL = "ville";
            this.browseColumnHeaderVilleVille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderVilleVille.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderVilleVille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderVilleVille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderVilleVille.IconPackImg = null;
            this.browseColumnHeaderVilleVille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderVilleVille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            // 
            // browseColumnHeaderVil
            // 
            this.browseColumnHeaderVil.ChampSQL = "ville";
            this.browseColumnHeaderVil.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderVil.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderVil.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderVil.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderVil.IconPackImg = null;
            this.browseColumnHeaderVil.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderVil.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderVil.Text = "Ville";
            // 
            // browseColumnHeaderCode
            // 
            this.browseColumnHeaderCode.ChampSQL = "code_poste";
            this.browseColumnHeaderCode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderCode.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderCode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderCode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderCode.IconPackImg = null;
            this.browseColumnHeaderCode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderCode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderCode.Text = "Code postal";
            // 
            // fileCode_Postal
            // 
            this.fileCode_Postal.Table = "code_postal";
            // 
            // browseColumnHeaderCP
            // 
            this.browseColumnHeaderCP.ChampSQL = "code_poste";
            this.browseColumnHeaderCP.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderCP.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderCP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderCP.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderCP.IconPackImg = null;
            this.browseColumnHeaderCP.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderCP.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderCP.Text = "Code postal";
            // 
            // browseColumnHeaderVille
            // 
            this.browseColumnHeaderVille.ChampSQL = "ville";
            this.browseColumnHeaderVille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderVille.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderVille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderVille.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderVille.IconPackImg = null;
            this.browseColumnHeaderVille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderVille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeaderVille.Text = "Ville";
            // 
            // vLabelMagasin
            // 
            this.vLabelMagasin.AutoSize = true;
            this.vLabelMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMagasin.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMagasin.Location = new System.Drawing.Point(312, 4);
            this.vLabelMagasin.Name = "vLabelMagasin";
            this.vLabelMagasin.Size = new System.Drawing.Size(47, 13);
            this.vLabelMagasin.TabIndex = 4;
            this.vLabelMagasin.Text = "&Magasin";
            // 
            // vTextBoxCodeClient
            // 
            this.vTextBoxCodeClient.Champs = "code";
            this.vTextBoxCodeClient.FileSchema = this.fileCode;
            this.vTextBoxCodeClient.ForceColor = false;
            this.vTextBoxCodeClient.Location = new System.Drawing.Point(9, 19);
            this.vTextBoxCodeClient.Name = "vTextBoxCodeClient";
            this.vTextBoxCodeClient.Size = new System.Drawing.Size(147, 20);
            this.vTextBoxCodeClient.SupportTransparency = false;
            this.vTextBoxCodeClient.TabIndex = 1;
            this.vTextBoxCodeClient.TextInterieur = "";
            // 
            // fileCode
            // 
            this.fileCode.Table = "code";
            // 
            // vLabelCodeClient
            // 
            this.vLabelCodeClient.AutoSize = true;
            this.vLabelCodeClient.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelCodeClient.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelCodeClient.Location = new System.Drawing.Point(6, 4);
            this.vLabelCodeClient.Name = "vLabelCodeClient";
            this.vLabelCodeClient.Size = new System.Drawing.Size(60, 13);
            this.vLabelCodeClient.TabIndex = 0;
            this.vLabelCodeClient.Text = "Code client";
            // 
            // vLabelDateCrea
            // 
            this.vLabelDateCrea.AutoSize = true;
            this.vLabelDateCrea.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDateCrea.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDateCrea.Location = new System.Drawing.Point(159, 4);
            this.vLabelDateCrea.Name = "vLabelDateCrea";
            this.vLabelDateCrea.Size = new System.Drawing.Size(86, 13);
            this.vLabelDateCrea.TabIndex = 2;
            this.vLabelDateCrea.Text = "Date de création";
            // 
            // avDateCrea
            // 
            this.avDateCrea.BackColor = System.Drawing.SystemColors.Control;
            this.avDateCrea.DateMin = null;
            this.avDateCrea.Location = new System.Drawing.Point(162, 19);
            this.avDateCrea.Name = "avDateCrea";
            this.avDateCrea.Size = new System.Drawing.Size(147, 21);
            this.avDateCrea.TabIndex = 3;
            // 
            // vLabelTypeClient
            // 
            this.vLabelTypeClient.AutoSize = true;
            this.vLabelTypeClient.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTypeClient.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelTypeClient.Location = new System.Drawing.Point(465, 4);
            this.vLabelTypeClient.Name = "vLabelTypeClient";
            this.vLabelTypeClient.Size = new System.Drawing.Size(74, 13);
            this.vLabelTypeClient.TabIndex = 6;
            this.vLabelTypeClient.Text = "&Type du client";
            // 
            // vCombTypeClient
            // 
            this.vCombTypeClient.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vCombTypeClient.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vCombTypeClient.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vCombTypeClient.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vCombTypeClient.DropDownWidth = 83;
            this.vCombTypeClient.Enumeration = "DalvaFen.TypeClient,DalvaFen";
            this.vCombTypeClient.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vCombTypeClient.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vCombTypeClient.FormattingEnabled = true;
            this.vCombTypeClient.Location = new System.Drawing.Point(468, 19);
            this.vCombTypeClient.Name = "vCombTypeClient";
            this.vCombTypeClient.Size = new System.Drawing.Size(146, 21);
            this.vCombTypeClient.TabIndex = 7;
            // 
            // vGroupMain
            // 
            this.vGroupMain.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupMain.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupMain.Controls.Add(this.vCombTypeClient);
            this.vGroupMain.Controls.Add(this.vLabelTypeClient);
            this.vGroupMain.Controls.Add(this.avDateCrea);
            this.vGroupMain.Controls.Add(this.avRechercheMagasin);
            this.vGroupMain.Controls.Add(this.vLabelMagasin);
            this.vGroupMain.Controls.Add(this.vTextBoxCodeClient);
            this.vGroupMain.Controls.Add(this.vLabelCodeClient);
            this.vGroupMain.Controls.Add(this.vLabelDateCrea);
            this.vGroupMain.Location = new System.Drawing.Point(0, 0);
            this.vGroupMain.Name = "vGroupMain";
            this.vGroupMain.Size = new System.Drawing.Size(620, 44);
            this.vGroupMain.TabIndex = 2;
            this.vGroupMain.TabStop = false;
            // 
            // avRechercheMagasin
            // 
            this.avRechercheMagasin.BackColor = System.Drawing.SystemColors.Control;
            this.avRechercheMagasin.FormSize = new System.Drawing.Size(0, 0);
            this.avRechercheMagasin.IgnoreRef = "";
            this.avRechercheMagasin.Location = new System.Drawing.Point(315, 19);
            this.avRechercheMagasin.Name = "avRechercheMagasin";
            this.avRechercheMagasin.PreActiveRechereche = false;
            this.avRechercheMagasin.Size = new System.Drawing.Size(147, 21);
            this.avRechercheMagasin.TabIndex = 5;
            this.avRechercheMagasin.TableToUse = AvTextBox.AvRechFile.table.Magasin;
            this.avRechercheMagasin.Titre = "Magasins";
            // 
            // vSplitContainer1
            // 
            this.vSplitContainer1.Action = false;
            this.vSplitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.IsSplitterFixed = true;
            this.vSplitContainer1.Location = new System.Drawing.Point(0, 50);
            this.vSplitContainer1.Name = "vSplitContainer1";
            // 
            // vSplitContainer1.Panel1
            // 
            this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel1.Controls.Add(this.vGroupBoxCoord);
            // 
            // vSplitContainer1.Panel2
            // 
            this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel2.Controls.Add(this.vGroupBoxCoordTel);
            this.vSplitContainer1.Panel2.Controls.Add(this.vGroupBoxCriteres);
            this.vSplitContainer1.SavOrientation = false;
            this.vSplitContainer1.Size = new System.Drawing.Size(620, 211);
            this.vSplitContainer1.SplitterDistance = 310;
            this.vSplitContainer1.TabIndex = 0;
            this.vSplitContainer1.TabStop = false;
            // 
            // ClientsModif
            // 
            this.AfterCreation += new System.EventHandler<TemplateRecord.EventArgsNoReturns>(this.ClientsModif_AfterCreation);
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vSplitContainer1);
            this.Controls.Add(this.vGroupMain);
            this.Controls.Add(this.vTabFormConteneur);
            this.MinimumSize = new System.Drawing.Size(620, 505);
            this.Name = "ClientsModif";
            this.ParentResizable = true;
            this.Size = new System.Drawing.Size(620, 505);
            this.Resize += new System.EventHandler(this.ClientsModif_Resize);
            this.vTabFormConteneur.ResumeLayout(false);
            this.vTabPage1.ResumeLayout(false);
            this.vGroupeCarte.ResumeLayout(false);
            this.vGroupBoxInfosComp.ResumeLayout(false);
            this.vGroupBoxSexe.ResumeLayout(false);
            this.vGroupBoxSexe.PerformLayout();
            this.vGroupBoxCriteres.ResumeLayout(false);
            this.vGroupBoxCoordTel.ResumeLayout(false);
            this.vGroupBoxCoordTel.PerformLayout();
            this.vGroupBoxCoord.ResumeLayout(false);
            this.vGroupBoxCoord.PerformLayout();
            this.vGroupMain.ResumeLayout(false);
            this.vGroupMain.PerformLayout();
            this.vSplitContainer1.Panel1.ResumeLayout(false);
            this.vSplitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
            this.vSplitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
