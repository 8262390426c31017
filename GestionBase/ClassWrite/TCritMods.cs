/*
 * Typed collection of TCritMod criteria; TModele keeps one and walks it in ListCrit.
 */
using RepGestionBase.Replication;
using DalvaFen;
using RepGestionSQL;
using GestionBase.ClassWrite.StuctureTable;
using RepGestionBase;
using TemplateObjet;

namespace GestionBase.ClassWrite
{
    public class TCritMods : TClassWrites<TCritMod>
    {
        #region Constructeurs

        public TCritMods()
            : base()
        {
        }
        #endregion
    }
}
