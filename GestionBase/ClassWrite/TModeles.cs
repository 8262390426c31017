/*
 * Typed collection of TModele models that adds no members of its own to TClassWrites.
 */
using GestionBase.ClassWrite.StuctureTable;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;

namespace GestionBase.ClassWrite
{
    public class TModeles : TClassWrites<TModele>
    {
        #region Constructeurs

        public TModeles()
            : base()
        {
        }
        #endregion
    }
}
