/*
 * Edits a Commandes value with a ControlAfficheur placed in a panel. ConstructControl replaces the
 * field's initial instance with a new one, loads it with ParamValue, gives it a fixed 184-pixel
 * height and wires two events: EvChangePosition writes the control's Commandes back into
 * ParamValue, and EventApresValidation calls the caller's handler. SetParametre writes into
 * whichever instance the field holds, so before ConstructControl it reaches the instance that
 * construction discards.
 */
using System;
using System.Collections.Generic;
using TemplateObjet;
using norroZo.Parametre;

namespace Parametrage.Controls
{
    class CParamControlAfficheur : CParam
    {
        public override object SetParametre
        {
            set { _CtrlAff.Commandes = (Parametrage.Controls.Afficheur.Commandes)value; }
        }

        private Parametrage.Controls.Afficheur.ControlAfficheur _CtrlAff = new Parametrage.Controls.Afficheur.ControlAfficheur();


        public CParamControlAfficheur(TemplateObjet.ParamsControl.Param definition,
            MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
            : base(definition, MetierParametre, ListDesControlParametre)
        {
        }


        public override int ConstructControl(System.Windows.Forms.Control pParent,
            MelnoBex.VTooltip toolTip, ref int TabIndex, int WhereIAm, EventHandler myEventHandler, bool Right)
        {
            _OriginalEnabledFlag = Right;
            // Panel and control share this value so both stay 184 high; the method returns 184 +
            // 16 = 200.
            int controlHeight = 184;
            _CtrlAff = new Afficheur.ControlAfficheur();

            GeneratedControl = new PanelIndicateur(Definition.SaveMethod, toolTip);

            GeneratedControl.Size = new System.Drawing.Size(264, controlHeight);

            _CtrlAff.Text = Definition.Title;
            _CtrlAff.Commandes = (Parametrage.Controls.Afficheur.Commandes)ParamValue;

            _CtrlAff.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            // 248 wide inside the 264-wide panel with all four anchors, so it keeps a 16-pixel
            // right gap and stretches with the panel.
            _CtrlAff.Size = new System.Drawing.Size(248, controlHeight);
            _CtrlAff.Location = new System.Drawing.Point(0, 0);

            GeneratedControl.Controls.Add(_CtrlAff);
            // The caller's handler follows validation, while ParamValue is updated on
            // EvChangePosition, wired below.
            if (myEventHandler != null) _CtrlAff.EventApresValidation += myEventHandler;

            // With a display rectangle at X 0, 300 wide, and WhereIAm 40, the panel sits at (8,
            // 48) and is 284 wide.
            GeneratedControl.Location = new System.Drawing.Point(pParent.DisplayRectangle.X + 8,
                WhereIAm + 8);
            GeneratedControl.Width = pParent.DisplayRectangle.Width - 16;
            GeneratedControl.Height = controlHeight;
            GeneratedControl.Anchor = ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right);
            GeneratedControl.Tag = this;
            if (toolTip != null) toolTip.SetToolTip(_CtrlAff, Definition.Description);
            GeneratedControl.Enabled = Right;
            GeneratedControl.TabIndex = TabIndex++;

            pParent.Controls.Add(GeneratedControl);
            _CtrlAff.EvChangePosition += new System.EventHandler(myNewControl_EvChangePosition);

            return GeneratedControl.Height + 16;
        }

        private void myNewControl_EvChangePosition(object sender, EventArgs e)
        {
            ParamValue = ((Afficheur.ControlAfficheur)sender).Commandes;
        }
    }
}
