-- Loaded after ralrifen_GestionStock.sql, which makes mvtmagasin.
-- Barcode entries (010_SaisieCodeBarres): the pending store movements a transfer entry is linked to (ListTransfert,
-- CompareX): their kind and the quantities ordered, already moved and on hand in transfers.
ALTER TABLE mvtmagasin ADD COLUMN IF NOT EXISTS soustype integer NOT NULL DEFAULT 0;
ALTER TABLE mvtmagasin ADD COLUMN IF NOT EXISTS t_qt_cde integer NOT NULL DEFAULT 0;
ALTER TABLE mvtmagasin ADD COLUMN IF NOT EXISTS t_qt_mvtcde integer NOT NULL DEFAULT 0;
ALTER TABLE mvtmagasin ADD COLUMN IF NOT EXISTS t_qt_a integer NOT NULL DEFAULT 0;
-- The stores a transfer is received in (c) and sent from (d), as the store pickers of the transfer entry read them
-- (AvMagasin Recepteur/Emetteur): every store, under no_magasinc / no_magasind.
CREATE OR REPLACE VIEW _view_magasinc AS SELECT m.no_magasin AS no_magasinc, m.ordermagasin, m.code_magasin, m.nom, m.ville, m.t_nomsociete, m.quarantaine FROM magasin AS m;
CREATE OR REPLACE VIEW _view_magasind AS SELECT m.no_magasin AS no_magasind, m.ordermagasin, m.code_magasin, m.nom, m.ville, m.t_nomsociete, m.quarantaine FROM magasin AS m;
-- The transfer list filters the quarantine of the store movements (ListTransfert).
ALTER TABLE mvtmagasin ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
-- Inventories that an inventory entry file belongs to (ListeSaisieComponents' inventory list, AvRechFile's
-- inventory picker, which leaves out those partly loaded: state 1).
CREATE TABLE IF NOT EXISTS invent (
    no_invent bigint PRIMARY KEY,
    date date,
    libelle varchar(64) NOT NULL DEFAULT '',
    state integer NOT NULL DEFAULT 0,
    quarantaine smallint NOT NULL DEFAULT 0
);
