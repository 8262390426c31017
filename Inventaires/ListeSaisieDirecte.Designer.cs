namespace Inventaires
{
    partial class ListeSaisieDirecte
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
            Listes.ORecherche oRecherche1 = new Listes.ORecherche();
            this.bColumnHeaderSaisieMag = new Listes.BColumnHeader();
            this.listeSaisie = new Listes.ListeAvecBouton();
            this.bColumnHeaderSaisieTotal = new Listes.BColumnHeader();
            this.vButtonPrevious = new MelnoBex.VButton();
            this.vButtonApply = new MelnoBex.VButton();
            this.vButtonNext = new MelnoBex.VButton();
            this.SuspendLayout();
            // 
            // bColumnHeaderSaisieMag
            // 
            this.bColumnHeaderSaisieMag.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeaderSaisieMag.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeaderSaisieMag.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeaderSaisieMag.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeaderSaisieMag.FormatChamp = Listes.ColumnCasing.Normal;
            this.bColumnHeaderSaisieMag.IconPackImg = null;
            this.bColumnHeaderSaisieMag.ListView = this.listeSaisie;
            this.bColumnHeaderSaisieMag.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeaderSaisieMag.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeaderSaisieMag.Text = "Magasin";
            this.bColumnHeaderSaisieMag.Width = 170;
            // 
            // listeSaisie
            // 
            this.listeSaisie.ActiveLecture = false;
            this.listeSaisie.AllowDrop = true;
            this.listeSaisie.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listeSaisie.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.listeSaisie.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.listeSaisie.BCreer = null;
            this.listeSaisie.BModifier = null;
            this.listeSaisie.BSelect = null;
            this.listeSaisie.BSupprimer = null;
            oRecherche1.ColonneRecherche = this.bColumnHeaderSaisieMag;
            oRecherche1.OrdreCroissant = true;
            this.listeSaisie.ColonnesRecherche.Add(oRecherche1);
            this.listeSaisie.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.listeSaisie.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.listeSaisie.ColorGrille = System.Drawing.Color.LightGray;
            this.listeSaisie.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(237)))), ((int)(((byte)(245)))));
            this.listeSaisie.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.listeSaisie.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(203)))), ((int)(((byte)(231)))));
            this.listeSaisie.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.listeSaisie.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeaderSaisieMag,
            this.bColumnHeaderSaisieTotal});
            this.listeSaisie.EnteteTreeView = true;
            this.listeSaisie.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.listeSaisie.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.listeSaisie.HeaderCliquable = false;
            this.listeSaisie.Location = new System.Drawing.Point(0, 0);
            this.listeSaisie.MonoLecture = true;
            this.listeSaisie.Name = "listeSaisie";
            this.listeSaisie.SaisieBox = true;
            this.listeSaisie.SelectNiveauTree = 0;
            this.listeSaisie.Size = new System.Drawing.Size(475, 158);
            this.listeSaisie.TabIndex = 1;
            this.listeSaisie.TailleHeader = 20;
            this.listeSaisie.Tailleligne = 18;
            this.listeSaisie.TailleSupHeader = 20;
            this.listeSaisie.Text = "Saisie d'inventaire";
            this.listeSaisie.TreeColumn = this.bColumnHeaderSaisieMag;
            this.listeSaisie.TypeFormSaisie = "";
            this.listeSaisie.SelectEdit += new Listes.BListView.PEdit(this.listeSaisie_SelectEdit);
            this.listeSaisie.ValideEdit += new Listes.BListView.PEdit(this.listeSaisie_ValideEdit);
            this.listeSaisie.CanEditLine += new Listes.BListView.PEdit(this.listeSaisie_CanEditLine);
            // 
            // bColumnHeaderSaisieTotal
            // 
            this.bColumnHeaderSaisieTotal.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bColumnHeaderSaisieTotal.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeaderSaisieTotal.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeaderSaisieTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeaderSaisieTotal.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeaderSaisieTotal.FormatChamp = Listes.ColumnCasing.Entier;
            this.bColumnHeaderSaisieTotal.IconPackImg = null;
            this.bColumnHeaderSaisieTotal.ListView = this.listeSaisie;
            this.bColumnHeaderSaisieTotal.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeaderSaisieTotal.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeaderSaisieTotal.Text = "Total";
            this.bColumnHeaderSaisieTotal.Width = 80;
            // 
            // vButtonPrevious
            // 
            this.vButtonPrevious.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonPrevious.IconSize = 32;
            this.vButtonPrevious.ImageFromIconPack = null;
            this.vButtonPrevious.Location = new System.Drawing.Point(235, 161);
            this.vButtonPrevious.MultiLineLabel = true;
            this.vButtonPrevious.Name = "vButtonPrevious";
            this.vButtonPrevious.Size = new System.Drawing.Size(75, 23);
            this.vButtonPrevious.TabIndex = 2;
            this.vButtonPrevious.Text = "&Précédent";
            this.vButtonPrevious.UseVisualStyleBackColor = true;
            this.vButtonPrevious.Click += new System.EventHandler(this.vButtonPrevious_Click);
            // 
            // vButtonApply
            // 
            this.vButtonApply.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonApply.IconSize = 32;
            this.vButtonApply.ImageFromIconPack = null;
            this.vButtonApply.Location = new System.Drawing.Point(316, 161);
            this.vButtonApply.MultiLineLabel = true;
            this.vButtonApply.Name = "vButtonApply";
            this.vButtonApply.Size = new System.Drawing.Size(75, 23);
            this.vButtonApply.TabIndex = 3;
            this.vButtonApply.Text = "&Appliquer";
            this.vButtonApply.UseVisualStyleBackColor = true;
            this.vButtonApply.Click += new System.EventHandler(this.vButtonApply_Click);
            // 
            // vButtonNext
            // 
            this.vButtonNext.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonNext.IconSize = 32;
            this.vButtonNext.ImageFromIconPack = null;
            this.vButtonNext.Location = new System.Drawing.Point(397, 161);
            this.vButtonNext.MultiLineLabel = true;
            this.vButtonNext.Name = "vButtonNext";
            this.vButtonNext.Size = new System.Drawing.Size(75, 23);
            this.vButtonNext.TabIndex = 4;
            this.vButtonNext.Text = "&Suivant (F9)";
            this.vButtonNext.UseVisualStyleBackColor = true;
            this.vButtonNext.Click += new System.EventHandler(this.vButtonNext_Click);
            // 
            // ListeSaisieDirecte
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vButtonNext);
            this.Controls.Add(this.vButtonApply);
            this.Controls.Add(this.vButtonPrevious);
            this.Controls.Add(this.listeSaisie);
            this.Name = "ListeSaisieDirecte";
            this.Size = new System.Drawing.Size(475, 187);
            this.ResumeLayout(false);

        }

        private Listes.ListeAvecBouton listeSaisie;
        private Listes.BColumnHeader bColumnHeaderSaisieMag;
        private Listes.BColumnHeader bColumnHeaderSaisieTotal;
        private MelnoBex.VButton vButtonPrevious;
        private MelnoBex.VButton vButtonApply;
        private MelnoBex.VButton vButtonNext;
    }
}
