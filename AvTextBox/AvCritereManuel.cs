/*
 * A WinForms user control lets the user pick one criterion from a list of S or T criterion models,
 * or tick a checkbox that stands for all of them. Criteria enter through ListCriteres or
 * AddCritere and are copied into LocalCritere records. They are kept in _Criteres, where each
 * Index equals the item's position in the combo, and shown as text built by NiveauxToString. The
 * combo, the previous/next buttons, the Home/End/PageUp/PageDown keys and the public helpers all
 * end in _DisplayCritere. That method keeps the combo, _IndexSelected and _CritereSelected in step
 * and raises DataChanged when the selected criterion changes. _ConstructingComboBox stops the
 * combo's own SelectedIndexChanged from feeding back into that routine while the control sets the
 * selection itself.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using MelnoBex;
using GestionBase.ClassWrite;

using LoadResources;
using Parametre;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;

namespace AvTextBox
{
    /// <summary>
    /// Contrôle utilisé pour sélectionner un ou plusieurs critères, à partir d'une liste.
    /// </summary>
    public class AvCritereManuel :
        MelnoBex.VUserControl
    {
        #region Membres

        private VButton vSuivant;
        private VButton vPrecedent;
        private VCheckBox vCheckBoxAllCriteres;
        private VComboBox vComboBox1;

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Set by ProcessCmdKey when the last command key was one of Home, End, PageUp or PageDown,
        /// and reset to false at every key it processes.
        /// </summary>
        private bool _ControlKeys = false;

        /// <summary>
        /// While true, vComboBox1_SelectedIndexChanged ignores the combo's events, so changes the
        /// control makes to the combo do not overwrite _IndexSelected or re-enter _DisplayCritere.
        /// </summary>
        private bool _ConstructingComboBox = false;
        /// <summary>
        /// Text shown in the combo and on the checkbox when no single criterion is selected;
        /// Intitule replaces it.
        /// </summary>
        private string _DefaultValue = LoadPack.Translate("Tous les critères");
        /// <summary>
        /// Position of the selected criterion in _Criteres and in the combo; -1 after Clear means
        /// none.
        /// </summary>
        private int _IndexSelected = 0;

        /// <summary>
        /// Last criterion shown. _DisplayCritere compares it by reference to decide whether
        /// DataChanged must be raised.
        /// </summary>
        private LocalCritere _CritereSelected = null;
        /// <summary>
        /// Each entry's Index matches the position of its text in vComboBox1.Items; adding,
        /// removing and SetOrder keep the two lists aligned.
        /// </summary>
        private List<Critere> _Criteres = new List<Critere>();

        private bool _bHideCheckBox = false;
        /// <summary>
        /// Maps each of the four levels to a display slot; when empty, the levels are shown in
        /// natural order.
        /// </summary>
        private List<int> _OrderToDisplay = new List<int>();

        #endregion

        #region Proprietes

        /// <summary>
        /// Retourne si des touches de l'onglet sont utilisées
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public bool ControlKeys
        {
            get { return _ControlKeys; }
        }

        /// <summary>
        /// Bouton 'Suivant' de la combo permettant de choisir les critères
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public VButton Suivant
        {
            get { return vSuivant; }
        }

        /// <summary>
        /// Bouton 'Précendent' de la combo permettant de choisir les critères
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public VButton Precedent
        {
            get { return vPrecedent; }
        }

        /// <summary>
        /// Retourne le critère de structure sélectionné
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public SCritMod SCritModSelected
        {
            // Looked up by the current index. Criteria loaded as T have no SCritMod, so this is
            // null for them, as it is with no criterion at the index (empty list, index -1).
            get { return GetCritere(_IndexSelected)?.SCritMod; }
        }

        /// <summary>
        /// Retourne le critère de transaction sélectionné
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        [System.ComponentModel.DesignerSerializationVisibility(
            System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public TCritMod TCritModSelected
        {
            // Criteria loaded as S have no TCritMod, so this is null for them, and with no
            // criterion at the index.
            get { return GetCritere(_IndexSelected)?.TCritMod; }
        }

        #region Properties DataGridView

        /// <summary>
        /// Retourne ou définit si tous les critères sont sélectionnés
        /// </summary>
        [System.ComponentModel.Category("Base"), System.ComponentModel.Browsable(true),
        System.ComponentModel.Description("Retourne ou définit si tous les critères sont sélectionnés")]
        public bool Checked
        {
            // Ticked means all criteria are selected, and the combo and buttons are then disabled.
            get { return vCheckBoxAllCriteres.Checked; }
            set
            {
                vCheckBoxAllCriteres.Checked = value;
                // The handler is run directly so that setting this property refreshes the enable
                // state and the shown criterion by itself.
                vCheckBoxAllCriteres_CheckedChanged(vCheckBoxAllCriteres, EventArgs.Empty);
            }
        }

        [System.ComponentModel.Category("Base"), System.ComponentModel.Browsable(true),
        System.ComponentModel.Description("Retourne ou définit l'intitulé du checkbox")]
        public string Intitule
        {
            get { return vCheckBoxAllCriteres.Text; }
            set
            {
                // Only an empty string restores the translated default label.
                if (value == "")
                    _DefaultValue = LoadPack.Translate("Tous les critères");
                else
                    _DefaultValue = value;
                vCheckBoxAllCriteres.Text = _DefaultValue;

                // The combo shows this text only while all criteria are selected and the checkbox
                // is visible.
                if (vCheckBoxAllCriteres.Checked && !_bHideCheckBox)
                    vComboBox1.Text = _DefaultValue;
            }
        }

        [System.ComponentModel.Category("Base"), System.ComponentModel.Browsable(true),
        System.ComponentModel.Description("Retourne ou définit la longueur de l'intitulé du checkbox (en px)")]
        public int LongueurIntitule
        {
            get { return vCheckBoxAllCriteres.Width; }
            set
            {
                vCheckBoxAllCriteres.Width = value;
                // Moves the combo and the buttons to fit the new checkbox width.
                ResizeFromCheckBox(value);
            }
        }

        [System.ComponentModel.Browsable(true),
        System.ComponentModel.Description("Retourne ou définit si le checkbox doit être caché"),
        System.ComponentModel.Category("Base")]
        public bool HideCheckBox
        {
            get
            {
                return _bHideCheckBox;
            }
            set
            {
                // Hiding the checkbox frees its space for the combo and keeps navigation enabled
                // whatever its checked state.
                _bHideCheckBox = value;
                if (_bHideCheckBox)
                    vCheckBoxAllCriteres.Hide();
                else
                    vCheckBoxAllCriteres.Show();
                ResizeFromCheckBox(vCheckBoxAllCriteres.Width);
                UpdateUI();
            }
        }

        public String Libelle
        {
            // Text currently shown in the combo, which is _DefaultValue when no criterion is
            // displayed.
            get { return vComboBox1.Text; }
        }

        #endregion

        #endregion

        #region Evenements

        #region Rensaren InitData

        /// <summary>
        /// Raised after a move to the previous criterion, whether by click, PageDown or
        /// OnPrecedent.
        /// </summary>
        [System.ComponentModel.Browsable(true),
        System.ComponentModel.Description("Evénement se produisant après le clic sur le bouton précédent")]
        [System.ComponentModel.Category("AvCritereManuel")]
        public event EventHandler EvClickPrecedant;

        /// <summary>
        /// Raised after a move to the next criterion, whether by click, PageUp or OnSuivant.
        /// </summary>
        [System.ComponentModel.Browsable(true),
        System.ComponentModel.Description("Evénement se produisant après le clic sur le bouton suivant")]
        [System.ComponentModel.Category("AvCritereManuel")]
        public event EventHandler EvClickSuivant;

        /// <summary>
        /// Raised by _DisplayCritere only when the displayed criterion actually changes.
        /// </summary>
        [System.ComponentModel.Browsable(true),
        System.ComponentModel.Description("Evénement produit lors du changement de la sélection"),
        System.ComponentModel.Category("Rensaren Event")]
        public event EventHandler DataChanged;

        #endregion

        #endregion

        #region Constructeurs

        /// <summary>
        /// Constructeur par défaut
        /// </summary>
        public AvCritereManuel()
        {
            InitializeComponent();
        }

        #endregion

        #region Méthodes privées

        /// <summary>
        /// Lays out the child controls from right to left. With the checkbox hidden and width 273
        /// and 21-px buttons, Suivant sits at 252, Precedent at 231, and the combo starts at 0 with
        /// width 229. With the checkbox shown and larg 124, the minimum width is 10+124+21+21+2 =
        /// 178, and the combo sits at x 124 with width 273-178+10 = 105.
        /// </summary>
        private void ResizeFromCheckBox(int larg)
        {
            if (_bHideCheckBox)
            {
                int wthCur = this.Width;
                wthCur -= vSuivant.Width;
                vSuivant.Location = new System.Drawing.Point(wthCur, vSuivant.Location.Y);
                wthCur -= vPrecedent.Width;
                vPrecedent.Location = new System.Drawing.Point(wthCur, vSuivant.Location.Y);
                wthCur -= 2;
                vComboBox1.Location = new System.Drawing.Point(0, vComboBox1.Location.Y);
                vComboBox1.Width = wthCur;

            }
            else
            {
                int wthMin = /* CheckBox */ 10 + larg + vPrecedent.Width + vSuivant.Width + 2;
                int newWthCmb = this.Width - wthMin;
                // Keeps the control wide enough for the checkbox, both buttons and a small combo.
                this.MinimumSize = new System.Drawing.Size(wthMin, this.MinimumSize.Height);

                vCheckBoxAllCriteres.Width = larg;

                int wthCur = this.Width;
                wthCur -= vSuivant.Width;
                vSuivant.Location = new System.Drawing.Point(wthCur, vSuivant.Location.Y);
                wthCur -= vPrecedent.Width;
                vPrecedent.Location = new System.Drawing.Point(wthCur, vSuivant.Location.Y);
                wthCur -= 2;
                vComboBox1.Location = new System.Drawing.Point(larg, vComboBox1.Location.Y);
                vComboBox1.Width = newWthCmb + 10;
            }
        }

        private void UpdateUI()
        {
            try
            {
                this.SuspendLayout();
                // Navigation is enabled only when the "all criteria" checkbox cannot apply,
                // because it is hidden or unticked.
                bool bEnabled = (_bHideCheckBox || !vCheckBoxAllCriteres.Checked);
                vComboBox1.Enabled = bEnabled;
                vPrecedent.Enabled = bEnabled;
                vSuivant.Enabled = bEnabled;
            }
            finally
            {
                this.ResumeLayout();
            }
        }

        /// <summary>
        /// Réinitialise les propriétés du composant pour pouvoir recouvrer les critères de la base de données
        /// </summary>
        void ReloadDatas()
        {
            // Leaves _IndexSelected and _CritereSelected untouched; the callers then refill both
            // lists.
            vComboBox1.Items.Clear();
            _Criteres.Clear();
        }

        /// <summary>
        /// Recopie d'un critère S vers une structure interne
        /// </summary>
        /// <param name="critmod"></param>
        /// <returns></returns>
        private LocalCritere ConvertCritere(SCritMod critmod)
        {
            // Copies the internal number, the label and the four level labels that NiveauxToString
            // and SetCritere use.
            LocalCritere crit = new LocalCritere
            {
                NoCritere = critmod.No_Interne,
                Libelle = critmod.Libelle,
                LibNiveau1 = critmod.Niveau1.Libelle,
                LibNiveau2 = critmod.Niveau2.Libelle,
                LibNiveau3 = critmod.Niveau3.Libelle,
                LibNiveau4 = critmod.Niveau4.Libelle
            };
            return crit;
        }

        /// <summary>
        /// Recopie d'un critère T vers une structure interne
        /// </summary>
        /// <param name="critmod"></param>
        /// <returns></returns>
        private LocalCritere ConvertCritere(TCritMod critmod)
        {
            LocalCritere crit = new LocalCritere
            {
                NoCritere = critmod.No_Interne,
                Libelle = critmod.Libelle,
                LibNiveau1 = critmod.Niveau1.Libelle,
                LibNiveau2 = critmod.Niveau2.Libelle,
                LibNiveau3 = critmod.Niveau3.Libelle,
                LibNiveau4 = critmod.Niveau4.Libelle
            };
            return crit;
        }

        /// <summary>
        /// Linear search on the stored Index rather than list position; returns null when no
        /// criterion has that index, such as -1 or any index on an empty list.
        /// </summary>
        private Critere GetCritere(int index)
        {
            foreach (Critere crit in _Criteres)
            {
                if (crit.Index == index)
                    return crit;
            }
            return null;
        }

        private Critere GetCritere(SCritMod critmod)
        {
            foreach (Critere crit in _Criteres)
            {
                // A match needs both the same No_Interne and == on the stored model.
                if (crit.SCritMod.No_Interne == critmod.No_Interne &&
                    crit.SCritMod == critmod)
                    return crit;
            }
            return null;
        }

        private Critere GetCritere(TCritMod critmod)
        {
            foreach (Critere crit in _Criteres)
            {
                if (crit.TCritMod.No_Interne == critmod.No_Interne &&
                    crit.TCritMod == critmod)
                    return crit;
            }
            return null;
        }

        #endregion

        #region Public

        #region AddCritere
        /// <summary>
        /// Ajoute une liste de critère de type SCritMod
        /// </summary>
        /// <param name="critmods"></param>
        public void ListCriteres(SCritMods critmods)
        {
            // Replaces the whole content; each item of the collection is cast to SCritMod before
            // it is added.
            ReloadDatas();

            SCritMod r;

            #region Ajout
            // Parcours la collection
            foreach (object o in critmods)
            {
                r = (SCritMod)o;
                AddCritere(r);
            }
            #endregion
        }

        /// <summary>
        /// Ajoute une liste de critère de type TCritMod
        /// </summary>
        /// <param name="critmods"></param>
        public void ListCriteres(TCritMods critmods)
        {
            // Same as the S overload, casting each item to TCritMod.
            ReloadDatas();

            TCritMod r;

            #region Ajout
            // Parcours la collection
            foreach (object o in critmods)
            {
                r = (TCritMod)o;
                AddCritere(r);
            }
            #endregion
        }

        /// <summary>
        /// Ajoute un critère à partir d'un critère S
        /// </summary>
        /// <param name="critmod"></param>
        public void AddCritere(SCritMod critmod)
        {
            var crit = ConvertCritere(critmod);
            vComboBox1.Items.Add(NiveauxToString(crit));
            // Index is the count before adding, so it equals the position the combo text has just
            // taken.
            _Criteres.Add(new Critere(_Criteres.Count, crit, critmod));

            // The first criterion added is selected at once, unless the list is in "all criteria"
            // mode with the checkbox visible.
            if (_Criteres.Count == 1 && (
                !this.Checked || _bHideCheckBox))
                vComboBox1.SelectedIndex = 0;
        }

        /// <summary>
        /// Ajoute un critère à partir d'un critère T
        /// </summary>
        /// <param name="critmod"></param>
        public void AddCritere(TCritMod critmod)
        {
            var crit = ConvertCritere(critmod);
            vComboBox1.Items.Add(NiveauxToString(crit));
            _Criteres.Add(new Critere(_Criteres.Count, crit, critmod));

            if (_Criteres.Count == 1 && (
                !this.Checked || _bHideCheckBox))
                vComboBox1.SelectedIndex = 0;
        }

        #endregion

        /// <summary>
        /// Vide la liste des critères.
        /// </summary>
        public void Clear()
        {
            _Criteres.Clear();
            vComboBox1.Items.Clear();
            // -1 makes _DisplayCritere show the default text; DataChanged is raised if a criterion
            // was shown before.
            _IndexSelected = -1;
            _DisplayCritere(_IndexSelected);
        }

        public void RemoveCritere(SCritMod critmod)
        {
            // Does nothing when no stored criterion matches.
            RemoveCritere(GetCritere(critmod));
        }

        public void RemoveCritere(TCritMod critmod)
        {
            RemoveCritere(GetCritere(critmod));
        }

        /// <summary>
        /// Removes the criterion and shifts the later indexes down by one, so Index stays equal to
        /// the combo position. The combo item is removed at the criterion's index. The selection is
        /// then clamped to the last item. When the list is empty,
        /// the default text is shown.
        /// </summary>
        private void RemoveCritere(Critere critToDel)
        {
            if (critToDel == null)
                return;

            // Example: with four criteria, 3 selected and 1 removed, indexes 2 and 3 become 1 and
            // 2, and _IndexSelected goes from 3 to 2.
            _Criteres.Remove(critToDel);

            foreach (Critere crit in _Criteres)
            {
                if (crit.Index > critToDel.Index)
                    crit.Index--;
            }

            if (_IndexSelected > critToDel.Index)
                _IndexSelected--;
            // Guards the combo's own index change caused by RemoveAt, so it does not overwrite the
            // adjusted _IndexSelected.
            _ConstructingComboBox = true;
            vComboBox1.Items.RemoveAt(critToDel.Index);
            _ConstructingComboBox = false;

            if (_IndexSelected >= vComboBox1.Items.Count)
                _IndexSelected = vComboBox1.Items.Count - 1;
            // The reselection goes through vComboBox1_SelectedIndexChanged, and from there through
            // _DisplayCritere.
            if (_IndexSelected >= 0)
                vComboBox1.SelectedIndex = _IndexSelected;
            else
                vComboBox1.Text = _DefaultValue;
        }

        public void UpdateCritere(SCritMod critmod)
        {
            // Only the display text changes; the criterion keeps its index, and an unknown model
            // is ignored.
            var crit = GetCritere(critmod);
            if (crit != null)
            {
                LocalCritere newCrit = ConvertCritere(critmod);
                crit.LocalCritere = newCrit;
                vComboBox1.Items[crit.Index] = NiveauxToString(newCrit);
            }
        }

        /// <summary>
        /// Same as the S overload, matching on the T model.
        /// </summary>
        public void UpdateCritere(TCritMod critmod)
        {
            var crit = GetCritere(critmod);
            if (crit != null)
            {
                LocalCritere newCrit = ConvertCritere(critmod);
                crit.LocalCritere = newCrit;
                vComboBox1.Items[crit.Index] = NiveauxToString(newCrit);
            }
        }

        #endregion

        #region Evenements

        /// <summary>
        /// Ticking shows the default text and clears the selection; unticking reselects the first
        /// criterion and gives focus to the combo.
        /// </summary>
        private void vCheckBoxAllCriteres_CheckedChanged(object sender, EventArgs e)
        {
            // On active ou non les différentes périphéries pour avoir accès à la liste
            UpdateUI();
            if (vCheckBoxAllCriteres.Checked)
            {
                _DisplayCritere(-1);
            }
            else
            {
                _IndexSelected = 0;
                _DisplayCritere(_IndexSelected);
                vComboBox1.Focus();
                vComboBox1.SelectAll();
            }
        }
        private void vBPrecedent_Click(object sender, EventArgs e)
        {
            // Wraps round: with three criteria, index 0 goes to 2. With an empty list the result
            // is -1, and the default text is shown.
            if (_IndexSelected == 0)
                _IndexSelected = _Criteres.Count - 1;
            else
                _IndexSelected--;

            _DisplayCritere(_IndexSelected);

            // /!\ On produit un évènement à un changement d'index
            if (EvClickPrecedant != null)
                EvClickPrecedant(this, EventArgs.Empty);
        }

        private void vSuivant_Click(object sender, EventArgs e)
        {
            // Wraps round: with three criteria, index 2 goes back to 0.
            if (_IndexSelected == _Criteres.Count - 1)
                _IndexSelected = 0;
            else
                _IndexSelected++;

            _DisplayCritere(_IndexSelected);

            // /!\ On produit un évènement à un changement d'index
            if (EvClickSuivant != null)
                EvClickSuivant(this, EventArgs.Empty);
        }

        private void vComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {

            // The event is ignored while the control itself is changing the combo.
            if (!_ConstructingComboBox)
            {
                _IndexSelected = vComboBox1.SelectedIndex;
                _DisplayCritere(_IndexSelected);
            }
        }

        #endregion

        /// <summary>
        /// Central display routine. An index inside the list shows that criterion; any other index,
        /// such as -1, shows _DefaultValue and clears _CritereSelected. Nothing runs in design
        /// mode.
        /// </summary>
        private void _DisplayCritere(int index)
        {
            if (Params.DesignMode)
                return;

            bool bChange = false;
            try
            {
                _ConstructingComboBox = true;
                if (index > -1 && index < _Criteres.Count)
                {
                    Critere crit = GetCritere(index);
                    // Compared by reference, so showing the same criterion again raises no
                    // DataChanged.
                    if (_CritereSelected != crit.LocalCritere)
                        bChange = true;
                    _CritereSelected = crit.LocalCritere;

                    // Runs under _ConstructingComboBox, so the SelectedIndexChanged this raises
                    // does not call back into this method.
                    vComboBox1.SelectedIndex = index;
                    _IndexSelected = index;
                    vComboBox1.Text = (string)vComboBox1.Items[index];
                }
                else
                {
                    if (_CritereSelected != null)
                        bChange = true;
                    vComboBox1.Text = _DefaultValue;
                    _CritereSelected = null;
                }
            }
            finally
            {
                // The flag is cleared before DataChanged is raised, so handlers that change the
                // combo are processed normally.
                _ConstructingComboBox = false;
            }

            // /!\ On produit un évènement s'il y a eu un changement
            if (DataChanged != null && bChange)
                DataChanged(this, EventArgs.Empty);
        }

        /// <summary>
        /// Matches on NoCritere with string equality and stops at the first hit. An unknown number
        /// changes nothing. Setting Checked to false first shows index 0, so DataChanged can be
        /// raised twice.
        /// </summary>
        public void SetCritere(string NoCritere)
        {
            using (var critEnum = _Criteres.GetEnumerator())
            {
                while (critEnum.MoveNext())
                {
                    var crit = critEnum.Current;
                    if (crit.LocalCritere.NoCritere == NoCritere)
                    {
                        this.Checked = false;
                        this._DisplayCritere(crit.Index);
                        break;
                    }
                }
            }
        }

        /// <summary>
        /// The values are reduced modulo the list size in the caller's own list, which is kept by
        /// reference. An empty list restores natural order. Duplicate slots make a later level
        /// overwrite an earlier one.
        /// </summary>
        public void SetOrder(List<int> ordre)
        {
            // ex: avec ordre nul -> tab { 0, 1, 2, 3 } -> Niv1 | Niv2 | Niv3 | Niv4
            // ex2 avec ordre (4,3,2,1) -> tab { 4, 3, 2 , 1 } -> 0%4=0, 3%4=3, 2%4=2 , 1%4=1 -> Niv1 | Niv4 | Niv3 | Niv2 

            for (int i = 0; i < ordre.Count; i++)
                ordre[i] %= ordre.Count;

            _OrderToDisplay = ordre;
        
            if (vComboBox1.Items.Count > 0)
            {
                // Keeps the current selection across the rebuild, or none if nothing was selected.
                int index = _CritereSelected != null ? _IndexSelected : -1;
                // Clearing and refilling the combo must not change _IndexSelected through the
                // event handler.
                _ConstructingComboBox = true;
                vComboBox1.Items.Clear();
                foreach (Critere crit in _Criteres)
                {
                    vComboBox1.Items.Add( NiveauxToString(crit.LocalCritere) );
                }
                _ConstructingComboBox = false;
                _DisplayCritere(index);
            }
        }


        /// <summary>
        /// Builds the combo text. Levels set to Jamais for the current user are left out, as are
        /// blank labels, and the rest are joined with " | ". For example, labels A, empty, C and D
        /// give "A | C | D". When nothing remains, the translated "Par défaut" is returned.
        /// </summary>
        string NiveauxToString(LocalCritere c)
        {
            // With a custom order, slots _OrderToDisplay[0..3] are used, so an order of fewer than
            // four entries throws. The throw is caught and logged below, keeping the slots already
            // filled.
            string[] tbNiv = new string[_OrderToDisplay.Count > 0 ? _OrderToDisplay.Count : 4];

            try
            {
                if (_OrderToDisplay.Count > 0)
                {
                    if (CurrentUser.Params.Comportement.UNiveau1 != (int)PreParamsComportement.TypeUtilisation.Jamais)
                        tbNiv[_OrderToDisplay[0]] = FormatString.Style(c.LibNiveau1);
                    if (CurrentUser.Params.Comportement.UNiveau2 != (int)PreParamsComportement.TypeUtilisation.Jamais)
                        tbNiv[_OrderToDisplay[1]] = FormatString.Style(c.LibNiveau2);
                    if (CurrentUser.Params.Comportement.UNiveau3 != (int)PreParamsComportement.TypeUtilisation.Jamais)
                        tbNiv[_OrderToDisplay[2]] = FormatString.Style(c.LibNiveau3);
                    if (CurrentUser.Params.Comportement.UNiveau4 != (int)PreParamsComportement.TypeUtilisation.Jamais)
                        tbNiv[_OrderToDisplay[3]] = FormatString.Style(c.LibNiveau4);

                }
                else
                {
                    if (CurrentUser.Params.Comportement.UNiveau1 != (int)PreParamsComportement.TypeUtilisation.Jamais)
                        tbNiv[0] = FormatString.Style(c.LibNiveau1);
                    if (CurrentUser.Params.Comportement.UNiveau2 != (int)PreParamsComportement.TypeUtilisation.Jamais)
                        tbNiv[1] = FormatString.Style(c.LibNiveau2);
                    if (CurrentUser.Params.Comportement.UNiveau3 != (int)PreParamsComportement.TypeUtilisation.Jamais)
                        tbNiv[2] = FormatString.Style(c.LibNiveau3);
                    if (CurrentUser.Params.Comportement.UNiveau4 != (int)PreParamsComportement.TypeUtilisation.Jamais)
                        tbNiv[3] = FormatString.Style(c.LibNiveau4);
                }
            }
            catch (Exception Ex)
            {
                logger.RensarenLogs.logs.AddWarning(new Exception(String.Format("Erreur rencontrée lors du formatage de l'affichage des critères"), Ex));
            }

            string sNiv = "";
            foreach (string s in tbNiv)
                if (s != null && s.Trim() != "")
                    sNiv += s + " | ";

            // Drops the trailing " | " of three characters.
            if (sNiv.Length > 0)
                return sNiv.Remove(sNiv.Length - 3);

            return LoadPack.Translate("Par défaut");
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            _ControlKeys = false;
            // The keys are handled only while navigation is enabled, and returning true consumes
            // them.
            if (_bHideCheckBox || !vCheckBoxAllCriteres.Checked)
            {
                switch (keyData)
                {
                    case Keys.Home:
                        _ControlKeys = true;
                        _DisplayCritere(0);
                        return true;
                    case Keys.End:
                        _ControlKeys = true;
                        // With an empty list this is -1, which shows the default text.
                        _DisplayCritere(_Criteres.Count - 1);
                        return true;
                    // PageUp moves to the next criterion and PageDown to the previous one, through
                    // the buttons, so the matching EvClick event is raised.
                    case Keys.PageUp:
                        _ControlKeys = true;
                        vSuivant.PerformClick();
                        return true;
                    case Keys.PageDown:
                        _ControlKeys = true;
                        vPrecedent.PerformClick();
                        return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        /// <summary>
        /// Unlike the Home key, this ignores the checkbox state; on an empty list it shows the
        /// default text.
        /// </summary>
        public void Home()
        {
            _DisplayCritere(0);
        }

        public void OnPrecedent()
        {
            vPrecedent.PerformClick();
            return;
        }

        public void OnSuivant()
        {
            vSuivant.PerformClick();
            return;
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
        /// Both buttons start disabled because the checkbox starts ticked, which is the state
        /// UpdateUI produces. The positions match ResizeFromCheckBox with a 124-px checkbox on a
        /// 273-px control.
        /// </summary>
        private void InitializeComponent()
        {
            this.vSuivant = new MelnoBex.VButton();
            this.vPrecedent = new MelnoBex.VButton();
            this.vCheckBoxAllCriteres = new MelnoBex.VCheckBox();
            this.vComboBox1 = new MelnoBex.VComboBox();
            this.SuspendLayout();
            // 
            // vSuivant
            // 
            this.vSuivant.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vSuivant.Enabled = false;
            this.vSuivant.IconSize = 32;
            this.vSuivant.ImageFromIconPack = "sqlpc_fast";
            this.vSuivant.Location = new System.Drawing.Point(252, 0);
            this.vSuivant.MultiLineLabel = true;
            this.vSuivant.Name = "vSuivant";
            this.vSuivant.Size = new System.Drawing.Size(21, 21);
            this.vSuivant.TabIndex = 4;
            this.vSuivant.TabStop = false;
            this.vSuivant.Click += new System.EventHandler(this.vSuivant_Click);
            // 
            // vPrecedent
            // 
            this.vPrecedent.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vPrecedent.Enabled = false;
            this.vPrecedent.IconSize = 32;
            this.vPrecedent.ImageFromIconPack = "sqlpc_slow";
            this.vPrecedent.Location = new System.Drawing.Point(231, 0);
            this.vPrecedent.MultiLineLabel = true;
            this.vPrecedent.Name = "vPrecedent";
            this.vPrecedent.Size = new System.Drawing.Size(21, 21);
            this.vPrecedent.TabIndex = 3;
            this.vPrecedent.TabStop = false;
            this.vPrecedent.Click += new System.EventHandler(this.vBPrecedent_Click);
            // 
            // vCheckBoxAllCriteres
            // 
            this.vCheckBoxAllCriteres.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxAllCriteres.Checked = true;
            this.vCheckBoxAllCriteres.CheckState = System.Windows.Forms.CheckState.Checked;
            this.vCheckBoxAllCriteres.ImageFromIconPack = null;
            this.vCheckBoxAllCriteres.Location = new System.Drawing.Point(0, 0);
            this.vCheckBoxAllCriteres.Name = "vCheckBoxAllCriteres";
            this.vCheckBoxAllCriteres.Size = new System.Drawing.Size(124, 21);
            this.vCheckBoxAllCriteres.TabIndex = 0;
            this.vCheckBoxAllCriteres.Text = "Tous les critères";
            this.vCheckBoxAllCriteres.UseVisualStyleBackColor = false;
            this.vCheckBoxAllCriteres.CheckedChanged += new System.EventHandler(this.vCheckBoxAllCriteres_CheckedChanged);
            // 
            // vComboBox1
            // 
            this.vComboBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vComboBox1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vComboBox1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBox1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBox1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBox1.FormattingEnabled = true;
            this.vComboBox1.Location = new System.Drawing.Point(124, 0);
            this.vComboBox1.Name = "vComboBox1";
            this.vComboBox1.Size = new System.Drawing.Size(105, 21);
            this.vComboBox1.TabIndex = 5;
            this.vComboBox1.SelectedIndexChanged += new System.EventHandler(this.vComboBox1_SelectedIndexChanged);
            // 
            // AvCritereManuel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vComboBox1);
            this.Controls.Add(this.vSuivant);
            this.Controls.Add(this.vPrecedent);
            this.Controls.Add(this.vCheckBoxAllCriteres);
            this.Name = "AvCritereManuel";
            this.Size = new System.Drawing.Size(273, 21);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Display copy of a criterion's labels, built by ConvertCritere and replaced by
        /// UpdateCritere.
        /// </summary>
        private class LocalCritere
        {
            public string NoCritere;
            public string Libelle;
            public string LibNiveau1;
            public string LibNiveau2;
            public string LibNiveau3;
            public string LibNiveau4;
        }

        /// <summary>
        /// Entry of _Criteres. Only the model passed to the chosen constructor is set, so one of
        /// SCritMod and TCritMod stays null.
        /// </summary>
        private class Critere
        {
            public int Index = -1;
            public LocalCritere LocalCritere = null;

            public SCritMod SCritMod = null;
            public TCritMod TCritMod = null;

            public Critere(int index, LocalCritere localCrit, SCritMod sCrit)
            {
                Index = index;
                LocalCritere = localCrit;
                SCritMod = sCrit;
            }

            public Critere(int index, LocalCritere localCrit, TCritMod tCrit)
            {
                Index = index;
                LocalCritere = localCrit;
                TCritMod = tCrit;
            }
        }
    }
}
