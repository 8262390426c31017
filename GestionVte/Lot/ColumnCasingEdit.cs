namespace GestionVte.Lot
{
    /// <summary>
    /// Saisie d'une colonne de BrowseAddModele, par l'index de son contrôle dans ControlSaisies :
    /// 0 la zone de texte de la liste, puis ceux qu'elle ajoute, la taille tapée (Text) et la quantité.
    /// </summary>
    internal enum ColumnCasingEdit
    {
        Text = 1
    }
}
