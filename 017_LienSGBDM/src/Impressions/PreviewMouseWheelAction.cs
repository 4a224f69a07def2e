namespace LienSGBDM.Impressions
{
	/// <summary>Specify what action to perform when the user turns the mouse wheel. The default will be zoom</summary>
	public enum PreviewMouseWheelAction
	{
        /// <summary>Zoom based on the mouse wheel operation.</summary>
		Zoom = 0,
        /// <summary>Auto-Scroll the window based  on the mouse wheel operation.</summary>
		VerticalScroll = 1
	}
}
