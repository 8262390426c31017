/*
 * Exports articles, stores and sales for one supplier as text files and emails them. Run builds
 * one SQL query for each enabled export and gives it to a SQLDirectReader. That reader's
 * DatasTraitment handler writes a temporary ASCII file and returns its path through
 * ContextReturnData. Run keeps two lists in step, one of temporary paths and one of the names to
 * send, and passes both to SendFiles. It then deletes every temporary file in a finally block. The
 * sales handler writes fixed-width lines ticket by ticket, and _fin closes each ticket.
 * _ReturnTypeRef and _ReturnLibelle turn payment types into codes and labels, and Run must fill
 * _DicMapp before any handler reads it.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RepGestionBase.Utilitaire.TacheCron;
using System.Data;
using TemplateObjet;
using TemplateObjet.API;
using RepGestionBase;
using logger;
using RepGestionSQL;
using System.IO;

namespace piu_Pririfen
{
    public class TachePririfen : CronTacheWithArgs<CronArgsPririfen>
    {
        /// <summary>
        /// The three prefixes are matched with SUBSTRING in the sales query, using lengths 4, 2 and
        /// 6 that equal their string lengths. Changing a prefix's length means changing the
        /// matching FOR count too.
        /// </summary>
        string DebutCodeClient = "9999";      // Début des codes carte client
        string DebutCodeGVV = "88";           // Début des codes GVV
        string DebutCodeJL = "325111";        // Début des codes Jubilé

        /// <summary>
        /// Maps each store number to its configured mapping entry, and Run rebuilds it on every
        /// call. The handlers skip rows whose store is missing from it. The sales loop in Run
        /// indexes it directly, so a listed store with no mapping raises KeyNotFoundException
        /// there.
        /// </summary>
        Dictionary<string, CronArgsPririfen.MapMagasin> _DicMapp = new Dictionary<string, CronArgsPririfen.MapMagasin>();

        /// <summary>
        /// Maps each one-character payment code to the label written into sales lines. The "0"
        /// entry is required, because _ReturnLibelle falls back to it.
        /// </summary>
        Dictionary<string, string> _DicLibelle = new Dictionary<string, string>();

        /// <summary>
        /// Dictionary.Add throws on a duplicate key, so each code can appear only once in this
        /// list.
        /// </summary>
        public TachePririfen()
        {
            _DicLibelle.Add("W", "FRAIS DE PORTS");
            _DicLibelle.Add("1", "ESPECE");
            _DicLibelle.Add("2", "CHEQUE BANCAIRE");
            _DicLibelle.Add("3", "CARTE DINERS ET AURORE");
            _DicLibelle.Add("4", "CARTE BANCAIRE");
            _DicLibelle.Add("5", "AMERICAN EXPRESS");
            _DicLibelle.Add("6", "TRAVELLER");
            _DicLibelle.Add("7", "AVOIR");
            _DicLibelle.Add("8", "PAIEMENT DIFFERE");
            _DicLibelle.Add("9", "DEVISE");
            _DicLibelle.Add("A", "CHEQUE CADEAU");
            _DicLibelle.Add("B", "DETAXE, RETOUR TVA");
            _DicLibelle.Add("E", "C. FIDELITE");
            _DicLibelle.Add("F", "REMISE F");
            _DicLibelle.Add("P", "REMISE %");
            _DicLibelle.Add("C", "TIR GROUPE");
            _DicLibelle.Add("I", "ECART DE CONVERSION");
            _DicLibelle.Add("D", "BON DE R");
            _DicLibelle.Add("0", "Non reference");
            _DicLibelle.Add("O", "CHEQUE DIFFERE");
            _DicLibelle.Add("M", "BANCAIRE");
            _DicLibelle.Add("N", "BON D'ACHAT");
            _DicLibelle.Add("R", "Non reference");
            _DicLibelle.Add("Z", "CHEQUES OP. SPECIALES");
            _DicLibelle.Add("G", "ACOMPTE");
            _DicLibelle.Add("H", "DIFFERE");
            _DicLibelle.Add("J", "ESPECES FRANCS");
            _DicLibelle.Add("K", "CHEQUES FRANCS");
            _DicLibelle.Add("L", "C. BLEUES FRANCS");
            _DicLibelle.Add("Q", "CHEQ FID TEMP");
            _DicLibelle.Add("X", "Non reference sans pts");
        }

        /// <summary>
        /// Doubles every single quote so that the value can sit inside a quoted SQL literal,
        /// turning O'Neil into O''Neil. Convert.ToString of a null object gives an empty string.
        /// </summary>
        private static string _EchapperSQL(object valeur)
        {
            return Convert.ToString(valeur).Replace("'", "''");
        }

        protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, RepGestionBase.Utilitaire.TacheCron.CronTache.CronTacheRunOutArgs OutArgs)
        {
            OutArgs.IsError = false;
            // Declared outside the try so that the finally block can delete every temporary file
            // created, even when a later export or the send throws.
            List<string> ListeFichierEnColl = new List<string>();

            try
            {
                // Holds the file names the recipient sees, and it must stay index-aligned with
                // ListeFichierEnColl: entry i of one names entry i of the other.
                List<string> ListeFichierFinal = new List<string>();
                // Cleared so that a second Run on the same instance does not keep mappings that
                // were removed from the configuration.
                _DicMapp.Clear();

                foreach (var Magasin in _Configuration.MappingMagasin)
                {
                    try
                    {
                        // Add throws on a duplicate store number, and the empty catch swallows it.
                        // The first entry for a store therefore wins, and later ones are dropped
                        // without notice.
                        _DicMapp.Add(Magasin.No_Magasin, Magasin);
                    }
                    catch { }
                }

                if (_Configuration.ExportArticle)
                {
                    #region Article
                    StringBuilder Requete = new StringBuilder();

                    // COALESCE swaps a missing code for thirteen nines, so MIN still yields a
                    // value for every group. readArticle_DatasTraitment treats that sentinel as
                    // absent. Column 0 comes from the CodeBizarre-type join and column 1 from the
                    // EAN13 join.
                    Requete.Append("SELECT MIN(COALESCE(c2.code, '9999999999999')), MIN(COALESCE(c1.code, '9999999999999')), m.code_modele, m.libelle, c.libelle, sf.libelle, lt.libelle, n1.libelle, n2.libelle, n3.libelle, a.pa, a.pva, ma.nom ");
                    Requete.Append("FROM article AS a ");
                    Requete.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
                    Requete.Append("LEFT JOIN niveau1 AS n1 ON(c.no_niveau1 = n1.no_niveau1) ");
                    Requete.Append("LEFT JOIN niveau2 AS n2 ON(c.no_niveau2 = n2.no_niveau2) ");
                    Requete.Append("LEFT JOIN niveau3 AS n3 ON(c.no_niveau3 = n3.no_niveau3) ");
                    Requete.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
                    Requete.Append("LEFT JOIN sous_famille AS sf ON(sf.no_sous_famille = m.no_sous_famille) ");
                    Requete.Append("LEFT JOIN marque AS ma ON(ma.no_marque = m.no_marque) ");
                    Requete.Append("LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) ");
                    Requete.Append("LEFT JOIN critcode AS cc ON(a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille) ");
                    Requete.AppendFormat("LEFT JOIN code AS c1 ON(cc.no_code = c1.no_code AND c1.type = '{0}') ", (int)DalvaFen.TTypeDeCode.EAN13);
                    Requete.AppendFormat("LEFT JOIN code AS c2 ON(cc.no_code = c2.no_code AND c2.type = '{0}') ", (int)DalvaFen.TTypeDeCode.CodeBizarre);
                    // Only articles of the listed stores whose brand is linked to the configured
                    // supplier are kept. The supplier value is quote-escaped before it enters the
                    // literal.
                    Requete.AppendFormat("WHERE a.no_magasin IN({0}) AND m.no_marque IN(SELECT no_marque FROM lienfourmarque WHERE no_fournisseur = '{1}') ",
                        DalvaFen.StringSQL.GenerationIN(_Configuration.ListeMagasin), _EchapperSQL(_Configuration.No_Fournisseur));
                    // lt.ordre is grouped as well, because the ORDER BY sorts sizes by it.
                    Requete.Append("GROUP BY m.code_modele, m.libelle, c.libelle, sf.libelle, lt.libelle, n1.libelle, n2.libelle, n3.libelle, a.pa, a.pva, ma.nom, lt.ordre ");
                    Requete.Append("ORDER BY m.code_modele, n1.libelle, n2.libelle, n3.libelle, lt.ordre");

                    SQLDirectReader readArticle = new SQLDirectReader(SqlConnection, Requete.ToString());
                    // The handler must be attached before Execute, because it is what writes the
                    // file and stores its path in ContextReturnData, which is read just below.
                    readArticle.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readArticle_DatasTraitment);
                    readArticle.Execute(CronTraitment);

                    ListeFichierEnColl.Add((string)readArticle.ContextReturnData);
                    // The name is the word Article followed by today's date as eight digits, year
                    // first.
                    ListeFichierFinal.Add(string.Format("Article{0:yyyyMMdd}.Txt", DateTime.Now));
                    #endregion
                }

                if (_Configuration.ExportMagasin)
                {
                    #region Magasin
                    StringBuilder Requete = new StringBuilder();

                    // Each store row produces a "mapping;name" line in readMagasin_DatasTraitment,
                    // but only if the store is also in _DicMapp.
                    Requete.AppendFormat("SELECT m.nom, m.no_magasin FROM magasin AS m WHERE m.no_magasin IN({0})", DalvaFen.StringSQL.GenerationIN(_Configuration.ListeMagasin));
                    SQLDirectReader readMagasin = new SQLDirectReader(SqlConnection, Requete.ToString());
                    readMagasin.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readMagasin_DatasTraitment);
                    readMagasin.Execute(CronTraitment);

                    ListeFichierEnColl.Add((string)readMagasin.ContextReturnData);
                    ListeFichierFinal.Add(string.Format("Magasin{0:yyyyMMdd}.Txt", DateTime.Now));
                    #endregion
                }

                if (_Configuration.ExportVente)
                {
                    #region Vente
                    DateTime DateCalcul = DateTime.Now;

                    // An empty setting or "<today>" in any letter case keeps the current date. Any
                    // other value is parsed by FormatDate.GetDate.
                    if (_Configuration.Date.ToLower() != "<today>" && _Configuration.Date != "")
                    {
                        DateCalcul = FormatDate.GetDate(_Configuration.Date);
                    }

                    // Runs one query and produces one output file for each configured store.
                    foreach (string NoMagasin in _Configuration.ListeMagasin)
                    {
                        // The mapping must be exactly five characters long. The sales handler
                        // takes characters 4 and 5 of it, and the whole mapping goes into the file
                        // name.
                        if (_DicMapp[NoMagasin].Mapping.Length != 5) throw new UEG_Exception(0x0100007F, LoadResources.LoadPack.Translate("Le mappage des magasins est incorrecte")); 

                        StringBuilder SqlReq = new StringBuilder();

                        // The two SELECTs are wrapped in parentheses so that the ORDER BY at the
                        // end sorts the combined rows. The sales handler depends on that ordering.
                        SqlReq.Append("(");

                        // Branch 'a' gives one row per sale detail. Its columns by index are: 0
                        // typ, 1 store, 2 date, 3 register, 4 n_debit, 5 code_vendeur, 6 client
                        // card code, 7 article code, 8 pvt, 9 code_rfs, 10 heure, 11 qt_vte, 12
                        // pv, 13 empty, 14 no, 15 id.
                        SqlReq.Append("SELECT 'a' As typ, e.no_magasin, e.date_vte, e.caisse,");
                        SqlReq.Append(" l.n_debit AS n_debit,");
                      
                        SqlReq.Append(" v.code_vendeur, ");
                        // Finds the smallest code beginning with DebutCodeClient on any card owned
                        // by the same member as the sale's card. An empty string is returned when
                        // there is none.
                        SqlReq.AppendFormat("COALESCE((SELECT MIN(co.code) FROM code AS co LEFT JOIN codecarte AS cca ON(co.no_code = cca.no_code) LEFT JOIN carte AS ct ON(ct.no_carte = cca.no_carte) WHERE SUBSTRING(co.code FROM 1 FOR 4) = '{0}' AND ct.no_membre = ca.no_membre), ''), ", DebutCodeClient);
                    
                        // Prefers a type-1 code with the DebutCodeJL prefix for the article's
                        // model and size, then one with the DebutCodeGVV prefix. The result is
                        // NULL if neither exists, and the handler then uses column 9.
                        SqlReq.Append("COALESCE(");
                        SqlReq.AppendFormat("(SELECT MAX(co.code) FROM code AS co LEFT JOIN critcode AS cc ON(cc.no_code = co.no_code) WHERE co.type = 1 AND SUBSTRING(co.code FROM 1 FOR 6) = '{0}' AND cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ", DebutCodeJL);
                        SqlReq.Append(", ");
                        SqlReq.AppendFormat("(SELECT MAX(co.code) FROM code AS co LEFT JOIN critcode AS cc ON(cc.no_code = co.no_code) WHERE co.type = 1 AND SUBSTRING(co.code FROM 1 FOR 2) = '{0}' AND cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) ", DebutCodeGVV);
                        SqlReq.Append("),");

                        // The id column keeps the low 14 bits of n_debit, or 0 when those bits
                        // equal the low 14 bits of no_entvte. For example, n_debit 16390 and
                        // no_entvte 6 both give 6, so id is 0.
                        SqlReq.Append("d.pvt, rf.code_rfs,  d.heure, d.qt_vte, d.pv, '', d.no_detvte AS no, (CASE WHEN (n_debit & 16383) = (e.no_entvte & 16383) THEN 0 ELSE n_debit & 16383 END) AS id ");
                        SqlReq.Append("FROM detvte AS d ");
                        SqlReq.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) ");
                        SqlReq.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
                        SqlReq.Append("LEFT JOIN article AS a ON(d.no_article = a.no_article) ");
                        SqlReq.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
                        SqlReq.AppendFormat("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele AND m.no_marque IN(SELECT no_marque FROM lienfourmarque WHERE no_fournisseur = '{0}')) ", _EchapperSQL(_Configuration.No_Fournisseur));
                        SqlReq.Append("LEFT JOIN vendeur AS v  ON(v.no_vendeur = l.no_vendeur) ");
                        SqlReq.Append("LEFT JOIN carte AS ca ON(ca.no_carte = l.no_carte) ");
                        SqlReq.Append("LEFT JOIN sous_famille AS rf ON(rf.no_sous_famille = d.no_sous_famille) ");
                        // The window runs from NbJours days before the computed date up to that
                        // date, both ends included. Rows in quarantine are left out.
                        SqlReq.AppendFormat("WHERE e.no_magasin = '{0}' AND e.date_vte <= '{1}' AND e.date_vte >= date '{1}' - interval '{2} day' AND d.quarantaine = 0 ", _EchapperSQL(NoMagasin), DalvaFen.StringSQL.FormatSQLDate(DateCalcul), _Configuration.NbJours);
                        SqlReq.Append("UNION ALL ");
                        // Branch 'b' gives one row per payment, with the same column positions as
                        // branch 'a'. Here 7 is the short label, 8 the amount, 9 type_reg and 13
                        // the voucher code. Columns 10 to 12 are constants so that the UNION's
                        // types line up.
                        SqlReq.Append("SELECT 'b' As typ, e.no_magasin, e.date_vte, e.caisse, ");
                        SqlReq.Append("l.n_debit AS n_debit, ");
                        SqlReq.Append("v.code_vendeur, ");
                        SqlReq.AppendFormat("COALESCE((SELECT MIN(co.code) FROM code AS co LEFT JOIN codecarte AS cca ON(co.no_code = cca.no_code) LEFT JOIN carte AS ct ON(ct.no_carte = cca.no_carte) WHERE SUBSTRING(co.code FROM 1 FOR 4) = '{0}' AND ct.no_membre = ca.no_membre), ''), ", DebutCodeClient);
                        SqlReq.Append("r.libellecourt, m.rg, r.type_reg, '1900-01-01 00:00:00', 0 , 0, bc.code, m.no_modreg AS no, (CASE WHEN (n_debit & 16383) = (e.no_entvte & 16383) THEN 0 ELSE n_debit & 16383 END) AS id  ");
                        SqlReq.Append("FROM modreg AS m ");
                        SqlReq.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = m.no_ligvte) ");
                        SqlReq.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
                        SqlReq.Append("LEFT JOIN reglement AS r ON(r.no_reglement = m.no_reglement) ");
                        SqlReq.Append("LEFT JOIN vendeur AS v  ON(v.no_vendeur = l.no_vendeur) ");
                        SqlReq.Append("LEFT JOIN carte AS ca ON(ca.no_carte = l.no_carte) ");
                        // Only vouchers of the EnValeur type join here. For any other payment,
                        // bc.code is NULL, and the handler writes "0" padded instead.
                        SqlReq.AppendFormat("LEFT JOIN bon AS b ON(b.no_bon = m.no_bon AND b.type_bon = {0}) ", (int)DalvaFen.TType_Bon.EnValeur);
                        SqlReq.AppendFormat("LEFT JOIN code AS bc ON(bc.no_code = b.no_code) ", 0);
                        SqlReq.AppendFormat("WHERE e.no_magasin = '{0}' AND e.date_vte <= '{1}' AND e.date_vte >= date '{1}' - interval '{2} day' AND m.quarantaine = 0 ", _EchapperSQL(NoMagasin), DalvaFen.StringSQL.FormatSQLDate(DateCalcul), _Configuration.NbJours);
                        SqlReq.Append(") ");
                        // The sort keeps the rows of one ticket and one debit next to each other,
                        // with sale rows ('a') before payment rows ('b'). The handler detects
                        // ticket ends from changes between consecutive rows, so it needs this
                        // order.
                        SqlReq.AppendFormat("ORDER BY  no_magasin, date_vte, caisse, id, n_debit, typ, no ", 16383, 14);

                        SQLDirectReader readVente = new SQLDirectReader(SqlConnection, SqlReq.ToString());
                        readVente.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readVente_DatasTraitment);
                        try
                        {
                            // When Execute throws, the finally block still records any temporary
                            // file already created so that Run deletes it. The exception then ends
                            // the export.
                            readVente.Execute(CronTraitment);
                        }
                        finally
                        {
                            if (readVente.ContextReturnData != null) ListeFichierEnColl.Add((string)readVente.ContextReturnData);
                        }
                        // The name is VTEFID, followed by the store's five-character mapping and
                        // then today's date as eight digits.
                        ListeFichierFinal.Add(string.Format("VTEFID{1}{0:yyyyMMdd}.Txt", DateTime.Now, _DicMapp[NoMagasin].Mapping));
                    }
                    #endregion
                }

                // An HTML body built from translated sentences. The "hello" and "sign" class names
                // are left for the mail template to style.
                StringBuilder EmailBody = new StringBuilder();
                EmailBody.AppendLine("<p class=\"hello\">");
                EmailBody.AppendLine(LoadResources.LoadPack.Translate("Bonjour,"));
                EmailBody.AppendLine("</p>");
                EmailBody.AppendLine("<p>");
                EmailBody.AppendLine(LoadResources.LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un export de données.", LoadResources.LoadPack.ProductName));
                EmailBody.AppendLine("</p>");
                EmailBody.AppendLine("<p>");
                EmailBody.AppendLine(LoadResources.LoadPack.Translate("Cette exportation étant terminée, vous en trouverez, jointe à ce message électronique, une copie au format CSV."));
                EmailBody.AppendLine("</p>");
                EmailBody.AppendLine("<p class=\"sign\">");
                EmailBody.AppendLine(LoadResources.LoadPack.Translate("Le robot de tâches automatisées."));
                EmailBody.AppendLine("</p>");

                string EmailSubject = _Configuration.EmailSubject;

                // An empty configured subject is replaced with a translated default subject.
                if (EmailSubject == string.Empty) EmailSubject = LoadResources.LoadPack.Translate("Exportation de données Rensaren terminée");

                // Sends each temporary file under the name at the same index in the second array.
                this.SendFiles(CronTraitment, SqlConnection, _Configuration.URL, _Configuration.EmailAddress, NoProfil, "", EmailSubject, EmailBody.ToString(), ListeFichierEnColl.ToArray(), ListeFichierFinal.ToArray(), true, true);
            }
            finally
            {
                // Runs whether the exports and the send succeeded or threw, so no temporary file
                // is left behind. Only paths that were recorded are deleted.
                foreach (string file in ListeFichierEnColl) File.Delete(file);
            }

        }

        /// <summary>
        /// Writes one fixed-width line for each distinct sale or payment row. Across rows it
        /// carries the current ticket key (date, register, store), the current debit, a shared line
        /// prefix, a running balance and a flag for whether any payment was seen. _fin writes the
        /// closing line whenever the ticket or the debit changes, and once more after the last row.
        /// </summary>
        private void readVente_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            string Filename = Environment.Daemon.GetNewTmpFilename();
            // The path is stored before any row is read, so Run's finally block can delete the
            // file even if the loop throws partway through.
            Reader.ContextReturnData = Filename;
            using (StreamWriter sw = new StreamWriter(Filename, false, Encoding.ASCII))
            {
                int TmpCptLigne = 0;
                DateTime dtTicket = DateTime.MinValue;
                int Caisse = -1;
                string Magasin = "";

                long n_debitCadeau = 0;

                long TmpTicket = 0;
                DateTime TmpHour = DateTime.MinValue;
                decimal TmpSolde = 0;

                string prevDetail = "";
                bool bTest = false;

                int NbLigne = 0;

                string WrkTypeCode = "";
                string WrkTotalCode = "";

                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();

                    // Rows from stores without a mapping are skipped completely and do not change
                    // any ticket state.
                    string CodeMagasin = SqlDataResult.DataReader.GetString(1);

                    if (_DicMapp.ContainsKey(CodeMagasin))
                    {
                        string typ = SqlDataResult.DataReader.GetString(0);
                        DateTime DateTicket = SqlDataResult.DataReader.GetDateTime(2);
                        int NumCaisse = SqlDataResult.DataReader.GetInt32(3);
                        long n_debit = SqlDataResult.DataReader.GetInt64(4);
                        // Column 5 is v.code_vendeur, and column 6 is the member's client card
                        // code or an empty string.
                        int NumVendeur = SqlDataResult.DataReader.GetInt32(5);
                        string CodeVendeur = SqlDataResult.DataReader.GetString(6);
                        string IDLigne = SqlDataResult.DataReader.GetString(14);

                        // A change of date, register or store starts a new ticket. The previous
                        // ticket is closed only if it had written a line prefix.
                        if (dtTicket != DateTicket || Caisse != NumCaisse || Magasin != CodeMagasin)
                        {
                            // début d'un nouveau ticket
                            dtTicket = DateTicket;
                            Caisse = NumCaisse;
                            Magasin = CodeMagasin;

                            if (prevDetail != "")
                            {
                                #region Fin du ticket
                                // _fin receives n_debitCadeau while it still holds the previous
                                // row's debit, because it is only updated further down. The
                                // closing line therefore carries the old ticket's number.
                                _fin(TmpSolde, bTest, prevDetail, sw, n_debitCadeau);
                                #endregion
                            }

                            TmpCptLigne = 0;

                            n_debitCadeau = 0;
                            TmpTicket = 0;

                            TmpSolde = 0;
                            prevDetail = "";
                            bTest = false;

                            // A new ticket starts with a default time of 09:00 on its own date,
                            // which is kept until a sale row supplies a real time.
                            TmpHour = new DateTime(DateTicket.Year, DateTicket.Month, DateTicket.Day, 9, 0, 0);
                        }
                        else if (n_debitCadeau != n_debit && prevDetail != "")
                        { 
                            #region Fin du ticket
                             
                            _fin(TmpSolde, bTest, prevDetail, sw, n_debitCadeau);

                            TmpSolde = 0;
                            prevDetail = "";
                            bTest = false;
                            #endregion
                        }

                        n_debitCadeau = n_debit;


                        switch (typ)
                        {
                            case "a":
                                // Only the first sale row of each debit takes its time from column
                                // 10. Payment rows hold a fixed placeholder there and so never
                                // change the time.
                                if (TmpTicket != n_debitCadeau)
                                {
                                    DateTime Val = SqlDataResult.DataReader.GetDateTime(10);
                                    TmpHour = Val;
                                    TmpTicket = n_debitCadeau;

                                }
                                break;
                        }



                        StringBuilder Csv = new StringBuilder();

                        // The prefix is built once per debit group and reused for each of its
                        // lines and for its closing line. Its 35 characters are: Z, a space,
                        // mapping characters 4 and 5, the register's last digit, a space, a
                        // 4-digit counter, two spaces, MMdd, HHmm, the last two digits of column
                        // 5, and column 6 zero-padded and cut to 13. For example, mapping "12345"
                        // with register 12 gives "45" then "2".
                        if (prevDetail == "")
                        {
                            Csv.Append("Z");
                            Csv.Append(" ");
                            Csv.Append(this._DicMapp[CodeMagasin].Mapping.Substring(3, 2));
                            Csv.AppendFormat("{0:0}", NumCaisse % 10);
                            Csv.Append(" ");
                            Csv.AppendFormat("{0:0000}", TmpCptLigne % 10000);
                            Csv.Append("  ");
                            Csv.AppendFormat("{0:00}{1:00}", DateTicket.Month, DateTicket.Day);
                            Csv.AppendFormat("{0:00}{1:00}", TmpHour.Hour, TmpHour.Minute);
                            Csv.AppendFormat("{0:00}", NumVendeur % 100);
                            Csv.Append(CodeVendeur.PadLeft(13, '0').Substring(0, 13));

                            prevDetail = Csv.ToString();
                        }
                        else
                        {
                            Csv.Append(prevDetail);
                        }

                        switch (typ)
                        {
                            case "a":
                                #region Détail de la vente
                                // Consecutive sale rows with the same column 14 are written only
                                // once. The check compares only with the last sale row seen, and
                                // it is not reset when a new ticket starts.
                                if (WrkTypeCode == IDLigne) continue;
                                WrkTypeCode = IDLigne;

                                // The article code defaults to thirteen zeros. Otherwise it is
                                // column 7 zero-padded on the left, or "$" followed by column 9
                                // when column 7 is NULL. The later PadRight and Substring force
                                // exactly 13 characters, so "$AB" becomes "$AB" plus ten spaces.
                                string codeBarreCadeau = "0".PadLeft(13, '0');
                                if (!SqlDataResult.DataReader.IsDBNull(7))
                                {
                                    codeBarreCadeau = SqlDataResult.DataReader.GetString(7).PadLeft(13, '0');
                                }
                                else if (!SqlDataResult.DataReader.IsDBNull(9))
                                {
                                    codeBarreCadeau = "$" + SqlDataResult.DataReader.GetString(9);
                                }

                                decimal Prix = SqlDataResult.DataReader.GetDecimal(8);
                                int Qte = SqlDataResult.DataReader.GetInt32(11);
                                decimal CodeTVA = SqlDataResult.DataReader.GetDecimal(12);



                                Csv.Append(codeBarreCadeau.PadRight(13).Substring(0, 13));
                                // The quantity is reduced modulo 10000 and written in five
                                // characters. The format sections give "00003" for 3, "-0003" for
                                // -3 and "00000" for zero.
                                Csv.AppendFormat("{0:00000;-0000;00000}", Qte % 10000);

                                // The unit price is written in cents, without its sign, in eight
                                // digits, so 12.50 becomes "00001250".
                                Csv.AppendFormat("{0:00000000}", Math.Abs(CodeTVA * 100) % 100000000);
                                Csv.Append("".PadLeft(13));
                                Csv.Append(" ");
                                Csv.Append(" ");
                                // Adds quantity times unit price minus the line total. Two items
                                // at 10.00 with a total of 18.00 add 2.00. _fin writes any nonzero
                                // remainder as an extra closing line.
                                TmpSolde = TmpSolde + ((Qte * CodeTVA) - Prix);


                                #endregion
                                break;

                            case "b":
                                #region Détail du règlement


                                // bTest is set after the duplicate check but before the zero
                                // check. A zero-amount payment therefore still counts as seen, and
                                // it stops _fin from writing its zero "ES" line.
                                if (WrkTotalCode == IDLigne) continue;
                                WrkTotalCode = IDLigne;
                                bTest = true;
                                string Code = SqlDataResult.DataReader.GetString(9);
                                // type_reg is mapped to a one-character code and then to a label.
                                // An unknown type ends up as the "0" entry's label.
                                string Lib = _ReturnLibelle(_ReturnTypeRef(Code));
                                decimal SoldeReglement = SqlDataResult.DataReader.GetDecimal(8);
                                if (SoldeReglement == 0) continue;
                                string typeCodeBon = "0";
                                if (!SqlDataResult.DataReader.IsDBNull(13)) typeCodeBon = SqlDataResult.DataReader.GetString(13).Trim();

                                Csv.Append(Lib.Substring(0, Math.Min(Lib.Length, 13)).PadRight(13));
                                Csv.Append("00000");
                                // The amount is in cents, reduced modulo 10000000, in eight
                                // characters. 25.00 becomes "00002500" and -5.00 becomes
                                // "-0000500".
                                Csv.AppendFormat("{0:00000000;-0000000;00000000}", (SoldeReglement * 100) % 10000000);
                                // The voucher code is left-padded with zeros to 13 characters but
                                // not truncated, so a longer code widens the line.
                                Csv.Append(typeCodeBon.PadLeft(13, '0'));
                                Csv.Append(" ");
                                Csv.Append(_ReturnTypeRef(Code));
                                #endregion

                                break;
                        }



                        // The trailer is five spaces, then the debit's low 14 bits modulo 10000 in
                        // four digits, then the remaining high bits modulo 1000000 in six digits,
                        // then "Z". For example, 49177 (3 × 16384 + 25) gives "0025000003Z".
                        Csv.Append("".PadLeft(5));

                        Csv.AppendFormat("{0:0000}", (n_debitCadeau & 16383) % (10000));
                        Csv.AppendFormat("{0:000000}", (n_debitCadeau >> 14) % (1000000));
                        Csv.Append("Z");
                        NbLigne++;

                        sw.WriteLine(Csv.ToString());
                    }
                }

                // After the last row, the final ticket is closed only if at least one line was
                // written. A file with no lines gets no closing line.
                if (NbLigne != 0) _fin(TmpSolde, bTest, prevDetail, sw, n_debitCadeau);
            }


            Reader.ContextReturnData = Filename;
        }

        /// <summary>
        /// Adds a closing line for a debit group, built from the same prefix and trailer layout as
        /// the detail lines. A nonzero balance gives a line with the "RE" type and the amount. With
        /// a zero balance and no payment seen, it writes a zero-amount "ES" line instead. With a
        /// zero balance and a payment seen, it writes nothing.
        /// </summary>
        private void _fin(decimal solde, bool test, string debutChaine, StreamWriter flux, long Debit)
        {
            StringBuilder Csv;

            if (solde != 0)
            {
                        Csv = new StringBuilder();
                Csv.Append(debutChaine);

                // "RE" maps to code F, whose label is cut or padded to the 13-character label
                // field.
                Csv.Append(_ReturnLibelle(_ReturnTypeRef("RE")).PadRight(13).Substring(0, 13));

                Csv.Append("00000");
                // Uses the same cents format as payment amounts, so a balance of 2.00 is written
                // as "00000200".
                Csv.AppendFormat("{0:00000000;-0000000;00000000}", (solde * 100) % 10000000);
                Csv.Append("0".PadLeft(13, '0'));
                Csv.Append(" ");
                Csv.Append(_ReturnTypeRef("RE"));

                Csv.Append("".PadLeft(5));
                Csv.AppendFormat("{0:0000}", (Debit & 16383) % (10000));
                Csv.AppendFormat("{0:000000}", (Debit >> 14) % (1000000));
                Csv.Append("Z");

                flux.WriteLine(Csv.ToString());
                }
            else if (!test)
            {
                Csv = new StringBuilder();
                Csv.Append(debutChaine);

                // "ES" maps to code 1. A ticket with no payment lines is thus closed with that
                // label and a zero amount.
                Csv.Append(_ReturnLibelle(_ReturnTypeRef("ES")).PadRight(13).Substring(0, 13));

                Csv.Append("00000");
                Csv.Append("00000000");
                Csv.Append("0".PadLeft(13, '0'));
                Csv.Append(" ");
                Csv.Append(_ReturnTypeRef("ES"));

                Csv.Append("".PadLeft(5));
                Csv.AppendFormat("{0:0000}", (Debit & 16383) % (10000));
                Csv.AppendFormat("{0:000000}", (Debit >> 14) % (1000000));
                Csv.Append("Z");

                flux.WriteLine(Csv.ToString());

            }
        }

        /// <summary>
        /// Converts a payment type to its one-character code, ignoring letter case. Types not
        /// listed return "0". A null argument throws at ToUpper.
        /// </summary>
        private string _ReturnTypeRef(string Reg)
        {

            switch(Reg.ToUpper())
                {
                    //W --> FRAIS DE PORTS
                    //1 --> ESPECE
                    //2 --> CHEQUE BANCAIRE
                    //3 --> CARTE DINERS ET AURORE
                    //4 --> CARTE BANCAIRE
                    //5 --> AMERICAN EXPRESS
                    //6 --> TRAVELLER
                    //7 --> AVOIR
                    //8 --> PAIEMENT DIFFERE
                    //9 --> DEVISE
                    //A --> CHEQUE CADEAU
                    //B --> DETAXE, RETOUR TVA
                    //E --> C. FIDELITE
                    //F --> REMISE F
                    //P --> REMISE %
                    //C --> TIR GROUPE
                    //I --> ECART DE CONVERSION
                    //D --> BON DE R
                    //0 --> Non reference
                    //O --> CHEQUE DIFFERE
                    //M --> BANCAIRE
                    //N --> BON D'ACHAT
                    //R --> Non reference
                    //Z --> CHEQUES OP. SPECIALES
                    //G --> ACOMPTE
                    //H --> DIFFERE
                    //J --> ESPECES FRANCS
                    //K --> CHEQUES FRANCS
                    //L --> C. BLEUES FRANCS
                    //Q --> CHEQ FID TEMP
                    //X --> Non reference sans pts
                    case "ES":
                        return "1";
                    case "CH":
                        return "2";
                    case "CC":
                        return "4";
                    case "EA":
                    case "RA":
                        return "7";
                    case "E0":
                    case "E1":
                    case "E2":
                    case "E3":
                    case "E4":
                    case "E5":
                    case "E6":
                    case "E7":
                    case "E8":
                    case "E9":
                        return "9";
                    case "DE":
                    case "D0":
                    case "D1":
                    case "D2":
                    case "D3":
                    case "D4":
                    case "D5":
                    case "D6":
                    case "D7":
                    case "D8":
                    case "D9":
                        return "B";
                    case "RB":
                        return "E";
                    case "EB":
                        return "A";
                    case "RF":
                    case "RE":
                        return "F";
                    case "CD":
                        return "O";
                    case "EC":
                    case "RC":
                        return "G";

                }

            return "0";
        }

        /// <summary>
        /// Every code that _ReturnTypeRef can return has an entry in _DicLibelle, so the fallback
        /// only applies to other input.
        /// </summary>
        private string _ReturnLibelle(string code)
        {
            if (_DicLibelle.ContainsKey(code.ToUpper()))
            {
                return _DicLibelle[code.ToUpper()];
            }
            return _DicLibelle["0"];

        }

        /// <summary>
        /// Writes one "mapping;name" line for each returned store that also appears in _DicMapp.
        /// Other stores are left out of the file.
        /// </summary>
        private void readMagasin_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            string Filename = Environment.Daemon.GetNewTmpFilename();
            using (StreamWriter sw = new StreamWriter(Filename, false, Encoding.ASCII))
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();

                    string CodeMagasin = SqlDataResult.DataReader.GetString(1);

                    if (_DicMapp.ContainsKey(CodeMagasin))
                    {
                        sw.WriteLine(string.Format("{0};{1}", _DicMapp[CodeMagasin].Mapping, SqlDataResult.DataReader.GetString(0)));
                    }
                }
            }

            // The path is set only after the file is closed, so Run reads it once Execute returns.
            Reader.ContextReturnData = Filename;
        }

        private void readArticle_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            string Filename = Environment.Daemon.GetNewTmpFilename();
            using (StreamWriter sw = new StreamWriter(Filename, false, Encoding.ASCII))
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();

                    // Column 0, the CodeBizarre-type code, is preferred. If it holds the
                    // thirteen-nines sentinel, the EAN13 code in column 1 is used. If both are
                    // sentinels, the code field is left empty.
                    string cb = SqlDataResult.DataReader.GetString(0);

                    if(cb== "9999999999999"){
                        cb = SqlDataResult.DataReader.GetString(1);
                        
                        if(cb== "9999999999999") cb = "";
                    }


                    StringBuilder Csv = new StringBuilder();
                    Csv.Append(cb.Trim());
                    Csv.Append(";");
                    Csv.Append(SqlDataResult.DataReader.GetString(2));
                    Csv.Append(";");
                    Csv.Append(SqlDataResult.DataReader.GetString(3));
                    Csv.Append(";");

                    Csv.Append(SqlDataResult.DataReader.GetString(4));
                    Csv.Append(";");
                    Csv.Append(SqlDataResult.DataReader.GetString(5));
                    Csv.Append(";");
                    Csv.Append(SqlDataResult.DataReader.GetString(6));
                    Csv.Append(";");
                    Csv.Append(SqlDataResult.DataReader.GetString(7));
                    Csv.Append(";");
                    Csv.Append(SqlDataResult.DataReader.GetString(8));
                    Csv.Append(";");
                    Csv.Append(SqlDataResult.DataReader.GetString(9));
                    Csv.Append(";");

                    // Prices are written as whole cents. Convert.ToInt32 rounds a half cent to the
                    // even neighbour, so 12.345 becomes 1234.
                    Csv.Append(Convert.ToInt32(SqlDataResult.DataReader.GetDecimal(10) * 100).ToString());
                    Csv.Append(";");
                    Csv.Append(Convert.ToInt32(SqlDataResult.DataReader.GetDecimal(11)* 100).ToString());

                    Csv.Append(";");
                    
                    // The brand name from column 12 fills both of the last two fields.
                    Csv.Append(SqlDataResult.DataReader.GetString(12));
                    Csv.Append(";");
                    Csv.Append(SqlDataResult.DataReader.GetString(12));


                    sw.WriteLine(Csv.ToString());
                }
            }

            Reader.ContextReturnData = Filename;
        }
    }
}
