using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Threading;

namespace RepGestionBase.Replication
{
	/// <summary>
	/// Classe d'instruction de réplication
	/// </summary>
	[System.Serializable]
	public class Operation
	{
		#region Constructeur
		//interne - ne pas utiliser
		public Operation()
		{
			_Job = new RepJob();
		}
		//interne - ne pas utiliser
		public Operation(RepJob Job)
		{
			_Job = Job;
		}
		//interne - ne pas utiliser
		public Operation(uint TypeOperation) : this()
		{
			_Job.TO = TypeOperation;
		}

		#endregion
		#region Constante
		/// <summary>
		/// Version de base de l'operation de réplication
		/// </summary>
		public const double CurrentBaseVersion = 0.0d;
		#endregion
		#region Membres

		internal TemplateObjet.ProgressTraitment _OperationProgressTraitment=null;
		internal EspaceOperation _EspaceOperation=null;
		internal IDbConnection _SqlConnection=null;
		internal RepEnvironment _Environment=null;
		internal bool _ForceAutoIDMax=false;
		internal bool _ForceIDMax = false;

        private RepJob _Job = null;
        /// <summary>
        /// DisableTriggers is not serialized. A job read back from XML always starts with triggers
        /// enabled.
        /// </summary>
        [System.NonSerialized]
        [System.Xml.Serialization.XmlIgnore]
        public bool DisableTriggers = false;
		public bool DejaTraitee = false;
		#endregion
		#region Accesseurs
		/// <summary>
		/// Donne le traitement en cours
		/// </summary>
		public TemplateObjet.ProgressTraitment OperationProgressTraitment { get { return _OperationProgressTraitment; } }
		/// <summary>
		/// Request la derniere date de traitement
		/// </summary>
		public DateTime DateDernierTraitement { get { return _Job.UT; } }

		/// <summary>
		/// Priorité de réplication
		/// </summary>
		public DalvaFen.Constantes.RepPriorities Priority { get { return _Job.Priority; } set { _Job.Priority = value; } }
		/// <summary>
		/// Request le numero d'operation de réplication
		/// </summary>
		public ulong OA { get { return _Job.OA; } }

		/// <summary>
		/// Request les instructions de réplication de cette operation
		/// </summary>
		public Instructions Instructions { get { return _Job.Instructions; } }
		/// <summary>
		/// Request la version de l'operation de réplication
		/// </summary>
		public double Version { get { return _Job.V; } }
		/// <summary>
		/// Request le NUR du joueur a l'origine de cette operation
		/// </summary>
		public int OrignalNUR { get { return RepGestionBase.Replication.Utilities.OpIdUtils.NUR(_Job.Id); } }
		/// <summary>
		/// Réservées <br/>
		/// Request les drapeaux spéciaux attachés a cette operation
		/// </summary>
		public DalvaFen.OperationFlag Flags { get { return _Job.F; } }
		/// <summary>
		/// Request le type d'operation
		/// </summary>
		public uint TypeOperation { get { return _Job.TO; } }

		/// <summary>
		/// M° des magasins affecté par cette opération
		/// </summary>
		public string[] No_Magasins { get { return _Job.No_Magasins; } set { _Job.No_Magasins = value; } }

		/// <summary>
		/// Flag de typage des opérations
		/// </summary>
		public DalvaFen.Constantes.JobTypes JobType { get { return _Job.JobType; } set { _Job.JobType = value; } }

		/// <summary>
		/// Renvoi la connexion SQL propre à l'opération
		/// </summary>
		public IDbConnection SqlConnection { get { return _SqlConnection; } }
		/// <summary>
		/// Renvoi l'environement de réplication
		/// </summary>
		public RepEnvironment Environment { get { return _Environment; } }
		#endregion
		#region Methodes Statiques

		#region Bloquage des opérations sur le démon
		private static Dictionary<int, Thread> _BlockOpSyncData=new Dictionary<int,Thread>();
		private static bool _GeneralBlockOpSync=false;

		public static void BlockAllOpExceptThisThread(int NUR,Thread AuthorizedThread)
		{
			lock(_BlockOpSyncData)
			{
				if (!_BlockOpSyncData.ContainsKey(NUR))
					_BlockOpSyncData.Add(NUR, AuthorizedThread);
				else _BlockOpSyncData[NUR]=AuthorizedThread;
				// The flag mirrors whether any NUR is blocked. Callers can then test it without
				// taking the lock before calling Blocked.
				_GeneralBlockOpSync=_BlockOpSyncData.Count>0;
			}
		}
		
		public static void DeblockAllOp(int NUR)
		{
			lock(_BlockOpSyncData)
			{
				if (_BlockOpSyncData.ContainsKey(NUR))
					_BlockOpSyncData.Remove(NUR);
				_GeneralBlockOpSync=_BlockOpSyncData.Count>0;
			}			
		}

		public static bool Blocked(int NUR)
		{
			lock(_BlockOpSyncData)
			{
				if (_BlockOpSyncData.ContainsKey(NUR))
				{
					Thread OpenedForThread=_BlockOpSyncData[NUR];
					// A blocked NUR still lets the thread that set the block through. This lets
					// the synchronisation itself write while every other thread is rejected.
					if (OpenedForThread != Thread.CurrentThread)
						return true;
				}
				
			}
			return false;
		}

		#endregion


		#region Gestion des transactions
		/// <summary>
		/// Classe privée pour la gestion d'un fichier des operation à jouer en transaction
		/// </summary>
		class FileTransation
		{
			// Gère la notion de fichier de transaction
			public const int TailleBuffer=1048576; //Aurait due etre en k pour faire joliiiii, mais c'est 1024x1024 :)
			private StreamWriter _Writer=null;
			private List<string> _BufferMemoire=null;
			private int _Taille=0;
			private int _Cpt=0;
			public readonly string NameFileComplete = "";
			public DateTime DateDAdd = DateTime.MinValue;
			private DateTime _DateRef=DateTime.MinValue;
			private int _CptNotification=0;
			private NetworkLayer.Comm.TALDABEXSlot Slot=null;

			/// <summary>
			/// Lines are kept in memory until the threshold is reached. After that everything,
			/// earlier lines included, goes to the file NameFileComplete.
			/// </summary>
			public FileTransation(string NameFileComplete,string NameFile)
			{
				this.NameFileComplete=NameFileComplete;
				_NameFile=NameFile;
				_BufferMemoire=new List<string>();
				Action();
			}

			/// <summary>
			/// Each write or commit start refreshes DateDAdd. This keeps an active transaction out
			/// of the 24-hour cleanup.
			/// </summary>
			public void Action()
			{
				DateDAdd=DateTime.Now;
			}
			public void WriteLine(string ligne)
			{
				if (_BufferMemoire!=null)
				{
					if (_Taille>=TailleBuffer)
					{
						//ON switch sur des ecrituers SUR FICHIER
						StreamWriter Writer= new StreamWriter(NameFileComplete,true,System.Text.Encoding.UTF8,TailleBuffer);
						if (_BufferMemoire.Count>0)
						{
							foreach (string _Ligne in _BufferMemoire)
								Writer.WriteLine(_Ligne);
						}
						_Writer=Writer;
						_BufferMemoire =null;
						_Writer.WriteLine(ligne);
					}
					else
					{
						_BufferMemoire.Add(ligne);
						_Taille+=ligne==null?0:ligne.Length;
					}
				}
				else
					_Writer.WriteLine(ligne);
				Action();
			}
			public void Close()
			{
				if (_BufferMemoire!=null)
				{
					_BufferMemoire.Clear();
				}
				else
				{
					_Writer.Close();
				}
			}

			public void CreateCommitReader(NetworkLayer.Comm.TALDABEXSlot Slot)
			{
				Action();
				_DateRef=DateTime.Now;
				_CptNotification=0;
				this.Slot=Slot;
				if (_BufferMemoire!=null)
				{
					// The in-memory buffer is read from index 0 on each commit attempt. A deadlock
					// retry therefore replays the same lines.
					_Cpt=0;
				}
				else
				{
					// The writer is closed before the file is reopened for reading, so all
					// buffered lines are on disk first.
					_Writer.Close();
					_StreamReader=new StreamReader(NameFileComplete,System.Text.Encoding.UTF8);
				}
			}
			public void DeleteFile()
			{
				if (_BufferMemoire!=null)
				{
					_BufferMemoire.Clear();
				}
				else
				{
					System.IO.File.Delete(NameFileComplete);
				}
			}
			public void CloseCommitReader()
			{
				if (_StreamReader!=null)
				{
					_StreamReader.Close();
					_StreamReader=null;
				}
			}
			public string CommitReaderRead()
			{
				_CptNotification++;
				// _DateRef is set only at commit start. After the first second, every further read
				// sends a progress notice carrying the count of lines read.
				if ((DateTime.Now-_DateRef).TotalSeconds>1 && Slot!=null)
				{
					Slot.SendPacket(NetworkLayer.Comm.TALDABEXPacket.BuildNotice(_NameFile,_CptNotification.ToString()));
				}
				if (_BufferMemoire!=null)
					return _BufferMemoire[_Cpt++];
				else
					return _StreamReader.ReadLine();
			}
			public bool EndOfStream
			{
				get
				{
					if (_BufferMemoire!=null)
					{
						return _Cpt>=_BufferMemoire.Count;
					}
					else
					{
						// EndOfStream is valid only between CreateCommitReader and
						// CloseCommitReader on the file path. Outside that window _StreamReader is
						// null.
						return _StreamReader.EndOfStream;
					}
				}
			}


			private StreamReader _StreamReader=null;
			private string _NameFile="";
		}
		private static Dictionary<string,FileTransation> _DicFileTransation=new Dictionary<string,FileTransation>();
		private static DateTime _DateControle=DateTime.Now;
		
		/// <summary>
		/// Début d'une nouvel opération vers la base de donnée (Objet BD). Incompatible avec une transaction
		/// </summary>
		/// <returns>Renvoi un ID de transaction utilisable par TransactionSave</returns>
		public static string BeginTransaction(RepEnvironment Environment)
		{
			// Donne un nom ET un fichier de travail
			string FileComplete=Environment.Daemon.GetNewTmpFilename();
			// The "transct-" prefix and the directory of the daemon temp name make the file name
			// unique and also serve as the transaction key.
			string NameFile="transct-"+System.IO.Path.GetFileName(FileComplete);
			FileComplete=System.IO.Path.GetDirectoryName(FileComplete)+System.IO.Path.DirectorySeparatorChar+NameFile;
			lock(_DicFileTransation)
			{
				// Controle les transaction
				DateTime DateEnCours=DateTime.Now;
				// The cleanup runs at most once every 24 hours. It drops only transactions idle
				// for 24 hours or more, measured from their last write or commit start.
				if ((DateEnCours-_DateControle).TotalHours>=24)
				{
					_DateControle=DateEnCours;
					List<string> Liste=new List<string>();
					foreach (KeyValuePair<string,FileTransation> kvp in _DicFileTransation)
					{
						if ((DateEnCours-kvp.Value.DateDAdd).TotalHours>=24)
						{
							kvp.Value.Close();
							kvp.Value.DeleteFile();
							Liste.Add(kvp.Key);
						}
					}
					foreach (string Cle in Liste)
					{
						_DicFileTransation.Remove(Cle);
					}
				}
				// Add throws if the same name is already registered. Names come from
				// GetNewTmpFilename, so each call gets a new one.
				_DicFileTransation.Add(NameFile,new FileTransation(FileComplete,NameFile));
			}
			return NameFile;
		}
		/// <summary>
		/// Ajoute une operation au tampon de transaction
		/// </summary>
		public static NoReturns AddOperation(RepEnvironment Environment,string NomTransaction,Operation Operation)
		{
			return AddOperation(Environment,NomTransaction, Operation._Job.ToXml());
		}
		/// <summary>
		/// Ajoute une operation PÜUJ XML RepJob
		/// </summary>
		public static NoReturns AddOperation(RepEnvironment Environment, string NomTransaction, string OperationXML)
		{
			FileTransation FileTransaction = null;
			lock (_DicFileTransation)
			{
				if (!_DicFileTransation.ContainsKey(NomTransaction))
					throw new Exception(LoadResources.LoadPack.Translate("La transaction n'existe pas !"));
				FileTransaction=_DicFileTransation[NomTransaction];
			}
			try
			{
				FileTransaction.WriteLine(OperationXML);
			}
			catch(Exception ex)
			{
				// A failed write abandons the whole transaction and deletes its buffer. The caller
				// must start a new one.
				RollBackTransaction( NomTransaction );
				throw new Exception(LoadResources.LoadPack.Translate("Transaction perdue !"),ex);
			}
			return new NoReturns();
		}

		/// <summary>
		/// Abandon d'une transaction
		/// </summary>
		public static void RollBackTransaction(string NomTransaction)
		{
			FileTransation FileTransaction=null;
			// A null, empty or unknown name is ignored, so rolling back twice does nothing the
			// second time.
			if (NomTransaction!=null && NomTransaction!="")
			{
				lock(_DicFileTransation)
				{
					if (_DicFileTransation.ContainsKey(NomTransaction))
					{
						FileTransaction=_DicFileTransation[NomTransaction];
						_DicFileTransation.Remove(NomTransaction);
					}
				}
				if (FileTransaction!=null)
				{
					FileTransaction.Close();
					FileTransaction.DeleteFile();
				}
			}
		}
		/// <summary>
		/// Execute et valide une transaction enregistrée
		/// </summary>
		public static NoReturns CommitTransaction(TemplateObjet.ProgressTraitment OperationTraitment,RepEnvironment Environment,IDbConnection SqlConnection,RepJob.OperationWay Way,string TransactionName,NetworkLayer.Comm.TALDABEXSlot Slot=null)
		{
			// The transaction name is passed as FromFilename, so the buffered operations are read
			// back and executed in the order they were added.
			return _ExecuteAllOperations(OperationTraitment,Environment,SqlConnection,Way,TransactionName,null,Slot);
		}
		#endregion

		#region Ecriture operation
		/// <summary>
		/// Ecriture d'une operation
		/// </summary>
		public NoReturns TraitementOperation(TemplateObjet.ProgressTraitment OperationTraitment,RepEnvironment Environment,IDbConnection SqlConnection,RepJob.OperationWay Way)
		{
			// Fait pour l'instant une execution d'opération standard
			return _ExecuteAllOperations(OperationTraitment,Environment,SqlConnection,Way,null,this);
		}
		public NoReturns TraitementOperation(TemplateObjet.ProgressTraitment OperationTraitment,RepEnvironment Environment,IDbConnection SqlConnection)
		{
			// Fait pour l'instant une execution d'opération standard
			return _ExecuteAllOperations(OperationTraitment,Environment,SqlConnection,RepJob.OperationWay.Inner,null,this);
		}
		/// <summary>
		/// Ajoute l'operation au tampon d'une transaction
		/// </summary>
		public NoReturns TraitementOperation(RepEnvironment Environment,string NomTransaction)
		{
			// This does not execute anything. It only appends the job XML to the named transaction
			// buffer until CommitTransaction.
			return AddOperation(Environment,NomTransaction,this);
		}
		#endregion

		/// <summary>
		/// Hausse le header de bufferisation pour savoir quelle opération
		/// est présumée rejouée si présente en double (cas d'un calcul mal fait du vendeur)
		/// </summary>
		internal static void _AnnulBuffer()
		{
			// This is called just before each rollback, so the instruction buffer state matches a
			// base that has been rolled back.
			RepGestionBase.Replication.Instructions.AppeleMoiApresRestauration();
		}
		
		/// <summary>
		/// Finalise la transaction en écrivant les operations ou rollback
		/// </summary>
		private static NoReturns _FinalizeTransaction(TemplateObjet.ProgressTraitment FinalizeTraitment,EspaceOperation OpContext,IDbConnection SqlConnection,IDbTransaction SqlTransaction)
		{
			ReplicationDaemon Daemon=OpContext.Environment.Daemon;

			if (SqlTransaction!=null)
			{
				try
				{
					Daemon.ALogs.Enter(false,"Enregistrement {0} opération(s)",OpContext.GeneratedOps.Count);
                    // Generation des OPIDs
                    try
                    {
                        Daemon.ALogs.ChangeStep("Génération OA/OPID");
                        foreach (RepGestionBase.Replication.Utilities.GenedOps oi in OpContext.GeneratedOps)
                        {
                            RepGestionBase.Replication.Utilities.GenedOps go = oi;
                            RepGestionSQL.SQLDirectReader sql = null;
                            // An OPID of 0 marks an operation that has no OPID yet, so both OPID
                            // and OA are drawn. Otherwise only a new OA is given and the existing
                            // OPID is kept.
                            if (go.OPID == 0)
                            {
                                go.OPID = Daemon.GetNewOPID(FinalizeTraitment, SqlConnection);
                                go.OA = Daemon.GetNewOA(FinalizeTraitment, SqlConnection, go.Priority);
                                // OPID and OA are written inside the same transaction as the
                                // operation rows. They become visible only with the commit.
                                sql = new RepGestionSQL.SQLDirectReader(SqlConnection, string.Format("UPDATE operations SET op_id = {1}, oa = {2} WHERE pk_id = {0}", go.PKID, go.OPID, go.OA));
                            }
                            else
                            {
                                go.OA = Daemon.GetNewOA(FinalizeTraitment, SqlConnection, go.Priority);
                                sql = new RepGestionSQL.SQLDirectReader(SqlConnection, string.Format("UPDATE operations SET oa = {1} WHERE pk_id = {0}", go.PKID, go.OA));
                            }
                            sql.Execute(FinalizeTraitment);
                        }

                        // The sync block is checked a second time here, after numbering and just
                        // before commit. A block set while the operations were running still stops
                        // this commit.
                        if (_GeneralBlockOpSync)
                        {
                            if (Blocked(OpContext.Environment.Daemon.Environment.NUR))
                                throw new Exception(LoadResources.LoadPack.Translate("Les nouvelles opérations de réplication sont rejetées jusqu'à la fin de la synchronisation !"));
                        }

                        Daemon.ALogs.ChangeStep("COMMIT");
                        // Commit comes only after every operation has its numbers and the block
                        // check has passed. Clearing SqlTransaction right after Commit keeps the
                        // catch below from rolling back a transaction that already went through.
                        // _CommitDone stops the caller from retrying it as a deadlock.
                        SqlTransaction.Commit();
                        OpContext._CommitDone = true;
                        SqlTransaction = null;

                        // Priorities and ways are collected into sets so that each (priority, way)
                        // pair is signalled only once, however many operations share it. For
                        // example, 10 operations in 2 priorities over one way give 2 signals.
                        Dictionary<DalvaFen.Constantes.RepPriorities, HashSet<RepJob.OperationWay>> LaCourbe = new Dictionary<DalvaFen.Constantes.RepPriorities, HashSet<RepJob.OperationWay>>();
                        foreach (RepGestionBase.Replication.Utilities.GenedOps go in OpContext.GeneratedOps)
                        {
                            // OA confirmation and the replication map update happen only after a
                            // successful commit. The map keeps, per priority and NUR, the ID of
                            // the last operation seen in this loop.
                            Daemon.ConfimOA(go.Priority, go.OA);
                            Daemon.LocalReplicationMap[go.Priority, RepGestionBase.Replication.Utilities.OpIdUtils.NUR(go.OPID)] = RepGestionBase.Replication.Utilities.OpIdUtils.ID(go.OPID);
                            // Signal du cycle N+ pour réplication immédiate
                            if (!LaCourbe.ContainsKey(go.Priority))
                                LaCourbe.Add(go.Priority, new HashSet<RepJob.OperationWay>());
                            if (!LaCourbe[go.Priority].Contains(go.OpWay))
                                LaCourbe[go.Priority].Add(go.OpWay);
                        }

                        foreach (KeyValuePair<DalvaFen.Constantes.RepPriorities, HashSet<RepJob.OperationWay>> LePuit in LaCourbe)
                        {
                            foreach (RepJob.OperationWay OpWay in LePuit.Value)
                            {
                                Daemon.SignalNewOperations(LePuit.Key, OpWay, OpContext.Environment.IdSlot);
                            }
                        }

                        OpContext.GeneratedOps.Clear();
                    }
                    catch (Exception e)
                    {
                        if (SqlTransaction != null)
                        {
                            // Secours rollback (à ne pas faire si le commit c'est mal passé : en cas de coupure réseau il y a des commits qui passent
                            // mais la communication du statut de la requète ne ce fait pas car la coupure intervient en plein milieu de la requète SQL de commit)
                            // Dans BaseApp(VB) cela pouvait concerner des prêts fantômes
                            try
                            {
                                Daemon.ALogs.ChangeStep("ROLLBACK");
                                _AnnulBuffer();
                                SqlTransaction.Rollback();
                            }
                            catch
                            {
                                // Ceinture et bretelles
                                Daemon.SqlPool.CloseConnections();
                            }
                        }

                        // Annulation des numeros d'operation
                        foreach (RepGestionBase.Replication.Utilities.GenedOps go in OpContext.GeneratedOps)
                        {
                            // Every OA already drawn is still confirmed after a failure. Numbers
                            // handed out during this attempt are therefore settled and not left
                            // pending.
                            if (go.OA != 0)
                                Daemon.ConfimOA(go.Priority, go.OA);
                        }

                        throw Daemon.ALogs.Encapsulate(e);
                    }
                    finally
                    {
                        Daemon.ALogs.Exit();
                    }
                    // Statistiques
                    Daemon.ALogs.ChangeStep("Fin");
                    Daemon._PublishStats(OpContext._Stats);
                    // Mise à jour de la variable de retour
                    OpContext.Results.ListMagic.Clear();
                    // ListMagic is rebuilt from _DicMagic after each commit. It holds only the
                    // values of this call.
                    OpContext.Results.ListMagic.AddRange(OpContext._DicMagic.Values);
                    // Traitement des déclancheurs
                    if (OpContext._RepTriggers != null)
                    {
                        Daemon.ALogs.Enter(false,"Exécution des déclencheurs opérations");
                        // Déclenchement des actions
                        try
                        {
                            OpContext._RepTriggers.Commit(FinalizeTraitment, SqlConnection, OpContext.Results);
                        }
                        catch (Exception e)
                        {
                            throw Daemon.ALogs.Encapsulate(e);
                        }
                        finally
                        {
                            Daemon.ALogs.Exit();
                        }
                    }
                }
                finally
                {
                    // This runs even if numbering or commit failed, so the service is told about
                    // delayed operations recorded during the attempt.
                    if (OpContext.HaveOperationDelayed)
                        Daemon.OnNewDelayedOperations();
                }
			}

			// Préparation des actions post commit
			if (OpContext.HaveCallsAfterCommit)
				foreach (EspaceOperation.DelegateToCall Call in OpContext.CallsAfterCommit)
					Call.Call();
			// Jobs queued for after the commit are stored only here, once the main transaction is
			// finished. This also runs when the transaction was dropped on error.
			if (OpContext.HaveInstrsAfterCommit)
			{
                foreach (RepJob j in OpContext.JobsAfterCommit)
					j.StoreForLater(FinalizeTraitment, OpContext.Environment,SqlConnection);
				Daemon.OnNewDelayedOperations();
			}			
			return OpContext.Results;
		}
		/// <summary>
		/// Gere les transactions
		/// </summary>
		private static NoReturns _ExecuteAllOperations(TemplateObjet.ProgressTraitment OperationTraitment, RepEnvironment Environment, IDbConnection SqlConnection, RepJob.OperationWay Way, string FromFilename, Operation AndOperation = null, NetworkLayer.Comm.TALDABEXSlot Slot = null)
		{
            FileTransation FromFile = null;
			Environment.Daemon.ALogs.Enter(false, "Ecriture d'opérations");
		
			try
			{
				// Boucle recalc
				int i=0;
				bool TentativeRecalc=true;
				while (TentativeRecalc)
				{
					i++;
					Environment.Daemon.ALogs.ChangeStep(string.Format("Essai n°{0}",i ));
					TentativeRecalc=false;
					// Gestion de la transaction SQL
					IDbTransaction SqlTransaction=SqlConnection.BeginTransaction();
					EspaceOperation OpContext = new EspaceOperation(Environment);
					OpContext._OpWay=Way;
					// On détecte le cas de boucle infinie par le saut d'exception de vérrou de bd
					// C'est à dire un verrou entre 2 opérations qui essaient de bloquer le même maximum
					try
					{
						bool ForceReload=false;
						try
						{
							// Execution operations stockées dans le fichier
							if ( FromFilename!=null && FromFilename!="")
							{
								lock(_DicFileTransation)
								{
									if (_DicFileTransation.ContainsKey(FromFilename)) FromFile=_DicFileTransation[FromFilename];
								}
								// An unknown or already removed transaction name makes the whole
								// call return null instead of throwing.
								if (FromFile == null) return null;
								FromFile.CreateCommitReader(Slot);
								try
								{
									while(!FromFile.EndOfStream)
									{
										string Str=FromFile.CommitReaderRead();
										RepJob Job=TemplateObjet.SerializableXml<RepJob>.LoadFromXML(Str);
										// A line that cannot be deserialized aborts the whole
										// batch. No partial commit takes place.
										if (Job==null) throw new Exception(LoadResources.LoadPack.Translate("Impossible de déserialiser le travail !"));
										// The transaction name is cleared so that the replayed job
										// is not treated as still belonging to the transaction
										// buffer.
										Job.NomDeTransation="";
										// Operations flagged Diffree are stored for later instead
										// of being executed now. ForceReload then makes the
										// service pick them up after the commit.
										if ((Job.F&DalvaFen.OperationFlag.OFDiffOperation)==DalvaFen.OperationFlag.OFDiffOperation)
										{
											Job.StoreForLater(OperationTraitment, Environment,SqlTransaction.Connection);
											ForceReload=true;
										}
										else
										{
											Operation op = new Operation(Job);
											op._Execute(OperationTraitment, OpContext, SqlConnection, SqlTransaction);
										}
									}
								}
								finally
								{
									FromFile.CloseCommitReader();
								}
								
							}
							if (AndOperation!=null)
							{
								AndOperation._Execute(OperationTraitment,OpContext,SqlConnection,SqlTransaction);
							}
							// Sauvegarde des operations diffrerées
							if (OpContext._DicOperation.Count>0)
							{
								Environment.Daemon.ALogs.ChangeStep("Sauvegarde opérations différées");
								foreach (KeyValuePair<TagOperation,Dictionary<string,List<RepJob>>> Tag in OpContext._DicOperation)
								{
									foreach (KeyValuePair<string,List<RepJob>> JobListPriority in Tag.Value)
									{
										foreach(RepJob Job in JobListPriority.Value)
										{
											try
											{
												ulong OPID = Job._InsertBase(OperationTraitment, Environment, SqlConnection, RepJob.OperationWay.Inner, OpContext._Stats, false);
												OpContext.GeneratedOps.Add(new RepGestionBase.Replication.Utilities.GenedOps(Job.Priority, OPID, 0,RepJob.OperationWay.Inner));
												ForceReload=true;
											}
											catch(Exception ex)
											{
												// A failed insert is wrapped with GEN_DeferredOpSave
												// so the error names the deferred save step.
												throw new logger.UEG_Exception(ex,logger.ErrorCode.GEN_DeferredOpSave);
											}
										}
									}
									OpContext.HaveOperationDelayed=true;
								}
							}
							// Sauvegarde des compteurs stockés
							Environment.Daemon.ALogs.ChangeStep("Sauvegarde des maximums");
							// Stored counters are written after all operations, so each table or
							// code keeps only the final maximum of the batch.
							foreach (Operation.InfoTableMax IFM in OpContext._DicInfoTableMax.Values)
							{
								using (IDbCommand CMD = SqlConnection.CreateCommand())
								if (IFM.Insert)
								{
									CMD.CommandText=string.Format("INSERT INTO maxtable VALUES('{0}','{1}')",IFM.Table,IFM.Max);
									try
									{
										if (CMD.ExecuteNonQuery()==0)
											throw new logger.UEG_Exception(logger.ErrorCode.SQL_Insert,CMD.CommandText);
									}
									catch(Exception ex)
									{
										throw new logger.UEG_Exception(ex,logger.ErrorCode.SQL_Insert,CMD.CommandText);
									}
								}
								else
								{
									CMD.CommandText=string.Format("UPDATE maxtable SET max_no_interne = '{0}' WHERE nomtable = '{1}'",IFM.Max.ToString(),IFM.Table);
									try
									{
										// Première fois (inutile ?) le MAX est TOUJOURS insert (donc loupé) 
										if(CMD.ExecuteNonQuery()==0)
											throw new logger.UEG_Exception(logger.ErrorCode.SQL_Insert,CMD.CommandText);
									}
									catch(Exception exUpdate)
									{
										CMD.CommandText=string.Format("INSERT INTO maxtable VALUES('{0}','{1}')",IFM.Table,IFM.Max);
										try
										{
											if(CMD.ExecuteNonQuery()==0)
												throw new logger.UEG_Exception(exUpdate,logger.ErrorCode.SQL_Insert,CMD.CommandText);
										}
										catch(Exception ex)
										{
											throw new logger.UEG_Exception(ex,logger.ErrorCode.SQL_Insert,CMD.CommandText);
										}
									}
								}
							}
							foreach (Operation.InfoTableMax IFM in OpContext._DicInfoCodeMax.Values)
							{
								using (IDbCommand CMD = SqlConnection.CreateCommand())
								if (IFM.Insert)
								{
									CMD.CommandText=string.Format("INSERT INTO maxcodebarre (type, max_code) VALUES ('{0}', '{1}')",IFM.Type,IFM.Max);
									try
									{
										if (CMD.ExecuteNonQuery()==0)
											throw new logger.UEG_Exception(logger.ErrorCode.SQL_Insert,CMD.CommandText);
									}
									catch(Exception ex)
									{
										throw new logger.UEG_Exception(ex,logger.ErrorCode.SQL_Insert,CMD.CommandText);
									}
								}
								else
								{
									CMD.CommandText=string.Format("UPDATE maxcodebarre SET max_code = '{1}' WHERE type = '{0}'",IFM.Type,IFM.Max);
									try
									{
										// Première fois (inutile ?) le MAX est TOUJOURS insert (donc loupé) 
										if(CMD.ExecuteNonQuery()==0)
											throw new logger.UEG_Exception(logger.ErrorCode.SQL_Insert,CMD.CommandText);
									}
									catch(Exception exUpdate)
									{
										CMD.CommandText=string.Format("INSERT INTO maxcodebarre (type, max_code) VALUES ('{0}', '{1}')",IFM.Type,IFM.Max);
										try
										{
											if(CMD.ExecuteNonQuery()==0)
												throw new logger.UEG_Exception(exUpdate,logger.ErrorCode.SQL_Insert,CMD.CommandText);
										}
										catch(Exception ex)
										{
											throw new logger.UEG_Exception(ex,logger.ErrorCode.SQL_Insert,CMD.CommandText);
										}
									}
								}
							}
						}
						catch
						{
							// With SqlTransaction set to null, the _FinalizeTransaction call in
							// the finally skips numbering, commit and triggers. It only runs the
							// post-commit calls and stored jobs. ForceReload is reset so the
							// delayed-operation signal is not sent for failed work.
							ForceReload = false;
							if (SqlTransaction != null && SqlTransaction.Connection != null)
							{
								try
								{
									_AnnulBuffer();
									SqlTransaction.Rollback();
								}
								catch
								{
									Environment.Daemon.SqlPool.CloseConnections();
								}
							}
							SqlTransaction = null;
							throw;
						}
						finally
						{
							// This finally also runs on the early return when the named
							// transaction no longer exists. In that case it commits a transaction
							// in which nothing was executed.
							_FinalizeTransaction(OperationTraitment, OpContext, SqlConnection, SqlTransaction);
						}
						if (ForceReload)
							Environment.Daemon.OnNewDelayedOperations();
						return OpContext.Results;
					}
					catch(Exception Ex)
					{
						if (!OpContext._CommitDone)
						{
							// The deadlock retry applies only before the commit. Once committed,
							// rerunning the work would write the operations a second time.
							Npgsql.NpgsqlException SQLError = (Npgsql.NpgsqlException)logger.UEG_Exception.ContainsExceptionType(Ex, typeof(Npgsql.NpgsqlException));
							if (SQLError != null)
							{
								// 40P01 is the PostgreSQL deadlock_detected code. Any other
								// database error is rethrown and not retried.
								if ((SQLError as Npgsql.PostgresException)?.SqlState == "40P01")
								{
									// Dead Lock
									TentativeRecalc = true;
								}
							}
						}
						// There is no cap on attempts. Each retry waits 50 ms and then starts a
						// fresh SQL transaction and a fresh EspaceOperation, so nothing from the
						// failed attempt carries over.
						if (TentativeRecalc)
						{
							Environment.Daemon.ALogs.ChangeStep("Attente pour réessai...");
							Thread.Sleep(50);
						}
						else
							throw;
					}
				}	
			}
			finally
			{
				Environment.Daemon.ALogs.Exit();
                // The transaction is removed and its file deleted whether the commit succeeded,
                // failed or was retried, so a failed batch cannot be replayed from it.
                if (FromFile != null) RollBackTransaction(FromFilename);
			}
			return null;
		}

		/// <summary>
		/// Exécute l'operation sur le Daemon de replication
		/// </summary>
		private void _Execute(TemplateObjet.ProgressTraitment OperationTraitment,EspaceOperation OpContext, IDbConnection SqlConnection, IDbTransaction SqlTransaction)
		{
			_EspaceOperation = OpContext;
			_Environment = OpContext.Environment;
			_SqlConnection=SqlConnection;
			_Environment.Daemon.ALogs.Enter(false, "Traitement opération «{0}»",_Job.ToString());
			
			try
			{
				// Empeche les modifs de keep non réelles de remonter la NR
				if (_GeneralBlockOpSync)
				{
					if (Blocked(OpContext.Environment.Daemon.Environment.NUR))
						throw new Exception(LoadResources.LoadPack.Translate("Les nouvelles opérations de réplication sont rejetées jusqu'à la fin de la synchronisation !"));
				}
				_Environment.Daemon.ALogs.ChangeStep("Initialisation");
				_Environment.Daemon._StatsOperations(this);
				MagicNumber.Replicateur=true;
				DejaTraitee=false;
				_OperationProgressTraitment=OperationTraitment;
				// Informe que la base de donnée est maintenant obsolete
				DateTime DateEnCours=DateTime.Now;
				_EspaceOperation._DicInfoTableMax.Clear();
				_EspaceOperation._DicInfoCodeMax.Clear();
				// SpecialForce and OldMagasin are cleared before the existence check, so they
				// never reach the stored operation.
				_Job.F = _Job.F & ~DalvaFen.OperationFlag.SpecialForce;
				_Job.F = _Job.F & ~DalvaFen.OperationFlag.OldMagasin;
				// Major le maximum de l'operation écrite
				// On vérifie a la source si il y a un problème avec cette opération
				// Dans certain cas une opération de suppression va être effectuée alors qu'une insertion
				// est déjà présente en base de donnée. Cela peut se produire si les millisecondes des dates 
				// sont différentes (l'une et l'autre ayant chacune leur timezone respective).
				_Environment.Daemon.ALogs.ChangeStep("Vérification existence opération");
				DalvaFen.OperationFlag OpRet = 0;
				bool Exist=_Job.Exists(_OperationProgressTraitment,_Environment.Daemon,_SqlConnection,out OpRet);
				if (!Exist)
				{
					// Execute les instructions
					for (int i=0;i<Instructions.Count;i++)
					{
						Instruction Instruction=Instructions[i];
						_Environment.Daemon.ALogs.ChangeStep(string.Format("Ecriture {0}",Instruction.Table));
						Instruction._WriteSql(this,Version,OpContext.Results);
					}
					// Sauvegarde l'operation dans la base de donnee pour notifier
					// les autres joueur de cette operation:
					// Seulement si elle n'existe pas en base deja
					_Environment.Daemon.ALogs.ChangeStep("Ecriture opération");
					// OA is reset here because the real OA is only drawn in _FinalizeTransaction,
					// just before commit.
					_Job.OA=0;
					ulong OPID = _Job._InsertBase(_OperationProgressTraitment,_Environment,_SqlConnection,_EspaceOperation._OpWay,_EspaceOperation._Stats,true);
					_EspaceOperation.GeneratedOps.Add( new RepGestionBase.Replication.Utilities.GenedOps(this.Priority,OPID,_Job.Id,_EspaceOperation._OpWay));
				}
				// Si on sait que l'on peut rejouer, c'est-à-dire si le status est en erreur,
				// on mets à jour "les instructions" et on regénère les codes barres / max.
				// On fait un update de l'operation pour changer son status si et seulement
				// si c'est la première fois que l'on rejoue l'opération. L'intérêt de différencier
				// le premier passage : on violerai la contrainte de clé primaire dans la table de backup.
				else if(OpRet == DalvaFen.OperationFlag.OpErreur || OpRet == DalvaFen.OperationFlag.OpAttente)
				{
					if(OpRet == DalvaFen.OperationFlag.OpErreur)
						Environment.Daemon.ALogs.Replace(true, "Repassage de l'opération en erreur {0}", _Job.ToString());
					else if(OpRet == DalvaFen.OperationFlag.OpAttente)
						Environment.Daemon.ALogs.Replace(true, "Exécution de l'opération différée {0}", _Job.ToString());
					
					// Execute les instructions
					_Environment.Daemon.ALogs.ChangeStep("Traitement des instructions");
					foreach(Instruction i in Instructions)
					{
						i._WriteSql(this,Version,OpContext.Results);
					}
					_Environment.Daemon.ALogs.ChangeStep("Mise à jour de l'opération");
					_Job._UpdateBase(_OperationProgressTraitment,_Environment,_SqlConnection,_EspaceOperation._OpWay,true);
				}
				else
				{
					// An operation already applied is skipped without error. It registers no
					// triggers and adds no generated operation.
					DejaTraitee=true;
					Environment.Daemon.Information(LoadResources.LoadPack.StringFormat("Opération «{0}» existante : pas de mise à jour de la base!",_Job.ToString()));
				}

				// Vérifie l'enregistrement de déclancheurs
				if (!DejaTraitee)
				{
					_Environment.Daemon.ALogs.ChangeStep("Validation opération");
					// Triggers are registered per operation here but run only after the commit, in
					// _FinalizeTransaction.
					if (_EspaceOperation._RepTriggers!=null && !DisableTriggers)
						_EspaceOperation._RepTriggers.Register(OperationTraitment, SqlConnection,this);
				}
			}
			catch(Exception e)
			{
				// Any failure rolls back the whole shared transaction, which also cancels the
				// other operations of the batch. If the rollback itself fails, the connection and
				// the pool are closed so that no half-open transaction is reused.
				try
				{
					_AnnulBuffer();
					SqlTransaction.Rollback();
				}
				catch
				{
					try
					{
						_SqlConnection.Close();
					}
					catch
					{}
					OpContext.Environment.Daemon.SqlPool.CloseConnections();
				}
				// Data.Add throws if "no_op" is already in the dictionary, so this adds the
				// operation text only once per exception.
				e.Data.Add("no_op",ToString());
				throw _Environment.Daemon.ALogs.Encapsulate(e);
			}
			finally
			{
				_Environment.Daemon.ALogs.Exit();
			}
		}
		#endregion

		public override string ToString()
		{
			return _Job.ToString();
		}

		/// <summary>
		/// Infos de transaction en médoire
		/// </summary>
		public class InfoTableMax
		{
			public string Table="";
			public string Max="";
			public bool Insert=false;
			public int Type=0;
		}
	}
}
