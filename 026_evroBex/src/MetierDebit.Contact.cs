namespace evroBex
{
	/// <summary>
	/// Contact du client de passage : la vente (ligvte) en garde le code postal, sa localisation.
	/// </summary>
	public partial class MetierDebit
	{
		public string GetEntVteLocalisationPostal()
		{
			return GetLigVteCodePostal() ?? "";
		}

		/// <summary>
		/// Seuls le code postal (à défaut la localisation) ont leur colonne sur la vente ; les champs null ne changent rien.
		/// </summary>
		public void SetEntVteContact(string Nom, string Prenom, string CodePostal, string Localisation, string Telephone, string Mail)
		{
			if ((CodePostal ?? Localisation) != null)
				SetLigVteCodePostal(CodePostal ?? Localisation);
		}
	}
}
