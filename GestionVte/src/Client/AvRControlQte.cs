using DalvaFen;
using Listes;

namespace GestionVte.Client
{
	/// <summary>
	/// Quantity cell of a sales grid: a text cell that carries the metric system and the sale and
	/// purchase sizes of its line.
	/// </summary>
	public class AvRControlQte : EditBoxSaisie
	{
		public SystemeMetrique SystemeMetrique { get; set; }
		public int Taille { get; set; } = 1;
		public int TailleConvert { get; set; } = 1;

		/// <summary>
		/// The typed quantity becomes { quantity, "" }, as the grids' handlers read it; a text that is
		/// not a whole number is refused.
		/// </summary>
		public override bool OnValidating()
		{
			int qte;
			if (!int.TryParse(_Edit.Text.Trim(), out qte))
				return false;
			_Donnee = new object[] { qte, "" };
			return true;
		}
	}
}
