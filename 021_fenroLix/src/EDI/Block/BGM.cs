using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Segmemt  BGM
	/// </summary>
	internal class BGM : SegmentEDIFACT
	{
		/// <summary>
		/// Without a UNA, WriteEDI returns null instead of a segment.
		/// </summary>
		public BGM(UNA UNA) : base(UNA)
		{
		}

		/// <summary>
		/// Composite
		/// </summary>
		public C002 C002 = new C002();

		/// <summary>
		/// Numero d'identification du document
		/// </summary>
		public string NumeroDuDocumentOuMessage = "";

		/// <summary>
		/// Code fonction du message
		/// </summary>
		public string FonctionDuMessage = "";

		/// <summary>
		/// Type de reponse
		/// </summary>
		public string TypeDeReponse = "";

		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public override string WriteEDI()
		{
			if (_UNA == null)
			{
				return null;
			}

			StringBuilder str = new StringBuilder();

			str.Append("BGM");
			str.Append(C002.WriteEDI(_UNA));
			str.Append(_UNA.Separateur);
			str.Append(_UNA.FiltreService(NumeroDuDocumentOuMessage, 35));
			str.Append(_UNA.Separateur);
			str.Append(_UNA.FiltreService(FonctionDuMessage, 3));
			str.Append(_UNA.Separateur);
			str.Append(_UNA.FiltreService(TypeDeReponse, 3));

			// Trailing separators left by empty trailing elements are trimmed before the
			// terminator, so optional tail elements are omitted.
			return str.ToString().TrimEnd(_UNA.Separateur, _UNA.SerparateurInterne) + _UNA.FinSegment;
		}
	}
}
