/*
 * Runs PostgreSQL work as a Traitment job for the setup program. The constructor builds a
 * connection string and hooks _TraitementProc. When the job runs, it opens the connection, raises
 * DataBaseReady and closes the connection once the handlers return. ExecuteQuery, ExecuteNonQuery
 * and the Get* methods use _connection, so they are meant to be called from DataBaseReady handlers
 * while it is open. Cancel cancels the current command and closes the connection. Each operation
 * sets its progress text on pb.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.Common;

using Npgsql;

namespace SetupRensaren.Utilitaire {
	public class PgSqlWork : Traitment {
		#region Delegates
		public delegate void DatabaseReadyHandler(PgSqlWork SqlSource);
		#endregion Delegates

		#region Events
		/// <summary>
		/// Subscribers run all their SQL inside the handler, because the connection is closed as
		/// soon as it returns. Any reader must be consumed before that point.
		/// </summary>
		public event DatabaseReadyHandler DataBaseReady = null;
		#endregion Events

		#region Variables
		/// <summary>
		/// Created at each run by _TraitementProc and null before the first run. The lock
		/// statements use it as their lock object, which needs a non-null value.
		/// </summary>
		private NpgsqlConnection _connection = null;
		/// <summary>
		/// Keeps the last command created so that Cancel can cancel it.
		/// </summary>
		private NpgsqlCommand _sqlCommand = null;
		private string _connectionString = "";
		#endregion Variables

		#region Properties
		public IDbConnection Connection {
			get { return _connection; }
		}
		#endregion Properties

		#region Constructors
		/// <summary>
		/// An empty Host becomes "localhost", and an empty Base leaves out the Database key. The
		/// port is appended only when it is positive, so with 0 the provider default applies.
		/// Pooling is turned off so that Close ends the server session. Example: port 5432 yields
		/// "...;Port=5432;Pooling=false;".
		/// </summary>
		public PgSqlWork(string Host, string Base, string User, string Password, int Port) {
			if (Host == "")
				Host = "localhost";
			DbConnectionStringBuilder Builder = new DbConnectionStringBuilder();
			Builder["User Id"] = User;
			Builder["Password"] = Password;
			Builder["Host"] = Host;
			if (Base != "")
				Builder["Database"] = Base;
			string ConnectionString = Builder.ConnectionString + ";";
			if (Port > 0)
				ConnectionString += string.Format("Port={0};", Port);
			ConnectionString += "Pooling=false;";
			_connectionString = ConnectionString;
			this.TraitementProc += new TraitementProcEventHandler(_TraitementProc);
		}
		#endregion Constructors

		#region Methodes

		/// <summary>
		/// Execute une requête SQL.
		/// </summary>
		/// <param name="Title">Le titre de la requete (affiché dans la barre de progression)</param>
		/// <param name="SqlQuery">La requete SQL proprement dite</param>
		/// <returns>Un DataReader de la requete</returns>
		public DbDataReader ExecuteQuery(string Title, string SqlQuery) {
			// Locks the same object as Cancel, so _sqlCommand is not swapped while a cancel is
			// running. The reader is returned open, and the caller must close it.
			lock (_connection) {
				pb.Operation = Title;
				_sqlCommand = _connection.CreateCommand();
				_sqlCommand.CommandText = SqlQuery;
				return _sqlCommand.ExecuteReader();
			}
		}

		public int ExecuteNonQuery(string Title, string SqlQuery) {
			lock (_connection) {
				pb.Operation = Title;
				_sqlCommand = _connection.CreateCommand();
				_sqlCommand.CommandText = SqlQuery;
				return _sqlCommand.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// The dialog texts are set before the base runs the job and waits for it.
		/// </summary>
		public override void ExecuteAndWait(System.Windows.Forms.Form ParentWindow) {
            pb.Title = Utils.Translate("Dialogue avec le serveur de bases de données");
            pb.Description = Utils.Translate("Le programme d'installation se connecte à votre serveur de base de données et y effectue quelques opérations. Ces opérations peuvent prendre quelques instants, merci de bien vouloir patienter...");
			base.ExecuteAndWait(ParentWindow);
		}

		/// <summary>
		/// Cancel la Requete SQL en cours d'éxécution (éventuellement)
		/// </summary>
		public override void Cancel() {
			// The command is cancelled under the lock. The connection is then closed outside it,
			// which also ends a command that is still running.
			base.Cancel();
			if (_connection == null)
				return;
			lock (_connection) {
				// Si la connection est par socket, il faudrait fermer la connection.
				if (_sqlCommand != null)
					_sqlCommand.Cancel();
			}
			// Mais c'est plus sûr de le faire dans le thread de SQL de toute façon...
			_connection.Close();
		}

		#region Basic Server Informations
		/// <summary>
		/// Loads the full schema through InfoTables.GetShema, which wraps any failure. Only the
		/// names are kept, sorted alphabetically.
		/// </summary>
		public string[] GetTablesList() {
            pb.Operation = Utils.Translate("Recherche des tables installées...");
			List<string> TableList = new List<string>();
			SetupRensaren.Utilitaire.DalvaFen.InfoTables Tables = SetupRensaren.Utilitaire.DalvaFen.InfoTables.GetShema(_connection);

			foreach (SetupRensaren.Utilitaire.DalvaFen.InfoTable TableDesc in Tables) {
				TableList.Add(TableDesc.Table);
			}
			TableList.Sort();
			return TableList.ToArray();
		}

		public string[] GetDatabasesList() {
			pb.Operation = Utils.Translate("Recherche des bases installées...");
			List<string> DatabasesList = new List<string>();
            IDbCommand SqlCommand = _connection.CreateCommand();
			SqlCommand.CommandText = "select datname from pg_database";
			IDataReader SqlReader = SqlCommand.ExecuteReader();
			try {
				while (SqlReader.Read()) {
					// Skips every database whose name contains "template" anywhere, such as
					// template0, template1 or any user database with that word.
					if (SqlReader.GetString(0).IndexOf("template") < 0)
						DatabasesList.Add(SqlReader.GetString(0));
				}
			}
			finally {
				SqlReader.Close();
			}
			DatabasesList.Sort();
			return DatabasesList.ToArray();
		}

		public string GetVersion() {
			pb.Operation = Utils.Translate("Vérification de la version installée...");
			IDbCommand SqlCommand = _connection.CreateCommand();
			SqlCommand.CommandText = "select version()";
			IDataReader SqlReader = SqlCommand.ExecuteReader();
			try {
				if(SqlReader.Read()) {
					// select version() : PostgreSQL 8.2.5 on i386-portbld-freebsd6.2, compiled by GCC cc (GCC) 3.4.6 [FreeBSD] 20060305
					string VersionStr = SqlReader.GetString(0);
					// Drops the leading "PostgreSQL " and keeps the first token up to a space or
					// comma. In the sample reply above, that gives "8.2.5".
					VersionStr = VersionStr.Substring("PostgreSQL ".Length);
					string[] Cuted = VersionStr.Split(new char[] { ' ', ',' });
					if (Cuted.Length > 0)
						return Cuted[0];
				} else
                    throw new InvalidOperationException("Impossible de déterminer la versio installée !");
			}
			finally {
				SqlReader.Close();
			}
			return "";
		}
		#endregion Basic Server Informations

		#region Private Methods
		/// <summary>
		/// Job body: the connection is opened before the handlers run and closed in the finally
		/// block, even when a handler throws.
		/// </summary>
		private void _TraitementProc(Traitment Source) {
            pb.Operation = Utils.Translate("Accès serveur...");
			_connection = new NpgsqlConnection();
			_connection.ConnectionString = _connectionString;
			_connection.Open();
			try {
				// On appelle ici l'execution des requetes SQL
				if (this.DataBaseReady != null)
					DataBaseReady(this);
			}
			finally {
				pb.Operation = Utils.Translate("Fermeture du lien...");
				_connection.Close();
			}

		}
		#endregion Private Methods
		#endregion Methodes
	}
}
