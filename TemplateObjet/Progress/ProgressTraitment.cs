using System;
using System.Collections.Generic;
using System.Threading;

namespace TemplateObjet
{
	/// <summary>
	/// Traitement de fond annulable avec statistiques de progression. Un traitement peut enregistrer des traitements
	/// fils (<see cref="Register"/>) : une annulation du père est transmise à tous ses fils, ce qui permet de n'avoir qu'un
	/// seul bouton d'annulation pour l'ensemble des traitements d'une même phase.
	/// L'annulation n'arrête aucun thread : le travail doit appeler régulièrement <see cref="CancelCheck"/>.
	/// </summary>
	public class ProgressTraitment
	{
		/// <summary>
		/// Durée maximum (ms) des attentes élémentaires entre deux contrôles d'annulation
		/// </summary>
		private const int _CancelableThreesold = 250;

		/// <summary>
		/// Etat de la demande d'annulation
		/// </summary>
		protected volatile CancelExecutionFlag _CancelFlag = CancelExecutionFlag.NoCancelAsked;

		private readonly object _ProtectRegistered = new object();
		private List<ProgressTraitment> _RegisteredTraitments = null;
		private EventHandler _Canceling = null;
		private readonly ProgressStats _Stats = new ProgressStats();
		private object _ContextData = null;
		private object _ContextReturnData = null;
		private string _Title = "";
		private string _Message = "";
		private readonly object _StatsSQLVerrou = new object();
		private int _StatsSQLQueries = 0;
		private double _StatsSQLTimeToExecute = 0;
		private double _StatsSQLEllapsedTime = 0;

		/// <summary>
		/// Levé lorsqu'une annulation est demandée (dans le thread qui demande l'annulation)
		/// </summary>
		public event EventHandler Canceling
		{
			add
			{
				EventHandler Handler;
				EventHandler NewHandler;
				do
				{
					Handler = _Canceling;
					NewHandler = (EventHandler)Delegate.Combine(Handler, value);
				} while (Interlocked.CompareExchange(ref _Canceling, NewHandler, Handler) != Handler);
			}
			remove
			{
				EventHandler Handler;
				EventHandler NewHandler;
				do
				{
					Handler = _Canceling;
					NewHandler = (EventHandler)Delegate.Remove(Handler, value);
				} while (Interlocked.CompareExchange(ref _Canceling, NewHandler, Handler) != Handler);
			}
		}

		/// <summary>
		/// Statistiques de progression du traitement
		/// </summary>
		public ProgressStats Stats
		{
			get { return _Stats; }
		}

		/// <summary>
		/// Données passées au traitement
		/// </summary>
		public object ContextData
		{
			get { return _ContextData; }
			set { _ContextData = value; }
		}

		/// <summary>
		/// Données retournées par le traitement
		/// </summary>
		public object ContextReturnData
		{
			get { return _ContextReturnData; }
			set { _ContextReturnData = value; }
		}

		/// <summary>
		/// Titre du traitement
		/// </summary>
		public virtual string Title
		{
			get { return _Title; }
			set { _Title = value; }
		}

		/// <summary>
		/// Message d'état courant du traitement
		/// </summary>
		public string Message
		{
			get { return _Message; }
			set { _Message = value; }
		}

		#region Statistiques SQL
		/// <summary>
		/// Nombre de requêtes SQL exécutées par le traitement
		/// </summary>
		public int StatsSQLQueries
		{
			get { return _StatsSQLQueries; }
		}

		/// <summary>
		/// Temps cumulé d'exécution des requêtes SQL (ms)
		/// </summary>
		public double StatsSQLTimeToExecute
		{
			get { return _StatsSQLTimeToExecute; }
		}

		/// <summary>
		/// Temps cumulé écoulé pour les requêtes SQL, lecture des résultats comprise (ms)
		/// </summary>
		public double StatsSQLEllapsedTime
		{
			get { return _StatsSQLEllapsedTime; }
		}

		/// <summary>
		/// Cumule des statistiques SQL dans ce traitement
		/// </summary>
		public void RecordSQLStats(int Queries, double TimeToExecute, double EllapsedTime)
		{
			lock (_StatsSQLVerrou)
			{
				_StatsSQLQueries += Queries;
				_StatsSQLTimeToExecute += TimeToExecute;
				_StatsSQLEllapsedTime += EllapsedTime;
			}
		}
		#endregion

		#region Exécution
		/// <summary>
		/// Exécute le traitement dans le thread courant. Les données sont placées dans <see cref="ContextData"/>.
		/// </summary>
		public virtual void Execute(params object[] Donnees)
		{
			if (Donnees != null && Donnees.Length > 0)
				ContextData = Donnees;
		}

		/// <summary>
		/// Exécute le traitement comme fils du traitement Traitment (l'annulation du père annule ce traitement)
		/// </summary>
		public virtual void Execute(ProgressTraitment Traitment, params object[] Donnees)
		{
			if (Traitment == null)
			{
				Execute(Donnees);
				return;
			}
			Traitment.Register(this);
			try
			{
				Execute(Donnees);
			}
			finally
			{
				Traitment.Unregister(this);
			}
		}
		#endregion

		#region Annulation
		/// <summary>
		/// Lance une <see cref="CancelException"/> si une annulation a été demandée
		/// </summary>
		public void CancelCheck()
		{
			CancelExecutionFlag Flag = _CancelFlag;
			if (Flag != CancelExecutionFlag.NoCancelAsked)
				throw new CancelException(Flag == CancelExecutionFlag.SystemCancelAsked);
		}

		/// <summary>
		/// Thread.Sleep qui peut être annulé
		/// </summary>
		public void CancelableSleep(int TimeToSleep)
		{
			int Slept = 0;
			CancelCheck();
			while (Slept < TimeToSleep)
			{
				int Step = Math.Min(_CancelableThreesold, TimeToSleep - Slept);
				Thread.Sleep(Step);
				Slept += Step;
				CancelCheck();
			}
		}

		/// <summary>
		/// Monitor.Enter qui peut être annulé : attend le verrou tant qu'aucune annulation n'est demandée
		/// </summary>
		public void CancelableEnterMonitor(object SyncObj)
		{
			CancelableEnterMonitor(SyncObj, -1);
		}

		/// <summary>
		/// Monitor.Enter qui peut être annulé, limité à TimeOut ms (-1 : sans limite). Retourne false si le verrou n'a pas
		/// été obtenu dans le délai.
		/// </summary>
		public bool CancelableEnterMonitor(object SyncObj, int TimeOut)
		{
			int Waited = 0;
			while (true)
			{
				CancelCheck();
				int Step = _CancelableThreesold;
				if (TimeOut != -1)
					Step = Math.Max(0, Math.Min(Step, TimeOut - Waited));
				if (Monitor.TryEnter(SyncObj, Step))
				{
					// Une annulation survenue pendant l'attente libère le verrou et lève l'exception
					if (_CancelFlag != CancelExecutionFlag.NoCancelAsked)
					{
						Monitor.Exit(SyncObj);
						CancelCheck();
					}
					return true;
				}
				Waited += Step;
				if (TimeOut != -1 && Waited >= TimeOut)
				{
					CancelCheck();
					return false;
				}
			}
		}

		/// <summary>
		/// Demande d'annulation par l'utilisateur, sans attendre la fin du traitement
		/// </summary>
		public void BeginCancel()
		{
			Cancel(CancelExecutionFlag.UserCancelAsked);
		}

		/// <summary>
		/// Annulation demandée par l'utilisateur
		/// </summary>
		public void UserCancel()
		{
			Cancel(CancelExecutionFlag.UserCancelAsked);
		}

		/// <summary>
		/// Annulation demandée par le système (arrêt du service, erreur d'un processus lié...)
		/// </summary>
		public void SystemCancel()
		{
			Cancel(CancelExecutionFlag.SystemCancelAsked);
		}

		private void Cancel(CancelExecutionFlag Flag)
		{
			// Le drapeau est positionné avant de prévenir, pour que CancelCheck lève dès le début de OnCancel
			_CancelFlag = Flag;
			ProgressTraitment[] Fils = null;
			lock (_ProtectRegistered)
			{
				if (_RegisteredTraitments != null)
					Fils = _RegisteredTraitments.ToArray();
			}
			if (Fils != null)
				foreach (ProgressTraitment RegisteredTraitment in Fils)
					RegisteredTraitment.Cancel(Flag);
			OnCancel();
		}

		/// <summary>
		/// Appelé lors d'une demande d'annulation, lève l'évènement <see cref="Canceling"/>
		/// </summary>
		protected virtual void OnCancel()
		{
			EventHandler Handler = _Canceling;
			if (Handler != null)
				Handler(this, EventArgs.Empty);
		}
		#endregion

		#region Traitements fils
		/// <summary>
		/// Enregistre un traitement fils : les annulations de ce traitement lui seront transmises.
		/// </summary>
		/// <param name="Traitment">Le traitement qui devient le fils</param>
		public void Register(ProgressTraitment Traitment)
		{
			if (Traitment == this || Traitment == null)
				throw new ArgumentException(LoadResources.LoadPack.Translate("Impossible d'enregistrer le traitement fils : il s'agit de lui-même ou d'un traitement non valide !"));
			// Un père déjà annulé n'accepte plus de fils
			this.CancelCheck();
			lock (_ProtectRegistered)
			{
				if (_RegisteredTraitments == null)
					_RegisteredTraitments = new List<ProgressTraitment>();
				if (!_RegisteredTraitments.Contains(Traitment))
					_RegisteredTraitments.Add(Traitment);
			}
		}

		/// <summary>
		/// Enlève un traitement de la liste des traitements fils
		/// </summary>
		public void Unregister(ProgressTraitment Traitment)
		{
			lock (_ProtectRegistered)
			{
				if (_RegisteredTraitments != null)
					_RegisteredTraitments.Remove(Traitment);
			}
		}
		#endregion
	}
}
