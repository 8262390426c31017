using System;
using System.Xml.Serialization;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Famille d'une opération différée : Instruction.AddDifferer range les travaux par étiquette,
    /// et RepJobDif en tire les magasins et la priorité du travail.
    /// </summary>
    public enum TagOperation
    {
        UpDate,
        Solde,
        PlanAchat,
        ArticleInv,
        SoldeGenerationArticle
    }

    /// <summary>
    /// Instruction de mise à jour qui peut être renvoyée en cascade (Instruction.AddUpdate).
    /// </summary>
    public interface IInstructionCascade
    {
        bool DoCascade();
        void StopCascade();
        void SetReplicateurInstruction();
        Instruction GetInstruction();
    }

    /// <summary>
    /// Objet dont des numéros sont renumérotés en masse par Instruction.TraitementMasseMappage.
    /// </summary>
    public interface IMasseMappableObject
    {
        string GetNo(string Champ);
        void ChangeNo(string Champ, string NewNo);
    }

    /// <summary>
    /// Mise à jour d'une ligne désignée par son numéro interne.
    /// </summary>
    [Serializable]
    public class InstUpdateNoInterne : InstructionUpdate
    {
        public InstUpdateNoInterne() { }
        public InstUpdateNoInterne(string table, Field[] fields, string No_Interne)
            : base(table, fields, No_Interne)
        {
        }
        public InstUpdateNoInterne(string table, Field field, string No_Interne)
            : base(table, new Field[] { field }, No_Interne)
        {
        }
    }
}

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Traitement d'un greffon lancé par une InstructionTache : il rend les instructions à écrire
    /// dans la même opération et la gravité de son journal.
    /// </summary>
    public interface IInstructionPlugin
    {
        Instructions Run(Operation Operation, InstructionTache Tache, object[] Args);
        RepGestionBase.Utilitaire.Typeligne Typeligne { get; }
        string GetTraitmentName();
    }
}
