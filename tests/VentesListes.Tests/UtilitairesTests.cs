using System;
using System.Linq;
using System.Windows.Forms;
using Listes;
using Ventes.Statistiques;
using Xunit;

namespace VentesListes.Tests
{
	/// <summary>
	/// « Statistiques et utilitaires » de la liste des ventes (UtilitairesNF525) sur la journée choisie :
	/// le Z sur l'imprimante ticket, une analyse du C.A.
	/// </summary>
	[Collection("Session")]
	public class UtilitairesTests : IDisposable
	{
		readonly Session _S;
		readonly Jeu _J = new Jeu();

		public UtilitairesTests(Session s)
		{
			_S = s;
			_J.Poser();
		}

		public void Dispose()
		{
			try { _S.Fermer(); }
			finally { _J.Enlever(); }
		}

		/// <summary>La liste des ventes, la journée du test choisie, puis « Statistiques et utilitaires » avec l'outil donné.</summary>
		UtilitairesNF525 Utilitaires(ListAction Outil)
		{
			Form f = Session.Menu("&Ventes|&Liste des ventes", "ListeVentesNF525");
			Browse.Browse arbre = Session.Champ<Browse.Browse>(f, "browse1");
			Session.Attendre(() => arbre.IndexReference(_J.NoJour.ToString()) >= 0 && Session.Libre(arbre), "journée");
			UtilitairesNF525 u = null;
			// Une relecture de la liste encore en cours peut remplacer la sélection : choisie de nouveau tant que la fenêtre n'est pas ouverte
			Session.Attendre(() =>
			{
				if ((u = Application.OpenForms.OfType<UtilitairesNF525>().FirstOrDefault(o => o.Visible)) == null && arbre.IndexReference(_J.NoJour.ToString()) >= 0)
				{
					arbre.SetSelected(_J.NoJour.ToString());
					Session.Champ<Button>(f, "vStat").PerformClick();
				}
				return u != null;
			}, "utilitaires");
			Session.Attendre(() => Session.Champ<AvControl.AvMultiMag>(u, "avMagasin").GetListMags().Contains(_J.No.ToString()), "magasin choisi");
			Session.Champ<AvTextBox.AvListEnum>(u, "avAction").SelectedItem = Outil;
			return u;
		}

		[Fact]
		public void Le_z_de_la_journee_sort_sur_l_imprimante_ticket()
		{
			Session.Recu();
			UtilitairesNF525 u = Utilitaires(ListAction.Z);
			Session.Champ<Button>(u, "vOk").PerformClick();
			string z = "";
			Session.Attendre(() => (z += Session.Recu()).Contains("TOTAL C.A."), "Z imprimé");
			Session.Calme();
			z += Session.Recu();
			Assert.Contains("TOTAL C.A. T.T.C        =      42.50", z);
		}

		/// <summary>La feuille de journée, bâtie sur les briques d'analyse que la base livre, s'ouvre en aperçu avec le C.A. de la journée.</summary>
		[Fact]
		public void La_feuille_de_journee_s_affiche_avec_le_ca_de_la_journee()
		{
			UtilitairesNF525 u = Utilitaires(ListAction.FeuilleJournee);
			Session.Champ<Button>(u, "vOk").PerformClick();
			LienSGBDM.Impressions.VPreviewWindow apercu = null;
			Session.Attendre(() => (apercu = Application.OpenForms.OfType<LienSGBDM.Impressions.VPreviewWindow>().FirstOrDefault()) != null, "feuille de journée");
			string pdf = System.IO.Path.GetTempFileName();
			new VReport.Renderer.PDF(Session.Champ<LienSGBDM.Impressions.VPreviewControl>(apercu, "vPreviewControl1").Formater).Render(Parametre.CurrentUser.Params, pdf, "feuille");
			string texte;
			using (UglyToad.PdfPig.PdfDocument doc = UglyToad.PdfPig.PdfDocument.Open(pdf))
				texte = string.Join(" ", doc.GetPages().Select(p => string.Join(" ", p.GetWords().Select(w => w.Text))));
			System.IO.File.Delete(pdf);
			apercu.Close();
			Assert.Contains("Total CA : 42.50", texte);
		}

		[Fact]
		public void Le_ca_general_de_la_journee_s_affiche()
		{
			UtilitairesNF525 u = Utilitaires(ListAction.CAGeneral);
			// L'outil choisi se montre par son nom dans la liste des outils
			BListView outils = Session.Champ<AvTextBox.AvListEnum>(u, "avAction");
			Assert.Equal("5 - C.A. Général", outils.Items[outils.Selected].data[0].formatText(outils.Columns[0]));
			Session.Champ<Button>(u, "vOk").PerformClick();
			AnalyseGeneral a = null;
			Session.Attendre(() => (a = Application.OpenForms.OfType<AnalyseGeneral>().FirstOrDefault(o => o.Visible)) != null, "C.A. général");
			ListeAvecBouton articles = Session.Champ<ListeAvecBouton>(a, "bLArticle"), reglements = Session.Champ<ListeAvecBouton>(a, "bLReglement");
			Session.Attendre(() => articles.Items.Count > 0 && reglements.Items.Count > 0, "C.A. lu");
			Session.Calme();
			// Par type de règlement et au total encaissé : le nombre de débits et le montant entré, avec sa monnaie
			string ligne(ListeAvecBouton l, string Type, int Nombre, int Montant)
			{
				BListViewItem r = Enumerable.Range(0, l.Items.Count).Select(i => l.Items[i]).Single(i => i.data[0].formatText(l.Columns[0]) == Type);
				return r.data[Nombre].formatText(l.Columns[Nombre]) + " " + r.data[Montant].formatText(l.Columns[Montant]);
			}
			Assert.Equal("1 €30.00", ligne(reglements, "ESPÈCES", 1, 3));
			Assert.Equal("1 €12.50", ligne(reglements, "CARTE BANCAIRE", 1, 3));
			Assert.Equal("2 €42.50", ligne(reglements, "C.A. ENCAISSÉ", 1, 3));
			// Les articles vendus : 3 pièces pour 42.50
			Assert.Equal("3 €42.50", ligne(articles, "ARTICLES", 4, 1));
			a.Close();
		}
	}
}
