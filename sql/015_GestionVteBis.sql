-- 015_GestionVteBis: the files in the build read and write cp_param, cp_carte, code, critcode, critmod,
-- modele, niveau1-4, libtaille, membre, magasin, ts_params, ts_suivis, ts_references, entvte/ligvte/detvte,
-- code_postal. They are defined by schema.sql and the files of parts 007, 012, 023, 026 and piu_GestionStock.
-- Service-ticket kinds (ts_params, read by the ticket-kind form and MetierTicketService): the article that
-- carries the service and the ticket's settings (InfoService, XML).
CREATE TABLE IF NOT EXISTS ts_params (no_ts_params bigint PRIMARY KEY);
ALTER TABLE ts_params ADD COLUMN IF NOT EXISTS no_critmod bigint;
ALTER TABLE ts_params ADD COLUMN IF NOT EXISTS infoservice text NOT NULL DEFAULT '';
