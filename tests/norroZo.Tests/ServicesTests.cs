using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Net.Mail;
using System.Reflection;
using DalvaFen;
using DalvaFen.IO;
using logger;
using NetworkLayer.Tests;
using norroZo.IMail;
using norroZo.Parametre;
using norroZo.Utilitaire;
using PlugIns;
using RepDaemon;
using RepGestionBase;
using RepGestionBase.Utilitaire.IMessage;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using Xunit;

namespace norroZo.Tests
{
	/// <summary>
	/// Les services hébergés : messages (file d'envoi, messagerie interne), tâches planifiées,
	/// photos sur le disque du service.
	/// </summary>
	public partial class norroZoTests
	{
		/// <summary>
		/// Comme au démarrage du programme : les plug-ins de norroZo sont initialisés (moyens d'envoi des messages).
		/// </summary>
		static norroZoTests()
		{
			PluginManager.DefaultManager.LoadPlugins(typeof(UMessage).Assembly, true);
			PluginManager.DefaultManager.LoadPlugins(typeof(evroBex.TacheCronControleVentes).Assembly, true);
			PluginManager.DefaultManager.LoadPlugins(typeof(ralrifen_GestionStock.PluginParametres).Assembly, true);
			PluginManager.DefaultManager.InitPlugins();
		}

		/// <summary>
		/// Contexte du service pour un utilisateur posé par le test, avec ses réglages (MetierParametre).
		/// </summary>
		ContexteReplicateur Utilisateur(string Nom, long Mag, out long NoProfil)
		{
			NoProfil = Poser("profil", Numero());
			Sql("INSERT INTO profil (no_profil, utilisateur, no_magasin) VALUES (@p0, @p1, @p2)", NoProfil, Nom, Mag);
			_Nettoyage.Add("DELETE FROM imessageprofil WHERE no_profil = " + NoProfil);
			_Nettoyage.Add("DELETE FROM imessage WHERE no_imessage IN (SELECT no_imessage FROM imessageprofil WHERE no_profil = " + NoProfil + ")");
			ParamsSet set = new ParamsSet();
			new PluginParametrage().SetParamsList(set);
			_Daemon.Environment.UserParams = MetierParametre.LoadFromAllMagasinProfil(_Ctx, null, set, Mag.ToString(), NoProfil.ToString());
			return _Daemon.CreateContext(new ProgressTraitment(), _Cnx);
		}

		string Dossier(long NoProfil, string Sujet)
		{
			return (string)Sql("SELECT directory FROM imessageprofil JOIN imessage USING (no_imessage) WHERE no_profil = @p0 AND subject = @p1", NoProfil, Sujet);
		}

		[Fact]
		public void The_message_queue_delivers_by_ftp_and_to_a_folder_and_retries_a_bounce_later()
		{
			long mag = Magasin("Magasin", 0);
			ContexteReplicateur marie = Utilisateur("marie" + mag, mag, out long prof);
			string depot = Path.Combine(Path.GetTempPath(), "depot" + mag), piece = Path.GetTempFileName();
			Directory.CreateDirectory(depot);
			File.WriteAllText(piece, "ref;qte\n42;3\n");
			File.WriteAllText(Path.Combine(depot, "inventaire.csv"), "ancien");
			using (FtpResponder ftp = new FtpResponder("polaris", "secret"))
			try
			{
				UMessage msg = new UMessage { Subject = "Inventaire", BigBody = "Ci-joint." };
				msg.AddRecipient("pftp://polaris:secret@127.0.0.1:" + ftp.Port + "/depot/");
				msg.AddRecipient("file://" + depot);
				msg.AddAttachment(UMessageAttachment.CreateFromFile(piece, "inventaire.csv"));
				msg.Send(marie);
				Assert.Single(_Daemon.QueuedWorks);

				// The folder already holds the file: a temporary error, the sender is told and the copy waits 10 min
				Assert.Equal(1, _Daemon.RunQueuedWorks(DateTime.UtcNow));
				Assert.Equal("ref;qte\n42;3\n", System.Text.Encoding.UTF8.GetString(ftp.Files["/depot/inventaire.csv"]));
				Assert.Equal("ancien", File.ReadAllText(Path.Combine(depot, "inventaire.csv")));
				Assert.Equal("INBOX", Dossier(prof, "Problème temporaire d'envoi"));
				Assert.Equal("SENT", Dossier(prof, "Inventaire"));
				UMessage relance = (UMessage)Assert.Single(_Daemon.QueuedWorks).Value;
				Assert.Equal(new[] { "file://" + depot }, relance.Recipients);
				Assert.Equal(1, relance.BouncingNo);
				Assert.Equal(0, _Daemon.RunQueuedWorks(DateTime.UtcNow.AddMinutes(9)));

				File.Delete(Path.Combine(depot, "inventaire.csv"));
				Assert.Equal(1, _Daemon.RunQueuedWorks(DateTime.UtcNow.AddMinutes(11)));
				Assert.Equal("ref;qte\n42;3\n", File.ReadAllText(Path.Combine(depot, "inventaire.csv")));
				Assert.Empty(_Daemon.QueuedWorks);
			}
			finally
			{
				Directory.Delete(depot, true);
				File.Delete(piece);
			}
		}

		/// <summary>
		/// A model that zips its attachments delivers the zip of the attachment.
		/// </summary>
		[Fact]
		public void A_model_that_zips_its_attachments_delivers_them_zipped()
		{
			long mag = Magasin("Magasin", 0);
			ContexteReplicateur marie = Utilisateur("marie" + mag, mag, out long prof);
			string depot = Path.Combine(Path.GetTempPath(), "depot" + mag), piece = Path.GetTempFileName();
			Directory.CreateDirectory(depot);
			File.WriteAllText(piece, "ref;qte\n42;3\n");
			try
			{
				UMessage msg = new UMessage(new UMessageModele { Subject = "Inventaire", BigBody = "Ci-joint.", ZipAttachement = true });
				msg.AddRecipient("file://" + depot);
				msg.AddAttachment(UMessageAttachment.CreateFromFile(piece, "inventaire.csv"));
				msg.Send(marie);
				Assert.Equal(1, _Daemon.RunQueuedWorks(DateTime.UtcNow));
				string zip = Assert.Single(Directory.GetFiles(depot));
				Assert.EndsWith(".zip", zip);
				Assert.Equal("PK", System.Text.Encoding.ASCII.GetString(File.ReadAllBytes(zip), 0, 2));
			}
			finally
			{
				Directory.Delete(depot, true);
				File.Delete(piece);
			}
		}

		[Fact]
		public void A_french_mobile_typed_without_its_zero_or_its_plus_gets_the_french_prefix()
		{
			Assert.Equal("+33612345678", UMessageSMS.IntPhoneNumber("06 12 34 56 78", "fr-FR"));
			Assert.Equal("+33612345678", UMessageSMS.IntPhoneNumber("6 12 34 56 78", "fr-FR"));
			Assert.Equal("+33612345678", UMessageSMS.IntPhoneNumber("33 6 12 34 56 78", "fr-FR"));
		}

		/// <summary>
		/// A message sent in the store's name warns the system alerts' profiles of its temporary error;
		/// with none, its run throws, and the work due with it still runs.
		/// </summary>
		[Fact]
		public void A_work_that_throws_leaves_the_works_due_with_it_to_run()
		{
			long mag = Magasin("Magasin", 0);
			ContexteReplicateur marie = Utilisateur("marie" + mag, mag, out long prof);
			string depot = Path.Combine(Path.GetTempPath(), "depot" + mag), piece = Path.GetTempFileName();
			Directory.CreateDirectory(depot);
			File.WriteAllText(piece, "ticket");
			File.WriteAllText(Path.Combine(depot, "ticket.txt"), "ancien");
			try
			{
				UMessage ticket = new UMessage { Subject = "Ticket", BigBody = "Ci-joint." };
				ticket.AddRecipient("file://" + depot);
				ticket.AddAttachment(UMessageAttachment.CreateFromFile(piece, "ticket.txt"));
				ticket.Send(marie, "MAGASIN");
				UMessage inventaire = new UMessage { Subject = "Inventaire", BigBody = "Ci-joint." };
				inventaire.AddRecipient("file://" + depot);
				inventaire.AddAttachment(UMessageAttachment.CreateFromFile(piece, "inventaire.txt"));
				inventaire.Send(marie);

				Assert.Equal(2, _Daemon.RunQueuedWorks(DateTime.UtcNow));
				Assert.Equal("ticket", File.ReadAllText(Path.Combine(depot, "inventaire.txt")));
			}
			finally
			{
				Directory.Delete(depot, true);
				File.Delete(piece);
			}
		}

		[Fact]
		public void A_mail_goes_to_the_smtp_gateway()
		{
			using (SmtpResponder smtp = new SmtpResponder())
			{
				MailMessage mail = new MailMessage { Subject = "Commande 42", Body = "Bonjour" };
				mail.To.Add(UMessageMAIL.GetMailAddress("Marie Martin <marie@example.test>"));
				UMessageMAIL.SendMail(_Ctx, _Daemon, mail, new RepRemoteConfig { SmtpHost = "127.0.0.1", SmtpPort = smtp.Port });
				string recu = Assert.Single(smtp.Messages);
				Assert.Contains("Subject: Commande 42", recu);
				Assert.Contains("marie@example.test", recu);
				Assert.Throws<Exception>(() => UMessageMAIL.SendMail(_Ctx, _Daemon, new MailMessage(), new RepRemoteConfig()));
			}
		}

		[Fact]
		public void Internal_messages_fill_the_inbox_and_sent_folders_and_count_unread_ones()
		{
			long mag = Magasin("Magasin", 0);
			ContexteReplicateur alice = Utilisateur("alice" + mag, mag, out long noAlice);
			ContexteReplicateur bruno = Utilisateur("bruno" + mag, mag, out long noBruno);
			long liste = Poser("listediffusion", Numero());
			Sql("INSERT INTO listediffusion (no_listediffusion, libelle, destinataires, shared) VALUES (@p0, @p1, @p2, true)", liste, "equipe" + mag, "bruno" + mag);

			MetierMsg msg = new MetierMsg("Réunion");
			msg.AppendLine("Demain à 9 h.");
			msg.SendTo(alice, "equipe" + mag);
			Assert.Equal("INBOX", Dossier(noBruno, "Réunion"));
			Assert.Equal("SENT", Dossier(noAlice, "Réunion"));
			Dictionary<string, int> nonLus = new Dictionary<string, int> { { noAlice.ToString(), 0 }, { noBruno.ToString(), 0 } };
			MetierMsg.LookMsgNbByProfils(alice, nonLus);
			Assert.Equal(new[] { 0, 1 }, new[] { nonLus[noAlice.ToString()], nonLus[noBruno.ToString()] });

			MetierMsg recu = new MetierMsg();
			recu.Load(bruno, Sql("SELECT no_imessage FROM imessageprofil WHERE no_profil = @p0", noBruno).ToString());
			Assert.Equal("Alice" + mag, recu.SenderName);
			Assert.True(recu.MarkReaded(bruno));
			nonLus = new Dictionary<string, int> { { noBruno.ToString(), 0 } };
			MetierMsg.LookMsgNbByProfils(bruno, nonLus);
			Assert.Equal(0, nonLus[noBruno.ToString()]);

			recu.MoveTo(bruno, MetierMsg.DirectoryTRASH, MetierMsg.DirectoryINBOX);
			Assert.Equal("TRASH", Dossier(noBruno, "Réunion"));
			MetierMsg.EmptyTrash(bruno, noBruno.ToString());
			Assert.Null(Dossier(noBruno, "Réunion"));
		}

		[Fact]
		public void A_tasks_plan_gives_its_next_run_and_is_kept_in_the_crontab()
		{
			CronTache tache = new CronTache { ExecutionPlan = "0,30 6 * * * *", Libelle = "Purge" + Numero() };
			Assert.Equal(new DateTime(2030, 1, 7, 6, 30, 0), tache.GetNextExecution(new DateTime(2030, 1, 7, 6, 10, 0)));
			Assert.Equal(new DateTime(2030, 1, 8, 6, 0, 0), tache.GetNextExecution(new DateTime(2030, 1, 7, 6, 40, 0)));
			tache.ExecutionPlan = "0 7 * * * 1";
			Assert.Equal(new DateTime(2030, 1, 14, 7, 0, 0), tache.GetNextExecution(new DateTime(2030, 1, 8, 12, 0, 0)));
			Assert.True(tache.NeedExecute(new DateTime(2030, 1, 14, 6, 0, 0), new DateTime(2030, 1, 14, 7, 0, 0)));
			Assert.Equal(new DateTime(2000, 1, 1), new CronTache.Plan("0 7 1 1 2020 *").GetNextExecution(DateTime.Now));

			tache.PluginEntryName = "RepDaemon|RepDaemon.TachesCron.PurgeTempFiles";
			tache.NoProfil = "16384";
			_Ctx.SendToReplicateur(tache.InstructionSave());
			long no = Poser("crontab", (long)Sql("SELECT no_crontab FROM crontab WHERE libelle = @p0", tache.Libelle.ToLower()));
			CronTaskDefinition def = CronTache.LoadDefinitionAsync(_Ctx, no).Result;
			Assert.Equal("0 7 * * * 1", def.ExecutionPlan);
			Assert.Equal(DayOfWeek.Monday, def.NextExecution.DayOfWeek);
			Assert.Equal("RepDaemon|RepDaemon.TachesCron.PurgeTempFiles", def.Operation);
		}

		[Fact]
		public void The_cron_host_refuses_a_task_without_the_services_licence()
		{
			CronHost host = new CronHost(new RepDaemonSettings { BaseURL = Environment.GetEnvironmentVariable("PGTEST_URL"), LicenceFile = Path.GetTempFileName() });
			FENBEZO_Exception ex = Assert.Throws<FENBEZO_Exception>(() => host.RunTask("evroBex|evroBex.TacheCronControleVentes", ""));
			Assert.Equal(RepDaemonServer.ErreurLicence, ex.UError.IdErr);
		}

		/// <summary>
		/// A task's result sent to a folder's URL (file:///dossier/) is moved into that folder under its final name.
		/// </summary>
		[Fact]
		public void A_tasks_result_sent_to_a_folder_url_lands_in_that_folder()
		{
			CronTache tache = CronHost.LoadTask("evroBex|evroBex.TacheCronControleVentes", "");
			string depot = Path.Combine(Path.GetTempPath(), "envoi" + Numero()), resultat = Path.GetTempFileName();
			Directory.CreateDirectory(depot);
			File.WriteAllText(resultat, "ventes");
			try
			{
				tache.SendFiles(_Ctx, NetworkLayer.Utilitaires.VNWURL.FromString("file://" + depot + "/"), "", "", "", "Ventes", "", new[] { resultat }, new[] { "ventes.csv" });
				Assert.Equal("ventes", File.ReadAllText(Path.Combine(depot, "ventes.csv")));
			}
			finally
			{
				Directory.Delete(depot, true);
			}
		}

		[Fact]
		public void A_cron_task_loaded_by_the_host_runs_in_its_log_and_reports_the_sales_days_to_check()
		{
			CronTache tache = CronHost.LoadTask("evroBex|evroBex.TacheCronControleVentes", "");
			long mag = Magasin("Halles", 0), jour = Poser("entvte", Numero());
			Sql("INSERT INTO entvte (no_entvte, no_magasin, caisse, date_vte, controle) VALUES (@p0, @p1, 2, @p2, 'écart')", jour, mag, new DateTime(2030, 1, 7));
			// As the cron host does: the settings that the loaded plug-ins declare, read for the store
			ParamsSet set = new ParamsSet();
			PluginManager.DefaultManager.SetParamsList(set);
			_Daemon.Environment.UserParams = MetierParametre.LoadFromAllMagasinProfil(_Ctx, null, set, mag.ToString(), "");
			CronTache.CronTacheRunOutArgs rapport = new CronTache.CronTacheRunOutArgs();
			// Behind CanExecute (the service's licence), as the public Run does: the task runs in its own log
			using (ContexteReplicateur ctx = _Daemon.CreateContext(new ProgressTraitment(), _Cnx))
			using (ctx.UseLog(ctx.Logs.OpenLog(tache.LogName, null, false), false))
			{
				typeof(CronTache).GetMethod("Run", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(tache, new object[] { ctx, rapport });
				Assert.Equal("evroBex|evroBex.TacheCronControleVentes", ctx.Logs.Name);
				Assert.False(ctx.Logs.HasErrors);
			}
			Assert.True(rapport.IsError);
			Assert.Contains(new DateTime(2030, 1, 7).ToString("d") + " magasin " + ((mag >> 14) % 100000) + " Halles caisse 2", rapport.Message);
		}

		[Fact]
		public void A_photo_sequence_keeps_its_photos_and_the_service_resizes_them_on_disk()
		{
			long mag = Magasin("Magasin", 0);
			ContexteReplicateur ctx = Utilisateur("paul" + mag, mag, out long prof);
			MetierSequencePhoto seq = new MetierSequencePhoto(ctx.UserParams);
			seq.SetSequencePhotoNom("Vitrine");
			using (Bitmap rouge = new Bitmap(300, 200))
			using (Bitmap bleu = new Bitmap(40, 40))
			{
				Graphics.FromImage(rouge).Clear(Color.Red);
				Graphics.FromImage(bleu).Clear(Color.Blue);
				seq.AddPhoto(rouge, ImageFormat.Png);
				seq.SetSequencePhotoPhotoPosition(seq.AddPhoto(bleu, ImageFormat.Png), 0, false);
			}
			seq.Sauvegarde(ctx);
			long no = seq.GetSequencePhotoNoSequencePhoto();
			_Nettoyage.Add("DELETE FROM listesequencephoto WHERE no_sequencephoto = " + no);
			_Nettoyage.Add("DELETE FROM photo WHERE no_photo IN (SELECT no_photo FROM listesequencephoto WHERE no_sequencephoto = " + no + ")");
			Poser("sequencephoto", no);

			List<MetierSequencePhoto.Photo> photos = MetierSequencePhoto.LoadFromSequencePhoto(ctx, no.ToString()).GetPhotos();
			Assert.Equal(new[] { 40, 300 }, new[] { photos[0].Image.Width, photos[1].Image.Width });
			long noPhoto = photos[1].No_Photo;

			// The service takes the original from the base to its disk, then a 256x256 copy
			string petite = MetierSequencePhoto.GetPhotoFile(ctx, noPhoto, PhotoSize.n256);
			string originale = MetierSequencePhoto.CheckPhotoFileExists(_Daemon, noPhoto, PhotoSize.Full);
			Assert.StartsWith(Path.Combine(_Daemon.Config.ZonePath, "medias", "photos"), originale);
			Assert.StartsWith(Path.Combine(_Daemon.Config.ZonePath, "web-cache", "medias", "photos", "256x256"), petite);
			using (Image img = Image.FromFile(petite))
				Assert.Equal(new Size(256, 171), img.Size);
			Assert.Equal("", Sql("SELECT data FROM photo WHERE no_photo = @p0", noPhoto));
			Assert.Equal(originale, MetierSequencePhoto.GetPhotoFile(ctx, noPhoto, PhotoSize.Full));
		}

		[Fact]
		public void A_photo_deleted_from_a_saved_sequence_leaves_the_others_in_their_order()
		{
			long mag = Magasin("Magasin", 0);
			ContexteReplicateur ctx = Utilisateur("luc" + mag, mag, out long prof);
			MetierSequencePhoto seq = new MetierSequencePhoto(ctx.UserParams);
			seq.SetSequencePhotoNom("Vitrine");
			foreach (int largeur in new[] { 10, 20, 30 })
				using (Bitmap b = new Bitmap(largeur, 10))
					seq.AddPhoto(b, ImageFormat.Png);
			seq.Sauvegarde(ctx);
			long no = seq.GetSequencePhotoNoSequencePhoto();
			_Nettoyage.Add("DELETE FROM listesequencephoto WHERE no_sequencephoto = " + no);
			Poser("sequencephoto", no);

			MetierSequencePhoto lue = MetierSequencePhoto.LoadFromSequencePhoto(ctx, no.ToString());
			lue.DeletePhoto(lue.GetPhotos()[1].No_Photo);
			lue.Sauvegarde(ctx);

			List<MetierSequencePhoto.Photo> photos = MetierSequencePhoto.LoadFromSequencePhoto(ctx, no.ToString()).GetPhotos();
			Assert.Equal(new[] { 10, 30 }, new[] { photos[0].Image.Width, photos[1].Image.Width });
			Assert.Equal(2L, Sql("SELECT count(*) FROM listesequencephoto WHERE no_sequencephoto = @p0", no));
		}
	}
}
