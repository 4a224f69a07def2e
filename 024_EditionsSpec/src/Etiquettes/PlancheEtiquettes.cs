/*
 * Builds a printable sheet of labels from a stored label layout and a ConfigurationPlanche.
 * OnBuild sets up the user filters, then PrepareSqlQuery turns each SQL-backed label field into a
 * ManagedReport column. ReplaceFields rewrites the SQL of those columns for the chosen movement
 * type. The report then computes a PlancheEtiquettesDataSet, created through report_CreateDataSet,
 * and the dataset is set up for intercalary labels and shop-window deduplication.
 * GetTravailPrepare runs that build, counts the labels and intercalaries, and renders the result
 * to a Base64 PDF. The SQL elements are kept in EMCollection and reused by UID through
 * CustomElement, so every step that edits an element changes the same shared instance.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using ManagedReports;
using ManagedReports.Elements;
using ManagedReports.Params;
using ManagedReports.QueryComputer;
using RepGestionBase;
using RepGestionSQL;
using RepGestionSQL.Extensions;
using DalvaFen;
using VReport;
using VReport.ReportDatas;
using VReport.Constantes;
using VReport.Formaters;
using VReport.Renderer;
using VReport.Configuration;
using VReport.InfoCombiner;
using VReport.Etiquette;
using VReport.Functions;
using System.IO;

using IOLicence;
using System.Text;
using TemplateObjet;
using LoadResources;
using System.Drawing;
using CalculOptions = DalvaFen.PlancheEtiquettesOptions;
using RepGestionSQL.Agents.SQL;
using Filters;
using ralrifen_GestionStock.Metier.Mouvement;

namespace EditionsSpec.Etiquettes
{
	public class PlancheEtiquettes : VReport.VReport
	{
		/// <summary>
		/// The code in this class branches on only three of these kinds: BL, Solde and Mailing. Any
		/// other value takes the generic article or client path in PrepareSqlQuery.
		/// </summary>
		public enum TypePlanche
		{
			Article,
			BL,
			Solde,
			Client,
			Mailing,
			Zone,
			MagasinQRCode,
			TicketQRCode
		}

		/// <summary>
		/// Loaded from the database in the constructor. PrepareSqlQuery adds elements to it and
		/// ReplaceFields rewrites their SQL in place, so the changes stay on this instance's
		/// library.
		/// </summary>
		public readonly EMElementLibrary EMCollection;
		/// <summary>
		/// The initializer is replaced by the constructor argument. ToString still guards against a
		/// null value, which would come from that argument.
		/// </summary>
		public ConfigurationPlanche ConfigurationTravail = new ConfigurationPlanche();

		#region Constructors
		public PlancheEtiquettes(ContexteMetier ctx, ConfigurationPlanche configurationPlanche)
			: base(ctx)
		{
			// The library must exist before any CustomElement or ReplaceFields call, since both
			// read and modify it.
			this.EMCollection = EMElementLibrary.CreateFromBdd(ctx, true);
			this.ConfigurationTravail = configurationPlanche;

			this.SetName(this.ConfigurationTravail.ToString());
		}
		#endregion


        #region Load
        /// <summary>
        /// Charge un format d'étiquette
        /// </summary>
        public static VReport.Etiquette.Etiquettes LoadEtiquetteFormat(ProgressTraitment loadTraitment, ISqlConnectionsPool sqlPool, string No_Etiquette, bool updateStats = false)
		{
			// Registers one progress step and moves to it, so the caller's progress display shows
			// the label loading as its own stage.
			if (updateStats)
			{
				loadTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Chargement du modèle d'étiquettes"), LoadPack.Translate("Le programme charge et prépare la mise en forme de votre modèle d'étiquettes..."), false));
				loadTraitment.Stats.Invalidate();
				loadTraitment.Stats.ChangeToStep(0, 3);
				loadTraitment.Stats.CurrentNbMade++;
			}

			VReport.Etiquette.Etiquettes etiqFormat = null;
			// A non-numeric No_Etiquette leaves noEtiquette at 0, and the query then looks for
			// label number 0. The number is formatted as a long, so only digits reach the SQL
			// text.
			long.TryParse(No_Etiquette, out long noEtiquette);
			new SQLDirectReader(sqlPool, string.Format("SELECT {0} FROM etiquette AS e WHERE e.no_etiquette = {1}", VReport.Etiquette.Etiquettes.SqlFields("e"), noEtiquette))
			.OnData((SQLDirectReader reader, SQLReaderResult result) =>
			{
				// If several rows match, each one overwrites etiqFormat and the last row read is
				// kept. CancelCheck lets a cancelled job stop between rows.
				while (result.DataReader.Read())
				{
					reader.CancelCheck();

					etiqFormat = VReport.Etiquette.Etiquettes.CreateFromSQLResult(result.DataReader, true);
				}
			})
			.Execute(loadTraitment);

			//ON PERMET GENERIQUEMENT UNE COMPATIBILITE ENTRE DES ANCIENS ETIQUETTES SOLDES CLASSIQUE ET D'AUTRES MANAGEES PAR ETIQUETTES
			if (etiqFormat.Solde == null || etiqFormat.Solde._Fields.Count == 0)
			{
				// Round-trips through XML so that Solde gets its own deep copy of Normal. Later
				// edits to Solde or Solde2 then never touch the Normal layout.
				VReport.Etiquette.Etiquettes temp = SerializableXml<VReport.Etiquette.Etiquettes>.LoadFromXML(etiqFormat.ToXml());
				etiqFormat.Solde = temp.Normal;
			}
			// Runs after the Solde block, so an empty Solde2 is filled from Solde, which may by
			// then be the copy of Normal.
			if (etiqFormat.Solde2 == null || etiqFormat.Solde2._Fields.Count == 0)
			{
				string soldeText = LoadPack.Translate("Solde").ToLower();
				string promoText = LoadPack.Translate("Promotion").ToLower();

				VReport.Etiquette.Etiquettes temp = SerializableXml<VReport.Etiquette.Etiquettes>.LoadFromXML(etiqFormat.ToXml());
				etiqFormat.Solde2 = temp.Solde;

				foreach (EtiquetteField field in etiqFormat.Solde2._Fields)
				{
					// Only plain-text fields are renamed; fields whose UID starts with "{" are SQL
					// element references and keep their UID. The whole UID becomes lowercase. For
					// example, "Prix Solde" becomes "prix promotion" when the two words translate
					// to "solde" and "promotion".
					if (!field.FieldUID.StartsWith("{") && field.FieldUID.ToLower().Contains(soldeText))
					{
						field.FieldUID = field.FieldUID.ToLower().Replace(soldeText, promoText);
					}
				}
			}

			return etiqFormat;
		}


		/// <summary>
		/// Same loading and compatibility steps as the pool-based overload, but the query runs
		/// through ctx.SQLReader and progress is reported on ctx.ProgressTraitment.
		/// </summary>
		public static VReport.Etiquette.Etiquettes LoadEtiquetteFormat(ContexteMetier ctx, string No_Etiquette, bool updateStats = false)
		{
			if (updateStats)
			{
				ctx.ProgressTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Chargement du modèle d'étiquettes"), LoadPack.Translate("Le programme charge et prépare la mise en forme de votre modèle d'étiquettes..."), false));
				ctx.ProgressTraitment.Stats.Invalidate();
				ctx.ProgressTraitment.Stats.ChangeToStep(0, 3);
				ctx.ProgressTraitment.Stats.CurrentNbMade++;
			}

			VReport.Etiquette.Etiquettes etiqFormat = null;
			long.TryParse(No_Etiquette, out long noEtiquette);
			ctx.SQLReader(string.Format("SELECT {0} FROM etiquette AS e WHERE e.no_etiquette = {1}", VReport.Etiquette.Etiquettes.SqlFields("e"), noEtiquette), (data) =>
			{
				etiqFormat = VReport.Etiquette.Etiquettes.CreateFromSQLResult(data.DataReader, true);
			});

			//ON PERMET GENERIQUEMENT UNE COMPATIBILITE ENTRE DES ANCIENS ETIQUETTES SOLDES CLASSIQUE ET D'AUTRES MANAGEES PAR ETIQUETTES
			if (etiqFormat.Solde == null || etiqFormat.Solde._Fields.Count == 0)
			{
				VReport.Etiquette.Etiquettes temp = SerializableXml<VReport.Etiquette.Etiquettes>.LoadFromXML(etiqFormat.ToXml());
				etiqFormat.Solde = temp.Normal;
			}
			if (etiqFormat.Solde2 == null || etiqFormat.Solde2._Fields.Count == 0)
			{
				string soldeText = LoadPack.Translate("Solde").ToLower();
				string promoText = LoadPack.Translate("Promotion").ToLower();

				VReport.Etiquette.Etiquettes temp = SerializableXml<VReport.Etiquette.Etiquettes>.LoadFromXML(etiqFormat.ToXml());
				etiqFormat.Solde2 = temp.Solde;

				foreach (EtiquetteField field in etiqFormat.Solde2._Fields)
				{
					if (!field.FieldUID.StartsWith("{") && field.FieldUID.ToLower().Contains(soldeText))
					{
						field.FieldUID = field.FieldUID.ToLower().Replace(soldeText, promoText);
					}
				}
			}

			return etiqFormat;
		}
		#endregion

		public override string ToString()
		{
			if (this.ConfigurationTravail == null)
			{
				return LoadPack.Translate("Planche d'étiquettes");
			}

			return this.ConfigurationTravail.ToString();
		}

		/// <summary>
		/// Copies the sheet offsets from the configuration and turns on pagination when the
		/// Pagination flag bit is set in CalculOptions.
		/// </summary>
		public override VReportFormater CreateDefaultFormater()
		{
			return new PlancheEtiquettesFormater()
			{
				DecalageColumn = this.ConfigurationTravail.DecalageColumn,
				DecalageLine = this.ConfigurationTravail.DecalageLine,
				Pagination = (this.ConfigurationTravail.CalculOptions & CalculOptions.Pagination) > 0
			};
		}


		/// <summary>
		/// Gets an element by UID or creates an empty one and registers it. Repeated calls with the
		/// same UID return the same instance, so callers overwrite its fields instead of adding
		/// duplicates.
		/// </summary>
		private EMSQLElement CustomElement(string id)
		{
			EMSQLElement element = null;

			element = (EMSQLElement)this.EMCollection[id];
			if (element == null)
			{
				element = new EMSQLElement();
				element.UID = id;
				this.EMCollection.Add(element);
			}

			return element;
		}

		/// <summary>
		/// Wraps a raw SQL sort expression in a synthetic element named after the current sort
		/// count. The first sort becomes "{ETIQ_SORT_0}", the next "{ETIQ_SORT_1}", and so on, so
		/// each sort key gets its own element.
		/// </summary>
		private void AddSort(ManagedReport report, ElementFieldType typeElt, string sqlField, string tableJoin = null)
		{
			int count = 0;

			if (report.Parametres.SortUID != null)
			{
				count = report.Parametres.SortUID.Length;
			}

			EMSQLElement nEM = this.CustomElement("{ETIQ_SORT_" + count.ToString() + "}");
			nEM.Type = typeElt;
			nEM.SQLField = new EMSQLField();
			nEM.SQLField.SQLField = sqlField;
			if (tableJoin != null)
			{
				// The forced table names the table the expression belongs to, as the Solde path
				// does with "soldeprix".
				nEM.SQLField.SQLForceTable = tableJoin;
			}

			this.AddSort(report, nEM, VReportAgregatMode.Groupby);
		}

		/// <summary>
		/// Adds the element as a primary column with the given aggregation, then appends an
		/// ascending sort on it. The existing SortUID array is copied into a list first, so sorts
		/// keep their call order and the earliest call is the major key.
		/// </summary>
		private void AddSort(ManagedReport report, EMElement element, VReportAgregatMode VReportAgregatMode = VReportAgregatMode.Groupby)
		{
			// Rewrites the element's SQL for the movement type before the column is registered, so
			// the sort uses the same table mapping as the label fields.
			this.ReplaceFields(element);
			EMEditionColumn column = new EMEditionColumn(element.UID);
			column.Relevance = DataRelevance.Primary;
			column.Agregate = VReportAgregatMode;
			report.Parametres.Columns.Add(column);

			List<VReport.Configuration.DataSetSorter.Descriptor> listTemp = new List<VReport.Configuration.DataSetSorter.Descriptor>(); ;
			if (report.Parametres.SortUID != null)
			{
				listTemp.AddRange(report.Parametres.SortUID);
			}

			listTemp.Add(new VReport.Configuration.DataSetSorter.Descriptor(column.UID_Element, ReportSortOrder.asc));

			report.Parametres.SortUID = listTemp.ToArray();
		}

		/// <summary>
		/// Rewrites an element's SQL in place, choosing by its upper-cased UID. Three UIDs become
		/// the literal '-' on shop-window sheets. Two UIDs get a header-code column or '-'
		/// depending on the movement type. Every other element has its article, tax, collection and
		/// shop references remapped onto the tables that match TypeMvt.
		/// </summary>
		private void ReplaceFields(EMElement element)
		{
			string sql = element.UID.ToUpper();

			switch (sql)
			{
				case "{DCECAB28-3815-4FA6-A0A7-80F4707CDF34}":
				case "{BF3F6E05-8E02-4246-BEE7-3E7713B55E17}":
				case "{E6ABA08D-AB2E-4949-9627-BD06008BD7B5}":
					// On shop-window sheets these three elements are replaced by the SQL literal
					// '-', so they return a dash instead of data.
					if (this.ConfigurationTravail.Vitrine)
					{
						foreach (EMSQLField field in element.SqlFields)
						{
							field.SQLField = "'-'";
						}
					}
					break;

				case "{9140EF08-24AF-4C77-85BC-67735CEE24D8}":
					// Only the first SQL field is set: it becomes the header code column of the
					// table family used by TypeMvt.
					switch (this.ConfigurationTravail.TypeMvt)
					{
						case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.MagasinClient:
						case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.MagasinFournisseur:
						case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.MagasinTransfert:
						case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.ChangementPrix:
							element.SqlFields[0].SQLField = "entmvt.code_ent";
							break;

						case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.CommandeClient:
							element.SqlFields[0].SQLField = "entcde.code_ent";
							break;

						default:
							element.SqlFields[0].SQLField = "mvtmagasin.code_ent";
							break;
					}
					break;

				case "{9B4F318E-2740-45A6-A32C-99B6F1530EC9}":
					// The header-based movement types keep the element's own SQL; every other type
					// gets the literal '-'.
					switch (this.ConfigurationTravail.TypeMvt)
					{
						case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.MagasinClient:
						case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.MagasinFournisseur:
						case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.MagasinTransfert:
						case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.ChangementPrix:
						case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.CommandeClient:
							break;

						default:
							element.SqlFields[0].SQLField = "'-'";
							break;
					}
					break;

				default:
					foreach (EMSQLField field in element.SqlFields)
					{
						switch (this.ConfigurationTravail.TypeMvt)
						{
							case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.CommandeClient:
								// Each replacement runs on the result of the previous one.
								// "article.pvaht" first matches "article.pva" and becomes
								// "detcde.pvht", which is already the intended result. The same
								// holds for "article.pa_hc" through "article.pa".
								field.SQLField = field.SQLField
										.Replace("article.pva", "detcde.pv")
										.Replace("article.pvaht", "detcde.pvht")
										.Replace("article.pa", "detcde.pa")
										.Replace("article.cde", "detcde.qt_cde - detcde.qt_liv - detcde.qt_ann")
										.Replace("article.pa_hc", "detcde.pa_hc")
										.Replace("_view_article_monnaie2.", "_view_detcde_monnaie2.")
										.Replace("_view_u_art_taxes.taxe1", "detcde.t_taxe1")
										.Replace("_view_u_art_taxes.taxe2", "detcde.t_taxe2")
										.Replace("_view_u_art_taxes.no_article", "detcde.no_article")
										.Replace("critmod.no_collection", "entcde.no_collection")
										.Replace("collection.no_collection", "entcde.no_collection")

										//Fix :: Affichage magasin pour toutes les étiquettes
										.Replace("mvtmagasin.no_magasinlien", "mvtmagasinno_magasinlien") // Magasin du mouvement
										.Replace("mvtmagasin.no_magasin", "mvtmagasinno_magasin") // Entrepot du mouvement
										.Replace("magasin.no_magasin", "entcde.no_magasin")
										.Replace("mvtmagasinno_magasinlien", "mvtmagasin.no_magasinlien") // Magasin du mouvement
										.Replace("mvtmagasinno_magasin", "mvtmagasin.no_magasin"); // Entrepot du mouvement
								break;

							case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.MagasinClient:
							case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.MagasinFournisseur:
							case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.MagasinTransfert:
							case ralrifen_GestionStock.Metier.Mouvement.MetierMvt.TypeRealMvt.ChangementPrix:
								// On these movements the collection comes from the article
								// criteria when entmvt.flag_type is above 127, and from the
								// movement header otherwise.
								string collectionQry = "CASE WHEN entmvt.flag_type > 127 THEN critmod.no_collection ELSE entmvt.no_collection END";

								field.SQLField = field.SQLField
										.Replace("article.pva", "detmvt.pv")
										.Replace("article.pvaht", "detmvt.pvht")
										.Replace("article.pa", "detmvt.pa")
										.Replace("article.pa_hc", "detmvt.pa_hc")
										.Replace("_view_article_monnaie2.", "_view_detmvt_monnaie2.")
										.Replace("_view_u_art_taxes.taxe1", "detmvt.t_taxe1")
										.Replace("_view_u_art_taxes.taxe2", "detmvt.t_taxe2")
										.Replace("_view_u_art_taxes.no_article", "detmvt.no_article")
										.Replace("critmod.no_collection", collectionQry)
										.Replace("collection.no_collection", collectionQry)

										//Fix :: Affichage magasin pour toutes les étiquettes
										.Replace("mvtmagasin.no_magasinlien", "mvtmagasinno_magasinlien") // Magasin du mouvement
										.Replace("mvtmagasin.no_magasin", "mvtmagasinno_magasin") // Entrepot du mouvement
										.Replace("magasin.no_magasin", "entmvt.no_magasin")
										.Replace("mvtmagasinno_magasinlien", "mvtmagasin.no_magasinlien") // Magasin du mouvement
										.Replace("mvtmagasinno_magasin", "mvtmagasin.no_magasin"); // Entrepot du mouvement
								break;

							default:
								// magBl marks the two zone movement types. For them, article
								// prices are kept, and the shop number is resolved through a
								// subselect joined on mvtdet.
								bool magBl = this.ConfigurationTravail.TypeMvt == MetierMvt.TypeRealMvt.MagasinZone || this.ConfigurationTravail.TypeMvt == MetierMvt.TypeRealMvt.ZoneConsignation;
								if (magBl && field.SQLField == "magasin.no_magasin")
								{
									// The subselect walks from the current mvtdet row back to its
									// mvtmagasin and returns the linked shop. SQLForceTable
									// anchors it on mvtdet.
									field.SQLSubSelect = "SELECT ___m.no_magasin FROM mvtmagasin AS ___mm LEFT JOIN magasin As ___m ON(___m.no_magasin = ___mm.no_magasinlien) LEFT JOIN mvtlig as ___ml USING(no_mvtmagasin) LEFT JOIN mvtdet AS ___md USING(no_mvtlig) WHERE ___md.no_mvtdet = mvtdet.no_mvtdet";
									field.SQLForceTable = "mvtdet";
								}

								field.SQLField = field.SQLField
										.Replace("article.pvaht", magBl ? "article.pvaht" : "mvtdet.pvht")
										.Replace("article.pva", magBl ? "article.pva" : "mvtdet.pvttc")
										.Replace("article.pa", "mvtdet.paht")
										.Replace("_view_article_monnaie2.", "_view_dettra_monnaie2.")
										.Replace("_view_u_art_taxes.taxe1", "mvtdet.t_taxe1")
										.Replace("_view_u_art_taxes.taxe2", "mvtdet.t_taxe2")
										.Replace("_view_u_art_taxes.no_article", "mvtdet.no_article")
										.Replace("collection.no_collection", "mvtmagasin.no_collection")
										//Fix :: Affichage magasin pour toutes les étiquettes
										.Replace("mvtmagasin.no_magasinlien", "mvtmagasinno_magasinlien") // Magasin du mouvement
										.Replace("mvtmagasin.no_magasin", "mvtmagasinno_magasin") // Entrepot du mouvement
										.Replace("magasin.no_magasin", magBl ? "mvtdet.no_mvtdet" : "mvtmagasin.no_magasin") // Si jonction sur mvtdet je renvoi un numéro factice = pas de distinct
										.Replace("mvtmagasinno_magasinlien", magBl ? "mvtmagasin.no_magasinlien" : "mvtmagasin.no_magasin") // Sur les bls on affiche l'entrepot / Sur les autres on affiche le magasin
										.Replace("mvtmagasinno_magasin", magBl ? "mvtmagasin.no_magasinlien" : "mvtmagasin.no_magasin"); // Sur les bls on affiche l'entrepot / Sur les autres on affiche le magasin
								break;
						}
					}
					break;
			}
		}

		/// <summary>
		/// Declares every synthetic element and adds the report columns, sorts and levels for the
		/// configured label type and generation mode. It also restricts the sale filters when the
		/// sheet is not a Solde sheet. The resulting report yields one grouped row per printed
		/// object, carrying its label quantity.
		/// </summary>
		private void PrepareSqlQuery(ContexteMetier ctx, Filters.FilterComponent filters, out ManagedReport report)
		{
			// The attribute of the label type gives the default SQL for the object identifier. The
			// Article branch below replaces it for most movement types; ChangementPrix keeps the
			// attribute's value.
			EtiquetteTypeAttribute toPrint = EtiquetteTypeAttribute.ReturnAttribute(ConfigurationTravail.TypeEtiquette);

            EMSQLElement emNoObject = this.CustomElement("{ETIQ_NO_OBJECT}");
			emNoObject.SQLField = new EMSQLField();
			emNoObject.SQLField.SQLField = toPrint.SQLField;

			if (ConfigurationTravail.TypeEtiquette == TypeEtiquette.Article)
			{

				switch (ConfigurationTravail.TypeMvt)
				{
					case MetierMvt.TypeRealMvt.CommandeClient:
						emNoObject.SQLField.SQLField = "detcde.no_detcde";
                        break;
                    case MetierMvt.TypeRealMvt.MagasinClient:
					case MetierMvt.TypeRealMvt.MagasinFournisseur:
					case MetierMvt.TypeRealMvt.MagasinTransfert:
						emNoObject.SQLField.SQLField = "detmvt.no_detmvt";
						break;
					case MetierMvt.TypeRealMvt.MagasinZone:
					case MetierMvt.TypeRealMvt.ZoneConsignation:
					case MetierMvt.TypeRealMvt.SortieStock:
					case MetierMvt.TypeRealMvt.Tous:
						emNoObject.SQLField.SQLField = "mvtdet.no_mvtdet";
						break;
				}
			}

			emNoObject.Type = ElementFieldType.libelle;

			//Première ligne, la quantité à sortir
			EMSQLElement emQt = this.CustomElement("{ETIQ_QTE_ETIQUETTE}");
			emQt.Title[LoadPack.CurrentCulture] = LoadPack.Translate("Quantité étiquette à sortir");
			emQt.SQLField = new EMSQLField();
			// QtyString may be a number or an SQL expression; either way it is placed directly
			// into the SELECT.
			emQt.SQLField.SQLField = ConfigurationTravail.QtyString;
			int qtyInt = 0;

			// A numeric quantity on a delivery sheet is printed only for lines with a positive
			// quantity. For example, QtyString "1" with CommandeClient gives "CASE WHEN
			// (detcde.qt_cde - detcde.qt_ann) > 0 THEN 1 ELSE 0 END". Other movement types leave
			// the condition empty and keep the plain value.
			if (ConfigurationTravail.TypeGeneration == TypePlanche.BL && int.TryParse(ConfigurationTravail.QtyString, out qtyInt))
			{
				string condition = "";

				switch (ConfigurationTravail.TypeMvt)
				{
					case MetierMvt.TypeRealMvt.CommandeClient:
						condition = "(detcde.qt_cde - detcde.qt_ann) > 0";
						break;

					case MetierMvt.TypeRealMvt.MagasinZone:
						condition = "(mvtdet.qt_cde) > 0";
						break;

					case MetierMvt.TypeRealMvt.ZoneConsignation:
					case MetierMvt.TypeRealMvt.SortieStock:
						condition = "(mvtdet.qt_mvt) > 0";
						break;
				}

				if (condition != "")
				{
					emQt.SQLField.SQLField = "CASE WHEN " + condition + " THEN " + ConfigurationTravail.QtyString + " ELSE 0 END";
				}
			}

			emQt.Type = ElementFieldType.number;


			// On prépare le report
			report = new ManagedReport(ctx, this.EMCollection, new Rights(true));
			report.UseSolidView = false;
			report.MoneyChecksByPass = true;

			// On prépare le rapport qui va travailler
			// Collecting et Ordering
			report.Parametres.Columns.Add(new EMEditionColumn("{ETIQ_QTE_ETIQUETTE}"));


			switch (ConfigurationTravail.TypeGeneration)
			{
				case TypePlanche.Solde:
					{
						// Vue concernée
						EMSQLElement emSoldeAddon = this.CustomElement("SOLDE_ADDON");
						emSoldeAddon.SQLField = new EMSQLField("soldeprix.no_soldemagasin");
						emSoldeAddon.Type = ElementFieldType.libelle; // Sécurité sur l'affichage des campagnes

						// Groups the rows by sale campaign, so each campaign's prices form their
						// own level.
						report.Parametres.Levels.Add(new EMEditionLevel(emSoldeAddon.UID));
					}
					break;

				case TypePlanche.Mailing:
					{
						EMSQLElement emSoldeAddon = this.CustomElement("MAILING_ADDON");
						emSoldeAddon.SQLField = new EMSQLField("mailingmembre.no_mailing");
						emSoldeAddon.Type = ElementFieldType.libelle; // Sécurité sur l'affichage des campagnes

						report.Parametres.Levels.Add(new EMEditionLevel(emSoldeAddon.UID));
					}
					break;
			}

			// On récupère les attributs de tri et d'intercalation
			string sortInterVarName = "";

			// On delivery sheets, the header and line identifiers, their codes and a label lookup
			// are wired to the tables of the movement type. sortInterVarName is also set here; the
			// collection-break intercalary later uses it as its grouping key.
			if (ConfigurationTravail.TypeGeneration == TypePlanche.BL)
			{
				//Gestion interdoc ENT
				EMSQLElement emSoldeAddon = this.CustomElement("{ETIQ_NO_ENTETE}");
				emSoldeAddon.Title[LoadPack.CurrentCulture] = LoadPack.Translate("No de l'entête à sortir");
				emSoldeAddon.Type = ElementFieldType.libelle;
				emSoldeAddon.SQLField = new EMSQLField();

				EMSQLElement emSoldeAddonLine = this.CustomElement("{ETIQ_NO_LIGNE}");
				emSoldeAddonLine.Type = ElementFieldType.libelle;
				emSoldeAddonLine.QuaRequest = "(none)";
				emSoldeAddonLine.Title[LoadPack.CurrentCulture] = LoadPack.Translate("Infos sur la ligne à sortir");
				emSoldeAddonLine.SQLField = new EMSQLField();
				// The row label query returns id, empty text and "code|line|collection no|label"
				// joined with '|'. All three variants below follow that shape.
				emSoldeAddonLine.SQLGetRowLibs = new EMSQLQuery[1] { new EMSQLQuery() };
				emSoldeAddonLine.SQLGetRowLibs[0].UID = "{BASE}";


				EMSQLElement emSoldeAddonEnt = this.CustomElement("{ETIQ_CODE_ENTETE}");
				emSoldeAddonEnt.Title[LoadPack.CurrentCulture] = LoadPack.Translate("Code de l'entête à sortir");
				emSoldeAddonEnt.SQLField = new EMSQLField();
				emSoldeAddonEnt.Type = ElementFieldType.code;

				EMSQLElement emSoldeAddonLig = this.CustomElement("{ETIQ_CODE_LIGNE}");
				emSoldeAddonLig.Title[LoadPack.CurrentCulture] = LoadPack.Translate("Code de la ligne à sortir");
				emSoldeAddonLig.SQLField = new EMSQLField();
				emSoldeAddonLig.Type = ElementFieldType.code;

				switch (ConfigurationTravail.TypeMvt)
				{
					case MetierMvt.TypeRealMvt.CommandeClient:
						emSoldeAddonEnt.SQLField.SQLField = "entcde.code_ent";
						emSoldeAddonLig.SQLField.SQLField = "ligcde.code_ligne";

						emSoldeAddon.SQLField.SQLField = "entcde.no_entcde";
						emSoldeAddonLine.SQLField.SQLField = "ligcde.no_ligcde";
						emSoldeAddonLine.SQLGetRowLibs[0].SQLQuery = "SELECT l.no_ligcde, '', ADDSTR(e.code_ent, '|', ADDSTR(l.code_ligne, '|', ADDSTR(c.no_collection, '|', c.libelle))) FROM ligcde AS l LEFT JOIN entcde AS e ON (e.no_entcde = l.no_entcde) LEFT JOIN collection AS c ON (c.no_collection = e.no_collection)";
						// Builds the text "header code*line code*collection label".
						// OnFormatEtiqIntercalaire later splits this on '*', so the order and the
						// separator must match.
						sortInterVarName = "ADDSTR(TO_CHAR(entcde.code_ent, '99999999999'), '*', ADDSTR(TO_CHAR(ligcde.code_ligne, '99999999999'), '*', (SELECT libelle FROM collection WHERE no_collection = entcde.no_collection)))";
						break;

					case MetierMvt.TypeRealMvt.MagasinClient:
					case MetierMvt.TypeRealMvt.MagasinFournisseur:
					case MetierMvt.TypeRealMvt.MagasinTransfert:
					case MetierMvt.TypeRealMvt.ChangementPrix:
						emSoldeAddonEnt.SQLField.SQLField = "entmvt.code_ent";
						emSoldeAddonLig.SQLField.SQLField = "ligmvt.code_ligne";

						emSoldeAddon.SQLField.SQLField = "entmvt.no_entmvt";
						emSoldeAddonLine.SQLField.SQLField = "ligmvt.no_ligmvt";
						emSoldeAddonLine.SQLGetRowLibs[0].SQLQuery = "SELECT l.no_ligmvt, '', ADDSTR(e.code_ent, '|', ADDSTR(l.code_ligne, '|', ADDSTR(c.no_collection, '|', c.libelle))) FROM ligmvt AS l LEFT JOIN entmvt AS e ON (e.no_entmvt = l.no_entmvt) LEFT JOIN collection AS c ON (c.no_collection = e.no_collection)";
						sortInterVarName = "ADDSTR(TO_CHAR(entmvt.code_ent, '99999999999'), '*', ADDSTR(TO_CHAR(ligmvt.code_ligne, '99999999999'), '*', (SELECT libelle FROM collection WHERE no_collection = entmvt.no_collection)))";
						break;

					default:
						emSoldeAddonEnt.SQLField.SQLField = "mvtmagasin.code_ent";
						emSoldeAddonLig.SQLField.SQLField = "mvtlig.code_ligne";

						emSoldeAddon.SQLField.SQLField = "mvtmagasin.no_mvtmagasin";
						emSoldeAddonLine.SQLField.SQLField = "mvtlig.no_mvtlig";
						emSoldeAddonLine.SQLGetRowLibs[0].SQLQuery = "SELECT l.no_mvtlig, '', ADDSTR(e.code_ent, '|', ADDSTR(l.code_ligne, '|', ADDSTR(c.no_collection, '|', c.libelle))) FROM mvtlig AS l LEFT JOIN mvtmagasin AS e ON (e.no_mvtmagasin = l.no_mvtmagasin) LEFT JOIN collection AS c ON (c.no_collection = e.no_collection)";
						sortInterVarName = "ADDSTR(TO_CHAR(mvtmagasin.code_ent, '99999999999'), '*', ADDSTR(TO_CHAR(mvtlig.code_ligne, '99999999999'), '*', (SELECT libelle FROM collection WHERE no_collection = mvtmagasin.no_collection)))";
						break;
				}

				//On ajoute la colonne : Entête n°
				report.Parametres.Columns.Add(new EMEditionColumn("{ETIQ_NO_ENTETE}"));
				// Groups the header number normally instead of by the default aggregation of the
				// report columns.
				report.Parametres.Columns[report.Parametres.Columns.Count - 1].Agregate = VReportAgregatMode.Normal;
			}



			// On charge les champs
			ConfigurationTravail.Etiquette.ReIndex();
					

			foreach (EtiquetteField designableField in ConfigurationTravail.Etiquette.Fields)
			{
				// Si c'est une colonne SQL
				if (designableField.FieldUID.StartsWith("{"))
				{
					if (!designableField.KeepArticleRef)
					{
						// Any exception here is swallowed, so a field whose element lookup or
						// rewrite fails is still added as a column with its SQL left as it was.
						try
						{
							//On forcer les prix avec pvset car cela simplifie beaucoup les choses
							EMElement element = this.EMCollection[designableField.FieldUID];
							if (element != null)
							{
								switch (ConfigurationTravail.TypeGeneration)
								{
									case TypePlanche.BL:
										ReplaceFields(element);
										break;
									case TypePlanche.Solde:
										foreach (EMSQLField field in element.SqlFields)
										{
											// "soldeprix.pvs" is tested before "soldeprix.p"
											// because it starts with it. With NoDemarque 2, both
											// "soldeprix.pvs1" and "returnsolde(...)" become
											// "soldeprix.pvs2", and "soldeprix.pa1" becomes
											// "soldeprix.p2".
											if (field.SQLField.ToLower().StartsWith("soldeprix.pvs")
												|| field.SQLField.ToLower().StartsWith("returnsolde("))
											{
												field.SQLField = "soldeprix.pvs" + ConfigurationTravail.NoDemarque.ToString();
											}
											else if (field.SQLField.ToLower().StartsWith("soldeprix.p"))
											{
												field.SQLField = "soldeprix.p" + ConfigurationTravail.NoDemarque.ToString();
											}
										}
										break;
								}
                            }
						}
						catch
						{
						}
					}

                    // Despite its name, this flag means "do not add this field as a column". The
                    // shop-window, promo-mention and hide-old-price options all set it.
                    bool isVitrine = false;

					if (this.ConfigurationTravail.Vitrine)
					{
						//On ne veut pas afficher le code barre ou autre sur la vitrine
						switch (designableField.FieldUID)
						{
							case "{dcecab28-3815-4fa6-a0a7-80f4707cdf34}":
							case "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}":
							case "{e6aba08d-ab2e-4949-9627-bd06008bd7b5}":
								isVitrine = true;
								break;
						}
					}

					// OR-ing a flag into the options leaves them unchanged exactly when that flag
					// is already set, so this tests whether PromoPrintMention is on.
					if ((this.ConfigurationTravail.CalculOptions | CalculOptions.PromoPrintMention) == this.ConfigurationTravail.CalculOptions)
					{
						if (designableField.FieldUID == "{b58fc05d-5cce-4f40-9fa2-76524aaec39c}"
							|| designableField.FieldUID == "{c691cae2-561a-4c08-b681-7ef0df2f9bdd}"
							|| designableField.FieldUID == "{e129dac8-ae42-4aa5-a5b4-873268216fc4}")
						{
							isVitrine = true;
						}
					}

					if ((this.ConfigurationTravail.CalculOptions | CalculOptions.HideOldPrice) == this.ConfigurationTravail.CalculOptions)
					{
						if (designableField.FieldUID == "{a0abfd9f-52f4-4e7d-a1d8-daecc747ab43}"
							|| designableField.FieldUID == "{cefa60be-0f31-467d-9827-9b912ba47bed}")
						{
							isVitrine = true;
						}
					}
                    else if ((this.ConfigurationTravail.CalculOptions | CalculOptions.InvPrintPrice) == this.ConfigurationTravail.CalculOptions)
					{
						bool swap = false;
						switch (designableField.FieldUID)
						{
							case "{210071ad-74a9-4fc8-b63b-e0e7db0f2f6c}": // PR2_TTC 
								designableField.FieldUID = "{a0abfd9f-52f4-4e7d-a1d8-daecc747ab43}"; // PR2_TTC - Avant
								swap = true;
								break;
							case "{a0abfd9f-52f4-4e7d-a1d8-daecc747ab43}": // PR2_TTC - Avant
								designableField.FieldUID = "{210071ad-74a9-4fc8-b63b-e0e7db0f2f6c}"; // PR2_TTC 
								swap = true;
								break;
							case "{9b4351b5-cd33-4393-8609-673e84c6427e}": // PR2_HT
								designableField.FieldUID = "{cefa60be-0f31-467d-9827-9b912ba47bed}"; // PR2_HT - Avant
								swap = true;
								break;
							case "{cefa60be-0f31-467d-9827-9b912ba47bed}": // PR2_HT - Avant
								designableField.FieldUID = "{9b4351b5-cd33-4393-8609-673e84c6427e}"; // PR2_HT
								swap = true;
								break;
						}

						// After swapping which price a field shows, its strike-through mode is
						// flipped too. The previous price keeps its struck look when it moves into
						// the current price's place.
						if (swap)
						{
							switch(designableField.Symbole)
							{
								//Symbole inversion
								case EtiquetteMoneyMode.Strike:
									designableField.Symbole = EtiquetteMoneyMode.NoStrike;
									break;

								case EtiquetteMoneyMode.NoStrike:
									designableField.Symbole = EtiquetteMoneyMode.Strike;
									break;
							}
						}
					}


					if (!isVitrine)
					{

						// Tag keeps the layout field on the column, and the other settings copy
						// its library lookup, format, text transform and empty-if-zero behaviour.
						EMEditionColumn column = new EMEditionColumn(designableField.FieldUID);
						column.Relevance = DataRelevance.Primary;
						column.Agregate = VReportAgregatMode.Normal;
						column.UID_LibRetriever = designableField.FieldUIDLibs;
						column.LibFormat = designableField.LibFormat;
						column.TTransform = designableField.TextTransformation;
						column.ClearZeros = designableField.EmptyIfZero;
						column.Tag = designableField;

						report.Parametres.Columns.Add(column);

					}
				}
			}

			// On prépare l'arbre de tri
			EMSQLElement emInter = null;

			// Article labels get an intercalary element and a size-order element. Which sort keys
			// are added depends on the generation mode.
			if (ConfigurationTravail.TypeEtiquette == TypeEtiquette.Article)
			{
				emInter = this.CustomElement("{ETIQ_INTERCALAIRE}");
				emInter.Type = ElementFieldType.text;
				emInter.SQLField = new EMSQLField();

				var emSoldeAddon = this.CustomElement("{ETIQ_ordre}");
				emSoldeAddon.Type = ElementFieldType.text;
				emSoldeAddon.SQLField = new EMSQLField();
				emSoldeAddon.SQLField.SQLField = "TO_CHAR(libtaille.ordre, '999')";

				// Si on a le paramètre BL sécable par collection
				if (ConfigurationTravail.TypeGeneration == TypePlanche.BL && (ConfigurationTravail.CalculOptions & CalculOptions.BlBreakByCollection) == CalculOptions.BlBreakByCollection)
				{
					// The intercalary is added as the first sort with Groupby, and only afterwards
					// gets sortInterVarName as its SQL. Labels are therefore ordered by header,
					// line and collection, then by size order.
					this.AddSort(report, emInter);
					emInter.SQLField.SQLField = sortInterVarName;
					this.AddSort(report, emSoldeAddon, VReportAgregatMode.Normal);
				}
				else if (ConfigurationTravail.TypeGeneration == TypePlanche.Solde)
				{
					AddSort(report, ElementFieldType.text, FormatSortAttributes(ConfigurationTravail.SortingStock, this), "soldeprix");

					// A constant intercalary puts every Solde row into one group, so the sort by
					// SortingStock alone decides the order.
					emInter.SQLField.SQLField = "0";
					emInter.SQLField.SQLForceTable = "";

					this.AddSort(report, emSoldeAddon, VReportAgregatMode.Normal);
				}
				else
				{
					// Default article sheets sort by the stock sort attributes. They split
					// intercalaries on a separate attribute set, which is evaluated against the
					// article table.
					this.AddSort(report, ElementFieldType.text, FormatSortAttributes(this.ConfigurationTravail.SortingStock, this));
					emInter.SQLField.SQLField = FormatSortAttributes(this.ConfigurationTravail.EtiquettesIntercalairesStock, this);
					emInter.SQLField.SQLForceTable = "article";

					this.AddSort(report, emSoldeAddon, VReportAgregatMode.Normal);
				}

				// Réduit
				EMEditionColumn cl = new EMEditionColumn("{5f546330-d907-4227-9ba5-1980110f9a88}");
				cl.UID_LibRetriever = "{22126d71-45fd-4a7b-a175-e45c15d9afc4}";
				cl.Relevance = DataRelevance.Primary;
				cl.Agregate = VReportAgregatMode.Normal;

				report.Parametres.Columns.Add(cl);

				// Matière
				cl = new EMEditionColumn("{15e2e0de-7562-40b4-a1c2-85ad5ead2109}");
				cl.Relevance = DataRelevance.Primary;
				cl.UID_LibRetriever = "{97a8d72b-979b-4cc0-9110-2aa6dafe3b2c}";
				cl.Agregate = VReportAgregatMode.Normal;

				report.Parametres.Columns.Add(cl);


			}
			else if (ConfigurationTravail.TypeEtiquette == TypeEtiquette.Client)
			{
				// Ajout tri et regroupement client
				string orderBy = SortEtiquettesSimpleAttribute.ReturnAttribute(this.ConfigurationTravail.SortingClient).SQLFieldToSort;
				// The client sort defaults to billing addresses. It switches to the
				// delivery-address view as soon as any SQL field of the layout needs that view,
				// and both loops stop at that point.
				bool isLivraison = false;

				// Switch sur l'adresse
				foreach (EtiquetteField designableField in ConfigurationTravail.Etiquette.Fields)
				{
					if (designableField.FieldUID.StartsWith("{"))
					{
						foreach (EMSQLField field in this.EMCollection[designableField.FieldUID].SqlFields)
						{
							foreach (string join in field.NeededTables)
							{
								if (join.ToLower() == ("_view_u_adresses_livraison"))
								{
									// Si au moins une vcolonne est en mode livraison on bascule le tri
									orderBy = orderBy.Replace("_view_u_adresses_facturation", "_view_u_adresses_livraison");
									isLivraison = true;
								}
							}

							if (isLivraison)
							{
								break;
							}
						}
					}

					if (isLivraison)
					{
						break;
					}
				}

				this.AddSort(report, ElementFieldType.text, orderBy);

				EMEditionColumn cl;
				cl = new EMEditionColumn("{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}"); // No client
				cl.Relevance = DataRelevance.Primary;
				cl.Agregate = VReportAgregatMode.Normal;

				report.Parametres.Columns.Add(cl);

				cl = new EMEditionColumn("{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}"); // No client
				cl.Relevance = DataRelevance.Primary;
				cl.Agregate = VReportAgregatMode.Normal;

				report.Parametres.Columns.Add(cl);
			}

			if (emInter != null)
			{
				// The intercalary is added once more as a Groupby column and as a report level.
				// OnFormatEtiqIntercalaire and the page-break setting read it by its UID.
				this.ReplaceFields(emInter);
				EMEditionColumn cll = new EMEditionColumn(emInter.UID);
				cll.Agregate = VReportAgregatMode.Groupby;
				cll.Relevance = DataRelevance.Primary;
				report.Parametres.Columns.Add(cll);
				report.Parametres.Levels.Add(new ManagedReports.Params.EMEditionLevel(emInter.UID));
			}

			// On finit par le numéro à sortir de produit, client, etc.
			report.Parametres.Levels.Add(new ManagedReports.Params.EMEditionLevel("{ETIQ_NO_OBJECT}"));

			//On finit par demander a unclue tous les solde pour avoir notre COUNT de solde 
			//PAR CONTRE POUR LE BL EN SOLDE NON
			if (this.ConfigurationTravail.TypeGeneration != PlancheEtiquettes.TypePlanche.Solde)
			{
				filters.IncludeAll("SoldesValidesMag");
				filters.Exclude("SoldesValidesMag", "false");

				//Les soldes en cours en contexte multi
				filters.ExcludeAll("Date.SoldeDeb");
				filters.ExcludeAll("Date.SoldeFin");

				filters.GetRawDateFilter("Date.SoldeDeb").Date.DefinirDates(DateTime.MinValue, DateTime.Now);
				filters.GetRawDateFilter("Date.SoldeFin").Date.DefinirDates(DateTime.Now, new DateTime(DateTime.MaxValue.Year, 1, 1));
			}
		}

		/// <summary>
		/// Chains the SQL sort fields of the attributes into one nested ADDSTR with '*' between
		/// them. For attributes giving fields a and b: the loop builds "ADDSTR(UPPER(a), '*',
		/// ADDSTR(UPPER(b), '*', " and the trailing ", '*', " is dropped. One ')' is added for
		/// count − 1, and the last "ADDSTR(" is removed, giving "ADDSTR(UPPER(a), '*', UPPER(b))".
		/// A single field reduces to "UPPER(a)".
		/// </summary>
		public static string FormatSortAttributes(SortEtiquettesStock[] Attrs, PlancheEtiquettes PlancheEtiquettes = null)
		{
			// No attributes means sorting by size order alone.
			if (Attrs == null || Attrs.Length == 0)
			{
				return "TO_CHAR(libtaille.ordre, '0000')";
			}

			StringBuilder builder = new StringBuilder();
			int paceholdercount = 0;

			foreach (SortEtiquettesStock Attr in Attrs)
			{
				string[] temp = SortEtiquettesAttribute.ReturnAttribute(Attr).SQLFieldToSort;

				for (int i = 0; i < temp.Length; paceholdercount++, i++)
				{
					string SortAttr = temp[i];
					// On zone movement types, a Magasin sort uses the linked shop code of the
					// movement header instead of the attribute's own field.
					if (Attr == SortEtiquettesStock.Magasin && PlancheEtiquettes != null)
					{
						if (
							PlancheEtiquettes.ConfigurationTravail.TypeMvt == MetierMvt.TypeRealMvt.MagasinZone
							|| PlancheEtiquettes.ConfigurationTravail.TypeMvt == MetierMvt.TypeRealMvt.ZoneConsignation
							)
						{
							builder.AppendFormat("ADDSTR(UPPER({0}), '*', ", "TO_CHAR((SELECT ___m.code_magasin FROM mvtmagasin AS ___mm LEFT JOIN magasin As ___m ON(___m.no_magasin = ___mm.no_magasinlien) WHERE ___mm.no_mvtmagasin = mvtmagasin.no_mvtmagasin),  '0000')");
							// continue still runs the for-iterator, so the placeholder count grows
							// for this substituted field as for any other.
							continue;
						}
					}

					builder.AppendFormat("ADDSTR(UPPER({0}), '*', ", SortAttr);
				}
			}

			// Seven characters is exactly the trailing separator ", '*', ".
			builder.Remove(builder.Length - 7, 7);
			builder.Append(')', paceholdercount - 1);

			string ret = builder.ToString();
			return ret.Remove(ret.LastIndexOf("ADDSTR("), "ADDSTR(".Length);
		}

		// Construictor du Dataset principal
		protected override DataSet OnBuild(ContexteMetier ctx, System.Globalization.CultureInfo RenderCulture)
		{
			Filters.FilterComponent filter = new Filters.UserFilterComponent(ctx.Pool, this.UserParams, this.UserParams.XmlFilter);
			filter.AddBuiltinCategories();
			// The configuration edits the filter before PrepareSqlQuery adds its sale
			// restrictions. The XML filter of the configuration is assigned only after the query
			// is prepared.
			this.ConfigurationTravail.AlterFilter(filter);
			filter.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.Included;
			filter.Invalidate();
			this.PrepareSqlQuery(ctx, filter, out ManagedReport report);
			filter.XMLFilter = this.ConfigurationTravail.XMLFilter;

			if (report == null)
			{
				return null;
			}

			// The filter is applied without publishing it in the report output.
			report.PublishFilters = false;
			report.SetFilters(filter);


			// préparation Stats / debugger
			ProgressStats stats = new ProgressStats();
			// on arrete là le progression de chargement
			for (int i = 0; i < 5; i++)
			{
				stats.AddStep(new ProgressStep("", "", false));
			}

			var args = new ManagedReport.MngReportArgs(null);
			args.Debugger = new QueryPlanDebugger("flux");
			// The handler makes Compute build a PlancheEtiquettesDataSet, which the cast on the
			// next line relies on.
			report.CreateDataSet += this.report_CreateDataSet;
			PlancheEtiquettesDataSet dataSet = (PlancheEtiquettesDataSet)report.Compute(ctx, args, stats);

			if (dataSet == null)
			{
				return null;
			}

			if ((this.ConfigurationTravail.CalculOptions & CalculOptions.Debug) == CalculOptions.Debug)
			{
				dataSet.ShowMarquee = true;
			}
			else
			{
				dataSet.ShowMarquee = false;
			}

			// The mapping is built before intercalaries are activated. The Vitrine deduplication
			// runs after both.
			dataSet.ConstructMappage();

			if ((this.ConfigurationTravail.CalculOptions & CalculOptions.Intercalaires) == CalculOptions.Intercalaires)
			{
				dataSet.FormatEtiqIntercalaire += this.OnFormatEtiqIntercalaire;
				dataSet.ActiveEtiquetteIntercalaire();
			}

			if (this.ConfigurationTravail.Vitrine)
			{
				// On shop-window sheets, rows are deduplicated on the same three elements that the
				// PromoPrintMention option hides.
				dataSet.DeleteDuplicate(new string[] { "{b58fc05d-5cce-4f40-9fa2-76524aaec39c}", "{c691cae2-561a-4c08-b681-7ef0df2f9bdd}", "{e129dac8-ae42-4aa5-a5b4-873268216fc4}" });
			}

			return dataSet;
		}

        private DataSet report_CreateDataSet(ContexteMetier ctx, VReport.VReport ParentReport, System.Globalization.CultureInfo RenderCulture)
		{
			// Copies this sheet's name for the render culture onto the parent report.
			ParentReport.SetName(RenderCulture, this.GetName(RenderCulture));
			PlancheEtiquettesDataSet plancheEtiquettesDataSet = new PlancheEtiquettesDataSet(ctx, ParentReport, this.ConfigurationTravail.Etiquette, RenderCulture);

			//Fonction du paramètre on peut ne pas faire le break sur la page
			if ((this.ConfigurationTravail.CalculOptions & CalculOptions.PageBreak) == CalculOptions.PageBreak)
			{
				plancheEtiquettesDataSet.PageBreakOn = "{ETIQ_INTERCALAIRE}";
			}
			else
			{
				plancheEtiquettesDataSet.PageBreakOn = "";
			}

			return plancheEtiquettesDataSet;
		}

		/// <summary>
		/// Builds the sheet, counts the labels and intercalaries, and renders a PDF into the
		/// prepared job. It returns null when no label has a positive quantity, with both counts
		/// still set through the out parameters.
		/// </summary>
		public EditionsSpec.TravailPrepare.TravailImpressionPreparee GetTravailPrepare(ContexteMetier ctx, out int NbEtq, out int NbIntercal)
		{
			PaperSize ps = this.ConfigurationTravail.Etiquette.ResolvePreferredPaperSize(null);

			// OnCreateTraitment is called before Build, and the formatter Build returns exposes
			// the dataset that is counted below.
			this.OnCreateTraitment(ctx.ProgressTraitment);
			PlancheEtiquettesFormater frm = (PlancheEtiquettesFormater)this.Build(ctx, LoadPack.CurrentCulture);
			PlancheEtiquettesDataSet dataSet = frm.ResultDataSet;
			int nbrOfCouple = 0;
			int nbrOfIntercalaire = 0;

			//Calcul du nombre d'étiquettes dans le dataset
			dataSet.Rewind();
			PlancheEtiquettesDataSet.CoupleEtiquetteData coupleTmp;
			var coupleInterCalTemp = (PlancheEtiquettesDataSet.CoupleEtiquetteData)null;
			// A couple whose layout differs from the dataset's main layout is an intercalary. It
			// is counted only when a later label with a positive quantity follows it. For example,
			// I1, L(2), L(0), I2, I3, L(1) gives 2 labels and 2 intercalaries, since I2 is
			// replaced by I3 before a label arrives.
			while ((coupleTmp = dataSet.Read()) != null)
			{
				if (coupleTmp.Etiquette != dataSet.Etiquette)
				{
					//Si ca pas la meme etiquette on dit que c'est un intercalaire
					coupleInterCalTemp = coupleTmp;
				}
				else
				{
					// NbEtq counts rows with a positive quantity, not the sum of the quantities.
					if (coupleTmp.Data.Qty > 0)
					{
						if (coupleInterCalTemp != null)
						{
							coupleInterCalTemp = null;
							nbrOfIntercalaire++;
						}


						nbrOfCouple++;
					} 
				}

				//Le next moveNext doit etre décalé en fin de boucle pour pas que l'etiquette et l'interCalaire se changent tout le temps
				if (!dataSet.Next(false))
					break;

			}
			NbEtq = nbrOfCouple;
			NbIntercal = nbrOfIntercalaire;


			if (nbrOfCouple == 0)
				return null;


			PDF renderer = new PDF(frm);
			if (ps == null)
			{
				renderer.PageType = PdfSharp.PageSize.A4;
			}
			else
			{
				bool found = false;

				// The preferred paper name is compared case-insensitively with the PdfSharp
				// page-size names, and the first match is used.
				foreach (PdfSharp.PageSize pageSize in System.Enum.GetValues(typeof(PdfSharp.PageSize)))
				{
					if (pageSize.ToString().ToLower() == ps.PaperName.ToLower())
					{
						found = true;
						renderer.PageType = pageSize;
						break;
					}

				}

				if (!found)
				{
					renderer.PageType = PdfSharp.PageSize.Undefined;
					// System.Drawing PaperSize gives sizes in hundredths of an inch, so the
					// converted millimetres are divided by 100. A height of 1169 gives 29692.6 /
					// 100 ≈ 296.9 mm.
					renderer.PageHeight.Millimeter = PdfSharp.Drawing.XUnit.FromInch(ps.Height).Millimeter / 100d;
					renderer.PageWidth.Millimeter = PdfSharp.Drawing.XUnit.FromInch(ps.Width).Millimeter / 100d;
                }
			}


			EditionsSpec.TravailPrepare.TravailImpressionPreparee travailprepare = EditionsSpec.TravailPrepare.TravailImpressionPreparee.CreateFromConfigurationPlanche(this.ConfigurationTravail);
			MemoryStream myStream = new MemoryStream();
			try
			{
				// The PDF is rendered into memory and stored as Base64 on the prepared job. The
				// finally block closes the stream even if rendering throws.
				renderer.Render(this.UserParams, myStream, "", false);
				byte[] buff = myStream.ToArray();
				travailprepare.b64PDF = Convert.ToBase64String(buff);
			}
			finally
			{
				myStream.Close();
			}

			return travailprepare;
		}

		/// <summary>
		/// Handles the FormatEtiqIntercalaire event of the data set.
		/// </summary>
		/// <param name="DataSet">The data set.</param>
		/// <param name="ResultLine">The result line.</param>
		/// <param name="Formatage">The formatage.</param>
		private void OnFormatEtiqIntercalaire(PlancheEtiquettesDataSet DataSet, DataSetLine ResultLine, ref string Formatage)
		{
			StringBuilder stringBuilder = new StringBuilder();
			// With the collection break, the intercalary key is "header*line*collection" as built
			// in sortInterVarName. The first two parts are parsed as numbers and formatted as
			// codes, and the third is upper-cased.
			if (this.ConfigurationTravail.TypeGeneration == PlancheEtiquettes.TypePlanche.BL && (this.ConfigurationTravail.CalculOptions & CalculOptions.BlBreakByCollection) == CalculOptions.BlBreakByCollection)
			{
				string[] array = DataSet.Report.LevelsDesc[0].Format(ResultLine.Key).Text.Split('*');
				stringBuilder.AppendLine(LoadPack.StringLangFormat(DataSet.RenderCulture, "Bon n°{0}", new object[1]
				{
					ProcedureFormatage.PCode(DataSet.Report.UserParams, null, Convert.ToInt64(array[0].Trim()))
				}));
				stringBuilder.AppendLine(LoadPack.StringLangFormat(DataSet.RenderCulture, "Ligne n°{0}", new object[1]
				{
					ProcedureFormatage.PCode(DataSet.Report.UserParams, null, Convert.ToInt64(array[1].Trim()))
				}));
				stringBuilder.Append(LoadPack.StringLangFormat(DataSet.RenderCulture, "Collection «{0}»", new object[1]
				{
					array[2].Trim().ToUpper()
				}));
			}
			else
			{
				int num = 0;
				// Each '*'-separated part of the key is paired by position with the intercalary
				// attributes. Parts paired with Magasin get the "Mag." prefix, and extra parts
				// beyond the attribute list are printed as they are.
				foreach (string text in DataSet.Report.LevelsDesc[0].Format(ResultLine.Key).Text.Split('*'))
				{
					if (this.ConfigurationTravail.EtiquettesIntercalairesStock.Length > num)
					{
						if (this.ConfigurationTravail.EtiquettesIntercalairesStock[num] == SortEtiquettesStock.Magasin)
						{
							stringBuilder.AppendLine(LoadPack.StringFormat("Mag. {0}", new object[1]
							{
								text
							}));
						}
						else
						{
							stringBuilder.AppendLine(text);
						}
					}
					else
					{
						stringBuilder.AppendLine(text);
					}
					num++;
				}
			}
			Formatage = stringBuilder.ToString();
		}

    }
}
