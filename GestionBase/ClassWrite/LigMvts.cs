/*
 * Models one detail line of a stock movement, with RDetMvts as its typed collection. Persistent
 * values sit in _C_ fields whose setters mark the record modified only when the value changes. The
 * order link, quantity and price corrections, currency price and article are side data that
 * InstructionWrite turns into extra instructions. It emits the article and currency-price
 * instructions before the line's own, links them through Liens, and attaches an order update when
 * No_DetCde is set.
 */
using System;

using DalvaFen;
using RepGestionSQL;
using RepGestionBase.Replication;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Conteneur de détail de mouvement permettant de spécifier une autre aliase de table pour la construction de la requette
    /// </summary>
    /// <remarks>
    /// <review>27/05/2007</review>
    /// </remarks>
    public class RDetMvts : TClassWrites<RDetMvt> { }

    /// <summary>
    /// Classe permettant de modéliser un détail de ligne de mouvement
    /// </summary>
    /// <remarks>
    /// <review>27/05/2007</review>
    /// </remarks>
    public class RDetMvt : TClassWrite
    {
        internal string _C_No_LigMvt;
        internal string _C_No_Article;
        internal int _C_Qt_Liv;
        internal decimal _C_PA_HC;
        internal decimal _C_PA;
        internal decimal _C_PV;
        internal decimal _C_PA_HC2;
        internal decimal _C_PA2;
        internal decimal _C_PV2;
        internal decimal _C_Taxe1;
        internal decimal _C_Taxe2;
        /// <summary>
        /// The properties from here down to No_DetCde write their backing fields directly and never
        /// set _Modifier.
        /// </summary>
        public TPaMonnaies PaMonnaies
        {
            get { return _PaMonnaies; }
            set { _PaMonnaies = value; }
        }
        public Boolean Reliquat
        {
            get { return _Reliquat; }
            set { _Reliquat = value; }
        }
        public int QteModif
        {
            get { return _QteModif; }
            set { _QteModif = value; }
        }
        public decimal PaModif
        {
            get { return _PaModif; }
            set { _PaModif = value; }
        }
        private string _No_LibTaille;
        public string No_LibTaille
        {
            get { return _No_LibTaille; }
            set { _No_LibTaille = value; }
        }
        /// <summary>
        /// Empty means there is no linked order detail; any other value makes InstructionWrite add
        /// an InstMajCde.
        /// </summary>
        private string _No_DetCde = "";
        public string No_DetCde
        {
            get { return _No_DetCde; }
            set { _No_DetCde = value; }
        }
        /// <summary>
        /// Excluded from reading and writing as a column; the article is written only through its
        /// own InstructionWrite call.
        /// </summary>
        [NonWrited, NonReaded]
        internal RArticle _Article = null;
        public RArticle Article
        {
            get { return _Article; }
        }
        /// <summary>
        /// Replaces the article and copies its No_Interne into the column value exactly as given,
        /// without the lowercasing that No_Article applies; a null article throws.
        /// </summary>
        public void SetArticle(RArticle Article)
        {
            _Article = Article;
            if (_C_No_Article != _Article.No_Interne) { _C_No_Article = _Article.No_Interne; _Modifier = true; }
        }
        public string No_LigMvt
        {
            get { return _C_No_LigMvt; }
            set
            {
                if (_C_No_LigMvt != value.ToLower()) { _C_No_LigMvt = value.ToLower(); _Modifier = true; }
            }
        }
        public string No_Article
        {
            get { return _C_No_Article; }
            set
            {
                if (_C_No_Article != value.ToLower()) { _C_No_Article = value.ToLower(); _Modifier = true; }
            }
        }

        public int Qt_Liv
        {
            get { return _C_Qt_Liv; }
            set
            {
                if (_C_Qt_Liv != value) { _C_Qt_Liv = value; _Modifier = true; }
            }
        }
        public decimal PA_HC
        {
            get { return _C_PA_HC; }
            set
            {
                if (_C_PA_HC != value) { _C_PA_HC = value; _Modifier = true; }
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
        public decimal PV
        {
            get { return _C_PV; }
            set
            {
                if (_C_PV != value) { _C_PV = value; _Modifier = true; }
            }
        }
        public decimal PA_HC2
        {
            get { return _C_PA_HC2; }
            set
            {
                if (_C_PA_HC2 != value) { _C_PA_HC2 = value; _Modifier = true; }
            }
        }
        public decimal PA2
        {
            get { return _C_PA2; }
            set
            {
                if (_C_PA2 != value) { _C_PA2 = value; _Modifier = true; }
            }
        }
        public decimal PV2
        {
            get { return _C_PV2; }
            set
            {
                if (_C_PV2 != value) { _C_PV2 = value; _Modifier = true; }
            }
        }
        public decimal Taxe1
        {
            get { return _C_Taxe1; }
            set
            {
                if (_C_Taxe1 != value) { _C_Taxe1 = value; _Modifier = true; }
            }
        }
        public decimal Taxe2
        {
            get { return _C_Taxe2; }
            set
            {
                if (_C_Taxe2 != value) { _C_Taxe2 = value; _Modifier = true; }
            }
        }
        /// <summary>
        /// Passed to InstMajCde. Set it with SetNo_Detmvt before InstructionWrite, otherwise the
        /// empty default is sent.
        /// </summary>
        internal string _I_No_DetMvt = "";

        private decimal _PaModif = 0;
        private int _QteModif = 0;
        [NonReaded, NonWrited]
        private TPaMonnaies _PaMonnaies = null;
        /// <summary>
        /// Defaults to true and is passed unchanged to InstMajCde.
        /// </summary>
        private bool _Reliquat = true;
        public RDetMvt()
        {

        }
        /// <summary>
        /// Rebuilds both multipliers from scratch. Each starts at 1, Taxe1 gains the rate of every
        /// TVA tax and Taxe2 that of every TVA_NF tax, and other types are ignored. Example: one
        /// TVA at 0.2 and no TVA_NF give Taxe1 1.2 and Taxe2 1, while an empty list gives 1 and 1.
        /// </summary>
        public void SetTaxes(LTaxes Taxes)
        {
            Taxe1 = 1; Taxe2 = 1; ;
            foreach (LTaxe tx in Taxes)
            {
                switch (tx.TypeTaxe)
                {
                    case TypeTaxe.TVA:
                        Taxe1 += tx.TauxTaxe.Taux;
                        break;
                    case TypeTaxe.TVA_NF:
                        Taxe2 += tx.TauxTaxe.Taux;
                        break;
                }
            }
        }
        public override Instructions InstructionWrite()
        {
            AutoClean();
            Instructions _ListInstruction = new Instructions();
            // ins holds this line's own instructions and is added last, so the returned list runs
            // article, then currency price, then this line.
            Instructions ins = base.InstructionWrite();
            if (_Article != null)
            {
                _ListInstruction.Add(_Article.InstructionWrite());
                // The article's instruction gets a link to this line's instruction id, and only
                // when both instructions exist.
                if (_ListInstruction.Count > 0 && _Article.Instruction != null && Instruction != null)
                {
                    _Article.Instruction.Liens.Add(Instruction.IdInsttruction);
                }
            }
            if (_PaMonnaies != null)
            {
                _ListInstruction.Add(_PaMonnaies.InstructionWrite());
                if (_Article != null && _Article.Instruction != null
                    && _PaMonnaies.Instruction != null)
                {
                    // The currency price is linked from the article's instruction, not from this
                    // line, so without an article it stays unlinked.
                    _Article.Instruction.Liens.Add(_PaMonnaies.Instruction.IdInsttruction);
                }
            }
            if (_No_DetCde != "")
            {
                InstMajCde majcde = new InstMajCde(_No_DetCde, Qt_Liv, QteModif, _I_No_DetMvt,_Reliquat);
                // The order update is attached as a child of this line's instruction when there is
                // one; otherwise it is appended to ins as a separate step.
                if (Instruction != null)
                {
                    Instruction.Instructions.Add(majcde);
                }
                else
                {
                    ins.Add(majcde);
                }
            }
            _ListInstruction.Add(ins);

            return _ListInstruction;
        }
        /// <summary>
        /// Stores the id that InstructionWrite later passes to InstMajCde, with no change tracking.
        /// </summary>
        public void SetNo_Detmvt(string No_DetMvt)
        {
            _I_No_DetMvt = No_DetMvt;
        }
    }
}
