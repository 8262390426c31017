using System.Xml.Serialization;
using Port;

namespace ImpressionDirect.Afficheur
{
    public class AfficheurEpson : CodePos
    {
        public static int TailleX = 20;

		#region Constructeur

		public AfficheurEpson(IPort Port, DesignProgress.Traitment Source)
			: base(Port, Source)
		{
		}

		#endregion

        public void SurAfficheur()
        {
            if (ParamIDirect.OptionIDirect.AvecPRN)
                Command(Afficheur);
        }

        public void RetourImprimante()
        {
            if (ParamIDirect.OptionIDirect.AvecPRN)
                Command(Imprimante);
        }


        #region IAfficheur Membres

        public void InitAfficheur()
        {
            Command(InitPrint);
            CursorOff();
        }

        public void Text(string Text)
        {
            Write(Text);
        }

        #endregion

		public bool IsOpen()
		{
			return Port.IsOpen;
		}

        public void CursorOff()
        {
            Command(CurOff);
        }

        public void TextLigne1(string Text)
        {
            lock (GestionAfficheur.Monitor)
            {
                SurAfficheur();
                try
                {
                    Command(WLigne1);
                    Write(Text);
                    Write(0x0D);
                }
                finally
                {
                    // Runs even when a write throws (WriteByte can raise TimeoutException), so the
                    // port is not left selecting the display.
                    RetourImprimante();
                }
            }
        }


        public void TextLigne2(string Text)
        {
            lock (GestionAfficheur.Monitor)
            {
                SurAfficheur();
                try
                {
                    Command(WLigne2);
                    Write(Text);
                    Write(0x0D); 
                }
                finally
                {
                    RetourImprimante();
                }
            }
        }
    }
}
