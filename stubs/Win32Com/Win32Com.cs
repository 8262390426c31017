// Stand-in for Win32Com, the kernel32 wrapper (CreateFile / WriteFile / CloseHandle on a port
// device such as "LPT1" or a USB printer path) that 065 Port's xPort uses, made of the POSIX calls
// of this machine's C library (Linux): CreateFile opens the existing path it is given (relative to
// the program's current directory: a file, a FIFO or a link named LPT1, to /dev/usb/lp0 say) with
// the access asked, 0 being a probe that opens the path without reading or writing it (O_PATH);
// the handle is the file descriptor, INVALID_HANDLE_VALUE on failure, the error left for
// Marshal.GetLastWin32Error (errno). WriteFile writes the bytes, CloseHandle closes. Share modes
// and the creation disposition (always OPEN_EXISTING in xPort) have no POSIX counterpart.
// Only the members that 065 OpenPort/xPort.cs calls are here.
using System;
using System.Runtime.InteropServices;

namespace Port.OpenPort
{
    internal static class Win32Com
    {
        internal static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        private const UInt32 GENERIC_READ = 0x80000000, GENERIC_WRITE = 0x40000000;
        private const int O_RDONLY = 0, O_WRONLY = 1, O_RDWR = 2, O_CLOEXEC = 0x80000, O_PATH = 0x200000;

        [DllImport("libc", SetLastError = true)]
        private static extern int open(String pathname, int flags);

        [DllImport("libc", SetLastError = true)]
        private static extern IntPtr write(int fd, Byte[] buf, UIntPtr count);

        [DllImport("libc", SetLastError = true)]
        private static extern int close(int fd);

        internal static IntPtr CreateFile(String lpFileName, UInt32 dwDesiredAccess, UInt32 dwShareMode,
            IntPtr lpSecurityAttributes, UInt32 dwCreationDisposition, UInt32 dwFlagsAndAttributes, IntPtr hTemplateFile)
        {
            int Acces = O_PATH;
            if ((dwDesiredAccess & GENERIC_READ) != 0)
                Acces = (dwDesiredAccess & GENERIC_WRITE) != 0 ? O_RDWR : O_RDONLY;
            else if ((dwDesiredAccess & GENERIC_WRITE) != 0)
                Acces = O_WRONLY;
            // A FIFO opened for writing waits here for its reader, as a printer's port waits for its device.
            return new IntPtr(open(lpFileName, Acces | O_CLOEXEC));
        }

        internal static Boolean WriteFile(IntPtr fFile, Byte[] lpBuffer, UInt32 nNumberOfBytesToWrite,
            out UInt32 lpNumberOfBytesWritten, IntPtr lpOverlapped)
        {
            long Ecrits = (long)write(fFile.ToInt32(), lpBuffer, new UIntPtr(nNumberOfBytesToWrite));
            lpNumberOfBytesWritten = Ecrits < 0 ? 0 : (UInt32)Ecrits;
            return Ecrits >= 0;
        }

        internal static Boolean CloseHandle(IntPtr hObject)
        {
            return close(hObject.ToInt32()) == 0;
        }
    }
}
