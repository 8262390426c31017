/*
 * Drives one card-payment exchange with a terminal over an IPort. Run shows a FormTpe window and
 * starts a worker thread. The worker opens the port, builds an STX…ETX request frame followed by
 * an XOR checksum, and steps _Communication through states 0 to 3. The run ends when the terminal
 * sends EOT or when an error sets _Sortie. _Erreur and the timeout handler count retries in
 * _Tentative, and failures go through Erreur, which reports Transaction_non_aboutie.
 * OnEvReponceTPE delivers results to subscribers, marshalled to the owner form when one is given,
 * and _Mutex keeps a worker and event delivery from overlapping.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO.Ports;
using System.Threading;
using LoadResources;
using Port;

namespace ProtConcert
{
    public class CommunicationTpe
    {
        /// <summary>
        /// Number of failed steps _Erreur accepts before it gives up the exchange; each successful
        /// step resets _Tentative to 0, so the failures must be consecutive.
        /// </summary>
        const int _MaxTentative = 3;
        /// <summary>
        /// Control bytes of the line protocol, written as single bytes or compared with single
        /// bytes read from the port.
        /// </summary>
        const byte _Stx = 2;
        const byte _Etx = 3;
        const byte _Eot = 4;
        const byte _Enq = 5;
        const byte _Ack = 6;
        const byte _Nak = 21;
        /// <summary>
        /// Full request frame plus its trailing LRC, built once per run and resent unchanged by
        /// _Erreur in state 2.
        /// </summary>
        char[] _TChar;
        int _Tentative = 0;
        /// <summary>
        /// Checksum computed over the last received STX…ETX block, compared with the byte that
        /// follows ETX.
        /// </summary>
        byte _LCR = 0;

        /// <summary>
        /// The worker holds this for the whole exchange and _EvReponceTPE holds it while raising
        /// the event, so a new Run waits for the previous worker, and events queued to the UI
        /// thread fire only after the worker lets go.
        /// </summary>
        private object _Mutex = new object();

        public event PEventTpe EvReponceTPE;
        public delegate void PEventTpe(object sender, EventArgsTPE e);

        /// <summary>
        /// Updated as the exchange advances: TPV while sending, Attente once EOT has been sent, TPE
        /// while a terminal block is read.
        /// </summary>
        internal string _Action = "";
        internal TypeCom _Typecom = TypeCom.TPV;

        private FormTpe _Fenetre = null;
        private string _Buffer = "";
        private string _MessageTpe = "";
        /// <summary>
        /// Last outcome; Run resets it to Indefinie together with an empty _MessageTpe.
        /// </summary>
        private StatTpe _CodeTpe = StatTpe.Indefinie;
        private IPort _Port = null;
        private Thread _Thread = null;
        private Form _FromInvoke = null;
        /// <summary>
        /// Stop flag checked before port reads and writes; Avorte, Erreur and the final EOT set it,
        /// and the worker loop then returns.
        /// </summary>
        private bool _Sortie = false;

        public CommunicationTpe(IPort IPort, Form FromInvoke)
        {
            _Port = IPort;

            _FromInvoke = FromInvoke;
        }

        /// <summary>
        /// Turns a serial port error kind into a failed result through Erreur, which also stops the
        /// worker.
        /// </summary>
        private void _SerialPort_ErrorReceived(object sender, SerialErrorReceivedEventArgs e)
        {
            Erreur(LoadPack.StringFormat("Erreur sur le TPE\n{0}",e.EventType.ToString()));
        }

        private void Timeout(int value)
        {
            _Port.Timeout(value);
        }

        /// <summary>
        /// Counts a failed step and, while below _MaxTentative, repeats it for the current state: 1
        /// resends ENQ, 2 waits 700 ms and resends the whole frame, 3 sets a 350 ms timeout and
        /// sends NAK so the terminal repeats its block. _Tentative goes 1, 2, then 3, which reaches
        /// the limit and calls Erreur instead. Quefaire is not changed, so the caller runs the same
        /// step again.
        /// </summary>
        private void _Erreur(int Quefaire)
        {
            _Tentative++;

            if (_Tentative >= _MaxTentative)
            {
                Erreur(LoadPack.Translate("Trop d'erreur sur la ligne"));
            }
            else
            {
                switch (Quefaire)
                {
                    case 1:
                        {
                            if (_Sortie) return;
                            _Port.Write(_Enq);
                            Thread.Sleep(1);
                            break;
                        }
                    case 2:
                        {
                            Thread.Sleep(700);

                            if (!_Sortie) _Port.Write(_TChar);
                            break;
                        }
                    case 3:
                        {
                            Timeout(350);
                            if (_Sortie) return;
                            _Port.Write(_Nak);
                            Thread.Sleep(1);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Runs one step of the state machine and advances Quefaire by reference: 0 sends ENQ, 1
        /// waits for ACK then sends the frame, 2 waits for ACK then sends EOT, 3 listens to the
        /// terminal until EOT moves it to 4, which ends the caller's loop. A failed step leaves
        /// Quefaire unchanged so it is retried.
        /// </summary>
        private void _Communication(ref int Quefaire)
        {
            byte Read;
            try
            {
                switch (Quefaire)
                {
                    case 0:
                        {
                            Timeout(350);
                            _Tentative = 0;
                            Quefaire++;
                            if (!_Sortie) _Port.Write(_Enq);
                            break;
                        }
                    case 1:
                        {
                            if (_Sortie) return;
                            Read = _Port.ReadByte();
                            if (Read == _Ack)
                            {
                                Thread.Sleep(105);
                                Timeout(350);
                                _Tentative = 0;
                                Quefaire++;
                                if (!_Sortie) _Port.Write(_TChar);
                            }
                            else
                            {
                                _Erreur(Quefaire);
                                if (_Sortie) return;
                            }
                            break;
                        }
                    case 2:
                        {
                            if (_Sortie) return;
                            Read = _Port.ReadByte();
                            if (Read == _Ack)
                            {
                                Thread.Sleep(105);
                                Timeout(350);
                                _Tentative = 0;
                                Quefaire++;
                                // From here the terminal drives the exchange and this side only
                                // answers it.
                                _Typecom = TypeCom.Attente;
                                _Action = LoadPack.Translate("En Attente du TPE");
                                if (!_Sortie) _Port.Write(_Eot);
                            }
                            else
                            {
                                _Erreur(Quefaire);
                                if (_Sortie) return;
                            }
                            break;
                        }
                    case 3:
                        {
                            // Polls in 250 ms slices so _Sortie is checked between reads; after 20
                            // * 60 = 1200 timeouts, about 300 seconds, the TimeoutException is
                            // rethrown to the handler at the end of this method.
                            Read = 0;
                            int Compteur = 0;
                            while (true)
                            {
                                try
                                {
                                    Compteur++;
                                    Timeout(250);
                                    if (_Sortie) return;
                                    Read = _Port.ReadByte();
                                    break;
                                }
                                catch (TimeoutException)
                                {
                                    if (Compteur >= 20 * 60)
                                    {
                                        throw;
                                    }
                                }
                            }
                            // ENQ asks permission to send; answering ACK keeps Quefaire at 3 for
                            // the block that follows.
                            if (Read == _Enq)
                            {
                                Timeout(350);
                                _Tentative = 0;
                                if (_Sortie) return;
                                _Port.Write(_Ack);
                            }
                            else if (Read == _Stx)
                            {
                                // The STX already read is put back so the LRC and the offsets used
                                // at EOT match the block as sent: index 3 is the status digit and
                                // indexes 4 to 11 the amount in cents.
                                _Buffer = '\x2'.ToString();
                                // A longer timeout covers the block, which ReadTo reads byte by
                                // byte.
                                Timeout(2500);
                                _Typecom = TypeCom.TPE;
                                _Action = LoadPack.Translate("Réception du TPE");
                                _Buffer += ReadTo('\x3');
                                _Buffer += '\x3';
                                _LCR = CalculLRC(_Buffer);
                                byte LCR = _Port.ReadByte();
                                // A mismatched checksum goes to _Erreur state 3, which answers
                                // NAK.
                                if (LCR == _LCR)
                                {
                                    _Tentative = 0;
                                    if (_Sortie) return;
                                    _Port.Write(_Ack);
                                }
                                else
                                {
                                    _Erreur(Quefaire);
                                    if (_Sortie) return;
                                }
                                
                            }
                            else if (Read == _Eot)
                            {
                                // EOT ends the exchange using the last block kept in _Buffer.
                                Quefaire++;
                                _CodeTpe = (StatTpe)Convert.ToInt32(_Buffer[3]);
                                switch (_Buffer[3])
                                {
                                    // The eight digits are cents: "00001250" is shown as 12.50 in
                                    // the current culture's number format. A digit outside '0' to
                                    // '8' leaves _MessageTpe as it was.
                                    case '0': _MessageTpe = LoadPack.StringFormat("Transaction acceptée : {0:n}", Convert.ToDecimal(_Buffer.Substring(4, 8)) / 100); break;
                                    case '1': _MessageTpe = LoadPack.StringFormat("Transaction autorisée : {0:n}", Convert.ToDecimal(_Buffer.Substring(4, 8)) / 100); break;
                                    case '2': _MessageTpe = LoadPack.StringFormat("Appel téléphonique : {0:n}", Convert.ToDecimal(_Buffer.Substring(4, 8))/100); break;
                                    case '3': _MessageTpe = LoadPack.StringFormat("Transaction forcée : {0:n}", Convert.ToDecimal(_Buffer.Substring(4, 8)) / 100); break;
                                    case '4': _MessageTpe = LoadPack.StringFormat("Transaction refusée : {0:n}", Convert.ToDecimal(_Buffer.Substring(4, 8)) / 100); break;
                                    case '5': _MessageTpe = LoadPack.StringFormat("Carte interdite : {0:n}", Convert.ToDecimal(_Buffer.Substring(4, 8)) / 100); break;
                                    case '6': _MessageTpe = LoadPack.StringFormat("Abandon de l''opération : {0:n}", Convert.ToDecimal(_Buffer.Substring(4, 8)) / 100); break;
                                    case '7': _MessageTpe = LoadPack.StringFormat("Transaction non aboutie : {0:n}", Convert.ToDecimal(_Buffer.Substring(4, 8)) / 100); break;
                                    case '8': _MessageTpe = LoadPack.StringFormat("Opération impossible : {0:n}", Convert.ToDecimal(_Buffer.Substring(4, 8)) / 100); break;
                                }
                                OnEvReponceTPE(_CodeTpe, _MessageTpe);
                                // Set after the event is raised, so the caller's loop stops right
                                // after this return.
                                _Sortie = true;
                                if (_Sortie) return;
                            }
                            else
                            {
                                _Erreur(Quefaire);
                                if (_Sortie) return;
                            }
                            break;
                        }
                }

            }
            catch (System.InvalidOperationException ex)
            {
                Erreur(LoadPack.StringFormat("Erreur sur le TPE\n{0}", ex.Message));
            }
            catch (System.Threading.ThreadAbortException)
            {
            }
            catch (TimeoutException ex)
            {
                // A timeout does not advance Quefaire, so the caller reruns the same step;
                // _Tentative is shared with _Erreur, and once it reaches 4 the error is reported.
                _Tentative++;
                if (_Tentative >= 4)
                {
                    Erreur(LoadPack.StringFormat("Erreur sur le TPE\n{0}", ex.Message));
                }
            }
            catch (Exception ex)
            {
                Erreur(LoadPack.StringFormat("Erreur sur le TPE\n{0}", ex.Message));
            }
        }

        /// <summary>
        /// Creates and shows a FormTpe owned by FromInvoke, so it belongs on that form's thread. It
        /// returns once the worker is started, and the result arrives later through EvReponceTPE.
        /// </summary>
        public void Run(decimal Montant, int Caisse, int CodeMonnaies)
        {
            // Stops any earlier worker by flag only; the old thread leaves at its next
            // _Sortie check while this call waits on _Mutex.
            Avorte();
            lock (_Mutex)
            {
                try
                {
                    _MessageTpe = "";
                    _CodeTpe = StatTpe.Indefinie;
                    _Typecom = TypeCom.TPV;
                    _Action = LoadPack.StringFormat("Demande de payement de : {0:n}", Montant);
                    _Fenetre = new FormTpe();
                    _Fenetre._CommunicationTpe = this;
                    _Fenetre.SauvePos = false;
                    SendKeys.Flush();
                    _Fenetre.ShowOwned(_FromInvoke);
                    _Thread = new Thread(_ParameterizedThreadStart);
                    // Values are boxed in the order the worker unpacks them: Caisse, Montant,
                    // CodeMonnaies.
                    _Thread.Start(new object[] { Caisse, Montant, CodeMonnaies });
                }
                catch (Exception ex)
                {
                    Erreur(LoadPack.StringFormat("Erreur sur le TPE\n{0}", ex.Message));
                }
            }
        }

        /// <summary>
        /// XORs every character after the first, so the leading STX is left out and ETX is
        /// included. For "\x02AB\x03": 0x41 ^ 0x42 = 0x03, then ^ 0x03 = 0x00.
        /// </summary>
        private byte CalculLRC(string Donnee)
        {
            int Lrc = 0;
            for (int i = 1; i < Donnee.Length; i++)
                Lrc ^= (byte)Donnee[i];
            return (byte)Lrc;
        }

        /// <summary>
        /// Common failure path: reports Transaction_non_aboutie with the message and sets _Sortie
        /// so the worker stops at its next check.
        /// </summary>
        internal void Erreur(string msg)
        {
            _CodeTpe = StatTpe.Transaction_non_aboutie;
            _MessageTpe = msg;
            OnEvReponceTPE(_CodeTpe, _MessageTpe);
            _Sortie = true;
        }

        /// <summary>
        /// Stores the outcome, then raises EvReponceTPE on the calling thread when there is no
        /// owner form, or queues it to the owner's UI thread with BeginInvoke. Nothing is raised
        /// without subscribers.
        /// </summary>
        internal void OnEvReponceTPE(StatTpe CodeTpe, string MessageTpe)
        {
            _CodeTpe = CodeTpe;
            _MessageTpe = MessageTpe;
            if (EvReponceTPE != null)
                if (_FromInvoke == null) _EvReponceTPE(this, new EventArgsTPE(_CodeTpe, _MessageTpe));
                else
                {
                    _FromInvoke.BeginInvoke(new PEventTpe(_EvReponceTPE), this, new EventArgsTPE(_CodeTpe, _MessageTpe));
                }
        }

        /// <summary>
        /// Takes _Mutex so a handler queued on the UI thread runs only after the worker has
        /// released the lock; when called on the worker itself, the lock is already held and is
        /// re-entered.
        /// </summary>
        void _EvReponceTPE(object sender, EventArgsTPE e)
        {
            lock (_Mutex)
            {
                if (EvReponceTPE != null)
                    EvReponceTPE(sender, e);
            }
        }

        /// <summary>
        /// Collects bytes until the delimiter, which is consumed but left out, and maps each byte
        /// to the char with the same code. The current port timeout bounds each read, so a missing
        /// delimiter ends in a TimeoutException.
        /// </summary>
        private string ReadTo(int Char)
        {
            List<byte> Read = new List<byte>();
            byte Byt = 0;
            do
            {
                Byt = _Port.ReadByte();
                if (Byt != Char) Read.Add(Byt);
            } while (Byt != Char);
            string Buffer = "";
            foreach (byte cha in Read)
                Buffer += (char)cha;

            return Buffer;
        }

        /// <summary>
        /// Worker body: holds _Mutex for the whole exchange, opens the port, drives _Communication
        /// and always closes the port. Timeout, invalid-operation and abort exceptions that reach
        /// this level end the run without raising an event; other exceptions go through Erreur.
        /// </summary>
        private void _ParameterizedThreadStart(object obj)
        {
            lock (_Mutex)
            {
                object[] Param = (object[])obj;
                try
                {
                    try
                    {
                        _Sortie = false;
                        int Caisse = (int)Param[0];
                        decimal Montant = (decimal)Param[1];
                        int CodeMonnaies = (int)Param[2];
                        _Port.Open();
                        try
                        {
                            if (_Sortie) return;

                            // Example: Caisse 1, Montant 12.5 and CodeMonnaies 978 give STX, "01",
                            // "00001250", "100", "978", ten spaces, then ETX; Montant * 100 is
                            // truncated to int.
                            string sData = string.Format("{0}{1:d2}{2:d8}100{3}          {4}",
                                            (char)_Stx,
                                            Caisse,
                                            (int)(Montant * 100L),
                                            CodeMonnaies,
                                            (char)_Etx);

                            char[] DonneBrut = sData.ToCharArray();
                            _TChar = new char[DonneBrut.Length + 1];
                            DonneBrut.CopyTo(_TChar, 0);
                            // The extra last char holds the LRC of everything after STX.
                            _TChar[_TChar.Length - 1] = (char)CalculLRC(sData);
                            int Quefaire = 0;
                            while (Quefaire < 4)
                            {
                                _Communication(ref Quefaire);
                                if (_Sortie) return;
                            }
                        }
                        finally
                        {
                            _Port.Close();
                        }
                    }
                    catch (TimeoutException)
                    {
                    }
                    catch (InvalidOperationException)
                    {
                    }
                    catch (ThreadAbortException)
                    {
                    }
                    catch (Exception exc)
                    {
                        Erreur(exc.Message);
                    }
                }
                finally
                {
                    // The window is closed on the UI thread, through the owner form if there is
                    // one, otherwise through the window itself once its handle exists.
                    if (_FromInvoke != null) _FromInvoke.BeginInvoke(new ThreadStart(CloseFrom));
                    else if (_Fenetre != null && _Fenetre.IsHandleCreated) _Fenetre.BeginInvoke(new ThreadStart(CloseFrom));
                }
            }
        }

        /// <summary>
        /// Only flags the worker to stop and drops the reference, without waiting. A thread in any
        /// other state, such as not yet started, is left alone.
        /// </summary>
        public void Avorte()
        {
            if (_Thread != null)
                if (_Thread.ThreadState == ThreadState.Running ||
                    _Thread.ThreadState == ThreadState.Suspended ||
                    _Thread.ThreadState == ThreadState.WaitSleepJoin ||
                    _Thread.ThreadState == ThreadState.SuspendRequested)
                {
                    _Sortie = true;
                    _Thread = null;
                }
        }

        public bool IsOpen()
        {
            return _Port.IsOpen;
        }

        /// <summary>
        /// Closes the payment window if it still exists; the worker's finally block queues this
        /// call.
        /// </summary>
        public void CloseFrom()
        {
            if (!(_Fenetre == null || _Fenetre.IsDisposed)) _Fenetre.Close();
        }
    }

    /// <summary>
    /// Carries the outcome code and message to EvReponceTPE handlers.
    /// </summary>
    public class EventArgsTPE : EventArgs
    {
        public string MessageTpe = "";
        public StatTpe CodeTpe = StatTpe.Indefinie;
        public EventArgsTPE(StatTpe CodeTpe, string MessageTpe)
        {
            this.CodeTpe = CodeTpe;
            this.MessageTpe = MessageTpe;
        }
    }
}
