using System;
using System.Collections.Generic;

using logger;

namespace DalvaFen.SchemaHandler
{
	/// <summary>
	/// Ajout des contraintes dans les descriptions des schémas
	/// </summary>
	class AddContrainte
	{
		#region Variables

		/// <summary>
		/// Dictionnaire des descriptions
		/// </summary>
		Dictionary<string, DescriptionCle> _DicCles;

		#endregion

		/// <summary>
		/// Constructeur
		/// </summary>
		public AddContrainte(Dictionary<string, DescriptionCle> DicCles)
		{
			_DicCles = DicCles;

			// Each listed unique index must exist in the dictionary or the constructor throws on
			// the first missing one.
			_Add("k_magasin_lien", "RepGestionBase.ControlCle.K_Magasin_Lien, RepGestionBase");
			_Add("k_societe_lien", "RepGestionBase.ControlCle.K_Societe_Lien, RepGestionBase");
			_Add("k_magasin_lien_rfs", "RepGestionBase.ControlCle.K_Magasin_Lien_Rfs, RepGestionBase");
			_Add("k_societe_lien_rfs", "RepGestionBase.ControlCle.K_Societe_Lien_Rfs, RepGestionBase");
			_Add("k_ean_type", "RepGestionBase.ControlCle.K_Ean_Type, RepGestionBase");
		}

		/// <summary>
		/// Ajout d'une contrainte dans un index unique
		/// </summary>
		/// <param name="Cle">Nom de l'index, en minuscule</param>
		/// <param name="Contrainte">Contrainte</param>
		private void _Add(string Cle, string Contrainte)
		{
			// Index names are looked up in lower case; an unknown name throws, which stops any
			// later names from being applied.
			if (_DicCles.ContainsKey(Cle.ToLower()))
				_DicCles[Cle.ToLower()].Contrainte = Contrainte;
			else
				throw new FENBEZO_Exception(16777362, Cle);
		}
	}
}
