/*
 * Drives the replicator end to end. Instructions are packed as a job, signed with ComputeSecurity,
 * turned into XML and loaded back as the receiving side would, then run by ContexteReplicateur on
 * the test database. The returned NoReturns give the internal number assigned per table, which the
 * tests check against the rows written, the NUR and the per-table counter. Other cases cover
 * rejected or failing jobs, insert-or-update matching and nested transactions.
 */
using System;
using System.Data.Common;
using RepGestionBase.Replication;
using Xunit;

namespace RepGestionBase.Tests
{
	/// <summary>
	/// Instructions envoyées comme un job WRITEBASE (XML), exécutées par le réplicateur
	/// (ContexteReplicateur) sur la base de test.
	/// </summary>
	public class ReplicationTests
	{
		[Fact]
		public void JobXmlExecuteSurLaBaseEtRetourneLesNumeros()
		{
			using (DbConnection cnx = Base.Ouvrir())
			{
				string ent = Base.Table(cnx, "ent"), lig = Base.Table(cnx, "lig");
				Base.Sql(cnx, $"CREATE TABLE {ent} (no_{ent} bigint PRIMARY KEY, libelle varchar(20), total int DEFAULT 0, datecreate timestamp)");
				Base.Sql(cnx, $"CREATE TABLE {lig} (no_{lig} bigint PRIMARY KEY, no_{ent} bigint, qte int)");

				// Côté client : entête + ligne qui reprend le numéro de l'entête par son magique
				MagicField entete = new MagicField("no_" + ent);
				// The magic field stands for the header key before it exists; the line reuses its
				// MagicNumber so the header's assigned number is written into the line's foreign
				// key. The UField with "+" adds 3 to the current total, so from the default 0 the
				// header ends at 3.
				RepJob job = new RepJob(new Instructions {
					new InsInsertMagic(ent, entete, new Field("libelle", "A"), new Field("datecreate", new DateTime(2024, 5, 1, 10, 30, 0))),
					new InsInsertMagic(lig, new MagicField("no_" + ent, "", entete.MagicNumber), new Field("qte", 3)),
					new InsUpdateMagic(ent, new Field[] { new UField("total", 3, "+") }, entete),
				});
				job.ComputeSecurity();
				string xml = job.ToXml();

				// Côté réplicateur
				NoReturns retour;
				using (ContexteReplicateur ctx = Base.Contexte(cnx))
					retour = ctx.SendToReplicateur(RepJob.LoadFromXML(xml));

				// The return set also goes through XML, as a client would receive it.
				NoReturns client = NoReturns.LoadFromXML(retour.ToXml());
				long noEnt = Convert.ToInt64(client.ReturnNo_Interne(ent));
				long noLig = Convert.ToInt64(client.ReturnNo_Interne(lig));
				// The low 14 bits (mask 16383) of each number hold the NUR; the last step checks
				// that the bits above count per table.
				Assert.Equal(Base.NUR, noEnt & 16383);
				Assert.Equal(Base.NUR, noLig & 16383);
				Assert.Equal(noEnt, Convert.ToInt64(Base.Scalaire(cnx, $"SELECT no_{ent} FROM {lig} WHERE no_{lig} = {noLig}")));
				Assert.Equal(3, Convert.ToInt32(Base.Scalaire(cnx, $"SELECT total FROM {ent}")));
				Assert.Equal(new DateTime(2024, 5, 1, 10, 30, 0), (DateTime)Base.Scalaire(cnx, $"SELECT datecreate FROM {ent}"));

				// Numéro suivant de la même table : compteur + 1 sur le même NUR
				using (ContexteReplicateur ctx = Base.Contexte(cnx))
				{
					long suivant = Convert.ToInt64(ctx.SendToReplicateur(new InstructionInsert(ent, new Field("no_" + ent, ""), new Field("libelle", "B"))).ReturnNo_Interne(ent));
					// If noEnt >> 14 is n, the next insert on the same table gets n + 1 in those
					// upper bits, with the same NUR below.
					Assert.Equal((noEnt >> 14) + 1, suivant >> 14);
				}
			}
		}

		[Fact]
		public void JobAltereOuEnErreurNEcritRien()
		{
			using (DbConnection cnx = Base.Ouvrir())
			{
				string t = Base.Table(cnx, "alt");
				Base.Sql(cnx, $"CREATE TABLE {t} (no_{t} bigint PRIMARY KEY, libelle varchar(20))");
				using (ContexteReplicateur ctx = Base.Contexte(cnx))
				{
					// Job modifié après le calcul de son empreinte : refusé
					RepJob job = new RepJob(new InsInsertMagic(t, new Field("libelle", "vrai")));
					job.ComputeSecurity();
					// Changing a value after the signature makes the job fail its security check.
					RepJob altere = RepJob.LoadFromXML(job.ToXml().Replace(">vrai<", ">faux<"));
					Assert.Throws<RepException>(() => ctx.SendToReplicateur(altere));

					// Une mise à jour qui ne touche aucune ligne annule tout le job
					Instructions ins = new Instructions {
						new InsInsertMagic(t, new Field("libelle", "x")),
						new InstructionUpdate(t, new Field("libelle", "y"), "999"),
					};
					// The update keyed by "999" matches no row; with Erreur at its default the
					// whole job, insert included, is undone.
					Assert.Throws<RepException>(() => ctx.SendToReplicateur(ins));

					// ... sauf si l'instruction le tolère (Erreur = false)
					ins[1].Erreur = false;
					// With Erreur false the empty update is accepted, so only this run's insert is
					// kept, hence the single "x".
					ctx.SendToReplicateur(ins);
				}
				Assert.Equal("x", Base.Scalaire(cnx, $"SELECT string_agg(libelle, ',') FROM {t}"));
			}
		}

		[Fact]
		public void InsertToUpdateReprendLaLigneExistante()
		{
			using (DbConnection cnx = Base.Ouvrir())
			{
				string cat = Base.Table(cnx, "cat"), refc = Base.Table(cnx, "ref");
				Base.Sql(cnx, $"CREATE TABLE {cat} (no_{cat} bigint PRIMARY KEY, libelle varchar(20), ordre int)");
				Base.Sql(cnx, $"CREATE TABLE {refc} (no_{refc} bigint PRIMARY KEY, code varchar(20), no_{cat} bigint)");
				using (ContexteReplicateur ctx = Base.Contexte(cnx))
				{
					Func<int, Instructions> creer = ordre =>
					{
						MagicField mic = new MagicField("no_" + cat);
						// The category matches on libelle: a second run with the same "Robes"
						// updates the existing row (ordre becomes 2) instead of inserting. The ref
						// row has no match columns, so it is inserted each time and linked through
						// the shared magic field.
						return new Instructions {
							new InstInsertToUpdateMagic(cat, new[] { "libelle" }, mic, new Field("libelle", "Robes"), new Field("ordre", ordre)),
							new InstInsertToUpdateMagic(refc, new Field("code", "R" + ordre), mic),
						};
					};
					NoReturns r1 = ctx.SendToReplicateur(creer(1));
					Assert.NotNull(r1.ReturnNo_Interne(cat));
					NoReturns r2 = ctx.SendToReplicateur(creer(2));
					Assert.Equal(r1.ReturnNo_Interne(cat), r2.ReturnNo_Interne(cat));
					Assert.NotEqual(r1.ReturnNo_Interne(refc), r2.ReturnNo_Interne(refc));
				}
				Assert.Equal(2, Convert.ToInt32(Base.Scalaire(cnx, $"SELECT ordre FROM {cat}")));
				Assert.Equal(2L, Convert.ToInt64(Base.Scalaire(cnx, $"SELECT count(*) FROM {refc} JOIN {cat} USING (no_{cat})")));
			}
		}

		[Fact]
		public void TransactionValideeEtTransactionAnnulee()
		{
			using (DbConnection cnx = Base.Ouvrir())
			using (DbConnection autre = Base.Ouvrir())
			{
				string t = Base.Table(cnx, "trn");
				Base.Sql(cnx, $"CREATE TABLE {t} (no_{t} bigint PRIMARY KEY, libelle varchar(20))");
				using (ContexteReplicateur ctx = Base.Contexte(cnx))
				{
					// The two calls nest; only the second Commit writes to the base, which the
					// other connection checks.
					ctx.Transaction();
					ctx.Transaction();
					ctx.SendToReplicateur(new InsInsertMagic(t, new Field("libelle", "valide")));
					// Commit imbriqué : rien n'est encore validé
					Assert.Empty(ctx.Commit().ListReturn);
					Assert.Equal(0L, Convert.ToInt64(Base.Scalaire(autre, $"SELECT count(*) FROM {t}")));
					NoReturns fin = ctx.Commit();
					Assert.False(ctx.IsTransaction);
					Assert.Equal(fin.ReturnNo_Interne(t), Convert.ToString(Base.Scalaire(autre, $"SELECT no_{t} FROM {t}")));

					ctx.Transaction();
					ctx.SendToReplicateur(new InsInsertMagic(t, new Field("libelle", "annule")));
					ctx.RollBack();
					Assert.False(ctx.IsTransaction);
					// After the rollback no transaction is open, so Commit throws.
					Assert.Throws<logger.FENBEZO_Exception>(() => ctx.Commit());
				}
				Assert.Equal("valide", Base.Scalaire(autre, $"SELECT string_agg(libelle, ',') FROM {t}"));
			}
		}
	}
}
