using System;

namespace logger
{
    /// <summary>
    /// Journal partagé du programme : le client et les services y écrivent, et s'abonnent à ses
    /// événements pour afficher ou enregistrer les entrées.
    /// </summary>
    public static class RensarenLogs
    {
        public static readonly VLogger logs = new VLogger();
    }
}
