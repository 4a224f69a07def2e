/*
 * Exposes the member-check errors of EMetierError as int constants. Because they are const, they
 * can be used as case labels when switching on an int error code.
 */
namespace torbeZo
{
	public partial class MetierMembre
	{
		/// <summary>
		/// Erreurs du contrôle (CheckData), pour un switch sur CheckDataEventArgs.Erreur.
		/// </summary>
		public static class check
		{
			/// <summary>
			/// Each constant equals the matching EMetierError member cast to int, so it compares
			/// equal to that enum value.
			/// </summary>
			public const int noms_obligatoires = (int)EMetierError.MEMBRE_NOM_NON_VIDE;
			public const int date1_incorrecte = (int)EMetierError.MEMBRE_DATE1_INCOHERENTE;
			public const int date2_incorrecte = (int)EMetierError.MEMBRE_DATE2_INCOHERENTE;
			public const int date3_incorrecte = (int)EMetierError.MEMBRE_DATE3_INCOHERENTE;
			public const int email_incorrect = (int)EMetierError.MEMBRE_MAIL_NON_VALIDE;
			public const int type_carte_inexistant = (int)EMetierError.MEMBRE_NO_TYPE_CARTE;
			public const int tel1_incorrect = (int)EMetierError.MEMBRE_TEL1_NON_VALIDE;
			public const int tel2_incorrect = (int)EMetierError.MEMBRE_TEL2_NON_VALIDE;
		}
	}
}
