namespace GestionBase.ClassWrite
{
    /// <summary>
    /// Mode de saisie d'une réception de commande : les 3 bits bas du flag de l'entête de
    /// mouvement (REntMvt.TSaisieRecCde).
    /// </summary>
    public enum TSaisieRecCde
    {
    }
}
