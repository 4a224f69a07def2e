-- Part 023 torbeZo: customers (familleclient, membre, adresses), loyalty cards and their codes,
-- card types, mailing lists, automatic vouchers, and what a customer merge moves.
-- Plain types as the code reads them: (short) smallint, (int) integer, (long) bigint, (decimal)
-- numeric, (bool) boolean; text NOT NULL DEFAULT ''.

-- The duplicate-customer search (MetierClient.CreateQuery) ranks the fields by their Levenshtein distance.
CREATE EXTENSION IF NOT EXISTS fuzzystrmatch;

-- Customer (household): its main address and store; flag bit 0 = account type, bits 1-4 = client type.
CREATE TABLE IF NOT EXISTS familleclient (
    no_familleclient bigint PRIMARY KEY,
    no_adresses bigint,
    no_magasin bigint,
    date_create timestamp,
    flag integer NOT NULL DEFAULT 0,
    t_totalavoir numeric(14,2) NOT NULL DEFAULT 0,
    t_totalcredit numeric(14,2) NOT NULL DEFAULT 0,
    t_totalarrhes numeric(14,2) NOT NULL DEFAULT 0,
    t_totalacompte numeric(14,2) NOT NULL DEFAULT 0,
    t_totalboncad numeric(14,2) NOT NULL DEFAULT 0,
    t_totalchcad numeric(14,2) NOT NULL DEFAULT 0,
    quarantaine integer NOT NULL DEFAULT 0
);

CREATE TABLE IF NOT EXISTS adresses (
    no_adresses bigint PRIMARY KEY,
    no_membre bigint,
    no_pays bigint,
    typeadresse integer NOT NULL DEFAULT 0,
    libelle varchar(64) NOT NULL DEFAULT '',
    memo text NOT NULL DEFAULT '',
    adresse1 varchar(64) NOT NULL DEFAULT '',
    adresse2 varchar(64) NOT NULL DEFAULT '',
    adresse3 varchar(64) NOT NULL DEFAULT '',
    code_postal varchar(16) NOT NULL DEFAULT '',
    ville varchar(64) NOT NULL DEFAULT '',
    tel1 varchar(32) NOT NULL DEFAULT '',
    fax varchar(32) NOT NULL DEFAULT '',
    siret varchar(32) NOT NULL DEFAULT '',
    raisonsociale varchar(64) NOT NULL DEFAULT '',
    code_naf varchar(16) NOT NULL DEFAULT '',
    tva_intra varchar(32) NOT NULL DEFAULT '',
    quarantaine integer NOT NULL DEFAULT 0
);

-- Member (person) of a household; membre is in schema.sql with no_membre, nom (the store is the household's).
ALTER TABLE membre ADD COLUMN IF NOT EXISTS no_familleclient bigint;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS chef boolean NOT NULL DEFAULT false;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS ident varchar(16) NOT NULL DEFAULT '';
ALTER TABLE membre ADD COLUMN IF NOT EXISTS prenom varchar(64) NOT NULL DEFAULT '';
ALTER TABLE membre ADD COLUMN IF NOT EXISTS raisonsociale varchar(64) NOT NULL DEFAULT '';
ALTER TABLE membre ADD COLUMN IF NOT EXISTS mail varchar(128) NOT NULL DEFAULT '';
ALTER TABLE membre ADD COLUMN IF NOT EXISTS okmail boolean NOT NULL DEFAULT false;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS tel1 varchar(32) NOT NULL DEFAULT '';
ALTER TABLE membre ADD COLUMN IF NOT EXISTS tel2 varchar(32) NOT NULL DEFAULT '';
ALTER TABLE membre ADD COLUMN IF NOT EXISTS memo text NOT NULL DEFAULT '';
ALTER TABLE membre ADD COLUMN IF NOT EXISTS motdepasse varchar(64) NOT NULL DEFAULT '';
ALTER TABLE membre ADD COLUMN IF NOT EXISTS siret varchar(32) NOT NULL DEFAULT '';
ALTER TABLE membre ADD COLUMN IF NOT EXISTS code_naf varchar(16) NOT NULL DEFAULT '';
ALTER TABLE membre ADD COLUMN IF NOT EXISTS tva_intra varchar(32) NOT NULL DEFAULT '';
ALTER TABLE membre ADD COLUMN IF NOT EXISTS rcs varchar(32) NOT NULL DEFAULT '';
ALTER TABLE membre ADD COLUMN IF NOT EXISTS sexe smallint NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS jj1 smallint NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS mm1 smallint NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS aa1 smallint NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS jj2 smallint NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS mm2 smallint NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS aa2 smallint NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS jj3 smallint NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS mm3 smallint NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS aa3 smallint NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS crit1 smallint NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS crit2 smallint NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS crit3 smallint NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS flag integer NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS comptedepart numeric(14,2) NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS datecomptedepart timestamp;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS t_totalavoir numeric(14,2) NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS t_totalcredit numeric(14,2) NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS t_totalarrhes numeric(14,2) NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS t_totalacompte numeric(14,2) NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS t_totalboncad numeric(14,2) NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS t_totalchcad numeric(14,2) NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS t_lastmaj timestamp;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;

-- External keys of a member (prefix of the outside system, key there).
CREATE TABLE IF NOT EXISTS cachemembre (
    no_cachemembre bigint PRIMARY KEY,
    no_membre bigint,
    prefix varchar(32) NOT NULL DEFAULT '',
    cle varchar(128) NOT NULL DEFAULT '',
    t_lastmodif timestamp NOT NULL DEFAULT now()
);

-- Mailing lists and a member's subscriptions.
CREATE TABLE IF NOT EXISTS clidiffusion (
    no_clidiffusion bigint PRIMARY KEY,
    libelle varchar(64) NOT NULL DEFAULT '',
    tagmeta varchar(64) NOT NULL DEFAULT '',
    quarantaine integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS clidiffusionlien (
    no_clidiffusion bigint,
    no_membre bigint,
    dateentrer timestamp,
    PRIMARY KEY (no_clidiffusion, no_membre)
);
-- Last change of a subscription: the meta-central export of customers dates a family by it (MetierClient.Client).
ALTER TABLE clidiffusionlien ADD COLUMN IF NOT EXISTS t_lastmaj timestamp NOT NULL DEFAULT now();

-- Pairs of members marked as not duplicates.
CREATE TABLE IF NOT EXISTS membrenotdouble (
    no_membre bigint,
    no_membredouble bigint,
    PRIMARY KEY (no_membre, no_membredouble)
);

-- Towns known for a country (Localisation).
CREATE TABLE IF NOT EXISTS code_postal (
    no_code_postal bigint PRIMARY KEY,
    code_poste varchar(16) NOT NULL DEFAULT '',
    ville varchar(64) NOT NULL DEFAULT '',
    no_pays bigint,
    lat double precision NOT NULL DEFAULT 0,
    lng double precision NOT NULL DEFAULT 0,
    quarantaine integer NOT NULL DEFAULT 0
);

-- Loyalty card types: options as XML in paramobject, stores, article selectors.
CREATE TABLE IF NOT EXISTS typecarte (
    no_typecarte bigint PRIMARY KEY,
    libelle varchar(64) NOT NULL DEFAULT '',
    paramobject text NOT NULL DEFAULT '',
    format_def_uid varchar(64) NOT NULL DEFAULT '',
    quarantaine integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS cartemagasin (
    no_cartemagasin bigint PRIMARY KEY,
    no_typecarte bigint,
    no_magasin bigint
);
CREATE TABLE IF NOT EXISTS selecteur (
    no_selecteur bigint PRIMARY KEY,
    no_typecarte bigint,
    libelle varchar(64) NOT NULL DEFAULT '',
    paramselecteur text NOT NULL DEFAULT '',
    donnee numeric(14,2) NOT NULL DEFAULT 0,
    type integer NOT NULL DEFAULT 0,
    quarantaine integer NOT NULL DEFAULT 0
);

-- Loyalty cards, their codes, floating points and history.
CREATE TABLE IF NOT EXISTS carte (
    no_carte bigint PRIMARY KEY,
    no_membre bigint,
    no_typecarte bigint,
    date_emit timestamp,
    date_passage timestamp,
    date_validite timestamp,
    n_article integer NOT NULL DEFAULT 0,
    n_passage integer NOT NULL DEFAULT 0,
    n_point integer NOT NULL DEFAULT 0,
    total_article integer NOT NULL DEFAULT 0,
    total_passage integer NOT NULL DEFAULT 0,
    flag integer NOT NULL DEFAULT 0,
    cptbonus integer NOT NULL DEFAULT 0,
    carteindex integer NOT NULL DEFAULT 0,
    montant_cadeaux numeric(14,2) NOT NULL DEFAULT 0,
    vente numeric(14,2) NOT NULL DEFAULT 0,
    total_vente numeric(14,2) NOT NULL DEFAULT 0,
    p_rem numeric(14,2) NOT NULL DEFAULT 0,
    achat boolean,
    t_lastmodif timestamp NOT NULL DEFAULT now(),
    quarantaine integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS code (
    no_code bigint PRIMARY KEY,
    code varchar(32) NOT NULL DEFAULT '',
    type integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS codecarte (
    no_codecarte bigint PRIMARY KEY,
    no_carte bigint,
    no_code bigint,
    type integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS cartepointflottant (
    no_cartepointflottant bigint PRIMARY KEY,
    no_carte bigint,
    point integer NOT NULL DEFAULT 0,
    pointconso integer NOT NULL DEFAULT 0,
    datecreation timestamp,
    quarantaine integer NOT NULL DEFAULT 0
);
-- The sale that gave floating points: its cancellation puts them in quarantine (026 MetierDebit).
ALTER TABLE cartepointflottant ADD COLUMN IF NOT EXISTS no_ligvte bigint;
CREATE TABLE IF NOT EXISTS his_carte (
    no_his_carte bigint PRIMARY KEY,
    no_carte bigint,
    no_rev_user bigint,
    typemodif integer NOT NULL DEFAULT 0,
    heure timestamp,
    n_point integer NOT NULL DEFAULT 0,
    n_article integer NOT NULL DEFAULT 0,
    n_passage integer NOT NULL DEFAULT 0,
    vente numeric(14,2) NOT NULL DEFAULT 0,
    montant_cadeaux numeric(14,2) NOT NULL DEFAULT 0,
    cptbonus integer NOT NULL DEFAULT 0,
    carteindex integer NOT NULL DEFAULT 0
);
-- The replication user of a profile, written on each card history row.
CREATE TABLE IF NOT EXISTS rev_user (
    no_rev_user bigint PRIMARY KEY,
    no_profil bigint
);

-- Automatic vouchers: options (TOptionChAuto) as XML in paramobject, validity dates, stores.
CREATE TABLE IF NOT EXISTS paramchauto (
    no_paramchauto bigint PRIMARY KEY,
    libelle varchar(64) NOT NULL DEFAULT '',
    paramobject text NOT NULL DEFAULT '',
    datedebut date,
    datefin date,
    quarantaine integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS paramchautomagasin (
    no_paramchautomagasin bigint PRIMARY KEY,
    no_paramchauto bigint,
    no_magasin bigint
);

-- A number replaced by another after a merge (InstMappage).
CREATE TABLE IF NOT EXISTS mappage (
    nomtable varchar(64) NOT NULL,
    vno_interne bigint NOT NULL,
    rno_interne bigint NOT NULL,
    PRIMARY KEY (nomtable, vno_interne)
);

-- The columns that a customer merge moves in other parts' tables: zz_023_fusion_clients.sql.
