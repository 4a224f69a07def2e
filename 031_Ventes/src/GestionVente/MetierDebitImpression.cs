using System;
using System.Windows.Forms;
using DesignProgress;
using evroBex;
using LienSGBDM;
using logger;
using piu_GestionStock.Metier.Mouvement;

namespace Ventes
{
	/// <summary>
	/// The close of a sale at the till: the sale is written, then its receipt (or its invoice) printed on
	/// the ticket printer; the number and date of the receipt are kept.
	/// </summary>
	public class MetierDebitImpression
	{
		readonly MetierDebit _MetierDebit;

		public long? No_Ticket { get; private set; }
		public DateTime DateEnCours { get; private set; }

		public MetierDebitImpression(MetierDebit MetierDebit)
		{
			_MetierDebit = MetierDebit;
		}

		/// <summary>
		/// OK once the sale is written and printed (unless not Imprimer, when the receipt's delivery is
		/// chosen afterwards); Abort when it could not be written (the error is shown).
		/// </summary>
		public DialogResult ImprimerVente(bool Facture, bool Imprimer = true)
		{
			try
			{
				using (ContexteFrontEnd c = new ContexteFrontEnd(new Traitment()))
				{
					if (_MetierDebit.GetLigVteNoLigVte() == null)
						_MetierDebit.Valider(c);
					if (Facture)
						MetierFacture.CreateOrFacture(c, _MetierDebit.GetLigVteNoLigVte().Value.ToString(), true, null);
					DateEnCours = DateTime.Now;
					if (Imprimer)
						ImpressionDirect.ParamIDirect.OptionIDirect.PortTicket.PrintTicket(c, _MetierDebit, false, "", "", false);
					No_Ticket = _MetierDebit.GetLigVteNDebit();
				}
				return DialogResult.OK;
			}
			catch (Exception ex)
			{
				FENBEZO_Error.ProgramFailureMessage(ex);
				return DialogResult.Abort;
			}
		}
	}

	/// <summary>
	/// The sale's signature as the service recorded it: 0 signed, 1 not in the base yet, 2 in the base unsigned.
	/// </summary>
	public class ServiceWebSignature
	{
		public readonly int status;

		public ServiceWebSignature(MetierDebit MetierDebit)
		{
			long? no = MetierDebit.GetLigVteNoLigVte();
			string signature = null;
			if (no != null)
				using (ContexteFrontEnd c = new ContexteFrontEnd(new Traitment()))
					signature = c.SqlQueryScalar<string>("SELECT COALESCE(signature, '') FROM ligvte WHERE no_ligvte = {0}", no.Value);
			status = signature == null ? 1 : signature == "" ? 2 : 0;
		}
	}
}
