namespace CustomReports.Description
{
	
	
	/// <summary>
	/// Identifie les types de sous-forme(s) contenues dans une même forme
	/// </summary>
    internal enum CustomReportTypeElement
    {
        /// <summary>
        /// Values are implicit: Item = 0, Shape = 1, Group = 2.
        /// </summary>
        Item = 0,Shape,Group
    }
}
