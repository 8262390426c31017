/*
 * Runs an end-of-season cleanup that marks database rows for deletion in four ordered passes and
 * writes a report of what was marked. Traitement first stores the progress handler, the
 * replication environment and the connection in fields. It then validates the chosen collections
 * through ControlCollection, which also derives the cutoff _WorkDate. For each pass it asks
 * _CalCulQuarantaine for table descriptions, turns them into instructions and sends each one to
 * the replicator through SendToReplicateur, after a per-table reader has collected names or counts
 * for the report. _Left and GetArticlesASupprimer build schema-driven SQL for the passes that need
 * reference checks.
 */
#region Using directives

using System;
using System.Text;
using System.Data;
using System.Collections.Generic;

using TemplateObjet.API;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Utilitaire;
using RepGestionBase.Replication;
using RepGestionSQL;
using LoadResources;
using logger;
using Filters;

#endregion

namespace solreVo
{
    /// <summary>
    /// Traitement de nettoyage de la base
    /// </summary>
    public class Clean
    {
        /// <summary>
        /// Public constant exposing the phase number of this treatment; nothing in this class reads
        /// it.
        /// </summary>
        public const int Phase = 3;

        // Propriété d'échange entre la base et l'appliquation
        TemplateObjet.ProgressTraitment _Traitment = null;
        /// <summary>
        /// Set by Traitement and read by SendToReplicateur, _CalCulQuarantaine, _Left and
        /// GetArticlesASupprimer to reach the SQL pool and its schema description.
        /// </summary>
        RepGestionBase.RepEnvironment _RepEnvironment = null;
        /// <summary>
        /// Connection shared by every reader and every replication call in this class; it is only
        /// assigned inside Traitement.
        /// </summary>
        IDbConnection _SqlConnection = null;
        /// <summary>
        /// Run parameters given to the constructor: which cleanups are enabled, their month
        /// thresholds, the collection list and the client filter XML.
        /// </summary>
        CronArgsTFS _DonneeTFS = null;
        /// <summary>
        /// Cutoff date for the article cleanup. It stays MinValue until ControlCollection sets it.
        /// Phase 1 reads it only inside the TraitementArticle block, which is the same condition
        /// under which ControlCollection computes it.
        /// </summary>
        DateTime _WorkDate = DateTime.MinValue;

        /// <summary>
        /// Base client query with its joins and no WHERE. Phase 2 wraps it as a subquery and
        /// appends the SQL produced by the user filter as its WHERE, so filter fields can refer to
        /// the m, sf and ad aliases.
        /// </summary>
        public static string QueryClient =
            "SELECT m.no_membre " +
            "FROM membre AS m " +
            "LEFT JOIN familleclient AS sf ON(m.no_familleclient = sf.no_familleclient) " +
            "LEFT JOIN adresses AS ad ON(ad.no_adresses = sf.no_adresses)";

        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="DonneeTFS">Paramètres de traitement</param>
        public Clean(CronArgsTFS DonneeTFS)
        {
            // Only stores the parameters; no connection or environment is available until
            // Traitement is called.
            _DonneeTFS = DonneeTFS;
        }

        /// <summary>
        /// Démarre le traitement
        /// </summary>
        /// <param name="Traitment">Gestionnaire des tâches</param>
        /// <param name="RepEnvironment">Environnement de reprise</param>
        /// <param name="SqlConnection">Connexion à la base</param>
        public void Traitement(TemplateObjet.ProgressTraitment Traitment, RepGestionBase.RepEnvironment RepEnvironment, IDbConnection SqlConnection)
        {
            // Serializes concurrent calls on the same instance, because Traitement overwrites the
            // shared fields that every helper method reads.
            lock (this)
            {

                //--> Création du rapport d'activité
                LogWriter journal;
                Instructions instructions;
                NoReturns rsNo;
                string no_log;

                // Paramétrage des propriétés protégées
                _Traitment = Traitment;
                // These assignments must come before ControlCollection and SendToReplicateur,
                // which read _SqlConnection, _Traitment and _RepEnvironment from the fields rather
                // than from parameters.
                _RepEnvironment = RepEnvironment;
                _SqlConnection = SqlConnection;

                // Contrôle des collections
                ControlCollection();

                // The opening log entry is created and sent once, so that later detail lines can
                // be attached to it through no_log.
                journal = new LogWriter(LoadPack.Translate("Résultat de traitement"), TypeLogApplicatif.InformationPlus);
                journal.Add(LoadPack.Translate("Rapport des travaux de fin de saisons..."), Typeligne.Information);

                // The header is written as instructions and sent first. The returned NoReturns
                // maps each instruction id to the internal number the replicator assigned it.
                instructions = journal.InstructionsWrite();
                rsNo = SendToReplicateur(_Traitment, instructions);
                // The internal number of the first instruction identifies the log entry. Every
                // later InsertLigne call passes it, so all report lines join that one entry.
                no_log = rsNo.ReturnNo_Interne(instructions[0].IdInsttruction);

                // Compteurs d'information
                int nb_vte_del = 0;
                // One counter per table that is reported only as a total. Each counter adds the
                // size of an instruction's id list in the switch below.
                int nb_inv_del = 0;
                int nb_rec_del = 0;
                int nb_tra_del = 0;
                int nb_rf_del = 0;
                int nb_prix_del = 0;
                int nb_cp_del = 0;
                int nb_jour_del = 0;
                int nb_achat_del = 0;
                int nb_compte_del = 0;

                // Keyed by collection number, these gather the unique order, stock-movement and
                // transfer codes across all passes. They are turned into one report line per
                // collection after the loop.
                Dictionary<long, SupressionCollection> RecColDel = new Dictionary<long, SupressionCollection>();
                Dictionary<long, SupressionCollection> TraColDel = new Dictionary<long, SupressionCollection>();
                Dictionary<long, SupressionCollection> ComColDel = new Dictionary<long, SupressionCollection>();

                // The four passes run in order. Each pass's list is computed only after the
                // previous pass's instructions have been sent, so its quarantaine = 0 filters see
                // the state those instructions left.
                for (int phase = 1; phase <= 4; phase++)
                {
                    // The pool and connection are wrapped as an ISqlConnectionsPool because phase
                    // 2 hands that pool to the client filter component.
                    List<InstructionsTable> instructionsTable = _CalCulQuarantaine(new SqlDirectConnection(_RepEnvironment.Daemon.SqlPool, SqlConnection), _RepEnvironment.UserParams, phase);

                    // All table descriptions of the pass are collected into one Instructions list
                    // before any of them is sent or reported.
                    Instructions instructionsQuarantaine = new Instructions();

                    foreach (InstructionsTable instructionTable in instructionsTable)
                        instructionsQuarantaine.Add(instructionTable.InstructionsWrite(Traitment, SqlConnection));

                    // The foreach casts each instruction to InstQuarantaineMasse, so any other
                    // instruction type in the list would raise InvalidCastException; Table and
                    // ListNo come from that type.
                    foreach (InstQuarantaineMasse instr in instructionsQuarantaine)
                    {
                        // Each instruction gets its own LogWriter. The anonymous handlers below
                        // capture the variable, and they run synchronously in Execute before the
                        // next iteration replaces it, so their lines land in this instruction's
                        // journal.
                        journal = new LogWriter();
                        SQLDirectReader sqlReader = null;

                        // Tables named in a case get either a reader that writes names into the
                        // journal or a counter increment. Tables with no case are still sent
                        // below, with an empty journal.
                        switch (instr.Table)
                        {
                            // --> Modèles supprimés
                            case "critmod":
                                // Lists the models being marked, grouped by brand and ordered by
                                // brand, then model code. The LEFT JOINs keep a row even when a
                                // level or brand is missing.
                                sqlReader = new SQLDirectReader(_SqlConnection,
                                        "SELECT ma.nom, code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle " +
                                        "FROM modele AS m " +
                                        "LEFT JOIN critmod AS c ON (c.no_modele = m.no_modele) " +
                                        "LEFT JOIN niveau1 as n1 ON (n1.no_niveau1 = c.no_niveau1) " +
                                        "LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = c.no_niveau2) " +
                                        "LEFT JOIN niveau3 AS n3 ON (n3.no_niveau3 = c.no_niveau3) " +
                                        "LEFT JOIN niveau4 AS n4 ON (n4.no_niveau4 = c.no_niveau4) " +
                                        "LEFT JOIN marque AS ma ON (ma.no_marque =  m.no_marque) " +
                                        "WHERE c.no_critmod IN (" + StringSQL.GenerationIN(instr.ListNo) + ") " +
                                        "GROUP BY ma.nom, m.code_modele, c.no_critmod, n1.libelle, n2.libelle, n3.libelle, n4.libelle " +
                                        "ORDER BY ma.nom, m.code_modele, c.no_critmod "
                                        );

                                // Every reader in this class sets this same timeout value.
                                sqlReader.QueryTimeOut = 172800000;
                                // Builds one journal line per brand. Rows arrive ordered by brand,
                                // so a change of uppercased name closes the previous line and
                                // opens a new one.
                                sqlReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                {

                                    string nom_marque = "";
                                    System.Text.StringBuilder texte = null;

                                    while (SqlDataResult.DataReader.Read())
                                    {

                                        // The uppercased brand name is the grouping key, so names
                                        // that differ only in case share one line.
                                        String nom = SqlDataResult.DataReader.GetString(0).ToUpper();
                                        if (nom != nom_marque)
                                        {
                                            // Each item ends with " ; ", so removing the last
                                            // three characters and appending "." closes the
                                            // sentence.
                                            if (texte != null) journal.Add(texte.Remove(texte.Length - 3, 3).Append(".").ToString());
                                            texte = new StringBuilder();
                                            texte.Append(LoadPack.StringFormat("Les modèles suivants de la marque {0} ont été marqués pour suppression : ", nom));
                                            nom_marque = nom;
                                        }

                                        // The four level labels are styled and joined through
                                        // SansChaineVide, which receives every label, empty or
                                        // not, and then joined again with the model code.
                                        string niveaux = FormatString.SansChaineVide(
                                                    FormatString.Style(SqlDataResult.DataReader.GetString(2)),
                                                    FormatString.Style(SqlDataResult.DataReader.GetString(3)),
                                                    FormatString.Style(SqlDataResult.DataReader.GetString(4)),
                                                    FormatString.Style(SqlDataResult.DataReader.GetString(5)));

                                        // The model code is uppercased before being joined with
                                        // its levels, so each item reads as the code followed by
                                        // its styled levels.
                                        texte.Append(FormatString.SansChaineVide(SqlDataResult.DataReader.GetString(1).ToUpper(), niveaux));

                                        texte.Append(" ; ");
                                    }

                                    // Flushes the last brand. Example: with rows for brand X,
                                    // models A and B, the text "... marque X ... : A ; B ; "
                                    // becomes "... : A ; B.". With no rows texte stays null and
                                    // nothing is written.
                                    if (texte != null) journal.Add(texte.Remove(texte.Length - 3, 3).Append(".").ToString());

                                };

                                break;
                            // --> Commandes supprimées
                            case "entcde":

                                // Reads the code and collection of each order being marked. Codes
                                // are gathered per collection instead of being written directly to
                                // the journal.
                                sqlReader = new SQLDirectReader(_SqlConnection,
                                        "SELECT e.code_ent, e.no_collection, col.libelle " +
                                        "FROM entcde AS e " +
                                            "LEFT JOIN collection AS col ON (e.no_collection=col.no_collection) " +
                                        "WHERE e.no_entcde IN (" + StringSQL.GenerationIN(instr.ListNo) + ") " +
                                        "GROUP BY e.no_collection, code_ent, e.date_ent, col.libelle ORDER BY e.date_ent");

                                sqlReader.QueryTimeOut = 172800000;
                                sqlReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                {
                                    while (SqlDataResult.DataReader.Read())
                                    {
                                        long no_collection = SqlDataResult.DataReader.GetInt64(1);
                                        string code = SqlDataResult.DataReader.GetString(0);
                                        string nom_collection = SqlDataResult.DataReader.GetString(2);

                                        // Codes are stored with their trailing ", " and added only
                                        // if the same string is not already in the list. This
                                        // removes duplicates across rows and across passes.
                                        if (ComColDel.ContainsKey(no_collection))
                                        {
                                            if (!ComColDel[no_collection].texte.Contains(code + ", "))
                                                ComColDel[no_collection].texte.Add(code + ", ");
                                        }
                                        else
                                        {
                                            SupressionCollection supcol = new SupressionCollection();
                                            supcol.nom_collection = nom_collection;
                                            supcol.texte.Add(code + ", ");
                                            ComColDel.Add(no_collection, supcol);
                                        }
                                    }
                                };

                                break;
                            // --> Mouvements de stock supprimées
                            case "entmvt":

                                // Stock-movement codes are gathered in RecColDel, which is
                                // reported after the loop under the receptions heading.
                                sqlReader = new SQLDirectReader(_SqlConnection,
                                        "SELECT e.code_ent, e.no_collection, col.libelle " +
                                        "FROM entmvt AS e " +
                                            "LEFT JOIN collection AS col ON (e.no_collection=col.no_collection) " +
                                        "WHERE e.no_entmvt IN (" + StringSQL.GenerationIN(instr.ListNo) + ") " +
                                        "GROUP BY e.no_collection, e.code_ent, e.date_ent, col.libelle ORDER BY e.date_ent");

                                sqlReader.QueryTimeOut = 172800000;
                                sqlReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                {
                                    while (SqlDataResult.DataReader.Read())
                                    {
                                        long no_collection = SqlDataResult.DataReader.GetInt64(1);
                                        string code = SqlDataResult.DataReader.GetString(0);
                                        string nom_collection = SqlDataResult.DataReader.GetString(2);

                                        if (RecColDel.ContainsKey(no_collection))
                                        {
                                            if (!RecColDel[no_collection].texte.Contains(code + ", "))
                                                RecColDel[no_collection].texte.Add(code + ", ");
                                        }
                                        else
                                        {
                                            SupressionCollection supcol = new SupressionCollection();
                                            supcol.texte.Add(code + ", ");
                                            supcol.nom_collection = nom_collection;
                                            RecColDel.Add(no_collection, supcol);
                                        }
                                    }
                                };

                                break;
                            // --> Transferts supprimés
                            case "enttra":
                                // Transfer codes are gathered in TraColDel, using the same
                                // deduplication as orders.
                                sqlReader = new SQLDirectReader(_SqlConnection,
                                        "SELECT e.code_ent, e.no_collection, col.libelle " +
                                        "FROM enttra AS e " +
                                            "LEFT JOIN collection AS col ON (e.no_collection=col.no_collection) " +
                                        "WHERE e.no_enttra IN (" + StringSQL.GenerationIN(instr.ListNo) + ") " +
                                        "GROUP BY e.no_collection, e.code_ent, e.date_ent, col.libelle ORDER BY e.date_ent");

                                sqlReader.QueryTimeOut = 172800000;
                                sqlReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                {
                                    while (SqlDataResult.DataReader.Read())
                                    {
                                        long no_collection = SqlDataResult.DataReader.GetInt64(1);
                                        string code = SqlDataResult.DataReader.GetString(0);
                                        string nom_collection = SqlDataResult.DataReader.GetString(2);

                                        if (TraColDel.ContainsKey(no_collection))
                                        {
                                            if (!TraColDel[no_collection].texte.Contains(code + ", "))
                                                TraColDel[no_collection].texte.Add(code + ", ");
                                        }
                                        else
                                        {
                                            SupressionCollection supcol = new SupressionCollection();
                                            supcol.texte.Add(code + ", ");
                                            supcol.nom_collection = nom_collection;
                                            TraColDel.Add(no_collection, supcol);
                                        }
                                    }
                                };

                                break;
                            // --> Clients supprimés
                            case "membre":

                                // Member names are read ordered by surname and first name and
                                // written as a single journal line.
                                sqlReader = new SQLDirectReader(_SqlConnection,
                                        "SELECT nom, prenom " +
                                        "FROM membre AS m " +
                                        "WHERE m.no_membre IN (" + StringSQL.GenerationIN(instr.ListNo) + ") " +
                                        "ORDER BY m.nom, m.prenom");

                                sqlReader.QueryTimeOut = 172800000;
                                sqlReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                {

                                    System.Text.StringBuilder texte = new StringBuilder();
                                    texte.Append(LoadPack.Translate("Les clients suivants ont été marqués pour suppression : "));

                                    while (SqlDataResult.DataReader.Read())
                                    {
                                        texte.Append(SqlDataResult.DataReader.GetString(0).ToUpper() + " " + FormatString.StylePrenom(SqlDataResult.DataReader.GetString(1)) + ", ");
                                    }

                                    // Removes the final ", " and ends the sentence. With no rows,
                                    // the two characters removed are the last two of the
                                    // translated header.
                                    journal.Add(texte.Remove(texte.Length - 2, 2).Append(".").ToString());

                                };

                                break;
                            // --> Achat clients
                            case "achats":
                                // Client purchases are not listed; only the number of ids in the
                                // instruction is added to the total.
                                nb_achat_del += instr.ListNo.Count;
                                break;
                            // --> Bons
                            case "bon":

                                // Voucher codes come through a LEFT JOIN on code, ordered by code,
                                // and are trimmed before being listed.
                                sqlReader = new SQLDirectReader(_SqlConnection,
                                        "SELECT c.code " +
                                        "FROM bon AS b " +
                                        "LEFT JOIN code AS c ON (b.no_code = c.no_code) " +
                                        "WHERE b.no_bon IN (" + StringSQL.GenerationIN(instr.ListNo) + ") " +
                                        "ORDER BY c.code");

                                sqlReader.QueryTimeOut = 172800000;
                                sqlReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                                {

                                    System.Text.StringBuilder texte = new StringBuilder();
                                    texte.Append(LoadPack.Translate("Les bons suivants ont été marqués pour suppression : "));

                                    while (SqlDataResult.DataReader.Read())
                                    {
                                        texte.Append(SqlDataResult.DataReader.GetString(0).Trim() + ", ");
                                    }

                                    // Same trimming rule as the member line: the last ", " is
                                    // replaced by "." and an empty result trims the header.
                                    journal.Add(texte.Remove(texte.Length - 2, 2).Append(".").ToString());

                                };

                                break;
                            // --> Cartes prépayées
                            case "cp_carte":
                                // Prepaid cards, sales, barcode files, log entries and accounts
                                // below are only counted. Each adds its instruction's id count to
                                // the matching total.
                                nb_cp_del += instr.ListNo.Count;
                                break;
                            // --> Vente
                            case "entvte":
                                nb_vte_del += instr.ListNo.Count;
                                break;
                            // --> Inventaire (Bar code)
                            case "entinvbar":
                                nb_inv_del += instr.ListNo.Count;
                                break;
                            // --> Receptions (Bar code)
                            case "entrecbar":
                                nb_rec_del += instr.ListNo.Count;
                                break;
                            // --> Transferts (Bar code)
                            case "enttrabar":
                                nb_tra_del += instr.ListNo.Count;
                                break;
                            // --> Retour modèle (Bar code)
                            case "entmvtbar":
                                nb_rf_del += instr.ListNo.Count;
                                break;
                            // --> Changement de prix (Bar code)
                            case "entprixbar":
                                nb_prix_del += instr.ListNo.Count;
                                break;
                            case "logapplicatif":
                                nb_jour_del += instr.ListNo.Count;
                                break;
                            // --> Comptes clients
                            case "compte":
                                nb_compte_del += instr.ListNo.Count;
                                break;
                        }

                        // Only the cases that built a reader run a query. Execute invokes the
                        // handler attached above, which writes into this iteration's journal.
                        if (sqlReader != null)
                        {
                            sqlReader.Execute(Traitment);
                        }

                        // The instruction itself is sent after its rows were read for the report,
                        // so the report describes the rows as the query found them before sending.
                        SendToReplicateur(Traitment, instr);

                        // --> envoi du journal
                        instructions = new Instructions();
                        // The detail lines of this instruction are attached to the log entry
                        // identified by no_log and sent as a separate packet right away.
                        journal.InsertLigne(instructions, no_log);
                        SendToReplicateur(Traitment, instructions);

                    }

                }

                // One text block per kind, built from the dictionaries filled during the passes.
                StringBuilder TexteComDel = new StringBuilder();
                StringBuilder TexteRecDel = new StringBuilder();
                StringBuilder TexteTraDel = new StringBuilder();

                // One sentence per collection: a header with the collection name followed by its
                // codes in insertion order.
                foreach (KeyValuePair<long, SupressionCollection> Item in ComColDel)
                {
                    TexteComDel.AppendFormat("Les commandes de la collection {0} ont été marquées pour suppression : ", Item.Value.nom_collection);
                    foreach (string s in Item.Value.texte)
                    {
                        string texte = s;
                        TexteComDel.Append(texte);
                    }
                    // Each stored code ends with ", ". Example: codes "C1, " and "C2, " give "...
                    // : C1, C2, ", and trimming two characters plus ". " yields "... : C1, C2. ".
                    TexteComDel = TexteComDel.Remove(TexteComDel.Length - 2, 2).Append(". ");
                }

                // Nothing is logged when no collection collected any order.
                if (TexteComDel.Length > 0)
                    journal.Add(TexteComDel.ToString(), Typeligne.Information);

                // Receptions built from RecColDel, which holds the codes read from entmvt.
                foreach (KeyValuePair<long, SupressionCollection> Item in RecColDel)
                {
                    TexteRecDel.AppendFormat("Les réceptions de la collection {0} ont été marquées pour suppression : ", Item.Value.nom_collection);
                    foreach (string s in Item.Value.texte)
                    {
                        string texte = s;
                        TexteRecDel.Append(texte);
                    }
                    TexteRecDel = TexteRecDel.Remove(TexteRecDel.Length - 2, 2).Append(". ");
                }

                if (TexteRecDel.Length > 0)
                    journal.Add(TexteRecDel.ToString(), Typeligne.Information);

                // Transfers built from TraColDel, formatted the same way as orders.
                foreach (KeyValuePair<long, SupressionCollection> Item in TraColDel)
                {
                    TexteTraDel.AppendFormat("Les transferts de la collection {0} ont été marqués pour suppression : ", Item.Value.nom_collection);
                    foreach (string s in Item.Value.texte)
                    {
                        string texte = s;
                        TexteTraDel.Append(texte);
                    }
                    TexteTraDel = TexteTraDel.Remove(TexteTraDel.Length - 2, 2).Append(". ");
                }

                if (TexteTraDel.Length > 0)
                    journal.Add(TexteTraDel.ToString(), Typeligne.Information);

                // Totals are reported only when non-zero. Each counter sums id counts across every
                // instruction of its table in all passes.
                if (nb_vte_del > 0)
                    journal.Add(LoadPack.StringFormat("{0} ventes ont été suprimées.", nb_vte_del.ToString()));
                if (nb_inv_del > 0)
                    journal.Add(LoadPack.StringFormat("{0} fichiers d'inventaires par CB ont été supprimés.", nb_inv_del.ToString()));
                if (nb_rec_del > 0)
                    journal.Add(LoadPack.StringFormat("{0} fichiers de receptions par CB ont été supprimés.", nb_rec_del.ToString()));
                if (nb_tra_del > 0)
                    journal.Add(LoadPack.StringFormat("{0} fichiers de transfert par CB ont été supprimés.", nb_tra_del.ToString()));
                if (nb_rf_del > 0)
                    journal.Add(LoadPack.StringFormat("{0} fichiers de retour fournisseur par CB ont été supprimés.", nb_rf_del.ToString()));
                if (nb_prix_del > 0)
                    journal.Add(LoadPack.StringFormat("{0} fichiers de changement de prix par CB ont été supprimés.", nb_prix_del.ToString()));
                if (nb_cp_del > 0)
                    journal.Add(LoadPack.StringFormat("{0} cartes prépayées ont été supprimés.", nb_cp_del.ToString()));
                if (nb_jour_del > 0)
                    journal.Add(LoadPack.StringFormat("{0} entrées du journal ont été supprimées.", nb_jour_del.ToString()));
                if (nb_achat_del > 0)
                    journal.Add(LoadPack.StringFormat("{0} entrées d'achats clients ont été supprimées.", nb_achat_del.ToString()));
                if (nb_compte_del > 0)
                    journal.Add(LoadPack.StringFormat("{0} entrées de comptes clients ont été supprimées.", nb_compte_del.ToString()));

                // --> envoi du rapport
                instructions = new Instructions();
                // The collection lines and totals go out as the last packet, attached to the same
                // log entry as the header.
                journal.InsertLigne(instructions, no_log);
                SendToReplicateur(Traitment, instructions);
            }
        }

        /// <summary>
        /// Contrôle le bon dé roulement du traitement
        /// </summary>
        void ControlCollection()
        {
            // Runs only when article cleanup is enabled. It throws to stop the whole treatment
            // before any instruction is sent, and it sets _WorkDate for phase 1.
            SQLDirectReader sqlTReader;
            SQLDirectReader sqlDReader;

            // --> On regarde s'il reste des collections avec une date de fin non valide
            if (_DonneeTFS.TraitementArticle)
            {
                // Reads the start date of every selected collection; the handler rejects the run
                // when any of them is NULL.
                sqlTReader = new SQLDirectReader(_SqlConnection, String.Format("SELECT date_debut FROM collection WHERE no_collection IN({0})", StringSQL.GenerationIN(_DonneeTFS.ListeDesCollection)));
                sqlTReader.QueryTimeOut = 172800000;
                sqlTReader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    while (SqlDataResult.DataReader.Read())
                    {
                        // Lets the progress handler cancel the run between rows.
                        Reader.CancelCheck();
                        // A selected collection with no start date aborts with
                        // DateCollectionNonValide.
                        if (SqlDataResult.DataReader.IsDBNull(0))
                            throw new UEG_Exception((int)CleanError.DateCollectionNonValide);
                    }
                });
                sqlTReader.Execute(_Traitment);

                // --> On controle que la date qui reste n'est pas plus vieille q'un an par rapport à la plus jeune
                sqlDReader = new SQLDirectReader(_SqlConnection, string.Format("SELECT UPPER(MIN(date_debut)) FROM collection WHERE COALESCE(date_debut,  '0001-01-01'::date) > (SELECT MAX(COALESCE(date_debut,  '0001-01-01'::date)) FROM collection WHERE no_collection IN({0}))", StringSQL.GenerationIN(_DonneeTFS.ListeDesCollection)));
                sqlDReader.QueryTimeOut = 172800000;
                sqlDReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    // With no later collection, the query returns NULL, _WorkDate stays MaxValue
                    // and the check below always throws.
                    _WorkDate = DateTime.MaxValue;

                    if (SqlDataResult.DataReader.Read())
                    {
                        // The parsed start of the next collection becomes the cutoff used by phase
                        // 1.
                        if (!SqlDataResult.DataReader.IsDBNull(0))
                            _WorkDate = StringSQL.FromSQLDateTime(SqlDataResult.DataReader.GetString(0));
                    }

                    // Only the date part is compared. Example: a next collection starting eight
                    // months ago is later than one year back and aborts with
                    // DateCollectionSuperieurA3ans; one starting fourteen months ago passes and
                    // becomes _WorkDate.
                    DateTime TestDate = _WorkDate.Date;
                    DateTime dtYearMinus1 = DateTime.Now.AddYears(-1);

                    if (TestDate > dtYearMinus1.Date)
                        throw new UEG_Exception((int)CleanError.DateCollectionSuperieurA3ans);
                };


                // This check runs second, so the NULL check above has already rejected missing
                // dates among the selected collections.
                sqlDReader.Execute(_Traitment);
            }
        }


        /// <summary>
        /// Fonction d'envoi d'instruction vers le replicateur commande par commande.
        /// </summary>
        /// <param name="Source">Travail MegaBase</param>
        /// <param name="Instruction">Instruction de base</param>
        public NoReturns SendToReplicateur(TemplateObjet.ProgressTraitment Source, Instruction Instruction)
        {
            // Wraps a single instruction in a new Operation and processes it with the fields set
            // by Traitement. Called before Traitement, the environment and connection are still
            // null.
            Operation Opr;

            Opr = new Operation();
            // ajout des instructions
            Opr.Instructions.Add(Instruction);
            return Opr.TraitementOperation(Source, _RepEnvironment, _SqlConnection);
        }

        /// <summary>
        /// Fonction d'envoi d'instruction vers le replicateur paquet d'instruction par paquet
        /// </summary>
        /// <param name="Source">Travail MegaBase</param>
        /// <param name="Instructions">Paquets d'instructions de base</param>
        public NoReturns SendToReplicateur(TemplateObjet.ProgressTraitment Source, Instructions Instructions)
        {
            // Same as the single-instruction overload, but the whole packet is added to one
            // Operation and processed in a single call.
            Operation Opr;

            Opr = new Operation();
            // ajout des instructions
            Opr.Instructions.Add(Instructions);
            return Opr.TraitementOperation(Source, _RepEnvironment, _SqlConnection);
        }

        #region Séquence de calcul des quarantaines
        // Permet de calculer les quarantaines nécessaire en fonction des filtres existant
        List<InstructionsTable> _CalCulQuarantaine(ISqlConnectionsPool Pool, TemplateObjet.ParamsControl.IParamsValues Params, int Passe)
        {

            // Each month-based threshold in this pass is measured back from this one timestamp,
            // taken when the pass's list is built.
            DateTime dnow = DateTime.Now;

            // The list order is the order in which Traitement reports and sends the instructions.
            List<InstructionsTable> Listqueries = new List<InstructionsTable>();

            // --> Préparatifs
            switch (Passe)
            {
                // --> Phase 1
                case 1:

                    // Collections
                    if (_DonneeTFS.TraitementArticle)
                    {
                        // Collection-bound tables are selected by their no_collection being in the
                        // chosen list. Date-bound tables use the _WorkDate cutoff set by
                        // ControlCollection.
                        Listqueries.Add(new InstructionsTable("entmvt", "no_collection", _DonneeTFS.ListeDesCollection));
                        Listqueries.Add(new InstructionsTable("enttra", "no_collection", _DonneeTFS.ListeDesCollection));
                        // With RelicatCde set, only orders of the collections whose remaining
                        // quantity (ordered minus delivered minus cancelled) is zero or less are
                        // selected.
                        if (_DonneeTFS.RelicatCde)
                            Listqueries.Add(new InstructionsTable("entcde", "no_collection", _DonneeTFS.ListeDesCollection, "qt_cde - qt_liv - qt_ann <= 0"));
                        else
                            Listqueries.Add(new InstructionsTable("entcde", "no_collection", _DonneeTFS.ListeDesCollection));

                        // The date-based constructor is given a column name and the cutoff date;
                        // it is used here for tables that have no collection column.
                        Listqueries.Add(new InstructionsTable("soldeentete", "date_fin", _WorkDate));
                        Listqueries.Add(new InstructionsTable("entvte", "date_vte", _WorkDate));

                        // A raw condition picking sale detail lines that have no sale date or no
                        // sale line number.
                        Listqueries.Add(new InstructionsTable("detvte", "date_vte IS NULL OR no_ligvte IS NULL"));
                        Listqueries.Add(new InstructionsTable("compterpassage", "date", _WorkDate));
                        Listqueries.Add(new InstructionsTable("entremisebanque", "date", _WorkDate));
                        Listqueries.Add(new InstructionsTable("remisebanque", "date_vte", _WorkDate));

                        // Objectifs
                        Listqueries.Add(new InstructionsTable("objectif", "date_vte", _WorkDate));
                        Listqueries.Add(new InstructionsTable("objectifs_vendeur", "date_vte", _WorkDate));

                        // Packs
                        Listqueries.Add(new InstructionsTable("si_colis", "date_recu", _WorkDate));
                        // Client orders older than the cutoff are selected only when their state
                        // is one of two CdeClientState values, which are written as integers into
                        // the SQL.
                        Listqueries.Add(new InstructionsTable("si_entcdecli", string.Format("date_cde < '{0}' AND (si_entcdecli.etat = '{1}' OR si_entcdecli.etat = '{2}')", StringSQL.FormatSQLDateTime(_WorkDate), (int)CdeClientState.MiseEnAttente, (int)CdeClientState.PartiellementEnvoyee)));

                        // Barres
                        Listqueries.Add(new InstructionsTable("entplan", "no_collection", _DonneeTFS.ListeDesCollection));
                        Listqueries.Add(new InstructionsTable("entprixbar", "no_collection", _DonneeTFS.ListeDesCollection));
                        Listqueries.Add(new InstructionsTable("entmvtbar", "no_collection", _DonneeTFS.ListeDesCollection));
                        Listqueries.Add(new InstructionsTable("entrecbar", "no_collection", _DonneeTFS.ListeDesCollection));
                        Listqueries.Add(new InstructionsTable("enttrabar", "no_collection", _DonneeTFS.ListeDesCollection));
                        Listqueries.Add(new InstructionsTable("entinvbar", "date", _WorkDate));
                        Listqueries.Add(new InstructionsTable("planguelte", "datefin", _WorkDate));
                        Listqueries.Add(new InstructionsTable("logapplicatif", "datetime", _WorkDate));
                        Listqueries.Add(new InstructionsTable("lotplan", "datefin", _WorkDate));
                        // Lots and promotion groups are selected through their plan, when the plan
                        // ends before the cutoff; the subquery aliases keep the outer table name
                        // free.
                        Listqueries.Add(new InstructionsTable("lot", string.Format("lot.no_lot IN(SELECT l.no_lot FROM lot AS l LEFT JOIN lotplan AS pl ON(pl.no_lotplan = l.no_lotplan) WHERE pl.datefin < '{0}')", StringSQL.FormatSQLDate(_WorkDate))));
                        Listqueries.Add(new InstructionsTable("promogroup", string.Format("promogroup.no_promogroup IN(SELECT pg.no_promogroup FROM promogroup AS pg LEFT JOIN lotplan AS pl ON(pl.no_lotplan = pg.no_lotplan) WHERE pl.datefin < '{0}')", StringSQL.FormatSQLDate(_WorkDate))));

                        // Bon cadeau
                        Listqueries.Add(new InstructionsTable("bon", string.Format("(date_validite < '{0}' AND date_validite IS not null) OR date_retour < '{0}' ORDER BY no_bon ", StringSQL.FormatSQLDate(_WorkDate))));

                        // ChequesPrépayés
                        Listqueries.Add(new InstructionsTable("cp_carte", string.Format("(date_validite < '{0}' AND date_validite IS not null) OR verrou", StringSQL.FormatSQLDate(_WorkDate))));

                        // ===> Bar code
                        Listqueries.Add(new InstructionsTable("entinvbar", string.Format("date < '{0}' ORDER BY no_entinvbar", StringSQL.FormatSQLDate(_WorkDate))));
                        // The barcode tables are also selected by date before the cutoff, on top
                        // of the collection-based selections above. The ORDER BY inside the
                        // condition string sorts the selected ids.
                        Listqueries.Add(new InstructionsTable("entmvtbar", string.Format("date < '{0}' ORDER BY no_entmvtbar", StringSQL.FormatSQLDate(_WorkDate))));
                        Listqueries.Add(new InstructionsTable("entprixbar", string.Format("date < '{0}' ORDER BY no_entprixbar", StringSQL.FormatSQLDate(_WorkDate))));
                        Listqueries.Add(new InstructionsTable("entrecbar", string.Format("date < '{0}' ORDER BY no_entrecbar", StringSQL.FormatSQLDate(_WorkDate))));
                        Listqueries.Add(new InstructionsTable("enttrabar", string.Format("date < '{0}' ORDER BY no_enttrabar", StringSQL.FormatSQLDate(_WorkDate))));
                    }

                    // BonValeur
                    if (_DonneeTFS.TraitementBon && _DonneeTFS.MoisBon > 0)
                    {
                        // ===> Bon
                        Listqueries.Add(new InstructionsTable("bon", string.Format("date_emis < '{0}' ORDER BY no_bon", StringSQL.FormatSQLDate(dnow.AddMonths(-_DonneeTFS.MoisBon)))));
                    }

                    // des Barres
                    if (_DonneeTFS.Barres && _DonneeTFS.MoisBarres > 0)
                    {
                        // ===> Bar code
                        Listqueries.Add(new InstructionsTable("entinvbar", string.Format("date < '{0}' ORDER BY no_entinvbar", StringSQL.FormatSQLDate(dnow.AddMonths(-_DonneeTFS.MoisBarres)))));
                        // When barcode cleanup is enabled with a positive month count, the same
                        // tables are selected again with a cutoff that many months before dnow.
                        Listqueries.Add(new InstructionsTable("entmvtbar", string.Format("date < '{0}' ORDER BY no_entmvtbar", StringSQL.FormatSQLDate(dnow.AddMonths(-_DonneeTFS.MoisBarres)))));
                        Listqueries.Add(new InstructionsTable("entprixbar", string.Format("date < '{0}' ORDER BY no_entprixbar", StringSQL.FormatSQLDate(dnow.AddMonths(-_DonneeTFS.MoisBarres)))));
                        Listqueries.Add(new InstructionsTable("entrecbar", string.Format("date < '{0}' ORDER BY no_entrecbar", StringSQL.FormatSQLDate(dnow.AddMonths(-_DonneeTFS.MoisBarres)))));
                        Listqueries.Add(new InstructionsTable("enttrabar", string.Format("date < '{0}' ORDER BY no_enttrabar", StringSQL.FormatSQLDate(dnow.AddMonths(-_DonneeTFS.MoisBarres)))));
                    }

                    // Cartes Pré
                    if (_DonneeTFS.TraitementCarteP && _DonneeTFS.MoisCarteP > 0)
                    {
                        // Prepaid cards issued before the month cutoff are selected when they have
                        // expired as of now or are locked.
                        Listqueries.Add(new InstructionsTable("cp_carte", string.Format("date_emit < '{0}' AND ((date_validite IS not null AND date_validite < '{1}') OR verrou) ", StringSQL.FormatSQLDate(dnow.AddMonths(-_DonneeTFS.MoisCarteP)), StringSQL.FormatSQLDate(dnow))));
                    }

                    // Journaux
                    if (_DonneeTFS.Journaux && _DonneeTFS.MoisJournaux > 0)
                    {
                        // Log entries older than the configured number of months; a month count of
                        // zero or less skips this.
                        Listqueries.Add(new InstructionsTable("logapplicatif", "datetime", dnow.AddMonths(-_DonneeTFS.MoisJournaux)));
                    }

                    // Achat
                    if (_DonneeTFS.TraitmentAchatCompte && _DonneeTFS.MoisAchatCompte > 0)
                    {
                        // Client purchases older than the month cutoff; the same cutoff drives
                        // both account queries below.
                        Listqueries.Add(new InstructionsTable("achats", "date_vte", dnow.AddMonths(-_DonneeTFS.MoisAchatCompte)));

                        // Création de la requêtes des supressions des comptes clients
                        System.Text.StringBuilder query = new System.Text.StringBuilder();
                        // Selects old, unquarantined accounts whose payment flag, after masking
                        // with the first constant, matches none of the four listed values.
                        query.Append("SELECT no_compte ");
                        query.Append("FROM compte ");
                        query.Append("LEFT JOIN reglement ON(compte.no_reglement = reglement.no_reglement) ");
                        query.AppendFormat("WHERE compte.date_vte < '{0}' AND compte.quarantaine = 0 ", StringSQL.FormatSQLDate(dnow.AddMonths(-_DonneeTFS.MoisAchatCompte)));
                        // Each line masks reglement.flag with the same constant and excludes one
                        // value. Those four values get the per-member treatment below instead.
                        query.AppendFormat("AND reglement.flag & {0} <> {1} ", 133693440, 3670016);
                        query.AppendFormat("AND reglement.flag & {0} <> {1} ", 133693440, 4718592);
                        query.AppendFormat("AND reglement.flag & {0} <> {1} ", 133693440, 5242880);
                        query.AppendFormat("AND reglement.flag & {0} <> {1} ", 133693440, 4194304);

                        // An empty condition is passed and then replaced through Query, so the
                        // full SELECT above decides which account ids are taken.
                        InstructionsTable ITQ = new InstructionsTable("compte", "");

                        // The full SELECT replaces the condition-based query that
                        // InstructionsTable would otherwise use.
                        ITQ.Query = query.ToString();

                        Listqueries.Add(ITQ);

                        // Par type de reglement
                        query = new System.Text.StringBuilder();

                        // Template for the four payment values. Old accounts of one masked value
                        // are taken only for members whose old accounts of that value sum rg to
                        // zero.
                        query.Append("SELECT no_compte ");
                        query.Append("FROM compte ");
                        query.Append("LEFT JOIN reglement ON(compte.no_reglement = reglement.no_reglement) ");
                        query.AppendFormat("WHERE compte.date_vte < '{0}' AND compte.quarantaine = 0 ", StringSQL.FormatSQLDate(dnow.AddMonths(-_DonneeTFS.MoisAchatCompte)));
                        // Passing the string "{0}" as the format argument writes a literal {0}
                        // into the query. It is filled later, once per payment value, by
                        // string.Format.
                        query.AppendFormat("AND reglement.flag & {0} = {1} ", 133693440, "{0}");
                        query.Append("AND compte.no_membre IN(");
                        query.Append("SELECT c.no_membre ");
                        query.Append("FROM compte AS c ");
                        query.Append("LEFT JOIN reglement AS r ON(c.no_reglement = r.no_reglement) ");
                        query.AppendFormat("WHERE c.date_vte < '{0}' AND c.quarantaine = 0 ", StringSQL.FormatSQLDate(dnow.AddMonths(-_DonneeTFS.MoisAchatCompte)));
                        query.AppendFormat("AND r.flag & {0} = {1} ", 133693440, "{0}");
                        query.Append("GROUP BY c.no_membre ");
                        // HAVING count(*) > 0 AND SUM(rg) = 0 keeps members with at least one such
                        // old account whose rg values sum to zero.
                        query.Append("HAVING count(*) > 0 AND SUM(c.rg) = 0 ");
                        query.Append(")");

                        // Four instructions on the same table, one per masked payment value, each
                        // with its own copy of the template.
                        InstructionsTable ITQ1 = new InstructionsTable("compte", "");
                        InstructionsTable ITQ2 = new InstructionsTable("compte", "");
                        InstructionsTable ITQ3 = new InstructionsTable("compte", "");
                        InstructionsTable ITQ4 = new InstructionsTable("compte", "");

                        // The template contains no other braces, so the only {0} is the
                        // placeholder written above.
                        ITQ1.Query = string.Format(query.ToString(), 3670016);
                        ITQ2.Query = string.Format(query.ToString(), 4718592);
                        ITQ3.Query = string.Format(query.ToString(), 5242880);
                        ITQ4.Query = string.Format(query.ToString(), 4194304);

                        Listqueries.Add(ITQ1);
                        Listqueries.Add(ITQ2);
                        Listqueries.Add(ITQ3);
                        Listqueries.Add(ITQ4);
                    }

                    // historiqueTransferts
                    if (_DonneeTFS.Historique)
                    {
                        // History rows older than the configured number of years before dnow.
                        Listqueries.Add(new InstructionsTable("historique", "date", dnow.AddYears(-_DonneeTFS.Annee)));
                    }

                    // Phase 2 runs only after all phase 1 instructions have been sent, so its
                    // quarantaine = 0 filters see their result.
                    break;

                // --> Phase 2
                case 2:

                    // Articles
                    if (_DonneeTFS.TraitementArticle)
                    {
                        // Suppression des critmods non lier à des articles, et exempt d'historique
                        StringBuilder texte = new StringBuilder("critmod.no_critmod IN (SELECT c.no_critmod FROM critmod AS c " +
                            "WHERE c.t_n_artenstock <= 0 AND c.quarantaine = 0 AND c.no_collection IN(" + StringSQL.GenerationIN(_DonneeTFS.ListeDesCollection) + ")) ");

                        // Counts the referencing tables added to the NOT IN list; the first opens
                        // the list and each later one adds a UNION.
                        int where = 0;

                        // Looks at every table that references critmod and whose delete rule is
                        // Restrict or SetToNull, meaning a row there blocks or nulls on deletion.
                        // Tables whose name starts with '_' are skipped.
                        foreach (DescriptionRelation DR in _RepEnvironment.Daemon.SqlPool.BaseSchema.ReturnObject("critmod").RelationDescendante)
                        {
                            StringBuilder table = new StringBuilder();
                            // A fresh builder per relation collects that subquery's quarantine
                            // conditions from _Left.
                            if (DR.ForeignTable[0] != '_' && (DR.TypeDelete == ActionRule.Restrict || DR.TypeDelete == ActionRule.SetToNull))
                            {
                                // lotcomposant is left out of the reference check, so its
                                // references do not keep a critmod.
                                if (DR.ForeignTable == "lotcomposant")
                                    continue;
                                DescriptionChamps desField = _RepEnvironment.Daemon.SqlPool.BaseSchema.ReturnObject(DR.ForeignTable).Champs;
                                // Example: two qualifying tables A and B give "AND
                                // critmod.no_critmod NOT IN (SELECT COALESCE(A.no_critmod, 0) FROM
                                // A ... UNION SELECT COALESCE(B.no_critmod, 0) FROM B ...)".
                                if (where == 0)
                                    texte.Append(String.Format("AND critmod.no_critmod NOT IN ("));
                                else
                                    texte.Append("UNION ");
                                where++;
                                // COALESCE turns NULL references into 0; a NULL inside a NOT IN
                                // list would make the test unknown for every row and select
                                // nothing.
                                texte.AppendFormat("SELECT COALESCE({0}.no_critmod, 0) FROM {0} ", DR.ForeignTable);
                                // _Left appends the joins to the referencing table's parents into
                                // texte and their quarantine conditions into table, which is
                                // appended right after.
                                _Left(texte, table, DR.ForeignTable);
                                texte.Append(table);
                            }
                        }

                        // Closes the NOT IN only if one was opened; with no qualifying relation,
                        // the condition keeps only the stock, quarantine and collection tests.
                        if (where != 0)
                            texte.Append(") ");

                        // The result selects critmods of the chosen collections with no stock, not
                        // quarantined, and not referenced by live rows in any qualifying table.
                        Listqueries.Add(new InstructionsTable("critmod", texte.ToString()));
                    }

                    // Clients
                    if (_DonneeTFS.TraiementClient)
                    {

                        // The user filter is built from the XML saved in the parameters, over the
                        // columns of QueryClient. Its SQLFilter becomes the WHERE clause.
                        Filters.FilterComponent flt = new UserFilterComponent(Pool, Params, "", "");
                        flt.ActifDynamique = true;
                        flt.FilterQuery(QueryClient);
                        flt.XMLFilter = _DonneeTFS.FiltreXMLClient;
                        // The FilterQuery, ActifDynamique and XMLFilter settings above are all
                        // applied before SQLFilter is read.
                        string query = flt.SQLFilter;

                        // An empty filter adds no member instruction, rather than one matching
                        // every member returned by QueryClient.
                        if (query != "")
                            Listqueries.Add(new InstructionsTable("membre", String.Format("membre.no_membre IN({0} WHERE {1}) ORDER BY membre.nom ", QueryClient, query)));

                        // Suppression des modcrit inutilisés
                        Listqueries.Add(new InstructionsTable("modcrit", "modcrit.no_modcrit NOT IN(SELECT DISTINCT no_modcrit FROM achats WHERE no_modcrit IS NOT null AND quarantaine = 0)"));
                    }

                    // Phase 3 relies on phase 2 having been sent. Models and client families are
                    // then judged by counting only non-quarantined critmods and members.
                    break;
                // --> Phase 3
                case 3:
                    // Articles
                    if (_DonneeTFS.TraitementArticle)
                    {
                        // Suppression des Modeles
                        Listqueries.Add(new InstructionsTable("modele", "(SELECT COUNT(*) FROM critmod AS c WHERE c.no_modele = modele.no_modele AND c.quarantaine = 0) = 0"));
                    }

                    // --> Suppression des familles non utilisées
                    if (_DonneeTFS.TraiementClient)
                    {
                        // A client family is selected when no non-quarantined member still points
                        // to it.
                        Listqueries.Add(new InstructionsTable("familleclient", "(SELECT COUNT(*) FROM membre AS m WHERE m.no_familleclient = familleclient.no_familleclient AND m.quarantaine = 0) = 0"));
                    }

                    // --> Suppression séquence et photo
                    if (_DonneeTFS.Photo)
                    {
                        // Selects photo sequences that no live company, member, critmod, profile
                        // or store photo entry still references.
                        StringBuilder sb1 = new StringBuilder();
                        sb1.Append("sequencephoto.no_sequencephoto IN(");
                        sb1.Append("SELECT s.no_sequencephoto ");
                        sb1.Append("FROM sequencephoto AS s ");
                        sb1.Append("WHERE ");
                        // Each NOT IN subquery only counts references from rows whose quarantaine
                        // is 0, so sequences used only by quarantined owners are selected.
                        sb1.Append("s.no_sequencephoto NOT IN(");
                        // COALESCE maps NULL sequence numbers to 0, because one NULL in a NOT IN
                        // list would make the test unknown and exclude every sequence.
                        sb1.Append("SELECT COALESCE(s.no_sequencephoto, 0) ");
                        sb1.Append("FROM societe AS s ");
                        sb1.Append("WHERE s.quarantaine = 0");
                        sb1.Append(") ");
                        sb1.Append("AND s.no_sequencephoto NOT IN(");
                        sb1.Append("SELECT COALESCE(m.no_sequencephoto, 0) ");
                        sb1.Append("FROM membre AS m ");
                        sb1.Append("WHERE m.quarantaine = 0");
                        sb1.Append(") ");
                        sb1.Append("AND s.no_sequencephoto NOT IN(");
                        sb1.Append("SELECT COALESCE(c.no_sequencephoto, 0) ");
                        sb1.Append("FROM critmod AS c ");
                        sb1.Append("WHERE c.quarantaine = 0");
                        sb1.Append(") ");
                        sb1.Append("AND s.no_sequencephoto NOT IN(");
                        sb1.Append("SELECT COALESCE(p.no_sequencephoto, 0) ");
                        sb1.Append("FROM profil AS p ");
                        sb1.Append("WHERE p.quarantaine = 0");
                        sb1.Append(") ");
                        sb1.Append("AND s.no_sequencephoto NOT IN(");
                        sb1.Append("SELECT COALESCE(pm.no_sequencephoto, 0) ");
                        // Store photos are checked through their store's quarantaine flag, since
                        // the filter is on m, the joined magasin.
                        sb1.Append("FROM magasinphoto AS pm LEFT JOIN magasin AS m ON(pm.no_magasin = m.no_magasin) ");
                        sb1.Append("WHERE m.quarantaine = 0");
                        sb1.Append(")");
                        sb1.Append(")");

                        // The sequence selection is added last in phase 3, after models and
                        // families, and is not computed until phase 2 has been sent.
                        Listqueries.Add(new InstructionsTable("sequencephoto", sb1.ToString()));
                    }


                    // --> Suppression des articles sans stock
                    if (_DonneeTFS.TraitementTableArticle)
                    {
                        // Création de la liste des articles à supprimer
                        List<string> articlesASupprimer = GetArticlesASupprimer();

                        // GetArticlesASupprimer runs its query right away while the list is built.
                        // An empty result adds no article instruction.
                        if (articlesASupprimer.Count > 0)
                            Listqueries.Add(new InstructionsTable("article", "no_article IN (" + StringSQL.GenerationIN(articlesASupprimer) + ")"));
                    }
                    // Phase 4 comes after the phase 3 sequence instructions are sent, so photos
                    // can be judged on the updated sequence flags.
                    break;
                // --> Phase 4
                case 4:
                    // Photo cleanup is tied to the same Photo switch as the sequence cleanup of
                    // phase 3.
                    if (_DonneeTFS.Photo)
                    {
                        // Suppression des photos obselettes
                        StringBuilder sb1 = new StringBuilder();
                        // Groups each photo with all sequences listing it.
                        sb1.Append("SELECT p.no_photo ");
                        sb1.Append("FROM photo AS p ");
                        sb1.Append("LEFT JOIN listesequencephoto AS lsp ON(p.no_photo = lsp.no_photo) ");
                        sb1.Append("LEFT JOIN sequencephoto AS s ON(s.no_sequencephoto = lsp.no_sequencephoto) ");
                        sb1.Append("GROUP BY p.no_photo ");
                        // bit_and over the flags is 1 only if every linked sequence has
                        // quarantaine 1. A photo with no sequence gets 1 through COALESCE and is
                        // selected too.
                        sb1.Append("HAVING bit_and(COALESCE(s.quarantaine, 1)) = 1");

                        // The grouped SELECT becomes the IN list of photo ids to mark.
                        Listqueries.Add(new InstructionsTable("photo", "no_photo IN (" + sb1.ToString() + ")"));
                    }
                    break;
            }

            // An empty list is returned for passes or switches with nothing to do, and Traitement
            // then sends nothing for that pass.
            return Listqueries;
        }
        // Fonction recursive dévolu au calcul des quarantaines
        // Elle n'optimise pas, elle se content de calculer un par un l'ensemble des relations montantes d'une table
        void _Left(StringBuilder build, StringBuilder Where, string Table)
        {
            // Walks up the parent relations of Table. It appends a LEFT JOIN for each parent into
            // build and, once a parent has a quarantaine column, a filter on it into Where.
            InfoTable inf = _RepEnvironment.Daemon.SqlPool.BaseSchema.ReturnObject(Table);
            // Every upward relation of the table is visited in the order the schema returns them.
            foreach (DescriptionRelation DR in inf.RelationMontante)
            {
                // Only relations whose delete rule equals the default ActionRule value are
                // followed, and tables whose name starts with '_' are skipped.
                if (DR.ForeignTable[0] != '_' && DR.TypeDelete == default(ActionRule))
                {
                    // Joins follow the no_<table> naming rule. Example: Table lot and parent
                    // lotplan give "LEFT JOIN lotplan ON(lot.no_lotplan = lotplan.no_lotplan)".
                    build.AppendFormat("LEFT JOIN {0} ON({1}.no_{0} = {0}.no_{0}) ", DR.ForeignTable, Table);

                    DescriptionChamps desField = _RepEnvironment.Daemon.SqlPool.BaseSchema.ReturnObject(DR.ForeignTable).Champs;
                    // Set to 1 when the parent has a quarantaine column; the loop stops at the
                    // first match.
                    int test = 0;
                    foreach (DescriptionChamp DC in desField)
                        if (DC.Nom == "quarantaine")
                        {
                            test++;
                            // The first condition opens the WHERE and later ones add AND, so Where
                            // must start empty for each subquery.
                            if (Where.Length == 0)
                                Where.AppendFormat("WHERE {0}.quarantaine = 0 ", DR.ForeignTable);
                            else
                                Where.AppendFormat("AND {0}.quarantaine = 0 ", DR.ForeignTable);
                            break;
                        }
                    // A parent without a quarantaine column is walked further up, so the filter is
                    // applied at the nearest ancestor that has one. The recursion has no depth
                    // limit and follows whatever relations the schema describes.
                    if (test == 0)
                        _Left(build, Where, DR.ForeignTable);
                }
            }
        }

        /// <summary>
        /// Permet d'obtenir la liste des articles à supprimer pour cause de quarantaine en cascade
        /// </summary>
        /// <returns>Liste des articles à supprimer</returns>
        List<string> GetArticlesASupprimer()
        {
            // Création de la liste des articles à supprimer
            StringBuilder query = new StringBuilder();

            // Filled by the reader handler below and returned after Execute has finished.
            List<string> articlesASupprimer = new List<string>();

            SQLDirectReader sqlDReader;

            // Candidates are articles with no stock in the chosen collections whose critmod is not
            // quarantined, ordered by critmod and size so equal pairs come next to each other.
            query.Append("SELECT article.no_article, article.no_critmod, article.no_libtaille ");
            query.Append("FROM article ");
            query.Append("LEFT JOIN critmod AS c ON (article.no_critmod = c.no_critmod) ");
            // The NOT IN list keeps any article still referenced by a live row, in a live critmod
            // of the chosen collections, in a table whose delete rule is Restrict or SetToNull.
            query.Append("WHERE no_article NOT IN (");

            // Counts the subqueries so that UNION is written only between them.
            int i = 0;
            // Same relation selection as the critmod check in phase 2: referencing tables not
            // starting with '_' with a Restrict or SetToNull delete rule.
            foreach (DescriptionRelation dr in _RepEnvironment.Daemon.SqlPool.BaseSchema.ReturnObject("article").RelationDescendante)
            {
                if (dr.ForeignTable[0] != '_' && (dr.TypeDelete == ActionRule.Restrict || dr.TypeDelete == ActionRule.SetToNull))
                {
                    if (i != 0)
                        query.Append(" UNION ");

                    query.Append("SELECT DISTINCT a.no_article ");
                    query.AppendFormat("FROM {0} ", dr.ForeignTable);
                    // The join column is the first referencing field of the relation, found in the
                    // foreign table's field list through ForeignIndex.
                    query.AppendFormat("LEFT JOIN article a ON ({0}.{1} = a.no_article) ", dr.ForeignTable, _RepEnvironment.Daemon.SqlPool.BaseSchema.ReturnObject(dr.ForeignTable).Champs[dr.ForeignIndex[0]].Nom);
                    query.Append("LEFT JOIN critmod AS c ON (a.no_critmod = c.no_critmod) ");
                    // Only references whose column is not NULL and whose article and critmod are
                    // both live count as blocking.
                    query.AppendFormat("WHERE {1}.{2} IS NOT NULL AND a.quarantaine = 0 AND c.no_collection IN ({0}) AND c.quarantaine = 0", StringSQL.GenerationIN(_DonneeTFS.ListeDesCollection), dr.ForeignTable, _RepEnvironment.Daemon.SqlPool.BaseSchema.ReturnObject(dr.ForeignTable).Champs[dr.ForeignIndex[0]].Nom);

                    i++;
                }
            }

            // Closes the NOT IN and appends the stock and collection conditions of the candidates
            // themselves.
            query.Append(") AND ");
            // The collection list is written once inside each subquery and once here; all copies
            // come from the same ListeDesCollection.
            query.AppendFormat("article.stock <= 0 AND c.no_collection IN ({0}) AND c.quarantaine = 0  ", StringSQL.GenerationIN(_DonneeTFS.ListeDesCollection));
            // The handler depends on this ordering: rows with the same critmod and size must be
            // adjacent.
            query.Append("ORDER BY no_critmod, no_libtaille");

            // The reader runs on the shared connection with the progress handler stored by
            // Traitement.
            sqlDReader = new SQLDirectReader(_SqlConnection, query.ToString());

            sqlDReader.QueryTimeOut = 172800000;
            sqlDReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {

                // --> On cré une plage de supression
                string no_critmod = "";
                // The previous row's critmod and size; both start empty so the first row never
                // matches.
                string no_libtaille = "";

                // Critmod and size are read as strings and compared as text.
                while (SqlDataResult.DataReader.Read())
                {
                    string no_critmodL = SqlDataResult.DataReader.GetString(1);
                    string no_libtailleL = SqlDataResult.DataReader.GetString(2);
                    // An article is added only when it repeats the critmod and size of the
                    // previous row, so the first article of each pair is kept. Example: rows
                    // (A,c1,t1), (B,c1,t1), (C,c1,t2) add only B.
                    if (no_critmod != "" && no_critmod == no_critmodL && no_libtaille != "" && no_libtaille == no_libtailleL)
                    {
                        articlesASupprimer.Add(SqlDataResult.DataReader.GetString(0));
                    }

                    // Updated on every row, so a group of three equal pairs adds its second and
                    // third articles.
                    no_critmod = no_critmodL;
                    no_libtaille = no_libtailleL;
                }
            };

            // Execute runs the handler synchronously, so the list is complete once the call
            // returns.
            sqlDReader.Execute(_Traitment);

            // Article ids are returned as strings and later joined into an IN list by
            // GenerationIN.
            return articlesASupprimer;
        }
        #endregion
        /// <summary>
        /// Report accumulator for one collection: its label and the codes found for it across all
        /// passes.
        /// </summary>
        class SupressionCollection
        {
            /// <summary>
            /// Taken from the first row seen for the collection; later rows only add codes.
            /// </summary>
            public string nom_collection = "";
            /// <summary>
            /// Each entry is a code followed by ", "; the report strips the last two characters of
            /// the joined text.
            /// </summary>
            public System.Collections.Generic.List<string> texte = new System.Collections.Generic.List<string>();
        }
    }
}
