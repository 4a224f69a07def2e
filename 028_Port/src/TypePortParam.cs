namespace Port
{
	/// <summary>
	/// Indexes ParamPort.Assembly: the values run from zero without gaps.
	/// </summary>
	public enum TypePortParam
	{
		rs232 = 0,
		Usb = 1,
		Lpt = 2,
		Printer = 3
	}
}
