/*
 * Builds, for one parameter definition, a PanelIndicateur holding a title label and a plain text
 * box, and keeps ParamValue as the box's string. ConstructControl lays the panel out 8 pixels
 * inside the parent at offset WhereIAm, adds it to the parent and returns the height used, so the
 * next parameter can be stacked below. Each text change is copied into ParamValue before any
 * caller handler runs. SetParametre writes into the box and needs ConstructControl to have run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoBex;
using TemplateObjet.ParamsControl;
using norroZo.Parametre;

namespace Parametrage.Controls
{
    class CParamText : CParam
    {
        private VTextBox vTextBox1 = null;

        public CParamText(Param definition, MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
            :base(definition, MetierParametre, ListDesControlParametre)
        {
        }

        /// <summary>
        /// Returns 24 + 8 = 32. TabIndex is post-incremented through ref, so the panel takes the
        /// current slot and the next parameter gets the following one.
        /// </summary>
        public override int ConstructControl(Control pParent, VTooltip toolTip, ref int TabIndex, int WhereIAm, EventHandler myEventHandler, bool Right)
        {
            _OriginalEnabledFlag = Right;

            //Définition de l'objet
            this.GeneratedControl = new PanelIndicateur(Definition.SaveMethod, toolTip);

            //Définition des composants visibles
            vTextBox1 = new VTextBox();
            VLabel label1 = new VLabel();

            //Definition de la taille du panel generé
            this.GeneratedControl.Size = new System.Drawing.Size(264, 28);

            // vTextBox1
            vTextBox1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Right);
            vTextBox1.Location = new System.Drawing.Point(104, 0);
            vTextBox1.Size = new System.Drawing.Size(144, 21);
            vTextBox1.TabIndex = 0;
            // Reference cast: null passes, but a non-string ParamValue throws
            // InvalidCastException. It is assigned before the TextChanged handlers exist, so it
            // raises no change.
            vTextBox1.Text = (string)ParamValue;
            if (toolTip != null)
                toolTip.SetToolTip(this.vTextBox1, Definition.Description);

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
            this.GeneratedControl.Controls.Add(vTextBox1);

            //Placement dans la fenetre
            this.GeneratedControl.Location = new System.Drawing.Point(pParent.DisplayRectangle.X + 8, WhereIAm + 8);
            this.GeneratedControl.Width = pParent.DisplayRectangle.Width - 16;
            // Overrides the height of 28 set earlier; the return value uses 24.
            this.GeneratedControl.Height = 24;

            //Redimensionnable
            this.GeneratedControl.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right);

            //Utiliser pour retrouver le control au prochain affichage
            this.GeneratedControl.Tag = this;

            // On retrouve l'evenement principal des que l'on modifie la valeur
            this.vTextBox1.TextChanged += new EventHandler(this.vTextBox1_TextChanged);
            // Attached after the internal handler, so the caller sees ParamValue already updated.
            if (myEventHandler != null)
                this.vTextBox1.TextChanged += myEventHandler;

            //Pour desactiver le controle pour cause de non respect des droits
            this.GeneratedControl.Enabled = Right;

            //Ordre de tabulation
            this.GeneratedControl.TabIndex = TabIndex++;

            pParent.Controls.Add(this.GeneratedControl);

            //Retourner la hauteur du control
            return GeneratedControl.Height + 8;
        }

        private void vTextBox1_TextChanged(object sender, EventArgs e)
        {
            // Runs on each text change and stores the whole current text.
            this.ParamValue = ((VTextBox)sender).Text;
        }

        public override object  SetParametre
        {
            set
            {
                // Throws if used before ConstructControl, since the field is still null.
                this.vTextBox1.Text = (string)value;
            }
        }
    }
}
