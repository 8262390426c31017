using System;
using System.ComponentModel;

namespace DalvaFen
{
    /// <summary>
    /// Type d'un code (code.type).
    /// </summary>
    /// <remarks>
    /// La valeur est stockée en base et les recherches la filtrent par ConditionCode : codes
    /// article 0, 1, 2, 7 et 10 (0 la référence interne, 1 le gencod EAN 13 que les lectures et
    /// les exports recherchent par c.type = 1, 2 le code recherché sans son dernier caractère,
    /// 10 le code en doublon que InstDoublon et les éditions de saisie recherchent), codes de
    /// carte client 3, 4 et 8, codes de bon 5 et 9, code vendeur 6, carte interne 11.
    /// </remarks>
    public enum TTypeDeCode
    {
        [Description("Référence")]
        Reference = 0,
        [Description("EAN 13")]
        EAN13 = 1,
        /// <summary>Code saisi par l'utilisateur, recherché aussi sans son dernier caractère</summary>
        [Description("Code utilisateur")]
        TCB_USER = 2,
        [Description("Carte client UPC A")]
        UPCA = 3,
        [Description("Carte client Code 128")]
        CODE128 = 4,
        /// <summary>Code d'un bon (RetourBon.TypeDeCode par défaut)</summary>
        [Description("Bon")]
        Modele_Interne = 5,
        /// <summary>Code hors norme, importé tel quel</summary>
        [Description("Code non normalisé")]
        CodeBizarre = 7,
        [Description("Bon EAN 8")]
        EAN8 = 9,
        /// <summary>Code importé alors qu'il existe déjà sur un autre article</summary>
        [Description("Code en doublon")]
        CodeDoublon = 10,
        /// <summary>Code du logiciel : la référence interne des articles</summary>
        CodeRensaren = Reference,
        /// <summary>Code d'entrepôt : un code utilisateur</summary>
        CodeEntrepot = TCB_USER,
        /// <summary>Colonne identifiée par un numéro : un code hors norme</summary>
        Colonne = CodeBizarre
    }
}
