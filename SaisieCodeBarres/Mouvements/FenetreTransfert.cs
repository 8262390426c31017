using System;
using System.Windows.Forms;
using Listes;
using LoadResources;
using MelnoBex;
using ObnoTor;

namespace Mouvements
{
    /// <summary>
    /// Ce que les fenêtres du transfert d'un modèle (005 LieurFiche : EnteteTransfert, SaisieMagAMag) font de
    /// même en IBrowseRecordFormTemplate : elles s'ouvrent sur la fenêtre mère, ne suppriment rien (le transfert
    /// n'est écrit qu'à la validation de ses lignes) et se ferment sur Valider ou sur leur second bouton.
    /// </summary>
    public abstract class FenetreTransfert : VForm, IBrowseRecordFormTemplate
    {
        protected bool _Valide = false;

        /// <summary>Les boutons Valider (vValider) et Second (vAnnuler), qui ferme la fenêtre sur Cancel.</summary>
        protected void AjouteBoutons(string Second)
        {
            VButton vValider = new VButton { Name = "vValider", Text = LoadPack.Translate("&Valider") };
            vValider.Click += delegate { Valider(); };
            VButton vAnnuler = new VButton { Name = "vAnnuler", Text = LoadPack.Translate(Second) };
            vAnnuler.Click += delegate { DialogResult = DialogResult.Cancel; Close(); };
            FlowLayoutPanel Boutons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 32, FlowDirection = FlowDirection.RightToLeft };
            Boutons.Controls.Add(vAnnuler);
            Boutons.Controls.Add(vValider);
            Controls.Add(Boutons);
            CancelButton = vAnnuler;
        }

        protected abstract void Valider();

        public abstract void SetBrowseContext(object Data);

        public abstract void LoadData(object Reference, bool Clone = false);

        public abstract object GetActiveReference();

        public VForm CreateRecordWindow(Form Parent)
        {
            ShowOwned(Parent);
            return this;
        }

        public VForm GetWindow()
        {
            return this;
        }

        public bool GetIfRecordValidated()
        {
            return _Valide;
        }

        public bool GetIfWantToBeRecalled()
        {
            return false;
        }

        public void SetAgainFlag(bool Value)
        {
        }

        public void DeleteRecord(object[] reference, object[] Quarantaine, EventHandler WhenFinishCall)
        {
            if (WhenFinishCall != null) WhenFinishCall(this, EventArgs.Empty);
        }

        public string[] No_Magasins
        {
            get { return new string[0]; }
        }
    }
}
