/*
 * Creates the list control's child parts, sets their properties and hooks their events to
 * handlers, then paints the control's frame. The parts include panels, two scroll bars, a context
 * menu for checking, expanding, selecting, printing and column resizing, two header columns and a
 * select-all checkbox. ListPainted forwards paint arguments to ListViewPainted subscribers.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using VReport;
using MelnoBex;
using TemplateObjet;
using RepGestionSQL;

namespace Listes
{
	public partial class BListView : Control, IUpdateIU
	{
        #region Composants

        /// <summary>
        /// Every part is built before any is configured, and layout stays suspended until
        /// ResumeLayout(false), so property changes don't start layout passes.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            vPanelScrollV = new MelnoBex.VPanel();
            timer1 = new System.Windows.Forms.Timer(components);
            timer2 = new System.Windows.Forms.Timer(components);
            MBrowse = new MelnoBex.VContextMenu();
            vAllCheck = new MelnoBex.VMenuItem();
            vAllUncheck = new MelnoBex.VMenuItem();
            vInverse = new MelnoBex.VMenuItem();
            vSeparateur1 = new MelnoBex.VMenuItem();
            vOpen = new MelnoBex.VMenuItem();
            vClose = new MelnoBex.VMenuItem();
            vSeparateur2 = new MelnoBex.VMenuItem();
            vSelectAll = new MelnoBex.VMenuItem();
            vInverseSelect = new MelnoBex.VMenuItem();
            vSeparateur3 = new MelnoBex.VMenuItem();
            vPrint = new MelnoBex.VMenuItem();
            vSeparateur4 = new MelnoBex.VMenuItem();
            vAutoResize = new MelnoBex.VMenuItem();
            benColumnHeader0 = new BenColumnHeader();
            benColumnCheck0 = new BenColumnHeader();
            bPanel = new BPanel();
            bvScrollBar = new BVScrollBar();
            bhScrollBar = new BHScrollBar();
            tPanel = new TPanel();
            vCheckBoxAll = new CheckBoxList();
            vPanelRecherche = new RPanel();
            SuspendLayout();

            vPanelScrollV.BackColor = System.Drawing.SystemColors.Control;
            vPanelScrollV.Location = new System.Drawing.Point(357, 17);
            vPanelScrollV.Name = "vPanelScrollV";
            vPanelScrollV.Size = new System.Drawing.Size(200, 100);
            vPanelScrollV.TabIndex = 0;
            vPanelScrollV.Visible = false;

            timer1.Tick += new System.EventHandler(timer1_Tick);

            timer2.Interval = 500;
            timer2.Tick += new System.EventHandler(timer2_Tick);

            MBrowse.ColorBar = System.Drawing.SystemColors.Highlight;
            MBrowse.IconMenu = null;
            MBrowse.MenuItems.AddRange(new MelnoBex.VMenuItem[] {
                vAllCheck,
                vAllUncheck,
                vInverse,
                vSeparateur1,
                vOpen,
                vClose,
                vSeparateur2,
                vSelectAll,
                vInverseSelect,
                vSeparateur3,
                vPrint,
                vSeparateur4,
                vAutoResize});
            MBrowse.Popup += new System.EventHandler(MBrowse_Popup);

            vAllCheck.Image = null;
            vAllCheck.ImageFromIconPack = null;
            vAllCheck.Index = 0;
            vAllCheck.OwnerDraw = true;
            vAllCheck.Text = "Tout cocher";

            vAllUncheck.Image = null;
            vAllUncheck.ImageFromIconPack = null;
            vAllUncheck.Index = 1;
            vAllUncheck.OwnerDraw = true;
            vAllUncheck.Text = "Tout décocher";

            vInverse.Image = null;
            vInverse.ImageFromIconPack = null;
            vInverse.Index = 2;
            vInverse.OwnerDraw = true;
            vInverse.Text = "Inverser l'état des coches";

            vSeparateur1.Image = null;
            vSeparateur1.ImageFromIconPack = null;
            vSeparateur1.Index = 3;
            vSeparateur1.OwnerDraw = true;
            vSeparateur1.Text = "-";

            vOpen.Image = null;
            vOpen.ImageFromIconPack = null;
            vOpen.Index = 4;
            vOpen.OwnerDraw = true;
            vOpen.Text = "Tout étendre";

            vClose.Image = null;
            vClose.ImageFromIconPack = null;
            vClose.Index = 5;
            vClose.OwnerDraw = true;
            vClose.Text = "Tout contracter";

            vSeparateur2.Image = null;
            vSeparateur2.ImageFromIconPack = null;
            vSeparateur2.Index = 6;
            vSeparateur2.OwnerDraw = true;
            vSeparateur2.Text = "-";

            vSelectAll.Image = null;
            vSelectAll.ImageFromIconPack = null;
            vSelectAll.Index = 7;
            vSelectAll.OwnerDraw = true;
            vSelectAll.Shortcut = System.Windows.Forms.Shortcut.CtrlA;
            vSelectAll.Text = "Séléctionner tout";

            vInverseSelect.Image = null;
            vInverseSelect.ImageFromIconPack = null;
            vInverseSelect.Index = 8;
            vInverseSelect.OwnerDraw = true;
            vInverseSelect.Text = "Inverser la selection";

            vSeparateur3.Image = null;
            vSeparateur3.ImageFromIconPack = null;
            vSeparateur3.Index = 9;
            vSeparateur3.OwnerDraw = true;
            vSeparateur3.Text = "-";

            vPrint.Image = null;
            vPrint.ImageFromIconPack = null;
            vPrint.Index = 10;
            vPrint.OwnerDraw = true;
            vPrint.Text = "&Impression";

            vSeparateur4.Image = null;
            vSeparateur4.ImageFromIconPack = null;
            vSeparateur4.Index = 11;
            vSeparateur4.OwnerDraw = true;
            vSeparateur4.Text = "-";

            vAutoResize.Image = null;
            vAutoResize.ImageFromIconPack = null;
            vAutoResize.Index = 12;
            vAutoResize.OwnerDraw = true;
            vAutoResize.Text = "Ajuster la taille des colonnes automatiquement";

            benColumnHeader0.AllowDrop = true;
            benColumnHeader0.BoisMort = true;
            benColumnHeader0.IconPackImg = null;
            benColumnHeader0.Index = 0;
            benColumnHeader0.InfoToolTip = "";
            benColumnHeader0.Location = new System.Drawing.Point(0, 0);
            benColumnHeader0.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            benColumnHeader0.Name = "benColumnHeader0";
            benColumnHeader0.Size = new System.Drawing.Size(0, 30);
            benColumnHeader0.TabIndex = 0;
            benColumnHeader0.TabStop = false;

            benColumnCheck0.AllowDrop = true;
            benColumnCheck0.BoisMort = true;
            benColumnCheck0.IconPackImg = null;
            benColumnCheck0.Index = 0;
            benColumnCheck0.InfoToolTip = "";
            benColumnCheck0.Location = new System.Drawing.Point(0, 0);
            benColumnCheck0.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            benColumnCheck0.Name = "benColumnCheck0";
            benColumnCheck0.Size = new System.Drawing.Size(0, 30);
            benColumnCheck0.TabIndex = 0;
            benColumnCheck0.TabStop = false;

            bPanel.BackColor = System.Drawing.SystemColors.Window;
            bPanel.Location = new System.Drawing.Point(0, 0);
            bPanel.Name = "bPanel";
            bPanel.ParentList = null;
            bPanel.Size = new System.Drawing.Size(200, 100);
            bPanel.TabIndex = 0;
            bPanel.EvTreeCheckBoxChange += new System.EventHandler<EventArgsCheckBox>(bPanel_EvTreeCheckBoxChange);
            bPanel.EvCheckBoxChange += new System.EventHandler<EventArgsCheckBox>(bPanel_EvCheckBoxChange);

            bvScrollBar.Location = new System.Drawing.Point(250, 17);
            bvScrollBar.Name = "bvScrollBar";
            bvScrollBar.Size = new System.Drawing.Size(17, 80);
            bvScrollBar.TabIndex = 0;
            bvScrollBar.VisibleChanged += new System.EventHandler(bvScrollBar_VisibleChanged);
            bvScrollBar.ValueChanged += new System.EventHandler(bvScrollBar_ValueChanged);
            bvScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(bvScrollBar_Scroll);

            bhScrollBar.LargeChange = 20;
            bhScrollBar.Location = new System.Drawing.Point(475, 17);
            bhScrollBar.Name = "bhScrollBar";
            bhScrollBar.Size = new System.Drawing.Size(80, 17);
            bhScrollBar.SmallChange = 5;
            bhScrollBar.TabIndex = 0;
            bhScrollBar.Visible = false;
            bhScrollBar.VisibleChanged += new System.EventHandler(bhScrollBar_VisibleChanged);
            bhScrollBar.Scroll += new System.Windows.Forms.ScrollEventHandler(bhScrollBar_Scroll);

            tPanel.Location = new System.Drawing.Point(582, 17);
            tPanel.Name = "tPanel";
            tPanel.Size = new System.Drawing.Size(200, 100);
            tPanel.TabIndex = 0;
            tPanel.Visible = false;

            vCheckBoxAll.AutoSize = true;
            vCheckBoxAll.BackColor = System.Drawing.SystemColors.Control;
            vCheckBoxAll.CheckAlign = System.Drawing.ContentAlignment.MiddleCenter;
            vCheckBoxAll.ImageFromIconPack = null;
            vCheckBoxAll.Location = new System.Drawing.Point(0, 0);
            vCheckBoxAll.Name = "vCheckBoxAll";
            vCheckBoxAll.Size = new System.Drawing.Size(104, 24);
            vCheckBoxAll.TabIndex = 0;
            vCheckBoxAll.UseVisualStyleBackColor = true;
            vCheckBoxAll.CheckedChanged += new System.EventHandler(vCheckBoxAll_CheckedChanged);

            vPanelRecherche.Location = new System.Drawing.Point(0, 0);
            vPanelRecherche.Name = "vPanelRecherche";
            vPanelRecherche.Size = new System.Drawing.Size(200, 50);
            vPanelRecherche.TabIndex = 0;
            vPanelRecherche.TextRecherche = "";

            AllowDrop = true;
            ContextMenu = MBrowse;
            VisibleChanged += new System.EventHandler(BListView_VisibleChanged);
            Leave += new System.EventHandler(BListView_Leave);
            ParentChanged += new System.EventHandler(BListView_ParentChanged);
            KeyPress += new System.Windows.Forms.KeyPressEventHandler(BListView_KeyPress);
            Enter += new System.EventHandler(BListView_Enter);
            SystemColorsChanged += new System.EventHandler(BListView_SystemColorsChanged);
            SizeChanged += new System.EventHandler(BListView_SizeChanged);
            KeyDown += new System.Windows.Forms.KeyEventHandler(BListView_KeyDown);
            ResumeLayout(false);
        }

        #endregion

        #region Gestion des affichages

        protected override void OnPaintBackground(PaintEventArgs pe)
        {
            // Nothing is painted while _ImediateModification is false.
            if (!_ImediateModification) return;
            {
                System.Drawing.Pen _Ecrire;
                // In metro mode the inner ring takes the parent's back colour, so Parent must be
                // set here.
                if (_Metro) _Ecrire = new System.Drawing.Pen(Parent.BackColor);
                else _Ecrire = new System.Drawing.Pen(System.Drawing.Color.White);
                // The inner ring spans pixels 1 to Width-2 (Width 100 gives 1 to 98), just inside
                // the outer border at 0 to Width-1.
                pe.Graphics.DrawRectangle(_Ecrire, 1, 1, Width - 3, Height - 3);
                _Ecrire.Dispose();
                // A red outer border marks an active filter; otherwise the stored _PenContour is
                // used.
                if (!_ActifFiltre)
                    pe.Graphics.DrawRectangle(_PenContour, 0, 0, Width - 1, Height - 1);
                else
                {
                    System.Drawing.Pen __Ecrire = new System.Drawing.Pen(System.Drawing.Color.Red);
                    pe.Graphics.DrawRectangle(__Ecrire, 0, 0, Width - 1, Height - 1);
                    __Ecrire.Dispose();
                }
                bPanel._Decalageligne = 1;
            }
        }

        protected override void OnPaint(PaintEventArgs pe)
        {
            if (_ImediateModification)
            {
            }
        }

        internal void ListPainted(PaintEventArgs pe)
        {
            // With no subscribers the event is not raised, so no null delegate is called.
            if (ListViewPainted != null)
                ListViewPainted(this, pe);
        }
        #endregion
    }
}
