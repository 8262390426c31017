namespace ImpressionDirect.Class
{
    /// <summary>
    /// Libellé imprimé pour un article sur le ticket (ParamIDirect.ReturnLibelleArticle) :
    /// le code suivi du code modèle, du libellé critère, du libellé modèle, de la sous-famille
    /// ou du seul code (Ean) ; les variantes ...Taille y ajoutent la taille.
    /// </summary>
    public enum ImpressionArticle
    {
        CodeModele,
        CodeModeleTaille,
        LibelleCritmod,
        LibelleCritmodTaille,
        LibelleModele,
        LibelleModeleTaille,
        RFS,
        RFSTaille,
        Ean,
        EanTaille,
        CodeModeleCrit,
        CodeModeleCritTaille
    }
}
