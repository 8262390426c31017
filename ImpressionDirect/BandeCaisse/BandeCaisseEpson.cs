/*
 * Prints short receipts on the cash-register roll of an Epson-style printer through the CodePos
 * base: a sale summary with discounts, total and payments, and notices for drawer opening, cash
 * float changes and bank deposits. BCaisseEpson adds line helpers whose layouts come from the
 * font-B roll width in the options. Each printer class checks the port, unpacking its positional
 * donnees array first where it takes one. It then opens the port, sends init, code page, roll
 * selection and font B, and writes a dashed timestamp header and its own lines. Finally it
 * reselects the ticket station and closes the port in a finally block.
 */
using System;
using System.Collections.Generic;
using LoadResources;
using GestionBase;
using GestionBase.ClassWrite;
using logger;
using  Port;
using TemplateObjet.API;
using DalvaFen;

namespace ImpressionDirect.BandeCaisse
{
    /// <summary>
    /// Layout helpers shared by the roll printers; every width is derived from the font-B roll
    /// width W in the options.
    /// </summary>
    public abstract class BCaisseEpson : CodePos
    {
        public void DebutActionBandeB()
        {
            // Header line: two dashes, the current date and time, then dashes up to the roll
            // width; PadRight leaves a longer string unshortened.
            WriteLn(string.Format("--{0}", DateTime.Now).PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurBande.PoliceB, '-'));
        }

        public void  WriteDecaleBandeCaisseB(string libelle)
        {
            // Indented detail line: four spaces, then the text padded to the remaining width, so
            // the line spans the full roll width.
            WriteLn(string.Format("{0}{1}", "".PadRight(4),
                TemplateObjet.API.FormatString.PadRight(libelle, ParamIDirect.OptionIDirect.InformationEpson.LargeurBande.PoliceB - 4)));
        }

        public void WriteSommeBandeCaisseB(string libelle, decimal Montant)
        {
            // Amount line: the label in W-11 columns, a space, then the amount right-aligned in
            // 10. With W of 42, an amount of 12.5 gives 31 label columns, a space and '
            // 12.50', using the current culture's default decimals for f.
            WriteLn(string.Format("{0} {1}", TemplateObjet.API.FormatString.PadRight(libelle, ParamIDirect.OptionIDirect.InformationEpson.LargeurBande.PoliceB - 10-1),
                TemplateObjet.API.FormatString.PadLeft(string.Format("{0:f}", Montant), 10)));
        }

        public void BarTotalisationBandeCaisseB()
        {
            // Rule line: blanks up to the amount column, then ten dashes under the 10-column
            // amount, matching the WriteSommeBandeCaisseB layout.
            WriteLn(string.Format("{0} {1}", "".PadRight(ParamIDirect.OptionIDirect.InformationEpson.LargeurBande.PoliceB - 10 - 1),
                "".PadLeft(10, '-')));
        }
    }

    public class BandeCaisseEpson : BCaisseEpson, Port.IEditPort
    {
        public BandeCaisseEpson()
        {
        }    

        public void Print(TemplateObjet.ProgressTraitment Traitment, params object[] donnees)
        {
            // donnees must hold the sale at index 0 and the sale options at index 1; a wrong type
            // or a shorter array throws before anything is printed.
            _Print((TLigVte)donnees[0], (Port.OptionVente)donnees[1]);
        }

        private void _Print(TLigVte LigVte, Port.OptionVente OptionVente)
        {
            // The port is checked before the try, so Close is never reached for a port that was
            // not opened.
            if (!IsPort())
                throw new UEG_Exception(150994989, LoadResources.LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));

            try
            {
                Open();
                Command(InitPrint);
                CommandCodePage();
                Command(SelectBandeCaisse);
                Command(FontBNormal);

                // Dashed timestamp header, then the sale reference built from vendor code, store,
                // register, formatted debit number and short sale date.
                DebutActionBandeB();

                //Message
                WriteLn(LoadResources.LoadPack.StringFormat("V{4}M{0}C{1}D{3} {2:d}", OptionVente.Code_Magasin, OptionVente.Caisse, OptionVente.Date_Vte, DalvaFen.ProcedureFormatage.PCode(Parametre.CurrentUser.Params, Convert.ToInt64(LigVte.N_Debit)),LigVte.Vendeur.Code_Vendeur));

                Command(SautLigne);

                // Running total of the printed item lines, reduced by each discount or voucher
                // printed below; this is the value TOTAL shows.
                decimal SommeHt = 0;

                foreach (TDetVte dv in LigVte.DetVtes)
                {
                    // Quarantined item lines are neither printed nor counted.
                    if (dv.Quarantaine == TypeQuarantaine.Quarantaine)
                        continue;                    

                     // When quantity times unit price exceeds the line total, the line was
                     // reduced, and its label gets an S prefix.
                     if (dv.QT_Vte * dv.PV > dv.PVT)
                    {
                        WriteSommeBandeCaisseB(LoadResources.LoadPack.StringFormat("S{0}", ParamIDirect.ReturnLibelleArticle(dv)), dv.PVT);
                    }
                    else
                    {
                        WriteSommeBandeCaisseB(ParamIDirect.ReturnLibelleArticle(dv), dv.PVT);
                    }

                    // The price x quantity detail appears for reduced lines and for any quantity
                    // other than 1. For example, quantity 2, price 5.00 and total 8.00 prints the
                    // S-prefixed label with 8.00, then '5.00 x 2'.
                    if (dv.QT_Vte * dv.PV > dv.PVT || dv.QT_Vte != 1)
                    {
                        WriteDecaleBandeCaisseB(string.Format("{0:f} x {1}", dv.PV, dv.QT_Vte));
                    }
					
					SommeHt+=dv.PVT;  			
                }

                // Payment entries already printed as deductions; the payment loop below skips them
                // so none is listed twice.
                List<TModReg> votModReg = new List<TModReg>();

                // The three discount kinds are looked up one by one and printed in this order.
                // Each entry found that is DeQuarantaine is subtracted, shown as a negative amount
                // and recorded.
                TModReg tmr = LigVte.ModRegs.RechercherRemise(ComportementReglement.Remise);
                if (tmr != null && tmr.Quarantaine == TypeQuarantaine.DeQuarantaine)
                {
                    SommeHt-=tmr.Rg;

                    WriteSommeBandeCaisseB(TemplateObjet.API.FormatString.Style(tmr.Reglement.LibelleCourt), -tmr.Rg);                    
                    votModReg.Add(tmr);                    
                }

                tmr = LigVte.ModRegs.RechercherRemise(ComportementReglement.Remisefidelite);
                if (tmr != null && tmr.Quarantaine == TypeQuarantaine.DeQuarantaine)
                {
                    SommeHt -= tmr.Rg;

                    WriteSommeBandeCaisseB(TemplateObjet.API.FormatString.Style(tmr.Reglement.LibelleCourt), -tmr.Rg);                    
                    votModReg.Add(tmr);                    
                }

                tmr = LigVte.ModRegs.RechercherRemise(ComportementReglement.RemiseAuto);
                if (tmr != null && tmr.Quarantaine == TypeQuarantaine.DeQuarantaine)
                {
                    SommeHt -= tmr.Rg;

                    WriteSommeBandeCaisseB(TemplateObjet.API.FormatString.Style(tmr.Reglement.LibelleCourt), -tmr.Rg);                    
                    votModReg.Add(tmr);                    
                }

                // Gift vouchers count as deductions only when the option is on and its activation
                // date is on or before the sale date, both compared by day; otherwise they are
                // listed among the payments.
                if (Parametre.CurrentUser.Params.Comportement.RbRemise &&                    
                    Parametre.CurrentUser.Params.Comportement.DateDActivation.Date <= OptionVente.Date_Vte.Date)
                {
                    foreach (TModReg tmrTmp in LigVte.ModRegs)
                    {
                        // Masking with Type_Reglement keeps only the payment-type bits before
                        // comparing them with BonCadeaux.
                        if ((tmrTmp.Reglement.ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.BonCadeaux && tmrTmp.Quarantaine == TypeQuarantaine.DeQuarantaine)
                        {
                            SommeHt -= tmrTmp.Rg;

                            WriteSommeBandeCaisseB(TemplateObjet.API.FormatString.Style(tmrTmp.Reglement.LibelleCourt), -tmrTmp.Rg);                            
                            votModReg.Add(tmrTmp);                            
                        }
                    }
                }

                BarTotalisationBandeCaisseB();
                // Example: items totalling 30.00 and a 5.00 discount print -5.00, the rule, then
                // TOTAL 25.00.
                WriteSommeBandeCaisseB(LoadResources.LoadPack.Translate("TOTAL"), SommeHt);

                // Lists every entry that is not quarantined and not already printed as a
                // deduction; the deductions above required exactly DeQuarantaine, while here only
                // Quarantaine is excluded.
                foreach (TModReg tmr0 in LigVte.ModRegs)
                {
                    if (tmr0.Quarantaine == TypeQuarantaine.Quarantaine)
                        continue;

                    if (votModReg.IndexOf(tmr0) < 0)
                    {
                        WriteSommeBandeCaisseB(TemplateObjet.API.FormatString.Style(tmr0.Reglement.LibelleCourt), tmr0.Rg);

                        // A set Date flag adds the deferred date under the payment; an Avoir type
                        // adds the sale's own label.
                        if ((tmr0.Reglement.ComportementReglement & ComportementReglement.Date) != 0)
                        {
                            WriteDecaleBandeCaisseB(string.Format("{0:d}", tmr0.Date_Dif));
                        }

                        if ((tmr0.Reglement.ComportementReglement &
                            ComportementReglement.Type_Reglement) == ComportementReglement.Avoir)
                        {
                            WriteDecaleBandeCaisseB(LigVte.Libelle);
                        }
                    }
                }

                // The member identity line is printed only when a card with a member is attached
                // and the member reads successfully.
                if (LigVte.Carte != null && LigVte.Carte.Membre != null && LigVte.Carte.Membre.ReadOk())
                {
                    LMembre membre = LigVte.Carte.Membre;

                    string ligneIdMembre = membre.Ident.ToUpper() + " " +
                        ProcedureFormatage.PMembre(Parametre.CurrentUser.Params, membre.Nom, membre.Prenom);

                    WriteLn(ligneIdMembre.Trim());
                }

                Command(SautLigne);

                Command(SelectTicket);
            }
            finally
            {
                // Close runs even when a write throws.
                Close();
            }
        }
    }

    /// <summary>
    /// Drawer notice: ignores Traitment and donnees and prints only the header and one translated
    /// line.
    /// </summary>
    class MessageTiroirEpson : BCaisseEpson, Port.IEditPort
    {
        public MessageTiroirEpson()
        {
        }

        public void Print(TemplateObjet.ProgressTraitment Traitment, params object[] donnees)
        {
            if (!IsPort())
                throw new UEG_Exception(150994989, LoadResources.LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));

            try
            {
                Open();
                Command(InitPrint);
                CommandCodePage();
                Command(SelectBandeCaisse);
                Command(FontBNormal);

                DebutActionBandeB();
                
                WriteLn(LoadPack.Translate("Ouverture tiroir"));

                Command(SelectTicket);
            }
            finally
            {
                Close();
            }
        }
    }

    class MessageFondCaisseEpson : BCaisseEpson, Port.IEditPort
    {
        public MessageFondCaisseEpson()
        {
        }

        public void Print(TemplateObjet.ProgressTraitment Traitment, params object[] donnees)
        {
            // Expected order: new amount, previous amount, currency name, sale options.
            _Print((decimal)donnees[0], (decimal)donnees[1], (string)donnees[2], (OptionVente)donnees[3]);
        }

        private void _Print(decimal Montant, decimal Ancien, string Monnaies, OptionVente OptionVente)
        {
            if (!IsPort())
                throw new UEG_Exception(150994989, LoadResources.LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));

            try
            {
                Open();
                Command(InitPrint);
                CommandCodePage();
                Command(SelectBandeCaisse);
                Command(FontBNormal);

                DebutActionBandeB();

                //Message
                WriteLn(LoadResources.LoadPack.StringFormat("M{0}C{1} {2:d}", OptionVente.Code_Magasin, OptionVente.Caisse, OptionVente.Date_Vte));

                string message = "";
                // A previous amount of 0 is read as a first setting and prints only the new
                // amount. Any other value prints the change, with {2} as the old amount and {0} as
                // the new one.
                if (Ancien == 0)
                    message = LoadResources.LoadPack.StringFormat("Le fond de caisse en {1} est de : {0:f}", Montant, TemplateObjet.API.FormatString.Style(Monnaies));
                else
                    message = LoadResources.LoadPack.StringFormat("Changement du fond de caisse en {1} de {2:f} vers {0:f}", Montant, TemplateObjet.API.FormatString.Style(Monnaies), Ancien);

                // This overload receives the roll width along with the message, which can be
                // longer than one line.
                WriteLn(message, ParamIDirect.OptionIDirect.InformationEpson.LargeurBande.PoliceB);

                Command(SelectTicket);
            }
            finally
            {
                Close();
            }
        }
    }

    internal class MessageRemiseBanqueEpson : BCaisseEpson, Port.IEditPort
    {
        public MessageRemiseBanqueEpson()
        {
        }

        public void Print(TemplateObjet.ProgressTraitment Traitment, params object[] donnees)
        {
            // Same positional order as the cash float notice: new amount, previous amount,
            // currency name, sale options.
            _Print((decimal)donnees[0], (decimal)donnees[1], (string)donnees[2], (OptionVente)donnees[3]);
        }

        private void _Print(decimal Montant, decimal Ancien, string Monnaies, OptionVente OptionVente)
        {
            if (!IsPort())
                throw new UEG_Exception(150994989, LoadResources.LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));

            try
            {
                Open();
                Command(InitPrint);
                CommandCodePage();
                Command(SelectBandeCaisse);
                Command(FontBNormal);

                DebutActionBandeB();

                //Message
                WriteLn(LoadResources.LoadPack.StringFormat("M{0}C{1} {2:d}", OptionVente.Code_Magasin, OptionVente.Caisse, OptionVente.Date_Vte));

                string message = "";
                // As for the cash float, 0 means there is no previous amount; otherwise both old
                // and new amounts are printed.
                if (Ancien == 0)
                    message = LoadResources.LoadPack.StringFormat("La remise en banque en {1} est de : {0:f}", Montant, TemplateObjet.API.FormatString.Style(Monnaies));
                else
                    message = LoadResources.LoadPack.StringFormat("Changement de la remise en banque en {1} de {2:f} vers {0:f}", Montant, TemplateObjet.API.FormatString.Style(Monnaies), Ancien);

                WriteLn(message, ParamIDirect.OptionIDirect.InformationEpson.LargeurBande.PoliceB);

                Command(SelectTicket);
            }
            finally
            {
                Close();
            }
        }
    }

    public class MessageRBAveugle : BCaisseEpson, Port.IEditPort
    {
        public MessageRBAveugle()
        {
        }

        public void Print(TemplateObjet.ProgressTraitment Traitment, params object[] donnees)
        {
            // Five entries here: new amount, previous amount, payment type name, currency name,
            // sale options.
            _Print((decimal)donnees[0], (decimal)donnees[1], (string)donnees[2], (string)donnees[3], (OptionVente)donnees[4]);
        }

        private void _Print(decimal Montant, decimal Ancien, string reglement, string Monnaies, OptionVente OptionVente)
        {
            if (!IsPort())
                throw new UEG_Exception(150994989, LoadResources.LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));

            try
            {
                Open();
                Command(InitPrint);
                CommandCodePage();
                Command(SelectBandeCaisse);
                Command(FontBNormal);

                DebutActionBandeB();

                //Message
                WriteLn(LoadResources.LoadPack.StringFormat("M{0}C{1} {2:d}", OptionVente.Code_Magasin, OptionVente.Caisse, OptionVente.Date_Vte));

                string message = "";
                // The message names the payment type given in reglement rather than the currency;
                // 0 again means there is no previous amount.
                if (Ancien == 0)
                    message = LoadResources.LoadPack.StringFormat("La remise en banque du règlement {1} est de : {0:f}", Montant, TemplateObjet.API.FormatString.Style(reglement));
                else
                    message = LoadResources.LoadPack.StringFormat("Changement de la remise en banque du règlement {1} de {2:f} vers {0:f}", Montant, TemplateObjet.API.FormatString.Style(reglement), Ancien);

                WriteLn(message, ParamIDirect.OptionIDirect.InformationEpson.LargeurBande.PoliceB);

                Command(SelectTicket);
            }
            finally
            {
                Close();
            }
        }
    }
}
