namespace RepClient.Api
{
	/// <summary>
	/// Client d'une API web du service : il appelle l'API de la session (WebAPI).
	/// </summary>
	public interface IApiClient
	{
		RepClient.WebAPI WebAPI { get; set; }
	}
}
