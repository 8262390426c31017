namespace ECompta
{
    partial class ComptaOptions
    {
        /// <summary> 
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private AvControl.AvMultiMag avMultiMag1;
        private AvTextBox.AvListEnum avListEnum1;
        private MelnoBex.VTabControl vTabControl1;
        private MelnoBex.VTabPage vTabPage1;
        private MelnoBex.VTabControl vTabControl2;
        private MelnoBex.VTabPage vTabPage2;
        private CronDesigner.LocalControls.SendWorkControl sendWorkControl1;
        private MelnoBex.VLabel vLabel1;
        private MelnoBex.VCheckBox vForce;
        private MelnoBex.VLabel vLabel2;
        private ObnoTor.AvDate avDateDeb;
        private ObnoTor.AvDate avDateFin;
        private MelnoBex.VCheckBox vEntête;
        private MelnoBex.VTextBox vTextBox1;
        private MelnoBex.VLabel vLabel3;
        private MelnoBex.VCheckBox vEntVte;
        private MelnoBex.VCheckBox vUTF8;
        private MelnoBex.VCheckBox vCheckBoxIncludeFCRegl;
        private MelnoBex.AvComboBoxEnum avComboBoxEnum1;
        private MelnoBex.VLabel vLabel4;
        private MelnoBex.VLabel lMonnaie;
        private MelnoBex.VTextBox vMonnaies;
        private MelnoBex.VLabel vLabel5;
        private MelnoBex.VTextBox vDecimal;
        private MelnoBex.VLabel vLabel6;
        public MelnoBex.VTextBox vExtension;


        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.avMultiMag1 = new AvControl.AvMultiMag();
            this.avListEnum1 = new AvTextBox.AvListEnum();
            this.vTabControl1 = new MelnoBex.VTabControl();
            this.vTabPage1 = new MelnoBex.VTabPage();
            this.vTabControl2 = new MelnoBex.VTabControl();
            this.vTabPage2 = new MelnoBex.VTabPage();
            this.sendWorkControl1 = new CronDesigner.LocalControls.SendWorkControl();
            this.vLabel1 = new MelnoBex.VLabel();
            this.vForce = new MelnoBex.VCheckBox();
            this.vLabel2 = new MelnoBex.VLabel();
            this.avDateDeb = new ObnoTor.AvDate();
            this.avDateFin = new ObnoTor.AvDate();
            this.vEntête = new MelnoBex.VCheckBox();
            this.vTextBox1 = new MelnoBex.VTextBox();
            this.vLabel3 = new MelnoBex.VLabel();
            this.vEntVte = new MelnoBex.VCheckBox();
            this.vUTF8 = new MelnoBex.VCheckBox();
            this.vCheckBoxIncludeFCRegl = new MelnoBex.VCheckBox();
            this.avComboBoxEnum1 = new MelnoBex.AvComboBoxEnum();
            this.vLabel4 = new MelnoBex.VLabel();
            this.lMonnaie = new MelnoBex.VLabel();
            this.vMonnaies = new MelnoBex.VTextBox();
            this.vExtension = new MelnoBex.VTextBox();
            this.vLabel5 = new MelnoBex.VLabel();
            this.vDecimal = new MelnoBex.VTextBox();
            this.vLabel6 = new MelnoBex.VLabel();
            this.vTabControl1.SuspendLayout();
            this.vTabPage1.SuspendLayout();
            this.vTabControl2.SuspendLayout();
            this.vTabPage2.SuspendLayout();
            this.SuspendLayout();
            // 
            // avMultiMag1
            // 
            this.avMultiMag1.BackColor = System.Drawing.SystemColors.Control;
            this.avMultiMag1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.avMultiMag1.Location = new System.Drawing.Point(0, 0);
            this.avMultiMag1.Name = "avMultiMag1";
            this.avMultiMag1.Size = new System.Drawing.Size(646, 257);
            this.avMultiMag1.TabIndex = 0;
            // 
            // avListEnum1
            // 
            this.avListEnum1.AllowDrop = true;
            this.avListEnum1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avListEnum1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            Listes.ORecherche oRecherche32 = new Listes.ORecherche();
            oRecherche32.OrdreCroissant = true;
            Listes.ORecherche oRecherche33 = new Listes.ORecherche();
            oRecherche33.ColonneRecherche = null;
            oRecherche33.OrdreCroissant = true;
            Listes.ORecherche oRecherche34 = new Listes.ORecherche();
            oRecherche34.ColonneRecherche = null;
            oRecherche34.OrdreCroissant = true;
            Listes.ORecherche oRecherche35 = new Listes.ORecherche();
            oRecherche35.ColonneRecherche = null;
            oRecherche35.OrdreCroissant = true;
            Listes.ORecherche oRecherche36 = new Listes.ORecherche();
            oRecherche36.ColonneRecherche = null;
            oRecherche36.OrdreCroissant = true;
            Listes.ORecherche oRecherche37 = new Listes.ORecherche();
            oRecherche37.ColonneRecherche = null;
            oRecherche37.OrdreCroissant = true;
            Listes.ORecherche oRecherche38 = new Listes.ORecherche();
            oRecherche38.ColonneRecherche = null;
            oRecherche38.OrdreCroissant = true;
            Listes.ORecherche oRecherche39 = new Listes.ORecherche();
            oRecherche39.ColonneRecherche = null;
            oRecherche39.OrdreCroissant = true;
            Listes.ORecherche oRecherche40 = new Listes.ORecherche();
            oRecherche40.ColonneRecherche = null;
            oRecherche40.OrdreCroissant = true;
            Listes.ORecherche oRecherche41 = new Listes.ORecherche();
            oRecherche41.ColonneRecherche = null;
            oRecherche41.OrdreCroissant = true;
            Listes.ORecherche oRecherche42 = new Listes.ORecherche();
            oRecherche42.ColonneRecherche = null;
            oRecherche42.OrdreCroissant = true;
            Listes.ORecherche oRecherche43 = new Listes.ORecherche();
            oRecherche43.ColonneRecherche = null;
            oRecherche43.OrdreCroissant = true;
            Listes.ORecherche oRecherche44 = new Listes.ORecherche();
            oRecherche44.ColonneRecherche = null;
            oRecherche44.OrdreCroissant = true;
            Listes.ORecherche oRecherche45 = new Listes.ORecherche();
            oRecherche45.ColonneRecherche = null;
            oRecherche45.OrdreCroissant = true;
            Listes.ORecherche oRecherche46 = new Listes.ORecherche();
            oRecherche46.ColonneRecherche = null;
            oRecherche46.OrdreCroissant = true;
            Listes.ORecherche oRecherche47 = new Listes.ORecherche();
            oRecherche47.ColonneRecherche = null;
            oRecherche47.OrdreCroissant = true;
            Listes.ORecherche oRecherche48 = new Listes.ORecherche();
            oRecherche48.ColonneRecherche = null;
            oRecherche48.OrdreCroissant = true;
            Listes.ORecherche oRecherche49 = new Listes.ORecherche();
            oRecherche49.ColonneRecherche = null;
            oRecherche49.OrdreCroissant = true;
            this.avListEnum1.ColonnesRecherche.Add(oRecherche32);
            this.avListEnum1.ColonnesRecherche.Add(oRecherche33);
            this.avListEnum1.ColonnesRecherche.Add(oRecherche34);
            this.avListEnum1.ColonnesRecherche.Add(oRecherche35);
            this.avListEnum1.ColonnesRecherche.Add(oRecherche36);
            this.avListEnum1.ColonnesRecherche.Add(oRecherche37);
            this.avListEnum1.ColonnesRecherche.Add(oRecherche38);
            this.avListEnum1.ColonnesRecherche.Add(oRecherche39);
            this.avListEnum1.ColonnesRecherche.Add(oRecherche40);
            this.avListEnum1.ColonnesRecherche.Add(oRecherche41);
            this.avListEnum1.ColonnesRecherche.Add(oRecherche42);
            this.avListEnum1.ColonnesRecherche.Add(oRecherche43);
            this.avListEnum1.ColonnesRecherche.Add(oRecherche44);
            this.avListEnum1.ColonnesRecherche.Add(oRecherche45);
            this.avListEnum1.ColonnesRecherche.Add(oRecherche46);
            this.avListEnum1.ColonnesRecherche.Add(oRecherche47);
            this.avListEnum1.ColonnesRecherche.Add(oRecherche48);
            this.avListEnum1.ColonnesRecherche.Add(oRecherche49);
            this.avListEnum1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.avListEnum1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.avListEnum1.ColorGrille = System.Drawing.Color.LightGray;
            this.avListEnum1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
            this.avListEnum1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.avListEnum1.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
            this.avListEnum1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.avListEnum1.ColumnMove = false;
            this.avListEnum1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.avListEnum1.DoubleClic = null;
            this.avListEnum1.Enumeration = "DalvaFen.JournauxCompta, DalvaFen";
            this.avListEnum1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avListEnum1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avListEnum1.GrillVertical = false;
            this.avListEnum1.HeaderCliquable = false;
            this.avListEnum1.HeaderVisible = false;
            this.avListEnum1.Location = new System.Drawing.Point(0, 0);
            this.avListEnum1.Name = "avListEnum1";
            this.avListEnum1.SelectedItem = DalvaFen.JournauxCompta.Vente;
            this.avListEnum1.Size = new System.Drawing.Size(263, 101);
            this.avListEnum1.TabIndex = 1;
            this.avListEnum1.TailleHeader = 20;
            this.avListEnum1.Tailleligne = 18;
            this.avListEnum1.TailleSupHeader = 20;
            this.avListEnum1.Text = "avListEnum1";
            this.avListEnum1.TreeColumn = null;
            this.avListEnum1.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.avListEnum1_EvCheckBoxChange);
            // 
            // vTabControl1
            // 
            this.vTabControl1.Controls.Add(this.vTabPage1);
            this.vTabControl1.Location = new System.Drawing.Point(0, 0);
            this.vTabControl1.Name = "vTabControl1";
            this.vTabControl1.SelectedIndex = 0;
            this.vTabControl1.Size = new System.Drawing.Size(271, 127);
            this.vTabControl1.TabIndex = 3;
            // 
            // vTabPage1
            // 
            this.vTabPage1.Controls.Add(this.avListEnum1);
            this.vTabPage1.Location = new System.Drawing.Point(4, 22);
            this.vTabPage1.Name = "vTabPage1";
            this.vTabPage1.Size = new System.Drawing.Size(263, 101);
            this.vTabPage1.TabIndex = 0;
            this.vTabPage1.Text = "Journaux à exporter";
            // 
            // vTabControl2
            // 
            this.vTabControl2.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabControl2.Controls.Add(this.vTabPage2);
            this.vTabControl2.Location = new System.Drawing.Point(0, 380);
            this.vTabControl2.Name = "vTabControl2";
            this.vTabControl2.SelectedIndex = 0;
            this.vTabControl2.Size = new System.Drawing.Size(654, 283);
            this.vTabControl2.TabIndex = 4;
            // 
            // vTabPage2
            // 
            this.vTabPage2.Controls.Add(this.avMultiMag1);
            this.vTabPage2.Location = new System.Drawing.Point(4, 22);
            this.vTabPage2.Name = "vTabPage2";
            this.vTabPage2.Size = new System.Drawing.Size(646, 257);
            this.vTabPage2.TabIndex = 0;
            this.vTabPage2.Text = "Magasin d\'exportation";
            // 
            // sendWorkControl1
            // 
            this.sendWorkControl1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.sendWorkControl1.AutoName = true;
            this.sendWorkControl1.BackColor = System.Drawing.SystemColors.Control;
            this.sendWorkControl1.Compression = true;
            this.sendWorkControl1.Destinataires = "";
            this.sendWorkControl1.EMail = "";
            this.sendWorkControl1.Filename = "Automatique";
            this.sendWorkControl1.FilePath = "";
            this.sendWorkControl1.Location = new System.Drawing.Point(277, 0);
            this.sendWorkControl1.Name = "sendWorkControl1";
            this.sendWorkControl1.SaisieFilename = false;
            this.sendWorkControl1.SelectedMethod = RepGestionBase.Utilitaire.TacheCron.SendWorkMethods.FTP;
            this.sendWorkControl1.Size = new System.Drawing.Size(377, 350);
            this.sendWorkControl1.Subject = "";
            this.sendWorkControl1.TabIndex = 28;
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(-3, 353);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(140, 21);
            this.vLabel1.TabIndex = 29;
            this.vLabel1.Text = "Date début";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vForce
            // 
            this.vForce.AutoSize = true;
            this.vForce.BackColor = System.Drawing.SystemColors.Control;
            this.vForce.ImageFromIconPack = null;
            this.vForce.Location = new System.Drawing.Point(0, 333);
            this.vForce.Name = "vForce";
            this.vForce.Size = new System.Drawing.Size(115, 17);
            this.vForce.TabIndex = 30;
            this.vForce.Text = "Forcer l\'exportation";
            this.vForce.UseVisualStyleBackColor = true;
            this.vForce.CheckedChanged += new System.EventHandler(this.vForce_CheckedChanged);
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(277, 353);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(157, 21);
            this.vLabel2.TabIndex = 31;
            this.vLabel2.Text = "Date de fin";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // avDateDeb
            // 
            this.avDateDeb.BackColor = System.Drawing.SystemColors.Control;
            this.avDateDeb.DateMin = null;
            this.avDateDeb.Enabled = false;
            this.avDateDeb.Location = new System.Drawing.Point(170, 353);
            this.avDateDeb.Name = "avDateDeb";
            this.avDateDeb.Size = new System.Drawing.Size(101, 21);
            this.avDateDeb.TabIndex = 32;
            // 
            // avDateFin
            // 
            this.avDateFin.BackColor = System.Drawing.SystemColors.Control;
            this.avDateFin.DateMin = this.avDateDeb;
            this.avDateFin.Enabled = false;
            this.avDateFin.Location = new System.Drawing.Point(473, 353);
            this.avDateFin.Name = "avDateFin";
            this.avDateFin.Size = new System.Drawing.Size(101, 21);
            this.avDateFin.TabIndex = 33;
            // 
            // vEntête
            // 
            this.vEntête.AutoSize = true;
            this.vEntête.BackColor = System.Drawing.SystemColors.Control;
            this.vEntête.ImageFromIconPack = null;
            this.vEntête.Location = new System.Drawing.Point(168, 133);
            this.vEntête.Name = "vEntête";
            this.vEntête.Size = new System.Drawing.Size(103, 17);
            this.vEntête.TabIndex = 34;
            this.vEntête.Text = "Entête de fichier";
            this.vEntête.UseVisualStyleBackColor = true;
            // 
            // vTextBox1
            // 
            this.vTextBox1.ForceColor = false;
            this.vTextBox1.Location = new System.Drawing.Point(171, 179);
            this.vTextBox1.Name = "vTextBox1";
            this.vTextBox1.Size = new System.Drawing.Size(100, 20);
            this.vTextBox1.TabIndex = 35;
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(-3, 179);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(157, 21);
            this.vLabel3.TabIndex = 36;
            this.vLabel3.Text = "Format de la date";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vEntVte
            // 
            this.vEntVte.AutoSize = true;
            this.vEntVte.BackColor = System.Drawing.SystemColors.Control;
            this.vEntVte.ImageFromIconPack = null;
            this.vEntVte.Location = new System.Drawing.Point(0, 156);
            this.vEntVte.Name = "vEntVte";
            this.vEntVte.Size = new System.Drawing.Size(156, 17);
            this.vEntVte.TabIndex = 37;
            this.vEntVte.Text = "Cumul par entête de ventes";
            this.vEntVte.UseVisualStyleBackColor = true;
            // 
            // vUTF8
            // 
            this.vUTF8.AutoSize = true;
            this.vUTF8.BackColor = System.Drawing.SystemColors.Control;
            this.vUTF8.ImageFromIconPack = null;
            this.vUTF8.Location = new System.Drawing.Point(0, 133);
            this.vUTF8.Name = "vUTF8";
            this.vUTF8.Size = new System.Drawing.Size(124, 17);
            this.vUTF8.TabIndex = 38;
            this.vUTF8.Text = "Exportation en UTF8";
            this.vUTF8.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxIncludeFCRegl
            // 
            this.vCheckBoxIncludeFCRegl.AutoSize = true;
            this.vCheckBoxIncludeFCRegl.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxIncludeFCRegl.ImageFromIconPack = null;
            this.vCheckBoxIncludeFCRegl.Location = new System.Drawing.Point(0, 310);
            this.vCheckBoxIncludeFCRegl.Name = "vCheckBoxIncludeFCRegl";
            this.vCheckBoxIncludeFCRegl.Size = new System.Drawing.Size(241, 17);
            this.vCheckBoxIncludeFCRegl.TabIndex = 39;
            this.vCheckBoxIncludeFCRegl.Text = "Inclure les frais de caisse avec les règlements";
            this.vCheckBoxIncludeFCRegl.UseVisualStyleBackColor = true;
            // 
            // avComboBoxEnum1
            // 
            this.avComboBoxEnum1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnum1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnum1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnum1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnum1.DropDownWidth = 75;
            this.avComboBoxEnum1.Enumeration = "valsaNo.FormatCompta,piu-ECompta";
            this.avComboBoxEnum1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.FormattingEnabled = true;
            this.avComboBoxEnum1.Location = new System.Drawing.Point(171, 205);
            this.avComboBoxEnum1.Name = "avComboBoxEnum1";
            this.avComboBoxEnum1.Size = new System.Drawing.Size(100, 21);
            this.avComboBoxEnum1.TabIndex = 40;
            this.avComboBoxEnum1.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnum1_SelectedIndexChanged);
            // 
            // vLabel4
            // 
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(-3, 205);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(118, 21);
            this.vLabel4.TabIndex = 41;
            this.vLabel4.Text = "Format de l\'export";
            this.vLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // lMonnaie
            // 
            this.lMonnaie.BackColor = System.Drawing.SystemColors.Control;
            this.lMonnaie.ForeColor = System.Drawing.SystemColors.WindowText;
            this.lMonnaie.Location = new System.Drawing.Point(-3, 232);
            this.lMonnaie.Name = "lMonnaie";
            this.lMonnaie.Size = new System.Drawing.Size(118, 21);
            this.lMonnaie.TabIndex = 42;
            this.lMonnaie.Text = "Monnaie";
            this.lMonnaie.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vMonnaies
            // 
            this.vMonnaies.ForceColor = false;
            this.vMonnaies.Location = new System.Drawing.Point(171, 232);
            this.vMonnaies.Name = "vMonnaies";
            this.vMonnaies.Size = new System.Drawing.Size(100, 20);
            this.vMonnaies.TabIndex = 43;
            // 
            // vExtension
            // 
            this.vExtension.ForceColor = false;
            this.vExtension.Location = new System.Drawing.Point(171, 258);
            this.vExtension.Name = "vExtension";
            this.vExtension.Size = new System.Drawing.Size(100, 20);
            this.vExtension.TabIndex = 45;
            // 
            // vLabel5
            // 
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(-3, 257);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(149, 21);
            this.vLabel5.TabIndex = 44;
            this.vLabel5.Text = "Extension de fin de fichier";
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vDecimal
            // 
            this.vDecimal.ForceColor = false;
            this.vDecimal.Location = new System.Drawing.Point(171, 284);
            this.vDecimal.Name = "vDecimal";
            this.vDecimal.Size = new System.Drawing.Size(100, 20);
            this.vDecimal.TabIndex = 47;
            // 
            // vLabel6
            // 
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel6.Location = new System.Drawing.Point(-3, 284);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(118, 21);
            this.vLabel6.TabIndex = 46;
            this.vLabel6.Text = "Séparateur décimal";
            this.vLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ComptaOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vDecimal);
            this.Controls.Add(this.vLabel6);
            this.Controls.Add(this.vExtension);
            this.Controls.Add(this.vLabel5);
            this.Controls.Add(this.vMonnaies);
            this.Controls.Add(this.lMonnaie);
            this.Controls.Add(this.vLabel4);
            this.Controls.Add(this.avComboBoxEnum1);
            this.Controls.Add(this.vCheckBoxIncludeFCRegl);
            this.Controls.Add(this.vUTF8);
            this.Controls.Add(this.vEntVte);
            this.Controls.Add(this.vLabel3);
            this.Controls.Add(this.vTextBox1);
            this.Controls.Add(this.vEntête);
            this.Controls.Add(this.avDateFin);
            this.Controls.Add(this.avDateDeb);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.vForce);
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.sendWorkControl1);
            this.Controls.Add(this.vTabControl2);
            this.Controls.Add(this.vTabControl1);
            this.Name = "ComptaOptions";
            this.Size = new System.Drawing.Size(654, 663);
            this.vTabControl1.ResumeLayout(false);
            this.vTabPage1.ResumeLayout(false);
            this.vTabControl2.ResumeLayout(false);
            this.vTabPage2.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

    }
}
