/*
 * Reads mail from a POP3 server over a plain TCP connection and rebuilds each message as text.
 * Pop3MailClient sends one command per call, checks that the reply starts with +OK, and reads
 * multi-line replies line by line until a lone dot. ListMails creates Mail objects that carry only
 * an id and a size. RetrieveMail then feeds that same object its header lines through AddHeader
 * and its body lines through AppendBody, so the charset and transfer-encoding headers take effect
 * before the body is decoded. Each public operation hooks the progress object's Canceling event
 * for its own duration, and cancelling closes the socket.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace NetworkLayer.Utilitaires.MailClients
{
    #region Mail

    /// <summary>
    /// Holds one message as listed and then retrieved: headers are kept as raw CRLF-terminated
    /// lines and searched on demand, and the body is decoded as each line is appended.
    /// </summary>
    public class Mail
    {
        /// <summary>
        /// Message number and size in octets, as given by the server's LIST reply.
        /// </summary>
        public readonly string Id;
        public readonly long Size;

        /// <summary>
        /// False until RetrieveMail adds the first header line; a Mail that has only been listed
        /// stays false.
        /// </summary>
        private bool _Retrieved;
        public bool Retrieved
        {
            get { return _Retrieved; }
        }

        private System.Text.StringBuilder _Headers;

        private System.Text.StringBuilder _MessageBody;
        /// <summary>
        /// Set after each appended line that ended with a hard break; the CRLF is written before
        /// the next line instead of after this one, so the finished body has no line break after
        /// its last line.
        /// </summary>
        private bool _BodyLineBreakPending = false;
        public string MessageBody
        {
            get { return _MessageBody.ToString(); }
        }

        /// <summary>
        /// Charset used to turn decoded body bytes into text; stays UTF-8 unless a text/plain
        /// Content-Type header names an ISO charset, UTF-8 or ASCII.
        /// </summary>
        private System.Text.Encoding _BodyEncoding = System.Text.Encoding.UTF8;
        /// <summary>
        /// Unknown means body lines are taken as they are; only quoted-printable is decoded, and
        /// any other Content-Transfer-Encoding value makes AddHeader throw NotSupportedException.
        /// </summary>
        private System.Net.Mime.TransferEncoding _TransfertEncoding = System.Net.Mime.TransferEncoding.Unknown;

        internal Mail(string Id, long Size)
        {
            this.Id = Id;
            this.Size = Size;

            _Retrieved = false;
            _Headers = new System.Text.StringBuilder();
            _MessageBody = new System.Text.StringBuilder();
        }

        public string GetHeaderValue(string Header, string DefaultValue)
        {
            // The header name goes into the pattern as given, and the match is case-insensitive;
            // the first matching line wins and its value runs up to that line's CRLF, e.g.
            // GetHeaderValue("Subject", "") on "subject: Hi\r\n" returns "Hi".
            var r = new System.Text.RegularExpressions.Regex(Header + ": (.*)\r\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            var m = r.Match(_Headers.ToString());
            if (m.Success && m.Groups.Count > 1 && m.Groups[1].Success)
                return m.Groups[1].Value;
            return DefaultValue;
        }

        internal void AddHeader(string Header)
        {
            _Retrieved = true;
            // The CRLF is restored on each stored line because GetHeaderValue's pattern relies on
            // it to end the value.
            _Headers.Append(Header).Append("\r\n");
            string t = Header.ToLower();
            if (t.StartsWith("content-type: "))
            {
                // For an ISO charset, the name after charset= is cut at the next semicolon and
                // trimmed, e.g. "Content-Type: text/plain; charset=ISO-8859-15; format=flowed"
                // selects iso-8859-15. Other text/plain charsets must match one of the two exact
                // lines below, and non-text types leave the encoding unchanged.
                if (t.StartsWith("content-type: text/plain; charset=iso-"))
                    _BodyEncoding = System.Text.Encoding.GetEncoding(t.Substring("content-type: text/plain; charset=".Length).Split(';')[0].Trim());
                else
                    switch (Header.ToLower())
                    {
                        case "content-type: text/plain; charset=utf-8":
                            _BodyEncoding = System.Text.Encoding.UTF8;
                            break;
                        case "content-type: text/plain; charset=ascii":
                            _BodyEncoding = System.Text.Encoding.ASCII;
                            break;
                    }
            }
            else if (t.StartsWith("content-transfer-encoding: "))
            {
                switch (t)
                {
                    case "content-transfer-encoding: quoted-printable":
                        _TransfertEncoding = System.Net.Mime.TransferEncoding.QuotedPrintable;
                        break;
                    default:
                        throw new System.NotSupportedException(LoadResources.LoadPack.Translate("Mail illisible : format de transfert (content-transfer-encoding) non géré (utilisez quoted-printable) !"));
                }
            }
        }

        /// <summary>
        /// Receives one body line without its terminator. A quoted-printable line is first decoded
        /// to bytes, with each =XX replaced by the byte of that hex value and the rest copied as
        /// ASCII; the bytes are then turned into text with the current charset.
        /// </summary>
        internal void AppendBody(byte[] BodyPart)
        {
            switch (_TransfertEncoding)
            {
                case System.Net.Mime.TransferEncoding.QuotedPrintable:
                    using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
                    {
                        // Escapes are looked for within this line only, e.g. "caf=C3=A9" gives the
                        // bytes 63 61 66 C3 A9, which UTF-8 decodes to "café".
                        var r = new System.Text.RegularExpressions.Regex("=[0-9A-Z]{2}", System.Text.RegularExpressions.RegexOptions.Multiline);
                        string data = System.Text.Encoding.ASCII.GetString(BodyPart);
                        // A trailing = is a soft line break: it is dropped and the pending flag
                        // stays false, so the next line is joined without a CRLF, e.g. "Hello="
                        // then "World" becomes "HelloWorld".
                        bool softBreak = data.EndsWith("=");
                        if (softBreak) data = data.Substring(0, data.Length - 1);
                        int pos = 0;
                        int length = 0;
                        // pos moves past each escape (its index plus the three characters of =XX),
                        // and the text between escapes is copied unchanged.
                        while (r.IsMatch(data, pos))
                        {
                            var m = r.Match(data, pos);
                            length = m.Index - pos;
                            if (length > 0)
                            {
                                byte[] bb = System.Text.Encoding.ASCII.GetBytes(data.Substring(pos, length));
                                ms.Write(bb, 0, bb.Length);
                            }
                            ms.WriteByte(System.Convert.ToByte(m.Groups[0].Value.Substring(1), 16));
                            pos = m.Index + 3;
                        }
                        length = data.Length - pos;
                        if (length > 0)
                        {
                            byte[] bb = System.Text.Encoding.ASCII.GetBytes(data.Substring(pos, length));
                            ms.Write(bb, 0, bb.Length);
                        }
                        if (_BodyLineBreakPending) _MessageBody.Append("\r\n");
                        _MessageBody.Append(_BodyEncoding.GetString(ms.ToArray()));
                        _BodyLineBreakPending = !softBreak;
                    }
                    break;
                // Without quoted-printable, the raw line bytes are decoded with the charset, and a
                // line break always separates this line from the next one.
                default:
                    if (_BodyLineBreakPending) _MessageBody.Append("\r\n");
                    _MessageBody.Append(_BodyEncoding.GetString(BodyPart));
                    _BodyLineBreakPending = true;
                    break;
            }
        }
    }

    #endregion

    #region Pop3MailClient

    public class Pop3MailClient : System.Net.Sockets.TcpClient, IMailClient
    {
        #region Private
        private string _ReadHeaderLine()
        {
            return System.Text.Encoding.ASCII.GetString(_ReadFromServer());
        }
        private string _ReadServerResponse()
        {
            return System.Text.Encoding.ASCII.GetString(_ReadFromServer());
        }

        /// <summary>
        /// Reads one line byte by byte and returns it without its terminator. It stops at CRLF, at
        /// a lone LF or at the end of the stream, so a closed connection yields whatever was read,
        /// possibly an empty array. A CR that is not followed by LF is kept together with the byte
        /// after it.
        /// </summary>
        private byte[] _ReadFromServer()
        {
            const byte CR = 13;
            const byte LF = 10;
            using (System.IO.MemoryStream data = new System.IO.MemoryStream())
            {
                var stream = this.GetStream();
                while (true)
                {
                    int by = stream.ReadByte();
                    if (by < 0)
                        break;
                    if (by == CR)
                    {
                        int cr2 = stream.ReadByte();
                        if (cr2 < 0)
                            break;
                        if (cr2 == LF)
                            break;
                        else
                        {
                            data.WriteByte((byte)by);
                            data.WriteByte((byte)cr2);
                        }
                    }
                    else if (by == LF)
                        break;
                    else
                        data.WriteByte((byte)by);
                }
                return data.ToArray();
            }
        }

        /// <summary>
        /// Sends the text as ASCII with no added terminator, so every caller appends CRLF itself.
        /// </summary>
        private void _Write(string message)
        {
            System.Text.ASCIIEncoding asen = new System.Text.ASCIIEncoding();
            byte[] ByteGet = asen.GetBytes(message);
            System.Net.Sockets.NetworkStream stream = GetStream();
            stream.Write(ByteGet, 0, ByteGet.Length);
        }

        /// <summary>
        /// Reconnects with the host, port and credentials saved by the last Connect call; before
        /// any Connect these are empty strings and port 110.
        /// </summary>
        private void _AssureIsConnected(TemplateObjet.ProgressTraitment ConnectTraitment)
        {
            if (!this.Connected)
                Connect(ConnectTraitment, this.Host, this.Port, this.Username, this.Password);
        }

        public void Connect(TemplateObjet.ProgressTraitment ConnectTraitment, VNWURL Url)
        {
            // Only the scheme is checked, case-insensitively; host, port, user and password are
            // taken from the URL as they are.
            if (Url.Protocol.ToLower() != "pop3") throw new ArgumentException(LoadResources.LoadPack.Translate("L'URL fournie n'est pas correcte pour le protocole POP3 !"));
            Connect(ConnectTraitment, Url.Host, Url.Port, Url.User, Url.Password);
        }
        #endregion

        private string Host = "";
        private ushort Port = 110;

        private string Username = "";
        private string Password = "";

        #region IMailClient
        /// <summary>
        /// Runs the POP3 login: reads the greeting, then sends USER and PASS, and each reply must
        /// begin with +OK in any letter case. The settings are saved first so that
        /// _AssureIsConnected can repeat the login later.
        /// </summary>
        public void Connect(TemplateObjet.ProgressTraitment ConnectTraitment, string Host, ushort Port, string Username, string Password)
        {
            this.Host = Host;
            this.Port = Port;
            this.Username = Username;
            this.Password = Password;
            // While connecting, a cancel request closes the socket; the handler is removed in
            // finally whatever the outcome.
            ConnectTraitment.Canceling += MailTraitment_Canceling;
            try
            {
                base.Connect(Host, Port);
                string szServerResponse = _ReadServerResponse();
                if (szServerResponse.Substring(0, 3).ToUpper() != "+OK")
                    throw new Exception(LoadResources.LoadPack.StringFormat("Le serveur a répondu de manière inapropriée ({0})!", szServerResponse));
                _Write("USER " + Username + "\r\n");
                szServerResponse = _ReadServerResponse();
                if (szServerResponse.Substring(0, 3).ToUpper() != "+OK")
                    throw new Exception(LoadResources.LoadPack.StringFormat("Le serveur a refusé votre identification ({0})!", szServerResponse));
                _Write("PASS " + Password + "\r\n");
                szServerResponse = _ReadServerResponse();
                if (szServerResponse.Substring(0, 3).ToUpper() != "+OK")
                    throw new Exception(LoadResources.LoadPack.StringFormat("Le serveur a refusé votre mot de passe ({0})!", szServerResponse));
            }
            catch
            {
                // Any failure, including a refused login, closes the connection before the
                // exception is rethrown, so the client is not left half logged in.
                try
                {
                    Close();
                }
                catch { }
                throw;
            }
            finally
            {
                ConnectTraitment.Canceling -= MailTraitment_Canceling;
            }
        }

        /// <summary>
        /// Sends QUIT and closes on +OK. Errors raised after the handler is hooked are swallowed,
        /// and in that case only the network stream is closed.
        /// </summary>
        public void Disconnect(TemplateObjet.ProgressTraitment DisconnectTraitment)
        {
            DisconnectTraitment.Canceling += MailTraitment_Canceling;
            try
            {
                _Write("QUIT\r\n");
                string szServerResponse = _ReadServerResponse();
                if (szServerResponse.Substring(0, 3).ToUpper() != "+OK")
                    throw new Exception(LoadResources.LoadPack.StringFormat("Le serveur a répondu de manière inapropriée ({0})!", szServerResponse));
                Close();
            }
            catch
            {
                try
                {
                    var nsStream = GetStream();
                    if (nsStream != null)
                        nsStream.Close();
                }
                catch { }
            }
            finally
            {
                DisconnectTraitment.Canceling -= MailTraitment_Canceling;
            }
        }

        /// <summary>
        /// Issues LIST and reads one "id size" line per message until the lone dot, e.g. "3 1205"
        /// gives a Mail with Id "3" and Size 1205. These Mail objects carry no content until they
        /// are passed to RetrieveMail.
        /// </summary>
        public Mail[] ListMails(TemplateObjet.ProgressTraitment ListTraitment)
        {
            List<Mail> mails = new List<Mail>();

            // The connection is checked before this method hooks its cancel handler, so a
            // reconnect here hooks and unhooks its own.
            _AssureIsConnected(ListTraitment);

            ListTraitment.Canceling += MailTraitment_Canceling;
            try
            {
                _Write("LIST\r\n");
                string szServerResponse = _ReadServerResponse();
                if (szServerResponse.Substring(0, 3).ToUpper() != "+OK")
                    throw new Exception(LoadResources.LoadPack.StringFormat("Le serveur a répondu de manière inapropriée ({0})!", szServerResponse));
                while (true)
                {
                    szServerResponse = _ReadServerResponse();
                    if (szServerResponse == ".")
                    {
                        break;
                    }
                    else
                    {
                        string[] Splitted = szServerResponse.Split(' ');
                        mails.Add(new Mail(Splitted[0], Convert.ToInt32(Splitted[1])));
                    }
                }
            }
            finally
            {
                ListTraitment.Canceling -= MailTraitment_Canceling;
            }
            return mails.ToArray();
        }

        /// <summary>
        /// Issues RETR and splits the reply at the first empty line. Earlier lines go to AddHeader
        /// as text, and later ones go to AppendBody as raw bytes so the body charset can be
        /// applied. The Mail object is filled in place.
        /// </summary>
        public void RetrieveMail(TemplateObjet.ProgressTraitment RetrieveTraitment, Mail MailToRetrieve)
        {
            _AssureIsConnected(RetrieveTraitment);

            RetrieveTraitment.Canceling += MailTraitment_Canceling;
            try
            {
                _Write("RETR " + MailToRetrieve.Id + "\r\n");
                string szServerResponse = _ReadServerResponse();
                if (szServerResponse.Substring(0, 3).ToUpper() != "+OK")
                    throw new Exception(LoadResources.LoadPack.StringFormat("Erreur à la rétribution du message {0} (le serveur a répondu : {1})!", MailToRetrieve.Id, szServerResponse));

                StringBuilder szMessageBody = new StringBuilder();

                bool bOnHeader = true;
                while (true)
                {
                    if (bOnHeader)
                    {
                        string szHeader = _ReadHeaderLine();
                        if (szHeader == "")
                            bOnHeader = false;
                        else
                            MailToRetrieve.AddHeader(szHeader);
                    }
                    else
                    {
                        byte[] bData = _ReadFromServer();
                        // Only a line made of one dot ends the message.
                        if ((bData.Length == 1) && (bData[0] == (byte)'.'))
                            break;
                        else
                            MailToRetrieve.AppendBody(bData);
                    }
                }
            }
            finally
            {
                RetrieveTraitment.Canceling -= MailTraitment_Canceling;
            }
        }

        /// <summary>
        /// Issues DELE for the mail's id; the server's reply must begin with +OK.
        /// </summary>
        public void Delete(TemplateObjet.ProgressTraitment DeleteTraitment, Mail MailToDelete)
        {
            _AssureIsConnected(DeleteTraitment);

            DeleteTraitment.Canceling += MailTraitment_Canceling;
            try
            {
                _Write("DELE " + MailToDelete.Id + "\r\n");
                string szServerResponse = _ReadServerResponse();
                if (szServerResponse.Substring(0, 3).ToUpper() != "+OK")
                    throw new Exception(LoadResources.LoadPack.StringFormat("Erreur à l'effacement du message {0} (le serveur a répondu : {1})!", MailToDelete.Id, szServerResponse));
            }
            finally
            {
                DeleteTraitment.Canceling -= MailTraitment_Canceling;
            }
        }

        /// <summary>
        /// Closing the client is the only reaction to cancelling; the interrupted command is not
        /// retried.
        /// </summary>
        private void MailTraitment_Canceling(object sender, EventArgs e)
        {
            Close();
        }
        #endregion
    }

    #endregion
}
