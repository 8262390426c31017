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

-- Le ticket d'exemple du dessin des tickets (007 TicketDesigner, vente n° 1654916) : deux articles
-- payés en espèces, la veille
INSERT INTO entvte (no_entvte, no_magasin, date_vte, caisse, cloture) VALUES (9830401, 16384, '2026-11-30', 1, true)
	ON CONFLICT DO NOTHING;
INSERT INTO ligvte (no_ligvte, no_entvte, n_debit, typevente) VALUES (1654916, 9830401, 3, 0)
	ON CONFLICT DO NOTHING;
INSERT INTO detvte (no_detvte, no_ligvte, qt_vte, pv, pvt, taxe1, date_vte)
	VALUES (9830401, 1654916, 1, 25, 25, 1.2, '2026-11-30'),
	(9830402, 1654916, 2, 10, 20, 1.2, '2026-11-30')
	ON CONFLICT DO NOTHING;
INSERT INTO modreg (no_modreg, no_ligvte, no_reglement, date_reg, rg)
	VALUES (9830401, 1654916, 1638400, '2026-11-30 16:05:00', 45)
	ON CONFLICT DO NOTHING;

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

-- Une impression d'étiquettes préparée par le service, à imprimer
INSERT INTO prepaimpression (no_prepaimpression, no_magasin, libelle, statut, typeimpression, datepreparation, nbpages, nbetiquettes)
	VALUES (16384, 16384, 'étiquettes de la réception', 1, 0, '2026-01-02 08:00:00', 1, 12)
	ON CONFLICT DO NOTHING;

-- Boutique internet du magasin (056 sydaZo) : sa carte de fidélité, donnée aux clients qu'elle crée, son
-- modèle de pages, son vendeur et sa caisse (ventes de ses commandes), le profil qui prépare ses commandes. Sans adresse (main_domain_name), le service ne la synchronise pas.
INSERT INTO typecarte (no_typecarte, libelle) VALUES (16384, 'carte internet') ON CONFLICT DO NOTHING;
INSERT INTO si_template (no_si_template, libelle, path) VALUES (16384, 'modèle standard', 'standard') ON CONFLICT DO NOTHING;
INSERT INTO vendeur (no_vendeur, code_vendeur, no_magasin, nom) VALUES (91750400, 90, 16384, 'vente internet') ON CONFLICT DO NOTHING;
INSERT INTO si_site (no_si_site, no_magasin, no_typecarte, no_si_template, no_vendeur, caisse, no_profil, libelle, title, contact_mail)
	VALUES (16384, 16384, 16384, 16384, 91750400, 9, 49152, 'boutique de démonstration', 'boutique de démonstration', 'boutique@demonstration.test')
	ON CONFLICT DO NOTHING;

-- Une commande de la boutique internet (056 sydaZo), pour ses bons : un client et son adresse, un
-- article (modèle, critère, taille, sa référence) du magasin, 3 commandés dont 1 annulé.
INSERT INTO familleclient (no_familleclient, no_magasin, date_create) VALUES (91750400, 16384, '2026-01-05') ON CONFLICT DO NOTHING;
INSERT INTO membre (no_membre, no_familleclient, nom, prenom, ident, mail, motdepasse, chef)
	VALUES (91750400, 91750400, 'martin', 'paul', 'm', 'paul.martin@demonstration.test', 'demo', true) ON CONFLICT DO NOTHING;
INSERT INTO adresses (no_adresses, no_membre, libelle, adresse1, code_postal, ville, typeadresse, no_pays)
	VALUES (91750400, 91750400, 'adresse principale', '2 rue des clients', '75002', 'paris', 0, 16384) ON CONFLICT DO NOTHING;
UPDATE familleclient SET no_adresses = 91750400 WHERE no_familleclient = 91750400;
INSERT INTO modele (no_modele) VALUES (91750400) ON CONFLICT DO NOTHING;
INSERT INTO critmod (no_critmod, no_modele) VALUES (91750400, 91750400) ON CONFLICT DO NOTHING;
INSERT INTO libtaille (no_libtaille) VALUES (91750400) ON CONFLICT DO NOTHING;
INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, pva, stock)
	VALUES (91750400, 91750400, 16384, 91750400, 30, 5) ON CONFLICT DO NOTHING;
INSERT INTO code (no_code, code, type) VALUES (91750400, '1000001', 0) ON CONFLICT DO NOTHING;
INSERT INTO critcode (no_code, no_libtaille, no_critmod) VALUES (91750400, 91750400, 91750400) ON CONFLICT DO NOTHING;
INSERT INTO si_transporteur (no_si_transporteur, no_si_site, nom, description) VALUES (91750400, 16384, 'transporteur de démonstration', '') ON CONFLICT DO NOTHING;
INSERT INTO si_entcde_adr_liv (no_si_entcde_adr_liv, no_adresses) VALUES (91750400, 91750400) ON CONFLICT DO NOTHING;
INSERT INTO si_entcdecli (no_si_entcdecli, no_si_site, no_membre, no_magasin, no_adresses, no_si_entcde_adr_liv, no_profil, no_si_transporteur,
		date_cde, etat, typecommande, totalttc)
	VALUES (91750400, 16384, 91750400, 16384, 91750400, 91750400, 49152, 91750400, '2026-01-05 10:00:00', 10, 0, 60) ON CONFLICT DO NOTHING;
INSERT INTO si_ligcdecli (no_si_ligcdecli, no_si_entcdecli, no_critmod) VALUES (91750400, 91750400, 91750400) ON CONFLICT DO NOTHING;
INSERT INTO si_detcdecli (no_si_detcdecli, no_si_ligcdecli, no_article, qte_cde, qte_annul, pvuttc, pvuttc_normal, taxe1, taxe2)
	VALUES (91750400, 91750400, 91750400, 3, 1, 30, 30, 1.2, 1) ON CONFLICT DO NOTHING;

-- Son colis, préparé et pas encore envoyé : 1 des 2 articles restants (bon de livraison).
INSERT INTO si_colis (no_si_colis, no_si_entcdecli, no_profil, no_adresses, no_si_transporteur, id_colis)
	VALUES (91750400, 91750400, 49152, 91750400, 91750400, 'DEMO-1') ON CONFLICT DO NOTHING;
INSERT INTO si_colisdet (no_si_colisdet, no_si_colis, no_si_detcdecli, no_profil, qte_liv) VALUES (91750400, 91750400, 91750400, 49152, 1) ON CONFLICT DO NOTHING;

-- Grille de frais de port du transporteur de démonstration vers la France, à la quantité : 5,90 dès
-- 1 article, offerts dès 3.
INSERT INTO si_grille_fports (no_si_grille_fports, no_si_transporteur, no_pays, typepalier) VALUES (91750400, 91750400, 16384, 0) ON CONFLICT DO NOTHING;
INSERT INTO si_det_fports (no_si_det_fports, no_si_grille_fports, valeurpalier, montantfrais) VALUES
	(91750400, 91750400, 1, 5.90),
	(91766784, 91750400, 3, 0)
	ON CONFLICT DO NOTHING;
