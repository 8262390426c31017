/*
 * Console entry point that builds a farm of replication daemons from an XML configuration, applies
 * command-line switches to each daemon and then runs the farm. Arguments are scanned twice. The
 * first pass only looks for conf=, so the farm can be built from the chosen file. The second pass
 * comes after plugins are loaded and the farm is prepared, and handles switches for logging,
 * certificates, console colours, or a one-off action that exits. Log events from the shared logger
 * go to logs_NewLog, which prints either coloured fragments or one plain line. Each phase catches
 * its own exceptions, prints a localized message and ends Main.
 */
using System;


namespace MisaTia
{
    internal class MisaTia
    {
        /// <summary>
        /// Stays null unless color or bcolor is passed, and logs_NewLog tests it on every entry to
        /// pick coloured or plain output. Because the switch loop overwrites it, the last color or
        /// bcolor argument wins for both the daemons and the log handler.
        /// </summary>
        static RepDaemon.Utilitaires.AdConsole.ExtConsole _Console = null;

        [STAThread]
        static void Main(string[] args)
        {
            // Stored on a static field of RepDaemon before the farm exists, marking this process
            // as running in console mode.
            RepDaemon.RepDaemon._ExecutingMethod = RepClients.Utilitaires.UpdateParams.ExecutingMethod.Console;
            VReport.Renderer.PolicesDejaVu.Installe();
            // Default configuration path, built from the daemon's static folder plus the file
            // name; the first argument pass may replace it.
            string conf_file = RepDaemon.RepDaemon._ConfPath + "repdconf.xml";

            string current_param;

            try
            {
                // First pass: only conf= matters here, and a later occurrence overrides an earlier
                // one. The prefix test is case-insensitive, but Substring runs on the original
                // argument, so CONF=/Etc/x.xml yields /Etc/x.xml with its case kept.
                foreach(string arg in args)
                {
                    current_param = arg;
                    if(current_param.ToLower().StartsWith( "conf=" ))
                    {
                        conf_file = current_param.Substring( "conf=".Length );
                    }
                }
            }
            catch(Exception ex)
            {
                Console.WriteLine( LoadResources.LoadPack.StringFormat("Erreur à la configuration via la ligne de commande : {0}", ex.Message) );
                return;
            }

            // The same handler is attached to four levels. Debug entries are only hooked later by
            // the debug switch, so they are not printed otherwise.
            logger.RensarenLogs.logs.NewLogCritical +=new logger.LogMsgEventHandler(logs_NewLog);
            logger.RensarenLogs.logs.NewLogError+=new logger.LogMsgEventHandler(logs_NewLog);
            logger.RensarenLogs.logs.NewLogNotice +=new logger.LogMsgEventHandler(logs_NewLog);
            logger.RensarenLogs.logs.NewLogWarning +=new logger.LogMsgEventHandler(logs_NewLog);

            // The farm is built from conf_file as fixed by the first pass, which is why conf= has
            // to be read before this point.
            RepDaemon.RepServicesFarm farm = new RepDaemon.RepServicesFarm(conf_file,logger.RensarenLogs.logs);

            try
            {
                // Plugins du dossier du programme et catégories de filtres intégrées, comme au poste client
                string plugins_path = AppDomain.CurrentDomain.BaseDirectory;
                // The order matters: plugins are discovered (executables, then libraries, the
                // second call also receiving the wa subfolder), built-in filter categories are
                // rebuilt, plugins are initialised, and only then is the farm prepared. A failure
                // anywhere stops the program before any switch applies.
                PlugIns.PluginManager.DefaultManager.LookForPlugins(plugins_path, "*.exe", true, null, true, new string[0]);
                PlugIns.PluginManager.DefaultManager.LookForPlugins(plugins_path, "*.dll", false, null, true, new string[] { System.IO.Path.Combine(plugins_path, "wa") });
                Filters.FilterComponent.ReconstructBuildinCategories();
                PlugIns.PluginManager.DefaultManager.InitPlugins();
                farm.Prepare();
            }
            catch(Exception e)
            {
                Console.WriteLine( LoadResources.LoadPack.StringFormat("Erreur à la préparation des services à lancer : {0}",e.Message) );
                return;
            }

            try
            {
                // Second pass: switches apply in argument order. help and rebuildconf return at
                // once, so later arguments and farm.Run are skipped; for example, "verbose help"
                // prints the usage and never starts the services.
                foreach(string arg in args)
                {
                    current_param = arg;
                    switch(current_param.ToLower())
                    {
                        case "verbose" :
                            foreach(RepDaemon.RepDaemon daemon in farm)
                            {
                                daemon.AddLogsStreams( Console.Out );
                            }
                            break;

                        case "force" :
                            foreach(RepDaemon.RepDaemon daemon in farm)
                            {
                                daemon.AutoAcceptCertificateValidating=true;
                            }
                            break;

                        case "color" :
                            // Any platform other than MacOSX or Unix gets the Windows console
                            // implementation; bcolor below makes the same choice with the
                            // constructor flag set to true.
                            if(Environment.OSVersion.Platform != PlatformID.MacOSX && Environment.OSVersion.Platform != PlatformID.Unix)
                                _Console = new RepDaemon.Utilitaires.AdConsole.WindowsConsole();
                            else
                                _Console = new RepDaemon.Utilitaires.AdConsole.TermConsole();

                            foreach(RepDaemon.RepDaemon daemon in farm)
                            {
                                daemon.ExtConsole = _Console;
                            }
                            break;

                        case "bcolor" :
                            if(Environment.OSVersion.Platform != PlatformID.MacOSX && Environment.OSVersion.Platform != PlatformID.Unix)
                                _Console = new RepDaemon.Utilitaires.AdConsole.WindowsConsole(true);
                            else
                                _Console = new RepDaemon.Utilitaires.AdConsole.TermConsole(true);

                            foreach(RepDaemon.RepDaemon daemon in farm)
                            {
                                daemon.ExtConsole = _Console;
                            }
                            break;

                        case "update":
                            foreach(RepDaemon.RepDaemon daemon in farm)
                            {
                                // The inner break leaves the foreach after the first daemon, so
                                // only the first daemon the farm enumerates gets StartByAnUpdate;
                                // the outer break then ends the case.
                                daemon.StartByAnUpdate=true;
                                break;
                            }
                            break;

                        case "debug":
                            foreach(RepDaemon.RepDaemon daemon in farm)
                            {
                                daemon.ForceDebug=true;
                                // Sets the level in the daemon's remote configuration and then
                                // applies that same value to the daemon.
                                daemon.Config.RemoteConfiguration.LogLevel=logger.LogType.Debug;
                                daemon.SetLogLevel( daemon.Config.RemoteConfiguration.LogLevel );
                                // Removing before adding keeps exactly one subscription even
                                // though this runs once per daemon; with three daemons, or with
                                // debug passed twice, each debug entry is still printed once.
                                logger.RensarenLogs.logs.NewLogDebug -=new logger.LogMsgEventHandler(logs_NewLog);
                                logger.RensarenLogs.logs.NewLogDebug +=new logger.LogMsgEventHandler(logs_NewLog);
                            }
                            break;
                        case "netdebug":
                            foreach(RepDaemon.RepDaemon daemon in farm)
                            {
                                daemon.UltraDebugLog=true;
                            }
                            break;
                        case "rebuildconf" :
                            foreach( RepDaemon.RepDaemon repd in farm )
                            {
                                // Writes back each daemon's configuration as loaded from
                                // conf_file, then Main returns without running the services.
                                repd.SaveConfig();
                            }
                            return;

                        case "?":
                        case "-h":
                        case "--help":
                        case "help":
                            Console.WriteLine( LoadResources.LoadPack.Translate("Usage:") );
                            Console.WriteLine( "\thelp : "+ LoadResources.LoadPack.Translate("affiche ce message.") );
                            Console.WriteLine( "\tcolor : "+ LoadResources.LoadPack.Translate("affiche les messages en couleurs.") );
                            Console.WriteLine( "\tbcolor : "+ LoadResources.LoadPack.Translate("affiche tous les messages en couleurs vives.") );
                            Console.WriteLine( "\tverbose : "+ LoadResources.LoadPack.Translate("affiche les journaux sur la sortie standard.") );
                            Console.WriteLine( "\tupdate : "+ LoadResources.LoadPack.Translate("Cherche et installe d'éventuelles mises à jour.") );
                            Console.WriteLine( "\tforce : "+ LoadResources.LoadPack.Translate("force les services à enregistrer le certificat du service parent comme valide.") );
                            Console.WriteLine( "\tdebug : "+ LoadResources.LoadPack.Translate("force les services à loguer les messages de débogage, indépendamment de leur configuration.") );
                            Console.WriteLine( "\tnetdebug : "+ LoadResources.LoadPack.Translate("force les services à loguer les messages réseau.") );
                            Console.WriteLine( "\trebuildconf : "+ LoadResources.LoadPack.Translate("Regénère une configuration propre à partir de la configuration actuelle.") );
                            Console.WriteLine( "\tconf=<> : "+ LoadResources.LoadPack.Translate("Utiliser le fichier de configuration spécifié au lieu de /etc/rensaren/repdconf.xml") );
                            Console.WriteLine();
                            return;
                    }

                    if(current_param.ToLower().StartsWith( "conf=" ))
                    {
                        conf_file = current_param.Substring( "conf=".Length );
                    }
                    // Matched case-insensitively as a prefix. The word and any leading '=' are
                    // stripped, so webservice=8080 passes "8080" and a bare webservice passes an
                    // empty string. Execution continues afterwards, so the host is started before
                    // farm.Run.
                    if(current_param.ToLower().StartsWith( "webservice" )) WebServiceCore.WebServiceHost.StartWith( farm, current_param.Substring( "webservice".Length ).TrimStart( '=' ) );

                    if(current_param.ToLower().StartsWith( "decompress=" ))
                    {
                        string sourceFile = current_param.Substring( "decompress=".Length );
                        // Unpacks the given file and exits without running the farm; the second
                        // argument is passed as an empty string.
                        RepClient.Utilitaires.MultiFileStreamUnpacker.DecompressMultiFileStreamFile( sourceFile, "" );
                        return;
                    }
                }
            }
            catch(Exception e)
            {
                Console.WriteLine( LoadResources.LoadPack.StringFormat("Erreur à la configuration des services : {0}",e.Message) );
                return;
            }
            
            try
            {
                // Reached only when no switch returned earlier; any exception here is reported and
                // ends Main.
                farm.Run();
            }
            catch(Exception e)
            {
                Console.WriteLine( LoadResources.LoadPack.StringFormat("Erreur à l'envoi des services : {0}",e.Message) );
                return;
            }
        }

        /// <summary>
        /// Called for every log level it was subscribed to. The lock on Console.Out serialises
        /// calls to this handler, so the coloured fragments of one entry are not interleaved with
        /// another's.
        /// </summary>
        private static void logs_NewLog( logger.LogEntry Msg )
        {
            lock( Console.Out )
            {
                // Coloured layout: a bright white prefix, the instance in cyan, the date in yellow
                // and the level name in red, with separators in white.
                if(_Console != null)
                {
                    _Console.SetForeGroundColour( RepDaemon.Utilitaires.AdConsole.AdConsoleColors.White, true );
                    Console.Write( "Ferme de réplicateurs" );
                    _Console.SetForeGroundColour( RepDaemon.Utilitaires.AdConsole.AdConsoleColors.White, false );
                    Console.Write( " (" );
                    _Console.SetForeGroundColour( RepDaemon.Utilitaires.AdConsole.AdConsoleColors.Cyan, false );
                    Console.Write( Msg.Instance );
                    _Console.SetForeGroundColour( RepDaemon.Utilitaires.AdConsole.AdConsoleColors.White, false );
                    Console.Write( ") " );
                    _Console.SetForeGroundColour( RepDaemon.Utilitaires.AdConsole.AdConsoleColors.Yellow, false );
                    Console.Write( Msg.Date );
                    _Console.SetForeGroundColour( RepDaemon.Utilitaires.AdConsole.AdConsoleColors.White, false );
                    Console.Write( " - " );
                    _Console.SetForeGroundColour( RepDaemon.Utilitaires.AdConsole.AdConsoleColors.Red, false );
                    Console.Write( Msg.lType.ToString() );
                    _Console.SetForeGroundColour( RepDaemon.Utilitaires.AdConsole.AdConsoleColors.White, false );
                    Console.Write( " : " );

                    // Message colour by level: Critical and Error bright red, Warning bright
                    // yellow, Debug cyan, Info white. Any other level keeps the white set just
                    // before.
                    switch(Msg.lType)
                    {
                        case logger.LogType.Critical :
                            _Console.SetForeGroundColour( RepDaemon.Utilitaires.AdConsole.AdConsoleColors.Red, true );
                            break;
                        case logger.LogType.Debug :
                            _Console.SetForeGroundColour( RepDaemon.Utilitaires.AdConsole.AdConsoleColors.Cyan, false );
                            break;
                        case logger.LogType.Error :
                            _Console.SetForeGroundColour( RepDaemon.Utilitaires.AdConsole.AdConsoleColors.Red, true );
                            break;
                        case logger.LogType.Info :
                            _Console.SetForeGroundColour( RepDaemon.Utilitaires.AdConsole.AdConsoleColors.White, false );
                            break;
                        case logger.LogType.Warning :
                            _Console.SetForeGroundColour( RepDaemon.Utilitaires.AdConsole.AdConsoleColors.Yellow, true );
                            break;
                    }
                    Console.WriteLine( Msg.ExMessage );

                    // Restores the default colour so text printed afterwards is not left in the
                    // message colour.
                    _Console.SetDefaultForeGroundColour();
                }
                else
                    Console.WriteLine( LoadResources.LoadPack.StringFormat("Ferme de réplicateurs ({0}) {1} - {2} : {3}",Msg.Instance, Msg.Date, Msg.lType.ToString(), Msg.ExMessage) );
            }
        }
    }
}
