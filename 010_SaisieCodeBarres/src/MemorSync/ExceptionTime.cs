/*
 * Exception that carries only a message, passed to the base class.
 */
using System;

namespace SaisieCodeBarres.MemorSync
{
    public class ExceptionTime : Exception
    {
        public ExceptionTime(string text) : base(text) { }
    }
}
