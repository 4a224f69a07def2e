-- 015_GestionVteBis, loaded after the parts that create these tables: the card record (ModifCartePaiement,
-- through MetierCPCarte.Get/SetCPCartePW) keeps a prepaid card's password in cp_carte.code.
ALTER TABLE cp_carte ADD COLUMN IF NOT EXISTS code varchar(32) NOT NULL DEFAULT '';
-- The product help (AideArticle) and the reservations list (ListeReservation): the model's stock, order
-- and alert marks and the size availability kept on critmod, the reserved quantity of an article, the
-- dates of a size's availability, the sub-family's code, the seasons.
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS t_n_artenstock integer NOT NULL DEFAULT 0;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS t_n_artencde integer NOT NULL DEFAULT 0;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS t_n_artenalerte integer NOT NULL DEFAULT 0;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS t_n_artavecstockmin integer NOT NULL DEFAULT 0;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS t_dispo boolean NOT NULL DEFAULT false;
ALTER TABLE article ADD COLUMN IF NOT EXISTS qrev integer NOT NULL DEFAULT 0;
ALTER TABLE dispotaille ADD COLUMN IF NOT EXISTS date_dispo date;
ALTER TABLE dispotaille ADD COLUMN IF NOT EXISTS date_dispopack date;
ALTER TABLE dispotaille ADD COLUMN IF NOT EXISTS date_mep date;
ALTER TABLE dispotaille ADD COLUMN IF NOT EXISTS vractaille boolean NOT NULL DEFAULT false;
ALTER TABLE rfs ADD COLUMN IF NOT EXISTS code_rfs varchar(16) NOT NULL DEFAULT '';
ALTER TABLE si_entcdecli ADD COLUMN IF NOT EXISTS no_external bigint;
CREATE TABLE IF NOT EXISTS saison (no_saison bigint PRIMARY KEY, libelle varchar(64) NOT NULL DEFAULT '');
-- Quantities and prices in the model's unit of sale (modele.unite, tailleenvente): no unit table is kept
-- in this schema, so an article is sold by the piece and its quantity and price stand as they are.
CREATE OR REPLACE FUNCTION unitepv(integer) RETURNS integer AS 'SELECT $1' LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION qteachat(integer, numeric, integer, integer) RETURNS numeric AS 'SELECT $2' LANGUAGE sql IMMUTABLE;
CREATE OR REPLACE FUNCTION afficheqte(integer, integer, integer) RETURNS text AS 'SELECT $2::text' LANGUAGE sql IMMUTABLE;
-- The product help's per-store grid reads the store's label (m.libelle): its name.
ALTER TABLE magasin ADD COLUMN IF NOT EXISTS libelle varchar GENERATED ALWAYS AS (nom) STORED;
-- The towns' geocoding (GeoVentes/CreationVilles) marks a postcode that is a post office only (bureau).
ALTER TABLE code_postal ADD COLUMN IF NOT EXISTS bureau boolean NOT NULL DEFAULT false;
-- The fiscal export (controleFiscaux) writes the inventories of the company's stores in the period: the inventory
-- (its date, table invent of zz_010), its stores, the articles and models it created.
CREATE TABLE IF NOT EXISTS invmagasin (no_invmagasin bigint PRIMARY KEY);
ALTER TABLE invmagasin ADD COLUMN IF NOT EXISTS no_invent bigint;
ALTER TABLE invmagasin ADD COLUMN IF NOT EXISTS no_magasin bigint;
CREATE TABLE IF NOT EXISTS invnewarticle (no_invnewarticle bigint PRIMARY KEY);
ALTER TABLE invnewarticle ADD COLUMN IF NOT EXISTS no_invmagasin bigint;
CREATE TABLE IF NOT EXISTS invnewcritmod (no_invnewcritmod bigint PRIMARY KEY);
ALTER TABLE invnewcritmod ADD COLUMN IF NOT EXISTS no_invent bigint;
