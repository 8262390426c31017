/*
 * Base for passage-counter imports: Importation runs the subclass's VaChercher, logs the exception
 * chain on failure, and always replicates the collected log through an Operation. Subclasses read
 * raw data in Lecture and pass the decoded records to Enregistre. Enregistre compares them with
 * rows already in compterpassage and hands only new non-zero or changed counts to Send in batches.
 * The options, progress object, environment and connection are fixed at construction and shared by
 * every step, and one log writer gathers messages and errors for the whole run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;

namespace melnoZo
{
    public abstract class ACompter
    {
        #region Donnees membres

        protected readonly IDbConnection _SqlConnection = null;
        protected readonly RepGestionBase.RepEnvironment _RepEnvironment = null;
        protected readonly OptionCompter _OptionCompter = null;

        protected readonly TemplateObjet.ProgressTraitment _ProgressTraitment = null;
        protected readonly RepGestionBase.Utilitaire.LogWriter _LogWriter = null;

        #endregion

        #region Constructeur

        public ACompter(OptionCompter OptionCompter, TemplateObjet.ProgressTraitment ProgressTraitment, RepGestionBase.RepEnvironment RepEnvironment, IDbConnection SqlConnection)
        {
            _OptionCompter = OptionCompter;

            _ProgressTraitment = ProgressTraitment;
            _RepEnvironment = RepEnvironment;
            _SqlConnection = SqlConnection;

            // One log writer per counter object; Message and WriteException add lines to it, and
            // Importation ships its instructions at the end.
            _LogWriter = new RepGestionBase.Utilitaire.LogWriter(LoadResources.LoadPack.StringFormat("Importation automatique des passages"), RepGestionBase.Utilitaire.TypeLogApplicatif.Utilisateur);
        }

        #endregion

        #region Access Sql

        /// <summary>
        /// Returns true when the log's error level is anything other than Information, so callers
        /// treat true as an error flag; exceptions are logged and rethrown, but the finally block
        /// first sends the log.
        /// </summary>
        public bool Importation()
        {
            try
            {
                VaChercher();
            }
            catch (Exception e)
            {
                WriteException(e);
                throw;
            }
            finally
            {
                // The log is replicated even after a failure, scoped to the single shop number
                // from the options.
                RepGestionBase.Replication.Operation operation = new RepGestionBase.Replication.Operation();
                operation.No_Magasins = new string[] { _OptionCompter.No_Magasin };
                operation.Instructions.Add(_LogWriter.InstructionsWrite());

                RepGestionBase.Replication.NoReturns no = operation.TraitementOperation(_ProgressTraitment, _RepEnvironment, _SqlConnection);
            }

            return _LogWriter.NiveauErreur != RepGestionBase.Utilitaire.Typeligne.Information;
        }

        /// <summary>
        /// Envoi en base de données
        /// </summary>
        protected virtual RepGestionBase.Replication.NoReturns Send(List<GestionCompter.DonneeCompter> Liste)
        {
            // An empty batch returns an empty result without building any operation.
            if (Liste.Count == 0)
            {
                return new RepGestionBase.Replication.NoReturns();
            }

            // The records are wrapped in a CompterPassage, whose InstructionWrite turns each one
            // into a write instruction for compterpassage.
            GestionCompter.CompterPassage CompterPassage = new GestionCompter.CompterPassage();

            CompterPassage.AddRange(Liste);

            RepGestionBase.Replication.Instructions ins = CompterPassage.InstructionWrite();

            RepGestionBase.Replication.Operation operation = new RepGestionBase.Replication.Operation();
            operation.No_Magasins = new string[] { _OptionCompter.No_Magasin };
            operation.Instructions.Add(ins);

            return operation.TraitementOperation(_ProgressTraitment, _RepEnvironment, _SqlConnection);
        }

        #endregion

        #region Mise en base
        protected virtual void Enregistre(List<GestionCompter.DonneeCompter> listeComplete)
        {
            List<GestionCompter.DonneeCompter> listeecriture = new List<GestionCompter.DonneeCompter>();

            // The oldest timestamp in the input bounds the query below; with an empty list it
            // stays DateTime.MaxValue and nothing is sent.
            DateTime dtmin = DateTime.MaxValue;

            foreach (GestionCompter.DonneeCompter donnee in listeComplete)
            {

                if (dtmin > donnee.Heure)
                    dtmin = donnee.Heure;
            }


            Dictionary<string, int> dicheure = new Dictionary<string, int>();

            // Loads the counts already stored for this shop and machine from dtmin on, so only
            // rows that could match the input are fetched.
            RepGestionSQL.SQLDirectReader reader = new RepGestionSQL.SQLDirectReader(_SqlConnection, string.Format(
"SELECT UPPER(heure), idcapteur, passage FROM compterpassage WHERE heure >= '{0}' AND no_magasin = '{1}' AND idmachine = '{2}' ",
                DalvaFen.StringSQL.FormatSQLDateTime(dtmin),
                (_OptionCompter.No_Magasin ?? "").Replace("'", "''"),
                _OptionCompter.IdMachine
                ));

            reader.DatasTraitment += delegate(RepGestionSQL.SQLDirectReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
            {
                while (SqlDataResult.DataReader.Read()) 
                {
                    string heure = SqlDataResult.DataReader.GetString(0);
                    int idcapteur = SqlDataResult.DataReader.GetInt32(1);
                    int passage = SqlDataResult.DataReader.GetInt32(2);

                    // The key is "<heure>-<idcapteur>"; when duplicate keys come back only the
                    // first row's count is kept.
                    string clef = string.Format("{0}-{1}",heure,idcapteur);

                    if (!dicheure.ContainsKey(clef))
                        dicheure.Add(clef,passage);
                }
            };

            // Execute runs the delegate above, so dicheure is filled before the comparison loop
            // starts.
            reader.Execute(_ProgressTraitment);

                    foreach (GestionCompter.DonneeCompter donnee in listeComplete)
                    {
                        string clef = string.Format("{0}-{1}",DalvaFen.StringSQL.FormatSQLDateTime(donnee.Heure) ,donnee.IdCapteur);

                        // A record is written when no stored row exists and its count is non-zero,
                        // or when its count differs from the stored one; e.g. stored 12 and read
                        // 12 is skipped, read 15 is sent, and a new row with 0 is skipped.
                        if ((!dicheure.ContainsKey(clef)) && (donnee.Passage != 0) ||
                            ((dicheure.ContainsKey(clef)) && (donnee.Passage != dicheure[clef])
                                ))
                        {
                            listeecriture.Add(donnee);
                            // The size check comes after the add, so each full batch holds 51
                            // records before it is sent and cleared.
                            if (listeecriture.Count > 50)
                            {

                                Send(listeecriture);

                                listeecriture.Clear();
                            }
                        }
                    }

            // Sends the remainder that did not fill a batch.
            if (listeecriture.Count > 0)
            {
                Send(listeecriture);
            }
            


        }

        #endregion

        #region methodes internes

        /// <summary>
        /// envoi du message
        /// </summary>
        /// <param name="donnee"></param>
        protected void Message(string donnee)
        {
            _LogWriter.Add(donnee, RepGestionBase.Utilitaire.Typeligne.Information);
        }
        /// <summary>
        /// action de détail d'une exception
        /// </summary>
        /// <param name="e"></param>
        public void WriteException(Exception e)
        {
            while (e != null)
            {
                // Each exception in the InnerException chain becomes one error line, with newlines
                // turned into <br/> and the source and stack trace in italics.
                _LogWriter.Add(e.Message.Replace("\n", "<br/>") + "<br/><br/><i>" + e.Source.Replace("\n", "<br/>") + e.StackTrace.Replace("\n", "<br/>") + "</i>", RepGestionBase.Utilitaire.Typeligne.Erreur);

                e = e.InnerException;
            }
        }

        #endregion

        #region Abstraite
        /// <summary>
        /// Called by Importation; implementations fetch the raw data and drive Lecture.
        /// </summary>
        protected abstract void VaChercher();
        /// <summary>
        /// Implementations turn one data source into DonneeCompter records.
        /// </summary>
        protected abstract void Lecture();
        #endregion
    }


}
