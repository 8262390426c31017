/*
 * A WinForms panel that edits one report column. The constructor loads the column's values into
 * the controls and narrows several enum lists to what the template element's type allows. It also
 * fills the detail list from the element library. The change handlers, and the two style panels
 * through their events, call OnChange. CheckApply later compares each control with the column,
 * with or without writing back, and ORs NeedRecompute for changes to computed data and NeedRefresh
 * for display-only changes. The photo height is held in a private field, edited through a
 * secondary window, until CheckApply applies it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using MelnoBex;
using VReport.Configuration;
using VReport.Constantes;
using ManagedReports.Constantes;
using ManagedReports.Elements;
using ManagedReports.Params;

using LoadResources;

namespace MReportDesigner.UI.Manager
{
    public class ColumnProperties : ElementPropertyGrid
    {
        #region composants Générés par le Concepteur de Composants

        private MelnoBex.VComboBox vComboBoxLib;
        private MelnoBex.VLabel vLabel1;
        private MelnoBex.VGroupBox vGroupBox3;
        private MelnoBex.VCheckBox vCheckBox3;
        private StyleProperties styleProperties1;
        private StyleProperties styleProperties2;
        private MelnoBex.VGroupBox vGroupBox2;
        private MelnoBex.AvComboBoxEnum avComboBoxEnum1;
        private MelnoBex.VComboBox vComboBox1;
        private MelnoBex.VLabel vLabel3;
        private MelnoBex.VLabel vLabel2;
        private MelnoBex.AvComboBoxEnum avComboBoxEnum2;
        private MelnoBex.VLabel vLabel4;
        private ConditionProperties conditionProperties1;
        private MelnoBex.VLabel vLabel5;
        private MelnoBex.AvComboBoxEnum avComboBoxEnum3;
        private MelnoBex.VGroupBox vGroupBoxComparative;
        private MelnoBex.VCheckBox vCheckBoxEvolPerc;
        private MelnoBex.VCheckBox vCheckBoxEvolQty;
        private MelnoBex.VCheckBox vCheckBoxCompare;
        private MelnoBex.AvComboBoxEnum avComboBoxEnumLibFormat;
        private MelnoBex.VButton vButtonMore;
        private MelnoBex.AvComboBoxEnum avComboBoxEnum4;
        private MelnoBex.VLabel vLabel6;
        #endregion

        /// <summary>
        /// Builds the controls only and wires no style panel events. _Column stays null, so
        /// CheckApply then checks just the sub-panels and returns.
        /// </summary>
        public ColumnProperties()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The column being edited. Null means nothing is edited: the display group and the "+"
        /// button are disabled, and the style panels get no style.
        /// </summary>
        EMEditionColumn _Column = null;
        /// <summary>
        /// Kept so that BaseInitialize can be called again in CheckApply when a new detail element
        /// is chosen.
        /// </summary>
        EMElementsRightsCatalog.EMElementsRights Rights = null;
        /// <summary>
        /// Pending photo height. It is copied from the column, changed only through the "+" window,
        /// and written back to the column only when CheckApply runs with Apply true. It is set to
        /// 30 when there is no column.
        /// </summary>
        private float _photoSize = 0;

        public ColumnProperties(EMElementLibrary ElementsCollection, EMElementsRightsCatalog.EMElementsRights Rights, EMEdition Edition, EMEditionColumn Column)
            :base(ElementsCollection)
        {
            this.InitializeComponent();

            this.Rights = Rights;

            // Style edits go through OnChange, which also decides whether the conditional style
            // panel may be edited.
            styleProperties1.PropertiesChanged += new System.EventHandler(styleProperties_PropertiesChanged);
            styleProperties2.PropertiesChanged += new System.EventHandler(styleProperties_PropertiesChanged);

            this.vComboBox1.Items.Clear();
            // Index 0 is a plain string meaning "no detail", and every later item is an EMElement.
            // CheckApply and the selection loop below rely on that layout.
            vComboBox1.Items.Add(LoadPack.Translate("Sans détails"));
            // Only SQL elements whose preferred usage is Data or All are offered as detail
            // sources.
            foreach (EMElement e in ElementsCollection)
            {
                if (e is EMSQLElement
                    && (e.PreferedUsing == EMElementUsingMode.Data
                        || e.PreferedUsing == EMElementUsingMode.All))
                    this.vComboBox1.Items.Add(e);
            }

            _Column = Column;

            if (_Column != null)
            {
                // The photo height is copied so that cancelling in the "+" window or never
                // applying leaves the column untouched.
                _photoSize = _Column.PhotoHeight;

                // Each enum list is filtered before its value is selected, so only modes
                // compatible with the template element type are offered.
                // A column whose element left the library has no template element: its lists stay unfiltered.
                if (_Column.TemplateElement != null)
                {
                    avComboBoxEnum1.Filter(VReport.Configuration.ElementParameter.GetCompatibleAgregatModes(Column.TemplateElement.Type));
                    avComboBoxEnum3.Filter(VReport.Configuration.ElementParameter.GetCompatibleTextTransformations(Column.TemplateElement.Type, true));
                }

                styleProperties1.Style = _Column.NormalStyle;
                styleProperties2.Style = _Column.StyleOnCondition;
                conditionProperties1.PublishDatas(Edition, _Column.StyleCondition);

                this.avComboBoxEnum1.Enabled = true;
                this.vLabel2.Enabled = true;

                avComboBoxEnum1.SelectedItem = _Column.Agregate;
                this.avComboBoxEnum3.SelectedItem = _Column.TTransform;

                // Starts on "no detail", then searches from index 1 to skip the string entry. If
                // no element matches the stored UID_Element, index 0 stays selected, so CheckApply
                // will report a change and clear ColumnsDetail.
                this.vComboBox1.SelectedIndex = 0;
                if (_Column.ColumnsDetail != null)
                {
                    for (int x = 1; x < this.vComboBox1.Items.Count; x++)
                    {
                        if ((this.vComboBox1.Items[x] as EMElement).UID == _Column.ColumnsDetail.UID_Element)
                        {
                            this.vComboBox1.SelectedIndex = x;
                            break;
                        }
                    }
                }
                avComboBoxEnum4.SelectedItem = _Column.Relevance;

                vCheckBoxCompare.Checked = _Column.CompareWF;
                vCheckBoxEvolPerc.Checked = _Column.EvolutionPercWF;
                vCheckBoxEvolQty.Checked = _Column.EvolutionQteWF;

                // Non-image template elements get the label format list filtered with Longest and
                // Shortest. Images and columns without a template element keep the full list.
                if (_Column.TemplateElement != null
                    && _Column.TemplateElement.Type != ElementFieldType.Image)
                {
                    avComboBoxEnumLibFormat.Filter(ReportLibFormat.Longest, ReportLibFormat.Shortest);
                }
                avComboBoxEnumLibFormat.SelectedItem = _Column.LibFormat;

                this.Text = LoadPack.StringFormat("Propriétés de la colonne «{0}»", _Column.GetTitle().ToString());

                // Label queries are offered only for Reference elements that have at least one
                // SQLGetRowLibs query. index follows each item's position so the query whose UID
                // equals UID_LibRetriever is selected. Without a match nothing is selected, and
                // CheckApply then leaves UID_LibRetriever as it is.
                this.vComboBoxLib.Items.Clear();
                if (_Column.TemplateElement != null
                    && _Column.TemplateElement.Type == ElementFieldType.Reference
                    && _Column.TemplateElement.SQLGetRowLibs != null
                    && _Column.TemplateElement.SQLGetRowLibs.Length > 0)
                {
                    int index = 0;
                    foreach (EMSQLQuery q in _Column.TemplateElement.SQLGetRowLibs)
                    {
                        this.vComboBoxLib.Items.Add(q);
                        if (q.UID == _Column.UID_LibRetriever)
                            vComboBoxLib.SelectedIndex = index;
                        index++;
                    }
                    this.vComboBoxLib.Enabled = true;
                }
                else
                {
                    // A disabled list is ignored by CheckApply, so the column's UID_LibRetriever
                    // is kept.
                    this.vComboBoxLib.Enabled = false;
                }

                vCheckBox3.Checked = _Column.ClearZeros;

                if (_Column.TemplateElement != null)
                    avComboBoxEnum2.Filter(ColumnParameter.GetAvailablePresentations(_Column.GetTemplateElement().Type));
                avComboBoxEnum2.SelectedItem = _Column.Presentation;
                this.vGroupBox3.Enabled = true;

                styleProperties1.Enabled = true;

                // The "+" button, which edits the photo height, is usable only for Image and
                // RefPhoto template elements.
                if (_Column.TemplateElement != null
                    && (_Column.TemplateElement.Type == ElementFieldType.Image
                        || _Column.TemplateElement.Type == ElementFieldType.RefPhoto))
                    vButtonMore.Enabled = true;
                else vButtonMore.Enabled = false;
            }
            else
            {
                // With no column, the display settings cannot be edited and both style panels show
                // no style.
                this.vGroupBox3.Enabled = false;

                styleProperties1.Style = null;
                styleProperties2.Style = null;

                vButtonMore.Enabled = false;

                _photoSize = 30;
            }


        }

        void styleProperties_PropertiesChanged(object sender, System.EventArgs args)
        {
            OnChange();
        }

        /// <summary>
        /// Runs the same comparisons in both modes. With Apply false nothing is written, so a
        /// caller can learn whether edits are pending and what they require. For example, toggling
        /// only "hide null values" and changing the aggregation returns NeedRefresh |
        /// NeedRecompute.
        /// </summary>
        public override ReportConfig.ReportNeeds CheckApply(bool Apply)
        {
            ReportConfig.ReportNeeds Retour = ReportConfig.ReportNeeds.None;

            // The sub-panels are checked first and apply their own edits, even when there is no
            // column.
            Retour |= styleProperties1.CheckApply(Apply);
            Retour |= styleProperties2.CheckApply(Apply);
            Retour |= conditionProperties1.CheckApply(Apply);

            // Without a column, only the sub-panels (which then edit nothing) are checked.
            if (_Column == null)
                return Retour;

            // Photo height only affects rendering, so a changed value asks for a refresh, not a
            // recomputation.
            if (_photoSize != _Column.PhotoHeight)
            {
                Retour |= ReportConfig.ReportNeeds.NeedRefresh;
                if (Apply) _Column.PhotoHeight = _photoSize;
            }

            // Needs both an enabled list and a selection. A Reference column whose stored query
            // was not found therefore keeps its current retriever.
            if (vComboBoxLib.Enabled
                && vComboBoxLib.SelectedItem != null)
            {
                if (_Column.UID_LibRetriever != (vComboBoxLib.SelectedItem as EMSQLQuery).UID)
                {
                    if (Apply) _Column.UID_LibRetriever = (vComboBoxLib.SelectedItem as EMSQLQuery).UID;
                    Retour |= ReportConfig.ReportNeeds.NeedRecompute;
                }
            }

            // Aggregation changes the computed values and needs a recomputation. The text
            // transformation below only changes how the values are shown.
            if (_Column.Agregate != (VReportAgregatMode)avComboBoxEnum1.SelectedItem)
            {
                if (Apply) _Column.Agregate = (VReportAgregatMode)avComboBoxEnum1.SelectedItem;
                Retour |= ReportConfig.ReportNeeds.NeedRecompute;
            }

            if (_Column.TTransform != (TextTransformations)avComboBoxEnum3.SelectedItem)
            {
                if (Apply) _Column.TTransform = (TextTransformations)avComboBoxEnum3.SelectedItem;
                Retour |= ReportConfig.ReportNeeds.NeedRefresh;
            }

            // Data relevance changes what is computed, so it also requires NeedRecompute.
            if (_Column.Relevance != (DataRelevance)avComboBoxEnum4.SelectedItem)
            {
                if (Apply) _Column.Relevance = (DataRelevance)avComboBoxEnum4.SelectedItem;
                Retour |= ReportConfig.ReportNeeds.NeedRecompute;
            }

            ReportLibFormat lf = (ReportLibFormat)avComboBoxEnumLibFormat.SelectedItem;
            if (_Column.LibFormat != lf)
            {
                if (Apply) _Column.LibFormat = lf;
                Retour |= ReportConfig.ReportNeeds.NeedRefresh;
            }

            // Three cases count as a detail change: one is added (index > 0 while the column has
            // none), one is removed (index 0 while the column has one), or another element is
            // chosen (the UIDs differ). For example, a stored detail on UID X with element Y
            // selected falls in the third case.
            if ((_Column.ColumnsDetail == null && (this.vComboBox1.SelectedIndex > 0))
                || (_Column.ColumnsDetail != null && (this.vComboBox1.SelectedIndex == 0))
                || (_Column.ColumnsDetail != null && (this.vComboBox1.SelectedIndex > 0)
                    && _Column.ColumnsDetail.UID_Element != (this.vComboBox1.SelectedItem as EMElement).UID))
            {
                Retour |= ReportConfig.ReportNeeds.NeedRecompute;
                if (Apply)
                {
                    // Index 0 is the "no detail" string, so the detail is removed.
                    if (this.vComboBox1.SelectedIndex == 0)
                    {
                        _Column.ColumnsDetail = null;
                    }
                    else
                    {
                        // A new detail is built from the selected element's UID. BaseInitialize
                        // then runs with the library, the template element and the stored rights,
                        // after ColumnsDetail has been replaced.
                        _Column.ColumnsDetail = new EMEditionDetail((this.vComboBox1.SelectedItem as EMElement).UID);
                        _Column.BaseInitialize(ElementsCollection, _Column.TemplateElement, Rights);
                    }
                }
            }

            // The three comparison options, compare, evolution in percent and evolution in amount,
            // each change computed figures, so each one requires a recomputation.
            if (vCheckBoxCompare.Checked != _Column.CompareWF)
            {
                if (Apply) _Column.CompareWF = vCheckBoxCompare.Checked;
                Retour |= ReportConfig.ReportNeeds.NeedRecompute;
            }

            if (vCheckBoxEvolPerc.Checked != _Column.EvolutionPercWF)
            {
                if (Apply) _Column.EvolutionPercWF = vCheckBoxEvolPerc.Checked;
                Retour |= ReportConfig.ReportNeeds.NeedRecompute;
            }

            if (vCheckBoxEvolQty.Checked != _Column.EvolutionQteWF)
            {
                if (Apply) _Column.EvolutionQteWF = vCheckBoxEvolQty.Checked;
                Retour |= ReportConfig.ReportNeeds.NeedRecompute;
            }

            // Hiding null values only affects display, hence NeedRefresh.
            if (_Column.ClearZeros != vCheckBox3.Checked)
            {
                if (Apply) _Column.ClearZeros = vCheckBox3.Checked;
                Retour |= ReportConfig.ReportNeeds.NeedRefresh;
            }

            // A change of presentation is treated as changing computed data and requires
            // NeedRecompute.
            if ((ReportRelativeOp)avComboBoxEnum2.SelectedItem != _Column.Presentation)
            {
                if (Apply) _Column.Presentation = (ReportRelativeOp)avComboBoxEnum2.SelectedItem;
                Retour |= ReportConfig.ReportNeeds.NeedRecompute;
            }

            return Retour;
        }

        /// <summary>
        /// The conditional style panel can be edited only while the condition panel is active. The
        /// enabled state is updated before the base class's OnChange runs.
        /// </summary>
        protected override void OnChange()
        {
            if (conditionProperties1.IsActive)
            {
                styleProperties2.Enabled = true;
            }
            else styleProperties2.Enabled = false;

            base.OnChange();
        }

        /// <summary>
        /// This handler and the ones below it only forward the control change to OnChange.
        /// </summary>
        private void vComboBoxLib_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnChange();
        }

        private void vCheckBox3_CheckedChanged(object sender, System.EventArgs e)
        {
            OnChange();
        }

        private void vCheckBox1_CheckedChanged_1(object sender, System.EventArgs e)
        {
            OnChange();
        }

        private void vComboBoxOperand1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnChange();
        }

        private void vComboBoxOp_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnChange();
        }

        private void vComboBoxOperand2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnChange();
        }

        private void avComboBoxEnum1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnChange();
        }

        private void vComboBox1_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnChange();
        }

        private void avComboBoxEnum2_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnChange();
        }

        private void conditionProperties1_PropertiesChanged(object sender, System.EventArgs e)
        {
            OnChange();
        }

        private void avComboBoxEnum3_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnChange();
        }

        private void vCheckBox1_CheckedChanged(object sender, System.EventArgs e)
        {
            OnChange();
        }

        private void vCheckBoxEvolQty_CheckedChanged(object sender, System.EventArgs e)
        {
            OnChange();
        }

        private void vCheckBoxEvolPerc_CheckedChanged(object sender, System.EventArgs e)
        {
            OnChange();
        }

        private void vCheckBoxCompare_CheckedChanged(object sender, System.EventArgs e)
        {
            OnChange();
        }

        private void avComboBoxEnumLibFormat_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnChange();
        }

        /// <summary>
        /// Opens SetAdProperties, owned by the containing form and seeded with the pending photo
        /// height. The new size is taken only when ApresParentReactive fires with DialogResult OK,
        /// so any other result leaves _photoSize unchanged. The column itself is updated later by
        /// CheckApply.
        /// </summary>
        private void vButtonMore_Click(object sender, System.EventArgs e)
        {
            SetAdProperties newAdWindows = new SetAdProperties(_photoSize);
            newAdWindows.ApresParentReactive += delegate(object sender2, System.EventArgs e2)
            {
                if (newAdWindows.DialogResult == DialogResult.OK)
                {
                    _photoSize = newAdWindows.PhotoSize;
                    OnChange();
                }
            };
            newAdWindows.ShowOwned(this.FindForm());
        }

        private void avComboBoxEnum4_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            OnChange();
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Container for designer-created components. It is disposed with the panel.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the component container only when called with disposing true, then lets the
        /// base class release the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vComboBoxLib = new MelnoBex.VComboBox();
            this.vLabel1 = new MelnoBex.VLabel();
            this.vGroupBox3 = new MelnoBex.VGroupBox();
            this.vButtonMore = new MelnoBex.VButton();
            this.vLabel5 = new MelnoBex.VLabel();
            this.vLabel4 = new MelnoBex.VLabel();
            this.vCheckBox3 = new MelnoBex.VCheckBox();
            this.vGroupBox2 = new MelnoBex.VGroupBox();
            this.vComboBox1 = new MelnoBex.VComboBox();
            this.vLabel3 = new MelnoBex.VLabel();
            this.vLabel2 = new MelnoBex.VLabel();
            this.styleProperties2 = new MReportDesigner.UI.Manager.StyleProperties();
            this.styleProperties1 = new MReportDesigner.UI.Manager.StyleProperties();
            this.conditionProperties1 = new MReportDesigner.UI.Manager.ConditionProperties();
            this.vGroupBoxComparative = new MelnoBex.VGroupBox();
            this.vCheckBoxEvolPerc = new MelnoBex.VCheckBox();
            this.vCheckBoxEvolQty = new MelnoBex.VCheckBox();
            this.vCheckBoxCompare = new MelnoBex.VCheckBox();
            this.vLabel6 = new MelnoBex.VLabel();
            this.avComboBoxEnum4 = new MelnoBex.AvComboBoxEnum();
            this.avComboBoxEnum1 = new MelnoBex.AvComboBoxEnum();
            this.avComboBoxEnumLibFormat = new MelnoBex.AvComboBoxEnum();
            this.avComboBoxEnum3 = new MelnoBex.AvComboBoxEnum();
            this.avComboBoxEnum2 = new MelnoBex.AvComboBoxEnum();
            this.vGroupBox3.SuspendLayout();
            this.vGroupBox2.SuspendLayout();
            this.vGroupBoxComparative.SuspendLayout();
            this.SuspendLayout();
            // 
            // vComboBoxLib
            // 
            this.vComboBoxLib.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vComboBoxLib.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.vComboBoxLib.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxLib.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.vComboBoxLib.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.vComboBoxLib.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxLib.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxLib.FormattingEnabled = true;
            this.vComboBoxLib.Location = new System.Drawing.Point(9, 32);
            this.vComboBoxLib.Name = "vComboBoxLib";
            this.vComboBoxLib.Size = new System.Drawing.Size(267, 21);
            this.vComboBoxLib.TabIndex = 2;
            this.vComboBoxLib.SelectedIndexChanged += new System.EventHandler(this.vComboBoxLib_SelectedIndexChanged);
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(6, 16);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(116, 13);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "Données d\'affichage :";
            // 
            // vGroupBox3
            // 
            this.vGroupBox3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox3.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox3.Controls.Add(this.vButtonMore);
            this.vGroupBox3.Controls.Add(this.avComboBoxEnumLibFormat);
            this.vGroupBox3.Controls.Add(this.vLabel5);
            this.vGroupBox3.Controls.Add(this.avComboBoxEnum3);
            this.vGroupBox3.Controls.Add(this.vLabel4);
            this.vGroupBox3.Controls.Add(this.avComboBoxEnum2);
            this.vGroupBox3.Controls.Add(this.vCheckBox3);
            this.vGroupBox3.Controls.Add(this.vComboBoxLib);
            this.vGroupBox3.Controls.Add(this.vLabel1);
            this.vGroupBox3.Location = new System.Drawing.Point(5, 160);
            this.vGroupBox3.Name = "vGroupBox3";
            this.vGroupBox3.Size = new System.Drawing.Size(284, 147);
            this.vGroupBox3.TabIndex = 1;
            this.vGroupBox3.TabStop = false;
            this.vGroupBox3.Text = "Affichage";
            // 
            // vButtonMore
            // 
            this.vButtonMore.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonMore.IconSize = 32;
            this.vButtonMore.ImageFromIconPack = null;
            this.vButtonMore.Location = new System.Drawing.Point(254, 58);
            this.vButtonMore.MultiLineLabel = true;
            this.vButtonMore.Name = "vButtonMore";
            this.vButtonMore.Size = new System.Drawing.Size(24, 23);
            this.vButtonMore.TabIndex = 8;
            this.vButtonMore.Text = "+";
            this.vButtonMore.UseVisualStyleBackColor = true;
            this.vButtonMore.Click += new System.EventHandler(this.vButtonMore_Click);
            // 
            // vLabel5
            // 
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(7, 112);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(99, 29);
            this.vLabel5.TabIndex = 6;
            this.vLabel5.Text = "Présentation des données :";
            // 
            // vLabel4
            // 
            this.vLabel4.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel4.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel4.Location = new System.Drawing.Point(7, 83);
            this.vLabel4.Name = "vLabel4";
            this.vLabel4.Size = new System.Drawing.Size(99, 29);
            this.vLabel4.TabIndex = 4;
            this.vLabel4.Text = "Transformation des données :";
            // 
            // vCheckBox3
            // 
            this.vCheckBox3.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vCheckBox3.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBox3.ImageFromIconPack = null;
            this.vCheckBox3.Location = new System.Drawing.Point(128, 12);
            this.vCheckBox3.Name = "vCheckBox3";
            this.vCheckBox3.Size = new System.Drawing.Size(150, 17);
            this.vCheckBox3.TabIndex = 1;
            this.vCheckBox3.Text = "Cacher les valeurs nulles.";
            this.vCheckBox3.UseVisualStyleBackColor = true;
            this.vCheckBox3.CheckedChanged += new System.EventHandler(this.vCheckBox3_CheckedChanged);
            // 
            // vGroupBox2
            // 
            this.vGroupBox2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox2.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox2.Controls.Add(this.avComboBoxEnum4);
            this.vGroupBox2.Controls.Add(this.vLabel6);
            this.vGroupBox2.Controls.Add(this.avComboBoxEnum1);
            this.vGroupBox2.Controls.Add(this.vComboBox1);
            this.vGroupBox2.Controls.Add(this.vLabel3);
            this.vGroupBox2.Controls.Add(this.vLabel2);
            this.vGroupBox2.Location = new System.Drawing.Point(5, 3);
            this.vGroupBox2.Name = "vGroupBox2";
            this.vGroupBox2.Size = new System.Drawing.Size(284, 100);
            this.vGroupBox2.TabIndex = 0;
            this.vGroupBox2.TabStop = false;
            this.vGroupBox2.Text = "Données";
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
            this.vComboBox1.Location = new System.Drawing.Point(128, 69);
            this.vComboBox1.Name = "vComboBox1";
            this.vComboBox1.Size = new System.Drawing.Size(148, 21);
            this.vComboBox1.TabIndex = 3;
            this.vComboBox1.SelectedIndexChanged += new System.EventHandler(this.vComboBox1_SelectedIndexChanged);
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(6, 72);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(117, 16);
            this.vLabel3.TabIndex = 2;
            this.vLabel3.Text = "Obtenir un détail par :";
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(6, 45);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(100, 17);
            this.vLabel2.TabIndex = 0;
            this.vLabel2.Text = "&Mode de calcul :";
            // 
            // styleProperties2
            // 
            this.styleProperties2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.styleProperties2.BackColor = System.Drawing.SystemColors.Control;
            this.styleProperties2.FontModifOkay = true;
            this.styleProperties2.Location = new System.Drawing.Point(5, 502);
            this.styleProperties2.Name = "styleProperties2";
            this.styleProperties2.Size = new System.Drawing.Size(284, 102);
            this.styleProperties2.Style = null;
            this.styleProperties2.TabIndex = 4;
            this.styleProperties2.Title = "Si la condition est vérifiée, appliquer ce style :";
            // 
            // styleProperties1
            // 
            this.styleProperties1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.styleProperties1.BackColor = System.Drawing.SystemColors.Control;
            this.styleProperties1.FontModifOkay = true;
            this.styleProperties1.Location = new System.Drawing.Point(5, 313);
            this.styleProperties1.Name = "styleProperties1";
            this.styleProperties1.Size = new System.Drawing.Size(284, 102);
            this.styleProperties1.Style = null;
            this.styleProperties1.TabIndex = 2;
            this.styleProperties1.Title = "Style && Couleurs";
            // 
            // conditionProperties1
            // 
            this.conditionProperties1.BackColor = System.Drawing.SystemColors.Control;
            this.conditionProperties1.Location = new System.Drawing.Point(5, 421);
            this.conditionProperties1.Name = "conditionProperties1";
            this.conditionProperties1.Size = new System.Drawing.Size(284, 75);
            this.conditionProperties1.TabIndex = 3;
            this.conditionProperties1.Title = "Condition de style";
            this.conditionProperties1.PropertiesChanged += new System.EventHandler(this.conditionProperties1_PropertiesChanged);
            // 
            // vGroupBoxComparative
            // 
            this.vGroupBoxComparative.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxComparative.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxComparative.Controls.Add(this.vCheckBoxEvolPerc);
            this.vGroupBoxComparative.Controls.Add(this.vCheckBoxEvolQty);
            this.vGroupBoxComparative.Controls.Add(this.vCheckBoxCompare);
            this.vGroupBoxComparative.Location = new System.Drawing.Point(5, 109);
            this.vGroupBoxComparative.Name = "vGroupBoxComparative";
            this.vGroupBoxComparative.Size = new System.Drawing.Size(284, 45);
            this.vGroupBoxComparative.TabIndex = 5;
            this.vGroupBoxComparative.TabStop = false;
            this.vGroupBoxComparative.Text = "Données comparatives";
            // 
            // vCheckBoxEvolPerc
            // 
            this.vCheckBoxEvolPerc.AutoSize = true;
            this.vCheckBoxEvolPerc.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxEvolPerc.ImageFromIconPack = null;
            this.vCheckBoxEvolPerc.Location = new System.Drawing.Point(209, 19);
            this.vCheckBoxEvolPerc.Name = "vCheckBoxEvolPerc";
            this.vCheckBoxEvolPerc.Size = new System.Drawing.Size(67, 17);
            this.vCheckBoxEvolPerc.TabIndex = 2;
            this.vCheckBoxEvolPerc.Text = "Evol. (%)";
            this.vCheckBoxEvolPerc.UseVisualStyleBackColor = true;
            this.vCheckBoxEvolPerc.CheckedChanged += new System.EventHandler(this.vCheckBoxEvolPerc_CheckedChanged);
            // 
            // vCheckBoxEvolQty
            // 
            this.vCheckBoxEvolQty.AutoSize = true;
            this.vCheckBoxEvolQty.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxEvolQty.ImageFromIconPack = null;
            this.vCheckBoxEvolQty.Location = new System.Drawing.Point(91, 19);
            this.vCheckBoxEvolQty.Name = "vCheckBoxEvolQty";
            this.vCheckBoxEvolQty.Size = new System.Drawing.Size(107, 17);
            this.vCheckBoxEvolQty.TabIndex = 1;
            this.vCheckBoxEvolQty.Text = "Evol. (Numéraire)";
            this.vCheckBoxEvolQty.UseVisualStyleBackColor = true;
            this.vCheckBoxEvolQty.CheckedChanged += new System.EventHandler(this.vCheckBoxEvolQty_CheckedChanged);
            // 
            // vCheckBoxCompare
            // 
            this.vCheckBoxCompare.AutoSize = true;
            this.vCheckBoxCompare.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxCompare.ImageFromIconPack = null;
            this.vCheckBoxCompare.Location = new System.Drawing.Point(9, 19);
            this.vCheckBoxCompare.Name = "vCheckBoxCompare";
            this.vCheckBoxCompare.Size = new System.Drawing.Size(71, 17);
            this.vCheckBoxCompare.TabIndex = 0;
            this.vCheckBoxCompare.Text = "Comparer";
            this.vCheckBoxCompare.UseVisualStyleBackColor = true;
            this.vCheckBoxCompare.CheckedChanged += new System.EventHandler(this.vCheckBoxCompare_CheckedChanged);
            // 
            // vLabel6
            // 
            this.vLabel6.AutoSize = true;
            this.vLabel6.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel6.Location = new System.Drawing.Point(7, 19);
            this.vLabel6.Name = "vLabel6";
            this.vLabel6.Size = new System.Drawing.Size(96, 13);
            this.vLabel6.TabIndex = 4;
            this.vLabel6.Text = "Type de données :";
            // 
            // avComboBoxEnum4
            // 
            this.avComboBoxEnum4.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnum4.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnum4.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnum4.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnum4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnum4.DropDownWidth = 136;
            this.avComboBoxEnum4.Enumeration = "VReport.Constantes.DataRelevance";
            this.avComboBoxEnum4.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum4.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum4.FormattingEnabled = true;
            this.avComboBoxEnum4.Location = new System.Drawing.Point(127, 16);
            this.avComboBoxEnum4.Name = "avComboBoxEnum4";
            this.avComboBoxEnum4.Size = new System.Drawing.Size(149, 21);
            this.avComboBoxEnum4.TabIndex = 5;
            this.avComboBoxEnum4.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnum4_SelectedIndexChanged);
            // 
            // avComboBoxEnum1
            // 
            this.avComboBoxEnum1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnum1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnum1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnum1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnum1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnum1.DropDownWidth = 150;
            this.avComboBoxEnum1.Enumeration = "VReport.Constantes.VReportAgregatMode, VReport";
            this.avComboBoxEnum1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum1.FormattingEnabled = true;
            this.avComboBoxEnum1.Location = new System.Drawing.Point(128, 42);
            this.avComboBoxEnum1.Name = "avComboBoxEnum1";
            this.avComboBoxEnum1.Size = new System.Drawing.Size(148, 21);
            this.avComboBoxEnum1.TabIndex = 1;
            this.avComboBoxEnum1.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnum1_SelectedIndexChanged);
            // 
            // avComboBoxEnumLibFormat
            // 
            this.avComboBoxEnumLibFormat.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnumLibFormat.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnumLibFormat.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnumLibFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnumLibFormat.DropDownWidth = 208;
            this.avComboBoxEnumLibFormat.Enumeration = "VReport.Constantes.ReportLibFormat";
            this.avComboBoxEnumLibFormat.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumLibFormat.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumLibFormat.FormattingEnabled = true;
            this.avComboBoxEnumLibFormat.Location = new System.Drawing.Point(10, 59);
            this.avComboBoxEnumLibFormat.Name = "avComboBoxEnumLibFormat";
            this.avComboBoxEnumLibFormat.Size = new System.Drawing.Size(238, 21);
            this.avComboBoxEnumLibFormat.TabIndex = 3;
            this.avComboBoxEnumLibFormat.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnumLibFormat_SelectedIndexChanged);
            // 
            // avComboBoxEnum3
            // 
            this.avComboBoxEnum3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnum3.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnum3.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnum3.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnum3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnum3.DropDownWidth = 166;
            this.avComboBoxEnum3.Enumeration = "VReport.Constantes.TextTransformations, VReport";
            this.avComboBoxEnum3.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum3.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum3.FormattingEnabled = true;
            this.avComboBoxEnum3.Location = new System.Drawing.Point(114, 118);
            this.avComboBoxEnum3.Name = "avComboBoxEnum3";
            this.avComboBoxEnum3.Size = new System.Drawing.Size(164, 21);
            this.avComboBoxEnum3.TabIndex = 7;
            this.avComboBoxEnum3.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnum3_SelectedIndexChanged);
            // 
            // avComboBoxEnum2
            // 
            this.avComboBoxEnum2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.avComboBoxEnum2.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnum2.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnum2.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnum2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnum2.DropDownWidth = 284;
            this.avComboBoxEnum2.Enumeration = "VReport.Constantes.ReportRelativeOp, VReport";
            this.avComboBoxEnum2.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum2.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum2.FormattingEnabled = true;
            this.avComboBoxEnum2.Location = new System.Drawing.Point(114, 91);
            this.avComboBoxEnum2.Name = "avComboBoxEnum2";
            this.avComboBoxEnum2.Size = new System.Drawing.Size(164, 21);
            this.avComboBoxEnum2.TabIndex = 5;
            this.avComboBoxEnum2.SelectedIndexChanged += new System.EventHandler(this.avComboBoxEnum2_SelectedIndexChanged);
            // 
            // ColumnProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.vGroupBoxComparative);
            this.Controls.Add(this.conditionProperties1);
            this.Controls.Add(this.vGroupBox2);
            this.Controls.Add(this.styleProperties2);
            this.Controls.Add(this.styleProperties1);
            this.Controls.Add(this.vGroupBox3);
            this.Name = "ColumnProperties";
            this.Size = new System.Drawing.Size(295, 615);
            this.vGroupBox3.ResumeLayout(false);
            this.vGroupBox2.ResumeLayout(false);
            this.vGroupBox2.PerformLayout();
            this.vGroupBoxComparative.ResumeLayout(false);
            this.vGroupBoxComparative.PerformLayout();
            this.ResumeLayout(false);
        }
        #endregion

    }
}
