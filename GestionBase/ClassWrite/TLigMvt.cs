using System;
using RepGestionBase.Replication;
using GestionBase.ClassWrite.StuctureTable;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Lignes de mouvement d'une entête (TEntMvt), écrites ligne par ligne.
    /// </summary>
    public class TLigMvts : TClassWrites<TLigMvt>
    {
    }

    /// <summary>
    /// Ligne de mouvement écrite avec son critère de modèle et ses détails par taille (TDetMvts).
    /// </summary>
    public class TLigMvt : ALigMvt
    {
        /// <summary>
        /// Le critère n'est ni lu ni écrit avec la ligne : seul son numéro l'est ; un critère
        /// inséré est lié à l'instruction de la ligne.
        /// </summary>
        [NonWrited]
        [NonReaded]
        internal SCritMod _CritMod = null;

        internal TDetMvts _DetMvts = new TDetMvts();

        public TLigMvt()
            : base()
        {
        }

        public TDetMvts DetMvts { get { return _DetMvts; } }

        public SCritMod CritMod { get { return _CritMod; } }

        /// <summary>
        /// CritMod ne doit pas être nul.
        /// </summary>
        public void SetCritMod(SCritMod CritMod)
        {
            _CritMod = CritMod;
            No_Critmod = _CritMod.No_Interne;
        }

        public override Instructions InstructionWrite()
        {
            AutoClean();
            Instructions RetourInstructions = base.InstructionWrite();

            // Un critère inséré est lié à l'instruction de cette ligne, qui reçoit son numéro.
            if (_CritMod != null && _CritMod._Instruction is InstructionInsert && _Instruction != null)
                ((InstructionInsert)_CritMod._Instruction).Liens.Add(_Instruction.IdInsttruction);

            // Quand la ligne est seulement mise à jour, les détails insérés forcent la mise à jour
            // de leur maître.
            if (this.Instruction is InstructionUpdate)
            {
                foreach (Instruction Instruction in this.Instruction.Instructions)
                {
                    if (Instruction is InstructionInsert && Instruction.Table.ToLower() == DetMvts.GetNameTable().ToLower())
                        ((InstructionInsert)Instruction).ForceUpdateMaster = true;
                }
            }
            return RetourInstructions;
        }
    }
}
