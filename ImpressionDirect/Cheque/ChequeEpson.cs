/*
 * Prints a cheque amount, payee, city and date on the printer port from an OptionCheque passed as
 * the first data item. _Print checks the port and opens it, then builds a currency format with no
 * thousands separator. It then runs the horizontal line layout or the vertical page-mode layout,
 * depending on OptionIDirect.ChVertical, and closes the port in a finally block.
 */
using System;
using System.Globalization;
using System.Data.OleDb;
using System.Resources;
using System.Drawing.Printing;
using System.Windows.Forms;

using LienSGBDM;
using LoadResources;
using Parametre;
using static ImpressionDirect.ParamIDirect;
using GestionBase.ClassWrite;
using GestionBase.ClassWrite.StuctureTable;
using RepGestionBase;
using RepGestionBase.Replication;
using RepClient;
using Port;
using sydaZo.GestionCdes;


using TemplateObjet.API;
using TemplateObjet.ParamsControl;
using TemplateObjet;
using DalvaFen;
using logger;


namespace ImpressionDirect.Cheque
{
	public class ChequeEpson : CodePos, IEditPort
	{
		public ChequeEpson()
		{
		}
		public void Print(ProgressTraitment Traitment, params object[] donnees)
		{
			_Print((OptionCheque)donnees[0]);
		}

        /// <summary>
        /// Rebuilt on each _Print call before a layout runs, since both layouts format the amount
        /// with it.
        /// </summary>
        private NumberFormatInfo _NumberFormatInfo = null;

		private void _Print(OptionCheque OptionCheque)
		{
			if (!IsPort())
				throw new UEG_Exception(150994989, LoadResources.LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));
			// Open is inside the try, so Close in the finally runs on every exit, including when
			// Open or a print command throws.
			try
			{
				Open();

                // Cloned so that changing the separator and decimal count leaves the shared
                // culture as it was. With TailleDecimal 2, an amount of 1234.5 prints as 1234 plus
                // two decimals, with no group separator, between the asterisks.
                _NumberFormatInfo = (System.Globalization.NumberFormatInfo)LoadResources.LoadPack.CurrentCulture.NumberFormat.Clone();
                _NumberFormatInfo.CurrencyGroupSeparator = "";
                _NumberFormatInfo.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;

				if (OptionIDirect.ChVertical)
					vertical(OptionCheque);
				else
					horizontal(OptionCheque);
			}
			finally
			{
				Close();
			}
		}

		private void horizontal(OptionCheque OptionCheque)
		{
			Command(CodePos.InitPrint);
			CommandCodePage();
			Command(CodePos.SelectFacturette);

			Command(CodePos.RetourLigne, Convert.ToByte(OptionIDirect.ChRetourLigne));

			Command(CodePos.SautLigne);
			Command(CodePos.SautLigne);
			Command(CodePos.SautLigne);

			// On wider font-B receipts the right-aligned lines shift by the extra width: with
			// PoliceB 56, l is 16 and the pad width becomes 37 instead of 21.
			if (OptionIDirect.InformationEpson.LargeurFacturette.PoliceB > 40)
			{
				int l = (OptionIDirect.InformationEpson.LargeurFacturette.PoliceB - 40);
				Command(CodePos.FontANormalX2Y2);
				// The amount is printed twice: first in double-size font A, then in font B padded
				// to the right-aligned column.
				WriteLn(string.Format(_NumberFormatInfo, "*{0:c}*", OptionCheque.Montant));
				Command(CodePos.FontBNormal);
				WriteLn(FormatString.PadLeft(string.Format(_NumberFormatInfo, "*{0:c}*", OptionCheque.Montant), 21 + l));
				WriteLn(OptionCheque.OrdreCheque);
				WriteLn(FormatString.PadLeft(OptionCheque.Ville, 21 + l));
				WriteLn(FormatString.PadLeft(string.Format("{0:d}", OptionCheque.Date), 21 + l));
			}
			else
			{
				Command(CodePos.FontANormalX2Y2);
				WriteLn(string.Format(_NumberFormatInfo, "*{0:c}*", OptionCheque.Montant));
				Command(CodePos.FontBNormal);
				WriteLn(FormatString.PadLeft(string.Format(_NumberFormatInfo, "*{0:c}*", OptionCheque.Montant), 21));
				WriteLn(OptionCheque.OrdreCheque);
				WriteLn(FormatString.PadLeft(OptionCheque.Ville, 21));
				WriteLn(FormatString.PadLeft(string.Format("{0:d}", OptionCheque.Date), 21));
			}
			Command(CodePos.EjectPaper);
		}

		private void vertical(OptionCheque OptionCheque)
		{
			Command(CodePos.InitPrint);
			CommandCodePage();
			Command(CodePos.SelectFacturette);
			Command(CodePos.CommandFacturette);
			Command(CodePos.ModePage);
			// Page mode with this print area and direction 1 puts each value at the position held
			// in its OptionIDirect field instead of printing line by line.
			Command(CodePos.PrintEreaWidth, 100, 0, 0, 0, 177, 1, 0, 3);
			Command(CodePos.Direction, 1);
			Command(CodePos.FontANormal);
            Write(OptionIDirect.ChMontant2, string.Format(_NumberFormatInfo, "*{0:c}*", OptionCheque.Montant));
			Write(OptionIDirect.ChVille, OptionCheque.Ville);
			Write(OptionIDirect.ChOrdre, OptionCheque.OrdreCheque);
			Write(OptionIDirect.ChDate, string.Format("{0:d}", OptionCheque.Date));
			// The double-size amount is written last, so the fields written before it keep the
			// normal font A size.
			Command(CodePos.FontANormalX2Y2);
			Write(OptionIDirect.ChMontant1, string.Format(_NumberFormatInfo, "*{0:c}*", OptionCheque.Montant));
			Command(CodePos.EjectPaper);
			Command(CodePos.ModeStandard);
			Command(CodePos.EjectPaper);
		}
	}
}
