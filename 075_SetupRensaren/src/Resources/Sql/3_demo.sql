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

-- Un plan de gueltes : 2 % du C.A. au-delà de 1000 sur la période
INSERT INTO planguelte (no_planguelte, libelle, datedebut, datefin, filtre, typedeclencheur, typegain)
	VALUES (16384, 'plan de démonstration', '2026-01-01', '0001-01-01', '', 2, 0)
	ON CONFLICT DO NOTHING;
INSERT INTO palierguelte (no_palierguelte, no_planguelte, valeur, gain)
	VALUES (16384, 16384, 1000, 2)
	ON CONFLICT DO NOTHING;

-- Une classification (rayon V, famille VH, sous-famille VHC) et trois modes de règlement
-- (ComportementReglement : espèces 0x200000, chèques 0x280000, cartes de crédit 0x300000)
INSERT INTO rayon (no_rayon, code_rayon, libelle) VALUES (16384, 'v', 'vêtements') ON CONFLICT DO NOTHING;
INSERT INTO famille (no_famille, no_rayon, code_famille, code_rf, libelle) VALUES (16384, 16384, 'h ', 'vh', 'hommes') ON CONFLICT DO NOTHING;
INSERT INTO sous_famille (no_sous_famille, no_famille, code_rfs, libelle, code_sous_famille) VALUES (16384, 16384, 'vhc', 'chemises', 'c ') ON CONFLICT DO NOTHING;
INSERT INTO reglement (no_reglement, no_monnaies, type_reg, libelle, libellecourt, flag, remiseaveugle) VALUES
	(16384, 16384, 'esp', 'espèces', 'esp', 2097152, true),
	(32768, 16384, 'chq', 'chèque', 'chq', 2621440, false),
	(49152, 16384, 'cb', 'carte bancaire', 'cb', 3145728, false)
	ON CONFLICT DO NOTHING;

-- Saisie par codes barres (073) : un modèle en deux tailles de la marque d'un fournisseur, sans
-- stock au magasin, et une réception scannée de ses deux codes barres (3 M et 2 L) pas encore mise
-- à jour ; le profil « receptionnaire » a la saisie (201) et la mise à jour (230) des réceptions.
INSERT INTO collection (no_collection, libelle) VALUES (4915200, 'collection permanente') ON CONFLICT DO NOTHING;
INSERT INTO fournisseur (no_fournisseur, nom) VALUES (4915200, 'tissages du nord') ON CONFLICT DO NOTHING;
INSERT INTO marque (no_marque, nom, no_fournisseur) VALUES (4915200, 'nordique', 4915200) ON CONFLICT DO NOTHING;
INSERT INTO lienfourmarque (no_lienfourmarque, no_fournisseur, no_marque) VALUES (4915200, 4915200, 4915200) ON CONFLICT DO NOTHING;
INSERT INTO modele (no_modele, no_marque, code_modele, libelle) VALUES (4915200, 4915200, 'pull01', 'pull col roulé') ON CONFLICT DO NOTHING;
INSERT INTO critmod (no_critmod, no_modele, no_collection, libelle, pm) VALUES (4915200, 4915200, 4915200, 'marine', false) ON CONFLICT DO NOTHING;
INSERT INTO libtaille (no_libtaille, libelle, ordre) VALUES (4915200, 'M', 1), (4915201, 'L', 2) ON CONFLICT DO NOTHING;
INSERT INTO code (no_code, code, type) VALUES (4915200, '2049152000014', 0), (4915201, '2049152000021', 0) ON CONFLICT DO NOTHING;
INSERT INTO critcode (no_code, no_critmod, no_libtaille) VALUES (4915200, 4915200, 4915200), (4915201, 4915200, 4915201) ON CONFLICT DO NOTHING;
INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, pa_hc, pva, stock)
	VALUES (4915200, 4915200, 16384, 4915200, 20, 49, 0), (4915201, 4915200, 16384, 4915201, 20, 49, 0) ON CONFLICT DO NOTHING;
INSERT INTO entrecbar (no_entrecbar, no_collection, no_magasin, libelle, date, coef_pa, flag, maj)
	VALUES (4915200, 4915200, 16384, 'réception pulls', '2026-12-01', 1, 0, 0) ON CONFLICT DO NOTHING;
INSERT INTO reccode (no_reccode, no_entrecbar, code, qte_d, qte_m, pa, pv, maj)
	VALUES (4915200, 4915200, '2049152000014', 3, 0, 20, 49, 0), (4915201, 4915200, '2049152000021', 2, 0, 20, 49, 0) ON CONFLICT DO NOTHING;
INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, outside_allowed, workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin)
	VALUES (4915200, 'receptionnaire', 'demo', 2, 1, false, '2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,201,230,334', '', 16384) ON CONFLICT DO NOTHING;
