namespace GestionVte.Solde
{
    /// <summary>
    /// Repères des erreurs de l'entête d'un plan de soldes, montrés sur le champ à corriger
    /// (VCtrlHotSpot) : l'inventaire pour le libellé, la démarque et les périodes, le magasin pour
    /// la liste des magasins.
    /// </summary>
    internal enum EnumIcone
    {
        IT_INVENTAIRE = 1,
        IT_MAGASIN = 2,
        IT_MAGASIN_FORCE = 3,
        IT_ADRESSE = 4
    }
}
