/*
 * Prints a deferred-cheque slip on the ticket station. It starts with a title, then the store and
 * sale reference when sale options are given, or a centred timestamp otherwise. The cheque amount
 * with its deferred date, the shared ticket footer and a cut follow. _Print first builds a
 * currency format from a clone of the current culture, with the sale's symbol, no grouping and the
 * user's decimal count, and uses it for the amount line.
 */
using System;
using Port;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using GestionBase;
using GestionBase.ClassWrite;
using System.Drawing.Printing;
using LoadResources;
using DalvaFen;
using logger;

namespace ImpressionDirect.Ticket
{
    public class PBonCD : CodePos, Port.IEditPort
    {
        private System.Globalization.NumberFormatInfo _NumberFormatInfo;

        public PBonCD()
        {
        }
        
        public void Print(TemplateObjet.ProgressTraitment Traitment, params object[] donnees)
        {
            // Index 0 is the payment entry and index 1 the sale options, which may be null.
            _Print((TModReg)donnees[0], (Port.OptionVente)donnees[1]);
        }

        private void _Print(TModReg ModReg, Port.OptionVente OptionVente)
        {
            _NumberFormatInfo = (System.Globalization.NumberFormatInfo)LoadResources.LoadPack.CurrentCulture.NumberFormat.Clone();
            // Without sale options the culture's own currency symbol is kept.
            if (OptionVente != null)
                _NumberFormatInfo.CurrencySymbol = OptionVente.SymboleMonnaies.Trim();
            _NumberFormatInfo.CurrencyGroupSeparator = "";
            _NumberFormatInfo.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;

            if (!IsPort())
                throw new UEG_Exception(150994989, LoadResources.LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));

            try
            {
                Open();
                Command(InitPrint);
                CommandCodePage();
                Command(SelectTicket);
                Command(FontANormal);

                WriteLn(LoadPack.Translate("Bon de chèque différé"));

                Command(SautLigne);

                // The reference uses vendor, store, register, formatted debit number, sale date
                // and the current time.
                if (OptionVente != null)
                {
                    WriteLn(ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, OptionVente.Code_Magasin, OptionVente.NomMagasin, OptionVente.VilleMagasin, OptionVente.NomSociete));
                    WriteLn(LoadResources.LoadPack.StringLangFormat(LoadResources.LoadPack.CurrentCulture, "V{4}M{0}C{1}D{3} {2:d} {5:t}", OptionVente.Code_Magasin, OptionVente.Caisse, OptionVente.Date_Vte, ProcedureFormatage.PCode(Parametre.CurrentUser.Params, Convert.ToInt64(OptionVente.N_Debit)), OptionVente.Code_Vendeur, DateTime.Now));
                }
                else
                {
                    Command(Centrer);
                    WriteLn(LoadResources.LoadPack.StringLangFormat(LoadResources.LoadPack.CurrentCulture, "{0:d} {0:t}", DateTime.Now));
                }

                // The provider is a NumberFormatInfo, so only the amount uses it, while the {1:d}
                // date uses the thread's current culture. For example, 250 with two decimals
                // prints 250.00 with the symbol, then the short date.
                WriteLn(string.Format(_NumberFormatInfo, "{0:c} {1:d}", ModReg.Rg, ModReg.Date_Dif));
                            

                Command(SautLigne);
                // The footer helper receives this printer and the options, which may be null here.
                ImpressionDirect.Ticket.TicketEpson.FinTicket(this, OptionVente);

                CutTicket();
            }
            finally
            {
                Close();
            }
        }

    }
}
