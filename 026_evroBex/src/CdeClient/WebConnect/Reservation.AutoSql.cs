/*
 * Describes the reservation data exchanged over the web connection: a search filter, a creation
 * request with article lines and prepayments, and read models filled from SQL through
 * AutoSqlAttribute expressions. A WebConnectReservation holds its WebConnectReservationDetail
 * lines and WebConnectReservationPrepaiement payments in two lists. The line and payment types
 * both read a no_si_entcdecli column into NoCde, the same column name that gives the reservation
 * its No. Several fields are marked NonSerialized yet are still selected, because computed
 * properties such as NomVariante and NoTicket build their values from them.
 */
using static torbeZo.MetierClient;
using RepGestionSQL.AutoSql;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace evroBex.CdeClient.WebConnect
{
    [Description("Structure représentant un filtage des réservations")]
    public class WebConnectFiltreReservation
    {
        [Description("Filtre par code de réservation")]
        public string[] Codes;

        [Description("Filtre par référence extérieure (vos références)")]
        public string[] RefsExt;

        [Description("Réservation d'un client particulier")]
        public WebConnectClientId Client;

        [Description("Réservation dont la date de réservation est postérieure à cette date")]
        public DateTime? Debut;

        [Description("Réservation dont la date de réservation est antérieure à cette date")]
        public DateTime? Fin;

        [Description("Ne renvoyer que les réservations modifiées depuis la date spécifiée")]
        public DateTime? DerniereDateModif;

        [Description("Réservation annulées")]
        public bool Annulees = true;

        [Description("Réservation terminées")]
        public bool Finies = true;
    }

    [Description("Demande de création de réservation")]
    public class WebConnectReservationCreationDetail
    {
        [Description("Référence Polaris (code barres article) de l'article à réserver")]
        public string Ref;

        [Description("Prix unitaire TTC consenti, laissez vide pour réserver au tarif normal")]
        public decimal? PVUTTC;

        /// <summary>
        /// Starts at 1, so a line that never sets a quantity asks for a single unit.
        /// </summary>
        [Description("Quantité à réserver")]
        public int Qte = 1;
    }

    [Description("Demande de création de réservation")]
    public class WebConnectReservationCreation
    {
        private static object WebConnectReservationSync = new object();

        [Description("Votre référence pour cette réservation. Si précisée, doit être unique pour idempotence, non visible dans le backoffice")]
        public string RefExt;

        [Description("Client propriétaire de la réservation. S'il n'existe pas et selon le paramétrage de l'accès, il sera créé automatiquement.")]
        public WebConnectClientMinimal Client;

        [Description("Code du magasin concerné par la réservation")]
        public int? CodeMagasin;
         
        /// <summary>
        /// Paiements, Details and Notes start as empty objects rather than null, so a new request
        /// can be filled in without null checks.
        /// </summary>
        [Description("Acomptes, arrhes ou prépaiement de la réservation, si existants")]
        public WebConnectReservationPaiements Paiements = new WebConnectReservationPaiements();


        [Description("Détails de la réservation")]
		public List<WebConnectReservationCreationDetail> Details = new List<WebConnectReservationCreationDetail>();

        [Description("Notes sur la réservation")]
        public string Notes = "";
    }

    [Description("Type de prépaiement")]
    public enum WebConnectTypePrepaiement
    {
        [Description("Le paiement est effectué sous forme d'acompte")]
        Acompte = 0,

        [Description("Le paiement est effectué sous forme d'arrhes")]
        Arrhes = 1,
    }

    public class WebConnectReservationPrepaiement : IAutoSql
    {
        /// <summary>
        /// Not serialized, but still read from the same no_si_entcdecli column name that gives the
        /// reservation its No.
        /// </summary>
        [NonSerialized]
        [AutoSqlAttribute("{bon}.no_si_entcdecli", null)]
        public long NoCde;

        [NonSerialized]
        [AutoSqlAttribute("{modreg}.no_ligvte", null)]
        public long NoDebit;

        [AutoSqlAttribute("{bon}.date_emis", "Date du paiement")]
        public DateTime Date;


        /// <summary>
        /// Maps type_bon 4 to 0, which is Acompte, and every other bon type to 1, which is Arrhes,
        /// so the numbers match the enum values.
        /// </summary>
        [AutoSqlAttribute("CASE WHEN {bon}.type_bon = 4 THEN 0 ELSE 1 END", "Type de paiement")]
        public WebConnectTypePrepaiement TypePaiement;

        [AutoSqlAttribute("TRIM({code}.code)", "Code du bon d'acompte ou d'arrhe généré pour ce paiement")]
        public string CodeBon;

        [AutoSqlAttribute("{bon}.montant", "Montant du règlement")]
        public decimal Montant;

        [Description("Numéro du ticket unique dans lequel le paiement est enregistré")]
        public string NoTicket
        {
            get
            {
                // Computed on each read by passing NoDebit to the formatting routine, with both
                // other arguments null, so changing NoDebit changes the ticket shown.
                return DalvaFen.ProcedureFormatage.PFormatNF525DocumentTicket(null, null, new object[] { NoDebit });
            }
        }
    }

    [Description("Détail d'un paiement de réservation")]
    public class WebConnectReservationPaiement : MetierDebit.WebConnectReglement
    {
        [Description("Type de prépaiement")]
        public WebConnectTypePrepaiement TypePrepaiement;
    }

    [Description("Détail d'un paiement de réservation par bon")]
    public class WebConnectReservationPaiementParBon
    {
        [Description("Code du bon à utiliser")]
        public string CodeBon;

        [Description("Type de prépaiement")]
        public WebConnectTypePrepaiement TypePrepaiement;
    }

    public class WebConnectReservationPaiements
    {
        [Description("Paiements de la réservation")]
        public List<WebConnectReservationPaiement> Reglements = new List<WebConnectReservationPaiement>();

        [Description("Liste des codes des bons à utiliser pour prépayer la réservation")]
        public List<WebConnectReservationPaiementParBon> Bons = new List<WebConnectReservationPaiementParBon>();
    }

    [Description("Détail de réservation")]
    public class WebConnectReservationDetail : IAutoSql
    {
        [NonSerialized]
        [AutoSqlAttribute("{si_ligcdecli}.no_si_entcdecli", "Numéro interne de la réservation")]
        public long NoCde;

        [AutoSqlAttribute("{modele}.code_modele", "Code du produit")]
        public string Code;

        /// <summary>
        /// Joins the model reference with the variant reference padded to two digits, then casts
        /// the result to a number. For example, model 123 with variant 4 gives "12304", which
        /// becomes 12304.
        /// </summary>
        [AutoSqlAttribute("(CONCAT({modele}.coderef::VARCHAR, LPAD({critmod}.coderef::VARCHAR, 2, '0'))::BIGINT)", "Code numérique alternatif de référence pour la déclinaison, si fonctionnalité activée dans Polaris")]
        public long CodeRef;

        /// <summary>
        /// NULLIF turns an empty label into NULL, so COALESCE prefers the si_ label and falls back
        /// to the base label when the si_ label is empty or missing. The five labels below follow
        /// the same rule.
        /// </summary>
        [AutoSqlAttribute("COALESCE(NULLIF({si_modele}.libelle, ''), {modele}.libelle)", "Nom du produit")]
        public string NomProduit;

        [NonSerialized]
        [AutoSqlAttribute("COALESCE(NULLIF({si_critmod}.libelle, ''), {critmod}.libelle)", "")]
        public string LibelleDeclinaison;

        [NonSerialized]
        [AutoSqlAttribute("COALESCE(NULLIF({si_niveau1}.libelle, ''), {niveau1}.libelle)", "")]
        public string LibelleNiveau1;

        [NonSerialized]
        [AutoSqlAttribute("COALESCE(NULLIF({si_niveau2}.libelle, ''), {niveau2}.libelle)", "")]
        public string LibelleNiveau2;

        [NonSerialized]
        [AutoSqlAttribute("COALESCE(NULLIF({si_niveau3}.libelle, ''), {niveau3}.libelle)", "")]
        public string LibelleNiveau3;

        [NonSerialized]
        [AutoSqlAttribute("COALESCE(NULLIF({si_niveau4}.libelle, ''), {niveau4}.libelle)", "")]
        public string LibelleNiveau4;

        [AutoSqlAttribute("{libtaille}.libelle", "Taille")]
        public string Taille;

        /// <summary>
        /// Collects the trimmed codes of type 0 linked to the same declination and size as the
        /// article, giving an array per line. Eans below differs only in selecting type 1.
        /// </summary>
        [AutoSqlAttribute("(SELECT ARRAY_ACCUM(TRIM(code)) FROM code AS c LEFT JOIN critcode AS cc ON (c.no_code = cc.no_code) WHERE cc.no_critmod = {article}.no_critmod AND cc.no_libtaille = {article}.no_libtaille AND c.type = 0)", "Codes barres Polaris")]
        public string[] Refs;

        [AutoSqlAttribute("(SELECT ARRAY_ACCUM(TRIM(code)) FROM code AS c LEFT JOIN critcode AS cc ON (c.no_code = cc.no_code) WHERE cc.no_critmod = {article}.no_critmod AND cc.no_libtaille = {article}.no_libtaille AND c.type = 1)", "Codes barres Fournisseur (si existant)")]
        public string[] Eans;

        [AutoSqlAttribute("{si_detcdecli}.pvuttc", "Prix unitaire toutes taxes comprises consenti de l'article pour la réservation")]
        public decimal PVUTTC;

        [AutoSqlAttribute("{si_detcdecli}.pvuttc_normal", "Prix unitaire toutes taxes comprises de l'article en temps normal")]
        public decimal PVUTTC_Normal;

        /// <summary>
        /// Subtracts 1 from the stored factor, so a stored 1.20 yields a rate of 0.20. TauxTaxe2
        /// follows the same rule.
        /// </summary>
        [AutoSqlAttribute("{si_detcdecli}.taxe1 - 1", "Taux de la taxe 1 (TVA)")]
        public decimal TauxTaxe1;

        [AutoSqlAttribute("{si_detcdecli}.taxe2 - 1", "Taux de la taxe 2")]
        public decimal TauxTaxe2;

        [AutoSqlAttribute("{si_detcdecli}.qte_cde", "Quantité réservée")]
        public int QteReservee;

        [AutoSqlAttribute("{si_detcdecli}.qte_annul", "Quantité annulée")]
        public int QteAnnulee;

        [AutoSqlAttribute("{si_detcdecli}.qte_exp", "Quantité achetée")]
        public int QteAchetee;

		/// <summary>
		/// Built on each read from the selected fields rather than read from a column, which is why
		/// it cannot be used for sorting.
		/// </summary>
		[Description("Nom de la variante du produit, non triable")]
        public string NomVariante
		{
			get
			{
				System.Text.StringBuilder v = new System.Text.StringBuilder();
				// A positive CodeRef takes precedence. When CodeRef is 0 or less, the upper-cased
				// product code is used instead.
				v.Append( CodeRef > 0 ? CodeRef.ToString() : Code.ToUpper());

				// A non-blank declination label replaces all four level labels. With "Rouge" and
				// CodeRef 12304 the result is "12304 - " followed by the styled "Rouge".
				if(LibelleDeclinaison != null && LibelleDeclinaison.Trim() != "")
				{
					v.Append( " - " );
					v.Append( TemplateObjet.API.FormatString.Style( LibelleDeclinaison ) );				
				}
				else
				{
					// Without a declination label, each non-blank level label is appended in order
					// from 1 to 4, each preceded by " - ". Blank or null levels are skipped
					// without leaving an empty separator.
					if(LibelleNiveau1 != null && LibelleNiveau1.Trim() != "")
					{
						v.Append( " - " );
						v.Append( TemplateObjet.API.FormatString.Style( LibelleNiveau1 ) );				
					}	

					if(LibelleNiveau2 != null && LibelleNiveau2.Trim() != "")
					{
						v.Append( " - " );
						v.Append( TemplateObjet.API.FormatString.Style( LibelleNiveau2 ) );				
					}	

					if(LibelleNiveau3 != null && LibelleNiveau3.Trim() != "")
					{
						v.Append( " - " );
						v.Append( TemplateObjet.API.FormatString.Style( LibelleNiveau3 ) );				
					}	

					if(LibelleNiveau4 != null && LibelleNiveau4.Trim() != "")
					{
						v.Append( " - " );
						v.Append( TemplateObjet.API.FormatString.Style( LibelleNiveau4 ) );				
					}	
				}
				
				return v.ToString();
			}
		}
    }

    [Description("Réservation")]
    public class WebConnectReservation : IAutoSql
    {
        [NonSerialized]
        [AutoSqlAttribute("{si_entcdecli}.no_si_entcdecli", "Numéro interne de la réservation")]
        public long No;

        [NonSerialized]
        [AutoSqlAttribute("{si_entcdecli}.no_membre", "Numéro interne du client")]
        public long NoMembre;
         
        /// <summary>
        /// Builds the code from "1", the two digits of the year taken from position 3, the low 14
        /// bits of code_ent padded to 4 digits, and the remaining high bits padded to 6. For
        /// example, year 2024 with code_ent 49177, which is 3×16384+25, gives "1240025000003".
        /// </summary>
        [AutoSqlAttribute("CONCAT('1', SUBSTR({si_entcdecli}.date_cde_year::varchar, 3, 2), LPAD(({si_entcdecli}.code_ent&16383)::varchar, 4, '0'), LPAD(({si_entcdecli}.code_ent>>14)::varchar, 6, '0')) ", "Code de la réservation", PK = true)]
        public string Code;

        /// <summary>
        /// Returns the tag only when it starts with the prefix literal, skipping the prefix and one
        /// following character, since SUBSTR is 1-based and the offset is length plus 2. A tag
        /// without the prefix, or with nothing after it, yields NULL.
        /// </summary>
        [AutoSqlAttribute("NULLIF(CASE WHEN (SUBSTR({si_entcdecli}.tag, 1, LENGTH('@@prefixKey')) = '@@prefixKey') THEN SUBSTR({si_entcdecli}.tag, LENGTH('@@prefixKey')+2) ELSE NULL END, '')", "Votre référence pour cette réservation. Si précisée, doit être unique pour idempotence, non visible dans le backoffice")]
        public string RefExt;

        [AutoSqlAttribute("{magasin}.code_magasin", "Code du magasin dans laquelle a été effectuée cette réservation")]
        public int CodeMagasin;

        [AutoSqlAttribute("{monnaies}.code_int_a", "Code internationnal de la monnaie dans laquelle est exprimée cette réservation")]
        public string CodeDevise;

        /// <summary>
        /// The expression is null, so this attribute selects no column for the client. Only the
        /// description is given here.
        /// </summary>
        [AutoSqlAttribute(null, "Client de la réservation")]
        public WebConnectClientMinimal Client;

        [AutoSqlAttribute("{si_entcdecli}.date_cde", "Date de la réservation")]
        public DateTime Date;

        [AutoSqlAttribute("{si_entcdecli}.etat", "État de la réservation")]
        public MetierCdeClient.CdeClientState Etat;

        [AutoSqlAttribute("{si_entcdecli}.date_annulation", "Date de l'annulation")]
        public DateTime? DateAnnulation;

        [AutoSqlAttribute("{si_entcdecli}.totalttc", "Montant total de la réservation")]
        public decimal TotalTTC;

        [AutoSqlAttribute("{si_entcdecli}.remise_client", "Remise accordée")]
        public decimal RemiseTTC;

        [AutoSqlAttribute("{si_entcdecli}.texte", "Notes sur la réservation")]
        public string Notes;

        [AutoSqlAttribute("{si_entcdecli}.quarantaine", "Vrai si la réservation doit être effacée")]
        public bool Quarantaine;

        [AutoSqlAttribute("{si_entcdecli}.t_lastmodif", "Date de la dernière modification de cette réservation")]
        public DateTime DerniereModification;

        /// <summary>
        /// Starts empty. Lines and prepayments are held in separate lists from the header fields
        /// selected above.
        /// </summary>
        [Description("Détails de la réservation")]
        public List<WebConnectReservationDetail> Details = new List<WebConnectReservationDetail>();

        [Description("Détails des règlements de la réservation")]
        public List<WebConnectReservationPrepaiement> Prepaiements = new List<WebConnectReservationPrepaiement>();
    }
}
