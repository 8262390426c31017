/*
 * Shows a member's memo in a docked multiline text box inside a floating tab form and writes the
 * edited text back. ContextControlChanged loads the memo from the active control. A Browse
 * supplies it read-only from its custom data slot 1, while ClientsModif and MembreModif supply an
 * editable member. The _First flag links the two methods: text is loaded only while it is true,
 * and ReturnControl copies text back only once it is false.
 */
using System;
using System.Drawing;
using MelnoBex;
using ObnoTor;
using System.Windows.Forms;
using GestionBase;
using IOLicence;
using LienSGBDM;
using Browse;
using Listes;
using AvControl;
using ClassWrite = GestionBase.ClassWrite;


namespace Clients
{
	public class ListeMemo : ObnoTor.FormFlottante.TabForm
	{
        VTextBox vTextBox1;
		/// <summary>
		/// True until an editing control has been shown. A Browse context sets it back to true, so
		/// the next context reloads the memo instead of keeping the typed text.
		/// </summary>
		private bool _First = true;

        public bool memo_modified = false;

        public ListeMemo()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
		}

        public override void ContextControlChanged(Control ContextControl, bool IsVisible)
        {            
            if (IsVisible)
            {
                string Memo = "";
                string champ = "";
                if (ContextControl is Browse.Browse)
                {
                    Memo = (ContextControl as Browse.Browse).GetCustomData(1) as string;

                    champ = Convert.ToString((ContextControl as Browse.Browse).ChampDeReference);

                   vTextBox1.ReadOnly = true; 
                    _First = true;
                    
                }

                if (ContextControl is ClientsModif)
                {
                    ClientsModif ctrl = ContextControl as ClientsModif;
                    // With an empty Reference, the memo comes from the family's first member,
                    // Membres[0].
                    if (ctrl.Reference != "")
                    {
                        ClassWrite.StuctureTable.AMembre membre = ctrl._FamilleClient.Membres.RetClassWrite(ctrl.Reference);
                        Memo = membre.Memo;
                    }
                    else
                    {
                        ClassWrite.StuctureTable.AMembre membre = ctrl._FamilleClient.Membres[0];
                        Memo = membre.Memo;
                    }
                    vTextBox1.ReadOnly = false; 
                }
                else if (ContextControl is MembreModif)
                {
                    MembreModif ctrl = ContextControl as MembreModif;
                    ClassWrite.StuctureTable.AMembre membre = ctrl._Membre;
                    Memo = membre.Memo;
                    vTextBox1.ReadOnly = false; 
                }

                // Loads text only while _First is true, so later editing contexts keep what the
                // user typed.
                if(_First)vTextBox1.Lines = Memo.Split('\n');
                // Without the write-memo right, the box becomes read-only even for editing
                // controls, whatever was set above.
                if (!SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.Client_WriteMemo))
                    vTextBox1.ReadOnly = true;

                // Clearing the flag after loading lets ReturnControl save and stops further
                // reloads until a Browse context appears again.
                if (!(ContextControl is Browse.Browse)) _First = false;
            }
        }

        private void vRichTextBox1_TextChanged(object sender, EventArgs e)
        {
            memo_modified = true;
        }

        public override void ReturnControl(Control ContextControl)
        {
            if (ContextControl is ClientsModif)
            {
                ClientsModif ctrl = ContextControl as ClientsModif;
                ClassWrite.StuctureTable.AMembre membre = ctrl._Membre;
                // Saves into ctrl._Membre. While _First is still true, as after only Browse
                // contexts, nothing is written.
                if (!_First)membre.Memo = vTextBox1.Text;
            }
            else if (ContextControl is MembreModif)
            {
                MembreModif ctrl = ContextControl as MembreModif;
                ClassWrite.StuctureTable.AMembre membre = ctrl._Membre;
                if (!_First) membre.Memo = vTextBox1.Text;
            }
        }

        private void InitializeComponent()
        {
            this.vTextBox1 = new VTextBox();
            this.SuspendLayout();
            // 
            // vTextBox1
            // 
            this.vTextBox1.AcceptsReturn = true;
            this.vTextBox1.AcceptsTab = true;
            this.vTextBox1.Dock = DockStyle.Fill;
            this.vTextBox1.Location = new Point(0, 0);
            this.vTextBox1.Multiline = true;
            this.vTextBox1.Name = "vTextBox1";
            this.vTextBox1.ScrollBars = ScrollBars.Both;
            this.vTextBox1.Size = new Size(446, 159);
            this.vTextBox1.TabIndex = 0;
            this.vToolTip.SetToolTip(this.vTextBox1, "");
            this.vTextBox1.WordWrap = false;
            // 
            // ListeMemo
            // 
            this.Controls.Add(this.vTextBox1);
            this.FormHeight = 150;
            this.FormMinimumSize = new Size(470, 150);
            this.FormSize = new Size(470, 150);
            this.FormWidth = 470;
            this.Name = "ListeMemo";
            this.Size = new Size(446, 159);
            this.Titre = "Memo";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
	}
}
