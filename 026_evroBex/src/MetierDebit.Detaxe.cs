namespace evroBex
{
	/// <summary>
	/// Suite donnée à la demande de détaxe SolPay de la vente (solsaVex la tient : MetierDebit ne voit pas ses types).
	/// </summary>
	public partial class MetierDebit
	{
		public enum RetourDePaiementDetaxe
		{
			Aucun,
			/// <summary> Le remboursement a été abandonné à la caisse : la session SolPay est à annuler. </summary>
			Pos_Soft_POS_SOFT_CANCELLED
		}

		RetourDePaiementDetaxe _RetourPOSSoftBeginRequest = RetourDePaiementDetaxe.Aucun;

		public RetourDePaiementDetaxe GetPOSSoftBeginRequestRetourPaiement()
		{
			return _RetourPOSSoftBeginRequest;
		}

		public void SetPOSSoftBeginRequestRetourPaiement(RetourDePaiementDetaxe Retour)
		{
			_RetourPOSSoftBeginRequest = Retour;
		}
	}
}
