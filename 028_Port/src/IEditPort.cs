using RepGestionBase;

namespace Port
{
	/// <summary>
	/// A print driver created by type name from ParamPort; it prints on the port it is given.
	/// </summary>
	public interface IEditPort
	{
		IPort Port { get; set; }

		void Print(ContexteMetier ContexteMetier, params object[] donnees);
	}
}
