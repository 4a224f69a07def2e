using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using evroBex;
using evroBex.CdeClient;
using evroBex.Tests;
using ImpressionDirect;
using IOLicence;
using NetworkLayer.Utilitaires;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using UglyToad.PdfPig;
using Xunit;

namespace Port.Tests
{
	/// <summary>
	/// The documents that 028 renders through the custom-report formats that the settings name by
	/// default, as the base ships them: the receipt, the A4 reservations and quotes.
	/// </summary>
	public partial class PortTests
	{
		static string Texte(string Pdf)
		{
			using (PdfDocument doc = PdfDocument.Open(Pdf))
				return string.Join("\n", doc.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
		}

		/// <summary>
		/// A context of the service on the test store, whose cache store holds the analysis elements
		/// that a format loads.
		/// </summary>
		ContexteReplicateur Service()
		{
			RepEnvironment env = new RepEnvironment { NUR = Base.NUR, NoMagasin = Base.Magasin.ToString(), CodeCaisse = 1, UserParams = _B.Params, Rights = new Rights(true) };
			ReplicationDaemon service = new ReplicationDaemon(null, env, new SqlConnectionsPool { DbURL = VNWURL.FromString(Environment.GetEnvironmentVariable("PGTEST_URL")) });
			return service.CreateContext(new ProgressTraitment(), _B.Cnx);
		}

		/// <summary>
		/// The receipt's format as 028 builds it for the PDF receipt (TOptionPort._PrintTicketFilePDF),
		/// rendered without the signature that 028 adds: signing needs the maker's private key.
		/// </summary>
		[Fact]
		public void The_receipts_format_gives_the_store_the_sales_lines_its_total_and_its_payment()
		{
			MetierDebit md = Vente();
			ContexteReplicateur ctx = Service();
			CustomReports.CustomReport recu = new CustomReports.CustomReport(ctx, "TICKET_CAISSE_DEFAUT" + piu_GestionStock.Metier.Mouvement.MetierFacture.GetPaysNomFacture(Base.Pays));
			string pdf = Path.Combine(_Dossier, "recu.pdf");
			new VReport.Renderer.PDF(recu.BuildAndRender(ctx, null, null, null, false, "SPECIMEN", md.GetLigVteNoLigVte().Value.ToString())).Render(_B.Params, pdf, md.GetName());
			string texte = Texte(pdf);
			Assert.Contains("Magasin test", texte);
			Assert.Contains("Ticket " + md.GetLigVteNDebit(), texte);
			Assert.Contains("Article deux 1 30.00", texte);
			Assert.Contains("Total 55.00", texte);
			Assert.Contains("Espèces sans rendu 55.00", texte);
		}

		[Fact]
		public void The_reservations_and_quotes_are_printed_on_a4_each_in_its_format()
		{
			MetierJourneeVente.CreateMetierJourneeVente(_B.Ctx, DateTime.Today, Base.Magasin, 1, true, false, true).Sauvegarde(_B.Ctx, true);
			Dictionary<MetierCdeClient.TypeCdeClient, List<string>> nos = new Dictionary<MetierCdeClient.TypeCdeClient, List<string>>();
			foreach (MetierCdeClient.TypeCdeClient type in new[] { MetierCdeClient.TypeCdeClient.Reservation, MetierCdeClient.TypeCdeClient.Devis })
			{
				MetierCdeClient cde = new MetierCdeClient(Base.Magasin, type, DateTime.Today) { NoMembre = Base.Membre };
				cde.AddSiDetCdeCli(_B.Ctx, Base.Critmod, Base.Taille);
				cde.Sauvegarde(_B.Ctx, true);
				nos[type] = new List<string> { cde.NoSiEntCdeCli.Value.ToString() };
			}
			Ports("ParamsITicket");
			CustomReports.CustomReportFormater liasse = ParamIDirect.OptionIDirect.PortTicket.ImpressionReservation(Service(), nos);
			string pdf = Path.Combine(_Dossier, "reservations.pdf");
			new VReport.Renderer.PDF(liasse).Render(_B.Params, pdf, "Réservations");
			string[] pages = Texte(pdf).Split('\n');
			Assert.Equal(2, pages.Length);
			Assert.Single(pages, p => p.StartsWith("Réservation "));
			Assert.Single(pages, p => p.StartsWith("Devis "));
			foreach (string page in pages)
			{
				Assert.Contains("Client Client test", page);
				Assert.Contains("Chemise Chemise bleue 1 40.00 Total TTC 40.00", page);
			}
		}
	}
}
