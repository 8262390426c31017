using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AvControl;
using Npgsql;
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
        const string Base = "Host=127.0.0.1;Port=5432;Database=rensaren;Username=rensaren;Password=rensaren";
        const long NoProfil = 998 * 16384L + 7;

        static void Sql(string Requete, params object[] Valeurs)
        {
            using (NpgsqlConnection Connexion = new NpgsqlConnection(Base))
            {
                Connexion.Open();
                using (NpgsqlCommand Cmd = new NpgsqlCommand(Requete, Connexion))
                {
                    for (int i = 0; i < Valeurs.Length; i++) Cmd.Parameters.AddWithValue("p" + i, Valeurs[i]);
                    Cmd.ExecuteNonQuery();
                }
            }
        }

        static void Clique(Form Fenetre, string Bouton)
        {
            MethodInfo Methode = Fenetre.GetType().GetMethod(Bouton, BindingFlags.Instance | BindingFlags.NonPublic);
            Methode.Invoke(Fenetre, new object[] { Fenetre, EventArgs.Empty });
        }

        [Fact]
        public void RestoreAsksThePasswordThatTheServiceChecksAndRefusesWithoutLicence()
        {
            Sql("DELETE FROM profil WHERE no_profil = @p0", NoProfil);
            Sql("INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, outside_allowed, workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) " +
                "VALUES (@p0, 'restaurateur', 'secret', 2, 1, false, '2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', @p1, '', 16384)",
                NoProfil, "0,1,2,334," + (int)IOLicence.CSTRights.Admin_RestoreBDD);
            string Sauvegarde = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".rensaren.sav");
            File.WriteAllText(Sauvegarde, "");
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    BehindLicence.Login(Service, "restaurateur", "secret");
                    FenetresDeTest.Run(() =>
                    {
                        ObnoTor.VForm Principale = new ObnoTor.VForm();
                        ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
                        Principale.Show();
                        Rensaren.Utilitaires.RestoreBDD Restauration = new Rensaren.Utilitaires.RestoreBDD();
                        Restauration.Show();
                        FenetresDeTest.Pump(200);
                        Assert.True(Restauration.Visible, "restore window");
                        ((AvTextBox.AvFichier)Restauration.Controls.Find("avFichier1", true).Single()).Fichier = Sauvegarde;
                        Clique(Restauration, "vButtonTemplateOK_Click");
                        FormPW Demande = Application.OpenForms.OfType<FormPW>().Single();
                        Assert.Equal("restaurateur", Demande.Utilisateur);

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
                        Principale.Close();
                    });
                }
            }
            finally
            {
                File.Delete(Sauvegarde);
                Sql("DELETE FROM profil WHERE no_profil = @p0", NoProfil);
            }
        }
    }
}
