/*
 * Runs a stock receipt and a store-to-store transfer through the replication context on the
 * PGTEST_URL base, then checks the resulting stock and movement rows. Each instance picks a random
 * no_critmod so its article rows stay apart from those of other runs. Stores 901 and 902 and size
 * 11 are fixed. Stock reads the article quantity held in one store.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using DalvaFen;
using NetworkLayer.Utilitaires;
using ralrifen_GestionStock.Metier.Mouvement;
using RepGestionBase;
using TemplateObjet;
using Xunit;

namespace ralrifen_GestionStock.Tests
{
	/// <summary>
	/// Bons de stock sur la base de test (PGTEST_URL, tables de sql/ralrifen_GestionStock.sql),
	/// écrits par le contexte du réplicateur comme le font ses tâches.
	/// </summary>
	public class StockTests : IDisposable
	{
		readonly DbConnection _Cnx;
		readonly ContexteReplicateur _Ctx;
		/// <summary>
		/// Random model number drawn once per instance and used for both the receipt and the
		/// transfer.
		/// </summary>
		readonly long _CritMod = new Random().Next(1, int.MaxValue);
		const long MagasinA = 901, MagasinB = 902, Taille = 11;

		public StockTests()
		{
			string url = Environment.GetEnvironmentVariable("PGTEST_URL");
			if (string.IsNullOrEmpty(url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			_Cnx = StringSQL.CreateConnection(VNWURL.FromString(url));
			_Cnx.Open();
			_Ctx = new ContexteReplicateur(new ProgressTraitment(), new RepEnvironment { NUR = 5, NoMagasin = "1" }, _Cnx);
		}
		public void Dispose()
		{
			_Ctx.Dispose();
			_Cnx.Dispose();
		}

		int Stock(long Magasin)
		{
			// The {0}, {1}, {2} placeholders are filled from the arguments in order: model, size,
			// store.
			return _Ctx.SqlQueryScalar<int>("SELECT stock FROM article WHERE no_critmod = {0} AND no_libtaille = {1} AND no_magasin = {2}", _CritMod, Taille, Magasin);
		}

		[Fact]
		public void ReceptionPuisTransfertSontEnStock()
		{
			// Réception de 10 dans le magasin A, clôturée : l'article est créé et son stock vaut 10
			MetierEntrer rec = MetierEntrer.CreateReception(_Ctx);
			rec.AddEntete(MagasinA);
			rec.SetAllFlagType(TypeMvt.LD);
			rec.SetAllLibelle("Réception test");
			// AddLigne returns the new lines and the first is taken. Its detail for size 11 then
			// gets quantity 10 at a buying price of 4.5.
			MetierEntrer.Ligne ligne = rec.AddLigne(_Ctx, null, _CritMod, null, true)[0];
			MetierEntrer.Detail det = ligne.AddDetail(_Ctx, null, Taille, null);
			det.Qte = 10;
			det.PA = 4.5m;
			// Closing writes the stock and marks the header with maj 2, with the 10 entered as the
			// delivered quantity.
			rec.Cloture(_Ctx);
			Assert.Equal(10, Stock(MagasinA));
			long noEnt = Assert.Single(rec.GetNoEntetes());
			Assert.Equal(2, _Ctx.SqlQueryScalar<int>("SELECT maj FROM entmvt WHERE no_entmvt = {0}", noEnt));
			Assert.Equal(10, _Ctx.SqlQueryScalar<int>("SELECT d.qt_liv FROM detmvt AS d JOIN ligmvt USING(no_ligmvt) WHERE no_entmvt = {0}", noEnt));

			// Transfert de 15 de A vers B, limité au stock de A : 10 sortent de A et entrent dans B
			MetierMvt.LigneTra tra = new MetierMvt.LigneTra { No_MagasinE = MagasinA, No_MagasinR = MagasinB, No_CritMod = _CritMod, No_Collection = 1, DateTra = DateTime.Today };
			// The transfer asks for 15, but StrictFromStock limits it to the 10 held in A, so A
			// ends at 0 and B at 10.
			tra.Tailles.Add("1", new MetierMvt.LigneTra.CTailles(1) { No_LibTaille = Taille, Qte = 15 });
			Dictionary<string, MetierMvt> mvts = new Dictionary<string, MetierMvt>();
			MetierMvt.ImportationTransfert(_Ctx, new Dictionary<string, MetierMvt.LigneTra> { { "1", tra } }, mvts, "Transfert test", 1,
				MetierMvt.TypeUniversalMvt.NoOptions, MetierMvt.PolitiqueDeSaisie.Separation | MetierMvt.PolitiqueDeSaisie.StrictFromStock | MetierMvt.PolitiqueDeSaisie.GestionCollection,
				null, null, true, true, null);
			MetierMvt mvt = Assert.Single(mvts.Values);
			Assert.Equal(0, Stock(MagasinA));
			Assert.Equal(10, Stock(MagasinB));
			long code = Assert.Single(mvt.GetListCodeEnt());
			// The test expects two mvtmagasin rows with maj 2 under the single header code of the
			// transfer.
			Assert.Equal(2, _Ctx.SqlQueryScalar<int>("SELECT count(*) FROM mvtmagasin WHERE code_ent = {0} AND maj = 2", code));
		}
	}
}
