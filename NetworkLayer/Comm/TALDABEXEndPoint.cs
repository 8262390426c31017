/*
 * Sends framed packets over a socket. TALDABEXEndPoint owns the socket, its capabilities and its
 * stats; TALDABEXNetStream builds one packet at a time; and TALDABEXNetworkWriter buffers the
 * final bytes and pushes them to the socket. Init starts a packet: it writes the header straight
 * to the writer and stacks encoding streams according to the packet properties. Write calls feed
 * the payload through that stack, and Flush closes the stack, ends non-raw packets with CR LF,
 * sends the buffer and counts the packet. Init, Write and Flush do nothing while the endpoint's
 * socket is null, and a failure in any of them closes the endpoint and is rethrown wrapped.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net.Sockets;
using System.Threading;
using System.IO;
using System.Security.Cryptography;
using System.IO.Compression;
using NetworkLayer.Stats;

namespace NetworkLayer.Comm
{
    public class TALDABEXEndPoint
    {
        /// <summary>
        /// Stats for this endpoint. TALDABEXNetStream reads its Send side in its constructor and
        /// again on every Write and Flush, so it must be set before a stream is created.
        /// </summary>
        internal TALDABEXLinkDuplexStats _StatsCollector = null;
        /// <summary>
        /// Fournit des informations statistiques sur le trafic associé à cet EndPoint.
        /// Il est possible de Forcer l'initialisation de cet attribut par le biais de la propriété Stats
        /// </summary>
        public TALDABEXLinkDuplexStats Stats { get { return _StatsCollector; } set { _StatsCollector = value; } }

        /// <summary>
        /// Permet de définir des attributs spécifiques à la communication afin de modifier le protocole de base.
        /// </summary>
        public TALDABEXCapabilities EndPointCaps { get { return _EndPointCaps; } }

        /// <summary>
        /// Closes the socket first and clears the field even if closing throws, so the stream's
        /// Init, Write and Flush, which check _Socket, stop touching the network. It then closes
        /// NetStream and swallows any error from that step, including the one raised when NetStream
        /// is still null.
        /// </summary>
        public virtual void Close()
        {
            // Reads the field once so that the null check and Close act on the same socket.
            Socket mSocket = _Socket;
            try { if (mSocket != null) { mSocket.Close(); } }
            catch { /* Sans Conséquences */ }
            finally { _Socket = null; }
            try { NetStream.Close(); }
            catch { }
        }

        /// <summary>
        /// Protocol options read by the stream: ProtocolFlags decides whether a packet number is
        /// sent, and _CryptProvider supplies the cipher for encrypted packets.
        /// </summary>
        internal TALDABEXCapabilities _EndPointCaps = new TALDABEXCapabilities();
        internal Socket _Socket = null;
        /// <summary>
        /// Left null here; Close tolerates it being null.
        /// </summary>
        protected TALDABEXNetStream NetStream = null;
    }

    /// <summary>
    /// Write-only stream over which one packet is written at a time; Read, Seek, SetLength, Length
    /// and Position all throw NotSupportedException.
    /// </summary>
    public class TALDABEXNetStream : Stream
    {
        public readonly object WriteSocketAccessSyncObj = new object();
        /// <summary>
        /// _InternalBufInCharLen is half of 8192, so Write(StringBuilder) encodes 4096 chars per
        /// chunk.
        /// </summary>
        private const int _InternalBuffersLen = 1024 * 8;
        private const int _InternalBufInCharLen = _InternalBuffersLen / 2;
        /// <summary>
        /// CR LF terminator that Flush appends after every non-raw packet.
        /// </summary>
        private static readonly Byte[] _NewLineArray = new Byte[] { 13, 10 };

        private TALDABEXEndPoint _EndPoint;
        // Stream de gestion sur le socket utilisé par ce NetStream

        private TALDABEXNetworkWriter _NetworkLayerWriter = null;
        
        /// <summary>
        /// Head of the current encoding chain, which is the stream Write feeds. It is null between
        /// Flush and the next Init, which makes Write a no-op.
        /// </summary>
        private Stream _WritingStream = null;

        /// <summary>
        /// The individual layers of the chain are kept so Flush and Clean can flush and close each
        /// one; a layer the current packet does not use stays null.
        /// </summary>
        private Stream _ZippingStream = null;
        private Stream _EncryptionStream = null;
        private Stream _B64EncodingStream = null;
        private Stream _CRLFShunkStream = null;

        // Paramètres de transmission, utilisés pour l'envoie des données
        private TALDABEXPacketProperties _CurrentProperties = TALDABEXPacketProperties.Raw;

        // Information de gestion intermédiaires à l'envoie des données
        private int _PacketsNoCtrlSend = 0;

        /// <summary>
        /// Wraps the endpoint's current socket and Send stats in a writer, so both must be set
        /// first; the writer keeps that socket even if the endpoint's field is later replaced. The
        /// stream then prepares a Raw packet.
        /// </summary>
        public TALDABEXNetStream(TALDABEXEndPoint EndPoint)
        {
            _EndPoint = EndPoint;
            _NetworkLayerWriter = new TALDABEXNetworkWriter(_EndPoint._Socket, _EndPoint._StatsCollector.Send);

            Init(TALDABEXPacketProperties.Raw);
        }

        /// <summary>
        /// Starts a packet with the given properties: it builds the header, rebuilds the encoding
        /// chain, then puts the header into the writer's buffer unencoded. It must be called after
        /// each Flush, because Flush discards the chain, and it returns silently if the socket is
        /// gone.
        /// </summary>
        public void Init(TALDABEXPacketProperties Props)
        {
            try
            {
                if (_EndPoint._Socket == null)
                    return;

                StringBuilder EntetePaquet = new StringBuilder();


                _CurrentProperties = Props;


                // With the NP flag, each header starts with a two-digit uppercase hex packet
                // number. The counter wraps after FF: after sending "FF" it holds 256, which the
                // next call resets to 0, so "00" follows.
                if ((_EndPoint._EndPointCaps.ProtocolFlags & TALDABEXCapabilities.PacketOptions.NP) == TALDABEXCapabilities.PacketOptions.NP)
                {
                    if (_PacketsNoCtrlSend > 0xFF)
                        _PacketsNoCtrlSend = 0x00;
                    EntetePaquet.Append(string.Format("{0:X2}", _PacketsNoCtrlSend++));
                }

                // Encrypted or compressed payload is binary, so it is Base64-encoded, and the
                // header announces this with "*base64* " followed by the numeric property value
                // and a space.
                if (((Props & TALDABEXPacketProperties.Crypted) != 0) ||
                    ((Props & TALDABEXPacketProperties.GZipped) != 0))
                {
                    //----------------------
                    // Ecriture des paquets additionnels
                    _CRLFShunkStream = null;
                    // The chain is built from the wire outwards: Base64 sits on the writer,
                    // encryption on Base64 and compression on encryption. Payload is therefore
                    // gzipped, then encrypted, then Base64-encoded.
                    _B64EncodingStream = new CryptoStream(_NetworkLayerWriter, new ToBase64Transform(), CryptoStreamMode.Write);
                    _WritingStream = _B64EncodingStream;
                    EntetePaquet.Append("*base64* ");
                    EntetePaquet.Append((int)Props);
                    EntetePaquet.Append(" ");

                    if ((Props & TALDABEXPacketProperties.Crypted) != 0)
                    {
                        // -- Cryptage
                        SymmetricAlgorithm CryptoProvider = _EndPoint._EndPointCaps._CryptProvider;
                        // Encryption was requested but the capabilities hold no algorithm; the
                        // catch below wraps this exception and also closes the endpoint.
                        if (CryptoProvider == null)
                            throw new TALDABEXPacketCryptMissingKeyException();

                        _EncryptionStream = new CryptoStream(_WritingStream, CryptoProvider.CreateEncryptor(), CryptoStreamMode.Write);
                        _WritingStream = _EncryptionStream;
                    }
                    else
                        _EncryptionStream = null;

                    if ((Props & TALDABEXPacketProperties.GZipped) != 0)
                    {
                        // -- Compression
                        _ZippingStream = new GZipStream(_WritingStream, CompressionMode.Compress);
                        _WritingStream = _ZippingStream;
                    }
                    else
                        _ZippingStream = null;


                    //----------------------
                }
                else
                {
                    // Raw packets go to the writer untouched; all others pass through
                    // CRLFProtectedStreamEncoder with the given marker string.
                    if ((Props & TALDABEXPacketProperties.Raw) != 0)
                    {
                        _CRLFShunkStream = null;
                        _WritingStream = _NetworkLayerWriter;
                    }
                    else
                    {
                        _CRLFShunkStream = new NetworkLayer.Utilitaires.CRLFProtectedStreamEncoder(_NetworkLayerWriter, "&~/:");
                        // stream qui prend pour référence le Stream NetworkLayerWriter
                        _WritingStream = _CRLFShunkStream;
                    }

                    // on met à null tous les stream de gestion
                    _ZippingStream = null;
                    // Drops references to the layers of any earlier packet, so Flush and Clean
                    // only see this packet's layers.
                    _B64EncodingStream = null;
                    _EncryptionStream = null;
                }

                // The header goes to the writer directly, so it is neither encoded nor counted in
                // the Volume stat.
                if (EntetePaquet.Length > 0)
                    _NetworkLayerWriter.Write(EntetePaquet);
            }
            catch (Exception E)
            {
                // Closing the endpoint on failure leaves its socket null, so later calls on this
                // stream return without writing.
                _EndPoint.Close();
                throw new Exception(LoadResources.LoadPack.Translate("Erreur à l'écriture sur le support réseau"), E);
            }
        }

        #region Implémentation de la classe Stream

        #region	Property CanRead

        public override bool CanRead
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region	Porperty CanSeek

        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        #endregion

        #region	Property CanWrite

        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        #endregion

        #region	Property Length

        public override long Length
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        #region	Property Position

        public override long Position
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        #endregion

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Payload enters the current chain. Volume counts the bytes given by the caller before
        /// compression, encryption or Base64, so it can differ from what goes on the wire.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            try
            {
                if (_EndPoint._Socket == null || _WritingStream == null)
                    return;

                _WritingStream.Write(buffer, offset, count);

                _EndPoint._StatsCollector.Send.Volume.Collect(count);
            }
            catch (Exception E)
            {
                _EndPoint.Close();
                throw new Exception(LoadResources.LoadPack.Translate("Erreur à l'écriture sur le support réseau"), E);
            }
        }

        public void Write(byte[] buffer)
        {
            this.Write(buffer, 0, buffer.Length);
        }

        /// <summary>
        /// Encodes the text as UTF-8 in chunks of 4096 chars and writes each chunk through Write,
        /// so the bytes pass through the encoding chain and the stats. The encoder flushes only on
        /// a chunk shorter than 4096, so a surrogate pair split across a chunk boundary is joined.
        /// For a length that is an exact multiple, such as 4096, the loop runs once more with zero
        /// chars to flush, and it stops once a chunk yields no bytes.
        /// </summary>
        public void Write(StringBuilder Msg)
        {
            Encoder MsgEncoder = Encoding.UTF8.GetEncoder();

            int MsgSize = Msg.Length;
            if (MsgSize > 0)
            {
                char[] MsgBufInChar = new char[_InternalBufInCharLen];
                // 16388 bytes is more than the 12288 that 4096 chars can need at 3 UTF-8 bytes
                // each, so one chunk always fits.
                Byte[] MsgBuffer = new Byte[_InternalBuffersLen * 2 + 4];
                int MsgOffset = 0;
                int MsgBufferSize = 0;
                do
                {
                    int MsgBufInCharSize = 0;
                    if (MsgSize > _InternalBufInCharLen)
                        MsgBufInCharSize = _InternalBufInCharLen;
                    else
                        MsgBufInCharSize = MsgSize;

                    Msg.CopyTo(MsgOffset, MsgBufInChar, 0, MsgBufInCharSize);

                    MsgBufferSize = MsgEncoder.GetBytes(MsgBufInChar, 0, MsgBufInCharSize, MsgBuffer, 0, (MsgBufInCharSize != _InternalBufInCharLen));
                    MsgOffset += MsgBufInCharSize;
                    MsgSize -= MsgBufInCharSize;
                    if (MsgBufferSize > 0)
                        this.Write(MsgBuffer, 0, MsgBufferSize);
                }
                while (MsgBufferSize > 0);
            }
        }

        /// <summary>
        /// Reads until the source stream reports its end by returning zero bytes.
        /// </summary>
        public void Write(Stream Stream)
        {
            // Each chunk goes through Write, so it is encoded and counted like any other payload.
            Byte[] Buffer = new Byte[_InternalBuffersLen];

            int ReadLen = 0;
            int BufLen = Buffer.Length;
            do
            {
                ReadLen = Stream.Read(Buffer, 0, BufLen);

                if (ReadLen > 0)
                    Write(Buffer, 0, ReadLen);
            }
            while (ReadLen > 0);
        }

        /// <summary>
        /// Closes each layer and drops it, leaving no chain until the next Init. Closing, rather
        /// than just flushing, makes the gzip, cipher and Base64 layers emit their final data. If a
        /// close throws, the chain head is still cleared and the exception is rethrown.
        /// </summary>
        public void Clean()
        {
            try
            {
                if (_CRLFShunkStream != null)
                {
                    _CRLFShunkStream.Close();
                    _CRLFShunkStream = null;
                }
                // Layers are closed from the outermost inwards, so the gzip trailer reaches the
                // cipher and the last cipher block reaches Base64 before those layers are closed.
                if (_ZippingStream != null)
                {
                    _ZippingStream.Close();
                    _ZippingStream = null;
                }
                if (_EncryptionStream != null)
                {
                    _EncryptionStream.Close();
                    _EncryptionStream = null;
                }
                if (_B64EncodingStream != null)
                {
                    _B64EncodingStream.Close();
                    _B64EncodingStream = null;
                }

                _WritingStream = null;
            }
            catch { _WritingStream = null; throw; }
        }

        /// <summary>
        /// Ends the current packet. It flushes the layers, then Clean finishes and discards them
        /// even if a flush throws. It then appends CR LF unless the packet is Raw, sends the
        /// writer's buffer on the socket and counts the packet by kind.
        /// </summary>
        public override void Flush()
        {
            try
            {
                if (_EndPoint._Socket != null)
                {
                    try
                    {
                        if (_CRLFShunkStream != null)
                            _CRLFShunkStream.Flush();
                        if (_ZippingStream != null)
                            _ZippingStream.Flush();
                        if (_EncryptionStream != null)
                            _EncryptionStream.Flush();
                        if (_B64EncodingStream != null)
                            _B64EncodingStream.Flush();
                    }
                    finally
                    {
                        this.Clean();
                    }

                    // Raw packets get no terminator; a Crypted packet, for example, ends with CR
                    // LF after its Base64 text.
                    if ((_CurrentProperties & TALDABEXPacketProperties.Raw) == 0)
                        _NetworkLayerWriter.Write(_NewLineArray, 0, _NewLineArray.Length);

                    _NetworkLayerWriter.Flush();

                    // Qty counts every packet, and QtyCrypt and QtyZip count packets with that
                    // flag, so a packet with both flags counts in both. QtyRegular counts packets
                    // with neither flag.
                    _EndPoint._StatsCollector.Send.Qty.Collect(1);
                    if ((_CurrentProperties & TALDABEXPacketProperties.Crypted) != 0)
                        _EndPoint._StatsCollector.Send.QtyCrypt.Collect(1);
                    if ((_CurrentProperties & TALDABEXPacketProperties.GZipped) != 0)
                        _EndPoint._StatsCollector.Send.QtyZip.Collect(1);
                    if ((_CurrentProperties & (TALDABEXPacketProperties.Crypted | TALDABEXPacketProperties.GZipped)) == 0)
                        _EndPoint._StatsCollector.Send.QtyRegular.Collect(1);
                }
            }
            catch (Exception E)
            {
                _EndPoint.Close();
                throw new Exception(LoadResources.LoadPack.Translate("Erreur à l'écriture sur le support réseau"), E);
            }
        }

        /// <summary>
        /// Finishes any open layers and closes the writer; every error is swallowed, so this Close
        /// never throws.
        /// </summary>
        public override void Close()
        {
            try
            {
                this.Clean();

                try
                {
                    if (_NetworkLayerWriter != null)
                        _NetworkLayerWriter.Close();
                }
                catch { }

                base.Close();
            }
            catch { }
        }

        #endregion
    }

    /// <summary>
    /// Buffers outgoing bytes in a fixed 5808-byte array and sends them on a blocking socket only
    /// when the buffer fills or Flush is called.
    /// </summary>
    class TALDABEXNetworkWriter : Stream
    {
        private const int _InternalBufInCharLen = 4096;
        /// <summary>
        /// Serves both as the socket send timeout (30000 ms) and as the bound on Flush's retries:
        /// 30 * 100 = 3000 sleeps of 10 ms.
        /// </summary>
        private const int _SendTimeOutSecs = 30;
        public const int WriteBufferSize = 5808; // Taille en octets du buffer d'écriture

        private NetworkLayer.Stats.TALDABEXLinkStats _Stats;
        private Socket _Socket;

        /// <summary>
        /// Puts the socket in blocking mode with a 30000 ms send timeout; the socket must not be
        /// null.
        /// </summary>
        public TALDABEXNetworkWriter(Socket clientSocket, NetworkLayer.Stats.TALDABEXLinkStats Stats)
            : this(Stats)
        {
            _Socket = clientSocket;
            _Socket.Blocking = true;
            _Socket.SendTimeout = Convert.ToInt32(_SendTimeOutSecs * 1000);
        }

        public TALDABEXNetworkWriter(System.Net.Sockets.TcpClient clientTcp, NetworkLayer.Stats.TALDABEXLinkStats Stats)
            : this(Stats)
        {
            _Socket = clientTcp.Client;
            _Socket.Blocking = true;
            _Socket.SendTimeout = Convert.ToInt32(_SendTimeOutSecs * 1000);
        }

        // Implémentation de la gestion du flux
        private byte[] _Buffer = null;
        private int _NBuffer = 0;

        /// <summary>
        /// Shared by both public constructors to allocate the buffer and store the stats that Flush
        /// feeds.
        /// </summary>
        private TALDABEXNetworkWriter(NetworkLayer.Stats.TALDABEXLinkStats Stats)
        {
            _Stats = Stats;
            _Buffer = new Byte[WriteBufferSize];
            _NBuffer = 0;
        }

        /// <summary>
        /// Sends the whole buffer, looping because Send may take fewer bytes than offered. After
        /// each partial send it sleeps 10 ms, and after 3000 such retries it gives up with a
        /// TimeoutException; progress does not reset the retry count.
        /// </summary>
        public override void Flush()
        {
            if (_NBuffer > 0)
            {
                int Index = 0;
                int ErrOccured = 0;
                while (Index < _NBuffer)
                {
                    int Sent = _Socket.Send(_Buffer, Index, _NBuffer - Index, SocketFlags.None);
                    if (Sent < 0)
                        throw new IOException(LoadResources.LoadPack.Translate("Impossible d'envoyer des données sur le réseau !"));
                    Index += Sent;

                    if (Index < _NBuffer)
                    {
                        ErrOccured++;
                        if (ErrOccured > _SendTimeOutSecs * 100)
                            throw new TimeoutException(LoadResources.LoadPack.Translate("Impossible d'envoyer des données sur le réseau (trop de temps passé à essayer d'envoyer sans succès) !"));

                        // Laisse le temps au réseau de se vider s'il n'arrive plus à suivre le débit d'envoi
                        Thread.Sleep(10);
                    }
                }
                // Counts the bytes actually put on the socket, which is different from the payload
                // volume counted by TALDABEXNetStream.
                _Stats.VolumeTransmitted.Collect(_NBuffer);

                // The buffer is emptied only after everything has been sent; if Send throws, the
                // bytes stay buffered.
                _NBuffer = 0;
            }
        }

        #region Redefinition du Stream qui permet d'écrire dans le réseau

        public override bool CanRead
        {
            get
            {
                return false;
            }
        }

        public override bool CanSeek
        {
            get
            {
                return false;
            }
        }

        public override bool CanWrite
        {
            get
            {
                return true;
            }
        }

        public override long Length
        {
            get
            {
                throw new NotSupportedException();
            }
        }

        public override long Position
        {
            get
            {
                throw new NotSupportedException();
            }
            set
            {
                throw new NotSupportedException();
            }
        }

        public override int Read(byte[] buffer, int offset, int count)
        {
            throw new NotSupportedException();
        }

        public override long Seek(long offset, SeekOrigin origin)
        {
            throw new NotSupportedException();
        }

        public override void SetLength(long value)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Copies into the buffer and sends it whenever it is full before copying more. For
        /// example, 10000 bytes into an empty buffer copies 5808, sends them on the next pass, then
        /// keeps 4192 buffered until Flush.
        /// </summary>
        public override void Write(byte[] buffer, int offset, int count)
        {
            while (count > 0)
            {
                if (_NBuffer == WriteBufferSize)
                    Flush();

                int CBytes = WriteBufferSize - _NBuffer;
                if (CBytes > count)
                    CBytes = count;

                Array.Copy(buffer, offset, _Buffer, _NBuffer, CBytes);

                _NBuffer += CBytes;
                offset += CBytes;
                count -= CBytes;
            }
        }

        #region Extensions for StringBuilder and Stream

        /// <summary>
        /// Same chunked UTF-8 encoding as TALDABEXNetStream.Write(StringBuilder), but the bytes go
        /// straight into the buffer. Init uses it for packet headers, which therefore skip the
        /// encoding chain.
        /// </summary>
        public void Write(StringBuilder Msg)
        {
            Encoder MsgEncoder = Encoding.UTF8.GetEncoder();

            int MsgSize = Msg.Length;
            if (MsgSize > 0)
            {
                char[] MsgBufInChar = new char[_InternalBufInCharLen];
                // _InternalBuffersLen here is the 8192 declared below, which gives the same
                // 16388-byte output buffer.
                Byte[] MsgBuffer = new Byte[_InternalBuffersLen * 2 + 4];
                int MsgOffset = 0;
                int MsgBufferSize = 0;
                do
                {
                    int MsgBufInCharSize = 0;
                    if (MsgSize > _InternalBufInCharLen)
                        MsgBufInCharSize = _InternalBufInCharLen;
                    else
                        MsgBufInCharSize = MsgSize;

                    Msg.CopyTo(MsgOffset, MsgBufInChar, 0, MsgBufInCharSize);

                    MsgBufferSize = MsgEncoder.GetBytes(MsgBufInChar, 0, MsgBufInCharSize, MsgBuffer, 0, (MsgBufInCharSize != _InternalBufInCharLen));
                    MsgOffset += MsgBufInCharSize;
                    MsgSize -= MsgBufInCharSize;
                    if (MsgBufferSize > 0)
                        this.Write(MsgBuffer, 0, MsgBufferSize);
                }
                while (MsgBufferSize > 0);
            }
        }

        private const int _InternalBuffersLen = 1024 * 8;
        /// <summary>
        /// Copies a source stream until its Read returns zero. The bytes are only buffered, so
        /// Flush is still needed to send the tail.
        /// </summary>
        public void Write(Stream Stream)
        {
            Byte[] Buffer = new Byte[_InternalBuffersLen];

            int ReadLen = 0;
            int BufLen = Buffer.Length;
            do
            {
                ReadLen = Stream.Read(Buffer, 0, BufLen);

                if (ReadLen > 0)
                    Write(Buffer, 0, ReadLen);
            }
            while (ReadLen > 0);
        }

        #endregion
        #endregion

    }
}
