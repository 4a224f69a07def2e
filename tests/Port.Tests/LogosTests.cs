using System.Linq;
using evroBex;
using evroBex.Tests;
using norroZo.IMail;
using RepGestionBase;
using Xunit;

namespace Port.Tests
{
	/// <summary>
	/// The receipt mail of 028 built on the service (its cron host's context) for a store whose logo photo the service has not.
	/// </summary>
	public partial class PortTests
	{
		[Fact]
		public void A_receipt_mail_is_built_without_a_logo_whose_photo_the_service_has_not()
		{
			// The store's logos (photo sequence of type 3) name a photo that is nowhere
			long sequence = Base.No(44);
			_B.Sql("INSERT INTO sequencephoto (no_sequencephoto) VALUES (@p0) ON CONFLICT DO NOTHING", sequence);
			_B.Sql("INSERT INTO listesequencephoto (no_sequencephoto, no_photo) VALUES (@p0, @p1) ON CONFLICT DO NOTHING", sequence, Base.No(45));
			_B.Sql("INSERT INTO magasinphoto (no_magasin, no_sequencephoto, type) VALUES (@p0, @p1, 3) ON CONFLICT DO NOTHING", Base.Magasin, sequence);
			try
			{
				MetierDebit md = Vente();
				using (ContexteReplicateur ctx = new RepDaemon.CronHost(new RepDaemon.RepDaemonSettings { BaseURL = System.Environment.GetEnvironmentVariable("PGTEST_URL"), NUR = Base.NUR, NoMagasin = Base.Magasin.ToString() }).CreateContext(null, new IOLicence.Rights(true), Base.Profil.ToString()))
				{
					// The receipt mail's body (its default template) and images, as TOptionPort.PrintTicketCodePDF builds them
					UMessage mail = new UMessage();
					string numero = Signature.FormatNF525DocumentTicket(md.GetLigVteNoLigVte().Value).PadLeft(13, '0');
					TOptionPort.BalisePDF(ctx, md, mail, md.GetLigVtePVTTTC() ?? 0, false, md.MetierJourneeVente.GetEntVteDateVte(), numero, "*" + numero + "*", "Code 3 de 9", "Ticket",
						TOptionPort.ParametreHTML("email.html", ""));
					Assert.Contains("Magasin", mail.BigBody);
					Assert.Equal(new[] { "barre.jpg" }, mail.LinkedResources.Select(a => a.Name));
				}
			}
			finally
			{
				_B.Sql("DELETE FROM magasinphoto WHERE no_sequencephoto = @p0", sequence);
			}
		}
	}
}
