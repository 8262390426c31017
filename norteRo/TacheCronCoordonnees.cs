/*
 * Cron task that fills in missing GPS coordinates for postal codes. It reads up to 2500
 * code_postal rows whose lat or lng is null or 0, together with their country, and geocodes each
 * one through GeoLocalisation using the geocoder address setting. Each town found becomes an
 * update of its lat and lng, and each failure becomes a log line. All updates and the log are then
 * saved through a single Operation.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Linq;
using TemplateObjet;
using LoadResources;
using RepGestionSQL;
using RepGestionBase.Utilitaire;
using RepGestionBase.Utilitaire.TacheCron;
using norteRo.GeoLocalisation;
using RepGestionBase.Replication;
using logger;

namespace norteRo
{
    class TacheCronCoordonnees : CronTache
    {
        public override bool NeedUserParams
        {
            get
            {
                return false;
            }
        }

        protected override void Run(ProgressTraitment CronTraitment, System.Data.IDbConnection SqlConnection, CronTacheRunOutArgs OutArgs)
        {
            // The LEFT JOIN keeps postal codes with no country, so columns 3 and 4 may be NULL.
            // LIMIT 2500 caps how many towns one run geocodes.
            string query = "" +

                            "SELECT " +
                                "cp.no_code_postal, " +
                                "cp.code_poste, " +
                                "cp.ville, " +
                                "p.pays, " +
                                "p.codeiso " +
                            "FROM " +
                                "code_postal AS cp " +
                                "LEFT JOIN pays AS p ON (cp.no_pays=p.no_pays) " +
                            " WHERE " + 
                            "cp.lat IS NULL OR cp.lat = 0 OR cp.lng IS NULL OR cp.lng = 0" + 
                            " LIMIT 2500";

            OutArgs.IsError = false;
            List<villeALocaliser> villes = new List<villeALocaliser>();

            SQLDirectReader dirReader = new SQLDirectReader(SqlConnection, query);
            // All rows are buffered into villes before any HTTP request, so geocoding does not run
            // while the reader is open.
            dirReader.DatasTraitment += (Reader, SqlDataResult) =>
            {
                while (SqlDataResult.DataReader.Read())
                {
                    villeALocaliser ville = new villeALocaliser();
                    ville.no_code_postal = SqlDataResult.DataReader.GetString(0);
                    ville.code_postal = SqlDataResult.DataReader.GetString(1);
                    ville.ville = SqlDataResult.DataReader.GetString(2);
                    ville.pays = SqlDataResult.DataReader.IsDBNull(3) ? "" : SqlDataResult.DataReader.GetString(3);
                    string iso = SqlDataResult.DataReader.IsDBNull(4) ? null : SqlDataResult.DataReader.GetString(4);
                    // Only the last two characters of codeiso are kept, for use as the region and
                    // language code. When codeiso is NULL, isoPays stays empty.
                    if (iso != null)
                        ville.isoPays = iso.Substring(iso.Length - 2, 2);
                    villes.Add(ville);
                }
            };

            // Runs the query and fills villes through the handler above.
            dirReader.Execute(CronTraitment);
            Instructions listIns = new Instructions();
            LogWriter log = new LogWriter(LoadPack.Translate("Résultat de traitement"), TypeLogApplicatif.Warning);
            StringBuilder display = new StringBuilder();
            display.Append("Localisation des villes : ");
            foreach (villeALocaliser v in villes)
            {
                GeoLocalisation.GeoLocalisation geo = new GeoLocalisation.GeoLocalisation(v.code_postal, v.ville, v.pays, v.isoPays, this.Environment.UserParams.GetString(GeoLocalisation.GeoLocalisation.Reglage));
                Localisation loc = geo.LocaliseVille();
                // Localisation defaults both values to 0, so a result of 0/0 counts as not found.
                // The town is logged for checking and no update is queued for it.
                if (loc.lng == 0 && loc.lat == 0)
                {
                    log.Add(LoadPack.StringFormat("La ville {0} - {1} n'a pas pu être localisée ! Vous devriez vérifier l'orthographe de la ville et son code postal !", v.ville, v.code_postal));
                    continue;
                }
                Fields fields = new Fields();
                fields.Add(new Field("lat", loc.lat));
                fields.Add(new Field("lng", loc.lng));
                // Targets the code_postal row by its key and writes only lat and lng.
                InstructionUpdate newUpdateFromOtherNode = new InstructionUpdate("code_postal", fields, v.no_code_postal);
                display.Append(v.ville + " - " + v.code_postal + ", ");
                listIns.Add(newUpdateFromOtherNode);
            }

            // Strips the trailing ", ", so "Localisation des villes : Paris - 75001, " ends with
            // "75001". The line is logged as Information.
            log.Add(display.Remove(display.Length - 2, 2).ToString(), Typeligne.Information);
            // The log is written whenever towns were processed, together with any updates.
            if (villes.Count > 0)
            { //Sauvegarde
                Operation operation = new Operation();
                if (listIns.Count > 0)
                    operation.Instructions.Add(listIns);
                operation.Instructions.Add(log.InstructionsWrite());
                // Runs the queued updates and the log write together on the task's connection.
                operation.TraitementOperation(CronTraitment, this.Environment, SqlConnection);

            }
            OutArgs.Message = "";
        }

    }

    /// <summary>
    /// Holds one row's values. Every field defaults to "", so a missing country leaves empty
    /// strings.
    /// </summary>
    public class villeALocaliser
    {
        public string no_code_postal = "";
        public string code_postal = "";
        public string ville = "";
        public string pays = "";
        public string isoPays = "";
    }

}
