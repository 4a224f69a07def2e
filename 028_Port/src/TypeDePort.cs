/*
 * Kinds of port; Inconnu and none are aliases of Non_défini, value 0.
 */
namespace Port
{
	public enum TypeDePort
	{
		Non_défini = 0,
		RS232,
		USB,
		LPT,
		Printer,
		Inconnu = Non_défini,
		none = Non_défini
	}
}
