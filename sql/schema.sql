-- Schema of the tables that the code reads and writes, in its plainest form.
-- Create a database from it with sql/create-db.sh (see README).

-- Counters of the generated numbers: no_x = (max_no_interne << 14) | NUR.
CREATE TABLE maxtable (
    nomtable varchar(64) PRIMARY KEY,
    max_no_interne bigint NOT NULL
);

-- Profiles: the replicator's profile list (quarantined ones left out).
CREATE TABLE profil (
    no_profil bigint PRIMARY KEY,
    utilisateur varchar(64) NOT NULL,
    icon varchar(64) NOT NULL DEFAULT '',
    quarantaine smallint NOT NULL DEFAULT 0
);
