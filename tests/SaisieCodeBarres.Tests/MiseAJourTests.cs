using System;
using System.Linq;
using System.Windows.Forms;
using DalvaFen;
using ObnoTor;
using SaisieCodeBarres.ChangementPrix;
using SaisieCodeBarres.Inventaire;
using Xunit;
using static SaisieCodeBarres.Tests.Session;

namespace SaisieCodeBarres.Tests
{
	/// <summary>
	/// La mise à jour (MAJ) d'une saisie d'inventaire et d'une saisie de changement de prix, faite par le service
	/// (TRAITMENT) : les articles du magasin de la saisie prennent
	/// leur stock compté ou leur prix ; le code d'un article que ce magasin n'a pas est une erreur du journal, et la saisie
	/// n'est mise à jour que partiellement.
	/// </summary>
	public class MiseAJourTests : IDisposable
	{
		readonly Session _Session = new Session();
		readonly Form _Entete = new Form();
		readonly long _N = (DateTime.Now.Ticks / 10) % 1000000000000L;
		readonly string[] _Codes;

		public MiseAJourTests()
		{
			Magasins(_N);
			// Deux articles du magasin _N, et celui de l'autre magasin seul, dont le code se lit aussi
			_Codes = new[] { Article(_N, _N), Article(_N + 2, _N), Article(_N + 4, _N + 1) };
			_Entete.Owner = _Session.Principale;
			_Entete.Show();
		}

		public void Dispose()
		{
			_Entete.Close();
			_Session.Dispose();
		}

		/// <summary>
		/// Les codes lus un à un dans la saisie (Ligne, avec le rang du code, achève la ligne), fermée ; puis sa mise à jour
		/// lancée comme la lance le bouton de sa liste (ListeSaisie.MajInventaire...), sur la fenêtre principale : la liste
		/// lit la licence à son chargement.
		/// </summary>
		void Saisir(VForm Saisie, string Entete, string Lignes, string Libelle, int[] Rangs, Action<int> Ligne, MajBar.MiseAJourBar Maj)
		{
			Func<long> compte = () => Convert.ToInt64(Sql($"SELECT count(*) FROM {Lignes} JOIN {Entete} AS e USING (no_{Entete}) WHERE e.libelle = @p0", Libelle));
			Saisie.ShowOwned(_Entete);
			Calme(Saisie);
			LectureCodeBarres.ControlCode lecture = Champ<LectureCodeBarres.ControlCode>(Saisie, "controlCodeBarres");
			foreach (int i in Rangs)
			{
				long avant = compte();
				lecture.Text = _Codes[i];
				lecture.RechercheParCode(_Codes[i]);
				Calme(Saisie);
				Ligne(i);
				Attendre(() => compte() == avant + 1, "enregistrement de " + _Codes[i]);
				Calme(Saisie);
			}
			Saisie.Close();
			Attendre(() => Saisie.IsDisposed, "fermeture de la saisie");
			Maj.Run(_Session.Principale, Convert.ToString(Sql($"SELECT no_{Entete} FROM {Entete} WHERE libelle = @p0", Libelle)), OpMaj.Aucune, Libelle);
			Attendre(() => Convert.ToInt32(Sql($"SELECT maj FROM {Entete} WHERE libelle = @p0", Libelle)) == (int)OpMaj.Partielle, "mise à jour de la saisie");
			Attendre(() => Messages.Any(m => m.Contains("erreurs graves")), "journal de la mise à jour");
		}

		string Articles(string Colonne)
		{
			return Convert.ToString(Sql($"SELECT string_agg({Colonne}::text, ' ' ORDER BY no_article) FROM article WHERE no_article IN (@p0, @p1, @p2)", _N, _N + 2, _N + 4));
		}

		[Fact]
		public void L_inventaire_donne_leur_stock_compte_aux_articles_du_magasin_et_signale_le_code_sans_article()
		{
			DatasInv datas = new DatasInv { Libelle = "Inventaire " + _N, No_Magasin = _N.ToString() };
			SaisieInventaire saisie = new SaisieInventaire(datas);
			Champ<CheckBox>(saisie, "vCheckBoxQteAuto").Checked = true;
			Saisir(saisie, "entinvbar", "invcode", datas.Libelle, new[] { 0, 0, 1, 2 }, i => { }, new MajBar.MAJInventaire());
			Assert.Equal("2 1 5", Articles("stock"));
		}

		[Fact]
		public void Le_changement_de_prix_donne_leur_prix_aux_articles_du_magasin_et_signale_le_code_sans_article()
		{
			DatasChg datas = new DatasChg { Libelle = "Prix " + _N, No_Magasin = _N.ToString() };
			SaisieChgPrix saisie = new SaisieChgPrix(datas);
			// Le prix se saisit après la lecture du code ; quitter le champ du prix enregistre la ligne.
			NumericUpDown pv = Champ<NumericUpDown>(saisie, "schemaNumUpDownPV");
			Saisir(saisie, "entprixbar", "prixcode", datas.Libelle, new[] { 0, 1, 2 }, i =>
			{
				pv.Value = new[] { 19.9m, 24.5m, 9.9m }[i];
				typeof(SaisieChgPrix).GetMethod("schemaNumUpDownPV_Validated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(saisie, new object[] { pv, EventArgs.Empty });
			}, new MajBar.MAJChangPrix());
			Assert.Equal("19.9000 24.5000 0.0000", Articles("pv"));
		}

		/// <summary>
		/// L'entête d'un changement de prix téléchargé, ouvert sans sa saisie (ReceptionDonnee.OpenEntete, qui le
		/// marque en cours) et validé sans changement, la mise à jour proposée refusée : il est libéré (maj 0).
		/// </summary>
		[Fact]
		public void L_entete_valide_sans_saisie_ni_changement_est_libere()
		{
			Sql("INSERT INTO collection (no_collection, libelle) VALUES (@p0, 'Hiver')", _N);
			Sql("INSERT INTO entprixbar (no_entprixbar, no_collection, date, libelle, ndemarque) VALUES (@p0, @p0, current_date, @p1, 1)", _N, "Prix " + _N);
			Func<int> maj = () => Convert.ToInt32(Sql("SELECT maj FROM entprixbar WHERE no_entprixbar = @p0", _N));
			Communication.ReceptionDonnee.OpenEntete(_N.ToString(), 4, _Session.Principale, false, false);
			Form fiche = null;
			Attendre(() => (fiche = Application.OpenForms.OfType<TemplateRecord.RecordObjectContainer>().FirstOrDefault(f => f.Visible)) != null && maj() == (int)OpMaj.Encours, "l'entête en cours");
			Calme(fiche);
			Reponses.Enqueue("No");
			Champ<Button>(fiche, "vButtonValider").PerformClick();
			Attendre(() => maj() == (int)OpMaj.Aucune, "libération de l'entête");
			// Mono ne ferme pas une fenêtre désactivée, comme l'est celle-ci pendant l'envoi : elle est fermée ici.
			Attendre(() => fiche.IsDisposed || fiche.Enabled, "fin de l'envoi");
			if (!fiche.IsDisposed)
				fiche.Close();
			Attendre(() => fiche.IsDisposed, "fermeture de l'entête");
		}
	}
}
