using System;
using System.Net;
using System.Threading.Tasks;
using System.Windows.Forms;
using Parametre;

namespace piu_ChangePrices
{
	/// <summary>
	/// Moment de la vente où le challenge du client est mis à jour.
	/// </summary>
	public enum UrlChallenger_Moment
	{
		MomentVente
	}

	/// <summary>
	/// Les adresses des réglages de l'utilisateur, lues à chaque vente.
	/// </summary>
	public class UrlVente
	{
		public UrlChallenger GetUrl()
		{
			return new UrlChallenger(CurrentUser.Params.GetString("UrlChallenger"), CurrentUser.Params.GetString("UrlVente"));
		}
	}

	/// <summary>
	/// Le service de challenge des clients (appelé avec la carte ou le client et le moment) et la page
	/// ouverte après une vente ({0} : le numéro de la vente) ; sans adresse, rien n'est appelé.
	/// </summary>
	public class UrlChallenger
	{
		readonly string _Challenge;
		readonly string _Vente;

		public UrlChallenger(string Challenge, string Vente)
		{
			_Challenge = Challenge ?? "";
			_Vente = Vente ?? "";
		}

		public void UpdateChallengeByCard(Form Parent, long No_Carte, UrlChallenger_Moment Moment)
		{
			if (_Challenge == "")
				return;
			string url = string.Format("{0}{1}carte={2}&moment={3}", _Challenge, _Challenge.Contains("?") ? "&" : "?", No_Carte, Moment);
			Task.Run(() =>
			{
				try
				{
					using (WebClient client = new WebClient())
						client.DownloadString(url);
				}
				catch (Exception ex)
				{
					logger.ULog.AppLog.Warning(ex);
				}
			});
		}

		public string GetUrlForSale(dynamic Vente)
		{
			if (_Vente == "")
				return "";
			return string.Format(_Vente, Vente.GetLigVteNoLigVte());
		}
	}
}
