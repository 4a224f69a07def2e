/*
 * Integration tests of norroZo business objects against the PostgreSQL base named by PGTEST_URL.
 * The constructor opens one connection and builds a ReplicationDaemon context on it. Each test
 * inserts rows through Sql, using numbers from Numero, and registers their deletion through Poser
 * or _Nettoyage. Dispose replays those deletions newest first, then closes the connection and
 * removes the temporary zone folder. The tests cover settings resolution, reference and rights
 * caches, server meta tags, country phone checks, id mappings and app access pairing.
 */
using System;
using System.Data.Common;
using System.Drawing;
using System.Text.RegularExpressions;
using DalvaFen;
using IOLicence;
using NetworkLayer.Utilitaires;
using norroZo;
using norroZo.Core;
using norroZo.Parametre;
using norroZo.Right;
using norroZo.Utilitaire;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using Xunit;

namespace norroZo.Tests
{
	/// <summary>
	/// Les services de norroZo sur la base de test (PGTEST_URL, sql/ chargé), derrière la licence :
	/// un contexte du service de réplication posé par le test (aucune licence n'est faite).
	/// </summary>
	public partial class norroZoTests : IDisposable
	{
		readonly DbConnection _Cnx;
		readonly ContexteReplicateur _Ctx;
		readonly ReplicationDaemon _Daemon;
		/// <summary>
		/// Shared by every test instance, so Numero takes a lock on it before drawing.
		/// </summary>
		static readonly Random _Hasard = new Random();

		public norroZoTests()
		{
			string url = Environment.GetEnvironmentVariable("PGTEST_URL");
			// Without the base URL no test of the class can run, so the constructor fails them all
			// at once.
			if (string.IsNullOrEmpty(url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			_Cnx = StringSQL.CreateConnection(VNWURL.FromString(url));
			_Cnx.Open();
			RepEnvironment env = new RepEnvironment { NUR = 5, NoMagasin = "1", Rights = new Rights(true), IsTLR = true };
			_Daemon = new ReplicationDaemon(null, env, new SqlConnectionsPool { DbURL = VNWURL.FromString(url) });
			// Each instance gets its own zone folder under the temp path, and Dispose deletes it
			// again.
			_Daemon.Config.ZonePath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "zone" + Numero());
			_Ctx = _Daemon.CreateContext(new ProgressTraitment(), _Cnx);
		}

		/// <summary>
		/// SQL statements that undo the test's inserts, kept in the order they were registered.
		/// </summary>
		readonly System.Collections.Generic.List<string> _Nettoyage = new System.Collections.Generic.List<string>();

		/// <summary>
		/// Les lignes posées par le test sont effacées à la fin (la base est partagée par les tests).
		/// </summary>
		public void Dispose()
		{
			_Ctx.Dispose();
			// Reversed so that rows pointing at earlier ones go first: a parametre row or mapping
			// item is removed before the store, profile or map it refers to.
			_Nettoyage.Reverse();
			foreach (string sql in _Nettoyage)
				Sql(sql);
			_Cnx.Dispose();
			if (System.IO.Directory.Exists(_Daemon.Config.ZonePath))
				System.IO.Directory.Delete(_Daemon.Config.ZonePath, true);
		}

		/// <summary>
		/// Registers the deletion through the no_&lt;table&gt; key column and hands the number
		/// back, so a caller can write Poser("pays", Numero()) inline.
		/// </summary>
		long Poser(string Table, long No)
		{
			_Nettoyage.Add(string.Format("DELETE FROM {0} WHERE no_{0} = {1}", Table, No));
			return No;
		}

		long Magasin(string Nom, long NoPays)
		{
			long no = Poser("magasin", Numero());
			// The store code is taken from the random part of the number: for 49153 (3 << 14 | 1),
			// no >> 14 is 3, giving code 3. The cache test looks the store up by the same formula.
			Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, no_pays, no_societe, no_monnaies, no_double_monnaie, code_depot) VALUES (@p0, @p1, @p2, @p3, 0, 0, 0, 0)", no, (int)(no >> 14) % 100000, Nom, NoPays);
			return no;
		}

		object Sql(string Sql, params object[] Args)
		{
			using (DbCommand cmd = _Cnx.CreateCommand())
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

		/// <summary>
		/// Numéro d'une ligne posée par le test (NUR 1, celui du test n'en génère pas de pareil).
		/// </summary>
		static long Numero()
		{
			// The low 14 bits always hold 1 and the random value sits above them: Next returning 3
			// yields 49153.
			lock (_Hasard)
				return ((long)_Hasard.Next(1, int.MaxValue) << 14) | 1;
		}

		[Fact]
		public void Settings_take_the_profiles_value_over_the_stores_else_the_declared_default()
		{
			ParamsSet set = new ParamsSet();
			new PluginParametrage().SetParamsList(set);
			// The store has no country (0). The parametre cleanup is registered after the store
			// and profile deletes, so it runs before them.
			long mag = Magasin("Magasin", 0), prof = Poser("profil", Numero());
			_Nettoyage.Add("DELETE FROM parametre WHERE no_magasin = " + mag + " OR no_profil = " + prof);
			Sql("INSERT INTO profil (no_profil, utilisateur, no_magasin, datafilters, type_prog) VALUES (@p0, @p1, @p2, '<filtres/>', 1)", prof, "marie" + prof, mag);
			// Names are stored lower-cased while the test reads them in mixed case. The store
			// level sets the colour to Red and the transparency to 35.
			Sql("INSERT INTO parametre (no_parametre, no_magasin, nom, valeur) VALUES (@p0, @p1, 'paramscouleurligne1', 'Red'), (@p2, @p1, 'paramsuseralerttransparency', '35')", Numero(), mag, Numero());
			Sql("INSERT INTO parametre (no_parametre, no_profil, nom, valeur) VALUES (@p0, @p1, 'paramscouleurligne1', 'Blue')", Numero(), prof);

			MetierParametre p = MetierParametre.LoadFromAllMagasinProfil(_Ctx, null, set, mag.ToString(), prof.ToString());
			// Blue wins because the profile row overrides the store's Red. The 35 comes from the
			// store because the profile has no such row. Crimson and true come from the
			// declarations PluginParametrage put in the set, since no row exists for them.
			Assert.Equal(Color.Blue.ToArgb(), p.GetColor("ParamsCouleurLigne1").ToArgb());
			Assert.Equal(35, p.GetInt32("ParamsUserAlertTransparency"));
			Assert.Equal(Color.Crimson.ToArgb(), p.GetColor("ParamsUserAlertBackColor").ToArgb());
			Assert.True(p.GetBool("ParamsUneligneSur2"));
			Assert.Equal("marie" + prof, p.Username);
			Assert.Equal("<filtres/>", p.XmlFilter);

			// A user's setting is kept at the profile's level and read back at the next login
			p.SetValue("ParamsUneligneSur2", false);
			p.Sauvegarde(_Ctx);
			// Saving writes the bool as the text False on the profile's row, and a fresh load sees
			// it.
			Assert.Equal("False", Sql("SELECT valeur FROM parametre WHERE no_profil = @p0 AND nom = 'paramsunelignesur2'", prof));
			Assert.False(MetierParametre.LoadFromAllMagasinProfil(_Ctx, null, set, mag.ToString(), prof.ToString()).GetBool("ParamsUneligneSur2"));
			// A name the ParamsSet does not declare is refused.
			Assert.Throws<ArgumentException>(() => p.SetValue("ParamsInconnu", 1));
		}

		[Fact]
		public void Reference_and_rights_caches_load_from_the_base()
		{
			ParamsSet set = new ParamsSet();
			// The caches are bound to set but only filled by InvalidateAll below, after the rows
			// exist.
			SystemCaches.InitSystemCache(_Ctx.CacheStore, set);
			long pays = Poser("pays", Numero()), prof = Poser("profil", Numero()), groupe = Poser("groupe_profils", Numero());
			Sql("INSERT INTO pays (no_pays, pays, phone_prefix) VALUES (@p0, 'Cacheland', '+99')", pays);
			long mag = Magasin("Magasin du cache", pays);
			_Nettoyage.Add("DELETE FROM groupe_profils_composition WHERE no_profil = " + prof);
			// Central profile (1): its master rights refuse only NeverAccess (2)
			Sql("INSERT INTO profil (no_profil, utilisateur, rights, type_prog) VALUES (@p0, @p1, 'NNYYN', 1)", prof, "droits" + prof);
			// The test expects rights 3 and 4 granted and NeverAccess refused for a profile that
			// carries both its own rights string and this group's.
			Sql("INSERT INTO groupe_profils (no_groupe_profils, groupname, rights) VALUES (@p0, 'caisse', 'NNNNY')", groupe);
			Sql("INSERT INTO groupe_profils_composition (no_groupe_profils, no_profil) VALUES (@p0, @p1)", groupe, prof);

			// After login the program hands the caches its context (ConnectionUtilisateur)
			_Ctx.CacheStore.InvalidateAll(_Ctx);
			Assert.Equal("Magasin du cache", set.SystemCache.Magasins.GetByNo(mag).Nom);
			// The code lookup repeats the formula Magasin used to derive the store's code from its
			// number.
			Assert.Equal(pays, set.SystemCache.Magasins.GetByCode((int)(mag >> 14) % 100000).NoPays);
			// The country name comes back lower-cased from the cache.
			Assert.Equal("cacheland", set.SystemCache.Pays.GetByNo(pays).Nom);
			Assert.NotNull(set.SystemCache.Profils.GetByNo(prof));

			Rights droits = MetierParametreRight.GetCacheRights(_Ctx, prof.ToString());
			Assert.True(droits[(CSTRights)3]);
			Assert.True(droits[(CSTRights)4]);
			Assert.False(droits[CSTRights.NeverAccess]);
			// A profile number given as text and a null profile are also accepted. The test
			// expects NeverAccess for 16384 and right 3 refused when there is no profile.
			Assert.True(MetierParametreRight.GetCacheRights(_Ctx, "16384")[CSTRights.NeverAccess]);
			Assert.False(MetierParametreRight.GetCacheRights(_Ctx, (long?)null)[(CSTRights)3]);
		}

		[Fact]
		public void The_server_state_gives_the_highest_meta_central_tags_of_the_calling_licence()
		{
			// ON CONFLICT keeps any existing IDMETA row, and the cleanup removes only the value
			// this test wrote.
			Sql("INSERT INTO internaldatas (data_name, data_value) VALUES ('IDMETA', 'serveur28') ON CONFLICT DO NOTHING");
			_Nettoyage.Add("DELETE FROM internaldatas WHERE data_name = 'IDMETA' AND data_value = 'serveur28'");
			// Four tags carry the lic28 prefix with different counters. One carries another prefix
			// with the highest counter, 99.
			foreach (var (table, tag) in new[] { ("entcde", "lic28+00000000005"), ("entmvt", "lic28+00000000007"), ("mvtmagasin", "lic28+00000000003"), ("ligvte", "lic28+00000000009"), ("entmvt", "autre+00000000099") })
				Sql(string.Format("INSERT INTO {0} (no_{0}, tagmeta) VALUES (@p0, @p1)", table), Poser(table, Numero()), tag);

			// The licence is passed upper-case while the tags are lower-case. The expected
			// movement tag is the 7, not the 99 of the other prefix, and the sale tag is the 9.
			MetaCentral.EtatServeur etat = MetaCentral.RechercheEtatServeur(_Ctx, new MetaCentral.MetaComportement(), "LIC28");
			Assert.Equal("lic28+00000000007", etat.TagMouvement);
			Assert.Equal("lic28+00000000009", etat.TagVente);
		}

		[Fact]
		public void A_countrys_save_recomputes_its_phone_checks_and_renaming_it_revises_its_stores()
		{
			MetierPays pays = new MetierPays();
			pays.SetPaysPays("Testland");
			pays.SetPaysNomTaxe1("TVA");
			pays.SetPaysPrefixTelephoneInternational("+33");
			pays.SetPaysFormatRel("+33 0 00 00 00 00");
			pays.SetPaysFormatTelMobile("+33 6 00 00 00 00");
			pays.Sauvegarde(_Ctx);
			// The number exists only after the save, so its deletion is registered here.
			long no = Poser("pays", pays.GetNoPays());
			// The +33 prefix of the number leads back to a country with that prefix.
			Assert.Equal("+33", MetierPays.ObtenirPaysCorrespondantAuNumeroTelephone(_Ctx, "+33612345678").GetPaysPrefixTelephoneInternational());
			// regextel1 holds the mobile pattern and regextel2 the landline one, both computed at
			// save from the formats. National and international forms both match, dots are
			// accepted as separators, and a shorter number fails.
			string mobile = (string)Sql("SELECT regextel1 FROM pays WHERE no_pays = @p0", no);
			string fixe = (string)Sql("SELECT regextel2 FROM pays WHERE no_pays = @p0", no);
			Assert.Matches(mobile, "06 12 34 56 78");
			Assert.Matches(mobile, "+33 6 12 34 56 78");
			Assert.DoesNotMatch(mobile, "01 23 45 67 89");
			Assert.Matches(fixe, "01.23.45.67.89");
			Assert.DoesNotMatch(fixe, "01 23 45");

			MetierPays erreur = new MetierPays();
			erreur.SetPaysPays("Sans taxe");
			erreur.SetPaysFormatRel("01 23");
			// A country with only a name and a two-group landline format fails two checks,
			// returned as 2 and 3.
			Assert.Equal(new[] { 2, 3 }, erreur.ListCheckData(_Ctx));

			// Renaming the country gives its stores a new fiscal identity revision
			long mag = Magasin("Magasin", no);
			// Renaming writes a revision row for each store of the country, so its deletion is
			// registered before the rename.
			_Nettoyage.Add("DELETE FROM rev_entite WHERE no_magasin = " + mag);
			MetierPays lu = MetierPays.LoadFromPays(_Ctx, no);
			lu.SetPaysPays("Testland Nord");
			lu.Sauvegarde(_Ctx);
			// The store's no_rev_entite points at the revision that holds the new name,
			// lower-cased.
			Assert.Equal("testland nord", Sql("SELECT r.pays FROM rev_entite AS r JOIN magasin AS m USING (no_rev_entite) WHERE m.no_magasin = @p0", mag));
		}

		/// <summary>
		/// Among a landline and a mobile, the country's preferred mobile is the one its mobile format takes.
		/// </summary>
		[Fact]
		public void The_preferred_mobile_among_a_landline_and_a_mobile_is_the_mobile()
		{
			MetierPays pays = new MetierPays();
			pays.SetPaysPays("Mobiland");
			pays.SetPaysNomTaxe1("TVA");
			pays.SetPaysPrefixTelephoneInternational("+33");
			pays.SetPaysFormatRel("+33 0 00 00 00 00");
			pays.SetPaysFormatTelMobile("+33 6 00 00 00 00");
			pays.Sauvegarde(_Ctx);
			long no = Poser("pays", pays.GetNoPays());
			// A context of the service with its caches and a store's settings (CronHost.LoadParams)
			ParamsSet set = new ParamsSet();
			SystemCaches.InitSystemCache(_Ctx.CacheStore, set);
			_Ctx.CacheStore.InvalidateAll(_Ctx);
			// The store settings load with an empty profile number and go into the daemon's
			// environment before the second context is created.
			_Daemon.Environment.UserParams = MetierParametre.LoadFromAllMagasinProfil(_Ctx, null, set, Magasin("Magasin", no).ToString(), "");
			using (ContexteReplicateur ctx = _Daemon.CreateContext(new ProgressTraitment(), _Cnx))
				Assert.Equal("06 12 34 56 78", MetierPays.LoadFromPays(ctx, no.ToString()).ObtenirNumeroPortableDePreferenceParmi(ctx, "01 23 45 67 89", "06 12 34 56 78"));
		}

		[Fact]
		public void Ids_are_mapped_both_ways_and_kept_in_the_base()
		{
			string nom = "map" + Numero();
			// Registered as map, category, item, so the reversed cleanup removes items first and
			// the map last.
			_Nettoyage.Add("DELETE FROM mega_mappage_map WHERE nom = '" + nom + "'");
			_Nettoyage.Add("DELETE FROM mega_mappage_category WHERE no_mega_mappage_map IN (SELECT no_mega_mappage_map FROM mega_mappage_map WHERE nom = '" + nom + "')");
			_Nettoyage.Add("DELETE FROM mega_mappage_item WHERE no_mega_mappage_category IN (SELECT no_mega_mappage_category FROM mega_mappage_category JOIN mega_mappage_map USING (no_mega_mappage_map) WHERE mega_mappage_map.nom = '" + nom + "')");
			using (MegaMappage map = new MegaMappage(_Ctx, nom))
			{
				MegaMappageCategory articles = map.GetCategory(_Ctx, "articles");
				articles.Set(_Ctx, 42, "EXT-42");
				articles.Set(_Ctx, 43, "EXT-43");
				Assert.Equal("EXT-42", articles.Interne2Externe(_Ctx, 42));
				Assert.Equal(43, articles.Externe2Interne(_Ctx, "EXT-43"));
				// Setting 42 again replaces its mapping, so EXT-42 no longer resolves and 0 stands
				// for unknown. The base still holds two rows, one for each internal id.
				articles.Set(_Ctx, 42, "EXT-42B");
				Assert.Equal(0, articles.Externe2Interne(_Ctx, "EXT-42"));
				Assert.Equal(2L, Sql("SELECT count(*) FROM mega_mappage_item i JOIN mega_mappage_category c USING (no_mega_mappage_category) JOIN mega_mappage_map m USING (no_mega_mappage_map) WHERE m.nom = @p0", nom));
			}
			// Another reader of the same map finds the mappings in the base
			using (MegaMappage map = new MegaMappage(_Ctx, nom))
			{
				// Direct mode reads the mappings the first reader stored. After Delete, 43 maps to
				// null.
				MegaMappageCategory articles = map.GetCategory(_Ctx, "articles", MegaMappageMode.Direct);
				Assert.Equal("EXT-42B", articles.Interne2Externe(_Ctx, 42));
				Assert.Equal(0, articles.Externe2Interne(_Ctx, "EXT-42"));
				articles.Delete(_Ctx, 43);
				Assert.Null(articles.Interne2Externe(_Ctx, 43));
			}
		}

		[Fact]
		public void An_app_access_is_paired_by_its_pin_then_opened_by_its_secret()
		{
			long prof = Poser("profil", Numero());
			Sql("INSERT INTO profil (no_profil, utilisateur) VALUES (@p0, @p1)", prof, "app" + prof);
			_Nettoyage.Add("DELETE FROM app_access WHERE no_profil = " + prof);
			MetierAppAccess acces = new MetierAppAccess();
			acces.SetAppAccessTitle("Tablette");
			acces.SetAppAccessNoProfil(prof);
			// The pin is returned as six digits and then finds the access in the base.
			string pin = acces.NewAssociation(_Ctx);
			Assert.Matches("^[0-9]{6}$", pin);

			MetierAppAccess parPin = MetierAppAccess.LoadFromPinCode(_Ctx, int.Parse(pin));
			Assert.Equal(MetierAppStatus.EnCoursAssociation, parPin.GetAppAccessStatus());
			// Validation returns the access guid, a 32-byte shared key in Base64 and a secret.
			var (guid, cle, secret) = parPin.ValidateAssociation(_Ctx);
			Assert.Equal(32, Convert.FromBase64String(cle).Length);

			// Once validated, the pin no longer loads anything, and only the exact secret opens
			// the access. It is then Active, with the same key and the Core API.
			Assert.Null(MetierAppAccess.LoadFromPinCode(_Ctx, int.Parse(pin)));
			Assert.Null(MetierAppAccess.LoadFromGuidAndSecret(_Ctx, guid, secret + "x"));
			MetierAppAccess ouvert = MetierAppAccess.LoadFromGuidAndSecret(_Ctx, guid, secret);
			Assert.Equal(MetierAppStatus.Active, ouvert.GetAppAccessStatus());
			Assert.Equal(cle, Convert.ToBase64String(ouvert.GetAppAccessSharedKey()));
			Assert.Equal(new[] { "Core" }, ouvert.GrantedApi);

			// A suspended access is refused a new pin pairing status
			ouvert.SetAppAccessSuspended(true);
			ouvert.Sauvegarde(_Ctx);
			// The saved suspension is read back from the base as Suspendue.
			Assert.Equal(MetierAppStatus.Suspendue, MetierAppAccess.LoadFromNo(_Ctx, ouvert.GetAppAccessNo()).GetAppAccessStatus());
		}
	}
}
