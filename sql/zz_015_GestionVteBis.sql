-- 015_GestionVteBis, loaded after the parts that create these tables: the card record (ModifCartePaiement,
-- through MetierCPCarte.Get/SetCPCartePW) keeps a prepaid card's password in cp_carte.code.
ALTER TABLE cp_carte ADD COLUMN IF NOT EXISTS code varchar(32) NOT NULL DEFAULT '';
