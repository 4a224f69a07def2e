/*
 * Builds the totals of a cash register closing report (Z) over a filtered period. Load fills
 * eleven SQL queries tagged with UIDs 0 to 10, hands them to an SQLDirectReader, and one handler
 * dispatches each result set by its UID. Query 0 fills the store map _Magasins, which
 * GetPageResult and the later handlers look up, so the other results depend on it being read
 * first. Each other handler adds its rows to Totalisation, the grand total, and, when doDetails is
 * set, to a PageResult per date, store and register kept in Details, or to one shared page when
 * regrouping. All queries share one filter component, and the order of the ResetPreciseTableToUse
 * and PreciseTableToUse calls between them decides how each query is filtered.
 */
using System;
using System.Data;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

using DalvaFen;
using RepGestionSQL;

using Filters;

using TemplateObjet;
using TemplateObjet.ParamsControl;
using TemplateObjet.API;

using LoadResources;
using logger;

namespace EditionsSpec.Brouillard
{
    //nouveau zcaisse avec filtres
	public class ZCaisse
	{
		/// <summary>
		/// Mask selecting the payment-type part of a payment flag; the masked value is compared
		/// with FLAGS_FRAIS_DE_CAISSE, FLAGS_ESPECE, FLAGS_CHEQUE, FLAGS_BANCAIRE and
		/// FLAGS_A_CAISSE as whole values, not as single bits.
		/// </summary>
		private const int MASQUE_FLAGS_REGLEMENT = 133693440;
		/// <summary>
		/// If any bit of this mask is set in a payment flag, handler 6 skips that payment entirely,
		/// in both passes.
		/// </summary>
		private const int MASQUE_FLAGS_HORS_CAISSE = 2013265920;
		private const int FLAGS_FRAIS_DE_CAISSE = 1048576;
		private const int FLAGS_ESPECE = 2097152;
		private const int FLAGS_CHEQUE = 2621440;
		private const int FLAGS_BANCAIRE = 3145728;
		private const int FLAGS_A_CAISSE = 5767168;
		/// <summary>
		/// Single bit: a payment carrying it is grouped per store second currency, under the key
		/// payment number plus "-" plus currency name.
		/// </summary>
		private const int FLAG_DEVISE = 256;
		/// <summary>
		/// Single bit: a payment carrying it is counted as a register discount whatever its masked
		/// type.
		/// </summary>
		private const int FLAG_REMISE_CAISSE = 4096;

		/// <summary>
		/// Held for the whole of Load, so two loads on the same instance never interleave their
		/// clearing and accumulation.
		/// </summary>
		private readonly object _Mutex = new object();

		/// <summary>
		/// Stores read by query 0, keyed by store number; GetPageResult returns null for any store
		/// missing here, so rows of such stores reach no detail page.
		/// </summary>
		private readonly Dictionary<string, InfoMagasin> _Magasins = new Dictionary<string, InfoMagasin>();

		/// <summary>
		/// Every row of query 0 overwrites this, so it keeps the main currency name of the last
		/// store row read.
		/// </summary>
		public string NomMonnaies = "";
		/// <summary>
		/// The handlers for queries 1 to 8 add to this directly on each row; handlers 9 and 10 add
		/// to it only when a row finds no detail page.
		/// </summary>
		public readonly PageResult Totalisation = new PageResult();
		/// <summary>
		/// Detail pages keyed by date, store and register; filled only when doDetails is set, and
		/// holding at most one entry when _ReGroupe is set.
		/// </summary>
		public readonly Dictionary<DateMagCaisseIndex, PageResult> Details = new Dictionary<DateMagCaisseIndex, PageResult>();

		/// <summary>
		/// When set, GetPageResult maps every row to one fixed key, so all detail rows share a
		/// single page for the whole period.
		/// </summary>
		private bool _ReGroupe;
		private IParamsValues _UserParams;
		private CultureInfo _RenderCulture;
		private FilterComponent _Filter;

        // champs remplis par le constructeur recevant directement les paramètres
        private int     _caisse_deb;
        private int     _caisse_fin;
        
        // booleans
        public bool RemiseBanque;
        public bool RemiseEs;
        public bool Bons;
        /// <summary>
        /// Read by GetPageResult and by the two-pass loops of handlers 6 and 7; when false, no
        /// detail page is created.
        /// </summary>
        public bool doDetails;
        
        /// <summary>
        /// Recomputed on each read from the "Date.Vte" date filter; without a filter, or without
        /// that date filter, it falls back to the current time.
        /// </summary>
        public DateTime DateDeb
        {
            get
            {
                if (_Filter == null) return DateTime.Now;

                var f = _Filter.GetRawDateFilter("Date.Vte");
                if (f == null) return DateTime.Now;

                return f.Date.CalculDateDebut();
            }
        }

        /// <summary>
        /// End of the period from the same "Date.Vte" filter, with the same fallback to the current
        /// time.
        /// </summary>
        public DateTime DateFin
        {
            get
            {
                if (_Filter == null) return DateTime.Now;
                var f = _Filter.GetRawDateFilter("Date.Vte");
                if (f == null) return DateTime.Now;

                return f.Date.CalculDateFin();
            }
        }

        /// <summary>
        /// Only the constructor taking explicit bounds sets this; after the filter constructor
        /// alone it stays 0.
        /// </summary>
        public int CaisseDeb
        {
        	get
        	{
        		return _caisse_deb;
        	}
        }

        public int CaisseFin
        {
        	get
        	{
        		return _caisse_fin;
        	}
        }

        /// <summary>
        /// True when there is no filter, no "Caisse" filter, or that filter has no active
        /// condition.
        /// </summary>
        public bool AllCaisse
        {
            get
            {
                if (_Filter == null) return true;
                var f = _Filter.GetRawFilter("Caisse");
                if (f == null) return true;

                return !f.HaveActiveFilter();
            }
        }

        public CultureInfo RenderCulture
        {
            get { return _RenderCulture; }
        }

        public FilterComponent Filter
        {
            get { return _Filter; }
        }

        public IParamsValues UserParams
        {
            get { return _UserParams; }
        }

        /// <summary>
        /// Only stores the settings; no data is read until Load. The caisse bounds stay 0 on this
        /// path.
        /// </summary>
        public ZCaisse(IParamsValues UserParams, CultureInfo RenderCulture, FilterComponent Filter, bool Details, bool RemiseBanque, bool Bons, bool RemiseBanqueEs, bool ReGroupe = false)
        {
            _UserParams = UserParams;
            _RenderCulture = RenderCulture;
            _Filter = Filter;

            this.RemiseBanque = RemiseBanque;
            this.doDetails = Details;
            this.Bons = Bons;
            this.RemiseEs = RemiseBanqueEs;
            _ReGroupe = ReGroupe;
        }

        /// <summary>
        /// charge les données avec une nouvelle instance
        /// </summary>
        public ZCaisse(ISqlConnectionsPool Lieur, IParamsValues UserParams, CultureInfo RenderCulture, bool Details, bool RemiseBanque, bool Bons,
        DateTime DateDeb, DateTime DateFin, bool AllCaisse, int CaisseDeb, int CaisseFin, IEnumerable<string> Mags, bool RemiseBanqueEs) :
        this(UserParams, RenderCulture, FilterComponent.CreateForEntvte(Lieur, UserParams, DateDeb, DateFin, AllCaisse, CaisseDeb, CaisseFin, Mags), Details, RemiseBanque, Bons, RemiseBanqueEs)
        {
        	// Kept only to answer CaisseDeb and CaisseFin; the register restriction used by the
        	// queries is the one built into the filter by CreateForEntvte. This path does not pass
        	// ReGroupe, so it is false.
        	_caisse_deb = CaisseDeb;
        	_caisse_fin = CaisseFin;
        }


		/// <summary>
		/// Runs the whole load under _Mutex: it clears earlier results, builds the eleven queries,
		/// then Execute reads every result set through the handler attached below. Lieur supplies
		/// the connections and LoadTraitment is passed on to Execute.
		/// </summary>
		public void Load(ProgressTraitment LoadTraitment, ISqlConnectionsPool Lieur)
		{
			// Ids of footfall rows already counted by handler 8; created anew on each load so ids
			// from an earlier load do not block counting.
			HashSet<long> hcompter;

			lock (_Mutex)
			{
				_UserParams = UserParams;
				_RenderCulture = RenderCulture;

				// Apart from what Clear itself leaves, oldno_ligvte, fontCaisse and remiseBanque
				// of Totalisation are not reset either, so they carry over until overwritten.
				Totalisation.Clear();
				Details.Clear();

				// Lower bound for query 3 only: when the period starts on a Monday it moves back
				// one day to the Sunday before; the other queries use the filter dates as they
				// are.
				DateTime Date1 = DateDeb;
				if (DateDeb.DayOfWeek == DayOfWeek.Monday)
					Date1 = Date1.AddDays(-1);

				
				//Requetes
				SQLSelectQuery[] Q = new SQLSelectQuery[] {
					new SQLSelectQuery(0), new SQLSelectQuery(1), new SQLSelectQuery(2), new SQLSelectQuery(3),
					new SQLSelectQuery(4), new SQLSelectQuery(5), new SQLSelectQuery(6), new SQLSelectQuery(7),
					new SQLSelectQuery(8), new SQLSelectQuery(9), new SQLSelectQuery(10)
				};
				// Each block ends with i++, and the query in slot i was created with UID i, so the
				// blocks must stay in this order for each to fill the query its handler expects.
				int i = 0;

				// Query 0: the store joined to its sale headers, so one store can repeat over many
				// rows; columns 0 to 5 are the currency names and numbers, the handler expects
				// ChampSqlMagasin to yield columns 6 to 10, and column 11 is the store number.
				Q[i].AddSelectField("m1.nom", "m1.symbole", "m2.nom", "m2.symbole", "m.no_monnaies", "COALESCE(UPPER(m.no_double_monnaie), '')", 
				                    ProcedureFormatage.ChampSqlMagasin("m", "s"), "m.no_magasin");
                Q[i].FromClause = "magasin AS m LEFT JOIN societe AS s ON (m.no_societe = s.no_societe) " +
					"LEFT JOIN monnaies AS m1 ON(m1.no_monnaies = m.no_monnaies) " +
					"LEFT JOIN monnaies AS m2 ON(m2.no_monnaies = m.no_double_monnaie) " +
					"LEFT JOIN entvte AS e ON(e.no_magasin = m.no_magasin) ";
				Q[i].AddOrderByField("m.code_magasin");

				// Clears any table selection left from an earlier load before filtering query 0.
				Filter.ResetPreciseTableToUse();
				Filter.FilterQuery(Q[i].Query);
				Q[i].FiltersClause = Filter.SQLFilter;
				i++;


				// Query 1: per sale header, the count of distinct detail lines on sale lines that
				// are not cancelled and pass the flag and typevente tests (column 3), the
				// end-of-day and control values, and the count of sale lines (column 6).
				Q[i].AddSelectField("UPPER(e.date_vte)", "e.no_magasin", "e.caisse", "(SELECT COUNT(distinct d.no_ligvte) FROM ligvte AS l LEFT JOIN detvte as d USING(no_ligvte) WHERE l.no_entvte = e.no_entvte AND l.annulation = false and l.no_ligvteann is null and (l.flag & 3) = 0 and l.typevente != 1)", "e.findejournee", "e.controle", "COUNT(l.no_ligvte)");
				Q[i].FromClause = "ligvte AS l LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte)";
                // Drops any sale line having a payment whose masked type equals the register-fee
                // type; COALESCE turns a line without payments into false, so such a line is kept.
                Q[i].WhereClause = string.Format("COALESCE( (SELECT BOOL_OR(COALESCE(r.flag & {0}  = '{1}', false)) " +
				                                 "FROM modreg AS mr LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) " +
				                                 "WHERE  mr.no_ligvte = l.no_ligvte), false) = false",
				                                 MASQUE_FLAGS_REGLEMENT,
				                                 FLAGS_FRAIS_DE_CAISSE);

				// Queries 1 and 2 each set the magasin and entvte table selection before
				// FilterQuery reads the filter into SQLFilter.
				Filter.PreciseTableToUse("magasin", "entvte");
				Filter.FilterQuery(Q[i].Query);
				Q[i].FiltersClause = Filter.SQLFilter;
				i++;


				//1/9, Reg
				Q[i].AddSelectField("UPPER(e.date_vte)", "e.no_magasin", "e.caisse", "SUM(d.qt_vte)", "SUM(d.qt_vte * d.pv - d.pvt)", "SUM(d.pvt)", "d.qt_vte > 0", "d.statutvte", "l.no_entvte");
				// Query 2: per header, the quantity sum (column 3), the discount amount qt_vte *
				// pv - pvt (column 4), the net amount pvt (column 5) and the sale status (column
				// 7).
				Q[i].FromClause = "detvte As d LEFT JOIN ligvte AS l ON (d.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte)";


				Filter.PreciseTableToUse("magasin", "entvte");
				Filter.FilterQuery(Q[i].Query);
				Q[i].FiltersClause = Filter.SQLFilter;
				i++;

				//2/9, reg
				Q[i].AddSelectField("UPPER(e.date_vte)", "e.no_magasin", "e.caisse", "m.rg", "m.valeurdevise", "m.date_dif", "e.no_magasin");
				// Query 3: deferred and RG payments ordered by deferred date, limited to deferred
				// dates from Date1 to DateFin.
				Q[i].FromClause = "modreg AS m LEFT JOIN reglement AS r ON(r.no_reglement = m.no_reglement) LEFT JOIN ligvte AS l ON(m.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte)";
				Q[i].AddOrderByField("m.date_dif");
				Q[i].WhereClause = "m.date_dif >= '" + StringSQL.FormatSQLDate(Date1) + "' AND m.date_dif <= '" + StringSQL.FormatSQLDate(DateFin) + "'";

				// Query 3 gets its own table selection; the next block resets it before query 4.
				Filter.PreciseTableToUse("Date.Vte", "**aucunetable**");
				Filter.FilterQuery(Q[i].Query);
				Q[i].FiltersClause = Filter.SQLFilter;
				i++;


				//3/9
				Q[i].AddSelectField("UPPER(e.date_vte)", "e.no_magasin", "e.caisse", "COALESCE(gc.fondcaisse, 0)", "COALESCE(gc.remiseespece, 0)", "gc.no_monnaies", "mo.nom");
				// Query 4: register float and cash deposit per sale header and currency, with the
				// currency name.
				Q[i].FromClause = "gestioncaisse AS gc LEFT JOIN entvte AS e ON(gc.no_entvte = e.no_entvte) LEFT JOIN magasin AS ma ON(ma.no_magasin = e.no_magasin) LEFT JOIN monnaies AS mo ON(gc.no_monnaies = mo.no_monnaies)";
				Q[i].AddOrderByField("gc.no_monnaies");


				// Queries 5 to 10 make no selection call of their own, so all of them are filtered
				// with the magasin and entvte selection set here.
				Filter.ResetPreciseTableToUse();
				Filter.PreciseTableToUse("magasin", "entvte");
				Filter.FilterQuery(Q[i].Query);
				Q[i].FiltersClause = Filter.SQLFilter;
				i++;

				//4/9
				Q[i].AddSelectField("UPPER(e.date_vte)", "e.no_magasin", "e.caisse", "COALESCE(ra.Montant, 0)", "r.libellecourt", "r.no_reglement");
				// Query 5: blind deposits per header and payment; handler 5 skips rows whose
				// payment number reads as null.
				Q[i].FromClause = "entvte AS e LEFT JOIN remiseaveugle AS ra ON(e.no_entvte = ra.no_entvte) LEFT JOIN reglement AS r ON(r.no_reglement = ra.no_reglement)";
				Q[i].AddOrderByField("r.libelle");

				Filter.FilterQuery(Q[i].Query);
				Q[i].FiltersClause = Filter.SQLFilter;
				i++;


				//5/9
				//Attention : dans l'ancienne version des editions, il y avait deux requetes ici. La premiere pour les RG et DIF, la seconde pour les divers reglements
				//Mais comme il n'y avait pas la possibilité de mettre un Where sur la seconde requetes, on mettait le Where sur la premiere...
				//Donc, dans cette version des éditions, j'ai juste fait en sorte que les liens MODREG <-> LIGVTES fonctionne dans les deux cas ;)
				Q[i].AddSelectField("UPPER(e.date_vte)", "e.no_magasin", "e.caisse", "m.rg", "m.valeurdevise", "m.date_dif", "r.libellecourt", "r.flag", "m.no_reglement", "l.no_ligvte", "COALESCE(UPPER(r.no_monnaies))", "''");
				// Query 6: every payment with its sale line, flag and currency. Ordering by sale
				// line keeps the payments of one line together, which the cash counting in handler
				// 6 relies on.
				Q[i].FromClause = "modreg As m LEFT JOIN reglement AS r ON(r.no_reglement = m.no_reglement) LEFT JOIN ligvte AS l ON(m.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) LEFT JOIN magasin AS ma ON(ma.no_magasin = e.no_magasin) LEFT JOIN gestioncaisse AS gc ON(ma.no_monnaies = gc.no_monnaies AND e.no_entvte = gc.no_entvte)";
				Q[i].AddOrderByField("l.no_ligvte"); 
				// Keeps a payment unless its sale line has typevente bit 1 set and its masked type
				// is cash at the same time.
				Q[i].SecondWhereClause = string.Format("(l.typevente & {0}) <> {0} or (r.flag & {1}) <> {2} ", 1, MASQUE_FLAGS_REGLEMENT, FLAGS_ESPECE);
				
				Filter.FilterQuery(Q[i].Query);
				Q[i].FiltersClause = Filter.SQLFilter;
				i++;


				//6/9
				Q[i].AddSelectField("UPPER(e.date_vte)", "e.no_magasin", "e.caisse", "COALESCE(gc.fondcaisse, 0)", "COALESCE(gc.remiseespece, 0)");
				// Query 7: register float and cash deposit of each header in the store main
				// currency.
				Q[i].FromClause = "entvte AS e LEFT JOIN magasin AS ma ON(ma.no_magasin = e.no_magasin) LEFT JOIN gestioncaisse AS gc ON(ma.no_monnaies = gc.no_monnaies AND e.no_entvte = gc.no_entvte)";
				Q[i].AddOrderByField("e.no_entvte");

				Filter.FilterQuery(Q[i].Query);
				Q[i].FiltersClause = Filter.SQLFilter;
				i++;

                //7/9
                Q[i].AddSelectField("UPPER(cp.date)", "cp.no_magasin", "cp.sens", "cp.passage, cp.no_compterpassage");
                // Query 8: footfall counters joined to headers by date and store, so one counter
                // row repeats once per matching header; handler 8 undoes this through hcompter.
                Q[i].FromClause = "compterpassage AS cp LEFT JOIN entvte AS e ON(cp.date = e.date_vte AND cp.no_magasin = e.no_magasin)";
                Q[i].AddOrderByField("cp.date");

                Filter.FilterQuery(Q[i].Query);
                Q[i].FiltersClause = Filter.SQLFilter;
                i++;

				//8 codes archive
                Q[i].AddSelectField("UPPER(e.date_vte)", "e.no_magasin", "e.caisse", "COALESCE(d.code, sf.code_rfs)","SUM(d.qt_vte)", "SUM(d.pvt)");
                // Query 9: quantity and amount per code for defective items.
                Q[i].FromClause = "detvte As d LEFT JOIN ligvte AS l ON (d.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) LEFT JOIN sous_famille AS sf ON (sf.no_sous_famille = d.no_sous_famille)";

				Filter.FilterQuery(Q[i].Query);
				Q[i].FiltersClause = Filter.SQLFilter;
				// The filter is wrapped in parentheses before the defective condition is appended,
				// so an OR inside it cannot bypass that condition; with no filter only the
				// condition remains.
				if (Q[i].FiltersClause != "")
					Q[i].FiltersClause = "(" + Q[i].FiltersClause + ") AND ";
					
				Q[i].FiltersClause = Q[i].FiltersClause + "d.defectueux = true";
				i++;


				//9
				Q[i].AddSelectField("UPPER(e.date_vte)", "e.no_magasin", "e.caisse", "b.Montant", "b.type_bon", "c.code", "b.date_emis");
				// Query 10: vouchers linked to a payment, limited below to negative payment
				// amounts with the same parenthesised filter.
				Q[i].FromClause = "bon AS b LEFT JOIN modreg As m ON(b.no_modreg = m.no_modreg) LEFT JOIN reglement AS r ON(r.no_reglement = m.no_reglement) LEFT JOIN ligvte AS l ON(m.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) LEFT JOIN code As c ON(b.no_code = c.no_code)";
				Q[i].AddOrderByField("l.no_ligvte"); 

				Filter.FilterQuery(Q[i].Query);
				Q[i].FiltersClause = Filter.SQLFilter;
				if (Q[i].FiltersClause != "")
					Q[i].FiltersClause = "(" + Q[i].FiltersClause + ") AND ";
					
				Q[i].FiltersClause = Q[i].FiltersClause + "m.rg < 0";
				i++;

				//Traitement des données
				hcompter = new HashSet<long>();

                // The handler runs once per query result; SqlDataResult.Query.UID tells which
                // query produced it, since each UID equals the slot used when building.
                SQLDirectReader DirectReader = new SQLDirectReader(Lieur, Q);
				DirectReader.DatasTraitment += ((Reader, SqlDataResult) =>
				{
					switch (SqlDataResult.Query.UID)
					{
						case 0:
							string LastLibelleMag = "";
							// Cleared at the start of handler 0 as well, so stores from an earlier
							// load never survive.
							_Magasins.Clear();
							while (SqlDataResult.DataReader.Read())
							{
								Reader.CancelCheck();

								NomMonnaies = FormatString.Style(SqlDataResult.DataReader.GetString(0));

								string nomMonnaies2 = FormatString.Style(SqlDataResult.DataReader.GetString(2));
								string SymboleMonnaies2 = FormatString.Style(SqlDataResult.DataReader.GetString(3));
								string NoMonnaies = FormatString.Style(SqlDataResult.DataReader.GetString(4));
								string NoDoubleMonnaies = FormatString.Style(SqlDataResult.DataReader.GetString(5));

								const int libelleMagField = 6;
								string LibelleMag = ProcedureFormatage.PMagasin(_UserParams, (IDonneeTransform) null, new object[] {
									SqlDataResult.DataReader.GetValue(libelleMagField),
									SqlDataResult.DataReader.GetValue(libelleMagField + 1),
									SqlDataResult.DataReader.GetValue(libelleMagField + 2),
									SqlDataResult.DataReader.GetValue(libelleMagField + 3),
									SqlDataResult.DataReader.GetValue(libelleMagField + 4)
								});
								string NoMagasin = SqlDataResult.DataReader.GetString(libelleMagField + 5);

								// A store is added only on the first of consecutive rows with the
								// same label and only once per number; rows repeated by the entvte
								// join are skipped.
								if (LibelleMag != LastLibelleMag)
								{
									if (!_Magasins.ContainsKey(NoMagasin))
										_Magasins.Add(NoMagasin, new InfoMagasin(LibelleMag, nomMonnaies2, SymboleMonnaies2, NoMonnaies, NoDoubleMonnaies));

									LastLibelleMag = LibelleMag;
								}
							}
							break;


						// Handler 1: counts are summed, but FinDeJournee and Controle are
						// assigned, so each total keeps the values of the last row that reached
						// it.
						case 1:
							PageResult Actu1;
							while (SqlDataResult.DataReader.Read())
							{
								Reader.CancelCheck();

								Actu1 = GetPageResult(StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0)),
								                     SqlDataResult.DataReader.GetString(1),
								                     SqlDataResult.DataReader.GetInt32(2));

								int NbEnDebit = SqlDataResult.DataReader.GetInt32(3);
								Totalisation.NbDebits += NbEnDebit;
								Totalisation.NbDebitsTotal += SqlDataResult.DataReader.GetInt32(6);

								Totalisation.FinDeJournee = SqlDataResult.DataReader.GetBoolean(4);
								Totalisation.Controle = SqlDataResult.DataReader.GetString(5);
								
								if(Actu1 != null)
								{
									Actu1.NbDebits += NbEnDebit;
									Actu1.NbDebitsTotal += SqlDataResult.DataReader.GetInt32(6);
									
									Actu1.FinDeJournee = SqlDataResult.DataReader.GetBoolean(4);
									Actu1.Controle = SqlDataResult.DataReader.GetString(5);
								}
							}
							break;
						
						
						// Handler 2: the discount column goes to the sales-off, promotion or
						// register-discount total by status; any other status adds no discount.
						case 2:
							PageResult Actu2;
							while (SqlDataResult.DataReader.Read())
							{
								Reader.CancelCheck();

								Actu2 = GetPageResult(StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0)),
								                     SqlDataResult.DataReader.GetString(1),
								                     SqlDataResult.DataReader.GetInt32(2));
								
								var Stat = (StatutVte) SqlDataResult.DataReader.GetInt32(7);
								
								var Qte = SqlDataResult.DataReader.GetInt32(3);
								
								decimal TotalSoldes = 0;
								decimal TotalPromo = 0;
								decimal MontantRemiseCaisse = 0;
								
								switch (Stat)
								{
									case StatutVte.Solde:
										TotalSoldes = SqlDataResult.DataReader.GetDecimal(4);
										break;
									case StatutVte.Promo:
										TotalPromo = SqlDataResult.DataReader.GetDecimal(4);
										break;
									case StatutVte.RemiseCaisse:
										MontantRemiseCaisse = SqlDataResult.DataReader.GetDecimal(4);
										break;
								}
								
								// Mt joins sales when Qte is zero or more and returns otherwise;
								// rows (3, 60) and (-1, -20) give QteVte 3, TotalVtes 60, QteRet
								// -1, TotalRetours -20.
								var Mt = SqlDataResult.DataReader.GetDecimal(5);
								
								//-------//

								if (Qte >= 0)
								{
									Totalisation.QteVte += Qte;
									Totalisation.TotalVtes += Mt;

									if(Actu2 != null)
									{
										Actu2.QteVte += Qte;
										Actu2.TotalVtes += Mt;
									}
								}
								else
								{
									Totalisation.QteRet += Qte;
									Totalisation.TotalRetours += Mt;

									if(Actu2 != null)
									{
										Actu2.QteRet += Qte;
										Actu2.TotalRetours += Mt;
									}
								}

								Totalisation.totalRemiseCaisse += MontantRemiseCaisse;
								if(Actu2 != null)
								Actu2.totalRemiseCaisse += MontantRemiseCaisse;

								Totalisation.TotalSoldes += TotalSoldes;
								if(Actu2 != null)
								Actu2.TotalSoldes += TotalSoldes;

								Totalisation.TotalPromo += TotalPromo;
								if(Actu2 != null)
								Actu2.TotalPromo += TotalPromo;
							}
							break;
						
						// Handler 3: each deferred payment becomes one ListeRGDIF entry carrying
						// the second-currency symbol of its store.
						case 3:
							PageResult Actu3;
							while (SqlDataResult.DataReader.Read())
							{
								Reader.CancelCheck();

								Actu3 = GetPageResult(StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0)),
								                     SqlDataResult.DataReader.GetString(1),
								                     SqlDataResult.DataReader.GetInt32(2));

								decimal Montant1 = SqlDataResult.DataReader.GetDecimal(3);
								decimal Devise1 = SqlDataResult.DataReader.GetDecimal(4);

								DateTime? DateRemise = SqlDataResult.DataReader.GetDateTime(5);
								
								string No_Magasin = SqlDataResult.DataReader.GetString(6);
								
								// A store not loaded by query 0 falls back to the default store
								// information.
								InfoMagasin MagRgDif;
								if (!_Magasins.TryGetValue(No_Magasin, out MagRgDif))
									MagRgDif = new InfoMagasin();
								
								Totalisation.ListeRGDIF.Add(new InfoRemiseBanque(Montant1, Devise1, DateRemise.Value, MagRgDif.Symbole2));
								if(Actu3 != null)
								Actu3.ListeRGDIF.Add(new InfoRemiseBanque(Montant1, Devise1, DateRemise.Value, MagRgDif.Symbole2));
							}
							break;
						
						
						// Handler 4: rows without a currency number are skipped; the others are
						// summed per currency number by UpdateGestionCaisse.
						case 4:
							PageResult Actu4;
							while (SqlDataResult.DataReader.Read())
							{
								Reader.CancelCheck();

								string no_monnaie = SqlDataResult.DataReader.GetString(5);
								if (no_monnaie != null)
								{
									Actu4 = GetPageResult(StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0)),
								                     SqlDataResult.DataReader.GetString(1),
								                     SqlDataResult.DataReader.GetInt32(2));
									
									Totalisation.UpdateGestionCaisse(no_monnaie, SqlDataResult.DataReader.GetString(6), SqlDataResult.DataReader.GetDecimal(3), SqlDataResult.DataReader.GetDecimal(4));
									if(Actu4 != null)
									Actu4.UpdateGestionCaisse(no_monnaie, SqlDataResult.DataReader.GetString(6), SqlDataResult.DataReader.GetDecimal(3), SqlDataResult.DataReader.GetDecimal(4));
								}
							}
							break;
						
						
						// Handler 5: blind deposits summed per payment number by
						// UpdateRemiseAveugle.
						case 5:
							PageResult Actu5;
							while (SqlDataResult.DataReader.Read())
							{
								Reader.CancelCheck();

								string no_reglement = SqlDataResult.DataReader.GetString(5);
								if (no_reglement != null)
								{
									Actu5 = GetPageResult(StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0)),
								                     SqlDataResult.DataReader.GetString(1),
								                     SqlDataResult.DataReader.GetInt32(2));
									
									Totalisation.UpdateRemiseAveugle(no_reglement, SqlDataResult.DataReader.GetDecimal(3), SqlDataResult.DataReader.GetString(4));
									if(Actu5 != null)
									Actu5.UpdateRemiseAveugle(no_reglement, SqlDataResult.DataReader.GetDecimal(3), SqlDataResult.DataReader.GetString(4));
								}
							}
							break;
						
						
						// Handler 6: each payment row goes through the passe loop, first into
						// Totalisation, then into its detail page when doDetails is set and the
						// page exists.
						case 6:
							while (SqlDataResult.DataReader.Read())
							{
								Reader.CancelCheck();

								PageResult target = Totalisation;

								decimal rg = SqlDataResult.DataReader.GetDecimal(3);
								decimal divise = SqlDataResult.DataReader.GetDecimal(4);

								DateTime DateDif = SqlDataResult.DataReader.GetDateTime(5);

								string LibelleReglement = SqlDataResult.DataReader.GetString(6);
								var flag = (ComportementReglement) SqlDataResult.DataReader.GetInt32(7);
								
								string NoReglement = SqlDataResult.DataReader.GetString(8);
								string NoMagKey = SqlDataResult.DataReader.GetString(1);
								string IdLigVte = SqlDataResult.DataReader.GetString(9);
								string No_Monnaies = SqlDataResult.DataReader.GetString(10);

								// The indexer requires the store to be in _Magasins; a store
								// missing from query 0 makes it throw KeyNotFoundException and
								// ends the load.
								InfoMagasin Mag = _Magasins[NoMagKey];

								// Payment type is the flag reduced to MASQUE_FLAGS_REGLEMENT,
								// compared below with the FLAGS_ constants.
								int TypeReglement = (int) flag & MASQUE_FLAGS_REGLEMENT;

								for (int passe = 0; passe < 2; passe++)
								{
									if (passe > 0)
									{
										if (!doDetails)
											break;

										target = GetPageResult(StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0)),
										                     SqlDataResult.DataReader.GetString(1),
										                     SqlDataResult.DataReader.GetInt32(2));
										if (target == null)
											break;
									}

									// Stops the load with an error when a to-register payment is
									// read, RbRemise is on, and its activation date lies inside a
									// period of more than one day, so part of the period falls on
									// each side of that date.
									if (TypeReglement == FLAGS_A_CAISSE && UserParams.LocalComportement.RbRemise
									    && UserParams.LocalComportement.DateDActivation.Date >= DateDeb.Date
									    && UserParams.LocalComportement.DateDActivation.Date <= DateFin.Date
									    && DateFin.Date != DateDeb.Date)
									{
										throw new FENBEZO_Exception(150995022);
									}

									// The next pass tests the same flag, so a payment with any
									// hors-caisse bit reaches neither Totalisation nor a page.
									if (((int) flag & MASQUE_FLAGS_HORS_CAISSE) != 0)
										continue;

									// A register discount is taken out of sales or returns by
									// sign: rg 20 gives totalRemiseCaisse +20 and TotalVtes -20;
									// rg -5 gives totalRemiseCaisse -5 and TotalRetours +5. The
									// to-register type counts here only when RbRemise was
									// activated on or before DateDeb.
									if (((int) flag & FLAG_REMISE_CAISSE) == FLAG_REMISE_CAISSE
									    || (TypeReglement == FLAGS_A_CAISSE
									        && UserParams.LocalComportement.RbRemise
									        && UserParams.LocalComportement.DateDActivation.Date <= DateDeb.Date))
									{
										//Les réglements fonction à Caisse=Remise à Banque et sont gérés de façon différentes.
										target.totalRemiseCaisse += rg;
										if (rg >= 0)
											target.TotalVtes -= rg;
										else
											target.TotalRetours -= rg;
									}
									else if (TypeReglement == FLAGS_FRAIS_DE_CAISSE)
									{
										target.totalFraisDeCaisse += rg;
									}
									else
									{
										InfoReglement Reg;
										// A second-currency payment gets one entry per payment and
										// currency name, and that name is added once to
										// listeMonnaie.
										if (((int) flag & FLAG_DEVISE) != 0)
										{
											if (!target.Reglements.ContainsKey(
											    NoReglement + "-" + Mag.NomMonnaies2))
											{
												Reg = new InfoReglement(LibelleReglement, flag,
												                              Mag.NomMonnaies2, Mag.No_Double_Monnaie);
												target.Reglements.Add(NoReglement + "-"
												                            + Mag.NomMonnaies2, Reg);

												if (target.listeMonnaie.IndexOf(Mag.NomMonnaies2) < 0)
													target.listeMonnaie.Add(Mag.NomMonnaies2);
											}
											else
											{
												Reg = target.Reglements[NoReglement + "-"
												                                          + Mag.NomMonnaies2];
											}
										}
										else if (!target.Reglements.ContainsKey(NoReglement))
										{
											Reg = new InfoReglement(LibelleReglement, flag,
											                              Mag.NomMonnaies2, No_Monnaies);
											target.Reglements.Add(NoReglement, Reg);
										}
										else
										{
											Reg = target.Reglements[NoReglement];
										}

										// Amounts are summed on the entry found or created above;
										// Devise carries the second-currency value.
										Reg.Montant += rg;
										Reg.Devise += divise;

										//Si plusieurs règlements sur la même LigVte en espece (on ne compte qu'une fois)
										if (target.oldno_ligvte == IdLigVte && TypeReglement == FLAGS_ESPECE) 
										{
											// The count left by the previous cash row of this line
											// is undone, especedebit takes the new amount, and the
											// line is counted again by the sign of the running
											// sum. Cash rows 30 then -10 on one line: the first
											// gives especedebit 30 and EnPlus 1; the second undoes
											// to 0, sums to 20, and sets EnPlus back to 1.
											if (target.especedebit > 0)
												Reg.EnPlus--;
											else if (target.especedebit < 0)
												Reg.EnMoins++;

											target.especedebit += rg;

											if (target.especedebit > 0)
												Reg.EnPlus++;
											else if (target.especedebit < 0)
												Reg.EnMoins--;
										}
										else
										{
											// A new sale line starts the running cash total again
											// from this cash amount; a payment that is not cash
											// leaves it. A zero amount adds to neither count.
											if (target.oldno_ligvte != IdLigVte)
												target.especedebit = TypeReglement == FLAGS_ESPECE ? rg : 0;
											// EnMoins is decremented for negative amounts here and
											// above, so it holds the count of negative rows as a
											// value at or below zero.
											if (rg > 0)
												Reg.EnPlus++;
											else if (rg < 0) Reg.EnMoins--;
										}

										// Kept per target, so Totalisation and every detail page
										// track their own last sale line and running cash sum.
										target.oldno_ligvte = IdLigVte;

										// Card, cheque and cash payments each add one deposit
										// entry to their list; other types add none.
										if (TypeReglement == FLAGS_BANCAIRE)
										{
											target.listeCarte.Add(new InfoRemiseBanque(rg, divise, DateDif, Mag.Symbole2));
										}
										else if (TypeReglement == FLAGS_CHEQUE) 
										{
											target.listeCheque.Add(new InfoRemiseBanque(rg, divise, DateDif, Mag.Symbole2));
										}
										else if (TypeReglement == FLAGS_ESPECE)
										{
											target.listeEs.Add(new InfoRemiseBanque(rg, divise, DateDif, Mag.Symbole2));
										}
									}
								}
							}
							// Totalize rebuilds totalEspece from the summed payments, so it runs
							// after all rows of query 6 are applied.
							Totalisation.Totalize();
							foreach (var Page in Details.Values)
							{
								Page.Totalize();
							}
							break;
						// Handler 7: fontCaisse and remiseBanque are assigned, not added, so each
						// page and Totalisation keep the values of the last row that reached them.
						case 7:
							while (SqlDataResult.DataReader.Read())
							{
								Reader.CancelCheck();

								PageResult Actu7 = Totalisation;
								string NoMagCaisse = SqlDataResult.DataReader.GetString(1);
								// The discarded lookup throws KeyNotFoundException when the store
								// is missing from _Magasins, ending the load as in handler 6.
								_ = _Magasins[NoMagCaisse];

								for (int passe = 0; passe < 2; passe++)
								{
									if (passe > 0)
									{
										if (!doDetails)
											break;

										Actu7 = GetPageResult(StringSQL.FromSQLDateTime(
										                     SqlDataResult.DataReader.GetString(0)),
										                     SqlDataResult.DataReader.GetString(1)
										                     , SqlDataResult.DataReader.GetInt32(2));
										if (Actu7 == null)
											break;
									}

									Actu7.fontCaisse = SqlDataResult.DataReader.GetDecimal(3);
									Actu7.remiseBanque = SqlDataResult.DataReader.GetDecimal(4);
								}
							}
							// Totalize resets totalEspece before summing, so running it again here
							// does not double it.
							Totalisation.Totalize();
							foreach (var Page in Details.Values)
							{
								Page.Totalize();
							}
							break;
                        // Handler 8: GetPageResults returns every detail page of that date and
                        // store, across registers, and each gets the full store count. With
                        // _ReGroupe the single page has the fixed date key, so no page matches and
                        // only Totalisation is counted.
                        case 8:
                            //compter passage
                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();

                                var allPageResults = GetPageResults(StringSQL.FromSQLDateTime(
                                SqlDataResult.DataReader.GetString(0)),
                                SqlDataResult.DataReader.GetString(1)
                                );

                                int sens = SqlDataResult.DataReader.GetInt32(2);
                                int passage = SqlDataResult.DataReader.GetInt32(3);
                                long eid = SqlDataResult.DataReader.GetInt64(4);
                                
                                // A counter row repeated by the header join is counted once, by
                                // its id in hcompter.
                                if(hcompter.Contains(eid))
                                    continue;
            					// Only sens 0 and 1 add passages; other values add nothing but are
            					// still marked as seen.
            					if (sens == 0 || sens == 1)
            						Totalisation.totalPassages += passage;
            					foreach (var result in allPageResults)
            					{
			                        if (sens == 0 || sens == 1)
			                        {
			                        	result.totalPassages += passage;
			                        }
            					}
                                hcompter.Add(eid);

                            }
                            break;

						// Handler 9: a row with no detail page, because doDetails is off or its
						// store is unknown, goes to Totalisation; when a page exists, Totalisation
						// gets nothing from it.
						case 9:
							while (SqlDataResult.DataReader.Read())
							{
								Reader.CancelCheck();
								
								PageResult Actu8 = GetPageResult(StringSQL.FromSQLDateTime(
							                     SqlDataResult.DataReader.GetString(0)),
							                     SqlDataResult.DataReader.GetString(1),
							                     SqlDataResult.DataReader.GetInt32(2));

								if(Actu8 == null)
									Actu8 = Totalisation;
								
								PageResult.Defectueux dft = new PageResult.Defectueux();
								
								dft.Code = SqlDataResult.DataReader.GetString(3);
								// A null code becomes empty so Trim can run.
								if(dft.Code == null)
									dft.Code = "";
								dft.Code = dft.Code.Trim();
								
								dft.Nombre = SqlDataResult.DataReader.GetInt32(4);
                                dft.Amount = SqlDataResult.DataReader.GetDecimal(5);
								
								Actu8.NombreDefectueux += dft.Nombre;

								Actu8.ListDefectueux.Add(dft);
							}
							break;
						
						
						// Handler 10: same page fallback as handler 9; vouchers whose type is not
						// Avoir, Acompte or Arrhes are dropped.
						case 10:
							while (SqlDataResult.DataReader.Read())
							{
								Reader.CancelCheck();
								
								PageResult Actu9 = GetPageResult(StringSQL.FromSQLDateTime(
							                     SqlDataResult.DataReader.GetString(0)),
							                     SqlDataResult.DataReader.GetString(1),
							                     SqlDataResult.DataReader.GetInt32(2));
								
								if(Actu9 == null)
									Actu9 = Totalisation;
								
								PageResult.Emission emi = new PageResult.Emission();

								emi.Code = SqlDataResult.DataReader.GetString(5).Trim();
								emi.Montant = SqlDataResult.DataReader.GetDecimal(3);

								emi.Date = SqlDataResult.DataReader.GetDateTime(6);

								switch ((TType_Bon) SqlDataResult.DataReader.GetInt32(4))
								{
									case TType_Bon.Avoir:
										Actu9.ListAvoir.Add(emi);
										break;

									case TType_Bon.Acompte:
										Actu9.ListAcompte.Add(emi);
										break;
									
									case TType_Bon.Arrhes:
										Actu9.ListArrhes.Add(emi);
										break;
								}
							}							
							break;
					}
				});
				
				// Runs all queries and feeds each result to the handler while the lock is still
				// held.
				DirectReader.Execute(LoadTraitment);
			}
		}



		/// <summary>
		/// Linear scan of Details for the pages of one date and store, any register; returns an
		/// empty array when none match.
		/// </summary>
		private PageResult[] GetPageResults(DateTime date, string no_magasin)
		{
			List<PageResult> databloc = new List<PageResult>();
			foreach (var pair in Details)
			{
				if (pair.Key.date == date && pair.Key.no_magasin == no_magasin)
				{
					databloc.Add(pair.Value);
				}
			}
			
			return databloc.ToArray();
		}
		
		
		/// <summary>
		/// Finds or creates the detail page for a row. An unknown store yields null. A known store
		/// is first added to Totalisation.Magasins, even when doDetails is off, and only then does
		/// doDetails decide whether a page is returned.
		/// </summary>
		private PageResult GetPageResult(DateTime date, string no_magasin, int no_caisse)
		{
			if (!_Magasins.ContainsKey(no_magasin))
				return null;
								
            DateMagCaisseIndex idx = new DateMagCaisseIndex();

			if (!_ReGroupe)
			{
				idx.date = date;
				idx.no_magasin = no_magasin;
				idx.caisse = Convert.ToInt32(no_caisse);
			}
			else
			{
				// With regrouping every row gets this same key, so only the store of the row that
				// creates the page is added to that page's Magasins.
				idx.date = DateTime.MaxValue;
				idx.no_magasin = "16384";
				idx.caisse = 0;
			}

			if (!Totalisation.Magasins.ContainsKey(no_magasin))
				Totalisation.Magasins.Add(no_magasin, _Magasins[no_magasin]);

			if (!doDetails)
				return null;

			if (Details.ContainsKey(idx))
				return Details[idx];


			var data = new PageResult();
			data.Magasins.Add(no_magasin, _Magasins[no_magasin]);
			Details.Add(idx, data);
            return data;
		}

		#region classs pour porté facile des infos
		/// <summary>
		/// Store data from query 0; the parameterless constructor gives the fallback used by
		/// handler 3: no name, currency "Inconnue", symbol "?".
		/// </summary>
		public class InfoMagasin
		{
			public string Nom;
			public string NomMonnaies2 = "Inconnue";
			public string Symbole2 = "?";

			public string No_Monnaies = "";
			public string No_Double_Monnaie = " ";

			public InfoMagasin()
			{
			}

			public InfoMagasin(string Nom, string NomMonnaies2, string Symbole2, string No_Monnaies, string No_Double_Monnaie)
			{
				this.Nom = Nom;
				// A null or blank symbol or currency name keeps the default.
				if (Symbole2 != null && Symbole2.Trim() != "") this.Symbole2 = Symbole2;
				if (NomMonnaies2 != null && NomMonnaies2.Trim() != "") this.NomMonnaies2 = NomMonnaies2;

				this.No_Monnaies = No_Monnaies;
				this.No_Double_Monnaie = No_Double_Monnaie;
			}
		}

		/// <summary>
		/// One payment line of the report: summed amount, second-currency amount, and the EnPlus
		/// and EnMoins row counts kept by handler 6.
		/// </summary>
		public class InfoReglement
		{
			public string Libelle = LoadPack.Translate("Inconnue");
			public decimal Montant;
			public int EnPlus;
			public int EnMoins;
			public ComportementReglement Flag;
			public string NomMonnaie2;

			/// <summary>Drapeaux d'un règlement lus par le Z : devise, la seconde monnaie du magasin (FLAG_DEVISE) ; achat, une devise prise à sa parité ; hors caisse, hors chiffre d'affaires.</summary>
			public static class ReglementFlag
			{
				public const ComportementReglement devise = (ComportementReglement)FLAG_DEVISE;
				public const ComportementReglement achat = ComportementReglement.Devise;
				public const ComportementReglement horsCaisse = ComportementReglement.Virtuel;
				public const ComportementReglement horsCA = ComportementReglement.SansAucunCompteur;
			}
			public decimal Devise;
			public string No_Monnaies;

			public InfoReglement()
			{
			}

			public InfoReglement(string Libelle, ComportementReglement Flag, string NomMonnaie2, string No_Monnaies)
			{
				this.Libelle = Libelle;
				this.Flag = Flag;
				this.NomMonnaie2 = NomMonnaie2;
				this.No_Monnaies = No_Monnaies;
			}
		}

		/// <summary>
		/// One deposit entry for card, cheque, cash or deferred payments; a null or blank symbol
		/// keeps "?".
		/// </summary>
		public class InfoRemiseBanque
		{
			public decimal Montant;
			public decimal Devise;
			public DateTime DateRemise = DateTime.MinValue;
			public string Symbole2 = "?";

			public InfoRemiseBanque()
			{
			}

			public InfoRemiseBanque(decimal Montant, decimal Devise, DateTime DateRemise, string Symbole2)

			{
				this.DateRemise = DateRemise;
				this.Devise = Devise;
				this.Montant = Montant;
				if (Symbole2 != null && Symbole2.Trim() != "") this.Symbole2 = Symbole2;
			}
		}
		
		/// <summary>
		/// Float and deposit of one currency, summed by UpdateGestionCaisse.
		/// </summary>
		public class InfoGestionCaisse
		{
			public decimal FondCaisse;
			public decimal RemiseBanque;
			public string No_Monnaies;
			public string Monnaies;

			public InfoGestionCaisse()
			{
			}

			public InfoGestionCaisse(decimal FondCaisse, decimal RemiseBanque, string No_Monnaies, string Monnaies)
			{
				this.FondCaisse = FondCaisse;
				this.RemiseBanque = RemiseBanque;
				this.No_Monnaies = No_Monnaies;
				this.Monnaies = Monnaies;
			}
		}
		
		/// <summary>
		/// Blind deposit of one payment, summed by UpdateRemiseAveugle.
		/// </summary>
		public class InfoRemiseAveugle
		{
			public decimal Montant;
			public string Libelle;
			public string No_Reglement;

			public InfoRemiseAveugle()
			{
			}

			public InfoRemiseAveugle(decimal Montant, string Libelle, string No_Reglement)
			{
				this.Montant = Montant;
				this.Libelle = Libelle;
				this.No_Reglement = No_Reglement;
			}
		}
		#endregion

		/// <summary>
		/// Totals of one report page, either Totalisation or a detail page; the handlers in Load
		/// write its public fields directly.
		/// </summary>
		public class PageResult
		{
			public decimal TotalVtes;
			public decimal TotalRetours;
			public decimal TotalSoldes;
			public decimal TotalPromo;
			public string Controle = "";

			public Dictionary<string, InfoReglement> Reglements = new Dictionary<string, InfoReglement>();
			public List<InfoRemiseBanque> listeCarte = new List<InfoRemiseBanque>();
			public List<InfoRemiseBanque> listeCheque = new List<InfoRemiseBanque>();
			public List<InfoRemiseBanque> listeEs = new List<InfoRemiseBanque>();
			public List<string> listeMonnaie = new List<string>();


			public int QteVte;
			public int QteRet;
			public int NbDebits;
			public int NbDebitsTotal;

			public bool FinDeJournee;

			public decimal totalRemiseCaisse;
			public decimal totalEspece;

			public List<PageResult.Emission> ListAvoir = new List<PageResult.Emission>();
			public List<PageResult.Emission> ListAcompte = new List<PageResult.Emission>();
			public List<PageResult.Emission> ListArrhes = new List<PageResult.Emission>();


			/// <summary>
			/// Last sale line and running cash sum, used by handler 6 to count a line with several
			/// cash payments once.
			/// </summary>
			public string oldno_ligvte = "";
			public decimal totalFraisDeCaisse;
			public decimal totalPassages;


			public decimal especedebit;

			public List<InfoRemiseBanque> ListeRGDIF = new List<InfoRemiseBanque>();
			public decimal fontCaisse;
			public decimal remiseBanque;

			public Dictionary<string, InfoGestionCaisse> ListeGestionCaisse = new Dictionary<string, InfoGestionCaisse>();
			public Dictionary<string, InfoRemiseAveugle> ListeRemiseAveugle = new Dictionary<string, InfoRemiseAveugle>();
          	public Dictionary<string, InfoMagasin> Magasins = new Dictionary<string, InfoMagasin>();
          	
			public int NombreDefectueux;
			public readonly List<PageResult.Defectueux> ListDefectueux = new List<PageResult.Defectueux>();
			
			public class Defectueux
			{
				public int Nombre;
				public string Code = "";
				public decimal Amount;
			}
			
			public class Emission
			{
				public decimal Montant;
				public string Code = "";
				public DateTime Date = DateTime.Today;
			}
			
			/// <summary>
			/// FinDeJournee, Controle and the store list are not cleared here.
			/// </summary>
			public void Clear()
			{
				TotalRetours = 0;
				TotalSoldes = 0;
				TotalPromo = 0;

				TotalVtes = 0;

				NbDebits = 0;
				NbDebitsTotal = 0;

				Reglements.Clear();
				listeMonnaie.Clear();

                ListAcompte.Clear();
                ListArrhes.Clear();
                ListAvoir.Clear();
                ListDefectueux.Clear();

				listeCarte.Clear();
				listeCheque.Clear();
				listeEs.Clear();

                QteRet = 0;
				QteVte = 0;
				NombreDefectueux = 0;

				especedebit = 0;
				ListeRGDIF.Clear();
				ListeGestionCaisse.Clear();
				ListeRemiseAveugle.Clear();

				totalRemiseCaisse = 0;
				totalEspece = 0;
				totalFraisDeCaisse = 0;
				totalPassages = 0;

			}

			/// <summary>
			/// The first row for a currency creates the entry and fixes its name; later rows only
			/// add their amounts.
			/// </summary>
			public void UpdateGestionCaisse(string no_monnaie, string nom_monnaie, decimal fdc, decimal rbq)
			{
				if (ListeGestionCaisse.ContainsKey(no_monnaie))
				{
					InfoGestionCaisse Act = ListeGestionCaisse[no_monnaie];

					Act.FondCaisse += fdc;
					Act.RemiseBanque += rbq;
				}
				else
				{
					ListeGestionCaisse.Add(no_monnaie, new InfoGestionCaisse(fdc, rbq, no_monnaie, nom_monnaie));
				}
			}

			/// <summary>
			/// The first row for a payment number fixes the label; later rows only add their
			/// amounts.
			/// </summary>
			public void UpdateRemiseAveugle(string no_reglement, decimal Montant, string Libelle)
			{
				if (ListeRemiseAveugle.ContainsKey(no_reglement))
				{
					ListeRemiseAveugle[no_reglement].Montant += Montant;
				}
				else
				{
					ListeRemiseAveugle.Add(no_reglement, new InfoRemiseAveugle(Montant, Libelle, no_reglement));
				}
			}

			/// <summary>
			/// Resets totalEspece and sums Montant of every payment whose masked type is cash,
			/// second-currency entries included; cash entries of 100 and 15 give 115.
			/// </summary>
			public void Totalize()
			{
				this.totalEspece = 0;

				foreach (var i in this.Reglements.Values)
				{
					if (((int) i.Flag & MASQUE_FLAGS_REGLEMENT) == FLAGS_ESPECE)
					{
						this.totalEspece += i.Montant;
					}
				}
			}
		}
	}


}
