/*
 * Keeps, for one report element, the longest formatted text seen so far, which StringTag exposes,
 * and a count of the values taken in. AddDetailed and Add format a value through the column or
 * element and pass the text on to AddString. AddString replaces the stored text only when the new
 * text is strictly longer, and returns how many text lines the value had. TakeBiggest merges
 * several trackers by keeping the text and count of the longest one.
 */
using System;
using VReport.Configuration;

namespace VReport.ReportDatas
{
    public class BiggestValueInfo
    {
        private string _ExactString = "";
        private int _NbDataDone;

        public string StringTag { get { return _ExactString; } }
        /// <summary>
        /// When the stored text parses as a 64-bit integer, this returns a run of '0' of the same
        /// length, so "12345" gives "00000"; any other text comes back unchanged.
        /// </summary>
        public string StringAverageTag
        {
            get
            {
                long l=0;
                if (Int64.TryParse(_ExactString, out l))
                    return "".PadLeft(_ExactString.Length, '0');

                return _ExactString;
            }
        }
       
        /// <summary>
        /// Constructeur par defaut de BiggestValueInfo
        /// </summary>
        public BiggestValueInfo()
        {
        }
        /// <summary>
        /// Walks Others in order and compares with &lt;=, so on equal lengths the later tracker
        /// wins. Its count is copied along with its text, not added to this one's.
        /// </summary>
        public void TakeBiggest(params BiggestValueInfo[] Others)
        {
            foreach (BiggestValueInfo _Other in Others)
            {
                if (this._ExactString.Length <= _Other._ExactString.Length)
                {
                    this._ExactString = _Other._ExactString;
                    this._NbDataDone = _Other._NbDataDone;
                }
            }
        }

        public int AddDetailed(ColumnParameter Column, object Data)
        {
            return this.AddString(Column, Column.DetailedFormat(Data).Text);
        }
        public int Add(ElementParameter Element, object Data)
        {
            return this.AddString(Element, Element.Format(Data).Text);
        }
        /// <summary>
        /// Text is trimmed before it is measured; empty or blank text returns 1 and leaves both the
        /// text and the counter untouched.
        /// </summary>
        public int AddString(ElementParameter Element, string Pretender)
        {
            Pretender = Pretender.Trim();
            if (Pretender.Length == 0)
                return 1;

            int _LinesCount = 1;

            switch (Element.Type)
            {
                case Constantes.ElementFieldType.None:
                case Constantes.ElementFieldType.Texte:
                case Constantes.ElementFieldType.Total:
                case Constantes.ElementFieldType.TextFromDateHourCumul:
                case Constantes.ElementFieldType.Chrono:
                    {
                        // For multi-line text only the longest line competes, and the number of
                        // lines is returned; "ab\ncde" keeps "cde" and returns 2.
                        if (Pretender.IndexOf('\n') > -1)
                        {
                            string[] l = Pretender.Split('\n');

                            _LinesCount = l.Length;
                            Pretender = "";
                            foreach (string s in l)
                            {
                                if (s.Length > Pretender.Length)
                                    Pretender = s;
                            }
                        }

                        if (Pretender.Length <= this._ExactString.Length)
                            break;
                        this._ExactString = Pretender;
                        break;
                    }
                // Date and Count values return before the counter step, so they never change the
                // text or the count.
                case Constantes.ElementFieldType.Date:
                case Constantes.ElementFieldType.Count:
                    return 1;
                default:
                    {
                        if (Pretender.Length <= this._ExactString.Length)
                            break;
                        this._ExactString = Pretender;
                        break;
                    }
            }

            // Every non-empty value that reaches here is counted, whether or not its text was
            // kept.
            this._NbDataDone++;

            return _LinesCount;
        }


    }

}
