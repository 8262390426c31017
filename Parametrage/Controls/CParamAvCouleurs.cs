/*
 * Builds one row of a settings form that edits a colour parameter: a label showing the parameter
 * title sits beside an AvCouleurs picker, and both go inside a PanelIndicateur added to the
 * caller's parent. ConstructControl must run first, because it creates the picker that
 * SetParametre writes to. The picker starts from the stored ParamValue, with
 * Definition.DefaultValue as its default. Each DataChanged event copies the picked colour back
 * into ParamValue before the caller's own handler runs.
 */
using System;
using AvTextBox;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Parametrage.Controls
{
    internal class CParamAvCouleurs : CParam
    {
        /// <summary>
        /// Unboxes the value as a Color, so a null or non-Color value throws. It also throws if
        /// called before ConstructControl has created the picker.
        /// </summary>
        public override object SetParametre
        {
            set
            {
                avCouleurs.Color = (Color)value;
            }
        }

        private global::AvTextBox.AvCouleurs avCouleurs = null;

        public CParamAvCouleurs(TemplateObjet.ParamsControl.Param definition, norroZo.Parametre.MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre) : base((definition), (MetierParametre), (ListDesControlParametre))
        {
        }

        public override int ConstructControl(Control pParent, MelnoBex.VTooltip toolTip, ref int TabIndex, int WhereIAm, EventHandler myEventHandler, bool Right)
        {
            _OriginalEnabledFlag = Right;

            GeneratedControl = new PanelIndicateur(Definition.SaveMethod, toolTip);
            avCouleurs = new global::AvTextBox.AvCouleurs();
            MelnoBex.VLabel vLabel1 = new MelnoBex.VLabel();

            // Starting size only; the width and height set below resize the panel after its
            // children are added, and their anchors then adjust them. For example, the height
            // going from 20 to 26 stretches the top/bottom-anchored picker from 17 to 23 px.
            GeneratedControl.Size = new System.Drawing.Size(364, 20);
            //
            // avCouleurs
            //
            avCouleurs.Anchor = AnchorStyles.Top |
                        AnchorStyles.Bottom |
                        AnchorStyles.Right;
            avCouleurs.Location = new System.Drawing.Point(54, 0);
            avCouleurs.Size = new System.Drawing.Size(294, 17);
            avCouleurs.TabIndex = 0;
            
            avCouleurs.DefaultColor = (Color)Definition.DefaultValue;
            // The value is loaded before any DataChanged handler is attached, so filling the
            // picker neither writes back to ParamValue nor calls the caller's handler.
            avCouleurs.Color = (Color)ParamValue;

            string cDescription = Definition.Description;
            if (toolTip != null)
            {
                toolTip.SetToolTip(avCouleurs, cDescription);
                toolTip.SetToolTip(avCouleurs.vPanel, cDescription);
                toolTip.SetToolTip(avCouleurs.vSelect, cDescription);
                toolTip.SetToolTip(avCouleurs.vDefault, LoadResources.LoadPack.Translate("Remplace le paramètre par sa valeur par défaut"));
            }
            //
            // vLabel1
            //
            vLabel1.AutoSize = false;
			vLabel1.AutoEllipsis = true;
            vLabel1.Location = new System.Drawing.Point(0, 4);
            vLabel1.Size = new System.Drawing.Size(48, 15);
            vLabel1.TabIndex = 1;
            vLabel1.Anchor = AnchorStyles.Top |
                        AnchorStyles.Bottom |
                        AnchorStyles.Left |
                        AnchorStyles.Right;
            vLabel1.Text = Definition.Title;
            if (toolTip != null) toolTip.SetToolTip(vLabel1, cDescription);

            GeneratedControl.Controls.Add(vLabel1);
            GeneratedControl.Controls.Add(avCouleurs);

            // Leaves an 8 px margin on each side, through the X offset of 8 and the width reduced
            // by 16. A parent display area 400 px wide gives a 384 px panel, which moves the
            // right-anchored picker 20 px right.
            GeneratedControl.Location = new System.Drawing.Point(pParent.DisplayRectangle.X + 8, WhereIAm + 8);
            GeneratedControl.Width = pParent.DisplayRectangle.Width - 16;
            GeneratedControl.Height = 26;
            GeneratedControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            GeneratedControl.Tag = this;
            GeneratedControl.Enabled = Right;

            GeneratedControl.TabIndex = TabIndex++;

            pParent.Controls.Add(GeneratedControl);
            avCouleurs.DataChanged += new System.EventHandler(myNewControl_ColorChanged);
            if (myEventHandler != null) avCouleurs.DataChanged += myEventHandler;

            // Tells the caller how far to advance WhereIAm: panel height 26 plus 8 gives 34.
            return (GeneratedControl.Height + 8);
        }

        private void myNewControl_ColorChanged(object sender, System.EventArgs e)
        {
            ParamValue = ((global::AvTextBox.AvCouleurs)sender).Color;
        }
    }
}
