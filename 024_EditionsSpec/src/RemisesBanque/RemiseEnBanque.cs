/*
 * Builds a grouped report of remises en banque on the VReport framework. OnBuild sets display
 * options, then ConstructReport defines four grouping levels (remise, currency, payment type,
 * remise detail) and eight columns. GetRemiseDetails runs one SQL query whose rows fill a DataSet
 * created against those definitions. The top-level keys of that result then decide which
 * InfosRemiseEnBanque records are loaded and cached in _Infos. Rows are selected by combining the
 * user's filter, the XML filter passed to the constructor and an optional list of remise header
 * numbers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

using VReport.Configuration;
using VReport.Constantes;
using VReport.ReportDatas;
using RepGestionSQL;
using TemplateObjet;
using RepGestionBase;
using DalvaFen;
using LoadResources;
using Filters;
using InfosReaders;

namespace EditionsSpec.RemisesBanque
{
	/// <summary>
	/// Etat des remises en banque :
	/// elements de l'etat :
	/// - notes
	/// - references entrecaisse
	/// - par reglement
	/// </summary>
	public class RemiseEnBanque : VReport.VReport
	{
		private string[] _NoRemises;
		/// <summary>
		/// noRemises is optional: when it is null or empty, GetRemiseDetails adds no restriction on
		/// remise header numbers.
		/// </summary>
		public RemiseEnBanque(RepGestionBase.ContexteMetier ctx, string FilterXML, params string[] noRemises)
			: base(ctx)
		{
			_FilterXML = FilterXML;
			_NoRemises = noRemises;
		}
		private string _FilterXML = "";

		/// <summary>
		/// Construction du rapport
		/// </summary>
		private void ConstructReport(ProgressTraitment LoadTraitment, CultureInfo Culture)
		{
            // order numbers the levels and columnOrder numbers the columns, each counting from 0
            // in declaration order. The three descriptor lists are cleared first so that a
            // repeated build does not add a second set of entries.
            int order = 0;
            int columnOrder = 0;
			ColumnParameter cp;
			LevelParameter level;
			List<DataSetSorter.Descriptor> listDescriptor;

			ColumnsDesc.Clear();
			LevelsDesc.Clear();
			DetailsDesc.Clear();

			//Titre du VReport :
			SetName(Culture, ToString(Culture));// Nom du VReport
			this.Description[Culture] = this.ToString(Culture); ;// Description en liste

			level = new LevelParameter();
			level.Order = order++;
			level.Type = ElementFieldType.Integer;
			level.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Remise");
			level.Name[Culture] = LoadResources.LoadPack.Translate(Culture, "Remise en banque");
			level.LibRequest = "";
			level.ProvideTotal = false;
			level.Visible = true;

			LevelsDesc.Add(level);

			level = new LevelParameter();
			level.Order = order++;
			level.Type = ElementFieldType.Integer;
			level.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Monnaie");
			// Each LibRequest row gives three fields: the key, an empty string and the label, here
			// the currency name.
			level.LibRequest = "SELECT no_monnaies, '', nom FROM monnaies";
			level.ProvideTotal = true;
			level.Visible = true;
			level.TextTransformation = TextTransformations.Capitaliser;
			LevelsDesc.Add(level);

			level = new LevelParameter();
			level.Order = order++;
			level.Type = ElementFieldType.Integer;
			level.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Type");
			level.LibRequest = "SELECT no_reglement, '', libellecourt FROM reglement";
			level.ProvideTotal = true;
			level.Visible = true;
			level.TextTransformation = TextTransformations.MinPremLettre;
			LevelsDesc.Add(level);

			level = new LevelParameter();
			level.Order = order++;
			level.Type = ElementFieldType.Integer;
			level.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Détail remise");
			level.LibRequest = "";
			level.ProvideTotal = true;
			level.Visible = true;
			// This level has no LibRequest, so its label comes from new_level_GetLibelle instead.
			level.GetLibelle += new VReport.Configuration.ElementParameter.GetLibelleHandler(new_level_GetLibelle);
			LevelsDesc.Add(level);

			//Parametre d'accumulation pour le faire en ligne
			listDescriptor = new List<DataSetSorter.Descriptor>();

			//Nos colonnes :
			cp = new ColumnParameter();
			// Hidden column whose only role is the descending sort attached below. By position in
			// the query it receives the sale line number.
			cp.CreateNoFormulaColumns(ElementFieldType.Currency, VReportAgregatMode.None);
			cp.Order = columnOrder++;
			cp.Type = ElementFieldType.Currency;
			cp.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Débit");
			cp.Name[Culture] = LoadResources.LoadPack.Translate(Culture, "Débit");
			cp.Legend[Culture] = "";
			cp.Visible = false; // cachee il sert uniquement a faire le tri
			cp.ClearZeros = true;
			cp.TextTransformation = TextTransformations.MonnaieSymbole;

			ColumnsDesc.Add(cp);
			listDescriptor.Add(new DataSetSorter.Descriptor(cp.UID, ReportSortOrder.Descendant));

			//Nos colonnes :
			cp = new ColumnParameter();
			// Summing the constant 1 selected for each row makes this column's total the row count
			// of its group.
			cp.CreateNoFormulaColumns(ElementFieldType.Numeric, VReportAgregatMode.Sum);
			cp.Order = columnOrder++;
			cp.Type = ElementFieldType.Numeric;
			cp.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Qté.");
			cp.Name[Culture] = LoadResources.LoadPack.Translate(Culture, "Quantité");
			cp.Legend[Culture] = "";
			cp.Visible = true;
			cp.ClearZeros = true;
			cp.TextTransformation = TextTransformations.MonnaieSymbole;

			ColumnsDesc.Add(cp);

			//Set the sort description
			level.SortDescription = new DataSetSorter(listDescriptor.ToArray());

			//Nos colonnes :
			cp = new ColumnParameter();
			cp.CreateNoFormulaColumns(ElementFieldType.String, VReportAgregatMode.None);
			cp.Order = columnOrder++;
			cp.Type = ElementFieldType.String;
			cp.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Banque");
			cp.Name[Culture] = LoadResources.LoadPack.Translate(Culture, "Banque");
			cp.Legend[Culture] = "";
			cp.Visible = true;
			cp.ClearZeros = true;
			cp.TextTransformation = TextTransformations.MonnaieSymbole;

			ColumnsDesc.Add(cp);

			//Nos colonnes nom, prenom, notes
			cp = new ColumnParameter();
			cp.CreateNoFormulaColumns(ElementFieldType.String, VReportAgregatMode.None);
			cp.Order = columnOrder++;
			cp.Type = ElementFieldType.String;
			cp.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Nom");
			cp.Name[Culture] = LoadResources.LoadPack.Translate(Culture, "Nom du client");
			cp.Visible = true;
			cp.TextTransformation = TextTransformations.MonnaieSymbole;

			ColumnsDesc.Add(cp);

			cp = new ColumnParameter();
			cp.CreateNoFormulaColumns(ElementFieldType.String, VReportAgregatMode.None);
			cp.Order = columnOrder++;
			cp.Type = ElementFieldType.String;
			cp.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Prénom");
			cp.Name[Culture] = LoadResources.LoadPack.Translate(Culture, "Prénom du client");
			cp.Visible = true;
			cp.TextTransformation = TextTransformations.MinPremLettre;

			ColumnsDesc.Add(cp);

			cp = new ColumnParameter();
			cp.UID = "{NOTES}";
			cp.CreateNoFormulaColumns(ElementFieldType.String, VReportAgregatMode.None);
			cp.Order = columnOrder++;
			cp.Type = ElementFieldType.String;
			cp.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Notes");
			cp.Name[Culture] = LoadResources.LoadPack.Translate(Culture, "Notes sur la remise en banque");
			cp.Visible = true;

			ColumnsDesc.Add(cp);

			//Nos colonnes DATEVTE :
			cp = new ColumnParameter();
			cp.CreateNoFormulaColumns(ElementFieldType.Date, VReportAgregatMode.None);
			cp.Order = columnOrder++;
			cp.Type = ElementFieldType.Date;
			cp.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Date");
			cp.Name[Culture] = LoadResources.LoadPack.Translate(Culture, "Date de la vente");
			cp.Visible = true;

			ColumnsDesc.Add(cp);

			//Nos colonnes MONTANT :
			cp = new ColumnParameter();
			cp.CreateNoFormulaColumns(ElementFieldType.Monetary, VReportAgregatMode.Sum);
			cp.Order = columnOrder++;
			cp.Type = ElementFieldType.Monetary;
			cp.Title[Culture] = LoadResources.LoadPack.Translate(Culture, "Montant");
			cp.Name[Culture] = LoadResources.LoadPack.Translate(Culture, "Montant");
			cp.Visible = true;
			cp.ClearZeros = false;

			ColumnsDesc.Add(cp);

			// 3 equals the Order given to the Nom column (Débit 0, Qté 1, Banque 2, Nom 3).
			AutoSizeableColumn = 3;

		}

		/// <summary>
		/// Labels a Détail remise group with its key converted to Int64 and the text "-".
		/// Convert.ToInt64 gives 0 for a null key and throws for a non-numeric one.
		/// </summary>
		void new_level_GetLibelle(VReport.Configuration.ElementParameter Source, object Data, ref VReport.Configuration.ElementParameter.ElementLib Libelle)
		{
			Libelle = new ElementParameter.ElementLib(Convert.ToInt64(Data), "-");
		}

		/// <summary>
		/// Dictionnaire des informations recueillies :
		/// Les informations sont groupees par encaissements
		/// </summary>
		internal readonly Dictionary<string, InfosRemiseEnBanque> _Infos = new Dictionary<string, InfosRemiseEnBanque>();

		/// <summary>
		/// Builds the SELECT, runs it once through SQLDirectReader and copies every row into
		/// dataSet. It then loads InfosRemiseEnBanque for each first-level group key into _Infos.
		/// </summary>
		private void GetRemiseDetails(TemplateObjet.ProgressTraitment LoadTraitment, ISqlConnectionsPool SqlPool, VReport.ReportDatas.DataSet dataSet)
		{
			//Recherche des remises en banque correspondant aux filtres de l'utilisateur :
			StringBuilder b = new StringBuilder();

			//No Remise en banque
			//No MonnaieGroupe pour le niveau 1
			//Num de reglement
			//No Encaissement pour le niveau 2
			//No Entete de vente
			//nombre
			//Emetteur
			//Nom, Prenom
			//Notes
			//Date de la vente
			//Montant

			//Ebauche de la commande pour recuperer les infos :
			b.Append(@"SELECT rb.no_entremisebanque, COALESCE(r.no_monnaies, m.no_monnaies), mr.no_reglement, rb.no_remisebanque, l.no_ligvte, 1, rb.banque, rb.nom, rb.prenom, rb.note, rb.date_vte, rb.montant ");
			// The twelve selected values match, in count and order, the four levels and eight
			// columns from ConstructReport: header number, currency, payment type and remise line,
			// then sale line, constant 1, bank, last name, first name, note, sale date and amount.
			// The currency comes from the payment type and falls back, through the sale, to its
			// store's currency when that is null. With LEFT JOINs, rows with missing links still
			// appear, with nulls.
			b.Append(@"FROM remisebanque AS rb LEFT JOIN entremisebanque AS erb ON (erb.no_entremisebanque = rb.no_entremisebanque) ");
			b.Append(@"LEFT JOIN modreg AS mr ON (mr.no_modreg = rb.no_modreg) ");
			b.Append(@"LEFT JOIN reglement AS r ON (mr.no_reglement = r.no_reglement) ");
			b.Append(@"LEFT JOIN ligvte AS l ON (l.no_ligvte = mr.no_ligvte) ");
			b.Append(@"LEFT JOIN entvte AS e ON (l.no_entvte = e.no_entvte) ");
			b.Append(@"LEFT JOIN magasin AS m ON (m.no_magasin = e.no_magasin) ");
			// Every later condition is appended after this WHERE clause with AND.
			b.Append(@"WHERE notedit = false ");

			//Le contexte de l'utilisateur :
			UserFilterComponent filterComponent = new UserFilterComponent(SqlPool, UserParams, UserParams.XmlFilter);

			filterComponent.FilterQuery(b.ToString());
			filterComponent.XMLFilter = _FilterXML;

			// The user filter's SQL is appended only when it is non-empty.
			if (filterComponent.SQLFilter != "")
			{
				b.Append(" AND ");
				b.Append(filterComponent.SQLFilter);
			}

			// Header numbers from the constructor become an IN list built by
			// StringSQL.GenerationIN.
			if (_NoRemises != null && _NoRemises.Length > 0)
			{
				b.Append(" AND ");
				b.Append("rb.no_entremisebanque IN (");
				b.Append(StringSQL.GenerationIN(_NoRemises));
				b.Append(")");
			}

			SQLDirectReader reader = new SQLDirectReader(SqlPool, b.ToString());

			reader.DatasTraitment
				+= delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
				{
					// Each row is read into a fresh array of 12 values, the exact width of the
					// SELECT, before it is added to the data set.
					while (SqlDataResult.DataReader.Read())
					{
						object[] objs = new object[12];
						SqlDataResult.DataReader.GetValues(objs);

						dataSet.AddData(objs);
					}
				};

			reader.Execute(LoadTraitment);

			//Remplissage de la liste des remises en banque:
			_Infos.Clear();

			// The first-level group keys are collected as strings and used for the info lookup.
			List<string> list = new List<string>();//To get infos

			// A null total line or child list leaves the list empty, and the lookup is skipped.
			if (dataSet.MainTotalLevelLine != null && dataSet.MainTotalLevelLine.Childs != null)
			{
				foreach (DataSetLine line in dataSet.MainTotalLevelLine.Childs)
				{
					list.Add(Convert.ToString(line.Key));
				}
			}

			if (list.Count > 0)
			{
				//Get the infos:
				foreach (InfosRemiseEnBanque infos in InfosReaders.InfosRemiseEnBanque.CreateFromNos(LoadTraitment, SqlPool, list.ToArray()))
				{
					// _Infos was cleared above, so a rebuild replaces earlier entries.
					// Dictionary.Add throws if two returned infos share a NoEntRemiseBanque.
					_Infos.Add(infos.NoEntRemiseBanque, infos);
				}
			}
		}

		/// <summary>
		/// Declares the two progress steps that OnBuild later selects by index 0 and 1.
		/// </summary>
		public override void OnCreateTraitment(ProgressTraitment TraitmentToUpdate)
		{
			TraitmentToUpdate.Title = this.ToString();
			TraitmentToUpdate.Stats.AddStep(new ProgressStep(
				LoadPack.Translate("Chargement des données"),
				LoadPack.Translate("Téléchargement des informations et construction des remises en banque..."),
				false));
			TraitmentToUpdate.Stats.AddStep(new ProgressStep(
				LoadPack.Translate("Mise en forme des données"),
				LoadPack.Translate("Les données collectées sont triées et mises en forme pour vous être présentées"),
				false));
		}

		protected override VReport.ReportDatas.DataSet OnBuild(ContexteMetier ctx,
			CultureInfo RenderCulture)
		{
			// Step 0 is opened with a count of 3 and advanced twice below. Step 1 is opened with a
			// count of 2 and advanced once before returning.
			ctx.ProgressTraitment.Stats.ChangeToStep(0, 3);

			//Les reglages de base, les options fixees par defaut pour un affichage lisible
			Options &= ~(ReportOptions.ExpandCompress);
			Options |= (ReportOptions.UseValueFormatting);

			Options &= ~(ReportOptions.UseLongFormat); // Pas de description longue
			Options &= ~ReportOptions.BreakOnLevel;	// Les trous dans l'affichage du VReport sont mis en evidence

			Options |= ReportOptions.AutoSetWidth;
			Options |= ReportOptions.KeepEmptyLines;

			//ne pas montrer les sous totaux, pour l'affichage
			Options &= ~ReportOptions.TotalUnderLevels;

			//Chargement de la base de donnees
			ctx.ProgressTraitment.Stats.CurrentNbMade++;
			// ConstructReport fills the level and column lists before the DataSet is created from
			// this report. GetRemiseDetails then fills that DataSet.
			ConstructReport(ctx.ProgressTraitment, RenderCulture); // Construction du VReport
			DataSet dataSet = new VReport.ReportDatas.DataSet(ctx, this, RenderCulture);
			ctx.ProgressTraitment.Stats.CurrentNbMade++;
			GetRemiseDetails(ctx.ProgressTraitment, ctx.Pool, dataSet);// Recuperation des informations en base de donnees :

			ctx.ProgressTraitment.Stats.ChangeToStep(1, 2);
			ctx.ProgressTraitment.Stats.CurrentNbMade++;
			return dataSet;
		}

		public override VReport.Formaters.VReportFormater CreateDefaultFormater()
		{
			return new PFormatRemiseEnBanque(this);
		}

		public override string ToString()
		{
			// Uses the current culture of LoadPack. ConstructReport also uses the culture overload
			// for the report name and description.
			return this.ToString(LoadPack.CurrentCulture);
		}

		public string ToString(CultureInfo culture)
		{
			return LoadResources.LoadPack.Translate(culture, "Remises en banque");
		}
	}
}
