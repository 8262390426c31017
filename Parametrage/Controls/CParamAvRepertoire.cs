/*
 * Builds a settings row for a directory parameter: a title label sits next to an AvRepertoire box
 * inside a PanelIndicateur added to the caller's parent. Edits are signalled two ways. DataChanged
 * goes straight to the caller's handler, while DataValidated runs a check that stores the path in
 * ParamValue only when it is non-empty and names an existing directory. The caller can therefore
 * be notified of a change that never reaches ParamValue. SetParametre needs ConstructControl to
 * have created the box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoBex;
using AvTextBox;
using ObnoTor;
using System.IO;

namespace Parametrage.Controls
{
    internal class CParamAvRepertoire : CParam
    {
        public override object SetParametre
        {
            set
            {
                // A null value passes the string cast; a non-string value throws
                // InvalidCastException.
                AvRepertoire.Repertoire = (string)value;
            }
        }

        public AvRepertoire AvRepertoire = null;

        public CParamAvRepertoire(TemplateObjet.ParamsControl.Param definition, norroZo.Parametre.MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre) : base((definition), (MetierParametre), (ListDesControlParametre))
        {
        }

        public override int ConstructControl(Control pParent, MelnoBex.VTooltip toolTip, ref int TabIndex, int WhereIAm, EventHandler myEventHandler, bool Right)
        {
            _OriginalEnabledFlag = Right;

            GeneratedControl = new PanelIndicateur(Definition.SaveMethod, toolTip);
            AvRepertoire = new AvRepertoire();
            VLabel vLabel1 = new VLabel();

            // With a starting width of 264, the box at X 54 and 194 px wide ends 16 px short of
            // the panel's right edge. It stays right-anchored when the panel is widened below.
            GeneratedControl.Size = new System.Drawing.Size(264, 20);
            //
            // AvRepertoire
            //
            AvRepertoire.Anchor = AnchorStyles.Top |
                        AnchorStyles.Bottom |
                        AnchorStyles.Right;
            AvRepertoire.Location = new System.Drawing.Point(54, 0);
            AvRepertoire.Size = new System.Drawing.Size(194, 23);
            AvRepertoire.TabIndex = 0;
            AvRepertoire.Repertoire = (string)ParamValue;
            // Subscribed only after the initial path has been loaded, so loading does not notify
            // the caller.
            if (myEventHandler != null) AvRepertoire.DataChanged += myEventHandler;
            if (toolTip != null)
                toolTip.SetToolTip(AvRepertoire, Definition.Description);
            AvRepertoire.DataValidated += new System.EventHandler(vTextBox1_ValideSelection);
            //
            // vLabel1
            //
            vLabel1.Anchor = AnchorStyles.Top |
                        AnchorStyles.Bottom |
                        AnchorStyles.Left |
                        AnchorStyles.Right;
            vLabel1.Location = new System.Drawing.Point(0, 4);
            vLabel1.Size = new System.Drawing.Size(48, 20);
            vLabel1.TabIndex = 1;
            vLabel1.Text = Definition.Title;
            if (toolTip != null) toolTip.SetToolTip(vLabel1, Definition.Description);

            GeneratedControl.Controls.Add(vLabel1);
            GeneratedControl.Controls.Add(AvRepertoire);

            GeneratedControl.Location = new System.Drawing.Point(pParent.DisplayRectangle.X + 8, WhereIAm + 8);
            GeneratedControl.Width = pParent.DisplayRectangle.Width - 16;
            GeneratedControl.Height = 26;
            GeneratedControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            GeneratedControl.Tag = this;
            if (toolTip != null) toolTip.SetToolTip(GeneratedControl, Definition.Description);
            GeneratedControl.Enabled = Right;

            GeneratedControl.TabIndex = TabIndex++;

            pParent.Controls.Add(GeneratedControl);

            return (GeneratedControl.Height + 8);
        }

        /// <summary>
        /// Rejects an empty path and any path that is not an existing directory; Directory.Exists
        /// also returns false for null. Each case creates a VCtrlHotSpot on the sender with its own
        /// code and returns, leaving ParamValue unchanged.
        /// </summary>
        private void vTextBox1_ValideSelection(object sender, EventArgs e)
        {
            string Rep = ((AvRepertoire)sender).Repertoire;
            if (Rep == "")
            {
                new VCtrlHotSpot(sender as Control, 150994945);
                return;
            }
            if (!Directory.Exists(Rep))
            {
                new VCtrlHotSpot(sender as Control, 150994948);
                return;
            }

            ParamValue = Rep;
        }
    }
}
