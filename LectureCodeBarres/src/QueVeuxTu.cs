/*
 * Works out what a typed entry or a scanned code stands for. Rechercher clears Informations, then
 * fills it with one RetourRecherche subclass object per matching row, running parameterised
 * queries through Lire in a fixed order. Article codes and client cards come first. Then, only
 * while nothing has matched, it tries a voucher, a prepaid card, a vendor, a transfer, a sale and
 * a settlement type. The Action set before the call is copied into each article answer, and each
 * call replaces the previous results.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Globalization;
using DalvaFen;
using RepGestionBase;
using RepGestionSQL;
using TemplateObjet;

namespace piu_GestionStock
{
	/// <summary>
	/// Ce que veut dire une saisie ou un code lu : article, client... Rechercher cherche le code en base
	/// et met une réponse (Retour*) par fiche trouvée dans Informations.
	/// </summary>
	public class QueVeuxTu
	{
		/// <summary>
		/// Each value is one bit of a 64-bit long, from bit 0 to bit 57, so several actions can be
		/// combined. DEFAUT has no bit set.
		/// </summary>
		[Flags]
		public enum TAction : long
		{
			A_PARTIR_RECHERCHE = 1L << 0,
			A_PARTIR_RECHERCHE_LOCALE = 1L << 1,
			QUEVEUTUSELECT = 1L << 2,
			QUEVEUTUINFO = 1L << 3,
			QUEVEUTUSUPEXACTE = 1L << 4,
			QUEVEUTUCREEREF = 1L << 5,
			ChoisieClient = 1L << 6,
			ModifieClient = 1L << 7,
			ProdNormal = 1L << 8,
			Promo = 1L << 9,
			Cadeaux = 1L << 10,
			Retour = 1L << 11,
			AjusterStock = 1L << 12,
			CreerStockSiInexistant = 1L << 13,
			CreerLibTailleSiInexistant = 1L << 14,
			AjusterStockAvecChiffreMagique = 1L << 15,
			CreerStockSiInexistantAvecChiffreMagique = 1L << 16,
			CreerLibTailleSiInexistantAvecChiffreMagique = 1L << 17,
			AjouterSansFocus = 1L << 18,
			AjouterSansFocusAvecChiffreMagique = 1L << 19,
			AjPdtCadeaux = 1L << 20,
			AjPdtNormaux = 1L << 21,
			AjPdtSoldes = 1L << 22,
			AjPdtSoldesDefectueux = 1L << 23,
			AjTq = 1L << 24,
			Avoir = 1L << 25,
			AvoirVenteEnPoint = 1L << 26,
			VenteEnPoint = 1L << 27,
			RetourCadeaux = 1L << 28,
			SaisirQte = 1L << 29,
			PdtCadeaux = 1L << 30,
			PdtNormal = 1L << 31,
			F3 = 1L << 32,
			F4 = 1L << 33,
			F5 = 1L << 34,
			F6 = 1L << 35,
			F11 = 1L << 36,
			F12 = 1L << 37,
			F16 = 1L << 38,
			CALCUL = 1L << 39,
			Vente = 1L << 40,
			Vente_Produit = 1L << 41,
			Vendu = 1L << 42,
			VendreReservation = 1L << 43,
			SaisieTexte = 1L << 44,
			CarteProgressive_Create = 1L << 45,
			taProfilFidelite = 1L << 46,
			taRecherche = 1L << 47,
			taReassortArticle = 1L << 48,
			taQuantite = 1L << 49,
			taMontant = 1L << 50,
			taPourcentage = 1L << 51,
			taChiffre = 1L << 52,
			taPoids = 1L << 53,
			taFacteur = 1L << 54,
			taRegAuto = 1L << 55,
			taRegAutoEtLigne = 1L << 56,
			taCommande = 1L << 57,
			// No action asked (the sale sheet of 031 then takes its default).
			DEFAUT = 0
		}

		/// <summary>
		/// Several names share one value: Article, RetArticle, RetourArticle and TYPE_ARTICLE equal
		/// tiArticle, and Membre, tiMembre and TYPE_TIERS equal tiClient. A switch therefore cannot
		/// list two of these names as separate cases.
		/// </summary>
		public enum TypeInformation
		{
			tiArticle = 0,
			tiClient,
			tiBon,
			tiBonCmd,
			tiCarteInterne,
			tiDorrilix,
			tiReglement,
			tiSousFamille,
			tiVendeur,
			tiAction,
			tiMouvement,
			Article = tiArticle,
			RetArticle = tiArticle,
			RetourArticle = tiArticle,
			TYPE_ARTICLE = tiArticle,
			Membre = tiClient,
			tiMembre = tiClient,
			TYPE_TIERS = tiClient
		}

		/// <summary>
		/// Réglages d'un plugin de lecture de code (son nom de type et ses paramètres).
		/// </summary>
		public class ParamPlugRecherche
		{
			public string TypeName;
			public object Params;
		}

		/// <summary>
		/// The value does not map one-to-one to a subclass: a RetourVente carries tiBon and a
		/// RetourBon carries tiBonCmd. Test the runtime type to know which fields exist.
		/// </summary>
		public class RetourRecherche
		{
			public TypeInformation TypeInformation;
		}

		public class RetourArticle : RetourRecherche
		{
			/// <summary>
			/// Action of a code read, compared with Action: a plain read of an item carries none (0).
			/// </summary>
			public class Actions
			{
				public const int LectureCodeBarresReadItem = 0;
			}

			public TAction Action;
			public long? No_CritMod;
			public long? No_LibTaille;
			public string No_Modele;
			public string Code;
			public string CodeEan;
			public TTypeDeCode TypeCode;
			public string Code_Modele;
			public string LibelleModele;
			public string LibelleCrit;
			public string LibelleTaille;
			public string Niveau1;
			public string Niveau2;
			public string Niveau3;
			public string Niveau4;
			public int Stock;
			public TypeQuarantaine Quarantaine;
			public object Tag;
		}

		public class RetourClient : RetourRecherche
		{
			public long? No_Membre;
			public long? No_Carte;
			public string Nom;
			public string Premon;
		}

		public class RetourCarteInterne : RetourRecherche
		{
			public long? No_CP_Carte;
			public long No_CP_Param;
			public long? No_Membre;
			public string Code;
			public string PW;
			public decimal Valeur;
			public DateTime? Date_Depart;
			public DateTime? Date_Validite;
			/// <summary>
			/// Starts as an empty array rather than null, so it can be looped over before being
			/// read.
			/// </summary>
			public string[] No_Magasins = new string[0];
			public bool Vendue;
			public bool Verrou;
		}

		public class Retourmvt : RetourRecherche
		{
			public long No_MvtMagasin;
			public long NoMagasin;
			public int TypeEnt;
			public int Maj;
			public decimal QtCde;
			public decimal QtCdeMvt;
			public decimal Qt_A;
		}

		public class RetourDorrilix : RetourRecherche
		{
			public long No_Dorrilix;
			public long? No_Classification;
			public long? No_Membre;
			public string Code;
			public string Libelle;
			public decimal MontantCh;
			public decimal? PvTTC;
		}

		public class RetourVente : RetourRecherche { public long No_LigVte; }

		public class RetourBon : RetourRecherche { public long No_Bon; }

		public class RetourReglement : RetourRecherche { public long No_Reglement; }

		public class RetourSousFamille : RetourRecherche { public long No_Sous_Famille; }

		public class RetourVendeur : RetourRecherche { public long No_Vendeur; }

		public class RetourAction : RetourRecherche { public TAction Action; }

		public class RetourMultiplicateur : RetourRecherche { public int Facteur; }

		public class RetourRegAuto : RetourRecherche
		{
			public string CodeReglement;
			public decimal Montant;
			public decimal Pourcentage;
		}

		public class RetourCommandeCaisse : RetourRecherche
		{
			public string Commande;
			public string Nom;
		}

		/// <summary>
		/// Préfixe d'une recherche de client : Client puis Separateur, puis le code, le numéro ou le début du nom.
		/// </summary>
		public char Client { get { return 'C'; } }
		public char Separateur { get { return '*'; } }

		/// <summary>
		/// Holds the text actually searched: the trimmed entry, without the client prefix when one
		/// was present.
		/// </summary>
		public string ChampRecherche = "";
		public TAction Action;
		public string No_Magasin;
		public decimal P100;
		public SystemeMetrique SystemeMetrique;
		public int Taille;
		public readonly List<ParamPlugRecherche> ParamsPlug = new List<ParamPlugRecherche>();
		public readonly List<RetourRecherche> Informations = new List<RetourRecherche>();

		/// <summary>
		/// Cherche la saisie en base : un client après le préfixe Client+Separateur, sinon le code (zéros
		/// de tête ôtés) dans la table code, article ou carte de client selon son type ; à défaut un bon, une
		/// carte prépayée, un vendeur, un mouvement, une vente ou un règlement.
		/// </summary>
		public void Rechercher(ProgressTraitment Traitment, ISqlConnectionsPool Pool, string Saisie)
		{
			Informations.Clear();
			string saisie = (Saisie ?? "").Trim();
			// The prefix is "C*", and the test ignores case, so "c*dupont" also searches clients.
			// With "C* 0042", ChampRecherche becomes "0042".
			string prefixe = Client.ToString() + Separateur;
			if (saisie.StartsWith(prefixe, StringComparison.OrdinalIgnoreCase))
			{
				ChampRecherche = saisie.Substring(prefixe.Length).Trim();
				// Only fills in a missing action; an action set before the call is kept.
				if (Action == 0)
					Action = TAction.ChoisieClient;
				RechercherClients(Traitment, Pool, ChampRecherche);
				return;
			}
			ChampRecherche = saisie;
			// Leading zeros are dropped before matching the code column, so "000123" is looked up
			// as "123". An entry made only of zeros finds nothing.
			string code = saisie.TrimStart('0');
			if (code == "")
				return;
			// The article lookup and the client card lookup both run, so an entry matching both
			// gives answers of both kinds. Every later lookup runs only while Informations is
			// still empty.
			Lire(Traitment, Pool, LireArticle,
				"SELECT cc.no_critmod, cc.no_libtaille, c.code, m.code_modele, m.libelle, n1.libelle, n2.libelle, n3.libelle, n4.libelle, "
				+ "cm.libelle, lt.libelle, m.no_modele, c.type, COALESCE(cm.quarantaine, 0) FROM code AS c "
				+ "JOIN critcode AS cc ON (cc.no_code = c.no_code) LEFT JOIN critmod AS cm ON (cm.no_critmod = cc.no_critmod) "
				+ "LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = cm.no_niveau1) LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = cm.no_niveau2) "
				+ "LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = cm.no_niveau3) LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = cm.no_niveau4) "
				+ "LEFT JOIN modele AS m ON (m.no_modele = cm.no_modele) LEFT JOIN libtaille AS lt ON (lt.no_libtaille = cc.no_libtaille) "
				+ "WHERE c.code = @code AND " + ConditionCode.RetourWhereArticle("c") + " ORDER BY cc.no_critmod, cc.no_libtaille", code);
			Lire(Traitment, Pool, LireClient, SelectClient
				+ "JOIN codecarte AS cc ON (cc.no_carte = ca.no_carte) JOIN code AS c ON (c.no_code = cc.no_code) "
				+ "WHERE c.code = @code AND " + ConditionCode.RetourWhereClient("c") + " ORDER BY me.nom, me.no_membre", code);
			// Sinon un bon ou une carte prépayée par son code
			if (Informations.Count == 0)
				Lire(Traitment, Pool, r => new RetourBon { TypeInformation = TypeInformation.tiBonCmd, No_Bon = Convert.ToInt64(r.GetValue(0)) },
					"SELECT b.no_bon FROM bon AS b JOIN code AS c ON (c.no_code = b.no_code) WHERE c.code = @code AND (" + ConditionCode.RetourWhereBon("c") + ") ORDER BY b.no_bon", code);
			if (Informations.Count == 0)
				Lire(Traitment, Pool, LireCarteInterne, "SELECT cp.no_cp_carte, cp.no_cp_param, cp.no_membre, c.code, cp.pw, cp.valeur, cp.date_depart, cp.date_validite, cp.vendue, cp.verrou, "
					+ "(SELECT string_agg(m.no_magasin::text, ',') FROM cp_magasin AS m WHERE m.no_cp_param = cp.no_cp_param) FROM cp_carte AS cp JOIN code AS c ON (c.no_code = cp.no_code) "
					+ "WHERE c.code = @code AND " + ConditionCode.RetourWhereCarteInterne("c") + " ORDER BY cp.no_cp_carte", code);
			// no receives each TryParse result in turn and is then rewritten by the checks below.
			long no;
			// Un vendeur : "v" puis son code_vendeur (le ticket imprime V{code_vendeur})
			if (Informations.Count == 0 && saisie.Length > 1 && char.ToLower(saisie[0]) == 'v' && long.TryParse(saisie.Substring(1), NumberStyles.None, CultureInfo.InvariantCulture, out no))
				Lire(Traitment, Pool, r => new RetourVendeur { TypeInformation = TypeInformation.tiVendeur, No_Vendeur = Convert.ToInt64(r.GetValue(0)) },
					"SELECT no_vendeur FROM vendeur WHERE code_vendeur = @code AND quarantaine = 0 ORDER BY no_vendeur LIMIT 1", no);
			// Un bon de transfert par le code que son bordereau imprime (ProcedureFormatage.RetourCode)
			if (Informations.Count == 0 && saisie.Length == 13 && long.TryParse(saisie, NumberStyles.None, CultureInfo.InvariantCulture, out no)
				&& ProcedureFormatage.RetourCode(no = ((no / 10 % 100000000) << 14) | (no / 1000000000)) == saisie)
				Lire(Traitment, Pool, LireMouvement, "SELECT no_mvtmagasin, no_magasin, typeent, maj, t_qt_cde, t_qt_mvtcde, t_qt_a FROM mvtmagasin WHERE no_mvtmagasin = @code", no);
			// Une vente par son code de retour (le ticket imprime Signature.FormatNF525DocumentTicket, le
			// panneau client le lien ticket: ProcedureFormatage.PFormatNF525DocumentNoInterne)
			if (Informations.Count == 0 && saisie.Length > 9 && long.TryParse(saisie, NumberStyles.None, CultureInfo.InvariantCulture, out no)
				&& ProcedureFormatage.PFormatNF525DocumentNoInterne(null, null, no = ((no % 1000000000) << 14) | (no / 1000000000)) == saisie)
				LireVente(Traitment, Pool, no);
			// Signature.FormatTicketNF525Document is consulted only when nothing has matched yet.
			// Any number it gives is looked up as a sale line.
			long? ticket = Informations.Count == 0 ? Signature.FormatTicketNF525Document(saisie) : null;
			if (ticket.HasValue)
				LireVente(Traitment, Pool, ticket.Value);
			// Sinon un code de règlement (type_reg, celui que l'aide aux règlements met dans la saisie)
			if (Informations.Count == 0)
				Lire(Traitment, Pool, r => new RetourReglement { TypeInformation = TypeInformation.tiReglement, No_Reglement = Convert.ToInt64(r.GetValue(0)) },
					"SELECT no_reglement FROM reglement WHERE lower(type_reg) = lower(@code) ORDER BY no_reglement LIMIT 1", saisie);
		}

		/// <summary>
		/// Adds a RetourVente only when a ligvte row with exactly this number exists, and tags it
		/// tiBon.
		/// </summary>
		void LireVente(ProgressTraitment Traitment, ISqlConnectionsPool Pool, long No_LigVte)
		{
			Lire(Traitment, Pool, r => new RetourVente { TypeInformation = TypeInformation.tiBon, No_LigVte = Convert.ToInt64(r.GetValue(0)) },
				"SELECT no_ligvte FROM ligvte WHERE no_ligvte = @code", No_LigVte);
		}

		/// <summary>
		/// Shared start of the client queries. It ends with a space so that JOIN clauses can
		/// follow, and its four columns are in the order LireClient reads them.
		/// </summary>
		const string SelectClient = "SELECT me.no_membre, ca.no_carte, me.nom, me.prenom FROM carte AS ca JOIN membre AS me ON (me.no_membre = ca.no_membre) ";

		/// <summary>
		/// First treats the text as a card code with leading zeros dropped. Only when no card
		/// matches does it search for members whose name begins with the text, ignoring case. An
		/// empty text searches nothing.
		/// </summary>
		void RechercherClients(ProgressTraitment Traitment, ISqlConnectionsPool Pool, string Texte)
		{
			if (Texte == "")
				return;
			string code = Texte.TrimStart('0');
			if (code != "")
				Lire(Traitment, Pool, LireClient, SelectClient
					+ "JOIN codecarte AS cc ON (cc.no_carte = ca.no_carte) JOIN code AS c ON (c.no_code = cc.no_code) "
					+ "WHERE c.code = @code AND " + ConditionCode.RetourWhereClient("c") + " ORDER BY me.nom, me.no_membre", code);
			if (Informations.Count == 0)
				Lire(Traitment, Pool, LireClient,
					"SELECT me.no_membre, NULL, me.nom, me.prenom FROM membre AS me WHERE upper(me.nom) LIKE upper(@code::text) || '%' ORDER BY me.nom, me.prenom, me.no_membre",
					Texte.Replace("\\", "\\\\").Replace("%", "\\%").Replace("_", "\\_"));
		}

		RetourRecherche LireArticle(DbDataReader r)
		{
			RetourArticle ra = new RetourArticle();
			ra.TypeInformation = TypeInformation.tiArticle;
			ra.Action = Action;
			// Columns are read in the order of the article SELECT. A null no_critmod or
			// no_libtaille stays null rather than 0.
			ra.No_CritMod = r.IsDBNull(0) ? (long?)null : Convert.ToInt64(r.GetValue(0));
			ra.No_LibTaille = r.IsDBNull(1) ? (long?)null : Convert.ToInt64(r.GetValue(1));
			ra.Code = Texte(r, 2);
			// CodeEan takes the same code text as Code.
			ra.CodeEan = ra.Code;
			ra.Code_Modele = Texte(r, 3);
			ra.LibelleModele = Texte(r, 4);
			ra.Niveau1 = Texte(r, 5);
			ra.Niveau2 = Texte(r, 6);
			ra.Niveau3 = Texte(r, 7);
			ra.Niveau4 = Texte(r, 8);
			ra.LibelleCrit = Texte(r, 9);
			ra.LibelleTaille = Texte(r, 10);
			ra.No_Modele = Texte(r, 11);
			// The type and quarantine integers are cast to their enums. The query's COALESCE gives
			// 0 for a null quarantine.
			ra.TypeCode = (TTypeDeCode)Convert.ToInt32(r.GetValue(12));
			ra.Quarantaine = (TypeQuarantaine)Convert.ToInt32(r.GetValue(13));
			return ra;
		}

		RetourRecherche LireClient(DbDataReader r)
		{
			RetourClient rc = new RetourClient();
			rc.TypeInformation = TypeInformation.tiClient;
			// no_membre comes from the member table and is read without a null test. no_carte is
			// null in the name search, which selects NULL in that column.
			rc.No_Membre = Convert.ToInt64(r.GetValue(0));
			rc.No_Carte = r.IsDBNull(1) ? (long?)null : Convert.ToInt64(r.GetValue(1));
			rc.Nom = Texte(r, 2);
			rc.Premon = Texte(r, 3);
			return rc;
		}

		RetourRecherche LireCarteInterne(DbDataReader r)
		{
			RetourCarteInterne rc = new RetourCarteInterne();
			rc.TypeInformation = TypeInformation.tiCarteInterne;
			rc.No_CP_Carte = Convert.ToInt64(r.GetValue(0));
			rc.No_CP_Param = Convert.ToInt64(r.GetValue(1));
			rc.No_Membre = r.IsDBNull(2) ? (long?)null : Convert.ToInt64(r.GetValue(2));
			rc.Code = Texte(r, 3);
			rc.PW = Texte(r, 4);
			rc.Valeur = Convert.ToDecimal(r.GetValue(5));
			rc.Date_Depart = r.IsDBNull(6) ? (DateTime?)null : Convert.ToDateTime(r.GetValue(6));
			rc.Date_Validite = r.IsDBNull(7) ? (DateTime?)null : Convert.ToDateTime(r.GetValue(7));
			rc.Vendue = Convert.ToBoolean(r.GetValue(8));
			rc.Verrou = Convert.ToBoolean(r.GetValue(9));
			// The store numbers arrive as one comma-joined text from string_agg. Null gives an
			// empty array, empty pieces are dropped, and "3,7" gives {"3", "7"}.
			rc.No_Magasins = Texte(r, 10).Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
			return rc;
		}

		RetourRecherche LireMouvement(DbDataReader r)
		{
			Retourmvt rm = new Retourmvt();
			rm.TypeInformation = TypeInformation.tiMouvement;
			rm.No_MvtMagasin = Convert.ToInt64(r.GetValue(0));
			// A null store reads as 0.
			rm.NoMagasin = r.IsDBNull(1) ? 0 : Convert.ToInt64(r.GetValue(1));
			rm.TypeEnt = Convert.ToInt32(r.GetValue(2));
			rm.Maj = Convert.ToInt32(r.GetValue(3));
			rm.QtCde = Convert.ToDecimal(r.GetValue(4));
			rm.QtCdeMvt = Convert.ToDecimal(r.GetValue(5));
			rm.Qt_A = Convert.ToDecimal(r.GetValue(6));
			return rm;
		}

		/// <summary>
		/// A null column reads as an empty string, never as null.
		/// </summary>
		static string Texte(DbDataReader r, int i)
		{
			return r.IsDBNull(i) ? "" : Convert.ToString(r.GetValue(i));
		}

		void Lire(ProgressTraitment Traitment, ISqlConnectionsPool Pool, Func<DbDataReader, RetourRecherche> Ligne, string Query, object Code)
		{
			SQLQuery q = new SQLQuery(0, Query);
			q.Parameters.Add(new KeyValuePair<string, object>("code", Code));
			new SQLDirectReader(Pool, q).OnData((rd, d) =>
			{
				while (d.DataReader.Read())
				{
					rd.CancelCheck();
					Informations.Add(Ligne(d.DataReader));
				}
			}).Execute(Traitment);
		}
	}
}
