/*
 * Typed collection of TDetMvt detail rows that adds no members of its own to TClassWrites.
 */
using RepGestionBase.Replication;
using DalvaFen;
using RepGestionSQL;
using GestionBase.ClassWrite.StuctureTable;
using RepGestionBase;
using TemplateObjet;

namespace GestionBase.ClassWrite
{
    public class TDetMvts : TClassWrites<TDetMvt>
    {
        #region Constructeurs

        public TDetMvts()
            : base()
        {
        }
        #endregion
    }
}
