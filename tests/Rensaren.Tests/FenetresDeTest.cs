using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>Tests that open windows run one at a time (they share WindowsManager.Manager and the display).</summary>
    [CollectionDefinition("Fenêtres", DisableParallelization = true)]
    public class FenetresCollection
    {
    }

    /// <summary>Runs a window test on its own STA thread with its message loop, as the program's UI thread.</summary>
    internal static class FenetresDeTest
    {
        public static void Run(Action Test, int TimeOutMs = 60000)
        {
            // The errors logged meanwhile (an error window shows one): a test that times out on that window names them
            System.Collections.Generic.List<string> Journal = new System.Collections.Generic.List<string>();
            logger.LogMsgEventHandler Note = delegate(logger.LogEntry Entry) { lock (Journal) Journal.Add(Entry.ExMessage + System.Linq.Enumerable.Last(Entry.GetExceptionsFirstToEnd()).StackTrace); };
            logger.RensarenLogs.logs.NewLogError += Note;
            logger.RensarenLogs.logs.NewLogCritical += Note;
            try { Execute(Test, TimeOutMs, Journal); }
            finally
            {
                logger.RensarenLogs.logs.NewLogError -= Note;
                logger.RensarenLogs.logs.NewLogCritical -= Note;
            }
        }

        static void Execute(Action Test, int TimeOutMs, System.Collections.Generic.List<string> Journal)
        {
            Exception Erreur = null;
            Thread Fil = new Thread(() =>
            {
                try { Test(); }
                catch (Exception ex) { Erreur = ex; }
                // The windows the test left open closed with the thread that opened them, the last first (an owner stays disabled
                // while its owned window is open): its main window, a login window it logged in past, a failed test's windows, the
                // models' photo window (076 MiniPhoto, one for the process). Once the thread ends, no one drives them: they stay on
                // the screen, over the next tests' windows, and in Application.OpenForms, where those tests look for theirs. The user's
                // settings the test gave back stay (a main window closed forgets them: the next windows read them as they open)
                TemplateObjet.UtilisateurParam Confort = Parametre.CurrentUser.ConfortParams;
                foreach (Form f in System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Reverse(System.Linq.Enumerable.OfType<Form>(Application.OpenForms))))
                    if (!f.InvokeRequired)
                        try { if (f is ObnoTor.VForm) ((ObnoTor.VForm)f).Kill(); else f.Close(); }
                        catch (Exception ex) { if (Erreur == null) Erreur = ex; }
                Parametre.CurrentUser.ConfortParams = Confort;
            });
            Fil.SetApartmentState(ApartmentState.STA);
            Form[] Avant = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<Form>(Application.OpenForms));
            Fil.Start();
            if (!Fil.Join(TimeOutMs))
            {
                Form[] Ouvertes = System.Linq.Enumerable.ToArray(System.Linq.Enumerable.OfType<Form>(Application.OpenForms));
                // The test's own windows closed, the last first (a question it left open), so that its thread ends
                // and gives back what it holds before the next test
                foreach (Form f in System.Linq.Enumerable.Reverse(System.Linq.Enumerable.Except(Ouvertes, Avant)))
                    try { f.BeginInvoke(new Action(f.Close)); } catch (Exception) { }
                Fil.Join(10000);
                string Erreurs;
                lock (Journal) Erreurs = string.Join(" | ", Journal);
                throw new TimeoutException("window test did not end; open: " + string.Join(", ", System.Linq.Enumerable.Select(
                    Ouvertes, f => f.GetType().Name + (f.Modal ? " (modal) " : " ") + f.Text)) + "; errors logged: " + Erreurs);
            }
            if (Erreur != null)
                throw new Exception(Erreur.Message, Erreur);
        }

        /// <summary>Pumps messages until the condition holds (false if it never does in time).</summary>
        public static bool Pump(Func<bool> Until, int TimeOutMs = 10000)
        {
            DateTime Fin = DateTime.Now.AddMilliseconds(TimeOutMs);
            while (!Until())
            {
                if (DateTime.Now > Fin) return false;
                Application.DoEvents();
                Thread.Sleep(10);
            }
            return true;
        }

        /// <summary>
        /// A module's menu entry as formRensaren gives it after the login: under a main window (shown, with its menu),
        /// the plug-in registered with the session's licence and rights.
        /// </summary>
        public static PlugIns.PluginEntry EntreeDuMenu(PlugIns.Plugin Module, string Nom)
        {
            ObnoTor.VForm Principale = new ObnoTor.VForm();
            Principale.Menu = new MainMenu();
            ObnoTor.WindowsManager.Manager.SetMainWindow(Principale);
            Principale.Show();
            PlugIns.PluginManager Manager = new PlugIns.PluginManager();
            Manager.AddPlugin(Module, true);
            Manager.Attrib(LienSGBDM.SGBDM.Replicateur.CurrentLicence, LienSGBDM.SGBDM.Replicateur.CurrentRights);
            return System.Linq.Enumerable.Single(Manager.GetAllEntries(), e => e.Name == Nom);
        }

        /// <summary>
        /// Waits for a model chooser (074) to list its models by its own reading, as a user sees them before choosing
        /// one (a choice made during that reading is undone by its end).
        /// </summary>
        public static void ModelesListes(SelectionUniversel.AvListeRecherCriteres Modeles)
        {
            Listes.ListeAvecBouton Liste = (Listes.ListeAvecBouton)typeof(SelectionUniversel.AvListeRecherCriteres)
                .GetField("browseModeles", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Modeles);
            Assert.True(Pump(() => Liste.Items.Count > 0 && !Lit(Liste)), "models");
        }

        /// <summary>Valeur typed in the cell of Liste at row Ligne and column Colonne: its editor opened there, then left for the next cell.</summary>
        public static void Saisit(Listes.BListView Liste, int Ligne, int Colonne, object Valeur)
        {
            Liste.EditCase(Ligne, Colonne);
            Assert.True(Liste.CaseEditActivate, "no editor in row " + Ligne + ", column " + Colonne);
            Liste.GetControlSaisie().Donnee = Valeur;
            Assert.False((bool)typeof(Listes.BListView).GetMethod("ValidetedEdit", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .Invoke(Liste, new object[] { Listes.EventArgsEdit.SensValidation.Suivant }));
        }

        /// <summary>The list's own reading (its Traitment, on its thread) still runs.</summary>
        public static bool Lit(Listes.ListeAvecBouton Liste)
        {
            return typeof(Listes.ListeAvecBouton).GetField("_Traitment", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                .GetValue(Liste) is DesignProgress.Traitment Lecture && Lecture.Executing;
        }

        /// <summary>
        /// The control is in sight in its window, as a user sees and clicks it: it begins inside each of its parents, which places it on the
        /// screen where its bounds say (under Mono, a control whose window was made outside its parent's stays out of sight).
        /// </summary>
        public static bool EnVue(Control Champ)
        {
            for (; Champ.Parent != null; Champ = Champ.Parent)
                if (!Champ.Visible || !Champ.Parent.ClientRectangle.Contains(Champ.Location)
                    || !Champ.Parent.RectangleToScreen(Champ.Bounds).Contains(Champ.PointToScreen(System.Drawing.Point.Empty))) return false;
            return true;
        }

        /// <summary>The control in sight whole: in sight, and its rectangle inside each of its parents' and the screen's working area (none cuts it off).</summary>
        public static bool EnVueEntier(Control Champ)
        {
            System.Drawing.Rectangle Zone = Champ.RectangleToScreen(Champ.ClientRectangle);
            for (Control Parent = Champ.Parent; Parent != null; Parent = Parent.Parent)
                if (!Parent.RectangleToScreen(Parent.ClientRectangle).Contains(Zone)) return false;
            return Screen.FromControl(Champ).WorkingArea.Contains(Zone) && EnVue(Champ);
        }

        /// <summary>A click of the mouse (the X server's) in the middle of the control (or at its point Point), as a user clicks it: a window over it takes the click.</summary>
        public static void Clic(Control Champ, System.Drawing.Point? Point = null)
        {
            System.Drawing.Point Centre = Champ.PointToScreen(Point ?? new System.Drawing.Point(Champ.Width / 2, Champ.Height / 2));
            using (System.Diagnostics.Process Souris = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", "mousemove " + Centre.X + " " + Centre.Y + " click 1") { UseShellExecute = false }))
                Assert.True(Pump(() => Souris.HasExited) && Souris.ExitCode == 0, "xdotool");
        }

        /// <summary>The visible children of Parent that overlap, one drawn over the other, by their names (none when each stands clear).</summary>
        public static string[] Chevauchements(Control Parent)
        {
            Control[] Enfants = Parent.Controls.Cast<Control>().Where(c => c.Visible).ToArray();
            return Enfants.SelectMany((a, i) => Enfants.Skip(i + 1).Where(b => a.Bounds.IntersectsWith(b.Bounds)).Select(b => a.Name + " " + a.Bounds + " / " + b.Name + " " + b.Bounds)).ToArray();
        }

        /// <summary>
        /// Opens and closes plain windows until the next window opens at least 150 px from the screen's left: Mono opens each new window
        /// 22 px lower and further right than the last (back to the top left past a third of the screen), so the next one opens where
        /// those a user opened before put it.
        /// </summary>
        public static void FenetresOuvertesAvant()
        {
            for (int Gauche = 0, Fois = 0; Gauche < 128 && Fois < 20; Fois++)
                using (Form Fenetre = new Form { Size = new System.Drawing.Size(100, 100) }) { Fenetre.Show(); Gauche = Fenetre.Left; }
        }

        /// <summary>
        /// The geocoder's stand-in (stubs/Geocodeur) started on this machine at the port of the address the user's setting gives
        /// (the demo's: 127.0.0.1:8095), once it listens; the caller kills it.
        /// </summary>
        public static System.Diagnostics.Process Geocodeur()
        {
            Uri Adresse = new Uri(Parametre.CurrentUser.Params.GetString(norteRo.GeoLocalisation.GeoLocalisation.Reglage));
            Assert.Equal("127.0.0.1", Adresse.Host);
            string Script = System.IO.Path.Combine(BehindLicence.Racine(), "stubs", "Geocodeur", "geocodeur.py");
            System.Diagnostics.Process Geo = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("/usr/bin/python3", "\"" + Script + "\" " + Adresse.Port) { UseShellExecute = false, RedirectStandardOutput = true });
            Assert.StartsWith("geocodeur:", Geo.StandardOutput.ReadLine());
            return Geo;
        }

        /// <summary>
        /// The plug-ins Modules in the default manager, which windows ask for their tabs, given the session's licence and rights, as
        /// formRensaren after the login, while Test runs; the shared manager given back after.
        /// </summary>
        public static void Modules(Action<PlugIns.PluginManager> Test, params PlugIns.Plugin[] Modules)
        {
            PlugIns.PluginManager Partage = PlugIns.PluginManager.DefaultManager;
            PlugIns.PluginManager Gestionnaire = PlugIns.PluginManager.DefaultManager = new PlugIns.PluginManager();
            try
            {
                foreach (PlugIns.Plugin Module in Modules)
                    Gestionnaire.AddPlugin(Module, true);
                Gestionnaire.Attrib(LienSGBDM.SGBDM.Replicateur.CurrentLicence, LienSGBDM.SGBDM.Replicateur.CurrentRights);
                Test(Gestionnaire);
            }
            finally { PlugIns.PluginManager.DefaultManager = Partage; }
        }

        /// <summary>Pumps messages for a while.</summary>
        public static void Pump(int DurationMs)
        {
            DateTime Fin = DateTime.Now.AddMilliseconds(DurationMs);
            while (DateTime.Now < Fin)
            {
                Application.DoEvents();
                Thread.Sleep(10);
            }
        }

        /// <summary>
        /// Does what opens a report's preview (a modal dialog) and gives back the sheet it shows, written to PDF as no
        /// printer is here to draw it on (null, and the error in Erreur, if none came); the preview, and mono's notice over
        /// it that no printer is installed, are closed.
        /// </summary>
        /// <summary>The texts a window shows: its controls', and the message Mono's MessageBoxForm draws.</summary>
        private static System.Collections.Generic.IEnumerable<string> Texte(Control Fenetre)
        {
            System.Reflection.FieldInfo Message = Fenetre.GetType().GetField("msgbox_text", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
            if (Message != null) yield return Convert.ToString(Message.GetValue(Fenetre));
            foreach (Control Champ in Fenetre.Controls)
            {
                if (Champ.Text != "") yield return Champ.Text;
                foreach (string Sous in Texte(Champ).Where(t => t != Champ.Text)) yield return Sous;
            }
        }

        /// <summary>The text of a PDF, as pdftotext lays it out.</summary>
        public static string TexteDuPdf(byte[] Pdf)
        {
            string Fichier = System.IO.Path.GetTempFileName();
            System.IO.File.WriteAllBytes(Fichier, Pdf);
            System.Diagnostics.ProcessStartInfo Info = new System.Diagnostics.ProcessStartInfo("pdftotext", "-layout \"" + Fichier + "\" -") { UseShellExecute = false, RedirectStandardOutput = true };
            string Texte;
            using (System.Diagnostics.Process P = System.Diagnostics.Process.Start(Info)) { Texte = P.StandardOutput.ReadToEnd(); P.WaitForExit(); }
            System.IO.File.Delete(Fichier);
            return Texte;
        }

        public static byte[] PdfDeLApercu(Action Demande, out string Erreur)
        {
            byte[] Pdf = null;
            string Autres = "";
            System.Collections.Generic.List<Form> Vues = new System.Collections.Generic.List<Form>();
            System.Windows.Forms.Timer Guet = new System.Windows.Forms.Timer { Interval = 200 };
            Guet.Tick += delegate
            {
                Guet.Stop();
                foreach (Form Ouverte in Application.OpenForms.Cast<Form>().ToArray())
                {
                    if (Ouverte is PrintPreviewDialog)
                    {
                        if (Pdf == null)
                            try
                            {
                                VReport.Formaters.IPrintableFormater Feuille = typeof(System.Drawing.Printing.PrintDocument).GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)
                                    .Select(f => f.GetValue(((PrintPreviewDialog)Ouverte).Document)).OfType<Delegate>().SelectMany(d => d.GetInvocationList()).Select(d => d.Target).OfType<VReport.Renderer.PrintDocument>()
                                    .Select(d => (VReport.Formaters.IPrintableFormater)typeof(VReport.Renderer.PrintDocument).GetField("_Formater", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(d)).First();
                                using (System.IO.MemoryStream Flux = new System.IO.MemoryStream())
                                {
                                    new VReport.Renderer.PDF(Feuille).Render(new TemplateObjet.ProgressTraitment(), Parametre.CurrentUser.Params, Flux);
                                    Pdf = Flux.ToArray();
                                }
                            }
                            catch (Exception Ex) { Autres += Ex.ToString(); }
                    }
                    // Any other window over it (an error window...), read before it is closed; but Mono's notice that no printer is here
                    else if (Ouverte.Modal && !Vues.Contains(Ouverte) && !Texte(Ouverte).Contains("No printers are installed."))
                    {
                        Vues.Add(Ouverte);
                        Autres += Ouverte.GetType().Name + " « " + Ouverte.Text + " » " + string.Join(" ", Texte(Ouverte)) + "\n";
                    }
                    if (Ouverte.Modal) Ouverte.Close();
                }
                Guet.Start();
            };
            Guet.Start();
            Demande();
            Pump(() => (Pdf != null || Autres != "") && !Application.OpenForms.Cast<Form>().Any(f => f.Modal), 20000);
            Guet.Stop();
            Erreur = Autres;
            return Pdf;
        }

        /// <summary>A right click of the mouse (the X server's) on the row Ligne of the list, then a click on the first entry of the menu it opens, as a user
        /// picks it.</summary>
        public static void ClicDroit(Listes.BListView Liste, int Ligne)
        {
            const System.Reflection.BindingFlags Interne = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic;
            Control Lignes = (Control)typeof(Listes.BListView).GetField("bPanel", Interne).GetValue(Liste);
            int Y = (int)typeof(Listes.BListView).GetMethod("_TailleEntete", Interne).Invoke(Liste, null) + Liste.Items.Cast<Listes.BListViewItem>().Take(Ligne).Sum(l => l.Height) + Liste.Items[Ligne].Height / 2;
            System.Drawing.Point Point = Lignes.PointToScreen(new System.Drawing.Point(20, Y));
            using (System.Diagnostics.Process Souris = System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo("xdotool", "mousemove " + Point.X + " " + Point.Y
                + " click 3 sleep 0.5 mousemove_relative 20 10 click 1") { UseShellExecute = false }))
                Assert.True(Pump(() => Souris.HasExited) && Souris.ExitCode == 0, "xdotool");
        }
    }
}
