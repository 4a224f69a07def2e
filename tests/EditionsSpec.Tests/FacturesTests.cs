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
	/// L'édition planifiée des factures, dans la présentation de la facture de vente au détail que la base livre, et leur envoi.
	/// </summary>
	public partial class EditionsSpecTests
	{
		[Fact]
		public void The_invoice_task_renders_the_unprinted_invoices_in_one_pdf_mails_it_and_marks_them_printed()
		{
			long mag = Magasin("Halles", 0);
			long f1 = Ligne("facture", "codefacture, ac_nom, pvttc, no_magasin, type_recepteur, datefacture", "FA-0042", "Marie Martin", 85m, mag, 0, new DateTime(2031, 3, 14));
			long f2 = Ligne("facture", "codefacture, ac_nom, pvttc, no_magasin, type_recepteur, datefacture", "FA-0043", "Paul Durand", 12.5m, mag, 0, new DateTime(2031, 3, 14));
			string boite = Path.Combine(_Dossier, "factures");
			Directory.CreateDirectory(boite);
			EditFactureArgs args = new EditFactureArgs { NoMagasinE = mag.ToString(), MsgOut = new UMessageModele { Recipients = new[] { "file://" + boite }, AttachmentName = "factures" } };
			Reussie(Tache("EditionsSpec|EditionsSpec.Cron.EditFactures", args.ToXml()));
			string[] pages = Texte(Directory.GetFiles(boite).Single());
			Assert.Equal(2, pages.Length);
			// Une page par facture, dans l'ordre de leurs numéros
			Assert.Contains("Facture FA-0042 14/03/2031 Marie Martin Total TTC 85,00", pages[f1 < f2 ? 0 : 1]);
			Assert.Contains("Facture FA-0043 14/03/2031 Paul Durand Total TTC 12,50", pages[f1 < f2 ? 1 : 0]);
			Assert.Equal(1, Sql("SELECT ticket FROM facture WHERE no_facture = @p0 AND dateimpression IS NOT NULL", f2));
		}
	}
}
