/*
 * Prints a card code as a barcode label on an Eltron label printer. The card is loaded by number,
 * and the label is built from printer command lines at fixed base positions shifted by configured
 * offsets. The port is opened around the whole job and always closed afterwards. After printing,
 * the job checks for cancellation and then waits for the configured card delay.
 */
using LoadResources;
using logger;
using Port;
using static ImpressionDirect.ParamIDirect;
using evroBex;
using RepGestionBase;
using System;
using System.Linq;

namespace ImpressionDirect.Eltron
{
    public class EltronCarteInterne : CodePos, IEditPort
    {
		public EltronCarteInterne()
        {
            base.AttentAfficheur = false;
        }

		/// <summary>
		/// The first data item is the card number, converted with Convert.ToInt64; a missing item
		/// throws.
		/// </summary>
		public void Print(ContexteMetier ContexteMetier, params object[] donnees)
		{
            _Print(ContexteMetier, Convert.ToInt64(donnees[0]));
        }

		private void _Print(ContexteMetier ContexteMetier, long No_CP_Carte)
		{
			if (!IsPort())
			{
				throw new FENBEZO_Exception(0x900002D, new object[] { LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible") });
			}
			// The port is opened before the try, so the finally block closes it even if loading,
			// printing or cancellation throws.
			Open();
			try
			{
				MetierCPCarte metierCPCarte = null;
				metierCPCarte = MetierCPCarte.LoadFromCPCarte(ContexteMetier, Convert.ToInt64(No_CP_Carte));
				// When the code-printing option is off, nothing is written, but the cancellation
				// check and the delay still happen.
				if (metierCPCarte.MetierCPParam.OptionCP.ImprimeLeCode)
				{
					this._Carte(metierCPCarte);
				}
                for (int i = 0; i < 1; i++)
                {
                    ContexteMetier.ProgressTraitment.CancelCheck();
                    System.Threading.Thread.Sleep(OptionIDirect.EltronDelayCarte);
                }
			}
			finally
			{
				Close();
			}
		}
        /// <summary>
        /// Each position is a base plus a configured offset; for example, EltronXCarte = 10 puts
        /// the card text at x 347. The barcode value is left-padded with zeros to 13 characters, so
        /// "12345" becomes "0000000012345".
        /// </summary>
        private void _Carte(MetierCPCarte metiercpcarte)
		{
            //1
			Write("N\nD15\n");
            Write($"A{337 + OptionIDirect.EltronXCarte},{155 + OptionIDirect.EltronYCarte},2,3,1,1,N,\"" +  TemplateObjet.API.FormatString.Max(metiercpcarte.MetierCPParam.OptionCP.TextCarte, 20) + "\"\n");
            //2
			Write($"A{337 + OptionIDirect.EltronXCli},{130 + OptionIDirect.EltronYCli},2,3,1,1,N,\"" + TemplateObjet.API.FormatString.Max("", 20) + "\"\n");
            //3
			Write($"B{290 + OptionIDirect.EltronXCli},{100 + OptionIDirect.EltronYCli},2,E30,2,1,80,B,\"" + metiercpcarte.GetCodeCode().PadLeft(13, '0') +"\"\n");
            Write($"P{1}\n");
        }
	}
}
