namespace NetworkLayer.Interfaces
{
    /// <summary>
    /// A running job that the network clients poll between transfers, so that a cancel stops
    /// the transfer (CancelCheck throws).
    /// </summary>
    public interface ICancelableTraitment
    {
        void CancelCheck();
    }
}
