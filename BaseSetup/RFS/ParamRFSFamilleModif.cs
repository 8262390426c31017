/*
 * Edits a famille row of one code character and a label, always inside a rayon. A new family is
 * built from No_Rayon, which the caller must set before creation. An existing one is loaded by its
 * number after NoReference strips the level letter, so "F34" loads number 34. Deletion uses a
 * separate business object from MetierFamille.CreateFromDelete. Errors 1 and 2 are shown through
 * the shared MontreErreur.
 */
using LienSGBDM;
using LoadResources;
using RepGestionSQL;
using RepMetier;
using TemplateObjet;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>Fiche d'une famille (code d'un caractère) dans le rayon No_Rayon</summary>
    public class ParamRFSFamilleModif : ParamRFSNiveauModif
    {
        MetierFamille _MetierFamille = null;

        /// <summary>Rayon de la famille, donné par la liste avant la création</summary>
        public string No_Rayon = "";

        public ParamRFSFamilleModif() : base(LoadPack.Translate("Famille"), 1)
        {
        }

        protected override string GetSQLTableName() { return "famille"; }
        protected override string GetTitleOnCreate() { return LoadPack.Translate("Création d'une famille"); }
        protected override string GetTitleOnUpdate() { return LoadPack.Translate("Modification d'une famille"); }

        protected override CMetier CreationMetier()
        {
            // The family is attached to No_Rayon as it stands, so that field must be set before
            // this runs.
            _MetierFamille = MetierFamille.CreateFromRayon(new ContexteFrontEnd(new ProgressTraitment()), No_Rayon, null);
            return _MetierFamille;
        }

        protected override CMetier SuppressionMetier()
        {
            return MetierFamille.CreateFromDelete();
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // NoReference strips leading 'R' and 'F', so a reference "F34" loads family number 34.
            _MetierFamille = MetierFamille.LoadFromFamille(new ContexteFrontEnd(LoadingTraitment), NoReference(), null);
            return _MetierFamille;
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            // The code and label are stored as typed; only their display is trimmed and
            // upper-cased on load.
            _MetierFamille.SetFamilleCodeFamille(vTextBoxCode.Text);
            _MetierFamille.SetFamilleLibelle(vTextBoxLibelle.Text);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            // The group title adds the parent rayon's code, trimmed and upper-cased, so " a "
            // shows as "A".
            vGroupMain.Text = LoadPack.Translate("Famille") + " " + _MetierFamille.GetRayonCodeRayon().Trim().ToUpper();
            vTextBoxCode.Text = _MetierFamille.GetFamilleCodeFamille().Trim().ToUpper();
            vTextBoxLibelle.Text = _MetierFamille.GetFamilleLibelle();
        }

        protected override bool CheckData()
        {
            // Both of the family's errors go to MontreErreur: 1 marks the label box, 2 marks the
            // code box.
            return _MetierFamille.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e) { MontreErreur(e.Erreur); });
        }
    }
}
