/*
 * Builds postal-code rows for Belgian codes 9000 to 9999 by querying a geocoding web service for
 * each code and inserting every town it returns. The constructor lays out the single label, then
 * hands latlngVilles to a Traitment task started against this form. latlngVilles fetches an XML
 * reply per code and reads its status. It takes a town name and coordinates from each result and
 * sends one insert per named result to the replicator. The base URL comes from the current user's
 * settings, and the loop pauses 150 ms after each code.
 */
#region références
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Net;
using System.Xml;
using System.Net.Cache;
using DalvaFen;
using MelnoBex;
using logger;
using LienSGBDM;
using RepGestionBase;
using RepGestionBase.Replication;
using TemplateObjet;
using LoadResources;
using ObnoTor;
using DesignProgress;
#endregion

namespace GestionVteBis.GeoVentes.CreationVilles
{
    internal class CreationVilles : ObnoTor.VForm
    {
        private MelnoBex.VLabel vLabel1;

        public CreationVilles()
        {
            InitializeComponent();
            // latlngVilles is attached to TraitmentProc before BeginExecute is called, so the
            // whole loop runs as this task's work.
            Traitment traitment = new Traitment(LoadPack.Translate("Calcul en cours"));
            traitment.TraitmentProc += delegate
            {
                latlngVilles();
            };
            traitment.BeginExecute(this);
        }

        private void latlngVilles()
        {
            // pays and country only shape the query string; nopays is written unchanged into the
            // no_pays column of every inserted row.
            string pays = "be";
            string country = "belgium";
            string nopays = "327680";
            // The bounds are inclusive, so at most 1000 requests are made, one per code, in
            // ascending order.
            for (long cp = 9000; cp <= 9999; cp++)
            {
                string s_cp = "";
                // Codes below 1000 would be left-padded, e.g. 500 becomes "0500"; every code in
                // this range already has four digits and is used as is.
                if (cp.ToString().Length < 4)
                {
                    s_cp = cp.ToString().PadLeft(4, '0');
                }
                else{
                    s_cp = cp.ToString();
                }

               
                RensarenLogs.logs.AddDebugMsg("Code postal à venir : " +s_cp);
                // The query filters by postal code and country, biases by region, and asks for
                // French-language names in XML.
                String url = Parametre.CurrentUser.Params.GetString(norteRo.GeoLocalisation.GeoLocalisation.Reglage) + "/maps/api/geocode/xml?address=postal_code:" + s_cp + ";country:" + country + "&region=" + pays + "&sensor=false&language=fr";
                HttpWebRequest request = null;
                // creates an HttpWebRequest for the specified URL.
                var requestCachePolicy = new HttpRequestCachePolicy(HttpRequestCacheLevel.NoCacheNoStore);
                // A no-cache, no-store policy makes each code hit the service rather than a local
                // cache.
                request = (HttpWebRequest)WebRequest.Create(url);
                request.Method = "GET";
                request.CachePolicy = requestCachePolicy;

                // sends the request and receives the response.
                HttpWebResponse hwr = (HttpWebResponse)request.GetResponse();
                // Starting from the Null stream and reader lets the finally block close them even
                // when GetResponseStream or the reader constructor throws.
                System.IO.Stream receiveStream = System.IO.Stream.Null;
                System.IO.StreamReader reader = System.IO.StreamReader.Null;
                string contenu;
                try
                {
                    // returns a stream that can be used to read the body of the response.
                    receiveStream = hwr.GetResponseStream();

                    // pipes the stream to a higher level stream reader with the required encoding format.
                    reader = new System.IO.StreamReader(receiveStream, System.Text.Encoding.UTF8);

                    contenu = reader.ReadToEnd();
                }
                catch (Exception exp)
                {
                    // After a failed read the code is skipped; the finally block still closes the
                    // reader and response, and the pause keeps the request rate unchanged.
                    RensarenLogs.logs.AddDebugMsg("Lecture impossible pour " + s_cp + " : " + exp.Message);
                    System.Threading.Thread.Sleep(150);
                    continue;
                }
                finally
                {
                    // releases the resources of the response.
                    reader.Close();

                    hwr.Close();
                }
                //on parse la réponse google
                XmlDocument xdoc = new XmlDocument();
                // With no resolver, the parser will not fetch external resources referenced by the
                // reply.
                xdoc.XmlResolver = null;
                xdoc.LoadXml(contenu);
                Instructions instructions = new Instructions();

                XmlNodeList nodes = xdoc.GetElementsByTagName("status");
                string status = "";


                // If several status elements exist, the last one read decides.
                foreach (XmlNode node in nodes)
                {
                    status = node.InnerText;
                }

                // Only OK replies are processed; any other status except OVER_QUERY_LIMIT just
                // moves on to the next code.
                if (status == "OK")
                {
                    XmlNodeList results = xdoc.GetElementsByTagName("result");
                    foreach (XmlNode result in results)
                    {
                        // These values are reset per result, so each result yields at most one
                        // row.
                        bool erreur = false;
                        double lat = 0.0, lng = 0.0 ;
                        string ville = "";

                        //balise result + 1
                        foreach (XmlNode balise in result.ChildNodes)
                        {
                            // Once ville is set, later address components are ignored, so the
                            // first component carrying a locality type names the town.
                            if (balise.Name == "address_component" && ville == "")
                            {
                                //on est dans la balise address_component
                                string long_name = "";
                                foreach (XmlNode baliseac in balise.ChildNodes)
                                {
                                    if (baliseac.Name == "long_name")
                                    {
                                        long_name = baliseac.InnerText;
                                    }
                                    else
                                        if (baliseac.InnerText == "locality" && long_name != "")
                                        {
                                            // Names are lowercased and hyphens become spaces
                                            // before the length check.
                                            long_name = long_name.ToLower();
                                            long_name = long_name.Replace('-', ' ');
                                            // Shortening applies only past 26 characters: a
                                            // 30-character name with "saint" drops to 27 after the
                                            // replacement, then is cut to 26. "sainte" already
                                            // becomes "ste" through the first replacement.
                                            if (long_name.Length > 26)
                                            {
                                                long_name = long_name.Replace("saint", "st");
                                                long_name = long_name.Replace("sainte", "ste");
                                                if (long_name.Length > 26)
                                                    long_name = long_name.Substring(0, 26);
                                            }
                                            ville = long_name;
                                        }
                                }

                            }

                            else
                                if (balise.Name == "geometry" && lat == 0.0 && lng == 0.0)
                                {
                                    // Coordinates are read only while both are still 0.0, so the
                                    // first geometry element wins.
                                    foreach (XmlNode baliseg in balise.ChildNodes)
                                    {
                                        if (baliseg.Name == "location")
                                        {
                                            try
                                            {
                                                // The first child of location is taken as latitude
                                                // and the second as longitude; parsing uses the
                                                // invariant culture because the reply uses a dot as
                                                // decimal separator.
                                                lat = double.Parse(baliseg.ChildNodes[0].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                                lng = double.Parse(baliseg.ChildNodes[1].InnerText, System.Globalization.CultureInfo.InvariantCulture);
                                            }
                                            catch (Exception exp)
                                            {
                                                MessageBox.Show(exp.Message);
                                            }

                                        }

                                    }
                                }
                        }

                        // A result with coordinates but no locality is dropped.
                        if (ville == "")
                            erreur = true;

                        // erreur is set when no town name was found, so such a result is not sent.
                        if (!erreur )
                        {
                            
                            // Column names here must match the code_postal table; bureau is always
                            // 0.
                            Fields fields = new Fields();

                            fields.Add(new Field("code_poste", s_cp));
                            fields.Add(new Field("ville", ville));
                            fields.Add(new Field("lat", lat));
                            fields.Add(new Field("lng", lng));
                            fields.Add(new Field("bureau", 0));
                            fields.Add(new Field("no_pays", nopays));

                            InstructionInsert instruction = new InstructionInsert("code_postal", fields);

                            // Each row goes to the replicator individually, with a fresh
                            // ProgressTraitment per insert.
                            SGBDM.SendToReplicateur(new ProgressTraitment(), instruction);

                        }

           
                    }

                    
                }
                else
                {
                    // This status ends the whole loop, so codes after the current one are not
                    // requested.
                    if (status == "OVER_QUERY_LIMIT")
                    {
                        MessageBox.Show("Limite dépassée ! STOP");
                        break;
                    }                 
                }

                // The fixed 150 ms pause spaces out consecutive requests to the service.
                System.Threading.Thread.Sleep(150);
            }
        }

        /// <summary>
        /// Lays out one label on a small fixed-size window titled "Création des villes".
        /// </summary>
        private void InitializeComponent()
        {
            this.vLabel1 = new MelnoBex.VLabel();
            this.SuspendLayout();
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.Location = new System.Drawing.Point(13, 13);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(58, 13);
            this.vLabel1.TabIndex = 0;
            this.vLabel1.Text = "En cours...";
            this.vToolTip.SetToolTip(this.vLabel1, "");
            // 
            // CreationVilles
            // 
            this.ClientSize = new System.Drawing.Size(242, 95);
            this.Controls.Add(this.vLabel1);
            this.Name = "CreationVilles";
            this.Text = "Création des villes";
            this.vToolTip.SetToolTip(this, "");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
