/*
 * Event data for a command key: it carries the read-only key given to the constructor and a
 * Traiter flag, false at start, that a handler can set.
 */
namespace Ventes
{
    using System;
    using System.Windows.Forms;

    public class EventArgProcessCmdKey : EventArgs
    {
        private Keys _Keys;

        private bool _Traiter = false;

        public Keys Keys
        {
            get { return this._Keys; }
        }
        public bool Traiter { get { return _Traiter; } set { _Traiter = value; } }

        public EventArgProcessCmdKey(Keys Keys)
        {
            this._Keys = Keys;
        }
    }
}
