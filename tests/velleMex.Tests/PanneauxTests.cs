using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Reflection;
using ElneVel.LocalControls;
using DalvaFen;
using Jaldadex;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;
using TemplateObjet;
using VegaControl;
using Xunit;

namespace velleMex.Tests
{
	/// <summary>
	/// 005's panels edit the arguments of 009's tasks as the task editor hands them over
	/// (ICronConfControl: LoadFromString, then SaveToString); the referencers are looked up in the
	/// test base (PGTEST_URL) through the program's connections.
	/// </summary>
	[Collection("velleMex")]
	public class PanneauxTests : IDisposable
	{
		readonly SqlConnectionsPool _Pool = SGBDM.ListeConnexions;
		readonly List<long> _Referenciers = new List<long>();

		public PanneauxTests()
		{
			Parametre.Params.DesignMode = false;
			SGBDM.ListeConnexions = new SqlConnectionsPool { DbURL = VNWURL.FromString(Environment.GetEnvironmentVariable("PGTEST_URL")) };
			// The user's settings, as the plug-ins declare them
			TemplateObjet.ParamsControl.ParamsSet set = new TemplateObjet.ParamsControl.ParamsSet();
			foreach (PlugIns.Plugin p in new PlugIns.Plugin[] { new norroZo.PluginParametrage(), new ralrifen_GestionStock.PluginParametres() })
				p.SetParamsList(set);
			Parametre.CurrentUser.Params = norroZo.Parametre.MetierParametre.CreateFromMagasinProfil(true, null, set, new norroZo.Parametre.MetierParametre.ParamLocationParam(TemplateObjet.ParamsControl.ParamLocation.AllParam), "1", "1");
		}

		public void Dispose()
		{
			foreach (long no in _Referenciers)
				Sql("DELETE FROM param_referencier WHERE no_param_referencier = @p0", no);
			SGBDM.ListeConnexions.CloseConnections(new ProgressTraitment());
			SGBDM.ListeConnexions = _Pool;
			Parametre.CurrentUser.Params = null;
		}

		static void Sql(string Requete, params object[] Args)
		{
			using (DbConnection cnx = StringSQL.CreateConnection(VNWURL.FromString(Environment.GetEnvironmentVariable("PGTEST_URL"))))
			using (DbCommand cmd = cnx.CreateCommand())
			{
				cnx.Open();
				cmd.CommandText = Requete;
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

		string Referencier(string Libelle)
		{
			long no = ((long)new Random().Next(1, int.MaxValue) << 14) | 9;
			Sql("INSERT INTO param_referencier (no_param_referencier, libelle) VALUES (@p0, @p1)", no, Libelle);
			_Referenciers.Add(no);
			return no.ToString();
		}

		static T Controle<T>(object Panneau, string Nom)
		{
			return (T)Panneau.GetType().GetField(Nom, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Panneau);
		}

		[Fact]
		public void The_top_sales_panel_shows_both_sources_and_gives_back_the_ones_the_user_picks()
		{
			ICronConfControl panneau = new ArgsJaldadexTopVente();
			panneau.LoadFromString(new CronArgsJaldadexTopVente { URL = VNWURL.FromString("pftp://jaldadex:secret@127.0.0.1:2121/ventop/"), URL2 = VNWURL.FromString("file:///srv/jaldadex/tables") }.ToXml());
			SendWorkControl ventes = Controle<SendWorkControl>(panneau, "sendWorkControl1");
			SendWorkControl tables = Controle<SendWorkControl>(panneau, "sendWorkControl2");
			Assert.Equal(SendWorkMethods.FTP, ventes.SelectedMethod);
			Assert.Equal(SendWorkMethods.File, tables.SelectedMethod);

			// The user moves the sales files to a folder
			ventes.SelectedMethod = SendWorkMethods.File;
			ventes.FilePath = "/srv/jaldadex/ventop";
			CronArgsJaldadexTopVente args = SerializableXml<CronArgsJaldadexTopVente>.LoadFromXML(panneau.SaveToString());
			Assert.Equal("file", args.URL.Protocol);
			Assert.Equal("/srv/jaldadex/ventop", args.URL.Path);
			Assert.Equal("file", args.URL2.Protocol);
		}

		[Fact]
		public void The_export_panel_gives_back_the_exports_referencer_stores_and_destination_the_user_leaves()
		{
			string referencier = Referencier("Jaldadex");
			ICronConfControl panneau = new ArgsJaldadex();
			panneau.LoadFromString(new CronArgsJaldadex { ExportCde = true, ExportStock = true, No_Param_Referencier = referencier, ListMagasin = new List<string> { "42" }, NJour = 7, URL = VNWURL.FromString("pftp://jaldadex:secret@127.0.0.1:2121/export/") }.ToXml());
			Assert.True(Controle<VCheckBox>(panneau, "vCde").Checked);

			// The user adds the sales and drops the orders
			Controle<VCheckBox>(panneau, "vVte").Checked = true;
			Controle<VCheckBox>(panneau, "vCde").Checked = false;
			CronArgsJaldadex args = SerializableXml<CronArgsJaldadex>.LoadFromXML(panneau.SaveToString());
			Assert.True(args.ExportVente && args.ExportStock && !args.ExportCde && !args.ExportReste);
			Assert.Equal(referencier, args.No_Param_Referencier);
			Assert.Equal(new List<string> { "42" }, args.ListMagasin);
			Assert.Equal(7, args.NJour);
			Assert.Equal("export", args.URL.Path.Trim('/'));
		}

		[Fact]
		public void The_Comarch_panel_gives_back_both_referencers_and_accounts_and_refuses_an_empty_store_list()
		{
			string general = Referencier("Jaldadex"), franchise = Referencier("Jaldadex franchise");
			ArgsComarch panneau = new ArgsComarch();
			panneau.LoadFromString(new CronArgsComarch { No_Param_Referencier1 = general, No_Param_Referencier2 = franchise, ListMagasin = new List<string> { "42" }, URL = VNWURL.FromString("pftp://jaldadex:secret@127.0.0.1:2121/comarch/"), URL2 = VNWURL.FromString("file:///srv/jaldadex/franchise") }.ToXml());

			// The user stops the export and lets the files be fetched again
			Controle<VCheckBox>(panneau, "vExport").Checked = false;
			Controle<VCheckBox>(panneau, "checkNT").Checked = false;
			CronArgsComarch args = CronArgsComarch.LoadFromXML(panneau.SaveToString());
			Assert.False(args.Exportation || args.NonReTelechargement);
			Assert.Equal(general, args.No_Param_Referencier1);
			Assert.Equal(franchise, args.No_Param_Referencier2);
			Assert.Equal("comarch", args.URL.Path.Trim('/'));
			Assert.Equal("file", args.URL2.Protocol);

			// Without a store, the panel (in the task's window) points at the list and gives nothing back
			using (System.Windows.Forms.Form fenetre = new System.Windows.Forms.Form())
			{
				fenetre.Controls.Add(panneau);
				fenetre.Show();
				panneau.LoadFromString(new CronArgsComarch { No_Param_Referencier1 = general }.ToXml());
				Assert.Equal("", panneau.SaveToString());
			}
		}

		/// <summary>
		/// The task editor's list, filled as FillList does once the licence accepts the plug-ins, offers
		/// 009's tasks to a user with one of their rights (Edit).
		/// </summary>
		[Fact]
		public void The_task_editor_offers_the_Jaldadex_tasks_to_a_user_with_one_of_their_rights()
		{
			PlugIns.PluginManager.DefaultManager.LoadPlugins(typeof(PlugInfos).Assembly, true);
			PlugIns.PluginManager.DefaultManager.InitPlugins();
			AvControl.Categoriseur liste;
			using (new TemplateRecord.Tests.ServiceTest(Environment.GetEnvironmentVariable("PGTEST_URL")))
				liste = Controle<AvControl.Categoriseur>(new ElneVel.CronTabRecord(), "bListTasks");
			foreach (PlugIns.PluginCronTache t in PlugIns.PluginManager.DefaultManager.CronTasks)
				liste.AddItem(new IOLicence.Rights(IOLicence.CSTRights.Edit), t);
			liste.GenListe();
			foreach (string tache in new[] { "TacheJaldadex", "TacheJaldadexTopVente", "TacheComarch" })
				Assert.True(liste.SelectedEntry("ralrifen-Jaldadex|velleMex." + tache), tache);
		}
	}
}
