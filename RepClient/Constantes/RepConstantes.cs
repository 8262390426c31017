namespace RepClient.Constantes
{
    using RepClient.RepMessaging;

    using System;
    using System.ComponentModel;

    /// <summary>Les differents états de connection du réplicateur</summary>
    [Flags]
    public enum RepLinkStatus
    {
        /// <summary>Changement d'état</summary>
        Changing = 1,

        /// <summary>En etat de connectée</summary>
        Connected = 2,

        /// <summary>Utilisateur authentifié</summary>
        Authentificated = 4,  

        /// <summary>Connection securisée</summary>
        Securized = 8, 

        /// <summary>Le réseau ne semble pas très stable/fiable</summary>
        HazardousNetwork = 16
    }

    /// <summary>
    /// The steps of a connection, in the order they are declared.
    /// </summary>
    public enum RepConnectStep
    {
        Connexion,
        Verification,
        Authentification,
        Update,
        RetraitParams
    }

    /// <summary>Raison de la connection interrompue</summary>
    public enum RepBrokeReason
    {
        /// <summary>La deconnection est normal</summary>
        [Description("Déconnexion propre.")]
        NotBroken,

        /// <summary>La déconnection est arrivé de manière inconnue (réseau je pense la plus part du temps...)</summary>
        [Description("Vous avez été déconnecté du service suite à un problème ou une perturbation réseau.")]
        Unknown,

        /// <summary>Déconnection pour un motif inconnu</summary>
        [Description("Vous avez été déconnecté du service suite à un problème ou une perturbation réseau.")]
        Disconnect,

        /// <summary>L'utilisateur est inactif depuis trop longtemps -> deconnecté pour alleger le réseau</summary>
        [Description("Vous avez été deconnecté suite à une trop longue période d'inactivité !")]
        IdleTime,

        /// <summary>Le service met trop de temps à répondre sur le réseau</summary>
        [Description("Le service de réplication ne répond plus depuis trop longtemps, la session a été réinitialisée.")]
        TimeOut,

        /// <summary>La deconnection a eut lieu par decision administrative</summary>
        [Description("Vous avez été déconnecté par un administrateur.")]
        KickByAdmin,

        /// <summary>Cet utilisateur s'est connecté à partir d'un autre point du réseau</summary>
        [Description("Un utilisateur s'est connecté avec ce compte depuis un autre point du réseau. La session actuelle a été fermée.")]
        ConnectedOtherWere,

        /// <summary>Le service est en cours de resynchronisation</summary>
        [Description("Vous avez été déconnecté car votre service de réplication procède à une resynchronisation générale.")]
        KickedForResync,

        /// <summary>Le service est en cours de mise à jour</summary>
        [Description("Vous avez été déconnecté car votre service de réplication procède à une mise à jour.")]
        KickedForUpdate,

        /// <summary>Le service est passé en mode isolation totale</summary>
        [Description("Vous avez été déconnecté car votre service de réplication est passé en mode isolation totale.")]
        KickedForIsolation,
    }

    /// <summary>
    /// Shows which change the link is going through; None means no change is under way.
    /// </summary>
    public enum RepLinkChange
    {
        /// <summary>
        /// Pas de traitement
        /// </summary>
        None,

        /// <summary>
        /// The link is being closed.
        /// </summary>
        Disconnecting,

        /// <summary>
        /// Se connecte
        /// </summary>
        Connecting,

        /// <summary>
        /// The user's login is in progress.
        /// </summary>
        Authentificating
    }
}
