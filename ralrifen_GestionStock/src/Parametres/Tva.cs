namespace ralrifen_GestionStock.Parametres
{
	/// <summary>
	/// Taux de TVA d'un groupe de taxe à une date (table taxe).
	/// </summary>
	public class Tva
	{
		public long No_Groupe_Taxe;
		public long No_Pays;
		public System.DateTime Date_Application;
		public decimal T_Taxe1;
		public decimal T_Taxe2;
		public decimal T_Federale;
	}
}
