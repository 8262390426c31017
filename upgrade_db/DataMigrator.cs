/*
 * Copies every database from an old PostgreSQL server to a new one by piping pg_dumpall output
 * from the old port into a psql session on the new port. Run starts psql first, then the dump; the
 * dump's stdout handler forwards each line to psql's stdin. When the dump exits, psql is sent \q
 * and both exit codes are checked. Psql output drives a one-line console progress display, and
 * psql stderr lines can cancel the dump.
 */
using System;
using System.Linq;
using System.Text;
using TemplateObjet;
using System.IO;

namespace upgrade_db
{
  public class DataMigrator
  {
    private string _OldPgPath;
    private string _NewPgPath;
    private string _OldServicePort;
    private string _NewServicePort;
    private long _TotalSize;
    /// <summary>
    /// Characters forwarded from the dump to psql, reset at the start of each Run.
    /// </summary>
    private long _NbCharsReaded = 0;
    private DateTime _StartTime;
    private string _User;
    private string _Pass;
    private ProcessCaller _PsqlProcess;
    private ProcessCaller _DumpProcess;
    private StreamWriter _Log;

    public DataMigrator(StreamWriter LogFile,string OldPgPath, string NewPgPath, string OldServicePort, string NewServicePort, long TotalSize, string User, string Password)
    {
      _Log = LogFile;
      _OldPgPath = OldPgPath;
      _NewPgPath = NewPgPath;
      _OldServicePort = OldServicePort;
      _NewServicePort = NewServicePort;
      _User = User;
      _Pass = Password;
      _TotalSize = TotalSize;
    }

    public void Run()
    {
      _NbCharsReaded = 0;
      string oPsql = "\"" + _NewPgPath + Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar + "psql.exe\" -h localhost -p " + _NewServicePort;
      string oDump = "\"" + _OldPgPath + Path.DirectorySeparatorChar + "bin" + Path.DirectorySeparatorChar + "pg_dumpall.exe\" " + string.Format("-h localhost -p {0} ", _OldServicePort);

      // Set on the current process before either child starts, so both cmd children inherit the
      // credentials.
      Environment.SetEnvironmentVariable("PGUSER", _User);
      Environment.SetEnvironmentVariable("PGPASSWORD", _Pass);

      try
      {
        _PsqlProcess = new ProcessCaller("cmd", "/c \"" + oPsql + "\"",".");
        _PsqlProcess.OutputErrorEncoding = Encoding.UTF8;
        _PsqlProcess.StdErrReceived += process_ErrorDataReceived;
        _PsqlProcess.StdOutReceived += process_OutputDataReceived;
        // Psql must already be running before the dump starts, because dump output is written
        // straight to its stdin.
        _PsqlProcess.Run();

        _DumpProcess = new ProcessCaller("cmd", "/c \"" + oDump + "\"", ".");
        _DumpProcess.StdErrReceived += process_StdErrReceived;
        _DumpProcess.StdOutReceived += process_StdOutReceived;
        _DumpProcess.Run();
        _StartTime = DateTime.Now;

        _DumpProcess.WaitForExit();
        // Sent only after the dump has exited, so psql receives every forwarded line before it
        // quits.
        _PsqlProcess.WriteLine("\\q");
        _PsqlProcess.WaitForExit();
        // The restore exit code is checked before the dump's, so a restore failure is the one
        // reported.
        if (_PsqlProcess.ExitCode != 0) throw new Exception("L'utilitaire de restauration à renvoyé une erreur !");
        if (_DumpProcess.ExitCode != 0) throw new Exception("L'utilitaire de sauvegarde à renvoyé une erreur !");

      }
      catch (Exception e)
      {
        _Log.WriteLine("Erreur lors de la migration des données : " + e.Message);
        throw new Exception("Erreur lors de la migration des données : " + e.Message);
      }
    }

    private void process_StdOutReceived(ProcessCaller Caller,string Text)
    {
      if (_PsqlProcess != null)
      {
        _PsqlProcess.WriteLine(Text);
        _NbCharsReaded += Text.Length;
      }
    }

    private void process_StdErrReceived(ProcessCaller Caller, string Text)
    {
      _Log.WriteLine("Erreur à la lecture de données en cours : " + Text);
      // Any dump stderr line is logged and then raised from the event handler.
      throw new Exception("Erreur à la lecture de données en cours : " + Text);
    }
    
    private void process_OutputDataReceived(ProcessCaller Caller, string Text)
    {

      if (Text.StartsWith("CREATE") || Text.StartsWith("COPY") || Text.StartsWith("ALTER"))
      {
        string l = "Traitment en cours : ";
        // The prefix is 21 characters, leaving 24 for the text: a 30-character statement is cut to
        // 24, and a 10-character one is padded to 24. Every line is 45 wide, so the trailing \r
        // overwrites the previous one cleanly.
        if ((l.Length + Text.Length) > 45)
          l += Text.Substring(0, 45 - l.Length);
        else
          l += Text.PadRight(45 - l.Length);
        Console.Write(l);
        Console.Write("\r");
      }
    }

    private void process_ErrorDataReceived(ProcessCaller Caller, string Text)
    {
      if (Text.Contains("FATAL"))
      {
        _Log.WriteLine("Erreur à la restauration des données : " + Text);
        Console.WriteLine("Erreur à la restauration des données : " + Text);
        if (_DumpProcess != null)
          _DumpProcess.SystemCancel();
      }
      // Any stderr line without the "already exists" text, in French or English, is logged and
      // cancels the dump. FATAL lines are handled this way too.
      if (!Text.Contains("existe déjà") && !Text.Contains("already exists"))
      {
        _Log.WriteLine("Erreur à la restauration des données : " + Text);
        Console.WriteLine("Erreur à la restauration des données : " + Text);
        if (_DumpProcess != null)
          _DumpProcess.SystemCancel();
      }
    }
  }
}
