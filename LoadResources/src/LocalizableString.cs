/*
 * A multi-language text that serializes to XML as repeated Text elements, each with a Lang
 * attribute. Readers and writers find an element by two-letter language, and a null culture means
 * French. Translate prefers a non-empty text stored for the language. Otherwise it runs the French
 * text through LoadPack's translation table. IsSame, MakeSame, Clone and Do compare or copy the
 * element list one language at a time.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Xml.Serialization;

namespace LoadResources
{
    /// <summary>A text given in several languages; the French text is the default for the others.</summary>
    [Serializable]
    public class LocalizableString
    {
        /// <summary>
        /// One language's text, with Lang as a two-letter code.
        /// </summary>
        [Serializable]
        public class LocalizableStringElement
        {
            [XmlAttribute]
            public string Lang { get; set; }
            [XmlText]
            public string T { get; set; }
        }

        [XmlElement("Text")]
        public List<LocalizableStringElement> Elements { get; set; } = new List<LocalizableStringElement>();

        public LocalizableString() { }

        public LocalizableString(string french)
        {
            French = french;
        }

        public static LocalizableString FromLString(LString s)
        {
            // Only the untranslated source text of the LString is kept, stored as the French
            // element.
            return new LocalizableString(s == null ? null : s.Text);
        }

        private static string Key(CultureInfo culture)
        {
            // Null stands for French, which is why French's setter passes null.
            return culture == null ? "fr" : culture.TwoLetterISOLanguageName;
        }

        private LocalizableStringElement Find(string lang)
        {
            // When several elements share a language, only the first is read or written.
            return Elements.Find(e => e.Lang == lang);
        }

        public string this[CultureInfo culture]
        {
            get
            {
                LocalizableStringElement e = Find(Key(culture));
                // A missing language reads as "", never null.
                return e == null ? "" : e.T ?? "";
            }
            set
            {
                LocalizableStringElement e = Find(Key(culture));
                // The first write for a language adds its element; later writes change it in
                // place.
                if (e == null) Elements.Add(new LocalizableStringElement { Lang = Key(culture), T = value });
                else e.T = value;
            }
        }

        [XmlIgnore]
        public string French
        {
            get
            {
                LocalizableStringElement e = Find("fr");
                return e == null ? "" : e.T ?? "";
            }
            set { this[null] = value; }
        }

        public string Translate()
        {
            return Translate(LoadPack.CurrentCulture);
        }

        /// <summary>The text in the culture's language, else the French text translated; null gives the French text.</summary>
        public string Translate(CultureInfo culture)
        {
            if (culture == null) return French;
            LocalizableStringElement e = Find(Key(culture));
            // An empty stored text counts as missing, so it falls back to the French text passed
            // through LoadPack's translations.
            if (e != null && !String.IsNullOrEmpty(e.T)) return e.T;
            return LoadPack.Translate(culture, French);
        }

        public bool IsSame(LocalizableString other)
        {
            if (other == null) return false;
            // Both directions are checked so that a language present on only one side is caught. A
            // missing element and an empty text are treated as equal.
            foreach (LocalizableStringElement e in Elements)
                if ((other.Find(e.Lang)?.T ?? "") != (e.T ?? "")) return false;
            foreach (LocalizableStringElement e in other.Elements)
                if ((Find(e.Lang)?.T ?? "") != (e.T ?? "")) return false;
            return true;
        }

        public void MakeSame(LocalizableString other)
        {
            // The elements are replaced, not merged, and copied one by one so later edits to
            // either object do not affect the other; a null other leaves this empty.
            Elements.Clear();
            if (other != null)
                foreach (LocalizableStringElement e in other.Elements)
                    Elements.Add(new LocalizableStringElement { Lang = e.Lang, T = e.T });
        }

        public LocalizableString Clone()
        {
            LocalizableString res = new LocalizableString();
            res.MakeSame(this);
            return res;
        }

        /// <summary>A copy whose every language text is given by the function.</summary>
        public LocalizableString Do(Func<LocalizableStringElement, string> func)
        {
            LocalizableString res = new LocalizableString();
            foreach (LocalizableStringElement e in Elements)
                res.Elements.Add(new LocalizableStringElement { Lang = e.Lang, T = func(e) });
            return res;
        }

        public override string ToString()
        {
            return Translate();
        }
    }
}
