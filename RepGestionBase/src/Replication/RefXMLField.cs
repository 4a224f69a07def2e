using System;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Champ dont la valeur est le texte XML d'un objet (arguments d'une tâche...).
	/// </summary>
	[Serializable]
	public class RefXMLField : Field
	{
		public RefXMLField() { }
		public RefXMLField(string Name, string Xml) : base(Name, Xml) { }
	}
}
