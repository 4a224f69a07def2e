using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using DalvaFen;
using DesignProgress;
using DalvaFen.Constantes;
using IOLicence;
using LienSGBDM;
using LienSGBDM.Impressions;
using LienSGBDM.UIs;
using logger;
using NetworkLayer.Utilitaires;
using RepClient;
using RepClient.RepMessaging;
using RepDaemon;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using UglyToad.PdfPig;
using VReport.Configuration;
using VReport.Constantes;
using VReport.Formaters;
using VReport.ReportDatas;
using Xunit;

namespace LienSGBDM.Tests
{
	/// <summary>
	/// Le remplaçant du service (stubs/RepDaemon) lancé dans le processus sur 127.0.0.1, sur la
	/// base de test (PGTEST_URL), face au client du programme (SGBDM.Replicateur, ContexteFrontEnd).
	/// </summary>
	public class LienSGBDMTests : IDisposable
	{
		static readonly string Url = Environment.GetEnvironmentVariable("PGTEST_URL");
		readonly RepDaemonServer _Server;
		readonly string _Hosts;

		public LienSGBDMTests()
		{
			if (string.IsNullOrEmpty(Url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			// IF NOT EXISTS because these tables stay in the database between instances and runs;
			// each test removes only its own rows.
			Sql("CREATE TABLE IF NOT EXISTS profil (no_profil bigint PRIMARY KEY, utilisateur varchar(64) NOT NULL, icon varchar(64) NOT NULL DEFAULT '', quarantaine smallint NOT NULL DEFAULT 0)");
			Sql("CREATE TABLE IF NOT EXISTS maxtable (nomtable varchar(64) PRIMARY KEY, max_no_interne bigint NOT NULL)");
			// Port 0 lets the system choose a free port, read back just below. GetTempFileName
			// creates an empty file, so the service starts with no licence, which the refusal test
			// relies on.
			_Server = new RepDaemonServer(new RepDaemonSettings { Listen = "127.0.0.1", Port = 0, BaseURL = Url, LicenceFile = Path.GetTempFileName(), NUR = 3, NoMagasin = "1" });
			_Server.Start();
			_Hosts = "127.0.0.1:" + _Server.LocalEndPoint.Port;
		}

		public void Dispose()
		{
			// The static link is closed first so the next test starts with a closed replicator
			// rather than one pointing at a stopped server.
			SGBDM.Replicateur.Close();
			_Server.Dispose();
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

		static void Set(object Target, string Property, object Value)
		{
			// GetSetMethod(true) also returns non-public setters, which lets the test write
			// properties the program keeps read-only. The property name must match exactly, or
			// GetProperty returns null and the call throws.
			Target.GetType().GetProperty(Property).GetSetMethod(true).Invoke(Target, new[] { Value });
		}

		[Fact]
		public void Profiles_are_read_over_the_network_from_the_profil_table()
		{
			// Ticks give a key that no earlier run has used; the second row, no + 1, is the one in
			// quarantine.
			long no = DateTime.Now.Ticks;
			string nom = "Profil " + no;
			Sql("INSERT INTO profil (no_profil, utilisateur, icon) VALUES (@p0, @p1, 'ProfilCaisse')", no, nom);
			Sql("INSERT INTO profil (no_profil, utilisateur, quarantaine) VALUES (@p0, @p1, 1)", no + 1, nom + " retiré");
			try
			{
				RepStream rs = new RepStream();
				// Install mode with an empty user and password opens a link without logging in,
				// which is enough to ask for the profile list.
				rs.OpenMultiHosts(new ProgressTraitment(), _Hosts, "", "", new OpenConfig { bInstallMode = true });
				RepMessage m = rs.Send(new ProgressTraitment(), "profiles");
				rs.Close();

				Assert.Equal(RepAnswerCode.ProfilsList, m.AnswerCode);
				List<RepProfil> lus = new List<RepProfil>();
				// Each string is one profile serialised as XML.
				foreach (string x in m.StringDatas)
					lus.Add(SerializableXml<RepProfil>.LoadFromXML(new StringReader(x)));
				RepProfil p = lus.Find(r => r.CompleteName == nom);
				Assert.Equal(no.ToString(), p.No_Profil);
				Assert.Equal("ProfilCaisse", p.ProfilIcon);
				// The quarantined row must not be sent over the link.
				Assert.DoesNotContain(lus, r => r.CompleteName == nom + " retiré");
			}
			finally
			{
				// Runs even when an assertion fails, so the rows never build up in the shared
				// profil table.
				Sql("DELETE FROM profil WHERE no_profil IN (@p0, @p1)", no, no + 1);
			}
		}

		[Fact]
		public void Login_and_licence_install_are_refused_for_want_of_a_licence()
		{
			OpenConfig cfg = new OpenConfig();
			FENBEZO_Exception ex = Assert.Throws<FENBEZO_Exception>(() => SGBDM.Replicateur.OpenMultiHosts(new ProgressTraitment(), _Hosts, "marie", "secret", cfg));
			// The expected error id is compared as it stands; the same id comes back from the
			// INSTALL command below.
			Assert.Equal(33554491, ex.UError.IdErr);
			Assert.False(SGBDM.Replicateur.LinkState.HasFlag(StreamState.Installed));
			Assert.Null(SGBDM.Replicateur.CurrentUser);
			// The licence box gets the service's machine fingerprint for the unlock key
			Assert.Equal(new IOLicenceKeeper().GetMagicNumber(), cfg.MagicNumber);

			// LicenceBox.RecordLicenceOnReplicator: a link without user, then INSTALL
			RepStream rs = new RepStream();
			rs.OpenMultiHosts(new ProgressTraitment(), _Hosts, "", "", new OpenConfig { bInstallMode = true });
			string b64 = Convert.ToBase64String(Encoding.UTF8.GetBytes("<licence id=\"X\" />"));
			// The command carries a key and a licence in base64. The answer must be anything but
			// 250, with the same error code as the refused login.
			RepMessage m = rs.Send(new ProgressTraitment(), "INSTALL AAAAA AAAAA-BBBBB-CCCCC-DDDDD-EEEEE " + b64);
			rs.Close();
			Assert.NotEqual(250, m.AnswerCode);
			Assert.Equal(33554491, m.ErrorCode);
		}

		[Fact]
		public void Behind_the_licence_reads_go_to_the_pool_and_writes_through_the_replicator_in_transactions()
		{
			string t = "lien_" + Guid.NewGuid().ToString("N").Substring(0, 10);
			Sql($"CREATE TABLE {t} (no_{t} bigint PRIMARY KEY, libelle varchar(20))");
			try
			{
				// The link is opened without a user; the session and the logged-in state are set
				// by the test itself.
				RepStream rs = SGBDM.Replicateur;
				rs.OpenMultiHosts(new ProgressTraitment(), _Hosts, "", "", new OpenConfig { bInstallMode = true });
				// The private _Client field gives the local endpoint of the socket, so the server
				// can open a session bound to this very connection.
				TcpClient client = (TcpClient)typeof(RepStream).GetField("_Client", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(rs);
				string session = _Server.OpenSession((IPEndPoint)client.Client.LocalEndPoint);
				Set(rs, "CurrentUser", new RepConnectedUser { No_Profil = "1", Name = "test", BaseParams = Url });
				Set(rs, "CurrentRights", new Rights(true));
				// A token valid until tomorrow, with store 1.
				Set(rs, "CurrentToken", new Token(new OriginalToken("TEST", DateTime.Today.AddDays(1), TokenKind.Profil)) { NoMagasin = "1" });
				Set(rs, "WebAPI", new WebAPI("http://127.0.0.1:1", session));
				SGBDM.ListeConnexions.DbURL = VNWURL.FromString(Url);

				// Read: straight from the database through the pool, only once the link is full
				SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, "SELECT count(*) FROM " + t);
				reader.DatasTraitment += SQLDirectReader.ReadScalarDataTraitment;
				// While the link is not fully connected, the read is cancelled and never reaches
				// the database.
				Assert.Throws<CancelException>(() => reader.Execute(new ProgressTraitment()));
				Set(rs, "LinkState", StreamState.Connected | StreamState.Authentificated | StreamState.Installed | StreamState.FullConnected);
				reader.Execute(new ProgressTraitment());
				// The table was just created, so the count is 0.
				Assert.Equal(0L, Convert.ToInt64(reader.ContextReturnData));

				// Writes: instructions sent to the replicator inside a transaction
				ContexteFrontEnd ctx = new ContexteFrontEnd(new ProgressTraitment());
				ctx.Transaction();
				ctx.SendToReplicateur(new InsInsertMagic(t, new Field("libelle", "valide")));
				// Inside the transaction the insert is held back: the database does not have the
				// row before Commit.
				Assert.Null(Sql($"SELECT libelle FROM {t}"));
				NoReturns nr = ctx.Commit();
				Assert.False(ctx.IsTransaction);
				// After Commit the transaction flag is cleared and the row is in the table.
				Assert.Equal("valide", Sql($"SELECT libelle FROM {t}"));
				// Reads of the context go to the same pool: the scalar form and the row callback
				Assert.Equal("valide", ctx.SQLReader($"SELECT libelle FROM {t}"));
				List<string> lus = new List<string>();
				ctx.SQLReader($"SELECT libelle FROM {t}", r => lus.Add(r.DataReader.GetString(0)));
				Assert.Equal(new[] { "valide" }, lus);
				// The number the commit reports for the new row must equal the key stored in the
				// table.
				Assert.Equal(Convert.ToInt64(Sql($"SELECT no_{t} FROM {t}")), Convert.ToInt64(nr.ReturnNo_Interne(t)));

				ctx.Transaction();
				ctx.SendToReplicateur(new InsInsertMagic(t, new Field("libelle", "annule")));
				// Rolling back drops the held insert, so the count stays at the one committed row.
				ctx.RollBack();
				Assert.Null(Sql($"SELECT libelle FROM {t} WHERE libelle = 'annule'"));
				Assert.Equal(1L, Convert.ToInt64(Sql($"SELECT count(*) FROM {t}")));
			}
			finally
			{
				// The pool's connections are released before the table is dropped, so no program
				// connection is still open on it.
				SGBDM.ListeConnexions.CloseConnections(new ProgressTraitment());
				Sql($"DROP TABLE {t}");
			}
		}

		/// <summary>
		/// Le pool du programme sur la base de test, le lien au service plein (l'état d'après la
		/// connexion) ; rendu par PoolDeconnecte.
		/// </summary>
		static void PoolConnecte()
		{
			// Sets the fully connected state without a real link, as the reader check in the
			// transaction test requires.
			Set(SGBDM.Replicateur, "LinkState", StreamState.Connected | StreamState.Authentificated | StreamState.Installed | StreamState.FullConnected);
			SGBDM.ListeConnexions.DbURL = VNWURL.FromString(Url);
		}

		static void PoolDeconnecte()
		{
			SGBDM.ListeConnexions.CloseConnections(new ProgressTraitment());
			// Undoes PoolConnecte so later tests see a disconnected link and an empty pool.
			Set(SGBDM.Replicateur, "LinkState", StreamState.Disconnected);
		}

		static string Table(string Colonnes)
		{
			// Same naming as the schema fixture: "lien_" plus 10 hex digits, a fresh table per
			// call.
			string t = "lien_" + Guid.NewGuid().ToString("N").Substring(0, 10);
			Sql($"CREATE TABLE {t} {Colonnes}");
			return t;
		}

		/// <summary>
		/// Fait tourner la boucle de messages jusqu'à la condition (10 s au plus).
		/// </summary>
		static void Attendre(Func<bool> Fini)
		{
			// At most 10 seconds. DoEvents lets callbacks posted to this thread run, and the final
			// assert fails the test if the condition never becomes true.
			DateTime limite = DateTime.Now.AddSeconds(10);
			while (!Fini() && DateTime.Now < limite)
			{
				Application.DoEvents();
				Thread.Sleep(10);
			}
			Assert.True(Fini());
		}

		[Fact]
		public void SQLReader_reads_on_the_pool_in_its_thread_then_hands_the_result_to_the_window()
		{
			string t = Table("(no bigint PRIMARY KEY, nom varchar(20))");
			Sql($"INSERT INTO {t} VALUES (1, 'Dupont'), (2, 'Durand')");
			PoolConnecte();
			try
			{
				using (Form f = new Form())
				{
					// The form is shown so that it exists on screen before BeginExecute is given
					// it for the hand-back.
					f.Show();
					int ui = Thread.CurrentThread.ManagedThreadId, lecture = 0, pret = 0;
					List<string> noms = new List<string>();
					object affiche = null;
					bool fini = false;
					Exception erreur = null;
					// As QueryLauncher: rows are read in the treatment, shown once ready
					SQLReader r = new SQLReader($"SELECT nom FROM {t} ORDER BY no");
					// Runs off the UI thread. It reads every row and leaves the array in
					// ContextReturnData for DatasReady.
					r.DatasTraitment += (SQLReader Reader, SQLReaderResult Result) =>
					{
						lecture = Thread.CurrentThread.ManagedThreadId;
						while (Result.DataReader.Read())
							noms.Add(Result.DataReader.GetString(0));
						Reader.ContextReturnData = noms.ToArray();
					};
					r.DatasReady += (SQLReader Reader, SQLReaderResult Result) =>
					{
						pret = Thread.CurrentThread.ManagedThreadId;
						affiche = Reader.ContextReturnData;
					};
					// Marks the end and keeps any error, so the test can check it after the wait.
					r.TraitmentComplete += (Traitment Source, Exception Error, ref bool Handled) => { erreur = Error; fini = true; };
					r.BeginExecute(f);
					Attendre(() => fini);

					Assert.Null(erreur);
					Assert.Equal(new[] { "Dupont", "Durand" }, (string[])affiche);
					// The rows must have been read on a different thread, but handed over on the
					// UI thread.
					Assert.NotEqual(ui, lecture);
					Assert.Equal(ui, pret);
				}
			}
			finally
			{
				PoolDeconnecte();
				Sql($"DROP TABLE {t}");
			}
		}

		[Fact]
		public void Schema_controls_take_length_casing_and_range_from_the_table_columns()
		{
			string t = Table("(no bigint PRIMARY KEY, libelle varchar(12), qte int4, prix numeric(10,2))");
			PoolConnecte();
			// The controls need current user parameters; ParamsTest supplies fixed answers, and
			// the finally block sets them back to null.
			Parametre.CurrentUser.Params = new ParamsTest();
			try
			{
				FileSchema fs = new FileSchema();
				// A control can name its column with the table prefix and in upper case, or bare.
				// The column is only resolved once fs.Table is set below.
				SchemaTextBox libelle = new SchemaTextBox { FileSchema = fs, Champs = t + ".LIBELLE", Affichage = SchemaTextBox.TAffichage.Upper };
				SchemaNumericUpDown qte = new SchemaNumericUpDown { FileSchema = fs, Champs = "qte" };
				SchemaNumericUpDown prix = new SchemaNumericUpDown { FileSchema = fs, Champs = "prix", Negatif = true };
				// The controls follow the table once it is given
				fs.Table = t;

				Assert.Equal(12, libelle.MaxLength);
				libelle.Text = "un libellé trop long";
				// varchar(12) sets MaxLength to 12: "un libellé trop long" is cut to "un libellé
				// t" and upper-cased to "UN LIBELLÉ T".
				Assert.Equal("UN LIBELLÉ T", libelle.Text);

				Assert.Equal(0, qte.DecimalPlaces);
				Assert.Equal(0M, qte.Minimum);
				// int4 gives no decimals and a maximum of 2147483647. Without Negatif, the minimum
				// is 0.
				Assert.Equal(2147483647M, qte.Maximum);

				Assert.Equal(2, prix.DecimalPlaces);
				// numeric(10,2) keeps 2 of its 10 digits after the point, leaving 8 before it, so
				// the maximum is 99999999.99.
				Assert.Equal(99999999.99M, prix.Maximum);
				// numeric(10,2) holds 8 integer digits on both sides of zero
				Assert.Equal(-99999999.99M, prix.Minimum);

				// A numeric column refused by the text box, an unknown one by both
				Assert.Throws<Exception>(() => new SchemaTextBox { FileSchema = fs, Champs = "qte" });
				FENBEZO_Exception ex = Assert.Throws<FENBEZO_Exception>(() => new SchemaTextBox { FileSchema = fs, Champs = "absent" });
				Assert.Equal(0x01000003, ex.UError.IdErr);
				Assert.Throws<FENBEZO_Exception>(() => new SchemaNumericUpDown { FileSchema = fs, Champs = "absent" });
			}
			finally
			{
				Parametre.CurrentUser.Params = null;
				PoolDeconnecte();
				Sql($"DROP TABLE {t}");
			}
		}

		/// <summary>
		/// A searcher over one table with two queries, one per type C and F, each searching nom and
		/// ville. It keeps the queries it built and each formatted answer, and wraps every answer
		/// in a /tiers/ link so a click can be traced.
		/// </summary>
		class RechercheTiers : SqlSearcher
		{
			public readonly string Table;
			public readonly List<SQLSelectQuery> Requetes = new List<SQLSelectQuery>();
			public readonly List<string> Reponses = new List<string>();

			public RechercheTiers(string Table)
			{
				this.Table = Table;
			}

			protected override SQLSelectQuery[] GetSqlQueries()
			{
				// Cleared on each call, so Requetes holds only the queries of the latest search;
				// Requetes.Count numbers them 0 and 1.
				Requetes.Clear();
				foreach (string type in new[] { "C", "F" })
				{
					SQLSelectQuery q = new SQLSelectQuery(Requetes.Count) { FromClause = Table, WhereClause = "type = '" + type + "'" };
					q.AddSelectField("code", "nom", "ville");
					Requetes.Add(q);
				}
				return Requetes.ToArray();
			}

			protected override string[] GetSqlSearchFields(SQLSelectQuery Query)
			{
				return new[] { "nom", "ville" };
			}

			protected override void FormatAnswer(StringBuilder HTMLOut, Dictionary<string, bool> SearchedWords, System.Data.IDataReader Result)
			{
				StringBuilder s = new StringBuilder();
				base.FormatAnswer(s, SearchedWords, Result);
				Reponses.Add(s.ToString().Trim());
				// Column 0 is code, the first selected field, which becomes the path handed on
				// when a hit is clicked.
				HTMLOut.Append("<a href=\"/tiers/").Append(Result.GetString(0)).Append("\">").Append(s).Append("</a>");
			}
		}

		/// <summary>
		/// Fixed parameter answers: every getter returns the same value whatever the key, and
		/// SetValue and Sauvegarde do nothing.
		/// </summary>
		class ParamsTest : IParamsValues
		{
			public string No_Profil { get; set; }
			public string No_Magasin { get; set; }
			public System.Globalization.CultureInfo ProfilCulture { get { return null; } }
			public IOLicence.IOLicence Licence { get { return null; } }
			public bool Drafting { get; set; }
			public string Username { get { return "test"; } }
			public DateTime ValidityDate { get { return DateTime.MaxValue; } }
			public string XmlFilter { get { return ""; } }
			public object GetValue(string Params_Key) { return null; }
			public System.Drawing.Color GetColor(string Params_Key) { return System.Drawing.Color.Gold; }
			public string GetString(string Params_Key) { return ""; }
			public System.Drawing.Font GetFont(string Params_Key) { return null; }
			public int GetInt32(string Params_Key) { return 2; }
			public long GetInt64(string Params_Key) { return 0; }
			public decimal GetDecimal(string Params_Key) { return 0; }
			public bool GetBool(string Params_Key) { return false; }
			public DateTime GetDateTime(string Params_Key) { return DateTime.MinValue; }
			public T Get<T>(string Params_Key) { return default(T); }
			public void SetValue(string Params_Key, object Params_Value) { }
			public void Sauvegarde(IContexteMetier IContexteMetier) { }
			public LocalComportement LocalComportement { get { return new LocalComportement(this); } }
			public string FormatDecimal(decimal valeur) { return valeur.ToString(); }
			public DateTime LimitDate { get { return DateTime.MinValue; } }
			public DateTime LimitDateExercice { get { return DateTime.MinValue; } }
			public TokenKind? ProfilToken { get { return null; } }
			public TemplateObjet.SystemCaches.CacheBase SystemCache { get { return null; } }
		}

		[Fact]
		public void SqlSearcher_finds_rows_holding_every_word_and_hands_on_the_clicked_hit()
		{
			string t = Table("(code varchar(10) PRIMARY KEY, type char(1), nom varchar(40), ville varchar(40))");
			Sql($"INSERT INTO {t} VALUES ('C1', 'C', 'Dupont', 'Rue Haute'), ('C2', 'C', 'Dupont', 'Rue Basse'), ('C3', 'C', 'Martin', 'Rue Haute'), ('F1', 'F', 'DUPONT SA', 'rue haute')");
			PoolConnecte();
			Parametre.CurrentUser.Params = new ParamsTest();
			try
			{
				using (Form f = new Form())
				{
					RechercheTiers r = new RechercheTiers(t) { Dock = DockStyle.Fill };
					f.Controls.Add(r);
					f.Show();
					string vu = null;
					r.WantToSeeNo += (SqlSearcher Source, string Url) => vu = Url;

					// A quoted phrase stays one term, and terms are lowercased. Each term must
					// match in nom or ville (OR across fields), every term is required (AND across
					// terms), and the result is joined to the query's own condition.
					r.DoSearch("Dupont \"rue HAUTE\"");
					// Completion is taken as the form being enabled again.
					Attendre(() => f.Enabled);

					Assert.Equal("type = 'C' AND ((LOWER(nom) LIKE '%rue haute%' OR LOWER(ville) LIKE '%rue haute%') AND (LOWER(nom) LIKE '%dupont%' OR LOWER(ville) LIKE '%dupont%'))", r.Requetes[0].WhereClause);
					r.Reponses.Sort();
					Assert.Equal(new[] {
						"C1 - <span class=\"hl\">dupont</span> - <span class=\"hl\">rue haute</span>",
						"F1 - <span class=\"hl\">dupont</span> SA - <span class=\"hl\">rue haute</span>" }, r.Reponses);
					// Mono's WebBrowser shows nothing: the click on a hit is handed to the page's
					// Navigating handler as the browser would.
					WebBrowserNavigatingEventArgs clic = new WebBrowserNavigatingEventArgs(new Uri("about:/tiers/F1"), "");
					// The private handler is called with an about: URI. It must cancel the
					// navigation and raise WantToSeeNo with the link's path.
					typeof(SqlSearcher).GetMethod("webBrowser1_Navigating", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(r, new object[] { null, clic });
					Assert.True(clic.Cancel);
					Assert.Equal("/tiers/F1", vu);
				}
			}
			finally
			{
				Parametre.CurrentUser.Params = null;
				PoolDeconnecte();
				Sql($"DROP TABLE {t}");
			}
		}

		[Fact]
		public void SqlSearcher_shows_a_row_with_an_empty_column_and_searches_all_on_blank_text()
		{
			string t = Table("(code varchar(10) PRIMARY KEY, type char(1), nom varchar(40), ville varchar(40))");
			Sql($"INSERT INTO {t} VALUES ('C1', 'C', 'Dupont', 'Rue Haute'), ('C2', 'C', 'Durand', NULL)");
			PoolConnecte();
			Parametre.CurrentUser.Params = new ParamsTest();
			try
			{
				using (Form f = new Form())
				{
					RechercheTiers r = new RechercheTiers(t) { Dock = DockStyle.Fill };
					f.Controls.Add(r);
					f.Show();

					// A customer whose town is not known
					r.DoSearch("durand");
					Attendre(() => f.Enabled);
					// A NULL ville shows as nothing after the last " -".
					Assert.Equal(new[] { "C2 - <span class=\"hl\">durand</span> -" }, r.Reponses);

					// Nothing typed but spaces: the query keeps its own condition
					r.Reponses.Clear();
					// Blank text adds no word condition, so the query keeps only its type filter
					// and returns every C row.
					r.DoSearch("   ");
					Attendre(() => f.Enabled);
					Assert.Equal("type = 'C'", r.Requetes[0].WhereClause);
					r.Reponses.Sort();
					Assert.Equal(new[] { "C1 - Dupont - Rue Haute", "C2 - Durand -" }, r.Reponses);
				}
			}
			finally
			{
				Parametre.CurrentUser.Params = null;
				PoolDeconnecte();
				Sql($"DROP TABLE {t}");
			}
		}

		/// <summary>
		/// Two articles and their prices.
		/// </summary>
		class Articles : global::VReport.VReport
		{
			/// <summary>
			/// One level on the code and one money column summed over the rows.
			/// </summary>
			public Articles(RepGestionBase.ContexteMetier ctx) : base(ctx)
			{
				CultureInfo c = LoadResources.LoadPack.CurrentCulture;
				SetName("Articles");
				LevelsDesc.Add(new LevelParameter(c, 0, "{CODE}", "Code", "Code", "", ElementFieldType.Texte));
				ColumnsDesc.Add(new ColumnParameter(c, 0, "{PRIX}", "Prix", "Prix", "", ElementFieldType.Money, VReportAgregatMode.Sum));
			}

			protected override DataSet OnBuild(RepGestionBase.ContexteMetier ctx, CultureInfo RenderCulture)
			{
				DataSet ds = new DataSet(ctx, this, RenderCulture);
				// 45 + 12 makes the 57 total checked in the PDF.
				ds.AddData("PULLMARIN", 45m);
				ds.AddData("BONNETRAYE", 12m);
				return ds;
			}
		}

		/// <summary>
		/// The print preview (VPreviewWindow) on the machine's page printer (stubs/cups-pdf.sh), whose
		/// page it takes: its Export menu writes the report as a PDF.
		/// </summary>
		[Fact]
		public void The_print_preview_exports_its_report_to_pdf_on_the_default_printers_page()
		{
			// Logged in (set by the test), with the report settings that the VReport plug-in declares
			RepStream rs = SGBDM.Replicateur;
			Set(rs, "CurrentUser", new RepConnectedUser { No_Profil = "1", Name = "test" });
			Set(rs, "CurrentToken", new Token(new OriginalToken("TEST", DateTime.Today.AddDays(1), TokenKind.Profil)) { NoMagasin = "1" });
			Set(rs, "CurrentService", new RepServerInfos());
			// The parameter set comes from the VReport tests, declaring the report settings the
			// preview reads; it is reset to null in finally.
			Parametre.CurrentUser.Params = new global::VReport.Tests.ParamsEditions();
			CultureInfo fr = CultureInfo.GetCultureInfo("fr-FR"), culture = LoadResources.LoadPack.CurrentCulture;
			// French culture gives the "TOTAL GÉNÉRAL" label checked below; the previous culture
			// is restored in finally.
			LoadResources.LoadPack.CurrentCulture = fr;
			string pdf = Path.Combine(Path.GetTempPath(), "apercu-" + Guid.NewGuid().ToString("N") + ".pdf");
			try
			{
				ContexteFrontEnd ctx = new ContexteFrontEnd(new ProgressTraitment());
				PrintableFormater formater = (PrintableFormater)new Articles(ctx).Build(ctx, fr);

				// The preview's Export menu, a PDF file chosen
				using (Form principale = new Form())
				{
					// The main window is set before the preview box is created from it.
					ObnoTor.WindowsManager.Manager.SetMainWindow(principale);
					VPreviewWindow fenetre = VPreviewWindow.CreatePreviewBox(formater);
					// The preview control is a private field of the window, read by reflection.
					VPreviewControl apercu = (VPreviewControl)typeof(VPreviewWindow).GetField("vPreviewControl1", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(fenetre);
					// The preview must take the machine's default page printer set up for the
					// tests.
					Assert.Equal("PolarisPDF", apercu.Document.PrinterSettings.PrinterName);
					apercu.ExportToPDF(pdf);
					// The export finishes asynchronously; the wait ends when the file exists and
					// the window is enabled again.
					Attendre(() => File.Exists(pdf) && fenetre.Enabled);
					fenetre.Close();
				}
				using (PdfDocument doc = PdfDocument.Open(pdf))
				{
					// Words from every page are joined with spaces so labels and amounts can be
					// searched as text.
					string texte = string.Join(" ", doc.GetPages().SelectMany(p => p.GetWords()).Select(w => w.Text));
					Assert.Contains("PULLMARIN", texte);
					Assert.Contains("BONNETRAYE", texte);
					Assert.Contains("TOTAL GÉNÉRAL 57", texte);
					// A4, the default printer's page
					Assert.Equal(595, (int)Math.Round(doc.GetPage(1).Width));
				}
			}
			finally
			{
				Parametre.CurrentUser.Params = null;
				// The logged-in state written through Set is cleared so other tests see no user,
				// token or service.
				Set(rs, "CurrentUser", null);
				Set(rs, "CurrentToken", null);
				Set(rs, "CurrentService", null);
				LoadResources.LoadPack.CurrentCulture = culture;
				File.Delete(pdf);
			}
		}
	}
}
