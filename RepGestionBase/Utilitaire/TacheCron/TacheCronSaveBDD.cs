/*
 * Builds a database backup in two temporary files: pg_dump writes raw SQL to the first, and that
 * file is then gzip-compressed into the second. The server host, port, database and credentials
 * all come from the service's SQL URL. The compressed file is handed to SendFiles, and the raw
 * dump is removed in the finally block.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.IO;
using LoadResources;
using NetworkLayer.Comm;
using TemplateObjet;

namespace RepGestionBase.Utilitaire.TacheCron
{
    /// <summary>
    /// Tâche « Sauvegarde de la base » (options 011 ArgsSaveBDDConf) : la base du service écrite en
    /// SQL par pg_dump (utilitaires BddSaveUtilities), compressée en gzip comme la restauration la
    /// relit, puis envoyée sous le nom des arguments dans le dossier ou sur le serveur FTP choisi.
    /// </summary>
    public class TacheCronSaveBDD : CronTacheWithArgs<CronArgsSaveBDD>
    {
        protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTache.CronTacheRunOutArgs OutArgs)
        {
            OutArgs.IsError = false;
            NetworkLayer.Utilitaires.VNWURL Url = Environment.Daemon.Config.SQLServerURL;
            string Sql = Environment.Daemon.GetNewTmpFilename();
            string Sauvegarde = Environment.Daemon.GetNewTmpFilename();
            try
            {
                // The port flag is added only when Port > 0; for example, port 5432 gives -h
                // "host" -p 5432 -f "tmp" "path", with Url.Path as the database argument.
                ProcessStartInfo PgDump = new ProcessStartInfo(Environment.Daemon.Config.BddSaveUtilities + "pg_dump",
                    "-h \"" + Url.Host + "\"" + (Url.Port > 0 ? " -p " + Url.Port : "") + " -f \"" + Sql + "\" \"" + Url.Path + "\"");
                // Setting UseShellExecute to false is required for redirecting stderr and for
                // setting environment variables.
                PgDump.UseShellExecute = false;
                PgDump.RedirectStandardError = true;
                // The credentials go to pg_dump through the libpq variables PGUSER and PGPASSWORD
                // rather than on the command line.
                PgDump.EnvironmentVariables["PGUSER"] = Url.User;
                PgDump.EnvironmentVariables["PGPASSWORD"] = Url.Password;
                using (Process Process = Process.Start(PgDump))
                {
                    // Reading stderr to the end before WaitForExit keeps a full pipe from stalling
                    // pg_dump; the text becomes the exception message.
                    string Errors = Process.StandardError.ReadToEnd();
                    Process.WaitForExit();
                    if (Process.ExitCode != 0)
                        throw new Exception(LoadPack.StringFormat("La sauvegarde de la base a échoué ({0})!", Errors));
                }

                using (FileStream Source = File.OpenRead(Sql))
                using (FileStream Target = File.Create(Sauvegarde))
                using (ICSharpCode.SharpZipLib.GZip.GZipOutputStream Zip = new ICSharpCode.SharpZipLib.GZip.GZipOutputStream(Target))
                    Source.CopyTo(Zip);

                SendFiles(CronTraitment, SqlConnection, _Configuration.FTP_URL, "", "", "", Libelle, "", new string[] { Sauvegarde }, new string[] { _Configuration.FileName }, true, false);
            }
            finally
            {
                // The uncompressed dump is deleted even when pg_dump, compression or sending
                // throws.
                File.Delete(Sql);
            }
            OutArgs.Message = "";
        }
    }
}
