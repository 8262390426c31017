using System;
using System.Runtime.InteropServices;

namespace Port.OpenPort
{
    /// <summary>
    /// Wraps one Win32 handle for a port. Writing is supported; every Read method throws.
    /// </summary>
    public class xPort : IDisposable
    {
        public enum PortStatus
        {
            unavailable = 0,
            available = 1,
            /// <summary>
            /// absent (-1) is the only negative status; callers compare against it to decide
            /// whether a port exists.
            /// </summary>
            absent = -1
        }

        public class DonneePort
        {
            // handle port com
            public IntPtr _hPort = System.IntPtr.Zero;
            public bool _Open = false;
        }

        /// <summary>
        /// Probes with no access rights, read and write sharing and open-existing (0, 3, 3 in
        /// CreateFile terms), so nothing is sent to the device.
        /// </summary>
        public static PortStatus IsPortAvailable(String NamePort)
        {
            IntPtr Handle;
            Handle = Win32Com.CreateFile(NamePort, 0, 3, IntPtr.Zero, 3, 0, IntPtr.Zero);
            try
            {
                // Zero or negative handles count as failure. Error 5 (access denied) means the
                // port exists but is held elsewhere; any other error reads as absent.
                if ((int)Handle <= 0)
                {
                    if ((long)Marshal.GetLastWin32Error() == 5)
                        return PortStatus.unavailable;
                    return  PortStatus.absent;
                }
            }
            finally
            {
                // Runs on every path, including the failure returns.
                Win32Com.CloseHandle(Handle);
            }
            // The probe handle is already closed, so "available" holds only at the moment of the
            // probe.
            return PortStatus.available;
        }
        
        public xPort()
        {
        }

        protected DonneePort _DonneePort = new DonneePort();



        /// <summary>
        /// Returns false instead of throwing, both when already open and when the open fails;
        /// 0x40000000 asks for write access only, with read sharing.
        /// </summary>
        public virtual bool Open(String NamePort)
        {
            if (_DonneePort._Open)
                return false;

            _DonneePort._hPort = Win32Com.CreateFile(NamePort, 0x40000000, 1, IntPtr.Zero, 3, 0, IntPtr.Zero);
            // On failure _Open stays false.
            if ((int)_DonneePort._hPort <= 0)
            {
                return false;
            }
            _DonneePort._Open = true;
            return true;

        }

        public virtual void Close()
        {
            if (_DonneePort._Open)
            {
                // Cleared before the handle is closed, so a second Close does nothing.
                _DonneePort._Open = false;
                Win32Com.CloseHandle(_DonneePort._hPort);
            }
        }

        /// <summary>
        /// Obtient la valeur indiquant si le port série de partage de données est ouvert.
        /// </summary>
        /// <value>true si le port de série est ouvert ; Sinon, false.Default et valeur est false.</value>
        public virtual  bool IsOpen { get { return _DonneePort._Open; } }

        /// <summary>
        /// 	Du port de série d'écritures à la mémoire tampon de sortie.
        /// </summary>
        /// <param name="donnee">The byte. </param>
        public virtual  void Write(byte donnee)
        {
            uint NumberOfBytesWritten = 0;
            // Neither the call's result nor the written count is read.
            Win32Com.WriteFile(_DonneePort._hPort, new byte[] { donnee }, 1, out NumberOfBytesWritten, IntPtr.Zero);
        }

        /// <summary>
        ///  	Du port de série d'écritures à la mémoire tampon de sortie.
        /// </summary>
        /// <param name="donnee">The char. </param>
        public virtual  void Write(char donnee)
        {
            uint NumberOfBytesWritten = 0;
            // The cast keeps only the low 8 bits: 'é' (U+00E9) becomes 0xE9, '€' (U+20AC) becomes
            // 0xAC.
            Win32Com.WriteFile(_DonneePort._hPort, new byte[] { (byte)donnee }, 1, out NumberOfBytesWritten, IntPtr.Zero);

        }

        /// <summary>
        /// 	Du port de série d'écritures à la mémoire tampon de sortie.
        /// </summary>
        /// <param name="donnee">The donnee. </param>
        public virtual  void Write(string donnee)
        {
            // Conversion en tableau de bytes
            byte[] bBuffer = new byte[donnee.Length];
            // One byte per UTF-16 char with the same truncation; a null string throws at
            // donnee.Length, an empty one writes zero bytes.
            int i = 0;
            foreach (char b in donnee.ToCharArray())
            {
                bBuffer[i] = (byte)b;
                i++;
            }
            uint NumberOfBytesWritten = 0;
            Win32Com.WriteFile(_DonneePort._hPort, bBuffer, (uint)bBuffer.Length, out NumberOfBytesWritten, IntPtr.Zero);
        }

        /// <summary>
        /// Du port de série d'écritures à la mémoire tampon de sortie.
        /// </summary>
        /// <param name="donnee">Table de donnees en char. </param>
        public virtual  void Write(byte[] donnee)
        {
            if (!_DonneePort._Open)
                throw new System.InvalidOperationException("Port not open");
            uint NumberOfBytesWritten = 0;
            Win32Com.WriteFile(_DonneePort._hPort, donnee, (uint)donnee.Length, out NumberOfBytesWritten, IntPtr.Zero);
            if (NumberOfBytesWritten != (uint)donnee.Length)
                throw new System.IO.IOException("Write failed: " + NumberOfBytesWritten + " of " + donnee.Length + " bytes written");
        }

        /// <summary>
        /// The write. 
        /// </summary>
        /// <param name="donnee">The donnee. </param>
        public virtual  void Write(char[] donnee)
        {
            // Conversion en tableau de bytes
            byte[] bBuffer = new byte[donnee.Length];
            int i = 0;
            foreach (char b in donnee)
            {
                bBuffer[i] = (byte)b;
                i++;
            }
            uint NumberOfBytesWritten = 0;
            Win32Com.WriteFile(_DonneePort._hPort, bBuffer, (uint)bBuffer.Length, out NumberOfBytesWritten, IntPtr.Zero);
        }

        /// <summary>
        /// Écrit la chaîne spécifiée suivie d'un saut de ligne.
        /// </summary>
        /// <param name="donnee">La chaîne à écrire. </param>
        public virtual  void WriteLine(string donnee)
        {
            // Conversion en tableau de bytes
            byte[] bBuffer = new byte[donnee.Length + 1];
            // Length + 1 leaves room for the trailing "\n", a bare 0x0A with no CR: "ABC" goes out
            // as 41 42 43 0A.
            int i = 0;
            foreach (char b in (donnee + "\n").ToCharArray())
            {
                bBuffer[i] = (byte)b;
                i++;
            }
            uint NumberOfBytesWritten = 0;
            Win32Com.WriteFile(_DonneePort._hPort, bBuffer, (uint)bBuffer.Length, out NumberOfBytesWritten, IntPtr.Zero);
        }

        public virtual  byte ReadByte()
        {
            // Reading is not supported on this port.
            throw new System.Exception("Procedure not exist");
        }

        public virtual  char ReadChar()
        {
            throw new System.Exception("Procedure not exist");
        }

        public virtual  string ReadLine()
        {
            throw new System.Exception("Procedure not exist");
        }

        public virtual  string ReadExisting()
        {
            throw new System.Exception("Procedure not exist");
        }

        public virtual  string ReadTo(string donnee)
        {
                throw new System.Exception("Procedure not exist");
        }

        public virtual  int Read(byte[] buffer, int offset, int count)
        {
            throw new System.Exception("Procedure not exist");
        }

        public virtual  int Read(char[] buffer, int offset, int count)
        {
            throw new System.Exception("Procedure not exist");
        }

        #region Membres de IDisposable

        /// <summary>
        /// Ferme le port.
        /// </summary>
        /// <filterpriority>2</filterpriority>
        public void Dispose()
        {
            // Close is virtual, so disposing a subclass goes through its own Close.
            Close();
        }

        /// <summary>
        /// Does nothing at this level.
        /// </summary>
        public virtual  void Flush()
        {
        }
        
        #endregion
    }
}
