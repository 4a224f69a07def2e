using System;
using System.Data.Common;
using System.Linq;
using System.Windows.Forms;
using DalvaFen;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using ObnoTor;
using PlugIns;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateRecord.Tests;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SaisieCodeBarres.Tests
{
	/// <summary>
	/// Le programme derrière la licence, sur la base de test (PGTEST_URL) : le lien posé par le test
	/// (ServiceTest), les plug-ins de la partie chargés comme au démarrage, les réglages de l'utilisateur connecté.
	/// </summary>
	public class Session : IDisposable
	{
		public static readonly string Url = Environment.GetEnvironmentVariable("PGTEST_URL");
		readonly SqlConnectionsPool _Pool = SGBDM.ListeConnexions;
		readonly ServiceTest _Service;
		public readonly Form Principale = new Form();
		/// <summary>Les boîtes de message affichées (titre : texte), fermées aussitôt pour que le test continue.</summary>
		public static readonly System.Collections.Generic.List<string> Messages = new System.Collections.Generic.List<string>();
		/// <summary>Les réponses (texte du bouton) à donner aux prochaines questions.</summary>
		public static readonly System.Collections.Generic.Queue<string> Reponses = new System.Collections.Generic.Queue<string>();
		readonly Timer _Boites = new Timer { Interval = 300 };

		static Session()
		{
			foreach (Type t in new[] { typeof(PluginInfos), typeof(norroZo.PluginParametrage), typeof(ralrifen_GestionStock.PluginParametres), typeof(ImpressionDirect.PluginParametrage) })
				PluginManager.DefaultManager.LoadPlugins(t.Assembly, true);
			PluginManager.DefaultManager.InitPlugins();
		}

		public Session()
		{
			if (string.IsNullOrEmpty(Url)) throw new InvalidOperationException("PGTEST_URL n'est pas défini");
			Parametre.Params.DesignMode = false;
			SGBDM.ListeConnexions = new SqlConnectionsPool { DbURL = VNWURL.FromString(Url) };
			_Service = new ServiceTest(Url);
			ParamsSet set = new ParamsSet();
			PluginManager.DefaultManager.SetParamsList(set);
			Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), "1", "1");
			// Les réglages appliqués aux plug-ins, comme après la connexion (les ports d'impression directe...).
			PluginManager.DefaultManager.ApplyOptions(Parametre.CurrentUser.Params);
			Parametre.CurrentUser.ConfortParams = new UtilisateurParam("saisiecb-test-" + Guid.NewGuid().ToString("N"), false);
			Principale.Show();
			WindowsManager.Manager.SetMainWindow(Principale);
			Messages.Clear();
			Reponses.Clear();
			_Boites.Tick += (o, e) =>
			{
				foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToArray())
				{
					Messages.Add(f.Text + " : " + f.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance)?.GetValue(f));
					Console.WriteLine("MessageBox " + Messages.Last());
					// Une question reçoit la réponse que le test a prévue (Reponses), sinon la boîte est fermée.
					Button reponse = Reponses.Count == 0 ? null : f.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == Reponses.Peek());
					if (reponse != null)
					{
						Reponses.Dequeue();
						reponse.PerformClick();
					}
					else
						f.Close();
				}
			};
			_Boites.Start();
		}

		public void Dispose()
		{
			_Boites.Dispose();
			foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f != Principale).ToArray())
				f.Close();
			Principale.Close();
			SGBDM.ListeConnexions.CloseConnections(new ProgressTraitment());
			SGBDM.ListeConnexions = _Pool;
			_Service.Dispose();
			SGBDM.Magasins = InfosReaders.InfosMagasins.Empty;
			Parametre.CurrentUser.ConfortParams = null;
			Parametre.CurrentUser.Params = null;
		}

		public static object Sql(string Sql, params object[] Args)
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

		public static void Attendre(Func<bool> Condition, string Quoi)
		{
			DateTime fin = DateTime.Now.AddSeconds(30);
			while (!Condition())
			{
				Assert.True(DateTime.Now < fin, "Délai dépassé : " + Quoi);
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		/// <summary>Lance l'entrée de menu comme le fait le menu et rend la fenêtre ouverte.</summary>
		public static Form Menu(string Nom, Type Fenetre)
		{
			PluginManager.DefaultManager.GetAllEntries().Single(e => e.Name == Nom).Launch();
			Application.DoEvents();
			return WindowsManager.Manager.Search(Fenetre).Single();
		}

		/// <summary>Laisse finir les lectures que la fenêtre lance (elle est rendue active à leur fin).</summary>
		public static void Calme(Form Fenetre)
		{
			for (int i = 0; i < 15; i++) { Application.DoEvents(); System.Threading.Thread.Sleep(20); }
			Attendre(() => Fenetre.Enabled, "fin des lectures de " + Fenetre.Text);
		}

		/// <summary>Un article (modèle, critère, taille, code) du magasin ; rend son code.</summary>
		public static string Article(long n, long Magasin)
		{
			Sql("INSERT INTO libtaille (no_libtaille, libelle, ordre) VALUES (@p0, 'M', 2)", n);
			Sql("INSERT INTO modele (no_modele, code_modele, libelle) VALUES (@p0, @p1, 'Chemise')", n, "MOD" + n);
			Sql("INSERT INTO critmod (no_critmod, no_modele, libelle) VALUES (@p0, @p0, 'Bleu')", n);
			Sql("INSERT INTO code (no_code, code, type) VALUES (@p0, @p1, @p2)", n, "2" + n, (int)DalvaFen.TTypeDeCode.Automatique);
			Sql("INSERT INTO critcode (no_critcode, no_code, no_critmod, no_libtaille) VALUES (@p0, @p0, @p0, @p0)", n);
			Sql("INSERT INTO article (no_article, no_critmod, no_libtaille, no_magasin, stock) VALUES (@p0, @p0, @p0, @p1, 5)", n, Magasin);
			return "2" + n;
		}

		/// <summary>Deux magasins (n, n + 1), lus comme après la connexion.</summary>
		public static void Magasins(long n)
		{
			foreach (long m in new[] { n, n + 1 })
				Sql("INSERT INTO magasin (no_magasin, code_magasin, nom) VALUES (@p0, @p1, @p2)", m, (int)(m % 100000), "Magasin " + m);
			SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(new ProgressTraitment(), SGBDM.ListeConnexions, new ExtractionWindow.FrontEndFilterComponent());
		}

		/// <summary>Les codes que tient le lecteur (le remplaçant stubs/Opticon.csp2.net sur le fichier Fichier).</summary>
		public static string[] CodesDuLecteur(string Fichier, params string[] Codes)
		{
			System.IO.File.WriteAllLines(Fichier, Codes);
			Environment.SetEnvironmentVariable("OPTICON_CODES_FILE", Fichier);
			Opticon.csp2.BarCodeDataPacket paquet = null;
			Assert.Equal(0, Opticon.csp2.Init(1));
			Opticon.csp2.Interrogate();
			return Enumerable.Range(0, Opticon.csp2.ReadData()).Select(i => { Opticon.csp2.GetPacket(ref paquet, i); return paquet.strBarData; }).ToArray();
		}

		/// <summary>
		/// Les codes passés un à un au champ de lecture de la saisie (quantité automatique) : un code d'article
		/// s'enregistre (Lignes en compte une de plus), un code sans article est signalé (« Code inconnu »).
		/// </summary>
		public static void Lire(Form Saisie, string[] Codes, string Connu, Func<long> Lignes)
		{
			Champ<CheckBox>(Saisie, "vCheckBoxQteAuto").Checked = true;
			LectureCodeBarres.ControlCode lecture = Champ<LectureCodeBarres.ControlCode>(Saisie, "controlCodeBarres");
			foreach (string code in Codes)
			{
				long avant = Lignes();
				lecture.Text = code;
				lecture.RechercheParCode(code);
				if (code == Connu)
					Attendre(() => Lignes() == avant + 1, "enregistrement de " + code);
				else
					Attendre(() => Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "VirtualWindow" && Champ<string>(Champ<object>(f, "_Owner"), "_Title") == "Code inconnu"), "signalement de " + code);
				Calme(Saisie);
			}
		}

		public static T Champ<T>(object Objet, string Nom)
		{
			return (T)Objet.GetType().GetField(Nom, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public).GetValue(Objet);
		}
	}
}
