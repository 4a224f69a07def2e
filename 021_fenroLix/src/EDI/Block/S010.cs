using System.Text;

namespace fenroLix.EDI.Block
{
	/// <summary>
	/// Donnee composite S010 
	/// </summary>
	internal class S010 : ISegment
	{
		/// <summary>
		/// Retourne une ligne EDI
		/// </summary>
		public string WriteEDI(UNA UNA)
		{
			// Sequence number with a maximum length of 2 and first/last flag with a maximum length
			// of 1, each passed through FiltreService.
			StringBuilder str = new StringBuilder();

			str.Append(UNA.Separateur);
			str.Append(UNA.FiltreService(NumerodeSequenceDeTransfertDeMessage, 2));
			str.Append(UNA.SerparateurInterne);
			str.Append(UNA.FiltreService(PremierOuDernierTransfert, 1));

			// An empty flag is trimmed, leaving only the sequence number.
			return str.ToString().TrimEnd(UNA.Separateur, UNA.SerparateurInterne);
		}

		/// <summary>
		/// Numero de sequence de transfert de message
		/// </summary>
		public string NumerodeSequenceDeTransfertDeMessage = "";

		/// <summary>
		/// Premier ou dernier transfert du message
		/// </summary>
		public string PremierOuDernierTransfert = "";
	}
}
