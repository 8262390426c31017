/*
 * Edits one report level in a property panel. The constructor copies the level's values into the
 * controls, and each control's change handler calls OnChange. CheckApply later compares every
 * control with the level and returns ReportNeeds flags, writing the values back only when Apply is
 * true. The _Level field is the state that the constructor and CheckApply share; when it is null,
 * only the base class and the four sub-panels are checked.
 */
using System;

using VReport.Constantes;
using VReport.Configuration;
using System.Windows.Forms;

using ReportConfig;
using ManagedReports.Elements;
using ManagedReports.Params;
using System.Drawing;

namespace MReportDesigner.UI.Manager
{
    /// <summary>
    /// ContrÙle qui permet d'Èditer les propriÈtÈs d'un niveau.
    /// </summary>
    public partial class LevelProperties : ElementPropertyGrid
    {
        
        #region Parameters
        /// <summary>
        /// Level being edited. It stays null if the constructor received none, which disables the
        /// data group and makes CheckApply skip every level comparison.
        /// </summary>
        EMEditionLevel _Level = null;
        #endregion

        #region Construction
        /// <summary>
        /// Constructeur de la classe.
        /// </summary>
#pragma warning disable 0108
        public LevelProperties()
            : base()
        {
            InitializeComponent();
        }

        #region Constructeur
        /// <summary>
        /// Constructeur de la classe.
        /// </summary>
        /// <param name="ElementsCollection">Liste des ÈlÈments du contrÙleur.</param>
        /// <param name="Edition">Èdition courante.</param>
        /// <param name="Level">Niveau ‡ paramÈtrer.</param>
        public LevelProperties(EMElementLibrary ElementsCollection, EMEdition Edition, EMEditionLevel Level)
            : base(ElementsCollection)
        {
            InitializeComponent();
            // The style panels' change events are wired here because the designer code wires only
            // the two condition panels.
            styleProperties1.PropertiesChanged += new EventHandler(styleProperties_PropertiesChanged);
            styleProperties2.PropertiesChanged += new EventHandler(styleProperties2_PropertiesChanged);

            _Level = Level;

            if (_Level != null)
            {
                # region Remplissage des contrÙles
                // The style panels receive the level's own style objects, and the condition panels
                // receive the edition together with the matching condition.
                styleProperties1.Style = _Level.NormalStyle;
                styleProperties2.Style = _Level.StyleOnCondition;
                conditionProperties1.PublishDatas(Edition, _Level.StyleCondition);
                conditionProperties2.PublishDatas(Edition, _Level.ShowCondition);

                this.Text = LoadResources.LoadPack.StringFormat("Propriétés du niveau «{0}»", _Level.GetTitle().ToString());

                vNumericUpDown1.ValueInt = _Level.LimitResults;
                // Without a template element the transformation list stays unfiltered; with one,
                // only transformations compatible with the element's type are offered.
                if (_Level.TemplateElement != null)
                    avComboBoxEnum3.Filter(ElementParameter.GetCompatibleTextTransformations(_Level.TemplateElement.Type, false));

                avComboBoxEnum3.SelectedItem = _Level.TTransform;

                if (_Level.TemplateElement != null && _Level.TemplateElement.Type != ElementFieldType.Image)
                {
                    // Image templates, and levels without a template, skip this filter call.
                    avComboBoxEnumLibFormat.Filter(ReportLibFormat.Shortest, ReportLibFormat.Longest);
                }
                avComboBoxEnumLibFormat.SelectedItem = _Level.LibFormat;

                vComboBoxLib.Items.Clear();

                // A label query can be chosen only for a Reference template that has at least one
                // SQLGetRowLibs entry. Otherwise the combo is disabled and CheckApply leaves
                // UID_LibRetriever untouched.
                if (_Level.TemplateElement != null && 
                    _Level.TemplateElement.Type == ElementFieldType.Reference && 
                    _Level.TemplateElement.SQLGetRowLibs != null && 
                    _Level.TemplateElement.SQLGetRowLibs.Length > 0)
                {
                    // The counter i tracks each query's position, so the query whose UID matches
                    // becomes selected. For example, if the second of three queries matches,
                    // SelectedIndex becomes 1. If none matches, nothing is selected.
                    int i = 0;
                    foreach (EMSQLQuery j in _Level.TemplateElement.SQLGetRowLibs)
                    {
                        vComboBoxLib.Items.Add(j);
                        if (j.UID == _Level.UID_LibRetriever) 
                            vComboBoxLib.SelectedIndex = i;
                        i++;
                    }
                    vComboBoxLib.Enabled = true;
                }
                else
                {
                    vComboBoxLib.Enabled = false;
                }
                vCheckBox2.Checked = _Level.BreakPage;
                # endregion

                vGroupBox3.Enabled = true;
                styleProperties1.Enabled = true;
            }
            else 
            { 
                // Only the data group is disabled here. The other panels stay enabled with no
                // level behind them.
                vGroupBox3.Enabled = false;
                styleProperties1.Style = null;
            }
        }
#pragma warning restore 0108
        #endregion
        #endregion

        #region Events


        /// <summary>
        /// This handler, like the others below, only calls OnChange. Values reach the level only
        /// through CheckApply.
        /// </summary>
        private void styleProperties2_PropertiesChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void styleProperties_PropertiesChanged(object sender, EventArgs args) 
        {
            OnChange();
        }

        /// <summary>
        /// VÈrifie si des mises ‡ jour sont ‡ prÈvoir.
        /// </summary>
        /// <param name="Apply">Applique les changements.</param>
        /// <returns>La liste des mises ‡ jour ‡ rÈaliser.</returns>
        public override ReportNeeds CheckApply(bool Apply)
        {
            // Flags are combined with OR, so one change anywhere shows in the result. The
            // sub-panels are checked before the null test, so they are consulted even without a
            // level.
            ReportNeeds Needs = base.CheckApply(Apply);
            Needs |= styleProperties1.CheckApply(Apply);
            Needs |= styleProperties2.CheckApply(Apply);
            Needs |= conditionProperties1.CheckApply(Apply);
            Needs |= conditionProperties2.CheckApply(Apply);

            // Without a level, only the sub-panels (which then edit nothing) are checked.
            if (_Level == null)
                return Needs;

            // Each comparison sets the same flag whether or not Apply is true. With Apply false
            // the method only reports what would change, and with true it also writes the value.
            if (_Level.TTransform != (TextTransformations)avComboBoxEnum3.SelectedItem)
            {
                if (Apply) _Level.TTransform = (TextTransformations)avComboBoxEnum3.SelectedItem;
                Needs |= ReportNeeds.NeedRefresh;
            }

            ReportLibFormat fmt = (ReportLibFormat)avComboBoxEnumLibFormat.SelectedItem;
            if (_Level.LibFormat != fmt)
            {
                if (Apply) _Level.LibFormat = fmt;
                Needs |= ReportNeeds.NeedRefresh;
            }

            // The label query is compared only when the combo is enabled and something is
            // selected, so an unmatched UID left at load time is not overwritten.
            if (vComboBoxLib.Enabled && vComboBoxLib.SelectedItem != null)
            {
                if (_Level.UID_LibRetriever != (vComboBoxLib.SelectedItem as EMSQLQuery).UID)
                {
                    if (Apply) _Level.UID_LibRetriever = (vComboBoxLib.SelectedItem as EMSQLQuery).UID;
                    // Changing the label query raises NeedRecompute, whereas every other field
                    // here raises NeedRefresh.
                    Needs |= ReportNeeds.NeedRecompute;
                }
            }

            if (vNumericUpDown1.ValueInt != _Level.LimitResults)
            {
                if (Apply) _Level.LimitResults = vNumericUpDown1.ValueInt;
                Needs |= ReportNeeds.NeedRefresh;
            }

            if (vCheckBox2.Checked != _Level.BreakPage)
            {
                if (Apply) _Level.BreakPage = vCheckBox2.Checked;
                Needs |= ReportNeeds.NeedRefresh;
            }
            return Needs;
        }

        private void vComboBoxLib_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void vCheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void conditionProperties2_PropertiesChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void conditionProperties1_PropertiesChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void vNumericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void avComboBoxEnum3_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChange();
        }

        private void avComboBoxEnumLibFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            OnChange();
        }
        #endregion
    }
}
