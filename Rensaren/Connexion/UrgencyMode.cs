/*
 * The dialog collects a backup file and administrator credentials. ok_Click checks the file, asks
 * for confirmation and then starts a background Traitment with two progress steps. The background
 * procedure opens a link to Host:Port and uploads the file under a temporary name. It then sends a
 * "restore" command naming that file and deletes the uploaded copy if the command fails. The
 * caller must set Host and Port before the user clicks Restaurer, and the form closes itself only
 * when the restore succeeds.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor;
using TemplateObjet;
using DesignProgress;
using RepClient;
using RepClient.RepMessaging;
using RepGestionBase;
using NetworkLayer.Utilitaires;
using Parametre;
using LoadResources;

namespace Rensaren.GestionConnexions
{
    /// <summary>
    /// Mode d'urgence : restauration de la base d'un service de réplication principal dont la base
    /// est corrompue (UEG 33554614). Comme RestoreBDD, mais sur Host:Port avec le profil
    /// administrateur saisi ici, puisque personne n'est connecté.
    /// </summary>
    public class UrgencyMode : VForm
    {
        /// <summary>
        /// These are set by the caller. Port is later cast to ushort unchecked, so for example
        /// 70000 would become 4464.
        /// </summary>
        public string Host = "";
        public int Port = 0;

        private TextBox _Fichier = new TextBox();
        private TextBox _Utilisateur = new TextBox();
        private TextBox _MotDePasse = new TextBox();

        public UrgencyMode()
        {
            Text = LoadPack.Translate("Restauration de la base de données");
            ClientSize = new Size(420, 170);

            Label lFichier = new Label();
            lFichier.Text = LoadPack.Translate("Fichier de restauration");
            lFichier.SetBounds(8, 12, 140, 20);
            _Fichier.SetBounds(150, 10, 228, 20);
            Button parcourir = new Button();
            parcourir.Text = "...";
            parcourir.SetBounds(382, 9, 30, 22);
            parcourir.Click += delegate(object sender, EventArgs e)
            {
                OpenFileDialog dlg = new OpenFileDialog();
                // The browse dialog only lists files ending in .rensaren.sav.
                dlg.Filter = "*.rensaren.sav|*.rensaren.sav";
                if (dlg.ShowDialog(this) == DialogResult.OK) _Fichier.Text = dlg.FileName;
            };

            Label lUtilisateur = new Label();
            lUtilisateur.Text = LoadPack.Translate("Administrateur");
            lUtilisateur.SetBounds(8, 44, 140, 20);
            _Utilisateur.SetBounds(150, 42, 262, 20);
            Label lMotDePasse = new Label();
            lMotDePasse.Text = LoadPack.Translate("Mot de passe");
            lMotDePasse.SetBounds(8, 76, 140, 20);
            _MotDePasse.SetBounds(150, 74, 262, 20);
            _MotDePasse.UseSystemPasswordChar = true;

            Button ok = new Button();
            ok.Text = LoadPack.Translate("Restaurer");
            ok.SetBounds(256, 136, 75, 24);
            ok.Click += new EventHandler(ok_Click);
            Button cancel = new Button();
            cancel.Text = LoadPack.Translate("Annuler");
            cancel.SetBounds(337, 136, 75, 24);
            cancel.Click += delegate(object sender, EventArgs e) { Close(); };

            Controls.AddRange(new Control[] { lFichier, _Fichier, parcourir, lUtilisateur, _Utilisateur, lMotDePasse, _MotDePasse, ok, cancel });
        }

        private void ok_Click(object sender, EventArgs e)
        {
            // The extension test is case-insensitive, so "Base.RENSAREN.SAV" passes. An empty path
            // is rejected before File.Exists is called.
            if (_Fichier.Text == "" || !System.IO.File.Exists(_Fichier.Text) || !_Fichier.Text.ToLower().EndsWith(".rensaren.sav"))
            {
                MessageBox.Show(this, LoadPack.Translate("Fichier de restauration non valide."), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            // Any answer other than Yes returns before anything is sent.
            if (MessageBox.Show(this, LoadPack.Translate("Vous êtes sur le point de détruire l'intégralité de vos données sur tous les postes pour les remplacer par celles que vous souhaitez restaurer.\nCette opération est irréversible.\nEst-ce bien ce que vous souhaitez ?"),
                LoadPack.Translate("Attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Stop) != DialogResult.Yes)
                return;

            Traitment restoreTraitment = new Traitment();
            restoreTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Envoi du fichier de restauration au service de réplication"), LoadPack.Translate("Le fichier de restauration est envoyé au service de réplication pour que ce dernier déploie la mise à jour..."), true));
            restoreTraitment.Stats.AddStep(new ProgressStep(LoadPack.Translate("Déploiement de la restauration"), LoadPack.Translate("Le service de réplication installe la base de restauration"), false));
            // The values are copied here on the UI thread. The procedure reads them by index: 0 is
            // the file, 1 the user, 2 the password. Their order must match.
            restoreTraitment.ContextData = new string[] { _Fichier.Text, _Utilisateur.Text, _MotDePasse.Text };
            restoreTraitment.TraitmentProc += new Traitment.TraitmentEventHandler(restoreTraitment_TraitmentProc);
            restoreTraitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // On error the form stays open, so the user can correct the inputs and try again.
                if (Error == null) Close();
            };
            restoreTraitment.BeginExecute(this);
        }

        private void restoreTraitment_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            string[] data = (string[])Source.ContextData;
            VNWURL url = new VNWURL();
            url.Host = Host;
            url.Port = (ushort)Port;
            RepStream link = new RepStream();
            try
            {
                link.OpenMultiHosts(Source, url.ToString(false), data[1], data[2], new OpenConfig());
                // Step 0 is given 100 units, and the upload's GeneralProgress is converted to an
                // int and written into it.
                Stats.ChangeToStep(0, 100);
                RepFileExchange exchanger = new RepFileExchange(link, VNWURL.FromString(CurrentUser.Params.GetString("ParamsProxy")));
                exchanger.Progress += delegate(RepFileExchange Sender, RepFileExchange.EventProgressChangeEventArgs Args)
                {
                    Stats.CurrentNbMade = Convert.ToInt32(Args.GeneralProgress);
                };
                // Only the file name is kept, behind a prefix. For example, C:\Sav\a.rensaren.sav
                // is uploaded as restore-a.rensaren.sav.
                string tempname = "restore-" + System.IO.Path.GetFileName(data[0]);
                exchanger.Upload(Source, new RepFileExchange.ExchangeFileName[] { new RepFileExchange.ExchangeFileName(data[0], tempname) });
                try
                {
                    // Step 1 gets 3 units, and one unit is ticked before the command is sent.
                    Stats.ChangeToStep(1, 3);
                    Stats.CurrentNbMade++;
                    RepMessage message = link.Send(Source, "restore " + tempname);
                    // A non-OK answer is turned into a RepException so that it reaches the catch
                    // below.
                    if (message.AnswerCode != RepProtocol.OK)
                        throw new RepException(message);
                }
                catch (Exception)
                {
                    // The temporary file is deleted only when the restore command fails. An upload
                    // failure happens outside this try and skips the delete. The rethrow hands the
                    // original exception on to TraitmentComplete.
                    exchanger.DeleteRemoteFile(Source, tempname);
                    throw;
                }
            }
            finally
            {
                // The link is closed on every path, including a failed connection or upload.
                link.Close();
            }
        }
    }
}
