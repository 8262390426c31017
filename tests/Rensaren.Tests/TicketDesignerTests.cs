using System;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace Rensaren.Tests
{
    /// <summary>007 TicketDesigner, the till receipt designer the "Tickets" entry of the master data menu opens</summary>
    [Collection("Fenêtres")]
    public class TicketDesignerTests
    {
        [Fact]
        public void NewReceiptGetsTheDefaultBlocksAndANamedField()
        {
            new VReport.ParametresPlugin().SetParamsList(Parametre.Params.Set);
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
    }
}
