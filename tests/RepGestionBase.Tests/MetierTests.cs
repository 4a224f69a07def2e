/*
 * Exercises a business object over two tables created by the test: a header (fiche) with child
 * lines. MetierFiche builds its table tree when the base asks for NewClass, marks which fields are
 * writable, and reports check errors by number. The test creates, saves, reloads, edits and
 * deletes it through one replicator context, checking the rows after each step with Base.Scalaire.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using DalvaFen;
using LoadResources;
using RepGestionBase.Replication;
using RepMetier;
using TemplateObjet;
using Xunit;

namespace RepGestionBase.Tests
{
	/// <summary>
	/// Objet métier de test sur des tables créées par le test (les objets métier du projet
	/// arrivent avec les parties 023/025/026) : une fiche et ses lignes.
	/// </summary>
	public class MetierFiche : CMetier
	{
		class Ref_Fiche : TRefTable
		{
			public Ref_Fiche(string Table, string TableLignes) : base(Table)
			{
				// When the header table is built, it attaches the lines table under it and makes
				// every field read-only except nom and qte; this is why the code column set by the
				// test keeps its default.
				EvConstruction += (sender, e) =>
				{
					new TClassTables(e.Parent, new Ref_Ligne(TableLignes));
					e.Parent.Comportement.ForceAll(TypeRW.Read);
					e.Parent.Comportement.Force(TypeRW.ReadWrite, "nom", "qte");
				};
			}
		}
		class Ref_Ligne : TRefTable
		{
			public Ref_Ligne(string Table) : base(Table)
			{
				// A line created with AddNewClassTable("L1") gets its first argument as libelle.
				EvAddNewClassTable += (sender, e) => { e.ClassTable["libelle"] = e.Champs[0]; };
			}
		}

		readonly string _Table, _TableLignes;
		public TClassTable Fiche;
		public NoReturns AvantCommit;

		public MetierFiche(string Table, string TableLignes) : base(false)
		{
			_Table = Table;
			_TableLignes = TableLignes;
			// Keeps the numbers returned by the save before commit, so the test can compare them
			// with the generated key.
			EvApresSauvegardeAvantCommit += (sender, e) => { AvantCommit = e.NoReturns; };
		}
		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			// Fiche is kept as a field so tests reach the header directly instead of through
			// ClassTables[0].
			Fiche = new TClassTable(Parent, new Ref_Fiche(_Table, _TableLignes), ContexteCMetier);
			return new[] { Fiche };
		}

		/// <summary>
		/// The attribute text maps each error number returned below to its message; CheckData
		/// reports them as "1:Le nom n'est pas défini" and so on.
		/// </summary>
		[ErreurAttribut(@"1 : Le nom n'est pas défini
		                  2 : La quantité est négative")]
		public override List<int> ListCheckData(RepGestionBase.ContexteMetier ContexteMetier)
		{
			List<int> erreurs = new List<int>();
			// A null or empty nom gives error 1; qte is tested only when set, so a null qte gives
			// no error 2. With qte -1 and no nom the result is [1, 2].
			if (string.IsNullOrEmpty((string)ClassTables[0]["nom"])) erreurs.Add(1);
			if (ClassTables[0]["qte"] != null && Convert.ToInt32(ClassTables[0]["qte"]) < 0) erreurs.Add(2);
			return erreurs;
		}
	}

	public class MetierTests
	{
		[Fact]
		public void CreerLireModifierSupprimerUnObjetMetier()
		{
			using (DbConnection cnx = Base.Ouvrir())
			{
				string t = Base.Table(cnx, "fic"), tl = Base.Table(cnx, "fil");
				Base.Sql(cnx, $"CREATE TABLE {t} (no_{t} bigint PRIMARY KEY, nom varchar(20), qte int, code varchar(10) DEFAULT 'init')");
				Base.Sql(cnx, $"CREATE TABLE {tl} (no_{tl} bigint PRIMARY KEY, no_{t} bigint, libelle varchar(20))");
				using (ContexteReplicateur ctx = Base.Contexte(cnx))
				{
					// Création, avec ses erreurs de contrôle
					MetierFiche m = new MetierFiche(t, tl);
					m.ClassTables[0]["qte"] = -1;
					List<string> messages = new List<string>();
					Assert.False(m.CheckData(ctx, (s, e) => messages.Add(e.Erreur + ":" + e.Msg)));
					Assert.Equal(new[] { "1:Le nom n'est pas défini", "2:La quantité est négative" }, messages);
					// A failing check makes the save throw and leaves no transaction open.
					Assert.Throws<LException>(() => m.Sauvegarde(ctx));
					Assert.False(ctx.IsTransaction);

					m.Fiche["nom"] = "Fiche";
					m.Fiche["qte"] = 2;
					// code is read-only, so the saved row still holds the column default 'init'.
					m.Fiche["code"] = "lecture seule";
					m.Fiche.GetTables(tl).AddNewClassTable("L1");
					m.Fiche.GetTables(tl).AddNewClassTable("L2");
					Assert.True(m.IsCreation());
					m.Sauvegarde(ctx);
					Assert.False(m.IsCreation());
					long no = Convert.ToInt64(m.Fiche["no_" + t]);
					Assert.Equal(no.ToString(), m.AvantCommit.ReturnNo_Interne(t));
					Assert.Equal("init", Base.Scalaire(cnx, $"SELECT code FROM {t}"));

					// Lecture
					MetierFiche lu = new MetierFiche(t, tl);
					// Lines load ordered by libelle descending, so L2 comes first.
					lu.Load(ctx, new ChampWhere(t, $"{t}.no_{t} = {no}"), new ChampWhere(tl, "", $"{tl}.libelle DESC", ""));
					Assert.Equal("Fiche", lu.Fiche["nom"]);
					TClassTables lignes = lu.Fiche.GetTables(tl);
					Assert.Equal(2, lignes.Count);
					Assert.Equal("L2", lignes[0]["libelle"]);
					Assert.Equal(no, Convert.ToInt64(lignes[1]["no_" + t]));

					// Modification : seul le champ modifié est écrit
					Assert.False(lu.Fiche.IsGetModificationChamp("qte"));
					lu.Fiche["qte"] = 7;
					Assert.True(lu.Fiche.IsGetModificationChamp("qte"));
					Assert.Equal(2, Convert.ToInt32(lu.Fiche.GetOldValue("qte")));
					// The line deletion and the qte change are written by the same save, and only
					// qte is updated on the header.
					lignes[0].Delete();
					lu.Sauvegarde(ctx);
					Assert.False(lu.Fiche.IsGetModificationChamp("qte"));
					Assert.Equal(7, Convert.ToInt32(Base.Scalaire(cnx, $"SELECT qte FROM {t}")));
					Assert.Equal("L1", Base.Scalaire(cnx, $"SELECT string_agg(libelle, ',') FROM {tl}"));

					// Suppression de la fiche et de ses lignes
					lu.Fiche.Delete();
					lu.Sauvegarde(ctx);
					Assert.Equal(0L, Convert.ToInt64(Base.Scalaire(cnx, $"SELECT count(*) FROM {t}")));
					Assert.Equal(0L, Convert.ToInt64(Base.Scalaire(cnx, $"SELECT count(*) FROM {tl}")));
				}
			}
		}
	}
}
