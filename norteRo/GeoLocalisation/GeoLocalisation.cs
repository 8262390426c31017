using System;
using System.Linq;
using System.Text;
using System.Net;
using System.IO;
using System.Xml;
using System.Globalization;
using logger;

namespace norteRo.GeoLocalisation
{
    /// <summary>
    /// Objet Geo qui gère les requêtes Google pour obtenir les Coordonnées GPS 
    /// à partir d'une Ville ou d'un Code Postal
    /// </summary>
    public class GeoLocalisation
    {
        /// <summary>
        /// Réglage qui donne l'adresse du géocodeur (déclaré par GestionVteBis, par défaut celle de Google Maps)
        /// </summary>
        public const string Reglage = "ParamsGeocodeur";

        /// <summary>
        /// Each instance is used for one lookup; the retry counter is per instance, so a fresh
        /// object starts with zero retries.
        /// </summary>
        public GeoLocalisation(string cp, string ville, string nomPays, string nomPaysCourt, string adresse)
        {
            this.adresse = adresse;
            this.cp = cp;
            this.ville = ville;
            this.nomPays = nomPays;
            this.nomPaysCourt = nomPaysCourt;
        }

        /// <summary>
        /// Shared by every instance: once the service reports its quota is exceeded, all lookups in
        /// the process return an empty location until the window below has passed.
        /// </summary>
        static object overQueryLimitTime = null;    //DateTime null si j'ai pas dépassé la requête journalière
        int retries = 0;
        public string cp = "";
        public string ville = "";
        public string nomPays = "";
        public string nomPaysCourt = "";
        public string adresse = "";

        /// <summary>
		/// Localise la Ville ou le Code Postal
		/// </summary>
		/// <returns>coordonnées googles</returns>
		public Localisation LocaliseVille()
        {
            // Without a postal code or a town there is nothing to send, so an empty location (0,0)
            // is returned, which callers treat as "not found".
            if (cp == "" && ville == "")
            {
                return new Localisation();
            }
            else
            {
                Localisation retLoc;
                if (overQueryLimitTime != null)
                {
                    // The elapsed time is measured as a span; at least one full day must have passed.
                    TimeSpan diff = DateTime.Now - (DateTime)overQueryLimitTime;
                    if (diff.TotalDays >= 1)
                        overQueryLimitTime = null;
                    else
                        return new Localisation();
                }
                // Builds e.g. "...address=75001+,Paris+France&region=FR&..." where "+" stands for
                // a space; the parts are URL-escaped.
                StringBuilder volquery = new StringBuilder(adresse + "/maps/api/geocode/xml?address=");
                bool needseparator = false;
                if (cp != "")
                {
                    needseparator = true;
                    volquery.Append(Uri.EscapeDataString(cp) + "+");
                }
                if (ville != "")
                {
                    if (needseparator) volquery.Append(",");
                    volquery.Append(Uri.EscapeDataString(ville) + "+");
                }
                volquery.Append(Uri.EscapeDataString(nomPays) + "&region=" + nomPaysCourt + "&sensor=false&langage=" + nomPaysCourt);

                string lookup = LocateQuery(volquery.ToString());
                // An empty string means every attempt failed, so there is no XML to parse.
                if (lookup == "")
                {
                    return new Localisation();
                }
                retLoc = ExtractLoc(lookup);
                return retLoc;
            }

        }
        /// <summary>
        /// Fait une requête HTTP pour obtenir des coordonnées GPS
        /// </summary>
        /// <param name="query">Code Postal ou Ville</param>
        /// <returns>Retour en XML</returns>
        string LocateQuery(string query)
        {
            // Up to five attempts in all (retries 0 to 4) before giving up; the counter is reset
            // so the next call on this instance starts over.
            if (retries > 3)
            {
                retries = 0;
                return "";
            }

            HttpWebResponse response = null;
            StreamReader streamReader = null;
            try
            {

                System.Net.Cache.HttpRequestCachePolicy noCachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
                HttpWebRequest webRequest = null;
                webRequest = (HttpWebRequest)HttpWebRequest.Create(query);
                webRequest.Method = "GET";
                webRequest.CachePolicy = noCachePolicy;
                // A short timeout keeps one unreachable lookup from holding up the whole batch; a
                // timeout counts as a failed attempt and triggers a retry.
                webRequest.Timeout = 2500;

                // Short pause before each request to space out calls to the service.
                System.Threading.Thread.Sleep(100);
                response = (HttpWebResponse)webRequest.GetResponse();
                Stream respStr = Stream.Null;
                respStr = response.GetResponseStream();
                streamReader = StreamReader.Null;
                streamReader = new StreamReader(respStr, Encoding.UTF8);
                string retour = streamReader.ReadToEnd();
                // Success clears the failure count so later calls on this instance get their full
                // set of attempts.
                retries = 0;
                return retour;
            }
            catch
            {
                retries++;
                // Any exception, including a timeout or an HTTP error status, retries the same
                // query recursively; depth is bounded by the retry check above.
                return LocateQuery(query);
            }
            finally
            {
                if (streamReader != null)
                    streamReader.Close();
                if (response != null)
                    response.Close();
            }
        }


        /// <summary>
		/// Vérifier la connexion au site web de google Map (le géocodeur à l'adresse donnée)
		/// </summary>
		/// <returns>
		/// Vrai si on a une connexion sinon Faux
		/// </returns>
		public static bool CheckConnexionMaps(string adresse)
        {
            // Only reachability of the site is tested; any response that GetResponse accepts
            // counts as connected.
            bool retour = true;
            HttpWebResponse response = null;
            try
            {
                System.Net.Cache.HttpRequestCachePolicy noCachePolicy = new System.Net.Cache.HttpRequestCachePolicy(System.Net.Cache.HttpRequestCacheLevel.NoCacheNoStore);
                HttpWebRequest webRequest = null;
                webRequest = (HttpWebRequest)WebRequest.Create(adresse + "/");
                webRequest.Method = "GET";
                webRequest.CachePolicy = noCachePolicy;
                webRequest.Timeout = 3000;
                response = (HttpWebResponse)webRequest.GetResponse();
            }
            catch
            {
                retour = false;
            }
            finally
            {
                if (response != null)
                    response.Close();
            }

            return retour;
        }

        /// <summary>
        /// Extrait les coordonnées du XML chargé chez Google
        /// </summary>
        /// <param name="webResponse">Retour XML de Google</param>
        /// <returns>Objet Localisation</returns>
        private Localisation ExtractLoc(string webResponse)
        {
            Localisation retLoc = new Localisation();
            XmlDocument document = new XmlDocument();
            document.LoadXml(webResponse);
            // If several status elements exist, the last one wins.
            XmlNodeList l = document.GetElementsByTagName("status");
            string status = "";
            foreach (XmlNode n in l)
            {
                status = n.InnerText;
            }
            if (status == "OK")
            {
                XmlNodeList locs = document.GetElementsByTagName("location");
                if (locs.Count > 0)
                {
                    // Only the first result is used when the service returns several candidates.
                    XmlNode loc = locs[0];
                    try
                    {
                        // Assumes the first two child nodes of location are lat then lng with no
                        // whitespace nodes in between; invariant culture is needed because the
                        // service uses "." as the decimal separator.
                        retLoc.lat = decimal.Parse(loc.ChildNodes[0].InnerText, NumberFormatInfo.InvariantInfo);
                        retLoc.lng = decimal.Parse(loc.ChildNodes[1].InnerText, NumberFormatInfo.InvariantInfo);
                    }
                    catch (Exception)
                    {
                        // A parse failure yields (0,0), the same value as "not found".
                        retLoc.lat = 0;
                        retLoc.lng = 0;
                    }
                }
            }
            else if (status == "OVER_QUERY_LIMIT")
            {
                // Starts the pause that makes LocaliseVille skip lookups for about a day.
                overQueryLimitTime = DateTime.Now;
            }
            return retLoc;
        }
    }

}
