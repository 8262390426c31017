namespace ProtConcert
{
    /// <summary>
    /// Sens de l'échange en cours avec le TPE : la caisse (TPV) émet, elle attend le TPE, ou le
    /// TPE répond.
    /// </summary>
    public enum TypeCom
    {
        TPV,
        Attente,
        TPE
    }

    /// <summary>
    /// Statut rendu par le TPE : le quatrième caractère de sa trame de réponse ('0' à '8'),
    /// converti tel quel (CommunicationTpe lit le code du caractère). Indefinie tant qu'aucune
    /// réponse n'est arrivée.
    /// </summary>
    public enum StatTpe
    {
        Indefinie = -1,
        Transaction_acceptee = '0',
        Transaction_autorisee = '1',
        Appel_telephonique = '2',
        Transaction_forcee = '3',
        Transaction_refusee = '4',
        Carte_interdite = '5',
        Abandon_operation = '6',
        Transaction_non_aboutie = '7',
        Operation_impossible = '8'
    }
}
