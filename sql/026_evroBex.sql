-- Sales (026_evroBex): the sales day and its cash, the sale (débit) with its lines and payments,
-- the NF525 grand totals and their signature chain, customer orders and prepaid cards.
-- Keys are numbered by the replication code: no_x = (max_no_interne << 14) | NUR.

-- The code compares and reads the period codes of the grand totals as text (upper, substring).
CREATE OR REPLACE FUNCTION upper(bigint) RETURNS text AS 'SELECT $1::text' LANGUAGE sql IMMUTABLE;

-- Payment types and their revisions (the sale keeps the revision it was paid with).
CREATE TABLE IF NOT EXISTS reglement (
    no_reglement bigint PRIMARY KEY,
    no_rev_reglement bigint,
    type_reg varchar(16) NOT NULL DEFAULT '',
    libelle varchar(64) NOT NULL DEFAULT '',
    libellecourt varchar(16) NOT NULL DEFAULT '',
    flag integer NOT NULL DEFAULT 0,
    no_monnaies bigint,
    quarantaine integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS rev_reglement (
    no_rev_reglement bigint PRIMARY KEY,
    no_reglement bigint,
    type_reg varchar(16) NOT NULL DEFAULT '',
    libelle varchar(64) NOT NULL DEFAULT '',
    libellecourt varchar(16) NOT NULL DEFAULT '',
    libelledevise varchar(16) NOT NULL DEFAULT '',
    flag integer NOT NULL DEFAULT 0,
    no_monnaies bigint
);
CREATE TABLE IF NOT EXISTS rev_entite (
    no_rev_entite bigint PRIMARY KEY,
    nom varchar(64) NOT NULL DEFAULT ''
);

-- Sellers and cashiers: their revision holds the code and names printed on the sale.
ALTER TABLE vendeur ADD COLUMN IF NOT EXISTS no_rev_user bigint;
ALTER TABLE rev_user ADD COLUMN IF NOT EXISTS code_user integer NOT NULL DEFAULT 0;
ALTER TABLE rev_user ADD COLUMN IF NOT EXISTS nom varchar(64) NOT NULL DEFAULT '';
ALTER TABLE rev_user ADD COLUMN IF NOT EXISTS prenom varchar(64) NOT NULL DEFAULT '';

-- Sales day per store, till and date (entvte) with its cash per currency (gestioncaisse).
CREATE TABLE IF NOT EXISTS entvte (
    no_entvte bigint PRIMARY KEY,
    no_magasin bigint,
    no_rev_entite bigint,
    caisse smallint NOT NULL DEFAULT 0,
    date_vte timestamp,
    datecreate timestamp,
    libelle varchar(64) NOT NULL DEFAULT '',
    ouverture timestamp,
    fermeture timestamp,
    heurecloture timestamp,
    cloture boolean NOT NULL DEFAULT false,
    findejournee boolean NOT NULL DEFAULT false,
    controle text NOT NULL DEFAULT '',
    modeecole boolean NOT NULL DEFAULT false,
    n_detail integer NOT NULL DEFAULT 0,
    n_maj integer NOT NULL DEFAULT 0,
    t_lastmodif timestamp NOT NULL DEFAULT now(),
    quarantaine integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS gestioncaisse (
    no_gestioncaisse bigint PRIMARY KEY,
    no_entvte bigint,
    no_monnaies bigint,
    fondcaisse numeric(15,5) NOT NULL DEFAULT 0,
    remiseespece numeric(15,5) NOT NULL DEFAULT 0,
    totalculcul numeric(15,5) NOT NULL DEFAULT 0,
    remisebanquetotalculcul numeric(15,5) NOT NULL DEFAULT 0,
    detailfc text NOT NULL DEFAULT '',
    detailre text NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS his_gestioncaisse (
    no_his_gestioncaisse bigint PRIMARY KEY,
    no_gestioncaisse bigint,
    no_entvte bigint,
    no_monnaies bigint,
    no_rev_user bigint,
    fondcaisse numeric(15,5) NOT NULL DEFAULT 0,
    remiseespece numeric(15,5) NOT NULL DEFAULT 0,
    heure timestamp
);
-- Drawer openings per machine.
CREATE TABLE IF NOT EXISTS caisses_log (
    machash varchar(64) PRIMARY KEY,
    tiroir integer NOT NULL DEFAULT 0,
    datetiroir date
);
-- Blind bank deposit per payment type; the payment types counted blind at the end of the day carry
-- remiseaveugle (MetierRBAvengle).
ALTER TABLE reglement ADD COLUMN IF NOT EXISTS remiseaveugle boolean NOT NULL DEFAULT false;
CREATE TABLE IF NOT EXISTS remiseaveugle (
    no_remiseaveugle bigint PRIMARY KEY,
    no_entvte bigint,
    no_reglement bigint,
    montant numeric(15,5) NOT NULL DEFAULT 0
);

-- The sale: header (ligvte), lines (detvte), payments (modreg) and their links.
CREATE TABLE IF NOT EXISTS ligvte (
    no_ligvte bigint PRIMARY KEY,
    no_entvte bigint,
    n_debit bigint,
    n_ligne integer NOT NULL DEFAULT 0,
    no_carte bigint,
    no_carte_compte bigint,
    no_vendeur bigint,
    no_rev_user bigint,
    no_rev_profil bigint,
    no_rev_entite bigint,
    no_ligvteann bigint,
    no_ligvtemodif bigint,
    autoannule_no_ligvte bigint,
    autoannulation boolean NOT NULL DEFAULT false,
    annulation boolean NOT NULL DEFAULT false,
    annulationlibelle varchar(128) NOT NULL DEFAULT '',
    libelle varchar(128) NOT NULL DEFAULT '',
    message varchar(255) DEFAULT '',
    nomlogiciel varchar(64) NOT NULL DEFAULT '',
    code_postal varchar(16) NOT NULL DEFAULT '',
    heure timestamp,
    heureutc timestamp,
    heureforce timestamp,
    flag integer NOT NULL DEFAULT 0,
    maj integer NOT NULL DEFAULT 0,
    n_maj integer NOT NULL DEFAULT 0,
    n_detail integer NOT NULL DEFAULT 0,
    ticket integer NOT NULL DEFAULT 0,
    typevente integer NOT NULL DEFAULT 0,
    typeventeinternet integer,
    exterieur boolean NOT NULL DEFAULT true,
    modeecole boolean NOT NULL DEFAULT false,
    tiketmail boolean NOT NULL DEFAULT false,
    tiketclient boolean NOT NULL DEFAULT false,
    pvtttc numeric(15,5) NOT NULL DEFAULT 0,
    pvtht numeric(15,5) NOT NULL DEFAULT 0,
    remisettc numeric(15,5) NOT NULL DEFAULT 0,
    remiseht numeric(15,5) NOT NULL DEFAULT 0,
    ecotaxettc numeric(15,5) NOT NULL DEFAULT 0,
    ecotaxeht numeric(15,5) NOT NULL DEFAULT 0,
    n_article integer NOT NULL DEFAULT 0,
    n_passage integer NOT NULL DEFAULT 0,
    n_point integer NOT NULL DEFAULT 0,
    cptbonus integer NOT NULL DEFAULT 0,
    carteindex integer NOT NULL DEFAULT 0,
    pointflottant integer NOT NULL DEFAULT 0,
    soldepoint integer NOT NULL DEFAULT 0,
    montant_cadeaux numeric(15,5) NOT NULL DEFAULT 0,
    vente numeric(15,5) NOT NULL DEFAULT 0,
    tmpn_article integer NOT NULL DEFAULT 0,
    tmpn_passage integer NOT NULL DEFAULT 0,
    tmpn_point integer NOT NULL DEFAULT 0,
    tmpcptbonus integer NOT NULL DEFAULT 0,
    tmpmontantcadeaux numeric(15,5) NOT NULL DEFAULT 0,
    tmpvente numeric(15,5) NOT NULL DEFAULT 0,
    tag varchar(64),
    tagmeta varchar(64),
    keytlr integer,
    version bigint,
    signature text,
    t_dateinsert timestamp NOT NULL DEFAULT now()
);
CREATE TABLE IF NOT EXISTS libelleproduit (
    no_libelleproduit bigint PRIMARY KEY,
    libelle varchar(128) NOT NULL DEFAULT '',
    unite integer NOT NULL DEFAULT 0,
    tailleenvente integer NOT NULL DEFAULT 1
);
CREATE TABLE IF NOT EXISTS detvte (
    no_detvte bigint PRIMARY KEY,
    no_ligvte bigint,
    no_article bigint,
    no_critmod bigint,
    no_sous_famille bigint,
    no_vendeur bigint,
    no_rev_user bigint,
    no_libelleproduit bigint,
    code_ligne integer NOT NULL DEFAULT 0,
    code varchar(32) DEFAULT '',
    code_tva integer NOT NULL DEFAULT 0,
    libelle varchar(128) NOT NULL DEFAULT '',
    heure timestamp,
    qt_vte integer NOT NULL DEFAULT 1,
    qteres integer NOT NULL DEFAULT 0,
    pv numeric(15,5) NOT NULL DEFAULT 0,
    pvs numeric(15,5),
    pvsauto numeric(15,5),
    pvs_p numeric(15,5),
    pvs_a numeric(15,5),
    pa numeric(15,5),
    no_collection bigint,
    pvuht numeric(15,5) NOT NULL DEFAULT 0,
    pvt numeric(15,5) NOT NULL DEFAULT 0,
    pvtttc numeric(15,5) NOT NULL DEFAULT 0,
    pvtht numeric(15,5) NOT NULL DEFAULT 0,
    pamp numeric(15,5) NOT NULL DEFAULT 0,
    remise numeric(15,5) NOT NULL DEFAULT 0,
    remiseht numeric(15,5) NOT NULL DEFAULT 0,
    remiseartttc numeric(15,5) NOT NULL DEFAULT 0,
    remiseartht numeric(15,5) NOT NULL DEFAULT 0,
    remiseautoart numeric(15,5) NOT NULL DEFAULT 0,
    remiseautoru numeric(15,5) NOT NULL DEFAULT 0,
    remisere numeric(15,5) NOT NULL DEFAULT 0,
    remisecarte numeric(15,5) NOT NULL DEFAULT 0,
    ecotaxeht numeric(15,5) NOT NULL DEFAULT 0,
    ecotaxettc numeric(15,5) NOT NULL DEFAULT 0,
    tva numeric(15,5) NOT NULL DEFAULT 0,
    taxe1 numeric(15,5) NOT NULL DEFAULT 0,
    taxe1_1 numeric(15,5) NOT NULL DEFAULT 0,
    taxe1_2 numeric(15,5) NOT NULL DEFAULT 0,
    taxe2 numeric(15,5) NOT NULL DEFAULT 0,
    valeur_taxe1_1 numeric(15,5) NOT NULL DEFAULT 0,
    valeur_taxe1_2 numeric(15,5) NOT NULL DEFAULT 0,
    statutvte integer NOT NULL DEFAULT 0,
    oldstatutvte integer,
    pointcadeaux integer NOT NULL DEFAULT 0,
    defectueux boolean NOT NULL DEFAULT false,
    issoldeauto boolean NOT NULL DEFAULT false,
    flag integer NOT NULL DEFAULT 0,
    maj integer NOT NULL DEFAULT 0,
    quarantaine integer NOT NULL DEFAULT 0
);
-- VAT breakdown of a sale.
CREATE TABLE IF NOT EXISTS tvavte (
    no_tvavte bigint PRIMARY KEY,
    no_ligvte bigint,
    code_tva integer NOT NULL DEFAULT 0,
    tva numeric(15,5) NOT NULL DEFAULT 0,
    taxe1 numeric(15,5) NOT NULL DEFAULT 0,
    pvtttc numeric(15,5) NOT NULL DEFAULT 0,
    pvtht numeric(15,5) NOT NULL DEFAULT 0,
    remisettc numeric(15,5) NOT NULL DEFAULT 0,
    remiseht numeric(15,5) NOT NULL DEFAULT 0,
    remiseartttc numeric(15,5) NOT NULL DEFAULT 0,
    remiseartht numeric(15,5) NOT NULL DEFAULT 0,
    ecotaxeht numeric(15,5) NOT NULL DEFAULT 0,
    ecotaxettc numeric(15,5) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS modreg (
    no_modreg bigint PRIMARY KEY,
    no_ligvte bigint,
    no_reglement bigint,
    no_rev_reglement bigint,
    no_monnaies bigint,
    no_cp_carte bigint,
    no_bon bigint,
    no_si_entcdecli bigint,
    rg numeric(15,5) NOT NULL DEFAULT 0,
    rght numeric(15,5) NOT NULL DEFAULT 0,
    taux numeric(15,8) NOT NULL DEFAULT 1,
    valeurdevise numeric(15,5) NOT NULL DEFAULT 0,
    date_dif timestamp,
    desactivation boolean NOT NULL DEFAULT false,
    tagvalide boolean NOT NULL DEFAULT true,
    verroutpe boolean NOT NULL DEFAULT false,
    transacid varchar(64) NOT NULL DEFAULT '',
    quarantaine integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS lienmodregdetvte (
    no_modreg bigint,
    no_detvte bigint,
    PRIMARY KEY (no_modreg, no_detvte)
);
-- Links of a sale to other sales and to customer orders.
CREATE TABLE IF NOT EXISTS ligvtelien (
    no_ligvtelien bigint PRIMARY KEY,
    no_ligvte bigint,
    no_ligvte_lien bigint
);
CREATE TABLE IF NOT EXISTS si_lienvte (
    no_si_lienvte bigint PRIMARY KEY,
    no_ligvte bigint,
    no_si_entcdecli bigint,
    montant numeric(15,5) NOT NULL DEFAULT 0
);
-- Reprints of a ticket, signed.
CREATE TABLE IF NOT EXISTS duplicata (
    no_duplicata bigint PRIMARY KEY,
    no_ligvte bigint,
    no_rev_user bigint,
    ticket integer NOT NULL DEFAULT 0,
    heure timestamp,
    type_impression integer NOT NULL DEFAULT 0,
    version bigint,
    motif varchar(255) NOT NULL DEFAULT '',
    signature text
);

-- NF525 grand totals: per ticket, per day (code yyyyMMdd+NUR), per month (yyyyMM+NUR) and per
-- fiscal year (yyyyMM+NUR of its last month). gtp sums absolute amounts, gtr signed amounts.
CREATE TABLE IF NOT EXISTS grandticket (
    no_grandticket bigint PRIMARY KEY,
    no_ligvte bigint,
    montantpartaux text NOT NULL DEFAULT '',
    gt numeric(15,2) NOT NULL DEFAULT 0,
    gtr numeric(15,2) NOT NULL DEFAULT 0,
    gtp numeric(15,2) NOT NULL DEFAULT 0,
    heurecloture timestamp NOT NULL DEFAULT (now() AT TIME ZONE 'utc'),
    version integer NOT NULL DEFAULT 6,
    signature text
);
DO $$
DECLARE t text;
BEGIN
    FOREACH t IN ARRAY ARRAY['grandtotal', 'grandtotalperiode', 'grandtotalperiodeexercice'] LOOP
        EXECUTE format('CREATE TABLE IF NOT EXISTS %1$s (
            no_%1$s bigint PRIMARY KEY,
            code_%1$s bigint UNIQUE,
            montantpartaux text NOT NULL DEFAULT '''',
            montantpartaux_fac text NOT NULL DEFAULT '''',
            gt numeric(15,2) NOT NULL DEFAULT 0,
            gtr numeric(15,2) NOT NULL DEFAULT 0,
            gtp numeric(15,2) NOT NULL DEFAULT 0,
            gt_fac numeric(15,2) NOT NULL DEFAULT 0,
            gtr_fac numeric(15,2) NOT NULL DEFAULT 0,
            gtp_fac numeric(15,2) NOT NULL DEFAULT 0,
            heurecloture timestamp,
            version integer NOT NULL DEFAULT 0,
            terminer boolean NOT NULL DEFAULT false,
            signature text,
            signature_fac text)', t);
    END LOOP;
END
$$;

-- Invoices (their grand totals are kept beside the tickets').
CREATE TABLE IF NOT EXISTS facture (
    no_facture bigint PRIMARY KEY,
    datecreation date
);
CREATE TABLE IF NOT EXISTS facturelien (
    no_facturelien bigint PRIMARY KEY,
    no_facture bigint
);
CREATE TABLE IF NOT EXISTS facturelig (
    no_facturelig bigint PRIMARY KEY,
    no_facturelien bigint,
    taxe1 numeric(15,5) NOT NULL DEFAULT 0,
    pvtttc numeric(15,5) NOT NULL DEFAULT 0
);

-- Customer orders, reservations and quotes: header, lines per model, details per size.
CREATE TABLE IF NOT EXISTS si_entcdecli (
    no_si_entcdecli bigint PRIMARY KEY,
    no_magasin bigint,
    no_membre bigint,
    code_ent bigint,
    date_cde timestamp,
    date_cde_year integer,
    date_annulation timestamp,
    date_validite timestamp,
    typecommande integer NOT NULL DEFAULT 0,
    etat integer NOT NULL DEFAULT 0,
    flags integer NOT NULL DEFAULT 0,
    refext varchar(64) NOT NULL DEFAULT '',
    tag varchar(64) NOT NULL DEFAULT '',
    descriptionreservation text NOT NULL DEFAULT '',
    memo text NOT NULL DEFAULT '',
    texte text NOT NULL DEFAULT '',
    totalttc numeric(15,5) NOT NULL DEFAULT 0,
    no_ligvte bigint,
    quarantaine integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS si_entcde_adr_liv (
    no_si_entcde_adr_liv bigint PRIMARY KEY,
    no_si_entcdecli bigint,
    no_adresses bigint
);
CREATE TABLE IF NOT EXISTS si_ligcdecli (
    no_si_ligcdecli bigint PRIMARY KEY,
    no_si_entcdecli bigint,
    no_critmod bigint,
    codeligne bigint,
    date_pre timestamp,
    etat integer NOT NULL DEFAULT 0,
    typecommande integer NOT NULL DEFAULT 0,
    flags integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS si_detcdecli (
    no_si_detcdecli bigint PRIMARY KEY,
    no_si_ligcdecli bigint,
    no_article bigint,
    date_pre timestamp,
    qte_cde integer NOT NULL DEFAULT 0,
    qte_exp integer NOT NULL DEFAULT 0,
    qte_annul integer NOT NULL DEFAULT 0,
    pvuttc numeric(15,5) NOT NULL DEFAULT 0,
    pvuttc_normal numeric(15,5) NOT NULL DEFAULT 0,
    statutvte integer NOT NULL DEFAULT 0
);
-- WebConnect's reservations (MetierCdeClient.WebConnectLoad): the discount and last change of the
-- order, the lines' tax rates, and the level names of each web site (si_niveau1..4).
ALTER TABLE si_entcdecli ADD COLUMN IF NOT EXISTS remise_client numeric(15,5) NOT NULL DEFAULT 0;
ALTER TABLE si_entcdecli ADD COLUMN IF NOT EXISTS t_lastmodif timestamp NOT NULL DEFAULT now();
ALTER TABLE si_detcdecli ADD COLUMN IF NOT EXISTS taxe1 numeric(15,5) NOT NULL DEFAULT 1;
ALTER TABLE si_detcdecli ADD COLUMN IF NOT EXISTS taxe2 numeric(15,5) NOT NULL DEFAULT 1;
CREATE TABLE IF NOT EXISTS si_niveau1 (no_si_niveau1 bigint PRIMARY KEY, no_niveau1 bigint, no_si_site bigint, libelle varchar(64) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS si_niveau2 (no_si_niveau2 bigint PRIMARY KEY, no_niveau2 bigint, no_si_site bigint, libelle varchar(64) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS si_niveau3 (no_si_niveau3 bigint PRIMARY KEY, no_niveau3 bigint, no_si_site bigint, libelle varchar(64) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS si_niveau4 (no_si_niveau4 bigint PRIMARY KEY, no_niveau4 bigint, no_si_site bigint, libelle varchar(64) NOT NULL DEFAULT '');

-- Prepaid cards: card types (options as XML in paramobject) and the stores that sell them, the
-- cards with their code (table code, type 12) and value.
CREATE TABLE IF NOT EXISTS cp_param (
    no_cp_param bigint PRIMARY KEY,
    no_critmod bigint,
    libelle varchar(64) NOT NULL DEFAULT '',
    paramobject text NOT NULL DEFAULT '',
    quarantaine integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS cp_magasin (
    no_cp_magasin bigint PRIMARY KEY,
    no_cp_param bigint,
    no_magasin bigint
);
CREATE TABLE IF NOT EXISTS cp_carte (
    no_cp_carte bigint PRIMARY KEY,
    no_cp_param bigint,
    no_code bigint,
    no_membre bigint,
    valeur numeric(15,5) NOT NULL DEFAULT 0,
    date_emit timestamp,
    date_depart timestamp,
    date_validite timestamp,
    vendue boolean NOT NULL DEFAULT false,
    verrou boolean NOT NULL DEFAULT false,
    pw varchar(32) NOT NULL DEFAULT '',
    quarantaine integer NOT NULL DEFAULT 0
);
-- WebConnect's prepaid cards (MetierCPCarte.WebConnectCartePrePayeeClient): the card's last change.
ALTER TABLE cp_carte ADD COLUMN IF NOT EXISTS t_lastmodif timestamp NOT NULL DEFAULT now();

-- What a sale line names: sub-family (also the unknown-code lines, vterfs), brand, categories,
-- classification, and the model's sale settings.
CREATE TABLE IF NOT EXISTS sous_famille (
    no_sous_famille bigint PRIMARY KEY,
    libelle varchar(64) NOT NULL DEFAULT '',
    code_rfs varchar(16) NOT NULL DEFAULT '',
    no_groupe_taxe bigint,
    quarantaine integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS marque (
    no_marque bigint PRIMARY KEY,
    nom varchar(64) NOT NULL DEFAULT '',
    no_pays bigint
);
-- The brand picker (013 AvRechFile) leaves out the brands in quarantine.
ALTER TABLE marque ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS categorie1 (no_categorie1 bigint PRIMARY KEY, libelle varchar(64) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS categorie2 (no_categorie2 bigint PRIMARY KEY, libelle varchar(64) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS categorie3 (no_categorie3 bigint PRIMARY KEY, libelle varchar(64) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS categorie4 (no_categorie4 bigint PRIMARY KEY, libelle varchar(64) NOT NULL DEFAULT '');
CREATE TABLE IF NOT EXISTS classification (
    no_classification bigint PRIMARY KEY,
    libelle varchar(64) NOT NULL DEFAULT '',
    t_coderef varchar(16) NOT NULL DEFAULT ''
);
-- The sale reads the model-and-colour's state as a TypeQuarantaine (an int).
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS coderef integer;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS no_groupe_taxe bigint;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS no_marque bigint;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS no_classification bigint;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS unite integer NOT NULL DEFAULT 0;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS tailleenvente integer NOT NULL DEFAULT 0;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS tailleenachat integer NOT NULL DEFAULT 0;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS flag integer NOT NULL DEFAULT 0;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS ecotaxeht numeric(15,5) NOT NULL DEFAULT 0;

-- Promotions: groups of units (a filter of articles and a quantity) in a plan, for its stores and
-- dates.
CREATE TABLE IF NOT EXISTS lotplan (
    no_lotplan bigint PRIMARY KEY,
    datedebut date,
    datefin date
);
CREATE TABLE IF NOT EXISTS lotplanmagasin (
    no_lotplanmagasin bigint PRIMARY KEY,
    no_lotplan bigint,
    no_magasin bigint
);
CREATE TABLE IF NOT EXISTS promogroup (
    no_promogroup bigint PRIMARY KEY,
    no_lotplan bigint,
    libelle varchar(64) NOT NULL DEFAULT '',
    pourcentage numeric(15,5) NOT NULL DEFAULT 0,
    pvfixe numeric(15,5) NOT NULL DEFAULT 0,
    vterfs boolean NOT NULL DEFAULT false,
    solde boolean NOT NULL DEFAULT false,
    isnonlimite boolean NOT NULL DEFAULT false,
    isfixe boolean NOT NULL DEFAULT false,
    isdernier boolean NOT NULL DEFAULT false,
    isroundeuro boolean NOT NULL DEFAULT false
);
CREATE TABLE IF NOT EXISTS promounite (
    no_promounite bigint PRIMARY KEY,
    no_promogroup bigint,
    qte integer NOT NULL DEFAULT 0,
    filtrexml text NOT NULL DEFAULT ''
);
-- Partner return slips counted by the sales that use them.
CREATE TABLE IF NOT EXISTS dorrilix (
    no_dorrilix bigint PRIMARY KEY,
    cptvte integer NOT NULL DEFAULT 0
);

-- Markdown price of an article at a date (promotion or normal markdown), 0 for none: no markdown
-- price is kept in this schema, so none applies.
CREATE OR REPLACE FUNCTION returnsolde(bigint, date, boolean, boolean, boolean, boolean, text) RETURNS numeric AS 'SELECT 0::numeric' LANGUAGE sql STABLE;
CREATE OR REPLACE FUNCTION returnprochainsolde(bigint, date, boolean, boolean, boolean, boolean) RETURNS numeric AS 'SELECT 0::numeric' LANGUAGE sql STABLE;
CREATE OR REPLACE FUNCTION returnanciensolde(bigint, date, boolean, boolean, boolean, boolean) RETURNS numeric AS 'SELECT 0::numeric' LANGUAGE sql STABLE;

-- A prepaid card's value follows the payments made with it: a card sold is a negative payment
-- (its value goes up), a card used to pay a positive one (its value goes down).
CREATE OR REPLACE FUNCTION modreg_cp_carte() RETURNS trigger AS $$
BEGIN
    IF TG_OP IN ('UPDATE', 'DELETE') AND OLD.no_cp_carte IS NOT NULL AND OLD.quarantaine = 0 THEN
        UPDATE cp_carte SET valeur = valeur + OLD.rg WHERE no_cp_carte = OLD.no_cp_carte;
    END IF;
    IF TG_OP IN ('INSERT', 'UPDATE') AND NEW.no_cp_carte IS NOT NULL AND NEW.quarantaine = 0 THEN
        UPDATE cp_carte SET valeur = valeur - NEW.rg WHERE no_cp_carte = NEW.no_cp_carte;
    END IF;
    RETURN NULL;
END
$$ LANGUAGE plpgsql;
DROP TRIGGER IF EXISTS modreg_cp_carte ON modreg;
CREATE TRIGGER modreg_cp_carte AFTER INSERT OR UPDATE OR DELETE ON modreg FOR EACH ROW EXECUTE FUNCTION modreg_cp_carte();

-- Check of a sales day, stored in entvte.controle at closing: empty when every sale of the day is
-- balanced (lines = payments) and signed, else the faulty sales.
CREATE OR REPLACE FUNCTION controlevente(bigint) RETURNS text AS $$
    SELECT COALESCE(string_agg(
        CASE WHEN COALESCE(l.signature, '') = '' THEN 'S' ELSE 'D' END || (l.no_ligvte & 16383) || '-' || (l.no_ligvte >> 14), ';'), '')
    FROM ligvte l
    WHERE l.no_entvte = $1
      AND (COALESCE(l.signature, '') = ''
        OR COALESCE((SELECT sum(d.pvtttc) FROM detvte d WHERE d.no_ligvte = l.no_ligvte), 0)
        <> COALESCE((SELECT sum(m.rg) FROM modreg m WHERE m.no_ligvte = l.no_ligvte AND m.quarantaine = 0), 0))
$$ LANGUAGE sql STABLE;
-- The sales' pieces in the NF330 journals (MetierDebit.WriteNfPiece, signed after the previous one) and the
-- sale's piece status (MetierDebit.UpdateStatus).
CREATE TABLE IF NOT EXISTS nf_piece (
    no_nf_piece bigint PRIMARY KEY,
    journal varchar(16) NOT NULL DEFAULT '',
    no_ligvte bigint,
    pvtttc numeric(15,5) NOT NULL DEFAULT 0,
    heure timestamp,
    signature text
);
ALTER TABLE ligvte ADD COLUMN IF NOT EXISTS statut_piece integer;
