using RepMetier;

namespace BaseSetup
{
	/// <summary>
	/// L'objet métier d'une fiche faite d'une seule ligne de Table.
	/// </summary>
	public class MetierTable : CMetier
	{
		private readonly string _Table;

		public MetierTable(string Table) : base(false)
		{
			_Table = Table;
		}

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			return new[] { new TClassTable(Parent, new TRefTable(_Table), ContexteCMetier) };
		}
	}
}
