/*
 * Holds the XML-serialized settings of the invoice printing task. EditFactures reads them to
 * select invoices, to decide on per-customer mails and to build the summary mail.
 */
using ManagedReports.Elements;
using ManagedReports.Enums;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using NetworkLayer.Comm;
using NetworkLayer.Files;
using NetworkLayer.Interfaces;
using TemplateObjet.Exceptions;
using NetworkLayer.Utilitaires;
using ChampReport;
using VReport.Renderer;
using VReport.Constantes;
using VReport.Formaters;
using ralrifen_GestionStock.Metier.Mouvement;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionBase.Utilitaire.IMessage;
using Filters;
using LoadResources;
using CustomReports.Description;
using CustomReports;

namespace EditionsSpec.Cron
{
	public class EditFactureArgs : SerializableXml<EditFactureArgs>, ISendResultCronTask
	{
		/// <summary>
		/// Recipient types, store and company are passed unchanged to
		/// MetierFacture.GetFacturesNotPrintedForType to choose the invoices.
		/// </summary>
		public MetierFacture.TypeRecepteurFacture[] WantedTypes;
		public string NoMagasinE = "";
		public string NoSocieteE = "";
		public bool SendToCustomers;
		public string MessageToCustomers = "";

		UMessageModele _Msg;

		public UMessageModele MsgOut
		{
			get
			{
				return _Msg;
			}
			set
			{
				_Msg = value;
			}
		}

		/// <summary>
		/// A new sanitizer with the translated default subject and body is built on each read, and
		/// EditFactures runs MsgOut through it before sending.
		/// </summary>
		public UMessageSanitizer MsgSanitizer
		{
			get
			{
				return new RepGestionBase.Utilitaire.IMessage.UMessageSanitizer(LoadPack.Translate("Factures"),
				LoadPack.Translate("Bonjour,<br/><br/>Veuillez trouver ci-joint les factures souhaitées.<br/>"), null,
				"Facture", false);
			}
		}
	}
}
