/*
 * Declares ListView and header message codes, column mask and format flags, the native LVCOLUMN
 * layout and two user32 SendMessage imports. Together they let managed code read or change
 * ListView columns through window messages.
 */
using System;
using System.Runtime.InteropServices;

namespace MelnoBex.Win32Types
{
    /// <summary>
    /// Messages Win32 envoyés aux ListView et à leur entête.
    /// </summary>
    public enum Message : int
    {
        LVM_FIRST = 0x1000,
        /// <summary>
        /// Each code is an offset from its range base; for example, LVM_GETHEADER is 0x1000 + 31 =
        /// 0x101F.
        /// </summary>
        LVM_GETHEADER = LVM_FIRST + 31,
        LVM_GETCOLUMN = LVM_FIRST + 95,
        LVM_SETCOLUMN = LVM_FIRST + 96,
        HDM_FIRST = 0x1200,
        HDM_SETIMAGELIST = HDM_FIRST + 8
    }

    /// <summary>
    /// Mask bits tell the control which LVCOLUMN fields to read or fill.
    /// </summary>
    [Flags]
    public enum ColumnHeaderMask : int
    {
        LVCF_FMT = 0x0001,
        LVCF_WIDTH = 0x0002,
        LVCF_TEXT = 0x0004,
        LVCF_SUBITEM = 0x0008,
        LVCF_IMAGE = 0x0010,
        LVCF_ORDER = 0x0020
    }

    [Flags]
    public enum ColumnHeaderFormat : int
    {
        /// <summary>
        /// LVCFMT_LEFT is zero, so it cannot be tested as a bit: left alignment means neither RIGHT
        /// nor CENTER is set.
        /// </summary>
        LVCFMT_LEFT = 0x0000,
        LVCFMT_RIGHT = 0x0001,
        LVCFMT_CENTER = 0x0002,
        LVCFMT_IMAGE = 0x0800,
        LVCFMT_BITMAP_ON_RIGHT = 0x1000,
        LVCFMT_COL_HAS_IMAGES = 0x8000
    }

    public class Win32
    {
        /// <summary>
        /// Sequential layout keeps field order identical to the native struct; pszText must point
        /// to a buffer of cchTextMax characters.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        public struct LVCOLUMN
        {
            public int mask;
            public int fmt;
            public int cx;
            public IntPtr pszText;
            public int cchTextMax;
            public int iSubItem;
            public int iImage;
            public int iOrder;
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, Message msg, int wParam, ref LVCOLUMN lParam);

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        public static extern IntPtr SendMessage(IntPtr hWnd, Message msg, IntPtr wParam, IntPtr lParam);
    }
}
