/*
 * Builds, for one parameter definition, a PanelIndicateur holding a title label and a date picker
 * shown as a time with up-down arrows. ConstructControl lays the panel out 8 pixels inside the
 * parent at offset WhereIAm, adds it and returns the height used. Unlike the date parameter, a
 * change stores the picker's text, a string, into ParamValue. ConstructControl and SetParametre
 * both read the value through Convert.ToDateTime, which accepts either a DateTime or such a
 * string.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoBex;
using TemplateObjet.ParamsControl;
using norroZo.Parametre;

namespace Parametrage.Controls
{
    class CParamTime: CParam
    {
        private VDateTimePicker vDateTimePicker1 = null;

        public CParamTime(Param definition, MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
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
            vDateTimePicker1 = new VDateTimePicker();
            VLabel label1 = new VLabel();

            // The time format with up-down arrows replaces the drop-down calendar, so the picker
            // shows and edits the time.
            vDateTimePicker1.Format = DateTimePickerFormat.Time;
            vDateTimePicker1.ShowUpDown = true;

            //Definition de la taille du panel generé
            this.GeneratedControl.Size = new System.Drawing.Size(264, 28);

            // vDateTimePicker1
            vDateTimePicker1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Right);
            vDateTimePicker1.Location = new System.Drawing.Point(74, 0);
            vDateTimePicker1.Size = new System.Drawing.Size(174, 21);
            vDateTimePicker1.TabIndex = 0;
            // Convert.ToDateTime parses a string with the current culture, so "14:30:00" becomes
            // today's date at 14:30. A null value gives DateTime.MinValue.
            vDateTimePicker1.Value = Convert.ToDateTime(this.ParamValue);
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

            // When Right is false, disabling the panel disables the label and the picker with it.
            this.GeneratedControl.Enabled = Right;

            //Ordre de tabulation
            this.GeneratedControl.TabIndex = TabIndex++;

            pParent.Controls.Add(this.GeneratedControl);

            //Retourner la hauteur du control
            return GeneratedControl.Height + 8;
        }

        private void vDateTimePicker1_ValueChanged(object sender, EventArgs e)
        {
            // Stores the displayed text rather than Value, so after an edit ParamValue holds a
            // string in the picker's time format.
            this.ParamValue = ((VDateTimePicker)sender).Text;
        }

        public override object  SetParametre
        {
            set
            {
                // Uses the same conversion as ConstructControl, so a DateTime or a parseable
                // string is accepted. It throws if ConstructControl has not yet created the
                // picker.
                this.vDateTimePicker1.Value = Convert.ToDateTime(value);
            }
        }

    }
}
