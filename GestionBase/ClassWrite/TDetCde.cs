/*
 * Models one order detail line: ordered, delivered, cancelled and free quantities, two sets of
 * purchase and sale prices, and two tax multipliers, plus links to an article and a currency price
 * set. Column setters flag _Modifier only on a real change, while QteModif, PaModif, No_LibTaille
 * and PaMonnaies are plain fields that never flag it. SetArticle and SetTaxes fill columns from
 * related objects. InstructionWrite turns the detail into write instructions, writing the article
 * first when it has no instruction yet and linking the article and the currency prices to this
 * detail's instruction.
 */
using System;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using RepGestionBase.Replication;

namespace GestionBase.ClassWrite
{
    public class TDetCde : TClassWrite
    {
        /// <summary>
        /// The linked article, set only through SetArticle; InstructionWrite uses it to add or link
        /// the article's own instruction.
        /// </summary>
        [NonReaded]
        [NonWrited]
        internal RArticle _Article = null;
        /// <summary>
        /// Price set written alongside the detail; when both have instructions, its instruction is
        /// linked to the article's.
        /// </summary>
        [NonWrited]
        [NonReaded]
        private TPaMonnaies _PaMonnaies = null;

        /// <summary>
        /// Internal number of the detail, assigned from outside through SetNoInterne, which does
        /// not flag _Modifier.
        /// </summary>
        internal string _I_No_DetCde = "";
        internal string _C_No_LigCde;
        internal string _C_No_Article;
        internal Int32 _C_Qt_Cde;
        internal Int32 _C_Qt_Liv;
        internal Int32 _C_Qt_Ann;
        internal decimal _C_PA_HC;
        internal decimal _C_PA;
        internal decimal _C_PV;
        internal decimal _C_PA_HC2;
        internal decimal _C_PA2;
        internal decimal _C_PV2;
        internal decimal _C_Taxe1;
        internal decimal _C_Taxe2;
        internal Int32 _C_QteGratuite;

        /// <summary>
        /// Pending change to quantity and unit purchase price; setting them flags nothing. TEntCde
        /// reads them when it computes the outstanding quantity and amount for its plan
        /// instructions.
        /// </summary>
        private decimal _PaModif = 0;
        private Int32 _QteModif = 0;
        /// <summary>
        /// Passed on as No_LibTaille of the plan level that TEntCde builds for this detail.
        /// </summary>
        private string _No_LibTaille;

        public TDetCde()
            : base()
        {
        }

        public Int32 QteGratuite
        {
            get { return _C_QteGratuite; }
            set
            {
                if (_C_QteGratuite != value)
                {
                    _C_QteGratuite = value;
                    _Modifier = true;
                }
            }
        }

        public TPaMonnaies PaMonnaies
        {
            get { return _PaMonnaies; }
            set
            {
                _PaMonnaies = value;
            }
        }

        public Int32 QteModif
        {
            get { return _QteModif; }
            set
            {
                _QteModif = value;
            }
        }

        public decimal PaModif
        {
            get { return _PaModif; }
            set
            {
                _PaModif = value;
            }
        }

        public string No_LibTaille
        {
            get { return _No_LibTaille; }
            set
            {
                _No_LibTaille = value;
            }
        }

        public void SetNoInterne(string no_interne)
        {
            _I_No_DetCde = no_interne;
        }

        /// <summary>
        /// Stores the article and copies its No_Interne into the article column, flagging a change
        /// only when the number differs; unlike the No_Article setter, the number is copied without
        /// lowercasing.
        /// </summary>
        public void SetArticle(RArticle Article)
        {
            _Article = Article;
            if (_C_No_Article != _Article.No_Interne)
            {
                _C_No_Article = _Article.No_Interne;
                _Modifier = true;
            }
        }

        /// <summary>
        /// Resets both multipliers to 1, then sets each one from the matching tax type as 1 + rate;
        /// other tax types are ignored, and a later tax of the same type overwrites an earlier one.
        /// Example: a TVA rate of 0.2 and no TVA_NF give Taxe1 = 1.2 and Taxe2 = 1.
        /// </summary>
        public void SetTaxes(LTaxes Taxes)
        {
            Taxe1 = 1;
            Taxe2 = 1;
            foreach (LTaxe Taxe in Taxes)
            {
                switch (Taxe.TypeTaxe)
                {
                    case TypeTaxe.TVA: Taxe1 = 1 + Taxe.TauxTaxe.Taux; break;
                    case TypeTaxe.TVA_NF: Taxe2 = 1 + Taxe.TauxTaxe.Taux; break;
                }
            }
        }

        public override Instructions InstructionWrite()
        {
            AutoClean();
            Instructions Instructions = new Instructions();
            // Built before the links below so that this.Instruction exists when its id is read;
            // the returned list itself is appended last.
            Instructions RetourInstructions = base.InstructionWrite();

            if (_Article != null)
            {
                // An article already written just gets this detail's id added to its links. One
                // not written yet is written here first so it has an instruction to link to.
                // Nothing is linked when this detail produced no instruction.
                if (_Article.Instruction != null && this.Instruction != null)
                {
                    _Article.Instruction.Liens.Add(this.Instruction.IdInsttruction);
                }
                else if (_Article.Instruction == null && this.Instruction != null)
                {
                    Instructions.Add(_Article.InstructionWrite());
                    _Article.Instruction.Liens.Add(this.Instruction.IdInsttruction);
                }
            }

            // The price set is always written when present, but it is linked to the article only
            // if both ended up with an instruction.
            if (_PaMonnaies != null)
            {
                Instructions.Add(_PaMonnaies.InstructionWrite());
                if (_Article != null && _Article.Instruction != null && _PaMonnaies.Instruction != null)
                {
                    _Article.Instruction.Liens.Add(_PaMonnaies.Instruction.IdInsttruction);
                }
            }

            // The detail's own instructions go last in the list, after the article and price
            // instructions added above.
            Instructions.Add(RetourInstructions);
            return Instructions;
        }

        public RArticle Article
        {
            get
            {
                return _Article;
            }
        }

        public string No_LigCde
        {
            get { return _C_No_LigCde; }
            set
            {
                // Values are stored and compared in lowercase, so a case-only difference does not
                // flag a change; the value cannot be null because ToLower is called on it.
                if (_C_No_LigCde != value.ToLower())
                {
                    _C_No_LigCde = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public string No_Article
        {
            get { return _C_No_Article; }
            set
            {
                if (_C_No_Article != value.ToLower())
                {
                    _C_No_Article = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public Int32 Qt_Cde
        {
            get { return _C_Qt_Cde; }
            set
            {
                if (_C_Qt_Cde != value)
                {
                    _C_Qt_Cde = value;
                    _Modifier = true;
                }
            }
        }

        public Int32 Qt_Liv
        {
            get { return _C_Qt_Liv; }
            set
            {
                if (_C_Qt_Liv != value)
                {
                    _C_Qt_Liv = value;
                    _Modifier = true;
                }
            }
        }

        public Int32 Qt_Ann
        {
            get { return _C_Qt_Ann; }
            set
            {
                if (_C_Qt_Ann != value)
                {
                    _C_Qt_Ann = value;
                    _Modifier = true;
                }
            }
        }

        public decimal PA_HC
        {
            get { return _C_PA_HC; }
            set
            {
                if (_C_PA_HC != value)
                {
                    _C_PA_HC = value;
                    _Modifier = true;
                }
            }
        }

        public decimal PA
        {
            get { return _C_PA; }
            set
            {
                if (_C_PA != value)
                {
                    _C_PA = value;
                    _Modifier = true;
                }
            }
        }

        public decimal PV
        {
            get { return _C_PV; }
            set
            {
                if (_C_PV != value)
                {
                    _C_PV = value;
                    _Modifier = true;
                }
            }
        }

        public decimal PA_HC2
        {
            get { return _C_PA_HC2; }
            set
            {
                if (_C_PA_HC2 != value)
                {
                    _C_PA_HC2 = value;
                    _Modifier = true;
                }
            }
        }

        public decimal PA2
        {
            get { return _C_PA2; }
            set
            {
                if (_C_PA2 != value)
                {
                    _C_PA2 = value;
                    _Modifier = true;
                }
            }
        }

        public decimal PV2
        {
            get { return _C_PV2; }
            set
            {
                if (_C_PV2 != value)
                {
                    _C_PV2 = value;
                    _Modifier = true;
                }
            }
        }

        public decimal Taxe1
        {
            get { return _C_Taxe1; }
            set
            {
                if (_C_Taxe1 != value)
                {
                    _C_Taxe1 = value;
                    _Modifier = true;
                }
            }
        }

        public decimal Taxe2
        {
            get { return _C_Taxe2; }
            set
            {
                if (_C_Taxe2 != value)
                {
                    _C_Taxe2 = value;
                    _Modifier = true;
                }
            }
        }
    }
}
