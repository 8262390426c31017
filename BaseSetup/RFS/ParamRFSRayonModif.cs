/*
 * Edits a rayon row, the top level of the tree, with a one-character code and a label. Unlike the
 * family levels, creation needs no parent: it starts from an empty MetierRayon. Loading strips the
 * level letter through NoReference. There is no SuppressionMetier override here.
 */
using LienSGBDM;
using LoadResources;
using RepGestionSQL;
using RepMetier;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>Fiche d'un rayon (code d'un caractère)</summary>
    public class ParamRFSRayonModif : ParamRFSNiveauModif
    {
        MetierRayon _MetierRayon = null;

        public ParamRFSRayonModif() : base(LoadPack.Translate("Rayon"), 1)
        {
        }

        protected override string GetSQLTableName() { return "rayon"; }
        protected override string GetTitleOnCreate() { return LoadPack.Translate("Création d'un rayon"); }
        protected override string GetTitleOnUpdate() { return LoadPack.Translate("Modification d'un rayon"); }

        protected override CMetier CreationMetier()
        {
            // A rayon has no parent, so a bare MetierRayon is enough, whereas families and
            // sub-families are built from their parent number.
            _MetierRayon = new MetierRayon();
            return _MetierRayon;
        }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // NoReference turns a reference such as "R12" into "12" before loading.
            _MetierRayon = MetierRayon.LoadFromRayon(new ContexteFrontEnd(LoadingTraitment), NoReference(), null);
            return _MetierRayon;
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierRayon.SetRayonCodeRayon(vTextBoxCode.Text);
            _MetierRayon.SetRayonLibelle(vTextBoxLibelle.Text);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            // The code is shown trimmed and upper-cased, but PrepareData saves it as typed.
            vTextBoxCode.Text = _MetierRayon.GetRayonCodeRayon().Trim().ToUpper();
            vTextBoxLibelle.Text = _MetierRayon.GetRayonLibelle();
        }

        protected override bool CheckData()
        {
            // Errors 1 and 2 mark the label and the code box through MontreErreur.
            return _MetierRayon.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e) { MontreErreur(e.Erreur); });
        }
    }
}
