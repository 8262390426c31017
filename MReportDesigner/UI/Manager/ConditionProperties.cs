/*
 * Edits one ElementCondition through three combo boxes (first operand, operator, second operand)
 * and an activation checkbox. PublishDatas loads the condition and a report's columns into the
 * controls, and CheckApply compares the controls with the condition and can write them back. It
 * returns refresh flags for the parent. The percMode field is shared between loading and saving.
 * When the first operand is a percentage-like column, a constant second operand is shown
 * multiplied by 100 and saved divided by 100. Every control event raises PropertiesChanged through
 * OnChange, including the events fired while PublishDatas fills the controls.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using ManagedReports.Params;
using MelnoBex;
using Constantes = VReport.Constantes;
using VReport.Configuration;

namespace MReportDesigner.UI.Manager
{
    /// <summary>
    /// Contrôle de propriétés des conditions
    /// </summary>
    public partial class ConditionProperties : MelnoBex.VUserControl
    {
        /// <summary>
        /// Set only by PublishDatas. While it is null, CheckApply returns None and the group box
        /// stays disabled.
        /// </summary>
        private ElementCondition _Condition = null;
        /// <summary>
        /// True when the first operand's column is a percentage. It decides whether a constant
        /// second operand is scaled by 100 for display.
        /// </summary>
        private bool percMode = false;
        private string _Title = LoadResources.LoadPack.Translate("Condition");

        /// <summary>
        /// Est ce que la condition est active
        /// </summary>
        public bool IsActive
        {
            get { return vCheckBox1.Checked; }
        }

        [Category("Comportement")]
        [Description("Cet évènement est déclenché lorsque les propriétés sont changées")]
        [Browsable(true)]
        public event EventHandler PropertiesChanged;

        /// <summary>
        /// Titre du contrôle
        /// </summary>
        [Browsable(true)]
        [Description("Titre du contrôle")]
        [Category("Design")]
        public string Title
        {
            get { return _Title; }
            set
            {
                _Title = value;
                // Guards against Title being assigned while the group box does not exist yet.
                if (vGroupBox2 != null)
                    vGroupBox2.Text = _Title;
            }
        }

        public ConditionProperties()
        {
            InitializeComponent();
            vGroupBox2.Text = _Title;
        }

        /// <summary>
        /// Positionne l'état et les éléments dans le contrôle de condition
        /// </summary>
        /// <param name="Report">Edition sur laquelle on doit charger la condition</param>
        /// <param name="iCondition">Condition à charger</param>
        public void PublishDatas(EMEdition Report, ElementCondition iCondition)
        {
            // SuspendLayout is paired with ResumeLayout in finally, so layout resumes even if
            // loading a column throws.
            try
            {
                SuspendLayout();
                _Condition = iCondition;
                if (_Condition != null)
                {
                    vGroupBox2.Enabled = true;
                    // Setting Checked can fire CheckedChanged, which enables or disables the
                    // combos and raises PropertiesChanged during loading.
                    vCheckBox1.Checked = _Condition.IsActive;
                    if (Report != null)
                    {
                        // Indexes are reset before the lists are cleared, so a stale selection is
                        // not kept when no column matches the stored operands.
                        vComboBoxOperand1.SelectedIndex = -1;
                        vComboBoxOperand2.SelectedIndex = -1;
                        vComboBoxOperand1.Items.Clear();
                        vComboBoxOperand2.Items.Clear();
                        foreach (EMEditionColumn c in Report.Columns)
                        {
                            // Only columns with a template element are offered. CheckPercMode
                            // relies on this, because it reads TemplateElement without a null
                            // check.
                            if (c.TemplateElement != null)
                            {
                                vComboBoxOperand1.Items.Add(c);
                                vComboBoxOperand2.Items.Add(c);
                                if (_Condition != null)
                                {
                                    if (c.IsColumnSearchedForOperandResolution(_Condition.Operand1))
                                        vComboBoxOperand1.SelectedItem = c;
                                    if (c.IsColumnSearchedForOperandResolution(_Condition.Operand2))
                                        vComboBoxOperand2.SelectedItem = c;
                                }
                            }
                        }
                    }
                    vComboBoxOp.SelectedItem = _Condition.Operator;

                    // With no matching column, the first operand falls back to the first column,
                    // so CheckApply will see a change from the stored Operand1.
                    if (vComboBoxOperand1.SelectedIndex < 0
                        && vComboBoxOperand1.Items.Count > 0)
                        vComboBoxOperand1.SelectedIndex = 0;
                    // Order matters here. CheckPercMode must run before ShowConstantOperand2 so
                    // the constant is scaled with the right mode. ShowConstantOperand2 is still
                    // called directly because CheckPercMode only calls it when the mode flips.
                    CheckPercMode();
                    ShowConstantOperand2();
                    CheckDisabled();
                }
                else
                    vGroupBox2.Enabled = false;
            }
            finally
            {
                ResumeLayout();
            }
        }

        /// <summary>
        /// Writes Operand2 into the combo text only when it is a constant. Values starting with "{"
        /// and empty values are left to the column selection.
        /// </summary>
        private void ShowConstantOperand2()
        {
            // Affichage de la valeur lorsque c'est une constante uniquement
            if (_Condition.Operand2.Length > 0
                && _Condition.Operand2.Substring(0, 1) != "{")
            {
                if (percMode)
                {
                    try
                    {
                        // In percent mode a stored 0.25 is shown as 25.00. Text that is not a
                        // decimal is shown unchanged.
                        vComboBoxOperand2.Text = Convert.ToString(Convert.ToDecimal(_Condition.Operand2) * 100);
                    }
                    catch
                    {
                        vComboBoxOperand2.Text = _Condition.Operand2;
                    }
                }
                else
                    vComboBoxOperand2.Text = _Condition.Operand2;
            }
        }

        /// <summary>
        /// Vérifier les éléments saisie et signifie ce que doit faire le formulaire pour valider les modifications
        /// </summary>
        /// <param name="Apply">Est ce que l'on applique les modifications dans la condition</param>
        /// <returns>Indications de la ou les actions à faire sur le parent du formulaire</returns>
        public ReportConfig.ReportNeeds CheckApply(bool Apply)
        {
            // With Apply false this is a dry run: the flags are computed but the condition is not
            // modified.
            ReportConfig.ReportNeeds needs = ReportConfig.ReportNeeds.None;
            if (_Condition == null)
                return needs;
            // A change of the active state alone only needs NeedRefresh.
            if (vCheckBox1.Checked != _Condition.IsActive)
            {
                needs |= ReportConfig.ReportNeeds.NeedRefresh;
                if (Apply)
                    _Condition.IsActive = vCheckBox1.Checked;
            }

            string op1 = "";
            if (vComboBoxOperand1.SelectedIndex >= 0)
                op1 = (vComboBoxOperand1.SelectedItem as EMEditionColumn).GetUIDForOperand();

            string op2 = "";
            // A selected column wins over typed text. Otherwise the combo text is a constant.
            if (vComboBoxOperand2.SelectedItem is EMEditionColumn)
            {

                op2 = (vComboBoxOperand2.SelectedItem as EMEditionColumn).GetUIDForOperand();
            }
            else
            {
                if (percMode
                    && vComboBoxOperand2.Text != "")
                {
                    try
                    {
                        // Reverses the display scaling, so typed 25 is saved as 0.25. Unparsable
                        // text becomes an empty operand.
                        op2 = Convert.ToString(Convert.ToDecimal(vComboBoxOperand2.Text) / 100);
                    }
                    catch
                    {
                        op2 = "";
                    }
                }
                else
                    op2 = vComboBoxOperand2.Text;
            }

            // Without a selected operator, the enum's zero value is compared and saved.
            Constantes.ConditionOperator op = 0;
            if (vComboBoxOp.SelectedIndex >= 0)
                op = (Constantes.ConditionOperator)vComboBoxOp.SelectedItem;

            // If any part differs, all three parts are written together. The refresh flags are
            // only requested when the condition is checked as active.
            if (op1 != _Condition.Operand1
                || op2 != _Condition.Operand2
                || op != _Condition.Operator)
            {
                if (Apply)
                {
                    _Condition.Operator = op;
                    _Condition.Operand1 = op1;
                    _Condition.Operand2 = op2;
                }
                if (vCheckBox1.Checked)
                {
                    needs |= ReportConfig.ReportNeeds.NeedRefresh;
                    needs |= ReportConfig.ReportNeeds.NeedRefreshConditions;
                }
            }
            return needs;
        }

        /// <summary>
        /// Active ou désactive les éléments de saisie selon l'état de la condition
        /// </summary>
        private void CheckDisabled()
        {
            bool bEnabled = vCheckBox1.Checked;
            vComboBoxOp.Enabled = bEnabled;
            vComboBoxOperand1.Enabled = bEnabled;
            vComboBoxOperand2.Enabled = bEnabled;
        }

        /// <summary>
        /// événement changement signalé
        /// </summary>
        private void OnChange()
        {
            // PropertiesChanged is raised with null event arguments, not EventArgs.Empty.
            if (PropertiesChanged != null)
                PropertiesChanged(this, null);
        }

        private void vComboBoxOperand2_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void vComboBoxOp_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void vComboBoxOperand1_SelectedIndexChanged(object sender, EventArgs e)
        {
            CheckPercMode();
            OnChange();
        }

        private void vCheckBox1_CheckedChanged_1(object sender, EventArgs e)
        {
            CheckDisabled();
            OnChange();
        }

        /// <summary>
        /// Typing a constant does not change the selected index, so validation is the point where
        /// edited text is reported.
        /// </summary>
        private void vComboBoxOperand2_Validated(object sender, EventArgs e)
        {
            OnChange();
        }

        /// <summary>
        /// Est ce que le mode conversion est activé
        /// </summary>
        private void CheckPercMode()
        {
            bool bPerc = false;
            // The mode stays false when no first operand is selected.
            if (vComboBoxOperand1.SelectedItem != null)
            {
                EMEditionColumn c = (EMEditionColumn)vComboBoxOperand1.SelectedItem;

                if (c.Presentation == Constantes.ReportRelativeOp.RelativeFromColumn
                    || c.Presentation == Constantes.ReportRelativeOp.RelativeFromLevel
                    || c.Presentation == Constantes.ReportRelativeOp.PercentageCumulFromTotal
                    || c.Presentation == Constantes.ReportRelativeOp.RelativeFromTotal
                    || c.Presentation == Constantes.ReportRelativeOp.PercentageCumulFromLevel
                    || c.TemplateElement.Type == Constantes.ElementFieldType.Percentage)
                    bPerc = true;
            }
            // Redisplays the constant only when the mode flips, so the current text is not
            // rescaled twice.
            if (bPerc != percMode)
            {
                percMode = bPerc;
                ShowConstantOperand2();
            }
        }
    }
}
