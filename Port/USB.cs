/*
 * Opens a USB printer as a port: the DiversUSB name of a TOptionUSB is resolved to a device path
 * through the Windows registry, and that path is handed to the xPort base. Instances resolving to
 * the same path share one xPort.DonneePort through a static table with a reference count. The
 * first Open opens the device, and the device is closed only when the count drops to zero. A
 * static lock guards the shared tables; a per-instance lock is taken by Open and kept until Close.
 * An option must be set, through the constructor or OptionUSB, before Open, which reads
 * _OptionUSB.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Forms;

using Microsoft.Win32;

using TemplateObjet;

using Port.OpenPort;

namespace Port
{
    /// <summary>
    /// Interface port USB Classe grande vitesse
    /// </summary>
    public class USB : xPort, IPort
    {
        #region Champs privates

        /// <summary>
        /// This lock belongs to the instance. Close releases it only when the calling thread holds
        /// it.
        /// </summary>
        readonly object _Mutex = new object();

        /// <summary>
        /// Option de parametrage du port
        /// </summary>
        private TOptionUSB _OptionUSB = null;

        /// <summary>
        /// Chemin du port utilisé lors de la dernière ouverture
        /// </summary>
        private string _NomPort = null;

        #endregion

        #region Constructeur / Destructeur

        /// <summary>
        /// Constructeur de la classe USB
        /// </summary>
        public USB() : base()
        {
            // permet de supprimer des warning (de variable non utilisés)
            if (PinChangedEventHandler != null) PinChangedEventHandler(null, new PinChangedEventArgs(null));
            if (ErreurPortEventHandler != null) ErreurPortEventHandler(null, new ErreurPortEventArgs(null));
            if (DataReceivedPortEventHandler != null) DataReceivedPortEventHandler(null, new DataReceivedPortEventArgs(null));
        }

        /// <summary>
        /// Assigning through the OptionUSB property runs InitPort, so an option of the wrong kind
        /// throws here rather than at Open.
        /// </summary>
        public USB(TOptionUSB OptionUSB)
            : this()
        {
            this.OptionUSB = OptionUSB;
        }
        #endregion

        #region Méthodes publics

        /// <summary>
        /// Affectation des paramètres
        /// </summary>
        public void InitPort(TOptionPort OptionPort)
        {
            // Both tests must pass: the object must be a TOptionUSB and its TypeDePort must be
            // USB. A null option fails the is test and throws too.
            if ((OptionPort is TOptionUSB) && (OptionPort.TypeDePort == TypeDePort.USB))
                _OptionUSB = OptionPort as TOptionUSB;
            else
                throw new logger.UEG_Exception(16777262, GetType().Name);
        }

        /// <summary>
        /// Declared for IPort; within this class only the constructor refers to them.
        /// </summary>
        public event EventHandler<ErreurPortEventArgs> ErreurPortEventHandler;
        public event EventHandler<DataReceivedPortEventArgs> DataReceivedPortEventHandler;
        public event EventHandler<PinChangedEventArgs> PinChangedEventHandler;

        #endregion

        #region Méthodes static

        /// <summary>
        /// Shared by all instances: maps a device path to its port data and to the number of
        /// instances that hold it open.
        /// </summary>
        static private Dictionary<string, GestionPort> _OpenPort = new Dictionary<string, GestionPort>();

        /// <summary>
        /// Guards _OpenPort and _NomPortUSB. Open takes it after the instance lock; Close takes
        /// only this lock.
        /// </summary>
        static private readonly object _MutexOpen = new object();

        /// <summary>
        /// Maps a DiversUSB name to the path last opened for it. Open falls back to this path when
        /// the registry lookup returns "".
        /// </summary>
        static private Dictionary<string, string> _NomPortUSB = new Dictionary<string, string>();

        /// <summary>
        /// One entry per path. Close decrements Cpt, and unmatched Close calls can push it below
        /// zero.
        /// </summary>
        private class GestionPort
        {
            public xPort.DonneePort Donneeport = null;
            public int Cpt = 0;
        }

        #endregion

        public TOptionUSB OptionUSB
        {
            set
            {
                _OptionUSB = value;
                InitPort(_OptionUSB);
            }
            get { return _OptionUSB; }
        }

        /// <summary>
        /// Resolves the path from the registry on its own and opens it through the base
        /// Open(string). A false result becomes a UEG_Exception.
        /// </summary>
        private void _Open()
        {
            string lPort = NamePort(_OptionUSB.DiversUSB);
            if (!Open(lPort))
            {
                throw new logger.UEG_Exception(16777275);
            }
        }

        /// <summary>
        /// Ouverture du port.
        /// </summary>
        public virtual void Open()
        {
            // The path is resolved from the registry on every call. If a device is no longer
            // reported available, the result is "" and the path last opened for the same name is used.
            string lPort = NamePort(_OptionUSB.DiversUSB);
            // The instance lock stays held after a successful Open until Close, so another thread
            // calling Open on this instance waits; Monitor is reentrant for the same thread. If
            // any step throws, the catch releases the instance lock before rethrowing. The static
            // lock is released in every case.
            Monitor.Enter(_Mutex);
            try
            {
                Monitor.Enter(_MutexOpen);
                if ((lPort == "") && _NomPortUSB.ContainsKey(_OptionUSB.DiversUSB)) lPort = _NomPortUSB[_OptionUSB.DiversUSB];
                // Example: instances A and B resolve to path P. A finds no entry, opens P and adds
                // it with count 1. B finds count 1, reuses A's port data and raises the count to
                // 2. Closing A leaves 1 and the port open; closing B reaches 0 and closes it.
                if (_OpenPort.ContainsKey(lPort))
                {
                    if (_OpenPort[lPort].Cpt > 0)
                    {
                        _DonneePort = _OpenPort[lPort].Donneeport;
                        // The count can be positive while the shared data is flagged closed, so
                        // the port is reopened before it is counted.
                        if (!_OpenPort[lPort].Donneeport._Open) _Open();
                        _OpenPort[lPort].Cpt++;
                    }
                    else
                    {
                        // A count at or below zero revives the entry with its existing data and
                        // restarts the count at 1, which also absorbs a negative count.
                        _DonneePort = _OpenPort[lPort].Donneeport;
                        _Open();
                        _OpenPort[lPort].Cpt = 1;
                    }
                }
                else
                {
                    // The entry records the _DonneePort this instance holds after _Open. If _Open
                    // throws, no entry is added.
                    _Open();
                    GestionPort l = new GestionPort();
                    l.Cpt = 1;
                    l.Donneeport = _DonneePort;
                    _OpenPort.Add(lPort, l);
                }
                // Close uses _NomPort, so it decrements the same entry even if the registry
                // changes later.
                _NomPort = lPort;
                _NomPortUSB[_OptionUSB.DiversUSB] = lPort;
            }
            catch { Monitor.Exit(_Mutex); throw; }
            finally { Monitor.Exit(_MutexOpen); }
        }

        /// <summary>
        /// Ferme le port.
        /// </summary>
        public override void Close()
        {
            // Without a prior Open, the path is resolved from the registry, which may return "".
            string lPort = (_NomPort != null) ? _NomPort : NamePort(_OptionUSB.DiversUSB);
            try
            {
                bool locked = false;
                try
                {
                    // The ref flag is set only once the lock is taken, so the finally never exits
                    // a lock this thread does not hold.
                    Monitor.Enter(_MutexOpen, ref locked);
                    if (_OpenPort.ContainsKey(lPort))
                    {
                        // The base Close runs only for the last user, and only while the shared
                        // data is still marked open, so repeated Close calls do not close the port
                        // twice.
                        _OpenPort[lPort].Cpt--;
                        if ((_OpenPort[lPort].Cpt <= 0) && (_OpenPort[lPort].Donneeport._Open)) base.Close();
                    }
                    else
                    {
                        // A path not registered by Open is closed directly, if this instance
                        // reports itself open.
                        if (IsOpen == true)
                        {
                            base.Close();
                        }
                    }
                }
                finally
                {
                    if (locked)
                        Monitor.Exit(_MutexOpen);
                }
            }
            finally { if (Monitor.IsEntered(_Mutex)) Monitor.Exit(_Mutex); }
        }

        /// <summary>
        /// Indique le nom du port à utiliser.
        /// </summary>
        /// <returns>
        /// Nom du port.
        /// </returns>
        /// <param name="DriversUSB">Nom types d'imprimante USB</param>
        public static string NamePort(string DriversUSB)
        {
            // USBPRINT ne semble apparaitre que si le fichier inf est celui de windows
            #region Recherche du port USBPRINT
            List<string> ListPrinterUSB = new List<string>();
            // First phase: collects the USBPRINT instance key names whose DeviceDesc equals
            // DriversUSB exactly. The second phase matches these names against the ParentIdPrefix
            // of USB devices.
            RegistryKey regKeyEnumUSBPRINT = null;
            try
            {
                regKeyEnumUSBPRINT = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\USBPRINT");
                if (regKeyEnumUSBPRINT != null)
                {
                    foreach (string sKeyPrinter in regKeyEnumUSBPRINT.GetSubKeyNames())
                    {
                        RegistryKey regSubKeyPrinter = null;
                        try
                        {
                            regSubKeyPrinter = regKeyEnumUSBPRINT.OpenSubKey(sKeyPrinter);
                            foreach (string sKeyPrinter2 in regSubKeyPrinter.GetSubKeyNames())
                            {
                                RegistryKey regSubKeyPrinter2 = null;
                                try
                                {
                                    regSubKeyPrinter2 = regSubKeyPrinter.OpenSubKey(sKeyPrinter2);
                                    string DeviceDesc = "";
                                    try { DeviceDesc = (string)regSubKeyPrinter2.GetValue("DeviceDesc", ""); } catch { }
                                    if ((DeviceDesc == DriversUSB) && (ListPrinterUSB.IndexOf(sKeyPrinter2) < 0))
                                        ListPrinterUSB.Add(sKeyPrinter2);
                                }
                                finally { if (regSubKeyPrinter2 != null) regSubKeyPrinter2.Close(); }
                            } 
                        }
                        finally { if (regSubKeyPrinter != null) regSubKeyPrinter.Close(); }
                    }
                }
            }
            finally { if (regKeyEnumUSBPRINT != null) regKeyEnumUSBPRINT.Close(); }
            #endregion

            // USB semble apparaitre dans tous les cas
            #region Recherche du port USB gérant USBPRINT
            List<string> ListPortUSB = new List<string>();
            RegistryKey regKeyEnumUSB = null;
            try
            {
                // Second phase: for each device under Enum\USB served by usbprint (case ignored),
                // builds candidate paths of the form \\.\ followed by SymbolicName without its
                // first four characters.
                regKeyEnumUSB = Registry.LocalMachine.OpenSubKey("SYSTEM\\CurrentControlSet\\Enum\\USB");
                if (regKeyEnumUSB != null)
                {
                    foreach (string sKey in regKeyEnumUSB.GetSubKeyNames())
                    {
                        RegistryKey regSubKey = null;
                        try
                        {
                            regSubKey = regKeyEnumUSB.OpenSubKey(sKey);
                            foreach (string sKey2 in regSubKey.GetSubKeyNames())
                            {
                                RegistryKey regSubKey2 = null;
                                try
                                {
                                    regSubKey2 = regSubKey.OpenSubKey(sKey2);
                                    string Service = "";
                                    try { Service = (string)regSubKey2.GetValue("Service", ""); } catch { }
                                    if (Service.ToLower() == "usbprint")
                                    {
                                        string ParentIdPrefix = "";
                                        try { ParentIdPrefix = (string)regSubKey2.GetValue("ParentIdPrefix", ""); } catch { }
                                        // With a ParentIdPrefix, the device becomes a candidate
                                        // when a collected name begins with it. The break stops
                                        // after the first such name, so this loop adds at most one
                                        // path per device.
                                        if (ParentIdPrefix != "")
                                        {
                                            foreach (string p in ListPrinterUSB)
                                            {
                                                if (p.IndexOf(ParentIdPrefix) == 0)
                                                {
                                                    RegistryKey regDeviceParameters = null;
                                                    try
                                                    {
                                                        regDeviceParameters = regSubKey2.OpenSubKey("Device Parameters");
                                                        string SymbolicName = "";
                                                        try { SymbolicName = (string)regDeviceParameters.GetValue("SymbolicName", ""); } catch { }
                                                        if (SymbolicName != "")
                                                            ListPortUSB.Add("\\\\.\\" + SymbolicName.Substring(4));
                                                    }
                                                    finally { if (regDeviceParameters != null) regDeviceParameters.Close(); }
                                                    break;
                                                }
                                            }

                                            RegistryKey regDeviceParameters2 = null;
                                            try
                                            {
                                                regDeviceParameters2 = regSubKey2.OpenSubKey("Device Parameters");
                                                string SymbolicName2 = "";
                                                try { SymbolicName2 = (string)regDeviceParameters2.GetValue("SymbolicName", ""); } catch { }
                                                if (SymbolicName2 != "")
                                                {
                                                    // Separately, a DriversUSB that is itself a device
                                                    // path matches when the SymbolicName minus its first
                                                    // four characters equals it exactly. Here the name
                                                    // is not cut at '}'.
                                                    if (SymbolicName2.Substring(4) == DriversUSB)
                                                            ListPortUSB.Add("\\\\.\\" + SymbolicName2.Substring(4));
                                                }
                                            }
                                            finally { if (regDeviceParameters2 != null) regDeviceParameters2.Close(); }

                                            // Added after the loop, so it only affects later
                                            // devices, whose ParentIdPrefix may then match this
                                            // key name.
                                            ListPrinterUSB.Add(sKey2);
                                        }
                                        else
                                        {
                                            RegistryKey regDeviceParameters2 = null;
                                            try
                                            {
                                                regDeviceParameters2 = regSubKey2.OpenSubKey("Device Parameters");
                                                string SymbolicName2 = "";
                                                try { SymbolicName2 = (string)regDeviceParameters2.GetValue("SymbolicName", ""); } catch { }
                                                if (SymbolicName2 != "")
                                                {
                                                    // Without a ParentIdPrefix, the name is cut after
                                                    // its first '}' before comparing. This is the form
                                                    // ListeDriverUSB lists, so a path chosen in the
                                                    // dialog is found here.
                                                    string[] sSplitSymbolicName2 = SymbolicName2.Split(new char[] {'}'});
                                                    SymbolicName2 = sSplitSymbolicName2[0]+"}";
                                                    if (SymbolicName2.Substring(4) == DriversUSB)
                                                            ListPortUSB.Add("\\\\.\\" + SymbolicName2.Substring(4));
                                                }
                                            }
                                            finally { if (regDeviceParameters2 != null) regDeviceParameters2.Close(); }
                                        }
                                    }
                                }
                                finally { if (regSubKey2 != null) regSubKey2.Close(); }
                            }
                        }
                        finally { if (regSubKey != null) regSubKey.Close(); }
                    }
                }
            }
            finally { if(regKeyEnumUSB != null) regKeyEnumUSB.Close(); }
            #endregion

            // Third phase: candidates are tried in the order found. Each is cut after its first
            // '}'; a candidate with no '}' becomes "" because IndexOf returns -1. The first
            // candidate IsPortAvailable reports available is returned.
            foreach (string ListeDeport in ListPortUSB)
            {
                string FPORT = ListeDeport;
                FPORT = FPORT.Substring(0, FPORT.IndexOf('}') + 1);

                if (xPort.IsPortAvailable(FPORT) == PortStatus.available)
                    return FPORT;
            }

            // With no available match, Open replaces "" with the last path recorded for this name,
            // if there is one.
            return "";
        }

        /// <summary>
        /// Fixed IPort answers: ReceivedBytesThreshold returns 0 and ControlWrite returns false,
        /// whatever the device.
        /// </summary>
        public virtual int ReceivedBytesThreshold()
        {
            return 0;
        }

        public virtual bool ControlWrite()
        {
            return false;
        }

        public void Timeout(int value)
        {
        }
    }
}
