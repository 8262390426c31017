/*
 * Periodically scans the active stock alerts on a worker thread, flags articles whose sales since
 * an alert's date cross that alert's threshold, and mails the new lines. EntryPoint is meant to be
 * called repeatedly: it counts calls and starts one background scan once the count reaches the
 * IntervalleVerifAlertesStock user parameter, and never while the previous scan's thread is still
 * set. The scan first loads every live row of alerte into a dictionary. For each alert it then
 * deletes its alerte_article rows for articles now outside its filter, queries matching articles
 * with their summed sales, and inserts or re-enables alerte_article rows that trip the threshold.
 * One mail is sent per alert that produced any.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using System.Text;

using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using LoadResources;
using Filters;
using TemplateObjet;
using norroZo;
using norroZo.IMail;
using norroZo.IMail;
using RepGestionSQL;

namespace norteRo.StockMini
{
    /// <summary>
    /// One row of the alerte table as read by the scan; every field except jours is overwritten
    /// from the reader, so the date default only applies to instances built elsewhere.
    /// </summary>
    class Alerte
    {
        public TypeAlerte type;
        public ParamsAlerte param;
        public DateTime date = DateTime.Now;
        public string XmlFilter = "";
        public string libelle = "";
        public int jours = 0;
    }
    
	/// <summary>
	/// Owned by a ReplicationDaemon, which supplies the environment, the SQL pool and the mail
	/// context for each scan.
	/// </summary>
	public class ScanStockIdealAlerts
	{
		ReplicationDaemon _ParentDaemon = null;
		ProgressTraitment _Traitment = null;
		/// <summary>
		/// Number of EntryPoint calls since the last scan was launched; it is reset to 0 each time
		/// the interval is reached, even if a scan is still running and none is started.
		/// </summary>
		int _NbTicks = 0;
		/// <summary>
		/// Non-null while a scan thread is running; the thread clears it itself in its outer
		/// finally, so a crash inside the scan does not block later ticks.
		/// </summary>
		Thread _Thread = null;
		
		public ScanStockIdealAlerts(ProgressTraitment Traitment, ReplicationDaemon ParentDaemon)
		{
			this._ParentDaemon = ParentDaemon;
			this._Traitment = Traitment;
		}

		/// <summary>
		/// A fresh environment is created on every call so that a change to the interval user
		/// parameter is picked up on the next tick. Example: with IntervalleVerifAlertesStock = 5,
		/// calls 1 to 4 only count and call 5 resets the counter and launches the scan; a parameter
		/// of 0 or 1 launches on every call.
		/// </summary>
		public void EntryPoint()
		{
            RepEnvironment repEnv = this._ParentDaemon.CreateEnvironment();
            /*Ne pas lancer de traitement si on a déjà mis le thread à jour de verif des alertes archivée en base */
			this._NbTicks += 1;
			if ((this._NbTicks <= 0) || (this._NbTicks >= repEnv.UserParams.GetInt32("IntervalleVerifAlertesStock")))
			{
				this._NbTicks = 0;

				if (this._Thread == null)
				{
					this._Thread = new Thread(
                        delegate()
					{
						// Parcourir la table alerte pour obtenir la liste des alertes
						try
						{
                            // One pooled connection is held for the whole scan and handed back by
                            // Delock in the inner finally, whatever the scan throws.
                            IDbConnection SqlConnection = repEnv.Daemon.SqlPool.GetConnection(this._Traitment);
                            try
                            {
                                // Keyed by no_alerte, so the per-alert loop below can look up the
                                // alert's type and parameters again from inside the row callbacks.
                                Dictionary<string, Alerte> dicoAlertes = new Dictionary<string, Alerte>();
                                List<string> listeAlertes = new List<string>();

                                // An alert is live while not quarantined and either unlimited
                                // (nb_jours = 0) or within its window. Example: date of 1 March
                                // with nb_jours = 10 stays live through 11 March.
                                string sqlAlerte = "SELECT a.no_alerte, a.date, a.filtre, a.nb_jours, a.type_alerte, " +
                                    "a.valeur, a.libelle FROM alerte AS a WHERE a.quarantaine = 0 " +
                                    " AND (a.date + a.nb_jours >= current_date OR a.nb_jours = 0)";
                                /*Pour chaque alerte */
                                SQLDirectReader deleteReader = new SQLDirectReader(SqlConnection, sqlAlerte);
                                // The callback reads columns by position, so the column order of
                                // sqlAlerte must stay in step with these GetX indices; valeur
                                // (column 5) holds the ParamsAlerte XML with the type-dependent
                                // coefficient.
                                deleteReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                {
                                    while (SqlDataResult.DataReader.Read())
                                    {
                                        _Traitment.CancelCheck();

                                        Alerte derniereAlerte = new Alerte();
                                        derniereAlerte.date = SqlDataResult.DataReader.GetDateTime(1);
                                        derniereAlerte.XmlFilter = SqlDataResult.DataReader.GetString(2);
                                        derniereAlerte.jours = SqlDataResult.DataReader.GetInt32(3);
                                        derniereAlerte.type = (TypeAlerte)SqlDataResult.DataReader.GetInt32(4);
                                        derniereAlerte.param = ParamsAlerte.LoadFromXML(SqlDataResult.DataReader.GetString(5));
                                        derniereAlerte.libelle = SqlDataResult.DataReader.GetString(6);
                                        // Dictionary.Add throws on a repeated key, which would end
                                        // the whole scan.
                                        dicoAlertes.Add(SqlDataResult.DataReader.GetString(0), derniereAlerte);
                                    }
                                };
                                // All alerts are read before any is processed, so later queries on
                                // the same connection do not overlap this reader.
                                deleteReader.Execute(_Traitment);

                                foreach (KeyValuePair<string, Alerte> kvp in dicoAlertes)
                                {
                                    string no_alerte = kvp.Key;
                                    listeAlertes.Clear();
                                    StringBuilder sqlFilter = new StringBuilder();
                                    sqlFilter.Append("SELECT SUM(dv.qt_vte), a.no_article, a.stock, aa.no_alerte_article, m.code_modele, lt.libelle, mag.nom ");
                                    sqlFilter.Append("FROM article AS a ");
                                    // Only the sales counted here feed the SUM in column 0; the
                                    // sqlDel query below joins detvte without these date and maj
                                    // conditions.
                                    sqlFilter.AppendFormat("LEFT JOIN detvte AS dv ON (a.no_article = dv.no_article AND dv.date_vte > '{0}' AND dv.maj = 2) ", DalvaFen.StringSQL.FormatSQLDate(kvp.Value.date));
                                    sqlFilter.Append("LEFT JOIN critmod AS c ON (a.no_critmod = c.no_critmod) ");
                                    sqlFilter.Append("LEFT JOIN modele AS m ON (c.no_modele = m.no_modele) ");
                                    // The alert number is quoted with doubled apostrophes, so a
                                    // quote in the key cannot break the string literal.
                                    sqlFilter.AppendFormat("LEFT JOIN alerte_article AS aa ON (a.no_article = aa.no_article AND aa.no_alerte = '{0}') ", kvp.Key.Replace("'", "''"));
                                    sqlFilter.Append("LEFT JOIN libtaille AS lt ON (a.no_libtaille = lt.no_libtaille) ");
                                    sqlFilter.Append("LEFT JOIN magasin AS mag ON (a.no_magasin = mag.no_magasin) ");

                                    // The filter component is given this query's FROM and JOIN
                                    // part and then the alert's XML filter; the resulting
                                    // SQLFilter is reused by both the selection query and the
                                    // deletion query.
                                    FilterComponent Filter = new UserFilterComponent(new SqlDirectConnection(repEnv.Daemon.SqlPool, SqlConnection), repEnv.UserParams, "");
                                    Filter.FilterQuery(sqlFilter.ToString());
                                    Filter.XMLFilter = kvp.Value.XmlFilter;

                                    sqlFilter.Append("WHERE (COALESCE(aa.enAlerte, false) = false) ");
                                    // Only sales after the alert's own date with maj = 2 are
                                    // counted (in the detvte join above; a sales alert needs one of
                                    // them), and only for articles not already flagged enAlerte for
                                    // this alert.
                                    if (kvp.Value.type == TypeAlerte.PourcentVentesStock)
                                        sqlFilter.Append(" AND dv.no_detvte IS NOT NULL ");
                                    if (Filter.SQLFilter != "")
                                    {
                                        sqlFilter.Append(" AND ");
                                        sqlFilter.Append(Filter.SQLFilter);
                                    }
                                    // One row per article, with the sales summed over its matching
                                    // detvte rows.
                                    sqlFilter.Append(" GROUP BY aa.no_alerte, a.no_article, a.stock, aa.no_alerte_article, m.code_modele, lt.libelle, mag.nom");

                                    /*--Gestion de la suppression des Alertes */
                                    /*Des alertes enAlertes qui ne correspondent plus aux filtres */
                                    StringBuilder sqlDel = new StringBuilder("SELECT DISTINCT no_alerte_article FROM alerte_article AS aa ");
                                    // Selects this alert's alerte_article rows whose article no
                                    // longer satisfies the alert's filter; with an empty filter
                                    // the condition is true, so only rows whose article is absent
                                    // from article are selected.
                                    sqlDel.Append("WHERE aa.no_article NOT IN (SELECT a.no_article FROM article AS a ");
                                    sqlDel.Append("LEFT JOIN detvte AS dv ON (a.no_article = dv.no_article) ");
                                    sqlDel.Append("LEFT JOIN critmod AS c ON (a.no_critmod = c.no_critmod) ");
                                    sqlDel.Append("LEFT JOIN modele AS m ON (c.no_modele = m.no_modele) ");
                                    sqlDel.Append("LEFT JOIN libtaille AS lt ON (a.no_libtaille = lt.no_libtaille) ");
                                    sqlDel.Append("LEFT JOIN magasin AS mag ON (a.no_magasin = mag.no_magasin) ");
                                    sqlDel.AppendFormat("WHERE {0}) AND aa.no_alerte = {1}", Filter.SQLFilter != "" ? Filter.SQLFilter : "true", no_alerte);

                                    List<string> noAlerteArtADel = new List<string>();

                                    SQLDirectReader setFalseReader = new SQLDirectReader(repEnv.Daemon.SqlPool, sqlDel.ToString());
                                    setFalseReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                    {
                                        while (SqlDataResult.DataReader.Read())
                                        {
                                            noAlerteArtADel.Add(SqlDataResult.DataReader.GetString(0));
                                        }
                                    };
                                    setFalseReader.Execute(_Traitment);

                                    Instructions updateAlertes = new Instructions();
                                    foreach (string noAlerteArt in noAlerteArtADel)
                                    {
                                        // Deletions are sent in batches of 30: the batch is
                                        // flushed as soon as it holds more than 29. Example: 65
                                        // rows give operations of 30, 30 and then 5.
                                        updateAlertes.Add(new InstructionDelete("alerte_article", noAlerteArt));
                                        if (updateAlertes.Count > 29)
                                        {
                                            Operation myOp = new Operation();
                                            myOp.Instructions.Add(updateAlertes);
                                            myOp.TraitementOperation(_Traitment, repEnv, SqlConnection);

                                            updateAlertes = new Instructions();
                                        }
                                    }

                                    // Flushes the last partial batch; nothing is sent when there
                                    // was nothing to delete.
                                    if (updateAlertes.Count > 0)
                                    {
                                        Operation myOp = new Operation();
                                        myOp.Instructions.Add(updateAlertes);
                                        myOp.TraitementOperation(_Traitment, repEnv, SqlConnection);
                                    }

                                    // Both field sets are built once per alert and stamped with
                                    // the time the article query starts, so every row flagged by
                                    // one alert gets the same date_debut.
                                    Instructions instructionsAlertes = new Instructions();
                                    Fields champsUpdate = new Fields();
                                    champsUpdate.Add(new Field("enAlerte", true));
                                    champsUpdate.Add(new Field("date_debut", DalvaFen.StringSQL.FormatSQLDateTime(DateTime.Now)));
                                    Fields champsInsert = new Fields();
                                    champsInsert.Add(new Field("no_alerte", kvp.Key));
                                    champsInsert.Add(new Field("date_debut", DalvaFen.StringSQL.FormatSQLDateTime(DateTime.Now)));
                                    champsInsert.Add(new Field("enAlerte", true));

                                    // This reader, like the deletion reader, takes its own
                                    // connection from the pool rather than the held SqlConnection.
                                    SQLDirectReader reader = new SQLDirectReader(repEnv.Daemon.SqlPool, sqlFilter.ToString());
                                    /*Pour chaque article de chaque alerte */
                                    reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                    {
                                        while (SqlDataResult.DataReader.Read())
                                        {
                                            _Traitment.CancelCheck();

                                            // Sum of the qualifying sales since the alert's date
                                            // (column 0 of the GROUP BY query).
                                            int qte = SqlDataResult.DataReader.GetInt32(0);
                                            string no_article = SqlDataResult.DataReader.GetString(1);
                                            // Stock is rebuilt as it stood before those sales by
                                            // adding them back to the current stock. Example:
                                            // current stock 8 with 12 sold gives 20.
                                            int stock = SqlDataResult.DataReader.GetInt32(2) + qte;
                                            // A null here means the article has no alerte_article
                                            // row for this alert yet, so an insert is queued;
                                            // otherwise the existing row, which the WHERE clause
                                            // limits to enAlerte false, is switched back on.
                                            string noAlerteArt = SqlDataResult.DataReader.IsDBNull(3) ? null : SqlDataResult.DataReader.GetString(3);

                                            // champsInsert is shared by every row of this alert: each
                                            // row replaces its no_article field, and each insert copies
                                            // the fields it is given.
                                            champsInsert.Add(new Field("no_article", no_article));
                                            switch (dicoAlertes[no_alerte].type)
                                            {
                                                case TypeAlerte.PourcentVentesStock:
                                                    // Triggers when sales exceed the coefficient share
                                                    // of the rebuilt stock. Example: 12 sold, stock 20
                                                    // and coefficient 0.5 give 12 > 10, so the article
                                                    // is flagged.
                                                    if (qte > dicoAlertes[no_alerte].param.Coefficient * stock)
                                                    {
                                                        listeAlertes.Add(string.Format("Une alerte de type '{0}' a étée déclenchée sur le modèle {1} de taille {2} pour le magasin {3}.", kvp.Value.libelle, SqlDataResult.DataReader.GetString(4), SqlDataResult.DataReader.GetString(5), SqlDataResult.DataReader.GetString(6)));
                                                        if (noAlerteArt == null)
                                                            instructionsAlertes.Add(new InstructionInsert("alerte_article", champsInsert));
                                                        else
                                                            instructionsAlertes.Add(new InstructionUpdate("alerte_article", champsUpdate, noAlerteArt));
                                                    }
                                                    break;
                                                case TypeAlerte.PourcentNonVentesStock:
                                                    // Slow-seller alerts are not evaluated on the
                                                    // alert's own start day, only from the following day
                                                    // on.
                                                    if (DateTime.Today > dicoAlertes[no_alerte].date.Date)
                                                    {
                                                        // Triggers when sales stay under the coefficient
                                                        // share. Example: 2 sold, rebuilt stock 20 and
                                                        // coefficient 0.2 give 2 < 4, so the article is
                                                        // flagged.
                                                        if (qte < dicoAlertes[no_alerte].param.Coefficient * stock)
                                                        {
                                                            listeAlertes.Add(string.Format("Une alerte de type '{0}' a étée déclenchée sur le modèle {1} de taille {2} pour le magasin {3}.", kvp.Value.libelle, SqlDataResult.DataReader.GetString(4), SqlDataResult.DataReader.GetString(5), SqlDataResult.DataReader.GetString(6)));
                                                            if (noAlerteArt == null)
                                                                instructionsAlertes.Add(new InstructionInsert("alerte_article", champsInsert));
                                                            else
                                                                instructionsAlertes.Add(new InstructionUpdate("alerte_article", champsUpdate, noAlerteArt));
                                                        }
                                                    }
                                                    break;
                                                default:
                                                    // Any other type value stops the whole scan,
                                                    // including the remaining alerts; the finally blocks
                                                    // still release the connection and clear _Thread.
                                                    throw new NotImplementedException("Type d'alerte inconnu");
                                            }
                                        }    
                                    };
                                    reader.Execute(_Traitment);

                                    // The mail is sent only when this alert queued at least one
                                    // instruction. listeAlertes is cleared for each alert, so each
                                    // mail lists only the lines of this alert.
                                    if (instructionsAlertes.Count > 0)
                                    {
                                        // All inserts and updates for this alert are applied in
                                        // one operation before the mail is built, so the mail only
                                        // goes out after they have been sent.
                                        Operation myOp2 = new Operation();
                                        myOp2.Instructions.Add(instructionsAlertes);
                                        myOp2.TraitementOperation(_Traitment, repEnv, SqlConnection);

                                        ContexteReplicateur context = new ContexteReplicateur(_Traitment, _ParentDaemon.CreateEnvironment(), SqlConnection);
                                        MetierMsg mail = new MetierMsg(LoadPack.ProductName, LoadPack.Translate("Alertes de stock"));
                                        mail.AppendLine(LoadPack.Translate("Bonjour,"));
                                        mail.AppendLine("");
                                        mail.AppendLine(LoadPack.Translate("Vous recevez ce message pour vous prévenir que de nouvelles alertes de stock ont étées déclenchées dont voici la liste :"));
                                        foreach (string txt in listeAlertes)
                                            mail.AppendLine(txt);
                                        mail.AppendLine(LoadPack.StringFormat("Si vous ne souhaitez plus recevoir ce type de message désabonnez vous de la liste '{0}'", EnumDescription.ReturnDescription(TypeInfoSyst.StockAlerts)));
                                        // Sent to the StockAlerts system list, which is also the
                                        // list named in the unsubscribe line.
                                        mail.SystemSend(context, TypeInfoSyst.StockAlerts);
                                    }
                                }
                            }
                            finally
                            {
                                repEnv.Daemon.SqlPool.Delock(SqlConnection);
                            }
						}
						finally
						{
							// Cleared last so that EntryPoint can start a new scan only after this
							// one has fully ended or failed.
							this._Thread = null;							
						}
					});
					this._Thread.Start();
				}
			}
		}
	}
}
