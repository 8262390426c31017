/*
 * Prints one fixed test label on an Eltron printer through the inherited port. It fails with an
 * error when the port is not usable, then opens the port, writes the EPL commands and closes the
 * port again.
 */
using static ImpressionDirect.ParamIDirect;
using LoadResources;
using logger;
using Port;
using TemplateObjet;
using TemplateObjet.API;

namespace ImpressionDirect.Eltron
{
	public class TestImpressionEltron : CodePos, IEditPort
	{
		public TestImpressionEltron()
		{
			this.AttentAfficheur = false;
		}

		public void Print(ProgressTraitment Traitment, params object[] donnees)
		{
			this._Print();
		}

		public void _Print()
		{
			if (!this.IsPort())
			{
				object[] translate = new object[] { LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible") };
				throw new UEG_Exception(0x900002D, translate);
			}
			// The port is closed in the finally block even when a write throws.
			this.Open();
			try
			{
				this.Write("N\nD15\n");
				this.Write(string.Format("A{0},{1},2,2,1,1,N,\"{2}\"\n", 350, 250, "Impression de test Eltron"));
				this.Write(string.Format("P{0}\n", 1));
				this.Write(string.Concat(new object[] { '\u001b', "EPL2\n" }));
				this.Write("^@\n");
				this.Write("I8,0,001\n");
			}
			finally
			{
				this.Close();
			}
		}
	}
}
