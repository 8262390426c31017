/*
 * Spreads a lump discount amount for one supplier over that supplier's receipts in a date range,
 * then recomputes the weighted average costs (pamp) that depend on those receipts. Calcul sums the
 * receipts' pa and turns the amount into a price coefficient. It collects the article and store
 * keys touched by those receipts, and by transfers on the same critmods, and asks
 * _CalculPampArriere to rewind each key's stock and value to _DateDeb. It then replays receipts,
 * transfers and sales from _DateDeb in date order, repricing rows and keeping a running average
 * per key, and ends with one pamp update per key. Every update and the run's log are returned in
 * one Instructions list.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using RepGestionSQL;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using LoadResources;

namespace quaveZa.RemiseArriere
{
    /// <summary>
    /// Holds one run's parameters. Calcul creates a fresh log on each call with a nonzero amount,
    /// and the log is what NiveauErreur reports.
    /// </summary>
    internal class CalculRemiseArriere
    {
        #region Propriétés

        /// <summary>
        /// Reads the level from the log Calcul created. Read it only after Calcul has run with a
        /// nonzero amount, since _LogWriter stays null until then.
        /// </summary>
        public Typeligne NiveauErreur
        {
            get { return _LogWriter.NiveauErreur; }
        }

        /// <summary>
        /// Created inside Calcul, not in the constructor. Its instructions are appended last to the
        /// list Calcul returns.
        /// </summary>
        private LogWriter _LogWriter = null;
        /// <summary>
        /// Both dates are inclusive bounds in the receipt queries. _DateDeb alone is also the start
        /// of the replay and of the rewind in _CalculPampArriere.
        /// </summary>
        private readonly DateTime _DateDeb;
        private readonly DateTime _DateFin;
        /// <summary>
        /// Supplies the decimal count for repriced receipt prices and the user settings for
        /// formatting document codes in the log.
        /// </summary>
        private readonly IParamsValues _UserParam = null;
        /// <summary>
        /// Used escaped inside SQL literals. In the replay it is compared exactly (case-sensitive,
        /// ordinal) with the supplier column of each receipt row.
        /// </summary>
        private readonly string _No_Fournisseur = "";

        #endregion

        #region Constructeur
        /// <summary>
        /// Only stores the values. No query runs until Calcul.
        /// </summary>
        public CalculRemiseArriere(string No_Fournisseur, DateTime DateDeb, DateTime DateFin, IParamsValues UserParam)
        {
            _No_Fournisseur = No_Fournisseur;
            _DateDeb = DateDeb;
            _DateFin = DateFin;
            _UserParam = UserParam;
        }
        #endregion

        #region OrderPrice

        /// <summary>
        /// Returns the updates for detmvt, dettra, detvte and article, followed by the log's write
        /// instructions. Each early exit still returns the log, with no price updates. An exception
        /// is logged and rethrown, so no instructions come back in that case.
        /// </summary>
        public Instructions Calcul(ProgressTraitment Traitement, ISqlConnectionsPool Pool,decimal montant)
        {
            StringBuilder requete;
            SQLDirectReader Lecteur;

            Instructions ins = new Instructions(); 
            // With a zero amount nothing is computed. On a fresh instance _LogWriter is still
            // null, so an empty list is returned. If Calcul already ran on this instance, that
            // earlier log's instructions are added again.
            if (montant == 0)
            {
                if (_LogWriter != null) ins.Add(_LogWriter.InstructionsWrite());
                return ins;
            }

            _LogWriter = new LogWriter(LoadPack.StringFormat("Remises arrières du {0:d} au {1:d}",_DateDeb,_DateFin), TypeLogApplicatif.Calcul);
            _LogWriter.Add(string.Format("Remise arrière du fournisseur [(FOURN {0})] d'un montant de {1:n2}",_No_Fournisseur, montant), Typeligne.Information);

            try
            {
                #region total PA

                // Sums pa over this supplier's receipt headers in the inclusive date range,
                // filtered by the flag_type bound shown. The second query below uses the same
                // filter, so both read the same set of receipts.
                requete = new StringBuilder();
                requete.Append("SELECT SUM(pa) ");
                requete.Append("FROM entmvt AS e ");
                requete.AppendFormat("WHERE e.no_fournisseur = '{0}' AND e.date_ent >= '{1}' AND e.date_ent <= '{2}' AND e.flag_type <= '{3}'", EchapperSQL(_No_Fournisseur), StringSQL.FormatSQLDate(_DateDeb), StringSQL.FormatSQLDate(_DateFin), 127);
                decimal totalpa = 0;

                Lecteur = new SQLDirectReader(Pool, requete.ToString());
                Lecteur.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        // SUM returns NULL when no header matches. totalpa then stays 0, and the
                        // run stops just below.
                        if (!SqlDataResult.DataReader.IsDBNull(0)) totalpa = SqlDataResult.DataReader.GetDecimal(0);
                    }
                };
                Lecteur.Execute(Traitement);

                if (totalpa == 0)
                {
                    ins.Add(_LogWriter.InstructionsWrite());
                    return ins;
                }

                // Worked example: totalpa 1000 and montant 100 give coef (1000 - 100) / 1000 =
                // 0.9, so every repriced receipt price is multiplied by 0.9.
                decimal coef = (totalpa - montant) / totalpa;
                // A coefficient outside the open range 0 to 1 stops the run. An amount equal to or
                // above totalpa makes coef 0 or negative. A negative amount makes it above 1.
                if (coef <= 0 || coef >= 1)
                {
                    ins.Add(_LogWriter.InstructionsWrite());
                    return ins;
                }

                #endregion

                #region Liste des bons et articles pour pamp_arriere

                // Used as a set of (document code, collection) pairs, so each receipt document is
                // logged once even though it has many detail rows.
                Dictionary<string, bool> listEntete = new Dictionary<string, bool>();

                // Lists every detail line of the matched receipts. Because rows come ordered by
                // date, the first row seen for a key carries that key's earliest receipt date.
                requete = new StringBuilder();
                requete.Append("SELECT d.no_article, l.no_critmod, c.pm, e.date_ent, e.no_magasin, e.code_ent, e.no_collection ");
                requete.Append("FROM detmvt AS d ");
                requete.Append("LEFT JOIN ligmvt AS l ON(l.no_ligmvt = d.no_ligmvt) ");
                requete.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
                requete.Append("LEFT JOIN critmod AS c ON(c.no_critmod = l.no_critmod) ");
                requete.AppendFormat("WHERE e.no_fournisseur = '{0}' AND e.date_ent >= '{1}' AND e.date_ent <= '{2}' AND e.flag_type <= '{3}' ", EchapperSQL(_No_Fournisseur), StringSQL.FormatSQLDate(_DateDeb), StringSQL.FormatSQLDate(_DateFin), 127);
                requete.Append("ORDER BY e.date_ent");

                Dictionary<string, _ModifPamp> dicListeCalCul = new Dictionary<string, _ModifPamp>();

                Lecteur = new SQLDirectReader(Pool, requete.ToString());
                Lecteur.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();

                        #region Récupération des articles et critmod concernes

                        // The first row for a key wins and later rows for the same key are
                        // ignored. ModifPamp.Date is therefore the earliest discounted date of
                        // that key, from which the replay reprices transfers.
                        _ModifPamp ModifPamp = new _ModifPamp();
                        ModifPamp.No_Article = SqlDataResult.DataReader.GetString(0);
                        ModifPamp.No_CritMod = SqlDataResult.DataReader.GetString(1);
                        ModifPamp.Pm = SqlDataResult.DataReader.GetBoolean(2);
                        ModifPamp.Date = SqlDataResult.DataReader.GetDateTime(3);
                        ModifPamp.No_Magasin = SqlDataResult.DataReader.GetString(4);
                        // Liv marks keys reached by this supplier's receipts. Only such keys get
                        // their transfers repriced in the replay.
                        ModifPamp.Liv = true;
                        if (!dicListeCalCul.ContainsKey(ModifPamp.Cle())) dicListeCalCul.Add(ModifPamp.Cle(), ModifPamp);

                        long codeent = SqlDataResult.DataReader.GetInt64(5);
                        string nocolEnt = SqlDataResult.DataReader.GetString(6);
                        // Example: code 42 in collection C1 gives the key "42-C1".
                        string cleEntete = string.Format("{0}-{1}", codeent, nocolEnt);
                        if (!listEntete.ContainsKey(cleEntete))
                        {
                            _LogWriter.Add(LoadPack.StringFormat("Traitement du bon {0} de la collection [(COL {1})]", ProcedureFormatage.PCode(_UserParam, codeent), nocolEnt));
                            listEntete.Add(cleEntete, true);
                        }
                        #endregion


                    }
                };
                Lecteur.Execute(Traitement);
                // No detail lines means there is nothing to reprice. Only the log is returned.
                if (dicListeCalCul.Count == 0)
                {
                    ins.Add(_LogWriter.InstructionsWrite());
                    return ins;
                }

                // Finds transfers in the same date range on the critmods already collected (those
                // of keys without Pm), so both the receiving and the sending side become keys to
                // replay.
                requete = new StringBuilder();
                requete.Append("SELECT d.no_articlec, d.no_articled, l.no_critmod, c.pm, e.date_ent, l.no_magasinc, l.no_magasind ");
                requete.Append("FROM dettra AS d ");
                requete.Append("LEFT JOIN ligtra AS l ON(l.no_ligtra = d.no_ligtra) ");
                requete.Append("LEFT JOIN enttra AS e ON(e.no_enttra = l.no_enttra) ");
                requete.Append("LEFT JOIN critmod AS c ON(c.no_critmod = l.no_critmod) ");
                requete.AppendFormat("WHERE l.no_critmod IN({0}) AND e.date_ent >= '{1}' AND e.date_ent <= '{2}' ", StringSQL.GenerationIN(_ModifPamp.ListCritmod(dicListeCalCul.Values)), StringSQL.FormatSQLDate(_DateDeb), StringSQL.FormatSQLDate(_DateFin));
                requete.Append("ORDER BY e.date_ent");

                Lecteur = new SQLDirectReader(Pool, requete.ToString());
                Lecteur.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {

                        Reader.CancelCheck();

                        // Receiving side: article column 0 and store column 5 (no_magasinc).
                        _ModifPamp ModifPamp = new _ModifPamp();
                        ModifPamp.No_Article = SqlDataResult.DataReader.GetString(0);
                        ModifPamp.No_CritMod = SqlDataResult.DataReader.GetString(2);
                        ModifPamp.Pm = SqlDataResult.DataReader.GetBoolean(3);
                        ModifPamp.Date = SqlDataResult.DataReader.GetDateTime(4);
                        ModifPamp.No_Magasin = SqlDataResult.DataReader.GetString(5);
                        // Liv is false only for keys first met here. A key already added from a
                        // receipt keeps Liv true, because the existing entry is not replaced.
                        ModifPamp.Liv = false;
                        if (!dicListeCalCul.ContainsKey(ModifPamp.Cle())) dicListeCalCul.Add(ModifPamp.Cle(), ModifPamp);

                        // Sending side: article column 1 and store column 6 (no_magasind). Both
                        // sides share the critmod, pm flag and date.
                        ModifPamp = new _ModifPamp();
                        ModifPamp.No_Article = SqlDataResult.DataReader.GetString(1);
                        ModifPamp.No_CritMod = SqlDataResult.DataReader.GetString(2);
                        ModifPamp.Pm = SqlDataResult.DataReader.GetBoolean(3);
                        ModifPamp.Date = SqlDataResult.DataReader.GetDateTime(4);
                        ModifPamp.No_Magasin = SqlDataResult.DataReader.GetString(6);
                        ModifPamp.Liv = false;
                        if (!dicListeCalCul.ContainsKey(ModifPamp.Cle())) dicListeCalCul.Add(ModifPamp.Cle(), ModifPamp);
                    }
                };
                Lecteur.Execute(Traitement);

                // Fills each key's starting Stock and Valeur, which are the quantities and value
                // as they stood at _DateDeb. The replay below builds on those starting values.
                foreach (_ModifPamp ModifPamp in dicListeCalCul.Values)
                {
                    _CalculPampArriere(ModifPamp,Traitement, Pool
                        , out ModifPamp.Mouvement, out ModifPamp.Stock, out ModifPamp.Valeur);
                }

                
                #endregion
                #region pamp arriere

                // Keys with Pm feed the article list. Keys without Pm feed the critmod and store
                // lists. Each list holds distinct values in the order first met.
                List<string> listeArticle = _ModifPamp.ListArticle(dicListeCalCul.Values);
                List<string> listeCritmod = _ModifPamp.ListCritmod(dicListeCalCul.Values);
                List<string> listeMagasin = _ModifPamp.ListMagasin(dicListeCalCul.Values);

                // Builds one UNION over receipts ('0'), incoming transfers ('2'), outgoing
                // transfers ('1') and sales ('3'), all from _DateDeb with no upper date. The full
                // history since _DateDeb is replayed, but only receipts up to _DateFin are
                // repriced.
                requete = new StringBuilder();
                requete.Append("(");
                requete.Append("SELECT '0' AS code, d.qt_liv, d.pa, d.no_detmvt, e.date_ent AS date, e.flag_type, c.pm, c.no_critmod, e.no_magasin, d.no_article, e.no_fournisseur ");
                requete.Append("FROM detmvt AS d ");
                requete.Append("LEFT JOIN ligmvt AS l ON(l.no_ligmvt = d.no_ligmvt) ");
                requete.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
                requete.Append("LEFT JOIN critmod AS c ON(l.no_critmod = c.no_critmod) ");
                // Receipts here use a wider flag_type bound than the discount queries, so the
                // replay can include receipts that were not part of the discount total.
                requete.AppendFormat("WHERE e.date_ent >= '{0}' AND e.flag_type < '{1}' ", StringSQL.FormatSQLDate(_DateDeb),256);
                if (listeArticle.Count != 0) requete.AppendFormat("AND (d.no_article IN({0}) ", StringSQL.GenerationIN(listeArticle));
                else requete.Append("AND (");
                // Worked example of the filter text: with both kinds of keys it reads "AND
                // (d.no_article IN(..) OR (l.no_critmod IN(..) AND e.no_magasin IN(..)))". With
                // only Pm keys it reads "AND (d.no_article IN(..) )". With only other keys it
                // reads "AND ((l.no_critmod IN(..) AND e.no_magasin IN(..)))".
                if (listeCritmod.Count != 0 && listeMagasin.Count != 0 && listeArticle.Count != 0) requete.Append("OR ");
                else if (listeCritmod.Count != 0 && listeMagasin.Count != 0) requete.Append("");
                else requete.Append(") ");
                if (listeCritmod.Count != 0 && listeMagasin.Count != 0) requete.AppendFormat("(l.no_critmod IN({0}) AND e.no_magasin IN({1}))) ", StringSQL.GenerationIN(listeCritmod), StringSQL.GenerationIN(listeMagasin));
                requete.Append(" UNION ");
                // Incoming side: quantity qt_t priced at pac in store no_magasinc. The supplier
                // column is NULL because only receipts are compared with the supplier.
                requete.Append("SELECT '2' AS code , d.qt_t, d.pac, d.no_dettra, e.date_ent AS date, 0, c.pm, c.no_critmod, l.no_magasinc, d.no_articlec, NULL ");
                requete.Append("FROM dettra AS d ");
                requete.Append("LEFT JOIN ligtra AS l ON(l.no_ligtra = d.no_ligtra) ");
                requete.Append("LEFT JOIN enttra AS e ON(e.no_enttra = l.no_enttra) ");
                requete.Append("LEFT JOIN critmod AS c ON(l.no_critmod = c.no_critmod) ");
                requete.AppendFormat("WHERE e.date_ent >= '{0}' ", StringSQL.FormatSQLDate(_DateDeb));
                if (listeArticle.Count != 0) requete.AppendFormat("AND (d.no_articlec IN({0}) ", StringSQL.GenerationIN(listeArticle));
                else requete.Append("AND (");
                if (listeCritmod.Count != 0 && listeMagasin.Count != 0 && listeArticle.Count != 0) requete.Append("OR ");
                else if (listeCritmod.Count != 0 && listeMagasin.Count != 0) requete.Append("");
                else requete.Append(") ");
                if (listeCritmod.Count != 0 && listeMagasin.Count != 0) requete.AppendFormat("(l.no_critmod IN({0}) AND l.no_magasinc IN({1}))) ", StringSQL.GenerationIN(listeCritmod), StringSQL.GenerationIN(listeMagasin));
                requete.Append(" UNION ");
                // Outgoing side: the same transfer lines priced at pad in store no_magasind.
                requete.Append("SELECT '1' AS code , d.qt_t, d.pad, d.no_dettra, e.date_ent AS date, 0, c.pm, c.no_critmod, l.no_magasind, d.no_articled, NULL ");
                requete.Append("FROM dettra AS d ");
                requete.Append("LEFT JOIN ligtra AS l ON(l.no_ligtra = d.no_ligtra) ");
                requete.Append("LEFT JOIN enttra AS e ON(e.no_enttra = l.no_enttra) ");
                requete.Append("LEFT JOIN critmod AS c ON(l.no_critmod = c.no_critmod) ");
                requete.AppendFormat("WHERE e.date_ent >= '{0}' ", StringSQL.FormatSQLDate(_DateDeb));
                if (listeArticle.Count != 0) requete.AppendFormat("AND (d.no_articled IN({0}) ", StringSQL.GenerationIN(listeArticle));
                else requete.Append("AND (");
                if (listeCritmod.Count != 0 && listeMagasin.Count != 0 && listeArticle.Count != 0) requete.Append("OR ");
                else if (listeCritmod.Count != 0 && listeMagasin.Count != 0) requete.Append("");
                else requete.Append(") ");
                if (listeCritmod.Count != 0 && listeMagasin.Count != 0) requete.AppendFormat("(l.no_critmod IN({0}) AND l.no_magasind IN({1}))) ", StringSQL.GenerationIN(listeCritmod), StringSQL.GenerationIN(listeMagasin));
                requete.Append(" UNION ");
                // Sales with maj = 2, priced at pamp and dated by date_vte. Their critmod comes
                // from the sale detail rather than the line.
                requete.Append("SELECT '3' AS code , d.qt_vte, d.pamp, d.no_detvte, e.date_vte AS date, 0, c.pm, c.no_critmod, e.no_magasin, d.no_article, NULL ");
                requete.Append("FROM detvte AS d ");
                requete.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) ");
                requete.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
                requete.Append("LEFT JOIN critmod AS c ON(d.no_critmod = c.no_critmod) ");
                requete.AppendFormat("WHERE e.date_vte >= '{0}' AND d.maj = 2 ", StringSQL.FormatSQLDate(_DateDeb));
                if (listeArticle.Count != 0) requete.AppendFormat("AND (d.no_article IN({0})", StringSQL.GenerationIN(listeArticle));
                else requete.Append("AND (");
                if (listeCritmod.Count != 0 && listeMagasin.Count != 0 && listeArticle.Count != 0) requete.Append("OR ");
                else if (listeCritmod.Count != 0 && listeMagasin.Count != 0) requete.Append("");
                else requete.Append(") ");
                if (listeCritmod.Count != 0 && listeMagasin.Count != 0) requete.AppendFormat("(d.no_critmod IN({0}) AND e.no_magasin IN({1}))) ", StringSQL.GenerationIN(listeCritmod), StringSQL.GenerationIN(listeMagasin));
                // Rows are sorted by date, and within one date as receipts '0', outgoing transfers
                // '1', incoming transfers '2', then sales '3'. The running stock is built in that
                // single timeline.
                requete.Append(") ORDER BY date, code");

                Lecteur = new SQLDirectReader(Pool, requete.ToString());
                Lecteur.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();

                        _ModifPamp ModifPamp = new _ModifPamp();
                        ModifPamp.Pm = SqlDataResult.DataReader.GetBoolean(6);
                        ModifPamp.No_CritMod = SqlDataResult.DataReader.GetString(7);
                        ModifPamp.No_Magasin = SqlDataResult.DataReader.GetString(8);
                        ModifPamp.No_Article = SqlDataResult.DataReader.GetString(9);

                        // The IN lists match critmods and stores independently, so a pairing that
                        // is not a collected key can come back. Such rows are skipped by the
                        // lookup below.
                        string cle = ModifPamp.Cle();

                        // From here ModifPamp is the shared dictionary entry, so Stock, Valeur and
                        // Pamp accumulate across rows in date order.
                        if (dicListeCalCul.ContainsKey(cle)) ModifPamp = dicListeCalCul[cle];
                        else continue;
                        
                        string Code = SqlDataResult.DataReader.GetString(0);
                        int qt_liv = SqlDataResult.DataReader.GetInt32(1);
                        decimal Pa = SqlDataResult.DataReader.GetDecimal(2);
                        // Rounded to the user's decimal count. Example: Pa 10.555, coef 0.9, two
                        // decimals gives 9.50 (9.4995 rounded).
                        decimal NouveauPa = Math.Round(Pa * coef, _UserParam.Comportement.TailleDecimal);
                        DateTime Date = SqlDataResult.DataReader.GetDateTime(4);

                        InstructionUpdate insUpdate = null;

                        switch (Code)
                        {
                            #region 0 : entmvt
                            case "0":
                                // Only this supplier's receipts from the key's first discounted
                                // date up to _DateFin are repriced. Other receipts go into the
                                // value at their old price.
                                if (Date <= _DateFin && Date >= ModifPamp.Date && SqlDataResult.DataReader.GetString(10) == _No_Fournisseur)
                                {
                                    insUpdate = new InstructionUpdate("detmvt", new Field[] { new Field("pa", NouveauPa) }, SqlDataResult.DataReader.GetString(3));
                                    ins.Add(insUpdate);
                                    // Example: a key starts at Stock 5 and Valeur 50. A receipt of
                                    // 5 units at Pa 10 with coef 0.9 adds 45, giving Stock 10,
                                    // Valeur 95 and Pamp 9.5.
                                    ModifPamp.Valeur += Pa * coef * qt_liv;
                                }
                                else ModifPamp.Valeur += Pa * qt_liv;
                                ModifPamp.Stock += qt_liv;
                                // When stock returns to 0, Pamp keeps its last value. The transfer
                                // and sale cases below fall back to it in that situation.
                                if (ModifPamp.Stock != 0) ModifPamp.Pamp = Math.Round(ModifPamp.Valeur / ModifPamp.Stock, 4);
                                break;
                            #endregion

                            #region 2 : Livraison - magasinC
                            case "2":
                                // NouveauPa is the running average before this row is added. A
                                // zero stock falls back to the last Pamp so no division by zero
                                // occurs.
                                if (ModifPamp.Stock == 0) NouveauPa = Math.Round(ModifPamp.Pamp, 4);
                                else NouveauPa = Math.Round(ModifPamp.Valeur / ModifPamp.Stock, 4);
                                // The transfer's pac is rewritten only for keys reached by this
                                // supplier's receipts, and only from the key's earliest discounted
                                // date onward.
                                if (ModifPamp.Liv && Date >= ModifPamp.Date)
                                {
                                    insUpdate = new InstructionUpdate("dettra", new Field[] { new Field("pac", NouveauPa) }, SqlDataResult.DataReader.GetString(3));
                                    ins.Add(insUpdate);
                                    // The value grows by the old pac times coef, not by the
                                    // NouveauPa written to the row.
                                    ModifPamp.Valeur += Pa * coef * qt_liv;
                                }
                                else ModifPamp.Valeur += Pa * qt_liv;
                                ModifPamp.Stock += qt_liv;
                                if (ModifPamp.Stock != 0) ModifPamp.Pamp = Math.Round(ModifPamp.Valeur / ModifPamp.Stock, 4);
                                break;
                            #endregion

                            #region 1 : Livraison - magasinD
                            case "1":
                                if (ModifPamp.Stock == 0) NouveauPa = Math.Round(ModifPamp.Pamp, 4);
                                else NouveauPa = Math.Round(ModifPamp.Valeur / ModifPamp.Stock, 4);
                                // Same rule as the receiving side: only keys with Liv, from their
                                // earliest discounted date, get pad rewritten.
                                if (ModifPamp.Liv && Date >= ModifPamp.Date)
                                {
                                    ModifPamp.Valeur -= Pa * coef * qt_liv;
                                    insUpdate = new InstructionUpdate("dettra", new Field[] { new Field("pad", NouveauPa) }, SqlDataResult.DataReader.GetString(3));
                                    ins.Add(insUpdate);
                                }
                                else ModifPamp.Valeur -= Pa * qt_liv;
                                // Outgoing quantities lower Stock and Valeur but leave Pamp as it
                                // was. Only receipts and incoming transfers recompute it.
                                ModifPamp.Stock -= qt_liv;
                                break;
                            #endregion

                            #region 3 : DetailVente
                            case "3":
                                if (ModifPamp.Stock == 0) NouveauPa = Math.Round(ModifPamp.Pamp, 4);
                                else NouveauPa = Math.Round(ModifPamp.Valeur / ModifPamp.Stock, 4);

                                // Every matched sale gets the running average as its pamp,
                                // regardless of Liv or date. Removing units at the average keeps
                                // Valeur / Stock unchanged apart from rounding.
                                insUpdate = new InstructionUpdate("detvte", new Field[] { new Field("pamp", NouveauPa) }, SqlDataResult.DataReader.GetString(3));
                                ModifPamp.Valeur -= NouveauPa * qt_liv;
                                ModifPamp.Stock -= qt_liv;
                                ins.Add(insUpdate);
                                break;
                            #endregion
                        }
                    }
                };
                Lecteur.Execute(Traitement);

                // Writes the final running average of each key to the article table. Keys whose
                // Pamp stayed 0 are left untouched.
                foreach (_ModifPamp ModifPamp in dicListeCalCul.Values)
                {
                    if (ModifPamp.Pamp != 0)
                    {
                        // Keys with Pm update the article row by its number. Other keys go through
                        // a conditional update built from the critmod and store of the key.
                        if (ModifPamp.Pm) ins.Add(new InstructionUpdate("article", new Field[] { new Field("pamp", ModifPamp.Pamp) }, ModifPamp.No_Article));
                        else ins.Add(new InstructionUpdateWithCondition("article", new Field[] { new Field("pamp", ModifPamp.Pamp) }, "no_critmod = {0} AND no_magasin = {1}", new Field("no_critmod", ModifPamp.No_CritMod), new Field("no_article", ModifPamp.No_Magasin)));
                    }
                }
                #endregion
            }
            catch (Exception e)
            {
                // Logs each exception in the inner-exception chain with its source and stack
                // trace. Newlines become <br/> so the text renders as HTML in the log.
                do
                {
                    _LogWriter.Add(e.Message.Replace("\n", "<br/>") + "<br/><br/><i>" + e.Source.Replace("\n", "<br/>") + e.StackTrace.Replace("\n", "<br/>") + "</i>", Typeligne.Erreur);
                    e = e.InnerException;
                }
                while (e != null);

                // Rethrows the exception that was first caught, with its original stack.
                // Reassigning e in the loop above does not change what is rethrown.
                throw;
            }

            // Reached only when the replay finished. The log's instructions always come after all
            // price updates.
            ins.Add(_LogWriter.InstructionsWrite());
            return ins;
        }

        /// <summary>
        /// Rewinds one key to its state at _DateDeb. It starts from the current stock and value in
        /// article, then undoes every movement dated from _DateDeb onward: sales and outgoing
        /// transfers are added back, receipts and incoming transfers are taken away.
        /// </summary>
        private void _CalculPampArriere(_ModifPamp ModifPamp, ProgressTraitment Traitement, ISqlConnectionsPool Pool, out int Mouvement, out int Stock, out decimal Valeur)
        {
            int mouvement = 0;
            int stock = 0;
            decimal valeur = 0;

            StringBuilder requete;

            requete = new StringBuilder();
            // Keys without Pm sum every article row with the key's critmod and store. Keys with Pm
            // use the article row of the key's article.
            requete.Append("SELECT SUM(a.stock), SUM(a.pamp * a.stock)");
            requete.Append("FROM article AS a ");
            requete.AppendFormat("WHERE ", StringSQL.FormatSQLDate(_DateDeb));
            if (!ModifPamp.Pm) requete.AppendFormat("a.no_critmod = '{0}' AND a.no_magasin = '{1}'", EchapperSQL(ModifPamp.No_CritMod), EchapperSQL(ModifPamp.No_Magasin));
            else requete.AppendFormat("a.no_article = '{0}'", EchapperSQL(ModifPamp.No_Article));

            var Lecteur = new SQLDirectReader(Pool, requete.ToString());
            Lecteur.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    Reader.CancelCheck();
                    if (SqlDataResult.DataReader.IsDBNull(0)) continue;
                    // Assigned rather than added, because this aggregate yields a single row. A
                    // NULL sum (no article row) leaves stock and value at 0.
                    stock = SqlDataResult.DataReader.GetInt32(0);
                    valeur = SqlDataResult.DataReader.GetDecimal(1);
                }
            };
            Lecteur.Execute(Traitement);

            requete = new StringBuilder();

            // Sold quantities and their value at the sale's pamp are added back. Example: current
            // stock 20 with value 200, plus 8 sold at 10, gives 28 and 280.
            requete.Append("SELECT SUM(d.qt_vte), SUM(d.pamp * d.qt_vte)");
            requete.Append("FROM detvte AS d ");
            requete.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
            requete.AppendFormat("WHERE d.maj = 2 AND d.date_vte >= '{0}' AND ", StringSQL.FormatSQLDate(_DateDeb));
            if (!ModifPamp.Pm) requete.AppendFormat("d.no_critmod = '{0}' AND a.no_magasin = '{1}'", EchapperSQL(ModifPamp.No_CritMod), EchapperSQL(ModifPamp.No_Magasin));
            else requete.AppendFormat("d.no_article = '{0}'", EchapperSQL(ModifPamp.No_Article));

            Lecteur = new SQLDirectReader(Pool, requete.ToString());
            Lecteur.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    // Counts each row read from the four movement queries, including rows whose
                    // sum is NULL.
                    mouvement++;
                    Reader.CancelCheck();
                    if (SqlDataResult.DataReader.IsDBNull(0)) continue;
                    stock += SqlDataResult.DataReader.GetInt32(0);
                    valeur += SqlDataResult.DataReader.GetDecimal(1);
                }
            };
            Lecteur.Execute(Traitement);

            requete = new StringBuilder();
            // Receipts since _DateDeb are taken away. Continuing the example, 10 units worth 95
            // leave 18 and 185.
            requete.Append("SELECT SUM(d.qt_liv), SUM(d.pa * d.qt_liv)");
            requete.Append("FROM detmvt AS d ");
            requete.Append("LEFT JOIN ligmvt AS l ON(l.no_ligmvt = d.no_ligmvt) ");
            requete.Append("LEFT JOIN entmvt AS e ON(l.no_entmvt = e.no_entmvt) ");
            requete.AppendFormat("WHERE d.flag_type < '{1}' AND e.date_ent >= '{0}' AND ", StringSQL.FormatSQLDate(_DateDeb),256);
            if (!ModifPamp.Pm) requete.AppendFormat("l.no_critmod = '{0}' AND e.no_magasin = '{1}'", EchapperSQL(ModifPamp.No_CritMod), EchapperSQL(ModifPamp.No_Magasin));
            else requete.AppendFormat("d.no_article = '{0}'", EchapperSQL(ModifPamp.No_Article));

            Lecteur = new SQLDirectReader(Pool, requete.ToString());
            Lecteur.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    mouvement++;
                    Reader.CancelCheck();
                    if (SqlDataResult.DataReader.IsDBNull(0)) continue;
                    stock -= SqlDataResult.DataReader.GetInt32(0);
                    valeur -= SqlDataResult.DataReader.GetDecimal(1);
                }
            };
            Lecteur.Execute(Traitement);

            requete = new StringBuilder();
            // Incoming transfers are taken away at their pac, matched on the receiving store or
            // article.
            requete.Append("SELECT SUM(d.qt_t), SUM(d.pac * d.qt_t)");
            requete.Append("FROM dettra AS d ");
            requete.Append("LEFT JOIN ligtra AS l ON(l.no_ligtra = d.no_ligtra) ");
            requete.Append("LEFT JOIN enttra AS e ON(l.no_enttra = e.no_enttra) ");
            requete.AppendFormat("WHERE e.date_ent >= '{0}' AND ", StringSQL.FormatSQLDate(_DateDeb), 256);
            if (!ModifPamp.Pm) requete.AppendFormat("l.no_critmod = '{0}' AND l.no_magasinc = '{1}'", EchapperSQL(ModifPamp.No_CritMod), EchapperSQL(ModifPamp.No_Magasin));
            else requete.AppendFormat("d.no_articlec = '{0}'", EchapperSQL(ModifPamp.No_Article));

            Lecteur = new SQLDirectReader(Pool, requete.ToString());
            Lecteur.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    mouvement++;
                    Reader.CancelCheck();
                    if (SqlDataResult.DataReader.IsDBNull(0)) continue;
                    stock -= SqlDataResult.DataReader.GetInt32(0);
                    valeur -= SqlDataResult.DataReader.GetDecimal(1);
                }
            };
            Lecteur.Execute(Traitement);

            requete = new StringBuilder();
            // Outgoing transfers are added back at their pad, matched on the sending store or
            // article.
            requete.Append("SELECT SUM(d.qt_t), SUM(d.pad * d.qt_t)");
            requete.Append("FROM dettra AS d ");
            requete.Append("LEFT JOIN ligtra AS l ON(l.no_ligtra = d.no_ligtra) ");
            requete.Append("LEFT JOIN enttra AS e ON(l.no_enttra = e.no_enttra) ");
            requete.AppendFormat("WHERE e.date_ent >= '{0}' AND ", StringSQL.FormatSQLDate(_DateDeb), 256);
            if (!ModifPamp.Pm) requete.AppendFormat("l.no_critmod = '{0}' AND l.no_magasind = '{1}'", EchapperSQL(ModifPamp.No_CritMod), EchapperSQL(ModifPamp.No_Magasin));
            else requete.AppendFormat("d.no_articled = '{0}'", EchapperSQL(ModifPamp.No_Article));

            Lecteur = new SQLDirectReader(Pool, requete.ToString());
            Lecteur.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read())
                {
                    mouvement++;
                    Reader.CancelCheck();
                    if (SqlDataResult.DataReader.IsDBNull(0)) continue;
                    stock += SqlDataResult.DataReader.GetInt32(0);
                    valeur += SqlDataResult.DataReader.GetDecimal(1);
                }
            };
            Lecteur.Execute(Traitement);

            // The caller passes the key's own fields as these out arguments, so the results land
            // directly on the dictionary entry.
            Mouvement = mouvement;
            Stock = stock;
            Valeur = valeur;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal. A null input
        /// returns null, which string.Format renders as nothing.
        /// </summary>
        private static string EchapperSQL(string Valeur)
        {
            if (Valeur == null) return null;
            return Valeur.Replace("'", "''");
        }

        #endregion

        #region classe privée

        /// <summary>
        /// One entry per key, holding what identifies the key and the running stock, value and
        /// average that the replay updates in place.
        /// </summary>
        private class _ModifPamp
        {
            public string No_CritMod = "";
            public bool Pm = false;
            public string No_Article = "";
            public string No_Magasin = "";
            /// <summary>
            /// Date of the first row that created the entry, which is the earliest such row because
            /// every feeding query is sorted by date.
            /// </summary>
            public DateTime Date;
            /// <summary>
            /// Starting values come from _CalculPampArriere. The replay then adds or removes
            /// quantities row by row.
            /// </summary>
            public int Stock = 0;
            public decimal Valeur = 0;
            /// <summary>
            /// Last computed Valeur / Stock, rounded to 4 decimals. It stays 0 for a key whose
            /// stock never became nonzero after a receipt or incoming transfer.
            /// </summary>
            public decimal Pamp = 0;
            public int Mouvement = 0;
            /// <summary>
            /// True only when the key first came from this supplier's receipts. It gates the
            /// repricing of transfers.
            /// </summary>
            public bool Liv = false;


            /// <summary>
            /// Keys with Pm include the article, so each article is its own key. Other keys group
            /// by critmod and store. Example: critmod C, store M, article A gives "C-M-A" with Pm,
            /// else "C-M".
            /// </summary>
            public string Cle()
            {
                string Resultat = "";
                if (Pm) Resultat = string.Format("{0}-{1}-{2}", No_CritMod, No_Magasin, No_Article);
                else Resultat = string.Format("{0}-{1}", No_CritMod, No_Magasin);
                return Resultat;
            }

            /// <summary>
            /// Distinct critmods of the entries without Pm, in first-seen order. The dictionary
            /// serves only as a set.
            /// </summary>
            public static List<string> ListCritmod(IEnumerable<_ModifPamp> ModifPamps)
            {
                Dictionary<string, bool> dicListe = new Dictionary<string, bool>();
                List<string> resultat = new List<string>();

                foreach (_ModifPamp ModifPamp in ModifPamps)
                {
                    if (!ModifPamp.Pm)
                    {
                        if (!dicListe.ContainsKey(ModifPamp.No_CritMod))
                        {
                            dicListe.Add(ModifPamp.No_CritMod, true);
                            resultat.Add(ModifPamp.No_CritMod);
                        }
                    }
                }
                return resultat;
            }
            /// <summary>
            /// Distinct articles of the entries with Pm, in first-seen order.
            /// </summary>
            public static List<string> ListArticle(IEnumerable<_ModifPamp> ModifPamps)
            {
                Dictionary<string, bool> dicListe = new Dictionary<string, bool>();
                List<string> resultat = new List<string>();

                foreach (_ModifPamp ModifPamp in ModifPamps)
                {
                    if (ModifPamp.Pm)
                    {
                        if (!dicListe.ContainsKey(ModifPamp.No_Article))
                        {
                            dicListe.Add(ModifPamp.No_Article, true);
                            resultat.Add(ModifPamp.No_Article);
                        }
                    }
                }
                return resultat;
            }
            /// <summary>
            /// Distinct stores of the entries without Pm, in first-seen order. It is used with
            /// ListCritmod to filter the replay query.
            /// </summary>
            public static List<string> ListMagasin(IEnumerable<_ModifPamp> ModifPamps)
            {
                Dictionary<string, bool> dicListe = new Dictionary<string, bool>();
                List<string> resultat = new List<string>();

                foreach (_ModifPamp ModifPamp in ModifPamps)
                {
                    if (!ModifPamp.Pm)
                    {
                        if (!dicListe.ContainsKey(ModifPamp.No_Magasin))
                        {
                            dicListe.Add(ModifPamp.No_Magasin, true);
                            resultat.Add(ModifPamp.No_Magasin);
                        }
                    }
                }
                return resultat;
            }
        }
        #endregion

    }
}
