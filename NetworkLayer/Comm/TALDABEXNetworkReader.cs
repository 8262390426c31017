using System;
using System.IO;
using System.Net.Sockets;
using System.Text;
using LoadResources;

namespace NetworkLayer.Comm
{
    /// <summary>
    /// Lecture ligne à ligne (CRLF ou LF) des messages TALDABEX reçus sur un socket, en UTF-8.
    /// Compte les volumes reçus et mémorise depuis quand la lecture attend des données.
    /// </summary>
    public class TALDABEXNetworkReader
    {
        private const int _ReadBufferSize = 8192;

        private readonly Socket _Socket;
        private readonly NetworkLayer.Stats.TALDABEXLinkStats _Stats;
        private readonly Decoder _Decoder = Encoding.UTF8.GetDecoder();
        private readonly byte[] _Buffer = new byte[_ReadBufferSize];
        private readonly char[] _Chars = new char[_ReadBufferSize + 4];
        private int _PositionInBuffer = 0;
        private int _BufferValidLen = 0;

        // Date de début de l'attente en cours ; DateTime.MinValue hors attente
        private DateTime _WaitingSince = DateTime.MinValue;

        public TALDABEXNetworkReader(Socket clientSocket, NetworkLayer.Stats.TALDABEXLinkStats Stats)
        {
            _Socket = clientSocket;
            _Stats = Stats;
        }

        public TALDABEXNetworkReader(TcpClient clientTcp, NetworkLayer.Stats.TALDABEXLinkStats Stats)
            : this(clientTcp.Client, Stats)
        {
        }

        /// <summary>
        /// Temps passé à attendre des données sur le flux (zéro hors attente)
        /// </summary>
        public TimeSpan StalledTime
        {
            get
            {
                DateTime Since = _WaitingSince;
                if (Since == DateTime.MinValue)
                    return TimeSpan.Zero;
                return DateTime.Now - Since;
            }
        }

        /// <summary>
        /// Lit la ligne suivante, sans son CR/LF final. Lève une IOException si le point distant
        /// a fermé la connexion.
        /// </summary>
        public string ReadNetwork()
        {
            StringBuilder Line = new StringBuilder();

            while (true)
            {
                if (_PositionInBuffer >= _BufferValidLen)
                {
                    int Received;
                    _WaitingSince = DateTime.Now;
                    try
                    {
                        Received = _Socket.Receive(_Buffer, 0, _Buffer.Length, SocketFlags.None);
                    }
                    finally
                    {
                        _WaitingSince = DateTime.MinValue;
                    }

                    if (Received <= 0)
                        throw new IOException(LoadPack.Translate("Perte de la connexion réseau !"));

                    _Stats.VolumeTransmitted.Collect(Received);
                    _PositionInBuffer = 0;
                    _BufferValidLen = Received;
                }

                // Recherche de la fin de ligne dans le bloc reçu
                int Start = _PositionInBuffer;
                int End = Array.IndexOf(_Buffer, (byte)10, Start, _BufferValidLen - Start);
                int Stop = (End < 0) ? _BufferValidLen : End;

                if (Stop > Start)
                {
                    int NbChars = _Decoder.GetChars(_Buffer, Start, Stop - Start, _Chars, 0, false);
                    Line.Append(_Chars, 0, NbChars);
                }

                if (End < 0)
                {
                    _PositionInBuffer = _BufferValidLen;
                    continue;
                }

                _PositionInBuffer = End + 1;

                if (Line.Length > 0 && Line[Line.Length - 1] == '\r')
                    Line.Length--;

                _Stats.Volume.Collect(Line.Length);
                _Stats.Qty.Collect(1);
                return Line.ToString();
            }
        }
    }

    /// <summary>
    /// Levée lorsque le service a atteint son nombre maximum de connexions simultanées
    /// </summary>
    public class TALDABEXServerFullException : Exception
    {
        public TALDABEXServerFullException()
            : base(LoadPack.Translate("Le service a atteint le nombre maximum de connexions simultanées !"))
        {
        }
    }
}
