/*
 * Prints a receipt ticket that marks an article as defective. It has a bold heading, the free-text
 * message wrapped to the font-B width between dash separators, and the article code as text and as
 * a barcode. It ends with the ticket footer from TicketEpson.FinTicket and a paper cut. Print
 * takes the message and the code as the first two data items.
 */
using System;
using System.Data.OleDb;
using System.Resources;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

using LienSGBDM;
using LoadResources;

using TemplateObjet.ParamsControl;
using TemplateObjet.ParamsControl.TypeParametre;
using RepGestionBase;
using RepGestionBase.Replication;
using Port;
using sydaZo.GestionCdes;
using TemplateObjet.API;
using DalvaFen;
using TemplateObjet;
using RepClient;
using logger;

namespace ImpressionDirect.Edition
{
	public class EMessageDefectueux : CodePos, IEditPort
	{
		public EMessageDefectueux()
		{
		}
		public void Print(ProgressTraitment Traitment, params object[] donnees)
		{
			_Print((string)donnees[0], (string)donnees[1]);
		}
		public void _Print(string Message, string Code)
		{
			if (!IsPort())
				throw new logger.UEG_Exception(150994989, LoadResources.LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
			// Open is called before the try, so Close runs only once Open has returned.
			Open();
			try
			{
				Command(CodePos.InitPrint);
				CommandCodePage();
				Command(CodePos.SelectTicket);
				Command(CodePos.FontBNormal);

                if (ParamIDirect.OptionIDirect.Economique)
                    Command(CodePos.SautLigne);
                
				Command(CodePos.FontAGrasX2Y2);
				WriteLn(LoadResources.LoadPack.StringFormat("DEFECTUEUX"));
				Command(CodePos.FontBNormal);
				SeparateurZB();
				// StringSplitOptions.None keeps blank lines, and WriteMaxB prints nothing for
				// them. The closing separator is drawn only if some line had at least one
				// character, even if that line was only spaces.
				string[] Ligne = Message.Split(new string[] { Environment.NewLine }, StringSplitOptions.None);
				Boolean WriteMessageLigne = false;
				foreach (string s in Ligne)
				{
					WriteMaxB(s);
					if (s.Length > 0) WriteMessageLigne = true;
				}

				if (WriteMessageLigne)
				SeparateurZB();
				Command(CodePos.Centrer);
				WriteLn(LoadResources.LoadPack.StringFormat("Code de l'article : {0}", FormatString.FormatageCodeBarre(Code)));
				PrintCodeBarre(Code);
				SeparateurZB();
				Command(CodePos.SautLigne);
				OptionVente oVte = new OptionVente();
                // The store number comes from TicketEpson._InfoTicket when it is set, otherwise
                // from the replicator's current service.
                if (ImpressionDirect.Ticket.TicketEpson._InfoTicket.No_Magasin == "")
                {
                    oVte.No_Magasin = LienSGBDM.SGBDM.Replicateur.CurrentService.NoMagasin;
                }
                else
                { 
                    oVte.No_Magasin = ImpressionDirect.Ticket.TicketEpson._InfoTicket.No_Magasin;
                    }
				ImpressionDirect.Ticket.TicketEpson.FinTicket(this, oVte);
				CutTicket();
			}
			finally
			{
				Close();
			}
		}

		/// <summary>
		/// Wraps at the last space within PoliceB characters, or cuts at exactly PoliceB characters
		/// when there is no space. With PoliceB 10, "hello wonderful world" prints "hello" and
		/// "wonderful" in the loop, then "world" after it.
		/// </summary>
		private void WriteMaxB(string Libelle)
		{
			Libelle = Libelle.Trim();
			while (Libelle.Length > ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB)
			{
				int l = Math.Min(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB, Libelle.Length);
				int s = Libelle.LastIndexOf(" ", l, l);
				if (s < 0)
				{
					WriteLn(Libelle.Substring(0, l).Trim());
					Libelle = Libelle.Substring(l).Trim();
				}
				else
				{
					WriteLn(Libelle.Substring(0, s).Trim());
					Libelle = Libelle.Substring(s).Trim();
				}
			}
			if (Libelle.Trim().Length > 0) WriteLn(Libelle.Trim());
		}
		public void SeparateurZB()
		{
            // A line of dashes as long as the font-B ticket width.
            WriteLn("".PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB, '-'));
		}
	}
}
