/*
 * Builds a settings row for a rounding parameter: a single ControlArrondi showing the title and
 * initialised from ParamValue, inside a PanelIndicateur added to the caller's parent. The caller's
 * handler, if given, is attached to EventApresValidation. SetParametre needs ConstructControl to
 * have created the control, and a value that is not a TypeParametre.Arrondi throws on the cast.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoBex;
using AvTextBox;
using ObnoTor;
using TemplateObjet.ParamsControl;
using TypeParametre = TemplateObjet.ParamsControl.TypeParametre;

namespace Parametrage.Controls
{
    internal class CParamControlArrondi : CParam
    {
        public override object SetParametre
        {
            set
            {
                _CtrlArrondi.Arrondi = (TypeParametre.Arrondi)value;
            }
        }

        private ControlArrondi _CtrlArrondi = null;

        public CParamControlArrondi(TemplateObjet.ParamsControl.Param definition, norroZo.Parametre.MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre) : base((definition), (MetierParametre), (ListDesControlParametre))
        {
        }

        public override int ConstructControl(Control pParent, MelnoBex.VTooltip toolTip, ref int TabIndex, int WhereIAm, EventHandler myEventHandler, bool Right)
        {
            // Height shared by the panel and the rounding control, so neither changes when the
            // panel height is reassigned below.
            int vH1 = 184;
            _OriginalEnabledFlag = Right;

            _CtrlArrondi = new ControlArrondi();
            GeneratedControl = new PanelIndicateur(Definition.SaveMethod, toolTip);
            _CtrlArrondi.Text = Definition.Title;
            _CtrlArrondi.Arrondi = (TypeParametre.Arrondi)ParamValue;

            GeneratedControl.Size = new System.Drawing.Size(264, vH1);
            //
            // AvControlArrondil
            //
            _CtrlArrondi.Text = Definition.Title;
            _CtrlArrondi.Anchor = AnchorStyles.Top |
                            AnchorStyles.Bottom |
                            AnchorStyles.Left |
                            AnchorStyles.Right;
            _CtrlArrondi.Size = new System.Drawing.Size(248, vH1);
            _CtrlArrondi.Location = new System.Drawing.Point(0, 0);


            GeneratedControl.Controls.Add(_CtrlArrondi);
            // Subscribed after Arrondi has been set from ParamValue, so the initial value does not
            // call the caller's handler.
            if (myEventHandler != null) _CtrlArrondi.EventApresValidation += myEventHandler;

            GeneratedControl.Location = new System.Drawing.Point(pParent.DisplayRectangle.X + 8, WhereIAm + 8);
            GeneratedControl.Width = pParent.DisplayRectangle.Width - 16;
            GeneratedControl.Height = vH1;
            GeneratedControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            GeneratedControl.Tag = this;
            if (toolTip != null) toolTip.SetToolTip(_CtrlArrondi, Definition.Description);
            GeneratedControl.Enabled = Right;

            GeneratedControl.TabIndex = TabIndex++;

            pParent.Controls.Add(GeneratedControl);

            // Unlike the other rows, this adds 16 px: 184 + 16 = 200, leaving 8 px more space
            // below this row.
            return (GeneratedControl.Height + 16);
        }
    }
}
