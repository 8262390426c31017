using System;

namespace DalvaFen
{
    /// <summary>
    /// Etat d'une opération de réplication (colonne operations.flag).
    /// </summary>
    /// <remarks>
    /// 0 : opération traitée (le nettoyage ne retient que flag = 0).
    /// </remarks>
    [Flags]
    public enum OperationFlag
    {
        /// <summary>Traitée</summary>
        OpNull = 0,
        /// <summary>Enregistrée pour une exécution différée</summary>
        OpAttente = 1,
        /// <summary>En erreur, à rejouer</summary>
        OpErreur = 2,
        /// <summary>Demande d'exécution différée (travaux envoyés en différé)</summary>
        OFDiffOperation = 4,
        /// <summary>Indicateur de passage, retiré avant l'enregistrement de l'opération</summary>
        SpecialForce = 8,
        /// <summary>Indicateur de passage, retiré avant l'enregistrement de l'opération</summary>
        OldMagasin = 16
    }
}
