using System;
using System.Runtime.InteropServices;

namespace utilitaires
{
    /// <summary>
    /// Informations sur l'activité de l'utilisateur du poste.
    /// </summary>
    public static class ComputerShutterDown
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct LASTINPUTINFO
        {
            public uint cbSize;
            public uint dwTime;
        }

        [DllImport("user32.dll")]
        private static extern bool GetLastInputInfo(ref LASTINPUTINFO plii);

        /// <summary>
        /// Temps écoulé depuis la dernière saisie clavier ou souris de l'utilisateur.
        /// Là où le système ne fournit pas l'information, retourne TimeSpan.Zero (utilisateur actif).
        /// </summary>
        public static TimeSpan GetUserInactivity()
        {
            try
            {
                LASTINPUTINFO Info = new LASTINPUTINFO();
                Info.cbSize = (uint)Marshal.SizeOf(typeof(LASTINPUTINFO));
                if (!GetLastInputInfo(ref Info)) return TimeSpan.Zero;
                uint Ecoule = unchecked((uint)Environment.TickCount - Info.dwTime);
                return TimeSpan.FromMilliseconds(Ecoule);
            }
            catch
            {
                return TimeSpan.Zero;
            }
        }
    }
}
