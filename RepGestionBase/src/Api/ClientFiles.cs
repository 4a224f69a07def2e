using System;
using System.Globalization;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using DalvaFen;
using TemplateObjet.API;

namespace RepClient.Metier
{
	/// <summary>
	/// Client de l'API des fichiers et médias du service (/api/Media/...).
	/// </summary>
	public class ClientFiles : Api.IApiClient
	{
		public class ReceiveStreamCallbackArgs
		{
			public Stream ResponseStream;
			public HttpWebResponse Response;
		}

		public WebAPI WebAPI { get; set; }

		public void MediaGetPhoto(Action<ReceiveStreamCallbackArgs> Callback, long NoPhoto, PhotoSize Size, CancellationToken ct = default, RestJsonApiArgs ApiArgs = null)
		{
			MediaGetPhotoAsync(a => { Callback(a); return Task.CompletedTask; }, NoPhoto, Size, ct, ApiArgs).GetAwaiter().GetResult();
		}

		/// <summary>
		/// La photo NoPhoto à la taille Size : sa réponse est passée à Callback (flux ouvert le temps
		/// de l'appel) ; ApiArgs règle le délai et reçoit les en-têtes (WantXferInfo).
		/// </summary>
		public async Task MediaGetPhotoAsync(Func<ReceiveStreamCallbackArgs, Task> Callback, long NoPhoto, PhotoSize Size, CancellationToken ct = default, RestJsonApiArgs ApiArgs = null)
		{
			if (WebAPI == null)
				throw new InvalidOperationException(LoadResources.LoadPack.Translate("Aucune API web de service n'est disponible"));
			HttpWebRequest request = (HttpWebRequest)WebRequest.Create(WebAPI.GetURL("Media.GetPhoto", "noPhoto", NoPhoto.ToString(CultureInfo.InvariantCulture), "size", Size.ToString()));
			request.Headers["X-API-Token"] = WebAPI.SessionID;
			if (ApiArgs?.Timeout != null)
				request.Timeout = ApiArgs.Timeout.Value;
			using (ct.Register(request.Abort))
			using (HttpWebResponse response = (HttpWebResponse)await request.GetResponseAsync().ConfigureAwait(false))
			{
				if (ApiArgs?.XferInfo != null)
					ApiArgs.XferInfo.Headers = response.Headers;
				using (Stream stream = response.GetResponseStream())
					await Callback(new ReceiveStreamCallbackArgs { ResponseStream = stream, Response = response }).ConfigureAwait(false);
			}
		}
	}
}
