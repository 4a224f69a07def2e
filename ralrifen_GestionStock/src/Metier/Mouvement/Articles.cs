using System;
using System.Collections.Generic;
using System.Linq;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;

namespace ralrifen_GestionStock.Metier.Mouvement
{
	/// <summary>
	/// Articles d'un magasin (table article : un modèle, une taille, un magasin, son stock) cités
	/// par un bon : lus s'ils existent, sinon créés avec le bon (un par modèle, taille et magasin).
	/// </summary>
	public class Articles
	{
		class Ref_Article : TRefTable
		{
			public Ref_Article() : base("article")
			{
				TypeInsWrite = TypeInsWrite.GetOrCreate;
			}
		}

		public readonly TClassTables Table;
		readonly Dictionary<string, TClassTable> _Lignes = new Dictionary<string, TClassTable>();

		public Articles(CMetier.ContexteCMetier ContexteCMetier)
		{
			Table = new TClassTables(new Ref_Article(), ContexteCMetier);
		}

		/// <summary>
		/// Champ no_article de l'article : son numéro s'il existe, sinon le magique de sa création.
		/// </summary>
		public MagicField Get(ContexteMetier ContexteMetier, long No_CritMod, long No_LibTaille, long No_Magasin)
		{
			string cle = No_CritMod + "-" + No_LibTaille + "-" + No_Magasin;
			if (!_Lignes.TryGetValue(cle, out TClassTable ligne))
			{
				ligne = Table.AddNewClassTable();
				long? no = ContexteMetier.SqlQueryScalar<long?>("SELECT no_article FROM article WHERE no_critmod = {0} AND no_libtaille = {1} AND no_magasin = {2}", No_CritMod, No_LibTaille, No_Magasin);
				if (no != null)
				{
					ligne["no_article"] = no.Value;
					ligne.IsCreation = false;
				}
				else
				{
					ligne["no_critmod"] = No_CritMod;
					ligne["no_libtaille"] = No_LibTaille;
					ligne["no_magasin"] = No_Magasin;
				}
				_Lignes[cle] = ligne;
			}
			return ligne.GetMagicField("no_article");
		}

		/// <summary>
		/// Numéro de l'article désigné par le champ (après la sauvegarde pour un article créé).
		/// </summary>
		public long Numero(MagicField No_Article)
		{
			TClassTable ligne = _Lignes.Values.FirstOrDefault(l => l.MagicNumber.Magic == No_Article.MagicNumber?.Magic);
			return Convert.ToInt64(ligne != null ? ligne["no_article"] : No_Article.Value);
		}

		/// <summary>
		/// Modèle, taille et magasin d'un article existant.
		/// </summary>
		public static bool Lire(ContexteMetier ContexteMetier, long No_Article, out long No_CritMod, out long No_LibTaille, out long No_Magasin)
		{
			long c = 0, t = 0, m = 0;
			bool trouve = false;
			ContexteMetier.SqlForEach("SELECT no_critmod, no_libtaille, no_magasin FROM article WHERE no_article = {0}", d =>
			{
				c = Convert.ToInt64(d.GetValue(0));
				t = Convert.ToInt64(d.GetValue(1));
				m = Convert.ToInt64(d.GetValue(2));
				trouve = true;
			}, No_Article);
			No_CritMod = c; No_LibTaille = t; No_Magasin = m;
			return trouve;
		}

		/// <summary>
		/// Instruction qui ajoute Qte au stock de l'article (Qte négative pour une sortie).
		/// </summary>
		public static Instruction MajStock(long No_Article, decimal Qte)
		{
			return new InstructionUpdate("article", new Field[] { new UField("stock", Qte, "+") }, No_Article.ToString());
		}

		/// <summary>
		/// Prochain numéro de bon de la table : (compteur &lt;&lt; 14) | NUR.
		/// </summary>
		public static long NouveauCode(ContexteMetier ContexteMetier, string Table)
		{
			long max = ContexteMetier.SqlQueryScalar<long>("SELECT COALESCE(MAX(code_ent >> 14), 0) FROM " + Table);
			return ((max + 1) << 14) | (long)ContexteMetier.NUR;
		}
	}
}
