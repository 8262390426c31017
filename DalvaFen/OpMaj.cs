using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Etat de mise à jour d'un bon, d'une ligne ou d'un fichier (colonne maj).
    /// </summary>
    /// <remarks>
    /// Les valeurs sont stockées et comparées en base (maj = 2 : mis à jour) et dans l'ordre
    /// (un état au moins égal à EnProgression a déjà été mis à jour, au moins en partie).
    /// </remarks>
    public enum OpMaj
    {
        [Description("Non mis à jour")]
        NonMisAJour = 0,
        [Description("Mise à jour partielle")]
        EnProgression = 1,
        [Description("Mis à jour")]
        TraiteCorrectement = 2,
        [Description("Clôturé")]
        CLOTURE = 3,
        [Description("Modifié")]
        Modification = 4,
        [Description("Supprimé")]
        Suppression = 5,
        [Description("En cours de rapatriement")]
        Rapatriement = 6
    }
}
