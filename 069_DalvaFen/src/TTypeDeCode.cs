using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Type d'un code article (code.type).
    /// </summary>
    /// <remarks>
    /// La valeur est stockée en base et comparée en SQL : 0 est la référence interne, 1 le code
    /// barres EAN 13 (gencod) que les lectures et les exports recherchent par c.type = 1.
    /// </remarks>
    public enum TTypeDeCode
    {
        [Description("Référence")]
        Reference = 0,
        [Description("EAN 13")]
        EAN13 = 1,
        [Description("EAN 8")]
        EAN8 = 2,
        [Description("UPC A")]
        UPCA = 3,
        [Description("Code 128")]
        CODE128 = 4,
        [Description("Code Rensaren")]
        CodeRensaren = 5,
        /// <summary>Code hors norme, importé tel quel</summary>
        [Description("Code non normalisé")]
        CodeBizarre = 6,
        /// <summary>Code importé alors qu'il existe déjà sur un autre article</summary>
        [Description("Code en doublon")]
        CodeDoublon = 7,
        [Description("Code utilisateur")]
        TCB_USER = 8,
        [Description("Code entrepôt")]
        CodeEntrepot = 9,
        [Description("Colonne")]
        Colonne = 10,
        [Description("Modèle interne")]
        Modele_Interne = 11
    }
}
