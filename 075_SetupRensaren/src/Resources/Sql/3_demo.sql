-- ---------------------------------------------------------------------------
-- Données de démonstration : un petit magasin, un profil par type de poste
-- (IOLicence.TokenKind : 0 caisse, 1 central, 2 gestion, 3 console, 4 showroom,
-- 5 consultation, 6 négoce ; le central est le profil par défaut 16384).
-- Aucune licence ni aucun jeton.
-- ---------------------------------------------------------------------------

-- Les scripts sont en UTF-8, quel que soit l'encodage du client psql.
SET client_encoding = 'UTF8';

INSERT INTO societe (no_societe, nom, adresse1, code_postal, ville, tel1, siret, date_exercice, ordrecheque, no_pays)
	VALUES (16384, 'société de démonstration', '1 rue de la démonstration', '75001', 'paris', '0100000000',
		'00000000000000', '2026-01-01', 'société de démonstration', 16384);

INSERT INTO magasin (no_magasin, code_magasin, nom, adresse1, code_postal, ville, tel1,
		no_pays, no_monnaies, no_double_monnaie, no_societe, t_nomsociete, t_symbole)
	VALUES (16384, 1, 'magasin de démonstration', '1 rue de la démonstration', '75001', 'paris', '0100000000',
		16384, 16384, 16384, 16384, 'société de démonstration', '€');

UPDATE rep_replicateur SET no_magasin = 16384 WHERE no_rep_replicateur = 0;

UPDATE profil SET no_magasin = 16384 WHERE no_profil = 16384;

-- Droits tels que la fiche du profil les enregistre (LanveTo.UserRightsControl) : toujours ceux
-- sans description (0 aucun droit requis, 1 connecté, 2, 334) ; la gestion peut aussi modifier les
-- profils (4).
INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, outside_allowed,
		workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin)
	VALUES
	(32768, 'caisse', 'demo', 0, 1, false, '2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,334', '', 16384),
	(49152, 'gestion', 'demo', 2, 1, false, '2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,4,334', '', 16384),
	(65536, 'console', 'demo', 3, 1, false, '2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,334', '', 16384),
	(81920, 'showroom', 'demo', 4, 1, false, '2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,334', '', 16384),
	(98304, 'consultation', 'demo', 5, 1, false, '2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,334', '', 16384),
	(114688, 'negoce', 'demo', 6, 1, false, '2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,334', '', 16384);

-- Comptabilité (050 Exportation comptabilité) : journaux et comptes de la société, deux modes de
-- règlement, et une journée de vente clôturée du magasin (caisse 1, le 2026-12-01) : le débit 1
-- (deux articles, 60 + 40 TTC, payés en espèces) et le débit 2 (un article, 30 TTC, par carte).
INSERT INTO reglement (no_reglement, libelle, libellecourt, flag)
	VALUES (1638400, 'espèces', 'esp', 2097152), (1654784, 'carte bancaire', 'cb', 3145728);

INSERT INTO cpt_journal (no_cpt_journal, codejournal, type, caisse, no_societe)
	VALUES (1638400, 'vt', 0, -1, 16384), (1654784, 'rg', 2, -1, 16384);

INSERT INTO cpt_compte (no_cpt_compte, compte, libelle, lien, sens, no_societe, no_reglement)
	VALUES (1638400, '411000', 'clients', 1, 0, 16384, NULL),
	(1654784, '445710', 'tva collectée', 4, 1, 16384, NULL),
	(1671168, '707000', 'ventes de marchandises', 6, 1, 16384, NULL),
	(1687552, '530000', 'caisse', 5, 0, 16384, 1638400),
	(1703936, '511000', 'cartes bancaires', 5, 0, 16384, 1654784);

INSERT INTO cpt_liencomptarfs (no_cpt_liencomptarfs, no_cpt_compte, no_societe) VALUES (1638400, 1671168, 16384);

INSERT INTO entvte (no_entvte, no_magasin, date_vte, caisse, cloture) VALUES (1638400, 16384, '2026-12-01', 1, true);

INSERT INTO ligvte (no_ligvte, no_entvte, n_debit, typevente)
	VALUES (1638400, 1638400, 1, 0), (1654784, 1638400, 2, 0);

INSERT INTO detvte (no_detvte, no_ligvte, qt_vte, pv, pvt, taxe1, date_vte)
	VALUES (1638400, 1638400, 1, 60, 60, 1.2, '2026-12-01'),
	(1654784, 1638400, 2, 20, 40, 1.2, '2026-12-01'),
	(1671168, 1654784, 1, 30, 30, 1.2, '2026-12-01');

INSERT INTO modreg (no_modreg, no_ligvte, no_reglement, date_reg, rg)
	VALUES (1638400, 1638400, 1638400, '2026-12-01 10:15:00', 100),
	(1654784, 1654784, 1654784, '2026-12-01 11:40:00', 30);

-- Un modèle en trois tailles, avec son stock, une réception et une vente au magasin de
-- démonstration (fiche stock, 020). Numéros à partir de 20 << 14.
INSERT INTO rayon (no_rayon, code_rayon, libelle) VALUES (327680, '1', 'prêt-à-porter');
INSERT INTO famille (no_famille, no_rayon, code_famille, code_rf, libelle) VALUES (327680, 327680, '1', '11', 'hauts');
INSERT INTO groupe_taille (no_groupe_taille, libelle) VALUES (327680, 'tailles lettres');
INSERT INTO grille_taille (no_grille_taille, no_groupe_taille, libelle) VALUES (327680, 327680, 's m l');
INSERT INTO libtaille (no_libtaille, no_grille_taille, libelle, ordre) VALUES
	(327680, 327680, 'S', 1), (344064, 327680, 'M', 2), (360448, 327680, 'L', 3);
INSERT INTO sous_famille (no_sous_famille, no_famille, code_rfs, libelle, no_grille_taille, code_sous_famille)
	VALUES (327680, 327680, '111', 'chemises', 327680, '1');
INSERT INTO saison (no_saison, libelle) VALUES (327680, 'été 2026');
INSERT INTO collection (no_collection, libelle, date_debut) VALUES (327680, 'été 2026', '2026-03-01');
INSERT INTO fournisseur (no_fournisseur, nom, ville, no_pays) VALUES (327680, 'tissages du nord', 'lille', 16384);
INSERT INTO marque (no_marque, no_fournisseur, nom, no_pays) VALUES (327680, 327680, 'demo wear', 16384);
INSERT INTO modele (no_modele, no_sous_famille, no_marque, no_grille_taille, code_modele, libelle)
	VALUES (327680, 327680, 327680, 327680, 'CH100', 'chemise oxford');
INSERT INTO critmod (no_critmod, no_modele, no_collection, libelle, premiere_date_liv, derniere_date_liv, no_saison)
	VALUES (327680, 327680, 327680, 'bleu', '2026-03-02', '2026-04-15', 327680);
-- S : 10 reçues, 2 vendues ; M : 10 reçues, 3 vendues, 6 en commande ; L : 5 reçues, 4 en commande
INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, pa_hc, pa, pamp, premier_pa, pva,
		stock, cde, std, qlv, qvt, canet, paht, catheo, premiere_date_vte, derniere_date_vte) VALUES
	(327680, 327680, 16384, 327680, 12, 12, 12, 12, 39.90, 8, 0, 0, 10, 2, 79.80, 24, 79.80, '2026-04-20', '2026-05-02'),
	(344064, 327680, 16384, 344064, 12, 12, 12, 12, 39.90, 7, 6, 0, 10, 3, 119.70, 36, 119.70, '2026-04-20', '2026-05-02'),
	(360448, 327680, 16384, 360448, 12, 12, 12, 12, 39.90, 5, 4, 0, 5, 0, 0, 0, 0, NULL, NULL);
INSERT INTO vendeur (no_vendeur, code_vendeur, no_magasin, nom, prenom) VALUES (327680, 1, 16384, 'martin', 'claire');
INSERT INTO entmvt (no_entmvt, no_collection, no_magasin, no_fournisseur, code_ent, libelle, date_ent, flag_type, qt_liv, date)
	VALUES (327680, 327680, 16384, 327680, '1', 'réception chemises', '2026-03-02 10:00:00', 0, 25, '2026-03-02');
INSERT INTO ligmvt (no_ligmvt, no_entmvt, no_critmod, code_ligne, pa) VALUES (327680, 327680, 327680, '1', 12);
INSERT INTO detmvt (no_detmvt, no_ligmvt, no_article, qt_liv, pa_hc, pa, pv) VALUES
	(327680, 327680, 327680, 10, 12, 12, 39.90), (344064, 327680, 344064, 10, 12, 12, 39.90), (360448, 327680, 360448, 5, 12, 12, 39.90);
INSERT INTO entvte (no_entvte, no_magasin, date_vte, caisse) VALUES (327680, 16384, '2026-05-02', 1);
INSERT INTO ligvte (no_ligvte, no_entvte, n_debit, no_vendeur, flag, maj) VALUES (327680, 327680, 1, 327680, 0, 2);
INSERT INTO detvte (no_detvte, no_ligvte, no_vendeur, no_critmod, no_article, code, qt_vte, pv, pvt, date_vte, statutvte, maj) VALUES
	(327680, 327680, 327680, 327680, 327680, 'CH100', 2, 39.90, 79.80, '2026-05-02', 0, 2),
	(344064, 327680, 327680, 327680, 344064, 'CH100', 3, 39.90, 119.70, '2026-05-02', 0, 2);
-- Une commande fournisseur en cours du modèle : 6 M et 4 L, livrables en juin
INSERT INTO entcde (no_entcde, no_collection, no_magasin, no_fournisseur, code_ent, libelle, date_ent, qt_cde)
	VALUES (327680, 327680, 16384, 327680, '2', 'réassort chemises', '2026-05-10 09:00:00', 10);
INSERT INTO ligcde (no_ligcde, no_entcde, no_critmod, date_liv, code_ligne, pa) VALUES (327680, 327680, 327680, '2026-06-01', '1', 12);
INSERT INTO detcde (no_detcde, no_ligcde, no_article, qt_cde, pa_hc, pa, pv) VALUES
	(344064, 327680, 344064, 6, 12, 12, 39.90), (360448, 327680, 360448, 4, 12, 12, 39.90);

-- Clients (009 Fiche clients) : le type de carte de fidélité que les nouveaux clients reçoivent
-- (paramètre ParamsCarteDefaut), valable un an après sa création.
INSERT INTO typecarte (no_typecarte, libelle, paramobject) VALUES (6553600, 'carte de fidélité',
	'<?xml version="1.0" encoding="utf-16"?><SerialiseurOption xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema"><OptionCarte xsi:type="TFidelite"><ActionCarte>Fidelite</ActionCarte><Validite>RelativeCreation</Validite><NbJour>365</NbJour></OptionCarte></SerialiseurOption>')
	ON CONFLICT DO NOTHING;
