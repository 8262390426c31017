using System.Data.OleDb;
using System.Data;
using System.Net.Sockets;

using NetworkLayer;
using TemplateObjet;
using RepClient.RepMessaging;
using RepClient.Utilitaires;
using LoadResources;

namespace RepClient
{
    /// <summary>
    /// Raised when an announcer reports that a replication service has been found.
    /// </summary>
    public delegate void AnnouncerRepDiscoverEventHandler(NewAnnouncer Source, Announce RepFound);

    /// <summary>
    /// Evenement de connection
    /// </summary>
    public delegate void RepClientConnectEventHandler(ProgressTraitment Traitment, RepStream Replicateur, RepServerInfos Infos);
    /// <summary>
    /// Raised during login, carrying the connected user's details.
    /// </summary>
    public delegate void RepClientLoginEventHandler(ProgressTraitment Traitment, RepStream Replicateur, RepConnectedUser Infos);

    /// <summary>
    /// Changement de configuration
    /// </summary>
    /// <param name="Source">La configuration qui a été modifiée</param>
    public delegate void RepConfigChangeEventHandler(RepConfig Source);

    /// <summary>
    /// Gives the old remote settings and an open connection so a handler can compare them with the
    /// new ones.
    /// </summary>
    public delegate void RepRemoteConfigChangeEventHandler(RepConfig Source, RepRemoteConfig OldConfiguration, IDbConnection SqlConnection);

    /// <summary>
    /// Evenément basique
    /// </summary>
    public delegate void RepClientEventHandler(RepStream Replicateur);
}
