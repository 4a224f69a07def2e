using DalvaFen;

namespace Systeme
{
	/// <summary>
	/// Types des codes des articles échangés avec les partenaires (code.type).
	/// </summary>
	public static class CodeFrontiere
	{
		public enum TypeFrontiere
		{
			EAN = TTypeDeCode.Ean13,
		}
	}
}
