/*
 * Restores a PostgreSQL database from a gzip-compressed SQL dump chosen in a form.
 * OnUserInterfaceLaunched copies the form's file path and re-tag choice into fields that Run later
 * reads, so the form step must come first. Run unzips the dump to a temporary file and drops the
 * existing tables and views. It then replays the dump with psql, empties two tables, writes
 * internal markers, grants read access to the read-only user and stores the NUR. Finally blocks
 * delete the temporary file and disconnect from SQL whether or not the restore succeeds.
 */
using System;
using DalvaFen;
using RepGestionSQL;
using TemplateObjet;
using TechUtils.InterfaceUtiltaires;

namespace TechUtils.Utilitaires
{
    public class RestoreBDD : IUtilitaires
    {
        public override string ToString()
        {
            return "Restauration de base de données";
        }

        /// <summary>
        /// Set only by OnUserInterfaceLaunched; if Run is called without that step, the path stays
        /// empty and no re-tag happens.
        /// </summary>
        private string _Filename = "";
        private bool _ReTagBase = false;

        public override System.Windows.Forms.Form OnUserInterfaceLaunch()
        {
            // The form is refused before it is created when the configuration is not the master
            // one, so no restore can be started from a secondary service.
            if (!Configuration.IsMasterRep)
                throw new Exception("Cet utilitaire ne concerne que le service TLR. Vous semblez souhaiter l'utiliser sur un service secondaire ?!");

            return new InterfaceRestauration();
        }

        public override string OnUserInterfaceLaunched(System.Windows.Forms.Form InterfaceUtilisateur)
        {
            // The cast throws if the form passed in is not the InterfaceRestauration built by
            // OnUserInterfaceLaunch.
            InterfaceRestauration In = (InterfaceRestauration)InterfaceUtilisateur;
            _Filename = In.Filename;
            _ReTagBase = In.ReTag;

            return base.OnUserInterfaceLaunched(InterfaceUtilisateur);
        }

        public override void Run(TemplateObjet.ProgressTraitment RestoreTraitment)
        {
            try
            {
                // These steps sit inside the outer try, so SqlDeconnexion runs even if any of them
                // throws.
                AssureRepIsNotOnline(RestoreTraitment);
                SqlConnexion(false);
                Log(string.Format("Restauration de la base de données «{0}» en cours...", Configuration.SQLServerURL.Path), LogType.Titre);

                Log("Restauration : décompression du fichier de sauvegarde...", LogType.Step);
                // GetTempFileName creates an empty file; File.Create below truncates and reuses
                // it, and the finally at the end deletes it on every path.
                string TempFileName = System.IO.Path.GetTempFileName();

                try
                {
                    System.IO.FileStream SourceStream = System.IO.File.Open(_Filename, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    try
                    {
                        System.IO.FileStream DestStream = System.IO.File.Create(TempFileName);

                        try
                        {
                            ICSharpCode.SharpZipLib.GZip.GZipInputStream GZStream = new ICSharpCode.SharpZipLib.GZip.GZipInputStream(SourceStream);
                            byte[] buffer = new byte[2048];
                            int rc = buffer.Length;
                            do
                            {
                                // Read can return fewer bytes than the buffer holds, so only rc
                                // bytes are written; a 500-byte final chunk writes 500. A return
                                // of 0 marks the end of the stream and ends the loop.
                                rc = GZStream.Read(buffer, 0, buffer.Length);
                                if (rc > 0)
                                    DestStream.Write(buffer, 0, rc);
                            }
                            while (rc > 0);
                        }
                        finally
                        {
                            DestStream.Close();
                        }
                    }
                    finally
                    {
                        SourceStream.Close();
                    }

                    RepGestionSQL.SqlConnectionsPool Pool = new SqlConnectionsPool();
                    CancelCheck();

                    Log("Restauration : suppression des tables et vues existantes...", LogType.Step);

                    // Each pass rereads the schema and sets MaxTry to the number of objects found,
                    // so the loop ends only after a pass that finds none. A failed drop is ignored
                    // and retried on the next pass. Example: three objects, two dropped in pass
                    // one, the last in pass two, none found in pass three. A pass that drops
                    // nothing while objects remain throws instead of looping forever.
                    int MaxTry = 1;
                    while (MaxTry != 0)
                    {
                        int TableOK = 0;
                        MaxTry = 0;

                        InfoTables Tbls = InfoTables.GetShema(SqlConnection);

                        foreach (InfoTable Tbl in Tbls)
                        {
                            MaxTry++;
                            string Query = "DROP ";
                            if (Tbl.TypeTable == TypeTable.Table)
                                Query += "TABLE";
                            else
                                Query += "VIEW";
                            // CASCADE also removes dependent objects, which can make later drops
                            // in the same pass fail; those objects are then no longer found on the
                            // next pass.
                            Query += " " + Tbl.Table + " CASCADE";

                            System.Data.IDbCommand Cmd = SqlConnection.CreateCommand();
                            Cmd.CommandText = Query;

                            try
                            {
                                Cmd.ExecuteNonQuery();
                                TableOK++;
                            }
                            catch (Exception )
                            { }
                        }

                        if ((TableOK == 0) && (Tbls.Count > 0))
                            throw new Exception("Erreur à la restauration : impossible de supprimer le schéma existant");
                    }

                    try
                    {
                        CancelCheck();
                        Log("Restauration : envoi de l'utilitaire de restauration...", LogType.Step);

                        NetworkLayer.Utilitaires.VNWURL UrlPG = Configuration.SQLServerURL;
                        string CommandLine = "";
                        string CommandUtility = "";

                        //Traitement Linux :
                        CommandUtility = "psql";

                        string PortCom = "";
                        // The -p option is added only for a positive port; otherwise psql falls
                        // back to its default.
                        if (UrlPG.Port > 0)
                            PortCom = " -p " + UrlPG.Port.ToString();

                        // Builds, for example: -d "db" -q -h "host" -p 5432 -f "C:\tmp\x.tmp"; -q
                        // keeps psql quiet and -f replays the unzipped dump.
                        CommandLine = " -d \"" + UrlPG.Path + "\" -q -h \"" + UrlPG.Host + "\"" + PortCom +
                            " -f \"" + TempFileName + "\"";

                        ProcessCaller Caller = new ProcessCaller(Configuration.BddSaveUtilities + CommandUtility, CommandLine, ".");
                        // Stdout and stderr share one handler, so ContextReturnData ends up
                        // holding the last line from either stream.
                        Caller.StdOutReceived += new ProcessCaller.DataReceivedEventHandler(caller_StdErrReceived);
                        Caller.StdErrReceived += new ProcessCaller.DataReceivedEventHandler(caller_StdErrReceived);

                        // The credentials are set on this process's environment for psql to pick
                        // up and stay set after the restore.
                        System.Environment.SetEnvironmentVariable("PGUSER", UrlPG.User);
                        System.Environment.SetEnvironmentVariable("PGPASSWORD", UrlPG.Password);

                        Caller.Run();
                        Caller.WaitForExit();

                        // A non-zero exit code aborts the restore, quoting the last output line
                        // captured by the handler.
                        if (Caller.ExitCode != 0)
                            throw new Exception(string.Format("Le processus de restauration a échoué ({0})!", (string)Caller.ContextReturnData));

                        Log("Restauration : suppression des tables temporaires contenues dans la sauvegarde fraîchement restaurée...", LogType.Step);
                        foreach (string TableToClean in new string[] { "maxtable", "maxcodebarre" })
                        {
                            CancelCheck();
                            System.Data.IDbCommand Cmd = SqlConnection.CreateCommand();
                            // 10800 seconds, since deleting every row from a large restored table
                            // can take a long time.
                            Cmd.CommandTimeout = 10800; //3h
                            Cmd.CommandText = "DELETE FROM " + TableToClean;
                            Cmd.ExecuteNonQuery();
                        }

                        if (_ReTagBase)
                        {
                            CancelCheck();
                            // The new tag is the current date-time in SQL format, so a re-tagged
                            // base differs from the one the dump came from.
                            Pool.ChangeBDDTag(RestoreTraitment, SqlConnection, DalvaFen.StringSQL.FormatSQLDateTime(DateTime.Now));
                        }
                        CancelCheck();

                        // Records the restore time whether or not the base was re-tagged.
                        Pool.SetInternalDataValue(RestoreTraitment, SqlConnection, SqlConnectionsPool.InternalDataTypes.LastRestore, DalvaFen.StringSQL.FormatSQLDateTime(DateTime.Now));

                        Log("Restauration : positionnement des droits utilisateurs...", LogType.Step);
                        try
                        {
                            // The schema is read again after the restore, so the grants cover the
                            // tables and views that the dump created.
                            InfoTables ShemaBase = InfoTables.GetShema(SqlConnection);
                            string ReadUser = Configuration.SQLServerROURL.User;
                            foreach (InfoTable Table in ShemaBase)
                            {
                                CancelCheck();
                                System.Data.IDbCommand Cmd = SqlConnection.CreateCommand();
                                // The table is placed into the statement through its string form;
                                // any failure here is wrapped at the catch below and aborts the
                                // restore.
                                Cmd.CommandText = "GRANT SELECT ON " + Table + " TO " + ReadUser;
                                Cmd.ExecuteNonQuery();
                            }
                        }
                        catch (Exception e)
                        { throw new Exception("Erreur à la restauration des droits pour l'utilisateur en lecture seule", e); }

                        Log("Restauration : gravage du NUR dans la base...", LogType.Step);

                        // Without a licence environment the NUR is only reported in the log and
                        // the restore still completes.
                        if (LicenceEnvironment != null)
                            Pool.SetInternalDataValue(RestoreTraitment, SqlConnection, SqlConnectionsPool.InternalDataTypes.BddNUR, LicenceEnvironment.NUR.ToString());
                        else
                            Log("Impossible de trouver le NUR, le gravage dans la base n'a pas eu lieu !", LogType.Infos);
                    }
                    catch (Exception e)
                    { throw e; }
                    finally
                    {
                    }
                }
                finally
                {
                    System.IO.File.Delete(TempFileName);
                }
            }
            finally
            {
                SqlDeconnexion();
            }

            Log("Restauration terminée !", LogType.Titre);
        }

        /// <summary>
        /// Receives every line from both streams and keeps the latest in ContextReturnData. Lines
        /// containing "ERREUR" or "ERROR" are only logged, and only the exit code decides failure.
        /// </summary>
        void caller_StdErrReceived(TemplateObjet.ProcessCaller Caller, string Text)
        {
            Caller.ContextReturnData = Text;

            if ((Text.IndexOf("ERREUR") >= 0) || (Text.IndexOf("ERROR") >= 0))
                Log("ERR: " + new Exception(Text).ToString(), LogType.Infos);
        }
    }
}
