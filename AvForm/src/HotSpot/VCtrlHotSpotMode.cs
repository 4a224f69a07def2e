namespace AvForm.HotSpot
{
    /// <summary>
    /// How an error balloon goes away: PopAndGo closes it as soon as the user edits or enters the
    /// field it points at; OK leaves it until its delay runs out or its form closes.
    /// </summary>
    public enum VCtrlHotSpotMode
    {
        PopAndGo,
        OK,
    }
}
