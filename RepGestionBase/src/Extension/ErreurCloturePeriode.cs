namespace RepGestionBase.Extension
{
	/// <summary>
	/// Refus de la clôture d'une période (mois, exercice) : le numéro est celui des messages.
	/// </summary>
	public enum ErreurCloturePeriode
	{
		GrandTicketNonRemi = 3,
		Activation = 8,
		MoisCloture = 10,
		MoisPasseNonCloture = 11,
		PasAEmetreDonclap = 20,
	}
}
