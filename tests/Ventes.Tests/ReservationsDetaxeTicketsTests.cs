/*
 * Runs till scenarios through the shared VenteTests helpers, covering reservations picked with F5,
 * a tax-free payment against a local service, and the receipt slip and reprint from the F8
 * utilities. It also covers choosing how the receipt is delivered at the close, and a return
 * refunded by two credit notes. Each test builds its data by SQL or business objects, drives the
 * sale's windows, and waits on the ticket output, the service's sessions or the database before
 * asserting.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using evroBex.CdeClient;
using evroBex.Tests;
using Xunit;

namespace Ventes.Tests
{
	/// <summary>
	/// The till's reservations (F5), tax-free payment (SolPay stand-in), customer receipt slip (F8), receipt
	/// delivery chosen at the close, and a return refunded by credit notes.
	/// </summary>
	public partial class VenteTests
	{
		/// <summary>A payment kind of the till (its code, label and behaviour), as the payments' record writes it.</summary>
		void Reglement(long No, string Code, string Libelle, DalvaFen.ComportementReglement Comportement)
		{
			// The same row goes into both tables, with No used as both keys. Because of ON
			// CONFLICT DO NOTHING, a second call with the same number keeps the first row's code,
			// label and behaviour.
			foreach (string t in new[] { "rev_reglement", "reglement" })
				_C.B.Sql("INSERT INTO " + t + " (no_rev_reglement, no_reglement, type_reg, libelle, flag, no_monnaies) VALUES (@p0, @p0, @p1, @p2, @p3, @p4) ON CONFLICT DO NOTHING", No, Code, Libelle, (int)Comportement, Base.Monnaie);
		}

		[Fact]
		public void La_reservation_choisie_par_F5_vient_dans_la_vente_qui_la_livre()
		{
			// Each call saves a new reservation for the test member, with one line of the test
			// article and size.
			long Reservation()
			{
				MetierCdeClient cde = new MetierCdeClient(Base.Magasin, MetierCdeClient.TypeCdeClient.Reservation, DateTime.Today) { NoMembre = Base.Membre };
				cde.AddSiDetCdeCli(_C.B.Ctx, Base.Critmod, Base.Taille);
				cde.Sauvegarde(_C.B.Ctx, true);
				return cde.NoSiEntCdeCli.Value;
			}
			// Two reservations exist so that picking the second one shows the first is left alone.
			long premiere = Reservation(), seconde = Reservation();
			StandardVentesNF525 vente = Vendre();
			Caisse.Touche(vente, Keys.F5);
			GestionVteBis.Reservation.ListeReservation liste = Caisse.Fenetre<GestionVteBis.Reservation.ListeReservation>();
			Browse.Browse browse = Caisse.Champ<Browse.Browse>(liste, "browse");
			Caisse.Attendre(() => browse.Items.Count == 2, "les deux réservations");
			// The list's row is found by the reservation number as text, so the choice does not
			// depend on row order.
			browse.Selected = browse.IndexReference(seconde.ToString());
			Caisse.Champ<Button>(liste, "vButtonSelect").PerformClick();
			Caisse.Attendre(() => Debit(vente).GetDetVtes().Count == 1, "la ligne réservée");
			Caisse.Calme();
			Regler(vente, "esp2", 40m);
			Terminer(vente);
			Caisse.Attendre(() => _C.Recu("ParamsITicket").Contains("TOTAL"), "le ticket");

			// Rows are read in reservation-number order. The untouched first reservation is
			// expected at state 0, and the delivered one at Finie.
			Assert.Equal("0 " + (int)MetierCdeClient.CdeClientState.Finie, _C.B.Sql("SELECT string_agg(etat::text, ' ' ORDER BY no_si_entcdecli) FROM si_entcdecli WHERE no_si_entcdecli IN (@p0, @p1)", premiere, seconde));
		}

		[Fact]
		public void Le_reglement_en_detaxe_d_un_client_etranger_demande_la_detaxe_a_SolPay()
		{
			// A listener on port 0 gives a free loopback port, which is then released for the
			// tax-free service to bind.
			System.Net.Sockets.TcpListener l = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
			l.Start();
			int port = ((System.Net.IPEndPoint)l.LocalEndpoint).Port;
			l.Stop();
			System.Collections.Generic.List<string> refus = new System.Collections.Generic.List<string>();
			using (SolPay.SolPayService solpay = new SolPay.SolPayService(port))
			using (Timer popups = new Timer { Interval = 200, Enabled = true })
			{
				// A refusal's popup is noted and closed; the refund's mode asked is the first offered (in the shop)
				popups.Tick += (o, e) =>
				{
					// The timer runs every 200 ms on the UI thread while the test waits. It
					// records and closes each refusal popup, so a refusal ends the wait instead of
					// blocking the test.
					foreach (Form f in Application.OpenForms.OfType<solsaVex.ExternalApi.SolPayApi.PopupBtwResult>().ToArray())
					{
						refus.Add(string.Join(" | ", f.Controls.Cast<Control>().Select(c => c.Text)));
						f.Close();
					}
					// A plain Form holding a ListBox is the refund-mode choice; setting
					// DialogResult closes it with the entry already selected.
					foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType() == typeof(Form) && f.Controls.OfType<ListBox>().Any()).ToArray())
						f.DialogResult = DialogResult.OK;
				};
				Parametre.CurrentUser.Params.SetValue("ParamsSolPayAdresseServeur", "http://127.0.0.1:" + port + "/");
				Parametre.CurrentUser.Params.SetValue("ParamsolPayKeyMagasin", "MAG-1");
				Reglement(Base.No(80), "dtx", "Détaxes", DalvaFen.ComportementReglement.Detaxe);
				// A customer living in Geneva, with his card's code
				_C.B.Sql("INSERT INTO pays (no_pays, pays) VALUES (@p0, 'Suisse') ON CONFLICT DO NOTHING", Base.No(81));
				_C.B.Sql("INSERT INTO adresses (no_adresses, code_postal, ville, no_pays) VALUES (@p0, '1200', 'Genève', @p1) ON CONFLICT DO NOTHING", Base.No(82), Base.No(81));
				_C.B.Sql("INSERT INTO familleclient (no_familleclient, no_magasin, no_adresses, date_create) VALUES (@p0, @p1, @p2, now()) ON CONFLICT DO NOTHING", Base.No(83), Base.Magasin, Base.No(82));
				_C.B.Sql("INSERT INTO membre (no_membre, nom, no_familleclient, chef) VALUES (@p0, 'Étranger', @p1, true) ON CONFLICT DO NOTHING", Base.No(84), Base.No(83));
				_C.B.Sql("INSERT INTO carte (no_carte, no_membre, date_emit, date_validite) VALUES (@p0, @p1, now(), now() + interval '1 year') ON CONFLICT DO NOTHING", Base.No(85), Base.No(84));
				_C.B.Sql("INSERT INTO code (no_code, code, type) VALUES (@p0, '2900000000851', @p1) ON CONFLICT DO NOTHING", Base.No(86), (int)DalvaFen.TTypeDeCode.CarteFidelite);
				_C.B.Sql("INSERT INTO codecarte (no_codecarte, no_carte, no_code) VALUES (@p0, @p1, @p2) ON CONFLICT DO NOTHING", Base.No(87), Base.No(85), Base.No(86));
				try
				{
					StandardVentesNF525 vente = Vendre();
					Caisse.Champ<OVentesNF525>(vente, "_OVentes").ChangeClient(Base.No(84));
					Caisse.Attendre(() => Debit(vente).IsMembre(), "le client");
					// Worked total: 2 × 40 for 2600001 plus 4 × 15 for 2600002 gives 140.
					foreach (string code in new[] { "2600001", "2600001", "2600002", "2600002", "2600002", "2600002" })
						Saisir(vente, code);
					Assert.Equal(140m, Debit(vente).GetTotalDetail());
					// "Détaxes" for the sale's amount: the refund is asked of SolPay for it and the customer's country
					Caisse.Champ<OVentesNF525>(vente, "_OVentes").AddReglement("dtx", 140m);
					// The wait stops on either a session or a refusal. Asserting no refusals right
					// after reports a refusal at once, with its text.
					Caisse.Attendre(() => solpay.Sessions.Count == 1 || refus.Count > 0, "la demande de détaxe");
					Assert.Empty(refus);
					Newtonsoft.Json.Linq.JObject demande = (Newtonsoft.Json.Linq.JObject)solpay.Sessions.Values.Single()["Demande"];
					Assert.Equal(140m, (decimal)demande["Amount"]);
					Assert.Equal("Suisse", (string)demande["CountryCode"]);
					// The refund's mode chosen (in the shop, a sixth of the amount): the refund is made and validated
					Caisse.Attendre(() => (string)solpay.Sessions.Values.Single()["Etat"] == "REFUNDED", "le remboursement");
					Caisse.Calme();
					// 140 / 6 = 23.333…, so the single payment is expected at 23.33.
					Assert.Equal(23.33m, Debit(vente).GetModRegs().Single().Rg);
				}
				finally
				{
					// Only the card link, code and card rows are deleted; the country, address,
					// family and member rows stay for later runs.
					_C.B.Sql("DELETE FROM codecarte WHERE no_codecarte = @p0; DELETE FROM code WHERE no_code = @p1; DELETE FROM carte WHERE no_carte = @p2", Base.No(87), Base.No(86), Base.No(85));
				}
			}
		}

		[Fact]
		public void Le_bon_de_reception_client_du_ticket_precedent_s_edite_par_les_utilitaires_de_caisse()
		{
			// The editions' settings (024) declared with the others at their default values, as the program's plug-ins declare them
			norroZo.Parametre.MetierParametre p = (norroZo.Parametre.MetierParametre)Parametre.CurrentUser.Params;
			// The editions plug-in fills this set with its declared settings. Only settings the
			// user's parameters lack are added, at their defaults, so existing values are kept.
			TemplateObjet.ParamsControl.ParamsSet declares = new TemplateObjet.ParamsControl.ParamsSet();
			new EditionsSpec.Common.PlugInfos().SetParamsList(declares);
			foreach (TemplateObjet.ParamsControl.Param d in declares)
				if (p.Set[d.Name] == null)
				{
					p.Set.AddParam(d);
					p.SetValue(d.Name, d.DefaultValue);
				}
			StandardVentesNF525 vente = VenteEnEspeces();
			GestionVente.UtilitaireCaisseNF525 utilitaires = Utilitaires(vente);
			// The utilities window loads the last ticket after opening; the action is chosen only
			// once that debit is present.
			Caisse.Attendre(() => utilitaires._MetierDebit != null, "le dernier ticket");
			Caisse.Champ<AvTextBox.AvListEnum>(utilitaires, "avAction").SelectedItem = GestionVente.ActionF8.BonReception;
			Caisse.Champ<Button>(utilitaires, "vOk").PerformClick();
			// The slip, on the format that sql/ ships, opens in the preview
			LienSGBDM.Impressions.VPreviewWindow apercu = Caisse.Fenetre<LienSGBDM.Impressions.VPreviewWindow>();
			Assert.Empty(_C.Messages);
			apercu.Close();
		}

		[Fact]
		public void A_la_fin_de_la_vente_le_ticket_se_choisit_puis_s_imprime_a_la_demande_du_client()
		{
			Parametre.CurrentUser.Params.SetValue("ParamVenteAutoSelectEmail", true);
			Parametre.CurrentUser.Params.SetValue("ParamVenteAutoSelectImpression", true);
			StandardVentesNF525 vente = Vendre();
			Saisir(vente, "2600001");
			Regler(vente, "esp2", 40m);
			Terminer(vente);
			// The sale is written, then the receipt's delivery is asked: printed, at the customer's request
			GestionVente.AppelImpression choix = Caisse.Fenetre<GestionVente.AppelImpression>();
			// Nothing has been printed before the choice, which shows the ticket waits for the
			// delivery window.
			Assert.Equal("", _C.Recu("ParamsITicket"));
			Caisse.Champ<Button>(choix, "vImprimer").PerformClick();
			Caisse.Attendre(() => _C.Recu("ParamsITicket").Contains("TOTAL"), "le ticket");
			// string_agg joins the flag of every sale row, so the comparison with "true" holds
			// only if this class's sales have one row and it is flagged.
			Caisse.Attendre(() => _C.B.Sql("SELECT string_agg(tiketclient::text, ' ') FROM ligvte WHERE no_ligvte IN " + Ventes) as string == "true", "la demande du client");
			Assert.Contains("TOTAL          40.00", _C.Recu("ParamsITicket"));
		}

		[Fact]
		public void Avec_les_tickets_par_mail_la_reimpression_du_ticket_propose_l_envoi()
		{
			StandardVentesNF525 vente = VenteEnEspeces();
			// The mail option is switched on after the sale, so only the reprint from the
			// utilities is affected.
			Parametre.CurrentUser.Params.SetValue("OptionsTicketMailActif", true);
			GestionVente.UtilitaireCaisseNF525 utilitaires = Utilitaires(vente);
			Caisse.Attendre(() => utilitaires._MetierDebit != null, "le dernier ticket");
			Caisse.Champ<AvTextBox.AvListEnum>(utilitaires, "avAction").SelectedItem = GestionVente.ActionF8.Ticket;
			Caisse.Champ<Button>(utilitaires, "vOk").PerformClick();
			// The receipt's delivery is asked (e-mail or print) before the copy
			GestionVente.AppelImpression choix = Caisse.Fenetre<GestionVente.AppelImpression>();
			// The e-mail button is visible only with the mail option on; cancelling leaves no
			// ticket.
			Assert.True(Caisse.Champ<Button>(choix, "vPoste").Visible);
			Caisse.Champ<Button>(choix, "vAnnuler").PerformClick();
			utilitaires.Close();
		}

		[Fact]
		public void Un_retour_rembourse_par_deux_avoirs_s_ecrit_avec_ses_deux_bons()
		{
			Reglement(Base.No(88), "avo", "Avoir", DalvaFen.ComportementReglement.Avoir);
			StandardVentesNF525 vente = Vendre();
			Saisir(vente, "2600001");
			Saisir(vente, "2600002");
			// Both articles returned: each line's quantity set to -1
			BDetailVente lignes = vente.ListDetvte;
			// Each returned line is edited, committed through the non-public ValidetedEdit, and
			// allowed to settle before the next line is edited.
			for (int i = 0; i < 2; i++)
			{
				lignes.EditCase(i, lignes.Qte.PosIndex);
				((Listes.EditBoxSaisie)lignes.GetControlSaisie()).Edit.Text = "-1";
				object[] a = { Listes.EventArgsEdit.SensValidation.Suivant, lignes.ColSelect };
				typeof(Listes.BListView).GetMethod("ValidetedEdit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(lignes, a);
				Caisse.Calme();
			}
			// Worked total: -40 for 2600001 and -15 for 2600002 give -55. This is refunded as -30
			// and -25 by credit notes.
			Caisse.Attendre(() => Debit(vente).GetTotalDetail() == -55m, "le retour");
			Regler(vente, "avo", -30m);
			Regler(vente, "avo", -25m);
			Terminer(vente);
			Caisse.Attendre(() => _C.Recu("ParamsITicket").Contains("TOTAL"), "le ticket");

			// Each credit-note payment must have its own voucher, stored as a positive amount;
			// sorting by amount puts 25 before 30.
			Assert.Equal("25.00000 30.00000", _C.B.Sql("SELECT string_agg(b.montant::text, ' ' ORDER BY b.montant) FROM modreg AS m JOIN bon AS b USING (no_bon) WHERE m.no_ligvte IN " + Ventes));
			Assert.Empty(_C.Messages);
		}
	}
}
