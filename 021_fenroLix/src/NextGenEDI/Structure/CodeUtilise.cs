/*
 * Base for elements and composite sub-segments: a code and type, plus a position counter Cpt that
 * goes into the hierarchical key.
 */
using System;
using System.Xml.Serialization;
namespace fenroLix.NextGenEDI.Structure
{
    public class CodeUtilise
    {
        internal int Cpt = 0;
        private string Cle { get { return this._Cle; } }
        protected string _Cle = "";

        public string Code = "", Type = "";

        internal virtual CodeUtilise ToCodeUtilise()
        {
            var ret = new CodeUtilise();
            ret.Code = this.Code;
            ret.Type = this.Type;
            return ret;
        }

        internal virtual void _CalCulCleSegmentDeDonnee(string Cle)
        {
            // Example: parent key "-G-S", Cpt 1 and Code "E" give "-G-S-1-E".
            _Cle = Cle + "-" + this.Cpt.ToString() + "-" + Code;
        }
    }
}
