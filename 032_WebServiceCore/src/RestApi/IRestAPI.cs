namespace WebServiceCore.RestApi
{
    /// <summary>Marque une classe dont RestAPIManager publie les méthodes [RestApi].</summary>
    public interface IRestAPI
    {
    }
}
