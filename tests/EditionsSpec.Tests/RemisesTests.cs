using System;
using DalvaFen;
using VReport.Formaters;
using Xunit;

namespace EditionsSpec.Tests
{
	/// <summary>
	/// Le bordereau de remise en banque.
	/// </summary>
	public partial class EditionsSpecTests
	{
		[Fact]
		public void The_bank_deposit_slip_lists_the_cheques_under_the_deposit_bank_account()
		{
			long mag = Journee(out long ent);
			long cheque = (long)Sql("SELECT m.no_modreg FROM modreg AS m JOIN ligvte AS l USING (no_ligvte) JOIN reglement AS r USING (no_reglement) WHERE l.no_entvte = @p0 AND r.type_reg = 'CHQ'", ent);
			long banque = Ligne("banque", "nom, adresse1, cp, ville", "Banque du Port", "2 quai Est", "44000", "nantes");
			long compte = Ligne("comptebancaire", "no_banque, rib", banque, "FR76 1234 5678 9012");
			long remise = Ligne("entremisebanque", "no_comptebancaire, code_remise, date_remise, libelle", compte, "RB-12", new DateTime(2031, 3, 15), "chèques du 14");
			Ligne("remisebanque", "no_entremisebanque, no_modreg, banque, nom, prenom, date_vte, montant", remise, cheque, "Crédit Nord", "Martin", "Marie", new DateTime(2031, 3, 14), 35m);
			RemisesBanque.RemiseEnBanque bordereau = new RemisesBanque.RemiseEnBanque(_Ctx, "", remise.ToString());
			string[] pages = Pdf((IPrintableFormater)bordereau.Build(_Ctx, _Fr), "remise");
			Assert.Single(pages);
			Assert.Contains("REMISE EN BANQUE RB-12 DU 15/03/2031", pages[0]);
			Assert.Contains("BANQUE DU PORT", pages[0]);
			Assert.Contains("Compte FR76 1234 5678 9012", pages[0]);
			Assert.Contains("TOTAL GÉNÉRAL 1 Crédit Nord Martin Marie", pages[0]);
		}
	}
}
