/*
 * EventArgs carrying one value of type T in a public field, set by the constructor or directly.
 */
using System;


namespace TemplateObjet
{
    public class TemplateEventArgs<T> : EventArgs
    {
        public T Data;

        public TemplateEventArgs()
        {
        }

        public TemplateEventArgs(T Data)
        {
            this.Data = Data;
        }
    }
}
