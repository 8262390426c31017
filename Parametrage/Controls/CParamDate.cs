/*
 * Builds, for one parameter definition, a PanelIndicateur holding a title label and a date picker,
 * and keeps the parameter value in step with the picker. ConstructControl places the panel 8
 * pixels inside the parent's display rectangle at the vertical offset WhereIAm, adds it to the
 * parent and returns the height used, so the caller can stack the next parameter below. A change
 * in the picker first writes the new DateTime into ParamValue, then reaches any extra handler
 * passed in. SetParametre pushes a value into the picker, so it needs ConstructControl to have
 * run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoBex;
using TemplateObjet.ParamsControl;
using norroZo.Parametre;

namespace Parametrage.Controls
{
    class CParamDate: CParam
    {
        /// <summary>
        /// Public, unlike the picker of CParamTime, and null until ConstructControl creates it.
        /// </summary>
        public VDateTimePicker vDateTimePicker1 = null;

        public CParamDate(Param definition, MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
            :base(definition, MetierParametre, ListDesControlParametre)
        {
        }

        /// <summary>
        /// Returns the panel height plus an 8 pixel gap: 24 + 8 = 32. TabIndex is passed by ref and
        /// post-incremented, so each call takes the current tab slot and leaves the counter one
        /// higher.
        /// </summary>
        public override int ConstructControl(Control pParent, VTooltip toolTip, ref int TabIndex, int WhereIAm, EventHandler myEventHandler, bool Right)
        {
            _OriginalEnabledFlag = Right;

            //Définition de l'objet
            this.GeneratedControl = new PanelIndicateur(Definition.SaveMethod, toolTip);

            //Définition des composants visibles
            vDateTimePicker1 = new VDateTimePicker();
            VLabel label1 = new VLabel();

            //Definition de la taille du panel generé
            this.GeneratedControl.Size = new System.Drawing.Size(264, 28);

            // vDateTimePicker1
            vDateTimePicker1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Right);
            vDateTimePicker1.Location = new System.Drawing.Point(74, 0);
            vDateTimePicker1.Size = new System.Drawing.Size(174, 21);
            vDateTimePicker1.TabIndex = 0;
            // Unboxing cast: ParamValue must hold a DateTime, otherwise the cast throws. It runs
            // before the ValueChanged handlers are attached, so the initial value raises no
            // change.
            vDateTimePicker1.Value = (DateTime)(this.ParamValue);
            if (toolTip != null)
                toolTip.SetToolTip(this.vDateTimePicker1, Definition.Description);

            // label1
            label1.Anchor = (((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right);
            label1.Location = new System.Drawing.Point(0, 4);
            label1.Size = new System.Drawing.Size(58, 20);
            label1.TabIndex = 1;
            label1.Text = Definition.Title;
            if (toolTip != null)
                toolTip.SetToolTip(label1, Definition.Description);

            //Controles inscrit dans le parent
            this.GeneratedControl.Controls.Add(label1);
            this.GeneratedControl.Controls.Add(vDateTimePicker1);

            //Placement dans la fenetre
            this.GeneratedControl.Location = new System.Drawing.Point(pParent.DisplayRectangle.X + 8, WhereIAm + 8);
            // Example: a parent display width of 300 gives a 284 pixel panel, with an 8 pixel
            // margin on each side.
            this.GeneratedControl.Width = pParent.DisplayRectangle.Width - 16;
            this.GeneratedControl.Height = 24;

            //Redimensionnable
            this.GeneratedControl.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right);

            //Utiliser pour retrouver le control au prochain affichage
            this.GeneratedControl.Tag = this;

            // On retrouve l'evenement principal des que l'on modifie la valeur
            this.vDateTimePicker1.ValueChanged += new EventHandler(this.vDateTimePicker1_ValueChanged);

            if (myEventHandler != null)
                this.vDateTimePicker1.ValueChanged += myEventHandler;

            //Pour desactiver le controle pour cause de non respect des droits
            this.GeneratedControl.Enabled = Right;

            //Ordre de tabulation
            this.GeneratedControl.TabIndex = TabIndex++;

            pParent.Controls.Add(this.GeneratedControl);

            //Retourner la hauteur du control
            return GeneratedControl.Height + 8;
        }

        private void vDateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            this.ParamValue = ((VDateTimePicker)sender).Value;
        }

        public override object  SetParametre
        {
            set
            {
                this.vDateTimePicker1.Value = (DateTime)(value);
            }
        }
    }
}
