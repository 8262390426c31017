/*
 * A dialog for editing one rounding bound (BorneArrondi): a lower limit, a rounding type and two
 * rounding steps, each with an optional "end with" value. Lecture copies the bound's values into
 * the controls and PositionEnable sets which controls are enabled. vOk_Click writes the values
 * back into the same object, adds it to _Arrondi.BorneArrondis when in creation mode, then sorts
 * that list. The browse interfaces let a host load a record through LoadData, then ask whether it
 * was validated and whether to reopen. _Arrondi must be assigned before OK or DeleteRecord, since
 * both dereference it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ObnoTor;
using Parametre;
using MelnoBex.Templates;
using TemplateObjet.API;
using logger;
using Listes;
using MelnoBex;
using LoadResources;
using RepGestionBase;
using TemplateObjet.ParamsControl.TypeParametre;


namespace Parametrage.Controls
{
    public partial class FromBornArrondi : VForm, IBrowseRecordFormTemplate, IBrowseRecordFormTemplateContainer
    {
        /// <summary>
        /// Set by LoadData: true unless it received a BorneArrondi. It decides whether OK adds the
        /// bound to the list and which label InitGetBack gives the keep-open box. Using only a
        /// constructor leaves it false.
        /// </summary>
        bool _EnCreation = false;
        /// <summary>
        /// Owner of the bound list: new bounds are added to it, it is sorted on OK, and
        /// DeleteRecord removes entries from it.
        /// </summary>
        internal Arrondi _Arrondi = null;
        BorneArrondi _BorneArrondi  = null;
        #region Accesseurs

        public BorneArrondi BorneArrondi
        {
            get { return _BorneArrondi; }
            // Assigning reloads every control at once; assigning null makes Lecture throw.
            set
            {
                _BorneArrondi = value;
                Lecture();
            }
        }

        #endregion

        #region Constructeur
        public FromBornArrondi()
        {
            InitializeComponent();
            // A fresh bound gets two ArrondireA entries because Lecture and vOk_Click index [0]
            // and [1], and Lecture throws when there are fewer than two.
            _BorneArrondi = new BorneArrondi();
            _BorneArrondi.ArrondireAs.Add(new ArrondireA());
            _BorneArrondi.ArrondireAs.Add(new ArrondireA());
            Lecture();
        }

        public FromBornArrondi(BorneArrondi BorneArrondi)
        {
            InitializeComponent();
            _BorneArrondi = BorneArrondi;
            Lecture();
        }
        #endregion

        #region Functions

        private void Lecture()
        {
            vNBorne.DecimalPlaces = CurrentUser.Params.Comportement.TailleDecimal;
            vNRound1.DecimalPlaces = CurrentUser.Params.Comportement.TailleDecimal;
            vNRound2.DecimalPlaces = CurrentUser.Params.Comportement.TailleDecimal;
            // Zero increment stops the arrows from adding a fixed step; EventInc and EventDec
            // multiply or divide by ten instead.
            vNRound1.Increment = 0;
            vNRound2.Increment = 0;

            // The smallest step is one unit of the last shown decimal: with TailleDecimal 2, 1 /
            // 10^2 = 0.01, the designer's default value.
            vNRound1.Minimum = 1 / Convert.ToDecimal(Math.Pow(10, CurrentUser.Params.Comportement.TailleDecimal));
            vNRound2.Minimum = 1 / Convert.ToDecimal(Math.Pow(10, CurrentUser.Params.Comportement.TailleDecimal));

            // The "end with" value is capped at 10^TailleDecimal, e.g. 100 when two decimals are
            // shown.
            vNTerminerPar1.Maximum = Convert.ToDecimal(Math.Pow(10, CurrentUser.Params.Comportement.TailleDecimal));
            vNTerminerPar2.Maximum = Convert.ToDecimal(Math.Pow(10, CurrentUser.Params.Comportement.TailleDecimal));
            if (_BorneArrondi != null)
            {
                vNBorne.Value = _BorneArrondi.BorneInferieur;
                // The combo index is treated as the enum's integer value here and cast back in
                // vOk_Click, so the two stay consistent only while the combo lists TypeArrondi in
                // declaration order.
                vCType.SelectedIndex = (int)_BorneArrondi.TArrondi;
                // Checked before indexing [0] and [1] below.
                if (_BorneArrondi.ArrondireAs.Count < 2)
                    throw new UEG_Exception(16777248, "_BorneArrondi.ArrondireAs.Count < 2");
                vCTerminerPar1.Checked = _BorneArrondi.ArrondireAs[0].Terminer;
                vCTerminerPar2.Checked = _BorneArrondi.ArrondireAs[1].Terminer;
                // Setting these values raises vNRound1_ValueChanged, which can snap them to a
                // power of ten.
                vNRound1.Value = _BorneArrondi.ArrondireAs[0].PositionVirgule;
                vNRound2.Value = _BorneArrondi.ArrondireAs[1].PositionVirgule;
                vNTerminerPar1.Value = _BorneArrondi.ArrondireAs[0].FinirPar;
                vNTerminerPar2.Value = _BorneArrondi.ArrondireAs[1].FinirPar;
            }
            else
                throw new UEG_Exception(16777248, "_BorneArrondi = null");
            // Run last so the enabled states match the values just loaded.
            PositionEnable();
        }

        /// <summary>
        /// Enables controls in a cascade. Combo index 0 disables every step control. Any other
        /// index enables the first step and its checkbox. Its "end with" value and the second
        /// checkbox are enabled only when the first checkbox is ticked. The second step's fields
        /// are enabled only when the second checkbox is ticked as well. Checked states are never
        /// changed, only Enabled.
        /// </summary>
        private void PositionEnable()
        {
            if (vCType.SelectedIndex != 0)
            {
                vNRound1.Enabled = true;
                vCTerminerPar1.Enabled = true;
                if (vCTerminerPar1.Checked)
                {
                    vNTerminerPar1.Enabled = true;
                    vCTerminerPar2.Enabled = true;
                    if (vCTerminerPar2.Checked)
                    {
                        vNTerminerPar2.Enabled = true;
                        vNRound2.Enabled = true;
                    }
                    else
                    {
                        vNTerminerPar2.Enabled = false;
                        vNRound2.Enabled = false;
                    }
                }
                else
                {
                    vNTerminerPar1.Enabled = false;
                    vNTerminerPar2.Enabled = false;
                    vNRound2.Enabled = false;
                    vCTerminerPar2.Enabled = false;

                }
            }
            else
            {
                vNTerminerPar1.Enabled = false;
                vNTerminerPar2.Enabled = false;
                vNRound1.Enabled = false;
                vNRound2.Enabled = false;
                vCTerminerPar2.Enabled = false;
                vCTerminerPar1.Enabled = false;
            }
        }
        #endregion

        #region Events Click

        private void vOk_Click(object sender, EventArgs e)
        {
            // Values are written back only when the dialog was not cancelled; Close runs in both
            // cases.
            if (DialogResult != DialogResult.Cancel)
            {
                _BorneArrondi.BorneInferieur = vNBorne.Value;
                _BorneArrondi.TArrondi = (BorneArrondi.TypeArrondi)vCType.SelectedIndex;
                _BorneArrondi.ArrondireAs[0].Terminer = vCTerminerPar1.Checked;
                _BorneArrondi.ArrondireAs[1].Terminer = vCTerminerPar2.Checked;
                _BorneArrondi.ArrondireAs[0].PositionVirgule = vNRound1.Value;
                _BorneArrondi.ArrondireAs[1].PositionVirgule = vNRound2.Value;
                // The (int) cast drops any fraction of the "end with" value.
                _BorneArrondi.ArrondireAs[0].FinirPar = (int)vNTerminerPar1.Value;
                _BorneArrondi.ArrondireAs[1].FinirPar = (int)vNTerminerPar2.Value;
                // Only a new bound is added, so editing never creates a duplicate entry.
                if (_EnCreation)
                    _Arrondi.BorneArrondis.Add(_BorneArrondi);
                // Sorted after edits too, because BorneInferieur may have changed.
                _Arrondi.BorneArrondis.Sort();
            }
            Close();
        }
        #endregion

        #region Events Valeurs de controles
        /// <summary>
        /// Shared by both rounding fields: each down-arrow press divides by ten, e.g. 0.1 becomes
        /// 0.01.
        /// </summary>
        private void vNRound1_EventDec(object sender, EventArgs e)
        {
            VNumericUpDown vN = (VNumericUpDown)sender;
            vN.Value = (vN.Value) / 10;
        }

        /// <summary>
        /// Each up-arrow press multiplies by ten, e.g. 0.01 becomes 0.1.
        /// </summary>
        private void vNRound1_EventInc(object sender, EventArgs e)
        {
            VNumericUpDown vN = (VNumericUpDown)sender;
            vN.Value = (vN.Value) * 10;
        }

        /// <summary>
        /// Event sur le checked et le unchecked du CheckBox
        /// </summary>
        private void vCTerminerPar1_CheckedChanged(object sender, EventArgs e)
        {
            PositionEnable();
        }
        /// <summary>
        /// Event sur le checked et le unchecked du CheckBox
        /// </summary>
        private void vCTerminerPar2_CheckedChanged(object sender, EventArgs e)
        {
            PositionEnable();
        }

        #endregion

        #region Méthode de l'interface IBrowseRecordFormTemplate

        public VForm CreateRecordWindow(Form Parent)
        {
            return this;
        }

        public void DeleteRecord(object[] reference, object[] Quarantaine, EventHandler WhenFinishCall)
        {

            // Every element of reference is cast to BorneArrondi and removed from the owner's
            // list; the callback runs after all removals.
            foreach (BorneArrondi o in reference)
                _Arrondi.BorneArrondis.Remove(o);

            if (WhenFinishCall != null)
                WhenFinishCall.Invoke(this, EventArgs.Empty);
        }

        public object GetActiveReference()
        {
            return BorneArrondi;
        }

        public bool GetIfRecordValidated()
        {
            // Counts as validated only when the dialog closed with OK.
            if (DialogResult == DialogResult.OK)
            {
                return true;
            }
            else return false;
        }

        public bool GetIfWantToBeRecalled()
        {
            // A cancel never reopens the dialog; otherwise the keep-open box decides.
            if (DialogResult == DialogResult.Cancel)
                return false;
            else return vCRester.Checked;
        }

        public VForm GetWindow()
        {
            return this;
        }

        public void LoadData(object Reference, bool Clone = false)
        {
            // Stays in creation mode when Reference is null or not a BorneArrondi; the bound built
            // by the constructor is then the one edited.
            _EnCreation = true;
            if (Reference != null)
            {
                if (Reference is BorneArrondi)
                {
                    BorneArrondi = (BorneArrondi)Reference;
                    _EnCreation = false;
                    // In edit mode the keep-open box starts hidden; InitGetBack shows it again
                    // only if SetAgainFlag or SetCanGetBack has checked it.
                    vCRester.Visible = false;
                }
            }
            // Called after the mode is known, because its label and visibility depend on it.
            InitGetBack();
            ShowOwned();
        }

        public void SetBrowseContext(object Data)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public void SetAgainFlag(bool Value)
        {
            // Sets the same checkbox as SetCanGetBack.
            vCRester.Checked = Value;
        }

        private void vAnnuler_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region Methode IBrowseContainer
        public IBrowseRecordFormTemplate GetContain()
        {
            return this;
        }

        public void SetTitle(string Title)
        {
            Text = Title;
        }

        public void SetCanGetBack(bool Value)
        {
            vCRester.Checked = Value;
        }

        public bool GetCanGetBack()
        {
            return vCRester.Checked;
        }

        #endregion

        /// <summary>
        /// Fonction permettant l'échelon de croissance suivant d'un NumauricUpDown.Value
        /// </summary>
        private void vNRound1_ValueChanged(object sender, EventArgs e)
        {
            VNumericUpDown vN=(VNumericUpDown)sender;
            // Shared by both rounding fields: the value is replaced by 10 raised to the exponent
            // Power10.FindPower10 returns for it, so the step stays a power of ten.
            int Puissance10 = Power10.FindPower10(vN.ValueDouble);
            double Diz=Math.Pow(10, Puissance10);
            // Assigning only when the value differs keeps the change event from firing again once
            // the value already matches.
            if (vN.ValueDouble != Diz)
            {
                vN.ValueDouble = Diz;
            }
        }

        private void vCType_SelectedIndexChanged(object sender, EventArgs e)
        {
            PositionEnable();
        }

        public void InitGetBack()
        {
            // In creation mode the box always shows as "stay in creation". In edit mode it reads
            // "next line" and stays visible only if a caller has already ticked it.
            if (_EnCreation)
            {
                vCRester.Text = LoadPack.Translate("Rester en création");
                vToolTip.SetToolTip(vCRester,
                LoadPack.Translate("Ordonne au programme de revenir sur une page de création vierge après la validation de celle-ci"));
                vCRester.Visible=true;

            }
            else
            {
                vCRester.Text = LoadPack.Translate("Ligne suivante");
                vToolTip.SetToolTip(vCRester
                , LoadPack.Translate("Ordonne au programme de revenir sur une page de modification de la ligne sélectionnée suivante après la validation de celle-ci"));
                if (vCRester.Checked) vCRester.Visible = true;
                else
                {
                    vCRester.Visible = false;
                }

            }
        }



        public string[] No_Magasins { get { return null; } }
    }
}
