-- 031 Ventes: the columns its windows read beyond 026's tables.
-- GrandX lists the NF525 grand totals through Browse, which reads the quarantine flag of each row.
ALTER TABLE grandticket ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;
ALTER TABLE grandtotal ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;
ALTER TABLE grandtotalperiode ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;
ALTER TABLE grandtotalperiodeexercice ADD COLUMN IF NOT EXISTS quarantaine smallint NOT NULL DEFAULT 0;
