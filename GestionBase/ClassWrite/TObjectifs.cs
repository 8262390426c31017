/*
 * Loads one store's objective rows for a date range and indexes them by date for lookup.
 */
using System;
using System.Collections.Generic;
using RepGestionBase;
using RepGestionSQL;
using DalvaFen;

namespace GestionBase.ClassWrite
{
    public class TObjectifs : TClassWrites<TObjectif> 
    {
        /// <summary>
        /// Filled only by CreateObjectifs; the indexer returns null for a date that is not present.
        /// </summary>
        private Dictionary<DateTime, TObjectif> _HashCache = new Dictionary<DateTime, TObjectif>();
        
        public TObjectif this[DateTime Date]
        {
            get
            {
                if (_HashCache.ContainsKey(Date))
                    return _HashCache[Date];
                else
                    return null;
            }
        }

        public static TObjectifs CreateObjectifs(string No_Mag, DateTime PeriodStart, DateTime PeriodEnd, SQLDirectReader Source)
        {
            TObjectifs Objectifs = new TObjectifs();
            Objectifs.Traitment = Source;
            // Both date bounds are inclusive. Each loaded row is then keyed on its Date_Vte, so
            // two rows with the same date make Dictionary.Add throw.
            Objectifs.Read(string.Format("objectif.no_magasin = '{0}' AND objectif.date_vte >= '{1}' AND objectif.date_vte <= '{2}'", (No_Mag ?? "").Replace("'", "''"),
                StringSQL.FormatSQLDate(PeriodStart),
                StringSQL.FormatSQLDate(PeriodEnd)));
            foreach (TObjectif Objectif in Objectifs)
                Objectifs._HashCache.Add(Objectif._C_Date_Vte, Objectif);

            return Objectifs;
        }
    }
}
