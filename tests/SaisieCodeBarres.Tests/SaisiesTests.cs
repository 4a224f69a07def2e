using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AvTextBox;
using ObnoTor;
using SaisieCodeBarres.ChangementPrix;
using SaisieCodeBarres.Inventaire;
using SaisieCodeBarres.Receptions;
using SaisieCodeBarres.Retours;
using Xunit;
using static SaisieCodeBarres.Tests.Session;

namespace SaisieCodeBarres.Tests
{
	/// <summary>
	/// Les autres saisies par codes barres, ouvertes comme leur entête les ouvre et menées comme celle du transfert :
	/// les codes du lecteur cherchés dans la base, celui d'un article enregistré, celui sans article signalé.
	/// </summary>
	public class SaisiesTests : IDisposable
	{
		readonly Session _Session = new Session();
		readonly string _Codes = Path.GetTempFileName();
		readonly Form _Entete = new Form();
		readonly long _N = (DateTime.Now.Ticks / 10) % 1000000000000L;
		readonly string _Connu;
		readonly string[] _Lus;

		public SaisiesTests()
		{
			Magasins(_N);
			_Connu = Article(_N, _N);
			_Lus = CodesDuLecteur(_Codes, _Connu, _Connu, "9" + _N);
			_Entete.Owner = _Session.Principale;
			_Entete.Show();
		}

		public void Dispose()
		{
			_Entete.Close();
			_Session.Dispose();
			File.Delete(_Codes);
		}

		VForm Ouvrir(VForm Saisie)
		{
			Saisie.ShowOwned(_Entete);
			Calme(Saisie);
			return Saisie;
		}

		/// <summary>La saisie fermée comme par son bouton : l'entête est libéré, la mise à jour immédiate n'est pas demandée.</summary>
		static void Fermer(VForm Saisie)
		{
			Reponses.Enqueue("No");
			Saisie.Close();
			Attendre(() => Saisie.IsDisposed, "fermeture de " + Saisie.Text);
		}

		/// <summary>La quantité enregistrée du code d'article et celle du code sans article, sous l'entête de ce libellé.</summary>
		void Verifier(string Entete, string Lignes, string Libelle)
		{
			Assert.Equal(2L, Convert.ToInt64(Sql($"SELECT sum(l.qte_d) FROM {Lignes} AS l JOIN {Entete} AS e USING (no_{Entete}) WHERE e.libelle = @p0 AND l.code = @p1", Libelle, _Connu)));
			Assert.Equal(0L, Convert.ToInt64(Sql($"SELECT count(*) FROM {Lignes} WHERE code = @p0", "9" + _N)));
		}

		Func<long> Compte(string Entete, string Lignes, string Libelle)
		{
			return () => Convert.ToInt64(Sql($"SELECT count(*) FROM {Lignes} AS l JOIN {Entete} AS e USING (no_{Entete}) WHERE e.libelle = @p0", Libelle));
		}

		[Fact]
		public void L_inventaire_enregistre_les_codes_lus_et_signale_le_code_sans_article()
		{
			DatasInv datas = new DatasInv { Libelle = "Inventaire " + _N, No_Magasin = _N.ToString() };
			VForm saisie = Ouvrir(new SaisieInventaire(datas));
			Lire(saisie, _Lus, _Connu, Compte("entinvbar", "invcode", datas.Libelle));
			Verifier("entinvbar", "invcode", datas.Libelle);
			Fermer(saisie);
		}

		[Fact]
		public void La_reception_enregistre_les_codes_lus_et_signale_le_code_sans_article()
		{
			DatasRec datas = new DatasRec { Libelle = "Réception " + _N, No_Magasin = _N.ToString() };
			VForm saisie = Ouvrir(new SaisieReception(datas));
			Lire(saisie, _Lus, _Connu, Compte("entrecbar", "reccode", datas.Libelle));
			Verifier("entrecbar", "reccode", datas.Libelle);
			Fermer(saisie);
		}

		[Fact]
		public void Le_retour_fournisseur_enregistre_les_codes_lus_et_signale_le_code_sans_article()
		{
			DatasRet datas = new DatasRet { Libelle = "Retour " + _N, No_Magasin = _N.ToString() };
			VForm saisie = Ouvrir(new SaisieRetour(datas));
			Lire(saisie, _Lus, _Connu, Compte("entmvtbar", "mvtcode", datas.Libelle));
			Verifier("entmvtbar", "mvtcode", datas.Libelle);
			Fermer(saisie);
		}

		/// <summary>
		/// Une ligne ouverte en modification, puis une autre ligne choisie dans la liste : le code lu ensuite s'ajoute en
		/// nouvelle ligne et ne remplace pas la ligne quittée.
		/// </summary>
		[Fact]
		public void Le_retour_fournisseur_ajoute_le_code_lu_apres_le_choix_d_une_autre_ligne()
		{
			DatasRet datas = new DatasRet { Libelle = "Retour " + _N, No_Magasin = _N.ToString() };
			VForm saisie = Ouvrir(new SaisieRetour(datas));
			try
			{
				Func<long> lignes = Compte("entmvtbar", "mvtcode", datas.Libelle);
				Lire(saisie, new[] { _Connu, _Connu }, _Connu, lignes);
				Listes.ListeAvecBouton liste = Champ<Listes.ListeAvecBouton>(saisie, "browseCb");
				liste.Selected = 0;
				liste.ClickModification();
				liste.Selected = 1;
				Lire(saisie, new[] { _Connu }, _Connu, lignes);
				Assert.Equal(3L, lignes());
			}
			finally
			{
				Fermer(saisie);
			}
		}

		[Fact]
		public void Le_changement_de_prix_enregistre_les_codes_lus_et_signale_le_code_sans_article()
		{
			DatasChg datas = new DatasChg { Libelle = "Prix " + _N, No_Magasin = _N.ToString() };
			VForm saisie = Ouvrir(new SaisieChgPrix(datas));
			// Le prix se saisit après la lecture du code ; quitter le champ du prix enregistre la ligne.
			LectureCodeBarres.ControlCode lecture = Champ<LectureCodeBarres.ControlCode>(saisie, "controlCodeBarres");
			NumericUpDown pv = Champ<NumericUpDown>(saisie, "schemaNumUpDownPV");
			Func<long> lignes = Compte("entprixbar", "prixcode", datas.Libelle);
			foreach (string code in _Lus)
			{
				long avant = lignes();
				lecture.Text = code;
				lecture.RechercheParCode(code);
				Calme(saisie);
				if (code == _Connu)
				{
					pv.Value = 19.9m;
					typeof(SaisieChgPrix).GetMethod("schemaNumUpDownPV_Validated", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(saisie, new object[] { pv, EventArgs.Empty });
					Attendre(() => lignes() == avant + 1, "enregistrement de " + code);
					Calme(saisie);
				}
				else
					Attendre(() => Application.OpenForms.Cast<Form>().Any(f => f.GetType().Name == "VirtualWindow" && Champ<string>(Champ<object>(f, "_Owner"), "_Title") == "Code inconnu"), "signalement de " + code);
			}
			Assert.Equal(2L, Convert.ToInt64(Sql("SELECT count(*) FROM prixcode AS l JOIN entprixbar AS e USING (no_entprixbar) WHERE e.libelle = @p0 AND l.code = @p1 AND l.pv = 19.9", datas.Libelle, _Connu)));
			Fermer(saisie);
		}
	}
}
