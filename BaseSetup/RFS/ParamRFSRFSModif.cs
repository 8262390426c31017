/*
 * Edits a sous_famille row of the family No_Famille, with a code of at most two characters and a
 * label. Four pickers in ChoixProposes hold the size grid, label, season and tax group. Creation
 * builds the object from No_Famille, which must be set first. Loading strips the level letter
 * through NoReference. PrepareData and DataLoaded move the code, label and the four picker numbers
 * in matching order. Errors 3 to 6 point at the picker concerned, and the rest go to the shared
 * MontreErreur.
 */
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
        /// <summary>
        /// ChoixProposes holds the four pickers avGrille, avEtiquette, avSaison and avGroupeTaxe,
        /// whose ChoixNo values are stored on the sub-family.
        /// </summary>
        ChoixProposes Proposes = new ChoixProposes();

        /// <summary>Famille de la sous-famille, donnée par la liste avant la création</summary>
        public string No_Famille = "";

        public ParamRFSRFSModif() : base(LoadPack.Translate("Sous-famille"), 2)
        {
            // The pickers are placed in the main group from y 72, below the code and label. The
            // value Place returns is added to the 80-pixel height set by the base constructor.
            Height += Proposes.Place(vGroupMain, 72);
        }

        protected override string GetSQLTableName() { return "sous_famille"; }
        protected override string GetTitleOnCreate() { return LoadPack.Translate("Création d'une sous-famille"); }
        protected override string GetTitleOnUpdate() { return LoadPack.Translate("Modification d'une sous-famille"); }

        protected override CMetier CreationMetier()
        {
            // The sub-family is attached to No_Famille as it stands, so the list must set it
            // before creation.
            _MetierSousFamille = MetierSousFamille.CreateFromFamille(new ContexteFrontEnd(new ProgressTraitment()), No_Famille, null);
            return _MetierSousFamille;
        }

        protected override CMetier SuppressionMetier()
        {
            return MetierSousFamille.CreateFromDelete();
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
            // Each picker's ChoixNo goes to the matching column. DataLoaded reads the same four
            // values back in the same order.
            _MetierSousFamille.SetSousFamilleNoGrilleTaille(Proposes.avGrille.ChoixNo);
            _MetierSousFamille.SetSousFamilleNoEtiquette(Proposes.avEtiquette.ChoixNo);
            _MetierSousFamille.SetSousFamilleNoSaison(Proposes.avSaison.ChoixNo);
            _MetierSousFamille.SetSousFamilleNoGroupeTaxe(Proposes.avGroupeTaxe.ChoixNo);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            // The group title adds the parent family's code from GetFamilleCodeRF, trimmed and
            // upper-cased.
            vGroupMain.Text = LoadPack.Translate("Sous-famille") + " " + _MetierSousFamille.GetFamilleCodeRF().Trim().ToUpper();
            vTextBoxCode.Text = _MetierSousFamille.GetSousFamilleCodeSousFamille().Trim().ToUpper();
            vTextBoxLibelle.Text = _MetierSousFamille.GetSousFamilleLibelle();
            Proposes.avGrille.ChoixNo = _MetierSousFamille.GetSousFamilleNoGrilleTaille();
            Proposes.avEtiquette.ChoixNo = _MetierSousFamille.GetSousFamilleNoEtiquette();
            Proposes.avSaison.ChoixNo = _MetierSousFamille.GetSousFamilleNoSaison();
            Proposes.avGroupeTaxe.ChoixNo = _MetierSousFamille.GetSousFamilleNoGroupeTaxe();
        }

        protected override bool CheckData()
        {
            return _MetierSousFamille.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e)
            {
                switch (e.Erreur)
                {
                    // Errors 3 to 6 each flag one picker through CheckMustExist(true). Any other
                    // code falls to MontreErreur, which acts only on 1 (label) and 2 (code).
                    case 3: Proposes.avGrille.CheckMustExist(true); break;
                    case 4: Proposes.avEtiquette.CheckMustExist(true); break;
                    case 5: Proposes.avSaison.CheckMustExist(true); break;
                    case 6: Proposes.avGroupeTaxe.CheckMustExist(true); break;
                    default: MontreErreur(e.Erreur); break;
                }
            });
        }
    }
}
