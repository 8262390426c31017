namespace quaveZa
{
    /// <summary>
    /// Mode d'affichage des articles dans la saisie des ventes (ParamVente.TypeAffichageVte).
    /// </summary>
    public enum TypeAffichageVte
    {
        /// <summary>
        /// Modèle, puis critère et taille.
        /// </summary>
        ModeleCritereTaille
    }
}
