-- Stock and sales business objects (ralrifen_GestionStock): stores' stock, transfers, receptions
-- and supplier orders, vouchers, currency parities, tax groups, store tasks.
-- Tables are numbered by the replication code: no_x = (max_no_interne << 14) | NUR; code_ent too.

-- Stock of a model (critmod) in one size (libtaille) in one store.
CREATE TABLE IF NOT EXISTS article (
    no_article bigint PRIMARY KEY,
    no_critmod bigint,
    no_libtaille bigint,
    no_magasin bigint,
    stock integer NOT NULL DEFAULT 0,
    t_lastmodif timestamp NOT NULL DEFAULT now()
);
-- Prices of the article: supplier catalogue (pa_hc), purchase (pa), sale (pva, pvaht).
ALTER TABLE article ADD COLUMN IF NOT EXISTS pa_hc numeric(15,5) NOT NULL DEFAULT 0;
ALTER TABLE article ADD COLUMN IF NOT EXISTS pa numeric(15,5) NOT NULL DEFAULT 0;
ALTER TABLE article ADD COLUMN IF NOT EXISTS pva numeric(15,5) NOT NULL DEFAULT 0;
ALTER TABLE article ADD COLUMN IF NOT EXISTS pvaht numeric(15,5) NOT NULL DEFAULT 0;
CREATE INDEX IF NOT EXISTS article_critmod_libtaille_magasin ON article (no_critmod, no_libtaille, no_magasin);

-- Transfers: one header (mvtent), its two sides (mvtmagasin: typeent 64 sent by no_magasin to
-- no_magasinlien, 128 received), their model lines (mvtlig) and sizes (mvtdet, t_sens -1 or +1).
CREATE TABLE IF NOT EXISTS mvtent (
    no_mvtent bigint PRIMARY KEY,
    libelle varchar(64) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS mvtmagasin (
    no_mvtmagasin bigint PRIMARY KEY,
    no_mvtent bigint,
    typeent integer NOT NULL DEFAULT 0,
    code_ent bigint,
    no_magasin bigint,
    no_magasinlien bigint,
    no_collection bigint,
    datevaleur date,
    libelle varchar(64) NOT NULL DEFAULT '',
    tag varchar(64) NOT NULL DEFAULT '',
    maj integer NOT NULL DEFAULT 0,
    t_lastmodif timestamp NOT NULL DEFAULT now()
);
CREATE TABLE IF NOT EXISTS mvtlig (
    no_mvtlig bigint PRIMARY KEY,
    no_mvtmagasin bigint,
    no_critmod bigint,
    code_ligne integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS mvtdet (
    no_mvtdet bigint PRIMARY KEY,
    no_mvtlig bigint,
    no_article bigint,
    no_libtaille bigint,
    qt_cde integer NOT NULL DEFAULT 0,
    qt_mvt integer NOT NULL DEFAULT 0,
    t_sens integer NOT NULL DEFAULT 1,
    paht numeric(15,5) NOT NULL DEFAULT 0,
    pv numeric(15,5) NOT NULL DEFAULT 0,
    t_lastmodif timestamp NOT NULL DEFAULT now()
);

-- Receptions (entmvt, flag_type a DalvaFen.TypeMvt) and supplier orders (entcde, flag_type a
-- TypeCde): one header per store, all with the same code_ent and entmulti; lines per model;
-- details per size (qt_liv received, qt_cde ordered, qt_ann cancelled). maj = 2 once closed.
CREATE TABLE IF NOT EXISTS entcde (
    no_entcde bigint PRIMARY KEY,
    code_ent bigint,
    entmulti bigint,
    no_magasin bigint,
    no_collection bigint,
    no_fournisseur bigint,
    no_double_monnaie bigint,
    no_entcde_lien bigint,
    flag_type integer NOT NULL DEFAULT 0,
    date_ent date,
    libelle varchar(64) NOT NULL DEFAULT '',
    memo text NOT NULL DEFAULT '',
    tag varchar(64) NOT NULL DEFAULT '',
    coef_pa numeric(15,5) NOT NULL DEFAULT 1,
    frais numeric(15,5) NOT NULL DEFAULT 0,
    action boolean NOT NULL DEFAULT false,
    maj integer NOT NULL DEFAULT 0,
    t_lastmodif timestamp NOT NULL DEFAULT now()
);
CREATE TABLE IF NOT EXISTS ligcde (
    no_ligcde bigint PRIMARY KEY,
    no_entcde bigint,
    no_critmod bigint,
    code_ligne integer NOT NULL DEFAULT 0,
    date_liv date
);
-- An order detail's size is its article's (009 joins libtaille USING(no_libtaille) after detcde and article).
CREATE TABLE IF NOT EXISTS detcde (
    no_detcde bigint PRIMARY KEY,
    no_ligcde bigint,
    no_article bigint,
    qt_cde integer NOT NULL DEFAULT 0,
    qt_liv integer NOT NULL DEFAULT 0,
    qt_ann integer NOT NULL DEFAULT 0,
    pa numeric(15,5) NOT NULL DEFAULT 0,
    pcf numeric(15,5) NOT NULL DEFAULT 0,
    pv numeric(15,5) NOT NULL DEFAULT 0,
    pvht numeric(15,5) NOT NULL DEFAULT 0,
    pv2 numeric(15,5) NOT NULL DEFAULT 0,
    pvht2 numeric(15,5) NOT NULL DEFAULT 0,
    no_monnaies2 bigint,
    pcf2 numeric(15,5) NOT NULL DEFAULT 0,
    pa2 numeric(15,5) NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS entmvt (
    no_entmvt bigint PRIMARY KEY,
    code_ent bigint,
    entmulti bigint,
    no_magasin bigint,
    no_collection bigint,
    no_fournisseur bigint,
    no_double_monnaie bigint,
    no_entcde bigint,
    no_entcde_lien bigint,
    flag_type integer NOT NULL DEFAULT 0,
    date_ent date,
    libelle varchar(64) NOT NULL DEFAULT '',
    memo text NOT NULL DEFAULT '',
    tag varchar(64) NOT NULL DEFAULT '',
    coef_pa numeric(15,5) NOT NULL DEFAULT 1,
    frais numeric(15,5) NOT NULL DEFAULT 0,
    maj integer NOT NULL DEFAULT 0,
    t_lastmodif timestamp NOT NULL DEFAULT now()
);
-- The meta-central tag of an order or reception (025 MetaCentral.MaxTagMouvement reads the highest).
ALTER TABLE entcde ADD COLUMN IF NOT EXISTS tagmeta varchar(64) NOT NULL DEFAULT '';
ALTER TABLE entmvt ADD COLUMN IF NOT EXISTS tagmeta varchar(64) NOT NULL DEFAULT '';
CREATE TABLE IF NOT EXISTS ligmvt (
    no_ligmvt bigint PRIMARY KEY,
    no_entmvt bigint,
    no_critmod bigint,
    code_ligne integer NOT NULL DEFAULT 0,
    date_liv date
);
CREATE TABLE IF NOT EXISTS detmvt (
    no_detmvt bigint PRIMARY KEY,
    no_ligmvt bigint,
    no_article bigint,
    no_libtaille bigint,
    no_detcde bigint,
    qt_liv integer NOT NULL DEFAULT 0,
    qt_cde integer NOT NULL DEFAULT 0,
    qt_ann integer NOT NULL DEFAULT 0,
    pa numeric(15,5) NOT NULL DEFAULT 0,
    pcf numeric(15,5) NOT NULL DEFAULT 0,
    pv numeric(15,5) NOT NULL DEFAULT 0,
    pvht numeric(15,5) NOT NULL DEFAULT 0,
    pv2 numeric(15,5) NOT NULL DEFAULT 0,
    pvht2 numeric(15,5) NOT NULL DEFAULT 0,
    no_monnaies2 bigint,
    pcf2 numeric(15,5) NOT NULL DEFAULT 0,
    pa2 numeric(15,5) NOT NULL DEFAULT 0,
    t_lastmodif timestamp NOT NULL DEFAULT now()
);

-- Currency parities: taux = value of one unit in the reference currency from date_parite on.
CREATE TABLE IF NOT EXISTS parites (
    no_parites bigint PRIMARY KEY,
    no_monnaies bigint,
    date_parite date,
    taux numeric(15,8) NOT NULL DEFAULT 1
);

-- Tax groups and their rates (percent) per country from date_application on.
CREATE TABLE IF NOT EXISTS groupe_taxe (
    no_groupe_taxe bigint PRIMARY KEY,
    libelle varchar(64) NOT NULL DEFAULT '',
    code_tva integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS taxe (
    no_taxe bigint PRIMARY KEY,
    no_groupe_taxe bigint,
    no_pays bigint,
    date_application date,
    t_taxe1 numeric(9,4) NOT NULL DEFAULT 0,
    t_taxe2 numeric(9,4) NOT NULL DEFAULT 0,
    t_federale numeric(9,4) NOT NULL DEFAULT 0
);
-- The default tax group (1 << 14 | NUR 0) that a sale line without a model falls back to when the setting
-- ParamTaxeDefault is not set (026 MetierDebit.AddDetail); it has no rate until one is given for a country.
INSERT INTO groupe_taxe (no_groupe_taxe, libelle) VALUES (1 << 14, 'Taxe par défaut');

-- Store tasks (internet sales to invoice or to prepare).
CREATE TABLE IF NOT EXISTS task (
    no_task bigint PRIMARY KEY,
    no_magasin bigint,
    no_profil bigint,
    no_ligvte bigint,
    libelle varchar(128) NOT NULL DEFAULT '',
    typeent integer NOT NULL DEFAULT 0,
    datemodif timestamp,
    traite boolean NOT NULL DEFAULT false,
    quarantaine smallint NOT NULL DEFAULT 0
);

-- One row per signed ticket in the chain of grand totals.
CREATE TABLE IF NOT EXISTS grandticket (
    no_grandticket bigint PRIMARY KEY,
    no_ligvte bigint
);
ALTER TABLE grandticket ADD COLUMN IF NOT EXISTS version integer NOT NULL DEFAULT 6;

-- Barcodes: an article's (type 0) or a voucher's (type 9, TTypeDeCode.Bon) code.
CREATE TABLE IF NOT EXISTS code (
    no_code bigint PRIMARY KEY
);
ALTER TABLE code ADD COLUMN IF NOT EXISTS code varchar(32) NOT NULL DEFAULT '';
ALTER TABLE code ADD COLUMN IF NOT EXISTS type integer NOT NULL DEFAULT 0;

-- Vouchers: credit notes, gift cheques and vouchers, deposits. type_bon a TType_Bon value, an
-- amount or a percentage (p100), issued by a sale (no_ligvte) and a payment (no_modreg).
CREATE TABLE IF NOT EXISTS bon (
    no_bon bigint PRIMARY KEY,
    no_code bigint,
    type_bon integer NOT NULL DEFAULT 0,
    montant numeric(15,5) NOT NULL DEFAULT 0,
    p100 numeric(9,4) NOT NULL DEFAULT 0,
    pourcentage boolean NOT NULL DEFAULT false,
    libelle varchar(64) NOT NULL DEFAULT '',
    date_emis timestamp,
    date_validite date,
    date_retour timestamp,
    n_retour integer NOT NULL DEFAULT 0,
    cptimp integer NOT NULL DEFAULT 0,
    flag integer NOT NULL DEFAULT 0,
    reservation integer NOT NULL DEFAULT 0,
    no_membre bigint,
    no_monnaies bigint,
    no_ligvte bigint,
    no_modreg bigint,
    no_si_entcdecli bigint,
    quarantaine smallint NOT NULL DEFAULT 0
);

-- Services sold at the till: the article carrying the service and its service ticket (XML).
CREATE TABLE IF NOT EXISTS tsparams (
    no_tsparams bigint PRIMARY KEY,
    libelle varchar(64) NOT NULL DEFAULT '',
    no_critmod bigint,
    infoservice text NOT NULL DEFAULT '',
    quarantaine smallint NOT NULL DEFAULT 0
);

-- Imported top sales of a day: model code (description), sector (info1), zone (info2), position.
CREATE TABLE IF NOT EXISTS topventeent (
    no_topventeent bigint PRIMARY KEY,
    date_ent date
);
CREATE TABLE IF NOT EXISTS topvente (
    no_topvente bigint PRIMARY KEY,
    no_topventeent bigint,
    description varchar(64) NOT NULL DEFAULT '',
    info1 varchar(64) NOT NULL DEFAULT '',
    info2 varchar(64) NOT NULL DEFAULT '',
    position integer NOT NULL DEFAULT 0
);
