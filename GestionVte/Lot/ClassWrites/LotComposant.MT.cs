/*
 * TLotComposant carries the fields of one component row. Each public setter sets _Modifier only
 * when the new value differs, while SetNoInterne stores the internal number without marking a
 * change.
 */
using GestionBase.ClassWrite;
using RepGestionBase;
using DalvaFen;

namespace GestionVte.Lot.ClassWrites
{
    public class TLotComposants : TClassWrites<TLotComposant> { }

    public class TLotComposant : TClassWrite
    {
        /// <summary>
        /// These hide base members of the same name and start null, so assigning null leaves
        /// _Modifier unset while assigning "" counts as a change.
        /// </summary>
        internal new string _C_No_LotPrix = null;
        internal new string _C_No_CritMod = null;
        internal string _I_No_LotComposant = "";
        /// <summary>
        /// This starts as "%nil%", so a component whose size is never set keeps that value rather
        /// than null or empty.
        /// </summary>
        internal string _C_No_LibTaille = "%nil%";
        internal int _C_Qte = 0;

        public string No_LotPrix
        {
            get { return _C_No_LotPrix; }
            set
            {
                if (_C_No_LotPrix != value)
                {
                    _Modifier = true;
                    _C_No_LotPrix = value;
                };
            }
        }
        public string No_CritMod
        {
            get { return _C_No_CritMod; }
            set
            {
                // This compares through the getter, which has the same effect as reading the
                // field.
                if (No_CritMod != value)
                {
                    _Modifier = true;
                    _C_No_CritMod = value;
                };
            }
        }
        public string No_LibTaille
        {
            get { return _C_No_LibTaille; }
            set
            {
                if (_C_No_LibTaille != value)
                {
                    _Modifier = true;
                    _C_No_LibTaille = value;
                };
            }
        }
        public int Qte
        {
            get { return _C_Qte; }
            set
            {
                if (_C_Qte != value)
                {
                    _Modifier = true;
                    _C_Qte = value;
                };
            }
        }

        /// <summary>
        /// An empty number is what GenerationInstruction passes for a component with no saved row.
        /// </summary>
        public void SetNoInterne(string No_Interne)
        {
            _I_No_LotComposant = No_Interne;
        }

    }
}
