/*
 * Builds a settings row for a font parameter: a title label sits next to an AvFont selector inside
 * a PanelIndicateur, which is added to the caller's parent. SetParametre depends on
 * ConstructControl having created the selector first. The selector shows ParamValue, with
 * Definition.DefaultValue as its default. Each DataChanged copies SelectFont back into ParamValue,
 * then reaches the caller's handler if one was given.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Parametrage.Controls
{
    internal class CParamAvFont : CParam
    {
       

        /// <summary>
        /// Casts the value to Font, so a non-Font value throws. Any call made before
        /// ConstructControl has created AvFont also throws.
        /// </summary>
        public override object SetParametre
        {
            set
            {
                AvFont.SelectFont = (Font)value;

            }
        }

        private global::AvTextBox.AvFont AvFont = null;

        public CParamAvFont(TemplateObjet.ParamsControl.Param definition, norroZo.Parametre.MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre) : base((definition), (MetierParametre), (ListDesControlParametre))
        {
        }

        public override int ConstructControl(Control pParent, MelnoBex.VTooltip toolTip, ref int TabIndex, int WhereIAm, EventHandler myEventHandler, bool Right)
        {
            _OriginalEnabledFlag = Right;

            GeneratedControl = new PanelIndicateur(Definition.SaveMethod, toolTip);
            AvFont = new global::AvTextBox.AvFont();
            MelnoBex.VLabel vLabel1 = new MelnoBex.VLabel();

            GeneratedControl.Size = new System.Drawing.Size(364, 20);
            //
            // AvFont
            //
            AvFont.Anchor = AnchorStyles.Top |
                        AnchorStyles.Bottom |
                        AnchorStyles.Right;
            AvFont.Location = new System.Drawing.Point(54, 0);
            AvFont.Size = new System.Drawing.Size(294, 17);
            AvFont.TabIndex = 0;
            AvFont.DefaultSelectFont = (Font)Definition.DefaultValue;
            // Loaded before DataChanged is subscribed, so the initial value neither rewrites
            // ParamValue nor notifies the caller.
            AvFont.SelectFont = (Font)ParamValue;
            string cDescription = Definition.Description;
            if (toolTip != null)
            {
                toolTip.SetToolTip(AvFont, cDescription);
                toolTip.SetToolTip(AvFont.vPanel, cDescription);
                toolTip.SetToolTip(AvFont.vSelect, cDescription);
                toolTip.SetToolTip(AvFont.vDefault, LoadResources.LoadPack.Translate("Remplace le paramètre par sa valeur par défaut")); ;
            }
            //
            // vLabel1
            //
            vLabel1.Anchor = AnchorStyles.Top |
                        AnchorStyles.Bottom |
                        AnchorStyles.Left |
                        AnchorStyles.Right;
            vLabel1.AutoSize = false;
            vLabel1.AutoEllipsis = true;
            vLabel1.Location = new System.Drawing.Point(0, 4);
            vLabel1.Size = new System.Drawing.Size(48, 15);
            vLabel1.TabIndex = 1;
            vLabel1.Text = Definition.Title;
            if (toolTip != null) toolTip.SetToolTip(vLabel1, cDescription);

            GeneratedControl.Controls.Add(vLabel1);
            GeneratedControl.Controls.Add(AvFont);

            GeneratedControl.Location = new System.Drawing.Point(pParent.DisplayRectangle.X + 8, WhereIAm + 8);
            // The panel spans the parent's display area less 8 px per side. The right-anchored
            // selector keeps its 294 px width and slides right as the panel widens from its 364 px
            // starting width.
            GeneratedControl.Width = pParent.DisplayRectangle.Width - 16;
            GeneratedControl.Height = 26;
            GeneratedControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            GeneratedControl.Tag = this;
            GeneratedControl.Enabled = Right;

            GeneratedControl.TabIndex = TabIndex++;

            pParent.Controls.Add(GeneratedControl);
            // Our handler is attached before the caller's, so with in-order dispatch ParamValue
            // already holds the new font when the caller is notified.
            AvFont.DataChanged += new System.EventHandler(myNewControl_FontChanged);
            if (myEventHandler != null) AvFont.DataChanged += myEventHandler;
            // Vertical space used, including the 8 px top offset applied above: 26 + 8 = 34.
            return (GeneratedControl.Height + 8);
        }

        private void myNewControl_FontChanged(object sender, System.EventArgs e)
        {
            ParamValue = ((global::AvTextBox.AvFont)sender).SelectFont;
        }
    }
}
