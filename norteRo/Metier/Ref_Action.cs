/*
 * Abstract TRefTable base that only forwards its table name to the base constructor.
 */
using LoadResources;

using DalvaFen;


using RepMetier;

namespace norteRo.Metier
{
    public abstract class Ref_Action : TRefTable
    {
        private readonly string _Champ;
        protected Ref_Action(string Table) : base(Table) { }
    }
}
