/*
 * Edits a string setting through a ControlList whose items come from Definition.Configuration.
 * ConstructControl creates the list, loads ParamValue into it, puts it in a 184-pixel panel and
 * then wires CheckChanged, first to copy the list's Value into ParamValue and then to the caller's
 * handler. SetParametre writes to the list field, which stays null until ConstructControl runs.
 */
using System;
using System.Collections.Generic;
using TemplateObjet;
using norroZo.Parametre;

namespace Parametrage.Controls
{
    class CParamMultiList : CParam
    {
        public override object SetParametre
        {
            // Casts to string, so a non-null value of any other type throws.
            set { _CtrlList.Value = (string)value; }
        }

        private AvControl.ControlList _CtrlList = null;

        public CParamMultiList(TemplateObjet.ParamsControl.Param definition,
            MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
            : base(definition, MetierParametre, ListDesControlParametre)
        {
        }

        public override int ConstructControl(System.Windows.Forms.Control pParent,
            MelnoBex.VTooltip toolTip, ref int TabIndex, int WhereIAm, EventHandler myEventHandler, bool Right)
        {
            _OriginalEnabledFlag = Right;
            int controlHeight = 184;

            // Configuration is cast to Array, so a non-null value of another type throws here.
            _CtrlList = new AvControl.ControlList(Definition.Title, (Array)Definition.Configuration);

            GeneratedControl = new PanelIndicateur(Definition.SaveMethod, toolTip);

            _CtrlList.Text = Definition.Title;
            // Loaded before CheckChanged is wired, so this first value does not go through the
            // handlers below.
            _CtrlList.Value = (string)ParamValue;

            GeneratedControl.Size = new System.Drawing.Size(264, controlHeight);

            _CtrlList.Text = Definition.Title;

            _CtrlList.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            // 248 wide in the 264-wide panel with all four anchors, keeping a 16-pixel right gap
            // as the panel widens to the parent's width minus 16.
            _CtrlList.Size = new System.Drawing.Size(248, controlHeight);
            _CtrlList.Location = new System.Drawing.Point(0, 0);

            GeneratedControl.Controls.Add(_CtrlList);

            GeneratedControl.Location = new System.Drawing.Point(pParent.DisplayRectangle.X + 8,
                WhereIAm + 8);
            GeneratedControl.Width = pParent.DisplayRectangle.Width - 16;
            GeneratedControl.Height = controlHeight;
            GeneratedControl.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            GeneratedControl.Tag = this;
            GeneratedControl.Enabled = Right;
            GeneratedControl.TabIndex = TabIndex++;
            if (toolTip != null) toolTip.SetToolTip(_CtrlList, Definition.Description);

            pParent.Controls.Add(GeneratedControl);
            _CtrlList.CheckChanged += new System.EventHandler(this.myNewControl_CheckedChanged);
            if (myEventHandler != null) _CtrlList.CheckChanged += myEventHandler;

            // Returns 184 + 16 = 200 pixels of vertical space.
            return GeneratedControl.Height + 16;
        }

        private void myNewControl_CheckedChanged(object sender, EventArgs e)
        {
            ParamValue = ((AvControl.ControlList)sender).Value;
        }
    }
}
