using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>007 TicketDesigner, the till receipt designer the "Tickets" entry of the master data menu opens</summary>
    [Collection("Fenêtres")]
    public class TicketDesignerTests
    {
        /// <summary>Where the designer keeps the layout (c:\var\Rensaren\ticket.xml, under the current folder with MONO_IOMAP)</summary>
        internal static readonly string Fichier = Path.Combine(Environment.CurrentDirectory, "c:", "var", "Rensaren", "ticket.xml");

        [Fact]
        public void NewReceiptGetsTheDefaultBlocksAndANamedField()
        {
            new VReport.ParametresPlugin().SetParamsList(Parametre.Params.Set);
            // No layout saved yet; the one its closing saves removed after
            File.Delete(Fichier);
            try
            {
                BaseSetupTests.Connecte(Service =>
                {
                    BaseSetup.TicketDesigner Designer = new BaseSetup.TicketDesigner();
                    Designer.Show();
                    // The designer is built once the sample receipt (demo sale 1654916) is read
                    Assert.True(FenetresDeTest.Pump(() => Designer.Controls.Find("vNumBody", true).Length > 0, 20000));
                    // "Ajouter un élément" (its button lies on a tab not shown)
                    typeof(BaseSetup.TicketDesigner).GetMethod("vButtonAddElem_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Designer, new object[] { Designer, EventArgs.Empty });
                    BaseSetup.Etiquettes.FieldEtiquetteConfig Reglages = (BaseSetup.Etiquettes.FieldEtiquetteConfig)Designer.Controls.Find("fieldsTicket", true).Single();
                    // The new field is selected in the block's list, which hands it to the settings
                    Listes.BListView Liste = (Listes.BListView)Designer.Controls.Find("listeAvecBouton1", true).Single();
                    Assert.True(FenetresDeTest.Pump(() => Liste.Items.Count == 1 && Liste.Selected == 0 && Reglages.Enabled));
                    Reglages.Controls.OfType<TextBox>().Single().Text = "Total";

                    BaseSetup.Ticket Ticket = (BaseSetup.Ticket)typeof(BaseSetup.TicketDesigner).GetField("_Ticket", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Designer);
                    Assert.Equal("Total", ((BaseSetup.TicketField)Ticket.GetAllFields().Single()).Name);
                    Assert.True(Ticket.GetBlock(new BaseSetup.TicketPositionKey(BaseSetup.Tickets.TicketFieldPosition.Body, BaseSetup.TypePosBlock.Body)).Used);
                    Designer.Close();
                });
            }
            finally { File.Delete(Fichier); }
        }

        [Fact]
        public void TheReceiptLayoutIsSavedOnClosingAndShownAgainWhenReopened()
        {
            Assert.True(Directory.Exists(Path.GetDirectoryName(Fichier)), Path.GetDirectoryName(Fichier));
            ParLeMenu(Entree =>
            {
                // Base de travail › Tickets: a field named, then the window closed
                Entree.Launch();
                BaseSetup.TicketDesigner Designer = Ouvert();
                typeof(BaseSetup.TicketDesigner).GetMethod("vButtonAddElem_Click", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Designer, new object[] { Designer, EventArgs.Empty });
                BaseSetup.Etiquettes.FieldEtiquetteConfig Reglages = (BaseSetup.Etiquettes.FieldEtiquetteConfig)Designer.Controls.Find("fieldsTicket", true).Single();
                Assert.True(FenetresDeTest.Pump(() => Reglages.Enabled), "settings");
                Reglages.Controls.OfType<TextBox>().Single().Text = "Merci";
                Designer.Close();
                Assert.True(FenetresDeTest.Pump(() => Designer.IsDisposed), "closed");
                Assert.True(File.Exists(Fichier));

                // Opened again: the field is there
                Entree.Launch();
                Designer = Ouvert();
                BaseSetup.Ticket Ticket = (BaseSetup.Ticket)typeof(BaseSetup.TicketDesigner).GetField("_Ticket", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Designer);
                Assert.Equal("Merci", ((BaseSetup.TicketField)Ticket.GetAllFields().Single()).Name);
                Designer.Close();
                Assert.True(FenetresDeTest.Pump(() => Designer.IsDisposed), "closed again");
            });
        }

        [Fact]
        public void AFieldGivenTheSaleAmountIsKeptByValiderAndReopenedWithItsData()
        {
            // The errors logged, which the client shows in error windows
            System.Collections.Generic.List<string> Erreurs = new System.Collections.Generic.List<string>();
            logger.LogMsgEventHandler Journal = delegate(logger.LogEntry Entry) { lock (Erreurs) Erreurs.Add(Entry.Message); };
            logger.RensarenLogs.logs.NewLogError += Journal;
            try
            {
                ParLeMenu(Entree =>
                {
                    // A field named « Total », its « Donnée » the amount (Montant)
                    Entree.Launch();
                    BaseSetup.TicketDesigner Designer = Ouvert();
                    BaseSetup.Etiquettes.FieldEtiquetteConfig Reglages = NouveauChamp(Designer);
                    // Its name and its three lists whole in its panel, their arrows too
                    Assert.True(FenetresDeTest.Pump(() => Reglages.Controls.OfType<ComboBox>().Count() == 3 && Reglages.Controls.OfType<Control>().All(c => Reglages.ClientRectangle.Contains(c.Bounds))),
                        "in sight: " + string.Join(", ", Reglages.Controls.OfType<ComboBox>().Select(c => c.Bounds)) + " in " + Reglages.ClientSize);
                    Reglages.Controls.OfType<TextBox>().Single().Text = "Total";
                    ComboBox Donnee = Reglages.Controls.OfType<ComboBox>().First();
                    // the data offered by their names
                    Donnee.SelectedItem = Donnee.Items.Cast<object>().Single(e => e.ToString() == "Montant");
                    // The sample receipt's lines show their amount in the field, once read (the window's input back)
                    Button Valider = (Button)Designer.Controls.Find("vButtonTemplateOK", true).Single();
                    Assert.True(FenetresDeTest.Pump(() => Echantillon(Designer) == "25.00;20.00" && Valider.Enabled), Echantillon(Designer));
                    Valider.PerformClick();
                    Assert.True(FenetresDeTest.Pump(() => Designer.IsDisposed), "closed");

                    // Opened again: the field is listed, with its data, and shows it
                    Entree.Launch();
                    Designer = Ouvert();
                    Listes.BListView Liste = (Listes.BListView)Designer.Controls.Find("listeAvecBouton1", true).Single();
                    Assert.True(FenetresDeTest.Pump(() => Liste.Items.Count == 1), "listed");
                    Liste.Selected = 0;
                    Reglages = (BaseSetup.Etiquettes.FieldEtiquetteConfig)Designer.Controls.Find("fieldsTicket", true).Single();
                    Assert.True(FenetresDeTest.Pump(() => Reglages.Enabled), "settings again");
                    Assert.Equal("Total", Reglages.Controls.OfType<TextBox>().Single().Text);
                    Assert.Equal("Montant", Reglages.Controls.OfType<ComboBox>().First().Text);
                    Assert.Equal("25.00;20.00", Echantillon(Designer));
                    Designer.Close();
                    Assert.True(FenetresDeTest.Pump(() => Designer.IsDisposed), "closed again");
                });
            }
            finally { logger.RensarenLogs.logs.NewLogError -= Journal; }
            lock (Erreurs) Assert.Empty(Erreurs);
        }

        [Fact]
        public void AnnulerClosesWithoutChangingTheStoredLayout()
        {
            ParLeMenu(Entree =>
            {
                // A layout kept by « Valider »
                Entree.Launch();
                BaseSetup.TicketDesigner Designer = Ouvert();
                ((Button)Designer.Controls.Find("vButtonTemplateOK", true).Single()).PerformClick();
                Assert.True(FenetresDeTest.Pump(() => Designer.IsDisposed), "closed");
                string Garde = File.ReadAllText(Fichier);

                // Opened again, a field added, « Annuler »: the window closes, the layout stays as it was
                Entree.Launch();
                Designer = Ouvert();
                NouveauChamp(Designer);
                ((Button)Designer.Controls.Find("vButtonTemplateCancel", true).Single()).PerformClick();
                Assert.True(FenetresDeTest.Pump(() => Designer.IsDisposed), "closed by Annuler");
                Assert.Equal(Garde, File.ReadAllText(Fichier));
            });
        }

        [Fact]
        public void TheGroupingAndTotalHeightBoxesSetTheirOwnBlocks()
        {
            ParLeMenu(Entree =>
            {
                Entree.Launch();
                BaseSetup.TicketDesigner Designer = Ouvert();
                BaseSetup.Ticket Ticket = (BaseSetup.Ticket)typeof(BaseSetup.TicketDesigner).GetField("_Ticket", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Designer);
                // « Hauteur de regroupement » of « Articles », « Hauteur de totalisation » of « Détail TVA » (neither block used)
                ((NumericUpDown)Designer.Controls.Find("vNumHeadBody", true).Single()).Value = 17;
                ((NumericUpDown)Designer.Controls.Find("vNumFootTVA", true).Single()).Value = 13;
                Assert.Equal(17, Ticket.GetBlock(new BaseSetup.TicketPositionKey(BaseSetup.Tickets.TicketFieldPosition.Body, BaseSetup.TypePosBlock.Head)).Height);
                Assert.Equal(10, Ticket.GetBlock(new BaseSetup.TicketPositionKey(BaseSetup.Tickets.TicketFieldPosition.Body, BaseSetup.TypePosBlock.Body)).Height);
                Assert.Equal(13, Ticket.GetBlock(new BaseSetup.TicketPositionKey(BaseSetup.Tickets.TicketFieldPosition.TVA, BaseSetup.TypePosBlock.Foot)).Height);
                Designer.Close();
            });
        }

        /// <summary>The demo's analysis element « Montant » (detvte.pvt)</summary>
        internal const string Montant = "{f963605a-c57f-4639-b1d2-81a885171daa}";

        /// <summary>
        /// Behind the check, the entry Base de travail › Tickets (the reports' settings as the client's start declares them);
        /// no layout kept before nor after
        /// </summary>
        private static void ParLeMenu(Action<PlugIns.PluginEntry> Test)
        {
            new VReport.ParametresPlugin().SetParamsList(Parametre.Params.Set);
            File.Delete(Fichier);
            try
            {
                BaseSetupTests.Connecte(Service => Test(FenetresDeTest.EntreeDuMenu(new BaseSetup.PlugInfos(), "&Base de travail|&Tickets")));
            }
            finally { File.Delete(Fichier); }
        }

        /// <summary>Tab « Champs », « Ajouter un élément »: the new field's settings</summary>
        internal static BaseSetup.Etiquettes.FieldEtiquetteConfig NouveauChamp(BaseSetup.TicketDesigner Designer)
        {
            TabControl Onglets = (TabControl)Designer.Controls.Find("vTabControlTicket", true).Single();
            Onglets.SelectedTab = Onglets.TabPages.Cast<TabPage>().Single(p => p.Text == "Champs");
            ((Button)Designer.Controls.Find("vButtonAddElem", true).Single()).PerformClick();
            BaseSetup.Etiquettes.FieldEtiquetteConfig Reglages = (BaseSetup.Etiquettes.FieldEtiquetteConfig)Designer.Controls.Find("fieldsTicket", true).Single();
            Assert.True(FenetresDeTest.Pump(() => Reglages.Enabled), "settings");
            return Reglages;
        }

        /// <summary>The values of « Montant » on the lines of the designer's sample receipt</summary>
        internal static string Echantillon(BaseSetup.TicketDesigner Designer)
        {
            BaseSetup.Tickets.TicketDataSet Donnees = (BaseSetup.Tickets.TicketDataSet)typeof(BaseSetup.TicketDesigner).GetField("_TicketDataSet", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(Designer);
            return Donnees == null ? "" : string.Join(";", Donnees.GetRowsByPosition(new BaseSetup.TicketPositionKey(BaseSetup.Tickets.TicketFieldPosition.Body, BaseSetup.TypePosBlock.Body)).Select(r => r[Montant]));
        }

        /// <summary>The designer the entry opened, built once its sample receipt is read (its input back)</summary>
        internal static BaseSetup.TicketDesigner Ouvert()
        {
            BaseSetup.TicketDesigner Designer = null;
            Assert.True(FenetresDeTest.Pump(() => (Designer = Application.OpenForms.OfType<BaseSetup.TicketDesigner>().FirstOrDefault(f => !f.IsDisposed)) != null
                && Designer.Controls.Find("vNumBody", true).Length > 0 && Designer.Controls.Find("vButtonTemplateOK", true).Single().Enabled, 20000));
            return Designer;
        }
    }
}
