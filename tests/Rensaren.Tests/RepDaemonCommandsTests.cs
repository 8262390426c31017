using System;
using System.Data;
using DalvaFen.Constantes;
using LienSGBDM;
using RepGestionBase.Replication;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The service's commands behind the login, sent by the client's own code (ContexteFrontEnd, SGBDM,
    /// MiseAJourBar, RepFileExchange) to the service on 127.0.0.1; the database is read after.
    /// </summary>
    [Collection("Fenêtres")]
    public class RepDaemonCommandsTests
    {
        private static object Lire(BehindLicence.Service Service, string Sql, params object[] Parametres)
        {
            IDbConnection cnx = Service.Daemon.SqlPool.GetConnection(null);
            try
            {
                using (IDbCommand cmd = cnx.CreateCommand())
                {
                    cmd.CommandText = Sql;
                    for (int i = 0; i < Parametres.Length; i += 2)
                    {
                        IDbDataParameter p = cmd.CreateParameter();
                        p.ParameterName = (string)Parametres[i];
                        p.Value = Parametres[i + 1];
                        cmd.Parameters.Add(p);
                    }
                    return cmd.ExecuteScalar();
                }
            }
            finally
            {
                Service.Daemon.SqlPool.Close(cnx);
            }
        }

        private static Instructions Saison(string Libelle)
        {
            Instructions Insert = new Instructions();
            Insert.Add(new InstructionInsert("saison", new Field("libelle", Libelle)));
            return Insert;
        }

        [Fact]
        public void WritebaseInsertsTheRowAndAnswersItsNumber()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                BehindLicence.Login(Service, "gestion", "demo");
                string Libelle = "saison " + Guid.NewGuid().ToString("N");

                NoReturns Retours = new ContexteFrontEnd(new ProgressTraitment()).SendToReplicateur(Saison(Libelle), RepPriorities.Normal, JobTypes.Replication, null);

                Assert.Equal(Convert.ToString(Retours.ListReturn[0].No_Interne), Convert.ToString(Lire(Service, "SELECT no_saison FROM saison WHERE libelle = @l", "l", Libelle)));
            }
        }

        [Fact]
        public void ATransactionWritesOnlyAtItsCommitAndNothingOnRollback()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                BehindLicence.Login(Service, "gestion", "demo");
                string Gardee = "saison " + Guid.NewGuid().ToString("N"), Annulee = "saison " + Guid.NewGuid().ToString("N");
                ContexteFrontEnd Contexte = new ContexteFrontEnd(new ProgressTraitment());

                Contexte.Transaction();
                Contexte.SendToReplicateur(Saison(Gardee), RepPriorities.Normal, JobTypes.Replication, null);
                Assert.Equal(0L, Convert.ToInt64(Lire(Service, "SELECT COUNT(*) FROM saison WHERE libelle = @l", "l", Gardee)));
                NoReturns Retours = Contexte.Commit();
                Assert.Equal(Convert.ToString(Retours.ReturnNoReturn("saison").No_Interne), Convert.ToString(Lire(Service, "SELECT no_saison FROM saison WHERE libelle = @l", "l", Gardee)));

                Contexte.Transaction();
                Contexte.SendToReplicateur(Saison(Annulee), RepPriorities.Normal, JobTypes.Replication, null);
                Contexte.RollBack();
                Assert.Equal(0L, Convert.ToInt64(Lire(Service, "SELECT COUNT(*) FROM saison WHERE libelle = @l", "l", Annulee)));
            }
        }
    }
}
