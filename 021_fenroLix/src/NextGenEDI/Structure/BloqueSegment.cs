/*
 * Base node of the message tree: a group carrying a code, type, repeat limit, error state and a
 * hierarchical key, which owns child blocks in Segments. _CalCulCleSegmentDeDonnee pushes keys
 * down from parent to child, and CptSegment adds up child counts; Segment overrides both.
 */
using System;
using System.Xml.Serialization;
namespace fenroLix.NextGenEDI.Structure
{
    // - - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public class BloqueSegment : IBloque
    {
        public int CptMax;

        [NonSerialized]
        [XmlIgnore]
        internal NextGenEDI NextGenEDI;

        internal bool _FileExist = false;
        public bool FileExist { get { return _FileExist; } }

        internal int _Cpt = 0;
        public int Cpt { get { return _Cpt; } }

        private bool _Erreur = false;
        public bool Erreur { get { return _Erreur; } }

        private string _MessageErreur = "";
        public string MessageErreur { get { return _MessageErreur; } }

        public string Code = "", Type = "";

        protected string _Cle = "";
        public string Cle { get { return _Cle; } }

        public readonly Segments Segments = new Segments();

        /// <summary>
        /// Template copy: Code, Type and CptMax are copied and NextGenEDI is attached, but child
        /// Segments, counters, error state and key start empty.
        /// </summary>
        internal virtual BloqueSegment ToBloqueSegment(NextGenEDI NextGenEDI)
        {
            var ret = new BloqueSegment();
            ret.Code = this.Code;
            ret.Type = this.Type;
            ret.CptMax = this.CptMax;
            ret.NextGenEDI = NextGenEDI;

            return ret;
        }

        /// <summary>
        /// With SegmentFilsAussi true, the same instance is returned with all its children, not a
        /// copy.
        /// </summary>
        internal virtual BloqueSegment ToBloqueSegment(NextGenEDI NextGenEDI, bool SegmentFilsAussi)
        {
            if (SegmentFilsAussi == false)
                return this.ToBloqueSegment(NextGenEDI);
            else
                return this;
        }

        /// <summary>
        /// Only the first message is kept: it sets Erreur, and later calls are ignored while Erreur
        /// stays true.
        /// </summary>
        internal void AddMessageErr(string Info)
        {
            if (this.Erreur == false)
            {
                if (this._MessageErreur.Length > 0)
                    this._MessageErreur += "\n";

                this._MessageErreur += Info;
                this._Erreur = true;
            }
        }

        internal virtual void _CalCulCleSegmentDeDonnee(string Cle)
        {
            // Example: parent key "-G" and Code "S" give "-G-S", which is then passed to every
            // child block.
            this._Cle = Cle + "-" + this.Code;
            foreach (var _Bloque in this.Segments)
                _Bloque._CalCulCleSegmentDeDonnee(_Cle);
        }

        #region Reference

        public string GetKeyShort()
        {
            return this.Cle;
        }

        public string GetKeyLong()
        {
            return this.Cle;
        }

        #endregion Reference

        /// <summary>
        /// A plain group does not count itself, only the segments counted beneath it.
        /// </summary>
        public virtual int CptSegment()
        {
            int _Cpt = 0;
            foreach (BloqueSegment _BloqueSegment in this.Segments)
                _Cpt += _BloqueSegment.CptSegment();
            return _Cpt;
        }
    }
}
