/*
 * Sends customer orders to a remote order-screening service and later polls it for each order's
 * verdict, storing the result in the fianet_sac and fianet_sac_info columns of si_entcdecli.
 * Process is the static entry point: for each site with an id it reads that site's orders in state
 * Demande or Encours, builds one instance with the site's credentials, passes Demande orders to
 * Submit and Encours orders to Check. Submit builds an XML description of each order, sends it and
 * moves the order to Encours; Check downloads the verdict and writes the mapped CtrlState back.
 * Each call uses one web client for all its orders and serializes remote requests through a
 * per-instance lock. Database connections are taken from the pool only around reads and updates,
 * never while the lock is held.
 */
using System;
using System.Data;
using System.Text;
using System.Net.Cache;
using System.Web;
using System.Xml;
using System.Threading;
using System.Collections.Generic;
using System.Globalization;

using TemplateObjet;
using Parametrage;

using DalvaFen;

using GestionBase;
using RepMetier;
using RepGestionBase;
using TemplateObjet.API;
using RepGestionBase.Replication;
using RepGestionSQL;
using InfosReaders;
using NetworkLayer.Utilitaires;
using sydaZo.Parametrage;
using IOLicence;

namespace sydaZo.GestionCdes.FIAnet
{
    /// <summary>
    /// Holds one site's credentials and its production or test switch; every URL the class builds
    /// is picked from a production/test pair of constants by that switch.
    /// </summary>
    public class FIAnet_SAC
    {
        /// <summary>
        /// Pairs of endpoints for submission, back office and verdict check; the {n} placeholders
        /// are filled by string.Format in GetBackOfficeURL and Check.
        /// </summary>
        private const string _FIAnetCdeValidURL_Production = "https://secure.FIA-NET.com/fscreener/engine/stacking.cgi";
        private const string _FIAnetCdeValidURL_Test = "https://secure.FIA-NET.com/pprod/engine/stacking.cgi";
        private const string _FIAnetBackOfficeURL_Production = "https://secure.FIA-NET.com/fscreener/BO/visucheck_detail.php?sid={0}&log={1}&pwd={2}&rid={3}";
        private const string _FIAnetBackOfficeURL_Test = "https://secure.FIA-NET.com/pprod/BO/visucheck_detail.php?sid={0}&log={1}&pwd={2}&rid={3}";
        private const string _FIAnetCheckURL_Production = "https://secure.FIA-NET.com/fscreener/get_validation.cgi?SiteID={0}&Pwd={1}&RefID={2}&Mode=mini&RepFT=0";
        private const string _FIAnetCheckURL_Test = "https://secure.FIA-NET.com/pprod/engine/get_validation.cgi?SiteID={0}&Pwd={1}&RefID={2}&Mode=mini&RepFT=0";

        /// <summary>
        /// Values are stored as integers in fianet_sac. Process selects only Demande (1) and
        /// Encours (2); Submit writes Encours; Check writes Demande, Erreur, PasBon, Bon or
        /// Excellent, or leaves Encours when the answer settles nothing.
        /// </summary>
        public enum CtrlState
        {
            Aucun = 0,
            Demande = 1,
            Encours = 2,
            Erreur = 3,
            PasBon = 4,
            Bon = 5,
            Excellent = 6,
            Livraison = 7,
            Abandon = 8
        }

        /// <summary>
        /// Traces d'activité dans le serveur avant master
        /// </summary>
        public NetworkLayer.Comm.TALDABEXDaemon.ActivityLogs ALogs = null;

        /// <summary>
        /// Site id goes into every request and into the submitted XML; the login is only used in
        /// the back-office URL, and the password in the back-office and check URLs.
        /// </summary>
        private string _FIAnet_SiteId = "";
        private string _FIAnet_Log = "";
        private string _FIAnet_Pwd = "";
        /// <summary>
        /// Used as the type attribute of every product line in Submit; no per-article value
        /// replaces it.
        /// </summary>
        private FIAnetTypeProduits _TypeProduitParDefault = FIAnetTypeProduits.VETEMENT_AUTRES;
        private bool _ProductionMode = false;
        /// <summary>
        /// Lock taken around each remote request in Submit and Check. It belongs to the instance,
        /// so only calls on the same instance wait for one another; Process builds a new instance
        /// for each site.
        /// </summary>
        readonly object _OneAccessOnly = new object();

        /// <summary>
        /// Stores the values as given, with no checks; an empty site id still produces requests.
        /// </summary>
        public FIAnet_SAC(
                    NetworkLayer.Comm.TALDABEXDaemon.ActivityLogs ActiveLogger,
                    string SiteID,
                    string LogName,
                    string Pwd,
                    bool ProductionMode)
        {
            this.ALogs = ActiveLogger;
            this._FIAnet_SiteId = SiteID;
            this._FIAnet_Log = LogName;
            this._FIAnet_Pwd = Pwd;
            this._ProductionMode = ProductionMode;
        }

        /// <summary>
        /// Chooses the submission endpoint from the production switch.
        /// </summary>
        private string GetSACURL()
        {
            if (_ProductionMode)
                return _FIAnetCdeValidURL_Production;
            else
                return _FIAnetCdeValidURL_Test;
        }
        /// <summary>
        /// Chooses the verdict-check endpoint, whose three placeholders take site id, password and
        /// order code.
        /// </summary>
        private string GetSACCheckURL()
        {
            if (_ProductionMode)
                return _FIAnetCheckURL_Production;
            else
                return _FIAnetCheckURL_Test;
        }
        /// <summary>
        /// Replaces &lt;, &gt;, &amp;, " and ' with XML entities so client, address and product
        /// text cannot break the built XML. A null value passes through as null, and AppendFormat
        /// then writes nothing for it.
        /// </summary>
        private static string EscapeXml(string value)
        {
            return value == null ? null : System.Security.SecurityElement.Escape(value);
        }

        /// <summary>
        /// Builds a back-office link for this site. For example, with site id "42", the result ends
        /// in sid=42&amp;log=...&amp;pwd=...&amp;rid={0}, and the caller formats it again with the
        /// order reference. The site id is inserted as given, unescaped.
        /// </summary>
        public string GetBackOfficeURL()
        {
            string strBOURL;
            if (_ProductionMode)
                strBOURL = _FIAnetBackOfficeURL_Production;
            else
                strBOURL = _FIAnetBackOfficeURL_Test;

            // The last placeholder is kept as a literal "{0}" so the caller can insert the order
            // reference later. The login and password are escaped for the URL.
            return string.Format(strBOURL, _FIAnet_SiteId, Uri.EscapeDataString(_FIAnet_Log), Uri.EscapeDataString(_FIAnet_Pwd), "{0}");
        }

        /// <summary>
        /// Returns true if Submit sent at least one order for any site; the outcome of Check does
        /// not affect the result. Sites whose FIAnet_Id is empty are skipped without querying.
        /// </summary>
        public static bool Process(ProgressTraitment SubmitTraitment, RepEnvironment RepEnv, params ConfigSiteInternet[] Sites)
        {
            bool result = false;

            foreach (ConfigSiteInternet scfg in Sites)
            {
                if (scfg.ExtendedConfig.FIAnet_Id != "")
                {
                    bool somethingToDo = false;
                    // Both lists are filled by the reader callback below before either Submit or
                    // Check runs, so an order that Submit moves to Encours is not also checked in
                    // the same pass.
                    List<string> cdeToPush = new List<string>(), cdeToCheck = new List<string>();
                    // Restricts the query to this site and to the two states this method acts on,
                    // so every row lands in one of the two lists.
                    SQLDirectReader Qry = new SQLDirectReader(RepEnv.Daemon.SqlPool, string.Format("SELECT no_si_entcdecli, fianet_sac FROM si_entcdecli WHERE no_si_site = {0} AND (fianet_sac = {1} OR fianet_sac = {2})", scfg.NoSite, (int)FIAnet_SAC.CtrlState.Demande, (int)FIAnet_SAC.CtrlState.Encours));
                    // Runs during Qry.Execute and reads every row; somethingToDo avoids building
                    // an instance when the site has no pending orders.
                    Qry.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            somethingToDo = true;
                            // Column 1 is the state. Demande goes to submission; anything else,
                            // which the query limits to Encours, goes to verdict checking.
                            if (SqlDataResult.DataReader.GetInt32(1) == (int)FIAnet_SAC.CtrlState.Demande)
                                cdeToPush.Add(SqlDataResult.DataReader.GetString(0));
                            else
                                cdeToCheck.Add(SqlDataResult.DataReader.GetString(0));
                        }
                    };

                    Qry.Execute(SubmitTraitment);
                    if (somethingToDo)
                    {
                        // One instance per site, so each site's credentials and production switch
                        // apply to its own orders.
                        FIAnet_SAC Ctrl = new FIAnet_SAC(
                                RepEnv.Daemon.ALogs,
                                scfg.ExtendedConfig.FIAnet_Id,
                                scfg.ExtendedConfig.FIAnet_Login,
                                scfg.ExtendedConfig.FIAnet_Password,
                                scfg.ExtendedConfig.FIAnet_Production
                                );

                        if (cdeToPush.Count > 0)
                        {
                            // The |= keeps result true once any site has submitted something.
                            result |= Ctrl.Submit(SubmitTraitment, RepEnv, cdeToPush);
                        }
                        if (cdeToCheck.Count > 0)
                        {
                            // Runs after Submit on the same instance, so both share the same lock.
                            Ctrl.Check(SubmitTraitment, RepEnv, cdeToCheck);
                        }
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Polls the service once per order code and writes the mapped state and info text back to
        /// the order. Each order is handled independently, and its update is written only if the
        /// download and parsing complete.
        /// </summary>
        public void Check(ProgressTraitment SubmitTraitment, RepEnvironment RepEnv, IEnumerable<string> NoCde)
        {
            SqlConnectionsPool pool = RepEnv.Daemon.SqlPool;

            // One client is reused for every order in this call, which keeps its cookies across
            // requests.
            CookieAwareWebClient WClient = new CookieAwareWebClient();
            try
            {
                // 600000 ms is 10 minutes per request; bypassing the cache makes every poll reach
                // the server. Any failure while setting these options is ignored and the client
                // keeps its defaults.
                WClient.TimeOut = 600000;//10 minutes
                WClient.CachePolicy = new RequestCachePolicy(RequestCacheLevel.BypassCache);
                WClient.Encoding = Encoding.UTF8;
            }
            catch
            {
            }

            // Each order gets its own log scope, closed in the finally block below even when the
            // order fails.
            foreach (string nCde in NoCde)
            {
                ALogs.Enter(false, "Contrôle commande");
                try
                {
                    string strCodeFiaNET = "";
                    ALogs.ChangeStep("Lecture commande");
                    // Reads the order through the pool; the formatted code is the reference the
                    // service knows the order by.
                    CommandeClient Cde = CommandeClient.CreateFromNoCdeClient(SubmitTraitment, pool, RepEnv.UserParams, nCde);

                    strCodeFiaNET = Cde.CodeCdeFormated;
                    ALogs.Replace(true, "Vérification réponse FIAnet pour la commande #{0}", strCodeFiaNET);

                    // Starting at Encours means that an answer with no result, or with an
                    // unhandled progress value, leaves the order pending so that the next Process
                    // run checks it again.
                    CtrlState cs = CtrlState.Encours;
                    String info = "";

                    /// Partie synchrone sur la connexion FIAnet, à cause de l'utilisation des cookies
                    /// On veut pouvoir partager la connexion FIAnet
                    ALogs.ChangeStep("Attente dispo. tunnel");
                    // Waits for the instance lock in a way that the running treatment can cancel;
                    // the finally below releases it whether the request succeeds or throws.
                    SubmitTraitment.CancelableEnterMonitor(_OneAccessOnly);
                    try
                    {
                        ALogs.ChangeStep("Contrôle");

                        // récupération du retour FIA-NET
                        try
                        {
                            // Replaces the UTF-8 set at the start with the system default encoding
                            // for decoding this response.
                            WClient.Encoding = Encoding.Default;
                            // Site id, password and order code are each URL-escaped before being
                            // placed in the query string.
                            String codeXmlCheck = WClient.DownloadString(String.Format(GetSACCheckURL(), Uri.EscapeDataString(_FIAnet_SiteId), Uri.EscapeDataString(_FIAnet_Pwd), Uri.EscapeDataString(strCodeFiaNET)));

                            // Création du DOM
                            XmlDocument xmlRes = new XmlDocument();
                            xmlRes.LoadXml(codeXmlCheck);

                            XmlAttribute at;
                            // Any "unluck" element aborts this order. The exception reaches the
                            // per-order catch, is logged, and the order is not updated, so it
                            // stays Encours.
                            foreach (XmlNode cNode in xmlRes.GetElementsByTagName("unluck"))
                            {
                                throw new Exception(LoadResources.LoadPack.StringFormat("Erreur renvoyée par FIAnet : {0}", cNode.InnerText));
                            }

                            // Only the retour attribute of result elements is read. "absente" puts
                            // the order back to Demande, so the next Process run submits it again.
                            foreach (XmlNode cNode in xmlRes.GetElementsByTagName("result"))
                            {
                                at = cNode.Attributes["retour"];
                                if (at != null)
                                {
                                    if (at.Value == "absente")
                                    {
                                        cs = FIAnet_SAC.CtrlState.Demande;
                                    }
                                    else if (at.Value == "trouvee")
                                    {
                                        // For "trouvee", each transaction child is inspected by
                                        // its avancement attribute. Values other than "traitee"
                                        // and "error" leave cs unchanged.
                                        foreach (XmlNode tNode in cNode.ChildNodes)
                                        {
                                            if (tNode.LocalName == "transaction")
                                            {
                                                at = tNode.Attributes["avancement"];
                                                if (at != null)
                                                {
                                                    // A processed transaction is read through
                                                    // analyse/eval. If several eval elements appear, the
                                                    // last one decides cs and info.
                                                    if (at.Value == "traitee")
                                                    {
                                                        foreach (XmlNode aNode in tNode.ChildNodes)
                                                        {
                                                            if (aNode.LocalName == "analyse")
                                                            {
                                                                foreach (XmlNode eNode in aNode.ChildNodes)
                                                                {
                                                                    if (eNode.LocalName == "eval")
                                                                    {
                                                                        XmlAttribute back = eNode.Attributes["info"];
                                                                        if (back != null)
                                                                            info = back.Value;
                                                                        // Maps the eval text to a state: "-1" gives Bon, "0"
                                                                        // gives PasBon, "100" gives Excellent, and any other
                                                                        // text gives Erreur.
                                                                        switch (eNode.InnerText)
                                                                        {
                                                                            case "-1":
                                                                                cs = FIAnet_SAC.CtrlState.Bon;
                                                                                break;
                                                                            case "0":
                                                                                cs = FIAnet_SAC.CtrlState.PasBon;
                                                                                break;
                                                                            case "100":
                                                                                cs = FIAnet_SAC.CtrlState.Excellent;
                                                                                break;
                                                                            default:
                                                                                cs = FIAnet_SAC.CtrlState.Erreur;
                                                                                break;
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                    else if (at.Value == "error")
                                                    {
                                                        // Collects every detail text, each followed by a
                                                        // line break. The \n of each break becomes " - ", so
                                                        // details "A" and "B" end up on one line, separated
                                                        // and followed by " - ".
                                                        cs = FIAnet_SAC.CtrlState.Erreur;
                                                        StringBuilder b = new StringBuilder();
                                                        foreach (XmlNode eNode in tNode.ChildNodes)
                                                        {
                                                            if (eNode.LocalName == "detail")
                                                                b.AppendLine(eNode.InnerText);
                                                        }
                                                        info = b.ToString().Replace("\n", " - ");
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch { throw; }
                    }
                    finally { Monitor.Exit(_OneAccessOnly); }

                    // The connection is requested only after the lock has been released, so a wait
                    // for the database never blocks other remote requests.
                    ALogs.ChangeStep("Attente connexion base");
                    IDbConnection connection = pool.GetConnection(SubmitTraitment);
                    try
                    {
                        ALogs.ChangeStep("Marquage commande");
                        // Overwrites both the state and the info text of the order row keyed by
                        // nCde. When no eval gave info, info is written as an empty string.
                        InstructionUpdate update = new InstructionUpdate("si_entcdecli",
                            new Field[]{
                                new Field("fianet_sac",(int)cs),
                                new Field("fianet_sac_info",info)
                            },
                            nCde);

                        // The update is applied as an Operation on the pooled connection, which
                        // the finally block returns to the pool even if the update throws.
                        Operation op = new Operation(new RepJob(update));
                        op.TraitementOperation(SubmitTraitment, RepEnv, connection);
                    }
                    finally { pool.Delock(connection); }
                }
                // One order's failure (rejected, unreadable) is logged and the next orders are still checked.
                catch (CancelException) { throw; }
                catch (Exception e) { RepEnv.Daemon.AddLogError(e); }
                finally
                {
                    // Closes the scope opened by ALogs.Enter for this order.
                    ALogs.Exit();
                }
            }
        }

        /// <summary>
        /// Returns true when at least one order was sent and marked Encours. Orders whose site has
        /// no id, or whose sending fails, keep their state and are tried again on a later run.
        /// </summary>
        public bool Submit(ProgressTraitment SubmitTraitment, RepEnvironment RepEnv, IEnumerable<string> NoCde)
        {
            // Unless this licence option equals the expected value, nothing is sent and no order
            // changes state.
            if (RepEnv.Daemon.Licence.GetOption(IOLicenceOptions.soumissionSAC) != "3")
                return false;

            bool result = false;

            SqlConnectionsPool pool = RepEnv.Daemon.SqlPool;
            // One client is shared by every order in this call, which keeps its cookies across
            // requests.
            CookieAwareWebClient WClient = new CookieAwareWebClient();

            try
            {
                // Same setup as in Check: a 10-minute timeout and no caching. Any failure while
                // setting these options is ignored.
                WClient.TimeOut = 600000;//10 minutes
                WClient.CachePolicy = new RequestCachePolicy(RequestCacheLevel.BypassCache);
                WClient.Encoding = Encoding.UTF8;
            }
            catch
            {
            }

            foreach (string nCde in NoCde)
            {
                ALogs.Enter(false, "Contrôle commande");
                try
                {
                    // Stays empty when the order's site has no id, which skips the send and leaves
                    // the order in Demande.
                    StringBuilder sXml = new StringBuilder();
                    ALogs.ChangeStep("Attente connexion base");
                    // This connection serves the order, detail and store reads, and is released
                    // before any network request is made.
                    IDbConnection connection = pool.GetConnection(SubmitTraitment);
                    try
                    {
                        ALogs.ChangeStep("Lecture commande");
                        CommandeClient Cde = CommandeClient.CreateFromNoCdeClient(
                            SubmitTraitment,
                            new SqlDirectConnection(pool, connection),
                            RepEnv.UserParams,
                            nCde);

                        // Tests the id on the order's own site configuration, not on the
                        // instance's site id.
                        if (Cde.SiteInternet.ExtendedConfig.FIAnet_Id != "")
                        {
                            Dictionary<string, string[]> infosSup = new Dictionary<string, string[]>();

                            #region InfoSup

                            ALogs.Replace(true, "Soumission de la commande #{0} à FIAnet", Cde.CodeCdeFormated);
                            // Per order detail, reads the sub-family code (used as classement) and
                            // the size code (used as ref). Single quotes in the order number are
                            // doubled inside the quoted literal.
                            SQLDirectReader Qry = new SQLDirectReader(connection, string.Format("SELECT sd.no_si_detcdecli, rfs.code_rfs, cd.code FROM si_detcdecli AS sd LEFT JOIN si_ligcdecli AS sl ON (sl.no_si_ligcdecli = sd.no_si_ligcdecli) LEFT JOIN article AS a ON (a.no_article = sd.no_article) LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) LEFT JOIN modele AS m ON (m.no_modele = c.no_modele) LEFT JOIN sous_famille AS rfs ON (rfs.no_sous_famille = m.no_sous_famille) LEFT JOIN critcode AS cc ON (cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille) LEFT JOIN code AS cd ON (cd.no_code = cc.no_code) WHERE sl.no_si_entcdecli = '{0}'", ("" + Cde.NoCde).Replace("'", "''")));
                            Qry.DatasTraitment += delegate (SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                            {
                                while (SqlDataResult.DataReader.Read())
                                {
                                    string noDetail = SqlDataResult.DataReader.GetString(0);
                                    // When joins yield several rows for one detail, only the first
                                    // is kept.
                                    if (!infosSup.ContainsKey(noDetail))
                                    {
                                        infosSup.Add(noDetail,
                                            new string[]{
                                                SqlDataResult.DataReader.GetString(1),
                                                SqlDataResult.DataReader.GetString(2)
                                            }
                                        );
                                    }
                                }
                            };
                            Qry.Execute(SubmitTraitment);
                            #endregion

                            // Maps the carrier kind to the delivery type code: Point_Retrait and
                            // unlisted kinds give 1, HomeClick 2, ChronoShip 3, Chronopost and
                            // GLS_Standard 4, Choix_Client_Retrait 5. Only type 4 adds a delivery
                            // address, and only type 1 adds a pick-up store.
                            int deliveryType = 0;
                            switch (Cde.Transporteur.TypeTransporteur)
                            {
                                case TypeTransporteur.Point_Retrait:
                                    deliveryType = 1;
                                    break;
                                case TypeTransporteur.HomeClick:
                                    deliveryType = 2;
                                    break;
                                case TypeTransporteur.ChronoShip:
                                    deliveryType = 3;
                                    break;
                                case TypeTransporteur.Chronopost:
                                case TypeTransporteur.GLS_Standard:
                                    deliveryType = 4;
                                    break;
                                case TypeTransporteur.Choix_Client_Retrait:
                                    deliveryType = 5;
                                    break;
                                default:
                                    deliveryType = 1;
                                    break;
                            }

                            sXml.Append(@"<?xml version=""1.0"" encoding=""utf-8"" ?>");
                            sXml.Append("<stack>");
                            sXml.Append("<control>");

                            // An empty title becomes "m.". Only the exact lower-case "sa", "sarl"
                            // or "soc" gives quality 1, so "SA" falls to 2.
                            string title = Cde.Client.Titre.Trim();
                            if (title == "") title = "m.";

                            int title_qual = 2;//M.
                            switch (title)
                            {
                                case "sa":
                                case "sarl":
                                case "soc":
                                    title_qual = 1;//Société (SA, SOC, etc)
                                    break;
                            }

                            sXml.AppendFormat("<utilisateur type=\"facturation\" qualite=\"{0}\">", title_qual);
                            sXml.AppendFormat("<nom titre=\"{0}\">{1}</nom>", EscapeXml(title), EscapeXml(Cde.Client.Nom.ToUpper()));
                            sXml.AppendFormat("<prenom>{0}</prenom>", EscapeXml(FormatString.StylePrenom(Cde.Client.Prenom)));
                            // Strips dashes, dots, plus signs and spaces: "+33 1.23-45" becomes
                            // "3312345".
                            sXml.AppendFormat("<telhome>{0}</telhome>", EscapeXml(Cde.AdresseFacturation.Telephone.Replace("-", "").Replace(".", "").Replace("+", "").Replace(" ", "")));
                            sXml.AppendFormat("<email>{0}</email>", EscapeXml(Cde.Client.Email));
                            sXml.Append("</utilisateur>");
                            sXml.Append("<adresse type=\"facturation\" format=\"1\">");
                            sXml.AppendFormat("<rue1>{0}</rue1>", EscapeXml(Cde.AdresseFacturation.Adresse1));
                            // Joins the second and third address lines and trims, so an empty
                            // Adresse2 with Adresse3 "Bat B" gives "Bat B" and two empty lines
                            // give "".
                            sXml.AppendFormat("<rue2>{0}</rue2>", EscapeXml((Cde.AdresseFacturation.Adresse2 + " " + Cde.AdresseFacturation.Adresse3).Trim()));
                            sXml.AppendFormat("<cpostal>{0}</cpostal>", EscapeXml(Cde.AdresseFacturation.CodePostal.ToUpper()));
                            sXml.AppendFormat("<ville>{0}</ville>", EscapeXml(Cde.AdresseFacturation.Ville.ToUpper()));
                            sXml.AppendFormat("<pays>{0}</pays>", EscapeXml(Cde.AdresseFacturation.Pays.Nom.ToUpper()));
                            sXml.Append("</adresse>");

                            // A separate delivery address is sent only for type 4 carriers.
                            if (deliveryType == 4)
                            {
                                sXml.Append("<adresse type=\"livraison\" format=\"1\">");
                                sXml.AppendFormat("<rue1>{0}</rue1>", EscapeXml(Cde.AdresseLivraison.Adresse1));
                                sXml.AppendFormat("<rue2>{0}</rue2>", EscapeXml((Cde.AdresseLivraison.Adresse2 + " " + Cde.AdresseLivraison.Adresse3).Trim()));
                                sXml.AppendFormat("<cpostal>{0}</cpostal>", EscapeXml(Cde.AdresseLivraison.CodePostal.ToUpper()));
                                sXml.AppendFormat("<ville>{0}</ville>", EscapeXml(Cde.AdresseLivraison.Ville.ToUpper()));
                                sXml.AppendFormat("<pays>{0}</pays>", EscapeXml(Cde.AdresseLivraison.Pays.Nom.ToUpper()));
                                sXml.Append("</adresse>");
                            }

                            sXml.Append("<infocommande>");
                            sXml.AppendFormat("<siteid>{0}</siteid>", EscapeXml(_FIAnet_SiteId));
                            sXml.AppendFormat("<refid>{0}</refid>", EscapeXml(Cde.CodeCdeFormated));

                            // Invariant culture with F2 always gives a dot and two decimals: 12.5
                            // becomes "12.50" whatever the server locale.
                            sXml.AppendFormat("<montant devise=\"EUR\">{0}</montant>", string.Format(CultureInfo.InvariantCulture, "{0:F2}", Cde.TotalGeneralTTC));

                            // The IP element is written only when an IP is known. Its timestamp is
                            // the order date as zero-padded year-month-day hour:minute:second.
                            if (Cde.InternauteIP != "")
                            {
                                DateTime dtCde = Cde.DateCde;
                                sXml.AppendFormat("<ip timestamp=\"{0}\">{1}</ip>", string.Format("{0:0000}-{1:00}-{2:00} {3:00}:{4:00}:{5:00}", dtCde.Year, dtCde.Month, dtCde.Day, dtCde.Hour, dtCde.Minute, dtCde.Second), EscapeXml(Cde.InternauteIP));
                            }

                            sXml.Append("<transport>");
                            sXml.AppendFormat("<type>{0}</type>", deliveryType);
                            sXml.AppendFormat("<nom>{0}</nom>", EscapeXml(Cde.Transporteur.Nom));
                            // A speed element is added only for Chronopost (2) and GLS_Standard
                            // (1).
                            switch (Cde.Transporteur.TypeTransporteur)
                            {
                                case TypeTransporteur.Chronopost:
                                    sXml.Append("<rapidite>2</rapidite>");
                                    break;
                                case TypeTransporteur.GLS_Standard:
                                    sXml.Append("<rapidite>1</rapidite>");
                                    break;
                            }

                            if (deliveryType == 1)
                            {
                                // For type 1 the store is read from the order's No_Magasin on the
                                // same open connection. This also covers carrier kinds that fell
                                // into the default branch.
                                InfosMagasin magasin = InfosMagasin.CreateFromNo(SubmitTraitment, new SqlDirectConnection(pool, connection), Cde.No_Magasin);

                                sXml.Append("<pointrelais>");
                                sXml.AppendFormat("<identifiant>{0}</identifiant>", EscapeXml("" + magasin.CodeMagasin));
                                sXml.AppendFormat("<enseigne>{0}</enseigne>", EscapeXml(magasin.Libelle.ToUpper()));
                                sXml.Append("<adresse>");
                                sXml.AppendFormat("<rue1>{0}</rue1>", EscapeXml(magasin.Adresse1));
                                sXml.AppendFormat("<rue2>{0}</rue2>", EscapeXml((magasin.Adresse2 + " " + magasin.Adresse3).Trim()));
                                sXml.AppendFormat("<cpostal>{0}</cpostal>", EscapeXml(magasin.CodePostal.ToUpper()));
                                sXml.AppendFormat("<ville>{0}</ville>", EscapeXml(magasin.Ville.ToUpper()));
                                sXml.AppendFormat("<pays>{0}</pays>", EscapeXml(magasin.Pays.Nom.ToUpper()));
                                sXml.Append("</adresse>");
                                sXml.Append("</pointrelais>");
                            }

                            sXml.Append("</transport>");

                            // nbproduit is the sum of TotalQteEnCommande over the order lines,
                            // while each product element carries its own detail quantity Qte_cde.
                            int nbArticles = 0;
                            foreach (LigneCommandeClient lc in Cde)
                                nbArticles += lc.TotalQteEnCommande;

                            sXml.AppendFormat("<list nbproduit=\"{0}\">", nbArticles);
                            foreach (LigneCommandeClient lc in Cde)
                            {
                                foreach (DetailLigneCommandeClient dc in lc)
                                {
                                    // A detail missing from infosSup is still listed, with "?" for
                                    // classement and ref.
                                    int prodFIAN = (int)_TypeProduitParDefault;
                                    string classement = "?", refProduit = "?";
                                    if (infosSup.ContainsKey(dc.NoDetail))
                                    {
                                        classement = infosSup[dc.NoDetail][0];
                                        refProduit = infosSup[dc.NoDetail][1];
                                    }
                                    // The label joins the upper-cased model code, the web label
                                    // and the upper-cased size label with spaces; unit prices use
                                    // the same invariant two-decimal format as the total.
                                    sXml.AppendFormat("<produit type=\"{0}\" classement=\"{1}\" ref=\"{2}\" nb=\"{3}\" prixunit=\"{4}\">{5}</produit>",
                                        prodFIAN,
                                        EscapeXml(classement),
                                        EscapeXml(refProduit),
                                        dc.Qte_cde,
                                        string.Format(CultureInfo.InvariantCulture, "{0:F2}", dc.Pvuttc),
                                        EscapeXml(lc.Produit.CodeModele.ToUpper() + " " + lc.Produit.LibelleInternet + " " + dc.Taille.Libelle.ToUpper()));
                                }
                            }
                            sXml.Append("</list>");

                            // Decided by the first character of the formatted order code: '2'
                            // gives 2, and '0' or any other character gives 1.
                            int paymentType = 1;
                            switch (Cde.CodeCdeFormated[0])
                            {
                                case '0':
                                    paymentType = 1;
                                    break;
                                case '2':
                                    paymentType = 2;
                                    break;
                            }

                            sXml.AppendFormat("<saisiecommande>{0}</saisiecommande>", paymentType);
                            sXml.Append("</infocommande>");
                            sXml.Append("<paiement>");
                            sXml.Append("<type>carte</type>");
                            sXml.Append("</paiement>");
                            sXml.Append("</control>");
                            sXml.Append("</stack>");
                        }
                    }
                    finally { pool.Delock(connection); }

                    // A non-empty buffer means a full XML document was built for this order.
                    if (sXml.Length > 0)
                    {
                        /// Partie synchrone sur la connexion FIAnet, à cause de l'utilisation des cookies
                        /// On veut pouvoir partager la connexion FIAnet
                        ALogs.ChangeStep("Attente dispo. tunnel");
                        // Cancelable wait on the instance lock; the finally below releases it
                        // after the request, whatever its outcome.
                        SubmitTraitment.CancelableEnterMonitor(_OneAccessOnly);
                        try
                        {
                            ALogs.ChangeStep("Envoi");
                            // The whole XML is URL-escaped and sent as the controlcallback query
                            // parameter of a single GET, after the raw site id.
                            StringBuilder sURL = new StringBuilder();
                            sURL.Append(GetSACURL());
                            sURL.Append("?siteid=");
                            sURL.Append(_FIAnet_SiteId);
                            sURL.Append("&controlcallback=");
                            sURL.Append(Uri.EscapeDataString(sXml.ToString()));

                            try
                            {
                                // Responses are decoded with the system default encoding, as in
                                // Check.
                                WClient.Encoding = Encoding.Default;
                                String response = WClient.DownloadString(sURL.ToString());
                                // Création du DOM
                                XmlDocument xmlRes = new XmlDocument();
                                xmlRes.LoadXml(response);

                                // An "unluck" element throws before the order is marked, so it
                                // stays in Demande and is sent again on a later run.
                                foreach (XmlNode cNode in xmlRes.GetElementsByTagName("unluck"))
                                {
                                    throw new Exception(LoadResources.LoadPack.StringFormat("Erreur renvoyée par FIAnet : {0}", cNode.InnerText));
                                }
                            }
                            catch { throw; }
                        }
                        finally { Monitor.Exit(_OneAccessOnly); }

                        ALogs.ChangeStep("Attente connexion base");
                        // Reuses the variable for a fresh pooled connection, because the first one
                        // was released before the request.
                        connection = pool.GetConnection(SubmitTraitment);
                        try
                        {
                            ALogs.ChangeStep("Marquage commande");
                            // Only the state changes to Encours; fianet_sac_info keeps its value
                            // until Check writes one.
                            InstructionUpdate update = new InstructionUpdate("si_entcdecli",
                                new Field[]{
                                new Field("fianet_sac",(int)CtrlState.Encours),
                            },
                                nCde);

                            Operation op = new Operation(new RepJob(update));
                            op.TraitementOperation(SubmitTraitment, RepEnv, connection);
                        }
                        finally { pool.Delock(connection); }
                        // Set only after both the send and the update succeeded for this order.
                        result = true;
                    }
                }
                // One order's failure is logged and the next orders are still submitted.
                catch (CancelException) { throw; }
                catch (Exception e) { RepEnv.Daemon.AddLogError(e); }
                finally
                {
                    // Closes this order's log scope, including when it was skipped or failed.
                    ALogs.Exit();
                }
            }
            // False if no order was sent, including when NoCde is empty.
            return result;
        }
    }
}
