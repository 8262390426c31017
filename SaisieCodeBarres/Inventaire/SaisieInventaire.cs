/*
 * Adapts the shared barcode entry screen to an inventory count. The base class gets the title, the
 * header and line table names and the inventory list type. The overrides route header creation to
 * the DatasInv header, line creation to an invcode add tied to that header's reference, and
 * deletion to an invcode delete.
 */
using LoadResources;
using RepGestionBase.Replication;

namespace SaisieCodeBarres.Inventaire
{
    /// <summary>
    /// Saisie des codes barres comptés d'un inventaire.
    /// </summary>
    public class SaisieInventaire : SaisieLignesCodes
    {
        private readonly DatasInv _DatasInv;

        public SaisieInventaire(DatasInv Datas)
            : base(LoadPack.Translate("Saisie d'inventaire par codes barres") + " : " + Datas.Libelle, "entinvbar", "invcode", ListeSaisie.ListeSaisieType.Inventaire)
        {
            _DatasInv = Datas;
        }

        /// <summary>
        /// Numéro du lot de codes barres saisi (entinvbar), "" tant que rien n'est saisi.
        /// </summary>
        public string NoEntInvBar
        {
            get { return _DatasInv.Reference; }
        }

        /// <summary>
        /// Reads and writes go straight to the shared DatasInv, so a reference set here is what
        /// NoEntInvBar returns and what InstructionLigne attaches new lines to.
        /// </summary>
        protected override string Reference
        {
            get { return _DatasInv.Reference; }
            set { _DatasInv.Reference = value; }
        }

        protected override Instruction InstructionEntete(string Code, int Qte)
        {
            return _DatasInv.GetInstructionAdd(Code, Qte);
        }

        protected override Instruction InstructionLigne(string Code, int Qte)
        {
            return GestionBase.Add.InvCode(Code, Qte, _DatasInv.Reference);
        }

        protected override Instruction InstructionSuppression(string No, string Quarantaine)
        {
            return GestionBase.Delete.InvCode(No, Quarantaine);
        }

        protected override ListeSaisie ToRefresh
        {
            get { return _DatasInv.ToRefresh; }
        }
    }
}
