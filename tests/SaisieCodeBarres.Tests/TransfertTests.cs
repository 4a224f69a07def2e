using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AvTextBox;
using LectureCodeBarres;
using SaisieCodeBarres.Transfert;
using VegaControl;
using Xunit;
using static SaisieCodeBarres.Tests.Session;

namespace SaisieCodeBarres.Tests
{
	/// <summary>
	/// La saisie d'un transfert par codes barres (SaisieTransfert, comme l'ouvre l'entête EnteteTra) : les codes que tient
	/// le lecteur (le remplaçant stubs/Opticon.csp2.net, sur un fichier de codes) passés au champ de lecture, cherchés dans
	/// la base, enregistrés dans le transfert ; le code sans article est signalé et n'est pas enregistré.
	/// </summary>
	public class TransfertTests : IDisposable
	{
		readonly Session _Session = new Session();
		readonly string _Codes = Path.GetTempFileName();

		public void Dispose()
		{
			_Session.Dispose();
			File.Delete(_Codes);
		}

		[Fact]
		public void Les_codes_du_lecteur_sont_compares_a_la_base_enregistres_et_le_code_sans_article_signale()
		{
			long n = (DateTime.Now.Ticks / 10) % 1000000000000L;
			Magasins(n);
			string connu = Article(n, n);
			string inconnu = "9" + n;
			string[] lus = CodesDuLecteur(_Codes, connu, connu, inconnu);
			DatasTra datas = new DatasTra { Libelle = "Transfert " + n };
			// Comme l'ouvre l'entête : la fenêtre de l'entête, elle-même ouverte par la liste.
			Form entete = new Form { Owner = _Session.Principale };
			entete.Show();
			SaisieTransfert saisie = new SaisieTransfert(datas);
			saisie.ShowOwned(entete);
			Calme(saisie);
			Champ<AvMagasin>(saisie, "avRechFileMagEme").SetNoMagasin(n.ToString(), false);
			Champ<AvMagasin>(saisie, "avRechFileMagRec").SetNoMagasin((n + 1).ToString(), false);
			Lire(saisie, lus, connu, () => Convert.ToInt64(Sql("SELECT count(*) FROM tracode AS t JOIN enttrabar AS e USING (no_enttrabar) WHERE e.libelle = @p0", datas.Libelle)));

			Assert.Equal(2L, Convert.ToInt64(Sql("SELECT sum(t.qte_d) FROM tracode AS t JOIN enttrabar AS e USING (no_enttrabar) WHERE e.libelle = @p0 AND t.code = @p1 AND t.no_magasin = @p2 AND t.no_magasinlien = @p3", datas.Libelle, connu, n, n + 1)));
			Assert.Equal(0L, Convert.ToInt64(Sql("SELECT count(*) FROM tracode WHERE code = @p0", inconnu)));
			Assert.Equal(datas.Reference, Convert.ToString(Sql("SELECT no_enttrabar FROM enttrabar WHERE libelle = @p0", datas.Libelle)));
			// A la fermeture, l'entête est libéré et la mise à jour en temps réel proposée : acceptée, elle enregistre le
			// transfert en mouvements de stock (l'envoi du magasin émetteur et la réception du récepteur).
			Reponses.Enqueue("Yes");
			saisie.Close();
			Attendre(() => saisie.IsDisposed, "fermeture de la saisie");
			Attendre(() => Convert.ToInt32(Sql("SELECT maj FROM enttrabar WHERE no_enttrabar = @p0", Convert.ToInt64(datas.Reference))) == (int)DalvaFen.OpMaj.Totale, "mise à jour du transfert");
			Assert.Contains(Messages, m => m.Contains("mettre à jour maintenant"));
			Assert.Equal(2L, Convert.ToInt64(Sql("SELECT sum(d.qt_mvt) FROM mvtmagasin AS mm JOIN mvtlig AS l USING (no_mvtmagasin) JOIN mvtdet AS d USING (no_mvtlig) "
				+ "WHERE mm.no_magasin = @p0 AND mm.no_magasinlien = @p1 AND d.no_article = @p0", n, n + 1)));
			entete.Close();
		}
	
		/// <summary>
		/// La comparaison (CompareX) des transferts prévus liés (mvtdet) avec les codes saisis (tracode), par modèle et
		/// taille : un code sans article ne se range nulle part et compte en quantités inconnues.
		/// </summary>
		[Fact]
		public void La_comparaison_range_les_codes_par_modele_et_taille_et_compte_les_codes_inconnus()
		{
			long n = (DateTime.Now.Ticks / 10) % 1000000000000L;
			Magasins(n);
			string connu = Article(n, n);
			Sql("INSERT INTO mvtmagasin (no_mvtmagasin, typeent, no_magasin, no_magasinlien) VALUES (@p0, 32, @p0, @p1)", n, n + 1);
			Sql("INSERT INTO mvtlig (no_mvtlig, no_mvtmagasin, no_critmod) VALUES (@p0, @p0, @p0)", n);
			Sql("INSERT INTO mvtdet (no_mvtdet, no_mvtlig, no_article, no_libtaille, qt_cde) VALUES (@p0, @p0, @p0, @p0, 3)", n);
			Sql("INSERT INTO enttrabar (no_enttrabar, libelle) VALUES (@p0, 'Comparaison')", n);
			Sql("INSERT INTO tracode (no_tracode, no_enttrabar, code, qte_d) VALUES (@p0, @p0, @p1, 2), (@p2, @p0, @p3, 4)", n, connu, n + 1, "9" + n);

			CompareX comparaison = new CompareX();
			LienSGBDM.ContexteFrontEnd contexte = new LienSGBDM.ContexteFrontEnd(new TemplateObjet.ProgressTraitment());
			comparaison.LoadBonsMvt(contexte, new System.Collections.Generic.List<long> { n });
			comparaison.AddCodeBarresTra(contexte, n);

			CompareX.TailleDiff taille = comparaison.GetList().Single().TailleDiffs[2];
			Assert.Equal(3, taille.Attendu);
			Assert.Equal(2, taille.Saisie);
			Assert.Equal(4, comparaison.CptBARInconnus);
		}

		/// <summary>
		/// La mise à jour d'un transfert saisi, lancée comme la saisie la lance à sa fermeture (ListeSaisie.MajTransfert,
		/// avec impression) sur un poste dont l'imprimante de tickets est paramétrée (le remplaçant de port, sur un
		/// fichier) : le bordereau des mouvements de stock créés s'imprime, avec le code transféré.
		/// </summary>
		[Fact]
		public void Le_bordereau_de_la_mise_a_jour_d_un_transfert_imprime_ses_mouvements()
		{
			long n = (DateTime.Now.Ticks / 10) % 1000000000000L;
			Magasins(n);
			string code = Article(n, n);
			// Son code EAN 13, que le bordereau imprime
			Sql("INSERT INTO code (no_code, code, type) VALUES (@p0, @p1, 0)", n + 5, "3" + n);
			Sql("INSERT INTO critcode (no_critcode, no_code, no_critmod, no_libtaille) VALUES (@p0, @p0, @p1, @p1)", n + 5, n);
			Sql("INSERT INTO enttrabar (no_enttrabar, libelle) VALUES (@p0, 'Transfert imprimé')", n);
			Sql("INSERT INTO tracode (no_tracode, no_enttrabar, code, qte_d, no_magasin, no_magasinlien) VALUES (@p0, @p0, @p1, 2, @p0, @p2)", n, code, n + 1);
			string ticket = Path.GetTempFileName();
			PortStandIn.TOptionFichier.Inscrire();
			Parametre.CurrentUser.Params.SetValue("ParamsITicket", Port.SerialiseurOption.LoadFromXML(new Port.SerialiseurOption(new PortStandIn.TOptionFichier { Fichier = ticket }).ToXml()));
			PlugIns.PluginManager.DefaultManager.ApplyOptions(Parametre.CurrentUser.Params);
			try
			{
				ListeSaisie.MajTransfert(_Session.Principale, null, new System.Collections.Generic.List<string> { n.ToString() }, false, true, true);
				Form reglages = null;
				Attendre(() => (reglages = Application.OpenForms.OfType<ParametrageEditionCodesBarres>().FirstOrDefault()) != null, "réglages du bordereau");
				Champ<Button>(reglages, "vButtonPrint").PerformClick();
				Attendre(() => reglages.IsDisposed, "impression du bordereau");
				string imprime = File.ReadAllText(ticket, System.Text.Encoding.GetEncoding(28591));
				Assert.Contains("TRANSFERTS DE MARCHANDISES", imprime);
				Assert.Contains("3" + n, imprime);
			}
			finally
			{
				Parametre.CurrentUser.Params.SetValue("ParamsITicket", Port.SerialiseurOption.Default);
				PlugIns.PluginManager.DefaultManager.ApplyOptions(Parametre.CurrentUser.Params);
				File.Delete(ticket);
			}
		}

		/// <summary>
		/// Le choix des transferts à lier à une saisie (SelectionTransfert, comme l'ouvre le bouton de l'entête EnteteTra) :
		/// les transferts émis qui attendent encore des quantités.
		/// </summary>
		[Fact]
		public void Le_choix_des_transferts_montre_les_transferts_emis_en_attente()
		{
			long n = (DateTime.Now.Ticks / 10) % 1000000000000L;
			Magasins(n);
			Sql("INSERT INTO mvtent (no_mvtent, libelle) VALUES (@p0, @p1)", n, "Attente " + n);
			Sql("INSERT INTO mvtmagasin (no_mvtmagasin, no_mvtent, typeent, no_magasin, no_magasinlien, maj, t_qt_cde) VALUES (@p0, @p0, 32, @p0, @p1, 2, 3)", n, n + 1);
			Form entete = new Form { Owner = _Session.Principale };
			entete.Show();
			SelectionTransfert choix = new SelectionTransfert(piu_GestionStock.Metier.Mouvement.MetierMvt.TypeUniversalMvt.MvtTranfertEmis);
			choix.ShowOwned(entete);
			Calme(choix);
			ListTransfert liste = Champ<ListTransfert>(choix, "_Liste");
			Champ<CheckBox>(liste, "vMonmagasin").Checked = false;
			Attendre(() => liste.BrowseTra.Items.Cast<Listes.BListViewItem>().Any(i => i.data.Any(d => Convert.ToString(d.donnee) == "Attente " + n)), "transfert en attente");
			choix.Close();
			entete.Close();
		}

		/// <summary>
		/// La saisie ouverte par un utilisateur qui n'a que le droit des transferts chaussette propose les types de
		/// transfert chaussette, et eux seuls.
		/// </summary>
		[Fact]
		public void Le_seul_droit_des_transferts_chaussette_propose_les_types_chaussette()
		{
			IOLicence.Rights droits = LienSGBDM.SGBDM.Replicateur.CurrentRights;
			IOLicence.CSTRights[] autres = { IOLicence.CSTRights.PackChoixTypeTransfertClassiqueClassique, IOLicence.CSTRights.PackChoixTypeTransfertClassiqueDeclassement, IOLicence.CSTRights.PackChoixTypeTransfertClassiqueMode };
			droits.Revoke(autres);
			try
			{
				using (SaisieTransfert saisie = new SaisieTransfert(new DatasTra()))
					Assert.Equal(new object[] { piu_GestionStock.Metier.Mouvement.MetierMvt.TypeUniversalMvt.TransfertMagasinEntreMagasinChaussette, piu_GestionStock.Metier.Mouvement.MetierMvt.TypeUniversalMvt.TransfertServiceEntreMagasinsChaussette },
						Champ<AvComboBoxEnum>(saisie, "vComboBoxTypeTra").Items.Cast<object>().ToArray());
			}
			finally
			{
				droits.Add(autres);
			}
		}
	}
}
