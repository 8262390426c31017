using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using System.IO;
using System.Diagnostics;
using System.Net;
namespace upgrade_db
{
  public class PostgreSqlUtils
  {
    /// <summary>
    /// Prepends a trust rule for the postgres role on the loopback address, after saving the
    /// original file as ".backup". The "Début ROOT" marker keeps a second call from adding the rule
    /// twice.
    /// </summary>
    public static void OpenPgHba(string FilePath)
    {
      StreamReader stream = new StreamReader(FilePath);
      string pgHba = "";
      try
      {
        pgHba = stream.ReadToEnd();
      }
      finally
      {
        stream.Close();
      }

      bool ipv6 = false;
      System.Net.IPAddress[] hostEntries = System.Net.Dns.GetHostAddresses(Dns.GetHostName());

      foreach (IPAddress ipAddress in hostEntries)
      {
        if ((ipAddress.IsIPv6LinkLocal) && (ipAddress.ScopeId == 0))
          ipv6 = true;
      }
      if (!(pgHba.Contains("Début ROOT")))
      {
        string backup = FilePath + ".backup";
        // File.Copy throws if a backup already exists, and ClosePgHba depends on this backup to
        // restore the file.
        File.Copy(FilePath, backup);
        StreamWriter str = new StreamWriter(FilePath);
        try
        {
          str.WriteLine("# Début ROOT");
          if (ipv6)
            str.WriteLine("host    all     postgres     ::1/128         trust");
          else
            str.WriteLine("host    all     postgres     127.0.0.1/32    trust");
          str.WriteLine("# Fin ROOT");
          // The trust rule comes before the original rules so it is matched first.
          str.WriteLine(pgHba);
        }
        finally
        {
          str.Close();
        }
      }
    }

    /// <summary>
    /// Restores the file saved by OpenPgHba, discarding the version with the trust rule.
    /// </summary>
    public static void ClosePgHba(string FileName)
    {
      File.Delete(FileName);
      File.Move(FileName + ".backup", FileName);
    }

    /// <summary>
    /// Defini le mot de passe du rôle 'postgres' de la base de données indiquée par les paramètres 'InstallPath' et 'Port'.
    /// </summary>
    /// <param name="InstallPath">Le chemin d'intallation de l'instance de données PostgreSQL.</param>
    /// <param name="Port">Le port de connexion à l'instance de données PostgreSQL.</param>
    /// <param name="Password">Le nouveau mot de passe de l'utilisateur 'postgres'.</param>
    public static void DefineRolePassword(string InstallPath, string ServiceName,string Port, string User, string Password)
    {
      string pgHbaPath = InstallPath + Path.DirectorySeparatorChar + "data" + Path.DirectorySeparatorChar + "pg_hba.conf";
      // Ouverture du fichier pour la modification des données
      PostgreSqlUtils.OpenPgHba(pgHbaPath);
      try
      {
        // redemarrage du service
        ServiceUtils.StopService(ServiceName);
        ServiceUtils.StartService(ServiceName);

        // Execution de la modification du mot de passe.
        Process process = new Process();
        process.StartInfo = new ProcessStartInfo(InstallPath + Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar + "psql.exe", " -h localhost -p " + Port);
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.EnvironmentVariables.Add("PGUSER", User);
        process.StartInfo.EnvironmentVariables.Add("PGPASSWORD", Password);
        process.StartInfo.RedirectStandardInput = true;
        process.StartInfo.RedirectStandardError = true;
        process.StartInfo.RedirectStandardOutput = true;
        process.Start();
        // Single quotes are doubled so the password stays inside the SQL literal; a null password
        // becomes an empty one.
        process.StandardInput.WriteLine(string.Format("ALTER ROLE postgres WITH LOGIN password '{0}';", (Password ?? "").Replace("'", "''")));
        process.StandardInput.WriteLine("\\q");
        // Output is read only after exit, so a child filling its redirected output buffer would
        // keep WaitForExit from returning.
        process.WaitForExit();
        if (process.ExitCode != 0)
        {
          string s = "";
          s = process.StandardError.ReadToEnd();
          s += process.StandardOutput.ReadToEnd();
          throw new Exception("Impossible de définir le mot de passe du rôle postgres ! " + s);
        }
      }
      finally
      {
        // Fermeture du contrôle d'accès sur le chemin passé en paramètre.
        PostgreSqlUtils.ClosePgHba(pgHbaPath);
      }
      // On replace les controles d'accès sur Postgre.
      ServiceUtils.StopService(ServiceName);
      ServiceUtils.StartService(ServiceName);
    }

    /// <summary>
    /// On lit la version de postgre sur le chemin de basee en récupérant le résultat du pg_config.
    /// </summary>
    /// <param name="BaseDir">Chemin d'accès au postgresql</param>
    /// <returns></returns>
    public static string ReadVersionFromBaseDir(string BaseDir)
    {
      Process process = new Process();
      // Returns an empty string when pg_config is absent or prints nothing.
      if (!File.Exists(BaseDir + Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar + "pg_config.exe"))
        return "";
      string commandline = "\"" + BaseDir + Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar + "pg_config.exe\" --version";
      process.StartInfo = new ProcessStartInfo("cmd", "/c " + commandline);
      process.StartInfo.UseShellExecute = false;
      process.StartInfo.RedirectStandardOutput = true;
      process.Start();
      process.WaitForExit();
      string str = process.StandardOutput.ReadLine();
      if (str == null)
        return "";
      else
        return str.Split(' ')[1].Trim();
    }


    /// <summary>
    /// Désintalle PostgreSQL pour le dossier d'installation spécifié.
    /// </summary>
    /// <param name="InstallFolder">Chemin du dossier d'installation</param>
    public static string UninstallPostgreSQL(string InstallFolder)
    {
      Process process = null;
      try
      {
        process = new Process();
        string commandline = "\"" + InstallFolder + Path.DirectorySeparatorChar + "uninstall-postgresql.exe\" --unattendedmodeui minimal --mode unattended";
        process.StartInfo = new ProcessStartInfo("cmd", "/c " + commandline);
        process.StartInfo.UseShellExecute = false;
        process.StartInfo.RedirectStandardError = true;
        process.StartInfo.RedirectStandardOutput = true;
        process.StartInfo.Verb = "runas";
        process.Start();

        // Timeout
        if (!process.WaitForExit(240000))
        {
          // TEMPS de réponses dépassé !
          return "Le processus de désinstallation de l'ancien gestionnaire de bases de données, n'a pas répondu à temps. Vérifiez son état.";
        }
        if (process.ExitCode != 0)
        {
          return "Erreur lors du processus de désinstallation de l'ancien gestionnaire de bases de données :"
          + process.StandardError.ReadToEnd() + "\r\n" + process.StandardOutput.ReadToEnd();
        }
        // Attente pour la fermeture du processus et les opérations sur les fichiers
        System.Threading.Thread.Sleep(5000);
      }
      catch (Exception e)
      {
      // Any exception that happens after the Process object exists is returned as a message; the
      // method never throws, and an empty string means success.
      if(process != null)
        return "Erreur lors du processus de désinstallation de l'ancien gestionnaire de bases de données :" + e.Message;
      }
        return "";
    }

    /// <summary>
    /// Remplace l'ancien port par le nouveau dans les lignes 'port' du fichier de configuration.
    /// </summary>
    /// <param name="ConfigPath">Chemin vers le fichier de configuration.</param>
    /// <param name="OldPort">Ancien port.</param>
    /// <param name="NewPort">Nouveau port.</param>
    public static void UpdatePortFromConfig(string ConfigPath, string OldPort, string NewPort)
    {
      StringBuilder config = new StringBuilder();
      using (Stream stream = File.OpenRead(ConfigPath))
      {
        using (StreamReader streamReader = new StreamReader(stream))
        {
          while (streamReader.Peek() >= 0)
          {
            // Leading spaces are removed and this trimmed form is what gets written back.
            string line = streamReader.ReadLine().TrimStart(' ');
            if (line.StartsWith("port"))
              line = line.Replace(OldPort, NewPort);
            config.AppendLine(line);
          }
        }
      }
      using (Stream stream = File.Create(ConfigPath))
      {
        // Rewritten as ASCII, so non-ASCII characters in the file are not kept.
        using (StreamWriter streamWriter = new StreamWriter(stream, Encoding.ASCII))
        {
          streamWriter.Write(config.ToString());
        }
      }
    }

    /// <summary>
    /// Met a jour le pg_hba à partir de l'ancien pg_hba et met à jour les permissions avec celle de l'ancien.
    /// </summary>
    /// <param name="OldPgHbaPath">Chemin vers l'ancien pg-hba.</param>
    /// <param name="NewPgHbaPath">Chemin vers le nouveau pg-hba.</param>
    public static  void SyncPgHba(string OldPgHbaPath, string NewPgHbaPath)
    {
      List<string> oldpghbaList = new List<string>();
      using (StreamReader streamReader = new StreamReader(OldPgHbaPath))
      {
        string line;
        while (!streamReader.EndOfStream)
        {
          line = streamReader.ReadLine().TrimStart(' ');
          if (line.StartsWith("host"))
            oldpghbaList.Add(line);
        }
      }
      List<string> newpghbaList = new List<string>();
      using (StreamReader streamReader = new StreamReader(NewPgHbaPath))
      {
        string line;
        while (!streamReader.EndOfStream)
        {
          line = streamReader.ReadLine().TrimStart(' ');
          if (line.StartsWith("host"))
            newpghbaList.Add(line);
        }
      }
      List<string> toadd= new List<string>();

      foreach (string addition in oldpghbaList)
      {
        if (!newpghbaList.Contains(addition))
          toadd.Add(addition);
      }
      if (toadd.Count > 0)
      {
        using (StreamWriter stream = new StreamWriter(NewPgHbaPath, true))
        {
          foreach (string addition in toadd)
          {
            stream.WriteLine(addition);
          }
        }
      }
    }


    /// <summary>
    /// Execute la requête reçue et renvoie 0 si tout s'est bien passé.
    /// </summary>
    /// <param name="User">Nom de l'utilisateur effectuant la requête.</param>
    /// <param name="Password">Mot de passe de l'utilisateur effectuant la requête.</param>
    /// <param name="Host">Nom de l'hote à contacter.</param>
    /// <param name="Port">Numéro de port du gestionnaire de base de données à contacter.</param>
    /// <param name="Database">Base de données sur laquelle se connecter pour effectuer la requête.</param>
    /// <param name="Query">La requête à effectuer.</param>
    /// <returns></returns>
    public static string ExecuteQuery(string User, string Password, string Host, UInt16 Port, string Database, string Query)
    {
      // Connexion à la base de données
      Npgsql.NpgsqlConnectionStringBuilder cs = new Npgsql.NpgsqlConnectionStringBuilder();
      cs.Username = User;
      cs.Password = Password;
      cs.Host = Host;
      // A port of 0 means the PostgreSQL default port, 5432.
      if (Port == 0) cs.Port = 5432;
      else cs.Port = Port;
      cs.Database = Database;

      Npgsql.NpgsqlConnection connexion = new Npgsql.NpgsqlConnection(cs.ToString());
      try
      {
        connexion.Open();
      }
      catch (Exception e)
      {
        return string.Format("Erreur lors à la connexion à la base de données '{0}' sur '{1}:{2}' avec l'utilisateur '{3}' : {4}", Database, Host, cs.Port, User, e.Message);
      }
      try
      {
        // Création d'une commande.
        Npgsql.NpgsqlCommand command = connexion.CreateCommand();
        command.CommandText = Query;
        // Execution de la requete
        int result = command.ExecuteNonQuery();
        // Success requires exactly one affected row; 0 or several rows return an error message.
        if (result != 1)
          return
            string.Format("Impossible d'inserer l'ordre de reynchronisation sur la base de données'{0}' sur '{1}:{2}' avec l'utilisateur '{3}' !", Database, Host, cs.Port, User);

      }
      catch (Exception e)
      {
        System.Data.Common.DbException dbException = logger.FENBEZO_Exception.ContainsDbError(e);
        if (dbException != null)
        {
          // For a database error the PostgreSQL error code is returned instead of a message. "0"
          // is the only success value.
          if (dbException as Npgsql.NpgsqlException != null)
            return (dbException as Npgsql.PostgresException)?.SqlState;
        }
        else 
          return string.Format("Erreur lors de l'éxécution de la requête '{0}'",Query );
      }
      finally {
        connexion.Close();
      }
      return "0";
    }

  }
}
