-- Part 009 (velleMex, Jaldadex export): the referencer's codes of stores and collections, and the
-- accounting flag of a sales day. zzz_ so that it runs last: it adds only the columns missing from
-- tables that other parts' files create.
CREATE TABLE IF NOT EXISTS ref_magasin (no_ref_magasin bigint PRIMARY KEY);
ALTER TABLE ref_magasin ADD COLUMN IF NOT EXISTS no_magasin bigint;
ALTER TABLE ref_magasin ADD COLUMN IF NOT EXISTS no_param_referencier bigint;
ALTER TABLE ref_magasin ADD COLUMN IF NOT EXISTS code_magasin varchar(32) NOT NULL DEFAULT '';
ALTER TABLE ref_magasin ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
CREATE TABLE IF NOT EXISTS ref_collection (no_ref_collection bigint PRIMARY KEY);
ALTER TABLE ref_collection ADD COLUMN IF NOT EXISTS no_collection bigint;
ALTER TABLE ref_collection ADD COLUMN IF NOT EXISTS no_param_referencier bigint;
ALTER TABLE ref_collection ADD COLUMN IF NOT EXISTS code_collection varchar(32) NOT NULL DEFAULT '';
ALTER TABLE ref_collection ADD COLUMN IF NOT EXISTS quarantaine integer NOT NULL DEFAULT 0;
ALTER TABLE entvte ADD COLUMN IF NOT EXISTS compta boolean NOT NULL DEFAULT false;
-- Footfall counters that the Comarch sync exports (TRAFIC): machine, sensor, date of last change.
ALTER TABLE compterpassage ADD COLUMN IF NOT EXISTS idmachine integer NOT NULL DEFAULT 0;
ALTER TABLE compterpassage ADD COLUMN IF NOT EXISTS idcapteur integer NOT NULL DEFAULT 0;
ALTER TABLE compterpassage ADD COLUMN IF NOT EXISTS t_lastmodif timestamp NOT NULL DEFAULT now();
-- The top-sales photo report (PhotoTop) joins a sub-family to its family.
ALTER TABLE sous_famille ADD COLUMN IF NOT EXISTS no_famille bigint;
-- The analysis elements that the top-sales photo report names (PhotoTop: department, family, photo, sale
-- price), XML of SQL elements (category 16) delivered with the program, numbered (n << 14) | NUR 0.
INSERT INTO definitions (no_definitions, category, protected, uid, libelle, def) VALUES
    (6 << 14, 16, true, '{600698b1-b099-4b82-9c03-c14aa638ecdb}', 'Rayon',
     '<EMSQLElement><UID>{600698b1-b099-4b82-9c03-c14aa638ecdb}</UID><Name><Text Lang="fr">Rayon</Text></Name><Title><Text Lang="fr">Rayon</Text></Title><Type>Reference</Type><SQLGetRowLibs><EMSQLQuery><UID>{9c818c2e-6bca-4396-9b27-56b5bde11f1f}</UID><SQLQuery>SELECT no_rayon, code_rayon, libelle FROM rayon</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>famille.no_rayon</SQLField></SQLField></EMSQLElement>'),
    (7 << 14, 16, true, '{204db0d9-616e-4f13-88ef-bad35e74c5d1}', 'Famille',
     '<EMSQLElement><UID>{204db0d9-616e-4f13-88ef-bad35e74c5d1}</UID><Name><Text Lang="fr">Famille</Text></Name><Title><Text Lang="fr">Famille</Text></Title><Type>Reference</Type><SQLGetRowLibs><EMSQLQuery><UID>{a2c1a547-6194-497b-815b-81aa113520c2}</UID><SQLQuery>SELECT no_famille, code_famille, libelle FROM famille</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>famille.no_famille</SQLField></SQLField></EMSQLElement>'),
    (8 << 14, 16, true, '{f1636086-1128-41be-8211-2c614b4ac796}', 'Photo',
     '<EMSQLElement><UID>{f1636086-1128-41be-8211-2c614b4ac796}</UID><Name><Text Lang="fr">Photo</Text></Name><Title><Text Lang="fr">Photo</Text></Title><Type>RefPhoto</Type><SQLField><SQLField>critmod.no_sequencephoto</SQLField></SQLField></EMSQLElement>'),
    (9 << 14, 16, true, '{9b4351b5-cd33-4393-8609-673e84c6427e}', 'Prix de vente',
     '<EMSQLElement><UID>{9b4351b5-cd33-4393-8609-673e84c6427e}</UID><Name><Text Lang="fr">Prix de vente</Text></Name><Title><Text Lang="fr">Prix de vente</Text></Title><Type>Money</Type><SQLField><SQLField>article.pva</SQLField></SQLField></EMSQLElement>');
