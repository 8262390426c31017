/*
 * Hosts one TabForm inside a floating VForm and keeps it fitted to the window: each size change
 * moves and resizes the TabForm to fill the display rectangle minus a fixed margin. Nothing is
 * resized in design mode or when no TabForm was given, as with the parameterless constructor.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Parametre;

namespace ObnoTor.FormFlottante
{
    public class VFormFlottante : VForm
    {
        public VFormFlottante() : this(null)
        {
        }
        public VFormFlottante(TabForm TabForm)
        {
            // ResizeRedraw makes the whole form repaint on every resize, not only the newly
            // exposed area.
            SetStyle(ControlStyles.ResizeRedraw, true);
            _TabForm = TabForm;
            //Necessaire pour le Concepteur Windows Form
            InitializeComponent();
        }
        internal TabForm _TabForm = null;

        /// <summary>
        /// Nettoyer les ressources utilisées
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region "Code généré par le Concepteur Windows Form"

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // VFormFlottante
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(228, 266);
            this.Name = "VFormFlottante";
            this.ShowInTaskbar = false;
            this.Text = "";
            this.vToolTip.SetToolTip(this, "");
            this.SizeChanged += new System.EventHandler(this.VFormFlottante_SizeChanged);
            this.ResumeLayout(false);

        }

        #endregion

        private void VFormFlottante_SizeChanged(object sender, System.EventArgs e)
        {
            if (_TabForm != null)
            {
                if (!Params.DesignMode)
                {
                    // A 228×266 display rectangle places the TabForm at (8, 4) with size 212×254,
                    // leaving 8 pixels left, right and bottom, and 4 on top.
                    _TabForm.SetBounds(8, 4, DisplayRectangle.Width - 16, DisplayRectangle.Height - 12);
                }
            }
        }
        private System.ComponentModel.Container components = null;
    }

}
