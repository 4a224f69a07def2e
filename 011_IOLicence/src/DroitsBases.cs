namespace IOLicence
{
	/// <summary>
	/// Droits de base regroupés par domaine.
	/// </summary>
	public static class DroitsBases
	{
		public static class Stocks
		{
			/// <summary>
			/// Voir le prix d'achat dans la liste d'une saisie par codes barres.
			/// </summary>
			public const CSTRights PrixNiveauProfilListeCodeBarre = CSTRights.PaFicheST;
		}
	}
}
