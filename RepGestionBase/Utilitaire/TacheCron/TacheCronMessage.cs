using System.Collections.Generic;
using System.Data;
using LoadResources;
using TemplateObjet;

namespace RepGestionBase.Utilitaire.TacheCron
{
    /// <summary>
    /// Tâche « Message » (options 011 ArgsMessageConf) : le message des arguments, envoyé par la
    /// messagerie du service dans la boîte de réception de chaque profil du réseau
    /// (SendToAllNetwork), à défaut de chaque profil du magasin du service ; les postes connectés
    /// en sont prévenus.
    /// </summary>
    public class TacheCronMessage : CronTacheWithArgs<CronArgsMessage>
    {
        protected override void Run(ProgressTraitment CronTraitment, IDbConnection SqlConnection, CronTache.CronTacheRunOutArgs OutArgs)
        {
            OutArgs.IsError = false;
            List<string> Profils = new List<string>();
            using (IDbCommand Cmd = SqlConnection.CreateCommand())
            {
                Cmd.CommandText = "SELECT no_profil FROM profil WHERE quarantaine = 0";
                if (!_Configuration.SendToAllNetwork)
                {
                    Cmd.CommandText += " AND no_magasin = @magasin";
                    IDbDataParameter Magasin = Cmd.CreateParameter();
                    Magasin.ParameterName = "magasin";
                    Magasin.Value = System.Convert.ToInt64(Environment.NoMagasin);
                    Cmd.Parameters.Add(Magasin);
                }
                using (IDataReader Reader = Cmd.ExecuteReader())
                    while (Reader.Read())
                        Profils.Add(System.Convert.ToString(Reader.GetValue(0)));
            }

            Environment.Daemon.SendIMessage(CronTraitment, Environment, SqlConnection, LoadPack.Translate("Planificateur de tâches"), Profils.ToArray(), "",
                Libelle, _Configuration.Message.Replace("\n", "<br/>"), "", null);
            Environment.Daemon.Notify(CronTraitment, "NEWMSG", "1", DalvaFen.Utilitaires.SessionType.Daemon, null);
            OutArgs.Message = LoadPack.StringFormat("Message envoyé à {0} profil(s).", Profils.Count);
        }
    }
}
