/*
 * Builds a settings row for a boolean parameter: a VCheckBox carrying the title, inside a
 * PanelIndicateur added to the caller's parent. CheckedChanged stores Checked in ParamValue and
 * then reaches the caller's handler. SetParametre needs ConstructControl to have created the check
 * box, and unboxing a null or non-bool value throws.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoBex;

namespace Parametrage.Controls
{
    internal class CParamBool : CParam
    {
        public override object SetParametre
        {
            set
            {
                _ChckBox.Checked = (bool)value;
            }
        }


        private MelnoBex.VCheckBox _ChckBox = null;

        public CParamBool(TemplateObjet.ParamsControl.Param definition, norroZo.Parametre.MetierParametre MetierParametre, System.Collections.Generic.Dictionary<string, CParam> ListDesControlParametre) : base((definition), (MetierParametre), (ListDesControlParametre))
        {
        }

        public override int ConstructControl(System.Windows.Forms.Control pParent, MelnoBex.VTooltip toolTip, ref int TabIndex, int WhereIAm, System.EventHandler myEventHandler, bool Right)
        {
            _OriginalEnabledFlag = Right;

            _ChckBox = new MelnoBex.VCheckBox();

            GeneratedControl = new PanelIndicateur(Definition.SaveMethod, toolTip);
            _ChckBox.Height = 16;
            _ChckBox.Text = Definition.Title;
            // Set before CheckedChanged is subscribed, so loading the stored value is not reported
            // as a change.
            _ChckBox.Checked = (bool)ParamValue;
            _ChckBox.CheckAlign = System.Drawing.ContentAlignment.MiddleLeft;
            _ChckBox.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;

            // The panel keeps this 16 px height, since no later line changes it. Only its width
            // follows the parent's display area, less 8 px per side.
            GeneratedControl.Size = new System.Drawing.Size(264, 16);
            _ChckBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            _ChckBox.Size = new System.Drawing.Size(248, 16);
            _ChckBox.Location = new System.Drawing.Point(0, 0);

            GeneratedControl.Controls.Add(_ChckBox);

            GeneratedControl.Location = new System.Drawing.Point(pParent.DisplayRectangle.X + 8, WhereIAm + 8);
            GeneratedControl.Width = pParent.DisplayRectangle.Width - 16;
            GeneratedControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            // The Tag links the check box, not the panel, back to this CParamBool.
            _ChckBox.Tag = this;
            if (toolTip != null) toolTip.SetToolTip(_ChckBox, Definition.Description);
            GeneratedControl.Enabled = Right;

            GeneratedControl.TabIndex = TabIndex++;

            pParent.Controls.Add(GeneratedControl);
            _ChckBox.CheckedChanged += new System.EventHandler(myNewControl_CheckedChanged);
            // Attached after ours so the caller sees ParamValue already updated.
            if (myEventHandler != null) _ChckBox.CheckedChanged += myEventHandler;
            // 16 + 8 = 24 px for the caller to add to WhereIAm.
            return GeneratedControl.Height + 8;
        }

        private void myNewControl_CheckedChanged(object sender, System.EventArgs e)
        {
            ParamValue = ((MelnoBex.VCheckBox)sender).Checked;
        }
    }
}
