-- 013_AvTextBox: the view the model-and-criteria picker (AvCritmod) lists under alias _v, one row per critmod
-- keyed by no_critmod: the model's code and label, the criterion's label, the sub-family (code and label),
-- the four categories, the brand, the collection, the season, the last delivery date and the quarantine.
CREATE TABLE IF NOT EXISTS saison (no_saison bigint PRIMARY KEY, libelle varchar(64) NOT NULL DEFAULT '');
CREATE OR REPLACE VIEW _view_critere AS
SELECT c.no_critmod, m.code_modele, m.libelle AS mod_libelle, c.libelle AS crit_libelle,
    sf.code_rfs, sf.libelle, c1.libelle AS categorie1, c2.libelle AS categorie2, c3.libelle AS categorie3,
    c4.libelle AS categorie4, ma.nom AS marque_nom, co.libelle AS col_libelle, sa.libelle AS saison,
    (SELECT max(l.date_liv) FROM ligmvt AS l WHERE l.no_critmod = c.no_critmod) AS derniere_date_liv, c.quarantaine
FROM critmod AS c
JOIN modele AS m ON (m.no_modele = c.no_modele)
LEFT JOIN sous_famille AS sf ON (sf.no_sous_famille = m.no_sous_famille)
LEFT JOIN categorie1 AS c1 ON (c1.no_categorie1 = m.no_categorie1)
LEFT JOIN categorie2 AS c2 ON (c2.no_categorie2 = m.no_categorie2)
LEFT JOIN categorie3 AS c3 ON (c3.no_categorie3 = m.no_categorie3)
LEFT JOIN categorie4 AS c4 ON (c4.no_categorie4 = m.no_categorie4)
LEFT JOIN marque AS ma ON (ma.no_marque = m.no_marque)
LEFT JOIN collection AS co ON (co.no_collection = c.no_collection)
LEFT JOIN saison AS sa ON (sa.no_saison = c.no_saison);

-- The member pickers (AvRechFile, tables Membre and FamilleClient) join re_client once per typed word:
-- r.champ LIKE 'word%', linked by no_membre, the typed text lowercased. One row per word of the member's
-- name and first name, lowercased, rewritten whenever the member is written (through the replicator too).
CREATE TABLE IF NOT EXISTS re_client (
    no_re_client bigserial PRIMARY KEY,
    no_membre bigint NOT NULL,
    champ varchar(64) NOT NULL
);
CREATE INDEX IF NOT EXISTS re_client_no_membre ON re_client (no_membre);
CREATE INDEX IF NOT EXISTS re_client_champ ON re_client (champ varchar_pattern_ops);
CREATE OR REPLACE FUNCTION re_client_membre() RETURNS trigger AS $$
BEGIN
    IF TG_OP IN ('UPDATE', 'DELETE') THEN
        DELETE FROM re_client WHERE no_membre = OLD.no_membre;
    END IF;
    IF TG_OP IN ('INSERT', 'UPDATE') THEN
        INSERT INTO re_client (no_membre, champ)
        SELECT DISTINCT NEW.no_membre, mot FROM regexp_split_to_table(lower(concat_ws(' ', NEW.nom, NEW.prenom)), '\s+') AS mot WHERE mot <> '';
    END IF;
    RETURN NULL;
END
$$ LANGUAGE plpgsql;
DROP TRIGGER IF EXISTS re_client_membre ON membre;
CREATE TRIGGER re_client_membre AFTER INSERT OR UPDATE OF no_membre, nom, prenom OR DELETE ON membre FOR EACH ROW EXECUTE FUNCTION re_client_membre();
