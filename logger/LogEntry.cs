using System;
using System.Collections.Generic;
using System.Text;

namespace logger
{
    /// <summary>
    /// Gestionnaire des événements du journal.
    /// </summary>
    public delegate void LogMsgEventHandler(LogEntry entry);

    /// <summary>
    /// Entrée du journal : une exception (et ses exceptions internes), sa date, l'instance qui l'a
    /// écrite et son niveau.
    /// </summary>
    public class LogEntry
    {
        public readonly DateTime Date;
        public readonly string Instance;
        public readonly LogType lType;
        private readonly Exception _Exception;

        /// <summary>Précision jointe à l'entrée (VLogger.AddError(ex, Detail)), ou null.</summary>
        public object Detail = null;

        private bool _Ferme = false;
        private EventHandler _OnClose = null;

        /// <summary>
        /// Appelé une fois l'entrée remise à ses abonnés (les boîtes de message fermées) ;
        /// posé après, il est appelé aussitôt.
        /// </summary>
        public EventHandler OnClose
        {
            get { return _OnClose; }
            set
            {
                _OnClose = value;
                if (_Ferme && value != null) value(this, EventArgs.Empty);
            }
        }

        internal void Fermer()
        {
            _Ferme = true;
            if (_OnClose != null) _OnClose(this, EventArgs.Empty);
        }

        public LogEntry(Exception ex, DateTime date, string instance, LogType type)
        {
            _Exception = ex;
            Date = date;
            Instance = instance ?? "";
            lType = type;
        }

        /// <summary>
        /// La première UEG_Exception de la cascade (elle porte le numéro d'erreur), sinon
        /// l'exception journalisée.
        /// </summary>
        public Exception PertinentException
        {
            get
            {
                foreach (Exception e in GetExceptionsFirstToEnd())
                    if (e is UEG_Exception)
                        return e;
                return _Exception;
            }
        }

        /// <summary>
        /// Numéro d'erreur de l'exception pertinente ; vide si elle n'en porte pas.
        /// </summary>
        public string ErrorNo
        {
            get
            {
                UEG_Exception ueg = PertinentException as UEG_Exception;
                return ueg == null ? "" : ueg.UError.IdErr.ToString();
            }
        }

        /// <summary>
        /// Message de l'exception pertinente.
        /// </summary>
        public string Message
        {
            get
            {
                Exception e = PertinentException;
                return e == null ? "" : e.Message;
            }
        }

        /// <summary>
        /// Messages de toute la cascade, de l'exception journalisée à la plus interne, séparés
        /// par " / ".
        /// </summary>
        public string ExMessage
        {
            get
            {
                StringBuilder sb = new StringBuilder();
                foreach (Exception e in GetExceptionsFirstToEnd())
                {
                    if (sb.Length > 0)
                        sb.Append(" / ");
                    sb.Append(e.Message);
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// L'exception journalisée puis ses exceptions internes, jusqu'à la plus interne.
        /// </summary>
        public IEnumerable<Exception> GetExceptionsFirstToEnd()
        {
            List<Exception> list = new List<Exception>();
            for (Exception e = _Exception; e != null; e = e.InnerException)
                list.Add(e);
            return list;
        }

        /// <summary>
        /// La cascade dans l'ordre inverse : de la plus interne à l'exception journalisée.
        /// </summary>
        public IEnumerable<Exception> GetExceptionsEndToFirst()
        {
            List<Exception> list = (List<Exception>)GetExceptionsFirstToEnd();
            list.Reverse();
            return list;
        }
    }
}
