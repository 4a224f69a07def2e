-- Sales list (ListeVentesNF525) and till statistics (AnalyseCaTrancheHoraire): footfall counter rows in quarantine are left out.
ALTER TABLE compterpassage ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;
