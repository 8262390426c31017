/*
 * Collects a member's account payment lines and keeps a running count and total for each kind
 * (credit, avoir, acompte, arrhes, deferred cheque), updated as each line is added, so readers
 * such as HTMLReglement can test counts and print totals without rescanning. CreateToMembre runs a
 * query whose reader callback builds OCompte objects, adds them through the counting Add, then
 * sorts them newest first. Calls to the removal methods through OComptes throw, and Clear resets
 * every counter together with the list. The sale date given to the constructor decides which
 * deferred cheques still count as to remit.
 */
namespace Ventes
{
    using RepGestionSQL;
    using System;
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;

    public class OComptes : List<OCompte>
    {
        private decimal _TotalCredit = 0M;
        private decimal _TotalAvoir = 0M;
        private decimal _TotalAcompte = 0M;
        private decimal _TotalArrhes = 0M;
        private decimal _TotalCheDifRestant = 0M;
        private int _NBAvoir = 0;
        private int _NBCredit = 0;
        private int _NBChequeDif = 0;
        private int _NBAcompte = 0;
        private int _NBArrhes = 0;
        /// <summary>
        /// This date is kept across Clear and is used only to decide whether a deferred cheque is
        /// still outstanding.
        /// </summary>
        private DateTime _DateVte;

        public OComptes(DateTime DateVte)
        {
            this._DateVte = DateVte;
        }

        /// <summary>
        /// The checks run in this order, and the first match wins: an entry whose type bits match a
        /// kind is never counted as a deferred cheque, even if its Date bit is set. Lines matching
        /// nothing are still stored, but they affect no counter.
        /// </summary>
        public new void Add(OCompte OCompte)
        {
            base.Add(OCompte);
            if ((OCompte.ComportementReglement & DalvaFen.ComportementReglement.Type_Reglement) == DalvaFen.ComportementReglement.Avoir)
            {
                this._NBAvoir++;
                this._TotalAvoir += OCompte.Rg;
            }
            else if ((OCompte.ComportementReglement & DalvaFen.ComportementReglement.Type_Reglement) == DalvaFen.ComportementReglement.Credit)
            {
                this._NBCredit++;
                this._TotalCredit += OCompte.Rg;
            }
            else if ((OCompte.ComportementReglement & DalvaFen.ComportementReglement.Type_Reglement) == DalvaFen.ComportementReglement.Acompte)
            {
                this._NBAcompte++;
                this._TotalAcompte += OCompte.Rg;
            }
            else if ((OCompte.ComportementReglement & DalvaFen.ComportementReglement.Type_Reglement) == DalvaFen.ComportementReglement.Arrhes)
            {
                this._NBArrhes++;
                this._TotalArrhes += OCompte.Rg;
            }
            else if ((OCompte.ComportementReglement & DalvaFen.ComportementReglement.Date) == DalvaFen.ComportementReglement.Date)
            {
                this._NBChequeDif++;
                // Only a strictly later remise date counts: a cheque dated the same day as the
                // sale, or one with a MinValue date from a NULL column, adds nothing to the
                // outstanding total.
                if (OCompte.Date_dif > this._DateVte)
                {
                    this._TotalCheDifRestant += OCompte.Rg;
                }
            }
        }

        /// <summary>
        /// Routing each element through Add keeps the counters in step with the list.
        /// </summary>
        public void AddRange(IEnumerable<OCompte> IOComptes)
        {
            foreach (OCompte compte in IOComptes)
            {
                this.Add(compte);
            }
        }

        /// <summary>
        /// Counters and totals are reset together with the items, so the two never disagree after a
        /// clear.
        /// </summary>
        public new void Clear()
        {
            base.Clear();
            this._TotalCredit = 0M;
            this._TotalAvoir = 0M;
            this._TotalCheDifRestant = 0M;
            this._TotalAcompte = 0M;
            this._TotalArrhes = 0M;
            this._NBAvoir = 0;
            this._NBCredit = 0;
            this._NBChequeDif = 0;
            this._NBArrhes = 0;
            this._NBAcompte = 0;
        }

        /// <summary>
        /// Reader callback. Column order must match the SELECT in CreateToMembre: date_vte, rg,
        /// type_reg, libelle, date_dif, flag. The target list arrives through Reader.ContextData.
        /// </summary>
        private static void Compte_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            OComptes contextData = (OComptes) Reader.ContextData;
            while (SqlDataResult.DataReader.Read())
            {
                // Called before each row is built.
                Reader.CancelCheck();
                OCompte Compte = new OCompte {
                    Date_Vte = SqlDataResult.DataReader.GetDateTime(0),
                    Rg = SqlDataResult.DataReader.GetDecimal(1),
                    Type_Reg = SqlDataResult.DataReader.GetString(2),
                    Libelle = SqlDataResult.DataReader.GetString(3)
                };
                if (!SqlDataResult.DataReader.IsDBNull(4))
                {
                    Compte.Date_dif = SqlDataResult.DataReader.GetDateTime(4);
                }
                else
                {
                    // A NULL deferred date becomes MinValue, which never passes the
                    // later-than-sale-date test in Add unless the sale date is itself MinValue.
                    Compte.Date_dif = DateTime.MinValue;
                }
                Compte.ComportementReglement = (DalvaFen.ComportementReglement)SqlDataResult.DataReader.GetInt32(5);
                // The static type here is OComptes, so the counting Add is the one called, not the
                // List one.
                contextData.Add(Compte);
            }
            // Sorting after all rows are read leaves the list newest sale first.
            contextData.Sort(new Comp());
        }

        public static OComptes CreateToMembre(string No_Membre, DateTime DateVte, SQLDirectReader Source)
        {
            OComptes ret = new OComptes(DateVte);
            // A null member number becomes empty, and single quotes are doubled so the value stays
            // inside its SQL string literal.
            string noMembre = (No_Membre ?? string.Empty).Replace("'", "''");
            // The WHERE clause keeps the member's rows whose reglement flag, masked, equals one of
            // four listed values or carries a given bit, and whose quarantaine column differs from
            // 1.
            SQLDirectReader reader = new SQLDirectReader(Source.SQLConnection, string.Format("SELECT c.date_vte, c.rg, r.type_reg, r.libelle, c.date_dif,r.flag FROM compte AS c LEFT JOIN reglement AS r ON(r.no_reglement = c.no_reglement) WHERE c.no_membre = '{0}' AND (r.flag & {1} IN('{2}', '{3}', '{4}', '{5}') OR  r.flag & {6} = '{6}') AND c.quarantaine <> '{7}'", new object[] { noMembre, 0x7F80000, 0x380000, 0x400000, 0x500000, 0x480000, 64, 1 }));
            reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(Ventes.OComptes.Compte_DatasTraitment);
            // ContextData must be set before Execute, because the callback casts it back to
            // OComptes to add rows.
            reader.ContextData = ret;
            reader.Execute(Source, new object[0]);
            return ret;
        }

        /// <summary>
        /// Removal is refused because Add only ever increments the counters, and nothing here
        /// decrements them.
        /// </summary>
        public void RemoveAll(Predicate<OCompte> pOCompte)
        {
            throw new Exception("Fonction OComptes non supportée");
        }

        public void RemoveAt(int index)
        {
            throw new Exception("Fonction OComptes non supportée");
        }

        public new void Remove(OCompte OCompte)
        {
            throw new Exception("Fonction OComptes non supportée");
        }

        public void RemoveRange(int index, int count)
        {
            throw new Exception("Fonction OComptes non supportée");
        }

        /// <summary>
        /// Replaces the default ordering with Comp, so sorting always gives newest first.
        /// </summary>
        public new void Sort()
        {
            base.Sort(new Comp());
        }

        public int NBAcompte
        {
            get
            {
                return this._NBAcompte;
            }
        }

        public int NBArrhes
        {
            get
            {
                return this._NBArrhes;
            }
        }

        public decimal TotalAcompte
        {
            get
            {
                return this._TotalAcompte;
            }
        }

        public decimal TotalArrhes
        {
            get
            {
                return this._TotalArrhes;
            }
        }

        public decimal TotalCredit
        {
            get
            {
                return this._TotalCredit;
            }
        }

        public decimal TotalAvoir
        {
            get
            {
                return this._TotalAvoir;
            }
        }

        public decimal TotalCheDifRestant
        {
            get
            {
                return this._TotalCheDifRestant;
            }
        }

        public int NBAvoir
        {
            get
            {
                return this._NBAvoir;
            }
        }

        public int NBCredit
        {
            get
            {
                return this._NBCredit;
            }
        }

        public int NBChequeDif
        {
            get
            {
                return this._NBChequeDif;
            }
        }

        /// <summary>
        /// Negating CompareTo reverses the order, so a sale dated later sorts before an earlier
        /// one, and equal dates compare as 0.
        /// </summary>
        private class Comp : IComparer<OCompte>
        {
            public int Compare(OCompte x, OCompte y)
            {
                return -x.Date_Vte.CompareTo(y.Date_Vte);
            }
        }
    }
}
