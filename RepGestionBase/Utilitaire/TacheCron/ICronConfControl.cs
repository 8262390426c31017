namespace RepGestionBase.Utilitaire.TacheCron
{
    /// <summary>
    /// Contrôle de configuration d'une tâche Cron, affiché par le concepteur de tâches :
    /// il reçoit le profil propriétaire, charge la configuration (XML) de la tâche et la rend.
    /// </summary>
    public interface ICronConfControl
    {
        void PostData(string NoProfil);
        void LoadFromString(string XML);
        string SaveToString();
    }
}
