using System;
using RepGestionBase.Replication;
using GestionBase.ClassWrite.StuctureTable;

namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Codes barres saisis pour les tailles d'un critère de modèle, écrits code par code.
    /// </summary>
    public class TGencods : TClassWrites<TGencod>
    {
    }

    /// <summary>
    /// Code barre saisi (table code) pour une taille d'un critère de modèle : il est écrit avec
    /// son rattachement (table critcode : no_code, no_libtaille, no_critmod), instruction placée en
    /// premier sous celle du code ; un critère inséré avec lui s'y lie pour lui donner son numéro.
    /// </summary>
    public class TGencod : ACode
    {
        private string _No_CritMod = "";
        private string _No_LibTaille = "";

        public string No_CritMod { get { return _No_CritMod; } set { _No_CritMod = value; } }
        public string No_LibTaille { get { return _No_LibTaille; } set { _No_LibTaille = value; } }

        public override string GetNameTable()
        {
            return "code";
        }

        /// <summary>
        /// Un numéro vide laisse le code à créer.
        /// </summary>
        public void SetNo_Code(string No_Code)
        {
            _I_No_Code = No_Code ?? "";
        }

        public override Instructions InstructionWrite()
        {
            Instructions Retour = base.InstructionWrite();
            if (_Instruction != null)
            {
                Field[] Champs = new Field[] { new Field("no_libtaille", _No_LibTaille), new Field("no_critmod", _No_CritMod) };
                if (_Instruction is InstructionInsert)
                    _Instruction.Instructions.Insert(0, new InstructionInsert("critcode", Champs));
                else
                    _Instruction.Instructions.Insert(0, new InstructionUpdate("critcode", Champs, No_Interne));
            }
            return Retour;
        }
    }
}
