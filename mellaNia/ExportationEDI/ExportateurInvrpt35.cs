/*
 * Builds an INVRPT inventory report, document code 35, in the D 96A EAN004 form, with one message
 * per store and brand. When the base class raises EvUNB, one INVRPT functional group is added to
 * the interchange and the item counter is reset. Query returns one row per article with its stock,
 * movement and sales figures, sorted by store and then brand. Enregistrement walks these rows and
 * opens a new message with its header segments whenever the store or brand changes. Each row that
 * has an EAN code then adds its product segments to the current message held in _UNH.
 */
using System;
using System.Collections.Generic;
using System.Text;
using TemplateObjet;
using DalvaFen;
using mellaNia.EDI.Block;

namespace mellaNia.ExportationEDI
{
    internal class ExportateurInvrpt35 : ExportateurEDI
    {
        /// <summary>
        /// Serves both as the group identification and as the type of every message.
        /// </summary>
        private const string Groupe = "INVRPT";
        public ExportateurInvrpt35(ParamExportEdi ParamExportEdi)
            : base(ParamExportEdi)
        {
            // Hooking the UNB event means the group is created inside InitEDI, before Export runs.
            EvUNB += new EventHandler(ExportateurInvrpt_EvUNB);
        }

        #region Method
        /// <summary>
        /// Message currently receiving product lines. It is replaced whenever the store or brand
        /// changes.
        /// </summary>
        private UNH _UNH;
        private UNG _UNG;
        private void ExportateurInvrpt_EvUNB(object sender, EventArgs e)
        {
            #region Ajout du groupe fonctionnel

            _UNG = new UNG(_UNB.UNA);
            _UNG.IdentificationDeGroupeFonctionnel = Groupe;
            _UNG.S006.IdentificationDeLEmetteur = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
            _UNG.S006.QualifiantDuCodeDIdentificationEmetteur = "14";
            _UNG.S007.IdentificationDuDestinataireDeLApplication = _ParamExportEdi.CronArgsExportEDI.IdentificationDuDestinataire;
            _UNG.S007.QualifiantDuCodeDIdentificationApplication = "14";
            _UNG.S004.DateDePreparation = string.Format("{0:yyMMdd}", _Date);
            _UNG.S004.HeureDePreparation = string.Format("{0:HHmm}", _Date);

            // The group reference is drawn from the same numbering as the interchange and message
            // references.
            _UNG.NumDeReferenceDuGroupeFonctionnel = CalCulNoEdi();
            _UNG.AgenceDeControle = "UN";
            _UNG.S008.NumeroDeLaVersionDuMessage = "D";
            _UNG.S008.NumeroDEdition = "96A";
            _UNG.S008.CodeAttribueParLAssociation = "EAN004";

            _UNB.UNGs.Add(_UNG);
            #endregion

            // Because the counter is reset here, line numbering restarts at each InitEDI, and
            // Export writes nothing unless a row with a code follows.
            _Cpt = 0;
        }

        protected override void Enregistrement(ProgressTraitment Traitement, List<object[]> ListDonnee)
        {
            #region Création des blocs UNH

            string MagsinEncours = "", MarqueEncours = "";
            BGM BGM;
            DTM DTM, DTM2, DTM3;
            NAD NAD, NAD2, NAD3;
            RFF RFF;
            LIN LIN;
            PIA PIA;
            QTY QTY, QTY2, QTY3, QTY4;
            DTM DTM4;
            PRI PRI;
            RFF RFF4;

            foreach (object[] item in ListDonnee)
            {
                Traitement.CancelCheck();

                if (item[0] == null || item[0] == DBNull.Value)
                {
                    // si code EDI null ne pas exporter la ligne
                    continue;
                }
                #region Ajout entête

                // Column 8 is the store and column 9 the brand. Rows arrive sorted by them, so
                // each change starts a new message. For example, rows (1, A), (1, A), (1, B) give
                // two messages with two lines and one line. The empty starting values open a
                // message on the first row unless both its columns convert to empty text.
                if (MagsinEncours != Convert.ToString(item[8]) ||
                    MarqueEncours != Convert.ToString(item[9]))
                {
                    MagsinEncours = Convert.ToString(item[8]);
                    MarqueEncours = Convert.ToString(item[9]);

                    _UNH = new UNH(_UNB.UNA);
                    // This reference is also reused below as the BGM document number.
                    _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi();
                    _UNH.S009.IdentificationTypeDeMessage = Groupe;
                    _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                    _UNH.S009.NumeroDEdition = "96A";
                    _UNH.S009.AgenceDeControle = "UN";
                    _UNH.S009.CodeAttribueParLAssociation = "EAN004";

                    _UNG.UNHs.Add(_UNH);

                    #region Création du bloc BGM

                    BGM = new BGM(_UNB.UNA);
                    // Document code 35, with code list agency 9.
                    BGM.C002.NomDuDocumentOuMessageEnCode = "35";
                    BGM.C002.OrganismeResponsableDeLaListeDeCodes = "9";
                    BGM.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;

                    _UNH.WriteEDIs.Add(BGM);

                    #endregion

                    #region Création du bloc DTM (Date d'inventaire)

                    DTM = new DTM(_UNB.UNA);
                    // All three header dates are written as eight-digit yyyyMMdd text with format
                    // qualifier 112. The per-line date below uses 102.
                    DTM.C507.QualifiantDeLaDateOuHeureOuPeriode = "366";
                    DTM.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", _Date);
                    DTM.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "112";

                    _UNH.WriteEDIs.Add(DTM);

                    #endregion

                    #region Création du bloc DTM (Date de début d'inventaire)
                    DTM2 = new DTM(_UNB.UNA);
                    DTM2.C507.QualifiantDeLaDateOuHeureOuPeriode = "194";
                    // Start date is the export date minus XJouDebut days. With XJouDebut = 7 it
                    // falls a week before the end date, which repeats _Date. Query uses the same
                    // window.
                    DTM2.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", _Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut));
                    DTM2.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "112";
                    _UNH.WriteEDIs.Add(DTM2);

                    #endregion

                    #region Création du bloc DTM (Date de fin d'inventaire)
                    DTM3 = new DTM(_UNB.UNA);
                    DTM3.C507.QualifiantDeLaDateOuHeureOuPeriode = "206";
                    DTM3.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", _Date);
                    DTM3.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "112";
                    _UNH.WriteEDIs.Add(DTM3);

                    #endregion

                    #region Création du bloc NAD

                    NAD = new NAD(_UNB.UNA);
                    NAD.QualifiantDeLIntervenant = "SU";
                    // Query only returns brands listed in the arguments, so this lookup finds the
                    // row's brand.
                    NAD.C082.IdentificationDeLintervenant = _DMarque[MarqueEncours].IdentificationDuFournisseur;
                    NAD.C082.OrganismeResponsableDeLaListeDeCodes = "9";

                    _UNH.WriteEDIs.Add(NAD);

                    #endregion

                    #region Création du bloc NAD (2)

                    NAD2 = new NAD(_UNB.UNA);
                    NAD2.QualifiantDeLIntervenant = "CO";
                    // The sender id is reused as the CO party.
                    NAD2.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
                    NAD2.C082.OrganismeResponsableDeLaListeDeCodes = "9";

                    _UNH.WriteEDIs.Add(NAD2);

                    #endregion

                    #region Création du bloc NAD (3)

                    NAD3 = new NAD(_UNB.UNA);
                    NAD3.QualifiantDeLIntervenant = "GY";
                    // Query only returns stores listed in the arguments, so this lookup finds the
                    // row's store.
                    NAD3.C082.IdentificationDeLintervenant = _DMagasin[MagsinEncours].IdentificationDuMagasin;
                    NAD3.C082.OrganismeResponsableDeLaListeDeCodes = "9";

                    _UNH.WriteEDIs.Add(NAD3);

                    #endregion

                    #region Création du bloc RFF

                    RFF = new RFF(_UNB.UNA);
                    RFF.C506.QualifiantDeLaReference = "API";
                    // The store's internal API code, sent under reference qualifier API.
                    RFF.C506.NumeroDeLaReference = _DMagasin[MagsinEncours].CodeInterne_API;

                    _UNH.WriteEDIs.Add(RFF);

                    #endregion
                }

                #endregion

                #region Ajout Bloc du produit

                #region Création du bloc LIN

                // Incremented before use, so line numbers start at 1. They are not reset per
                // message and keep rising across all messages. The final value is the count that
                // Export returns.
                _Cpt++;

                LIN = new LIN(_UNB.UNA);
                LIN.NumeroDeLigne = _Cpt.ToString();
                //Le code EAN (contenu dans le champ item[0] lors de la récupération des produits à inventorier) 
                //doit être exporté
                LIN.C212.CodeDeLObjet = Convert.ToString(item[0]).Trim();
                // EN marks the object code as an EAN number.
                LIN.C212.TypeDeCodeDeLObjet = "EN";

                _UNH.WriteEDIs.Add(LIN);

                #endregion

                #region Création du bloc PIA

                PIA = new PIA(_UNB.UNA);
                PIA.QualifiantDeLaFonctionIdentificationDuProduit = "1";
                // Column 1 is the model code, sent with type SA.
                PIA.C212_0.CodeDeLObjet = Convert.ToString(item[1]);
                PIA.C212_0.TypeDeCodeDeLObjet = "SA";

                _UNH.WriteEDIs.Add(PIA);

                #endregion

                #region Création du bloc QTY

                QTY = new QTY(_UNB.UNA);
                QTY.C186.QualifiantDeQuantite = "17";// 17 Stock théorique en fin de période
                // Column 2 is the stock recomputed at _Date by the first expression of Query.
                QTY.C186.Quantite = Convert.ToString(item[2]);
                QTY.C186.QualifiantDeLUniteDeMesure = "PCE";

                _UNH.WriteEDIs.Add(QTY);

                #endregion

                #region Création du bloc QTY (2)

                QTY2 = new QTY(_UNB.UNA);
                QTY2.C186.QualifiantDeQuantite = "48";// 48 Réapprovisionnement éventuel
                // Column 3 is the window's detmvt quantity with flag_type up to 255, excluding
                // 131.
                QTY2.C186.Quantite = Convert.ToString(item[3]);
                QTY2.C186.QualifiantDeLUniteDeMesure = "PCE";

                _UNH.WriteEDIs.Add(QTY2);

                #endregion

                #region Création du bloc QTY (3)

                QTY3 = new QTY(_UNB.UNA);
                QTY3.C186.QualifiantDeQuantite = "153";// 153 Ventes du produit sur la période
                // Column 4 is the detvte quantity sold within the window.
                QTY3.C186.Quantite = Convert.ToString(item[4]);
                QTY3.C186.QualifiantDeLUniteDeMesure = "PCE";

                _UNH.WriteEDIs.Add(QTY3);

                #endregion

                #region Création du bloc QTY (4)

                QTY4 = new QTY(_UNB.UNA);
                QTY4.C186.QualifiantDeQuantite = "191";// 191 Stock théorique de début d'inventaire
                // Column 5 is the negated sum of the window's detmvt quantities that have
                // flag_type 131.
                QTY4.C186.Quantite = Convert.ToString(item[5]);
                QTY4.C186.QualifiantDeLUniteDeMesure = "PCE";

                _UNH.WriteEDIs.Add(QTY4);

                #endregion

                #region Création du bloc DTM (4)

                // Column 6, the last sale date, is optional. When it is null, the line gets no DTM
                // 386 segment.
                if (item[6] != null && item[6] != DBNull.Value)
                {
                    DTM4 = new DTM(_UNB.UNA);
                    DTM4.C507.QualifiantDeLaDateOuHeureOuPeriode = "386";
                    DTM4.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", Convert.ToDateTime(item[6]));
                    DTM4.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";

                    _UNH.WriteEDIs.Add(DTM4);
                }

                #endregion

                #region Création du bloc PRI

                PRI = new PRI(_UNB.UNA);
                PRI.C509.QualifiantDuPrix = "AAB";
                // Column 7 is formatted with two decimals through the UNA's NumberFormatInfo. For
                // example, 12.5 becomes 12.50 with that format's decimal mark.
                PRI.C509.Prix = string.Format(_UNB.UNA.NumberFormatInfo, "{0:#0.00}", Convert.ToDecimal(item[7]));
                PRI.C509.QualifiantDeLUniteDeMesure = "PCE";

                _UNH.WriteEDIs.Add(PRI);

                #endregion

                #region Création du bloc RFF (4)

                RFF4 = new RFF(_UNB.UNA);
                RFF4.C506.QualifiantDeLaReference = "ZZZ";
                // The store-level ZZZ code is repeated on every product line.
                RFF4.C506.NumeroDeLaReference = _DMagasin[MagsinEncours].CodeArticle_ZZZ;

                _UNH.WriteEDIs.Add(RFF4);

                #endregion

                #endregion
            }

            #endregion
        }

        protected override string Query()
        {
            StringBuilder Query = new StringBuilder();

            // Columns in the order Enregistrement reads them: 0 EAN code, 1 model code, 2 stock at
            // _Date, 3 to 5 window figures, 6 last sale date, 7 price, 8 store, 9 brand.
            Query.Append("SELECT MAX(co.code), m.code_modele, a.stock ");

            // ventes
            // +vendu entre date premier et dernier article vendu

            Query.Append("+ COALESCE((");
            // Each subquery sits inside COALESCE(..., 0), so an article without matching rows adds
            // zero instead of turning the whole sum into NULL.
            Query.Append("SELECT SUM(d.qt_vte) ");
            Query.Append("FROM detvte AS d ");
            // Dates are inserted as quoted literals from FormatSQLDate. The strict "after _Date"
            // test adds back sales made after the export date.
            Query.AppendFormat("WHERE d.no_article = a.no_article AND d.date_vte > '{0}' ", StringSQL.FormatSQLDate(_Date));
            Query.Append("), 0) ");
            // entree < date premier et dernier article vendu
            Query.Append("+ COALESCE((");
            Query.Append("SELECT SUM(d.qt_t) ");
            Query.Append("FROM dettra AS d ");
            Query.Append("LEFT JOIN ligtra AS l ON(d.no_ligtra = l.no_ligtra) ");
            Query.Append("LEFT JOIN enttra AS e ON(e.no_enttra = l.no_enttra) ");
            // Transfer quantities after _Date where the article matches no_articled are added.
            Query.AppendFormat("WHERE d.no_articled = a.no_article AND e.date_ent > '{0}' ", StringSQL.FormatSQLDate(_Date));
            Query.Append("), 0) ");

            Query.Append("- COALESCE((");
            Query.Append("SELECT SUM(d.qt_t) ");
            Query.Append("FROM dettra AS d ");
            Query.Append("LEFT JOIN ligtra AS l ON(d.no_ligtra = l.no_ligtra) ");
            Query.Append("LEFT JOIN enttra AS e ON(e.no_enttra = l.no_enttra) ");
            // Same transfer lines, matched on no_articlec instead, are subtracted.
            Query.AppendFormat("WHERE d.no_articlec = a.no_article AND e.date_ent > '{0}' ", StringSQL.FormatSQLDate(_Date));
            Query.Append("), 0) ");

            // sortie des articles STKWEB+ENLWEB+ENLVRP+CRELOC
            Query.Append("- COALESCE((");
            Query.Append("SELECT SUM(d.qt_liv) ");
            Query.Append("FROM detmvt AS d ");
            Query.Append("LEFT JOIN ligmvt AS l ON(d.no_ligmvt = l.no_ligmvt) ");
            Query.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
            // Subtracts detmvt movements after _Date with flag_type up to 255. The closing "), 0),
            // " ends column 2.
            Query.AppendFormat("WHERE d.no_article = a.no_article AND e.date_ent > '{0}' AND d.flag_type <= '{1}'", StringSQL.FormatSQLDate(_Date), 255);
            Query.Append("), 0), ");

            // Calcul des articles vendu entre date debut et date fin d'inventaire
            Query.Append("COALESCE((");
            Query.Append("SELECT SUM(d.qt_liv) ");
            Query.Append("FROM detmvt AS d ");
            Query.Append("LEFT JOIN ligmvt AS l ON(d.no_ligmvt = l.no_ligmvt) ");
            Query.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
            // Window bounds are inclusive at both ends, from _Date minus XJouDebut days to _Date.
            // Placeholder {2} is the start date, {0} the end date and {3} the excluded flag 131.
            Query.AppendFormat("WHERE d.no_article = a.no_article AND e.date_ent >= '{2}' AND e.date_ent <= '{0}' AND d.flag_type <= '{1}' AND d.flag_type <> '{3}'", StringSQL.FormatSQLDate(_Date), 255, StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)), 131);
            Query.Append("), 0), ");

            Query.Append("COALESCE((");
            Query.Append("SELECT SUM(d.qt_vte) ");
            Query.Append("FROM detvte AS d ");
            // Here {1} is the window start and {0} the window end, both inclusive.
            Query.AppendFormat("WHERE d.no_article = a.no_article AND d.date_vte >= '{1}' AND d.date_vte <= '{0}' ", StringSQL.FormatSQLDate(_Date), StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)));
            Query.Append("), 0), ");

            Query.Append("COALESCE((");
            // SUM is negated, so column 5 carries the opposite sign of the stored quantities.
            Query.Append("SELECT -SUM(d.qt_liv) ");
            Query.Append("FROM detmvt AS d ");
            Query.Append("LEFT JOIN ligmvt AS l ON(d.no_ligmvt = l.no_ligmvt) ");
            Query.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
            Query.AppendFormat("WHERE d.no_article = a.no_article AND e.date_ent >= '{1}' AND e.date_ent <= '{0}' AND d.flag_type = '{2}'", StringSQL.FormatSQLDate(_Date), StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)), 131);
            Query.Append("), 0), ");


            // Store and brand end the column list, at positions 8 and 9.
            Query.Append("a.derniere_date_vte, a.pva, a.no_magasin, m.no_marque ");
            Query.Append("FROM article AS a ");
            Query.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            Query.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            Query.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
            Query.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            // Only codes of type EAN13 join. MAX(co.code) keeps one when there are several, and
            // the HAVING clause drops articles that have none.
            Query.AppendFormat("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = '{0}') ", (int)TTypeDeCode.EAN13);
            // Single quotes are doubled so the supplier number stays inside its quoted literal.
            string noFournisseur = Convert.ToString(_ParamExportEdi.CronArgsExportEDI.No_Fournisseur).Replace("'", "''");
            // The store and brand lists come from the same arguments that fill _DMagasin and
            // _DMarque.
            Query.AppendFormat("WHERE m.quarantaine = 0 AND c.quarantaine = 0 AND a.no_magasin IN({0}) AND lfm.no_fournisseur = '{1}' AND m.no_marque  IN({2})", StringSQL.GenerationIN(_Magasin), noFournisseur, StringSQL.GenerationIN(_Marque));
            // Grouping on a.no_article keeps one row per article even when it has several codes.
            Query.Append("GROUP BY m.code_modele, a.stock, a.no_article, a.derniere_date_vte, a.pva, a.no_magasin, m.no_marque ");
            Query.Append("HAVING MAX(co.code) is not null ");
            // Sorting by store and then brand lets Enregistrement open a new message only when one
            // of them changes.
            Query.Append("ORDER BY a.no_magasin, m.no_marque ");

            return Query.ToString();
        }
        #endregion
    }
}
