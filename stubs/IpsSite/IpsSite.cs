// Stand-in for a web shop's synchronisation end point (http://<main_domain_name>/core/io/), the
// site that 056 sydaZo's IPSIO pushes the catalogue, customers, orders and parcels to
// (ipsPushToServer, ipsSite.SendToSite) and pulls the shop's orders and customers from
// (ipsPopFromServer). No such site runs here. This one answers from what it was sent: it hands
// each session of the service (a cookie) a challenge, keeps every pushed record (decoded with the
// site's key, auth_id) under its revision, lists those revisions back, keeps every key asked by
// "check", and serves by "pop" the SOAP messages queued on it (Queue), each until "confirm" names it.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Xml;

namespace sydaZo.IPSIO
{
    public class IpsSiteStandIn : IDisposable
    {
        private readonly HttpListener _Listener = new HttpListener();
        private readonly string _AuthID;
        private readonly Dictionary<string, string> _Challenges = new Dictionary<string, string>();
        private readonly object _Lock = new object();
        private readonly Dictionary<string, long> _Revisions = new Dictionary<string, long>();
        private readonly List<XmlElement> _Records = new List<XmlElement>();
        private readonly Queue<KeyValuePair<string, string>> _ToPop = new Queue<KeyValuePair<string, string>>();
        private readonly List<string> _Confirmed = new List<string>();
        private int _NextTag = 0;

        /// <summary>Answers on http://127.0.0.1:Port/core/io/, Port free, the site's key being AuthID (si_site.auth_id).</summary>
        public IpsSiteStandIn(string AuthID)
        {
            _AuthID = AuthID;
            for (int Candidate = 21000 + new Random().Next(8000); ; Candidate++)
            {
                _Listener.Prefixes.Clear();
                _Listener.Prefixes.Add(string.Format("http://127.0.0.1:{0}/core/io/", Candidate));
                try { _Listener.Start(); Port = Candidate; break; }
                catch (HttpListenerException) { }
            }
            new Thread(Serve) { IsBackground = true, Name = "IPS stand-in" }.Start();
        }

        public readonly int Port;

        /// <summary>The records pushed so far, each a copy of its element.</summary>
        public XmlElement[] Records { get { lock (_Lock) return _Records.ToArray(); } }

        /// <summary>The tags "confirm" named.</summary>
        public string[] Confirmed { get { lock (_Lock) return _Confirmed.ToArray(); } }

        /// <summary>Queues a SOAP message (a SOAPMsg's XML) for the service's next "pop".</summary>
        public void Queue(string SoapMsg)
        {
            lock (_Lock)
            {
                _ToPop.Enqueue(new KeyValuePair<string, string>((++_NextTag).ToString(), SoapMsg));
                Monitor.PulseAll(_Lock);
            }
        }

        public void Dispose()
        {
            _Listener.Close();
        }

        private void Serve()
        {
            while (_Listener.IsListening)
            {
                HttpListenerContext Context;
                try { Context = _Listener.GetContext(); }
                catch (Exception) { return; }
                ThreadPool.QueueUserWorkItem(delegate
                {
                    string Reply;
                    try { Reply = Answer(Context.Request, Context.Response); }
                    catch (Exception e) { Reply = "KO\n" + e.Message; }
                    byte[] Bytes = Encoding.UTF8.GetBytes(Reply);
                    try
                    {
                        Context.Response.OutputStream.Write(Bytes, 0, Bytes.Length);
                        Context.Response.Close();
                    }
                    catch (Exception) { }
                });
            }
        }

        private string Answer(HttpListenerRequest Request, HttpListenerResponse Response)
        {
            Dictionary<string, string> Args = new Dictionary<string, string>();
            foreach (string Key in Request.QueryString.AllKeys)
                Args[Key] = Request.QueryString[Key];
            if (Request.HasEntityBody)
                using (StreamReader Body = new StreamReader(Request.InputStream, Encoding.UTF8))
                    foreach (string Pair in Body.ReadToEnd().Split('&'))
                    {
                        int i = Pair.IndexOf('=');
                        if (i > 0) Args[WebUtility.UrlDecode(Pair.Substring(0, i))] = WebUtility.UrlDecode(Pair.Substring(i + 1));
                    }
            string Action;
            Args.TryGetValue("action", out Action);

            switch (Action)
            {
                case "pop":
                    lock (_Lock)
                    {
                        // Long poll: an empty box answers after a few seconds, or as soon as a message comes
                        if (_ToPop.Count == 0) Monitor.Wait(_Lock, 3000);
                        if (_ToPop.Count == 0) return "OK\n0\n";
                        KeyValuePair<string, string> Next = _ToPop.Peek();
                        return "OK\n" + Next.Key + "\n" + Next.Key + "\n" + Next.Value;
                    }
                case "confirm":
                    lock (_Lock)
                    {
                        if (_ToPop.Count > 0 && _ToPop.Peek().Key == Args["tag"]) _ToPop.Dequeue();
                        _Confirmed.Add(Args["tag"]);
                    }
                    return "CONFIRMED\n";
            }

            // What the service sends is encrypted with the challenge this site gave its session: a client without one (the
            // service's, once it reloads its sites) is given a new challenge
            string Challenge;
            lock (_Lock)
            {
                Cookie Session = Request.Cookies["ipssession"];
                if (Session == null || !_Challenges.TryGetValue(Session.Value, out Challenge))
                {
                    string Id = Guid.NewGuid().ToString("N");
                    _Challenges[Id] = Challenge = Guid.NewGuid().ToString("N");
                    Response.AppendHeader("Set-Cookie", "ipssession=" + Id + "; Path=/");
                    return "NEW CHALLENGE\n" + Challenge;
                }
            }

            switch (Action)
            {
                case "revisionsList":
                    {
                        StringBuilder Lines = new StringBuilder();
                        lock (_Lock)
                            foreach (KeyValuePair<string, long> Rev in _Revisions)
                                Lines.Append(Rev.Key).Append(':').Append(Rev.Value).Append('\n');
                        return "OK\n" + Lines;
                    }
                case "check":
                    return "OK\n" + Args["data"];
                case "prepareFullPush":
                case "finishFullPush":
                    return "OK\n";
                case "push":
                    {
                        string Opt;
                        Args.TryGetValue("opt", out Opt);
                        XmlDocument Doc = new XmlDocument();
                        Doc.LoadXml(Decode(Args["data"], Opt == null ? 0 : Convert.ToInt32(Opt), Challenge));
                        lock (_Lock)
                            foreach (XmlElement Revision in Doc.DocumentElement.SelectNodes("revision"))
                            {
                                long Id = Convert.ToInt64(Revision.GetAttribute("id"));
                                foreach (XmlNode Record in Revision.ChildNodes)
                                {
                                    XmlElement Element = Record as XmlElement;
                                    if (Element == null) continue;
                                    long Known;
                                    if (!_Revisions.TryGetValue(Element.Name, out Known) || Known < Id) _Revisions[Element.Name] = Id;
                                    if (Element.HasChildNodes || Element.HasAttributes) _Records.Add((XmlElement)Element.CloneNode(true));
                                }
                            }
                        return "OK\n";
                    }
                default:
                    return "KO\nUNKNOWN ACTION " + Action;
            }
        }

        /// <summary>Base64, then (opt 2) AES with the site's key and the challenge, then (opt 1) gzip.</summary>
        private string Decode(string Data, int Opt, string Challenge)
        {
            Stream Flux = new MemoryStream(Convert.FromBase64String(Data));
            if ((Opt & 2) == 2)
            {
                Rijndael Aes = Rijndael.Create();
                Aes.Mode = CipherMode.CBC;
                Aes.Key = FirstBytes(_AuthID);
                Aes.IV = FirstBytes(Challenge);
                Flux = new CryptoStream(Flux, Aes.CreateDecryptor(), CryptoStreamMode.Read);
            }
            if ((Opt & 1) == 1)
                Flux = new GZipStream(Flux, CompressionMode.Decompress);
            using (StreamReader Reader = new StreamReader(Flux))
                return Reader.ReadToEnd();
        }

        private static byte[] FirstBytes(string Text)
        {
            byte[] Result = new byte[16];
            Array.Copy(Encoding.UTF8.GetBytes(Text), Result, 16);
            return Result;
        }
    }
}
