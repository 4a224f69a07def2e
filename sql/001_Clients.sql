-- Customer section (001_Clients): the columns its lists read beyond those of 023_torbeZo.sql.
-- Tariff letter of the member (DalvaFen.Tarification: -1 none, then A..F), shown by ListeClients.
ALTER TABLE membre ADD COLUMN IF NOT EXISTS tarification integer NOT NULL DEFAULT -1;
-- The country pickers (AvRechFile, table Pays) show the standard label column "libelle": the country's name.
ALTER TABLE pays ADD COLUMN IF NOT EXISTS libelle varchar GENERATED ALWAYS AS (pays) STORED;
