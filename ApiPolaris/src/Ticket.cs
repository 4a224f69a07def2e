namespace ApiPolaris.Ticket.Ticket
{
	/// <summary>
	/// Ticket dématérialisé (Ticket/TicketActif) : le ticket (no_ligvte), sa signature et son
	/// montant ; le service rend le code à donner au client et l'état d'activation.
	/// </summary>
	public class TicketInfo
	{
		public long noTicket;
		public string Signature;
		public decimal Montant;
		public int CodePin;
		public bool Activer;
	}
}
