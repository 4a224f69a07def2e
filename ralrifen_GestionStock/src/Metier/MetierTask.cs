using System;
using RepGestionBase;
using RepMetier;

namespace ralrifen_GestionStock.Metier
{
	/// <summary>
	/// Tâche à traiter en magasin (table task) : une vente internet à facturer ou à préparer. Les
	/// tâches non traitées du magasin ou du profil sont comptées à l'ouverture des ventes.
	/// </summary>
	public class MetierTask : CMetier
	{
		public enum TypeTask
		{
			Aucun = 0,
			TraiterFacture = 1,
			TraiterPreparation = 2
		}

		TClassTable _Task;

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			_Task = new TClassTable(Parent, new TRefTable("task"), ContexteCMetier);
			_Task["traite"] = false;
			_Task["quarantaine"] = 0;
			return new[] { _Task };
		}

		TClassTable Task { get { return ClassTables[0]; } }

		public long? NoLigVte
		{
			get { return (long?)Task["no_ligvte"]; }
			set { Task["no_ligvte"] = value; }
		}
		public long? NoMagasin
		{
			get { return (long?)Task["no_magasin"]; }
			set { Task["no_magasin"] = value; }
		}
		public long? NoProfil
		{
			get { return (long?)Task["no_profil"]; }
			set { Task["no_profil"] = value; }
		}
		public string Libelle
		{
			get { return (string)Task["libelle"]; }
			set { Task["libelle"] = value; }
		}
		public DateTime? DateModif
		{
			get { return (DateTime?)Task["datemodif"]; }
			set { Task["datemodif"] = value; }
		}
		public TypeTask Typeent
		{
			get { return Task["typeent"] == null ? TypeTask.Aucun : (TypeTask)Convert.ToInt32(Task["typeent"]); }
			set { Task["typeent"] = (int)value; }
		}
	}
}
