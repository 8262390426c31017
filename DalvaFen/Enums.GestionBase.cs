using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Statut d'une ligne de vente (detvte.statutvte). Les autres noms sont ceux sous lesquels
    /// les éditions et la caisse lisent les mêmes valeurs.
    /// </summary>
    public enum StatutVte
    {
        [Description("Normal")]
        _0 = 0,
        [Description("Soldé")]
        Soldes = 1,
        [Description("Promotion")]
        _2 = 2,
        [Description("Remise")]
        RemisePs = 3,
        [Description("Geste commercial")]
        Genereux = 4,
        NonDefini = _0,
        Normal = _0,
        NonVendu = _0,
        VENTE = Soldes,
        sv_Vente = Soldes,
        Promo = _2,
        SOLDE = _2,
        sv_Promo = _2,
    }
}
