/*
 * Links two VRetractGroup2 controls in the same parent, a top one and a bottom one. When either
 * group collapses or expands, its handler puts the other group in the opposite state if needed and
 * docks the expanded one to Fill and the other to its edge. _IsModification blocks re-entry while
 * a handler is working: changing the other group's state raises that group's own event, which
 * would otherwise call back into this component. EvModificationEtat is raised after each
 * rearrangement, with the group that started it as sender.
 */
using System;

namespace MelnoBex
{
    public class VRetractGroupDouble : System.ComponentModel.Component
    {
        /// <summary>
        /// True when idle. Each handler sets it to false while rearranging and restores it in
        /// finally, so an exception cannot leave the component blocked.
        /// </summary>
        bool _IsModification = true;
        VRetractGroup2 _RetractHaut = null;
        VRetractGroup2 _RetractBas = null;

        public event EventHandler EvModificationEtat;

        [System.ComponentModel.Category("VRetractGroupDouble"),
        System.ComponentModel.Description("VRetractGroup2 si tué en haut du contrôle parent"),
        System.ComponentModel.Browsable(true)]
        public VRetractGroup2 RetractHaut
        {
            get
            {
                return _RetractHaut;
            }
            set
            {
                _RetractHaut = value;
                if (_RetractHaut != null)
                {
                    _RetractHaut.Expanded += new System.EventHandler(_RetractHaut_Expanded);
                    _RetractHaut.Collapsed += new System.EventHandler(_RetractHaut_Collapsed);
                    // With both groups assigned, the top group is expanded. Its Expanded handler
                    // then collapses the bottom group; if the top group is already expanded, the
                    // setter does nothing.
                    if (_RetractBas != null) _RetractHaut.IsCollapsed = false;
                }
            }
        }

        [System.ComponentModel.Category("VRetractGroupDouble"),
        System.ComponentModel.Description("VRetractGroup2 si tué en bas du contrôle parent"),
        System.ComponentModel.Browsable(true)]
        public VRetractGroup2 RetractBas
        {
            get
            {
                return _RetractBas;
            }
            set
            {
                _RetractBas = value;
                if (_RetractBas != null)
                {
                    _RetractBas.Expanded += new System.EventHandler(_RetractBas_Expanded);
                    _RetractBas.Collapsed += new System.EventHandler(_RetractBas_Collapsed);
                    if (_RetractHaut != null) _RetractHaut.IsCollapsed = false;
                }
            }
        }

        /// <summary>
        /// Returns the negation of the field, so it is true only while a handler is rearranging the
        /// two groups.
        /// </summary>
        [System.ComponentModel.Category("VRetractGroupDouble"),
        System.ComponentModel.Description("Returne si le contrôle est en cours de modification la forme des VRetractGroupe"),
        System.ComponentModel.Browsable(false)]
        public bool IsModification
        {
            get
            {
                return !_IsModification;
            }
        }

        public VRetractGroupDouble()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Adding itself to the container ties its disposal to the container's owner, usually the
        /// form.
        /// </summary>
        public VRetractGroupDouble(System.ComponentModel.IContainer container)
        {
            container.Add(this);
            InitializeComponent();
        }

        #region Interface redimensionement propotionel

        /// <summary>
        /// The top group collapsed: the bottom group is expanded, brought to the front and docked
        /// to Fill, and the top group is docked to Top.
        /// </summary>
        void _RetractHaut_Collapsed(object sender, System.EventArgs e)
        {
            if (_IsModification)
            {
                _IsModification = false;
                try
                {
                    // Suspending the shared parent's layout applies all the dock changes below in
                    // one pass.
                    _RetractHaut.Parent.SuspendLayout();

                    if (_RetractBas.IsCollapsed) _RetractBas.IsCollapsed = false;
                    if (_RetractBas.Dock == System.Windows.Forms.DockStyle.Fill) _RetractHaut.Dock = System.Windows.Forms.DockStyle.Bottom;
                    // WinForms docks children in reverse z-order, so the Fill control must be in
                    // front to take only the space left after the Top and Bottom docks.
                    _RetractBas.BringToFront();
                    _RetractHaut.Dock = System.Windows.Forms.DockStyle.Top;
                    _RetractBas.Dock = System.Windows.Forms.DockStyle.Fill;

                    if (EvModificationEtat != null) EvModificationEtat(_RetractHaut, System.EventArgs.Empty);
                }
                finally
                {
                    _RetractHaut.Parent.ResumeLayout();
                    _IsModification = true;
                }
            }
        }

        void _RetractHaut_Expanded(object sender, System.EventArgs e)
        {
            if (_IsModification)
            {
                _IsModification = false;
                try
                {
                    _RetractHaut.Parent.SuspendLayout();

                    // Collapsing the bottom group raises its Collapsed event, which returns at
                    // once because _IsModification is false here.
                    if (!_RetractBas.IsCollapsed) _RetractBas.IsCollapsed = true;
                    if (_RetractHaut.Dock == System.Windows.Forms.DockStyle.Fill) _RetractHaut.Dock = System.Windows.Forms.DockStyle.Top;
                    _RetractHaut.BringToFront();
                    _RetractBas.Dock = System.Windows.Forms.DockStyle.Bottom;
                    _RetractHaut.Dock = System.Windows.Forms.DockStyle.Fill;

                    if (EvModificationEtat != null) EvModificationEtat(_RetractHaut, System.EventArgs.Empty);
                }
                finally
                {
                    _RetractHaut.Parent.ResumeLayout();
                    _IsModification = true;
                }
            }
        }

        void _RetractBas_Collapsed(object sender, System.EventArgs e)
        {
            if (_IsModification)
            {
                _IsModification = false;
                try
                {
                    _RetractBas.Parent.SuspendLayout();

                    if (_RetractHaut.IsCollapsed) _RetractHaut.IsCollapsed = false;
                    if (_RetractHaut.Dock == System.Windows.Forms.DockStyle.Fill) _RetractHaut.Dock = System.Windows.Forms.DockStyle.Top;
                    _RetractHaut.BringToFront();
                    _RetractBas.Dock = System.Windows.Forms.DockStyle.Bottom;
                    _RetractHaut.Dock = System.Windows.Forms.DockStyle.Fill;

                    if (EvModificationEtat != null) EvModificationEtat(_RetractBas, System.EventArgs.Empty);
                }
                finally
                {
                    _RetractBas.Parent.ResumeLayout();
                    _IsModification = true;
                }
            }
        }

        void _RetractBas_Expanded(object sender, System.EventArgs e)
        {
            if (_IsModification)
            {
                _IsModification = false;
                try
                {
                    _RetractBas.Parent.SuspendLayout();

                    // The bottom group expanded: the top group collapses to its header and docks
                    // to Top, and the bottom group fills the rest.
                    if (!_RetractHaut.IsCollapsed) _RetractHaut.IsCollapsed = true;
                    if (_RetractBas.Dock == System.Windows.Forms.DockStyle.Fill) _RetractHaut.Dock = System.Windows.Forms.DockStyle.Bottom;
                    _RetractBas.BringToFront();
                    _RetractHaut.Dock = System.Windows.Forms.DockStyle.Top;
                    _RetractBas.Dock = System.Windows.Forms.DockStyle.Fill;

                    if (EvModificationEtat != null) EvModificationEtat(_RetractBas, System.EventArgs.Empty);
                }
                finally
                {
                    _RetractBas.Parent.ResumeLayout();
                    _IsModification = true;
                }
            }
        }
        #endregion

        #region Code généré par le Concepteur de composants

        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
        #endregion
    }
}
