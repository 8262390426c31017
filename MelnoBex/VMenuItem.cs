using System;
using System.Windows.Forms;

namespace MelnoBex
{
    /// <summary>
    /// Nom sous lequel les fenêtres emploient VMMenuItem (élément de menu avec image, image de
    /// l'IconPack et coche active) : mêmes membres, mêmes constructeurs.
    /// </summary>
    public class VMenuItem : VMMenuItem
    {
        public VMenuItem()
        {
        }

        public VMenuItem(string text) : base(text)
        {
        }

        public VMenuItem(string text, EventHandler onClick) : base(text, onClick)
        {
        }

        public VMenuItem(string text, VMenuItem[] items) : base(text, items)
        {
        }
    }
}
