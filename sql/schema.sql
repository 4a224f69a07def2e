-- Schema of the tables that the code reads and writes, in its plainest form.
-- Create a database from it with sql/create-db.sh (see README).

-- Counters of the generated numbers: no_x = (max_no_interne << 14) | NUR.
CREATE TABLE maxtable (
    nomtable varchar(64) PRIMARY KEY,
    max_no_interne bigint NOT NULL
);
