using System;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;

namespace ralrifen_GestionStock.Metier.Mouvement
{
	/// <summary>
	/// Codes-barres des tailles d'un modèle (code, lié au critère et à la taille par critcode),
	/// écrits avec le modèle.
	/// </summary>
	public class MetierGencod
	{
		/// <summary>
		/// Code-barres d'une taille ; No_Code est null pour un code nouveau, à écrire.
		/// </summary>
		public class Gencod
		{
			public long? No_Code;
		}

		readonly ContexteMetier _ContexteMetier;
		readonly TTypeDeCode _Type;

		internal MetierGencod(ContexteMetier ContexteMetier, TTypeDeCode Type)
		{
			_ContexteMetier = ContexteMetier;
			_Type = Type;
		}

		/// <summary>
		/// Code de la taille (Article : l'article de la taille) ; un code qui existe déjà est gardé tel quel.
		/// </summary>
		public Gencod AddGencod(MetierModele.CritMod CritMod, TClassTable Article, string Code)
		{
			long? no = _ContexteMetier.SqlQueryScalar<long?>("SELECT no_code FROM code WHERE code = {0} LIMIT 1", Code);
			if (no == null)
				_Ajouter(CritMod, Article, Code, _Type);
			return new Gencod { No_Code = no };
		}
		/// <summary>
		/// Code calculé à l'écriture d'après le masque (AutoCodeBarres).
		/// </summary>
		public void AddGencodAutoCalcul(MetierModele.CritMod CritMod, TClassTable Article, string Masque)
		{
			_Ajouter(CritMod, Article, null, TTypeDeCode.Automatique).AddAutoCalcul(new AutoCodeBarres(Masque, new[] { TTypeDeCode.Automatique }));
		}

		TClassTable _Ajouter(MetierModele.CritMod CritMod, TClassTable Article, string Code, TTypeDeCode Type)
		{
			TClassTable critmod = CritMod.ParentClassTable;
			TClassTables critcodes = critmod.GetTables("critcode") ?? new TClassTables(critmod, new TRefTable("critcode"));
			TClassTable critcode = critcodes.AddNewClassTable();
			critcode["no_libtaille"] = Article["no_libtaille"];
			TClassTable code = new TClassTable(critcode, new TRefTable("code"));
			code["code"] = Code;
			code["type"] = (int)Type;
			return code;
		}
	}
}
