using System;
using GestionBase.ClassWrite;
using LoadResources;
using DalvaFen;
using logger;

namespace ImpressionDirect.Ticket
{
    /// <summary>
    /// Ticket d'une carte pré-payée vendue (TOptionPort.TicketCartePrePayer) : le titre, la vente (magasin, caisse,
    /// débit), la sorte de carte, sa valeur, son code en code barres, sa date de validité, puis le texte de la
    /// sorte de carte et la fin de ticket ; la carte, les lignes de la vente et ses options, dans cet ordre.
    /// </summary>
    public class TicketCartePrePayer : CodePos, Port.IEditPort
    {
        public void Print(TemplateObjet.ProgressTraitment Traitment, params object[] donnees)
        {
            _Print((TCP_Carte)donnees[0], (TLigVte)donnees[1], (Port.OptionVente)donnees[2]);
        }

        private void _Print(TCP_Carte Carte, TLigVte LigVte, Port.OptionVente OptionVente)
        {
            // Copie : le symbole de la vente ne change pas la culture partagée
            System.Globalization.NumberFormatInfo Format = (System.Globalization.NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
            if (OptionVente != null)
                Format.CurrencySymbol = OptionVente.SymboleMonnaies.Trim();
            Format.CurrencyGroupSeparator = "";
            Format.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;

            if (!IsPort())
                throw new UEG_Exception(150994989, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));

            try
            {
                Open();
                Command(InitPrint);
                CommandCodePage();
                Command(SelectTicket);
                Command(Centrer);
                Command(FontAGrasX2Y2);
                WriteLn(LoadPack.Translate("Carte pré-payée"));
                Command(FontANormal);
                Command(SautLigne);

                if (OptionVente != null)
                {
                    WriteLn(ProcedureFormatage.PMagasin(Parametre.CurrentUser.Params, OptionVente.Code_Magasin, OptionVente.NomMagasin, OptionVente.VilleMagasin, OptionVente.NomSociete));
                    WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "V{4}M{0}C{1}D{3} {2:d} {5:t}", OptionVente.Code_Magasin, OptionVente.Caisse, OptionVente.Date_Vte,
                        ProcedureFormatage.PCode(Parametre.CurrentUser.Params, OptionVente.N_Debit), OptionVente.Code_Vendeur, DateTime.Now));
                }
                Command(SautLigne);

                WriteLn(Carte.CP_Param.Libelle);
                Command(FontAGras);
                WriteLn(string.Format(Format, "{0:c}", Carte.Valeur));
                Command(FontANormal);
                PrintCodeBarre(Carte.CodeBarre.Code);
                WriteLn(Carte.CodeBarre.Code);
                if (Carte.Date_Validite != DateTime.MinValue)
                    WriteLn(LoadPack.StringLangFormat(LoadPack.CurrentCulture, "Valable jusqu'au {0:d}", Carte.Date_Validite));
                if (Carte.CP_Param.OptionCarte.TextCarte != "")
                {
                    Command(SautLigne);
                    WriteLn(Carte.CP_Param.OptionCarte.TextCarte);
                }

                Command(SautLigne);
                TicketEpson.FinTicket(this, OptionVente);
                CutTicket();
            }
            finally
            {
                Close();
            }
        }
    }
}
