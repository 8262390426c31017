/*
 * Typed collection of TThemeModele links. TModele checks IsCreateInstruction on it before
 * rewriting a model's theme links.
 */
using RepGestionBase.Replication;
using DalvaFen;
using RepGestionSQL;
using GestionBase.ClassWrite.StuctureTable;
using RepGestionBase;
using TemplateObjet;

namespace GestionBase.ClassWrite
{
    public class TThemeModeles : TClassWrites<TThemeModele>
    {
        #region Constructeurs

        public TThemeModeles()
            : base()
        {
        }
        #endregion
    }
}
