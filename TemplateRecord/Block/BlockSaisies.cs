/*
 * An input wizard control: an ordered list of steps, each wrapping a block parameter, is shown one
 * step at a time in the right pane of a split container, with a list block or a help browser in
 * the left pane and a column of step and option buttons on the left edge. Callers fill it between
 * BeginUpdate and EndUpdate, adding steps with AddPanel and the default list with SetBlockListe,
 * and tie it to a form and a business object with Lien. Navigation goes through ChangePanel, which
 * mounts the step with AddIBlockControl and rebuilds the bottom and option buttons with
 * _AffichhageDesBoutons. Option buttons insert temporary steps that remember their parent in
 * BlockRetour and are dropped when the user moves back before them. The save buttons validate the
 * current block, run its save in a Traitment, then return to the parent step or move on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Linq;
using DesignProgress;
using ObnoTor;
using MelnoBex;
using TemplateObjet;

namespace TemplateRecord.Block
{
    public partial class BlockSaisies : VUserControl
    {
        /// <summary>
        /// Set by Lien; _SetAide reads its business object once a help browser exists, and
        /// GetMetier hands it out.
        /// </summary>
        private IGetMetier _GetMetier = null;

        /// <summary>
        /// Steps in display order; each Index should match its position, which RecalculPanel
        /// restores after an option step is inserted or removed.
        /// </summary>
        private readonly List<DataIBlockSaisie> _ListPanel = new System.Collections.Generic.List<DataIBlockSaisie>();
        /// <summary>
        /// The step whose block is mounted in the right pane, or null after RemoveBlockControl; the
        /// save handlers and option buttons act on it.
        /// </summary>
        private DataIBlockSaisie _DataIBlockSaisie = null;
        /// <summary>
        /// Position of the current step in _ListPanel; Suivant moves to the entry after it.
        /// </summary>
        private int _IndexEncours = 0;

        /// <summary>
        /// Default list block for the left pane, set by SetBlockListe; RemoveBlockControl, _SetAide
        /// and ControlBlockAide dereference it, so it must be set before a step is shown.
        /// </summary>
        private IBlockListe _BlockListe = null;
        protected internal object Data = null;

        #region Evenement

        /// <summary>
        /// Raised first when the linked business object reports its initialisation, before the
        /// blocks are notified.
        /// </summary>
        [Description("L'object metier est initialiser"), Browsable(true), Category("FromBlock")]
        public event EventHandler EvMetierInit;

        #endregion

        #region Constructeur

        /// <summary>
        /// The designer gives a width of 701, so the splitter starts at 701 / 30 = 23 with integer
        /// division.
        /// </summary>
        public BlockSaisies()
        {
            this.InitializeComponent();
            this.vSplitContainerBlockSaisies.SplitterDistance = this.Width / 30;
        }
        #endregion

        #region Conception à la volée
        /// <summary>
        /// Ajoute le panels
        /// </summary>
        /// <param name="ParametreIBlock"></param>
        public void AddPanel(BlockParametre.ParametreIBlock ParametreIBlock)
        {
            // The index is the count before adding, so steps added in order get 0, 1, 2 and so on.
            _ListPanel.Add(new DataIBlockSaisie(ParametreIBlock, _ListPanel.Count));
        }

        /// <summary>
        /// Uses the block carried by the parameter as the list when there is one, otherwise a new
        /// BlockListe; the explicit cast throws if that block does not implement IBlockListe.
        /// </summary>
        public void SetBlockListe(BlockParametre.ParametreIBlock ParametreIBlock)
        {
            if (ParametreIBlock.Block != null)
                _BlockListe = (IBlockListe)ParametreIBlock.Block ;
            else
                _BlockListe = new BlockListe();

            // The list is mounted in the left pane but kept hidden until _SetAide or
            // ControlBlockVisible shows it.
            _BlockListe.Nom = ParametreIBlock.TitreBouton;
            _BlockListe.AddBlockControl(this, this.vSplitContainerBlockSaisies.Panel1);
            _BlockListe.ControlBlock.BringToFront();
            _BlockListe.ControlBlock.Dock = DockStyle.Fill;
            _BlockListe.ControlBlock.Visible = false;
        }

        /// <summary>
        /// Suprimer tous les blocs actif
        /// </summary>
        public void BeginUpdate(bool Add = false)
        {
            // Must be paired with EndUpdate, which resumes the layout suspended here.
            this.SuspendLayout();
            if (!Add)
            {
                // With Add false the current block is detached and the action panel is rebuilt
                // with only the title and the option panel, so every step button disappears before
                // the list of steps is cleared.
                RemoveBlockControl(_DataIBlockSaisie, this.vSplitContainerBlockSaisies.Panel2, this.vSplitContainerBlockSaisies.Panel1);
                vPanelAction.Controls.Clear();
                vPanelAction.Controls.Add(vTitreAction);
                vTitreAction.Font = new Font(vTitreAction.Font, FontStyle.Bold);
                vPanelAction.Controls.Add(this.vPanelOption);
                _ListPanel.Clear();
            }
        }

        /// <summary>
        /// Mettre à jour 
        /// </summary>
        public void EndUpdate(BlockParametre.ParametreIBlock[] ParametreIBlock = null)
        {
            // With no steps nothing is mounted, but the layout is still resumed.
            if (_ListPanel.Count > 0)
            {
                _IndexEncours = 0;

                #region Initialisation des saisies
                // Afficher les saisies rapidements
                if (ParametreIBlock != null)
                {
                    // Looks for the step whose parameter is ParametreIBlock[0]; each step before
                    // it only gets its button, inactive, without mounting its block. With steps A,
                    // B, C and [B], A gets a button and B becomes the step shown. If nothing
                    // matches, every step gets its button and step 0 is shown.
                    for (int i = 0; i < _ListPanel.Count; i++)
                    {
                        if (_ListPanel[i].ParametreIBlock == ParametreIBlock[0])
                        {
                            _IndexEncours = i;
                            break;
                        }
                        else
                        {
                            // Afficher les bouton rapidement
                            AddIBlockControl(_ListPanel[i], true);
                        }
                    }
                }
                #endregion

                #region Affiche la premiere saisie
                // The chosen step is mounted fully; passing the array on lets
                // _AffichhageDesBoutons open the option named in its second entry.
                AddIBlockControl(_ListPanel[_IndexEncours]);
                _AffichhageDesBoutons(_ListPanel[_IndexEncours], ParametreIBlock);
                #endregion
            }
            this.ResumeLayout(true);
        }

        /// <summary>
        /// Supprimer le block en cours
        /// </summary>
        private void RemoveBlockControl(DataIBlockSaisie DataIBlockSaisie, Control ControlSaisie, Control ControlList)
        {
            // With no current step nothing is detached, and _SetAide is not called either.
            if (DataIBlockSaisie == null) return;
                DataIBlockSaisie.ParametreIBlock.Block.RemoveBlockControl(this, ControlSaisie);
            List<Control> ListRemove = new List<Control>();

            // Everything in the left pane except the default list and the help browser is taken
            // out, which removes a list block the previous step had added there; the removal is
            // collected first because a collection cannot change while it is enumerated.
            foreach (Control Control in ControlList.Controls)
            {
                if (Control != _BlockListe.ControlBlock && Control != _WebBrowser)
                {
                    ListRemove.Add(Control);
                }
            }
            foreach (Control Control in ListRemove)
            {
                ControlList.Controls.Remove(Control);
            }
            // Once the step's own list is gone, _SetAide decides whether the default list or the
            // help browser fills the left pane.
            _SetAide();
            _DataIBlockSaisie = null;
        }
        #endregion

        private VWebBrowser _WebBrowser = null;
        /// <summary>
        /// With a help browser, the browser is shown while the business object is in creation and
        /// the default list otherwise; without one the default list is always shown.
        /// </summary>
        internal void _SetAide()
        {
            if (_WebBrowser != null)
            {
                if (!_GetMetier.Metier.IsCreation())
                {
                    _WebBrowser.Visible = false;
                    _BlockListe.ControlBlock.Visible = true;
                }
                else
                {
                    _WebBrowser.Visible = true;
                    _BlockListe.ControlBlock.Visible = false;
                }
            }
            else _BlockListe.ControlBlock.Visible = true;

        }
        #region Defilement conçu

        #region Ajoute un IBlockSaisie
        /// <summary>
        /// Met en place le block
        /// </summary>
        /// <param name="DataIBlockSaisie"></param>
        /// <param name="ModeRapide"></param>
        private void AddIBlockControl(DataIBlockSaisie DataIBlockSaisie, bool ModeRapide = false)
        {
            // Fast mode only creates or updates the step button; full mode detaches the current
            // block and mounts this one, with layout of both panes suspended until the finally
            // block.
            if (!ModeRapide)
            {
                vSplitContainerBlockSaisies.Panel1.SuspendLayout();
                vSplitContainerBlockSaisies.Panel2.SuspendLayout();
                try
                {
                    // Supprimer l'IBlock
                    this.RemoveBlockControl(this._DataIBlockSaisie, this.vSplitContainerBlockSaisies.Panel2, this.vSplitContainerBlockSaisies.Panel1);

                    // Ajoute les blocks
                    DataIBlockSaisie.ParametreIBlock.Block.AddBlockControl(this, this.vSplitContainerBlockSaisies.Panel2);
                    DataIBlockSaisie.ParametreIBlock.Block.ControlBlock.BringToFront();
                    DataIBlockSaisie.ParametreIBlock.Block.ControlBlock.Dock = DockStyle.Fill;

                    // A step with its own list block puts it in the left pane and hides both the
                    // default list and the help browser.
                    if (DataIBlockSaisie.ParametreIBlock.BlockListe != null)
                    {
                        DataIBlockSaisie.ParametreIBlock.BlockListe.Block.AddBlockControl(this, this.vSplitContainerBlockSaisies.Panel1);
                        DataIBlockSaisie.ParametreIBlock.BlockListe.Block.ControlBlock.BringToFront();
                        DataIBlockSaisie.ParametreIBlock.BlockListe.Block.ControlBlock.Dock = DockStyle.Fill;
                        DataIBlockSaisie.ParametreIBlock.BlockListe.Block.ControlBlock.Visible = true;

                        if (_WebBrowser != null)
                        {
                            _WebBrowser.Visible = false;
                        }
                        _BlockListe.ControlBlock.Visible = false;
                    }
                }
                finally
                {
                    vSplitContainerBlockSaisies.Panel2.ResumeLayout(true);
                    vSplitContainerBlockSaisies.Panel1.ResumeLayout(false);
                }
            }
            // Each step's button is created once and kept in ChoixBouton; later calls only show it
            // again and set its state, since ChangePanel hides buttons of later steps.
            if (DataIBlockSaisie.ChoixBouton == null)
            {
                DataIBlockSaisie.ChoixBouton = new VChoixBouton();
                DataIBlockSaisie.ChoixBouton.TitreInfo = DataIBlockSaisie.ParametreIBlock.TitreBouton;
                DataIBlockSaisie.ChoixBouton.InfoFormation = DataIBlockSaisie.ParametreIBlock.Information;
                vPanelAction.Controls.Add(DataIBlockSaisie.ChoixBouton);
                // WinForms docks controls in reverse z-order, so bringing each new Top-docked
                // button to the front stacks it below the title and the buttons already shown.
                DataIBlockSaisie.ChoixBouton.BringToFront();
                DataIBlockSaisie.ChoixBouton.Dock = DockStyle.Top;
                // A button is active only for a mounted step, and the current step's button is
                // never clickable; ChangePanel makes buttons of earlier steps clickable.
                DataIBlockSaisie.ChoixBouton.Actif = !ModeRapide;
                DataIBlockSaisie.ChoixBouton.Cliquable = false;
                DataIBlockSaisie.ChoixBouton.Tag = DataIBlockSaisie;
                DataIBlockSaisie.ChoixBouton.UpdateIU(null);
                // The Tag holds the step, so the click handler navigates to that step through
                // ChangePanel.
                DataIBlockSaisie.ChoixBouton.Click += (sender, e) =>
                {
                    VChoixBouton ChoixBouton1 = (VChoixBouton)sender;
                    DataIBlockSaisie DataIBlockSaisie1 = (DataIBlockSaisie)ChoixBouton1.Tag;
                    ChangePanel((DataIBlockSaisie)ChoixBouton1.Tag);
                };
            }
            else
            {
                DataIBlockSaisie.ChoixBouton.Visible = true;
                DataIBlockSaisie.ChoixBouton.Actif = !ModeRapide;
                DataIBlockSaisie.ChoixBouton.Cliquable = false;
            }

            // This also runs in fast mode, so in both modes the step becomes the current one and
            // the next full call starts by detaching it.
            DataIBlockSaisie.ParametreIBlock.Block.ControlBlock.TabIndex = 0;
            DataIBlockSaisie.ParametreIBlock.Block.ControlBlock.Focus();
            _DataIBlockSaisie = DataIBlockSaisie;
        }
        #endregion

        #region Affichage des boutons
        /// <summary>
        /// Construit la liste des boutons options
        /// </summary>
        /// <param name="DataIBlockSaisie"></param>
        /// <param name="ParametreIBlock"></param>
        private void _AffichhageDesBoutons(DataIBlockSaisie DataIBlockSaisie, BlockParametre.ParametreIBlock[] ParametreIBlock = null)
        {
            // Détérminer le type de texte à afficher
            EventArgBoutonAction EventArgBoutonAction = new EventArgBoutonAction(BoutonAction.Suivant);
            // The last step and any option step, which has a parent in BlockRetour, get the save
            // button; every other step gets the next button.
            if (DataIBlockSaisie.Index == this._ListPanel.Count - 1 || DataIBlockSaisie.BlockRetour != null)
            {
                if (DataIBlockSaisie.ParametreIBlock.OneEng)
                {
                    EventArgBoutonAction.BoutonAction = BoutonAction.Enregistrement;
                }
                else
                {
                    EventArgBoutonAction.BoutonAction = BoutonAction.Enregistrement;
                }
            }
            else
            {
                EventArgBoutonAction.BoutonAction = BoutonAction.Suivant;
            }

            // Mettre en place ce bouton
            DataIBlockSaisie.ParametreIBlock.Block.OnEvBoutonAction(EventArgBoutonAction);
            // The block receives the event argument before _TypeBouton reads it, so it can change
            // which bottom button is shown.
            _TypeBouton(EventArgBoutonAction.BoutonAction);

            // Old option buttons are taken out of the panel now but disposed later by
            // _DisposeOption, because this method can run inside one of their Click handlers.
            if (vPanelOption.Controls.Count > 0)
            {
                Control[] ListOption = new Control[vPanelOption.Controls.Count];
                vPanelOption.Controls.CopyTo(ListOption, 0);
                vPanelOption.Controls.Clear();
                _DisposeOption(ListOption);
            }

            VPicActionBouton VPicActionBoutonClick = null;

            vPanelOption.SuspendLayout();
            try
            {
                // One button per option parameter of the step; its Tag holds that parameter for
                // the click handler.
                foreach (BlockParametre.ParametreIBlock ParametreIBlock1 in DataIBlockSaisie.ParametreIBlock.OptionBlock)
                {
                    VPicActionBouton VPicActionBouton = new VPicActionBouton();
                    VPicActionBouton.TitreInfo = ParametreIBlock1.TitreBouton;
                    VPicActionBouton.InfoFormation = ParametreIBlock1.Information;
                    VPicActionBouton.BringToFront();
                    VPicActionBouton.Actif = false;
                    VPicActionBouton.Cliquable = true;
                    VPicActionBouton.IconSize = ParametreIBlock1.IconSize;
                    VPicActionBouton.TailleDefaut = ParametreIBlock1.IconSize;
                    VPicActionBouton.ImageFromIconPack = ParametreIBlock1.ImageFromIconPack;
                    VPicActionBouton.Tag = ParametreIBlock1;
                    VPicActionBouton.TabStop = false;
                    VPicActionBouton.UpdateIU(null);

                    vPanelOption.Controls.Add(VPicActionBouton);
                    VPicActionBouton.Dock = DockStyle.Bottom;
                    // Action du bouton
                    VPicActionBouton.Click += (sender, e) =>
                    {
                        BlockParametre.ParametreIBlock ParametreIBlock2 = (BlockParametre.ParametreIBlock)((Control)sender).Tag;

                        // The option step is inserted right after the current step, with Index -1
                        // and the current step as its parent, then RecalculPanel renumbers. With
                        // A(0), B(1), C(2) and B current, the option O lands at position 2 and the
                        // order becomes A, B, O(2), C(3).
                        if (_DataIBlockSaisie != null)
                        {
                            _DataIBlockSaisie.ChoixBouton.Actif = false;
                            _DataIBlockSaisie.ChoixBouton.Cliquable = true;
                        }

                        DataIBlockSaisie DataIBlockSaisie2 = new DataIBlockSaisie(ParametreIBlock2, -1, _DataIBlockSaisie);
                        this._ListPanel.Insert(_DataIBlockSaisie.Index + 1, DataIBlockSaisie2);

                        this.RecalculPanel();
                        this.AddIBlockControl(DataIBlockSaisie2);
                        _AffichhageDesBoutons(DataIBlockSaisie2);

                        // AddIBlockControl has made the option step current, so the refresh below
                        // targets its block and its list, or the default list when it has none.
                        this._DataIBlockSaisie.ParametreIBlock.Block.OnEvReAffectarion();
                        if (this._DataIBlockSaisie.ParametreIBlock.BlockListe != null && this._DataIBlockSaisie.ParametreIBlock.BlockListe.Block != null)
                            this._DataIBlockSaisie.ParametreIBlock.BlockListe.Block.OnEvReAffectarion();
                        else
                            if (_BlockListe != null)
                                _BlockListe.OnEvReAffectarion();

                    };

                    VPicActionBouton.Visible = true;
                    VPicActionBouton.Invalidate();
                    // When the caller passed a second parameter, the option button built for it is
                    // remembered and clicked once layout resumes, opening that option as a user
                    // click would.
                    if (ParametreIBlock != null && ParametreIBlock.Length > 1)
                    {
                        if (ParametreIBlock1 == ParametreIBlock[1])
                            VPicActionBoutonClick = VPicActionBouton;
                    }
                }
            }
            finally
            {
                vPanelOption.ResumeLayout(true);
            }
            if (VPicActionBoutonClick != null)
                VPicActionBoutonClick.PerformClick();
        }

        /// <summary>
        /// Without a window handle BeginInvoke cannot be used, so the buttons are disposed at once.
        /// </summary>
        private void _DisposeOption(Control[] ListOption)
        {
            // The buttons are released after the current click has finished.
            if (IsHandleCreated)
                BeginInvoke((MethodInvoker)delegate { foreach (Control Control in ListOption) Control.Dispose(); });
            else
                foreach (Control Control in ListOption) Control.Dispose();
        }

        /// <summary>
        /// Défini le type de bouton à afficher
        /// </summary>
        /// <param name="boutonaction"></param>
        private void _TypeBouton(BoutonAction boutonaction)
        {
            // Each case shows one bottom button and makes it the form's AcceptButton so Enter
            // triggers it; FindForm must return a form, and values not listed leave the buttons
            // unchanged.
            switch (boutonaction)
            {
                case BoutonAction.Suivant:
                    vEngSuivant.Visible = false;
                    vEng.Visible = false;
                    vSuivant.Visible = true;
                    FindForm().AcceptButton = vSuivant;
                    break;
                case BoutonAction.Enregistrement:
                    vSuivant.Visible = false;
                    vEngSuivant.Visible = false;
                    vEng.Visible = true;
                    FindForm().AcceptButton = vEng;
                    break;
                case BoutonAction.EnregistrementSuivant:
                    vSuivant.Visible = false;
                    vEng.Visible = false;
                    vEngSuivant.Visible = true;
                    FindForm().AcceptButton = vEngSuivant;
                    break;
                case BoutonAction.Annuler:
                    // Rien à enregistrer : seul le bouton Annuler reste.
                    vSuivant.Visible = false;
                    vEng.Visible = false;
                    vEngSuivant.Visible = false;
                    FindForm().AcceptButton = vAnnuler;
                    break;
            }
        }


        /// <summary>
        /// Recalcul l'index des panels
        /// </summary>
        private void RecalculPanel()
        {
            // Renumbers every step from 0 in list order, which also replaces the -1 given to new
            // option steps.
            int Index = 0;
            foreach (DataIBlockSaisie DataIBlockSaisie in _ListPanel)
            {
                DataIBlockSaisie.Index = Index++;
            }
        }
        #endregion

        #region Changement de panel
        /// <summary>
        /// Change le panel en cours
        /// </summary>
        /// <param name="DataIBlockSaisie"></param>
        private void ChangePanel(DataIBlockSaisie DataIBlockSaisie)
        {
            // Choosing the current step again does nothing, so no block is remounted.
            if (this._DataIBlockSaisie == DataIBlockSaisie) return;
            this.SuspendLayout();
            try
            {
                // Affichage le block
                AddIBlockControl(DataIBlockSaisie);

                this._DataIBlockSaisie.ParametreIBlock.Block.OnEvReAffectarion();
                
                if (DataIBlockSaisie.ParametreIBlock.BlockListe != null && DataIBlockSaisie.ParametreIBlock.BlockListe.Block != null)
                    DataIBlockSaisie.ParametreIBlock.BlockListe.Block.OnEvReAffectarion();
                else
                    if (_BlockListe != null)
                        _BlockListe.OnEvReAffectarion();

                // Taken from the step itself, which overrides the increment Suivant made before
                // calling here.
                _IndexEncours = DataIBlockSaisie.Index;

                #region On supprime tous les blocs retour
                List<DataIBlockSaisie> ListRetour = new List<DataIBlockSaisie>();
                // Buttons of all later steps are hidden, and later option steps are collected for
                // removal. With A, B, O, C and a move to A, the buttons of B, O and C are hidden,
                // O is removed and the list becomes A(0), B(1), C(2).
                for (int i = _IndexEncours + 1; i < _ListPanel.Count; i++)
                {
                    if (_ListPanel[i].ChoixBouton != null)
                    {
                        _ListPanel[i].ChoixBouton.Visible = false;
                    }

                    if (_ListPanel[i].BlockRetour != null)
                        ListRetour.Add(_ListPanel[i]);
                }

                // Steps before the new current one become clickable so the user can go back to
                // them.
                for (int i = 0; i < _IndexEncours; i++)
                {
                    if (_ListPanel[i].ChoixBouton != null)
                    {
                        _ListPanel[i].ChoixBouton.Actif = false;
                        _ListPanel[i].ChoixBouton.Cliquable = true;
                    }
                }
                if (ListRetour.Count > 0)
                {
                    foreach (DataIBlockSaisie DataIBlockSaisieDelete in ListRetour)
                    {
                        if (DataIBlockSaisieDelete.ChoixBouton != null)
                        {
                            DataIBlockSaisieDelete.ChoixBouton.Parent.Controls.Remove(DataIBlockSaisieDelete.ChoixBouton);
                        }
                        _ListPanel.Remove(DataIBlockSaisieDelete);
                    }

                    RecalculPanel();
                }

                #endregion


                // Rebuilt after the removals so the last-step test uses the new indices.
                _AffichhageDesBoutons(DataIBlockSaisie);
            }
            finally
            {
                this.ResumeLayout(true);
            }
        }
        #endregion

        #endregion

        /// <summary>
        /// Affiche l'étape ParametreIBlock[0] et ouvre son option ParametreIBlock[1] (comme EndUpdate)
        /// </summary>
        public void ForcePanneaux(params BlockParametre.ParametreIBlock[] ParametreIBlock)
        {
            // Returns silently when no step matches ParametreIBlock[0]. If that step is already
            // current, ChangePanel does nothing, but the buttons are still rebuilt here so the
            // option in the second entry is opened.
            DataIBlockSaisie Etape = _ListPanel.Find(d => d.ParametreIBlock == ParametreIBlock[0]);
            if (Etape == null) return;
            ChangePanel(Etape);
            _AffichhageDesBoutons(Etape, ParametreIBlock);
        }

        #region Liens
        /// <summary>
        /// Lien le bouton annule à la fenetre
        /// </summary>
        public void Lien(TemplateRecord.RecordMetier RecordMetier)
        {
            // The window gets the Cancel and default buttons first, then the business object is
            // linked.
            Lien(RecordMetier.GetWindow());
            Lien((IGetMetier)RecordMetier);
        }

        /// <summary>
        /// Lien le bouton annluer à la fenetre
        /// </summary>
        public void Lien(VForm Form)
        {
            // Escape closes through the Fermer button; the accept button set here is replaced by
            // _TypeBouton whenever a step's buttons are rebuilt.
            Form.CancelButton = vAnnuler;
            Form.AcceptButton = vEng;
        }

        public void Lien(IGetMetier GetMetier)
        {
            // Each call adds one more handler to the business object's event.
            _GetMetier = GetMetier;
            // Affecte l'evenement metier
            GetMetier.EvMetierInit += (sender, e) =>
            {
                if (EvMetierInit != null)
                {
                    EvMetierInit(this, e);
                }
                // A HashSet gathers the blocks of all steps, their list blocks, their options at
                // any depth and the default list, so a block shared by several steps is notified
                // only once.
                HashSet<IBlockSaisie> ListeIBlock = new HashSet<IBlockSaisie>();
                foreach (DataIBlockSaisie DataIBlockSaisie in this._ListPanel)
                {
                    _CalculIBlockSaisie(ListeIBlock, DataIBlockSaisie.ParametreIBlock);
                }
                if (!ListeIBlock.Contains(_BlockListe)) ListeIBlock.Add(_BlockListe);

                foreach (IBlockSaisie IBlockSaisie in ListeIBlock)
                {
                    IBlockSaisie.OnEvMetierInit(this);
                }
            };

        }

        /// <summary>
        /// Walks a parameter and, recursively, its option parameters depth first, adding each block
        /// and list block to the set.
        /// </summary>
        private void _CalculIBlockSaisie(HashSet<IBlockSaisie> HashBlock, BlockParametre.ParametreIBlock ParametreIBlock)
        {
            if (!HashBlock.Contains(ParametreIBlock.Block))
            {
                HashBlock.Add(ParametreIBlock.Block);
            }
            if (ParametreIBlock.BlockListe != null)
            {
                if (!HashBlock.Contains(ParametreIBlock.BlockListe.Block))
                {
                    HashBlock.Add(ParametreIBlock.BlockListe.Block);
                }
            }
            foreach (BlockParametre.ParametreIBlock ParametreIBlock1 in ParametreIBlock.OptionBlock)
            {
                _CalculIBlockSaisie(HashBlock, ParametreIBlock1);
            }
        }

        #endregion

        #region Bouton action
        /// <summary>
        /// Only closes the form; blocks are not asked to check or save anything.
        /// </summary>
        private void vAnnuler_Click(object sender, EventArgs e)
        {
            FindForm().Close();
        }

        /// <summary>
        /// Stops on the current step when its block's CheckData fails; otherwise moves to the
        /// following entry, so at index 1 of three steps the step at index 2 is shown.
        /// </summary>
        public void Suivant()
        {
            // Verifier les données
            if (_DataIBlockSaisie != null)
            {
                if (!_DataIBlockSaisie.ParametreIBlock.Block.CheckData())
                {
                    return;
                }
            }

            ChangePanel(this._ListPanel[_IndexEncours += 1]);

        }
        private void vSuivant_Click(object sender, EventArgs e)
        {
            Suivant();
        }



        /// <summary>
        /// Validates the current block, then AvantEnregistrement can cancel and supplies the
        /// options passed to the save and after-save calls.
        /// </summary>
        private void vEng_Click(object sender, EventArgs e)
        {
            if (_DataIBlockSaisie != null)
            {

                // Verifier les données
                if (!_DataIBlockSaisie.ParametreIBlock.Block.CheckData())
                {
                    return;
                }

                object[] options = null;

                if (!_DataIBlockSaisie.ParametreIBlock.Block.AvantEnregistrement(out options)) return;
                bool test = false;

                Traitment traitment = new Traitment();

                // The handlers read the _DataIBlockSaisie field when they run, not when they are
                // attached; the save result reaches the completion handler through the captured
                // local test.
                traitment.TraitmentProc += (Source, Stats) =>
                {
                    test = _DataIBlockSaisie.ParametreIBlock.Block.ActionEnregistrement(Source, options);
                };

                traitment.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
                {
                    // Only a save that threw nothing and returned true goes on to
                    // ApresEnregistrement; when that also succeeds an option step returns to its
                    // parent, which makes ChangePanel remove the option step.
                    if (Error == null && test == true)
                    {
                        if (_DataIBlockSaisie.ParametreIBlock.Block.ApresEnregistrement(options))
                        {
                            if (_DataIBlockSaisie.BlockRetour != null)
                            {
                                this.ChangePanel(this._DataIBlockSaisie.BlockRetour);
                            }
                            else
                                if (_DataIBlockSaisie.Index != -1)
                                {
                                    ChangePanel(this._DataIBlockSaisie);
                                }
                        }
                    }
                };
                traitment.BeginExecute(FindForm());

            }
        }

        /// <summary>
        /// Same validation and save sequence as the save button, but a successful save is followed
        /// by Suivant, which runs CheckData again before moving on.
        /// </summary>
        private void vEngSuivant_Click(object sender, EventArgs e)
        {
            if (_DataIBlockSaisie != null)
            {
                // Verifier les données
                if (!_DataIBlockSaisie.ParametreIBlock.Block.CheckData())
                {
                    return;
                }


                object[] options = null;

                if (!_DataIBlockSaisie.ParametreIBlock.Block.AvantEnregistrement(out options)) return;
                bool test = false;

                Traitment traitment = new Traitment();

                traitment.TraitmentProc += (Source, Stats) =>
                {
                    test = _DataIBlockSaisie.ParametreIBlock.Block.ActionEnregistrement(Source, options);
                };

                traitment.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
                {
                    if (Error == null && test == true)
                    {
                        if (_DataIBlockSaisie.ParametreIBlock.Block.ApresEnregistrement(options))
                            this.Suivant();
                    }
                };
                traitment.BeginExecute(FindForm());
            }
        }
        #endregion

        #region Metier
        /// <summary>
        /// Returns null until Lien has been called with a business object.
        /// </summary>
        public IGetMetier GetMetier()
        {
            return _GetMetier;
        }
        #endregion

        #region Focus conçu
        /// <summary>
        /// Donne le focus au block
        /// </summary>
        public void Focus()
        {
            // This declaration hides Control.Focus, so only calls through a BlockSaisies reference
            // reach it; it moves focus to the current block and does nothing when no step is
            // shown.
            if (this._DataIBlockSaisie != null) _DataIBlockSaisie.ParametreIBlock.Block.ControlBlock.Focus();
        }
        #endregion


        #region Block à la volée
        /// <summary>
        /// Appliquer les connfort
        /// </summary>
        public void OnEvReAffectarion()
        {
            // Refreshes the current block and its own list, then the default list when one is set.
            if (_DataIBlockSaisie != null)
            {
                _DataIBlockSaisie.ParametreIBlock.Block.OnEvReAffectarion();
                if (_DataIBlockSaisie.ParametreIBlock.BlockListe != null && _DataIBlockSaisie.ParametreIBlock.BlockListe.Block != null) _DataIBlockSaisie.ParametreIBlock.BlockListe.Block.OnEvReAffectarion();
            }
            if (_BlockListe != null) _BlockListe.OnEvReAffectarion();
        }

        /// <summary>
        /// Class pour les block
        /// </summary>
        private class DataIBlockSaisie
        {
            /// <summary>
            /// Parameter of the step: its block, optional list block and option parameters.
            /// </summary>
            public readonly BlockParametre.ParametreIBlock ParametreIBlock = null;
            public VChoixBouton ChoixBouton = null;
            /// <summary>
            /// Position in _ListPanel, or -1 for an option step until RecalculPanel runs.
            /// </summary>
            public int Index = 0;

            /// <summary>
            /// Parent step for an option step, null for a regular one; ChangePanel removes steps
            /// with a parent when they lie after the new current step.
            /// </summary>
            public readonly DataIBlockSaisie BlockRetour = null;

            public DataIBlockSaisie(BlockParametre.ParametreIBlock ParametreIBlock, int Index)
            {
                this.ParametreIBlock = ParametreIBlock;
                this.Index = Index;
            }

            public DataIBlockSaisie(BlockParametre.ParametreIBlock ParametreIBlock, int Index, DataIBlockSaisie BlockRetour)
            {
                this.ParametreIBlock = ParametreIBlock;
                this.Index = Index;
                this.BlockRetour = BlockRetour;
            }
        }

        /// <summary>
        /// Keeps the action panel at 15 percent of the control's width, skipping the layout pass
        /// when it already has that width. At 701 pixels this asks for 105, but the panel's
        /// 200-pixel minimum size wins for any width below about 1334.
        /// </summary>
        private void BlockSaisies_Resize(object sender, EventArgs e)
        {
            if (this.vPanelAction.Width == (int)(this.Width * 0.15)) return;
            this.SuspendLayout();
            try
            {
                this.vPanelAction.Width = (int)(this.Width * 0.15);
            }
            finally
            {
                this.ResumeLayout(true);
            }
        }

        #endregion

        #region Metier Webbrowser
        /// <summary>
        /// Info is split on commas: the first part is the resource name and the second the assembly
        /// name, so it needs at least one comma. Only the first call creates the browser and loads
        /// the page; later calls just show it, and every call hides the default list.
        /// </summary>
        public void ControlBlockAide(string Info)
        {
            if (_WebBrowser == null)
            {
                _WebBrowser = new VWebBrowser();
                vSplitContainerBlockSaisies.Panel1.Controls.Add(_WebBrowser);
                _WebBrowser.Dock = DockStyle.Fill;
                string[] Ligne = Info.Split(',');
                // The parts share one assembly: a page named with its old part assembly is read there.
                System.Reflection.Assembly Assemblage = AppDomain.CurrentDomain.GetAssemblies().FirstOrDefault(a => a.GetName().Name == Ligne[1].Trim()) ?? typeof(BlockSaisies).Assembly;
                // GetManifestResourceStream returns null when the assembly has no resource of that
                // name.
                _WebBrowser.DocumentStream = Assemblage.GetManifestResourceStream(Ligne[0].Trim());
            }
            else _WebBrowser.Visible = true;
            _BlockListe.ControlBlock.Visible = false;

        }
        /// <summary>
        /// Shows either the default list or the help browser, never both.
        /// </summary>
        public void ControlBlockVisible(bool Visible)
        {
            _BlockListe.ControlBlock.Visible = Visible;
            if (_WebBrowser != null)
            {
                _WebBrowser.Visible = !Visible;
            }

        }
        #endregion

        public void SetTitre(string TitreAction)
        {
            // Sets the heading shown above the step buttons.
            vTitreAction.TitreInfo = TitreAction;
        }

        public void OnSuivant()
        {
            // These three methods trigger the bottom buttons as a click would, so the same
            // validation and save path runs.
            vSuivant.PerformClick();
        }
        public void OnEnregistrement()
        {
            vEng.PerformClick();
        }

        public void OnEnregistrementSuivant()
        {
            vEngSuivant.PerformClick();
        }
    }
}
