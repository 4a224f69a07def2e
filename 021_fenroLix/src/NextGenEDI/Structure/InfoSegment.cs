/*
 * One entry of a segment's info list: a code, matched against element keys, and the allowed values
 * as one ';'-separated string in Codes.
 */
namespace fenroLix.NextGenEDI.Structure
{
    // - - - - - - - - - - - - - - - - - - - - - - - - - - - 
    public class InfoSegment
    {
        public string Code = "";
        public string Codes;

        internal InfoSegment ToInfoSegment()
        {
            var ret = new InfoSegment();
            ret.Code = this.Code;
            ret.Codes = this.Codes;
            return ret;
        }
    } // Class - - - - - - - - - - - - - - - - - - - - - - -
} // Namespace - - - - - - - - - - - - - - - - - - - - - - -
