-- Part 021 (fenroLix, with 014 mellaNia): scheduled imports, EDI exports, photo import.
-- Import settings per supplier profile, files already imported, supplier-code mappings.
CREATE TABLE IF NOT EXISTS param_referencier (
  no_param_referencier bigint PRIMARY KEY,
  libelle varchar(64) NOT NULL DEFAULT '',
  donneexml text NOT NULL DEFAULT '',
  no_fournisseur bigint,
  no_mappage_referencier bigint
);
CREATE TABLE IF NOT EXISTS filecontrol (
  no_filecontrol bigint PRIMARY KEY,
  md5 varchar(64) NOT NULL DEFAULT '',
  size bigint NOT NULL DEFAULT 0,
  type bigint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS ref_mapping (
  no_ref_mapping bigint PRIMARY KEY,
  typemapping integer NOT NULL DEFAULT 0,
  code_mapping varchar(64) NOT NULL DEFAULT '',
  no_param_referencier bigint,
  importation boolean NOT NULL DEFAULT false,
  quarantaine integer NOT NULL DEFAULT 0,
  no_categorie1 bigint, no_categorie2 bigint, no_categorie3 bigint, no_categorie4 bigint,
  no_niveau1 bigint, no_niveau2 bigint, no_niveau3 bigint, no_niveau4 bigint,
  no_collection bigint, no_marque bigint, no_magasin bigint, no_pays bigint, no_saison bigint,
  no_rfs bigint, no_sous_famille bigint, no_grilletaille bigint,
  no_libellesniveau1 bigint, no_libellesniveau2 bigint, no_libellesniveau3 bigint, no_libellesniveau4 bigint,
  no_libellestailles bigint
);
-- Interchange references of the EDI exports; supplier of each brand.
CREATE TABLE IF NOT EXISTS refedi (no_refedi bigint PRIMARY KEY);
CREATE TABLE IF NOT EXISTS lienfourmarque (
  no_lienfourmarque bigint,
  no_fournisseur bigint,
  no_marque bigint,
  PRIMARY KEY (no_fournisseur, no_marque)
);
-- Supplier codes of sizes, sub-families and families per profile; sub-family a model came with.
CREATE TABLE IF NOT EXISTS ref_taille (
  no_ref_taille bigint PRIMARY KEY,
  code_taille varchar(32) NOT NULL DEFAULT '',
  libtaille varchar(16) NOT NULL DEFAULT '',
  code_grille varchar(32) NOT NULL DEFAULT '',
  no_param_referencier bigint,
  quarantaine integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS ref_sous_famille (
  no_ref_sous_famille bigint PRIMARY KEY,
  code_sous_famille varchar(32) NOT NULL DEFAULT '',
  no_sous_famille bigint,
  no_param_referencier bigint,
  quarantaine integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS ref_rfs_modele (
  no_ref_rfs_modele bigint PRIMARY KEY,
  no_modele bigint,
  no_ref_sous_famille bigint
);
CREATE TABLE IF NOT EXISTS ref_famille (
  no_ref_famille bigint PRIMARY KEY,
  no_famille bigint,
  code_famille varchar(32) NOT NULL DEFAULT '',
  no_param_referencier bigint
);
CREATE TABLE IF NOT EXISTS rayon (
  no_rayon bigint PRIMARY KEY,
  code_rayon varchar(8) NOT NULL DEFAULT '',
  libelle varchar(64) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS famille (
  no_famille bigint PRIMARY KEY,
  no_rayon bigint,
  code_famille varchar(8) NOT NULL DEFAULT '',
  libelle varchar(64) NOT NULL DEFAULT ''
);
-- Parcel grids and their sizes; supplier availability per size.
CREATE TABLE IF NOT EXISTS colisgrille (
  no_colisgrille bigint PRIMARY KEY,
  libelle varchar(64) NOT NULL DEFAULT '',
  quarantaine integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS colistaille (
  no_colistaille bigint PRIMARY KEY,
  no_colisgrille bigint,
  piece integer NOT NULL DEFAULT 0,
  ordre integer,
  code_taille varchar(32) NOT NULL DEFAULT '',
  listaille varchar(256) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS dispotaille (
  no_dispotaille bigint PRIMARY KEY,
  no_critmod bigint,
  no_libtaille bigint,
  dispo integer NOT NULL DEFAULT 0,
  dispopack integer NOT NULL DEFAULT 0,
  datedispo date,
  datedispopack date,
  datemep date,
  stockfourn integer NOT NULL DEFAULT 0,
  vrac boolean NOT NULL DEFAULT true
);
-- Markdown and promotion plans: header, stores, prices per article and markdown.
CREATE TABLE IF NOT EXISTS soldeentete (
  no_soldeentete bigint PRIMARY KEY,
  code varchar(32) NOT NULL DEFAULT '',
  libelle varchar(64) NOT NULL DEFAULT '',
  date_debut date,
  date_fin date,
  ndemarque integer NOT NULL DEFAULT 1,
  promotion boolean NOT NULL DEFAULT false,
  internet boolean NOT NULL DEFAULT false,
  magasin boolean NOT NULL DEFAULT true,
  arrondi text NOT NULL DEFAULT '',
  quarantaine integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS soldemagasin (
  no_soldemagasin bigint PRIMARY KEY,
  no_soldeentete bigint,
  no_magasin bigint,
  actif boolean NOT NULL DEFAULT false
);
CREATE TABLE IF NOT EXISTS soldeprix (
  no_soldeprix bigint PRIMARY KEY,
  no_soldeentete bigint,
  no_article bigint,
  demarque integer NOT NULL DEFAULT 1,
  pvs numeric(15,5),
  p numeric(15,5)
);
-- Web sites and the texts of models and colours for each.
CREATE TABLE IF NOT EXISTS si_site (
  no_si_site bigint PRIMARY KEY,
  libelle varchar(64) NOT NULL DEFAULT ''
);
-- The web-site picker (013 AvRechFile) leaves out the sites in quarantine.
ALTER TABLE si_site ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS si_modele (
  no_si_modele bigint PRIMARY KEY,
  no_modele bigint,
  no_si_site bigint,
  libelle varchar(128) NOT NULL DEFAULT '',
  description text NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS si_critmod (
  no_si_critmod bigint PRIMARY KEY,
  no_critmod bigint,
  no_si_site bigint,
  libelle varchar(128) NOT NULL DEFAULT '',
  description text NOT NULL DEFAULT ''
);
-- Tax rates by period (read to take the tax out of tax-inclusive catalogue prices).
CREATE TABLE IF NOT EXISTS tauxtaxe (
  no_tauxtaxe bigint PRIMARY KEY,
  no_taxe bigint,
  taux numeric(15,5) NOT NULL DEFAULT 0,
  date_debut date,
  date_fin date,
  ordre integer NOT NULL DEFAULT 1
);
-- Country names are matched without accents.
CREATE OR REPLACE FUNCTION polaris_unaccent(text) RETURNS text AS
$$ SELECT translate(lower($1), 'àâäáãåçéèêëíìîïñóòôöõúùûüýÿ', 'aaaaaaceeeeiiiinooooouuuuyy') $$ LANGUAGE sql IMMUTABLE;
