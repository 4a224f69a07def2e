/*
 * Loads a size grid with its active sizes, sorted by ordre, and edits both through typed
 * accessors. LibTaille wraps one libtaille row and writes straight into it. CompleteGrille appends
 * the sizes not yet in the grid, numbering them after the highest ordre, then saves the grid and
 * its sizes together.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using logger;
using RepGestionBase;
using RepMetier;
using TemplateObjet.ParamsControl;

namespace ralrifen_GestionStock.Metier.BaseSetup
{
	/// <summary>
	/// Grille de tailles (grille_taille) et ses libellés de taille (libtaille) rangés par ordre.
	/// </summary>
	public partial class MetierGrilleTaille : CMetier
	{
		/// <summary>
		/// Libellé de taille de la grille.
		/// </summary>
		public class LibTaille
		{
			readonly TClassTable _T;
			internal LibTaille(TClassTable T) { _T = T; }
			public string Libelle
			{
				get { return (string)_T["libelle"] ?? ""; }
				set { _T["libelle"] = value ?? ""; }
			}
			public int Ordre
			{
				// A null ordre reads as 0.
				get { return Convert.ToInt32(_T["ordre"] ?? 0); }
				set { _T["ordre"] = value; }
			}
		}

		TClassTable _T { get { return ClassTables[0]; } }
		/// <summary>
		/// Child libtaille collection of the grid row, created in NewClass with it.
		/// </summary>
		TClassTables _Tailles;

		public MetierGrilleTaille(IParamsValues UserParams) { }

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			TClassTable t = new TClassTable(Parent, new TRefTable("grille_taille"), ContexteCMetier);
			_Tailles = new TClassTables(t, new TRefTable("libtaille"));
			return new[] { t };
		}

		public static MetierGrilleTaille LoadFromGrilleTaille(ContexteMetier ContexteMetier, long No_Grille_Taille)
		{
			MetierGrilleTaille m = new MetierGrilleTaille(ContexteMetier.UserParams);
			m.Load(ContexteMetier, new ChampWhere("grille_taille", string.Format("grille_taille.no_grille_taille = {0}", No_Grille_Taille)),
				new ChampWhere("libtaille", "libtaille.quarantaine = 0", "libtaille.ordre"));
			return m;
		}
		public static MetierGrilleTaille LoadFromGrilleTaille(ContexteMetier ContexteMetier, string No_Grille_Taille)
		{
			// Convert.ToInt64 throws on text that is not a number.
			return LoadFromGrilleTaille(ContexteMetier, Convert.ToInt64(No_Grille_Taille));
		}

		public long GetGrilleTailleNoGrilleTaille() { return Convert.ToInt64(_T["no_grille_taille"] ?? 0L); }
		public string GetGrilleTailleLibelle() { return (string)_T["libelle"] ?? ""; }
		public void SetGrilleTailleLibelle(string Libelle) { _T["libelle"] = Libelle ?? ""; }
		public void SetGrilleTailleGroupeClassification(string Groupe) { _T["groupeclassification"] = Groupe ?? ""; }

		public List<LibTaille> GetLibTailles()
		{
			return _Tailles.Where(t => !t.A_Supprimer).Select(t => new LibTaille(t)).ToList();
		}
		public void AddLibTaille(string Libelle, int Ordre)
		{
			TClassTable t = _Tailles.AddNewClassTable();
			t["libelle"] = Libelle ?? "";
			t["ordre"] = Ordre;
			// quarantaine 0 keeps the new size inside the filter LoadFromGrilleTaille reads with.
			t["quarantaine"] = 0;
		}
		/// <summary>
		/// Ajoute à la suite les tailles absentes de la grille, puis la sauvegarde.
		/// </summary>
		public void CompleteGrille(ContexteMetier ContexteMetier, List<string> Tailles, ULog Log)
		{
			List<LibTaille> existantes = GetLibTailles();
			// Existing ordres 0, 1 and 5 give 6 to the first new size; an empty grid starts at 0.
			int ordre = existantes.Count == 0 ? 0 : existantes.Max(l => l.Ordre) + 1;
			foreach (string taille in Tailles)
				if (!existantes.Any(l => l.Libelle == taille))
				{
					AddLibTaille(taille, ordre++);
					// The row just added is taken as the last one of _Tailles.
					existantes.Add(new LibTaille(_Tailles[_Tailles.Count - 1]));
					Log?.Info("Taille {0} ajoutée à la grille {1}", taille, GetGrilleTailleLibelle());
				}
			// The save runs even when no size was added.
			Sauvegarde(ContexteMetier, true);
		}
	}
}
