/*
 * Prints a voucher (TBon), either as a receipt ticket or in page mode on the cheque printer.
 * _Print builds a currency format from the voucher's own symbol. It sends the voucher to
 * _Bon_Ticket when the options ask for a ticket or no cheque port is set, otherwise to _Bon_Cheque
 * with the orientation from OptionIDirect.ChVertical. The ticket path wraps its content in
 * TicketEpson's header and footer. After the cut, it sets bit 1 of Bon.Flag through the
 * replicator. The cheque path places each field through the Write overloads, which skip fields at
 * (0,0) or with empty text.
 */
using System;
using System.Globalization;
using System.Resources;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using LienSGBDM;
using LoadResources;
using Parametre;
using static ImpressionDirect.ParamIDirect;
using GestionBase.ClassWrite;
using RepGestionBase;
using RepGestionBase.Replication;
using Port;
using sydaZo.GestionCdes;
using TemplateObjet.ParamsControl;
using TemplateObjet.API;
using TemplateObjet;
using DalvaFen;
using RepClient;
using logger;
using TypeParametre = TemplateObjet.ParamsControl.TypeParametre;

namespace ImpressionDirect.Ticket
{
	public class PBon : CodePos , IEditPort
	{
		public PBon()
		{
		}
		public void Print(ProgressTraitment Traitment, params object[] donnees)
		{
			// donnees must hold, in order, a TBon, a TMembre, an OptionsBon and an OptionVente.
			// The member and the sale options may be null, as the later code checks.
			_Print(Traitment, (TBon)donnees[0], (TMembre)donnees[1], (TypeParametre.OptionsBon)donnees[2], (OptionVente)donnees[3]);
		}
		private void _Print(ProgressTraitment Traitment, TBon Bon, TMembre Membre, TypeParametre.OptionsBon OptionsBon, OptionVente OptionVente)
		{
            // This must run before either path, since both format Bon.Montant with it: the
            // voucher's trimmed currency symbol and no group separator.
            _NumberFormatInfo = (System.Globalization.NumberFormatInfo)LoadResources.LoadPack.CurrentCulture.NumberFormat.Clone();
            _NumberFormatInfo.CurrencySymbol = Bon.Monnaies.Symbole.Trim();
            _NumberFormatInfo.CurrencyGroupSeparator = "";
            _NumberFormatInfo.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;
			if (OptionsBon.Support == TypeParametre.OptionsBon.TSupport.Ticket || ParamIDirect.OptionIDirect.PortCheque == null)
				_Bon_Ticket(Traitment, Bon, Membre, OptionsBon, OptionVente);
			else if (ParamIDirect.OptionIDirect.ChVertical)
				_Bon_Cheque(Bon, Membre, OptionsBon, OptionVente, true);
			else
				_Bon_Cheque(Bon, Membre, OptionsBon, OptionVente, false);
		}
		private void _Bon_Ticket(ProgressTraitment Traitment, TBon Bon, TMembre Membre, TypeParametre.OptionsBon OptionsBon, OptionVente OptionVente)
		{
			string Ligne0;
			if (!IsPort())
				throw new UEG_Exception(150994989, LoadResources.LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
			try
			{
				Open();
				// When OptionVente is null, a new one holding only the replicator's store number
				// is kept in vOptionVente, so the same object reaches both DebutTicket and
				// FinTicket.
				OptionVente vOptionVente = null;
				if (OptionVente == null)
				{
					vOptionVente = new OptionVente();
					vOptionVente.No_Magasin = SGBDM.Replicateur.CurrentService.NoMagasin;
					TicketEpson.DebutTicket(this, vOptionVente);
				}
				else
					TicketEpson.DebutTicket(this, OptionVente);
				Command(CodePos.InitPrint);
				CommandCodePage();
				Command(CodePos.SelectTicket);
				Command(CodePos.FontBNormal);
				Command(CodePos.SautLigne);
				Command(CodePos.FontAGrasX2Y2);
				Command(CodePos.Centrer);
				if (OptionsBon.Titre.Trim() == "")
					WriteLn(EnumDescription.ReturnDescription(Bon.Type_Bon));
				else
					WriteLn(OptionsBon.Titre.Trim());
				Command(CodePos.FontBNormal);
				Command(CodePos.SautLigne);
				// With sale options, the line shows vendor, store code, register, formatted debit
				// number, sale date and the current time. Without them, only the current date and
				// time are printed.
				if (OptionVente != null)
				{
					Command(CodePos.Centrer);
					WriteLn(LoadResources.LoadPack.StringLangFormat(LoadResources.LoadPack.CurrentCulture, "V{4}M{0}C{1}D{3} {2:d} {5:t}",
						OptionVente.Code_Magasin, OptionVente.Caisse,
						OptionVente.Date_Vte, ProcedureFormatage.PCode(Parametre.CurrentUser.Params, Convert.ToInt64(OptionVente.N_Debit)),
						OptionVente.Code_Vendeur, DateTime.Now));
				}
				else
				{
					Command(CodePos.Centrer);
					WriteLn(LoadResources.LoadPack.StringLangFormat(LoadResources.LoadPack.CurrentCulture, "{0:d} {0:t}", DateTime.Now));
				}
				if (OptionsBon.TextDebutTicket.Length>0)
				{
					_printMessageB(OptionsBon.TextDebutTicket);
				}
				Command(CodePos.SautLigne);
				// Member details print only for a member that reads successfully. The client code
				// line also needs a first card with at least one code.
				if (Membre != null && Membre.ReadOk())
				{
					Ligne0 = Membre.Ident.ToUpper() + " " + ProcedureFormatage.PMembre(Parametre.CurrentUser.Params, Membre.Nom, Membre.Prenom);
					Command(CodePos.Centrer);
					Command(CodePos.FontAGras);
					WriteLn(Ligne0.Trim());
					Command(CodePos.FontBNormal);
					if (Membre.Cartes.Count > 0 && Membre.Cartes[0].CodeCartes.Count > 0)
					{
						Command(CodePos.Centrer);
						WriteLn(LoadResources.LoadPack.StringFormat("Code Client : {0}", FormatString.FormatageCodeBarre(Membre.Cartes[0].CodeCartes[0].Code.Code)));
					}
					Command(CodePos.SautLigne);
				}
				Command(CodePos.FontAGrasX2Y2);
				Command(CodePos.Centrer);
				WriteLn(string.Format(_NumberFormatInfo, "{0:c}", Bon.Montant));
				Command(CodePos.FontBNormal);
				Command(CodePos.SautLigne);
				// A validity date of DateTime.MinValue leaves the validity line out.
				if (Bon.Date_Validite != DateTime.MinValue)
				{
					Command(CodePos.Centrer);
					WriteLn(LoadResources.LoadPack.StringFormat("Valable du {0:d} au {1:d}", Bon.Date_Emis, Bon.Date_Validite));
				}
				Command(CodePos.Centrer);
				WriteLn(LoadResources.LoadPack.StringFormat("Code de retour : {0}", FormatString.FormatageCodeBarre(Bon.Code.Code)));
				PrintCodeBarre(Bon.Code.Code);
				// The header's initialisation sequence is sent again after the barcode, before the
				// order code and the closing text.
				Command(CodePos.InitPrint);
				CommandCodePage();
				Command(CodePos.SelectTicket);

				// Null, empty and the literal %nil% all count as no linked order. Order types not
				// listed in the switch leave s empty, which prints a blank line.
				if (Bon.No_Si_EntCdeCli != null && Bon.No_Si_EntCdeCli != "" && Bon.No_Si_EntCdeCli != "%nil%")
				{
					CommandeClient CommandeClient = CommandeClient.CreateFromNoCdeClient(Traitment, SGBDM.ListeConnexions, Parametre.CurrentUser.Params, Bon.No_Si_EntCdeCli);
					string s = "";
					switch (CommandeClient.CdeClient)
					{
						case TypeCdeClient.Devis: s = LoadResources.LoadPack.Translate("Code de devis : {0}"); break;
						case TypeCdeClient.Reservation: s = LoadResources.LoadPack.Translate("Code de réservation : {0}"); break;
						case TypeCdeClient.Commande:
						case TypeCdeClient.Expedition: s = LoadResources.LoadPack.Translate("Code de commande : {0}"); break;
					}
					WriteLn(string.Format(s, CommandeClient.CodeCdeFormated));
				}

				if (OptionsBon.TextFinTicket.Length > 0)
				{
					_printMessageB(OptionsBon.TextFinTicket);
				}

				Command(CodePos.SautLigne);
				if (OptionVente == null)
					TicketEpson.FinTicket(this, vOptionVente);
				else
					TicketEpson.FinTicket(this, OptionVente);
				CutTicket();
				// Runs after the cut, and only when bit 1 of Flag is clear. It sets the bit and
				// sends the voucher write to the replicator. A non-OK answer throws RepException
				// even though the ticket is already printed. A voucher whose bit is already set
				// skips this step.
				if ((Bon.Flag & 1) == 0)
				{
					Bon.Flag |= 1;
					Instructions instruction = Bon.InstructionWrite();
					RepMessage Retour = SGBDM.SendToReplicateur(Source, instruction);
					if (Retour.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
						throw new RepException(Retour);
				}
			}
			finally
			{
				Close();
			}
		}

		private void _printMessageB(string message)
		{
			// Splits on '\n' only and centres each line on its own.
			string[] pMessages = message.Split('\n');
			foreach (string pMessage in pMessages)
			{
				Command(CodePos.Centrer);
				WriteLn(pMessage);
			}
		}

		private void _Bon_Cheque(TBon Bon, TMembre Membre, TypeParametre.OptionsBon OptionsBon, OptionVente OptionVente, bool Vertical)
		{
			string Ligne0;
			if (!IsPort())
				throw new UEG_Exception(150994989, LoadResources.LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
			try
			{
				Open();
				Command(CodePos.InitPrint);
				CommandCodePage();
				Command(CodePos.SelectFacturette);
				Command(CodePos.CommandFacturette);
				Command(CodePos.ModePage);
				if (Vertical)
				{
					Command(CodePos.PrintEreaWidth, 100, 0, 0, 0, 177, 1, 0, 3);
					Command(CodePos.Direction, 1);
				}
				else
				{
					Command(CodePos.PrintEreaWidth, 0, 0, 100, 0, 0, 3, 177, 1);
					Command(CodePos.Direction, 0);
				}
				// The barcode data is the voucher code, trimmed and left-padded with zeros to 13
				// characters, followed by the first character of CodePos.FinChaine. Code 12345
				// gives 0000000012345 and then that character. CodePos.CodeBarres is sent first
				// through the private Write.
				Write(OptionIDirect.BCCodeBarreCheque, Bon.Code.Code.Trim().PadLeft(13, '0') + CodePos.FinChaine[0], CodePos.CodeBarres);
				Write(OptionIDirect.BCCodeCheque, Bon.Code.Code);
				// Unlike the ticket path, there is no ReadOk check here; the client fields need
				// only a first card with a code.
				if (Membre != null && Membre.Cartes.Count > 0 && Membre.Cartes[0].CodeCartes.Count > 0)
				{
					Ligne0 = Membre.Ident.ToUpper() + " " + ProcedureFormatage.PMembre(Parametre.CurrentUser.Params, Membre.Nom, Membre.Prenom);
					Write(OptionIDirect.BCClient, Ligne0.Trim());
					Write(OptionIDirect.BCCodeClient, Membre.Cartes[0].CodeCartes[0].Code.Code);
					Write(OptionIDirect.BCCodeBarreClient, Membre.Cartes[0].CodeCartes[0].Code.Code.Trim().PadLeft(13, '0') + CodePos.FinChaine[0], CodePos.CodeBarres);
				}
				Write(OptionIDirect.BCDateCreation, string.Format("{0:d}", Bon.Date_Emis));
				Write(OptionIDirect.BCDateValidite, string.Format("{0:d}", Bon.Date_Validite));
				Write(OptionIDirect.BCMontantB, string.Format(_NumberFormatInfo, "*{0:c} *", Bon.Montant));
				// Store name and city are written only when sale options are given, and the city
				// goes to two positions.
				if (OptionVente != null)
				{
					Write(OptionIDirect.BCMagasin,
						OptionVente.NomMagasin);
					Write(OptionIDirect.BCVille1, FormatString.StylePrenom(OptionVente.VilleMagasin));
					Write(OptionIDirect.BCVille2, FormatString.StylePrenom(OptionVente.VilleMagasin));
				}
				Command(CodePos.FontAGrasX2Y2);
				Write(OptionIDirect.BCMontantA, string.Format(_NumberFormatInfo, "*{0:c} *", Bon.Montant));
				Command(CodePos.FontBNormal);
				Command(CodePos.EjectPaper);
				Command(CodePos.ModeStandard);
				Command(CodePos.EjectPaper);
			}
			finally
			{
				Close();
			}
		}

		private NumberFormatInfo _NumberFormatInfo;

		/// <summary>
		/// Fields whose position is (0,0) or whose text is empty are not printed, so positions left
		/// at (0,0) in OptionIDirect are skipped. Two-argument Write calls in this class resolve
		/// here rather than to the params overload.
		/// </summary>
		public override void Write(System.Drawing.Point p, string donnee)
		{
			if ((p.X != 0 || p.Y != 0) && donnee != "")
				base.Write(p, donnee);
		}
		/// <summary>
		/// Each extra argument is cast to object[] and sent as a command only when the field itself
		/// prints, so a barcode command is never sent for a skipped field.
		/// </summary>
		private void Write(System.Drawing.Point p, string donnee, params object[] Commands)
		{
            if ((p.X != 0 || p.Y != 0) && donnee != "")
            {
                foreach (object[] c in Commands)
                    Command(c);
                base.Write(p, donnee);
            }
		}
	}
}
