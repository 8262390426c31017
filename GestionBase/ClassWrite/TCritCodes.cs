/*
 * Declares the criterion-code record TCritCode and its collection TCritCodes, both built on the
 * shared write base classes. The record keeps three string keys and a CCode object. Each key
 * setter raises _Modifier only when the new value differs from the stored one, so assigning an
 * unchanged value leaves the record unflagged.
 */
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionBase;
using RepGestionSQL;

namespace GestionBase.ClassWrite
{
    public class TCritCodes : TClassWrites<TCritCode> 
    {
    }

    public class TCritCode : TClassWrite
    {

        internal string _I_No_Code = "";
        internal string _C_No_LibTaille;
        internal string _C_No_CritMod;

        /// <summary>
        /// Created with the record and never replaced, so the CCode getter returns the same object
        /// for the record's whole lifetime.
        /// </summary>
        internal CCode _CCode = new CCode();

        public TCritCode()
        {
            
        }

        public CCode CCode
        {
            get { return _CCode; }
        }
     
        internal string No_Code
        {
            get { return _I_No_Code; }
            set
            {
                if (_I_No_Code != value)
                {
                    _I_No_Code = value;
                    _Modifier = true;
                }
            }
        }

        internal string No_LibTaille 
        {
            get { return _C_No_LibTaille; }
            set
            {
                if (_C_No_LibTaille != value)
                {
                    _C_No_LibTaille = value;
                    _Modifier = true;
                }
            }
        }

        internal string No_CritMod 
        {
            get { return _C_No_CritMod; }
            set
            {
                if (_C_No_CritMod != value)
                {
                    _C_No_CritMod = value;
                    _Modifier = true;
                }
            }
        }

      
    }
}
