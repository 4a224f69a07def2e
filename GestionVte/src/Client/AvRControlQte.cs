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
	}
}
