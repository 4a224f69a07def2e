/*
 * A fixed-layout modal dialog for a service ticket. Init copies the title, ticket lines, date
 * requirement and copy count from MetierTicketService.InfoService into the controls, and the
 * cashier edits them. After the dialog closes, the caller reads Message, DatePrevisionnel,
 * NombreDeCopy and GetDuplicata. Init has to run first, since the date rule it stores decides what
 * DatePrevisionnel returns.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using ralrifen_GestionStock.Metier.Vente;

namespace GestionVteBis.TicketService
{
	/// <summary>
	/// Before a service ticket prints: its text (from InfoService.TextTicket), the planned date when
	/// the service asks for one, the number of copies and whether a duplicate prints too.
	/// </summary>
	public class ImpressionService : VForm
	{
		private TextBox _Message = new TextBox();
		private DateTimePicker _DatePrevisionnel = new DateTimePicker();
		private NumericUpDown _NombreDeCopy = new NumericUpDown();
		private CheckBox _Duplicata = new CheckBox();
		private bool _DemanderUneDate;

		public ImpressionService()
		{
			Text = "Ticket de service";
			ClientSize = new Size(360, 250);
			_Message.Multiline = true;
			_Message.ScrollBars = ScrollBars.Vertical;
			_Message.SetBounds(10, 10, 340, 120);
			_DatePrevisionnel.SetBounds(10, 140, 200, 22);
			_NombreDeCopy.SetBounds(10, 170, 60, 22);
			_NombreDeCopy.Minimum = 1;
			_NombreDeCopy.Maximum = 99;
			_Duplicata.Text = "Duplicata";
			_Duplicata.SetBounds(90, 170, 150, 22);
			// The buttons' DialogResult closes the form and becomes ShowDialog's result, OK or
			// Cancel.
			Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
			ok.SetBounds(190, 210, 75, 28);
			Button annuler = new Button { Text = "Annuler", DialogResult = DialogResult.Cancel };
			annuler.SetBounds(275, 210, 75, 28);
			AcceptButton = ok;
			CancelButton = annuler;
			Controls.AddRange(new Control[] { _Message, _DatePrevisionnel, _NombreDeCopy, _Duplicata, ok, annuler });
		}

		public void Init(MetierTicketService MetierTicketService)
		{
			MetierTicketService.CInfoService info = MetierTicketService.InfoService;
			Text = info.Titre;
			_Message.Lines = info.TextTicket;
			_DemanderUneDate = info.DemanderUneDate;
			_DatePrevisionnel.Visible = info.DemanderUneDate;
			// NumericUpDown throws on values outside its 1 to 99 range, so the count is clamped
			// first: 0 becomes 1 and 150 becomes 99.
			_NombreDeCopy.Value = Math.Max(1, Math.Min(99, info.NombreDeCopy));
		}

		public string[] Message { get { return _Message.Lines; } }

		/// <summary>
		/// Null when the service asks for no date; otherwise only the date part of the picker,
		/// without its time.
		/// </summary>
		public DateTime? DatePrevisionnel { get { return _DemanderUneDate ? _DatePrevisionnel.Value.Date : (DateTime?)null; } }

		public int NombreDeCopy { get { return (int)_NombreDeCopy.Value; } }

		public bool GetDuplicata()
		{
			return _Duplicata.Checked;
		}
	}
}
