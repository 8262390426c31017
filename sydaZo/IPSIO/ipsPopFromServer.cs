/*
 * Runs a background worker that repeatedly polls a site's URL for data to import, applies each
 * received request to the database and then confirms the batch back to the site. Start launches
 * the worker thread, whose loop calls _Listen until Stop sets _Ended. _Listen sends a signed pop
 * request and hands the reply to Traitment, which parses it and returns an ID to confirm or null.
 * A non-empty ID makes _Listen send a signed confirm request. The worker thread and Stop share
 * _Ended, _Thread and _WebClient.
 */
using System;
using System.Text;
using System.Net;
using System.Threading;
using System.IO;
using System.Data;

using logger;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using RepGestionSQL;
using sydaZo.Importation;
using sydaZo.Importation.Requests;
using GestionBase.ClassWrite;
using InfosReaders;
using TemplateObjet;
using LoadResources;
using NetworkLayer.Utilitaires;
using NetworkLayer.Comm;
using DalvaFen;

namespace sydaZo.IPSIO
{
    public class ipsPopFromServer
    {
        /// <summary>
        /// Set by Stop to end the loop and checked by _Listen and Traitment before they do any
        /// work; the worker resets it to false on exit.
        /// </summary>
        bool _Ended = false;
        /// <summary>
        /// Created in _Listen when null and then reused for every later request. Stop clears and
        /// disposes it, so the next _Listen builds a fresh client.
        /// </summary>
        CookieAwareWebClient _WebClient = null;
        ProgressTraitment _Traitment = null;
        ReplicationDaemon _ParentDaemon = null;
        ipsSite _Site = null;
        /// <summary>
        /// Incremented before every pop request and sent as rid; confirm requests do not carry it.
        /// </summary>
        int _RequestId = 0;
        Thread _Thread = null;

        public ipsPopFromServer(ReplicationDaemon ParentDaemon, ipsSite Site)
        {
            _ParentDaemon = ParentDaemon;
            _Site = Site;
        }

        public void Start()
        {
            // Starting an instance that is already running first stops it and joins the old
            // thread, so two loops never share these fields.
            if (_Thread != null)
                Stop();

            // Taken once per Start and used for cancel checks, cancelable sleeps and getting SQL
            // connections.
            _Traitment = _ParentDaemon.GetGeneralTraitment();
            _Ended = false;
        
            _Thread = new Thread(
                delegate()
                {
                    _ParentDaemon.ALogs.Enter(true, "Gestion du site «{0}»", _Site.SiteName);
                  
                    try
                    { 
                        // Each pass does one pop and at most one confirm; when the reply needs no
                        // work, the next pass starts at once without a pause.
                        while (!_Ended)
                        {
                            _Traitment.CancelCheck();
                            try
                            {
                                _Listen(null);
                            }
                            catch (ipsPushToServer.PushException e)
                            {
                                // A push error whose text contains " IS CLOSED " is treated as a
                                // temporary closure and waits 60s; other push errors wait 30s.
                                if (e.ErrStr.Contains(" IS CLOSED "))
                                {
                                    _ParentDaemon.Logs.AddWarning(LoadPack.StringFormat("La réplication de {0} vers Rensaren est provisoirement fermée ! ({1})", _Site.SiteName, e.ErrStr));
                                    _ParentDaemon.ALogs.Enter(false, "Attente 60secs");
                                    try
                                    {
                                        _Traitment.CancelableSleep(60000); // 1min
                                    }
                                    finally
                                    {
                                        _ParentDaemon.ALogs.Exit();
                                    }
                                }
                                else
                                {
                                    _ParentDaemon.AddLogError(e);
                                    _ParentDaemon.ALogs.Enter(false, "Attente 30secs");
                                    try
                                    {
                                        _Traitment.CancelableSleep(30000); // 30secs
                                    }
                                    finally
                                    {
                                        _ParentDaemon.ALogs.Exit();
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Stop cancels the pending download: that is no error to wait on.
                                if (_Ended) break;
                                _ParentDaemon.AddLogError(e);
                                _ParentDaemon.ALogs.Enter(false, "Attente 30secs");
                                try
                                {
                                    _Traitment.CancelableSleep(30000); // 30secs
                                }
                                finally
                                {
                                    _ParentDaemon.ALogs.Exit();
                                }
                            }
                        }
                    }
                    catch (CancelException)
                    {
                        // A CancelException from CancelCheck, a cancelable sleep or a request ends
                        // the whole loop, not just the current pass.
                        _ParentDaemon.Information(LoadPack.Translate("Demande de fin de l'écoute IPS par un sous-système"));
                    }
                    finally
                    {
                        _ParentDaemon.ALogs.Exit();
                    }
                    
                    // Resetting both fields lets Start be called again; a null _Thread tells Stop
                    // there is nothing to wait for.
                    _Ended = false;
                    _Thread = null;
                }
            );
            
            _Thread.Name = "IPS S->P";
            
            _Thread.Start();
        }

        public void Stop()
        {
            // The flag is set before _Thread is read, so a loop that is still running sees it on
            // its next check.
            _Ended = true;
        
            Thread t = _Thread;
            if (t == null)
                return;
        
            WebClient wc = _WebClient;
            if (wc != null)
            {
                // The field is cleared before disposal so the worker never picks up the disposed
                // client again.
                _WebClient = null;
                wc.CancelAsync();
                wc.Dispose();
            }
            
            // Blocks until the worker thread has left its loop.
            t.Join();
        }

        /// <summary>
        /// A null or empty ConfirmTag sends a pop; any other value sends a confirm for that tag.
        /// The pop branch recurses at most once, into the confirm branch, so one call makes at most
        /// two requests.
        /// </summary>
        void _Listen(string ConfirmTag)
        {
            if (_Ended)
                return;

            CookieAwareWebClient wc = _WebClient;
            if (wc == null)
            {
                wc = new CookieAwareWebClient();
                _WebClient = wc;
            }

            string token;
            if (ConfirmTag == null || ConfirmTag == "")
            {
                _ParentDaemon.ALogs.Enter(false, "Ecoute");
                try
                {
                    // The token signs the action name with the site's import key. After a NEW
                    // CHALLENGE reply, later requests are signed with the replaced key.
                    token = _Site.ComputeSignature(_Site.SignImportKey, "pop", "");
                    _RequestId++;
                    // The whole response is loaded into memory before Traitment reads it line by
                    // line.
                    using (StreamReader Data = new StreamReader(new MemoryStream(wc.DownloadData(new Uri(string.Format("{0}?action=pop&protocol=2&sdv={1}&token={2}&rid={3}", _Site.URL, LoadPack.ProductRelease, token, _RequestId))), false)))
                    {
                        _ParentDaemon.ALogs.Replace(false, "Traitement des données importées");
                        string tag = Traitment(Data);
                        // Only an OK reply whose requests were all processed yields a tag. An
                        // exception from the confirm request propagates to the loop's handlers.
                        if (tag != "" && tag != null)
                            _Listen(tag);
                    }
                }
                finally
                {
                    _ParentDaemon.ALogs.Exit();
                }
            }
            else
            {
                _ParentDaemon.ALogs.Enter(false, "Validation");
                try
                {
                    token = _Site.ComputeSignature(_Site.SignImportKey, "confirm", "");
                    // The body of the confirm response is not read.
                    wc.DownloadData(new Uri(string.Format("{0}?action=confirm&sdv={1}&tag={2}&token={3}", _Site.URL, LoadPack.ProductRelease, ConfirmTag, token)));
                }
                finally
                {
                    _ParentDaemon.ALogs.Exit();
                }
            }
        }

        /// <summary>
        /// Parses one pop reply. For example, the lines "OK", "5", "17" followed by a SOAP message
        /// process the message and return "17", which _Listen then confirms. The lines "OK", "0"
        /// return null, so no confirm is sent.
        /// </summary>
        string Traitment(StreamReader Data)
        {
            if (_Ended)
                return null;

            _ParentDaemon.ALogs.Replace(false, "Importation données");
        
            // Leading dots are trimmed, so a first line of "..OK" matches "OK".
            string FirstLine = Data.ReadLine().TrimStart(new char[] { '.' });
            
            switch (FirstLine)
            {
            case "OK":
                {
                    string NextTag = Data.ReadLine();
                   
                    // 0 est utilisé quand il n'y a plus de données à traiter
                    if (NextTag == "0")
                        break;

                    // This line is the ID returned for confirmation.
                    string StringID = Data.ReadLine();
                    SOAPMsg msg = SOAPMsg.LoadFromXML(Data);
                    if (msg == null)
                        throw new Exception(LoadPack.Translate("Le message PUSH du site n'a pas pu être décodé !"));

                    
                    // All requests in the message share one pooled connection. The finally block
                    // releases it even when a request throws.
                    IDbConnection Connexion = _ParentDaemon.SqlPool.GetConnection(_Traitment);
                    try
                    {
                        StringBuilder RetMsg = new StringBuilder();
                        foreach (SOAPRequest Item in msg.Requests)
                        {
                        	_ParentDaemon.ALogs.Enter(true, LoadPack.StringFormat("Importation de {0}", Item.HumanName().ToLower()));
                        	try
                        	{
                            	// Each request is marked as coming from a push and tagged with
                            	// this site's number before it runs.
                            	Item.IsFromPush = true;
                            	Item.SetIdSite(_Site.NoSiSite);
                                Item.Process(new ContexteReplicateur(_Traitment, _ParentDaemon.CreateEnvironment(), Connexion), RetMsg);
                            }
                            finally
                            {
                            	_ParentDaemon.ALogs.Exit();
                            }
                        }
                       
                        // This is reached only after every request succeeds. An exception from any
                        // request skips it, so that message is never confirmed.
                        return StringID; // Donnée traitée, identifiant à confirmer
                    }
                    catch (CancelException)
                    {
                    }
                    finally
                    {
                        _ParentDaemon.SqlPool.Delock(Connexion);
                    }

                    // A cancel raised while processing is swallowed here. The connection is still
                    // released, null is returned and no confirm follows.
                    break;
                }
            case "KO":
                // The rest of the body becomes the error text that the loop's handler inspects to
                // choose how long to wait.
                throw new ipsPushToServer.PushException(FirstLine, Data.ReadToEnd());

            case "NEW CHALLENGE":
                // The rest of the body is stored as the new import key. Null is returned, so
                // nothing is confirmed on this pass.
                _Site.ChangeImportKey(Data.ReadToEnd());
                break;
            
            case "CONFIRMED":
                break;
            
            default:
                // Any other first line is an error that carries that line and the rest of the
                // body.
                throw new ipsPushToServer.PushException(FirstLine, Data.ReadToEnd());
            }
            return null; // Donnée non-traité on arrete la boucle
        }
    }
}
