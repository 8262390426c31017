/*
 * Sends one MailMessage through an SmtpClient while a Traitment runs the work on a window. Send
 * sets the sender address, wires the handlers and starts the Traitment with the message as
 * ContextData. The worker starts an asynchronous send and waits until the client's completion
 * event sets a flag, and the outcome goes out through Finish.
 */
using System;
using System.Net.Mail;
using System.Windows.Forms;

namespace DesignProgress
{
    public class SendInternetMail
    {
        public event Traitment.TraitmentCompleteEventHandler Finish;

        private string _SMTPHost = "mail.sender.example";
        private string _SMTPEmail = "";
        private SmtpClient _Client = new SmtpClient();

        private bool _Finished = false;
        private Exception _SendError = null;

        public SendInternetMail(string Host, string Email)
        {
            _SMTPHost = Host;
            _SMTPEmail = Email;
            // An empty Email falls back to a fixed sender address, while a null one is kept as
            // passed.
            if (_SMTPEmail == "") _SMTPEmail = "nobody@mailer.example";
        }

        public void Send(Form Window, MailMessage Message)
        {
            Message.From = new MailAddress(_SMTPEmail);
            Traitment Process = new Traitment();

            Process.Title = "Envoi du courrier électronique";
            Process.Stats.AddStep(new TemplateObjet.ProgressStep("Envoi...", "Le programme est en train de réaliser les étapes pour envoyer votre courrier.", false));

            Process.TraitmentProc += new Traitment.TraitmentEventHandler(SendingMail_TraitmentProc);
            Process.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(SendingMail_TraitmentComplete);
            _Client.Host = _SMTPHost;
            _Client.SendCompleted += new SendCompletedEventHandler(_Client_SendCompleted);
            Process.ContextData = Message;
            Process.BeginExecute(Window, new object[0]);
        }

        private void _Client_SendCompleted(object sender, System.ComponentModel.AsyncCompletedEventArgs e)
        {
            // The error is stored before the flag is set, so the polling loop can read it once it
            // stops waiting.
            _SendError = e.Error;
            _Finished = true;
        }

        private void SendingMail_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // On cancellation the pending SMTP send is aborted and the flag is set, so the polling
            // loop can end.
            if (Error is TemplateObjet.CancelException)
            {
                _Client.SendAsyncCancel();
                _Finished = true;
            }
            if (Finish != null) Finish(Source, Error, ref ExceptionHandled);
        }

        private void SendingMail_TraitmentProc(Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            Stats.ChangeToStep(0, 3);
            Stats.CurrentNbMade++;
            // Flag and error are reset before sending so that results from an earlier send are not
            // read.
            _Finished = false;
            _SendError = null;
            _Client.SendAsync((MailMessage)Source.ContextData, null);
            // The loop checks every 50 ms, and CancelCheck runs on each pass so the Traitment can
            // break off the wait.
            while (!_Finished)
            {
                Source.CancelCheck();
                System.Threading.Thread.Sleep(50);
            }
            // A send failure is rethrown inside the Traitment instead of being dropped.
            if (_SendError != null) throw _SendError;
        }
    }
}
