/*
 * Specialises the barcode line entry for supplier returns. It has no price inputs, so each code is
 * sent with its quantity only. The reference and the list to refresh are held by the DatasRet
 * passed in.
 */
using LoadResources;
using RepGestionBase.Replication;

namespace SaisieCodeBarres.Retours
{
    /// <summary>
    /// Saisie des codes barres d'un retour fournisseur ou d'un ajustement.
    /// </summary>
    public class SaisieRetour : SaisieLignesCodes
    {
        private readonly DatasRet _DatasRet;

        public SaisieRetour(DatasRet Datas)
            : base(LoadPack.Translate("Saisie des retours par codes barres") + " : " + Datas.Libelle, "entmvtbar", "mvtcode", ListeSaisie.ListeSaisieType.RetourFournisseur)
        {
            // The same DatasRet object backs Reference, the header instruction and ToRefresh.
            _DatasRet = Datas;
        }

        protected override string Reference
        {
            get { return _DatasRet.Reference; }
            set { _DatasRet.Reference = value; }
        }

        protected override Instruction InstructionEntete(string Code, int Qte)
        {
            // The header instruction comes from DatasRet, built from the code and the quantity.
            return _DatasRet.GetInstructionAdd(Code, Qte);
        }

        protected override Instruction InstructionLigne(string Code, int Qte)
        {
            // Lines go into mvtcode under the current reference.
            return GestionBase.Add.MvtCode(Code, Qte, _DatasRet.Reference);
        }

        protected override Instruction InstructionSuppression(string No, string Quarantaine)
        {
            // Deletion passes the line number and the quarantine value on to Delete.MvtCode.
            return GestionBase.Delete.MvtCode(No, Quarantaine);
        }

        protected override ListeSaisie ToRefresh
        {
            get { return _DatasRet.ToRefresh; }
        }
    }
}
