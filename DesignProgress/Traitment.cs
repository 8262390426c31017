using System.Threading;
using System.Windows.Forms;
using System;

using TemplateObjet;
using ObnoTor;
using MelnoBex;
using LoadResources;

namespace DesignProgress
{
	/// <summary>
	/// Permet d'exécuter un traitement possédant une interface de progression.
	/// </summary>
	/// <remarks>Un exemple d'application se trouve dans la scène sélecteur de composants</remarks>
	public class Traitment:ProgressTraitment
	{
		/// <summary>
		/// Held by ThreadProc for the whole run, from before the job starts until its result is
		/// known.
		/// </summary>
		private readonly object SyncObj = new object();
		
		private System.Windows.Forms.Timer _Timer = new System.Windows.Forms.Timer();

		private bool _Cacher = false;
		/// <summary>
		/// Indique si la fenêtre d'avancement doit être immédiatement cachée ou visible. Si laisser à la valeur false alors la fenêtre de progression s'affichera automatiquement
		/// </summary>
		public bool Cacher
		{
			get
			{
				return (_Cacher);
			}
			set
			{
				_Cacher = value;
				// Applied only with a parent window, because the visibility change is marshalled to that
				// window's UI thread and waits there until it is done.
				if (_InvokeCtrl != null)
					_InvokeCtrl.Invoke(new ThreadStart(_GestionCacheCache));
			}
		}

		/// <summary>
		/// Written on the main window thread by GraphicProcInvokation and read by ThreadProc
		/// afterwards; the synchronous Invoke guarantees the write comes first.
		/// </summary>
		protected System.Exception _InvokeErr = null;

		private static string _DefaultMainTitle="";
		private static string _DefaultDescTitle="";
		private static string _DefaultDescExplain="";

		/// <summary>
		/// Appelé par le thread initial à la fin du processus
		/// </summary>
		private delegate void EndInvokeTraitmentProc(Exception ex);

		/// <summary>
		/// Appelé pour invoquer le traitement dans le main thread (pour avoir accès à la fenêtre mère une fois les traitements effectués [cacher la fenêtre])
		/// </summary>
		private delegate void ReturnInvokeTraitmentProc();

		/// <summary>
		/// Signature du delegate lancé à la fin d'un traitement
		/// </summary>
		public delegate void TraitmentCompleteEventHandler(Traitment Source, Exception Error, ref bool ExceptionHandled);

		private TraitmentCompleteEventHandler TraitmentCompleteEvent=null;

		/// <summary>
		/// Call again after a language change. Instances that already exist keep the title they
		/// copied when they were built.
		/// </summary>
		public static void ReloadTitlesCache()
		{
			_DefaultMainTitle=LoadResources.LoadPack.Translate("Traitement de données");
			_DefaultDescTitle=LoadResources.LoadPack.Translate("Traitement de données");
			_DefaultDescExplain=LoadResources.LoadPack.Translate("Le programme est en train de traiter des données, cette opération peut prendre un peu de temps, merci de bien vouloir patienter...");
		}

		/// <summary>
		/// Fills the cache before any instance field initializer reads _DefaultMainTitle.
		/// </summary>
		static Traitment()
		{
			Traitment.ReloadTitlesCache();
		}
		/// <summary>
		/// Obtient les données de contexte telles qu'elles sont passées
		/// </summary>
		public object[] ContextDatas
		{
			get
			{
				return ((object[])ContextData);
			}
		}

		/// <summary>
		/// Obtient les données de retour de contexte telles qu'elles sont passées par le traitement
		/// </summary>
		public object[] ContextReturnDatas
		{
			get
			{
				return ((object[])ContextReturnData);
			}
		}

		private VForm _ProgressForm = null;
		
		/// <summary>
		/// Obtient la fenêtre de progression associée à ce traitement
		/// </summary>
		public VForm ProgressWindow
		{
			get
			{
				return (_ProgressForm);
			}
		}

		/// <summary>
		/// Appelé dans le thread du traitement
		/// </summary>
		public delegate void TraitmentEventHandler (Traitment  Source, ProgressStats Stats);
		
		private TraitmentEventHandler TraitmentProcEvent=null;
		private TraitmentEventHandler GraphicProcEvent=null;

		/// <summary>
		/// A redéclarer pour invoquer l'exécution synchrone du traitement dans le thread du traitement
		/// </summary>
		public event TraitmentEventHandler TraitmentProc
		{
			// Lock-free subscription: if another thread swapped the delegate between the read and
			// CompareExchange, the loop rereads it and retries. The other accessors below follow
			// the same pattern.
			add
			{
				TraitmentEventHandler NewValue;
				TraitmentEventHandler OriginalValue;
				do
				{
					OriginalValue=TraitmentProcEvent;
					NewValue=Delegate.Combine(OriginalValue,value) as TraitmentEventHandler;
				}while (!object.ReferenceEquals(
					System.Threading.Interlocked.CompareExchange<TraitmentEventHandler>(ref TraitmentProcEvent,NewValue,OriginalValue),
					OriginalValue));
			}
			remove
			{
				TraitmentEventHandler NewValue;
				TraitmentEventHandler OriginalValue;
				do
				{
					OriginalValue=TraitmentProcEvent;
					NewValue=Delegate.Remove(OriginalValue,value) as TraitmentEventHandler;
				}while (!object.ReferenceEquals(
					System.Threading.Interlocked.CompareExchange<TraitmentEventHandler>(ref TraitmentProcEvent,NewValue,OriginalValue),
					OriginalValue));
			}
		}

		/// <summary>
		/// A redéclarer pour invoquer l'exécution synchrone du traitement dans le thread princpal
		/// </summary>
		public event TraitmentEventHandler GraphicProc
		{
			add
			{
				TraitmentEventHandler NewValue;
				TraitmentEventHandler OriginalValue;
				do
				{
					OriginalValue=GraphicProcEvent;
					NewValue=Delegate.Combine(OriginalValue,value) as TraitmentEventHandler;
				}while (!object.ReferenceEquals(
					System.Threading.Interlocked.CompareExchange<TraitmentEventHandler>(ref GraphicProcEvent,NewValue,OriginalValue),
					OriginalValue));
			}
			remove
			{
				TraitmentEventHandler NewValue;
				TraitmentEventHandler OriginalValue;
				do
				{
					OriginalValue=GraphicProcEvent;
					NewValue=Delegate.Remove(OriginalValue,value) as TraitmentEventHandler;
				}while (!object.ReferenceEquals(
					System.Threading.Interlocked.CompareExchange<TraitmentEventHandler>(ref GraphicProcEvent,NewValue,OriginalValue),
					OriginalValue));
			}
		}

		/// <summary>
		/// A redéclarer pour obtenir la gestion de la fin du traitement et du retour d'exception
		/// </summary>
		public event TraitmentCompleteEventHandler TraitmentComplete
		{
			add
			{
				TraitmentCompleteEventHandler NewValue;
				TraitmentCompleteEventHandler OriginalValue;
				do
				{
					OriginalValue=TraitmentCompleteEvent;
					NewValue=Delegate.Combine(OriginalValue,value) as TraitmentCompleteEventHandler;
				}while (!object.ReferenceEquals(
					System.Threading.Interlocked.CompareExchange<TraitmentCompleteEventHandler>(ref TraitmentCompleteEvent,NewValue,OriginalValue),
					OriginalValue));
			}
			remove
			{
				TraitmentCompleteEventHandler NewValue;
				TraitmentCompleteEventHandler OriginalValue;
				do
				{
					OriginalValue=TraitmentCompleteEvent;
					NewValue=Delegate.Remove(OriginalValue,value) as TraitmentCompleteEventHandler;
				}while (!object.ReferenceEquals(
					System.Threading.Interlocked.CompareExchange<TraitmentCompleteEventHandler>(ref TraitmentCompleteEvent,NewValue,OriginalValue),
					OriginalValue));
			}
		}

		/// <summary>
		/// Signature de fonction de rappel appelée avant de rendre visible la fenêtre de progression
		/// </summary>
		public delegate void TraitmentEventProgressWindowGetVisibleHandler (Traitment Source, VForm ProgressWindow);

		private TraitmentEventProgressWindowGetVisibleHandler ProgressWindowGetVisibleEvent=null;

		/// <summary>
		/// Évènement appelé avant que la fenêtre de progression soit rendue visible, il est alors possible à l'utilisateur de configurer la fenêtre de progression (police etc...)
		/// </summary>
		public event TraitmentEventProgressWindowGetVisibleHandler ProgressWindowGetVisible
		{
			add
			{
				TraitmentEventProgressWindowGetVisibleHandler NewValue;
				TraitmentEventProgressWindowGetVisibleHandler OriginalValue;
				do
				{
					OriginalValue=ProgressWindowGetVisibleEvent;
					NewValue=Delegate.Combine(OriginalValue,value) as TraitmentEventProgressWindowGetVisibleHandler;
				}while (!object.ReferenceEquals(
					System.Threading.Interlocked.CompareExchange<TraitmentEventProgressWindowGetVisibleHandler>(ref ProgressWindowGetVisibleEvent,NewValue,OriginalValue),
					OriginalValue));
			}
			remove
			{
				TraitmentEventProgressWindowGetVisibleHandler NewValue;
				TraitmentEventProgressWindowGetVisibleHandler OriginalValue;
				do
				{
					OriginalValue=ProgressWindowGetVisibleEvent;
					NewValue=Delegate.Remove(OriginalValue,value) as TraitmentEventProgressWindowGetVisibleHandler;
				}while (!object.ReferenceEquals(
					System.Threading.Interlocked.CompareExchange<TraitmentEventProgressWindowGetVisibleHandler>(ref ProgressWindowGetVisibleEvent,NewValue,OriginalValue),
					OriginalValue));
			}
		}

		/// <summary>
		/// Obtient la fenêtre en charge de l'affichage du traitement
		/// </summary>
		public Control GraphicsInvokeControl
		{
			get
			{
				return (_InvokeCtrl);
			}
		}

		/// <summary>
		/// Indique si des fenêtres modales doivent êtres désactivées pendant le traitment 
		/// </summary>
		public bool DeactiveLesSaisie=true;
		
		/// <summary>
		/// Set by the worker once it holds SyncObj; BeginExecute waits for it before returning.
		/// </summary>
		private System.Threading.ManualResetEvent _ManualResetEvent = new ManualResetEvent(false);

		/// <summary>
		/// Indique si le traitement est en cours d'exécution
		/// </summary>
		public bool Executing
		{
			get
			{
				// Cleared in ThreadProc's finally after the end has been handed off, or early by
				// BeginCancelUnsafe.
				return (_TraitmentThread!=null);
			}
		}

		/// <summary>
		/// Milliseconds before the progress window appears. Zero or a negative value means no
		/// window is shown.
		/// </summary>
		private int _quietTime = 2000;
		/// <summary>
		/// Indique le temps d'affichage en millisecondes avant le déclenchement de la fenêtre de progression
		/// </summary>
		public int QuietTime
		{
			get
			{
				return (_quietTime);
			}
			set
			{
				_quietTime = value;
			}
		}
		private System.Threading.Thread _TraitmentThread = null;

		private bool _ThrowErrors=false;
		/// <summary>
		/// Spécifie s'il faut mettre les exceptions du processus (s'il y a lieu) en exception dans le thread de travail (thread en charge du processus initial)
		/// </summary>
		public bool ThrowErrors
		{
			get
			{
				return (_ThrowErrors);
			}
			set
			{
				_ThrowErrors=value;
			}
		}

		private bool _CloseParentWindowOnError=false;
		/// <summary>
		/// Indique s'il faut fermer la fenêtre affectée d'un traitement en cas d'erreur de ce traitement
		/// </summary>
		public bool CloseParentWindowOnError
		{
			get
			{
				return(_CloseParentWindowOnError);
			}
			set
			{
				_CloseParentWindowOnError=value;
			}
		}
		/// <summary>
		/// Spécifie le titre du traitement à attribuer par défaut ou pour les traitements non définis (à l'instanciation de la classe)
		/// </summary>
		protected string _Title = _DefaultMainTitle;

		/// <summary>
		/// Spécifie le titre du traitement à attribuer par défaut ou pour les traitements non définis (à l'instanciation de la classe)
		/// </summary>
		public override string Title
		{
			get
			{
				return (_Title);
			}
			set
			{
				_Title=value;
			}
		}

		/// <summary>
		/// La fenêtre affectée en charge de l'affichage du traitement
		/// </summary>
		protected Form _InvokeCtrl = null;
		/// <summary>
		/// Guards _ProgressForm and the start state (_InvokeCtrl, _TraitmentThread).
		/// </summary>
		protected readonly object _Verrou = new object();
		protected bool _showProgress=true;

		/// <summary>
		/// Indique si la fenêtre de progression est visible ou non 
		/// </summary>
		public bool ProgressWindowVisible
		{
			get
			{
				return (_ProgressForm!=null);
			}
		}

		/// <summary>
		/// Crée un nouveau Traitement
		/// </summary>
		public Traitment()
		{
			// Cancelling releases the input lock taken on the parent ThemeForm by BeginExecute.
			this.Canceling+=delegate(object sender, EventArgs e) 
			{
				if (_InvokeCtrl!=null)
				{
					Form parentForm = _InvokeCtrl.FindForm();
					if (parentForm != null)
                    {
						if ((parentForm is ObnoTor.ThemeForm) && DeactiveLesSaisie)
							((ObnoTor.ThemeForm) _InvokeCtrl).DecInterface(this);
                    }
				}
			};
		}
		
		/// <summary>
		/// Crée un nouveau traitement avec un titre par défaut
		/// </summary>
		/// <param name="Title">Titre par défaut du traitement</param>
		public Traitment(string Title):this()
		{
			_Title=Title;
		}
		
		/// <summary>
		/// Procédure appelée lors du traitment graphique, à ne pas utiliser lors d'une redéclaration de la classe.
		/// </summary>
		/// <remarks>Utilisée pour déclencher par invokation l'event d'appel graphique</remarks>
		private void GraphicProcInvokation ()
		{
			// Runs on the main window thread. The exception is stored rather than thrown so that
			// ThreadProc can decide the result; a run that succeeds sets _InvokeErr back to null.
			System.Exception _LeErr = null;
			try
			{
				GraphicProcEvent.Invoke(this,this.Stats);
			}
			catch (System.Exception err) {_LeErr = err;}
			_InvokeErr = _LeErr;
		}
		
		/// <summary>
		/// Procédure principale du thread enfant contenant l'ensemble des procédures d'initialisation du traitement
		/// </summary>
		private void ThreadProc()
		{
			System.Exception _LeErr = null;
			lock (SyncObj)
			{
				// Signalled first so BeginExecute can return while this thread already holds
				// SyncObj.
				_ManualResetEvent.Set();
				_CancelFlag=CancelExecutionFlag.NoCancelAsked;
				_InvokeErr = null;
				try
				{
					Stats.Reset();
					OnTraitment();
					// This runs inside the try, so anything it throws becomes the job's result.
					CancelCheck();
				}
				catch (System.Exception Err)
				{
					_LeErr = Err;
				}
				// An error from the graphic part replaces the worker's error, unless the cancel
				// check throws, in which case that exception wins.
				if (_InvokeErr != null)
				{
					try
					{
						CancelCheck();
						_LeErr = _InvokeErr;
					}
					catch (System.Exception Err1) {_LeErr=Err1;}
				}
			}
			try
			{
				// Cleared before the handoff so a late timer tick does not open a progress window
				// for a finished job.
				this._showProgress=false;
				if (_InvokeCtrl != null)
				{
					// BeginInvoke posts EndOfProc to the main window without waiting for it. If
					// the main window is disposed, EndOfProc is not run for this job.
					if (!WindowsManager.Manager.MainWindow.IsDisposed)
							WindowsManager.Manager.MainWindow.BeginInvoke(new EndInvokeTraitmentProc(this.EndOfProc),new object[]{_LeErr});
					// With ThrowErrors set, the error is rethrown on the job's own thread. For
					// Execute, that thread is the caller's.
					if (_LeErr !=null && _ThrowErrors)
						throw _LeErr;
				}
				else
				{
					// With no parent, EndOfProc runs here on the job's thread.
					this.EndOfProc(_LeErr);
				}
			}
			finally
			{
				// EndExecute polls this field, so its waits end only after the handoff above.
				_TraitmentThread=null;
			}
		}
		
		/// <summary>
		/// Force la fermeture de la fenêtre de progression
		/// </summary>
		public void CloseProgressWindow()
		{
			// Stopped under a lock: the end of a run without parent stops it on the job's thread, while the main window's
			// thread may start it or stop it for another run (Mono's timer forgets its thread on a second Stop and throws)
			lock (_Timer)
				this._Timer.Stop();
			this._showProgress=false;
			VForm Window = null;
			// The window is taken and cleared under the lock, so concurrent calls kill it at most
			// once. Kill runs outside the lock.
			lock (_Verrou)
			{
				Window = this._ProgressForm;
				this._ProgressForm = null;
			}
			if (Window != null)
				Window.Kill();
		}

		/// <summary>
		/// Closing the parent window asks the job to cancel.
		/// </summary>
		private void Traitment_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
		{
			this.BeginCancel();
		}

		/// <summary>
		/// Runs on the main window thread, or on the job's thread when there is no parent. The
		/// finally always releases the input lock, even when this method throws.
		/// </summary>
		private void EndOfProc(System.Exception Err)
		{
			bool _ECancel=false;
			System.Exception _LeErr;
			try
			{
				try
				{
					if (_InvokeCtrl != null)
					{
						// Unhooked first so that closing the parent below does not ask a finished
						// job to cancel.
						_InvokeCtrl.FormClosed-=new FormClosedEventHandler(Traitment_FormClosed);
					}
					this.CloseProgressWindow();
					try
					{
						// A handler can set ExceptionHandled to true to stop the error being
						// logged or thrown below.
						if (TraitmentCompleteEvent != null)
							TraitmentCompleteEvent(this,Err,ref _ECancel);
					}
					catch(System.Exception Err1)
					{
						// A failure in a handler is wrapped and then logged as an Error by the
						// outer catch. The job's own error is still processed afterwards.
						_LeErr = new System.Exception(LoadPack.Translate("Erreur à la terminaison d'un traitement"),Err1);
						throw _LeErr;
					}
					if (Err != null)
					{
						if (_CloseParentWindowOnError)
						{
							try
							{
								if (_InvokeCtrl != null)
								{
									if (_InvokeCtrl is ObnoTor.VForm)
									{
										(_InvokeCtrl as ObnoTor.VForm).Kill();
									}
									else
										_InvokeCtrl.Close();
								}
							}
							catch(Exception err2)
							{
								logger.RensarenLogs.logs.AddEntry(logger.LogType.Warning,err2);
							}
						}
					}
				}
				catch(System.Exception Err2)
				{
					_LeErr = Err2;
					logger.RensarenLogs.logs.AddEntry(logger.LogType.Error,_LeErr);
				}
				if (Err != null && !(_ECancel))
				{
					if (_ThrowErrors)
					{
						if (_InvokeCtrl == null)
						{
							throw Err;
						}
						//else lorsque l'on est dans le cas d'un affichage sur m_parent, il faut absolument que
						//les erreurs restent dans le thread en cour car on ne peut pas vraiment dire si le thread
						//en cour n'est pas celui de l'applicaiton elle-même. On ne peut donc pas prendre le risque
						//de remonter une exception qui serait en fait interceptée par le programmeur
					}
					else
					{
						// Cancellations are logged as alerts, all other errors as errors.
						if (Err is TemplateObjet.CancelException)
							logger.RensarenLogs.logs.AddEntry(logger.LogType.Warning,Err);
						else
							logger.RensarenLogs.logs.AddEntry(logger.LogType.Error,Err);
					}
				}
			}
            finally
			{
				if (_InvokeCtrl != null)
				{
					Form parentForm = _InvokeCtrl.FindForm();
					if (parentForm != null)
                    {
						if ((parentForm is ObnoTor.ThemeForm) && DeactiveLesSaisie)
							((ObnoTor.ThemeForm) _InvokeCtrl).DecInterface(this);
                    }
				}
			}
		}

		/// <summary>
		/// Attends quelques instant, que l'on puisse fermer des fenetres dans un autre
		/// thread. Le fonctionnement ici est tellement pourri (sans rechercher trop loin la cause)
		/// qu'il faut encore attendre même après un DoEvents sur la fermeture des fenetres
		/// </summary>
		/// <remarks>C'est un peu honteux, mais on a pas trop le choix là, ou alors je veux bien que quelqu'un m'explique autrement !!</remarks>
		public void Poireautage()
		{
			// 100 × 50 ms is about 5 s. A cancel is checked every 50 ms, so it ends the wait
			// early.
			int Sale_Chtag = 100;
			while(Sale_Chtag>0) 
			{
				Thread.Sleep(50);
				Sale_Chtag--;
				CancelCheck();
			}
		}

		/// <summary>
		/// Attend que le Win Handle ait été invoqué pour le Control ci (pour utilisation en interne, no sens/no usage en publique)
		/// </summary>
		public void WaitControlInvoke()
		{
			// InvokeRequired is also false while the handle does not exist yet, which is the case
			// this loop waits out.
			if (_InvokeCtrl!=null && !_InvokeCtrl.InvokeRequired)
			{
				int Timeout =400;	//on lance le timout à 4 secondes environ
				while( !_InvokeCtrl.IsHandleCreated && _CancelFlag==CancelExecutionFlag.NoCancelAsked)
				{
					Thread.Sleep(10);
					// The post-decrement allows 402 sleeps of 10 ms, about 4.02 s, before the
					// throw.
					if (Timeout--<0)
						throw new TimeoutException(LoadPack.Translate("La création de fenêtre pour le traitement n'a pas aboutie dans les délais impartis !"));
				}
				CancelCheck();
			}
		}

		/// <summary>
		/// Exécute un traitement en exécution normale
		/// </summary>
		public override void Execute (params object [] Donnees)
		{
			Form ParentControl=null;
			// A leading control is taken as the parent and removed from the data. For example,
			// (form, a, b) gives parent form and data {a, b}.
			if (Donnees.Length>0 && Donnees[0] is Control)
			{
				ParentControl = ((Control) Donnees[0]).FindForm();
				object [] Nulle = new object[Donnees.Length-1];
				if (Nulle.Length>0)
				{
					Array.Copy(Donnees,1,Nulle,0,Nulle.Length);
				}
				Donnees = Nulle;
			}
			Execute(ParentControl, Donnees);
		}

		/// <summary>
		/// Ajoute un travail au traitement, exécuté dans l'ordre des ajouts.
		/// </summary>
		public void Work(TraitmentEventHandler Travail)
		{
			TraitmentProc+=Travail;
		}

		/// <summary>
		/// Exécute le traitement en exécution normale, puis appelle Fin avec son erreur éventuelle.
		/// </summary>
		public void Execute(TraitmentCompleteEventHandler Fin)
		{
			TraitmentComplete+=Fin;
			Execute();
		}

		/// <summary>
		/// Execute un traitement, et ne quitte qu'une fois l'execution du traitement terminée
		/// </summary>
		/// <param name="ParentControl">Le Control parent</param>
		/// <param name="Donnees">Les données a passer</param>
		private void Execute (Form ParentControl, params object [] Donnees)
		{
			// Null or empty data leaves the previous ContextData in place.
			if (Donnees != null)
			{
				if (Donnees.Length>0)
					ContextData=Donnees;
			}
			lock(_Verrou)
			{
				OnStartExecute();
				this._InvokeCtrl=ParentControl;
				this._TraitmentThread=Thread.CurrentThread;
			}
            // Runs on the caller's thread. No timer is started, so no progress window appears.
            ThreadProc();
		}
		
		/// <summary>
		/// Relance l'execution d'un traitement de façon synchrone
		/// </summary>
		/// <param name="Window">La fenêtre</param>
		/// <param name="TimeOut">Le timeout avant Exception</param>
		public void Restart(Form Window, int TimeOut)
		{
			lock (this)
			{
				// Throws TimeoutException, without starting anything, if the previous run is still
				// going after TimeOut ms.
				this.EndExecute(TimeOut);
				this.BeginExecute(Window);
			}
		}

		/// <summary>
		/// Execute un traitement, et ne quitte qu'une fois celui ci terminé, le traitement ci n'a donc pas d'objet associé
		/// </summary>
		public override void Execute (ProgressTraitment Traitment, params object [] Donnees)
		{
			Traitment.Register(this);
			try
			{
				Execute(null, Donnees);
			}
			finally
			{
				// Unregistered even when the job throws.
				Traitment.Unregister(this);
			}
		}
		
		/// <summary>
		/// Lance le traitemnt dans un thread indépendent, en l'intégrant à l'objet de traitement courant.
		/// </summary>
		/// <param name="ParentWindow">Le VForm qui procède au traitement</param>
		/// <param name="Donnees">Les données</param>
		/// <seealso cref="Execute"/>
		public void BeginExecute(Form ParentWindow, params object [] Donnees)
		{
			lock(_Verrou)
			{
				// Restored here because the previous ThreadProc left it false.
				this._showProgress=true;
				OnStartExecute();
				if (ParentWindow != null)
				{
					Form parentForm = ParentWindow.FindForm();
					if (parentForm != null)
						if (parentForm is ObnoTor.ThemeForm && DeactiveLesSaisie)
							((ObnoTor.ThemeForm) parentForm).IncInterface(this);
				}
				if (Donnees.Length > 0)
				{
					ContextData=Donnees;
				}
				this._ProgressForm=null;
				this._InvokeCtrl=ParentWindow;
				if (_InvokeCtrl!=null)
					this._InvokeCtrl.FormClosed+=new FormClosedEventHandler(Traitment_FormClosed);
				this._TraitmentThread=new Thread(new ThreadStart (this.ThreadProc));
			}
			this._TraitmentThread.Start();
			_ManualResetEvent.WaitOne();
			// Needs a parent window. The Forms timer ticks on this thread's message loop.
			if (_quietTime != -1 && _quietTime > 0)
			{
				if (_InvokeCtrl != null)
				{
					_Timer.Tick-=new EventHandler(this.LaunchWaitWindow);
					_Timer.Tick+=new EventHandler(this.LaunchWaitWindow);
					_Timer.Interval=_quietTime;
					lock (_Timer)
						_Timer.Start();
				}
			}
		}
		
		/// <summary>
		/// Fonction permetant de terminer un traitement
		/// </summary>
		/// <remarks>Attention, attend la terminaison du traitement, bloquant donc l'interface, pour n'attendre juste que pendant un certain temps utiliser la propriété <see cref="EndExecute(int)">EndExecute(TimeOut)</see></remarks>
		public void EndExecute()
		{
			this.EndExecute(-1);
		}
		
		/// <summary>
		/// Méthode utilisée pour terminer le processus
		/// </summary>
		/// <param name="TimeOut">Durée maximum en millisecondes pendant laquelle attendre avant de sortir matériellement de l'execution.</param>
		public void EndExecute(int TimeOut)
		{
			try
			{
				// -1 waits without limit. With 0 or a negative value the loop is skipped, and it
				// throws at once if the job is still running.
				if (TimeOut != -1)
				{
					DateTime _Now = DateTime.Now;
					while(_TraitmentThread!=null && (DateTime.Now -_Now).TotalMilliseconds < TimeOut) 
					{
						Thread.Sleep(50);
						// Pumping messages lets the worker's Invoke of GraphicProc complete when
						// this is called on the UI thread; otherwise both threads would wait on
						// each other.
						System.Windows.Forms.Application.DoEvents();
					}
					// Only the wait stops; the job's thread keeps running.
					if (_TraitmentThread!=null)
						throw new System.TimeoutException();
				}
				else while(_TraitmentThread!=null)
					 {
						 Thread.Sleep(50);
						 System.Windows.Forms.Application.DoEvents();
					 }
			}
			finally
			{
				if (_InvokeCtrl != null)
				{
					Form parentForm = _InvokeCtrl.FindForm();
					if (parentForm != null)
						if (parentForm is ObnoTor.ThemeForm && DeactiveLesSaisie)
							((ObnoTor.ThemeForm) _InvokeCtrl).DecInterface(this);
				}
			}
		}
			
		/// <summary>
		/// Annulation du traitement, mais blocage de l'interface jusqu'à la fin du traitement
		/// </summary>
		public void EndCancel()
		{
			this.EndCancel(-1);
		}
		
		/// <summary>
		/// Annulation du traitement, mais blocage de l'interface jusqu'à la fin du traitement
		/// </summary>
		/// <param name="TimeOut">Durée maximum en millisecondes pendant laquelle attendre avant de sortir matériellement de l'execution.</param>
		public void EndCancel(int TimeOut)
		{
			EndExecute(TimeOut);
		}
			
		/// <summary>
		/// Lance l'annulation du traitement, par utilisateur. Et termine le traitement
		/// </summary>
		public void Cancel()
		{
			this.BeginCancel();
			this.EndCancel();
		}

		/// <summary>
		/// Appel d'annulation du processsus, mais sans attendre l'arrêt du processus ce qui rend la suite du processus impossible sans provoquer des erreurs 
		/// relativement imprévisibles. A n'utiliser qu'en de très rares cas !!!!
		/// </summary>
		public void BeginCancelUnsafe()
		{
			this.BeginCancel();
			// Executing turns false and EndExecute returns at once, even though the thread may
			// still be running.
			this._TraitmentThread=null;
		}

		/// <summary>
		/// Lance l'affichage de la fenêtre d'attente de fin de traitement si le timeout est passé (fonction déclenchée au timeout)
		/// </summary>
		private void LaunchWaitWindow (object sender, EventArgs e)
		{
			((System.Windows.Forms.Timer) sender).Stop();
			// One-shot: the timer was stopped above. The window is built only if the job is still
			// running, has no window yet and has not ended.
			VTraitmentProgressWin myProgress=null;
			lock (_Verrou)
			{
                try
                {
					if ((_TraitmentThread!=null && _ProgressForm==null && _showProgress))
					{
						//Attention, si aucune étape n'est décrite (cas impossible normallement, mais bon) alors
						// le systeme crée une étape par défaut
						if (Stats.NbSteps < 1)
						{
							Stats.AddStep(new ProgressStep(_DefaultDescTitle,_DefaultDescExplain,false));
							Stats.ChangeToStep(0,ProgressStep.StepType.Progress);
							Stats.CurrentNbMade++;
						}
						myProgress = new VTraitmentProgressWin();
						if (ProgressWindowGetVisibleEvent!=null)
							myProgress.Shown+=new EventHandler(myProgressShow_Shown);
						myProgress.Text=this._Title;
						myProgress.vProgressBox.ProcessTitle=this._Title;
						myProgress.Owner=this._InvokeCtrl;
						// Width is kept; height is fixed at 200.
						myProgress.Size = new System.Drawing.Size(myProgress.Size.Width,200);
						myProgress.vProgressBox.ProgressStats=this.Stats;
						myProgress.vProgressBox.CancelAsked+=new VProgressBoxStdEventHandler(this.vProgressBox_CancelAsked);
						// Respects a Cacher value that was set before the window existed.
						myProgress.AutoVisible=!_Cacher;
						this._ProgressForm=myProgress;
					}
                }
                catch (System.Exception err1)
                {
					logger.RensarenLogs.logs.AddEntry(logger.LogType.Warning,new System.Exception(LoadPack.Translate("Impossible de créer la fenêtre de progression"),err1));
				}
			}
			// Shown outside the lock, so CloseProgressWindow is not held up while the window
			// opens.
			try
			{
				if (myProgress != null)
					myProgress.ShowOwned();
			}
			catch (System.Exception err2)
			{
				logger.RensarenLogs.logs.AddEntry(logger.LogType.Warning,new System.Exception(LoadPack.Translate("Impossible de créer la fenêtre de progression"),err2));
			}
		}

		/// <summary>
		/// Appelé après l'affichage de la fenêtre de progression pour compléter sa configuration
		/// </summary>
		private void myProgressShow_Shown(object sender, EventArgs e)
		{
			if (ProgressWindowGetVisibleEvent != null)
				ProgressWindowGetVisibleEvent.Invoke(this,(VForm)sender);
		}

		/// <summary>
		/// Appel d'arrêt utilisateur en provenance de la fenêtre de progression
		/// </summary>
		/// <param name="Source">Le contrôle d'origine</param>
		private void vProgressBox_CancelAsked(VProgressControl Source)
		{
			this.UserCancel();
		}

		/// <summary>
		/// Initialisation du traitement synchron dans l'objet appelant
		/// </summary>
		protected virtual void OnStartExecute ()
		{
			// Called under _Verrou. Overrides should call the base method to keep the
			// one-run-at-a-time check.
			if (_TraitmentThread != null)
			{
				throw new System.Exception (LoadPack.Translate("Traitement déjà en cours!"));
			}
		}

		/// <summary>
		/// Appelé pour obtenir le traitement à effectuer
		/// </summary>
		protected virtual void OnTraitment()
		{
			// The worker part runs first. The graphic part then runs on the main window thread
			// through a synchronous Invoke, so it always starts after TraitmentProc has finished.
			if (TraitmentProcEvent != null)
			{
				TraitmentProcEvent.Invoke(this,Stats);
			}
			if (GraphicProcEvent != null)
			{
				if ((_InvokeCtrl == null)||(!_InvokeCtrl.IsDisposed))
					(WindowsManager.Manager.MainWindow).Invoke(new ReturnInvokeTraitmentProc(this.GraphicProcInvokation));
			}
		}
		
		/// <summary>
		/// Runs on the parent's UI thread, reached through the Cacher setter.
		/// </summary>
		private void _GestionCacheCache()
		{
			if (_Cacher)
			{
				if (_ProgressForm != null)
				{
					_ProgressForm.Visible=false;
				}
			}
			else
			{
				if (_ProgressForm != null)
				{
					_ProgressForm.ForceVisible();
					_ProgressForm.Visible=true;
				}
			}
		}
	}
}
