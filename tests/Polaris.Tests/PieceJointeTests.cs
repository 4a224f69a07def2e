/*
 * Seeds an internal message carrying one attachment split into two base64 blocks, then loads the
 * message through MetierMsg. It downloads the single attachment while the service web API is open
 * and checks that the saved file is the blocks joined by their ordre. Rows are removed in finally,
 * children before parents.
 */
using System;
using System.IO;
using System.Text;
using IOLicence;
using LienSGBDM;
using NetworkLayer.Utilitaires;
using norroZo.IMail;
using RepClient;
using RepDaemon;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;
using Xunit;

namespace Polaris.Tests
{
	/// <summary>
	/// La pièce jointe d'un message interne, téléchargée par le programme auprès de l'API web du
	/// service (Medias.FetchAttachment) dans la session que le test ouvre.
	/// </summary>
	public class PieceJointeTests : IClassFixture<Session>
	{
		[Fact]
		public void An_internal_messages_attachment_downloads_from_the_services_web_api()
		{
			// Ticks modulo 10^9 gives a key that differs between runs and is reused for every
			// seeded table.
			long no = DateTime.Now.Ticks % 1000000000L;
			string[] blocs = { "ref;qte\n", "42;3\n" };
			Session.Sql("INSERT INTO imessage (no_imessage, subject, havepj) VALUES (@p0, 'Inventaire', 1)", no);
			// Size 13 is the byte length of both blocks: 8 for the header line plus 5 for the data
			// line.
			Session.Sql("INSERT INTO piece_jointe (no_piece_jointe, size, total_block, nb_block) VALUES (@p0, 13, 2, 2)", no);
			Session.Sql("INSERT INTO piece_jointe_imessage (no_piece_jointe_imessage, no_imessage, no_piece_jointe, nom) VALUES (@p0, @p0, @p0, 'inventaire.csv')", no);
			// The second block is inserted first, with key no and ordre 1, and the first block
			// with key no + 1 and ordre 0. Only sorting by ordre therefore gives the expected
			// text.
			Session.Sql("INSERT INTO piece_jointe_data (no_piece_jointe_data, no_piece_jointe, data, ordre) VALUES (@p0, @p0, @p1, 1), (@p2, @p0, @p3, 0)",
				no, Convert.ToBase64String(Encoding.UTF8.GetBytes(blocs[1])), no + 1, Convert.ToBase64String(Encoding.UTF8.GetBytes(blocs[0])));
			string fichier = Path.GetTempFileName();
			using (new ServiceWeb())
			try
			{
				ContexteFrontEnd ctx = new ContexteFrontEnd(new ProgressTraitment());
				MetierMsg msg = new MetierMsg();
				msg.Load(ctx, no.ToString());

				MetierMsg.DownloadAttachment(ctx, Assert.Single(msg.Attachments), fichier);
				Assert.Equal(blocs[0] + blocs[1], File.ReadAllText(fichier));
			}
			finally
			{
				File.Delete(fichier);
				Session.Sql("DELETE FROM piece_jointe_data WHERE no_piece_jointe = @p0; DELETE FROM piece_jointe_imessage WHERE no_imessage = @p0; DELETE FROM piece_jointe WHERE no_piece_jointe = @p0; DELETE FROM imessage WHERE no_imessage = @p0", no);
			}
		}
	}
}
