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
