/*
 * Saves a credit note (Avoir) of 30 through a replication context on the PGTEST_URL base and loads
 * it back by its 13-character code. It then checks how much of it GetMontant imputes to an amount
 * due.
 */
using System;
using System.Data.Common;
using DalvaFen;
using NetworkLayer.Utilitaires;
using ralrifen_GestionStock.Metier.Vente;
using RepGestionBase;
using TemplateObjet;
using Xunit;

namespace ralrifen_GestionStock.Tests
{
	public class BonTests
	{
		[Fact]
		public void AvoirEmisRetrouveParSonCodeEtImputeAuPlusAuReste()
		{
			using (DbConnection cnx = StringSQL.CreateConnection(VNWURL.FromString(Environment.GetEnvironmentVariable("PGTEST_URL"))))
			{
				cnx.Open();
				using (ContexteReplicateur ctx = new ContexteReplicateur(new ProgressTraitment(), new RepEnvironment { NUR = 5, NoMagasin = "1" }, cnx))
				{
					MetierBon bon = new MetierBon();
					bon.SetBonDateEmis(ctx, DateTime.Today);
					bon.SetBonTypeBon(ctx, ComportementReglement.Avoir);
					bon.SetBonMontant(30m);
					bon.Sauvegarde(ctx);
					Assert.Equal(13, bon.GetBonCode().Length);

					// The lookup by code returns the same row, with its type given both as
					// TType_Bon and as the payment behaviour it was saved with.
					MetierBon lu = MetierBon.LoadFromCode(ctx, bon.GetBonCode());
					Assert.Equal(bon.GetBonNoBon(), lu.GetBonNoBon());
					Assert.Equal(TType_Bon.Avoir, lu.GetBonTypeBon());
					Assert.Equal(ComportementReglement.Avoir, lu.GetTypeReglementBon());

					// Un avoir de 30 sur un reste de 20 n'en impute que 20 ; sous le seuil, rien
					decimal reste = 20m;
					// reste is passed by ref and lowered by what is imputed: 20 − 20 = 0. The last
					// argument is the only change between the two calls, and the second call
					// leaves reste at 20.
					Assert.Equal(20m, lu.GetMontant(20m, ref reste, 20m, null, 2, false, 0m));
					Assert.Equal(0m, reste);
					reste = 20m;
					Assert.Equal(0m, lu.GetMontant(20m, ref reste, 20m, null, 2, false, 50m));
					Assert.Equal(20m, reste);
				}
			}
		}
	}
}
