namespace DalvaFen
{
    /// <summary>
    /// Action of a code read: Save_BarreCode, the code is kept as read (a plain read carries no action, 0).
    /// </summary>
    public class CstDicoKeys
    {
        public const int Save_BarreCode = 0;
    }
}
