/*
 * A maintenance utility for a secondary service that can fetch the supervising service's
 * certificate and add it to the local store of accepted server certificates. OnUserInterfaceLaunch
 * refuses to run unless the configuration is a non-master with a fallback master host set.
 * OnUserInterfaceLaunched copies the form's ChangeCertificat choice into a field that Run reads
 * later, so the certificate step only happens when the form was launched and that box was set. Run
 * connects to the fallback host, asks for "serverinfos", decodes the certificate carried in the
 * reply and hands it to AuthorizeCertificat, which loads, extends and rewrites server-keys.xml.
 */
using System;
using RepClient;
using TemplateObjet;
using System.Security.Cryptography.X509Certificates;
using TechUtils.InterfaceUtiltaires;

namespace TechUtils.Utilitaires
{
    public class ChangementSuperviseur : IUtilitaires
    {
        /// <summary>
        /// Starts false and is only set in OnUserInterfaceLaunched; while false, Run skips straight
        /// to its final log line.
        /// </summary>
        bool ChangeCertif = false;

        public override string ToString()
        {
            return "Changement du service superviseur...";
        }

        public override System.Windows.Forms.Form OnUserInterfaceLaunch()
        {
            // Passes only when all three hold: not the master, a non-null fallback, and a host
            // that is not the empty string; with IsMasterRep true, for example, it throws.
            if (!(!(Configuration.IsMasterRep) && (Configuration.FallBackMasterRep != null) && !(Configuration.FallBackMasterRep.Host == "")))
                throw new Exception("Cet utilitaire ne concerne que les services secondaires. Vous semblez souhaiter l'utiliser sur un service TLR !");
            return new InterfaceChangementSuperviseur();
        }

        public override string OnUserInterfaceLaunched(System.Windows.Forms.Form InterfaceUtilisateur)
        {
            // The cast throws InvalidCastException if a form other than the one built by
            // OnUserInterfaceLaunch is passed in.
            InterfaceChangementSuperviseur In = (InterfaceChangementSuperviseur)InterfaceUtilisateur;
            ChangeCertif = In.ChangeCertificat;

            return base.OnUserInterfaceLaunched(InterfaceUtilisateur);
        }

        protected void AuthorizeCertificat(X509Certificate2 certificate)
        {
            try
            {
                System.IO.Stream SourceStream;

                string CertName = Configuration.LicencePath + System.IO.Path.DirectorySeparatorChar + "server-keys.xml";

                RepServerCerts Certs = null;

                // With no existing file, the certificate starts an empty collection, so the first
                // authorization creates the file.
                if (System.IO.File.Exists(CertName))
                {
                    SourceStream = System.IO.File.Open(CertName, System.IO.FileMode.Open);
                    try
                    {
                        Certs = SerializableXml<RepServerCerts>.LoadFromXML(SourceStream);
                        SourceStream.Flush();
                    }
                    finally
                    {
                        SourceStream.Close();
                    }
                }
                else
                    Certs = new RepServerCerts();

                Certs.Add(certificate);

                // FileMode.Create truncates, so the whole collection loaded above plus the new
                // certificate is written back.
                SourceStream = System.IO.File.Open(CertName, System.IO.FileMode.Create);
                try
                {
                    Certs.SaveAsXML(SourceStream);
                    SourceStream.Flush();
                }
                finally
                {
                    SourceStream.Close();
                }
            }
            catch (Exception e)
            {
                // Any failure is rewrapped as a plain Exception that keeps only the inner message,
                // not its type.
                throw new Exception(String.Format("Erreur durant l'autorisation du service superviseur : {0}", e.Message));
            }
        }

        public override void Run(TemplateObjet.ProgressTraitment Traitment)
        {
            if (ChangeCertif)
            {
                Log("Obtention du nouveau certificat...", IUtilitaires.LogType.Titre);
                try
                {
                    RepStream ForceStream = new RepStream();
                    X509Certificate2 NewCert = null;
                    try
                    {
                        OpenConfig Cfg = new OpenConfig();
                        // Certificate checks are turned off because this connection is the one
                        // used to obtain the supervisor's certificate.
                        Cfg.ignore_certificate = true;
                        Log("Connexion au service superviseur...", IUtilitaires.LogType.Step);
                        // Connects with the fallback host and port taken from the same
                        // configuration checked in OnUserInterfaceLaunch.
                        ForceStream.Open(Traitment, Configuration.FallBackMasterRep.Host, "", "", Cfg, Configuration.FallBackMasterRep.Port);
                        Log("Rappatriement des informations du service..", IUtilitaires.LogType.Step);
                        RepMessage Answer = ForceStream.Send(Traitment, NetworkLayer.Comm.TALDABEXPacket.BuildQuery("serverinfos"));

                        // A reply other than OK is raised as a RepException built from the reply
                        // itself.
                        if (Answer.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                            throw new RepGestionBase.RepException(Answer);

                        // The first string of the reply holds the server information as XML.
                        RepClient.RepMessaging.RepServerInfos Infos = SerializableXml<RepClient.RepMessaging.RepServerInfos>.LoadFromXML(Answer.StringDatas[0]);
                        Log("Certificat trouvé, décompression...", IUtilitaires.LogType.Infos);
                        // The certificate travels as base64 text and is decoded to bytes before
                        // being parsed.
                        NewCert = new X509Certificate2(Convert.FromBase64String(Infos.PEMCertificate));
                    }
                    finally
                    {
                        Log("Fermeture connexion service...", IUtilitaires.LogType.Step);
                        // Runs in the finally block, so the connection is closed whether the fetch
                        // succeeded or threw.
                        ForceStream.Close();
                    }
                    // NewCert is set here, since any failure in the try block above has already
                    // propagated.
                    Log("Empreinte: " + NewCert.Thumbprint, IUtilitaires.LogType.Infos);

                    Log("Sauvegarde...", IUtilitaires.LogType.Step);
                    AuthorizeCertificat(NewCert);
                    Log("Obtention terminée !", IUtilitaires.LogType.Titre);
                }
                catch (Exception e)
                {
                    // Logs the error, then rethrows it unchanged, keeping its original stack.
                    Log("Erreur : " + e.Message, IUtilitaires.LogType.Infos);
                    throw;
                }
            }

            Log("Changement(s) terminé(s) !", IUtilitaires.LogType.Titre);
        }
    }
}
