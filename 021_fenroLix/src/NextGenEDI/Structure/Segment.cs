/*
 * A concrete EDI segment whose parts, elements and composite sub-segments, are built by
 * Construction from the help catalogues and then serve as a template. ToSegment numbers the
 * template parts and, given parsed data, makes a filled segment. Each part is matched by position
 * to a data entry, values are copied into new Element objects, and every element is registered in
 * DicSElements under a code and occurrence key. The info list that supplies allowed codes is
 * shared between the template and the filled segments.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
namespace fenroLix.NextGenEDI.Structure
{
    // - - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public class Segment : BloqueSegment
    {
        [NonSerialized]
        [XmlIgnore]
        public readonly SousSegments SousSegments = new SousSegments();
        public List<InfoSegment> InfoSegments = new List<InfoSegment>();

        /// <summary>
        /// Keys are "code-n" or "subcode-code-n", where n is the occurrence count built by
        /// AddElement; Element.OptionDisponible searches this dictionary by value.
        /// </summary>
        internal Dictionary<string, Element> DicSElements = new Dictionary<string, Element>();

        [NonSerialized]
        [XmlIgnore]
        internal int _OrdreEDI = 0;

        public int OrdreEDI
        {
            get
            {
                // Non-positive orders, which the first segments get in Messages, are reported as
                // 0.
                if (_OrdreEDI > 0)
                    return _OrdreEDI;
                else
                    return 0;
            }

        }

        [NonSerialized]
        [XmlIgnore]
        private bool _CodageSegment = false;

        internal Dictionary<string, InfoSegment> DicInfoSegments;

        /// <summary>
        /// Builds the dictionary on the first call only, so later changes to InfoSegments are not
        /// picked up; a repeated info Code throws.
        /// </summary>
        internal void CalculInfoSegments()
        {
            if (this.DicInfoSegments == null)
            {
                this.DicInfoSegments = new Dictionary<string, InfoSegment>();
                foreach (var _InfoSegment in InfoSegments)
                {
                    this.DicInfoSegments.Add(_InfoSegment.Code, _InfoSegment);
                }
            }
        }

        internal Segment ToSegment(NextGenEDI NextGenEDI, List<NextGenEDI._Segment> Donnes)
        {
            // Numbering runs once per template, guarded by the non-serialized _CodageSegment flag.
            if (_CodageSegment == false)
            {
                int _Cpt = 0;
                string _Code = "";
                foreach (var _SS in this.SousSegments)
                {
                    // Cpt counts runs of equal codes: parts coded A, A, B get 0, 1 and 0, since
                    // the count resets only when the code changes.
                    if (_Code != _SS.Code)
                        _Cpt = 0;

                    _Code = _SS.Code;
                    _SS.Cpt = _Cpt++;

                    if (!(_SS is Element))
                    {
                        // Elements of a composite count from the composite's own Cpt: in a
                        // composite with Cpt 1, elements coded E, E, F get 1, 2 and 1.
                        int _CptE = _SS.Cpt;
                        string _CodeE = "";
                        foreach (var _E in ((SousSegment)_SS).Elements)
                        {
                            if (_CodeE != _E.Code)
                                _CptE = _SS.Cpt;
                            _CodeE = _E.Code;
                            _E.Cpt = _CptE++;

                        }
                    }
                }
                _CodageSegment = true;
            }


            // Without data, the numbered template itself is returned, not a copy.
            if (Donnes == null)
                return this;



            var _Segment = new Segment();
            _Segment.Code = this.Code;
            _Segment.CptMax = this.CptMax;
            _Segment._OrdreEDI = this._OrdreEDI;
            _Segment.Type = this.Type;
            _Segment.NextGenEDI = NextGenEDI;

            // Template part i is matched with Donnes[i + 1]; entry 0 of the data is not used for
            // any part.
            int _PosIdent = 1;
            Dictionary<string, int> _DCount = new Dictionary<string, int>();
            foreach (var _Bloque in this.SousSegments)
            {
                // Once the data runs out, remaining parts are dropped when _SansSousSeg is set,
                // and otherwise added as template objects.
                if (_PosIdent >= Donnes.Count && NextGenEDI._SansSousSeg)
                    break;

                if (_Bloque is Element)
                {
                    CodeUtilise _Element = null;
                    // A simple element takes the first field of its data entry. Without fields,
                    // the template element itself is reused, and AddElement then points its
                    // Segment at the new segment.
                    if (_PosIdent < Donnes.Count && Donnes[_PosIdent].ChampSegments.Count > 0)
                    {
                        _Element = _Bloque.ToCodeUtilise();
                        ((Element)_Element).Valeur = Donnes[_PosIdent].ChampSegments[0].Champ;
                    }
                    else
                        _Element = _Bloque;

                    _Segment.SousSegments.Add(_Element);
                    _Segment.AddElement("", (Element)_Element, _Bloque.Cpt, _DCount);
                }
                else
                {
                    SousSegment _SousSegment = null;
                    int _PosIdentS = 0;
                    // Composite fields are matched to the template elements by index; the
                    // sub-segment shell is created at the first field that has data.
                    if (_PosIdent < Donnes.Count && Donnes[_PosIdent].ChampSegments.Count > 0)
                    {
                        foreach (Element _Element in ((SousSegment)_Bloque).Elements)
                        {
                            if (_PosIdentS < Donnes[_PosIdent].ChampSegments.Count)
                            {
                                Element _NewElement = _Element.ToElement();
                                _NewElement.Valeur = Donnes[_PosIdent].ChampSegments[_PosIdentS].Champ;

                                if (_SousSegment == null)
                                {
                                    _SousSegment = ((SousSegment)_Bloque).ToCodeUtiliseBase();
                                    _Segment.SousSegments.Add(_SousSegment);
                                }

                                _SousSegment.Elements.Add(_NewElement);
                                _Segment.AddElement(_Bloque.Code, _NewElement, _Element.Cpt, _DCount);
                            }
                            else
                            {
                                if (_SousSegment == null)
                                    break;

                                // Template elements past the last data field are dropped when
                                // _SansSousSeg is set, and otherwise appended unfilled.
                                if (_PosIdentS >= Donnes[_PosIdent].ChampSegments.Count && NextGenEDI._SansSousSeg)
                                    break;
                                _SousSegment.Elements.Add(_Element);
                                _Segment.AddElement(_Bloque.Code, _Element, _Element.Cpt, _DCount);
                            }
                            _PosIdentS++;
                        }
                    }

                    // A composite with no data at all is added as the template object, together
                    // with its template elements.
                    if (_SousSegment == null)
                    {
                        _Segment.SousSegments.Add(_Bloque);
                        foreach (var _Element in ((SousSegment)_Bloque).Elements)
                        {
                            _Segment.AddElement(_Bloque.Code, _Element, _Element.Cpt, _DCount);
                        }
                    }
                }
                _PosIdent++;
            }

            CalculInfoSegments();
            // The template and the filled segment share the same info list and dictionary
            // instances.
            _Segment.InfoSegments = InfoSegments;
            _Segment.DicInfoSegments = DicInfoSegments;

            return _Segment;
        }

        void AddElement(string Code_SousSegment, Element Element, int ISeg, Dictionary<string, int> DCount)
        {
            string _Code = "";
            if (Code_SousSegment != "")
                _Code = string.Format("{0}-{1}", Code_SousSegment, Element.Code);
            else
                _Code = string.Format("{0}", Element.Code);
            if (DCount.ContainsKey(_Code))
                DCount[_Code]++;
            else
                DCount.Add(_Code, 1);

            // Appends the occurrence count: the first E in composite C is keyed "C-E-1", the
            // second "C-E-2".
            _Code = _Code + string.Format("-{0}", DCount[_Code]);

            DicSElements.Add(_Code, Element);
            Element.Segment = this;
            Element.PosSegment = ISeg;
            ISeg++;
        }

        internal Segment ToSegment(NextGenEDI NextGenEDI, bool SegmentFilsAussi)
        {
            // The false branch only adds the one-time numbering, because ToSegment with null data
            // returns this same instance.
            if (SegmentFilsAussi == false)
                return this.ToSegment(NextGenEDI, null);
            else
                return this;
        }

        internal override BloqueSegment ToBloqueSegment(NextGenEDI NextGenEDI)
        {
            return ToSegment(NextGenEDI, null);
        }

        internal override void _CalCulCleSegmentDeDonnee(string Cle)
        {
            // The base sets this key and passes it to child blocks; each part then builds its own
            // key from it.
            base._CalCulCleSegmentDeDonnee(Cle);
            foreach (var _Bloque in this.SousSegments)
                _Bloque._CalCulCleSegmentDeDonnee(_Cle);
        }

        internal void Construction()
        {
            if (NextGenEDI._AideSegments.DicSegments.ContainsKey(Code))
            {
                foreach (string _AideElementCode in NextGenEDI._AideSegments.DicSegments[Code].SousSegment)
                {
                    // Element codes take precedence: a code found in the element catalogue is
                    // never looked up among the composites.
                    if (NextGenEDI._AideElements.DicElements.ContainsKey(_AideElementCode))
                    {
                        var _Element = new Element
                            (NextGenEDI._AideElements.DicElements[_AideElementCode]);
                        SousSegments.Add(_Element);
                    }
                    else if (NextGenEDI._AideSousSegments.DicSousSegments.ContainsKey(_AideElementCode))
                    {
                        var _SousSegment = new SousSegment
                            (NextGenEDI._AideSousSegments.DicSousSegments[_AideElementCode]);
                        SousSegments.Add(_SousSegment);
                    }
                    else
                    {
                        // A part code known to neither catalogue, or a segment code missing from
                        // the segment catalogue, aborts with an exception.
                        throw new Exception("Code existant " + Code + " " + _AideElementCode);
                    }
                }
            }
            else
            {
                throw new Exception("Code existant " + Code);
            }
        }

        public override int CptSegment()
        {
            int _Cpt = 0;

            // A segment counts itself and its children only when FileExist is set; otherwise the
            // whole subtree counts 0.
            if (FileExist == true)
            {
                _Cpt++;
                foreach (BloqueSegment _BloqueSegment in this.Segments)
                    _Cpt += _BloqueSegment.CptSegment();
            }
            return _Cpt;
        }
    }
    // - - - - - - - - - - - - - - - - - - - - - - - - - - - 
}
