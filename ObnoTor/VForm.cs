using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using PlugIns;
using ObnoTor.FormFlottante;

using Parametre;
using logger;

using LoadResources;
using MelnoBex;

namespace ObnoTor
{
    /// <summary>
    /// Fenêtre de base pour RENSAREN
    /// </summary>
    public class VForm : ThemeForm
    {
        /// <summary>
        /// Records Form.ActiveForm when this window loses activation (null if another application
        /// took focus); cleared when the window closes.
        /// </summary>
        private Form _DeactiveForm = null;

        private bool _AutoVisible = true;
        private bool _Fermeture = false;
        private Control _FocusControl = null;
        /// <summary>
        /// Evénement ScreenshotGeneralEvent : génère un screenshot de la zone
        /// </summary>
        public static event EventHandler ScreenshotGeneralEvent;
        /// <summary>
        /// Evénement SupportGeneralEvent : envoi un mail de support de la zone
        /// </summary>
        public static event EventHandler SupportGeneralEvent;
        private bool _ActiverClavier = true;
        /// <summary>
        /// Requested opacity, kept apart from base.Opacity so the window can stay invisible until
        /// shown.
        /// </summary>
        private double _Opacity = 1;
        /// <summary>
        /// Evénement se produisant quand on la fenêtre est fermée afin de pouvoir réactiver la fenêtre modale
        /// </summary>
        [Browsable(true), Category("Close"), Description("Retourne ou définit l'événement se produisant après la réactivation de la fenêtre mère")]
        public event EventHandler ApresParentReactive;
        /// <summary>
        /// Evénement se produisant avant la fermeture de la fenêtre et qui contrôle cette fermeture.
        /// </summary>
        [Browsable(true)]
        [Category("Close")]
        [Description("Contrôle la fermeture de la fenêtre")]
        public event FormClosingEventHandler ControlFermeture;
        /// <summary>
        /// Obtient ou définit si la fenêtre doit être masquée lors de la déconnexion de l'utilisateur
        /// </summary>
        [Browsable(true), Category("Comportement"), Description("Indique si la fenêtre doit être masquée lors de la déconnexion de l'utilisateur")]
        public bool MustBeHidden
        {
            get { return _MustBeHiddenWhenDisconnect; }
            set { _MustBeHiddenWhenDisconnect = value; }
        }
        /// <summary>
        /// Indique si les zonestextes doivent interpréter les combinaisons de touches.
        /// </summary>
        [Description("Active ou désactive la gestion des claviers relégendables"), Category("Comportement"), DefaultValue(true), Browsable(true)]
        public bool ActiverClavier
        {
            get { return _ActiverClavier; }
            set { _ActiverClavier = value; }
        }
        [Category("Comportement"), Browsable(false)]
        public Control FocusControl
        {
            get { return _FocusControl; }
            set { _FocusControl = value; }
        }
        /// <summary>
        /// Auto-visible
        /// </summary>
        [Category("Comportement"), Description("Active l'affichage de la fenêtre a son ouverture"), DefaultValue(true), Browsable(true)]
        public bool AutoVisible
        {
            get { return _AutoVisible; }
            set { _AutoVisible = value; }
        }
        [Browsable(false)]
        public Form DeactiveForm
        {
            get { return _DeactiveForm; }
        }
        /// <summary>
        /// Ferme sa fenêtre et les fenêtres enfants attribuées dans Owner, et pose les questions de savoir si on peut
        /// faire ça.
        /// </summary>
        /// <param name="Closed">Définit si la fenêtre doit être fermée après</param>
        private void CloseWindowAndChilds(bool Closed)
        {
            // Only owned windows that are VForm are closed here; other owned forms are left open.
            // Children close before this window.
            List<VForm> ListForm = new List<VForm>();
            foreach (Form OwnedForm in OwnedForms)
            {
                if (OwnedForm is VForm)
                    ListForm.Add(OwnedForm as VForm);
            }
            foreach (VForm Form in ListForm)
                Form.CloseWindowAndChilds(true);
            // Set before Close so that VForm_Closing returns early and does not ask again.
            ForceClose = true;
            if (Closed) Close();
        }
        /// <summary>
        /// Ferme la fenêtre (et les fenêtres enfants attribuées dans Owner) sans poser la question que celle de
        /// savoir si on peut fermer la fenêtre
        /// </summary>
        private void CloseWindowAndChilds()
        {
            // Used from VForm_Closing once the decision to close is made, so it does not call
            // Close on this window again.
            CloseWindowAndChilds(false);
        }
        /// <summary>
        /// Demande à savoir s'il peut fermer les données sans questions
        /// si non, on lui demande de le prévenir en cas de perte de données
        /// </summary>
        private bool AskForCanClose()
        {
            // A forced close skips every check, including the checks on owned windows.
            if (ForceClose) return true;

            foreach (Form OwnedForm in OwnedForms)
            {
                if (OwnedForm is VForm)
                {
                    // Recursive: one modified window anywhere in the owned tree blocks the close
                    // without prompting.
                    if (!((VForm)OwnedForm).AskForCanClose())
                        return false;
                }
            }
            return !ContainHasBeenModified();
        }
        /// <summary>
        /// Si l'utilisateur a spécifié des données dans les contrôles sans que les données n'aient pu être enregistrées,
        /// ou que le système les a détéctées comme corrompues, retourne true
        /// </summary>
        protected virtual bool ContainHasBeenModified()
        {
            // The base class never reports changes, so a plain VForm closes without asking.
            return false;
        }
        /// <summary>
        /// Retourne si l'a fenêtre a déjà été montrée
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool IsShown
        {
            get { return _IsShown; }
        }
        /// <summary>
        /// Retourne si la fenêtre a été chargée
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public bool IsLoad
        {
            get { return _IsLoad; }
        }
        //****************************************//
        //******* DEBUT PROPRIETES PUBLIC ********//
        //**************************************//

        /// <summary>
        /// Définit ou retourne les objets utilisés pour la saisie du clavier tactile que cette fenetre soit une boite de
        /// saisie ou pas. Ces objets doivent être crées dans la fenêtre source (dans la majorité des cas).
        /// </summary>
        public static CodeTouches CodeTouches = null;
        /// <summary>
        /// Obtient l'objet contenant les toltip de la fenêtre.
        /// </summary>
        public VTooltip vToolTip = new VTooltip();
        [Description("Opacité en mode fenêtre"), TypeConverter(typeof(TemplateObjet.PourcentageConverter)), Category("Apparence"), Browsable(true), DefaultValue("100 %")]
        public double Opacity
        {
            get
            {
                return _Opacity;
            }
            set
            {
                if (_Opacity != value)
                {
                    // Values outside 0 to 1 are silently ignored.
                    if ((value >= 0) && (value <= 1))
                    {
                        _Opacity = value;
                        // Before the window is shown, base.Opacity is 0, so the value is only
                        // stored here.
                        if (base.Opacity != 0)
                        {
                            base.Opacity = value;
                        }
                    }
                }
            }
        }


        /// <summary>
        /// Retourne le menu principal s'il existe. Pour le créer, utilisez la classe VMainMenu de la DLL MelnoBex, ou bien
        /// appellezla méthode Add ajoutant un Menu de la classes VMainMenu
        /// </summary>
        public virtual VMainMenu MainMenu
        {
            get { return (VMainMenu)Menu; }
        }

        /// <summary>
        /// Indique si la fenêtre doit être masquée lors de la déconnexion de l'utilisateur
        /// </summary>
        internal bool _MustBeHiddenWhenDisconnect = true;
        /// <summary>
        /// Indique si la fenêtre peut faire l'objet d'un screenshot via les raccourcis
        /// </summary>
        public bool bCanBeScreenshoot = true;
        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public VForm()
        {
            InitializeComponent();
            // Stays fully transparent until VForm_Shown or ForceVisible copies _Opacity into
            // base.Opacity; the Opacity setter only stores the value while base.Opacity is 0.
            base.Opacity = 0;
            if (!Params.DesignMode)
            {
                // Handlers are wired only outside design mode, so in the designer none of the
                // close prompts, focus restoring or menu borrowing run.
                Deactivate += new EventHandler(VForm_Deactivate);
                EnabledChanged += new EventHandler(VForm_EnabledChanged);
                Closed += new EventHandler(VForm_Closed);
                Shown += new EventHandler(VForm_Shown);
                Activated += new EventHandler(VForm_Activated);
                Layout += new LayoutEventHandler(VForm_Layout);
                VisibleChanged += new EventHandler(VForm_VisibleChanged);
                Closing += new CancelEventHandler(VForm_Closing);
            }
        }

        /// <summary>
        /// Autoriser ou non l'ajout de plugin à cette fenêtre
        /// </summary>
        bool _AuthorizePlugins = true;
        [Category("Comportement"), Browsable(true), Description("Autoriser ou non l'ajout de plugin à cette fenêtre")]
        public bool AuthorizePlugin
        {
            get { return _AuthorizePlugins; }
            set { _AuthorizePlugins = value; }
        }
        /// <summary>
        /// Indique si la fenêtre était déja chargée
        /// </summary>
        private bool _IsShown = false;
        private bool _IsLoad = false;
        /// <summary>
        /// Affiche la fenêtre même si l'object est invisible
        /// </summary>
        public void ForceVisible()
        {
            // Visible reads false while base.Opacity is 0. In the other case, VisibleChanged is
            // raised again so a pending FocusControl is retried.
            if (!Visible)
                Visible = true;
            else
            {
                OnVisibleChanged(EventArgs.Empty);
            }
            base.Opacity = _Opacity;
        }
        /// <summary>
        /// Hides Form.Visible: the window counts as hidden while fully transparent. Code using a
        /// Form reference still sees base.Visible.
        /// </summary>
        public new bool Visible
        {
            get
            {
                if (base.Opacity == 0d)
                {
                    return false;
                }
                else
                {
                    return base.Visible;
                }
            }
            set
            {
                base.Visible = value;
            }
        }
        protected override void OnLoad(EventArgs e)
        {
            // In design mode base.OnLoad is never called, so Load handlers do not run in the
            // designer.
            if (!Params.DesignMode)
            {
                // The cursor is set back to default in VForm_Shown or VForm_Closing.
                if (Owner != null) Owner.Cursor = Cursors.AppStarting;
                // Plugins are built before base.OnLoad, so Load handlers already see LoadedAddons
                // and LoadedPluginEntries.
                ConstructPluginsAddons();
                base.OnLoad(e);
            }
        }
        /// <summary>
        /// Null until ConstructPluginsAddons runs, never null after it, and null again once the
        /// window closes.
        /// </summary>
        PluginEntry[] _LoadedPluginEntries = null;
        /// <summary>
        /// Retourne les plugins chargés pour cette fenêtre
        /// </summary>
        public PluginEntry[] LoadedPluginEntries
        {
            get { return _LoadedPluginEntries; }
        }
        object[] _LoadedAddons = null;
        /// <summary>
        /// Retourne les addons chargés pour cette fenêtre.
        /// </summary>
        public object[] LoadedAddons
        {
            get { return _LoadedAddons; }
        }
        /// <summary>
        /// A réécrire, retourne le noi de la fenêtre, pour en tant que addon
        /// </summary>
        /// <returns></returns>
        protected virtual string GetNameForPlugin()
        {
            return GetType().ToString();
        }
        /// <summary>
        /// Construit les plugins : Doit être appellé apres un Onload dérivé
        /// </summary>
        public void ConstructPluginsAddons()
        {
            // A non-null LoadedAddons means the build already ran. This makes the calls from
            // ShowDialog and OnLoad run it only once. Closing resets the field, so a later call
            // builds again.
            if (LoadedAddons != null) return;
            try
            {
                PluginManager Manager = null;
                // The manager comes from this window's own PluginEntry when it has one. Otherwise
                // the default manager is used.
                if (PluginEntry != null) Manager = PluginEntry.ParentPlugin.Manager;
                else Manager = PluginManager.DefaultManager;

                if (_AuthorizePlugins && Manager != null)
                {
                    ConteneurTabForm MainTabForm = null;
                    _LoadedPluginEntries = Manager.GetAddonsForWindow(GetNameForPlugin());
                    _LoadedAddons = new object[_LoadedPluginEntries.Length];
                    int i = 0;
                    if (_LoadedPluginEntries.Length > 0)
                        foreach (PluginWindowsAddon Addon in _LoadedPluginEntries)
                        {
                            //creation de l'instance cela ne peut etre que une fenetre
                            object A = Activator.CreateInstance(Addon.CallEntry);
                            // Every instance is kept, including tabs whose container is not found.
                            _LoadedAddons[i++] = A;
                            if (Addon is PluginWindowsAddonTab)
                            {
                                System.Windows.Forms.Control[] ctrls;
                                // A tab addon must produce a TabForm, or this cast throws.
                                TabForm TabForm = (TabForm)A;
                                PluginWindowsAddonTab AddonTab = (PluginWindowsAddonTab)Addon;
                                // The last container found is cached, so entries in a row that
                                // target the same container skip the recursive Controls.Find.
                                if (MainTabForm != null && MainTabForm.Name == AddonTab.ContainerName)
                                {
                                    MainTabForm.TabForms.Add(TabForm);
                                    // Called after Add, so OnInsert has already set
                                    // ConteneurTabForm and called Encrage.
                                    TabForm.OnPluginInserted(this);
                                }
                                else
                                {
                                    // Searches nested controls by Name and uses only the first
                                    // match. A match that is not a ConteneurTabForm leaves the tab
                                    // unplaced.
                                    ctrls = Controls.Find(AddonTab.ContainerName, true);
                                    if (ctrls.Length > 0)
                                    {
                                        if (ctrls[0] is ConteneurTabForm)
                                        {
                                            MainTabForm = ctrls[0] as ConteneurTabForm;
                                            MainTabForm.TabForms.Add(TabForm);
                                            TabForm.OnPluginInserted(this);
                                        }
                                    }
                                }
                            }
                        }
                }
            }
            finally
            {
                // Makes sure there are empty arrays even when plugins are not allowed, there is no
                // manager, or a plugin throws. This stops the build from being retried.
                if (_LoadedAddons == null) _LoadedAddons = new object[0];
                if (_LoadedPluginEntries == null) _LoadedPluginEntries = new PluginEntry[0];
            }
        }
        private void VForm_Closed(object sender, EventArgs e)
        {
            // Guards against running the cleanup twice.
            if (!_Fermeture)
            {
                _Fermeture = true;
                try
                {
                    if (!Params.DesignMode)
                    {
                        // Kept in a local because this.Owner is cleared further down.
                        Form Owner = this.Owner;
                        if (Owner != null)
                        {
                            // This undoes the disabling done by ShowOwned, before
                            // ApresParentReactive, which may close the owner (Mono ignores
                            // Close on a disabled form).
                            Owner.Enabled = true;
                            try
                            {
                                if (ApresParentReactive != null)
                                {
                                    ApresParentReactive(this, EventArgs.Empty);
                                }
                            }
                            finally
                            {
                                // Runs even if ApresParentReactive throws.
                                Owner.Activate();
                            }
                        }

                        _LoadedAddons = null;
                        _LoadedPluginEntries = null;
                        ApresParentReactive = null;

                        this.Owner = null;
                        _DeactiveForm = null;
                        Menu = null;
                        vToolTip.RemoveAll();
                        _FocusControl = null;
                    }
                }
                catch (Exception Exp)
                {
                    // Errors are logged and not rethrown, including errors from
                    // ApresParentReactive once the finally block has run.
                    RensarenLogs.logs.AddError(Exp);
                }
            }
        }
        private void InitializeComponent()
        {
        }
        #region "ShowDialog"
        /// <summary>
        /// Interdit la fonction showdialog, utilisez la plutôt que Form !
        /// </summary>
        /// <param name="myWin">Fenêtre mère</param>
        [Obsolete("Utilisez VForm plutôt que Form pour vos fenêtres !", true)]
        public new DialogResult ShowDialog(IWin32Window myWin)
        {
            // The Obsolete error flag already rejects calls at compile time. This line is reached
            // only through late binding.
            throw new Exception("Utilisez VForm plutôt que Form !");
        }
        /// <summary>
        /// Affiche la fenêtre modale
        /// </summary>
        /// <param name="myParent">Fenêtre mère</param>        
        /// <returns>Résultat de la fenêtre modale</returns>
        public DialogResult ShowDialog(VForm myParent)
        {
            // Builds the plugins before the modal loop starts. The later call from OnLoad then
            // returns at once.
            ConstructPluginsAddons();
            return base.ShowDialog(myParent);
        }
        /// <summary>
        /// Mono valide à la fermeture tous les contrôles de la fenêtre, même cachés ou grisés (leurs
        /// Validated écrivent alors dans la fiche) : comme sous Windows, seul le contrôle actif l'est.
        /// </summary>
        public override bool ValidateChildren()
        {
            return Validate();
        }
        /// <summary>
        /// Ferme la fenêtre en ne posant pas de questions
        /// </summary>
        public void Kill()
        {
            // ForceClose makes VForm_Closing return before the prompt and before ControlFermeture.
            ForceClose = true;
            Close();
        }
        /// <summary>
        /// Indique ou retourne si la fenêtre doit être forcée à se fermer
        /// </summary>
        public bool ForceClose = false;
        private void VForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (!Params.DesignMode)
            {
                if (Owner != null) Owner.Cursor = Cursors.Default;
                // A forced close skips ControlFermeture, and the owned windows are not closed from
                // this handler.
                if (ForceClose) return;
                bool cancelFor = true;
                // cancelFor is true when closing is allowed, which is the reverse of Cancel in the
                // event args.
                cancelFor = AskForCanClose();
                bool Cancel = cancelFor;
                if (!Cancel)
                {
                    // Asked only when this window or an owned VForm reports changes. Yes allows
                    // the close.
                    if (MessageBox.Show(this, LoadPack.Translate(("Vous avez modifié des données ! Si vous annulez maintenant, vous allez perdre ces modifications. Souhaitez-vous continuer ?")), LoadPack.Translate(("Attention !")), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                    {
                        cancelFor = true;
                    }
                }
                // Cancel starts as the proposed decision. ControlFermeture may override it either
                // way.
                FormClosingEventArgs fc = new FormClosingEventArgs(CloseReason.None, !cancelFor);
                if (ControlFermeture != null) ControlFermeture(this, fc);
                Cancel = fc.Cancel;
                if (!Cancel)
                {
                    // Owned VForms close without a prompt. Their changes were already covered by
                    // AskForCanClose.
                    CloseWindowAndChilds();
                }
                else e.Cancel = true;
            }
        }

        protected override bool ProcessKeyPreview(ref Message m)
        {
            if (!Params.DesignMode)
            {
                if (_ActiverClavier && CodeTouches != null)
                {
                    // For this message id, WParam holds the character code. When CodeTouches
                    // handles it, the key goes no further.
                    if (m.Msg == 258)
                    {
                        if (CodeTouches.PressKeys(Convert.ToChar(((char)(int)m.WParam).ToString())))
                            return true;
                    }
                }
            }
            return base.ProcessKeyPreview(ref m);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (!Params.DesignMode)
            {


                //SUPPORT SHIFT + F12
                Keys Keys = (Keys)(msg.WParam.ToInt32() & Convert.ToInt32(Keys.KeyCode));
                // Shift and Alt are checked before plain F12, or the plain branch would catch
                // them. Shift+Alt+F12 goes to support.
                if (Keys == Keys.F12 && (ModifierKeys & Keys.Shift) != 0)
                {
                    if (bCanBeScreenshoot)
                    {
                        if (SupportGeneralEvent != null) SupportGeneralEvent(this, null);
                    }
                    // F12 combinations are always consumed, even when bCanBeScreenshoot is false,
                    // so controls never receive them.
                    return true;
                }

                //SCREENSHOT ALT + F12
                if (Keys == Keys.F12 && (ModifierKeys & Keys.Alt) != 0)
                {
                    if (bCanBeScreenshoot)
                    {
                        if (ScreenshotGeneralEvent != null) ScreenshotGeneralEvent(this, null);
                    }
                    return true;
                }

                //SCREENSHOT F12 : fenêtre principale
                if (Keys == Keys.F12)
                {
                    if (bCanBeScreenshoot)
                    {
                        // The sender is the main window, not this window.
                        if (ScreenshotGeneralEvent != null) ScreenshotGeneralEvent(WindowsManager.Manager.MainWindow, null);
                    }
                    return true;
                }


                if (Params.DesignMode == false)
                {
                    if (CodeTouches != null && _ActiverClavier)
                    {
                        if (CodeTouches.PressKeys((char)keyData))
                            return true;
                    }
                }
                // Escape closes only when no CancelButton is set. The close goes through
                // VForm_Closing, so the change prompt still applies.
                if (CancelButton == null && Keys == Keys.Escape)
                {
                    Close();
                    return true;
                }
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        public virtual void ShowOwned()
        {
            if (Owner != null)
            {
                // The owner stays disabled until VForm_Closed enables it again.
                Owner.Enabled = false;
            }
            Show();
        }
        public virtual void ShowOwned(Form Owner)
        {
            // The owner is assigned before it is disabled, so VForm_Closed can enable it again.
            this.Owner = Owner;
            if (this.Owner != null)
            {
                this.Owner.Enabled = false;
            }
            Show();
        }

        /// <summary>
        /// Declared with new: calls through a Form reference skip overrides of this method.
        /// </summary>
        public new virtual void Show()
        {
            base.Show();
        }
        public new virtual void Show(IWin32Window Owner)
        {
            base.Show(Owner);
        }

        public new virtual DialogResult ShowDialog()
        {
            return base.ShowDialog();
        }


        #endregion
        #region "FOCUS"
        /// <summary>
        /// Retourne le control enfant ayant le focus
        /// </summary>
        public Control GetChildFocus()
        {
            Control TmpChildControl;
            foreach (Control ChildControl in Controls)
            {
                TmpChildControl = GetChildFocus(ChildControl);
                if (TmpChildControl != null) return TmpChildControl;
            }
            return null;
        }


        /// <summary>
        /// Retourne le control enfant ayant le focus
        /// </summary>
        /// <param name="Control">Control initial</param>        
        /// <returns>Le focus</returns>
        public Control GetChildFocus(Control Control)
        {
            // Depth-first search. It goes down only through children with ContainsFocus, and
            // returns null when nothing is focused. Control must not be null.
            if (Control.Focused)
                return Control;

            Control TmpControl;
            foreach (Control ChildControl in Control.Controls)
            {
                if (ChildControl.Focused) return ChildControl;
                if (ChildControl.ContainsFocus)
                {
                    TmpControl = GetChildFocus(ChildControl);
                    if (TmpControl != null) return TmpControl;
                }
            }
            return null;
        }
        #endregion
        private void VForm_Shown(object sender, EventArgs e)
        {
            _IsShown = true;
            // With AutoVisible off, the window stays transparent until ForceVisible is called.
            if (_AutoVisible)
            {
                // Paints the window while it is still transparent, so it is already drawn when the
                // opacity is applied.
                this.Update();
                base.Opacity = _Opacity;
                if (WindowState == FormWindowState.Minimized)
                {
                    WindowState = FormWindowState.Normal;
                    WindowState = FormWindowState.Minimized;
                }
            }
            if (Owner != null) Owner.Cursor = Cursors.Default;
        }
        private void VForm_Activated(object sender, System.EventArgs e)
        {
            // FocusControl stays pending until the window is enabled and visible (non-zero
            // opacity) and Focus succeeds. The three handlers below retry it.
            if (_FocusControl != null && Enabled && Visible)
            {
                if (_FocusControl.Focus())
                    _FocusControl = null;
            }
        }
        private void VForm_EnabledChanged(object sender, System.EventArgs e)
        {
            if (_FocusControl != null && Enabled && Visible)
            {
                if (_FocusControl.Focus())
                    _FocusControl = null;
            }
        }
        private void VForm_VisibleChanged(object sender, System.EventArgs e)
        {
            if (_FocusControl != null && Enabled && Visible)
            {
                if (_FocusControl.Focus())
                    _FocusControl = null;
            }
        }

        private void VForm_Layout(object sender, System.Windows.Forms.LayoutEventArgs e)
        {
            // Reacts only to changes of this window's own bounds. The main window is never
            // affected.
            if (e.AffectedProperty == "Bounds" && e.AffectedControl == this)
            {
                if (WindowsManager.Manager.MainWindow != this)
                {
                    if (WindowState == FormWindowState.Maximized && Menu == null)
                    {
                        this.PerformLayout();
                        // A maximized window borrows the main window's menu. The main window must
                        // be a VForm for this cast.
                        try { Menu = ((VForm)WindowsManager.Manager.MainWindow).MainMenu; }
                        finally { this.ResumeLayout(); }
                    }
                    else if (WindowState != FormWindowState.Maximized)
                    {
                        this.PerformLayout();
                        try { Menu = null; }
                        finally { this.ResumeLayout(); }
                    }
                    // Floating windows never hide or show their owners. For other windows,
                    // minimizing hides the owner chain and restoring shows it again.
                    if (!(this is ObnoTor.FormFlottante.VFormFlottante))
                    {
                        if (WindowState == FormWindowState.Minimized)
                        {
                            _ControlVisible(Owner, false);
                        }
                        else
                        {
                            _ControlVisible(Owner, true);
                        }
                    }
                }
            }
        }
        private void _ControlVisible(System.Windows.Forms.Form Parent, bool Visible)
        {
            // Walks up the Owner chain and stops at null or at the main window, which is never
            // hidden.
            if (!(Parent == null || Parent == WindowsManager.Manager.MainWindow))
            {
                Parent.Visible = Visible;
                _ControlVisible(Parent.Owner, Visible);
            }
        }

        private void VForm_Deactivate(object sender, EventArgs e)
        {
            // ActiveForm is the application-wide active form after the switch, not this window.
            _DeactiveForm = ActiveForm;
        }

        /// <summary>
        /// Passe le focus au contrôle suivant
        /// </summary>
        public void ProcessTabKey()
        {
            ProcessTabKey(true);
        }
    }
}
