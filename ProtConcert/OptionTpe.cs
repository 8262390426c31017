/*
 * Holds the terminal settings, an enable flag, port options and a currency code, in one shared
 * static instance.
 */
using System.IO.Ports;
using LoadResources;

namespace ProtConcert
{
    public class OptionTPE
    {
        public bool Actif = false;
        public Port.TOptionPort TpePort = null;
        public int CodeMonnaie = 978;

        public OptionTPE()
        {
        }

        public static OptionTPE OptionTpe = new OptionTPE();
    }
}
