-- Special reports (024_EditionsSpec): the columns that they read on the other parts' tables, loaded
-- after those tables are made.
ALTER TABLE reglement ADD COLUMN IF NOT EXISTS libellecourt varchar(16) NOT NULL DEFAULT '';
ALTER TABLE article ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
-- Metric articles (by the metre, weight...): the quantity is divided and the price multiplied by it.
ALTER TABLE detcde ADD COLUMN IF NOT EXISTS metriqueqte numeric(15,5) NOT NULL DEFAULT 1;
ALTER TABLE detcde ADD COLUMN IF NOT EXISTS metriquepv numeric(15,5) NOT NULL DEFAULT 1;
ALTER TABLE detmvt ADD COLUMN IF NOT EXISTS metriqueqte numeric(15,5) NOT NULL DEFAULT 1;
ALTER TABLE detmvt ADD COLUMN IF NOT EXISTS metriquepv numeric(15,5) NOT NULL DEFAULT 1;
ALTER TABLE mvtdet ADD COLUMN IF NOT EXISTS metriqueqte numeric(15,5) NOT NULL DEFAULT 1;
ALTER TABLE mvtdet ADD COLUMN IF NOT EXISTS metriquepv numeric(15,5) NOT NULL DEFAULT 1;
-- The supplier's address on the order vouchers.
ALTER TABLE fournisseur ADD COLUMN IF NOT EXISTS adresse1 varchar(64) NOT NULL DEFAULT '';
ALTER TABLE fournisseur ADD COLUMN IF NOT EXISTS adresse2 varchar(64) NOT NULL DEFAULT '';
ALTER TABLE fournisseur ADD COLUMN IF NOT EXISTS adresse3 varchar(64) NOT NULL DEFAULT '';
ALTER TABLE fournisseur ADD COLUMN IF NOT EXISTS code_postal varchar(16) NOT NULL DEFAULT '';
ALTER TABLE fournisseur ADD COLUMN IF NOT EXISTS ville varchar(64) NOT NULL DEFAULT '';
ALTER TABLE fournisseur ADD COLUMN IF NOT EXISTS no_pays bigint;
ALTER TABLE fournisseur ADD COLUMN IF NOT EXISTS tel1 varchar(32) NOT NULL DEFAULT '';
ALTER TABLE fournisseur ADD COLUMN IF NOT EXISTS fax varchar(32) NOT NULL DEFAULT '';
ALTER TABLE fournisseur ADD COLUMN IF NOT EXISTS mail_sc varchar(128) NOT NULL DEFAULT '';
ALTER TABLE fournisseur ADD COLUMN IF NOT EXISTS bon_cde_def_uid varchar(64) NOT NULL DEFAULT '';
-- The transfer vouchers: cancelled and ordered-moved quantities, selling prices with and without tax.
ALTER TABLE mvtdet ADD COLUMN IF NOT EXISTS qt_a integer NOT NULL DEFAULT 0;
ALTER TABLE mvtdet ADD COLUMN IF NOT EXISTS qt_mvtcde integer NOT NULL DEFAULT 0;
ALTER TABLE mvtdet ADD COLUMN IF NOT EXISTS pvht numeric(15,5) NOT NULL DEFAULT 0;
ALTER TABLE mvtdet ADD COLUMN IF NOT EXISTS pvttc numeric(15,5) NOT NULL DEFAULT 0;
ALTER TABLE mvtdet ADD COLUMN IF NOT EXISTS t_taxe1 numeric(15,5) NOT NULL DEFAULT 1;
