/*
 * Keeps an editable list of code ranges for one kind of bon. A range is added when the end box is
 * validated and rows are removed with the delete button. The host reads the list with GetSelection
 * and replaces it with SetSelection, and DataChange fires after each of these changes. Each "?"
 * button opens a picker window chosen by TypeBon; its ApresParentReactive handler writes the
 * picked code into a box. Pressing Tab on an empty start box sets a flag, and the Leave handler
 * then moves focus out of the whole control.
 */
using System;
using Listes;
using DalvaFen;
using MelnoBex;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using ObnoTor;

namespace AvControl
{
    public partial class AvBonsSelect : VUserControl
    {

        /// <summary>
        /// Only read by GetSelectWindow to choose which picker window to open; the setter just
        /// stores the value.
        /// </summary>
        private TypeBon _TypeBon = TypeBon.Commande;
        [System.ComponentModel.Description("Obtient ou définit le type des bons géré par cet objet")]
        [System.ComponentModel.Category("Comportement")]
        public TypeBon TypeBon
        {
            get { return _TypeBon; }
            set { _TypeBon = value; }
        }

        /// <summary>
        /// Empty means no collection, and while it is empty both "?" picker buttons stay disabled.
        /// </summary>
        private string _NoCollection = "";

        [System.ComponentModel.Description("Obtient ou définit la collection des bons à sélectionner")]
        [System.ComponentModel.Category("Comportement")]
        public string NoCollection
        {
            get { return _NoCollection; }
            // A null value is turned into "", so the getter never returns null.
            set
            {
                _NoCollection = value;
                if (_NoCollection == "" || _NoCollection == null)
                {
                    _NoCollection = "";
                    vButton1.Enabled = false;
                    vButton2.Enabled = false;
                }
                else
                {
                    vButton1.Enabled = true;
                    vButton2.Enabled = true;
                }
            }
        }

        public AvBonsSelect()
        {
            InitializeComponent();

            // Done after InitializeComponent because the column headers only exist from then on.
            bColumnHeader1.procStyle = ProcedureFormatage.PCode;
            bColumnHeader2.procStyle = ProcedureFormatage.PCode;
        }

        /// <summary>
        /// Each row's first two modules hold an object[] whose element 0 is the start or end value
        /// as a long, the layout written by SetSelection and controlCode2_Validated. Rows come out
        /// in list order, and an empty list gives an empty array.
        /// </summary>
        public Plage[] GetSelection()
        {
            List<Plage> P = new List<Plage>();
            Plage ptmp;
            foreach (BListViewItem l in listeBons.Items)
            {
                ptmp = new Plage();
                ptmp.Start = (long)((object[])l.data[0].donnee)[0];
                ptmp.End = (long)((object[])l.data[1].donnee)[0];
                P.Add(ptmp);
            }
            return P.ToArray();
        }

        /// <summary>
        /// Existing rows are always cleared first, so passing null leaves an empty list; DataChange
        /// is raised even when nothing was added.
        /// </summary>
        public void SetSelection(Plage[] Plage)
        {
            listeBons.Items.Clear();
            if (Plage != null)
            {
                foreach (Plage p in Plage)
                {
                    BListViewItem l = new BListViewItem(
                        new BListViewModule(new object[] { p.Start }),
                        new BListViewModule(new object[] { p.End }),
                        new BListViewModule((p.Start.ToString() + "-" + p.End.ToString()))
                       );
                    listeBons.Items.Add(l);
                };
            }
            // The third module is only display text, for example 12-40 for Start 12 and End 40.
            if (DataChange != null) DataChange(this, EventArgs.Empty);
        }

        private void controlCode2_Validated(object sender, EventArgs e)
        {
            if (controlCode2.Text == "") return;

            // "*" means open end: the end takes the start box's Replicateur with code 999999.
            if (controlCode2.Text == "*") controlCode2.SetValue(controlCode1.Replicateur, 999999);

            // A row is only added when both boxes hold a value above zero; otherwise the typed end
            // stays in place.
            if (controlCode1.Value > 0 && controlCode2.Value > 0)
            {
                // The end is forced onto the start's Replicateur, keeping its own Code, so one
                // range never spans two replicateurs.
                if (controlCode1.Replicateur != controlCode2.Replicateur)
                    controlCode2.SetValue(controlCode1.Replicateur, controlCode2.Code);

                BListViewItem l = new BListViewItem(
                    new BListViewModule(new object[] { controlCode1.Value }),
                    new BListViewModule(new object[] { controlCode2.Value }),
                    new BListViewModule(controlCode1.Value.ToString() + "-" + controlCode2.Value.ToString()));
                listeBons.Items.Add(l);

                // Both boxes are reset and focus returns to the start box, ready for the next
                // range.
                controlCode1.Value = 0;
                controlCode2.Value = 0;
                controlCode1.Focus();

                if (DataChange != null)
                    DataChange(this, EventArgs.Empty);
            }
        }

        private void vButtonDelBon_Click(object sender, EventArgs e)
        {
            try
            {
                this.SuspendLayout();

                // The designer sets MultiSelect to true, so this branch is taken unless a caller
                // changes it; items are removed from the list returned by GetMultiSelect.
                if (listeBons.MultiSelect)//suppression des multilignes
                {
                    List<BListViewItem> l = listeBons.GetMultiSelect();
                    foreach (BListViewItem lv in l) listeBons.Items.Remove(lv);
                }
                else if (listeBons.SelectValide())//suppression d'une ligne 
                {
                    listeBons.Items.RemoveAt(listeBons.Selected);
                }
            }
            finally
            {
                this.ResumeLayout();
            }
            // Raised after layout resumes, even if no row was removed.
            if (DataChange != null)
                DataChange(this, EventArgs.Empty);
        }

        /// <summary>
        /// Set by a Tab press on an empty start box and consumed by the next Leave, which then
        /// skips the end box.
        /// </summary>
        private bool _leavingCtrl = false;

        private void controlCode1_Leave(object sender, EventArgs e)
        {
            if (_leavingCtrl)
            {
                _leavingCtrl = false;
                // GetNextControl is asked from this user control, not from the box, so focus
                // leaves the whole range editor; when nothing follows it, the search wraps to the
                // form's first control.
                System.Windows.Forms.Control How = FindForm().GetNextControl(this, true);
                if (How == null) How = FindForm().GetNextControl(null, true);
                if (How != null)
                {
                    How.Focus();
                    How.Select();
                }
            }
        }

        private void controlCode1_Validated(object sender, EventArgs e)
        {
            if (controlCode1.Text != "")
            {
                _leavingCtrl = false;
                if (controlCode1.Value > 0)
                {
                    // The end box is prefilled with the start, so a single-bon range only needs
                    // the end box validated.
                    controlCode2.DefaultRep = controlCode1.Replicateur;
                    controlCode2.Value = controlCode1.Value;
                }
            }
        }

        private void controlCode1_PressTabKey_1(object sender, VTextBox.EventArgTab e)
        {
            if (controlCode1.Text == "")
                _leavingCtrl = true;
        }

        private void vButton1_Click(object sender, EventArgs e)
        {
            // A new picker window is created on each click, and the handler is attached before it
            // is shown.
            VForm lf = GetSelectWindow();
            if (lf is IListeMvts) ((IListeMvts)lf).SetCollection(_NoCollection);

            lf.ApresParentReactive += new EventHandler(mvts_ApresParentReactive1);
            lf.ShowOwned(FindForm());
        }
        void mvts_ApresParentReactive1(object sender, EventArgs e)
        {
            // An empty code means nothing was picked; OnValidating then parses the text into the
            // box's value.
            String S = ((IListeMvts)sender).GetSelectedCode();
            if (S != "")
            {
                controlCode1.Text = S;
                controlCode1.OnValidating();
                controlCode2.Focus();
            }
        }

        private void vButton2_Click(object sender, EventArgs e)
        {
            VForm lf = GetSelectWindow();
            if (lf is IListeMvts) ((IListeMvts)lf).SetCollection(_NoCollection);

            lf.ApresParentReactive += new EventHandler(mvts_ApresParentReactive2);
            lf.ShowOwned(FindForm());
        }

        void mvts_ApresParentReactive2(object sender, EventArgs e)
        {
            String S = ((IListeMvts)sender).GetSelectedCode();
            if (S != "")
            {
                controlCode2.Text = S;
                controlCode2.OnValidating();
                // The validation handler is called directly, with arguments it never reads, so the
                // picked range is added at once.
                controlCode2_Validated(null,null);
                controlCode2.Focus();
            }
        }

        /// <summary>
        /// Any TypeBon other than the three handled throws NotSupportedException.
        /// </summary>
        private VForm GetSelectWindow()
        {
            switch (_TypeBon)
            {
                case TypeBon.Commande:
                    return new ListeCDE();
                case TypeBon.Mouvement:
                    return new ListeREC();
                case TypeBon.Transfert:
                    return new ListeTRA();
                default:
                    throw new NotSupportedException();
            }
        }

        [System.ComponentModel.Category("Comportement")]
        [System.ComponentModel.Description("Valeur modifiée")]
        public event EventHandler DataChange = null;
        /// <summary>
        /// Picker windows receive the collection through this interface and return the chosen code
        /// as a string.
        /// </summary>
        internal interface IListeMvts
        {
            String GetSelectedCode();
            void SetCollection(String NoCollection);
        }

        /// <summary>
        /// One range as stored in the list: Start comes from the first column and End from the
        /// second.
        /// </summary>
        public class Plage
        {
            public long Start;
            public long End;
        }
    }


}
