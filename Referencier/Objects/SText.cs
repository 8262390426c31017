/*
 * Text entry control with the same wrapper as SNumeric: setting Donnee shows the InfoParam's
 * value, and reading copies the text back into it.
 */
using Listes;

namespace Referencier.Objects
{
    public class SText : EditBoxSaisie
    {
        private object[] _Data = null;

        public override object Donnee
        {
            get
            {
                if (_Data != null) (_Data[0] as mellaNia.Common.InfoParam).Donnee = base.Donnee;
                return _Data;
            }
            set
            {
                _Data = (object[])value;
                if (_Data != null) base.Donnee = (_Data[0] as mellaNia.Common.InfoParam).Donnee;
            }
        }
    }
}
