/*
 * Shows a resizable picker that lists the elements of an element library and, on double-click,
 * raises SelectedElement with the chosen element and closes. The library constructor hands
 * FillList to the list control as its fill callback. Toggling the checkbox regenerates the list
 * through that callback. The parameterless constructor leaves the callback and data unset, so
 * callers use the other one.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using MelnoBex;
using Listes;
using System.Resources;
using ManagedReports.Elements;
using ManagedReports.Constantes;
using TemplateObjet;

namespace MReportDesigner.UI.Manager
{
    public class SelectElements : VForm
    {
        private ListeAvecBouton bListView1;
        private BColumnHeader bColumnHeader1;
        private BColumnHeader bColumnHeader2;
        private BColumnHeader bColumnHeader3;
        private VPanel vPanel1;
        private VCheckBox vCheckBox1;
        private BColumnHeader bColumnHeader4;
        private IContainer components = null;

        public SelectElements()
        {
            InitializeComponent();
        }
        private EMElementLibrary _CollectionToShow = null;
        private bool _WantRow = false;
        List<String> _CollectionAdded = null;

        public SelectElements(EMElementLibrary Collection, List<String> AlreadyHave, bool WantRow)
            : this()
        {
            // FillList reads the three fields set just below, so these must be set before the list
            // generates.
            bListView1.ThreadStart = new ListeAvecBouton.ListDelegateOrder(FillList);
            _WantRow = WantRow;
            _CollectionToShow = Collection;
            _CollectionAdded = AlreadyHave;
        }

        private void FillList(ref BListViewItem Selected, BListViewItemCollection Collect)
        {
            foreach (EMElement Element in _CollectionToShow)
            {
                // Elements with a blank name are skipped whether or not filtering is on.
                if (Element.Name.ToString().Trim() != "")
                {
                    // When the checkbox is checked, this hides already-added UIDs and mismatched
                    // usage modes (All always passes). Example: WantRow true and mode Data is
                    // hidden when checked but shown when unchecked. With WantRow, ExclusiveData is
                    // hidden regardless of the checkbox.
                    if (!(vCheckBox1.Checked && (_CollectionAdded.Contains(Element.UID) ||
                        ((Element.PreferedUsing != EMElementUsingMode.All) &&
                            (!_WantRow || (Element.PreferedUsing != EMElementUsingMode.Row))
                            && (_WantRow || ((Element.PreferedUsing != EMElementUsingMode.Data) && (Element.PreferedUsing != EMElementUsingMode.ExclusiveData))))))
                        && (!_WantRow || (_WantRow && (Element.PreferedUsing != EMElementUsingMode.ExclusiveData))))
                    {
                        // The first four modules fill the four columns in order. The fifth carries
                        // the element itself, which the double-click handler reads back as
                        // data[4].
                        BListViewItem NewOne = new BListViewItem(new BListViewModule[] {
                            new BListViewModule("[" + EnumDescription.ReturnDescription(Element.ElementClass) + "]"),
                            new BListViewModule(Element.Name.ToString()),
                            new BListViewModule(Element.Title.ToString()),
                            new BListViewModule(Element.Legend.ToString()), 
                            new BListViewModule(Element)});
                        Collect.Add(NewOne);
                    }
                }
            }
        }

        private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            bListView1.GeneListe();
        }

        /// <summary>
        /// True means the checkbox is unchecked, so the appropriateness filter is off.
        /// </summary>
        public bool WantAll
        {
            get { return !vCheckBox1.Checked; }
            set { vCheckBox1.Checked = !value; }
        }

        public delegate void SelectedElementEventHandler(SelectElements Source, EMElement SelectedElement);

        public event SelectedElementEventHandler SelectedElement;

        private void bListView1_DoubleClick(object sender, EventArgs e)
        {
            // A negative Selected means no row is selected, and the double-click is ignored.
            if (bListView1.Selected >= 0)
            {
                EMElement SelectedRow = bListView1.Items[bListView1.Selected].data[4].donnee as EMElement;
                // The event fires before Close, so handlers run while the form is still open. With
                // no subscriber, the form just closes.
                if (SelectedElement != null) SelectedElement(this, SelectedRow);
                this.Close();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The checkbox starts checked, so the list is filtered by default. The Légende column has
        /// width 0.
        /// </summary>
        private void InitializeComponent()
        {
            this.bListView1 = new ListeAvecBouton();
            this.bColumnHeader2 = new BColumnHeader();
            this.bColumnHeader1 = new BColumnHeader();
            this.bColumnHeader3 = new BColumnHeader();
            this.vPanel1 = new VPanel();
            this.vCheckBox1 = new VCheckBox();
            this.bColumnHeader4 = new BColumnHeader();
            this.vPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bListView1
            // 
            this.bListView1.AllowDrop = true;
            this.bListView1.AutorisationDeModification = false;
            this.bListView1.BackColor_ligne1 = Color.FromArgb(220, 232, 255);
            this.bListView1.BackColor_ligne2 = SystemColors.Window;
            this.bListView1.BCreer = null;
            this.bListView1.BModifier = null;
            this.bListView1.BSelect = null;
            this.bListView1.BSupprimer = null;
            this.bListView1.ColorDisable = SystemColors.GrayText;
            this.bListView1.ColorFondTotal = SystemColors.Window;
            this.bListView1.ColorGrille = Color.LightGray;
            this.bListView1.ColorPreSelectFond = Color.FromArgb(231, 237, 245);
            this.bListView1.ColorSelectContour = SystemColors.Highlight;
            this.bListView1.ColorSelectFond = Color.FromArgb(185, 203, 231);
            this.bListView1.ColorTotal = SystemColors.WindowText;
            this.bListView1.Columns.AddRange(new BColumnHeader[] {
                this.bColumnHeader4,
                this.bColumnHeader2,
                this.bColumnHeader1,
                this.bColumnHeader3});
            this.bListView1.Dock = DockStyle.Fill;
            this.bListView1.ForeColor_ligne1 = SystemColors.WindowText;
            this.bListView1.ForeColor_ligne2 = SystemColors.WindowText;
            this.bListView1.Location = new Point(0, 0);
            this.bListView1.Name = "bListView1";
            this.bListView1.SelectNiveauTree = 0;
            this.bListView1.Size = new Size(261, 259);
            this.bListView1.TabIndex = 0;
            this.bListView1.TailleHeader = 20;
            this.bListView1.Tailleligne = 18;
            this.bListView1.TailleSupHeader = 20;
            this.bListView1.Text = "bListView1";
            this.vToolTip.SetToolTip(this.bListView1, "");
            this.bListView1.TreeColumn = null;
            this.bListView1.TypeFormSaisie = "";
            this.bListView1.DoubleClick += new EventHandler(this.bListView1_DoubleClick);
            // 
            // bColumnHeader2
            // 
            this.bColumnHeader2.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ColForeColor = Color.Black;
            this.bColumnHeader2.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.ForeColor = SystemColors.ControlText;
            this.bColumnHeader2.IconPackImg = null;
            this.bColumnHeader2.ImageIndex = 0;
            this.bColumnHeader2.ListView = this.bListView1;
            this.bColumnHeader2.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bColumnHeader2.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader2.Text = "Donnée";
            this.bColumnHeader2.Width = 160;
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = Color.Black;
            this.bColumnHeader1.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = SystemColors.ControlText;
            this.bColumnHeader1.FormatChamp = ColumnCasing.Upper;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.ListView = this.bListView1;
            this.bColumnHeader1.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Text = "Abréviation";
            this.bColumnHeader1.Width = 80;
            // 
            // bColumnHeader3
            // 
            this.bColumnHeader3.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ColForeColor = Color.Black;
            this.bColumnHeader3.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.ForeColor = SystemColors.ControlText;
            this.bColumnHeader3.IconPackImg = null;
            this.bColumnHeader3.ListView = this.bListView1;
            this.bColumnHeader3.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bColumnHeader3.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader3.Text = "Légende";
            this.bColumnHeader3.Width = 0;
            // 
            // vPanel1
            // 
            this.vPanel1.BackColor = SystemColors.Control;
            this.vPanel1.Controls.Add(this.vCheckBox1);
            this.vPanel1.Dock = DockStyle.Bottom;
            this.vPanel1.Location = new Point(0, 259);
            this.vPanel1.Name = "vPanel1";
            this.vPanel1.Size = new Size(261, 22);
            this.vPanel1.TabIndex = 1;
            this.vToolTip.SetToolTip(this.vPanel1, "");
            // 
            // vCheckBox1
            // 
            this.vCheckBox1.BackColor = SystemColors.Control;
            this.vCheckBox1.Checked = true;
            this.vCheckBox1.CheckState = CheckState.Checked;
            this.vCheckBox1.ImageFromIconPack = null;
            this.vCheckBox1.Location = new Point(3, 3);
            this.vCheckBox1.Name = "vCheckBox1";
            this.vCheckBox1.Size = new Size(236, 16);
            this.vCheckBox1.TabIndex = 0;
            this.vCheckBox1.Text = "Ne montrer que les données appropriées.";
            this.vToolTip.SetToolTip(this.vCheckBox1, "Lorsque cette case est cochée, seules les données qui semblent cohérentes sont affichées.");
            this.vCheckBox1.UseVisualStyleBackColor = true;
            this.vCheckBox1.CheckedChanged += new EventHandler(this.vCheckBox1_CheckedChanged);
            // 
            // bColumnHeader4
            // 
            this.bColumnHeader4.ColFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.ColForeColor = Color.Black;
            this.bColumnHeader4.Font = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.ForeColor = SystemColors.ControlText;
            this.bColumnHeader4.IconPackImg = null;
            this.bColumnHeader4.ImageIndex = 1;
            this.bColumnHeader4.ListView = this.bListView1;
            this.bColumnHeader4.MargeColumn = new Rectangle(0, 0, 0, 0);
            this.bColumnHeader4.SFont = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader4.Text = "Classe";
            this.bColumnHeader4.Width = 90;
            // 
            // SelectElements
            // 
            this.AutoScaleMode = AutoScaleMode.None;
            this.ClientSize = new Size(261, 281);
            this.Controls.Add(this.bListView1);
            this.Controls.Add(this.vPanel1);
            this.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new Size(122, 170);
            this.Name = "SelectElements";
            this.ShowIcon = false;
            this.Text = "Boîtes à éléments";
            this.vToolTip.SetToolTip(this, "");
            this.vPanel1.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
