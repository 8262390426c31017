/*
 * Models an article row as a TClassWrite whose _C_ fields are its columns and _I_No_Article its
 * key. Each property setter stores a new value and sets _Modifier only when it differs from the
 * current one. InstructionWrite turns the object into a creation instruction, leaving out pamp and
 * qsm unless PasDePAMP or PasDeQSM is cleared, with Transfert choosing the insert instruction
 * type. Instructions of linked objects are then added by InsertList, after the renderer hook has
 * run.
 */
using System;
using System.Collections.Generic;

using DalvaFen;
using RepGestionSQL;
using RepGestionBase.Replication;

namespace GestionBase.ClassWrite
{    
    /// <summary>
    /// Conteneur des Article permettant de spécifier une autre aliase de table pour la construction de la requette
    /// </summary>
    /// <remarks>
    /// <review>27/05/2007</review>
    /// </remarks>
    public class RArticles : TClassWrites<RArticle> { }

    /// <summary>
    /// Classe permettant de modéliser un artcile
    /// </summary>
    /// <remarks>
    /// <review>27/05/2007</review>
    /// </remarks>

    public class RArticle : TClassWrite
    {
        internal string _C_No_Critmod;
        internal string _C_No_Magasin;
        internal string _C_No_LibTaille;
        internal decimal _C_PA_HC;
        internal decimal _C_PA;
        internal decimal _C_PAMP;
        internal int _C_QSM;
        public decimal PVA
        {
            get { return _C_PVA; }
            set
            {
                if (_C_PVA != value) { _C_PVA = value; _Modifier = true; }
            }
        }
        public string No_LibTaille
        {
            get { return _C_No_LibTaille; }
            set
            {
                if (_C_No_LibTaille != value) { _C_No_LibTaille = value; _Modifier = true; }
            }
        }
        public string No_Magasin
        {
            get { return _C_No_Magasin; }
            set
            {
                if (_C_No_Magasin != value) { _C_No_Magasin = value; _Modifier = true; }
            }
        }
        /// <summary>
        /// The critère key is kept in lower case, so the same key written in another case does not
        /// count as a change; a null value throws on ToLower.
        /// </summary>
        public string No_Critmod
        {
            get { return _C_No_Critmod; }
            set
            {
                if (_C_No_Critmod != value.ToLower()) { _C_No_Critmod = value.ToLower(); _Modifier = true; }
            }
        }
        internal string _I_No_Article = "";
        public decimal PA_HC
        {
            get { return _C_PA_HC; }
            set
            {
                if (_C_PA_HC != value) { _C_PA_HC = value; _Modifier = true; }
            }
        }
        public decimal PAMP
        {
            get { return _C_PAMP; }
            set
            {
                if (_C_PAMP != value) { _C_PAMP = value; _Modifier = true; }
            }
        }
        public int QSM
        {
            get { return _C_QSM; }
            set
            {
                if (_C_QSM != value) { _C_QSM = value; _Modifier = true; }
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
        internal decimal _C_PVA = 0;
        /// <summary>
        /// Sets the key without marking the object modified and clears any earlier modification, so
        /// property changes made before this call are not flagged for writing.
        /// </summary>
        public void SetNoArticle(string No_Article)
        {
            _I_No_Article = No_Article;
            _Modifier = false;
        }
        public bool Transfert = false;
        /// <summary>
        /// Both default to true, so a created article omits the pamp and qsm columns unless the
        /// caller clears these flags.
        /// </summary>
        public bool PasDePAMP = true;
        public bool PasDeQSM = true;
        public override Instructions InstructionWrite()
        {
            AutoClean();
            Instructions inss = new Instructions();
            if (IsCreateInstruction())
            {
                Fields fields = new Fields();
                this.AutoFields(fields);
                if (PasDePAMP)
                {
                    Field f = fields.ReturnObject("pamp");
                    if (f != null) fields.Remove(f);
                }
                if (PasDeQSM)
                {
                    Field f = fields.ReturnObject("qsm");
                    if (f != null) fields.Remove(f);
                }
                Instruction i = null;
                // A non-empty No_Interne is written as the value of the first listed column.
                if (No_Interne.Length != 0)
                {
                    fields.Add(new Field(this._ListChamps[0].Name, No_Interne));
                }
                if (!Transfert)
                {
                    i = new InstArticle(fields);
                }
                else
                {
                    i = new InstInsertArticleTra(fields);
                }

                // The created instruction is kept in _Instruction, and its own Instructions list,
                // not inss, receives the renderer's and the linked objects' additions.
                this._Instruction = i;
                inss.Add(i);
                OnInstructionsRenderer(i.Instructions);
                InsertList(i.Instructions);
            }
            else
            {
                // When no creation is due, the empty list still goes through the renderer hook and
                // InsertList, so linked objects can add their instructions.
                OnInstructionsRenderer(inss);
                InsertList(inss);
            }
            return inss;
        }
    }
}
