/*
 * Builds printed documents ("bons") as a grouped report from one SQL query, and leaves the FROM
 * clause, the document key and the entity information query to subclasses. ConstructSqlQuery fills
 * the level, survey and column descriptors and, in the same order, appends the matching SQL
 * expressions to a SELECT list, so each descriptor lines up with its row values. Virtual hooks
 * return SQL fragments or add descriptors, and subclasses change the query through them. OnBuild
 * runs that query into a DataSet and records each distinct document key in EntInfos. It then runs
 * a second query to fill EntInfos with per-document details and loads currencies for GetMonnaie.
 */
using System;
using System.Collections.Generic;
using VReport;
using VReport.Configuration;
using VReport.Constantes;
using RepGestionSQL;
using RepGestionBase;
using System.Drawing;
using VReport.ReportDatas;
using DalvaFen;
using Filters;
using LoadResources;
using System.Globalization;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using VReport.Formaters;
using TemplateObjet.SearchEngine;
using RepGestion.Common.GestionClkFacilitations;
using InfosReaders;
using ralrifen_GestionStock.Metier;

namespace EditionsSpec.Bons
{
	/// <summary>
	/// Report base for document editions; Params, NoBons, SqlAddWhere and Filter together decide
	/// which columns and which rows the built query returns.
	/// </summary>
	public abstract class Bons : VReport.VReport
    {
        /// <summary>
        /// Keyed by the value of the second SELECT column (document number or SpecialRegroupEnt
        /// expression); each entry maps a column name of the GetEntInfos query to its value for
        /// that document.
        /// </summary>
        public readonly Dictionary<object, Dictionary<string, object>> EntInfos = new Dictionary<object, Dictionary<string, object>>();
        /// <summary>
        /// Extra condition appended as "AND (...)" when its length is non-zero; it is read through
        /// .Length, so it must stay non-null.
        /// </summary>
        public string SqlAddWhere = "";
        /// <summary>
        /// Optional; when set, its SQL filter is appended to the WHERE clause after the document
        /// and quantity conditions.
        /// </summary>
        public readonly FilterComponent Filter;
        /// <summary>
        /// Flag set choosing optional columns; starts from the user options in the constructor and
        /// is extended by ForceParams each time the query is built.
        /// </summary>
        public ParamMvtEdition Params;

        /// <summary>Options des bons sous les noms de leur formateur : données de la société, talon d'exportation.</summary>
        public static class TBonsParam
        {
            public const ParamMvtEdition Entreprise = ParamMvtEdition.Societe;
            public const ParamMvtEdition Exp = ParamMvtEdition.Exp;
        }
        /// <summary>
        /// Document numbers the query is restricted to; null or empty leaves the documents
        /// unrestricted.
        /// </summary>
        public readonly string[] NoBons;
        /// <summary>
        /// Currencies by NoMonnaie, rebuilt on every OnBuild; GetMonnaie reads it, so it is empty
        /// before the first build.
        /// </summary>
        private Dictionary<string, InfosMonnaie> _Monnaies = new Dictionary<string, InfosMonnaie>();
        internal const int _KeyPosition = 1;

        /// <summary>
        /// UserParams is read here through the base class, so the user options are fixed when the
        /// instance is created; ForceParams only adds flags later.
        /// </summary>
        public Bons(ContexteMetier ctx, FilterComponent Filter, params string[] NoBons) : base(ctx)
        {
            DoNotApproximateLineSize = true;
            this.Filter = Filter;
            Params = LoadDefaultParams(UserParams);
            this.NoBons = NoBons;
        }

        /// <summary>
        /// Must return the column list and FROM part that follow "SELECT DISTINCT &lt;key&gt; AS
        /// no, "; OnBuild appends " WHERE {0}" itself, so the fragment must not end with its own
        /// WHERE.
        /// </summary>
        protected abstract string GetEntInfos();

        protected abstract string GetNoLigne();
        /// <summary>
        /// Splits a 64-bit value: the low 14 bits (0 to 16383) form the prefix and the remaining
        /// high bits a six-digit zero-padded number; for example 81925 = 5 * 16384 + 5 gives
        /// "5-000005".
        /// </summary>
        public static string FormatCode(object Data)
        {
            Int64 at = Convert.ToInt64(Data);
            return string.Format("{0}-{1:000000}", at & 0x3FFF, at >> 14);
        }

        /// <summary>
        /// SQL for the hidden PM column; its value is compared with "1" to decide whether per-size
        /// price lines are shown.
        /// </summary>
        protected virtual string GetPM()
        {
            return "crit.pm";
        }
        protected virtual string GetCodeEnt()
        {
            return "e.code_ent";
        }
        protected virtual string GetCodeLigne()
        {
            return "l.code_ligne";
        }
        /// <summary>
        /// With MonnaieSec the document's secondary currency is used when present, and COALESCE
        /// falls back to the store currency when it is NULL.
        /// </summary>
        protected virtual string GetNoMonnaie()
        {
            if ((Params & ParamMvtEdition.MonnaieSec) == ParamMvtEdition.MonnaieSec)
                return "COALESCE(e.no_double_monnaie, mag.no_monnaies)";
            else
                return "mag.no_monnaies";
        }
        protected abstract string GetFromClause();
        /// <summary>
        /// Rows are sorted by document code and then line code; the grouping levels rely on rows of
        /// one document arriving together.
        /// </summary>
        protected virtual string GetOrderBy()
        {
            return GetCodeEnt() + " ASC, " + GetCodeLigne() + " ASC";
        }

        protected abstract string GetNoEnt();

        protected virtual string GetNoCollection()
        {
            return "e.no_collection";
        }

        protected virtual bool CanShowPA()
        {
            return true;
        }

        protected virtual string GetRFS()
        {
            return "mod.no_sous_famille";
        }

        protected virtual string GetMarque()
        {
            return "mod.no_marque";
        }

        /// <summary>
        /// GetProduit, GetTaille, GetQte, GetPA and GetPV return the SQL literal '' by default, so
        /// subclasses that show quantities or prices must override them.
        /// </summary>
        protected virtual string GetProduit()
        {
            return "''";
        }

        protected virtual string GetTaille()
        {
            return "''";
        }
        protected virtual string GetQte()
        {
            return "''";
        }

        /// <summary>
        /// Returning a non-empty SQL condition keeps zero-quantity rows that satisfy it; null or
        /// empty keeps only rows whose quantity is non-zero.
        /// </summary>
        protected virtual string DoNotFilterQtyOnFlag()
        {
            return null;
        }

        protected virtual string GetPA()
        {
            return "''";
        }

        protected virtual string GetPV()
        {
            return "''";
        }
        protected virtual string GetPVS()
        {
            // Promotional price expression for the article on the current date, used only when
            // PrixPromo is set.
            return "RETURNSOLDE(art.no_article, CURRENT_DATE, true, true, true, true, '')";
        }

        /// <summary>
        /// Built from GetQte and GetPA, so overriding either also changes the totals and the
        /// composite price columns.
        /// </summary>
        protected virtual string GetTPA()
        {
            return GetQte() + " * " + GetPA();
        }

        protected virtual string GetTPV()
        {
            return GetQte() + " * " + GetPV();
        }

        /// <summary>
        /// Each user boolean that is true adds its flag. The try wraps all the reads, so if a
        /// GetBool call throws, the flags set before it are kept and the rest are skipped. For
        /// example, if BI_PAUHT is true and reading BI_PVUHT throws, only PAUHT is returned.
        /// </summary>
        public static ParamMvtEdition LoadDefaultParams(IParamsValues UserParams)
        {
            ParamMvtEdition par = 0;
            try
            {
                if (UserParams.GetBool("BI_PAUHT"))
                {
                    par |= ParamMvtEdition.PAUHT;
                }
                if (UserParams.GetBool("BI_PVUHT"))
                {
                    par |= ParamMvtEdition.PVUHT;
                }
                if (UserParams.GetBool("BI_PAHT"))
                {
                    par |= ParamMvtEdition.PAHT;
                }
                if (UserParams.GetBool("BI_PVTTC"))
                {
                    par |= ParamMvtEdition.PVTTC;
                }
                if (UserParams.GetBool("BI_PAMP"))
                {
                    par |= ParamMvtEdition.PAMP;
                }
                if (UserParams.GetBool("BI_DateLiv"))
                {
                    par |= ParamMvtEdition.DateLiv;
                }
                if (UserParams.GetBool("BI_Mult"))
                {
                    par |= ParamMvtEdition.Mult;
                }
                if (UserParams.GetBool("BI_LibMod"))
                {
                    par |= ParamMvtEdition.LibMod;
                }
                if (UserParams.GetBool("BI_LibCrit"))
                {
                    par |= ParamMvtEdition.LibCrit;
                }
                if (UserParams.GetBool("BI_FullRFS"))
                {
                    par |= ParamMvtEdition.FullRFS;
                }
                if (UserParams.GetBool("BI_Marque"))
                {
                    par |= ParamMvtEdition.Marque;
                }
                if (UserParams.GetBool("BI_LibCats"))
                {
                    par |= ParamMvtEdition.LibCats;
                }
                if (UserParams.GetBool("BI_MonnaieSec"))
                {
                    par |= ParamMvtEdition.MonnaieSec;
                }
                if (UserParams.GetBool("BI_PrixPromo"))
                {
                    par |= ParamMvtEdition.PrixPromo;
                }
                if (UserParams.GetBool("BI_TraHT"))
                {
                    par |= ParamMvtEdition.TraHT;
                }
                if (UserParams.GetBool("BI_TraPrixRec"))
                {
                    par |= ParamMvtEdition.TraPrixRec;
                }
            }
            catch
            {
            }
            return par;
        }

        /// <summary>
        /// ToString describes this value, and that description goes into the report and progress
        /// titles.
        /// </summary>
        public CronArgsBon.TypeEditionBon TypeBon
        {
            get { return _TypeBon; }
            set { _TypeBon = value; }
        }

        protected CronArgsBon.TypeEditionBon _TypeBon;

        /// <summary>
        /// Increments Order through ref, so successive calls take consecutive positions; the title
        /// and name both come from LTitle, and zero values are cleared.
        /// </summary>
        protected VReport.Configuration.ColumnParameter NewColumn(CultureInfo Culture, ref int Order, string LTitle, ElementFieldType DataType, VReportAgregatMode Agregat)
        {
            VReport.Configuration.ColumnParameter t = new VReport.Configuration.ColumnParameter();
            t.CreateNoFormulaColumns(DataType, Agregat);
            t.Order = Order++;
            t.ClearZeros = true;
            t.Title = new LocalizableString(LTitle);
            t.Name = new LocalizableString(LTitle);
            return t;
        }

        /// <summary>
        /// Called after the Modèle column and before Quantités; every column added to Columns needs
        /// matching ", expr" text appended to Query in the same order.
        /// </summary>
        protected virtual void GetOtherDatas(CultureInfo Culture, ref string Query, ref int Order, Elements<VReport.Configuration.ColumnParameter> Columns)
        {
        }

        /// <summary>
        /// Called right after the size-grid survey and its SQL column; like the columns, each added
        /// survey must append its SQL in order.
        /// </summary>
        protected virtual void GetOtherSurvey(CultureInfo Culture, ref string Query, Elements<SurveyParameter> Survey)
        {
        }

        /// <summary>
        /// Runs at the start of every ConstructSqlQuery; OR-ing DoNotFilterLowQty turns the
        /// quantity condition on for every build unless a subclass overrides this.
        /// </summary>
        protected virtual void ForceParams()
        {
            Params |= ParamMvtEdition.DoNotFilterLowQty;
        }

        /// <summary>
        /// A non-empty result replaces GetNoEnt as the second SELECT column and as the key of the
        /// entity information query, so documents are grouped by it instead.
        /// </summary>
        protected virtual string SpecialRegroupEnt()
        {
            return "";
        }

        /// <summary>
        /// Lets subclasses set up the line level before its title is assigned and it is added.
        /// </summary>
        protected virtual void FinishCodeLigneLevel(LevelParameter level)
        {
        }

        /// <summary>
        /// Runs after all standard columns; the returned text must begin with ", " and hold one
        /// expression for each column added through Edition.
        /// </summary>
        protected virtual string AddSomeColumns(ref int Order, CultureInfo Culture, VReport.VReport Edition)
        {
            return "";
        }

        protected virtual string GetNoEntFilter(IEnumerable<string> nos)
        {
            return StringSQL.GenerationIN(nos, false, false);
        }
        /// <summary>
        /// Levels, surveys and columns are appended in the same order as their SQL expressions, and
        /// each expression is prefixed with ", ". The resulting SELECT order is currency, document
        /// key, code-product, line code, size grid, other surveys, RFS, optional brand, product,
        /// other data, and then size and value pairs for each column. Moving one expression without
        /// its descriptor shifts every later value.
        /// </summary>
        protected virtual string ConstructSqlQuery(ProgressTraitment LoadTraitment, CultureInfo Culture)
        {
            // ForceParams must run before any flag test below.
            ForceParams();
            string bSqlReq = "";
            string noEnt = GetNoEnt();
            ColumnsDesc.Clear();
            LevelsDesc.Clear();
            DetailsDesc.Clear();
			Description[Culture] = LoadPack.Translate(Culture, "Edition de Bons");
			RefTitle[Culture] = LoadPack.Translate(Culture, "Ligne");
            int lnOrder = 0;
            LevelParameter level = null;
            ColumnParameter newColumn = null;
            level = new LevelParameter();
            // Outermost hidden level, one group per currency, with no total; it takes row value 0.
            level.UID = "{NO_MONNAIE}";
            level.Order = lnOrder++;
            level.Type = ElementFieldType.NoCalculField;
            level.Title[Culture] = "";
            level.ProvideTotal = false;
            level.Visible = false;
            LevelsDesc.Add(level);
            bSqlReq += ", " + GetNoMonnaie();
            level = new LevelParameter();
            // Document level; its value is row index 1, which DataReader_DatasTraitment uses as
            // the EntInfos key.
            level.UID = "{NO_BON}";
            level.Order = lnOrder++;
            level.Type = ElementFieldType.NoCalculField;
            level.Title[Culture] = LoadPack.Translate(Culture, "Bon");
            level.ProvideTotal = true;
            level.GetLibelle += new LevelParameter.GetLibelleHandler(Level_GetLibelle);
            LevelsDesc.Add(level);
            string sSpecialRegroup = SpecialRegroupEnt();
            if (sSpecialRegroup != "")
            {
                bSqlReq += ", " + sSpecialRegroup;
            }
            else
            {
                bSqlReq += ", " + noEnt;
            }
            // Groups on "LINECODE-PRODUCT" in upper case; levelCodeProd_GetLibelle reads the part
            // before the first dash as a number, so the line code must be numeric.
            level = new LevelParameter();
            level.Order = lnOrder++;
            level.Type = ElementFieldType.NoCalculField;
            level.Title[Culture] = "";
            level.GetLibelle += new LevelParameter.GetLibelleHandler(levelCodeProd_GetLibelle);
            level.SortDescription = GetSort();
            LevelsDesc.Add(level);
            bSqlReq += ", ADDSTR(UPPER(" + GetCodeLigne() + "), '-', UPPER(" + GetProduit() + "))";
            level = new LevelParameter();
            level.Order = lnOrder++;
            level.Type = ElementFieldType.LevelNameAndData;
            FinishCodeLigneLevel(level);
            level.Title[Culture] = LoadPack.Translate(Culture, "Ligne");
            LevelsDesc.Add(level);
            bSqlReq += ", " + GetCodeLigne();
            //SURVEY
            GrTaillesSurveyParameter g = new GrTaillesSurveyParameter();
            g.LastLevelOnly = true;
            g.RepeatOnNewPage = true;
            SurveysDesc.Add(g);
            bSqlReq += ", taille.no_grille_taille";
            GetOtherSurvey(Culture, ref bSqlReq, SurveysDesc);
            //COLUMNS
            lnOrder = 0;
            newColumn = NewColumn(Culture, ref lnOrder, LoadPack.Translate(Culture, "RFS"), ElementFieldType.NoCalculField, VReportAgregatMode.Normal);
            newColumn.UID = "{RFS}";
            newColumn.ProvideTotal = false;
            ColumnsDesc.Add(newColumn);
            // The label request returns id, code and text; with FullRFS the text adds the
            // subfamily label after the code, otherwise it is the code alone.
            if ((Params & ParamMvtEdition.FullRFS) > 0)
            {
                newColumn.LibRequest = "SELECT no_sous_famille, code_rfs, ADDSTR(upper(code_rfs), '-', ucfirst(libelle)) FROM sous_famille";
            }
            else
            {
                newColumn.LibRequest = "SELECT no_sous_famille, code_rfs, code_rfs FROM sous_famille";
            }
            bSqlReq += ", " + GetRFS();
            if ((Params & ParamMvtEdition.Marque) > 0)
            {
                newColumn = NewColumn(Culture, ref lnOrder, LoadPack.Translate(Culture, "Marque"), ElementFieldType.NoCalculField, VReportAgregatMode.Normal);
                newColumn.UID = "{MARQUE}";
                newColumn.ProvideTotal = false;
                ColumnsDesc.Add(newColumn);
                newColumn.LibRequest = "SELECT no_marque, '', ucfirst(nom) FROM marque";
                bSqlReq += ", " + GetMarque();
            }
            // The Modèle column label is the model code followed by the level labels; with LibCats
            // the category labels follow as well, and LibMod and LibCrit stack the model and
            // criterion labels on top.
            newColumn = NewColumn(Culture, ref lnOrder, LoadPack.Translate(Culture, "Modèle"), ElementFieldType.NoCalculField, VReportAgregatMode.Normal);
            newColumn.UID = "{NO_CRITMOD}";
            newColumn.NormalStyle.TextStyle = FontStyle.Bold;
            newColumn.ProvideTotal = false;
            string strConcat = string.Empty;
            if ((Params & ParamMvtEdition.LibCats) > 0)
            {
                strConcat = "ADDSTR(UPPER(m.code_modele), '-', ADDSTR(n1.libelle,' ', ADDSTR(n2.libelle, ' ', ADDSTR(n3.libelle, ' ', ADDSTR(n4.libelle, ' ', ADDSTR(c1.libelle,' ', ADDSTR(c2.libelle, ' ', ADDSTR(c3.libelle, ' ', c4.libelle))))))))";
                if ((Params & ParamMvtEdition.LibMod) > 0)
                {
                    strConcat = "EMPILESTR(" + strConcat + ", m.libelle)";
                }
                if ((Params & ParamMvtEdition.LibCrit) > 0)
                {
                    strConcat = "EMPILESTR(" + strConcat + ", c.libelle)";
                }
                newColumn.LibRequest = "SELECT no_critmod, '', " + strConcat + " FROM critmod AS c LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = c.no_niveau1) LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = c.no_niveau2) LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = c.no_niveau3) LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = c.no_niveau4)";
                newColumn.LibRequest += " LEFT JOIN categorie1 AS c1 ON (c1.no_categorie1 = m.no_categorie1) LEFT JOIN categorie2 AS c2 ON (c2.no_categorie2 = m.no_categorie2) LEFT JOIN categorie3 AS c3 ON (c3.no_categorie3 = m.no_categorie3) LEFT JOIN categorie4 AS c4 ON (c4.no_categorie4 = m.no_categorie4)";
            }
            else
            {
                strConcat = "ADDSTR(UPPER(m.code_modele), '-', ADDSTR(n1.libelle,' ', ADDSTR(n2.libelle, ' ', ADDSTR(n3.libelle, ' ', n4.libelle))))";
                if ((Params & ParamMvtEdition.LibMod) > 0)
                {
                    strConcat = "EMPILESTR(" + strConcat + ", m.libelle)";
                }
                if ((Params & ParamMvtEdition.LibCrit) > 0)
                {
                    strConcat = "EMPILESTR(" + strConcat + ", c.libelle)";
                }
                newColumn.LibRequest = "SELECT no_critmod, '', " + strConcat + " FROM critmod AS c LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = c.no_niveau1) LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = c.no_niveau2) LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = c.no_niveau3) LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = c.no_niveau4)";
            }
            // The quarantine request lists every critmod whose own or model quarantine flag is
            // non-zero.
            newColumn.QuaRequest = "SELECT no_critmod FROM critmod AS c LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) WHERE c.quarantaine <> 0 OR m.quarantaine <> 0";
            // Records the index the Modèle column is about to take, because Count is read before
            // Add.
            AutoSizeableColumn = ColumnsDesc.Count;
            ColumnsDesc.Add(newColumn);
            bSqlReq += ", " + GetProduit();
            GetOtherDatas(Culture, ref bSqlReq, ref lnOrder, ColumnsDesc);
            // Total quantity, broken down by size through a detail element; the SQL adds the size
            // and then the quantity divided by d.metriqueqte.
            newColumn = NewColumn(Culture, ref lnOrder, LoadPack.Translate(Culture, "Quantités"), ElementFieldType.Number, VReportAgregatMode.Total);
            ColumnsDesc.Add(newColumn);
            newColumn.DetailsElement = new DetailParameter();
            // The price columns below reuse this detail UID, so they share the same size breakdown
            // as the quantities.
            newColumn.DetailsElement.UID = "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}";
            newColumn.DetailsElement.Title[Culture] = LoadPack.Translate(Culture, "Taille");
            newColumn.DetailsElement.Type = ElementFieldType.LevelNameAndData;
            bSqlReq += ", " + GetTaille();
            bSqlReq += ", " + GetQte() + " / d.metriqueqte";
            // Hidden mean column; its UID is kept in SqlUID so that the per-size price columns
            // show a line only when this value equals 1.
            newColumn = NewColumn(Culture, ref lnOrder, LoadPack.Translate(Culture, "PM"), ElementFieldType.Money, VReportAgregatMode.Mean);
            newColumn.Visible = false;
            ColumnsDesc.Add(newColumn);
            bSqlReq += ", " + GetPM();
            string SqlUID = newColumn.UID;
            VReportAgregatMode agrregatDetailAny = VReportAgregatMode.Total;
            // The composite price components below therefore all aggregate as means.
            agrregatDetailAny = VReportAgregatMode.Mean;
            // PAUHT adds two columns. The first is the per-size unit price, shown under the PM
            // condition. The second derives a unit price from three values: total price, scaled
            // unit price and quantity. For example, a total of 300 over a quantity of 12 gives 25,
            // and a quantity of 0 or null falls back to the unit price.
            if ((Params & ParamMvtEdition.PAUHT) > 0 && CanShowPA())
            {
                newColumn = NewColumn(Culture, ref lnOrder, LoadPack.Translate(Culture, "PAUHT"), ElementFieldType.Money, VReportAgregatMode.Mean);
                ColumnsDesc.Add(newColumn);
                newColumn.ShowLineMultiColumnsCondition.IsActive = true;
                newColumn.ShowLineMultiColumnsCondition.Operand1 = SqlUID;
                newColumn.ShowLineMultiColumnsCondition.Operator = ConditionOperator.Equal;
                newColumn.ShowLineMultiColumnsCondition.Operand2 = "1";
                newColumn.DetailsElement = new DetailParameter();
                newColumn.DetailsElement.UID = "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}";
                newColumn.DetailsElement.Title[Culture] = LoadPack.Translate(Culture, "Taille");
                newColumn.DetailsElement.Type = ElementFieldType.LevelNameAndData;
                bSqlReq += ", " + GetTaille();
                bSqlReq += ", " + GetPA() + " * d.metriqueqte";
                newColumn = NewColumn(Culture, ref lnOrder, LoadPack.Translate(Culture, "PAUHT"), ElementFieldType.Money, VReportAgregatMode.Mean);
                newColumn.Composantes = new ColumnComposanteParameter[] { new ColumnComposanteParameter(ElementFieldType.Money), new ColumnComposanteParameter(ElementFieldType.Money), new ColumnComposanteParameter(ElementFieldType.Number) };
                newColumn.Composantes[0].AgregatMode = agrregatDetailAny;
                newColumn.Composantes[0].RestrictAgregat();
                newColumn.Composantes[1].AgregatMode = agrregatDetailAny;
                newColumn.Composantes[1].RestrictAgregat();
                newColumn.Composantes[2].AgregatMode = agrregatDetailAny;
                newColumn.Composantes[2].RestrictAgregat();
                newColumn.Formula = "(nombre[2] == 0 || nombre[2] == null)?nombre[1]:(nombre[0]/nombre[2])";
                newColumn.FormulaHandleNull = true;
                ColumnsDesc.Add(newColumn);
                // The three expressions line up with components 0, 1 and 2 of the formula: total,
                // unit price and quantity.
                bSqlReq += ", " + GetTPA() + ", " + GetPA() + " * d.metriqueqte, " + GetQte() + " / d.metriqueqte";
            }
            // Same two-column pattern as PAUHT for the sale price. The per-size detail scales
            // GetPV by d.metriquepv, while the composite components scale it by d.metriqueqte.
            if ((Params & ParamMvtEdition.PVUHT) > 0)
            {
                newColumn = NewColumn(Culture, ref lnOrder, LoadPack.Translate(Culture, "PVUTTC"), ElementFieldType.Money, VReportAgregatMode.Mean);
                newColumn.NormalStyle.TextStyle = FontStyle.Italic;
                ColumnsDesc.Add(newColumn);
                newColumn.ShowLineMultiColumnsCondition.IsActive = true;
                newColumn.ShowLineMultiColumnsCondition.Operand1 = SqlUID;
                newColumn.ShowLineMultiColumnsCondition.Operator = ConditionOperator.Equal;
                newColumn.ShowLineMultiColumnsCondition.Operand2 = "1";
                newColumn.DetailsElement = new DetailParameter();
                newColumn.DetailsElement.UID = "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}";
                newColumn.DetailsElement.Title[Culture] = LoadPack.Translate(Culture, "Taille");
                newColumn.DetailsElement.Type = ElementFieldType.LevelNameAndData;
                bSqlReq += ", " + GetTaille();
                bSqlReq += ", " + GetPV() + " * d.metriquepv";
                newColumn = NewColumn(Culture, ref lnOrder, LoadPack.Translate(Culture, "PVUTTC"), ElementFieldType.Money, VReportAgregatMode.Mean);
                newColumn.UID = "{PVU}";
                newColumn.NormalStyle.TextStyle = FontStyle.Italic;
                newColumn.Composantes = new ColumnComposanteParameter[] { new ColumnComposanteParameter(ElementFieldType.Money), new ColumnComposanteParameter(ElementFieldType.Money), new ColumnComposanteParameter(ElementFieldType.Number) };
                newColumn.Composantes[0].AgregatMode = agrregatDetailAny;
                newColumn.Composantes[0].RestrictAgregat();
                newColumn.Composantes[1].AgregatMode = agrregatDetailAny;
                newColumn.Composantes[1].RestrictAgregat();
                newColumn.Composantes[2].AgregatMode = agrregatDetailAny;
                newColumn.Composantes[2].RestrictAgregat();
                newColumn.Formula = "(nombre[2] == 0 || nombre[2] == null)?nombre[1]:(nombre[0]/nombre[2])";
                newColumn.FormulaHandleNull = true;
                ColumnsDesc.Add(newColumn);
                bSqlReq += ", " + GetTPV() + ", " + GetPV() + " * d.metriqueqte, " + GetQte() + " / d.metriqueqte";
            }
            // Same pattern for the promotional price; the total is quantity times GetPVS, and the
            // unit value is GetPVS unscaled.
            if ((Params & ParamMvtEdition.PrixPromo) > 0)
            {
                newColumn = NewColumn(Culture, ref lnOrder, LoadPack.Translate(Culture, "Promo TTC"), ElementFieldType.Money, VReportAgregatMode.Mean);
                newColumn.NormalStyle.TextStyle = FontStyle.Italic;
                ColumnsDesc.Add(newColumn);
                newColumn.ShowLineMultiColumnsCondition.IsActive = true;
                newColumn.ShowLineMultiColumnsCondition.Operand1 = SqlUID;
                newColumn.ShowLineMultiColumnsCondition.Operator = ConditionOperator.Equal;
                newColumn.ShowLineMultiColumnsCondition.Operand2 = "1";
                newColumn.DetailsElement = new DetailParameter();
                newColumn.DetailsElement.UID = "{bf3f6e05-8e02-4246-bee7-3e7713b55e17}";
                newColumn.DetailsElement.Title[Culture] = LoadPack.Translate(Culture, "Taille");
                newColumn.DetailsElement.Type = ElementFieldType.LevelNameAndData;
                bSqlReq += ", " + GetTaille();
                bSqlReq += ", " + GetPVS();
                newColumn = NewColumn(Culture, ref lnOrder, LoadPack.Translate(Culture, "Promo TTC"), ElementFieldType.Money, VReportAgregatMode.Mean);
                newColumn.UID = "{PVS}";
                newColumn.NormalStyle.TextStyle = FontStyle.Italic;
                newColumn.Composantes = new ColumnComposanteParameter[] { new ColumnComposanteParameter(ElementFieldType.Money), new ColumnComposanteParameter(ElementFieldType.Money), new ColumnComposanteParameter(ElementFieldType.Number) };
                newColumn.Composantes[0].AgregatMode = agrregatDetailAny;
                newColumn.Composantes[0].RestrictAgregat();
                newColumn.Composantes[1].AgregatMode = agrregatDetailAny;
                newColumn.Composantes[1].RestrictAgregat();
                newColumn.Composantes[2].AgregatMode = agrregatDetailAny;
                newColumn.Composantes[2].RestrictAgregat();
                newColumn.Formula = "(nombre[2] == 0 || nombre[2] == null)?nombre[1]:(nombre[0]/nombre[2])";
                newColumn.FormulaHandleNull = true;
                ColumnsDesc.Add(newColumn);
                bSqlReq += ", " + GetQte() + " * " + GetPVS() + ", " + GetPVS() + ", " + GetQte() + " / d.metriqueqte";
            }
            // The PAHT and PVTTC totals are single summed columns with one SQL value each.
            if ((Params & ParamMvtEdition.PAHT) > 0 && CanShowPA())
            {
                newColumn = NewColumn(Culture, ref lnOrder, LoadPack.Translate(Culture, "Total PAHT"), ElementFieldType.Money, VReportAgregatMode.Total);
                ColumnsDesc.Add(newColumn);
                bSqlReq += ", " + GetTPA();
            }
            if ((Params & ParamMvtEdition.PVTTC) > 0)
            {
                newColumn = NewColumn(Culture, ref lnOrder, LoadPack.Translate(Culture, "Total PVTTC"), ElementFieldType.Money, VReportAgregatMode.Total);
                newColumn.UID = "{PVTU}";
                newColumn.NormalStyle.TextStyle = FontStyle.Italic;
                ColumnsDesc.Add(newColumn);
                bSqlReq += ", " + GetTPV();
            }
            // Markup column built without NewColumn, so its order is incremented by hand. The
            // components are total sale, total purchase, unit sale and unit purchase. With totals
            // 500 and 200 it shows 2.5; when the purchase total is 0 or null it uses the unit
            // prices instead, for example 50 / 20 = 2.5.
            if ((Params & ParamMvtEdition.Mult) > 0 && CanShowPA())
            {
                newColumn = new ColumnParameter();
                newColumn.Type = ElementFieldType.MeanOrCalcField;
                newColumn.Composantes = new ColumnComposanteParameter[] { new ColumnComposanteParameter(ElementFieldType.Money), new ColumnComposanteParameter(ElementFieldType.Money), new ColumnComposanteParameter(ElementFieldType.Money), new ColumnComposanteParameter(ElementFieldType.Money) };
                newColumn.Composantes[0].AgregatMode = agrregatDetailAny;
                newColumn.Composantes[1].AgregatMode = agrregatDetailAny;
                newColumn.Composantes[2].AgregatMode = agrregatDetailAny;
                newColumn.Composantes[3].AgregatMode = agrregatDetailAny;
                newColumn.Formula = "(nombre[1] == 0 || nombre[1] == null)?(nombre[2]/nombre[3]):(nombre[0]/nombre[1])";
                newColumn.Order = lnOrder++;
                newColumn.ClearZeros = true;
                newColumn.Title[Culture] = LoadPack.Translate(Culture, "Mult.");
                ColumnsDesc.Add(newColumn);
                bSqlReq += ", " + GetTPV();
                bSqlReq += ", " + GetTPA();
                bSqlReq += ", " + GetPV() + " * d.metriquepv";
                bSqlReq += ", " + GetPA() + " * d.metriqueqte";
            }
            bSqlReq += AddSomeColumns(ref lnOrder, Culture, this);
            // Substring(1) drops the leading comma of the first expression, and "WHERE True" lets
            // each later condition start with " AND".
            bSqlReq = "SELECT" + bSqlReq.Substring(1) + " FROM " + GetFromClause() + " WHERE True ";
            // GetQte is compared with 0 here, so with the default '' literal a subclass must
            // override GetQte for this condition to make sense.
            if ((Params & ParamMvtEdition.DoNotFilterLowQty) == ParamMvtEdition.DoNotFilterLowQty)
            {
                string s = DoNotFilterQtyOnFlag();
                if (!string.IsNullOrEmpty(s))
                {
                    bSqlReq += " AND (" + GetQte() + " <> 0 OR (" + s + "))";
                }
                else
                {
                    bSqlReq += " AND (" + GetQte() + " <> 0)";
                }
            }
            var bwhr = "";
            // The IN list content comes from GetNoEntFilter and is applied to the document
            // expression, not to SpecialRegroupEnt.
            if (NoBons != null && NoBons.Length > 0)
            {
                // Each part starts with " OR ", and Substring(4) below removes the first one. A
                // null or empty NoBons array adds no document condition.
                bwhr += " OR " + noEnt + " IN (" + GetNoEntFilter(NoBons) + ")";
            }
            if (bwhr.Length > 0)
                bSqlReq += " AND (" + bwhr.Substring(4) + ")";
            if (SqlAddWhere.Length > 0)
                bSqlReq += " AND (" + SqlAddWhere + ")";
            // The quarantine method is set before FilterQuery so the filter does not look for
            // quarantined items, and the filter is given the query built so far; an empty result
            // adds nothing.
            if (Filter != null)
            {
                Filter.RAWFilter.QuarantineMethod = Filters.Extractor.Filters.QuarantineState.NoQuarantineSeek;
                Filter.FilterQuery(bSqlReq);
                string bWhere = Filter.SQLFilter;
                if (bWhere.Length > 0)
                    bSqlReq += " AND (" + bWhere + ")";
            }
            // ORDER BY comes last, after every WHERE addition.
            return bSqlReq + " ORDER BY " + GetOrderBy();
        }

        /// <summary>
        /// A single ascending descriptor with an empty name, used to sort the code-product level.
        /// </summary>
        protected virtual DataSetSorter GetSort()
        {
            return new DataSetSorter(new DataSetSorter.Descriptor("", ReportSortOrder.Asc));
        }

		/// <summary>
		/// Document level label: the raw key with empty text.
		/// </summary>
		private void Level_GetLibelle(ElementParameter Source, object Data, ref ElementParameter.ElementLib Libelle)
        {
            Libelle = new ElementParameter.ElementLib(Data, "");
        }
        /// <summary>
        /// Splits only at the first dash: "0042-AB-1" gives the key 42 and the text "0042-AB-1".
        /// When Data is not a string, Libelle is left as the caller passed it.
        /// </summary>
        private void levelCodeProd_GetLibelle(ElementParameter Source, object Data, ref ElementParameter.ElementLib Libelle)
        {
            UInt64 lib = 0;
            if (Data != null && Data is string)
            {
                lib = Convert.ToUInt64(((string)Data).Split(new char[] { '-' }, 2)[0]);
                Libelle = new ElementParameter.ElementLib((object)lib, (string)Data);
            }
        }

        /// <summary>
        /// Registers three progress steps; OnBuild switches between them by their index 0, 1 or 2.
        /// </summary>
        public override void OnCreateTraitment(ProgressTraitment TraitmentToUpdate)
        {
            TraitmentToUpdate.Title = LoadResources.LoadPack.StringFormat("Edition des {0}", this);
            TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Chargement des données"), LoadPack.Translate("Téléchargement des informations et construction des bons..."), false));
            TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Informations de bons"), LoadPack.Translate("Les informations complémentaires tels que les frais, les adresses et les noms sont téléchargées depuis serveur"), false));
            TraitmentToUpdate.Stats.AddStep(new ProgressStep(LoadPack.Translate("Mise en forme des données"), LoadPack.Translate("Les données collectées sont triées et mises en forme pour vous être présentées"), false));
        }
		/// <summary>
		/// The order is required: the query and descriptors are built first, then the rows are
		/// read, which fills the EntInfos keys, then the entity details are fetched for those keys,
		/// and the currencies are loaded last.
		/// </summary>
		protected override DataSet OnBuild(ContexteMetier ctx, CultureInfo RenderCulture)
        {
            ProgressTraitment TraitmentToUpdate = ctx.ProgressTraitment;
            TraitmentToUpdate.Stats.ChangeToStep(0, 3);
            Options |= ReportOptions.HaveEmbededPictures;
            base.SetName(LoadPack.StringFormat("Edition des {0}", this));
            // Modification des options du rapport pour le formattage de bon commande
            Options &= ~(ReportOptions.QtyOmmitZeroForSurveys | ReportOptions.QtyOmmitDisplayIfOneColumn | ReportOptions.UnlimitedLineSize | ReportOptions.SoustartQtyOnZeroForSurveys);
            // Built for the render culture, so titles and translated labels follow that culture.
            string sqlbon = ConstructSqlQuery(TraitmentToUpdate, RenderCulture);
            TraitmentToUpdate.Stats.CurrentNbMade++;
            DataSet d1 = new DataSet(ctx, this, RenderCulture);
            TraitmentToUpdate.Stats.CurrentNbMade++;
            // ContextData carries the DataSet to DataReader_DatasTraitment, which casts it back.
            SQLDirectReader SqlDataBonReader = new SQLDirectReader(ctx.Pool, sqlbon);
            SqlDataBonReader.ContextData = d1;
            SqlDataBonReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(DataReader_DatasTraitment);
            SqlDataBonReader.Execute(TraitmentToUpdate);
            TraitmentToUpdate.Stats.ChangeToStep(2, 2);
            TraitmentToUpdate.Stats.CurrentNbMade++;
            // Skipped when no row was read, so no entity query runs for an empty result.
            if (EntInfos.Count > 0)
            {
                var neid = SpecialRegroupEnt();
                if (neid == "")
                    neid = GetNoEnt();
                // The key is aliased "no" so that column 0 is the EntInfos key. Values from this
                // query must be equal, as objects, to those read by the main query, or EntInfos[k]
                // throws in the handler.
                var queries = SQLQuery.GetQueriesForWhere("SELECT DISTINCT " + neid + @" AS no, " + GetEntInfos() + " WHERE {0}", neid, EntInfos.Keys);
                SQLDirectReader entReader = new SQLDirectReader(ctx.Pool, queries);
                entReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(EntDataReader_DatasTraitment);
                entReader.Execute(TraitmentToUpdate);
            }
            // Cleared on every build; when NoMonnaie repeats, the first currency read is kept.
            _Monnaies.Clear();
            foreach (var m in InfosMonnaie.CreateFromBase(TraitmentToUpdate, ctx.Pool))
            {
                if (!_Monnaies.ContainsKey(m.NoMonnaie))
                    _Monnaies.Add(m.NoMonnaie, m);
            }
            TraitmentToUpdate.Stats.ChangeToStep(1, 2);
            TraitmentToUpdate.Stats.CurrentNbMade++;
            return d1;
        }

        /// <summary>
        /// Throws KeyNotFoundException for a currency not loaded, including any call made before
        /// OnBuild.
        /// </summary>
        public InfosMonnaie GetMonnaie(string noMonnaie)
        {
            return _Monnaies[noMonnaie];
        }

        /// <summary>
        /// Per row, column 0 is the document key and every column, "no" included, is stored under
        /// its name, with DBNull turned into "". Only the first value of a name is kept, except
        /// "code", which collects formatted codes across rows. For example, 16385 and 16386 give
        /// "1-000001, 2-000001".
        /// </summary>
        private void EntDataReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                var k = SqlDataResult.DataReader.GetValue(0);
                for (int i = 0; i < SqlDataResult.DataReader.FieldCount; i++)
                {
                    var data = SqlDataResult.DataReader.GetValue(i);
                    if (data is System.DBNull || data == null)
                    {
                        data = "";
                    }
                    var name = SqlDataResult.DataReader.GetName(i);
                    if (name != "code")
                    {
                        if (!EntInfos[k].ContainsKey(name))
                            EntInfos[k].Add(name, data);
                    }
                    else
                    {
                        if (!EntInfos[k].ContainsKey(name))
                            EntInfos[k].Add(name, FormatCode(data));
                        else
                            EntInfos[k][name] += ", " + FormatCode(data);
                    }
                }
            }
        }

        /// <summary>
        /// One buffer sized by NbDataWaited is filled for each row; EntInfos is cleared at the
        /// start of each call, and every distinct value of column 1 gets an empty entry.
        /// </summary>
        private void DataReader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            DataSet d1 = Reader.ContextData as DataSet;
            object[] actlDatas = new object[d1.NbDataWaited];
            EntInfos.Clear();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                SqlDataResult.DataReader.GetValues(actlDatas);
                d1.AddData(actlDatas);
                if (!EntInfos.ContainsKey(actlDatas[1]))
                    EntInfos.Add(actlDatas[1], new Dictionary<string, object>());
            }
        }

        /// <summary>
        /// Documents are laid out by PFormatBon.
        /// </summary>
        public override VReportFormater CreateDefaultFormater()
        {
            return new PFormatBon(this);
        }

        /// <summary>
        /// Description of TypeBon; OnBuild and OnCreateTraitment put it into "Edition des {0}".
        /// </summary>
        public override string ToString()
        {
            return EnumDescription.ReturnDescription(_TypeBon);
        }

        #region Classes de configuration
        /// <summary>
        /// Survey set, like the size grid, to appear at the last level only and to repeat on each
        /// new page.
        /// </summary>
        public class SurveyDateLiv : SurveyParameter
        {
            public SurveyDateLiv()
            {
                LastLevelOnly = true;
                RepeatOnNewPage = true;
            }
        }

        /// <summary>
        /// Store columns whose aliases are the store alias plus a suffix, so alias "m" gives mcode,
        /// mnom, msoc (company name) and so on. Two stores in one query therefore get distinct
        /// names in EntInfos.
        /// </summary>
        protected static string GenerateSQLForMag(string alias_mag, string alias_soc, string alias_pays)
        {
            return alias_mag + ".code_magasin AS " + alias_mag + "code, " + alias_mag + ".nom AS " + alias_mag + "nom, " + alias_soc + ".nom AS " + alias_mag + "soc, " + alias_mag + ".adresse1 AS " + alias_mag + "adr1, " + alias_mag + ".adresse2 AS " + alias_mag + "adr2, " + alias_mag + ".adresse3 AS " + alias_mag + "adr3, " + alias_mag + ".code_postal AS " + alias_mag + "cp, " + alias_mag + ".ville AS " + alias_mag + "city, " + alias_pays + ".province AS " + alias_mag + "province, " +
                   alias_pays + ".pays AS " + alias_mag + "country, " + alias_mag + ".tel1 AS " + alias_mag + "tel1, " + alias_mag + ".fax AS " + alias_mag + "fax, " + alias_mag + ".mail1 AS " + alias_mag + "mail";
        }

        /// <summary>
        /// Company columns named like GenerateSQLForMag's, with the company alias as prefix; the
        /// country and province come from alias_pays.
        /// </summary>
        protected static string GenerateSQLForSoc(string alias_soc, string alias_pays)
        {
            return alias_soc + ".nom AS " + alias_soc + "nom, " + alias_soc + ".adresse1 AS " + alias_soc + "adr1, " + alias_soc + ".adresse2 AS " + alias_soc + "adr2, " + alias_soc + ".adresse3 AS " + alias_soc + "adr3, " + alias_soc + ".code_postal AS " + alias_soc + "cp, " + alias_soc + ".ville AS " + alias_soc + "city, " + alias_pays + ".province AS " + alias_soc + "province, " +
                   alias_pays + ".pays AS " + alias_soc + "country, " + alias_soc + ".tel1 AS " + alias_soc + "tel1, " + alias_soc + ".fax AS " + alias_soc + "fax, " + alias_soc + ".siret AS " + alias_soc + "mail";
        }
        #endregion
    }
}
