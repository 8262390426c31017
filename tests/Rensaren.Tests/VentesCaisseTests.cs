using System;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using GestionBase.ClassWrite;
using ImpressionDirect;
using ObnoTor;
using Port;
using RepGestionSQL;
using NetworkLayer.Utilitaires;
using Ventes;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// The till (082 Ventes › Vendre) and the sales list (Ventes › Liste des ventes), opened from their
    /// plug-in entries behind the licence check, on the demo store: a profile of the test's own that may sell.
    /// </summary>
    [Collection("Fenêtres")]
    public class VentesCaisseTests
    {
        private const BindingFlags Prive = BindingFlags.NonPublic | BindingFlags.Instance;
        private static readonly SqlConnectionsPool Pool = new SqlConnectionsPool { DbURL = VNWURL.FromString("pgsql://rensaren:rensaren@127.0.0.1:5432/rensaren") };
        private const long NoProfil = 990082100L;

        private static T Champ<T>(object Objet, string Nom)
        {
            return (T)Objet.GetType().GetField(Nom, Prive).GetValue(Objet);
        }

        private static object Valeur(string Sql, params object[] Parametres)
        {
            System.Data.IDbConnection Cnx = Pool.GetConnection(null);
            try
            {
                using (System.Data.IDbCommand Cmd = Cnx.CreateCommand())
                {
                    Cmd.CommandText = Sql;
                    for (int i = 0; i < Parametres.Length; i += 2)
                    {
                        System.Data.IDbDataParameter P = Cmd.CreateParameter();
                        P.ParameterName = (string)Parametres[i];
                        P.Value = Parametres[i + 1];
                        Cmd.Parameters.Add(P);
                    }
                    return Cmd.ExecuteScalar();
                }
            }
            finally { Pool.Delock(Cnx); }
        }

        /// <summary>Ticket port of the test: what the receipt printer would receive, as text.</summary>
        internal class PortTicketDeTest : TOptionLPT
        {
            public readonly StringBuilder Recu = new StringBuilder();
            public volatile bool Imprime;
            public override IPort CreatePort() { return new PortDeTest(this); }
        }

        internal class PortDeTest : IPort
        {
            private readonly PortTicketDeTest _Option;
            private readonly StringBuilder _Recu;
            private bool _Ouvert;
            public PortDeTest(PortTicketDeTest Option) { _Option = Option; _Recu = Option.Recu; }
            public void InitPort(TOptionPort OptionPort) { }
            public void Open() { _Ouvert = true; }
            public void Close() { _Ouvert = false; _Option.Imprime = true; }
            public bool IsOpen { get { return _Ouvert; } }
            public event EventHandler<PinChangedEventArgs> PinChangedEventHandler { add { } remove { } }
            public event EventHandler<ErreurPortEventArgs> ErreurPortEventHandler { add { } remove { } }
            public event EventHandler<DataReceivedPortEventArgs> DataReceivedPortEventHandler { add { } remove { } }
            public void Write(byte donnee) { lock (_Recu) _Recu.Append((char)donnee); }
            public void Write(char donnee) { lock (_Recu) _Recu.Append(donnee); }
            public void Write(string donnee) { lock (_Recu) _Recu.Append(donnee); }
            public void Write(byte[] donnee) { lock (_Recu) foreach (byte b in donnee) _Recu.Append((char)b); }
            public void Write(char[] donnee) { lock (_Recu) _Recu.Append(donnee); }
            public void WriteLine(string donnee) { lock (_Recu) _Recu.Append(donnee).Append('\n'); }
            public byte ReadByte() { return 0; }
            public char ReadChar() { return '\0'; }
            public string ReadLine() { return ""; }
            public string ReadExisting() { return ""; }
            public string ReadTo(string donnee) { return ""; }
            public int Read(byte[] buffer, int offset, int count) { return 0; }
            public int Read(char[] buffer, int offset, int count) { return 0; }
            public void Flush() { }
            public int ReceivedBytesThreshold() { return 0; }
            public bool ControlWrite() { return false; }
            public void Timeout(int value) { }
        }

        /// <summary>The till's payment terminal port of the test, of the kind its settings chose (a serial port): the terminal stand-in at its end.</summary>
        internal class PortTpeDeTest : TOptionRS232
        {
            public readonly ProtConcert.TerminalConcert Terminal = new ProtConcert.TerminalConcert();
            public override IPort CreatePort() { return Terminal; }
        }

        /// <summary>
        /// Logs the test's profile (a till token holding Rights, the demo till's ticket port in its settings) in, its
        /// settings applied, and runs Test on the UI thread with a main window, the test's port object of the kind the
        /// settings chose taking the ticket port's bytes; ReglagesDuProfil writes settings of the profile's own before the login; the sales the test
        /// wrote at the session's till (Poste, 0 unless given) today are removed afterwards.
        /// </summary>
        private static void Caisse(string Rights, Action<PortTicketDeTest> Test, Action ReglagesDuProfil = null, int Poste = 0)
        {
            BaseLocale.Executer(Pool, "DELETE FROM profil WHERE no_profil = @n; DELETE FROM params_magasin_profil WHERE no_params_magasin_profil = @n; INSERT INTO profil (no_profil, utilisateur, password, type_prog, work, " +
                "workhourstart, workhourend, workstrdays, workstrmonths, rights, datafilters, no_magasin) VALUES (@n, 'vendeur82', 'demo', 0, 1, " +
                "'2000-01-01 00:00:00', '2000-01-01 23:59:59', '0,1,2,3,4,5,6', '1,2,3,4,5,6,7,8,9,10,11,12', @d, '', 16384); " +
                "INSERT INTO params_magasin_profil (no_params_magasin_profil, no_magasin, no_profil, params_key, params_value) " +
                "SELECT @n, no_magasin, @n, params_key, params_value FROM params_magasin_profil WHERE no_profil = 32768 AND params_key = 'paramsportticket'", "@n", NoProfil, "@d", Rights);
            if (ReglagesDuProfil != null) ReglagesDuProfil();
            TOptionPort Avant = ParamIDirect.OptionIDirect.PortTicket;
            TemplateObjet.ParamsControl.IParamsValues Reglages = Parametre.CurrentUser.Params;
            PortTicketDeTest PortTicket = new PortTicketDeTest();
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                {
                    BehindLicence.Login(Service, "vendeur82", "demo", Poste);
                    BehindLicence.ReglagesDuLogin(new Port.PluginParametrage(), new Ventes.PluginParametrage());
                    PortTicket.PortName = Assert.IsType<TOptionLPT>(ParamIDirect.OptionIDirect.PortTicket).PortName;
                    ParamIDirect.OptionIDirect.PortTicket = PortTicket;
                    FenetresDeTest.Run(() =>
                    {
                        // What the program's start sets up: the filters' categories (the promotions read through them), the stores
                        VForm Principale = BehindLicence.Principale();
                        Test(PortTicket);
                        Principale.Close();
                    });
                }
            }
            finally
            {
                ParamIDirect.OptionIDirect.PortTicket = Avant;
                Parametre.CurrentUser.Params = Reglages;
                Nettoie();
            }
        }

        /// <summary>The test's profile, its settings and the sales written at the session's till today removed.</summary>
        private static void Nettoie()
        {
            // The stock the test's sales took (their details updated: maj 2) given back
            BaseLocale.Executer(Pool, "UPDATE article AS a SET qvt = a.qvt - v.qt FROM (SELECT d.no_article, SUM(d.qt_vte) AS qt FROM detvte AS d JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) " +
                "JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >= 16384 AND d.maj = 2 GROUP BY d.no_article) AS v WHERE a.no_article = v.no_article; " +
                "DELETE FROM profil WHERE no_profil = @n; DELETE FROM params_magasin_profil WHERE no_profil = @n; " +
                // (and what they wrote for their customer)
                "DELETE FROM compte WHERE no_modreg IN (SELECT m.no_modreg FROM modreg AS m JOIN ligvte AS l ON(l.no_ligvte = m.no_ligvte) JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >= 16384); " +
                "DELETE FROM achats WHERE no_detvte IN (SELECT d.no_detvte FROM detvte AS d JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >= 16384); " +
                "DELETE FROM modreg WHERE no_ligvte IN (SELECT l.no_ligvte FROM ligvte AS l JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >= 16384); " +
                "DELETE FROM detvte WHERE no_ligvte IN (SELECT l.no_ligvte FROM ligvte AS l JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >= 16384); " +
                "DELETE FROM ligvte WHERE no_entvte IN (SELECT no_entvte FROM entvte WHERE no_magasin = 16384 AND date_vte = CURRENT_DATE) AND n_debit >= 16384; " +
                "DELETE FROM entvte AS e WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND NOT EXISTS (SELECT 1 FROM ligvte AS l WHERE l.no_entvte = e.no_entvte); " + DatesRendues, "@n", NoProfil, "@j", DateTime.Today);
        }

        /// <summary>The sale dates that counted sales of the day @j gave their articles, taken back once those sales are gone: the first
        /// if it was that day, the last to their last counted sale left.</summary>
        internal const string DatesRendues = "UPDATE article AS a SET premiere_date_vte = NULLIF(a.premiere_date_vte, @j), derniere_date_vte = (SELECT MAX(e.date_vte) " +
            "FROM detvte AS d JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE d.no_article = a.no_article AND d.maj = 2) WHERE a.derniere_date_vte = @j";

        /// <summary>The till of the entry « Vendre », at the cashier step, its engine and the cashier martin's sale started (his code typed in the field, then Enter).</summary>
        private static OVentes Vendre(out AutoVente Fenetre)
        {
            PlugIns.PluginEntry Entree = new Ventes.PluginParametrage().PluginEntries.Single(e => e.CallEntry == typeof(AutoVente));
            Assert.Equal("&Ventes|&Vendre", Entree.Name);
            // offered to a profile holding the right to sell
            Assert.True(Entree.ControlRights(LienSGBDM.SGBDM.Replicateur.CurrentRights));
            AutoVente Caisse = (AutoVente)Entree.CreatePluginObject();
            Caisse.RunPlug(Entree, null);
            Fenetre = Caisse;
            // The next receipt number is proposed, then the cashier is asked
            Assert.True(FenetresDeTest.Pump(() => Caisse.ControlCaissier.Enabled && Caisse.ControlCaissier.ContainsFocus));
            OVentes Vente = Champ<OVentes>(Caisse, "_Vente");
            Tape(Caisse, "1", Keys.Enter);
            Assert.True(FenetresDeTest.Pump(() => Caisse.ControlRecherche.Enabled && Caisse.ControlRecherche.ContainsFocus));
            return Vente;
        }

        /// <summary>Ventes › Liste des ventes opened from its entry: the window, and its list of the till's sales (Debits).</summary>
        private static ListeVentes ListeDesVentes(out Browse.BrowseClassWrites Debits)
        {
            PlugIns.PluginEntry Entree = new Ventes.PluginParametrage().PluginEntries.Single(e => e.CallEntry == typeof(ListeVentes));
            ListeVentes Liste = (ListeVentes)Entree.CreatePluginObject();
            Liste.RunPlug(Entree, null);
            Debits = Champ<Browse.BrowseClassWrites>(Liste, "_Liste");
            return Liste;
        }

        /// <summary>« Liste des débits » of the till, its sale NDebit chosen, « Modifier »: the list, which closes as the till resumes the sale.</summary>
        private static ListeVentes ReprendParListeDesDebits(AutoVente Fenetre, long NDebit)
        {
            FenetresDeTest.Clic(Fenetre.RechercheParListeDebit);
            ListeVentes Liste = null;
            Assert.True(FenetresDeTest.Pump(() => (Liste = Application.OpenForms.OfType<ListeVentes>().FirstOrDefault()) != null), "list");
            Browse.BrowseClassWrites Debits = Champ<Browse.BrowseClassWrites>(Liste, "_Liste");
            Assert.True(FenetresDeTest.Pump(() => Debits.Items.Count > 0));
            Debits.Selected = Enumerable.Range(0, Debits.Items.Count).Single(i => Convert.ToInt64(Debits.Items[i].data[0].donnee) == NDebit);
            Champ<Button>(Liste, "_Modifier").PerformClick();
            return Liste;
        }

        /// <summary>What a cashier types in the field that has the focus, one the cashier sees, then the key, as the keyboard hands it to the till.</summary>
        private static void Tape(Form Fenetre, string Texte, Keys Touche)
        {
            Control Zone = Fenetre;
            for (Control Enfant; (Enfant = Zone.Controls.Cast<Control>().FirstOrDefault(c => c.ContainsFocus)) != null; ) Zone = Enfant;
            Assert.True(Zone != Fenetre && Zone.Visible, "a field the cashier sees has the focus");
            Zone.Text = Texte;
            Message Appui = Message.Create(Zone.Handle, 0x100, (IntPtr)(int)Touche, IntPtr.Zero);
            Zone.PreProcessMessage(ref Appui);
        }

        /// <summary>The S and M of the demo shirt CH100 (or the S and the article of code Second) scanned at the till and paid in cash
        /// (the payment typed by its short name).</summary>
        internal static void DeuxChemisesEnEspeces(OVentes Vente, AutoVente Fenetre, string Second = "2001474560029")
        {
            Tape(Fenetre, "2001474560012", Keys.Enter);
            Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1 && Fenetre.ControlRecherche.ContainsFocus));
            Tape(Fenetre, Second, Keys.Enter);
            Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 2 && Fenetre.ControlRecherche.ContainsFocus));
            Tape(Fenetre, "esp", Keys.Enter);
            Assert.True(FenetresDeTest.Pump(() => Fenetre.ListReglement.ClassWrites.Count == 1));
        }

        /// <summary>The till of the test's profile (Rights), its errors trapped, at the sale of its cashier: Test gets the window, the sale's number and the ticket port.</summary>
        internal static void ALaCaisse(string Rights, Action<AutoVente, long, PortTicketDeTest> Test)
        {
            Caisse(Rights, PortTicket => EntreesDeMenuTests.SansErreur(() =>
            {
                AutoVente Fenetre;
                Vendre(out Fenetre);
                Test(Fenetre, Fenetre.ValeurNDebit, PortTicket);
                Fenetre.Close();
            }));
        }

        /// <summary>The code Code scanned at the till: the sale then has Lignes lines, the search field the focus.</summary>
        private static void Scanne(AutoVente Fenetre, string Code, int Lignes)
        {
            Tape(Fenetre, Code, Keys.Enter);
            Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == Lignes && Fenetre.ControlRecherche.ContainsFocus), Code);
        }

        /// <summary>F12 at the till: the sale written, its receipt printed, the till back at the cashier step.</summary>
        internal static void Valide(AutoVente Fenetre, PortTicketDeTest PortTicket)
        {
            Tape(Fenetre, "", Keys.F12);
            Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000), "written");
        }

        /// <summary>A click of the mouse in the middle of the cell of the list's line Ligne under Colonne, as a user clicks it.</summary>
        private static void ClicCellule(Listes.BListView Liste, int Ligne, Listes.BColumnHeader Colonne)
        {
            int Haut = (int)typeof(Listes.BListView).GetMethod("_TailleEntete", Prive).Invoke(Liste, null) + Liste.Items.Cast<Listes.BListViewItem>().Take(Ligne).Sum(l => l.Height);
            FenetresDeTest.Clic((Control)typeof(Listes.BListView).GetField("bPanel", Prive).GetValue(Liste),
                new System.Drawing.Point(Liste.Columns.Cast<Listes.BColumnHeader>().TakeWhile(c => c != Colonne).Sum(c => c.Width) + Colonne.Width / 2, Haut + Liste.Items[Ligne].Height / 2));
        }

        /// <summary>What the sale NDebit written at the test's till today holds: Champs of its lines (d), of its payments (m) or of itself (l).</summary>
        private static string DuDebit(string Champs, long NDebit, string De = "detvte AS d JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte)")
        {
            return Convert.ToString(Valeur("SELECT string_agg(" + Champs + ", ', ' ORDER BY " + Champs + ") FROM " + De + " JOIN entvte AS e ON(e.no_entvte = l.no_entvte) " +
                "WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >> 14 = @d", "@d", NDebit));
        }

        /// <summary>The payment Code typed at the till: the sale then has Reglements payments.</summary>
        private static void Paie(AutoVente Fenetre, string Code, int Reglements)
        {
            Tape(Fenetre, Code, Keys.Enter);
            Assert.True(FenetresDeTest.Pump(() => Fenetre.ListReglement.ClassWrites.Count == Reglements), Code);
        }

        [Fact]
        public void ASellerCreatedFromTheSellersListIsTypedAsCashierAtTheTill()
        {
            try
            {
                // A profile who may also keep the sellers (Params_ReadVendeur, Params_WriteVendeur)
                Caisse("0,1,2,65,28,49", PortTicket =>
                {
                    // Base de travail › Entités › Vendeurs, « Créer »: the seller 07 durand of the demo store
                    FenetresDeTest.EntreeDuMenu(new BaseSetup.PlugInfos(), "&Base de travail|&Entités|&Vendeurs").Launch();
                    Form Liste = null;
                    Assert.True(FenetresDeTest.Pump(() => (Liste = Application.OpenForms.OfType<BaseSetup.ParamVendeurs>().FirstOrDefault()) != null), "list");
                    Champ<Button>(Liste, "vButtonCreate").PerformClick();
                    BaseSetup.ParamVendeursModif Fiche = null;
                    Assert.True(FenetresDeTest.Pump(() => (Fiche = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("ParamVendeursModif", true)).OfType<BaseSetup.ParamVendeursModif>().FirstOrDefault()) != null), "record");
                    FenetresDeTest.Pump(200);
                    Champ<NumericUpDown>(Fiche, "numericCode").Value = 7;
                    Champ<Control>(Fiche, "textBoxNom").Text = "Durand";
                    Champ<AvTextBox.AvRechFile>(Fiche, "avMagasin").ChoixNo = 16384;
                    Champ<AvTextBox.AvRechFile>(Fiche, "avPays").ChoixNo = 16384;
                    Fiche.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated(), 20000), "saved");
                    Liste.Close();
                    long Durand = Convert.ToInt64(Valeur("SELECT no_vendeur FROM vendeur WHERE code_vendeur = 7 AND nom = 'durand' AND no_magasin = 16384"));

                    // At the till, his code typed as cashier starts the sale in his name
                    PlugIns.PluginEntry Entree = new Ventes.PluginParametrage().PluginEntries.Single(e => e.CallEntry == typeof(AutoVente));
                    AutoVente Fenetre = (AutoVente)Entree.CreatePluginObject();
                    Fenetre.RunPlug(Entree, null);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && Fenetre.ControlCaissier.ContainsFocus));
                    Tape(Fenetre, "7", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlRecherche.Enabled && Fenetre.ControlRecherche.ContainsFocus), "cashier taken");
                    // (the box's data: his code, name, first name, and his number chosen)
                    Assert.Equal(Durand.ToString(), Convert.ToString(((object[])Fenetre.ControlCaissier.Donnee)[3]));
                    Fenetre.Close();
                });
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM vendeur WHERE code_vendeur = 7 AND nom = 'durand'");
            }
        }

        [Fact]
        public void ASaleOfTwoDemoArticlesPaidInCashIsWrittenAndItsReceiptPrinted()
        {
            Caisse("0,1,2,65", PortTicket =>
            {
                AutoVente Fenetre;
                OVentes Vente = Vendre(out Fenetre);
                long NDebit = Fenetre.ValeurNDebit;
                Func<long> Stock = () => Convert.ToInt64(Valeur("SELECT stock FROM article WHERE no_article = 344064"));
                long StockAvant = Stock();

                DeuxChemisesEnEspeces(Vente, Fenetre);
                TDetVte[] Details = Fenetre.ListDetvte.ClassWrites.Cast<TDetVte>().ToArray();
                Assert.Equal(new[] { "327680", "344064" }, Details.Select(l => l.No_Article));
                Assert.All(Details, l => Assert.Equal(39.90m, l.PVT));
                // Each line's status and defect as the grid draws them
                Assert.All(Fenetre.ListDetvte.Items.Cast<Listes.BListViewItem>(), l => Assert.Equal(new[] { "Normal", "Non" },
                    new[] { Fenetre.Statut, Fenetre.Defectueux }.Select(c => l.data[c.Index].formatText(c))));
                Assert.Equal(79.80m, Convert.ToDecimal(Fenetre.ListDetvte.donneeTotal.data[Fenetre.PVT.Index].Decimal));
                Assert.Equal(79.80m, Fenetre.ListReglement.ClassWrites.Cast<TModReg>().Single().Rg);

                // Validated with F12: the sale is written through the session, the receipt printed, the next number proposed
                Tape(Fenetre, "", Keys.F12);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000));
                string Ticket = PortTicket.Recu.ToString();
                Fenetre.Close();

                long Ecrit = (NDebit << 14) + Convert.ToInt64(Valeur("SELECT e.caisse FROM ligvte AS l JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >> 14 = @d", "@d", NDebit));
                Assert.Equal(2L, Convert.ToInt64(Valeur("SELECT COUNT(*) FROM detvte AS d JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) WHERE l.n_debit = @d AND d.no_article IN (327680, 344064) AND d.qt_vte = 1 AND d.pvt = 39.90", "@d", Ecrit)));
                Assert.Equal(79.80m, Convert.ToDecimal(Valeur("SELECT SUM(m.rg) FROM modreg AS m JOIN ligvte AS l ON(l.no_ligvte = m.no_ligvte) WHERE l.n_debit = @d AND m.no_reglement = 16384", "@d", Ecrit)));
                Assert.Equal("327680", Convert.ToString(Valeur("SELECT no_vendeur FROM ligvte WHERE n_debit = @d", "@d", Ecrit)));
                // « Mise à jour automatique du stock » (on by default): the sale took the M from its stock at once
                Assert.Equal(StockAvant - 1, Stock());

                // The receipt: both articles at their price, the total and the cash payment
                string[] Lignes = Ticket.Split('\n').Select(l => l.Trim('\r')).ToArray();
                string Prix = 39.90m.ToString("F2", LoadResources.LoadPack.CurrentCulture), Total = 79.80m.ToString("F2", LoadResources.LoadPack.CurrentCulture);
                Assert.Single(Lignes, l => l.StartsWith("2001474560012 CH100") && l.TrimEnd().EndsWith(Prix));
                Assert.Single(Lignes, l => l.StartsWith("2001474560029 CH100") && l.TrimEnd().EndsWith(Prix));
                Assert.Single(Lignes, l => l.Contains("TOTAL") && l.TrimEnd().EndsWith(Total));
                // The store's name whole, in a font its 24 letters hold in
                Assert.Contains(Lignes, l => l.Trim().EndsWith("magasin de demonstration"));
                Assert.Single(Lignes, l => l.Contains("Esp ") && l.TrimEnd().EndsWith(Total));
                Assert.DoesNotContain(Lignes, l => l.Contains("%n"));
            });
        }

        [Fact]
        public void AChequeTakenAtTheTillIsListedAtOnceInANewDepositAndDepositedAtItsAmount()
        {
            string Code = "t" + Guid.NewGuid().ToString("N").Substring(0, 8);
            const string Cheques = "SELECT m.no_modreg FROM modreg AS m JOIN ligvte AS l ON(l.no_ligvte = m.no_ligvte) JOIN entvte AS e ON(e.no_entvte = l.no_entvte) " +
                "WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >= 16384 AND m.no_reglement = 32768";
            try
            {
                // A till profile that may also make deposits (CSTRights.RemiseBanque_Write)
                Caisse("0,1,2,65,266,267", PortTicket =>
                {
                    // CH100 S paid by the till's cheque (« chq »), validated
                    AutoVente Fenetre;
                    Vendre(out Fenetre);
                    Tape(Fenetre, "2001474560012", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1 && Fenetre.ControlRecherche.ContainsFocus));
                    Tape(Fenetre, "chq", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListReglement.ClassWrites.Count == 1));
                    Tape(Fenetre, "", Keys.F12);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000));
                    Fenetre.Close();
                    string Cheque = Convert.ToString(Valeur(Cheques));

                    // Ventes › Remises en banques (the stores read as the program's start reads them), its dates (today) as it opens, the demo store ticked: the cheque is listed at once, at its amount
                    LienSGBDM.SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(null, LienSGBDM.SGBDM.ListeConnexions, null);
                    GestionVte.RemiseBanque.SaisieRemiseBanque Saisie = GestionVteFenetresTests.Ouvre<GestionVte.RemiseBanque.SaisieRemiseBanque>(new GestionVte.PluginParametrage(), "&Ventes|&Remises en banques|&Remises en banques");
                    AvControl.AvMultiMag Magasins = Champ<AvControl.AvMultiMag>(Saisie, "avMultiMag1");
                    Listes.BListView ListeMagasins = (Listes.BListView)GestionVteFenetresTests.V(Magasins, "browseMag"), Liste = Champ<Listes.BListView>(Saisie, "browse1");
                    Assert.True(FenetresDeTest.Pump(() => (bool)GestionVteFenetresTests.V(Magasins, "_LecteurUneFois") && ListeMagasins.Items.Count > 0), "the stores listed on opening");
                    // (« Recherche automatique » on, as it opens for a new user: the window keeps the user's last choice)
                    Champ<CheckBox>(Saisie, "vCheckAuto").Checked = true;
                    GestionVteFenetresTests.Coche(ListeMagasins, r => Convert.ToString(r) == "16384");
                    Func<object, bool> LeCheque = d => Cheque.Equals(GestionVteFenetresTests.V(d, "No_ModReg"));
                    Assert.True(FenetresDeTest.Pump(() => Liste.Items.Cast<Listes.BListViewItem>().Any(l => LeCheque(((Listes.ListeAvecBouton)Liste).GetChampDeReference(l)))), "listed");
                    Assert.Equal(39.90m, GestionVteFenetresTests.V(((System.Collections.IEnumerable)GestionVteFenetresTests.V(Liste, "Liste")).Cast<object>().Single(LeCheque), "Montant"));

                    // Ticked, then OK: the new deposit holds it at its amount
                    GestionVteFenetresTests.Coche(Liste, LeCheque);
                    Champ<Button>(Saisie, "vOk").PerformClick();
                    TemplateRecord.RecordObjectControl Remise = GestionVteFenetresTests.Fiche("ParamRemiseBanqueModif");
                    GestionVteFenetresTests.Champ<AvTextBox.AvRechFile>(Remise, "avCompte").FixeValeur("3276800", "compte courant");
                    GestionVteFenetresTests.Champ<MelnoBex.VTextBox>(Remise, "vCode").Text = Code;
                    Remise.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Remise.GetIfRecordValidated()));
                    Saisie.Kill();
                    Assert.Equal(Cheque + ":39.90", Convert.ToString(Valeur("SELECT string_agg(rb.no_modreg || ':' || rb.montant::numeric(15,2), ',') FROM remisebanque AS rb " +
                        "JOIN entremisebanque AS er ON er.no_entremisebanque = rb.no_entremisebanque WHERE er.code_remise = @c", "@c", Code)));
                });
            }
            finally
            {
                // (the deposit's line of the test's sale, whose payment is gone)
                BaseLocale.Executer(Pool, "DELETE FROM remisebanque AS rb WHERE NOT EXISTS (SELECT 1 FROM modreg AS m WHERE m.no_modreg = rb.no_modreg); DELETE FROM entremisebanque WHERE code_remise = @c", "@c", Code);
            }
        }

        [Fact]
        public void ASaleOfCH100AndTS300WritesTheirVatWhichTheTillsInvoiceAndTheInvoicesEditionPrint()
        {
            // As the program's start does: the reports' settings and fonts
            new VReport.ParametresPlugin().SetParamsList(Parametre.Params.Set);
            VReport.Renderer.PolicesDejaVu.Installe();
            // A profile who may also print the customers' invoices (Client_Factures)
            Caisse("0,1,2,65,157", PortTicket =>
            {
                AutoVente Fenetre;
                OVentes Vente = Vendre(out Fenetre);
                long NDebit = Fenetre.ValeurNDebit;
                // The shirt CH100 S and the t-shirt TS300 S paid in cash, the « Facture » box ticked
                DeuxChemisesEnEspeces(Vente, Fenetre, "2001802240012");
                Champ<CheckBox>(Fenetre, "_Facture").Checked = true;

                // Validated with F12: the receipt printed, then the sale's invoice previewed
                string Erreur = null;
                byte[] Pdf = null;
                EntreesDeMenuTests.SansErreur(() => Pdf = FenetresDeTest.PdfDeLApercu(() => Tape(Fenetre, "", Keys.F12), out Erreur));
                Assert.True(Pdf != null && Erreur == "", Erreur);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000));
                Fenetre.Close();
                Assert.Equal("1.2000 1.2000", Convert.ToString(Valeur("SELECT string_agg(CAST(d.taxe1 AS text), ' ') FROM detvte AS d JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) " +
                    "JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >> 14 = @d", "@d", NDebit)));
                // The invoice (in either of its layouts, before or with tax): each article at 20 %, and the VAT of the lines
                // (6.65 + 2.50) on their price before tax (33.25 + 12.50)
                Action<string> Tva = Texte =>
                {
                    Assert.Matches(@"2001474560012\s+20[.,]00 %", Texte);
                    Assert.Matches(@"2001802240012\s+20[.,]00 %", Texte);
                    Assert.Matches(@"Taux à 20[.,]00 %\s+45[.,]75\s+9[.,]15", Texte);
                };
                Tva(FenetresDeTest.TexteDuPdf(Pdf));

                // Clients › Edition des factures › Imprimer, the sales from the demo till day to today
                Form Edition = EntreesDeMenuTests.Ouvre(new Clients.PlugInfos(), typeof(Clients.EditionFactures));
                EntreesDeMenuTests.DatesDeVente(Edition, new DateTime(2026, 12, 1), DateTime.Today);
                EntreesDeMenuTests.SansErreur(() => Pdf = FenetresDeTest.PdfDeLApercu(() => ((Button)Edition.Controls.Find("vButtonImprimer", true).Single()).PerformClick(), out Erreur));
                Assert.True(Pdf != null && Erreur == "", Erreur);
                Edition.Close();
                // The demo's invoices, then this sale's
                string Factures = FenetresDeTest.TexteDuPdf(Pdf);
                Assert.Equal(new[] { "011226-001-01-1-000001", "011226-001-01-1-000002", "021226-001-01-1-000001", DateTime.Today.ToString("ddMMyy") + "-001-00-0-000001" },
                    System.Text.RegularExpressions.Regex.Matches(Factures, @"Facture n° (\S+)").Cast<System.Text.RegularExpressions.Match>().Select(m => m.Groups[1].Value));
                Tva(Factures);
            });
        }

        [Fact]
        public void ASaleOfTS300NeverSoldAndCH100GivesThemTheirSaleDatesWhichTheStockSheetsGeneralTabShows()
        {
            // A profile who may also consult the stock sheet (Params_ReadFicheStock)
            Caisse("0,1,2,65,159", PortTicket => EntreesDeMenuTests.SansErreur(() =>
            {
                // CH100 S (sold from 20 April to 2 May 2026) and TS300 S (never sold) paid in cash, F12
                AutoVente Fenetre;
                DeuxChemisesEnEspeces(Vendre(out Fenetre), Fenetre, "2001802240012");
                Valide(Fenetre, PortTicket);
                Fenetre.Close();
                string Jour = DateTime.Today.ToString("yyyy-MM-dd");
                Assert.Equal("327680 2026-04-20 " + Jour + ", 180224 " + Jour + " " + Jour, Convert.ToString(Valeur("SELECT string_agg(no_article || ' ' || " +
                    "to_char(premiere_date_vte, 'YYYY-MM-DD') || ' ' || to_char(derniere_date_vte, 'YYYY-MM-DD'), ', ' ORDER BY no_article DESC) FROM article WHERE no_article IN (327680, 180224)")));
                // Analyses › Fiche Stock, « Général » of each model: its store's last sale today
                foreach (string Modele in new[] { "327680", "180224" })
                {
                    Filters.FilterComponent.ReconstructBuildinCategories();
                    FenetresDeTest.EntreeDuMenu(new FicheStock.PlugInfos(), "&Analyses|&Fiche Stock").Launch();
                    FicheStock.FSMere Fiche = Application.OpenForms.OfType<FicheStock.FSMere>().Single();
                    ObnoTor.FormFlottante.ConteneurTabForm Onglets = Champ<ObnoTor.FormFlottante.ConteneurTabForm>(Fiche, FicheStock.FSMere.Tab1ControlName);
                    Onglets.SelectedIndex = Onglets.TabForms.Cast<ObnoTor.FormFlottante.TabForm>().ToList().FindIndex(t => t.GetType().Name == "GeneralMagasin");
                    Browse.Browse Modeles = Champ<Browse.Browse>(Fiche, "browse1"), General = Champ<Browse.Browse>(Onglets.TabForms[Onglets.SelectedIndex], "browse2");
                    Assert.True(FenetresDeTest.Pump(() => Modeles.Items.Count > 0 && !FenetresDeTest.Lit(Modeles)), "models");
                    Modeles.Selected = Enumerable.Range(0, Modeles.Items.Count).First(i => Convert.ToString(Modeles.GetChampDeReference(i)) == Modele);
                    Modeles.AnnounceNewSelection();
                    Listes.BColumnHeader Date = General.Columns.Cast<Listes.BColumnHeader>().Single(c => c.Text == "Dernière date de vente");
                    Assert.True(FenetresDeTest.Pump(() => General.Items.Count == 1 && !FenetresDeTest.Lit(General) && General.Items[0].data[Date.Index].formatText(Date) == DateTime.Today.ToString("d", LoadResources.LoadPack.CurrentCulture)),
                        Modele + ": " + string.Join(" ", General.Items.Cast<Listes.BListViewItem>().Select(l => l.data[Date.Index].formatText(Date))));
                    Fiche.Close();
                }
            }));
        }

        [Fact]
        public void ARateOf5Point5GivenTodayToTheDemoVatInItsRecordIsTakenByTheNextSale()
        {
            try
            {
                // A profile who may also keep the taxes (Params_ReadTaxe, Params_WriteTaxe)
                Caisse("0,1,2,65,15,36", PortTicket => EntreesDeMenuTests.SansErreur(() =>
                {
                    // Base de travail › Taxes, the demo VAT « tva taux normal » opened by « Modifier », its rates changed (by
                    // their date, the rate typed, « Ajouter » clicked), « Valider »
                    Form Liste = BaseSetupMenuTests.Ouvre(BaseSetupMenuTests.Menu().Single(e => e.CallEntry == typeof(BaseSetup.ParamTaxes)));
                    Action<Action<BaseSetup.avTauxTaxe, ListBox>> Modifie = Change =>
                    {
                        BaseSetup.ParamGroupe_TaxeModif Fiche = BaseSetupMenuTests.Modifie(Liste, (Lignes, i) => Convert.ToString(Lignes.GetChampDeReference(i)) == "212992");
                        BaseSetup.avTauxTaxe Tva = (BaseSetup.avTauxTaxe)Fiche.Controls.Find("avTva", true).Single();
                        Assert.True(FenetresDeTest.Pump(() => Tva.vCheckBox1.Checked), "read");
                        Change(Tva, Tva.Controls.OfType<ListBox>().Single());
                        Fiche.SaveData();
                        Assert.True(FenetresDeTest.Pump(() => Fiche.GetIfRecordValidated()), "saved");
                    };
                    Action<BaseSetup.avTauxTaxe, DateTime, string> Ajoute = (Tva, Du, Taux) =>
                    {
                        Tva.Controls.OfType<DateTimePicker>().Single().Value = Du;
                        // (its box emptied and the rate typed key by key, as the keyboard gives them)
                        TextBox Saisie = Tva.Controls.OfType<NumericUpDown>().Single().Controls.OfType<TextBox>().Single();
                        Saisie.Focus();
                        while (Saisie.Text != "") Saisie.Text = Saisie.Text.Substring(0, Saisie.Text.Length - 1);
                        for (int i = 1; i <= Taux.Length; i++) Saisie.Text = Taux.Substring(0, i);
                        FenetresDeTest.Clic(Tva.Controls.OfType<Button>().Single(b => b.Text == "Ajouter"));
                        FenetresDeTest.Pump(200);
                    };
                    Modifie((Tva, Taux) => Ajoute(Tva, DateTime.Today, "100"));
                    Modifie((Tva, Taux) =>
                    {
                        // Today's 100 % deleted; 7 % then 5.5 % given today, the second replacing the first; the rate field emptied
                        // and « Ajouter » clicked: nothing added
                        Taux.SelectedIndex = 1;
                        Tva.Controls.OfType<Button>().Single(b => b.Text == "Supprimer").PerformClick();
                        Ajoute(Tva, DateTime.Today, "7");
                        Ajoute(Tva, DateTime.Today, 5.5m.ToString());
                        Ajoute(Tva, DateTime.Today.AddDays(1), "");
                        Assert.Equal(new[] { string.Format("{0:0.00} % du {1:d}", 20m, new DateTime(2014, 1, 1)), string.Format("{0:0.00} % du {1:d}", 5.5m, DateTime.Today) },
                            Taux.Items.Cast<object>().Select(Taux.GetItemText));
                    });
                    Liste.Close();

                    // The shirt's S and M sold at the till then take 5.5 % alone
                    AutoVente Fenetre;
                    OVentes Vente = Vendre(out Fenetre);
                    long NDebit = Fenetre.ValeurNDebit;
                    DeuxChemisesEnEspeces(Vente, Fenetre);
                    Tape(Fenetre, "", Keys.F12);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000));
                    Fenetre.Close();
                    Assert.Equal("1.0550 1.0550", Convert.ToString(Valeur("SELECT string_agg(CAST(d.taxe1 AS text), ' ') FROM detvte AS d JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) " +
                        "JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >> 14 = @d", "@d", NDebit)));
                }));
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM tauxtaxe WHERE no_taxe = 212992 AND no_tauxtaxe <> 212992; UPDATE tauxtaxe SET date_fin = '9999-12-31' WHERE no_tauxtaxe = 212992");
            }
        }

        [Fact]
        public void TheReceiptLayoutKeptInTheDesignerPrintsItsFieldOnTheNextSalesReceipt()
        {
            // As the program's start does: the reports' settings and fonts
            new VReport.ParametresPlugin().SetParamsList(Parametre.Params.Set);
            VReport.Renderer.PolicesDejaVu.Installe();
            System.IO.File.Delete(TicketDesignerTests.Fichier);
            try
            {
                // A profile who may also keep the receipt layout (Params_ReadEtiquette, Params_WriteEtiquette)
                Caisse("0,1,2,65,33,54", PortTicket => EntreesDeMenuTests.SansErreur(() =>
                {
                    // Base de travail › Tickets: an articles' field showing the line's amount (« Montant »), kept by « Valider »
                    FenetresDeTest.EntreeDuMenu(new BaseSetup.PlugInfos(), "&Base de travail|&Tickets").Launch();
                    BaseSetup.TicketDesigner Designer = TicketDesignerTests.Ouvert();
                    ComboBox Donnee = TicketDesignerTests.NouveauChamp(Designer).Controls.OfType<ComboBox>().First();
                    Donnee.SelectedItem = Donnee.Items.Cast<object>().Single(e => e.ToString() == "Montant");
                    Button Valider = (Button)Designer.Controls.Find("vButtonTemplateOK", true).Single();
                    Assert.True(FenetresDeTest.Pump(() => TicketDesignerTests.Echantillon(Designer) == "25.00;20.00" && Valider.Enabled), "sample");
                    Valider.PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Designer.IsDisposed), "closed");

                    // The next sale's receipt: each shirt's amount on the field's line
                    AutoVente Fenetre;
                    DeuxChemisesEnEspeces(Vendre(out Fenetre), Fenetre);
                    Tape(Fenetre, "", Keys.F12);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000));
                    Fenetre.Close();
                    string Prix = 39.90m.ToString("F2", LoadResources.LoadPack.CurrentCulture);
                    Assert.Equal(2, PortTicket.Recu.ToString().Split('\n').Count(l => l.Trim('\r', ' ') == Prix));
                }));
            }
            finally { System.IO.File.Delete(TicketDesignerTests.Fichier); }
        }

        [Fact]
        public void ACardPaymentGoesThroughTheTillsTerminalAndIsWrittenOnlyOnceTheTerminalAccepts()
        {
            PortTpeDeTest PortTpe = new PortTpeDeTest();
            try
            {
                Caisse("0,1,2,65", PortTicket =>
                {
                    // The till's terminal of the settings, on a serial port: the stand-in at its end
                    Assert.True(ProtConcert.OptionTPE.OptionTpe.Actif);
                    PortTpe.PortName = Assert.IsType<TOptionRS232>(ProtConcert.OptionTPE.OptionTpe.TpePort).PortName;
                    ProtConcert.OptionTPE.OptionTpe.TpePort = PortTpe;
                    AutoVente Fenetre;
                    Vendre(out Fenetre);
                    long NDebit = Fenetre.ValeurNDebit;
                    Tape(Fenetre, "2001474560029", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1 && Fenetre.ControlRecherche.ContainsFocus));
                    Form Tpe = null;
                    Func<bool> FenetreTpe = () => (Tpe = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Paiement par carte" && f.Visible)) != null;
                    FieldInfo Titre = typeof(VCtrlHotSpot).GetField("_Title", Prive);

                    // « cb »: the terminal window; refused by the terminal, then « Abandonner » while the customer pays: the terminal's message, no payment
                    foreach (char? Reponse in new char?[] { '4', null })
                    {
                        PortTpe.Terminal.Reponse = Reponse;
                        Tape(Fenetre, "cb", Keys.Enter);
                        Assert.True(FenetresDeTest.Pump(FenetreTpe), "the terminal's window");
                        string Message = LoadResources.LoadPack.StringFormat("Transaction refusée : {0:n}", 39.90m);
                        if (Reponse == null)
                        {
                            Assert.True(FenetresDeTest.Pump(() => PortTpe.Terminal.EnAttente), "the terminal has the amount");
                            Champ<Button>(Tpe, "vButtonAbandon").PerformClick();
                            Message = "Abandon de l'opération";
                        }
                        Assert.True(FenetresDeTest.Pump(() => !FenetreTpe() && Application.OpenForms.OfType<VCtrlHotSpot>().Any(b => (string)Titre.GetValue(b) == Message)), Message);
                        Assert.Empty(Fenetre.ListReglement.ClassWrites);
                        Assert.Equal(39.90m, PortTpe.Terminal.Montant);
                    }

                    // Accepted: the payment of 39.90, marked as gone through the terminal, the sale written with it and its receipt printed
                    PortTpe.Terminal.Reponse = '0';
                    Tape(Fenetre, "cb", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(FenetreTpe), "the terminal's window");
                    Assert.True(FenetresDeTest.Pump(() => !FenetreTpe() && Fenetre.ListReglement.ClassWrites.Count == 1 && Fenetre.ControlRecherche.ContainsFocus), "paid");
                    TModReg Carte = Fenetre.ListReglement.ClassWrites.Cast<TModReg>().Single();
                    Assert.True(Carte.VerrouTPE);
                    Assert.Equal(39.90m, Carte.Rg);
                    Assert.Equal(new object[] { 39.90m, 978 }, new object[] { PortTpe.Terminal.Montant, PortTpe.Terminal.Monnaie });
                    Tape(Fenetre, "", Keys.F12);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000));
                    Fenetre.Close();
                    Assert.Equal("39.90 49152", Convert.ToString(Valeur("SELECT string_agg(round(m.rg, 2) || ' ' || m.no_reglement, ', ') FROM modreg AS m JOIN ligvte AS l ON(l.no_ligvte = m.no_ligvte) " +
                        "JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >> 14 = @d", "@d", NDebit)));
                    Assert.Single(PortTicket.Recu.ToString().Split('\n'), l => l.Contains("Cb ") && l.TrimEnd().EndsWith(39.90m.ToString("F2", LoadResources.LoadPack.CurrentCulture)));
                }, () => BaseLocale.Executer(Pool, "INSERT INTO params_magasin_profil (no_params_magasin_profil, no_magasin, no_profil, params_key, params_value) VALUES (@n + 2, 16384, @n, 'ParamsTpeActif', 'True'), " +
                    "(@n + 3, 16384, @n, 'ParamsPortTpe', '<SerialiseurOption xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\"><OptionPort xsi:type=\"TOptionRS232\"><TypeDePort>RS232</TypeDePort><PortName>COM1</PortName></OptionPort></SerialiseurOption>')", "@n", NoProfil));
            }
            finally
            {
                ProtConcert.OptionTPE.OptionTpe.Actif = false;
                ProtConcert.OptionTPE.OptionTpe.TpePort = null;
            }
        }

        [Fact]
        public void AnArticleScannedByItsOnlyEan13CodeIsWrittenWithThatCodeAndItsReceiptPrintsWhole()
        {
            Caisse("0,1,2,65", PortTicket =>
            {
                AutoVente Fenetre;
                OVentes Vente = Vendre(out Fenetre);
                long NDebit = Fenetre.ValeurNDebit;
                // CH100 L has no reference code: the line keeps the EAN 13 code read
                Tape(Fenetre, "2001474560036", Keys.Enter);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1 && Fenetre.ControlRecherche.ContainsFocus));
                Assert.Equal("2001474560036", Fenetre.ListDetvte.ClassWrites.Cast<TDetVte>().Single().Code);
                Tape(Fenetre, "esp", Keys.Enter);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ListReglement.ClassWrites.Count == 1));
                Tape(Fenetre, "", Keys.F12);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000));
                Fenetre.Close();
                Assert.Equal("2001474560036", Convert.ToString(Valeur("SELECT d.code FROM detvte AS d JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) JOIN entvte AS e ON(e.no_entvte = l.no_entvte) " +
                    "WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >> 14 = @d", "@d", NDebit)));
                string[] Lignes = PortTicket.Recu.ToString().Split('\n').Select(l => l.Trim('\r')).ToArray();
                Assert.Single(Lignes, l => l.StartsWith("2001474560036 CH100"));
                Assert.Single(Lignes, l => l.Contains("Esp ") && l.TrimEnd().EndsWith(39.90m.ToString("F2", LoadResources.LoadPack.CurrentCulture)));
            });
        }

        [Fact]
        public void UnderSubFamilyGroupingAnArticlesLongLabelsAreTrimmedToTheReceiptAndItsLineWrittenWithoutCodePrintsItsBrand()
        {
            // An article of the test's own (code 7900821): its brand and its first level long, its other three levels of two letters
            const string Retire = "DELETE FROM critcode WHERE no_code = 990082101; DELETE FROM code WHERE no_code = 990082101; DELETE FROM article WHERE no_article = 990082101; " +
                "DELETE FROM critmod WHERE no_critmod = 990082101; DELETE FROM modele WHERE no_modele = 990082101; DELETE FROM marque WHERE no_marque = 990082101; " +
                "DELETE FROM niveau1 WHERE no_niveau1 = 990082101; DELETE FROM niveau2 WHERE no_niveau2 = 990082101; DELETE FROM niveau3 WHERE no_niveau3 = 990082101; DELETE FROM niveau4 WHERE no_niveau4 = 990082101; ";
            BaseLocale.Executer(Pool, Retire + "INSERT INTO marque (no_marque, nom, no_pays) VALUES (990082101, 'ateliers bretons', 16384); " +
                "INSERT INTO niveau1 (no_niveau1, libelle) VALUES (990082101, 'collection permanente'); INSERT INTO niveau2 (no_niveau2, libelle) VALUES (990082101, 'pe'); " +
                "INSERT INTO niveau3 (no_niveau3, libelle) VALUES (990082101, 'h1'); INSERT INTO niveau4 (no_niveau4, libelle) VALUES (990082101, 'b3'); " +
                "INSERT INTO modele (no_modele, no_sous_famille, no_marque, no_grille_taille, no_groupe_taxe, code_modele, libelle) VALUES (990082101, 327680, 990082101, 327680, 212992, 'vr900', 'vareuse'); " +
                "INSERT INTO critmod (no_critmod, no_modele, no_collection, no_saison, libelle, no_niveau1, no_niveau2, no_niveau3, no_niveau4) VALUES (990082101, 990082101, 327680, 327680, 'marine', 990082101, 990082101, 990082101, 990082101); " +
                "INSERT INTO article (no_article, no_critmod, no_magasin, no_libtaille, pa_hc, pa, pamp, premier_pa, pva) VALUES (990082101, 990082101, 16384, 327680, 10, 10, 10, 10, 30); " +
                "INSERT INTO code (no_code, code, type) VALUES (990082101, '7900821', 0); INSERT INTO critcode (no_code, no_critmod, no_libtaille) VALUES (990082101, 990082101, 327680)");
            try
            {
                ALaCaisse("0,1,2,65", (Fenetre, NDebit, PortTicket) =>
                {
                    ImpressionDirect.Ticket.TypeRegroupementTicket Regroupement = ParamIDirect.OptionIDirect.TypeRegroupement;
                    ParamIDirect.OptionIDirect.TypeRegroupement = ImpressionDirect.Ticket.TypeRegroupementTicket.RFS;
                    try
                    {
                        // Sold and paid: under the article's line its brand and levels, trimmed to the receipt's width less 11, the two-letter ones whole
                        Scanne(Fenetre, "7900821", 1);
                        Paie(Fenetre, "esp", 1);
                        Valide(Fenetre, PortTicket);
                        string[] Lignes = PortTicket.Recu.ToString().Split('\n').Select(l => l.Trim('\r')).ToArray();
                        string Infos = Lignes[Array.FindIndex(Lignes, l => l.Contains("7900821 ")) + 1];
                        Assert.True(Infos.StartsWith("        A") && Infos.EndsWith(" Pe H1 B3") && Infos.Length <= ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 11, Infos);

                        // Its line written without code, as a web shop's parcel writes an article that has none (056 Colis); the sale resumed
                        // from « Liste des débits » and validated again: its receipt prints the line's brand under its sub-family
                        BaseLocale.Executer(Pool, "UPDATE detvte SET code = '' WHERE no_article = 990082101");
                        PortTicket.Imprime = false;
                        PortTicket.Recu.Clear();
                        ListeVentes Liste = ReprendParListeDesDebits(Fenetre, NDebit);
                        Assert.True(FenetresDeTest.Pump(() => Liste.IsDisposed && Fenetre.ControlRecherche.Enabled && Fenetre.ListDetvte.Items.Count == 1), "resumed");
                        Valide(Fenetre, PortTicket);
                        Lignes = PortTicket.Recu.ToString().Split('\n').Select(l => l.Trim('\r')).ToArray();
                        Assert.Single(Lignes, l => l.StartsWith(" A") && l.EndsWith(" Pe H1 B3"));
                        Assert.Single(Lignes, l => l.Contains("TOTAL"));
                    }
                    finally { ParamIDirect.OptionIDirect.TypeRegroupement = Regroupement; }
                });
            }
            finally { BaseLocale.Executer(Pool, Retire); }
        }

        /// <summary>The demo voucher's code typed at the till: the title and text of the message box it raises, answered OK.</summary>
        private static string MessageDuBon(AutoVente Fenetre)
        {
            string Message = null;
            using (Timer Reponse = new Timer { Interval = 50 })
            {
                Reponse.Tick += delegate
                {
                    Form Boite = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.GetType().Name == "MessageBoxForm");
                    if (Boite == null) return;
                    Message = Boite.Text + " / " + Boite.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Boite);
                    Boite.DialogResult = DialogResult.OK;
                };
                Reponse.Start();
                Tape(Fenetre, "B3276800", Keys.Enter);
                Assert.True(FenetresDeTest.Pump(() => Message != null), "message");
            }
            return Message;
        }

        [Fact]
        public void TheDemoVoucherReadByItsCodePaysASaleWithCash()
        {
            try
            {
                Caisse("0,1,2,65", PortTicket =>
                {
                    AutoVente Fenetre;
                    OVentes Vente = Vendre(out Fenetre);
                    long NDebit = Fenetre.ValeurNDebit;
                    // The S of the demo shirt, the demo credit note of 20.00 read by its code (B: a voucher), the rest in cash
                    Tape(Fenetre, "2001474560012", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1 && Fenetre.ControlRecherche.ContainsFocus));
                    Tape(Fenetre, "B3276800", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListReglement.ClassWrites.Count == 1 && Fenetre.ControlRecherche.ContainsFocus), "voucher");
                    Assert.Equal(20m, Fenetre.ListReglement.ClassWrites.Cast<TModReg>().Single().Rg);
                    Tape(Fenetre, "esp", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListReglement.ClassWrites.Count == 2));

                    Tape(Fenetre, "", Keys.F12);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000));
                    Fenetre.Close();
                    Assert.Equal("19.90 16384, 20.00 65536 3276800", Convert.ToString(Valeur("SELECT string_agg(round(m.rg, 2) || ' ' || m.no_reglement || COALESCE(' ' || m.no_bon, ''), ', ' ORDER BY m.rg) " +
                        "FROM modreg AS m JOIN ligvte AS l ON(l.no_ligvte = m.no_ligvte) JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >> 14 = @d", "@d", NDebit)));
                    // Taken back that day, it pays no second sale
                    Assert.Equal("1 True", Convert.ToString(Valeur("SELECT n_retour || ' ' || (date_retour = CURRENT_DATE) FROM bon WHERE no_bon = 3276800")).Replace("true", "True"));
                    Vendre(out Fenetre);
                    Tape(Fenetre, "2001474560012", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1 && Fenetre.ControlRecherche.ContainsFocus));
                    Assert.Equal("Bon / Ce bon a déjà été utilisé !", MessageDuBon(Fenetre));
                    Assert.Empty(Fenetre.ListReglement.ClassWrites);
                    Fenetre.Close();
                });
            }
            finally { BaseLocale.Executer(Pool, "UPDATE bon SET date_retour = NULL, n_retour = 0, no_ligvte = NULL, no_modreg = NULL WHERE no_bon = 3276800"); }
        }

        [Fact]
        public void WithoutAGiftVoucherPaymentKindTheVoucherIsRefusedWithAMessage()
        {
            BaseLocale.Executer(Pool, "UPDATE reglement SET flag = 0 WHERE no_reglement = 65536");
            try
            {
                Caisse("0,1,2,65", PortTicket =>
                {
                    AutoVente Fenetre;
                    OVentes Vente = Vendre(out Fenetre);
                    Tape(Fenetre, "2001474560012", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1 && Fenetre.ControlRecherche.ContainsFocus));
                    Assert.Equal("Bon / Aucun mode de règlement « bon cadeau » n'existe : le bon ne peut pas régler le débit.", MessageDuBon(Fenetre));
                    Assert.Empty(Fenetre.ListReglement.ClassWrites);
                    Fenetre.Close();
                });
            }
            finally { BaseLocale.Executer(Pool, "UPDATE reglement SET flag = 5783552 WHERE no_reglement = 65536"); }
        }

        [Fact]
        public void AWrongCashierCodeIsNamedInItsErrorAndTheTillWaitsForTheCashier()
        {
            Caisse("0,1,2,65", PortTicket =>
            {
                PlugIns.PluginEntry Entree = new Ventes.PluginParametrage().PluginEntries.Single(e => e.CallEntry == typeof(AutoVente));
                AutoVente Fenetre = (AutoVente)Entree.CreatePluginObject();
                Fenetre.RunPlug(Entree, null);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && Fenetre.ControlCaissier.ContainsFocus));
                System.Collections.Generic.List<string> Erreurs = new System.Collections.Generic.List<string>();
                logger.LogMsgEventHandler Journal = delegate(logger.LogEntry Entry) { lock (Erreurs) Erreurs.Add(Entry.Message); };
                logger.RensarenLogs.logs.NewLogError += Journal;
                try
                {
                    // « 01 », where the cashier's code is 1, and « 7 », no cashier's: the error says the code typed
                    foreach (string Code in new[] { "01", "7" })
                    {
                        Fenetre.ControlCaissier.Focus();
                        Tape(Fenetre, Code, Keys.Enter);
                        Assert.True(FenetresDeTest.Pump(() => { lock (Erreurs) return Erreurs.Count > 0; }), Code);
                        lock (Erreurs) { Assert.Equal("Le caissier " + Code + " n'existe pas.", Erreurs.Single()); Erreurs.Clear(); }
                        Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled));
                        Assert.False(Fenetre.ControlRecherche.Enabled);
                    }
                    // the cashier's own code then starts the sale
                    Fenetre.ControlCaissier.Focus();
                    Tape(Fenetre, "1", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlRecherche.Enabled && Fenetre.ControlRecherche.ContainsFocus));
                    lock (Erreurs) Assert.Empty(Erreurs);
                }
                finally { logger.RensarenLogs.logs.NewLogError -= Journal; }
                Fenetre.Close();
            });
        }

        [Fact]
        public void TheTillDaysEditionsRunOverAPaidSaleAndAZeroSaleMadeAtTheTill()
        {
            Caisse("0,1,2,65", PortTicket =>
            {
                AutoVente Fenetre;
                OVentes Vente = Vendre(out Fenetre);
                DeuxChemisesEnEspeces(Vente, Fenetre);
                Tape(Fenetre, "", Keys.F12);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && Fenetre.ControlCaissier.ContainsFocus && PortTicket.Imprime, 20000));
                // An unknown article alone, at 0.00: a sale of 0.00 with no payment
                PortTicket.Imprime = false;
                Tape(Fenetre, "1", Keys.Enter);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlRecherche.Enabled && Fenetre.ControlRecherche.ContainsFocus));
                Tape(Fenetre, "2099999999998", Keys.Enter);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1 && Fenetre.ControlRecherche.ContainsFocus));
                Tape(Fenetre, "", Keys.F12);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000));
                Fenetre.Close();
                const string DuJour = "SELECT l.no_ligvte FROM ligvte AS l JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >= 16384";
                Assert.Equal(2L, Convert.ToInt64(Valeur("SELECT COUNT(*) FROM (" + DuJour + ") AS v")));
                // One payment, not deferred: no remittance date
                Assert.Equal(1L, Convert.ToInt64(Valeur("SELECT COUNT(*) FROM modreg WHERE date_dif IS NULL AND no_ligvte IN (" + DuJour + ")")));
                int NoCaisse = Convert.ToInt32(Valeur("SELECT MAX(caisse) FROM entvte WHERE no_magasin = 16384 AND date_vte = CURRENT_DATE"));

                // The till journal and the daily sheet of the day, as the service runs them
                using (EditionsTachesTests Editions = new EditionsTachesTests())
                {
                    string Brouillard = Editions.Journee(false, "brouillard-du-jour", DateTime.Today, NoCaisse);
                    Assert.Matches(@"TOTAL C\.A\. T\.T\.C\s.*79,80", Brouillard);
                    Assert.Matches(@"Nombre de débits\s+2,00", Brouillard);
                    // the till's lines, dated by their sale
                    Assert.Matches(@"VENTES Article/Acces\s+79,80", Brouillard);
                    Assert.Matches(@"Nombre de pièces vendues\s+2,00", Brouillard);
                    Assert.Matches(@"Total CA :\s+79\.80", Editions.Journee(true, "feuille-du-jour", DateTime.Today, NoCaisse));
                }
            });
        }

        [Fact]
        public void AnUnknownCodeWithAValidKeyIsRefusedOrSoldWithoutArticleAsTheTillsOptionSays()
        {
            Caisse("0,1,2,65", PortTicket =>
            {
                AutoVente Fenetre;
                // « Refuser les articles inexistants »: a balloon on the search field, no line
                quaveZa.ParamVente.OptionVente.RefuserLesArticleInexistant = true;
                try
                {
                    Vendre(out Fenetre);
                    Tape(Fenetre, "2099999999998", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Application.OpenForms.OfType<VCtrlHotSpot>().Any(b => typeof(VCtrlHotSpot).GetField("FormControl", Prive).GetValue(b) == Fenetre.ControlRecherche)
                        && Fenetre.ControlRecherche.Enabled));
                    Assert.True(Fenetre.ListDetvte.ClassWrites == null || Fenetre.ListDetvte.ClassWrites.Count == 0);
                    Fenetre.Close();
                }
                finally { quaveZa.ParamVente.OptionVente.RefuserLesArticleInexistant = false; }

                // Otherwise a line without article, sold beside the shirt's S and printed, with no error window; an unknown code of the
                // customers' cards (29…) is refused all the same, the code in its balloon
                Vendre(out Fenetre);
                long NDebit = Fenetre.ValeurNDebit;
                Tape(Fenetre, "2900000000995", Keys.Enter);
                VCtrlHotSpot Bulle = null;
                Assert.True(FenetresDeTest.Pump(() => (Bulle = Application.OpenForms.OfType<VCtrlHotSpot>().LastOrDefault(b => typeof(VCtrlHotSpot).GetField("FormControl", Prive).GetValue(b) == Fenetre.ControlRecherche)) != null
                    && Fenetre.ControlRecherche.Enabled), "card code refused");
                Assert.Contains("2900000000995", (string)typeof(VCtrlHotSpot).GetField("_Description", Prive).GetValue(Bulle));
                Assert.Empty(Fenetre.ListDetvte.ClassWrites);
                Tape(Fenetre, "2099999999998", Keys.Enter);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1 && Fenetre.ControlRecherche.ContainsFocus));
                Assert.Equal("%nil%", Fenetre.ListDetvte.ClassWrites.Cast<TDetVte>().Single().No_Article);
                Tape(Fenetre, "2001474560012", Keys.Enter);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 2 && Fenetre.ControlRecherche.ContainsFocus));
                Tape(Fenetre, "esp", Keys.Enter);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ListReglement.ClassWrites.Count == 1));
                Tape(Fenetre, "", Keys.F12);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000));
                Assert.All(Application.OpenForms.Cast<Form>(), f => Assert.True(f is AutoVente || f is VCtrlHotSpot || f.GetType() == typeof(VForm), f.Text));
                Fenetre.Close();
                Assert.Equal(1L, Convert.ToInt64(Valeur("SELECT COUNT(*) FROM detvte AS d JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) JOIN entvte AS e ON(e.no_entvte = l.no_entvte) " +
                    "WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >> 14 = @d AND d.no_article IS NULL AND d.quarantaine = 0", "@d", NDebit)));
                string[] Lignes = PortTicket.Recu.ToString().Split('\n').Select(l => l.Trim('\r')).ToArray();
                Assert.Single(Lignes, l => l.StartsWith("2099999999998"));
                Assert.Single(Lignes, l => l.StartsWith("Nombre d'articles : 2"));
            });
        }

        [Fact]
        public void APrepaidCardOfAKindSavedInItsListIsFoundByItsCodeSoldAndItsTicketPrinted()
        {
            string Libelle = "carte test " + Guid.NewGuid().ToString("N").Substring(0, 6);
            // A card code of the kind: its beginning 78, the rank of the model's size (00: the S of CH100), a number, the EAN key
            string Code = TemplateObjet.API.Ean13.CalculEan("07800" + new Random().Next(1000000, 9999999).ToString());
            object StockDemo = Valeur("SELECT stock FROM article WHERE no_article = 327680");
            try
            {
                // A till profile that may also set the prepaid cards (CSTRights.Params_WriteCartePaie)
                Caisse("0,1,2,65,281,282", PortTicket =>
                {
                    string Sorte = GestionVteFenetresTests.SorteDeCarte(Libelle, "78");
                    // The program's plug-ins, as formRensaren loads them: 027's code reader among them
                    if (!PlugIns.PluginManager.DefaultManager.GetEntriesByType(typeof(LectureCodeBarres.PluginLectureCode)).Any(e => e.CallEntry == typeof(GestionVteBis.Cartepaiement.PluginCodeCarteInterne)))
                        PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
                    PlugIns.PluginManager.DefaultManager.Attrib(LienSGBDM.SGBDM.Replicateur.CurrentLicence, LienSGBDM.SGBDM.Replicateur.CurrentRights);

                    AutoVente Fenetre;
                    OVentes Vente = Vendre(out Fenetre);
                    long NDebit = Fenetre.ValeurNDebit;
                    Func<long> StockS = () => Convert.ToInt64(Valeur("SELECT stock FROM article WHERE no_article = 327680"));
                    // The S of its model out of stock: the card is sold all the same
                    BaseLocale.Executer(Pool, "UPDATE article SET stock = 0 WHERE no_article = 327680");
                    long StockAvant = StockS();
                    Vente.Add(Code, Fenetre.ControlRecherche);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1), "card line");
                    TDetVte Ligne = Fenetre.ListDetvte.ClassWrites.Cast<TDetVte>().Single();
                    Assert.Equal(Sorte, Ligne.DonneeCarteInterne.No_CP_Param);
                    Assert.Equal(39.90m, Ligne.PVT);
                    Vente.Add("esp", Fenetre.ControlRecherche);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListReglement.ClassWrites.Count == 1));

                    // Validated: asked whether to print the card's ticket, yes
                    System.Collections.Generic.List<string> Demandes = new System.Collections.Generic.List<string>();
                    Timer Oui = new Timer { Interval = 200 };
                    Oui.Tick += delegate
                    {
                        foreach (Form Demande in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name == "MessageBoxForm").ToList())
                        {
                            Demandes.Add(Demande.Text);
                            Demande.DialogResult = DialogResult.Yes;
                        }
                    };
                    Oui.Start();
                    Assert.False(Vente.FinDeDebit());
                    Assert.True(FenetresDeTest.Pump(() => PortTicket.Recu.ToString().Contains("merci " + Libelle), 20000), "card ticket");
                    Oui.Stop();
                    Fenetre.Close();
                    Assert.Equal(new[] { "Demande d'impression" }, Demandes);

                    // The card is written sold, of the kind, worth the S's price, under the code read
                    Assert.Equal("True;39.90;" + Code, Convert.ToString(Valeur("SELECT cc.vendue || ';' || CAST(cc.valeur AS numeric(15,2)) || ';' || c.code FROM cp_carte AS cc " +
                        "JOIN code AS c ON (c.no_code = cc.no_code) WHERE cc.no_cp_param = CAST(@s AS int8)", "@s", Sorte)).Replace("true", "True"));
                    // The sale's receipt, before the card's ticket: the card's line (its size's article) and its total
                    string Ticket = PortTicket.Recu.ToString(), Prix = 39.90m.ToString("F2", LoadResources.LoadPack.CurrentCulture);
                    string[] Recu = Ticket.Substring(0, Ticket.IndexOf(Libelle)).Split('\n').Select(l => l.Trim('\r')).ToArray();
                    Assert.Single(Recu, l => l.StartsWith(Code) && l.TrimEnd().EndsWith(Prix));
                    Assert.Single(Recu, l => l.Contains("TOTAL") && l.TrimEnd().EndsWith(Prix));
                    Assert.Contains("Nombre d'articles : 1", Recu);
                    // Its ticket: the kind, the value, the code and the kind's text
                    string Carte = Ticket.Substring(Ticket.IndexOf(Libelle));
                    Assert.Contains(Prix, Carte);
                    Assert.Contains(Code, Carte);
                    Assert.Equal(StockAvant - 1, StockS());

                    // Ventes › Cartes pre-payées › Liste des cartes pre-payées: the sold card, listed while it is sold
                    Func<bool> Listee = () =>
                    {
                        GestionVteBis.Cartepaiement.ListCarteInterne Cartes = GestionVteFenetresTests.Ouvre<GestionVteBis.Cartepaiement.ListCarteInterne>(new GestionVteBis.PluginParametrage(), "&Ventes|&Cartes pre-payées|&Liste des cartes pre-payées");
                        Browse.Browse Vues = Champ<Browse.Browse>(Cartes, "browse");
                        FenetresDeTest.Pump(1000);
                        Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Vues)));
                        bool Trouvee = Enumerable.Range(0, Vues.Items.Count).Any(i => Convert.ToString(Vues.Items[i].data[0].donnee) == Code);
                        Cartes.Close();
                        return Trouvee;
                    };
                    Assert.True(Listee(), "listed");

                    // The sale resumed from the sales list and cancelled (its card line and its payment deleted, then F12): the card is sold no more
                    Browse.BrowseClassWrites Debits;
                    ListeVentes Liste = ListeDesVentes(out Debits);
                    Assert.True(FenetresDeTest.Pump(() => Debits.Items.Count > 0));
                    Debits.Selected = Enumerable.Range(0, Debits.Items.Count).Single(i => Convert.ToInt64(((TLigVte)Debits.GetChampDeReference(i)).N_Debit) >> 14 == NDebit);
                    Champ<Button>(Liste, "_Modifier").PerformClick();
                    AutoVente Reprise = null;
                    Assert.True(FenetresDeTest.Pump(() => (Reprise = Application.OpenForms.OfType<AutoVente>().FirstOrDefault()) != null
                        && Reprise.ControlRecherche.Enabled && Reprise.ListDetvte.Items.Count == 1 && Reprise.ListReglement.Items.Count == 1));
                    OVentes Modification = Champ<OVentes>(Reprise, "_Vente");
                    Reprise.ListDetvte.Selected = 0;
                    Champ<MenuItem>(Modification, "_SuppListDetvte").PerformClick();
                    Reprise.ListReglement.Selected = 0;
                    Champ<MenuItem>(Modification, "_SuppListReglement").PerformClick();
                    Assert.False(Modification.FinDeDebit());
                    Assert.True(FenetresDeTest.Pump(() => Convert.ToString(Valeur("SELECT cc.vendue FROM cp_carte AS cc WHERE cc.no_cp_param = CAST(@s AS int8)", "@s", Sorte)) == "False", 20000), "the card sold no more");
                    Assert.False(Listee(), "listed no more");
                    Assert.Equal(StockAvant, StockS());
                    Reprise.Close();
                    Liste.Close();
                });
            }
            finally
            {
                BaseLocale.Executer(Pool, "WITH c AS (DELETE FROM cp_carte WHERE no_cp_param IN (SELECT no_cp_param FROM cp_param WHERE libelle LIKE 'carte test %') RETURNING no_code) " +
                    "DELETE FROM code WHERE no_code IN (SELECT no_code FROM c); " + GestionVteFenetresTests.SansSorteDeCarte + "; UPDATE article SET stock = @s WHERE no_article = 327680", "@s", StockDemo);
            }
        }

        [Fact]
        public void TheSalesListShowsTheTillsSaleAndResumesItForAnotherArticle()
        {
            Caisse("0,1,2,65", PortTicket =>
            {
                AutoVente Fenetre;
                OVentes Vente = Vendre(out Fenetre);
                long NDebit = Fenetre.ValeurNDebit;
                DeuxChemisesEnEspeces(Vente, Fenetre);
                Assert.False(Vente.FinDeDebit());
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000));
                // Its number typed back in the till (then Tab): the sale comes back with its two lines
                Fenetre.ControlNDebit.Edit.Text = NDebit.ToString();
                typeof(OVentes).GetMethod("ControlNDebit_PressTabKey", Prive).Invoke(Vente, new object[] { Fenetre.ControlNDebit.Edit, new MelnoBex.VTextBox.EventArgTab() });
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlRecherche.Enabled && Fenetre.ListDetvte.ClassWrites.Count == 2 && Fenetre.ListReglement.ClassWrites.Count == 1
                    && Fenetre.ListDetvte.ClassWrites.Cast<TDetVte>().All(d => d.No_Interne != "")));
                Fenetre.Close();

                // Ventes › Liste des ventes: the till's sale, its total and what was paid
                PlugIns.PluginEntry Entree = new Ventes.PluginParametrage().PluginEntries.Single(e => e.CallEntry == typeof(ListeVentes));
                Assert.Equal("&Ventes|&Liste des ventes", Entree.Name);
                ListeVentes Liste = (ListeVentes)Entree.CreatePluginObject();
                Liste.RunPlug(Entree, null);
                Browse.BrowseClassWrites Debits = Champ<Browse.BrowseClassWrites>(Liste, "_Liste");
                Assert.True(FenetresDeTest.Pump(() => Debits.Items.Count > 0));
                int Ligne = Enumerable.Range(0, Debits.Items.Count).Single(i => Convert.ToInt64(((TLigVte)Debits.GetChampDeReference(i)).N_Debit) >> 14 == NDebit);
                Assert.Equal(79.80m, Convert.ToDecimal(Debits.Items[Ligne].data[2].donnee));
                Assert.Equal(79.80m, Convert.ToDecimal(Debits.Items[Ligne].data[3].donnee));
                // Only the day's sales of the till, each by its number in the till and its cashier
                Assert.Equal(Convert.ToInt64(Valeur("SELECT COUNT(*) FROM ligvte AS l JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE " +
                    "AND e.caisse = (SELECT e2.caisse FROM ligvte AS l2 JOIN entvte AS e2 ON(e2.no_entvte = l2.no_entvte) WHERE l2.no_ligvte = CAST(@l AS int8))", "@l", ((TLigVte)Debits.GetChampDeReference(Ligne)).No_Interne)), Debits.Items.Count);
                Assert.Equal(NDebit, Convert.ToInt64(Debits.Items[Ligne].data[0].donnee));
                Assert.Equal(Convert.ToString(Valeur("SELECT nom FROM vendeur WHERE no_vendeur = 327680")), Convert.ToString(Debits.Items[Ligne].data[1].donnee));

                // Modifier: a till opens on that sale, with its two lines; a third article is added and validated
                Debits.Selected = Ligne;
                Champ<Button>(Liste, "_Modifier").PerformClick();
                AutoVente Reprise = null;
                Assert.True(FenetresDeTest.Pump(() => (Reprise = Application.OpenForms.OfType<AutoVente>().FirstOrDefault()) != null
                    && Reprise.ControlRecherche.Enabled && Reprise.ListDetvte.ClassWrites != null && Reprise.ListDetvte.ClassWrites.Count == 2));
                Assert.Equal(NDebit, Reprise.ValeurNDebit);
                OVentes Modification = Champ<OVentes>(Reprise, "_Vente");
                Modification.Add("1000001", Reprise.ControlRecherche);
                Assert.True(FenetresDeTest.Pump(() => Reprise.ListDetvte.ClassWrites.Count == 3));
                Modification.Add("esp", Reprise.ControlRecherche);
                Assert.True(FenetresDeTest.Pump(() => Reprise.ListReglement.ClassWrites.Count == 2));
                Assert.False(Modification.FinDeDebit());
                long Ecrit = Convert.ToInt64(((TLigVte)Debits.GetChampDeReference(Ligne)).N_Debit);
                Assert.True(FenetresDeTest.Pump(() => Convert.ToInt64(Valeur("SELECT COUNT(*) FROM detvte AS d JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) WHERE l.n_debit = @d", "@d", Ecrit)) == 3, 20000));
                Assert.Equal(109.80m, Convert.ToDecimal(Valeur("SELECT SUM(m.rg) FROM modreg AS m JOIN ligvte AS l ON(l.no_ligvte = m.no_ligvte) WHERE l.n_debit = @d", "@d", Ecrit)));
                Reprise.Close();
                Liste.Close();
            });
        }

        [Fact]
        public void TheSalesListOfTheDemoDayListsItsDebitsByTheirNumberAndResumesOneUnderIt()
        {
            // At the demo till 1
            Caisse("0,1,2,65", PortTicket =>
            {
                // Ventes › Liste des ventes, on the demo day of 11 March 2025
                Browse.BrowseClassWrites Debits;
                ListeVentes Liste = ListeDesVentes(out Debits);
                Champ<AvDate>(Liste, "_Jour").Date = new DateTime(2025, 3, 11);
                Assert.True(FenetresDeTest.Pump(() => Debits.Items.Count == 2));
                Assert.Equal(new[] { 1L, 2L }, Enumerable.Range(0, 2).Select(i => Convert.ToInt64(Debits.Items[i].data[0].donnee)));
                // « Modifier » on the second: the till reopens at its number
                Debits.Selected = 1;
                Champ<Button>(Liste, "_Modifier").PerformClick();
                AutoVente Reprise = null;
                Assert.True(FenetresDeTest.Pump(() => (Reprise = Application.OpenForms.OfType<AutoVente>().FirstOrDefault()) != null && Reprise.ControlRecherche.Enabled));
                Assert.Equal(2L, Reprise.ValeurNDebit);
                Reprise.Close();
                Liste.Close();
            }, null, 1);
        }

        [Fact]
        public void ATillDayClosedFromTheSalesListIsInTheAccountingExportWithItsVatAndPayment()
        {
            // A profile who may also update the sales and export data (MiseAJourVente, DataExport)
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            Caisse("0,1,2,65,239,247", PortTicket =>
            {
                AutoVente Fenetre;
                OVentes Vente = Vendre(out Fenetre);
                DeuxChemisesEnEspeces(Vente, Fenetre);
                Assert.False(Vente.FinDeDebit());
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000));
                Fenetre.Close();
                // The day not closed: nothing of it exported
                Assert.Single(ValsaNoTests.Exporte(LienSGBDM.SGBDM.Replicateur, DateTime.Today));

                // Ventes › Liste des ventes, « Clôturer la journée »: the till's day closed
                Browse.BrowseClassWrites Debits;
                ListeVentes Liste = ListeDesVentes(out Debits);
                FenetresDeTest.Clic(Champ<Button>(Liste, "_Cloturer"));
                Assert.True(FenetresDeTest.Pump(() => Convert.ToBoolean(Valeur("SELECT bool_and(cloture) FROM entvte WHERE no_magasin = 16384 AND date_vte = CURRENT_DATE"))), "closed");
                Liste.Close();
                // Its sale exported: 79.80 on the customer, its VAT and goods; its cash payment; debits = credits
                string Jour = ";" + DateTime.Today.ToString("yyyy-MM-dd") + ";";
                System.Collections.Generic.List<string> Lignes = ValsaNoTests.Exporte(LienSGBDM.SGBDM.Replicateur, DateTime.Today);
                Assert.Contains(Lignes, l => l.StartsWith("VT" + Jour) && l.Contains(";411000;0;79.80;"));
                Assert.Contains(Lignes, l => l.StartsWith("VT" + Jour) && l.Contains(";445710;13.30;0;"));
                Assert.Contains(Lignes, l => l.StartsWith("VT" + Jour) && l.Contains(";707000;66.50;0;"));
                Assert.Contains(Lignes, l => l.StartsWith("RG" + Jour) && l.Contains(";411000;79.80;0;"));
                Assert.Contains(Lignes, l => l.StartsWith("RG" + Jour) && l.Contains(";530000;0;79.80;"));
                Assert.Equal(Lignes.Skip(1).Sum(l => decimal.Parse(l.Split(';')[6], System.Globalization.CultureInfo.InvariantCulture)),
                    Lignes.Skip(1).Sum(l => decimal.Parse(l.Split(';')[7], System.Globalization.CultureInfo.InvariantCulture)));
            });
        }

        [Fact]
        public void TheDemoDayOfTheChequeClosedFromTheSalesListIsExportedWithItsPaymentsAndTheNextExportStillRuns()
        {
            PlugIns.PluginManager.DefaultManager.LookForPlugins(AppDomain.CurrentDomain.BaseDirectory, "*.dll", false, null, true, new string[0]);
            try
            {
                Caisse("0,1,2,65,239,247", PortTicket =>
                {
                    // Ventes › Liste des ventes at the demo till 1, its day of 2 December 2026 (a sale paid by cheque chq2 and card cb2), « Clôturer la journée »
                    Browse.BrowseClassWrites Debits;
                    ListeVentes Liste = ListeDesVentes(out Debits);
                    Champ<AvDate>(Liste, "_Jour").Date = new DateTime(2026, 12, 2);
                    Assert.True(FenetresDeTest.Pump(() => Debits.Items.Count == 1));
                    FenetresDeTest.Clic(Champ<Button>(Liste, "_Cloturer"));
                    Assert.True(FenetresDeTest.Pump(() => Convert.ToBoolean(Valeur("SELECT cloture FROM entvte WHERE no_entvte = 3276800"))), "closed");
                    Liste.Close();
                    // The export of the closed days not yet exported: its sale of 80.00, its cheque (50) and card (30); debits = credits
                    System.Collections.Generic.List<string> Lignes = ValsaNoTests.Exporte(LienSGBDM.SGBDM.Replicateur, DateTime.Today, false);
                    foreach (string Ligne in new[] { "VT;2026-12-02;2;.*;411000;0;80.00;", "VT;2026-12-02;2;.*;445710;13.33;0;", "VT;2026-12-02;2;.*;707000;66.67;0;",
                        "RG;2026-12-02;2;.*;511200;0;50.00;", "RG;2026-12-02;2;.*;511000;0;30.00;" })
                        Assert.Contains(Lignes, l => System.Text.RegularExpressions.Regex.IsMatch(l, "^" + Ligne));
                    Assert.Equal(Lignes.Skip(1).Sum(l => decimal.Parse(l.Split(';')[6], System.Globalization.CultureInfo.InvariantCulture)),
                        Lignes.Skip(1).Sum(l => decimal.Parse(l.Split(';')[7], System.Globalization.CultureInfo.InvariantCulture)));
                    // and the next one still writes its file
                    ValsaNoTests.Exporte(LienSGBDM.SGBDM.Replicateur, DateTime.Today, false);
                }, null, 1);
            }
            finally
            {
                BaseLocale.Executer(Pool, "UPDATE entvte SET compta = false WHERE no_entvte IN (1638400, 9830401); UPDATE entvte SET cloture = false, compta = false WHERE no_entvte = 3276800; " +
                    "UPDATE detvte SET maj = 0 WHERE no_detvte = 3276800");
            }
        }

        [Fact]
        public void ALineDeletedFromAWrittenSaleLeavesTheTillTheListAndTheTotalsAndGivesItsStockBack()
        {
            Caisse("0,1,2,65", PortTicket =>
            {
                AutoVente Fenetre;
                OVentes Vente = Vendre(out Fenetre);
                long NDebit = Fenetre.ValeurNDebit;
                Func<long> StockS = () => Convert.ToInt64(Valeur("SELECT stock FROM article WHERE no_article = 327680"));
                Func<long> StockM = () => Convert.ToInt64(Valeur("SELECT stock FROM article WHERE no_article = 344064"));
                long StockAvant = StockS(), StockAvantM = StockM();
                DeuxChemisesEnEspeces(Vente, Fenetre);
                Assert.False(Vente.FinDeDebit());
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000));
                Assert.Equal(StockAvant - 1, StockS());
                Assert.Equal(StockAvantM - 1, StockM());

                long Ecrit = (NDebit << 14) + Convert.ToInt64(Valeur("SELECT e.caisse FROM ligvte AS l JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >> 14 = @d", "@d", NDebit));
                Fenetre.Close();

                // Resumed from the sales list, « Supprimer la ligne » on the M: the line leaves the till and its total
                Browse.BrowseClassWrites Debits;
                ListeVentes Liste = ListeDesVentes(out Debits);
                Func<int> Ligne = () => Enumerable.Range(0, Debits.Items.Count).Single(i => Convert.ToInt64(((TLigVte)Debits.GetChampDeReference(i)).N_Debit) == Ecrit);
                Assert.True(FenetresDeTest.Pump(() => Debits.Items.Count > 0));
                Debits.Selected = Ligne();
                Champ<Button>(Liste, "_Modifier").PerformClick();
                AutoVente Reprise = null;
                Assert.True(FenetresDeTest.Pump(() => (Reprise = Application.OpenForms.OfType<AutoVente>().FirstOrDefault()) != null
                    && Reprise.ControlRecherche.Enabled && Reprise.ListDetvte.Items.Count == 2 && Reprise.ListReglement.Items.Count == 1));
                OVentes Modification = Champ<OVentes>(Reprise, "_Vente");
                // (a right click on its row, « Supprimer la ligne » in its menu)
                FenetresDeTest.ClicDroit(Reprise.ListDetvte, Enumerable.Range(0, Reprise.ListDetvte.Items.Count).Single(i => ((TDetVte)Reprise.ListDetvte.GetChampDeReference(i)).No_Article == "344064"));
                Assert.True(FenetresDeTest.Pump(() => Reprise.ListDetvte.Items.Count == 1 && ((TDetVte)Reprise.ListDetvte.GetChampDeReference(0)).No_Article == "327680"));
                Assert.Equal(39.90m, Convert.ToDecimal(Reprise.ListDetvte.donneeTotal.data[Reprise.PVT.Index].Decimal));
                // Its payment deleted in turn, the new total paid in cash
                Reprise.ListReglement.Selected = 0;
                Champ<MenuItem>(Modification, "_SuppListReglement").PerformClick();
                Assert.Equal(0, Reprise.ListReglement.Items.Count);
                Modification.Add("esp", Reprise.ControlRecherche);
                Assert.True(FenetresDeTest.Pump(() => Reprise.ListReglement.Items.Count == 1));
                Assert.Equal(39.90m, Reprise.ListReglement.ClassWrites.Cast<TModReg>().Single(m => m.Quarantaine != DalvaFen.TypeQuarantaine.Quarantaine).Rg);

                // Validated: the M line is written deleted, without quantity or amount, and its stock is back
                Assert.False(Modification.FinDeDebit());
                Assert.True(FenetresDeTest.Pump(() => Convert.ToString(Valeur("SELECT d.quarantaine || ':' || d.qt_vte || ':' || CAST(d.pvt AS numeric(15,2)) FROM detvte AS d JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) " +
                    "WHERE l.n_debit = @d AND d.no_article = 344064", "@d", Ecrit)) == (int)DalvaFen.TypeQuarantaine.Quarantaine + ":0:0.00", 20000), "the line written deleted");
                Assert.Equal(StockAvantM, StockM());
                Reprise.Close();

                // The sales list, read again: the sale at 39.90, paid 39.90
                Liste.Relire();
                Assert.Equal(39.90m, Convert.ToDecimal(Debits.Items[Ligne()].data[2].donnee));
                Assert.Equal(39.90m, Convert.ToDecimal(Debits.Items[Ligne()].data[3].donnee));

                // Resumed again and cancelled: its last line and its payment deleted, the till at 0, then F12
                Assert.True(FenetresDeTest.Pump(() => Application.OpenForms.OfType<AutoVente>().FirstOrDefault() == null));
                Debits.Selected = Ligne();
                Champ<Button>(Liste, "_Modifier").PerformClick();
                Assert.True(FenetresDeTest.Pump(() => (Reprise = Application.OpenForms.OfType<AutoVente>().FirstOrDefault()) != null
                    && Reprise.ControlRecherche.Enabled && Reprise.ListDetvte.Items.Count == 1 && Reprise.ListReglement.Items.Count == 1));
                Modification = Champ<OVentes>(Reprise, "_Vente");
                Reprise.ListDetvte.Selected = 0;
                Champ<MenuItem>(Modification, "_SuppListDetvte").PerformClick();
                Reprise.ListReglement.Selected = 0;
                Champ<MenuItem>(Modification, "_SuppListReglement").PerformClick();
                Assert.Equal(0, Reprise.ListDetvte.Items.Count + Reprise.ListReglement.Items.Count);
                Assert.Equal(0m, Convert.ToDecimal(Reprise.ListDetvte.donneeTotal.data[Reprise.PVT.Index].Decimal));
                Assert.False(Modification.FinDeDebit());
                // Every line written deleted, the S's stock back too
                Assert.True(FenetresDeTest.Pump(() => Convert.ToInt64(Valeur("SELECT COUNT(*) FROM detvte AS d JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) WHERE l.n_debit = @d AND d.quarantaine = 0", "@d", Ecrit)) == 0, 20000), "the lines written deleted");
                Assert.Equal(StockAvantM, StockM());
                Assert.Equal(StockAvant, StockS());
                Reprise.Close();
                // The list: the sale at 0, paid 0
                Liste.Relire();
                Assert.Equal(0m, Convert.ToDecimal(Debits.Items[Ligne()].data[2].donnee));
                Assert.Equal(0m, Convert.ToDecimal(Debits.Items[Ligne()].data[3].donnee));
                Liste.Close();
            });
        }

        [Fact]
        public void TheTicketPortChosenInParametragesPrintsTheNextSaleIntoAFifoNamedLpt1WithoutLoggingInAgain()
        {
            // A parallel port where the program runs: a FIFO named LPT1, read (and held open) by cat into a file
            string Fifo = System.IO.Path.Combine(Environment.CurrentDirectory, "LPT1"), Recu = Fifo + ".recu";
            System.IO.File.Delete(Fifo);
            System.Diagnostics.Process.Start("mkfifo", Fifo).WaitForExit();
            System.Diagnostics.Process Lecteur = System.Diagnostics.Process.Start("sh", "-c 'exec cat <> LPT1 > LPT1.recu'");
            Nettoie();
            BehindLicence.Profil(Pool, NoProfil, "vendeur82", "0,1,2,65,340");
            BaseLocale.Executer(Pool, "UPDATE profil SET type_prog = 0 WHERE no_profil = @n", "@n", NoProfil);
            TemplateObjet.ParamsControl.IParamsValues Reglages = Parametre.CurrentUser.Params;
            TemplateObjet.UtilisateurParam Confort = Parametre.CurrentUser.ConfortParams;
            TOptionPort Avant = ParamIDirect.OptionIDirect.PortTicket;
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                    FenetresDeTest.Run(() =>
                    {
                        formRensaren Main = new formRensaren();
                        try
                        {
                            Main.Show();
                            BehindLicence.Login(Service, "vendeur82", "demo");
                            Assert.True(FenetresDeTest.Pump(() => Parametre.CurrentUser.Params != Reglages));
                            FenetresDeTest.Pump(500);
                            Assert.False(ParamIDirect.OptionIDirect.PortTicket.IsParametrage);

                            // Système › Paramétrages › Gestion des ventes › Ports d'impression: the ticket printer on LPT, « ? », LPT1; Valider
                            LoginTests.Entrees(Main.Menu.MenuItems).Single(i => i.PluginEntry != null && i.PluginEntry.CallEntry == typeof(Parametrage.WinParams)).PerformClick();
                            Parametrage.WinParams Reglage = null;
                            Assert.True(FenetresDeTest.Pump(() => (Reglage = Application.OpenForms.OfType<Parametrage.WinParams>().FirstOrDefault()) != null
                                && Champ<ListView>(Champ<Parametrage.ParamsUsers>(Reglage, "ParamsUsers"), "listViewMainCategory").Items.Count > 0));
                            Parametrage.ParamsUsers Liste = Champ<Parametrage.ParamsUsers>(Reglage, "ParamsUsers");
                            Champ<ListView>(Liste, "listViewMainCategory").Items.Cast<ListViewItem>().Single(i => i.Text == "Gestion des ventes").Selected = true;
                            Listes.ListeAvecBouton Groupes = Champ<Listes.ListeAvecBouton>(Liste, "listeGroupeParams");
                            Assert.True(FenetresDeTest.Pump(() => Groupes.Items.Count > 1 && !FenetresDeTest.Lit(Groupes)));
                            Groupes.Selected = Enumerable.Range(0, Groupes.Items.Count).Single(i => Convert.ToString(Groupes.Items[i].data[0].Donnee) == "Ports d'impression");
                            Parametrage.Controls.ControlParamPort Ticket = null;
                            Assert.True(FenetresDeTest.Pump(() => (Ticket = SetupRensarenTests.Controles(Reglage).OfType<Parametrage.Controls.ControlParamPort>().FirstOrDefault(c => c.Info == "Imprimante ticket")) != null));
                            SetupRensarenTests.Controles(Ticket).OfType<ComboBox>().Single().SelectedItem = TypeDePort.LPT;
                            SetupRensarenTests.Controles(Ticket).OfType<Button>().Single(b => b.Text == "?").PerformClick();
                            SaisieParamLPT Choix = null;
                            Assert.True(FenetresDeTest.Pump(() => (Choix = Application.OpenForms.OfType<SaisieParamLPT>().FirstOrDefault()) != null));
                            // the ports found where the program runs: LPT1 alone
                            ComboBox Ports = SetupRensarenTests.Controles(Choix).OfType<ComboBox>().Single();
                            Assert.Equal(new[] { "Aucun", "LPT1" }, Ports.Items.Cast<string>());
                            Ports.SelectedItem = "LPT1";
                            SetupRensarenTests.Controles(Choix).OfType<Button>().Single(b => b.Name == "vOk").PerformClick();
                            Champ<Button>(Reglage, "vButtonTemplateOk").PerformClick();
                            // applied at once
                            Assert.True(FenetresDeTest.Pump(() => Reglage.IsDisposed && ParamIDirect.OptionIDirect.PortTicket.IsParametrage));
                            Assert.Equal("LPT1", Assert.IsType<TOptionLPT>(ParamIDirect.OptionIDirect.PortTicket).PortName);

                            // Ventes › Vendre: a shirt paid in cash, F12; its receipt comes out of LPT1, then a second sale's
                            LoginTests.Entrees(Main.Menu.MenuItems).Single(i => i.PluginEntry != null && i.PluginEntry.CallEntry == typeof(AutoVente)).PerformClick();
                            AutoVente Fenetre = null;
                            Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.OfType<AutoVente>().FirstOrDefault()) != null && Fenetre.ControlCaissier.Enabled));
                            OVentes Vente = Champ<OVentes>(Fenetre, "_Vente");
                            foreach (int Recus in new[] { 1, 2 })
                            {
                                Vente.DebutDeLaVente("327680");
                                Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlRecherche.Enabled));
                                Vente.Add("2001474560012", Fenetre.ControlRecherche);
                                Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1));
                                Vente.Add("esp", Fenetre.ControlRecherche);
                                Assert.True(FenetresDeTest.Pump(() => Fenetre.ListReglement.ClassWrites.Count == 1));
                                typeof(AutoVente).GetMethod("ProcessCmdKey", Prive).Invoke(Fenetre, new object[] { new Message(), Keys.F12 });
                                // the whole receipt, the till back at the cashier step
                                Assert.True(FenetresDeTest.Pump(() => System.IO.File.ReadAllText(Recu).Split(new[] { "Nombre d'articles" }, StringSplitOptions.None).Length == Recus + 1
                                    && Fenetre.ControlCaissier.Enabled && Fenetre.ControlCaissier.ContainsFocus, 20000), "receipt " + Recus);
                                // F12 and Valider between two sales do nothing
                                typeof(AutoVente).GetMethod("ProcessCmdKey", Prive).Invoke(Fenetre, new object[] { new Message(), Keys.F12 });
                                SetupRensarenTests.Controles(Fenetre).OfType<Button>().Single(b => b.Text == "Valider (F12)").PerformClick();
                                FenetresDeTest.Pump(300);
                                Assert.True(Fenetre.ControlCaissier.Enabled);
                            }
                            Fenetre.Close();
                            string Prix = 39.90m.ToString("F2", LoadResources.LoadPack.CurrentCulture);
                            string[] Lignes = System.IO.File.ReadAllText(Recu, Encoding.GetEncoding(28591)).Split('\n').Select(l => l.Trim('\r')).ToArray();
                            Assert.Equal(2, Lignes.Count(l => l.StartsWith("2001474560012 CH100") && l.TrimEnd().EndsWith(Prix)));
                            Assert.Equal(2, Lignes.Count(l => l.Contains("Esp ") && l.TrimEnd().EndsWith(Prix)));
                        }
                        finally
                        {
                            LienSGBDM.SGBDM.Replicateur.Close();
                            Main.Kill();
                        }
                    });
            }
            finally
            {
                Lecteur.Kill();
                System.IO.File.Delete(Fifo);
                System.IO.File.Delete(Recu);
                ParamIDirect.OptionIDirect.PortTicket = Avant;
                Parametre.CurrentUser.ConfortParams = Confort;
                Parametre.CurrentUser.Params = Reglages;
                Nettoie();
            }
        }

        [Fact]
        public void ACustomerCodeScannedAtTheTillOpensTheNewCustomersRecordWithTheDefaultCardTypeSetInParametragesAfterANewLogin()
        {
            Nettoie();
            BehindLicence.Profil(Pool, NoProfil, "vendeur82", string.Join(",", Enum.GetValues(typeof(IOLicence.CSTRights)).Cast<int>().Distinct()));
            BaseLocale.Executer(Pool, "UPDATE profil SET type_prog = 0 WHERE no_profil = @n; INSERT INTO params_magasin_profil (no_params_magasin_profil, no_magasin, no_profil, params_key, params_value) " +
                "SELECT @n, no_magasin, @n, params_key, params_value FROM params_magasin_profil WHERE no_profil = 32768 AND lower(params_key) = 'paramscartedefaut'", "@n", NoProfil);
            TemplateObjet.ParamsControl.IParamsValues Reglages = Parametre.CurrentUser.Params;
            TemplateObjet.UtilisateurParam Confort = Parametre.CurrentUser.ConfortParams;
            string Carte = DalvaFen.OptionClient.CarteDefaut;
            try
            {
                using (BehindLicence.Service Service = BehindLicence.Start())
                    FenetresDeTest.Run(() =>
                    {
                        formRensaren Main = new formRensaren();
                        try
                        {
                            Main.Show();
                            BehindLicence.Login(Service, "vendeur82", "demo");
                            FenetresDeTest.Pump(500);
                            // Système › Paramétrages, « Fichier client »: the default card type, the demo's loyalty card, changed to the standard card; Valider
                            LoginTests.Entrees(Main.Menu.MenuItems).Single(i => i.PluginEntry != null && i.PluginEntry.CallEntry == typeof(Parametrage.WinParams)).PerformClick();
                            Parametrage.WinParams Reglage = null;
                            Parametrage.ParamsUsers Liste = null;
                            Assert.True(FenetresDeTest.Pump(() => (Reglage = Application.OpenForms.OfType<Parametrage.WinParams>().FirstOrDefault()) != null
                                && (Liste = Champ<Parametrage.ParamsUsers>(Reglage, "ParamsUsers")).MetierParametre != null), "settings");
                            Control Page = Liste.GetControls(Parametre.Params.Set.BuildCategoryTree("default").Single(c => c.Category.Name == "Client"));
                            AvTextBox.AvRechFile Type = SetupRensarenTests.Controles(Page).Where(p => p.Controls.OfType<Label>().Any(l => l.Text == "Type de carte client à créer par défaut"))
                                .Single().Controls.OfType<AvTextBox.AvRechFile>().Single();
                            Type.Choix = "16384";
                            Assert.True(FenetresDeTest.Pump(() => Type.Text.ToLower() == "carte client"), "card type");
                            Champ<Button>(Reglage, "vButtonTemplateOk").PerformClick();
                            Assert.True(FenetresDeTest.Pump(() => Reglage.IsDisposed && Parametre.CurrentUser.Params == Liste.MetierParametre), "saved");
                            FenetresDeTest.Pump(500);
                            // stored under the name the settings read, the demo's row changed
                            Assert.Equal("paramscartedefaut 16384", Convert.ToString(Valeur("SELECT string_agg(params_key || ' ' || params_value, ', ') FROM params_magasin_profil WHERE no_profil = @n AND lower(params_key) = 'paramscartedefaut'", "@n", NoProfil)));
                            // read again at the next login
                            LienSGBDM.SGBDM.Replicateur.Close();
                            FenetresDeTest.Pump(500);
                            DalvaFen.OptionClient.CarteDefaut = "";
                            BehindLicence.Login(Service, "vendeur82", "demo");
                            FenetresDeTest.Pump(500);

                            // Ventes › Vendre: a pre-printed customer code scanned opens the new customer's record with that card type
                            LoginTests.Entrees(Main.Menu.MenuItems).Single(i => i.PluginEntry != null && i.PluginEntry.CallEntry == typeof(AutoVente)).PerformClick();
                            AutoVente Fenetre = null;
                            Assert.True(FenetresDeTest.Pump(() => (Fenetre = Application.OpenForms.OfType<AutoVente>().FirstOrDefault()) != null && Fenetre.ControlCaissier.ContainsFocus), "till");
                            Tape(Fenetre, "1", Keys.Enter);
                            Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlRecherche.Enabled && Fenetre.ControlRecherche.ContainsFocus));
                            Tape(Fenetre, "0299999870019", Keys.Enter);
                            ((VForm)ClientsTests.FicheOuverte("16384").FindForm()).Kill();
                            Fenetre.Close();
                        }
                        finally
                        {
                            LienSGBDM.SGBDM.Replicateur.Close();
                            Main.Kill();
                        }
                    });
            }
            finally
            {
                DalvaFen.OptionClient.CarteDefaut = Carte;
                Parametre.CurrentUser.ConfortParams = Confort;
                Parametre.CurrentUser.Params = Reglages;
                Nettoie();
            }
        }

        [Fact]
        public void MultiplyingALineOfAnArticleOutOfStockAsksForTheRightToSellWithoutStock()
        {
            // A profile that may sell but not sell without stock unasked (CSTRights.Question_VteSansStock)
            Caisse("0,1,2,65", PortTicket =>
            {
                AutoVente Fenetre;
                OVentes Vente = Vendre(out Fenetre);
                // The demo pull (stock 0) and the shirt's S (stock 8), one each
                Vente.Add("2049152000014", Fenetre.ControlRecherche);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1));
                Vente.Add("2001474560012", Fenetre.ControlRecherche);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 2));
                TDetVte Pull = Fenetre.ListDetvte.ClassWrites.Cast<TDetVte>().ElementAt(0), Chemise = Fenetre.ListDetvte.ClassWrites.Cast<TDetVte>().ElementAt(1);

                // *2 on the pull: the right is asked for, the quantity stays
                Fenetre.ListDetvte.Selected = 0;
                Vente.Add("*2", Fenetre.ControlRecherche);
                AvControl.FormPW Demande = null;
                Assert.True(FenetresDeTest.Pump(() => (Demande = Application.OpenForms.OfType<AvControl.FormPW>().FirstOrDefault()) != null));
                Assert.Equal(1, Pull.QT_Vte);
                Demande.DialogResult = DialogResult.Cancel;
                Demande.Close();

                // *2 on the shirt, which has stock left: done at once
                Fenetre.ListDetvte.Selected = 1;
                Vente.Add("*2", Fenetre.ControlRecherche);
                Assert.True(FenetresDeTest.Pump(() => Chemise.QT_Vte == 2));
                Assert.Equal(1, Pull.QT_Vte);
                Assert.Empty(Application.OpenForms.OfType<AvControl.FormPW>());
                Fenetre.Close();
            });
        }

        [Fact]
        public void TheBottomKeypadOfTheSettingsShowsInTheTillAndItsKeysSellAndPay()
        {
            // A keypad « caisse 1 » of two keys (CH100 M's barcode then Enter, the cash payment's short name then Enter)
            // chosen as the till's bottom keypad in the profile's settings (« Options de ventes »)
            GestionVte.Tactile.ToucheTactiles Touches = new GestionVte.Tactile.ToucheTactiles();
            foreach (string[] Touche in new[] { new[] { "CH100 M", "2001474560029" }, new[] { "Espèces", "ESP" } })
            {
                GestionVte.Tactile.ToucheTactile t = new GestionVte.Tactile.ToucheTactile { TextBouton = Touche[0] };
                t.SequenceTouchess.AddRange(Touche[1].Select(c => (int)c));
                t.SequenceTouchess.Add((int)Keys.Enter);
                Touches.Add(t);
            }
            const long NoClavier = NoProfil + 1;
            BaseLocale.Executer(Pool, "DELETE FROM clavierstactile WHERE no_clavierstactile = @c; INSERT INTO clavierstactile (no_clavierstactile, libelle, donnees) VALUES (@c, 'caisse 1', @d)",
                "@c", NoClavier, "@d", Touches.Donnees());
            try
            {
                Caisse("0,1,2,65", PortTicket =>
                {
                    AutoVente Fenetre;
                    OVentes Vente = Vendre(out Fenetre);
                    long NDebit = Fenetre.ValeurNDebit;
                    // Below the till's lists, inside the window
                    GestionVte.Tactile.ControleTactile Clavier = Champ<GestionVte.Tactile.ControleTactile>(Fenetre, "_ClavierBas");
                    Assert.True(Clavier.Visible, "shown");
                    Assert.True(Fenetre.ClientRectangle.Contains(Clavier.Bounds) && Clavier.Top >= Fenetre.ListDetvte.Bottom, "inside, below");
                    Button[] Boutons = Clavier.Controls.OfType<Button>().ToArray();
                    Assert.Equal(new[] { "CH100 M", "Espèces" }, Boutons.Select(b => b.Text));

                    // The till being the window the cashier works in, each key types its keys into the search field
                    ClaviersTactilesTests.Active(Fenetre);
                    // A key takes no focus, so PerformClick passes it by: the click a mouse gives it
                    MethodInfo Clic = typeof(Control).GetMethod("OnClick", Prive);
                    Clic.Invoke(Boutons[0], new object[] { EventArgs.Empty });
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites != null && Fenetre.ListDetvte.ClassWrites.Count == 1 && Fenetre.ControlRecherche.ContainsFocus), "sold");
                    Clic.Invoke(Boutons[1], new object[] { EventArgs.Empty });
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListReglement.ClassWrites != null && Fenetre.ListReglement.ClassWrites.Count == 1), "paid");
                    Tape(Fenetre, "", Keys.F12);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000));
                    Fenetre.Close();

                    long Ecrit = (NDebit << 14) + Convert.ToInt64(Valeur("SELECT e.caisse FROM ligvte AS l JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >> 14 = @d", "@d", NDebit));
                    Assert.Equal(344064L, Convert.ToInt64(Valeur("SELECT d.no_article FROM detvte AS d JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) WHERE l.n_debit = @d", "@d", Ecrit)));
                    Assert.Equal(39.90m, Convert.ToDecimal(Valeur("SELECT SUM(m.rg) FROM modreg AS m JOIN ligvte AS l ON(l.no_ligvte = m.no_ligvte) WHERE l.n_debit = @d AND m.no_reglement = 16384", "@d", Ecrit)));
                }, () => BaseLocale.Executer(Pool, "INSERT INTO params_magasin_profil (no_params_magasin_profil, no_magasin, no_profil, params_key, params_value) " +
                    "VALUES (@n + 2, 16384, @n, 'ParamsTactileBas', 'True'), (@n + 3, 16384, @n, 'ParamsNoTactileBas', @c)", "@n", NoProfil, "@c", Convert.ToString(NoClavier)));
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM clavierstactile WHERE no_clavierstactile = @c", "@c", NoClavier);
            }
        }

        [Fact]
        public void TheMarkdownAndThePromotionPlansRunningTodaySellPO200AtTheirPriceWithTheirRate()
        {
            // Today: a markdown plan of the demo store, 30 % off PO200 S (50 -> 35), and a promotion plan, 10 % off its M (45)
            const string SansPlans = "DELETE FROM soldeprix WHERE no_soldeprix IN (990082200, 990082201); DELETE FROM soldemagasin WHERE no_soldemagasin IN (990082200, 990082201); " +
                "DELETE FROM soldeentete WHERE no_soldeentete IN (990082200, 990082201)";
            BaseLocale.Executer(Pool, SansPlans + "; INSERT INTO soldeentete (no_soldeentete, libelle, promotion) VALUES (990082200, 'soldes du test', false), (990082201, 'promotion du test', true); " +
                "INSERT INTO soldemagasin (no_soldemagasin, no_soldeentete, no_magasin, date1, date_fin) VALUES (990082200, 990082200, 16384, CURRENT_DATE - 1, CURRENT_DATE + 1), " +
                "(990082201, 990082201, 16384, CURRENT_DATE - 1, CURRENT_DATE + 1); INSERT INTO soldeprix (no_soldeprix, no_soldemagasin, no_article, p1, pvs1) VALUES " +
                "(990082200, 990082200, 16384001, 0.3, 35), (990082201, 990082201, 16384002, 0.1, 45)");
            try
            {
                // A profile that may sell and sell marked-down articles unasked (CSTRights.Question_S)
                Caisse("0,1,2,65,104", PortTicket =>
                {
                    AutoVente Fenetre;
                    OVentes Vente = Vendre(out Fenetre);
                    long NDebit = Fenetre.ValeurNDebit;
                    Tape(Fenetre, "2163840010016", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1 && Fenetre.ControlRecherche.ContainsFocus));
                    Tape(Fenetre, "2163840010023", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 2 && Fenetre.ControlRecherche.ContainsFocus));
                    // Each line at the plan's price, its base price as unit price, its rate in the « Remise » column
                    TDetVte[] Details = Fenetre.ListDetvte.ClassWrites.Cast<TDetVte>().ToArray();
                    Assert.Equal(new[] { 50m, 50m }, Details.Select(l => l.PV));
                    Assert.Equal(new[] { 35m, 45m }, Details.Select(l => l.PVT));
                    Assert.Equal(new[] { 0.3m, 0.1m }, Details.Select(l => l.P100Solde));
                    Assert.Equal(Listes.BListView.ReturnPourcentage(0.3m), Listes.BListView.ReturnPourcentage(Fenetre.ListDetvte.Items[0].data[Fenetre.RemSolde.Index].donnee));
                    Assert.Equal(80m, Convert.ToDecimal(Fenetre.ListDetvte.donneeTotal.data[Fenetre.PVT.Index].Decimal));
                    Tape(Fenetre, "esp", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListReglement.ClassWrites.Count == 1));
                    Assert.Equal(80m, Fenetre.ListReglement.ClassWrites.Cast<TModReg>().Single().Rg);

                    Tape(Fenetre, "", Keys.F12);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000));
                    Fenetre.Close();
                    // Written at the plans' prices, 50 before markdown; the receipt's lines at 35 and 45
                    Assert.Equal("16384001:50.00:35.00;16384002:50.00:45.00", Convert.ToString(Valeur("SELECT string_agg(d.no_article || ':' || CAST(d.pv AS numeric(15,2)) || ':' || CAST(d.pvt AS numeric(15,2)), ';' ORDER BY d.no_article) " +
                        "FROM detvte AS d JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >> 14 = @d", "@d", NDebit)));
                    string[] Lignes = PortTicket.Recu.ToString().Split('\n').Select(l => l.Trim('\r')).ToArray();
                    Assert.Single(Lignes, l => l.StartsWith("2163840010016 PO200") && l.TrimEnd().EndsWith(35m.ToString("F2", LoadResources.LoadPack.CurrentCulture)));
                    Assert.Single(Lignes, l => l.StartsWith("2163840010023 PO200") && l.TrimEnd().EndsWith(45m.ToString("F2", LoadResources.LoadPack.CurrentCulture)));
                    Assert.Single(Lignes, l => l.Contains("TOTAL") && l.TrimEnd().EndsWith(80m.ToString("F2", LoadResources.LoadPack.CurrentCulture)));
                });
            }
            finally
            {
                BaseLocale.Executer(Pool, SansPlans);
            }
        }

        [Fact]
        public void ABundleOfTwoTS300SavedInItsPlanSellsAtTheBundlesPrice()
        {
            string Libelle = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            CaisseEtPlanDeLots(Libelle, () =>
                {
                    // Ventes › Lots…: two TS300 of size S sold together for 25
                    VForm Lots = LotTests.Liste();
                    VForm Saisie = LotTests.Plan(Lots, "vButtonCreate");
                    Champ<Control>(Saisie, "vLibelle").Text = Libelle;
                    LotTests.MagasinDeDemonstration(Saisie);
                    Champ<TabControl>(Saisie, "vTabSaisie").SelectedTab = Champ<TabPage>(Saisie, "vTabLotQ");
                    Listes.BrowseMem<GestionVte.Lot.DonneeSaisieQte> Grille = LotTests.Quantites(Saisie, 2);
                    Grille.EditCase(LotTests.Taille(Grille, "327680"), 5);
                    Grille.GetControlSaisie().Donnee = 25m;
                    Assert.False((bool)typeof(Listes.BListView).GetMethod("ValidetedEdit", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(Grille, new object[] { Listes.EventArgsEdit.SensValidation.Suivant }));
                    Champ<Button>(Saisie, "vOk").PerformClick();
                    string Code = CodeDuLot(Libelle);
                    Saisie.Close();
                    Lots.Close();
                    // The bundle's code at the till: one line at 25
                    VenduA(Code, 25m);
                });
        }

        [Fact]
        public void ALotOfCH100AndTS300MadeInItsPlanSellsAtItsPriceAndAtTheNewPricesOfBothSizesSavedByModifier()
        {
            string Libelle = "T" + Guid.NewGuid().ToString("N").Substring(0, 8);
            CaisseEtPlanDeLots(Libelle, () =>
            {
                // Ventes › Lots…: the lot « duo » of CH100 and TS300 at 50 in S and 52 in M, its code at the till
                VForm Lots = LotTests.Liste();
                VForm Saisie = LotTests.LotDuo(Lots, Libelle, 52m);
                VenduA(CodeDuLot(Libelle), 50m);
                // « Modifier »: S at 48 and M at 51, saved (the window empties its entry); each size's code sells at its new price
                Listes.BrowseMem<GestionVte.Lot.DonneeSaisieQte> Prix = LotTests.Modifier(Saisie);
                FenetresDeTest.Saisit(Prix, LotTests.Taille(Prix, "327680"), 5, 48m);
                FenetresDeTest.Saisit(Prix, LotTests.Taille(Prix, "344064"), 5, 51m);
                LotTests.Clique(Saisie, "vOk");
                Assert.True(FenetresDeTest.Pump(() => Prix.Items.Count == 0, 30000), "the lot saved again");
                Saisie.Close();
                Lots.Close();
                VenduA(CodeDuLot(Libelle), 48m);
                VenduA(CodeDuLot(Libelle, 344064), 51m);
            });
        }

        /// <summary>
        /// Caisse for a till profile that may also change the bundle plans (CSTRights.Lot_Read, Lot_Write), the stores read as the
        /// program's start reads them; the plan Libelle that Test makes removed afterwards.
        /// </summary>
        private static void CaisseEtPlanDeLots(string Libelle, Action Test)
        {
            try
            {
                Caisse("0,1,2,65,253,254", PortTicket =>
                {
                    LienSGBDM.SGBDM.Magasins = InfosReaders.InfosMagasin.CreateFromBase(new TemplateObjet.ProgressTraitment(), LienSGBDM.SGBDM.ListeConnexions, new ExtractionWindow.FrontEndFilterComponent());
                    Test();
                });
            }
            finally
            {
                BaseLocale.Executer(Pool, LotTests.SansPlanDeLots(Libelle));
            }
        }

        /// <summary>The reference code of the plan Libelle's lot in the size Taille (S by default), once saved.</summary>
        private static string CodeDuLot(string Libelle, long Taille = 327680)
        {
            Func<object> Code = () => Valeur("SELECT c.code FROM lotplan AS pl JOIN lot AS l ON l.no_lotplan = pl.no_lotplan JOIN lotprix AS lp ON lp.no_lot = l.no_lot JOIN article AS a ON a.no_article = lp.no_article " +
                "JOIN critcode AS cc ON cc.no_critmod = a.no_critmod AND cc.no_libtaille = a.no_libtaille JOIN code AS c ON c.no_code = cc.no_code WHERE pl.libelle = @l AND a.no_libtaille = @t AND c.type = 0", "@l", Libelle, "@t", Taille);
            Assert.True(FenetresDeTest.Pump(() => Code() != null, 30000), "the lot's code");
            return Convert.ToString(Code());
        }

        /// <summary>Code scanned at the till: one line, and the sale's total, at Prix.</summary>
        private static void VenduA(string Code, decimal Prix)
        {
            AutoVente Fenetre;
            OVentes Vente = Vendre(out Fenetre);
            Tape(Fenetre, Code, Keys.Enter);
            Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1 && Fenetre.ControlRecherche.ContainsFocus));
            Assert.Equal(Prix, Fenetre.ListDetvte.ClassWrites.Cast<TDetVte>().Single().PVT);
            Assert.Equal(Prix, Convert.ToDecimal(Fenetre.ListDetvte.donneeTotal.data[Fenetre.PVT.Index].Decimal));
            Fenetre.Close();
        }

        [Fact]
        public void TheDaysRevenueByDepartmentAndByHourAddUpToItsSales()
        {
            EntreesDeMenuTests.Connecte(() => EntreesDeMenuTests.SansErreur(() =>
            {
                // Ventes › C.A. par rayon… and › C.A. par tranches horaires…: opened on today, their « Précédent » steps back
                // from sales day to sales day down to the demo store's 11/03/2025 (its two sales, 215.00)
                foreach (Type Analyse in new[] { typeof(Ventes.Statistiques.AnalyseRFS), typeof(Ventes.Statistiques.AnalyseCaTrancheHoraire) })
                {
                    Form Fenetre = EntreesDeMenuTests.Ouvre(new Ventes.PluginParametrage(), Analyse);
                    Ventes.Statistiques.BlockDePassage Bloc = EntreesDeMenuTests.Trouve<Ventes.Statistiques.BlockDePassage>(Fenetre);
                    Func<string> Selection = () => Bloc.ParameCaisse.DateDeb.ToString("yyyy-MM-dd") + " " + string.Join(",", Bloc.ParameCaisse.ListMagasin);
                    Assert.Equal(DateTime.Today.ToString("yyyy-MM-dd") + " 16384", Selection());
                    while (Selection() != "2025-03-11 16384")
                    {
                        string Avant = Selection();
                        Assert.True(Bloc.ParameCaisse.DateDeb >= new DateTime(2025, 3, 11), Avant);
                        EntreesDeMenuTests.Trouve<Button>(Bloc, "vPrecedent").PerformClick();
                        Assert.True(FenetresDeTest.Pump(() => Selection() != Avant), Avant);
                        // (its lists read again, as a user sees them before the next step)
                        FenetresDeTest.Pump(() => EntreesDeMenuTests.Lue(Fenetre) && Fenetre.Enabled);
                    }
                    if (Fenetre is Ventes.Statistiques.AnalyseRFS)
                    {
                        // Its departments' revenue, in the store's currency, and each tab read
                        Browse.Browse Rayons = EntreesDeMenuTests.Trouve<Browse.Browse>(Fenetre, "browseR");
                        Listes.BColumnHeader CA = Rayons.Columns.Cast<Listes.BColumnHeader>().Single(c => c.Text == "C.A.");
                        Assert.True(FenetresDeTest.Pump(() => Rayons.Items.Count > 0 && !FenetresDeTest.Lit(Rayons)), "departments");
                        Assert.Equal(215m, Rayons.Items.Cast<Listes.BListViewItem>().Sum(l => Convert.ToDecimal(((object[])l.data[CA.Index].donnee)[0])));
                        Assert.Equal(215m.ToString("N2", LoadResources.LoadPack.CurrentCulture), Rayons.Items[0].data[CA.Index].formatText(CA).Replace("€", "").Trim());
                    }
                    else
                    {
                        GraphStat.Statistique Heures = EntreesDeMenuTests.Trouve<GraphStat.Statistique>(Fenetre, "statistique1");
                        Assert.True(FenetresDeTest.Pump(() => Heures.Stat.Series.Count > 0 && Heures.Stat.Series[0].Total() == 215m), "hours");
                        Assert.Equal(new[] { 45m, 0, 0, 0, 0, 170m }, Heures.Stat.Series[0].Select(d => d.Valeur));
                    }
                    foreach (TabPage Onglet in EntreesDeMenuTests.Trouve<TabControl>(Fenetre, "vTabControl1").TabPages)
                    {
                        ((TabControl)Onglet.Parent).SelectedTab = Onglet;
                        FenetresDeTest.Pump(1000);
                    }
                    Fenetre.Close();
                }
            }));
        }

        [Fact]
        public void ASaleOnTheCustomersAccountIsInHisAccountsAndPurchasesAndPayingItBringsTheBalanceTo0()
        {
            // A customer of the demo store and his loyalty card, its code as printed on it
            const long Client = 16384L * 890 + 1;
            const string Efface = "DELETE FROM compte WHERE no_membre = @m; DELETE FROM achats WHERE no_membre = @m; DELETE FROM codecarte WHERE no_code = @m; DELETE FROM code WHERE no_code = @m; " +
                "DELETE FROM carte WHERE no_carte = @m; DELETE FROM membre WHERE no_membre = @m; DELETE FROM familleclient WHERE no_familleclient = @m";
            BaseLocale.Executer(Pool, Efface + "; INSERT INTO familleclient (no_familleclient, no_magasin) VALUES (@m, 16384); INSERT INTO membre (no_membre, no_familleclient, nom, prenom, chef) " +
                "VALUES (@m, @m, 'encompte', 'jeanne', true); INSERT INTO carte (no_carte, no_membre, no_typecarte, date_validite) VALUES (@m, @m, 6553600, CURRENT_DATE + 30); " +
                "INSERT INTO code (no_code, code, type) VALUES (@m, '2900000890015', 3); INSERT INTO codecarte (no_code, no_carte) VALUES (@m, @m)", "@m", Client);
            try
            {
                Caisse(string.Join(",", Enum.GetValues(typeof(IOLicence.CSTRights)).Cast<int>().Distinct()), PortTicket => EntreesDeMenuTests.SansErreur(() =>
                {
                    // At the till: her card, the shirt CH100 in S (39.90) put on her account (« cpt »), F12
                    AutoVente Fenetre;
                    OVentes Vente = Vendre(out Fenetre);
                    Tape(Fenetre, "2900000890015", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Champ<InfoVente>(Vente, "InfoVente").Carte != null && Fenetre.ControlRecherche.ContainsFocus), "card");
                    Tape(Fenetre, "2001474560012", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1 && Fenetre.ControlRecherche.ContainsFocus));
                    Tape(Fenetre, "cpt", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListReglement.ClassWrites.Count == 1));
                    Tape(Fenetre, "", Keys.F12);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000), "written");
                    Fenetre.Close();

                    // Clients › Fiche clients, « Comptes et achats »: the sale on her account, under the quick filter « Crédit »
                    Clients.PlugInfos Module = new Clients.PlugInfos();
                    PlugIns.PluginManager Gestionnaire = new PlugIns.PluginManager();
                    Gestionnaire.AddPlugin(Module, true);
                    Gestionnaire.Attrib(LienSGBDM.SGBDM.Replicateur.CurrentLicence, LienSGBDM.SGBDM.Replicateur.CurrentRights);
                    Clients.ListeClients Liste;
                    Clients.ListeComptesAchats Comptes = ClientsTests.OngletDuClient<Clients.ListeComptesAchats>(Module, Client.ToString(), out Liste);
                    Browse.Browse Lignes = ClientsTests.Champ<Browse.Browse>(Comptes, "browseComptes");
                    Control Filtres = ClientsTests.Champ<Control>(Comptes, "vPanelFiltres");
                    Assert.True(FenetresDeTest.Pump(() => Filtres.Controls.Count == 7), "quick filters");
                    Button Credit = Filtres.Controls.OfType<Button>().Single(b => b.Text == "&Crédit");
                    Listes.BColumnHeader Montant = Lignes.Columns.Cast<Listes.BColumnHeader>().Single(c => c.Text == "Montant");
                    Func<decimal> Solde = () => Convert.ToDecimal(((object[])Lignes.donneeTotal.data[Montant.Index].donnee)[0]);
                    Credit.PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Lignes) && Lignes.Items.Count == 1 && Lignes.donneeTotal != null && Solde() == 39.90m), "on her account");
                    Browse.Browse Achats = ClientsTests.Champ<Browse.Browse>(Comptes, "browseAchats");
                    Assert.True(FenetresDeTest.Pump(() => Achats.Items.Count == 1), "her purchase");
                    // Paid: « Créer » a line of the account's payment of -39.90; the balance of her credits is 0
                    ClientsTests.Champ<Button>(Comptes, "vButtonCreaC").PerformClick();
                    Clients.ModifCompte Paiement = null;
                    Assert.True(FenetresDeTest.Pump(() => (Paiement = Application.OpenForms.Cast<Form>().SelectMany(f => f.Controls.Find("ModifCompte", true)).OfType<Clients.ModifCompte>().FirstOrDefault()) != null), "record");
                    foreach (string[] Choix in new[] { new[] { "avMagasin", "16384" }, new[] { "avReglement", "114688" } })
                    {
                        AvTextBox.AvRechFile Saisie = ClientsTests.Champ<AvTextBox.AvRechFile>(Paiement, Choix[0]);
                        Saisie.Choix = Choix[1];
                        Assert.True(FenetresDeTest.Pump(() => Saisie.Text != ""), Choix[0]);
                    }
                    ClientsTests.Champ<Control>(Paiement, "vTypeReg").Text = "rcpt";
                    ClientsTests.Champ<NumericUpDown>(Paiement, "vMontant").Value = -39.90m;
                    Paiement.SaveData();
                    Assert.True(FenetresDeTest.Pump(() => Paiement.GetIfRecordValidated()), "paid");
                    Credit.PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => !FenetresDeTest.Lit(Lignes) && Lignes.Items.Count == 2 && Solde() == 0), "balance 0");
                    Liste.Close();
                }));
            }
            finally { BaseLocale.Executer(Pool, Efface, "@m", Client); }
        }

        /// <summary>
        /// A customer of the test's own (number No, family, address in Lyon), whose card (the same number) of the type No_TypeCarte, at the rate
        /// P_Rem and with Passages visits, made today and valid a month, bears the code Code; Test runs, then they go.
        /// </summary>
        private static void ClientALaCarte(long No, string Code, long No_TypeCarte, decimal P_Rem, int Passages, Action Test)
        {
            const string Efface = "DELETE FROM codecarte WHERE no_code = @m; DELETE FROM code WHERE no_code = @m; " +
                "DELETE FROM carte WHERE no_carte = @m; DELETE FROM membre WHERE no_membre = @m; DELETE FROM familleclient WHERE no_familleclient = @m; DELETE FROM adresses WHERE no_adresses = @m; ";
            try
            {
                BaseLocale.Executer(Pool, Efface + "INSERT INTO adresses (no_adresses, no_membre, no_pays, ville) VALUES (@m, @m, 16384, 'lyon'); " +
                    "INSERT INTO familleclient (no_familleclient, no_magasin, no_adresses) VALUES (@m, 16384, @m); INSERT INTO membre (no_membre, no_familleclient, nom, prenom, chef) VALUES (@m, @m, 'fidele', 'paul', true); " +
                    "INSERT INTO carte (no_carte, no_membre, no_typecarte, p_rem, n_passage, date_emit, date_validite) VALUES (@m, @m, @t, @r, @p, CURRENT_DATE, CURRENT_DATE + 30); " +
                    "INSERT INTO code (no_code, code, type) VALUES (@m, @c, 3); INSERT INTO codecarte (no_code, no_carte) VALUES (@m, @m)", "@m", No, "@t", No_TypeCarte, "@r", P_Rem, "@p", Passages, "@c", Code);
                Test();
            }
            finally { BaseLocale.Executer(Pool, Efface, "@m", No); }
        }

        [Fact]
        public void ADiscountCardScannedAtTheTillShowsItsCustomerAndCardInThePanelAndTakesItsRateOffTheSale()
        {
            const long Type = 16384L * 870;
            BaseLocale.Executer(Pool, "DELETE FROM cartemagasin WHERE no_typecarte = @t; DELETE FROM typecarte WHERE no_typecarte = @t; " +
                "INSERT INTO typecarte (no_typecarte, libelle, paramobject) VALUES (@t, 'carte de remise', @x); INSERT INTO cartemagasin (no_magasin, no_typecarte) VALUES (16384, @t)",
                "@t", Type, "@x", new GestionBase.Carte.SerialiseurOption(new GestionBase.Carte.TRemise { PourcentageDefaut = 10 }).ToXml());
            try
            {
                ClientALaCarte(Type + 1, "2900000870017", Type, 10, 0, () => Caisse("0,1,2,65", PortTicket => EntreesDeMenuTests.SansErreur(() =>
                {
                    AutoVente Fenetre;
                    Vendre(out Fenetre);
                    long NDebit = Fenetre.ValeurNDebit;
                    // The card scanned first: its customer and its card in the page of the till's panel
                    Tape(Fenetre, "2900000870017", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.Information.Contains("2 900000 870017") && Fenetre.ControlRecherche.ContainsFocus), "card in the panel");
                    Assert.Contains("FIDELE Paul", Fenetre.Information);
                    Assert.Contains("Lyon", Fenetre.Information);
                    Assert.Matches(@"Pourcentage de remise\s*</th>\s*<td[^>]*>\s*10", Fenetre.Information);

                    // The shirt's S and M: the card's 10 % of 79.80 given as its discount, 71.82 left to pay in cash
                    Tape(Fenetre, "2001474560012", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1 && Fenetre.ControlRecherche.ContainsFocus));
                    Tape(Fenetre, "2001474560029", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 2 && Fenetre.ControlRecherche.ContainsFocus));
                    TModReg Remise = Fenetre.ListReglement.ClassWrites.Cast<TModReg>().Single();
                    Assert.Equal(new object[] { "remise fidélité", 7.98m }, new object[] { Remise.Reglement.Libelle, Remise.Rg });
                    Assert.Contains("Remise accordée", Fenetre.Information);
                    Tape(Fenetre, "esp", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListReglement.ClassWrites.Count == 2));
                    Assert.Equal(71.82m, Fenetre.ListReglement.ClassWrites.Cast<TModReg>().Last().Rg);
                    Tape(Fenetre, "", Keys.F12);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000));
                    Fenetre.Close();

                    // Written with the customer's card, the discount spread over the lines
                    const string Debit = "FROM ligvte AS l JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE AND l.n_debit >> 14 = @d";
                    Assert.Equal(Type + 1, Convert.ToInt64(Valeur("SELECT l.no_carte " + Debit, "@d", NDebit)));
                    Assert.Equal(7.98m, Convert.ToDecimal(Valeur("SELECT SUM(d.remise) FROM detvte AS d WHERE d.no_ligvte = (SELECT l.no_ligvte " + Debit + ")", "@d", NDebit)));
                    Assert.Equal("7.98 81920, 71.82 16384", Convert.ToString(Valeur("SELECT string_agg(round(m.rg, 2) || ' ' || m.no_reglement, ', ' ORDER BY m.rg) FROM modreg AS m WHERE m.no_ligvte = (SELECT l.no_ligvte " + Debit + ")", "@d", NDebit)));
                })));
            }
            finally { BaseLocale.Executer(Pool, "DELETE FROM cartemagasin WHERE no_typecarte = @t; DELETE FROM typecarte WHERE no_typecarte = @t", "@t", Type); }
        }

        [Fact]
        public void APointsCardGathersItsSalesAndItsTiersPointsAndTheCustomersRecordListsThem()
        {
            const long No = 16384L * 870 + 2;
            // The demo points card (a point per visit, 10 points at the 5th): its customer's 4th and 5th visits at the till, by a profile
            // who may also open the customers' records
            ClientALaCarte(No, "2900000870024", 245760, 0, 3, () => Caisse(string.Join(",", Enum.GetValues(typeof(IOLicence.CSTRights)).Cast<int>().Distinct()), PortTicket => EntreesDeMenuTests.SansErreur(() =>
            {
                foreach (string Article in new[] { "2001474560012", "2001474560029" })
                {
                    AutoVente Fenetre;
                    Vendre(out Fenetre);
                    Tape(Fenetre, "2900000870024", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.Information.Contains("2 900000 870024") && Fenetre.ControlRecherche.ContainsFocus), "card");
                    Tape(Fenetre, Article, Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1 && Fenetre.ControlRecherche.ContainsFocus));
                    // The panel counts the points the sale gives: none at the 4th visit, the tier's 10 at the 5th
                    Assert.Matches(@"Nombre de points\s*</th>\s*<td[^>]*>\s*" + (Article == "2001474560012" ? "0" : "10") + @"\s", Fenetre.Information);
                    Tape(Fenetre, "esp", Keys.Enter);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ListReglement.ClassWrites.Count == 1));
                    Tape(Fenetre, "", Keys.F12);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && PortTicket.Imprime, 20000));
                    PortTicket.Imprime = false;
                    Fenetre.Close();
                }
                // The card: its visits, points, amount and total visits
                Assert.Equal("5 10 79.80 2", Convert.ToString(Valeur("SELECT n_passage || ' ' || n_point || ' ' || round(vente, 2) || ' ' || round(total_passage) FROM carte WHERE no_carte = @c", "@c", No)));

                // Clients › Fiche clients: the customer's purchases list both sales, his cards' tab his visits and points
                Clients.PlugInfos Module = new Clients.PlugInfos();
                PlugIns.PluginManager Gestionnaire = new PlugIns.PluginManager();
                Gestionnaire.AddPlugin(Module, true);
                Gestionnaire.Attrib(LienSGBDM.SGBDM.Replicateur.CurrentLicence, LienSGBDM.SGBDM.Replicateur.CurrentRights);
                Clients.ListeClients Liste;
                Clients.ListeComptesAchats Achats = ClientsTests.OngletDuClient<Clients.ListeComptesAchats>(Module, No.ToString(), out Liste);
                Browse.Browse Lignes = ClientsTests.Champ<Browse.Browse>(Achats, "browseAchats");
                Assert.True(FenetresDeTest.Pump(() => Lignes.Items.Count == 2), "purchases");
                ObnoTor.FormFlottante.ConteneurTabForm Onglets = ClientsTests.Champ<ObnoTor.FormFlottante.ConteneurTabForm>(Liste, "conteneurTabForm");
                Clients.ListeCartes Cartes = Onglets.TabForms.OfType<Clients.ListeCartes>().Single();
                Onglets.SelectedTab = Cartes.TabPageInsert;
                Browse.Browse LignesCartes = ClientsTests.Champ<Browse.Browse>(Cartes, "browseOnglet");
                Func<string, string> Colonne = Titre => { Listes.BColumnHeader C = LignesCartes.Columns.Cast<Listes.BColumnHeader>().Single(c => c.Text == Titre); return LignesCartes.Items[0].data[C.Index].formatText(C); };
                Assert.True(FenetresDeTest.Pump(() => LignesCartes.Items.Count == 1 && Colonne("Passages") == "5" && Colonne("Points") == "10"), "card's tab");
                Liste.Close();
            })));
        }

        [Fact]
        public void AMultiplierTypedAfterAScanChangesTheLineJustScannedAndLeavesTheFieldToTheNextScan()
        {
            ALaCaisse("0,1,2,65", (Fenetre, NDebit, PortTicket) =>
            {
                // CH100 S, TS300 M, then « *3 »: the TS300 M, the line just scanned, 3 times, the field emptied
                Scanne(Fenetre, "2001474560012", 1);
                Scanne(Fenetre, "2001802240029", 2);
                Tape(Fenetre, "*3", Keys.Enter);
                TDetVte[] Lignes = Fenetre.ListDetvte.ClassWrites.Cast<TDetVte>().ToArray();
                Assert.True(FenetresDeTest.Pump(() => Lignes[1].QT_Vte == 3), "TS300 M x 3");
                Assert.Equal(new object[] { 1, "" }, new object[] { Lignes[0].QT_Vte, Fenetre.ValeurRecherche });
                // the next scan adds its line
                Scanne(Fenetre, "2001474560029", 3);
            });
        }

        [Fact]
        public void TheStockColumnShowsTheStockLeftAfterAScanAMultiplierAnotherScanAndAQuantityTyped()
        {
            long Stock = Convert.ToInt64(Valeur("SELECT stock FROM article WHERE no_article = 344064"));
            ALaCaisse("0,1,2,65", (Fenetre, NDebit, PortTicket) =>
            {
                Listes.BColumnHeader Colonne = Champ<Listes.BColumnHeader>(Fenetre, "_cStock");
                Func<string> Lu = () => Fenetre.ListDetvte.Items[0].data[Colonne.Index].formatText(Colonne);
                Action<int, string> Montre = (Qte, Apres) => Assert.True(FenetresDeTest.Pump(() => Lu() == (Stock - Qte).ToString()), Apres + ": " + Lu());
                // CH100 M scanned, « *3 » on it, TS300 S scanned, then 2 typed in CH100 M's « Qté » cell: « Stock » shows what is left
                Scanne(Fenetre, "2001474560029", 1);
                Montre(1, "scanned");
                Tape(Fenetre, "*3", Keys.Enter);
                Montre(3, "*3");
                Scanne(Fenetre, "2001802240012", 2);
                Montre(3, "TS300 scanned");
                ClicCellule(Fenetre.ListDetvte, 0, Fenetre.Qte);
                Tape(Fenetre, "2", Keys.Enter);
                Montre(2, "2 typed");
            });
        }

        [Fact]
        public void AResumedSalesStockColumnTakesOffOnlyWhatItHasNotWrittenAndTheBaseHoldsItsFiguresOnceWritten()
        {
            long[] Stock = StockCH100MEtTS300M().Split(' ').Select(long.Parse).ToArray();
            ALaCaisse("0,1,2,65", (Fenetre, NDebit, PortTicket) =>
            {
                // CH100 M, then TS300 M « *2 », paid in cash and written
                Scanne(Fenetre, "2001474560029", 1);
                Scanne(Fenetre, "2001802240029", 2);
                Tape(Fenetre, "*2", Keys.Enter);
                MontreStock(Fenetre, "*2", new[] { Stock[0] - 1, Stock[1] - 2 });
                Paie(Fenetre, "esp", 1);
                Valide(Fenetre, PortTicket);
                Assert.Equal((Stock[0] - 1) + " " + (Stock[1] - 2), StockCH100MEtTS300M());
                // Liste des ventes › « Modifier » on it: each line shows the base's stock
                Browse.BrowseClassWrites Debits;
                ListeVentes Liste = ListeDesVentes(out Debits);
                Assert.True(FenetresDeTest.Pump(() => Debits.Items.Count > 0));
                Debits.Selected = Enumerable.Range(0, Debits.Items.Count).Single(i => Convert.ToInt64(Debits.Items[i].data[0].donnee) == NDebit);
                Champ<Button>(Liste, "_Modifier").PerformClick();
                AutoVente Reprise = null;
                Assert.True(FenetresDeTest.Pump(() => (Reprise = Application.OpenForms.OfType<AutoVente>().FirstOrDefault(f => f != Fenetre)) != null
                    && Reprise.ControlRecherche.Enabled && Reprise.ListDetvte.Items.Count == 2), "resumed");
                MontreStock(Reprise, "resumed", Par(Reprise, Stock[0] - 1, Stock[1] - 2));
                // One more TS300 M scanned, then the written TS300 M line's « Qté » raised to 3: one less each time
                Scanne(Reprise, "2001802240029", 3);
                MontreStock(Reprise, "TS300 M scanned", Par(Reprise, Stock[0] - 1, Stock[1] - 3));
                ClicCellule(Reprise.ListDetvte, Reprise.ListDetvte.ClassWrites.Cast<TDetVte>().ToList().FindIndex(d => d.QT_Vte == 2), Reprise.Qte);
                Tape(Reprise, "3", Keys.Enter);
                MontreStock(Reprise, "3 typed", Par(Reprise, Stock[0] - 1, Stock[1] - 4));
                FenetresDeTest.Clic(Reprise.ControlRecherche);
                Paie(Reprise, "esp", 2);
                // F12: a sale modified is written, without a receipt
                Tape(Reprise, "", Keys.F12);
                Assert.True(FenetresDeTest.Pump(() => StockCH100MEtTS300M() == (Stock[0] - 1) + " " + (Stock[1] - 4), 20000), "written: " + StockCH100MEtTS300M());
                Reprise.Close();
                Liste.Close();
                // Its number typed back in the first till, then Tab: the same figures
                FenetresDeTest.Clic(Fenetre.ControlNDebit.Edit);
                Tape(Fenetre, NDebit.ToString(), Keys.Tab);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlRecherche.Enabled && Fenetre.ListDetvte.Items.Count == 3), "typed back");
                MontreStock(Fenetre, "typed back", Par(Fenetre, Stock[0] - 1, Stock[1] - 4));
                // Its written TS300 M line's « Qté » lowered to 1, the change refunded in cash, F12: the base holds the column's figures
                ClicCellule(Fenetre.ListDetvte, Fenetre.ListDetvte.ClassWrites.Cast<TDetVte>().ToList().FindIndex(d => d.QT_Vte == 3), Fenetre.Qte);
                Tape(Fenetre, "1", Keys.Enter);
                MontreStock(Fenetre, "1 typed", Par(Fenetre, Stock[0] - 1, Stock[1] - 2));
                FenetresDeTest.Clic(Fenetre.ControlRecherche);
                Paie(Fenetre, "esp", 3);
                Tape(Fenetre, "", Keys.F12);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && StockCH100MEtTS300M() == (Stock[0] - 1) + " " + (Stock[1] - 2), 20000), "typed back, written: " + StockCH100MEtTS300M());
            });
        }

        /// <summary>The base's stock of CH100 M and TS300 M, in that order.</summary>
        private static string StockCH100MEtTS300M()
        {
            return Convert.ToString(Valeur("SELECT string_agg(CAST(stock AS text), ' ' ORDER BY no_article DESC) FROM article WHERE no_article IN (344064, 180225)"));
        }

        /// <summary>Each line's figure by its article, CH100 M or TS300 M: a sale read back lists its lines in the base's order</summary>
        private static long[] Par(AutoVente f, long Chemise, long TShirt)
        {
            return f.ListDetvte.ClassWrites.Cast<TDetVte>().Select(d => d.Article.No_Interne == "344064" ? Chemise : TShirt).ToArray();
        }

        /// <summary>Waits until the till's « Stock » column shows Attendu, line by line.</summary>
        private static void MontreStock(AutoVente Fenetre, string Quand, long[] Attendu)
        {
            Listes.BColumnHeader Colonne = Champ<Listes.BColumnHeader>(Fenetre, "_cStock");
            Func<string> Lu = () => string.Join(" ", Fenetre.ListDetvte.Items.Cast<Listes.BListViewItem>().Select(l => l.data[Colonne.Index].formatText(Colonne)));
            Assert.True(FenetresDeTest.Pump(() => Lu() == string.Join(" ", Attendu)), Quand + ": " + Lu());
        }

        [Fact]
        public void WithoutTheAutomaticStockUpdateASaleTypedBackAndChangedWaitsForTheDaysCloseWhichCountsIt()
        {
            long[] Stock = StockCH100MEtTS300M().Split(' ').Select(long.Parse).ToArray();
            Func<AutoVente, string, int, int> Ligne = (f, Article, Qte) => f.ListDetvte.ClassWrites.Cast<TDetVte>().ToList().FindIndex(d => d.Article.No_Interne == Article && d.QT_Vte == Qte);
            try
            {
                // « Mise à jour automatique du stock » unticked for the store; a profile who may also update the sales (MiseAJourVente)
                Caisse("0,1,2,65,247", PortTicket => EntreesDeMenuTests.SansErreur(() =>
                {
                    AutoVente Fenetre;
                    Vendre(out Fenetre);
                    long NDebit = Fenetre.ValeurNDebit;
                    // CH100 M, then TS300 M « *3 », paid in cash and written: the base waits
                    Scanne(Fenetre, "2001474560029", 1);
                    Scanne(Fenetre, "2001802240029", 2);
                    Tape(Fenetre, "*3", Keys.Enter);
                    MontreStock(Fenetre, "*3", new[] { Stock[0] - 1, Stock[1] - 3 });
                    Paie(Fenetre, "esp", 1);
                    Valide(Fenetre, PortTicket);
                    Assert.Equal(string.Join(" ", Stock), StockCH100MEtTS300M());
                    // Typed back: the figures seen when it was sold, the base less what it has not counted
                    FenetresDeTest.Clic(Fenetre.ControlNDebit.Edit);
                    Tape(Fenetre, NDebit.ToString(), Keys.Tab);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlRecherche.Enabled && Fenetre.ListDetvte.Items.Count == 2), "typed back");
                    MontreStock(Fenetre, "typed back", Par(Fenetre, Stock[0] - 1, Stock[1] - 3));
                    // CH100 M raised to 2, TS300 M lowered to 1, one more TS300 M scanned in, paid in cash, F12: the base still waits
                    ClicCellule(Fenetre.ListDetvte, Ligne(Fenetre, "344064", 1), Fenetre.Qte);
                    Tape(Fenetre, "2", Keys.Enter);
                    MontreStock(Fenetre, "2 typed", Par(Fenetre, Stock[0] - 2, Stock[1] - 3));
                    ClicCellule(Fenetre.ListDetvte, Ligne(Fenetre, "180225", 3), Fenetre.Qte);
                    Tape(Fenetre, "1", Keys.Enter);
                    MontreStock(Fenetre, "1 typed", Par(Fenetre, Stock[0] - 2, Stock[1] - 1));
                    FenetresDeTest.Clic(Fenetre.ControlRecherche);
                    Scanne(Fenetre, "2001802240029", 3);
                    MontreStock(Fenetre, "TS300 M scanned", Par(Fenetre, Stock[0] - 2, Stock[1] - 2));
                    Paie(Fenetre, "esp", 2);
                    Tape(Fenetre, "", Keys.F12);
                    Assert.True(FenetresDeTest.Pump(() => Fenetre.ControlCaissier.Enabled && DuDebit("CAST(d.qt_vte AS text)", NDebit) == "1, 1, 2", 20000), "typed back, written");
                    Assert.Equal(string.Join(" ", Stock), StockCH100MEtTS300M());
                    Fenetre.Close();
                    // Ventes › Liste des ventes › « Modifier » on it: the same figures
                    Browse.BrowseClassWrites Debits;
                    ListeVentes Liste = ListeDesVentes(out Debits);
                    Assert.True(FenetresDeTest.Pump(() => Debits.Items.Count > 0));
                    Debits.Selected = Enumerable.Range(0, Debits.Items.Count).Single(i => Convert.ToInt64(Debits.Items[i].data[0].donnee) == NDebit);
                    Champ<Button>(Liste, "_Modifier").PerformClick();
                    AutoVente Reprise = null;
                    Assert.True(FenetresDeTest.Pump(() => (Reprise = Application.OpenForms.OfType<AutoVente>().FirstOrDefault()) != null
                        && Reprise.ControlRecherche.Enabled && Reprise.ListDetvte.Items.Count == 3), "resumed");
                    MontreStock(Reprise, "resumed", Par(Reprise, Stock[0] - 2, Stock[1] - 2));
                    Reprise.Close();
                    // « Clôturer la journée »: the base holds what the column showed
                    FenetresDeTest.Clic(Champ<Button>(Liste, "_Cloturer"));
                    Assert.True(FenetresDeTest.Pump(() => StockCH100MEtTS300M() == (Stock[0] - 2) + " " + (Stock[1] - 2), 20000), "closed: " + StockCH100MEtTS300M());
                    Liste.Close();
                }), () => BaseLocale.Executer(Pool, "INSERT INTO params_magasin (no_params_magasin, no_magasin, params_key, params_value) VALUES (@n, 16384, 'paramsmajventeauto', 'False')", "@n", NoProfil));
            }
            finally
            {
                BaseLocale.Executer(Pool, "DELETE FROM params_magasin WHERE no_params_magasin = @n", "@n", NoProfil);
            }
        }

        [Fact]
        public void AClickOnALinesSellerCellShowsItsSellerWhomTheWrittenSaleKeeps()
        {
            ALaCaisse("0,1,2,65", (Fenetre, NDebit, PortTicket) =>
            {
                DeuxChemisesEnEspeces(null, Fenetre);
                // A click on the first line's seller: its editor shows the line's seller; back to the search field, F12
                ClicCellule(Fenetre.ListDetvte, 0, Fenetre.Vendeur);
                Control Editeur = Fenetre.ListDetvte.GetControlSaisie();
                Assert.True(FenetresDeTest.Pump(() => Editeur != null && Editeur.Visible && Editeur.ContainsFocus), "editor");
                Assert.Equal(Fenetre.ListDetvte.Items[0].data[Fenetre.Vendeur.Index].formatText(Fenetre.Vendeur), Editeur.Controls.OfType<AvTextBox.AvRecherche>().Single().vSaisieText.Text);
                FenetresDeTest.Clic(Fenetre.ControlRecherche);
                Valide(Fenetre, PortTicket);
                Assert.Equal("327680, 327680", DuDebit("CAST(d.no_vendeur AS text)", NDebit));
            });
        }

        [Fact]
        public void TwentyTypedInALinesRemiseCellTakes20PercentOffTheLineWhichIsWrittenAndPrinted()
        {
            // A profile that may also sell marked-down articles unasked (CSTRights.Question_S)
            ALaCaisse("0,1,2,65,104", (Fenetre, NDebit, PortTicket) =>
            {
                Scanne(Fenetre, "2001474560012", 1);
                // 20 typed in its « Remise » cell, then Tab: the shirt at 31.92
                ClicCellule(Fenetre.ListDetvte, 0, Fenetre.RemSolde);
                Tape(Fenetre, "20", Keys.Tab);
                TDetVte Ligne = Fenetre.ListDetvte.ClassWrites.Cast<TDetVte>().Single();
                Assert.True(FenetresDeTest.Pump(() => Ligne.PVT == 31.92m), "20 % off: " + Ligne.PVT);
                FenetresDeTest.Clic(Fenetre.ControlRecherche);
                Paie(Fenetre, "esp", 1);
                Assert.Equal(31.92m, Fenetre.ListReglement.ClassWrites.Cast<TModReg>().Single().Rg);
                Valide(Fenetre, PortTicket);
                // Written at 31.92 from 39.90; the receipt prints the line at 31.92 and its 20 %
                Assert.Equal("39.90 31.92", DuDebit("round(d.pv, 2) || ' ' || round(d.pvt, 2)", NDebit));
                string[] Recu = PortTicket.Recu.ToString().Split('\n').Select(l => l.Trim('\r')).ToArray();
                Assert.Single(Recu, l => l.StartsWith("2001474560012 CH100") && l.TrimEnd().EndsWith(31.92m.ToString("F2", LoadResources.LoadPack.CurrentCulture)));
                Assert.Single(Recu, l => l.Contains("En solde") && l.Contains(0.2m.ToString("P", LoadResources.LoadPack.CurrentCulture)));
            });
        }

        [Fact]
        public void CashOf20TypedInItsMontantCellLeavesTheRestToAChequeAndBothAreWrittenAndPrinted()
        {
            ALaCaisse("0,1,2,65", (Fenetre, NDebit, PortTicket) =>
            {
                Scanne(Fenetre, "2001474560012", 1);
                Paie(Fenetre, "esp", 1);
                // 20 typed in the cash's « Montant » cell, then Tab; a cheque then pays the 19.90 left
                ClicCellule(Fenetre.ListReglement, 0, Fenetre.Montant);
                Tape(Fenetre, "20", Keys.Tab);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ListReglement.ClassWrites.Cast<TModReg>().Single().Rg == 20m), "cash 20");
                FenetresDeTest.Clic(Fenetre.ControlRecherche);
                Paie(Fenetre, "chq", 2);
                Assert.Equal(19.90m, Fenetre.ListReglement.ClassWrites.Cast<TModReg>().Last().Rg);
                Valide(Fenetre, PortTicket);
                Assert.Equal("19.90 32768, 20.00 16384", DuDebit("round(m.rg, 2) || ' ' || m.no_reglement", NDebit, "modreg AS m JOIN ligvte AS l ON(l.no_ligvte = m.no_ligvte)"));
                string[] Recu = PortTicket.Recu.ToString().Split('\n').Select(l => l.Trim('\r')).ToArray();
                Assert.Single(Recu, l => l.Contains("Esp ") && l.TrimEnd().EndsWith(20m.ToString("F2", LoadResources.LoadPack.CurrentCulture)));
                Assert.Single(Recu, l => l.Contains("Chq ") && l.TrimEnd().EndsWith(19.90m.ToString("F2", LoadResources.LoadPack.CurrentCulture)));
            });
        }

        [Fact]
        public void ListeDesDebitsBeforeASaleChoosesAnEarlierSaleWhichTheTillResumes()
        {
            ALaCaisse("0,1,2,65", (Fenetre, NDebit, PortTicket) =>
            {
                DeuxChemisesEnEspeces(null, Fenetre);
                Valide(Fenetre, PortTicket);
                // At the cashier step, « Liste des débits »: the till's sales; that one chosen, « Modifier »
                ListeVentes Liste = ReprendParListeDesDebits(Fenetre, NDebit);
                // the till resumes it: its number, its two lines and its payment shown, nothing left to pay
                Assert.True(FenetresDeTest.Pump(() => Liste.IsDisposed && Fenetre.ControlRecherche.Enabled && Fenetre.ListDetvte.Items.Count == 2
                    && Fenetre.ListReglement.Items.Count == 1), "resumed");
                Assert.Contains(LoadResources.LoadPack.StringFormat("Reste : {0:N2}", 0m), Fenetre.TotalDebit);
                Assert.Equal(NDebit, Fenetre.ValeurNDebit);
                Assert.Single(Application.OpenForms.OfType<AutoVente>());
                // a third shirt added, paid in cash: the sale written with its three lines
                PortTicket.Imprime = false;
                Scanne(Fenetre, "2001474560036", 3);
                Paie(Fenetre, "esp", 2);
                Valide(Fenetre, PortTicket);
                Assert.Equal("327680, 344064, 360448", DuDebit("CAST(d.no_article AS text)", NDebit));
            });
        }

        [Fact]
        public void ACustomerAndAnArticleAreFoundAtTheTillByAWordOfTheirNames()
        {
            ALaCaisse("0,1,2,65", (Fenetre, NDebit, PortTicket) =>
            {
                // « C*dupont »: the demo customer Jean Dupont, in the panel
                Tape(Fenetre, "C*dupont", Keys.Enter);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.Information.Contains("DUPONT") && Fenetre.ControlRecherche.ContainsFocus), "customer");
                // « polo »: the sizes of the demo polo PO200 that have a code, its M chosen
                Tape(Fenetre, "polo", Keys.Enter);
                LectureCodeBarres.Ambiguite Choix = null;
                Assert.True(FenetresDeTest.Pump(() => (Choix = Application.OpenForms.OfType<LectureCodeBarres.Ambiguite>().FirstOrDefault()) != null), "sizes");
                LectureCodeBarres.BrowseInfo Tailles = Champ<LectureCodeBarres.BrowseInfo>(Choix, "browseInfo1");
                Assert.True(FenetresDeTest.Pump(() => Tailles.Items.Count == 2), "S and M");
                Tailles.Selected = Enumerable.Range(0, 2).Single(i => ((LectureCodeBarres.QueVeuxTu.RetourArticle)Tailles.Items[i].data[Tailles.Columns.Count].donnee).No_LibTaille == "344064");
                Champ<Button>(Choix, "vButtonSelection").PerformClick();
                Assert.True(FenetresDeTest.Pump(() => Fenetre.ListDetvte.ClassWrites.Count == 1), "PO200 M");
                Assert.Equal("16384002", Fenetre.ListDetvte.ClassWrites.Cast<TDetVte>().Single().No_Article);
            });
        }

        [Fact]
        public void AnalyseDuCAShowsTodaysRevenueAndQuantityOfTheStoreEachLineDrawn()
        {
            // A profile that may also see the day's revenue (CSTRights.Ventes_CA)
            ALaCaisse("0,1,2,65,251", (Fenetre, NDebit, PortTicket) =>
            {
                DeuxChemisesEnEspeces(null, Fenetre);
                Valide(Fenetre, PortTicket);
                // Ventes › Analyse du C.A.: the store's revenue and quantity of today, as the sales hold them, each line drawn
                Form Analyse = EntreesDeMenuTests.Ouvre(new Ventes.PluginParametrage(), typeof(Ventes.Statistiques.AnalyseCA));
                string Jour = Convert.ToString(Valeur("SELECT round(SUM(d.pvt - d.remise), 2) || ' ' || SUM(d.qt_vte) FROM detvte AS d JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) " +
                    "JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = 16384 AND e.date_vte = CURRENT_DATE"));
                Label[] Lignes = Analyse.Controls.OfType<Label>().ToArray();
                Func<string> Texte = () => string.Join(" | ", Lignes.Select(l => l.Text));
                Assert.True(FenetresDeTest.Pump(() => Texte().Contains("Quantités vendues : " + Jour.Split(' ')[1])
                    && Texte().Contains(decimal.Parse(Jour.Split(' ')[0], System.Globalization.CultureInfo.InvariantCulture).ToString("N2", LoadResources.LoadPack.CurrentCulture))), Texte() + " / " + Jour);
                Assert.All(Lignes, l => Assert.True(ObnoTorTests.Sombres(l, l.ClientRectangle) > 0, l.Text + " drawn"));
                Analyse.Close();
            });
        }
    }
}
