/*
 * Binds a business context to the shared replicator session held by SGBDM, so business code can
 * log, send instructions and run transactions through it. Transaction opens a transaction and
 * stores the name the replicator returns. Each SendToReplicateur call tags its work with that name
 * and counts it, and Commit or RollBack closes the transaction. The transaction name sits in
 * _NomFile, guarded by one lock, and failures reset it to empty so that a new transaction can be
 * opened.
 */
using logger;
using NetworkLayer.Comm;
using RepClient;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using System;
using System.Data;
using TemplateObjet;

namespace LienSGBDM
{
	public class ContexteFrontEnd : ContexteMetier
	{
		private readonly object _Mutex = new object();
		/// <summary>
		/// Name of the open replicator transaction, empty when none is open; Transaction requires
		/// it empty and Commit requires it set.
		/// </summary>
		private string _NomFile = "";
		public readonly RepStream RepStream = null;

		/// <summary>
		/// Rights, store number, till code, licence and replicator number are read from the current
		/// SGBDM replicator session when the context is built.
		/// </summary>
		public ContexteFrontEnd(ProgressTraitment ProgressTraitment) : base(ProgressTraitment, SGBDM.ListeConnexions, Parametre.CurrentUser.Params, SGBDM.Replicateur.CurrentRights, SGBDM.Replicateur.CurrentToken.NoMagasin, SGBDM.Replicateur.CurrentToken.CodeCaisse, SGBDM.Replicateur.CurrentLicence, SGBDM.Replicateur.CurrentService.NoReplicateur)
		{
			this.RepStream = SGBDM.Replicateur;
		}

		public ContexteFrontEnd(ProgressTraitment ProgressTraitment, IDbConnection SQLConnection) : base(ProgressTraitment, new SqlDirectConnection(SGBDM.ListeConnexions, SQLConnection), Parametre.CurrentUser.Params, SGBDM.Replicateur.CurrentRights, SGBDM.Replicateur.CurrentToken.NoMagasin, SGBDM.Replicateur.CurrentToken.CodeCaisse, SGBDM.Replicateur.CurrentLicence, SGBDM.Replicateur.CurrentService.NoReplicateur)
		{
			this.RepStream = SGBDM.Replicateur;
		}
		public ContexteFrontEnd(SQLDirectReader Source) : base(Source, new SqlDirectConnection(SGBDM.ListeConnexions, Source.SQLConnection), Parametre.CurrentUser.Params, SGBDM.Replicateur.CurrentRights, SGBDM.Replicateur.CurrentToken.NoMagasin, SGBDM.Replicateur.CurrentToken.CodeCaisse, SGBDM.Replicateur.CurrentLicence, SGBDM.Replicateur.CurrentService.NoReplicateur)
		{
			this.RepStream = SGBDM.Replicateur;
		}

		public override void AddLogWarning(string Msg)
		{
			RensarenLogs.logs.AddWarning(Msg);
		}
		public override void AddLogWarning(Exception Exception)
		{
			RensarenLogs.logs.AddWarning(Exception);
		}
		public override void AddLogDebug(string Msg)
		{
			RensarenLogs.logs.AddDebugMsg(Msg);
		}
		public override void AddLogCritical(Exception Exception)
		{
			RensarenLogs.logs.AddCritical(Exception);
		}
		public override void AddLogError(Exception Exception)
		{
			RensarenLogs.logs.AddError(Exception);
		}

		/// <summary>
		/// Sends under the current transaction name, which is empty outside a transaction; the
		/// reply's StrErr carries the XML of the returned NoReturns.
		/// </summary>
		public override NoReturns SendToReplicateur(Instructions Instructions, DalvaFen.Constantes.RepPriorities RepPriorities, DalvaFen.Constantes.JobTypes JobTypes, string[] No_Magasins)
		{
			RepMessage Msg;
			lock (this._Mutex)
			{
				try
				{
					Msg = SGBDM.SendToReplicateur(this.ProgressTraitment, this._NomFile, RepPriorities, JobTypes, Instructions, No_Magasins);
					if (Msg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
						throw new RepException(Msg);

					this._Compteur++;
					return TemplateObjet.SerializableXml<NoReturns>.LoadFromXML(Msg.StrErr);
				}
				catch (Exception)
				{
					// Any failure, including a non-OK answer, drops the transaction name, so a
					// later Commit is refused until Transaction is called again.
					this._NomFile = "";
					throw;
				}
			}
		}

		public override NoReturns SendToReplicateur(RepJob Job)
		{
			RepMessage Msg;
			lock (_Mutex)
			{
				try
				{
					// Stamps the job with the open transaction name before sending it.
					Job.NomDeTransation = _NomFile;
					Msg = SGBDM.SendToReplicateur(ProgressTraitment, Job);

					if (Msg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
						throw new RepException(Msg);

					this._Compteur++;
					return TemplateObjet.SerializableXml<NoReturns>.LoadFromXML(Msg.StrErr);
				}
				catch (Exception)
				{
					this._NomFile = "";
					throw;
				}
			}
		}
		public override void EnqueueWork(RepQueuedWork Work)
		{
			SGBDM.Replicateur.EnqueueWork(ProgressTraitment, Work);
		}

		public override NoReturns Commit()
		{
			RepMessage Msg;
			TALDABEXPacket Query;

			lock (_Mutex)
			{
				if (_NomFile == "")
					throw new UEG_Exception(16777375, new object[0]);

				Msg = null;

				// While the commit runs, progress notices the replicator sends under this
				// transaction name go to _NetworkNoticeHandler.
				RepStream.InterceptNotice(_NomFile, _NetworkNoticeHandler);
				try
				{
					Query = TALDABEXPacket.BuildQuery("COMMIT", _NomFile);
					Query.SetEncryption(TALDABEXCrypting.Never);

					Msg = SGBDM.Replicateur.Send(ProgressTraitment, Query);
				}
				finally
				{
					// Always removes the interception, even when Send throws, so later notices for
					// this name no longer reach this context. The transaction ends with its commit,
					// failed or not, so Transaction can be called again.
					RepStream.StopInterceptNotice(_NomFile, _NetworkNoticeHandler);
					_NomFile = "";
				}

				if (Msg != null && Msg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
					if (Msg.StrErr.IndexOf("Annulation demandée par l'utilisateur") < 0)
						throw new RepException(Msg);
					else
						throw new CancelException();

				return TemplateObjet.SerializableXml<NoReturns>.LoadFromXML(Msg.StrErr);
			}
		}
		private bool _NetworkNoticeHandler(TALDABEXClient Source, string Notice, string NoticeMsg)
		{
			int Count = 0;
			try
			{
				Count = Convert.ToInt32(NoticeMsg);
			}
			catch (Exception)
			{ }

			// Sets the processed count to the notice value: with CurrentNbMade at 40 and the
			// notice "55", it adds 15 to reach 55; a non-numeric notice sets it to 0.
			ProgressTraitment.Stats.CurrentNbMade += Count - ProgressTraitment.Stats.CurrentNbMade;

			return false;
		}

		public override void RollBack()
		{
			lock (this._Mutex)
			{
				try
				{
					// Sends the current name even if it is empty; the finally block clears the
					// name whether the rollback succeeds or not.
					TALDABEXPacket Query = TALDABEXPacket.BuildQuery("ROLLBACK", this._NomFile);
					Query.SetEncryption(TALDABEXCrypting.Never);
					RepMessage Msg = SGBDM.Replicateur.Send(ProgressTraitment, Query);

					if (Msg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
						throw new RepException(Msg);
				}
				finally
				{
					this._NomFile = "";
				}
			}
		}
		public override void Transaction()
		{
			lock (this._Mutex)
			{
				if (this._NomFile != "")
					throw new UEG_Exception(16777375, new object[0]);

				try
				{
					TALDABEXPacket Query = TALDABEXPacket.BuildQuery("TRANSACTION", "");
					Query.SetEncryption(TALDABEXCrypting.Never);
					RepMessage Msg = SGBDM.Replicateur.Send(ProgressTraitment, Query);

					if (Msg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
						throw new RepException(Msg);

					this._Compteur = 0;
					// The replicator returns the new transaction name in StrErr; the counter
					// restarts at zero for the sends that follow.
					this._NomFile = Msg.StrErr;
				}
				catch (Exception)
				{
					this._NomFile = "";
					throw;
				}
			}
		}
	}
}
