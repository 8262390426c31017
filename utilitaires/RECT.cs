/*
 * Stores a rectangle as four edges in a fixed sequential field order, and converts it to and from
 * System.Drawing.Rectangle.
 */
using System.Drawing;
using System.Runtime.InteropServices;

namespace utilitaires
{
    /// <summary>
    /// Rectangle Win32 défini par ses bords.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        /// <summary>
        /// Right and Bottom are edges, not sizes. For example, a Rectangle at (10, 20) sized 30 by
        /// 40 gives Left 10, Top 20, Right 40, Bottom 60.
        /// </summary>
        public RECT(Rectangle Rect)
        {
            Left = Rect.Left;
            Top = Rect.Top;
            Right = Rect.Right;
            Bottom = Rect.Bottom;
        }

        public Rectangle ToRectangle()
        {
            // FromLTRB turns the edges back into a width of Right minus Left and a height of
            // Bottom minus Top.
            return Rectangle.FromLTRB(Left, Top, Right, Bottom);
        }
    }
}
