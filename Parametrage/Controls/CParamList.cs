using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoBex;
using TemplateObjet.ParamsControl;
using norroZo.Parametre;

namespace Parametrage.Controls
{
    /// <summary>
    /// Editor row for a setting chosen from an enumeration; the list contents come from the type of
    /// the default value.
    /// </summary>
    class CParamList : CParam
    {
        private AvComboBoxEnum vComboBox1 = null;

        public CParamList(Param definition, MetierParametre MetierParametre, Dictionary<string, CParam> ListDesControlParametre)
            :base(definition, MetierParametre, ListDesControlParametre)
        {
        }

        public override int ConstructControl(Control pParent, VTooltip toolTip, ref int TabIndex, int WhereIAm, EventHandler myEventHandler, bool Right)
        {
            _OriginalEnabledFlag = Right;

            //Définition de l'objet
            PanelIndicateur myPanel = new PanelIndicateur(Definition.SaveMethod, toolTip);

            //Définition des composants visibles
            vComboBox1 = new AvComboBoxEnum();
            //Je passe par un enume pour pouvoir appeler vComboBox.SelectedItem et appeler un objet au lieu de la valeur de sa colonne ID
            //Hors méthode on connait toujours à l'avance l'objet posé sur le paramètre
            vComboBox1.Enumeration = (Definition.DefaultValue).GetType().AssemblyQualifiedName;
            // The list is refreshed every time it opens, before the user picks.
            vComboBox1.DropDown += this.vComboBox1_DropDown;
            VLabel label1 = new VLabel();

            //Definition de la taille du panel generé
            myPanel.Size = new System.Drawing.Size(264, 28);

            // vComboBox1
            vComboBox1.Anchor = ((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Right);
            // First of the alternating line colours; with UneLigneSur_2 set to false below, this
            // alternation is off.
            vComboBox1.BackColor_ligne1 = System.Drawing.Color.FromArgb(220, 232, 255);
            vComboBox1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            vComboBox1.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            vComboBox1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            vComboBox1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            vComboBox1.Location = new System.Drawing.Point(104, 0);
            vComboBox1.Size = new System.Drawing.Size(144, 21);
            // DropDownList stops free typing, so only listed values can reach ParamValue.
            vComboBox1.DropDownStyle = ComboBoxStyle.DropDownList;
            vComboBox1.UneLigneSur_2 = false;
            vComboBox1.TabIndex = 0;
            vComboBox1.Text = "";
            if (toolTip != null)
                toolTip.SetToolTip(this.vComboBox1, Definition.Description);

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
            myPanel.Controls.Add(label1);
            myPanel.Controls.Add(vComboBox1);

            //Placement dans la fenetre
            myPanel.Location = new System.Drawing.Point(pParent.DisplayRectangle.X + 8, WhereIAm + 8);
            // Row width follows the parent minus 8 pixels of margin on each side.
            myPanel.Width = pParent.DisplayRectangle.Width - 16;
            myPanel.Height = 24;

            //Redimensionnable
            myPanel.Anchor = ((AnchorStyles.Top | AnchorStyles.Left)
                        | AnchorStyles.Right);

            //Utiliser pour retrouver le control au prochain affichage
            myPanel.Tag = this;

            //On affecte la valeur affichée
            vComboBox1.SelectedItem = ParamValue;

            // On retrouve l'evenement principal des que l'on modifie la valeur
            vComboBox1.SelectedIndexChanged += new EventHandler(this.vComboBox1_SelectedIndexChanged);
            // Attached after the internal handler so the caller sees ParamValue already updated.
            if (myEventHandler != null)
                this.vComboBox1.SelectedIndexChanged += myEventHandler;

            //Pour desactiver le controle pour cause de non respect des droits
            myPanel.Enabled = Right;

            //Ordre de tabulation
            myPanel.TabIndex = TabIndex++;

            // Returns 24 + 8 = 32 pixels, the row height plus the gap before the next row.
            pParent.Controls.Add(myPanel);

            //Retourner la hauteur du control
            return myPanel.Height + 8;
        }

        private void vComboBox1_DropDown(object sender, EventArgs e)
        {
            (sender as VComboBox).UpdateIU(null);
        }

        private void vComboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            AvComboBoxEnum _vComboBoxEnum = (AvComboBoxEnum)sender;
            // Stores the selected enumeration object, not its index or text.
            ParamValue = _vComboBoxEnum.SelectedItem;
        }

        public override object  SetParametre
        {
            set
            {
 	            // Needs the combo built by ConstructControl; the value must be one of the listed
 	            // enumeration items to be shown.
 	            this.vComboBox1.SelectedItem = value;
            }
        }
    }
}
