/*
 * Edits a Port.SerialiseurOption setting with a ControlParamPort inside a 44-pixel panel. The
 * Eltron flag given to the constructor is passed to the control before its options are loaded.
 * ConstructControl gives the control a copy of ParamValue, refreshes it with AfficheDonnee and
 * wires EventApresValidation so validated options go back to ParamValue and then to the caller's
 * handler. SetParametre hands the given object to the control and refreshes it, so
 * ConstructControl must have run first.
 */
using System;
using System.Collections.Generic;
using TemplateObjet;
using norroZo.Parametre;

namespace Parametrage.Controls
{
    class CParamPort : CParam
    {
        public override object SetParametre
        {
            set
            {
                // A non-null value of another type throws on this cast; AfficheDonnee then
                // refreshes the display from the new options.
                _CtrlPort.SerialiseurOption = (Port.SerialiseurOption)value;
                _CtrlPort.AfficheDonnee();
            }
        }

        private ControlParamPort _CtrlPort = null;
        /// <summary>
        /// Kept from the constructor and handed to the control when ConstructControl creates it.
        /// </summary>
        private bool _Eltron = false;

        public CParamPort(TemplateObjet.ParamsControl.Param definition,
            MetierParametre MetierParametre, bool Eltron, Dictionary<string, CParam> ListDesControlParametre)
            : base(definition, MetierParametre, ListDesControlParametre)
        {
            _Eltron = Eltron;
        }

        public override int ConstructControl(System.Windows.Forms.Control pParent,
            MelnoBex.VTooltip toolTip, ref int TabIndex, int WhereIAm, EventHandler myEventHandler, bool Right)
        {
            _OriginalEnabledFlag = Right;
            _CtrlPort = new ControlParamPort();
            _CtrlPort.Eltron = _Eltron;

            GeneratedControl = new PanelIndicateur(Definition.SaveMethod, toolTip);

            _CtrlPort.Info = Definition.Title;
            // A copy: the control changes the options it holds, the setting's default stays as declared
            _CtrlPort.SerialiseurOption = Port.SerialiseurOption.LoadFromXML(((Port.SerialiseurOption)ParamValue).ToXml());
            _CtrlPort.AfficheDonnee();

            GeneratedControl.Size = new System.Drawing.Size(264, 44);


            _CtrlPort.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            _CtrlPort.Size = new System.Drawing.Size(248, 44);
            _CtrlPort.Location = new System.Drawing.Point(0, 0);
            GeneratedControl.Controls.Add(_CtrlPort);
            // The edited options become the setting's value before the caller's handler runs.
            _CtrlPort.EventApresValidation += delegate { ParamValue = _CtrlPort.SerialiseurOption; };
            if (myEventHandler != null) _CtrlPort.EventApresValidation += myEventHandler;


            // With a display rectangle at X 0, 300 wide, and WhereIAm 40, the panel sits at (8,
            // 48) and is 284 wide.
            GeneratedControl.Location = new System.Drawing.Point(pParent.DisplayRectangle.X + 8,
                WhereIAm + 8);
            GeneratedControl.Width = pParent.DisplayRectangle.Width - 16;
            // Panel and control share the 44-pixel height; the method returns 44 + 16 = 60.
            GeneratedControl.Height = 44;
            GeneratedControl.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            GeneratedControl.Tag = this;
            if (toolTip != null) toolTip.SetToolTip(_CtrlPort, Definition.Description);
            GeneratedControl.Enabled = Right;
            GeneratedControl.TabIndex = TabIndex++;

            pParent.Controls.Add(GeneratedControl);

            return GeneratedControl.Height + 16;
        }
    }
}
