/*
 * Implements a list control drawn on its own child panel (bPanel), with column headers, optional
 * group headers above them, a check column for multi-selection, scroll bars, a search pop-up panel
 * and a context menu. The loading and error methods pass status to bPanel.GraphicWaiter, and most
 * setters store a value and then re-run a layout step (_SizeHeader, _CalTailleLigne,
 * _CalTailleHeader, _CalculPosHeader) or repaint, so a change shows at once. Row selection goes
 * from Selected to SetSelect, which raises a cancelable validation event, keeps the new row on
 * screen, announces the change and may open cell editing. The selection fill colours are linked:
 * while CSContour2CSFond is on, each fill is derived from the colour before it through
 * Drawsplus.HLSSelect.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;

using logger;

using utilitaires;
using MelnoBex;
using TemplateObjet;
using System.Drawing.Drawing2D;
using VReport;

namespace Listes
{
    #region Class BListView

    /// <summary>
    /// Classe : BListView.
    /// Représente un control custom BListView
    /// Dérive de Control
    /// </summary>
    public partial class BListView : System.Windows.Forms.Control, IUpdateIU
    {

        
      
        #region Member variables

        private const string Separateur	 = ":";

        private CheckBoxList vCheckBoxAll;

        /// <summary>
        /// Search pop-up panel: FenetrePop sets its visibility, and ChampRecherche copies the
        /// search text into it.
        /// </summary>
        protected internal RPanel vPanelRecherche;

        System.PlatformID _PlatformID;

        /// <summary>Variable required by the Control Designer.</summary>
        internal BenColumnHeader     benColumnHeader0;
        /// <summary>
        /// Header over the check column; it is shown only when both MultiSelect and HeaderVisible
        /// are true, and TailleSupHeader gives it the same height as benColumnHeader0.
        /// </summary>
        internal BenColumnHeader     benColumnCheck0;
        /// <summary>
        /// Drawing panel for the rows; it holds the GraphicWaiter used by the loading methods, the
        /// row offset read by DistanceAvecleBord and the pre-selection calculation used by
        /// PreSelectedItem.
        /// </summary>
        internal BPanel         bPanel ;
        internal TPanel         tPanel;
        internal BVScrollBar    bvScrollBar;
        /// <summary>
        /// Horizontal scroll bar; MultiSelect passes its negated Value to _CalculPosHeader so that
        /// headers are placed relative to the scrolled content.
        /// </summary>
        internal BHScrollBar    bhScrollBar;
        MelnoBex.VPanel vPanelScrollV;
        System.Windows.Forms.Timer timer1;
        public MelnoBex.VMenuItem    menuItemActiveSauv;
        public MelnoBex.VMenuItem    menuItemActiveSauvTrie;
        public MelnoBex.VMenuItem    menuItemDefault;
        public MelnoBex.VMenuItem    menuItemAnnulTrie;
        public MelnoBex.VMenuItem    menuItemSeparateur1;
        public MelnoBex.VMenuItem    menuItemSeparateur4;
        public MelnoBex.VMenuItem    menuItemSeparateur3;
        public MelnoBex.VMenuItem    menuPosTotal;

        System.DateTime _Oldtime;

     System.Windows.Forms.ImageList _SmallImageList;

     internal System.Windows.Forms.ImageList _HeaderImageList;

        System.Windows.Forms.Timer timer2;

        public MelnoBex.VContextMenu MBrowse;
        MelnoBex.VMenuItem    vAllCheck;
        MelnoBex.VMenuItem    vAllUncheck;
        MelnoBex.VMenuItem    vSeparateur1;
        MelnoBex.VMenuItem    vOpen;
        MelnoBex.VMenuItem    vClose;
        MelnoBex.VMenuItem    vSeparateur2;
        MelnoBex.VMenuItem    vInverse;
        public MelnoBex.VMenuItem    menuItemShowHideColumns;
        public MelnoBex.VMenuItem    menuShowAllColumns;
        public MelnoBex.VMenuItem    menuItemHideCurColumn;
        public MelnoBex.VMenuItem    menuItemCopyCurColumn;
        MelnoBex.VMenuItem    vSelectAll;
        MelnoBex.VMenuItem    vInverseSelect;
        MelnoBex.VMenuItem    vSeparateur3;
        MelnoBex.VMenuItem    vPrint;
        MelnoBex.VMenuItem    vSeparateur4;
        MelnoBex.VMenuItem    vAutoResize;
        System.ComponentModel.IContainer components;


    #endregion
       
        #region Public Methods

        public virtual void UIInformLoading()
        {
            // The wait indicator starts only when the control sits on a form that has a handle and
            // is not disposed; otherwise the call does nothing.
            Form aForm = FindForm();
            if (aForm != null && aForm.IsHandleCreated && !aForm.IsDisposed)
                bPanel.GraphicWaiter.StartWait();
        }
        public virtual void UIInformLoading(string Txt)
        {
            // The text is set before StartWait so the indicator appears with the new message; when
            // there is no usable form, the text is not changed either.
            Form aForm = FindForm();
            if (aForm != null && aForm.IsHandleCreated && !aForm.IsDisposed)
            {
                bPanel.GraphicWaiter.Text = Txt;
                bPanel.GraphicWaiter.StartWait();
            }
        }

        public virtual void UIInformLoaded()
        {
            // Uses the same form check as UIInformLoading, so a stop request for a form without a
            // handle does nothing.
            Form aForm = FindForm();
            if (aForm != null && aForm.IsHandleCreated && !aForm.IsDisposed)
                bPanel.GraphicWaiter.StopWait();
        }
        public virtual void DisplayError(string errorMsg)
        {
            // Passes the message straight to the waiter, without the form check the loading
            // methods make.
            bPanel.GraphicWaiter.DisplayError(errorMsg);
        }
        #endregion 
        
        #region Properties

        /// <summary>
        /// Properties marked Browsable(false) with Hidden serialization are for runtime use only:
        /// the property grid does not list them and the designer does not write them into generated
        /// code.
        /// </summary>
        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Windows.Forms.Panel PanelPrincipal
        {
            // Returns the drawing panel typed as a plain Panel.
            get{return bPanel ;}	
        }

        [DefaultValue(true),
        Browsable(true),
        Category("ListeAvecBouton.Comportement"),
        Description("Retourne ou définie  si les composants du menu popup sur la sauvegarde des colonnes est affiché")]
        public bool MenuSauve
        {
            get{return _MenuSauve;}
            set{_MenuSauve = value;}
        }

        [DefaultValue(true),
        Browsable(true),
        Category("ListeAvecBouton.Comportement"),
        Description("Retourne ou définit si le browse sauvegarde et restaure les positions de ses colonnes")]
        public bool SauveBrowseList
        {
            get{return _SauveBrowseList;}
            set{_SauveBrowseList = value;}
        }

        [DefaultValue(true),
        Browsable(true),
        Category("ListeAvecBouton.Comportement") ,
        Description("Retourne ou définit si l'utilisateur souhaite sauver l'état du browse")]
        public bool SauveColList
        {
            get{return _SauveColList;}
            set{_SauveColList = value;}
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public BColumnHeader ActiveColumn
		{
			get 
			{
				// A negative _PrePosColSelect means no active column, so null is returned; any
				// other value is used directly as a position in _Columns.
				if (this._PrePosColSelect < 0) return null;
				return this._Columns[_PrePosColSelect];
			}
		}


        [DefaultValue(true),
        Category("BListView.Comportement"),
        Browsable(true),
        Description("Active l'affiche en gras de la colonne de recherche")]
        public bool ActiveBoldRecherche
        {
            get{return _ActiveBoldRecherche;}
            set	{_ActiveBoldRecherche = value;}
        }

        [DefaultValue(false),
        Browsable(true),
        Category("BListView.Comportement"),
        Description("Active la recherche avancé par défaut")]
        public bool ForceAvanceRecherche
        {
            get{return _ForceAvanceRecherche;}
            set	{_ForceAvanceRecherche = value;}
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PreColSelect
        {
            // Returns the stored pre-selected column index as it is, without recalculating it.
            get { return _PreColSelect; }
        }


        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int PreSelect
        {
            // Unlike PreSelectedItem, this returns the stored index without first calling
            // bPanel.PreSelectCalcule(), so it may lag behind the mouse position.
            get { return _PreSelect; }
        }

        [DefaultValue(false),
        Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ActifFiltre
        {
            get{return _ActifFiltre;}
            set	
            {
                // The control is repainted only when the flag actually changes, so setting the
                // same value twice costs nothing.
                if (_ActifFiltre != value)
                {
                    _ActifFiltre = value;
                    Invalidate();
                }
            }
        }

		public void ActiveColleEntete()//doit être appelé après que toutes les colonnes soient ajoutées
		{
			// oldcol records whether the last call saw exactly one column, and the block runs only
			// when that state flips; this keeps repeated calls from adding the handler twice.
			// Example: a first call with 1 column subscribes, a second call with 1 column does
			// nothing, and a call after a second column is added unsubscribes.
			if (this.oldcol!=(Columns.Count == 1))
			{
				if(Columns.Count == 1)
				{
			        // With a single column, BrowseDynamique_Resize runs on every control resize
			        // and whenever the vertical scroll bar appears or disappears.
			        Resize += new EventHandler(BrowseDynamique_Resize);
			        ChangeVisibleVScrollbar += new EventHandler(BrowseDynamique_Resize);
			
			        // Runs the handler once now so the single column is sized before any resize
			        // happens.
			        BrowseDynamique_Resize( this, EventArgs.Empty);	

					// A single-column list with no search columns gets that column as its search
					// column; existing search columns are kept.
					if(ColonnesRecherche.Count == 0)
					{
						ColonnesRecherche.Add(new ORecherche(Columns[0], true));
					}
				}
				else
				{
			        // Removal works with a new delegate because delegates compare equal when they
			        // share the same target and method.
			        Resize -= new EventHandler(BrowseDynamique_Resize);
			        ChangeVisibleVScrollbar -= new EventHandler(BrowseDynamique_Resize);
				}
				oldcol=(Columns.Count == 1);
			}
		}

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public System.Collections.Generic.Dictionary<int,BColumnHeader> ColumnsIndex
		{
			get
			{
				// The map is rebuilt only when its entry count differs from Columns.Count; a
				// change that keeps the count, such as new Index values, leaves the cached map
				// unchanged. Two columns with the same Index would make Add throw an
				// ArgumentException.
				if (this._ColumnsIndex.Count!=Columns.Count)
				{
					_ColumnsIndex.Clear();
					foreach (BColumnHeader c in Columns)
					{
						_ColumnsIndex.Add(c.Index,c);
					}
				}
				return _ColumnsIndex;
			}
		}

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool PrintTotal
        {
            get {return _PrintTotal;}
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool TabPress
        {
            get{return _TabPress;}
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BListViewItem DropBeforeItem
        {
            get{return _DropBeforeItem;}
            set
            {
                // Repaints on every assignment, even when the same item is set again, so the drop
                // marker is redrawn.
                _DropBeforeItem = value;
                Invalidate();
            }
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BListViewItem PreSelectedItem
        {
            get 
            {
                // The pre-selection is recalculated before it is read, so the item returned
                // matches the current state of the panel.
                bPanel.PreSelectCalcule();
                int sel = _PreSelect;
                // An index of -1 or one at or past Count (for example 10 with 10 items) returns
                // null instead of throwing.
                if (sel >= _Items.Count || sel < 0) return null;
                return _Items[sel];
            }
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public BListViewItem SelectedItem
        {
            get 
            {
                int sel = _Selected;
                // -1 means no selection; any out-of-range value also returns null.
                if (sel >= _Items.Count || sel < 0 ) return null;
                return _Items[sel];
            }
        }
      
      
        /// <summary>
        /// Content serialization makes the designer write the members of the object rather than
        /// replace the object itself.
        /// </summary>
        [Browsable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Category("BListView.TreeView"),
        Description("Type de recherche pour les arbres")]	
        public OInfoRecherches OInfoRecherches
        {
            get{return _OInfoRecherches;}
            set{_OInfoRecherches = value;}
        }


        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int HauteurScrollBarH
        {
            // Gives the thickness of the horizontal bar, that is, its height.
            get{return bhScrollBar.Height ;}
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int HauteurScrollBarV
        {
            // Returns the width of the vertical bar, which is its thickness.
            get{return bvScrollBar.Width;}
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int DistanceAvecleBord
        {
            get{return bPanel._Decalageligne ;	}
        }

        [DefaultValue(false),
        Category("BListView.Comportement"),
        Browsable(true),
        Description("Retourne ou définit si la liste supporte les multi-sélections")]
        public bool MultiSelect
        {
            get{return _MultiSelect;}
            // Turning multi-selection on sets the check width (_TailleCoche) to 20; turning it off
            // leaves that width unchanged.
            set
            {
                _MultiSelect=value;
                if(_MultiSelect)
                {
                    _TailleCoche=20;
                }
                // The check header can only be visible while column headers are visible.
                benColumnCheck0.Visible= _HeaderVisible ? value : false;

                // Headers are placed again after the check column shows or hides; the horizontal
                // offset is negated, so a scroll of 50 gives -50.
                this._CalculPosHeader(-bhScrollBar.Value);
                Invalidate();
            }
        }
      

        [DefaultValue(false),
        Category("BListView.Comportement"),
        Browsable(true),
        Description("Retourne ou définit si les entêtes de groupe son visible")]
        public bool SupHeaderVisible
        {
            get{return _SupHeaderVisible;}
            set    
            {
                // Group headers are only updated when the new value differs from the current
                // group setting. They can never be visible while column headers are
                // hidden.
                if (value != this.SupHeaderVisible)
                {
                    bool value2 = this._HeaderVisible?value:false;
                    foreach (SupColumnHeader c in _SupColumns)
                    {
                        c.Visible = value2;
                    }
                }
                // The value is always stored and bPanel repainted, even when the group headers
                // were not touched above.
                _SupHeaderVisible = value;
                bPanel.Invalidate(); 
            }
        }

        
        [DefaultValue(true),
        Category("BListView.Comportement"),
        Browsable(true),
        Description("Retourne ou définit la taille de l'entête est calculé automatiquemente")]
        public bool TailleSupHeaderAuto
        {
            get{return _TailleSupHeaderAuto;}
            set	
            {
                this._TailleSupHeaderAuto=value;
                // Recalculates the group header height right away so the new mode takes effect.
                this._CalSubTailleHeader();
            }
        }

        [DefaultValue(30),
        Category("BListView.Comportement"),
        Browsable(true),
        Description("Hauteur de l'entête du groupe de colonne")]
        public  int TailleSupHeader
        {
            get { return _TailleSupHeader; }
            set	
            { 
                // Order matters: the size is stored, the layout runs, each group header gets the
                // new height, and then the full header height is read from _TailleEntete() and
                // given to both fixed headers so they stay the same height.
                _TailleSupHeader=value;
                this._SizeHeader(0);
                foreach( SupColumnHeader h in _SupColumns)
                {
                    h.Height=_TailleSupHeader;
                }
                int tailleEntete = _TailleEntete();
                this.benColumnHeader0.Height= tailleEntete;
                this.benColumnCheck0.Height = tailleEntete;
                this.bPanel.Invalidate();
            }
        }

        [DefaultValue(true),
        Category("BListView.Comportement"),
        Browsable(true),
        Description("Retourne ou définit si les colonnes de la liste peuvent changer de position")]
        public bool ColumnMove
        {
            get{return _ColumnMove;}
            set	
            { 
                _ColumnMove = value;
            }
        }

        [DefaultValue(2),
        Category("BListView.Comportement"),
        Browsable(true),
        Description("Retourne ou définit la taille total l'espacement du texte dans les case")]
        public int TailleEspace
        {
            get{return _TailleEspace;}
            set
            {
                _TailleEspace=value;
                // Text spacing counts toward row height, so the row height is recalculated.
                _CalTailleLigne();
            }
        }

        [DefaultValue(""),
        Category("BListView.Comportement"),
        Browsable(true),
        Description("Retourne ou définit le nom que porte la fenêtre dans le systeme de sauvegarde Xml. Si vide il est auto calculé.")]
        public string NomDeSauveGarde
        {
            get{return _NomDeSauveGarde ;}
            set{_NomDeSauveGarde = value;}
        }

        [DefaultValue(false),
        Category("BListView.TreeView"),
        Browsable(true),
        Description("Retourne ou définit si les lignes sans parent apparaissent comme des titres. Attention cette fonction doit être placée avant la construction complète du Treeview")]
        public bool EnteteTreeView
        {
            get { return _EnteteTreeView; }
            set{_EnteteTreeView = value;}
        }

        [Category("BListView.TreeView"),
        Browsable(true),
        Description("Retourne ou définit la colonne de la liste affichée en arbre")]	
        public BColumnHeader  TreeColumn
        {
            get{return _TreeColumn;}
            set
            {
                _TreeColumn=value;
                // Assigning a column replaces every search column with that one column; assigning
                // null leaves the search columns as they were.
                if (_TreeColumn!=null)
                {
                    _ColonnesRecherche.Clear();
                    _ColonnesRecherche.Add(new ORecherche(_TreeColumn,true));
                }
            }
        }

        [Browsable(true),
        Category("BListView.Total"),
        Description("Couleur de fond de la ligne de totalisation")]	
        public Color ColorFondTotal
        {
            get{return _ColorFondTotal ;}
            set{_ColorFondTotal = value;}
        }

        /// <summary>
        /// retourne ou défini la couleur d'écriture du ttotal
        /// </summary>
        [Browsable(true),
        Category("BListView.Total"),
        Description("Retourne ou définit la couleur d'écriture de la ligne de totalisation")]	
        public Color ColorTotal
        {
            get{return _ColorTotal ;}
            set{_ColorTotal = value;}
        }

        [DefaultValue(true),
        Category("BListView.Divers"),
        Browsable(true),
        Description("Retourne ou définit l'affichage d'une 'fenêtre pop' lors de la recherche 'clavier' dans la liste.")]
        public bool FenetrePop
        {
            get { return _FenetrePop; }
            set
            {
                _FenetrePop = value;
                // The pop-up panel is shown or hidden at once, not at the next search.
                this.vPanelRecherche.Visible = value;
            }
        }

        [Browsable(true),
        Category("BListView.Total"),
        Description("Retourne ou définit la position de la ligne de totalisation"),
        DefaultValue(PosTaille.Haut)]	
        public PosTaille PosLigneTotal
        {
            get{return _PosLigneTotal;}
            set
            {
                _PosLigneTotal=value;
                // The total row takes space in the header area, so moving it requires a layout
                // pass.
                _SizeHeader(0);
            }
        }

        [DefaultValue(false),
        Browsable(true),
        Category("BListView.Total"),
        Description("Retourne ou définit l'activation de l'affichage d'une ligne de totalisation")]	
        public bool LigneTotal
        {
            get{return _LigneTotal;}
            set
            {
                _LigneTotal=value;
                // Showing or hiding the total row changes the header area layout, so it is
                // recalculated.
                _SizeHeader(0);
            }
        }

        [Browsable(true),
        Category("BListView.Comportement"),
        Description("Retourne ou définit l'activation de la sélection lors d'un clic avec le bouton droit de la souris"),
        DefaultValue(false)]
        public bool SelectParClickDroit
        {
            get{return _SelectParClickDroit ;}
            set{_SelectParClickDroit = value;}
        }


        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]	
        public int ColSelect
        {
            // Setting the current column also scrolls it into view; the index is stored before the
            // scroll.
            get{return _ColSelect;}
            set
            {
                _ColSelect=value;
                EnsureVisibleColumn(_ColSelect);
            }
        }

        [Browsable(true),
        DefaultValue(false),
        Description("Retourne ou définit l'activation du mode saisie dans la liste"),
        Category("BListView.Edit")]
        public bool SaisieBox
        {
            get {return _SaisieBox;}
            set{_SaisieBox = value;}
        }

        [Browsable(true),
        Description("Retourne ou définit si la touche enter annule la saisie"),
        DefaultValue(true),
        Category("BListView.Edit")]
        public  bool  ActionEnter
        {
            get { return _ActionEnter; }
            set { _ActionEnter = value; }
        }

        [DefaultValue(true),
        Category("BListView.Recherche"),
        Browsable(true),
        Description("Retourne ou définit une limite de temps de frappe lors d'une recherche au 'clavier'")]
        public bool TimeOutRecherche
        {
            get{return _TimeOutRecherche;}
            set{_TimeOutRecherche = value;}
        }		

        [Category("BListView.Recherche"),
        Browsable(true),
        Description("Retourne ou définit le temps entre de frappe au maximum"),
        DefaultValue(2000)]
        public int LimiteTimeOutRecherche
        {
            get{return _LimiteTimeOutRecherche;}
            set{_LimiteTimeOutRecherche = value;}
        }

        [DefaultValue(""),
        Category("BListView.Recherche"),
        Browsable(true),
        Description("Retourne ou définit le mot déjà frapper pour la recherche par 'clavier'")]	
        public string ChampRecherche
        {
            get{return _ChampRecherche;}
            set
            {
                // The text is copied into the pop-up only while the pop-up does not hold focus, so
                // text being typed there is not overwritten.
                _ChampRecherche=value;
                if(!this.vPanelRecherche.ContainsFocus) this.vPanelRecherche.TextRecherche = _ChampRecherche;

                // RechercheChanged is raised on every assignment, including when the text is the
                // same.
                if (RechercheChanged!=null) RechercheChanged(this,EventArgs.Empty );
            }
        }

        [Browsable(true),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
        Category("BListView.Recherche"),
        Description("Colonne de recherche")]
        public ORecherches ColonnesRecherche
        {
            get{return _ColonnesRecherche;}
            set{ _ColonnesRecherche = value;}
        }

        [Browsable(false),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]	
        public  int Selected
        {
            // Setting this always ends multi-selection: any checked rows are cleared and
            // InverseChecked is raised before the single selection moves, even if the move is
            // later cancelled.
            get{ return _Selected; }
            set
            {
                if (this._ListeMultiSelect.Count>0) 
                {
                    this._ListeMultiSelect.Clear();
                    if (InverseChecked!=null)
                        InverseChecked(this,EventArgs.Empty);
                }

                SetSelect(value);
            }
        }
        /// <summary>
        /// Does nothing while _ImediateModification is false. When the index changes, handlers of
        /// ValidationLigneEv may cancel the move, which also skips the edit step; the event is
        /// raised only when a row was already selected. An index in range is scrolled into view;
        /// any other index resets the selection to -1 and the top row to 0. Example: with 10 items,
        /// passing 12 gives _Selected = -1 and _PremierVisible = 0. The edit step runs even when
        /// the index is unchanged, and only when both the column and the row are valid and
        /// editable.
        /// </summary>
        protected internal void SetSelect(int value)
        {
            if (!_ImediateModification) 
                return;

            if (_Selected!=value)
            {
                System.ComponentModel.CancelEventArgs ea= new System.ComponentModel.CancelEventArgs();
                if (_Selected!=-1 && ValidationLigneEv!=null) ValidationLigneEv(this,ea);
                if (ea.Cancel) 
                {
                    return;
                }
                _Selected=value;
                if (_Selected >= 0 && _Selected < _Items.Count) 
                {
                    EnsureVisible(_Selected);
                    
                } 
                else 
                {
                    _PremierVisible = 0;
                    _Selected = -1;
                    if (_ImediateModification) bPanel.Invalidate();
                }
                // Listeners are told about the new selection whether it ended in range or was
                // reset to -1.
                AnnounceNewSelection();
            }
            // In edit mode, an editable cell in the current column and row starts editing and the
            // control repaints to show the editor.
            if (_SaisieBox)
            {
                if (_ColSelect >= 0 && _Selected >= 0)
                {
                    if (CanIEditLine(_ColSelect, _Selected))
                    {
                        if (_Columns[_ColSelect].GetColonneEdit(_Selected))
                        {
                            _LectureSaisie();
                            this.Invalidate();
                        }
                    }
                }
            }
        }

        
        [DefaultValue(20),
        Browsable(true),
        Category("BListView.Comportement"),
        Description("Hauteur de la ligne")]
        public int Tailleligne
        {
            get 
            { 
                // Reading the height recalculates it first, so the getter has a side effect.
                _CalTailleLigne();
                return _Tailleligne; 
            }
            set
            {
                _Tailleligne = value;
                // The new height is written to each existing item while _ItemMutex is held, so
                // other code that takes the same lock cannot change the list during the loop.
                lock (_ItemMutex)
                { 
                    foreach (BListViewItem item in _Items)
                    {
                        item._Height=_Tailleligne ;
                    }
                }
            }
        }

        [Browsable(true),
        DefaultValue(true),
        Category("BListView.Comportement"),
        Description("Retourne ou définit la mise en place de la hauteur de l'entête par défaut")]
        public bool TailleHeaderAuto
        {
            get{return _TailleHeaderAuto;}
            set
            {
                _TailleHeaderAuto=value;
                // Changing the auto mode recalculates the header height at once.
                _CalTailleHeader();
            }
        }

		[Browsable(true),
		Category("BListView.Comportement"),
        DefaultValue(true),
		Description("Retourne ou définit la mise en place de la hauteur de ligne pas défaut")]
        public bool TailleLigneAuto
        {
            get{return _TailleLigneAuto;}
            set
            {
                _TailleLigneAuto=value;
                // Changing the auto mode recalculates the row height at once.
                _CalTailleLigne();
            }
        }

        [DefaultValue(true),
        Category("BListView.Comportement"),
        Browsable(true),
        Description("Retourne ou définit si les entêtes réagissent à un clique")]	
        public bool HeaderCliquable
        {
            get{return _HeaderCliquable;}
            set
            {
                _HeaderCliquable =value;
                // Only columns present now get the setting; this loop does not update columns
                // added afterwards.
                foreach (BColumnHeader h in _Columns)
                {
                    h.ControlHeader.Cliquable=_HeaderCliquable;
                }
            }
        }

        [DefaultValue(true),
        Category("BListView.Comportement"),
        Browsable(true),
        Description("Retourne ou définit si l'entête de colonnes est visible")]	
        public bool HeaderVisible
        {
            get{return _HeaderVisible;}
            set
            {
                _HeaderVisible=value;
                // Each column header follows the new visibility.
                foreach (BColumnHeader b in _Columns)
                {
                    b.ControlHeader.Visible=_HeaderVisible;
                }
                // Group headers are changed only when group headers are enabled; they then follow
                // _HeaderVisible.
                if (this.SupHeaderVisible)
                {
                    bool value2 = _HeaderVisible && this.SupHeaderVisible;
                    foreach (SupColumnHeader c in _SupColumns)
                    {
                        c.Visible = value2;
                    }

                }
                // The check header stays hidden without multi-selection, whatever value is given.
                benColumnCheck0.Visible= !_MultiSelect ? false : value;
                benColumnHeader0.Visible = value;
                bPanel.Invalidate();
            }
        }

        [Category("BListView.Couleurs lignes"),
        Browsable(true),
        Description("Retourne ou définit la couleur d'écriture de la 1er ligne du browse")]	
        public virtual Color ForeColor_ligne1
        {
            get{return _ForeColor_ligne1;}
            set	{_ForeColor_ligne1 = value;}
        }

        [Category("BListView.Couleurs lignes"),
        Browsable(true),
        Description("Retourne ou définit la couleur de fond de la 2eme ligne du browse")]	
        public virtual Color BackColor_ligne2
        {
            get{return _BackColor_ligne2;}
            set{_BackColor_ligne2 = value;}
        }

        [Browsable(true),
        Description("Retourne ou définit couleur d'écriture de la 2eme ligne du browse"),
        Category("BListView.Couleurs lignes")]
        public virtual Color ForeColor_ligne2
        {
            get{return _ForeColor_ligne2;}
            set{_ForeColor_ligne2 = value;}
        }

        /// <summary>
        /// Only stores the flag; the control is not repainted here.
        /// </summary>
        [DefaultValue(false),
        Browsable(true),
        Category("BListView.Couleurs lignes"),
        Description("Retourne ou définit l'activation  du changement de couleur d'une ligne sur 2")]	
        public virtual bool UneLigneSur_2
        {
            get{return _UneLigneSur_2;}
            set{_UneLigneSur_2 = value;}
        }

        /// <summary>
        /// Only stores the flag; no repaint is triggered.
        /// </summary>
        [Browsable(true),
        Description("Retourne ou définit si la liste doit ignorer les paramétres de thème"),
        Category("BListView.Couleurs lignes"),
        DefaultValue(false)]
        public virtual bool LigneColorFix
        {
            get { return this._LigneColorFix; }
            set { this._LigneColorFix = value; }
        }
        [Browsable(true),
        Description("Retourne ou définit la couleur de fond de la 1er ligne du browse"),
        Category("BListView.Couleurs lignes")]
        public virtual Color BackColor_ligne1
        {
            get
            {
                return _BackColor_ligne1;
            }
            set{_BackColor_ligne1 = value;}
        }

        [DefaultValue(false),
        Browsable (true),
		Category("BListView.Comportement") ,
        Description("Retourne ou définit si le control doit s'afficher en focus permanent")]
        public bool HyperSelection
		{
			get {return _HyperSelection;}
			set{_HyperSelection = value;}
		}

        [DefaultValue(false),
        Browsable(true),
        Category("BListView.Comportement"),
        Description("Retourne ou définit si les icones de l'entête de liste doivent être sauvegardés et restaurés")]
        public bool SauveIcone
        {
            get
            {
                return _SauveIcone;
            }
            set
            {
                _SauveIcone = value;
            }
        }

        [DefaultValue(0),
        Category("BListView.Apparence"),
        Browsable(true),
        Description("Retourne ou définit la couleur de text quand le control est déactivé")]
        public Color ColorDisable
        {
            get
            {
                return _ColorDisable;
            }
            set
            {
                _ColorDisable = value;
                // Repaints so the disabled text colour is used at once.
                Invalidate();
            }
        }
        [DefaultValue(true),
        Browsable(true),
        Category("BListView.Apparence"),
        Description("Retourne ou définit si la couleur de fond doit être calculer en fonction de la couleur de contour")]
        public bool CSContour2CSFond
		{
			get { return _CSContour2CSFond; }
			set 
			{
                // When linking is turned on, the selection fill is derived from the contour and
                // then the pre-selection fill from that new fill; the order matters because the
                // second step reads the first result. Turning linking off keeps the last derived
                // colours.
                _CSContour2CSFond = value;
                if (_CSContour2CSFond) _ColorSelectFond = Drawsplus.HLSSelect(_ColorSelectContour);
                if (_CSContour2CSFond) _ColorPreSelectFond = Drawsplus.HLSSelect(_ColorSelectFond);
                Invalidate();
			}
		}

        /// <summary>
        /// Couleur de fond lors de la pré-selection
        /// </summary>
        [Browsable(true),
        Category("BListView.Apparence"),
        Description("Retourne ou définit la couleur de fond de la ligne pre-sélectionnée si elle n'est pas calculée")]
        public Color ColorPreSelectFond
		{
			get{return _ColorPreSelectFond;}
			set
			{
                // While linking is on, the assigned colour is ignored and the pre-selection fill
                // is derived again from the selection fill.
                if (_CSContour2CSFond) _ColorPreSelectFond = Drawsplus.HLSSelect(_ColorSelectFond);
                else _ColorPreSelectFond = value;
                Invalidate();
			}
		}

        /// <summary>
        /// Couleur de fond lors de la sélection
        /// </summary>
        [Description("Retourne ou définit la couleur de fond de la ligne sélectionnée si elle n'est pas calculée"),
        Category("BListView.Apparence"),
        Browsable(true)]
        public Color ColorSelectFond
		{
			get{return _ColorSelectFond;}
			set
			{
                // While linking is on, the assigned colour is ignored: both fills are derived
                // again from the contour.
                if (_CSContour2CSFond)
                {
                    _ColorSelectFond = Drawsplus.HLSSelect(_ColorSelectContour);
                    _ColorPreSelectFond = Drawsplus.HLSSelect(_ColorSelectFond);
                }
                else _ColorSelectFond = value;
                Invalidate();
			}
		}

        /// <summary>
        /// Couleur du contour de la sèlection
        /// </summary>
        [Description("Retourne ou définit la couleur de contour de la ligne sélectionnée"),
        Category("BListView.Apparence"),
        Browsable(true)]
        public Color ColorSelectContour
		{
			get	{ return _ColorSelectContour ; }
			set
			{
				// The contour is stored first, and then the ColorSelectFond setter is called
				// rather than the field, so with linking on the change passes through to both
				// fills.
				_ColorSelectContour = value;
                if (_CSContour2CSFond) ColorSelectFond = Drawsplus.HLSSelect(_ColorSelectContour);
                Invalidate();
			}
		}

        #endregion

    }
    #endregion
}
