-- Special reports (024_EditionsSpec): cash journal and Z, daily sheet, stock vouchers, customer
-- balance, label sheets, photo reports, bank deposits, invoices and data exports.

-- Text helpers that the reports' SQL names: ADDSTR(a, sep, b) joins two values with the separator
-- when both are given, EMPILESTR(a, b) stacks two texts on two lines, UCFIRST capitalizes the first
-- letter, SDIV(a, b) divides or gives 0.
CREATE OR REPLACE FUNCTION addstr(text, text, text) RETURNS text AS
    'SELECT CASE WHEN COALESCE($1, '''') = '''' THEN COALESCE($3, '''') WHEN COALESCE($3, '''') = '''' THEN $1 ELSE $1 || $2 || $3 END'
    LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION addstr(bigint, text, text) RETURNS text AS 'SELECT addstr($1::text, $2, $3)' LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION addstr(text, text, bigint) RETURNS text AS 'SELECT addstr($1, $2, $3::text)' LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION addstr(bigint, text, bigint) RETURNS text AS 'SELECT addstr($1::text, $2, $3::text)' LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION empilestr(text, text) RETURNS text AS 'SELECT addstr($1, E''\n'', $2)' LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION ucfirst(text) RETURNS text AS 'SELECT upper(left($1, 1)) || substr($1, 2)' LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION sdiv(numeric, numeric) RETURNS numeric AS
    'SELECT CASE WHEN COALESCE($2, 0) = 0 THEN 0 ELSE $1 / $2 END' LANGUAGE sql IMMUTABLE;

-- The cash journal reads its dates through UPPER, as text in ISO form.
CREATE OR REPLACE FUNCTION upper(timestamp) RETURNS text AS 'SELECT to_char($1, ''YYYY-MM-DD HH24:MI:SS'')' LANGUAGE sql IMMUTABLE;

-- Bank deposits: the deposit (entremisebanque) on a bank account (comptebancaire) of a bank
-- (banque), and the payments it carries (remisebanque).
CREATE TABLE IF NOT EXISTS banque (
    no_banque bigint PRIMARY KEY,
    nom varchar(64) NOT NULL DEFAULT '',
    adresse1 varchar(64) NOT NULL DEFAULT '',
    adresse2 varchar(64) NOT NULL DEFAULT '',
    adresse3 varchar(64) NOT NULL DEFAULT '',
    cp varchar(16) NOT NULL DEFAULT '',
    ville varchar(64) NOT NULL DEFAULT '',
    no_pays bigint
);
CREATE TABLE IF NOT EXISTS comptebancaire (
    no_comptebancaire bigint PRIMARY KEY,
    no_banque bigint,
    rib varchar(64) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS entremisebanque (
    no_entremisebanque bigint PRIMARY KEY,
    no_comptebancaire bigint,
    code_remise varchar(32) NOT NULL DEFAULT '',
    date_remise date,
    libelle varchar(64) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS remisebanque (
    no_remisebanque bigint PRIMARY KEY,
    no_entremisebanque bigint,
    no_modreg bigint,
    banque varchar(64) NOT NULL DEFAULT '',
    nom varchar(64) NOT NULL DEFAULT '',
    prenom varchar(64) NOT NULL DEFAULT '',
    note text NOT NULL DEFAULT '',
    date_vte date,
    montant numeric(15,5) NOT NULL DEFAULT 0,
    notedit boolean NOT NULL DEFAULT false
);

-- Visitor counts per store and day (the Z shows them): direction and number of passages.
CREATE TABLE IF NOT EXISTS compterpassage (
    no_compterpassage bigint PRIMARY KEY,
    no_magasin bigint,
    date timestamp,
    sens integer NOT NULL DEFAULT 0,
    passage integer NOT NULL DEFAULT 0
);

-- The monthly history (HistoriquePar, grouped by store, department, family, sub-family, brand, category or
-- model): per day and model, the quantities sold (qt_vte), sold at markdown (qt_vts), delivered (qt_liv) and in
-- stock (qt_st); the net and gross sales (v_pv_r, v_pv_t) and their purchase value (v_pa), the receipts (r_pa,
-- r_pv) and the stock (s_pa, s_pv) at purchase and retail price. The report reads every value as set.
CREATE TABLE IF NOT EXISTS historique (
    no_historique bigint PRIMARY KEY,
    date date NOT NULL,
    no_magasin bigint,
    no_sous_famille bigint,
    no_marque bigint,
    no_categorie1 bigint,
    no_categorie2 bigint,
    no_categorie3 bigint,
    no_categorie4 bigint,
    no_modele bigint,
    qt_vte integer NOT NULL DEFAULT 0,
    qt_vts integer NOT NULL DEFAULT 0,
    qt_liv integer NOT NULL DEFAULT 0,
    qt_st integer NOT NULL DEFAULT 0,
    v_pv_r numeric(15,5) NOT NULL DEFAULT 0,
    v_pv_t numeric(15,5) NOT NULL DEFAULT 0,
    v_pa numeric(15,5) NOT NULL DEFAULT 0,
    r_pa numeric(15,5) NOT NULL DEFAULT 0,
    r_pv numeric(15,5) NOT NULL DEFAULT 0,
    s_pa numeric(15,5) NOT NULL DEFAULT 0,
    s_pv numeric(15,5) NOT NULL DEFAULT 0
);

-- The models' themes (the analytic sheet FicheAnalytique and the contact sheet PlancheContact show them).
CREATE TABLE IF NOT EXISTS theme (
    no_theme bigint PRIMARY KEY,
    libelle varchar(64) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS thememodele (
    no_thememodele bigint PRIMARY KEY,
    no_modele bigint,
    no_theme bigint
);
