using System;
using System.Collections.Generic;
using System.Data.Common;
using DalvaFen;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using TemplateRecord.Tests;
using Xunit;

namespace torbeZo.Tests
{
	/// <summary>
	/// Les clients, cartes et bons automatiques de torbeZo sur la base de test (PGTEST_URL, sql/ chargé),
	/// derrière la licence : le lien du programme est posé par le test (ServiceTest), les écritures
	/// passent par ContexteFrontEnd et le remplaçant du service.
	/// </summary>
	public class ClientsTests : IDisposable
	{
		static readonly string Url = Environment.GetEnvironmentVariable("PGTEST_URL");
		static readonly Random _Hasard = new Random();
		readonly ServiceTest _Service;
		readonly ContexteFrontEnd _Ctx;
		readonly long _Pays, _Magasin;

		public ClientsTests()
		{
			if (string.IsNullOrEmpty(Url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			_Service = new ServiceTest(Url);
			// Les réglages de l'utilisateur : ceux que déclare le plug-in, à leur valeur par défaut
			ParamsSet set = new ParamsSet();
			new PlugInfos().SetParamsList(set);
			Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), "1", "1");
			_Pays = Numero();
			// A store number as the service gives one: its table's counter stays small (Web Connect reads it as an int)
			_Magasin = ((Numero() >> 14) % 99999 + 1) << 14 | 1;
			Sql("INSERT INTO pays (no_pays, pays) VALUES (@p0, 'Testland')", _Pays);
			Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, no_pays, no_monnaies) VALUES (@p0, @p1, 'Magasin client', @p2, 1)", _Magasin, (int)(_Magasin >> 14) % 100000, _Pays);
			Sql("INSERT INTO rev_user (no_rev_user, no_profil) SELECT @p0, 1 WHERE NOT EXISTS (SELECT 1 FROM rev_user WHERE no_profil = 1)", Numero());
			_Ctx = new ContexteFrontEnd(new ProgressTraitment());
		}

		public void Dispose()
		{
			string familles = "(SELECT no_familleclient FROM familleclient WHERE no_magasin = " + _Magasin + ")";
			string membres = "(SELECT no_membre FROM membre WHERE no_familleclient IN " + familles + ")";
			string cartes = "(SELECT no_carte FROM carte WHERE no_membre IN " + membres + ")";
			Sql("DELETE FROM mappage WHERE rno_interne IN " + membres + " OR rno_interne IN " + familles + " OR rno_interne IN " + cartes + " OR rno_interne IN (SELECT no_adresses FROM familleclient WHERE no_familleclient IN " + familles + ")");
			Sql("DELETE FROM code WHERE no_code IN (SELECT no_code FROM codecarte WHERE no_carte IN " + cartes + ")");
			Sql("DELETE FROM codecarte WHERE no_carte IN " + cartes);
			Sql("DELETE FROM his_carte WHERE no_carte IN " + cartes);
			Sql("DELETE FROM carte WHERE no_carte IN " + cartes);
			Sql("DELETE FROM adresses WHERE no_adresses IN (SELECT no_adresses FROM familleclient WHERE no_familleclient IN " + familles + ")");
			Sql("DELETE FROM membre WHERE no_membre IN " + membres);
			Sql("DELETE FROM familleclient WHERE no_familleclient IN " + familles);
			Sql("DELETE FROM typecarte WHERE no_typecarte IN (SELECT no_typecarte FROM cartemagasin WHERE no_magasin = @p0)", _Magasin);
			Sql("DELETE FROM paramchauto WHERE no_paramchauto IN (SELECT no_paramchauto FROM paramchautomagasin WHERE no_magasin = @p0)", _Magasin);
			Sql("DELETE FROM cartemagasin WHERE no_magasin = @p0", _Magasin);
			Sql("DELETE FROM paramchautomagasin WHERE no_magasin = @p0", _Magasin);
			Sql("DELETE FROM magasin WHERE no_magasin = @p0", _Magasin);
			Sql("DELETE FROM pays WHERE no_pays = @p0", _Pays);
			Parametre.CurrentUser.Params = null;
			SGBDM.ListeConnexions.CloseConnections(new ProgressTraitment());
			_Service.Dispose();
		}

		static object Sql(string Sql, params object[] Args)
		{
			using (DbConnection cnx = StringSQL.CreateConnection(VNWURL.FromString(Url)))
			{
				cnx.Open();
				using (DbCommand cmd = cnx.CreateCommand())
				{
					cmd.CommandText = Sql;
					for (int i = 0; i < Args.Length; i++)
					{
						DbParameter p = cmd.CreateParameter();
						p.ParameterName = "p" + i;
						p.Value = Args[i];
						cmd.Parameters.Add(p);
					}
					object o = cmd.ExecuteScalar();
					return o is DBNull ? null : o;
				}
			}
		}

		/// <summary>
		/// Numéro d'une ligne posée par le test (NUR 1, le service du test écrit avec le NUR 5).
		/// </summary>
		static long Numero()
		{
			lock (_Hasard)
				return ((long)_Hasard.Next(1, int.MaxValue) << 14) | 1;
		}

		/// <summary>
		/// Un type de carte à remise du magasin du test, valable un an après sa création.
		/// </summary>
		long TypeCarte(decimal Remise)
		{
			MetierTypeCarteClient t = new MetierTypeCarteClient();
			t.SetTypeCarteLibelle("Remise " + Remise);
			t.SetTypeCarte(torbeZo.TypeCarte.CarteRemise);
			t.GetOptionRemise().PourcentageDefaut = Remise;
			t.GetOptionCarte().Validite = Validite.RelativeCreation;
			t.GetOptionCarte().NbJour = 365;
			t.SetMagasin(new List<long> { _Magasin });
			t.Sauvegarde(_Ctx);
			return t.GetTypeCarteNoTypeCarte();
		}

		MetierClient Client(string Nom, long TypeCarte)
		{
			MetierClient c = MetierClient.CreateClient(_Ctx);
			c.SetMembreNom(Nom);
			c.SetMembrePrenom("Anne");
			c.SetAdressesAdresse1("3 rue Haute");
			c.SetAdressesVille("Lyon");
			c.SetAdressesNoPays(_Pays);
			c.SetFamilleClientNoMagasin(_Magasin);
			c.SetNoTypeCarte(TypeCarte);
			c.Sauvegarde(_Ctx);
			return c;
		}

		MetierMembre Membre(long Famille, string Nom, long TypeCarte)
		{
			MetierMembre m = MetierMembre.CreateClient(_Ctx);
			m.SetMembreNoFamilleClient(Famille);
			m.SetMembreNom(Nom);
			m.SetMembrePrenom("Paul");
			m.SetNoTypeCarte(TypeCarte);
			m.Sauvegarde(_Ctx);
			return m;
		}

		[Fact]
		public void A_customer_is_created_with_address_card_and_family_then_modified()
		{
			long type = TypeCarte(12);
			MetierClient c = Client("Durand", type);
			long no = c.GetMembreNoMembre().Value;

			// The default title of the customer-file settings, the household, its address, its store
			Assert.Equal("m.|durand|true|3 rue Haute|lyon|" + _Magasin, Sql("SELECT m.ident || '|' || m.nom || '|' || m.chef || '|' || a.adresse1 || '|' || a.ville || '|' || f.no_magasin FROM membre m JOIN familleclient f USING(no_familleclient) JOIN adresses a ON a.no_adresses = f.no_adresses WHERE m.no_membre = @p0", no));
			// One card of the member's type: 12 % discount, valid a year, a generated EAN-13 code
			MetierCarteClient carte = MetierCarteClient.LoadFromCarteClient(_Ctx, null, No_Membre: no)[0];
			Assert.Equal(type, carte.GetCarteClientNoTypeCarte());
			Assert.Equal(12m, carte.GetCarteClientPRemise());
			Assert.Equal(DateTime.Now.AddDays(365).Date, carte.GetCarteClientDateValidite().Value.Date);
			string code = (string)Sql("SELECT code FROM code JOIN codecarte USING(no_code) WHERE no_carte = @p0", carte.GetCarteNoCarte());
			Assert.StartsWith("29", code);
			Assert.True(code.Length == 13 && Ean13.VerificationKey(code), code);
			Assert.Equal(1L, Convert.ToInt64(Sql("SELECT count(*) FROM his_carte WHERE no_carte = @p0", carte.GetCarteNoCarte())));

			// Modified: the member through the customer, the address through its own record
			MetierClient lu = MetierClient.LoadFromClient(_Ctx, no);
			Assert.Equal("anne", lu.GetMembrePrenom());
			lu.SetMembrePrenom("Annie");
			lu.Sauvegarde(_Ctx);
			MetierAdresses adresse = MetierAdresses.LoadFromAdresses(_Ctx, lu.GetAdressesNoAdresses());
			adresse.SetAdressesAdresse2("Bâtiment B");
			adresse.Sauvegarde(_Ctx);
			Assert.Equal("annie|Bâtiment B", Sql("SELECT m.prenom || '|' || a.adresse2 FROM membre m JOIN familleclient f USING(no_familleclient) JOIN adresses a ON a.no_adresses = f.no_adresses WHERE m.no_membre = @p0", no));
		}

		/// <summary>
		/// The customers as the meta-central export takes them (MetierClient.Client.GetClient): the
		/// household with its address, dated by its last change, with its members and their mailing lists.
		/// </summary>
		[Fact]
		public void The_meta_central_export_gives_a_customer_with_its_address_and_mailing_lists()
		{
			MetierClient c = Client("Martin", TypeCarte(3));
			long no = c.GetMembreNoMembre().Value;
			long liste = Numero() & ~16383L;
			// The installation's meta-central id, that the export names the member's keys after
			Sql("INSERT INTO internaldatas (data_name, data_value) VALUES ('IDMETA', 'polaris23') ON CONFLICT DO NOTHING");
			Sql("INSERT INTO clidiffusion (no_clidiffusion, libelle) VALUES (@p0, 'Lettre')", liste);
			Sql("INSERT INTO clidiffusionlien (no_clidiffusion, no_membre) VALUES (@p0, @p1)", liste, no);
			try
			{
				MetierClient.Client exporte = MetierClient.Client.GetClient(_Ctx, new norroZo.MetaCentral.MetaComportement { PrefixClient = "T" }, null, no);
				Assert.Equal("3 rue Haute", exporte.Adresse1);
				Assert.NotNull(exporte.DateModif);
				MetierClient.Client.Membre membre = Assert.Single(exporte.Membres);
				Assert.Equal("martin", membre.Nom);
				Assert.Equal(new[] { liste }, membre.LDDefaut);
				Assert.Single(membre.Cles);
			}
			finally
			{
				Sql("DELETE FROM cachemembre WHERE no_membre = @p0", no);
				Sql("DELETE FROM clidiffusionlien WHERE no_clidiffusion = @p0", liste);
				Sql("DELETE FROM clidiffusion WHERE no_clidiffusion = @p0", liste);
			}
		}

		/// <summary>
		/// The client prefix of the meta-central settings is written as configured (upper case here):
		/// a second export finds the key that the first one stored, and stores none again.
		/// </summary>
		[Fact]
		public void A_second_meta_central_export_finds_the_key_stored_under_an_upper_case_prefix()
		{
			long no = Client("Moreau", TypeCarte(3)).GetMembreNoMembre().Value;
			Sql("INSERT INTO internaldatas (data_name, data_value) VALUES ('IDMETA', 'polaris23') ON CONFLICT DO NOTHING");
			norroZo.MetaCentral.MetaComportement comportement = new norroZo.MetaCentral.MetaComportement { PrefixClient = "T" };
			try
			{
				string cle = Assert.Single(Assert.Single(MetierClient.Client.GetClient(_Ctx, comportement, null, no).Membres).Cles);
				Assert.Equal(cle, Assert.Single(Assert.Single(MetierClient.Client.GetClient(_Ctx, comportement, null, no).Membres).Cles));
				Assert.Equal(1L, Convert.ToInt64(Sql("SELECT count(*) FROM cachemembre WHERE no_membre = @p0", no)));
			}
			finally
			{
				Sql("DELETE FROM cachemembre WHERE no_membre = @p0", no);
			}
		}

		[Fact]
		public void A_member_without_a_name_is_refused_then_joins_the_household_with_a_card()
		{
			long type = TypeCarte(5);
			MetierClient c = Client("Martin", type);
			MetierMembre m = MetierMembre.CreateClient(_Ctx);
			m.SetMembreNoFamilleClient(c.GetFamilleClientNoFamilleClient().Value);
			m.SetNoTypeCarte(type);
			List<int> erreurs = null;
			Assert.False(m.CheckData(_Ctx, ref erreurs));
			Assert.Equal(new[] { MetierMembre.check.noms_obligatoires }, erreurs);
			Assert.Throws<LException>(() => m.Sauvegarde(_Ctx));

			m.SetMembreNom("Martin");
			m.Sauvegarde(_Ctx);
			long no = m.GetMembreNoMembre().Value;
			Assert.Equal(c.GetFamilleClientNoFamilleClient().Value, Convert.ToInt64(Sql("SELECT no_familleclient FROM membre WHERE no_membre = @p0 AND NOT chef", no)));
			Assert.Equal(type, Convert.ToInt64(Sql("SELECT no_typecarte FROM carte WHERE no_membre = @p0", no)));

			// The customer record checks the name too once out of import mode
			MetierClient sansNom = MetierClient.CreateClient(_Ctx);
			sansNom.ForceInsertionImport = false;
			Assert.Contains((int)ErrorChecList.Name, sansNom.ListCheckData(_Ctx));
		}

		[Fact]
		public void A_member_is_split_off_into_its_own_customer_then_merged_back_and_deleted()
		{
			long type = TypeCarte(5);
			MetierClient c = Client("Petit", type);
			long anne = c.GetMembreNoMembre().Value, famille = c.GetFamilleClientNoFamilleClient().Value;
			long paul = Membre(famille, "Petit", type).GetMembreNoMembre().Value;

			// Split off: Paul heads a new household with a copy of the address
			MetierClient.ToClient(_Ctx, paul);
			long famillePaul = Convert.ToInt64(Sql("SELECT no_familleclient FROM membre WHERE no_membre = @p0 AND chef", paul));
			Assert.NotEqual(famille, famillePaul);
			Assert.Equal("3 rue Haute", Sql("SELECT a.adresse1 FROM familleclient f JOIN adresses a USING(no_adresses) WHERE f.no_familleclient = @p0 AND f.no_adresses <> (SELECT no_adresses FROM familleclient WHERE no_familleclient = @p1)", famillePaul, famille));

			// Merged back: one card per type, Paul's card absorbed into Anne's, the old numbers mapped
			MetierCarteClient carteAnne = MetierCarteClient.LoadFromCarteClient(_Ctx, null, No_Membre: anne)[0];
			carteAnne.SetCarteClientDatePassage(DateTime.Today);
			carteAnne.Sauvegarde(_Ctx);
			MetierClient.FusionUnClient(_Ctx, anne, paul);
			Assert.Null(Sql("SELECT no_membre FROM membre WHERE no_membre = @p0", paul));
			Assert.Equal(1L, Convert.ToInt64(Sql("SELECT count(*) FROM carte WHERE no_membre IN (@p0, @p1)", anne, paul)));
			Assert.Equal(2L, Convert.ToInt64(Sql("SELECT count(*) FROM codecarte WHERE no_carte = @p0", carteAnne.GetCarteNoCarte())));
			Assert.Equal(anne, Convert.ToInt64(Sql("SELECT rno_interne FROM mappage WHERE nomtable = 'membre' AND vno_interne = @p0", paul)));
			Assert.Null(Sql("SELECT no_familleclient FROM familleclient WHERE no_familleclient = @p0", famillePaul));

			// Deleted as the customer list does it: the member goes into quarantine, the row stays
			MetierClient supprime = MetierClient.LoadFromClient(_Ctx, anne);
			supprime.ClassTables[0].Delete();
			supprime.Sauvegarde(_Ctx);
			Assert.Equal(1, Convert.ToInt32(Sql("SELECT quarantaine FROM membre WHERE no_membre = @p0", anne)));
			Assert.NotNull(Sql("SELECT no_familleclient FROM familleclient WHERE no_familleclient = @p0", famille));
		}


		[Fact]
		public void Merging_two_members_of_one_household_keeps_the_households_totals()
		{
			long type = TypeCarte(5);
			MetierClient c = Client("Roux", type);
			long anne = c.GetMembreNoMembre().Value, famille = c.GetFamilleClientNoFamilleClient().Value;
			long paul = Membre(famille, "Roux", type).GetMembreNoMembre().Value;
			Sql("UPDATE familleclient SET t_totalavoir = 15 WHERE no_familleclient = @p0", famille);

			MetierClient.FusionUnClient(_Ctx, anne, paul);
			Assert.Null(Sql("SELECT no_membre FROM membre WHERE no_membre = @p0", paul));
			Assert.Equal(15m, Convert.ToDecimal(Sql("SELECT t_totalavoir FROM familleclient WHERE no_familleclient = @p0", famille)));
		}

		[Fact]
		public void A_card_merge_that_cannot_save_a_members_card_fails_for_its_caller_and_moves_no_points()
		{
			long type = TypeCarte(5);
			MetierClient c = Client("Blanc", type);
			long anne = c.GetMembreNoMembre().Value;
			long paul = Membre(c.GetFamilleClientNoFamilleClient().Value, "Blanc", type).GetMembreNoMembre().Value;
			// Paul's card holds 40 points and its barcode was emptied: it cannot be saved (error 2)
			Sql("UPDATE carte SET n_point = 40 WHERE no_membre = @p0", paul);
			Sql("UPDATE code SET code = '' WHERE no_code IN (SELECT no_code FROM codecarte JOIN carte USING(no_carte) WHERE no_membre = @p0)", paul);

			MetierCarteClient carteAnne = MetierCarteClient.LoadFromCarteClient(_Ctx, null, No_Membre: anne)[0];
			Assert.ThrowsAny<Exception>(() => carteAnne.AlignementCarte(_Ctx));
			Assert.Equal(40, Convert.ToInt32(Sql("SELECT n_point FROM carte WHERE no_membre = @p0", paul)));
			Assert.Equal(0, Convert.ToInt32(Sql("SELECT n_point FROM carte WHERE no_membre = @p0", anne)));
		}

		/// <summary>
		/// The customer as Web Connect reads it (MetierClient.WebConnectClient.Load) carries the loyalty card of its member,
		/// here the second member of a household, whose number is not the household's.
		/// </summary>
		[Fact]
		public void The_web_connect_customer_carries_its_members_loyalty_card()
		{
			long type = TypeCarte(7);
			MetierClient c = Client("Garnier", type);
			long no = Membre(c.GetFamilleClientNoFamilleClient().Value, "Garnier", type).GetMembreNoMembre().Value;
			MetierClient.WebConnectClient lu = MetierClient.WebConnectClient.Load(_Ctx, new WebConnectConfig(), no);
			Assert.Equal(Sql("SELECT code FROM code JOIN codecarte USING(no_code) JOIN carte USING(no_carte) WHERE no_membre = @p0", no), Assert.Single(lu.Cartes).CodeCarte);
		}

		[Fact]
		public void A_card_type_is_checked_saved_and_gives_its_rules_to_new_cards()
		{
			MetierTypeCarteClient t = new MetierTypeCarteClient();
			t.SetTypeCarte(torbeZo.TypeCarte.CartePoint);
			t.GetOptionPoint().PointDefaut = 10;
			t.GetOptionCarte().Validite = Validite.RelativeCreation;
			t.GetOptionCarte().NbJour = 30;
			// No label, no store: refused
			Assert.Equal(new List<int> { 2, 3 }, t.ListCheckData(_Ctx));
			t.SetTypeCarteLibelle("Points");
			t.SetMagasin(new List<long> { _Magasin });
			t.Sauvegarde(_Ctx);

			MetierTypeCarteClient lu = MetierTypeCarteClient.LoadFromTypeCarteClient(_Ctx, t.GetTypeCarteNoTypeCarte());
			Assert.Equal("points", lu.GetTypeCarteLibelle());
			Assert.Equal(new List<long> { _Magasin }, lu.GetMagasins());
			Assert.Equal(10, lu.GetOptionPoint().PointDefaut);

			// A new card of this type starts with its points and validity
			MetierCarteClient carte = new MetierCarteClient();
			carte.SetCarteClientNoTypeCarte(_Ctx, lu.GetTypeCarteNoTypeCarte());
			Assert.Equal(DateTime.Now.AddDays(30).Date, carte.GetCarteClientDateValidite().Value.Date);
			Assert.Equal(10, carte.GetCarteClientNPoint());
		}

		[Fact]
		public void An_automatic_voucher_rule_is_checked_saved_and_found_for_a_sale_of_its_store()
		{
			MetierParamCHAuto p = new MetierParamCHAuto();
			p.SetParamCHAutoLibelle("Bon fidélité");
			p.OptionChAuto.TypeChAuto = TypeChAuto.Montant;
			p.OptionChAuto.Paliers.Add(new TOptionChAuto.TPaliers(100, 0));
			// A tier without discount is refused
			Assert.Equal(new List<int> { 3 }, p.ListCheckData(_Ctx));
			p.OptionChAuto.Paliers[0].Remise = 10;
			p.SetDateDebut(DateTime.Today.AddDays(-1));
			p.SetDateFin(DateTime.Today.AddDays(10));
			p.SetMagasin(new List<long> { _Magasin });
			p.Sauvegarde(_Ctx);

			MetierParamCHAuto regle = MetierParamCHAuto.LoadFromParamCHAuto(_Ctx, _Magasin, DateTime.Today);
			Assert.Equal(p.GetParamCHAutoNoParamCHAuto(), regle.GetParamCHAutoNoParamCHAuto());
			Assert.Equal(TypeChAuto.Montant, regle.OptionChAuto.TypeChAuto);
			Assert.Equal(10m, regle.OptionChAuto.Paliers[0].Remise);
			Assert.Null(MetierParamCHAuto.LoadFromParamCHAuto(_Ctx, _Magasin, DateTime.Today.AddDays(11)));
		}

		[Fact]
		public void A_new_automatic_voucher_rule_whose_options_were_never_read_is_checked()
		{
			MetierParamCHAuto p = new MetierParamCHAuto();
			Assert.Contains(1, p.ListCheckData(_Ctx));
		}

		/// <summary>
		/// The duplicate-customer search (ListeDesClientAFusionner) on names: two customers whose names differ by a
		/// letter are given as a pair, a third customer is not.
		/// </summary>
		[Fact]
		public void The_duplicate_search_pairs_two_customers_whose_names_differ_by_a_letter()
		{
			long type = TypeCarte(5);
			long a = Client("Lemarchand", type).GetMembreNoMembre().Value, b = Client("Lemarchant", type).GetMembreNoMembre().Value;
			long autre = Client("Rousseau", type).GetMembreNoMembre().Value;
			List<MetierClient.ClientDouble> doublons = MetierClient.RetourClientEnDoublon(_Ctx, MetierClient.RechercheCorrespondance.NomPrenom);

			MetierClient.ClientDouble paire = doublons.Find(d => d.No_Membre == a || d.No_Membre == b);
			Assert.NotNull(paire);
			Assert.Equal(a + b - paire.No_Membre, paire.MembreFusion.Find(m => m.No_Membre == a || m.No_Membre == b).No_Membre);
			Assert.DoesNotContain(doublons, d => d.No_Membre == autre || d.MembreFusion.Exists(m => m.No_Membre == autre));
		}
	}
}
