-- ---------------------------------------------------------------------------
-- Schéma de la base Rensaren (déployé par le setup : 0_ en premier, puis 2…, 3_)
--
-- Clés internes no_* en int8 : InstructionInsert calcule les numéros par
-- « no_x & ~16383 » (compteur << 14 + NUR), la première clé d'un site de NUR 0
-- vaut donc 16384. La clé d'une table est la première colonne de sa clé primaire
-- (Instruction.ChampInterne).
-- quarantaine en int4 (0 = actif), comme les filtres « quarantaine = 0 ».
-- ---------------------------------------------------------------------------

-- Les scripts sont en UTF-8, quel que soit l'encodage du client psql.
SET client_encoding = 'UTF8';

-- ARRAY_ACCUM : agrégat appelé par les listes de profils et de diaporamas (086).
-- (forme PostgreSQL 14 et suivants de array_append)
CREATE AGGREGATE array_accum (anycompatible)
(
	sfunc = array_append,
	stype = anycompatiblearray,
	initcond = '{}'
);

-- information_schema._pg_keysequal : lu par le chargement du schéma (069 et 075 Npgsql_Handler) pour
-- relier une clé étrangère à la clé primaire qu'elle vise ; PostgreSQL 12 et suivants ne l'ont plus.
-- (le créer demande un superutilisateur)
CREATE OR REPLACE FUNCTION information_schema._pg_keysequal(smallint[], smallint[]) RETURNS boolean
	AS 'SELECT $1 operator(pg_catalog.<@) $2 AND $2 operator(pg_catalog.<@) $1' LANGUAGE sql IMMUTABLE;

-- UPPER(date), UPPER(timestamp), UPPER(no_*) : le code lit ainsi dates et numéros
-- en texte (InfosSociete, CronTache, ZCaisse...).
CREATE FUNCTION upper(date) RETURNS text AS 'SELECT upper($1::text)' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION upper(timestamp) RETURNS text AS 'SELECT upper($1::text)' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION upper(int8) RETURNS text AS 'SELECT upper($1::text)' LANGUAGE sql IMMUTABLE;

-- Fonctions de chaînes et de calcul appelées dans le SQL du code :
-- ADDSTR(a, sép, b) joint a et b par sép, sans sép si l'un est vide (PlancheEtiquettes...) ;
-- EMPILESTR(a, b) empile a et b sur deux lignes (adresses des éditions) ;
-- UCFIRST(s) met la première lettre en majuscule ; SDIV(a, b) divise, 0 si b vaut 0.
CREATE FUNCTION addstr(text, text, text) RETURNS text AS
	'SELECT CASE WHEN COALESCE($1, '''') = '''' THEN COALESCE($3, '''') WHEN COALESCE($3, '''') = '''' THEN $1 ELSE $1 || $2 || $3 END'
	LANGUAGE sql IMMUTABLE;
CREATE FUNCTION addstr(int8, text, text) RETURNS text AS 'SELECT addstr($1::text, $2, $3)' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION addstr(text, text, int8) RETURNS text AS 'SELECT addstr($1, $2, $3::text)' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION addstr(int8, text, int8) RETURNS text AS 'SELECT addstr($1::text, $2, $3::text)' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION empilestr(text, text) RETURNS text AS 'SELECT addstr($1, E''\n'', $2)' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION ucfirst(text) RETURNS text AS 'SELECT upper(substr($1, 1, 1)) || substr($1, 2)' LANGUAGE sql IMMUTABLE;
CREATE FUNCTION sdiv(numeric, numeric) RETURNS numeric AS
	'SELECT CASE WHEN COALESCE($2, 0) = 0 THEN 0 ELSE $1 / $2 END' LANGUAGE sql IMMUTABLE;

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
	max_code varchar(32) DEFAULT '',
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

-- codeiso : la langue et le pays (« fr-FR ») : culture des factures (051), pays des demandes au géocodeur (009, 053)
CREATE TABLE pays
(
	no_pays int8 NOT NULL,
	pays varchar(64) DEFAULT '',
	province varchar(64) DEFAULT '',
	codeiso varchar(5) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_pays)
);

-- Villes par code postal (MetierCodePostal, GeoVentes, TacheCronCoordonnees) : bureau '1' = bureau
-- distributeur, lat / lng remplies par géocodage
CREATE TABLE code_postal
(
	no_code_postal int8 NOT NULL,
	no_pays int8,
	code_poste varchar(16) DEFAULT '',
	ville varchar(64) DEFAULT '',
	lieudit varchar(64) DEFAULT '',
	bureau varchar(1) DEFAULT '0',
	lat numeric(10,6),
	lng numeric(10,6),
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_code_postal)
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
	code_ape varchar(16) DEFAULT '',
	code_naf varchar(16) DEFAULT '',
	tva_intra varchar(32) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_societe)
);

-- InfosMagasin (034), MetierMagasin (053) ; code_depot = no_magasin du dépôt ; code_magasin en int2, comme
-- le lit la liste des soldes (026 ListeSolde : array_accum(code_magasin) en short[])
CREATE TABLE magasin
(
	no_magasin int8 NOT NULL,
	code_magasin int2 DEFAULT 0,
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
	nomsociete varchar(128) DEFAULT '',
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
		nomsociete, t_nomsociete, t_symbole, t_symbole2, quarantaine
	FROM magasin;

CREATE VIEW _view_magasind AS
	SELECT no_magasin AS no_magasind, code_magasin, code_depot, nom, adresse1, adresse2, adresse3,
		code_postal, ville, tel1, tel2, tel3, fax, mail1, web1, jourouverture, situationgeo, taille, attrs,
		no_pays, no_monnaies, no_double_monnaie, no_societe, no_sequencephoto,
		nomsociete, t_nomsociete, t_symbole, t_symbole2, quarantaine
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

-- type_prog = IOLicence.TokenKind ; work = 1 pour un profil actif ; flag & 1 = profil groupe (InfosProfil) ;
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
	flag int4 DEFAULT 0,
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
-- Messagerie interne (058 norroZo.IMail.MetierMsg)
-- ---------------------------------------------------------------------------

-- corps = HTML ; destinataires = noms des destinataires séparés par « ; » ; date_envoi en UTC
CREATE TABLE imessage
(
	no_imessage int8 NOT NULL,
	expediteur varchar(128) DEFAULT '',
	sujet varchar(255) DEFAULT '',
	corps text DEFAULT '',
	destinataires text DEFAULT '',
	date_envoi timestamp,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_imessage)
);

-- Le message dans les boîtes d'un profil : repertoire INBOX, ANNOUNCE, SENT, TRASH ou un dossier de l'utilisateur ; lu = 1 une fois lu
CREATE TABLE imessage_profil
(
	no_imessage_profil int8 NOT NULL,
	no_imessage int8,
	no_profil int8,
	repertoire varchar(64) DEFAULT 'INBOX',
	lu int4 DEFAULT 0,
	PRIMARY KEY (no_imessage_profil)
);

-- Pièces jointes : le fichier en total_block blocs Base64 (piece_jointe_data, ordre 0 à total_block - 1)
CREATE TABLE piece_jointe
(
	no_piece_jointe int8 NOT NULL,
	nom varchar(255) DEFAULT '',
	taille int4 DEFAULT 0,
	total_block int4 DEFAULT 0,
	PRIMARY KEY (no_piece_jointe)
);

CREATE TABLE piece_jointe_data
(
	no_piece_jointe_data int8 NOT NULL,
	no_piece_jointe int8,
	ordre int4 DEFAULT 0,
	data text DEFAULT '',
	PRIMARY KEY (no_piece_jointe_data)
);

-- Ref_PieceJointeMessage (058)
CREATE TABLE piece_jointe_imessage
(
	no_piece_jointe_imessage int8 NOT NULL,
	no_imessage int8,
	no_piece_jointe int8,
	nom varchar(255) DEFAULT '',
	PRIMARY KEY (no_piece_jointe_imessage)
);

-- Listes de diffusion d'un profil (Add.ListeDiffusion) : destinataires en texte, shared = partagée
CREATE TABLE listediffusion
(
	no_listediffusion int8 NOT NULL,
	no_profil int8,
	libelle varchar(128) DEFAULT '',
	destinataires varchar DEFAULT '',
	shared boolean DEFAULT false,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_listediffusion)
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
-- Une clé par ligne : l'écriture par le réplicateur (InstInsToUpdate : histodate de 055, compteurs de 052) met à jour la sienne
CREATE UNIQUE INDEX params_base_params_key ON params_base (params_key);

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
	snd_mark_medium timestamp DEFAULT now(),
	rcv_mark_medium timestamp DEFAULT now(),
	snd_mark_all timestamp DEFAULT now(),
	rcv_mark_all timestamp DEFAULT now(),
	last_synchro timestamp DEFAULT now(),
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_rep_replicateur)
);

-- GestionBase.Add.Token : type = TokenKind, xml_def = OriginalToken
CREATE TABLE rep_token
(
	no_rep_token int8 NOT NULL,
	no_rep_replicateur int8,
	uid varchar(255) DEFAULT '',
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
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_crontab)
);

-- Compteurs de passage (049 CompterPassage, 082 AnalyseCaTrancheHoraire) : une lecture par magasin,
-- machine, capteur, date et heure ; sens 2 = sortie
CREATE TABLE compterpassage
(
	no_compterpassage int8 NOT NULL,
	no_magasin int8,
	idmachine int4 DEFAULT 0,
	idcapteur int4 DEFAULT 0,
	sens int4 DEFAULT 0,
	date date,
	heure timestamp,
	passage int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_compterpassage)
);
-- que l'écriture (InstInsToUpdate) lit pour mettre à jour la lecture déjà importée
CREATE UNIQUE INDEX compterpassage_lecture ON compterpassage (no_magasin, idmachine, idcapteur, date, heure);

-- Historique mensuel par modèle et magasin (055 TacheHistorique) : v_ ventes, r_ réceptions, s_ stock
CREATE TABLE historique
(
	no_historique int8 NOT NULL,
	no_modele int8,
	no_categorie1 int8,
	no_categorie2 int8,
	no_categorie3 int8,
	no_categorie4 int8,
	no_sous_famille int8,
	no_marque int8,
	no_magasin int8,
	date timestamp,
	code_modele varchar(64) DEFAULT '',
	qt_vte int4 DEFAULT 0,
	qt_vts int4 DEFAULT 0,
	qt_liv int4 DEFAULT 0,
	qt_st int4 DEFAULT 0,
	v_pa numeric(15,4) DEFAULT 0,
	v_pv_t numeric(15,4) DEFAULT 0,
	v_pv_r numeric(15,4) DEFAULT 0,
	r_pa numeric(15,4) DEFAULT 0,
	r_pv numeric(15,4) DEFAULT 0,
	s_pa numeric(15,4) DEFAULT 0,
	s_pv numeric(15,4) DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_historique)
);

-- Vidéos d'aide (014 Windoc) par catégorie ; keywords « ,mot1,mot2, »
CREATE TABLE video_category
(
	no_video_category int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	PRIMARY KEY (no_video_category)
);

CREATE TABLE video
(
	no_video int8 NOT NULL,
	no_video_category int8,
	filename varchar(255) DEFAULT '',
	libelle varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	datecreation timestamp,
	duree int4 DEFAULT 0,
	niveau int4 DEFAULT 0,
	keywords varchar DEFAULT '',
	PRIMARY KEY (no_video)
);

-- ---------------------------------------------------------------------------
-- Journal applicatif (InstInsToLog, Instructions : logapplicatif et détail)
-- ---------------------------------------------------------------------------

CREATE TABLE logapplicatif
(
	no_logapplicatif int8 NOT NULL,
	no_magasin int8,
	datetime timestamp,
	date date,
	caisse int4 DEFAULT 0,
	type int4 DEFAULT 0,
	titre varchar(255) DEFAULT '',
	flag int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_logapplicatif)
);

CREATE TABLE detlog
(
	no_detlog int8 NOT NULL,
	no_logapplicatif int8,
	datetime timestamp,
	message varchar DEFAULT '',
	type int4 DEFAULT 0,
	refsolution int8 DEFAULT 0,
	typemessage int4 DEFAULT 0,
	PRIMARY KEY (no_detlog)
);

-- ---------------------------------------------------------------------------
-- Catalogue : colonnes des GestionBase.ClassWrite (025) et des lecteurs Infos* (034)
-- ---------------------------------------------------------------------------

CREATE TABLE rayon
(
	no_rayon int8 NOT NULL,
	code_rayon varchar(16) DEFAULT '',
	libelle varchar(128) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_rayon)
);

CREATE TABLE famille
(
	no_famille int8 NOT NULL,
	no_rayon int8,
	code_famille varchar(16) DEFAULT '',
	code_rf varchar(16) DEFAULT '',
	libelle varchar(128) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_famille)
);

CREATE TABLE saison
(
	no_saison int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_saison)
);

-- InfosCollection : UPPER(date_debut)
CREATE TABLE collection
(
	no_collection int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	date_debut timestamp,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_collection)
);

CREATE TABLE etiquette
(
	no_etiquette int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	typeetiquette int4 DEFAULT 0,
	reduction numeric(15,4) DEFAULT 0,
	debut_edition numeric(15,4) DEFAULT 0,
	decalage numeric(15,4) DEFAULT 0,
	xml_def varchar DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_etiquette)
);

CREATE TABLE groupe_taille
(
	no_groupe_taille int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_groupe_taille)
);

CREATE TABLE grille_taille
(
	no_grille_taille int8 NOT NULL,
	no_groupe_taille int8,
	libelle varchar(128) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_grille_taille)
);

-- TLibTaille
CREATE TABLE libtaille
(
	no_libtaille int8 NOT NULL,
	no_grille_taille int8,
	libelle varchar(64) DEFAULT '',
	ordre int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_libtaille)
);

-- Grilles de quantités d'un groupe de tailles (MetierGrilleQte) : qt_liv par ordre de taille
CREATE TABLE grille_qte
(
	no_grille_qte int8 NOT NULL,
	no_groupe_taille int8,
	libelle varchar(128) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_grille_qte)
);

CREATE TABLE liste_grille_qte
(
	no_liste_grille_qte int8 NOT NULL,
	no_grille_qte int8,
	ordre int4 DEFAULT 0,
	qt_liv int4 DEFAULT 0,
	PRIMARY KEY (no_liste_grille_qte)
);

-- LGroupe_Taxe, LTaxe, LTauxTaxe
CREATE TABLE groupe_taxe
(
	no_groupe_taxe int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_groupe_taxe)
);

CREATE TABLE taxe
(
	no_taxe int8 NOT NULL,
	no_groupe_taxe int8,
	no_pays int8,
	ordre int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_taxe)
);

CREATE TABLE tauxtaxe
(
	no_tauxtaxe int8 NOT NULL,
	no_taxe int8,
	date timestamp,
	date_debut date,
	date_fin date,
	taux numeric(15,4) DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_tauxtaxe)
);

-- BonsCommande (051) : adresse et contact du fournisseur ; MetierFournisseur, MetierMarque (053) :
-- mails sc / sl / su, franco et multiple de commande
CREATE TABLE fournisseur
(
	no_fournisseur int8 NOT NULL,
	nom varchar(128) DEFAULT '',
	adresse1 varchar(128) DEFAULT '',
	adresse2 varchar(128) DEFAULT '',
	adresse3 varchar(128) DEFAULT '',
	code_postal varchar(16) DEFAULT '',
	ville varchar(64) DEFAULT '',
	tel1 varchar(32) DEFAULT '',
	tel2 varchar(32) DEFAULT '',
	fax varchar(32) DEFAULT '',
	mail_sc varchar(128) DEFAULT '',
	mail_sl varchar(128) DEFAULT '',
	mail_su varchar(128) DEFAULT '',
	code_client varchar(64) DEFAULT '',
	code_compta varchar(64) DEFAULT '',
	franco numeric(15,4) DEFAULT 0,
	mult numeric(15,4) DEFAULT 1,
	no_marque int8,
	no_pays int8,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_fournisseur)
);

CREATE TABLE marque
(
	no_marque int8 NOT NULL,
	no_fournisseur int8,
	nom varchar(128) DEFAULT '',
	adresse1 varchar(128) DEFAULT '',
	adresse2 varchar(128) DEFAULT '',
	adresse3 varchar(128) DEFAULT '',
	code_postal varchar(16) DEFAULT '',
	ville varchar(64) DEFAULT '',
	tel1 varchar(32) DEFAULT '',
	tel2 varchar(32) DEFAULT '',
	fax varchar(32) DEFAULT '',
	mail_sc varchar(128) DEFAULT '',
	mail_sl varchar(128) DEFAULT '',
	mail_su varchar(128) DEFAULT '',
	no_pays int8,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_marque)
);

-- Contacts des fournisseurs et des marques (MetierContactFournisseur, MetierContactMarque)
CREATE TABLE contactfournisseur
(
	no_contactfournisseur int8 NOT NULL,
	no_fournisseur int8,
	nom varchar(128) DEFAULT '',
	prenom varchar(128) DEFAULT '',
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
	mail2 varchar(128) DEFAULT '',
	no_pays int8,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_contactfournisseur)
);

CREATE TABLE contactmarque
(
	no_contactmarque int8 NOT NULL,
	no_marque int8,
	nom varchar(128) DEFAULT '',
	prenom varchar(128) DEFAULT '',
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
	mail2 varchar(128) DEFAULT '',
	no_pays int8,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_contactmarque)
);

CREATE TABLE sous_famille
(
	no_sous_famille int8 NOT NULL,
	no_famille int8,
	code_rfs varchar(16) DEFAULT '',
	libelle varchar(128) DEFAULT '',
	no_etiquette int8,
	no_grille_taille int8,
	no_groupe_taxe int8,
	no_saison int8,
	code_sous_famille varchar(2) DEFAULT '',
	no_gamme_prix int8,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_sous_famille)
);

-- MetierCategorie : taxe, saison, étiquette, gamme de prix et grille proposées par défaut
CREATE TABLE categorie1 (no_categorie1 int8 NOT NULL, libelle varchar(128) DEFAULT '', no_groupe_taxe int8, no_saison int8, no_etiquette int8, no_gamme_prix int8, no_grille_taille int8, quarantaine int4 DEFAULT 0, PRIMARY KEY (no_categorie1));
CREATE TABLE categorie2 (no_categorie2 int8 NOT NULL, libelle varchar(128) DEFAULT '', no_groupe_taxe int8, no_saison int8, no_etiquette int8, no_gamme_prix int8, no_grille_taille int8, quarantaine int4 DEFAULT 0, PRIMARY KEY (no_categorie2));
CREATE TABLE categorie3 (no_categorie3 int8 NOT NULL, libelle varchar(128) DEFAULT '', no_groupe_taxe int8, no_saison int8, no_etiquette int8, no_gamme_prix int8, no_grille_taille int8, quarantaine int4 DEFAULT 0, PRIMARY KEY (no_categorie3));
CREATE TABLE categorie4 (no_categorie4 int8 NOT NULL, libelle varchar(128) DEFAULT '', no_groupe_taxe int8, no_saison int8, no_etiquette int8, no_gamme_prix int8, no_grille_taille int8, quarantaine int4 DEFAULT 0, PRIMARY KEY (no_categorie4));
CREATE TABLE niveau1 (no_niveau1 int8 NOT NULL, libelle varchar(128) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_niveau1));
CREATE TABLE niveau2 (no_niveau2 int8 NOT NULL, libelle varchar(128) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_niveau2));
CREATE TABLE niveau3 (no_niveau3 int8 NOT NULL, libelle varchar(128) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_niveau3));
CREATE TABLE niveau4 (no_niveau4 int8 NOT NULL, libelle varchar(128) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_niveau4));

-- Grilles de niveaux (MetierGrilleNiveau, AvGrilleNiveau) : les niveaux d'une grille dans l'ordre
CREATE TABLE grilleniveau1 (no_grilleniveau1 int8 NOT NULL, libelle varchar(128) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_grilleniveau1));
CREATE TABLE grilleniveau2 (no_grilleniveau2 int8 NOT NULL, libelle varchar(128) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_grilleniveau2));
CREATE TABLE grilleniveau3 (no_grilleniveau3 int8 NOT NULL, libelle varchar(128) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_grilleniveau3));
CREATE TABLE grilleniveau4 (no_grilleniveau4 int8 NOT NULL, libelle varchar(128) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_grilleniveau4));
CREATE TABLE liengrilleniveau1 (no_liengrilleniveau1 int8 NOT NULL, no_grilleniveau1 int8, no_niveau1 int8, ordre int4 DEFAULT 0, quarantaine int4 DEFAULT 0, PRIMARY KEY (no_liengrilleniveau1));
CREATE TABLE liengrilleniveau2 (no_liengrilleniveau2 int8 NOT NULL, no_grilleniveau2 int8, no_niveau2 int8, ordre int4 DEFAULT 0, quarantaine int4 DEFAULT 0, PRIMARY KEY (no_liengrilleniveau2));
CREATE TABLE liengrilleniveau3 (no_liengrilleniveau3 int8 NOT NULL, no_grilleniveau3 int8, no_niveau3 int8, ordre int4 DEFAULT 0, quarantaine int4 DEFAULT 0, PRIMARY KEY (no_liengrilleniveau3));
CREATE TABLE liengrilleniveau4 (no_liengrilleniveau4 int8 NOT NULL, no_grilleniveau4 int8, no_niveau4 int8, ordre int4 DEFAULT 0, quarantaine int4 DEFAULT 0, PRIMARY KEY (no_liengrilleniveau4));

-- SModele / TModele : flag & 15 = type de modèle
CREATE TABLE modele
(
	no_modele int8 NOT NULL,
	no_sous_famille int8,
	no_marque int8,
	no_grille_taille int8,
	no_groupe_taxe int8,
	no_etiquette int8,
	code_modele varchar(64) DEFAULT '',
	libelle varchar(128) DEFAULT '',
	no_categorie1 int8,
	no_categorie2 int8,
	no_categorie3 int8,
	no_categorie4 int8,
	flag int4 DEFAULT 0,
	encombrement int4 DEFAULT 0,
	codedouane varchar(32) DEFAULT '',
	poids int4 DEFAULT 0,
	volume int4[],
	unite int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	decalage int4 DEFAULT 0,
	PRIMARY KEY (no_modele)
);

-- ACritmod / TCritMod (coloris du modèle)
CREATE TABLE critmod
(
	no_critmod int8 NOT NULL,
	no_modele int8,
	no_collection int8,
	libelle varchar(128) DEFAULT '',
	pm boolean DEFAULT false,
	premiere_date_liv timestamp,
	derniere_date_liv timestamp,
	no_saison int8,
	no_sequencephoto int8,
	no_niveau1 int8,
	no_niveau2 int8,
	no_niveau3 int8,
	no_niveau4 int8,
	quarantaine int4 DEFAULT 0,
	t_n_artenstock int4 DEFAULT 0,
	t_n_artencde int4 DEFAULT 0,
	t_n_artenalerte int4 DEFAULT 0,
	t_n_artavecstockmin int4 DEFAULT 0,
	t_updaterecherche timestamp,
	PRIMARY KEY (no_critmod)
);

-- Codes barres ; critcode et codecarte sont clés par no_code (TCritCode, TCodeCarte)
CREATE TABLE code
(
	no_code int8 NOT NULL,
	code varchar(64) DEFAULT '',
	type int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_code)
);

CREATE TABLE critcode
(
	no_code int8 NOT NULL,
	no_libtaille int8,
	no_critmod int8,
	PRIMARY KEY (no_code)
);

-- RArticle, InfosArticleBis : une ligne par coloris, taille et magasin ;
-- qtraem / qtrarep : quantités des mouvements entre magasins (MetierMvt) côté émetteur / récepteur ;
-- canet / paht / catheo : ventes nettes, leur coût d'achat HT et ventes au prix de vente (fiche stock, 020)
CREATE TABLE article
(
	no_article int8 NOT NULL,
	no_critmod int8,
	no_magasin int8,
	no_libtaille int8,
	pa_hc numeric(15,4) DEFAULT 0,
	pa numeric(15,4) DEFAULT 0,
	pamp numeric(15,4) DEFAULT 0,
	pampok boolean DEFAULT false,
	premier_pa numeric(15,4) DEFAULT 0,
	pva numeric(15,4) DEFAULT 0,
	pvb numeric(15,4) DEFAULT 0,
	pvc numeric(15,4) DEFAULT 0,
	pvd numeric(15,4) DEFAULT 0,
	pve numeric(15,4) DEFAULT 0,
	pvf numeric(15,4) DEFAULT 0,
	pcf numeric(15,4) DEFAULT 0,
	stock int4 DEFAULT 0,
	cde int4 DEFAULT 0,
	std int4 DEFAULT 0,
	qlv int4 DEFAULT 0,
	qrc int4 DEFAULT 0,
	qrd int4 DEFAULT 0,
	qvt int4 DEFAULT 0,
	qvs int4 DEFAULT 0,
	qsm int4 DEFAULT 0,
	qrev int4 DEFAULT 0,
	qret int4 DEFAULT 0,
	qtraem int4 DEFAULT 0,
	qtrarep int4 DEFAULT 0,
	canet numeric(15,4) DEFAULT 0,
	paht numeric(15,4) DEFAULT 0,
	catheo numeric(15,4) DEFAULT 0,
	premiere_date_vte timestamp,
	derniere_date_vte timestamp,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_article)
);

-- Le stock suit les ventes que la mise à jour d'un détail (070 InstMajDetvte : qvt, et qlv des
-- pièces vendues au-delà du stock d'un modèle vaisselle) ajoute à l'article
CREATE FUNCTION article_ventes_stock() RETURNS trigger AS $$
BEGIN
	NEW.stock := NEW.stock + (NEW.qlv - OLD.qlv) - (NEW.qvt - OLD.qvt);
	RETURN NEW;
END $$ LANGUAGE plpgsql;
CREATE TRIGGER article_ventes_stock BEFORE UPDATE OF qvt ON article FOR EACH ROW EXECUTE PROCEDURE article_ventes_stock();
-- Un détail de vente supprimé (maj 5, OpMaj.Suppression : la caisse ou l'import le retire) ou à recompter (maj 4,
-- OpMaj.Modification : sa quantité a changé) que la mise à jour avait compté (maj 2) rend sa quantité vendue à l'article
CREATE FUNCTION detvte_suppression_stock() RETURNS trigger AS $$
BEGIN
	IF NEW.maj IN (4, 5) AND OLD.maj = 2 AND OLD.no_article IS NOT NULL THEN
		UPDATE article SET qvt = qvt - OLD.qt_vte WHERE no_article = OLD.no_article;
	END IF;
	RETURN NEW;
END $$ LANGUAGE plpgsql;
-- Un détail que la mise à jour compte (maj 2) donne le jour de sa vente (entvte.date_vte) aux première et dernière
-- dates de vente de son article qu'il précède ou suit ; un retour (qt_vte négative) ne les change pas
CREATE FUNCTION detvte_dates_vte() RETURNS trigger AS $$
BEGIN
	UPDATE article AS a SET premiere_date_vte = LEAST(a.premiere_date_vte, e.date_vte), derniere_date_vte = GREATEST(a.derniere_date_vte, e.date_vte)
		FROM ligvte AS l JOIN entvte AS e ON e.no_entvte = l.no_entvte WHERE l.no_ligvte = NEW.no_ligvte AND a.no_article = NEW.no_article AND NEW.maj = 2 AND NEW.qt_vte > 0;
	RETURN NULL;
END $$ LANGUAGE plpgsql;

-- Compteurs du coloris (critmod t_n_artenstock / t_n_artencde : articles en stock / en commande,
-- lus par la purge 048 Clean), tenus à jour depuis ses articles
CREATE FUNCTION critmod_compteurs() RETURNS trigger AS $$
DECLARE n int8;
BEGIN
	IF TG_OP = 'DELETE' THEN n := OLD.no_critmod; ELSE n := NEW.no_critmod; END IF;
	UPDATE critmod SET (t_n_artenstock, t_n_artencde) = (SELECT COUNT(*) FILTER (WHERE stock > 0), COUNT(*) FILTER (WHERE cde > 0)
		FROM article WHERE no_critmod = n) WHERE no_critmod = n;
	IF TG_OP = 'UPDATE' AND OLD.no_critmod IS DISTINCT FROM NEW.no_critmod THEN
		UPDATE critmod SET (t_n_artenstock, t_n_artencde) = (SELECT COUNT(*) FILTER (WHERE stock > 0), COUNT(*) FILTER (WHERE cde > 0)
			FROM article WHERE no_critmod = OLD.no_critmod) WHERE no_critmod = OLD.no_critmod;
	END IF;
	RETURN NULL;
END $$ LANGUAGE plpgsql;
CREATE TRIGGER critmod_compteurs AFTER INSERT OR UPDATE OF no_critmod, stock, cde, qvt OR DELETE ON article FOR EACH ROW EXECUTE PROCEDURE critmod_compteurs();

-- Code de référence (type 0) de l'article, par son coloris et sa taille (les bons des commandes client, 056 SiFacturesLike)
CREATE VIEW _view_artcode AS
	SELECT a.no_article, MIN(c.code) AS code FROM article AS a
	JOIN critcode AS cc ON (cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille)
	JOIN code AS c ON (c.no_code = cc.no_code AND c.type = 0 AND c.quarantaine = 0) GROUP BY a.no_article;

-- TPaMonnaies
CREATE TABLE pamonnaies
(
	no_pamonnaies int8 NOT NULL,
	no_article int8,
	no_monnaies int8,
	pa_hc numeric(15,4) DEFAULT 0,
	pa numeric(15,4) DEFAULT 0,
	pamp numeric(15,4) DEFAULT 0,
	pampok boolean DEFAULT false,
	premier_pa numeric(15,4) DEFAULT 0,
	PRIMARY KEY (no_pamonnaies)
);

CREATE TABLE groupetheme
(
	no_groupetheme int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_groupetheme)
);

-- TTheme, TThemeModele (clé no_theme)
CREATE TABLE theme
(
	no_theme int8 NOT NULL,
	no_groupetheme int8,
	libelle varchar(128) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_theme)
);

CREATE TABLE thememodele
(
	no_theme int8 NOT NULL,
	no_modele int8 NOT NULL,
	PRIMARY KEY (no_theme, no_modele)
);

-- ---------------------------------------------------------------------------
-- Clients, cartes, ventes, règlements
-- ---------------------------------------------------------------------------

-- no_adresses : adresse de la famille de clients (InfosAdresse, InsCodeLienClient)
CREATE TABLE familleclient
(
	no_familleclient int8 NOT NULL,
	no_adresses int8,
	libelle varchar(128) DEFAULT '',
	no_magasin int8,
	no_secteurcom int8,
	date_create timestamp,
	tclient int4 DEFAULT 0,
	tcompte int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_familleclient)
);

-- InfosClient ; chef = membre en tête de sa famille (LCartes)
CREATE TABLE membre
(
	no_membre int8 NOT NULL,
	no_familleclient int8,
	nom varchar(128) DEFAULT '',
	prenom varchar(128) DEFAULT '',
	ident varchar(64) DEFAULT '',
	mail varchar(128) DEFAULT '',
	motdepasse varchar(64) DEFAULT '',
	chef boolean DEFAULT false,
	tel1 varchar(32) DEFAULT '',
	tel2 varchar(32) DEFAULT '',
	jj1 int4 DEFAULT 0,
	mm1 int4 DEFAULT 0,
	jj2 int4 DEFAULT 0,
	mm2 int4 DEFAULT 0,
	jj3 int4 DEFAULT 0,
	mm3 int4 DEFAULT 0,
	aa1 int4 DEFAULT 0,
	aa2 int4 DEFAULT 0,
	aa3 int4 DEFAULT 0,
	crit1 int4 DEFAULT 0,
	crit2 int4 DEFAULT 0,
	crit3 int4 DEFAULT 0,
	sexe int4 DEFAULT 0,
	mailing int4 DEFAULT 0,
	memo varchar DEFAULT '',
	no_sequencephoto int8,
	quarantaine int4 DEFAULT 0,
	tarification int4 DEFAULT 0,
	PRIMARY KEY (no_membre)
);

-- Le premier membre d'une famille en devient le chef (la fiche client crée la famille et son membre).
CREATE OR REPLACE FUNCTION membre_chef() RETURNS trigger AS $$
BEGIN
	IF NOT NEW.chef AND NEW.no_familleclient IS NOT NULL
		AND NOT EXISTS (SELECT 1 FROM membre WHERE no_familleclient = NEW.no_familleclient AND chef) THEN
		NEW.chef := true;
	END IF;
	RETURN NEW;
END $$ LANGUAGE plpgsql;
CREATE TRIGGER membre_chef BEFORE INSERT ON membre FOR EACH ROW EXECUTE PROCEDURE membre_chef();

-- TAdresses, InfosAdresse
CREATE TABLE adresses
(
	no_adresses int8 NOT NULL,
	no_membre int8,
	libelle varchar(128) DEFAULT '',
	adresse1 varchar(128) DEFAULT '',
	adresse2 varchar(128) DEFAULT '',
	adresse3 varchar(128) DEFAULT '',
	code_postal varchar(16) DEFAULT '',
	ville varchar(64) DEFAULT '',
	raisonsociale varchar(128) DEFAULT '',
	typeadresse int4 DEFAULT 0,
	memo varchar DEFAULT '',
	no_pays int8,
	tel1 varchar(32) DEFAULT '',
	fax varchar(32) DEFAULT '',
	flag int4 DEFAULT 0,
	PRIMARY KEY (no_adresses)
);

-- TTypeCarte, TCarteMagasin (lien : les magasins où un type de carte vaut), TSelecteur
CREATE TABLE typecarte
(
	no_typecarte int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	paramobject varchar DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_typecarte)
);

CREATE TABLE cartemagasin
(
	no_magasin int8 NOT NULL,
	no_typecarte int8 NOT NULL,
	PRIMARY KEY (no_magasin, no_typecarte)
);

-- Prix d'un type de carte par article (009 SaisieModeleCarte, bouton Modèles de la fiche du type)
CREATE TABLE modelecarte
(
	no_modelecarte int8 NOT NULL,
	no_typecarte int8,
	no_article int8,
	pv numeric(15,4) DEFAULT 0,
	PRIMARY KEY (no_modelecarte)
);

CREATE TABLE selecteur
(
	no_selecteur int8 NOT NULL,
	no_typecarte int8,
	libelle varchar(128) DEFAULT '',
	paramselecteur varchar DEFAULT '',
	arrondi varchar(64) DEFAULT '',
	donnee numeric(15,4) DEFAULT 0,
	type int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_selecteur)
);

-- TCarte / LCarte
CREATE TABLE carte
(
	no_carte int8 NOT NULL,
	no_membre int8,
	no_typecarte int8,
	date_validite timestamp,
	n_article int4 DEFAULT 0,
	vente numeric(15,4) DEFAULT 0,
	n_passage int4 DEFAULT 0,
	montant_cadeaux numeric(15,4) DEFAULT 0,
	total_vente numeric(15,4) DEFAULT 0,
	total_article int4 DEFAULT 0,
	total_passage int4 DEFAULT 0,
	n_point int4 DEFAULT 0,
	date_passage timestamp,
	date_emit timestamp,
	p_rem numeric(15,4) DEFAULT 0,
	flag int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_carte)
);

CREATE TABLE codecarte
(
	no_code int8 NOT NULL,
	no_carte int8,
	PRIMARY KEY (no_code)
);

-- Cartes prépayées (TCP_Param, TCP_Carte, QueVeuxTu) : paramobject = OptionCP en XML, cp_magasin =
-- magasins où la carte vaut ; verrou posé au règlement (TModReg). Une sorte de carte (libellé) se vend
-- comme l'article de son modèle (no_critmod), dont les tailles sont les montants.
CREATE TABLE cp_param
(
	no_cp_param int8 NOT NULL,
	libelle varchar(64) DEFAULT '',
	no_critmod int8,
	paramobject varchar DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_cp_param)
);

CREATE TABLE cp_magasin
(
	no_cp_param int8 NOT NULL,
	no_magasin int8 NOT NULL,
	PRIMARY KEY (no_cp_param, no_magasin)
);

CREATE TABLE cp_carte
(
	no_cp_carte int8 NOT NULL,
	no_cp_param int8,
	no_membre int8,
	no_code int8,
	code varchar(64) DEFAULT '',
	valeur numeric(15,4) DEFAULT 0,
	date_validite timestamp,
	date_depart timestamp,
	vendue boolean DEFAULT false,
	verrou boolean DEFAULT false,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_cp_carte)
);

-- Mots de recherche des clients et des coloris (QueVeuxTu : une ligne par mot)
CREATE TABLE re_client
(
	no_membre int8 NOT NULL,
	champ varchar(128) NOT NULL,
	PRIMARY KEY (no_membre, champ)
);

CREATE TABLE re_critmod
(
	no_critmod int8 NOT NULL,
	champ varchar(128) NOT NULL,
	PRIMARY KEY (no_critmod, champ)
);

-- Les mots de recherche, en minuscules, tenus à jour à chaque écriture : ceux du nom et du prénom d'un client, ceux du code et
-- du libellé d'un modèle et du libellé de son coloris (QueVeuxTu et les zones de recherche des clients cherchent un mot par son début)
CREATE OR REPLACE FUNCTION re_client_mots() RETURNS trigger AS $$
BEGIN
	IF TG_OP <> 'INSERT' THEN
		DELETE FROM re_client WHERE no_membre = OLD.no_membre;
	END IF;
	IF TG_OP <> 'DELETE' THEN
		INSERT INTO re_client (no_membre, champ) SELECT DISTINCT NEW.no_membre, left(m, 128)
			FROM regexp_split_to_table(lower(COALESCE(NEW.nom, '') || ' ' || COALESCE(NEW.prenom, '')), '\s+') AS m WHERE m <> '';
	END IF;
	RETURN NULL;
END $$ LANGUAGE plpgsql;
CREATE TRIGGER re_client_mots AFTER INSERT OR UPDATE OF no_membre, nom, prenom OR DELETE ON membre FOR EACH ROW EXECUTE PROCEDURE re_client_mots();

CREATE OR REPLACE FUNCTION re_critmod_mots() RETURNS trigger AS $$
DECLARE
	Coloris int8[];
BEGIN
	IF TG_TABLE_NAME = 'modele' THEN
		Coloris := ARRAY(SELECT no_critmod FROM critmod WHERE no_modele = NEW.no_modele);
	ELSE
		IF TG_OP <> 'INSERT' THEN
			DELETE FROM re_critmod WHERE no_critmod = OLD.no_critmod;
		END IF;
		IF TG_OP <> 'DELETE' THEN
			Coloris := ARRAY[NEW.no_critmod];
		END IF;
	END IF;
	DELETE FROM re_critmod WHERE no_critmod = ANY(Coloris);
	INSERT INTO re_critmod (no_critmod, champ) SELECT DISTINCT c.no_critmod, left(w, 128)
		FROM critmod AS c LEFT JOIN modele AS m ON (m.no_modele = c.no_modele),
			regexp_split_to_table(lower(COALESCE(m.code_modele, '') || ' ' || COALESCE(m.libelle, '') || ' ' || COALESCE(c.libelle, '')), '\s+') AS w
		WHERE w <> '' AND c.no_critmod = ANY(Coloris);
	RETURN NULL;
END $$ LANGUAGE plpgsql;
CREATE TRIGGER re_critmod_mots AFTER INSERT OR UPDATE OF no_critmod, no_modele, libelle OR DELETE ON critmod FOR EACH ROW EXECUTE PROCEDURE re_critmod_mots();
CREATE TRIGGER re_critmod_mots AFTER INSERT OR UPDATE OF no_modele, code_modele, libelle ON modele FOR EACH ROW EXECUTE PROCEDURE re_critmod_mots();

-- InfosVendeur
CREATE TABLE vendeur
(
	no_vendeur int8 NOT NULL,
	code_vendeur int4 DEFAULT 0,
	no_magasin int8,
	no_code int8,
	no_pays int8,
	nom varchar(128) DEFAULT '',
	prenom varchar(128) DEFAULT '',
	adresse1 varchar(128) DEFAULT '',
	adresse2 varchar(128) DEFAULT '',
	adresse3 varchar(128) DEFAULT '',
	code_postal varchar(16) DEFAULT '',
	ville varchar(64) DEFAULT '',
	tel1 varchar(32) DEFAULT '',
	tel2 varchar(32) DEFAULT '',
	mail1 varchar(128) DEFAULT '',
	info varchar DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_vendeur)
);

-- Secteurs commerciaux d'un vendeur (MetierSecteurCom)
CREATE TABLE secteurcom
(
	no_secteurcom int8 NOT NULL,
	no_vendeur int8,
	libelle varchar(128) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_secteurcom)
);

-- Objectifs de chiffre d'affaires par magasin et par vendeur (ManageObjectifs, 043)
CREATE TABLE objectif
(
	no_objectif int8 NOT NULL,
	no_magasin int8,
	date_vte date,
	ca_prev numeric(15,4) DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_objectif)
);

CREATE TABLE objectifs_vendeur
(
	no_objectifs_vendeur int8 NOT NULL,
	no_vendeur int8,
	date_vte date,
	ca_prev numeric(15,4) DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_objectifs_vendeur)
);

-- Session de caisse (Update.EntVte, Add.EntVte) et fonds de caisse par monnaie
CREATE TABLE entvte
(
	no_entvte int8 NOT NULL,
	no_magasin int8,
	date_vte date,
	caisse int4 DEFAULT 0,
	libelle varchar(128) DEFAULT '',
	cloture boolean DEFAULT false,
	compta boolean DEFAULT false,
	ca_reel numeric(15,4) DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	findejournee boolean DEFAULT false,
	controle varchar(64) DEFAULT '',
	-- la récolte de l'historique (055) reprend les en-têtes modifiés depuis son dernier passage
	lastmodif timestamp DEFAULT now(),
	PRIMARY KEY (no_entvte)
);

-- Remises en banque « en aveugle » d'une journée de caisse, par mode de règlement (brouillard 051)
CREATE TABLE remiseaveugle
(
	no_remiseaveugle int8 NOT NULL,
	no_entvte int8,
	no_reglement int8,
	montant numeric(15,4) DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_remiseaveugle)
);

CREATE TABLE gestioncaisse
(
	no_gestioncaisse int8 NOT NULL,
	no_entvte int8,
	no_monnaies int8,
	fondcaisse numeric(15,4) DEFAULT 0,
	remiseespece numeric(15,4) DEFAULT 0,
	PRIMARY KEY (no_gestioncaisse)
);

-- Ticket ; n_debit = numéro de ticket (compteur << 14 + NUR)
CREATE TABLE ligvte
(
	no_ligvte int8 NOT NULL,
	no_entvte int8,
	n_debit int8 DEFAULT 0,
	no_carte int8,
	no_vendeur int8,
	typevente int4 DEFAULT 0,
	code_postal varchar(16) DEFAULT '',
	flag int4 DEFAULT 0,
	maj int4 DEFAULT 0,
	libelle varchar(128) DEFAULT '',
	no_facture int8,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_ligvte)
);

-- TDetVte ; heure lue par UPPER
CREATE TABLE detvte
(
	no_detvte int8 NOT NULL,
	no_ligvte int8,
	no_vendeur int8,
	no_critmod int8,
	no_article int8,
	no_sous_famille int8,
	code varchar(64) DEFAULT '',
	qt_vte int4 DEFAULT 0,
	pv numeric(15,4) DEFAULT 0,
	pvt numeric(15,4) DEFAULT 0,
	taxe1 numeric(15,4) DEFAULT 1,
	taxe2 numeric(15,4) DEFAULT 0,
	remise numeric(15,4) DEFAULT 0,
	pamp numeric(15,4) DEFAULT 0,
	date_vte date,
	heure timestamp,
	qteres int4 DEFAULT 0,
	statutvte int4 DEFAULT 0,
	defectueux boolean DEFAULT false,
	pointcadeaux int4 DEFAULT 0,
	flag int4 DEFAULT 0,
	maj int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_detvte)
);
CREATE TRIGGER detvte_suppression_stock AFTER UPDATE OF maj ON detvte FOR EACH ROW EXECUTE PROCEDURE detvte_suppression_stock();
CREATE TRIGGER detvte_dates_vte AFTER UPDATE OF maj ON detvte FOR EACH ROW EXECUTE PROCEDURE detvte_dates_vte();
-- Le chiffre d'affaires réel de la journée de caisse (entvte.ca_reel, que lisent les objectifs des magasins 043) suit
-- ses détails de vente (pvt - remise, comme le réalisé des vendeurs) ; une ligne retirée n'a plus de montant
CREATE FUNCTION detvte_ca_reel() RETURNS trigger AS $$
BEGIN
	UPDATE entvte AS e SET ca_reel = (SELECT COALESCE(SUM(d.pvt - d.remise), 0) FROM detvte AS d JOIN ligvte AS l ON l.no_ligvte = d.no_ligvte
		WHERE l.no_entvte = e.no_entvte) WHERE e.no_entvte IN (SELECT no_entvte FROM ligvte WHERE no_ligvte IN (OLD.no_ligvte, NEW.no_ligvte));
	RETURN NULL;
END $$ LANGUAGE plpgsql;
CREATE TRIGGER detvte_ca_reel AFTER INSERT OR UPDATE OF no_ligvte, pvt, remise OR DELETE ON detvte FOR EACH ROW EXECUTE PROCEDURE detvte_ca_reel();

-- TReglement : modes de règlement
CREATE TABLE reglement
(
	no_reglement int8 NOT NULL,
	no_monnaies int8,
	type_reg varchar(16) DEFAULT '',
	libelle varchar(128) DEFAULT '',
	libellecourt varchar(32) DEFAULT '',
	flag int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	remiseaveugle boolean DEFAULT false,
	PRIMARY KEY (no_reglement)
);

-- Bons d'achat (Update.Bon)
CREATE TABLE bon
(
	no_bon int8 NOT NULL,
	no_membre int8,
	no_code int8,
	no_monnaies int8,
	libelle varchar(128) DEFAULT '',
	type_bon int4 DEFAULT 0,
	montant numeric(15,4) DEFAULT 0,
	date_validite date,
	no_modreg int8,
	date_emis timestamp,
	date_retour timestamp,
	n_retour int4 DEFAULT 0,
	flag int4 DEFAULT 0,
	no_ligvte int8,
	no_si_entcdecli int8,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_bon)
);

-- TModReg : règlements d'un ticket
CREATE TABLE modreg
(
	no_modreg int8 NOT NULL,
	no_ligvte int8,
	no_reglement int8,
	no_bon int8,
	no_cp_carte int8,
	date_reg timestamp,
	date_dif timestamp,
	transacid varchar(64) DEFAULT '',
	rg numeric(15,4) DEFAULT 0,
	valeurdevise numeric(15,4) DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_modreg)
);

-- Factures : BillMaker (051 : date_facture, code_ent, tickets par ligvte.no_facture) et
-- MetierFacture (053 : un seul destinataire, société, magasin, famille ou membre ; nolien = nombre
-- de liens, codefacture et annee par AutoCode), liens ligvtefacture et mvtmagasinfacture
CREATE TABLE facture
(
	no_facture int8 NOT NULL,
	code_ent int8 DEFAULT 0,
	date_facture timestamp,
	date timestamp,
	annee int8 DEFAULT 0,
	codefacture int8 DEFAULT 0,
	nolien int4 DEFAULT 0,
	t_nolien int4 DEFAULT 0,
	no_societe int8,
	no_magasin int8,
	no_familleclient int8,
	no_membre int8,
	PRIMARY KEY (no_facture)
);

CREATE TABLE ligvtefacture
(
	no_ligvtefacture int8 NOT NULL,
	no_facture int8,
	no_ligvte int8,
	no_magasin int8,
	PRIMARY KEY (no_ligvtefacture)
);

CREATE TABLE mvtmagasinfacture
(
	no_mvtmagasinfacture int8 NOT NULL,
	no_facture int8,
	no_mvtmagasin int8,
	no_magasin int8,
	PRIMARY KEY (no_mvtmagasinfacture)
);

-- ---------------------------------------------------------------------------
-- Commandes, mouvements (réceptions), transferts
-- ---------------------------------------------------------------------------

-- TEntCde, TLigCde, TDetCde
CREATE TABLE entcde
(
	no_entcde int8 NOT NULL,
	no_collection int8,
	no_magasin int8,
	no_double_monnaie int8,
	no_fournisseur int8,
	no_entech int8,
	entmulti int8 DEFAULT 0,
	code_ent int8 DEFAULT 0,
	libelle varchar(128) DEFAULT '',
	date_ent timestamp,
	flag_type int4 DEFAULT 0,
	multi boolean DEFAULT false,
	parite numeric(15,4) DEFAULT 0,
	coef_pa numeric(15,4) DEFAULT 0,
	maj int4 DEFAULT 0,
	tag varchar(64) DEFAULT '',
	pa numeric(15,4) DEFAULT 0,
	pv numeric(15,4) DEFAULT 0,
	patheo_liv numeric(15,4) DEFAULT 0,
	patheo_ann numeric(15,4) DEFAULT 0,
	pvht numeric(15,4) DEFAULT 0,
	qt_cde int4 DEFAULT 0,
	qt_liv int4 DEFAULT 0,
	qt_ann int4 DEFAULT 0,
	lastmodif timestamp DEFAULT now(),
	action boolean DEFAULT false,
	annulation boolean DEFAULT false,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_entcde)
);

CREATE TABLE ligcde
(
	no_ligcde int8 NOT NULL,
	no_entcde int8,
	no_critmod int8,
	date_liv timestamp,
	code_ligne int8 DEFAULT 0,
	ligmulti int8 DEFAULT 0,
	pa numeric(15,4) DEFAULT 0,
	patheo_ann numeric(15,4) DEFAULT 0,
	qtreel_liv int4 DEFAULT 0,
	PRIMARY KEY (no_ligcde)
);

CREATE TABLE detcde
(
	no_detcde int8 NOT NULL,
	no_ligcde int8,
	no_article int8,
	qt_cde int4 DEFAULT 0,
	qt_liv int4 DEFAULT 0,
	qt_ann int4 DEFAULT 0,
	qtegratuite int4 DEFAULT 0,
	pa_hc numeric(15,4) DEFAULT 0,
	pa numeric(15,4) DEFAULT 0,
	pv numeric(15,4) DEFAULT 0,
	pa_hc2 numeric(15,4) DEFAULT 0,
	pa2 numeric(15,4) DEFAULT 0,
	pv2 numeric(15,4) DEFAULT 0,
	taxe1 numeric(15,4) DEFAULT 0,
	taxe2 numeric(15,4) DEFAULT 0,
	PRIMARY KEY (no_detcde)
);

-- Les quantités en commande suivent les lignes de commande : l'article garde en cde le reste à livrer
-- (qt_cde - qt_liv - qt_ann), l'entête les totaux qt_cde, qt_liv, qt_ann de ses lignes et leurs montants (pa, patheo_liv,
-- patheo_ann au prix d'achat, pv au prix de vente, que TEntCde n'écrit pas) ; une modification applique la différence, une
-- suppression les retire
CREATE FUNCTION detcde_cde() RETURNS trigger AS $$
BEGIN
	IF TG_OP <> 'INSERT' THEN
		UPDATE article SET cde = cde - (OLD.qt_cde - OLD.qt_liv - OLD.qt_ann) WHERE no_article = OLD.no_article;
		UPDATE entcde SET qt_cde = qt_cde - OLD.qt_cde, qt_liv = qt_liv - OLD.qt_liv, qt_ann = qt_ann - OLD.qt_ann,
			pa = pa - OLD.qt_cde * OLD.pa, patheo_liv = patheo_liv - OLD.qt_liv * OLD.pa, patheo_ann = patheo_ann - OLD.qt_ann * OLD.pa, pv = pv - OLD.qt_cde * OLD.pv
			WHERE no_entcde = (SELECT no_entcde FROM ligcde WHERE no_ligcde = OLD.no_ligcde);
	END IF;
	IF TG_OP <> 'DELETE' THEN
		UPDATE article SET cde = cde + (NEW.qt_cde - NEW.qt_liv - NEW.qt_ann) WHERE no_article = NEW.no_article;
		UPDATE entcde SET qt_cde = qt_cde + NEW.qt_cde, qt_liv = qt_liv + NEW.qt_liv, qt_ann = qt_ann + NEW.qt_ann,
			pa = pa + NEW.qt_cde * NEW.pa, patheo_liv = patheo_liv + NEW.qt_liv * NEW.pa, patheo_ann = patheo_ann + NEW.qt_ann * NEW.pa, pv = pv + NEW.qt_cde * NEW.pv
			WHERE no_entcde = (SELECT no_entcde FROM ligcde WHERE no_ligcde = NEW.no_ligcde);
	END IF;
	RETURN NULL;
END $$ LANGUAGE plpgsql;
CREATE TRIGGER detcde_cde AFTER INSERT OR UPDATE OR DELETE ON detcde FOR EACH ROW EXECUTE PROCEDURE detcde_cde();

-- AEntMvt / TEntMvt / REntMvt (no_invent, date : Add.EntMvt), ligmvt, TDetMvt
CREATE TABLE entmvt
(
	no_entmvt int8 NOT NULL,
	no_collection int8,
	no_magasin int8,
	no_entcde int8,
	no_double_monnaie int8,
	no_entech int8,
	no_fournisseur int8,
	entmulti int8 DEFAULT 0,
	code_ent int8 DEFAULT 0,
	libelle varchar(128) DEFAULT '',
	date_ent timestamp,
	flag_type int4 DEFAULT 0,
	frais numeric(15,4) DEFAULT 0,
	multi boolean DEFAULT false,
	parite numeric(15,4) DEFAULT 0,
	coef_pa numeric(15,4) DEFAULT 0,
	maj int4 DEFAULT 0,
	flag int4 DEFAULT 0,
	tag varchar(64) DEFAULT '',
	pa numeric(15,4) DEFAULT 0,
	pv numeric(15,4) DEFAULT 0,
	pvht numeric(15,4) DEFAULT 0,
	qt_liv int4 DEFAULT 0,
	no_invent int8,
	date date,
	action boolean DEFAULT false,
	compta boolean DEFAULT false,
	annulation boolean DEFAULT false,
	quarantaine int4 DEFAULT 0,
	lastmodif timestamp DEFAULT now(),
	PRIMARY KEY (no_entmvt)
);

CREATE TABLE ligmvt
(
	no_ligmvt int8 NOT NULL,
	no_entmvt int8,
	no_critmod int8,
	no_ligcde int8,
	code_ligne int8 DEFAULT 0,
	ligmulti int8 DEFAULT 0,
	pa numeric(15,4) DEFAULT 0,
	PRIMARY KEY (no_ligmvt)
);

CREATE TABLE detmvt
(
	no_detmvt int8 NOT NULL,
	no_ligmvt int8,
	no_article int8,
	qt_liv int4 DEFAULT 0,
	qt_lcde int4 DEFAULT 0,
	qtegratuite int4 DEFAULT 0,
	pa_hc numeric(15,4) DEFAULT 0,
	pa numeric(15,4) DEFAULT 0,
	pv numeric(15,4) DEFAULT 0,
	pa_hc2 numeric(15,4) DEFAULT 0,
	pa2 numeric(15,4) DEFAULT 0,
	pv2 numeric(15,4) DEFAULT 0,
	taxe1 numeric(15,4) DEFAULT 0,
	taxe2 numeric(15,4) DEFAULT 0,
	flag_type int4 DEFAULT 0,
	PRIMARY KEY (no_detmvt)
);

-- Le stock suit les mouvements de stock (entête flag_type <= 255 ; un changement de prix porte en qt_liv
-- le stock du moment) : qt_liv entre en quantité livrée (qlv) et en stock, et en quantité de l'entête (entmvt.qt_liv),
-- qt_liv * pa en valeur d'achat de sa ligne et de l'entête (ligmvt.pa, entmvt.pa, que ni AEntMvt ni les mises à jour
-- n'écrivent) ; une réception (flag_type < 128) donne son jour aux première et dernière dates de réception du coloris
-- qu'elle précède ou suit ; une modification applique la différence, une suppression rend le stock
CREATE FUNCTION detmvt_stock() RETURNS trigger AS $$
BEGIN
	IF TG_OP <> 'INSERT' AND COALESCE((SELECT e.flag_type FROM ligmvt l JOIN entmvt e ON e.no_entmvt = l.no_entmvt WHERE l.no_ligmvt = OLD.no_ligmvt), 0) <= 255 THEN
		UPDATE article SET qlv = qlv - OLD.qt_liv, stock = stock - OLD.qt_liv WHERE no_article = OLD.no_article;
		UPDATE ligmvt SET pa = pa - OLD.qt_liv * OLD.pa WHERE no_ligmvt = OLD.no_ligmvt;
		UPDATE entmvt SET pa = pa - OLD.qt_liv * OLD.pa, qt_liv = qt_liv - OLD.qt_liv WHERE no_entmvt = (SELECT no_entmvt FROM ligmvt WHERE no_ligmvt = OLD.no_ligmvt);
	END IF;
	IF TG_OP <> 'DELETE' AND COALESCE((SELECT e.flag_type FROM ligmvt l JOIN entmvt e ON e.no_entmvt = l.no_entmvt WHERE l.no_ligmvt = NEW.no_ligmvt), 0) <= 255 THEN
		UPDATE article SET qlv = qlv + NEW.qt_liv, stock = stock + NEW.qt_liv WHERE no_article = NEW.no_article;
		UPDATE ligmvt SET pa = pa + NEW.qt_liv * NEW.pa WHERE no_ligmvt = NEW.no_ligmvt;
		UPDATE entmvt SET pa = pa + NEW.qt_liv * NEW.pa, qt_liv = qt_liv + NEW.qt_liv WHERE no_entmvt = (SELECT no_entmvt FROM ligmvt WHERE no_ligmvt = NEW.no_ligmvt);
		UPDATE critmod AS c SET premiere_date_liv = LEAST(c.premiere_date_liv, date_trunc('day', e.date_ent)),
			derniere_date_liv = GREATEST(c.derniere_date_liv, date_trunc('day', e.date_ent))
			FROM ligmvt AS l JOIN entmvt AS e ON e.no_entmvt = l.no_entmvt WHERE l.no_ligmvt = NEW.no_ligmvt AND c.no_critmod = l.no_critmod AND e.flag_type < 128 AND NEW.qt_liv > 0;
	END IF;
	RETURN NULL;
END $$ LANGUAGE plpgsql;
CREATE TRIGGER detmvt_stock AFTER INSERT OR UPDATE OR DELETE ON detmvt FOR EACH ROW EXECUTE PROCEDURE detmvt_stock();

-- Échéanciers fournisseurs (016) : une facture (entech) réglée en échéances (ligech, flag = statut,
-- par type de règlement regech) ; entcde / entmvt.no_entech rattachent commandes et réceptions
CREATE TABLE regech
(
	no_regech int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	flag int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_regech)
);

CREATE TABLE entech
(
	no_entech int8 NOT NULL,
	no_fournisseur int8,
	no_magasin int8,
	no_societe int8,
	facture varchar(64) DEFAULT '',
	date_facture timestamp,
	montant numeric(15,4) DEFAULT 0,
	montantttc numeric(15,4) DEFAULT 0,
	frais numeric(15,4) DEFAULT 0,
	avoir numeric(15,4) DEFAULT 0,
	tva boolean DEFAULT false,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_entech)
);

CREATE TABLE ligech
(
	no_ligech int8 NOT NULL,
	no_entech int8,
	no_regech int8,
	date_ech timestamp,
	somme numeric(15,4) DEFAULT 0,
	pourcentage numeric(15,4) DEFAULT 0,
	flag int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_ligech)
);

-- TEntTra, TLigTra (d = magasin émetteur, c = récepteur), TDetTra ; flag2 = OpTypeGenerationTra (ManageReappro)
CREATE TABLE enttra
(
	no_enttra int8 NOT NULL,
	no_collection int8,
	code_ent int8 DEFAULT 0,
	libelle varchar(128) DEFAULT '',
	date_ent timestamp,
	coef_pa numeric(15,4) DEFAULT 0,
	flag int4 DEFAULT 0,
	maj int4 DEFAULT 0,
	tag varchar(64) DEFAULT '',
	qt_t int4 DEFAULT 0,
	qt_d int4 DEFAULT 0,
	qt_a int4 DEFAULT 0,
	flag2 int4 DEFAULT 0,
	action boolean DEFAULT false,
	quarantaine int4 DEFAULT 0,
	lastmodif timestamp DEFAULT now(),
	PRIMARY KEY (no_enttra)
);

CREATE TABLE ligtra
(
	no_ligtra int8 NOT NULL,
	no_magasinc int8,
	no_magasind int8,
	no_enttra int8,
	no_critmod int8,
	code_ligne int8 DEFAULT 0,
	date_tra timestamp,
	maj int4 DEFAULT 0,
	PRIMARY KEY (no_ligtra)
);

CREATE TABLE dettra
(
	no_dettra int8 NOT NULL,
	no_ligtra int8,
	no_articlec int8,
	no_articled int8,
	qt_t int4 DEFAULT 0,
	qt_d int4 DEFAULT 0,
	qt_a int4 DEFAULT 0,
	pad numeric(15,4) DEFAULT 0,
	pvd numeric(15,4) DEFAULT 0,
	pac numeric(15,4) DEFAULT 0,
	pvc numeric(15,4) DEFAULT 0,
	taxed1 numeric(15,4) DEFAULT 0,
	taxed2 numeric(15,4) DEFAULT 0,
	taxec1 numeric(15,4) DEFAULT 0,
	taxec2 numeric(15,4) DEFAULT 0,
	PRIMARY KEY (no_dettra)
);

-- Le stock des deux magasins suit les quantités transférées : l'article émetteur (no_articled) sort
-- qt_t (qrd, stock), l'article récepteur (no_articlec) le reçoit (qrc, stock) ; une modification
-- applique la différence, une suppression rend le stock
CREATE FUNCTION dettra_stock() RETURNS trigger AS $$
BEGIN
	IF TG_OP <> 'INSERT' THEN
		UPDATE article SET qrd = qrd - OLD.qt_t, stock = stock + OLD.qt_t WHERE no_article = OLD.no_articled;
		UPDATE article SET qrc = qrc - OLD.qt_t, stock = stock - OLD.qt_t WHERE no_article = OLD.no_articlec;
	END IF;
	IF TG_OP <> 'DELETE' THEN
		UPDATE article SET qrd = qrd + NEW.qt_t, stock = stock - NEW.qt_t WHERE no_article = NEW.no_articled;
		UPDATE article SET qrc = qrc + NEW.qt_t, stock = stock + NEW.qt_t WHERE no_article = NEW.no_articlec;
	END IF;
	RETURN NULL;
END $$ LANGUAGE plpgsql;
CREATE TRIGGER dettra_stock AFTER INSERT OR UPDATE OR DELETE ON dettra FOR EACH ROW EXECUTE PROCEDURE dettra_stock();

-- Mouvements universels (MetierMvt, 053) : un entête, un mouvement par magasin (typeent = TypeRealMvt,
-- soustype = TypeUniversalMvt, no_magasinlien = magasin de l'autre côté), lignes par coloris, détails
-- par article ; mvtmagasinlien relie le mouvement émetteur (ref) au récepteur (vers)
CREATE TABLE mvtent
(
	no_mvtent int8 NOT NULL,
	no_collection int8,
	no_fournisseur int8,
	no_membre int8,
	libelle varchar(128) DEFAULT '',
	textinfo varchar DEFAULT '',
	frais numeric(15,4) DEFAULT 0,
	coef_pa numeric(15,4) DEFAULT 1,
	parite numeric(15,6) DEFAULT 1,
	multi boolean DEFAULT false,
	tarification int4 DEFAULT 0,
	politique int4 DEFAULT 0,
	PRIMARY KEY (no_mvtent)
);

CREATE TABLE mvtmagasin
(
	no_mvtmagasin int8 NOT NULL,
	no_mvtent int8,
	no_collection int8,
	no_magasin int8,
	no_magasinlien int8,
	code_ent int8 DEFAULT 0,
	typeent int4 DEFAULT 0,
	soustype int4 DEFAULT 0,
	datevaleur timestamp,
	flag int4 DEFAULT 0,
	maj int4 DEFAULT 0,
	annulation boolean DEFAULT false,
	anciencode varchar(64) DEFAULT '',
	tag varchar(64) DEFAULT '',
	sens int4 DEFAULT 0,
	action boolean DEFAULT false,
	PRIMARY KEY (no_mvtmagasin)
);

CREATE TABLE mvtmagasinlien
(
	no_mvtmagasinref int8 NOT NULL,
	no_mvtmagasinvers int8 NOT NULL,
	PRIMARY KEY (no_mvtmagasinref, no_mvtmagasinvers)
);

CREATE TABLE mvtlig
(
	no_mvtlig int8 NOT NULL,
	no_mvtmagasin int8,
	no_critmod int8,
	code_ligne int8 DEFAULT 0,
	ligmulti int8 DEFAULT 0,
	flag int4 DEFAULT 0,
	maj int4 DEFAULT 0,
	PRIMARY KEY (no_mvtlig)
);

CREATE TABLE mvtdet
(
	no_mvtdet int8 NOT NULL,
	no_mvtlig int8,
	no_article int8,
	qt_cde int4 DEFAULT 0,
	qt_mvt int4 DEFAULT 0,
	qt_mvtcde int4 DEFAULT 0,
	qtegratuite int4 DEFAULT 0,
	pcf numeric(15,4) DEFAULT 0,
	paht numeric(15,4) DEFAULT 0,
	pvttc numeric(15,4) DEFAULT 0,
	pcf2 numeric(15,4) DEFAULT 0,
	paht2 numeric(15,4) DEFAULT 0,
	pvttc2 numeric(15,4) DEFAULT 0,
	pvht2 numeric(15,4) DEFAULT 0,
	PRIMARY KEY (no_mvtdet)
);

-- ---------------------------------------------------------------------------
-- Historique client, comptes clients, parités, fournisseurs, soldes
-- ---------------------------------------------------------------------------

-- Modèle et coloris dénormalisés pour l'historique client (InstMajClient)
CREATE TABLE modcrit
(
	no_modcrit int8 NOT NULL,
	no_modele int8,
	no_critmod int8,
	code_modele varchar(64) DEFAULT '',
	libmod varchar(128) DEFAULT '',
	libcrit varchar(128) DEFAULT '',
	categorie1 varchar(128) DEFAULT '',
	categorie2 varchar(128) DEFAULT '',
	categorie3 varchar(128) DEFAULT '',
	categorie4 varchar(128) DEFAULT '',
	niveau1 varchar(128) DEFAULT '',
	niveau2 varchar(128) DEFAULT '',
	niveau3 varchar(128) DEFAULT '',
	niveau4 varchar(128) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_modcrit)
);

-- Achats d'un client (Add.Achats, Update.Achats)
CREATE TABLE achats
(
	no_achats int8 NOT NULL,
	no_membre int8,
	no_sous_famille int8,
	no_marque int8,
	no_magasin int8,
	no_detvte int8,
	no_modcrit int8,
	no_libtaille int8,
	date_vte timestamp,
	caisse int4 DEFAULT 0,
	n_debit int8 DEFAULT 0,
	qt_vte int4 DEFAULT 0,
	pv numeric(15,4) DEFAULT 0,
	pvt numeric(15,4) DEFAULT 0,
	libtaille varchar(64) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_achats)
);

-- Compte client (Add.Compte, Update.Compte)
CREATE TABLE compte
(
	no_compte int8 NOT NULL,
	no_membre int8,
	no_magasin int8,
	no_modreg int8,
	no_reglement int8,
	date_vte date,
	date_dif timestamp,
	caisse int4 DEFAULT 0,
	n_debit int8 DEFAULT 0,
	type_reg varchar(16) DEFAULT '',
	rg numeric(15,4) DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_compte)
);

-- Parité d'une monnaie sur une période (InstArticle)
CREATE TABLE parites
(
	no_parites int8 NOT NULL,
	no_monnaies int8,
	date_debut timestamp,
	date_fin timestamp,
	parite numeric(15,6) DEFAULT 0,
	flag int4 DEFAULT 0,
	date_validite timestamp,
	ptr int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_parites)
);

CREATE TABLE lienfourmarque
(
	no_lienfourmarque int8 NOT NULL,
	no_fournisseur int8,
	no_marque int8,
	PRIMARY KEY (no_lienfourmarque)
);

-- Réapprovisionnement (053 StockMini) : priorités des fournisseurs et des magasins par profil
-- (flag des magasins : 1 = émetteur actif, 2 = récepteur actif), code de réappro par coloris
CREATE TABLE priofournisseur
(
	no_priofournisseur int8 NOT NULL,
	no_profil int8,
	no_fournisseur int8,
	priorite int4 DEFAULT 0,
	flag int4 DEFAULT 0,
	PRIMARY KEY (no_priofournisseur)
);

CREATE TABLE priomagasin
(
	no_priomagasin int8 NOT NULL,
	no_profil int8,
	no_magasin int8,
	prioemetteur int4 DEFAULT 0,
	priorecepteur int4 DEFAULT 0,
	flag int4 DEFAULT 0,
	PRIMARY KEY (no_priomagasin)
);
-- une ligne par magasin d'un profil : ManagePrioMag l'écrit par InstInsToUpdate, qui met à jour celle qui existe
CREATE UNIQUE INDEX priomagasin_profil_magasin ON priomagasin (no_profil, no_magasin);

CREATE TABLE prioreappro
(
	no_critmod int8 NOT NULL,
	code_reappro varchar(64) DEFAULT '',
	PRIMARY KEY (no_critmod)
);

-- Alertes de stock (ScanStockSalesAlerts) : filtre et valeur en XML, date + nb_jours = fin (0 = sans fin)
CREATE TABLE alerte
(
	no_alerte int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	date date,
	filtre varchar DEFAULT '',
	nb_jours int4 DEFAULT 0,
	type_alerte int4 DEFAULT 0,
	valeur varchar DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_alerte)
);

CREATE TABLE alerte_article
(
	no_alerte_article int8 NOT NULL,
	no_alerte int8,
	no_article int8,
	enalerte boolean DEFAULT false,
	date_debut timestamp,
	PRIMARY KEY (no_alerte_article)
);

-- Soldes (InsAddSolde : p1..p6 et pvs1..pvs6, MaxP100 = 6)
CREATE TABLE soldeentete
(
	no_soldeentete int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	code varchar(64) DEFAULT '',
	promotion boolean DEFAULT false,
	magasin boolean DEFAULT true,
	internet boolean DEFAULT true,
	ndemarque int4 DEFAULT 1,
	alldate boolean DEFAULT true,
	periode1 int4 DEFAULT 0,
	periode2 int4 DEFAULT 0,
	periode3 int4 DEFAULT 0,
	periode4 int4 DEFAULT 0,
	periode5 int4 DEFAULT 0,
	periode6 int4 DEFAULT 0,
	date_debut timestamp,
	date_fin timestamp,
	typearrondi varchar DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_soldeentete)
);

CREATE TABLE soldemagasin
(
	no_soldemagasin int8 NOT NULL,
	no_soldeentete int8,
	no_magasin int8,
	date1 timestamp,
	date2 timestamp,
	date3 timestamp,
	date4 timestamp,
	date5 timestamp,
	date6 timestamp,
	date_fin timestamp,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_soldemagasin)
);

CREATE TABLE soldeprix
(
	no_soldeprix int8 NOT NULL,
	no_soldemagasin int8,
	no_article int8,
	p1 numeric(15,4) DEFAULT 0,
	pvs1 numeric(15,4) DEFAULT 0,
	p2 numeric(15,4) DEFAULT 0,
	pvs2 numeric(15,4) DEFAULT 0,
	p3 numeric(15,4) DEFAULT 0,
	pvs3 numeric(15,4) DEFAULT 0,
	p4 numeric(15,4) DEFAULT 0,
	pvs4 numeric(15,4) DEFAULT 0,
	p5 numeric(15,4) DEFAULT 0,
	pvs5 numeric(15,4) DEFAULT 0,
	p6 numeric(15,4) DEFAULT 0,
	pvs6 numeric(15,4) DEFAULT 0,
	maj int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_soldeprix)
);

-- RETURNCONCURRENCESOLDE : vrai quand des articles ont des prix dans plus d'un plan de soldes à la fois
-- (020 fiche stock : onglets Code article et Prix soldés). Avec une date : plus d'un plan en cours ce
-- jour-là ; avec un plan : un autre plan dont la période croise la sienne.
CREATE OR REPLACE FUNCTION returnconcurrencesolde(articles bigint[], jour date) RETURNS boolean AS $$
	SELECT COUNT(DISTINCT ms.no_soldeentete) > 1
	FROM soldeprix AS p JOIN soldemagasin AS ms ON (ms.no_soldemagasin = p.no_soldemagasin)
	WHERE p.no_article = ANY(articles) AND ms.date1 <= jour AND (ms.date_fin IS NULL OR ms.date_fin >= jour);
$$ LANGUAGE sql STABLE;

CREATE OR REPLACE FUNCTION returnconcurrencesolde(articles bigint[], plan bigint) RETURNS boolean AS $$
	SELECT EXISTS (SELECT 1
		FROM soldeprix AS p JOIN soldemagasin AS ms ON (ms.no_soldemagasin = p.no_soldemagasin)
			JOIN soldeprix AS p2 ON (p2.no_article = p.no_article) JOIN soldemagasin AS ms2 ON (ms2.no_soldemagasin = p2.no_soldemagasin)
		WHERE p.no_article = ANY(articles) AND ms.no_soldeentete = plan AND ms2.no_soldeentete <> plan
			AND COALESCE(ms2.date1, '-infinity') <= COALESCE(ms.date_fin, 'infinity') AND COALESCE(ms.date1, '-infinity') <= COALESCE(ms2.date_fin, 'infinity'));
$$ LANGUAGE sql STABLE;

-- RETURNSOLDE(article, jour, soldes, promotions, magasin, internet, code) : le prix soldé de l'article ce
-- jour-là, 0 sans prix (020 fiche stock : P.V. soldé, P.V. promotionnel ; 031 commandes ; 051 bons,
-- fiche analytique) : la démarque en cours de ses plans de soldes (soldes) ou de promotions
-- (promotions), des magasins (magasin) ou du site (internet), de code donné ('' : tous), le plus bas
-- quand plusieurs plans se croisent ; la démarque n court de daten à la suivante, la dernière à date_fin.
CREATE OR REPLACE FUNCTION returnsolde(bigint, date, boolean, boolean, boolean, boolean, varchar) RETURNS numeric AS $$
	SELECT COALESCE(MIN(NULLIF(CASE WHEN $2 >= ms.date6 THEN p.pvs6 WHEN $2 >= ms.date5 THEN p.pvs5 WHEN $2 >= ms.date4 THEN p.pvs4
			WHEN $2 >= ms.date3 THEN p.pvs3 WHEN $2 >= ms.date2 THEN p.pvs2 ELSE p.pvs1 END, 0)), 0)
	FROM soldeprix AS p JOIN soldemagasin AS ms ON (ms.no_soldemagasin = p.no_soldemagasin)
		JOIN soldeentete AS e ON (e.no_soldeentete = ms.no_soldeentete)
	WHERE p.no_article = $1 AND p.quarantaine = 0 AND ms.quarantaine = 0 AND e.quarantaine = 0
		AND ms.date1 <= $2 AND (ms.date_fin IS NULL OR ms.date_fin >= $2)
		AND CASE WHEN e.promotion THEN $4 ELSE $3 END AND (($5 AND e.magasin) OR ($6 AND e.internet)) AND $7 IN ('', e.code);
$$ LANGUAGE sql STABLE;


-- Lots et promotions (026 : TLotPlan, TLot, TLotPrix, TLotComposant, TPromoGroup, TPromoUnite) :
-- un plan daté pour des magasins (lotplanmagasin, clé no_magasin), ses lots par coloris, leur prix
-- par article et leurs composants ; ses groupes de promotion et leurs unités (filtre XML d'articles)
CREATE TABLE lotplan
(
	no_lotplan int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	datedebut timestamp,
	datefin timestamp,
	maj int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_lotplan)
);

CREATE TABLE lotplanmagasin
(
	no_magasin int8 NOT NULL,
	no_lotplan int8 NOT NULL,
	PRIMARY KEY (no_magasin, no_lotplan)
);

CREATE TABLE lot
(
	no_lot int8 NOT NULL,
	no_lotplan int8,
	no_critmod int8,
	qte int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_lot)
);

CREATE TABLE lotprix
(
	no_lotprix int8 NOT NULL,
	no_lot int8,
	no_article int8,
	pv numeric(15,4) DEFAULT 0,
	PRIMARY KEY (no_lotprix)
);

CREATE TABLE lotcomposant
(
	no_lotcomposant int8 NOT NULL,
	no_lotprix int8,
	no_lot int8,
	no_critmod int8,
	no_libtaille int8,
	qte int4 DEFAULT 0,
	PRIMARY KEY (no_lotcomposant)
);

CREATE TABLE promogroup
(
	no_promogroup int8 NOT NULL,
	no_lotplan int8,
	libelle varchar(128) DEFAULT '',
	pourcentage numeric(15,4) DEFAULT 0,
	vterfs boolean DEFAULT true,
	solde boolean DEFAULT false,
	isfixe boolean DEFAULT false,
	pvfixe numeric(15,4) DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_promogroup)
);

CREATE TABLE promounite
(
	no_promounite int8 NOT NULL,
	no_promogroup int8,
	qte int4 DEFAULT 1,
	filtrexml varchar DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_promounite)
);

-- ---------------------------------------------------------------------------
-- Saisies par lecteur de codes barres (073) traitées par le service (070 MAJ*Bar)
-- et inventaires (035) ; maj = DalvaFen.OuiNon
-- ---------------------------------------------------------------------------

CREATE TABLE entrecbar
(
	no_entrecbar int8 NOT NULL,
	no_collection int8,
	no_magasin int8,
	libelle varchar(128) DEFAULT '',
	date date,
	coef_pa numeric(15,4) DEFAULT 0,
	flag int4 DEFAULT 0,
	maj int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_entrecbar)
);

CREATE TABLE reccode
(
	no_reccode int8 NOT NULL,
	no_entrecbar int8,
	code varchar(64) DEFAULT '',
	qte_d int4 DEFAULT 0,
	qte_m int4 DEFAULT 0,
	pa numeric(15,4) DEFAULT 0,
	pv numeric(15,4) DEFAULT 0,
	flag int4 DEFAULT 0,
	maj int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_reccode)
);

CREATE TABLE lienrecbar
(
	no_entrecbar int8 NOT NULL,
	no_entcde int8 NOT NULL,
	PRIMARY KEY (no_entrecbar, no_entcde)
);

CREATE TABLE entprixbar
(
	no_entprixbar int8 NOT NULL,
	no_collection int8,
	no_magasin int8,
	no_soldeentete int8,
	libelle varchar(128) DEFAULT '',
	date date,
	ndemarque int4 DEFAULT 0,
	flag int4 DEFAULT 0,
	maj int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_entprixbar)
);

CREATE TABLE prixcode
(
	no_prixcode int8 NOT NULL,
	no_entprixbar int8,
	code varchar(64) DEFAULT '',
	pv numeric(15,4) DEFAULT 0,
	maj int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_prixcode)
);

CREATE TABLE entmvtbar
(
	no_entmvtbar int8 NOT NULL,
	no_collection int8,
	no_magasin int8,
	libelle varchar(128) DEFAULT '',
	date date,
	flag int4 DEFAULT 0,
	maj int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_entmvtbar)
);

CREATE TABLE mvtcode
(
	no_mvtcode int8 NOT NULL,
	no_entmvtbar int8,
	code varchar(64) DEFAULT '',
	qte_d int4 DEFAULT 0,
	qte_m int4 DEFAULT 0,
	maj int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_mvtcode)
);

CREATE TABLE enttrabar
(
	no_enttrabar int8 NOT NULL,
	no_collection int8,
	libelle varchar(128) DEFAULT '',
	date date,
	coef_pa numeric(15,4) DEFAULT 0,
	flag int4 DEFAULT 0,
	maj int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_enttrabar)
);

CREATE TABLE tracode
(
	no_tracode int8 NOT NULL,
	no_enttrabar int8,
	no_magasinc int8,
	no_magasind int8,
	code varchar(64) DEFAULT '',
	qte_d int4 DEFAULT 0,
	qte_m int4 DEFAULT 0,
	maj int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_tracode)
);

CREATE TABLE lientrabar
(
	no_enttrabar int8 NOT NULL,
	no_enttra int8 NOT NULL,
	PRIMARY KEY (no_enttrabar, no_enttra)
);

-- Inventaire : state = InventaireStates, filtre = sélection XML ; date lue en texte
CREATE TABLE invent
(
	no_invent int8 NOT NULL,
	no_entmvt int8,
	no_monnaies int8,
	libelle varchar(128) DEFAULT '',
	date timestamp,
	date_derniere_prepa timestamp,
	percentprepa int4 DEFAULT 0,
	filtre varchar DEFAULT '',
	priv int4 DEFAULT 0,
	state int4 DEFAULT 0,
	tqsr int4 DEFAULT 0,
	tqsi int4 DEFAULT 0,
	tpqsr numeric(15,4) DEFAULT 0,
	tpqsi numeric(15,4) DEFAULT 0,
	PRIMARY KEY (no_invent)
);

CREATE TABLE entinvbar
(
	no_entinvbar int8 NOT NULL,
	no_invent int8,
	no_magasin int8,
	libelle varchar(128) DEFAULT '',
	date date,
	maj int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_entinvbar)
);

CREATE TABLE invcode
(
	no_invcode int8 NOT NULL,
	no_entinvbar int8,
	code varchar(64) DEFAULT '',
	qte_d int4 DEFAULT 0,
	qte_m int4 DEFAULT 0,
	maj int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_invcode)
);

CREATE TABLE invarticle
(
	no_invarticle int8 NOT NULL,
	no_invent int8,
	no_article int8,
	qsi int4 DEFAULT 0,
	qsr int4 DEFAULT 0,
	qsb int4 DEFAULT 0,
	pamp numeric(15,4) DEFAULT 0,
	decote numeric(15,4) DEFAULT 0,
	PRIMARY KEY (no_invarticle)
);

-- Totaux de l'inventaire (liste des inventaires) : quantités en stock et inventoriées, et leurs
-- valeurs au prix moyen pondéré, tenus à jour depuis ses articles
CREATE FUNCTION invent_totaux() RETURNS trigger AS $$
DECLARE n int8;
BEGIN
	IF TG_OP = 'DELETE' THEN n := OLD.no_invent; ELSE n := NEW.no_invent; END IF;
	UPDATE invent SET (tqsr, tqsi, tpqsr, tpqsi) = (SELECT COALESCE(SUM(qsr), 0), COALESCE(SUM(qsi), 0),
		COALESCE(SUM(qsr * pamp), 0), COALESCE(SUM(qsi * pamp), 0) FROM invarticle WHERE no_invent = n) WHERE no_invent = n;
	IF TG_OP = 'UPDATE' AND OLD.no_invent IS DISTINCT FROM NEW.no_invent THEN
		UPDATE invent SET (tqsr, tqsi, tpqsr, tpqsi) = (SELECT COALESCE(SUM(qsr), 0), COALESCE(SUM(qsi), 0),
			COALESCE(SUM(qsr * pamp), 0), COALESCE(SUM(qsi * pamp), 0) FROM invarticle WHERE no_invent = OLD.no_invent) WHERE no_invent = OLD.no_invent;
	END IF;
	RETURN NULL;
END $$ LANGUAGE plpgsql;
CREATE TRIGGER invent_totaux AFTER INSERT OR UPDATE OR DELETE ON invarticle FOR EACH ROW EXECUTE PROCEDURE invent_totaux();

-- Modèles-critères retenus par la préparation d'un inventaire (053 PreparationInventaire)
CREATE TABLE invcritmod
(
	no_invcritmod int8 NOT NULL,
	no_invent int8,
	no_critmod int8,
	PRIMARY KEY (no_invcritmod)
);

-- Un modèle-critère et ses libellés, tels que les listes de modèles les affichent (035 SaisieInventaire)
CREATE VIEW _view_critere AS
SELECT c.no_critmod, c.no_modele, m.code_modele, m.libelle AS mod_libelle, c.libelle AS crit_libelle,
	mar.nom AS marque_nom, sf.code_rfs, sf.libelle AS rfs_libelle, s.libelle AS saison, col.libelle AS col_libelle,
	n1.libelle AS niveau1, n2.libelle AS niveau2, n3.libelle AS niveau3, n4.libelle AS niveau4,
	c1.libelle AS categorie1, c2.libelle AS categorie2, c3.libelle AS categorie3, c4.libelle AS categorie4,
	c.derniere_date_liv, c.no_sequencephoto, c.quarantaine, c.pm
FROM critmod AS c
LEFT JOIN modele AS m ON (m.no_modele = c.no_modele)
LEFT JOIN marque AS mar ON (mar.no_marque = m.no_marque)
LEFT JOIN sous_famille AS sf ON (sf.no_sous_famille = m.no_sous_famille)
LEFT JOIN saison AS s ON (s.no_saison = c.no_saison)
LEFT JOIN collection AS col ON (col.no_collection = c.no_collection)
LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = c.no_niveau1)
LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = c.no_niveau2)
LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = c.no_niveau3)
LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = c.no_niveau4)
LEFT JOIN categorie1 AS c1 ON (c1.no_categorie1 = m.no_categorie1)
LEFT JOIN categorie2 AS c2 ON (c2.no_categorie2 = m.no_categorie2)
LEFT JOIN categorie3 AS c3 ON (c3.no_categorie3 = m.no_categorie3)
LEFT JOIN categorie4 AS c4 ON (c4.no_categorie4 = m.no_categorie4);

-- ---------------------------------------------------------------------------
-- Sites internet (Add.SiteInternet) : catalogue publié par site
-- (InstPublishCritmod ; plugins PMSi* de 056 : summary, smart_url, published, ordre)
-- et commandes clients (InstMajCdeCli, InstAnnulationCdeCli)
-- ---------------------------------------------------------------------------

CREATE TABLE si_site
(
	no_si_site int8 NOT NULL,
	no_vendeur int8,
	no_profil int8,
	no_magasin int8,
	no_typecarte int8,
	no_si_template int8,
	no_sequencephoto int8,
	flags int4 DEFAULT 0,
	caisse int4 DEFAULT 0,
	lang_iso varchar(8) DEFAULT '',
	libelle varchar(128) DEFAULT '',
	title varchar(255) DEFAULT '',
	description varchar DEFAULT '',
	keywords varchar DEFAULT '',
	main_domain_name varchar(255) DEFAULT '',
	stock_differe int4 DEFAULT 0,
	closed int4 DEFAULT 0,
	stock_method int4 DEFAULT 0,
	newproducts_days int4 DEFAULT 0,
	mails_template varchar DEFAULT '',
	auth_id varchar(255) DEFAULT '',
	contact_mail varchar(255) DEFAULT '',
	payment_config varchar DEFAULT '',
	params varchar DEFAULT '',
	ips_sync int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_si_site)
);

-- InfosTransporteur (034), colis et commandes des sites (056)
CREATE TABLE si_transporteur
(
	no_si_transporteur int8 NOT NULL,
	no_si_site int8,
	no_sous_famille int8,
	nom varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	type_transporteur int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_si_transporteur)
);

CREATE TABLE si_rayon
(
	no_si_rayon int8 NOT NULL,
	no_rayon int8,
	no_si_site int8,
	libelle varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	summary varchar DEFAULT '',
	smart_url varchar(255) DEFAULT '',
	published int4 DEFAULT 0,
	no_sequencephoto int8,
	ordre int4 DEFAULT 0,
	PRIMARY KEY (no_si_rayon)
);
CREATE TABLE si_famille
(
	no_si_famille int8 NOT NULL,
	no_famille int8,
	no_si_site int8,
	libelle varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	summary varchar DEFAULT '',
	smart_url varchar(255) DEFAULT '',
	published int4 DEFAULT 0,
	no_sequencephoto int8,
	ordre int4 DEFAULT 0,
	PRIMARY KEY (no_si_famille)
);
CREATE TABLE si_sous_famille
(
	no_si_sous_famille int8 NOT NULL,
	no_sous_famille int8,
	no_si_site int8,
	libelle varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	summary varchar DEFAULT '',
	smart_url varchar(255) DEFAULT '',
	published int4 DEFAULT 0,
	no_sequencephoto int8,
	ordre int4 DEFAULT 0,
	PRIMARY KEY (no_si_sous_famille)
);
CREATE TABLE si_marque
(
	no_si_marque int8 NOT NULL,
	no_marque int8,
	no_si_site int8,
	libelle varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	description2 varchar DEFAULT '',
	summary varchar DEFAULT '',
	smart_url varchar(255) DEFAULT '',
	published int4 DEFAULT 0,
	no_sequencephoto int8,
	PRIMARY KEY (no_si_marque)
);
-- PMSiMagasin : fiche du magasin publiée sur un site
CREATE TABLE si_magasin
(
	no_si_magasin int8 NOT NULL,
	no_magasin int8,
	no_si_site int8,
	libelle varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	published int4 DEFAULT 0,
	no_sequencephoto int8,
	PRIMARY KEY (no_si_magasin)
);
CREATE TABLE si_modele
(
	no_si_modele int8 NOT NULL,
	no_modele int8,
	no_si_site int8,
	libelle varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	summary varchar DEFAULT '',
	published int4 DEFAULT 0,
	home_rating int4 DEFAULT 0,
	user_rating int4 DEFAULT 0,
	PRIMARY KEY (no_si_modele)
);
CREATE TABLE si_categorie1
(
	no_si_categorie1 int8 NOT NULL,
	no_categorie1 int8,
	no_si_site int8,
	libelle varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	summary varchar DEFAULT '',
	smart_url varchar(255) DEFAULT '',
	published int4 DEFAULT 0,
	no_sequencephoto int8,
	PRIMARY KEY (no_si_categorie1)
);
CREATE TABLE si_categorie2
(
	no_si_categorie2 int8 NOT NULL,
	no_categorie2 int8,
	no_si_site int8,
	libelle varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	summary varchar DEFAULT '',
	smart_url varchar(255) DEFAULT '',
	published int4 DEFAULT 0,
	no_sequencephoto int8,
	PRIMARY KEY (no_si_categorie2)
);
CREATE TABLE si_categorie3
(
	no_si_categorie3 int8 NOT NULL,
	no_categorie3 int8,
	no_si_site int8,
	libelle varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	summary varchar DEFAULT '',
	smart_url varchar(255) DEFAULT '',
	published int4 DEFAULT 0,
	no_sequencephoto int8,
	PRIMARY KEY (no_si_categorie3)
);
CREATE TABLE si_categorie4
(
	no_si_categorie4 int8 NOT NULL,
	no_categorie4 int8,
	no_si_site int8,
	libelle varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	summary varchar DEFAULT '',
	smart_url varchar(255) DEFAULT '',
	published int4 DEFAULT 0,
	no_sequencephoto int8,
	PRIMARY KEY (no_si_categorie4)
);
CREATE TABLE si_niveau1
(
	no_si_niveau1 int8 NOT NULL,
	no_niveau1 int8,
	no_si_site int8,
	libelle varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	summary varchar DEFAULT '',
	smart_url varchar(255) DEFAULT '',
	published int4 DEFAULT 0,
	PRIMARY KEY (no_si_niveau1)
);
CREATE TABLE si_niveau2
(
	no_si_niveau2 int8 NOT NULL,
	no_niveau2 int8,
	no_si_site int8,
	libelle varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	summary varchar DEFAULT '',
	smart_url varchar(255) DEFAULT '',
	published int4 DEFAULT 0,
	PRIMARY KEY (no_si_niveau2)
);
CREATE TABLE si_niveau3
(
	no_si_niveau3 int8 NOT NULL,
	no_niveau3 int8,
	no_si_site int8,
	libelle varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	summary varchar DEFAULT '',
	smart_url varchar(255) DEFAULT '',
	published int4 DEFAULT 0,
	PRIMARY KEY (no_si_niveau3)
);
CREATE TABLE si_niveau4
(
	no_si_niveau4 int8 NOT NULL,
	no_niveau4 int8,
	no_si_site int8,
	libelle varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	summary varchar DEFAULT '',
	smart_url varchar(255) DEFAULT '',
	published int4 DEFAULT 0,
	PRIMARY KEY (no_si_niveau4)
);
CREATE TABLE si_theme
(
	no_si_theme int8 NOT NULL,
	no_theme int8,
	no_si_site int8,
	libelle varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	summary varchar DEFAULT '',
	smart_url varchar(255) DEFAULT '',
	published int4 DEFAULT 0,
	no_sequencephoto int8,
	PRIMARY KEY (no_si_theme)
);

CREATE TABLE si_critmod
(
	no_si_critmod int8 NOT NULL,
	no_critmod int8,
	no_si_site int8,
	published int4 DEFAULT 0,
	libelle varchar(128) DEFAULT '',
	description varchar DEFAULT '',
	summary varchar DEFAULT '',
	flags int4 DEFAULT 0,
	new_until timestamp,
	date_first_publish timestamp,
	PRIMARY KEY (no_si_critmod)
);

-- etat = CdeClientState
CREATE TABLE si_entcdecli
(
	no_si_entcdecli int8 NOT NULL,
	no_si_site int8,
	no_membre int8,
	no_magasin int8,
	no_adresses int8,
	code_ent int8,
	date_cde timestamp,
	date_annulation timestamp,
	etat int4 DEFAULT 0,
	typecommande int4 DEFAULT 0,
	texte varchar DEFAULT '',
	tag varchar(64) DEFAULT '',
	no_external varchar(64) DEFAULT '',
	refrelais varchar(64) DEFAULT '',
	no_si_transporteur int8,
	no_si_entcde_adr_liv int8,
	fianet_sac int4 DEFAULT 0,
	fianet_sac_info varchar DEFAULT '',
	quarantaine int4 DEFAULT 0,
	no_profil int8,
	remise_client numeric(15,4) DEFAULT 0,
	frais_de_port numeric(15,4) DEFAULT 0,
	totalttc numeric(15,4) DEFAULT 0,
	ip varchar(64) DEFAULT '',
	PRIMARY KEY (no_si_entcdecli)
);

CREATE TABLE si_ligcdecli
(
	no_si_ligcdecli int8 NOT NULL,
	no_si_entcdecli int8,
	no_critmod int8,
	codeligne int8,
	date_pre timestamp,
	PRIMARY KEY (no_si_ligcdecli)
);

CREATE TABLE si_detcdecli
(
	no_si_detcdecli int8 NOT NULL,
	no_si_ligcdecli int8,
	no_article int8,
	qte_cde int4 DEFAULT 0,
	qte_exp int4 DEFAULT 0,
	qte_annul int4 DEFAULT 0,
	pvuttc numeric(15,4) DEFAULT 0,
	pvuttc_normal numeric(15,4) DEFAULT 0,
	taxe1 numeric(15,4) DEFAULT 0,
	taxe2 numeric(15,4) DEFAULT 0,
	date_pre timestamp,
	statutvte int4 DEFAULT 0,
	PRIMARY KEY (no_si_detcdecli)
);

-- Les commandes client en cours (qrev) de l'article suivent le reste à livrer (qte_cde - qte_exp - qte_annul) des
-- réservations, commandes et commandes internet (typecommande 0, 1, 2, comme les réservations que 056 compte) ;
-- une modification applique la différence, une suppression la retire
CREATE FUNCTION si_detcdecli_qrev() RETURNS trigger AS $$
BEGIN
	IF TG_OP <> 'INSERT' THEN
		UPDATE article SET qrev = qrev - (OLD.qte_cde - OLD.qte_exp - OLD.qte_annul) WHERE no_article = OLD.no_article
			AND (SELECT e.typecommande FROM si_ligcdecli AS l JOIN si_entcdecli AS e ON (e.no_si_entcdecli = l.no_si_entcdecli) WHERE l.no_si_ligcdecli = OLD.no_si_ligcdecli) IN (0, 1, 2);
	END IF;
	IF TG_OP <> 'DELETE' THEN
		UPDATE article SET qrev = qrev + (NEW.qte_cde - NEW.qte_exp - NEW.qte_annul) WHERE no_article = NEW.no_article
			AND (SELECT e.typecommande FROM si_ligcdecli AS l JOIN si_entcdecli AS e ON (e.no_si_entcdecli = l.no_si_entcdecli) WHERE l.no_si_ligcdecli = NEW.no_si_ligcdecli) IN (0, 1, 2);
	END IF;
	RETURN NULL;
END $$ LANGUAGE plpgsql;
CREATE TRIGGER si_detcdecli_qrev AFTER INSERT OR UPDATE OR DELETE ON si_detcdecli FOR EACH ROW EXECUTE PROCEDURE si_detcdecli_qrev();

-- Adresse de livraison d'une commande, colis et leur détail, grilles de frais de port des
-- transporteurs (056)
CREATE TABLE si_entcde_adr_liv
(
	no_si_entcde_adr_liv int8 NOT NULL,
	no_adresses int8,
	PRIMARY KEY (no_si_entcde_adr_liv)
);

CREATE TABLE si_colis
(
	no_si_colis int8 NOT NULL,
	no_si_entcdecli int8,
	no_profil int8,
	no_adresses int8,
	no_si_transporteur int8,
	no_ligvte int8,
	id_colis varchar(64) DEFAULT '',
	date_envoi timestamp,
	date_recu timestamp,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_si_colis)
);

CREATE TABLE si_colisdet
(
	no_si_colisdet int8 NOT NULL,
	no_si_colis int8,
	no_si_detcdecli int8,
	no_profil int8,
	qte_liv int4 DEFAULT 0,
	PRIMARY KEY (no_si_colisdet)
);

CREATE TABLE si_grille_fports
(
	no_si_grille_fports int8 NOT NULL,
	no_si_transporteur int8,
	no_pays int8,
	typepalier int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_si_grille_fports)
);

CREATE TABLE si_det_fports
(
	no_si_det_fports int8 NOT NULL,
	no_si_grille_fports int8,
	valeurpalier int4 DEFAULT 0,
	montantfrais numeric(15,4) DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_si_det_fports)
);

-- Add.Si_Reglement
CREATE TABLE si_reglement
(
	no_si_reglement int8 NOT NULL,
	no_si_entcdecli int8,
	no_reglement int8,
	date_regl timestamp,
	montant numeric(15,4) DEFAULT 0,
	PRIMARY KEY (no_si_reglement)
);

-- Règlements d'une commande du site (InfosCdeCliReglement) ; prisencompte = 1 une fois compté
CREATE TABLE si_modreg
(
	no_si_modreg int8 NOT NULL,
	no_si_entcdecli int8,
	no_reglement int8,
	no_bon int8,
	date_reg timestamp,
	transacid varchar(64) DEFAULT '',
	rg numeric(15,4) DEFAULT 0,
	valeurdevise numeric(15,4) DEFAULT 0,
	prisencompte int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_si_modreg)
);

-- Tickets d'une commande du site (InstMajCdeCli)
CREATE TABLE ligvtecdecli
(
	no_si_entcdecli int8 NOT NULL,
	no_ligvte int8 NOT NULL,
	PRIMARY KEY (no_si_entcdecli, no_ligvte)
);

-- Add.SiTemplate, Add.CommentUser (note et avis d'un client sur un modèle)
CREATE TABLE si_template
(
	no_si_template int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	domain_name varchar(255) DEFAULT '',
	path varchar(255) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_si_template)
);

CREATE TABLE si_userrating
(
	no_si_userrating int8 NOT NULL,
	no_si_site int8,
	no_modele int8,
	no_membre int8,
	date_rating timestamp,
	rate int4 DEFAULT 0,
	libelle varchar(128) DEFAULT '',
	avis varchar DEFAULT '',
	published int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_si_userrating)
);

-- ---------------------------------------------------------------------------
-- Importations des fournisseurs (057 mellaNia) : un paramétrage par fournisseur (donneexml =
-- OptionImp), codes du fournisseur liés aux fiches de la base (ref_*), fichiers déjà importés
-- (filecontrol), numéros des échanges EDI (refedi)
-- ---------------------------------------------------------------------------

CREATE TABLE param_referencier
(
	no_param_referencier int8 NOT NULL,
	no_fournisseur int8,
	libelle varchar(128) DEFAULT '',
	donneexml varchar DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_param_referencier)
);

CREATE TABLE ref_magasin (no_ref_magasin int8 NOT NULL, no_magasin int8, no_param_referencier int8, code_magasin varchar(64) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_ref_magasin));
CREATE TABLE ref_collection (no_ref_collection int8 NOT NULL, no_collection int8, no_param_referencier int8, code_collection varchar(64) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_ref_collection));
CREATE TABLE ref_saison (no_ref_saison int8 NOT NULL, no_saison int8, no_param_referencier int8, code_saison varchar(64) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_ref_saison));
CREATE TABLE ref_marque (no_ref_marque int8 NOT NULL, no_marque int8, no_param_referencier int8, code_marque varchar(64) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_ref_marque));
CREATE TABLE ref_famille (no_ref_famille int8 NOT NULL, no_famille int8, no_param_referencier int8, code_famille varchar(64) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_ref_famille));
CREATE TABLE ref_sous_famille (no_ref_sous_famille int8 NOT NULL, no_sous_famille int8, no_param_referencier int8, code_sous_famille varchar(64) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_ref_sous_famille));
CREATE TABLE ref_categorie1 (no_ref_categorie1 int8 NOT NULL, no_categorie1 int8, no_param_referencier int8, code_categorie1 varchar(64) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_ref_categorie1));
CREATE TABLE ref_categorie2 (no_ref_categorie2 int8 NOT NULL, no_categorie2 int8, no_param_referencier int8, code_categorie2 varchar(64) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_ref_categorie2));
CREATE TABLE ref_categorie3 (no_ref_categorie3 int8 NOT NULL, no_categorie3 int8, no_param_referencier int8, code_categorie3 varchar(64) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_ref_categorie3));
CREATE TABLE ref_categorie4 (no_ref_categorie4 int8 NOT NULL, no_categorie4 int8, no_param_referencier int8, code_categorie4 varchar(64) DEFAULT '', quarantaine int4 DEFAULT 0, PRIMARY KEY (no_ref_categorie4));

CREATE TABLE filecontrol
(
	no_filecontrol int8 NOT NULL,
	md5 varchar(32) DEFAULT '',
	size int8 DEFAULT 0,
	type int4 DEFAULT 0,
	PRIMARY KEY (no_filecontrol)
);

CREATE TABLE refedi
(
	no_refedi int8 NOT NULL,
	PRIMARY KEY (no_refedi)
);

-- ---------------------------------------------------------------------------
-- Comptabilité (MetierCptCompte, journaux 050) : lien = LienCompta, sens = SensCompta
-- ---------------------------------------------------------------------------

CREATE TABLE cpt_compte
(
	no_cpt_compte int8 NOT NULL,
	compte varchar(32) DEFAULT '',
	libelle varchar(128) DEFAULT '',
	lien int4 DEFAULT 0,
	sens int4 DEFAULT 0,
	no_magasin int8,
	no_societe int8,
	no_fournisseur int8,
	no_familleclient int8,
	no_reglement int8,
	no_membre int8,
	no_groupe_taxe int8,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_cpt_compte)
);

-- Sous-familles d'un compte conditionnel : sens, magasin et société suivent ceux du compte
CREATE TABLE cpt_liencomptarfs
(
	no_cpt_liencomptarfs int8 NOT NULL,
	no_cpt_compte int8,
	no_sous_famille int8,
	sens int4 DEFAULT 0,
	no_magasin int8,
	no_societe int8,
	PRIMARY KEY (no_cpt_liencomptarfs)
);

-- Journaux comptables (MetierCptJournal) : type = JournauxCompta, caisse -1 = toutes
CREATE TABLE cpt_journal
(
	no_cpt_journal int8 NOT NULL,
	codejournal varchar(32) DEFAULT '',
	type int4 DEFAULT 0,
	caisse int4 DEFAULT -1,
	no_magasin int8,
	no_societe int8,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_cpt_journal)
);

-- ---------------------------------------------------------------------------
-- Banques (InfosBanque, InfosCompteBancaire) et états (MReportDesigner, WCCTest)
-- ---------------------------------------------------------------------------

CREATE TABLE banque
(
	no_banque int8 NOT NULL,
	no_pays int8,
	nom varchar(128) DEFAULT '',
	adresse1 varchar(128) DEFAULT '',
	adresse2 varchar(128) DEFAULT '',
	adresse3 varchar(128) DEFAULT '',
	code_postal varchar(16) DEFAULT '',
	ville varchar(64) DEFAULT '',
	flag int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_banque)
);

CREATE TABLE comptebanque
(
	no_comptebanque int8 NOT NULL,
	no_banque int8,
	nom varchar(128) DEFAULT '',
	domiciliation varchar(128) DEFAULT '',
	codebanque varchar(16) DEFAULT '',
	codeguichet varchar(16) DEFAULT '',
	numerocompte varchar(32) DEFAULT '',
	clerib varchar(4) DEFAULT '',
	typebanque int4 DEFAULT 0,
	flag int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_comptebanque)
);

-- Remises en banque (InfosRemiseEnBanque) sur un compte bancaire
CREATE TABLE entremisebanque
(
	no_entremisebanque int8 NOT NULL,
	no_comptebanque int8,
	date timestamp,
	code_remise varchar(64) DEFAULT '',
	libelle varchar(128) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_entremisebanque)
);

-- Règlements (chèques, cartes) préparés pour une remise en banque (026 SaisieRemiseBanque) ;
-- no_entremisebanque est posé quand la remise est créée
CREATE TABLE remisebanque
(
	no_remisebanque int8 NOT NULL,
	no_entremisebanque int8,
	no_modreg int8,
	date_vte timestamp,
	no_banque int8,
	no_membre int8,
	nom varchar(64) DEFAULT '',
	prenom varchar(64) DEFAULT '',
	banque varchar(128) DEFAULT '',
	note varchar(256) DEFAULT '',
	notedit bool DEFAULT false,
	montant numeric(15,4) DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_remisebanque)
);

-- Claviers tactiles des caisses (026 ClaviersTactile) : libellé et touches
CREATE TABLE clavierstactile
(
	no_clavierstactile int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	donnees text DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_clavierstactile)
);

CREATE TABLE mr_report
(
	no_mr_report int8 NOT NULL,
	no_profil int8,
	uid_export varchar(64) DEFAULT '',
	options int4 DEFAULT 0,
	libelle varchar(128) DEFAULT '',
	loc_path varchar(255) DEFAULT '',
	xml_def varchar DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_mr_report)
);

CREATE TABLE mr_filtre
(
	no_mr_filtre int8 NOT NULL,
	no_profil int8,
	nom varchar(128) DEFAULT '',
	concerned_tables varchar DEFAULT '',
	xml_def varchar DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_mr_filtre)
);

-- Éléments d'analyse (EMElementLibrary, ElementsManager) : type_element 0 = SQL, 1 = calcul ;
-- original <> 0 = élément livré, non modifiable
CREATE TABLE mr_element
(
	no_mr_element int8 NOT NULL,
	uid varchar(64) DEFAULT '',
	type_element int4 DEFAULT 0,
	libelle varchar(128) DEFAULT '',
	loc_titre varchar(128) DEFAULT '',
	loc_legend varchar DEFAULT '',
	xml_def varchar DEFAULT '',
	original int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_mr_element)
);

-- Droits des profils sur les éléments (EMElementsRightsCatalog, PM_MrElementRight) : can > 0 = autorisé
CREATE TABLE mr_element_right
(
	no_mr_element_right int8 NOT NULL,
	no_profil int8,
	no_mr_element int8,
	can int4 DEFAULT 0,
	PRIMARY KEY (no_mr_element_right)
);

-- ---------------------------------------------------------------------------
-- Plans d'achat (060, GenPlan du service) : detplan porte les axes du niveau
-- de détail choisi (niveaudetail) et les quantités et montants par axe
-- ---------------------------------------------------------------------------

CREATE TABLE entplan
(
	no_entplan int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	no_collection int8,
	no_collectionref int8,
	filtrexml varchar DEFAULT '',
	niveaudetail int4 DEFAULT 0,
	niveausaisie int4 DEFAULT 0,
	maj int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_entplan)
);

CREATE TABLE detplan
(
	no_detplan int8 NOT NULL,
	no_entplan int8,
	no_critmod int8,
	no_modele int8,
	no_niveau1 int8,
	no_niveau2 int8,
	no_niveau3 int8,
	no_niveau4 int8,
	no_categorie1 int8,
	no_categorie2 int8,
	no_categorie3 int8,
	no_categorie4 int8,
	no_marque int8,
	no_sous_famille int8,
	no_famille int8,
	no_rayon int8,
	no_libtaille int8,
	qtecde int4 DEFAULT 0,
	pacde numeric(15,4) DEFAULT 0,
	qtesai int4 DEFAULT 0,
	pasai numeric(15,4) DEFAULT 0,
	qtestodeb int4 DEFAULT 0,
	pastodeb numeric(15,4) DEFAULT 0,
	qtestofin int4 DEFAULT 0,
	pastofin numeric(15,4) DEFAULT 0,
	qtevte int4 DEFAULT 0,
	pavte numeric(15,4) DEFAULT 0,
	qtevts int4 DEFAULT 0,
	pavts numeric(15,4) DEFAULT 0,
	qteencours int4 DEFAULT 0,
	paencours numeric(15,4) DEFAULT 0,
	qterestcde int4 DEFAULT 0,
	parestcde numeric(15,4) DEFAULT 0,
	ca numeric(15,4) DEFAULT 0,
	remise numeric(15,4) DEFAULT 0,
	solde numeric(15,4) DEFAULT 0,
	PRIMARY KEY (no_detplan)
);

-- ---------------------------------------------------------------------------
-- Clés étrangères : la réplication s'en sert pour les liens (InstInsLien,
-- InsInsertMagic : RelationMontante) et pour renuméroter (Instruction :
-- RelationDescendante) ; les filtres pour leurs jointures (InfoTable.Path).
-- Vérifiées en fin de transaction : l'ordre des instructions d'une opération est libre.
-- La fin de saison (048 Clean) lit leur règle de suppression : un document garde le coloris ou l'article qu'il nomme
-- (ON DELETE SET NULL) tant que son en-tête (ON DELETE CASCADE, vers la ligne puis l'en-tête) est hors quarantaine.
-- ---------------------------------------------------------------------------

ALTER TABLE listesequencephoto ADD FOREIGN KEY (no_photo) REFERENCES photo (no_photo) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE listesequencephoto ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE societe ADD FOREIGN KEY (no_pays) REFERENCES pays (no_pays) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE societe ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE magasin ADD FOREIGN KEY (no_pays) REFERENCES pays (no_pays) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE magasin ADD FOREIGN KEY (no_monnaies) REFERENCES monnaies (no_monnaies) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE magasin ADD FOREIGN KEY (no_double_monnaie) REFERENCES monnaies (no_monnaies) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE magasin ADD FOREIGN KEY (no_societe) REFERENCES societe (no_societe) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE magasin ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE magasinphoto ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE magasinphoto ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE magasin_groupe ADD FOREIGN KEY (no_groupe_magasins) REFERENCES groupe_magasins (no_groupe_magasins) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE magasin_groupe ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE profil ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE profil ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE groupe_profils_composition ADD FOREIGN KEY (no_groupe_profils) REFERENCES groupe_profils (no_groupe_profils) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE groupe_profils_composition ADD FOREIGN KEY (no_profil) REFERENCES profil (no_profil) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE params_magasin ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE params_magasin_profil ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE params_magasin_profil ADD FOREIGN KEY (no_profil) REFERENCES profil (no_profil) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE rep_replicateur ADD FOREIGN KEY (no_replicateur_maitre) REFERENCES rep_replicateur (no_rep_replicateur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE rep_replicateur ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE rep_replicateur ADD FOREIGN KEY (no_groupe_magasins) REFERENCES groupe_magasins (no_groupe_magasins) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE rep_token ADD FOREIGN KEY (no_rep_replicateur) REFERENCES rep_replicateur (no_rep_replicateur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE rep_wanted_token ADD FOREIGN KEY (no_rep_replicateur) REFERENCES rep_replicateur (no_rep_replicateur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE rep_wanted_token ADD FOREIGN KEY (no_rep_replicateur_from) REFERENCES rep_replicateur (no_rep_replicateur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE rep_sync ADD FOREIGN KEY (no_rep_replicateur) REFERENCES rep_replicateur (no_rep_replicateur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE crontab ADD FOREIGN KEY (no_profil) REFERENCES profil (no_profil) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE crontab ADD FOREIGN KEY (no_rep_replicateur) REFERENCES rep_replicateur (no_rep_replicateur) DEFERRABLE INITIALLY DEFERRED;

ALTER TABLE logapplicatif ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detlog ADD FOREIGN KEY (no_logapplicatif) REFERENCES logapplicatif (no_logapplicatif) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE famille ADD FOREIGN KEY (no_rayon) REFERENCES rayon (no_rayon) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE grille_taille ADD FOREIGN KEY (no_groupe_taille) REFERENCES groupe_taille (no_groupe_taille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE libtaille ADD FOREIGN KEY (no_grille_taille) REFERENCES grille_taille (no_grille_taille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE taxe ADD FOREIGN KEY (no_groupe_taxe) REFERENCES groupe_taxe (no_groupe_taxe) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE taxe ADD FOREIGN KEY (no_pays) REFERENCES pays (no_pays) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE tauxtaxe ADD FOREIGN KEY (no_taxe) REFERENCES taxe (no_taxe) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE fournisseur ADD FOREIGN KEY (no_pays) REFERENCES pays (no_pays) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE marque ADD FOREIGN KEY (no_fournisseur) REFERENCES fournisseur (no_fournisseur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE sous_famille ADD FOREIGN KEY (no_famille) REFERENCES famille (no_famille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE sous_famille ADD FOREIGN KEY (no_etiquette) REFERENCES etiquette (no_etiquette) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE sous_famille ADD FOREIGN KEY (no_grille_taille) REFERENCES grille_taille (no_grille_taille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE sous_famille ADD FOREIGN KEY (no_groupe_taxe) REFERENCES groupe_taxe (no_groupe_taxe) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE sous_famille ADD FOREIGN KEY (no_saison) REFERENCES saison (no_saison) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE modele ADD FOREIGN KEY (no_sous_famille) REFERENCES sous_famille (no_sous_famille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE modele ADD FOREIGN KEY (no_marque) REFERENCES marque (no_marque) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE modele ADD FOREIGN KEY (no_grille_taille) REFERENCES grille_taille (no_grille_taille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE modele ADD FOREIGN KEY (no_groupe_taxe) REFERENCES groupe_taxe (no_groupe_taxe) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE modele ADD FOREIGN KEY (no_etiquette) REFERENCES etiquette (no_etiquette) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE modele ADD FOREIGN KEY (no_categorie1) REFERENCES categorie1 (no_categorie1) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE modele ADD FOREIGN KEY (no_categorie2) REFERENCES categorie2 (no_categorie2) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE modele ADD FOREIGN KEY (no_categorie3) REFERENCES categorie3 (no_categorie3) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE modele ADD FOREIGN KEY (no_categorie4) REFERENCES categorie4 (no_categorie4) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE critmod ADD FOREIGN KEY (no_modele) REFERENCES modele (no_modele) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE critmod ADD FOREIGN KEY (no_collection) REFERENCES collection (no_collection) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE critmod ADD FOREIGN KEY (no_saison) REFERENCES saison (no_saison) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE critmod ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE critmod ADD FOREIGN KEY (no_niveau1) REFERENCES niveau1 (no_niveau1) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE critmod ADD FOREIGN KEY (no_niveau2) REFERENCES niveau2 (no_niveau2) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE critmod ADD FOREIGN KEY (no_niveau3) REFERENCES niveau3 (no_niveau3) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE critmod ADD FOREIGN KEY (no_niveau4) REFERENCES niveau4 (no_niveau4) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE critcode ADD FOREIGN KEY (no_code) REFERENCES code (no_code) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE critcode ADD FOREIGN KEY (no_libtaille) REFERENCES libtaille (no_libtaille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE critcode ADD FOREIGN KEY (no_critmod) REFERENCES critmod (no_critmod) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE article ADD FOREIGN KEY (no_critmod) REFERENCES critmod (no_critmod) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE article ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE article ADD FOREIGN KEY (no_libtaille) REFERENCES libtaille (no_libtaille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE pamonnaies ADD FOREIGN KEY (no_article) REFERENCES article (no_article) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE pamonnaies ADD FOREIGN KEY (no_monnaies) REFERENCES monnaies (no_monnaies) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE theme ADD FOREIGN KEY (no_groupetheme) REFERENCES groupetheme (no_groupetheme) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE thememodele ADD FOREIGN KEY (no_theme) REFERENCES theme (no_theme) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE thememodele ADD FOREIGN KEY (no_modele) REFERENCES modele (no_modele) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE membre ADD FOREIGN KEY (no_familleclient) REFERENCES familleclient (no_familleclient) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE adresses ADD FOREIGN KEY (no_membre) REFERENCES membre (no_membre) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE adresses ADD FOREIGN KEY (no_pays) REFERENCES pays (no_pays) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cartemagasin ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cartemagasin ADD FOREIGN KEY (no_typecarte) REFERENCES typecarte (no_typecarte) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE selecteur ADD FOREIGN KEY (no_typecarte) REFERENCES typecarte (no_typecarte) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE modelecarte ADD FOREIGN KEY (no_typecarte) REFERENCES typecarte (no_typecarte) ON DELETE CASCADE DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE modelecarte ADD FOREIGN KEY (no_article) REFERENCES article (no_article) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE carte ADD FOREIGN KEY (no_membre) REFERENCES membre (no_membre) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE carte ADD FOREIGN KEY (no_typecarte) REFERENCES typecarte (no_typecarte) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE codecarte ADD FOREIGN KEY (no_code) REFERENCES code (no_code) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE codecarte ADD FOREIGN KEY (no_carte) REFERENCES carte (no_carte) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE vendeur ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE vendeur ADD FOREIGN KEY (no_code) REFERENCES code (no_code) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE vendeur ADD FOREIGN KEY (no_pays) REFERENCES pays (no_pays) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entvte ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE gestioncaisse ADD FOREIGN KEY (no_entvte) REFERENCES entvte (no_entvte) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE gestioncaisse ADD FOREIGN KEY (no_monnaies) REFERENCES monnaies (no_monnaies) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligvte ADD FOREIGN KEY (no_entvte) REFERENCES entvte (no_entvte) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligvte ADD FOREIGN KEY (no_carte) REFERENCES carte (no_carte) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligvte ADD FOREIGN KEY (no_vendeur) REFERENCES vendeur (no_vendeur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligvte ADD FOREIGN KEY (no_facture) REFERENCES facture (no_facture) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detvte ADD FOREIGN KEY (no_ligvte) REFERENCES ligvte (no_ligvte) ON DELETE CASCADE DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detvte ADD FOREIGN KEY (no_vendeur) REFERENCES vendeur (no_vendeur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detvte ADD FOREIGN KEY (no_critmod) REFERENCES critmod (no_critmod) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detvte ADD FOREIGN KEY (no_article) REFERENCES article (no_article) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detvte ADD FOREIGN KEY (no_sous_famille) REFERENCES sous_famille (no_sous_famille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE reglement ADD FOREIGN KEY (no_monnaies) REFERENCES monnaies (no_monnaies) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE bon ADD FOREIGN KEY (no_membre) REFERENCES membre (no_membre) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE bon ADD FOREIGN KEY (no_code) REFERENCES code (no_code) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE bon ADD FOREIGN KEY (no_monnaies) REFERENCES monnaies (no_monnaies) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE modreg ADD FOREIGN KEY (no_ligvte) REFERENCES ligvte (no_ligvte) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE modreg ADD FOREIGN KEY (no_reglement) REFERENCES reglement (no_reglement) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE modreg ADD FOREIGN KEY (no_bon) REFERENCES bon (no_bon) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE facture ADD FOREIGN KEY (no_societe) REFERENCES societe (no_societe) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE facture ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE facture ADD FOREIGN KEY (no_familleclient) REFERENCES familleclient (no_familleclient) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE facture ADD FOREIGN KEY (no_membre) REFERENCES membre (no_membre) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligvtefacture ADD FOREIGN KEY (no_facture) REFERENCES facture (no_facture) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligvtefacture ADD FOREIGN KEY (no_ligvte) REFERENCES ligvte (no_ligvte) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligvtefacture ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mvtmagasinfacture ADD FOREIGN KEY (no_facture) REFERENCES facture (no_facture) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mvtmagasinfacture ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mvtmagasinfacture ADD FOREIGN KEY (no_mvtmagasin) REFERENCES mvtmagasin (no_mvtmagasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entcde ADD FOREIGN KEY (no_collection) REFERENCES collection (no_collection) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entcde ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entcde ADD FOREIGN KEY (no_double_monnaie) REFERENCES monnaies (no_monnaies) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entcde ADD FOREIGN KEY (no_fournisseur) REFERENCES fournisseur (no_fournisseur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligcde ADD FOREIGN KEY (no_entcde) REFERENCES entcde (no_entcde) ON DELETE CASCADE DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligcde ADD FOREIGN KEY (no_critmod) REFERENCES critmod (no_critmod) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detcde ADD FOREIGN KEY (no_ligcde) REFERENCES ligcde (no_ligcde) ON DELETE CASCADE DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detcde ADD FOREIGN KEY (no_article) REFERENCES article (no_article) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entmvt ADD FOREIGN KEY (no_collection) REFERENCES collection (no_collection) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entmvt ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entmvt ADD FOREIGN KEY (no_entcde) REFERENCES entcde (no_entcde) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entmvt ADD FOREIGN KEY (no_double_monnaie) REFERENCES monnaies (no_monnaies) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entmvt ADD FOREIGN KEY (no_fournisseur) REFERENCES fournisseur (no_fournisseur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligmvt ADD FOREIGN KEY (no_entmvt) REFERENCES entmvt (no_entmvt) ON DELETE CASCADE DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligmvt ADD FOREIGN KEY (no_critmod) REFERENCES critmod (no_critmod) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligmvt ADD FOREIGN KEY (no_ligcde) REFERENCES ligcde (no_ligcde) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detmvt ADD FOREIGN KEY (no_ligmvt) REFERENCES ligmvt (no_ligmvt) ON DELETE CASCADE DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detmvt ADD FOREIGN KEY (no_article) REFERENCES article (no_article) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE enttra ADD FOREIGN KEY (no_collection) REFERENCES collection (no_collection) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligtra ADD FOREIGN KEY (no_magasinc) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligtra ADD FOREIGN KEY (no_magasind) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligtra ADD FOREIGN KEY (no_enttra) REFERENCES enttra (no_enttra) ON DELETE CASCADE DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligtra ADD FOREIGN KEY (no_critmod) REFERENCES critmod (no_critmod) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE dettra ADD FOREIGN KEY (no_ligtra) REFERENCES ligtra (no_ligtra) ON DELETE CASCADE DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE dettra ADD FOREIGN KEY (no_articlec) REFERENCES article (no_article) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE dettra ADD FOREIGN KEY (no_articled) REFERENCES article (no_article) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mvtent ADD FOREIGN KEY (no_collection) REFERENCES collection (no_collection) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mvtent ADD FOREIGN KEY (no_fournisseur) REFERENCES fournisseur (no_fournisseur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mvtent ADD FOREIGN KEY (no_membre) REFERENCES membre (no_membre) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mvtmagasin ADD FOREIGN KEY (no_mvtent) REFERENCES mvtent (no_mvtent) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mvtmagasin ADD FOREIGN KEY (no_collection) REFERENCES collection (no_collection) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mvtmagasin ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mvtmagasin ADD FOREIGN KEY (no_magasinlien) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mvtmagasinlien ADD FOREIGN KEY (no_mvtmagasinref) REFERENCES mvtmagasin (no_mvtmagasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mvtmagasinlien ADD FOREIGN KEY (no_mvtmagasinvers) REFERENCES mvtmagasin (no_mvtmagasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mvtlig ADD FOREIGN KEY (no_mvtmagasin) REFERENCES mvtmagasin (no_mvtmagasin) ON DELETE CASCADE DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mvtlig ADD FOREIGN KEY (no_critmod) REFERENCES critmod (no_critmod) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mvtdet ADD FOREIGN KEY (no_mvtlig) REFERENCES mvtlig (no_mvtlig) ON DELETE CASCADE DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mvtdet ADD FOREIGN KEY (no_article) REFERENCES article (no_article) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE familleclient ADD FOREIGN KEY (no_adresses) REFERENCES adresses (no_adresses) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE modcrit ADD FOREIGN KEY (no_modele) REFERENCES modele (no_modele) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE modcrit ADD FOREIGN KEY (no_critmod) REFERENCES critmod (no_critmod) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE achats ADD FOREIGN KEY (no_membre) REFERENCES membre (no_membre) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE achats ADD FOREIGN KEY (no_sous_famille) REFERENCES sous_famille (no_sous_famille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE achats ADD FOREIGN KEY (no_marque) REFERENCES marque (no_marque) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE achats ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE achats ADD FOREIGN KEY (no_detvte) REFERENCES detvte (no_detvte) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE achats ADD FOREIGN KEY (no_modcrit) REFERENCES modcrit (no_modcrit) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE achats ADD FOREIGN KEY (no_libtaille) REFERENCES libtaille (no_libtaille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE compte ADD FOREIGN KEY (no_membre) REFERENCES membre (no_membre) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE compte ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE compte ADD FOREIGN KEY (no_modreg) REFERENCES modreg (no_modreg) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE compte ADD FOREIGN KEY (no_reglement) REFERENCES reglement (no_reglement) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE parites ADD FOREIGN KEY (no_monnaies) REFERENCES monnaies (no_monnaies) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE lienfourmarque ADD FOREIGN KEY (no_fournisseur) REFERENCES fournisseur (no_fournisseur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE lienfourmarque ADD FOREIGN KEY (no_marque) REFERENCES marque (no_marque) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE priofournisseur ADD FOREIGN KEY (no_profil) REFERENCES profil (no_profil) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE priofournisseur ADD FOREIGN KEY (no_fournisseur) REFERENCES fournisseur (no_fournisseur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE priomagasin ADD FOREIGN KEY (no_profil) REFERENCES profil (no_profil) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE priomagasin ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE prioreappro ADD FOREIGN KEY (no_critmod) REFERENCES critmod (no_critmod) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE alerte_article ADD FOREIGN KEY (no_alerte) REFERENCES alerte (no_alerte) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE alerte_article ADD FOREIGN KEY (no_article) REFERENCES article (no_article) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE soldemagasin ADD FOREIGN KEY (no_soldeentete) REFERENCES soldeentete (no_soldeentete) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE soldemagasin ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE soldeprix ADD FOREIGN KEY (no_soldemagasin) REFERENCES soldemagasin (no_soldemagasin) ON DELETE CASCADE DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE soldeprix ADD FOREIGN KEY (no_article) REFERENCES article (no_article) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entrecbar ADD FOREIGN KEY (no_collection) REFERENCES collection (no_collection) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entrecbar ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE reccode ADD FOREIGN KEY (no_entrecbar) REFERENCES entrecbar (no_entrecbar) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE lienrecbar ADD FOREIGN KEY (no_entrecbar) REFERENCES entrecbar (no_entrecbar) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE lienrecbar ADD FOREIGN KEY (no_entcde) REFERENCES entcde (no_entcde) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entprixbar ADD FOREIGN KEY (no_collection) REFERENCES collection (no_collection) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entprixbar ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entprixbar ADD FOREIGN KEY (no_soldeentete) REFERENCES soldeentete (no_soldeentete) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE prixcode ADD FOREIGN KEY (no_entprixbar) REFERENCES entprixbar (no_entprixbar) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entmvtbar ADD FOREIGN KEY (no_collection) REFERENCES collection (no_collection) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entmvtbar ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mvtcode ADD FOREIGN KEY (no_entmvtbar) REFERENCES entmvtbar (no_entmvtbar) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE enttrabar ADD FOREIGN KEY (no_collection) REFERENCES collection (no_collection) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE tracode ADD FOREIGN KEY (no_enttrabar) REFERENCES enttrabar (no_enttrabar) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE tracode ADD FOREIGN KEY (no_magasinc) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE tracode ADD FOREIGN KEY (no_magasind) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE lientrabar ADD FOREIGN KEY (no_enttrabar) REFERENCES enttrabar (no_enttrabar) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE lientrabar ADD FOREIGN KEY (no_enttra) REFERENCES enttra (no_enttra) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE invent ADD FOREIGN KEY (no_entmvt) REFERENCES entmvt (no_entmvt) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE invent ADD FOREIGN KEY (no_monnaies) REFERENCES monnaies (no_monnaies) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entinvbar ADD FOREIGN KEY (no_invent) REFERENCES invent (no_invent) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entinvbar ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE invcode ADD FOREIGN KEY (no_entinvbar) REFERENCES entinvbar (no_entinvbar) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE invarticle ADD FOREIGN KEY (no_invent) REFERENCES invent (no_invent) ON DELETE CASCADE DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE invarticle ADD FOREIGN KEY (no_article) REFERENCES article (no_article) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entmvt ADD FOREIGN KEY (no_invent) REFERENCES invent (no_invent) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_site ADD FOREIGN KEY (no_vendeur) REFERENCES vendeur (no_vendeur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_site ADD FOREIGN KEY (no_profil) REFERENCES profil (no_profil) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_site ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_site ADD FOREIGN KEY (no_typecarte) REFERENCES typecarte (no_typecarte) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_site ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_rayon ADD FOREIGN KEY (no_rayon) REFERENCES rayon (no_rayon) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_rayon ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_famille ADD FOREIGN KEY (no_famille) REFERENCES famille (no_famille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_famille ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_sous_famille ADD FOREIGN KEY (no_sous_famille) REFERENCES sous_famille (no_sous_famille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_sous_famille ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_marque ADD FOREIGN KEY (no_marque) REFERENCES marque (no_marque) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_marque ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_modele ADD FOREIGN KEY (no_modele) REFERENCES modele (no_modele) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_modele ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_categorie1 ADD FOREIGN KEY (no_categorie1) REFERENCES categorie1 (no_categorie1) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_categorie1 ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_categorie2 ADD FOREIGN KEY (no_categorie2) REFERENCES categorie2 (no_categorie2) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_categorie2 ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_categorie3 ADD FOREIGN KEY (no_categorie3) REFERENCES categorie3 (no_categorie3) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_categorie3 ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_categorie4 ADD FOREIGN KEY (no_categorie4) REFERENCES categorie4 (no_categorie4) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_categorie4 ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_theme ADD FOREIGN KEY (no_theme) REFERENCES theme (no_theme) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_theme ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_critmod ADD FOREIGN KEY (no_critmod) REFERENCES critmod (no_critmod) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_critmod ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_entcdecli ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_entcdecli ADD FOREIGN KEY (no_membre) REFERENCES membre (no_membre) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_entcdecli ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_entcdecli ADD FOREIGN KEY (no_adresses) REFERENCES adresses (no_adresses) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_ligcdecli ADD FOREIGN KEY (no_si_entcdecli) REFERENCES si_entcdecli (no_si_entcdecli) ON DELETE CASCADE DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_ligcdecli ADD FOREIGN KEY (no_critmod) REFERENCES critmod (no_critmod) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_detcdecli ADD FOREIGN KEY (no_si_ligcdecli) REFERENCES si_ligcdecli (no_si_ligcdecli) ON DELETE CASCADE DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_detcdecli ADD FOREIGN KEY (no_article) REFERENCES article (no_article) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_reglement ADD FOREIGN KEY (no_si_entcdecli) REFERENCES si_entcdecli (no_si_entcdecli) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_reglement ADD FOREIGN KEY (no_reglement) REFERENCES reglement (no_reglement) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE bon ADD FOREIGN KEY (no_modreg) REFERENCES modreg (no_modreg) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cpt_compte ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cpt_compte ADD FOREIGN KEY (no_societe) REFERENCES societe (no_societe) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cpt_compte ADD FOREIGN KEY (no_fournisseur) REFERENCES fournisseur (no_fournisseur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cpt_compte ADD FOREIGN KEY (no_familleclient) REFERENCES familleclient (no_familleclient) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cpt_compte ADD FOREIGN KEY (no_reglement) REFERENCES reglement (no_reglement) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cpt_compte ADD FOREIGN KEY (no_membre) REFERENCES membre (no_membre) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cpt_compte ADD FOREIGN KEY (no_groupe_taxe) REFERENCES groupe_taxe (no_groupe_taxe) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cpt_liencomptarfs ADD FOREIGN KEY (no_cpt_compte) REFERENCES cpt_compte (no_cpt_compte) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cpt_liencomptarfs ADD FOREIGN KEY (no_sous_famille) REFERENCES sous_famille (no_sous_famille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cpt_liencomptarfs ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cpt_liencomptarfs ADD FOREIGN KEY (no_societe) REFERENCES societe (no_societe) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE banque ADD FOREIGN KEY (no_pays) REFERENCES pays (no_pays) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE comptebanque ADD FOREIGN KEY (no_banque) REFERENCES banque (no_banque) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE mr_filtre ADD FOREIGN KEY (no_profil) REFERENCES profil (no_profil) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entplan ADD FOREIGN KEY (no_collection) REFERENCES collection (no_collection) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detplan ADD FOREIGN KEY (no_entplan) REFERENCES entplan (no_entplan) ON DELETE CASCADE DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detplan ADD FOREIGN KEY (no_critmod) REFERENCES critmod (no_critmod) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detplan ADD FOREIGN KEY (no_modele) REFERENCES modele (no_modele) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detplan ADD FOREIGN KEY (no_niveau1) REFERENCES niveau1 (no_niveau1) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detplan ADD FOREIGN KEY (no_niveau2) REFERENCES niveau2 (no_niveau2) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detplan ADD FOREIGN KEY (no_niveau3) REFERENCES niveau3 (no_niveau3) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detplan ADD FOREIGN KEY (no_niveau4) REFERENCES niveau4 (no_niveau4) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detplan ADD FOREIGN KEY (no_categorie1) REFERENCES categorie1 (no_categorie1) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detplan ADD FOREIGN KEY (no_categorie2) REFERENCES categorie2 (no_categorie2) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detplan ADD FOREIGN KEY (no_categorie3) REFERENCES categorie3 (no_categorie3) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detplan ADD FOREIGN KEY (no_categorie4) REFERENCES categorie4 (no_categorie4) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detplan ADD FOREIGN KEY (no_marque) REFERENCES marque (no_marque) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detplan ADD FOREIGN KEY (no_sous_famille) REFERENCES sous_famille (no_sous_famille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detplan ADD FOREIGN KEY (no_famille) REFERENCES famille (no_famille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detplan ADD FOREIGN KEY (no_rayon) REFERENCES rayon (no_rayon) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE detplan ADD FOREIGN KEY (no_libtaille) REFERENCES libtaille (no_libtaille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entplan ADD FOREIGN KEY (no_collectionref) REFERENCES collection (no_collection) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE code_postal ADD FOREIGN KEY (no_pays) REFERENCES pays (no_pays) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE grille_qte ADD FOREIGN KEY (no_groupe_taille) REFERENCES groupe_taille (no_groupe_taille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE liste_grille_qte ADD FOREIGN KEY (no_grille_qte) REFERENCES grille_qte (no_grille_qte) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE contactfournisseur ADD FOREIGN KEY (no_fournisseur) REFERENCES fournisseur (no_fournisseur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE contactfournisseur ADD FOREIGN KEY (no_pays) REFERENCES pays (no_pays) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE contactmarque ADD FOREIGN KEY (no_marque) REFERENCES marque (no_marque) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE contactmarque ADD FOREIGN KEY (no_pays) REFERENCES pays (no_pays) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE liengrilleniveau1 ADD FOREIGN KEY (no_grilleniveau1) REFERENCES grilleniveau1 (no_grilleniveau1) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE liengrilleniveau1 ADD FOREIGN KEY (no_niveau1) REFERENCES niveau1 (no_niveau1) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE liengrilleniveau2 ADD FOREIGN KEY (no_grilleniveau2) REFERENCES grilleniveau2 (no_grilleniveau2) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE liengrilleniveau2 ADD FOREIGN KEY (no_niveau2) REFERENCES niveau2 (no_niveau2) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE liengrilleniveau3 ADD FOREIGN KEY (no_grilleniveau3) REFERENCES grilleniveau3 (no_grilleniveau3) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE liengrilleniveau3 ADD FOREIGN KEY (no_niveau3) REFERENCES niveau3 (no_niveau3) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE liengrilleniveau4 ADD FOREIGN KEY (no_grilleniveau4) REFERENCES grilleniveau4 (no_grilleniveau4) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE liengrilleniveau4 ADD FOREIGN KEY (no_niveau4) REFERENCES niveau4 (no_niveau4) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE secteurcom ADD FOREIGN KEY (no_vendeur) REFERENCES vendeur (no_vendeur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entech ADD FOREIGN KEY (no_fournisseur) REFERENCES fournisseur (no_fournisseur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entech ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entech ADD FOREIGN KEY (no_societe) REFERENCES societe (no_societe) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligech ADD FOREIGN KEY (no_entech) REFERENCES entech (no_entech) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligech ADD FOREIGN KEY (no_regech) REFERENCES regech (no_regech) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entcde ADD FOREIGN KEY (no_entech) REFERENCES entech (no_entech) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entmvt ADD FOREIGN KEY (no_entech) REFERENCES entech (no_entech) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cpt_journal ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cpt_journal ADD FOREIGN KEY (no_societe) REFERENCES societe (no_societe) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE lotplanmagasin ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE lotplanmagasin ADD FOREIGN KEY (no_lotplan) REFERENCES lotplan (no_lotplan) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE lot ADD FOREIGN KEY (no_lotplan) REFERENCES lotplan (no_lotplan) ON DELETE CASCADE DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE lot ADD FOREIGN KEY (no_critmod) REFERENCES critmod (no_critmod) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE lotprix ADD FOREIGN KEY (no_lot) REFERENCES lot (no_lot) ON DELETE CASCADE DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE lotprix ADD FOREIGN KEY (no_article) REFERENCES article (no_article) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE lotcomposant ADD FOREIGN KEY (no_lotprix) REFERENCES lotprix (no_lotprix) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE lotcomposant ADD FOREIGN KEY (no_critmod) REFERENCES critmod (no_critmod) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE lotcomposant ADD FOREIGN KEY (no_libtaille) REFERENCES libtaille (no_libtaille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE promogroup ADD FOREIGN KEY (no_lotplan) REFERENCES lotplan (no_lotplan) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE promounite ADD FOREIGN KEY (no_promogroup) REFERENCES promogroup (no_promogroup) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_niveau1 ADD FOREIGN KEY (no_niveau1) REFERENCES niveau1 (no_niveau1) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_niveau1 ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_niveau2 ADD FOREIGN KEY (no_niveau2) REFERENCES niveau2 (no_niveau2) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_niveau2 ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_niveau3 ADD FOREIGN KEY (no_niveau3) REFERENCES niveau3 (no_niveau3) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_niveau3 ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_niveau4 ADD FOREIGN KEY (no_niveau4) REFERENCES niveau4 (no_niveau4) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_niveau4 ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE listediffusion ADD FOREIGN KEY (no_profil) REFERENCES profil (no_profil) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE compterpassage ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE historique ADD FOREIGN KEY (no_modele) REFERENCES modele (no_modele) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE historique ADD FOREIGN KEY (no_categorie1) REFERENCES categorie1 (no_categorie1) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE historique ADD FOREIGN KEY (no_categorie2) REFERENCES categorie2 (no_categorie2) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE historique ADD FOREIGN KEY (no_categorie3) REFERENCES categorie3 (no_categorie3) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE historique ADD FOREIGN KEY (no_categorie4) REFERENCES categorie4 (no_categorie4) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE historique ADD FOREIGN KEY (no_sous_famille) REFERENCES sous_famille (no_sous_famille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE historique ADD FOREIGN KEY (no_marque) REFERENCES marque (no_marque) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE historique ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE video ADD FOREIGN KEY (no_video_category) REFERENCES video_category (no_video_category) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cp_param ADD FOREIGN KEY (no_critmod) REFERENCES critmod (no_critmod) ON DELETE SET NULL DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cp_magasin ADD FOREIGN KEY (no_cp_param) REFERENCES cp_param (no_cp_param) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cp_magasin ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cp_carte ADD FOREIGN KEY (no_cp_param) REFERENCES cp_param (no_cp_param) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cp_carte ADD FOREIGN KEY (no_membre) REFERENCES membre (no_membre) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE cp_carte ADD FOREIGN KEY (no_code) REFERENCES code (no_code) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE re_client ADD FOREIGN KEY (no_membre) REFERENCES membre (no_membre) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE re_critmod ADD FOREIGN KEY (no_critmod) REFERENCES critmod (no_critmod) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_modreg ADD FOREIGN KEY (no_si_entcdecli) REFERENCES si_entcdecli (no_si_entcdecli) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_modreg ADD FOREIGN KEY (no_reglement) REFERENCES reglement (no_reglement) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_modreg ADD FOREIGN KEY (no_bon) REFERENCES bon (no_bon) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligvtecdecli ADD FOREIGN KEY (no_si_entcdecli) REFERENCES si_entcdecli (no_si_entcdecli) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ligvtecdecli ADD FOREIGN KEY (no_ligvte) REFERENCES ligvte (no_ligvte) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_userrating ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_userrating ADD FOREIGN KEY (no_modele) REFERENCES modele (no_modele) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_userrating ADD FOREIGN KEY (no_membre) REFERENCES membre (no_membre) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE entremisebanque ADD FOREIGN KEY (no_comptebanque) REFERENCES comptebanque (no_comptebanque) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE marque ADD FOREIGN KEY (no_pays) REFERENCES pays (no_pays) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE param_referencier ADD FOREIGN KEY (no_fournisseur) REFERENCES fournisseur (no_fournisseur) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_magasin ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_magasin ADD FOREIGN KEY (no_param_referencier) REFERENCES param_referencier (no_param_referencier) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_collection ADD FOREIGN KEY (no_collection) REFERENCES collection (no_collection) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_collection ADD FOREIGN KEY (no_param_referencier) REFERENCES param_referencier (no_param_referencier) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_saison ADD FOREIGN KEY (no_saison) REFERENCES saison (no_saison) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_saison ADD FOREIGN KEY (no_param_referencier) REFERENCES param_referencier (no_param_referencier) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_marque ADD FOREIGN KEY (no_marque) REFERENCES marque (no_marque) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_marque ADD FOREIGN KEY (no_param_referencier) REFERENCES param_referencier (no_param_referencier) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_famille ADD FOREIGN KEY (no_famille) REFERENCES famille (no_famille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_famille ADD FOREIGN KEY (no_param_referencier) REFERENCES param_referencier (no_param_referencier) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_sous_famille ADD FOREIGN KEY (no_sous_famille) REFERENCES sous_famille (no_sous_famille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_sous_famille ADD FOREIGN KEY (no_param_referencier) REFERENCES param_referencier (no_param_referencier) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_categorie1 ADD FOREIGN KEY (no_categorie1) REFERENCES categorie1 (no_categorie1) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_categorie1 ADD FOREIGN KEY (no_param_referencier) REFERENCES param_referencier (no_param_referencier) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_categorie2 ADD FOREIGN KEY (no_categorie2) REFERENCES categorie2 (no_categorie2) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_categorie2 ADD FOREIGN KEY (no_param_referencier) REFERENCES param_referencier (no_param_referencier) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_categorie3 ADD FOREIGN KEY (no_categorie3) REFERENCES categorie3 (no_categorie3) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_categorie3 ADD FOREIGN KEY (no_param_referencier) REFERENCES param_referencier (no_param_referencier) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_categorie4 ADD FOREIGN KEY (no_categorie4) REFERENCES categorie4 (no_categorie4) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE ref_categorie4 ADD FOREIGN KEY (no_param_referencier) REFERENCES param_referencier (no_param_referencier) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_rayon ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_famille ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_sous_famille ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_marque ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_categorie1 ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_categorie2 ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_categorie3 ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_categorie4 ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_theme ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_magasin ADD FOREIGN KEY (no_magasin) REFERENCES magasin (no_magasin) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_magasin ADD FOREIGN KEY (no_si_site) REFERENCES si_site (no_si_site) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE si_magasin ADD FOREIGN KEY (no_sequencephoto) REFERENCES sequencephoto (no_sequencephoto) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE categorie1 ADD FOREIGN KEY (no_groupe_taxe) REFERENCES groupe_taxe (no_groupe_taxe) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE categorie1 ADD FOREIGN KEY (no_saison) REFERENCES saison (no_saison) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE categorie1 ADD FOREIGN KEY (no_etiquette) REFERENCES etiquette (no_etiquette) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE categorie1 ADD FOREIGN KEY (no_grille_taille) REFERENCES grille_taille (no_grille_taille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE categorie2 ADD FOREIGN KEY (no_groupe_taxe) REFERENCES groupe_taxe (no_groupe_taxe) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE categorie2 ADD FOREIGN KEY (no_saison) REFERENCES saison (no_saison) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE categorie2 ADD FOREIGN KEY (no_etiquette) REFERENCES etiquette (no_etiquette) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE categorie2 ADD FOREIGN KEY (no_grille_taille) REFERENCES grille_taille (no_grille_taille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE categorie3 ADD FOREIGN KEY (no_groupe_taxe) REFERENCES groupe_taxe (no_groupe_taxe) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE categorie3 ADD FOREIGN KEY (no_saison) REFERENCES saison (no_saison) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE categorie3 ADD FOREIGN KEY (no_etiquette) REFERENCES etiquette (no_etiquette) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE categorie3 ADD FOREIGN KEY (no_grille_taille) REFERENCES grille_taille (no_grille_taille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE categorie4 ADD FOREIGN KEY (no_groupe_taxe) REFERENCES groupe_taxe (no_groupe_taxe) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE categorie4 ADD FOREIGN KEY (no_saison) REFERENCES saison (no_saison) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE categorie4 ADD FOREIGN KEY (no_etiquette) REFERENCES etiquette (no_etiquette) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE categorie4 ADD FOREIGN KEY (no_grille_taille) REFERENCES grille_taille (no_grille_taille) DEFERRABLE INITIALLY DEFERRED;
ALTER TABLE lotcomposant ADD FOREIGN KEY (no_lot) REFERENCES lot (no_lot) DEFERRABLE INITIALLY DEFERRED;

-- Plans de gueltes (030 ListePlansGueltes / DefinePlan, 054 ManageGuelte)
CREATE TABLE IF NOT EXISTS planguelte
(
	no_planguelte int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	datedebut timestamp,
	datefin timestamp,
	filtre text DEFAULT '',
	typedeclencheur int4 DEFAULT 0,
	typegain int4 DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_planguelte)
);

CREATE TABLE IF NOT EXISTS palierguelte
(
	no_palierguelte int8 NOT NULL,
	no_planguelte int8,
	valeur numeric(15,4) DEFAULT 0,
	gain numeric(15,4) DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_palierguelte)
);

-- Remise à l'aveugle d'un mode de règlement (007 ParamModeRegl, 053 MetierReglement)
ALTER TABLE reglement ADD COLUMN IF NOT EXISTS remiseaveugle boolean DEFAULT false;

-- Gammes de prix proposées par les sous-familles (007 ParamRFS)
CREATE TABLE IF NOT EXISTS gamme_prix
(
	no_gamme_prix int8 NOT NULL,
	libelle varchar(128) DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_gamme_prix)
);

-- Impressions préparées par le service (011 PrepasImpression) : statut 0 imprimée, 1 à imprimer
CREATE TABLE IF NOT EXISTS prepaimpression
(
	no_prepaimpression int8 NOT NULL,
	no_magasin int8,
	no_etiquette int8,
	libelle varchar(128) DEFAULT '',
	statut int4 DEFAULT 1,
	typeimpression int4 DEFAULT 0,
	datepreparation timestamp,
	dateimpression timestamp,
	nbpages int4 DEFAULT 0,
	nbetiquettes int4 DEFAULT 0,
	paramsxml text DEFAULT '',
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_prepaimpression)
);


-- Synchronisation des sites internet (056 IPSIO) : redirections et gammes de prix d'un site ; chaque
-- table envoyée aux sites porte t_ipsrev, le n° de révision sous lequel la ligne part (0 : à
-- renuméroter, ipsPusher.RenumberRevision), remis à 0 par toute autre mise à jour de la ligne.
CREATE TABLE IF NOT EXISTS si_alias_redirection
(
	no_si_alias_redirection int8 NOT NULL,
	no_si_site int8,
	url_source varchar(255) DEFAULT '',
	url_destination varchar(255) DEFAULT '',
	date_redirection timestamp,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_si_alias_redirection)
);

CREATE TABLE IF NOT EXISTS si_gamme_prix
(
	no_si_gamme_prix int8 NOT NULL,
	no_si_site int8,
	libelle varchar(128) DEFAULT '',
	prixmini numeric(15,4) DEFAULT 0,
	prixmaxi numeric(15,4) DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	PRIMARY KEY (no_si_gamme_prix)
);

CREATE OR REPLACE FUNCTION ips_revision() RETURNS trigger AS $$
BEGIN
	IF NEW.t_ipsrev IS NOT DISTINCT FROM OLD.t_ipsrev THEN
		NEW.t_ipsrev := 0;
	END IF;
	RETURN NEW;
END $$ LANGUAGE plpgsql;

DO $$
DECLARE t text;
BEGIN
	FOREACH t IN ARRAY ARRAY['si_site', 'pays', 'photo', 'sequencephoto', 'si_alias_redirection', 'magasin', 'collection',
		'categorie1', 'categorie2', 'categorie3', 'categorie4', 'si_gamme_prix', 'rayon', 'famille', 'sous_famille', 'marque',
		'groupetheme', 'theme', 'modele', 'niveau1', 'niveau2', 'niveau3', 'niveau4', 'critmod', 'grille_taille', 'libtaille',
		'article', 'membre', 'adresses', 'bon', 'si_transporteur', 'si_entcdecli', 'si_detcdecli', 'si_modreg', 'si_colis',
		'si_colisdet', 'si_grille_fports', 'si_det_fports', 'si_userrating', 'soldeentete', 'soldemagasin', 'soldeprix']
	LOOP
		EXECUTE format('ALTER TABLE %I ADD COLUMN IF NOT EXISTS t_ipsrev int8 DEFAULT 0', t);
		EXECUTE format('DROP TRIGGER IF EXISTS ips_revision ON %I', t);
		EXECUTE format('CREATE TRIGGER ips_revision BEFORE UPDATE ON %I FOR EACH ROW EXECUTE PROCEDURE ips_revision()', t);
	END LOOP;
END $$;

-- La publication d'un critère modèle sur un site (si_critmod, ce que ipsPusherCritmod et ipsPusherArticle en lisent)
-- renvoie aux sites le critère modèle et ses articles : leurs révisions sont remises à 0
CREATE OR REPLACE FUNCTION ips_revision_si_critmod() RETURNS trigger AS $$
BEGIN
	UPDATE critmod SET t_ipsrev = 0 WHERE no_critmod = NEW.no_critmod;
	UPDATE article SET t_ipsrev = 0 WHERE no_critmod = NEW.no_critmod;
	RETURN NULL;
END $$ LANGUAGE plpgsql;
CREATE TRIGGER ips_revision AFTER INSERT OR UPDATE ON si_critmod FOR EACH ROW EXECUTE PROCEDURE ips_revision_si_critmod();

-- Les articles donnés et ceux des autres magasins de même critère modèle et de même taille (prix et
-- stocks d'un article envoyé aux sites, ipsPusherArticle)
CREATE OR REPLACE FUNCTION articlesconnexes(bigint[]) RETURNS SETOF bigint AS
	'SELECT a2.no_article FROM article AS a1 JOIN article AS a2 ON (a2.no_critmod = a1.no_critmod AND a2.no_libtaille = a1.no_libtaille) WHERE a1.no_article = ANY($1)'
	LANGUAGE sql STABLE;

-- Démarques envoyées aux sites (ipsPusherPromos, ipsPusherPrixSolde) et lues par les éditions photos
-- (051 ReferencierCB, PlancheContact) : leur entête et le prix soldé de chaque article
CREATE TABLE IF NOT EXISTS entsol
(
	no_entsol int8 NOT NULL,
	no_soldeentete int8,
	libelle varchar(128) DEFAULT '',
	code varchar(64) DEFAULT '',
	promotion boolean DEFAULT false,
	internet boolean DEFAULT true,
	date_debut timestamp,
	date_fin timestamp,
	quarantaine int4 DEFAULT 0,
	t_ipsrev int8 DEFAULT 0,
	PRIMARY KEY (no_entsol)
);

CREATE TABLE IF NOT EXISTS prix_solde
(
	no_prix_solde int8 NOT NULL,
	no_entsol int8,
	no_soldemagasin int8,
	no_article int8,
	pvs numeric(15,4) DEFAULT 0,
	quarantaine int4 DEFAULT 0,
	t_ipsrev int8 DEFAULT 0,
	PRIMARY KEY (no_prix_solde)
);

DROP TRIGGER IF EXISTS ips_revision ON entsol;
CREATE TRIGGER ips_revision BEFORE UPDATE ON entsol FOR EACH ROW EXECUTE PROCEDURE ips_revision();
DROP TRIGGER IF EXISTS ips_revision ON prix_solde;
CREATE TRIGGER ips_revision BEFORE UPDATE ON prix_solde FOR EACH ROW EXECUTE PROCEDURE ips_revision();

-- Date d'un texte 'aaaa-m-j', nulle s'il ne forme pas une date (31 février...) : dates de naissance
-- des clients envoyés aux sites (ipsPusherClient)
CREATE OR REPLACE FUNCTION converttodate(text) RETURNS date AS $$
BEGIN
	RETURN $1::date;
EXCEPTION WHEN others THEN
	RETURN NULL;
END $$ LANGUAGE plpgsql IMMUTABLE;

-- Colonnes que lisent les envois des clients, adresses, commandes, colis et grilles (ipsPusher*)
ALTER TABLE adresses ADD COLUMN IF NOT EXISTS quarantaine int4 DEFAULT 0;
ALTER TABLE membre ADD COLUMN IF NOT EXISTS flag int4 DEFAULT 0;
ALTER TABLE si_entcdecli ADD COLUMN IF NOT EXISTS date_cde_year int4 GENERATED ALWAYS AS (CAST(EXTRACT(YEAR FROM date_cde) AS int4)) STORED;

-- Adresse de facturation de chaque client (une ligne par membre) : son adresse de type facturation (1),
-- sinon celle de sa famille ; les éditions y vont depuis membre (QueriesJoin, InfoTable.Path)
CREATE OR REPLACE VIEW _view_u_adresses_facturation AS
	SELECT m.no_membre, a.no_adresses, a.libelle, a.raisonsociale, a.adresse1, a.adresse2, a.adresse3, a.code_postal, a.ville, a.no_pays, a.tel1, a.fax
	FROM membre AS m
	LEFT JOIN adresses AS a ON (a.no_adresses = COALESCE(
		(SELECT MIN(x.no_adresses) FROM adresses AS x WHERE x.no_membre = m.no_membre AND x.typeadresse = 1),
		(SELECT fc.no_adresses FROM familleclient AS fc WHERE fc.no_familleclient = m.no_familleclient)));
