/*
 * A TabControl that exposes its pages through a VTabPages collection. Its UpdateIU applies the
 * theme text colour and the parent background, then forwards the profile to every page.
 * Ctrl+Shift+PageUp and Ctrl+Shift+PageDown cycle through the tabs with wrap-around.
 */
using System.Windows.Forms;

using System.Drawing.Drawing2D;
using Parametre;
using System.ComponentModel;
using TemplateObjet;

namespace MelnoBex
{
    /// <summary>
    /// Remplace le contrôle standard Tabcontrol
    /// Une fois le control placé sur la form lui appliquer à partir du designer vega une
    ///configuration
    /// </summary>
    public class VTabControl : TabControl,IUpdateIU
    {
        #region Variables
        /// <summary>
        /// Component container created in InitializeComponent and disposed with the control.
        /// </summary>
        private  Container components = null;
        private VTabPages _ITabPages=null;
        internal static System.Windows.Forms.VisualStyles.VisualStyleRenderer _RendererNormal = null; 
        #endregion

        #region Propriétés
        /// <summary>
        /// Contient les onglets de ce contrôle
        /// </summary>
        [
        Category("Comportement"),
        Browsable(true),
        Description("Enumeration des Tabs"),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)
        ]
        public new VTabPages TabPages
        {
            get { return _ITabPages;}
        }
        #endregion

        #region Constructeur
        
        /// <summary>
        /// Constructeur de l'objet
        /// </summary>
        public VTabControl()
        {
            SetStyle(ControlStyles.DoubleBuffer | ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.ResizeRedraw, false);
            // Reuses the base collection if it is already a VTabPages; otherwise it wraps this
            // control in a new one. Either way, the pages belong to the control itself.
            _ITabPages = base.TabPages as VTabPages;
            if (_ITabPages == null) _ITabPages = new VTabPages(this);
            InitializeComponent();
        }
        #endregion

        #region Code généré par le Concepteur de composants
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();

        }
        #endregion

        #region Chargement du profil en passant par les objets VTabpages
        public virtual void UpdateIU(UserConfort UserConfort)
        {
            // Does nothing in design mode. Otherwise Parent must be set, and every page must be a
            // VTabPage, because the foreach casts each element.
            if (Params.DesignMode == false)
            {
                ForeColor = CurrentUser.Params.Theme.ParamsCouleurText;
                BackColor = this.Parent.BackColor;
                foreach (VTabPage VTabPage in _ITabPages)
                {
                    VTabPage.UpdateIU(UserConfort);
                }
            }
        }
        #endregion

        #region Evenement clavier 
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            switch (keyData)
            {
                // Next tab, wrapping from the last to the first: with 3 tabs, index 2 becomes 0.
                case Keys.Control | Keys.Shift | Keys.PageUp:
                    if (TabCount > 0)
                    {
                        if (SelectedIndex < TabCount - 1)
                        {
                            SelectedIndex = SelectedIndex + 1;
                        }
                        else
                        {
                            SelectedIndex = 0;
                        }
                    }
                    // The key is consumed even when there are no tabs, so it never reaches the
                    // base handling.
                    return true;
                // Previous tab, wrapping from the first to the last: with 3 tabs, index 0 becomes
                // 2.
                case Keys.Control | Keys.Shift | Keys.PageDown:
                    if (TabCount > 0)
                    {
                        if (SelectedIndex > 0)
                        {
                            SelectedIndex = SelectedIndex - 1;
                        }
                        else
                        {
                            SelectedIndex = TabCount - 1;
                        }
                    }
                    return true;
            }
            // Any other key goes to the standard processing.
            return base.ProcessCmdKey(ref msg, keyData);
        }
        #endregion
    }
}
