/*
 * Produces an EDIFACT SLSRPT sales report from the sales tables. RechercheInformation binds the
 * run's period, stores, supplier and brands to the SQL in Query, buffers every returned row and
 * passes the list to Enregistrement. The handler attached to the base class's EvUNB event adds one
 * UNG functional group to the interchange and resets the shared line counter _Cpt. Enregistrement
 * opens a new UNH message in that group each time the store or brand changes between consecutive
 * rows, and appends LIN, PIA, QTY, PRI and RFF segments for each row to the current message.
 * Messages only open on a change, so rows must come sorted by store then brand, which the query's
 * ORDER BY provides.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using RepGestionSQL;
using TemplateObjet;
using DalvaFen;
using mellaNia.EDI.Block;

namespace mellaNia.ExportationEDI
{
    /// <summary>
    /// SLSRPT rapport des ventes : un message par magasin et marque, une ligne produit par
    /// article vendu sur la période (date du rapport moins XJouDebut jours jusqu'à la date du
    /// rapport).
    /// </summary>
    internal class ExporteurSlsrpt : ExportateurEDI
    {
        /// <summary>
        /// Used as the functional group identification of the UNG and as the message type of every
        /// UNH, so the group and its messages carry the same type.
        /// </summary>
        private const string Groupe = "SLSRPT";
        public ExporteurSlsrpt(ParamExportEdi ParamExportEdi)
            : base(ParamExportEdi)
        {
            // Enregistrement adds every message to _UNG, so the group built by this handler must
            // exist before any row is written. The handler is attached here so it runs whenever
            // the base class raises EvUNB.
            EvUNB += new EventHandler(ExporteurSlsrpt_EvUNB);
        }

        #region Method
        /// <summary>
        /// The message being filled. It is replaced at each store or brand change, and every
        /// product segment goes into whichever message is current.
        /// </summary>
        private UNH _UNH;
        private UNG _UNG;

        /// <summary>
        /// Le groupe SLSRPT de l'échange ; les lignes sont renumérotées à partir de 1.
        /// </summary>
        private void ExporteurSlsrpt_EvUNB(object sender, EventArgs e)
        {
            #region Ajout du groupe fonctionnel

            // The group is built with the interchange's UNA, so its separators and number format
            // match those of the UNB.
            _UNG = new UNG(_UNB.UNA);
            _UNG.IdentificationDeGroupeFonctionnel = Groupe;
            _UNG.S006.IdentificationDeLEmetteur = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
            _UNG.S006.QualifiantDuCodeDIdentificationEmetteur = "14";
            _UNG.S007.IdentificationDuDestinataireDeLApplication = _ParamExportEdi.CronArgsExportEDI.IdentificationDuDestinataire;
            _UNG.S007.QualifiantDuCodeDIdentificationApplication = "14";
            // Preparation date and time come from the same _Date used for the report dates, as
            // six-digit yyMMdd and four-digit HHmm.
            _UNG.S004.DateDePreparation = string.Format("{0:yyMMdd}", _Date);
            _UNG.S004.HeureDePreparation = string.Format("{0:HHmm}", _Date);

            // CalCulNoEdi also numbers each UNH, so the group reference and the message references
            // come from the same counter.
            _UNG.NumDeReferenceDuGroupeFonctionnel = CalCulNoEdi();
            _UNG.AgenceDeControle = "UN";
            // Version D, release 96A and association code EAN004 are repeated in each UNH's S009,
            // so the group and its messages declare the same directory.
            _UNG.S008.NumeroDeLaVersionDuMessage = "D";
            _UNG.S008.NumeroDEdition = "96A";
            _UNG.S008.CodeAttribueParLAssociation = "EAN004";

            _UNB.UNGs.Add(_UNG);
            #endregion

            // The counter is reset only here, not per message, so LIN numbers keep rising across
            // all messages of the group. With two stores of three rows each, the second message's
            // lines are 4, 5 and 6.
            _Cpt = 0;
        }

        /// <summary>
        /// Colonnes de Query : 0 EAN, 1 code modèle, 2 quantité vendue, 3 montant vendu,
        /// 4 magasin, 5 marque.
        /// </summary>
        protected override void Enregistrement(ProgressTraitment Traitement, List<object[]> ListDonnee)
        {
            // Both start empty, so the first exported row normally differs and opens the first
            // message before any product segment is added to _UNH.
            string MagsinEncours = "", MarqueEncours = "";
            BGM BGM;
            DTM DTM, DTM2, DTM3;
            NAD NAD, NAD2;
            LOC LOC;
            RFF RFF;
            LIN LIN;
            PIA PIA;
            QTY QTY;
            PRI PRI;
            RFF RFF2;

            foreach (object[] item in ListDonnee)
            {
                // Checked once per row, so a cancelled run stops between rows rather than after
                // the whole list.
                Traitement.CancelCheck();

                // si code EDI null ne pas exporter la ligne
                if (item[0] == null || item[0] == DBNull.Value)
                    continue;

                #region Ajout entête

                // Compared as strings. A change of store or of brand starts a new UNH: rows (store
                // 1, brand 7), (1, 7), (1, 9), (2, 9) give three messages.
                if (MagsinEncours != Convert.ToString(item[4]) ||
                    MarqueEncours != Convert.ToString(item[5]))
                {
                    MagsinEncours = Convert.ToString(item[4]);
                    MarqueEncours = Convert.ToString(item[5]);

                    _UNH = new UNH(_UNB.UNA);
                    // The same reference becomes the BGM document number a few lines below.
                    _UNH.NumeroDeReferenceDuMessage = CalCulNoEdi();
                    _UNH.S009.IdentificationTypeDeMessage = Groupe;
                    _UNH.S009.NumeroDeLaVersionDuMessage = "D";
                    _UNH.S009.NumeroDEdition = "96A";
                    _UNH.S009.AgenceDeControle = "UN";
                    _UNH.S009.CodeAttribueParLAssociation = "EAN004";

                    _UNG.UNHs.Add(_UNH);

                    // 73 : rapport de données de ventes
                    BGM = new BGM(_UNB.UNA);
                    BGM.C002.NomDuDocumentOuMessageEnCode = "73";
                    BGM.C002.OrganismeResponsableDeLaListeDeCodes = "9";
                    BGM.NumeroDuDocumentOuMessage = _UNH.NumeroDeReferenceDuMessage;
                    _UNH.WriteEDIs.Add(BGM);

                    // Date du document
                    DTM = new DTM(_UNB.UNA);
                    DTM.C507.QualifiantDeLaDateOuHeureOuPeriode = "137";
                    // Qualifier 102 on each DTM marks the value as yyyyMMdd.
                    DTM.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", _Date);
                    DTM.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                    _UNH.WriteEDIs.Add(DTM);

                    // Début et fin de la période des ventes
                    DTM2 = new DTM(_UNB.UNA);
                    DTM2.C507.QualifiantDeLaDateOuHeureOuPeriode = "194";
                    // The period start is _Date minus XJouDebut days, the same offset bound to
                    // @debut in RechercheInformation, so the declared period matches the rows
                    // queried. With XJouDebut 7 it covers the seven days before _Date plus _Date
                    // itself; the query includes both ends.
                    DTM2.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", _Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut));
                    DTM2.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                    _UNH.WriteEDIs.Add(DTM2);

                    DTM3 = new DTM(_UNB.UNA);
                    DTM3.C507.QualifiantDeLaDateOuHeureOuPeriode = "206";
                    DTM3.C507.DateOuHeureOuPeriode = string.Format("{0:yyyyMMdd}", _Date);
                    DTM3.C507.QualifiantDuFormatDeLaDateOuHeureOuPeriode = "102";
                    _UNH.WriteEDIs.Add(DTM3);

                    NAD = new NAD(_UNB.UNA);
                    NAD.QualifiantDeLIntervenant = "SU";
                    // The supplier identification comes from the brand entry keyed by the current
                    // brand string. The location and the FG reference come from the store entry
                    // keyed by the current store string.
                    NAD.C082.IdentificationDeLintervenant = _DMarque[MarqueEncours].IdentificationDuFournisseur;
                    NAD.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                    _UNH.WriteEDIs.Add(NAD);

                    NAD2 = new NAD(_UNB.UNA);
                    NAD2.QualifiantDeLIntervenant = "CO";
                    // The CO party reuses the sender identification also written in the UNG.
                    NAD2.C082.IdentificationDeLintervenant = _ParamExportEdi.CronArgsExportEDI.IdentificationDeLEmetteur;
                    NAD2.C082.OrganismeResponsableDeLaListeDeCodes = "9";
                    _UNH.WriteEDIs.Add(NAD2);

                    // 162 : lieu de vente (le magasin)
                    LOC = new LOC(_UNB.UNA);
                    LOC.QualifiantDuLieuOuEmplacement = "162";
                    LOC.C517.IdentificationDuLieuOuEmplacement = _DMagasin[MagsinEncours].IdentificationDuMagasin;
                    LOC.C517.OrganismeResponsableDeLaListeDeCodes = "9";
                    _UNH.WriteEDIs.Add(LOC);

                    RFF = new RFF(_UNB.UNA);
                    RFF.C506.QualifiantDeLaReference = "FG";
                    RFF.C506.NumeroDeLaReference = _DMagasin[MagsinEncours].CodeVte_FG;
                    _UNH.WriteEDIs.Add(RFF);
                }

                #endregion

                #region Ajout Bloc du produit

                // Incremented only for exported rows, after the header block, so rows skipped for
                // a null code take no line number.
                _Cpt++;

                LIN = new LIN(_UNB.UNA);
                LIN.NumeroDeLigne = _Cpt.ToString();
                // The code is trimmed to drop any padding from the database value; EN marks it as
                // an EAN code.
                LIN.C212.CodeDeLObjet = Convert.ToString(item[0]).Trim();
                LIN.C212.TypeDeCodeDeLObjet = "EN";
                _UNH.WriteEDIs.Add(LIN);

                PIA = new PIA(_UNB.UNA);
                PIA.QualifiantDeLaFonctionIdentificationDuProduit = "1";
                // The model code is sent as a supplementary SA identification beside the EAN in
                // LIN.
                PIA.C212_0.CodeDeLObjet = Convert.ToString(item[1]);
                PIA.C212_0.TypeDeCodeDeLObjet = "SA";
                _UNH.WriteEDIs.Add(PIA);

                // 153 : quantité vendue sur la période
                int Qte = Convert.ToInt32(item[2]);
                // The summed quantity is also the divisor of the average price below.
                QTY = new QTY(_UNB.UNA);
                QTY.C186.QualifiantDeQuantite = "153";
                QTY.C186.Quantite = Qte.ToString();
                QTY.C186.QualifiantDeLUniteDeMesure = "PCE";
                _UNH.WriteEDIs.Add(QTY);

                // Prix de vente moyen de la période (montant vendu / quantité vendue)
                PRI = new PRI(_UNB.UNA);
                PRI.C509.QualifiantDuPrix = "AAA";
                // The average is the summed amount divided by the summed quantity: 59.97 over 3
                // pieces gives 19.99. Formatting with the UNA's NumberFormatInfo makes the decimal
                // mark follow the interchange settings. A zero quantity gives 0.00 instead of a
                // division by zero.
                PRI.C509.Prix = string.Format(_UNB.UNA.NumberFormatInfo, "{0:#0.00}", Qte == 0 ? 0m : Convert.ToDecimal(item[3]) / Qte);
                PRI.C509.QualifiantDeLUniteDeMesure = "PCE";
                _UNH.WriteEDIs.Add(PRI);

                RFF2 = new RFF(_UNB.UNA);
                RFF2.C506.QualifiantDeLaReference = "X47";
                // The X47 reference is repeated on every product line of the message and is taken
                // from the current store.
                RFF2.C506.NumeroDeLaReference = _DMagasin[MagsinEncours].Code_X47;
                _UNH.WriteEDIs.Add(RFF2);

                #endregion
            }
        }

        /// <summary>
        /// Lit les lignes de Query en lui passant ses valeurs (période, type de code, magasins,
        /// fournisseur, marques) comme paramètres de la commande.
        /// </summary>
        public override void RechercheInformation()
        {
            // All rows are held in memory, so the reader and command are closed before
            // Enregistrement builds the segments.
            List<object[]> listDonnee = new List<object[]>();

            SQLDirectReader SQLReader = new SQLDirectReader(_ParamExportEdi.SqlConnection);
            // This delegate runs inside SQLReader.Execute below and fills the captured listDonnee.
            SQLReader.RawTraitement += delegate(SQLDirectReader Lecteur)
            {
                IDbCommand Command = Lecteur.CreateCommand(Query());
                try
                {
                    // Only EAN13 codes are joined, so each row's code column is either an EAN13 or
                    // null.
                    AjouteParametre(Command, "@type_code", (int)TTypeDeCode.EAN13);
                    AjouteParametre(Command, "@debut", StringSQL.FormatSQLDate(_Date.AddDays(-_ParamExportEdi.CronArgsExportEDI.XJouDebut)));
                    AjouteParametre(Command, "@fin", StringSQL.FormatSQLDate(_Date));
                    // The store and brand lists are bound as arrays and cast to int8[] for the ANY
                    // tests in the query.
                    AjouteParametre(Command, "@magasins", _Magasin.ToArray());
                    AjouteParametre(Command, "@fournisseur", Convert.ToString(_ParamExportEdi.CronArgsExportEDI.No_Fournisseur));
                    AjouteParametre(Command, "@marques", _Marque.ToArray());
                    using (IDataReader DataReader = Command.ExecuteReader())
                    {
                        while (DataReader.Read())
                        {
                            Lecteur.CancelCheck();

                            // GetValues fills the array in the column order of Query, which is the
                            // order Enregistrement reads by index.
                            object[] values = new object[DataReader.FieldCount];
                            DataReader.GetValues(values);
                            listDonnee.Add(values);
                        }
                    }
                }
                finally
                {
                    // Done in finally, so the command is released even when a cancel check or the
                    // reader throws.
                    Lecteur.CloseCommand(Command);
                    Command.Dispose();
                }
            };

            SQLReader.Execute(_ParamExportEdi.CronTraitment);

            // Runs after Execute returns, with the same progress object, so cancellation still
            // works while segments are built.
            Enregistrement(_ParamExportEdi.CronTraitment, listDonnee);
        }

        /// <summary>
        /// No DbType is set, so the provider infers the type from the value's runtime type.
        /// </summary>
        private static void AjouteParametre(IDbCommand Command, string Nom, object Valeur)
        {
            IDbDataParameter Parameter = Command.CreateParameter();
            Parameter.ParameterName = Nom;
            Parameter.Value = Valeur;
            Command.Parameters.Add(Parameter);
        }

        protected override string Query()
        {
            StringBuilder Query = new StringBuilder();

            // MAX(co.code) picks a single code when an article has several EAN13 codes. The sums
            // add all detail lines of the article within the period.
            Query.Append("SELECT MAX(co.code), m.code_modele, SUM(d.qt_vte), SUM(d.pvt), a.no_magasin, m.no_marque ");
            Query.Append("FROM detvte AS d ");
            Query.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) ");
            Query.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
            Query.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
            Query.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            Query.Append("LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) ");
            Query.Append("LEFT JOIN lienfourmarque AS lfm ON(m.no_marque = lfm.no_marque) ");
            Query.Append("LEFT JOIN critcode AS cc ON(cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ");
            // The type filter sits in the join condition, so an article without an EAN13 keeps its
            // row with a null code; HAVING then drops those groups.
            Query.Append("LEFT JOIN code AS co ON(cc.no_code = co.no_code AND co.type = @type_code) ");
            // Quarantined detail lines are excluded, and both period bounds are inclusive.
            Query.Append("WHERE d.quarantaine = 0 AND e.date_vte >= CAST(@debut AS date) AND e.date_vte <= CAST(@fin AS date) ");
            Query.Append("AND a.no_magasin = ANY(CAST(@magasins AS int8[])) AND lfm.no_fournisseur = CAST(@fournisseur AS int8) AND m.no_marque = ANY(CAST(@marques AS int8[])) ");
            // Grouping by article as well as model gives one row per article and store, even when
            // several articles share a model code.
            Query.Append("GROUP BY m.code_modele, a.no_article, a.no_magasin, m.no_marque ");
            Query.Append("HAVING MAX(co.code) is not null ");
            // Trié par magasin puis marque : un message par couple.
            Query.Append("ORDER BY a.no_magasin, m.no_marque ");

            return Query.ToString();
        }
        #endregion
    }
}
