/*
 * Plain data holder for the values of one label; every field starts as an empty string or zero, so
 * none starts null.
 */
namespace EditionsSpec.Etiquettes
{
	public class InfoEtiquetteEltron
	{
		public string Code_Modele = "";
		public string Code_Barre = "";
		public string Ligne_Info = "";
		public decimal Pv = 0;
		public int Qte = 0;
		public string LibelleModele = "";
		public string Niveau2 = "";
		public string Niveau3 = "";
		public string LibelleCritere = "";
		public decimal Pv2 = 0;
		public string Taille = "";
		public string etiquette = "";


		public InfoEtiquetteEltron()
		{

		}
	}
}
