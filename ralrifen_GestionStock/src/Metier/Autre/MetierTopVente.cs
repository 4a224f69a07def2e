using System;
using System.Collections.Generic;
using System.Linq;
using RepGestionBase.Replication;
using RepMetier;

namespace ralrifen_GestionStock.Metier.Autre
{
	/// <summary>
	/// Top des ventes importé d'un jour (topventeent, date_ent) et ses lignes (topvente) : le code
	/// du modèle (description), le secteur (info1), la zone (info2) et la position.
	/// </summary>
	public class MetierTopVente : CMetier
	{
		class Ref_TopVenteEnt : TRefTable
		{
			public Ref_TopVenteEnt() : base("topventeent")
			{
				EvConstruction += (s, e) => new TClassTables(e.Parent, new Ref_TopVente());
			}
		}
		class Ref_TopVente : TRefTable
		{
			public Ref_TopVente() : base("topvente")
			{
				EvAddNewClassTable += (s, e) =>
				{
					e.ClassTable["description"] = e.Champs[0];
					e.ClassTable["info1"] = e.Champs[1];
					e.ClassTable["info2"] = e.Champs[2];
					e.ClassTable["position"] = e.Champs[3];
				};
			}
		}

		DateTime _Date = DateTime.Today;

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			return new[] { new TClassTable(Parent, new Ref_TopVenteEnt(), ContexteCMetier) };
		}

		/// <summary>
		/// Le top du jour ; les lignes d'un top déjà importé ce jour seront remplacées.
		/// </summary>
		public void GetTopVenteEntDate(DateTime Date)
		{
			_Date = Date.Date;
			ClassTables[0]["date_ent"] = _Date;
			EvAvantSauvegarde += (s, e) =>
			{
				long? no = e.ContexteMetier.SqlQueryScalar<long?>("SELECT no_topventeent FROM topventeent WHERE date_ent = {0}", _Date);
				if (no == null || !ClassTables[0].IsCreation) return;
				ClassTables[0]["no_topventeent"] = no.Value;
				ClassTables[0].IsCreation = false;
			};
			EvApresSauvegardeAvantCommit += (s, e) =>
			{
				List<string> nouvelles = ClassTables[0].GetTables("topvente").Select(l => Convert.ToInt64(l["no_topvente"]).ToString()).ToList();
				e.ContexteMetier.SendToReplicateur(new InstructionDeleteWithCondition("topvente",
					"no_topventeent = {0}" + (nouvelles.Count > 0 ? " AND no_topvente NOT IN (" + string.Join(", ", nouvelles) + ")" : ""),
					new Field[] { new Field("no_topventeent", ClassTables[0]["no_topventeent"]) }) { Erreur = false });
			};
		}

		public void AddTopVente(string Description, string Info1, string Info2, int Position)
		{
			ClassTables[0].GetTables("topvente").AddNewClassTable(Description ?? "", Info1 ?? "", Info2 ?? "", Position);
		}
	}
}
