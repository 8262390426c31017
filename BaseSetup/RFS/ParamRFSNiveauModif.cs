using System;
using System.Drawing;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using ObnoTor;
using TemplateRecord;

namespace BaseSetup
{
    /// <summary>
    /// Fiche d'un niveau de l'arbre rayons / familles / sous-familles (ParamRFS) : un code et un
    /// libellé. La référence reçue de l'arbre porte la lettre du niveau ("R12", "F34"), retirée
    /// avant la lecture.
    /// </summary>
    public abstract class ParamRFSNiveauModif : RecordMetier
    {
        protected VGroupBox vGroupMain = new VGroupBox();
        protected VTextBox vTextBoxCode = new VTextBox();
        protected VTextBox vTextBoxLibelle = new VTextBox();

        protected ParamRFSNiveauModif(string Titre, int LongueurCode)
        {
            VLabel LabelCode = new VLabel();
            LabelCode.Text = LoadPack.Translate("&Code");
            LabelCode.SetBounds(6, 22, 80, 16);
            vTextBoxCode.SetBounds(90, 20, 40, 20);
            vTextBoxCode.MaxLength = LongueurCode;
            VLabel LabelLibelle = new VLabel();
            LabelLibelle.Text = LoadPack.Translate("&Libellé");
            LabelLibelle.SetBounds(6, 48, 80, 16);
            vTextBoxLibelle.SetBounds(90, 46, 220, 20);
            vGroupMain.Text = Titre;
            vGroupMain.Dock = DockStyle.Fill;
            vGroupMain.Controls.AddRange(new Control[] { LabelCode, vTextBoxCode, LabelLibelle, vTextBoxLibelle });
            Controls.Add(vGroupMain);
            Size = new Size(320, 80);
            Name = GetType().Name;
            ConteneurFiche.Place(this, "vContainer", "Général");
        }

        /// <summary>Numéro de la ligne éditée, sans la lettre de son niveau</summary>
        protected string NoReference()
        {
            return Convert.ToString(_Reference).TrimStart('R', 'F');
        }

        /// <summary>Les lignes supprimées de l'arbre, sans la lettre de leur niveau</summary>
        protected override void DeletingData(DesignProgress.Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            base.DeletingData(DeleteTraitment, Array.ConvertAll(reference, r => (object)Convert.ToString(r).TrimStart('R', 'F')), Quarantaine);
        }

        /// <summary>Erreurs communes des trois niveaux : 1 libellé vide, 2 code vide</summary>
        protected void MontreErreur(int Erreur)
        {
            if (Erreur == 1)
                new VCtrlHotSpot(vTextBoxLibelle, 150994945);
            else if (Erreur == 2)
                new VCtrlHotSpot(vTextBoxCode, 150994945);
        }
    }
}
