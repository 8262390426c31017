/*
 * Base class for update jobs. A caller creates a subclass with the parameterless constructor and
 * calls InitTraitment, which stores the progress object, environment, connection and culture and
 * passes the argument string to SetParams. The caller then calls Execute, which returns the
 * subclass's Run result. Subclasses can read the current profile's data filters through
 * LoadFilters.
 */
using System;
using System.Data;
using System.Globalization;

using TemplateObjet;
using RepGestionBase.Replication;
using RepGestionSQL;
using IOLicence;
using LoadResources;

namespace RepGestionBase.Utilitaire
{
    public abstract class MAJGeneric
    {
        #region Variables globales du traitement

        protected ProgressTraitment _MAJTraitment = null;
        protected RepEnvironment _Environment = null;
        protected IDbConnection _SqlConnection = null;
        /// <summary>
        /// Starts as LoadPack.CurrentCulture and is replaced by whatever culture InitTraitment
        /// receives.
        /// </summary>
        protected CultureInfo _SlotCulture = LoadPack.CurrentCulture;

        #endregion

        #region Methodes d'initialisation du traitement et de chargement des filtres dynamiques

        public MAJGeneric() { }

        public void InitTraitment(ProgressTraitment MAJTraitment,
            RepEnvironment Environment, IDbConnection SqlConnection, CultureInfo SlotCulture, string Args)
        {
            _MAJTraitment = MAJTraitment;
            _Environment = Environment;
            _SqlConnection = SqlConnection;
            _SlotCulture = SlotCulture;

            SetParams(Args);
        }

        public NoReturns Execute()
        {
            return Run();
        }

        /// <summary>
        /// Needs InitTraitment first because the profile number comes from _Environment. It doubles
        /// single quotes in that number, runs on the SqlConnection argument, and returns the
        /// datafilters scalar as text, or an empty string when nothing comes back.
        /// </summary>
        public string LoadFilters(ProgressTraitment Traitment, IDbConnection SqlConnection)
        {
            SQLDirectReader Reader = new SQLDirectReader(SqlConnection,
                "SELECT datafilters FROM profil WHERE no_profil = '" + Convert.ToString((object)_Environment.UserParams.No_Profil).Replace("'", "''") + "'");

            Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLDirectReader.ReadScalarDataTraitment);

            Reader.Execute(Traitment);

            if (Reader.ContextReturnData != null)
                return Convert.ToString(Reader.ContextReturnData);
            else
                return "";
        }

        protected abstract NoReturns Run();

        protected virtual void SetParams(string Args) { }

        #endregion

        #region Methodes virtuelles publiques pour garantir la compatibilité descendante et robustesse au niveau

        /// <summary>
        /// A subclass that does not override this reports only CSTRights.NeverAccess.
        /// </summary>
        public virtual CSTRights[] NeedRights()
        {
            return new CSTRights[] { CSTRights.NeverAccess };
        }

        public virtual string GetTraitmentName()
        {
            return LoadPack.Translate("Traitement de mise à jour");
        }

        #endregion
    }
}
