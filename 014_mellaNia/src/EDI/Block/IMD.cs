/*
 * Builds one EDIFACT IMD segment as text: the tag, then the two codes each passed through
 * FiltreService with 3, then the C273 composite. Trailing element and component separators are
 * trimmed, so empty trailing data leaves no separators before the segment terminator.
 */
using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Description d'un article : type de description, caractéristique décrite, puis la description (C273).
	/// </summary>
	class IMD : SegmentEDIFACT
	{
		public IMD(UNA UNA) : base(UNA)
		{
		}

		public override string WriteEDI()
		{
			// Without UNA there are no separators, so no segment is written and null is returned.
			if (_UNA == null)
				return null;
			StringBuilder s = new StringBuilder();
			s.Append("IMD");
			s.Append(_UNA.Separateur);
			s.Append(_UNA.FiltreService(ItemDescritionCode, 3));
			s.Append(_UNA.Separateur);
			s.Append(_UNA.FiltreService(ItemChatacteristicCode, 3));
			s.Append(C273.WriteEDI(_UNA));
			return s.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
		}

		public string ItemDescritionCode = "";
		public string ItemChatacteristicCode = "";
		public C273 C273 = new C273();
	}
}
