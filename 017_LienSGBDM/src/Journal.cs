/*
 * Shows an application journal in a web viewer owned by a Windows form. Each overload reduces its
 * input (business context, progress tracker, log or replicator message) to a ULogInfo and ends in
 * the last overload, which builds the viewer's query, may first ask the user depending on errors,
 * warnings or success, and can close the form afterwards.
 */
using System;
using System.Windows.Forms;
using logger;
using DalvaFen;
using RepClient;
using TemplateObjet;
using TemplateObjet.API;
using RepGestionBase;
using TemplateObjet.ParamsControl;
using LoadResources;

namespace LienSGBDM
{
	/// <summary>
	/// Visualiseur de journaux
	/// </summary>
	public class Journal
	{
		public static void ViewJournal(ContexteMetier ContexteMetier, System.Windows.Forms.Form Form,bool Close=false,bool AllProcess=false,bool Question=true)
		{
			// The context, tracker and log overloads all extract the ULogInfo from the attached
			// log.
			ViewJournal(SUlogInfo.GetUlogInfo(ContexteMetier.Logs), Form, Close, AllProcess, Question);
		}
		public static void ViewJournal(ProgressTraitment Traitement, System.Windows.Forms.Form Form, bool Close = false, bool AllProcess = false, bool Question = true)
		{
			ViewJournal(SUlogInfo.GetUlogInfo(Traitement.Logs), Form, Close, AllProcess, Question);
		}
		public static void ViewJournal(ULog Logs, System.Windows.Forms.Form Form, bool Close = false, bool AllProcess = false, bool Question = true)
		{
			ViewJournal(SUlogInfo.GetUlogInfo(Logs), Form, Close, AllProcess, Question);
		}
		public static void ViewJournal(RepMessage Message, System.Windows.Forms.Form Form,bool Close=false,bool AllProcess=false,bool Question=true)
		{
			try
			{
				// The message is first read as a NoReturns whose "ULogInfo" entry holds the
				// journal XML; once that parse yields an object the method returns, even when the
				// entry is missing and nothing is shown.
				RepGestionBase.Replication.NoReturns nret = SerializableXml<RepGestionBase.Replication.NoReturns>.LoadFromXML(Message.StrErr);
				if(nret!=null)
				{
					RepGestionBase.Replication.NoReturn nret1 = nret.ReturnNoReturn("ULogInfo");
					if (nret1 != null && nret1.Tag != null)
					{
						ViewJournal(SerializableXml<ULogInfo>.LoadFromXML(nret1.Tag.ToString()), Form,Close,AllProcess);
					}
					return;
				}
		   }
			catch
			{
				//Ce n'est pas grave !
			}
			// Reached when the NoReturns reading throws or yields null: StrErr is then read
			// directly as ULogInfo XML.
			ViewJournal(SerializableXml<ULogInfo>.LoadFromXML(Message.StrErr), Form, Close, AllProcess, Question);
		}
		public static void ViewJournal(ULogInfo ULogInfo, System.Windows.Forms.Form Form,bool Close=false,bool AllProcess=false,bool Question=true)
		{
			WebViewer webviewer;
			// AllProcess selects the whole process by processid; otherwise the query joins
			// journalid, dateid as zero-padded year-month-day and nurid when NUR is not negative,
			// e.g. CtxID "A", no date and NUR 3 give journalid=A&nurid=3.
			webviewer=new WebViewer(
				new ParamWebIU(
					"/ijournaux",
					"Journaux d'application",
					AllProcess ?
					ULogInfo.CtxLogId !=null ? 
						"processid="+Uri.EscapeDataString(ULogInfo.CtxLogId) : ""
					:
					(ULogInfo.CtxID != null ? "journalid=" + Uri.EscapeDataString(ULogInfo.CtxID ): "")+
					(ULogInfo.Date != null ? "&dateid=" + String.Format("{0:0000}-{1:00}-{2:00}", ULogInfo.Date.Value.Year, ULogInfo.Date.Value.Month, ULogInfo.Date.Value.Day) : "")+
					(ULogInfo.NUR>=0 ? "&nurid=" + ULogInfo.NUR.ToString() : "")				
				)
			);
			// When the viewer hands control back to its parent, the form is closed if Close was
			// requested.
			webviewer.ApresParentReactive += (object sender, EventArgs e) => {
				if (Close)
					Form.Close();
			};
			// Errors and warnings prompt with Yes as default, success with No; declining closes
			// the form when Close is set.
			if (Question)
			{
				if(ULogInfo.HasErrors)
				{
					if(MessageBox.Show(
					Form,
					LoadPack.Translate("Le traitement demandé a provoqué des erreurs graves! Voulez-vous consulter le journal du traitement?"),
					LoadPack.Translate("Vérification"),
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Error,
					MessageBoxDefaultButton.Button1)==DialogResult.Yes)
					{
					webviewer.ShowOwned(Form);
					}
					else
					{
					if(Close)
					Form.Close();
					}
				}
				else if (ULogInfo.HasWarning)
				{
					if(MessageBox.Show(
					Form,
					LoadPack.Translate("Le traitement demandé a provoqué des alertes! Voulez-vous consulter le journal du traitement?"),
					LoadPack.Translate("Vérification"),
					MessageBoxButtons.YesNo,
					MessageBoxIcon.Error,
					MessageBoxDefaultButton.Button1)==DialogResult.Yes)
					{
					webviewer.ShowOwned(Form);
					}
					else
					{
					if(Close)
					Form.Close();
					}
				}
				else
				{
					if(
						MessageBox.Show(
							Form,
							LoadPack.Translate("Traitement terminé avec succès! Voulez-vous consulter le journal du traitement?"),
							LoadPack.Translate("Traitement terminé"),
							MessageBoxButtons.YesNo,
							MessageBoxIcon.Information,
							MessageBoxDefaultButton.Button2
						)==DialogResult.Yes
					)
					{
						webviewer.ShowOwned(Form);
					}
					else
					{
						if(Close) Form.Close();
					}
				}
			}
			else
			{
				// Without a question the viewer opens directly.
				webviewer.ShowOwned(Form);
			}
		}
	}
}
