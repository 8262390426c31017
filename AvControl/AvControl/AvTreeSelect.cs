/*
 * Drop-down button that opens an AvTreeSelectForm popup just below itself, configured from this
 * control's Browse, Column, SQL and column-text properties. The popup's first built list is kept
 * in _CacheCollection and loaded into later popups instead of running the query again. Changing
 * SqlTable, SqlNoReference, SqlWhere or ChampColonne to a different value drops the cache, while
 * TexteColonne does not. Each click creates a fresh form, so UpdateSelection acts on the most
 * recently opened one.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Browse;
using MelnoBex;
using Listes;
using System.Threading;
using utilitaires;

namespace AvControl
{
    public partial class AvTreeSelect : VUserControl
    {
        PopupWindowHelper popupWindowHelper = new PopupWindowHelper();
        /// <summary>
        /// Filled from the popup's browse after a build. While it is null or empty, the next click
        /// runs GeneListe instead.
        /// </summary>
        private BListViewItemCollection _CacheCollection = null;
        
        private BrowseColumnHeader _Column = null;
        /// <summary>
        /// Obtient ou définit la colonne du Browse qui contient les données à trier
        /// </summary>
        [Category("Données")]
        [Description("Obtient ou définit la colonne du Browse qui contient les données à trier")]
        [Browsable(true)]
        public BrowseColumnHeader Column
        {
            get
            {
                return this._Column;
            }
            set
            {
                this._Column = value;
            }
        }
        
        private Browse.Browse _Browse = null;
        /// <summary>
        /// Obtient ou définit le Browse de la fenêtre à trier
        /// </summary>
        [Category("Données")]
        [Description("Obtient ou définit le Browse de la fenêtre à trier")]
        [Browsable(true)]
        public Browse.Browse Browse
        {
            get
            {
                return this._Browse;
            }
            set
            {
                this._Browse = value;
            }
        }
        
        private string _SqlTable = "";
        /// <summary>
        /// Obtient ou définit les tables concernées pour la requête
        /// </summary>
        [Category("Browse")]
        [Description("Obtient ou définit les tables concernées pour la requête")]
        [Browsable(true)]
        public string SqlTable
        {
            get
            {
                return this._SqlTable;
            }
            set
            {
                // Each SQL setter compares before assigning, so setting the same text again keeps
                // the cache.
                if( value != this._SqlTable ) this._CacheCollection = null;
                this._SqlTable = value;
            }
        }
        
        private string _SqlNoReference = "";
        /// <summary>
        /// Obtient ou définit le numéro de référence de la requête
        /// </summary>
        [Category("Browse")]
        [Description("Obtient ou définit le numéro de référence de la requête")]
        [Browsable(true)]
        public string SqlNoReference
        {
            get
            {
                return this._SqlNoReference;
            }
            set
            {
                if( value != this._SqlNoReference ) this._CacheCollection = null;
                this._SqlNoReference = value;
            }
        }
        
        private string _SqlWhere = "";
        /// <summary>
        /// Obtient ou définit la clause Where de la requête
        /// </summary>
        [Category("Browse")]
        [Description("Obtient ou définit la clause Where de la requête")]
        [Browsable(true)]
        public string SqlWhere
        {
            get
            {
                return this._SqlWhere;
            }
            set
            {
                if( value != this._SqlWhere ) this._CacheCollection = null;
                this._SqlWhere = value;
            }
        }
        
        private string _ChampColonne = "";
        /// <summary>
        /// Obtient ou définit le champ Sql de la colonne
        /// </summary>
        [Category("Browse")]
        [Description("Obtient ou définit le champ Sql de la colonne")]
        [Browsable(true)]
        public string ChampColonne
        {
            get
            {
                return this._ChampColonne;
            }
            set
            {
                if( value != this._ChampColonne ) this._CacheCollection = null;
                this._ChampColonne = value;
            }
        }
        
        private string _TexteColonne = "";
        [Category("Browse")]
        [Description("Obtient ou définit le titre de la colonne")]
        [Browsable(true)]
        public string TexteColonne
        {
            get
            {
                return this._TexteColonne;
            }
            set
            {
                this._TexteColonne = value;
            }
        }
        
        /// <summary>
        /// Replaced on every button click. This first instance only receives UpdateSelection calls
        /// made before any click.
        /// </summary>
        private AvTreeSelectForm _TreeForm = new AvTreeSelectForm();
        
        ThreadStart _CalculMax = null;
        /// <summary>
        /// Write-only; the delegate is handed unchanged to each new popup form.
        /// </summary>
        public ThreadStart CalculMax
        {
            set
            {
                this._CalculMax = value;
            }
        }
        
        public AvTreeSelect() : base()
        {
            InitializeComponent();
            // Keeps this user control itself from being selectable; the inner button is also set
            // with TabStop false.
            SetStyle(ControlStyles.Selectable, false);
        }
        
        private void vButtonTree_Click(object sender, EventArgs e)
        {
            _TreeForm = new AvTreeSelectForm();
            
            _TreeForm.Browse = this._Browse;
            _TreeForm.Column = this._Column;
            _TreeForm.CalculMax = this._CalculMax;
            _TreeForm.MyBrowse.SqlAddTable = this._SqlTable;
            _TreeForm.MyBrowse.SqlAddWhere = this._SqlWhere;
            _TreeForm.MyBrowse.SqlChampDeReference = this._SqlNoReference;
            _TreeForm.browseColumnHeader1.ChampSQL = this._ChampColonne;
            _TreeForm.browseColumnHeader1.Text = this._TexteColonne;
            // Subscribed on every new form, so the cache is filled from whichever popup builds its
            // list.
            _TreeForm.MyBrowse.ApresConstructionListe +=new EventBrowse(browseRef_ApresConstructionListe); 
            
            // With a non-empty cache, its items are added to the new browse and the form resizes
            // itself, skipping GeneListe. Otherwise the list is built from the SQL settings
            // assigned above.
            if( this._CacheCollection != null &&  this._CacheCollection.Count > 0 )
            {
                _TreeForm.MyBrowse.Items.Clear();
                _TreeForm.MyBrowse.Items.AddRange( this._CacheCollection );
                _TreeForm.ResizeMyself();
            }
            else
            {
                _TreeForm.MyBrowse.GeneListe();                    
            }
            // Bottom-left corner of the button in screen coordinates, so the popup opens directly
            // under it.
            Point pos = this.PointToScreen(new Point(this.vButtonTree.Left,this.vButtonTree.Bottom));

            this.popupWindowHelper.ShowPopup(this.FindForm(), _TreeForm, pos);            
        }
        
        void browseRef_ApresConstructionListe(object sender, EventBrowseArgs e)
        {
            // Keeps the Items collection returned by the popup's browse for reuse, then has the
            // form update its selection.
            this._CacheCollection = ((sender as Browse.Browse).Items);
            _TreeForm.UpdateSelection();
        }
        
        /// <summary>
        /// Forwards to the current popup form, which is the initial unopened instance if no click
        /// has happened yet.
        /// </summary>
        public void UpdateSelection()
        {
            _TreeForm.UpdateSelection();
        }
    }
}
