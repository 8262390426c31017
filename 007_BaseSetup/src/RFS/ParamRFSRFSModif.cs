using System.Windows.Forms;
using AvTextBox;
using LienSGBDM;
using LoadResources;
using MelnoBex;
using RepGestionSQL;
using RepMetier;
using TemplateObjet;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>
    /// Fiche d'une sous-famille (code d'un ou deux caractères) de la famille No_Famille, avec la
    /// grille de tailles, l'étiquette, la saison et le groupe de taxes proposés à ses modèles.
    /// </summary>
    public class ParamRFSRFSModif : ParamRFSNiveauModif
    {
        MetierSousFamille _MetierSousFamille = null;
        private AvRechFile avGrille = new AvRechFile();
        private AvRechFile avEtiquette = new AvRechFile();
        private AvRechFile avSaison = new AvRechFile();
        private AvRechFile avGroupeTaxe = new AvRechFile();

        /// <summary>Famille de la sous-famille, donnée par la liste avant la création</summary>
        public string No_Famille = "";

        public ParamRFSRFSModif() : base(LoadPack.Translate("Sous-famille"), 2)
        {
            AvRechFile[] Choix = new AvRechFile[] { avGrille, avEtiquette, avSaison, avGroupeTaxe };
            AvRechFile.table[] Tables = new AvRechFile.table[] { AvRechFile.table.Grille_tailles, AvRechFile.table.Etiquette, AvRechFile.table.Saison, AvRechFile.table.GroupeTaxes };
            string[] Libelles = new string[] { "Grille de tailles", "Etiquette", "Saison", "Groupe de taxes" };
            for (int i = 0; i < Choix.Length; i++)
            {
                VLabel Label = new VLabel();
                Label.Text = LoadPack.Translate(Libelles[i]);
                Label.SetBounds(6, 75 + 26 * i, 80, 13);
                Choix[i].TableToUse = Tables[i];
                Choix[i].SetBounds(90, 72 + 26 * i, 220, 21);
                vGroupMain.Controls.Add(Label);
                vGroupMain.Controls.Add(Choix[i]);
            }
            Height = 80 + 26 * Choix.Length;
        }

        protected override string GetSQLTableName() { return "sous_famille"; }
        protected override string GetTitleOnCreate() { return LoadPack.Translate("Création d'une sous-famille"); }
        protected override string GetTitleOnUpdate() { return LoadPack.Translate("Modification d'une sous-famille"); }

        protected override CMetier CreationMetier()
        {
            _MetierSousFamille = MetierSousFamille.CreateFromFamille(new ContexteFrontEnd(new ProgressTraitment()), No_Famille, null);
            return _MetierSousFamille;
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            _MetierSousFamille = MetierSousFamille.LoadFromSousFamille(new ContexteFrontEnd(LoadingTraitment), NoReference(), null);
            return _MetierSousFamille;
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierSousFamille.SetSousFamilleCodeSousFamille(vTextBoxCode.Text);
            _MetierSousFamille.SetSousFamilleLibelle(vTextBoxLibelle.Text);
            _MetierSousFamille.SetSousFamilleNoGrilleTaille(avGrille.ChoixNo);
            _MetierSousFamille.SetSousFamilleNoEtiquette(avEtiquette.ChoixNo);
            _MetierSousFamille.SetSousFamilleNoSaison(avSaison.ChoixNo);
            _MetierSousFamille.SetSousFamilleNoGroupeTaxe(avGroupeTaxe.ChoixNo);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            vGroupMain.Text = LoadPack.Translate("Sous-famille") + " " + _MetierSousFamille.GetFamilleCodeRF().Trim().ToUpper();
            vTextBoxCode.Text = _MetierSousFamille.GetSousFamilleCodeSousFamille().Trim().ToUpper();
            vTextBoxLibelle.Text = _MetierSousFamille.GetSousFamilleLibelle();
            avGrille.ChoixNo = _MetierSousFamille.GetSousFamilleNoGrilleTaille();
            avEtiquette.ChoixNo = _MetierSousFamille.GetSousFamilleNoEtiquette();
            avSaison.ChoixNo = _MetierSousFamille.GetSousFamilleNoSaison();
            avGroupeTaxe.ChoixNo = _MetierSousFamille.GetSousFamilleNoGroupeTaxe();
        }

        protected override bool CheckData()
        {
            return _MetierSousFamille.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e)
            {
                switch (e.Erreur)
                {
                    case 3: avGrille.CheckMustExist(true); break;
                    case 4: avEtiquette.CheckMustExist(true); break;
                    case 5: avSaison.CheckMustExist(true); break;
                    case 6: avGroupeTaxe.CheckMustExist(true); break;
                    default: MontreErreur(e.Erreur); break;
                }
            });
        }
    }
}
