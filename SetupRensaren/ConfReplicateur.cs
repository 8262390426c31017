/*
 * Collects the replication service settings when Next is pressed. The port is validated, and an
 * optional supervisor address is parsed and contacted to fetch its server information. The other
 * values are written to the setup parameters only when these steps succeed. AddLine places each
 * label and box on the left panel at a given height.
 */
using System;
using System.Windows.Forms;
using NetworkLayer.Comm;
using RepClient;
using RepClient.RepMessaging;
using TemplateObjet;

namespace SetupRensaren
{
    /// <summary>
    /// Configuration du service de réplication à installer : port et adresse d'écoute, service
    /// superviseur (vide pour installer un superviseur), ouverture sur internet, compte de
    /// l'administrateur de la base déployée.
    /// </summary>
    public class ConfReplicateur : SetupTextElement
    {
        private TextBox textBoxPort;
        private TextBox textBoxAdresse;
        private TextBox textBoxSuperviseur;
        private CheckBox checkBoxInternet;
        private TextBox textBoxLogin;
        private TextBox textBoxPasswd;

        public ConfReplicateur()
            : base(Utils.Translate("Service de réplication"), Utils.Translate("Laissez le superviseur vide pour installer le service superviseur (TLR). Pour un service relais, donnez l'adresse «hôte:port» du superviseur."), "ImageCertificat.jpg")
        {
            labelText.Height = 56;
            // The port defaults to 3000, the same value used for a supervisor given without a
            // port.
            textBoxPort = AddLine(Utils.Translate("Port d'écoute :"), 112, "3000");
            textBoxAdresse = AddLine(Utils.Translate("Adresse d'écoute :"), 138, "");
            textBoxSuperviseur = AddLine(Utils.Translate("Superviseur :"), 164, "");
            checkBoxInternet = new CheckBox();
            checkBoxInternet.Text = Utils.Translate("Ouvrir le port sur le routeur (UPnP)");
            checkBoxInternet.SetBounds(20, 190, 310, 20);
            panelLeft.Controls.Add(checkBoxInternet);
            textBoxLogin = AddLine(Utils.Translate("Administrateur :"), 218, "");
            textBoxPasswd = AddLine(Utils.Translate("Mot de passe :"), 244, "");
            textBoxPasswd.UseSystemPasswordChar = true;
        }

        /// <summary>
        /// Adds a label a few pixels below Top and a text box at Top, both in the left panel, and
        /// returns the box.
        /// </summary>
        private TextBox AddLine(string Libelle, int Top, string Valeur)
        {
            Label Label = new Label();
            Label.Text = Libelle;
            Label.SetBounds(20, Top + 3, 110, 20);
            TextBox Saisie = new TextBox();
            Saisie.SetBounds(135, Top, 195, 20);
            Saisie.Text = Valeur;
            panelLeft.Controls.Add(Label);
            panelLeft.Controls.Add(Saisie);
            return Saisie;
        }

        public override SetupElement GetNext()
        {
            short Port;
            // Int16 limits the port to 1..32767: 40000 fails to parse and 0 fails the check, and
            // both keep the wizard here.
            if (!Int16.TryParse(textBoxPort.Text.Trim(), out Port) || Port <= 0)
            {
                MessageBox.Show(Utils.Translate("Le port d'écoute doit être un nombre entre 1 et 32767."), Utils.Translate("Saisie invalide"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                textBoxPort.Focus();
                return null;
            }
            string SupHost = "";
            int SupPort = 0;
            try
            {
                // An empty supervisor leaves the host empty and the port 0; otherwise the text is
                // split into host and port, and a parse error is shown as is.
                if (textBoxSuperviseur.Text.Trim() != "")
                    Utils.DecodeURL(textBoxSuperviseur.Text.Trim(), out SupHost, out SupPort);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message, Utils.Translate("Saisie invalide"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return null;
            }
            // A host without a port gets 3000: server1 becomes server1 on port 3000.
            if (SupHost != "" && SupPort <= 0)
                SupPort = 3000;

            // Cleared first, so a supervisor removed from the field, or one that cannot be
            // reached, leaves no earlier information.
            SetupWindow.Parametres.ServiceSuperviseur = null;
            if (SupHost != "")
            {
                try
                {
                    // The supervisor must answer now; a failure stops here with its message.
                    SetupWindow.Parametres.ServiceSuperviseur = GetServerInfos(SupHost, SupPort);
                }
                catch (Exception ex)
                {
                    MessageBox.Show(Utils.StringFormat("Impossible de joindre le service superviseur : {0}", ex.Message), Utils.Translate("Erreur de connexion"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    return null;
                }
            }

            // Parameters are written only after validation and the supervisor query have passed,
            // so a refused step leaves them as they were, apart from ServiceSuperviseur.
            SetupWindow.Parametres.Port = Port.ToString();
            SetupWindow.Parametres.Adresse = textBoxAdresse.Text.Trim();
            SetupWindow.Parametres.SuperviseurHost = SupHost;
            // The supervisor port is empty when there is no supervisor.
            SetupWindow.Parametres.SuperviseurPort = SupHost == "" ? "" : SupPort.ToString();
            SetupWindow.Parametres.ExposeToInternet = checkBoxInternet.Checked;
            SetupWindow.Parametres.Login = textBoxLogin.Text.Trim();
            // The password is kept untrimmed, unlike the other fields.
            SetupWindow.Parametres.Passwd = textBoxPasswd.Text;
            return base.GetNext();
        }

        /// <summary>
        /// Informations (dont le certificat) du service superviseur
        /// </summary>
        private static RepServerInfos GetServerInfos(string Host, int Port)
        {
            ProgressTraitment Traitment = new ProgressTraitment();
            RepStream Stream = new RepStream();
            try
            {
                OpenConfig Cfg = new OpenConfig();
                // Certificate checking is off for this connection; the supervisor's information,
                // its certificate included, is what the query fetches.
                Cfg.ignore_certificate = true;
                Stream.Open(Traitment, Host, "", "", Cfg, Port);
                // A serverinfos query; any answer other than OK becomes a RepException.
                RepMessage Answer = Stream.Send(Traitment, TALDABEXPacket.BuildQuery("serverinfos"));
                if (Answer.AnswerCode != RepProtocol.OK)
                    throw new RepGestionBase.RepException(Answer);
                // The first string of the answer is XML, deserialised into RepServerInfos.
                return SerializableXml<RepServerInfos>.LoadFromXML(Answer.StringDatas[0]);
            }
            finally
            {
                // The stream is closed whether the query succeeded or threw.
                Stream.Close();
            }
        }
    }
}
