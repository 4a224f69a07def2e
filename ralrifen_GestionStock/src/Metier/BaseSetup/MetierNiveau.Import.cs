/*
 * Finds a row of one of the level tables by its libellé; when no active row has it, the object is
 * a new row with quarantaine 0.
 */
using RepGestionBase;
using RepMetier;

namespace ralrifen_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Niveau 1 à 4 (niveauN) par son libellé.
	/// </summary>
	public partial class MetierNiveau : CMetier
	{
		readonly string _Table;
		TClassTable _T { get { return ClassTables[0]; } }

		MetierNiveau(byte Niveau) : base(false)
		{
			// Level 2 gives the table niveau2; the number is not range-checked.
			_Table = "niveau" + Niveau;
			// _Table is assigned before NewMetier runs; NewClass builds its table from _Table.
			NewMetier();
		}
		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			return new[] { new TClassTable(Parent, new TRefTable(_Table), ContexteCMetier) };
		}

		/// <summary>
		/// Niveau de ce libellé, ou un nouveau.
		/// </summary>
		public static MetierNiveau LoadFromNiveau(ContexteMetier ContexteMetier, byte Niveau, string Libelle)
		{
			MetierNiveau m = new MetierNiveau(Niveau);
			// Quotes in the libellé are doubled so it stays inside the SQL string literal;
			// quarantined rows are not matched.
			m.Load(ContexteMetier, new ChampWhere(m._Table, string.Format("{0}.libelle = '{1}' AND {0}.quarantaine = 0", m._Table, (Libelle ?? "").Replace("'", "''"))));
			if (m.IsCreation()) m._T["quarantaine"] = 0;
			return m;
		}
		public void SetNiveauLibelle(string Libelle) { _T["libelle"] = Libelle ?? ""; }
	}
}
