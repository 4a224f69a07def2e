/*
 * Carries an error of any type, possibly null, as the payload of a port error event.
 */
using System;

namespace Port
{
    public class ErreurPortEventArgs : EventArgs
    {
        public object Erreur;

        public ErreurPortEventArgs()
        {
        }

        public ErreurPortEventArgs(object Erreur) : this()
        {
            this.Erreur = Erreur;
        }
    }
}
