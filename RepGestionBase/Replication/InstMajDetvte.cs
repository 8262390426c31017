/*
 * Applies one sale-detail row (a detvte record keyed by no_detvte) to the local stock figures.
 * _WriteSql reads the row joined to its article, model, size labels and sale header, then takes
 * one path: mark the row for recalculation, move it to the fallback sous-famille, queue it on a
 * shared correction structure, or add its quantity to the article's sold counters and stamp the
 * detail row. Stock and sold-quantity checks either let the updates through with a warning when
 * Negatif is set, or cancel both updates and log the problem. Messages go to a LogWriter created
 * on first use.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Xml.Serialization;
using logger;
using RepGestionBase.Utilitaire;
using DalvaFen;
using TemplateObjet.ParamsControl;
using LoadResources;

namespace RepGestionBase.Replication
{
    /// <summary>
    /// Builds its statements inside _WriteSql instead of exposing a single query; _SqlQuery only
    /// throws.
    /// </summary>
    public class InstMajDetvte : InstructionIU, InstLog
    {
        /// <summary>
        /// Not serialized. It stays null until a caller assigns a writer or the first log message
        /// creates one, so a caller can pass in a shared writer to collect this instruction's
        /// messages together with others.
        /// </summary>
        [XmlIgnore]
        public LogWriter LogWriter
        {
            get
            {
                return _LogWriter;
            }
            set
            {
                _LogWriter = value;
            }
        }

        /// <summary>
        /// When true, sales and returns that push stock or sold counts below zero are still applied
        /// and only logged as warnings; when false they are cancelled. The DefaultValue lets
        /// XmlSerializer omit the attribute while it is false.
        /// </summary>
        [System.ComponentModel.DefaultValue(false), XmlAttribute("Negatif")]
        public bool Negatif = false;

        /// <summary>
        /// Fallback sous-famille number, serialized as attribute No_RFS. An empty string disables
        /// the fallback, so rows with an unknown code or a missing model code are only logged
        /// instead of being rewritten.
        /// </summary>
        [XmlAttribute("No_RFS")]
        public string No_Sous_Famille = "";


        /// <summary>
        /// Correction structure supplied by the caller and shared across instructions; when
        /// auto-correction applies, _WriteSql appends to its lists instead of writing SQL. Null
        /// disables auto-correction.
        /// </summary>
        [NonSerialized, XmlIgnore]
        internal MAJJournee.StuctureCorrection _StuctureCorrection = null;

        [NonSerialized, XmlIgnore]
        private LogWriter _LogWriter = null;


        /// <summary>
        /// Parameterless constructor needed by XmlSerializer to rebuild the instruction from XML.
        /// </summary>
        public InstMajDetvte()
            : base()
        {
        }


        /// <summary>
        /// Targets the detvte table with one key field, no_detvte, which _WriteSql reads back from
        /// _Fields to filter the SELECT and every UPDATE.
        /// </summary>
        public InstMajDetvte(string No_Interne)
            : base("detvte", new Field[] { new Field("no_detvte", No_Interne) })
        {
        }


        /// <summary>
        /// Each log helper creates the writer on first use, so messages are kept even when no
        /// writer was assigned; the three helpers differ only in the line type.
        /// </summary>
        private void _LogWarning(string msg)
        {
            if (_LogWriter == null)
                _LogWriter = new LogWriter();
            _LogWriter.Add(msg, Typeligne.Warning);
        }


        private void _LogErreur(string msg)
        {
            if (_LogWriter == null)
                _LogWriter = new LogWriter();
            _LogWriter.Add(msg, Typeligne.Erreur);
        }


        private void _LogInformation(string msg)
        {
            if (_LogWriter == null)
                _LogWriter = new LogWriter();
            _LogWriter.Add(msg, Typeligne.Information);
        }


        /// <summary>
        /// Escapes a value for a single-quoted SQL literal by doubling apostrophes, e.g. O'Brien
        /// becomes O''Brien; a null object gives an empty string through Convert.ToString.
        /// </summary>
        private static string _SqlValeur(object valeur)
        {
            return Convert.ToString(valeur).Replace("'", "''");
        }


        /// <summary>
        /// Always throws, because this instruction composes its statements in _WriteSql.
        /// </summary>
        protected internal override string _SqlQuery()
        {
            throw new Exception("The method or operation is not implemented.");
        }


        /// <summary>
        /// Reads the detail row, decides which updates to run, runs them on one command, then marks
        /// the instruction as a delete and adds its NoReturn. The NoReturn is added on every path
        /// that does not throw, including when no row is found or nothing is written.
        /// </summary>
        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            // _InitEnvironement runs before _Operation's connection is used below, and
            // _ChangeNumeroKey runs before no_detvte is read from _Fields.
            _InitEnvironement(Operation);
            NoReturn NoReturn = new NoReturn(this, Table);
            _ChangeNumeroKey();

            // _sqlQuery holds the article update and _sqlTemp the detail-row update; an empty
            // string means that statement is skipped.
            string _sqlQuery = "";
            string _sqlTemp = "";

            // One command serves the SELECT and both updates and is disposed at the end.
            using (IDbCommand Command = _Operation._SqlConnection.CreateCommand())
            {
            // Only the first returned row is used. Column 14 is the sale's code, 1 the article, 18
            // the model code, 22 the size label from the code criteria and 0 the maj state; {1}
            // adds the condition from ConditionCode.RetourWhereArticle on the code join. The LEFT
            // JOINs keep the detail row even when its article, model or code is missing, which the
            // null checks below detect.
            string _sqlDetVte = string.Format("SELECT DISTINCT d.maj, d.no_article, d.qt_vte, d.pv, d.pvt, a.stock, a.qvt, a.qvs, m.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, lt.libelle, d.code, e.date_vte, e.caisse, ma.code_magasin, d.no_critmod, l.n_debit, a.pamp, ma.no_magasin, cc.no_libtaille, d.no_detvte, lt.ordre, m.flag " +
                //0, 1               , 2       , 3  , 4   , 5      , 6    , 7    , 8          , 9        , 10       , 11       , 12       , 13        , 14    , 15      , 16    , 17     , 18          , 19       , 20   , 21    , 22    , 23              , 24       , 25              
                "FROM detvte AS d LEFT JOIN article AS a ON(d.no_article = a.no_article) LEFT JOIN critmod AS c ON(c.no_critmod = d.no_critmod) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) LEFT JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) LEFT JOIN magasin AS ma ON(ma.no_magasin = e.no_magasin) LEFT JOIN code AS co ON(co.code = d.code AND {1}) LEFT JOIN critcode AS cc ON(co.no_code = cc.no_code) LEFT JOIN libtaille AS lt ON(COALESCE(cc.no_libtaille, a.no_libtaille) = lt.no_libtaille) WHERE d.no_detvte = '{0}'", _SqlValeur(_Fields.ValeurChamp("no_detvte")), DalvaFen.ConditionCode.RetourWhereArticle("co"));
            Command.CommandText = _sqlDetVte;

            IDataReader DataReader = null;

            try
            {
                // The raw reader is wrapped in a conversion reader, and every typed getter below
                // goes through it.
                DataReader = new RepGestionSQL.SQLDataReaderConversion(Command.ExecuteReader());
                // When no detail row matches, no SQL is written.
                if (DataReader.Read())
                {
                    // A row without a code cannot be matched to stock, so it is only set to maj 2
                    // with the header's sale date from column 15.
                    if (DataReader.IsDBNull(14))
                    {
                        //il y a un soucis, pas de code on met qu'il faut recalculer
                        _sqlTemp = string.Format("UPDATE detvte SET maj = '{0}', date_vte = '{2}' WHERE no_detvte = '{1}'", 2, _SqlValeur(_Fields.ValeurChamp("no_detvte")), StringSQL.FormatSQLDate(DataReader.GetDateTime(15)));
                    }
                    else
                    {
                        //* 2 == Detvte a mettre à jour 
                        if (DataReader.IsDBNull(1) && (DataReader.IsDBNull(18) || DataReader.IsDBNull(22)))
                        {
                            //Erreur le code est inexistant dans la base, et le critmod est également inconnu
                            if (No_Sous_Famille != "")
                            {
                                // Reached when the article is null and either the model code (18)
                                // or the criteria size (22) is null. With a fallback sous-famille
                                // the row is rewritten to it with article, criteria and code
                                // cleared and pamp zeroed, and the change is logged as
                                // information; otherwise only a warning is written and no SQL
                                // runs.
                                string _logLine = "{1:d} [(MAG {2})] caisse {3} débit {4} : Le code [{0}] est inexistant. Le détail de la vente a été transformé en vente sous-famille";
                                // Placeholders: {0} the formatted code, {1} the sale date, {2}
                                // column 17, {3} column 16, and {4} column 19 formatted by PCode.
                                _logLine = LoadPack.StringFormat(_logLine, TemplateObjet.API.FormatString.FormatageCodeBarre(DataReader.GetString(14)), DataReader.GetDateTime(15), DataReader.GetInt32(17), DataReader.GetInt32(16), DalvaFen.ProcedureFormatage.PCode(_Operation._Environment.UserParams, DataReader.GetInt64(19)));
                                _sqlTemp = string.Format("UPDATE detvte SET maj = '{0}', no_sous_famille = '{2}', no_critmod = null, no_article = null, code = null, pamp = 0 WHERE no_detvte = '{1}'", 2, _SqlValeur(_Fields.ValeurChamp("no_detvte")), _SqlValeur(No_Sous_Famille));
                                _LogInformation(_logLine);
                            }
                            else
                            {
                                string _logLine = "{1:d} [(MAG {2})] caisse {3} débit {4} : Le code [{0}] est inexistant.";
                                _logLine = LoadPack.StringFormat(_logLine, TemplateObjet.API.FormatString.FormatageCodeBarre(DataReader.GetString(14)), DataReader.GetDateTime(15), DataReader.GetInt32(17), DataReader.GetInt32(16), DalvaFen.ProcedureFormatage.PCode(_Operation._Environment.UserParams, DataReader.GetInt64(19)));
                                _LogWarning(_logLine);
                            }
                        }
                        else if (DataReader.IsDBNull(1))
                        {
                            // Article null while model code and size are known. With
                            // auto-correction the instruction is queued for its store and a code
                            // to create is recorded; without it only a warning is logged. No SQL
                            // runs either way, so the row keeps its current maj.
                            if (_GetAutoCorrection())
                            {
                                string _logLine = "{1:d} [(MAG {2})] caisse {3} débit {4} : Le code [{0}] est inexistant dans ce magasin. Demande de transfert ou d'ajustment automatique demandé !";
                                _logLine = LoadPack.StringFormat(_logLine, TemplateObjet.API.FormatString.FormatageCodeBarre(DataReader.GetString(14)), DataReader.GetDateTime(15), DataReader.GetInt32(17), DataReader.GetInt32(16), DalvaFen.ProcedureFormatage.PCode(_Operation._Environment.UserParams, DataReader.GetInt64(19)));

                                // Column 21 keys ListARemettreAJour; each store gets its list on
                                // first use and this instruction is appended to it.
                                string no_magasin = DataReader.GetString(21);
                                if (!_StuctureCorrection.ListARemettreAJour.ContainsKey(no_magasin))
                                    _StuctureCorrection.ListARemettreAJour.Add(no_magasin, new List<InstMajDetvte>());
                                _StuctureCorrection.ListARemettreAJour[no_magasin].Add(this);

                                string _codeART = DataReader.GetString(22),
                                    _libelle = DataReader.GetString(18),
                                    _cle;
                                // Column 24 is the size label's order value, passed to InfoCode as
                                // the size.
                                int _caisse = DataReader.GetInt32(16),
                                    _qte = DataReader.GetInt32(2),
                                    _taille = DataReader.GetInt32(24);
                                decimal _pv = DataReader.GetDecimal(3),
                                    _pvt = DataReader.GetDecimal(4);
                                // Codes to create are grouped by columns 18, 21 and 22 joined with
                                // dashes, e.g. A12, 3 and 7 give key A12-3-7; another sale of the
                                // same key adds its quantity, so sales of 2 and 3 record 5.
                                _cle = _libelle + "-" + no_magasin + "-" + _codeART;
                                if (!_StuctureCorrection.ListCodeACreer.ContainsKey(_cle))
                                {
                                    _StuctureCorrection.ListCodeACreer.Add(_cle, new MAJJournee.InfoCode(_libelle, no_magasin, _codeART, _taille, _qte, _pv, _pvt));
                                }
                                else
                                    _StuctureCorrection.ListCodeACreer[_cle].Qte += _qte;


                                _LogInformation(_logLine);
                            }
                            else
                            {
                                string _logLine = "{1:d} [(MAG {2})] caisse {3} débit {4} : Le code [{0}] est inexistant dans ce magasin.";
                                _logLine = LoadPack.StringFormat(_logLine, TemplateObjet.API.FormatString.FormatageCodeBarre(DataReader.GetString(14)), DataReader.GetDateTime(15), DataReader.GetInt32(17), DataReader.GetInt32(16), DalvaFen.ProcedureFormatage.PCode(_Operation._Environment.UserParams, DataReader.GetInt64(19)));
                                _LogWarning(_logLine);
                            }
                        }
                        else if (DataReader.IsDBNull(18))
                        {
                            //Erreur il n y a pas de critmod
                            if (No_Sous_Famille != "")
                            {
                                // Article found but no model code: with a fallback sous-famille
                                // the row is rewritten as in the first case and logged as
                                // information, otherwise an error is logged and nothing is
                                // written.
                                string _logLine = "{0:d} [(MAG {1})] caisse {2} débit {3} : Erreur sur le numéro de critmod (0x1000034).";
                                _logLine = LoadPack.StringFormat(_logLine, DataReader.GetDateTime(15), DataReader.GetInt32(17), DataReader.GetInt32(16), DalvaFen.ProcedureFormatage.PCode(_Operation._Environment.UserParams, DataReader.GetInt64(19)));
                                _sqlTemp = string.Format("UPDATE detvte SET maj = '{0}', no_sous_famille = '{2}', no_critmod = null, no_article = null, code = null, pamp = 0 WHERE no_detvte = '{1}'", 2, _SqlValeur(_Fields.ValeurChamp("no_detvte")), _SqlValeur(No_Sous_Famille));

                                _LogInformation(_logLine);
                            }
                            else
                            {
                                string _logLine = "{0:d} [(MAG {1})] caisse {2} débit {3} : Erreur sur le numéro de critmod (0x1000034). Contacter votre revendeur";
                                _logLine = LoadPack.StringFormat(_logLine, DataReader.GetDateTime(15), DataReader.GetInt32(17), DataReader.GetInt32(16), DalvaFen.ProcedureFormatage.PCode(_Operation._Environment.UserParams, DataReader.GetInt64(19)));
                                _LogErreur(_logLine);
                            }
                        }
                        else if (DataReader.GetInt32(0) != 2)
                        {
                            // Only rows whose maj (column 0) is not already 2 reach the stock
                            // update, and the stamp below sets maj to 2, so a processed detail is
                            // not counted twice. The low four bits of the model flag (column 25)
                            // give the model type.
                            TypeModeles _flag = (TypeModeles)(DataReader.GetInt32(25) & 15);
                            int _qte = DataReader.GetInt32(2);
                            decimal _pv = DataReader.GetDecimal(3),
                                _pvt = DataReader.GetDecimal(4);
                            int _stock = DataReader.GetInt32(5),
                                _qvt = DataReader.GetInt32(6),
                                _qvs = DataReader.GetInt32(7);
                            string _no_article = DataReader.GetString(1);

                            string no_magasin = DataReader.GetString(21);
                            bool _solde = false;
                            // Extra SET fragment for the article update, empty unless the
                            // Vaisselle case below fills it.
                            string _sqlCount = "";

                            //cas quand le modele de stock vaisselle n'est pas totalement recu et que l'on veut vendre plus que ce que l'on a
                            if (_flag == TypeModeles.Vaisselle && _qte > 0 && _stock < _qte)
                            {
                                // A Vaisselle model selling more than its stock: the shortfall is
                                // added to qlv and _stock is raised to the sold quantity, so the
                                // insufficient-stock check below passes. E.g. stock 2 and quantity
                                // 5 add 3 to qlv and set _stock to 5.
                                if (_qte - _stock > 0) _sqlCount = string.Format(", qlv = qlv + '{0}'", _qte - _stock);
                                _stock = _qte;
                            }
                            // A sale is solde when its total is below unit price times quantity in
                            // absolute value. E.g. pv 10 and quantity 2: pvt 20 is a normal sale
                            // updating qvt only, pvt 15 is solde and also updates qvs. Absolute
                            // values make returns behave the same, so quantity -2 with pvt -20 is
                            // normal.
                            if (Math.Abs(_pv * _qte) <= Math.Abs(_pvt))
                            {
                                _sqlQuery = string.Format("UPDATE article SET qvt = qvt + '{0}'{2} WHERE no_article = '{1}'", _qte, _SqlValeur(_no_article), _sqlCount);
                                _solde = false;
                            }
                            else
                            {
                                _sqlQuery = string.Format("UPDATE article SET qvt = qvt + '{0}'{2}, qvs = qvs + '{0}' WHERE no_article = '{1}'", _qte, _SqlValeur(_no_article), _sqlCount);
                                _solde = true;
                            }

                            // The detail row is stamped with the article's current pamp (column
                            // 20), maj 2 and the header's sale date; it runs after the article
                            // update.
                            _sqlTemp = string.Format("UPDATE detvte SET pamp = '{0}', maj = '{1}', date_vte = '{3}' WHERE no_detvte = '{2}'", StringSQL.FormatSQLDecimal(DataReader.GetDecimal(20)), 2, _SqlValeur(_Fields.ValeurChamp("no_detvte")), StringSQL.FormatSQLDate(DataReader.GetDateTime(15)));


                            // Positive quantities are checked against stock; returns and zero
                            // quantities against the sold counts.
                            if (_qte > 0)
                            {
                                if (_stock < _qte)
                                {
                                    // Negatif keeps both updates and only warns, showing the
                                    // resulting stock, e.g. stock 1 and quantity 3 shows -2.
                                    if (Negatif)
                                    {
                                        string _logLine = "{4:d} [(MAG {5})] caisse {6} débit {7} : Le stock du modèle ({0} de la taille {1} [{3}]) est négatif <b>({2})</b>";
                                        _logLine = LoadPack.StringFormat(_logLine, TemplateObjet.API.FormatString.SansChaineVide("<b>" + TemplateObjet.API.FormatString.Style(DataReader.GetString(8).Trim()) + "</b>", TemplateObjet.API.FormatString.Style(DataReader.GetString(9)), TemplateObjet.API.FormatString.Style(DataReader.GetString(10)), TemplateObjet.API.FormatString.Style(DataReader.GetString(11)), TemplateObjet.API.FormatString.Style(DataReader.GetString(12))), DataReader.GetString(13).ToUpper(), _stock - _qte, TemplateObjet.API.FormatString.FormatageCodeBarre(DataReader.GetString(14)), DataReader.GetDateTime(15), DataReader.GetInt32(17), DataReader.GetInt32(16), DalvaFen.ProcedureFormatage.PCode(_Operation._Environment.UserParams, DataReader.GetInt64(19)));
                                        _LogWarning(_logLine);
                                    }
                                    else
                                    {

                                        // Without Negatif the sale is refused. With
                                        // auto-correction the instruction is queued for its store
                                        // and the quantity is added to the article's stock
                                        // request, e.g. refused sales of 2 and 4 request 6;
                                        // otherwise a warning is logged.
                                        string _logLine = "{4:d} [(MAG {5})] caisse {6} débit {7} : Le stock <b>({2})</b> du modèle ({0} de la taille {1} [{3}]) est insuffisant pour une vente de {8} pièces";
                                        _logLine = LoadPack.StringFormat(_logLine, TemplateObjet.API.FormatString.SansChaineVide("<b>" + TemplateObjet.API.FormatString.Style(DataReader.GetString(8).Trim()) + "</b>", TemplateObjet.API.FormatString.Style(DataReader.GetString(9)), TemplateObjet.API.FormatString.Style(DataReader.GetString(10)), TemplateObjet.API.FormatString.Style(DataReader.GetString(11)), TemplateObjet.API.FormatString.Style(DataReader.GetString(12))), DataReader.GetString(13).ToUpper(), _stock, TemplateObjet.API.FormatString.FormatageCodeBarre(DataReader.GetString(14)), DataReader.GetDateTime(15), DataReader.GetInt32(17), DataReader.GetInt32(16), DalvaFen.ProcedureFormatage.PCode(_Operation._Environment.UserParams, DataReader.GetInt64(19)), _qte);

                                        if (_GetAutoCorrection())
                                        {
                                            string no_magasin2 = DataReader.GetString(21);
                                            if (!_StuctureCorrection.ListARemettreAJour.ContainsKey(no_magasin2))
                                                _StuctureCorrection.ListARemettreAJour.Add(no_magasin2, new List<InstMajDetvte>());
                                            _StuctureCorrection.ListARemettreAJour[no_magasin2].Add(this);
                                            _LogInformation(_logLine);
                                            if (!_StuctureCorrection.ListArticleStock.ContainsKey(_no_article))
                                                _StuctureCorrection.ListArticleStock.Add(_no_article, new MAJJournee.InfoStock(_no_article, _qte));
                                            else
                                                _StuctureCorrection.ListArticleStock[_no_article].Qte += _qte;
                                        }
                                        else
                                            _LogWarning(_logLine);
                                        // Clearing both statements leaves the article counters and
                                        // the detail row untouched, including its maj.
                                        _sqlQuery = "";
                                        _sqlTemp = "";


                                    }
                                }
                            }
                            else if (_qte <= 0)
                            {
                                // A return larger than qvt fails this check, e.g. quantity -3 with
                                // qvt 1 since 1 < 3; with Negatif the warning shows 1 + (-3) = -2
                                // and the updates still run.
                                if (_qvt < Math.Abs(_qte))
                                {
                                    if (Negatif)
                                    {
                                        string _logLine = "{4:d} [(MAG {5})] caisse {6} débit {7} : Les ventes du modèle ({0} de la taille {1} [{3}]) sont négatives <b>({2})</b>";
                                        _logLine = LoadPack.StringFormat(_logLine, TemplateObjet.API.FormatString.SansChaineVide("<b>" + TemplateObjet.API.FormatString.Style(DataReader.GetString(8).Trim()) + "</b>", TemplateObjet.API.FormatString.Style(DataReader.GetString(9)), TemplateObjet.API.FormatString.Style(DataReader.GetString(10)), TemplateObjet.API.FormatString.Style(DataReader.GetString(11)), TemplateObjet.API.FormatString.Style(DataReader.GetString(12))), DataReader.GetString(13).ToUpper(), _qvt + _qte, TemplateObjet.API.FormatString.FormatageCodeBarre(DataReader.GetString(14)), DataReader.GetDateTime(15), DataReader.GetInt32(17), DataReader.GetInt32(16), DalvaFen.ProcedureFormatage.PCode(_Operation._Environment.UserParams, DataReader.GetInt64(19)));
                                        _LogWarning(_logLine);
                                    }
                                    else if (!_solde)
                                    {
                                        // Only non-solde returns are refused here; solde returns
                                        // go on to the qvs check below.
                                        string _logLine = "{4:d} [(MAG {5})] caisse {6} débit {7} : Les ventes <b>({2})</b> du modèle ({0} de la taille {1} [{3}]) sont insuffisant pour un retour de {8} pièces)";
                                        _logLine = LoadPack.StringFormat(_logLine, TemplateObjet.API.FormatString.SansChaineVide("<b>" + TemplateObjet.API.FormatString.Style(DataReader.GetString(8).Trim()) + "</b>", TemplateObjet.API.FormatString.Style(DataReader.GetString(9)), TemplateObjet.API.FormatString.Style(DataReader.GetString(10)), TemplateObjet.API.FormatString.Style(DataReader.GetString(11)), TemplateObjet.API.FormatString.Style(DataReader.GetString(12))), DataReader.GetString(13).ToUpper(), _qvt, TemplateObjet.API.FormatString.FormatageCodeBarre(DataReader.GetString(14)), DataReader.GetDateTime(15), DataReader.GetInt32(17), DataReader.GetInt32(16), DalvaFen.ProcedureFormatage.PCode(_Operation._Environment.UserParams, DataReader.GetInt64(19)), Math.Abs(_qte));
                                        // Auto-correction covers returns only when the structure's
                                        // Retour flag is set; the request records no stock and
                                        // adds the returned count to QteVte, e.g. -3 adds 3.
                                        if (_GetAutoCorrection() && _StuctureCorrection.Retour)
                                        {
                                            _LogInformation(_logLine);
                                            string no_magasin2 = DataReader.GetString(21);
                                            if (!_StuctureCorrection.ListARemettreAJour.ContainsKey(no_magasin2))
                                                _StuctureCorrection.ListARemettreAJour.Add(no_magasin2, new List<InstMajDetvte>());
                                            _StuctureCorrection.ListARemettreAJour[no_magasin2].Add(this);
                                            if (!_StuctureCorrection.ListArticleStock.ContainsKey(_no_article))
                                                _StuctureCorrection.ListArticleStock.Add(_no_article, new MAJJournee.InfoStock(_no_article, 0, -_qte));
                                            else
                                            {
                                                _StuctureCorrection.ListArticleStock[_no_article].Qte += 0;
                                                _StuctureCorrection.ListArticleStock[_no_article].QteVte -= _qte;
                                            }

                                        }
                                        else
                                            _LogWarning(_logLine);
                                        // A refused return clears both statements, as a refused
                                        // sale does.
                                        _sqlQuery = "";
                                        _sqlTemp = "";
                                    }
                                }
                                // Solde returns must also be covered by qvs, checked whether or
                                // not the qvt check passed.
                                if (_solde)
                                {
                                    if (_qvs < Math.Abs(_qte))
                                    {
                                        if (Negatif)
                                        {
                                            string _logLine = "{4:d} [(MAG {5})] caisse {6} débit {7} : Les ventes soldées du modèle ({0} de la taille {1} [{3}]) sont négatives <b>({2})</b>";
                                            _logLine = LoadPack.StringFormat(_logLine, TemplateObjet.API.FormatString.SansChaineVide("<b>" + TemplateObjet.API.FormatString.Style(DataReader.GetString(8).Trim()) + "</b>", TemplateObjet.API.FormatString.Style(DataReader.GetString(9)), TemplateObjet.API.FormatString.Style(DataReader.GetString(10)), TemplateObjet.API.FormatString.Style(DataReader.GetString(11)), TemplateObjet.API.FormatString.Style(DataReader.GetString(12))), DataReader.GetString(13).ToUpper(), _qvs + _qte, TemplateObjet.API.FormatString.FormatageCodeBarre(DataReader.GetString(14)), DataReader.GetDateTime(15), DataReader.GetInt32(17), DataReader.GetInt32(16), DalvaFen.ProcedureFormatage.PCode(_Operation._Environment.UserParams, DataReader.GetInt64(19)));
                                            _LogWarning(_logLine);
                                        }
                                        else
                                        {
                                            string _logLine = "{4:d} [(MAG {5})] caisse {6} débit {7} : Les ventes soldées <b>({2})</b> du modèle ({0} de la taille {1} [{3}]) sont insuffisant pour un retour soldé de {8} pièces";
                                            _logLine = LoadPack.StringFormat(_logLine, TemplateObjet.API.FormatString.SansChaineVide("<b>" + TemplateObjet.API.FormatString.Style(DataReader.GetString(8).Trim()) + "</b>", TemplateObjet.API.FormatString.Style(DataReader.GetString(9)), TemplateObjet.API.FormatString.Style(DataReader.GetString(10)), TemplateObjet.API.FormatString.Style(DataReader.GetString(11)), TemplateObjet.API.FormatString.Style(DataReader.GetString(12))), DataReader.GetString(13).ToUpper(), _qvs, TemplateObjet.API.FormatString.FormatageCodeBarre(DataReader.GetString(14)), DataReader.GetDateTime(15), DataReader.GetInt32(17), DataReader.GetInt32(16), DalvaFen.ProcedureFormatage.PCode(_Operation._Environment.UserParams, DataReader.GetInt64(19)), Math.Abs(_qte));
                                            // Same handling as the non-solde return, but the
                                            // returned count is added to both QteVte and QteVts.
                                            if (_GetAutoCorrection() && _StuctureCorrection.Retour)
                                            {
                                                _LogInformation(_logLine);
                                                string no_magasin2 = DataReader.GetString(21);
                                                if (!_StuctureCorrection.ListARemettreAJour.ContainsKey(no_magasin2))
                                                    _StuctureCorrection.ListARemettreAJour.Add(no_magasin2, new List<InstMajDetvte>());
                                                _StuctureCorrection.ListARemettreAJour[no_magasin2].Add(this);
                                                if (!_StuctureCorrection.ListArticleStock.ContainsKey(_no_article))
                                                    _StuctureCorrection.ListArticleStock.Add(_no_article, new MAJJournee.InfoStock(_no_article, 0, -_qte, -_qte));
                                                else
                                                {
                                                    _StuctureCorrection.ListArticleStock[_no_article].Qte += 0;
                                                    _StuctureCorrection.ListArticleStock[_no_article].QteVte -= _qte;
                                                    _StuctureCorrection.ListArticleStock[_no_article].QteVts -= _qte;
                                                }

                                            }
                                            else
                                                _LogWarning(_logLine);
                                            _sqlQuery = "";
                                            _sqlTemp = "";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Ex)
            {
                // Any exception raised while reading the row or building the statements is
                // rethrown as UEG_Exception with code 0x1000033 and the SELECT text.
                throw new UEG_Exception(Ex, 0x1000033, _sqlDetVte);
            }
            finally
            {
                // The reader is closed before the same command runs the updates, since an open
                // reader generally blocks further commands on its connection.
                if (DataReader != null) DataReader.Close();
                DataReader = null;
            }
            // The article update runs before the detail stamp. A statement that affects no row
            // throws; the inner UEG_Exception is caught and rewrapped with the failing SQL, so the
            // stamp never runs after a failed article update.
            if (_sqlQuery.Length > 0)
            {
                Command.CommandText = _sqlQuery;
                try
                {
                    if (Command.ExecuteNonQuery() < 1)
                        throw new UEG_Exception(0x1000035, "");
                }
                catch (Exception exception)
                {
                    throw new UEG_Exception(exception, 0x1000035, _sqlQuery);
                }
            }
            if (_sqlTemp.Length > 0)
            {
                Command.CommandText = _sqlTemp;
                try
                {
                    if (Command.ExecuteNonQuery() < 1)
                        throw new UEG_Exception(0x1000035, "");
                }
                catch (Exception exception)
                {
                    throw new UEG_Exception(exception, 0x1000035, _sqlTemp);
                }
            }
            }
            // Set on every path that completes, after any writes.
            TypeInstruction = TypeInstruction.Delete;
            NoReturns.Add(NoReturn);
        }

        /// <summary>
        /// Auto-correction applies only when a correction structure is attached and marked Actif.
        /// </summary>
        private bool _GetAutoCorrection()
        {
            return _StuctureCorrection != null && _StuctureCorrection.Actif;
        }
    }
}
