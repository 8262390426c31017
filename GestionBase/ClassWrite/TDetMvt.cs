/*
 * Holds a movement detail row: article number, delivered quantity, two sets of purchase and sale
 * prices, two tax factors and a free quantity. Each column setter marks the row modified only when
 * the value really changes. The row can carry an article and a set of purchase-price currencies.
 * When it is written, their instructions come before its own and are linked to it. QteModif,
 * PaModif and No_LibTaille live only in memory and have no change tracking.
 */
using System;
using RepGestionBase.Replication;
using DalvaFen;
using RepGestionSQL;
using GestionBase.ClassWrite.StuctureTable;
using RepGestionBase;
using TemplateObjet;

namespace GestionBase.ClassWrite
{
    public class TDetMvt : TClassWrite
    {
        #region Accesseurs

        /// <summary>
        /// Column setters compare before assigning, so re-setting the same value never turns
        /// _Modifier on.
        /// </summary>
        public int QteGratuite
        {
            get
            {
                return _C_QteGratuite;
            }
            set
            {
                if (_C_QteGratuite != value)
                {
                    _C_QteGratuite = value;
                    _Modifier = true;
                }
            }
        }


        /// <summary>
        /// Plain setter with no _Modifier. Replacing the currency set does not make the row count
        /// as modified; the set is only used when InstructionWrite runs.
        /// </summary>
        public TPaMonnaies PaMonnaies
        {
            get
            {
                return _PaMonnaies;
            }
            set
            {
                _PaMonnaies = value;
            }
        }

        /// <summary>
        /// This property and PaModif and No_LibTaille below are plain fields without the _C_
        /// prefix, and setting them never marks the row modified.
        /// </summary>
        public int QteModif
        {
            get
            {
                return _QteModif;
            }
            set
            {
                _QteModif = value;
            }
        }

        public decimal PaModif
        {
            get
            {
                return _PaModif;
            }
            set
            {
                _PaModif = value;
            }
        }

        public string No_LibTaille
        {
            get
            {
                return _No_LibTaille;
            }
            set
            {
                _No_LibTaille = value;
            }
        }

        public RArticle Article
        {
            get
            {
                return _Article;
            }
        }

        /// <summary>
        /// Number setters lowercase the value before comparing and storing it. A null value throws
        /// on ToLower.
        /// </summary>
        public string No_LigMvt
        {
            get
            {
                return _C_No_LigMvt;
            }
            set
            {
                if (_C_No_LigMvt != value.ToLower())
                {
                    _C_No_LigMvt = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public string No_Article
        {
            get
            {
                return _C_No_Article;
            }
            set
            {
                if (_C_No_Article != value.ToLower())
                {
                    _C_No_Article = value.ToLower();
                    _Modifier = true;
                }
            }
        }

        public int Qt_Liv
        {
            get
            {
                return _C_Qt_Liv;
            }
            set
            {
                if (_C_Qt_Liv != value)
                {
                    _C_Qt_Liv = value;
                    _Modifier = true;
                }
            }
        }

        public decimal PA_HC
        {
            get
            {
                return _C_PA_HC;
            }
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
            get
            {
                return _C_PA;
            }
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
            get
            {
                return _C_PV;
            }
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
            get
            {
                return _C_PA_HC2;
            }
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
            get
            {
                return _C_PA2;
            }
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
            get
            {
                return _C_PV2;
            }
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
            get
            {
                return _C_Taxe1;
            }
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
            get
            {
                return _C_Taxe2;
            }
            set
            {
                if (_C_Taxe2 != value)
                {
                    _C_Taxe2 = value;
                    _Modifier = true;
                }
            }
        }
        #endregion

        #region Composants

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
        internal int _C_QteGratuite;
        
        /// <summary>
        /// The article and currency set start null and are marked NonReaded and NonWrited. They
        /// take part in a write only through InstructionWrite.
        /// </summary>
        [NonReaded, NonWrited]
        internal RArticle _Article = null;
        [NonWrited, NonReaded]
        private TPaMonnaies _PaMonnaies = null;

        /// <summary>
        /// Internal key of the detail row. It stays empty until SetNoInterne assigns it.
        /// </summary>
        internal string _I_No_DetMvt = "";
        private decimal _PaModif = 0;
        private int _QteModif = 0;
        private string _No_LibTaille;
        #endregion

        #region Constructeurs

        public TDetMvt()
            : base()
        {
        }
        #endregion

        #region Fonctions

        /// <summary>
        /// Sets the internal key directly, without touching _Modifier.
        /// </summary>
        public void SetNoInterne(string no_interne)
        {
            _I_No_DetMvt = no_interne;
        }

        /// <summary>
        /// Keeps the article-number column in step with the attached article. Unlike the No_Article
        /// setter, it stores No_Interne as given, without lowercasing. A null Article throws here.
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
        /// Both factors restart at 1. Each TVA rate is added to Taxe1, each TVA_NF rate to Taxe2,
        /// and other tax types are ignored. For example, one TVA tax of rate 0.2 gives Taxe1 = 1.2
        /// and Taxe2 = 1. The reset goes through the setters, so recomputing the same rates still
        /// marks the row modified when a stored factor was not 1.
        /// </summary>
        public void SetTaxes(LTaxes Taxes)
        {
            Taxe1 = 1;
            Taxe2 = 1;

            foreach (LTaxe Taxe in Taxes)
            {
                switch (Taxe.TypeTaxe)
                {
                    case TypeTaxe.TVA:
                        Taxe1 += Taxe.TauxTaxe.Taux;
                        break;
                    case TypeTaxe.TVA_NF:
                        Taxe2 += Taxe.TauxTaxe.Taux;
                        break;
                }
            }
        }

        public override Instructions InstructionWrite()
        {
            Instructions result = new Instructions();

            // The row's own instructions are built first so that Instruction exists for linking,
            // but they are appended to the result last.
            Instructions inst = base.InstructionWrite();
            //Instructions inserted before up to need article


            if (_Article != null)
            {
                // If the article already has an instruction from earlier in the same write, only a
                // link to this row is added. If it has none, the article's instructions are
                // generated, added first and then linked. When this row produced no instruction,
                // the article is neither written nor linked.
                if (_Article.Instruction != null && this.Instruction != null)
                {
                    _Article.Instruction.Liens.Add(Instruction.IdInsttruction);
                }
                else if (_Article.Instruction == null && this.Instruction != null)
                {
                    result.Add(_Article.InstructionWrite());
                    _Article.Instruction.Liens.Add(Instruction.IdInsttruction);
                }

            }

            // The currency set is written whenever it is present. The article is linked to it only
            // when the article, its instruction and the currency instruction all exist.
            if (_PaMonnaies != null)
            {
                result.Add(_PaMonnaies.InstructionWrite());
                if (_Article != null && _Article.Instruction != null && _PaMonnaies.Instruction != null)
                {
                    _Article.Instruction.Liens.Add(_PaMonnaies.Instruction.IdInsttruction);
                }
            }

            // Result order: article instructions, then currency instructions, then this row's own.
            result.Add(inst);

            return result;
        }

        #endregion
    }
}
