namespace Referencier.Utilitaires
{
    partial class ArgsExportationEDI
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

        private void InitializeComponent()
        {
            this.vLabel1 = new MelnoBex.VLabel();
            this.avTypeExport = new MelnoBex.AvComboBoxEnum();
            this.vLabel2 = new MelnoBex.VLabel();
            this.avFournisseur = new AvTextBox.AvRechFile();
            this.vLabel3 = new MelnoBex.VLabel();
            this.vEmetteur = new MelnoBex.VTextBox();
            this.vLabel4 = new MelnoBex.VLabel();
            this.vDestinataire = new MelnoBex.VTextBox();
            this.vLabel5 = new MelnoBex.VLabel();
            this.vDate = new MelnoBex.VTextBox();
            this.vLabel6 = new MelnoBex.VLabel();
            this.vXJour = new MelnoBex.VNumericUpDown();
            this.vMessageEdi = new MelnoBex.VCheckBox();
            this.sendWorkControl1 = new CronDesigner.LocalControls.SendWorkControl();
            this.vLabel7 = new MelnoBex.VLabel();
            this.bMagasin = new BMagasin();
            this.bColMagasin = new Listes.BColumnHeader();
            this.bColIdentification = new Listes.BColumnHeader();
            this.bColCodeInterne = new Listes.BColumnHeader();
            this.bColCodeArticle = new Listes.BColumnHeader();
            this.bColCodeVte = new Listes.BColumnHeader();
            this.bColCodeX47 = new Listes.BColumnHeader();
            this.vLabel8 = new MelnoBex.VLabel();
            this.bMarque = new Listes.BrowseMem<mellaNia.TacheCron.CronArgsExportEDI.DonneParMarque>();
            this.bColMarque = new Listes.BColumnHeader();
            this.bColIdentFournisseur = new Listes.BColumnHeader();
            ((System.ComponentModel.ISupportInitialize)(this.vXJour)).BeginInit();
            this.SuspendLayout();
            // 
            // vLabel1
            // 
            this.vLabel1.Location = new System.Drawing.Point(3, 3);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(160, 21);
            this.vLabel1.Text = "Type d'exportation";
            this.vLabel1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // avTypeExport
            // 
            this.avTypeExport.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avTypeExport.Enumeration = "mellaNia.ExportationEDI.TypeExportEdit, mellaNia";
            this.avTypeExport.FormattingEnabled = true;
            this.avTypeExport.Location = new System.Drawing.Point(166, 3);
            this.avTypeExport.Name = "avTypeExport";
            this.avTypeExport.Size = new System.Drawing.Size(200, 21);
            this.avTypeExport.TabIndex = 0;
            // 
            // vLabel2
            // 
            this.vLabel2.Location = new System.Drawing.Point(3, 30);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(160, 21);
            this.vLabel2.Text = "Fournisseur";
            this.vLabel2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // avFournisseur
            // 
            this.avFournisseur.Location = new System.Drawing.Point(166, 30);
            this.avFournisseur.Name = "avFournisseur";
            this.avFournisseur.Size = new System.Drawing.Size(200, 21);
            this.avFournisseur.TabIndex = 1;
            this.avFournisseur.TableToUse = AvTextBox.AvRechFile.table.Fournisseur;
            this.avFournisseur.DataValidated += new System.EventHandler(this.avFournisseur_DataValidated);
            // 
            // vLabel3
            // 
            this.vLabel3.Location = new System.Drawing.Point(3, 57);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(160, 21);
            this.vLabel3.Text = "Identification de l'émetteur";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vEmetteur
            // 
            this.vEmetteur.Location = new System.Drawing.Point(166, 57);
            this.vEmetteur.Name = "vEmetteur";
            this.vEmetteur.Size = new System.Drawing.Size(200, 20);
            this.vEmetteur.TabIndex = 2;
            // 
            // vLabel4
            // 
            this.vLabel4.Location = new System.Drawing.Point(3, 84);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(160, 21);
            this.vLabel4.Text = "Identification du destinataire";
            this.vLabel4.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vDestinataire
            // 
            this.vDestinataire.Location = new System.Drawing.Point(166, 84);
            this.vDestinataire.Name = "vDestinataire";
            this.vDestinataire.Size = new System.Drawing.Size(200, 20);
            this.vDestinataire.TabIndex = 3;
            // 
            // vLabel5
            // 
            this.vLabel5.Location = new System.Drawing.Point(3, 111);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(160, 21);
            this.vLabel5.Text = "Date du rapport";
            this.vLabel5.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vDate
            // 
            this.vDate.Location = new System.Drawing.Point(166, 111);
            this.vDate.Name = "vDate";
            this.vDate.Size = new System.Drawing.Size(200, 20);
            this.vDate.TabIndex = 4;
            // 
            // vLabel6
            // 
            this.vLabel6.Location = new System.Drawing.Point(3, 138);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(160, 21);
            this.vLabel6.Text = "Jours avant la date";
            this.vLabel6.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vXJour
            // 
            this.vXJour.Location = new System.Drawing.Point(166, 138);
            this.vXJour.Maximum = new decimal(new int[] { 3660, 0, 0, 0 });
            this.vXJour.Name = "vXJour";
            this.vXJour.Size = new System.Drawing.Size(80, 20);
            this.vXJour.TabIndex = 5;
            // 
            // vMessageEdi
            // 
            this.vMessageEdi.Location = new System.Drawing.Point(3, 165);
            this.vMessageEdi.Name = "vMessageEdi";
            this.vMessageEdi.Size = new System.Drawing.Size(363, 21);
            this.vMessageEdi.TabIndex = 6;
            this.vMessageEdi.Text = "Message EDI dans le corps de l'e-mail";
            // 
            // sendWorkControl1
            // 
            this.sendWorkControl1.Location = new System.Drawing.Point(380, 3);
            this.sendWorkControl1.Name = "sendWorkControl1";
            this.sendWorkControl1.Size = new System.Drawing.Size(392, 190);
            this.sendWorkControl1.TabIndex = 7;
            // 
            // vLabel7
            // 
            this.vLabel7.Location = new System.Drawing.Point(3, 196);
            this.vLabel7.Name = "vLabel7";
            this.vLabel7.Size = new System.Drawing.Size(363, 21);
            this.vLabel7.Text = "Correspondances des magasins";
            this.vLabel7.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bColMagasin
            // 
            this.bColMagasin.CheckBox = true;
            this.bColMagasin.ListView = this.bMagasin;
            this.bColMagasin.PosIndex = 0;
            this.bColMagasin.Text = "Magasin";
            this.bColMagasin.Width = 190;
            // 
            // bColIdentification
            // 
            this.bColIdentification.ColonneEdit = true;
            this.bColIdentification.FormatChamp = Listes.ColumnCasing.Normal;
            this.bColIdentification.ListView = this.bMagasin;
            this.bColIdentification.PosIndex = 1;
            this.bColIdentification.Text = "Code EDI";
            this.bColIdentification.Width = 110;
            // 
            // bColCodeInterne
            // 
            this.bColCodeInterne.ColonneEdit = true;
            this.bColCodeInterne.FormatChamp = Listes.ColumnCasing.Normal;
            this.bColCodeInterne.ListView = this.bMagasin;
            this.bColCodeInterne.PosIndex = 2;
            this.bColCodeInterne.Text = "Code interne (API)";
            this.bColCodeInterne.Width = 115;
            // 
            // bColCodeArticle
            // 
            this.bColCodeArticle.ColonneEdit = true;
            this.bColCodeArticle.FormatChamp = Listes.ColumnCasing.Normal;
            this.bColCodeArticle.ListView = this.bMagasin;
            this.bColCodeArticle.PosIndex = 3;
            this.bColCodeArticle.Text = "Code article (ZZZ)";
            this.bColCodeArticle.Width = 115;
            // 
            // bColCodeVte
            // 
            this.bColCodeVte.ColonneEdit = true;
            this.bColCodeVte.FormatChamp = Listes.ColumnCasing.Normal;
            this.bColCodeVte.ListView = this.bMagasin;
            this.bColCodeVte.PosIndex = 4;
            this.bColCodeVte.Text = "Code vente (FG)";
            this.bColCodeVte.Width = 115;
            // 
            // bColCodeX47
            // 
            this.bColCodeX47.ColonneEdit = true;
            this.bColCodeX47.FormatChamp = Listes.ColumnCasing.Normal;
            this.bColCodeX47.ListView = this.bMagasin;
            this.bColCodeX47.PosIndex = 5;
            this.bColCodeX47.Text = "Code X47";
            this.bColCodeX47.Width = 115;
            // 
            // bMagasin
            // 
            this.bMagasin.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.bMagasin.Columns.AddRange(new Listes.BColumnHeader[] { this.bColMagasin, this.bColIdentification, this.bColCodeInterne, this.bColCodeArticle, this.bColCodeVte, this.bColCodeX47 });
            this.bMagasin.Location = new System.Drawing.Point(3, 220);
            this.bMagasin.MonoLecture = true;
            this.bMagasin.Name = "bMagasin";
            this.bMagasin.SaisieBox = true;
            this.bMagasin.Size = new System.Drawing.Size(769, 180);
            this.bMagasin.TabIndex = 8;
            // 
            // vLabel8
            // 
            this.vLabel8.Location = new System.Drawing.Point(3, 406);
            this.vLabel8.Name = "vLabel8";
            this.vLabel8.Size = new System.Drawing.Size(363, 21);
            this.vLabel8.Text = "Marques du fournisseur";
            this.vLabel8.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // bColMarque
            // 
            this.bColMarque.CheckBox = true;
            this.bColMarque.ListView = this.bMarque;
            this.bColMarque.PosIndex = 0;
            this.bColMarque.Text = "Marque";
            this.bColMarque.Width = 190;
            // 
            // bColIdentFournisseur
            // 
            this.bColIdentFournisseur.ColonneEdit = true;
            this.bColIdentFournisseur.FormatChamp = Listes.ColumnCasing.Normal;
            this.bColIdentFournisseur.ListView = this.bMarque;
            this.bColIdentFournisseur.PosIndex = 1;
            this.bColIdentFournisseur.Text = "Code EDI du fournisseur";
            this.bColIdentFournisseur.Width = 150;
            // 
            // bMarque
            // 
            this.bMarque.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.bMarque.Columns.AddRange(new Listes.BColumnHeader[] { this.bColMarque, this.bColIdentFournisseur });
            this.bMarque.Location = new System.Drawing.Point(3, 430);
            this.bMarque.Name = "bMarque";
            this.bMarque.SaisieBox = true;
            this.bMarque.Size = new System.Drawing.Size(769, 130);
            this.bMarque.TabIndex = 9;
            this.bMarque.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.bMarque_EvCheckBoxChange);
            this.bMarque.ValideChampSaisie += new Listes.BListView.PEdit(this.bMarque_ValideChampSaisie);
            // 
            // ArgsExportationEDI
            // 
            this.Controls.Add(this.vLabel1);
            this.Controls.Add(this.avTypeExport);
            this.Controls.Add(this.vLabel2);
            this.Controls.Add(this.avFournisseur);
            this.Controls.Add(this.vLabel3);
            this.Controls.Add(this.vEmetteur);
            this.Controls.Add(this.vLabel4);
            this.Controls.Add(this.vDestinataire);
            this.Controls.Add(this.vLabel5);
            this.Controls.Add(this.vDate);
            this.Controls.Add(this.vLabel6);
            this.Controls.Add(this.vXJour);
            this.Controls.Add(this.vMessageEdi);
            this.Controls.Add(this.sendWorkControl1);
            this.Controls.Add(this.vLabel7);
            this.Controls.Add(this.bMagasin);
            this.Controls.Add(this.vLabel8);
            this.Controls.Add(this.bMarque);
            this.MinimumSize = new System.Drawing.Size(775, 563);
            this.Name = "ArgsExportationEDI";
            this.Size = new System.Drawing.Size(775, 563);
            ((System.ComponentModel.ISupportInitialize)(this.vXJour)).EndInit();
            this.ResumeLayout(false);
        }

        private MelnoBex.VLabel vLabel1;
        private MelnoBex.AvComboBoxEnum avTypeExport;
        private MelnoBex.VLabel vLabel2;
        private AvTextBox.AvRechFile avFournisseur;
        private MelnoBex.VLabel vLabel3;
        private MelnoBex.VTextBox vEmetteur;
        private MelnoBex.VLabel vLabel4;
        private MelnoBex.VTextBox vDestinataire;
        private MelnoBex.VLabel vLabel5;
        private MelnoBex.VTextBox vDate;
        private MelnoBex.VLabel vLabel6;
        private MelnoBex.VNumericUpDown vXJour;
        private MelnoBex.VCheckBox vMessageEdi;
        private CronDesigner.LocalControls.SendWorkControl sendWorkControl1;
        private MelnoBex.VLabel vLabel7;
        private BMagasin bMagasin;
        private Listes.BColumnHeader bColMagasin;
        private Listes.BColumnHeader bColIdentification;
        private Listes.BColumnHeader bColCodeInterne;
        private Listes.BColumnHeader bColCodeArticle;
        private Listes.BColumnHeader bColCodeVte;
        private Listes.BColumnHeader bColCodeX47;
        private MelnoBex.VLabel vLabel8;
        private Listes.BrowseMem<mellaNia.TacheCron.CronArgsExportEDI.DonneParMarque> bMarque;
        private Listes.BColumnHeader bColMarque;
        private Listes.BColumnHeader bColIdentFournisseur;
    }
}
