using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace VentesListes.Tests
{
	/// <summary>
	/// La fenêtre du C.A. en direct (« &amp;Ventes|&amp;Analyse du C.A. ») : les ventes du jour du magasin de
	/// l'utilisateur, relues quand le service dit les ventes modifiées.
	/// </summary>
	[Collection("Session")]
	public class AnalyseCATests : IDisposable
	{
		readonly Session _S;
		readonly Jeu _J = new Jeu(DateTime.Today);

		public AnalyseCATests(Session s)
		{
			_S = s;
			_J.Poser();
			// Le profil connecté (1) travaille dans le magasin du test
			Session.Sql("INSERT INTO profil (no_profil, utilisateur, no_magasin) VALUES (1, 'test', @p0) ON CONFLICT (no_profil) DO UPDATE SET no_magasin = EXCLUDED.no_magasin", _J.No);
		}

		public void Dispose()
		{
			try { _S.Fermer(); }
			finally
			{
				Session.Sql("UPDATE profil SET no_magasin = NULL WHERE no_profil = 1");
				_J.Enlever();
			}
		}

		[Fact]
		public void La_fenetre_donne_le_ca_et_les_quantites_du_jour_du_magasin()
		{
			Form f = Session.Menu("&Ventes|&Analyse du C.A.", "AnalyseCA");
			Label ca = Session.Champ<Label>(f, "vLabel2"), quantites = Session.Champ<Label>(f, "vLabel3");
			Session.Attendre(() => quantites.Text != "....", "C.A. lu");
			Assert.Equal($"Ventes du magasin {_J.Code} Magasin listes du {DateTime.Now:d}", Session.Champ<Label>(f, "vLabel1").Text.Replace("Magasin Listes", "Magasin listes"));
			Assert.Equal("Quantités vendues : 3", quantites.Text);
			Assert.StartsWith("C.A. : ", ca.Text);
			Assert.Contains("42.50", ca.Text);
			f.Close();
		}
	}
}
