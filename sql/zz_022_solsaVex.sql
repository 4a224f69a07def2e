-- Tables of 022_solsaVex (meta-central sync): the tagmeta of rows received from the meta-central,
-- the suppliers and the store footfall counts. Named zz_ so that it runs after the files that
-- create the tables it alters (classification in 026_evroBex.sql).
ALTER TABLE grille_taille ADD COLUMN IF NOT EXISTS tagmeta varchar(64) NOT NULL DEFAULT '';
ALTER TABLE classification ADD COLUMN IF NOT EXISTS tagmeta varchar(64) NOT NULL DEFAULT '';
ALTER TABLE collection ADD COLUMN IF NOT EXISTS tagmeta varchar(64) NOT NULL DEFAULT '';
ALTER TABLE modele ADD COLUMN IF NOT EXISTS tagmeta varchar(64) NOT NULL DEFAULT '';
ALTER TABLE mvtmagasin ADD COLUMN IF NOT EXISTS tagmeta varchar(64) NOT NULL DEFAULT '';
CREATE TABLE IF NOT EXISTS fournisseur (
    no_fournisseur bigint PRIMARY KEY,
    nom varchar(64) NOT NULL DEFAULT '',
    tagmeta varchar(64) NOT NULL DEFAULT ''
);
-- The supplier picker (013 AvRechFile) leaves out the suppliers in quarantine.
ALTER TABLE fournisseur ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS compteurpassage (
    no_compteurpassage bigint PRIMARY KEY,
    no_magasin bigint,
    date_passage timestamp,
    nb_entree integer NOT NULL DEFAULT 0,
    t_lastmodif timestamp NOT NULL DEFAULT now()
);
ALTER TABLE familleclient ADD COLUMN IF NOT EXISTS t_lastmaj timestamp NOT NULL DEFAULT now();
