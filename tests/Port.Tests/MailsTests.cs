using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Threading;
using evroBex;
using evroBex.Tests;
using LienSGBDM;
using norroZo.IMail;
using RepGestionBase;
using RepGestionBase.Utilitaire.IMessage;
using TemplateObjet;
using TemplateRecord.Tests;
using Xunit;

namespace Port.Tests
{
	/// <summary>
	/// The receipt mail of 028 sent from the program: its files go to the service's zone, the mail to its queue.
	/// </summary>
	public partial class PortTests
	{
		[Fact]
		public void A_receipt_mail_reaches_the_services_queue_with_its_pdf_and_linked_logo_kept_in_the_zone()
		{
			// As at the program's start: the messages' plug-in, whose queued works the link serializes
			PlugIns.PluginManager.DefaultManager.LoadPlugins(typeof(UMessage).Assembly, true);
			PlugIns.PluginManager.DefaultManager.InitPlugins();
			// The store's logo: a photo of a sequence (type 3), served by the service's web API
			norroZo.Utilitaire.MetierSequencePhoto seq = new norroZo.Utilitaire.MetierSequencePhoto(_B.Ctx.UserParams);
			seq.SetSequencePhotoNom("Logo");
			using (Bitmap logo = new Bitmap(20, 10))
				seq.AddPhoto(logo, ImageFormat.Png);
			seq.Sauvegarde(_B.Ctx);
			_B.Sql("INSERT INTO magasinphoto (no_magasin, no_sequencephoto, type) VALUES (@p0, @p1, 3)", Base.Magasin, seq.GetSequencePhotoNoSequencePhoto());
			string pdf = Path.Combine(_Dossier, "ticket.pdf");
			File.WriteAllText(pdf, "%PDF-1.4 ticket");
			try
			{
				MetierDebit md = Vente();
				using (ServiceTest service = new ServiceTest(System.Environment.GetEnvironmentVariable("PGTEST_URL"), Base.Magasin.ToString()))
				{
					service.WebApi();
					using (ContexteFrontEnd ctx = new ContexteFrontEnd(new ProgressTraitment()))
					{
						// The program's caches (stores and their logos), as Polaris installs them at start
						norroZo.Parametre.SystemCaches.InitSystemCache(SGBDM.Caches, _B.Params.Set);
						SGBDM.Caches.InvalidateAll(ctx);
						// As TOptionPort.PrintTicketCodePDF builds and sends it
						UMessage mail = new UMessage { Subject = "Ticket " + md.GetLigVteNoLigVte() };
						string numero = Signature.FormatNF525DocumentTicket(md.GetLigVteNoLigVte().Value).PadLeft(13, '0');
						TOptionPort.BalisePDF(ctx, md, mail, md.GetLigVtePVTTTC() ?? 0, false, md.MetierJourneeVente.GetEntVteDateVte(), numero, "*" + numero + "*", "Code 3 de 9", "Ticket",
							TOptionPort.ParametreHTML("email.html", ""));
						mail.AddRecipient("client@exemple.test");
						mail.AddAttachment(UMessageAttachment.CreateFromFile(pdf, mail.Subject), ".pdf");
						mail.Send(ctx, "{{mag}}");
					}
					UMessage file = null;
					for (int i = 0; i < 100 && file == null; i++, Thread.Sleep(100))
						lock (service.Server.Daemon.QueuedWorks)
							file = service.Server.Daemon.QueuedWorks.Select(w => w.Value).OfType<UMessage>().FirstOrDefault(m => m.Subject.StartsWith("Ticket " + md.GetLigVteNoLigVte()));
					Assert.NotNull(file);
					Assert.True(file.BigBodyIsHTML);
					Assert.Equal(new[] { "logo1.jpg", "barre.jpg" }, file.LinkedResources.Select(a => a.Name));
					string zone = service.Server.Daemon.Config.ZonePath;
					Assert.Equal("%PDF-1.4 ticket", File.ReadAllText(Path.Combine(zone, file.Attachements.Single().DataFilename)));
					Assert.All(file.LinkedResources, a => Assert.True(new FileInfo(Path.Combine(zone, a.DataFilename)).Length > 0, a.Name));
				}
			}
			finally
			{
				_B.Sql("DELETE FROM magasinphoto WHERE no_sequencephoto = @p0", seq.GetSequencePhotoNoSequencePhoto());
			}
		}
	}
}
