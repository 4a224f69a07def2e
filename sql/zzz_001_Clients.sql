-- Customer section (001_Clients), after the sales and invoice tables (026_evroBex, piu_GestionStock).
-- Columns the customer tabs read: the internal cards' last use (ListeCarteInterne), the invoice total (ListeFactures).
ALTER TABLE cp_carte ADD COLUMN IF NOT EXISTS date_passage timestamp;
ALTER TABLE facture ADD COLUMN IF NOT EXISTS pvtttc numeric;
-- The Dorrilix vouchers of a member (ListeDorrilix): label, code, amount, change, shop and classification.
ALTER TABLE dorrilix ADD COLUMN IF NOT EXISTS libelle varchar NOT NULL DEFAULT '';
ALTER TABLE dorrilix ADD COLUMN IF NOT EXISTS code varchar NOT NULL DEFAULT '';
ALTER TABLE dorrilix ADD COLUMN IF NOT EXISTS pvttc numeric;
ALTER TABLE dorrilix ADD COLUMN IF NOT EXISTS montantch numeric;
ALTER TABLE dorrilix ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE dorrilix ADD COLUMN IF NOT EXISTS no_classification bigint;
ALTER TABLE dorrilix ADD COLUMN IF NOT EXISTS no_magasin bigint;
-- The card movements (ListeMouvementCartes) give each history row's last change; the accounts list
-- (ListeComptesAchats) reads the ticket number on the payment (COALESCE(mod.n_debit, 0)); the invoices tab
-- (ListeFactures) filters the quarantine of its first table, the sale.
ALTER TABLE his_carte ADD COLUMN IF NOT EXISTS t_lastmodif timestamp NOT NULL DEFAULT now();
ALTER TABLE modreg ADD COLUMN IF NOT EXISTS n_debit bigint;
ALTER TABLE ligvte ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
