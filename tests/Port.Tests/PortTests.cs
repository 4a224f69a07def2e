using System;
using System.IO;
using System.Text;
using System.Threading;
using EditionsSpec.Etiquettes;
using EditionsSpec.TravailPrepare;
using evroBex;
using evroBex.Tests;
using ImpressionDirect;
using ImpressionDirect.Afficheur;
using PortStandIn;
using TemplateObjet.ParamsControl;
using Xunit;

namespace Port.Tests
{
	/// <summary>
	/// The device jobs of parts 028 and 016 on the test store. The ports are hardware settings
	/// (SerialiseurOption values of the user's settings, applied by the hardware plug-in), 028 creates
	/// each driver by its type name, and the driver writes to the port: the stand-in's file holds what
	/// the device received.
	/// </summary>
	public partial class PortTests : IDisposable
	{
		readonly Base _B = new Base();
		readonly string _Dossier = Path.Combine(Path.GetTempPath(), "port-" + Guid.NewGuid().ToString("N"));
		readonly ImpressionDirect.PluginParametrage _Materiel = new ImpressionDirect.PluginParametrage();

		public PortTests()
		{
			Directory.CreateDirectory(_Dossier);
			// The hardware settings and the editions' are declared with the others, at their default values
			ParamsSet declares = new ParamsSet();
			_Materiel.SetParamsList(declares);
			new EditionsSpec.Common.PlugInfos().SetParamsList(declares);
			foreach (Param p in declares)
				if (_B.Params.Set[p.Name] == null)
				{
					_B.Params.Set.AddParam(p);
					_B.Params.SetValue(p.Name, p.DefaultValue);
				}
			_B.Params.SetValue("ParamTailleDecimal", 2);
			Parametre.CurrentUser.Params = _B.Params;
			// A sale read back gets the till's hidden discount payments (online and offline)
			foreach (var r in new[] { (Base.No(40), DalvaFen.ComportementReglement.RAndRemise), (Base.No(41), DalvaFen.ComportementReglement.RAndRemiseOff) })
				foreach (string t in new[] { "rev_reglement", "reglement" })
					_B.Sql("INSERT INTO " + t + " (no_rev_reglement, no_reglement, type_reg, libelle, flag, no_monnaies) VALUES (@p0, @p0, @p1, @p1, @p2, @p3) ON CONFLICT DO NOTHING", r.Item1, "r" + r.Item1 % 100, (int)r.Item2, Base.Monnaie);
			// The till's log row, where the drawer openings are counted
			_B.Sql("INSERT INTO caisses_log (machash) VALUES (@p0) ON CONFLICT (machash) DO UPDATE SET tiroir = 0", _B.Ctx.macHash);
			TOptionFichier.Inscrire();
		}

		public void Dispose()
		{
			Parametre.CurrentUser.Params = null;
			if (_AncienPool != null)
				LienSGBDM.SGBDM.ListeConnexions = _AncienPool;
			_B.Dispose();
			Directory.Delete(_Dossier, true);
		}

		/// <summary>
		/// Each port setting names the stand-in's port type and its file; the settings are applied
		/// as the program applies them.
		/// </summary>
		void Ports(params string[] Cles)
		{
			foreach (string cle in Cles)
				_B.Params.SetValue(cle, SerialiseurOption.LoadFromXML(new SerialiseurOption(new TOptionFichier { Fichier = Path.Combine(_Dossier, cle) }).ToXml()));
			_Materiel.ApplyParams(_B.Params);
		}

		string Recu(string Cle)
		{
			string f = Path.Combine(_Dossier, Cle);
			return File.Exists(f) ? Encoding.GetEncoding(28591).GetString(File.ReadAllBytes(f)) : "";
		}

		MetierDebit Vente(bool Sauvegarde = true)
		{
			MetierJourneeVente jv = MetierJourneeVente.CreateMetierJourneeVente(_B.Ctx, DateTime.Today, Base.Magasin, 1, true, false, true);
			jv.Sauvegarde(_B.Ctx, true);
			MetierDebit md = jv.CreateDebit(_B.Ctx, Base.Vendeur);
			md.AddDetail(_B.Ctx, (long?)Base.SousFamille, 2, 12.50m, "a1", "Article un");
			md.AddDetail(_B.Ctx, (long?)Base.SousFamille, 1, 30m, "a2", "Article deux");
			if (!Sauvegarde)
				return md;
			md.AddModReg("esp2", 55m);
			md.SetNomLogiciel("caisse test");
			md.Sauvegarde(_B.Ctx);
			return md;
		}

		[Fact]
		public void A_receipt_is_printed_on_the_Epson_driver_with_its_lines_and_total()
		{
			MetierDebit md = Vente();
			Ports("ParamsITicket");
			ParamIDirect.OptionIDirect.PortTicket.PrintTicket(_B.Ctx, md, false, "", "", true);

			string t = Recu("ParamsITicket");
			Assert.StartsWith("\x1B@", t);
			Assert.Contains("Article un", t);
			Assert.Contains("Article deux", t);
			Assert.Contains("TOTAL", t);
			Assert.Contains("55", t);
		}

		[Fact]
		public void The_drawer_is_opened_through_its_port_and_written_on_the_journal()
		{
			Ports("ParamsITiroir", "ParamsIBande");
			ParamIDirect.OptionIDirect.PortTiroir.OpenTiroir(_B.Ctx);

			Assert.Equal("\x1Bp\0\x14\x50", Recu("ParamsITiroir"));
			Assert.Contains("Ouverture tiroir", Recu("ParamsIBande"));
			Assert.Equal(1, _B.Sql("SELECT tiroir FROM caisses_log WHERE machash = @p0", _B.Ctx.macHash));
		}

		[Fact]
		public void A_cheque_is_printed_in_page_mode_at_its_positions()
		{
			Ports("ParamsICheque");
			ParamIDirect.OptionIDirect.PortCheque.PrintCheque(_B.Ctx, new OptionCheque { Date = new DateTime(2026, 1, 15), Ville = "Lyon", OrdreCheque = "Paul Martin", Montant = 49.50m });

			string c = Recu("ParamsICheque");
			Assert.Contains("\x1BL", c);
			Assert.Contains("Paul Martin", c);
			Assert.Contains("Lyon", c);
			Assert.Contains("49", c);
			Assert.EndsWith("\x1BS\x0C", c);
		}

		[Fact]
		public void A_cheque_field_is_placed_across_at_its_X_and_down_at_its_Y()
		{
			_B.Params.SetValue("ParamsChequePOrdre", new System.Drawing.Point(100, 20));
			Ports("ParamsICheque");
			ParamIDirect.OptionIDirect.PortCheque.PrintCheque(_B.Ctx, new OptionCheque { Date = new DateTime(2026, 1, 15), Ville = "Lyon", OrdreCheque = "Paul Martin", Montant = 49.50m });

			// ESC $ sets the horizontal position, GS $ the vertical one
			Assert.Contains("\x1B$\x64\0\x1D$\x14\0Paul Martin", Recu("ParamsICheque"));
		}

		[Fact]
		public void The_customer_display_shows_a_sale_line_then_the_total()
		{
			MetierDebit md = Vente(false);
			Ports("ParamsIAfficheur");
			// Logged in: the display task runs only for a connected user
			typeof(RepClient.RepStream).GetProperty("CurrentUser").GetSetMethod(true).Invoke(LienSGBDM.SGBDM.Replicateur, new object[] { new RepClient.RepMessaging.RepConnectedUser { Name = "test" } });
			try
			{
				// As the sale screen queues a line and the total
				MetierDebit.DetVte d = md.GetDetVtes()[0];
				GestionAfficheur.AfficheurEnCours.ModeVente = true;
				GestionAfficheur.AfficheurEnCours.QueueVente.Enqueue(new DonneeVente { Qte = d.QT_Vte, Prix = d.PVS, PrixTotal = d.PVTSaisie, Text = d.FormatDescriptifAfficheur() });
				GestionAfficheur.AfficheurEnCours.QueueVente.Enqueue(new DonneeVente { Total = true, PrixTotal = md.GetTotalDetail(), RestTotal = md.GetTotalDetail() - md.GetTotalReg(null) });
				GestionAfficheur.AfficheurEnCours.BeginExecute(null);
				for (int i = 0; i < 100 && !Recu("ParamsIAfficheur").Contains("Reste du"); i++)
					Thread.Sleep(100);
				GestionAfficheur.AfficheurEnCours.SystemCancel();
				GestionAfficheur.AfficheurEnCours.EndExecute();
			}
			finally
			{
				typeof(RepClient.RepStream).GetProperty("CurrentUser").GetSetMethod(true).Invoke(LienSGBDM.SGBDM.Replicateur, new object[] { null });
			}

			// Line 1 then line 2 of the display, the euro printed as E
			string a = Recu("ParamsIAfficheur");
			Assert.Contains("\x1F$\x01\x01" + md.GetDetVtes()[0].FormatDescriptifAfficheur(), a);
			Assert.Contains("\x1F$\x01\x02    2x12.50 = E25.00\r", a);
			Assert.Contains("\x1F$\x01\x01Total :       E55.00\r", a);
		}

		[Fact]
		public void A_prepared_Eltron_label_job_is_printed()
		{
			Ports("ParamsIEltron");
			TravailImpressionPreparee travail = new TravailImpressionPreparee();
			travail.EltronData.Add(new InfoEtiquetteEltron { Code_Modele = "M26", Pv = 40m, Code_Barre = "0000002600001", Qte = 3, etiquette = "type 5" });
			ParamIDirect.OptionIDirect.PortEltron.PrintEtiquetteBon(_B.Ctx, OptionBons.CreateFromTravailImpressionPreparee(travail));

			string e = Recu("ParamsIEltron");
			Assert.StartsWith("N\nD15\noRE\n", e);
			Assert.Contains("\"M26\"", e);
			Assert.Contains("B280,55,2,E30,2,1,40,B,\"0000002600001\"", e);
			Assert.EndsWith("P3\n", e);
		}

		/// <summary>The member's loyalty card, with its code 2600042.</summary>
		long Carte()
		{
			long carte = Base.No(42);
			_B.Sql("INSERT INTO code (no_code, code, type) VALUES (@p0, '2600042', 3) ON CONFLICT DO NOTHING", carte);
			_B.Sql("INSERT INTO carte (no_carte, no_membre) VALUES (@p0, @p1) ON CONFLICT DO NOTHING", carte, Base.Membre);
			_B.Sql("INSERT INTO codecarte (no_codecarte, no_carte, no_code) VALUES (@p0, @p0, @p0) ON CONFLICT DO NOTHING", carte);
			_B.Sql("UPDATE membre SET ident = 'M.', prenom = 'Paul' WHERE no_membre = @p0", Base.Membre);
			return carte;
		}

		[Fact]
		public void A_loyalty_card_is_printed_on_the_card_printer()
		{
			long carte = Carte();
			Ports("ParamsIEltronCli");
			ParamIDirect.OptionIDirect.PortEltronCli.PrintEtiquetteClient(_B.Ctx, new OptionClients(carte.ToString()));

			string e = Recu("ParamsIEltronCli");
			Assert.StartsWith("N\nD15\n", e);
			Assert.Contains("CLIENT TEST", e);
			Assert.Contains("\"0000002600042\"", e);
			Assert.EndsWith("P1\n", e);
		}

		/// <summary>
		/// With the card printer set as a page printer ("cf-peeble-use-printer"), the card goes to the default printer
		/// (the PDF printer): one landscape page a card, its blocks placed from the cf-peeble-* settings. Mono's GDI+
		/// (libgdiplus) lays out text drawn in a rectangle in device pixels whatever the page unit, so each block keeps
		/// its place but not all its text.
		/// </summary>
		[Fact]
		public void A_loyalty_card_goes_to_the_page_printer_when_the_card_printer_is_one()
		{
			long carte = Carte();
			Ports("ParamsIEltronCli");
			_B.Params.SetValue("cf-peeble-use-printer", true);
			string pdf = ImprimantePdf.Imprime(() => ParamIDirect.OptionIDirect.PortEltronCli.PrintEtiquetteClient(_B.Ctx, new OptionClients(carte.ToString())));
			try
			{
				using (UglyToad.PdfPig.PdfDocument doc = UglyToad.PdfPig.PdfDocument.Open(pdf))
				{
					Assert.Equal(1, doc.NumberOfPages);
					Assert.True(doc.GetPage(1).Width > doc.GetPage(1).Height);
					Assert.NotEmpty(doc.GetPage(1).Letters);
				}
				Assert.Equal("", Recu("ParamsIEltronCli"));
			}
			finally
			{
				_B.Params.SetValue("cf-peeble-use-printer", false);
				File.Delete(pdf);
			}
		}

		[Fact]
		public void A_port_is_opened_from_its_settings_by_type_name_and_a_missing_device_is_an_error()
		{
			// A parallel printer: its device file, named in the port's settings (LPT)
			string lp = Path.Combine(_Dossier, "lp0");
			File.WriteAllBytes(lp, new byte[0]);
			_B.Params.SetValue("ParamsITiroir", SerialiseurOption.LoadFromXML(new SerialiseurOption(new TOptionLPT { PortName = lp }).ToXml()));
			_Materiel.ApplyParams(_B.Params);
			Assert.IsType<TOptionLPT>(ParamIDirect.OptionIDirect.PortTiroir);
			Assert.Equal(OpenPort.xPort.PortStatus.available, OpenPort.xPort.IsPortAvailable(lp));

			ParamIDirect.OptionIDirect.PortTiroir.OpenTiroir(_B.Ctx);
			Assert.Equal(new byte[] { 0x1B, (byte)'p', 0, 20, 80 }, File.ReadAllBytes(lp));

			((TOptionLPT)ParamIDirect.OptionIDirect.PortTiroir).PortName = Path.Combine(_Dossier, "lp1");
			Assert.Equal(OpenPort.xPort.PortStatus.absent, OpenPort.xPort.IsPortAvailable(Path.Combine(_Dossier, "lp1")));
			Assert.Equal(16777275, Assert.Throws<logger.FENBEZO_Exception>(() => ParamIDirect.OptionIDirect.PortTiroir.OpenTiroir(_B.Ctx)).UError.IdErr);
		}
	}
}
