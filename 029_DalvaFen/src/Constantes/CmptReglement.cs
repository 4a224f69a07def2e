namespace DalvaFen.Constantes
{
	/// <summary>
	/// Comportements d'un règlement lus par les impressions : différé, le règlement porte une date d'échéance (date_dif).
	/// </summary>
	public static class CmptReglement
	{
		public const ComportementReglement DIFFERE = ComportementReglement.Date;
	}
}
