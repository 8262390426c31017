/*
 * One payment of a sale, written as a type-1 line whose last three columns put the discount part
 * and the cash-movement part beside the raw amount.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RepGestionSQL;
using LoadResources;
using DalvaFen;

namespace EditionsSpec.Brouillard
{
    class DataLine_DetailReg
    {
        public string Code = null;
        public string Regl = "";
        public ComportementReglement Flags = 0;
        public decimal Montant = 0;

        /// <summary>
        /// Only discount-type payments feed the discount column, negated so that they show as a
        /// reduction; gift vouchers (BonCadeaux) count only when RbRemise is set.
        /// </summary>
        public decimal GetRemise(bool RbRemise)
        {
            // Masking with Type_Reglement keeps only the payment-type bits, so other flags on the
            // same value don't change the match. E.g. a Remise payment of 15 returns -15.
            if ((Flags & ComportementReglement.Type_Reglement) == ComportementReglement.Remise
                || (Flags & ComportementReglement.Type_Reglement) == ComportementReglement.Remisefidelite
                || (Flags & ComportementReglement.Type_Reglement) == ComportementReglement.RemiseAuto
                || ((Flags & ComportementReglement.Type_Reglement) == ComportementReglement.BonCadeaux && RbRemise)
                )
                return -Montant;
            return 0;
        }

        public decimal MouvementCaisse
        {
            get
            {
                // Only cash (Espece) counts as a cash movement; every other type gives 0 here.
                if ((Flags & ComportementReglement.Type_Reglement) == ComportementReglement.Espece)
                    return Montant;
                else
                    return 0;
            }
        }

        /// <summary>
        /// Keeps the 14-column shape of the debit and article lines: blank debit and vendor
        /// columns, the uppercased code (blank when null) and the payment label. Decimal zeros sit
        /// where article lines put quantity and amounts, followed by discount, cash movement and
        /// amount.
        /// </summary>
        public void Linearize(VReport.ReportDatas.DataSet Set, DateMagCaisseIndex Key, List<VReport.ReportDatas.DataSetLine> Lines, bool RbRemise)
        {
            VReport.ReportDatas.DataSetLine Nouveau;

            // Ligne règlement
            Nouveau = new VReport.ReportDatas.DataSetLine(Set, null, 0, 0, Key, 14);
            int Index = 0;
            Nouveau.ColumnsDatas[Index++] = 1;
            Nouveau.ColumnsDatas[Index++] = "";
            Nouveau.ColumnsDatas[Index++] = "";
            if (Code != null)
                Nouveau.ColumnsDatas[Index++] = Code.ToUpper();
            else
                Nouveau.ColumnsDatas[Index++] = "";
            Nouveau.ColumnsDatas[Index++] = Regl;
            Nouveau.ColumnsDatas[Index++] = "";
            Nouveau.ColumnsDatas[Index++] = (decimal)0;
            Nouveau.ColumnsDatas[Index++] = (decimal)0;
            Nouveau.ColumnsDatas[Index++] = (decimal)0;
            Nouveau.ColumnsDatas[Index++] = (decimal)0;
            Nouveau.ColumnsDatas[Index++] = (decimal)0;
            // The RbRemise flag is set per page, limited to pages dated from the activation date.
            Nouveau.ColumnsDatas[Index++] = GetRemise(RbRemise);
            Nouveau.ColumnsDatas[Index++] = MouvementCaisse;
            Nouveau.ColumnsDatas[Index++] = Montant;
            Lines.Add(Nouveau);
        }
    }
}
