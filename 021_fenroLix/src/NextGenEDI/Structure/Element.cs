/*
 * A leaf value of a segment, built from an element catalogue entry, that holds its text and a link
 * back to the Segment that registered it. Its key, set during the key pass, is what
 * OptionDisponible uses to find allowed codes in the segment's info entries. GetKeyLong extends
 * the same key with a tag option key.
 */
using System;
using System.Xml.Serialization;
namespace fenroLix.NextGenEDI.Structure
{
    // - - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public class Element : CodeUtilise, IBloque
    {
        public string Format = "";

        [XmlIgnore]
        public string Valeur
        {
            get { return this._Valeur; }
            set
            {
                this._Valeur = value;
                // Donnee is true for any value except the empty string, so null also counts as
                // data.
                if (this._Valeur != "")
                    this._Donnee = true;
                else
                    this._Donnee = false;
            }
        }
        private string _Valeur = "";

        private bool _Donnee = false;

        [XmlIgnore]
        public bool Donnee { get { return this._Donnee; } }

        [NonSerialized]
        [XmlIgnore]
        public Segment Segment;

        [XmlIgnore]
        public int PosSegment = 0;

        public Element()
        {

        }
        internal Element(AideElement AideElement)
            : this()
        {
            this.Code = AideElement.Code;
            this.Format = AideElement.FormatEDIFACT;
        }


        /// <summary>
        /// Copies the template part only: Valeur, Segment, PosSegment and the key start at their
        /// defaults, so a copy holds no data until assigned.
        /// </summary>
        internal Element ToElement()
        {
            var ret = new Element();
            ret.Code = this.Code;
            ret.Format = this.Format;
            ret.Type = this.Type;
            ret.Cpt = this.Cpt;
            return ret;
        }

        internal override CodeUtilise ToCodeUtilise()
        {
            return ToElement();
        }

        #region Reference 

        public string[] OptionDisponible()
        {
            if (Segment != null)
            {
                // Example: key "-X-S-0-C-0-E" splits into seven parts. The third from last, "C",
                // and the last, "E", give "C-E": the sub-segment and element codes.
                string[] _TabCode = _Cle.Split('-');
                if (_TabCode.Length > 2)
                {
                    // Base sur le Segment 2 positions avant l'element
                    // Code-<Indice segment>-<Indice SousSegment>-<Element>-<Cpt>
                    // 07-2-0-0-1
                    // BGM-1-0-0-1-4343-Response type , coded : Modifiable
                    string _CleTemp = "";
                    string _Cte = _TabCode[_TabCode.Length - 3];
                    string _Elmt = _TabCode[_TabCode.Length - 1];
                    _CleTemp = string.Format("{0}-{1}", _Cte, _Elmt);
                    Segment.CalculInfoSegments();
                    if (Segment.DicInfoSegments.ContainsKey(_CleTemp))
                        return Segment.DicInfoSegments[_CleTemp].Codes.Split(';');
                    else
                    {
                        // When that misses, the key under which this same instance was registered
                        // in DicSElements, such as "C-E-1", is tried.
                        foreach (var _Key in Segment.DicSElements)
                        {
                            if (_Key.Value == this)
                            {
                                if (Segment.DicInfoSegments.ContainsKey(_Key.Key) == false)
                                    break;
                                return Segment.DicInfoSegments[_Key.Key].Codes.Split(';');
                            }
                        }
                    }
                }
                // Last resort, useful for a direct element such as "-X-S-0-E": the element code
                // "E" alone is looked up.
                if (_TabCode.Length > 1)
                {
                    string _Elmt = _TabCode[_TabCode.Length - 1];
                    Segment.CalculInfoSegments();
                    if (Segment.DicInfoSegments.ContainsKey(_Elmt))
                        return Segment.DicInfoSegments[_Elmt].Codes.Split(';');
                }
            }
            // Returns an empty array when the element has no segment or nothing matches.
            return new string[0];
        }

        public string GetKeyShort()
        {
            return this._Cle;
        }

        public string GetKeyLong()
        {
            if (Segment != null)
            {
                // The long key adds the tag option key only when that key is non-empty.
                string _TagOption = new NextGenEDI.TagOptions(this).GetKey();
                if (_TagOption != "")
                    return this._Cle + "-" + _TagOption;
            }
            return this._Cle;
        }

        #endregion Reference 
    }
    // - - - - - - - - - - - - - - - - - - - - - - - - - - - 

}
