/*
 * Builds a settings row for multi-line text: a title label sits beside a multiline VTextBox inside
 * a PanelIndicateur added to the caller's parent. Stored text is split on Environment.NewLine into
 * Lines. Every TextChanged copies the box's whole Text back into ParamValue before the caller's
 * handler runs. SetParametre needs ConstructControl to have created the box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoBex;
using AvTextBox;
using ObnoTor;

namespace Parametrage.Controls
{
    internal class CParamMemo : CParam
    {
        public override object SetParametre
        {
            set
            {
                // StringSplitOptions.None keeps empty lines, so "a\r\n\r\nb" with a CRLF newline
                // gives the three lines "a", "", "b". A null value throws on Split.
                vTextBox1.Lines = ((string)value).Split(new string [] { Environment.NewLine },StringSplitOptions.None) ;
            }
        }

        private VTextBox vTextBox1 = null;

        public CParamMemo(TemplateObjet.ParamsControl.Param definition, norroZo.Parametre.MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre) : base((definition), (MetierParametre), (ListDesControlParametre))
        {
        }

        public override int ConstructControl(Control pParent, MelnoBex.VTooltip toolTip, ref int TabIndex, int WhereIAm, EventHandler myEventHandler, bool Right)
        {
            _OriginalEnabledFlag = Right;

            GeneratedControl = new PanelIndicateur(Definition.SaveMethod, toolTip);
            vTextBox1 = new VTextBox();
            VLabel vLabel1 = new VLabel();

            // Starting height is 28 px; raising it to 96 below stretches the top/bottom-anchored
            // text box from 21 to 89 px. The right anchor keeps the box's width at 144 px while it
            // moves right as the panel widens.
            GeneratedControl.Size = new System.Drawing.Size(264, 28);
            //
            // vTextBox1
            //
            vTextBox1.Anchor = AnchorStyles.Top |
                        AnchorStyles.Bottom |
                        AnchorStyles.Right;
            vTextBox1.Location = new System.Drawing.Point(104, 0);
            vTextBox1.Size = new System.Drawing.Size(144, 21);
            vTextBox1.Multiline = true;
            vTextBox1.AcceptsReturn = true;
            vTextBox1.ScrollBars = ScrollBars.Both;
            vTextBox1.WordWrap = false;
            vTextBox1.TabIndex = 0;
            // Lines are filled before TextChanged is subscribed, so loading neither writes back to
            // ParamValue nor notifies the caller.
            vTextBox1.Lines = ((string)ParamValue).Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
            if (toolTip != null)
                toolTip.SetToolTip(vTextBox1, Definition.Description);
            //
            // vLabel1
            //
            vLabel1.Anchor = AnchorStyles.Top |
                        AnchorStyles.Bottom |
                        AnchorStyles.Left |
                        AnchorStyles.Right;
            vLabel1.Location = new System.Drawing.Point(0, 4);
            vLabel1.Size = new System.Drawing.Size(88, 20);
            vLabel1.TabIndex = 1;
            vLabel1.Text = Definition.Title;
            if (toolTip != null) toolTip.SetToolTip(vLabel1, Definition.Description);

            GeneratedControl.Controls.Add(vLabel1);
            GeneratedControl.Controls.Add(vTextBox1);

            GeneratedControl.Location = new System.Drawing.Point(pParent.DisplayRectangle.X + 8, WhereIAm + 8);
            GeneratedControl.Width = pParent.DisplayRectangle.Width - 16;
            GeneratedControl.Height = 96;
            GeneratedControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            GeneratedControl.Tag = this;
            vTextBox1.TextChanged += new System.EventHandler(vTextBox1_TextChanged);
            if (myEventHandler != null) vTextBox1.TextChanged += myEventHandler;
            GeneratedControl.Enabled = Right;

            GeneratedControl.TabIndex = TabIndex++;

            pParent.Controls.Add(GeneratedControl);

            // 96 + 8 = 104 px of vertical space.
            return (GeneratedControl.Height + 8);
        }

        private void vTextBox1_TextChanged(object sender, EventArgs e)
        {
            ParamValue = ((VTextBox)sender).Text;
        }
    }
}
