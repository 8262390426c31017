/*
 * Shows an enumeration setting in an AutoConfigure box that can also run a configuration function
 * over the other settings. ConstructControl builds and places the box and wires its events: a
 * selection change writes the item to ParamValue, opening the list calls UpdateIU, and EvAppliquer
 * runs the function stored in Definition.Configuration. SetParametre writes to the box, so
 * ConstructControl must have run first.
 */
using System;
using System.Windows.Forms;
using TemplateObjet;
using MelnoBex;
using norroZo.Parametre;
using System.Collections.Generic;

namespace Parametrage.Controls
{
    class CParamAutoParam : CParam
    {
        public override object SetParametre
        {
            set { autoConfigure.SelectedItem = ParamValue; }
        }

        private AutoConfigure.FonctionAutoConfigure AutoConfig = null;
        private AutoConfigure autoConfigure = null;

        public CParamAutoParam(TemplateObjet.ParamsControl.Param definition,
            MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
            : base(definition, MetierParametre, ListDesControlParametre)
        {
        }

        public override int ConstructControl(System.Windows.Forms.Control pParent,
            VTooltip toolTip, ref int TabIndex, int WhereIAm, EventHandler myEventHandler, bool Right)
        {
            _OriginalEnabledFlag = Right;
            autoConfigure = new AutoConfigure();
            // The box is given the enum type through the assembly-qualified name of the default
            // value's runtime type.
            autoConfigure.Enumeration = Definition.DefaultValue.GetType().AssemblyQualifiedName;
            autoConfigure.DropDown += new EventHandler(vComboBox1_DropDown);
            autoConfigure.Title = Definition.Title;
            // Set before SelectedIndexChanged is wired, so this first selection does not write
            // back into ParamValue.
            autoConfigure.SelectedItem = ParamValue;
            autoConfigure.SelectedIndexChanged += new System.EventHandler(this.vComboBox1_SelectedIndexChanged);
            if (myEventHandler != null) autoConfigure.SelectedIndexChanged += myEventHandler;
            autoConfigure.EvAppliquer += new System.EventHandler(this.autoConfigure_EvAppliquer);

            // With a display rectangle at X 0, 300 wide, and WhereIAm 40, the box sits at (8, 48)
            // and is 284 wide; the method returns 24 + 8 = 32.
            autoConfigure.Location = new System.Drawing.Point(pParent.DisplayRectangle.X + 8,
                WhereIAm + 8);
            autoConfigure.Width = pParent.DisplayRectangle.Width - 16;
            autoConfigure.Height = 24;
            autoConfigure.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right);
            autoConfigure.Enabled = Right;
            autoConfigure.TabIndex = TabIndex++;
            pParent.Controls.Add(autoConfigure);

            return autoConfigure.Height + 8;
        }

        private void autoConfigure_EvAppliquer(object sender, EventArgs e)
        {
            // Element 0 of the configuration array is the function; it gets the box, the shared
            // dictionary of parameter controls and MetierParametre, and it is skipped when null.
            AutoConfig = (AutoConfigure.FonctionAutoConfigure)((object[])Definition.Configuration)[0];
            if (AutoConfig != null)
            {
                AutoConfig((AutoConfigure)sender, ListDesControlParametre, MetierParametre);
            }
        }

        private void vComboBox1_DropDown(object sender, EventArgs e)
        {
            (sender as VComboBox).UpdateIU(null);
        }

        private void vComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            MelnoBex.AvComboBoxEnum myAvComboBoxEnum = ((MelnoBex.AvComboBoxEnum)sender);
            ParamValue = myAvComboBoxEnum.SelectedItem;
        }
    }
}
