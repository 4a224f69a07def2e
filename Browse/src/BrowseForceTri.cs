namespace Browse
{
	/// <summary>Browse whose order is the one its SqlAddOrder gives (used by 010's entry screens).</summary>
	public class BrowseForceTri : Browse
	{
	}
}
