/*
 * Shows a selected model's inventory figures per size in a tree list, one column per size label
 * and one top-level row per inventory. Each inventory row has child rows for recorded stock,
 * counted stock, their difference, the matching values and the average markdown.
 * ContextControlChanged reads the reference field from the parent browse and the store from the
 * FSMere form, then asks the list to regenerate, which runs _UpdateData on the list's thread.
 * _UpdateData queues two queries on one SQLReader, and readData_DatasReady handles each result.
 * Query 0 builds the columns and fills a rank-to-column dictionary that query 1 then uses to place
 * its cells, so query 0's result must be handled first.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Listes;
using LienSGBDM;
using RepGestionSQL;
using DalvaFen;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using DesignProgress;
using IOLicence;

namespace Inventaires
{
    public class InventByModele : ObnoTor.FormFlottante.TabForm
    {
        /// <summary>
        /// Model header control, created in the constructor and placed in vPanel1, which is shown
        /// only while the form floats.
        /// </summary>
        public FicheStock.IModele infoModele1;
        private MelnoBex.VPanel vPanel1;
        private MelnoBex.VPanel vPanel2;
        private MelnoBex.Templates.VButtonTemplate vButton1;
        private Listes.BStyle bStyle1;
        private Listes.BStyle bStyle2;
        private Listes.ListeAvecBouton listeAvecBouton1;
        // data for the read
        string _noCritmod = "";
        /// <summary>
        /// Last "store/reference" key used for a load, e.g. store "3" and reference "125" give
        /// "3/125"; ContextControlChanged reloads only when the key differs.
        /// </summary>
        string _cacheRef = "";
        /// <summary>
        /// True when the store control is checked; the stock query then drops its store filter and
        /// _No_Magasin keeps its previous value.
        /// </summary>
        bool _AllMag = false;
        /// <summary>
        /// Empty until the first ContextControlChanged that finds an FSMere form; that empty value
        /// is the signal to attach the DataChanged handler, and the value is set to "0" just after.
        /// </summary>
        string _No_Magasin = "";
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Declaration order sets the order of the child rows and their index into
        /// ListViewLinesNumbers, which has 7 slots. The Description texts become the row labels.
        /// </summary>
        enum ListViewLinesType
        { 
            [Description("Quantité en stock")] StockOrdi,
            [Description("Quantité inventoriée")] StockManuel,
            [Description("Différence")] StockDiff,
            [Description("Valeur du stock")] ValeurOrdi,
            [Description("Valeur inventoriée")] ValeurManuel,
            [Description("Différence")] ValeurDiff,
            [Description("Décôte moyenne")] Decote
        }

        /// <summary>
        /// Hosts the model header in the hidden top panel, sized to the header plus 4 pixels, and
        /// makes _UpdateData the list's generation routine, so GeneListe ends up calling it.
        /// </summary>
        public InventByModele()
        {
            InitializeComponent();

            this.infoModele1 = new FicheStock.IModele();

            vPanel1.Visible = false;
            vPanel1.Controls.Add(this.infoModele1);
            vPanel1.Height = infoModele1.Height + 4;

            this.infoModele1.Dock = DockStyle.Top;
            this.listeAvecBouton1.ThreadStart = _UpdateData;
        }
        
        /// <summary>
        /// Runs when the user changes the store. While visible, it rebuilds the cache key and
        /// regenerates every time, without comparing it to the old key.
        /// </summary>
        void CurrentMagasin_DataChanged(object sender, EventArgs e)
        {
            _AllMag = (sender as AvTextBox.AvMagasin).Checked;
            if (!_AllMag)
                _No_Magasin = (sender as AvTextBox.AvMagasin).Choix;
            if (Visible)
            {
                _cacheRef = _No_Magasin + "/" + _noCritmod;
                this.listeAvecBouton1.GeneListe();
            }
        }

        /// <summary>
        /// Runs when the browse context shows or hides. Store settings are refreshed in both cases,
        /// but the model header and list update only when visible.
        /// </summary>
        public override void ContextControlChanged(System.Windows.Forms.Control ContextControl, bool IsVisible)
        {
            if (ContextControl is Browse.Browse)
            {
                FicheStock.FSMere fsMere = ContextControl.FindForm() as FicheStock.FSMere;
                if (fsMere != null)
                {
                    AvTextBox.AvMagasin CurrentMagasin = fsMere.CurrentMagasin;
                    // add the data change event
                    if (_No_Magasin == "") CurrentMagasin.DataChanged += new EventHandler(CurrentMagasin_DataChanged);
                        // save the value
                    _No_Magasin = "0";
                    _AllMag = CurrentMagasin.Checked;
                    if (!_AllMag)
                        _No_Magasin = CurrentMagasin.Choix;

                    Browse.Browse Browse1 = ContextControl as Browse.Browse;
                    if (IsVisible)
                    {
                        this.infoModele1.BrowseRef = ContextControl as Browse.Browse;
                        this.infoModele1.ModifInfo(fsMere.InfoCurrentModele);
                        this.listeAvecBouton1.Text = this.infoModele1.NomDuModele();

                        // Turns the browse's reference into a string; an empty one is stored as
                        // "0", so the SQL filters compare against '0'.
                        string CritModInReference = Browse1.ChampDeReference.ToString();
                        if (CritModInReference == "")
                            CritModInReference = "0";
                        this._noCritmod = CritModInReference;

                        // Skips reloading when the same model and store are shown again, e.g.
                        // returning to "3/125" after "3/125".
                        if (_No_Magasin + "/" + _noCritmod != _cacheRef)
                        {
                            _cacheRef = _No_Magasin + "/" + _noCritmod;
                            this.listeAvecBouton1.GeneListe();
                        }
                    }
                }
            }
            base.ContextControlChanged(ContextControl, IsVisible);
        }

        /// <summary>
        /// The close button closes the floating window.
        /// </summary>
        private void vButton1_Click(object sender, EventArgs e)
        {
            CloseFlotante();
        }

        /// <summary>
        /// When docked, the model header and close button are hidden, because the docked host
        /// supplies that context.
        /// </summary>
        private void Transfert_EventEncrage(object sender, EventArgs e)
        {
            vPanel1.Visible = false;
            vButton1.Visible = false;
        }

        private void Transfert_EventFlotant(object sender, EventArgs e)
        {
            vPanel1.Visible = true;
            vButton1.Visible = true;
        }

        /// <summary>
        /// Both queries embed values as quoted literals with single quotes doubled. The state
        /// filter is the integer value of InventaireStates.Inventaire. Result columns are 0 size
        /// rank, 1 inventory number, 2 label, 3 currency symbol, 4 recorded quantity, 5 counted
        /// quantity, 6 and 7 those quantities times the average price, and 8 the average markdown.
        /// </summary>
        private void _UpdateData(ref BListViewItem SelectedItem, BListViewItemCollection ItemsList)
        {
            string query2 =
@"SELECT lt.ordre, i.no_invent, i.libelle, mon.symbole, 
    SUM(ia.qsr), SUM(ia.qsi), SUM(ia.qsr * ia.pamp), SUM(ia.qsi * ia.pamp), AVG(ia.decote)
FROM invarticle AS ia 
    LEFT JOIN invent AS i ON (i.no_invent = ia.no_invent) 
    LEFT JOIN article AS art ON (art.no_article = ia.no_article) 
    LEFT JOIN libtaille AS lt ON (lt.no_libtaille = art.no_libtaille) 
    LEFT JOIN monnaies AS mon ON (mon.no_monnaies = i.no_monnaies) 
WHERE art.no_critmod = '" + _noCritmod.Replace("'", "''") + @"' 
AND i.state = '" + System.Convert.ToInt32(InventaireStates.Inventaire) + "' ";

            // The store filter applies only when a single store is selected.
            if (!_AllMag)
                query2 += "AND art.no_magasin = '" + _No_Magasin.Replace("'", "''") + "' ";

            // first create columns based on the size labels
            SQLQuery[] queryArray = new SQLQuery[2];
            // Lists the distinct size labels of the model's size grid, in rank order, so the
            // columns appear left to right by rank.
            queryArray[0] = new SQLQuery(0, 
@"SELECT DISTINCT lt.ordre, lt.libelle 
FROM libtaille AS lt 
    LEFT JOIN modele AS m ON (m.No_Grille_Taille = lt.No_Grille_Taille) 
    LEFT JOIN critmod AS c ON (c.no_modele = m.no_modele) 
WHERE c.no_critmod = '" + this._noCritmod.Replace("'", "''") + @"' 
ORDER BY lt.ordre");
            // then fill them
            queryArray[1] = new SQLQuery(1, query2 + "GROUP BY lt.ordre, i.no_invent, i.libelle, mon.symbole ORDER BY i.no_invent");
            // The GROUP BY gives one row per size and inventory, and the ORDER BY keeps each
            // inventory's rows together. The reading loop relies on that order to start a new
            // parent row whenever the inventory number changes.
            SQLReader readData = new SQLReader(queryArray);
            readData.DatasReady += new SQLReader.DataReadyEventHandler(readData_DatasReady);

            // The reader's context passes the target item collection and a new, empty
            // rank-to-column map to readData_DatasReady.
            readData.BeginExecute(base.FindForm(), new object[] { ItemsList, new Dictionary<int, int>() });
        }

        /// <summary>
        /// Called once per query result; Query.UID tells which query's rows are in the reader.
        /// </summary>
        void readData_DatasReady(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            BListViewItemCollection ItemsList = (BListViewItemCollection)(Reader.ContextData as object[])[0];
            Dictionary<int, int> dicoCol = (Reader.ContextData as object[])[1] as Dictionary<int, int>;

            if (SqlDataResult.Query.UID == 0)
            {
                // Rebuilds the headers from scratch: a 200-pixel first column holding the tree
                // labels, then a 60-pixel right-aligned column per size.
                this.listeAvecBouton1.Columns.Clear();
                BColumnHeader info_columnHeader0 = new BColumnHeader();
                info_columnHeader0.Width = 200;
                info_columnHeader0.Text = LoadResources.LoadPack.Translate("Inventaire / Informations");
                info_columnHeader0.ColAlign = ContentAlignment.MiddleLeft;

                this.listeAvecBouton1.Columns.Add(info_columnHeader0);
                this.listeAvecBouton1.TreeColumn = info_columnHeader0;
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();

                    int ordre = SqlDataResult.DataReader.GetInt32(0);
                    info_columnHeader0 = new BColumnHeader();
                    info_columnHeader0.Width = 60;
                    info_columnHeader0.Text = SqlDataResult.DataReader.GetString(1).ToUpper();
                    info_columnHeader0.ColAlign = ContentAlignment.MiddleRight;

                    // store the listView column for this size (rank)
                    int colNum = this.listeAvecBouton1.Columns.Add(info_columnHeader0);
                    // Maps the size rank to the index that Columns.Add returned, so data rows can
                    // find their column by rank.
                    dicoCol.Add(ordre, colNum);
                }
            }
            else
            {
                // For each ListViewLinesType value, the position AddTree returned for that child
                // row of the current inventory.
                int[] ListViewLinesNumbers = new int[7];

                BListViewItem FirstLevelItem = null;
                string FiscalName = "";

                // Value rows are created and filled only when the user's rights include PaFicheST.
                bool DisplayValuesDeep = SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.PaFicheST);
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();

                    // Stops reading as soon as the list signals Sortie.
                    if (listeAvecBouton1.Sortie)
                        break;

                    int ordre = SqlDataResult.DataReader.GetInt32(0);
                    // Relies on query 0 having made a column for every rank this query returns.
                    int iColumn = dicoCol[ordre];
                    string fiscName = SqlDataResult.DataReader.GetString(1);
                    // A change of inventory number starts a new top-level row labelled with the
                    // inventory's styled name, followed by its child rows.
                    if (fiscName != FiscalName)
                    {
                        BListViewItem newLigne = new BListViewItem(this.listeAvecBouton1.Columns.Count);
                        newLigne.data[0].donnee = FormatString.Style(SqlDataResult.DataReader.GetString(2));

                        ItemsList.AddTree(newLigne, null);
                        FirstLevelItem = newLigne;
                        FiscalName = fiscName;
                        // create associated lines
                        foreach (ListViewLinesType labelLineNumber in Enum.GetValues(typeof(ListViewLinesType)))
                        {
                            switch (labelLineNumber)
                            {
                                case ListViewLinesType.ValeurOrdi:
                                case ListViewLinesType.ValeurManuel:
                                case ListViewLinesType.ValeurDiff:
                                    // Value rows are skipped, and their slots in
                                    // ListViewLinesNumbers stay 0. The filling code below is
                                    // guarded by the same flag, so those slots are never read.
                                    if (!DisplayValuesDeep)//not able to see price
                                        continue;
                                    break;
                                default:
                                    break;
                            }

                            newLigne = new BListViewItem(this.listeAvecBouton1.Columns.Count);
                            newLigne.data[0].donnee = EnumDescription.ReturnDescription(labelLineNumber);
                            ListViewLinesNumbers[Convert.ToInt32(labelLineNumber)] = ItemsList.AddTree(newLigne, FirstLevelItem);// add the new line under the inventory name
                        }
                    }
                    // fill the associated line with data (value and stock) for this size and inventory
                    string fiscCode = SqlDataResult.DataReader.GetString(3);
                    int invQs = SqlDataResult.DataReader.GetInt32(4);
                    int invQsAjuste = SqlDataResult.DataReader.GetInt32(5);

                    decimal invValue = SqlDataResult.DataReader.GetDecimal(6);
                    decimal invValueAjuste = SqlDataResult.DataReader.GetDecimal(7);
                    decimal invRate = SqlDataResult.DataReader.GetDecimal(8);

                    // Zero quantities stay blank, so only sizes with stock show numbers.
                    if (invQs != 0)
                        ItemsList[ListViewLinesNumbers[Convert.ToInt32(ListViewLinesType.StockOrdi)]].data[iColumn].donnee = invQs.ToString();
                    if (invQsAjuste != 0)
                        ItemsList[ListViewLinesNumbers[Convert.ToInt32(ListViewLinesType.StockManuel)]].data[iColumn].donnee = invQsAjuste.ToString();

                    // The difference is recorded minus counted, e.g. 10 recorded and 7 counted
                    // shows 3; it stays blank when they match.
                    if (invQs - invQsAjuste != 0)
                        ItemsList[ListViewLinesNumbers[Convert.ToInt32(ListViewLinesType.StockDiff)]].data[iColumn].donnee = (invQs - invQsAjuste).ToString();

                    if (DisplayValuesDeep)
                    {
                        // Amounts are formatted with the user's parameters and the inventory's
                        // currency symbol.
                        if (invValue != 0)
                            ItemsList[ListViewLinesNumbers[Convert.ToInt32(ListViewLinesType.ValeurOrdi)]].data[iColumn].donnee
                                = ProcedureFormatage.PPrix(Parametre.CurrentUser.Params, invValue, fiscCode);

                        if (invValueAjuste != 0)
                            ItemsList[ListViewLinesNumbers[Convert.ToInt32(ListViewLinesType.ValeurManuel)]].data[iColumn].donnee
                                = ProcedureFormatage.PPrix(Parametre.CurrentUser.Params, invValueAjuste, fiscCode);

                        if (invValue - invValueAjuste != 0)
                            ItemsList[ListViewLinesNumbers[Convert.ToInt32(ListViewLinesType.ValeurDiff)]].data[iColumn].donnee
                                = ProcedureFormatage.PPrix(Parametre.CurrentUser.Params, invValue - invValueAjuste, fiscCode);
                    }
                    // The markdown is shown as a percentage with two decimals, e.g. 0.125 shows as
                    // 12.50 % in the current culture's format.
                    if (invRate != 0)
                        ItemsList[ListViewLinesNumbers[Convert.ToInt32(ListViewLinesType.Decote)]].data[iColumn].donnee = string.Format("{0:p2}", invRate);
                }
            }
        }

        /// <summary>
        /// Releases the designer container's components before the base disposal.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the form: vPanel1 docked at the top, and vPanel2 filling the rest with the tree
        /// list and the close button. It also hooks the dock and float events that toggle the
        /// header.
        /// </summary>
        private void InitializeComponent()
        {
            this.vPanel1 = new MelnoBex.VPanel();
            this.vPanel2 = new MelnoBex.VPanel();
            this.listeAvecBouton1 = new Listes.ListeAvecBouton();
            this.vButton1 = new MelnoBex.Templates.VButtonTemplate();
            this.bStyle2 = new Listes.BStyle();
            this.bStyle1 = new Listes.BStyle();
            this.vPanel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // vPanel1
            // 
            this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.vPanel1.Location = new System.Drawing.Point(0, 0);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new System.Drawing.Size(932, 25);
            this.vPanel1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vPanel1, "");
            // 
            // vPanel2
            // 
            this.vPanel2.BackColor = System.Drawing.SystemColors.Control;
            this.vPanel2.Controls.Add(this.listeAvecBouton1);
            this.vPanel2.Controls.Add(this.vButton1);
            this.vPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vPanel2.Location = new System.Drawing.Point(0, 25);
            this.vPanel2.Name = "vPanel2";
            this.vPanel2.Size = new System.Drawing.Size(932, 288);
            this.vPanel2.TabIndex = 2;
            this.vToolTip.SetToolTip(this.vPanel2, "");
            // 
            // listeAvecBouton1
            // 
            this.listeAvecBouton1.ActiveLecture = false;
            this.listeAvecBouton1.AllowDrop = true;
            this.listeAvecBouton1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.listeAvecBouton1.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.listeAvecBouton1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.listeAvecBouton1.BCreer = null;
            this.listeAvecBouton1.BModifier = null;
            this.listeAvecBouton1.BSelect = null;
            this.listeAvecBouton1.BSupprimer = null;
            this.listeAvecBouton1.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.listeAvecBouton1.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.listeAvecBouton1.ColorGrille = System.Drawing.Color.LightGray;
            this.listeAvecBouton1.ColorPreSelectFond = System.Drawing.Color.FromArgb(233, 242, 250);
            this.listeAvecBouton1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.listeAvecBouton1.ColorSelectFond = System.Drawing.Color.FromArgb(189, 219, 248);
            this.listeAvecBouton1.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.listeAvecBouton1.EnteteTreeView = true;
            this.listeAvecBouton1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.listeAvecBouton1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.listeAvecBouton1.HeaderCliquable = false;
            this.listeAvecBouton1.Location = new System.Drawing.Point(0, 0);
            this.listeAvecBouton1.Metro = false;
            this.listeAvecBouton1.Name = "listeAvecBouton1";
            this.listeAvecBouton1.SelectNiveauTree = 0;
            this.listeAvecBouton1.Size = new System.Drawing.Size(932, 261);
            this.listeAvecBouton1.TabIndex = 4;
            this.listeAvecBouton1.TailleHeader = 6;
            this.listeAvecBouton1.Tailleligne = 4;
            this.listeAvecBouton1.TailleSupHeader = 6;
            this.listeAvecBouton1.Text = "listeAvecBouton1";
            this.vToolTip.SetToolTip(this.listeAvecBouton1, "");
            this.listeAvecBouton1.TreeColumn = null;
            this.listeAvecBouton1.TypeFormSaisie = "";
            // 
            // vButton1
            // 
            this.vButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.vButton1.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Close;
            this.vButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.vButton1.IconSize = 32;
            this.vButton1.Image = null;
            this.vButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButton1.ImageFromIconPack = "Fermer";
            this.vButton1.Location = new System.Drawing.Point(857, 264);
            this.vButton1.MultiLineLabel = true;
            this.vButton1.Name = "vButton1";
            this.vButton1.Size = new System.Drawing.Size(75, 23);
            this.vButton1.TabIndex = 3;
            this.vButton1.Text = "&Fermer";
            this.vToolTip.SetToolTip(this.vButton1, "Ferme la fenêtre");
            this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
            // 
            // bStyle2
            // 
            this.bStyle2.BackColor = System.Drawing.Color.White;
            this.bStyle2.CadreColor = System.Drawing.Color.Black;
            this.bStyle2.EcritureStyleDefaut = false;
            this.bStyle2.FixFont = true;
            this.bStyle2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle2.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.bStyle2.IconPackImg = null;
            this.bStyle2.IconSize = 32;
            this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // bStyle1
            // 
            this.bStyle1.BackColor = System.Drawing.Color.White;
            this.bStyle1.Bordure = System.Windows.Forms.AnchorStyles.Top;
            this.bStyle1.CadreColor = System.Drawing.SystemColors.ControlDarkDark;
            this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bStyle1.IconPackImg = null;
            this.bStyle1.IconSize = 32;
            this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
            this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
            // 
            // InventByModele
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoScroll = true;
            this.AutoScrollMinSize = new System.Drawing.Size(200, 200);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vPanel2);
            this.Controls.Add(this.vPanel1);
            this.FormHeight = 300;
            this.FormMinimumSize = new System.Drawing.Size(624, 300);
            this.FormSize = new System.Drawing.Size(624, 300);
            this.FormWidth = 624;
            this.Name = "InventByModele";
            this.Size = new System.Drawing.Size(932, 313);
            this.Titre = "Inventaires";
            this.vToolTip.SetToolTip(this, "");
            this.EventEncrage += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.Transfert_EventEncrage);
            this.EventFlotant += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.Transfert_EventFlotant);
            this.vPanel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
