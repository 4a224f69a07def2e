-- Part 008 (galreTo, Garant marketplace export): columns its 12 extracts read on the tables of
-- other parts' files (zzz_ so that it runs after all the files that create them, zz_ ones included).
-- Dates of last change that the incremental extracts compare with the partner's from_date.
ALTER TABLE fournisseur ADD COLUMN IF NOT EXISTS t_lastmodif timestamp NOT NULL DEFAULT now();
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS t_lastmaj timestamp NOT NULL DEFAULT now();
ALTER TABLE modele ADD COLUMN IF NOT EXISTS t_lastmaj timestamp NOT NULL DEFAULT now();
ALTER TABLE ligvte ADD COLUMN IF NOT EXISTS t_lastmodif timestamp NOT NULL DEFAULT now();
ALTER TABLE detvte ADD COLUMN IF NOT EXISTS t_lastmodif timestamp NOT NULL DEFAULT now();
ALTER TABLE modreg ADD COLUMN IF NOT EXISTS t_lastmodif timestamp NOT NULL DEFAULT now();
ALTER TABLE adresses ADD COLUMN IF NOT EXISTS t_lastmaj timestamp NOT NULL DEFAULT now();
ALTER TABLE pays ADD COLUMN IF NOT EXISTS t_lastmodif timestamp NOT NULL DEFAULT now();
-- Supplier identifiers.
ALTER TABLE fournisseur ADD COLUMN IF NOT EXISTS gln varchar(32) NOT NULL DEFAULT '';
ALTER TABLE fournisseur ADD COLUMN IF NOT EXISTS siret varchar(32) NOT NULL DEFAULT '';
-- Classification tree: level (0 for a root) and parent.
ALTER TABLE classification ADD COLUMN IF NOT EXISTS t_niveau integer NOT NULL DEFAULT 0;
ALTER TABLE classification ADD COLUMN IF NOT EXISTS no_classificationlien bigint;
-- Size availability of an article and of its barcodes.
ALTER TABLE article ADD COLUMN IF NOT EXISTS no_dispotaille bigint;
ALTER TABLE critcode ADD COLUMN IF NOT EXISTS no_dispotaille bigint;
-- Totals of receipt and order headers; tax multiplier of their lines (1.2 for 20 %).
ALTER TABLE entmvt ADD COLUMN IF NOT EXISTS qt_liv integer NOT NULL DEFAULT 0;
ALTER TABLE entmvt ADD COLUMN IF NOT EXISTS pa numeric(15,5) NOT NULL DEFAULT 0;
ALTER TABLE entcde ADD COLUMN IF NOT EXISTS qt_cde integer NOT NULL DEFAULT 0;
ALTER TABLE entcde ADD COLUMN IF NOT EXISTS qt_ann integer NOT NULL DEFAULT 0;
ALTER TABLE entcde ADD COLUMN IF NOT EXISTS pa numeric(15,5) NOT NULL DEFAULT 0;
ALTER TABLE entcde ADD COLUMN IF NOT EXISTS patheo_ann numeric(15,5) NOT NULL DEFAULT 0;
ALTER TABLE detmvt ADD COLUMN IF NOT EXISTS t_taxe1 numeric(9,4) NOT NULL DEFAULT 1;
ALTER TABLE detcde ADD COLUMN IF NOT EXISTS t_taxe1 numeric(9,4) NOT NULL DEFAULT 1;
-- Footfall counts per hour.
ALTER TABLE compterpassage ADD COLUMN IF NOT EXISTS heure timestamp;
-- Sales taken from a customer order.
CREATE TABLE IF NOT EXISTS ligvtecdecli (
    no_ligvtecdecli bigint PRIMARY KEY,
    no_ligvte bigint
);
