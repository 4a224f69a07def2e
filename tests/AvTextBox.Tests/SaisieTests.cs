/*
 * Tests the date and amount cell editors, the language text box and the folder picker under the
 * fr-FR culture, with a stub parameter source in place of the user's settings. The constructor
 * sets the LoadPack culture, the thread culture and Parametre.CurrentUser.Params before each test.
 * Dispose puts back the saved LoadPack culture and clears the parameters. ParamsTest is also used
 * by the picker tests.
 */
using System;
using System.Globalization;
using System.Linq;
using AvTextBox;
using IOLicence;
using LoadResources;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using VegaControl;
using Xunit;

namespace AvTextBox.Tests
{
	public class SaisieTests : IDisposable
	{
		/// <summary>
		/// Read before the constructor changes it, so that Dispose can put it back.
		/// </summary>
		readonly CultureInfo _Culture = LoadPack.CurrentCulture;

		public SaisieTests()
		{
			// Under fr-FR, "12,5" parses as twelve and a half and dates print as day/month/year.
			// The thread culture is set to the same value.
			LoadPack.CurrentCulture = new CultureInfo("fr-FR");
			System.Threading.Thread.CurrentThread.CurrentCulture = LoadPack.CurrentCulture;
			Parametre.CurrentUser.Params = new ParamsTest();
		}

		public void Dispose()
		{
			LoadPack.CurrentCulture = _Culture;
			Parametre.CurrentUser.Params = null;
		}

		[Fact]
		public void Date_cell_editor_gives_back_the_typed_date_and_refuses_a_wrong_entry()
		{
			var editeur = new AvRControlDate();
			var saisie = editeur.Controls.OfType<VTextBox>().Single();

			// An entry with dots is accepted and written back in the culture's short form,
			// 14/07/2023.
			saisie.Text = "14.7.2023";
			Assert.True(editeur.OnValidating());
			Assert.Equal(new DateTime(2023, 7, 14), editeur.Donnee);
			Assert.Equal("14/07/2023", saisie.Text);

			// Day 32 of month 13 is refused, and Donnee keeps the last valid date.
			saisie.Text = "32/13/2023";
			Assert.False(editeur.OnValidating());
			Assert.Equal(new DateTime(2023, 7, 14), editeur.Donnee);

			// An empty entry is valid and gives DateTime.MinValue.
			saisie.Text = "";
			Assert.True(editeur.OnValidating());
			Assert.Equal(DateTime.MinValue, editeur.Donnee);
		}

		[Fact]
		public void Amount_cell_editor_gives_back_the_typed_amount_and_refuses_letters()
		{
			var editeur = new AvRControlMonetaire();
			Assert.Equal(2, editeur.AvNumerique.DecimalPlaces);

			editeur.AvNumerique.Text = "12,5";
			Assert.True(editeur.OnValidating());
			// Donnee is an object array with the amount as its first item.
			Assert.Equal(12.5m, ((object[])editeur.Donnee)[0]);

			// A wrong entry is refused: the box goes back to the last amount.
			editeur.AvNumerique.Text = "douze";
			editeur.OnValidating();
			Assert.Equal(12.5m, ((object[])editeur.Donnee)[0]);
			// The refused text is replaced by the last amount with two decimals.
			Assert.Equal("12,50", editeur.AvNumerique.Text);
		}

		[Fact]
		public void Language_box_keeps_the_text_typed_in_each_language()
		{
			var langue = new AvLangage();
			var zone = new AvTextBoxLangue { LangageSelector = langue, LangElement = new LocalizableString() };
			// The text follows the selected language, and a language with no text yet shows an
			// empty box; the test expects index 1 to be English.
			langue.SelectedIndex = 0;
			zone.Text = "Bonjour";
			langue.SelectedIndex = 1;
			Assert.Equal("", zone.Text);
			zone.Text = "Hello";
			langue.SelectedIndex = 0;
			Assert.Equal("Bonjour", zone.Text);
			Assert.Equal("Hello", zone.LangElement[new CultureInfo("en")]);
		}

		[Fact]
		public void Cancelling_the_folder_dialog_keeps_the_folder_already_chosen()
		{
			var repertoire = new AvRepertoire { Repertoire = "/srv/sauvegardes" };
			var fenetre = new System.Windows.Forms.Form();
			fenetre.Controls.Add(repertoire);
			fenetre.Show();
			// The dialog is closed with Cancel as soon as it is up.
			var minuterie = new System.Windows.Forms.Timer { Interval = 200 };
			minuterie.Tick += (s, e) =>
			{
				// ToArray takes a copy first, because closing a dialog changes OpenForms while it
				// is being enumerated.
				foreach (var boite in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal).ToArray())
					boite.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			};
			minuterie.Start();
			try
			{
				// The click runs the dialog modally, and the timer's ticks are handled by the
				// dialog's own message loop.
				repertoire.Controls.OfType<VButton>().Single().PerformClick();
			}
			finally
			{
				// The timer is disposed before the form, so it cannot fire once the form is gone.
				minuterie.Dispose();
				fenetre.Dispose();
			}
			Assert.Equal("/srv/sauvegardes", repertoire.Repertoire);
		}

		/// <summary>
		/// A minimal IParamsValues that returns neutral values: null, empty strings, zero, false
		/// and DateTime.MinValue. Username is "test" and ValidityDate is DateTime.MaxValue.
		/// </summary>
		internal class ParamsTest : IParamsValues
		{
			public string No_Profil { get; set; }
			public string No_Magasin { get; set; }
			public CultureInfo ProfilCulture { get { return null; } }
			public IOLicence.IOLicence Licence { get { return null; } }
			public bool Drafting { get; set; }
			public string Username { get { return "test"; } }
			public DateTime ValidityDate { get { return DateTime.MaxValue; } }
			public string XmlFilter { get { return ""; } }
			public object GetValue(string Params_Key) { return null; }
			public System.Drawing.Color GetColor(string Params_Key) { return System.Drawing.Color.Gold; }
			public string GetString(string Params_Key) { return ""; }
			public System.Drawing.Font GetFont(string Params_Key) { return null; }
			/// <summary>
			/// Only "ParamTailleDecimal" gives 2. The amount editor test expects two decimal
			/// places.
			/// </summary>
			public int GetInt32(string Params_Key) { return Params_Key == "ParamTailleDecimal" ? 2 : 0; }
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
	}
}
