/*
 * Builds, for one parameter definition, a PanelIndicateur holding a title label and a decimal spin
 * box from 0 to 10,000,000 showing two decimal places, and keeps ParamValue as a boxed decimal in
 * step with it. ConstructControl lays the panel out 8 pixels inside the parent at offset WhereIAm,
 * adds it and returns the height used. Each value change is stored before any caller handler runs.
 * SetParametre needs ConstructControl to have created the spin box.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoBex;
using TemplateObjet.ParamsControl;
using norroZo.Parametre;

namespace Parametrage.Controls
{
    class CParamSpinDecimal : CParam
    {
        private VNumericUpDown vNumericUpDown1 = null;

        public CParamSpinDecimal(Param definition, MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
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
            // The lower bound is 0, unlike the integer spin's -1,000,000. The range is set before
            // Value is assigned below.
            vNumericUpDown1.Minimum = 0;
            vNumericUpDown1.Maximum = 10000000;
            // Shows two decimals, so 1234.5 appears as 1234.50.
            vNumericUpDown1.DecimalPlaces = 2;
            // The inner cast unboxes, so ParamValue must hold a decimal exactly; a boxed int or
            // double throws, and Convert.ToDecimal then changes nothing.
            vNumericUpDown1.Value = Convert.ToDecimal((decimal)ParamValue);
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
            // Value is already decimal, so Convert.ToDecimal returns it unchanged; ParamValue
            // stays a boxed decimal, as the casts elsewhere require.
            this.ParamValue = Convert.ToDecimal(((VNumericUpDown)sender).Value);
        }

        public override object  SetParametre
        {
            set
            {
                // Needs a boxed decimal; a boxed int or double throws InvalidCastException.
                this.vNumericUpDown1.Value = (decimal)value;
            }
        }
    }
}
