// Stand-in for the client of the SMS campaign gateway (Vega.PolarisMailing), which is not in the
// first commit: it posts the campaign the code builds, as JSON, to a local gateway on 127.0.0.1
// (CampaignsClient.BaseUrl) and hands back the gateway's answer.
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Vega.PolarisMailing
{
	/// <summary>
	/// Kinds of campaign the gateway sends.
	/// </summary>
	public enum JobTypes
	{
		PremiumSMS,
	}

	/// <summary>
	/// A campaign to create: its account, kind, texts and recipients (CSV, a "number" header line
	/// then one number a line).
	/// </summary>
	public class CampaignModification
	{
		public string AccountCode { get; set; }
		public JobTypes CampaignType { get; set; }
		public bool IsAdvertising { get; set; }
		public string Name { get; set; }
		public string Title { get; set; }
		public string Message { get; set; }
		public string Recipients { get; set; }
	}

	public class CampaignsClient
	{
		/// <summary>
		/// Address of the gateway: a local server on 127.0.0.1.
		/// </summary>
		public static string BaseUrl = "http://127.0.0.1:8025/";

		readonly HttpClient _Client;

		public CampaignsClient(HttpClient Client)
		{
			_Client = Client;
		}

		/// <summary>
		/// Creates the campaign (POST campaigns), sent at once when SendNow; a refusal throws.
		/// </summary>
		public async Task<string> PostCampaignAsync(CampaignModification Campaign, bool SendNow)
		{
			StringContent body = new StringContent(JsonConvert.SerializeObject(Campaign), Encoding.UTF8, "application/json");
			using (HttpResponseMessage response = await _Client.PostAsync(new Uri(new Uri(BaseUrl), "campaigns?sendNow=" + (SendNow ? "true" : "false")), body).ConfigureAwait(false))
			{
				string answer = await response.Content.ReadAsStringAsync().ConfigureAwait(false);
				if (!response.IsSuccessStatusCode)
					throw new HttpRequestException(string.Format("{0} {1}: {2}", (int)response.StatusCode, response.ReasonPhrase, answer));
				return answer;
			}
		}
	}
}
