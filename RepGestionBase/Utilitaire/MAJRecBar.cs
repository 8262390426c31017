/*
 * Converts one barcode-scanned receipt (an entrecbar header and its reccode rows) into stock
 * movement documents: one entmvt header per resolved supplier, with a ligmvt line per critmod,
 * detmvt rows per article, purchase planning entries, and price and PAMP updates. SetParams parses
 * the receipt number, the force flag and optional brand-to-supplier overrides, and Run builds its
 * two queries from them. Run reads the header and the rows through one SQLDirectReader callback,
 * which skips and logs unusable rows, creates missing articles and groups the valid rows by
 * supplier, then by critmod, in _reception. It then writes the documents for each supplier in
 * batches of instructions, marks the reccode rows, entmvt and entrecbar as updated, and finally
 * stores the log and returns its result.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.OleDb;
using System.Data.SqlClient;
using DalvaFen; 
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.API;
using RepGestionBase.Replication;
using static RepGestionBase.Replication.InstPlantAchat;
using LoadResources;
using IOLicence;

namespace RepGestionBase.Utilitaire
{
    /// <summary>
    /// Update job built on MAJGeneric. Run reads _NoEntRecBar, _ForceMaj and _ListNo_Fournisseurs,
    /// and only SetParams fills them, so SetParams must have run first.
    /// </summary>
    public class MAJRecBar : MAJGeneric
    {
        /// <summary>
        /// Collects warnings and progress messages during Run. It is created at the start of Run
        /// and becomes a logapplicatif insert at its end.
        /// </summary>
        private LogWriter _LogWriter = null;
        /// <summary>
        /// When true, rows are selected whatever their maj state, and their qte_m is treated as 0,
        /// so the full scanned quantity is processed again.
        /// </summary>
        private bool _ForceMaj = false;
        /// <summary>
        /// Receipt number as digits with leading zeros removed by SetParams. It is used in both
        /// queries and in the final entrecbar update.
        /// </summary>
        private string _NoEntRecBar = "";

        /// <summary>
        /// Threshold for flushing _Operation: once _Operation holds this many instructions it is
        /// executed and replaced by an empty one, so a large receipt is written in several
        /// operations.
        /// </summary>
        private const int _LignesBlocInstructions = 10;

        /// <summary>
        /// Header values from query 1, shared by the row callback (CoefPA) and the writing phase.
        /// Being a struct held in a field, its members are assigned in place through the field.
        /// </summary>
        private EnteteCB _EnteteCB ;

        /// <summary>
        /// Brand number to supplier number overrides taken from the third argument. They are
        /// checked before the supplier computed by the SQL subquery.
        /// </summary>
        private Dictionary<string, string> _ListNo_Fournisseurs = new Dictionary<string, string>();

        /// <summary>
        /// Expects "receipt force [pairs]", e.g. "00042 ON 7,3,9,5". At least two tokens are
        /// required; fewer throw IndexOutOfRangeException.
        /// </summary>
        protected override void SetParams(string Args)
        {
            string _Args = Args.Trim();
            string[] Split;
            string[] NoFournisseurs;
            string _Key;
            string _Value;

            // Splitting on a single space means two consecutive spaces yield an empty token, which
            // shifts every token read by position below.
            Split = _Args.Split(' ');
            // Comparison is done in lower case, so "ON", "On" and "on" all force the update, and
            // any other value disables it.
            if (Split[1].ToLower() == "on")
                _ForceMaj = true;
            else
                _ForceMaj = false;
            // Round trip through Int64 normalises the number: "00042" becomes "42". A non-numeric
            // value throws FormatException.
            _NoEntRecBar = System.Convert.ToString(System.Convert.ToInt64(Split[0]));

            if (Split.Length > 2)
            {
                NoFournisseurs = Split[2].Split(',');
                // Reads the list two items at a time as brand, supplier. Integer division drops an
                // odd trailing item, so "7,3,9" yields only brand 7 → supplier 3.
                for (int destock = 0; destock < NoFournisseurs.Length / 2; destock++)
                {
                    _Key = NoFournisseurs[destock * 2];
                    _Value = NoFournisseurs[destock * 2 + 1];
                    // A repeated brand makes Add throw. The exception is swallowed, so the first
                    // supplier given for that brand is kept.
                    try { _ListNo_Fournisseurs.Add(_Key, _Value); }
                    catch { }
                }
            }
        }

        public override CSTRights[] NeedRights()
        {
            return new CSTRights[] { CSTRights.SaisieParCodeBarre_MiseAJourRec };
        }

        /// <summary>
        /// The name goes through LoadPack.Translate, so it follows the loaded language pack.
        /// </summary>
        public override string GetTraitmentName()
        {
            return LoadPack.Translate("Mise à jour de fichier de réception");
        }

        /// <summary>
        /// Runs in two phases. First it reads and groups the receipt rows, then it writes one
        /// document per supplier. It returns the NoReturns of the log insert, with its
        /// logapplicatif entry tagged with the log's NiveauErreur.
        /// </summary>
        protected override NoReturns Run()
        {
            _LogWriter = new LogWriter(LoadPack.Translate("Mise à jour du fichier réception"), TypeLogApplicatif.InvRec);
            _LogWriter.DateTime = DateTime.Now;

            // Header query, keyed on the receipt number. The left join to magasin supplies the
            // store's second currency (no_double_monnaie).
            StringBuilder _QueryEntete = new StringBuilder();
                _QueryEntete.Append("SELECT e.date AS e_date, e.no_magasin AS e_no_magasin, e.no_collection AS e_no_collection, ");
                _QueryEntete.Append("e.libelle AS e_libelle, e.coef_pa AS e_coef_pa, e.flag AS e_flag, m.no_double_monnaie AS m_no_double_monnaie ");
                _QueryEntete.Append("FROM entrecbar AS e LEFT JOIN magasin AS m ON (e.no_magasin = m.no_magasin) ");
                _QueryEntete.AppendFormat("WHERE e.no_entrecbar = '{0}'", _NoEntRecBar);

            // Row query: one row per reccode line of the receipt, enriched with the matching code,
            // its critmod and size, the article in the receipt's store, the model, the brand, the
            // effective supplier, the taxes and the currency parities. DISTINCT collapses
            // identical rows produced by the joins.
            StringBuilder _Query = new StringBuilder();
                _Query.Append("SELECT DISTINCT t.no_reccode AS t_no_reccode, t.code AS t_code, t.qte_d AS t_qte_d, t.qte_m AS t_qte_m, t.pa AS t_pa, ");
                _Query.Append("t.pv AS t_pv, t.maj AS t_maj, ");
                // c_code holds the barcode only when a code row with that barcode passes the
                // article condition; otherwise it is NULL. The callback uses this to tell unknown
                // barcodes apart.
                _Query.AppendFormat("(SELECT min(c.code) FROM code AS c WHERE c.code = t.code AND {0})  AS c_code, ", DalvaFen.ConditionCode.RetourWhereArticle("c"));
                _Query.Append("cc.no_critmod AS cc_no_critmod, cc.no_libtaille AS cc_no_libtaille, ");
                _Query.Append("a.no_article AS a_no_article, mag.no_magasin AS mag_no_magasin, mag.code_magasin AS mag_codemag, a.stock AS a_stock, ");
                _Query.Append("a.pa_hc AS a_pa, a.pva AS pt_pv, lfm.nofournisseur AS lfm_no_fournisseur, crit.pm AS crit_pm, ");
                // taxe1 and taxe2 are multipliers: a rate of 0.2 gives 1.2, and a missing rate
                // gives 1. cpt counts the code rows with this barcode that pass the article
                // condition. A count above 1 makes the callback reject the row as a duplicate.
                _Query.AppendFormat("COALESCE(tt1.taux,0)+1 AS taxe1, COALESCE(tt2.taux,0)+1 AS taxe2, par1.parite AS par1_parite, par1.flag AS par1_flag, par2.parite AS par2_parite, par2.flag AS par2_flag, c.type, mod.code_modele, n1.libelle AS niv1, n2.libelle AS niv2, n3.libelle AS niv3, n4.libelle AS niv4, lt.libelle AS taille, (SELECT COUNT(*) FROM code AS c1 WHERE c1.code = c.code AND ({0})) AS cpt, mag.no_monnaies AS mag_no_monnaies, marq.no_marque as marq_no_marque ", DalvaFen.ConditionCode.RetourWhereArticle("c1"));
                _Query.Append("FROM reccode AS t ");
                _Query.Append("LEFT JOIN entrecbar AS entt ON (entt.no_entrecbar = t.no_entrecbar) ");
                _Query.AppendFormat("LEFT JOIN code AS c ON (c.code = t.code AND {0}) ", DalvaFen.ConditionCode.RetourWhereArticle("c"));
                _Query.Append("LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) ");
                // The article is matched on critmod, size and the receipt's store. a_no_article is
                // NULL when no article exists yet for that size in that store, and the callback
                // then creates one.
                _Query.Append("LEFT JOIN article AS a ON (a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND entt.no_magasin = a.no_magasin) ");
                _Query.Append("LEFT JOIN critmod AS crit ON (cc.no_critmod = crit.no_critmod) ");
                _Query.Append("LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = crit.no_niveau1) ");
                _Query.Append("LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = crit.no_niveau2) ");
                _Query.Append("LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = crit.no_niveau3) ");
                _Query.Append("LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = crit.no_niveau4) ");
                _Query.Append("LEFT JOIN libtaille AS lt ON (lt.no_libtaille = cc.no_libtaille) ");
                _Query.Append("LEFT JOIN modele AS mod ON (crit.no_modele = mod.no_modele) ");
                _Query.Append("LEFT JOIN magasin AS mag ON (entt.no_magasin = mag.no_magasin) ");
                _Query.Append("LEFT JOIN marque AS marq ON (marq.no_marque = mod.no_marque) ");

                // lfm resolves one supplier number per brand, so the main query gets a single
                // lfm_no_fournisseur per row.
                _Query.Append("LEFT JOIN (");
                _Query.Append("SELECT DISTINCT ma.no_marque, ");
                _Query.Append("(");
                    // Only linked suppliers are counted. A brand with no lienfourmarque row or
                    // with several linked suppliers falls back to its own no_fournisseur.
                    _Query.Append("CASE WHEN count(fm.no_fournisseur) = 1 THEN MIN(fm.no_fournisseur) ELSE ma.no_fournisseur END");
                _Query.Append(") as nofournisseur ");
                    _Query.Append("FROM marque As ma ");
                    _Query.Append("LEFT JOIN lienfourmarque fm ON(fm.no_marque = ma.no_marque) ");
                    _Query.Append("GROUP BY ma.no_marque, ma.no_fournisseur ");
                _Query.Append(") AS lfm ON(lfm.no_marque = marq.no_marque) ");  

                // tax1 is the tax of order 1 and tax2 the tax of order 10, for the model's tax
                // group in the store's country.
                _Query.Append("LEFT JOIN taxe AS tax1 ON (mod.no_groupe_taxe = tax1.no_groupe_taxe AND mag.no_pays = tax1.no_pays AND tax1.ordre = 1) ");
                _Query.Append("LEFT JOIN tauxtaxe AS tt1 ON (tt1.no_taxe = tax1.no_taxe AND ");
                // Picks the latest rate dated on or before the receipt date, among rates whose
                // quarantaine equals NonMisAJour. For example, rates dated day 10 and day 40 with
                // a receipt on day 25 give the day-10 rate.
                _Query.AppendFormat("tt1.date IN (SELECT MAX(ttx1.date) FROM tauxtaxe AS ttx1 WHERE ttx1.date <= entt.date AND ttx1.no_taxe = tax1.no_taxe AND ttx1.quarantaine = '{0}')) ", (int)OpMaj.NonMisAJour);
                _Query.Append("LEFT JOIN taxe AS tax2 ON (mod.no_groupe_taxe = tax2.no_groupe_taxe AND mag.no_pays = tax2.no_pays AND tax2.ordre = 10) ");
                _Query.Append("LEFT JOIN tauxtaxe AS tt2 ON (tt2.no_taxe = tax2.no_taxe AND ");
                _Query.AppendFormat("tt2.date IN (SELECT MAX(ttx2.date) FROM tauxtaxe AS ttx2 WHERE ttx2.date <= entt.date AND ttx2.no_taxe = tax2.no_taxe AND ttx2.quarantaine = '{0}')) ", (int)OpMaj.NonMisAJour);
                // Both parity bounds are inclusive, so a receipt dated exactly on date_debut or
                // date_fin matches its parity row.
                _Query.Append("LEFT JOIN parites AS par1 ON (mag.no_monnaies = par1.no_monnaies AND par1.date_debut <= entt.date AND par1.date_fin >= entt.date) ");
                // par2 gives the parity of the store's second currency over the same inclusive
                // date range as par1.
                _Query.Append("LEFT JOIN parites AS par2 ON (mag.no_double_monnaie = par2.no_monnaies AND par2.date_debut <= entt.date AND par2.date_fin >= entt.date) ");
                // Only lines of this receipt whose quarantaine equals NonMisAJour are read.
                _Query.AppendFormat("WHERE t.no_entrecbar = '{0}' AND t.quarantaine = '{1}'", _NoEntRecBar, (int)OpMaj.NonMisAJour);
                // Without force, rows with any maj value other than NonMisAJour or EnProgression
                // are excluded, so lines already marked by an earlier run are not read again.
                if (!_ForceMaj) _Query.AppendFormat("AND ( t.maj = '{0}' OR t.maj = '{1}' ) ", (int)OpMaj.NonMisAJour, (int)OpMaj.EnProgression);
                // Ordering by critmod, then size keeps all sizes of a critmod together, in the
                // order in which they are appended to their line.
                _Query.Append("ORDER BY cc.no_critmod, cc.no_libtaille");

            // Lecture de la réception a importer
            SQLDirectReader ReaderRec = new SQLDirectReader(_SqlConnection, new SQLQuery[] {
                new SQLQuery(1, _QueryEntete.ToString(), "Récupération de l'entête de saisie des codes barres"),
                new SQLQuery(2, _Query.ToString(), "Récupération des codes barres")
            });
            // Supplier number → grouped lines for that supplier. The callback fills it and the
            // writing phase after Execute consumes it.
            Dictionary<string, _lReception> _reception = new Dictionary<string, _lReception>();

            // Called once per query result, with Query.UID telling which query produced it. Row
            // handling for UID 2 uses _EnteteCB.CoefPA, so it depends on the header result being
            // handled first.
            ReaderRec.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                // Récupération du no de fournisseur
                string _libelle = "";
                string _PrecCritmod;
                _lLigneReception _Lignes = null;              

                switch (SqlDataResult.Query.UID)
                {
                    // Récupération de l'entête
                    case 1:

                        // If the header query returns several rows, the last one overwrites
                        // _EnteteCB. If it returns none, _EnteteCB keeps its default values.
                        while (SqlDataResult.DataReader.Read())
                        {
                            // Initialiser le vecteur entete
                            Reader.CancelCheck();

                            _libelle =  SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_libelle"));
                            _EnteteCB.Date = SqlDataResult.DataReader.GetDateTime(SqlDataResult.DataReader.GetOrdinal("e_date"));
                            _EnteteCB.No_Magasin = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_magasin"));
                            string No_Collection = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_collection"));

                            // A null collection falls back to the user's default collection.
                            if (No_Collection == null)
                                _EnteteCB.No_Collection = _Environment.UserParams.Comportement.CollectionDefaut;
                            else
                                _EnteteCB.No_Collection = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_collection"));

                            _EnteteCB.Libelle = _libelle;
                            _EnteteCB.CoefPA = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("e_coef_pa"));
                            // The numeric flag is kept as OpRec and written back as the flag of
                            // each entmvt created.
                            _EnteteCB.Type = (OpRec)SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("e_flag"));
                            _EnteteCB.No_Double_Monnaie = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("m_no_double_monnaie"));
                            // Every document created by this job is typed as a Bon_Alimentation
                            // movement.
                            _EnteteCB.TypeMvt = TypeMvt.Bon_Alimentation;

                            // Creation de l'entete dans LogWriter
                            _LogWriter.Add(LoadPack.StringFormat("Mise à jour du fichier «{0}»...", _libelle), Typeligne.Information);
                        }
                        break;

                    // Récupération des codes barres
                    case 2:

                        _PrecCritmod = "";

                        // Each row is checked in order: barcode, critmod, duplicate count, brand,
                        // supplier. Any failure logs a warning and skips the row without creating
                        // a reccode update, so under the maj filter the row is read again by the
                        // next run.
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();

                            // Recupération du code barre
                            string _Codebarre = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("t_code"));

                            if (_Codebarre == null)
                            {
                                _LogWriter.Add(LoadPack.StringFormat("Impossible de définir le code barres"), Typeligne.Warning);
                                continue;
                            }

                            // On recupere l'identifiant etat du CB dans la base
                            string _No_Critmod = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("cc_no_critmod"));

                            if (_No_Critmod == null)
                            {                                
                                _LogWriter.Add(LoadPack.StringFormat("Impossible de définir le critmod du code {0}", _Codebarre.Trim()), Typeligne.Warning);
                                continue;
                            }

                            // cpt comes from the subquery in the row query and counts the code
                            // rows sharing this barcode.
                            int CptDoublons = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("cpt"));

                            if (CptDoublons > 1)
                            {
                                _LogWriter.Add(LoadPack.StringFormat("Code {0} de type doublon du modèle {1} {2} {3} n'est pas supporté par le programme de mise à jour"
                                   , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("c_code")).Trim()
                                   , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("code_modele")).ToUpper()
                                   , FormatString.SansChaineVide(SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv1"))
                                   , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv2"))
                                   , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv3"))
                                   , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv4")))
                                   , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("taille")).ToUpper()), Typeligne.Warning);

                                continue;
                            }

                            // On recupere le fournisseur de l'article
                            string _No_Fournisseur = "";
                            string No_Marque = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("marq_no_marque"));

                            if (No_Marque == null)
                            {
                                _LogWriter.Add(LoadPack.StringFormat("Impossible de définir la marque du code {0} du modèle {1} {2} {3}"
                                    , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("c_code")).Trim()
                                    , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("code_modele")).ToUpper()
                                    , FormatString.SansChaineVide(SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv1"))
                                    , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv2"))
                                    , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv3"))
                                    , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv4")))
                                    , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("taille")).ToUpper()), Typeligne.Warning);

                                continue;
                            }
                            else if(_ListNo_Fournisseurs.ContainsKey(No_Marque))
                            {
                                _No_Fournisseur = _ListNo_Fournisseurs[No_Marque];
                            }                                           
                            else
                            {
                                int _Index = SqlDataResult.DataReader.GetOrdinal("lfm_no_fournisseur");
                                // A NULL supplier skips the row. This happens when the brand has
                                // no lfm row or when the fallback no_fournisseur of the brand is
                                // itself NULL.
                                if (SqlDataResult.DataReader.IsDBNull(_Index))
                                {
                                    _LogWriter.Add(LoadPack.StringFormat("Code {0} du modèle {1} {2} {3} impossible de déterminer un fournisseur"
                                        , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("c_code")).Trim()
                                        , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("code_modele")).ToUpper()
                                        , FormatString.SansChaineVide(SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv1"))
                                        , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv2"))
                                        , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv3"))
                                        , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv4")))
                                        , SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("taille")).ToUpper()), Typeligne.Warning);

                                    continue;
                                }                                
                                else
                                {
                                    _No_Fournisseur = SqlDataResult.DataReader.GetString(_Index);
                                }                                
                            }

                            // Starts a new line object for this row. The object is stored only if
                            // this supplier has no line for this critmod yet; otherwise the detail
                            // is appended to the stored line.
                            if (_No_Critmod != _PrecCritmod)
                            {
                                _Lignes = new _lLigneReception();
                            }
                            

                            // On recupere le no_article, dans le cas ou il n'existe pas, on le creer!
                            // si la marque PM est à oui , alors on met à jours les prix de l'article
                            // Si la marque n'est pas PM , alors on met à jours le prix sur la premiere taille

                            bool _CreateArticle = false;

                            // c_code is NULL when the barcode has no code row passing the article
                            // condition (see the subquery in _Query).
                            string _CodeBarre = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("c_code"));
                            string _No_Art = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_article"));
                            string _No_Magasin = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("mag_no_magasin"));
                            string _Code_Magasin = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("mag_codemag"));
                            string _No_Monnaies = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("mag_no_monnaies"));
                            // PM belongs to the critmod. Later it decides between per-article
                            // price updates and a single critmod-level update.
                            _Lignes.PM = SqlDataResult.DataReader.GetBoolean(SqlDataResult.DataReader.GetOrdinal("crit_pm"));


                           
                            _Lignes.No_Critmod = _No_Critmod;

                            // A missing article is logged and flagged for creation, and the row
                            // still goes on to the checks below.
                            if (_No_Art == null)
                            {
                                _LogWriter.Add(LoadPack.StringFormat("Aucun article existant dans le magasin [(MAG {0})] pour le code barres «{1}»", _Code_Magasin, _Codebarre), Typeligne.Warning);
                                _CreateArticle = true;
                            }

                            // Rows with no store or no matching code are only logged. They are not
                            // grouped, so their reccode line is not updated.
                            if (_No_Magasin == null)
                            {
                                _LogWriter.Add(LoadPack.StringFormat("Aucun article existant dans le magasin [(MAG {0})] pour le code barres «{1}»", _Code_Magasin, _Codebarre), Typeligne.Warning);                              
                            }
                            else if (_CodeBarre == null)
                            {
                                _LogWriter.Add(LoadPack.StringFormat("Le code barres «{0}» est inexistant dans la base", _Codebarre), Typeligne.Warning);
                            }
                            else
                            {   
                                _lDetailReception _detail;

                                // In forced mode qte_m is taken as 0. For example, qte_d 5 with
                                // qte_m 3 counts 5 units instead of 2.
                                _detail = new _lDetailReception(_No_Art      ,
                                                                SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("t_qte_d"))
                                                              , (_ForceMaj ? 0 : SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("t_qte_m")))
                                );
                                _detail.No_RecCode = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("t_no_reccode"));
                                _detail.No_Taille  = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("cc_no_libtaille"));

                                    
                                decimal PA = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("t_pa"));
                                decimal PV = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("t_pv"));
                                Parite _Parite = new Parite();
                                // Parite is built from the rate and flag of both parity rows. It
                                // converts first-currency amounts into the second currency below.
                                _Parite = new Parite(SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("par1_parite"))
                                                   , SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("par1_flag"))
                                                   , SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("par2_parite"))
                                                   , SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("par2_flag")));

                                // For an article being created, zero scanned prices are looked up
                                // in its history through GuessPrice on the session pool. PCF
                                // replaces a zero PA and PVA replaces a zero PV; non-zero prices
                                // are kept.
                                if(_CreateArticle && (PA == 0 || PV == 0))
                                {
                                    // On cherche le dernier prix de l'article dans l'historique

                                    InstArticle.GuessPrice _GuessPrice = new InstArticle.GuessPrice();
                                    _GuessPrice.FindPrice(Reader, _Environment.Daemon.SqlPool, _Lignes.PM,_Lignes.No_Critmod,_No_Magasin,_detail.No_Taille,_No_Monnaies,
                                    _Environment.UserParams.Comportement.MonnaieDefaut,_Environment.UserParams.Comportement.TailleDecimal);

                                    if (PA == 0) PA = _GuessPrice.PCF;
                                    if (PV == 0) PV = _GuessPrice.PVA;
                                }

                                // On n'a toujours trouvé de prix pour l'article , On prend le prix du critere.
                                if(PA == 0)
                                {
                                    PA = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("a_pa"));
                                }

                                if(PV == 0)
                                {
                                    PV = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("pt_pv"));
                                }                               
                                   

                                // PAHC keeps the scanned purchase price, and PA applies the header
                                // coefficient: 10 with CoefPA 1.5 gives 15. PaModif starts as a
                                // copy of PA.
                                _detail.PAHC = PA;                                                          
                                _detail.PA = PA * _EnteteCB.CoefPA;
                                
                                _detail.PV = PV;
                                // Multi is reassigned on every row, so after the read it holds the
                                // value derived from the last accepted row.
                                _EnteteCB.Multi = Convert.ToBoolean(_Parite.CalculParite1);
                                _detail.PaModif = _detail.PA;
                                
                                // Second-currency prices are converted with the user's
                                // TailleDecimal rounding setting.
                                _detail.PAHC2 = _Parite.Monnaie1ToMonnaie2(_detail.PAHC, _Environment.UserParams.Comportement.TailleDecimal);
                                _detail.PA2   = _Parite.Monnaie1ToMonnaie2(_detail.PA, _Environment.UserParams.Comportement.TailleDecimal);
                                _detail.PV2   = _Parite.Monnaie1ToMonnaie2(_detail.PV, _Environment.UserParams.Comportement.TailleDecimal);
                                                            
                                
                                // Recupération des taxes                       
                                _detail.Taxe1 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxe1"));
                                _detail.Taxe2 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxe2"));
                                
                                // Article creation runs as its own Operation on a pooled
                                // connection while ReaderRec is still reading on _SqlConnection.
                                // Delock in finally hands the connection back even if the insert
                                // throws. The generated article no_interne replaces the null
                                // No_Art.
                                if (_CreateArticle)
                                {
                                    InstructionInsert _InstCreateArticle = InstCreateArticle(_No_Critmod, _No_Magasin, _detail);
                                    _LogWriter.Add(LoadPack.Translate("Création de l'article manquant"));
                                    
                                    Operation _OpArticle = new Operation();
                                    _OpArticle.Instructions.Add(_InstCreateArticle);
                                    System.Data.IDbConnection _ConnTraitement = _Environment.Daemon.SqlPool.GetConnection(_MAJTraitment);
                                    try
                                    {
                                        NoReturns _RetourOperationArticle = _OpArticle.TraitementOperation(_MAJTraitment, _Environment, _ConnTraitement);
                                        _detail.No_Art = _RetourOperationArticle.ReturnNo_Interne("article");
                                    }
                                    finally
                                    {
                                        _Environment.Daemon.SqlPool.Delock(_ConnTraitement); // Zone de mise à jour, on ne met jamais Keep_Connection
                                    }
                                }
                                // Ajout de la ligne dans la saisie de reception en cours

                                // l'inserer ligne dans la structure du bon d'alimentation ( _detail dans _ligneBon )
                                if (!_reception.ContainsKey(_No_Fournisseur))
                                    _reception.Add(_No_Fournisseur, new _lReception());

                                if (_reception[_No_Fournisseur].Lignes.ContainsKey(_No_Critmod))
                                    _reception[_No_Fournisseur].Lignes[_No_Critmod].Add(_detail);
                                else
                                {
                                    _Lignes.Add(_detail);
                                    _reception[_No_Fournisseur].Lignes.Add(_No_Critmod, _Lignes);
                                }
                            }
                        }
                        break;
                }
                
            };

            ReaderRec.Execute();

            // Writing phase: each supplier entry becomes one entmvt document with its lines,
            // planning entries, movements and price updates.
            foreach (KeyValuePair<string, _lReception> _Line in _reception)
            {
                // A header is created only if at least one line of this supplier holds a detail.
                bool _CreateEntete = false;
                foreach (_lLigneReception _Ligne in _Line.Value.Lignes.Values)
                {
                    if (_Ligne.Tailles.Count > 0)
                    {
                        _CreateEntete = true;
                        break;
                    }

                }

                // On ne crée l'entete que si il y a du contenu dans la liste
                if (_CreateEntete)
                {
                    string _IdEntete = "entmvt";
                    Field[] _EnteteFields = new Field[] {
                        new Field("no_collection", _EnteteCB.No_Collection),
                        new Field("no_magasin", _EnteteCB.No_Magasin),
                        new Field("no_double_monnaie", _EnteteCB.No_Double_Monnaie),
                        new Field("no_fournisseur", _Line.Key),
                        new Field("libelle", _EnteteCB.Libelle),
                        new Field("date_ent", _EnteteCB.Date),
                        new Field("flag_type", ((int)_EnteteCB.TypeMvt).ToString()),
                        new Field("coef_pa", _EnteteCB.CoefPA),
                        new Field("maj", Convert.ToInt32(OpMaj.TraiteCorrectement)),
                        new Field("flag", ((int)_EnteteCB.Type).ToString())
                    };

                    // code_ent is generated by AutoCode relative to no_collection, and an
                    // AutoMulti on entmulti is attached to the insert.
                    AutoCalCul[] lCalcuCode = new AutoCalCul[] {
                        new AutoCode("code_ent", "no_collection", ""),
                        new AutoMulti("entmulti")
                    };
                    
                    InstructionInsert instEntInsert = new InstructionInsert(_IdEntete, _EnteteFields, lCalcuCode);

                    Operation _OpEnt = new Operation();
                    _OpEnt.Instructions.Add(instEntInsert);

                    // The header is inserted alone and before its lines, because each ligmvt needs
                    // the header's no_interne.
                    NoReturns retourEnt = _OpEnt.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                    string no_interne = retourEnt.ReturnNo_Interne("entmvt");

                    // code_ent is read back only to format the bon number shown in the log.
                    string query = string.Format("SELECT code_ent FROM entmvt WHERE no_entmvt = '{0}'", no_interne);
                    SQLDirectReader readerEnt = new SQLDirectReader(_SqlConnection, query);
                    readerEnt.DatasTraitment += getNoBon_DatasTraitment;
                    readerEnt.Execute(_MAJTraitment);

                    string _NoBon = ProcedureFormatage.PCode(_Environment.UserParams, System.Convert.ToString(readerEnt.ContextReturnData));
                    _LogWriter.Add(LoadPack.StringFormat("Bon n° {0} créé.", _NoBon), Typeligne.Information);

                    // _Operation accumulates instructions across all lines of this supplier and is
                    // flushed whenever it reaches _LignesBlocInstructions.
                    Operation _Operation = new Operation();
                    foreach (_lLigneReception _Ligne in _Line.Value.Lignes.Values)
                    {
                        string idLigne = "ligmvt";
                        Field[] fieldsLigne = new Field[] {
                            new Field("no_entmvt", no_interne),
                            new Field("no_critmod", _Ligne.No_Critmod)
                        };
                        // code_ligne is numbered relative to no_entmvt. Every detmvt, planning and
                        // price instruction of this critmod is attached as a child of this insert.
                        AutoCalCul[] aClacLigne = new AutoCalCul[] {
                            new AutoCode("code_ligne", "no_entmvt", ""),
                            new AutoMulti("ligmulti")
                        };
                    

                        InstructionInsert instLigInsert = new InstructionInsert(idLigne, fieldsLigne, aClacLigne);

                        // Insertion article planning
                        List<NiveauTaille> _ListNiveauTaille = new List<NiveauTaille>();
                        // One planning entry per size. qte_d 5, qte_m 2 and PA 15 give Qte 3 and
                        // PA 45. A size with Qte 0 and PA 0 is skipped, but a negative Qte with
                        // non-zero PA is kept.
                        foreach (_lDetailReception _Detail in _Ligne.Tailles)
                        {
                            NiveauTaille _NiveauTaille = new NiveauTaille();
                            _NiveauTaille.No_LibTaille = _Detail.No_Taille;
                            _NiveauTaille.Qte = _Detail.Qte_D - _Detail.Qte_M;
                            _NiveauTaille.PA = _NiveauTaille.Qte * _Detail.PA;
                            if (_NiveauTaille.Qte == 0 && _NiveauTaille.PA == 0)
                            {
                                continue;
                            }
                            _ListNiveauTaille.Add(_NiveauTaille);
                        }
                        // GenPlan is attached only when at least one size remains. Its instruction
                        // id is added to Liens next to the child instruction itself.
                        if (_ListNiveauTaille.Count != 0)
                        {
                            Field[] _FieldsPlanAch = new Field[4];
                            _FieldsPlanAch[0] = new Field("no_magasin", _EnteteCB.No_Magasin);
                            _FieldsPlanAch[1] = new Field("no_critmod", _Ligne.No_Critmod);
                            _FieldsPlanAch[2] = new Field("no_collection", _EnteteCB.No_Collection);
                            _FieldsPlanAch[3] = new Field("date", _EnteteCB.Date);
                            GenPlan _GenPlan = new GenPlan(_FieldsPlanAch, _ListNiveauTaille, TypeMouvement.Mvt);
                            instLigInsert.Liens.Add(_GenPlan.IdInsttruction);
                            instLigInsert.Instructions.Add(_GenPlan);
                        }

                        if ( _Ligne.Tailles.Count > 0)
                        {

                            // Each reccode row gets maj 2 and qte_m set to qte_d, so the row then
                            // has no remaining quantity. These updates are built before the
                            // aggregation below, which changes the quantities of the first detail
                            // of each article in place.
                            foreach (_lDetailReception _Detail in _Ligne.Tailles)
                            {
                                string idUpdateRec = "reccode";
                                Field[] fieldsUpdateRec = new Field[] {
                                    new Field("maj", 2),
                                    new Field("qte_m", _Detail.Qte_D)
                                };

                                InstructionUpdate instUpdateRec = new InstructionUpdate(idUpdateRec, fieldsUpdateRec, _Detail.No_RecCode);
                                _Operation.Instructions.Add(instUpdateRec);

                                // Faire des opérations intermédiaires si la taille de _Operation dépasse un certain nombre
                                if (_Operation.Instructions.Count >= _LignesBlocInstructions)
                                {
                                    _Operation.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                                    _Operation = new Operation();
                                }                                
                            }

                            // Creation des lignes de mouvements pour chaque tailles
                            Dictionary<string, _lDetailReception> _ListeProd = new Dictionary<string, _lDetailReception>();
                            foreach(_lDetailReception _Detail in _Ligne.Tailles)
                            {
                                if (_ListeProd.ContainsKey(_Detail.No_Art))
                                {
                                    _ListeProd[_Detail.No_Art].Qte_D += _Detail.Qte_D;
                                    _ListeProd[_Detail.No_Art].Qte_M  += _Detail.Qte_M;
                                }
                                else
                                    _ListeProd.Add(_Detail.No_Art, _Detail);
                            }                            

                            
                            foreach (_lDetailReception _Detail in _ListeProd.Values)
                            {
                                
                                // Si pas de qte on prend pas en compte la ligne de mvt
                                if (_Detail.Qte_D - _Detail.Qte_M <= 0)
                                    continue;

                                string idDetMvt = "detmvt";
                                Field[] fieldsDetMvt = new Field[] {                                   
                                    new Field("no_article", _Detail.No_Art),
                                    new Field("qt_liv", _Detail.Qte_D - _Detail.Qte_M),
                                    new Field("pa_hc", _Detail.PAHC),
                                    new Field("pa", _Detail.PA),
                                    new Field("pv", _Detail.PV),
                                    new Field("pa_hc2", _Detail.PAHC2),
                                    new Field("pa2", _Detail.PA2),
                                    new Field("pv2", _Detail.PV2),
                                    new Field("taxe1", _Detail.Taxe1),
                                    new Field("taxe2", _Detail.Taxe2)
                                };

                                   

                                InstructionInsert instDetMvt = new InstructionInsert(idDetMvt, fieldsDetMvt);
                                instLigInsert.Instructions.Add(instDetMvt);

                                // Si le critère est en PM => on modifie le PA & le PV de l'article
                                if (_Ligne.PM == true)
                                {
                                    if (_Detail.Qte_D - _Detail.Qte_M <= 0)
                                        continue;
                                        
                                    string idArticle = "article";
                                    Field[] fieldsArt = new Field[] {
                                            new Field("pva", _Detail.PV)
                                    };

                                    InstructionUpdate updateArticle = new InstructionUpdate(idArticle, fieldsArt, _Detail.No_Art);
                                    updateArticle.Erreur = false;
                                    instLigInsert.Instructions.Add(updateArticle);
                                    instLigInsert.Instructions.Add(new InstMajPAMP( _Ligne.No_Critmod , _EnteteCB.No_Magasin
                                        ,_Detail.No_Taille, _Detail.PA, _Detail.Qte_D - _Detail.Qte_M));
                                }
                            }

                            // Si pas de modif PM , alors on maj le prix sur la premiere taille
                            if (_ListeProd.Values.Count > 0 && _Ligne.PM == false)
                            {

                                decimal _PA = 0;
                                decimal _PV = 0;
                                int _QteTotal = 0;

                                foreach (_lDetailReception _Detail in _ListeProd.Values)
                                {
                                    // Si pas de qte on prend pas en compte la ligne de mvt
                                    if (_Detail.Qte_D - _Detail.Qte_M <= 0)
                                        continue;
                                    else
                                    {
                                        _PA = _Detail.PA;
                                        _PV = _Detail.PV;
                                        _QteTotal += _Detail.Qte_D - _Detail.Qte_M;
                                    }                                    
                                }

                                // si la quantité est supérieur á 0 on fait la mise a jours de l'article
                                if (_QteTotal > 0)
                                {
                                    // Price update at critmod level with Tarification.Aucune,
                                    // followed by a PAMP update over the total quantity without a
                                    // size.
                                    instLigInsert.Instructions.Add(new InstMajPrix(_Ligne.No_Critmod,_EnteteCB.No_Magasin, 0, _PA, _PV, Tarification.Aucune));
                                    instLigInsert.Instructions.Add(new InstMajPAMP(_Ligne.No_Critmod, _EnteteCB.No_Magasin, _PA, _QteTotal));
                                }
                            }

                            
                            // The ligmvt, carrying all its child instructions, is queued only when
                            // the line holds at least one detail.
                            _Operation.Instructions.Add(instLigInsert);
                        }

                        // Faire des opérations intermédiaires si la taille de _Operation dépasse un certain nombre
                        if (_Operation.Instructions.Count >= _LignesBlocInstructions)
                        {
                            _Operation.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                            _Operation = new Operation();
                        }
                    }                    

                    // After the lines of a supplier, both the entmvt and the entrecbar are set to
                    // maj 2. entrecbar is therefore updated once per supplier document.
                    string idEntUpdate = "entmvt";
                    Field[] fieldsEntUpdate = new Field[] {
                            new Field("maj", 2)
                    };
                    InstructionUpdate instEntUpdate = new InstUpdateNoInterne(idEntUpdate, fieldsEntUpdate, no_interne);

                    string idEntRecUpdate = "entrecbar";
                    Field[] fieldsEntRecUpdate = new Field[] {
                            new Field("maj", 2)
                    };
                    InstructionUpdate instEntRecUpdate = new InstUpdateNoInterne(idEntRecUpdate, fieldsEntRecUpdate, _NoEntRecBar);

                    _Operation.Instructions.Add(instEntUpdate);
                    _Operation.Instructions.Add(instEntRecUpdate);
                    if (_Operation.Instructions.Count > 0)
                    {
                        // Executes the header status updates together with whatever line
                        // instructions are still pending from the last batch.
                        _Operation.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                    }
                }
            }

            // Logged once, even when no document was created.
            _LogWriter.Add(LoadPack.Translate("Mise à jour terminée"), Typeligne.Information);
            
            // Creation de l'entete dans LogWriter
            Operation _LogOp = new Operation();
            // The log is written as its own Operation. NiveauErreur is copied into the Tag of the
            // logapplicatif result so that the caller receives it.
            _LogOp.Instructions.Add(_LogWriter.InstructionsWrite());
            NoReturns retourLog = _LogOp.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
            NoReturn retLog = retourLog.ReturnNoReturn("logapplicatif");
            retLog.Tag = _LogWriter.NiveauErreur;

            return retourLog;
        }
        
        /// <summary>
        /// Callback for the code_ent query. It stores the first column of each row in
        /// ContextReturnData, so with several rows the last one wins.
        /// </summary>
        private void getNoBon_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                Reader.ContextReturnData = SqlDataResult.DataReader.GetString(0);
            }
        }

        /// <summary>
        /// Builds the article insert from the critmod, the store and the detail's size. Prices in
        /// the detail are not passed.
        /// </summary>
        private InstructionInsert InstCreateArticle(string no_critmod, string no_magasin, _lDetailReception detail)
        {
            return new InstArticle(no_critmod, no_magasin, detail.No_Taille);
        }

        /// <summary>
        /// Header values of the receipt, copied into each entmvt created. Multi is set from each
        /// row's parity.
        /// </summary>
        struct EnteteCB
        {
            public string No_Collection;
            public string No_Magasin;
            public string No_Double_Monnaie;
            public string Libelle;
            public DateTime Date;
            public bool Multi;
            public decimal CoefPA;
            public TypeMvt TypeMvt;
            public OpRec Type;

        }

        /// <summary>
        /// Lines of one supplier, keyed by critmod, each becoming one ligmvt.
        /// </summary>
        private class _lReception
        {
            public Dictionary<string, _lLigneReception> Lignes = new Dictionary<string, _lLigneReception>();

            public string no_entmvt = "" ;            

        }
        /// <summary>
        /// All accepted details of one critmod for one supplier, in the order the rows were read.
        /// </summary>
        private class _lLigneReception
        {
            // Info sur les codes barres dans RecCode pour mettre à jours la zone Qte_M
            // Seul les codes barres valide sont ajouté /!\

            public void Add(_lDetailReception DetailToAdd)
            {
                Tailles.Add(DetailToAdd);
            }

            public List<_lDetailReception> Tailles = new List<_lDetailReception>();
            public bool PM;     // Le critere est en PM ?
            public string No_Critmod;
        }

        /// <summary>
        /// Data of one accepted reccode row. It is also reused as the per-article accumulator
        /// during aggregation.
        /// </summary>
        private class _lDetailReception
        {
            public _lDetailReception(string No_Art, int Qte_D, int Qte_M)
            {
                this.No_Art = No_Art;
                this.Qte_D = Qte_D;
                this.Qte_M = Qte_M;
            }

            public string No_Art;
            public string No_Taille;

            public string No_RecCode;
            /// <summary>
            /// Qte_D is the scanned quantity and Qte_M the quantity already processed (0 in forced
            /// mode). Every movement uses the net quantity Qte_D - Qte_M.
            /// </summary>
            public int Qte_D;
            public int Qte_M;
            /// <summary>
            /// PAHC is the scanned purchase price, PA is PAHC times CoefPA, and PV is the sale
            /// price. Fields ending in 2 hold the same amounts in the store's second currency.
            /// </summary>
            public decimal PAHC;
            public decimal PA;              
            public decimal PaModif;      
            public decimal PV;
            public decimal PAHC2;
            public decimal PA2;
            public decimal PV2;
            /// <summary>
            /// Tax multipliers (rate + 1) copied from the row and written to detmvt.
            /// </summary>
            public decimal Taxe1;
            public decimal Taxe2;
        }
    }
}
