using System;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using System.Xml.Serialization;
using NetworkLayer;
using NetworkLayer.Comm;
using LoadResources;
using logger;
using RepClient;
using RepClient.Utilitaires;
using DalvaFen;
using DalvaFen.Constantes;
using RepGestionBase.Replication.Utilities;
using RepGestionSQL;
using TemplateObjet;
using System.Data;
using VReport;
using System.Net.Mail;

#pragma warning disable 1591

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Replication job persisted as one row of the operations table; instructions are held either
	/// as the raw escaped XML or as a deserialized cache, whichever was set last.
	/// </summary>
	public class RepJob : TemplateObjet.SerializableXml<RepJob>
	{
		/// <summary>
		/// Column order must match what the IDataReader constructor reads by name; any SELECT that
		/// loads a RepJob has to include every one of these columns.
		/// </summary>
		public const string JobSelectFields = "op_id, flag, version, typeoperation, instruction, oa, maj, no_magasins, rs, priority, typeop"; // Si on en rajoute un lien aux premiers magic %d

		public DateTime UT = default(DateTime);

		public string[] No_Magasins;

		public string RInsts
		{
			get
			{
				if (_CacheInstrs != null)
				{
					// When the cache exists it wins over the raw string, so edits made through
					// Instructions are what get written out.
					string Result = StringSQL.EncodeSlash(_CacheInstrs.ToXml());
					// Size is recorded on every read, so later edits to the cached instructions
					// are reflected in InstructionSize.
					_InstructionSize = Result.Length;
					return Result;
				}
				else
				{
					if (_RInsts != default(string)) _InstructionSize = _RInsts.Length; else _InstructionSize = 0;
					return _RInsts;
				}
			}
			set
			{
				// Throws on a null value, since Length is read before the assignment.
				_InstructionSize = value.Length;
				_RInsts = value;
			}
		}

		[XmlIgnore]
		public int InstructionSize
		{
			get { return _InstructionSize; }
		}

		[XmlIgnore]
		public Instructions Instructions
		{
			get
			{
				// Deserialization happens once; after that the raw string is ignored by RInsts.
				if (_CacheInstrs == null)
				{
					// An empty raw string yields an empty instruction list instead of a parse
					// error.
					if (_RInsts == "")
					{
						_CacheInstrs = new Instructions();
					}
					else
					{
						try
						{
							_CacheInstrs = Instructions.LoadFromXMLWithError(StringSQL.DecoSlash(_RInsts));
						}
						catch (Exception e)
						{
							// The job label in the message comes from ToString, which gives "n/a"
							// while Id is still 0.
							throw new Exception(LoadPack.StringFormat("Impossible de désérialiser les instructions du travail n°{0}", this.ToString()), e);
						}
					}
				}

				return _CacheInstrs;
			}
		}

		[XmlIgnore]
		Instructions _CacheInstrs = null;
		[XmlIgnore]
		string _RInsts = "";
		[NonSerialized]
		[XmlIgnore]
		int _InstructionSize = 0;

		public ulong Id = 0;
		public OperationFlag F = OperationFlag.OpNull;
		public uint TO = 0;
		public double V = BaseApi.Version();
		public ulong OA = 0;
		public TALDABEXCrypting RS = TALDABEXCrypting.Never;

		public enum OperationWay : int
		{
			Inner = 0x00,
			OuterFromChild = 0x01,
			OuterFromParent = 0x02
		}

		public RepPriorities Priority = RepPriorities.Normal;

		public JobTypes JobType = JobTypes.Replication;
		
		public string NomDeTransation = "";
		
		[XmlIgnore]
		public string LastError = "";

		public RepJob() { }

		public RepJob(Instructions Instructions)
			: this()
		{
			_CacheInstrs = Instructions;
		}

		public RepJob(Instruction Instruction)
			: this()
		{
			_CacheInstrs = new Instructions();
			_CacheInstrs.Add(Instruction);
		}

		/// <summary>
		/// Builds a job from a row selected with JobSelectFields; any read or cast failure is
		/// wrapped in a single decoding exception.
		/// </summary>
		public RepJob(IDataReader sqlReader)
		{
			try
			{
				// op_id and oa go through Convert rather than typed getters so the provider's
				// integer type does not matter.
				Id = Convert.ToUInt64(sqlReader["op_id"]);
				F = (OperationFlag)sqlReader.GetInt32(sqlReader.GetOrdinal("flag"));
				TO = Convert.ToUInt32(sqlReader.GetInt32(sqlReader.GetOrdinal("typeoperation")));
				V = sqlReader.GetDouble(sqlReader.GetOrdinal("version"));
				_RInsts = sqlReader.GetString(sqlReader.GetOrdinal("instruction"));
				OA = Convert.ToUInt64(sqlReader["oa"]);
				UT = StringSQL.FromSQLDateTime(sqlReader.GetString(sqlReader.GetOrdinal("maj")));
				RS = (TALDABEXCrypting)Convert.ToUInt32(sqlReader.GetInt32(sqlReader.GetOrdinal("rs")));
				Priority = (RepPriorities)sqlReader.GetInt32(sqlReader.GetOrdinal("priority"));
				JobType = (JobTypes)sqlReader.GetInt32(sqlReader.GetOrdinal("typeop"));


				// 2016.11.24
				// No_Magasins peut contenir null même si l'erreur suivante se produit : 
				// The null value cannot be assigned to a member with type System.Int64[] which is a non-nullable value type.
				// Sap daemon rejoue un peu n'importe quoi les travaux magasins.. 

				// Ordinal est toujours indépendant de l'utilisation de lecteur Preload ou No Preloaded !
				int i = sqlReader.GetOrdinal("no_magasins");			
				// A SQL null store array and an empty one both end up as a null No_Magasins, so
				// callers only need a null check.
				if (sqlReader.IsDBNull(i))
					No_Magasins = null;
				else
				{
					// The column is read as a bigint[] array; store numbers are turned into
					// strings, e.g. {12,40} gives ["12","40"].
					long[] tmpNo_Magasins = (long[])sqlReader.GetValue(i);
					if (tmpNo_Magasins.Length > 0)
					{
						No_Magasins = new string[tmpNo_Magasins.Length];
						int n = 0;
						foreach (long No in tmpNo_Magasins)
							No_Magasins[n++] = No.ToString();
					}
					else
						No_Magasins = null;
				}
			}
			catch (Exception e)
			{
				throw new Exception(LoadPack.Translate("Erreur au décodage du travail de réplication !"), e);
			}
		}

		public override string ToString()
		{
			// Unsaved jobs (Id 0) have no label; otherwise the label is the first two letters of
			// the priority description plus the formatted id, and a description shorter than two
			// characters makes Substring throw.
			if (Id == 0) return LoadPack.Translate("n/a");
			else
				return EnumDescription.ReturnDescription(Priority).Substring(0, 2).ToUpper() + ':' + OpIdUtils.Format(Id);
		}

		/// <summary>
		/// Vérification de l'existance d'un travail dans la base sql
		/// </summary>
		/// <param name="CheckTraitment"></param>
		/// <param name="parentDaemon"></param>
		/// <returns></returns>
		public bool Exists(ProgressTraitment CheckTraitment, ReplicationDaemon parentDaemon, IDbConnection SqlConnection)
		{
			OperationFlag o;
			return Exists(CheckTraitment, parentDaemon, SqlConnection, out o);
		}

		/// <summary>
		/// Vérification de l'existance d'un travail dans la base sql
		/// </summary>
		/// <param name="CheckTraitment"></param>
		/// <param name="parentDaemon"></param>
		/// <returns></returns>
		public bool Exists(ProgressTraitment CheckTraitment, ReplicationDaemon parentDaemon, IDbConnection SqlConnection, out OperationFlag FlagOp)
		{
			// An Id of 0 means the job was never stored, so the database is not queried.
			if (Id == 0)
			{
				FlagOp = OperationFlag.OpNull;
				return false;
			}
			else
				return OpIdUtils.InBaseExists(CheckTraitment, parentDaemon, SqlConnection, Priority, Id, out FlagOp);
		}

		/// <summary>
		/// Chargement et désérialisation d'un travail de réplication depuis la base sql
		/// </summary>
		/// <param name="Traitment"></param>
		/// <param name="SqlConnection"></param>
		/// <param name="Id"></param>
		/// <returns></returns>
		public static RepJob LoadFromBase(ProgressTraitment Traitment, IDbConnection SqlConnection, ulong Id)
		{
			// Stays null when no row matches the id; callers must handle a null result.
			RepJob J = null;
			SQLDirectReader SqlJobReader = new SQLDirectReader(SqlConnection, "SELECT " + JobSelectFields + " FROM operations WHERE op_id = " + Id.ToString());
			// Asks the reader not to preload rows.
			SqlJobReader.TryToDoNotPreloadReader = true; // Pour le cas potentialisé de travaux inter priorités
			SqlJobReader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
			{	// Chargement des travaux en attente
				while (SqlDataResult.DataReader.Read())
				{
					Reader.CancelCheck();

					J = new RepJob(SqlDataResult.DataReader);
				}
			};
			SqlJobReader.Execute(Traitment);
			return J;
		}

		public void StoreForLater(ProgressTraitment SaveTraitment, RepEnvironment Environment, IDbConnection SqlConnection)
		{
			Environment.Daemon.ALogs.Enter(false, "Enregistrement opération différée");

			try
			{
				Environment.Daemon.ALogs.ChangeStep("Attente verrou");
				// Taking the lock before GetNewOA keeps OA allocation and the INSERT as one step,
				// so operations are written in OA order.
				SaveTraitment.CancelableEnterMonitor(ObjSyncMaj);
				try
				{
					// On charge le dernier OA de traitement dans la base sql pour s'assurer du respect de la chronologie des opérations dans la base sql
					Environment.Daemon.ALogs.ChangeStep("Lecture OA");
					CacheOperationStats Stats = new CacheOperationStats();

					// The OA is fetched before the try so that ConfimOA only runs for an OA that
					// was actually handed out, even if the insert fails.
					OA = Environment.Daemon.GetNewOA(SaveTraitment, SqlConnection, Priority);
					try
					{
						Environment.Daemon.ALogs.ChangeStep("Ecriture base");
						// An Id that is already set is kept, so a job coming from elsewhere keeps
						// its identifier.
						if (Id == 0)
							Id = Environment.Daemon.GetNewOPID(SaveTraitment, SqlConnection);
						F = OperationFlag.OpAttente;
						_InsertBase(SaveTraitment, Environment, SqlConnection, OperationWay.Inner, Stats, false);
					}
					finally
					{
						Environment.Daemon.ConfimOA(Priority, OA);
					}
					// Stats and the new-operation signal are only sent after a successful insert;
					// an exception skips them.
					Environment.Daemon._PublishStats(Stats);
					Environment.Daemon.SignalNewOperations(Priority, OperationWay.Inner, -1);
				}
				finally
				{
					Monitor.Exit(ObjSyncMaj);
				}
			}
			finally
			{
				Environment.Daemon.ALogs.Exit();
			}
		}

		/// <summary>
		/// Saves the job in the error state with the whole exception chain as text, updating the
		/// row if it exists and inserting it otherwise.
		/// </summary>
		public void StoreWithError(ProgressTraitment SaveTraitment, RepEnvironment Environment, IDbConnection SqlConnection, Exception Error)
		{
			Environment.Daemon.ALogs.Enter(false, "Enregistrement opération en erreur");

			try
			{
				Environment.Daemon.ALogs.ChangeStep("Attente verrou");
				SaveTraitment.CancelableEnterMonitor(ObjSyncMaj);
				try
				{
					Environment.Daemon.ALogs.ChangeStep("Verification");

					F = OperationFlag.OpErreur;
					StringBuilder Sb = new StringBuilder();
					// Each exception in the chain adds "message@@stack||", outermost first.
					for (Exception e = Error; e != null; e = e.InnerException)
					{
						Sb.Append(e.Message);
						Sb.Append("@@");
						Sb.Append(e.StackTrace);
						Sb.Append("||");
					}
					// Newlines are removed so the error text fits on one line.
					LastError = Sb.Replace("\n", "").ToString();

					// 16/07/2015: si le job existait déja dans la base on met à jour que le flag et le message d'erreur
					if (Exists(SaveTraitment, Environment.Daemon, SqlConnection))
					{
						// An existing row keeps its OA and id; only flag, version, date, security
						// and error text change.
						_UpdateBase(SaveTraitment, Environment, SqlConnection, OperationWay.Inner, false);
					}
					else
					{
						// On charge le dernier OA de traitement dans la base sql pour s'assurer du respect de la chronologie des opérations dans la base sql
						CacheOperationStats Stats = new CacheOperationStats();
						OA = Environment.Daemon.GetNewOA(SaveTraitment, SqlConnection, Priority);
						try
						{
							Environment.Daemon.ALogs.ChangeStep("Ecriture base");
							if (Id == 0)
								Id = Environment.Daemon.GetNewOPID(SaveTraitment, SqlConnection);
							_InsertBase(SaveTraitment, Environment, SqlConnection, OperationWay.Inner, Stats, false);
						}
						finally
						{
							Environment.Daemon.ConfimOA(Priority, OA);
						}
						Environment.Daemon._PublishStats(Stats);
						Environment.Daemon.SignalNewOperations(Priority, OperationWay.Inner, -1);
					}
				}
				finally
				{
					Monitor.Exit(ObjSyncMaj);
				}
			}
			finally
			{
				Environment.Daemon.ALogs.Exit();
			}
		}


		// ATTENTION ! Cet objet SYNC permet de synchroniser l'OA et donc l'insertion dans la base de toute nouvelle operation
		// Aussi par sécurité dette section critique englobe également tous les UPDATE, et instruction de maj de donnée depuis les instructions elles mêmes 
		// dans le seul but de vérifier qu'aucun travail n'est en cours d'insertion dans la base.
		// ***********
		// Il faut se méfier des traitements milestoned susceptibles de mettre à jour cet objet. (creation de nouveau travaux en escalier)
		// Actuellement aucune instruction ne crée de nouveaux travaux milestoned. A ne faire que si c'est vraiment INDISPENSABLE.
		// C'est NECESSAIRE pour certaines instructions de maj de base depuis des instructions tels que 
		// - le sujet des travaux inter réplicateurs virtuels TLR->TL 
		// - demande de migration en production de paramètres de production
		private static readonly object ObjSyncMaj = new object();

		/// <summary>
		/// Enregistre le travail dans la base sql
		/// </summary>
		/// <param name="SaveTraitment"></param>
		/// <param name="Environment"></param>
		/// <param name="SqlConnection"></param>
		/// <param name="Origin"></param>
		/// <param name="Stats"></param>
		/// <param name="Updated"></param> Updated indique que l'actualité du travail est importante: il faut s'assurer d'envoyer ce travail sur le réseau (child)
		/// <returns></returns>
		internal ulong _InsertBase(ProgressTraitment SaveTraitment, RepEnvironment Environment, IDbConnection SqlConnection, OperationWay Origin, CacheOperationStats StatsToUpdate, bool Updated)
		{
			bool JobWithInstruction = true;

			ulong _PK = Environment.Daemon.GetNewPKID(SaveTraitment, SqlConnection);

			// On a daemon with no children, a plain replication job from a parent, or any such job
			// on a TLR, is stored without its instructions and with opsize 0.
			if (F == OperationFlag.OpNull && !Environment.Daemon.HaveChild)
			{
				if (Environment.Daemon.IsTLR || Origin == OperationWay.OuterFromParent)
				{
					// On filtre les jobs de réplication provenant des parents en les marqué simplement en terminé (les compteurs sont invalidé)
					JobWithInstruction = false;
				}
			}


			if (JobWithInstruction)
			{
				//#2540 : Purge des instructions sapocr sur les jobs LT qui sont hors d'une transition LT-->TL
				if (F == OperationFlag.OpNull &&
					((JobType & JobTypes.SapOcr2GetPlus) > 0 && Environment.Daemon.IsTLR || (JobType & JobTypes.SapOcrPush) > 0))
				{
					JobWithInstruction = false;
				}
			}

			StringBuilder ByLineCommand = new StringBuilder();
			ByLineCommand.Append("INSERT INTO operations (pk_id, ");

			// With Id or OA at 0 the column is left out, so the database default applies.
			if (Id != 0)
				ByLineCommand.Append("op_id, ");

			if (OA != 0)
				ByLineCommand.Append("oa, ");

			ByLineCommand.Append("priority, typeop, flag, version, typeoperation, opsize, maj, date_insert, rs, no_magasins");

			if (JobWithInstruction)
				ByLineCommand.Append(", instruction");

			if (LastError != null && LastError != "")
				ByLineCommand.Append(", erreur");

			ByLineCommand.Append(") VALUES (");

			// On commence par l'id de la préférence
			ByLineCommand.Append("'");
			ByLineCommand.Append(_PK.ToString());
			ByLineCommand.Append("', ");

			if (Id != 0)
			{
				ByLineCommand.Append("'");
				ByLineCommand.Append(Id.ToString());
				ByLineCommand.Append("', ");
			}

			if (OA != 0)
			{
				ByLineCommand.Append("'");
				ByLineCommand.Append(OA.ToString());
				ByLineCommand.Append("', ");
			}

			ByLineCommand.Append("'");
			ByLineCommand.Append(((int)Priority).ToString());
			ByLineCommand.Append("', ");

			ByLineCommand.Append("'");
			ByLineCommand.Append(((int)JobType).ToString());
			ByLineCommand.Append("', ");

			ByLineCommand.Append("'");
			ByLineCommand.Append(Convert.ToUInt32(F).ToString());
			ByLineCommand.Append("', ");

			ByLineCommand.Append("'");
			// V is formatted with the invariant culture, so the decimal separator is always a dot.
			ByLineCommand.Append(V.ToString(CultureInfo.InvariantCulture));
			ByLineCommand.Append("', ");

			ByLineCommand.Append("'");
			ByLineCommand.Append(TO.ToString());
			ByLineCommand.Append("', ");

			if (JobWithInstruction)
			{
				ByLineCommand.Append("'");
				// opsize is the length of the escaped XML text actually written, not of the raw
				// instructions.
				ByLineCommand.Append(RInsts.Length.ToString());
				ByLineCommand.Append("', ");
			}
			else
			{
				ByLineCommand.Append("'0', ");
			}


			ByLineCommand.Append("'");
			ByLineCommand.Append(StringSQL.FormatSQLDateTime(UT));
			ByLineCommand.Append("', ");

			ByLineCommand.Append("'");
			ByLineCommand.Append(StringSQL.FormatSQLDateTime(DateTime.Now));
			ByLineCommand.Append("', ");

			ByLineCommand.Append("'");
			ByLineCommand.Append(Convert.ToInt32(RS).ToString());
			ByLineCommand.Append("', ");

			// Store numbers become a PostgreSQL array literal, e.g. ["12","40"] gives '{12,40}'.
			// Convert.ToInt64 throws on any entry that is not numeric.
			if (No_Magasins == null || No_Magasins.Length == 0)
				ByLineCommand.Append("null");
			else
			{
				ByLineCommand.Append("'{");
				int i = 0;
				foreach (string No in No_Magasins)
				{
					ByLineCommand.Append(Convert.ToInt64(No).ToString());
					i++;
					if (i != No_Magasins.Length)
						ByLineCommand.Append(",");
				}
				ByLineCommand.Append("}'");
			}


			if (JobWithInstruction)
			{
				ByLineCommand.Append(", '");
				// RInsts is already slash-encoded by its getter, so it is written without further
				// escaping.
				ByLineCommand.Append(RInsts);
				ByLineCommand.Append("'");
			}

			if (LastError != null && LastError != "")
			{
				ByLineCommand.Append(", '");
				ByLineCommand.Append(StringSQL.AddSlash(LastError));
				ByLineCommand.Append("'");
			}

			ByLineCommand.Append(")");

			SQLDirectReader Sql = new SQLDirectReader(SqlConnection, "", new SQLQuery(0, TypeQuery.NonQuery, ByLineCommand.ToString()));
			
			// UT is set after it has been written, so the row holds the previous date and only the
			// object carries the new one.
			if (Updated)
				UT = DateTime.Now;

			Sql.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
			{
				// Zero affected rows is treated as a failed insert and raised as an exception.
				if (SqlDataResult.SqlNbRowAltered == 0)
				{	// Echec: aucune ligne insérée
					throw new UEG_Exception(0x1000006);
				}
			};
			Sql.Execute(SaveTraitment);

			// Records the latest id per priority and NUR part in the local replication map.
			if (Id != 0)
				Environment.Daemon.LocalReplicationMap[Priority, OpIdUtils.NUR(Id)] = OpIdUtils.ID(Id);

			// Mise à jour stats si demandé
			if (StatsToUpdate != null)
			{
				StatsToUpdate.Nb++;
				if (F == OperationFlag.OpErreur) 
					StatsToUpdate.NbErr++;
				// Size is taken from InstructionSize even when the instructions were left out of
				// the row.
				StatsToUpdate.Size += InstructionSize;
			}

			return _PK;
		}

		/// <summary>
		/// Enregistre le travail dans la base sql
		/// </summary>
		/// <param name="SaveTraitment"></param>
		/// <param name="Environment"></param>
		/// <param name="SqlLink"></param>
		/// <param name="Origin"></param>
		internal void _UpdateBase(ProgressTraitment SaveTraitment, RepEnvironment Environment, IDbConnection SqlLink, OperationWay Origin, bool Updated)
		{
			if (Id == 0) throw new Exception(LoadPack.Translate("L'opération n'a pas un ID valide : impossible de la mettre à jour dans la base !"));

			StringBuilder ByLineCommand = new StringBuilder();

			bool JobWithInstruction = true;

			if (F == OperationFlag.OpNull && !Environment.Daemon.HaveChild)
			{
				if (Environment.Daemon.IsTLR || Origin == OperationWay.OuterFromParent)
				{	
					// On filtre les jobs de réplication provenant des parents en les marqué simplement en terminé (les compteurs sont invalidé)
					JobWithInstruction = false;
				}
			}

			if (JobWithInstruction)
			{
				ByLineCommand.AppendFormat(CultureInfo.InvariantCulture, "UPDATE operations SET flag = '{0}', version = '{1}', maj = '{2}', rs = '{3}'", Convert.ToUInt32(F), V, StringSQL.FormatSQLDateTime(UT), Convert.ToInt32(RS));
			}
			else
			{
				ByLineCommand.AppendFormat(CultureInfo.InvariantCulture, "UPDATE operations SET instruction = '', opsize = 0, flag = '{0}', version = '{1}', maj = '{2}', rs = '{3}'", Convert.ToUInt32(F), V, StringSQL.FormatSQLDateTime(UT), Convert.ToInt32(RS));
			}
			// Error text is kept only while the OpErreur bit is set; any other flag clears the
			// column to null.
			if ((F & OperationFlag.OpErreur) == OperationFlag.OpErreur && LastError != null && LastError != "")
			{
				ByLineCommand.Append(", erreur = '");
				ByLineCommand.Append(StringSQL.AddSlash(LastError));
				ByLineCommand.Append("'");
			}
			else
				ByLineCommand.Append(", erreur = null");
			ByLineCommand.AppendFormat(" WHERE op_id = {0}", Id);

			SQLDirectReader Sql;
			if (SqlLink == null)
			{
				// Le lecteur SQL doit être géré par le ISqlConnectionPool qui s'occupera désormais de récuper les connections libres/occupées et de les allouer
				Sql = new SQLDirectReader(Environment.Daemon.SqlPool, "", new SQLQuery(0, TypeQuery.NonQuery, ByLineCommand.ToString()));
			}
			else
			{
				// On utilise  la même connection, pas de preload par défaut
				Sql = new SQLDirectReader(SqlLink, "", new SQLQuery(0, TypeQuery.NonQuery, ByLineCommand.ToString()));
			}

			if (Updated)
				UT = DateTime.Now;

			Sql.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
			{
				if (SqlDataResult.SqlNbRowAltered == 0)
				{	// Echec: si il y a échec (pas de ligne mises à jour) ou échec partiel, là st une erreur car pour mettre à jour il faut que la ligne soit là : le cache n'est plus valable
					throw new UEG_Exception(0x1000006);
				}
			};
			Sql.Execute(SaveTraitment);
		}

		public void ComputeSecurity()
		{
			RS = ComputeSecurity(Instructions);
		}

		/// <summary>
		/// Calcul du niveau de sécurité requit pour le transfert d'un travail en s'appuyant sur les instructions qu'il contient
		/// </summary>
		/// <param name="Instrs"></param>
		public static TALDABEXCrypting ComputeSecurity(Instructions Instrs)
		{
			TALDABEXCrypting S = TALDABEXCrypting.Never;
			if (Instrs != null)
			{
				foreach (Instruction I in Instrs)
				{
					TALDABEXCrypting IS = I.GetSecurity();
					if (IS > S)
					{
						S = IS;
						// DESCrypting is treated as the top level, so the scan stops there.
						if (S == TALDABEXCrypting.Always) return S;
					}
				}
			}
			else
			{
				return TALDABEXCrypting.Never;
			}
			return S;
		}
	}
}
