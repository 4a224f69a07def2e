/*
 * Prints every invoice that GetFacturesNotPrintedForType returns into one combined PDF, mails that
 * PDF as a summary, optionally mails each customer its own PDF, then marks the invoices as printed
 * in one bulk update. Each invoice is rendered into the shared formatter formatC, which later
 * feeds the combined PDF. The update runs last, so an exception anywhere earlier leaves every
 * invoice unmarked.
 */
using ManagedReports.Elements;
using ManagedReports.Enums;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using System;
using TemplateObjet;
using NetworkLayer.Comm;
using NetworkLayer.Files;
using NetworkLayer.Interfaces;
using TemplateObjet.Exceptions;
using System.Collections.Generic;
using System.Linq;
using NetworkLayer.Utilitaires;
using ChampReport;
using VReport.Renderer;
using VReport.Constantes;
using VReport.Formaters;
using EditionsSpec.Cron;
using ralrifen_GestionStock.Metier.Mouvement;
using CustomReports;
using CustomReports.Description;
using RepGestionBase.Elements;
using System.Security.Cryptography;
using ManagedReports;
using RepGestionBase.Utilitaire.TacheCron;
using VReport.Helper;
using RepGestionBase.Utilitaire.IMessage;
using RepGestionBase.Replication;
using Filters;
using NetworkLayer;
using norroZo.IMail;
using LoadResources;

namespace EditionsSpec.Cron
{
	public class EditFactures : norroZo.Utilitaire.CronTacheWithArgs<EditFactureArgs>
	{
		protected override void Run(ContexteReplicateur ctx, norroZo.Utilitaire.CronTache.CronTacheRunOutArgs OutArgs)
		{
			// Because of this early return in isolated or school-cash mode, the first argument
			// given to CustomReportFormater below is always false.
			if (ctx.IsolatedMode || ctx.ModeEcoleCaisse)
				return;

			List<MetierFacture.InfosFacture> invoices =
				MetierFacture.GetFacturesNotPrintedForType(ctx, _Configuration.WantedTypes, _Configuration.NoMagasinE, _Configuration.NoSocieteE);
			EMElementLibrary lib = EMElementLibrary.CreateFromBdd(ctx, false);
			HashSet<string> toUpdate = new HashSet<string>();
			// Caches one CustomReport per description Id. For example, three invoices sharing an
			// Id create one report, which is rebuilt for each invoice number.
			Dictionary<string, CustomReport> trad = new Dictionary<string, CustomReport>();
			if (invoices.Count > 0)
			{
				CustomReportFormater formatC = new CustomReportFormater(ctx.IsolatedMode || ctx.ModeEcoleCaisse, "SPECIMEN");
				foreach (MetierFacture.InfosFacture infos in invoices)
				{
					CustomReports.Description.CustomReportDesc customRepF = MetierFacture.GetCustomReportDescFromFactureInfo(ctx, infos);
					CustomReport crFront;
					if (trad.ContainsKey(customRepF.Id))
						crFront = trad[customRepF.Id];
					else
					{
						crFront = new CustomReport(customRepF);
						trad.Add(customRepF.Id, crFront);
					}
					crFront.Build(ctx, lib, null, infos.NoFacture.ToString());
					crFront.RenderInto(ctx, formatC);

					// Invoice numbers are kept as strings in a set, so a number listed twice is
					// updated once.
					if (!toUpdate.Contains(infos.NoFacture.ToString()))
						toUpdate.Add(infos.NoFacture.ToString());

					// Customer copies go only to invoices with a non-empty address, and only when
					// SendToCustomers is set. Each one gets its own PDF, rendered apart from
					// formatC.
					if (infos.MailCli != "" && _Configuration.SendToCustomers)
					{
						UMessage msg = new UMessage()
						{
							BigBody = _Configuration.MessageToCustomers,
							Subject = LoadPack.Translate("Votre facture")
						};
						msg.AddRecipient(infos.MailCli);
						msg.AddAttachment(UMessageAttachment.CreateFromFile(crFront.BuildAndRenderToPDF(ctx, lib, null, null, "", false, false, "BROUILLON", infos.NoFacture.ToString()), null, null), ".pdf");
						msg.Send(ctx, "{{mag}}");
					}
				}
				PDF pdftest = new PDF(formatC);
				string filepath = ctx.Daemon.GetNewTmpFilename();
				pdftest.Render(ctx.UserParams, filepath, "", false);

				UMessage msgB = new UMessage(_Configuration.MsgSanitizer.Sanitize(_Configuration.MsgOut));
				msgB.AddAttachment(UMessageAttachment.CreateFromFile(filepath), ".pdf");
				msgB.SendNow(ctx, "Polaris", true, true, true);

				// Sets dateimpression to now and applies a "+" update of 1 to ticket for all
				// collected numbers; this runs only after the summary mail has been sent.
				Operation dispatch = new Operation();
				dispatch.Instructions.Add(new InstructionUpdateMasse("facture", new Field[] {
							new Field("dateimpression", DateTime.Now),
							new UField("ticket", 1, "+", "")}, new List<string>(toUpdate)));
				dispatch.TraitementOperation(ctx, null, RepJob.OperationWay.Autonomous);
			}
		}
	}
}
