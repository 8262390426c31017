namespace AvControl
{
    partial class AvMultiMag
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
            this.browseMag = new Browse.Browse();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader4 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader5 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader6 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader7 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader8 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader9 = new Browse.BrowseColumnHeader();
            this.browseColumnHeaderSte1 = new Browse.BrowseColumnHeader();
            this.avTreeSelect1 = new AvTreeSelect();
            this.SuspendLayout();
            // 
            // browseMag
            // 
            this.browseMag.ActiveLecture = false;
            this.browseMag.AllowDrop = true;
            this.browseMag.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.browseMag.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.browseMag.BCreer = null;
            this.browseMag.BLien = null;
            this.browseMag.BModifier = null;
            this.browseMag.BSelect = null;
            this.browseMag.BSupprimer = null;
            this.browseMag.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.browseMag.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.browseMag.ColorGrille = System.Drawing.Color.LightGray;
            this.browseMag.ColorPreSelectFond = System.Drawing.Color.FromArgb(233, 242, 250);
            this.browseMag.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.browseMag.ColorSelectFond = System.Drawing.Color.FromArgb(189, 219, 248);
            this.browseMag.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.browseMag.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeader1,
            this.browseColumnHeader3,
            this.browseColumnHeader4,
            this.browseColumnHeader5,
            this.browseColumnHeader6,
            this.browseColumnHeader7,
            this.browseColumnHeader8,
            this.browseColumnHeader9});
            this.browseMag.Dock = System.Windows.Forms.DockStyle.Fill;
            this.browseMag.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.browseMag.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.browseMag.LinkedTabForms = null;
            this.browseMag.Location = new System.Drawing.Point(0, 0);
            this.browseMag.Name = "browseMag";
            this.browseMag.SauveFiltre = false;
            this.browseMag.SelectNiveauTree = 0;
            this.browseMag.Size = new System.Drawing.Size(392, 144);
            this.browseMag.SqlAddColSelect = "m.no_societe, m.code_magasin, m.no_monnaies";
            this.browseMag.SqlAddTable = "magasin AS m LEFT JOIN pays AS p ON (p.no_pays = m.no_pays) LEFT JOIN monnaies AS mon ON (mon.no_monnaies = m.no_monnaies)";
            this.browseMag.SqlAddWhereAvancer = "";
            this.browseMag.SqlChampDeReference = "m.no_magasin";
            this.browseMag.SqlHavingFiltre = "";
            this.browseMag.SQLLien = "";
            this.browseMag.SupportLocalization = false;
            this.browseMag.TabIndex = 0;
            this.browseMag.TailleHeader = 20;
            this.browseMag.Tailleligne = 18;
            this.browseMag.TailleSupHeader = 20;
            this.browseMag.Text = "browse1";
            this.browseMag.TreeColumn = null;
            this.browseMag.TypeFormSaisie = "";
            this.browseMag.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.browseMag_EvCheckBoxChange);
            this.browseMag.EventAvantGesliste += new System.EventHandler(this.browseMag_EventAvantGesliste);
            this.browseMag.ApresConstructionListe += new Listes.EventBrowse(this.browseMag_ApresConstructionListe);
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.ChampSQL = "m.nom";
            this.browseColumnHeader1.CheckBox = true;
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ImageIndex = 0;
            this.browseColumnHeader1.ListView = this.browseMag;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.Text = "Magasin";
            this.browseColumnHeader1.Width = 105;
            // 
            // browseColumnHeader3
            // 
            this.browseColumnHeader3.ChampSQL = "mon.nom";
            this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader3.IconPackImg = null;
            this.browseColumnHeader3.InfoToolTip = "Monnaie principale";
            this.browseColumnHeader3.ListView = this.browseMag;
            this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.Text = "Monnaie";
            this.browseColumnHeader3.Width = 60;
            // 
            // browseColumnHeader4
            // 
            this.browseColumnHeader4.ChampSQL = "m.adresse1";
            this.browseColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader4.IconPackImg = null;
            this.browseColumnHeader4.ListView = this.browseMag;
            this.browseColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.Text = "Adresse";
            this.browseColumnHeader4.Width = 120;
            // 
            // browseColumnHeader5
            // 
            this.browseColumnHeader5.ChampSQL = "m.adresse2";
            this.browseColumnHeader5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader5.IconPackImg = null;
            this.browseColumnHeader5.ListView = this.browseMag;
            this.browseColumnHeader5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.Text = "Adresse (2)";
            this.browseColumnHeader5.Width = 100;
            // 
            // browseColumnHeader6
            // 
            this.browseColumnHeader6.ChampSQL = "m.adresse3";
            this.browseColumnHeader6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader6.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader6.IconPackImg = null;
            this.browseColumnHeader6.ListView = this.browseMag;
            this.browseColumnHeader6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader6.Text = "Adresse (3)";
            this.browseColumnHeader6.Width = 60;
            // 
            // browseColumnHeader7
            // 
            this.browseColumnHeader7.ChampSQL = "m.Code_Postal";
            this.browseColumnHeader7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader7.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader7.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader7.IconPackImg = null;
            this.browseColumnHeader7.ListView = this.browseMag;
            this.browseColumnHeader7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader7.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader7.Text = "Code Postal";
            this.browseColumnHeader7.Width = 60;
            // 
            // browseColumnHeader8
            // 
            this.browseColumnHeader8.ChampSQL = "m.ville";
            this.browseColumnHeader8.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader8.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader8.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader8.IconPackImg = null;
            this.browseColumnHeader8.ListView = this.browseMag;
            this.browseColumnHeader8.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader8.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader8.Text = "Ville";
            this.browseColumnHeader8.Width = 60;
            // 
            // browseColumnHeader9
            // 
            this.browseColumnHeader9.ChampSQL = "p.pays";
            this.browseColumnHeader9.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader9.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader9.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader9.IconPackImg = null;
            this.browseColumnHeader9.ListView = this.browseMag;
            this.browseColumnHeader9.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader9.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader9.Text = "Pays";
            this.browseColumnHeader9.Width = 60;
            // 
            // browseColumnHeaderSte1
            // 
            this.browseColumnHeaderSte1.ChampSQL = "nom";
            this.browseColumnHeaderSte1.CheckBox = true;
            this.browseColumnHeaderSte1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderSte1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeaderSte1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderSte1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeaderSte1.IconPackImg = null;
            this.browseColumnHeaderSte1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeaderSte1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeaderSte1.Width = 120;
            // 
            // avTreeSelect1
            // 
            this.avTreeSelect1.BackColor = System.Drawing.SystemColors.Control;
            this.avTreeSelect1.Browse = this.browseMag;
            this.avTreeSelect1.ChampColonne = "nom";
            this.avTreeSelect1.Column = this.browseColumnHeader1;
            this.avTreeSelect1.Location = new System.Drawing.Point(67, 1);
            this.avTreeSelect1.Name = "avTreeSelect1";
            this.avTreeSelect1.Size = new System.Drawing.Size(16, 19);
            this.avTreeSelect1.SqlNoReference = "no_societe";
            this.avTreeSelect1.SqlTable = "societe";
            this.avTreeSelect1.SqlWhere = "";
            this.avTreeSelect1.TabIndex = 3;
            this.avTreeSelect1.TabStop = false;
            this.avTreeSelect1.TexteColonne = "Sociétés";
            // 
            // AvMultiMag
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.browseMag);
            this.Name = "AvMultiMag";
            this.Size = new System.Drawing.Size(392, 144);
            this.Load += new System.EventHandler(this.AvMultiMag_Load);
            this.Enter += new System.EventHandler(this.AvMultiMag_Enter);
            this.ResumeLayout(false);

        }

        private Browse.Browse browseMag;
        private Browse.BrowseColumnHeader browseColumnHeader1;
        private Browse.BrowseColumnHeader browseColumnHeader3;
        private Browse.BrowseColumnHeader browseColumnHeader4;
        private Browse.BrowseColumnHeader browseColumnHeader5;
        private Browse.BrowseColumnHeader browseColumnHeader6;
        private Browse.BrowseColumnHeader browseColumnHeader7;
        private Browse.BrowseColumnHeader browseColumnHeader8;
        private Browse.BrowseColumnHeader browseColumnHeader9;
        private Browse.BrowseColumnHeader browseColumnHeaderSte1;
        private AvTreeSelect avTreeSelect1;
    }
}
