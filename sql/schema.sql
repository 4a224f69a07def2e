-- Schema of the tables that the code reads and writes, in its plainest form.
-- Create a database from it with sql/create-db.sh (see README).
-- Every table x is numbered by the replication code: no_x = (max_no_interne << 14) | NUR.
-- Foreign numbers no_y are plain bigint columns. Text read with GetString is NOT NULL DEFAULT ''.

-- Counters of the generated numbers: no_x = (max_no_interne << 14) | NUR.
CREATE TABLE maxtable (
    nomtable varchar(64) PRIMARY KEY,
    max_no_interne bigint NOT NULL
);

-- Key/value store of the installation (IDMETA, POLARIS_UPDATE, last runs of the cron tasks).
CREATE TABLE internaldatas (
    data_name varchar(64) PRIMARY KEY,
    data_value text
);

-- Countries: the country cache (SystemCaches.Pays).
CREATE TABLE pays (
    no_pays bigint PRIMARY KEY,
    pays varchar(64) NOT NULL DEFAULT '',
    province varchar(64) NOT NULL DEFAULT '',
    iso_3166a2 varchar(2) NOT NULL DEFAULT '',
    iso_3166a3 varchar(3) NOT NULL DEFAULT '',
    iso_3166n1 integer NOT NULL DEFAULT 0,
    phone_prefix varchar(8) NOT NULL DEFAULT '',
    regextel1 varchar(255) NOT NULL DEFAULT '',
    regextel2 varchar(255) NOT NULL DEFAULT '',
    formattel varchar(32) NOT NULL DEFAULT '',
    formattelmobile varchar(32) NOT NULL DEFAULT ''
);

-- Currencies: the currency cache and the store list (InfosReaders).
CREATE TABLE monnaies (
    no_monnaies bigint PRIMARY KEY,
    nom varchar(64) NOT NULL DEFAULT '',
    symbole varchar(8) NOT NULL DEFAULT '',
    code_int varchar(3) NOT NULL DEFAULT '',
    code_int_a varchar(3) NOT NULL DEFAULT '',
    flag integer NOT NULL DEFAULT 0,
    quarantaine smallint NOT NULL DEFAULT 0
);

-- Companies: tickets, order forms, the sales day (cheque payee) and the fiscal year end.
CREATE TABLE societe (
    no_societe bigint PRIMARY KEY,
    nom varchar(64) NOT NULL DEFAULT '',
    adresse1 varchar(64) NOT NULL DEFAULT '',
    adresse2 varchar(64) NOT NULL DEFAULT '',
    adresse3 varchar(64) NOT NULL DEFAULT '',
    code_postal varchar(16) NOT NULL DEFAULT '',
    ville varchar(64) NOT NULL DEFAULT '',
    no_pays bigint,
    tel1 varchar(32) NOT NULL DEFAULT '',
    fax varchar(32) NOT NULL DEFAULT '',
    web1 varchar(128) NOT NULL DEFAULT '',
    siret varchar(32) NOT NULL DEFAULT '',
    code_naf varchar(16) NOT NULL DEFAULT '',
    ordrecheque varchar(64) NOT NULL DEFAULT '',
    date_exercice date,
    quarantaine smallint NOT NULL DEFAULT 0
);

-- Stores: the store cache (SystemCaches.Magasin), the store list and filters, tickets, imports.
-- t_nomsociete, t_symbole and t_symbole2 are the company name and currency symbols kept on the store.
CREATE TABLE magasin (
    no_magasin bigint PRIMARY KEY,
    code_magasin integer NOT NULL DEFAULT 0,
    nom varchar(40) NOT NULL DEFAULT '',
    ordermagasin integer NOT NULL DEFAULT 0,
    no_societe bigint,
    no_pays bigint,
    no_monnaies bigint,
    no_double_monnaie bigint,
    code_depot bigint,
    no_rev_entite bigint,
    t_nomsociete varchar(64) NOT NULL DEFAULT '',
    t_symbole varchar(8) NOT NULL DEFAULT '',
    t_symbole2 varchar(8) NOT NULL DEFAULT '',
    adresse1 varchar(64) NOT NULL DEFAULT '',
    adresse2 varchar(64) NOT NULL DEFAULT '',
    adresse3 varchar(64) NOT NULL DEFAULT '',
    code_postal varchar(16) NOT NULL DEFAULT '',
    ville varchar(40) NOT NULL DEFAULT '',
    tel1 varchar(32) NOT NULL DEFAULT '',
    fax varchar(32) NOT NULL DEFAULT '',
    mail1 varchar(128) NOT NULL DEFAULT '',
    web1 varchar(128) NOT NULL DEFAULT '',
    siret varchar(32) NOT NULL DEFAULT '',
    codefederal varchar(32) NOT NULL DEFAULT '',
    codeprovinciale varchar(32) NOT NULL DEFAULT '',
    exterieur boolean NOT NULL DEFAULT false,
    enpvht boolean NOT NULL DEFAULT false,
    quarantaine smallint NOT NULL DEFAULT 0
);

-- Profiles: the replicator's profile list (quarantined ones left out), rights, mail, data filters,
-- the password as the service keeps it (SHA-256 of the profile number and the password, empty: none).
-- type_prog holds a TokenKind value.
CREATE TABLE profil (
    no_profil bigint PRIMARY KEY,
    utilisateur varchar(64) NOT NULL,
    icon varchar(64) NOT NULL DEFAULT '',
    no_magasin bigint,
    no_rev_user bigint,
    email varchar(128) NOT NULL DEFAULT '',
    rights text NOT NULL DEFAULT '',
    type_prog integer NOT NULL DEFAULT 0,
    datafilters text NOT NULL DEFAULT '',
    motdepasse varchar(64) NOT NULL DEFAULT '',
    quarantaine smallint NOT NULL DEFAULT 0
);

-- Scheduled tasks (CronTache, CronTaskDefinition): the plan is six cron fields,
-- options a CronTabOptions value, args the task's settings as XML, dates in UTC.
CREATE TABLE crontab (
    no_crontab bigint PRIMARY KEY,
    no_profil bigint,
    no_rep_replicateur bigint,
    libelle varchar(64) NOT NULL DEFAULT '',
    minutes varchar(64) NOT NULL DEFAULT '*',
    heures varchar(64) NOT NULL DEFAULT '*',
    jom varchar(64) NOT NULL DEFAULT '*',
    mois varchar(64) NOT NULL DEFAULT '*',
    annee varchar(64) NOT NULL DEFAULT '*',
    jos varchar(64) NOT NULL DEFAULT '*',
    operation varchar(255) NOT NULL DEFAULT '',
    args text NOT NULL DEFAULT '',
    options integer NOT NULL DEFAULT 0,
    send_report_to varchar(255) NOT NULL DEFAULT '',
    lastexecution timestamp,
    lastexecution_we timestamp,
    nextexecution timestamp,
    t_lastmodif timestamp NOT NULL DEFAULT now(),
    quarantaine smallint NOT NULL DEFAULT 0
);

-- Read at login only to check that the database schema can be read (SGBDM).
CREATE TABLE operations (
    no_operations bigint PRIMARY KEY
);

-- Lists of the built-in filter categories (Filters) and the salesmen list (InfosReaders).
CREATE TABLE membre (
    no_membre bigint PRIMARY KEY,
    nom varchar(64) NOT NULL DEFAULT ''
);

CREATE TABLE mailing (
    no_mailing bigint PRIMARY KEY,
    libelle varchar(64) NOT NULL DEFAULT ''
);

CREATE TABLE collection (
    no_collection bigint PRIMARY KEY,
    libelle varchar(64) NOT NULL DEFAULT ''
);

CREATE TABLE etiquette (
    no_etiquette bigint PRIMARY KEY,
    libelle varchar(64) NOT NULL DEFAULT ''
);

CREATE TABLE rfs (
    no_rfs bigint PRIMARY KEY,
    libelle varchar(64) NOT NULL DEFAULT ''
);

CREATE TABLE modele (
    no_modele bigint PRIMARY KEY,
    code_modele varchar(32) NOT NULL DEFAULT '',
    no_etiquette bigint,
    no_rfs bigint,
    quarantaine smallint NOT NULL DEFAULT 0
);

CREATE TABLE vendeur (
    no_vendeur bigint PRIMARY KEY,
    code_vendeur integer NOT NULL DEFAULT 0,
    nom varchar(64) NOT NULL DEFAULT '',
    quarantaine smallint NOT NULL DEFAULT 0
);
