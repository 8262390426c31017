/*
 * Edits one ElementStyle through a group box holding two color pickers (back color, text color)
 * and four font-flag checkboxes (italic, bold, strikeout, underline). PublishDatas copies the
 * style into the controls while the _Loading flag mutes their change handlers. After that, each
 * user edit goes through BindDisabled, which calls CheckApply(false) to compare the controls with
 * the style without writing anything, and raises PropertiesChanged only when they differ. The
 * style is changed only when a caller later runs CheckApply(true), so the order is: set Style, let
 * the user edit, then apply.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MelnoBex;
using VReport.Configuration;


namespace MReportDesigner.UI.Manager
{
    /// <summary>
    /// Règlage des propriétés de style d'un élément
    /// </summary>
    public partial class StyleProperties : VUserControl
    {
        #region Interne

        /// <summary>
        /// When null, the group box is disabled and CheckApply returns None at once.
        /// </summary>
        ElementStyle _Style = null;
        /// <summary>
        /// True only during PublishDatas, so the checkbox and color events raised by loading the
        /// controls are ignored.
        /// </summary>
        bool _Loading = false;
        string _Title = LoadResources.LoadPack.Translate("Style && Couleurs");

        /// <summary>
        /// Déclenché lorsque les propriétés ont changées
        /// </summary>
        [Category("Comportement"), Description("Cet évènement est déclenché lorsque les propriétés sont changées"), Browsable(true)]
        public event EventHandler PropertiesChanged;
        #endregion

        #region Properties
        /// <summary>
        /// Style à configurer
        /// </summary>
        [Browsable(true), Description("Style à configurer"), Category("Comportement")]
        public ElementStyle Style
        {
            get { return _Style; }
            // Assigning reloads every control from the new style; assigning null disables editing.
            set { PublishDatas(value); }
        }

        private bool _FontModifOkay = true;
        /// <summary>
        /// Indique si l'utilisateur peut modifier la fonte
        /// </summary>
        [Browsable(true), Description("Accepte les modifications sur les fontes"), Category("Comportement")]
        public bool FontModifOkay
        {
            get { return _FontModifOkay; }
            // Takes effect at once, but only on the four font checkboxes; the color pickers stay
            // editable.
            set { _FontModifOkay = value; ApplyFontModifChoice(); }
        }

        /// <summary>
        /// Titre du contrôle
        /// </summary>
        [Browsable(true), Description("Titre du contrôle"), Category("Design")]
        public string Title
        {
            get { return _Title; }
            // The group box null check lets the setter run before the control exists; the
            // constructor copies _Title in afterwards.
            set { _Title = value; if (vGroupBox2 != null) vGroupBox2.Text = _Title; }
        }
        #endregion

        #region Methodes
        /// <summary>
        /// Constructeur
        /// </summary>
        public StyleProperties()
        {
            InitializeComponent();
            vGroupBox2.Text = _Title;
            ApplyFontModifChoice();
        }

        /// <summary>
        /// Changes only Enabled; checked states and the style itself are left as they are.
        /// </summary>
        private void ApplyFontModifChoice()
        {
            vCheckBox1.Enabled = _FontModifOkay;
            vCheckBox2.Enabled = _FontModifOkay;
            vCheckBox4.Enabled = _FontModifOkay;
            vCheckBox5.Enabled = _FontModifOkay;
        }

        /// <summary>
        /// Renseigne les données à configurer
        /// </summary>
        public void PublishDatas(ElementStyle iStyle)
        {
            try
            {
                SuspendLayout();
                _Loading = true;
                // Set before the controls are filled, so anything reading _Style during loading
                // sees the new style.
                _Style = iStyle;
                if (_Style != null)
                {
                    // Each assignment may raise a change event. BindDisabled ignores them while
                    // loading, so PropertiesChanged is not raised here.
                    avCouleurs1.Color = _Style.BackColor;
                    avCouleurs2.Color = _Style.TextColor;

                    // Tests one bit of the flags: with TextStyle = Bold|Italic, masking with
                    // Italic gives Italic, which is > 0, so the box is checked; masking with
                    // Underline gives 0, so it is not.
                    vCheckBox1.Checked = (_Style.TextStyle & FontStyle.Italic) > 0;
                    vCheckBox2.Checked = (_Style.TextStyle & FontStyle.Bold) > 0;
                    vCheckBox4.Checked = (_Style.TextStyle & FontStyle.Strikeout) > 0;
                    vCheckBox5.Checked = (_Style.TextStyle & FontStyle.Underline) > 0;

                    vGroupBox2.Enabled = true;
                }
                else
                    vGroupBox2.Enabled = false;
            }
            finally
            {
                // In the finally block so the handlers are not left muted if an assignment throws.
                _Loading = false;
                ResumeLayout();
            }
        }

        /// <summary>
        /// Applique les attributs saisis au style
        /// </summary>
        public ReportConfig.ReportNeeds CheckApply(bool Apply)
        {
            // With Apply false this is a dry run that only reports differences; every mismatch
            // sets the same NeedRefresh flag.
            ReportConfig.ReportNeeds rn = ReportConfig.ReportNeeds.None;
            if (_Style == null)
                return rn;

            // System.Drawing.Color equality also compares the color's name, so a named color and a
            // matching ARGB color count as different.
            if (_Style.BackColor != avCouleurs1.Color)
            {
                if (Apply)
                    _Style.BackColor = avCouleurs1.Color;
                rn |= ReportConfig.ReportNeeds.NeedRefresh;
            }

            if (_Style.TextColor != avCouleurs2.Color)
            {
                if (Apply)
                    _Style.TextColor = avCouleurs2.Color;
                rn |= ReportConfig.ReportNeeds.NeedRefresh;
            }

            if (vCheckBox1.Checked != ((_Style.TextStyle & FontStyle.Italic) > 0))
            {
                if (Apply)
                {
                    // Sets or clears only this bit: Bold plus a checked Italic box gives
                    // Bold|Italic, and an unchecked box masks Italic out, leaving the other flags
                    // alone.
                    if (vCheckBox1.Checked)
                        _Style.TextStyle |= FontStyle.Italic;
                    else
                        _Style.TextStyle &= ~FontStyle.Italic;
                }
                rn |= ReportConfig.ReportNeeds.NeedRefresh;
            }

            if (vCheckBox2.Checked != ((_Style.TextStyle & FontStyle.Bold) > 0))
            {
                if (Apply)
                {
                    if (vCheckBox2.Checked)
                        _Style.TextStyle |= FontStyle.Bold;
                    else
                        _Style.TextStyle &= ~FontStyle.Bold;
                }
                rn |= ReportConfig.ReportNeeds.NeedRefresh;
            }

      
            if (vCheckBox4.Checked != ((_Style.TextStyle & FontStyle.Strikeout) > 0))
            {
                if (Apply)
                {
                    if (vCheckBox4.Checked)
                        _Style.TextStyle |= FontStyle.Strikeout;
                    else
                        _Style.TextStyle &= ~FontStyle.Strikeout;
                }
                rn |= ReportConfig.ReportNeeds.NeedRefresh;
            }

            if (vCheckBox5.Checked != ((_Style.TextStyle & FontStyle.Underline) > 0))
            {
                if (Apply)
                {
                    if (vCheckBox5.Checked)
                        _Style.TextStyle |= FontStyle.Underline;
                    else
                        _Style.TextStyle &= ~FontStyle.Underline;
                }
                rn |= ReportConfig.ReportNeeds.NeedRefresh;
            }
            return rn;
        }


        #endregion

        #region Bind
        private void BindDisabled()
        {
            if (_Loading)
                return;
            // The event fires only while the controls differ from the style; if the user returns a
            // value to what it was, nothing is raised. The event is sent with null EventArgs.
            if (CheckApply(false) != ReportConfig.ReportNeeds.None)
            {
                if (PropertiesChanged != null)
                    PropertiesChanged(this, null);
            }
        }

        /// <summary>
        /// Every change handler below just forwards to BindDisabled, so they all follow the same
        /// loading and comparison rules.
        /// </summary>
        private void avCouleurs2_DataChanged(object sender, EventArgs e)
        {
            BindDisabled();
        }

        private void avCouleurs1_DataChanged(object sender, EventArgs e)
        {
            BindDisabled();
        }

        private void vCheckBox4_CheckedChanged(object sender, EventArgs e)
        {
            BindDisabled();
        }

        private void vCheckBox5_CheckedChanged(object sender, EventArgs e)
        {
            BindDisabled();
        }

        private void vCheckBox2_CheckedChanged(object sender, EventArgs e)
        {
            BindDisabled();
        }

        private void vCheckBox1_CheckedChanged(object sender, EventArgs e)
        {
            BindDisabled();
        }
        #endregion
    }
}
