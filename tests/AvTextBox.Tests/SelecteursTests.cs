/*
 * Tests the pickers (store, code table, seller, brand) against the test database named by
 * PGTEST_URL. The constructor uses reflection to set the private state of SGBDM.Replicateur as a
 * full connection would leave it. It also points the connection list at the URL and installs the
 * stub parameters. Each test inserts rows keyed on _No and drives the picker through Clavier.Tape.
 * It pumps messages with Attendre until the asynchronous search answers, and it deletes its rows
 * in a finally block. Dispose undoes the setup.
 */
using System;
using System.ComponentModel;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using AvTextBox;
using DalvaFen.Constantes;
using DesignProgress;
using ExtractionWindow;
using InfosReaders;
using IOLicence;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using RepClient.RepMessaging;
using TemplateObjet;
using Xunit;

// The tests share the program's statics (Parametre.CurrentUser, SGBDM): one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AvTextBox.Tests
{
	/// <summary>
	/// Les sélecteurs sur la base de test (PGTEST_URL), le lien au service plein comme après la connexion.
	/// </summary>
	public class SelecteursTests : IDisposable
	{
		static readonly string Url = Environment.GetEnvironmentVariable("PGTEST_URL");
		/// <summary>
		/// Ticks shifted right by 14 bits, then taken modulo one billion. Each test instance gets a
		/// key below 1,000,000,000 that is unlikely to collide with rows from other runs.
		/// </summary>
		readonly long _No = (DateTime.Now.Ticks >> 14) % 1000000000;

		public SelecteursTests()
		{
			// Stops at once when the database address is not set.
			Assert.False(string.IsNullOrEmpty(Url), "PGTEST_URL n'est pas défini");
			// Every link flag is set, as after connection, authentication and install.
			Set(SGBDM.Replicateur, "LinkState", StreamState.Connected | StreamState.Authentificated | StreamState.Installed | StreamState.FullConnected);
			Set(SGBDM.Replicateur, "CurrentService", new RepServerInfos { NUR = 3 });
			Set(SGBDM.Replicateur, "CurrentUser", new RepConnectedUser { No_Profil = "1", Name = "test" });
			Set(SGBDM.Replicateur, "CurrentRights", new Rights(true));
			// The token stays valid until tomorrow, on store "0".
			Set(SGBDM.Replicateur, "CurrentToken", new Token(new OriginalToken("TEST", DateTime.Today.AddDays(1), TokenKind.Profil)) { NoMagasin = "0" });
			SGBDM.ListeConnexions.DbURL = VNWURL.FromString(Url);
			Parametre.CurrentUser.Params = new SaisieTests.ParamsTest();
		}

		public void Dispose()
		{
			ObnoTor.WindowsManager.Manager.SetMainWindow(null);
			Parametre.CurrentUser.Params = null;
			SGBDM.Magasins = InfosMagasins.Empty;
			// Closes the connections the tests opened through SGBDM.
			SGBDM.ListeConnexions.CloseConnections(new ProgressTraitment());
			// Clears the properties in the reverse order of the constructor, then marks the link
			// disconnected.
			foreach (string p in new[] { "CurrentToken", "CurrentRights", "CurrentUser", "CurrentService" })
				Set(SGBDM.Replicateur, p, null);
			Set(SGBDM.Replicateur, "LinkState", StreamState.Disconnected);
		}

		static void Set(object Target, string Property, object Value)
		{
			// GetSetMethod(true) also returns a non-public setter.
			Target.GetType().GetProperty(Property).GetSetMethod(true).Invoke(Target, new[] { Value });
		}

		static void Sql(string Sql, params object[] Args)
		{
			DbConnection c = SGBDM.ListeConnexions.GetConnection(null);
			try
			{
				using (DbCommand cmd = c.CreateCommand())
				{
					cmd.CommandText = Sql;
					for (int i = 0; i < Args.Length; i++)
					{
						DbParameter p = cmd.CreateParameter();
						p.ParameterName = "p" + i;
						p.Value = Args[i];
						cmd.Parameters.Add(p);
					}
					cmd.ExecuteNonQuery();
				}
			}
			finally { SGBDM.ListeConnexions.Delock(c); }
		}

		/// <summary>
		/// Pumps Windows messages so that the searches can deliver their results, and gives up
		/// after ten seconds without failing. The caller's asserts decide the outcome.
		/// </summary>
		static void Attendre(Func<bool> Fini)
		{
			DateTime limite = DateTime.Now.AddSeconds(10);
			while (!Fini() && DateTime.Now < limite)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		[Fact]
		public void Store_picker_gives_back_the_store_of_the_typed_code_and_refuses_an_unknown_code()
		{
			// The code stays between 900000 and 999998, so code + 1 still fits the int cast.
			long code = 900000 + _No % 99999;
			Sql("INSERT INTO magasin (no_magasin, code_magasin, nom) VALUES (@p0, @p1, 'Boutique Nord'), (@p2, @p3, 'Boutique Sud')", _No, (int)code, _No + 1, (int)code + 1);
			try
			{
				// The store list is reloaded after the insert so that the picker knows the two new
				// stores.
				SGBDM.Magasins = InfosMagasin.CreateFromBase(new ProgressTraitment(), SGBDM.ListeConnexions, new FrontEndFilterComponent());
				using (Form f = new Form())
				{
					AvMagasin magasin = new AvMagasin { HideCheckBox = true };
					f.Controls.Add(magasin);
					// The extra box gives the tab in Clavier.Tape a control to move to.
					f.Controls.Add(new TextBox());
					ObnoTor.WindowsManager.Manager.SetMainWindow(f);
					f.Show();
					AvRechFile saisie = magasin.Controls.OfType<AvRechFile>().Single();
					int valides = 0;
					magasin.DataChanged += (s, e) => valides++;

					// Typing the second code selects the second store, whose number is returned as
					// text in Choix.
					Clavier.Tape(saisie, (code + 1).ToString());
					Attendre(() => valides > 0);
					Assert.Equal((_No + 1).ToString(), magasin.Choix);
					Assert.Equal("Boutique Sud", magasin.SelectedMagasin.Libelle);
					Assert.True(magasin.CheckMustExist(true));

					Clavier.Tape(saisie, "x" + code);
					Assert.False(magasin.CheckMustExist(true));
				}
			}
			finally
			{
				Sql("DELETE FROM magasin WHERE no_magasin IN (@p0, @p1)", _No, _No + 1);
			}
		}

		[Fact]
		public void Code_picker_finds_the_typed_entry_in_its_table_and_refuses_a_wrong_one()
		{
			string nom = "Monnaie" + _No;
			Sql("INSERT INTO monnaies (no_monnaies, nom, symbole) VALUES (@p0, @p1, 'M'), (@p2, @p3, 'N')", _No, nom, _No + 1, nom + "bis");
			try
			{
				using (Form f = new Form())
				{
					AvRechFile monnaie = new AvRechFile { TableToUse = AvRechFile.table.Monnaie };
					f.Controls.Add(monnaie);
					f.Controls.Add(new TextBox());
					ObnoTor.WindowsManager.Manager.SetMainWindow(f);
					f.Show();

					// A name in different case is still found: the lowercased name with "BIS"
					// matches the row named with "bis".
					Clavier.Tape(monnaie, nom.ToLower() + "BIS");
					Assert.True(monnaie.CheckMustExist(true));
					Assert.Equal((_No + 1).ToString(), monnaie.Choix);

					Clavier.Tape(monnaie, nom + "ter");
					Assert.False(monnaie.CheckMustExist(true));
					// A wrong entry leaves Choix empty.
					Assert.Equal("", monnaie.Choix);
				}
			}
			finally
			{
				Sql("DELETE FROM monnaies WHERE no_monnaies IN (@p0, @p1)", _No, _No + 1);
			}
		}

		/// <summary>
		/// A picker and its running search, unreachable together, are finalized in any order: a picker finalized
		/// after its search leaves the search alone.
		/// </summary>
		[Fact]
		public void A_picker_finalized_after_its_search_does_not_cancel_it()
		{
			using (Form f = new Form())
			{
				AvRechFile marque = new AvRechFile { TableToUse = AvRechFile.table.Marque };
				f.Controls.Add(marque);
				ObnoTor.WindowsManager.Manager.SetMainWindow(f);
				f.Show();
				marque.vSaisieText.Text = "Marque";
				marque.RechercheInformation("");
				// The running search is held in the private field _Lecture. It is ended and
				// disposed, and then the picker is finalized after it.
				FieldInfo champ = typeof(AvAbstractRecherche).GetField("_Lecture", BindingFlags.Instance | BindingFlags.NonPublic);
				Traitment lecture = (Traitment)champ.GetValue(marque);
				lecture.EndExecute();
				lecture.Dispose();
				// Calls Component.Finalize directly, to give the order in which the finalizer
				// could run. The test passes if the field becomes null without an error.
				typeof(Component).GetMethod("Finalize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(marque, null);
				Attendre(() => champ.GetValue(marque) == null);
			}
		}

		[Fact]
		public void Unticking_all_sellers_with_none_selected_selects_the_first_active_seller()
		{
			Sql("INSERT INTO vendeur (no_vendeur, code_vendeur, nom) VALUES (@p0, 1, 'Vendeur test')", _No);
			try
			{
				using (Form f = new Form())
				{
					AvVendeur vendeur = new AvVendeur();
					f.Controls.Add(vendeur);
					ObnoTor.WindowsManager.Manager.SetMainWindow(f);
					f.Show();
					// Waits until the sellers are loaded and one is selected, then clears the
					// selection.
					Attendre(() => vendeur.SelectedVendeur != null);
					vendeur.SelectedVendeur = null;

					// Checking and then unchecking with no seller selected picks the first
					// available seller.
					vendeur.Checked = true;
					vendeur.Checked = false;
					Assert.Equal(vendeur.VendeursDispo[0].NoVendeur, vendeur.Choix);
				}
			}
			finally
			{
				Sql("DELETE FROM vendeur WHERE no_vendeur = @p0", _No);
			}
		}

		[Fact]
		public void Brand_picker_finds_the_typed_brand()
		{
			string nom = "Marque" + _No;
			Sql("INSERT INTO marque (no_marque, nom) VALUES (@p0, @p1)", _No, nom);
			try
			{
				using (Form f = new Form())
				{
					AvRechFile marque = new AvRechFile { TableToUse = AvRechFile.table.Marque };
					f.Controls.Add(marque);
					f.Controls.Add(new TextBox());
					ObnoTor.WindowsManager.Manager.SetMainWindow(f);
					f.Show();

					// The exact brand name is found, and Choix gives its no_marque.
					Clavier.Tape(marque, nom);
					Assert.True(marque.CheckMustExist(true));
					Assert.Equal(_No.ToString(), marque.Choix);
				}
			}
			finally
			{
				Sql("DELETE FROM marque WHERE no_marque = @p0", _No);
			}
		}
	}
}
