/*
 * Caches one PdfSharp XFont per distinct PFont, so each name, size and style combination is
 * created once. Get returns the font, and GetFontData returns the cache entry with a lazily
 * computed line height. Both create missing entries the same way, with Unicode encoding and
 * default embedding. Lookups and ClearTemporary lock the dictionary. ClearTemporary forgets only
 * the cached line heights and keeps the fonts.
 */
using System.Collections.Generic;
using VReport.Formaters.PrintableUtils;
using PdfSharp.Drawing;

namespace VReport.Formaters.PrintableUtils
{
    public class PrintableFontStyle
    {
        public class FontData
        {
            private double _BaseLineHeight;
            public XFont Font;
            /// <summary>
            /// Line height is computed on first use and stored. A value of 0 means "not yet
            /// computed", which is the state ResetBaseLine returns it to.
            /// </summary>
            public double BaseLineHeight(XGraphics gfx)
            {
                if (_BaseLineHeight == 0)
                    _BaseLineHeight = Font.GetHeight();
                return _BaseLineHeight;
            }
            public void ResetBaseLine()
            {
                _BaseLineHeight = 0;
            }
            public FontData(XFont Font)
            {
                this.Font = Font;
            }
        }

        /// <summary>
        /// Keyed by PFont value, so equal name, size and style share one entry.
        /// </summary>
        private Dictionary<PFont, FontData> _InternalDictionary = new Dictionary<PFont, FontData>();

        public PrintableFontStyle()
        {
        }

        public void Clear()
        {
            _InternalDictionary.Clear();
        }

        public XFont Get(string Name, double Size, System.Drawing.FontStyle Style)
        {
            return Get(new PFont(Name, Size, Style));
        }

        public XFont Get(string Name, double Size, XFontStyle Style)
        {
            return Get(new PFont(Name, Size, Style));
        }

        /// <summary>
        /// Returns the cached font for Header, creating and storing it on the first request for
        /// that key.
        /// </summary>
        public XFont Get(PFont Header)
        {
            lock (_InternalDictionary)
            {
                if (_InternalDictionary.ContainsKey(Header))
                    return _InternalDictionary[Header].Font;

                XPdfFontOptions options = new XPdfFontOptions(PdfSharp.Pdf.PdfFontEncoding.Unicode, PdfSharp.Pdf.PdfFontEmbedding.Default);
                FontData Val = new FontData(new XFont(Header.Name, Header.Size, Header.Style, options));

                _InternalDictionary.Add(Header, Val);
                return Val.Font;
            }
        }

        /// <summary>
        /// Same lookup and creation as Get, but returns the whole entry so the caller can reach its
        /// cached line height.
        /// </summary>
        public FontData GetFontData(PFont Header)
        {
            lock (_InternalDictionary)
            {
                if (_InternalDictionary.ContainsKey(Header))
                    return (_InternalDictionary[Header]);
                
                XPdfFontOptions options = new XPdfFontOptions(PdfSharp.Pdf.PdfFontEncoding.Unicode, PdfSharp.Pdf.PdfFontEmbedding.Default);
                FontData Val = new FontData(new XFont(Header.Name, Header.Size, Header.Style, options));

                _InternalDictionary.Add(Header, Val);
                return Val;
            }
        }

        /// <summary>
        /// Clears only the cached line heights. The fonts stay in the cache.
        /// </summary>
        public void ClearTemporary()
        {
            lock (_InternalDictionary)
            {
                foreach (KeyValuePair<PFont, FontData> KVP in _InternalDictionary)
                    KVP.Value.ResetBaseLine();
            }
        }
    }
}
