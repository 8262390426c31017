/*
 * Runs an action on its own thread so that two runs never overlap. Each Run starts a launcher
 * that, under a lock, sets Sortie, joins the previous thread and then starts a new one. Sortie
 * only stops an action that has not yet started; an action already running is never interrupted.
 */
using System.Threading;

namespace LienSGBDM
{
	public class ThreadNonReentrant
	{
        /// <summary>
        /// Demande à sortir du thread ; si bloqué sur l'action, cela ne out pas.
        /// </summary>
        public bool Sortie { 
            get { return _Sortie; } 
            set 
            {
                lock(this) { _Sortie = value; }
            }
        }
		internal Thread _Thread = null;
        /// <summary>
        /// Instance du thread.
        /// </summary>
		public Thread Thread { get { return _Thread; } }
		readonly object _MutexThread = new object();
		private bool _Sortie = false;
        private ManualResetEvent startEvent = new ManualResetEvent(false);
		public ThreadStart _PAction=null;
		public ThreadNonReentrant(ThreadStart PAction):base()
		{
            _PAction = PAction;
		}

		public void Run()
		{
			Thread tl = new Thread(Lanceur);
			tl.Start();
		}

		/// <summary>
		/// The lock serialises launchers, and the 500 ms wait lets the new thread signal that it
		/// has started before the lock is released.
		/// </summary>
		private void Lanceur()
		{
			lock(_MutexThread)
			{
				_Sortie = true;
				if (_Thread != null) _Thread.Join();
				_Sortie = false;
				
				_Thread = new Thread(new ThreadStart(TExecuteReader));
				_Thread.Name = "ExecuteReader";
				_Thread.Start();
                startEvent.WaitOne(500, false);
			}
		}

		private void TExecuteReader()
		{
            startEvent.Set();
            // The action is skipped if an exit was requested before this thread got to run it.
            if (!_Sortie && _PAction != null) _PAction();
		}
	}
}
