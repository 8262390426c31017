/*
 * Runs one barcode-entry transfer batch and records every step in an application log; the batch is
 * identified by the header number passed in the arguments. Run first reads the batch header into
 * _EnteteCB and the transfer headers linked to it, then loads transfer options for each
 * sending/receiving shop pair, then branches on the header's operation type. Intersite and the two
 * imputation types build a new transfer header, with its lines, details, price, average-cost and
 * plan instructions, from the scanned rows. Preparation only compares scanned totals with
 * transferred totals. The two reimputation types spread scanned quantities over open transfer
 * details and write the result only for Réimputationpostérieur. The nested classes hold rows
 * between reading and writing, and the log is written last in its own operation.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using LoadResources;
using RepClient;
using DalvaFen;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using IOLicence;
using RepGestionBase.Replication;

#endregion

namespace RepGestionBase.Utilitaire
{
    /// <summary>Mise à jour des transferts</summary>
    public class MAJTraBar : MAJGenericPrix
    {
        #region Members

        /// <summary>
        /// Created at the start of Run and fed by every branch. Its content reaches the database
        /// only through InstructionsWrite in the final operation, so anything logged after that
        /// point would be lost.
        /// </summary>
        private LogWriter _LogWriter = null;
        /// <summary>
        /// Set by SetParams from the second argument. When true, scanned rows already marked as
        /// processed are no longer filtered out. In the reimputation branch it also makes the full
        /// scanned quantity count again, ignoring the part already matched.
        /// </summary>
        private bool _ForceMaj = false;
        /// <summary>
        /// Batch header number in canonical decimal form (see SetParams). It is inserted between
        /// quotes into every query that selects this batch, and into the final update of enttrabar.
        /// </summary>
        private string _NoEntTraBar = "";
        /// <summary>
        /// Filled by the first query in Run and read by every later step: the switch, the insert of
        /// the new transfer header, the price coefficient and the plan dates. If no header row is
        /// found it keeps the default values of its fields.
        /// </summary>
        private EnteteCB _EnteteCB;
        /// <summary>
        /// Number of ligtra inserts gathered into one Operation before it is executed. A smaller
        /// value means more database round trips; a larger one means bigger operations.
        /// </summary>
        private const int _LignesBlocInstructions = 10;
        #endregion
        #region Public Methods

        /// <summary>
        /// Args is split on single spaces: token 0 is the batch header number and token 1 is the
        /// force switch. For example, "000123 on" gives _NoEntTraBar "123" and _ForceMaj true.
        /// Fewer than two tokens throws IndexOutOfRangeException at Params[1]. A first token that
        /// is not an integer throws FormatException from Convert.ToInt64.
        /// </summary>
        protected override void SetParams(string Args)
        {
            string[] Params = Args.Split(' ');
            // Compared after ToLower, so "ON" and "On" also force. Any other value, including an
            // empty token from a double space, leaves forcing off.
            if (Params[1].ToLower() == "on") _ForceMaj = true;
            else _ForceMaj = false;

            // Converting through Int64 and back drops leading zeros and surrounding blanks, so
            // "00042" becomes "42". The number is then compared as that string in every query.
            _NoEntTraBar = Convert.ToString(Convert.ToInt64(Params[0]));
        }

        /// <summary>
        /// Only the right to update transfers from barcode entry is required for this processing.
        /// </summary>
        public override IOLicence.CSTRights[] NeedRights()
        {
            return new[] { CSTRights.SaisieParCodeBarre_MiseAJourTra };
        }
        #endregion

        #region Overrided Methods
        /// <summary>
        /// Returns the translated display name of the processing.
        /// </summary>
        public override string GetTraitmentName()
        {
            return "Mise à jour de fichier de transfert".Translate();
        }
        /// <summary>
        /// Builds the log, reads the batch header and its links, loads transfer options, then runs
        /// the branch for _EnteteCB.Type. Types without a case only get their log written. The
        /// value returned comes from the final log-writing operation, so the NoReturns of the data
        /// writes made in the branches are not passed back.
        /// </summary>
        protected override RepGestionBase.Replication.NoReturns Run()
        {
            // On génère l'entête
            _LogWriter = new LogWriter("Mise à jour du fichier transfert".Translate(), TypeLogApplicatif.InvTra);
            // The log's timestamp is taken once, before any query runs.
            _LogWriter.DateTime = DateTime.Now;

            StringBuilder strEnteteTrabar = new StringBuilder();
            // Header columns are aliased with an e_ prefix and read by name below, so the aliases
            // must match the GetOrdinal calls.
            strEnteteTrabar.Append("SELECT e.date AS e_date, e.no_collection AS e_no_collection, e.libelle AS e_libelle, e.coef_pa AS e_coef_pa, ");
            strEnteteTrabar.Append("e.flag AS e_flag ");
            // The LEFT JOIN on lientrabar yields one row per linked transfer header, or a single
            // row when there is none. The reader loop overwrites _EnteteCB on each of these rows
            // with the same header values and adds one log line per row.
            strEnteteTrabar.Append("FROM enttrabar AS e LEFT JOIN lientrabar AS l ON (e.no_enttrabar = l.no_enttrabar) ");
            strEnteteTrabar.AppendFormat("WHERE e.no_enttrabar = '{0}'", _NoEntTraBar);

            StringBuilder strliaison = new StringBuilder();
            // Columns are read by position (0 to 4) in the handler, so their order here must stay
            // date_ent, no_collection, libelle, code_ent, no_enttra.
            strliaison.Append("SELECT e.date_ent , e.no_collection, e.libelle, e.code_ent, e.no_enttra, ");
            strliaison.Append("e.flag AS e_flag ");
            strliaison.Append("FROM lientrabar AS l ");
            strliaison.Append("LEFT JOIN enttra AS e ON (l.no_enttra = e.no_enttra) ");
            strliaison.AppendFormat("WHERE l.no_enttrabar = '{0}'", _NoEntTraBar);
            // Holds the linked transfer headers (MiseTras), used by the control and reimputation
            // branches. In the creation branch it also holds the lines keyed by model criteria and
            // shop pair.
            _lTransfert _transfert = new _lTransfert();
            // Both queries run through one reader. The handler tells them apart by UID. The UID 2
            // branch tests _EnteteCB.Type, which only the UID 1 branch sets, so it depends on
            // query 1 being handled first.
            SQLDirectReader Sqlwork = new SQLDirectReader(_SqlConnection, new[]
                {
                       new SQLQuery(1, strEnteteTrabar.ToString(), "Récupération de l'entête de saisie des codes barres"),
                       new SQLQuery(2, strliaison.ToString(), "Récupération lien entre les transferts")
                });
            Sqlwork.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler((Reader, SqlDataResult) =>
            {
                string s;
                if (SqlDataResult.Query.UID == 1)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();

                        s = "";
                        s = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_libelle"));
                        string no_collection = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_collection"));
                        _EnteteCB.Date = SqlDataResult.DataReader.GetDateTime(SqlDataResult.DataReader.GetOrdinal("e_date"));

                        // A null collection falls back to the user's default collection for the
                        // header. The log line below still prints the raw value read.
                        if (no_collection == null)
                            _EnteteCB.No_Collection = _Environment.UserParams.Comportement.CollectionDefaut;
                        else
                            _EnteteCB.No_Collection = no_collection;

                        _EnteteCB.Libelle = s;
                        // CoefPA is later multiplied into the receiving purchase price when prices
                        // are changed, for example a PA of 10 with CoefPA 1.2 gives 12.
                        _EnteteCB.CoefPA = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("e_coef_pa"));
                        // The stored integer flag is cast straight to OpTra. This value selects
                        // the switch case after both queries have run.
                        _EnteteCB.Type = (OpTra)SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("e_flag"));
                        _LogWriter.Add("Mise à jour du fichier «{0}» du {1:d} de la collection [(COL {2})]".StringFormat(s, _EnteteCB.Date, no_collection), Typeligne.Information);
                    }
                }

                else if (SqlDataResult.Query.UID == 2)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();

                        // One entry per linked transfer header. Only No_EntTra is used later, to
                        // restrict the queries of the control and reimputation branches.
                        _lMiseTra mise = new _lMiseTra();

                        mise.Date = SqlDataResult.DataReader.GetDateTime(0);
                        mise.No_Collection = SqlDataResult.DataReader.GetString(1);
                        mise.Libelle = SqlDataResult.DataReader.GetString(2);
                        mise.Code_Ent = SqlDataResult.DataReader.GetInt64(3);
                        mise.No_EntTra = SqlDataResult.DataReader.GetString(4);

                        _transfert.MiseTras.Add(mise);

                        // Preparation and Réimputationportique only check the linked transfers, so
                        // they are logged as a check. Every other type is logged as an update.
                        if (_EnteteCB.Type == OpTra.Preparation || _EnteteCB.Type == OpTra.Réimputationportique)
                        {
                            _LogWriter.Add("Contrôle du transfert {0} du {1:d} de la collection [(COL {2})]".StringFormat(ProcedureFormatage.PCode(null, mise.Code_Ent), mise.Date, mise.No_Collection), Typeligne.Information);
                        }
                        else
                        {
                            _LogWriter.Add("Mise à jour du transfert {0} du {1:d} de la collection [(COL {2})]".StringFormat(ProcedureFormatage.PCode(null, mise.Code_Ent), mise.Date, mise.No_Collection), Typeligne.Information);
                        }
                    }
                }
            });

            // Both queries are executed here. After this call _EnteteCB and _transfert.MiseTras
            // are filled.
            Sqlwork.Execute(_MAJTraitment);

            // Transfer options are read once. ReturnInfo is then asked for each sending/receiving
            // shop pair: ForceNegTra allows transfers without sending stock or article, and
            // UseCatalogue, UsePAMP and UseChgPrix choose how receiving prices are set.
            OptionTra _optiontra = new OptionTra(_Environment.UserParams);
            _optiontra.Lecture(_MAJTraitment, new RepGestionSQL.SqlDirectConnection(_Environment.Daemon.SqlPool, _SqlConnection));

            switch (_EnteteCB.Type)
            {
                // Creation branch: scanned rows become a new transfer header, with one ligtra per
                // model criteria and shop pair and one dettra per sending article. Intersite marks
                // quantities as transferred, while the two imputation types only record them as
                // requested.
                case OpTra.Intersite:
                case OpTra.Imputation:
                case OpTra.Imputationrestitution:
                    {
                        StringBuilder strInstSql = new StringBuilder();
                        // One row per scanned tracode row. It brings the sending (ad) and
                        // receiving (ac) articles of the same criteria and size with their prices,
                        // the shop data, the labels used in warnings and the four tax factors. All
                        // joins are LEFT, so missing articles or codes come back as null columns
                        // rather than dropping the row.
                        strInstSql.Append("SELECT DISTINCT t.no_tracode AS t_no_tracode, t.no_magasind AS t_no_magasind, t.no_magasinc AS t_no_magasinc, ");
                        strInstSql.Append("t.code AS t_code, t.qte_d AS t_qte_d, t.qte_m AS t_qte_m, c.code AS c_code, cc.no_critmod AS cc_no_critmod, ");
                        strInstSql.Append("cc.no_libtaille AS cc_no_libtaille, ad.no_article AS ad_no_article, ac.no_article AS ac_no_article, ");
                        strInstSql.Append("magd.code_magasin AS magd_code_magasin, ad.stock AS ad_stock, ad.pa AS ad_pa, ac.pa AS ac_pa, ad.pva AS ptd_pv, ac.pva AS ptc_pv, ");
                        strInstSql.Append("ad.premier_pa AS ad_premier_pa, ac.premier_pa AS ac_premier_pa, ad.pa_hc AS ad_pa_hc,  ac.pa_hc AS ac_pa_hc, ad.pamp AS ad_pamp, ac.pamp AS ac_pamp, ");
                        // Each tax column is 1 plus the rate, and 1 when no rate is found. A rate
                        // of 0.2 gives 1.2 and a missing tax gives 1, so the factor can be used
                        // directly as a multiplier.
                        strInstSql.Append("COALESCE(ttd1.taux,0)+1 AS taxed1, COALESCE(ttd2.taux,0)+1 AS taxed2, COALESCE(ttc1.taux,0)+1 AS taxec1, COALESCE(ttc2.taux,0)+1 AS taxec2, ");
                        // cpt counts how many code rows carry the same barcode under the article
                        // condition. A count above 1 marks a duplicate barcode, and that row is
                        // skipped in the handler.
                        strInstSql.AppendFormat("crit.pm AS crit_pm, c.type, mod.code_modele, n1.libelle AS niv1, n2.libelle AS niv2, n3.libelle AS niv3, n4.libelle AS niv4, lt.libelle AS taille, (SELECT COUNT(*) FROM code AS c1 WHERE c1.code = c.code AND ({0})) AS cpt, magc.code_depot AS code_depot ",
                            ConditionCode.RetourWhereArticle("c1"));
                        strInstSql.Append("FROM tracode AS t ");
                        strInstSql.Append("LEFT JOIN enttrabar AS entt ON (entt.no_enttrabar = t.no_enttrabar) ");
                        strInstSql.AppendFormat("LEFT JOIN code AS c ON (c.code = t.code AND {0}) ", ConditionCode.RetourWhereArticle("c"));
                        strInstSql.Append("LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) ");
                        strInstSql.Append("LEFT JOIN article AS ad ON (ad.no_critmod = cc.no_critmod AND ad.no_libtaille = cc.no_libtaille AND ad.no_magasin = t.no_magasind) ");
                        strInstSql.Append("LEFT JOIN article AS ac ON (ac.no_critmod = cc.no_critmod AND ac.no_libtaille = cc.no_libtaille AND ac.no_magasin = t.no_magasinc) ");
                        strInstSql.Append("LEFT JOIN critmod AS crit ON (cc.no_critmod = crit.no_critmod) ");
                        strInstSql.Append("LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = crit.no_niveau1) ");
                        strInstSql.Append("LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = crit.no_niveau2) ");
                        strInstSql.Append("LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = crit.no_niveau3) ");
                        strInstSql.Append("LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = crit.no_niveau4) ");
                        strInstSql.Append("LEFT JOIN libtaille AS lt ON (lt.no_libtaille = cc.no_libtaille) ");
                        strInstSql.Append("LEFT JOIN modele AS mod ON (crit.no_modele = mod.no_modele) ");
                        strInstSql.Append("LEFT JOIN magasin AS magd ON (t.no_magasind = magd.no_magasin) ");
                        strInstSql.Append("LEFT JOIN magasin AS magc ON (t.no_magasinc = magc.no_magasin) ");
                        strInstSql.Append("LEFT JOIN taxe AS taxd1 ON (mod.no_groupe_taxe = taxd1.no_groupe_taxe AND magd.no_pays = taxd1.no_pays AND taxd1.ordre = 1) ");
                        strInstSql.Append("LEFT JOIN tauxtaxe AS ttd1 ON (ttd1.no_taxe = taxd1.no_taxe AND ");
                        // For each of the four tax joins, the rate is the one with the latest date
                        // on or before the batch header date and not in quarantine. ordre 1 and
                        // ordre 10 pick the first and second tax for the sending (d) and receiving
                        // (c) shop's country.
                        strInstSql.AppendFormat("ttd1.date IN (SELECT MAX(ttdx1.date) FROM tauxtaxe AS ttdx1 WHERE ttdx1.date <= entt.date AND ttdx1.no_taxe = taxd1.no_taxe AND ttdx1.quarantaine = '{0}')) ", 0);
                        strInstSql.Append("LEFT JOIN taxe AS taxd2 ON (mod.no_groupe_taxe = taxd2.no_groupe_taxe AND magd.no_pays = taxd2.no_pays AND taxd2.ordre = 10) ");
                        strInstSql.Append("LEFT JOIN tauxtaxe AS ttd2 ON (ttd2.no_taxe = taxd2.no_taxe AND ");
                        strInstSql.AppendFormat("ttd2.date IN (SELECT MAX(ttdx2.date) FROM tauxtaxe AS ttdx2 WHERE ttdx2.date <= entt.date AND ttdx2.no_taxe = taxd2.no_taxe AND ttdx2.quarantaine = '{0}')) ", 0);
                        strInstSql.Append("LEFT JOIN taxe AS taxc1 ON (mod.no_groupe_taxe = taxc1.no_groupe_taxe AND magc.no_pays = taxc1.no_pays AND taxc1.ordre = 1) ");
                        strInstSql.Append("LEFT JOIN tauxtaxe AS ttc1 ON (ttc1.no_taxe = taxc1.no_taxe AND ");
                        strInstSql.AppendFormat("ttc1.date IN (SELECT MAX(ttcx1.date) FROM tauxtaxe AS ttcx1 WHERE ttcx1.date <= entt.date AND ttcx1.no_taxe = taxc1.no_taxe AND ttcx1.quarantaine = '{0}')) ", 0);
                        strInstSql.Append("LEFT JOIN taxe AS taxc2 ON (mod.no_groupe_taxe = taxc2.no_groupe_taxe AND magc.no_pays = taxc2.no_pays AND taxc2.ordre = 10) ");
                        strInstSql.Append("LEFT JOIN tauxtaxe AS ttc2 ON (ttc2.no_taxe = taxc2.no_taxe AND ");
                        strInstSql.AppendFormat("ttc2.date IN (SELECT MAX(ttcx2.date) FROM tauxtaxe AS ttcx2 WHERE ttcx2.date <= entt.date AND ttcx2.no_taxe = taxc2.no_taxe AND ttcx2.quarantaine = '{0}')) ", 0);
                        // Only non-quarantined scans of this batch are read.
                        strInstSql.AppendFormat("WHERE t.no_enttrabar = '{0}' AND t.quarantaine = '{1}' ", _NoEntTraBar, 0);
                        // Without forcing, only rows still NonMisAJour or EnProgression are taken,
                        // so a second run does not transfer rows already handled.
                        if (!_ForceMaj)
                            strInstSql.AppendFormat("AND ( t.maj = '{0}' OR t.maj = '{1}' ) ", (int)OpMaj.NonMisAJour, (int)OpMaj.EnProgression);
                        // The order sets which rows consume sending stock first in the cumulative
                        // stock check below. The grouping into lines is done by dictionary and
                        // does not depend on it.
                        strInstSql.Append("ORDER BY t.no_magasind, t.no_magasinc, cc.no_critmod, cc.no_libtaille");


                        SQLDirectReader Sqlwork2 = new SQLDirectReader(_SqlConnection, strInstSql.ToString());
                        // Details whose sending article does not exist yet but are allowed by
                        // ForceNegTra, grouped by line key. They are completed after the read,
                        // once their article has been created.
                        Dictionary<_CritMagsIndex, List<_lDetailTransfert>> _diccreate = new Dictionary<_CritMagsIndex, List<_lDetailTransfert>>();
                        Sqlwork2.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler((Reader, SqlDataResult) =>
                        {
                            // Running total of requested quantity per barcode over the whole read,
                            // keyed only by barcode. It is added to before the stock check, so a
                            // row rejected for stock still counts in later comparisons.
                            Dictionary<string, int> dicTailleSaisie = new Dictionary<string, int>();
                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();
                                // Depot code of the receiving shop, or empty when null. It is
                                // compared with the sending shop number to set Sens.
                                string no_depot = "";
                                if (!SqlDataResult.DataReader.IsDBNull(SqlDataResult.DataReader.GetOrdinal("code_depot")))
                                    no_depot = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("code_depot"));
                                
                                // Example: two code rows with the same barcode give cpt 2. The
                                // scan is logged as a duplicate and not transferred.
                                int cpt = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("cpt"));
                                if (cpt > 1)
                                {
                                    _LogWriter.Add("Code {0} de type doublon du modèle {1} {2} {3} n'est pas supporté par le programme de mise à jour".StringFormat(SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("c_code")).Trim(), SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("code_modele")).ToUpper(), TemplateObjet.API.FormatString.SansChaineVide(new[] { SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv1")), 
                                                                                                                                                                                                                       SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv2")), SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv3")), SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv4")) }), SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("taille")).ToUpper()), Typeligne.Warning);
                                    continue;//Skip
                                }
                                // A new line object is made for every row but kept only when its
                                // key is new. Later rows of the same key therefore add their
                                // details to the first line and their PM value is not used.
                                _lLigneTransfert lignetransfert = new _lLigneTransfert();
                                bool flagArticle = false;

                                string t_code = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("t_code"));
                                // Null when no article of this criteria and size exists in the
                                // sending shop.
                                string a_no_article = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("ad_no_article"));
                                // A shop pair allowing negative transfers goes on: the sending article is created below
                                if (a_no_article == null && !_optiontra.ReturnInfo(SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("t_no_magasind")), SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("t_no_magasinc"))).ForceNegTra)
                                {
                                    _LogWriter.Add("Aucun article existant dans le magasin émetteur pour le code barres «{0}»".StringFormat(t_code), Typeligne.Warning);
                                }
                                else
                                {
                                    string t_no_magasinc = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("t_no_magasinc"));
                                    string magd_code_magasin = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("magd_code_magasin"));
                                    string t_no_magasind = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("t_no_magasind"));
                                    string c_code = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("c_code"));
                                    // Sending stock, compared below with the cumulative scanned
                                    // quantity for the same barcode.
                                    int ad_stock = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("ad_stock"));
                                    int t_qte_d = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("t_qte_d"));

                                    // Flag de gestion du PM par rapport au critère lu .
                                    lignetransfert.PM = SqlDataResult.DataReader.GetBoolean(SqlDataResult.DataReader.GetOrdinal("crit_pm"));
                                    // Options of this row's shop pair, used for the
                                    // negative-transfer permission and the stock check.
                                    OptionTra.InfoOptionTra _optrainfo = _optiontra.ReturnInfo(t_no_magasind, t_no_magasinc);
                                    if (a_no_article == null)
                                    {
                                        if (_optrainfo.ForceNegTra)
                                        {
                                            // The sending article will be created after the read.
                                            // The detail is kept apart in _diccreate until then.
                                            flagArticle = true;
                                        }
                                        else
                                        {
                                            _LogWriter.Add("Aucun article existant dans le magasin [(MAG {0})] pour le code barres «{0}»".StringFormat(magd_code_magasin, t_code), Typeligne.Warning);
                                            continue;//Skip
                                        }
                                    }

                                    // A null c_code means the LEFT JOIN found no code row for the
                                    // scanned barcode. The row is logged and dropped.
                                    if (c_code == null)
                                    {
                                        _LogWriter.Add("Le code barres «{0}» est inexistant dans la base".StringFormat(t_code), Typeligne.Warning);
                                    }
                                    else
                                    {
                                        // Example: scans of 3 and then 4 for one barcode give a
                                        // total of 3 and then 7. With ad_stock 5, the second row
                                        // fails the check below.
                                        if (dicTailleSaisie.ContainsKey(t_code))
                                            dicTailleSaisie[t_code] += t_qte_d;
                                        else
                                            dicTailleSaisie.Add(t_code, t_qte_d);

                                        // Imputationrestitution and shop pairs with ForceNegTra
                                        // skip the stock check. Every other row needs the sending
                                        // stock to cover all quantities scanned so far for its
                                        // barcode.
                                        if (_EnteteCB.Type != OpTra.Imputationrestitution && ad_stock < dicTailleSaisie[t_code] && !_optrainfo.ForceNegTra)
                                        {
                                            _LogWriter.Add("Stock insuffisant dans la magasin [(MAG {0})] pour le code barres «{1}»".StringFormat(magd_code_magasin, t_code), Typeligne.Warning);
                                        }
                                        else
                                        {

                                            string cE_No_CritMod = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("cc_no_critmod"));

                                            // Quantities are the requested qte_d and the already
                                            // processed qte_m of this scan. The sending article
                                            // number is still null for details flagged for
                                            // creation.
                                            _lDetailTransfert detailtransfert = new _lDetailTransfert(a_no_article, SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("ac_no_article")), t_qte_d, SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("t_qte_m")));
                                            detailtransfert.No_TraCode = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("t_no_tracode"));
                                            detailtransfert.No_Taille = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("cc_no_libtaille"));
                                            detailtransfert.PAD = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("ad_pa"));
                                            // PaModif keeps the sending purchase price read here.
                                            // It is the price used to take Qte_M back out of the
                                            // average cost, even after InstCreateArticle replaces
                                            // PAD for a created article.
                                            detailtransfert.PaModif = detailtransfert.PAD;
                                            detailtransfert.PAC = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("ac_pa"));
                                            detailtransfert.PVD = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("ptd_pv"));
                                            detailtransfert.PVC = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("ptc_pv"));
                                            detailtransfert.PAHC_D = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("ad_pa_hc"));
                                            detailtransfert.PAHC_C = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("ac_pa_hc"));
                                            detailtransfert.PAMP_D = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("ad_pamp"));
                                            detailtransfert.PAMP_C = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("ac_pamp"));
                                            detailtransfert.TaxeD1 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxed1"));
                                            detailtransfert.TaxeD2 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxed2"));
                                            detailtransfert.TaxeC1 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxec1"));
                                            detailtransfert.TaxeC2 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxec2"));

                                            // Sens is true when the receiving shop's depot code
                                            // equals the sending shop number. With UseCatalogue,
                                            // only details with Sens take their receiving price
                                            // from the sending catalogue price.
                                            detailtransfert.Sens = no_depot == t_no_magasind ? true : false;

                                            // _CritMagsIndex is a struct whose fields are all
                                            // strings, so two keys with equal criteria, sending
                                            // shop and receiving shop select the same dictionary
                                            // entry.
                                            _CritMagsIndex CritMagIndex = new _CritMagsIndex(cE_No_CritMod, t_no_magasind, t_no_magasinc);

                                            // Details flagged for article creation are collected
                                            // and created only after the reader has finished; they
                                            // join their line then, keyed by the new article.
                                            if (flagArticle)
                                            {
                                                if (!_diccreate.ContainsKey(CritMagIndex))
                                                {
                                                    _diccreate.Add(CritMagIndex, new List<_lDetailTransfert>());
                                                }
                                                _diccreate[CritMagIndex].Add(detailtransfert);
                                            }

                                            // The line is registered even for flagged details, so
                                            // the later Add on _transfert.Lignes[...] for created
                                            // articles finds it.
                                            if (!_transfert.Lignes.ContainsKey(CritMagIndex))
                                                _transfert.Lignes.Add(CritMagIndex, lignetransfert);
                                            // _lLigneTransfert.Add merges details that share a
                                            // sending article. Their quantities are summed and the
                                            // merged scans are remembered for the tracode updates.
                                            if (!flagArticle)
                                                _transfert.Lignes[CritMagIndex].Add(detailtransfert);
                                        }
                                    }
                                }
                            }
                        });

                        // Runs the scan query. All stock checks and grouping happen during this
                        // call.
                        Sqlwork2.Execute();

                        // Creation is done detail by detail: each flagged detail gets its sending
                        // article number and prices from InstCreateArticle before it is added. The
                        // order matters because the line keys its details by No_ArtE, which is
                        // still null before creation.
                        foreach (KeyValuePair<_CritMagsIndex, List<_lDetailTransfert>> itemCreate in _diccreate)
                        {
                            foreach (_lDetailTransfert itemDetail in itemCreate.Value)
                            {
                                InstCreateArticle("e", itemCreate.Key, itemDetail);
                                _transfert.Lignes[itemCreate.Key].Add(itemDetail);
                            }
                        }

                        // A new transfer header is created only if at least one line holds a
                        // detail. Otherwise nothing is written for this branch and neither the
                        // batch header nor any scan is updated.
                        bool flagPuMP = false;
                        foreach (KeyValuePair<_CritMagsIndex, _lLigneTransfert> itemLigne in _transfert.Lignes)
                        {
                            if (itemLigne.Value.Tailles.Values.Count > 0)
                            {
                                flagPuMP = true;
                                break;
                            }
                        }
                        if (flagPuMP)
                        {
                            // The header takes the batch's collection, date, label and
                            // coefficient, with maj NonMisAJour and a flag computed from the type
                            // and the in-progress state. code_ent is numbered automatically within
                            // the collection.
                            InstructionInsert instenttra = new InstructionInsert("enttra", new[] { new Field("no_collection", _EnteteCB.No_Collection), new Field("date_ent", _EnteteCB.Date), new Field("libelle", _EnteteCB.Libelle), new Field("coef_pa", _EnteteCB.CoefPA), new Field("maj", Convert.ToInt32(OpMaj.NonMisAJour)), new Field("flag", StringSQL.ComputeFlagTra(_EnteteCB.Type, TypeTra.EnCours).ToString()) }, new AutoCode[] { new AutoCode("code_ent", "no_collection") });

                            Operation opMaster = new Operation();
                            opMaster.Instructions.Add(instenttra);

                            // The header insert is executed at once, on its own, because its
                            // internal number is needed as the parent of every ligtra below.
                            NoReturns instresult = opMaster.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                            string no_enttra = instresult.ReturnNo_Interne("enttra");

                            // code_ent is read back only to log the formatted number of the new
                            // transfer. ContextReturnData keeps the value of the last row read.
                            string strSqlEntTra = "SELECT code_ent FROM enttra WHERE no_enttra = '" + no_enttra + "'";
                            SQLDirectReader sqlreaderTra = new SQLDirectReader(_SqlConnection, strSqlEntTra);
                            sqlreaderTra.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler((Reader, SqlDataResult) =>
                            {
                                while (SqlDataResult.DataReader.Read())
                                {
                                    Reader.CancelCheck();
                                    Reader.ContextReturnData = SqlDataResult.DataReader.GetString(0);
                                }
                            });
                            sqlreaderTra.Execute(_MAJTraitment);
                            string code_bon = ProcedureFormatage.PCode(_Environment.UserParams, Convert.ToString(sqlreaderTra.ContextReturnData));
                            _LogWriter.Add("Bon n° {0} créé.".StringFormat(code_bon), Typeligne.Information);

                            // From here opMaster collects scan-row updates and ligtra inserts. It
                            // is executed every _LignesBlocInstructions lines and once more at the
                            // end.
                            opMaster = new Operation();
                            int cptinst = 0;
                            // Lines of the two imputation types stay NonMisAJour, since their
                            // quantities are only requested. Intersite lines are marked as
                            // handled.
                            OpMaj _OpMajLigneTra = OpMaj.TraiteCorrectement;
                            if (_EnteteCB.Type == OpTra.Imputation || _EnteteCB.Type == OpTra.Imputationrestitution)
                                _OpMajLigneTra = OpMaj.NonMisAJour;
                            foreach (KeyValuePair<_CritMagsIndex, _lLigneTransfert> itemLigne in _transfert.Lignes)
                            {
                                // One ligtra per model criteria and shop pair. Every dettra, price
                                // and average-cost instruction for the line is nested in it, and
                                // code_ligne is numbered within the new header.
                                InstructionInsert _instructioninsert = new InstructionInsert("ligtra",
                                    new[] { new Field("no_magasind", itemLigne.Key.No_MagE), new Field("no_magasinc", itemLigne.Key.No_MagR), new Field("no_critmod", itemLigne.Key.No_Critmod),
                                    new Field("no_enttra", no_enttra), new Field("date_tra", StringSQL.FormatSQLDateTime(DateTime.Now)), new Field("maj", (int)_OpMajLigneTra) }, new AutoCode[] { new AutoCode("code_ligne", "no_enttra") });

                                // Options of this line's shop pair decide the price rules applied
                                // to each of its details.
                                OptionTra.InfoOptionTra _optrainfo = _optiontra.ReturnInfo(itemLigne.Key.No_MagE, itemLigne.Key.No_MagR);

                                foreach (_lDetailTransfert itemDetail in itemLigne.Value.Tailles.Values)
                                {
                                    // Si le no_articlec en mag reception est vide, on le rajoute directement

                                    if (itemDetail.No_ArtR == null || itemDetail.No_ArtR == "")
                                    {
                                        // When the receiving shop has no article for this size,
                                        // one is created now. InstCreateArticle sets No_ArtR and
                                        // the receiving prices on the detail, so the PAC test
                                        // below sees the new article's PA.
                                        InstCreateArticle("r", itemLigne.Key, itemDetail);
                                    }

                                    Field champQuantiteTransferee = null;
                                    Field champQuantiteDemandee = null;
                
                                    // Intersite writes the scanned quantity as both transferred
                                    // and requested. The imputation types write 0 transferred and
                                    // the scanned quantity as requested.
                                    switch (_EnteteCB.Type)
                                    {
                                        case OpTra.Intersite:
                                            champQuantiteTransferee = new Field("qt_t", itemDetail.Qte_D);
                                            champQuantiteDemandee = new Field("qt_d", itemDetail.Qte_D);
                                            break;
                                        case OpTra.Imputation:
                                        case OpTra.Imputationrestitution:
                                            champQuantiteTransferee = new Field("qt_t", 0);
                                            champQuantiteDemandee = new Field("qt_d", itemDetail.Qte_D);
                                            break;
                                        default:
                                            break;
                                    }

                                    InstructionInsert _instdeltrans = null;

                                    // A positive receiving PA uses the receiving article's own
                                    // prices as the starting point. Otherwise prices are estimated
                                    // by GuessPrice for the receiving shop.
                                    if (itemDetail.PAC > 0)
                                    {
                                        decimal pvc = itemDetail.PVC;
                                        decimal pac = itemDetail.PAC;

                                        // Price rules in order of precedence. UseCatalogue applies
                                        // only to details with Sens and uses the sending catalogue
                                        // price PAHC_D. Otherwise UsePAMP with UseChgPrix uses the
                                        // sending average cost, and UseChgPrix alone uses the
                                        // sending PA. Each is multiplied by CoefPA, with the
                                        // sending selling price as receiving price. With no option
                                        // the receiving prices stay as read.
                                        if (_optrainfo.UseCatalogue)
                                        {

                                            if (itemDetail.Sens)
                                            {
                                                // Example: PAHC_D 20 and CoefPA 1.1 give a receiving
                                                // PA of 22.0, with the receiving selling price set
                                                // to PVD.
                                                pac = itemDetail.PAHC_D * _EnteteCB.CoefPA;
                                                pvc = itemDetail.PVD;
                                            }
                                        }
                                        else if (_optrainfo.UsePAMP && _optrainfo.UseChgPrix)
                                        {
                                            pac = itemDetail.PAMP_D * _EnteteCB.CoefPA;
                                            pvc = itemDetail.PVD;
                                        }
                                        else if (_optrainfo.UseChgPrix)
                                        {
                                            // Example: PAD 10 and CoefPA 1.5 give pac 15.0. pvc
                                            // takes PVD unchanged.
                                            pac = itemDetail.PAD * _EnteteCB.CoefPA;
                                            pvc = itemDetail.PVD;
                                        }

                                        _instdeltrans = new InstructionInsert("dettra",
                                                            new Field("no_articled", itemDetail.No_ArtE), new Field("no_articlec", itemDetail.No_ArtR),
                                                            champQuantiteTransferee,
                                                            champQuantiteDemandee,
                                                            new Field("pad", itemDetail.PAD), new Field("pvd", itemDetail.PVD), new Field("pac", pac), new Field("pvc", pvc),
                                                            new Field("taxed1", itemDetail.TaxeD1), new Field("taxed2", itemDetail.TaxeD2),
                                                            new Field("taxec1", itemDetail.TaxeC1), new Field("taxec2", itemDetail.TaxeC2));
                                        // The chosen prices are written back to the detail because
                                        // the average-cost, price and plan instructions below read
                                        // PAC and PVC from it.
                                        itemDetail.PAC = pac;
                                        itemDetail.PVC = pvc;
                                    }
                                    else
                                    { //Cas ou le no_articled existe mais le no_articlec en mag reception n'existe pas.
                                        // GuessPrice gives a PA, a selling price and two tax
                                        // factors for this criteria, size and receiving shop at
                                        // the batch date. Its taxes replace TaxeC1 and TaxeC2 in
                                        // the inserted dettra, and its prices are the fallback
                                        // when no option applies.
                                        InfoArticle itemGuess = GuessPrice(itemLigne.Key.No_Critmod, itemLigne.Key.No_MagR, itemDetail.No_Taille, _EnteteCB.Date);
                                        decimal new_pac = itemGuess.pa;
                                        decimal new_pvc = itemGuess.pva;

                                        if (_optrainfo.UseCatalogue)
                                        {

                                            if (itemDetail.Sens)
                                            {
                                                new_pac = itemDetail.PAHC_D * _EnteteCB.CoefPA;
                                                new_pvc = itemDetail.PVD;
                                            }
                                        }
                                        else if (_optrainfo.UsePAMP && _optrainfo.UseChgPrix)
                                        {
                                            new_pac = itemDetail.PAMP_D * _EnteteCB.CoefPA;
                                            new_pvc = itemDetail.PVD;
                                        }
                                        else if (_optrainfo.UseChgPrix)
                                        {
                                            new_pac = itemDetail.PAD * _EnteteCB.CoefPA;
                                            new_pvc = itemDetail.PVD;
                                        }

                                        itemDetail.PAC = new_pac;
                                        itemDetail.PVC = new_pvc;

                                        _instdeltrans = new InstructionInsert("dettra",
                                                            new Field("no_articled", itemDetail.No_ArtE), new Field("no_articlec", itemDetail.No_ArtR),
                                                            champQuantiteTransferee,
                                                            champQuantiteDemandee,
                                                            new Field("pad", itemDetail.PAD), new Field("pvd", itemDetail.PVD), new Field("pac", new_pac), new Field("pvc", new_pvc),
                                                            new Field("taxed1", itemDetail.TaxeD1), new Field("taxed2", itemDetail.TaxeD2),
                                                            new Field("taxec1", itemGuess.taxe1), new Field("taxec2", itemGuess.taxe2));
                                    }

                                    // Receiving prices and average cost are changed only when the
                                    // shop pair uses price change or catalogue. Otherwise the
                                    // transfer carries prices without touching the articles.
                                    if (_optrainfo.UseChgPrix || _optrainfo.UseCatalogue)
                                    {
                                        // For lines whose criteria is flagged PM, the average cost
                                        // is handled per size. The quantity already processed is
                                        // taken out at PaModif, the full quantity is added at PAC,
                                        // and the receiving article's PA and selling price are
                                        // set.
                                        if (itemLigne.Value.PM)
                                        {
                                            // Example: Qte_M 2, PaModif 10, Qte_D 5 and PAC 12
                                            // give an average-cost move of -2 at 10, then +5 at
                                            // 12.
                                            if (itemDetail.Qte_M != 0)
                                                _instructioninsert.Instructions.Add(new InstMajPAMP(itemLigne.Key.No_Critmod, itemLigne.Key.No_MagR, itemDetail.No_Taille, itemDetail.PaModif, -itemDetail.Qte_M));

                                            _instructioninsert.Instructions.Add(new InstMajPAMP(itemLigne.Key.No_Critmod, itemLigne.Key.No_MagR, itemDetail.No_Taille, itemDetail.PAC, itemDetail.Qte_D));
                                            InstructionUpdate instructionPAC = new InstructionUpdate("article", new[] { new Field("pa", itemDetail.PAC), new Field("pva", itemDetail.PVC) }, itemDetail.No_ArtR);
                                            _instructioninsert.Instructions.Add(instructionPAC);
                                        }
                                    }
                                    // The dettra insert is added after the price and average-cost
                                    // instructions of the same detail inside the ligtra.
                                    _instructioninsert.Instructions.Add(_instdeltrans);
                                    // On indique que la ligne a été mise à jour, et chaque ligne du même article fusionnée avec elle
                                    int qte_m = itemDetail.Qte_D;
                                    // Each merged scan is marked handled with qte_m equal to its
                                    // own quantity. The head scan gets what remains of the summed
                                    // Qte_D, for example a total of 5 with one merged scan of 3
                                    // leaves 2. Only one level of merging is followed.
                                    foreach (_lDetailTransfert fusionne in itemDetail.Fusionnes)
                                    {
                                        opMaster.Instructions.Add(new InstUpdateNoInterne("tracode", new[] { new Field("maj", (int)OpMaj.TraiteCorrectement), new Field("qte_m", fusionne.Qte_D) }, fusionne.No_TraCode));
                                        qte_m -= fusionne.Qte_D;
                                    }
                                    InstUpdateNoInterne inst = new InstUpdateNoInterne("tracode", new[] { new Field("maj", (int)OpMaj.TraiteCorrectement), new Field("qte_m", qte_m) }, itemDetail.No_TraCode);
                                    opMaster.Instructions.Add(inst);
                                }
                                // For lines not flagged PM, a single price and average-cost update
                                // is made for the whole criteria in the receiving shop instead of
                                // one per size.
                                if (_optrainfo.UseChgPrix || _optrainfo.UseCatalogue)
                                {
                                    if (!itemLigne.Value.PM)
                                    {
                                        // The loop sums requested and processed quantities over
                                        // all sizes. PAC, PVC and PaModif are taken from the last
                                        // size iterated, so sizes are assumed to share one price.
                                        decimal tailleaModif = 0; int tailleaRetirer = 0; decimal pac = 0; decimal pvc = 0; int qte_d = 0;
                                        foreach (_lDetailTransfert itemDetail in itemLigne.Value.Tailles.Values)
                                        {
                                            pac = itemDetail.PAC;
                                            pvc = itemDetail.PVC;
                                            qte_d += itemDetail.Qte_D;
                                            tailleaRetirer += itemDetail.Qte_M;
                                            tailleaModif = itemDetail.PaModif;
                                        }
                                        if (tailleaRetirer != 0)
                                        {
                                            // Example: processed quantities of 1 and 2 over two
                                            // sizes give a move of -3 at the last PaModif before
                                            // the new quantity is added.
                                            _instructioninsert.Instructions.Add(new InstMajPAMP(itemLigne.Key.No_Critmod, itemLigne.Key.No_MagR, tailleaModif, -tailleaRetirer));
                                        }

                                        _instructioninsert.Instructions.Add(new InstMajPrix(itemLigne.Key.No_Critmod, itemLigne.Key.No_MagR, 0, pac, pvc, Tarification.Aucune));
                                        // Example: sizes with Qte_D 2 and 3 add 5 units at the
                                        // common PAC.
                                        _instructioninsert.Instructions.Add(new InstMajPAMP(itemLigne.Key.No_Critmod, itemLigne.Key.No_MagR, pac, qte_d));
                                    }
                                }
                                // Every _LignesBlocInstructions lines, the collected instructions
                                // (ligtra inserts and scan-row updates) are executed and a fresh
                                // Operation is started. For example, 23 lines give two batches of
                                // ten here and the last three go out with the final operation.
                                cptinst++;
                                opMaster.Instructions.Add(_instructioninsert);
                                if (cptinst >= _LignesBlocInstructions)
                                {
                                    opMaster.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                                    opMaster = new Operation();
                                    cptinst = 0;
                                }

                                // Plan movements per size: the sending shop gets the scanned
                                // quantity negated and valued at PAD (niveaupositif), and the
                                // receiving shop gets it positive and valued at PAC
                                // (niveaunegatif). A size with both quantity and value 0 is left
                                // out.
                                List<InstPlantAchat.NiveauTaille> niveaupositif = new List<InstPlantAchat.NiveauTaille>();
                                foreach (_lDetailTransfert itemdetail in itemLigne.Value.Tailles.Values)
                                {
                                    InstPlantAchat.NiveauTaille niv = new InstPlantAchat.NiveauTaille();
                                    niv.No_LibTaille = itemdetail.No_Taille;
                                    niv.Qte = -itemdetail.Qte_D;
                                    // Example: Qte_D 4 and PAD 10 give a sending movement of -4
                                    // for -40. With PAC 12 the receiving movement below is +4 for
                                    // 48.
                                    niv.PA = -itemdetail.Qte_D * itemdetail.PAD;
                                    if (niv.Qte == 0 && niv.PA == 0)
                                    {
                                        continue;
                                    }
                                    niveaupositif.Add(niv);
                                }
                                List<InstPlantAchat.NiveauTaille> niveaunegatif = new List<InstPlantAchat.NiveauTaille>();
                                foreach (_lDetailTransfert itemdetail in itemLigne.Value.Tailles.Values)
                                {
                                    InstPlantAchat.NiveauTaille niv = new InstPlantAchat.NiveauTaille();
                                    niv.No_LibTaille = itemdetail.No_Taille;
                                    niv.Qte = itemdetail.Qte_D;
                                    niv.PA = itemdetail.Qte_D * itemdetail.PAC;
                                    if (niv.Qte == 0 && niv.PA == 0)
                                    {
                                        continue;
                                    }
                                    niveaunegatif.Add(niv);
                                }

                                // Plan movements are generated only when both sides have at least
                                // one size. They are attached to the ligtra through Liens and
                                // nested in its instructions.
                                if (niveaupositif.Count != 0 && niveaunegatif.Count != 0)
                                {
                                    GenPlan ie = new GenPlan(new[] { new Field("no_magasin", itemLigne.Key.No_MagE), new Field("no_critmod", itemLigne.Key.No_Critmod), new Field("no_collection", _EnteteCB.No_Collection), new Field("date", _EnteteCB.Date) }, niveaupositif, InstPlantAchat.TypeMouvement.Tra);
                                    GenPlan is_ = new GenPlan(new[] { new Field("no_magasin", itemLigne.Key.No_MagR), new Field("no_critmod", itemLigne.Key.No_Critmod), new Field("no_collection", _EnteteCB.No_Collection), new Field("date", _EnteteCB.Date) }, niveaunegatif, InstPlantAchat.TypeMouvement.Tra);
                                    _instructioninsert.Liens.Add(ie.IdInsttruction);
                                    _instructioninsert.Instructions.Add(ie);
                                    _instructioninsert.Liens.Add(is_.IdInsttruction);
                                    _instructioninsert.Instructions.Add(is_);
                                }
                            }
                            Field field_majTra = new Field();
                            // The new transfer header's maj is set to 0 for the two imputation
                            // types and to 2 for Intersite. The batch header always gets 2.
                            if (_EnteteCB.Type == OpTra.Imputation || _EnteteCB.Type == OpTra.Imputationrestitution)
                                field_majTra = new Field("maj", 0);
                            else
                                field_majTra = new Field("maj", 2);
                            InstUpdateNoInterne upEntTra = new InstUpdateNoInterne("enttra", new[] { field_majTra }, no_enttra);
                            InstUpdateNoInterne inst2 = new InstUpdateNoInterne("enttrabar", new[] { new Field("maj", 2) }, _NoEntTraBar);
                            opMaster.Instructions.Add(upEntTra);
                            opMaster.Instructions.Add(inst2);
                            if (opMaster.Instructions.Count > 0)
                            {
                                // The last operation executes the remaining lines and scan updates
                                // together with both header updates.
                                opMaster.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                            }
                            _LogWriter.Add("Mise à jour terminée".Translate(), Typeligne.Information);
                        }
                    }
                    break;
                // Control branch: compares, for each criteria, size and shop pair, the quantity
                // scanned in this batch with the quantity transferred in the linked transfers. It
                // only writes log lines.
                case OpTra.Preparation:
                    {
                        SQLDirectReader Sqlwork2 = null;
                        // Entries keyed by criteria, size, sending shop and receiving shop. Each
                        // one merges the scan total and the transfer total for the same key.
                        Dictionary<string, _lDonneTra> dicCo = new Dictionary<string, _lDonneTra>();

                        List<string> lstNoEntTra = new List<string>();
                        foreach (_lMiseTra itemMiseTra in _transfert.MiseTras)
                        {
                            lstNoEntTra.Add(itemMiseTra.No_EntTra);
                        }

                        // Without any linked transfer header nothing is compared and an error line
                        // is logged.
                        if (lstNoEntTra.Count > 0)
                        {
                            StringBuilder strInstSqlPrepaTra = new StringBuilder();
                            strInstSqlPrepaTra.Append("(");
                            // Rows tagged '1' sum the non-quarantined scanned quantity per size
                            // and shop pair, with the smallest barcode as representative.
                            strInstSqlPrepaTra.Append("SELECT '1' AS lib, MIN(db.code), SUM(db.qte_d), ");
                            strInstSqlPrepaTra.Append("m.code_modele, n1.libelle AS niv1, n2.libelle AS niv2, n3.libelle AS niv3, n4.libelle AS niv4, lt.libelle AS taille, cm.no_critmod, lt.no_libtaille, ");
                            strInstSqlPrepaTra.Append("db.no_magasind, db.no_magasinc, lt.ordre ");
                            strInstSqlPrepaTra.Append("FROM tracode AS db ");
                            strInstSqlPrepaTra.AppendFormat("LEFT JOIN code AS c ON (c.code = db.code AND {0}) ", ConditionCode.RetourWhereArticle("c"));
                            strInstSqlPrepaTra.Append("LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) ");
                            strInstSqlPrepaTra.Append("LEFT JOIN critmod AS cm ON (cc.no_critmod = cm.no_critmod) ");
                            strInstSqlPrepaTra.Append("LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = cm.no_niveau1) ");
                            strInstSqlPrepaTra.Append("LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = cm.no_niveau2) ");
                            strInstSqlPrepaTra.Append("LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = cm.no_niveau3) ");
                            strInstSqlPrepaTra.Append("LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = cm.no_niveau4) ");
                            strInstSqlPrepaTra.Append("LEFT JOIN modele AS m ON (m.no_modele = cm.no_modele) ");
                            strInstSqlPrepaTra.Append("LEFT JOIN libtaille AS lt ON (cc.no_libtaille = lt.no_libtaille) ");
                            strInstSqlPrepaTra.AppendFormat("WHERE db.no_enttrabar = '{0}' AND db.quarantaine = 0 ", _NoEntTraBar);
                            strInstSqlPrepaTra.Append("GROUP BY m.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, cm.no_critmod, lt.no_libtaille, db.no_magasind, db.no_magasinc, lt.ordre ");
                            strInstSqlPrepaTra.Append("UNION ");
                            // Rows tagged '2' sum the transferred quantity qt_t of the details of
                            // the linked transfers. The barcode column is empty because transfers
                            // have none.
                            strInstSqlPrepaTra.Append("SELECT '2' AS lib, '', SUM(d.qt_t), ");
                            strInstSqlPrepaTra.Append("m.code_modele, n1.libelle AS niv1, n2.libelle AS niv2, n3.libelle AS niv3, n4.libelle AS niv4, lt.libelle AS taille, cm.no_critmod, lt.no_libtaille, ");
                            strInstSqlPrepaTra.Append("l.no_magasind, l.no_magasinc, lt.ordre ");
                            strInstSqlPrepaTra.Append("FROM dettra AS d ");
                            strInstSqlPrepaTra.Append("LEFT JOIN ligtra AS l ON (d.no_ligtra = l.no_ligtra) ");
                            strInstSqlPrepaTra.Append("LEFT JOIN enttra AS e ON (e.no_enttra = l.no_enttra) ");
                            strInstSqlPrepaTra.Append("LEFT JOIN article AS a ON (a.no_article = d.no_articled) ");
                            strInstSqlPrepaTra.Append("LEFT JOIN critmod AS cm ON (a.no_critmod = cm.no_critmod) ");
                            strInstSqlPrepaTra.Append("LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = cm.no_niveau1) ");
                            strInstSqlPrepaTra.Append("LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = cm.no_niveau2) ");
                            strInstSqlPrepaTra.Append("LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = cm.no_niveau3) ");
                            strInstSqlPrepaTra.Append("LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = cm.no_niveau4) ");
                            strInstSqlPrepaTra.Append("LEFT JOIN modele AS m ON (m.no_modele = cm.no_modele) ");
                            strInstSqlPrepaTra.Append("LEFT JOIN libtaille AS lt ON (a.no_libtaille = lt.no_libtaille) ");
                            // The IN list is built from the linked headers' numbers gathered in
                            // lstNoEntTra.
                            strInstSqlPrepaTra.AppendFormat("WHERE e.no_enttra IN({0}) ", StringSQL.GenerationIN(lstNoEntTra));
                            strInstSqlPrepaTra.Append("GROUP BY m.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, cm.no_critmod, lt.no_libtaille, l.no_magasind, l.no_magasinc, lt.ordre");
                            // The parentheses let ORDER BY sort the whole union. lib is the last
                            // sort key, so within a size scan rows come before transfer rows.
                            strInstSqlPrepaTra.Append(") ORDER BY code_modele, niv1, niv2, niv3, niv4, ordre, lib");

                            Sqlwork2 = new SQLDirectReader(_SqlConnection, strInstSqlPrepaTra.ToString());
                            // Prepare Articles
                            Sqlwork2.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler((Reader, SqlDataResult) =>
                            {
                                while (SqlDataResult.DataReader.Read())
                                {
                                    Reader.CancelCheck();
                                    _lDonneTra Donnetra = new _lDonneTra();

                                    string lib = SqlDataResult.DataReader.GetString(0);
                                    Donnetra.Code = SqlDataResult.DataReader.GetString(1);
                                    // The same column holds either the scan total or the transfer
                                    // total, depending on the tag.
                                    if (lib == "1")
                                        Donnetra.QteSaisie = SqlDataResult.DataReader.GetInt32(2);
                                    else
                                        Donnetra.QteTransfert = SqlDataResult.DataReader.GetInt32(2);
                                    Donnetra.Code_Modele = SqlDataResult.DataReader.GetString(3);
                                    Donnetra.Niveau1 = SqlDataResult.DataReader.GetString(4);
                                    Donnetra.Niveau2 = SqlDataResult.DataReader.GetString(5);
                                    Donnetra.Niveau3 = SqlDataResult.DataReader.GetString(6);
                                    Donnetra.Niveau4 = SqlDataResult.DataReader.GetString(7);
                                    Donnetra.Taille = SqlDataResult.DataReader.GetString(8);
                                    Donnetra.No_CritMod = SqlDataResult.DataReader.GetString(9);
                                    Donnetra.No_Libtaille = SqlDataResult.DataReader.GetString(10);
                                    Donnetra.No_MagasinD = SqlDataResult.DataReader.GetString(11);
                                    Donnetra.No_MagasinC = SqlDataResult.DataReader.GetString(12);

                                    // Example: criteria "C1", size "T2", shops "M1" and "M2" give
                                    // key "C1-T2-M1-M2". The scan row and the transfer row of that
                                    // key end up in one entry.
                                    string hashkey = string.Format("{0}-{1}-{2}-{3}",Donnetra.No_CritMod, Donnetra.No_Libtaille, Donnetra.No_MagasinD, Donnetra.No_MagasinC);
                                    if (dicCo.ContainsKey(hashkey))
                                    {
                                        // When the key exists, only the quantity of the current
                                        // source is copied. Labels and barcode stay those of the
                                        // first row of the key.
                                        if (lib == "1")
                                            dicCo[hashkey].QteSaisie = Donnetra.QteSaisie;
                                        else
                                            dicCo[hashkey].QteTransfert = Donnetra.QteTransfert;
                                    }
                                    else
                                    {
                                        dicCo.Add(hashkey, Donnetra);
                                    }
                                }
                            });
                            Sqlwork2.Execute();
                            foreach (_lDonneTra Donnetra in dicCo.Values)
                            {
                                // A key found in only one source keeps 0 for the other, so it is
                                // always reported as a difference. Equal totals are logged as
                                // information.
                                if (Donnetra.QteSaisie != Donnetra.QteTransfert)
                                {
                                    _LogWriter.Add("Modele {0} {1} ({2}) transferé du magasin [(MAG {3})] vers [(MAG {4})] quantité transfert {5} pour une quantité saisie de {6}".StringFormat(Donnetra.Code_Modele.ToUpper(), TemplateObjet.API.FormatString.SansChaineVide(new[] { FormatString.Style(Donnetra.Niveau1), FormatString.Style(Donnetra.Niveau2), FormatString.Style(Donnetra.Niveau3), FormatString.Style(Donnetra.Niveau4) }), Donnetra.Taille.ToUpper(), Donnetra.No_MagasinD, Donnetra.No_MagasinC, Donnetra.QteTransfert, Donnetra.QteSaisie), Typeligne.Warning);
                                }
                                else
                                {
                                    _LogWriter.Add("Modele {0} {1} ({2}) transferé du magasin [(MAG {3})] vers [(MAG {4})] quantité transfert {5}".StringFormat(Donnetra.Code_Modele.ToUpper(), TemplateObjet.API.FormatString.SansChaineVide(new[] { FormatString.Style(Donnetra.Niveau1), FormatString.Style(Donnetra.Niveau2), FormatString.Style(Donnetra.Niveau3), FormatString.Style(Donnetra.Niveau4) }), Donnetra.Taille.ToUpper(), Donnetra.No_MagasinD, Donnetra.No_MagasinC, Donnetra.QteTransfert, Donnetra.QteSaisie), Typeligne.Information);
                                }
                            }
                            // Logged after all keys have been compared.
                            _LogWriter.Add("Contrôle terminé".Translate(), Typeligne.Information);
                        }
                        else
                            _LogWriter.Add("Aucune entête de transferts est relié à la saisie par codes barres".StringFormat(), Typeligne.Erreur);
                    }
                    break;
                // Reimputation branch: matches remaining scanned quantities against the open
                // quantities of the linked transfer details, in read order. It builds the dettra
                // qt_t and tracode qte_m updates but executes them only for
                // Réimputationpostérieur; Réimputationportique only logs.
                case OpTra.Réimputationportique:
                case OpTra.Réimputationpostérieur:
                    {
                        SQLDirectReader Sqlwork2 = null;
                        Dictionary<string, _lDonneTraMaj> dicCo = new Dictionary<string, _lDonneTraMaj>();

                        List<string> lstNoEntTra = new List<string>();
                        foreach (_lMiseTra itemMiseTra in _transfert.MiseTras)
                        {
                            lstNoEntTra.Add(itemMiseTra.No_EntTra);
                        }

                        if (lstNoEntTra.Count > 0)
                        {
                            // Both parts of the union share the same 18 positions. 0 is the tag, 1
                            // the barcode, 2 the remaining quantity, 3 to 13 the descriptive
                            // columns and shops, 14 the tracode or dettra id, and 15 the quantity
                            // already recorded. 16 and 17 are header code and collection for
                            // transfer rows and 0 for scans.
                            StringBuilder strInstSqlPrepaTraMaj = new StringBuilder();
                            strInstSqlPrepaTraMaj.Append("(");
                            strInstSqlPrepaTraMaj.Append("SELECT '1' AS lib, db.code, ");
                            // Without forcing, only the part of a scan not yet matched (qte_d -
                            // qte_m) is distributed. With forcing, the whole scanned quantity
                            // counts again.
                            if (!_ForceMaj)
                                strInstSqlPrepaTraMaj.Append("db.qte_d - db.qte_m, ");
                            else
                                strInstSqlPrepaTraMaj.Append("db.qte_d, ");
                            strInstSqlPrepaTraMaj.Append("m.code_modele, n1.libelle AS niv1, n2.libelle AS niv2, n3.libelle AS niv3, n4.libelle AS niv4, lt.libelle AS taille, cm.no_critmod, lt.no_libtaille, ");
                            strInstSqlPrepaTraMaj.Append("db.no_magasind, db.no_magasinc, lt.ordre, db.no_tracode, ");
                            // Position 15 carries qte_m so new allocations can be added to what is
                            // already recorded. With forcing it is 0 and recorded quantities
                            // restart from zero.
                            if (!_ForceMaj)
                                strInstSqlPrepaTraMaj.Append("db.qte_m, 0, 0  ");
                            else
                                strInstSqlPrepaTraMaj.Append("0, 0, 0  ");
                            strInstSqlPrepaTraMaj.Append("FROM tracode AS db ");
                            strInstSqlPrepaTraMaj.AppendFormat("LEFT JOIN code AS c ON (c.code = db.code AND {0}) ", ConditionCode.RetourWhereArticle("c"));
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) ");
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN critmod AS cm ON (cc.no_critmod = cm.no_critmod) ");
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = cm.no_niveau1) ");
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = cm.no_niveau2) ");
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = cm.no_niveau3) ");
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = cm.no_niveau4) ");
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN modele AS m ON (m.no_modele = cm.no_modele) ");
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN libtaille AS lt ON (cc.no_libtaille = lt.no_libtaille) ");
                            strInstSqlPrepaTraMaj.AppendFormat("WHERE db.no_enttrabar = '{0}' AND db.quarantaine = 0 ", _NoEntTraBar);
                            // Without forcing, only scans not yet fully handled are read, as in
                            // the creation branch.
                            if (!_ForceMaj)
                                strInstSqlPrepaTraMaj.AppendFormat("AND (db.maj = '{0}' OR db.maj = '{1}') ", (int)OpMaj.NonMisAJour, (int)OpMaj.EnProgression);
                            strInstSqlPrepaTraMaj.Append("UNION ");
                            // Open quantity of a transfer detail is demanded minus transferred
                            // minus qt_a, and details with nothing open are excluded. Example:
                            // qt_d 10, qt_t 3 and qt_a 2 leave 5 open.
                            strInstSqlPrepaTraMaj.Append("SELECT '2' AS lib, '', d.qt_d - d.qt_t - d.qt_a, ");
                            strInstSqlPrepaTraMaj.Append("m.code_modele, n1.libelle AS niv1, n2.libelle AS niv2, n3.libelle AS niv3, n4.libelle AS niv4, lt.libelle AS taille, cm.no_critmod, lt.no_libtaille, ");
                            strInstSqlPrepaTraMaj.Append("l.no_magasind, l.no_magasinc, lt.ordre, d.no_dettra, d.qt_t, e.code_ent, e.no_collection ");
                            strInstSqlPrepaTraMaj.Append("FROM dettra AS d ");
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN ligtra AS l ON (d.no_ligtra = l.no_ligtra) ");
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN enttra AS e ON (e.no_enttra = l.no_enttra) ");
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN article AS a ON (a.no_article = d.no_articled) ");
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN critmod AS cm ON (a.no_critmod = cm.no_critmod) ");
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = cm.no_niveau1) ");
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = cm.no_niveau2) ");
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = cm.no_niveau3) ");
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = cm.no_niveau4) ");
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN modele AS m ON (m.no_modele = cm.no_modele) ");
                            strInstSqlPrepaTraMaj.Append("LEFT JOIN libtaille AS lt ON (a.no_libtaille = lt.no_libtaille) ");
                            strInstSqlPrepaTraMaj.AppendFormat("WHERE e.no_enttra IN({0}) AND d.qt_d - d.qt_t - d.qt_a > 0 ", StringSQL.GenerationIN(lstNoEntTra));
                            strInstSqlPrepaTraMaj.Append(") ORDER BY code_modele, niv1, niv2, niv3, niv4, ordre, lib");

                            Sqlwork2 = new SQLDirectReader(_SqlConnection, strInstSqlPrepaTraMaj.ToString());
                            Sqlwork2.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler((Reader, SqlDataResult) =>
                            {
                                while (SqlDataResult.DataReader.Read())
                                {
                                    Reader.CancelCheck();
                                    _lDonneTraMaj Donnetra = new _lDonneTraMaj();

                                    string lib = SqlDataResult.DataReader.GetString(0);
                                    Donnetra.Code = SqlDataResult.DataReader.GetString(1);
                                    // A null model means the scanned barcode has no code or
                                    // criteria. The row is logged and not matched.
                                    if (SqlDataResult.DataReader.IsDBNull(3))
                                    {
                                        _LogWriter.Add("Code barres [{0}] inexistant".StringFormat(Donnetra.Code), Typeligne.Warning);
                                    }
                                    else
                                    {
                                        Donnetra.Code_Modele = SqlDataResult.DataReader.GetString(3);
                                        Donnetra.Niveau1 = SqlDataResult.DataReader.GetString(4);
                                        Donnetra.Niveau2 = SqlDataResult.DataReader.GetString(5);
                                        Donnetra.Niveau3 = SqlDataResult.DataReader.GetString(6);
                                        Donnetra.Niveau4 = SqlDataResult.DataReader.GetString(7);
                                        Donnetra.Taille = SqlDataResult.DataReader.GetString(8);
                                        Donnetra.No_CritMod = SqlDataResult.DataReader.GetString(9);
                                        Donnetra.No_Libtaille = SqlDataResult.DataReader.GetString(10);
                                        Donnetra.No_MagasinD = SqlDataResult.DataReader.GetString(11);
                                        Donnetra.No_MagasinC = SqlDataResult.DataReader.GetString(12);

                                        string hashkey = string.Format("{0}-{1}-{2}-{3}", Donnetra.No_CritMod, Donnetra.No_Libtaille, Donnetra.No_MagasinD, Donnetra.No_MagasinC);
                                        if (!dicCo.ContainsKey(hashkey))
                                            dicCo.Add(hashkey, Donnetra);
                                        // Scan rows and transfer rows go into separate lists of
                                        // the same key, in query order. That order decides which
                                        // transfer each scan fills first.
                                        if (lib == "1")
                                            dicCo[hashkey].QteSaisies.Add(new _lLigQte(SqlDataResult.DataReader.GetInt32(2), SqlDataResult.DataReader.GetString(14), SqlDataResult.DataReader.GetInt32(15)));
                                        else
                                            dicCo[hashkey].QteTransferts.Add(new _lLigQte(SqlDataResult.DataReader.GetInt32(2), SqlDataResult.DataReader.GetString(14), SqlDataResult.DataReader.GetInt32(15), SqlDataResult.DataReader.GetInt64(16), SqlDataResult.DataReader.GetString(17)));
                                        // Transfer rows carry an empty barcode, so the entry's
                                        // barcode is taken from the first scan row of the key when
                                        // the entry was created from a transfer row.
                                        if (dicCo[hashkey].Code == "")
                                            dicCo[hashkey].Code = Donnetra.Code;
                                    }
                                }
                            });
                            Sqlwork2.Execute();

                            // Collects every qt_t and qte_m update of all keys. It is executed
                            // only in the Réimputationpostérieur case below.
                            Instructions InstUpdateCode = new Instructions();
                            // Counts scans left partly or wholly unmatched over all keys. A
                            // non-zero count leaves the batch header EnProgression.
                            int cptMajTransfert = 0;
                            // Quantity already placed on the transfer at Index by earlier scans.
                            // It is carried from one scan to the next and reset once that transfer
                            // is filled.
                            int qteNonAjour = 0;
                            // Quantity placed on fully filled transfers of the current key,
                            // reported when scans run out of transfers.
                            int qteNonAjourBar = 0;
                            int Index = 0;

                            int qte_non_maj_ligne = 0;
                            // Two-pointer matching per key: i walks the scans and Index the
                            // transfers. encours is how much of scan i has been used so far.
                            // Example: scans [5] and transfers [3,4] fill transfer 0 with 3, leave
                            // 2 on transfer 1, and mark the scan handled with qte_m 5 plus what
                            // was already recorded.
                            foreach (_lDonneTraMaj Donnetra in dicCo.Values)
                            {
                                qteNonAjour = 0;
                                qteNonAjourBar = 0;
                                qte_non_maj_ligne = 0;
                                Index = 0;
                                for (int i = 0; i < Donnetra.QteSaisies.Count; i++)
                                {
                                    int encours = 0;
                                    // When every transfer of the key has been filled, the
                                    // remaining scans are reported instead of matched.
                                    if (Index < Donnetra.QteTransferts.Count)
                                    {
                                        do
                                        {
                                            // If what is left of the scan covers what is left of
                                            // the transfer, the transfer is filled completely and
                                            // the next one is taken. Otherwise the rest of the
                                            // scan goes on the current transfer and the scan is
                                            // finished.
                                            if ((Donnetra.QteSaisies[i].QteDemander - encours) >= (Donnetra.QteTransferts[Index].QteDemander - qteNonAjour))
                                            {
                                                encours += (Donnetra.QteTransferts[Index].QteDemander - qteNonAjour);
                                                qteNonAjour += (Donnetra.QteTransferts[Index].QteDemander - qteNonAjour);
                                                // The transfer's new qt_t is its open quantity plus
                                                // what it already had. Example: open 3 with qt_t 2
                                                // already gives qt_t 5.
                                                InstructionUpdate instcode = new InstructionUpdate("dettra", new[] { new Field("qt_t", qteNonAjour + Donnetra.QteTransferts[Index].QteAjour) }, Donnetra.QteTransferts[Index].No_Dettail);
                                                InstUpdateCode.Add(instcode);
                                                _LogWriter.Add("Modele {0} {1} ({2}) [{8}] transferé du magasin [(MAG {3})] vers [(MAG {4})] quantité transfert {5} dans le bon {6} de la collection [(COL {7})]".StringFormat(Donnetra.Code_Modele.ToUpper(), TemplateObjet.API.FormatString.SansChaineVide(new[] { FormatString.Style(Donnetra.Niveau1), FormatString.Style(Donnetra.Niveau2), FormatString.Style(Donnetra.Niveau3), FormatString.Style(Donnetra.Niveau4) }), Donnetra.Taille.ToUpper(), Donnetra.No_MagasinD, Donnetra.No_MagasinC, qteNonAjour, ProcedureFormatage.PCode(null, Donnetra.QteTransferts[Index].Code_Ent), Donnetra.QteTransferts[Index].No_Collection, Donnetra.Code.Trim()), Typeligne.Information);
                                                qteNonAjourBar += qteNonAjour;
                                                qteNonAjour = 0;
                                                Index++;
                                            }
                                            else
                                            {
                                                // Example: scans [2,4] and transfers [3]. Scan 0
                                                // puts 2 on transfer 0 and stops here. Scan 1 then
                                                // needs only 1 to fill it and keeps 3 unmatched.
                                                qteNonAjour += Donnetra.QteSaisies[i].QteDemander - encours;
                                                encours += (Donnetra.QteSaisies[i].QteDemander - encours);
                                                break;
                                            }
                                        } while ((Donnetra.QteSaisies[i].QteDemander - encours) > 0 && Index < Donnetra.QteTransferts.Count);
                                    }
                                    else
                                    {
                                        // qte_non_maj_ligne already holds the scans processed
                                        // before i, so the warning reports the total scanned
                                        // quantity against qteNonAjourBar, the quantity placed on
                                        // filled transfers.
                                        for (int j = i; j < Donnetra.QteSaisies.Count; j++)
                                        {
                                            qte_non_maj_ligne += Donnetra.QteSaisies[j].QteDemander;
                                        }
                                        _LogWriter.Add("Modele {0} {1} ({2}) [{7}] transferé du magasin [(MAG {3})] vers [(MAG {4})] quantité transfert {5} pour une quantité saisie de {6}".StringFormat(Donnetra.Code_Modele.ToUpper(), TemplateObjet.API.FormatString.SansChaineVide(new[] { FormatString.Style(Donnetra.Niveau1), FormatString.Style(Donnetra.Niveau2), FormatString.Style(Donnetra.Niveau3), FormatString.Style(Donnetra.Niveau4) }), Donnetra.Taille.ToUpper(), Donnetra.No_MagasinD, Donnetra.No_MagasinC, qteNonAjourBar, qte_non_maj_ligne, Donnetra.Code.Trim()), Typeligne.Warning);
                                        cptMajTransfert++;
                                        break;
                                    }
                                    // Adds the current scan's quantity to the scanned total used
                                    // by the warning above.
                                    qte_non_maj_ligne += Donnetra.QteSaisies[i].QteDemander;
                                    // A scan that received nothing gets no update. A scan that is
                                    // used up is marked TraiteCorrectement, and a partly used one
                                    // stays EnProgression and counts as unmatched.
                                    if (encours != 0)
                                    {
                                        OpMaj newmajcode = OpMaj.EnProgression;
                                        if ((Donnetra.QteSaisies[i].QteDemander - encours) <= 0)
                                            newmajcode = OpMaj.TraiteCorrectement;
                                        else
                                            cptMajTransfert++;
                                        // qte_m becomes the part matched in this run plus what was
                                        // recorded before. In the second example scan 1 gets 1
                                        // plus its earlier qte_m.
                                        InstructionUpdate instcode = new InstructionUpdate("tracode", new[] { new Field("qte_m", encours + Donnetra.QteSaisies[i].QteAjour), new Field("maj", (int)newmajcode) }, Donnetra.QteSaisies[i].No_Dettail);
                                        InstUpdateCode.Add(instcode);
                                    }
                                }
                                // A transfer partly filled by the last scans gets its qt_t here,
                                // with a warning that shows the placed quantity against its open
                                // quantity.
                                if (qteNonAjour != 0)
                                {
                                    InstructionUpdate instcode = new InstructionUpdate("dettra", new[] { new Field("qt_t", qteNonAjour + Donnetra.QteTransferts[Index].QteAjour) }, Donnetra.QteTransferts[Index].No_Dettail);
                                    InstUpdateCode.Add(instcode);
                                    _LogWriter.Add("Modele {0} {1} ({2}) [{9}] transferé du magasin [(MAG {3})] vers [(MAG {4})] quantité transfert {5} pour une quantité demandée de {8} dans le bon {6} de la collection [(COL {7})]".StringFormat(Donnetra.Code_Modele.ToUpper(), TemplateObjet.API.FormatString.SansChaineVide(new[] { FormatString.Style(Donnetra.Niveau1), FormatString.Style(Donnetra.Niveau2), FormatString.Style(Donnetra.Niveau3), FormatString.Style(Donnetra.Niveau4) }), Donnetra.Taille.ToUpper(), Donnetra.No_MagasinD, Donnetra.No_MagasinC, qteNonAjour, ProcedureFormatage.PCode(null, Donnetra.QteTransferts[Index].Code_Ent), Donnetra.QteTransferts[Index].No_Collection, Donnetra.QteTransferts[Index].QteDemander, Donnetra.Code.Trim()), Typeligne.Warning);
                                }
                                // Each transfer after the one at Index is reported with a
                                // transferred quantity of 0, since no scan reached it.
                                for (int j = Index + 1; j < Donnetra.QteTransferts.Count; j++)
                                {
                                    _LogWriter.Add("Modele {0} {1} ({2}) transferé du magasin [(MAG {3})] vers [(MAG {4})] quantité transfert {5} pour une quantité demandée de {8} dans le bon {6} de la collection [(COL {7})]".StringFormat(Donnetra.Code_Modele.ToUpper(), TemplateObjet.API.FormatString.SansChaineVide(new[] { FormatString.Style(Donnetra.Niveau1), FormatString.Style(Donnetra.Niveau2), FormatString.Style(Donnetra.Niveau3), FormatString.Style(Donnetra.Niveau4) }), Donnetra.Taille.ToUpper(), Donnetra.No_MagasinD, Donnetra.No_MagasinC, 0, ProcedureFormatage.PCode(null, Donnetra.QteTransferts[j].Code_Ent), Donnetra.QteTransferts[j].No_Collection, Donnetra.QteTransferts[j].QteDemander), Typeligne.Warning);
                                }
                            }

                            // Only this type executes the collected updates, together with the
                            // batch header status: EnProgression when some scan remained
                            // unmatched, TraiteCorrectement otherwise.
                            if (_EnteteCB.Type == OpTra.Réimputationpostérieur)
                            {
                                OpMaj majval = OpMaj.TraiteCorrectement;
                                if (cptMajTransfert != 0)
                                    majval = OpMaj.EnProgression;
                                InstUpdateNoInterne updatemajtracode = new InstUpdateNoInterne("enttrabar", new[] { new Field("maj", (int)majval) }, _NoEntTraBar);
                                Operation opMaster = new Operation();
                                opMaster.Instructions.Add(InstUpdateCode);
                                opMaster.Instructions.Add(updatemajtracode);
                                if (opMaster.Instructions.Count > 0)
                                {
                                    opMaster.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                                }

                                // After the updates, each linked transfer header is re-read to set
                                // its status from its totals.
                                SQLDirectReader SqlReader2 = new SQLDirectReader(_SqlConnection, string.Format("SELECT no_enttra, qt_d - qt_a, qt_t FROM enttra WHERE no_enttra IN({0})", StringSQL.GenerationIN(lstNoEntTra)));
                                SqlReader2.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler((Reader2, SqlDataResult2) =>
                                {
                                    Operation op = new Operation();
                                    while (SqlDataResult2.DataReader.Read())
                                    {
                                        string no_enttra = SqlDataResult2.DataReader.GetString(0);
                                        int quantite = SqlDataResult2.DataReader.GetInt32(1);
                                        int quantite_t = SqlDataResult2.DataReader.GetInt32(2);

                                        // Equal totals (qt_d - qt_a against qt_t) give
                                        // TraiteCorrectement, and a partial non-zero transfer
                                        // gives EnProgression. A header with nothing transferred
                                        // and something open is left as is. Example: 10 demanded,
                                        // 2 qt_a and 8 transferred gives done, while 3 transferred
                                        // gives in progress.
                                        if (quantite_t == quantite || quantite_t != 0)
                                        {
                                            OpMaj _majtra = OpMaj.EnProgression;
                                            if (quantite_t == quantite)
                                                _majtra = OpMaj.TraiteCorrectement;
                                            InstUpdateNoInterne updatemajtra = new InstUpdateNoInterne("enttra", new[] { new Field("maj", (int)_majtra) }, no_enttra);
                                            op.Instructions.Add(updatemajtra);
                                        }
                                    }
                                    if (op.Instructions.Count > 0)
                                    {
                                        op.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                                    }

                                });
                                SqlReader2.Execute();
                                _LogWriter.Add("Mise à jour terminée".Translate(), Typeligne.Information);
                            }
                            else
                                _LogWriter.Add("Mise à jour terminée".Translate(), Typeligne.Information);
                        }
                        else
                            _LogWriter.Add("Aucune entête de transferts est relié à la saisie par codes barres".StringFormat(), Typeligne.Erreur);
                    }
                    break;
            }

            // The log is written in its own operation after every branch, including branches that
            // returned early from their writes.
            Operation op2 = new Operation();
            op2.Instructions.Add(_LogWriter.InstructionsWrite());
            NoReturns noret = op2.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
            NoReturn noretlog = noret.ReturnNoReturn("logapplicatif");
            // The log's error level is stored as the Tag of the logapplicatif return so the caller
            // can read the outcome of the run.
            noretlog.Tag = _LogWriter.NiveauErreur;

            return noret;
        }

        #endregion
        #region Class _lTransfert
        /// <summary>
        /// Container shared by the header reading and the branches. MiseTras lists the linked
        /// transfer headers, and Lignes maps each criteria and shop pair to its line.
        /// </summary>
        class _lTransfert
        {
            public _lTransfert()
            {

            }

            public Dictionary<_CritMagsIndex, _lLigneTransfert> Lignes = new Dictionary<_CritMagsIndex, _lLigneTransfert>();
            public List<_lMiseTra> MiseTras = new List<_lMiseTra>();

            /// <summary>
            /// Adds a detail to the line of its key, creating the line on first use. Details of the
            /// same sending article are merged by the line.
            /// </summary>
            public void Add(_CritMagsIndex Index, _lDetailTransfert Detail)
            {
                if (Lignes.ContainsKey(Index))
                {
                    Lignes[Index].Add(Detail);
                }
                else
                {
                    _lLigneTransfert _ligne = new _lLigneTransfert();
                    _ligne.Add(Detail);
                    Lignes.Add(Index, _ligne);
                }
            }
        }
        #endregion

        #region Class _lLigneListeTransfert
        /// <summary>
        /// One transfer line: details of one model criteria between two shops, keyed by sending
        /// article number.
        /// </summary>
        class _lLigneTransfert
        {
            public _lLigneTransfert()
            {

            }

            /// <summary>
            /// Keyed by No_ArtE rather than by size, so a detail must have its sending article
            /// number before it is added.
            /// </summary>
            public Dictionary<string, _lDetailTransfert> Tailles = new Dictionary<string, _lDetailTransfert>();
            /// <summary>
            /// Copied from the criteria's PM flag of the row that created the line. It chooses
            /// per-size or whole-criteria price and average-cost updates.
            /// </summary>
            public bool PM = false;

            /// <summary>
            /// A second detail of the same sending article is merged into the first, summing
            /// quantities, instead of being stored twice.
            /// </summary>
            public void Add(_lDetailTransfert DetailToAdd)
            {
                if (Tailles.ContainsKey(DetailToAdd.No_ArtE))
                    Tailles[DetailToAdd.No_ArtE].Add(DetailToAdd);
                else
                    Tailles.Add(DetailToAdd.No_ArtE, DetailToAdd);
            }
        }
        #endregion

        #region Class _lDetailTransfert
        /// <summary>
        /// One sending article's transfer to the receiving shop, with the scanned and processed
        /// quantities and the prices and tax factors of both shops. Fields ending in D or E belong
        /// to the sending side, C or R to the receiving side.
        /// </summary>
        class _lDetailTransfert
        {
            public _lDetailTransfert(string No_ArtE, string No_ArtR, int Qte_D, int Qte_M)
            {
                this.No_ArtE = No_ArtE;
                this.No_ArtR = No_ArtR;
                this.Qte_D = Qte_D;
                this.Qte_M = Qte_M;
            }

            public string No_ArtE;
            public string No_ArtR;
            public string No_Taille;
            public string No_TraCode;
            public int Qte_D;
            public int Qte_M;
            public decimal PAD;
            public decimal PAC;
            public decimal PaModif;
            public decimal PVD;
            public decimal PVC;
            public decimal PAHC_D;
            public decimal PAHC_C;
            public decimal PAMP_D;
            public decimal PAMP_C;
            public decimal TaxeD1;
            public decimal TaxeD2;
            public decimal TaxeC1;
            public decimal TaxeC2;
            /// <summary>
            /// True when the receiving shop's depot code equals the sending shop number, as set in
            /// the creation branch.
            /// </summary>
            public bool Sens = false;
            /// <summary>
            /// Details merged into this one. Their tracode rows are marked handled separately when
            /// the transfer is written.
            /// </summary>
            public List<_lDetailTransfert> Fusionnes = new List<_lDetailTransfert>();

            /// <summary>
            /// Merging needs the same sending and receiving articles, otherwise ArgumentException
            /// is thrown. Example: Qte_D 2 merged with 3 gives 5, and the merged detail is kept in
            /// Fusionnes so its own scan row can be updated.
            /// </summary>
            public void Add(_lDetailTransfert OtherDetail)
            {
                if (No_ArtE != OtherDetail.No_ArtE || No_ArtR != OtherDetail.No_ArtR)
                    throw new ArgumentException("void Add(_lDetailTransfert OtherDetail)");

                Qte_D += OtherDetail.Qte_D;
                Qte_M += OtherDetail.Qte_M;
                Fusionnes.Add(OtherDetail);
            }
        }
        #endregion
        #region Index Tarraçable
        /// <summary>
        /// Key of a transfer line: model criteria, sending shop and receiving shop. Being a struct
        /// of three strings, keys compare by value in dictionaries.
        /// </summary>
        private struct _CritMagsIndex
        {
            public _CritMagsIndex(string crit, string magE, string magR)
            {
                No_Critmod = crit;
                No_MagE = magE;
                No_MagR = magR;
            }
            public string No_Critmod;
            public string No_MagE;
            public string No_MagR;
        }
        #endregion

        #region Lib Mise Transfert
        /// <summary>
        /// A transfer header linked to the batch, as read by the second query. Its fields are only
        /// used for log lines and the No_EntTra filter.
        /// </summary>
        class _lMiseTra
        {
            public DateTime Date = DateTime.MinValue;
            public string No_Collection = "";
            public string Libelle = "";
            public long Code_Ent = 0;
            public string No_EntTra = "";
        }
        #endregion
        #region Lib Donnee Transfert
        /// <summary>
        /// One comparison entry of the control branch, with descriptive labels and the scanned and
        /// transferred totals of one criteria, size and shop pair.
        /// </summary>
        class _lDonneTra
        {
            public string Code_Modele = "";
            public string Niveau1 = "";
            public string Niveau2 = "";
            public string Niveau3 = "";
            public string Niveau4 = "";
            public string Taille = "";
            public string Code = "";
            public string No_MagasinC = "";
            public string No_MagasinD = "";
            public string No_CritMod = "";
            public string No_Libtaille = "";
            public int QteSaisie = 0;
            public int QteTransfert = 0;
        }
        #endregion
        #region Lib Donnee Transfert Maj
        /// <summary>
        /// One entry of the reimputation branch. It keeps the scan rows and the open transfer rows
        /// of one criteria, size and shop pair as separate lists, which are matched against each
        /// other in order.
        /// </summary>
        class _lDonneTraMaj
        {
            public string Code_Modele = "";
            public string Niveau1 = "";
            public string Niveau2 = "";
            public string Niveau3 = "";
            public string Niveau4 = "";
            public string Taille = "";
            public string Code = "";
            public string No_MagasinC = "";
            public string No_MagasinD = "";
            public string No_CritMod = "";
            public string No_Libtaille = "";
            public List<_lLigQte> QteSaisies = new List<_lLigQte>();
            public List<_lLigQte> QteTransferts = new List<_lLigQte>();
        }
        #endregion

        #region Lib Ligne Transfert
        /// <summary>
        /// One quantity row of the reimputation branch, either a scan (tracode) or a transfer
        /// detail (dettra).
        /// </summary>
        class _lLigQte
        {
            public _lLigQte(int QteDemander, string No_Dettail, int QteAjour)
            {
                this.QteDemander = QteDemander;
                this.No_Dettail = No_Dettail;
                this.QteAjour = QteAjour;
            }
            /// <summary>
            /// Transfer rows also carry the header code and collection shown in the log lines.
            /// </summary>
            public _lLigQte(int QteDemander, string No_Dettail, int QteAjour, long Code_Ent, string No_Collection)
                : this(QteDemander, No_Dettail, QteAjour)
            {
                this.Code_Ent = Code_Ent;
                this.No_Collection = No_Collection;
            }

            /// <summary>
            /// Internal number of the tracode or dettra row that receives the update.
            /// </summary>
            public string No_Dettail = "";
            /// <summary>
            /// Quantity still to be matched: the remaining scanned quantity or the open transfer
            /// quantity.
            /// </summary>
            public int QteDemander = 0;
            /// <summary>
            /// Quantity already recorded on the row (qte_m or qt_t). New allocations are added to
            /// it when the update is built.
            /// </summary>
            public int QteAjour = 0;
            public long Code_Ent = 0;
            public string No_Collection = "";
        }
        #endregion

        #region Entete transfert
        /// <summary>
        /// Values of the batch header. Because it is a struct kept in a field, the query handlers
        /// assign its members in place through this; a local copy would not receive those writes.
        /// </summary>
        struct EnteteCB
        {
            public DateTime Date;
            public string No_Collection;
            public string Libelle;
            public decimal CoefPA;
            public OpTra Type;
        }
        #endregion
        #region InstCreateArticle
        /// <summary>
        /// Creates the article of the detail's criteria and size in the sending shop when lequel is
        /// "e", and in the receiving shop for any other value. It runs its own operation at once,
        /// then reads back the new article's prices and stores them, with the article number, on
        /// the matching side of the detail. If the read returns no row, the detail is left
        /// unchanged.
        /// </summary>
        private void InstCreateArticle(string lequel, _CritMagsIndex index, _lDetailTransfert detail)
        {
            string no_Mag = "";
            if (lequel == "e")
                no_Mag = index.No_MagE;
            else
                no_Mag = index.No_MagR;

            InstArticle instrepo = new InstArticle(index.No_Critmod, no_Mag, detail.No_Taille);
            Operation op = new Operation();
            op.Instructions.Add(instrepo);
            // Executed immediately and outside the batched operations, so the new article exists
            // before its number and prices are read.
            NoReturns norep = op.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
            string no_article = norep.ReturnNo_Interne("article");

            // Reads PA, average cost, catalogue PA and selling price in that order. The handler
            // maps positions 0 to 3 onto the sending or receiving fields.
            SQLDirectReader sqlreader = new SQLDirectReader(_SqlConnection, string.Format("SELECT a.pa, a.pamp, a.pa_hc, a.pva FROM article AS a  WHERE a.no_article = '{0}'", no_article));
            sqlreader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler((Reader, SqlDataResult) =>
            {
                if (SqlDataResult.DataReader.Read())
                {
                    if (lequel == "e")
                    {
                        detail.PAD = SqlDataResult.DataReader.GetDecimal(0);
                        detail.PAMP_D = SqlDataResult.DataReader.GetDecimal(1);
                        detail.PAHC_D = SqlDataResult.DataReader.GetDecimal(2);
                        detail.PVD = SqlDataResult.DataReader.GetDecimal(3);
                        detail.No_ArtE = no_article;
                    }
                    else
                    {
                        detail.PAC = SqlDataResult.DataReader.GetDecimal(0);
                        detail.PAMP_C = SqlDataResult.DataReader.GetDecimal(1);
                        detail.PAHC_C = SqlDataResult.DataReader.GetDecimal(2);
                        detail.PVC = SqlDataResult.DataReader.GetDecimal(3);
                        detail.No_ArtR = no_article;
                    }
                }
            });
            sqlreader.Execute(_MAJTraitment);
        }
        #endregion
    }
}
