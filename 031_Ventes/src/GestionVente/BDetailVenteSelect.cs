using Listes;

namespace Ventes.GestionVente
{
	/// <summary>
	/// The lines of a past sale shown for picking (ListArticle): the sale-line grid, read only.
	/// </summary>
	public class BDetailVenteSelect : BDetailVente
	{
		public BDetailVenteSelect()
		{
			foreach (BColumnHeader c in Columns)
				c.ColonneEdit = false;
		}
	}
}
