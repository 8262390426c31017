namespace SetupRensaren.Utilitaire
{
    /// <summary>
    /// Type d'installation : les composants (par leur identifiant) qu'elle installe, dans l'ordre
    /// </summary>
    public class TTypeInstall
    {
        public readonly string[] Tags;

        public TTypeInstall(params string[] Tags)
        {
            this.Tags = Tags;
        }
    }
}
