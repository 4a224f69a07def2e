-- Loaded after zz_022_solsaVex.sql, which makes fournisseur.
-- The handheld's sync (010 MemorSync/PolarisSync) sends the suppliers still in use to the handheld.
ALTER TABLE fournisseur ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;
