/*
 * Builds a settings row for a day-list parameter held as a string: a single AvSelectDays control,
 * which shows the title itself through Libelle, inside a PanelIndicateur added to the caller's
 * parent. Each DataChanged first copies DaysList into ParamValue, then calls the caller's handler
 * if one was given. SetParametre needs ConstructControl to have created the control.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoBex;
using AvTextBox;
using ObnoTor;

namespace Parametrage.Controls
{
    internal class CParamAvSelectDay : CParam
    {
        public override object SetParametre
        {
            set
            {
                AvSelectDays.DaysList = (string)value;
            }
        }

        public AvSelectDays AvSelectDays = null;

        public CParamAvSelectDay(TemplateObjet.ParamsControl.Param definition, norroZo.Parametre.MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre) : base((definition), (MetierParametre), (ListDesControlParametre))
        {
        }

        public override int ConstructControl(Control pParent, MelnoBex.VTooltip toolTip, ref int TabIndex, int WhereIAm, EventHandler myEventHandler, bool Right)
        {
            _OriginalEnabledFlag = Right;

            GeneratedControl = new PanelIndicateur(Definition.SaveMethod, toolTip);
            AvSelectDays = new AvSelectDays();

            GeneratedControl.Size = new System.Drawing.Size(353, 63);
            //
            // AvSelectDays
            //
            AvSelectDays.Anchor = AnchorStyles.Top |
                        AnchorStyles.Bottom |
                        AnchorStyles.Left;
            AvSelectDays.Top = 0;
            AvSelectDays.Left = 0;
            AvSelectDays.Size = new System.Drawing.Size(337, 63);
            AvSelectDays.TabIndex = 0;
            // Set before the DataChanged handlers are attached, so the initial list is not written
            // back.
            AvSelectDays.DaysList = (string)ParamValue;
            AvSelectDays.Libelle = Definition.Title;

            if (toolTip != null)
                toolTip.SetToolTip(AvSelectDays, Definition.Description);

            AvSelectDays.DataChanged += new System.EventHandler(vTextBox1_ValideSelection);
            if (myEventHandler != null) AvSelectDays.DataChanged += myEventHandler;


            GeneratedControl.Controls.Add(AvSelectDays);

            GeneratedControl.Location = new System.Drawing.Point(pParent.DisplayRectangle.X + 8, WhereIAm + 8);
            GeneratedControl.Width = pParent.DisplayRectangle.Width - 16;
            GeneratedControl.Height = 63;
            GeneratedControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            GeneratedControl.Tag = this;
            GeneratedControl.Enabled = Right;

            GeneratedControl.TabIndex = TabIndex++;

            pParent.Controls.Add(GeneratedControl);

            // 63 + 8 = 71 px consumed by this row.
            return (GeneratedControl.Height + 8);
        }

        private void vTextBox1_ValideSelection(object sender, EventArgs e)
        {
            ParamValue = ((AvSelectDays)sender).DaysList;
        }
    }
}
