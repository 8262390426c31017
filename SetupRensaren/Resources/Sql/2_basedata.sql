-- ---------------------------------------------------------------------------
-- Données de base d'une base neuve (pas déployées sur un relais)
-- Numéros internes du site de NUR 0 : compteur << 14, le premier vaut 16384.
-- ---------------------------------------------------------------------------

-- Les scripts sont en UTF-8, quel que soit l'encodage du client psql.
SET client_encoding = 'UTF8';

-- La Belgique est le pays des villes que crée Base de travail › Zones › Création des villes (027, no_pays 327680)
INSERT INTO pays (no_pays, pays, province, codeiso) VALUES (16384, 'france', '', 'fr-FR'), (327680, 'belgique', '', 'fr-BE');

INSERT INTO monnaies (no_monnaies, nom, symbole, flag, code_int) VALUES (16384, 'euro', '€', 0, '978');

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
-- éditions de 051 prennent leurs colonnes (feuille de journée) et que la fiche produit du service web (084)
-- montre, avec leurs requêtes de libellés (clé, ordre, libellé), sans droit à demander.
INSERT INTO mr_element (no_mr_element, uid, type_element, libelle, xml_def, original) VALUES
	(83574784, '{6fb488cf-8689-493e-9576-d1826e110612}', 0, 'Vendeur', '<EMSQLElement><UID>{6fb488cf-8689-493e-9576-d1826e110612}</UID><Name fr="Vendeur" /><Title fr="Vendeur" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{519bf021-0f3b-41ea-902b-4ac3310ad7c3}</UID><Name fr="Vendeur" /><SQLQuery>SELECT no_vendeur, '''', CONCAT(UPPER(nom), '' '', INITCAP(prenom)) FROM vendeur</SQLQuery></EMSQLQuery><EMSQLQuery><UID>{01f8462e-0a99-4f4a-b86d-458b2903d735}</UID><Name fr="Vendeur" /><SQLQuery>SELECT no_vendeur, code_vendeur, CONCAT(UPPER(nom), '' '', INITCAP(prenom)) FROM vendeur</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>detvte.no_vendeur</SQLField></SQLField></EMSQLElement>', 1),
	(83591168, '{d5ec042c-e1fe-4d17-aa07-f356643aed6d}', 0, 'Marque', '<EMSQLElement><UID>{d5ec042c-e1fe-4d17-aa07-f356643aed6d}</UID><Name fr="Marque" /><Title fr="Marque" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{d0285783-41e2-48af-b597-f87634facd44}</UID><Name fr="Marque" /><SQLQuery>SELECT no_marque, '''', UPPER(nom) FROM marque</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>modele.no_marque</SQLField></SQLField></EMSQLElement>', 1),
	(83607552, '{c89dca8f-b44e-46be-ac46-c83b59352965}', 0, 'RFS', '<EMSQLElement><UID>{c89dca8f-b44e-46be-ac46-c83b59352965}</UID><Name fr="RFS" /><Title fr="RFS" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{a4260d07-9418-4aa1-894c-3604a5bf440d}</UID><Name fr="RFS" /><SQLQuery>SELECT no_sous_famille, code_rfs, libelle FROM sous_famille</SQLQuery></EMSQLQuery><EMSQLQuery><UID>{23869e55-8789-4cb5-8b46-b2567a610161}</UID><Name fr="RFS" /><SQLQuery>SELECT no_sous_famille, code_rfs, ADDSTR(UPPER(code_rfs), ''-'', libelle) FROM sous_famille</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>modele.no_sous_famille</SQLField></SQLField></EMSQLElement>', 1),
	(83623936, '{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}', 0, 'Critère', '<EMSQLElement><UID>{9a3f05c0-389a-45e6-be45-ca2c9b3f42cf}</UID><Name fr="Critère" /><Title fr="Critère" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{6ea3523a-52cc-419f-9640-221114d3fea5}</UID><Name fr="Critère" /><SQLQuery>SELECT no_critmod, '''', libelle FROM critmod</SQLQuery></EMSQLQuery><EMSQLQuery><UID>{80963c1c-55ca-4ea0-afb9-40e8de8be9c4}</UID><Name fr="Critère" /><SQLQuery>SELECT no_critmod, libelle, libelle FROM critmod</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>critmod.no_critmod</SQLField></SQLField></EMSQLElement>', 1),
	(83640320, '{e6aba08d-ab2e-4949-9627-bd06008bd7b5}', 0, 'Taille', '<EMSQLElement><UID>{e6aba08d-ab2e-4949-9627-bd06008bd7b5}</UID><Name fr="Taille" /><Title fr="Taille" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{66503acd-cca1-41a2-9fef-5db2ecf41a03}</UID><Name fr="Taille" /><SQLQuery>SELECT no_libtaille, ordre, libelle FROM libtaille</SQLQuery></EMSQLQuery><EMSQLQuery><UID>{ad8e54f6-5f10-475f-a7c4-03123b95eb46}</UID><Name fr="Ordre" /><SQLQuery>SELECT no_libtaille, ordre, libelle FROM libtaille</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>article.no_libtaille</SQLField></SQLField></EMSQLElement>', 1);

-- Élément d'analyse livré (EMElementLibrary) que lisent la fiche produit du service web (084) et les éditions
-- photo (051) : le stock de l'article
INSERT INTO mr_element (no_mr_element, uid, type_element, libelle, xml_def, original) VALUES (16384, '{6eb10b31-33ff-4c25-9c69-212e3a27f92d}', 0, 'Stock',
	'<EMSQLElement><UID>{6eb10b31-33ff-4c25-9c69-212e3a27f92d}</UID><Name fr="Stock" /><Title fr="Stock" /><Legend fr="" /><Type>Quantity</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.stock</SQLField></SQLField></EMSQLElement>', 1);

-- Éléments d'analyse livrés que nomment la liste des produits du service web (085 PluginDefaults) et les
-- onglets de la fiche produit (084 : informations principales, général, réceptions, ventes, commandes, codes)
INSERT INTO mr_element (no_mr_element, uid, type_element, libelle, xml_def, original) VALUES
	(16385, '{2d3e92f7-a98b-43f0-ba2a-88ceb3d1d0ef}', 0, 'Modèle',
		'<EMSQLElement><UID>{2d3e92f7-a98b-43f0-ba2a-88ceb3d1d0ef}</UID><Name fr="Modèle" /><Title fr="Modèle" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{709f9489-2387-488f-a89c-db3968fb867b}</UID><Name fr="Code" /><SQLQuery>SELECT no_modele, code_modele, UPPER(code_modele) FROM modele</SQLQuery></EMSQLQuery><EMSQLQuery><UID>{839b52a3-f601-4232-8675-25fe31f89590}</UID><Name fr="Libellé" /><SQLQuery>SELECT no_modele, libelle, libelle FROM modele</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>modele.no_modele</SQLField></SQLField></EMSQLElement>', 1),
	(16386, '{e98ee897-7ce9-4908-bd98-659a86f7af8e}', 0, 'Code modèle',
		'<EMSQLElement><UID>{e98ee897-7ce9-4908-bd98-659a86f7af8e}</UID><Name fr="Code modèle" /><Title fr="Code modèle" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{5b0d3c1e-7f42-4a8e-9c61-2d84e0f7a913}</UID><Name fr="Code" /><SQLQuery>SELECT code_modele, code_modele, UPPER(code_modele) FROM modele</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>modele.code_modele</SQLField></SQLField></EMSQLElement>', 1),
	(16387, '{4cb2cdc5-a2f6-43b0-9829-4f7a5faa8df7}', 0, 'Libellé',
		'<EMSQLElement><UID>{4cb2cdc5-a2f6-43b0-9829-4f7a5faa8df7}</UID><Name fr="Libellé" /><Title fr="Libellé" /><Legend fr="" /><Type>Reference</Type><NeedRight>false</NeedRight><SQLField><SQLField>modele.libelle</SQLField></SQLField></EMSQLElement>', 1),
	(16388, '{600698b1-b099-4b82-9c03-c14aa638ecdb}', 0, 'Rayon',
		'<EMSQLElement><UID>{600698b1-b099-4b82-9c03-c14aa638ecdb}</UID><Name fr="Rayon" /><Title fr="Rayon" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{aedf3aad-e759-4e96-a83f-517f853a320a}</UID><Name fr="Rayon" /><SQLQuery>SELECT no_rayon, code_rayon, libelle FROM rayon</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>famille.no_rayon</SQLField></SQLField></EMSQLElement>', 1),
	(16389, '{204db0d9-616e-4f13-88ef-bad35e74c5d1}', 0, 'Famille',
		'<EMSQLElement><UID>{204db0d9-616e-4f13-88ef-bad35e74c5d1}</UID><Name fr="Famille" /><Title fr="Famille" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{6e715f36-ec30-4dda-8b75-545dc089e9b5}</UID><Name fr="Famille" /><SQLQuery>SELECT no_famille, code_rf, libelle FROM famille</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>sous_famille.no_famille</SQLField></SQLField></EMSQLElement>', 1),
	(16390, '{a28ab520-f3c7-4cfe-9e05-06479a77083e}', 0, 'Collection',
		'<EMSQLElement><UID>{a28ab520-f3c7-4cfe-9e05-06479a77083e}</UID><Name fr="Collection" /><Title fr="Collection" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{5916878b-5593-41d1-9cf5-589133281133}</UID><Name fr="Collection" /><SQLQuery>SELECT no_collection, date_debut, libelle FROM collection</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>critmod.no_collection</SQLField></SQLField></EMSQLElement>', 1),
	(16391, '{0b5d5579-b4f5-4042-ade3-e62669d3b13f}', 0, 'Collection du bon',
		'<EMSQLElement><UID>{0b5d5579-b4f5-4042-ade3-e62669d3b13f}</UID><Name fr="Collection du bon" /><Title fr="Collection du bon" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{c6289015-a4c6-4c72-b214-ff6491a5c2b5}</UID><Name fr="Collection" /><SQLQuery>SELECT no_collection, date_debut, libelle FROM collection</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>collection.no_collection</SQLField></SQLField></EMSQLElement>', 1),
	(16392, '{c0c10f6e-1cfb-4841-943b-f1aee1d58d55}', 0, 'Catégorie 1',
		'<EMSQLElement><UID>{c0c10f6e-1cfb-4841-943b-f1aee1d58d55}</UID><Name fr="Catégorie 1" /><Title fr="Catégorie 1" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{9e798faf-48c1-4c51-aa79-facd63a094b7}</UID><Name fr="Catégorie 1" /><SQLQuery>SELECT no_categorie1, libelle, libelle FROM categorie1</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>modele.no_categorie1</SQLField></SQLField></EMSQLElement>', 1),
	(16393, '{5c7af48a-3dde-4d10-8252-51a26c4c062a}', 0, 'Catégorie 2',
		'<EMSQLElement><UID>{5c7af48a-3dde-4d10-8252-51a26c4c062a}</UID><Name fr="Catégorie 2" /><Title fr="Catégorie 2" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{d8db105a-9127-4644-b9f1-95cb375a98c4}</UID><Name fr="Catégorie 2" /><SQLQuery>SELECT no_categorie2, libelle, libelle FROM categorie2</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>modele.no_categorie2</SQLField></SQLField></EMSQLElement>', 1),
	(16394, '{fce0c47e-1cfb-4f11-a7d8-d7d0c4240a74}', 0, 'Catégorie 3',
		'<EMSQLElement><UID>{fce0c47e-1cfb-4f11-a7d8-d7d0c4240a74}</UID><Name fr="Catégorie 3" /><Title fr="Catégorie 3" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{56e1caae-d2b7-4565-8b41-92b6e85d85c6}</UID><Name fr="Catégorie 3" /><SQLQuery>SELECT no_categorie3, libelle, libelle FROM categorie3</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>modele.no_categorie3</SQLField></SQLField></EMSQLElement>', 1),
	(16395, '{73495368-4b9f-4765-85ef-7f14b39b47e9}', 0, 'Catégorie 4',
		'<EMSQLElement><UID>{73495368-4b9f-4765-85ef-7f14b39b47e9}</UID><Name fr="Catégorie 4" /><Title fr="Catégorie 4" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{c8e55bb2-9de4-4597-bafa-61c377887193}</UID><Name fr="Catégorie 4" /><SQLQuery>SELECT no_categorie4, libelle, libelle FROM categorie4</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>modele.no_categorie4</SQLField></SQLField></EMSQLElement>', 1),
	(16396, '{9f4a9d72-5a32-42d0-bd90-dbb8f54545a6}', 0, 'Magasin',
		'<EMSQLElement><UID>{9f4a9d72-5a32-42d0-bd90-dbb8f54545a6}</UID><Name fr="Magasin" /><Title fr="Magasin" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{13f24ae4-f89f-4190-ad40-dc7a1efc9c11}</UID><Name fr="Magasin" /><SQLQuery>SELECT no_magasin, code_magasin, nom FROM magasin</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>article.no_magasin</SQLField></SQLField></EMSQLElement>', 1),
	(16397, '{9b4351b5-cd33-4393-8609-673e84c6427e}', 0, 'Prix de vente',
		'<EMSQLElement><UID>{9b4351b5-cd33-4393-8609-673e84c6427e}</UID><Name fr="Prix de vente" /><Title fr="Prix de vente" /><Legend fr="" /><Type>UnitPrice</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.pva</SQLField></SQLField></EMSQLElement>', 1),
	(16398, '{1dec8db2-a658-4d51-ab9f-78f51f4cec13}', 0, 'Prix d''achat',
		'<EMSQLElement><UID>{1dec8db2-a658-4d51-ab9f-78f51f4cec13}</UID><Name fr="Prix d''achat" /><Title fr="Prix d''achat" /><Legend fr="" /><Type>UnitPrice</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.pa</SQLField></SQLField></EMSQLElement>', 1),
	(16399, '{c95c909a-74ef-41bb-abf9-cbf85dffd731}', 0, 'Réception',
		'<EMSQLElement><UID>{c95c909a-74ef-41bb-abf9-cbf85dffd731}</UID><Name fr="Réception" /><Title fr="Réception" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{3d5a7661-bf8e-4364-91fe-e1b74c07112e}</UID><Name fr="Réception" /><SQLQuery>SELECT no_entmvt, date_ent, libelle FROM entmvt</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>entmvt.no_entmvt</SQLField></SQLField></EMSQLElement>', 1),
	(16400, '{550bfe48-980b-4c7c-87cc-194be0a77950}', 0, 'Date de réception',
		'<EMSQLElement><UID>{550bfe48-980b-4c7c-87cc-194be0a77950}</UID><Name fr="Date de réception" /><Title fr="Date de réception" /><Legend fr="" /><Type>Date</Type><NeedRight>false</NeedRight><SQLField><SQLField>entmvt.date_ent</SQLField></SQLField></EMSQLElement>', 1),
	(16401, '{370048d7-d308-4056-bd88-e51d2bf5512e}', 0, 'Quantité reçue',
		'<EMSQLElement><UID>{370048d7-d308-4056-bd88-e51d2bf5512e}</UID><Name fr="Quantité reçue" /><Title fr="Quantité reçue" /><Legend fr="" /><Type>Quantity</Type><NeedRight>false</NeedRight><SQLField><SQLField>detmvt.qt_liv</SQLField></SQLField></EMSQLElement>', 1),
	(16402, '{86c0117d-a1d7-4fcb-960f-c174a6b98706}', 0, 'Date de vente',
		'<EMSQLElement><UID>{86c0117d-a1d7-4fcb-960f-c174a6b98706}</UID><Name fr="Date de vente" /><Title fr="Date de vente" /><Legend fr="" /><Type>Date</Type><NeedRight>false</NeedRight><SQLField><SQLField>entvte.date_vte</SQLField></SQLField></EMSQLElement>', 1),
	(16403, '{c4a0d0a6-a518-4e7a-8ec3-5a3489f7de9f}', 0, 'Caisse',
		'<EMSQLElement><UID>{c4a0d0a6-a518-4e7a-8ec3-5a3489f7de9f}</UID><Name fr="Caisse" /><Title fr="Caisse" /><Legend fr="" /><Type>Reference</Type><NeedRight>false</NeedRight><SQLField><SQLField>entvte.caisse</SQLField></SQLField></EMSQLElement>', 1),
	(16404, '{76b0a593-7488-45f0-b664-c1c3964ee929}', 0, 'Ticket',
		'<EMSQLElement><UID>{76b0a593-7488-45f0-b664-c1c3964ee929}</UID><Name fr="Ticket" /><Title fr="Ticket" /><Legend fr="" /><Type>Reference</Type><NeedRight>false</NeedRight><SQLField><SQLField>(ligvte.n_debit &gt;&gt; 14)</SQLField></SQLField></EMSQLElement>', 1),
	(16405, '{f963605a-c57f-4639-b1d2-81a885171daa}', 0, 'Montant',
		'<EMSQLElement><UID>{f963605a-c57f-4639-b1d2-81a885171daa}</UID><Name fr="Montant" /><Title fr="Montant" /><Legend fr="" /><Type>Money</Type><NeedRight>false</NeedRight><SQLField><SQLField>detvte.pvt</SQLField></SQLField></EMSQLElement>', 1),
	(16406, '{7b42374d-29c6-465b-8c77-9960f0d3653f}', 0, 'Client',
		'<EMSQLElement><UID>{7b42374d-29c6-465b-8c77-9960f0d3653f}</UID><Name fr="Client" /><Title fr="Client" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{306f6d62-cb53-4f4d-bc80-d72a7b9ad8c1}</UID><Name fr="Client" /><SQLQuery>SELECT no_membre, nom, ADDSTR(nom, '' '', prenom) FROM membre</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>carte.no_membre</SQLField></SQLField></EMSQLElement>', 1),
	(16407, '{7d6c1b8a-365f-44c2-8d30-ae56d0c9b164}', 0, 'Quantité vendue',
		'<EMSQLElement><UID>{7d6c1b8a-365f-44c2-8d30-ae56d0c9b164}</UID><Name fr="Quantité vendue" /><Title fr="Quantité vendue" /><Legend fr="" /><Type>Quantity</Type><NeedRight>false</NeedRight><SQLField><SQLField>detvte.qt_vte</SQLField></SQLField></EMSQLElement>', 1),
	(16408, '{348f43e5-f6f3-4a66-8a79-8ad189873b47}', 0, 'Type de commande',
		'<EMSQLElement><UID>{348f43e5-f6f3-4a66-8a79-8ad189873b47}</UID><Name fr="Type de commande" /><Title fr="Type de commande" /><Legend fr="" /><EnumCodedType>DalvaFen.TypeCde, Rensaren.Core</EnumCodedType><Type>Enum</Type><NeedRight>false</NeedRight><SQLField><SQLField>entcde.flag_type</SQLField></SQLField></EMSQLElement>', 1),
	(16409, '{dc33f988-e3d9-4283-ab79-eb596556ab11}', 0, 'Date de commande',
		'<EMSQLElement><UID>{dc33f988-e3d9-4283-ab79-eb596556ab11}</UID><Name fr="Date de commande" /><Title fr="Date de commande" /><Legend fr="" /><Type>Date</Type><NeedRight>false</NeedRight><SQLField><SQLField>entcde.date_ent</SQLField></SQLField></EMSQLElement>', 1),
	(16410, '{0e47c20a-c221-4df6-b684-3e9c5fa2c47e}', 0, 'Commande',
		'<EMSQLElement><UID>{0e47c20a-c221-4df6-b684-3e9c5fa2c47e}</UID><Name fr="Commande" /><Title fr="Commande" /><Legend fr="" /><Type>CodeBon</Type><NeedRight>false</NeedRight><SQLField><SQLField>entcde.code_ent</SQLField></SQLField></EMSQLElement>', 1),
	(16411, '{62dcb4b3-89ff-4b0e-9d30-63fc4976cd9d}', 0, 'Quantité commandée',
		'<EMSQLElement><UID>{62dcb4b3-89ff-4b0e-9d30-63fc4976cd9d}</UID><Name fr="Quantité commandée" /><Title fr="Quantité commandée" /><Legend fr="" /><Type>Quantity</Type><NeedRight>false</NeedRight><SQLField><SQLField>detcde.qt_cde</SQLField></SQLField></EMSQLElement>', 1),
	(16412, '{126866e1-ff25-438b-ab58-d1346fdf74bf}', 0, 'Quantité livrée',
		'<EMSQLElement><UID>{126866e1-ff25-438b-ab58-d1346fdf74bf}</UID><Name fr="Quantité livrée" /><Title fr="Quantité livrée" /><Legend fr="" /><Type>Quantity</Type><NeedRight>false</NeedRight><SQLField><SQLField>detcde.qt_liv</SQLField></SQLField></EMSQLElement>', 1),
	(16413, '{b15530a6-7f3f-44d1-9441-0a55fcdc7db9}', 0, 'Quantité annulée',
		'<EMSQLElement><UID>{b15530a6-7f3f-44d1-9441-0a55fcdc7db9}</UID><Name fr="Quantité annulée" /><Title fr="Quantité annulée" /><Legend fr="" /><Type>Quantity</Type><NeedRight>false</NeedRight><SQLField><SQLField>detcde.qt_ann</SQLField></SQLField></EMSQLElement>', 1),
	(16414, '{484e65c8-b158-4ea5-b8eb-5c5132d6795b}', 0, 'Reste à livrer',
		'<EMSQLElement><UID>{484e65c8-b158-4ea5-b8eb-5c5132d6795b}</UID><Name fr="Reste à livrer" /><Title fr="Reste à livrer" /><Legend fr="" /><Type>Quantity</Type><NeedRight>false</NeedRight><SQLField><SQLField>(detcde.qt_cde - detcde.qt_liv - detcde.qt_ann)</SQLField></SQLField></EMSQLElement>', 1);

-- Ceux que nomment encore le choix des produits et celui des magasins du service web (085 PluginDefaults : photo,
-- coloris, prix d'achat ; photo, nom, ville et société du magasin) et les onglets de la fiche produit (084 : en-tête,
-- général et détails par magasin et par taille, réceptions, codes articles et leurs niveaux de prix) ; la performance,
-- le pourcentage de soldes et la valeur du stock sont des calculs (type 1) sur les quantités et montants de l'article.
INSERT INTO mr_element (no_mr_element, uid, type_element, libelle, xml_def, original) VALUES
	(16415, '{f1636086-1128-41be-8211-2c614b4ac796}', 0, 'Photo',
		'<EMSQLElement><UID>{f1636086-1128-41be-8211-2c614b4ac796}</UID><Name fr="Photo" /><Title fr="Photo" /><Legend fr="" /><Type>RefPhoto</Type><NeedRight>false</NeedRight><SQLField><SQLField>critmod.no_sequencephoto</SQLField></SQLField></EMSQLElement>', 1),
	(16416, '{eaee7022-c0e3-4fe5-9895-a33406827db6}', 0, 'Coloris',
		'<EMSQLElement><UID>{eaee7022-c0e3-4fe5-9895-a33406827db6}</UID><Name fr="Coloris" /><Title fr="Coloris" /><Legend fr="" /><Type>Reference</Type><NeedRight>false</NeedRight><SQLField><SQLField>critmod.libelle</SQLField></SQLField></EMSQLElement>', 1),
	(16417, '{2e383fe6-df6f-43d0-9ca5-f5aa76bbbd62}', 0, 'Première livraison',
		'<EMSQLElement><UID>{2e383fe6-df6f-43d0-9ca5-f5aa76bbbd62}</UID><Name fr="Première livraison" /><Title fr="Première livraison" /><Legend fr="" /><Type>Date</Type><NeedRight>false</NeedRight><SQLField><SQLField>critmod.premiere_date_liv</SQLField></SQLField></EMSQLElement>', 1),
	(16418, '{f0855dea-2e44-484b-a5c3-ac14d38603bd}', 0, 'Saison',
		'<EMSQLElement><UID>{f0855dea-2e44-484b-a5c3-ac14d38603bd}</UID><Name fr="Saison" /><Title fr="Saison" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{723d69dd-1ff7-4ec7-a94a-137c2f585647}</UID><Name fr="Saison" /><SQLQuery>SELECT no_saison, libelle, libelle FROM saison</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>critmod.no_saison</SQLField></SQLField></EMSQLElement>', 1),
	(16419, '{3bfae55f-ffb7-4f30-b3fa-97c0385fbc87}', 0, 'Photo du magasin',
		'<EMSQLElement><UID>{3bfae55f-ffb7-4f30-b3fa-97c0385fbc87}</UID><Name fr="Photo du magasin" /><Title fr="Photo du magasin" /><Legend fr="" /><Type>RefPhoto</Type><NeedRight>false</NeedRight><SQLField><SQLField>magasin.no_sequencephoto</SQLField></SQLField></EMSQLElement>', 1),
	(16420, '{747933fc-2289-4883-a0d9-eb5e5518ecb6}', 0, 'Nom du magasin',
		'<EMSQLElement><UID>{747933fc-2289-4883-a0d9-eb5e5518ecb6}</UID><Name fr="Nom du magasin" /><Title fr="Nom du magasin" /><Legend fr="" /><Type>Reference</Type><NeedRight>false</NeedRight><SQLField><SQLField>magasin.nom</SQLField></SQLField></EMSQLElement>', 1),
	(16421, '{03c47d5c-99bf-4096-a07e-450c426b4fe8}', 0, 'Ville',
		'<EMSQLElement><UID>{03c47d5c-99bf-4096-a07e-450c426b4fe8}</UID><Name fr="Ville" /><Title fr="Ville" /><Legend fr="" /><Type>Reference</Type><NeedRight>false</NeedRight><SQLField><SQLField>magasin.ville</SQLField></SQLField></EMSQLElement>', 1),
	(16422, '{1054f87f-f804-479a-b652-8265f9012843}', 0, 'Société',
		'<EMSQLElement><UID>{1054f87f-f804-479a-b652-8265f9012843}</UID><Name fr="Société" /><Title fr="Société" /><Legend fr="" /><Type>Reference</Type><NeedRight>false</NeedRight><SQLField><SQLField>societe.nom</SQLField></SQLField></EMSQLElement>', 1),
	(16423, '{101809c7-93b3-4014-b4d3-a22ebe4418c0}', 0, 'Prix d''achat HT',
		'<EMSQLElement><UID>{101809c7-93b3-4014-b4d3-a22ebe4418c0}</UID><Name fr="Prix d''achat HT" /><Title fr="Prix d''achat HT" /><Legend fr="" /><Type>UnitPrice</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.pa</SQLField></SQLField></EMSQLElement>', 1),
	(16424, '{32577b55-a35b-4ca2-8783-3d6949a3cdaf}', 0, 'Multiplicateur',
		'<EMSQLElement><UID>{32577b55-a35b-4ca2-8783-3d6949a3cdaf}</UID><Name fr="Multiplicateur" /><Title fr="Multiplicateur" /><Legend fr="Prix de vente / prix d''achat HT" /><Type>Multiplic</Type><NeedRight>false</NeedRight><SQLField><SQLField>sdiv(MIN(article.pva), MIN(article.pa))</SQLField></SQLField></EMSQLElement>', 1),
	(16425, '{09a54ffa-e053-4a32-9b59-d722cb39954f}', 0, 'Coefficient de sortie',
		'<EMSQLElement><UID>{09a54ffa-e053-4a32-9b59-d722cb39954f}</UID><Name fr="Coefficient de sortie" /><Title fr="Coefficient de sortie" /><Legend fr="CA net TTC / PA HT" /><Type>Multiplic</Type><NeedRight>false</NeedRight><SQLField><SQLField>sdiv(SUM(article.canet), SUM(article.paht))</SQLField></SQLField></EMSQLElement>', 1),
	(16426, '{01c77593-e4d9-45a5-9514-0f7e3cb88b9d}', 0, 'Stock début',
		'<EMSQLElement><UID>{01c77593-e4d9-45a5-9514-0f7e3cb88b9d}</UID><Name fr="Stock début" /><Title fr="Stock début" /><Legend fr="" /><Type>Quantity</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.std</SQLField></SQLField></EMSQLElement>', 1),
	(16427, '{c614b8a1-64a8-4503-ae90-cae1ac3bbe32}', 0, 'Commandes',
		'<EMSQLElement><UID>{c614b8a1-64a8-4503-ae90-cae1ac3bbe32}</UID><Name fr="Commandes" /><Title fr="Commandes" /><Legend fr="" /><Type>Quantity</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.cde</SQLField></SQLField></EMSQLElement>', 1),
	(16428, '{69adc480-c907-4ae9-8823-fbb0133f0595}', 0, 'Réceptions',
		'<EMSQLElement><UID>{69adc480-c907-4ae9-8823-fbb0133f0595}</UID><Name fr="Réceptions" /><Title fr="Réceptions" /><Legend fr="" /><Type>Quantity</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.qlv</SQLField></SQLField></EMSQLElement>', 1),
	(16429, '{e9e8d836-ca6b-4b26-bd82-b1d0cf1a251d}', 0, 'Ventes',
		'<EMSQLElement><UID>{e9e8d836-ca6b-4b26-bd82-b1d0cf1a251d}</UID><Name fr="Ventes" /><Title fr="Ventes" /><Legend fr="" /><Type>Quantity</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.qvt</SQLField></SQLField></EMSQLElement>', 1),
	(16430, '{e52c4fa1-6d7a-46a7-9136-adbaf69bdfec}', 0, 'Ventes soldées',
		'<EMSQLElement><UID>{e52c4fa1-6d7a-46a7-9136-adbaf69bdfec}</UID><Name fr="Ventes soldées" /><Title fr="Ventes soldées" /><Legend fr="" /><Type>Quantity</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.qvs</SQLField></SQLField></EMSQLElement>', 1),
	(16431, '{520612a4-d00d-4ee4-be55-9739fe3f41de}', 0, 'Transferts +',
		'<EMSQLElement><UID>{520612a4-d00d-4ee4-be55-9739fe3f41de}</UID><Name fr="Transferts +" /><Title fr="Transferts +" /><Legend fr="" /><Type>Quantity</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.qrc</SQLField></SQLField></EMSQLElement>', 1),
	(16432, '{873c841d-5ecf-4312-a4e8-697f157d0ea1}', 0, 'Transferts -',
		'<EMSQLElement><UID>{873c841d-5ecf-4312-a4e8-697f157d0ea1}</UID><Name fr="Transferts -" /><Title fr="Transferts -" /><Legend fr="" /><Type>Quantity</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.qrd</SQLField></SQLField></EMSQLElement>', 1),
	(16433, '{ee6316bd-6a8c-4bee-b803-6b2f093ccedf}', 0, 'Stock d''alerte',
		'<EMSQLElement><UID>{ee6316bd-6a8c-4bee-b803-6b2f093ccedf}</UID><Name fr="Stock d''alerte" /><Title fr="Stock d''alerte" /><Legend fr="" /><Type>Quantity</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.qsm</SQLField></SQLField></EMSQLElement>', 1),
	(16434, '{9a5cd0dd-05ba-400e-89be-c2b7196fdb6c}', 0, 'Commandes clients en cours',
		'<EMSQLElement><UID>{9a5cd0dd-05ba-400e-89be-c2b7196fdb6c}</UID><Name fr="Commandes clients en cours" /><Title fr="Commandes clients en cours" /><Legend fr="" /><Type>Quantity</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.qrev</SQLField></SQLField></EMSQLElement>', 1),
	(16435, '{030f91b5-a7bc-4122-af79-7389a7ca9497}', 0, 'Dernière date de vente',
		'<EMSQLElement><UID>{030f91b5-a7bc-4122-af79-7389a7ca9497}</UID><Name fr="Dernière date de vente" /><Title fr="Dernière date de vente" /><Legend fr="" /><Type>Date</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.derniere_date_vte</SQLField></SQLField></EMSQLElement>', 1),
	(16436, '{83097725-ed0a-4793-976e-4009db78cd19}', 0, 'CA net TTC',
		'<EMSQLElement><UID>{83097725-ed0a-4793-976e-4009db78cd19}</UID><Name fr="CA net TTC" /><Title fr="CA net TTC" /><Legend fr="" /><Type>Money</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.canet</SQLField></SQLField></EMSQLElement>', 1),
	(16437, '{1a01599b-ad2f-479c-9d69-029a33e31d08}', 0, 'CA théorique',
		'<EMSQLElement><UID>{1a01599b-ad2f-479c-9d69-029a33e31d08}</UID><Name fr="CA théorique" /><Title fr="CA théorique" /><Legend fr="" /><Type>Money</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.catheo</SQLField></SQLField></EMSQLElement>', 1),
	(16438, '{dcecab28-3815-4fa6-a0a7-80f4707cdf34}', 0, 'Taille',
		'<EMSQLElement><UID>{dcecab28-3815-4fa6-a0a7-80f4707cdf34}</UID><Name fr="Taille" /><Title fr="Taille" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{0c272b8e-9f4f-4c1c-8dbc-49e5815c9965}</UID><Name fr="Taille" /><SQLQuery>SELECT no_libtaille, ordre, libelle FROM libtaille</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>libtaille.no_libtaille</SQLField></SQLField></EMSQLElement>', 1),
	(16439, '{5cf0860b-1961-4e72-8834-eafc36a294ac}', 0, 'Type de réception',
		'<EMSQLElement><UID>{5cf0860b-1961-4e72-8834-eafc36a294ac}</UID><Name fr="Type de réception" /><Title fr="Type de réception" /><Legend fr="" /><EnumCodedType>DalvaFen.TypeMvt, Rensaren.Core</EnumCodedType><Type>Enum</Type><NeedRight>false</NeedRight><SQLField><SQLField>entmvt.flag_type</SQLField></SQLField></EMSQLElement>', 1),
	(16440, '{300ddc16-95cc-4d9c-a33e-1933b7e2c985}', 0, 'Ligne',
		'<EMSQLElement><UID>{300ddc16-95cc-4d9c-a33e-1933b7e2c985}</UID><Name fr="Ligne" /><Title fr="Ligne" /><Legend fr="" /><Type>Reference</Type><NeedRight>false</NeedRight><SQLField><SQLField>ligmvt.code_ligne</SQLField></SQLField></EMSQLElement>', 1),
	(16441, '{4199a838-3fb5-4bbc-9536-466e52c6e62f}', 0, 'Code',
		'<EMSQLElement><UID>{4199a838-3fb5-4bbc-9536-466e52c6e62f}</UID><Name fr="Code" /><Title fr="Code" /><Legend fr="" /><Type>Reference</Type><NeedRight>false</NeedRight><SQLField><SQLField>code.code</SQLField></SQLField></EMSQLElement>', 1),
	(16442, '{e113bee5-8215-44ed-84d2-cc9159119c84}', 0, 'Prix de vente B',
		'<EMSQLElement><UID>{e113bee5-8215-44ed-84d2-cc9159119c84}</UID><Name fr="Prix de vente B" /><Title fr="Prix de vente B" /><Legend fr="" /><Type>UnitPrice</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.pvb</SQLField></SQLField></EMSQLElement>', 1),
	(16443, '{e9558213-e970-4e9b-a7cc-7efa976d2df2}', 0, 'Prix de vente C',
		'<EMSQLElement><UID>{e9558213-e970-4e9b-a7cc-7efa976d2df2}</UID><Name fr="Prix de vente C" /><Title fr="Prix de vente C" /><Legend fr="" /><Type>UnitPrice</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.pvc</SQLField></SQLField></EMSQLElement>', 1),
	(16444, '{b0b64617-9457-4ecd-9e35-ff07c266262d}', 0, 'Prix de vente D',
		'<EMSQLElement><UID>{b0b64617-9457-4ecd-9e35-ff07c266262d}</UID><Name fr="Prix de vente D" /><Title fr="Prix de vente D" /><Legend fr="" /><Type>UnitPrice</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.pvd</SQLField></SQLField></EMSQLElement>', 1),
	(16445, '{d8ddffd3-3f85-4374-a842-e006302488ed}', 0, 'Prix de vente E',
		'<EMSQLElement><UID>{d8ddffd3-3f85-4374-a842-e006302488ed}</UID><Name fr="Prix de vente E" /><Title fr="Prix de vente E" /><Legend fr="" /><Type>UnitPrice</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.pve</SQLField></SQLField></EMSQLElement>', 1),
	(16446, '{6750627e-f4a4-43cb-80db-6e195a7db089}', 0, 'Prix de vente F',
		'<EMSQLElement><UID>{6750627e-f4a4-43cb-80db-6e195a7db089}</UID><Name fr="Prix de vente F" /><Title fr="Prix de vente F" /><Legend fr="" /><Type>UnitPrice</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.pvf</SQLField></SQLField></EMSQLElement>', 1),
	(16447, '{9d23f717-a593-469e-945b-07a5d85d1b76}', 0, 'Prix de vente soldé',
		'<EMSQLElement><UID>{9d23f717-a593-469e-945b-07a5d85d1b76}</UID><Name fr="Prix de vente soldé" /><Title fr="Prix de vente soldé" /><Legend fr="" /><Type>UnitPrice</Type><NeedRight>false</NeedRight><SQLField><SQLField>returnsolde(article.no_article, CURRENT_DATE, true, false, true, true, '''')</SQLField></SQLField></EMSQLElement>', 1),
	(16448, '{fff84c38-5479-4ab0-b1fb-a2945fdd2a00}', 0, 'Prix de vente promotionnel',
		'<EMSQLElement><UID>{fff84c38-5479-4ab0-b1fb-a2945fdd2a00}</UID><Name fr="Prix de vente promotionnel" /><Title fr="Prix de vente promotionnel" /><Legend fr="" /><Type>UnitPrice</Type><NeedRight>false</NeedRight><SQLField><SQLField>returnsolde(article.no_article, CURRENT_DATE, false, true, true, true, '''')</SQLField></SQLField></EMSQLElement>', 1),
	(16449, '{0ebc0fe5-455d-432d-9148-2129ec5d5a28}', 0, 'Premier prix d''achat',
		'<EMSQLElement><UID>{0ebc0fe5-455d-432d-9148-2129ec5d5a28}</UID><Name fr="Premier prix d''achat" /><Title fr="Premier prix d''achat" /><Legend fr="" /><Type>UnitPrice</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.premier_pa</SQLField></SQLField></EMSQLElement>', 1),
	(16450, '{607b64db-95e3-4b8d-bb0e-1524f862d8a0}', 1, 'Performance',
		'<EMOperationElement><UID>{607b64db-95e3-4b8d-bb0e-1524f862d8a0}</UID><Name fr="Performance" /><Title fr="Performance" /><Legend fr="Quantité vendue / (quantité en stock + quantité vendue)" /><Type>Percentage</Type><NeedRight>false</NeedRight><Formula>SDIV({{e9e8d836-ca6b-4b26-bd82-b1d0cf1a251d}/Sum}, {{6eb10b31-33ff-4c25-9c69-212e3a27f92d}/Sum} + {{e9e8d836-ca6b-4b26-bd82-b1d0cf1a251d}/Sum})</Formula><FormulaHandleNull>false</FormulaHandleNull></EMOperationElement>', 1),
	(16451, '{06129ef3-ab6e-4690-8d8c-fdf8c9b20ac7}', 1, 'Pourcentage de soldes',
		'<EMOperationElement><UID>{06129ef3-ab6e-4690-8d8c-fdf8c9b20ac7}</UID><Name fr="Pourcentage de soldes" /><Title fr="Pourcentage de soldes" /><Legend fr="1 - CA net TTC / CA théorique" /><Type>Percentage</Type><NeedRight>false</NeedRight><Formula>SDIV({{1a01599b-ad2f-479c-9d69-029a33e31d08}/Sum} - {{83097725-ed0a-4793-976e-4009db78cd19}/Sum}, {{1a01599b-ad2f-479c-9d69-029a33e31d08}/Sum})</Formula><FormulaHandleNull>false</FormulaHandleNull></EMOperationElement>', 1),
	(16452, '{623804c8-9f54-44dc-8234-d997245dd7f1}', 1, 'Valeur du stock',
		'<EMOperationElement><UID>{623804c8-9f54-44dc-8234-d997245dd7f1}</UID><Name fr="Valeur du stock" /><Title fr="Valeur du stock" /><Legend fr="Stock × prix d''achat HT" /><Type>Money</Type><NeedRight>false</NeedRight><Formula>{{b7e51d0a-3c64-4f2e-9a18-5d7c2e90f4b6}/Sum}</Formula><FormulaHandleNull>false</FormulaHandleNull></EMOperationElement>', 1),
	(16453, '{b7e51d0a-3c64-4f2e-9a18-5d7c2e90f4b6}', 0, 'Stock au prix d''achat HT',
		'<EMSQLElement><UID>{b7e51d0a-3c64-4f2e-9a18-5d7c2e90f4b6}</UID><Name fr="Stock au prix d''achat HT" /><Title fr="Stock au prix d''achat HT" /><Legend fr="" /><Type>Money</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.stock * article.pa</SQLField></SQLField></EMSQLElement>', 1);

-- Bibliothèque des éléments d'analyse (EMElementLibrary) : ceux que les planches d'étiquettes
-- clients demandent d'office (051 PlancheEtiquettes), livrés (original = 1)
INSERT INTO mr_element (no_mr_element, uid, type_element, libelle, xml_def, original)
	VALUES (9830401, '{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}', 0, 'Client',
		'<EMSQLElement><UID>{ddf7a3a6-8d68-47f6-99c0-41ffdb47ef61}</UID><Name fr="Client" /><Title fr="Client" /><NeedRight>false</NeedRight><SQLField><SQLField>ADDSTR(membre.nom, '' '', membre.prenom)</SQLField></SQLField></EMSQLElement>', 1)
	ON CONFLICT (no_mr_element) DO NOTHING;

-- Les catégories « sans catégorie » (16384) qu'un modèle prend quand son import n'en donne pas (057 IModele)
INSERT INTO categorie1 (no_categorie1, libelle) VALUES (16384, '') ON CONFLICT DO NOTHING;
INSERT INTO categorie2 (no_categorie2, libelle) VALUES (16384, '') ON CONFLICT DO NOTHING;
INSERT INTO categorie3 (no_categorie3, libelle) VALUES (16384, '') ON CONFLICT DO NOTHING;
INSERT INTO categorie4 (no_categorie4, libelle) VALUES (16384, '') ON CONFLICT DO NOTHING;

-- Ceux que les planches d'étiquettes articles ajoutent d'office pour leur tri (051 PlancheEtiquettes) : la taille, et le
-- libellé, la référence et la couleur du modèle, avec leur requête de libellés
INSERT INTO mr_element (no_mr_element, uid, type_element, libelle, xml_def, original) VALUES
	(83656704, '{5f546330-d907-4227-9ba5-1980110f9a88}', 0, 'Taille', '<EMSQLElement><UID>{5f546330-d907-4227-9ba5-1980110f9a88}</UID><Name fr="Taille" /><Title fr="Taille" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{22126d71-45fd-4a7b-a175-e45c15d9afc4}</UID><Name fr="Taille" /><SQLQuery>SELECT no_libtaille, ordre, libelle FROM libtaille</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>article.no_libtaille</SQLField></SQLField></EMSQLElement>', 1),
	(83673088, '{15e2e0de-7562-40b4-a1c2-85ad5ead2109}', 0, 'Article', '<EMSQLElement><UID>{15e2e0de-7562-40b4-a1c2-85ad5ead2109}</UID><Name fr="Article" /><Title fr="Article" /><Legend fr="" /><NeedRight>false</NeedRight><SQLGetRowLibs><EMSQLQuery><UID>{97a8d72b-979b-4cc0-9110-2aa6dafe3b2c}</UID><Name fr="Article" /><SQLQuery>SELECT c.no_critmod, '''', ADDSTR(m.libelle, '' '', ADDSTR(UPPER(m.code_modele), '' '', c.libelle)) FROM critmod AS c LEFT JOIN modele AS m ON (m.no_modele = c.no_modele)</SQLQuery></EMSQLQuery></SQLGetRowLibs><SQLField><SQLField>critmod.no_critmod</SQLField></SQLField></EMSQLElement>', 1)
	ON CONFLICT (no_mr_element) DO NOTHING;
