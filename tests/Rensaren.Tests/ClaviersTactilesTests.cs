using System;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using GestionVte.Tactile;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>
    /// Base de travail › Matériels › Claviers tactiles (026 ClaviersTactile) behind the login: a keypad is
    /// created from the list, its keys typed in their record, saved, reopened and changed.
    /// </summary>
    [Collection("Fenêtres")]
    public class ClaviersTactilesTests
    {
        [DllImport("libX11")]
        private static extern int XChangeProperty(IntPtr Display, IntPtr Fenetre, IntPtr Propriete, IntPtr Type, int Format, int Mode, ref IntPtr Donnee, int Nombre);
        [DllImport("libX11")]
        private static extern int XFlush(IntPtr Display);

        /// <summary>
        /// Fenetre made the active window of the display, as a desktop's window manager does for the window a user
        /// works in (Xvfb has none): the root's _NET_ACTIVE_WINDOW, where Mono's SendKeys finds the window to type into.
        /// </summary>
        internal static void Active(Form Fenetre)
        {
            const BindingFlags Statique = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
            Assembly Swf = typeof(Form).Assembly;
            Type X11 = Swf.GetType("System.Windows.Forms.XplatUIX11");
            object Hwnd = Swf.GetType("System.Windows.Forms.Hwnd").GetMethod("ObjectFromHandle", Statique).Invoke(null, new object[] { Fenetre.Handle });
            IntPtr Fen = (IntPtr)Hwnd.GetType().GetField("whole_window", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(Hwnd);
            IntPtr Display = (IntPtr)X11.GetField("DisplayHandle", Statique).GetValue(null);
            XChangeProperty(Display, (IntPtr)X11.GetField("RootWindow", Statique).GetValue(null), (IntPtr)X11.GetField("_NET_ACTIVE_WINDOW", Statique).GetValue(null), (IntPtr)33, 32, 0, ref Fen, 1);
            XFlush(Display);
            Assert.True(FenetresDeTest.Pump(() => Form.ActiveForm == Fenetre));
        }

        /// <summary>
        /// A key added to the open keypad record: its text, and the keys typed in « Séquence » as a user types them (Cle, a key
        /// Mono's SendKeys does not send, handed to the field as the message loop hands it a key pressed).
        /// </summary>
        private static void AjouteTouche(TemplateRecord.RecordObjectControl Fiche, string Texte, string Frappe, Keys Cle = Keys.None)
        {
            GestionVteFenetresTests.Champ<MelnoBex.VButton>(Fiche, "vAjouter").PerformClick();
            FicheTouche Touche = null;
            Assert.True(FenetresDeTest.Pump(() => (Touche = Application.OpenForms.OfType<FicheTouche>().FirstOrDefault()) != null));
            Touche.Controls.Find("vTexte", false).Single().Text = Texte;
            Control Sequence = Touche.Controls.Find("vSequence", false).Single();
            Active(Touche);
            Sequence.Focus();
            Assert.True(FenetresDeTest.Pump(() => Sequence.Focused), "focus");
            if (Cle == Keys.None) SendKeys.Send(Frappe);
            else
            {
                Message Appui = Message.Create(Sequence.Handle, 0x100, (IntPtr)(int)Cle, IntPtr.Zero);
                Sequence.PreProcessMessage(ref Appui);
            }
            Assert.True(FenetresDeTest.Pump(() => Sequence.Text == Frappe.ToUpper()), Sequence.Text);
            ((Button)Touche.Controls.Find("Valider", false).Single()).PerformClick();
            Assert.True(FenetresDeTest.Pump(() => Touche.IsDisposed));
        }

        [Fact]
        public void AKeypadIsCreatedFromItsListWithItsKeysReopenedAndChanged()
        {
            GestionVteFenetresTests.Fenetres("claviers", "0,1,2,90", 990026090L, "DELETE FROM clavierstactile WHERE libelle LIKE 'caisse 1%'", () =>
            {
                ClaviersTactile Liste = GestionVteFenetresTests.Ouvre<ClaviersTactile>(new GestionVte.PluginParametrage(), "&Base de travail|&Matériels|Claviers &tactiles");
                Browse.Browse Lignes = GestionVteFenetresTests.Champ<Browse.Browse>(Liste, "browse");
                GestionVteFenetresTests.Champ<Button>(Liste, "vButtonCreate").PerformClick();
                TemplateRecord.RecordObjectControl Clavier = GestionVteFenetresTests.Fiche("ModifClavierTactile");
                Control Libelle = Clavier.Controls.Find("vTextBoxLibelle", true).Single();

                // Without a label, refused on its field
                Clavier.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Application.OpenForms.OfType<ObnoTor.VCtrlHotSpot>().Any(b => typeof(ObnoTor.VCtrlHotSpot).GetField("FormControl",
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(b) == Libelle)));
                Assert.False(Clavier.GetIfRecordValidated());

                // Two keys: the CH100 M's barcode then Enter, the cash payment's short name then Enter
                Libelle.Text = "caisse 1";
                AjouteTouche(Clavier, "CH100 M", "2001474560029{ENTER}");
                AjouteTouche(Clavier, "Espèces", "esp{ENTER}");
                // and one that ends the sale: F12, held by the sequence (not taken by the window)
                AjouteTouche(Clavier, "Fin", "{F12}", Keys.F12);
                Assert.Equal(new object[] { "CH100 M", "Espèces", "Fin" }, GestionVteFenetresTests.Champ<ListBox>(Clavier, "vTouches").Items.Cast<object>());
                // placed on the preview as the till places them
                Assert.Equal(3, GestionVteFenetresTests.Champ<ControleTactile>(Clavier, "vApercu").Controls.Count);
                Clavier.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Clavier.GetIfRecordValidated()));

                object[] Ecrit = GestionVteFenetresTests.Ligne("SELECT no_clavierstactile, donnees FROM clavierstactile WHERE libelle = @l", "@l", "caisse 1");
                ToucheTactiles Touches = ToucheTactiles.Lire((string)Ecrit[1]);
                Assert.Equal(new[] { "CH100 M", "Espèces", "Fin" }, Touches.Select(t => t.TextBouton));
                Assert.Equal("2001474560029{ENTER}", string.Concat(Touches[0].SequenceTouchess.Select(k => ControleTactile.ConvertKeys((Keys)k))));
                Assert.Equal(new[] { (int)Keys.F12 }, Touches[2].SequenceTouchess);
                // A key typed with a modifier is sent as the modifier's sign and the key's token
                Assert.Equal("+{ENTER}^{F5}", ControleTactile.ConvertKeys(Keys.Shift | Keys.Enter) + ControleTactile.ConvertKeys(Keys.Control | Keys.F5));

                // Reopened from the list with its keys; the second key renamed and saved
                Lignes.GeneListe();
                GestionVteFenetresTests.Selectionne(Lignes, Convert.ToString(Ecrit[0]));
                GestionVteFenetresTests.Champ<Button>(Liste, "vButtonModify").PerformClick();
                Clavier = GestionVteFenetresTests.Fiche("ModifClavierTactile");
                Assert.True(FenetresDeTest.Pump(() => GestionVteFenetresTests.Champ<ListBox>(Clavier, "vTouches").Items.Count == 3));
                Assert.Equal("caisse 1", Clavier.Controls.Find("vTextBoxLibelle", true).Single().Text);
                GestionVteFenetresTests.Champ<ListBox>(Clavier, "vTouches").SelectedIndex = 1;
                GestionVteFenetresTests.Champ<MelnoBex.VButton>(Clavier, "vModifier").PerformClick();
                FicheTouche Touche = null;
                Assert.True(FenetresDeTest.Pump(() => (Touche = Application.OpenForms.OfType<FicheTouche>().FirstOrDefault()) != null));
                Touche.Controls.Find("vTexte", false).Single().Text = "Cash";
                ((Button)Touche.Controls.Find("Valider", false).Single()).PerformClick();
                Clavier.SaveData();
                Assert.True(FenetresDeTest.Pump(() => Clavier.GetIfRecordValidated()));
                Touches = ToucheTactiles.Lire((string)GestionVteFenetresTests.Ligne("SELECT donnees FROM clavierstactile WHERE no_clavierstactile = @n", "@n", Ecrit[0])[0]);
                Assert.Equal(new[] { "CH100 M", "Cash", "Fin" }, Touches.Select(t => t.TextBouton));
                Assert.Equal("ESP{ENTER}", string.Concat(Touches[1].SequenceTouchess.Select(k => ControleTactile.ConvertKeys((Keys)k))));
                Liste.Close();
            });
        }
    }
}
