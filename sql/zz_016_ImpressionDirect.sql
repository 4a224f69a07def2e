-- Columns read by the print drivers of ImpressionDirect (016) on tables of other parts.
-- Receipt header: the revenue entity's intra-EU VAT number.
ALTER TABLE rev_entite ADD COLUMN IF NOT EXISTS tva_intra varchar(32) NOT NULL DEFAULT '';
-- Transfer slip: the quantity already received on a movement size.
ALTER TABLE mvtdet ADD COLUMN IF NOT EXISTS qt_a integer NOT NULL DEFAULT 0;
-- Eltron price labels of a store movement: its direction, and the price with tax of a movement size.
ALTER TABLE mvtmagasin ADD COLUMN IF NOT EXISTS sens integer NOT NULL DEFAULT 1;
ALTER TABLE mvtdet ADD COLUMN IF NOT EXISTS pvttc numeric(15,5) NOT NULL DEFAULT 0;
-- Label sheets with markdown prices (PlancheGenerator): a markdown price belongs to a store of the markdown,
-- both can be in quarantine.
ALTER TABLE soldeprix ADD COLUMN IF NOT EXISTS no_soldemagasin bigint;
ALTER TABLE soldeprix ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE soldemagasin ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
