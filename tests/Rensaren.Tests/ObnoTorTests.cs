using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using IOLicence;
using MelnoBex;
using ObnoTor;
using ObnoTor.FormFlottante;
using ObnoTor.HotSpot;
using Parametre;
using PlugIns;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>A customer window built of the MelnoBex controls, as the plug-in windows are.</summary>
    public class FenetreClientDeTest : VForm
    {
        public VLabel vLabelNom = new VLabel();
        public VTextBox vTextBoxNom = new VTextBox();
        public VCheckBox vCheckBoxActif = new VCheckBox();
        public VButton vButtonOk = new VButton();
        public VSplitContainer vSplitContainer = new VSplitContainer();
        public ConteneurTabForm onglets = new ConteneurTabForm();

        public FenetreClientDeTest()
        {
            Text = "Client";
            ClientSize = new Size(500, 360);
            vLabelNom.Text = "Nom";
            vLabelNom.Location = new Point(8, 10);
            vTextBoxNom.Location = new Point(80, 8);
            vTextBoxNom.Width = 200;
            vTextBoxNom.TabIndex = 1;
            vCheckBoxActif.Text = "Actif";
            vCheckBoxActif.Location = new Point(300, 8);
            vButtonOk.Text = "OK";
            vButtonOk.Location = new Point(400, 8);
            vSplitContainer.Location = new Point(8, 40);
            vSplitContainer.Size = new Size(480, 300);
            onglets.Name = "onglets";
            onglets.Dock = DockStyle.Fill;
            vSplitContainer.Panel2.Controls.Add(onglets);
            Controls.AddRange(new Control[] { vLabelNom, vTextBoxNom, vCheckBoxActif, vButtonOk, vSplitContainer });
        }
    }

    /// <summary>A tab that a plug-in adds to the customer window.</summary>
    public class OngletFideliteDeTest : TabForm
    {
        public OngletFideliteDeTest()
        {
            Text = "Fidélité";
        }
    }

    /// <summary>Plug-in that completes the customer window with a tab.</summary>
    public class PluginOngletDeTest : Plugin
    {
        protected override string GetName() { return "Onglets de test"; }
        protected override PluginEntry[] GetEntries()
        {
            return new PluginEntry[] { new PluginWindowsAddonTab(typeof(FenetreClientDeTest).FullName, "onglets", "Fidélité", typeof(OngletFideliteDeTest), CSTRights.Connected) };
        }
    }

    [Collection("Fenêtres")]
    public class ObnoTorTests
    {
        private static VForm FenetrePrincipale()
        {
            VForm Main = new VForm();
            Main.Text = "Rensaren";
            Main.Menu = new VMainMenu();
            WindowsManager.Manager.SetMainWindow(Main);
            Main.Show();
            return Main;
        }

        [Fact]
        public void WindowOfMelnoBexControlsOpensThemedAndLeavesTheManagerOnClose()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                FenetreClientDeTest Fenetre = (FenetreClientDeTest)WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                Assert.True(FenetresDeTest.Pump(() => Fenetre.IsShown));
                // Shown: the window leaves its transparent start and is owned by the main window.
                Assert.True(Fenetre.Visible);
                Assert.Same(Main, Fenetre.Owner);
                Assert.Same(Fenetre, WindowsManager.Manager.Search(typeof(FenetreClientDeTest)).Single());
                // The user's theme reached the input controls.
                Assert.Equal(CurrentUser.Params.Theme.ParamsCouleurSaisie, Fenetre.vTextBoxNom.ForeColor);

                Fenetre.Close();
                FenetresDeTest.Pump(200);
                Assert.True(Fenetre.IsDisposed);
                Assert.Empty(WindowsManager.Manager.Search(typeof(FenetreClientDeTest)));
                Main.Kill();
            });
        }

        [Fact]
        public void ThemeChangeReachesTheOpenWindows()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                FenetreClientDeTest Fenetre = (FenetreClientDeTest)WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                Assert.True(FenetresDeTest.Pump(() => Fenetre.IsShown));
                Color Avant = CurrentUser.Params.Theme.ParamsCouleurSaisie;
                try
                {
                    CurrentUser.Params.Theme.ParamsCouleurSaisie = Color.DarkBlue;
                    Params.AppliquerTheme();
                    Assert.Equal(Color.DarkBlue, Fenetre.vTextBoxNom.ForeColor);
                }
                finally
                {
                    CurrentUser.Params.Theme.ParamsCouleurSaisie = Avant;
                }
                Fenetre.Kill();
                FenetresDeTest.Pump(100);
                Main.Kill();
            });
        }

        [Fact]
        public void OpeningWithoutDuplicateBringsBackTheOpenWindow()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                Form Premiere = WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest), false);
                Form Seconde = WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest), false);
                Assert.Same(Premiere, Seconde);
                Form Doublon = WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                Assert.NotSame(Premiere, Doublon);
                Assert.Equal(2, WindowsManager.Manager.Search(typeof(FenetreClientDeTest)).Length);
                ((VForm)Premiere).Kill();
                ((VForm)Doublon).Kill();
                FenetresDeTest.Pump(100);
                Main.Kill();
            });
        }

        [Fact]
        public void ControlFermetureCanKeepTheWindowOpenButKillCloses()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                FenetreClientDeTest Fenetre = (FenetreClientDeTest)WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                int Demandes = 0;
                Fenetre.ControlFermeture += (s, e) => { Demandes++; e.Cancel = true; };
                Fenetre.Close();
                FenetresDeTest.Pump(100);
                Assert.Equal(1, Demandes);
                Assert.False(Fenetre.IsDisposed);

                Fenetre.Kill();
                FenetresDeTest.Pump(100);
                Assert.Equal(1, Demandes);
                Assert.True(Fenetre.IsDisposed);
                Main.Kill();
            });
        }

        [Fact]
        public void OwnedWindowDisablesItsOwnerUntilItCloses()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                FenetreClientDeTest Mere = (FenetreClientDeTest)WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                FenetreClientDeTest Fille = new FenetreClientDeTest();
                bool Reactive = false;
                Fille.ApresParentReactive += (s, e) => Reactive = true;
                Fille.ShowOwned(Mere);
                Assert.True(FenetresDeTest.Pump(() => Fille.IsShown));
                Assert.False(Mere.Enabled);

                Fille.Close();
                FenetresDeTest.Pump(100);
                Assert.True(Reactive);
                Assert.True(Mere.Enabled);
                Mere.Kill();
                Main.Kill();
            });
        }

        [Fact]
        public void ClosingAWindowClosesTheWindowsItOwns()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                FenetreClientDeTest Mere = (FenetreClientDeTest)WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                FenetreClientDeTest Fille = new FenetreClientDeTest();
                Fille.Owner = Mere;
                Fille.Show();
                Assert.True(FenetresDeTest.Pump(() => Fille.IsShown));

                Mere.Close();
                FenetresDeTest.Pump(200);
                Assert.True(Fille.IsDisposed);
                Assert.True(Mere.IsDisposed);
                Main.Kill();
            });
        }

        [Fact]
        public void PluginTabIsAddedWhenTheWindowOpens()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                Rights Droits = new Rights(false);
                Droits[CSTRights.Connected] = true;
                PluginManager.DefaultManager.AddPlugin(new PluginOngletDeTest(), true);
                PluginManager.DefaultManager.Attrib(new IOLicence.IOLicence(), Droits);

                FenetreClientDeTest Fenetre = (FenetreClientDeTest)WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                Assert.True(FenetresDeTest.Pump(() => Fenetre.IsShown));
                Assert.IsType<OngletFideliteDeTest>(Fenetre.LoadedAddons.Single());
                Assert.IsType<OngletFideliteDeTest>(Fenetre.onglets.TabForms[0]);
                Assert.Equal(1, Fenetre.onglets.TabForms.Count);
                Fenetre.Kill();

                // Without the right, the window opens without the tab.
                PluginManager.DefaultManager.Attrib(new IOLicence.IOLicence(), new Rights(false));
                Fenetre = (FenetreClientDeTest)WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                Assert.True(FenetresDeTest.Pump(() => Fenetre.IsShown));
                Assert.Empty(Fenetre.LoadedAddons);
                Assert.Equal(0, Fenetre.onglets.TabForms.Count);
                Fenetre.Kill();
                FenetresDeTest.Pump(100);
                Main.Kill();
            });
        }

        [Fact]
        public void TabFloatsInItsOwnWindowAndDocksBackWhenItCloses()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                FenetreClientDeTest Fenetre = (FenetreClientDeTest)WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                Assert.True(FenetresDeTest.Pump(() => Fenetre.IsShown));
                OngletFideliteDeTest Onglet = new OngletFideliteDeTest();
                Fenetre.onglets.TabForms.Add(Onglet);
                Assert.Same(Onglet.TabPageInsert, Onglet.Parent);
                Assert.Equal(1, Fenetre.onglets.TabPages.Count);

                Onglet.Flottante();
                Assert.True(Onglet.ModeFenetre);
                Assert.IsType<VFormFlottante>(Onglet.FindForm());
                Assert.Equal(0, Fenetre.onglets.TabPages.Count);

                Onglet.CloseFlotante();
                FenetresDeTest.Pump(100);
                Assert.False(Onglet.ModeFenetre);
                Assert.Same(Fenetre, Onglet.FindForm());
                Assert.Equal(1, Fenetre.onglets.TabPages.Count);
                Fenetre.Kill();
                FenetresDeTest.Pump(100);
                Main.Kill();
            });
        }

        [Fact]
        public void DisconnectionHidesTheWindowsAndTheSameUserGetsThemBack()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                FenetreClientDeTest Client = (FenetreClientDeTest)WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                FenetreClientDeTest Garde = (FenetreClientDeTest)WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                Garde.MustBeHidden = false;
                Assert.True(FenetresDeTest.Pump(() => Client.IsShown && Garde.IsShown));

                WindowsManager.Manager.SuspendAllWindows("caisse1");
                Assert.False(((Form)Client).Visible);
                Assert.True(((Form)Garde).Visible);
                WindowsManager.Manager.ResumeAllWindows("caisse1");
                Assert.True(((Form)Client).Visible);
                Assert.False(Client.ForceClose);

                // Another user logs in: the hidden windows of the previous one are closed.
                WindowsManager.Manager.SuspendAllWindows("caisse1");
                WindowsManager.Manager.ResumeAllWindows("caisse2");
                FenetresDeTest.Pump(100);
                Assert.True(Client.IsDisposed);
                Assert.False(Garde.IsDisposed);
                Garde.Kill();
                FenetresDeTest.Pump(100);
                Main.Kill();
            });
        }

        [Fact]
        public void ErrorBalloonOnAFieldClosesOnTheFirstChange()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                FenetreClientDeTest Fenetre = (FenetreClientDeTest)WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                Assert.True(FenetresDeTest.Pump(() => Fenetre.IsShown));
                // The dark pixels on the screen over the field
                Rectangle Champ = Fenetre.vTextBoxNom.RectangleToScreen(Fenetre.vTextBoxNom.ClientRectangle);
                Func<int> Sombres = () =>
                {
                    using (Bitmap Ecran = new Bitmap(Champ.Width, Champ.Height))
                    {
                        using (Graphics g = Graphics.FromImage(Ecran)) g.CopyFromScreen(Champ.Location, Point.Empty, Champ.Size);
                        return Enumerable.Range(0, Champ.Width * Champ.Height).Count(i => Ecran.GetPixel(i % Champ.Width, i / Champ.Width).GetBrightness() < 0.1f);
                    }
                };
                // The window drawn on the screen, as a user sees it before a check flags its field (it is shown before X draws it)
                Assert.True(FenetresDeTest.Pump(() => Sombres() < Champ.Width * Champ.Height / 10), "the window drawn");

                VCtrlHotSpot Bulle = new VCtrlHotSpot(Fenetre.vTextBoxNom, "Nom obligatoire", "Saisissez le nom du client.", VCtrlHotSpotMode.PopAndGo);
                FenetresDeTest.Pump(100);
                Assert.False(Bulle.Closed);
                // The field stays readable beside it: on the screen, no dark block of the balloon over it
                int Noirs = Sombres();
                Assert.True(Noirs < Champ.Width * Champ.Height / 10, "dark pixels over the field: " + Noirs);
                Fenetre.vTextBoxNom.Text = "Durand";
                Assert.True(Bulle.Closed);

                // PopAndStay: the balloon stays while the field changes, and goes with the window.
                VCtrlHotSpot Reste = new VCtrlHotSpot(Fenetre.vTextBoxNom, "Nom", "Vérifiez le nom.", VCtrlHotSpotMode.PopAndStay);
                Fenetre.vTextBoxNom.Text = "Dupont";
                Assert.False(Reste.Closed);
                Fenetre.Kill();
                FenetresDeTest.Pump(100);
                Assert.True(Reste.Closed);
                Main.Kill();
            });
        }

        [Fact]
        public void ADateIsChosenByAClickInTheCalendarOfItsField()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                FenetreClientDeTest Fenetre = (FenetreClientDeTest)WindowsManager.Manager.Open(null, typeof(FenetreClientDeTest));
                AvDate Date = new AvDate { Location = new Point(8, 310), Date = new DateTime(2026, 12, 15) };
                Fenetre.Controls.Add(Date);
                Assert.True(FenetresDeTest.Pump(() => Fenetre.IsShown));
                JourClique(Date, new DateTime(2026, 12, 24), Calendrier =>
                {
                    // The month's days drawn: dark figures in its lower half (under its title and the days' names)
                    int Jours = Sombres(Calendrier, new Rectangle(0, Calendrier.Height / 2, Calendrier.Width, Calendrier.Height / 2));
                    Assert.True(Jours > 100, "days drawn: " + Jours);
                });
                Assert.Equal(new DateTime(2026, 12, 24), Date.Date);
                Fenetre.Kill();
                Main.Kill();
            });
        }

        /// <summary>Dark pixels (text, figures) in Zone of the control as it draws itself</summary>
        internal static int Sombres(Control Controle, Rectangle Zone)
        {
            using (Bitmap Image = new Bitmap(Controle.Width, Controle.Height))
            {
                Controle.DrawToBitmap(Image, new Rectangle(Point.Empty, Controle.Size));
                return Enumerable.Range(0, Zone.Width * Zone.Height).Count(i => Image.GetPixel(Zone.X + i % Zone.Width, Zone.Y + i / Zone.Width).GetBrightness() < 0.3f);
            }
        }

        /// <summary>
        /// The day Jour, of the month the field shows, chosen by a click in the calendar its « ? » opens (both whole in sight, the « ? »
        /// drawn), the calendar then closed; Vu checks the calendar first.
        /// </summary>
        internal static void JourClique(AvDate Date, DateTime Jour, Action<MonthCalendar> Vu = null)
        {
            Button Bouton = (Button)Date.Controls.Find("vBRecherche", false)[0];
            Assert.True(FenetresDeTest.EnVueEntier(Bouton), "« ? » in sight: " + Bouton.Bounds + " in " + Date.ClientSize);
            // Its « ? » drawn, dark inside its border (Mono drew no text on a 21-px button)
            int Trait = Sombres(Bouton, Rectangle.Inflate(new Rectangle(Point.Empty, Bouton.Size), -2, -2));
            Assert.True(Trait > 5, "« ? » drawn: " + Trait);
            Bouton.PerformClick();
            Form Choix = null;
            Assert.True(FenetresDeTest.Pump(() => (Choix = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Name == "SelectDate" && f.Visible)) != null));
            MonthCalendar Calendrier = Choix.Controls.OfType<MonthCalendar>().Single();
            FenetresDeTest.Pump(300);
            if (Vu != null) Vu(Calendrier);
            Point Place = Enumerable.Range(0, Calendrier.Width * Calendrier.Height).Select(i => new Point(i % Calendrier.Width, i / Calendrier.Width))
                .First(p => Calendrier.HitTest(p).HitArea == MonthCalendar.HitArea.Date && Calendrier.HitTest(p).Time == Jour);
            Assert.True(FenetresDeTest.EnVueEntier(Calendrier));
            foreach (string Evenement in new[] { "OnMouseDown", "OnMouseUp" })
                typeof(Control).GetMethod(Evenement, System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Calendrier, new object[] { new MouseEventArgs(MouseButtons.Left, 1, Place.X, Place.Y, 0) });
            Assert.True(FenetresDeTest.Pump(() => Choix.IsDisposed));
        }

        [Fact]
        public void ModalWindowShownOverItsParentGivesItBackOnClose()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                VForm Dialogue = new VForm { Text = "Mot de passe" };
                Form Parent = null;
                bool Reactive = false;
                Dialogue.ApresParentReactive += delegate { Reactive = true; };
                Dialogue.Shown += delegate { Parent = Dialogue.Owner; Dialogue.BeginInvoke(new Action(Dialogue.Close)); };
                Dialogue.ShowDialog(Main);
                Assert.Same(Main, Parent);
                Assert.True(Reactive);
                Main.Kill();
            });
        }

        [Fact]
        public void AlertWindowClosesItselfAfterItsDelay()
        {
            FenetresDeTest.Run(() =>
            {
                VForm Main = FenetrePrincipale();
                GeneralAlertWindow Alerte = new GeneralAlertWindow("", "Nouveau message", 1);
                Assert.True(Alerte.Visible);
                Assert.True(FenetresDeTest.Pump(() => Alerte.IsDisposed, 5000));
                Main.Kill();
            });
        }
    }
}
