namespace WebServiceCore.API
{
	/// <summary>Marque une classe dont LegacyAPIManager publie les méthodes [PHCAPI].</summary>
	public interface IPHCAPI
	{
	}
}
