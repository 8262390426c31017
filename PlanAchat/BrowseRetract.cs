/*
 * A browse list whose first column header carries a "select whole list" check box at the left and
 * an expand/collapse button at the right. Clicking the button flips its Plus/Minus state and
 * raises EvChangeDeveloppement so an owner can resize the lists. The check box state is cached in
 * _Checked. While the box is checked, the list's own selection events are not forwarded, because
 * the whole list counts as selected. The first column is kept as wide as the control minus the
 * vertical scrollbar whenever the size or the scrollbar visibility changes.
 */
using System;
using Listes;
using DalvaFen;
using Browse;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Resources;
using System.Windows.Forms;
using System.Drawing;
using MelnoBex;
using utilitaires;

namespace PlanAchat
{
    public class BrowseRetract : Browse.Browse
    {
        private MelnoBex.VTooltip vTooltip1;
        private MelnoBex.VCheckBox vCheckBox1;
        private PlanAchat.BoutonPlache boutonPlache1;
        #region Constructeur

        /// <summary>
        /// Constructeur
        /// </summary>
        public BrowseRetract()
        {
            //
            // Requis pour la prise en charge du concepteur Windows Forms
            //
            InitializeComponent();
        }

        #endregion

        #region Proprietes
        /// <summary>
        /// Type d'element de saisie
        /// </summary>
        [CategoryAttribute("BrowseRetract"),
        System.ComponentModel.DefaultValue(ElementDeSaisie.Aucun),
        DescriptionAttribute("Type d'element de saisie")]
        public ElementDeSaisie ElementDeSaisie
        {
            get
            {
                return _ElementDeSaisie;
            }
            set
            {
                _ElementDeSaisie = value;
            }
        }

        /// <summary>
        /// Stored in the header button, so this value and the button's Plus/Minus icon cannot
        /// differ; GestionDesListe treats Minus as an open list when sharing out height.
        /// </summary>
        public ThemeRoutines.SPNP ModeOuverture
        {
            get
            {
                return boutonPlache1.Type;
            }
            set
            {
                boutonPlache1.Type = value;
            }
        }

        /// <summary>
        /// Reads the cached _Checked, but writes to the check box, so a change goes through
        /// vCheckBox1_CheckedChanged, which updates _Checked and raises the selection events.
        /// </summary>
        public bool TotalList
        {
            get
            {
                return _Checked;
            }
            set
            {
                vCheckBox1.Checked = value;
            }
        }

        [CategoryAttribute("BrowseRetract"),
        DescriptionAttribute("Change le développement du browse")]
        public event EventHandler EvChangeDeveloppement;

        [CategoryAttribute("BrowseRetract"),
        DescriptionAttribute("Changement de sélection")]
        public event EventHandler EvChangeSelection;

        [CategoryAttribute("BrowseRetract"),
        DescriptionAttribute("Avant le changement de sélection")]
        public event EventHandler EvAvantChangeSelection;
        #endregion

        /// <summary>
        /// Backing field of ElementDeSaisie, compared as a bit mask by GestionDesListe.Visible.
        /// </summary>
        private ElementDeSaisie _ElementDeSaisie = ElementDeSaisie.Aucun;
        /// <summary>
        /// Last known state of vCheckBox1, updated only in its CheckedChanged handler.
        /// </summary>
        private bool _Checked = false;
        #region InitializeComponent
        /// <summary>
        /// Methode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette methode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BrowseRetract));
            this.vCheckBox1 = new MelnoBex.VCheckBox();
            this.vTooltip1 = new MelnoBex.VTooltip();
            this.boutonPlache1 = new PlanAchat.BoutonPlache();
            this.SuspendLayout();
            // 
            // EnteteList
            // 
            this.EnteteList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("EnteteList.ImageStream")));
            this.EnteteList.Images.SetKeyName(0, "");
            this.EnteteList.Images.SetKeyName(1, "");
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.AutoSize = true;
            this.vCheckBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new System.Drawing.Point(0, 0);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new System.Drawing.Size(104, 24);
            this.vCheckBox1.TabIndex = 0;
            this.vCheckBox1.TabStop = false;
            this.vTooltip1.SetToolTip(this.vCheckBox1, "Sélection toutes la liste");
            this.vCheckBox1.UseVisualStyleBackColor = true;
            this.vCheckBox1.CheckedChanged += new System.EventHandler(this.vCheckBox1_CheckedChanged);
            // 
            // boutonPlache1
            // 
            this.boutonPlache1.Location = new System.Drawing.Point(0, 0);
            this.boutonPlache1.Name = "boutonPlache1";
            this.boutonPlache1.Size = new System.Drawing.Size(150, 150);
            this.boutonPlache1.TabIndex = 0;
            this.boutonPlache1.TabStop = false;
            this.vTooltip1.SetToolTip(this.boutonPlache1, "Agrandir ou réduir la liste");
            this.boutonPlache1.Click += new System.EventHandler(this.boutonPlache1_Click);
            // 
            // BrowseRetract
            // 
            this.vTooltip1.SetToolTip(this, "");
            this.Load += new System.EventHandler(this.BrowseRetract_Load);
            this.EvAvantSelectedIndexChanged += new System.EventHandler<System.ComponentModel.CancelEventArgs>(this.BrowseRetract_EvAvantSelectedIndexChanged);
            this.ChangeVisibleVScrollbar += new System.EventHandler(this.BrowseRetract_ChangeVisibleVScrollbar);
            this.SelectedIndexChanged += new PSelectedIndexChanged(this.BrowseRetract_SelectedIndexChanged);
            this.SizeChanged += new System.EventHandler(this.BrowseRetract_SizeChanged);
            this.ResumeLayout(false);

        }
        #endregion

        #region Evenements
        private void BrowseRetract_SizeChanged(object sender, EventArgs e)
        {
            _SizeColonne(this);
        }

        private void BrowseRetract_ChangeVisibleVScrollbar(object sender, EventArgs e)
        {
            _SizeColonne(this);
        }
        /// <summary>
        /// Sizes the first column to fill the control, leaving 5 pixels plus the scrollbar when it
        /// shows; for example Width 200 and HauteurScrollBarV 17 give 178, or 195 without the
        /// scrollbar.
        /// </summary>
        private void _SizeColonne(Browse.Browse browse)
        {
            int intx = 0;
            if (browse.IsVScrollVisible())
            {
                intx = browse.Width - 5 - browse.HauteurScrollBarV;
            }
            else
            {
                intx = browse.Width - 5;
            }
            // Resizes and refreshes only when the width really changes, and refreshes only while
            // visible.
            if (browse.Columns[0].Width != intx)
            {
                browse.Columns[0].Width = intx;
                if (browse.Visible) browse.RefreshColumns();
            }
        }
        /// <summary>
        /// The header controls need TailleHeader, so they are sized and attached here rather than
        /// in the constructor.
        /// </summary>
        private void BrowseRetract_Load(object sender, System.EventArgs e)
        {
            OnResize(EventArgs.Empty);
            boutonPlache1.Size = new System.Drawing.Size(TailleHeader - 4, TailleHeader - 4);
            vCheckBox1.Size = new System.Drawing.Size(TailleHeader - 4, TailleHeader - 4);
            Columns[0].AddControl(boutonPlache1);
            Columns[0].AddControl(vCheckBox1);
            // Reserves room in the header for the check box on the left and the button on the
            // right, so the column text is not drawn under them.
            Columns[0].MargeColumn = new Rectangle(vCheckBox1.Width, 0, -boutonPlache1.Width - vCheckBox1.Width, 0);
            // Positions the controls once now, then again on every resize of the column's control.
            Control_SizeChanged(Columns[0], EventArgs.Empty);
            Columns[0].Control.SizeChanged += new EventHandler(Control_SizeChanged);
        }

        private void Control_SizeChanged(object sender, EventArgs e)
        {
            vCheckBox1.Size = new Size(TailleHeader - 5, TailleHeader - 5);
            vCheckBox1.Location = new Point(3, 2);
            boutonPlache1.Size = new Size(TailleHeader - 5, TailleHeader - 5);
            // Right-aligns the button 4 pixels inside the column's right edge, so it follows the
            // column when its width changes.
            boutonPlache1.Location = new Point(Columns[0].Width - boutonPlache1.Width - 4, 1);
        }
        /// <summary>
        /// Toggles between Plus and Minus, then notifies listeners so they can redistribute
        /// heights.
        /// </summary>
        private void boutonPlache1_Click(object sender, System.EventArgs e)
        {
            if (boutonPlache1.Type == ThemeRoutines.SPNP.Plus)
            {
                boutonPlache1.Type = ThemeRoutines.SPNP.Minus;
            }
            else
            {
                boutonPlache1.Type = ThemeRoutines.SPNP.Plus;
            }
            if (EvChangeDeveloppement != null) EvChangeDeveloppement(this, EventArgs.Empty);
        }


        private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            // _Checked still holds the previous state here, so the "before" event fires only when
            // the box goes from unchecked to checked.
            if (EvAvantChangeSelection != null && _Checked == false) EvAvantChangeSelection(sender, e);
            _Checked = vCheckBox1.Checked;
            // Checking the box while the list is in Minus mode clicks the button, which switches
            // it to Plus and raises EvChangeDeveloppement.
            if (vCheckBox1.Checked && ModeOuverture == ThemeRoutines.SPNP.Minus)
            {
                boutonPlache1.PerformClick();
            }
            if (EvChangeSelection != null)
            {
                EvChangeSelection(this, EventArgs.Empty);
            }
        }

        private void BrowseRetract_SelectedIndexChanged(object sender, EventArgs e)
        {
            // While the whole list is selected through the check box, row selection changes are
            // not reported.
            if (EvChangeSelection != null && vCheckBox1.Checked == false)
            {
                EvChangeSelection(this, EventArgs.Empty);
            }
        }

        private void BrowseRetract_EvAvantSelectedIndexChanged(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (EvAvantChangeSelection != null && vCheckBox1.Checked == false) EvAvantChangeSelection(sender, e);
        }

        #endregion
    }
}
