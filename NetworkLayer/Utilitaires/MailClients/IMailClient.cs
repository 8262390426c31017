namespace NetworkLayer.Utilitaires.MailClients
{
    /// <summary>
    /// Client of a mailbox server (Pop3MailClient): connect with an account, list the mails, fetch
    /// one, delete one, disconnect. Every call runs under a ProgressTraitment so it can be
    /// cancelled.
    /// </summary>
    public interface IMailClient
    {
        void Connect(TemplateObjet.ProgressTraitment ConnectTraitment, string Host, ushort Port, string Username, string Password);
        void Disconnect(TemplateObjet.ProgressTraitment DisconnectTraitment);
        Mail[] ListMails(TemplateObjet.ProgressTraitment ListTraitment);
        void RetrieveMail(TemplateObjet.ProgressTraitment RetrieveTraitment, Mail MailToRetrieve);
        void Delete(TemplateObjet.ProgressTraitment DeleteTraitment, Mail MailToDelete);
    }
}
