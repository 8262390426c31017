/*
 * Builds up to four fixed-width text exports from the database: articles, orders, transfers and
 * customer orders. Each one is switched on by its own configuration flag, and all finished files
 * are e-mailed as attachments before the temporary files are deleted. For each export,
 * ReturnCptFile reads a counter from params_base, and the file name is a two-letter prefix plus
 * that number. A SQLDirectReader callback streams the rows into a temporary ASCII file framed by a
 * D header and an F footer, and SauveCptFile then stores the counter. The order, transfer and
 * customer-order exports also queue tag updates for headers whose tag was empty and send them
 * through SendToReplicateur in batches. The lists of temporary paths and attachment names are
 * appended together so they stay parallel when SendFiles receives them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
//
using LoadResources;
using TemplateObjet;
using TemplateObjet.API;
using NetworkLayer.Comm;
using DalvaFen.Constantes;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionBase.Replication;
using RepGestionSQL;

namespace evleNex
{
    /// <summary>
    /// Scheduled task whose Run method produces the exports described by its _Configuration, using
    /// the counter helpers, the replicator senders and _PadRight to build every file.
    /// </summary>
    public class TacheRalvemex : CronTacheWithArgs<CronArgsRalvemex>
    {
        /// <summary>
        /// Compared with the first two characters of each code in every export's barcode subquery,
        /// so only type 1 codes with this prefix qualify. Articles with no such code are dropped by
        /// "barre.code IS NOT NULL".
        /// </summary>
        private string DebutCode = "88";

        private Dictionary<string, string> _DicLibelle = new Dictionary<string, string>();

        /// <summary>
        /// Reads a leading integer from free text. Digits and '-' are collected, spaces are skipped
        /// wherever they appear, and the first other character stops the scan. For example, " 12 x"
        /// gives "12" and returns 12, and "1 2cm" gives "12".
        /// </summary>
        private int ReturnNum(string donnee)
        {
            string cn = "";
            string scn = donnee;
            foreach (char c in scn)
            {
                if (c >= '0' && c <= '9' || c == '-')
                    cn += c;
                else if (c != ' ')
                    break;
            }

            // Convert.ToInt32 throws on an empty result, a lone "-", a misplaced sign such as
            // "12-3" or a value beyond Int32. Each of these yields 0, so "x12" returns 0 because
            // the scan stops before any digit.
            try
            {
                return Convert.ToInt32(cn);
            }
            catch { return 0; }
        }
        /// <summary>
        /// Execution de la tache
        /// </summary>
        /// <param name="CronTraitment"></param>
        /// <param name="SqlConnection"></param>
        /// <param name="OutArgs"></param>
        protected override void Run(TemplateObjet.ProgressTraitment CronTraitment,
                                    System.Data.IDbConnection SqlConnection,
                                    CronTache.CronTacheRunOutArgs OutArgs)
        {
            // No catch follows, so any exception from an export or from the mail leaves Run after
            // the finally block has deleted the temporary files collected so far.
            OutArgs.IsError = false;

            // Holds the temporary paths of the files written. The finally block at the end deletes
            // each of them whether the mail was sent or not.
            List<string> fichiers = new List<string>();  //Pour ajout à la fin pour l'email
                
            try
            {
                // Attachment names in the same order as fichiers. Each export adds to both lists
                // one right after the other, so index i of one matches index i of the other.
                List<string> nomfichiers = new List<string>();
                // Keeps the transfer export's counter so the customer-order export, which reads
                // the same key, can avoid the same file name. It stays 0 when transfers are
                // disabled, and ReturnCptFile never returns 0, so no shift happens then.
                int cptTra = 0;

                if (this._Configuration.ExportArticle)
                {
                    #region Export Article
                    // Next file number for this export, always in 1..999999. For example, a stored
                    // 41 gives 42, and a missing or unreadable value gives 1.
                    int cptfile = ReturnCptFile("ralvemexcptarticle", SqlConnection, CronTraitment);
                    StringBuilder sql = new StringBuilder();
                    sql.Append("SELECT ");
                    sql.Append("barre.code, ");
                    sql.Append("m.code_modele, n2.libelle, lt.libelle, m.libelle, ");
                    sql.Append("c4.libelle, ");
                    sql.Append("c3.libelle ");
                    sql.Append("FROM article AS art ");
                    sql.Append("LEFT JOIN critmod as cm ON (art.no_critmod = cm.no_critmod) ");
                    sql.Append("LEFT JOIN niveau2 as n2 ON (n2.no_niveau2 = cm.no_niveau2) ");
                    sql.Append("LEFT JOIN modele AS m ON (m.no_modele = cm.no_modele) ");
                    sql.Append("LEFT JOIN categorie3 as c3 ON (c3.no_categorie3 = m.no_categorie3) ");
                    sql.Append("LEFT JOIN categorie4 as c4 ON (c4.no_categorie4 = m.no_categorie4) ");
                    sql.Append("LEFT JOIN libtaille as lt ON (lt.no_libtaille = art.no_libtaille) ");
                    // The derived table keeps one code per (no_critmod, no_libtaille) pair, the
                    // first element of the accumulated array. The cast to character(30) space-pads
                    // it, and the output later truncates it to 16 characters.
                    sql.Append("LEFT JOIN (");
                    sql.Append("SELECT  (array_accum(c.code) :: character(30)[])[1] as code, cc.no_critmod, cc.no_libtaille ");
                    sql.Append("FROM code AS c ");
                    sql.Append("LEFT JOIN critcode cc ON (c.no_code = cc.no_code) ");
                    sql.AppendFormat("WHERE c.type = 1 AND substr(c.code, 1, 2) = '{0}' ", this.DebutCode);
                    sql.Append("GROUP BY cc.no_critmod, cc.no_libtaille");
                    sql.Append(") AS barre ON(barre.no_libtaille = art.no_libtaille AND barre.no_critmod = art.no_critmod) ");

                    // Only articles of the configured store that have a qualifying code are
                    // exported. Rows without such a code are excluded, because the LEFT JOIN
                    // leaves barre.code null for them.
                    sql.AppendFormat("WHERE art.no_magasin = '{0}' AND barre.code IS NOT NULL",
                                     this._Configuration.No_Magasin);


                    // The rows are first written to a daemon temporary file. The final name only
                    // appears as the attachment name passed to SendFiles.
                    string tmpFilename = this.Environment.Daemon.GetNewTmpFilename();
                    // Six-digit zero-padded number after the prefix. For example, counter 42 gives
                    // "DA000042", and the attachment becomes "DA000042.Txt".
                    string NomFile = string.Format("DA{0:000000}", cptfile);
                    SQLDirectReader dr = new SQLDirectReader(SqlConnection, sql.ToString());

                    //On passera le nom du fichier temporaire et le nom du fichier final en argument
                    dr.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        // The file is overwritten, not appended, and written as ASCII, so any
                        // character outside ASCII, such as an accented letter, is written as '?'.
                        StreamWriter file = new StreamWriter(tmpFilename, false, Encoding.ASCII);
                        try
                        {
                            DateTime date = DateTime.Now;
                            // Starts at 2 so the footer count includes the D header and the F
                            // footer as well as every record line.
                            int cptLig = 2;
                            #region Entete
                            StringBuilder sb = new StringBuilder();
                            sb.Append("D");
                            sb.Append(NomFile.PadRight(20));
                            // Header layout is "D", the file name padded to 20, then the run time
                            // as yyyyMMddHHmmss. At 2024-03-05 09:07:02 this gives
                            // "20240305090702", a 35-character line in all.
                            sb.AppendFormat("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}", date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
                            file.WriteLine(sb.ToString());
                            #endregion

                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();

                                #region Constantes
                                // Reads by column index, so Famille holds lt.libelle (column 3)
                                // and Lib4 holds m.libelle (column 4), while Lib2 and Lib3 are
                                // m.code_modele and n2.libelle.
                                string Lib1 = SqlDataResult.DataReader.GetString(0);
                                string Lib2 = SqlDataResult.DataReader.GetString(1);
                                string Lib3 = SqlDataResult.DataReader.GetString(2);
                                string Lib4 = SqlDataResult.DataReader.GetString(4);
                                string Famille = SqlDataResult.DataReader.GetString(3);
                                string Coloris = SqlDataResult.DataReader.GetString(5);
                                string Couleur = SqlDataResult.DataReader.GetString(6);

                                // The numeric value is taken from c3.libelle, so "12 blue" gives
                                // 12 and text with no leading number gives 0.
                                int couleur = this.ReturnNum(Couleur);
                                int optionnel1 = 0;
                                int optionnel2 = 0;
                                int optionnel3 = 0;
                                // Coloris (c4.libelle) is split on 'x' or 'X' into three numbers.
                                // For example, "6x12x24" gives PCB 6, Colis 12 and Carton 24.
                                // Split always returns at least one element, so the first value is
                                // always read, and parts beyond the third are ignored.
                                string[] colis = Coloris.Split('x', 'X');
                                if (colis.Length > 0) optionnel2 = this.ReturnNum(colis[0]);
                                if (colis.Length > 1) optionnel1 = this.ReturnNum(colis[1]);
                                if (colis.Length > 2) optionnel3 = this.ReturnNum(colis[2]);
                                #endregion

                                #region Article
                                // Article record: "RAE", "M", then fixed-width fields. _PadRight
                                // makes each text field exactly its width, so field positions stay
                                // stable whatever the data length.
                                StringBuilder line = new StringBuilder();
                                line.Append("RAE");
                                line.Append("M");
                                line.Append(this._PadRight(this._Configuration.CodeSociete, 5));
                                line.Append(this._PadRight(Lib1, 16));
                                // The model code, n2 label and size label are combined by
                                // FormatString.SansChaineVide and then cut or padded to 35
                                // characters.
                                line.Append(this._PadRight(FormatString.SansChaineVide(new string[] { Lib2, Lib3, Famille }), 35));
                                line.Append(this._PadRight(Lib4, 70));
                                line.Append("".PadRight(70));
                                line.Append("".PadRight(70));
                                line.Append("".PadRight(70));
                                line.Append("1");
                                line.Append("0");
                                line.Append("0");
                                line.Append("0");
                                line.Append("0");
                                line.Append("1");
                                line.Append("0");
                                line.Append("A");
                                // PadLeft on "0" gives runs of zeros, here "00000" and then ten
                                // zeros.
                                line.Append("0".PadLeft(5, '0'));
                                line.Append("0".PadLeft(10, '0'));
                                // Numbers are left-padded to nine characters with zeros. A
                                // negative value keeps its sign in place, so -3 becomes
                                // "0000000-3".
                                line.Append(optionnel2.ToString().PadLeft(9, '0')); //PCB
                                line.Append(optionnel1.ToString().PadLeft(9, '0')); //Colis
                                line.Append(optionnel3.ToString().PadLeft(9, '0')); //Carton
                                line.Append("0".PadLeft(9, '0'));
                                line.Append(couleur.ToString().PadLeft(9, '0'));
                                line.Append("".PadLeft(15));
                                line.Append("".PadLeft(15));
                                line.Append("".PadLeft(15));
                                line.Append("".PadLeft(60));
                                line.Append("X");
                                // Every database row produces two lines, an RAE line and an RAB
                                // line, which is why cptLig is incremented after each.
                                file.WriteLine(line.ToString());
                                cptLig++;
                                #endregion

                                #region Barre
                                // Barcode record: the same code fills both the 16-character and
                                // the 35-character fields.
                                line = new StringBuilder();
                                line.Append("RAB");
                                line.Append("M");
                                line.Append(this._PadRight(this._Configuration.CodeSociete, 5));
                                line.Append(this._PadRight(Lib1, 16));
                                line.Append(this._PadRight(Lib1, 35));
                                line.Append("".PadLeft(30));
                                line.Append("X");
                                file.WriteLine(line.ToString());
                                cptLig++;
                                #endregion
                            }

                            #region Pied
                            StringBuilder eof = new StringBuilder();
                            eof.Append("F");
                            // Footer: "F", the nine-digit line count, then the same timestamp as
                            // the header. For example, three rows give 2 + 3×2 = 8 and
                            // "F000000008…".
                            eof.AppendFormat("{0:000000000}", cptLig);
                            eof.AppendFormat("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}", date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
                            file.WriteLine(eof.ToString());
                            #endregion
                        }
                        finally
                        {
                            // Closing in finally flushes and releases the file even if reading a
                            // row throws.
                            file.Close();
                        }

                        //Sauve compteur
                        this.SauveCptFile(cptfile, "ralvemexcptarticle", SqlConnection, CronTraitment);
                    };
                    // Runs the query and passes its result to the callback above. The file and the
                    // counter update happen within this call.
                    dr.Execute(CronTraitment);

                    // Both lists grow together here, keeping paths and attachment names aligned
                    // for SendFiles.
                    fichiers.Add(tmpFilename);
                    nomfichiers.Add(NomFile + ".Txt");

                    #endregion
                }


                if (this._Configuration.ExportCde)
                {
                    #region Export Commandes
                    // The orders export keeps its own counter under a separate params_base key.
                    int cptfile = ReturnCptFile("ralvemexcptcde", SqlConnection, CronTraitment);
                    StringBuilder sql = new StringBuilder();
                    sql.Append("SELECT ");
                    // Per detail row, the query returns the code, the order number, the earliest
                    // l.date_liv, the line number, qt_cde - qt_liv - qt_ann, and the order's tag.
                    sql.Append("barre.code, e.no_entcde, min(l.date_liv), l.no_ligcde, d.qt_cde - d.qt_liv - d.qt_ann, e.tag  ");
                    sql.Append("FROM detcde AS d ");
                    sql.Append("LEFT JOIN ligcde AS l ON(l.no_ligcde = d.no_ligcde) ");
                    sql.Append("LEFT JOIN entcde AS e ON(l.no_entcde = e.no_entcde) ");
                    sql.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
                    sql.Append("LEFT JOIN critmod as cm ON (a.no_critmod = cm.no_critmod) ");
                    sql.Append("LEFT JOIN (");
                    sql.Append("SELECT  (array_accum(c.code) :: character(30)[])[1] as code, cc.no_critmod, cc.no_libtaille ");
                    sql.Append("FROM code AS c ");
                    sql.Append("LEFT JOIN critcode cc ON (c.no_code = cc.no_code) ");
                    sql.AppendFormat("WHERE c.type = 1 AND substr(c.code, 1, 2) = '{0}' ", this.DebutCode);
                    sql.Append("GROUP BY cc.no_critmod, cc.no_libtaille");
                    sql.Append(") AS barre ON(barre.no_libtaille = a.no_libtaille AND barre.no_critmod = a.no_critmod) ");

                    // The query keeps orders of the configured store with maj = 2 whose flag_type
                    // has its low two bits equal to 0 or 1. An order must also have been entered
                    // within the last NJour days or still have an empty tag.
                    sql.AppendFormat("WHERE e.no_magasin = '{0}' AND barre.code IS NOT NULL AND maj = 2 AND ((flag_type & 3) = 0 OR (flag_type & 3) = 1) and (e.date_ent + interval '{1} day' >= now() OR e.tag = '') ",
                                     this._Configuration.No_Magasin, this._Configuration.NJour);
                    // Grouping includes d.no_detcde, so each detail row stays a separate result
                    // row while min(l.date_liv) is taken within it.
                    sql.Append("GROUP BY barre.code, e.no_entcde, l.no_ligcde, d.qt_cde - d.qt_liv - d.qt_ann, d.no_detcde, e.tag ");
                    // The ORDER BY keeps every order's rows together, which the header detection
                    // below relies on.
                    sql.Append("ORDER BY e.no_entcde, l.no_ligcde, d.no_detcde ");

                    string tmpFilename = this.Environment.Daemon.GetNewTmpFilename();
                    string NomFile = String.Format("DR{0:000000}", cptfile);
                    // Collects tag updates during the read, and they are sent only after the file
                    // is written.
                    Instructions ins = new Instructions();
                    SQLDirectReader dr = new SQLDirectReader(SqlConnection, sql.ToString());

                    //On passera le nom du fichier temporaire et le nom du fichier final en argument
                    dr.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        StreamWriter file = new StreamWriter(tmpFilename, false, Encoding.ASCII);
                        try
                        {
                            DateTime date = DateTime.Now;
                            int cptLig = 2;
                            #region Entete
                            StringBuilder sb = new StringBuilder();
                            sb.Append("D");
                            sb.Append(NomFile.PadRight(20));
                            sb.AppendFormat("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}", date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
                            file.WriteLine(sb.ToString());
                            #endregion

                            // Number of the last order whose RPE header was written. It starts
                            // empty so the first row always writes a header.
                            string nent = "";
                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();

                                #region Constantes
                                string Lib1 = SqlDataResult.DataReader.GetString(0);
                                string NoEntCde = SqlDataResult.DataReader.GetString(1);
                                // The order number is prefixed with "C", so 123 becomes "C123".
                                // The same prefix is used for line numbers.
                                string NoEntCde2 = "C" + NoEntCde;
                                DateTime DateLivrai = SqlDataResult.DataReader.GetDateTime(2);
                                string NoLigCde = "C" + SqlDataResult.DataReader.GetString(3);
                                Int32 Qte = SqlDataResult.DataReader.GetInt32(4);
                                string Relai = SqlDataResult.DataReader.GetString(5);
                                #endregion

                                StringBuilder line;


                                // A header is written when the order number changes from the
                                // previous row. With rows sorted by order, each order gets one RPE
                                // line before its RPL lines.
                                if (nent != NoEntCde2)
                                {
                                    #region Entete Commander
                                    line = new StringBuilder();
                                    line.Append("RPE");
                                    line.Append(this._PadRight(this._Configuration.CodeSociete, 5));
                                    line.Append("RCP");
                                    line.Append(this._PadRight(NoEntCde2, 20));
                                    line.Append(" ");
                                    line.Append("".PadRight(13));
                                    line.Append("".PadRight(13));
                                    // The header date is yyyyMMdd from the first row of that
                                    // order, for example 2024-03-05 gives "20240305".
                                    line.AppendFormat("{0:0000}{1:00}{2:00}", DateLivrai.Year, DateLivrai.Month, DateLivrai.Day);
                                    line.Append("".PadLeft(100)); // Variable supprimée
                                    line.Append("X");
                                    file.WriteLine(line.ToString());
                                    cptLig++;
                                    #endregion

                                    nent = NoEntCde2;
                                    // Only orders whose tag is empty get an update, setting tag to
                                    // the lowercase prefixed number, for example "C123" becomes
                                    // "c123". Once tagged, an order is selected only while it is
                                    // within the NJour-day window.
                                    if (Relai == "")
                                        ins.Add(new InstructionUpdate("entcde",
                                                                       new Field[] { new Field("tag", NoEntCde2.ToLower()) },
                                                                       NoEntCde));
                                }
                                line = new StringBuilder();
                                line.Append("RPL");
                                line.Append(this._PadRight(this._Configuration.CodeSociete, 5));
                                line.Append("RCP");
                                line.Append(this._PadRight(NoEntCde2, 20));
                                line.Append(this._PadRight(NoLigCde, 20));
                                line.Append(this._PadRight(Lib1, 16));
                                line.Append("STD");
                                // Nine-character quantity: positive as nine digits, negative as
                                // "-" plus eight digits, zero as nine zeros. For example, 42 gives
                                // "000000042" and -5 gives "-00000005".
                                line.Append(String.Format("{0:000000000;-00000000;000000000}", Qte));  //-1 si avoir ?
                                line.Append("0".PadLeft(9, '0'));
                                line.Append("0".PadLeft(9, '0'));
                                line.Append("0".PadLeft(9, '0'));
                                line.Append("".PadLeft(30));
                                line.Append("".PadLeft(30));
                                line.Append("X");

                                file.WriteLine(line.ToString());
                                cptLig++;
                            }

                            #region Pied
                            StringBuilder eof = new StringBuilder();
                            eof.Append("F");
                            eof.AppendFormat("{0:000000000}", cptLig);
                            eof.AppendFormat("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}", date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
                            file.WriteLine(eof.ToString());
                            #endregion
                        }
                        finally
                        {
                            file.Close();
                        }

                        //Sauve compteur
                        this.SauveCptFile(cptfile, "ralvemexcptcde", SqlConnection, CronTraitment);

                        #region Update
                        // Sends the queued updates after the file and counter are handled, in
                        // batches.
                        Instructions InsUpdate = new Instructions();
                        foreach (Instruction i in ins)
                        {
                            InsUpdate.Add(i);

                            // A batch is sent once it holds 41 instructions. For example, 100
                            // updates go out as 41, 41 and then 18.
                            if (InsUpdate.Count > 40)
                            {
                                this.SendToReplicateur(CronTraitment, InsUpdate, SqlConnection, RepPriorities.HighPriority);
                                InsUpdate.Clear();
                            }
                        }
                        // Sends whatever is left after the loop, and nothing when no order needed
                        // a tag.
                        if (InsUpdate.Count > 0)
                        {
                            this.SendToReplicateur(CronTraitment, InsUpdate, SqlConnection, RepPriorities.HighPriority);
                            InsUpdate.Clear();
                        }
                        #endregion

                    };
                    dr.Execute(CronTraitment);
                    fichiers.Add(tmpFilename);
                    nomfichiers.Add(NomFile + ".Txt");

                    #endregion
                }

                if (this._Configuration.ExportTranfert)
                {
                    #region Export Transfert
                    // The transfer counter is kept in cptTra as well, so the customer-order export
                    // can tell whether it received the same number.
                    int cptfile = ReturnCptFile("ralvemexcpttra", SqlConnection, CronTraitment);
                    cptTra = cptfile;
                    StringBuilder sql = new StringBuilder();
                    sql.Append("SELECT ");
                    // Columns 5–12 come from the magasin reached through the destination article
                    // ac, and column 14 is l.code_ligne, which is read as a 64-bit integer.
                    sql.Append("barre.code, e.no_enttra, min(l.date_tra), l.no_ligtra, d.qt_d - d.qt_a, ");
                    sql.Append("m.t_nomsociete, ma.adresse1, ma.adresse2, ma.adresse3, ma.code_postal, ma.ville, ma.tel1, ma.mail1,  ");
                    sql.Append("e.libelle, l.code_ligne, mo.code_modele, n2.libelle,lt.libelle, ma.code_magasin, e.tag, p.codeiso ");
                    sql.Append("FROM dettra AS d ");
                    sql.Append("LEFT JOIN ligtra AS l ON(l.no_ligtra = d.no_ligtra) ");
                    sql.Append("LEFT JOIN enttra AS e ON(l.no_enttra = e.no_enttra) ");
                    sql.Append("LEFT JOIN article AS a ON(a.no_article = d.no_articled) ");
                    sql.Append("LEFT JOIN libtaille AS lt ON(a.no_libtaille = lt.no_libtaille) ");
                    sql.Append("LEFT JOIN article AS ac ON(ac.no_article = d.no_articlec) ");

                    sql.Append("LEFT JOIN critmod AS cm ON (a.no_critmod = cm.no_critmod) ");
                    sql.Append("LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = cm.no_niveau2) ");
                    sql.Append("LEFT JOIN modele AS mo ON (mo.no_modele = cm.no_modele) ");
                    sql.Append("LEFT JOIN magasin AS ma ON (ac.no_magasin = ma.no_magasin) ");
                    sql.Append("LEFT JOIN pays AS p ON (p.no_pays = ma.no_pays) ");
                    sql.Append("LEFT JOIN (");
                    sql.Append("SELECT  (array_accum(c.code) :: character(30)[])[1] as code, cc.no_critmod, cc.no_libtaille ");
                    sql.Append("FROM code AS c ");
                    sql.Append("LEFT JOIN critcode cc ON (c.no_code = cc.no_code) ");
                    sql.AppendFormat("WHERE c.type = 1 AND substr(c.code, 1, 2) = '{0}' ", this.DebutCode);
                    sql.Append("GROUP BY cc.no_critmod, cc.no_libtaille");
                    sql.Append(") AS barre ON(barre.no_libtaille = a.no_libtaille AND barre.no_critmod = a.no_critmod) ");

                    // The query keeps transfers whose source article belongs to the configured
                    // store, with e.maj <> -1, not cancelled, and either within NJour days or with
                    // an empty tag.
                    sql.AppendFormat("WHERE a.no_magasin = '{0}' AND barre.code IS NOT NULL AND e.maj <> -1 AND annulation = false and (e.date_ent + interval '{1} day' >= now() OR e.tag = '') ",
                                     this._Configuration.No_Magasin, this._Configuration.NJour);

                    sql.Append("GROUP BY barre.code, e.no_enttra, l.no_ligtra, d.qt_d, d.qt_a, s.nom, ma.adresse1, ma.adresse2, ma.adresse3, ma.code_postal, ma.ville, ma.tel1, ma.mail1, e.libelle, l.code_ligne, mo.code_modele, n2.libelle,lt.libelle, d.no_dettra, ma.code_magasin, e.tag, p.codeiso ");
                    sql.Append("ORDER BY e.no_enttra, l.no_ligtra, d.no_dettra ");

                    string tmpFilename = this.Environment.Daemon.GetNewTmpFilename();
                    // Transfer files use the "DO" prefix, for example counter 7 gives "DO000007".
                    string NomFile = String.Format("DO{0:000000}", cptfile);
                    Instructions ins = new Instructions();
                    SQLDirectReader dr = new SQLDirectReader(SqlConnection, sql.ToString());

                    //On passera le nom du fichier temporaire et le nom du fichier final en argument
                    dr.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        StreamWriter file = new StreamWriter(tmpFilename, false, Encoding.ASCII);
                        try
                        {
                            DateTime date = DateTime.Now;
                            int cptLig = 2;
                            #region Entete
                            StringBuilder sb = new StringBuilder();
                            sb.Append("D");
                            sb.Append(NomFile.PadRight(20));
                            sb.AppendFormat("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}", date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
                            file.WriteLine(sb.ToString());
                            #endregion

                            string nent = "";
                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();

                                #region Variables
                                string libellebarre = SqlDataResult.DataReader.GetString(0);
                                string noentrée = SqlDataResult.DataReader.GetString(1);
                                // Transfer numbers and line numbers are prefixed with "T", so 55
                                // becomes "T55".
                                string noentrée2 = "T" + noentrée;
                                DateTime datelivraison = SqlDataResult.DataReader.GetDateTime(2);
                                string nolig = "T" + SqlDataResult.DataReader.GetString(3);
                                int quantité = SqlDataResult.DataReader.GetInt32(4);
                                string societe = SqlDataResult.DataReader.GetString(5);
                                string adresse1 = SqlDataResult.DataReader.GetString(6);
                                string adresse2 = SqlDataResult.DataReader.GetString(7);
                                string adresse3 = SqlDataResult.DataReader.GetString(8);
                                string codepostal = SqlDataResult.DataReader.GetString(9);
                                string ville = SqlDataResult.DataReader.GetString(10);
                                string tel1 = SqlDataResult.DataReader.GetString(11);
                                string mail1 = SqlDataResult.DataReader.GetString(12);
                                string libentrée = SqlDataResult.DataReader.GetString(13);
                                long nolignetard = SqlDataResult.DataReader.GetInt64(14);
                                string nomodele = SqlDataResult.DataReader.GetString(15);
                                string libfamille = SqlDataResult.DataReader.GetString(16);
                                string Couleurcomplete = SqlDataResult.DataReader.GetString(17);
                                string codemagasin = SqlDataResult.DataReader.GetString(18);
                                string relai = SqlDataResult.DataReader.GetString(19);
                                string pays = SqlDataResult.DataReader.GetString(20);

                                // The text after the first '-' of p.codeiso is used as the country
                                // code. The value must contain a '-', otherwise indexing t[1]
                                // throws and the whole run stops.
                                string[] t = pays.Split('-');
                                string morigine = t[1];
                                #endregion

                                StringBuilder line;


                                // A new OPE header and OPC line are written each time the transfer
                                // number changes. This relies on the ORDER BY on e.no_enttra.
                                if (nent != noentrée2)
                                {
                                    #region Entete Transfert

                                    line = new StringBuilder();
                                    line.Append("OPE");
                                    line.Append(this._PadRight(this._Configuration.CodeSociete, 5));
                                    line.Append(this._PadRight(noentrée2, 20));
                                    line.Append("".PadRight(13));
                                    line.Append(this._PadRight(codemagasin, 13));//Magasin
                                    line.Append(this._PadRight(societe, 35));// Nom de magasin de destination
                                    line.Append(this._PadRight(adresse1, 35));//Adresse1
                                    line.Append(this._PadRight(adresse2, 35));//Adresse2

                                    line.Append(this._PadRight(adresse3, 35));// Adresse 3

                                    line.Append("".PadRight(35));  //Variable Supprimée

                                    line.Append(this._PadRight(codepostal, 9));//Code postal
                                    line.Append(this._PadRight(ville, 35));//Ville
                                    // The country code is appended as is, without _PadRight, so
                                    // its width is the width of the value read.
                                    line.Append(morigine);//Orgine du pays
                                    line.Append(this._PadRight(tel1, 20));//Tél1
                                    line.Append(this._PadRight(mail1, 60)); //mail
                                    // PadRight without truncation: a code longer than 13
                                    // characters keeps its full length and shifts the following
                                    // fields.
                                    line.Append(this._Configuration.CodeTransport.PadRight(13));//Transport
                                    line.Append("".PadRight(13));//Variable supprimée
                                    line.AppendFormat("{0:0000}{1:00}{2:00}", datelivraison.Year, datelivraison.Month, datelivraison.Day);
                                    line.Append("".PadRight(20));//Num facture
                                    line.Append("1");
                                    // PadRight on "0" with '0' yields nine zeros, the same as the
                                    // PadLeft form used elsewhere.
                                    line.Append("0".PadRight(9, '0'));
                                    line.Append("EUR");
                                    line.Append("FR ");
                                    line.Append("1");
                                    line.Append("0".PadRight(9, '0'));
                                    line.Append("".PadRight(15));
                                    line.Append("".PadLeft(85)); // Variable supprimée
                                    line.Append("X");

                                    file.WriteLine(line.ToString());
                                    cptLig++;

                                    nent = noentrée2;
                                    // Only transfers whose tag is empty get a tag update, for
                                    // example "T55" becomes "t55".
                                    if (relai == "")
                                        ins.Add(new InstructionUpdate("enttra",
                                                                       new Field[] { new Field("tag", noentrée2.ToLower()) },
                                                                       noentrée));
                                    //Relai pour Ralvemex
                                    line = new StringBuilder();
                                    // OPC line carrying e.libelle, cut or padded to 70 characters
                                    // after the "LIV" marker.
                                    line.Append("OPC");
                                    line.Append(this._PadRight(this._Configuration.CodeSociete, 5));
                                    line.Append(this._PadRight(noentrée2, 20));
                                    line.Append("LIV");
                                    line.Append(this._PadRight(libentrée, 70));
                                    line.Append("X");

                                    file.WriteLine(line.ToString());
                                    cptLig++;

                                    #endregion
                                }
                                line = new StringBuilder();
                                line.Append("OPL");
                                line.Append(this._PadRight(this._Configuration.CodeSociete, 5));
                                line.Append(this._PadRight(noentrée2, 20));
                                // The line field is code_ligne shifted right by 14 bits and
                                // zero-padded to seven digits. For example, 49157 (3×16384 + 5)
                                // gives 3 and "0000003".
                                line.Append((nolignetard >> 14).ToString().PadLeft(7, '0'));
                                line.Append(this._PadRight(libellebarre, 16));
                                line.Append("".PadLeft(15)); // Variable supprimée
                                // Same nine-character signed quantity layout as in the orders
                                // export.
                                line.Append(String.Format("{0:000000000;-00000000;000000000}", quantité));  //-1 si avoir ?
                                line.Append(this._PadRight(nolig, 20));
                                line.Append("".PadLeft(30));

                                line.Append("X");

                                file.WriteLine(line.ToString());
                                cptLig++;

                                // Each transfer row yields an OPL line and an OLC line, so the
                                // footer count grows by two per row plus two per header.
                                line = new StringBuilder();
                                line.Append("OLC");
                                line.Append(this._PadRight(this._Configuration.CodeSociete, 5));
                                line.Append(this._PadRight(noentrée2, 20));
                                line.Append((nolignetard >> 14).ToString().PadLeft(7, '0'));
                                line.Append("LIV");
                                line.Append(this._PadRight(FormatString.SansChaineVide(new string[] { nomodele, libfamille, Couleurcomplete }), 70));
                                line.Append("X");

                                file.WriteLine(line.ToString());
                                cptLig++;

                            }

                            #region Pied
                            StringBuilder eof = new StringBuilder();
                            eof.Append("F");
                            eof.AppendFormat("{0:000000000}", cptLig);
                            eof.AppendFormat("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}", date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
                            file.WriteLine(eof.ToString());
                            #endregion
                        }
                        finally
                        {
                            file.Close();
                        }

                        //Sauve compteur
                        this.SauveCptFile(cptfile, "ralvemexcpttra", SqlConnection, CronTraitment);

                        #region Update
                        Instructions InsUpdate = new Instructions();
                        foreach (Instruction i in ins)
                        {
                            InsUpdate.Add(i);

                            if (InsUpdate.Count > 40)
                            {
                                this.SendToReplicateur(CronTraitment, InsUpdate, SqlConnection, RepPriorities.HighPriority);
                                InsUpdate.Clear();
                            }
                        }
                        if (InsUpdate.Count > 0)
                        {
                            this.SendToReplicateur(CronTraitment, InsUpdate, SqlConnection, RepPriorities.HighPriority);
                            InsUpdate.Clear();
                        }
                        #endregion
                    };
                    dr.Execute(CronTraitment);

                    fichiers.Add(tmpFilename);
                    nomfichiers.Add(NomFile + ".Txt");

                    #endregion
                }


                if (this._Configuration.ExportCdeClient)
                {
                    #region Export Commandes Clients
                    // Same key as the transfer export and the same "DO" prefix. When both are
                    // enabled, the number is moved past the transfer's so the attachment names differ.
                    int cptfile = ReturnCptFile("ralvemexcpttra", SqlConnection, CronTraitment);
                    // When both exports get the same number, the next one is used, wrapping at the
                    // limit. For example, cptTra 41 gives 42 and cptTra 999999 gives 1. Any other
                    // value is kept as read.
                    if (cptfile == cptTra) cptfile = cptTra % 999999 + 1;
                    StringBuilder sql = new StringBuilder();
                    sql.Append("SELECT ");
                    // Column 13 is the literal '', so libentree is always empty and the OPC line
                    // written here carries only spaces after "LIV".
                    sql.Append("barre.code, e.no_si_entcdecli, e.date_cde, l.no_si_ligcdecli, d.qte_cde - d.qte_annul, ");
                    sql.Append("me.nom, ad.adresse1, ad.adresse2, ad.adresse3, ad.code_postal, ad.ville, ad2.tel1, me.mail,  ");
                    sql.Append("'', l.codeligne, mo.code_modele, n2.libelle,lt.libelle, cd.codes, me.prenom, e.no_si_transporteur, e.refrelais, e.tag, p.codeiso ");
                    sql.Append("FROM si_detcdecli AS d ");
                    sql.Append("LEFT JOIN si_ligcdecli AS l ON(l.no_si_ligcdecli = d.no_si_ligcdecli) ");
                    sql.Append("LEFT JOIN si_entcdecli AS e ON(l.no_si_entcdecli = e.no_si_entcdecli) ");
                    sql.Append("LEFT JOIN article AS a ON(a.no_article = d.no_article) ");
                    sql.Append("LEFT JOIN libtaille AS lt ON(a.no_libtaille = lt.no_libtaille) ");

                    sql.Append("LEFT JOIN critmod AS cm ON (a.no_critmod = cm.no_critmod) ");
                    sql.Append("LEFT JOIN niveau2 AS n2 ON (n2.no_niveau2 = cm.no_niveau2) ");
                    sql.Append("LEFT JOIN modele AS mo ON (mo.no_modele = cm.no_modele) ");
                    sql.Append("LEFT JOIN adresses AS ad ON (ad.no_adresses = e.no_adresses) ");
                    sql.Append("LEFT JOIN pays AS p ON (ad.no_pays = p.no_pays) ");

                    sql.Append("LEFT JOIN membre AS me ON (me.no_membre = e.no_membre) ");
                    sql.Append("LEFT JOIN familleclient AS fc ON (me.no_familleclient = fc.no_familleclient) ");
                    sql.Append("LEFT JOIN adresses AS ad2 ON (ad2.no_adresses = fc.no_adresses) ");
                    sql.Append("LEFT JOIN (");
                    sql.Append("SELECT (array_accum(c.code) :: character(30)[])[1] as code, cc.no_critmod, cc.no_libtaille ");
                    sql.Append("FROM code AS c ");
                    sql.Append("LEFT JOIN critcode cc ON (c.no_code = cc.no_code) ");
                    sql.AppendFormat("WHERE c.type = 1 AND substr(c.code, 1, 2) = '{0}' ", this.DebutCode);
                    sql.Append("GROUP BY cc.no_critmod, cc.no_libtaille");
                    sql.Append(") AS barre ON(barre.no_libtaille = a.no_libtaille AND barre.no_critmod = a.no_critmod) ");
                    // Collects each member's card codes into an array, trimmed, with '0' for a
                    // card that has no code. Members without cards get NULL.
                    sql.Append("LEFT JOIN(SELECT c.no_membre, array_accum(trim(both from COALESCE(co.code, '0'))) AS codes ");
                    sql.Append("FROM carte AS c ");
                    sql.Append("LEFT JOIN codecarte AS cc ON(c.no_carte = cc.no_carte) ");
                    sql.Append("LEFT JOIN code AS co ON(cc.no_code = co.no_code) ");
                    sql.Append("GROUP BY c.no_membre ");
                    sql.Append(") AS cd ON(cd.no_membre = me.no_membre) ");

                    // The query keeps customer orders of the configured site with e.etat other
                    // than 50 and typecommande 0, either within NJour days of e.date_cde or still
                    // untagged.
                    sql.AppendFormat("WHERE e.no_si_site = '{0}' AND barre.code IS NOT NULL  AND e.etat <> {1} AND e.typecommande = 0 and (e.date_cde + interval '{2} day' >= now() OR e.tag = '') ",
                                     this._Configuration.No_Si_Site, 50, this._Configuration.NJour);
                    // The ORDER BY keeps each order's rows contiguous, which the header detection
                    // with ci needs.
                    sql.Append("ORDER BY e.no_si_entcdecli, l.no_si_ligcdecli, d.no_si_detcdecli ");

                    string tmpFilename = this.Environment.Daemon.GetNewTmpFilename();
                    // Same "DO" prefix as transfers, which is why the number may have been moved
                    // above.
                    string NomFile = String.Format("DO{0:000000}", cptfile);
                    Instructions ins = new Instructions();
                    SQLDirectReader dr = new SQLDirectReader(SqlConnection, sql.ToString());

                    //On passera le nom du fichier temporaire et le nom du fichier final en argument
                    dr.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        StreamWriter file = new StreamWriter(tmpFilename, false, Encoding.ASCII);
                        try
                        {
                            DateTime date = DateTime.Now;
                            int cptLig = 2;
                            #region Entete
                            StringBuilder sb = new StringBuilder();
                            sb.Append("D");
                            sb.Append(NomFile.PadRight(20));
                            sb.AppendFormat("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}", date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
                            file.WriteLine(sb.ToString());
                            #endregion

                            string ci = "";
                            // Maps a carrier number to its configured code. When the configuration
                            // lists a carrier twice, the first entry is kept.
                            Dictionary<string, string> d = new Dictionary<string, string>();
                            foreach (CronArgsRalvemex.CodeTransPort cdTr in this._Configuration.CodeTransPorts)
                                if (!d.ContainsKey(cdTr.No_Transporteur))
                                    d.Add(cdTr.No_Transporteur, cdTr.Code);
                            while (SqlDataResult.DataReader.Read())
                            {
                                Reader.CancelCheck();
                                #region Variables
                                string code = SqlDataResult.DataReader.GetString(0);
                                string no_si_entcdecli = SqlDataResult.DataReader.GetString(1);
                                // Customer order and line numbers are prefixed with "CC", so 77
                                // becomes "CC77".
                                string no_si_entcdecli2 = "CC" + no_si_entcdecli;
                                DateTime datecommande = SqlDataResult.DataReader.GetDateTime(2);
                                string no_si_ligcdecli = "CC" + SqlDataResult.DataReader.GetString(3);
                                Int32 quantite = SqlDataResult.DataReader.GetInt32(4);
                                string societe = SqlDataResult.DataReader.GetString(5);
                                string adresse1 = SqlDataResult.DataReader.GetString(6);
                                string adresse2 = SqlDataResult.DataReader.GetString(7);
                                string adresse3 = SqlDataResult.DataReader.GetString(8);
                                string codepostal = SqlDataResult.DataReader.GetString(9);
                                string ville = SqlDataResult.DataReader.GetString(10);
                                string tel1 = SqlDataResult.DataReader.GetString(11);
                                string mail1 = SqlDataResult.DataReader.GetString(12);
                                string libentree = SqlDataResult.DataReader.GetString(13);
                                long nolignetard = SqlDataResult.DataReader.GetInt64(14);
                                string nomodele = SqlDataResult.DataReader.GetString(15);
                                string libfamille = SqlDataResult.DataReader.GetString(16);
                                string couleur = SqlDataResult.DataReader.GetString(17);
                                // A NULL card array becomes a single empty string, so codecar[0]
                                // always exists.
                                string[] codecar = SqlDataResult.DataReader.IsDBNull(18) ? new string[] { "" } : (string[])SqlDataResult.DataReader.GetValue(18);
                                string prenom = SqlDataResult.DataReader.GetString(19);
                                string transporteur = SqlDataResult.DataReader.GetString(20);
                                string reltransporteur = SqlDataResult.DataReader.GetString(21);
                                string relai = SqlDataResult.DataReader.GetString(22);
                                string pays = SqlDataResult.DataReader.GetString(23);

                                string[] t = pays.Split('-');
                                // Same rule as in the transfer export: p.codeiso must contain a
                                // '-'.
                                string morigine = t[1];

                                string codetransporteur = "";
                                // A carrier missing from the configuration gives an empty code,
                                // written as 13 spaces.
                                if (d.ContainsKey(transporteur))
                                    codetransporteur = d[transporteur];

                                // The first name is passed through FormatString.StylePrenom and
                                // the surname (me.nom) is upper-cased, joined by one space.
                                string Prénom_nom = FormatString.StylePrenom(prenom) + " " + societe.ToUpper();
                                // The first code on the member's cards is the default. A code
                                // that, once left-padded to 13 with zeros, starts with "099" takes
                                // priority. A member with no card gets an empty code here.
                                string NoCarte = codecar[0];
                                // Example: for {"0000000012345", "991234567890"}, the second code
                                // pads to "0991234567890", so it is chosen over the first.
                                foreach (string s in codecar)
                                    if (s.PadLeft(13, '0').Substring(0, 3) == "099")
                                    {
                                        NoCarte = s;
                                        break;
                                    }
                                #endregion
                                StringBuilder line;

                                // The header is written once per customer order, when the prefixed
                                // number differs from the one last written.
                                if (ci != no_si_entcdecli2)
                                {
                                    #region Entete Commander
                                    line = new StringBuilder();
                                    line.Append("OPE");
                                    line.Append(this._PadRight(this._Configuration.CodeSociete, 5));
                                    line.Append(this._PadRight(no_si_entcdecli2, 20));
                                    line.Append("".PadRight(13));
                                    line.Append(this._PadRight(NoCarte, 13));//Carte fidelité
                                    line.Append(this._PadRight(Prénom_nom, 35));// Nom
                                    line.Append(this._PadRight(adresse1, 35));//Adresse1
                                    line.Append(this._PadRight(adresse2, 35));//Adresse2
                                    line.Append(this._PadRight(adresse3, 35));// Adresse 3
                                    line.Append("".PadRight(35));  //Variable Supprimée
                                    line.Append(this._PadRight(codepostal, 9));//Code postal
                                    line.Append(this._PadRight(ville, 35));//Ville
                                    // Unlike the transfer header, the country code is cut or
                                    // padded to exactly 2 characters here.
                                    line.Append(this._PadRight(morigine, 2));// Pays
                                    line.Append(this._PadRight(tel1, 20));//Tél1
                                    line.Append(this._PadRight(mail1, 60)); //mail
                                    // Carrier code and e.refrelais are padded to 13 without
                                    // truncation, so longer values widen the line.
                                    line.Append(codetransporteur.PadRight(13));//Transport
                                    line.Append(reltransporteur.PadRight(13));//Relais
                                    // The header date is e.date_cde as yyyyMMdd.
                                    line.AppendFormat("{0:0000}{1:00}{2:00}", datecommande.Year, datecommande.Month, datecommande.Day);
                                    line.Append("".PadRight(20));                                 //Num facture
                                    line.Append("1");
                                    line.Append("0".PadRight(9, '0'));
                                    line.Append("EUR");
                                    line.Append("FR ");
                                    line.Append("1");
                                    line.Append("0".PadRight(9, '0'));
                                    line.Append("".PadRight(15));
                                    line.Append("".PadLeft(85)); // Variable supprimée
                                    line.Append("X");

                                    file.WriteLine(line.ToString());
                                    cptLig++;

                                    ci = no_si_entcdecli2;
                                    // Untagged customer orders get tag set to the lowercase
                                    // number, for example "CC77" becomes "cc77".
                                    if (relai == "")
                                        ins.Add(new InstructionUpdate("si_entcdecli",
                                                                       new Field[] { new Field("tag", no_si_entcdecli2.ToLower()) },
                                                                       no_si_entcdecli));
                                    //Relai pour Ralvemex
                                    line = new StringBuilder();
                                    line.Append("OPC");
                                    line.Append(this._PadRight(this._Configuration.CodeSociete, 5));
                                    line.Append(this._PadRight(no_si_entcdecli2, 20));
                                    line.Append("LIV");
                                    line.Append(this._PadRight(libentree, 70));
                                    line.Append("X");
                                    file.WriteLine(line.ToString());
                                    cptLig++;


                                    #endregion
                                }
                                line = new StringBuilder();
                                line.Append("OPL");
                                line.Append(this._PadRight(this._Configuration.CodeSociete, 5));
                                line.Append(this._PadRight(no_si_entcdecli2, 20));
                                // Same 14-bit right shift of l.codeligne as in the transfer
                                // export, zero-padded to seven digits.
                                line.Append((nolignetard >> 14).ToString().PadLeft(7, '0'));
                                line.Append(this._PadRight(code, 16));
                                line.Append("".PadLeft(15)); // Variable supprimée
                                line.Append(String.Format("{0:000000000;-00000000;000000000}", quantite));  //-1 si avoir ?
                                line.Append(this._PadRight(no_si_ligcdecli, 20));
                                line.Append("".PadLeft(30));
                                line.Append("X");

                                file.WriteLine(line.ToString());
                                cptLig++;

                                line = new StringBuilder();
                                line.Append("OLC");
                                line.Append(this._PadRight(this._Configuration.CodeSociete, 5));
                                line.Append(this._PadRight(no_si_entcdecli2, 20));
                                line.Append((nolignetard >> 14).ToString().PadLeft(7, '0'));
                                line.Append("LIV");
                                line.Append(this._PadRight(FormatString.SansChaineVide(new string[] { nomodele, libfamille, couleur }), 70));
                                line.Append("X");

                                file.WriteLine(line.ToString());
                                cptLig++;
                            }

                            #region Pied
                            StringBuilder eof = new StringBuilder();
                            eof.Append("F");
                            eof.AppendFormat("{0:000000000}", cptLig);
                            eof.AppendFormat("{0:0000}{1:00}{2:00}{3:00}{4:00}{5:00}", date.Year, date.Month, date.Day, date.Hour, date.Minute, date.Second);
                            file.WriteLine(eof.ToString());
                            #endregion
                        }
                        finally
                        {
                            file.Close();
                        }

                        //Sauve compteur
                        this.SauveCptFile(cptfile, "ralvemexcpttra", SqlConnection, CronTraitment);

                        #region Update
                        Instructions InsUpdate = new Instructions();
                        foreach (Instruction i in ins)
                        {
                            InsUpdate.Add(i);

                            // Same batching as the other exports: a batch is sent at 41
                            // instructions, and the remainder goes after the loop.
                            if (InsUpdate.Count > 40)
                            {
                                this.SendToReplicateur(CronTraitment, InsUpdate, SqlConnection, RepPriorities.HighPriority);
                                InsUpdate.Clear();
                            }
                        }
                        if (InsUpdate.Count > 0)
                        {
                            this.SendToReplicateur(CronTraitment, InsUpdate, SqlConnection, RepPriorities.HighPriority);
                            InsUpdate.Clear();
                        }
                        #endregion
                    };
                    dr.Execute(CronTraitment);
                    fichiers.Add(tmpFilename);
                    nomfichiers.Add(NomFile + ".Txt");

                    #endregion
                }


                #region envoi Mail
                // HTML body whose paragraphs are translated through LoadPack, and the product name
                // is filled into the second paragraph.
                StringBuilder bodyfinal = new StringBuilder();
                bodyfinal.AppendLine("<p class=\"hello\">");
                bodyfinal.AppendLine(LoadResources.LoadPack.Translate("Bonjour,"));
                bodyfinal.AppendLine("</p>");
                bodyfinal.AppendLine("<p>");
                bodyfinal.AppendLine(LoadResources.LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un export de données.", LoadResources.LoadPack.ProductName));
                bodyfinal.AppendLine("</p>");
                bodyfinal.AppendLine("<p>");
                bodyfinal.AppendLine(LoadResources.LoadPack.Translate("Cette exportation étant terminée, vous en trouverez, jointe à ce message électronique, une copie au format CSV."));
                bodyfinal.AppendLine("</p>");
                bodyfinal.AppendLine("<p class=\"sign\">");
                bodyfinal.AppendLine(LoadResources.LoadPack.Translate("Le robot de tâches automatisées."));
                bodyfinal.AppendLine("</p>");

                // Only an exactly empty subject is replaced by the translated default.
                string subject = this._Configuration.EmailSubject;
                if (subject == string.Empty)
                    subject = LoadResources.LoadPack.Translate("Exportation de données Rensaren terminée");

                // Called even when no export flag is set, in which case both arrays are empty.
                // Paths and names are passed as two parallel arrays.
                this.SendFiles(CronTraitment, SqlConnection, this._Configuration.URL, this._Configuration.EmailAddress, this.NoProfil, "",
                                subject, bodyfinal.ToString(), fichiers.ToArray(), nomfichiers.ToArray(), true, false);
                #endregion
            }
            finally
            {
                // Effacement de tous les fichiers temporaires.
                foreach (string fichier in fichiers)
                    File.Delete(fichier);
            }
        }

        /// <summary>
        /// Envoie une instruction au replicateur (SQLite) par un appel au démon C#
        /// </summary>
        /// <param name="Source">Traitement</param>
        /// <param name="Instructions">Liste instruction</param>
        /// <param name="SqlConnection">Connexion SQL</param>
        /// <param name="RepPriorities">Type</param>
        /// <returns>No, nonreturns</returns>
        private NoReturns SendToReplicateur(ProgressTraitment Source, Instructions Instructions, System.Data.IDbConnection SqlConnection, RepPriorities RepPriorities)
        {
            // The collection initializer adds the given Instructions to the Operation's own
            // Instructions collection with the chosen priority. The Operation is then handed to
            // TraitementOperation, and its result is returned.
            Operation oper = new Operation { Priority = RepPriorities, Instructions = { Instructions } };
            //Envoi au démon Rensaren
            return oper.TraitementOperation(Source, this.Environment, SqlConnection);
        }

        /// <summary>
        /// Envoie une instruction au replicateur (SQLite) par un appel au démon C#
        /// </summary>
        /// <param name="Source">Traitement</param>
        /// <param name="Instruction">Instruction</param>
        /// <param name="SqlConnection">Connexion SQL</param>
        /// <param name="RepPriorities">Type</param>
        /// <returns>No, nonreturns</returns>
        private NoReturns SendToReplicateur(ProgressTraitment Source, Instruction Instruction, System.Data.IDbConnection SqlConnection, RepPriorities RepPriorities)
        {
            // Single-instruction form used by SauveCptFile, built the same way as the list form
            // above.
            Operation oper = new Operation { Priority = RepPriorities, Instructions = { Instruction } };
            //Envoi au démon Rensaren
            return oper.TraitementOperation(Source, this.Environment, SqlConnection);
        }

        #region Fichier de compte
        /// <summary>
        /// Reads params_value for the key, adds one, and wraps to 1 outside 1..999999. A missing
        /// row or a non-numeric value leaves 0 and returns 1, and a stored 999999 gives 1000000 and
        /// so returns 1.
        /// </summary>
        private int ReturnCptFile(string Variable, System.Data.IDbConnection SqlConnection, ProgressTraitment Source)
        {
            int fichier = 0;

            #region Récupérer fichier
            SQLDirectReader drfichier = new SQLDirectReader(SqlConnection,
                                                            string.Format("SELECT params_value FROM params_base WHERE params_key ='{0}'", Variable));
            drfichier.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
            {
                if (SqlDataResult.DataReader.Read())
                {
                    try
                    {
                        // Parse errors are swallowed so the counter falls back to 0 before the
                        // increment.
                        fichier = Convert.ToInt32(SqlDataResult.DataReader.GetString(0));
                    }
                    catch { }
                }
            };
            drfichier.Execute(Source);
            #endregion
            fichier++;
            //Si le chiffre est inférieur à 1 ou supérieur à 999999, on repart à 1
            if (fichier < 1 || fichier > 999999) fichier = 1;

            return fichier;
        }

        /// <summary>
        /// Writes the counter back by sending an InstInsToUpdate for params_base with params_key
        /// and params_value. It is sent at Normal priority, whereas the tag updates go at
        /// HighPriority.
        /// </summary>
        private void SauveCptFile(int CptFile, string Variable, System.Data.IDbConnection SqlConnection, ProgressTraitment Source)
        {
            InstInsToUpdate Inst;
            Inst = new InstInsToUpdate("params_base", new Field[] { new Field("params_key", Variable), new Field("params_value", CptFile) });
            SendToReplicateur(Source, Inst, SqlConnection, RepPriorities.Normal);
        }
        #endregion

        /// <summary>
        /// Returns exactly Taille characters, padding with spaces or truncating. For example,
        /// ("ABC", 5) gives "ABC  " and ("ABCDEFG", 5) gives "ABCDE". Donnee must not be null.
        /// </summary>
        private string _PadRight(string Donnee, int Taille)
        {
            return Donnee.PadRight(Taille).Substring(0, Taille);
        }
    }
}
