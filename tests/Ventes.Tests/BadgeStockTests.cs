/*
 * Checks the negative-stock button filled by INegatifPlugin.CountNegatif against rows written for
 * one store only. Each test logs in for that store in the constructor and removes the store's
 * articles in Dispose, and Compter shows the button and waits for its text.
 */
using System;
using System.Windows.Forms;
using VegaControl;
using Xunit;

namespace Ventes.Tests
{
	/// <summary>
	/// The negative-stock button of the sale screen and sales list (INegatifPlugin.CountNegatif),
	/// on a store of its own.
	/// </summary>
	public class BadgeStockTests : IDisposable
	{
		/// <summary>
		/// xUnit creates a new instance for each test, so each test gets its own store number.
		/// Ticks shifted by 14 and taken modulo 10^9 keep it under a billion, so article numbers of
		/// store × 10 + n still fit in a long.
		/// </summary>
		readonly long _Magasin = (DateTime.Now.Ticks >> 14) % 1000000000;

		public BadgeStockTests()
		{
			Connexion.Connecter(3, _Magasin);
		}

		public void Dispose()
		{
			Connexion.Sql("DELETE FROM article WHERE no_magasin = " + _Magasin);
			Connexion.Deconnecter();
		}

		/// <summary>
		/// The button starts with empty text, and the wait runs the message loop until CountNegatif
		/// has written something. If nothing arrives within the wait, "" is returned and the
		/// assertion fails.
		/// </summary>
		static string Compter()
		{
			using (Form f = new Form())
			{
				VButton bouton = new VButton { Text = "" };
				f.Controls.Add(bouton);
				f.Show();
				INegatifPlugin.CountNegatif(f, bouton);
				Connexion.Attendre(() => bouton.Text != "");
				return bouton.Text;
			}
		}

		[Fact]
		public void Le_bouton_donne_le_nombre_d_articles_en_stock_negatif_du_magasin()
		{
			long no = _Magasin * 10;
			// Worked case: the store has stocks -3, -1 and 4, and the row at -2 belongs to the
			// next store number. Two rows of the store are negative, and the button is expected to
			// read -2.
			Connexion.Sql($"INSERT INTO article (no_article, no_magasin, stock) VALUES ({no + 1}, {_Magasin}, -3), ({no + 2}, {_Magasin}, -1), ({no + 3}, {_Magasin}, 4), ({no + 4}, {_Magasin + 1}, -2)");
			Assert.Equal("Anomalie de stock : -2", Compter());
		}

		[Fact]
		public void Sans_stock_negatif_le_bouton_le_dit()
		{
			// A stock of zero is not negative, so the store has no anomaly.
			Connexion.Sql($"INSERT INTO article (no_article, no_magasin, stock) VALUES ({_Magasin * 10 + 5}, {_Magasin}, 0)");
			Assert.Equal("Aucune anomalie de stock", Compter());
		}
	}
}
