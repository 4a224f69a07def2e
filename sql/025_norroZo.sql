-- Part 025 (norroZo): settings, internal messages, app access, ID mapping, photo sequences,
-- entity revisions, profile groups. Only the columns the code reads and writes.

-- Stored settings (MetierParametre): a base row has neither store nor profile, a store row has
-- no_magasin, a profile row has no_profil; nom is the setting's name in lower case, valeur its
-- value as invariant text.
CREATE TABLE IF NOT EXISTS parametre (
    no_parametre bigint PRIMARY KEY,
    no_magasin bigint,
    no_profil bigint,
    nom varchar(64) NOT NULL,
    valeur text NOT NULL DEFAULT ''
);

-- Countries (MetierPays): tax names, language code, EU flag.
ALTER TABLE pays ADD COLUMN IF NOT EXISTS codeiso varchar(8) NOT NULL DEFAULT '';
ALTER TABLE pays ADD COLUMN IF NOT EXISTS nomtaxe1 varchar(32) NOT NULL DEFAULT '';
ALTER TABLE pays ADD COLUMN IF NOT EXISTS nomtaxe2 varchar(32) NOT NULL DEFAULT '';
ALTER TABLE pays ADD COLUMN IF NOT EXISTS ue boolean NOT NULL DEFAULT false;

-- Revisions of a store's fiscal identity (InsRevEntite); magasin.no_rev_entite is the current one.
CREATE TABLE IF NOT EXISTS rev_entite (
    no_rev_entite bigint PRIMARY KEY,
    no_magasin bigint,
    no_societe bigint,
    code_entite integer,
    nom varchar(40) NOT NULL DEFAULT '',
    adresse1 varchar(64) NOT NULL DEFAULT '',
    adresse2 varchar(64) NOT NULL DEFAULT '',
    adresse3 varchar(64) NOT NULL DEFAULT '',
    code_postal varchar(16) NOT NULL DEFAULT '',
    ville varchar(40) NOT NULL DEFAULT '',
    tel1 varchar(32) NOT NULL DEFAULT '',
    fax varchar(32) NOT NULL DEFAULT '',
    mail1 varchar(128) NOT NULL DEFAULT '',
    pays varchar(64) NOT NULL DEFAULT '',
    raisonsociale varchar(64) NOT NULL DEFAULT '',
    siret varchar(32) NOT NULL DEFAULT '',
    code_naf varchar(16) NOT NULL DEFAULT ''
);

-- Profile groups: rights added to their profiles, and system-message lists (groupname).
CREATE TABLE IF NOT EXISTS groupe_profils (
    no_groupe_profils bigint PRIMARY KEY,
    groupname varchar(64) NOT NULL DEFAULT '',
    rights text NOT NULL DEFAULT '',
    quarantaine smallint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS groupe_profils_composition (
    no_groupe_profils bigint NOT NULL,
    no_profil bigint NOT NULL,
    actif boolean NOT NULL DEFAULT true,
    PRIMARY KEY (no_groupe_profils, no_profil)
);

-- Distribution lists of the internal messages.
CREATE TABLE IF NOT EXISTS listediffusion (
    no_listediffusion bigint PRIMARY KEY,
    libelle varchar(64) NOT NULL DEFAULT '',
    destinataires text NOT NULL DEFAULT '',
    shared boolean NOT NULL DEFAULT false,
    no_profil bigint,
    quarantaine smallint NOT NULL DEFAULT 0
);

-- Internal messages, their boxes per profile and their attachments (32 KB blocks).
CREATE TABLE IF NOT EXISTS imessage (
    no_imessage bigint PRIMARY KEY,
    dateposted timestamp,
    fromname varchar(64) NOT NULL DEFAULT '',
    subject varchar(255) NOT NULL DEFAULT '',
    message text NOT NULL DEFAULT '',
    toname text NOT NULL DEFAULT '',
    havepj integer NOT NULL DEFAULT 0,
    priority integer NOT NULL DEFAULT 50
);
CREATE TABLE IF NOT EXISTS imessageprofil (
    no_imessageprofil bigint PRIMARY KEY,
    no_profil bigint,
    no_imessage bigint,
    shown integer NOT NULL DEFAULT 0,
    directory varchar(32) NOT NULL DEFAULT '',
    date_modified timestamp
);
CREATE TABLE IF NOT EXISTS piece_jointe (
    no_piece_jointe bigint PRIMARY KEY,
    type varchar(16) NOT NULL DEFAULT '',
    size integer NOT NULL DEFAULT 0,
    md5 varchar(32) NOT NULL DEFAULT '',
    total_block integer NOT NULL DEFAULT 0,
    nb_block integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS piece_jointe_imessage (
    no_piece_jointe_imessage bigint PRIMARY KEY,
    no_imessage bigint,
    no_piece_jointe bigint,
    nom varchar(255) NOT NULL DEFAULT ''
);
CREATE TABLE IF NOT EXISTS piece_jointe_data (
    no_piece_jointe_data bigint PRIMARY KEY,
    no_piece_jointe bigint,
    data text NOT NULL DEFAULT '',
    ordre integer NOT NULL DEFAULT 0
);

-- Aggregate named by the distribution-list query (MetierMsg.ParseListeDiffusion).
CREATE OR REPLACE AGGREGATE array_accum (anycompatible) (
    sfunc = array_append,
    stype = anycompatiblearray,
    initcond = '{}'
);

-- Internal <-> external ID mapping (MegaMappage).
CREATE TABLE IF NOT EXISTS mega_mappage_map (
    no_mega_mappage_map bigint PRIMARY KEY,
    nom varchar(128) NOT NULL
);
CREATE TABLE IF NOT EXISTS mega_mappage_category (
    no_mega_mappage_category bigint PRIMARY KEY,
    no_mega_mappage_map bigint NOT NULL,
    nom varchar(128) NOT NULL
);
CREATE TABLE IF NOT EXISTS mega_mappage_item (
    no_mega_mappage_item bigint PRIMARY KEY,
    no_mega_mappage_category bigint NOT NULL,
    no_interne bigint NOT NULL,
    no_externe varchar(255) NOT NULL
);

-- Photo sequences (MetierSequencePhoto): a sequence, its ordered photos, the photos themselves
-- (data in base64); store logos are the photos of a store's sequences of type 3.
CREATE TABLE IF NOT EXISTS sequencephoto (
    no_sequencephoto bigint PRIMARY KEY,
    nom varchar(64) NOT NULL DEFAULT '',
    quarantaine smallint NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS listesequencephoto (
    no_sequencephoto bigint NOT NULL,
    no_photo bigint NOT NULL,
    index integer NOT NULL DEFAULT 0,
    PRIMARY KEY (no_sequencephoto, no_photo)
);
-- Its own number, by which a photo taken out of a sequence is deleted (the record's delete instruction).
ALTER TABLE listesequencephoto ADD COLUMN IF NOT EXISTS no_listesequencephoto bigint;
CREATE TABLE IF NOT EXISTS photo (
    no_photo bigint PRIMARY KEY,
    data text NOT NULL DEFAULT '',
    md5 varchar(32) NOT NULL DEFAULT '',
    size integer NOT NULL DEFAULT 0,
    imageformat varchar(32),
    quarantaine integer NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS magasinphoto (
    no_magasin bigint NOT NULL,
    no_sequencephoto bigint NOT NULL,
    type integer NOT NULL DEFAULT 0,
    PRIMARY KEY (no_magasin, no_sequencephoto)
);
-- Models' criteria: only the photo sequence a criterion holds is used here.
CREATE TABLE IF NOT EXISTS critmod (
    no_critmod bigint PRIMARY KEY
);
ALTER TABLE critmod ADD COLUMN IF NOT EXISTS no_sequencephoto bigint;

-- Mobile/web app accesses (MetierAppAccess): PIN pairing, hashed secret, shared AES key.
CREATE TABLE IF NOT EXISTS app_access (
    no_app_access bigint PRIMARY KEY,
    guid varchar(64),
    title varchar(128) NOT NULL DEFAULT '',
    no_profil bigint,
    apps_id text NOT NULL DEFAULT '',
    options text NOT NULL DEFAULT '',
    push_subscription text NOT NULL DEFAULT '',
    launcher_mode integer NOT NULL DEFAULT 0,
    test_mode boolean NOT NULL DEFAULT false,
    pin_code integer,
    pin_validity timestamp,
    shared_key text,
    app_secret text,
    no_rep_replicateur bigint,
    no_rep_replicateur_use bigint,
    suspended integer NOT NULL DEFAULT 0,
    quarantaine integer NOT NULL DEFAULT 0
);
