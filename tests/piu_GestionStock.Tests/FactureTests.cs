/*
 * Checks that a sale's invoice can be created, read back and then modified, using the database
 * named by PGTEST_URL. Ouvrir and Sql give a raw connection for setup. Vente inserts a sale with
 * two detail lines and returns its number. The test drives MetierFacture through a
 * ContexteReplicateur on that same connection. Modifying the invoice must produce a new invoice
 * number that the sale now points to, while the old row stays unchanged.
 */
using System;
using System.Data.Common;
using DalvaFen;
using NetworkLayer.Utilitaires;
using piu_GestionStock.Metier.Mouvement;
using RepGestionBase;
using TemplateObjet;
using Xunit;

namespace piu_GestionStock.Tests
{
	/// <summary>
	/// La facture d'une vente, sur la base de test (PGTEST_URL, tables de sql/), par le contexte du
	/// réplicateur : ses écritures passent par le code de réplication du projet.
	/// </summary>
	public class FactureTests
	{
		static DbConnection Ouvrir()
		{
			string url = Environment.GetEnvironmentVariable("PGTEST_URL");
			// A missing variable makes every test fail with this message rather than being
			// skipped.
			if (string.IsNullOrEmpty(url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			DbConnection cnx = StringSQL.CreateConnection(VNWURL.FromString(url));
			cnx.Open();
			return cnx;
		}
		static void Sql(DbConnection Cnx, string Sql)
		{
			using (DbCommand cmd = Cnx.CreateCommand())
			{
				cmd.CommandText = Sql;
				cmd.ExecuteNonQuery();
			}
		}
		/// <summary>
		/// Une vente de deux lignes à deux taux de taxe.
		/// </summary>
		static long Vente(DbConnection Cnx)
		{
			long no = (DateTime.UtcNow.Ticks & 0xFFFFFFFFFFL) << 14;
			Sql(Cnx, $"INSERT INTO ligvte (no_ligvte) VALUES ({no})");
			// Two lines with TTC prices of 120 and 10.55, which give the 130.55 total and the two
			// tax entries checked below.
			Sql(Cnx, $"INSERT INTO detvte (no_detvte, no_ligvte, code_tva, taxe1, pvtht, pvtttc) VALUES ({no + 1}, {no}, 1, 1.2, 100, 120), ({no + 2}, {no}, 2, 1.055, 10, 10.55)");
			return no;
		}

		[Fact]
		public void UneVenteFactureePuisModifiee()
		{
			using (DbConnection cnx = Ouvrir())
			using (ContexteReplicateur ctx = new ContexteReplicateur(new ProgressTraitment(), new RepEnvironment { NUR = 7, NoMagasin = "1" }, cnx))
			{
				string vente = Vente(cnx).ToString();
				MetierFacture f = MetierFacture.CreateOrFacture(ctx, vente, true, new DateTime(2024, 5, 2), null, "Durand", "1 rue Haute", "", "", "Lyon", "69000", "France", "", "", "", "");
				string no = f.GetFactureNoFacture().ToString();
				Assert.Equal(no, MetierFacture.GetNoFactureFromLigVte(ctx, vente, true));

				MetierFacture lue = MetierFacture.LoadFromNoFacture(ctx, no);
				Assert.Equal("Durand", lue.GetFactureAcNom());
				Assert.Equal(2, lue.GetFactureNLigne());
				Assert.Equal(130.55m, lue.GetFacturePVTTC());
				Assert.Equal(2, lue.GetTVAFactures().Count);
				Assert.Equal(20m, lue.GetTVAFactures()[1].TVA);
				Assert.NotEqual("", lue.GetFactureNumero());
				Assert.NotEqual("", lue.GetCodeCleFacture());

				// Une facture émise ne change plus : la modifier en crée une nouvelle version
				MetierFacture m = MetierFacture.ModifyFromNoFacture(ctx, no);
				m.SetFactureAcVille("Paris");
				m.Sauvegarde(ctx, true);
				string nouvelle = m.GetFactureNoFacture().ToString();
				Assert.NotEqual(no, nouvelle);
				Assert.Equal(nouvelle, MetierFacture.GetNoFactureFromLigVte(ctx, vente, true));
				// The superseded invoice row records its replacement in no_last_facture.
				Assert.Equal(nouvelle, ctx.SqlQueryScalar<long>("SELECT no_last_facture FROM facture WHERE no_facture = {0}", Convert.ToInt64(no)).ToString());
				Assert.Equal(lue.GetFactureNumero(), MetierFacture.LoadFromNoFacture(ctx, nouvelle).GetFactureNumero());
				// The old version still holds its original city.
				Assert.Equal("Lyon", MetierFacture.LoadFromNoFacture(ctx, no).GetFactureAcVille());
			}
		}
	}
}
