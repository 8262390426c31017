using System;

namespace RepGestionBase.Utilitaire.TacheCron
{
    /// <summary>
    /// Méthodes d'envoi du fichier produit par une tâche automatisée : dans un répertoire, sur un
    /// serveur FTP ou par e-mail. Combinables pour ne proposer que certaines méthodes (ConsiderOnly).
    /// </summary>
    [Flags]
    public enum SendWorkMethods
    {
        File = 1,
        FTP = 2,
        EMail = 4
    }
}
