namespace Ventes.Statistiques
{
	partial class AnalyseGeneral : ObnoTor.VForm
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur Windows Form

		/// <summary>
		/// Method required for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.vClose = new MelnoBex.Templates.VButtonTemplate();
			this.vTabControl1 = new MelnoBex.VTabControl();
			this.vTabPage1 = new MelnoBex.VTabPage();
			this.bLArticle = new Listes.ListeAvecBouton();
			this.bTypeA = new Listes.BColumnHeader();
			this.bCaPA = new Listes.BColumnHeader();
			this.bCaMA = new Listes.BColumnHeader();
			this.bCaSA = new Listes.BColumnHeader();
			this.bPiecePA = new Listes.BColumnHeader();
			this.bPieceMA = new Listes.BColumnHeader();
			this.bPieceSA = new Listes.BColumnHeader();
			this.vTabControl2 = new MelnoBex.VTabControl();
			this.vTabPage2 = new MelnoBex.VTabPage();
			this.bLReglement = new Listes.ListeAvecBouton();
			this.bReglement = new Listes.BColumnHeader();
			this.bQteP = new Listes.BColumnHeader();
			this.bQteM = new Listes.BColumnHeader();
			this.bMontantP = new Listes.BColumnHeader();
			this.bMontantM = new Listes.BColumnHeader();
			this.bMontantS = new Listes.BColumnHeader();
			this.bStyle1 = new Listes.BStyle();
			this.bStyle2 = new Listes.BStyle();
			this.vSplitContainer1 = new MelnoBex.VSplitContainer();
			this.blockDePassage1 = new Ventes.Statistiques.BlockDePassage();
			this.vTabControl1.SuspendLayout();
			this.vTabPage1.SuspendLayout();
			this.vTabControl2.SuspendLayout();
			this.vTabPage2.SuspendLayout();
			this.vSplitContainer1.Panel1.SuspendLayout();
			this.vSplitContainer1.Panel2.SuspendLayout();
			this.vSplitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// vClose
			// 
			this.vClose.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vClose.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
			this.vClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vClose.IconSize = 32;
			this.vClose.Image = null;
			this.vClose.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vClose.ImageFromIconPack = "Fermer";
			this.vClose.Location = new System.Drawing.Point(399, 395);
			this.vClose.MultiLineLabel = true;
			this.vClose.Name = "vClose";
			this.vClose.Size = new System.Drawing.Size(75, 23);
			this.vClose.TabIndex = 0;
			this.vClose.Text = "&Fermer";
			this.vToolTip.SetToolTip(this.vClose, "Ferme la fenêtre");
			this.vClose.UseVisualStyleBackColor = true;
			this.vClose.Click += new System.EventHandler(this.vClose_Click);
			// 
			// vTabControl1
			// 
			this.vTabControl1.Controls.Add(this.vTabPage1);
			this.vTabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTabControl1.Location = new System.Drawing.Point(0, 0);
			this.vTabControl1.Name = "vTabControl1";
			this.vTabControl1.SelectedIndex = 0;
			this.vTabControl1.Size = new System.Drawing.Size(462, 173);
			this.vTabControl1.TabIndex = 3;
			this.vToolTip.SetToolTip(this.vTabControl1, "");
			// 
			// vTabPage1
			// 
			this.vTabPage1.Controls.Add(this.bLArticle);
			this.vTabPage1.Location = new System.Drawing.Point(4, 22);
			this.vTabPage1.Name = "vTabPage1";
			this.vTabPage1.Size = new System.Drawing.Size(454, 147);
			this.vTabPage1.TabIndex = 0;
			this.vTabPage1.Text = "Articles";
			this.vToolTip.SetToolTip(this.vTabPage1, "");
			// 
			// bLArticle
			// 
			this.bLArticle.ActiveLecture = false;
			this.bLArticle.AllowDrop = true;
			this.bLArticle.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.bLArticle.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.bLArticle.BCreer = null;
			this.bLArticle.BModifier = null;
			this.bLArticle.BSelect = null;
			this.bLArticle.BSupprimer = null;
			this.bLArticle.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bLArticle.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bLArticle.ColorGrille = System.Drawing.Color.LightGray;
			this.bLArticle.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
			this.bLArticle.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bLArticle.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
			this.bLArticle.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bLArticle.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bTypeA,
            this.bCaPA,
            this.bCaMA,
            this.bCaSA,
            this.bPiecePA,
            this.bPieceMA,
            this.bPieceSA});
			this.bLArticle.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bLArticle.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bLArticle.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bLArticle.HeaderCliquable = false;
			this.bLArticle.LigneTotal = true;
			this.bLArticle.Location = new System.Drawing.Point(0, 0);
			this.bLArticle.MonoLecture = true;
			this.bLArticle.Name = "bLArticle";
			this.bLArticle.PosLigneTotal = Listes.PosTaille.Haut;
			this.bLArticle.SelectNiveauTree = 0;
			this.bLArticle.Size = new System.Drawing.Size(454, 147);
			this.bLArticle.SupHeaderVisible = true;
			this.bLArticle.TabIndex = 2;
			this.bLArticle.TailleHeader = 20;
			this.bLArticle.Tailleligne = 18;
			this.bLArticle.TailleSupHeader = 20;
			this.vToolTip.SetToolTip(this.bLArticle, "");
			this.bLArticle.TreeColumn = null;
			this.bLArticle.TypeFormSaisie = "";
			// 
			// bTypeA
			// 
			this.bTypeA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTypeA.ColForeColor = System.Drawing.Color.Black;
			this.bTypeA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTypeA.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bTypeA.FormatChamp = Listes.ColumnCasing.Normal;
			this.bTypeA.IconPackImg = null;
			this.bTypeA.ListView = this.bLArticle;
			this.bTypeA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bTypeA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bTypeA.Text = "Type d\'articles";
			this.bTypeA.Width = 90;
			// 
			// bCaPA
			// 
			this.bCaPA.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bCaPA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaPA.ColForeColor = System.Drawing.Color.Black;
			this.bCaPA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaPA.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCaPA.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.bCaPA.IconPackImg = null;
			this.bCaPA.Lieur = 1;
			this.bCaPA.ListView = this.bLArticle;
			this.bCaPA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCaPA.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bCaPA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaPA.Text = "Entrée";
			this.bCaPA.TitreSuperieur = "C.A.";
			this.bCaPA.Width = 60;
			// 
			// bCaMA
			// 
			this.bCaMA.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bCaMA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaMA.ColForeColor = System.Drawing.Color.Black;
			this.bCaMA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaMA.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCaMA.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.bCaMA.IconPackImg = null;
			this.bCaMA.Lieur = 1;
			this.bCaMA.ListView = this.bLArticle;
			this.bCaMA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCaMA.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bCaMA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaMA.Text = "Sortie";
			this.bCaMA.TitreSuperieur = "C.A.";
			this.bCaMA.Width = 60;
			// 
			// bCaSA
			// 
			this.bCaSA.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bCaSA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaSA.ColForeColor = System.Drawing.Color.Black;
			this.bCaSA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaSA.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bCaSA.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.bCaSA.IconPackImg = null;
			this.bCaSA.Lieur = 1;
			this.bCaSA.ListView = this.bLArticle;
			this.bCaSA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bCaSA.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bCaSA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bCaSA.Text = "Solde";
			this.bCaSA.TitreSuperieur = "C.A.";
			this.bCaSA.Width = 60;
			// 
			// bPiecePA
			// 
			this.bPiecePA.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bPiecePA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPiecePA.ColForeColor = System.Drawing.Color.Black;
			this.bPiecePA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPiecePA.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bPiecePA.FormatChamp = Listes.ColumnCasing.Numeric;
			this.bPiecePA.IconPackImg = null;
			this.bPiecePA.Lieur = 2;
			this.bPiecePA.ListView = this.bLArticle;
			this.bPiecePA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bPiecePA.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bPiecePA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPiecePA.Text = "Entrée";
			this.bPiecePA.TitreSuperieur = "Pièces";
			this.bPiecePA.Width = 60;
			// 
			// bPieceMA
			// 
			this.bPieceMA.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bPieceMA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPieceMA.ColForeColor = System.Drawing.Color.Black;
			this.bPieceMA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPieceMA.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bPieceMA.FormatChamp = Listes.ColumnCasing.Numeric;
			this.bPieceMA.IconPackImg = null;
			this.bPieceMA.Lieur = 2;
			this.bPieceMA.ListView = this.bLArticle;
			this.bPieceMA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bPieceMA.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bPieceMA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPieceMA.Text = "Sortie";
			this.bPieceMA.TitreSuperieur = "Pièces";
			this.bPieceMA.Width = 60;
			// 
			// bPieceSA
			// 
			this.bPieceSA.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bPieceSA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPieceSA.ColForeColor = System.Drawing.Color.Black;
			this.bPieceSA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPieceSA.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bPieceSA.FormatChamp = Listes.ColumnCasing.Numeric;
			this.bPieceSA.IconPackImg = null;
			this.bPieceSA.Lieur = 2;
			this.bPieceSA.ListView = this.bLArticle;
			this.bPieceSA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bPieceSA.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bPieceSA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bPieceSA.Text = "Solde";
			this.bPieceSA.TitreSuperieur = "Pièces";
			this.bPieceSA.Width = 60;
			// 
			// vTabControl2
			// 
			this.vTabControl2.Controls.Add(this.vTabPage2);
			this.vTabControl2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTabControl2.Location = new System.Drawing.Point(0, 0);
			this.vTabControl2.Name = "vTabControl2";
			this.vTabControl2.SelectedIndex = 0;
			this.vTabControl2.Size = new System.Drawing.Size(462, 170);
			this.vTabControl2.TabIndex = 4;
			this.vToolTip.SetToolTip(this.vTabControl2, "");
			// 
			// vTabPage2
			// 
			this.vTabPage2.Controls.Add(this.bLReglement);
			this.vTabPage2.Location = new System.Drawing.Point(4, 22);
			this.vTabPage2.Name = "vTabPage2";
			this.vTabPage2.Size = new System.Drawing.Size(454, 144);
			this.vTabPage2.TabIndex = 0;
			this.vTabPage2.Text = "Règlements";
			this.vToolTip.SetToolTip(this.vTabPage2, "");
			// 
			// bLReglement
			// 
			this.bLReglement.ActiveLecture = false;
			this.bLReglement.AllowDrop = true;
			this.bLReglement.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.bLReglement.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.bLReglement.BCreer = null;
			this.bLReglement.BModifier = null;
			this.bLReglement.BSelect = null;
			this.bLReglement.BSupprimer = null;
			this.bLReglement.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bLReglement.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bLReglement.ColorGrille = System.Drawing.Color.LightGray;
			this.bLReglement.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
			this.bLReglement.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bLReglement.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
			this.bLReglement.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bLReglement.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bReglement,
            this.bQteP,
            this.bQteM,
            this.bMontantP,
            this.bMontantM,
            this.bMontantS});
			this.bLReglement.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bLReglement.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bLReglement.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bLReglement.HeaderCliquable = false;
			this.bLReglement.Location = new System.Drawing.Point(0, 0);
			this.bLReglement.MonoLecture = true;
			this.bLReglement.Name = "bLReglement";
			this.bLReglement.SelectNiveauTree = 0;
			this.bLReglement.Size = new System.Drawing.Size(454, 144);
			this.bLReglement.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyle1,
            this.bStyle2});
			this.bLReglement.SupHeaderVisible = true;
			this.bLReglement.TabIndex = 3;
			this.bLReglement.TailleHeader = 20;
			this.bLReglement.Tailleligne = 18;
			this.bLReglement.TailleSupHeader = 20;
			this.vToolTip.SetToolTip(this.bLReglement, "");
			this.bLReglement.TreeColumn = null;
			this.bLReglement.TypeFormSaisie = "";
			// 
			// bReglement
			// 
			this.bReglement.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bReglement.ColForeColor = System.Drawing.Color.Black;
			this.bReglement.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bReglement.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bReglement.FormatChamp = Listes.ColumnCasing.Normal;
			this.bReglement.IconPackImg = null;
			this.bReglement.ListView = this.bLReglement;
			this.bReglement.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bReglement.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bReglement.Text = "Règlements";
			this.bReglement.Width = 180;
			// 
			// bQteP
			// 
			this.bQteP.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bQteP.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bQteP.ColForeColor = System.Drawing.Color.Black;
			this.bQteP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bQteP.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bQteP.FormatChamp = Listes.ColumnCasing.Numeric;
			this.bQteP.IconPackImg = null;
			this.bQteP.Lieur = 1;
			this.bQteP.ListView = this.bLReglement;
			this.bQteP.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bQteP.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bQteP.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bQteP.Text = "+";
			this.bQteP.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bQteP.TitreSuperieur = "Nombre de règlements";
			this.bQteP.Width = 45;
			// 
			// bQteM
			// 
			this.bQteM.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bQteM.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bQteM.ColForeColor = System.Drawing.Color.Black;
			this.bQteM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bQteM.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bQteM.FormatChamp = Listes.ColumnCasing.Numeric;
			this.bQteM.IconPackImg = null;
			this.bQteM.Lieur = 1;
			this.bQteM.ListView = this.bLReglement;
			this.bQteM.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bQteM.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bQteM.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bQteM.Text = "-";
			this.bQteM.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bQteM.TitreSuperieur = "Nombre de règlements";
			this.bQteM.Width = 45;
			// 
			// bMontantP
			// 
			this.bMontantP.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bMontantP.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantP.ColForeColor = System.Drawing.Color.Black;
			this.bMontantP.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantP.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bMontantP.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.bMontantP.IconPackImg = null;
			this.bMontantP.Lieur = 2;
			this.bMontantP.ListView = this.bLReglement;
			this.bMontantP.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bMontantP.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bMontantP.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantP.Text = "Entrée";
			this.bMontantP.TitreSuperieur = "Montants";
			this.bMontantP.Width = 60;
			// 
			// bMontantM
			// 
			this.bMontantM.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bMontantM.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantM.ColForeColor = System.Drawing.Color.Black;
			this.bMontantM.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantM.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bMontantM.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.bMontantM.IconPackImg = null;
			this.bMontantM.Lieur = 2;
			this.bMontantM.ListView = this.bLReglement;
			this.bMontantM.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bMontantM.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bMontantM.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantM.Text = "Sortie";
			this.bMontantM.TitreSuperieur = "Montants";
			this.bMontantM.Width = 60;
			// 
			// bMontantS
			// 
			this.bMontantS.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bMontantS.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantS.ColForeColor = System.Drawing.Color.Black;
			this.bMontantS.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantS.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bMontantS.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.bMontantS.IconPackImg = null;
			this.bMontantS.Lieur = 2;
			this.bMontantS.ListView = this.bLReglement;
			this.bMontantS.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bMontantS.SAlign = System.Drawing.ContentAlignment.MiddleCenter;
			this.bMontantS.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bMontantS.Text = "Solde";
			this.bMontantS.TitreSuperieur = "Montants";
			this.bMontantS.Width = 60;
			// 
			// bStyle1
			// 
			this.bStyle1.BackColor = System.Drawing.Color.White;
			this.bStyle1.Bordure = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
			this.bStyle1.CadreColor = System.Drawing.Color.Black;
			this.bStyle1.EcritureStyleDefaut = false;
			this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStyle1.IconPackImg = null;
			this.bStyle1.IconSize = 32;
			this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// bStyle2
			// 
			this.bStyle2.BackColor = System.Drawing.Color.White;
			this.bStyle2.Bordure = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)));
			this.bStyle2.CadreColor = System.Drawing.Color.Black;
			this.bStyle2.EcritureStyleDefaut = false;
			this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStyle2.IconPackImg = null;
			this.bStyle2.IconSize = 32;
			this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// vSplitContainer1
			// 
			this.vSplitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
						| System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Location = new System.Drawing.Point(12, 42);
			this.vSplitContainer1.Name = "vSplitContainer1";
			this.vSplitContainer1.Orientation = System.Windows.Forms.Orientation.Horizontal;
			// 
			// vSplitContainer1.Panel1
			// 
			this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Panel1.Controls.Add(this.vTabControl1);
			this.vToolTip.SetToolTip(this.vSplitContainer1.Panel1, "");
			// 
			// vSplitContainer1.Panel2
			// 
			this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Panel2.Controls.Add(this.vTabControl2);
			this.vToolTip.SetToolTip(this.vSplitContainer1.Panel2, "");
			this.vSplitContainer1.Size = new System.Drawing.Size(462, 347);
			this.vSplitContainer1.SplitterDistance = 173;
			this.vSplitContainer1.TabIndex = 5;
			this.vSplitContainer1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSplitContainer1, "");
			// 
			// blockDePassage1
			// 
			this.blockDePassage1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
						| System.Windows.Forms.AnchorStyles.Right)));
			this.blockDePassage1.BackColor = System.Drawing.SystemColors.Control;
			this.blockDePassage1.Location = new System.Drawing.Point(12, 12);
			this.blockDePassage1.ModeSemaine = false;
			this.blockDePassage1.Name = "blockDePassage1";
			this.blockDePassage1.ParameCaisse = null;
			this.blockDePassage1.Size = new System.Drawing.Size(462, 24);
			this.blockDePassage1.TabIndex = 1;
			this.vToolTip.SetToolTip(this.blockDePassage1, "");
			this.blockDePassage1.EvActionCommande += new System.EventHandler<CommandeEventArgs>(this.blockDePassage1_EvActionCommande);
			// 
			// AnalyseGeneral
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.vClose;
			this.ClientSize = new System.Drawing.Size(486, 430);
			this.Controls.Add(this.vSplitContainer1);
			this.Controls.Add(this.blockDePassage1);
			this.Controls.Add(this.vClose);
			this.Name = "AnalyseGeneral";
			this.Text = "C.A. Général";
			this.vToolTip.SetToolTip(this, "");
			this.vTabControl1.ResumeLayout(false);
			this.vTabPage1.ResumeLayout(false);
			this.vTabControl2.ResumeLayout(false);
			this.vTabPage2.ResumeLayout(false);
			this.vSplitContainer1.Panel1.ResumeLayout(false);
			this.vSplitContainer1.Panel2.ResumeLayout(false);
			this.vSplitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}

		#endregion
	}
}
