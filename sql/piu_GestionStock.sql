-- Tables of piu_GestionStock (service follow-up, invoices, models, definitions, barcode entries).
-- Each table is created with its key only, then given its columns, so that the files of other parts
-- that define the same tables load in any order.

-- Service kinds (read: is the kind still live).
CREATE TABLE IF NOT EXISTS ts_params (no_ts_params bigint PRIMARY KEY);
ALTER TABLE ts_params ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
ALTER TABLE ts_params ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;

-- Service tickets follow-up (MetierSuiviService): customer, store, kind, the dates of each stage.
CREATE TABLE IF NOT EXISTS ts_suivis (no_ts_suivis bigint PRIMARY KEY);
ALTER TABLE ts_suivis ADD COLUMN IF NOT EXISTS no_ts_params bigint;
ALTER TABLE ts_suivis ADD COLUMN IF NOT EXISTS no_membre bigint;
ALTER TABLE ts_suivis ADD COLUMN IF NOT EXISTS no_magasin bigint;
ALTER TABLE ts_suivis ADD COLUMN IF NOT EXISTS no_detvte bigint;
ALTER TABLE ts_suivis ADD COLUMN IF NOT EXISTS datecreation timestamp;
ALTER TABLE ts_suivis ADD COLUMN IF NOT EXISTS dateenvoie timestamp;
ALTER TABLE ts_suivis ADD COLUMN IF NOT EXISTS dateretour timestamp;
ALTER TABLE ts_suivis ADD COLUMN IF NOT EXISTS daterecuperation timestamp;
ALTER TABLE ts_suivis ADD COLUMN IF NOT EXISTS reglementfait boolean NOT NULL DEFAULT false;
ALTER TABLE ts_suivis ADD COLUMN IF NOT EXISTS pvt numeric(14,4) NOT NULL DEFAULT 0;
ALTER TABLE ts_suivis ADD COLUMN IF NOT EXISTS noteclient text NOT NULL DEFAULT '';
ALTER TABLE ts_suivis ADD COLUMN IF NOT EXISTS noteservice text NOT NULL DEFAULT '';
ALTER TABLE ts_suivis ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;

-- Articles (model and size) left for a service ticket.
CREATE TABLE IF NOT EXISTS ts_references (no_ts_references bigint PRIMARY KEY);
ALTER TABLE ts_references ADD COLUMN IF NOT EXISTS no_ts_suivis bigint;
ALTER TABLE ts_references ADD COLUMN IF NOT EXISTS no_critmod bigint;
ALTER TABLE ts_references ADD COLUMN IF NOT EXISTS no_libtaille bigint;

-- Invoices (MetierFacture): a sale's invoice; a change makes a new version (no_first_facture: the first one; no_last_facture on the old one: its replacement). codecle chains a signature over the invoices.
CREATE TABLE IF NOT EXISTS facture (no_facture bigint PRIMARY KEY);
ALTER TABLE facture ADD COLUMN IF NOT EXISTS no_ligvte bigint;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS codefacture varchar(32) NOT NULL DEFAULT '';
ALTER TABLE facture ADD COLUMN IF NOT EXISTS type_recepteur integer NOT NULL DEFAULT 0;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS no_membre bigint;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS no_magasin bigint;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS no_societe bigint;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS no_rev_entite bigint;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS datefacture timestamp;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS date_exigibilite date;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS t_annulation boolean NOT NULL DEFAULT false;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS no_first_facture bigint;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS no_last_facture bigint;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS ticket integer NOT NULL DEFAULT 0;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS dateimpression timestamp;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS nligne integer NOT NULL DEFAULT 0;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS pvht numeric(14,4) NOT NULL DEFAULT 0;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS pvttc numeric(14,4) NOT NULL DEFAULT 0;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS versionprogramme varchar(32) NOT NULL DEFAULT '';
ALTER TABLE facture ADD COLUMN IF NOT EXISTS codecle varchar(32) NOT NULL DEFAULT '';
ALTER TABLE facture ADD COLUMN IF NOT EXISTS t_firstfacture boolean NOT NULL DEFAULT false;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS ac_nom varchar(64) NOT NULL DEFAULT '';
ALTER TABLE facture ADD COLUMN IF NOT EXISTS ac_addr1 varchar(64) NOT NULL DEFAULT '';
ALTER TABLE facture ADD COLUMN IF NOT EXISTS ac_addr2 varchar(64) NOT NULL DEFAULT '';
ALTER TABLE facture ADD COLUMN IF NOT EXISTS ac_addr3 varchar(64) NOT NULL DEFAULT '';
ALTER TABLE facture ADD COLUMN IF NOT EXISTS ac_codepostal varchar(16) NOT NULL DEFAULT '';
ALTER TABLE facture ADD COLUMN IF NOT EXISTS ac_ville varchar(64) NOT NULL DEFAULT '';
ALTER TABLE facture ADD COLUMN IF NOT EXISTS ac_pays varchar(64) NOT NULL DEFAULT '';
ALTER TABLE facture ADD COLUMN IF NOT EXISTS ac_raisonsociale varchar(64) NOT NULL DEFAULT '';
ALTER TABLE facture ADD COLUMN IF NOT EXISTS ac_codenaf varchar(16) NOT NULL DEFAULT '';
ALTER TABLE facture ADD COLUMN IF NOT EXISTS ac_siret varchar(32) NOT NULL DEFAULT '';
ALTER TABLE facture ADD COLUMN IF NOT EXISTS ac_tvaintra varchar(32) NOT NULL DEFAULT '';
ALTER TABLE facture ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;

-- Sales (read by the invoice: revision; its customer is the card's, carte.no_membre by ligvte.no_carte).
CREATE TABLE IF NOT EXISTS ligvte (no_ligvte bigint PRIMARY KEY);
ALTER TABLE ligvte ADD COLUMN IF NOT EXISTS no_rev_entite bigint;

-- Sale lines (read by the invoice: totals per tax rate).
CREATE TABLE IF NOT EXISTS detvte (no_detvte bigint PRIMARY KEY);
ALTER TABLE detvte ADD COLUMN IF NOT EXISTS no_ligvte bigint;
ALTER TABLE detvte ADD COLUMN IF NOT EXISTS code_tva integer NOT NULL DEFAULT 0;
ALTER TABLE detvte ADD COLUMN IF NOT EXISTS taxe1 numeric(8,4) NOT NULL DEFAULT 1;
ALTER TABLE detvte ADD COLUMN IF NOT EXISTS pvtht numeric(14,4) NOT NULL DEFAULT 0;
ALTER TABLE detvte ADD COLUMN IF NOT EXISTS pvtttc numeric(14,4) NOT NULL DEFAULT 0;
ALTER TABLE detvte ADD COLUMN IF NOT EXISTS remiseartht numeric(14,4) NOT NULL DEFAULT 0;
ALTER TABLE detvte ADD COLUMN IF NOT EXISTS remiseartttc numeric(14,4) NOT NULL DEFAULT 0;
ALTER TABLE detvte ADD COLUMN IF NOT EXISTS remiseht numeric(14,4) NOT NULL DEFAULT 0;
ALTER TABLE detvte ADD COLUMN IF NOT EXISTS remisettc numeric(14,4) NOT NULL DEFAULT 0;

-- Models (MetierModele).
CREATE TABLE IF NOT EXISTS modele (no_modele bigint PRIMARY KEY);
ALTER TABLE modele ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
ALTER TABLE modele ADD COLUMN IF NOT EXISTS no_sous_famille bigint;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS no_categorie1 bigint;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS no_categorie2 bigint;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS no_categorie3 bigint;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS no_categorie4 bigint;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS no_marque bigint;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS no_grille_taille bigint;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS no_groupe_taxe bigint;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS ecotaxe numeric(14,4) NOT NULL DEFAULT 0;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS coderef integer;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS zonage varchar(64) NOT NULL DEFAULT '';
ALTER TABLE modele ADD COLUMN IF NOT EXISTS codedouane varchar(32) NOT NULL DEFAULT '';
ALTER TABLE modele ADD COLUMN IF NOT EXISTS no_pays bigint;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS encombrement integer NOT NULL DEFAULT 0;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS poids integer NOT NULL DEFAULT 0;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS hauteur integer NOT NULL DEFAULT 0;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS largeur integer NOT NULL DEFAULT 0;
ALTER TABLE modele ADD COLUMN IF NOT EXISTS longueur integer NOT NULL DEFAULT 0;

-- Criteria of a model: levels, collection, season, own prices (pm), bulk.
CREATE TABLE IF NOT EXISTS critmod (no_critmod bigint PRIMARY KEY);
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS no_modele bigint;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS tag varchar(64) NOT NULL DEFAULT '';
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS no_niveau1 bigint;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS no_niveau2 bigint;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS no_niveau3 bigint;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS no_niveau4 bigint;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS no_collection bigint;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS no_saison bigint;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS pm boolean NOT NULL DEFAULT false;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS vrac boolean NOT NULL DEFAULT false;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS zonage varchar(64) NOT NULL DEFAULT '';
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS coderef integer;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS no_colisgrille bigint;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS no_sequencephoto bigint;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;

-- Criterion levels.
CREATE TABLE IF NOT EXISTS niveau1 (no_niveau1 bigint PRIMARY KEY);
ALTER TABLE niveau1 ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';

CREATE TABLE IF NOT EXISTS niveau2 (no_niveau2 bigint PRIMARY KEY);
ALTER TABLE niveau2 ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';

CREATE TABLE IF NOT EXISTS niveau3 (no_niveau3 bigint PRIMARY KEY);
ALTER TABLE niveau3 ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';

CREATE TABLE IF NOT EXISTS niveau4 (no_niveau4 bigint PRIMARY KEY);
ALTER TABLE niveau4 ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';

-- Articles of a criterion by size and store (also defined by ralrifen_GestionStock.sql, loaded after this file: its columns are repeated here) and their prices.
CREATE TABLE IF NOT EXISTS article (no_article bigint PRIMARY KEY);
ALTER TABLE article ADD COLUMN IF NOT EXISTS no_critmod bigint;
ALTER TABLE article ADD COLUMN IF NOT EXISTS no_libtaille bigint;
ALTER TABLE article ADD COLUMN IF NOT EXISTS no_magasin bigint;
ALTER TABLE article ADD COLUMN IF NOT EXISTS stock integer NOT NULL DEFAULT 0;
ALTER TABLE article ADD COLUMN IF NOT EXISTS t_lastmodif timestamp NOT NULL DEFAULT now();
ALTER TABLE article ADD COLUMN IF NOT EXISTS pcf numeric(14,4) NOT NULL DEFAULT 0;
ALTER TABLE article ADD COLUMN IF NOT EXISTS pa numeric(14,4) NOT NULL DEFAULT 0;
ALTER TABLE article ADD COLUMN IF NOT EXISTS pv numeric(14,4) NOT NULL DEFAULT 0;
ALTER TABLE article ADD COLUMN IF NOT EXISTS pvht numeric(14,4) NOT NULL DEFAULT 0;
ALTER TABLE article ADD COLUMN IF NOT EXISTS no_classification bigint;

-- Barcode of an article (model and size).
CREATE TABLE IF NOT EXISTS critcode (no_critcode bigint PRIMARY KEY);
ALTER TABLE critcode ADD COLUMN IF NOT EXISTS no_code bigint;
ALTER TABLE critcode ADD COLUMN IF NOT EXISTS no_critmod bigint;
ALTER TABLE critcode ADD COLUMN IF NOT EXISTS no_libtaille bigint;

-- Saved definitions (MetierDefinitions): XML (def), UID, category (MetierDefinitions.Category flags), revision.
CREATE TABLE IF NOT EXISTS definitions (no_definitions bigint PRIMARY KEY);
ALTER TABLE definitions ADD COLUMN IF NOT EXISTS category integer NOT NULL DEFAULT 0;
ALTER TABLE definitions ADD COLUMN IF NOT EXISTS def text NOT NULL DEFAULT '';
ALTER TABLE definitions ADD COLUMN IF NOT EXISTS protected boolean NOT NULL DEFAULT false;
ALTER TABLE definitions ADD COLUMN IF NOT EXISTS enabled smallint NOT NULL DEFAULT 1;
ALTER TABLE definitions ADD COLUMN IF NOT EXISTS uid varchar(64) NOT NULL DEFAULT '';
ALTER TABLE definitions ADD COLUMN IF NOT EXISTS contentuid varchar(64) NOT NULL DEFAULT '';
ALTER TABLE definitions ADD COLUMN IF NOT EXISTS libelle varchar(128) NOT NULL DEFAULT '';
ALTER TABLE definitions ADD COLUMN IF NOT EXISTS path varchar(255) NOT NULL DEFAULT '';
ALTER TABLE definitions ADD COLUMN IF NOT EXISTS md5 varchar(32) NOT NULL DEFAULT '';
ALTER TABLE definitions ADD COLUMN IF NOT EXISTS revision integer NOT NULL DEFAULT 0;
ALTER TABLE definitions ADD COLUMN IF NOT EXISTS no_profil bigint;
ALTER TABLE definitions ADD COLUMN IF NOT EXISTS selector varchar(64) NOT NULL DEFAULT '';
ALTER TABLE definitions ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;

-- Barcode entries (GestionBase): inventory header and its scanned lines.
CREATE TABLE IF NOT EXISTS entinvbar (no_entinvbar bigint PRIMARY KEY);
ALTER TABLE entinvbar ADD COLUMN IF NOT EXISTS no_invent bigint;
ALTER TABLE entinvbar ADD COLUMN IF NOT EXISTS no_magasin bigint;
ALTER TABLE entinvbar ADD COLUMN IF NOT EXISTS date timestamp;
ALTER TABLE entinvbar ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
ALTER TABLE entinvbar ADD COLUMN IF NOT EXISTS maj integer NOT NULL DEFAULT 0;
ALTER TABLE entinvbar ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;

CREATE TABLE IF NOT EXISTS invcode (no_invcode bigint PRIMARY KEY);
ALTER TABLE invcode ADD COLUMN IF NOT EXISTS no_entinvbar bigint;
ALTER TABLE invcode ADD COLUMN IF NOT EXISTS code varchar(32) NOT NULL DEFAULT '';
ALTER TABLE invcode ADD COLUMN IF NOT EXISTS qte_d integer NOT NULL DEFAULT 0;
ALTER TABLE invcode ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;

-- Reception: flag is an OpRec value; lienrecbar links the supplier orders.
CREATE TABLE IF NOT EXISTS entrecbar (no_entrecbar bigint PRIMARY KEY);
ALTER TABLE entrecbar ADD COLUMN IF NOT EXISTS no_magasin bigint;
ALTER TABLE entrecbar ADD COLUMN IF NOT EXISTS no_collection bigint;
ALTER TABLE entrecbar ADD COLUMN IF NOT EXISTS date timestamp;
ALTER TABLE entrecbar ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
ALTER TABLE entrecbar ADD COLUMN IF NOT EXISTS flag integer NOT NULL DEFAULT 0;
ALTER TABLE entrecbar ADD COLUMN IF NOT EXISTS coef_pa numeric(10,4) NOT NULL DEFAULT 1;
ALTER TABLE entrecbar ADD COLUMN IF NOT EXISTS maj integer NOT NULL DEFAULT 0;
ALTER TABLE entrecbar ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;

CREATE TABLE IF NOT EXISTS reccode (no_reccode bigint PRIMARY KEY);
ALTER TABLE reccode ADD COLUMN IF NOT EXISTS no_entrecbar bigint;
ALTER TABLE reccode ADD COLUMN IF NOT EXISTS code varchar(32) NOT NULL DEFAULT '';
ALTER TABLE reccode ADD COLUMN IF NOT EXISTS qte_d integer NOT NULL DEFAULT 0;
ALTER TABLE reccode ADD COLUMN IF NOT EXISTS pa numeric(14,4) NOT NULL DEFAULT 0;
ALTER TABLE reccode ADD COLUMN IF NOT EXISTS pv numeric(14,4) NOT NULL DEFAULT 0;
ALTER TABLE reccode ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;

-- Returns and other moves: flag is an OpMvt value.
CREATE TABLE IF NOT EXISTS entmvtbar (no_entmvtbar bigint PRIMARY KEY);
ALTER TABLE entmvtbar ADD COLUMN IF NOT EXISTS no_magasin bigint;
ALTER TABLE entmvtbar ADD COLUMN IF NOT EXISTS no_collection bigint;
ALTER TABLE entmvtbar ADD COLUMN IF NOT EXISTS date timestamp;
ALTER TABLE entmvtbar ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
ALTER TABLE entmvtbar ADD COLUMN IF NOT EXISTS flag integer NOT NULL DEFAULT 0;
ALTER TABLE entmvtbar ADD COLUMN IF NOT EXISTS maj integer NOT NULL DEFAULT 0;
ALTER TABLE entmvtbar ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;

CREATE TABLE IF NOT EXISTS mvtcode (no_mvtcode bigint PRIMARY KEY);
ALTER TABLE mvtcode ADD COLUMN IF NOT EXISTS no_entmvtbar bigint;
ALTER TABLE mvtcode ADD COLUMN IF NOT EXISTS code varchar(32) NOT NULL DEFAULT '';
ALTER TABLE mvtcode ADD COLUMN IF NOT EXISTS qte_d integer NOT NULL DEFAULT 0;
ALTER TABLE mvtcode ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;

-- Price changes: no_soldeentete is the sales plan, ndemarque the markdown number.
CREATE TABLE IF NOT EXISTS entprixbar (no_entprixbar bigint PRIMARY KEY);
ALTER TABLE entprixbar ADD COLUMN IF NOT EXISTS no_magasin bigint;
ALTER TABLE entprixbar ADD COLUMN IF NOT EXISTS no_collection bigint;
ALTER TABLE entprixbar ADD COLUMN IF NOT EXISTS no_soldeentete bigint;
ALTER TABLE entprixbar ADD COLUMN IF NOT EXISTS date timestamp;
ALTER TABLE entprixbar ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
ALTER TABLE entprixbar ADD COLUMN IF NOT EXISTS ndemarque integer NOT NULL DEFAULT 0;
ALTER TABLE entprixbar ADD COLUMN IF NOT EXISTS maj integer NOT NULL DEFAULT 0;
ALTER TABLE entprixbar ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;

CREATE TABLE IF NOT EXISTS prixcode (no_prixcode bigint PRIMARY KEY);
ALTER TABLE prixcode ADD COLUMN IF NOT EXISTS no_entprixbar bigint;
ALTER TABLE prixcode ADD COLUMN IF NOT EXISTS code varchar(32) NOT NULL DEFAULT '';
ALTER TABLE prixcode ADD COLUMN IF NOT EXISTS pv numeric(14,4) NOT NULL DEFAULT 0;
ALTER TABLE prixcode ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;

-- Transfers: soustype is a MetierMvt.TypeUniversalMvt value; each line has its sending (no_magasin) and receiving (no_magasinlien) store; tralienbar links the planned transfers (mvtmagasin).
CREATE TABLE IF NOT EXISTS enttrabar (no_enttrabar bigint PRIMARY KEY);
ALTER TABLE enttrabar ADD COLUMN IF NOT EXISTS no_collection bigint;
ALTER TABLE enttrabar ADD COLUMN IF NOT EXISTS date timestamp;
ALTER TABLE enttrabar ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
ALTER TABLE enttrabar ADD COLUMN IF NOT EXISTS soustype integer NOT NULL DEFAULT 0;
ALTER TABLE enttrabar ADD COLUMN IF NOT EXISTS coef_pa numeric(10,4) NOT NULL DEFAULT 1;
ALTER TABLE enttrabar ADD COLUMN IF NOT EXISTS maj integer NOT NULL DEFAULT 0;
ALTER TABLE enttrabar ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;

CREATE TABLE IF NOT EXISTS tracode (no_tracode bigint PRIMARY KEY);
ALTER TABLE tracode ADD COLUMN IF NOT EXISTS no_enttrabar bigint;
ALTER TABLE tracode ADD COLUMN IF NOT EXISTS code varchar(32) NOT NULL DEFAULT '';
ALTER TABLE tracode ADD COLUMN IF NOT EXISTS qte_d integer NOT NULL DEFAULT 0;
ALTER TABLE tracode ADD COLUMN IF NOT EXISTS no_magasin bigint;
ALTER TABLE tracode ADD COLUMN IF NOT EXISTS no_magasinlien bigint;
ALTER TABLE tracode ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;

-- Customer orders (deleted from the reservations list).
CREATE TABLE IF NOT EXISTS si_entcdecli (no_si_entcdecli bigint PRIMARY KEY);
ALTER TABLE si_entcdecli ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;

CREATE TABLE IF NOT EXISTS lienrecbar (no_entrecbar bigint, no_entcde bigint, PRIMARY KEY (no_entrecbar, no_entcde));
CREATE TABLE IF NOT EXISTS tralienbar (no_enttrabar bigint, no_mvtmagasin bigint, PRIMARY KEY (no_enttrabar, no_mvtmagasin));
