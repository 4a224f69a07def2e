-- Part 021 (fenroLix, with 014 mellaNia): columns its importers and exports use on the tables of
-- other parts' files (loaded after 021_fenroLix.sql).
-- Reference data the importers create or look up by label.
ALTER TABLE categorie1 ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
ALTER TABLE categorie2 ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
ALTER TABLE categorie3 ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
ALTER TABLE categorie4 ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
ALTER TABLE niveau1 ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE niveau2 ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE niveau3 ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE niveau4 ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE collection ADD COLUMN IF NOT EXISTS date_debut date;
ALTER TABLE collection ADD COLUMN IF NOT EXISTS date_fin date;
ALTER TABLE collection ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE detmvt ADD COLUMN IF NOT EXISTS t_flag_type integer NOT NULL DEFAULT 0;
ALTER TABLE detmvt ADD COLUMN IF NOT EXISTS pamp numeric(15,5);
ALTER TABLE detvte ADD COLUMN IF NOT EXISTS date_vte date;
ALTER TABLE sous_famille ADD COLUMN IF NOT EXISTS no_grille_taille bigint;
ALTER TABLE grille_taille ADD COLUMN IF NOT EXISTS groupeclassification varchar(64) NOT NULL DEFAULT '';
ALTER TABLE grille_taille ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE libtaille ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE sous_famille ADD COLUMN IF NOT EXISTS no_etiquette bigint;
ALTER TABLE classification ADD COLUMN IF NOT EXISTS code varchar(16) NOT NULL DEFAULT '';
ALTER TABLE classification ADD COLUMN IF NOT EXISTS no_parent bigint;
ALTER TABLE classification ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE classification ADD COLUMN IF NOT EXISTS no_grille_taille bigint;
ALTER TABLE classification ADD COLUMN IF NOT EXISTS no_saison bigint;
ALTER TABLE classification ADD COLUMN IF NOT EXISTS no_etiquette bigint;
ALTER TABLE classification ADD COLUMN IF NOT EXISTS no_groupe_taxe bigint;
ALTER TABLE article ADD COLUMN IF NOT EXISTS derniere_date_vte date;
ALTER TABLE article ADD COLUMN IF NOT EXISTS pamp numeric(15,5) NOT NULL DEFAULT 0;
ALTER TABLE article ADD COLUMN IF NOT EXISTS qsm integer NOT NULL DEFAULT 0;
ALTER TABLE entcde ADD COLUMN IF NOT EXISTS annulation boolean NOT NULL DEFAULT false;
ALTER TABLE entcde ADD COLUMN IF NOT EXISTS flag2 integer NOT NULL DEFAULT 0;
ALTER TABLE entmvt ADD COLUMN IF NOT EXISTS annulation boolean NOT NULL DEFAULT false;
ALTER TABLE entvte ADD COLUMN IF NOT EXISTS flag integer NOT NULL DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS t_lastmodif timestamp NOT NULL DEFAULT now();
ALTER TABLE modele ADD COLUMN IF NOT EXISTS volume integer NOT NULL DEFAULT 0;
