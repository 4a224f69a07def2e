-- Customer section (001_Clients): the columns its lists read beyond those of 023_torbeZo.sql.
-- Tariff letter of the member (DalvaFen.Tarification: -1 none, then A..F), shown by ListeClients.
ALTER TABLE membre ADD COLUMN IF NOT EXISTS tarification integer NOT NULL DEFAULT -1;
