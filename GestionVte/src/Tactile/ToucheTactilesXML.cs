using System.Collections.Generic;

namespace GestionVte.Tactile
{
	/// <summary>
	/// A touch keypad as stored in clavierstactile.donnees: the key size (pixels) and the keys.
	/// </summary>
	public class ToucheTactilesXML : TemplateObjet.SerializableXml<ToucheTactilesXML>
	{
		public int Taille = 60;
		public List<ToucheTactile> Touches = new List<ToucheTactile>();

		public ToucheTactiles GetToucheTactiles()
		{
			ToucheTactiles t = new ToucheTactiles();
			t.AddRange(Touches);
			return t;
		}
	}
}
