// Stand-in for Win32Com, the kernel32 wrapper (CreateFile / WriteFile / CloseHandle on a port
// device such as "COM1", "LPT1" or a USB printer path) that 065 Port's xPort uses. This build has
// no Windows device layer, so no port is ever present: CreateFile returns INVALID_HANDLE_VALUE
// (xPort then reports the port absent / not open), WriteFile writes nothing and CloseHandle
// does nothing. Only the members that 065 OpenPort/xPort.cs calls are here.
using System;

namespace Port.OpenPort
{
    internal static class Win32Com
    {
        internal static readonly IntPtr INVALID_HANDLE_VALUE = new IntPtr(-1);

        internal static IntPtr CreateFile(String lpFileName, UInt32 dwDesiredAccess, UInt32 dwShareMode,
            IntPtr lpSecurityAttributes, UInt32 dwCreationDisposition, UInt32 dwFlagsAndAttributes, IntPtr hTemplateFile)
        {
            return INVALID_HANDLE_VALUE;
        }

        internal static Boolean WriteFile(IntPtr fFile, Byte[] lpBuffer, UInt32 nNumberOfBytesToWrite,
            out UInt32 lpNumberOfBytesWritten, IntPtr lpOverlapped)
        {
            lpNumberOfBytesWritten = 0;
            return false;
        }

        internal static Boolean CloseHandle(IntPtr hObject)
        {
            return false;
        }
    }
}
