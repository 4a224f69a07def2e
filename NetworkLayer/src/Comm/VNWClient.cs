namespace NetworkLayer.Comm
{
    /// <summary>
    /// Côté client d'une liaison avec un service ; source des notifications reçues.
    /// </summary>
    public class VNWClient
    {
    }
}
