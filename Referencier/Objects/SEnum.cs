/*
 * Enum combo box that edits the Donnee of an InfoParam given as element 0 of an object array. It
 * keeps that array, so reading returns the same wrapper after updating the parameter.
 */
using System;
using AvTextBox;

namespace Referencier.Objects
{
    public class SEnum : AvRControlComboBoxEnum
    {
        public SEnum() : base() {

        }

        public SEnum(Type Enum) : base(Enum) {

        }

        private object[] _Data = null;
        public override object Donnee
        {
            get
            {
                if (_Data != null)
                {
                    // The base value is itself an array whose element 0 holds the chosen enum
                    // value; the next line copies it into the InfoParam.
                    object[] data = (object[])base.Donnee;
                    (_Data[0] as mellaNia.Common.InfoParam).Donnee = data[0];
                }
                return _Data;
            }
            set
            {
                _Data = (object[])value;
                if (_Data != null)
                {
                    object[] data = (object[])base.Donnee;
                    data[0] = (_Data[0] as mellaNia.Common.InfoParam).Donnee;
                    base.Donnee = data;
                }
            }
        }
    }
}
