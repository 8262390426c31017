using System;
using System.Runtime.InteropServices;

namespace RensarenSync
{
    /// <summary>
    /// Vérifie que la couche RAPI (rapi.dll d'ActiveSync / du Gestionnaire pour appareils
    /// Windows Mobile) est installée sur ce poste, avant de créer l'accès au portable.
    /// Sans elle, la construction lève une exception (DllNotFoundException).
    /// </summary>
    public class RAPItesteur
    {
        [DllImport("rapi.dll")]
        private static extern int CeGetLastError();

        public RAPItesteur()
        {
            CeGetLastError();
        }
    }
}
