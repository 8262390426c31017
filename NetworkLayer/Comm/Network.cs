/*
 * Builds and sends an HTTP/1.1 response for a request that arrived on a slot endpoint. Text
 * content goes as UTF-8 into a memory buffer that is created on first use, and Flush sends it.
 * Embedded resources, files and other streams go straight to WriteFromStream instead.
 * WriteFromStream takes Content-Length from the stream and queues one raw packet whose StreamWrite
 * handler writes the GetRawHeaders block and then the stream. After that, headers count as sent,
 * and the KeepAlive, ResponseCode, LastModified, ContentType and ContentDisposition setters throw
 * HeadersAlreadySentException.
 */
using System;
using System.Net;
using System.Text;
using System.Net.Sockets;
using logger;
using LoadResources;
using System.Reflection;
using System.IO;

namespace NetworkLayer.Comm
{
    public class TALDABEXNonStoppableSlot : System.Exception
    {
        public TALDABEXNonStoppableSlot()
        {
        }
    }

    public class VNWHTTPResponse
    {
        /// <summary>
        /// Set once WriteFromStream has queued its packet; the header setters check it.
        /// </summary>
        bool _HeadersSent = false;
        /// <summary>
        /// Holds text from Write until Flush; null when nothing has been written since the last
        /// flush.
        /// </summary>
        System.IO.MemoryStream _InternalBuffer = null;

        System.Net.HttpStatusCode _ResponseCode = System.Net.HttpStatusCode.OK;
        System.DateTime _ContentLastModified = DateTime.Now;
        long _ContentLength = 0L;
        bool _KeepAlive = false;
        string _ContentType = "text/html; charset=utf-8";
        string _ContentDisposition = "";

        string EndLine = "";

        /// <summary>
        /// Only adds the Transfer-Encoding line in GetRawHeaders; unlike the header properties, it
        /// stays writable after the headers are sent.
        /// </summary>
        public bool ChunkedTransfer = false;

        public readonly VNWHTTPRequest Request = null;

        internal VNWHTTPResponse(VNWHTTPRequest Request, string EndLine)
        {
            this.Request = Request;
            this.EndLine = EndLine;
        }

        public long ContentLength
        {
            get
            {
                return _ContentLength;
            }
            set
            {
                _ContentLength = value;
            }
        }

        public bool KeepAlive
        {
            get
            {
                return _KeepAlive;
            }
            set
            {
                if (_HeadersSent)
                    throw new HeadersAlreadySentException();
                _KeepAlive = value;

            }
        }

        public System.Net.HttpStatusCode ResponseCode
        {
            get
            {
                return _ResponseCode;
            }
            set
            {
                if (_HeadersSent)
                    throw new HeadersAlreadySentException();
                _ResponseCode = value;
            }
        }

        public System.DateTime LastModified
        {
            get
            {
                return _ContentLastModified;
            }
            set
            {
                if (_HeadersSent)
                    throw new HeadersAlreadySentException();
                _ContentLastModified = value;
            }
        }

        public string ContentType
        {
            get
            {
                return _ContentType;
            }
            set
            {
                if (_HeadersSent)
                    throw new HeadersAlreadySentException();
                _ContentType = value;
            }
        }

        public string ContentDisposition
        {
            get
            {
                return _ContentDisposition;
            }
            set
            {
                if (_HeadersSent)
                    throw new HeadersAlreadySentException();
                _ContentDisposition = value;
            }
        }

        /// <summary>
        /// Lines end in Environment.NewLine because of AppendLine, and a final empty line separates
        /// headers from the body. The reason phrase is the enum name, so 404 gives "HTTP/1.1 404
        /// NotFound". Date and Last-Modified use the "R" (RFC 1123) format in UTC.
        /// </summary>
        public byte[] GetRawHeaders()
        {
            StringBuilder Headers = new StringBuilder();
            Headers.Append("HTTP/1.1 ");
            Headers.Append(((int)_ResponseCode).ToString());
            Headers.Append(" ");
            Headers.AppendLine(System.Enum.GetName(typeof(HttpStatusCode), _ResponseCode));

            Headers.Append("Date: ");
            Headers.AppendLine(DateTime.UtcNow.ToString("R"));

            Headers.Append("Server: Rensaren Replication Service's Embedded WebServer (Rel. ");
            Headers.Append(LoadPack.ProductTrunk);
            Headers.Append("/");
            Headers.Append(LoadPack.ProductRelease);
            Headers.Append(" [Revision ");
            Headers.Append(LoadPack.ProductRelease);
            Headers.AppendLine("])");

            Headers.Append("Last-Modified: ");
            Headers.AppendLine(_ContentLastModified.ToUniversalTime().ToString("R"));

            // A zero length leaves out Content-Length entirely.
            if (_ContentLength > 0L)
            {
                Headers.Append("Content-Length: ");
                Headers.AppendLine(_ContentLength.ToString());
            }

            if (_ContentDisposition != "")
            {
                Headers.Append("Content-Disposition: ");
                Headers.AppendLine(_ContentDisposition);
            }

            if (_KeepAlive)
            {
                Headers.AppendLine("Keep-Alive: timeout=15, max=15");
                Headers.AppendLine("Connection: Keep-Alive");
            }
            else
            {
                Headers.AppendLine("Connection: close");
            }

            Headers.Append("Content-Type: ");
            Headers.AppendLine(_ContentType);

            if (ChunkedTransfer)
                Headers.AppendLine("Transfer-Encoding: chunked");

            Headers.AppendLine();
            return System.Text.Encoding.UTF8.GetBytes(Headers.ToString());
        }

        /// <summary>
        /// Empty strings are skipped, so they never create the buffer.
        /// </summary>
        public void Write(string Content)
        {
            if (Content != "")
            {
                if (_InternalBuffer == null)
                    _InternalBuffer = new MemoryStream();
                byte[] Buffer = System.Text.Encoding.UTF8.GetBytes(Content);
                _InternalBuffer.Write(Buffer, 0, Buffer.Length);
            }
        }

        public void WriteLine(string Content)
        {
            Write(Content);
            Write("\r\n");
        }

        /// <summary>
        /// Formats Content with Args for the culture of the request's endpoint slot, then buffers
        /// the result like Write.
        /// </summary>
        public void Translate(string Content, params object[] Args)
        {
            Write(LoadPack.StringLangFormat(Request.EndPoint.SlotCulture, Content, Args));
        }

        /// <summary>
        /// The resource is looked up in the assembly that called this method; if it is absent,
        /// UEG_Exception is raised before any state changes. The stream is closed after
        /// WriteFromStream returns or throws.
        /// </summary>
        public void PushBinResource(string ResName)
        {
            Stream ResStream = Assembly.GetCallingAssembly().GetManifestResourceStream(ResName);
            if (ResStream == null)
                throw new UEG_Exception(33554499, ResName);

            try
            {
                LastModified = Request.EndPoint.ParentDaemon.OnlineSince;
                WriteFromStream(ResStream);
            }
            finally
            {
                ResStream.Close();
            }
        }

        /// <summary>
        /// FileMode.Open makes a missing file throw before anything is sent. The write time is
        /// already UTC, so ToUniversalTime in GetRawHeaders leaves it unchanged.
        /// </summary>
        public void PushBinFile(String Filename)
        {
            Stream ResStream = File.Open(Filename, FileMode.Open, FileAccess.Read, FileShare.Read);

            try
            {
                LastModified = File.GetLastWriteTimeUtc(Filename);
                WriteFromStream(ResStream);
            }
            finally
            {
                ResStream.Close();
            }
        }

        /// <summary>
        /// Replaces any ContentLength set earlier with the stream's full Length, so the stream must
        /// support Length. _HeadersSent is set only after SendPacket returns, so an exception there
        /// leaves the setters usable.
        /// </summary>
        public void WriteFromStream(System.IO.Stream Flux)
        {
            _ContentLength = Flux.Length;
            TALDABEXPacket SendPacket = TALDABEXPacket.BuildRaw();
            SendPacket.StreamWrite += delegate(TALDABEXPacket.StreamWriteEventArgs Args)
            {
                Args.OutputStream.Write(GetRawHeaders());
                Args.OutputStream.Write(Flux);
            };
            Request.EndPoint.SendPacket(SendPacket);
            _HeadersSent = true;
        }

        /// <summary>
        /// When Final is false, the status becomes 206 PartialContent through the field, which
        /// skips the setter's sent-headers check. The buffer is rewound because Write leaves its
        /// position at the end. It is dropped in finally, so later writes start a fresh buffer.
        /// With nothing buffered, nothing is sent.
        /// </summary>
        internal void Flush(bool Final)
        {
            if (!Final)
                _ResponseCode = HttpStatusCode.PartialContent;
            if (_InternalBuffer != null)
                try
                {
                    _InternalBuffer.Flush();
                    _InternalBuffer.Seek(0L, SeekOrigin.Begin);
                    WriteFromStream(_InternalBuffer);
                }
                finally
                {
                    _InternalBuffer = null;
                }
        }

        public class HeadersAlreadySentException : System.Exception
        {
            public HeadersAlreadySentException()
                : base(LoadPack.Translate("Impossible de modifier les entêtes : celles-ci ont déjà été envoyées"))
            {

            }
        }
    }
}
