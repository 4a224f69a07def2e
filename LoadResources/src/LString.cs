/*
 * A text kept in the source language inside a serializable holder. It is translated through
 * LoadPack each time it is turned into a string, so the result follows later changes of
 * LoadPack.CurrentCulture.
 */
using System;

namespace LoadResources
{
    /// <summary>A text written in the code's language, translated when it is shown.</summary>
    [Serializable]
    public class LString
    {
        public string Text { get; set; }

        public LString() { }

        public LString(string text)
        {
            Text = text;
        }

        public static LString From(string text)
        {
            return new LString(text);
        }

        public override string ToString()
        {
            return LoadPack.Translate(Text);
        }

        /// <summary>
        /// A null LString converts to null; any other converts to Text translated in the current
        /// culture.
        /// </summary>
        public static implicit operator string(LString s)
        {
            return s == null ? null : s.ToString();
        }
    }
}
