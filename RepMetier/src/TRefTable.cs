using System;
using DalvaFen;
using RepGestionBase.Replication;

namespace RepMetier
{
	/// <summary>
	/// Définition d'une table d'objet métier : son nom, son accès, et les événements qui
	/// construisent ses tables liées (EvConstruction) et remplissent une nouvelle ligne
	/// (EvAddNewClassTable).
	/// </summary>
	public class TRefTable
	{
		public class EventArgsConstruction : EventArgs
		{
			public readonly TClassTable Parent;
			public EventArgsConstruction(TClassTable Parent)
			{
				this.Parent = Parent;
			}
		}
		public class EventArgsAddNewClassTable : EventArgs
		{
			public readonly TClassTable ClassTable;
			public readonly object[] Champs;
			public EventArgsAddNewClassTable(TClassTable ClassTable, object[] Champs)
			{
				this.ClassTable = ClassTable;
				this.Champs = Champs ?? new object[0];
			}
		}

		public readonly string Table;
		public TypeRW TypeRW = TypeRW.ReadWrite;
		public TypeInsWrite TypeInsWrite = TypeInsWrite.none;
		/// <summary>
		/// Alias de la table dans les requêtes, le nom de la table par défaut.
		/// </summary>
		public readonly string Alias;

		public event EventHandler<EventArgsConstruction> EvConstruction;
		public event EventHandler<EventArgsAddNewClassTable> EvAddNewClassTable;

		public TRefTable(string Table) : this(Table, TypeRW.ReadWrite) { }
		public TRefTable(string Table, TypeRW TypeRW)
		{
			this.Table = Table;
			this.Alias = Table;
			this.TypeRW = TypeRW;
		}
		public TRefTable(string Table, string Alias) : this(Table)
		{
			this.Alias = Alias;
		}

		internal void OnConstruction(TClassTable Parent)
		{
			EvConstruction?.Invoke(this, new EventArgsConstruction(Parent));
		}
		internal void OnAddNewClassTable(TClassTable ClassTable, object[] Champs)
		{
			EvAddNewClassTable?.Invoke(this, new EventArgsAddNewClassTable(ClassTable, Champs));
		}

		/// <summary>
		/// Instruction d'écriture d'une ligne ; une table peut fournir la sienne.
		/// </summary>
		public virtual Instruction OnCreateInstructionForManual(TClassTable obj, string table, Fields fields)
		{
			return null;
		}
	}
}
