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
		no_pays, no_monnaies, no_double_monnaie, no_societe, t_nomsociete, t_symbole, jourouverture)
	VALUES (16384, 1, 'magasin de démonstration', '1 rue de la démonstration', '75001', 'paris', '0100000000',
		16384, 16384, 16384, 16384, 'société de démonstration', '€', 63);

UPDATE rep_replicateur SET no_magasin = 16384 WHERE no_rep_replicateur = 0;

-- Les codes postaux des magasins et leurs coordonnées (GeoVentes place les magasins sur la carte)
INSERT INTO code_postal (no_code_postal, no_pays, code_poste, ville, lat, lng) VALUES
	(16384, 16384, '75001', 'paris', 48.862725, 2.336180), (32768, 16384, '69001', 'lyon', 45.767600, 4.834400);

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

-- Avec le code postal du client, que lit la géolocalisation des ventes (027 GeoVentes)
INSERT INTO ligvte (no_ligvte, no_entvte, n_debit, typevente, code_postal)
	VALUES (1638400, 1638400, 16385, 0, '75001'), (1654784, 1638400, 32769, 0, '69001');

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
INSERT INTO ligvte (no_ligvte, no_entvte, n_debit, typevente) VALUES (1654916, 9830401, 49153, 0)
	ON CONFLICT DO NOTHING;
INSERT INTO detvte (no_detvte, no_ligvte, qt_vte, pv, pvt, taxe1, date_vte)
	VALUES (9830401, 1654916, 1, 25, 25, 1.2, '2026-11-30'),
	(9830402, 1654916, 2, 10, 20, 1.2, '2026-11-30')
	ON CONFLICT DO NOTHING;
INSERT INTO modreg (no_modreg, no_ligvte, no_reglement, date_reg, rg)
	VALUES (9830401, 1654916, 1638400, '2026-11-30 16:05:00', 45)
	ON CONFLICT DO NOTHING;

-- Un plan de gueltes : 2 % du C.A. au-delà de 1000 sur le premier semestre 2026 (la vente du modèle)
INSERT INTO planguelte (no_planguelte, libelle, datedebut, datefin, filtre, typedeclencheur, typegain)
	VALUES (16384, 'plan de démonstration', '2026-01-01', '2026-06-30', '', 2, 0)
	ON CONFLICT DO NOTHING;
INSERT INTO palierguelte (no_palierguelte, no_planguelte, valeur, gain)
	VALUES (16384, 16384, 1000, 2)
	ON CONFLICT DO NOTHING;

-- Une classification (rayon V, famille VH, sous-famille VHC) et quatre modes de règlement
-- (ComportementReglement : espèces 0x200000, chèques 0x280000, cartes de crédit 0x300000, bons cadeaux 0x580000,
-- celui où la caisse rend un bon en règlement, avec l'encaissement d'un bon 0x4000), et la remise fidélité 0x680000 que la
-- caisse donne aux cartes de remise
INSERT INTO rayon (no_rayon, code_rayon, libelle) VALUES (16384, 'v', 'vêtements') ON CONFLICT DO NOTHING;
INSERT INTO famille (no_famille, no_rayon, code_famille, code_rf, libelle) VALUES (16384, 16384, 'h ', 'vh', 'hommes') ON CONFLICT DO NOTHING;
INSERT INTO sous_famille (no_sous_famille, no_famille, code_rfs, libelle, code_sous_famille) VALUES (16384, 16384, 'vhc', 'chemises', 'c ') ON CONFLICT DO NOTHING;
INSERT INTO reglement (no_reglement, no_monnaies, type_reg, libelle, libellecourt, flag, remiseaveugle) VALUES
	(16384, 16384, 'esp', 'espèces', 'esp', 2097152, true),
	(32768, 16384, 'chq', 'chèque', 'chq', 2621440, false),
	(49152, 16384, 'cb', 'carte bancaire', 'cb', 3145728, false),
	(65536, 16384, 'bc', 'bon cadeau', 'bc', 5783552, false),
	(81920, 16384, 'rf', 'remise fidélité', 'rf', 6815744, false)
	ON CONFLICT DO NOTHING;

-- Les comptes des clients (ComportementReglement Crédits 0x400000, que lisent 009 Comptes et achats et la caisse) :
-- un débit mis sur le compte du client, et le règlement de ce compte
INSERT INTO reglement (no_reglement, no_monnaies, type_reg, libelle, libellecourt, flag) VALUES
	(98304, 16384, 'cpt', 'compte client', 'cpt', 4194304),
	(114688, 16384, 'rcpt', 'règlement du compte client', 'rcpt', 4194304)
	ON CONFLICT DO NOTHING;

-- Une impression d'étiquettes préparée par le service, à imprimer
INSERT INTO prepaimpression (no_prepaimpression, no_magasin, libelle, statut, typeimpression, datepreparation, nbpages, nbetiquettes)
	VALUES (16384, 16384, 'étiquettes de la réception', 1, 0, '2026-01-02 08:00:00', 1, 12)
	ON CONFLICT DO NOTHING;

-- Boutique internet du magasin (056 sydaZo) : sa carte de fidélité, donnée aux clients qu'elle crée, son
-- modèle de pages, son vendeur et sa caisse (ventes de ses commandes), le profil qui prépare ses commandes. Sans adresse (main_domain_name), le service ne la synchronise pas.
INSERT INTO typecarte (no_typecarte, libelle) VALUES (32768, 'carte internet') ON CONFLICT DO NOTHING;
INSERT INTO si_template (no_si_template, libelle, path) VALUES (16384, 'modèle standard', 'standard') ON CONFLICT DO NOTHING;
INSERT INTO vendeur (no_vendeur, code_vendeur, no_magasin, nom) VALUES (91750400, 90, 16384, 'vente internet') ON CONFLICT DO NOTHING;
INSERT INTO si_site (no_si_site, no_magasin, no_typecarte, no_si_template, no_vendeur, caisse, no_profil, lang_iso, libelle, title, contact_mail)
	VALUES (16384, 16384, 32768, 16384, 91750400, 9, 49152, 'fr', 'boutique de démonstration', 'boutique de démonstration', 'boutique@demonstration.test')
	ON CONFLICT DO NOTHING;

-- Une commande de la boutique internet (056 sydaZo), pour ses bons : un client et son adresse, un
-- article (modèle, critère, taille, sa référence) du magasin, 3 commandés dont 1 annulé.
INSERT INTO familleclient (no_familleclient, no_magasin, date_create) VALUES (91750400, 16384, '2026-01-05') ON CONFLICT DO NOTHING;
INSERT INTO membre (no_membre, no_familleclient, nom, prenom, ident, mail, motdepasse, chef)
	VALUES (91750400, 91750400, 'martin', 'paul', 'm', 'paul.martin@demonstration.test', 'demo', true) ON CONFLICT DO NOTHING;
INSERT INTO adresses (no_adresses, no_membre, libelle, adresse1, code_postal, ville, typeadresse, no_pays)
	VALUES (91750400, 91750400, 'adresse principale', '2 rue des clients', '75002', 'paris', 0, 16384) ON CONFLICT DO NOTHING;
UPDATE familleclient SET no_adresses = 91750400 WHERE no_familleclient = 91750400;
INSERT INTO grille_taille (no_grille_taille, libelle) VALUES (91750400, 'taille unique') ON CONFLICT DO NOTHING;
INSERT INTO modele (no_modele, no_grille_taille) VALUES (91750400, 91750400) ON CONFLICT DO NOTHING;
INSERT INTO critmod (no_critmod, no_modele) VALUES (91750400, 91750400) ON CONFLICT DO NOTHING;
INSERT INTO libtaille (no_libtaille, no_grille_taille, libelle, ordre) VALUES (91750400, 91750400, 'TU', 1) ON CONFLICT DO NOTHING;
INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, pva, stock)
	VALUES (91750400, 91750400, 16384, 91750400, 30, 5) ON CONFLICT DO NOTHING;
INSERT INTO code (no_code, code, type) VALUES (91750400, '1000001', 0) ON CONFLICT DO NOTHING;
INSERT INTO critcode (no_code, no_libtaille, no_critmod) VALUES (91750400, 91750400, 91750400) ON CONFLICT DO NOTHING;
-- La sous-famille des frais de port que les transporteurs facturent (ligne de port de la vente d'un colis envoyé).
INSERT INTO sous_famille (no_sous_famille, no_famille, code_rfs, libelle, code_sous_famille) VALUES (91750400, 16384, 'vhp', 'frais de port', 'p ') ON CONFLICT DO NOTHING;
INSERT INTO si_transporteur (no_si_transporteur, no_si_site, no_sous_famille, nom, description) VALUES (91750400, 16384, 91750400, 'transporteur de démonstration', '') ON CONFLICT DO NOTHING;
INSERT INTO si_entcde_adr_liv (no_si_entcde_adr_liv, no_adresses) VALUES (91750400, 91750400) ON CONFLICT DO NOTHING;
INSERT INTO si_entcdecli (no_si_entcdecli, no_si_site, no_membre, no_magasin, no_adresses, no_si_entcde_adr_liv, no_profil, no_si_transporteur,
		date_cde, etat, typecommande, totalttc)
	VALUES (91750400, 16384, 91750400, 16384, 91750400, 91750400, 49152, 91750400, '2026-01-05 10:00:00', 10, 0, 60) ON CONFLICT DO NOTHING;
INSERT INTO si_ligcdecli (no_si_ligcdecli, no_si_entcdecli, no_critmod) VALUES (91750400, 91750400, 91750400) ON CONFLICT DO NOTHING;
INSERT INTO si_detcdecli (no_si_detcdecli, no_si_ligcdecli, no_article, qte_cde, qte_annul, qte_exp, pvuttc, pvuttc_normal, taxe1, taxe2)
	VALUES (91750400, 91750400, 91750400, 3, 1, 1, 30, 30, 1.2, 1) ON CONFLICT DO NOTHING;

-- Son colis, préparé et pas encore envoyé : 1 des 2 articles restants (bon de livraison), compté dans l'expédié de sa ligne.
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

-- Back-office internet (031 iCatalog), numéros à partir de 16 << 14 : une seconde boutique, en
-- français, son transporteur, et sa commande réglée (carte bancaire, 90 pour 3 articles, port offert), à préparer par
-- le profil de la boutique.
INSERT INTO si_site (no_si_site, no_magasin, no_typecarte, no_si_template, no_vendeur, caisse, no_profil, lang_iso, libelle, title, contact_mail, description, keywords)
	VALUES (262144, 16384, 32768, 16384, 91750400, 9, 49152, 'fr', 'boutique du web', 'boutique du web', 'web@demonstration.test', 'la boutique en ligne', 'mode')
	ON CONFLICT DO NOTHING;
INSERT INTO si_transporteur (no_si_transporteur, no_si_site, no_sous_famille, nom, description) VALUES (262144, 262144, 91750400, 'transporteur du web', '') ON CONFLICT DO NOTHING;
-- Les acomptes des commandes internet (056 : numéros fixes) : pris au règlement d'une commande, repris à l'envoi de son colis.
INSERT INTO reglement (no_reglement, no_monnaies, type_reg, libelle, libellecourt, flag) VALUES
	(376832, 16384, 'ac', 'acompte commande internet', 'acompte', 4718592),
	(393216, 16384, 'ac', 'reprise d''acompte commande internet', 'reprise acompte', 4718592)
	ON CONFLICT DO NOTHING;
INSERT INTO si_entcde_adr_liv (no_si_entcde_adr_liv, no_adresses) VALUES (262144, 91750400) ON CONFLICT DO NOTHING;
INSERT INTO si_entcdecli (no_si_entcdecli, no_si_site, no_membre, no_magasin, no_adresses, no_si_entcde_adr_liv, no_profil, no_si_transporteur,
		code_ent, date_cde, etat, typecommande, totalttc)
	VALUES (262144, 262144, 91750400, 16384, 91750400, 262144, 49152, 262144, 262144, '2026-12-03 09:00:00', 3, 0, 90) ON CONFLICT DO NOTHING;
INSERT INTO si_ligcdecli (no_si_ligcdecli, no_si_entcdecli, no_critmod) VALUES (262144, 262144, 91750400) ON CONFLICT DO NOTHING;
INSERT INTO si_detcdecli (no_si_detcdecli, no_si_ligcdecli, no_article, qte_cde, qte_annul, pvuttc, pvuttc_normal, taxe1, taxe2)
	VALUES (262144, 262144, 91750400, 3, 0, 30, 30, 1.2, 1) ON CONFLICT DO NOTHING;
INSERT INTO si_modreg (no_si_modreg, no_si_entcdecli, no_reglement, date_reg, rg, prisencompte)
	VALUES (262144, 262144, 1654784, '2026-12-03 09:00:00', 90, 1) ON CONFLICT DO NOTHING;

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
UPDATE modele SET no_marque = 327680 WHERE no_modele = 91750400;
INSERT INTO lienfourmarque (no_lienfourmarque, no_fournisseur, no_marque) VALUES (327680, 327680, 327680);
INSERT INTO modele (no_modele, no_sous_famille, no_marque, no_grille_taille, code_modele, libelle)
	VALUES (327680, 327680, 327680, 327680, 'ch100', 'chemise oxford');
INSERT INTO critmod (no_critmod, no_modele, no_collection, libelle, premiere_date_liv, derniere_date_liv, no_saison)
	VALUES (327680, 327680, 327680, 'bleu', '2026-03-02', '2026-04-15', 327680);
-- S : 10 reçues, 2 vendues ; M : 10 reçues, 3 vendues, 6 en commande ; L : 5 reçues, 4 en commande (stock, cde et
-- qlv avant la réception et la commande ci-dessous, que detmvt_stock et detcde_cde y ajoutent)
INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, pa_hc, pa, pamp, premier_pa, pva,
		stock, cde, std, qlv, qvt, canet, paht, catheo, premiere_date_vte, derniere_date_vte) VALUES
	(327680, 327680, 16384, 327680, 12, 12, 12, 12, 39.90, -2, 0, 0, 0, 2, 79.80, 24, 79.80, '2026-04-20', '2026-05-02'),
	(344064, 327680, 16384, 344064, 12, 12, 12, 12, 39.90, -3, 0, 0, 0, 3, 119.70, 36, 119.70, '2026-04-20', '2026-05-02'),
	(360448, 327680, 16384, 360448, 12, 12, 12, 12, 39.90, 0, 0, 0, 0, 0, 0, 0, 0, NULL, NULL);
INSERT INTO vendeur (no_vendeur, code_vendeur, no_magasin, nom, prenom) VALUES (327680, 1, 16384, 'martin', 'claire');
INSERT INTO entmvt (no_entmvt, no_collection, no_magasin, no_fournisseur, code_ent, libelle, date_ent, flag_type, maj, qt_liv, date, frais)
	VALUES (327680, 327680, 16384, 327680, '16384', 'réception chemises', '2026-03-02 10:00:00', 5, 2, 25, '2026-03-02', 15);
INSERT INTO ligmvt (no_ligmvt, no_entmvt, no_critmod, code_ligne, pa) VALUES (327680, 327680, 327680, '1', 12);
INSERT INTO detmvt (no_detmvt, no_ligmvt, no_article, qt_liv, pa_hc, pa, pv) VALUES
	(327680, 327680, 327680, 10, 12, 12, 39.90), (344064, 327680, 344064, 10, 12, 12, 39.90), (360448, 327680, 360448, 5, 12, 12, 39.90);
INSERT INTO entvte (no_entvte, no_magasin, date_vte, caisse) VALUES (327680, 16384, '2026-05-02', 1);
INSERT INTO ligvte (no_ligvte, no_entvte, n_debit, no_vendeur, flag, maj) VALUES (327680, 327680, 16385, 327680, 0, 2);
INSERT INTO detvte (no_detvte, no_ligvte, no_vendeur, no_critmod, no_article, code, qt_vte, pv, pvt, pamp, taxe1, date_vte, statutvte, maj) VALUES
	(327680, 327680, 327680, 327680, 327680, 'CH100', 2, 39.90, 79.80, 12, 1.2, '2026-05-02', 0, 2),
	(344064, 327680, 327680, 327680, 344064, 'CH100', 3, 39.90, 119.70, 12, 1.2, '2026-05-02', 0, 2);
INSERT INTO modreg (no_modreg, no_ligvte, no_reglement, date_reg, rg) VALUES (327680, 327680, 16384, '2026-05-02 11:00:00', 199.50);
-- Une commande fournisseur en cours du modèle : 6 M et 4 L, livrables en juin
INSERT INTO entcde (no_entcde, no_collection, no_magasin, no_fournisseur, code_ent, libelle, date_ent)
	VALUES (327680, 327680, 16384, 327680, '16384', 'réassort chemises', '2026-05-10 09:00:00');
INSERT INTO ligcde (no_ligcde, no_entcde, no_critmod, date_liv, code_ligne, pa) VALUES (327680, 327680, 327680, '2026-06-01', '1', 12);
INSERT INTO detcde (no_detcde, no_ligcde, no_article, qt_cde, pa_hc, pa, pv) VALUES
	(344064, 327680, 344064, 6, 12, 12, 39.90), (360448, 327680, 360448, 4, 12, 12, 39.90);

-- Deux éléments d'édition (041) : une brique élémentaire et un calcul qui s'en sert
INSERT INTO mr_element (no_mr_element, uid, type_element, libelle, loc_titre, loc_legend, xml_def, original) VALUES
	(327680, '{20000000-0000-4000-8000-000000000001}', 0, 'quantité vendue', 'Qté vendue', 'Quantité des lignes de vente',
		'<EMSQLElement xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><UID>{20000000-0000-4000-8000-000000000001}</UID><Name fr="quantité vendue" /><Title fr="Qté vendue" /><Legend fr="Quantité des lignes de vente" /><Type>Quantity</Type><SQLGetRowLibs /><SQLField><SQLField>SUM(detvte.qt_vte)</SQLField></SQLField></EMSQLElement>', 0),
	(344064, '{20000000-0000-4000-8000-000000000002}', 1, 'prix moyen vendu', 'PV moyen', '',
		'<EMOperationElement xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><UID>{20000000-0000-4000-8000-000000000002}</UID><Name fr="prix moyen vendu" /><Title fr="PV moyen" /><Legend fr="" /><Type>UnitPrice</Type><SQLGetRowLibs /><Formula>{20000000-0000-4000-8000-000000000001}</Formula><FormulaHandleNull>false</FormulaHandleNull></EMOperationElement>', 0);

-- ---------------------------------------------------------------------------
-- Une journée de caisse du magasin de démonstration (mardi 11 mars 2025, caisse 1) pour les
-- éditions (051 : brouillard de caisse, feuille de journée, Z de caisse, factures) : deux ventes
-- (T.V.A. 20 %), l'une payée en espèces, l'autre par chèque et carte, un fond de caisse.
-- Types des règlements (es, ch, cc) : ceux que lit l'exportation 046 (et 056 pour la carte). Le chèque et la
-- carte, dans la monnaie du magasin, n'ont pas de monnaie (seul un règlement en devise en a une, 007
-- ParamModeReglModif) : une remise en banque (026) en prend le montant rg, non la valeur en devise.
-- ---------------------------------------------------------------------------
INSERT INTO reglement (no_reglement, no_monnaies, type_reg, libelle, libellecourt, flag) VALUES
	(83574784, 16384, 'es', 'espèces', 'ESPECES', 2097152),
	(83591168, NULL, 'ch', 'chèque', 'CHEQUE', 2621440),
	(83607552, NULL, 'cc', 'carte bancaire', 'CARTE', 3145728);

INSERT INTO vendeur (no_vendeur, code_vendeur, no_magasin, nom, prenom) VALUES
	(83574784, 1, 16384, 'martin', 'claire');

INSERT INTO entvte (no_entvte, no_magasin, date_vte, caisse, ca_reel) VALUES
	(83574784, 16384, '2025-03-11', 1, 215);

INSERT INTO ligvte (no_ligvte, no_entvte, n_debit, no_vendeur, typevente) VALUES
	(83574784, 83574784, 16385, 83574784, 0),
	(83591168, 83574784, 32769, 83574784, 0);

INSERT INTO detvte (no_detvte, no_ligvte, no_vendeur, code, qt_vte, pv, pvt, taxe1, date_vte, heure, statutvte) VALUES
	(83574784, 83574784, 83574784, 'CHEM-01', 1, 45, 45, 1.2, '2025-03-11', '2025-03-11 10:12:00', 0),
	(83591168, 83591168, 83574784, 'PANT-02', 2, 80, 150, 1.2, '2025-03-11', '2025-03-11 15:40:00', 2),
	(83607552, 83591168, 83574784, 'CEIN-03', 1, 20, 20, 1.2, '2025-03-11', '2025-03-11 15:40:00', 0);

INSERT INTO modreg (no_modreg, no_ligvte, no_reglement, date_reg, date_dif, rg) VALUES
	(83574784, 83574784, 83574784, '2025-03-11 10:12:00', '2025-03-11 10:12:00', 45),
	(83591168, 83591168, 83591168, '2025-03-11 15:40:00', '2025-03-11 15:40:00', 100),
	(83607552, 83591168, 83607552, '2025-03-11 15:40:00', '2025-03-11 15:40:00', 70);

INSERT INTO gestioncaisse (no_gestioncaisse, no_entvte, no_monnaies, fondcaisse, remiseespece) VALUES
	(83574784, 83574784, 16384, 150, 0);

-- ---------------------------------------------------------------------------
-- Un second magasin et un transfert de stock du magasin de démonstration vers lui (051 : bons de
-- transfert, factures de transferts cumulés) : une chemise en taille M, 3 pièces à 45,00, cédées au prix d'achat (18,00)
-- majoré de 25 %.
-- ---------------------------------------------------------------------------
INSERT INTO magasin (no_magasin, code_magasin, nom, adresse1, code_postal, ville, tel1,
		no_pays, no_monnaies, no_societe, t_nomsociete, t_symbole)
	VALUES (83574784, 51, 'dépôt de démonstration', '2 rue de la démonstration', '69001', 'lyon', '0400000000',
		16384, 16384, 16384, 'société de démonstration', '€');

INSERT INTO groupe_taille (no_groupe_taille, libelle) VALUES (83574784, 'vêtements');
INSERT INTO grille_taille (no_grille_taille, no_groupe_taille, libelle) VALUES (83574784, 83574784, 'S M L');
INSERT INTO libtaille (no_libtaille, no_grille_taille, libelle, ordre) VALUES (83574784, 83574784, 'm', 2);
INSERT INTO collection (no_collection, libelle, date_debut) VALUES (83574784, 'printemps 2025', '2025-01-01');
INSERT INTO modele (no_modele, no_marque, no_grille_taille, code_modele, libelle) VALUES (83574784, 327680, 83574784, 'chem-01', 'chemise oxford');
INSERT INTO critmod (no_critmod, no_modele, no_collection, libelle) VALUES (83574784, 83574784, 83574784, 'bleu');
-- Le stock d'avant le réassort : le transfert ci-dessous en sort 3 vers le dépôt (trigger dettra_stock).
INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, pa, pamp, pva, stock) VALUES
	(83574784, 83574784, 16384, 83574784, 18, 18, 45, 10),
	(83591168, 83574784, 83574784, 83574784, 18, 18, 45, 0);

-- La chemise vendue le 10 mars est ce modèle, en taille M.
UPDATE detvte SET no_critmod = 83574784, no_article = 83574784, maj = 2 WHERE no_detvte = 83574784;

INSERT INTO enttra (no_enttra, no_collection, code_ent, libelle, date_ent, coef_pa, maj, qt_t) VALUES
	(83574784, 83574784, 16384, 'réassort dépôt', '2025-03-11 09:00:00', 1.25, 1, 3);
INSERT INTO ligtra (no_ligtra, no_magasinc, no_magasind, no_enttra, no_critmod, code_ligne, date_tra, maj) VALUES
	(83574784, 83574784, 16384, 83574784, 83574784, 16384, '2025-03-11 09:00:00', 1);
INSERT INTO dettra (no_dettra, no_ligtra, no_articlec, no_articled, qt_t, qt_d, pad, pvd, pac, pvc, taxed1, taxec1) VALUES
	(83574784, 83574784, 83591168, 83574784, 3, 3, 18, 45, 18, 45, 1.2, 1.2);

-- ---------------------------------------------------------------------------
-- Deux clients du magasin de démonstration et leur compte (051 : balance clients) : Jean Dupont a
-- versé un acompte de 100,00 dont 40,00 ont été repris sur un achat ; Marie Durand n'a aucun
-- mouvement.
-- ---------------------------------------------------------------------------
INSERT INTO membre (no_membre, nom, prenom) VALUES
	(83574784, 'dupont', 'jean'),
	(83591168, 'durand', 'marie');

INSERT INTO compte (no_compte, no_membre, no_magasin, date_vte, date_dif, caisse, n_debit, type_reg, rg) VALUES
	(83574784, 83574784, 16384, '2025-03-11', '2025-03-11 11:00:00', 1, 3, 'ea', 100),
	(83591168, 83574784, 16384, '2025-03-13', '2025-03-13 16:30:00', 1, 4, 'ra', -40);

-- ---------------------------------------------------------------------------
-- Une banque et le compte courant du magasin de démonstration, où déposer les chèques et cartes
-- de la journée de caisse (026 : remises en banque).
-- ---------------------------------------------------------------------------
INSERT INTO banque (no_banque, no_pays, nom, ville) VALUES (3276800, 16384, 'banque de démonstration', 'lyon')
	ON CONFLICT DO NOTHING;
INSERT INTO comptebanque (no_comptebanque, no_banque, nom, domiciliation) VALUES (3276800, 3276800, 'compte courant', 'lyon')
	ON CONFLICT DO NOTHING;

-- Une vente du 2 décembre 2026 (caisse 1) payée par chèque (50) et carte (30), à remettre en banque
INSERT INTO reglement (no_reglement, libelle, libellecourt, flag) VALUES (3276800, 'chèque', 'chq', 2621440)
	ON CONFLICT DO NOTHING;
INSERT INTO entvte (no_entvte, no_magasin, date_vte, caisse) VALUES (3276800, 16384, '2026-12-02', 1)
	ON CONFLICT DO NOTHING;
INSERT INTO ligvte (no_ligvte, no_entvte, n_debit, typevente) VALUES (3276800, 3276800, 16385, 0)
	ON CONFLICT DO NOTHING;
INSERT INTO detvte (no_detvte, no_ligvte, qt_vte, pv, pvt, taxe1, date_vte) VALUES (3276800, 3276800, 1, 80, 80, 1.2, '2026-12-02')
	ON CONFLICT DO NOTHING;
INSERT INTO modreg (no_modreg, no_ligvte, no_reglement, date_reg, rg) VALUES
	(3276800, 3276800, 3276800, '2026-12-02 10:00:00', 50),
	(3293184, 3276800, 1654784, '2026-12-02 10:00:00', 30)
	ON CONFLICT DO NOTHING;

-- Un avoir de 20 émis ce jour-là (026 : liste des bons), son code (type 5, un bon) lu par la caisse
INSERT INTO code (no_code, code, type) VALUES (3276800, '3276800', 5) ON CONFLICT DO NOTHING;
INSERT INTO bon (no_bon, no_code, no_monnaies, libelle, type_bon, montant, date_validite, date_emis) VALUES
	(3276800, 3276800, 16384, 'avoir de démonstration', 1, 20, '2027-06-30', '2026-12-02 10:00:00')
	ON CONFLICT DO NOTHING;


-- ---------------------------------------------------------------------------
-- Une photo (PNG 8 × 8 en base 64) pour l'exportation des photos (051).
-- ---------------------------------------------------------------------------
INSERT INTO photo (no_photo, md5, size, data, last_modified) VALUES
	(83574784, '', 74, 'iVBORw0KGgoAAAANSUhEUgAAAAgAAAAICAIAAABLbSncAAAAEUlEQVR42mMwSDiAFTEMLQkArqhUARzQ1MEAAAAASUVORK5CYII=', '2025-03-11 09:00:00');

-- ---------------------------------------------------------------------------
-- Le franc, seconde monnaie d'affichage du dépôt, les parités des deux monnaies jusqu'à fin 2025,
-- et une vente du dépôt le même jour par la vendeuse de démonstration, payée en espèces (051 : factures clients ; une facture lit
-- les parités des deux monnaies de son magasin).
-- ---------------------------------------------------------------------------
INSERT INTO monnaies (no_monnaies, nom, symbole, flag, code_int) VALUES (83574784, 'franc', 'F', 0, '250');

INSERT INTO parites (no_parites, no_monnaies, date_debut, date_fin, parite, flag) VALUES
	(83574784, 16384, '2000-01-01', '2025-12-31 23:59:59', 1, 1),
	(83591168, 83574784, '2000-01-01', '2025-12-31 23:59:59', 6.55957, 1);
-- L'euro, monnaie des magasins, garde sa parité 1 au-delà (les factures des ventes de 2026 la lisent)
INSERT INTO parites (no_parites, no_monnaies, date_debut, date_fin, parite, flag) VALUES
	(16384, 16384, '2026-01-01', '2099-12-31 23:59:59', 1, 1);

UPDATE magasin SET no_double_monnaie = 83574784 WHERE no_magasin = 83574784;

INSERT INTO entvte (no_entvte, no_magasin, date_vte, caisse, ca_reel) VALUES
	(83591168, 83574784, '2025-03-11', 1, 45);

INSERT INTO ligvte (no_ligvte, no_entvte, n_debit, no_vendeur, typevente) VALUES
	(83607552, 83591168, 16385, 83574784, 0);

INSERT INTO detvte (no_detvte, no_ligvte, no_vendeur, no_critmod, no_article, code, qt_vte, pv, pvt, taxe1, date_vte, heure, maj) VALUES
	(83623936, 83607552, 83574784, 83574784, 83591168, 'CHEM-01', 1, 45, 45, 1.2, '2025-03-11', '2025-03-11 17:05:00', 2);

INSERT INTO modreg (no_modreg, no_ligvte, no_reglement, date_reg, date_dif, rg) VALUES
	(83623936, 83607552, 83574784, '2025-03-11 17:05:00', '2025-03-11 17:05:00', 45);

-- Un modèle en stock et vendu au magasin de démonstration (fiche produit du service web)
INSERT INTO grille_taille (no_grille_taille, libelle) VALUES (8192001, 'taille unique');
INSERT INTO libtaille (no_libtaille, no_grille_taille, libelle, ordre) VALUES (8192001, 8192001, 'TU', 1);
INSERT INTO modele (no_modele, no_marque, no_grille_taille, code_modele, libelle) VALUES (8192001, 327680, 8192001, 'veste-lin', 'veste en lin');
INSERT INTO critmod (no_critmod, no_modele, libelle) VALUES (8192001, 8192001, 'écru');
INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, pva, stock, std, qvt) VALUES (8192001, 8192001, 16384, 8192001, 89, 7, 7, 2);

-- Un fournisseur, sa marque et son référencier d'importation (tâche « Importations », 057/067)
INSERT INTO fournisseur (no_fournisseur, nom) VALUES (8192001, 'Tissages du Nord');
INSERT INTO marque (no_marque, no_fournisseur, nom, no_pays) VALUES (8192001, 8192001, 'Lin du Nord', 16384);
INSERT INTO lienfourmarque (no_lienfourmarque, no_fournisseur, no_marque) VALUES (8192001, 8192001, 8192001);
INSERT INTO param_referencier (no_param_referencier, no_fournisseur, libelle, donneexml) VALUES (8192001, 8192001, 'Référencier Tissages du Nord', '<OptionImp />');
INSERT INTO saison (no_saison, libelle) VALUES (8192001, 'été 2027');

-- Clients (009 Fiche clients) : le type de carte de fidélité que les nouveaux clients reçoivent
-- (paramètre ParamsCarteDefaut), valable un an après sa création, au magasin de démonstration ; un palier de 10 passages
-- (ticket simple), sans avantage : ses options telles que sa fiche (Type des cartes) les enregistre, un palier par liste.
INSERT INTO typecarte (no_typecarte, libelle, paramobject) VALUES (6553600, 'carte de fidélité',
	'<?xml version="1.0" encoding="utf-16"?><SerialiseurOption xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><OptionCarte xsi:type="TFidelite"><ActionCarte>Fidelite</ActionCarte><Validite>RelativeCreation</Validite><NbJour>365</NbJour><ScriptDate /><AutoModifValidite>false</AutoModifValidite><Filtre>false</Filtre><DonneeFiltre>&lt;?xml version="1.0" encoding="utf-16"?&gt;&lt;filters quarantine="No" /&gt;</DonneeFiltre><ArtErr>false</ArtErr><Arrondi><BorneArrondis /></Arrondi><GenerationBon>false</GenerationBon><SansRemise>false</SansRemise><SansSolde>false</SansSolde><MessageFin /><AutoEditeEtiq>false</AutoEditeEtiq><FormatCode /><EncodageDefaut>true</EncodageDefaut><Declancheur>TicketSimple</Declancheur><Repeat>false</Repeat><NbPalier>1</NbPalier><Cadeau>false</Cadeau><Cheque>false</Cheque><Avantage>Aucun</Avantage><Paliers><decimal>10</decimal></Paliers><PointCadeaux><decimal>0</decimal></PointCadeaux><ListPourcentage><decimal>0</decimal></ListPourcentage><ListMontant><decimal>0</decimal></ListMontant><MessageTicket /><CompteurStrict>false</CompteurStrict><Reset>false</Reset></OptionCarte></SerialiseurOption>')
	ON CONFLICT DO NOTHING;
INSERT INTO cartemagasin (no_magasin, no_typecarte) VALUES (16384, 6553600) ON CONFLICT DO NOTHING;

-- Une réservation en cours de Jean Dupont au magasin de démonstration (027 : réservations), facturée et livrée à son
-- adresse, celle de sa famille (sa fiche lit l'une et l'autre, et l'écrit à celle de la famille), d'une chemise CH100 en S
INSERT INTO adresses (no_adresses, no_membre, libelle, adresse1, code_postal, ville, typeadresse, no_pays)
	VALUES (3276800, 83574784, 'adresse principale', '8 rue des réservations', '69003', 'lyon', 0, 16384) ON CONFLICT DO NOTHING;
INSERT INTO familleclient (no_familleclient, no_adresses, no_magasin, date_create) VALUES (83574784, 3276800, 16384, '2025-03-11') ON CONFLICT DO NOTHING;
UPDATE membre SET no_familleclient = 83574784, chef = true WHERE no_membre = 83574784;
INSERT INTO si_entcde_adr_liv (no_si_entcde_adr_liv, no_adresses) VALUES (3276800, 3276800) ON CONFLICT DO NOTHING;
INSERT INTO si_entcdecli (no_si_entcdecli, no_magasin, no_membre, no_adresses, no_si_entcde_adr_liv, code_ent, date_cde, etat, typecommande) VALUES
	(3276800, 16384, 83574784, 3276800, 3276800, 3276800, '2026-12-02 11:00:00', 0, 1)
	ON CONFLICT DO NOTHING;
INSERT INTO si_ligcdecli (no_si_ligcdecli, no_si_entcdecli, no_critmod) VALUES (3276800, 3276800, 327680) ON CONFLICT DO NOTHING;
INSERT INTO si_detcdecli (no_si_detcdecli, no_si_ligcdecli, no_article, qte_cde, pvuttc, pvuttc_normal, taxe1, taxe2)
	VALUES (3276800, 3276800, 327680, 1, 39.90, 39.90, 1.2, 1) ON CONFLICT DO NOTHING;

-- Une remise en banque déjà faite sur ce compte (026 : liste des remises en banques)
INSERT INTO entremisebanque (no_entremisebanque, no_comptebanque, date, code_remise, libelle) VALUES
	(3276800, 3276800, '2026-12-03 09:00:00', 'r-demo', 'remise de démonstration')
	ON CONFLICT DO NOTHING;

-- Saisie par codes barres (073) : un modèle en deux tailles de la marque d'un fournisseur, sans
-- stock au magasin, et une réception scannée de ses deux codes barres (3 M et 2 L) pas encore mise
-- à jour, datée d'un jour où la monnaie du magasin a sa parité (MAJRecBar la lit à la date du lot) ;
-- le profil « receptionnaire » a la saisie (201) et la mise à jour (230) des réceptions.
INSERT INTO collection (no_collection, libelle) VALUES (4915200, 'collection permanente') ON CONFLICT DO NOTHING;
INSERT INTO fournisseur (no_fournisseur, nom) VALUES (4915200, 'tissages du nord') ON CONFLICT DO NOTHING;
INSERT INTO marque (no_marque, nom, no_fournisseur, no_pays) VALUES (4915200, 'nordique', 4915200, 16384) ON CONFLICT DO NOTHING;
INSERT INTO lienfourmarque (no_lienfourmarque, no_fournisseur, no_marque) VALUES (4915200, 4915200, 4915200) ON CONFLICT DO NOTHING;
INSERT INTO grille_taille (no_grille_taille, libelle) VALUES (4915200, 'M L') ON CONFLICT DO NOTHING;
INSERT INTO modele (no_modele, no_marque, no_grille_taille, code_modele, libelle) VALUES (4915200, 4915200, 4915200, 'pull01', 'pull col roulé') ON CONFLICT DO NOTHING;
INSERT INTO critmod (no_critmod, no_modele, no_collection, libelle, pm) VALUES (4915200, 4915200, 4915200, 'marine', false) ON CONFLICT DO NOTHING;
INSERT INTO libtaille (no_libtaille, no_grille_taille, libelle, ordre) VALUES (4915200, 4915200, 'M', 1), (4915201, 4915200, 'L', 2) ON CONFLICT DO NOTHING;
INSERT INTO code (no_code, code, type) VALUES (4915200, '2049152000014', 0), (4915201, '2049152000021', 0) ON CONFLICT DO NOTHING;
INSERT INTO critcode (no_code, no_critmod, no_libtaille) VALUES (4915200, 4915200, 4915200), (4915201, 4915200, 4915201) ON CONFLICT DO NOTHING;
INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, pa_hc, pa, pamp, pva, stock)
	VALUES (4915200, 4915200, 16384, 4915200, 20, 20, 20, 49, 0), (4915201, 4915200, 16384, 4915201, 20, 20, 20, 49, 0) ON CONFLICT DO NOTHING;
INSERT INTO entrecbar (no_entrecbar, no_collection, no_magasin, libelle, date, coef_pa, flag, maj)
	VALUES (4915200, 4915200, 16384, 'réception pulls', '2025-03-11', 1, 0, 0) ON CONFLICT DO NOTHING;
INSERT INTO reccode (no_reccode, no_entrecbar, code, qte_d, qte_m, pa, pv, maj)
	VALUES (4915200, 4915200, '2049152000014', 3, 0, 20, 49, 0), (4915201, 4915200, '2049152000021', 2, 0, 20, 49, 0) ON CONFLICT DO NOTHING;
INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, outside_allowed, workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin)
	VALUES (4915200, 'receptionnaire', 'demo', 2, 1, false, '2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,201,230,334', '', 16384) ON CONFLICT DO NOTHING;

-- Une cliente fidèle (009 Fiche clients), sa carte de fidélité et les chèques cadeaux qu'elle a cumulés
-- (Clients › Fidélisation › Liste des cartes, Chèques cadeaux en automatique), un avoir sur son compte.
INSERT INTO familleclient (no_familleclient, no_magasin, date_create) VALUES (14745601, 16384, '2026-01-05') ON CONFLICT DO NOTHING;
INSERT INTO membre (no_membre, no_familleclient, nom, prenom, ident, chef, memo)
	VALUES (14745601, 14745601, 'bernard', 'claire', 'Mme', true, 'préfère être appelée le matin') ON CONFLICT DO NOTHING;
INSERT INTO adresses (no_adresses, no_membre, libelle, adresse1, code_postal, ville, typeadresse, no_pays)
	VALUES (14745601, 14745601, 'adresse principale', '5 place des fidèles', '69002', 'lyon', 0, 16384) ON CONFLICT DO NOTHING;
UPDATE familleclient SET no_adresses = 14745601 WHERE no_familleclient = 14745601;
INSERT INTO carte (no_carte, no_membre, no_typecarte, date_validite, n_passage, montant_cadeaux, total_vente)
	VALUES (14745601, 14745601, 6553600, '2027-01-05', 3, 10, 250) ON CONFLICT DO NOTHING;
INSERT INTO compte (no_compte, no_membre, no_magasin, date_vte, date_dif, caisse, n_debit, type_reg, rg)
	VALUES (14745601, 14745601, 16384, '2026-02-01', '2026-02-01 10:00:00', 1, 5, 'ea', 25) ON CONFLICT DO NOTHING;
-- et l'un de ses achats (009, onglet Comptes et achats) : une chemise CH100 bleue en S
INSERT INTO achats (no_achats, no_membre, no_sous_famille, no_marque, no_magasin, no_libtaille, date_vte, caisse, n_debit, qt_vte, pv, pvt, libtaille)
	VALUES (14745601, 14745601, 327680, 327680, 16384, 327680, '2026-02-01', 1, 5, 1, 39.90, 39.90, 'S') ON CONFLICT DO NOTHING;

-- Un modèle à solder (026 : plans de soldes et de promotions) : son critère porte ses quatre niveaux, que
-- les prix soldés (053 MetierSolde) lisent ; deux tailles au même prix dans le magasin de démonstration
INSERT INTO niveau1 (no_niveau1, libelle) VALUES (16384001, '') ON CONFLICT DO NOTHING;
INSERT INTO niveau2 (no_niveau2, libelle) VALUES (16384001, '') ON CONFLICT DO NOTHING;
INSERT INTO niveau3 (no_niveau3, libelle) VALUES (16384001, '') ON CONFLICT DO NOTHING;
INSERT INTO niveau4 (no_niveau4, libelle) VALUES (16384001, '') ON CONFLICT DO NOTHING;
-- les critères de la chemise et du pull aussi (l'exportation des photos des modèles lit leurs libellés)
UPDATE critmod SET no_niveau1 = 16384001, no_niveau2 = 16384001, no_niveau3 = 16384001, no_niveau4 = 16384001 WHERE no_critmod IN (327680, 4915200);
-- les deux chemises CH100 ont leur couleur au niveau 2, comme les noms de leurs photos (« <modele>-<niveau2>-<ordre> »)
INSERT INTO niveau2 (no_niveau2, libelle) VALUES (16384002, 'bleu'), (16384003, 'blanc') ON CONFLICT DO NOTHING;
UPDATE critmod SET no_niveau2 = 16384002 WHERE no_critmod = 327680;
INSERT INTO modele (no_modele, no_sous_famille, no_marque, no_grille_taille, code_modele, libelle)
	VALUES (16384001, 327680, 327680, 327680, 'po200', 'polo piqué') ON CONFLICT DO NOTHING;
INSERT INTO critmod (no_critmod, no_modele, libelle, pm, no_niveau1, no_niveau2, no_niveau3, no_niveau4)
	VALUES (16384001, 16384001, 'rouge', true, 16384001, 16384001, 16384001, 16384001) ON CONFLICT DO NOTHING;
INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, pa_hc, pa, pamp, premier_pa, pva) VALUES
	(16384001, 16384001, 16384, 327680, 20, 20, 20, 20, 50), (16384002, 16384001, 16384, 344064, 20, 20, 20, 20, 50)
	ON CONFLICT DO NOTHING;

-- Un plan d'achat de la collection été 2026 (060), détaillé et saisi par marque : la marque du
-- modèle de démonstration, ses ventes (5 pour 60) et commandes (10 pour 120, encore à recevoir). Numéros 700 << 14.
-- Mis à jour (maj 2), c'est le plan par défaut du magasin, que montre « Budget et Achats » ; la collection
-- hiver 2026 qui suit la sienne la borne (un plan se lit du début de sa collection au début de la suivante).
-- Sa collection de référence, que lit son « Re-calcul du plan » : printemps 2025.
INSERT INTO collection (no_collection, libelle, date_debut) VALUES (11468800, 'hiver 2026', '2026-09-01') ON CONFLICT DO NOTHING;
INSERT INTO entplan (no_entplan, libelle, no_collection, no_collectionref, filtrexml, niveaudetail, niveausaisie, maj)
	VALUES (11468800, 'plan été 2026', 327680, 83574784, '', 2, 2, 2) ON CONFLICT DO NOTHING;
INSERT INTO detplan (no_detplan, no_entplan, no_marque, qtevte, pavte, qtecde, pacde, qterestcde, parestcde)
	VALUES (11468800, 11468800, 327680, 5, 60, 10, 120, 10, 120) ON CONFLICT DO NOTHING;
INSERT INTO params_magasin (no_params_magasin, no_magasin, params_key, params_value)
	VALUES (11468800, 16384, 'paramsplanachatdefaut', '11468800') ON CONFLICT DO NOTHING;
-- Le référencier des saisons du fournisseur (fenêtre « Importation de référenciers », 067) : fichier
-- « code du fournisseur;libellé » séparé par des points-virgules
INSERT INTO param_referencier (no_param_referencier, no_fournisseur, libelle, donneexml) VALUES (13107201, 8192001, 'Saisons Tissages du Nord', '<OptionImp xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><InfoImportations><InfoImportation><TypeImportation>Saison</TypeImportation><InfoChamps><InfoChamp><TypeChamp>Code_Fournisseur</TypeChamp><Colonne>1</Colonne></InfoChamp><InfoChamp><TypeChamp>Code_Rensaren</TypeChamp><Colonne>2</Colonne></InfoChamp></InfoChamps><InfoParams><InfoParam><OptionImportion>Separateur</OptionImportion><Imp>Saison</Imp><Donnee xsi:type="TSeparateur">PointVirgule</Donnee></InfoParam></InfoParams></InfoImportation></InfoImportations></OptionImp>');

-- Un inventaire en cours de saisie (035 Stock › Inventaires) : un modèle (sa séquence de photos, vide) en deux
-- tailles de la grille s m l, en stock au magasin (4 S, 6 M), préparé (ses modèles et ses articles à la date de l'inventaire,
-- rien encore compté) ; le profil « inventoriste » consulte, crée et saisit les inventaires (166, 167,
-- 169), met à jour leurs fichiers de codes barres (226) et voit les valeurs (244). Numéros 17 << 14.
INSERT INTO modele (no_modele, no_sous_famille, no_marque, no_grille_taille, code_modele, libelle)
	VALUES (278528, 327680, 327680, 327680, 'ch100', 'chemise oxford') ON CONFLICT DO NOTHING;
INSERT INTO sequencephoto (no_sequencephoto, nom) VALUES (278528, 'chemise oxford blanc') ON CONFLICT DO NOTHING;
INSERT INTO critmod (no_critmod, no_modele, libelle, pm, no_sequencephoto, no_niveau1, no_niveau2, no_niveau3, no_niveau4)
	VALUES (278528, 278528, 'blanc', false, 278528, 16384001, 16384003, 16384001, 16384001) ON CONFLICT DO NOTHING;
INSERT INTO code (no_code, code, type) VALUES (278528, '2027852800013', 0), (278529, '2027852800020', 0) ON CONFLICT DO NOTHING;
INSERT INTO critcode (no_code, no_critmod, no_libtaille) VALUES (278528, 278528, 327680), (278529, 278528, 344064) ON CONFLICT DO NOTHING;
INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, pa_hc, pa, pamp, premier_pa, pva, stock)
	VALUES (278528, 278528, 16384, 327680, 15, 15, 15, 15, 39, 4), (278529, 278528, 16384, 344064, 15, 15, 15, 15, 39, 6)
	ON CONFLICT DO NOTHING;
INSERT INTO invent (no_invent, no_monnaies, libelle, date, date_derniere_prepa, percentprepa, filtre, priv, state)
	VALUES (278528, 16384, 'inventaire des chemises', '2026-06-30 00:00:00', '2026-06-29 18:00:00', 100, '', 0, 2) ON CONFLICT DO NOTHING;
INSERT INTO invcritmod (no_invcritmod, no_invent, no_critmod) VALUES (278528, 278528, 278528) ON CONFLICT DO NOTHING;
INSERT INTO invarticle (no_invarticle, no_invent, no_article, qsi, qsr, qsb, pamp)
	VALUES (278528, 278528, 278528, 0, 4, 4, 15), (278529, 278528, 278529, 0, 6, 6, 15) ON CONFLICT DO NOTHING;
INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, outside_allowed, workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin)
	VALUES (278528, 'inventoriste', 'demo', 2, 1, false, '2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', '0,1,2,166,167,169,226,244,334', '', 16384) ON CONFLICT DO NOTHING;

-- Le type de carte des nouveaux clients (009, paramètre d'utilisateur ParamsCarteDefaut : la carte de fidélité)
-- de chaque profil de démonstration au magasin de démonstration : sans lui, la fiche client ne s'ouvre pas.
INSERT INTO params_magasin_profil (no_params_magasin_profil, no_magasin, no_profil, params_key, params_value) VALUES
	(753665, 16384, 16384, 'paramscartedefaut', '6553600'), (753666, 16384, 32768, 'paramscartedefaut', '6553600'),
	(753667, 16384, 49152, 'paramscartedefaut', '6553600'), (753668, 16384, 65536, 'paramscartedefaut', '6553600'),
	(753669, 16384, 81920, 'paramscartedefaut', '6553600'), (753670, 16384, 98304, 'paramscartedefaut', '6553600'),
	(753671, 16384, 114688, 'paramscartedefaut', '6553600'), (753672, 16384, 278528, 'paramscartedefaut', '6553600'),
	(753673, 16384, 4915200, 'paramscartedefaut', '6553600') ON CONFLICT DO NOTHING;

-- Fournisseurs et marques (007, Base de travail › Entités › Fournisseurs, Classifications ›
-- Marques) : un fournisseur, sa marque et son contact, une marque qu'il ne livre pas encore et son
-- contact. Numéros 14 << 14.
INSERT INTO fournisseur (no_fournisseur, nom, adresse1, code_postal, ville, tel1, mail_sc, code_compta, franco, mult, no_pays)
	VALUES (229376, 'filatures du sud', '12 rue des métiers', '13001', 'marseille', '0491000000', 'commandes@filatures.example', '401fil', 500, 1, 16384) ON CONFLICT DO NOTHING;
INSERT INTO marque (no_marque, no_fournisseur, nom, ville, no_pays) VALUES
	(229376, 229376, 'sud couture', 'marseille', 16384), (229377, NULL, 'atelier du sud', 'nîmes', 16384) ON CONFLICT DO NOTHING;
INSERT INTO lienfourmarque (no_lienfourmarque, no_fournisseur, no_marque) VALUES (229376, 229376, 229376) ON CONFLICT DO NOTHING;
INSERT INTO contactfournisseur (no_contactfournisseur, no_fournisseur, nom, prenom, tel1, mail1, no_pays)
	VALUES (229376, 229376, 'martin', 'claire', '0491000001', 'claire.martin@filatures.example', 16384) ON CONFLICT DO NOTHING;
INSERT INTO contactmarque (no_contactmarque, no_marque, nom, prenom, tel1, no_pays)
	VALUES (229376, 229377, 'bernard', 'luc', '0466000000', 16384) ON CONFLICT DO NOTHING;

-- Taxes (007, Base de travail › Taxes et Monnaies › Taxes) : le taux normal de TVA en France, 20 %
-- depuis 2014 (TVA : ordre 1). Numéros 13 << 14.
INSERT INTO groupe_taxe (no_groupe_taxe, libelle) VALUES (212992, 'tva taux normal') ON CONFLICT DO NOTHING;
INSERT INTO taxe (no_taxe, no_groupe_taxe, no_pays, ordre) VALUES (212992, 212992, 16384, 1) ON CONFLICT DO NOTHING;
INSERT INTO tauxtaxe (no_tauxtaxe, no_taxe, date, date_debut, taux) VALUES (212992, 212992, '2014-01-01', '2014-01-01', 20) ON CONFLICT DO NOTHING;

-- Clients › Fidélisation › Type des cartes (009) : une carte à points valable au magasin et au dépôt, un point par
-- passage, 10 points au 5e passage et 25 au 10e
INSERT INTO typecarte (no_typecarte, libelle, paramobject) VALUES (245760, 'carte à points',
	'<?xml version="1.0" encoding="utf-16"?><SerialiseurOption xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance" xmlns:xsd="http://www.w3.org/2001/XMLSchema"><OptionCarte xsi:type="TPoint"><ActionCarte>Point</ActionCarte><Validite>RelativeCreation</Validite><NbJour>365</NbJour><Declancheur>TicketSimple</Declancheur><NbPalier>2</NbPalier><Paliers><ArrayOfDecimal><decimal>5</decimal><decimal>10</decimal></ArrayOfDecimal><ArrayOfDecimal><decimal>10</decimal><decimal>25</decimal></ArrayOfDecimal></Paliers></OptionCarte></SerialiseurOption>')
	ON CONFLICT DO NOTHING;
INSERT INTO cartemagasin (no_magasin, no_typecarte) VALUES (83574784, 245760), (16384, 245760) ON CONFLICT DO NOTHING;
-- Les objectifs de chiffre d'affaires (043) du magasin et de son vendeur pour la journée de caisse du
-- 11 mars 2025 (réalisé 215) et ses voisines. Numéros 12 << 14 et suivants.
INSERT INTO objectif (no_objectif, no_magasin, date_vte, ca_prev) VALUES (196608, 16384, '2025-03-10', 200),
	(196609, 16384, '2025-03-11', 200), (196610, 16384, '2025-03-12', 200) ON CONFLICT DO NOTHING;
INSERT INTO objectifs_vendeur (no_objectifs_vendeur, no_vendeur, date_vte, ca_prev) VALUES (196608, 83574784, '2025-03-11', 100)
	ON CONFLICT DO NOTHING;
-- Un modèle à vendre par lots (026 : Ventes › Lots, ventes quantitatives et promotions par ensembles) :
-- un t-shirt en deux tailles, en stock au magasin de démonstration ; le modèle du lot reprend ses
-- rattachements (étiquette, taxes, catégories, niveaux). Numéros 11 << 14.
-- Le modèle d'étiquette « standard » (007 Base de travail › Etiquettes) tel que son concepteur l'enregistre : 60 x 30 mm,
-- le modèle, la taille et le prix de l'article, éléments d'analyse livrés (original = 1) qui ne demandent pas de droit.
INSERT INTO mr_element (no_mr_element, uid, type_element, libelle, xml_def, original) VALUES
	(180224, '{2fb8cfd0-9f21-440b-9145-4415a36b52bb}', 0, 'Désignation',
		'<EMSQLElement><UID>{2fb8cfd0-9f21-440b-9145-4415a36b52bb}</UID><Name fr="Désignation" /><Title fr="Désignation" /><Legend fr="" /><Type>Texte</Type><NeedRight>false</NeedRight><SQLField><SQLField>ADDSTR(modele.code_modele, '' '', modele.libelle)</SQLField></SQLField></EMSQLElement>', 1),
	(180225, '{b39e4706-7b4e-4d15-8e5b-ec6051fa65ef}', 0, 'Libellé de taille',
		'<EMSQLElement><UID>{b39e4706-7b4e-4d15-8e5b-ec6051fa65ef}</UID><Name fr="Libellé de taille" /><Title fr="Libellé de taille" /><Legend fr="" /><Type>Texte</Type><NeedRight>false</NeedRight><SQLField><SQLField>libtaille.libelle</SQLField></SQLField></EMSQLElement>', 1),
	(180226, '{903f6bd2-d825-45bd-90ca-930f92fd33d7}', 0, 'Prix de vente',
		'<EMSQLElement><UID>{903f6bd2-d825-45bd-90ca-930f92fd33d7}</UID><Name fr="Prix de vente" /><Title fr="Prix de vente" /><Legend fr="" /><Type>UnitPrice</Type><NeedRight>false</NeedRight><SQLField><SQLField>article.pva</SQLField></SQLField></EMSQLElement>', 1)
	ON CONFLICT (no_mr_element) DO NOTHING;
INSERT INTO etiquette (no_etiquette, libelle, xml_def) VALUES (180224, 'standard',
	'<?xml version="1.0" encoding="utf-16"?><Etiquettes xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><Libelle /><Normal><BgHelper /><EtiquetteSize><Width>60</Width><Height>30</Height></EtiquetteSize><EtiquetteMargins><Left>0</Left><Right>0</Right><Top>0</Top><Bottom>0</Bottom></EtiquetteMargins><PlanchePaperSize><Height>0</Height><PaperName /><RawKind>0</RawKind><Width>0</Width></PlanchePaperSize><PlancheMargins><Left>5</Left><Right>5</Right><Top>5</Top><Bottom>5</Bottom></PlancheMargins><PlancheOrientation>false</PlancheOrientation><PlancheListing>false</PlancheListing><Fields><EtiquetteField><FieldUID>{2fb8cfd0-9f21-440b-9145-4415a36b52bb}</FieldUID><FieldUIDLibs /><Name>Désignation</Name><FrameWidth>0</FrameWidth><Orientation>0</Orientation><TextTransformation>None</TextTransformation><Symbole>None</Symbole><Alignment>Center</Alignment><LineAlignment>Center</LineAlignment><LibFormat>Longest</LibFormat><Bounds><Location><X>2</X><Y>2</Y></Location><Size><Width>56</Width><Height>8</Height></Size><X>2</X><Y>2</Y><Width>56</Width><Height>8</Height></Bounds><ForeColorDegradeMode>BackwardDiagonal</ForeColorDegradeMode><BackColorDegradeMode>BackwardDiagonal</BackColorDegradeMode><FrameColorDegradeMode>BackwardDiagonal</FrameColorDegradeMode><AutoCesure>false</AutoCesure><TxtShadow>false</TxtShadow><KeepArticleRef>false</KeepArticleRef><Police>arial;10;Regular</Police><ColorFore1>0;0;0;0;0;0;1;1;1</ColorFore1><ColorFore2>0;0;0;0;0;0;1;1;1</ColorFore2><ColorBack1>255;255;255;0;0;0;0;0;0</ColorBack1><ColorBack2>255;255;255;0;0;0;0;0;0</ColorBack2><ColorFrame1>0;0;0;0;0;0;1;1;1</ColorFrame1><ColorFrame2>0;0;0;0;0;0;1;1;1</ColorFrame2><Order>1</Order></EtiquetteField><EtiquetteField><FieldUID>{b39e4706-7b4e-4d15-8e5b-ec6051fa65ef}</FieldUID><FieldUIDLibs /><Name>Taille</Name><FrameWidth>0</FrameWidth><Orientation>0</Orientation><TextTransformation>None</TextTransformation><Symbole>None</Symbole><Alignment>Center</Alignment><LineAlignment>Center</LineAlignment><LibFormat>Longest</LibFormat><Bounds><Location><X>2</X><Y>11</Y></Location><Size><Width>56</Width><Height>8</Height></Size><X>2</X><Y>11</Y><Width>56</Width><Height>8</Height></Bounds><ForeColorDegradeMode>BackwardDiagonal</ForeColorDegradeMode><BackColorDegradeMode>BackwardDiagonal</BackColorDegradeMode><FrameColorDegradeMode>BackwardDiagonal</FrameColorDegradeMode><AutoCesure>false</AutoCesure><TxtShadow>false</TxtShadow><KeepArticleRef>false</KeepArticleRef><Police>arial;10;Regular</Police><ColorFore1>0;0;0;0;0;0;1;1;1</ColorFore1><ColorFore2>0;0;0;0;0;0;1;1;1</ColorFore2><ColorBack1>255;255;255;0;0;0;0;0;0</ColorBack1><ColorBack2>255;255;255;0;0;0;0;0;0</ColorBack2><ColorFrame1>0;0;0;0;0;0;1;1;1</ColorFrame1><ColorFrame2>0;0;0;0;0;0;1;1;1</ColorFrame2><Order>2</Order></EtiquetteField><EtiquetteField><FieldUID>{903f6bd2-d825-45bd-90ca-930f92fd33d7}</FieldUID><FieldUIDLibs /><Name>Prix</Name><FrameWidth>0</FrameWidth><Orientation>0</Orientation><TextTransformation>None</TextTransformation><Symbole>None</Symbole><Alignment>Center</Alignment><LineAlignment>Center</LineAlignment><LibFormat>Longest</LibFormat><Bounds><Location><X>2</X><Y>20</Y></Location><Size><Width>56</Width><Height>8</Height></Size><X>2</X><Y>20</Y><Width>56</Width><Height>8</Height></Bounds><ForeColorDegradeMode>BackwardDiagonal</ForeColorDegradeMode><BackColorDegradeMode>BackwardDiagonal</BackColorDegradeMode><FrameColorDegradeMode>BackwardDiagonal</FrameColorDegradeMode><AutoCesure>false</AutoCesure><TxtShadow>false</TxtShadow><KeepArticleRef>false</KeepArticleRef><Police>arial;10;Regular</Police><ColorFore1>0;0;0;0;0;0;1;1;1</ColorFore1><ColorFore2>0;0;0;0;0;0;1;1;1</ColorFore2><ColorBack1>255;255;255;0;0;0;0;0;0</ColorBack1><ColorBack2>255;255;255;0;0;0;0;0;0</ColorBack2><ColorFrame1>0;0;0;0;0;0;1;1;1</ColorFrame1><ColorFrame2>0;0;0;0;0;0;1;1;1</ColorFrame2><Order>3</Order></EtiquetteField></Fields></Normal><Solde><BgHelper /><EtiquetteSize><Width>50</Width><Height>50</Height></EtiquetteSize><EtiquetteMargins><Left>0</Left><Right>0</Right><Top>0</Top><Bottom>0</Bottom></EtiquetteMargins><PlanchePaperSize><Height>0</Height><PaperName /><RawKind>0</RawKind><Width>0</Width></PlanchePaperSize><PlancheMargins><Left>5</Left><Right>5</Right><Top>5</Top><Bottom>5</Bottom></PlancheMargins><PlancheOrientation>false</PlancheOrientation><PlancheListing>false</PlancheListing><Fields /></Solde><Solde2><BgHelper /><EtiquetteSize><Width>50</Width><Height>50</Height></EtiquetteSize><EtiquetteMargins><Left>0</Left><Right>0</Right><Top>0</Top><Bottom>0</Bottom></EtiquetteMargins><PlanchePaperSize><Height>0</Height><PaperName /><RawKind>0</RawKind><Width>0</Width></PlanchePaperSize><PlancheMargins><Left>5</Left><Right>5</Right><Top>5</Top><Bottom>5</Bottom></PlancheMargins><PlancheOrientation>false</PlancheOrientation><PlancheListing>false</PlancheListing><Fields /></Solde2></Etiquettes>') ON CONFLICT DO NOTHING;
INSERT INTO groupe_taxe (no_groupe_taxe, libelle) VALUES (180224, 'taux normal') ON CONFLICT DO NOTHING;
-- Les sous-familles de démonstration ont leur groupe de taxes et leur étiquette, qu'un modèle importé (057) reprend
UPDATE sous_famille SET no_groupe_taxe = 212992, no_etiquette = 180224 WHERE no_sous_famille IN (16384, 327680);
INSERT INTO categorie1 (no_categorie1, libelle) VALUES (180224, '') ON CONFLICT DO NOTHING;
INSERT INTO categorie2 (no_categorie2, libelle) VALUES (180224, '') ON CONFLICT DO NOTHING;
INSERT INTO categorie3 (no_categorie3, libelle) VALUES (180224, '') ON CONFLICT DO NOTHING;
INSERT INTO categorie4 (no_categorie4, libelle) VALUES (180224, '') ON CONFLICT DO NOTHING;
INSERT INTO modele (no_modele, no_sous_famille, no_marque, no_grille_taille, no_etiquette, no_groupe_taxe, no_categorie1, no_categorie2, no_categorie3, no_categorie4, code_modele, libelle)
	VALUES (180224, 327680, 327680, 327680, 180224, 180224, 180224, 180224, 180224, 180224, 'ts300', 't-shirt col rond') ON CONFLICT DO NOTHING;
INSERT INTO critmod (no_critmod, no_modele, no_collection, no_saison, libelle, pm, no_niveau1, no_niveau2, no_niveau3, no_niveau4)
	VALUES (180224, 180224, 327680, 327680, 'blanc', false, 16384001, 16384001, 16384001, 16384001) ON CONFLICT DO NOTHING;
INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, pa_hc, pa, pamp, premier_pa, pva, stock) VALUES
	(180224, 180224, 16384, 327680, 5, 5, 5, 5, 15, 12), (180225, 180224, 16384, 344064, 5, 5, 5, 5, 15, 9)
	ON CONFLICT DO NOTHING;

-- La caisse (082 Ventes › Vendre) : les codes barres des tailles S, M et L de la chemise ch100, que la
-- recherche de la caisse et les saisies par codes barres (inventaire, transfert) lisent ; celui de la L est un
-- code EAN 13 (type 1), comme un magasin en donne à ses articles, que l'état des stocks EDI (INVRPT, 057) transmet ; les S et M ont aussi le leur.
INSERT INTO code (no_code, code, type) VALUES (147456, '2001474560012', 0), (147457, '2001474560029', 0), (147458, '2001474560036', 1),
	(147459, '2103276800003', 1), (147460, '2103440640008', 1) ON CONFLICT DO NOTHING;
INSERT INTO critcode (no_code, no_critmod, no_libtaille) VALUES (147456, 327680, 327680), (147457, 327680, 344064), (147458, 327680, 360448),
	(147459, 327680, 327680), (147460, 327680, 344064) ON CONFLICT DO NOTHING;
-- Ceux du polo PO200 (le modèle à solder) et du t-shirt TS300 (le modèle des lots), en S et en M.
INSERT INTO code (no_code, code, type) VALUES (16384001, '2163840010016', 0), (16384002, '2163840010023', 0),
	(180224, '2001802240012', 0), (180225, '2001802240029', 0) ON CONFLICT DO NOTHING;
INSERT INTO critcode (no_code, no_critmod, no_libtaille) VALUES (16384001, 16384001, 327680), (16384002, 16384001, 344064),
	(180224, 180224, 327680), (180225, 180224, 344064) ON CONFLICT DO NOTHING;
-- Les articles de la chemise ch100 au dépôt, sans stock, où un transfert entre sites la reçoit.
INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, pa_hc, pa, pamp, premier_pa, pva, stock) VALUES
	(376832, 327680, 83574784, 327680, 12, 12, 12, 12, 39.90, 0), (393216, 327680, 83574784, 344064, 12, 12, 12, 12, 39.90, 0),
	(409600, 327680, 83574784, 360448, 12, 12, 12, 12, 39.90, 0) ON CONFLICT DO NOTHING;

-- Paramétrages : le magasin de démonstration a pour collection, pays et monnaie par défaut la
-- collection été 2026, la France et l'euro (comportement des utilisateurs, 007 BaseSetup) ; la caisse
-- (profil caisse) imprime ses tickets sur le port parallèle LPT1 (065 Port, Magasins › Ports d'impression).
INSERT INTO params_magasin (no_params_magasin, no_magasin, params_key, params_value) VALUES
	(62275584, 16384, 'paramscollectiondefaut', '327680'),
	(62291968, 16384, 'paramspaysdefaut', '16384'),
	(62308352, 16384, 'paramsmonnaiedefaut', '16384')
	ON CONFLICT DO NOTHING;
INSERT INTO params_magasin_profil (no_params_magasin_profil, no_magasin, no_profil, params_key, params_value) VALUES
	(62324736, 16384, 32768, 'paramsportticket', '<SerialiseurOption xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><OptionPort xsi:type="TOptionLPT"><TypeDePort>LPT</TypeDePort><PortName>LPT1</PortName></OptionPort></SerialiseurOption>')
	ON CONFLICT DO NOTHING;

-- Une analyse publique livrée avec la démonstration (mr_report, options Filters | Public | ModePortrait |
-- PrimaryHistogramme) : le stock par taille (éléments « Libellé de taille » ci-dessus et Stock de 2_basedata.sql), que lisent
-- l'onglet « Analyses » de la fiche stock, les analyses planifiées et la page web des analyses
INSERT INTO mr_report (no_mr_report, no_profil, uid_export, options, libelle, loc_path, xml_def) VALUES
	(16384, 49152, '{3c0f7a52-6b1e-4d2a-9a55-1f0d2c8e7b41}', 45, 'Stock par taille', '',
	'<EMEdition xmlns:xsd="http://www.w3.org/2001/XMLSchema" xmlns:xsi="http://www.w3.org/2001/XMLSchema-instance"><EMOptions>Filters Public ModePortrait PrimaryHistogramme</EMOptions><EditionUID>{3c0f7a52-6b1e-4d2a-9a55-1f0d2c8e7b41}</EditionUID><Title fr="Stock par taille" /><Path fr="" /><Notes fr="" /><Author>Rensaren</Author><SortUID><Descriptor><Order>Descending</Order><ColumnUID /></Descriptor></SortUID><DateCreate>2026-01-01T00:00:00</DateCreate><DateLastModif>2026-01-01T00:00:00</DateLastModif><Columns><EMEditionColumn><UID_Element>{6eb10b31-33ff-4c25-9c69-212e3a27f92d}</UID_Element><NormalStyle /><StyleOnCondition /><StyleCondition /><Order>0</Order></EMEditionColumn></Columns><Levels><EMEditionLevel><UID_Element>{b39e4706-7b4e-4d15-8e5b-ec6051fa65ef}</UID_Element><NormalStyle /><StyleOnCondition /><StyleCondition /><Order>0</Order><ShowCondition /></EMEditionLevel></Levels><Details /></EMEdition>')
	ON CONFLICT DO NOTHING;
