namespace RepGestionBase.Utilitaire.TacheCron
{
    // Numéros d'erreur des tâches Cron donnés par leur nom. Faute de catalogue des erreurs, ce sont des
    // numéros distincts pris à la suite de la plage 0x01FF0001 du logger.

    /// <summary>
    /// Erreurs d'appel des fonctions de pompage (envoi des fichiers résultats).
    /// </summary>
    public static class vFwErreurUserPompage
    {
        public const int NbrParametresIncorrectDansFonction = 0x01FF0100;
    }

    /// <summary>
    /// Erreurs d'accès aux ressources (licence).
    /// </summary>
    public static class vFwErreurUserRessource
    {
        public const int LicenceIncompatibleAvecLaFonctionDemandee = 0x01FF0110;
    }
}
