namespace RepGestionBase.Utilitaire.TacheCron
{
    /// <summary>
    /// Mise en page embarquée d'un état produit par une tâche planifiée (CronArgsReport.AdvFormat).
    /// </summary>
    public enum ReportSpecialFormats
    {
        /// <summary>Format de page configuré (PageSize)</summary>
        Standard = 0,
        /// <summary>Page de 105 x 148 mm aux marges de 4 mm, lisible sur un téléphone</summary>
        iPhone = 1
    }
}
