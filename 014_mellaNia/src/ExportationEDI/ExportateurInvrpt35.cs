/*
 * Builds INVRPT (document 35, D.96A EAN004) inventory reports per store and brand. When `InitEDI`
 * raises `EvUNB`, the handler attaches one functional group to the interchange. `Query` returns
 * one row per article, with a computed stock and period sums, sorted by store then brand.
 * `Enregistrement` walks those rows and opens a new message each time the store/brand pair
 * changes. Every row becomes a line item under the current message. Because the interchange has a
 * single group, `Export` writes messages directly under UNB, without a UNG envelope.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data.SqlClient;
using RepGestionBase;
using RepGestionSQL;
using RepGestionSQL.TemplateTools;
using TemplateObjet;
using TemplateObjet.API;
using DalvaFen;
using mellaNia.EDI;
using NetworkLayer.Comm;

namespace mellaNia.ExportationEDI
{
	internal class ExportateurInvrpt35 : ExportateurEDI
	{
		/// <summary>
		/// Used both as the group identifier and as the message type.
		/// </summary>
		private const string Groupe = "INVRPT";

		/// <summary>
		/// The message currently being filled. It is replaced whenever the store/brand pair
		/// changes, so lines always go to the latest message.
		/// </summary>
		private EDI.Block.UNH _UNH;
		/// <summary>
		/// Set by the `EvUNB` handler. `Enregistrement` adds messages to it, so `InitEDI` must have
		/// run first, as `Export` ensures.
		/// </summary>
		private EDI.Block.UNG _UNG;

		public ExportateurInvrpt35(ParamExportEdi ParamExportEdi, DateTime? DateTache)
			: base(ParamExportEdi, DateTache)
		{
			EvUNB += new EventHandler<UNBEventArgs>(ExportateurInvrpt_EvUNB);
		}

		private void ExportateurInvrpt_EvUNB(object sender, UNBEventArgs e)
		{
			// Creates the single INVRPT group for the new interchange, with the same sender,
			// recipient and timestamp as the interchange header, plus its own reference number.
			_UNG = new EDI.Block.UNG(e.UNB.UNA);
			_UNG.IdentificationDeGroupeFonctionnel = Groupe;
			_UNG.S006.IdentificationDeLEmetteur = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
			_UNG.S006.QualifiantDuCodeDIdentificationEmetteur = "14";
			_UNG.S007.IdentificationDuDestinataireDeLApplication = _ParamExportEdi.CronArgsExportEDI.IdentificationDuDestinataire;
			_UNG.S007.QualifiantDuCodeDIdentificationApplication = "14";
			_UNG.S004.DateDePreparation = String.Format("{0:yyMMdd}", _Date);
			_UNG.S004.HeureDePreparation = String.Format("{0:HHmm}", _Date);
			_UNG.NumDeReferenceDuGroupeFonctionnel = CalCulNoEdi();
			_UNG.AgenceDeControle = "UN";
			_UNG.S008.NumeroDeLaVersionDuMessage = "D";
			_UNG.S008.NumeroDEdition = "96A";
			_UNG.S008.CodeAttribueParLAssociation = "EAN004";
			e.UNB.UNGs.Add(_UNG);
			// Resets the counter so that line numbering in `Enregistrement` starts at 1.
			e.UNB.Cpt = 0;
		}

		public override string NameFile(params object[] infos)
		{
			// Ignores `infos`. The name comes from the current UTC time down to milliseconds, so
			// calls in the same millisecond produce the same name.
			return String.Format("INVRPT_{0:yyyyMMdd}_{0:HHmmssfff}.edi", DateTime.UtcNow);
		}

		protected override void Enregistrement(ProgressTraitment Traitement
			, EDI.Block.UNB UNB
			, List<EDI.Block.UNB> UNBs
			, List<object[]> ListDonnee
			)
		{
			// Start empty, so the first row with a store and brand opens the first message.
			string no_magasin = "";
			string no_marque = "";

			foreach (object[] ListData in ListDonnee)
			{
				Traitement.CancelCheck();

				if (ListData[0] != null && ListData[0] != DBNull.Value)
				{
					// Row columns: 0 UPC, 1 model code, 2 stock, 3 to 5 period sums, 6 last sale
					// date, 7 price, 8 store, 9 brand. A new message starts only when store or
					// brand changes, which relies on the query's ORDER BY. Unsorted rows would
					// split one pair into several messages.
					if (no_magasin != Convert.ToString(ListData[8]) || no_marque != Convert.ToString(ListData[9]))
					{
						no_magasin = Convert.ToString(ListData[8]);
						no_marque = Convert.ToString(ListData[9]);

						_UNH = new EDI.Block.UNH(UNB.UNA);
						// This message reference is also reused below as the BGM document number.
						_UNH.NumeroDeReferenceDuMessage = CalCulNoEdi();
						_UNH.S009.IdentificationTypeDeMessage = Groupe;
						_UNH.S009.NumeroDeLaVersionDuMessage = "D";
						_UNH.S009.NumeroDEdition = "96A";
						_UNH.S009.AgenceDeControle = "UN";
						_UNH.S009.CodeAttribueParLAssociation = "EAN004";
						_UNG.UNHs.Add(_UNH);

						// ======= BGM ========
						EDI.Block.BGM BGM = new EDI.Block.BGM(UNB.UNA);
						BGM.C002.NomDuDocumentOuMessageEnCode = "35";
						BGM.C002.OrganismeResponsableDeLaListeDeCodes = "9";
						BGM.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;
						_UNH.WriteEDIs.Add(BGM);

						// ======= DTM SNPTxx ========
						EDI.Block.DTM SNPT = new EDI.Block.DTM(UNB.UNA);
						SNPT.C507.QualifiantDeLaDateOuHeureOuPeriode = "366";
						SNPT.C507.DateOuHeureOuPeriode = String.Format("{0:yyyyMMdd}", _Date);
						SNPT.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
						_UNH.WriteEDIs.Add(SNPT);

						// ======= DTM SNPTxx ========
						EDI.Block.DTM Xx = new EDI.Block.DTM(UNB.UNA);
						Xx.C507.QualifiantDeLaDateOuHeureOuPeriode = "194";
						// Start of the reporting period. For example, with `XJouDebut` = 7, this
						// is `_Date` minus 7 days, the same lower bound the query's period sums
						// use.
						Xx.C507.DateOuHeureOuPeriode = String.Format("{0:yyyyMMdd}", _Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut));
						Xx.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";

						_UNH.WriteEDIs.Add(Xx);

						// ======= DTM SNPTxx ========
						EDI.Block.DTM concerne = new EDI.Block.DTM(UNB.UNA);
						concerne.C507.QualifiantDeLaDateOuHeureOuPeriode = "206";
						concerne.C507.DateOuHeureOuPeriode = String.Format("{0:yyyyMMdd}", _Date);
						concerne.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
						_UNH.WriteEDIs.Add(concerne);

						// ======= NAD SU Fournisseur ========
						// SU = Fournisseur
						EDI.Block.NAD SU = new EDI.Block.NAD(UNB.UNA);
						SU.QualifiantDeLIntervenant = "SU";
						// The query limits stores and brands to the active lists, so these
						// dictionary lookups find their keys. A key that is missing would throw
						// `KeyNotFoundException`.
						SU.C082.IdentificationDeLintervenant = _DMarque[no_marque].IdentificationDuFournisseur;
						SU.C082.OrganismeResponsableDeLaListeDeCodes = "9";
						_UNH.WriteEDIs.Add(SU);

						// ======= NAD CO Centrale d'achat ========
						// CO = Centrale d achat
						EDI.Block.NAD CO = new EDI.Block.NAD(UNB.UNA);
						CO.QualifiantDeLIntervenant = "CO";
						CO.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
						CO.C082.OrganismeResponsableDeLaListeDeCodes = "9";
						_UNH.WriteEDIs.Add(CO);

						// ======= NAD GY Magasin territorial ========
						// GY = Magasin terrirorial
						EDI.Block.NAD GY = new EDI.Block.NAD(UNB.UNA);
						GY.QualifiantDeLIntervenant = "GY";
						GY.C082.IdentificationDeLintervenant = _DMagasin[no_magasin].IdentificationDuMagasin;
						GY.C082.OrganismeResponsableDeLaListeDeCodes = "9";
						_UNH.WriteEDIs.Add(GY);

						// ======= RFF API = Code interne ========
						EDI.Block.RFF API = new EDI.Block.RFF(UNB.UNA);
						API.C506.QualifiantDeLaReference = "API";
						API.C506.NumeroDeLaReference = _DMagasin[no_magasin].CodeInterne_API;
						_UNH.WriteEDIs.Add(API);
					}

					// ======= LIN ========
					UNB.Cpt++;
					EDI.Block.LIN LIN = new EDI.Block.LIN(UNB.UNA);
					LIN.NumeroDeLigne = UNB.Cpt.ToString();
					// The UPC is trimmed and sent with code type EN.
					LIN.C212.CodeDeLObjet = Convert.ToString(ListData[0]).Trim();
					LIN.C212.TypeDeCodeDeLObjet = "EN";
					_UNH.WriteEDIs.Add(LIN);

					// ======= PIA ========
					EDI.Block.PIA PIA = new EDI.Block.PIA(UNB.UNA);
					PIA.QualifiantDeLaFonctionIdentificationDuProduit = "1";
					PIA.C212_0.CodeDeLObjet = Convert.ToString(ListData[1]);
					PIA.C212_0.TypeDeCodeDeLObjet = "SA";
					_UNH.WriteEDIs.Add(PIA);

					// ======= QTY 17 Stock ========
					EDI.Block.QTY QTY_17 = new EDI.Block.QTY(UNB.UNA);
					QTY_17.C186.QualifiantDeQuantite = "17";
					// Column 2, the stock computed by the query.
					QTY_17.C186.Quantite = Convert.ToString(ListData[2]);
					QTY_17.C186.QualifiantDeLUniteDeMesure = "PCE";
					_UNH.WriteEDIs.Add(QTY_17);

					// ======= QTY 48 Vente ========
					EDI.Block.QTY QTY_48 = new EDI.Block.QTY(UNB.UNA);
					QTY_48.C186.QualifiantDeQuantite = "48";
					// Column 3, the period sum of delivered quantities with a flag up to `S_Ex`
					// other than `S_Eq`.
					QTY_48.C186.Quantite = Convert.ToString(ListData[3]);
					QTY_48.C186.QualifiantDeLUniteDeMesure = "PCE";
					_UNH.WriteEDIs.Add(QTY_48);

					// ======= QTY 153 Xxx ========
					EDI.Block.QTY QTY_153 = new EDI.Block.QTY(UNB.UNA);
					QTY_153.C186.QualifiantDeQuantite = "153";
					// Column 4, the sum of sales dated within the period.
					QTY_153.C186.Quantite = Convert.ToString(ListData[4]);
					QTY_153.C186.QualifiantDeLUniteDeMesure = "PCE";
					_UNH.WriteEDIs.Add(QTY_153);

					// ======= QTY 191 (Ventes depuis x jours) ========
					EDI.Block.QTY QTY_191 = new EDI.Block.QTY(UNB.UNA);
					QTY_191.C186.QualifiantDeQuantite = "191";
					// Column 5, the negated period sum of `S_Eq` deliveries.
					QTY_191.C186.Quantite = Convert.ToString(ListData[5]);
					QTY_191.C186.QualifiantDeLUniteDeMesure = "PCE";
					_UNH.WriteEDIs.Add(QTY_191);

					// ======== DTM Date derniere vente ========
					if (ListData[6] != null && ListData[6] != DBNull.Value)
					{
						EDI.Block.DTM DTM10 = new EDI.Block.DTM(UNB.UNA);
						DTM10.C507.QualifiantDeLaDateOuHeureOuPeriode = "386";
						DTM10.C507.DateOuHeureOuPeriode = String.Format("{0:yyyyMMdd}", Convert.ToDateTime(ListData[6]));
						DTM10.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
						_UNH.WriteEDIs.Add(DTM10);
					}

					// ======= PRI PRX = Prix de vente unitaire (Hors taxe) ========
					EDI.Block.PRI PRI_PRX = new EDI.Block.PRI(UNB.UNA);
					PRI_PRX.C509.QualifiantDuPrix = "AAB";
					// Two decimals with the UNA's number format. For example, a price of 12.5
					// becomes "12.50", written with that format's decimal separator.
					PRI_PRX.C509.Prix = String.Format(UNB.UNA.NumberFormatInfo, "{0:#0.00}", Convert.ToDecimal(ListData[7]));
					PRI_PRX.C509.QualifiantDeLUniteDeMesure = "PCE";
					_UNH.WriteEDIs.Add(PRI_PRX);

					// ======= RFF ZZZ = Code Article ========
					EDI.Block.RFF ZZZ = new EDI.Block.RFF(UNB.UNA);
					ZZZ.C506.QualifiantDeLaReference = "ZZZ";
					// The same store-level value is repeated on every line of that store.
					ZZZ.C506.NumeroDeLaReference = _DMagasin[no_magasin].CodeArticle_ZZZ;
					_UNH.WriteEDIs.Add(ZZZ);
				}
			}

		}

		protected override string Query()
		{
			StringBuilder sb = new StringBuilder();

			// Stock is the current value plus sales and minus corrections after _Date; each subquery is
			// wrapped in COALESCE so an article with no such rows adds 0 instead of turning the
			// sum to null.
			sb.Append("SELECT MAX(co.code), m.code_modele, a.stock ");

			// Quantité en vente
			sb.Append("+ COALESCE((");
			sb.Append("SELECT SUM(d.qt_vte) ");
			sb.Append("FROM detvte AS d ");
			sb.AppendFormat("WHERE d.no_article = a.no_article AND d.date_vte > '{0}' ", StringSQL.FormatSQLDate(_Date));
			sb.Append("), 0) ");

			// Correction des stocks
			sb.Append("- COALESCE((");
			sb.Append("SELECT SUM(d.qt_mvt * d.t_sens) ");
			sb.Append("FROM mvtdet AS d ");
			sb.Append("LEFT JOIN mvtlig AS l ON(d.no_mvtlig = l.no_mvtlig) ");
			sb.Append("LEFT JOIN mvtmagasin AS mm ON(mm.no_mvtmagasin = l.no_mvtmagasin) ");
			sb.AppendFormat("WHERE d.no_article = a.no_article AND mm.datevaleur > '{0}' ", StringSQL.FormatSQLDate(_Date));
			sb.Append("), 0) ");

			// Mouvement échange (e)
			sb.Append("- COALESCE((");
			sb.Append("SELECT SUM(d.qt_liv) ");
			sb.Append("FROM detmvt AS d ");
			sb.Append("LEFT JOIN ligmvt AS l ON(d.no_ligmvt = l.no_ligmvt) ");
			sb.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
			sb.AppendFormat("WHERE d.no_article = a.no_article AND e.date_ent > '{0}' AND d.t_flag_type <= '{1}'",
				StringSQL.FormatSQLDate(_Date),
				(int)FlagTypeMouvement.FlagType.S_Ex
				);
			sb.Append("), 0), COALESCE((");

			// Mouvement échange pour les  (s)
			sb.Append("SELECT SUM(d.qt_liv) ");
			sb.Append("FROM detmvt AS d ");
			sb.Append("LEFT JOIN ligmvt AS l ON(d.no_ligmvt = l.no_ligmvt) ");
			sb.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
			sb.AppendFormat("WHERE d.no_article = a.no_article AND e.date_ent >= '{2}' AND e.date_ent <= '{0}' AND d.t_flag_type <= '{1}' AND d.t_flag_type <> '{3}'",
				StringSQL.FormatSQLDate(_Date),
				(int)FlagTypeMouvement.FlagType.S_Ex,
				StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)),
				(int)FlagTypeMouvement.FlagType.S_Eq);
			sb.Append("), 0), COALESCE((");

			// Ventes depuis x jours
			sb.Append("SELECT SUM(d.qt_vte) ");
			sb.Append("FROM detvte AS d ");
			sb.AppendFormat("WHERE d.no_article = a.no_article AND d.date_vte >= '{1}' AND d.date_vte <= '{0}' ",
				StringSQL.FormatSQLDate(_Date),
				StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)));
			sb.Append("), 0), COALESCE((");

			// Mouvements depuis x jours
			sb.Append("SELECT -SUM(d.qt_liv) ");
			sb.Append("FROM detmvt AS d ");
			sb.Append("LEFT JOIN ligmvt AS l ON(d.no_ligmvt = l.no_ligmvt) ");
			sb.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
			sb.AppendFormat("WHERE d.no_article = a.no_article AND e.date_ent >= '{1}' AND e.date_ent <= '{0}' AND d.t_flag_type = '{2}'",
				StringSQL.FormatSQLDate(_Date),
				StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)),
				(int)FlagTypeMouvement.FlagType.S_Eq);
			sb.Append("), 0), ");

			// Derniere vente, pva, magasin, marque
			sb.Append("a.derniere_date_vte, a.pva, a.no_magasin, m.no_marque ");

			// from
			sb.Append("FROM article AS a ");
			sb.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
			sb.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
			sb.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
			sb.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
			// Only codes of UPC type are joined, so `MAX(co.code)` picks the highest UPC when an
			// article has several.
			sb.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", (int)CodeUpc.typeCode.upc);

			// where
			sb.AppendFormat("WHERE m.quarantaine = 0 AND c.quarantaine = 0 AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})",
				StringSQL.GenerationIN(_Magasin),
				_ParamExportEdi.CronArgsExportEDI.No_Fournisseur,
				StringSQL.GenerationIN(_Marque)
				);

			// group by
			sb.Append("GROUP BY m.code_modele, a.stock, a.no_article, a.derniere_date_vte, a.pva, a.no_magasin, m.no_marque ");
			// having
			sb.Append("HAVING MAX(co.code) is not null ");

			//order by
			sb.Append("ORDER BY a.no_magasin, m.no_marque ");


			return sb.ToString();
		}
	}
}
