/*
 * Accumulates accounting totals per payment method and writes them as 11-column type-3 lines.
 * DetailsComptables maps each payment key to one Detail_Comptable, created on first request.
 * Detail_Comptable sums quantities, incoming and outgoing amounts and bank remittances. For blind
 * remittances it also tracks the gap between the remitted amount and the counted amounts. Add
 * merges one set into another, which lets register sets be summed into a store total.
 */
using System;
using System.Collections.Generic;
using System.Data;
using RepGestionSQL;
using DalvaFen;

namespace EditionsSpec.Brouillard
{
    public class DetailsComptables : IEnumerable<Detail_Comptable>
    {
        Dictionary<object, Detail_Comptable> _Details = new Dictionary<object, Detail_Comptable>();

        public Detail_Comptable GetOrNull(object Reglement)
        {
            if(_Details.ContainsKey(Reglement))
                return _Details[Reglement];
            return null;
        }

        /// <summary>
        /// Creates the entry on first use with the given flags; later calls return the existing
        /// entry and ignore their flags.
        /// </summary>
        public Detail_Comptable GetDetail(object Reglement, bool RemiseAveugle, ComportementReglement Comportement)
        {
            if (!_Details.ContainsKey(Reglement))
                _Details.Add(Reglement, new Detail_Comptable(Reglement, RemiseAveugle, Comportement));
            return _Details[Reglement];
        }

        /// <summary>
        /// Merges another set key by key, creating missing entries with the other entry's flags, as
        /// done for the multi-register total.
        /// </summary>
        public void Add(DetailsComptables AutresDetails)
        {
            foreach (KeyValuePair<object, Detail_Comptable> Det in AutresDetails._Details)
            {
                Detail_Comptable Nouveau = GetDetail(Det.Key, Det.Value.RemiseEnAveugle, Det.Value.Comportement);
                Nouveau.Add(Det.Value);
            }
        }

        #region IEnumerable Members

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Details.Values.GetEnumerator();
        }

        IEnumerator<Detail_Comptable> IEnumerable<Detail_Comptable>.GetEnumerator()
        {
            return _Details.Values.GetEnumerator();
        }

        #endregion
    }

    public class Detail_Comptable
    {
        private object _NoReglement;
        public readonly bool RemiseEnAveugle = false;
        public readonly ComportementReglement Comportement;

        private int _Qte = 0;
        private decimal _In = 0;
        private decimal _Out = 0;
        private decimal _RemiseBq = 0;
        private decimal _Diff = 0;

        public int Qte { get { return _Qte; } }
        public decimal In { get { return _In; } }
        public decimal Out { get { return _Out; } }
        public decimal RemiseBq { get { return _RemiseBq; } }

        /// <summary>
        /// True for non-cash methods whose CAPositif bit is clear; only these get a revenue share
        /// in Linearize.
        /// </summary>
        public bool CAPourRepartition
        {
            get
            {
                return (this.Comportement & ComportementReglement.CAPositif) != ComportementReglement.CAPositif
                    && !((Comportement & ComportementReglement.Type_Reglement) == ComportementReglement.Espece);
            }
        }

        /// <summary>
        /// Revenue-share methods come first, then blind remittances, then payment numbers compared
        /// after conversion to Int64, so keys must be numeric.
        /// </summary>
        public static int Compare(Detail_Comptable A, Detail_Comptable B)
        {
            if (A.CAPourRepartition && !B.CAPourRepartition)
            {
                return -1;
            }
            else
                if (!A.CAPourRepartition && B.CAPourRepartition)
            {
                return 1;
            }
            else
            {
                if (A.RemiseEnAveugle && !B.RemiseEnAveugle)
                    return -1;
                else if (!A.RemiseEnAveugle && B.RemiseEnAveugle)
                    return 1;
                else
                    return Convert.ToInt64(A._NoReglement).CompareTo(Convert.ToInt64(B._NoReglement));
            }
        }
        public Detail_Comptable(object NoReglement, bool RemiseAveugle, ComportementReglement Comportement)
        {
            _NoReglement = NoReglement;
            this.RemiseEnAveugle = RemiseAveugle;
            this.Comportement = Comportement;
        }

        /// <summary>
        /// Sums every counter, including _Diff; the gap is linear in the others, so the summed gap
        /// equals the gap of the summed values.
        /// </summary>
        public void Add(Detail_Comptable Ajout)
        {
            _In += Ajout._In;
            _Out += Ajout._Out;
            _Qte += Ajout._Qte;
            _RemiseBq += Ajout._RemiseBq;
            _Diff += Ajout._Diff;
        }

        /// <summary>
        /// For blind remittances the gap is recomputed after each change as RemiseBq − In − Out;
        /// e.g. RemiseBq 500, In 520, Out -30 gives 10. Other methods keep 0.
        /// </summary>
        public void AddRemiseBq(decimal RemiseBq)
        {
            _RemiseBq += RemiseBq;
            if (this.RemiseEnAveugle) _Diff = _RemiseBq - _In - _Out;
            else _Diff = 0;
        }

        public void AddInOut(int Qte, decimal In, decimal Out)
        {
            _Qte += Qte;
            _In += In;
            _Out += Out;
            if (this.RemiseEnAveugle) _Diff = _RemiseBq - _In - _Out;
            else _Diff = 0;
        }

        /// <summary>
        /// The revenue share is |In + Out| / TotalCA; e.g. In 300, Out -50 over 1000 gives 0.25. It
        /// is null when TotalCA is 0, which skips the division, or when the method has no share.
        /// Out is shown negated, then the net, then remittance and gap, or two zeros for other
        /// methods.
        /// </summary>
        public void Linearize(VReport.ReportDatas.DataSet Set, DateMagCaisseIndex Key, List<VReport.ReportDatas.DataSetLine> Lines, decimal TotalCA)
        {
            VReport.ReportDatas.DataSetLine dsLine = new VReport.ReportDatas.DataSetLine(Set, null, 0, 0, Key, 11);
            int Index = 0;

            dsLine.ColumnsDatas[Index++] = 3;
            dsLine.ColumnsDatas[Index++] = _NoReglement;
            if (TotalCA == 0 || !CAPourRepartition)
                dsLine.ColumnsDatas[Index++] = null;
            else
            dsLine.ColumnsDatas[Index++] = Math.Abs(_Out + _In) / TotalCA;
            dsLine.ColumnsDatas[Index++] = _Qte;
            dsLine.ColumnsDatas[Index++] = _In;
            dsLine.ColumnsDatas[Index++] = -_Out;
            dsLine.ColumnsDatas[Index++] = (_Out + _In);
            if (RemiseEnAveugle)
            {
                dsLine.ColumnsDatas[Index++] = _RemiseBq;
                dsLine.ColumnsDatas[Index++] = _Diff;
            }
            else
            {
                dsLine.ColumnsDatas[Index++] = 0M;
                dsLine.ColumnsDatas[Index++] = 0M;
            }
            Lines.Add(dsLine);
        }
    }

}
