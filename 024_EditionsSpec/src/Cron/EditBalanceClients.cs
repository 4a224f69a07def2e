/*
 * Builds the customer balance report from the task's balance options, renders it in the culture
 * named by the report options, then hands the formatter to CronUtils.SendPDF. Failures while
 * building are rethrown wrapped in a translated calculation error. Sending sits outside that try,
 * so its exceptions pass through unwrapped.
 */
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using System;
using TemplateObjet;
using ManagedReports.Elements;
using ManagedReports.Enums;
using NetworkLayer.Comm;
using NetworkLayer.Files;
using NetworkLayer.Interfaces;
using TemplateObjet.Exceptions;
using VReport.Renderer;
using VReport.Constantes;
using VReport.Formaters;
using Filters;
using LoadResources;

namespace EditionsSpec.Cron
{
	public class EditBalanceClients : norroZo.Utilitaire.CronTacheWithArgs<EditionsSpec.BalanceClients.BalanceClientsCronArgs>
	{
		protected override void Run(ContexteReplicateur ctx, norroZo.Utilitaire.CronTache.CronTacheRunOutArgs OutArgs)
		{
			OutArgs.IsError = false;
			PrintableFormater pf = null;
			try
			{
				UserFilterComponent mFiche = ctx.CreateFilter("");
				EditionsSpec.BalanceClients.BalanceClients bal = new EditionsSpec.BalanceClients.BalanceClients(ctx, _Configuration.BalanceOptions);
				pf = (PrintableFormater)bal.Build(ctx, System.Globalization.CultureInfo.GetCultureInfoByIetfLanguageTag(_Configuration.ReportOptions.RenderCultureCode));
				// The &= ~ form clears only the AutoBilan bit and keeps every other option flag as
				// Build left it.
				pf.BaseReport.Options &= ~ReportOptions.AutoBilan; // On désactive le calcul automatique des bilans
				_Configuration.ReportOptions.ApplyOptions(pf.BaseReport);
			}
			catch (Exception e)
			{
				throw new Exception(LoadPack.Translate("Erreur lors du calcul de la balance clients"), e);
			}
			EditionsSpec.Common.CronUtils.SendPDF(ctx, this, pf, _Configuration.ReportOptions);
			OutArgs.Message = "";
		}
	}
}
