using System;

namespace logger
{
    /// <summary>
    /// Journal : chaque entrée est remise aux abonnés de l'événement de son niveau (débogage,
    /// notification, alerte, erreur, critique). Sans abonné à un niveau, ses entrées ne vont
    /// nulle part.
    /// </summary>
    public class VLogger
    {
        public event LogMsgEventHandler NewLogDebug;
        public event LogMsgEventHandler NewLogNotice;
        public event LogMsgEventHandler NewLogWarning;
        public event LogMsgEventHandler NewLogError;
        public event LogMsgEventHandler NewLogCritical;

        private readonly string _Instance;

        public VLogger()
            : this("")
        {
        }

        public VLogger(string instance)
        {
            _Instance = instance ?? "";
        }

        /// <summary>
        /// Niveau le plus bavard qu'un abonné écoute (Debug si quelqu'un écoute le débogage) ;
        /// None sans abonné.
        /// </summary>
        public LogType WorstMode
        {
            get
            {
                if (NewLogDebug != null) return LogType.Debug;
                if (NewLogNotice != null) return LogType.Info;
                if (NewLogWarning != null) return LogType.Warning;
                if (NewLogError != null) return LogType.Error;
                if (NewLogCritical != null) return LogType.Critical;
                return LogType.None;
            }
        }

        /// <summary>
        /// Journalise l'exception au niveau donné et la remet aux abonnés de ce niveau.
        /// </summary>
        public void AddEntry(LogType type, Exception ex)
        {
            LogMsgEventHandler handler;
            switch (type)
            {
                case LogType.Debug: handler = NewLogDebug; break;
                case LogType.Info: handler = NewLogNotice; break;
                case LogType.Warning: handler = NewLogWarning; break;
                case LogType.Error: handler = NewLogError; break;
                case LogType.Critical: handler = NewLogCritical; break;
                default: handler = null; break;
            }
            if (handler != null)
                handler(new LogEntry(ex, DateTime.Now, _Instance, type));
        }

        /// <summary>
        /// Journalise l'erreur avec sa précision Detail ; l'entrée rendue appelle son OnClose une
        /// fois remise aux abonnés.
        /// </summary>
        public LogEntry AddError(Exception ex, object Detail)
        {
            LogEntry Entry = new LogEntry(ex, DateTime.Now, _Instance, LogType.Error);
            Entry.Detail = Detail;
            LogMsgEventHandler handler = NewLogError;
            if (handler != null)
                handler(Entry);
            Entry.Fermer();
            return Entry;
        }

        public void AddCritical(Exception ex)
        {
            AddEntry(LogType.Critical, ex);
        }

        public void AddError(Exception ex)
        {
            AddEntry(LogType.Error, ex);
        }

        public void AddWarning(Exception ex)
        {
            AddEntry(LogType.Warning, ex);
        }

        public void AddWarning(string msg)
        {
            AddEntry(LogType.Warning, new Exception(msg));
        }

        public void AddNotice(string msg)
        {
            AddEntry(LogType.Info, new Exception(msg));
        }

        public void AddDebugMsg(string msg)
        {
            AddEntry(LogType.Debug, new Exception(msg));
        }
    }
}
