/*
 * Gives the sale-check errors their fixed numbers, which are stored as ErreurAttribut values, so
 * existing numbers must never be renumbered.
 */
namespace ralrifen_GestionStock.Metier
{
	/// <summary>
	/// Erreurs du contrôle d'une vente (numéros de son ErreurAttribut) ; les deux dernières sont
	/// des codes d'exception.
	/// </summary>
	public enum Erreur
	{
		erreur_classique = 0,
		erreur_rendumonnaie = 1,
		erreur_vente_desequilibre = 2,
		erreur_detvte_vide = 3,
		/// <summary>
		/// No member uses 4 or 5, so the values are not sequential; give every new member an
		/// explicit value.
		/// </summary>
		erreur_cp_valide_no_exist = 6,
		erreur_cp_valide_rechargeable = 7,
		erreur_cp_non_vendu = 8,
		erreur_cp_non_mis_en_service = 9,
		erreur_cp_valide_rechargement = 10,
		erreur_cp_multiple = 11,
		erreur_vente_posterieur_fin = 12,
		erreur_point_use_plus_grand = 13,
		erreur_eb_plus_autorisee = 14,
		erreur_vente_point_no_autorise = 15,
		erreur_vente_point_montant = 16,
		erreur_vente_point_intuffisant = 17,
		erreur_max_valeur = 18,
		erreur_nom_logiciel_missing = 19,
		erreur_no_sousfamille_alpha = 20,
		erreur_achat_carte_invalide = 21,
		erreur_multi_achat_carte = 22,
		erreur_saisie_vente_hore_journee = 16777399,
		DEBIT_ANNULATION_annulation = 16777400,
	}
}
