/*
 * Holds one remote site's settings and connection state, and handles the HTTP exchange with it.
 * GetPusherQuery builds each pusher's three data queries once per table name and caches them.
 * SendToSite gets a client from GetWebClient, which rebuilds it through Cleanup when it is missing
 * or more than two hours old. It then adds the action, protocol fields and an MD5 token, posts to
 * URL, and splits the reply into a status and a reason. A NEW CHALLENGE reply swaps the export key
 * and AES IV, RELOAD sets ReloadRevisions, and both then throw a retry exception.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using sydaZo.IPSIO.ipsPushers;

using TemplateObjet;
using RepGestionSQL;
using RepGestionBase;

using RepMetier;
using IOLicence;
using InfosReaders;

using System.Security.Cryptography;
using System.Web;

using DalvaFen.Utilitaires;
using System.IO;
using System.Collections.Specialized;
using NetworkLayer.Comm;

using LoadResources;
using NetworkLayer.Utilitaires;
using System.Net;
using System.Net.Cache;
using sydaZo.Parametrage;

namespace sydaZo.IPSIO
{
    public class ipsSite
    {
        private ReplicationDaemon Daemon;

        /// <summary>
        /// Set when the site replies RELOAD, just before the retry exception is thrown; nothing in
        /// this class clears it.
        /// </summary>
        public bool ReloadRevisions = false;
        public int SyncStep = 0;

        public string SiteName = "";
        public string URL = "";

        public string NoSiSite = "";
        public string NoMagasin = "";
        /// <summary>
        /// ipsPusherModele formats this value directly into its tax join, so it must be a value
        /// that the SQL comparison with tax.no_pays accepts.
        /// </summary>
        public string NoPays = "";
        public string NoMagasinsStockImm = "";
        public string NoMagasinsStockDiff = "";
        public string NoMagasinsPV = "";
        public string NoMonnaie = "";


        public string SignExportKey = ""; // Send as signature
        public string SignImportKey = ""; // Receive as signature

        public string AuthID = "";

        public StockMethod StockMethod = StockMethod.All;
        public int StockDiffere = 0;

        public ipsPopFromServer POP = null;


        /// <summary>
        /// Must be assigned before ChangeExportKey runs, since that method overwrites its IV.
        /// </summary>
        public SymmetricAlgorithm AESProvider = null;

        public CookieAwareWebClient WebClient = null;
        /// <summary>
        /// Time of the last Cleanup; GetWebClient rebuilds the client once this is more than two
        /// hours old.
        /// </summary>
        public DateTime WebClientLastReset = DateTime.Now;

        public DateTime DontSendBefore = DateTime.Now.AddDays(-1);
        /// <summary>
        /// Starts a day in the past so the first InformTA call is not held back.
        /// </summary>
        private DateTime _LastInformTADate = DateTime.Now.AddDays(-1);

        public ipsSite(ReplicationDaemon Daemon)
        {
            this.Daemon = Daemon;
        }

        public Dictionary<String, ipsSiteStatus> StatusByPusherId = new Dictionary<string, ipsSiteStatus>();
        public Dictionary<String, ipsSiteStatus> StatusByTableName = new Dictionary<string, ipsSiteStatus>();
        /// <summary>
        /// Holds three generated queries per table name, filled lazily by GetPusherQuery.
        /// </summary>
        private Dictionary<String, String[]> QueriesCacheByTableName = new Dictionary<string, string[]>();

        /// <summary>
        /// Writes Source as UTF-8 through a StreamWriter and returns its first Len bytes. Disposing
        /// the writer flushes the text, and ToArray still works on the closed stream. A
        /// 16-character ASCII string yields exactly 16 bytes, but a Source whose encoding is
        /// shorter than Len makes Array.Copy throw.
        /// </summary>
        internal byte[] ExtractBytes(String Source, int Len)
        {
            using (MemoryStream RawStream = new MemoryStream())
            {
                using (StreamWriter SW = new StreamWriter(RawStream))
                {
                    SW.Write(Source);
                }
                byte[] Result = new byte[Len];
                Array.Copy(RawStream.ToArray(), Result, Len);
                return Result;
            }
        }

        /// <summary>
        /// Derives the AES IV from the first 16 bytes of the new key, then stores the key used for
        /// signing. If the key is too short, the extraction throws and the old key stays in place.
        /// </summary>
        internal void ChangeExportKey(String NewKey)
        {
            AESProvider.IV = ExtractBytes(NewKey, 16);
            this.SignExportKey = NewKey;
        }

        internal void ChangeImportKey(String NewKey)
        {
            this.SignImportKey = NewKey;
        }

        /// <summary>
        /// Builds query variants 0, 1 and 2 for a table on the first request and caches them by
        /// TableName. Later calls, and any other pusher with the same table name, get the stored
        /// text. Query must be 0 to 2 or the array index throws.
        /// </summary>
        internal string GetPusherQuery(ipsPusher Pusher, int Query)
        {
            if (!QueriesCacheByTableName.ContainsKey(Pusher.TableName))
            {
                String[] NewQueriesCache = new string[3];
                for (int i = 0; i < NewQueriesCache.Length; i++)
                    NewQueriesCache[i] = Pusher.ComputeGetDataQuery(this, i);
                QueriesCacheByTableName[Pusher.TableName] = NewQueriesCache;
            }
            return QueriesCacheByTableName[Pusher.TableName][Query];
        }

        /// <summary>
        /// Replaces the shared client with a new instance, dropping any cookies the old one held,
        /// and restarts the two-hour age clock.
        /// </summary>
        public WebClient Cleanup()
        {
            CookieAwareWebClient NewClient = new CookieAwareWebClient();
            NewClient.TimeOut = 600000; // 10 minutes
            // Any exception from setting the cache policy is swallowed; the client is still
            // configured and installed.
            try
            {
                NewClient.CachePolicy = new RequestCachePolicy(RequestCacheLevel.BypassCache);
            }
            catch
            {
            }
            NewClient.Encoding = System.Text.Encoding.UTF8;
            WebClientLastReset = DateTime.Now;
            WebClient = NewClient;
            return NewClient;
        }

        /// <summary>
        /// Reuses the current client unless it is null, as after a failed upload, or more than 7200
        /// seconds have passed since the last reset. For example, a client reset 2 h 1 min ago
        /// (7260 s) is replaced.
        /// </summary>
        internal WebClient GetWebClient(ProgressTraitment PushTraitment)
        {
            CookieAwareWebClient Client = WebClient;

            TimeSpan TS = DateTime.Now - WebClientLastReset;
            if ((Client == null) || (TS.TotalSeconds > 2 * 3600))
            {
                // On nettoie
                Cleanup();
                Client = WebClient;
            }

            return Client;
        }

        /// <summary>
        /// Hashes Key, DataToSign, Action, the licence id and AuthID with MD5, concatenated in that
        /// order as UTF-8 text. The CryptoStream output goes to a stream that discards it, since
        /// only the hash is used. Reordering the writes changes the token.
        /// </summary>
        internal String ComputeSignature(String Key, String Action, String DataToSign)
        {
            using (MD5 Cipher = MD5.Create())
            {
                using (CryptoStream csEncrypt = new CryptoStream(new DummyStream(), Cipher, CryptoStreamMode.Write))
                {
                    using (StreamWriter swEncrypt = new StreamWriter(csEncrypt))
                    {
                        swEncrypt.Write(Key);
                        swEncrypt.Write(DataToSign);
                        swEncrypt.Write(Action);
                        swEncrypt.Write(Daemon.Environment.LicenceID);
                        swEncrypt.Write(AuthID);
                    }
                }
                // Cipher.Hash is read only here because disposing the writer closed the
                // CryptoStream, which is what finalizes the hash.
                return Md5Hash.FormatHash(Cipher.Hash, false);
            }
        }

        /// <summary>
        /// Signs the data field only for push; other actions sign an empty string. It reads
        /// Args["action"], so it must run after that key has been added.
        /// </summary>
        private void AddExportSignature(NameValueCollection Args)
        {
            String DataToSign;
            if (Args["action"] == "push")
                DataToSign = ComputeSignature(SignExportKey, Args["action"], Args["data"]);
            else
                DataToSign = ComputeSignature(SignExportKey, Args["action"], "");
            Args.Add("token", DataToSign);
        }

        internal void InformTA(ProgressTraitment InformTraitment, ipsPusher Pusher, int SizeInBytes)
        {
            TimeSpan TS = DateTime.Now - _LastInformTADate;
            // TimeSpan.Seconds is only the seconds component, so this returns early only when the
            // last inform time lies at least a whole second in the future, as after the clock
            // moved back. Otherwise each call broadcasts a START_PUSH notice with the site name,
            // pusher name and size.
            if (TS.Seconds < 0) return;

            Daemon.OptionalBroadCast(InformTraitment, "IPSNOTICE", String.Format("({0}) START_PUSH {1} ({2})", SiteName, Pusher.HumanName, SizeInBytes), SessionType.Daemon, false, false, null);
            _LastInformTADate = DateTime.Now;
        }

        /// <summary>
        /// Posts Cmd with Args to URL and returns the status line of the reply, putting the rest in
        /// ErrStr. Each pass either returns or throws, so the loop body runs once per call.
        /// </summary>
        internal String SendToSite(ProgressTraitment SendTraitment, string Cmd, NameValueCollection Args, out String ErrStr)
        {
            while (true)
            {
                SendTraitment.CancelCheck();

                WebClient Client = GetWebClient(SendTraitment);
                // A passed collection is extended in place, and Add appends. Reusing the same Args
                // for another call therefore gives action, v, sdv and token two values each.
                if (Args == null) Args = new NameValueCollection();
                Args.Add("action", Cmd);
                Args.Add("v", "2");
                Args.Add("sdv", LoadPack.ProductRelease);
                AddExportSignature(Args);

                byte[] Reply;
                try
                {
                    Reply = Client.UploadValues(URL, "POST", Args);
                }
                catch
                {
                    // Clearing the client makes the next GetWebClient call build a fresh one
                    // through Cleanup.
                    WebClient = null; // Force Cleanup
                    throw;
                }

                string StrReply = System.Text.Encoding.UTF8.GetString(Reply);

                string Status = "";
                string Reason = "";
                // The reply is split at its first newline: "OK\nfine" gives Status OK and Reason
                // fine, and "RELOAD\n" gives RELOAD with an empty reason. A reply with no newline
                // leaves both empty and returns "".
                int Pos = StrReply.IndexOf('\n', 0);
                if (Pos >= 0)
                {
                    Status = StrReply.Substring(0, Pos);
                    if (StrReply.Length > Pos + 1)
                        Reason = StrReply.Substring(Pos + 1);
                    else
                        Reason = "";
                }
                switch (Status)
                {
                    case "RELOAD":
                        ReloadRevisions = true;
                        throw new ipsPushToServer.RetryException(LoadPack.Translate("Le site a demandé une mise au point des révisions !"));
                    case "NEW CHALLENGE":
                        // The reason text is the new export key. It must yield at least 16 UTF-8
                        // bytes, or ChangeExportKey throws instead of the retry exception.
                        ChangeExportKey(Reason);
                        throw new ipsPushToServer.RetryException(LoadPack.Translate("Le site a publié un nouveau challenge !"));
                }
                // Any other status, including an empty one, is returned to the caller unchanged.
                ErrStr = Reason;
                return Status;
            }
        }
    }
}
