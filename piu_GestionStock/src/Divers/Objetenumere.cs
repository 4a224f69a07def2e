using DalvaFen;

namespace Objetenumere
{
	/// <summary>
	/// Colonnes de la requête des ventes des exports EDI (sls report).
	/// </summary>
	public enum SelectValue
	{
		DateVte = 0,
		CodeProduit = 1,
		LigPVT = 2,
		LigTva = 3,
		LigRemise = 4,
		DetPV = 5,
		Quantite = 6,
		NoMagasin = 7,
		NoMarque = 8,
		DateMin = 9,
		DateMax = 10,
		ArticleSupp = 11,
		Transaction = 11,
		PAMP = 12
	}

	/// <summary>
	/// Types des codes barres des articles (code.type).
	/// </summary>
	public enum CodeType
	{
		COCODE = TTypeDeCode.Gencod,
		Taille = TTypeDeCode.Ean13,
		TYPE_CODE_ARTICLE = TTypeDeCode.Ean13
	}

	public static class CodeTypeExtension
	{
		public static int getInt(this CodeType CodeType)
		{
			return (int)CodeType;
		}
	}
}
