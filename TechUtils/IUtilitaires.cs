/*
 * Base class for maintenance utilities run from a MainForm against one replication service
 * configuration. InitAndRun stores the form and configuration, checks the licence, and optionally
 * shows the subclass's parameter dialog. It then runs the subclass's Run on a Traitment. Every
 * ending (success, error, or a refused dialog) logs any error, calls DoEnd and posts Finished back
 * to the form's thread. Subclasses call SqlConnexion before CreateQuery, log through Log, and call
 * CancelCheck so that Cancel can take effect.
 */
using System;
using DesignProgress;
using TemplateObjet;

namespace TechUtils.Utilitaires
{
    public abstract class IUtilitaires
    {
        public enum LogType
        { 
            Titre,
            Step,
            Infos
        }

        /// <summary>
        /// Created by InitAndRun; while it is null, Cancel and CancelCheck do nothing.
        /// </summary>
        private Traitment _Traitment = null;
        protected MainForm ParentForm = null;
        protected RepClient.RepConfig Configuration = null;
        protected IOLicence.IOLicence Licence = new IOLicence.IOLicence();
        /// <summary>
        /// Set by InitLicence when the keeper file matches this machine and licence; reset to null
        /// when the user chooses to continue after a licence failure.
        /// </summary>
        protected IOLicence.IOLicenceKeeper LicenceEnvironment = null;
        protected System.Data.IDbConnection SqlConnection = null;
        protected DalvaFen.InfoTables Schema = null;

        protected IUtilitaires()
        {
        }

        public abstract void Run(ProgressTraitment Traitment);

        public virtual bool IsPublic() { return true; }

        public virtual System.Windows.Forms.Form OnUserInterfaceLaunch()
        {
            return null;
        }

        /// <summary>
        /// Probes the local replication port: a successful Open, or a UEG_Exception from it, counts
        /// as a running service, and any other exception counts as stopped. Configuration must
        /// already be set.
        /// </summary>
        public bool IsRepOnline(ProgressTraitment TestTraitment)
        {
            RepClient.RepStream TestStream = new RepClient.RepStream();

            try
            {
                TestStream.Open(TestTraitment, "localhost", Configuration.ListenPort);
                return true;
            }
            catch (logger.UEG_Exception)
            {
                return true;
            }
            catch (Exception )
            {
                return false;
            }
        }

        public void AssureRepIsNotOnline(ProgressTraitment TestTraitment)
        {
            if (IsRepOnline(TestTraitment))
                throw new Exception(LoadResources.LoadPack.Translate("Cet utilitaire nécessite que le service de réplication soit éteint pour fonctionner !"));
        }

        public virtual string OnUserInterfaceLaunched(System.Windows.Forms.Form InterfaceUtilisateur)
        {
            return "";
        }

        public void InitLicence()
        {
            // LicencePath is joined to the file names directly, so it has to end with a path
            // separator; a folder path ending in a backslash gives that folder's licence.xml.
            string LicenceFolder = Configuration.LicencePath;
            try
            {
                Licence.LoadLicenceFromDisk(LicenceFolder + "licence.xml");
            }
            catch (Exception ex)
            { throw new logger.UEG_Exception(ex, 0x0200005F, new object[] { }); }

            try
            {
                string LicID = IOLicence.IOLicenceKeeper.GetComputerID();
                // An empty computer ID fails here, and the catch below wraps that exception again.
                if (LicID == "")
                    throw new logger.UEG_Exception(0x0200006A, new object[] { });

                LicenceEnvironment = IOLicence.IOLicenceKeeper.LoadFromDisk(LicenceFolder + "keeper.xml");
                // The keeper must exist and carry both this computer's ID and the loaded licence's
                // ID.
                if ((LicenceEnvironment == null) || (LicenceEnvironment.ComputerID != LicID) || (LicenceEnvironment.LicenceID != Licence.LicenceID))
                    throw new Exception(LoadResources.LoadPack.Translate("Err. : la licence n'est pas attachée à cette machine!"));
            }
            catch (Exception ex)
            { throw new logger.UEG_Exception(ex, 0x02000067, new object[] { }); }
        }

        public void InitAndRun(MainForm ParentForm, RepClient.RepConfig Configuration)
        {
            try
            {
                this.Configuration = Configuration;
                this.ParentForm = ParentForm;

                // With no configuration, neither the title line nor the licence check happens.
                if (Configuration != null)
                    this.ParentForm.DoLog(string.Format("Lancement de l'utilitaire «{0}» sur le service «{1}»", this.ToString(), Configuration.ToString()), LogType.Titre);

                //Init Licence
                try
                {
                    if (Configuration != null)
                        InitLicence();
                }
                catch (Exception e1)
                {
                    // Answering No rethrows to the outer catch, which logs the message and ends
                    // the run; answering Yes goes on without a licence environment.
                    if (System.Windows.Forms.MessageBox.Show(e1.Message + "\nSouhaitez-vous tout de même continuer sans ces paramètres ?",
                        "Attention !",
                        System.Windows.Forms.MessageBoxButtons.YesNo)
                        == System.Windows.Forms.DialogResult.No)
                        throw e1;

                    LicenceEnvironment = null;
                }

                System.Windows.Forms.Form ParamInterface = OnUserInterfaceLaunch();

                if (ParamInterface != null)
                {
                    try
                    {
                        // Any result other than OK becomes an exception caught by the outer
                        // handler, so the utility ends without running. The finally block disposes
                        // the dialog in every case.
                        if (ParamInterface.ShowDialog(ParentForm) != System.Windows.Forms.DialogResult.OK )
                            throw new Exception("Annulation utilisateur !");

                        string Message = OnUserInterfaceLaunched(ParamInterface);
                        // An empty message means the subclass has nothing to report.
                        if (Message != "")
                            System.Windows.Forms.MessageBox.Show(Message, ToString(), System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Hand);
                    }
                    finally
                    {
                        ParamInterface.Dispose();
                    }
                }

                _Traitment = new Traitment();
                _Traitment.QuietTime = -1;
                _Traitment.TraitmentProc += new Traitment.TraitmentEventHandler(_Traitment_TraitmentProc);
                _Traitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(_Traitment_TraitmentComplete);
                _Traitment.BeginExecute(null);
            }
            catch (Exception e)
            {
                Log("ERR -> " + e.Message, LogType.Infos);
                ParentForm.DoEnd();
                // Finished is posted with BeginInvoke, so its handlers run on the form's thread
                // after this call returns.
                if (Finished != null)
                    ParentForm.BeginInvoke(new System.Threading.ThreadStart(OnFinish));
            }
        }

        void _Traitment_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error != null)
                Log("ERR -> " + Error.Message, IUtilitaires.LogType.Infos);
            ParentForm.DoEnd();
            if (Finished != null)
                ParentForm.BeginInvoke(new System.Threading.ThreadStart(OnFinish));
        }

        void _Traitment_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            // Run receives the Traitment itself as its ProgressTraitment.
            Run(Source);
        }

        public event EventHandler Finished = null;

        private void OnFinish()
        {
            // Checked again because handlers may have been removed between posting and running.
            if (Finished != null)
                Finished(this, new EventArgs());
        }

        protected void SqlConnexion(bool UseRootMode)
        {
            // Must be called before CreateQuery, which uses SqlConnection. It also loads the table
            // schema into Schema.
            SqlConnection = ParentForm.SqlConnexion(Configuration.SQLServerURL, UseRootMode);
            Log("Chargement du schéma de la base...", LogType.Infos);
            Schema = DalvaFen.InfoTables.GetShema(SqlConnection);
        }

        protected void SqlDeconnexion()
        {
            ParentForm.SqlDeconnexion(SqlConnection);
        }

        protected System.Data.IDbCommand CreateQuery(string Query)
        {
            System.Data.IDbCommand Cmd = SqlConnection.CreateCommand();
            Cmd.CommandTimeout = 3600; // 1h
            Cmd.CommandText = Query;
            return Cmd;
        }

        protected void Log(string Txt, LogType Type)
        {
            ParentForm.DoLog(Txt, Type);
        }

        public void Cancel()
        {
            // Has an effect only once InitAndRun has created the Traitment.
            if (_Traitment != null)
                _Traitment.UserCancel();
        }

        protected void CancelCheck()
        {
            if (_Traitment != null)
                _Traitment.CancelCheck();
        }
    }
}
