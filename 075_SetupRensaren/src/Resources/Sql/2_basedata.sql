-- ---------------------------------------------------------------------------
-- Données de base d'une base neuve (pas déployées sur un relais)
-- Numéros internes du site de NUR 0 : compteur << 14, le premier vaut 16384.
-- ---------------------------------------------------------------------------

-- Les scripts sont en UTF-8, quel que soit l'encodage du client psql.
SET client_encoding = 'UTF8';

INSERT INTO pays (no_pays, pays, province, codeiso) VALUES (16384, 'france', '', 'FR');

INSERT INTO monnaies (no_monnaies, nom, symbole, flag, code_int) VALUES (16384, 'euro', '€', 0, 'EUR');

-- Service de réplication maître de la base (réplicateur d'office) ; son numéro est son NUR
-- (RepDaemon.NoReplicateur), 0 comme le site des numéros ci-dessus
INSERT INTO rep_replicateur (no_rep_replicateur, url, port, complete_name, repconf)
	VALUES (0, '127.0.0.1', '3000', 'maître', '<RepRemoteConfig />');

-- Profil par défaut : le setup lui donne le login et le mot de passe saisis
-- (Replicateur.cs, « WHERE no_profil = '16384' »). type_prog 1 = TokenKind.Central.
INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, outside_allowed,
		workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters)
	VALUES (16384, 'admin', 'admin', 1, 1, false,
		'2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '', '');

-- Bibliothèque des éléments d'analyse (EMElementLibrary) : ceux que les planches d'étiquettes
-- clients demandent d'office (051 PlancheEtiquettes), livrés (original = 1)
INSERT INTO mr_element (no_mr_element, uid, type_element, libelle, xml_def, original)
	VALUES (9830401, '{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}', 0, 'Client',
		'<EMSQLElement><UID>{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}</UID><Name fr="Client" /><Title fr="Client" /><NeedRight>false</NeedRight><SQLField><SQLField>ADDSTR(membre.nom, '' '', membre.prenom)</SQLField></SQLField></EMSQLElement>', 1)
	ON CONFLICT (no_mr_element) DO NOTHING;
