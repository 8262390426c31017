/*
 * Specialises the barcode line entry for receptions. Each code is sent together with the purchase
 * and sale prices currently typed in the two inputs, and deleting a code goes through
 * Delete.RecCode. The reference and the list to refresh both live in the DatasRec passed in, so
 * they are shared with whoever created it.
 */
using System;
using LoadResources;
using Listes;
using MelnoBex;
using RepGestionBase.Replication;

namespace SaisieCodeBarres.Receptions
{
    /// <summary>
    /// Saisie des codes barres d'une réception, avec le prix d'achat et le prix de vente lus.
    /// </summary>
    public class SaisieReception : SaisieLignesCodes
    {
        /// <summary>
        /// It supplies the label, the reference, the header instruction and the list to refresh.
        /// </summary>
        private readonly DatasRec _DatasRec;
        private VNumericUpDown vNumPA;
        private VNumericUpDown vNumPV;

        public SaisieReception(DatasRec Datas)
            : base(LoadPack.Translate("Saisie de réception par codes barres") + " : " + Datas.Libelle, "entrecbar", "reccode", ListeSaisie.ListeSaisieType.Reception)
        {
            _DatasRec = Datas;
            // Both prices are entered with two decimals.
            vNumPA = Nombre(LoadPack.Translate("P.A."), 2);
            vNumPV = Nombre(LoadPack.Translate("P.V."), 2);
            browseCb.AjouteColonne("t.pa", "P.A.", 80, ColumnCasing.Numeric);
            browseCb.AjouteColonne("t.pv", "P.V.", 80, ColumnCasing.Numeric);
        }

        protected override string Reference
        {
            // The setter writes straight through to DatasRec, so a reference assigned by the base
            // class stays visible to the creator of DatasRec.
            get { return _DatasRec.Reference; }
            set { _DatasRec.Reference = value; }
        }

        protected override Instruction InstructionEntete(string Code, int Qte)
        {
            // The header instruction is built by DatasRec from the code, the quantity and the two
            // prices.
            return _DatasRec.GetInstructionAdd(Code, Qte, vNumPA.Value, vNumPV.Value);
        }

        protected override Instruction InstructionLigne(string Code, int Qte)
        {
            // A line is attached to the current reference with the prices showing at that moment.
            return GestionBase.Add.RecCode(Code, Qte, vNumPA.Value, vNumPV.Value, _DatasRec.Reference);
        }

        protected override Instruction InstructionSuppression(string No, string Quarantaine)
        {
            return GestionBase.Delete.RecCode(No, Quarantaine);
        }

        protected override ListeSaisie ToRefresh
        {
            // This is the list held by DatasRec.
            get { return _DatasRec.ToRefresh; }
        }
    }
}
