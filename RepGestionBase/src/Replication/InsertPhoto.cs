using System;
using RepGestionBase.Replication;

namespace RepClient.Metier
{
	/// <summary>
	/// Ajout d'une photo (table photo) : ses données, leur empreinte et leur taille.
	/// </summary>
	[Serializable]
	public class InsertPhoto : InsInsertMagic
	{
		public InsertPhoto() { }
		public InsertPhoto(Fields Fields) : base("photo", Fields) { }
	}
}
