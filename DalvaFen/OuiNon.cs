using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Oui / non stocké en base, avec les états « sur serveur » des mises à jour de fichiers de
    /// changement de prix (prixbar.maj).
    /// </summary>
    public enum OuiNon
    {
        [Description("Non")]
        Non = 0,
        [Description("Oui")]
        Oui = 1,
        [Description("Oui, sur le serveur")]
        OuiSurServeur = 2,
        [Description("Non, sauf sur le serveur")]
        NonSaufServeur = 3
    }

    /// <summary>
    /// Type d'une photo de magasin (colonne type)
    /// </summary>
    public enum LogoMagasin
    {
        [Description("Logo")]
        Logo = 0,
        [Description("Facture")]
        Facture = 1
    }
}
