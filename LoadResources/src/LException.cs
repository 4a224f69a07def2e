/*
 * An exception whose message goes through LoadPack. A format given alone is only translated. A
 * format given with arguments is translated and then filled in with the current culture.
 */
using System;

namespace LoadResources
{
    /// <summary>An error whose message is a translated format with its arguments.</summary>
    [Serializable]
    public class LException : Exception
    {
        /// <summary>
        /// With no arguments the text is only translated, so a free text holding braces does not
        /// make String.Format throw.
        /// </summary>
        public LException(string format, params object[] args)
            : base(args == null || args.Length == 0 ? LoadPack.Translate(format) : LoadPack.StringFormat(format, args))
        {
        }

        public LException(Exception inner, string format, params object[] args)
            : base(args == null || args.Length == 0 ? LoadPack.Translate(format) : LoadPack.StringFormat(format, args), inner)
        {
        }
    }
}
