-- ---------------------------------------------------------------------------
-- Schéma de la base Rensaren (déployé par le setup : 0_ en premier, puis 2…, 3_)
--
-- Clés internes no_* en int8 : InstructionInsert calcule les numéros par
-- « no_x & ~16383 » (compteur << 14 + NUR), la première clé d'un site de NUR 0
-- vaut donc 16384. La clé d'une table est la première colonne de sa clé primaire
-- (Instruction.ChampInterne).
-- quarantaine en int4 (0 = actif), comme les filtres « quarantaine = 0 ».
-- ---------------------------------------------------------------------------

-- ARRAY_ACCUM : agrégat appelé par les listes de profils et de diaporamas (086).
-- (forme PostgreSQL 14 et suivants de array_append)
CREATE AGGREGATE array_accum (anycompatible)
(
	sfunc = array_append,
	stype = anycompatiblearray,
	initcond = '{}'
);

-- UPPER(date), UPPER(timestamp), UPPER(no_*) : le code lit ainsi dates et numéros
-- en texte (InfosSociete, CronTache, ZCaisse...).
CREATE FUNCTION upper(date) RETURNS text AS 'SELECT upper($1::text)' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION upper(timestamp) RETURNS text AS 'SELECT upper($1::text)' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION upper(int8) RETURNS text AS 'SELECT upper($1::text)' LANGUAGE sql IMMUTABLE;

-- ---------------------------------------------------------------------------
-- Tables internes du service de réplication
-- ---------------------------------------------------------------------------

-- SqlConnectionsPool.AssureInternalConfigTableExists (071)
CREATE TABLE internaldatas
(
	data_name varchar(255) NOT NULL,
	data_value varchar(255) NOT NULL,
	PRIMARY KEY (data_name)
);

-- RepJob (070) : une ligne par travail de réplication
CREATE TABLE operations
(
	pk_id int8 NOT NULL,
	op_id int8 DEFAULT 0,
	oa int8 DEFAULT 0,
	priority int4 DEFAULT 0,
	typeop int4 DEFAULT 0,
	flag int4 DEFAULT 0,
	version float8 DEFAULT 0,
	typeoperation int4 DEFAULT 0,
	opsize int4 DEFAULT 0,
	maj varchar(30),
	date_insert timestamp,
	rs int4 DEFAULT 0,
	no_magasins int8[],
	instruction varchar DEFAULT '',
	erreur varchar,
	PRIMARY KEY (pk_id)
);
CREATE INDEX operations_op_id ON operations (op_id);

-- Plus grand numéro interne attribué par table (InstructionInsert, Operation)
CREATE TABLE maxtable
(
	nomtable varchar(64) NOT NULL,
	max_no_interne int8 DEFAULT 0,
	PRIMARY KEY (nomtable)
);

-- Plus grand code barre attribué par type (AutoCodeBarres, Operation)
CREATE TABLE maxcodebarre
(
	type int4 NOT NULL,
	max_code int8 DEFAULT 0,
	PRIMARY KEY (type)
);

-- Correspondance des numéros reçus et des numéros de la base (Instruction._GestionMappage)
CREATE TABLE mappage
(
	nomtable varchar(64) NOT NULL,
	vno_interne varchar(32) NOT NULL,
	rno_interne varchar(32) NOT NULL,
	PRIMARY KEY (nomtable, vno_interne)
);

-- ---------------------------------------------------------------------------
-- Pays, monnaies, sociétés, magasins
-- ---------------------------------------------------------------------------

CREATE TABLE pays
(
	no_pays int8 NOT NULL,
	pays varchar(64) DEFAULT '',
	province varchar(64) DEFAULT '',
	codeiso varchar(3) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_pays)
);

-- InfosMonnaie (034)
CREATE TABLE monnaies
(
	no_monnaies int8 NOT NULL,
	nom varchar(64) DEFAULT '',
	symbole varchar(8) DEFAULT '',
	flag int4 DEFAULT 0,
	code_int varchar(3) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_monnaies)
);

CREATE TABLE sequencephoto
(
	no_sequencephoto int8 NOT NULL,
	nom varchar(128) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_sequencephoto)
);

-- TPhoto (025) : data = image en Base64
CREATE TABLE photo
(
	no_photo int8 NOT NULL,
	md5 varchar(32) DEFAULT '',
	size int4 DEFAULT 0,
	data varchar DEFAULT '',
	last_modified timestamp,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_photo)
);

-- TListeSequencePhoto (025) : clé no_photo, lien vers sa séquence
CREATE TABLE listesequencephoto
(
	no_photo int8 NOT NULL,
	no_sequencephoto int8,
	index int4 DEFAULT 0,
	PRIMARY KEY (no_photo)
);

-- InfosSociete (034), MetierSociete (053)
CREATE TABLE societe
(
	no_societe int8 NOT NULL,
	nom varchar(128) DEFAULT '',
	adresse1 varchar(128) DEFAULT '',
	adresse2 varchar(128) DEFAULT '',
	adresse3 varchar(128) DEFAULT '',
	code_postal varchar(16) DEFAULT '',
	ville varchar(64) DEFAULT '',
	tel1 varchar(32) DEFAULT '',
	fax varchar(32) DEFAULT '',
	mail1 varchar(128) DEFAULT '',
	web1 varchar(128) DEFAULT '',
	siret varchar(32) DEFAULT '',
	date_exercice date,
	ordrecheque varchar(128) DEFAULT '',
	no_pays int8,
	no_sequencephoto int8,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_societe)
);

-- InfosMagasin (034), MetierMagasin (053) ; code_depot = no_magasin du dépôt
CREATE TABLE magasin
(
	no_magasin int8 NOT NULL,
	code_magasin int4 DEFAULT 0,
	code_depot int8,
	nom varchar(128) DEFAULT '',
	adresse1 varchar(128) DEFAULT '',
	adresse2 varchar(128) DEFAULT '',
	adresse3 varchar(128) DEFAULT '',
	code_postal varchar(16) DEFAULT '',
	ville varchar(64) DEFAULT '',
	tel1 varchar(32) DEFAULT '',
	tel2 varchar(32) DEFAULT '',
	tel3 varchar(32) DEFAULT '',
	fax varchar(32) DEFAULT '',
	mail1 varchar(128) DEFAULT '',
	web1 varchar(128) DEFAULT '',
	jourouverture int4 DEFAULT 0,
	situationgeo int4 DEFAULT 0,
	taille int4 DEFAULT 0,
	attrs int4 DEFAULT 0,
	no_pays int8,
	no_monnaies int8,
	no_double_monnaie int8,
	no_societe int8,
	no_sequencephoto int8,
	t_nomsociete varchar(128) DEFAULT '',
	t_symbole varchar(8) DEFAULT '',
	t_symbole2 varchar(8) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_magasin)
);

-- Logos du magasin (MetierMagasin.magasinphoto)
CREATE TABLE magasinphoto
(
	no_magasinphoto int8 NOT NULL,
	no_magasin int8,
	no_sequencephoto int8,
	type int4 DEFAULT 0,
	PRIMARY KEY (no_magasinphoto)
);

-- Magasins vus comme cédant (c) et comme destinataire (d) des transferts :
-- les colonnes du magasin, no_magasin renommé (InfosMagasin, AvRechFile, ParamMagasinsC)
CREATE VIEW _view_magasinc AS
	SELECT no_magasin AS no_magasinc, code_magasin, code_depot, nom, adresse1, adresse2, adresse3,
		code_postal, ville, tel1, tel2, tel3, fax, mail1, web1, jourouverture, situationgeo, taille, attrs,
		no_pays, no_monnaies, no_double_monnaie, no_societe, no_sequencephoto,
		t_nomsociete, t_symbole, t_symbole2, quarantaine
	FROM magasin;

CREATE VIEW _view_magasind AS
	SELECT no_magasin AS no_magasind, code_magasin, code_depot, nom, adresse1, adresse2, adresse3,
		code_postal, ville, tel1, tel2, tel3, fax, mail1, web1, jourouverture, situationgeo, taille, attrs,
		no_pays, no_monnaies, no_double_monnaie, no_societe, no_sequencephoto,
		t_nomsociete, t_symbole, t_symbole2, quarantaine
	FROM magasin;

CREATE TABLE groupe_magasins
(
	no_groupe_magasins int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_groupe_magasins)
);

CREATE TABLE magasin_groupe
(
	no_magasin_groupe int8 NOT NULL,
	no_groupe_magasins int8,
	no_magasin int8,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_magasin_groupe)
);

-- ---------------------------------------------------------------------------
-- Profils
-- ---------------------------------------------------------------------------

-- type_prog = IOLicence.TokenKind ; work = 1 pour un profil actif ;
-- workstrdays « 0,1,… » (0 = dimanche), workstrmonths « 1,2,… »
CREATE TABLE profil
(
	no_profil int8 NOT NULL,
	utilisateur varchar(64) DEFAULT '',
	password varchar(64) DEFAULT '',
	type_prog int4 DEFAULT 0,
	work int4 DEFAULT 0,
	outside_allowed boolean DEFAULT false,
	workhourstart timestamp,
	workhourend timestamp,
	workstrdays varchar(32),
	workstrmonths varchar(32),
	rights varchar DEFAULT '',
	datafilters varchar DEFAULT '',
	no_magasin int8,
	no_sequencephoto int8,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_profil)
);

-- rights = '*' : groupe de diffusion (PMGroupProfil)
CREATE TABLE groupe_profils
(
	no_groupe_profils int8 NOT NULL,
	groupname varchar(64) DEFAULT '',
	rights varchar DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_groupe_profils)
);

CREATE TABLE groupe_profils_composition
(
	no_groupe_profils_composition int8 NOT NULL,
	no_groupe_profils int8,
	no_profil int8,
	actif boolean DEFAULT false,
	PRIMARY KEY (no_groupe_profils_composition)
);

-- ---------------------------------------------------------------------------
-- Paramètres (base, magasin, magasin et profil)
-- ---------------------------------------------------------------------------

CREATE TABLE params_base
(
	no_params_base int8 NOT NULL,
	params_key varchar(128) NOT NULL,
	params_value varchar DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_params_base)
);

CREATE TABLE params_magasin
(
	no_params_magasin int8 NOT NULL,
	no_magasin int8,
	params_key varchar(128) NOT NULL,
	params_value varchar DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_params_magasin)
);

CREATE TABLE params_magasin_profil
(
	no_params_magasin_profil int8 NOT NULL,
	no_magasin int8,
	no_profil int8,
	params_key varchar(128) NOT NULL,
	params_value varchar DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_params_magasin_profil)
);

-- ---------------------------------------------------------------------------
-- Services de réplication, jetons, tâches planifiées
-- ---------------------------------------------------------------------------

-- repconf / extraconf : XML (RepRemoteConfig) ; port en texte (lu par GetString)
CREATE TABLE rep_replicateur
(
	no_rep_replicateur int8 NOT NULL,
	url varchar(255) DEFAULT '',
	port varchar(8),
	complete_name varchar(128) DEFAULT '',
	no_replicateur_maitre int8,
	no_magasin int8,
	no_groupe_magasins int8,
	repconf varchar DEFAULT '',
	extraconf varchar DEFAULT '',
	action int4 DEFAULT 0,
	snd_mark_medium timestamp,
	rcv_mark_medium timestamp,
	snd_mark_all timestamp,
	rcv_mark_all timestamp,
	last_synchro timestamp,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_rep_replicateur)
);

-- GestionBase.Add.Token : type = TokenKind, xml_def = OriginalToken
CREATE TABLE rep_token
(
	no_rep_token int8 NOT NULL,
	no_rep_replicateur int8,
	uid varchar(64) DEFAULT '',
	type int4 DEFAULT 0,
	xml_def varchar DEFAULT '',
	PRIMARY KEY (no_rep_token)
);

-- GestionBase.Add.TokenTransfert
CREATE TABLE rep_wanted_token
(
	no_rep_wanted_token int8 NOT NULL,
	no_rep_replicateur int8,
	no_rep_replicateur_from int8,
	date timestamp,
	type int4 DEFAULT 0,
	PRIMARY KEY (no_rep_wanted_token)
);

-- GenPlan (070)
CREATE TABLE rep_sync
(
	no_rep_sync int8 NOT NULL,
	no_rep_replicateur int8,
	date_request timestamp,
	date_modif timestamp,
	state int4 DEFAULT 0,
	PRIMARY KEY (no_rep_sync)
);

-- CronTache (070), CronTabRecord (011) ; minutes…jos : champs de la crontab en texte
CREATE TABLE crontab
(
	no_crontab int8 NOT NULL,
	no_profil int8,
	no_rep_replicateur int8,
	libelle varchar(128) DEFAULT '',
	operation varchar(255) DEFAULT '',
	args varchar DEFAULT '',
	options int4 DEFAULT 0,
	minutes varchar(64),
	heures varchar(64),
	jom varchar(64),
	mois varchar(64),
	annee varchar(64),
	jos varchar(64),
	lastexecution timestamp,
	nextexecution timestamp,
	PRIMARY KEY (no_crontab)
);

-- ---------------------------------------------------------------------------
-- Clés étrangères : la réplication s'en sert pour les liens (InstInsLien,
-- InsInsertMagic : RelationMontante) et pour renuméroter (Instruction :
-- RelationDescendante) ; les filtres pour leurs jointures (InfoTable.Path).
-- ---------------------------------------------------------------------------

ALTER TABLE listesequencephoto ADD FOREIGN KEY (no_photo) REFERENCES photo (no_photo);
ALTER TABLE listesequencephoto ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto);
ALTER TABLE societe ADD FOREIGN KEY (no_pays) REFERENCES pays (no_pays);
ALTER TABLE societe ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto);
ALTER TABLE magasin ADD FOREIGN KEY (no_pays) REFERENCES pays (no_pays);
ALTER TABLE magasin ADD FOREIGN KEY (no_monnaies) REFERENCES monnaies (no_monnaies);
ALTER TABLE magasin ADD FOREIGN KEY (no_double_monnaie) REFERENCES monnaies (no_monnaies);
ALTER TABLE magasin ADD FOREIGN KEY (no_societe) REFERENCES societe (no_societe);
ALTER TABLE magasin ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto);
ALTER TABLE magasinphoto ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin);
ALTER TABLE magasinphoto ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto);
ALTER TABLE magasin_groupe ADD FOREIGN KEY (no_groupe_magasins) REFERENCES groupe_magasins (no_groupe_magasins);
ALTER TABLE magasin_groupe ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin);
ALTER TABLE profil ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin);
ALTER TABLE profil ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto);
ALTER TABLE groupe_profils_composition ADD FOREIGN KEY (no_groupe_profils) REFERENCES groupe_profils (no_groupe_profils);
ALTER TABLE groupe_profils_composition ADD FOREIGN KEY (no_profil) REFERENCES profil (no_profil);
ALTER TABLE params_magasin ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin);
ALTER TABLE params_magasin_profil ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin);
ALTER TABLE params_magasin_profil ADD FOREIGN KEY (no_profil) REFERENCES profil (no_profil);
ALTER TABLE rep_replicateur ADD FOREIGN KEY (no_replicateur_maitre) REFERENCES rep_replicateur (no_rep_replicateur);
ALTER TABLE rep_replicateur ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin);
ALTER TABLE rep_replicateur ADD FOREIGN KEY (no_groupe_magasins) REFERENCES groupe_magasins (no_groupe_magasins);
ALTER TABLE rep_token ADD FOREIGN KEY (no_rep_replicateur) REFERENCES rep_replicateur (no_rep_replicateur);
ALTER TABLE rep_wanted_token ADD FOREIGN KEY (no_rep_replicateur) REFERENCES rep_replicateur (no_rep_replicateur);
ALTER TABLE rep_wanted_token ADD FOREIGN KEY (no_rep_replicateur_from) REFERENCES rep_replicateur (no_rep_replicateur);
ALTER TABLE rep_sync ADD FOREIGN KEY (no_rep_replicateur) REFERENCES rep_replicateur (no_rep_replicateur);
ALTER TABLE crontab ADD FOREIGN KEY (no_profil) REFERENCES profil (no_profil);
ALTER TABLE crontab ADD FOREIGN KEY (no_rep_replicateur) REFERENCES rep_replicateur (no_rep_replicateur);
