/*
 * Turns journal events into HTML lines and lets them be stored as XML. MsgSerialliseur wraps one
 * MsgHtml so the serializer can write any of the registered message types through a single field.
 * MsgLogin writes the user line and then appends the HTML of its own nested Msg. Each nested class
 * holds the values of one kind of event and renders them through LoadPack.StringFormat, so the
 * text passes through the same formatting and translation layer.
 */
using System;
using System.Xml.Serialization;
using IOLicence;
using TemplateObjet;
using LoadResources;
using TemplateObjet.ParamsControl;
using System.Text;
using System.Globalization;


namespace RepGestionBase.Utilitaire.MessageLog
{
	/// <summary>
	/// XmlSerializer only handles a derived type in the MsgHtml field if it is listed here, so a
	/// new message class must be added to this list before it can be written or read back.
	/// </summary>
	[XmlInclude(typeof(MsgLogin.MsgOrdre)), XmlInclude(typeof(MsgLogin.MsgDateVte)), XmlInclude(typeof(MsgLogin)), XmlInclude(typeof(MsgLogin.MsgEnAveugle)), XmlInclude(typeof(MsgLogin.MsgErreurEnAveugle)), XmlInclude(typeof(MsgLogin.MsgConnectSystem)), XmlInclude(typeof(MsgLogin.MsgModeRevue)), XmlInclude(typeof(MsgDebit)), XmlInclude(typeof(MsgLogin.MsgFondCaisse)), XmlInclude(typeof(MsgLogin.MsgRemiseBanque))]
	public class MsgSerialliseur : SerializableXml<MsgSerialliseur>, IMsgHtml
	{
		/// <summary>
		/// May stay null after deserializing an empty entry; ToStringForHtml then returns an empty
		/// string.
		/// </summary>
		public MsgHtml Msg = null;

		public MsgSerialliseur() {}

		public MsgSerialliseur(MsgHtml Msg)
		{
			this.Msg = Msg;
		}

		public string ToStringForHtml(IParamsValues UserParam)
		{
			if (Msg != null)
			{
				return Msg.ToStringForHtml(UserParam);
			}
			return "";
		}
	}

	/// <summary>
	/// Heads a journal entry: who acted and with which right, optionally tied to a sales day,
	/// followed by the detail carried in Msg.
	/// </summary>
	public class MsgLogin : MsgHtml,ICloneable
	{
		public string Nom = "";
		public CSTRights CSTRights = CSTRights.Connected;
		public int CodeMagasin = 0;
		public DateTime Date = DateTime.MinValue;
		public int Caisse = 0;
		/// <summary>
		/// When true, the sales-day date, store code and till number are appended to the right
		/// label.
		/// </summary>
		public bool Nofication = false;
		/// <summary>
		/// Optional detail message whose HTML is appended after the user line; null means the entry
		/// has no detail.
		/// </summary>
		public MsgHtml Msg = null;
		public string No_Profil = "";

		public MsgLogin()
		{
		}

		public MsgLogin(string Nom, CSTRights CSTRights)
		{
			this.Nom = Nom;
			this.CSTRights = CSTRights;
		}

		public override string ToStringForHtml(IParamsValues UserParam)
		{
			StringBuilder sb = new StringBuilder();
            string Right;

            // NoRightsNeeded marks a system connection, so it gets a translated label instead of
            // the enum description.
            if (CSTRights == CSTRights.NoRightsNeeded)
                Right = LoadPack.Translate("Connexion au syst\u00e8me");
            else
                Right = EnumDescription.ReturnDescription(CSTRights);
		    
			// With Nom "Paul", a right described as "Vente" and Nofication false, this yields bold
			// Utilisateur, then "Paul", then "Vente" in bold brackets, ending with a line break.
			sb.AppendLine(LoadPack.StringFormat("<b>Utilisateur</b> : {0} <b>[</b>{1}{2}<b>]</b><br/>", Nom, Right, _NotificationJournee()));
			if (Msg != null)
			{
				sb.AppendLine(Msg.ToStringForHtml(UserParam));
			}
			return sb.ToString();
		}

		/// <summary>
		/// Returns an empty string when Nofication is false, so the bracketed right label then has
		/// no suffix.
		/// </summary>
		private string _NotificationJournee()
		{
			if (Nofication)
				return LoadPack.StringFormat(" sur la journ\u00e9e de vente du {0:d} [(MAG {1})] caisse {2}", Date, CodeMagasin, Caisse);

			return "";
		}

        public object Clone()
        {
            // Copying is delegated to AutoObject.StaticClone.
            return AutoObject.StaticClone(this);
        }

		/// <summary>
		/// Records a change of the till float. Monnaies must be set, because ToUpper on null
		/// throws.
		/// </summary>
		public class MsgFondCaisse : MsgHtml
		{
			public decimal NewFondCaisse;
			public decimal OldFondCaisse;
			public string Monnaies;

			public MsgFondCaisse() {}
			public MsgFondCaisse(decimal NewFondCaisse,decimal OldFondCaisse, string Monnaies) 
			{ 
				this.NewFondCaisse = NewFondCaisse;
				this.OldFondCaisse = OldFondCaisse;
				this.Monnaies = Monnaies;
			}

			public override string ToStringForHtml(IParamsValues UserParam)
			{
				// The culture's NumberFormat is cloned so that the symbol, separator and decimal
				// changes below stay local to this message and give a writable copy.
				NumberFormatInfo TEMP_CurrencyFormat = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();

				// With Monnaies "eur", the currency symbol becomes the literal text [(SYM EUR)],
				// placed where the culture's currency pattern puts its symbol.
				TEMP_CurrencyFormat.CurrencySymbol = string.Format("[(SYM {0})]", Monnaies.ToUpper());
				TEMP_CurrencyFormat.CurrencyGroupSeparator = "";
				// Decimal count comes from the user's settings. With TailleDecimal 2, the value
				// 1234.5 prints as 1234, the decimal separator and 50, with no group separator.
				TEMP_CurrencyFormat.CurrencyDecimalDigits = UserParam.Comportement.TailleDecimal;

				// An old value of zero is treated as a first definition. That format uses only
				// {1}, so the old amount passed as {0} is not shown.
				if (OldFondCaisse != 0)
					return LoadPack.StringFormat("Changement du fond de caisse de {0} vers {1}<br/>", OldFondCaisse.ToString("c", TEMP_CurrencyFormat), NewFondCaisse.ToString("c", TEMP_CurrencyFormat));
				else
					return LoadPack.StringFormat("fond de caisse d\u00e9fini \u00e0 : {1}<br/>", OldFondCaisse, NewFondCaisse.ToString("c", TEMP_CurrencyFormat));
			}
		}

		public class MsgDateVte : MsgHtml
		{
			public DateTime NewDate;
			public DateTime OldDate;

			public MsgDateVte() {}

			public MsgDateVte(DateTime NewDate,DateTime OldDate) 
			{ 
				this.NewDate = NewDate;
				this.OldDate = OldDate;
			}

			/// <summary>
			/// Only NewDate appears in the text; OldDate is kept in the serialized data.
			/// </summary>
			public override string ToStringForHtml(IParamsValues UserParam)
			{
				return LoadPack.StringFormat("La journ\u00e9e de vente est transf\u00e9r\u00e9e au : {0:d}<br/>", NewDate);
			}
		}

        public class MsgModeRevue : MsgHtml
        {
            public int NUR_Source = 0;
            public int NUR_Destination = 0;
            
            public MsgModeRevue() { }

            public MsgModeRevue(int NUR_Source, int NUR_Destination) 
            { 
                this.NUR_Destination = NUR_Destination;
                this.NUR_Source = NUR_Source;
            }

            /// <summary>
            /// Renders the source and destination NUR numbers as given to the constructor.
            /// </summary>
            public override string ToStringForHtml(IParamsValues UserParam)
            {
                return LoadPack.StringFormat("Recalage de la réplication sur l'envoi des opération du NUR {0} vers le NUR {1}<br/>", NUR_Source, NUR_Destination);
            }
        }

		public class MsgOrdre : MsgHtml
		{
			public string NewOrdre;
			public string OldOrdre;
			public string RaisonSociale;
			public string No_Societe;

			public MsgOrdre() {}

			/// <summary>
			/// RaisonSociale and No_Societe are not set here and must be assigned before rendering,
			/// since RaisonSociale appears in the text.
			/// </summary>
			public MsgOrdre(string NewOrdre,string OldOrdre) 
			{ 
				this.NewOrdre = NewOrdre;
				this.OldOrdre = OldOrdre;
			}

			public override string ToStringForHtml(IParamsValues UserParam)
			{
				// Each value goes through FormatString.Style before it is placed inside the
				// quotes.
				return LoadPack.StringFormat("Ancien ordre des ch\u00e8ques : \"{0}\", nouvel ordre des ch\u00e8ques \"{1}\" de la soci\u00e9t\u00e9 {2}", 
                    TemplateObjet.API.FormatString.Style(OldOrdre), TemplateObjet.API.FormatString.Style(NewOrdre), TemplateObjet.API.FormatString.Style(RaisonSociale));
			}
		}

		public class MsgRemiseBanque : MsgHtml
		{
			public decimal NewRemiseBanque;
			public decimal OldRemiseBanque;
			public string Monnaies;

			public MsgRemiseBanque() {}

			public MsgRemiseBanque(decimal NewRemiseBanque,decimal OldRemiseBanque, string Monnaies)
			{ 
				this.NewRemiseBanque = NewRemiseBanque;
				this.OldRemiseBanque = OldRemiseBanque;
                this.Monnaies = Monnaies;
			}

			public override string ToStringForHtml(IParamsValues UserParam)
			{
                // Unlike MsgFondCaisse and MsgEnAveugle, CurrencyDecimalDigits is not overridden
                // here, so amounts keep the current culture's decimal count.
                NumberFormatInfo TEMP_CurrencyFormat = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                
                TEMP_CurrencyFormat.CurrencySymbol = string.Format("[(SYM {0})]", Monnaies.ToUpper());
                TEMP_CurrencyFormat.CurrencyGroupSeparator = "";

				// Zero as the old amount gives the wording for a first definition, which shows
				// only the new amount.
				if (OldRemiseBanque != 0)
                    return LoadPack.StringFormat("Changement de la remise en banque de {0} vers {1}<br/>", OldRemiseBanque.ToString("c", TEMP_CurrencyFormat), NewRemiseBanque.ToString("c", TEMP_CurrencyFormat));
				else
                    return LoadPack.StringFormat("Remise en banque d\u00e9finie \u00e0 : {1}<br/>", OldRemiseBanque, NewRemiseBanque.ToString("c", TEMP_CurrencyFormat));
			}
		}

		public class MsgEnAveugle : MsgHtml
		{
			public decimal NewRemiseBanque;
			public decimal OldRemiseBanque;
			public string Reglement;
			public string Monnaies;

			public MsgEnAveugle() {}

			public MsgEnAveugle(decimal NewRemiseBanque,decimal OldRemiseBanque, string Reglement, string Monnaies)
			{ 
				this.NewRemiseBanque = NewRemiseBanque;
				this.OldRemiseBanque = OldRemiseBanque;
				this.Reglement = Reglement;
				this.Monnaies = Monnaies;
			}

			public override string ToStringForHtml(IParamsValues UserParam)
			{
				NumberFormatInfo TEMP_CurrencyFormat = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                
				TEMP_CurrencyFormat.CurrencySymbol = string.Format("[(SYM {0})]", Monnaies.ToUpper());
				TEMP_CurrencyFormat.CurrencyGroupSeparator = "";
				TEMP_CurrencyFormat.CurrencyDecimalDigits = UserParam.Comportement.TailleDecimal;

				// Placeholder {2} carries the styled Reglement name in both wordings. The
				// zero-old-value wording skips {0}.
				if (OldRemiseBanque != 0)
                    return LoadPack.StringFormat("Changement de la remise en banque du r\u00e8glement {2} de {0} vers {1}<br/>", OldRemiseBanque.ToString("c", TEMP_CurrencyFormat), NewRemiseBanque.ToString("c", TEMP_CurrencyFormat),TemplateObjet.API.FormatString.Style(Reglement));
				else
                    return LoadPack.StringFormat("Remise en banque du r\u00e8glement {2} d\u00e9finie \u00e0 : {1}<br/>", OldRemiseBanque, NewRemiseBanque.ToString("c", TEMP_CurrencyFormat), TemplateObjet.API.FormatString.Style(Reglement));
			}
		}

		public class MsgConnectSystem : MsgHtml
		{
			public string Host = "";
			public int Port = 0;
			public TokenKind TK = TokenKind.NoSync;
            public TokenKind UTK = TokenKind.NoSync;
			public string ConnectPoint = "";
			public int NUR = 0;

			public MsgConnectSystem() {}

			public MsgConnectSystem(string Host, int Port, TokenKind TK, TokenKind UTK, int NUR,string ConnectPoint)
			{ 
				this.Host = Host;
				this.Port = Port ;
				this.TK = TK; 
				this.UTK = UTK;
				this.ConnectPoint = ConnectPoint;
				this.NUR = NUR;
			}

			public override string ToStringForHtml(IParamsValues UserParam)
			{
				string Texte = LoadPack.StringFormat("Connexion au NUR {0} g\u00e9rant le magasin \u00ab{1}\u00bb, ", NUR, ConnectPoint); 
                // When the used token kind UTK matches TK, one kind is named; otherwise the text
                // says that UTK emulates TK.
                if (UTK == TK)
                    Texte += LoadPack.StringFormat("via le poste : {0}/{1} avec un jeton {2}", Host, Port, TK);
                else
                    Texte += LoadPack.StringFormat("via le poste : {0}/{1} en utilisant un jeton {2} pour \u00e9muler un jeton {3}", Host, Port, UTK, TK);

                return Texte;
			}
		}

		public class MsgErreurEnAveugle : MsgHtml
		{
			public int Cpt;

			public MsgErreurEnAveugle() {}
			public MsgErreurEnAveugle(int Cpt) 
			{ 
				this.Cpt = Cpt;
			}

			public override string ToStringForHtml(IParamsValues UserParam)
			{
				// Cpt is shown as is, and zero is rendered like any other count.
				return LoadPack.StringFormat("Nombre d'erreur de saisie de remise en banque : {0}", Cpt);
			}
		}

	}
}
