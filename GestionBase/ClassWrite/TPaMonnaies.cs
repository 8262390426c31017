/*
 * Holds an article's purchase price (PA) and purchase price excluding charges (Pa_HC) in a
 * currency, and turns them into one write instruction. Each setter flags _Modifier only when the
 * value really changes. InstructionWrite then either inserts-or-updates the row, when No_Interne
 * is empty, or updates the row with that number.
 */
using RepGestionSQL;
using DalvaFen;
using RepGestionBase.Replication;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Classe permettant de connaitre les PA et PAHC des articles en monnaie
    /// </summary>
    public class TPaMonnaies : TClassWrite
    {
        internal string _C_No_Article;
        internal string _C_No_Monnaies;
        internal decimal _C_Pa_HC;
        internal decimal _C_PA;
        public string No_Article
        {
            get { return _C_No_Article; }
            set
            {
                // Assigning the value already held leaves _Modifier untouched, so the row is not
                // marked as changed.
                if (_C_No_Article != value) { _C_No_Article = value; _Modifier = true; }
            }
        }
        public string No_Monnaies
        {
            get { return _C_No_Monnaies; }
            set
            {
                if (_C_No_Monnaies != value) { _C_No_Monnaies = value; _Modifier = true; }
            }
        }
        public decimal Pa_HC
        {
            get { return _C_Pa_HC; }
            set
            {
                if (_C_Pa_HC != value) { _C_Pa_HC = value; _Modifier = true; }
            }
        }
        public decimal PA
        {
            get { return _C_PA; }
            set
            {
                if (_C_PA != value) { _C_PA = value; _Modifier = true; }
            }
        }
        public void SetNo_Interne(string No_Interne)
        {
            _I_No_PaMonnaies = No_Interne;
        }
        public override Instructions InstructionWrite()
        {
            AutoClean();
            Instructions inss = new Instructions();
            if (IsCreateInstruction())
            {
                Fields fields = new Fields();
                this.AutoFields(fields);
                Instruction i = null;
                if (No_Interne.Length == 0)
                {
                    // With no internal number, InstInsToUpdate is given only the fields collected
                    // by AutoFields.
                    i = new InstInsToUpdate(GetNameTable(), fields);
                }
                else
                {
                    // The first entry of _ListChamps is given the internal number, so the update
                    // carries its own key among the fields.
                    fields.Add(new Field(this._ListChamps[0].Name, No_Interne));
                    i = new InstructionUpdate(GetNameTable(), fields, No_Interne);
                }

                // The instruction is both kept in _Instruction and returned in inss.
                this._Instruction = i;
                inss.Add(i);
                OnInstructionsRenderer(i.Instructions);
                InsertList(i.Instructions);
            }
            else
            {
                // When no instruction is created, the empty list still goes through
                // OnInstructionsRenderer and InsertList.
                OnInstructionsRenderer(inss);
                InsertList(inss);
            }
            return inss;
        }
        internal string _I_No_PaMonnaies = "";
        public decimal PaModif = 0;
    }
}
