using LoadResources;
using logger;
using Port;
using TemplateObjet;

namespace ImpressionDirect.Ticket
{
	/// <summary>
	/// Test print of the receipt printer (« Tester » of a ticket port's settings): one line, then
	/// the cut.
	/// </summary>
	public class TestImpressionTicket : CodePos, IEditPort
	{
		public TestImpressionTicket()
		{
			this.AttentAfficheur = false;
		}

		public void Print(ProgressTraitment Traitment, params object[] donnees)
		{
			this._Print();
		}

		public void _Print()
		{
			// Fails before opening when the port is not configured or not available.
			if (!this.IsPort())
			{
				object[] translate = new object[] { LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible") };
				throw new UEG_Exception(0x900002D, translate);
			}
			this.Open();
			try
			{
				// The printer's reset and code page, on the receipt side, as TicketEpson and PBonCD begin.
				this.Command(InitPrint);
				this.CommandCodePage();
				this.Command(SelectTicket);
				this.Command(FontANormal);
				this.WriteLn(LoadPack.Translate("Impression de test ticket"));
				this.Command(SautLigne);
				this.CutTicket();
			}
			finally
			{
				this.Close();
			}
		}
	}
}
