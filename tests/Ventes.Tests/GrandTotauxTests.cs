using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Ventes.Tests
{
	/// <summary>
	/// The NF525 grand totals window (GrandX, "Ventes|Grands totaux"): its first tab lists the
	/// ticket grand totals of the workstation (low 14 bits of the key) closed in the date range.
	/// </summary>
	public class GrandTotauxTests : IDisposable
	{
		readonly int _NUR = 9000 + (int)(DateTime.Now.Ticks % 999);
		readonly long _Base = (DateTime.Now.Ticks >> 20) % 100000 * 16384;

		public GrandTotauxTests()
		{
			Connexion.Connecter(_NUR, 1);
			// The settings the plug-ins declare (window theme, decimals), at their default value
			TemplateObjet.ParamsControl.ParamsSet set = new TemplateObjet.ParamsControl.ParamsSet();
			foreach (PlugIns.Plugin p in new PlugIns.Plugin[] { new norroZo.PluginParametrage(), new ralrifen_GestionStock.PluginParametres() })
				p.SetParamsList(set);
			Parametre.CurrentUser.Params = norroZo.Parametre.MetierParametre.CreateFromMagasinProfil(true, null, set, new norroZo.Parametre.MetierParametre.ParamLocationParam(TemplateObjet.ParamsControl.ParamLocation.AllParam), "1", "1");
		}

		public void Dispose()
		{
			Connexion.Sql($"DELETE FROM grandticket WHERE no_grandticket >= {_Base} AND no_grandticket < {_Base + 10 * 16384}");
			Parametre.CurrentUser.Params = null;
			Connexion.Deconnecter();
		}

		static Browse.Browse Liste(Control c)
		{
			foreach (Control e in c.Controls)
			{
				Browse.Browse b = e as Browse.Browse ?? Liste(e);
				if (b != null)
					return b;
			}
			return null;
		}

		[Fact]
		public void Le_premier_onglet_liste_les_grands_totaux_ticket_du_poste()
		{
			Connexion.Sql($@"INSERT INTO grandticket (no_grandticket, no_ligvte, gt, gtr, gtp, heurecloture) VALUES
				({_Base + _NUR}, 11, 120.50, 120.50, 120.50, now()),
				({_Base + 16384 + _NUR}, 12, 250.00, 129.50, 250.00, now()),
				({_Base + 2 * 16384 + _NUR + 1}, 13, 999.00, 999.00, 999.00, now()),
				({_Base + 3 * 16384 + _NUR}, 14, 5.00, 5.00, 5.00, now() - interval '2 days')");
			Parametre.Params.DesignMode = false;
			using (Form principale = new Form())
			using (GrandX f = new GrandX())
			{
				principale.Show();
				ObnoTor.WindowsManager.Manager.SetMainWindow(principale);
				f.Show();
				Browse.Browse liste = null;
				Assert.True(Connexion.Attendre(() => (liste = Liste(f)) != null && liste.Items.Count == 2));
				string[] lignes = Enumerable.Range(0, 2).Select(i => string.Join(" ", liste.Items[i].data.Take(liste.Columns.Count).Select(d => Convert.ToString(d.donnee)))).ToArray();
				// Grand total, perpetual and real grand totals of each ticket; the other workstation's and
				// the older closing are left out
				Assert.Contains(lignes, l => l.Contains("120.50 120.50 120.50"));
				Assert.Contains(lignes, l => l.Contains("250.00 250.00 129.50"));
				// Code, closing time (date and time) and ticket code are shown, the codes by the column's procedure
				Func<int, string, string> texte = (i, titre) => Enumerable.Range(0, liste.Columns.Count).Select(c => liste.Columns[c]).Where(c => c.Text == titre).Select(c => liste.Items[i].data[c.Index].formatText(c)).Single();
				int ligne = texte(0, "Code du ticket") == "11" ? 0 : 1;
				Assert.Equal((_Base + _NUR).ToString(), texte(ligne, "Code"));
				Assert.Equal("11", texte(ligne, "Code du ticket"));
				Assert.StartsWith(DateTime.Now.ToString("d", LoadResources.LoadPack.CurrentCulture), texte(ligne, "Horodatage"));
				f.Close();
				ObnoTor.WindowsManager.Manager.SetMainWindow(null);
			}
		}
	}
}
