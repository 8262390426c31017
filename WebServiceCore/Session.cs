using System;
using System.Data;
using RepGestionSQL;
using IOLicence;
using Token = RepClient.RepStream.SessionToken;
using RepGestionBase;
using EmbeddedHttpServer;
using TemplateObjet.ParamsControl;
using TemplateObjet;
using System.Text;

namespace WebServiceCore
{
    /// <summary>
    /// Per-user session state: holds the profile's rights and parameters and the token it was
    /// opened with, and builds database contexts that share the service's SQL pool or a
    /// caller-supplied connection.
    /// </summary>
    public class WebServiceSession : IHttpSessionData, IDisposable
    {
        public readonly RensarenWebService WebService;

        /// <summary>
        /// Profile key used by ReloadRights and ReloadParams to look up this user's data.
        /// </summary>
        private readonly string _NoProfil;
        private readonly TokenKind _WantedToken;

        public Rights UserRights { get { return _UserRights; } }
        public IParamsValues UserParams { get { return _UserParams; } }
        public TokenKind ProgramType { get { return _WantedToken; } }
        public Token UsedToken { get { return _UsedToken; } }
        /// <summary>
        /// Starts as an all-false Rights so UserRights is never null before ReloadRights runs.
        /// </summary>
        private Rights _UserRights = new Rights(false);
        private IParamsValues _UserParams = null;
        private Token _UsedToken = null;

        //Autres données que l'utilisateur peut stocker par session
        public object OtherDatas = null;

        /// <summary>
        /// Rights and parameters are not loaded here; callers must call ReloadRights and
        /// ReloadParams to fill them.
        /// </summary>
        internal WebServiceSession(RensarenWebService service, string no_profil, TokenKind wantedToken, Token usedToken)
        {
            this.WebService = service;
            this._NoProfil = no_profil;
            this._UsedToken = usedToken;
            this._WantedToken = wantedToken;
        }

        public ContexteWebService CreateContext(ProgressTraitment traitment = null, IDbConnection sqlConnection = null)
        {
            if (traitment == null)
                traitment = WebService._GeneralTraitment;
            return new ContexteWebService(WebService, traitment, GetPool(sqlConnection), this);
        }

        private ISqlConnectionsPool GetPool(IDbConnection sqlConnection)
        {
            ISqlConnectionsPool pool = WebService._SqlPool;
            // A supplied connection wraps the shared pool so queries run on that connection
            // instead of drawing from the pool.
            if (sqlConnection != null)
                pool = new SqlDirectConnection(pool, sqlConnection);
            return pool;
        }

        public void ReloadRights(ProgressTraitment loadTraitment = null, IDbConnection sqlConnection = null)
        {
            if (loadTraitment == null)
                loadTraitment = WebService._GeneralTraitment;
            Rights newRights = null;
            // Quotes are doubled to keep the profile inside the SQL literal, e.g. O'Neil becomes
            // 'O''Neil'; a null profile is queried as the empty string.
            SQLDirectReader q = new SQLDirectReader(GetPool(sqlConnection), String.Format("SELECT rights FROM profil WHERE no_profil = '{0}'", (this._NoProfil ?? "").Replace("'", "''")));
            q.DatasTraitment += delegate(SQLDirectReader reader, SQLReaderResult result)
            {
                // If several rows match, the last row read wins.
                while (result.DataReader.Read())
                {
                    newRights = Rights.FromString(result.DataReader.GetString(0), false);
                }
            };
            q.Execute(loadTraitment);
            if (newRights != null)
            {
                // Stored rights are combined by LogicalAnd with the licence's master rights for
                // the wanted program type, so a profile cannot gain more than the licence grants.
                newRights.LogicalAnd(OriginalToken.GetMasterRights(WebService.Licence, this._WantedToken));
                this._UserRights = newRights;
            }
            else
                _UserRights = new Rights(false);
        }

        public void ReloadParams(ProgressTraitment loadTraitment = null, IDbConnection sqlConnection = null)
        {
            if (loadTraitment == null)
                loadTraitment = WebService._GeneralTraitment;
            // Replaces the parameters wholesale; unlike ReloadRights, a null profile is passed
            // through unchanged.
            this._UserParams = WebService.LoadParamsFromBase(loadTraitment, sqlConnection, this._NoProfil);
        }

        /// <summary>
        /// Holds nothing to release, so disposing has no effect.
        /// </summary>
        public void Dispose()
        {
        }
    }

    public delegate void HttpAuthDynRequestEventHandler(EmbeddedHttpServer.Core.HttpResponse response, ContexteMetier context, WebServiceSession session);

    [Flags]
    public enum WebServiceGeneralStates
    {
        Nothing = 0,
        RepServiceConnecting = 1,
    }
}
