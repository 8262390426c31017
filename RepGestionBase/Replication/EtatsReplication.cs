namespace RepGestionBase
{
    /// <summary>
    /// Type d'un modèle, rangé dans les 4 bits bas de modele.flag.
    /// </summary>
    public enum TypeModeles
    {
        /// <summary>Modèle vendu par lot</summary>
        Lot = 1,
        /// <summary>Vaisselle : le modèle peut être vendu avant d'être reçu en entier</summary>
        Vaisselle = 2
    }
}

namespace RepGestionBase.Replication
{
    /// <summary>
    /// État d'une demande de resynchronisation d'un réplicateur (colonne rep_sync.state).
    /// </summary>
    public enum RepSyncStates
    {
        /// <summary>Demandée, pas encore traitée</summary>
        Requested = 0
    }
}
