-- 031 Ventes: the columns its windows read beyond 026's tables.
-- GrandX lists the NF525 grand totals through Browse, which reads the quarantine flag of each row.
ALTER TABLE grandticket ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;
ALTER TABLE grandtotal ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;
ALTER TABLE grandtotalperiode ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;
ALTER TABLE grandtotalperiodeexercice ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;
-- hisFondDeCaisse lists the float history of a sales day: the rows MetierJourneeVente writes into
-- his_gestioncaisse (its day, store, till and kind of change) beside the current gestioncaisse rows.
ALTER TABLE his_gestioncaisse ADD COLUMN IF NOT EXISTS date_vte timestamp;
ALTER TABLE his_gestioncaisse ADD COLUMN IF NOT EXISTS no_magasin bigint;
ALTER TABLE his_gestioncaisse ADD COLUMN IF NOT EXISTS caisse smallint;
ALTER TABLE his_gestioncaisse ADD COLUMN IF NOT EXISTS typemodif integer;
ALTER TABLE his_gestioncaisse ADD COLUMN IF NOT EXISTS t_lastmodif timestamp;
ALTER TABLE gestioncaisse ADD COLUMN IF NOT EXISTS t_lastmodif timestamp;
-- Sales list (ListeVentesNF525) and till statistics (AnalyseCaTrancheHoraire): footfall counter rows in quarantine are left out.
ALTER TABLE compterpassage ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;
