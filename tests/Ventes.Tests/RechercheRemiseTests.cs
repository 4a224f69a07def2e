using System;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using evroBex.Tests;
using Xunit;

namespace Ventes.Tests
{
	/// <summary>
	/// At the till, while the next ticket asks for its cashier: a ticket number that does not exist typed in the
	/// till utilities (F8), and the blind bank deposit (Ctrl+F12) of a day without cash.
	/// </summary>
	public partial class VenteTests
	{
		[Fact]
		public void Un_numero_de_ticket_inconnu_dans_F8_laisse_le_ticket_precedent_sans_erreur()
		{
			StandardVentesNF525 vente = VenteEnEspeces();
			GestionVente.UtilitaireCaisseNF525 utilitaires = Utilitaires(vente);
			Caisse.Attendre(() => utilitaires._MetierDebit != null, "le dernier ticket");
			evroBex.MetierDebit dernier = utilitaires._MetierDebit;
			int messages = _C.Messages.Count;
			// A number the day has not, typed and validated
			AvControl.ControlCode code = Caisse.Champ<AvControl.ControlCode>(utilitaires, "vCode");
			code.Value = dernier.GetLigVteNDebit().Value + (100L << 14);
			typeof(Control).GetMethod("OnValidated", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(code, new object[] { EventArgs.Empty });
			for (int i = 0; i < 10; i++)
				Caisse.Calme();
			Assert.Equal(messages, _C.Messages.Count);
			Assert.Same(dernier, utilitaires._MetierDebit);
			utilitaires.Close();
		}

		[Fact]
		public void La_remise_en_aveugle_s_ouvre_et_s_enregistre_un_jour_paye_par_cheque_seulement()
		{
			// A cheque and cash counted blind (payment types without a currency of their own), the day's one sale paid by cheque
			foreach (var r in new[] { (Base.No(94), "chqa", "Chèque compté", DalvaFen.ComportementReglement.Cheque), (Base.No(95), "espa", "Espèces comptées", DalvaFen.ComportementReglement.Especes) })
				foreach (string t in new[] { "rev_reglement", "reglement" })
					_C.B.Sql("INSERT INTO " + t + " (no_rev_reglement, no_reglement, type_reg, libelle, flag) VALUES (@p0, @p0, @p1, @p2, @p3) ON CONFLICT DO NOTHING", r.Item1, r.Item2, r.Item3, (int)r.Item4);
			_C.B.Sql("UPDATE reglement SET remiseaveugle = true WHERE no_reglement IN (@p0, @p1)", Base.No(94), Base.No(95));
			Parametre.CurrentUser.Params.SetValue("ParamsVenteEnAveugle", true);
			StandardVentesNF525 vente = Vendre();
			Saisir(vente, "2600001");
			Regler(vente, "chqa");
			Terminer(vente);
			Caisse.Attendre(() => _C.Recu("ParamsITicket").Contains("TOTAL"), "le ticket");
			Parametre.CurrentUser.Params.SetValue("ParamsVenteAutoCaissier", false);
			Caisse.Attendre(() => vente.ControlNDebit.Enabled, "le numéro du débit suivant");
			Caisse.Touche(vente.ControlNDebit, Keys.Tab);
			Caisse.Attendre(() => vente.ControlCaissier.Enabled, "le caissier");
			Caisse.Touche(vente, Keys.F12 | Keys.Control);
			GestionVente.RBAvengleNF525 remise = null;
			Caisse.Attendre(() => (remise = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Cast<Control>()).OfType<GestionVente.RBAvengleNF525>().FirstOrDefault()) != null && remise.FindForm().Visible, "la remise en aveugle");
			Caisse.Calme();
			// The cheques counted (40.00) typed on their line; the cash, with no payment that day, counts 0
			evroBex.MetierRBAvengle.RemiseAvengle[] lignes = Caisse.Champ<evroBex.MetierRBAvengle>(remise, "_MetierRBAvengle").GetRemiseAvengles().ToArray();
			Assert.Equal(new[] { "Chèque compté", "Espèces comptées" }, lignes.Select(l => l.Libelle).OrderBy(l => l));
			lignes.Single(l => l.Libelle == "Chèque compté").Montant = 40m;
			Form fenetre = remise.FindForm();
			fenetre.AcceptButton.PerformClick();
			Caisse.Attendre(() => fenetre.IsDisposed || !fenetre.Visible, "la remise enregistrée");
			string ventes = "(SELECT no_entvte FROM entvte WHERE no_magasin = " + Base.Magasin + ")";
			Assert.Equal("chqa:40.00000 espa:0.00000", _C.B.Sql("SELECT string_agg(r.type_reg || ':' || ra.montant, ' ' ORDER BY r.type_reg) FROM remiseaveugle AS ra JOIN reglement AS r USING (no_reglement) WHERE ra.no_entvte IN " + ventes));
		}
	}
}
