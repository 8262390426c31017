using System;
using System.Collections.Generic;
using System.Threading;

namespace SetupRensaren.Utilitaire {
	/// <summary>
	/// Cette classe peut gérer un qui ne peux pas être gérer préalablement avec une barre de progression (ou 
	/// en utilisant en indéterminé ou en ne la donnant pas tout de suite. Elle démarre une thread et laise 
	/// en attente la fenêtre d'affichage avec juste le message d'attente et le bouton d'annulation.
	/// Le thread "parent" peut être celui d'une requete Postgre, d'une installation ou d'un F.T.P.
	/// Le thread "enfant" géré par cette classe permet d'intercepter une méthode et de mettre à jour le message
	/// en cours pour indiquer plusieurs phases de présence de la machine. Il permet également n'avoir qu'un seul bouton
	/// d'annulation pour l'ensemble des traitements gérés dans la phase globale sans avoir des bouton Cancel multiple.
	/// </summary>
	public class Traitment {
		#region Delegate
		public delegate void TraitementProcEventHandler(Traitment Source);
		public delegate void TraitementProcEventErrorHandler(Traitment Source, Exception ex);
		#endregion Delegate

		#region Publics variables
		public object ContextData = null;
		public int nb_step = 1;
		public int current_step = 1;
		public int nb_records = 1;
		public int nb_rec_done = 0;
		public CancelException.TypeCancel CancelType = CancelException.TypeCancel.None;

		public int Percent_done {
			get {
				if (nb_records == 0 || nb_step == 0)
					return 100;
				else {
					return (int) (100f * ((current_step - 1) * nb_records + nb_rec_done) / (nb_step * nb_records));
				}
			}
		}

		public ProgressBar pb = new ProgressBar();
		#endregion Publics variables

		#region Privates variables
		private EventHandler _canceling = null;

		private System.Windows.Forms.Form ParentForm = null;
		private Exception _FinalException = null;
		private Mutex _protectRegistered = new Mutex();
		private List<Traitment> _RegisteredTraitments = null;
		#endregion Privates Variables

		#region Events
		public event TraitementProcEventHandler TraitementProc = null;
		public event TraitementProcEventErrorHandler TraitementComplete = null;
		public event EventHandler Canceling {
			add {
				EventHandler handler;
				EventHandler new_handler;
				do {
					// On copie l'ancienne valeur avant modification
					handler = _canceling;
					new_handler = (EventHandler)Delegate.Combine(handler, value);
					// On effectue la modification dans une zone thread-safe
				} while (Interlocked.CompareExchange(ref _canceling, new_handler, handler) != handler);
			}
			remove {
				EventHandler handler;
				EventHandler new_handler;
				do {
					// On copie l'ancienne valeur avant modification
					handler = _canceling;
					new_handler = (EventHandler)Delegate.Remove(handler, value);
					// On effectue la modification dans une zone thread-safe
				} while (Interlocked.CompareExchange(ref _canceling, new_handler, handler) != handler);
			}
		}
		#endregion Events

		#region Constructors
		public Traitment() {
			pb.Cancel += new EventHandler(pb_Cancel);
		}
		#endregion Constructors

		#region Methodes
		protected virtual void OnCancel() {
			if (_canceling != null)
			    _canceling(this, EventArgs.Empty);
		}

		private void pb_Cancel(object sender, EventArgs e) {
			Cancel();
		}

		protected Exception exc_to_propagate = null;

		/// <summary>
		/// Lance l'execution dans un thread parallèle
		/// </summary>
		public void BeginExecute(System.Windows.Forms.Form ParentForm) {
			this.ParentForm = ParentForm;
			Thread my_thread = new Thread(ThreadProc);
			my_thread.Start();
		}

		private const int _CancelableThreesold = 1000;

		/// <summary>
		/// Simule un mutex->WaitOne qui peut être cancelé
		/// </summary>
		public void CancelableWaitOne(System.Threading.WaitHandle MutexToWaitFrom) {
			while (!MutexToWaitFrom.WaitOne(_CancelableThreesold, false)) {
				this.CancelCheck();
			}
		}

		/// <summary>
		/// Simule un mutex->WaitOne qui peut être cancelé
		/// </summary>
		public bool CancelableWaitOne(System.Threading.WaitHandle MutexToWaitFrom, int TimeOut) {
			int curTime = 0;
			do {
				if (MutexToWaitFrom.WaitOne(_CancelableThreesold, false))
					return true;
				this.CancelCheck();
				curTime += _CancelableThreesold;
			} while (TimeOut == -1 || curTime < TimeOut);
			return false;
		}

		/// <summary>
		/// Simule un Thread.Sleep qui peut être cancelé
		/// </summary>
		public void CancelableSleep(int TimeToSleep) {
			int slept = 0;
			int MpSeconds = 250;
			if (TimeToSleep < MpSeconds)
				MpSeconds = TimeToSleep;
			while (slept < TimeToSleep) {
				System.Threading.Thread.Sleep(MpSeconds);
				CancelCheck();
				slept += MpSeconds;
			}
		}

		/// <summary>
		/// Lance l'execution dans le même thread que l'applicatif
		/// </summary>
		public void Execute() {
			this.ThreadProc();
			if (_FinalException != null)
				throw _FinalException;
		}

		/// <summary>
		/// Lance un execption si une annunulation a été demandée pour un traitement. Généralement utilisé dans une fonction/procédure intercepté par "TraitementProc".
		/// </summary>
		public void CancelCheck() {
			if (CancelType != CancelException.TypeCancel.None)
				throw new CancelException(this.CancelType);
		}

		/// <summary>
		/// Demande l'interruption du travail. Ne peut pas cancelé friement les autres thread.
		/// La réalisation du Cancel est laissé au soin du programmeur utilisant cette classe (CancelCheck).
		/// On peut "hooker" cette classe pour :
		///  - Cancel les requetes SQL
		///  - Cancel les transferts
		/// </summary>
		virtual public void Cancel() {
			Cancel(CancelException.TypeCancel.User);
		}

		/// <summary>
		/// Demande l'interruption du travail. Ne peut pas cancelé friement les autres thread.
		/// La réalisation du Cancel est laissé au soin du programmeur utilisant cette classe (CancelCheck).
		/// On peut "hooker" cette classe pour :
		///  - Cancel les requetes SQL
		///  - Cancel les transferts
		/// </summary>
		virtual public void Cancel(CancelException.TypeCancel Type) {
			try {
				_protectRegistered.WaitOne();
				// Cancel les traitements enfants
				if (_RegisteredTraitments != null) {
					foreach (Traitment RegisteredTraitment in _RegisteredTraitments) RegisteredTraitment.Cancel(Type);
				}
				OnCancel();
			}
			finally {
				_protectRegistered.ReleaseMutex();
				CancelType = Type;
			}
		}
		virtual public void SystemCancel() {
			Cancel(CancelException.TypeCancel.System);
		}

		/// <summary>
		/// Lance l'execution dans le même thread que l'applicatif, avec message d'attente utilisateur. Rattaché à la fenêtre "Parent"
		/// </summary>
		virtual public void ExecuteAndWait(System.Windows.Forms.Form ParentForm) {
			this.ParentForm = ParentForm;
			if (this.ParentForm is SetupWindow)
				((SetupWindow)ParentForm).StartWorking(pb);
			Thread my_thread = new Thread(ThreadProc);
			my_thread.Start();
			while (my_thread.IsAlive) {
				System.Windows.Forms.Application.DoEvents();
			}
			System.Windows.Forms.Application.DoEvents();
			if (this.ParentForm is SetupWindow)
				((SetupWindow)ParentForm).StopWorking();
			if (_FinalException != null)
				throw _FinalException;
		}

		/// <summary>
		/// Enregistre un traitement fils dans le traitement courant. Permet d'utiliser un bouton "Cancel" unique pour 
		/// l'ensemble des traitements et leurs fils.
		/// </summary>
		/// <param name="Traitment">Le traitement qui devient le fils</param>
		public void Register(Traitment Traitment) {
			if (Traitment == this || Traitment == null)
                throw new ArgumentException(Utils.Translate("Impossible d'enregistrer le traitement fils : il s'agit de lui-même ou d'un traitement non valide !"));
			// On attend une éventuelle demande de cancel qui aurait validé une phase inconsistante
			this.CancelCheck();
			try {
				_protectRegistered.WaitOne();
				if (_RegisteredTraitments == null)
					_RegisteredTraitments = new List<Traitment>();
				if (!_RegisteredTraitments.Contains(Traitment))
					_RegisteredTraitments.Add(Traitment);
			}
			finally {
				_protectRegistered.ReleaseMutex();
			}
		}

		/// <summary>
		/// Enlève un traitement de la liste des traitements fils.
		/// </summary>
		/// <param name="Traitment">Le traitement fils qui doit être enlevé</param>
		public void Unregister(Traitment Traitment) {
			try {
				_protectRegistered.WaitOne();
				if (_RegisteredTraitments != null)
					_RegisteredTraitments.Remove(Traitment);
			}
			finally {
				_protectRegistered.ReleaseMutex();
			}
		}
		#endregion Methodes

		#region Private Methodes
		private void ThreadProc() {
			CancelType = CancelException.TypeCancel.None;
			try {
				exc_to_propagate = null;
				if (this.TraitementProc != null)
					TraitementProc(this);
			}
			catch (Exception ex) {
				exc_to_propagate = ex;
			}
			if (ParentForm != null)
				ParentForm.BeginInvoke(new ThreadStart(ThreadEnd));
			else
				ThreadEnd();
		}

		private void ThreadEnd() {
			try {
				_FinalException = null;
				if (TraitementComplete != null)
					TraitementComplete(this, exc_to_propagate);
				else if (exc_to_propagate != null)
					throw exc_to_propagate;
			}
			catch (Exception ex) {
				_FinalException = ex;
			}
		}
		#endregion Private Methodes

		#region CancelException
		public class CancelException : Exception {
			public enum TypeCancel { None, System, User }

			public readonly TypeCancel Type = TypeCancel.User;

			public CancelException(TypeCancel Type)
				: base(_AffectType(Type)) {
				this.Type = Type;
			}

			private static string _AffectType(TypeCancel Type) {
				switch (Type) {
					case TypeCancel.None:
                        return Utils.Translate("Pas d'annulation");
                    case TypeCancel.User:
                        return Utils.Translate("L'opération a été annulée suite à une demande de l'utilisateur");
                    case TypeCancel.System:
                        return Utils.Translate("L'opération a été annulée par le système");
					default:
						return Utils.Translate("L'opération a été annulée");
				}
			}
		}
		#endregion CancelException
	}
}
