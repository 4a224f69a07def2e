namespace ralrifen_GestionStock
{
	/// <summary>
	/// Numéro d'une fiche lue pendant une importation, avec le code (Control) par lequel elle a été
	/// trouvée ; No est null si le code ne correspond à aucune fiche.
	/// </summary>
	public class StructNo
	{
		public long? No;
		public string Control = "";

		public StructNo(long? No)
		{
			this.No = No;
		}
		public StructNo(string Control, long? No)
		{
			this.Control = Control ?? "";
			this.No = No;
		}
		/// <summary>
		/// Champ : la valeur lue, Control : le code cherché qui en est tiré.
		/// </summary>
		public StructNo(string Champ, long? No, string Control) : this(Control, No)
		{
			this.Champ = Champ ?? "";
		}
		public string Champ = "";
	}
}
