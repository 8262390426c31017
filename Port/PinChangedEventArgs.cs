/*
 * Carries one changed-signal value as an untyped object; the serial port class passes the
 * SerialPinChange from its pin-changed event, and the parameterless constructor leaves Change
 * null.
 */
using System;

namespace Port
{
    // --------------------------------------------------------
    /// <summary>
    /// Objet post à un communication
    /// </summary>
    // --------------------------------------------------------
    public class PinChangedEventArgs : EventArgs
    {
        public Object Change = null;

        public PinChangedEventArgs()
            : base()
        {
        }

        public PinChangedEventArgs(Object Change) : this()
        {
            this.Change = Change;
        }

    }
}
