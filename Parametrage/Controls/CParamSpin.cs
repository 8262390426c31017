/*
 * Builds, for one parameter definition, a PanelIndicateur holding a title label and an integer
 * spin box limited to -1,000,000 to 1,000,000, and keeps ParamValue as a boxed int in step with
 * it. ConstructControl lays the panel out 8 pixels inside the parent at offset WhereIAm, adds it
 * and returns the height used. Each value change stores the rounded value before any caller
 * handler runs. SetParametre needs ConstructControl to have created the spin box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoBex;
using TemplateObjet.ParamsControl;
using norroZo.Parametre;

namespace Parametrage.Controls
{
    class CParamSpin : CParam
    {
        private VNumericUpDown vNumericUpDown1 = null;

        public CParamSpin(Param definition, MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
            :base(definition, MetierParametre, ListDesControlParametre)
        {
        }

        /// <summary>
        /// Returns 24 + 8 = 32 for the caller's next offset; TabIndex leaves one higher.
        /// </summary>
        public override int ConstructControl(Control pParent, VTooltip toolTip, ref int TabIndex, int WhereIAm, EventHandler myEventHandler, bool Right)
        {
            _OriginalEnabledFlag = Right;

            //Définition de l'objet
            this.GeneratedControl = new PanelIndicateur(Definition.SaveMethod, toolTip);

            //Définition des composants visibles
            vNumericUpDown1 = new VNumericUpDown();
            VLabel label1 = new VLabel();

            //Definition de la taille du panel generé
            this.GeneratedControl.Size = new System.Drawing.Size(264, 28);

            // vNumericUpDown1
            vNumericUpDown1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Right);
            vNumericUpDown1.Location = new System.Drawing.Point(104, 0);
            vNumericUpDown1.Size = new System.Drawing.Size(144, 24);
            vNumericUpDown1.TabIndex = 0;
            // The range is set before Value is assigned just below, so the stored value meets
            // these limits rather than the control's defaults.
            vNumericUpDown1.Minimum = -1000000;
            vNumericUpDown1.Maximum = 1000000;
            // The inner cast unboxes, so ParamValue must hold an int exactly; a boxed long, a
            // decimal or null throws before Convert.ToInt32 runs.
            vNumericUpDown1.Value = Convert.ToInt32((int)ParamValue);
            if (toolTip != null)
                toolTip.SetToolTip(this.vNumericUpDown1, Definition.Description);

            // label1
            label1.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right);
            label1.Location = new System.Drawing.Point(0, 4);
            label1.Size = new System.Drawing.Size(88, 20);
            label1.TabIndex = 1;
            label1.Text = Definition.Title;
            if (toolTip != null)
                toolTip.SetToolTip(label1, Definition.Description);

            //Controles inscrit dans le parent
            this.GeneratedControl.Controls.Add(label1);
            this.GeneratedControl.Controls.Add(vNumericUpDown1);

            //Placement dans la fenetre
            this.GeneratedControl.Location = new System.Drawing.Point(pParent.DisplayRectangle.X + 8, WhereIAm + 8);
            this.GeneratedControl.Width = pParent.DisplayRectangle.Width - 16;
            this.GeneratedControl.Height = 24;

            //Redimensionnable
            this.GeneratedControl.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right);

            //Utiliser pour retrouver le control au prochain affichage
            this.GeneratedControl.Tag = this;

            // On retrouve l'evenement principal des que l'on modifie la valeur
            vNumericUpDown1.ValueChanged += new EventHandler(this.vNumericUpDown1_ValueChanged);
            if (myEventHandler != null)
                this.vNumericUpDown1.ValueChanged += myEventHandler;

            // When Right is false, disabling the panel disables the label and the spin box with
            // it.
            this.GeneratedControl.Enabled = Right;

            //Ordre de tabulation
            this.GeneratedControl.TabIndex = TabIndex++;

            pParent.Controls.Add(this.GeneratedControl);

            //Retourner la hauteur du control
            return GeneratedControl.Height + 8;
        }

        private void vNumericUpDown1_ValueChanged(object sender, EventArgs e)
        {
            // Convert.ToInt32 rounds a decimal to the nearest integer with ties to even (2.5
            // becomes 2, 3.5 becomes 4). The boxed int it stores matches the unboxing casts in
            // ConstructControl and SetParametre.
            this.ParamValue = Convert.ToInt32(((VNumericUpDown)sender).Value);
        }

        public override object  SetParametre
        {
            set
            {
                // Needs a boxed int, which widens implicitly to the decimal Value.
                this.vNumericUpDown1.Value = (int)value;
            }
        }
    }
}
