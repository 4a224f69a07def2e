-- Customer section (001_Clients), after the sales and invoice tables (026_evroBex, piu_GestionStock).
-- Columns the customer tabs read: the internal cards' last use (ListeCarteInterne), the invoice total (ListeFactures).
ALTER TABLE cp_carte ADD COLUMN IF NOT EXISTS date_passage timestamp;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS pvtttc numeric;
