namespace GestionBase
{
    /// <summary>
    /// Numéros des messages d'erreur de saisie (VCtrlHotSpot, UEG_Exception) des fiches de mouvements.
    /// </summary>
    public enum DelosException
    {
        /// <summary>Champ obligatoire non renseigné</summary>
        Incomplet = 150994945,
        /// <summary>Nombre incorrect</summary>
        IncorrectNumber = 150994946,
        /// <summary>Écriture refusée par le réplicateur</summary>
        ErreurInterne = 16777246
    }
}
