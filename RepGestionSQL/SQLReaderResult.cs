using System;

namespace RepGestionSQL
{
    using System.Data;
    /// <summary>
    /// Only the member matching Query.Type is set; the others keep their defaults (null or 0).
    /// </summary>
    public class SQLReaderResult
    {
        /// <summary>
        /// Requette SQL ayant généré ce retour
        /// </summary>
        public readonly SQLQuery Query = null;

        /// <summary>
        /// Objet dataReader
        /// </summary>
        public readonly IDataReader DataReader = null;

        /// <summary>
        /// nombre de ligne impacté
        /// </summary>
        public readonly int SqlNbRowAltered = 0;

        /// <summary>
        /// retour de la requette en forme scalaire
        /// </summary>
        public readonly object ScalarResult = null;

        /// <summary>
        /// Données affectées arbitrairement
        /// </summary>
        public object TraitmentData = null;

        public SQLReaderResult(SQLQuery Query, object Obj)
        {
            this.Query = Query;
            switch (Query.Type)
            {
                // The reader comes from TraitmentQuery, which closes it once the handlers return.
                case TypeQuery.Query: DataReader = Obj is IDataReader ? new SQLDataReaderConversion((IDataReader)Obj) : null; break;
                // A non-query return value must be an int, otherwise the cast throws. Providers
                // may return -1 for statements that do not count rows.
                case TypeQuery.NonQuery: SqlNbRowAltered = (int)Obj; break;
                case TypeQuery.Scalar: ScalarResult = Obj; break;
            }
        }
    }
}
