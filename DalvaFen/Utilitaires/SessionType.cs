using System;
using System.ComponentModel;

namespace DalvaFen.Utilitaires
{
    /// <summary>
    /// Sessions du réplicateur auxquelles une notification est diffusée (masque cumulable).
    /// </summary>
    [Flags]
    public enum SessionType
    {
        /// <summary>Les services (démons) de réplication</summary>
        [Description("Service")]
        Daemon = 1
    }
}
