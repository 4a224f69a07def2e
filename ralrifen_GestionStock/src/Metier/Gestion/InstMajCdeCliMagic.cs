using RepGestionBase.Replication;

namespace ralrifen_GestionStock.Metier.Gestion
{
	/// <summary>
	/// Commande client soldée par la vente : la commande prend le numéro de la vente (no_ligvte,
	/// magique de la vente créée dans le même job) et passe à l'état livré.
	/// </summary>
	public class InstMajCdeCliMagic : InsUpdateMagic
	{
		// MetierCdeClient.CdeClientState.Finie (traitée)
		public const int ETAT_LIVRE = 40;
		// Connue du sérialiseur des jobs envoyés au service (WRITEBASE), que RepGestionBase ne peut citer.
		static InstMajCdeCliMagic() { TemplateObjet.SerializableXml<RepJob>.AddInheritance(typeof(InstMajCdeCliMagic)); }
		public InstMajCdeCliMagic() { }
		public InstMajCdeCliMagic(string No_Si_EntCdeCli, MagicField No_LigVte)
			: base("si_entcdecli", new Field[] { new MagicField("no_ligvte", No_LigVte.Value, No_LigVte.MagicNumber), new Field("etat", ETAT_LIVRE) }, No_Si_EntCdeCli)
		{
		}
	}
}
