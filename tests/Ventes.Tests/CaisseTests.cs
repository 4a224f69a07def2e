using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using evroBex;
using Ventes.GestionVente;
using Xunit;

namespace Ventes.Tests
{
	/// <summary>
	/// The till windows of 031 opened as the sales list and the sales screen open them: the float
	/// history of a sales day (button "Fonds" of the sales list), and the customer help (F6), on a store with two sales days of till 1.
	/// </summary>
	public class CaisseTests : IDisposable
	{
		readonly int _NUR = 9000 + (int)(DateTime.Now.Ticks % 999);
		readonly long _No = 310000000 + (DateTime.Now.Ticks >> 20) % 100000 * 10;
		readonly int _Code = 31000 + (int)(DateTime.Now.Ticks % 9000);
		readonly DateTime _Jour = DateTime.Today.AddDays(-10);

		public CaisseTests()
		{
			Connexion.Connecter(_NUR, _No);
			TemplateObjet.ParamsControl.ParamsSet set = new TemplateObjet.ParamsControl.ParamsSet();
			foreach (PlugIns.Plugin p in new PlugIns.Plugin[] { new norroZo.PluginParametrage(), new ralrifen_GestionStock.PluginParametres() })
				p.SetParamsList(set);
			Parametre.CurrentUser.Params = norroZo.Parametre.MetierParametre.CreateFromMagasinProfil(true, null, set, new norroZo.Parametre.MetierParametre.ParamLocationParam(TemplateObjet.ParamsControl.ParamLocation.AllParam), "1", "1");
			Parametre.Params.DesignMode = false;
			// The day before closed with a float of 100; the day itself holds 150, changed once by a user
			Connexion.Sql($@"INSERT INTO monnaies (no_monnaies, nom, symbole, code_int) VALUES ({_No}, 'Euro', '€', 'EUR');
				INSERT INTO magasin (no_magasin, code_magasin, nom, ville, no_monnaies) VALUES ({_No}, {_Code}, 'Magasin 31', 'Lyon', {_No});
				INSERT INTO rev_user (no_rev_user, code_user, nom, prenom) VALUES ({_No}, 7, 'Dupont', 'Jean');
				INSERT INTO entvte (no_entvte, no_magasin, caisse, date_vte) VALUES ({_No + 1}, {_No}, 1, '{_Jour.AddDays(-1):yyyy-MM-dd}'), ({_No + 2}, {_No}, 1, '{_Jour:yyyy-MM-dd}');
				INSERT INTO gestioncaisse (no_gestioncaisse, no_entvte, no_monnaies, fondcaisse, remiseespece) VALUES ({_No + 1}, {_No + 1}, {_No}, 100, 0), ({_No + 2}, {_No + 2}, {_No}, 150, 0);
				INSERT INTO his_gestioncaisse (no_his_gestioncaisse, no_gestioncaisse, no_entvte, no_monnaies, no_rev_user, fondcaisse, remiseespece, heure, date_vte, no_magasin, caisse, typemodif)
					VALUES ({_No}, {_No + 2}, {_No + 2}, {_No}, {_No}, 150, 0, now(), '{_Jour:yyyy-MM-dd}', {_No}, 1, 2)");
		}

		public void Dispose()
		{
			Connexion.Sql($@"DELETE FROM his_gestioncaisse WHERE no_his_gestioncaisse = {_No}; DELETE FROM gestioncaisse WHERE no_entvte IN ({_No + 1}, {_No + 2});
				DELETE FROM entvte WHERE no_entvte IN ({_No + 1}, {_No + 2}); DELETE FROM rev_user WHERE no_rev_user = {_No};
				DELETE FROM magasin WHERE no_magasin = {_No}; DELETE FROM monnaies WHERE no_monnaies = {_No}");
			Parametre.CurrentUser.Params = null;
			Connexion.Deconnecter();
		}

		static T Champ<T>(object o, string nom)
		{
			return (T)o.GetType().GetField(nom, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
		}

		MetierJourneeVente Journee()
		{
			return MetierJourneeVente.LoadEntVte(new LienSGBDM.ContexteFrontEnd(new TemplateObjet.ProgressTraitment()), _Jour, _Code, 1);
		}

		[Fact]
		public void L_historique_du_fonds_de_caisse_barre_le_fonds_qui_ne_suit_pas_la_veille()
		{
			using (Form principale = new Form())
			{
				principale.Show();
				ObnoTor.WindowsManager.Manager.SetMainWindow(principale);
				// As the sales list's "Fonds" button: the store column holds order, code, name, town, company
				hisFondDeCaisse.Open(principale, _Jour, new object[] { 0, _Code, "Magasin 31", "Lyon", "" }, _No, 1);
				hisFondDeCaisse f = null;
				Browse.Browse liste = null;
				Assert.True(Connexion.Attendre(() => (f = Application.OpenForms.OfType<hisFondDeCaisse>().FirstOrDefault()) != null
					&& (liste = Champ<Browse.Browse>(f, "browse1")).Items.Count == 3));
				Listes.BColumnHeader info = Enumerable.Range(0, liste.Columns.Count).Select(c => liste.Columns[c]).Single(c => c.Text == "Informations");
				Listes.BListViewItem ligne(string libelle) => Enumerable.Range(0, 3).Select(i => liste.Items[i]).Single(i => i.data[info.Index].formatText(info) == libelle);
				// The float expected from the day before (100) is not the day's (150): its row is struck out
				Listes.BListViewItem avant = ligne("Le précédent fonds de caisse n'est pas correct");
				Assert.All(avant.data.Take(liste.Columns.Count), d => Assert.Equal(eBrowseFont.StrikeOut, d.Apparence));
				Assert.Contains(avant.data, d => d.donnee is decimal v && v == 100m);
				Assert.Equal(0, ligne("Modification").data[info.Index].Apparence);
				Assert.Equal(0, ligne("Valeurs actuelles").data[info.Index].Apparence);
				Assert.StartsWith($"Historique de fonds de caisse : {_Jour:d} ", f.Text);
				f.Close();
				ObnoTor.WindowsManager.Manager.SetMainWindow(null);
			}
		}

		[Fact]
		public void L_aide_client_s_ouvre_sans_client_et_se_ferme_sans_choix()
		{
			using (Form principale = new Form())
			{
				principale.Show();
				ObnoTor.WindowsManager.Manager.SetMainWindow(principale);
				// As F6 on the sales screen during a sale without customer
				AideClientNF525 f = new AideClientNF525(null, Journee(), PhaseDeVente.Vente);
				f.ShowOwned(principale);
				Assert.True(f.Visible);
				Champ<Button>(f, "vSelect").PerformClick();
				Assert.Equal("", f.Ret);
				Assert.NotEqual(DialogResult.OK, f.DialogResult);
				Champ<Button>(f, "vAnnule").PerformClick();
				Assert.True(f.IsDisposed || !f.Visible);
				ObnoTor.WindowsManager.Manager.SetMainWindow(null);
			}
		}
	}
}
