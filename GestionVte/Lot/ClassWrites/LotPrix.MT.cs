/*
 * TLotPrix is one price row of a lot: a lot number, an article number and a price, plus its
 * components and the RArticle built with it. Each setter marks _Modifier only when the value
 * changes, and SetNoInterne sets the internal number without marking a change. Its write is the
 * base write followed by linking the article's instruction to its own.
 */
using GestionBase.ClassWrite;
using DalvaFen;
using RepGestionSQL;
using GestionBase;
using RepGestionBase.Replication;

namespace GestionVte.Lot.ClassWrites
{
    public class TLotPrixs : TClassWrites<TLotPrix> { }

    public class TLotPrix : TClassWrite
    {
        internal string _I_No_LotPrix = "";
        private TLotComposants _LotComposants = new TLotComposants();

        [NonWrited]
        private RArticle _Article = null;
        /// <summary>
        /// These hide base members of the same name and start null; GenerationInstruction sets them
        /// from the entry, where "" is the default.
        /// </summary>
        internal new string _C_No_Lot = null;
        internal new string _C_No_Article = null;
        internal decimal _C_Pv = 0;


        public RArticle Article
        {
            get { return _Article; }
            set { _Article = value; }
        }

        public TLotComposants LotComposants
        {
            get { return _LotComposants; }
        }

        public string No_Lot
        {
            get { return _C_No_Lot; }
            set
            {
                if (_C_No_Lot != value)
                {
                    _Modifier = true;
                    _C_No_Lot = value;
                };
            }
        }
        public string No_Article
        {
            get { return _C_No_Article; }
            set
            {
                if (_C_No_Article != value)
                {
                    _Modifier = true;
                    _C_No_Article = value;
                };
            }
        }

        public decimal Pv
        {
            get { return _C_Pv; }
            set
            {
                if (_C_Pv != value)
                {
                    _Modifier = true;
                    _C_Pv = value;
                };
            }
        }

        public void SetNoInterne(string No_Interne)
        {
            _I_No_LotPrix = No_Interne;
        }

        public override Instructions InstructionWrite()
        {
            Instructions Instructions = new Instructions();
            // The base write runs first so that Instruction is set before the link below reads it.
            // If the article has not been written yet, no link is added.
            Instructions.Add(base.InstructionWrite());
            // Links the article's insert to this price's instruction, when both got one.
            if (_Article != null && _Article.Instruction != null && Instruction != null)
            {
                _Article.Instruction.Liens.Add(Instruction.IdInsttruction);
            }
            return Instructions;
        }
    }
}
