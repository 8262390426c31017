namespace web_ui.Controls
{
    /// <summary>
    /// Genres de liste de sélection (WSelectionList.ListType, repris dans la classe CSS
    /// "WSelectionListT{n}") ; 1, la valeur par défaut, est la liste d'une table.
    /// </summary>
    public static class ListType
    {
        /// <summary>
        /// Liste tirée d'un connecteur (ConnectorDesc)
        /// </summary>
        public const int CONNECTOR = 2;
    }
}
