/*
 * Links a card to one code record, keeping both the code's number and the code object. Writing
 * yields a link insert that is registered on the code's own instruction when the code has no
 * number yet.
 */
using RepGestionBase.Replication;
using DalvaFen;

namespace GestionBase.ClassWrite
{
    public class TCodeCartes : TClassWrites<TCodeCarte>
    {

    }

    public class TCodeCarte : TClassWrite
    {
        internal string _I_No_Code = "";
        internal string _C_No_Carte;
        internal TCode _Code = new TCode();

        public TCode Code { get { return _Code; } }

        public string No_Code { get { return _I_No_Code; } set { if (_I_No_Code != value) { _I_No_Code = value; _Modifier = true; } } }
        public string No_Carte { get { return _C_No_Carte; } set { if (_C_No_Carte != value) { _C_No_Carte = value; _Modifier = true; } } }

        /// <summary>
        /// Always replaces the code object, but raises the modified mark only when the number
        /// differs. Another object with the same number is not a change.
        /// </summary>
        public void SetCode(TCode Code)
        {
            _Code = Code;
            if (_I_No_Code != Code.No_Interne)
            {
                _I_No_Code = Code.No_Interne;
                _Modifier = true;
            }
        }

        public override Instructions InstructionWrite()
        {
            Instructions x = new Instructions();
            InstInsLien Lien = new InsCodeLienClient(new Field[] { new Field("No_Carte", _C_No_Carte), new Field("No_Code", _I_No_Code) });
            // A null, empty or %nil% number means the code is not stored yet. The link's id is
            // added to the code instruction's Liens list.
            if (_I_No_Code == null || _I_No_Code == "" || _I_No_Code == "%nil%")
            {
                _Code.Instruction.Liens.Add(Lien.IdInsttruction);
            }
            x.Add(Lien);
            return x;
        }
    }
}
