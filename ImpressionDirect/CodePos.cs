/*
 * Base class that sends text and command sequences to an IPort, one byte at a time. The Write and
 * Command methods enter GestionAfficheur.Monitor while AttentAfficheur is true, so a whole
 * sequence goes out without display output in between. Monitor is reentrant, so the nested calls
 * from Command into Write on the same thread do not block. Characters pass through ConvertChar and
 * are then cast to bytes, and every byte goes through WriteByte, which waits while the port
 * reports it cannot write. The static object arrays are command sequences that Command expands
 * element by element.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using logger;
using Port;

namespace ImpressionDirect
{
	public abstract class CodePos
	{
		public IPort Port
		{
			get { return _Port; }
			set { _Port = value; }
		}
		public TemplateObjet.ProgressTraitment Source
		{
			get { return _Source; }
			set { _Source = value; }
		}
		private IPort _Port = null;
		private TemplateObjet.ProgressTraitment _Source = null;

		protected int _CptFin = 0;

        /// <summary>
        /// True by default, so writes take the monitor; when false, these methods skip the lock,
        /// leaving only explicit locks such as those in AfficheurEpson.
        /// </summary>
        private bool _AttentAfficheur = true;
		
		#region Constructeurs

		public CodePos()
		{
		}

		public CodePos(IPort Port)
		{
			_Port = Port;
		}

		public CodePos(IPort Port, DesignProgress.Traitment Source)
		{
			_Port = Port;
			_Source = Source;
		}

		#endregion

		#region Gestion du Port
		/// <summary>
		/// Subscribes before opening so that pin changes from the moment the port opens are logged
		/// as warnings.
		/// </summary>
		public void Open()
		{
			_Port.PinChangedEventHandler += new EventHandler<PinChangedEventArgs>(_Port_PinChangedEventHandler);
			_Port.Open();
		}

		void _Port_PinChangedEventHandler(object sender, PinChangedEventArgs e)
		{
			RensarenLogs.logs.AddWarning(e.Change.ToString());
		}

		public void Close()
		{
			_Port.Close();
			// Removing a new delegate for the same method and instance detaches the handler added
			// in Open.
			_Port.PinChangedEventHandler -= new EventHandler<PinChangedEventArgs>(_Port_PinChangedEventHandler);
		}

		public bool IsPort()
		{
			return !(_Port == null);
		}
		#endregion

		#region Mutex

		/// <summary>
		/// The setter waits for the monitor, so the flag only changes while no thread is inside a
		/// locked write sequence.
		/// </summary>
		public bool AttentAfficheur { get { return _AttentAfficheur; } set { lock (ImpressionDirect.Afficheur.GestionAfficheur.Monitor) { _AttentAfficheur = value; } } }

		private void GestionAfficheurMutexWaitOne()
		{
			if (_AttentAfficheur)
				System.Threading.Monitor.Enter(ImpressionDirect.Afficheur.GestionAfficheur.Monitor);
		}

		private void GestionAfficheurMutexReleaseMutex()
		{
			if (_AttentAfficheur)
                System.Threading.Monitor.Exit(ImpressionDirect.Afficheur.GestionAfficheur.Monitor);
		}
		#endregion

		#region Write

		public virtual void Write(string donnee)
		{
			GestionAfficheurMutexWaitOne();
			try
			{
				for (int i = 0; i < donnee.Length; i++)
				{
					string car = ConvertChar(donnee[i]);
					foreach (char c in car)
					{
						WriteByte((byte)c);
					}
				}
				// Only this string overload calls Flush; the byte, char and list overloads do not.
				_Port.Flush();
			}
			finally
			{
				GestionAfficheurMutexReleaseMutex();
			}
		}

		/// <summary>
		/// While ControlWrite returns true, each round sleeps 10 × 20 ms (TailleSomme), calling
		/// Source.CancelCheck before each sleep when Source is set. After 101 rounds, roughly 20 s,
		/// it throws TimeoutException.
		/// </summary>
		private void WriteByte(byte Code)
		{
			int cpt = 0;
			while (_Port.ControlWrite())
			{
				for (int i=0; i< TailleSomme; i++)
				{
					if (Source != null) Source.CancelCheck();
					System.Threading.Thread.Sleep(20);
				}
				cpt++;
				if (cpt > 100) throw new TimeoutException();
			}
			_Port.Write(Code);
		}

		public virtual void Write(byte[] donnee)
		{
			GestionAfficheurMutexWaitOne();
			try
			{
				foreach (byte car in donnee)
				{
                    WriteByte(car);
				}
			}
			finally
			{
				GestionAfficheurMutexReleaseMutex();
			}
		}

		public virtual void Write(List<byte> donnee)
		{
			GestionAfficheurMutexWaitOne();
			try
			{
				foreach (byte car in donnee)
				{
                    WriteByte(car);
				}
			}
			finally
			{
				GestionAfficheurMutexReleaseMutex();
			}
		}

		public virtual void Write(char[] donnee)
		{
			GestionAfficheurMutexWaitOne();
			try
			{
				foreach (char car in donnee)
				{
					string c = ConvertChar(car);
					foreach (char ca in c)
					{
						WriteByte((byte)ca);
					}
				}
			}
			finally
			{
				GestionAfficheurMutexReleaseMutex();
			}
		}

		public virtual void Write(char donnee)
		{
			GestionAfficheurMutexWaitOne();
			try
			{
				string c = ConvertChar(donnee);
				foreach (char ca in c)
				{
					WriteByte((byte)ca);
				}
			}
			finally
			{
				GestionAfficheurMutexReleaseMutex();
			}
		}

		public virtual void Write(byte donnee)
		{
			GestionAfficheurMutexWaitOne();
			try
			{
				WriteByte(donnee);
			}
			finally
			{
				GestionAfficheurMutexReleaseMutex();
			}
		}

		/// <summary>
		/// Appends '\n' then '\r' and sends the result as one locked string write.
		/// </summary>
		public virtual void WriteLn(string donnne)
		{
			Write(donnne + '\n' + '\r');

		}

		/// <summary>
		/// Word-wraps at the last space before Max: "ab cd ef" with Max 5 finds the space at index
		/// 2 and writes "ab", then recurses on "cd ef", which fits and is written as one line.
		/// </summary>
		public virtual void WriteLn(string donnne, int Max)
		{
			GestionAfficheurMutexWaitOne();
			try
			{
				if (donnne.Length > Max)
				{
					bool Can = false;
					for (int i = Max - 1; i >= 0; i--)
					{
						if (donnne[i] == ' ')
						{
							Can = true;
							WriteLn(donnne.Substring(0, i));
							WriteLn(donnne.Substring(i + 1), Max);
							break;
						}
					}
					// With no space in the first Max chars, the whole text is written on one line,
					// longer than Max.
					if (!Can)
					{
						Write(donnne + '\n' + '\r');
					}
				}
				else
				{
					Write(donnne + '\n' + '\r');
				}
			}
			finally
			{
				GestionAfficheurMutexReleaseMutex();
			}
		}

		public virtual void Write(Point p, string donnee)
		{
			GestionAfficheurMutexWaitOne();
			try
			{
				// Each coordinate is sent as a low byte then a high byte, so 300 becomes 0x2C,
				// 0x01; p.X goes with VerticalPosition and p.Y with HorizontalPosition.
				Command(VerticalPosition, Convert.ToByte(p.X & 0xFF), Convert.ToByte((p.X >> 8) & 0xFF));
				Command(HorizontalPosition, Convert.ToByte(p.Y & 0xFF), Convert.ToByte((p.Y >> 8) & 0xFF));
				Write(donnee);				
			}
			finally
			{
				GestionAfficheurMutexReleaseMutex();
			}
		}

		/// <summary>
		/// Arguments are written in order: chars and strings go through ConvertChar, and anything
		/// else goes through Convert.ToByte. That call throws for a nested object[] and throws
		/// OverflowException for numbers above 255.
		/// </summary>
		public void Command(params object[] Args)
		{
			GestionAfficheurMutexWaitOne();
			try
			{
				foreach (object arg in Args)
				{
					if (arg is char)
					{
						Write((char)arg);
					}
					else if (arg is string)
					{
						Write((string)arg);
					}
					else
					{
						Write(Convert.ToByte(arg));
					}
				}
			}
			finally
			{
				GestionAfficheurMutexReleaseMutex();
			}
		}

		/// <summary>
		/// Lets a predefined sequence be followed by extra values, as in Command(CodePage, value);
		/// overload resolution picks this form over the params one when the first argument is an
		/// object[].
		/// </summary>
		public void Command(object[] Args0, params object[] Args)
		{
			GestionAfficheurMutexWaitOne();
			try
			{
				Command(Args0);
				Command(Args);
			}
			finally
			{
				GestionAfficheurMutexReleaseMutex();
			}
		}

		/// <summary>
		/// Used for sequences that wrap a string, such as barcode data sent between CodeBarres and
		/// FinChaine.
		/// </summary>
		public void Command(object[] Args0, string Args1, object[] Args2)
		{
			GestionAfficheurMutexWaitOne();
			try
			{
				Command(Args0);
				Write(Args1);
				Command(Args2);
			}
			finally
			{
				GestionAfficheurMutexReleaseMutex();
			}
		}

        /// <summary>
        /// The code page comes from the Epson settings and must fit in a byte, or Convert.ToByte
        /// throws.
        /// </summary>
        public void CommandCodePage()
        {
            Command(CodePage, Convert.ToByte(ParamIDirect.OptionIDirect.InformationEpson.CodePage));
        }
		#endregion

		/// <summary>
		/// Returns a string because one character can become several bytes ("ae" or an escape
		/// sequence); callers cast each returned char to a byte.
		/// </summary>
		public static string ConvertChar(char Char)
		{
			if (!ParamIDirect.OptionIDirect.InformationEpson.SupportAccent)
			{
				#region Elimine Accent
				// Without accent support, every listed accented letter is reduced to its plain
				// ASCII letter or letters.
				switch (Char)
				{
					#region Lettre minuscules accentuées
					case 'è': return "e";
					case 'é': return "e";
					case 'ê': return "e";
					case 'ë': return "e";
					case 'à': return "a";
					case 'á': return "a";
					case 'â': return "a";
					case 'ã': return "a";
					case 'ä': return "a";
					case 'å': return "a";
					case 'ì': return "i";
					case 'í': return "i";
					case 'î': return "i";
					case 'ï': return "i";
					case 'ò': return "o";
					case 'ó': return "o";
					case 'ô': return "o";
					case 'õ': return "o";
					case 'ö': return "o";
					case 'ù': return "u";
					case 'ú': return "u";
					case 'û': return "u";
					case 'ü': return "u";
					case 'ÿ': return "y";
					case 'ç': return "c";
					case 'æ': return "ae";
					#endregion
					#region Lettres majuscules accentuées
					case 'È': return "E";
					case 'É': return "E";
					case 'Ê': return "E";
					case 'Ë': return "E";
					case 'À': return "A";
					case 'Á': return "A";
					case 'Â': return "A";
					case 'Ä': return "A";
					case 'Å': return "A";
					case 'Ì': return "I";
					case 'Í': return "I";
					case 'Î': return "I";
					case 'Ï': return "I";
					case 'Ò': return "O";
					case 'Ó': return "O";
					case 'Ô': return "O";
					case 'Õ': return "O";
					case 'Ö': return "O";
					case 'Ù': return "U";
					case 'Ú': return "U";
					case 'Û': return "U";
					case 'Ü': return "U";
					case 'Ý': return "Y";
					case 'Ç': return "C";
					case 'Æ': return "AE";
					#endregion
				}
				#endregion
			}
			else
			{
				#region Accent
				// With accent support, some letters map to single printer codes from this table,
				// and the others still fall back to the plain letter.
				switch (Char)
				{
					#region Lettre minuscules accentuées
					case 'é': return (char)0x82 + "";
					case 'è': return (char)0x8A + "";
					case 'ê': return (char)0x88 + "";
					case 'ë': return (char)0x89 + "";
					case 'à': return (char)0x85 + "";
					case 'â': return (char)0x83 + "";
					case 'á':
					case 'ã':
					case 'ä':
					case 'å': return "a";
					case 'ï': return (char)0x8B + "";
					case 'î': return (char)0x8C + "";
					case 'ì':
					case 'í': return "i";
					case 'ò': return (char)0xA2 + "";
					case 'ô': return (char)0x93 + "";
					case 'ó':
					case 'õ':
					case 'ö': return "o";
					case 'ù': return (char)0x97 + "";
					case 'û': return (char)0x96 + "";
					case 'ü': return (char)0x81 + "";
					case 'ú': return (char)0xA3 + "";
					case 'ÿ': return "y";
					case 'ç': return (char)0x87 + "";
					case 'æ': return "ae";
					#endregion
					#region Lettres majuscules accentuées
					case 'É': return (char)0x90 + "";
					case 'È': return (char)0x91 + "";
					case 'Ê': return (char)0x92 + "";
					case 'Ë': return (char)0x94 + "";
					case 'À': return (char)0x8E + "";
					case 'Â': return (char)0x84 + "";
					case 'Á':
					case 'Ä':
					case 'Å': return "A";
					case 'Ï': return (char)0x95 + "";
					case 'Î': return (char)0xA8 + "";
					case 'Ì':
					case 'Í': return "I";
					case 'Ô': return (char)0x99 + "";
					case 'Ò':
					case 'Ó':
					case 'Õ':
					case 'Ö': return "O";
					case 'Ù': return (char)0x9D + "";
					case 'Ú': return "U";
					case 'Û': return (char)0x9E + "";
					case 'Ü': return (char)0x9A + "";
					case 'Ý': return "Y";
					case 'Ç': return (char)0x80 + "";
					case 'Æ': return "AE";
					#endregion
				}
				#endregion
			}
			// Cas particulier
			if (Char == '€')
			{
				// The euro sign becomes "E" unless SupportEuro is set; with it, the sign is sent
				// as Esc 't' (the same prefix as CodePage) followed by two more bytes.
				if (!ParamIDirect.OptionIDirect.InformationEpson.SupportEuro)
				{
					return "E";
				}
				else
				{
					return (char)Esc + "" + (char)0x74 + (char)0x13 + (char)0xD5;
				}
			}
			if (Char == '£')
			{ 
				// The pound sign always gets this escape sequence, whatever the accent and euro
				// settings.
				return ((char)Esc)+"R"+((char)3)+((char)35);
			}
			// Cas classique
			return Char.ToString();
		}

		#region Logo

		/// <summary>
		/// Each first-index row of LogoTicket is one printed strip. Line spacing is first set from
		/// HauteurLigneLogo. Each row is preceded by PrintLigneLogoNormal and its column count as
		/// two little-endian bytes (384 gives 0x80, 0x01). The default spacing is restored at the
		/// end.
		/// </summary>
		public void PrintLogo(byte[,] LogoTicket)
		{
			int X = LogoTicket.GetLength(1);
			Command(CodePos.EspaceLigne, (byte)ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneLogo);

			for (int l = 0; l < LogoTicket.GetLength(0); l++)
			{
				Command(PrintLigneLogoNormal, (byte)(X & 0xFF), (byte)((X >> 8) & 0xFF));
				for (int c = 0; c < X; c++)
				{
					Write(LogoTicket[l, c]);
				}
				Command(CodePos.SautLigne);
			}
			Command(CodePos.EspaceDefautLigne);
			Command(CodePos.SautLigne);
		}
		#endregion

		#region Code Barre

		public void PrintCodeBarre(string Code)
		{
			if (ParamIDirect.OptionIDirect.InformationEpson.SupportCodeBarre)
			{
				Command(CodePos.Centrer);
				// Trimmed codes shorter than 13 chars are left-padded with zeros ("12345" becomes
				// "0000000012345"), longer ones are sent unchanged, and FinChaine's 0 byte ends
				// the data.
				Command(CodePos.CodeBarres, Code.Trim().PadLeft(13, '0'), CodePos.FinChaine);
			}
			// The line feed is sent even when barcodes are not supported.
			Command(CodePos.SautLigne);
		}
		#endregion

		/// <summary>
		/// The NewCut option picks the GS-based cut sequence instead of the Esc one.
		/// </summary>
		public void CutTicket()
		{
			if (ParamIDirect.OptionIDirect.InformationEpson.NewCut)
				Command(NewCut);
			else
				Command(Cut);
		}

		#region Commandes Epson

		/// <summary>
		/// Used both as the number of 20 ms sleeps per busy round in WriteByte and as the single
		/// byte sent by SautLigne, so changing it changes both.
		/// </summary>
		protected const int TailleSomme = 10; //Pas vraiment surs 
		protected const int Decalage = 4;
		protected const int TailleQteReg = 3;

		public const byte Esc = 0x1B;
		public const byte GS = 0x1D;
		public const byte US = 0x1F;

		#region Epson

		public static object[] InitPrint = { Esc, '@' };

		public static object[] SelectBandeCaisse = { Esc, "c0", 0x01 };
		public static object[] SelectTicket = { Esc, "c0", 0x02 };
		public static object[] SelectFacturette = { Esc, "c0", 0x04 };

		public static object[] CommandBandeCaisse = { Esc, "c1", 0x01 };
		public static object[] CommandTicket = { Esc, "c1", 0x02 };
		public static object[] CommandFacturette = { Esc, "c1", 0x04 };

		public static object[] ModePage = { Esc, "L" };
		public static object[] ModeStandard = { Esc, "S" };

		public static object[] RetourLigne = { Esc, "e" };

		public static object[] FontANormal = { Esc, '!', (byte)0x00 };
		public static object[] FontAGras = { Esc, '!', (byte)0x08 };
		public static object[] FontBNormal = { Esc, '!', (byte)0x01 };
		public static object[] FontBGras = { Esc, '!', (byte)0x09 };
		public static object[] FontANormalX2Y2 = { Esc, '!', (byte)(0x20 + 0x10) };
		public static object[] FontAGrasX2Y2 = { Esc, '!', (byte)(0x20 + 0x10 + 0x08) };
		public static object[] FontBNormalX2Y2 = { Esc, '!', (byte)(0x20 + 0x10 + 0x01) };
		public static object[] FontBGrasX2Y2 = { Esc, '!', (byte)(0x20 + 0x10 + 0x01 + 0x08) };
		public static object[] FontBNormalX2 = { Esc, '!', (byte)(0x20 + 0x01) };
		public static object[] FontBGrasX2 = { Esc, '!', (byte)(0x20 + 0x01 + 0x08) };

		public static object[] OpenTiroir = { Esc, 'p', 0x00, 20, 80 };
		public static object[] CodePage = { Esc, 't' };
		public static object[] Cut = { Esc, 'i' };
		public static object[] NewCut = { GS, 'V', 0, 0x30 };

		public static object[] PrintLigneLogoNormal = { Esc, '*', 0x00 };
		public static object[] PrintLigneLogoCondenser = { Esc, '*', 0x01 };

		public static object[] EspaceDefautLigne = { Esc, '2' };
		public static object[] EspaceLigne = { Esc, '3' };

		public static object[] SautLigne = { TailleSomme };

		public static object[] FinChaine = { 0x00 };
		public static object[] EjectPaper = { 0x0C };
		public static object[] PrintEreaWidth = { Esc, 'W' };

		public static object[] Direction = { Esc, 'T' };

		public static object[] VerticalPosition = { GS, '$' };
		public static object[] HorizontalPosition = { Esc, '$' };

		public static object[] CodeBarres = { GS, 'h', 50, GS, 'k', 2};

		public static object[] DecalageEcriture = { Esc, '\\' };

		public static object[] Centrer = { Esc, 'a', 1 };

		/// <summary>
		/// Afficheur and Imprimante are the selection commands AfficheurEpson sends around every
		/// display line write.
		/// </summary>
		public static object[] Afficheur = { Esc, '=', 2 };
		public static object[] Imprimante = { Esc, '=', 1 };

		/// <summary>
		/// These US-prefixed sequences are sent to the display; WLigne1 and WLigne2 differ only in
		/// their last byte, which picks the line.
		/// </summary>
		public static object[] CurOff = { US, 'C', 0x00 };
		public static object[] WLigne1 = { US, '$', 0x01, 0x01 };
		public static object[] WLigne2 = { US, '$', 0x01, 0x02 };
		#endregion

		#endregion
	}
}
