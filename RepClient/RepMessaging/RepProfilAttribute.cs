/*
 * Defines profile attribute flags that can be combined bitwise.
 */
using System;
using System.Net.Sockets;
using System.Data.Common;
using System.Security.Cryptography;

using NetworkLayer;
using RepClient.Utilitaires;

namespace RepClient.RepMessaging
{
    [Flags]
    public enum RepProfilAttribute
    {
        LocalProfil = 1,
        /// <summary>
        /// A separate bit, so a profile can carry both flags at once.
        /// </summary>
        IsAGroup = 2
    }
}
