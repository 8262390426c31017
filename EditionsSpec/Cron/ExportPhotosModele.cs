/*
 * Exports model photos as resized JPEG files and sends them in one batch. A count query sized to
 * the same filter sets the progress total, then the main query streams photo rows. For each row it
 * decodes the stored image, resizes it, writes a temporary file and records a final name built
 * from the filename template. Decode, resize and save failures become per-photo warnings, but
 * empty photo data aborts the run. After sending, the outcome message gives count, size and
 * elapsed time, and any warning lists the errors and sets IsError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace EditionsSpec.Cron
{

    public class ExportPhotosModele : RepGestionBase.Utilitaire.TacheCron.CronTacheWithArgs<ExportPhotosModeleCronArgs>
    {
        /// <summary>
        /// Counters shared between the row callback and the final message; iStats is the task's own
        /// progress object.
        /// </summary>
        private class Stats
        {
            public TemplateObjet.ProgressStats iStats;
            public int NbPhotos = 0;
            public long TotalSize = 0;
            public List<string> Warnings = new List<string>();
        }

        protected override void Run(TemplateObjet.ProgressTraitment CronTraitment, IDbConnection SqlConnection, RepGestionBase.Utilitaire.TacheCron.CronTache.CronTacheRunOutArgs OutArgs)
        {
            OutArgs.IsError = false;
            OutArgs.Message = "";
            try
            {
                // Uses the same joins and WHERE as QueryBase, so with the same filter appended its
                // count matches the rows the export query returns.
                const string StatsQueryBase = "SELECT count(c.no_critmod) FROM critmod AS c " +
                    "LEFT JOIN listesequencephoto AS ls ON(c.no_sequencephoto = ls.no_sequencephoto) " +
                    "LEFT JOIN photo AS p ON(ls.no_photo = p.no_photo) " +
                    "LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) " +
                    "LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) " +
                    "LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) " +
                    "LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) " +
                    "LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) " +
                    "WHERE c.no_sequencephoto IS NOT NULL AND ls.index IS NOT NULL";
                // Column order matters: the callback reads ordinals 0 to 7 as photo number, data,
                // model code, four level labels and sequence index.
                const string QueryBase = "SELECT p.no_photo, p.data, m.code_modele, n1.libelle, n2.libelle, n3.libelle, n4.libelle, ls.index FROM critmod AS c " +
                    "LEFT JOIN listesequencephoto AS ls ON(c.no_sequencephoto = ls.no_sequencephoto) " +
                    "LEFT JOIN photo AS p ON(ls.no_photo = p.no_photo) " +
                    "LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) " +
                    "LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) " +
                    "LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) " +
                    "LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) " +
                    "LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4) " +
                    "WHERE c.no_sequencephoto IS NOT NULL AND ls.index IS NOT NULL";
                string toolFilter = LoadFilters(CronTraitment, SqlConnection);
                Filters.UserFilterComponent filters = new Filters.UserFilterComponent(new RepGestionSQL.SqlDirectConnection(Environment.Daemon.SqlPool, SqlConnection), Environment.UserParams, toolFilter);
                filters.FilterQuery(QueryBase);
                filters.XMLFilter = _Configuration.Filters;
                string QueryToUse = QueryBase;
                string mStatsQueryToUse = StatsQueryBase;
                // The filter is appended with AND to both queries together, so progress total and
                // exported rows stay in step; an empty filter leaves both base queries unchanged.
                if (filters.SQLFilter != "")
                {
                    QueryToUse = QueryBase + " AND " + filters.SQLFilter;
                    mStatsQueryToUse = StatsQueryBase + " AND " + filters.SQLFilter;
                }
                Stats my_stats = new Stats();
                my_stats.iStats = CronTraitment.Stats;
                RepGestionSQL.SQLDirectReader StatsReader = new RepGestionSQL.SQLDirectReader(SqlConnection, mStatsQueryToUse);
                StatsReader.DatasTraitment += new RepGestionSQL.SQLDirectReader.DataTraitmentEventHandler(RepGestionSQL.SQLDirectReader.ReadScalarDataTraitment);
                StatsReader.Execute(CronTraitment);
                int NbToExports = Convert.ToInt32(StatsReader.ContextReturnData);
                // A count of zero becomes 1 so the progress step never gets a zero total.
                if (NbToExports == 0)
                    NbToExports = 1;

                my_stats.iStats.ChangeToStep(0, NbToExports);
                List<string> listeTmpFilename = new List<string>();
                List<string> listeFile = new List<string>();
                RepGestionSQL.SQLDirectReader Reader = new RepGestionSQL.SQLDirectReader(SqlConnection, QueryToUse);
                Reader.TryToDoNotPreloadReader = true;
                Reader.DatasTraitment += (RepGestionSQL.SQLDirectReader myReader, RepGestionSQL.SQLReaderResult SqlDataResult) =>
                {
                    // One callback invocation drains every row, so all photos are handled inside
                    // this single loop.
                    while (SqlDataResult.DataReader.Read())
                    {
                        myReader.CancelCheck();
                        string no_photo = SqlDataResult.DataReader.GetString(0);
                        string data = SqlDataResult.DataReader.GetString(1);
                        // Slashes and backslashes become underscores so label values cannot add
                        // path separators to the final file name, e.g. " A/B " becomes "A_B".
                        string nomModele = SqlDataResult.DataReader.GetString(2).Trim().Replace('\\', '_').Replace('/', '_');
                        string niveau1 = SqlDataResult.DataReader.GetString(3).Trim().Replace('\\', '_').Replace('/', '_');
                        string niveau2 = SqlDataResult.DataReader.GetString(4).Trim().Replace('\\', '_').Replace('/', '_');
                        string niveau3 = SqlDataResult.DataReader.GetString(5).Trim().Replace('\\', '_').Replace('/', '_');
                        string niveau4 = SqlDataResult.DataReader.GetString(6).Trim().Replace('\\', '_').Replace('/', '_');
                        string ordre = SqlDataResult.DataReader.GetString(7).Trim();
                        // This throw sits outside the per-photo try blocks, so it is not turned
                        // into a warning and ends the whole export.
                        if (data == "")
                        {
                            throw new Exception(LoadResources.LoadPack.StringFormat("Photo n°{0} non définie ou vide !", no_photo));
                        }
                        // Three nested tries tag the warning by stage: decoding here, resizing and
                        // file-name or temp-file creation in the middle, saving in the innermost.
                        try
                        {
                            System.Drawing.Image retImage = DalvaFen.StringSQL.ImgFromSQL(data);
                            System.Drawing.Image retailImage = null;
                            try
                            {
                                retailImage = LoadResources.LoadPack.RetailImg(retImage, _Configuration.Width, _Configuration.Height, _Configuration.Strict, DalvaFen.StringSQL.FromHTMLColorCode(_Configuration.HTMLColor));
                                string tmpFile = Environment.Daemon.GetNewTmpFilename();
                                // The template is lowercased before substitution, so placeholders
                                // match in any case; the default "<Modele>-<Niveau2>-<Ordre>" with
                                // model ROBE, level 2 ETE and order 1 gives "ROBE-ETE-1.jpg",
                                // because substituted values keep their case.
                                string FinalFilename = _Configuration.Filename.ToLower()
                                    .Replace("<modele>", nomModele)
                                    .Replace("<niveau1>", niveau1)
                                    .Replace("<niveau2>", niveau2)
                                    .Replace("<niveau3>", niveau3)
                                    .Replace("<niveau4>", niveau4)
                                    .Replace("<niveau1>", niveau1)
                                    .Replace("<ordre>", ordre)
                                    + ".jpg";
                                Stream tmpFileStream = File.Create(tmpFile);
                                try
                                {
                                    retailImage.Save(tmpFileStream, System.Drawing.Imaging.ImageFormat.Jpeg);
                                    // Counters and both lists are updated only after a successful
                                    // save, so listeTmpFilename and listeFile stay aligned index
                                    // for index.
                                    my_stats.NbPhotos++;
                                    // Length is read after the save, so it is the JPEG size
                                    // written to the temp file.
                                    my_stats.TotalSize += tmpFileStream.Length;
                                    listeTmpFilename.Add(tmpFile);
                                    listeFile.Add(FinalFilename);
                                }
                                catch (Exception e)
                                {
                                    my_stats.Warnings.Add(LoadResources.LoadPack.StringFormat("Erreur à l'extraction de la photo n°{0} : {1}", no_photo, e.Message));
                                }
                                finally
                                {
                                    // Closes the stream whether or not the save succeeded.
                                    tmpFileStream.Close();
                                }
                            }
                            catch (Exception e)
                            {
                                my_stats.Warnings.Add(LoadResources.LoadPack.StringFormat("Erreur au retaillage de la photo n°{0} : {1}", no_photo, e.Message));
                            }
                            finally
                            {
                                // Both images are disposed on every path, including when resizing
                                // failed and retailImage is still null.
                                if (retailImage != null)
                                    retailImage.Dispose();
                                if (retImage != null)
                                    retImage.Dispose();
                            }
                        }
                        catch (Exception e)
                        {
                            my_stats.Warnings.Add(LoadResources.LoadPack.StringFormat("Erreur au décodage de la photo n°{0} : {1}", no_photo, e.Message));
                        }

                        // Progress advances once per row, including rows that only produced a
                        // warning.
                        my_stats.iStats.CurrentNbMade++;
                    }
                };
                // Started before reading, and stopped after SendFiles, so the reported duration
                // covers extraction, conversion and sending.
                NetworkLayer.Utilitaires.TALDABEXChrono sendingChrono = new NetworkLayer.Utilitaires.TALDABEXChrono();
                sendingChrono.Start();
                Reader.Execute(CronTraitment);

                // HTML body for the notification email; each paragraph uses translated text.
                StringBuilder sb = new StringBuilder();

                sb.AppendLine("<p class=\"hello\">");
                sb.AppendLine(LoadResources.LoadPack.Translate("Bonjour,"));
                sb.AppendLine("</p>");
                sb.AppendLine("<p>");
                sb.AppendLine(LoadResources.LoadPack.StringFormat("Vous recevez ce message car vous êtes marqué comme étant le destinataire d'une tâche automatisée {0} consistant à produire un export de données.", LoadResources.LoadPack.ProductName));
                sb.AppendLine("</p>");
                sb.AppendLine("<p>");
                sb.AppendLine(LoadResources.LoadPack.Translate("Cette exportation étant terminée, vous en trouverez, jointe à ce message électronique, une copie au format CSV."));
                sb.AppendLine("</p>");
                sb.AppendLine("<p class=\"sign\">");
                sb.AppendLine(LoadResources.LoadPack.Translate("Le robot de tâches automatisées."));
                sb.AppendLine("</p>");
                string emailToUse = _Configuration.EmailSubject;
                // An empty configured subject falls back to a translated default.
                if (emailToUse == string.Empty)
                    emailToUse = LoadResources.LoadPack.Translate("Exportation des photos terminée");
                // Temporary paths and final names go as parallel arrays, so entry i of the second
                // names file i of the first.
                SendFiles(CronTraitment, SqlConnection, _Configuration.URL, _Configuration.EmailAddress, NoProfil, "", emailToUse, sb.ToString(), listeTmpFilename.ToArray(), listeFile.ToArray(), true, false);

                sendingChrono.Stop();

                // With no warnings the run reports success and returns with IsError still false.
                if (my_stats.Warnings.Count == 0)
                {
                    OutArgs.Message = LoadResources.LoadPack.StringFormat("L'exportation des photos s'est bien déroulée. {0} photos ont été exportées pour un total de {1}ko, transférés en {2}.",
                        my_stats.NbPhotos, Convert.ToInt64(my_stats.TotalSize / 1024), LoadResources.LoadPack.FormatDuration(sendingChrono.ElapsedTime));
                    return;
                }

                // Files were still sent, but any warning marks the run as an error and lists each
                // message as an HTML list item.
                StringBuilder message = new StringBuilder();
                message.Append(LoadResources.LoadPack.StringFormat("L'exportation des photos est finie. {0} photos ont été exportées pour un total de {1}ko, transférés en {2}. Il subsiste néanmoins les erreurs suivantes qui se sont produites lors de l'exportation : ",
                        my_stats.NbPhotos, Convert.ToInt64(my_stats.TotalSize / 1024), LoadResources.LoadPack.FormatDuration(sendingChrono.ElapsedTime)));
                message.Append("<ul>");
                foreach (string mex in my_stats.Warnings)
                {
                    message.Append("<li>");
                    message.Append(mex);
                    message.Append("</li>");
                }
                message.Append("</ul>");
                message.Append("Les autres photos ont bien été exportées.");
                OutArgs.Message = message.ToString();
                OutArgs.IsError = true;
            }
            catch (Exception e)
            {
                // Every failure reaching here, including the empty photo data case, is wrapped
                // with a translated message.
                throw new Exception(LoadResources.LoadPack.Translate("Erreur lors du calcul de l'exportation..."), e);
            }
        }
    }

    /// <summary>
    /// XML-serializable settings for the photo export; the field values below are the defaults.
    /// </summary>
    public class ExportPhotosModeleCronArgs : TemplateObjet.SerializableXml<ExportPhotosModeleCronArgs>
    {
        /// <summary>
        /// Passed through FromHTMLColorCode to give the resize background colour; it has no default
        /// value.
        /// </summary>
        public string HTMLColor;
        public NetworkLayer.Utilitaires.VNWURL URL = new NetworkLayer.Utilitaires.VNWURL();
        public string EmailAddress = "";
        public string EmailSubject = "";
        public string Filters = "";
        /// <summary>
        /// Width and Height default to 512 and, with Strict, control the resize.
        /// </summary>
        public int Width = 512;
        public int Height = 512;
        public bool Strict = false;
        /// <summary>
        /// Mixed-case placeholders still work because Run lowercases the template before replacing.
        /// </summary>
        public string Filename = "<Modele>-<Niveau2>-<Ordre>";
        public bool Inform = true;
    }
}
