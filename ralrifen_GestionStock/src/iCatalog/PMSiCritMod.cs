/*
 * Keeps, for each criterion row of the model, its si_critmod rows (one per site no_si_site) and
 * edits them. Brancher must run first to supply the context and model. SetData then picks the
 * current criterion's set, and AddSiCritMod finds or adds a site row in that set. The setters
 * reach a row by its magic number in any set loaded so far.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ralrifen_GestionStock.Metier.Mouvement;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;

namespace ralrifen_iCatalog
{
	/// <summary>
	/// Textes d'un critère par site internet (si_critmod : libellé et description), pour le critère
	/// choisi par SetData, écrits avec le modèle.
	/// </summary>
	public class PMSiCritMod : PluginMetier, MetierModele.IModule
	{
		ContexteMetier _ContexteMetier;
		MetierModele _Modele;
		readonly Dictionary<TClassTable, TClassTables> _Sites = new Dictionary<TClassTable, TClassTables>();
		TClassTables _Courant;

		void MetierModele.IModule.Brancher(ContexteMetier ContexteMetier, MetierModele Modele)
		{
			_ContexteMetier = ContexteMetier;
			_Modele = Modele;
		}

		/// <summary>
		/// Critère auquel vont les lignes suivantes.
		/// </summary>
		public void SetData(MetierModele.CritMod.Magique Magique)
		{
			TClassTable critmod = _Modele.GetCritMods().First(c => c.MagicCritMod.Magic == Magique.Magic).ParentClassTable;
			// Each criterion's set is built once and cached. Rows are read from the database only
			// for a criterion that already exists, since a new one has none.
			if (!_Sites.TryGetValue(critmod, out _Courant))
			{
				_Sites[critmod] = _Courant = new TClassTables(critmod, new TRefTable("si_critmod"));
				if (!critmod.IsCreation)
					_Courant.Read(_ContexteMetier);
			}
		}
		public MagicNumber AddSiCritMod(long No_Site)
		{
			// Rows marked for deletion are skipped, so a site whose row is marked gets a fresh row
			// rather than the marked one.
			TClassTable t = _Courant.FirstOrDefault(s => !s.A_Supprimer && Convert.ToInt64(s["no_si_site"]) == No_Site);
			if (t == null)
				(t = _Courant.AddNewClassTable())["no_si_site"] = No_Site;
			return t.MagicNumber;
		}
		TClassTable _Ligne(MagicNumber MagicNumber)
		{
			// Looks in every loaded set, whichever criterion it belongs to; First throws when no
			// set holds the number.
			return _Sites.Values.Select(s => s[MagicNumber]).First(l => l != null);
		}
		public void SetSiCritModLibelle(MagicNumber MagicNumber, string Libelle) { _Ligne(MagicNumber)["libelle"] = Libelle ?? ""; }
		public void SetSiCritModDescription(MagicNumber MagicNumber, string Description) { _Ligne(MagicNumber)["description"] = Description ?? ""; }
	}
}
