namespace VReport.Renderer
{
	/// <summary>
	/// Un moteur de sortie d'un formateur imprimable (PDF, document d'impression).
	/// </summary>
	public interface IRenderer
	{
	}
}
