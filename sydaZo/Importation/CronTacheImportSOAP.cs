using System.Data;
using NetworkLayer.Utilitaires;
using NetworkLayer.Utilitaires.MailClients;
using TemplateObjet;
using RepGestionBase.Utilitaire.TacheCron;

namespace sydaZo.Importation
{
    /// <summary>
    /// Tâche planifiée qui relève les messages SOAP déposés dans une boîte POP3 (adresse donnée par
    /// GetImportConfiguration) et passe chacun à ProcessSOAP. Un message n'est effacé du serveur
    /// qu'une fois traité : si ProcessSOAP échoue, la tâche échoue et le message reste pour le
    /// passage suivant.
    /// </summary>
    public abstract class CronTacheImportSOAP<TypeConf> : CronTacheWithArgs<TypeConf>
        where TypeConf : SerializableXml<TypeConf>, new()
    {
        protected abstract VNWURL GetImportConfiguration();

        protected abstract void ProcessSOAP(ProgressTraitment ProcessTraitment, SOAPEnvironment SOAP_Env);

        protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTacheRunOutArgs OutArgs)
        {
            Pop3MailClient Client = new Pop3MailClient();
            Client.Connect(CronTraitment, GetImportConfiguration());
            try
            {
                foreach (Mail Message in Client.ListMails(CronTraitment))
                {
                    Client.RetrieveMail(CronTraitment, Message);
                    ProcessSOAP(CronTraitment, new SOAPEnvironment(SqlConnection, Message.MessageBody));
                    Client.Delete(CronTraitment, Message);
                }
            }
            finally
            {
                Client.Disconnect(CronTraitment);
            }
        }
    }

    /// <summary>
    /// Un message SOAP relevé et la connexion SQL de la tâche qui le traite.
    /// </summary>
    public class SOAPEnvironment
    {
        public readonly IDbConnection SqlConnection;
        public readonly string SOAPMessage;

        public SOAPEnvironment(IDbConnection SqlConnection, string SOAPMessage)
        {
            this.SqlConnection = SqlConnection;
            this.SOAPMessage = SOAPMessage;
        }
    }
}
