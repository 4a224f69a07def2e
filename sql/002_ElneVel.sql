-- ElneVel (002): the cron-task list and editor, print preparations, label pickers.

-- The services that run cron tasks (crontab.no_rep_replicateur); lists show url:port.
CREATE TABLE IF NOT EXISTS rep_replicateur (
    no_rep_replicateur bigint PRIMARY KEY,
    url varchar(255) NOT NULL DEFAULT '',
    port integer NOT NULL DEFAULT 0,
    quarantaine smallint NOT NULL DEFAULT 0
);

-- Prepared label print jobs for a store (PrepasImpression): statut 0 printed, 1 to print;
-- paramsxml is the prepared job (EditionsSpec.TravailPrepare.TravailImpressionPreparee).
CREATE TABLE IF NOT EXISTS prepaimpression (
    no_prepaimpression bigint PRIMARY KEY,
    statut integer NOT NULL DEFAULT 1,
    no_magasin bigint,
    typeimpression integer NOT NULL DEFAULT 0,
    no_etiquette bigint,
    datepreparation timestamp,
    dateimpression timestamp,
    libelle varchar(255) NOT NULL DEFAULT '',
    nbpages integer NOT NULL DEFAULT 0,
    nbetiquettes integer NOT NULL DEFAULT 0,
    paramsxml text NOT NULL DEFAULT '',
    quarantaine smallint NOT NULL DEFAULT 0
);

-- The label kind (DalvaFen.TypeEtiquette) that the label pickers filter on.
ALTER TABLE etiquette ADD COLUMN IF NOT EXISTS typeetiquette integer NOT NULL DEFAULT 0;
