/*
 * Describes a named report and its arguments as an XML-serializable request, and produces its rows
 * either remotely or locally. Each Queries member carries an SQL template through
 * SqlQueryAttribute and a display text through Description, both with {0} placeholders filled from
 * Args. Query sends the serialized request over a replication stream and deserializes the
 * LiveResults found in the reply. ComputeLocally looks up the template, quotes the arguments, sets
 * planner limits on the daemon's pool and reads every row as an array of strings. Both paths
 * return the same LiveResults shape: a list of string rows in SELECT column order.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;

using TemplateObjet;
using RepClient;
using RepGestionSQL;

using NetworkLayer.Comm;

namespace RepGestionBase.Utilitaires
{
    public class LiveQuery : SerializableXml<LiveQuery>
    {
        /// <summary>
        /// ComputeLocally needs a SqlQueryAttribute on the member and throws NotSupportedException
        /// without one. ToString reads the Description. In both texts, {0} is replaced by Args[0].
        /// </summary>
        public enum Queries
        {
            [SqlQuery("SELECT * FROM article WHERE no_magasin = '{0}' AND no_article = '{0}'")]
            [Description("Stock pour la taille {0} et le magasin {0}")]
            StockTailleMagasin,
            /// <summary>
            /// Union of two branches for one member. The first takes achats rows that have no
            /// detvte link. The second takes sales detail reached through ligvte, then carte, then
            /// membre. A row is dropped when any joined quarantaine flag is nonzero: the COALESCE
            /// values are OR-ed bitwise and must equal 0. For example, 0 | NULL→0 | 1 gives 1, so
            /// the row is excluded.
            /// </summary>
            [Description("Achats du membre {0}")]
            [SqlQuery("SELECT mem.no_membre, mem.nom, mem.prenom, a.no_detvte, mod.no_critmod,a.date_vte,a.qt_vte,a.pv, a.pvt, m.t_symbole, sf.code_rfs,sf.libelle,m.code_magasin, m.nom,m.ville,m.t_nomsociete,a.libtaille,mod.code_modele,mod.niveau1,mod.niveau2,mod.niveau3, mod.niveau4,mod.libmod,mod.libcrit,mar.nom,a.caisse,COALESCE(a.n_debit, 0),MIN(c.code), v.code_vendeur, v.nom, v.prenom FROM achats AS a LEFT JOIN sous_famille AS sf ON (sf.no_sous_famille = a.no_sous_famille) LEFT JOIN detvte AS dv ON (a.no_detvte = dv.no_detvte) LEFT JOIN vendeur AS v ON(dv.no_vendeur = v.no_vendeur) LEFT JOIN modcrit AS mod ON (mod.no_modcrit = a.no_modcrit) LEFT JOIN magasin AS m ON (a.no_magasin = m.no_magasin) LEFT JOIN marque AS mar ON (a.no_marque = mar.no_marque) LEFT JOIN membre AS mem ON (a.no_membre = mem.no_membre) LEFT JOIN critcode AS cc ON(cc.no_libtaille = a.no_libtaille AND cc.no_critmod = mod.no_critmod) LEFT JOIN code AS c ON(cc.no_code = c.no_code) WHERE a.no_detvte IS NULL AND a.no_membre='{0}' AND (( COALESCE(a.quarantaine, 0) | COALESCE(sf.quarantaine, 0) | COALESCE(mod.quarantaine, 0) | COALESCE(m.quarantaine, 0) | COALESCE(mar.quarantaine, 0) | COALESCE(mem.quarantaine, 0) ) = 0) GROUP BY mem.no_membre, mem.nom, mem.prenom, a.no_detvte, mod.no_critmod, a.date_vte,a.qt_vte,a.pv, a.pvt, m.t_symbole,sf.code_rfs, sf.libelle,m.code_magasin, m.nom,m.ville,m.t_nomsociete,a.libtaille,mod.code_modele,mod.niveau1,mod.niveau2,mod.niveau3,mod.niveau4,mod.libmod,mod.libcrit, mar.nom,a.caisse,COALESCE(a.n_debit, 0), v.code_vendeur, v.nom, v.prenom, a.no_achats UNION SELECT mem.no_membre, mem.nom, mem.prenom, dv.no_detvte, cm.no_critmod,dv.date_vte,dv.qt_vte,dv.pv, dv.pvt, m.t_symbole,sf.code_rfs,sf.libelle,m.code_magasin, m.nom,m.ville,m.t_nomsociete,lt.libelle,mod.code_modele,n1.libelle,n2.libelle,n3.libelle, n4.libelle,mod.libelle,cm.libelle,mar.nom,ev.caisse, lv.n_debit ,MIN(dv.code), v.code_vendeur, v.nom, v.prenom FROM ligvte AS lv LEFT JOIN detvte AS dv ON (lv.no_ligvte=dv.no_ligvte) LEFT JOIN vendeur AS v ON(dv.no_vendeur = v.no_vendeur) LEFT JOIN sous_famille AS sf ON (sf.no_sous_famille = dv.no_sous_famille) LEFT JOIN critmod AS cm ON (dv.no_critmod=cm.no_critmod) RIGHT JOIN carte AS car ON (lv.no_carte=car.no_carte) LEFT JOIN membre AS mem ON (mem.no_membre=car.no_membre) LEFT JOIN entvte AS ev ON (ev.no_entvte=lv.no_entvte) LEFT JOIN magasin AS m ON (ev.no_magasin = m.no_magasin)  LEFT JOIN article AS art ON (art.no_article=dv.no_article) LEFT JOIN libtaille AS lt ON (art.no_libtaille=lt.no_libtaille) LEFT JOIN modele AS mod ON (mod.no_modele=cm.no_modele) LEFT JOIN marque AS mar ON (mar.no_marque=mod.no_marque) LEFT JOIN niveau1 AS n1 ON (cm.no_niveau1=n1.no_niveau1) LEFT JOIN niveau2 AS n2 ON (cm.no_niveau2=n2.no_niveau2) LEFT JOIN niveau3 AS n3 ON (cm.no_niveau3=n3.no_niveau3) LEFT JOIN niveau4 AS n4 ON (cm.no_niveau4=n4.no_niveau4) WHERE dv.no_detvte IS NOT NULL AND mem.no_membre='{0}' AND (( COALESCE(sf.quarantaine, 0) | COALESCE(mod.quarantaine, 0) | COALESCE(m.quarantaine, 0) | COALESCE(mar.quarantaine, 0) | COALESCE(mem.quarantaine, 0)) = 0) GROUP BY mem.no_membre, mem.nom, mem.prenom, dv.no_detvte, cm.no_critmod,dv.date_vte, dv.qt_vte,dv.pv,dv.pvt, m.t_symbole,sf.code_rfs,sf.libelle,m.code_magasin, m.nom,m.ville,m.t_nomsociete,lt.libelle,mod.code_modele, n1.libelle,n2.libelle,n3.libelle,n4.libelle,mod.libelle,cm.libelle,mar.nom,ev.caisse, lv.n_debit, v.code_vendeur, v.nom, v.prenom, lv.no_ligvte")]
            AchatsMembre,
            /// <summary>
            /// The first branch takes compte rows with no modreg link. The second takes modreg rows
            /// whose sale line's carte belongs to the member, and it uses 0 for no_compte. That
            /// branch filters only on mod.quarantaine = 0.
            /// </summary>
            [Description("Comptes du membre {0}")]
            [SqlQuery("SELECT c.date_vte,c.type_reg,r.libelle,c.rg, mag.t_symbole,mag.code_magasin, mag.nom,mag.ville,mag.t_nomsociete,cod.code,c.date_dif,c.caisse,COALESCE(c.n_debit, 0),m.nom,m.prenom, c.no_compte,m.no_membre, c.no_modreg FROM compte AS c LEFT JOIN magasin AS mag ON (mag.no_magasin = c.no_magasin) LEFT JOIN modreg AS mod ON (c.no_modreg = mod.no_modreg) LEFT JOIN reglement AS r ON  (r.no_reglement = c.no_reglement) LEFT JOIN bon AS b ON (b.no_bon = mod.no_bon) LEFT JOIN code AS cod ON (b.no_code = cod.no_code) LEFT JOIN membre AS m ON (c.no_membre = m.no_membre) WHERE c.no_membre='{0}' AND c.no_modreg IS NULL AND ((COALESCE(c.quarantaine, 0) | COALESCE(mag.quarantaine, 0) | COALESCE(mod.quarantaine, 0) | COALESCE(r.quarantaine, 0) | COALESCE(b.quarantaine, 0) | COALESCE(m.quarantaine, 0) ) = 0) UNION SELECT ev.date_vte, reg.type_reg, reg.libelle, mod.rg, mag.t_symbole, mag.code_magasin, mag.nom,mag.ville,mag.t_nomsociete, cod.code, mod.date_dif, ev.caisse, COALESCE(lv.n_debit, 0),m.nom,m.prenom, 0, m.no_membre, mod.no_modreg FROM modreg AS mod LEFT JOIN reglement AS reg ON (reg.no_reglement=mod.no_reglement) LEFT JOIN ligvte AS lv ON (lv.no_ligvte=mod.no_ligvte) LEFT JOIN bon AS b ON (b.no_bon=mod.no_bon) LEFT JOIN code AS cod ON (b.no_code=cod.no_code) LEFT JOIN entvte AS ev ON (ev.no_entvte=lv.no_entvte) LEFT JOIN carte AS c ON (lv.no_carte=c.no_carte) LEFT JOIN membre AS m ON (c.no_membre=m.no_membre) LEFT JOIN magasin AS mag ON (mag.no_magasin=ev.no_magasin) WHERE c.no_membre='{0}' AND mod.quarantaine=0")]
            ComptesMembre,
            /// <summary>
            /// Same columns and quarantaine filter as AchatsMembre. The member condition widens to
            /// every member whose no_familleclient matches one held by member {0}.
            /// </summary>
            [SqlQuery("SELECT mem.no_membre, mem.nom, mem.prenom, a.no_detvte, mod.no_critmod,a.date_vte,a.qt_vte,a.pv, a.pvt, m.t_symbole, sf.code_rfs,sf.libelle,m.code_magasin, m.nom,m.ville,m.t_nomsociete,a.libtaille,mod.code_modele,mod.niveau1,mod.niveau2,mod.niveau3, mod.niveau4,mod.libmod,mod.libcrit,mar.nom,a.caisse,COALESCE(a.n_debit, 0),MIN(c.code), v.code_vendeur, v.nom, v.prenom FROM achats AS a LEFT JOIN detvte AS dv ON (a.no_detvte = dv.no_detvte) LEFT JOIN vendeur AS v ON(dv.no_vendeur = v.no_vendeur) LEFT JOIN sous_famille AS sf ON (sf.no_sous_famille = a.no_sous_famille) LEFT JOIN modcrit AS mod ON (mod.no_modcrit = a.no_modcrit) LEFT JOIN magasin AS m ON (a.no_magasin = m.no_magasin) LEFT JOIN marque AS mar ON (a.no_marque = mar.no_marque) LEFT JOIN membre AS mem ON (a.no_membre = mem.no_membre) LEFT JOIN critcode AS cc ON(cc.no_libtaille = a.no_libtaille AND cc.no_critmod = mod.no_critmod) LEFT JOIN code AS c ON(cc.no_code = c.no_code) WHERE a.no_detvte IS NULL AND (a.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))) AND (( COALESCE(a.quarantaine, 0) | COALESCE(sf.quarantaine, 0) | COALESCE(mod.quarantaine, 0) | COALESCE(m.quarantaine, 0) | COALESCE(mar.quarantaine, 0) | COALESCE(mem.quarantaine, 0) ) = 0) GROUP BY mem.no_membre, mem.nom, mem.prenom, a.no_detvte, mod.no_critmod, a.date_vte,a.qt_vte,a.pv, a.pvt, m.t_symbole,sf.code_rfs, sf.libelle,m.code_magasin, m.nom,m.ville,m.t_nomsociete,a.libtaille,mod.code_modele,mod.niveau1,mod.niveau2,mod.niveau3,mod.niveau4,mod.libmod,mod.libcrit, mar.nom,a.caisse,COALESCE(a.n_debit, 0),a.no_achats, v.code_vendeur, v.nom, v.prenom UNION SELECT mem.no_membre, mem.nom, mem.prenom, dv.no_detvte, cm.no_critmod,dv.date_vte,dv.qt_vte,dv.pv, dv.pvt, m.t_symbole,sf.code_rfs,sf.libelle,m.code_magasin, m.nom,m.ville,m.t_nomsociete,lt.libelle,mod.code_modele,n1.libelle,n2.libelle,n3.libelle, n4.libelle,mod.libelle,cm.libelle,mar.nom,ev.caisse, lv.n_debit ,MIN(dv.code), v.code_vendeur, v.nom, v.prenom FROM ligvte AS lv LEFT JOIN detvte AS dv ON (lv.no_ligvte=dv.no_ligvte) LEFT JOIN vendeur AS v ON(dv.no_vendeur = v.no_vendeur) LEFT JOIN sous_famille AS sf ON (sf.no_sous_famille = dv.no_sous_famille) LEFT JOIN critmod AS cm ON (dv.no_critmod=cm.no_critmod) RIGHT JOIN carte AS car ON (lv.no_carte=car.no_carte) LEFT JOIN membre AS mem ON (mem.no_membre=car.no_membre) LEFT JOIN entvte AS ev ON (ev.no_entvte=lv.no_entvte) LEFT JOIN magasin AS m ON (ev.no_magasin = m.no_magasin) LEFT JOIN article AS art ON (art.no_article=dv.no_article) LEFT JOIN libtaille AS lt ON (art.no_libtaille=lt.no_libtaille) LEFT JOIN modele AS mod ON (mod.no_modele=cm.no_modele) LEFT JOIN marque AS mar ON (mar.no_marque=mod.no_marque) LEFT JOIN niveau1 AS n1 ON (cm.no_niveau1=n1.no_niveau1) LEFT JOIN niveau2 AS n2 ON (cm.no_niveau2=n2.no_niveau2) LEFT JOIN niveau3 AS n3 ON (cm.no_niveau3=n3.no_niveau3) LEFT JOIN niveau4 AS n4 ON (cm.no_niveau4=n4.no_niveau4) WHERE dv.no_detvte IS NOT NULL AND (mem.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))) AND (( COALESCE(sf.quarantaine, 0) | COALESCE(mod.quarantaine, 0) | COALESCE(m.quarantaine, 0) | COALESCE(mar.quarantaine, 0) | COALESCE(mem.quarantaine, 0)) = 0) GROUP BY mem.no_membre, mem.nom, mem.prenom, dv.no_detvte, cm.no_critmod,dv.date_vte, dv.qt_vte,dv.pv,dv.pvt, m.t_symbole,sf.code_rfs,sf.libelle,m.code_magasin, m.nom,m.ville,m.t_nomsociete,lt.libelle,mod.code_modele, n1.libelle,n2.libelle,n3.libelle,n4.libelle,mod.libelle,cm.libelle,mar.nom,ev.caisse, lv.n_debit, lv.no_ligvte, v.code_vendeur, v.nom, v.prenom")]
            [Description("Achats de la famille client avec le chef {0}")]
            AchatsFamilleClient,
            /// <summary>
            /// Same branches as ComptesMembre, applied to every member sharing a no_familleclient
            /// with member {0}.
            /// </summary>
            [SqlQuery("SELECT c.date_vte,c.type_reg,r.libelle,c.rg, mag.t_symbole,mag.code_magasin, mag.nom,mag.ville,mag.t_nomsociete,cod.code,c.date_dif,c.caisse,COALESCE(c.n_debit, 0),m.nom,m.prenom, c.no_compte,m.no_membre, c.no_modreg FROM compte AS c LEFT JOIN magasin AS mag ON (mag.no_magasin = c.no_magasin) LEFT JOIN modreg AS mod ON (c.no_modreg = mod.no_modreg) LEFT JOIN reglement AS r ON  (r.no_reglement = c.no_reglement) LEFT JOIN bon AS b ON (b.no_bon = mod.no_bon) LEFT JOIN code AS cod ON (b.no_code = cod.no_code) LEFT JOIN membre AS m ON (c.no_membre = m.no_membre) WHERE c.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}')) AND c.no_modreg IS NULL AND ((COALESCE(c.quarantaine, 0) | COALESCE(mag.quarantaine, 0) | COALESCE(mod.quarantaine, 0) | COALESCE(r.quarantaine, 0) | COALESCE(b.quarantaine, 0) | COALESCE(m.quarantaine, 0) ) = 0) UNION SELECT ev.date_vte, reg.type_reg, reg.libelle, mod.rg, mag.t_symbole, mag.code_magasin, mag.nom,mag.ville,mag.t_nomsociete, cod.code, mod.date_dif, ev.caisse, COALESCE(lv.n_debit, 0),m.nom,m.prenom, 0, m.no_membre, mod.no_modreg FROM modreg AS mod LEFT JOIN reglement AS reg ON  (reg.no_reglement=mod.no_reglement) LEFT JOIN ligvte AS lv ON (lv.no_ligvte=mod.no_ligvte) LEFT JOIN bon AS b ON (b.no_bon=mod.no_bon) LEFT JOIN code AS cod ON (b.no_code=cod.no_code) LEFT JOIN entvte AS ev ON (ev.no_entvte=lv.no_entvte) LEFT JOIN magasin AS mag ON (mag.no_magasin=ev.no_magasin) LEFT JOIN carte AS c ON (lv.no_carte=c.no_carte) LEFT JOIN membre AS m ON (c.no_membre=m.no_membre) WHERE c.no_membre IN (SELECT m1.no_membre FROM membre AS m1 WHERE m1.no_familleclient IN(SELECT a1.no_familleclient FROM membre AS a1 WHERE a1.no_membre = '{0}'))  AND mod.quarantaine=0")]
            [Description("Comptes de la famille client avec le chef {0}")]
            ComptesFamilleClient,
            /// <summary>
            /// Gives one row per store and size with stock and cde. date1er is the earliest
            /// delivery date among order lines for that article that still have quantity
            /// outstanding (qt_cde - qt_liv - qt_ann &gt; 0) and belong to non-quarantined orders.
            /// Rows are sorted by store code, then by size order.
            /// </summary>
            [Description("Stock et commandes du critmod {0}")]
            [SqlQuery("SELECT m.code_magasin, m.nom, m.ville, m.nomsociete, a.stock, a.cde, (SELECT MIN(l.date_liv) FROM detcde AS d LEFT JOIN ligcde AS l ON(d.no_ligcde = l.no_ligcde) LEFT JOIN entcde AS e ON (l.no_entcde = e.no_entcde) WHERE d.no_article = a.no_article AND e.quarantaine = 0 AND (d.qt_cde - d.qt_liv - d.qt_ann) > 0) AS date1er, lt.libelle, lt.no_libtaille, m.no_magasin, lt.ordre FROM article AS a LEFT JOIN libtaille AS lt ON (a.no_libtaille = lt.no_libtaille) LEFT JOIN magasin AS m ON(a.no_magasin= m.no_magasin) WHERE a.no_critmod ='{0}' GROUP BY a.stock, a.cde, lt.ordre, lt.libelle, lt.no_libtaille, a.no_magasin, m.code_magasin, m.nom, m.ville, m.nomsociete, m.no_magasin,  a.no_article ORDER BY m.code_magasin, lt.ordre")]
            StockCdeCritMod,
        };

        public LiveQuery() { }
        /// <summary>
        /// The parameterless constructor leaves TypeRequete at its first member,
        /// StockTailleMagasin, and Args null. This one lets callers list the arguments inline.
        /// </summary>
        public LiveQuery(Queries TypeRequete, params string[] Args)
        {
            this.TypeRequete = TypeRequete;
            this.Args = Args;
        }

        public Queries TypeRequete;
        public string[] Args;

        /// <summary>
        /// Holds the SQL template of a Queries member. ComputeLocally fills its placeholders with
        /// string.Format, so a literal brace in the SQL would have to be doubled.
        /// </summary>
        public class SqlQueryAttribute : Attribute
        {
            public SqlQueryAttribute(string Query)
            {
                SqlQuery = Query;
            }
            public string SqlQuery;
        }

        /// <summary>
        /// The answer depends only on the daemon's IsTLR flag, not on this request's query type or
        /// arguments.
        /// </summary>
        public bool IsInformationOn(ReplicationDaemon Replicateur)
        {
            return Replicateur.IsTLR;
        }

        /// <summary>
        /// Sends this request as XML under the LIVEQUERY keyword and reads the results from the
        /// StrErr field of the reply; a reply other than OK is thrown as its error.
        /// </summary>
        public LiveResults Query(ProgressTraitment LiveTraitment, RepStream Replicateur)
        {

            // The whole request, query type and arguments, travels as XML, so the other side can
            // rebuild it and run its own lookup.
            RepMessage _Message = Replicateur.Send(LiveTraitment, TALDABEXPacket.BuildQuery("LIVEQUERY", ToXml()));
            if (_Message.AnswerCode != RepClient.RepMessaging.RepProtocol.OK) throw _Message.GetException();
            return LiveResults.LoadFromXML(_Message.StrErr);

        }

        /// <summary>
        /// Runs the query on the local pool. An error (its inner exception when present) is thrown
        /// to the caller.
        /// </summary>
        public LiveResults ComputeLocally(ProgressTraitment ComputeTraitment, RepEnvironment RepEnv)
        {
            LiveResults resultats = new LiveResults();
            resultats.lignes = new List<string[]>();

            try
            {
                // Fetches the template attached to the current enum member. A member without one
                // is rejected before any SQL is built.
                SqlQueryAttribute _attr = (SqlQueryAttribute)EnumDescription.ReturnAttribute(typeof(SqlQueryAttribute), TypeRequete);
                if (_attr == null) throw new NotSupportedException();

                //****pour conserver ici une robustesse au niveau planification
                string query = _attr.SqlQuery.ToLower();
                // Splitting the query on "join" and "(select" yields one piece more than the
                // number of occurrences, and one is added on top. For example, 3 joins and no
                // subselect give 4 pieces, so nbrJoin is 5. Max(8, 5) then keeps the limits at 8,
                // while 11 joins would raise them to 13.
                int nbrJoin = 0;
                foreach(string slink in query.Split(new string[]{"union"},StringSplitOptions.None))
                    nbrJoin = Math.Max(nbrJoin,query.Split(new string[]{ "join","(select"}, StringSplitOptions.None).Length+1);

                // Doubles single quotes in each argument so it stays inside its quoted '{0}'
                // literal. For example, O'Brien becomes O''Brien. Null arguments stay null, and a
                // null Args stays null.
                string[] safeArgs = Args == null ? null : Array.ConvertAll(Args, arg => arg == null ? null : arg.Replace("'", "''"));

                // These are PostgreSQL planner settings sent ahead of the report with indices 0 to
                // 3. geqo_threshold is fixed at 12. The collapse limits are raised to the join
                // count so the planner may reorder every join of a long query.
                SQLDirectReader reader = new SQLDirectReader(RepEnv.Daemon.SqlPool,
                 new SQLQuery(0, "SET geqo_threshold = " + 12),
                 new SQLQuery(1, "SET join_collapse_limit = " + Math.Max(8,nbrJoin)),
                 new SQLQuery(2, "SET from_collapse_limit = " + Math.Max(8, nbrJoin)),
                 new SQLQuery(3, string.Format(_attr.SqlQuery, safeArgs)));
                // Each row becomes a new string array sized to the column count, filled by
                // GetValue(i).ToString(), so a NULL column becomes an empty string. When no row
                // comes back, the result is an empty list, not null.
                reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        resultats.lignes.Add(new string[SqlDataResult.DataReader.FieldCount]);
                        for (int i = 0; i < SqlDataResult.DataReader.FieldCount; i++)
                            resultats.lignes[resultats.lignes.Count - 1][i] = SqlDataResult.DataReader.GetValue(i).ToString();
                    }
                };
                //****pour conserver ici une robustesse au niveau planification
                reader.RawTraitement += delegate(SQLDirectReader Reader)
                {
                    RepEnv.Daemon.SqlPool.RestaureOptimisation(Reader.SQLConnection);
                };
                reader.Execute(ComputeTraitment);
            }
            catch (Exception e)
            {
                // Unwraps one level of InnerException so the caller sees the underlying error
                // rather than its wrapper. The error is then thrown again.
                if (e.InnerException != null) e = e.InnerException;
                throw e;
            }

            return resultats;
        }

        public override string ToString()
        {
            // Fills the Description text of the current member with Args. For example,
            // AchatsMembre with Args {"42"} gives "Achats du membre 42".
            return string.Format(EnumDescription.ReturnDescription(TypeRequete), Args);
        }

        /// <summary>
        /// The result exchanged by both paths and serialized to XML for the remote reply. Each
        /// entry of lignes is one row whose values follow the SELECT column order of the template.
        /// </summary>
        public class LiveResults : SerializableXml<LiveResults>
        {
            public List<string[]> lignes;
        }
    }
}
