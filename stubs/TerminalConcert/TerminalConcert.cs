// Stand-in for a card payment terminal on the till's serial line, speaking the « Concert » frames as 066
// ProtConcert's CommunicationTpe writes and reads them. No terminal is here, and no serial line either: Mono's
// SerialPort, which 065's RS232 drives, opens no pseudo-terminal (it sets the modem lines, which a pseudo-terminal
// refuses), so this one is the port (Port.IPort) that CommunicationTpe opens and the terminal at its end. It
// acknowledges the till's ENQ and its frame (STX…ETX then the LRC, the XOR of the bytes after STX; NAK for a wrong
// one), keeps the till number, amount and currency the frame carries, and after the till's EOT takes the line to
// answer with the status digit Reponse ('0' accepted, '1' authorised, '4' refused...): ENQ, its frame (till, status,
// the amount received, currency) once the till acknowledges, then EOT. Without Reponse it waits, as a terminal whose
// customer has not typed the code yet. A read waits the time the till set (Timeout), then throws TimeoutException as a
// serial port's read does. Only the members CommunicationTpe calls do anything.
using System;
using System.Collections.Generic;
using System.Threading;
using Port;

namespace ProtConcert
{
    public class TerminalConcert : IPort
    {
        private const byte Stx = 2, Etx = 3, Eot = 4, Enq = 5, Ack = 6, Nak = 21;
        private enum Etat { Libre, Trame, Lrc, Attente, Reponse, Acquit }

        private readonly Queue<byte> _Envoi = new Queue<byte>();
        private readonly List<byte> _Trame = new List<byte>();
        private Etat _Etat = Etat.Libre;
        private int _Delai = 1000;
        private bool _Ouvert = false;

        /// <summary>Status digit of the terminal's next answer; null: no answer (the customer has not paid yet).</summary>
        public char? Reponse = null;
        /// <summary>What the till's last frame asked: its till number, the amount and the currency code.</summary>
        public int Caisse = 0;
        public decimal Montant = 0;
        public int Monnaie = 0;

        /// <summary>The line is handed to the terminal and it has not answered (its customer is paying).</summary>
        public bool EnAttente { get { lock (_Envoi) return _Etat == Etat.Attente; } }

        public event EventHandler<PinChangedEventArgs> PinChangedEventHandler { add { } remove { } }
        public event EventHandler<ErreurPortEventArgs> ErreurPortEventHandler { add { } remove { } }
        public event EventHandler<DataReceivedPortEventArgs> DataReceivedPortEventHandler { add { } remove { } }

        public void InitPort(TOptionPort OptionPort) { }

        public void Open()
        {
            lock (_Envoi)
            {
                _Ouvert = true;
                _Envoi.Clear();
                _Etat = Etat.Libre;
            }
        }

        public void Close() { lock (_Envoi) _Ouvert = false; }

        public bool IsOpen { get { return _Ouvert; } }

        public void Write(byte donnee)
        {
            lock (_Envoi)
            {
                Recoit(donnee);
                Monitor.PulseAll(_Envoi);
            }
        }

        public void Write(char donnee) { Write((byte)donnee); }
        public void Write(string donnee) { foreach (char c in donnee) Write((byte)c); }
        public void Write(byte[] donnee) { foreach (byte b in donnee) Write(b); }
        public void Write(char[] donnee) { foreach (char c in donnee) Write((byte)c); }
        public void WriteLine(string donnee) { Write(donnee + "\n"); }

        public byte ReadByte()
        {
            lock (_Envoi)
            {
                DateTime Fin = DateTime.Now.AddMilliseconds(_Delai);
                while (_Envoi.Count == 0)
                {
                    TimeSpan Reste = Fin - DateTime.Now;
                    if (Reste <= TimeSpan.Zero) throw new TimeoutException();
                    Monitor.Wait(_Envoi, Reste);
                }
                return _Envoi.Dequeue();
            }
        }

        public char ReadChar() { return (char)ReadByte(); }
        public string ReadLine() { throw new NotSupportedException(); }
        public string ReadExisting() { throw new NotSupportedException(); }
        public string ReadTo(string donnee) { throw new NotSupportedException(); }
        public int Read(byte[] buffer, int offset, int count) { throw new NotSupportedException(); }
        public int Read(char[] buffer, int offset, int count) { throw new NotSupportedException(); }
        public void Flush() { }
        public int ReceivedBytesThreshold() { return 1; }
        public bool ControlWrite() { return false; }
        public void Timeout(int value) { _Delai = value; }

        /// <summary>One byte of the till, in the exchange's order.</summary>
        private void Recoit(byte Octet)
        {
            switch (_Etat)
            {
                case Etat.Lrc:
                    _Etat = Etat.Trame;
                    if (Octet == Lrc(_Trame))
                    {
                        Lit(_Trame);
                        _Envoi.Enqueue(Ack);
                    }
                    else _Envoi.Enqueue(Nak);
                    _Trame.Clear();
                    break;
                case Etat.Trame:
                    if (_Trame.Count > 0 || Octet == Stx)
                    {
                        _Trame.Add(Octet);
                        if (Octet == Etx) _Etat = Etat.Lrc;
                    }
                    else if (Octet == Enq) _Envoi.Enqueue(Ack);
                    else if (Octet == Eot)
                    {
                        // The till hands the line over: the terminal answers when its customer has paid
                        _Etat = Etat.Attente;
                        if (Reponse != null)
                        {
                            _Envoi.Enqueue(Enq);
                            _Etat = Etat.Reponse;
                        }
                    }
                    break;
                case Etat.Reponse:
                    if (Octet == Ack)
                    {
                        EnvoiReponse();
                        _Etat = Etat.Acquit;
                    }
                    break;
                case Etat.Acquit:
                    if (Octet == Ack)
                    {
                        _Envoi.Enqueue(Eot);
                        _Etat = Etat.Libre;
                    }
                    else if (Octet == Nak) EnvoiReponse();
                    break;
                default:
                    if (Octet == Enq)
                    {
                        _Envoi.Enqueue(Ack);
                        _Etat = Etat.Trame;
                        _Trame.Clear();
                    }
                    break;
            }
        }

        /// <summary>The till's frame: STX, till (2 digits), amount in cents (8), "100", currency, spaces, ETX.</summary>
        private void Lit(List<byte> Trame)
        {
            string Texte = new string(Trame.ConvertAll(b => (char)b).ToArray());
            Caisse = Convert.ToInt32(Texte.Substring(1, 2));
            Montant = Convert.ToDecimal(Texte.Substring(3, 8)) / 100;
            Monnaie = Convert.ToInt32(Texte.Substring(14).Trim((char)Etx).Trim());
        }

        private void EnvoiReponse()
        {
            string Texte = string.Format("{0}{1:d2}{2}{3:d8}{4}{5}", (char)Stx, Caisse, Reponse, (long)(Montant * 100), Monnaie, (char)Etx);
            List<byte> Trame = new List<byte>();
            foreach (char c in Texte) Trame.Add((byte)c);
            Trame.Add(Lrc(Trame));
            foreach (byte b in Trame) _Envoi.Enqueue(b);
        }

        private static byte Lrc(List<byte> Trame)
        {
            byte Lrc = 0;
            for (int i = 1; i < Trame.Count; i++) Lrc ^= Trame[i];
            return Lrc;
        }
    }
}
