-- Part 009 (velleMex, Jaldadex export): the referencer's codes of stores and collections, and the
-- accounting flag of a sales day. zzz_ so that it runs last: it adds only the columns missing from
-- tables that other parts' files create.
CREATE TABLE IF NOT EXISTS ref_magasin (no_ref_magasin bigint PRIMARY KEY);
ALTER TABLE ref_magasin ADD COLUMN IF NOT EXISTS no_magasin bigint;
ALTER TABLE ref_magasin ADD COLUMN IF NOT EXISTS no_param_referencier bigint;
ALTER TABLE ref_magasin ADD COLUMN IF NOT EXISTS code_magasin varchar(32) NOT NULL DEFAULT '';
ALTER TABLE ref_magasin ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS ref_collection (no_ref_collection bigint PRIMARY KEY);
ALTER TABLE ref_collection ADD COLUMN IF NOT EXISTS no_collection bigint;
ALTER TABLE ref_collection ADD COLUMN IF NOT EXISTS no_param_referencier bigint;
ALTER TABLE ref_collection ADD COLUMN IF NOT EXISTS code_collection varchar(32) NOT NULL DEFAULT '';
ALTER TABLE ref_collection ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE entvte ADD COLUMN IF NOT EXISTS compta boolean NOT NULL DEFAULT false;
-- Footfall counters that the Comarch sync exports (TRAFIC): machine, sensor, date of last change.
ALTER TABLE compterpassage ADD COLUMN IF NOT EXISTS idmachine integer NOT NULL DEFAULT 0;
ALTER TABLE compterpassage ADD COLUMN IF NOT EXISTS idcapteur integer NOT NULL DEFAULT 0;
ALTER TABLE compterpassage ADD COLUMN IF NOT EXISTS t_lastmodif timestamp NOT NULL DEFAULT now();
-- The top-sales photo report (PhotoTop) joins a sub-family to its family.
ALTER TABLE sous_famille ADD COLUMN IF NOT EXISTS no_famille bigint;
