using System;

namespace DalvaFen
{
    /// <summary>
    /// Etape d'une instruction de réplication (attribut TIns de son XML).
    /// </summary>
    /// <remarks>
    /// Une instruction part en Requete ; la première application (à l'origine) la passe en
    /// Replicateur, et les applications suivantes (réplication vers les autres bases) prennent
    /// alors le chemin de rejeu.
    /// </remarks>
    public enum TypeInstruction
    {
        /// <summary>Pas encore appliquée</summary>
        Requete = 0,
        /// <summary>Déjà appliquée à l'origine : rejeu par le réplicateur</summary>
        Replicateur = 1,
        /// <summary>Suppression déjà appliquée : aucun champ à renuméroter au rejeu</summary>
        Delete = 2
    }
}
