using System;
using System.IO.Ports;
using System.Collections.Generic;

namespace Port
{
  // -------------------------------------------------------------------
  /// <summary>
  /// Gère le port série (COM)
  /// </summary>
  // -------------------------------------------------------------------
  public class RS232 : IPort
  {
		#region Variables privées
    /// <summary>
    /// Held from Open until Close, in separate calls, so an instance stays locked between them and
    /// Close must run on the thread that opened it.
    /// </summary>
    private readonly object _Mutex = new object();

    private SerialPort _SerialPort = new SerialPort();
    private TOptionRS232 _OptionRS232 = null;
    /// <summary>
    /// Static lock that guards the shared table of open ports across all instances.
    /// </summary>
    private static readonly object _MutexOpen = new object();
    /// <summary>
    /// Keyed by port name; Cpt counts how many users hold the shared SerialPort, so the real port
    /// closes only when the last one leaves.
    /// </summary>
    private static Dictionary<string, GestionPort> _OpenPort = new Dictionary<string,GestionPort>();
    /// <summary>
    /// Set once the DSR line has changed at least once; before that ControlWrite ignores DSR, for
    /// printers that never drive it.
    /// </summary>
    private bool _TestDsr = false;
		#endregion

		#region Evenements
    public event EventHandler<ErreurPortEventArgs> ErreurPortEventHandler;
    public event EventHandler<DataReceivedPortEventArgs> DataReceivedPortEventHandler;
    public event EventHandler<PinChangedEventArgs> PinChangedEventHandler;
		#endregion
		
		#region Propriétés
    /// <summary>
    /// Le port série
    /// </summary>
    public SerialPort SerialPort
    {
      get { return _SerialPort; }
    }

    /// <summary>
    /// Voir _OptionRS232
    /// </summary>
    public TOptionRS232 OptionRS232 
    { 
      get { return _OptionRS232;} 
      set 
      { 
        _OptionRS232 = value; 
        // Setting options reconfigures the port at once, and throws if the object is not RS232
        // options.
        InitPort(_OptionRS232);  
      } 
    }
		#endregion
  
		#region Classe imbriquée
    // -------------------------------------------------------------------
    /// <summary>
    /// Classe pour gerer l'ouverture des com
    /// </summary>
    // -------------------------------------------------------------------
    private class GestionPort
    {
      public SerialPort SerialPort = null;
      public int Cpt = 0;
    }
		#endregion

		#region Constructeurs
    public RS232()
    {
      // Raises DataReceived on every single byte received.
      _SerialPort.ReceivedBytesThreshold = 1;
    }

    /// <summary>
    /// Constructeur<br/>
    /// Voir le constructeur sans argument
    /// </summary>
    /// <param name="OptionRS232">Voir _OptionRS232</param>
    public RS232(TOptionRS232 OptionRS232) : this()
    {
      this.OptionRS232 = OptionRS232;
    }
		#endregion

		#region Méthodes
    // --------------------------------------------------------
    /// <summary>
    /// Surveille les changements de signal externe
    /// </summary>
    // --------------------------------------------------------
    void _SerialPort_PinChanged(object sender, SerialPinChangedEventArgs e)
    {
      if (PinChangedEventHandler != null) PinChangedEventHandler(sender, new PinChangedEventArgs(e.EventType));

      // From now on a low DSR makes ControlWrite report the printer unavailable.
      if (e.EventType == SerialPinChange.DsrChanged) _TestDsr = true;
    }

    // --------------------------------------------------------
    /// <summary>
    /// Surveille les erreurs du port
    /// </summary>
    // --------------------------------------------------------
    void _SerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
    {
      if (ErreurPortEventHandler != null) ErreurPortEventHandler(sender, new ErreurPortEventArgs(e.EventType));
    }

    // --------------------------------------------------------
    /// <summary>
    /// Surveille l'arrivé d'une donnée
    /// </summary>
    // --------------------------------------------------------
    void _SerialPort_DataReceived(object sender, SerialDataReceivedEventArgs e)
    {
      if (DataReceivedPortEventHandler != null) DataReceivedPortEventHandler(sender, new DataReceivedPortEventArgs(e.EventType));
    }

    // --------------------------------------------------------
    /// <summary>
    /// Initialise le port RS232
    /// </summary>
    /// <param name="OptionPort">L'option utilisé pour initaliser le port</param>
    // --------------------------------------------------------
    public void InitPort(TOptionPort OptionPort)
    {
      // Both the object type and its TypeDePort must say RS232; a mismatch on either throws.
      if ((OptionPort is TOptionRS232) && (OptionPort.TypeDePort == TypeDePort.RS232))
      {
        TOptionRS232 OptionRS232 = OptionPort as TOptionRS232;
        _SerialPort.PortName = OptionRS232.PortName;
        _SerialPort.BaudRate = OptionRS232.BaudRate;
        _SerialPort.Parity = OptionRS232.Parity;
        _SerialPort.DataBits = OptionRS232.DataBits;
        _SerialPort.StopBits = OptionRS232.StopBits;
        // TimeOut applies to both reads and writes, in milliseconds.
        _SerialPort.WriteTimeout = OptionRS232.TimeOut;
        _SerialPort.ReadTimeout = OptionRS232.TimeOut;
      }
      else
      {
        throw new logger.UEG_Exception(16777262, new Object[] { this.GetType().Name });
      }
    }

    // --------------------------------------------------------
    /// <summary>
    /// Ouvre le port
    /// </summary>
    // --------------------------------------------------------
    public void Open()
    {
      // Entered before a try, so if Open throws the instance lock is released again; otherwise it
      // stays held until Close is called.
      System.Threading.Monitor.Enter(_Mutex);

      try
      {
      lock (_MutexOpen)
      {
        if (_OpenPort.ContainsKey(_SerialPort.PortName))
        {
          // Count above zero means another user holds the port open: this instance drops its own
          // SerialPort and uses the shared one, so settings set by InitPort no longer apply.
          if (_OpenPort[_SerialPort.PortName].Cpt > 0)
          {
            if (!_OpenPort[_SerialPort.PortName].SerialPort.IsOpen) _OpenPort[_SerialPort.PortName].SerialPort.Open();
            _SerialPort = _OpenPort[_SerialPort.PortName].SerialPort;
            // Uses the shared port's name as key, which equals the key looked up above.
            _OpenPort[_SerialPort.PortName].Cpt++;
          }
          else
          {
            // Count zero means the entry is left from a past close; this instance's port replaces
            // the old one.
            _SerialPort.Open();
            _OpenPort[_SerialPort.PortName].SerialPort = _SerialPort;
            _OpenPort[_SerialPort.PortName].Cpt = 1;
            // Raises DTR only when the port is really opened, not when it is shared.
            _SerialPort.DtrEnable = true;
          }
        }
        else
        {
          _SerialPort.Open();
          GestionPort GPort = new GestionPort();
          GPort.Cpt = 1;
          GPort.SerialPort = _SerialPort;
          _OpenPort.Add(_SerialPort.PortName, GPort);
          _SerialPort.DtrEnable = true;
        }
        // Each sharing instance adds its own handlers, so every user of a port sees all its
        // events.
        _SerialPort.ErrorReceived += new SerialErrorReceivedEventHandler(_SerialPort_ErrorReceived);
        _SerialPort.DataReceived += new SerialDataReceivedEventHandler(_SerialPort_DataReceived);
        _SerialPort.PinChanged += new SerialPinChangedEventHandler(_SerialPort_PinChanged);

      }
      }
      catch
      {
        System.Threading.Monitor.Exit(_Mutex);
        throw;
      }
    }

    // --------------------------------------------------------
    /// <summary>
    /// Ferme le port
    /// </summary>
    // --------------------------------------------------------
    public void Close()
    {
      // The finally releases the instance lock taken in Open even if closing fails.
      try
      {
        lock (_MutexOpen)
        {
          // Removing works with new delegates because they match on the same method and instance.
          _SerialPort.ErrorReceived -= new SerialErrorReceivedEventHandler(_SerialPort_ErrorReceived);
          _SerialPort.DataReceived -= new SerialDataReceivedEventHandler(_SerialPort_DataReceived);
          _SerialPort.PinChanged -= new SerialPinChangedEventHandler(_SerialPort_PinChanged);

          if (_OpenPort.ContainsKey(_SerialPort.PortName))
          {
            _OpenPort[_SerialPort.PortName].Cpt--;
            // The real port closes only when the last sharer leaves; the entry stays in the table
            // with Cpt at zero for reuse by Open.
            if ((_OpenPort[_SerialPort.PortName].Cpt <= 0) && (_OpenPort[_SerialPort.PortName].SerialPort.IsOpen))
              _OpenPort[_SerialPort.PortName].SerialPort.Close();
          }
          else
          {
            // Port not in the shared table: this instance owns it and closes it directly.
            if (_SerialPort.IsOpen)
            {
              _SerialPort.Close();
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

    // --------------------------------------------------------
    /// <summary>
    /// Le port est-il ouvert
    /// </summary>
    /// <value>Est-il ouvert</value>
    // --------------------------------------------------------
    public bool IsOpen
    {
      get { return _SerialPort.IsOpen; }
    }

    // --------------------------------------------------------
    /// <summary>
    /// Ecriture d'un caractère
    /// </summary>
    /// <param name="donnee">Le caractère à écrire</param>
    // --------------------------------------------------------
    public void Write(byte donnee)
    {
      _SerialPort.Write(new byte[] { donnee }, 0, 1);
    }

    // --------------------------------------------------------
    /// <summary>
    /// Ecriture d'un caractère
    /// </summary>
    /// <param name="donnee">Le caractère à écrire</param>
    // --------------------------------------------------------
    public void Write(char donnee)
    {
      // The cast keeps only the low byte, so characters above 255 are cut, not encoded.
      this.Write((byte)donnee);
    }

    // --------------------------------------------------------
    /// <summary>
    /// Ecriture d'une chaîne
    /// </summary>
    /// <param name="donnee">La chaine à écrire</param>
    // --------------------------------------------------------
    public void Write(string donnee)
    {
      // Goes through the SerialPort encoding, unlike the char overloads that cast to bytes.
      _SerialPort.Write(donnee);
    }

    // --------------------------------------------------------
    /// <summary>
    /// Ecriture d'une chaîne
    /// </summary>
    /// <param name="donnee">Le tableau à écrire</param>
    // --------------------------------------------------------
    public void Write(byte[] donnee)
    {
      _SerialPort.Write(donnee, 0, donnee.Length);
    }

    // --------------------------------------------------------
    /// <summary>
    /// Ecriture d'une chaîne
    /// </summary>
    /// <param name="donnee">Tableau a écrire</param>
    // --------------------------------------------------------
    public void Write(char[] donnee)
    {
      foreach (char code in donnee)
      {
        // Sends one byte per call, each through its own write.
        this.Write((byte)code);
      }
    }

    // --------------------------------------------------------
    /// <summary>
    /// Ecrit une chaine plus CR
    /// </summary>
    /// <param name="donnee">La chaine à écrire</param>
    // --------------------------------------------------------
    public void WriteLine(string donnee)
    {
      // Appends the SerialPort NewLine string, not always a CR.
      _SerialPort.WriteLine(donnee);
    }

    // --------------------------------------------------------
    /// <summary>
    /// Lecture d'un byte
    /// </summary>
    /// <returns>valeur lue</returns>
    // --------------------------------------------------------
    public byte ReadByte()
    {
      // SerialPort.ReadByte returns an int; the cast assumes a byte was read before the timeout.
      return (byte)_SerialPort.ReadByte();
    }

    // --------------------------------------------------------
    /// <summary>
    /// Lecture d'un caractère
    /// </summary>
    /// <returns>valeur lue</returns>
    // --------------------------------------------------------
    public char ReadChar()
    {
      return (char)_SerialPort.ReadChar();
    }

    // --------------------------------------------------------
    /// <summary>
    /// Lecture d'une chaine
    /// </summary>
    /// <returns>Valeur lue</returns>
    // --------------------------------------------------------
    public string ReadLine()
    {
      return _SerialPort.ReadLine();
    }

    // --------------------------------------------------------
    /// <summary>
    /// Lecture d'une chaine
    /// </summary>
    /// <returns>Valeur lue</returns>
    // --------------------------------------------------------
    public string ReadExisting()
    {
      return _SerialPort.ReadExisting();
    }

    // --------------------------------------------------------
    /// <summary>
    /// Lecture d'une chaine
    /// </summary>
    /// <returns>Valeur lue</returns>
    // --------------------------------------------------------
    public string ReadTo(string donnee)
    {
      return _SerialPort.ReadTo(donnee);
    }

    // --------------------------------------------------------
    /// <summary>
    /// Lecture d'un tableau
    /// </summary>
    /// <returns>Valeur lue</returns>
    // --------------------------------------------------------
    public int Read(byte[] buffer, int offset, int count)
    {
      return _SerialPort.Read(buffer, offset, count);
    }

    // --------------------------------------------------------
    /// <summary>
    /// Lecture d'un tableau
    /// </summary>
    /// <returns>Valeur lue</returns>
    // --------------------------------------------------------
    public int Read(char[] buffer, int offset, int count)
    {
      return _SerialPort.Read(buffer, offset, count);
    }

    // --------------------------------------------------------
    /// <summary>
    /// Surcharge pour remettre à zero le buffer
    /// </summary>
    // --------------------------------------------------------
    public virtual void Flush()
    {
    }

    // --------------------------------------------------------
    /// <summary>
    /// Récupère le nombre d'octets poster au buffer de réception pour généré l'évènement
    /// </summary>
    /// <returns>Le nombre d'octets poster au buffer de réception pour généré l'évènement</returns>
    // --------------------------------------------------------
    public virtual int ReceivedBytesThreshold()
    {
      return _SerialPort.ReceivedBytesThreshold;
    }

    // --------------------------------------------------------
    /// <summary>
    /// Contrôle l'état du port avant l'envoi d'une commande<br/>
    /// à partir du signal DsrHolding et de l'état de coupure
    /// </summary>
    /// <returns>vrai si le signal DSR est tombé après un changement ou si le port est en état de coupure</returns>
    // --------------------------------------------------------
    public virtual bool ControlWrite()
    {
      // Returns true when DSR dropped after having changed, or when the line is in break state.
      return ((_TestDsr) ? !_SerialPort.DsrHolding : false) || _SerialPort.BreakState;
    }

    // --------------------------------------------------------
    /// <summary>
    /// Permet de changer l'attent du port
    /// </summary>
    /// <param name="value">valeur de l'attente exprimer en ms</param>
    // --------------------------------------------------------
    public void Timeout(int value)
    {
      // Changes both timeouts until the next InitPort, which resets them from the options.
      _SerialPort.WriteTimeout = value;
      _SerialPort.ReadTimeout = value;
    }
		#endregion
  }
}
