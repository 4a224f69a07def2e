/*
 * Inbox window for the connected user. The grid reads imessageprofil joined to imessage, keeps the
 * user's profile and the inbox directory, and shows the newest first. Picking exactly one row
 * loads that message in a background processing and marks it read. Its subject and text then
 * appear in the box below.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Browse;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using norroZo.IMail;
using ObnoTor;
using VegaControl;

namespace IMailer
{
	/// <summary>
	/// Ma messagerie : les messages reçus par l'utilisateur connecté (boîte de réception) ; le
	/// message choisi s'affiche et est marqué lu.
	/// </summary>
	public class MsgReceiptBox : VForm
	{
		public readonly Browse.Browse browse = new Browse.Browse { Dock = DockStyle.Top, Height = 220 };
		public readonly VTextBox vTextBoxMessage = new VTextBox { Dock = DockStyle.Fill, Multiline = true, ReadOnly = true, ScrollBars = ScrollBars.Vertical };

		public MsgReceiptBox()
		{
			Text = LoadPack.Translate("Ma messagerie");
			Size = new Size(640, 480);
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "imessage.dateposted", Text = LoadPack.Translate("Date"), ImageIndex = -1 });
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "imessage.fromname", Text = LoadPack.Translate("De"), ImageIndex = -1 });
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "imessage.subject", Text = LoadPack.Translate("Objet"), ImageIndex = -1 });
			// The "Non lu" column shows '*' only while imessageprofil.shown is 0.
			browse.Columns.Add(new BrowseColumnHeader { ChampSQL = "CASE WHEN imessageprofil.shown = 0 THEN '*' ELSE '' END", Text = LoadPack.Translate("Non lu"), ImageIndex = -1 });
			browse.SqlAddTable = "imessageprofil";
			browse.SqlAddLibre = "JOIN imessage ON imessage.no_imessage = imessageprofil.no_imessage";
			browse.SqlChampDeReference = "imessage.no_imessage";
			// The profile number goes through Convert.ToInt64 before being joined into the WHERE
			// text, so only a number reaches the SQL there. The inbox directory value is joined as
			// a quoted literal.
			browse.SqlAddWhere = "imessageprofil.no_profil = " + Convert.ToInt64(SGBDM.Replicateur.CurrentUser.No_Profil) + " AND imessageprofil.directory = '" + MetierMsg.DirectoryINBOX + "'";
			browse.SqlAddOrder = "imessage.dateposted DESC";
			browse.Quarantaine = false;
			browse.SelectedIndexChanged += (s, e) => Lire();
			// The fill box is added before the top-docked grid so that the grid keeps its 220
			// pixels at the top and the text takes the remaining space.
			Controls.Add(vTextBoxMessage);
			Controls.Add(browse);
			Load += (s, e) => browse.GeneListe();
		}

		private void Lire()
		{
			string[] choix = browse.GetSelectedNoInterne();
			// Nothing is read when no row or several rows are selected.
			if (choix.Length != 1)
				return;
			new Traitment(LoadPack.Translate("Lecture du message")).OnDo((t, s) =>
			{
				using (ContexteFrontEnd ctx = new ContexteFrontEnd(t))
				{
					MetierMsg msg = new MetierMsg();
					msg.Load(ctx, choix[0]);
					msg.MarkReaded(ctx);
					// Paragraph ends and <br/> tags become line breaks before
					// UMessage.ConvertHtmlMsg, so the plain text keeps the message's line layout.
					// The text travels through ContextReturnData to OnNoError, which sets the box
					// only when the processing ended without error.
					t.ContextReturnData = msg.Subject + Environment.NewLine + Environment.NewLine + UMessage.ConvertHtmlMsg(msg.MessageBody.Replace("</p>", Environment.NewLine).Replace("<br/>", Environment.NewLine));
				}
			}).OnNoError(t => vTextBoxMessage.Text = (string)t.ContextReturnData).BeginExecute(this);
		}
	}
}
