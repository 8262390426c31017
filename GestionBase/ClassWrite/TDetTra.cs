/*
 * Transfer detail lines: one article size with its source and destination quantities, purchase and
 * sale prices, and tax multipliers. String setters lowercase their value before comparing or
 * storing it. QteModif and PaModif are plain working values that never set _Modifier; the transfer
 * line and header read them when building stock-cost movements. InstructionWrite can write an
 * attached article ahead of the detail and link the two instructions.
 */
using System;
using DalvaFen;
using TemplateObjet;
using RepGestionSQL;
using RepGestionBase;
using RepGestionBase.Replication;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Collection of transfer details; it adds nothing to TClassWrites.
    /// </summary>
    public class TDetTras : TClassWrites<TDetTra>
    {

    }

    public class TDetTra : TClassWrite
    {
        internal string _I_No_DetTra = "";

        internal string _C_No_LigTra;
        public string No_LigTra
        {
            get { return _C_No_LigTra; }
            set
            {
                // The value is lowercased before the comparison, so "ABC" over "abc" is not a
                // change. A null value cannot be lowercased.
                if (_C_No_LigTra != value.ToLower())
                {
                    _C_No_LigTra = value.ToLower();
                    _Modifier = true;
                }            
            }
        }

        internal string _C_No_ArticleC;
        public string No_ArticleC
        {
            get { return _C_No_ArticleC; }
            set
            {
                if (_C_No_ArticleC != value.ToLower())
                {
                    _C_No_ArticleC = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        internal string _C_No_ArticleD;
        public string No_ArticleD
        {
            get { return _C_No_ArticleD; }
            set
            {
                if (_C_No_ArticleD != value.ToLower())
                {
                    _C_No_ArticleD = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        internal int _C_Qt_T = 0;
        public int Qt_T
        {
            get { return _C_Qt_T; }
            set
            {
                if (_C_Qt_T != value)
                {
                    _C_Qt_T = value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Quantity already counted for this detail. TEntTra and TLigTra subtract it when computing
        /// movements; changing it does not set _Modifier.
        /// </summary>
        int _QteModif = 0;
        public int QteModif
        {
            get { return _QteModif; }
            set { _QteModif = value; }
        }

        /// <summary>
        /// The size label is NonWrited. No_LibTaille reads and writes through it, and the
        /// constructor joins it through the article.
        /// </summary>
        [NonWrited]
        private TLibTaille _LibTaille = new TLibTaille(); 
        public string No_LibTaille
        {
            get { return _LibTaille.No_LibTaille; }
            set { _LibTaille.No_LibTaille = value; }
        }

        internal int _C_Qt_D = 0;
        public int Qt_D
        {
            get { return _C_Qt_D; }
            set
            {
                if (_C_Qt_D != value)
                {
                    _C_Qt_D = value;
                    _Modifier = true;
                }
            }
        }

        internal int _C_Qt_A = 0;
        public int Qt_A
        {
            get { return _C_Qt_A; }
            set
            {
                if (_C_Qt_A != value)
                {
                    _C_Qt_A = value;
                    _Modifier = true;
                }
            }
        }

        internal decimal _C_PAD = new decimal(0);
        public decimal PAD
        {
            get { return _C_PAD; }
            set
            {
                if (_C_PAD != value)
                {
                    _C_PAD = value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Unit purchase price that goes with QteModif, also kept out of _Modifier tracking.
        /// </summary>
        decimal _PaModif = new decimal(0);
        public decimal PaModif
        {
            get { return _PaModif; }
            set { _PaModif = value; }
        }

        internal decimal _C_PVD = new decimal(0);
        public decimal PVD
        {
            get { return _C_PVD; }
            set
            {
                if (_C_PVD != value)
                {
                    _C_PVD = value;
                    _Modifier = true;
                }
            }
        }

        internal decimal _C_PAC = new decimal(0);
        public decimal PAC
        {
            get { return _C_PAC; }
            set
            {
                if (_C_PAC != value)
                {
                    _C_PAC = value;
                    _Modifier = true;
                }
            }
        }

        internal decimal _C_PVC = new decimal(0);
        public decimal PVC
        {
            get { return _C_PVC; }
            set
            {
                if (_C_PVC != value)
                {
                    _C_PVC = value;
                    _Modifier = true;
                }
            }
        }

        internal decimal _C_TaxeD1 = new decimal(0);
        public decimal TaxeD1
        {
            get { return _C_TaxeD1; }
            set
            {
                if (_C_TaxeD1 != value)
                {
                    _C_TaxeD1 = value;
                    _Modifier = true;
                }
            }
        }

        internal decimal _C_TaxeD2 = new decimal(0);
        public decimal TaxeD2
        {
            get { return _C_TaxeD2; }
            set
            {
                if (_C_TaxeD2 != value)
                {
                    _C_TaxeD2 = value;
                    _Modifier = true;
                }
            }
        }
        
        internal decimal _C_TaxeC1 = new decimal(0);
        public decimal TaxeC1
        {
            get { return _C_TaxeC1; }
            set
            {
                if (_C_TaxeC1 != value)
                {
                    _C_TaxeC1 = value;
                    _Modifier = true;
                }
            }
        }

        internal decimal _C_TaxeC2 = new decimal(0);
        public decimal TaxeC2
        {
            get { return _C_TaxeC2; }
            set
            {
                if (_C_TaxeC2 != value)
                {
                    _C_TaxeC2 = value;
                    _Modifier = true;
                }
            }
        }

        /// <summary>
        /// Tagged NonReaded and NonWrited, so it is only set by SetArticle. When set, it is written
        /// ahead of this detail in InstructionWrite.
        /// </summary>
        [NonReaded, NonWrited]
        internal RArticle _Article = null;
        public RArticle Article
        {
            get { return _Article; }
        }

        /// <summary>
        /// Stores the article and copies its No_Interne straight into _C_No_ArticleC. This skips
        /// the setter, so the value is neither lowercased nor flagged in _Modifier.
        /// </summary>
        public void SetArticle(RArticle article)
        {
            _Article = article;
            _C_No_ArticleC = article.No_Interne;
        }

        /// <summary>
        /// Sets the record's own number directly, without any change tracking.
        /// </summary>
        public void SetNoInterne(string no_interne)
        {
            _I_No_DetTra = no_interne;
        }

        /// <summary>
        /// Turns tax lists into multipliers that start at 1: TVA rates add to slot 1, TVA_NF rates
        /// add to slot 2, and every other tax type is ignored. A TVA taxe with Taux 0.2 gives 1.2;
        /// two TVA taxes of 0.1 and 0.05 give 1.15. An empty list leaves 1.
        /// </summary>
        public void SetTaxes(LTaxes TaxesD, LTaxes TaxesC)
        {
            TaxeD1 = 1;
            TaxeD2 = 1;
            TaxeC1 = 1;
            TaxeC2 = 1;
            LTaxe _Taxe;

            foreach (LTaxe _T in TaxesD)
            {
                _Taxe = _T;
                switch (_Taxe.TypeTaxe)
                {
                    case DalvaFen.TypeTaxe.TVA:
                        TaxeD1 += _Taxe.TauxTaxe.Taux;
                    break;

                    case DalvaFen.TypeTaxe.TVA_NF:
                        TaxeD2 += _Taxe.TauxTaxe.Taux;
                    break;
                }
            }
            foreach (LTaxe _T in TaxesC)
            {
                _Taxe = _T;
                switch (_Taxe.TypeTaxe)
                {
                    case DalvaFen.TypeTaxe.TVA:
                        TaxeC1 += _Taxe.TauxTaxe.Taux;
                    break;
                    
                    case DalvaFen.TypeTaxe.TVA_NF:
                        TaxeC2 += _Taxe.TauxTaxe.Taux;
                    break;
                }
            }
        }

        /// <summary>
        /// Joins the article through no_articlec, and then joins the size label through that
        /// article's no_libtaille.
        /// </summary>
        public TDetTra()
        {
            AddJoin = "LEFT JOIN article ON(article.no_article = dettra.no_articlec)";
            _LibTaille.AddOn = "libtaille.no_libtaille = article.no_libtaille";
        }

        /// <summary>
        /// Returns the attached article's instructions first and this detail's own instructions
        /// last. AutoClean runs before the base class builds the detail instruction.
        /// </summary>
        public override Instructions InstructionWrite()
        {
            this.AutoClean();

            Instructions _Instructions = new Instructions();
            Instructions _IT = base.InstructionWrite();

            if (_Article != null)
            {
                _Article.Transfert = true;
                _Instructions.Add(_Article.InstructionWrite());

                // Links the article's instruction to this detail's instruction id, but only when
                // both instructions exist.
                if (_Instructions.Count > 0 && _Article.Instruction != null && Instruction != null)
                    _Article.Instruction.Liens.Add(Instruction.IdInsttruction);
            }

            _Instructions.Add(_IT);
            return _Instructions;
        }
    }
}
