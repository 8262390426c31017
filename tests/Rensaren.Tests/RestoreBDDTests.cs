using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AvControl;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// 061 Utilitaires/RestoreBDD: the database restore asks the user's password (AvControl.FormPW,
    /// the lock of VBVerrou) and the service's login check decides; no password passes while the
    /// service refuses (licence not valid).
    /// </summary>
    [Collection("Fenêtres")]
    public class RestoreBDDTests
    {
        static void Clique(Form Fenetre, string Bouton)
        {
            MethodInfo Methode = Fenetre.GetType().GetMethod(Bouton, BindingFlags.Instance | BindingFlags.NonPublic);
            Methode.Invoke(Fenetre, new object[] { Fenetre, EventArgs.Empty });
        }

        [Fact]
        public void RestoreAsksThePasswordThatTheServiceChecksAndRefusesWithoutLicence()
        {
            string Sauvegarde = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".rensaren.sav");
            File.WriteAllText(Sauvegarde, "");
            try
            {
                BaseSetupTests.Connecte(Service =>
                {
                    // A second management token: the password check logs in on a link of its own
                    BaseLocale.Executer(Service.Daemon.SqlPool, "INSERT INTO rep_token (no_rep_token, no_rep_replicateur, uid, type, xml_def) SELECT COALESCE(MAX(no_rep_token), 0) + 1, 0, @uid, 2, @xml FROM rep_token",
                        "uid", "test-" + Service.Port + "-pw", "xml", "<orgtoken type=\"2\" uid=\"test-" + Service.Port + "-pw\" expire=\"" + DateTime.Now.AddDays(1).ToString("s") + "\" />");
                    Rensaren.Utilitaires.RestoreBDD Restauration = new Rensaren.Utilitaires.RestoreBDD();
                    Restauration.Show();
                    FenetresDeTest.Pump(200);
                    Assert.True(Restauration.Visible, "restore window");
                    ((AvTextBox.AvFichier)Restauration.Controls.Find("avFichier1", true).Single()).Fichier = Sauvegarde;
                    Clique(Restauration, "vButtonTemplateOK_Click");
                    FormPW Demande = Application.OpenForms.OfType<FormPW>().Single();
                    Assert.Equal("gestionnaire", Demande.Utilisateur);

                    // A wrong password: the service refuses, the request stays open
                    Demande.Password = "faux";
                    Clique(Demande, "ok_Click");
                    Assert.NotEqual("", Demande.Erreur);
                    Assert.True(Demande.Visible, "wrong password");

                    // The right password while the service has no valid licence: refused too
                    FieldInfo Valide = typeof(RepDaemon.RepDaemon).GetField("_LicenceValid", BindingFlags.Instance | BindingFlags.NonPublic);
                    Valide.SetValue(Service.Daemon, false);
                    Demande.Password = "secret";
                    Clique(Demande, "ok_Click");
                    Assert.NotEqual("", Demande.Erreur);
                    Assert.True(Demande.Visible, "no licence");
                    Valide.SetValue(Service.Daemon, true);

                    // Accepted: the restore asks its last confirmation (answered No)
                    bool Confirmation = false;
                    Timer Reponse = new Timer();
                    Reponse.Interval = 100;
                    Reponse.Tick += delegate
                    {
                        foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                            if (Ouverte.Modal && Ouverte != Demande)
                            {
                                Ouverte.DialogResult = DialogResult.No;
                                Confirmation = true;
                            }
                    };
                    Reponse.Start();
                    Demande.Password = "secret";
                    Clique(Demande, "ok_Click");
                    Reponse.Stop();
                    Assert.True(Confirmation, "confirmation " + Demande.Erreur);
                    Restauration.Kill();
                });
            }
            finally
            {
                File.Delete(Sauvegarde);
            }
        }
    }
}
