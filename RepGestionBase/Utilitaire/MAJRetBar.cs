/*
 * Turns one barcode-scan batch (an entmvtbar header and its mvtcode lines) into supplier return or
 * transfer vouchers in entmvt, ligmvt and detmvt. SetParams reads the batch number, a force flag
 * and optional brand-to-supplier overrides into fields that Run then uses. Run sends two queries
 * through one SQLDirectReader: the header result fills _EnteteCB, and the line result groups
 * accepted scans by supplier, then by model-criteria, then by mvtcode row, into _lRetour,
 * _lLigneRetour and _lDetailRetour. When negative returns are allowed, a missing article can be
 * created through InstCreateArticle. After reading, each supplier with at least one detail gets a
 * voucher header, its lines in blocks, and status updates on mvtcode, entmvt and entmvtbar. The
 * run log is written last, in its own operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using IOLicence;
using LoadResources;
using RepGestionBase.Replication;
using RepGestionSQL;
using DalvaFen;
using TemplateObjet.API;
using TemplateObjet;

namespace RepGestionBase.Utilitaire
{
    /// <summary>
    /// Its fields carry state from SetParams through the reader handler to the voucher writing.
    /// _ListNo_Fournisseurs is never cleared and _EnteteCB is only overwritten, so each instance is
    /// set up for one batch.
    /// </summary>
    public class MAJRetBar : MAJGeneric
    {
        /// <summary>
        /// Created at the start of Run. The reader handler and InstCreateArticle both write to it,
        /// so neither works before Run has set it.
        /// </summary>
        LogWriter _LogWriter = null;
        /// <summary>
        /// True only when the second argument is "on". It removes the maj filter from the line
        /// query, so scans already marked as processed are read again.
        /// </summary>
        bool _ForceMaj = false;
        /// <summary>
        /// Batch number, normalised through Int64. For example, "0042" is stored as "42". It is
        /// inserted into both query strings and used as the key of the final entmvtbar update.
        /// </summary>
        string _NoEntRetBar = "";

        /// <summary>
        /// Batch header filled by the first query. Its collection, store, label, date and movement
        /// type are copied into every voucher header and purchase plan written by Run.
        /// </summary>
        private EnteteCB _EnteteCB = new EnteteCB();
        /// <summary>
        /// Brand number mapped to a supplier number given in the arguments. A brand found here
        /// takes this supplier instead of the one chosen by the database query.
        /// </summary>
        private Dictionary<string, string> _ListNo_Fournisseurs = new Dictionary<string, string>();

        /// <summary>
        /// Number of voucher lines collected in one Operation before it is sent to the database.
        /// </summary>
        private const int _LignesBlocInstructions = 10;

        /// <summary>
        /// Expects space-separated tokens "batch flag [pairs]". For example, "42 on 7,15,9,3" gives
        /// batch "42", force on, brand 7 → supplier 15 and brand 9 → supplier 3. With fewer than
        /// two tokens, indexing args1[1] throws.
        /// </summary>
        protected override void SetParams(string Args)
        {
            string args = Args.Trim();

            string[] args1;
            string[] args2;

            args1 = args.Split(' ');
            // The comparison ignores case, so "ON" also forces. Any other text, including an empty
            // token produced by a double space, leaves force off.
            if (args1[1].ToLower() == "on")
                _ForceMaj = true;
            else
                _ForceMaj = false;

            // Convert.ToInt64 throws FormatException when the first token is not an integer, so
            // the batch number must be numeric.
            _NoEntRetBar = Convert.ToString(Convert.ToInt64(args1[0]));

            // Only the third token is read, so the pair list must contain no spaces.
            if (args1.Length > 2)
            {
                args1 = args1[2].Split(',');
                // Integer division drops an unpaired last item. For example, "7,15,9" gives only
                // brand 7 → supplier 15.
                for (int i = 0; i < args1.Length / 2; i++)
                {
                    string id = args1[i * 2];
                    string no_fournisseur = args1[i * 2 + 1];
                    // When a brand appears twice, Add throws and the exception is swallowed, so
                    // the first supplier given for that brand is kept.
                    try { _ListNo_Fournisseurs.Add(id, no_fournisseur); }
                    catch { }
                }
            }
        }

        /// <summary>
        /// La méthode GetTraitmentName fournit le nom du traitement tel qu'il doit être inscrit dans les traces
        /// </summary>
        /// <returns></returns>
        public override string GetTraitmentName()
        {
            // Translated label under which this treatment appears in the traces.
            return LoadPack.Translate("Mise à jour de fichier de retour fournisseur");
        }
        /// <summary>
        /// The barcode-entry return-update right is the only right required to run this treatment.
        /// </summary>
        public override IOLicence.CSTRights[] NeedRights()
        {
            return new CSTRights[] { CSTRights.SaisieParCodeBarre_MiseAJourRet };
        }

        /// <summary>
        /// Header values read once from entmvtbar and reused for every voucher produced from the
        /// batch.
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
        }

        /// <summary>
        /// All voucher lines that go to one supplier key.
        /// </summary>
        class _lRetour
        {
            public List<_lLigneRetour> Lignes = new List<_lLigneRetour>();

            /// <summary>
            /// Each call wraps the detail in a new line, even when another line has the same
            /// critmod. The new line's No_Critmod and PM are left at their defaults.
            /// </summary>
            public void Add(_lDetailRetour Detail)
            {
                _lLigneRetour l = new _lLigneRetour();
                l.Add(Detail);
                Lignes.Add(l);
            }
        }
        /// <summary>
        /// One voucher line for a model-criteria combination, with the size details keyed by
        /// barcode line number.
        /// </summary>
        class _lLigneRetour
        {
            /// <summary>
            /// Read from crit_pm and passed to the price lookup when a missing article has to be
            /// created.
            /// </summary>
            public bool PM;
            public string No_Critmod;
            /// <summary>
            /// Keyed by mvtcode row, not by size. Run merges details of the same size only when it
            /// writes the voucher.
            /// </summary>
            public Dictionary<string, _lDetailRetour> Tailles = new Dictionary<string, _lDetailRetour>();

            /// <summary>
            /// Details for the same barcode line are merged by adding their quantities instead of
            /// creating a second entry.
            /// </summary>
            public void Add(_lDetailRetour DetailToAdd)
            {
                // Merging goes through _lDetailRetour.Add, which throws ArgumentException when the
                // two article numbers differ.
                if (Tailles.ContainsKey(DetailToAdd.No_MvtCode))
                    Tailles[DetailToAdd.No_MvtCode].Add(DetailToAdd);
                else
                    Tailles.Add(DetailToAdd.No_MvtCode, DetailToAdd);
            }
        }
        /// <summary>
        /// Quantities and prices for one scanned mvtcode row. The fields ending in 2 are converted
        /// into the store's second currency.
        /// </summary>
        class _lDetailRetour
        {
            internal _lDetailRetour() { }

            public _lDetailRetour(string No_Art,
                          int Qte_D,
                          int Qte_M)
            {
                this.No_Art = No_Art;
                this.Qte_D = Qte_D;
                this.Qte_M = Qte_M;
            }

            /// <summary>
            /// Only the two quantities are summed. The prices stay those of the detail that was
            /// added first.
            /// </summary>
            public void Add(_lDetailRetour OtherDetail)
            {
                if (No_Art != OtherDetail.No_Art)
                    throw new ArgumentException("void Add(_lDetailRetour OtherDetail)");
                Qte_D += OtherDetail.Qte_D;
                Qte_M += OtherDetail.Qte_M;
            }

            public string No_Art;
            /// <summary>
            /// Size number. Run uses it to merge scans of the same size into one detmvt row.
            /// </summary>
            public string No_Taille;
            /// <summary>
            /// Primary key of the scanned mvtcode row. Run uses it to mark that row as processed.
            /// </summary>
            public string No_MvtCode;
            /// <summary>
            /// Returned quantity. It becomes the size quantity, the negative qt_liv, and the qte_m
            /// written back to mvtcode.
            /// </summary>
            public int Qte_D;
            public int Qte_M;
            /// <summary>
            /// Set from the article's pa. PA and PaModif are copied from it, so all three hold the
            /// same value.
            /// </summary>
            public decimal PAHC;
            public decimal PA;
            public decimal PaModif;
            /// <summary>
            /// Taken from the article's pva column.
            /// </summary>
            public decimal PV;
            public decimal PAHC2;
            public decimal PA2;
            public decimal PV2;
            /// <summary>
            /// Each tax holds 1 plus the rate found for the batch date, so a missing rate gives 1.
            /// </summary>
            public decimal Taxe1;
            public decimal Taxe2;
        }

        /// <summary>
        /// Returns the NoReturns of the final log write, with the log's error level set as Tag on
        /// the logapplicatif entry. Vouchers are written before that, through several separate
        /// operations.
        /// </summary>
        protected override NoReturns Run()
        {
            // The log date is taken once, when Run starts.
            _LogWriter = new LogWriter(LoadResources.LoadPack.Translate("Mise à jour du fichier retour fournisseur"), TypeLogApplicatif.InvRet);
            _LogWriter.DateTime = DateTime.Now;

            StringBuilder sb_entcb = new StringBuilder();
            // The header query left-joins magasin, so a batch whose store is missing still returns
            // a row, with a null second currency. If several rows came back, the last one read
            // would win.
            sb_entcb.Append("SELECT e.date AS e_date, e.no_magasin AS e_no_magasin, e.no_collection AS e_no_collection, e.libelle AS e_libelle, e.flag AS e_flag, m.no_double_monnaie AS m_no_double_monnaie ");
            sb_entcb.Append("FROM entmvtbar AS e LEFT JOIN magasin AS m ON (e.no_magasin = m.no_magasin) ");
            sb_entcb.AppendFormat("WHERE e.no_entmvtbar = '{0}'", _NoEntRetBar);
            
            StringBuilder sb_cb = new StringBuilder();
            sb_cb.Append("SELECT DISTINCT m.no_mvtcode AS m_no_mvtcode, m.code AS m_code, m.qte_d AS m_qted, m.qte_m AS m_qtem, ");
            sb_cb.Append("c.code AS c_code, cc.no_critmod AS cc_no_critmod, cc.no_libtaille AS cc_no_libtaille, a.no_article AS a_no_article, ");
            sb_cb.Append("mag.no_magasin AS mag_no_magasin, mag.code_magasin AS mag_code_magasin, ");
            // The two COALESCE expressions give 1 when no tax rate matches, and 1 + rate
            // otherwise.
            sb_cb.Append("a.stock AS a_stock, a.pa AS a_pa, a.pva AS pt_pv, COALESCE(tt1.taux,0)+1 AS taxe1, COALESCE(tt2.taux,0)+1 AS taxe2, ");
            sb_cb.Append("par1.parite AS par1_parite, par1.flag AS par1_flag, par2.parite AS par2_parite, par2.flag AS par2_flag,");
            // cpt counts how many code rows share this barcode under the return condition. A count
            // above one makes the handler reject the scan as a duplicate.
            sb_cb.AppendFormat(" crit.pm AS crit_pm, mon.no_monnaies AS mon_no_monnaies, libt.libelle AS libt_libelle, c.type, mod.code_modele, n1.libelle AS niv1, n2.libelle AS niv2, n3.libelle AS niv3, n4.libelle AS niv4, (SELECT COUNT(*) FROM code AS c1 WHERE c1.code = c.code AND ({0})) AS cpt, mod.no_marque as marq_no_marque,  lfm.nofournisseur ", ConditionCode.RetourWhereArticle("c1"));
            sb_cb.Append("FROM mvtcode AS m ");
            sb_cb.Append("LEFT JOIN entmvtbar AS entt ON (entt.no_entmvtbar = m.no_entmvtbar) ");
            // The same ConditionCode.RetourWhereArticle rule is applied here and in the cpt
            // subquery, so the join and the count look at the same code rows.
            sb_cb.AppendFormat("LEFT JOIN code AS c ON (c.code = m.code AND {0}) ", ConditionCode.RetourWhereArticle("c"));
            sb_cb.Append("LEFT JOIN critcode AS cc ON (cc.no_code = c.no_code) ");
            sb_cb.Append("LEFT JOIN libtaille AS libt ON (cc.no_libtaille = libt.no_libtaille) ");
            // The article is looked up by model-criteria, size and the batch's store. A null
            // a_no_article therefore means the size has no article in that store.
            sb_cb.Append("LEFT JOIN article AS a ON (a.no_critmod = cc.no_critmod AND a.no_libtaille = cc.no_libtaille AND entt.no_magasin = a.no_magasin) ");
            sb_cb.Append("LEFT JOIN critmod AS crit ON (cc.no_critmod = crit.no_critmod) ");
            sb_cb.Append("LEFT JOIN niveau1 AS n1 ON (n1.no_niveau1 = crit.no_niveau1) ");
            sb_cb.Append("LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = crit.no_niveau2) ");
            sb_cb.Append("LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = crit.no_niveau3) ");
            sb_cb.Append("LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = crit.no_niveau4) ");
            sb_cb.Append("LEFT JOIN modele AS mod ON (crit.no_modele = mod.no_modele) ");
			// This derived table picks one supplier per brand. When the brand has exactly one
			// supplier link, that linked supplier is used; otherwise the brand's own supplier is
			// used. Only actual links are counted, so a brand with no link at all also uses its
			// own supplier.
			sb_cb.Append("LEFT JOIN (");
			sb_cb.Append("SELECT DISTINCT ma.no_marque, ");
			sb_cb.Append("(");
			sb_cb.Append("CASE WHEN count(fm.no_fournisseur) = 1 THEN MIN(fm.no_fournisseur) ELSE ma.no_fournisseur END");
			sb_cb.Append(") as nofournisseur ");
			sb_cb.Append("FROM marque As ma ");
			sb_cb.Append("LEFT JOIN lienfourmarque fm ON(fm.no_marque = ma.no_marque) ");
			// Grouping also on ma.no_fournisseur lets the ELSE branch return the brand's own
			// supplier without an aggregate.
			sb_cb.Append("GROUP BY ma.no_marque, ma.no_fournisseur ");
			sb_cb.Append(") AS lfm ON(lfm.no_marque = mod.no_marque) ");
            sb_cb.Append("LEFT JOIN magasin AS mag ON (entt.no_magasin = mag.no_magasin) ");
            sb_cb.Append("LEFT JOIN monnaies AS mon ON (mag.no_monnaies = mon.no_monnaies) ");
            // Tax of order 1 for the model's tax group in the store's country. The second tax join
            // below uses order 10.
            sb_cb.Append("LEFT JOIN taxe AS tax1 ON (mod.no_groupe_taxe = tax1.no_groupe_taxe AND mag.no_pays = tax1.no_pays AND tax1.ordre = 1) ");
            sb_cb.Append("LEFT JOIN tauxtaxe AS tt1 ON (tt1.no_taxe = tax1.no_taxe AND ");
            // Picks the rate with the latest date not after the batch date, among rows whose
            // quarantaine is NonMisAJour. A later rate therefore never applies to an earlier
            // batch.
            sb_cb.AppendFormat("tt1.date IN (SELECT MAX(ttx1.date) FROM tauxtaxe AS ttx1 WHERE ttx1.date <= entt.date AND ttx1.no_taxe = tax1.no_taxe AND ttx1.quarantaine = '{0}')) ", (int)OpMaj.NonMisAJour);
            sb_cb.Append("LEFT JOIN taxe AS tax2 ON (mod.no_groupe_taxe = tax2.no_groupe_taxe AND mag.no_pays = tax2.no_pays AND tax2.ordre = 10) ");
            sb_cb.Append("LEFT JOIN tauxtaxe AS tt2 ON (tt2.no_taxe = tax2.no_taxe AND ");
            sb_cb.AppendFormat("tt2.date IN (SELECT MAX(ttx2.date) FROM tauxtaxe AS ttx2 WHERE ttx2.date <= entt.date AND ttx2.no_taxe = tax2.no_taxe AND ttx2.quarantaine = '{0}')) ", (int)OpMaj.NonMisAJour);
            // The bounds are inclusive on both ends, so a batch dated exactly on a parity start
            // or end date finds its parity row.
            sb_cb.Append("LEFT JOIN parites AS par1 ON (mag.no_monnaies = par1.no_monnaies AND par1.date_debut <= entt.date AND par1.date_fin >= entt.date) ");
            // Same lookup as par1, for the store's second currency.
            sb_cb.Append("LEFT JOIN parites AS par2 ON (mag.no_double_monnaie = par2.no_monnaies AND par2.date_debut <= entt.date AND par2.date_fin >= entt.date) ");
            // Only this batch's rows whose quarantaine is NonMisAJour are read.
            sb_cb.AppendFormat("WHERE m.no_entmvtbar = '{0}' AND m.quarantaine = '{1}' ", _NoEntRetBar, (int)OpMaj.NonMisAJour);
            // Without force, only rows still NonMisAJour or Modification are read. Rows marked
            // TraiteCorrectement by an earlier run are then skipped, so running again does not
            // return them twice.
            if (!_ForceMaj)
                sb_cb.AppendFormat("AND ( m.maj = '{0}' OR m.maj = '{1}' ) ", (int)OpMaj.NonMisAJour, (int)OpMaj.Modification);
            // This order decides the order of the lines in each voucher and of the size details
            // within each line.
            sb_cb.Append("ORDER BY cc.no_critmod, cc.no_libtaille");


            // Both queries go to one handler, which tells their results apart by UID 1 and 2.
            SQLDirectReader reader = new SQLDirectReader(_SqlConnection,
                  new SQLQuery[] { new SQLQuery(1, sb_entcb.ToString(), "Récupération de l'entête de saisie des codes barres"),
                  new SQLQuery(2, sb_cb.ToString(), "Récupération des codes barres") });

            // Keyed by supplier number. Transfers all share the "%nil%" key, so they end up in a
            // single voucher.
            Dictionary<string, _lRetour> retour = new Dictionary<string, _lRetour>();

            // The supplier choice in the line result reads _EnteteCB.TypeMvt, which only the
            // header result sets.
            reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                string nom = "";
                // Both dictionaries are created fresh for each line result, so their totals and
                // groupings cover one batch.
                Dictionary<string, int> dict_codequantite;
                Dictionary<string, _lLigneRetour> dict_liaison;

                switch (SqlDataResult.Query.UID)
                {
                    case 1: //ENTMVT
                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();
                            nom = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_libelle"));

                            _EnteteCB.Date = SqlDataResult.DataReader.GetDateTime(SqlDataResult.DataReader.GetOrdinal("e_date"));
                            _EnteteCB.No_Magasin = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_magasin"));
							// When the batch has no collection, the user's default collection is
							// used instead.
							if (SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_collection")) == null)
								_EnteteCB.No_Collection = _Environment.UserParams.Comportement.CollectionDefaut;
							else
								_EnteteCB.No_Collection = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_collection"));
                            _EnteteCB.Libelle = nom;
                            _EnteteCB.CoefPA = 1;
                            _EnteteCB.No_Double_Monnaie = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("m_no_double_monnaie"));
                            // A flag of 0 makes a supplier return. Any other value makes a
                            // transfer, which skips the supplier lookup.
                            if (SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("e_flag")) == 0)
                                _EnteteCB.TypeMvt = TypeMvt.FournrRetour;
                            else
                                _EnteteCB.TypeMvt = TypeMvt.Tranfert;

                            _LogWriter.Add(LoadPack.StringFormat("Mise à jour du fichier «{0}»...", nom), Typeligne.Information);
                        }
                        break;

                    case 2: //MVTCODE
                        // dict_codequantite totals the returned quantity per barcode. dict_liaison
                        // maps each model-criteria to the line that collects it.
                        dict_codequantite = new Dictionary<string, int>();
                        dict_liaison = new Dictionary<string, _lLigneRetour>();

                        while (SqlDataResult.DataReader.Read())
                        {
                            Reader.CancelCheck();
                            string code = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("m_code"));
                            // A scan without a barcode is logged and skipped, with nothing added.
                            if (code == null)
                            {
                                _LogWriter.Add(LoadPack.StringFormat("Impossible de définir le code barres"), Typeligne.Warning);
                                continue;
                            }

                            string nocritmod = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("cc_no_critmod"));

                            // When the barcode matches no code row under the return condition, the
                            // left joins leave the critmod null, and the scan is logged and
                            // skipped.
                            if (nocritmod == null)
                            {
                                _LogWriter.Add(LoadPack.StringFormat("Impossible de définir le critmod du code {0}", code.Trim()), Typeligne.Warning);
                                continue;
                            }

                            int count = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("cpt"));

                            // Barcodes shared by several code rows are not handled. Each row read
                            // for such a barcode is logged and skipped.
                            if (count > 1)
                            {
                                _LogWriter.Add(LoadPack.StringFormat("Code {0} de type doublon du modèle {1} {2} {3} n'est pas supporté par le programme de mise à jour",
                                    SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("c_code")).Trim(),
                                    SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("code_modele")).ToUpper(),
                                    TemplateObjet.API.FormatString.SansChaineVide(
                                                                    SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv1")),
                                                                    SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv2")),
                                                                    SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv3")),
                                                                    SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv4"))),
                                    SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("libt_libelle")).ToUpper()), Typeligne.Warning);
                                continue;
                            }

                            //Code du fournisseur
                            string Id = "%nil%";

                            // A supplier is resolved only for returns. A scan whose model has no
                            // brand is logged and skipped.
                            if (_EnteteCB.TypeMvt != TypeMvt.Tranfert)
                            {
                                string NoMarque = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("marq_no_marque"));

                                if (NoMarque == null)
                                {
                                    _LogWriter.Add(LoadPack.StringFormat("Impossible de définir la marque du code {0} du modèle {1} {2} {3}",
                                        SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("c_code")).Trim(),
                                        SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("code_modele")).ToUpper(),
                                        TemplateObjet.API.FormatString.SansChaineVide(
                                                                        SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv1")),
                                                                        SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv2")),
                                                                        SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv3")),
                                                                        SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv4"))),
                                        SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("libt_libelle")).ToUpper()), Typeligne.Warning);
                                    continue;
                                }

                                //Fournisseur saisi par l'utilisateur ?
                                if (_ListNo_Fournisseurs.ContainsKey(NoMarque))
                                {
                                    // A supplier given in the arguments for this brand takes
                                    // priority over the database choice.
                                    Id = _ListNo_Fournisseurs[NoMarque];
                                }
                                else
                                {
                                    //Fournisseur issus de la base
                                    int numcolfrs = SqlDataResult.DataReader.GetOrdinal("nofournisseur");
                                    // A null here means the brand-supplier derived table gave no
                                    // supplier for the brand, so the scan is logged and skipped.
                                    if (SqlDataResult.DataReader.IsDBNull(numcolfrs))
                                    {
                                        _LogWriter.Add(LoadPack.StringFormat("Code {0} du modèle {1} {2} {3} impossible de déterminer un fournisseur",
                                            SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("c_code")).Trim(),
                                            SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("code_modele")).ToUpper(),
                                            TemplateObjet.API.FormatString.SansChaineVide(
                                                                            SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv1")),
                                                                            SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv2")),
                                                                            SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv3")),
                                                                            SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("niv4"))),
                                            SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("libt_libelle")).ToUpper()), Typeligne.Warning);
                                        continue;
                                    }

                                    Id = SqlDataResult.DataReader.GetString(numcolfrs);
                                }
                            }

                            // Becomes true only when the article is missing and negative returns
                            // are allowed, which sends the scan down the creation path.
                            bool error_creation_article = false;

                            string no_mvtcode = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("m_no_mvtcode"));

                            int quantitedepart = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("m_qted"));
                            int quantitemagasin = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("m_qtem"));

                            string c_code = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("c_code"));
                            string no_libTaille = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("cc_no_libtaille"));
                            string libtaille = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("libt_libelle"));

                            string no_article = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("a_no_article"));
                            string no_mag = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("mag_no_magasin"));
                            string code_mag = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("mag_code_magasin"));

                            string no_monnaieMag = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("mon_no_monnaies"));

                            int stock_ini = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("a_stock"));
                            decimal pa = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("a_pa"));
                            decimal pv = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("pt_pv"));

                            decimal taxe1 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxe1"));
                            decimal taxe2 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxe2"));

                            decimal par1_parite = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("par1_parite"));
                            int par1_flag = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("par1_flag"));
                            decimal par2_parite = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("par2_parite"));
                            int par2_flag = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("par2_flag"));

                            // The line is reused for a critmod already seen. A new line is
                            // registered only once one of its details has been accepted.
                            _lLigneRetour lgn = null;
                            if (dict_liaison.ContainsKey(nocritmod))
                                lgn = dict_liaison[nocritmod];
                            else
                            {
                                lgn = new _lLigneRetour();
                                lgn.PM = SqlDataResult.DataReader.GetBoolean(SqlDataResult.DataReader.GetOrdinal("crit_pm"));
                                lgn.No_Critmod = nocritmod;
                            }

                            // When negative returns are not allowed, the scan is not created and
                            // goes on to the stock check below.
                            if (no_article == null)
                            {
                                _LogWriter.Add(LoadPack.StringFormat("Aucun article existant dans le magasin [(MAG {0})] pour le code barres «{1}»", code_mag, code), Typeligne.Warning);

                                if (!_Environment.UserParams.Comportement.AllowRetourNegatif)
                                    _LogWriter.Add(LoadPack.StringFormat("Cet article n'a pas été créé."), Typeligne.Warning);

                                // The flag simply copies the AllowRetourNegatif setting.
                                error_creation_article = _Environment.UserParams.Comportement.AllowRetourNegatif;
                            }

                            // A missing store is logged and the scan is dropped before any
                            // quantity is counted.
                            if (no_mag == null)
                            {
                                _LogWriter.Add(LoadPack.StringFormat("Aucun article existant dans le magasin [(MAG {0})] pour le code barres «{1}»", code_mag, code), Typeligne.Warning);
                            }
                            else if (c_code == null)
                            {
                                _LogWriter.Add(LoadPack.StringFormat("Le code barres «{0}» est inexistant dans la base", code), Typeligne.Warning);
                            }
                            else
                            {
                                //mettre un compteur qui compte le nombre successif d'articles
                                if (dict_codequantite.ContainsKey(code))
                                    dict_codequantite[code] += quantitedepart;
                                else
                                    dict_codequantite.Add(code, quantitedepart);

                                // The quantity for this barcode was added to the running total
                                // just before, so the stock check below compares the total for the
                                // barcode so far, not this scan alone.
                                _lDetailRetour det = new _lDetailRetour(no_article, quantitedepart, quantitemagasin);
                                det.No_MvtCode = no_mvtcode;
                                det.No_Taille = no_libTaille;

                                TemplateObjet.API.Parite ladef_parite = new TemplateObjet.API.Parite();
                                // Conversions to the second currency use both parity rows and
                                // their flags, rounded with the user's TailleDecimal setting.
                                ladef_parite = new TemplateObjet.API.Parite(par1_parite, par1_flag, par2_parite, par2_flag);

                                det.PAHC = pa;
                                // The purchase price, the price excluding charges and the
                                // modifiable price all start from the article's single pa value.
                                det.PA = det.PAHC;
                                det.PV = pv;
                               _EnteteCB.Multi = Convert.ToBoolean(ladef_parite.CalculParite1);
                               det.PaModif = det.PA;

                                det.PAHC2 = ladef_parite.Monnaie1ToMonnaie2(det.PAHC, _Environment.UserParams.Comportement.TailleDecimal);
                                det.PA2 = ladef_parite.Monnaie1ToMonnaie2(det.PA, _Environment.UserParams.Comportement.TailleDecimal);
                                det.PV2 = ladef_parite.Monnaie1ToMonnaie2(det.PV, _Environment.UserParams.Comportement.TailleDecimal);

                                det.Taxe1 = taxe1;
                                det.Taxe2 = taxe2;


                                bool critere_error = false;

                                // Builds an article insert from guessed prices and runs it at
                                // once, so det.No_Art carries the new article number. When no
                                // price is found, the instruction is null and the scan is
                                // rejected.
                                if (error_creation_article)
                                {
                                    _LogWriter.Add(LoadPack.Translate("Création, si possible, de l'article manquant ..."), Typeligne.Information);

                                    RepGestionBase.Replication.Instruction instrarticle = InstCreateArticle(lgn.PM, nocritmod, no_mag, no_monnaieMag, det, libtaille, code_mag);

                                    RepGestionBase.Replication.Operation oper = new RepGestionBase.Replication.Operation();
                                    if (instrarticle != null)
                                    {
                                        oper.Instructions.Add(instrarticle);
                                        // Uses a separate connection from the daemon pool, not
                                        // _SqlConnection. Delock in the finally block releases it
                                        // even if the operation throws.
                                        System.Data.IDbConnection connection = _Environment.Daemon.SqlPool.GetConnection(_MAJTraitment);
                                        try
                                        {
                                            RepGestionBase.Replication.NoReturns retArticle = oper.TraitementOperation(_MAJTraitment, _Environment, connection);
                                            // The article number returned by the insert replaces
                                            // the null article number read from the query.
                                            det.No_Art = retArticle.ReturnNo_Interne("article");
                                        }
                                        finally
                                        {
                                            _Environment.Daemon.SqlPool.Delock(connection);
                                        }
                                    }
                                    else
                                    {
                                        critere_error = true;
                                    }
                                }
                                else
                                {
                                    // Uses the running total per barcode. For example, with stock
                                    // 5 and two scans of 3, the first passes with a total of 3 and
                                    // the second is rejected with a total of 6.
                                    if (stock_ini < dict_codequantite[code] && !_Environment.UserParams.Comportement.AllowRetourNegatif)
                                    {
                                        _LogWriter.Add(LoadPack.StringFormat("La quantité à retourner pour l'article de code barres «{0}» est supérieure à celle disponible en stock.\nCet article n'a pas été mis à jour.", code), Typeligne.Warning);
                                        critere_error = true;
                                    }
                                }

                                // Rejected details never reach the line, so they are never marked
                                // processed or written.
                                if (!critere_error)
                                    lgn.Add(det);

                                // The supplier entry is created even when the detail is rejected.
                                // That is why the writing loop first checks that some line has
                                // details.
                                if (!retour.ContainsKey(Id))
                                    retour.Add(Id, new _lRetour());

                                // A line is attached once, to the supplier of its first accepted
                                // detail. Later accepted details with the same critmod join that
                                // line through dict_liaison.
                                if (!critere_error && !dict_liaison.ContainsKey(nocritmod))
                                {
                                    dict_liaison.Add(nocritmod, lgn);
                                    retour[Id].Lignes.Add(lgn);
                                }
                            }
                        }
                        break;
                }
            };

            // All handler work happens inside Execute. The database writes below rely on retour
            // and _EnteteCB being filled by then.
            reader.Execute();

            foreach (var t in retour)
            {
                // prem is true when some line of this supplier has a detail. Without one, no
                // voucher is written and nothing is marked processed for this supplier.
                bool prem = false;
                foreach (var lig in t.Value.Lignes)
                {
                    if (lig.Tailles.Values.Count > 0)
                    {
                        prem = true;
                        break;
                    }
                }

                if (prem)
                {
                    // Voucher header for one supplier, inserted with maj NonMisAJour and flag_type
                    // taken from the header's movement type.
                    InstructionInsert instrEntmvt = new InstructionInsert("entmvt",
                       new Field[] {
                       new Field("no_collection", _EnteteCB.No_Collection),
                       new Field("no_magasin", _EnteteCB.No_Magasin),
                       new Field("no_fournisseur", t.Key),
                       new Field("libelle", _EnteteCB.Libelle),
                       new Field("date_ent", _EnteteCB.Date),
                       new Field("maj", Convert.ToInt32(OpMaj.NonMisAJour)),
                       new Field("coef_pa", 1),
                       new Field("flag_type", (int)_EnteteCB.TypeMvt) },
                       new AutoCalCul[] {
                       new AutoCode("code_ent", "no_collection"),
                       new AutoMulti("entmulti") }
                      );

                    Operation operMvt = new Operation();
                    operMvt.Instructions.Add(instrEntmvt);
                    // Run on its own so the new no_entmvt is known before the line instructions
                    // that refer to it are built.
                    NoReturns operRetour = operMvt.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);

                    string no_entmvt = operRetour.ReturnNo_Interne("entmvt");

                    // Reads back the voucher code produced when the header was inserted, so it can
                    // be shown in the log.
                    string req = String.Format("SELECT code_ent FROM entmvt WHERE no_entmvt = '{0}'", no_entmvt);
                    SQLDirectReader r = new SQLDirectReader(_SqlConnection, req);
                    r.DatasTraitment += new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler(getNoBon_DatasTraitment);
                    r.Execute(_MAJTraitment);
                    string nobon = ProcedureFormatage.PCode(_Environment.UserParams, Convert.ToString(r.ContextReturnData));
                    _LogWriter.Add(LoadPack.StringFormat("Bon n° {0} créé.", nobon), Typeligne.Information);

                    // A new operation collects the line instructions. The header was already
                    // committed through the previous one.
                    operMvt = new Operation();
                    int nbblockInst = 0;

                    foreach (var tt in t.Value.Lignes)
                    {
                        InstructionInsert instrlgnmvt = new InstructionInsert("ligmvt",
                            new Field[] {
                            new Field("no_entmvt", no_entmvt),
                            new Field("no_critmod", tt.No_Critmod) },
                            new AutoCalCul[] {
                            new AutoCode("code_ligne", "no_entmvt"),
                            new AutoMulti("ligmulti") }
                            );

                        // Merges the mvtcode details by size. For example, two size-S scans of 2
                        // and 3 give one size-S entry of 5, which keeps the prices of the first
                        // scan.
                        Dictionary<string, _lDetailRetour> DictQteTaille = new Dictionary<string, _lDetailRetour>();
                        foreach (var det in tt.Tailles.Values)
                        {
                            if (!DictQteTaille.ContainsKey(det.No_Taille))
                            {
                                // The first detail of each size is cloned and its No_MvtCode
                                // cleared. Later quantities for that size are added to the clone.
                                _lDetailRetour clone = (_lDetailRetour)AutoObject.StaticClone(det);
                                clone.No_MvtCode = "";
                                DictQteTaille.Add(det.No_Taille, clone);
                            }
                            else
                                DictQteTaille[det.No_Taille].Qte_D += det.Qte_D;

                            // Every mvtcode row of the line is marked TraiteCorrectement, with
                            // qte_m set to its returned quantity. This runs before the merge by
                            // size is used.
                            InstructionUpdate instrUpCodeMvt = new InstructionUpdate("mvtcode",
                                    new Field[] {
                                    new Field("maj", (int)OpMaj.TraiteCorrectement),
                                    new Field("qte_m", det.Qte_D) },
                                    det.No_MvtCode
                                    );
                            operMvt.Instructions.Add(instrUpCodeMvt);
                        }

                        // Each size gives the plan a quantity and a value of quantity × unit PA.
                        // For example, 5 × 12.50 = 62.50.
                        List<InstPlantAchat.NiveauTaille> lt = new List<InstPlantAchat.NiveauTaille>();
                        foreach (var det in DictQteTaille.Values)
                        {
                            InstPlantAchat.NiveauTaille nt = new InstPlantAchat.NiveauTaille();
                            nt.No_LibTaille = det.No_Taille;
                            nt.Qte = det.Qte_D;
                            nt.PA = det.Qte_D * det.PA;

                            // A size with both zero quantity and zero value is left out of the
                            // plan.
                            if (nt.Qte == 0 && nt.PA == 0m)
                                continue;

                            lt.Add(nt);
                        }

                        // The purchase plan is added only when some size remains. It is linked to
                        // the voucher line through Liens and nested in its instructions.
                        if (lt.Count != 0)
                        {
                            GenPlan np;
                            np = new GenPlan(
                                new Field[] {
                                new Field("no_magasin", _EnteteCB.No_Magasin),
                                new Field("no_critmod", tt.No_Critmod),
                                new Field("no_collection", _EnteteCB.No_Collection),
                                new Field("date", _EnteteCB.Date) },
                                lt,
                                InstPlantAchat.TypeMouvement.Mvt
                                );
                            instrlgnmvt.Liens.Add(np.IdInsttruction);
                            instrlgnmvt.Instructions.Add(np);
                        }

                        // One detmvt row per merged size. Its delivered quantity is always written
                        // as negative: both 5 and -5 give -5.
                        foreach (var det in DictQteTaille.Values)
                        {
                            InstructionInsert instrdetmvt = new InstructionInsert("detmvt",
                                new Field("no_article", det.No_Art),
								new Field("qt_liv", -System.Math.Abs(det.Qte_D)),
                                new Field("pa_hc", det.PAHC),
                                new Field("pa", det.PA),
                                new Field("pv", det.PV),
                                new Field("pa_hc2", det.PAHC2),
                                new Field("pa2", det.PA2),
                                new Field("pv2", det.PV2),
                                new Field("taxe1", det.Taxe1),
                                new Field("taxe2", det.Taxe2)
                                );
                            instrlgnmvt.Instructions.Add(instrdetmvt);
                        }


                        // Lines are sent ten at a time. For example, 23 lines are sent after the
                        // 10th and 20th, and the last 3 go with the final status updates.
                        nbblockInst++;
                        operMvt.Instructions.Add(instrlgnmvt);
                        if (nbblockInst >= _LignesBlocInstructions)
                        {
                            operMvt.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                            operMvt = new Operation();
                            nbblockInst = 0;
                        }
                    }

                    // The voucher and the scan batch are marked TraiteCorrectement in the last
                    // operation for this supplier. With several suppliers, the batch is updated
                    // once per voucher.
                    InstUpdateNoInterne instrUp = new InstUpdateNoInterne("entmvt", new Field[] { new Field("maj", (int)OpMaj.TraiteCorrectement) }, no_entmvt);
                    InstUpdateNoInterne instrUp2 = new InstUpdateNoInterne("entmvtbar", new Field[] { new Field("maj", (int)OpMaj.TraiteCorrectement) }, _NoEntRetBar);

                    operMvt.Instructions.Add(instrUp);
                    operMvt.Instructions.Add(instrUp2);

                    //Appliquer le traitement
                    if (operMvt.Instructions.Count > 0)
                    {
                        operMvt.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
                    }
                }
            }

            // The log is written in its own operation, even when no voucher was produced.
            _LogWriter.Add(LoadPack.Translate("Mise à jour terminée."), Typeligne.Information);
            RepGestionBase.Replication.Operation op = new Operation();
            op.Instructions.Add(_LogWriter.InstructionsWrite());

            NoReturns ret = op.TraitementOperation(_MAJTraitment, _Environment, _SqlConnection);
            NoReturn retour2 = ret.ReturnNoReturn("logapplicatif");
            // The log's error level is put on the returned logapplicatif entry as its Tag.
            retour2.Tag = _LogWriter.NiveauErreur;

            return ret;
        }

        /// <summary>
        /// Reader handler for the voucher-code query. After reading, ContextReturnData holds the
        /// first column of the last row.
        /// </summary>
        void getNoBon_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                Reader.ContextReturnData = SqlDataResult.DataReader.GetString(0);
            }
        }

        /// <summary>
        /// Returns null when no price can be found, and the caller then rejects the scan. Otherwise
        /// it returns an article insert for the store and size, with premier_pa, pa and pamp set
        /// from the guessed PA and pa_hc from PCF.
        /// </summary>
        InstructionInsert InstCreateArticle(bool pm, string no_critmod, string no_magasin, string no_monnaie, _lDetailRetour detail, string libtaille, string code_mag)
        {
            InstArticle instrart = null;

            InstArticle.GuessPrice price = new InstArticle.GuessPrice();

            //Récupérer les prix dans les magasins fils puis dans les magasins mères
            if (price.FindPrice(_MAJTraitment, _Environment.Daemon.SqlPool, pm, no_critmod, no_magasin, detail.No_Taille, no_monnaie, _Environment.UserParams.Comportement.MonnaieDefaut, _Environment.UserParams.Comportement.TailleDecimal))
            {
                // The six sale prices pva to pvf come directly from the guessed prices.
                instrart = new InstArticle(
                  new Field("no_critmod", no_critmod),
                  new Field("no_magasin", no_magasin),
                  new Field("no_libtaille", detail.No_Taille),
                  new Field("premier_pa", price.PA),
                  new Field("pa_hc", price.PCF),
                  new Field("pa", price.PA),
                  new Field("pamp", price.PA),
                  new Field("pva", price.PVA),
                  new Field("pvb", price.PVB),
                  new Field("pvc", price.PVC),
                  new Field("pvd", price.PVD),
                  new Field("pve", price.PVE),
                  new Field("pvf", price.PVF)
                  );
                // The guessed price comes from a similar article, so a warning asks the user to
                // check it.
                _LogWriter.Add(string.Format("Le prix d'achat de l'article de taille {0} dans le magasin «[(MAG {1})]» a été affecté depuis un article similaire. Il se peut que le prix ne soit pas le bon.", libtaille.ToUpper(), code_mag), Typeligne.Warning);
            }
            else
            {
                // Logged at error level, unlike the warning used when a price was guessed.
                _LogWriter.Add(string.Format("Aucun prix n'a pu être trouvé pour l'article de taille {0} dans le magasin «[(MAG {1})]»", libtaille.ToUpper(), code_mag), Typeligne.Erreur);
            }
            return instrart;
        }


    }
}
