/*
 * Edits a System.Drawing.Point setting with a ControlPoint, which is itself the generated control,
 * with no panel around it. ConstructControl loads ParamValue into it, places it and wires
 * DataChanged, first to store the new point in ParamValue and then to the caller's handler.
 * SetParametre needs ConstructControl to have run, since the field starts null.
 */
using System;
using System.Collections.Generic;
using TemplateObjet;
using norroZo.Parametre;

namespace Parametrage.Controls
{
    class CParamPoints : CParam
    {
        public override object SetParametre
        {
            // Unboxes the value, so null or any type other than Point throws.
            set { this.ControlPoint.Point = (System.Drawing.Point)value; }
        }

        private ControlPoint ControlPoint = null;

        public CParamPoints(TemplateObjet.ParamsControl.Param definition,
            MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
            : base(definition, MetierParametre, ListDesControlParametre)
        {
        }

        public override int ConstructControl(System.Windows.Forms.Control pParent,
            MelnoBex.VTooltip toolTip, ref int TabIndex, int WhereIAm, EventHandler myEventHandler, bool Right)
        {
            _OriginalEnabledFlag = Right;
            ControlPoint = new ControlPoint();

            GeneratedControl = ControlPoint;

            GeneratedControl.Size = new System.Drawing.Size(248, 28);

            ControlPoint.Label = Definition.Title;
            // ParamValue must hold a boxed Point; null throws here.
            ControlPoint.Point = (System.Drawing.Point)ParamValue;

            if (toolTip != null) toolTip.SetToolTip(ControlPoint, Definition.Description);

            GeneratedControl.Location = new System.Drawing.Point(pParent.DisplayRectangle.X + 8, WhereIAm + 8);
            GeneratedControl.Width = pParent.DisplayRectangle.Width - 16;
            // The 28-pixel design height is replaced by 24, and the method returns 24 + 8 = 32.
            GeneratedControl.Height = 24;
            GeneratedControl.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            GeneratedControl.Tag = this;
            if (toolTip != null) toolTip.SetToolTip(GeneratedControl, Definition.Description);
            // Added before the caller's handler, so ParamValue is current when that handler runs.
            ControlPoint.DataChanged += new EventHandler(ControlPoint_DataChanged);
            if (myEventHandler != null) ControlPoint.DataChanged += myEventHandler;
            GeneratedControl.Enabled = Right;
            GeneratedControl.TabIndex = TabIndex++;
            pParent.Controls.Add(GeneratedControl);

            return GeneratedControl.Height + 8;
        }

        private void ControlPoint_DataChanged(object sender, EventArgs e)
        {
            ParamValue = ((ControlPoint)sender).Point;
        }
    }
}
