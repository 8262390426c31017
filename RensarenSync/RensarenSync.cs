using System;

namespace RensarenSync
{
    /// <summary>
    /// Poste de synchronisation d'un portable d'inventaire : il suit le portable (WMFiles) et
    /// relit la liste de ses fichiers à chaque activation ActiveSync (WMFiles.CheckConnection).
    /// </summary>
    public class RensarenSync
    {
        public readonly WMFiles Portable;

        public RensarenSync(WMFiles Portable)
        {
            this.Portable = Portable;
            Portable.CheckConnection(this);
        }

        /// <summary>
        /// Relit les entêtes des fichiers présents sur le portable.
        /// </summary>
        public void LoadHeaders()
        {
            Portable.RetrieveHeaders();
        }
    }
}
