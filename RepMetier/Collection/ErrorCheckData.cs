namespace RepMetier.Collection
{
    /// <summary>
    /// Codes d'erreur rendus par CMetier.ListCheckData. Les codes suivent ceux que
    /// MetierFournisseur écrit en chiffres : 1 = nom manquant, 2 = pays manquant.
    /// </summary>
    public static class ErrorCheckData
    {
        public enum Code
        {
            NomContactFournisseur = 1,
            PaysContactFournisseur = 2,
            FournisseurContactFournisseur = 3
        }
    }
}
