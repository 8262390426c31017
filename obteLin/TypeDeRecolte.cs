namespace obteLin
{
    /// <summary>
    /// Période de récolte de l'historique (CronArgsHistorique) : chaque passage de
    /// TacheHistorique couvre un jour, une semaine (dimanche à samedi) ou un mois.
    /// </summary>
    public enum TypeDeRecolte
    {
        Jour,
        Semaine,
        Mois,
    }
}
