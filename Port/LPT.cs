using System;
using System.Collections.Generic;
using Port.OpenPort;
using logger;

namespace Port
{
    /// <summary>
    /// Instances naming the same port share one handle through the static _OpenPort table and a use
    /// count.
    /// </summary>
    public class LPT : xPort, IPort
    {
        /// <summary>
        /// Entered in Open and released in Close (or by Open itself when the open fails), so each
        /// successful Open needs a matching Close on the same thread; Close releases it only when
        /// the calling thread holds it.
        /// </summary>
        private readonly object _Mutex = new object();
        /// <summary>
        /// Mutex des Gestions de connection
        /// </summary>
        private static readonly object _MutexOpen = new object();
        // config du port LPT
        private TOptionLPT _OptionLPT = null;

        /// <summary>donnée relative au port
        /// 
        /// </summary>
        public TOptionLPT OptionLPT
        {
            get
            {
                return _OptionLPT;
            }
            // Goes through InitPort, which throws for anything but an LPT option.
            set
            {
                _OptionLPT = value;
                this.InitPort(_OptionLPT);
            }
        }


        /// <summary>
        ///  Handle quand une erreur survient sur le port
        /// </summary>
        public event EventHandler<ErreurPortEventArgs> ErreurPortEventHandler;
        // recu de donnée
        /// <summary>
        /// Handle en cas de reception de donnée
        /// </summary>
        public event EventHandler<DataReceivedPortEventArgs> DataReceivedPortEventHandler;
        // Handle quand les pins changent
        /// <summary>
        /// Handle en cas de changement de pins
        /// </summary>
        public event EventHandler<PinChangedEventArgs> PinChangedEventHandler;

        // Gestion du port lib sur demande lecture ecriture fermeture
        private static Dictionary<string, GestionPort> _OpenPort = new Dictionary<string, GestionPort>();

        /// <summary>
        /// Gestion de port parallele LPT
        /// </summary>
        public LPT() : base()
        {
            #region initialisation des event null ???
            // changement des pins, on genere l'evenement manuellement

            if (PinChangedEventHandler != null) PinChangedEventHandler(null, new PinChangedEventArgs(null));
            // une erreur c'est produite, on genere l'evenement manuellement
            if (ErreurPortEventHandler != null) ErreurPortEventHandler(null, new ErreurPortEventArgs(null));
            // donnée recu, on genere l'evenement manuellement
            if (DataReceivedPortEventHandler != null) DataReceivedPortEventHandler(null, new DataReceivedPortEventArgs(null));
            #endregion initialisation des event null ???
        }

        public LPT(TOptionLPT OptionLPT)
            : this()
        {
            // Assigned through the property so the option is checked.
            this.OptionLPT = OptionLPT;
        }

        /// <summary>
        /// Initialisation du dialogue sur un port LPT
        /// </summary>
        /// <param name="OptionPort">Option du port LPT , du dialogue</param>
        public void InitPort(TOptionPort OptionPort)
        {
            // Accepts only a TOptionLPT whose TypeDePort is LPT; the error carries this runtime
            // class name.
            if (OptionPort is TOptionLPT && ((OptionPort as TOptionLPT).TypeDePort == TypeDePort.LPT))
            {
                // on envoi les parametres de connection au LPT
                _OptionLPT = OptionPort as TOptionLPT;
                return;
            }
            else
            {
                throw new UEG_Exception(16777262, new object[] { this.GetType().Name });
            }
        }
        /// <summary>
        /// ouvre un port parallele de dialogue 
        /// </summary>
        private void _Open()
        {

            // on verifie que le port est disponible
            if (Open(_OptionLPT.PortName) == false)
            {
                // A failed open raises instead of returning false.
                throw new UEG_Exception(16777275);
            }
        }

        public virtual void Open()
        {
            // Monitor is reentrant, so nested Opens on one thread succeed but each needs its own
            // Close.
            System.Threading.Monitor.Enter(_Mutex);
            try
            {
            // On verifie qu'il n'y a pas des connection ouverture existante il faut juste attendre que la connection revient
            lock (_MutexOpen)
            {
                // Pour les connection existante
                if (_OpenPort.ContainsKey(_OptionLPT.PortName))
                {
                    // Si il y a une connection ouverture
                    if (_OpenPort[_OptionLPT.PortName].Cpt > 0)
                    {
                        // Adopt the shared DonneePort so this instance writes through the same
                        // handle and sees the same _Open flag.
                        _DonneePort = _OpenPort[_OptionLPT.PortName].Donneeport;
                        // Si le port est fermee, on le reouvre
                        if (!_OpenPort[_OptionLPT.PortName].Donneeport._Open)
                            _Open();
                        // Counted only after any reopen succeeds; if _Open throws, the count is
                        // left unchanged.
                        _OpenPort[_OptionLPT.PortName].Cpt++;
                    }
                    else // il y a demande ouverture, mais il n'y a pas existant
                    {
                        // The entry survives after its count reaches 0; reusing its DonneePort
                        // keeps one object per port name.
                        _DonneePort = _OpenPort[_OptionLPT.PortName].Donneeport;
                        _Open();
                        // Set to 1 rather than incremented, so a count driven below zero by extra
                        // Close calls starts over.
                        _OpenPort[_OptionLPT.PortName].Cpt = 1;
                    }
                }
                else // il n'y a pas existante ouverture, on la creer
                {
                    // Opened before the entry is created, so a failed open leaves no entry.
                    _Open();
                    GestionPort Nouveau = new GestionPort();
                    Nouveau.Cpt = 1;
                    Nouveau.Donneeport = _DonneePort;
                    _OpenPort.Add(_OptionLPT.PortName, Nouveau);
                }
            }
            }
            catch
            {
                System.Threading.Monitor.Exit(_Mutex);
                throw;
            }
        }

        // Permet de gerer la vraie fermeture que si tous sont fermees
        public override void Close()
        {
            try
            {
                lock (_MutexOpen)
                {
                    if (_OpenPort.ContainsKey(_OptionLPT.PortName))
                    {
                        // The handle is really closed only when the count reaches 0; the entry
                        // stays in the table.
                        _OpenPort[_OptionLPT.PortName].Cpt--;
                        if (_OpenPort[_OptionLPT.PortName].Cpt <= 0 && _OpenPort[_OptionLPT.PortName].Donneeport._Open)
                            base.Close();
                    }
                    else
                    {
                        // An instance that never registered closes its own handle directly.
                        if (IsOpen)
                        {
                            base.Close();
                        }
                    }
                }
            }
            finally
            {
                if (System.Threading.Monitor.IsEntered(_Mutex))
                    System.Threading.Monitor.Exit(_Mutex);
            }
        }

        public override void Flush()
        {
            // Close before Open keeps the monitor balanced. With two users the count goes 2, 1, 2
            // and the handle is not reopened.
            Close();
            Open();
        }

        // permet de retourner le nombre max d'octets en entree (controle du debordement)
        public virtual int ReceivedBytesThreshold() { return 0; }
        // permet de verifier que le port est capable de receptionner sans debordement avant d'ecrire
        public virtual bool ControlWrite() { return false; }

        /// <summary>
        /// Has no effect on this port.
        /// </summary>
        public void Timeout(int value){}

        /// <summary>
        /// Shared state for one port name: Cpt is the number of users currently holding it open.
        /// </summary>
        private class GestionPort
        {
            public Port.OpenPort.xPort.DonneePort Donneeport = null;
            public int Cpt = 0;
        }
    }
}
