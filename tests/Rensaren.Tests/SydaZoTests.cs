using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using IOLicence;
using NetworkLayer.Utilitaires;
using norroZo.Parametre;
using PlugIns;
using RepGestionBase.Utilitaire.TacheCron;
using RepGestionSQL;
using sydaZo.Importation;
using sydaZo.Importation.Requests;
using TemplateObjet;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>056 sydaZo: the web shops' orders, customers and parcels.</summary>
    [Collection("Fenêtres")]
    public class SydaZoTests
    {
        static SydaZoTests()
        {
            // Settings declared by the VReport plug-in, with their defaults (fonts, colours)
            new VReport.ParametresPlugin().SetParamsList(Parametre.Params.Set);
            VReport.Renderer.PolicesDejaVu.Installe();
        }

        /// <summary>The local database (build/createdb.sh).</summary>
        private static SqlConnectionsPool Base()
        {
            return new SqlConnectionsPool { DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren") };
        }

        /// <summary>The demo store's settings, read from the database (its default country).</summary>
        private static TemplateObjet.ParamsControl.IParamsValues Reglages(ISqlConnectionsPool Pool)
        {
            return BehindLicence.Reglages(new NorteRoTests.Contexte(Pool), "16384", "", new BaseSetup.PlugInfos());
        }

        /// <summary>A POP3 mailbox on a free port of 127.0.0.1 holding Mails; the numbers deleted by DELE go to Effaces.</summary>
        private static TcpListener BoiteMail(string[] Mails, List<int> Effaces)
        {
            TcpListener Listener = new TcpListener(IPAddress.Loopback, 0);
            Listener.Start();
            new Thread(() =>
            {
                using (TcpClient Client = Listener.AcceptTcpClient())
                {
                    StreamReader In = new StreamReader(Client.GetStream());
                    StreamWriter Out = new StreamWriter(Client.GetStream()) { NewLine = "\r\n", AutoFlush = true };
                    Out.WriteLine("+OK POP3");
                    string Ligne;
                    while ((Ligne = In.ReadLine()) != null)
                    {
                        if (Ligne == "LIST")
                            Out.Write("+OK\r\n" + string.Concat(Mails.Select((m, i) => (i + 1) + " " + m.Length + "\r\n")) + ".\r\n");
                        else if (Ligne.StartsWith("RETR "))
                            Out.Write("+OK\r\nSubject: soap\r\nContent-Type: text/xml; charset=utf-8\r\n\r\n" + Mails[int.Parse(Ligne.Substring(5)) - 1].Replace("\n.", "\n..") + "\r\n.\r\n");
                        else
                        {
                            if (Ligne.StartsWith("DELE ")) Effaces.Add(int.Parse(Ligne.Substring(5)));
                            Out.WriteLine("+OK");
                        }
                        if (Ligne == "QUIT") break;
                    }
                }
            }) { IsBackground = true }.Start();
            return Listener;
        }

        private static object Scalaire(SqlConnectionsPool Pool, string Sql, string Valeur)
        {
            IDbConnection cnx = Pool.GetConnection(null);
            try
            {
                using (IDbCommand cmd = cnx.CreateCommand())
                {
                    cmd.CommandText = Sql;
                    IDbDataParameter p = cmd.CreateParameter();
                    p.ParameterName = "@v";
                    p.Value = Valeur;
                    cmd.Parameters.Add(p);
                    return cmd.ExecuteScalar();
                }
            }
            finally { Pool.Delock(cnx); }
        }

        [Fact]
        public void InternetOrdersImportTaskHandsTheMailedSoapToTheShopHandler()
        {
            // The server loads its plug-ins from its own folder before its services (MisaTia.Main)
            PluginManager.DefaultManager.LookForPlugins(Path.GetDirectoryName(typeof(PluginImport).Assembly.Location), "Rensaren.Core.dll", false, null, true, new string[0]);
            using (BehindLicence.Service Service = BehindLicence.Start(IOLicenceOptions.OptionSiteInternet))
            {
                PluginCronTache Entree = PluginManager.DefaultManager.CronTasks.Single(t => t.TacheCronObjectType == typeof(ImportSOAPInternetSite));

                string Mail = "client-" + Guid.NewGuid().ToString("N").Substring(0, 8) + "@demonstration.test";
                string Texte = "à livrer le matin " + Guid.NewGuid().ToString("N").Substring(0, 8);
                string Externe = new Random().Next(100000, 999999).ToString();
                SOAPMsg Msg = new SOAPMsg { Requests = new SOAPRequest[] {
                    new SOAPRequestMembre { IdSite = "16384", Ident = "mme", Nom = "Durand", Prenom = "Anne", Mail = Mail, MotDePasse = "secret" },
                    // An order of the demo customer: one article of the demo model, by the demo carrier
                    new SOAPRequestCreateCde { IdCde = Externe, IsIdExternal = true, IdSite = "16384", IdClient = "91750400", IdAdresseLivraison = "91750400", IdAdresseFacturation = "91750400", IdTransporteur = "91750400",
                        SQLDateTime = "2026-01-10 10:00:00", TexteBL = Texte, Details = new[] { new SOAPRequestCdeDetail { NoCritmod = "91750400", NoLibTaille = "91750400", Qty = 1, PVUTTCNormalx100 = 3000, PVUTTCx100 = 3000 } } },
                    // then confirmed by the shop, under its own number
                    new SOAPRequestConfirmCde { IdCde = Externe, IsIdExternal = true } } };
                List<int> Effaces = new List<int>();
                TcpListener Boite = BoiteMail(new[] { Msg.ToXml() }, Effaces);
                try
                {
                    CronTache Tache = CronTache.CreateFromOperation(Entree.GetUniqueIdentifier());
                    Tache.Flags = CronTabOptions.None;
                    // The mailbox typed in the task's options window (server, port) over a new task's options
                    using (iCatalog.PluginsTacheCron.ArgsImportSOAPInternetSiteConf Fenetre = new iCatalog.PluginsTacheCron.ArgsImportSOAPInternetSiteConf())
                    {
                        ((ICronConfControl)Fenetre).LoadFromString("");
                        MelnoBex.VTextBox[] Saisies = Fenetre.Controls.OfType<MelnoBex.VTextBox>().ToArray();
                        Saisies[0].Text = "127.0.0.1";
                        Saisies[1].Text = ((IPEndPoint)Boite.LocalEndpoint).Port.ToString();
                        Tache.Config = ((ICronConfControl)Fenetre).SaveToString();
                    }
                    IDbConnection Cnx = Service.Daemon.SqlPool.GetConnection(null);
                    string Resultat;
                    // The service runs its tasks with the rights and the settings of their profile, here the store's (RepDaemon.RunCronTache)
                    RepGestionBase.RepEnvironment Env = Service.Daemon.EnvironnementTache(new ProgressTraitment(), Cnx, "", new Rights(true));
                    try { Resultat = Tache.Run(new ProgressTraitment(), Env, Cnx, "service"); }
                    finally { Service.Daemon.SqlPool.Delock(Cnx); }

                    Assert.False(Resultat.Contains("Exception"), Resultat);
                    // The customer the shop sent is created, in the site's store, with the site's card; the mail is then deleted
                    Assert.Equal(new[] { 1 }, Effaces.ToArray());
                    Assert.Equal("durand", Scalaire(Service.Daemon.SqlPool, "SELECT nom FROM membre WHERE mail = @v", Mail));
                    Assert.Equal(16384L, Convert.ToInt64(Scalaire(Service.Daemon.SqlPool, "SELECT f.no_magasin FROM membre AS m JOIN familleclient AS f ON (f.no_familleclient = m.no_familleclient) WHERE m.mail = @v", Mail)));
                    Assert.Equal(32768L, Convert.ToInt64(Scalaire(Service.Daemon.SqlPool, "SELECT c.no_typecarte FROM membre AS m JOIN carte AS c ON (c.no_membre = m.no_membre) WHERE m.mail = @v", Mail)));
                    // The order is recorded for the site's store, with its line, and confirmed: awaiting payment
                    Assert.Equal(16384L, Convert.ToInt64(Scalaire(Service.Daemon.SqlPool, "SELECT no_magasin FROM si_entcdecli WHERE texte = @v AND no_membre = 91750400", Texte)));
                    Assert.Equal((int)DalvaFen.CdeClientState.AttentePaiement, Convert.ToInt32(Scalaire(Service.Daemon.SqlPool, "SELECT etat FROM si_entcdecli WHERE texte = @v", Texte)));
                    Assert.Equal(1, Convert.ToInt32(Scalaire(Service.Daemon.SqlPool, "SELECT SUM(d.qte_cde) FROM si_entcdecli AS e JOIN si_ligcdecli AS l USING (no_si_entcdecli) JOIN si_detcdecli AS d USING (no_si_ligcdecli) WHERE e.texte = @v", Texte)));
                }
                finally { Boite.Stop(); }
            }
        }

        private static VReport.Formaters.PrintableFormater Edition(VReport.VReport Bons, TemplateObjet.ParamsControl.IParamsValues Params, SqlConnectionsPool Pool)
        {
            ProgressTraitment Traitment = new ProgressTraitment();
            Bons.OnCreateTraitment(Traitment);
            VReport.Formaters.PrintableFormater Format = (VReport.Formaters.PrintableFormater)Bons.Build(Pool, Traitment, System.Globalization.CultureInfo.GetCultureInfo("fr-FR"));
            using (MemoryStream Flux = new MemoryStream())
            {
                new VReport.Renderer.PDF(Format).Render(Traitment, Params, Flux);
                Assert.Equal("%PDF", System.Text.Encoding.ASCII.GetString(Flux.ToArray(), 0, 4));
            }
            return Format;
        }

        /// <summary>The single line of each level under the total, down to the detail.</summary>
        private static VReport.ReportDatas.DataSetLine Detail(VReport.Formaters.PrintableFormater Format, string Bon)
        {
            VReport.ReportDatas.DataSetLine Ligne = Format.BaseDataSet.MainTotalLevelLine.Childs.Cast<VReport.ReportDatas.DataSetLine>().Single();
            Assert.Equal(Bon, Ligne.Key.ToString());
            while (Ligne.Childs != null && Ligne.Childs.Count > 0)
                Ligne = Ligne.Childs.Cast<VReport.ReportDatas.DataSetLine>().Single();
            return Ligne;
        }

        [Fact]
        public void SlipsOfTheDemoOrderAndItsParcel()
        {
            SqlConnectionsPool Pool = Base();
            try
            {
                // The order the preparer is given, loaded as the orders window does; its slips as the
                // order's messages attach them (CommandeClient._AffecteMsg, sending a parcel)
                TemplateObjet.ParamsControl.IParamsValues Params = Reglages(Pool);
                sydaZo.GestionCdes.CommandeClient Cde = sydaZo.GestionCdes.CommandeClient.CreateFromNoCdeClient(new ProgressTraitment(), Pool, Params, "91750400");

                // Of the 3 ordered, 1 was cancelled and 1 is in its parcel: 1 left to prepare, at 30
                Assert.Equal(1, Convert.ToInt32(Detail(Edition(new sydaZo.Bons.BonsPreparation(Params, Cde), Params, Pool), "91750400").ColumnsDatas[4]));
                Assert.Equal(60m, Convert.ToDecimal(Detail(Edition(new sydaZo.Bons.BonsCommandeClient(Params, Cde), Params, Pool), "91750400").ColumnsDatas.Cast<object>().Last()));
                // The parcel holds 1 of them: 1 delivered, for 30
                sydaZo.GestionCdes.Colis Colis = Cde.GetColis().Single();
                VReport.ReportDatas.DataSetLine Livre = Detail(Edition(new sydaZo.Bons.BonsLivraisonClient(Params, Cde.SiteInternet.Magasin, Colis), Params, Pool), Colis.NoColis);
                Assert.Equal(1, Convert.ToInt32(Livre.ColumnsDatas[3]));
                Assert.Equal(30m, Convert.ToDecimal(Livre.ColumnsDatas[6]));
            }
            finally { Pool.CloseConnections(); }
        }

        [Fact]
        public void AnOrderAssignedToNoProfileOpens()
        {
            SqlConnectionsPool Pool = Base();
            string NoCde = (262144 + new Random().Next(1, 16383)).ToString();
            // The web shop's demo order, as the shop sends it: not yet given to a profile
            BaseLocale.Executer(Pool, "INSERT INTO si_entcdecli (no_si_entcdecli, no_si_site, no_membre, no_magasin, no_adresses, no_si_entcde_adr_liv, no_si_transporteur, date_cde, etat) " +
                "SELECT CAST(@n AS int8), no_si_site, no_membre, no_magasin, no_adresses, no_si_entcde_adr_liv, no_si_transporteur, date_cde, etat FROM si_entcdecli WHERE no_si_entcdecli = 262144", "@n", NoCde);
            try
            {
                sydaZo.GestionCdes.CommandeClient Cde = sydaZo.GestionCdes.CommandeClient.CreateFromNoCdeClient(new ProgressTraitment(), Pool, Reglages(Pool), NoCde);
                Assert.Equal("", Cde.ProfilAffecte.NoProfil);
                Assert.Equal("262144", Cde.SiteInternet.NoSite);
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM si_entcdecli WHERE no_si_entcdecli = CAST(@n AS int8)", "@n", NoCde);
                Pool.CloseConnections();
            }
        }

        [Fact]
        public void ShippingFeeOfTheDemoOrderComesFromItsCarriersGridForTheDeliveryCountry()
        {
            SqlConnectionsPool Pool = Base();
            try
            {
                sydaZo.GestionCdes.CommandeClient Cde = sydaZo.GestionCdes.CommandeClient.CreateFromNoCdeClient(new ProgressTraitment(), Pool, Reglages(Pool), "91750400");

                // 2 articles still to ship: the tier from 1 (5.90), not the one from 3 (free)
                Assert.Equal(5.90m, Cde.CalculFraisDePort(new ProgressTraitment(), Pool));
                sydaZo.GestionFP.FraisDePort Grille = sydaZo.GestionFP.FraisDePort.LoadFromBase(new ProgressTraitment(), Pool, "91750400", "16384");
                Assert.Equal(0m, Grille.GetPalier(3));
                Assert.Equal(0m, Grille.GetPalier(0));
            }
            finally { Pool.CloseConnections(); }
        }

        [Fact]
        public void ABrandsLabelForAShopIsSavedWithTheBrand()
        {
            SqlConnectionsPool Pool = Base();
            // The base's structure, read at the first connection as at the login
            Pool.Delock(Pool.GetConnection(null));
            try
            {
                // The demo brand loaded with its shops' texts; its label for the demo shop typed, then saved
                NorteRoTests.Contexte Ctx = new NorteRoTests.Contexte(Pool);
                sydaZo.PluginMetier.PluginTable.PMSiMarque Web = new sydaZo.PluginMetier.PluginTable.PMSiMarque();
                norteRo.Metier.BaseSetup.MetierMarque Marque = norteRo.Metier.BaseSetup.MetierMarque.LoadFromMarque(Ctx, "327680", new List<RepMetier.PluginMetier> { Web });
                Web.SetSiMarqueLibelle(Web.AddSiMarque(16384), "Demo Wear");
                Marque.Sauvegarde(Ctx, false);

                RepGestionBase.Replication.InsInsertMagic Ajout = Assert.IsType<RepGestionBase.Replication.InsInsertMagic>(Assert.Single(Ctx.Envoyees, i => i.Table == "si_marque"));
                Assert.Equal("demo wear", Ajout.Fields.ValeurChamp("libelle"));
                Assert.Equal("16384", Ajout.Fields.ValeurChamp("no_si_site"));
            }
            finally { Pool.CloseConnections(); }
        }

        /// <summary>
        /// A shop of the demo store at the stand-in's address, its messages to pop queued by Avant, and the service running
        /// with the web sites option (or as Dans starts it); the shop taken away after.
        /// </summary>
        internal static void AvecBoutique(Action<sydaZo.IPSIO.IpsSiteStandIn> Avant, Action<sydaZo.IPSIO.IpsSiteStandIn, BehindLicence.Service, string> Test, Action<Action<BehindLicence.Service>> Dans = null)
        {
            SqlConnectionsPool Pool = Base();
            string NoSite = (91750400 + new Random().Next(1, 16383)).ToString();
            using (sydaZo.IPSIO.IpsSiteStandIn Site = new sydaZo.IPSIO.IpsSiteStandIn("clef-du-site-de-demonstration"))
            {
                BaseLocale.Executer(Pool, "INSERT INTO si_site (no_si_site, no_magasin, no_typecarte, no_si_template, libelle, main_domain_name, auth_id) VALUES (CAST(@n AS int8), 16384, 16384, 16384, 'boutique synchronisée', @d, 'clef-du-site-de-demonstration')",
                    "@n", NoSite, "@d", "127.0.0.1:" + Site.Port);
                Avant(Site);
                try
                {
                    (Dans ?? (T => { using (BehindLicence.Service Service = BehindLicence.Start(IOLicenceOptions.OptionSiteInternet)) T(Service); }))(Service => Test(Site, Service, NoSite));
                }
                finally
                {
                    BaseLocale.Executer(Pool, "DELETE FROM si_critmod WHERE no_si_site = CAST(@n AS int8); DELETE FROM si_site WHERE no_si_site = CAST(@n AS int8)", "@n", NoSite);
                    Pool.CloseConnections();
                }
            }
        }

        /// <summary>Whether the shop was sent a record Nom whose field Champ reads Valeur.</summary>
        private static bool Envoye(sydaZo.IPSIO.IpsSiteStandIn Site, string Nom, string Champ, string Valeur)
        {
            return Site.Records.Any(r => r.Name == Nom && r[Champ] != null && r[Champ].InnerText == Valeur);
        }

        [Fact]
        public void ServiceSendsTheCatalogueToItsWebShopAndTakesInTheShopsCustomers()
        {
            SqlConnectionsPool Pool = Base();
            string Tel = "06" + new Random().Next(10000000, 99999999);
            // The demo customer gave the shop a new phone number
            AvecBoutique(Site => Site.Queue(new SOAPMsg { Requests = new SOAPRequest[] { new SOAPRequestMembre { NoMembre = "91750400", Ident = "m", Nom = "Martin", Prenom = "Paul", Mail = "paul.martin@demonstration.test", Tel = Tel, MotDePasse = "" } } }.ToXml()),
                (Site, Service, NoSite) =>
                {
                    Func<bool> Recu = () => Tel.Equals(Scalaire(Pool, "SELECT tel1 FROM membre WHERE mail = @v", "paul.martin@demonstration.test"));
                    for (int i = 0; i < 120 && !(Envoye(Site, "client", "no_client", "91750400") && Recu() && Site.Confirmed.Length > 0); i++)
                        Thread.Sleep(500);

                    // The countries and the customers went to the shop; the shop's change came in, and was confirmed to it
                    Assert.True(Envoye(Site, "pays", "no_pays", "16384"));
                    Assert.True(Envoye(Site, "client", "mail", "paul.martin@demonstration.test"));
                    Assert.True(Recu());
                    Assert.Equal(new[] { "1" }, Site.Confirmed);
                });
            Pool.CloseConnections();
        }

        [Fact]
        public void AShopOfNoStoreLeavesTheOtherShopsSynchronised()
        {
            SqlConnectionsPool Pool = Base();
            string NoAutre = (91750400 + 16384 + new Random().Next(1, 16383)).ToString();
            // Another shop, of no store
            using (sydaZo.IPSIO.IpsSiteStandIn Autre = new sydaZo.IPSIO.IpsSiteStandIn("clef-du-site-sans-magasin"))
            {
                BaseLocale.Executer(Pool, "INSERT INTO si_site (no_si_site, no_magasin, no_typecarte, no_si_template, libelle, main_domain_name, auth_id) VALUES (CAST(@n AS int8), NULL, 16384, 16384, 'boutique sans magasin', @d, 'clef-du-site-sans-magasin')",
                    "@n", NoAutre, "@d", "127.0.0.1:" + Autre.Port);
                try
                {
                    AvecBoutique(Site => { }, (Site, Service, NoSite) =>
                    {
                        for (int i = 0; i < 120 && !Envoye(Site, "pays", "no_pays", "16384"); i++)
                            Thread.Sleep(500);
                        Assert.True(Envoye(Site, "pays", "no_pays", "16384"));
                    });
                }
                finally
                {
                    BaseLocale.Executer(Pool, "DELETE FROM si_site WHERE no_si_site = CAST(@n AS int8)", "@n", NoAutre);
                    Pool.CloseConnections();
                }
            }
        }

        [Fact]
        public void TheFraudCheckOfAnOrderThatCannotBeReadGoesOnWithTheNextOrders()
        {
            using (BehindLicence.Service Service = BehindLicence.Start())
            {
                // Two orders no longer in the base (deleted since the pass listed them): each one's failure is logged, and the check goes on
                int Fil = Thread.CurrentThread.ManagedThreadId, Erreurs = 0;
                Service.Daemon.Logs.NewLogError += delegate { if (Thread.CurrentThread.ManagedThreadId == Fil) Erreurs++; };
                new sydaZo.GestionCdes.FIAnet.FIAnet_SAC(Service.Daemon.ALogs, "site", "log", "pwd", false).Check(new ProgressTraitment(),
                    new RepGestionBase.RepEnvironment(Service.Daemon, 0, int.MaxValue, "16384", new IOLicence.Rights(true), null), new[] { "1", "2" });
                Assert.Equal(2, Erreurs);
            }
        }

        /// <summary>A colour published on the shop through the service, as « Publication en masse » writes it.</summary>
        private static void Publie(string NoSite, string NoCritmod)
        {
            new LienSGBDM.ContexteFrontEnd(new ProgressTraitment()).SendToReplicateur(new RepGestionBase.Replication.Instructions { new RepGestionBase.Replication.InstructionInsert("si_critmod",
                new RepGestionBase.Replication.Field("no_critmod", NoCritmod), new RepGestionBase.Replication.Field("no_si_site", NoSite), new RepGestionBase.Replication.Field("published", 1)) },
                DalvaFen.Constantes.RepPriorities.HighPriority, DalvaFen.Constantes.JobTypes.Replication, null);
        }

        [Fact]
        public void AProductPublishedOnTheShopReachesItOnTheNextPushWithItsStock()
        {
            AvecBoutique(Site => { }, (Site, Service, NoSite) =>
            {
                BehindLicence.Login(Service, "gestion", "demo");
                // The first push over: the customers, sent after the articles
                for (int i = 0; i < 120 && !Envoye(Site, "client", "no_client", "91750400"); i++)
                    Thread.Sleep(500);
                Assert.True(Envoye(Site, "client", "no_client", "91750400"), "first push");

                // CH100 bleu published on it as « Publication en masse » writes it: its S, M and L with the stock of the base (8, 7, 5: 3_demo.sql)
                Publie(NoSite, "327680");
                Func<string> Stocks = () => string.Join(" ", Site.Records.Where(r => r.Name == "article" && r["no_critmod"] != null && r["no_critmod"].InnerText == "327680")
                    .OrderBy(r => Convert.ToInt64(r["no_libtaille"].InnerText)).Select(r => r["stock_imm"].InnerText));
                for (int i = 0; i < 120 && Stocks() == ""; i++)
                    Thread.Sleep(500);
                Assert.Equal("8 7 5", Stocks());

                // The shop's record saved, then veste-lin published: it reaches the shop too
                new LienSGBDM.ContexteFrontEnd(new ProgressTraitment()).SendToReplicateur(new RepGestionBase.Replication.Instructions { new RepGestionBase.Replication.InstructionUpdate("si_site",
                    new[] { new RepGestionBase.Replication.Field("libelle", "boutique enregistrée") }, NoSite) }, DalvaFen.Constantes.RepPriorities.HighPriority, DalvaFen.Constantes.JobTypes.Replication, null);
                Publie(NoSite, "8192001");
                for (int i = 0; i < 120 && !Envoye(Site, "article", "no_critmod", "8192001"); i++)
                    Thread.Sleep(500);
                Assert.True(Envoye(Site, "article", "no_critmod", "8192001"), "after the save");
            });
        }
    }
}
