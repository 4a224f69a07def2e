-- Analyses (ManagedReports): the analysis elements and the sizes a size-grid column spreads over.

-- Saved definitions, each an XML document (def). The analysis elements are category 16 (an SQL
-- element, EMSQLElement) and 32 (a formula over other elements, EMOperationElement); protected
-- marks an element delivered with the program.
CREATE TABLE IF NOT EXISTS definitions (
    no_definitions bigint PRIMARY KEY,
    category integer NOT NULL DEFAULT 0,
    def text NOT NULL DEFAULT '',
    protected boolean NOT NULL DEFAULT false,
    enabled smallint NOT NULL DEFAULT 1,
    quarantaine smallint NOT NULL DEFAULT 0
);

-- Sizes of a size grid, in display order (ordre), read for the size columns of an analysis.
CREATE TABLE IF NOT EXISTS libtaille (
    no_libtaille bigint PRIMARY KEY,
    no_grille_taille bigint,
    libelle varchar(16) NOT NULL DEFAULT '',
    ordre integer NOT NULL DEFAULT 0
);
