/*
 * Typed collection of RLigMvt lines that adds no members of its own to TClassWrites.
 */
using RepGestionBase.Replication;
using DalvaFen;
using RepGestionSQL;
using GestionBase.ClassWrite.StuctureTable;
using RepGestionBase;
using TemplateObjet;

namespace GestionBase.ClassWrite
{
    public class RLigMvts : TClassWrites<RLigMvt>
    {
        #region Constructeurs

        public RLigMvts()
            : base()
        {
        }
        #endregion
    }
}
