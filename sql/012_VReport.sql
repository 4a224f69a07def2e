-- Part 012 (VReport): the lists the report engine reads for its labels (VReportAutoFormat,
-- size grids). Photo sequences (listesequencephoto, photo) are in 025_norroZo.sql; magasin,
-- vendeur and modele in schema.sql. A reference column's archived marks read
-- "SELECT no_<table> FROM <table> WHERE quarantaine <> 0".

-- Sellers' list: code, name, first name (ProcedureFormatage.ChampSqlVendeur).
ALTER TABLE vendeur ADD COLUMN IF NOT EXISTS prenom varchar(64) NOT NULL DEFAULT '';
-- The active sellers that 013's AvRechFile offers (table.VendeurActif: the cashier typed at the till).
ALTER TABLE vendeur ADD COLUMN IF NOT EXISTS desactiver boolean NOT NULL DEFAULT false;

-- Models' list (VReportAutoFormat.Modele): model, criteria and their four levels.
ALTER TABLE modele ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
CREATE TABLE IF NOT EXISTS critmod (no_critmod bigint PRIMARY KEY);
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS no_modele bigint;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS no_niveau1 bigint;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS no_niveau2 bigint;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS no_niveau3 bigint;
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS no_niveau4 bigint;
CREATE TABLE IF NOT EXISTS niveau1 (no_niveau1 bigint PRIMARY KEY);
ALTER TABLE niveau1 ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
CREATE TABLE IF NOT EXISTS niveau2 (no_niveau2 bigint PRIMARY KEY);
ALTER TABLE niveau2 ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
CREATE TABLE IF NOT EXISTS niveau3 (no_niveau3 bigint PRIMARY KEY);
ALTER TABLE niveau3 ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
CREATE TABLE IF NOT EXISTS niveau4 (no_niveau4 bigint PRIMARY KEY);
ALTER TABLE niveau4 ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';

-- Size grids and their sizes (GrTaillesSurveyParameter).
CREATE TABLE IF NOT EXISTS grille_taille (no_grille_taille bigint PRIMARY KEY);
ALTER TABLE grille_taille ADD COLUMN IF NOT EXISTS libelle varchar(64) NOT NULL DEFAULT '';
CREATE TABLE IF NOT EXISTS libtaille (no_libtaille bigint PRIMARY KEY);
ALTER TABLE libtaille ADD COLUMN IF NOT EXISTS no_grille_taille bigint;
ALTER TABLE libtaille ADD COLUMN IF NOT EXISTS libelle varchar(16) NOT NULL DEFAULT '';
ALTER TABLE libtaille ADD COLUMN IF NOT EXISTS ordre integer NOT NULL DEFAULT 0;

-- Label formats (Etiquettes.SqlFields): the layouts as XML, then the print corrections (reduction in
-- percent, start and offset in margin units) and the preferred printer and paper.
ALTER TABLE etiquette ADD COLUMN IF NOT EXISTS xml_def text NOT NULL DEFAULT '';
ALTER TABLE etiquette ADD COLUMN IF NOT EXISTS reduction double precision NOT NULL DEFAULT 0;
ALTER TABLE etiquette ADD COLUMN IF NOT EXISTS debut_edition double precision NOT NULL DEFAULT 0;
ALTER TABLE etiquette ADD COLUMN IF NOT EXISTS decalage double precision NOT NULL DEFAULT 0;
ALTER TABLE etiquette ADD COLUMN IF NOT EXISTS defaultprinter text NOT NULL DEFAULT '';
ALTER TABLE etiquette ADD COLUMN IF NOT EXISTS defaultpaper text NOT NULL DEFAULT '';
