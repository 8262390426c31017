/*
 * Declares the state and construction of the BListView custom Windows Forms control, plus a few
 * helpers for column and menu upkeep. The constructor first builds the helper objects that take
 * the list as owner: search columns, style, column header list and item collection. It then sets
 * the paint styles, calls InitializeComponent, and places the child panels, scrollbars and
 * check-all box. Next it derives the selection colours and computes the header and row sizes.
 * Finally it builds the context-menu items and wires them to tree, checkbox, selection, print,
 * column-saving and total-line actions. RestaureColonnes compares the saved column layout with the
 * current one and reapplies it, and re-sorts if needed, only when they differ.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using utilitaires;
using System.Collections;
using System.Collections.Generic;
using ObnoTor;
using DesignProgress;
using MelnoBex;

namespace Listes
{
    public partial class BListView : System.Windows.Forms.Control, TemplateObjet.IUpdateIU
    {
        #region Gestion desVar private
        /// <summary>
        /// Readonly, so the object used for locking can never be swapped for another instance while
        /// a lock is held.
        /// </summary>
        internal readonly object _MutexMulti = new object();
        internal Dictionary<object, bool> _ListCheck = new Dictionary<object, bool>(); // permet la memorisation des checkbox cochés dans un contexte BListview
        internal bool _ForceNondouble = false;
        internal bool _PrintTotal = false;
        /// <summary>
        /// As a 5x5 transform in the ColorMatrix row layout (R, G, B, A, translation), it leaves
        /// red, green and blue unchanged and multiplies alpha by 0.5, so a fully opaque pixel with
        /// alpha 255 comes out at about 127.
        /// </summary>
        float[][] _MatrixItems ={
                                   new float[] {1, 0, 0, 0, 0},
                                   new float[] {0, 1, 0, 0, 0}, 
                                   new float[] {0, 0, 1, 0, 0},
                                   new float[] {0, 0, 0, 0.5f, 0}, 
                                   new float[] {0, 0, 0, 0, 1}    
                          };

        /// <summary>
        /// Mirrors the checked state of the "save size and order of each column" menu item; its
        /// click handler in the constructor writes it.
        /// </summary>
        bool _SauveColList = true;
        bool _SauveBrowseList = true;

        internal bool _TriePossible = false;
        bool _MenuSauve = true;
        internal bool _ValidationEncours = false;


        List<_SupEnteteInfo> _InfosSupEntete = new List<_SupEnteteInfo>();

        internal List<BListViewItem> _ListeMultiSelect = new List<BListViewItem>();

        int _TaillePlusHeader = 6;
        int _TailleEspace = 2;

        Dictionary<int, BColumnHeader> _ColumnsIndex = new Dictionary<int, BColumnHeader>();
        internal BColumnHeader _TreeColumn = null;
        
        bool _ColumnMove = true;
        bool _TabPress = false;

        OInfoRecherches _OInfoRecherches = new OInfoRecherches();
        protected internal bool _MultiSelect = false;

        internal Listes.BListViewItem _DropBeforeItem = null;
        internal bool _HandleDragAndDrop = false; // setted to TRUE while a drag and drop operation is in progress
        // click douteux
        internal bool _ClickOff = false;

        int _TSelected = 0;


        string _NomDeSauveGarde = "";



        internal bool _BMouseEnter = false;
        internal bool _FenetrePop = true;

        internal bool _EnteteTreeView = false;
        internal bool _ZoneGlyph = false;

        internal System.Drawing.Color _ColorFondTotal = System.Drawing.SystemColors.Window;
        System.Drawing.Color _ColorTotal = System.Drawing.SystemColors.WindowText;
        public BListViewItem donneeTotal = null;
        internal PosTaille _PosLigneTotal = PosTaille.Haut;
        bool _LigneTotal = false;

        bool _LigneColorFix = false;

        internal bool _TestScroll = false;

        internal MelnoBex.VTooltip _BToolTip = new MelnoBex.VTooltip();
        #endregion



        #region Gestion des CABoxs
        public bool CaseEditActivate = false;
        internal bool _ForceLoadEdit = false;
        #endregion


        #region Gestion des Items
        internal readonly Object _ItemMutex = new object();

        internal int _RelatifX = 0;
        internal int _RelatifW = 0;

        internal int _DernierVisible = 0;

        /// <summary>
        /// Both brushes are created once with the control and start white; they are reused rather
        /// than allocated per paint.
        /// </summary>
        private System.Drawing.SolidBrush _Selb = new SolidBrush(Color.White);
        private System.Drawing.SolidBrush _Bush = new SolidBrush(Color.White);
        #endregion
        

        #region SelectCol

        internal bool _SelectParClickDroit = false;

        /// <summary>
        /// These start at -1, which lies outside any zero-based column index.
        /// </summary>
        internal int _PreColSelect = -1;
        internal int _PrePosColSelect = -1;
        internal int _ColSelect = -1;




       #endregion



        #region Gestion des recherches
        bool _TimeOutRecherche = true;
        int _LimiteTimeOutRecherche = 2000;
        internal string _ChampRecherche = "";
        ORecherches _ColonnesRecherche = null;
       
        protected BListView.PosCol[] sauvPosCol = null;
        #endregion

        #region Gestion de l apparence
        internal int _Tailleligne = 20;
        internal bool _TailleHeaderAuto = true;
        bool _TailleLigneAuto = true;
        internal bool _HeaderCliquable = true;

        internal bool _DesactiveHeader = false;

        internal bool _HeaderVisible = true;
        internal bool _SupHeaderVisible = false;

        internal bool _TailleSupHeaderAuto = true;
        internal int _TailleSupHeader = 30;

        internal List<SupColumnHeader> _SupColumns = new List<SupColumnHeader>();

        protected internal int _Selected = -1;
        internal int _PreSelect = -1;

        



        internal int _PremierVisible = 0;

       


        internal bool _ImediateModification = true;

        





        internal bool _ActiveSelection = true;

        internal bool _ActivePreSelection = true;



        internal int _TailleHeader = 30;

        internal bool _HyperSelection = false;

        bool _SauveIcone = false;


        internal System.Drawing.Color _BackColor_ligne1 = System.Drawing.Color.FromArgb(220,232,255);
        System.Drawing.Color _ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
        internal System.Drawing.Color _BackColor_ligne2 = System.Drawing.SystemColors.Window;
        System.Drawing.Color _ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
        internal bool _UneLigneSur_2 = false;

        /// <summary>
        /// These two start as LightSteelBlue, but because _CSContour2CSFond is true the constructor
        /// replaces both with colours derived from _ColorSelectContour.
        /// </summary>
        internal System.Drawing.Color _ColorPreSelectFond = System.Drawing.Color.LightSteelBlue;
        System.Drawing.Color _ColorSelectFond = System.Drawing.Color.LightSteelBlue;
        internal System.Drawing.Color _ColorSelectContour = System.Drawing.SystemColors.Highlight;
        internal System.Drawing.Color _ColorGrille = System.Drawing.Color.LightGray;
        /// <summary>
        /// When true, the constructor derives the selection background from the contour colour, and
        /// then the pre-selection background from that result.
        /// </summary>
        bool _CSContour2CSFond = true;


        internal bool _GrillHorizontal = false;
        internal bool _GrillVertical = true;


        System.Drawing.Color _ColorDisable = System.Drawing.SystemColors.GrayText;
        #endregion

        #region Gestion des Columns controls and co
        ListStyle _StyleCase = null;
        internal ListColumnHeader _Columns = null;
        #endregion

        #region Collections
        internal BListViewItemCollection _Items = null;
        #endregion

        #region Saisies
        internal bool _SaisieBox = false;
        private ControlSaisies _ControlSaisies = null;
        private bool _ActionEnter = true;
        #endregion

        /// <summary>
        /// Refers to a shared pen from SystemPens, which must not be disposed or modified through
        /// this field.
        /// </summary>
        internal System.Drawing.Pen _PenContour = System.Drawing.SystemPens.ControlDark;
        private bool _ActiveBoldRecherche = true;
        private bool _ForceAvanceRecherche = false;
        private bool _ActifFiltre = false;
        bool oldcol = false;
        private int _TailleCoche = 0;

        #region Gestion des events dans BListView

        /// <summary>
        /// The Category, Browsable and Description attributes make these events appear, grouped and
        /// described, in the designer's property grid.
        /// </summary>
        [Category("BListView.Comportement")]
        [Browsable(true)]
        [Description("Se produit une fois le contrôle entièrement redessiné, afin de completer le dessin au besoin")]
        public event PaintEventHandler ListViewPainted;

        [Browsable(true)]
        [Description("Se produit lorsque le menu contextuel est affiché (vous permet d'ajouter vos options au menu)")]
        [Category("BListView.Comportement")]
        public event ContextMenuShowedEventHandler ContextMenuShowed;

        [Browsable(true)]
        [Category("BListView.Action")]
        [Description("Se produit quand l'utilisateur relache le bouton droit de la souris sur le contenu de la liste")]
        public event RightClickEventHandler RightClick;

        /// <summary>
        /// Lets other classes in the assembly raise RightClick with this list as sender; the null
        /// check skips the call when nobody has subscribed.
        /// </summary>
        internal void _DoRightClickEventProcess(RightClickEventArgs args)
        {
            if (RightClick != null)
                RightClick(this, args);
        }
        #endregion

        #region Gestion des events operationnels

        #region TreeCheckStateChangeEvent

        #region Code pour evenement
        public event TreeCheckStateChangeEventHandler TreeCheckStateChange;
        #endregion
        #endregion
        /// <summary>
        /// The event arguments are only built when at least one handler is attached; ItemChanged
        /// carries the item whose check state moved.
        /// </summary>
        internal void OnCheckStateChange(BListViewItem Item)
        {
            if (TreeCheckStateChange != null)
            {
                TreeCheckStateChangeEventArgs e = new TreeCheckStateChangeEventArgs();
                e.ItemChanged = Item;
                TreeCheckStateChange(this, e);
            }
        }
        #endregion

        #region Gestion de l apparence du deroulement d'un evenement
        /// <summary>
        /// Plain delegate fields rather than public events; the constructor and RestaureColonnes
        /// invoke some of them directly after a null check, for example AffichageProgress and
        /// ColonnesRestaurees.
        /// </summary>
        EventHandler TreeClosed = null;
        EventHandler ColonnesRestaurees = null;
        EventHandler AffichageProgress = null;
        EventHandler CheckBoxAllUnchecked = null;
        EventHandler InverseChecked = null;
        EventHandler SelectAllSelected = null;
        EventHandler InverseSelectSelected = null;
        EventHandler ImpressionDemandee = null;
        private EventHandler<EventArgsCheckBox> CheckBoxPressed = null;
        private EventHandler<EventArgsCheckBox> CheckBoxRightPressed = null;
        private EventHandler ColonnesModifiees = null;
        #endregion

        #region HeaderClickEvent

        #region Code pour evenement

        private EventHandler<System.ComponentModel.CancelEventArgs> ValidationLigneEv = null;



        private PEdit EditClavier  = null;
        private PEdit EditSouris = null;
        private PEdit EditActionnerForceCache = null;

        private PEdit EditActionnerForce = null;
        private PEdit EditActionnerForceTotal = null;
        private EventHandler SortColumnAuto = null;
        #endregion


        #endregion

        #region Derive functions
        System.Windows.Forms.Form _Form = null;
        #endregion

        
    int _TagSortie = 0; 
    bool _First = false;
        #region Gestion des informations d'utilisateurs

        protected TemplateObjet.UserConfort _UserConfort = null;

        #endregion

        internal bool _Metro = false;

        private ObnoTor.VCtrlHotSpot _CurrentSaisieError = null;
        private bool _DesactivationAutoOne = false;

        public BListView()
        {
            // The helper objects are created first, each holding a reference to this list, before
            // any child control or size calculation runs.
            _ColonnesRecherche = new ORecherches(this);
            _StyleCase = new ListStyle(this);
            _Columns = new ListColumnHeader(this);
            _Items = new BListViewItemCollection(this);

            SetStyle(ControlStyles.Selectable, true);


            // The control paints itself entirely in WM_PAINT, skips the separate background erase
            // and is double-buffered, which limits flicker.
            SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.CacheText | ControlStyles.OptimizedDoubleBuffer, true);
            // With ResizeRedraw off, a resize does not by itself invalidate the whole surface.
            SetStyle(ControlStyles.ResizeRedraw, false);


            // The child controls wired up below are only touched after this call.
            InitializeComponent();

            bPanel.ParentList = this;
            Controls.Add(vPanelScrollV);
            Controls.Add(bhScrollBar);
            vPanelScrollV.Controls.Add(bvScrollBar);

            bPanel.Controls.Add(benColumnHeader0);
            bPanel.Controls.Add(benColumnCheck0);
            benColumnCheck0.Controls.Add(vCheckBoxAll);
            // The check-all box fills its header cell and is skipped by the Tab key.
            vCheckBoxAll.Dock = DockStyle.Fill;
            vCheckBoxAll.TabStop = false;
            // The order of these Add calls fixes the children's positions in the Controls
            // collection, which is their z-order.
            Controls.Add(bPanel);
            Controls.Add(tPanel);
            Controls.Add(vPanelRecherche);


            // The input controller starts with a single text edit box as its editor.
            _ControlSaisies = new ControlSaisies(this);
            _ControlSaisies.Add(new EditBoxSaisie());
            benColumnHeader0.Index = 0;
            benColumnCheck0.Index = 0;
            // Wheel events on the list itself are routed to the same handler name used for the
            // inner panel.
            MouseWheel += new MouseEventHandler(BPanel_MouseWheel);

 
           
            // With the default contour colour this chain gives: contour to selection background,
            // then selection background to pre-selection background, both through HLSSelect.
            if (_CSContour2CSFond)
            {
                _ColorSelectFond = Drawsplus.HLSSelect(_ColorSelectContour);
                _ColorPreSelectFond = Drawsplus.HLSSelect(_ColorSelectFond);
            }

            // Header, sub-header and row sizes are computed once here from the initial field
            // values, after the colours are settled; _SizeHeader(0) then runs last.
            _CalTailleHeader();
            _CalSubTailleHeader();
            _CalTailleLigne();
			_SizeHeader(0);

            vClose.Click += delegate(object sender, EventArgs e) { CloseTree(); };
            vOpen.Click += delegate(object sender, EventArgs e) { OpenTree(); };
            // ActiveColumn is read when the item is clicked, not when the handler is attached, so
            // the action applies to whichever column is active at that moment.
            vAllCheck.Click += delegate(object sender, EventArgs e) { CheckBoxAll(ActiveColumn); };
            vAllUncheck.Click += delegate(object sender, EventArgs e) { UnCheckBoxAll(ActiveColumn); };
            vInverse.Click += delegate(object sender, EventArgs e) { InvertCheckBox(ActiveColumn); };
            vInverseSelect.Click += delegate(object sender, EventArgs e) { InverseSelect(); };
            vSelectAll.Click += delegate(object sender, EventArgs e) { SelectAll(); };
            vPrint.Click += delegate(object sender, EventArgs e) { PrintPreview(); };
            vAutoResize.Click += new EventHandler(vAutoResize_Click);
 
            // j numbers the menu items in creation order: show/hide 5, hide current 6, copy 7,
            // restore default 8, save layout 9, save sort 10, cancel sort 11, separators 12, 13
            // and 14, total position 15; "show all columns" is given 0 directly.
            int j = 5;
            menuItemShowHideColumns = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Montrer/Cacher les colonnes"));
            menuItemShowHideColumns.Index = j++;

            menuItemHideCurColumn = new MelnoBex.VMenuItem("");
            menuItemHideCurColumn.Click += new EventHandler(myNewItem_Click);
            menuItemHideCurColumn.Index = j++;

            menuItemCopyCurColumn = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Copier vers le presse papier"));
            menuItemCopyCurColumn.Index = j++;
            menuItemCopyCurColumn.Tag = null;
            menuItemCopyCurColumn.Click += new EventHandler(menuItemCopyCurColumn_Click);

            menuShowAllColumns = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Montrer toutes les colonnes"));
            menuShowAllColumns.DefaultItem = true;
            menuShowAllColumns.Index = 0;
            menuShowAllColumns.Click += new EventHandler(menuShowAllColumns_Click);

            MBrowse.MenuItems.AddRange(new MelnoBex.VMenuItem[] { menuItemShowHideColumns, menuItemHideCurColumn, menuItemCopyCurColumn });

            menuItemDefault = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Restaurer la position de la liste par défaut"));
            menuItemDefault.Index = j++;
            menuItemDefault.Click += delegate(object sender, EventArgs e) { RestaureColonnes(); };

            menuItemActiveSauv = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Sauvegarder la taille et l'ordre de chaque colonne"));
            menuItemActiveSauv.Index = j++;
            menuItemActiveSauv.ActiveChecked = true;

            // sender is cast to MenuItem. Unchecking also unchecks and disables the sort-saving
            // item and sets SauveIcone to false. Re-checking only re-enables the sort-saving item
            // and leaves it unchecked. _SauveColList finally takes the resulting checked state.
            menuItemActiveSauv.Click += delegate(object sender, EventArgs e)
            {
                if (((MenuItem)sender).Checked)
                {
                    ((MenuItem)sender).Checked = false;
                    menuItemActiveSauvTrie.Checked = false;
                    SauveIcone = false;
                    menuItemActiveSauvTrie.Enabled = false;
                }
                else
                {
                    ((MenuItem)sender).Checked = true;
                    menuItemActiveSauvTrie.Enabled = true;
                }

                _SauveColList = ((MenuItem)sender).Checked;
            };


            menuItemActiveSauvTrie = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Sauvegarder le tri des colonnes"));
            menuItemActiveSauvTrie.Index = j++;
            menuItemActiveSauvTrie.ActiveChecked = true;
            // A simple toggle whose new checked state is copied into SauveIcone.
            menuItemActiveSauvTrie.Click += delegate(object sender, EventArgs e)
            {
                if (((MenuItem)sender).Checked)
                    ((MenuItem)sender).Checked = false;
                else ((MenuItem)sender).Checked = true;
                SauveIcone = ((MenuItem)sender).Checked;
            };

            menuItemAnnulTrie = new MelnoBex.VMenuItem(LoadResources.LoadPack.Translate("Annuler le tri sur toutes les colonnes"));
            menuItemAnnulTrie.Index = j++;
            menuItemAnnulTrie.Click += delegate(object sender, EventArgs e) { AnnulTrie(); };

            menuItemSeparateur1 = new MelnoBex.VMenuItem("-");
            menuItemSeparateur1.Index = j++;

            menuItemSeparateur4 = new MelnoBex.VMenuItem("-");
            menuItemSeparateur4.Index = j++;

            menuItemSeparateur3 = new MelnoBex.VMenuItem("-");
            menuItemSeparateur3.Index = j++;

            menuPosTotal = new MelnoBex.VMenuItem("");
            menuPosTotal.Index = j++;

            // Any position other than Bas becomes Bas, and Bas becomes Haut; the menu text is then
            // refreshed so it offers the opposite move.
            menuPosTotal.Click += delegate(object sender, System.EventArgs e)
            {

                if (PosLigneTotal == PosTaille.Bas)
                    PosLigneTotal = PosTaille.Haut;
                else
                    PosLigneTotal = PosTaille.Bas;


                AfficherTypeTotalPop();
            };

            MBrowse.MenuItems.AddRange(new MelnoBex.VMenuItem[] { menuItemSeparateur4, menuItemDefault, menuItemAnnulTrie, menuItemSeparateur1, menuItemActiveSauv, menuItemActiveSauvTrie, menuItemSeparateur3, menuPosTotal });

            // Stores the current OS platform from System.Environment at construction.
            _PlatformID = System.Environment.OSVersion.Platform;

            // Forwards the panel waiter's progress notification as AffichageProgress, with this
            // list as sender and EventArgs.Empty.
            bPanel.GraphicWaiter.EvAffichageProgress += delegate(object sender, EventArgs e) { if (AffichageProgress != null) AffichageProgress(this, EventArgs.Empty); };

            // Five translated sentences, each ending in its own line break except the last, form
            // one tooltip shown on both the check header cell and the check-all box.
            string strTooltip = LoadResources.LoadPack.Translate("Cette coche : coche ou décoche les cases de multi-sélection en fonction de sa valeur.\n");
            strTooltip += LoadResources.LoadPack.Translate("[Espace] Inverse l'état des coches des lignes sélectionnées.\n");
            strTooltip += LoadResources.LoadPack.Translate("[Ctrl] + [Espace] Force sur l'état coché sur les lignes sélectionnées.\n");
            strTooltip += LoadResources.LoadPack.Translate("[Shif] + [Espace] (avec ou sans [Ctrl]) Force sur l'état dé-coché sur les lignes sélectionnées.\n");
            strTooltip += LoadResources.LoadPack.Translate("[Alt] + [Espace] décoche toutes les coches de la liste.");

            _BToolTip.SetToolTip(benColumnCheck0, strTooltip);
            _BToolTip.SetToolTip(vCheckBoxAll, strTooltip);
		}

        /// <summary>
        /// Sets every column's ImageIndex to -1, the value RestaureColonnes compares with the saved
        /// StateImageIndex; the items themselves are not re-sorted here.
        /// </summary>
        public void AnnulTrie()
        {
            foreach(BColumnHeader Col in Columns)
            {
                Col.ImageIndex = -1;
            }
        }

        /// <summary>
        /// The Contains check stops the same control from being added to the panel twice.
        /// </summary>
        public void AddControl(System.Windows.Forms.Control Control)
        {
            if (!bPanel.Controls.Contains(Control))
                bPanel.Controls.Add(Control);
        }

        /// <summary>
        /// Does nothing while menuPosTotal is null. Otherwise the text offers the position opposite
        /// the current one, for example "top" when PosLigneTotal is Bas. The item and its separator
        /// are visible only while LigneTotal is true.
        /// </summary>
        private void AfficherTypeTotalPop()
        {
            if (menuPosTotal != null)
            {
                if (PosLigneTotal == PosTaille.Bas)
                    menuPosTotal.Text = LoadResources.LoadPack.Translate("Afficher la ligne de totalisation en haut de la liste");
                else
                    menuPosTotal.Text = LoadResources.LoadPack.Translate("Afficher la ligne de totalisation en bas de la liste");
                if (!LigneTotal)
                {
                    menuPosTotal.Visible = false;
                    menuItemSeparateur3.Visible = false;
                }
                else
                {
                    menuPosTotal.Visible = true;
                    menuItemSeparateur3.Visible = true;
                }
            }
        }

        /// <summary>
        /// Needs a saved layout and at least one column; Columns is indexed with the saved array's
        /// indices, so it must hold at least sauvPosCol.Length entries.
        /// </summary>
        public void RestaureColonnes()
        {
            if (sauvPosCol == null || Columns.Count == 0)
                return;

            bool flag = false;

            // Stops at the first column whose order, width or ImageIndex differs from the saved
            // entry; if every column matches, nothing is restored and no event is raised.
            for (int i = 0; i < sauvPosCol.Length; i++)
            {
                if (Columns[i].Index != sauvPosCol[i].Order ||
                    Columns[i].Width != sauvPosCol[i].Width ||
                    Columns[i].ImageIndex != sauvPosCol[i].StateImageIndex)
                {
                    flag = true;
                    break;
                }
            }

            if (flag)
            {
                // Restores positions, then re-runs the resize logic, sorts with myReverserClass
                // only if DoitOnTrier says so, updates the columns and finally notifies
                // ColonnesRestaurees subscribers.
                RestorePosCol(sauvPosCol);
                BrowseDynamique_Resize(this, EventArgs.Empty);

                if (DoitOnTrier())
                {
                    IComparer Compare = new myReverserClass(this);
                    Items.Sort(Compare);
                }

                UpdateColumns();
                if (ColonnesRestaurees != null)
                    ColonnesRestaurees(this, EventArgs.Empty);
            }
        }
    }
}
