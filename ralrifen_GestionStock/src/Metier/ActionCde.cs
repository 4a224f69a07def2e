/*
 * Loads supplier orders from entcde, by one number or by tags, and sets their action flag. Every
 * other column is forced read-only, so saving these rows can write only action. The rows sit in
 * one TClassTables collection reached through _EntCdes.
 */
using System.Collections.Generic;
using System.Linq;
using DalvaFen;
using RepGestionBase;
using RepMetier;

namespace ralrifen_GestionStock.Metier
{
	/// <summary>
	/// Marque d'action sur des commandes fournisseur (entcde.action) : commande acquittée par le
	/// fournisseur ou reprise par une importation. Seul ce champ est écrit.
	/// </summary>
	public class ActionCde : CMetier
	{
		class Ref_EntCde : TRefTable
		{
			public Ref_EntCde() : base("entcde")
			{
				EvConstruction += (s, e) =>
				{
					e.Parent.Comportement.ForceAll(TypeRW.Read);
					// action is reopened after ForceAll, which leaves it the one writable field.
					e.Parent.Comportement.Force(TypeRW.ReadWrite, "action");
				};
			}
		}

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			return new TClassTable[] { new TClassTables(new Ref_EntCde(), ContexteCMetier) };
		}

		TClassTables _EntCdes { get { return (TClassTables)ClassTables[0]; } }

		public void Load(ContexteMetier ContexteMetier, long No_EntCde)
		{
			_Lire(ContexteMetier, new List<long> { No_EntCde });
		}
		/// <summary>
		/// Commandes de ces tags.
		/// </summary>
		public void LoadTag(ContexteMetier ContexteMetier, List<string> Tags)
		{
			List<long> nos = new List<long>();
			// Null, empty and repeated tags are skipped; the order numbers of every tag go into
			// one list.
			foreach (string tag in Tags.Where(t => !string.IsNullOrEmpty(t)).Distinct())
				nos.AddRange(ContexteMetier.SqlList<long>("SELECT no_entcde FROM entcde WHERE tag = {0}", tag));
			_Lire(ContexteMetier, nos);
		}
		void _Lire(ContexteMetier ContexteMetier, List<long> Nos)
		{
			// An empty list becomes the condition false, so no row is read and no empty IN list is
			// built.
			_EntCdes.Read(ContexteMetier, new ChampWhere("entcde", Nos.Count == 0 ? "false" : "entcde.no_entcde IN (" + StringSQL.GenerationIN(Nos) + ")"));
		}

		public void SetAction(bool Action)
		{
			// Sets the flag on the loaded rows only; it reaches the table when the object is
			// saved.
			foreach (TClassTable e in _EntCdes) e["action"] = Action;
		}
	}
}
