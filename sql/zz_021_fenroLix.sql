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
