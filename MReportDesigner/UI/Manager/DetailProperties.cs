/*
 * Edits the settings of one report detail. The constructor copies the detail's text
 * transformation, display-data format, result limit, label query, styles and conditions into child
 * controls, and each wired change event calls OnChange. CheckApply compares each control with the
 * detail and, when Apply is true, writes the differing values back. It returns the ReportNeeds
 * flags ORed together: NeedRefresh for presentation changes and NeedRecompute for a new label
 * query. Called with Apply false, it only reports what would change without touching the detail.
 */
using System;
using System.Windows.Forms;
using ManagedReports.Elements;
using ManagedReports.Params;
using MelnoBex;
using VReport.Configuration;
using LoadResources;

namespace MReportDesigner.UI.Manager
{
    public class DetailProperties : ElementPropertyGrid
    {
        #region :: Variables Locales ::

        private VComboBox vComboBoxLib;
        private VLabel vLabel1;
        private VGroupBox vGroupBox3;
        private StyleProperties styleProperties1;
        private ConditionProperties conditionProperties1;
        private StyleProperties styleProperties2;
        private ConditionProperties conditionProperties2;
        private VGroupBox vGroupBoxLimit;
        private VLabel vLabel2;
        private VNumericUpDown vNumericUpDown1;
        private VLabel vLabel5;
        private AvComboBoxEnum avComboBoxEnum3;
        private AvComboBoxEnum avComboBoxEnumLibFormat;
        private VButton vButtonMore;
        /// <summary>
        /// Detail being edited. It is null when the panel has no detail, and CheckApply then stops
        /// after the sub-panels.
        /// </summary>
        private EMEditionDetail _Detail = null;
        private System.ComponentModel.IContainer components = null;

        #endregion


        #region :: Constructeur ::

        /// <summary>
        /// Builds the controls only; _Detail stays null.
        /// </summary>
        public DetailProperties()
        {
            InitializeComponent();
        }

        public DetailProperties(EMElementLibrary ElementsCollection, EMEdition Edition, EMEditionDetail Detail)
            : base(ElementsCollection)
        {
            InitializeComponent();
            // The style panels' change events are subscribed here, while InitializeComponent wires
            // only the condition panels.
            this.styleProperties1.PropertiesChanged += new EventHandler(styleProperties_PropertiesChanged);
            this.styleProperties2.PropertiesChanged += new EventHandler(styleProperties2_PropertiesChanged);
            this._Detail = Detail;

            if (this._Detail != null)
            {
                // A detail whose element left the library has no template element: its lists stay unfiltered.
                if (this._Detail.TemplateElement != null)
                    this.avComboBoxEnum3.Filter(ElementParameter.GetCompatibleTextTransformations(this._Detail.TemplateElement.Type, false));
                this.avComboBoxEnum3.SelectedItem = this._Detail.TTransform;

                // Image elements keep the full ReportLibFormat list, and other types are narrowed
                // to Shortest and Longest. Without a template element the list is not filtered at
                // all.
                if (this._Detail.TemplateElement != null && this._Detail.TemplateElement.Type != VReport.Constantes.ElementFieldType.Image)
                    this.avComboBoxEnumLibFormat.Filter(new object[] { VReport.Constantes.ReportLibFormat.Shortest, VReport.Constantes.ReportLibFormat.Longest });
                this.avComboBoxEnumLibFormat.SelectedItem = this._Detail.LibFormat;

                this.styleProperties1.Style = this._Detail.NormalStyle;
                this.styleProperties2.Style = this._Detail.StyleOnCondition;
                this.conditionProperties1.PublishDatas(Edition, this._Detail.StyleCondition);
                this.conditionProperties2.PublishDatas(Edition, this._Detail.ShowCondition);

                this.Text = LoadPack.StringFormat("Propriétés du détail «{0}»", this._Detail.GetTitle().ToString());

                this.vNumericUpDown1.ValueInt = this._Detail.LimitResults;

                this.vComboBoxLib.Items.Clear();

                // The label-query list is filled only for Reference elements that have at least
                // one SQLGetRowLibs query. The entry whose UID equals UID_LibRetriever is
                // selected: if the third query matches, SelectedIndex becomes 2. If none matches,
                // nothing is selected, and CheckApply then leaves UID_LibRetriever unchanged.
                if (this._Detail.TemplateElement != null && this._Detail.TemplateElement.Type == VReport.Constantes.ElementFieldType.Reference && this._Detail.TemplateElement.SQLGetRowLibs != null && this._Detail.TemplateElement.SQLGetRowLibs.Length > 0)
                {
                    int idx = 0;
                    foreach (EMSQLQuery lib in this._Detail.TemplateElement.SQLGetRowLibs)
                    {
                        this.vComboBoxLib.Items.Add(lib);
                        if (lib.UID == this._Detail.UID_LibRetriever)
                            this.vComboBoxLib.SelectedIndex = idx;
                        idx++;
                    }
                    this.vComboBoxLib.Enabled = true;
                }
                else
                {
                    // A disabled list makes CheckApply skip the label-query comparison.
                    this.vComboBoxLib.Enabled = false;
                }

                this.vGroupBox3.Enabled = true;
                this.styleProperties1.Enabled = true;
            }
            else
            {
                // With no detail the main group box is disabled and the normal style panel is
                // cleared.
                this.vGroupBox3.Enabled = false;
                this.styleProperties1.Style = null;
            }
        }

        private void styleProperties2_PropertiesChanged(object sender, EventArgs e)
        {
            this.OnChange();
        }
        #endregion


        #region :: Evenements ::
        private void styleProperties_PropertiesChanged(object sender, EventArgs args)
        {
            this.OnChange();
        }
        #endregion


        #region :: Fonctions ::
        /// <summary>
        /// Starts from the base flags and ORs in each sub-panel's result. Apply is passed down so
        /// each sub-panel writes its own changes. For example, changing the limit from 10 to 5 and
        /// picking another label query returns NeedRefresh | NeedRecompute.
        /// </summary>
        public override ReportConfig.ReportNeeds CheckApply(bool Apply)
        {
            ReportConfig.ReportNeeds NeedValue = base.CheckApply(Apply);

            NeedValue |= this.styleProperties1.CheckApply(Apply);
            NeedValue |= this.styleProperties2.CheckApply(Apply);
            NeedValue |= this.conditionProperties1.CheckApply(Apply);
            NeedValue |= this.conditionProperties2.CheckApply(Apply);

            // Without a detail, only the sub-panels (which then edit nothing) are checked.
            if (this._Detail == null)
                return NeedValue;
            // The selected enum value is compared with the detail's value and written back only
            // when Apply is true. The refresh flag is raised either way, so a dry run still
            // reports the change.
            if (this._Detail.TTransform != (VReport.Constantes.TextTransformations)this.avComboBoxEnum3.SelectedItem)
            {
                if (Apply) this._Detail.TTransform = (VReport.Constantes.TextTransformations)this.avComboBoxEnum3.SelectedItem;
                NeedValue |= ReportConfig.ReportNeeds.NeedRefresh;
            }
            VReport.Constantes.ReportLibFormat lf = (VReport.Constantes.ReportLibFormat)this.avComboBoxEnumLibFormat.SelectedItem;
            if (this._Detail.LibFormat != lf)
            {
                if (Apply) this._Detail.LibFormat = lf;
                NeedValue |= ReportConfig.ReportNeeds.NeedRefresh;
            }

            // The result limit is read through ValueInt and compared as an int.
            if (this.vNumericUpDown1.ValueInt != this._Detail.LimitResults)
            {
                if (Apply) this._Detail.LimitResults = this.vNumericUpDown1.ValueInt;
                NeedValue |= ReportConfig.ReportNeeds.NeedRefresh;
            }

            // Changing the label query is the only edit here that asks for NeedRecompute instead
            // of NeedRefresh.
            if (this.vComboBoxLib.Enabled && vComboBoxLib.SelectedItem != null)
            {
                if (this._Detail.UID_LibRetriever != (this.vComboBoxLib.SelectedItem as EMSQLQuery).UID)
                {
                    if (Apply) this._Detail.UID_LibRetriever = (this.vComboBoxLib.SelectedItem as EMSQLQuery).UID;
                    NeedValue |= ReportConfig.ReportNeeds.NeedRecompute;
                }
            }

            return NeedValue;
        }

        #endregion

        /// <summary>
        /// Each handler below only forwards the change to the inherited OnChange.
        /// </summary>
        private void vComboBoxLib_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.OnChange();
        }

        private void vCheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            this.OnChange();
        }

        private void conditionProperties2_PropertiesChanged(object sender, EventArgs e)
        {
            this.OnChange();
        }

        private void conditionProperties1_PropertiesChanged(object sender, EventArgs e)
        {
            this.OnChange();
        }

        private void vNumericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            this.OnChange();
        }

        private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            this.OnChange();
        }

        private void avComboBoxEnum3_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.OnChange();
        }

        private void avComboBoxEnumLibFormat_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.OnChange();
        }

        /// <summary>
        /// Disposes the designer container, if one exists, before the base control's own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates and positions the controls and wires their SelectedIndexChanged, ValueChanged
        /// and PropertiesChanged events to the handlers above. Layout stays suspended until every
        /// control is added.
        /// </summary>
        private void InitializeComponent()
        {
            this.vComboBoxLib = new VComboBox();
            this.vLabel1 = new VLabel();
            this.vGroupBox3 = new VGroupBox();
            this.vButtonMore = new VButton();
            this.avComboBoxEnumLibFormat = new AvComboBoxEnum();
            this.vLabel5 = new VLabel();
            this.avComboBoxEnum3 = new AvComboBoxEnum();
            this.styleProperties1 = new StyleProperties();
            this.conditionProperties1 = new ConditionProperties();
            this.styleProperties2 = new StyleProperties();
            this.conditionProperties2 = new ConditionProperties();
            this.vGroupBoxLimit = new VGroupBox();
            this.vLabel2 = new VLabel();
            this.vNumericUpDown1 = new VNumericUpDown();
            this.vGroupBox3.SuspendLayout();
            this.vGroupBoxLimit.SuspendLayout();
            this.SuspendLayout();
            // 
            // vComboBoxLib
            // 
            this.vComboBoxLib.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.vComboBoxLib.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.vComboBoxLib.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.vComboBoxLib.DrawMode = DrawMode.OwnerDrawFixed;
            this.vComboBoxLib.DropDownStyle = ComboBoxStyle.DropDownList;
            this.vComboBoxLib.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxLib.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.vComboBoxLib.FormattingEnabled = true;
            this.vComboBoxLib.Location = new System.Drawing.Point(9, 39);
            this.vComboBoxLib.Name = "vComboBoxLib";
            this.vComboBoxLib.Size = new System.Drawing.Size(269, 21);
            this.vComboBoxLib.TabIndex = 1;
            this.vComboBoxLib.SelectedIndexChanged += new EventHandler(this.vComboBoxLib_SelectedIndexChanged);
            // 
            // vLabel1
            // 
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(6, 23);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(116, 13);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "&Données d'affichage :";
            // 
            // vGroupBox3
            // 
            this.vGroupBox3.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.vGroupBox3.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox3.Controls.Add(this.vButtonMore);
            this.vGroupBox3.Controls.Add(this.avComboBoxEnumLibFormat);
            this.vGroupBox3.Controls.Add(this.vLabel5);
            this.vGroupBox3.Controls.Add(this.avComboBoxEnum3);
            this.vGroupBox3.Controls.Add(this.vComboBoxLib);
            this.vGroupBox3.Controls.Add(this.vLabel1);
            this.vGroupBox3.Location = new System.Drawing.Point(5, 3);
            this.vGroupBox3.Name = "vGroupBox3";
            this.vGroupBox3.Size = new System.Drawing.Size(284, 124);
            this.vGroupBox3.TabIndex = 0;
            this.vGroupBox3.TabStop = false;
            this.vGroupBox3.Text = "Données complémentaires";
            // 
            // vButtonMore
            // 
            this.vButtonMore.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.vButtonMore.Enabled = false;
            this.vButtonMore.IconSize = 32;
            this.vButtonMore.ImageFromIconPack = null;
            this.vButtonMore.Location = new System.Drawing.Point(254, 65);
            this.vButtonMore.MultiLineLabel = true;
            this.vButtonMore.Name = "vButtonMore";
            this.vButtonMore.Size = new System.Drawing.Size(24, 23);
            this.vButtonMore.TabIndex = 9;
            this.vButtonMore.Text = "+";
            this.vButtonMore.UseVisualStyleBackColor = true;
            // 
            // avComboBoxEnumLibFormat
            // 
            this.avComboBoxEnumLibFormat.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.avComboBoxEnumLibFormat.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnumLibFormat.DrawMode = DrawMode.OwnerDrawFixed;
            this.avComboBoxEnumLibFormat.DropDownStyle = ComboBoxStyle.DropDownList;
            this.avComboBoxEnumLibFormat.DropDownWidth = 208;
            this.avComboBoxEnumLibFormat.Enumeration = "VReport.Constantes.ReportLibFormat";
            this.avComboBoxEnumLibFormat.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumLibFormat.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumLibFormat.FormattingEnabled = true;
            this.avComboBoxEnumLibFormat.Location = new System.Drawing.Point(10, 66);
            this.avComboBoxEnumLibFormat.Name = "avComboBoxEnumLibFormat";
            this.avComboBoxEnumLibFormat.Size = new System.Drawing.Size(238, 21);
            this.avComboBoxEnumLibFormat.TabIndex = 2;
            this.avComboBoxEnumLibFormat.SelectedIndexChanged += new EventHandler(this.avComboBoxEnumLibFormat_SelectedIndexChanged);
            // 
            // vLabel5
            // 
            this.vLabel5.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel5.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel5.Location = new System.Drawing.Point(7, 92);
            this.vLabel5.Name = "vLabel5";
            this.vLabel5.Size = new System.Drawing.Size(99, 29);
            this.vLabel5.TabIndex = 3;
            this.vLabel5.Text = "Présentation des données :";
            // 
            // avComboBoxEnum3
            // 
            this.avComboBoxEnum3.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.avComboBoxEnum3.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            this.avComboBoxEnum3.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnum3.DrawMode = DrawMode.OwnerDrawFixed;
            this.avComboBoxEnum3.DropDownStyle = ComboBoxStyle.DropDownList;
            this.avComboBoxEnum3.DropDownWidth = 166;
            this.avComboBoxEnum3.Enumeration = "VReport.Constantes.TextTransformations, VReport";
            this.avComboBoxEnum3.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum3.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnum3.FormattingEnabled = true;
            this.avComboBoxEnum3.Location = new System.Drawing.Point(114, 96);
            this.avComboBoxEnum3.Name = "avComboBoxEnum3";
            this.avComboBoxEnum3.Size = new System.Drawing.Size(164, 21);
            this.avComboBoxEnum3.TabIndex = 4;
            this.avComboBoxEnum3.SelectedIndexChanged += new EventHandler(this.avComboBoxEnum3_SelectedIndexChanged);
            // 
            // styleProperties1
            // 
            this.styleProperties1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.styleProperties1.BackColor = System.Drawing.SystemColors.Control;
            this.styleProperties1.FontModifOkay = false;
            this.styleProperties1.Location = new System.Drawing.Point(5, 270);
            this.styleProperties1.Name = "styleProperties1";
            this.styleProperties1.Size = new System.Drawing.Size(284, 102);
            this.styleProperties1.Style = null;
            this.styleProperties1.TabIndex = 3;
            this.styleProperties1.Title = "Style && Couleurs";
            // 
            // conditionProperties1
            // 
            this.conditionProperties1.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.conditionProperties1.BackColor = System.Drawing.SystemColors.Control;
            this.conditionProperties1.Location = new System.Drawing.Point(5, 378);
            this.conditionProperties1.Name = "conditionProperties1";
            this.conditionProperties1.Size = new System.Drawing.Size(284, 78);
            this.conditionProperties1.TabIndex = 4;
            this.conditionProperties1.Title = "Condition de style";
            this.conditionProperties1.PropertiesChanged += new EventHandler(this.conditionProperties1_PropertiesChanged);
            // 
            // styleProperties2
            // 
            this.styleProperties2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.styleProperties2.BackColor = System.Drawing.SystemColors.Control;
            this.styleProperties2.FontModifOkay = false;
            this.styleProperties2.Location = new System.Drawing.Point(5, 462);
            this.styleProperties2.Name = "styleProperties2";
            this.styleProperties2.Size = new System.Drawing.Size(284, 104);
            this.styleProperties2.Style = null;
            this.styleProperties2.TabIndex = 5;
            this.styleProperties2.Title = "Si la condition est vérifiée, appliquer ce style :";
            // 
            // conditionProperties2
            // 
            this.conditionProperties2.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.conditionProperties2.BackColor = System.Drawing.SystemColors.Control;
            this.conditionProperties2.Location = new System.Drawing.Point(5, 133);
            this.conditionProperties2.Name = "conditionProperties2";
            this.conditionProperties2.Size = new System.Drawing.Size(284, 76);
            this.conditionProperties2.TabIndex = 1;
            this.conditionProperties2.Title = "Condition d'affichage";
            this.conditionProperties2.PropertiesChanged += new EventHandler(this.conditionProperties2_PropertiesChanged);
            // 
            // vGroupBoxLimit
            // 
            this.vGroupBoxLimit.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            this.vGroupBoxLimit.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxLimit.Controls.Add(this.vLabel2);
            this.vGroupBoxLimit.Controls.Add(this.vNumericUpDown1);
            this.vGroupBoxLimit.Location = new System.Drawing.Point(5, 215);
            this.vGroupBoxLimit.Name = "vGroupBoxLimit";
            this.vGroupBoxLimit.Size = new System.Drawing.Size(284, 48);
            this.vGroupBoxLimit.TabIndex = 2;
            this.vGroupBoxLimit.TabStop = false;
            this.vGroupBoxLimit.Text = "Limite de résultats";
            // 
            // vLabel2
            // 
            this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel2.Location = new System.Drawing.Point(6, 22);
            this.vLabel2.Name = "vLabel2";
            this.vLabel2.Size = new System.Drawing.Size(167, 15);
            this.vLabel2.TabIndex = 0;
            this.vLabel2.Text = "Limiter le nombre de résultats :";
            // 
            // vNumericUpDown1
            // 
            this.vNumericUpDown1.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDown1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDown1.Location = new System.Drawing.Point(179, 19);
            this.vNumericUpDown1.Name = "vNumericUpDown1";
            this.vNumericUpDown1.Size = new System.Drawing.Size(99, 21);
            this.vNumericUpDown1.TabIndex = 1;
            this.vNumericUpDown1.ValueChanged += new EventHandler(this.vNumericUpDown1_ValueChanged);
            // 
            // DetailProperties
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vGroupBoxLimit);
            this.Controls.Add(this.conditionProperties2);
            this.Controls.Add(this.styleProperties2);
            this.Controls.Add(this.conditionProperties1);
            this.Controls.Add(this.styleProperties1);
            this.Controls.Add(this.vGroupBox3);
            this.Name = "DetailProperties";
            this.Size = new System.Drawing.Size(295, 572);
            this.vGroupBox3.ResumeLayout(false);
            this.vGroupBoxLimit.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
