/*
 * Asks for a destination mailbox and moves either one message or a set of messages, identified by
 * strings, from CurrentFolder to it. The caller builds the form with one MetierMsg or a string
 * collection, sets CurrentFolder, and calls PrepareBox once per known box to fill the autocomplete
 * list. On OK, TranslateBox maps the typed name to a box identifier, and a Traitment started with
 * BeginExecute performs the move.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LoadResources;
using DesignProgress;
using TemplateObjet;
using norroZo.IMail;

namespace IMailer
{
    public partial class MoveMsgTo : ObnoTor.VForm
    {
        MetierMsg _Msg;
        /// <summary>
        /// When this is not null, OK moves these messages through MultiMove and ignores _Msg.
        /// </summary>
        IEnumerable<string> _NoMails = null;
        /// <summary>
        /// This is the source folder passed to both move calls, so the caller must set it before OK
        /// is pressed.
        /// </summary>
        public string CurrentFolder = "";
        public MoveMsgTo(MetierMsg Msg)
        {
            _Msg = Msg;
            this.InitializeComponent();
            this.Shown += new EventHandler(MoveMsgTo_Shown);
        }

        public MoveMsgTo(IEnumerable<string> NoMails)
        {
            _NoMails = NoMails;
            this.InitializeComponent();
            this.Shown += new EventHandler(MoveMsgTo_Shown);
        }

        void MoveMsgTo_Shown(object sender, EventArgs e)
        {
            vTextBox1.Focus();
        }

        public void PrepareBox(string ExistingBox)
        {
            vTextBox1.AutoCompleteCustomSource.Add(ExistingBox);
        }

        /// <summary>
        /// Trims and lowercases the entry, then compares it with the translated display names of
        /// four standard boxes and returns their fixed identifiers. For example, "  CORBEILLE "
        /// matches the lowercased translation of "Corbeille" (if that translation is unchanged) and
        /// yields "TRASH". Any other entry is returned trimmed with its case kept. A null entry
        /// throws.
        /// </summary>
        public string TranslateBox(string Entry)
        {
            string ToLower = Entry.Trim().ToLower();
            if (ToLower == LoadPack.Translate("Boîte de réception").ToLower()) return "INBOX";
            else if (ToLower == LoadPack.Translate("Annonces").ToLower()) return "ANNOUNCE";
            else if (ToLower == LoadPack.Translate("Eléments envoyés").ToLower()) return "SENT";
            else if (ToLower == LoadPack.Translate("Corbeille").ToLower()) return "TRASH";
            return Entry.Trim();
        }

        private void vButtonTemplateCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void vButtonTemplateOk_Click(object sender, EventArgs e)
        {
            Traitment moveMsg = new Traitment(LoadPack.Translate("Déplacement du(des) message(s)"));
            // The destination is resolved once here on the UI thread and stored in ContextData,
            // which the delegates below read back.
            moveMsg.ContextData = this.TranslateBox(vTextBox1.Text);
            moveMsg.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                LienSGBDM.ContexteFrontEnd Ctx = new LienSGBDM.ContexteFrontEnd(Source);
                if (_NoMails!=null)
                    MetierMsg.MultiMove(Ctx,CurrentFolder, (string)moveMsg.ContextData, _NoMails);
                else
                    _Msg.MoveTo(Ctx, CurrentFolder, (string)moveMsg.ContextData);
            };
            moveMsg.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // The form closes whether or not the move failed, because Error is not examined
                // here.
                this.Close();
            };
            moveMsg.BeginExecute(this);
        }
    }
}
