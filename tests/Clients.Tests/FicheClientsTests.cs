using System;
using System.Data.Common;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Clients;
using LienSGBDM;
using Listes;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using DalvaFen.Constantes;
using TemplateRecord;
using TemplateRecord.Tests;
using Xunit;

namespace Clients.Tests
{
	/// <summary>
	/// La fiche clients (ListeClients et sa fiche ClientsModif) sur la base de test (PGTEST_URL, sql/ chargé),
	/// derrière la licence : le lien du programme est posé par le test (ServiceTest), les écritures passent
	/// par ContexteFrontEnd et le remplaçant du service.
	/// </summary>
	public class FicheClientsTests : IDisposable
	{
		static readonly string Url = Environment.GetEnvironmentVariable("PGTEST_URL");
		readonly string _Nom = "zcli" + Guid.NewGuid().ToString("N").Substring(0, 8);
		readonly ServiceTest _Service;
		readonly Form _Principale = new Form();
		readonly Form _AnciennePrincipale = ObnoTor.WindowsManager.Manager.MainWindow;

		public FicheClientsTests()
		{
			Assert.False(string.IsNullOrEmpty(Url), "PGTEST_URL is not set");
			Parametre.Params.DesignMode = false;
			// The shop of the test's token (NoMagasin 1) and its country
			Sql("INSERT INTO pays (no_pays, pays) SELECT 1, 'France' WHERE NOT EXISTS (SELECT 1 FROM pays WHERE no_pays = 1)");
			Sql("INSERT INTO magasin (no_magasin, code_magasin, nom, no_pays, no_monnaies) SELECT 1, 1, 'Magasin 1', 1, 1 WHERE NOT EXISTS (SELECT 1 FROM magasin WHERE no_magasin = 1)");
			_Service = new ServiceTest(Url);
			ParamsSet set = new ParamsSet();
			new norroZo.PluginParametrage().SetParamsList(set);
			new ralrifen_GestionStock.PluginParametres().SetParamsList(set);
			new torbeZo.PlugInfos().SetParamsList(set);
			Parametre.CurrentUser.Params = MetierParametre.CreateFromMagasinProfil(true, null, set, new MetierParametre.ParamLocationParam(ParamLocation.AllParam), "1", "1");
			Parametre.CurrentUser.ConfortParams = new UtilisateurParam("clients-test-" + Guid.NewGuid().ToString("N"), false);
			_Principale.Show();
			ObnoTor.WindowsManager.Manager.SetMainWindow(_Principale);
		}

		public void Dispose()
		{
			string membres = "(SELECT no_membre FROM membre WHERE nom = '" + _Nom + "')";
			string familles = "(SELECT no_familleclient FROM membre WHERE nom = '" + _Nom + "')";
			Sql("DELETE FROM adresses WHERE no_adresses IN (SELECT no_adresses FROM familleclient WHERE no_familleclient IN " + familles + ")");
			Sql("DELETE FROM codecarte WHERE no_carte IN (SELECT no_carte FROM carte WHERE no_membre IN " + membres + ")");
			Sql("DELETE FROM carte WHERE no_membre IN " + membres);
			Sql("DELETE FROM familleclient WHERE no_familleclient IN " + familles);
			Sql("DELETE FROM membre WHERE nom = '" + _Nom + "'");
			SGBDM.ListeConnexions.CloseConnections(null);
			_Service.Dispose();
			Parametre.CurrentUser.ConfortParams = null;
			Parametre.CurrentUser.Params = null;
			_Principale.Close();
			ObnoTor.WindowsManager.Manager.SetMainWindow(_AnciennePrincipale);
		}

		static object Sql(string Sql, params object[] Args)
		{
			using (DbConnection cnx = DalvaFen.StringSQL.CreateConnection(VNWURL.FromString(Url)))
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

		static void Attendre(Func<bool> Condition)
		{
			DateTime fin = DateTime.Now.AddSeconds(20);
			while (!Condition())
			{
				Assert.True(DateTime.Now < fin, "délai dépassé");
				Application.DoEvents();
				Thread.Sleep(10);
			}
		}

		static T Champ<T>(object Objet, string Nom)
		{
			return (T)Objet.GetType().GetField(Nom, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Objet);
		}

		[Fact]
		public void La_fiche_refuse_un_nom_vide_puis_cree_le_client_que_la_liste_montre()
		{
			using (ListeClients l = new ListeClients())
			{
				l.Show(_Principale);
				Browse.Browse liste = Champ<Browse.Browse>(l, "browse1");
				liste.BCreer.PerformClick();
				RecordObjectContainer f = null;
				Attendre(() => (f = l.OwnedForms.OfType<RecordObjectContainer>().FirstOrDefault()) != null && f.IsShown);
				ClientsModif fiche = (ClientsModif)f.Child;
				Assert.True(fiche.IsInCreation);

				// Le contrôle des noms refuse un nom vide : rien n'est écrit et la fiche reste ouverte.
				f.AcceptButton.PerformClick();
				for (int i = 0; i < 30; i++) { Application.DoEvents(); Thread.Sleep(10); }
				Assert.False(f.IsDisposed);
				Assert.False(fiche.GetIfRecordValidated());

				Champ<Control>(fiche, "vTextBoxNom").Text = _Nom;
				Champ<Control>(fiche, "vTextBoxPrenom").Text = "Anne";
				f.AcceptButton.PerformClick();
				Attendre(() => f.IsDisposed);
				object no = Sql("SELECT no_membre FROM membre WHERE nom = @p0 AND chef", _Nom);
				Assert.NotNull(no);

				liste.SqlAddWhere = "m.no_membre = " + no;
				liste.GeneListe();
				Attendre(() => liste.Items.Count == 1);
			}
		}
	}
}
