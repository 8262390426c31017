-- ---------------------------------------------------------------------------
-- Données de base d'une base neuve (pas déployées sur un relais)
-- Numéros internes du site de NUR 0 : compteur << 14, le premier vaut 16384.
-- ---------------------------------------------------------------------------

-- Les scripts sont en UTF-8, quel que soit l'encodage du client psql.
SET client_encoding = 'UTF8';

INSERT INTO pays (no_pays, pays, province, codeiso) VALUES (16384, 'france', '', 'FR');

INSERT INTO monnaies (no_monnaies, nom, symbole, flag, code_int) VALUES (16384, 'euro', '€', 0, 'EUR');

-- Type de carte standard que tient toute base (009 : le type de carte client par défaut, 16384 quand
-- le paramètre ParamsCarteDefaut est vide), sans avantage : ses options telles que sa fiche les enregistre
INSERT INTO typecarte (no_typecarte, libelle, paramobject) VALUES (16384, 'carte client',
	'<?xml version="1.0" encoding="utf-16"?><SerialiseurOption xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><OptionCarte><ActionCarte>Aucun</ActionCarte><Validite>RelativeCreation</Validite><NbJour>0</NbJour><ScriptDate /><AutoModifValidite>false</AutoModifValidite><Filtre>false</Filtre><DonneeFiltre>&lt;?xml version="1.0" encoding="utf-16"?&gt;&lt;filters quarantine="No" /&gt;</DonneeFiltre><ArtErr>false</ArtErr><Arrondi><BorneArrondis /></Arrondi><GenerationBon>false</GenerationBon><SansRemise>false</SansRemise><SansSolde>false</SansSolde><MessageFin /><AutoEditeEtiq>false</AutoEditeEtiq><FormatCode /><EncodageDefaut>true</EncodageDefaut></OptionCarte></SerialiseurOption>');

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

-- Bibliothèque d'éléments d'analyse (mr_element, type 0 : élément SQL) : les éléments dont les
-- éditions de 051 prennent leurs colonnes (feuille de journée), avec leur requête de libellés
-- (clé, ordre, libellé).
INSERT INTO mr_element (no_mr_element, uid, type_element, libelle, xml_def, original) VALUES
	(83574784, '{6fb488cf-8689-493e-9576-d1826e110612}', 0, 'Vendeur', '<EMSQLElement><UID>{6fb488cf-8689-493e-9576-d1826e110612}</UID><Name fr="Vendeur" /><Title fr="Vendeur" /><Legend fr="" /><SQLGetRowLibs><EMSQLQuery><UID>{519bf021-0f3b-41ea-902b-4ac3310ad7c3}</UID><Name fr="Vendeur" /><SQLQuery>SELECT no_vendeur, '''', CONCAT(UPPER(nom), '' '', INITCAP(prenom)) FROM vendeur</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>detvte.no_vendeur</SQLField></SQLField></EMSQLElement>', 1),
	(83591168, '{d5ec042c-e1fe-4d17-aa07-f356643aed6d}', 0, 'Marque', '<EMSQLElement><UID>{d5ec042c-e1fe-4d17-aa07-f356643aed6d}</UID><Name fr="Marque" /><Title fr="Marque" /><Legend fr="" /><SQLGetRowLibs><EMSQLQuery><UID>{d0285783-41e2-48af-b597-f87634facd44}</UID><Name fr="Marque" /><SQLQuery>SELECT no_marque, '''', UPPER(nom) FROM marque</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>modele.no_marque</SQLField></SQLField></EMSQLElement>', 1),
	(83607552, '{c89dca8f-b44e-46be-ac46-c83b59352965}', 0, 'RFS', '<EMSQLElement><UID>{c89dca8f-b44e-46be-ac46-c83b59352965}</UID><Name fr="RFS" /><Title fr="RFS" /><Legend fr="" /><SQLGetRowLibs><EMSQLQuery><UID>{a4260d07-9418-4aa1-894c-3604a5bf440d}</UID><Name fr="RFS" /><SQLQuery>SELECT no_sous_famille, code_rfs, libelle FROM sous_famille</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>modele.no_sous_famille</SQLField></SQLField></EMSQLElement>', 1),
	(83623936, '{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}', 0, 'Critère', '<EMSQLElement><UID>{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}</UID><Name fr="Critère" /><Title fr="Critère" /><Legend fr="" /><SQLGetRowLibs><EMSQLQuery><UID>{6ea3523a-52cc-419f-9640-221114d3fea5}</UID><Name fr="Critère" /><SQLQuery>SELECT no_critmod, '''', libelle FROM critmod</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>critmod.no_critmod</SQLField></SQLField></EMSQLElement>', 1),
	(83640320, '{e6aba08d-ab2e-4949-9627-bd06008bd7b5}', 0, 'Taille', '<EMSQLElement><UID>{e6aba08d-ab2e-4949-9627-bd06008bd7b5}</UID><Name fr="Taille" /><Title fr="Taille" /><Legend fr="" /><SQLGetRowLibs><EMSQLQuery><UID>{66503acd-cca1-41a2-9fef-5db2ecf41a03}</UID><Name fr="Taille" /><SQLQuery>SELECT no_libtaille, ordre, libelle FROM libtaille</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>article.no_libtaille</SQLField></SQLField></EMSQLElement>', 1);

-- Élément d'analyse livré (EMElementLibrary) que lisent la fiche produit du service web (084) et les éditions
-- photo (051) : le stock de l'article
INSERT INTO mr_element (no_mr_element, uid, type_element, libelle, xml_def, original) VALUES (16384, '{6eb10b31-33ff-4c25-9c69-212e3a27f92d}', 0, 'Stock',
	'<EMSQLElement><UID>{6eb10b31-33ff-4c25-9c69-212e3a27f92d}</UID><Name fr="Stock" /><Title fr="Stock" /><Legend fr="" /><Type>Quantity</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.stock</SQLField></SQLField></EMSQLElement>', 1);

-- Bibliothèque des éléments d'analyse (EMElementLibrary) : ceux que les planches d'étiquettes
-- clients demandent d'office (051 PlancheEtiquettes), livrés (original = 1)
INSERT INTO mr_element (no_mr_element, uid, type_element, libelle, xml_def, original)
	VALUES (9830401, '{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}', 0, 'Client',
		'<EMSQLElement><UID>{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}</UID><Name fr="Client" /><Title fr="Client" /><NeedRight>false</NeedRight><SQLField><SQLField>ADDSTR(membre.nom, '' '', membre.prenom)</SQLField></SQLField></EMSQLElement>', 1)
	ON CONFLICT (no_mr_element) DO NOTHING;

-- Ceux que les planches d'étiquettes articles ajoutent d'office pour leur tri (051 PlancheEtiquettes) : la taille, et le
-- libellé, la référence et la couleur du modèle, avec leur requête de libellés
INSERT INTO mr_element (no_mr_element, uid, type_element, libelle, xml_def, original) VALUES
	(83656704, '{5f546330-d907-4227-9ba5-1980110f9a88}', 0, 'Taille', '<EMSQLElement><UID>{5f546330-d907-4227-9ba5-1980110f9a88}</UID><Name fr="Taille" /><Title fr="Taille" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{22126d71-45fd-4a7b-a175-e45c15d9afc4}</UID><Name fr="Taille" /><SQLQuery>SELECT no_libtaille, ordre, libelle FROM libtaille</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>article.no_libtaille</SQLField></SQLField></EMSQLElement>', 1),
	(83673088, '{15e2e0de-7562-40b4-a1c2-85ad5ead2109}', 0, 'Article', '<EMSQLElement><UID>{15e2e0de-7562-40b4-a1c2-85ad5ead2109}</UID><Name fr="Article" /><Title fr="Article" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{97a8d72b-979b-4cc0-9110-2aa6dafe3b2c}</UID><Name fr="Article" /><SQLQuery>SELECT c.no_critmod, '''', ADDSTR(m.libelle, '' '', ADDSTR(UPPER(m.code_modele), '' '', c.libelle)) FROM critmod AS c LEFT JOIN modele AS m ON (m.no_modele = c.no_modele)</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>critmod.no_critmod</SQLField></SQLField></EMSQLElement>', 1)
	ON CONFLICT (no_mr_element) DO NOTHING;
