namespace NetworkLayer.Comm
{
    /// <summary>
    /// Chiffrement demandé pour un paquet.
    /// </summary>
    public enum VNWCrypting
    {
        None = 0
    }
}
