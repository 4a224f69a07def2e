using RepGestionBase.Replication;

namespace ralrifen_GestionStock.Metier.Gestion
{
	/// <summary>
	/// Ligne du grand total d'un ticket (grandticket) pour la vente créée dans le même job, dans la
	/// version courante de la chaîne des totaux.
	/// </summary>
	public class InsGrandTicket : InsInsertMagic
	{
		public const int VERSION = 8;
		public InsGrandTicket() { }
		public InsGrandTicket(MagicField No_LigVte)
			: base("grandticket", new MagicField("no_ligvte", No_LigVte.Value, No_LigVte.MagicNumber), new Field("version", VERSION))
		{
		}
	}
}
