/*
 * Event arguments for a pin-changed notification, carrying an untyped change object that may be
 * null.
 */
using System;

namespace Port
{
    public class PinChangedEventArgs : EventArgs
    {
        public object Change;

        public PinChangedEventArgs()
        {
        }
       
        public PinChangedEventArgs(object Change) : this()
        {
            this.Change = Change;
        }
    }
}
