using System;
using System.Linq;
using ralrifen_GestionStock.Metier.Mouvement;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;

namespace ralrifen_iCatalog
{
	/// <summary>
	/// Textes d'un modèle par site internet (si_modele : libellé et description), lus et écrits avec
	/// le modèle (MetierModele.LoadFromCritMod, Options).
	/// </summary>
	public class PMSiModele : PluginMetier, MetierModele.IModule
	{
		TClassTables _Sites;

		void MetierModele.IModule.Brancher(ContexteMetier ContexteMetier, MetierModele Modele)
		{
			_Sites = new TClassTables(Modele.TableModele, new TRefTable("si_modele"));
			if (!Modele.IsCreation())
				_Sites.Read(ContexteMetier);
		}

		/// <summary>
		/// Ligne du site (reprise si le modèle l'a déjà) ; rend son numéro magique.
		/// </summary>
		public MagicNumber AddSiModele(long No_Site)
		{
			TClassTable t = _Sites.FirstOrDefault(s => !s.A_Supprimer && Convert.ToInt64(s["no_si_site"]) == No_Site);
			if (t == null)
				(t = _Sites.AddNewClassTable())["no_si_site"] = No_Site;
			return t.MagicNumber;
		}
		public void SetSiModeleLibelle(MagicNumber MagicNumber, string Libelle) { _Sites[MagicNumber]["libelle"] = Libelle ?? ""; }
		public void SetSiModeleDescription(MagicNumber MagicNumber, string Description) { _Sites[MagicNumber]["description"] = Description ?? ""; }
	}
}
