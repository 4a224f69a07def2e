/*
 * Imports web titles and descriptions for models and their variants, per web site. Each line is
 * resolved to variant and size rows in one of two ways: a model search through RModele's WHERE
 * clause, or an exact code lookup. The line's texts and site list are then grouped under the
 * variant number. Init must run before Import. Enregistrement loads each variant's model together
 * with the site-model and site-variant plugins, writes the mapped texts for every collected site,
 * and saves the model. After all variants it sends a control file to replication.
 */
using logger;
using fenroLix.Common;
using ralrifen_GestionStock.Metier.Mouvement;
using ralrifen_iCatalog;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepMetier;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using TemplateObjet.ParamsControl;
using static RepMetier.PluginMetier;

namespace fenroLix.Importateur
{
	public class IDescription : fenroLix.Utilitaire.Extracteur
	{
		/// <summary>
		/// One variant to update, keyed by its number. Its texts and sites come from the first line
		/// that reached it; later lines for the same variant only add sizes.
		/// </summary>
		private class LignDescrip
		{
			public long? No_CritMod;

			public string InternetTitreModele = "";

			public string InternetTitreCritere = "";

			public string InternetDescriptionCritere = "";

			public string InternetDescriptionModele = "";

			/// <summary>
			/// Sites that receive the texts. The constructor's site comes first, followed by the
			/// site named in the line's site column when that name is found.
			/// </summary>
			public List<long> no_Site = new List<long>();

			/// <summary>
			/// Sizes seen for this variant, keyed by size number. They serve only for duplicate
			/// detection and for the non-empty check at save time.
			/// </summary>
			public Dictionary<long, structureTaille> Tailles = new Dictionary<long, structureTaille>();
		}

		private class structureTaille
		{
			public string Gencod = "";

			public long? No_LibTaille;
		}

		public override TImp TypeImport => TImp.DescriptionInternet;

		private Dictionary<string, LignDescrip> _DicLignes;

		private fenroLix.Utilitaire.RModele _RModele;

		/// <summary>
		/// Set by the constructor; Import adds it to each line's site list.
		/// </summary>
		private long? _No_Site = null;

		public IDescription(fenroLix.Utilitaire.IExtracteur IExtracteur, IParamsValues UserParams, fenroLix.Common.OptionImp OptionImp, long No_Param_Referencier, long No_Marque, long No_Site)
			: base(IExtracteur, UserParams, OptionImp, No_Param_Referencier)
		{
			_No_Marque = No_Marque;
			_RModele = new fenroLix.Utilitaire.RModele(this, No_Marque);
			_No_Site = No_Site;
			TitreTraitement = LoadResources.LoadPack.Translate("Importation des descriptions internet");
		}

		protected override void Import(ContexteMetier ContexteMetier, int Cpt, string Ligne)
		{
			string Cle = "";
			// In model search mode, text is passed by ref to RetourWhere, so the value shown in
			// later error messages is whatever that call leaves in it.
			string text = Gencod(Ligne, true);
			LignDescrip ligne = new LignDescrip();
			string sQue = "";
			// Model search mode matches through the model and level tables. Otherwise the code
			// must match exactly, with quotes doubled, together with the article condition from
			// ConditionCode.
			if (_InfoImportation[fenroLix.Common.OptionImportion.RechercheModele].TBool == fenroLix.Common.TBool.True)
			{
				sQue = $"SELECT distinct a.no_critmod, a.no_libtaille FROM article AS a LEFT JOIN critmod AS cm ON(cm.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) LEFT JOIN niveau1 AS n1 ON(cm.no_niveau1 = n1.no_niveau1) LEFT JOIN niveau2 AS n2 ON(cm.no_niveau2 = n2.no_niveau2) LEFT JOIN niveau3 AS n3 ON(cm.no_niveau3 = n3.no_niveau3) LEFT JOIN niveau4 AS n4 ON(cm.no_niveau4 = n4.no_niveau4) WHERE {_RModele.RetourWhere(ContexteMetier, ref text)}";
			}
			else
			{
				sQue = $"SELECT cc.no_critmod, cc.no_libtaille FROM code AS c LEFT JOIN critcode AS cc ON(cc.no_code = c.no_code) LEFT JOIN critmod AS cm ON(cm.no_critmod = cc.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = cm.no_modele) WHERE c.code = '{text.Replace("'", "''")}' AND {ConditionCode.RetourWhereArticle("c")}";
			}
			fenroLix.Common.InfoChamp item = _InfoImportation[fenroLix.Common.ChampDImportation.InternetTitreModele];
			if (item.Actif)
			{
				// Each text is passed with the table and column it will be stored in: titles go to
				// libelle and descriptions to description, in si_modele or si_critmod.
				ligne.InternetTitreModele = ContexteMetier.ALaBonneTaille(item.Champ, "si_modele", "libelle");
			}
			fenroLix.Common.InfoChamp item2 = _InfoImportation[fenroLix.Common.ChampDImportation.InternetTitreCritere];
			if (item2.Actif)
			{
				ligne.InternetTitreCritere = ContexteMetier.ALaBonneTaille(item2.Champ, "si_critmod", "libelle");
			}
			fenroLix.Common.InfoChamp item3 = _InfoImportation[fenroLix.Common.ChampDImportation.InternetDescriptionCritere];
			if (item3.Actif)
			{
				ligne.InternetDescriptionCritere = ContexteMetier.ALaBonneTaille(item3.Champ, "si_critmod", "description");
			}
			fenroLix.Common.InfoChamp item4 = _InfoImportation[fenroLix.Common.ChampDImportation.InternetDescriptionModele];
			if (item4.Actif)
			{
				ligne.InternetDescriptionModele = ContexteMetier.ALaBonneTaille(item4.Champ, "si_modele", "description");
			}
			if(_No_Site.HasValue)
				ligne.no_Site.Add(_No_Site.Value);
			fenroLix.Common.InfoChamp item5 = _InfoImportation[fenroLix.Common.ChampDImportation.SiteInternet];
			if (item5.Actif)
			{
				// The site label is lower-cased and trimmed before lookup. An unknown site name
				// adds no site and raises no error.
				long? num = (long?)ContexteMetier.SQLReader($"SELECT no_si_site FROM si_site WHERE libelle = '{item5.Champ.ToLower().Trim().Replace("'", "''")}' ");
				if (num.HasValue)
					ligne.no_Site.Add(num.Value);
			}
			bool testlecture = false;
			// Rows of one variant share its grouping entry, so all sizes of a variant gather under
			// one entry.
			ContexteMetier.SQLReader(sQue, delegate (SQLReaderResult data)
			{
				testlecture = true;
				long No_CritMod = data.DataReader.GetInt64(0);
				long No_LibTaille = data.DataReader.GetInt64(1);
				Cle = $"{No_CritMod}";
				// The key is only known after the lookup, so grouping happens inside the reader
				// callback; a line with no match adds nothing. Each new variant gets its own copy
				// of this line's texts.
				LignDescrip lignecrit;
				if (!_DicLignes.ContainsKey(Cle))
				{
					lignecrit = new LignDescrip { No_CritMod = No_CritMod, InternetTitreModele = ligne.InternetTitreModele, InternetTitreCritere = ligne.InternetTitreCritere, InternetDescriptionCritere = ligne.InternetDescriptionCritere, InternetDescriptionModele = ligne.InternetDescriptionModele };
					lignecrit.no_Site.AddRange(ligne.no_Site);
					_DicLignes.Add(Cle, lignecrit);
				}
				else
				{
					lignecrit = _DicLignes[Cle];
				}
				AddTaille(ContexteMetier, lignecrit, text, No_LibTaille);
			});
			if (!testlecture)
			{
				// When the lookup returned no row, the message shows the code only up to its first
				// dash, and the line contributes nothing.
				MessageErr(LoadResources.LoadPack.StringFormat("Le code ou le modèle ({0}) n'existe pas dans la base", text.Split('-')[0]));
			}
		}

		/// <summary>
		/// Records a size once per variant. For example, two lines resolving to variant 120, size 7
		/// keep one entry; the second line is reported only when the size control option is on.
		/// </summary>
		private void AddTaille(ContexteMetier ContexteMetier, LignDescrip lignedispo, string gencod, long No_LibTaille)
		{
			if (!lignedispo.Tailles.ContainsKey(No_LibTaille))
			{
				structureTaille structureTaille = new structureTaille();
				structureTaille.No_LibTaille = No_LibTaille;
				lignedispo.Tailles.Add(No_LibTaille, structureTaille);
			}
			else if (_InfoImportation[fenroLix.Common.OptionImportion.CrontroleTaille].TBool == fenroLix.Common.TBool.True)
			{
				MessageErr(LoadResources.LoadPack.StringFormat("Seconde entrée pour le gencod ({0})", gencod));
			}
		}

		protected override void Init(ContexteMetier ContexteMetier)
		{
			base.Init(ContexteMetier);
			_DicLignes = new Dictionary<string, LignDescrip>();
		}

		protected override void Enregistrement(ContexteMetier ContexteMetier)
		{
			// Progress counts variants, not input lines.
			ProgressInit(ContexteMetier, _DicLignes.Count, isRecord: true);
			MetierModele metierModele = null;
			foreach (LignDescrip value in _DicLignes.Values)
			{
				ContexteMetier.IncProgress();
				// Variants that collected no size are skipped and not loaded.
				if (value.Tailles.Count <= 0)
				{
					continue;
				}
				// These same plugin instances are given to LoadFromCritMod and then filled below,
				// before the model is saved.
				List<PluginMetier> list = new List<PluginMetier>();
				PMSiModele pMSiModele = new PMSiModele();
				PMSiCritMod pMSiCritMod = new PMSiCritMod();
				list.Add(pMSiModele);
				list.Add(pMSiCritMod);
				metierModele = MetierModele.LoadFromCritMod(ContexteMetier, value.No_CritMod.Value, list);
				fenroLix.Common.InfoChamp item = _InfoImportation[fenroLix.Common.ChampDImportation.InternetTitreModele];
				fenroLix.Common.InfoChamp item2 = _InfoImportation[fenroLix.Common.ChampDImportation.InternetTitreCritere];
				fenroLix.Common.InfoChamp item3 = _InfoImportation[fenroLix.Common.ChampDImportation.InternetDescriptionCritere];
				fenroLix.Common.InfoChamp item4 = _InfoImportation[fenroLix.Common.ChampDImportation.InternetDescriptionModele];
				// The variant record is fetched once; its MagicCritMod points the site-variant
				// plugin at this variant for every site.
				MetierModele.CritMod critMod = metierModele.GetCritMod(Convert.ToInt64(value.No_CritMod));
				//SITE internet
				foreach (long item5 in value.no_Site)
				{
					// A site-model entry is added only when a model text column is mapped, and
					// only the mapped texts are set. For example, with only the title mapped and
					// two sites, two entries receive a label and no description.
					if (item.Actif || item4.Actif)
					{
						MagicNumber magicNumber = pMSiModele.AddSiModele(Convert.ToInt64(item5));
						if (item.Actif)
						{
							pMSiModele.SetSiModeleLibelle(magicNumber, value.InternetTitreModele);
						}
						if (item4.Actif)
						{
							pMSiModele.SetSiModeleDescription(magicNumber, value.InternetDescriptionModele);
						}
					}
					// The same pattern applies to the variant: one site-variant entry per site,
					// created only when a variant title or description column is mapped.
					if (item2.Actif || item3.Actif)
					{
						pMSiCritMod.SetData(critMod.MagicCritMod);
						MagicNumber magicNumber2 = pMSiCritMod.AddSiCritMod(Convert.ToInt64(item5));
						if (item2.Actif)
						{
							pMSiCritMod.SetSiCritModLibelle(magicNumber2, value.InternetTitreCritere);
						}
						if (item3.Actif)
						{
							pMSiCritMod.SetSiCritModDescription(magicNumber2, value.InternetDescriptionCritere);
						}
					}
				}

				metierModele.Sauvegarde(ContexteMetier, isAutoIncrement: true);
			}
			// Sent once, after every variant has been saved.
			ContexteMetier.SendToReplicateur(AddControlFile());
		}
	}
}
