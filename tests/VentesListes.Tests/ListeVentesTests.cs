using System;
using System.Linq;
using System.Windows.Forms;
using Listes;
using Xunit;

namespace VentesListes.Tests
{
	/// <summary>
	/// La liste des ventes (« &amp;Ventes|&amp;Liste des ventes ») : l'arbre des journées par date, magasin et
	/// caisse, les débits d'une journée et leurs totaux, sur un magasin et une journée posés par le test.
	/// </summary>
	[Collection("Session")]
	public class ListeVentesTests : IDisposable
	{
		readonly Session _S;
		readonly Jeu _J = new Jeu();

		public ListeVentesTests(Session s)
		{
			_S = s;
			_J.Poser();
		}

		public void Dispose()
		{
			try { _S.Fermer(); }
			finally { _J.Enlever(); }
		}

		[Fact]
		public void L_arbre_montre_la_journee_du_magasin_et_la_caisse_ses_debits()
		{
			Form f = Session.Menu("&Ventes|&Liste des ventes", "ListeVentesNF525");
			Browse.Browse arbre = Session.Champ<Browse.Browse>(f, "browse1");
			Browse.Browse debits = Session.Champ<Browse.Browse>(f, "browse2");
			Session.Attendre(() => arbre.Items.Count > 0 && Session.Libre(arbre), "journées");
			// En arbre : la date, le magasin puis la caisse
			Session.Champ<CheckBox>(f, "vTree").Checked = true;
			BColumnHeader date = Session.Champ<BColumnHeader>(f, "bDateVte");
			Session.Attendre(() => arbre.Items.ListTree != null && arbre.Items.ListTree.Cast<BListViewItem>().Any(i => i.NiveauAbs == 2 && i.data[date.Index].formatText(date).StartsWith(_J.Code + " ")), "arbre");
			// Le magasin du test sous sa journée, sa caisse 1 dessous
			BListViewItem[] noeuds = arbre.Items.ListTree.Cast<BListViewItem>().ToArray();
			int m = Array.FindIndex(noeuds, i => i.NiveauAbs == 2 && i.data[date.Index].formatText(date).StartsWith(_J.Code + " "));
			Assert.Equal(_J.Code + " Magasin listes", noeuds[m].data[date.Index].formatText(date));
			Assert.Equal(BListView.ReturnDate(_J.Jour), noeuds.Take(m).Last(i => i.NiveauAbs == 1).data[date.Index].formatText(date));
			BListViewItem caisse = noeuds[m + 1];
			Assert.Equal("3 1", caisse.NiveauAbs + " " + caisse.data[date.Index].formatText(date));
			// La caisse choisie : ses deux débits, leur total et leur règlement
			BColumnHeader realise = Session.Champ<BColumnHeader>(f, "cRealise");
			Assert.Equal("€42.50", caisse.data[realise.Index].formatText(realise));
			arbre.SetSelected(Convert.ToString(caisse.data[arbre.Columns.Count].donnee));
			Session.Attendre(() => debits.Items.Count == 2 && debits.Items[1].data[Session.Champ<BColumnHeader>(f, "bRg1").Index].donnee is object[] r && Convert.ToString(r[0]) != "", "débits");
			BColumnHeader total = Session.Champ<BColumnHeader>(f, "bTotalCa"), reglement = Session.Champ<BColumnHeader>(f, "bRg1");
			string[] lignes = Enumerable.Range(0, 2).Select(i => debits.Items[i].data[total.Index].formatText(total) + " " + debits.Items[i].data[reglement.Index].formatText(reglement)).OrderBy(l => l.Length).ToArray();
			Assert.Equal(new[] { "€12.50 CB : €12.50", "€30.00 ESP : €30.00" }, lignes);
			// L'arbre est un choix gardé de l'utilisateur : la liste repart en lignes
			Session.Attendre(() => Session.Libre(arbre), "fin de lecture");
			Session.Champ<CheckBox>(f, "vTree").Checked = false;
			f.Close();
		}

		/// <summary>La journée d'une caisse de 100 et plus (journée bloquée) s'ouvre en modification avec son numéro de caisse.</summary>
		[Fact]
		public void La_journee_d_une_caisse_bloquee_s_ouvre_en_modification()
		{
			Session.Sql("UPDATE entvte SET caisse = 101 WHERE no_entvte = @p0", _J.NoJour);
			Form f = Session.Menu("&Ventes|&Liste des ventes", "ListeVentesNF525");
			Browse.Browse arbre = Session.Champ<Browse.Browse>(f, "browse1");
			Session.Attendre(() => arbre.IndexReference(_J.NoJour.ToString()) >= 0 && Session.Libre(arbre), "journée");
			Ventes.ModifVenteNF525 fiche = null;
			arbre.EventApresModification += (o, e) => fiche = (Ventes.ModifVenteNF525)e.CtrlModif;
			arbre.SetSelected(_J.NoJour.ToString());
			arbre.ClickModification();
			Session.Attendre(() => fiche != null && !Session.Champ<bool>(fiche, "_Init"), "fiche de la journée");
			Assert.Equal(101, Session.Champ<VegaControl.VNumericUpDown>(fiche, "vCaisse").ValueInt);
		}

		/// <summary>
		/// Le ticket d'une journée clôturée se modifie avec la gestion de caisse et le droit sur les journées clôturées
		/// et en fin de journée : le motif de la modification est demandé.
		/// </summary>
		[Fact]
		public void Le_ticket_d_une_journee_cloturee_se_modifie_avec_le_droit_des_journees_cloturees()
		{
			Session.Sql("UPDATE entvte SET cloture = true WHERE no_entvte = @p0", _J.NoJour);
			Form f = Session.Menu("&Ventes|&Liste des ventes", "ListeVentesNF525");
			Browse.Browse arbre = Session.Champ<Browse.Browse>(f, "browse1");
			Browse.Browse debits = Session.Champ<Browse.Browse>(f, "browse2");
			Session.Attendre(() => arbre.IndexReference(_J.NoJour.ToString()) >= 0 && Session.Libre(arbre), "journée");
			arbre.SetSelected(_J.NoJour.ToString());
			Session.Attendre(() => debits.IndexReference((_J.No + 1).ToString()) >= 0 && Session.Libre(debits), "débits");
			debits.SetSelected((_J.No + 1).ToString());
			Button modifier = Session.Champ<Button>(f, "vAnnuleModif");
			Session.Attendre(() => modifier.Enabled, "le bouton de modification");
			var tous = LienSGBDM.SGBDM.Replicateur.CurrentRights;
			System.Reflection.MethodInfo droits = LienSGBDM.SGBDM.Replicateur.GetType().GetProperty("CurrentRights").GetSetMethod(true);
			droits.Invoke(LienSGBDM.SGBDM.Replicateur, new object[] { new IOLicence.Rights(IOLicence.CSTRights.GESTION_CAISSE_CLOTURE, IOLicence.CSTRights.EntvteAnnulerClotureEtFinDeJournee) });
			// La vente demande sa taxe par défaut
			Session.Sql("INSERT INTO groupe_taxe (no_groupe_taxe, libelle, code_tva) VALUES (@p0, 'TVA 20', 1)", _J.No);
			Parametre.CurrentUser.Params.SetValue("ParamsVenteTaxeVenteDefaut", _J.No.ToString());
			Session.Plugins.ApplyOptions(Parametre.CurrentUser.Params);
			try
			{
				modifier.PerformClick();
				Session.Attendre(() => Application.OpenForms.Cast<Form>().Any(o => o is Ventes.GestionVente.ActionMessageTicket), "le motif de la modification");
			}
			finally
			{
				droits.Invoke(LienSGBDM.SGBDM.Replicateur, new object[] { tous });
				Parametre.CurrentUser.Params.SetValue("ParamsVenteTaxeVenteDefaut", "");
				Session.Plugins.ApplyOptions(Parametre.CurrentUser.Params);
				Session.Sql("DELETE FROM groupe_taxe WHERE no_groupe_taxe = @p0", _J.No);
			}
		}
	}
}
