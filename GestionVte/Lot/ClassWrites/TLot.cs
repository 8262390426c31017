/*
 * Holds a lot record for replication: its own fields plus a model, a price list, debit and credit
 * movement lines, and movement headers keyed by store number. The property setters flag the record
 * as modified only when the value actually changes. CreateOnLotPlanQuantitatif loads a lot from a
 * plan number and a model criterion through a filtered Read. InstructionWrite collects the
 * instructions of the model, the lot and both movement lists. It then links them: the criterion to
 * the lot and credit lines, each header to its lines, and the first inserted line to the later
 * ones.
 */
#region Usings
using System;
using System.Collections.Generic;
using DalvaFen;
using RepGestionBase.Replication;
using GestionBase.ClassWrite;
using RepGestionSQL;
#endregion Usings

namespace GestionVte.Lot.ClassWrites {
    public class TLot : TClassWrite {

        #region Propriétés externes
        private TLotPrixs _LotPrixs = new TLotPrixs();
        [NonWrited]
        private PModele _Modele = new PModele();
        [NonWrited]
        private PLigMvts _LigMvtDebs = new PLigMvts();
        [NonWrited]
        private PLigMvts _LigMvtCredits = new PLigMvts();
        /// <summary>
        /// Keys are store numbers, looked up with each movement line's No_Magasin in
        /// InstructionWrite.
        /// </summary>
        [NonWrited]
        private Dictionary<string, PEntMvt> _EntMvts = new Dictionary<string, PEntMvt>();

        public Dictionary<string, PLigMvt> _DicMvtDebs = new Dictionary<string, PLigMvt>();
        public Dictionary<string, PLigMvt> _DicMvtCredits = new Dictionary<string, PLigMvt>();

        public Dictionary<string, PEntMvt> EntMvts  {
            get { return _EntMvts; }
        }

        public PLigMvts LigMvtDebs  {
            get { return _LigMvtDebs; }
        }

        public PLigMvts LigMvtCredits {
            get { return _LigMvtCredits; }
        }

        #endregion Propriétés externes

        #region Création des colonnes
        internal string _I_No_Lot = "";
        /// <summary>
        /// The criterion starts as this marker rather than as an empty string like the other text
        /// columns.
        /// </summary>
        internal string _C_No_CritMod = "%nil%";
        internal string _C_No_LotPlan = "";
        internal int _C_Qte = 0;
        #endregion Création des colonnes

        #region Propriétés

        public PModele Modele {
            get { return _Modele; }
        }

        public TLotPrixs LotPrixs {
            get { return _LotPrixs; }
        }

        public string No_CritMod {
            get { return this._C_No_CritMod; }
            // Assigning the same value leaves _Modifier untouched, so re-setting unchanged data
            // does not mark the lot as modified.
            set {if ( this._C_No_CritMod != value ) {this._Modifier = true; this._C_No_CritMod = value;}}
        }

        public string No_LotPlan {
            get { return this._C_No_LotPlan; }
            set {if ( this._C_No_LotPlan != value ) {this._Modifier = true; this._C_No_LotPlan = value;}}
        }

        public int Qte {
            get { return this._C_Qte; }
            set {if ( this._C_Qte != value ) {this._Modifier = true; this._C_Qte = value;}}
        }
        #endregion Propriétés

        #region Constructeur

        public static TLot CreateOnLotPlanQuantitatif(string No_EntPlan, string No_CritMod, SQLDirectReader Source) {

            TLot MaClasse = new TLot();
            MaClasse.Traitment = Source;
            // The subquery keeps at most one lot number (LIMIT 1). A lot must be in the given plan
            // and have a component with the given criterion. Because the WHERE tests
            // lc.no_critmod, lots with no component never match despite the LEFT JOIN.
            string Requete = string.Format("lot.no_lot IN(SELECT DISTINCT l.no_lot FROM lot AS l LEFT JOIN lotcomposant AS lc ON(lc.no_lot = l.no_lot) WHERE l.no_lotplan = '{0}' AND lc.no_critmod = '{1}' LIMIT 1)", EchapperSql(No_EntPlan), EchapperSql(No_CritMod));
            MaClasse.Read(Requete);
            return MaClasse;
        }

        private static string EchapperSql(string Valeur) {
            // Doubles single quotes for the SQL literal, e.g. O'Brien becomes O''Brien. A null
            // passes through, and string.Format then renders it as an empty string.
            return Valeur == null ? null : Valeur.Replace("'", "''");
        }
        #endregion Constructeur

        #region Accesseurs

        #region SetNo_interne
        /// <summary>
        /// Attribue le numéro de lot à cette classe. Evite d'etre en lecture seule
        /// </summary>
        /// <param name="No_Interne">Le No interne</param>
        /// 
        public void SetNoInterne(string No_Interne) {
            // Writes the field directly and does not set _Modifier, unlike the public setters.
            this._I_No_Lot = No_Interne;
        }
        #endregion SetNo_interne
        #endregion Accesseurs

        #region InstructionWrite
        /// <summary>
        /// Donne la liste des instructions à répliquer vers le serveur central.
        /// </summary>
        public override Instructions InstructionWrite() {
            Instructions Reply = new Instructions();

            // Reply holds the model's instructions first, then the lot's own, then debit lines,
            // then credit lines.
            Reply.Add(Modele.InstructionWrite());
            Reply.Add(base.InstructionWrite());

            Reply.Add(LigMvtDebs.InstructionWrite());
            Reply.Add(LigMvtCredits.InstructionWrite());

            // This is checked after base.InstructionWrite has run. Linking happens only when the
            // lot itself produced an instruction.
            if (this.Instruction != null) {
                //Relation Modele Asssort Critéres
                if (this.Modele.CritMod.Instruction != null) {
                    //Relation du critère de modèle au lot assort
                    this.Modele.CritMod.Instruction.Liens.Add(this.Instruction.IdInsttruction);
                }

                //Les mouvements
                InstructionInsert Insert = null;
                // Each credit line with an instruction is linked from the model criterion and from
                // its store's movement header.
                foreach (PLigMvt LigMvt in LigMvtCredits) {
                    //Tout les mouvements de crédits
                    if (LigMvt.Instruction != null) {
                        //Lien critere de modèle au lot
                        if (this.Modele.CritMod.Instruction != null) this.Modele.CritMod.Instruction.Liens.Add(LigMvt.Instruction.IdInsttruction);

                        #region AutoCalCuls
                        if (LigMvt.Instruction is InstructionInsert)
                            if (Insert == null) {
                                Insert = LigMvt.Instruction as InstructionInsert;
                            }
                            else
                            {
                                // The first insert found becomes the anchor. For inserts A, B and
                                // C, A's second AutoCalCuls entry gains links to the IdAuto of B
                                // and of C. Each insert needs at least two AutoCalCuls entries.
                                Insert.AutoCalCuls[1].Liens.Add(((InstructionInsert)LigMvt.Instruction).AutoCalCuls[1].IdAuto);
                            }
                        #endregion AutoCalCuls

                        #region EntMvt
                        // Lines whose store has no header entry, or whose header produced no
                        // instruction, get no header link.
                        if (this._EntMvts.ContainsKey(LigMvt.No_Magasin)) {
                            if (this._EntMvts[LigMvt.No_Magasin].Instruction != null) {
                                //Relation entete de mouvement au mouvement
                                this._EntMvts[LigMvt.No_Magasin].Instruction.Liens.Add(LigMvt.Instruction.IdInsttruction);
                            }
                        }
                        #endregion EntMvt
                    }
                }

                // Resetting the anchor keeps the debit chain separate from the credit chain.
                Insert = null;
                //Les mouvements
                foreach (PLigMvt LigMvt in LigMvtDebs) {
                    //Tout les mouvements de débits
                    if (LigMvt.Instruction != null) {

                        #region AutoCalCuls
                        if (LigMvt.Instruction is InstructionInsert)
                            if (Insert == null) {
                                Insert = LigMvt.Instruction as InstructionInsert;
                            }
                            else
                            {
                                Insert.AutoCalCuls[1].Liens.Add(((InstructionInsert)LigMvt.Instruction).AutoCalCuls[1].IdAuto);
                            }
                        #endregion AutoCalCuls

                        #region EntMvt
                        // Debit lines get the same chaining and header links as credit lines, but
                        // no link from the model criterion.
                        if (this._EntMvts.ContainsKey(LigMvt.No_Magasin)) {
                            //Relation entete de mouvement à la ligne
                            if (this._EntMvts[LigMvt.No_Magasin].Instruction != null)
                                this._EntMvts[LigMvt.No_Magasin].Instruction.Liens.Add(LigMvt.Instruction.IdInsttruction);
                        }
                        #endregion EntMvt
                    }
                }
            }

            return Reply;
        }

        #endregion InstructionWrite
    }
}
