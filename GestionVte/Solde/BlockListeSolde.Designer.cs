namespace GestionVte.Solde
{
  partial class BlockListeSolde
  {
    /// <summary>
    /// Variable nécessaire au concepteur.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Nettoyage des ressources utilisées.
    /// </summary>
    /// <param name="disposing">true si les ressources managées doivent être supprimées ; sinon, false.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Code généré par le Concepteur de composants

    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      this.bP2 = new Browse.BrowseColumnHeader();
      this.bPvs2 = new Browse.BrowseColumnHeader();
      this.bModele = new Browse.BrowseColumnHeader();
      this.bNiveau1 = new Browse.BrowseColumnHeader();
      this.bNiveau2 = new Browse.BrowseColumnHeader();
      this.bNiveau3 = new Browse.BrowseColumnHeader();
      this.bNiveau4 = new Browse.BrowseColumnHeader();
      this.bMarque = new Browse.BrowseColumnHeader();
      this.bRfs = new Browse.BrowseColumnHeader();
      this.bPvs1 = new Browse.BrowseColumnHeader();
      this.bPvs3 = new Browse.BrowseColumnHeader();
      this.bPvs4 = new Browse.BrowseColumnHeader();
      this.bPvs5 = new Browse.BrowseColumnHeader();
      this.bPvs6 = new Browse.BrowseColumnHeader();
      this.bP1 = new Browse.BrowseColumnHeader();
      this.bP3 = new Browse.BrowseColumnHeader();
      this.bP4 = new Browse.BrowseColumnHeader();
      this.bP5 = new Browse.BrowseColumnHeader();
      this.bP6 = new Browse.BrowseColumnHeader();
      this.bCategorie1 = new Browse.BrowseColumnHeader();
      this.bCategorie2 = new Browse.BrowseColumnHeader();
      this.bCategorie4 = new Browse.BrowseColumnHeader();
      this.bCategorie3 = new Browse.BrowseColumnHeader();
      this.bSaison = new Browse.BrowseColumnHeader();
      this.bCollection = new Browse.BrowseColumnHeader();
      this.bLibelleModele = new Browse.BrowseColumnHeader();
      this.bLibelleCrit = new Browse.BrowseColumnHeader();
      this.bPvA = new Browse.BrowseColumnHeader();
      this.vChoixSolde = new TemplateRecord.Block.VChoixBouton();
      this.vRadioCritMod = new MelnoBex.VRadioButton();
      this.vRadioModele = new MelnoBex.VRadioButton();
      this.vTextBoxCB = new LectureCodeBarres.ControlCode();
      this.bStyle1 = new Listes.BStyle();
      this.bStyle2 = new Listes.BStyle();
      this.imageList = new System.Windows.Forms.ImageList(this.components);
      this.vPanel1 = new MelnoBex.VPanel();
      this.vTooltip1 = new MelnoBex.VTooltip();
      this.vPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // browseListe
      // 
      this.browseListe.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left;
      this.browseListe.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bModele,
            this.bNiveau1,
            this.bNiveau2,
            this.bNiveau3,
            this.bNiveau4,
            this.bPvA,
            this.bP1,
            this.bPvs1,
            this.bP2,
            this.bPvs2,
            this.bP3,
            this.bPvs3,
            this.bP4,
            this.bPvs4,
            this.bP5,
            this.bPvs5,
            this.bP6,
            this.bPvs6,
            this.bMarque,
            this.bRfs,
            this.bCategorie1,
            this.bCategorie2,
            this.bCategorie3,
            this.bCategorie4,
            this.bSaison,
            this.bCollection,
            this.bLibelleModele,
            this.bLibelleCrit});
      this.browseListe.Dock = System.Windows.Forms.DockStyle.Fill;
      this.browseListe.Join_collapse_limit = 18;
      this.browseListe.LigneTotal = false;
      this.browseListe.Location = new System.Drawing.Point(0, 101);
      this.browseListe.SauveFiltre = false;
      this.browseListe.Size = new System.Drawing.Size(584, 240);
      this.browseListe.SmallImageList = this.imageList;
      this.browseListe.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyle1,
            this.bStyle2});
      this.browseListe.Tailleligne = 18;
      this.vTooltip1.SetToolTip(this.browseListe, "");
      this.browseListe.EventAvantGesliste += new System.EventHandler(this.browseListe_EventAvantGesliste);
      this.browseListe.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseListe_SelectedIndexChanged);
      this.browseListe.DoubleClick += new System.EventHandler(this.browseListe_DoubleClick);
      // 
      // bP2
      // 
      this.bP2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP2.ColForeColor = System.Drawing.Color.Black;
      this.bP2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP2.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bP2.FormatChamp = Listes.ColumnCasing.Numeric;
      this.bP2.IconPackImg = null;
      this.bP2.ListView = this.browseListe;
      this.bP2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bP2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP2.Width = 40;
      // 
      // bPvs2
      // 
      this.bPvs2.ChampSQL = "sp.pvs2";
      this.bPvs2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs2.ColForeColor = System.Drawing.Color.Black;
      this.bPvs2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs2.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bPvs2.IconPackImg = null;
      this.bPvs2.ListView = this.browseListe;
      this.bPvs2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bPvs2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs2.Width = 60;
      // 
      // bModele
      // 
      this.bModele.ChampSQL = "m.modele";
      this.bModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bModele.ColForeColor = System.Drawing.Color.Black;
      this.bModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bModele.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bModele.FormatChamp = Listes.ColumnCasing.Normal;
      this.bModele.IconPackImg = null;
      this.bModele.ImageIndex = 0;
      this.bModele.ListView = this.browseListe;
      this.bModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bModele.Text = "Modèle";
      this.bModele.Width = 90;
      // 
      // bNiveau1
      // 
      this.bNiveau1.ChampSQL = "n1.libelle";
      this.bNiveau1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bNiveau1.ColForeColor = System.Drawing.Color.Black;
      this.bNiveau1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bNiveau1.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bNiveau1.IconPackImg = null;
      this.bNiveau1.ListView = this.browseListe;
      this.bNiveau1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bNiveau1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bNiveau1.Width = 60;
      // 
      // bNiveau2
      // 
      this.bNiveau2.ChampSQL = "n2.libelle";
      this.bNiveau2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bNiveau2.ColForeColor = System.Drawing.Color.Black;
      this.bNiveau2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bNiveau2.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bNiveau2.IconPackImg = null;
      this.bNiveau2.ListView = this.browseListe;
      this.bNiveau2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bNiveau2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bNiveau2.Width = 60;
      // 
      // bNiveau3
      // 
      this.bNiveau3.ChampSQL = "n3.libelle";
      this.bNiveau3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bNiveau3.ColForeColor = System.Drawing.Color.Black;
      this.bNiveau3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bNiveau3.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bNiveau3.IconPackImg = null;
      this.bNiveau3.ListView = this.browseListe;
      this.bNiveau3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bNiveau3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bNiveau3.Width = 60;
      // 
      // bNiveau4
      // 
      this.bNiveau4.ChampSQL = "n4.libelle";
      this.bNiveau4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bNiveau4.ColForeColor = System.Drawing.Color.Black;
      this.bNiveau4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bNiveau4.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bNiveau4.IconPackImg = null;
      this.bNiveau4.ListView = this.browseListe;
      this.bNiveau4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bNiveau4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bNiveau4.Width = 60;
      // 
      // bMarque
      // 
      this.bMarque.ChampSQL = "ma.nom";
      this.bMarque.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bMarque.ColForeColor = System.Drawing.Color.Black;
      this.bMarque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bMarque.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bMarque.IconPackImg = null;
      this.bMarque.ListView = this.browseListe;
      this.bMarque.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bMarque.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bMarque.Width = 90;
      // 
      // bRfs
      // 
      this.bRfs.ChampSQL = "rf.code_rfs, rf.libelle";
      this.bRfs.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bRfs.ColForeColor = System.Drawing.Color.Black;
      this.bRfs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bRfs.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bRfs.IconPackImg = null;
      this.bRfs.ListView = this.browseListe;
      this.bRfs.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bRfs.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bRfs.Width = 90;
      // 
      // bPvs1
      // 
      this.bPvs1.ChampSQL = "sp.pvs1";
      this.bPvs1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs1.ColForeColor = System.Drawing.Color.Black;
      this.bPvs1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs1.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bPvs1.IconPackImg = null;
      this.bPvs1.ListView = this.browseListe;
      this.bPvs1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bPvs1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs1.Width = 60;
      // 
      // bPvs3
      // 
      this.bPvs3.ChampSQL = "sp.pvs3";
      this.bPvs3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs3.ColForeColor = System.Drawing.Color.Black;
      this.bPvs3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs3.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bPvs3.IconPackImg = null;
      this.bPvs3.ListView = this.browseListe;
      this.bPvs3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bPvs3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs3.Width = 60;
      // 
      // bPvs4
      // 
      this.bPvs4.ChampSQL = "sp.pvs4";
      this.bPvs4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs4.ColForeColor = System.Drawing.Color.Black;
      this.bPvs4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs4.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bPvs4.IconPackImg = null;
      this.bPvs4.ListView = this.browseListe;
      this.bPvs4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bPvs4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs4.Width = 60;
      // 
      // bPvs5
      // 
      this.bPvs5.ChampSQL = "sp.pvs5";
      this.bPvs5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs5.ColForeColor = System.Drawing.Color.Black;
      this.bPvs5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs5.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bPvs5.IconPackImg = null;
      this.bPvs5.ListView = this.browseListe;
      this.bPvs5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bPvs5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs5.Width = 60;
      // 
      // bPvs6
      // 
      this.bPvs6.ChampSQL = "sp.pvs6";
      this.bPvs6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs6.ColForeColor = System.Drawing.Color.Black;
      this.bPvs6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs6.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bPvs6.IconPackImg = null;
      this.bPvs6.ListView = this.browseListe;
      this.bPvs6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bPvs6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvs6.Width = 60;
      // 
      // bP1
      // 
      this.bP1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP1.ColForeColor = System.Drawing.Color.Black;
      this.bP1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP1.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bP1.FormatChamp = Listes.ColumnCasing.Numeric;
      this.bP1.IconPackImg = null;
      this.bP1.ListView = this.browseListe;
      this.bP1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bP1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP1.Width = 40;
      // 
      // bP3
      // 
      this.bP3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP3.ColForeColor = System.Drawing.Color.Black;
      this.bP3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP3.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bP3.FormatChamp = Listes.ColumnCasing.Numeric;
      this.bP3.IconPackImg = null;
      this.bP3.ListView = this.browseListe;
      this.bP3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bP3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP3.Width = 40;
      // 
      // bP4
      // 
      this.bP4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP4.ColForeColor = System.Drawing.Color.Black;
      this.bP4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP4.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bP4.FormatChamp = Listes.ColumnCasing.Numeric;
      this.bP4.IconPackImg = null;
      this.bP4.ListView = this.browseListe;
      this.bP4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bP4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP4.Width = 40;
      // 
      // bP5
      // 
      this.bP5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP5.ColForeColor = System.Drawing.Color.Black;
      this.bP5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP5.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bP5.FormatChamp = Listes.ColumnCasing.Numeric;
      this.bP5.IconPackImg = null;
      this.bP5.ListView = this.browseListe;
      this.bP5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bP5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP5.Width = 40;
      // 
      // bP6
      // 
      this.bP6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP6.ColForeColor = System.Drawing.Color.Black;
      this.bP6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP6.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bP6.FormatChamp = Listes.ColumnCasing.Numeric;
      this.bP6.IconPackImg = null;
      this.bP6.ListView = this.browseListe;
      this.bP6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bP6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bP6.Width = 40;
      // 
      // bCategorie1
      // 
      this.bCategorie1.ChampSQL = "c1.libelle";
      this.bCategorie1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bCategorie1.ColForeColor = System.Drawing.Color.Black;
      this.bCategorie1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bCategorie1.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bCategorie1.IconPackImg = null;
      this.bCategorie1.ListView = this.browseListe;
      this.bCategorie1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bCategorie1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bCategorie1.Width = 60;
      // 
      // bCategorie2
      // 
      this.bCategorie2.ChampSQL = "c2.libelle";
      this.bCategorie2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bCategorie2.ColForeColor = System.Drawing.Color.Black;
      this.bCategorie2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bCategorie2.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bCategorie2.IconPackImg = null;
      this.bCategorie2.ListView = this.browseListe;
      this.bCategorie2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bCategorie2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bCategorie2.Width = 60;
      // 
      // bCategorie4
      // 
      this.bCategorie4.ChampSQL = "c4.libelle";
      this.bCategorie4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bCategorie4.ColForeColor = System.Drawing.Color.Black;
      this.bCategorie4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bCategorie4.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bCategorie4.IconPackImg = null;
      this.bCategorie4.ListView = this.browseListe;
      this.bCategorie4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bCategorie4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bCategorie4.Width = 60;
      // 
      // bCategorie3
      // 
      this.bCategorie3.ChampSQL = "c3.libelle";
      this.bCategorie3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bCategorie3.ColForeColor = System.Drawing.Color.Black;
      this.bCategorie3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bCategorie3.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bCategorie3.IconPackImg = null;
      this.bCategorie3.ListView = this.browseListe;
      this.bCategorie3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bCategorie3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bCategorie3.Width = 60;
      // 
      // bSaison
      // 
      this.bSaison.ChampSQL = "s.libelle";
      this.bSaison.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bSaison.ColForeColor = System.Drawing.Color.Black;
      this.bSaison.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bSaison.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bSaison.IconPackImg = null;
      this.bSaison.ListView = this.browseListe;
      this.bSaison.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bSaison.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bSaison.Width = 60;
      // 
      // bCollection
      // 
      this.bCollection.ChampSQL = "col.libelle";
      this.bCollection.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bCollection.ColForeColor = System.Drawing.Color.Black;
      this.bCollection.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bCollection.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bCollection.IconPackImg = null;
      this.bCollection.ListView = this.browseListe;
      this.bCollection.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bCollection.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bCollection.Width = 60;
      // 
      // bLibelleModele
      // 
      this.bLibelleModele.ChampSQL = "m.libelle";
      this.bLibelleModele.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bLibelleModele.ColForeColor = System.Drawing.Color.Black;
      this.bLibelleModele.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bLibelleModele.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bLibelleModele.IconPackImg = null;
      this.bLibelleModele.ListView = this.browseListe;
      this.bLibelleModele.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bLibelleModele.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bLibelleModele.Width = 90;
      // 
      // bLibelleCrit
      // 
      this.bLibelleCrit.ChampSQL = "c.libelle";
      this.bLibelleCrit.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bLibelleCrit.ColForeColor = System.Drawing.Color.Black;
      this.bLibelleCrit.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bLibelleCrit.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bLibelleCrit.IconPackImg = null;
      this.bLibelleCrit.ListView = this.browseListe;
      this.bLibelleCrit.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bLibelleCrit.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bLibelleCrit.Width = 90;
      // 
      // bPvA
      // 
      this.bPvA.ChampSQL = "a.PvA";
      this.bPvA.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvA.ColForeColor = System.Drawing.Color.Black;
      this.bPvA.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvA.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bPvA.IconPackImg = null;
      this.bPvA.ListView = this.browseListe;
      this.bPvA.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
      this.bPvA.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bPvA.Width = 60;
      // 
      // vChoixSolde
      // 
      this.vChoixSolde.Dock = System.Windows.Forms.DockStyle.Top;
      this.vChoixSolde.Font = new System.Drawing.Font("Arial Black", 8.25F);
      this.vChoixSolde.IconSize = 32;
      this.vChoixSolde.ImageFromIconPack = null;
      this.vChoixSolde.Location = new System.Drawing.Point(0, 0);
      this.vChoixSolde.MultiLineLabel = true;
      this.vChoixSolde.Name = "vChoixSolde";
      this.vChoixSolde.Size = new System.Drawing.Size(584, 37);
      this.vChoixSolde.TabIndex = 18;
      this.vChoixSolde.TabStop = false;
      this.vChoixSolde.Text = "Liste des modèles du plan de solde";
      this.vChoixSolde.TitreInfo = "Liste des modèles du plan de solde";
      this.vTooltip1.SetToolTip(this.vChoixSolde, "");
      this.vChoixSolde.UseVisualStyleBackColor = true;
      // 
      // vRadioCritMod
      // 
      this.vRadioCritMod.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.vRadioCritMod.AutoEllipsis = true;
      this.vRadioCritMod.Location = new System.Drawing.Point(187, 0);
      this.vRadioCritMod.Name = "vRadioCritMod";
      this.vRadioCritMod.Size = new System.Drawing.Size(397, 44);
      this.vRadioCritMod.TabIndex = 2;
      this.vRadioCritMod.Text = "Sélection au niveau des modèles et des critères (couleur ....)";
      this.vTooltip1.SetToolTip(this.vRadioCritMod, "Sélection au niveau des modèles et des critères (couleur ....)");
      this.vRadioCritMod.UseVisualStyleBackColor = true;
      // 
      // vRadioModele
      // 
      this.vRadioModele.AutoSize = true;
      this.vRadioModele.Checked = true;
      this.vRadioModele.Location = new System.Drawing.Point(0, 13);
      this.vRadioModele.Name = "vRadioModele";
      this.vRadioModele.Size = new System.Drawing.Size(181, 17);
      this.vRadioModele.TabIndex = 1;
      this.vRadioModele.TabStop = true;
      this.vRadioModele.Text = "Sélection au niveau des modèles";
      this.vTooltip1.SetToolTip(this.vRadioModele, "Sélection au niveau des modèles");
      this.vRadioModele.UseVisualStyleBackColor = true;
      this.vRadioModele.CheckedChanged += new System.EventHandler(this.vRadioModele_CheckedChanged);
      // 
      // vTextBoxCB
      // 
      this.vTextBoxCB.Champs = "code";
      this.vTextBoxCB.Dock = System.Windows.Forms.DockStyle.Top;
      this.vTextBoxCB.ForceColor = false;
      this.vTextBoxCB.KeepDisplay = false;
      this.vTextBoxCB.Location = new System.Drawing.Point(0, 81);
      this.vTextBoxCB.Name = "vTextBoxCB";
      this.vTextBoxCB.Size = new System.Drawing.Size(584, 20);
      this.vTextBoxCB.SupportTransparency = false;
      this.vTextBoxCB.TabIndex = 21;
      this.vTextBoxCB.TextInterieur = "Rechercher par codes...";
      this.vTooltip1.SetToolTip(this.vTextBoxCB, "");
      this.vTextBoxCB.TypeRecherche = LectureCodeBarres.TypeRecherche.Article;
      this.vTextBoxCB.EvRechercheTerminee += new System.EventHandler<LectureCodeBarres.EventArgsSelect>(this.vTextBoxCB_EvRechercheTerminee);
      // 
      // bStyle1
      // 
      this.bStyle1.BackColor = System.Drawing.Color.White;
      this.bStyle1.CadreColor = System.Drawing.Color.Black;
      this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bStyle1.IconPackImg = null;
      this.bStyle1.IconSize = 32;
      this.bStyle1.ImageIndex = 0;
      this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
      this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
      // 
      // bStyle2
      // 
      this.bStyle2.BackColor = System.Drawing.Color.White;
      this.bStyle2.CadreColor = System.Drawing.Color.Black;
      this.bStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
      this.bStyle2.IconPackImg = null;
      this.bStyle2.IconSize = 32;
      this.bStyle2.ImageIndex = 1;
      this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
      this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
      this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
      // 
      // imageList
      // 
      this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
      this.imageList.ImageSize = new System.Drawing.Size(32, 32);
      this.imageList.TransparentColor = System.Drawing.Color.Transparent;
      // 
      // vPanel1
      // 
      this.vPanel1.Controls.Add(this.vRadioCritMod);
      this.vPanel1.Controls.Add(this.vRadioModele);
      this.vPanel1.Dock = System.Windows.Forms.DockStyle.Top;
      this.vPanel1.Location = new System.Drawing.Point(0, 37);
      this.vPanel1.Name = "vPanel1";
      this.vPanel1.Size = new System.Drawing.Size(584, 44);
      this.vPanel1.TabIndex = 22;
      this.vTooltip1.SetToolTip(this.vPanel1, "");
      // 
      // vTooltip1
      // 
      this.vTooltip1.AutoPopDelay = 5000;
      this.vTooltip1.ToolTipTitle = "";
      // 
      // BlockListeSolde
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.vTextBoxCB);
      this.Controls.Add(this.vPanel1);
      this.Controls.Add(this.vChoixSolde);
      this.Name = "BlockListeSolde";
      this.Size = new System.Drawing.Size(584, 341);
      this.vTooltip1.SetToolTip(this, "");
      this.Controls.SetChildIndex(this.vChoixSolde, 0);
      this.Controls.SetChildIndex(this.vPanel1, 0);
      this.Controls.SetChildIndex(this.vTextBoxCB, 0);
      this.Controls.SetChildIndex(this.browseListe, 0);
      this.vPanel1.ResumeLayout(false);
      this.vPanel1.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();

    }

    #endregion

    private Browse.BrowseColumnHeader bModele;
    private Browse.BrowseColumnHeader bNiveau1;
    private Browse.BrowseColumnHeader bNiveau2;
    private Browse.BrowseColumnHeader bNiveau3;
    private Browse.BrowseColumnHeader bNiveau4;
    private Browse.BrowseColumnHeader bMarque;
    private Browse.BrowseColumnHeader bRfs;
    private Browse.BrowseColumnHeader bPvs1;
    private Browse.BrowseColumnHeader bPvs2;
    private Browse.BrowseColumnHeader bPvs3;
    private Browse.BrowseColumnHeader bPvs4;
    private Browse.BrowseColumnHeader bPvs5;
    private Browse.BrowseColumnHeader bPvs6;
    private Browse.BrowseColumnHeader bP1;
    private Browse.BrowseColumnHeader bP2;
    private Browse.BrowseColumnHeader bP3;
    private Browse.BrowseColumnHeader bP4;
    private Browse.BrowseColumnHeader bP5;
    private Browse.BrowseColumnHeader bP6;
    private Browse.BrowseColumnHeader bCategorie1;
    private Browse.BrowseColumnHeader bCategorie2;
    private Browse.BrowseColumnHeader bCategorie3;
    private Browse.BrowseColumnHeader bCategorie4;
    private Browse.BrowseColumnHeader bSaison;
    private Browse.BrowseColumnHeader bCollection;
    private Browse.BrowseColumnHeader bLibelleModele;
    private Browse.BrowseColumnHeader bLibelleCrit;
    private Browse.BrowseColumnHeader bPvA;
    private MelnoBex.VRadioButton vRadioCritMod;
    private MelnoBex.VRadioButton vRadioModele;
    protected TemplateRecord.Block.VChoixBouton vChoixSolde;
    private LectureCodeBarres.ControlCode vTextBoxCB;
    private Listes.BStyle bStyle1;
    private Listes.BStyle bStyle2;
    private System.Windows.Forms.ImageList imageList;
    private MelnoBex.VPanel vPanel1;
    private MelnoBex.VTooltip vTooltip1;
  }
}
