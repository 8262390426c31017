using LoadResources;

using DalvaFen;
using DalvaFen.Forms;

using RepGestionBase.Designer;
using RepGestionBase.Filters;

using RepMetier;

namespace norteRo.Metier
{
    /// <summary>
    /// Abstract; concrete subclasses supply the table behaviour.
    /// </summary>
    public abstract class Ref_Action : TRefTable
    {
        private readonly string _Champ;
    }
}
