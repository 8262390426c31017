/*
 * Typed TClassWrites collection of TLibTaille items with only a parameterless constructor.
 */
using System.Net.NetworkInformation;

namespace GestionBase.ClassWrite
{
    #region TLibTailles
    public class TLibTailles : TClassWrites<TLibTaille>
    {
        public TLibTailles()
            : base() { }
    }
    #endregion
}
