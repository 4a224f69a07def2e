using System;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Reflection;
using norroZo.IMail;
using torbeZo;
using evroBex;
using piu_GestionStock.Metier.Mouvement;
using CustomReports;
using ManagedReports.Elements;
using PdfSharp.Drawing;
using norroZo.Utilitaire;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Utilitaire.IMessage;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl.TypeParametre;
using TemplateObjet.SystemCaches;
using piu_GestionStock.Metier.Vente;
using ralrifen_GestionStock.Metier.Vente;
using PdfSharp.Pdf;
using PdfSharp.Pdf.IO;
using System.Drawing;
using static evroBex.CdeClient.MetierCdeClient;
using System.Net.Mail;

namespace Port
{
	/// <summary>
	/// Base for concrete port options; its virtual members default to a port that is neither
	/// configured nor virtual and creates no port object.
	/// </summary>
	[Serializable]
	public class TOptionPort : AutoObject
	{
		/// <summary>
		/// Shared by every instance and derived class; PrintBonPDF holds it, so only one voucher is
		/// built, mailed or printed at a time in the process.
		/// </summary>
		static public object LockObject = new object();

		/// <summary>
		/// Raised only through the protected OnApresParentReactive, so derived classes decide when
		/// it fires.
		/// </summary>
		public event EventHandler ApresParentReactive;

		/// <summary>
		/// Printer name handed to Print whenever a PDF report falls back to local printing; the
		/// ticket, voucher, service and prepaid-card entry points pass this field on.
		/// </summary>
		private String PrintName = "Microsoft Print to PDF";

		public TypeDePort TypeDePort;

		public int TimeOut = 1000;

		#region Constructeurs

		public TOptionPort()
		{
		}

		#endregion

		#region Méthodes

		/// <summary>
		/// Crée un port
		/// </summary>
		/// <returns></returns>
		public virtual IPort CreatePort()
		{
			// Returns null here; every dispatch method assigns whatever this returns to
			// IEditPort.Port, so the editor's port is null unless a derived class overrides it.
			return null;
		}

		public virtual bool IsParametrage
		{
			get
			{
				// False in the base class, so every IEditPort dispatch below returns before
				// reading TypePortParam, whose base getter throws.
				return false;
			}
		}

		public virtual bool IsVirtuel
		{
			get
			{
				// When true, the PDF routes treat the port as mail-capable; on the branches that
				// pass it, OptionsTicketMail is already true, so the combined flag is true there
				// anyway.
				return false;
			}
		}

		/// <summary>
		/// Retourne la chaîne d'informations sur le paramètre
		/// </summary>
		/// <returns></returns>
		public virtual string ParamToString()
		{
			// Text describing the port's settings; the base has none, and the text goes through
			// the translation pack.
			return LoadResources.LoadPack.Translate("Aucun paramètre spécifique");
		}

		/// <summary>
		/// Ouvre la fenêtre de paramétrage du port
		/// </summary>
		/// <param name="Parent"></param>
		public virtual void Param(Form Parent)
		{
		}

		protected void OnApresParentReactive()
		{
			// The null check keeps raising the event harmless when nobody has subscribed.
			if (ApresParentReactive != null)
			{
				ApresParentReactive(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Imprime un reçu au format d'enregistrement <c>Signature</c> <c>Signature.TypeSignature.NF525</c>
		/// </summary>
		/// <param name="Source"></param>
		/// <param name="no_ligvte">Numéro de l'enregistrement de vente pour lequel on imprime le ticket, ou <c>null</c>, auquel cas cette méthode ne fait rien</param>
		/// <param name="SansPrix">True si le ticket doit être imprimé au format "sans prix", False sinon</param>
		/// <param name="Email">Adresse e-mail à utiliser, ou un Chaîne vide si aucune</param>
		public void PrintTicket(ContexteMetier Source, Int64? no_ligvte, bool SansPrix, String Motif, String Email, bool ForcePhysique = false)
		{
			// A sale without a number has no ticket, so nothing is counted, logged or printed.
			if (!no_ligvte.HasValue)
				return;

			// A priced ticket is counted against the sale with the given reason; a price-less
			// ticket is not counted but logged as an NF525 editor audit event carrying the
			// formatted internal document number.
			if (!SansPrix)
				MetierDebit.CompteTicket(Source, no_ligvte.Value, Motif);
			else
				Source.Logs.NF525.AuditFonctionEditeur(logger.FonctionEditeurAuditNF525.EditTicketCadeau, "Numéro : " + Signature.FormatNF525DocumentNoInterne(no_ligvte.Value));

			// Counting and audit happen before printing, so they are recorded even if the print or
			// mail step later fails.
			PrintTicketCode(Source, no_ligvte, SansPrix, Email, ForcePhysique);
		}

		/// <summary>
		/// Imprime un reçu au format d'enregistrement <c>Signature</c> <c>Signature.TypeSignature.NF525</c>
		/// </summary>
		/// <param name="Source"></param>
		/// <param name="MetierDebit"></param>
		/// <param name="SansPrix">True si le ticket doit être imprimé au format "sans prix", False sinon</param>
		/// <param name="Email">Adresse e-mail à utiliser, ou un Chaîne vide si aucune</param>
		public void PrintTicket(ContexteMetier Source, MetierDebit MetierDebit, bool SansPrix, String Motif, String Email, bool ForcePhysique = false)
		{
			// The sale number is read from the sale object itself; for priced tickets this
			// overload calls both the three-argument and the parameterless CompteTicket.
			Int64? ligvte = MetierDebit.GetLigVteNoLigVte();
			if (!ligvte.HasValue)
				return;

			if (!SansPrix)
			{
				MetierDebit.CompteTicket(Source, ligvte.Value, Motif);
				MetierDebit.CompteTicket();
			}
			else
				Source.Logs.NF525.AuditFonctionEditeur(logger.FonctionEditeurAuditNF525.EditTicketCadeau, "Numéro : " + Signature.FormatNF525DocumentNoInterne(ligvte.Value));

			PrintTicketCode(Source, ligvte, SansPrix, Email, ForcePhysique);
		}

		/// <summary>
		/// Imprimme le reçu en fonction de la signature
		/// </summary>
		/// <param name="Source"></param>
		/// <param name="no_ligvte">Numéro de l'enregistrement de vente pour lequel on imprime le ticket, ou <c>null</c>, auquel cas cette méthode ne fait rien</param>
		/// <param name="SansPrix">True si le ticket doit être imprimé au format "sans prix", False sinon</param>
		/// <param name="Email">Adresse e-mail à utiliser, ou un Chaîne vide si aucune</param>
		protected virtual void PrintTicketCode(ContexteMetier Source, Int64? no_ligvte, bool SansPrix, String Email, bool ForcePhysique = false)
		{
			// Returns without printing when the sale number is missing, matching both public entry
			// points.
			if (!no_ligvte.HasValue)
				return;

			// Mail mode: with OptionsTicketMail on and no forced physical print, the PDF route is
			// taken and its isPostEmail argument is true; the sale is then loaded inside
			// PrintTicketCodePDF.
			if (!ForcePhysique && Source.OptionsTicketMail)
				PrintTicketCodePDF(Source, no_ligvte, SansPrix, IsVirtuel || Source.OptionsTicketMail, Email, PrintName);
			else
			{
				// Physical route: the sale day is loaded from the number, then the debit for that
				// same number, and the MetierDebit overload hands it to the port's ticket editor.
				MetierDebit metierDebit = MetierJourneeVente.LoadLigVte(Source, no_ligvte.Value).LoadDebit(Source, no_ligvte.Value);
				PrintTicketCode(Source, metierDebit, SansPrix, Email, ForcePhysique);
			}
		}

		/// <summary>
		/// Returns true only when the ticket was e-mailed; false means it was printed on the given
		/// printer name. A null number returns true without doing anything.
		/// </summary>
		protected bool PrintTicketCodePDF(ContexteMetier ContexteMetier, Int64? no_ligvte, bool SansPrix, bool isPostEmail, string EmailManuel, string PrintName, bool ForcePhysique = false)
		{
			if (!no_ligvte.HasValue)
				return true;

			CustomReport report = null;
			// The loaded sale supplies the store country for the report name and the card data for
			// the loyalty options.
			MetierDebit md = MetierDebit.LoadLigVte(ContexteMetier, no_ligvte.Value);

			// The report name is the base name followed by the suffix from GetPaysNomFacture for
			// the store country, so each country has its own template; the country must be present
			// because .Value is read.
			if (!SansPrix)
				report = new CustomReport(ContexteMetier, "TICKET_CAISSE_DEFAUT" + MetierFacture.GetPaysNomFacture(md.MetierJourneeVente.GetPaysMagasin().Value));
			else
				report = new CustomReport(ContexteMetier, "TICKET_CAISSE_SANSPRIX_DEFAUT" + MetierFacture.GetPaysNomFacture(md.MetierJourneeVente.GetPaysMagasin().Value));

			bool envoye = false;
			var opt = new CustomReportOptions();
			// Card sales pass the remaining loyalty points as of the sale date and the loyalty
			// text with each line break replaced by '§'; other sales pass 0 and an empty text, so
			// the report always receives both keys.
			if (md.IsCarte())
			{
				int points = md.MetierCarteClient.GetMetaCartePointFlottantRestant(md.MetierJourneeVente.GetEntVteDateVte());
				opt.Set("point", points);
				opt.Set("messagefid", md.GetTextTicketFidelite(md.MetierJourneeVente.GetNumberFormatInfo()).Replace('\n', '§'));
			}
			else
			{
				opt.Set("point", 0);
				opt.Set("messagefid", "");
			}
			// Mailing is tried only when the caller allows it and no physical print is forced, and
			// then only if the sale asks for e-mail or the manual address is non-empty and passes
			// FormatString.IsMail.
			if (isPostEmail && !ForcePhysique)
			{
				if (md.IsPostEMail || (EmailManuel != "" && FormatString.IsMail(EmailManuel)))
				{
					try
					{
						// A 113 by 80 XRect is used for every PDF render in this class and goes to
						// BuildAndRenderToPDF.
						XRect rec = new XRect();
						rec.Height = 113;
						rec.Width = 80;
						UMessage mesage = new UMessage();

						// Both branches format the subject from a user-parameter template with the
						// sale date, store name and company name, then fill the HTML body; only
						// the template keys and the fallback HTML file differ.
						if (SansPrix)
						{
							mesage.Subject = LoadResources.LoadPack.StringFormat(ContexteMetier.UserParams.GetString("ParamsMessageTicketPDFTitreCadeaux"),
																				 md.MetierJourneeVente.GetEntVteDateVte(),
																				 FormatString.StylePrenom(md.MetierJourneeVente.GetNomMagasin()),
																				 FormatString.StylePrenom(md.MetierJourneeVente.GetNomSociete()));
							// Body for the price-less ticket: amount is the sale total or 0,
							// validity date is the sale date, and the number is the NF525 ticket
							// form left-padded with zeros to 13 characters, so "4521" becomes
							// "0000000004521" and is drawn as "*0000000004521*"; longer values
							// stay as they are. The HTML comes from the user parameter, or from
							// the embedded emailcadeaux.html when that is empty.
							BalisePDF(ContexteMetier, md, mesage, md.GetLigVtePVTTTC() ?? 0, false, md.MetierJourneeVente.GetEntVteDateVte(), Signature.FormatNF525DocumentTicket(md.GetLigVteNoLigVte().Value).PadLeft(13, '0'), "*" + Signature.FormatNF525DocumentTicket(md.GetLigVteNoLigVte().Value).PadLeft(13, '0') + "*", "Code 3 de 9", "Ticket", ParametreHTML("emailcadeaux.html", ContexteMetier.UserParams.GetString("ParamsMessageTicketCadeauxPDF")));
						}
						else
						{
							mesage.Subject = LoadResources.LoadPack.StringFormat(ContexteMetier.UserParams.GetString("ParamsMessageTicketPDFTitre"),
																				 md.MetierJourneeVente.GetEntVteDateVte(),
																				 FormatString.StylePrenom(md.MetierJourneeVente.GetNomMagasin()),
																				 FormatString.StylePrenom(md.MetierJourneeVente.GetNomSociete()));
							// Same call for the priced ticket, reading the HTML from
							// OptionVente.ParamsMessageTicketPDF and falling back to the embedded
							// email.html.
							BalisePDF(ContexteMetier, md, mesage, md.GetLigVtePVTTTC() ?? 0, false, md.MetierJourneeVente.GetEntVteDateVte(), Signature.FormatNF525DocumentTicket(md.GetLigVteNoLigVte().Value).PadLeft(13, '0'), "*" + Signature.FormatNF525DocumentTicket(md.GetLigVteNoLigVte().Value).PadLeft(13, '0') + "*", "Code 3 de 9", "Ticket", ParametreHTML("email.html", ContexteMetier.UserParams.LocalComportement.OptionVente.ParamsMessageTicketPDF));
						}
						
						// A valid manual address wins over the card holder's first e-mail; when
						// only IsPostEMail allowed mailing, the card address is used.
						if (EmailManuel != "" && FormatString.IsMail(EmailManuel))
							mesage.AddRecipient(EmailManuel);
						else
							mesage.AddRecipient(md.MetierCarteClient.GetMembreMail1());

						// The report is rendered to a PDF file whose path is attached with the
						// subject and a .pdf extension; the sale's school-mode flag, the
						// "SPECIMEN" text and the sale number go to the renderer.
						mesage.AddAttachment(UMessageAttachment.CreateFromFile(report.BuildAndRenderToPDF(ContexteMetier,
																										   null,
																										   opt,
																										   rec,
																										   "", true, md.GetModeEcole().Value, "SPECIMEN",
																										   no_ligvte.HasValue ? no_ligvte.Value.ToString() : null), mesage.Subject)
															 , ".pdf");
						// envoye is set only after Send returns, so any exception while building,
						// rendering or sending leaves it false and leads to the printed fallback
						// below.
						mesage.Send(ContexteMetier, "{{mag}}");
						envoye = true;
					}
					catch (Exception exp)
					{
						// The exception is logged and swallowed; the caller learns of it only
						// through the false return and the paper print.
						ContexteMetier.Logs.Error("Erreur d'envoi du ticket par e-mail", exp);

					}
				}
			}
			// Fallback and non-mail path: the same report and options are rendered again and
			// printed on the PrintName argument.
			if (envoye == false)
			{
				report.BuildAndRender(ContexteMetier, null,
									  opt,
									  null,
									  md.GetModeEcole().Value,
									  "SPECIMEN",
									  no_ligvte.HasValue ? no_ligvte.Value.ToString() : null).Print(PrintName);
			}

			return envoye;
		}

		/// <summary>
		/// Builds one PDF from the ticket and, for priced tickets, its companion vouchers, service
		/// tickets and prepaid cards, and returns the path of that file; the merged result
		/// overwrites the ticket's own PDF.
		/// </summary>
		public string PrintTicketFilePDF(ContexteMetier ContexteMetier, MetierDebit md, bool SansPrix)
		{
			List<string> FilesPDF = new List<string> { };

			// Only priced tickets are counted, with a translated reason marking a client download;
			// the sale number must be present because .Value is read.
			if (!SansPrix)
				MetierDebit.CompteTicket(ContexteMetier, md.GetLigVteNoLigVte().Value, LoadResources.LoadPack.Translate("Ticket téléchargé par le client"));

			// The ticket is added first, so FilesPDF[0] is its path and later receives the merged
			// document.
			FilesPDF.Add(_PrintTicketFilePDF(ContexteMetier, md, SansPrix));

			if (!SansPrix)
			{
				List<MetierBon> BonDebit = md.GetBonDebit(ContexteMetier);
				foreach (MetierBon mb in BonDebit)
				{
					// Vouchers with bit 4 of their flags set are left out, as in PrintTicketAll.
					if (((int)mb.GetBonFlag() & 4) == 4)
						continue;

					FilesPDF.Add(_PrintBonPDF(ContexteMetier, mb));
				}

				List<MetierSuiviService> Ticketservice = md.ListSuiviService;
				foreach (MetierSuiviService mss in Ticketservice)
				{
					// Each service follow-up reloads its service definition from the stored
					// parameter number and renders with the follow-up's client notes, pickup date
					// and follow-up number.
					FilesPDF.Add(_TicketServicePDF(ContexteMetier,
												   MetierTicketService.LoadFromTicketService(ContexteMetier, mss.GetTSSuivieNoTSParams().ToString()),
												   md, mss.GetTSSuivieNoteClients(), mss.GetTSSuivieDateRecuperation(), mss.GetTSSuivieNoTSSuivis()
												   ));
				}

				foreach (MetierDebit.ModReg mr in md.GetModRegs())
				{
					// Only payment modes that carry a prepaid card add a file;
					// _TicketCartePrePayerPDF returns an empty path for cards with ForceBarre or
					// CodePre set.
					if (mr.MetierCPCarte == null)
						continue;
					FilesPDF.Add(_TicketCartePrePayerPDF(ContexteMetier, mr.MetierCPCarte));
				}
			}

			PdfDocument pdfDoc = new PdfDocument();
			// Pages are collected into a new document whose viewer layout is two columns with odd
			// pages on the left.
			XPdfFontOptions fontOptions = new XPdfFontOptions(PdfFontEncoding.Unicode, PdfFontEmbedding.Default);
			pdfDoc.PageLayout = PdfPageLayout.TwoColumnLeft;
			int firstfile = 0;
			foreach (string fichierPDF in FilesPDF)
			{
				// Empty paths come from renders that failed or were skipped and are left out of
				// the merge.
				if (fichierPDF == "" || fichierPDF == null)
					continue;

				PdfDocument pdfFile = PdfReader.Open(fichierPDF, PdfDocumentOpenMode.Import);
				// Document metadata is copied only from the first file actually opened, which is
				// the ticket when its render succeeded.
				if (firstfile == 0)
				{
					pdfDoc.Info.Author = pdfFile.Info.Author;
					pdfDoc.Info.CreationDate = pdfFile.Info.CreationDate;
					pdfDoc.Info.Creator = pdfFile.Info.Creator;
					pdfDoc.Info.Keywords = pdfFile.Info.Keywords;
					pdfDoc.Info.ModificationDate = pdfFile.Info.ModificationDate;
					pdfDoc.Info.Subject = pdfFile.Info.Subject;
					pdfDoc.Info.Title = pdfFile.Info.Title;
				}
				int page = pdfFile.PageCount;
				// Import mode lets these pages be added to another document; every page of every
				// file is appended in list order.
				foreach (PdfPage pge in pdfFile.Pages)
					pdfDoc.AddPage(pge);
				firstfile++;
			}
			// The merged document is saved over the first entry's path and that path is returned.
			pdfDoc.Save(FilesPDF[0]);
			return FilesPDF[0];
		}

		/// <summary>
		/// Mailed or printed counterpart of PrintTicketFilePDF: handles the ticket through
		/// PrintTicket, then, for priced tickets, each companion document through its own entry
		/// point with the same e-mail and ForcePhysique.
		/// </summary>
		public void PrintTicketAll(ContexteMetier ContexteMetier, MetierDebit md, bool SansPrix, String Motif, String Email, bool ForcePhysique = false)
		{
			PrintTicket(ContexteMetier, md, SansPrix, Motif, Email, ForcePhysique);

			if (!SansPrix)
			{
				List<MetierBon> BonDebit = md.GetBonDebit(ContexteMetier);

				foreach (MetierBon mb in BonDebit)
				{
					if (((int)mb.GetBonFlag() & 4) == 4)
						continue;

					// The store number of the sale day goes to the voucher route as text.
					PrintBon(ContexteMetier, mb, md.MetierJourneeVente.GetEntVteNoMagasin().ToString(), Email, md, ForcePhysique);
				}

				List<MetierSuiviService> Ticketservice = md.ListSuiviService;
				foreach (MetierSuiviService mss in Ticketservice)
				{
					// CptPrint is 1, the only value for which TicketService may take the e-mail
					// route.
					TicketService(ContexteMetier,
								  MetierTicketService.LoadFromTicketService(ContexteMetier, mss.GetTSSuivieNoTSParams().ToString()),
								  Email,
								  md, mss.GetTSSuivieNoteClients(), mss.GetTSSuivieDateRecuperation(), 1, mss.GetTSSuivieNoTSSuivis(), ForcePhysique
								  );
				}

				foreach (MetierDebit.ModReg mr in md.GetModRegs())
				{
					if (mr.MetierCPCarte == null)
						continue;

					TicketCartePrePayer(ContexteMetier, mr.MetierCPCarte, Email, md, ForcePhysique);
				}
			}
		}

		/// <summary>
		/// Renders the ticket report to a PDF file and returns its path; unlike the mail path, the
		/// sale's GetName value is passed as the fifth argument instead of an empty string.
		/// </summary>
		private string _PrintTicketFilePDF(ContexteMetier ContexteMetier, MetierDebit md, bool SansPrix)
		{
			CustomReport report = null;

			if (!SansPrix)
				report = new CustomReport(ContexteMetier, "TICKET_CAISSE_DEFAUT" + MetierFacture.GetPaysNomFacture(md.MetierJourneeVente.GetPaysMagasin().Value));
			else
				report = new CustomReport(ContexteMetier, "TICKET_CAISSE_SANSPRIX_DEFAUT" + MetierFacture.GetPaysNomFacture(md.MetierJourneeVente.GetPaysMagasin().Value));

			var opt = new CustomReportOptions();
			if (md.IsCarte())
			{
				int points = md.MetierCarteClient.GetMetaCartePointFlottantRestant(md.MetierJourneeVente.GetEntVteDateVte());
				opt.Set("point", points);
				opt.Set("messagefid", md.GetTextTicketFidelite(md.MetierJourneeVente.GetNumberFormatInfo()).Replace('\n', '§'));
			}
			else
			{
				opt.Set("point", 0);
				opt.Set("messagefid", "");
			}

			try
			{
				XRect rec = new XRect();
				rec.Height = 113;
				rec.Width = 80;
				return report.BuildAndRenderToPDF(ContexteMetier, 
												  null,
												  opt, 
												  rec,
				                                  md.GetName(),
												  true, md.GetModeEcole().Value, "SPECIMEN",
												  md.GetLigVteNoLigVte().HasValue ? md.GetLigVteNoLigVte().Value.ToString() : null);
			}
			catch (Exception exp)
			{
				ContexteMetier.Logs.Error("Erreur d'envoi du ticket par e-mail", exp);

			}

			// Reached only after a logged exception; PrintTicketFilePDF skips empty paths when
			// merging.
			return "";
		}

		/// <summary>
		/// Imprimme le reçu en fonction de la signature
		/// </summary>
		/// <param name="Source"></param>
		/// <param name="MetierDebit">Enregistrement de vente pour lequel on imprime le ticket</param>
		/// <param name="SansPrix">True si le ticket doit être imprimé au format "sans prix", False sinon</param>
		/// <param name="Email">Adresse e-mail à utiliser, ou un Chaîne vide si aucune</param>
		protected virtual void PrintTicketCode(ContexteMetier Source, MetierDebit MetierDebit, bool SansPrix, String Email, bool ForcePhysique = false)
		{
			// Without a configured port nothing is printed and no error is raised.
			if (!IsParametrage)
				return;

			// The editor class is looked up by type name in the per-port assembly table at index
			// TypePortParam; an unresolvable name makes Type.GetType return null and
			// CreateInstance throw, and a type that is not an IEditPort becomes null and fails on
			// the next line.
			IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].Ticket)) as IEditPort;
			// Each print gets a fresh port from CreatePort; editors are not reused between calls.
			edit.Port = CreatePort();
			// When called from PrintTicketCode with a sale number, this last argument is always
			// true, since that branch is reached only under the same condition.
			edit.Print(Source, MetierDebit, SansPrix, ForcePhysique || !Source.OptionsTicketMail); // si l'option est activer on force en pdf
		}

		public virtual void TicketCartePrePayer(ContexteMetier Source, MetierCPCarte MetierCPCarte, String Email, MetierDebit MetierDebit, bool ForcePhysique = false)
		{
			// Cards whose parameters set ForceBarre or CodePre get no ticket at all, neither
			// mailed nor printed.
			if (MetierCPCarte.MetierCPParam.OptionCP.ForceBarre || MetierCPCarte.MetierCPParam.OptionCP.CodePre)
			{
				return;
			}

			// Same split as tickets: mail mode goes to the PDF route; otherwise the port's
			// prepaid-card editor prints the card, if the port is configured.
			if (!ForcePhysique && Source.OptionsTicketMail)
				TicketCartePrePayerPDF(Source, MetierCPCarte, IsVirtuel || Source.OptionsTicketMail, Email, MetierDebit, PrintName);
			else
			{
				if (!IsParametrage)
					return;

				IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].TicketCartePrePayerNF525)) as IEditPort;
				edit.Port = CreatePort();
				edit.Print(Source, MetierCPCarte, MetierDebit);
			}
		}

		/// <summary>
		/// Returns true only when the card ticket was mailed; with no sale given, mailing is
		/// skipped and the report is printed.
		/// </summary>
		public bool TicketCartePrePayerPDF(ContexteMetier ContexteMetier, MetierCPCarte MetierCPCarte, bool isPostEmail, string EmailManuel, MetierDebit MetierDebit, string PrintName, bool ForcePhysique = false)
		{
			CustomReport report = new CustomReport(ContexteMetier, "TICKET_CARTE_PREPAYEE_DEFAUT");


			var opt = new CustomReportOptions();

			// Dates use the current culture's short date pattern; a null validity date formats as
			// an empty string.
			opt.Set("valeur", MetierCPCarte.GetCPCarteValeur());
			opt.Set("date_validite", String.Format("{0:d}", MetierCPCarte.GetCPCarteDateValidite()));
			opt.Set("date_depart", String.Format("{0:d}", MetierCPCarte.GetCPCarteDateDepart()));
			opt.Set("code_barre", MetierCPCarte.GetCodeCode());

			bool envoye = false;
			if (isPostEmail && !ForcePhysique && MetierDebit != null)
			{
				if (MetierDebit.IsPostEMail || (EmailManuel != "" && FormatString.IsMail(EmailManuel)))
				{
					try
					{
						XRect rec = new XRect();
						rec.Height = 113;
						rec.Width = 80;
						UMessage mesage = new UMessage();

						mesage.Subject = LoadResources.LoadPack.StringFormat(ContexteMetier.UserParams.GetString("ParamsMessageCartePrePPDFTitre"),
																			 MetierDebit.MetierJourneeVente.GetEntVteDateVte(),
																			 FormatString.StylePrenom(MetierDebit.MetierJourneeVente.GetNomMagasin()),
																			 FormatString.StylePrenom(MetierDebit.MetierJourneeVente.GetNomSociete()));

						// In the mail body a card without validity date shows its start date plus
						// five years, and the barcode image is drawn from the EAN-formatted card
						// code.
						BalisePDF(ContexteMetier, 
								  MetierDebit, 
								  mesage, 
								  MetierCPCarte.GetCPCarteValeur(), 
								  false, 
								  MetierCPCarte.GetCPCarteDateValidite() ?? MetierCPCarte.GetCPCarteDateDepart().AddYears(5), 
								  MetierCPCarte.GetCodeCode(), 
								  Ean13.FormatEan(MetierCPCarte.GetCodeCode()), 
								  "EanBwrP36Tt", "Carte pré-payée", 
								  ParametreHTML("cpp.html", ContexteMetier.UserParams.LocalComportement.OptionVente.ParamsMessageCartePrePPDF));

						// The subject is formatted a second time from the same template and
						// values, so it equals the one set above.
						mesage.Subject = LoadResources.LoadPack.StringFormat(ContexteMetier.UserParams.GetString("ParamsMessageCartePrePPDFTitre"),
																			 MetierDebit.MetierJourneeVente.GetEntVteDateVte(),
																			 FormatString.StylePrenom(MetierDebit.MetierJourneeVente.GetNomMagasin()),
																			 FormatString.StylePrenom(MetierDebit.MetierJourneeVente.GetNomSociete()));
						if (EmailManuel != "" && FormatString.IsMail(EmailManuel))
							mesage.AddRecipient(EmailManuel);
						else
							mesage.AddRecipient(MetierDebit.MetierCarteClient.GetMembreMail1());

						// The card number, when present, is the renderer's last argument,
						// otherwise null; the school-mode flag is always false for cards.
						mesage.AddAttachment(UMessageAttachment.CreateFromFile(report.BuildAndRenderToPDF(ContexteMetier,
																										   null,
																										   opt,
																										   rec,
																										   "", true, false, "SPECIMEN",
																										   MetierCPCarte.GetCPCarteNoCPCarte().HasValue ? MetierCPCarte.GetCPCarteNoCPCarte().Value.ToString() : null), mesage.Subject
																						), ".pdf");
						mesage.Send(ContexteMetier, "{{mag}}");
						envoye = true;
					}
					catch (Exception exp)
					{
						ContexteMetier.Logs.Warning("Erreur d'envoie d'e-mail carte pre-payée", exp);
					}
				}
			}

			if (!envoye)
				report.BuildAndRender(ContexteMetier, null,
									  opt, null, false, "SPECIMEN",
									  MetierCPCarte.GetCPCarteNoCPCarte().HasValue ? MetierCPCarte.GetCPCarteNoCPCarte().Value.ToString() : null).Print(PrintName);

			return envoye;
		}

		/// <summary>
		/// File variant used by PrintTicketFilePDF: returns the rendered PDF path, or an empty
		/// string when the card options exclude a ticket or rendering throws.
		/// </summary>
		public string _TicketCartePrePayerPDF(ContexteMetier ContexteMetier, MetierCPCarte MetierCPCarte)
		{
			if (MetierCPCarte.MetierCPParam.OptionCP.ForceBarre || MetierCPCarte.MetierCPParam.OptionCP.CodePre)
			{
				return "";
			}

			CustomReport report = new CustomReport(ContexteMetier, "TICKET_CARTE_PREPAYEE_DEFAUT");

			var opt = new CustomReportOptions();

			opt.Set("valeur", MetierCPCarte.GetCPCarteValeur());
			opt.Set("date_validite", String.Format("{0:d}", MetierCPCarte.GetCPCarteDateValidite()));
			opt.Set("date_depart", String.Format("{0:d}", MetierCPCarte.GetCPCarteDateDepart()));
			opt.Set("code_barre", MetierCPCarte.GetCodeCode());

			{
				try
				{
					XRect rec = new XRect();
					rec.Height = 113;
					rec.Width = 80;

					return report.BuildAndRenderToPDF(ContexteMetier,
													  null,
													  opt,
													  rec,
													  "", true, false, "SPECIMEN",
													  MetierCPCarte.GetCPCarteNoCPCarte().HasValue ? MetierCPCarte.GetCPCarteNoCPCarte().Value.ToString() : null);
				}
				catch (Exception exp)
				{
					ContexteMetier.Logs.Warning("Erreur d'envoie d'e-mail carte pre-payée", exp);
				}
			}
			return "";
		}

		public virtual void TicketService(ContexteMetier Source, MetierTicketService MetierTicketService, String Email, MetierDebit MetierDebit, String[] Message, DateTime? Dateprevisionnel, Int32 CptPrint, Int64? code = null, bool ForcePhysique = false)
		{
			// CptPrint must be exactly 1 for the e-mail route; any other count goes to the
			// physical branch, so reprints are never mailed.
			if (!ForcePhysique && Source.OptionsTicketMail && CptPrint == 1)
				TicketServicePDF(Source, MetierTicketService, IsVirtuel || Source.OptionsTicketMail, Email, MetierDebit, Message, Dateprevisionnel, CptPrint, code, PrintName, ForcePhysique);
			else
			{
				if (!IsParametrage)
					return;

				IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].TicketService)) as IEditPort;
				edit.Port = CreatePort();
				edit.Print(Source, MetierTicketService, MetierDebit, Message, Dateprevisionnel, code);
			}
		}

		public bool TicketServicePDF(ContexteMetier ContexteMetier,
									 MetierTicketService MetierTicketService,
									 bool isPostEmail, string EmailManuel,
									 MetierDebit MetierDebit,
									 String[] Message,
									 DateTime? DatePrevisionnel,
									 Int32 CptPrint,
									 Int64? code = null,
									 string PrintName = "",
									 bool ForcePhysique = false)
		{
			// A sale without a number returns true and produces nothing, since that number is
			// passed to the renderer.
			if(MetierDebit.GetLigVteNoLigVte() == null)
				return true;

			CustomReport report = new CustomReport(ContexteMetier, "TICKET_SERVICE_DEFAUT");

			var opt = new CustomReportOptions();
			// Message lines, title, ticket text, expected date (short date, or empty) and code (0
			// when null) become report options, followed by the member fields of a card sale.
			opt.Set("message", Message);
			opt.Set("titre", MetierTicketService.InfoService.Titre);
			opt.Set("texte", MetierTicketService.InfoService.TextTicket);
			opt.Set("datepre", DatePrevisionnel == null ? "" : String.Format("{0:d}", DatePrevisionnel.Value));
			opt.Set("code", code == null ? 0 : code.Value);
			_InfoMembreToCustomReportOptions(MetierDebit, ref opt);

			bool envoye = false;
			// Mail is attempted only on the first print, matching the CptPrint rule in
			// TicketService.
			if (isPostEmail && !ForcePhysique && CptPrint == 1)
			{
				if (MetierDebit.IsPostEMail || (EmailManuel != "" && FormatString.IsMail(EmailManuel)))
				{
					try
					{
						XRect rec = new XRect();
						rec.Height = 113;
						rec.Width = 80;
						UMessage mesage = new UMessage();

						mesage.Subject = LoadResources.LoadPack.StringFormat(ContexteMetier.UserParams.GetString("ParamsMessageTicketServicePDFTitre"),
																			 MetierDebit.MetierJourneeVente.GetEntVteDateVte(),
																			 FormatString.StylePrenom(MetierDebit.MetierJourneeVente.GetNomMagasin()),
																			 MetierTicketService.InfoService.Titre.ToUpper(), // jamais de trim en export
																		     FormatString.StylePrenom(MetierDebit.MetierJourneeVente.GetNomSociete()));

						// Without an expected date the mail shows now plus five years; the barcode
						// is the padded NF525 ticket form of the code, using 0 when there is none.
						BalisePDF(ContexteMetier, MetierDebit, mesage, null, false, DatePrevisionnel ?? DateTime.Now.AddYears(5), Signature.FormatNF525DocumentTicket(code??0).PadLeft(13, '0'), "*" + Signature.FormatNF525DocumentTicket(code??0).PadLeft(13, '0') + "*", "Code 3 de 9", MetierTicketService.InfoService.Titre, ParametreHTML("service.html", ContexteMetier.UserParams.LocalComportement.OptionVente.ParamsMessageTicketServicePDF));

						if (EmailManuel != "" && FormatString.IsMail(EmailManuel))
							mesage.AddRecipient(EmailManuel);
						else
							mesage.AddRecipient(MetierDebit.MetierCarteClient.GetMembreMail1());

						// Unlike the card and voucher variants, the sale number is passed here;
						// the check at the top guarantees it exists.
						mesage.AddAttachment(UMessageAttachment.CreateFromFile(report.BuildAndRenderToPDF(ContexteMetier,
						                                                                                  null,
						                                                                                  opt,
						                                                                                  rec,
						                                                                                  "", true, false, "SPECIMEN",
						                                                                                  MetierDebit.GetLigVteNoLigVte().Value.ToString()), mesage.Subject)
											 , ".pdf");
						mesage.Send(ContexteMetier, "{{mag}}");
						envoye = true;
					}
					catch (Exception exp)
					{
						ContexteMetier.Logs.Warning("Erreur d'envoie d'e-mail ticket de service", exp);

					}
				}
			}
			if (!envoye)
				report.BuildAndRender(ContexteMetier, null, opt, null, false, "SPECIMEN", MetierDebit.GetLigVteNoLigVte().Value.ToString()).Print(PrintName);

			return envoye;
		}

		/// <summary>
		/// File variant used by PrintTicketFilePDF; returns the path, or an empty string after a
		/// logged failure. The sale number must be present because .Value is read.
		/// </summary>
		public string _TicketServicePDF(ContexteMetier ContexteMetier, MetierTicketService MetierTicketService, MetierDebit MetierDebit, String[] Message, DateTime? DatePrevisionnel, Int64? code = null)
		{
			CustomReport report = new CustomReport(ContexteMetier, "TICKET_SERVICE_DEFAUT");

			var opt = new CustomReportOptions();
			opt.Set("message", Message);
			opt.Set("titre", MetierTicketService.InfoService.Titre);
			opt.Set("texte", MetierTicketService.InfoService.TextTicket);
			opt.Set("datepre", DatePrevisionnel == null ? "" : String.Format("{0:d}", DatePrevisionnel.Value));
			opt.Set("code", code == null ? 0 : code.Value);
			_InfoMembreToCustomReportOptions(MetierDebit, ref opt);

			{
				try
				{
					XRect rec = new XRect();
					rec.Height = 113;
					rec.Width = 80;

					return report.BuildAndRenderToPDF(ContexteMetier,
					                                  null,
													  opt,
													  rec,
													  "", true, false, "SPECIMEN",
													  MetierDebit.GetLigVteNoLigVte().Value.ToString());
				}
				catch (Exception exp)
				{
					ContexteMetier.Logs.Warning("Erreur d'envoie d'e-mail ticket de service", exp);

				}
			}
			return "";
		}

		/// <summary>
		/// Adds member identity and the first client code only for card sales; other sales add none
		/// of these keys.
		/// </summary>
		private void _InfoMembreToCustomReportOptions(MetierDebit Vte, ref CustomReportOptions Opts)
		{
			if (Vte.IsCarte())
			{
				_InfoMembre2ToCustomReportOptions(Vte.MetierCarteClient, ref Opts);

				// Only the first code is used, after barcode formatting; an empty code list adds
				// no code_client key.
				if (Vte.MetierCarteClient.GetCodes().Count > 0)
					Opts.Set("code_client", FormatString.FormatageCodeBarre(Vte.MetierCarteClient.GetCodes()[0].Code));
			}
		}

		private void _InfoMembre2ToCustomReportOptions(MetierCarteClient Membre, ref CustomReportOptions Opts)
		{
			// Identity number, last name and first name are set only when the card belongs to a
			// member.
			if (Membre.IsMembre())
			{
				Opts.Set("ident", Membre.GetMembreIdent());
				Opts.Set("nom", Membre.GetMembreNom());
				Opts.Set("prenom", Membre.GetMembrePrenom());
			}
		}

		public virtual void PrintBandeCaisse(ContexteMetier Source, MetierDebit MetierDebit)
		{
			if (!IsParametrage)
				return;

			// Same lookup as every dispatch method, here keyed by the BandCaisse editor name.
			IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].BandCaisse)) as IEditPort;
			edit.Port = CreatePort();
			edit.Print(Source, MetierDebit);
		}

		public virtual void PrintCheque(ContexteMetier Source, OptionCheque OptionCheque)
		{
			if (!IsParametrage)
				return;

			// The check editor receives only the context and the check options.
			IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].Cheque)) as IEditPort;
			edit.Port = CreatePort();
			edit.Print(Source, OptionCheque);
		}

		public virtual void PrintFacturette(ContexteMetier Source, MetierDebit MetierDebit, MetierFacture MetierFacture)
		{
			if (!IsParametrage)
				return;

			// The receipt editor gets both the sale and its invoice.
			IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].Facturette)) as IEditPort;
			edit.Port = CreatePort();
			edit.Print(Source, MetierDebit, MetierFacture);
		}

		public virtual void PrintZ(ContexteMetier Source, DateTime DateDeb, DateTime DateFin, List<String> ListMags, Boolean TouteCaisse, Int32 CaisseDeb, Int32 CaisseFin, Boolean RemiseBanque, Boolean Bons, Boolean RemiseEs, bool CumuleZ = false)
		{
			if (!IsParametrage)
				return;

			IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].Z)) as IEditPort;
			edit.Port = CreatePort();
			edit.Print(Source, DateDeb, DateFin, ListMags, TouteCaisse, CaisseDeb, CaisseFin, RemiseBanque, Bons, RemiseEs);
		}

		/// <summary>
		/// The drawer opening is counted on the sale day before the port is driven, and only for a
		/// configured port, so an unconfigured port neither counts nor opens.
		/// </summary>
		public void OpenTiroir(ContexteMetier Source)
		{
			if (!IsParametrage)
				return;
			MetierJourneeVente.CptOpenTiroir(Source);
			OpenTiroirCode(Source);
		}

		protected virtual void OpenTiroirCode(ContexteMetier Source)
		{
			if (!IsParametrage)
				return;

			IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].Tiroir)) as IEditPort;
			edit.Port = CreatePort();
			// The drawer editor receives no document, only the context.
			edit.Print(Source, null);
		}

		public void PrintLogBand(ContexteMetier Source, String ListLog)
		{
			// Wraps one log text in a list so the list overload does the printing.
			List<String> List = new List<String>();
			List.Add(ListLog);
			PrintLogBand(Source, List);
		}

		public virtual void PrintLogBand(ContexteMetier Source, List<String> ListLog)
		{
			if (!IsParametrage)
				return;

			IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].LogBand)) as IEditPort;
			edit.Port = CreatePort();
			edit.Print(Source, ListLog);
		}

		public virtual void PrintBon(ContexteMetier Source, MetierBon Bon, String no_magasin, String Email, MetierDebit MetierDebit = null, bool ForcePhysique = false)
		{
			if (!ForcePhysique && Source.OptionsTicketMail)
				PrintBonPDF(Source, Bon, no_magasin, IsVirtuel || Source.OptionsTicketMail, Email, MetierDebit, PrintName, ForcePhysique);
			else
			{
				if (!IsParametrage)
					return;

				IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].Bon)) as IEditPort;
				edit.Port = CreatePort();
				edit.Print(Source, Bon, no_magasin);
			}
		}

		public bool PrintBonPDF(ContexteMetier ContexteMetier, 
								MetierBon Bon, 
								string no_magasin, 
								bool isPostEmail, 
								string EmailManuel, 
								MetierDebit MetierDebit = null, 
								string PrintName = "",
								bool ForcePhysique = false)
		{
			// A voucher without a number returns true and is neither printed nor counted.
			if (Bon.GetBonNoBon() == null)
				return true;

			// Everything below, including mailing and printing, runs under the shared lock, so
			// concurrent voucher prints from any instance wait for each other.
			lock (LockObject)
			{
				// The per-type voucher settings supply title, opening and closing texts, and
				// support.
				OptionsBon OptBon = ContexteMetier.UserParams.LocalComportement.OptionVente.SelectParamBon(Bon.GetBonTypeBon());
				CustomReportOptions opt = new CustomReportOptions();
				CustomReport report = null;
				string Titre = "";

				report = new CustomReport(ContexteMetier, "BON_CAISSE_DEFAUT");

				// A blank configured title falls back to the enum description of the voucher type;
				// otherwise the trimmed title is used.
				if (OptBon.Titre.Trim() == "")
					Titre = EnumDescription.ReturnDescription(Bon.GetBonTypeBon());
				else
					Titre = OptBon.Titre.Trim();

				string TextDebut = OptBon.TextDebutTicket;
				string TextFin = OptBon.TextFinTicket;

				// Vouchers flagged ChAutoFinTicket replace the title and both texts with the
				// trimmed user parameters for that case, whatever the per-type settings say.
				if ((Bon.GetBonFlag() & Bon_Flag.ChAutoFinTicket) != 0)
				{
					Titre = ContexteMetier.UserParams.GetString("ParamsBonscadeauxTitrefin").Trim();
					TextDebut = ContexteMetier.UserParams.GetString("ParamsBonscadeauxTextdebutfin").Trim();
					TextFin = ContexteMetier.UserParams.GetString("ParamsBonscadeauxTextFinfin").Trim();
				}

				opt.Set("titre", Titre);
				opt.Set("textedebut", TextDebut);
				opt.Set("textefin", TextFin);
				bool envoye = false;
				// Mail needs a sale for the recipient and the subject values; without one the
				// voucher is printed.
				if (isPostEmail && !ForcePhysique && MetierDebit != null)
				{
					var vente = MetierDebit;
					if (vente.IsPostEMail || (EmailManuel != "" && FormatString.IsMail(EmailManuel)))
					{
						try
						{
							XRect rec = new XRect();
							rec.Height = 113;
							rec.Width = 80;
							UMessage mesage = new UMessage();

							mesage.Subject = LoadResources.LoadPack.StringFormat(ContexteMetier.UserParams.GetString("ParamsMessageBonPDFTitre"),
																				 vente.MetierJourneeVente.GetEntVteDateVte(),
																				 FormatString.StylePrenom(vente.MetierJourneeVente.GetNomMagasin()),
																				 Titre,
																				 FormatString.StylePrenom(vente.MetierJourneeVente.GetNomSociete()));

							// Percentage vouchers pass their percentage with MontantP100 set,
							// other vouchers their amount; validity defaults to issue date plus
							// five years.
							BalisePDF(ContexteMetier,
									  vente,
									  mesage,
									  Bon.IsPourcentage() ? Bon.GetBonP100() : Bon.GetBonMontant(),
									  Bon.IsPourcentage(),
									  Bon.GetBonDateValidite().HasValue ? Bon.GetBonDateValidite().Value : Bon.GetBonDateEmis().AddYears(5),
									  Bon.GetBonCode(),
									  Ean13.FormatEan(Bon.GetBonCode()),
									  "EanBwrP36Tt",
									  Bon.GetBonTypeBon().ToString(),
									  ParametreHTML("bon.html", ContexteMetier.UserParams.LocalComportement.OptionVente.ParamsMessageBonPDF)
									  );

							if (EmailManuel != "" && FormatString.IsMail(EmailManuel))
								mesage.AddRecipient(EmailManuel);
							else
								mesage.AddRecipient(vente.MetierCarteClient.GetMembreMail1());

							mesage.AddAttachment(UMessageAttachment.CreateFromFile(report.BuildAndRenderToPDF(ContexteMetier,
																											   null,
																											   opt,
																											   rec,
																											   "", true, false, "SPECIMEN",
																											   Bon.GetBonNoBon().ToString()), mesage.Subject)
																 , ".pdf");
							mesage.Send(ContexteMetier, "{{mag}}");
							envoye = true;
						}
						catch (Exception exp)
						{
							ContexteMetier.Logs.Warning("Erreur d'envoie d'e-mail ticket de bon", exp);

						}
					}
				}

				if (envoye == false)
					report.BuildAndRender(ContexteMetier,
										  null,
										  opt, null, false, "SPECIMEN",
										  Bon.GetBonNoBon().ToString()).Print(PrintName);

				// The print counter rises for physical-support voucher types whether the voucher
				// was mailed or printed here.
				if (OptBon.Support == OptionsBon.TSupport.Physique)
				{
					Bon.CompteImpression(ContexteMetier);
				}

				return envoye;
			}
		}

		/// <summary>
		/// File variant without the lock; the finally block raises the print counter for
		/// physical-support vouchers whether rendering succeeded or threw.
		/// </summary>
		private string _PrintBonPDF(ContexteMetier ContexteMetier, MetierBon Bon)
		{
			OptionsBon OptBon = ContexteMetier.UserParams.LocalComportement.OptionVente.SelectParamBon(Bon.GetBonTypeBon());
			CustomReportOptions opt = new CustomReportOptions();
			CustomReport report = null;
			string Titre = "";

			report = new CustomReport(ContexteMetier, "BON_CAISSE_DEFAUT");

			if (OptBon.Titre.Trim() == "")
				Titre = EnumDescription.ReturnDescription(Bon.GetBonTypeBon());
			else
				Titre = OptBon.Titre.Trim();

			string TextDebut = OptBon.TextDebutTicket;
			string TextFin = OptBon.TextFinTicket;

			if ((Bon.GetBonFlag() & Bon_Flag.ChAutoFinTicket) != 0)
			{
				Titre = ContexteMetier.UserParams.GetString("ParamsBonscadeauxTitrefin").Trim();
				TextDebut = ContexteMetier.UserParams.GetString("ParamsBonscadeauxTextdebutfin").Trim();
				TextFin = ContexteMetier.UserParams.GetString("ParamsBonscadeauxTextFinfin").Trim();
			}

			opt.Set("titre", Titre);
			opt.Set("textedebut", TextDebut);
			opt.Set("textefin", TextFin);

			try
			{
				XRect rec = new XRect();
				rec.Height = 113;
				rec.Width = 80;

				return report.BuildAndRenderToPDF(ContexteMetier,
												  null,
												  opt,
												  rec,
												  "", true, false, "SPECIMEN",
												  Bon.GetBonNoBon().ToString());
			}
			catch (Exception exp)
			{
				ContexteMetier.Logs.Warning("Erreur d'envoie d'e-mail ticket de bon", exp);
				return "";

			}
			finally
			{
				if (OptBon.Support == OptionsBon.TSupport.Physique)
				{
					Bon.CompteImpression(ContexteMetier);
				}
			}
		}

		public virtual void PrintBonCD(ContexteMetier Source, MetierDebit.ModReg ModReg)
		{
			if (!IsParametrage)
				return;

			// The editor for the BonCD name receives a single payment mode, not a whole sale.
			IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].BonCD)) as IEditPort;
			edit.Port = CreatePort();
			edit.Print(Source, ModReg);
		}

		public virtual void PrintSaisieBarre(ContexteMetier Source, Port.Params.OptionSaisieBarre Params)
		{
			if (!IsParametrage)
				return;

			IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].EditSaisieBarre)) as IEditPort;
			edit.Port = CreatePort();
			edit.Print(Source, Params);
		}

		public virtual void PrintEtiquetteBon(ContexteMetier Source, OptionBons OptionsBons)
		{
			if (!IsParametrage)
				return;

			// The voucher-label editor receives the label options as given.
			IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].EtiquetteBons)) as IEditPort;
			edit.Port = CreatePort();
			edit.Print(Source, OptionsBons);
		}

		public virtual void PrintEtiquetteClient(ContexteMetier Source, OptionClients OptionClients)
		{
			if (!IsParametrage)
				return;

			IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].EtiquetteClient)) as IEditPort;
			edit.Port = CreatePort();
			edit.Print(Source, OptionClients);
		}

		public virtual void PrintEtiquetteCarteInterne(ContexteMetier Source, string No_CP_Carte)
		{
			if (!IsParametrage)
				return;

			IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].EtiquetteCarteInterne)) as IEditPort;
			edit.Port = CreatePort();
			edit.Print(Source, No_CP_Carte);
		}

		public virtual void EditionDesVente(ContexteMetier Source, DateTime DateDeb, DateTime DateFin, List<String> ListMags, Boolean TouteCaisse, Int32 CaisseDeb, Int32 CaisseFin, Boolean EditLibelle, Boolean FiltreH, DateTime HeureDeb, DateTime HeureFin, Boolean FiltreD, Int64 CodeDeb, Int64 CodeFin)
		{
			if (!IsParametrage)
				return;

			// All date, hour, till and code filters go to the sales-edition editor unchanged.
			IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].EditionDesVente)) as IEditPort;
			edit.Port = CreatePort();
			edit.Print(Source, DateDeb, DateFin, ListMags, TouteCaisse, CaisseDeb, CaisseFin, EditLibelle, FiltreH, HeureDeb, HeureFin, FiltreD, CodeDeb, CodeFin);
		}

		public virtual void MessageDefectueur(ContexteMetier Source, String Message, String Code)
		{
			if (!IsParametrage)
				return;

			IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].MessageDefectueux)) as IEditPort;
			edit.Port = CreatePort();
			edit.Print(Source, Message, Code);
		}

		public virtual void TestImpressionTicket(ContexteMetier Source)
		{
			if (!IsParametrage)
				return;

			// Test prints pass only the context, leaving content to the editor.
			IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].TestImpressionTicket)) as IEditPort;
			edit.Port = CreatePort();
			edit.Print(Source);
		}
		public virtual void TestImpressionEltron(ContexteMetier Source)
		{
			if (!IsParametrage)
				return;

			IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].TestImpressionEltron)) as IEditPort;
			edit.Port = CreatePort();
			edit.Print(Source);
		}

		public virtual void ImpressionTransfert(ContexteMetier Source, Port.Params.OptionSaisieBarre OptionSaisieBarre)
		{
			if (!IsParametrage)
				return;

			IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].ImpressionTransfert)) as IEditPort;
			edit.Port = CreatePort();
			edit.Print(Source, OptionSaisieBarre);
		}

		public virtual TypePortParam TypePortParam
		{
			// The base getter throws a translated exception, so any path that reaches it on a
			// class that does not override it fails; the value indexes
			// ParamPort.OptionPort.Assembly.
			get { throw new Exception(LoadResources.LoadPack.Translate("Vous devez implémenter TypePortParam")); }
		}

		/// <summary>
		/// Returns null when the ImpreReservationTicket user setting is on, after the port editor
		/// has received every order list in one call; otherwise returns a formatter holding one
		/// rendered report per known order type.
		/// </summary>
		public virtual CustomReportFormater ImpressionReservation(ContexteMetier ContexteMetier, Dictionary<TypeCdeClient, List<string>> nosByType)
		{
			if(!IsParametrage && ContexteMetier.UserParams.GetBool("ImpreReservationTicket"))
				return null;

			// The formatter gets a flag that is true in isolated or school till mode, together
			// with the "SPECIMEN" text.
			var ret = new CustomReportFormater(ContexteMetier.IsolatedMode || ContexteMetier.ModeEcoleCaisse, "SPECIMEN");

			if (ContexteMetier.UserParams.GetBool("ImpreReservationTicket"))
			{
				// ya un seul flux imprime on l'envoie comme avant
				IEditPort edit = Activator.CreateInstance(Type.GetType(ParamPort.OptionPort.Assembly[(int)TypePortParam].ImpressionReservation)) as IEditPort;
				edit.Port = CreatePort();
				edit.Print(ContexteMetier, nosByType);
			}
			else
			{
				foreach (KeyValuePair<TypeCdeClient, List<string>> pair in nosByType)
				{
					string reportname = null;
					// Devis, Internet, Reservation and Negoce map to their report names; any other
					// type leaves reportname null and is skipped.
					switch (pair.Key)
					{
						case TypeCdeClient.Devis:
							reportname = "BON_DEVIS_CLIENT"; break;
						case TypeCdeClient.Internet: 
							reportname = "INTERNET_CDE_BONCDE"; break;
						case TypeCdeClient.Reservation:
							reportname = "BON_RESERVATION_CLIENT"; break; 
						case TypeCdeClient.Negoce:
							reportname = "BON_COMMANDE_CLIENT"; break;
					}

					if (reportname != null)
					{
						CustomReport report = new CustomReport(ContexteMetier, reportname);
						// Each report is built from that type's order numbers and rendered into
						// the shared formatter, so all types end up in one output.
						report.Build(ContexteMetier, null, null, pair.Value.ToArray());
						report.RenderInto(ContexteMetier, ret);
					}
				}
			}


			// In ticket mode the formatter was created but never filled, and null is returned.
			if (ContexteMetier.UserParams.GetBool("ImpreReservationTicket"))
				return null;

			return ret;
		}

		#endregion

		/// <summary>
		/// Fills the message body from an HTML template by replacing #...# placeholders with store
		/// data, then links the logo and barcode images the template can refer to.
		/// </summary>
		public static void BalisePDF(ContexteMetier ctx,
									 MetierDebit md,
									 UMessage msg,
									 Decimal? montant,
									 Boolean MontantP100,
									 DateTime datedevalidation,
									 string num,
									 string codebarre,
									 string fontbarre,
									 string typebon,
									 string parametre)
		{

			// The store is looked up by the sale day's store code, using 0 when that code is
			// missing.
			Magasin mag = ctx.UserParams.SystemCache.Magasins.GetByCode(
					md.MetierJourneeVente.GetCodeMagasin() ?? 0, true);

			// Each display value is "initial" or "none", letting the template hide the mail, site
			// or logo block when the store has no such data.
			string mailDisplay = (mag.EMail != "" ? "initial" : "none");
			string sitedisplay = (mag.Web != "" ? "initial" : "none");
			string logodisplay = (mag.LogosMagasin.Length == 0 ? "none" : "initial");
			// Replacements run in order on the template. For #montant#, null gives empty text; a
			// percentage is divided by 100 and shown with the percent format (15 becomes 0.15,
			// shown as about "15.00 %" depending on culture); an amount gets two decimals plus the
			// store currency symbol, so 12.5 with "€" gives "12.50 €".
			msg.BigBody = (parametre.Replace("#magasin#", TemplateObjet.API.FormatString.StylePrenom(md.MetierJourneeVente.GetNomMagasin()))
								   .Replace("#adresse#", TemplateObjet.API.FormatString.SansChaineVide(mag.Adresse1, mag.Adresse2, mag.Adresse3))
								   .Replace("#ville#", TemplateObjet.API.FormatString.SansChaineVide(mag.CodePostal, mag.Ville))
								   .Replace("#mail#", mag.EMail)
								   .Replace("#maildisplay#", mailDisplay)
								   .Replace("#site#", mag.Web)
								   .Replace("#sitedisplay#", sitedisplay)
								   .Replace("#num#", num)
								   .Replace("#logodisplay#", logodisplay)
								   .Replace("#typedebon#", typebon)
								   .Replace("#montant#", !montant.HasValue ? "" : MontantP100 ? String.Format("{0:p}",montant.Value / 100 ): String.Format("{0:n2} {1}", montant.Value, mag.SymboleMonnaie))
								   .Replace("#datedevalidation#", String.Format("{0:d}", datedevalidation))
								   .Replace("#societe#", FormatString.StylePrenom(md.MetierJourneeVente.GetNomSociete())));
			// Logos are linked as logo1, logo2 and so on in the store's order; each id string is
			// converted to UInt64, which throws for non-numeric text, and loaded as an HD photo.
			int i = 1;
			foreach (String idimagelogo in mag.LogosMagasin)
			{
				msg.AddLinkedResource(UMessageAttachment.CreateFromStream(norroZo.Utilitaire.MetierSequencePhoto.GetPhotoStream(ctx, Convert.ToUInt64(idimagelogo), PhotoSize.Hd), "logo" + i.ToString()), ".jpg");
				i++;
			}
			// The barcode image is linked as "barre", drawn from the given code text and font
			// name.
			msg.AddLinkedResource(UMessageAttachment.CreateFromStream(ToBarre(codebarre ,fontbarre), "barre"), ".jpg");
		}

		/// <summary>
		/// Draws the code text in the named font rather than computing bars, so the bars come from
		/// that font's glyphs.
		/// </summary>
		public static Stream ToBarre(string codebarre, string fontbarre)
		{
			// A 400 by 80 pixel canvas; the text is centred on point (200, 43), near the middle,
			// at size 50 on a white background.
			Bitmap imageOut = new Bitmap(400, 80);
			using (Graphics g = Graphics.FromImage(imageOut))
			{
				g.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
				StringFormat drawformat = new StringFormat();
				drawformat.Alignment = StringAlignment.Center;
				drawformat.LineAlignment = StringAlignment.Center;
				g.Clear(Color.White);
				g.DrawString(codebarre, new Font(fontbarre, 50), new SolidBrush(Color.Black), new PointF(200, 43), drawformat);
			}
			// The JPEG is written to memory and Position is reset to 0 so the attachment is read
			// from the start.
			MemoryStream stream = new MemoryStream();
			imageOut.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
			stream.Position = 0;
			return stream;
		}

		/// <summary>
		/// Returns the configured HTML when it is non-empty; an empty setting loads the embedded
		/// resource named "Port." plus the file name from the Port assembly, so "bon.html" reads
		/// "Port.bon.html".
		/// </summary>
		public static string ParametreHTML(string nomfile, string Parametre)
		{
			string html;
			if (Parametre == "")
			{
				// A missing resource gives a null stream, which the StreamReader constructor
				// rejects with an exception.
				using (StreamReader rs = new StreamReader(Assembly.Load("Port").GetManifestResourceStream("Port." + nomfile)))
				{
					html = rs.ReadToEnd();
				}
			}
			else
				return Parametre;

			return html;
		}

	}
}
