using System;

namespace RepGestionBase.Utilitaire.TacheCron
{
    /// <summary>
    /// Requête SOAP d'un site internet refusée (paramètre manquant ou invalide, donnée introuvable) :
    /// le message dit pourquoi au site
    /// </summary>
    public class SOAPException : Exception
    {
        public SOAPException(string Message)
            : base(Message)
        {
        }
    }
}
