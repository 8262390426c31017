/*
 * Hosts a user control that lives either as a page of a ConteneurTabForm tab control or inside its
 * own floating VFormFlottante, and moves it between the two. Window settings such as title,
 * borders, size and position are kept in fields, forwarded to the floating form while it exists,
 * and all copied onto it when CreateBaladeuse builds it. Assigning ConteneurTabForm hooks the
 * owning VForm. On its Load, the saved docked or floating mode chooses between Encrage and
 * Flottante. While it closes, the current mode is saved, and on FormClosed everything is detached
 * and Close is raised. Double-clicking the selected tab floats the control, and closing the
 * floating form docks it again unless its owner is closing.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using TemplateObjet;
using Parametre;
using utilitaires;
using LoadResources;
using MelnoBex;

namespace ObnoTor.FormFlottante
{
    /// <summary>
    /// Permet d'inserer une fenêtre dans un conteneur
    /// </summary>
    public class TabForm : MelnoBex.VUserControl
    {
        #region Declaration
        /// <summary>
        /// Form that contains the ConteneurTabForm. It is captured when the container is assigned
        /// and is given as Owner to each floating form created afterwards.
        /// </summary>
        private Form _Owner = null;
        private Icon _Icon = null;
        /// <summary>
        /// Client point of the last mouse press on the container while this control's tab was
        /// selected. The double-click handler floats the control only if the pointer is still at
        /// this exact point.
        /// </summary>
        private System.Drawing.Point _PointMouse;
        /// <summary>
        /// Floating form that hosts the control while it is undocked. It is null while docked and
        /// before the first floating, which is why every forwarding setter checks it. It is cleared
        /// when that form closes.
        /// </summary>
        private VFormFlottante _Baladeuse = null;
        public MelnoBex.VTooltip vToolTip;
        /// <summary>
        /// When Encrage creates the tab page, this picks image 1 rather than 0. Changing it later
        /// does not alter a page that already exists.
        /// </summary>
        private bool _CanCloseTab = false;
        #endregion

        #region Properties
        /// <summary>
        /// Only stores the flag; it is read when a new tab page is built.
        /// </summary>
        [System.ComponentModel.Category("Comportement")]
        [System.ComponentModel.Description("Permet à l'utilisateur de fermer cet onglet")]
        public bool CanCloseTab
        {
            get
            {
                return this._CanCloseTab;
            }
            set
            {
                this._CanCloseTab = value;
            }
        }
        #endregion

        #region Evenements
        /// <summary>
        /// Evenement déclenché lorsqu'un parent est affecté
        /// </summary>
        [System.ComponentModel.Category("TabForm")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("Se produit quand le parent est affecté")]
        public event System.EventHandler JaiUnParent;

        /// <summary>
        /// Evenement déclenché lorsque la fenêtre se ferme
        /// </summary>
        [System.ComponentModel.Category("TabForm")]
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("A la fermetrue de la fenêtre")]
        public event System.EventHandler Close;
        #endregion

        #region Event's Declare
        //EventMove : move
        public delegate void EventMoveEncrage(object sender, System.EventArgs e);

        /// <summary>
        /// Backing delegate for EventEncrage, raised by Encrage each time the control is placed
        /// into its tab page.
        /// </summary>
        private event EventMoveEncrage _EventEncrage;
        [System.ComponentModel.Category("Encrage")]
        [System.ComponentModel.Description("Retourne ou définit l'événement ce produissant quand la fenêtre s'encre")]
        [System.ComponentModel.Browsable(true)]
        public event EventMoveEncrage EventEncrage
        {
            // Permet de gérer l'ajout ou la suppression de Handlers pour notre événement
            add
            {
                // After adding, the whole delegate is invoked at once if the control is not
                // floating, so a new subscriber learns the current state immediately. Every
                // handler already subscribed runs again too, not only the new one. Because
                // _DansBaladeuse starts false, subscribing before any docking also fires it.
                this._EventEncrage += value;

                if (this._EventEncrage != null && !this._DansBaladeuse)
                    this._EventEncrage.Invoke(this, new System.EventArgs());
            }
            remove
            {
                this._EventEncrage -= value;
            }
        }

        /// <summary>
        /// Backing delegate for EventFlotant, raised by Flottante once the control sits inside the
        /// floating form.
        /// </summary>
        private event EventMoveEncrage _EventFlotant;
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Encrage")]
        [System.ComponentModel.Description("Retourne ou définit l'événement ce produissant quand la fenêtre passe en flotante")]
        public event EventMoveEncrage EventFlotant
        {
            // Permet de gérer l'ajout ou la suppression de Handlers pour notre événement
            add
            {
                // Mirrors the EventEncrage accessor. If the control is already floating, the new
                // subscription fires the full delegate right away.
                this._EventFlotant += value;
                if (this._EventFlotant != null && this._DansBaladeuse)
                    this._EventFlotant.Invoke(this, new System.EventArgs());
            }
            remove
            {
                this._EventFlotant -= value;
            }
        }


        #endregion

        #region Declaration variables userconfort
        /// <summary>
        /// Title shared by the tab page text and the floating form caption.
        /// </summary>
        private string _Titre = "Changez moi pour nommer la fenêtre";
        /// <summary>
        /// When true, SauvEncre and loadEncre store and read the docked or floating mode under
        /// NomDeSauveGarde.
        /// </summary>
        private bool _SauvePos = true;
        /// <summary>
        /// True while the control sits in the floating form. Flottante sets it and Encrage clears
        /// it. IsVisible, ModeFenetre, both event accessors and Params_EventLoad read it.
        /// </summary>
        internal bool _DansBaladeuse = false;
        #endregion

        #region Members

        /// <summary>
        /// These three handlers are built once in the constructor, outside design mode, so the same
        /// instances are attached in Encrage and detached in Flottante and parent_FormClosed. In
        /// design mode they stay null.
        /// </summary>
        private MouseEventHandler _IMouseDown = null;
        private EventHandler _IDoubleClick = null;
        private EventHandler _ISize = null;

        /// <summary>Index dans le conteneur</summary>
        internal int _IndexInContainer = -1;
        /// <summary>
        /// Tab control this control docks into. It is null until assigned, and parent_FormClosed
        /// sets it back to null outside design mode. Encrage does nothing while it is null.
        /// </summary>
        protected ConteneurTabForm _ConteneurTabForm = null;
        /// <summary>
        /// Tab page currently holding the control. It is created on docking, then disposed and set
        /// to null on floating, so it is null whenever the control floats.
        /// </summary>
        internal MelnoBex.VTabPage _TabPageInsert = null;
        #endregion

        #region Events
        /// <summary>
        /// Raised from Owner_Load before the saved mode is applied, with the owning form as sender.
        /// </summary>
        public event EventHandler EvLoadConteneur;


        #endregion

        #region Properties
        #region Properties for form

        #region User Style

        [System.ComponentModel.DefaultValue("Changez moi pour nomé la fenêtre")]
        [Category("Apparence")]
        [System.ComponentModel.Description("Retourne ou définit le titre de l'ongle ou de la fenêtre")]
        [System.ComponentModel.Browsable(true)]
        public string Titre
        {
            get
            {
                return _Titre;
            }
            set
            {
                // The caption and the tab text are updated only when they exist. The field is
                // stored either way, so a floating form or tab page created later picks the title
                // up.
                if (this._Baladeuse != null)
                    this._Baladeuse.Text = value;
                this._Titre = value;
                if (this._TabPageInsert != null)
                {
                    this._TabPageInsert.Text = value;
                }
            }
        }

        private FormBorderStyle _FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
        [Category("Apparence")]
        [DefaultValue(System.Windows.Forms.FormBorderStyle.Sizable)]
        [System.ComponentModel.Description("Retourne ou définit le type de bordures de la fenêtre")]
        [System.ComponentModel.Browsable(true)]
        public System.Windows.Forms.FormBorderStyle FormBorderStyle
        {
            get
            {
                return _FormBorderStyle;
            }
            set
            {
                // Stored first and then forwarded. The same store-then-forward pattern is used by
                // the style and layout properties below.
                _FormBorderStyle = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.FormBorderStyle = value;
            }
        }
        private bool _DegradeActif = true;
        [Category("Apparence")]
        [DefaultValue(true)]
        [System.ComponentModel.Description("Retourne ou definie si un dégradé de couleur est affiché dans la fenêtre")]
        [System.ComponentModel.Browsable(true)]
        public bool DegradeActif
        {
            get
            {
                return _DegradeActif;
            }
            set
            {
                _DegradeActif = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.DegradeActif = value;
            }
        }
        private bool _BarTitreActif = true;
        [Category("Apparence")]
        [DefaultValue(true)]
        [System.ComponentModel.Description("Retourne ou définit si la base sous le titre est affiché")]
        [System.ComponentModel.Browsable(true)]
        public bool BarTitreActif
        {
            get
            {
                return _BarTitreActif;
            }
            set
            {
                _BarTitreActif = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.BarTitreActif = value;
            }
        }
        [Category("Apparence")]
        [System.ComponentModel.Description("Retourne ou définit l'icone dans les coins haut gauche de la fenêtre")]
        [System.ComponentModel.Browsable(true)]
        public Icon Icon
        {
            get
            {
                return _Icon;
            }
            set
            {
                _Icon = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.Icon = value;
            }
        }

        #endregion UserStyle

        #region WindowStyle

        private bool _TopMost = false;
        [Category("Style de la fenêtre")]
        [DefaultValue(false)]
        [System.ComponentModel.Description("Retourne ou définit si la fenêtre est toujours au permier plan")]
        [System.ComponentModel.Browsable(true)]
        public bool TopMost
        {
            get
            {
                return _TopMost;
            }
            set
            {
                _TopMost = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.TopMost = value;
            }
        }

        private bool _ControlBox = true;
        [Category("Style de la fenêtre")]
        [DefaultValue(true)]
        [System.ComponentModel.Description("Retourne ou définit si le menu systeme apparait dans le coin haut gauche")]
        [System.ComponentModel.Browsable(true)]
        public bool ControlBox
        {
            get
            {
                return _ControlBox;
            }
            set
            {
                _ControlBox = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.ControlBox = value;
            }
        }

        private bool _HelpButton = false;
        [Category("Style de la fenêtre")]
        [DefaultValue(false)]
        [System.ComponentModel.Description("Retourne ou définit si le bouton d'aide apparait dans dans le coin haut droit")]
        [System.ComponentModel.Browsable(true)]
        public bool HelpButton
        {
            get
            {
                return _HelpButton;
            }
            set
            {
                _HelpButton = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.HelpButton = value;
            }
        }

        private bool _MinimizeBox = true;
        [Category("Style de la fenêtre")]
        [DefaultValue(true)]
        [System.ComponentModel.Description("Retourne ou définit si le bouton 'Minimize' apparait dans le coin haut droit de la fenêtre")]
        [System.ComponentModel.Browsable(true)]
        public bool MinimizeBox
        {
            get
            {
                return _MinimizeBox;
            }
            set
            {
                _MinimizeBox = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.MinimizeBox = value;
            }
        }

        /// <summary>
        /// The value is passed unchanged to the floating form's Opacity, both here and in
        /// CreateBaladeuse.
        /// </summary>
        private double _Opacity = 100;
        [Category("Style de la fenêtre")]
        [DefaultValue(100)]
        [System.ComponentModel.Description("Retourne ou définit le niveau de transparance de la fenêtre")]
        [System.ComponentModel.Browsable(true)]
        public double Opacity
        {
            get
            {
                return _Opacity;
            }
            set
            {
                _Opacity = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.Opacity = value;
            }
        }


        private bool _ShowInTaskbar = true;
        [Category("Style de la fenêtre")]
        [DefaultValue(true)]
        [System.ComponentModel.Description("Retourne ou définit si la fanêtre s'affiche dans la barre de tache")]
        [System.ComponentModel.Browsable(true)]
        public bool ShowInTaskbar
        {
            get
            {
                return _ShowInTaskbar;
            }
            set
            {
                _ShowInTaskbar = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.ShowInTaskbar = value;
            }
        }

        private SizeGripStyle _SizeGripStyle = SizeGripStyle.Auto;
        [Category("Style de la fenêtre")]
        [DefaultValue(SizeGripStyle.Auto)]
        [System.ComponentModel.Description("Retourne au définit si la poignée de redimensionnement apparait")]
        [System.ComponentModel.Browsable(true)]
        public SizeGripStyle SizeGripStyle
        {
            get
            {
                return _SizeGripStyle;
            }
            set
            {
                _SizeGripStyle = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.SizeGripStyle = value;
            }
        }

        /// <summary>
        /// Left as Color.Empty until assigned. CreateBaladeuse copies it whatever its value.
        /// </summary>
        private System.Drawing.Color _TransparencyKey;
        [Category("Style de la fenêtre")]
        [System.ComponentModel.Description("Couleur de transparence")]
        [System.ComponentModel.Browsable(true)]
        public System.Drawing.Color TransparencyKey
        {
            get
            {
                return this._TransparencyKey;
            }
            set
            {
                this._TransparencyKey = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.TransparencyKey = value;
            }
        }
        

        #endregion WindowStyle

        #region Comportement
        [Browsable(true)]
        [Category("Comportement")]
        [DefaultValue(true)]
        [System.ComponentModel.Description("Retourne ou définit si la fenêtre sauvegarde et restaure à sa fermeture et à son ouverture")]
        public bool SauvePos
        {
            get
            {
                return this._SauvePos;
            }
            set
            {
                if (this._Baladeuse != null)
                    this._Baladeuse.SauvePos = value;
                this._SauvePos = value;
            }
        }
        #endregion Comportement

        #region Disposition

        /// <summary>
        /// Layout values kept while docked and copied onto each new floating form, so a form that
        /// is recreated takes the last assigned values.
        /// </summary>
        private System.Drawing.Size _FormAutoScrollMargin;
        private System.Drawing.Size _FormAutoScrollMinSize;
        private System.Drawing.Point _FormLocation;
        private System.Drawing.Size _FormMaximumSize;
        private System.Drawing.Size _FormMinimumSize;
        private System.Drawing.Size _FormSize;
        /// <summary>
        /// Applied to the floating form before the explicit Left, Top, Width and Height.
        /// </summary>
        private FormWindowState _WindowState = FormWindowState.Normal;
        private int _FormLeft;
        private int _FormTop;
        private int _FormWidth;
        private int _FormHeight;
        /// <summary>
        /// Each flag is set by the matching int property's setter and is never reset. Without them,
        /// an unassigned coordinate of 0 could not be told apart from an assigned 0.
        /// </summary>
        private bool _FormLeftSet, _FormTopSet, _FormWidthSet, _FormHeightSet;

        /// <summary>
        /// Manual by default, so the Location and coordinates copied in CreateBaladeuse place the
        /// floating form.
        /// </summary>
        private FormStartPosition _StartPosition = FormStartPosition.Manual;
        [Category("Disposition")]
        [System.ComponentModel.DefaultValue(System.Windows.Forms.FormStartPosition.Manual)]
        [System.ComponentModel.Description("Retourne ou définit la pasition pas défaut de la fenêtre à son ouverture")]
        [System.ComponentModel.Browsable(true)]
        public FormStartPosition StartPosition
        {
            get
            {
                return this._StartPosition;
            }
            set
            {
                _StartPosition = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.StartPosition = value;
            }
        }

        private bool _FormAutoScroll = false;
        [Category("Disposition")]
        [System.ComponentModel.DefaultValue(false)]
        [System.ComponentModel.Description("Retourne ou définit si la fenêtre affichera les scrollings automatiquement")]
        [System.ComponentModel.Browsable(true)]
        public bool FormAutoScroll
        {
            get
            {
                return this._FormAutoScroll;
            }
            set
            {
                _FormAutoScroll = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.AutoScroll = value;
            }
        }
        [Browsable(true)]
        [Category("Disposition")]
        [System.ComponentModel.Description("la Marge autour des contrôles lors d'une séléction pas défilement")]
        public System.Drawing.Size FormAutoScrollMargin
        {
            get
            {
                return this._FormAutoScrollMargin;
            }
            set
            {
                this._FormAutoScrollMargin = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.AutoScrollMargin = value;
            }
        }
        [Browsable(true)]
        [System.ComponentModel.Category("Disposition")]
        [System.ComponentModel.Description("La taille logique minimal pour la région de séléction")]
        public System.Drawing.Size FormAutoScrollMinSize
        {
            get
            {
                return this._FormAutoScrollMinSize;
            }
            set
            {
                this._FormAutoScrollMinSize = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.AutoScrollMinSize = value;
            }
        }
        [Browsable(true)]
        [System.ComponentModel.Category("Disposition")]
        [System.ComponentModel.Description("Retourne ou définit la position du coin supérieur gauche de la fenêtre par rapport à son conteneur")]
        public System.Drawing.Point FormLocation
        {
            get
            {
                return this._FormLocation;
            }
            set
            {
                this._FormLocation = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.Location = value;
            }
        }
        [Browsable(true)]
        [System.ComponentModel.Category("Disposition")]
        [System.ComponentModel.Description("Retourne ou définit la taille maximum à la quelle le fenêtre peut être redimensionnée")]
        public System.Drawing.Size FormMaximumSize
        {
            get
            {
                return this._FormMaximumSize;
            }
            set
            {
                this._FormMaximumSize = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.MaximumSize = value;
            }
        }
        [Browsable(true)]
        [System.ComponentModel.Category("Disposition")]
        [System.ComponentModel.Description("Retourne ou definie la taille minimale à la quelle la fenêtre peut être redimensionnée")]
        public System.Drawing.Size FormMinimumSize
        {
            get
            {
                return this._FormMinimumSize;
            }
            set
            {
                this._FormMinimumSize = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.MinimumSize = value;
            }
        }
        [Browsable(true)]
        [System.ComponentModel.Category("Disposition")]
        [System.ComponentModel.Description("Retourne ou définit la taille de la fenêtre")]
        public System.Drawing.Size FormSize
        {
            get
            {
                return this._FormSize;
            }
            set
            {
                this._FormSize = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.Size = value;
            }
        }
        [Browsable(true)]
        [System.ComponentModel.Category("Disposition")]
        [System.ComponentModel.Description("Retourne ou définit l'état visuel initial de la fenêtre")]
        [System.ComponentModel.DefaultValue(System.Windows.Forms.FormWindowState.Normal)]
        public FormWindowState WindowState
        {
            get
            {
                return this._WindowState;
            }
            set
            {
                this._WindowState = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.WindowState = value;
            }
        }
        /// <summary>
        /// Hidden from the designer. Assigning it also sets _FormLeftSet.
        /// </summary>
        [Browsable(false)]
        public int FormLeft
        {
            get
            {
                return this._FormLeft;
            }
            set
            {
                this._FormLeft = value;
                this._FormLeftSet = true;
                if (this._Baladeuse != null)
                    this._Baladeuse.Left = value;
            }
        }
        [Browsable(false)]
        public int FormTop
        {
            get
            {
                return this._FormTop;
            }
            set
            {
                this._FormTop = value;
                this._FormTopSet = true;
                if (this._Baladeuse != null)
                    this._Baladeuse.Top = value;
            }
        }

        [Browsable(false)]
        public int FormWidth
        {
            get
            {
                return this._FormWidth;
            }
            set
            {
                this._FormWidth = value;
                this._FormWidthSet = true;
                if (this._Baladeuse != null)
                    this._Baladeuse.Width = value;
            }
        }
        
        [Browsable(false)]
        public int FormHeight
        {
            get
            {
                return this._FormHeight;
            }
            set
            {
                this._FormHeight = value;
                this._FormHeightSet = true;
                if (this._Baladeuse != null)
                    this._Baladeuse.Height = value;
            }
        }

        #endregion disposition
        #endregion Properties for form

        /// <summary>
        /// The constructor replaces this empty default with the runtime type name. The empty case
        /// handled in SauvEncre and loadEncre therefore arises only after an explicit empty
        /// assignment.
        /// </summary>
        private string _NomDeSauveGarde = "";
        [Browsable(true)]
        [System.ComponentModel.Category("Comportement")]
        [DefaultValue("")]
        [Description("Retourne ou définit le nom dans les systemes de sauvegarde Xml des parametres")]
        public string NomDeSauveGarde
        {
            get
            {
                return this._NomDeSauveGarde;
            }
            set
            {
                this._NomDeSauveGarde = value;
                if (this._Baladeuse != null)
                    this._Baladeuse.NomDeSauveGarde = value;
            }
        }

        /// <summary>
        /// True while floating. Its ToString, "True" or "False", is what SauvEncre stores and what
        /// Owner_Load and Params_EventLoad compare against.
        /// </summary>
        [Browsable(false)]
        public bool ModeFenetre
        {
            get
            {
                return this._DansBaladeuse;
            }
        }

        [System.ComponentModel.Browsable(false)]
        public MelnoBex.VTabPage TabPageInsert
        {
            get
            {
                return _TabPageInsert;
            }
        }

        /// <summary>
        /// The form captured from the container, or null before a container with a form was
        /// assigned.
        /// </summary>
        [Browsable(false)]
        public Form Owner
        {
            get
            {
                return this._Owner;
            }
        }

        internal ConteneurTabForm ConteneurTabForm
        {
            get
            {
                return _ConteneurTabForm;
            }
            set
            {
                this._ConteneurTabForm = value;
                // FindForm is cast directly to VForm, so a container hosted by another kind of
                // form throws here, and assigning null throws on FindForm. A container not yet on
                // any form yields null, and then nothing is hooked.
                VForm f = (VForm)this._ConteneurTabForm.FindForm();
                if (f != null)
                {
                    // ControlFermeture saves the mode, FormClosed tears everything down, and Load
                    // picks the initial docked or floating mode.
                    f.ControlFermeture += new System.Windows.Forms.FormClosingEventHandler(parent_ControlFermeture);
                    f.FormClosed += new System.Windows.Forms.FormClosedEventHandler(parent_FormClosed);
                    f.Load += new System.EventHandler(Owner_Load);
                    this._Owner = this._ConteneurTabForm.FindForm();
                    if (this._Baladeuse != null)
                    {
                        // A floating form that already exists is resized to this control and
                        // re-owned by the newly found form.
                        this._Baladeuse.Size = base.Size;
                        this._Baladeuse.Owner = _Owner;
                    }
                    // JaiUnParent fires only when an owning form was found.
                    if (this.JaiUnParent != null)
                        this.JaiUnParent(this, new System.EventArgs());
                }
            }
        }
        #endregion

        #region Handler
        /// <summary>
        /// Saves the current mode while the owner form is closing, before parent_FormClosed clears
        /// the container.
        /// </summary>
        private void parent_ControlFermeture(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            this.SauvEncre();
        }
        private void parent_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            if (this._ConteneurTabForm == null) // si aucun conteneur on sort
                return;
            // _TestSortie makes teardown run once per instance. It is never reset, so any later
            // FormClosed notification returns here.
            if(this._TestSortie)
                return;
            this._TestSortie = true;
            // The form is captured now because _ConteneurTabForm is set to null below, yet the
            // form is still needed to unsubscribe at the end.
            VForm f = (VForm)this._ConteneurTabForm.FindForm();
            // Closing the floating form runs _Baladeuse_FormClosed while the container is still
            // set, and that handler re-docks unless the close reason is FormOwnerClosing.
            if (this._Baladeuse != null)
                this._Baladeuse.Close();
            if (!Parametre.Params.DesignMode)
            {
                // Tells the container that it is closing, before its reference is dropped.
                this._ConteneurTabForm._Fermeture = true;
                // The freshly built delegates still remove the constructor's subscriptions,
                // because delegates for the same method and target compare equal.
                Parametre.CurrentUser.EventLoad -= new EventHandler(Params_EventLoad);
                Parametre.CurrentUser.EventSauv -= new EventHandler(Params_EventSauv);

                //supprimer le controle de l'onglet pour eviter des erreurs d'associations
                if (this._TabPageInsert != null)
                {
                    this._ConteneurTabForm.MouseDown -= _IMouseDown;
                    this._ConteneurTabForm.DoubleClick -= _IDoubleClick;
                    this._TabPageInsert.Resize -= _ISize;
                    // The page reference is dropped before AllowDrop is turned off. The page
                    // itself stays in the tab control.
                    MelnoBex.VTabPage tb = this._TabPageInsert;
                    this._TabPageInsert = null;
                    tb.AllowDrop = false;
                }

                // With the container null, any later Encrage call does nothing.
                this._ConteneurTabForm = null;
            }

            //lance l'evenement de fermeture
            if (this.Close != null)
                this.Close(this, new System.EventArgs());

            f.FormClosed -= new System.Windows.Forms.FormClosedEventHandler(parent_FormClosed);
            f.Load -= new System.EventHandler(Owner_Load);
            f.ControlFermeture -= new System.Windows.Forms.FormClosingEventHandler(parent_ControlFermeture);
            // Derived controls get their cleanup hook last, after Close has been raised and all
            // subscriptions are gone.
            this.LiberationMemoire();
        }

        /// <summary>
        /// Empty virtual hook, called as the final step of parent_FormClosed.
        /// </summary>
        public virtual void LiberationMemoire()
        {

        }

        /// <summary>
        /// retourne vrais si l'onglet est visible
        /// </summary>
        public bool IsVisible
        {
            get
            {
                // A floating control always counts as visible. A docked one counts only while its
                // own page is the container's selected tab.
                if (this._DansBaladeuse)
                    return true;
                if (this._ConteneurTabForm != null && _TabPageInsert != null)
                    if (this._ConteneurTabForm.SelectedTab == this._TabPageInsert)
                        return true;
                return false;
            }
        }
        #endregion

        #region Constructeurs
        //Constroir un TabForm
        public TabForm()
        {
            // Builds the tooltip and the default 294 by 191 size before anything else.
            this.InitializeComponent();
            if (!Parametre.Params.DesignMode)
            {
                // Subscribes to the current user's parameter load and save events. The mode can
                // then be re-applied or stored whenever parameters load or save, not only when the
                // owner form loads.
                Parametre.CurrentUser.EventLoad += new EventHandler(Params_EventLoad);
                Parametre.CurrentUser.EventSauv += new EventHandler(Params_EventSauv);
                this.Left = 0;
                this.Top = 0;
                this._IMouseDown=new MouseEventHandler(_ConteneurTabForm_MouseDown);
                this._IDoubleClick=new EventHandler(_ConteneurTabForm_DoubleClick);
                this._ISize = new EventHandler(_ConteneurTabForm_Resize);
            }
            // Default save name is the runtime type name, so each derived class saves its mode
            // under its own key.
            this.NomDeSauveGarde = this.GetType().ToString();
        }
        #endregion

        #region Methodes

        /// <summary>Fonction en charge de créer la baladeuse</summary>
        private void CreateBaladeuse()
        {
            // The floating form receives this control. Its back-reference is cleared in
            // _Baladeuse_FormClosed.
            this._Baladeuse = new VFormFlottante(this);
            this._Baladeuse.NomDeSauveGarde = this._Baladeuse.GetType().ToString() + this.GetType().ToString();
            this._Baladeuse.FormClosed += _Baladeuse_FormClosed;
            // Layout is suspended inside try/finally, so it resumes even if one of the setters
            // throws.
            this._Baladeuse.SuspendLayout();
            try
            {
                // Starts from the control's own size and the captured owner. The copies below may
                // override the size.
                this._Baladeuse.Size = base.Size;
                this._Baladeuse.Owner = this._Owner;

                // The default icon is kept in _Icon, so the Icon getter and later floating forms
                // reuse it.
                if (this._Icon == null)
                    this._Icon = LoadPack.Icons("AttachmentIcon");

                //Mise à jour des propriétées
                _Baladeuse.SauvePos = _SauvePos;
                _Baladeuse.Icon = _Icon;
                _Baladeuse.FormBorderStyle = _FormBorderStyle;
                _Baladeuse.DegradeActif = _DegradeActif;
                _Baladeuse.BarTitreActif = _BarTitreActif;
                _Baladeuse.TopMost = _TopMost;
                _Baladeuse.ControlBox = _ControlBox;
                _Baladeuse.HelpButton = _HelpButton;
                _Baladeuse.Opacity = _Opacity;
                _Baladeuse.SizeGripStyle = _SizeGripStyle;
                _Baladeuse.MinimizeBox = _MinimizeBox;
                _Baladeuse.ShowInTaskbar = _ShowInTaskbar;
                _Baladeuse.TransparencyKey = _TransparencyKey;
                _Baladeuse.StartPosition = _StartPosition;
                _Baladeuse.AutoScroll = _FormAutoScroll;
                _Baladeuse.AutoScrollMargin = _FormAutoScrollMargin;
                _Baladeuse.Location = _FormLocation;
                _Baladeuse.AutoScrollMinSize = _FormAutoScrollMinSize;
                _Baladeuse.MaximumSize = _FormMaximumSize ;
                _Baladeuse.MinimumSize = _FormMinimumSize;
                // These settings are applied in order, so later ones win. Size here replaces
                // base.Size, and Left, Top, Width and Height replace Location and Size. Left, Top,
                // Width and Height are applied only once they have been set.
                _Baladeuse.Size = _FormSize;
                // WindowState is applied before the explicit coordinates.
                _Baladeuse.WindowState = _WindowState;
                if (_FormLeftSet) _Baladeuse.Left = _FormLeft;
                if (_FormTopSet) _Baladeuse.Top = _FormTop;
                if (_FormWidthSet) _Baladeuse.Width = _FormWidth;
                if (_FormHeightSet) _Baladeuse.Height = _FormHeight;
                _Baladeuse.NomDeSauveGarde = _NomDeSauveGarde;
                _Baladeuse.Text = this._Titre;
            }
            finally
            {
                this._Baladeuse.ResumeLayout();
            }
        }

        /// <summary>
        /// Runs whenever the floating form closes, whether Encrage, CloseFlotante,
        /// parent_FormClosed or the user closes it.
        /// </summary>
        private void _Baladeuse_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // Unsubscribes and clears both references, so the next Flottante builds a fresh
            // floating form.
            this._Baladeuse.FormClosed -= _Baladeuse_FormClosed;
            this._Baladeuse._TabForm = null;
            this._Baladeuse = null;
            // Re-docks unless the owner is closing. When Encrage itself closed the form, the tab
            // page already exists, so this repeats the docking steps with it and raises
            // EventEncrage once more.
            if (e.CloseReason != CloseReason.FormOwnerClosing)
                if (this._ConteneurTabForm != null)
                    Encrage();
        }

        /// <summary>evenement après quand l'utilisateur est créé</summary>
        /// <remarks>permet à chaque control de ce modifier maintenant que le plugin est initialisé</remarks>
        public virtual void OnPluginInserted(Form Form)
        { }
        /// <summary>
        /// cette evenement est déclenché lorsque l'un des controls du plugins venant d'utilisateur change
        /// </summary>
        /// <param name="ContextControl">le contexte</param>
        /// <param name="IsVisible">Visibilité du contexte (True or False)</param>
        public virtual void ContextControlChanged(Control ContextControl, bool IsVisible)
        { }

        /// <summary>
        /// cette evenement permet de replacer les controls remplacés par ContextControlLoaded au bon endroit
        /// </summary>
        /// <param name="ContextControl">le contexte</param>
        public virtual void ReturnControl(Control ContextControl)
        { }
        #endregion

        #region Handles
        private void InitializeComponent()
        {
            this.vToolTip = new MelnoBex.VTooltip();
            this.SuspendLayout();
            // 
            // TabForm
            // 
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Name = "TabForm";
            this.Size = new System.Drawing.Size(294, 191);
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
            
        }

        /// <summary>Fonction en charge d'encrer la fenêtre</summary>
        public void Encrage()
        {
            // Without a container there is nowhere to dock, so the call is ignored.
            if (this._ConteneurTabForm != null)
            {
                if (this._TabPageInsert == null)
                {
                    // A page is built only when none exists. Docking while already docked just
                    // re-adds the control to the same page.
                    this._TabPageInsert = new VTabPage();
                    this._TabPageInsert.AllowDrop = true;
                    this._TabPageInsert.Text = this._Titre;
                    
                    if (_CanCloseTab)
                        this._TabPageInsert.ImageIndex = 1;
                    else
                        this._TabPageInsert.ImageIndex = 0;

                    // Hooks the container so a double-click on this page can float it again.
                    // Flottante removes these hooks.
                    this._ConteneurTabForm.MouseDown+=_IMouseDown;
                    this._ConteneurTabForm.DoubleClick+=_IDoubleClick;
                    // The first docking appends the page. Later dockings reuse the remembered
                    // index to keep the page near its old place.
                    if (this._IndexInContainer < 0)
                    {
                        this._ConteneurTabForm.TabPages.Add(this._TabPageInsert);
                        // Count already includes the new page. With 3 pages before Add, the index
                        // becomes 4.
                        this._IndexInContainer = this._ConteneurTabForm.TabPages.Count;
                    }
                    else
                    {
                        // Finds the first page whose first control is a TabForm with a larger
                        // index. For example, with pages indexed 1, 2 and 5 and this control at 4,
                        // pos stops at 2 and the page goes before the one indexed 5. Pages without
                        // a TabForm still count as positions, and if none is larger the page is
                        // inserted at the end.
                        int pos = 0;
                        foreach (TabPage tb in this._ConteneurTabForm.TabPages)
                        {
                            if (tb.Controls != null && tb.Controls.Count > 0)
                            {
                                if (tb.Controls[0] is TabForm)
                                    if ((tb.Controls[0] as TabForm)._IndexInContainer > this._IndexInContainer)
                                        break;
                            }
                            pos++;
                        }
                        this._ConteneurTabForm.TabPages.Insert(pos, this._TabPageInsert);
                        
                    }
                    // Keeps the control filling the page as it resizes, through ColleParent.
                    this._TabPageInsert.Resize+=_ISize;
                }
                // Adding the control here also takes it out of the floating form if it was there.
                this._TabPageInsert.Controls.Add(this);
                this._DansBaladeuse = false;
                if (this._EventEncrage != null)
                    this._EventEncrage(this, new System.EventArgs());
                // Fills the page's display area, then raises OnResize so the layout of derived
                // controls follows.
                this.SetBounds(0, 0, this._TabPageInsert.DisplayRectangle.Width, this._TabPageInsert.DisplayRectangle.Height);
                this.OnResize(new System.EventArgs());
                // FindForm now returns the container's form. Its user comfort settings are applied
                // to the new page only if that form implements IUserConfort.
                TemplateObjet.IUserConfort comftTemplate = this.FindForm() as TemplateObjet.IUserConfort;
                if (comftTemplate != null)
                    MelnoBex.VUserControl.IUpDateIUControl(this._TabPageInsert, comftTemplate.UserConfort);
                this._ConteneurTabForm.FindForm().Activate();

                // Closing the floating form last means the control has already left it, and
                // _Baladeuse_FormClosed then finds a container and a page.
                if (this._Baladeuse != null)
                    this._Baladeuse.Close();
            }
        }

        /// <summary>Fonction en charge de créer une fenêtre flotante</summary>
        public void Flottante()
        {
            // Detaches the container and resize hooks before the page goes away.
            if (this._TabPageInsert != null)
            {
                this._ConteneurTabForm.MouseDown-=_IMouseDown;
                this._ConteneurTabForm.DoubleClick-=_IDoubleClick;
                this._TabPageInsert.Resize-=_ISize;
            }
            this._DansBaladeuse = true;
            this.CreateBaladeuse();
            // Adding the control to the floating form also removes it from the tab page.
            this._Baladeuse.Controls.Add(this);
            if (this._TabPageInsert != null)
            {
                // The tab control is kept so it can be refreshed after its page is removed.
                System.Windows.Forms.TabControl tb = (System.Windows.Forms.TabControl)this._TabPageInsert.Parent;
                this._TabPageInsert.Parent.Controls.Remove(_TabPageInsert);
                this._TabPageInsert.AllowDrop = false;
                // The page is disposed and dropped, but _IndexInContainer is kept, so the next
                // Encrage inserts its new page near the same spot.
                this._TabPageInsert.Dispose();
                this._TabPageInsert = null;
                tb.Refresh();
            }
            // Raised only after the control is in the floating form and _DansBaladeuse is true.
            if (this._EventFlotant != null)
                this._EventFlotant.Invoke(this, new System.EventArgs());
            // Insets the control from the form's display area. For example, a 300 by 200 display
            // rectangle gives bounds (8, 4, 284, 188).
            this.SetBounds(8, 4, this._Baladeuse.DisplayRectangle.Width - 16, this._Baladeuse.DisplayRectangle.Height - 12);
            // FindForm now returns the floating form, and its UI is updated only if it implements
            // IUserConfort.
            TemplateObjet.IUserConfort comftTemplate = this.FindForm() as TemplateObjet.IUserConfort;
            if (comftTemplate != null)
                this._Baladeuse.UpdateIU(comftTemplate.UserConfort);
            // Shown before OnResize and Activate, so the resize runs against the visible form.
            this._Baladeuse.Show();
            this.OnResize(new System.EventArgs());
            this._Baladeuse.Activate();
        }

        /// <summary>
        /// Dimensionne à la taille du parent
        /// </summary>
        internal void ColleParent()
        {
            // Does nothing while the control has no parent.
            if (this.Parent != null)
                this.SetBounds(0, 0, this.Parent.Width, this.Parent.Height);
        }

        /// <summary>
        /// Sélectionne l'onglet dans le contrôle
        /// </summary>
        public void SelectTab()
        {
            if (this._TabPageInsert != null)
            {
                // The page's parent is cast to VTabControl, so this expects the container to be
                // that type.
                MelnoBex.VTabControl vtb = ((MelnoBex.VTabControl)this._TabPageInsert.Parent);
                vtb.SelectedTab = _TabPageInsert;
                _TabPageInsert.Refresh();
            }
        }
        
        /// <summary>
        /// Each docked TabForm in the container hooks this, so only the one whose page is selected
        /// records the point.
        /// </summary>
        private void _ConteneurTabForm_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            MelnoBex.VTabControl tab = ((MelnoBex.VTabControl)sender);
            if (tab.SelectedTab == this._TabPageInsert)
            {
                // e.X and e.Y are client coordinates of the tab control, the same space
                // PointToClient uses in the double-click handler.
                this._PointMouse = new Point(e.X, e.Y);
            }
        }

        private void SauvEncre()
        {
            // In design mode nothing is saved.
            if (!Parametre.Params.DesignMode)
            {
                if (this.SauvePos != false)
                {
                    // Falls back to type name, title and control name when the save name was
                    // cleared. loadEncre uses the same rule, so both build the same key.
                    if (this.NomDeSauveGarde.Length == 0)
                        this.NomDeSauveGarde = this.GetType().ToString() + this._Titre + this.Name;
                    UtilisateurParam param = Parametre.CurrentUser.ConfortParams;
                    // Skipped silently when the user has no comfort parameters.
                    if (param != null)
                        param.SetParam(this.NomDeSauveGarde, "ModeFenetre", ModeFenetre.ToString());
                }
            }
        }
                
        /// <summary>Handle onglet double cliqué</summary>
        private void _ConteneurTabForm_DoubleClick(object sender, System.EventArgs e)
        {
            MelnoBex.VTabControl tab = ((MelnoBex.VTabControl)sender);
            // Floats only this control's own selected page, and only if the pointer has not moved
            // since the recorded mouse-down.
            if (tab.SelectedTab == this._TabPageInsert)
                if (this._PointMouse == ((Control)sender).PointToClient(System.Windows.Forms.Control.MousePosition))
                {
                    this.Flottante();
                }
        }

        /// <summary>
        /// Ferme la fenêtre flotante
        /// </summary>
        public void CloseFlotante()
        {
            // Expects a floating form to exist. Its closed handler then re-docks the control when
            // a container is set.
            this._Baladeuse.Close();
        }
        #endregion

        #region Events Handle
        /// <summary>
        /// Runs once the owner form loads, after the container is known.
        /// </summary>
        private void Owner_Load(object sender, System.EventArgs e)
        {
            if (EvLoadConteneur != null)
                EvLoadConteneur(sender, e);
            // A saved "True" floats the control, and any other value docks it when a container
            // exists. Without a container, the control floats whatever was saved.
            string strRestor = loadEncre();
            if (_ConteneurTabForm != null && strRestor != "True")
            {
                this.Encrage();
            }
            else
            {
                this.Flottante();
            }
        }
        private string loadEncre()
        {
            // Stays empty in design mode or when SauvePos is false, and Owner_Load then docks
            // whenever a container exists.
            string strRestor = "";
            if (!Parametre.Params.DesignMode)
            {
                if (this.SauvePos != false)
                {
                    if (this.NomDeSauveGarde.Length == 0)
                        this.NomDeSauveGarde = this.GetType().ToString() + this._Titre + this.Name;
                    // The stored value is cast to string. When nothing was saved, the default
                    // "False" comes back, which means docked.
                    strRestor = (string)Parametre.CurrentUser.ConfortParams.GetParam(this.NomDeSauveGarde, "ModeFenetre", "False");
                }
            }
            return strRestor;
        }

        /// <summary>
        /// Attached to the tab page's Resize, not the container's, so the control follows the page
        /// size.
        /// </summary>
        private void _ConteneurTabForm_Resize(object sender, System.EventArgs e)
        {
            if (!Parametre.Params.DesignMode)
                this.ColleParent();
        }

        private void Params_EventLoad(object sender, System.EventArgs e)
        {
            // The constructor's subscription lasts until teardown, so a disposed control may still
            // be notified and must ignore it.
            if (!this.IsDisposed)
            {
                string strRestor = loadEncre();
                // The mode changes only when the saved value differs from the current one, so
                // repeated loads do not rebuild the form or the page.
                if (strRestor == "True")
                {
                    if (!this._DansBaladeuse)
                        this.Flottante();
                }
                else
                {
                    if (this._DansBaladeuse)
                    {
                        // Encrage does nothing when no container is set, and then the control
                        // stays floating.
                        this.Encrage();
                    }
                }
            }
        }

        /// <summary>
        /// Stores the current mode whenever user parameters are saved, unless the control is
        /// disposed.
        /// </summary>
        private void Params_EventSauv(object sender, System.EventArgs e)
        {
            if (!this.IsDisposed)
            {
                this.SauvEncre();
            }
        }
        #endregion

        /// <summary>
        /// Set on the first pass of parent_FormClosed and never cleared, which makes that teardown
        /// a one-time step.
        /// </summary>
        bool _TestSortie = false;
    }
}
