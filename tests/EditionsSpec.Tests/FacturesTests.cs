using System;
using System.IO;
using System.Linq;
using CustomReports;
using CustomReports.Description;
using EditionsSpec.Cron;
using ManagedReports.Elements;
using piu_GestionStock.Metier.BaseSetup;
using RepGestionBase.Utilitaire.IMessage;
using VReport.Constantes;
using Xunit;

namespace EditionsSpec.Tests
{
	/// <summary>
	/// L'édition planifiée des factures : leur présentation (rapport personnalisé) et leur envoi.
	/// </summary>
	public partial class EditionsSpecTests
	{
		string Definition(string Xml, string Uid)
		{
			Uid = MetierDefinitions.Import(_Ctx, Xml, Uid).GetDefinitionsUID();
			_Nettoyage.Add("DELETE FROM definitions WHERE uid = '" + Uid + "'");
			return Uid;
		}

		static CRItem Case(string Gauche, string Texte, string Brique = null)
		{
			return new CRItem { Left = Gauche + "%", Width = "50%", Top = "0", Height = "100%", Text = new LoadResources.LocalizableString(Texte), Fields = Brique == null ? null : new[] { new CustomReportField(Brique) } };
		}

		/// <summary>
		/// La présentation de la facture de vente au détail que déclarent les éditions, sous son UID par défaut.
		/// </summary>
		void PresentationFacture()
		{
			EMSQLElement code = new EMSQLElement { SQLField = new EMSQLField("facture.codefacture"), Type = ElementFieldType.Reference };
			EMSQLElement nom = new EMSQLElement { SQLField = new EMSQLField("facture.ac_nom"), Type = ElementFieldType.Reference };
			EMSQLElement ttc = new EMSQLElement { SQLField = new EMSQLField("facture.pvttc"), Type = ElementFieldType.Money };
			Definition(code.ExportToXml(), code.UID);
			Definition(nom.ExportToXml(), nom.UID);
			Definition(ttc.ExportToXml(), ttc.UID);
			CustomReportLevelableGroupDesc groupe = new CustomReportLevelableGroupDesc(
				query: new CustomReportQuery("facture.no_facture", "facture", "facture.no_facture = {{selector}}") { Primary = true },
				head: new CustomReportBlock(8) { Objects = new CRElement[] { Case("0", "Facture ", code.UID), Case("50", "Client ", nom.UID) } },
				foot: new CustomReportBlock(8) { Objects = new CRElement[] { Case("0", "Total TTC"), Case("50", "", ttc.UID) } });
			CustomReportDesc desc = new CustomReportDesc { Id = "{0AB8B2DA-A494-401B-BBA9-FA0AFF76297A}", Title = new LoadResources.LocalizableString("Facture"), Entity = "facture.no_facture", Groups = new[] { groupe } };
			Definition(desc.ToXml(), desc.Id);
		}

		[Fact]
		public void The_invoice_task_renders_the_unprinted_invoices_in_one_pdf_mails_it_and_marks_them_printed()
		{
			long mag = Magasin("Halles", 0);
			PresentationFacture();
			long f1 = Ligne("facture", "codefacture, ac_nom, pvttc, no_magasin, type_recepteur, datefacture", "FA-0042", "Marie Martin", 85m, mag, 0, new DateTime(2031, 3, 14));
			long f2 = Ligne("facture", "codefacture, ac_nom, pvttc, no_magasin, type_recepteur, datefacture", "FA-0043", "Paul Durand", 12.5m, mag, 0, new DateTime(2031, 3, 14));
			string boite = Path.Combine(_Dossier, "factures");
			Directory.CreateDirectory(boite);
			EditFactureArgs args = new EditFactureArgs { NoMagasinE = mag.ToString(), MsgOut = new UMessageModele { Recipients = new[] { "file://" + boite }, AttachmentName = "factures" } };
			Reussie(Tache("EditionsSpec|EditionsSpec.Cron.EditFactures", args.ToXml()));
			string[] pages = Texte(Directory.GetFiles(boite).Single());
			Assert.Equal(2, pages.Length);
			// Une page par facture, dans l'ordre de leurs numéros
			Assert.Contains("Fa-0042 Marie martin Total TTC 85,00", pages[f1 < f2 ? 0 : 1]);
			Assert.Contains("Fa-0043 Paul durand Total TTC 12,50", pages[f1 < f2 ? 1 : 0]);
			Assert.Equal(1, Sql("SELECT ticket FROM facture WHERE no_facture = @p0 AND dateimpression IS NOT NULL", f2));
		}
	}
}
