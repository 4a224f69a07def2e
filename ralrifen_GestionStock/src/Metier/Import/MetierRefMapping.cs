using System;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;

namespace ralrifen_GestionStock.Metier.Import
{
	/// <summary>
	/// Correspondance d'un code de fournisseur (ref_mapping) pour un paramétrage de référencier :
	/// la colonne no_&lt;type&gt; de la ligne tient le numéro de la fiche liée (NoLien).
	/// </summary>
	public class MetierRefMapping : CMetier
	{
		public enum TypeRefMapping
		{
			categorie1 = 1,
			categorie2,
			categorie3,
			categorie4,
			niveau1,
			niveau2,
			niveau3,
			niveau4,
			collection,
			marque,
			magasin,
			pays,
			Saison,
			RFS,
			Sous_Famille,
			GrilleTaille,
			LibellesNiveau1,
			LibellesNiveau2,
			LibellesNiveau3,
			LibellesNiveau4,
			LibellesTailles,
			Collection = collection,
			Marque = marque,
			Magasin = magasin,
			Pays = pays,
			Rfs = RFS,
		}

		readonly TypeRefMapping _Type;
		TClassTable _T { get { return ClassTables[0]; } }
		string _ChampLien { get { return "no_" + _Type.ToString().ToLowerInvariant(); } }

		public MetierRefMapping(TypeRefMapping TypeRefMapping)
		{
			_Type = TypeRefMapping;
			_T["typemapping"] = (int)TypeRefMapping;
		}

		protected override TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier)
		{
			return new[] { new TClassTable(Parent, new TRefTable("ref_mapping"), ContexteCMetier) };
		}

		public bool Importation { set { _T["importation"] = value; } }
		public string CodeMapping { set { _T["code_mapping"] = value ?? ""; } }
		public long? NoParamReferencier { set { _T["no_param_referencier"] = value; } }
		public long? NoLien
		{
			get { return _T[_ChampLien] == null ? (long?)null : Convert.ToInt64(_T[_ChampLien]); }
			set { _T[_ChampLien] = value; }
		}
		/// <summary>
		/// Le lien prendra le numéro de la fiche créée dans le même job.
		/// </summary>
		public void SetMagicNoLien(MagicField MagicField)
		{
			_T.SetMagicField(_ChampLien, MagicField);
		}

		static string _Where(TypeRefMapping Type, long? No_Param_Referencier, string Code)
		{
			return string.Format("ref_mapping.typemapping = {0} AND ref_mapping.no_param_referencier {1} AND ref_mapping.code_mapping = '{2}' AND ref_mapping.quarantaine = 0",
				(int)Type, No_Param_Referencier == null ? "IS NULL" : "= " + No_Param_Referencier.Value, (Code ?? "").Replace("'", "''"));
		}
		/// <summary>
		/// La correspondance du code, ou une nouvelle pour ce code.
		/// </summary>
		public static MetierRefMapping LoadMetier(ContexteMetier ContexteMetier, TypeRefMapping TypeRefMapping, long? No_Param_Referencier, string Code)
		{
			MetierRefMapping m = new MetierRefMapping(TypeRefMapping);
			m.Load(ContexteMetier, new ChampWhere("ref_mapping", _Where(TypeRefMapping, No_Param_Referencier, Code)));
			if (m.IsCreation())
			{
				m.NoParamReferencier = No_Param_Referencier;
				m.CodeMapping = Code;
			}
			return m;
		}
		/// <summary>
		/// Numéro de la fiche liée au code (null si le code n'est pas lié).
		/// </summary>
		public static long? LoadNoTable(ContexteMetier ContexteMetier, TypeRefMapping TypeRefMapping, long? No_Param_Referencier, string Code)
		{
			return LoadMetier(ContexteMetier, TypeRefMapping, No_Param_Referencier, Code).NoLien;
		}
	}
}
