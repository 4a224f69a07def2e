using RepGestionBase.Replication;

namespace ralrifen_GestionStock.Metier.Gestion
{
	/// <summary>
	/// Bon rendu sur une vente : compté comme retourné (n_retour + 1, date_retour), ou remis en
	/// circulation sur une annulation (n_retour - 1).
	/// </summary>
	public class InstMajBon : InstructionUpdate
	{
		// Connue du sérialiseur des jobs envoyés au service (WRITEBASE), que RepGestionBase ne peut citer.
		static InstMajBon() { TemplateObjet.SerializableXml<RepJob>.AddInheritance(typeof(InstMajBon)); }
		public InstMajBon() { }
		public InstMajBon(long No_Bon, bool Retour)
			: base("bon", Retour
				? new Field[] { new UField("n_retour", 1, "+"), new Field("date_retour", System.DateTime.Now) }
				: new Field[] { new UField("n_retour", 1, "-"), new Field("date_retour", null) }, No_Bon.ToString())
		{
		}
	}
}
