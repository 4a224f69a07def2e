using DalvaFen;

namespace SaisieCodeBarres.MajBar
{
	/// <summary>
	/// Update states of a barcode file (its maj column, an OpMaj) as the update tests them: still being fetched (P),
	/// not updated (N), partly (B) or fully (O) updated; and the replicator's answer to the update.
	/// </summary>
	public class Constantes
	{
		public const int VRM_Op_Maj_P = (int)OpMaj.Encours;
		public const int VRM_Op_Maj_N = (int)OpMaj.Aucune;
		public const int VRM_Op_Maj_B = (int)OpMaj.Partielle;
		public const int VRM_Op_Maj_O = (int)OpMaj.Totale;

		public class RepCode : DalvaFen.Constantes.RepCode { }
	}
}
