/*
 * A store picker: a checkable list of stores, where the first column's checkbox marks a store as
 * chosen. Callers read the choice back as references, codes or reference-to-currency pairs,
 * restore it with LoadListMags or LoadListCodeMags, and validate it with ControlSaisie. Every
 * reader first makes sure the list has been built, pumping messages until
 * browseMag_ApresConstructionListe sets _LecteurUneFois. Before each rebuild,
 * browseMag_EventAvantGesliste saves the checked codes in _TempList, and the after-build handler
 * checks them again. A counter, _PasAutoClic, holds back EvChangeSelection during bulk check
 * changes, and _CalculMax keeps the header's count current.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using ObnoTor;
using Listes;
using MelnoBex;
using System.Windows.Forms;
using System.Drawing;
using System.Threading;
namespace AvControl
{
    public partial class AvMultiMag : VUserControl
    {
        private delegate void BrowseReady();
        /// <summary>
        /// This is a counter rather than a flag so that bulk operations can nest. Each one
        /// increments it and decrements it in a finally block, and EvChangeSelection is raised only
        /// when it is back to zero.
        /// </summary>
        int _PasAutoClic = 0; // permet d'éviter les déclenchements de changes inutile
        /// <summary>
        /// Set only by browseMag_ApresConstructionListe. The wait loops in the public readers end
        /// only once it is true.
        /// </summary>
        bool _LecteurUneFois = false;
        /// <summary>
        /// Raised at the end of each list build, with browseMag rather than this control as sender.
        /// </summary>
        public event EventHandler BrowseGenerated;
        /// <summary>
        /// Raised after a user check change, or once after Clear or SelectTousMagasin, unless
        /// _PasAutoClic is above zero.
        /// </summary>
        public event EventHandler EvChangeSelection;
        [Browsable(false)]
        public bool MultiMonnaies
        {
            get
            {
                // Passing an empty reference means the first checked store's currency becomes the
                // reference. No store filter is applied.
                return _GetMonnaies("");
            }
        }
        /// <summary>
        /// Returns true when the checked stores do not all share the currency read from custom data
        /// column 2. With a non-empty No_Monnaies, each store is compared to that value instead of
        /// to the first one. For example, checked stores with EUR, EUR and USD give a reference of
        /// EUR, and the USD row returns true. When No_Magasins is given, only rows whose reference
        /// is in it are considered.
        /// </summary>
        private bool _GetMonnaies(string No_Monnaies, params string[] No_Magasins)
        {
            // The dictionary is used only as a set for fast lookups, so duplicate store references
            // are dropped.
            Dictionary<String, Boolean> DicMag = new Dictionary<string, bool>();
            foreach (String S in No_Magasins)
            { if (!DicMag.ContainsKey(S)) DicMag.Add(S, true); }

            bool ret = false;
            // Asks for the list to be built if it is not ready, then pumps UI messages so the
            // after-build handler can run on this thread.
            if (!_LecteurUneFois) browseMag.GeneListe();
            while (!_LecteurUneFois)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            string vRef = No_Monnaies;
            for (int i = 0; i < browseMag.Items.Count; i++)
            {
                // An empty No_Magasins means no filter, and every row is checked.
                if (DicMag.Count > 0 && !DicMag.ContainsKey(Convert.ToString(browseMag.GetChampDeReference(i)))) continue;
                if (browseMag.Items[i].data[0].Check == CheckState.Checked)
                {
                    if (vRef != "")
                    {
                        if (vRef != Convert.ToString(browseMag.GetCustomData(i, 2)))
                        {
                            ret = true;
                            break;
                        }
                    }
                    else
                        vRef = Convert.ToString(browseMag.GetCustomData(i, 2));
                }
            }
            return ret;
        }
        [Browsable(false)]
        public bool MultiSociete(params string[] No_Magasins)
        {
            Dictionary<String, Boolean> DicMag = new Dictionary<string, bool>();
            foreach (String S in No_Magasins )
            { if (!DicMag.ContainsKey(S)) DicMag.Add(S, true); }
            bool ret = false;
            if (!_LecteurUneFois) browseMag.GeneListe();
            while (!_LecteurUneFois)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            string vRef = "";
            for (int i = 0; i < browseMag.Items.Count; i++)
            {
                if (DicMag.Count > 0 && !DicMag.ContainsKey(Convert.ToString(browseMag.GetChampDeReference(i)))) continue;
                if (browseMag.Items[i].data[0].Check == CheckState.Checked)
                {
                    if (vRef != "")
                    {
                        if (vRef != Convert.ToString(browseMag.GetCustomData(i, 0)))
                        {
                            ret = true;
                            break;
                        }
                    }
                    // Setting the reference again after a match leaves it unchanged, so every row
                    // is compared with the first checked value.
                    vRef = Convert.ToString(browseMag.GetCustomData(i, 0));
                }
            }
            return ret;
        }
        /// <summary>
        /// References of stores that stay checked. browseMag_EvCheckBoxChange checks them again
        /// whenever the user changes them. Filled by ForceMagasin.
        /// </summary>
        internal Dictionary<String, Boolean> _DicForce = new Dictionary<string, bool>();
        public AvMultiMag()
        {
            try
            {
                InitializeComponent();
                // The tree selector calls back into _CalculMax so the header count follows
                // selections it makes.
                this.avTreeSelect1.CalculMax = _CalculMax;
                // In design mode the selector is left out of the header and the column keeps its
                // designer format.
                if (!Parametre.Params.DesignMode)
                {
                    Browse.AutoFormat.ForceFormat(this.browseColumnHeader1, Browse.FormatHeaderType.Magasin, "m");
                    this.browseColumnHeader1.Control.Controls.Add(this.avTreeSelect1);
                    this.Control_Resize(this.browseColumnHeader1, EventArgs.Empty);
                    this.browseColumnHeader1.Control.Resize += new EventHandler(this.Control_Resize);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps the selector inside the right end of the first column's header, 2 px shorter than
        /// the header. With a 105 px column and 16 px width, it lands at x = 105 - 16 - 4 = 85.
        /// </summary>
        private void Control_Resize(object sender, EventArgs e)
        {
            this.avTreeSelect1.Size = new Size(16, this.browseMag.TailleHeader - 2);
            this.avTreeSelect1.Location = new Point(this.browseColumnHeader1.Width - this.avTreeSelect1.Width - 4, 0);
            this.avTreeSelect1.BringToFront();
        }
        public System.Collections.ArrayList GetArrayListMags()
        {
            // Same build-and-wait step as the other readers; callers must be on the UI thread.
            if (!_LecteurUneFois) browseMag.GeneListe();
            while (!_LecteurUneFois)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            System.Collections.ArrayList ret = new System.Collections.ArrayList();
            // A lone store is returned whether or not it is checked, matching the after-build
            // handler, which checks it and disables the control.
            if (browseMag.Items.Count == 1)
            {
                ret.Add(browseMag.GetChampDeReference(0).ToString());
                return ret;
            }
            for (int i = 0; i < browseMag.Items.Count; i++)
            {
                if (browseMag.Items[i].data[0].Check == CheckState.Checked)
                    ret.Add(browseMag.GetChampDeReference(i).ToString());
            }
            return ret;
        }
        public List<String> GetListMags()
        {
            if (!_LecteurUneFois) browseMag.GeneListe();
            while (!_LecteurUneFois)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            List<String> ret = new List<string>();
            if (browseMag.Items.Count == 1)
            {
                ret.Add(browseMag.GetChampDeReference(0).ToString());
                return ret;
            }
            for (int i = 0; i < browseMag.Items.Count; i++)
            {
                if (browseMag.Items[i].data[0].Check == CheckState.Checked)
                    ret.Add(browseMag.GetChampDeReference(i).ToString());
            }
            return ret;
        }
        /// <summary>
        /// Maps each checked store reference to its column 2 value. There is no single-store
        /// shortcut here. Dictionary.Add throws if the same reference appears twice.
        /// </summary>
        public Dictionary<String, String> GetListMagMonnnaies()
        {
            if (!_LecteurUneFois) browseMag.GeneListe();
            while (!_LecteurUneFois)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            Dictionary<String, String> ret = new Dictionary<string, string>();
            for (int i = 0; i < browseMag.Items.Count; i++)
            {
                if (browseMag.Items[i].data[0].Check == CheckState.Checked)
                {
                    ret.Add(browseMag.GetChampDeReference(i).ToString(), Convert.ToString(browseMag.GetCustomData(i, 2))); 
                }
            }
            return ret;
        }
        /// <summary>
        /// Store codes come from custom data column 1 and are converted to Int32. A lone store is
        /// returned even if unchecked.
        /// </summary>
        public List<Int32> GetListCodeMags()
        {

            if (!_LecteurUneFois) browseMag.GeneListe();
            while (!_LecteurUneFois)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            List<Int32> ret = new List<Int32>();
            if (browseMag.Items.Count == 1)
            {
                ret.Add(Convert.ToInt32(browseMag.GetCustomData(0,1)));
                return ret;
            }
            for (int i = 0; i < browseMag.Items.Count; i++)
            {
                if (browseMag.Items[i].data[0].Check == CheckState.Checked)
                    ret.Add(Convert.ToInt32(browseMag.GetCustomData(i, 1)));
            }
            return ret;
        }
        public void Clear()
        {
            if (!_LecteurUneFois) browseMag.GeneListe();
            while (!_LecteurUneFois)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            // With a single store, clearing would leave nothing chosen, so the store is checked
            // instead.
            if (browseMag.Items.Count == 1)
            {
                SelectTousMagasin();
                return;
            }
            // Suppresses the per-item change event while unchecking, so listeners get one
            // EvChangeSelection at the end.
            _PasAutoClic++;
            try
            {
                foreach (BListViewItem bi in browseMag.Items)
                    if (bi.data[0].Check == CheckState.Checked)
                        bi.data[0].Check = CheckState.Unchecked;
            }
            finally
            {
                _PasAutoClic--;
            }
            if (_PasAutoClic == 0) if (EvChangeSelection != null) EvChangeSelection(this, EventArgs.Empty);
            this.Invalidate();
        }
        /// <summary>
        /// Checks every row under _PasAutoClic, then raises EvChangeSelection once and repaints.
        /// </summary>
        public void SelectTousMagasin()
        {
            if (!_LecteurUneFois) browseMag.GeneListe();
            while (!_LecteurUneFois)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            _PasAutoClic++;
            try
            {
                foreach (BListViewItem bi in browseMag.Items)
                    bi.data[0].Check = CheckState.Checked;
            }
            finally
            {
                _PasAutoClic--;
            }
            if (_PasAutoClic == 0) if (EvChangeSelection != null) EvChangeSelection(this, EventArgs.Empty);
            this.Invalidate();
        }

        public void LoadListMags(List<String> mags)
        {
            if (!_LecteurUneFois) browseMag.GeneListe();
            while (!_LecteurUneFois)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            // A lone store is always checked, whatever mags holds.
            if (browseMag.Items.Count == 1)
            {
                browseMag.Items[0].data[0].Check = CheckState.Checked;
                return;
            }
            for (int i = 0; i < browseMag.Items.Count; i++)
            {

                // The match uses the reference as a string, as GetListMags gives it.
                if (mags.IndexOf(Convert.ToString(browseMag.GetChampDeReference(i))) < 0)
                    browseMag.Items[i].data[0].Check = CheckState.Unchecked;
                else
                    browseMag.Items[i].data[0].Check = CheckState.Checked;
            }
        }

        /// <summary>
        /// Sets each row's check from whether its column 1 code is in mags, so rows not listed are
        /// unchecked. The after-build handler uses this to restore the selection saved in
        /// _TempList.
        /// </summary>
        public void LoadListCodeMags(List<Int32> mags)
        {
            if (!_LecteurUneFois) browseMag.GeneListe();
            while (!_LecteurUneFois)
            {
                Thread.Sleep(10);
                Application.DoEvents();
            }
            if (browseMag.Items.Count == 1)
            {
                browseMag.Items[0].data[0].Check = CheckState.Checked;
                return;
            }
            for (int i = 0; i < browseMag.Items.Count; i++)
            {
                if (mags.IndexOf(Convert.ToInt32(browseMag.GetCustomData(i, 1))) < 0)
                    browseMag.Items[i].data[0].Check = CheckState.Unchecked;
                else
                    browseMag.Items[i].data[0].Check = CheckState.Checked;
            }
        }

        /// <summary>
        /// Runs after each list build. With at most one row and no active filter, everything is
        /// checked and the control is disabled, since there is nothing to choose. Otherwise the
        /// saved selection is restored and the control is enabled again.
        /// </summary>
        private void browseMag_ApresConstructionListe(object sender, Listes.EventBrowseArgs e)
        {
            _LecteurUneFois = true;
            // The filter check keeps the control enabled when a filter has narrowed the list to
            // one row, so the user can still change the filter.
            if (browseMag.Items.Count <= 1 && !browseMag.CurrentFilter.FilterActive)
            {
                browseMag.CheckBoxAll(this.browseColumnHeader1);
                Enabled = false;
            }
            else
            {
                LoadListCodeMags(_TempList);
                if (!Enabled)
                    Enabled = true;
            }
            // Any open validation message refers to the old list, so it is closed.
            if (_VCtrlHotSpot != null)
            {
                _VCtrlHotSpot.Close();
                _VCtrlHotSpot = null;
            }
            _CalculMax();
            if (this.BrowseGenerated != null) BrowseGenerated(browseMag, EventArgs.Empty);
        }

        private void AvMultiMag_Load(object sender, EventArgs e)
        {
            // The first build starts at load, so readers called later usually find _LecteurUneFois
            // already set.
            if (!Parametre.Params.DesignMode) browseMag.GeneListe();
        }
        public void GeneListe()
        {
            browseMag.GeneListe();
        }

        /// <summary>
        /// After a user check change, the header selector is refreshed and any validation message
        /// is closed. Forced stores among the changed items are checked again, and the header count
        /// is recomputed before listeners are told.
        /// </summary>
        private void browseMag_EvCheckBoxChange(object sender, Listes.EventArgsCheckBox e)
        {
            this.avTreeSelect1.UpdateSelection();
            if (_VCtrlHotSpot != null)
            {
                _VCtrlHotSpot.Close();
                _VCtrlHotSpot = null;
            }
            foreach (BListViewItem bi in e.Items)
            {
                string vRef = browseMag.GetChampDeReference(bi).ToString();
                if (_DicForce.ContainsKey(vRef))
                    bi.data[0].Check = CheckState.Checked;
            }
            _CalculMax();
            if (_PasAutoClic == 0) if (EvChangeSelection != null) EvChangeSelection(this, EventArgs.Empty);
        }

        /// <summary>
        /// Counts checked rows for the first column's title. Zero shows the plain translated title;
        /// for example, three checked rows show the count format with 3.
        /// </summary>
        private void _CalculMax()
        {
             Int32 i = 0;
            foreach (BListViewItem bi in browseMag.Items)
            {
                if (bi.data[0].Check == CheckState.Checked) i++;
            }
            if (i > 0)
                browseColumnHeader1.Text = LoadResources.LoadPack.StringFormat("Magasins ({0})", i);
            else
                browseColumnHeader1.Text = LoadResources.LoadPack.Translate("Magasins");
        }
        /// <summary>
        /// Returns true when the selection is invalid, checking in order: no store chosen, mixed
        /// currencies (if Monnaies), then mixed companies (if Societe). With AfficherErreur, the
        /// first failure opens a VCtrlHotSpot with its message number and stops there.
        /// </summary>
        public bool ControlSaisie(bool Monnaies, bool Societe, bool AfficherErreur, string No_Monnaies, params string[] No_Magasins)
        {
            if (_VCtrlHotSpot != null)
            {
                _VCtrlHotSpot.Close();
                _VCtrlHotSpot = null;
            }
            // GetListMags counts a lone store as chosen, so that case never fails here.
            if (GetListMags().Count == 0)
            {
                if (AfficherErreur) _VCtrlHotSpot = new VCtrlHotSpot(this, 150994985);
                return true;
            }
            if (Monnaies)
            {
              if( _GetMonnaies(No_Monnaies, No_Magasins))
              {
                  if (AfficherErreur) _VCtrlHotSpot = new VCtrlHotSpot(this, 150995010);
                  return true;
              }
            }
            if (Societe)
            {
                if (this.MultiSociete(No_Magasins))
                {
                    if (AfficherErreur) _VCtrlHotSpot = new VCtrlHotSpot(this, 150995013);
                    return true;
                }
            }
            return false;
        }
        public bool ControlSaisie(bool Monnaies)
        {
            // Goes through the three-argument overload, which passes Societe as false, so this
            // overload never checks companies.
            return this.ControlSaisie(Monnaies, true, "");
        }
        public bool ControlSaisie(bool Monnaies,string No_Monnaies)
        {
            return this.ControlSaisie(Monnaies, true, No_Monnaies);
        }
        public bool ControlSaisie(bool Monnaies,bool AfficherErreur , string No_Monnaies)
        {
            return this.ControlSaisie(Monnaies, false, AfficherErreur, No_Monnaies);
        }

        /// <summary>
        /// Replaces the forced set; earlier entries are dropped and duplicates are ignored.
        /// </summary>
        public void ForceMagasin(List<string> ListMagasin)
        {
            _DicForce.Clear();
            foreach (string L in ListMagasin)
            {
                if (!_DicForce.ContainsKey(L)) _DicForce.Add(L, true);
            }
        }

        /// <summary>
        /// At most one message is held. It is closed before validating, on each rebuild and on each
        /// check change.
        /// </summary>
        private ObnoTor.VCtrlHotSpot _VCtrlHotSpot = null;

        /// <summary>
        /// Sends focus to the inner list, which receives the keyboard input.
        /// </summary>
        public void Focus()
        {
            this.browseMag.Focus();
        }
        public void Select()
        {
            this.browseMag.Select();
        }

        private void AvMultiMag_Enter(object sender, EventArgs e)
        {
            this.browseMag.Focus();
        }

        /// <summary>
        /// Codes checked just before the last rebuild, consumed by
        /// browseMag_ApresConstructionListe.
        /// </summary>
        List<Int32> _TempList = new List<int>();

        
        /// <summary>
        /// Takes a snapshot of the checked store codes before the list is regenerated. A lone store
        /// is saved even if unchecked, so it comes back checked.
        /// </summary>
        private void browseMag_EventAvantGesliste(object sender, EventArgs e)
        {
            List<Int32> ret = new List<Int32>();
            if (browseMag.Items.Count == 1)
            {
                ret.Add(Convert.ToInt32(browseMag.GetCustomData(0, 1)));
                _TempList = ret;
                return;
            }
            for (int i = 0; i < browseMag.Items.Count; i++)
            {
                if (browseMag.Items[i].data[0].Check == CheckState.Checked)
                    ret.Add(Convert.ToInt32(browseMag.GetCustomData(i, 1)));
            }
            _TempList = ret;
        }
    }
}
