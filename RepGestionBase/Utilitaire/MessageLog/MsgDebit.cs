/*
 * Builds an HTML fragment that describes one debit for a message log. The fragment has a header
 * chosen from the debit's flags, then a block with the profile, cashier, loyalty card and client,
 * then up to four sections: sold items, payments, items removed during entry and payments removed
 * during entry. Callers set the public fields and add entries to the four lists through their
 * getters, then call ToStringForHtml, whose user parameters supply the number of decimal digits
 * and the formatting helpers. Amounts are formatted with writable copies of LoadPack's culture
 * number format. In those copies the currency symbol is replaced by a bracketed token and the
 * group separator is removed. A section whose list is empty produces no heading and no blockquote.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

using LoadResources;
using DalvaFen;
using TemplateObjet.ParamsControl;

namespace RepGestionBase.Utilitaire.MessageLog
{
    /// <summary>
    /// Holds the data for one debit message and renders it through the ToStringForHtml override
    /// inherited from MsgHtml; the nested classes carry the line, payment and voucher details that
    /// the lists hold.
    /// </summary>
    public class MsgDebit : MsgHtml
    {
        /// <summary>
        /// Numéro du débit générant ce message
        /// </summary>
        public long N_Debit = 0;
        /// <summary>
        /// Normalement rempli que pour les cartes de fidélité
        /// </summary>
        public string Nom = "";
        /// <summary>
        /// Normalement rempli que pour les cartes de fidélité
        /// </summary>
        public string Prenom = "";
        /// <summary>
        /// Normalement rempli que pour les cartes de fidélité
        /// </summary>
        public string Code = "";
        /// <summary>
        /// Caissier générant ce message
        /// </summary>
        public int Caissier = -1;
        /// <summary>
        /// Magasin concerné par l'ajout de cet envoi (information utilisée pour calculer le symbole)
        /// </summary>
        public int Code_Magasin = -1;
        /// <summary>
        /// True dans le cas d'un débit enregistré en débit attente
        /// </summary>
        public bool DebitEnAttente = false;
        /// <summary>
        /// True dans le cas d'une annulation d'un débit
        /// </summary>
        public bool Annulation = false;
        /// <summary>
        /// True dans le cas d'une modification d'un débit.
        /// </summary>
        public bool ModificationDebit = false;
        /// <summary>
        /// True dans le cas d'une annulation de type A.vant T.raitement
        /// </summary>
        public bool AT = false;

        /// <summary>
        /// Profile of the whole debit; when empty, no current-profile line is written, and each
        /// line or payment whose own non-empty profile differs from this one gets a "profile used"
        /// suffix.
        /// </summary>
        public string No_Profil = "";

        /// <summary>
        /// The list objects are created once and exposed through getter-only properties, so callers
        /// fill them with Add rather than replacing them.
        /// </summary>
        private List<MsgReg> _MsgRegs = new List<MsgReg>();
        public List<MsgReg> MsgRegs
        {
            get { return _MsgRegs; }
        }

        /// <summary>
        /// Sold lines, rendered in list order under the sold-items heading.
        /// </summary>
        private List<MsgDetVte> _MsgDetVtes = new List<MsgDetVte>();
        public List<MsgDetVte> MsgDetVtes
        {
            get { return _MsgDetVtes; }
        }

        /// <summary>
        /// Payments removed during entry; they are rendered after the removed items, with the same
        /// layout as normal payments.
        /// </summary>
        private List<MsgReg> _SupMsgRegs = new List<MsgReg>();
        public List<MsgReg> SupMsgRegs
        {
            get { return _SupMsgRegs; }
        }

        /// <summary>
        /// Lines removed during entry; they are rendered with the same format as sold lines but
        /// under their own heading.
        /// </summary>
        private List<MsgDetVte> _SupMsgDetVtes = new List<MsgDetVte>();
        public List<MsgDetVte> SupMsgDetVtes
        {
            get { return _SupMsgDetVtes; }
        }

        /// <summary>
        /// Appends each part to one StringBuilder in a fixed order: header, info block, sold items,
        /// payments, removed items, removed payments. Every section is self-contained, so
        /// reordering whole sections is harmless, but an opening blockquote must keep its matching
        /// closing tag.
        /// </summary>
        public override string ToStringForHtml(IParamsValues UserParam)
        {
            StringBuilder str = new StringBuilder();
            NumberFormatInfo NFI;
            NumberFormatInfo NFIMonnaie;

            // Header priority is ModificationDebit, then Annulation, then DebitEnAttente, then AT.
            // For example, Annulation and AT both true gives only "Annulation du débit : number".
            // Under a modification, a second line without a number reports a cancellation or a
            // pending state.
            if (ModificationDebit)
            {
                str.AppendLine(LoadPack.StringFormat("<b>Modification du débit</b> : {0}<br/>", ProcedureFormatage.PCode(UserParam, N_Debit)));
                if (Annulation)
                    str.AppendLine(LoadPack.StringFormat("<b>Annulation du débit</b><br/>"));
                else if (DebitEnAttente)
                    str.AppendLine(LoadPack.StringFormat("<b>Débit en attente numéro</b><br/>"));
            }
            else if (Annulation)
                str.AppendLine(LoadPack.StringFormat("<b>Annulation du débit</b> : {0}<br/>", ProcedureFormatage.PCode(UserParam, N_Debit)));
            else if (DebitEnAttente)
                str.AppendLine(LoadPack.StringFormat("<b>Débit en attente numéro</b> : {0}<br/>", ProcedureFormatage.PCode(UserParam, N_Debit)));
            else if (AT)
                str.AppendLine(LoadPack.StringFormat("<b>Annulation du débit avant l'enregistrement(AT)</b><br/>"));
            else
                str.AppendLine(LoadPack.StringFormat("<b>Débit numéro</b> : {0}<br/>", ProcedureFormatage.PCode(UserParam, N_Debit)));

            str.AppendLine("<blockquote>");
            // An empty No_Profil suppresses this line; the cashier line below is always written,
            // even with the default -1.
            if (No_Profil != "")
                str.AppendLine(LoadPack.StringFormat("<i>Profil courant</i> : [(PROFIL {0})]<br/>", No_Profil));
            str.AppendLine(LoadPack.StringFormat("<i>Caissier</i> : [(VEN {0})]<br/>", Caissier));
            // "%nil%" is treated exactly like an empty code, so no card line is written.
            if (Code != "" && Code != "%nil%")
                str.AppendLine(LoadPack.StringFormat("<i>Carte de fidélisation Numéro</i> : {0}<br/>", TemplateObjet.API.FormatString.FormatageCodeBarre(Code)));

            // One non-empty name part is enough for the client line; PMembre receives both parts.
            if (Nom != "" || Prenom != "")
                str.AppendLine(LoadPack.StringFormat("<i>Client</i> : {0}<br/>", ProcedureFormatage.PMembre(UserParam, Nom, Prenom)));
            str.AppendLine("</blockquote>");

            // Clone gives a writable copy, so setting the symbol, separator and digits does not
            // touch the shared culture. With TailleDecimal 2, an amount of 1234.5 prints as 1234
            // and 50, joined by the culture's decimal separator, with no thousands separator. The
            // token takes the place of the symbol in the culture's currency pattern.
            NFI = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
            NFI.CurrencySymbol = String.Format("[(SYM {0}-1)]", Code_Magasin);
            NFI.CurrencyGroupSeparator = "";
            NFI.CurrencyDecimalDigits = UserParam.Comportement.TailleDecimal;
            // Fait makes the heading and the opening blockquote appear only before the first item,
            // and the closing tag only when something was opened.
            bool Fait = false;
            foreach (var DetVte in _MsgDetVtes)
            {
                if (!Fait)
                {
                    str.AppendLine(LoadPack.Translate("<b>Articles vendus</b> :<br/>"));
                    Fait = true;
                    str.AppendLine("<blockquote>");
                }
                string ProfilCourant = "";
                // The suffix is added only when the line names a profile that is different from
                // the debit's profile.
                if (DetVte.No_Profil != "" && DetVte.No_Profil != No_Profil)
                    ProfilCourant = LoadPack.StringFormat(" (<i>Profil utilisé</i> : [(PROFIL {0})])", DetVte.No_Profil);

                // A line without a barcode shows its RFS token; otherwise it shows the formatted
                // barcode. For Qte 2, PVU 3.5 and PVT 7 with two digits, the text reads "2 * 3,50…
                // => 7,00…" in a comma-decimal culture. PVT is printed as stored and is not
                // recomputed from Qte and PVU.
                if (DetVte.Code == "" || DetVte.Code == "%nil%")
                    str.AppendLine(string.Format(NFI, "<i>[(VEN {4})]</i> [(RFS {0})] : {1} * {2:c} => {3:c}{5}<br/>", DetVte.RFS, DetVte.Qte, DetVte.PVU, DetVte.PVT, DetVte.CodeVendeur, ProfilCourant));
                else
                    str.AppendLine(string.Format(NFI, "<i>[(VEN {4})]</i> [{0}] : {1} * {2:c} => {3:c}{5}<br/>", TemplateObjet.API.FormatString.FormatageCodeBarre(DetVte.Code), DetVte.Qte, DetVte.PVU, DetVte.PVT, DetVte.CodeVendeur, ProfilCourant));

            }
            if (Fait)
                str.AppendLine("</blockquote>");

            Fait = false;
            foreach (var Reg in _MsgRegs)
            {
                // Each payment starts from a fresh copy with the store symbol and TailleDecimal
                // digits, because the voucher blocks below reassign NFI.
                NFI = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                NFI.CurrencySymbol = String.Format("[(SYM {0}-1)]", Code_Magasin);
                NFI.CurrencyGroupSeparator = "";
                NFI.CurrencyDecimalDigits = UserParam.Comportement.TailleDecimal;
                if (!Fait)
                {
                    str.AppendLine(LoadPack.Translate("<b>Règlements</b> :<br/>"));
                    str.AppendLine("<blockquote>");
                    Fait = true;
                }
                string ProfilCourant = "";
                if (Reg.No_Profil != "" && Reg.No_Profil != No_Profil)
                    ProfilCourant = LoadPack.StringFormat(" (<i>Profil utilisé</i> : [(PROFIL {0})])", Reg.No_Profil);

                string TypeReg = ""; ;
                string Monnaie = "";
                // When SDMonnaies is set, the payment type token carries the store code and the
                // foreign amount uses the store's "-2" symbol token. This branch wins even if
                // Devise is also set. NFIMonnaie keeps the culture's own decimal digits, not
                // TailleDecimal.
                if ((Reg.ComportementReglement & ComportementReglement.SDMonnaies) != 0)
                {
                    TypeReg = String.Format("[(REG {0}-{1})]", Reg.Type_Reg.ToUpper(), Code_Magasin);
                    NFIMonnaie = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                    NFIMonnaie.CurrencySymbol = String.Format("[(SYM {0}-2)]", Code_Magasin);
                    NFIMonnaie.CurrencyGroupSeparator = "";
                    Monnaie = string.Format(NFIMonnaie, "{0:c}", Reg.ValeurDevise);
                }
                else
                {
                    // Without SDMonnaies, a foreign amount is shown only when the Devise flag is
                    // set, using Monnaies as the symbol; with neither flag, Monnaie stays empty.
                    TypeReg = String.Format("[(REG {0})]", Reg.Type_Reg.ToUpper());
                    if ((Reg.ComportementReglement & ComportementReglement.Devise) != 0)
                    {
                        NFIMonnaie = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                        NFIMonnaie.CurrencySymbol = String.Format("[(SYM {0})]", Reg.Monnaies.ToUpper());
                        NFIMonnaie.CurrencyGroupSeparator = "";
                        Monnaie = string.Format(NFIMonnaie, "{0:c}", Reg.ValeurDevise);
                    }
                }
                // The deferred date is formatted with the calling thread's current culture,
                // because no provider is passed here, unlike the amounts.
                if ((Reg.ComportementReglement & ComportementReglement.Date) != 0)
                    Monnaie += string.Format(" {0:d}", Reg.Date_Dif);
                // The output order is type token, payment amount in store currency, then the
                // optional foreign amount or date, then the profile suffix.
                str.AppendLine(string.Format(NFI, "{0} {2:c} {1}{3}<br/>", TypeReg, Monnaie, Reg.Rg, ProfilCourant));

                // A voucher issued by this payment is nested in its own blockquote. The validity
                // date is printed only when it is not DateTime.MinValue. The template is
                // translated before the values are inserted.
                if (Reg.MsgBonEmit != null)
                {
                    str.AppendLine("<blockquote>");
                    NFI = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                    NFI.CurrencySymbol = String.Format("[(SYM {0}-1)]", Code_Magasin);
                    NFI.CurrencyGroupSeparator = "";
                    NFI.CurrencyDecimalDigits = UserParam.Comportement.TailleDecimal;
                    if (Reg.MsgBonEmit.Date_Validite != DateTime.MinValue)
                        str.AppendLine(string.Format(NFI, LoadPack.Translate("Création du bon <b>[{0}]</b> de {1:c} valable jusqu'au {2:d}<br/>"), TemplateObjet.API.FormatString.FormatageCodeBarre(Reg.MsgBonEmit.Code.Trim()), Reg.MsgBonEmit.Montant, Reg.MsgBonEmit.Date_Validite));
                    else
                        str.AppendLine(string.Format(NFI, LoadPack.Translate("Création du  <b>[{0}]</b> de {1:c}<br/>"), TemplateObjet.API.FormatString.FormatageCodeBarre(Reg.MsgBonEmit.Code.Trim()), Reg.MsgBonEmit.Montant, Reg.MsgBonEmit.Date_Validite));
                    str.AppendLine("</blockquote>");
                }
                // A returned voucher is rendered in the same way as an issued one, with a "Retour"
                // label.
                if (Reg.MsgBonRetour != null)
                {
                    str.AppendLine("<blockquote>");
                    NFI = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                    NFI.CurrencySymbol = String.Format("[(SYM {0}-1)]", Code_Magasin);
                    NFI.CurrencyGroupSeparator = "";
                    NFI.CurrencyDecimalDigits = UserParam.Comportement.TailleDecimal;
                    if (Reg.MsgBonRetour.Date_Validite != DateTime.MinValue)
                        str.AppendLine(string.Format(NFI, LoadPack.Translate("Retour du bon <b>[{0}]</b> de {1:c} valable jusqu'au {2:d}<br/>"), TemplateObjet.API.FormatString.FormatageCodeBarre(Reg.MsgBonRetour.Code.Trim()), Reg.MsgBonRetour.Montant, Reg.MsgBonRetour.Date_Validite));
                    else
                        str.AppendLine(string.Format(NFI, LoadPack.Translate("Retour du bon <b>[{0}]</b> de {1:c}<br/>"), TemplateObjet.API.FormatString.FormatageCodeBarre(Reg.MsgBonRetour.Code.Trim()), Reg.MsgBonRetour.Montant, Reg.MsgBonRetour.Date_Validite));
                    str.AppendLine("</blockquote>");
                }
            }
            // Closes the payments blockquote only if at least one payment opened it.
            if (Fait)
                str.AppendLine("</blockquote>");

            // Rebuilt here because the payments loop may have left NFI set by a voucher block;
            // removed items need the store symbol and TailleDecimal digits.
            NFI = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
            NFI.CurrencySymbol = String.Format("[(SYM {0}-1)]", Code_Magasin);
            NFI.CurrencyGroupSeparator = "";
            NFI.CurrencyDecimalDigits = UserParam.Comportement.TailleDecimal;
            Fait = false;
            // Mirrors the sold-items loop, including the barcode or RFS choice and the profile
            // suffix.
            foreach (var DetVte in _SupMsgDetVtes)
            {
                if (!Fait)
                {
                    str.AppendLine(LoadPack.Translate("<b>Articles supprimés pendant la saisie</b> :<br/>"));
                    Fait = true;
                    str.AppendLine("<blockquote>");
                }
                string ProfilCourant = "";
                if (DetVte.No_Profil != "" && DetVte.No_Profil != No_Profil)
                    ProfilCourant = LoadPack.StringFormat(" (<i>Profil utilisé</i> : [(PROFIL {0})])", DetVte.No_Profil);
                if (DetVte.Code == "" || DetVte.Code == "%nil%")
                    str.AppendLine(string.Format(NFI, "<i>[(VEN {4})]</i> [(RFS {0})] : {1} * {2:c} => {3:c}{5}<br/>", DetVte.RFS, DetVte.Qte, DetVte.PVU, DetVte.PVT, DetVte.CodeVendeur, ProfilCourant));
                else
                    str.AppendLine(string.Format(NFI, "<i>[(VEN {4})]</i> [{0}] : {1} * {2:c} => {3:c}{5}<br/>", TemplateObjet.API.FormatString.FormatageCodeBarre(DetVte.Code), DetVte.Qte, DetVte.PVU, DetVte.PVT, DetVte.CodeVendeur, ProfilCourant));

            }
            if (Fait)
                str.AppendLine("</blockquote>");

            Fait = false;
            // Mirrors the payments loop, with the same flag handling and voucher blocks, under the
            // removed-payments heading.
            foreach (var Reg in SupMsgRegs)
            {
                NFI = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                NFI.CurrencySymbol = String.Format("[(SYM {0}-1)]", Code_Magasin);
                NFI.CurrencyGroupSeparator = "";
                NFI.CurrencyDecimalDigits = UserParam.Comportement.TailleDecimal;
                if (!Fait)
                {
                    str.AppendLine(LoadPack.Translate("<b>Règlements supprimés pendant la saisie</b> :<br/>"));
                    str.AppendLine("<blockquote>");
                    Fait = true;
                }
                string ProfilCourant = "";
                if (Reg.No_Profil != "" && Reg.No_Profil != No_Profil)
                    ProfilCourant = LoadPack.StringFormat(" (<i>Profil utilisé</i> : [(PROFIL {0})])", Reg.No_Profil);

                string TypeReg = ""; ;
                string Monnaie = "";
                if ((Reg.ComportementReglement & ComportementReglement.SDMonnaies) != 0)
                {
                    TypeReg = String.Format("[(REG {0}-{1})]", Reg.Type_Reg.ToUpper(), Code_Magasin);
                    NFIMonnaie = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                    NFIMonnaie.CurrencySymbol = String.Format("[(SYM {0}-2)]", Code_Magasin);
                    NFIMonnaie.CurrencyGroupSeparator = "";
                    Monnaie = string.Format(NFIMonnaie, "{0:c}", Reg.ValeurDevise);
                }
                else
                {
                    TypeReg = String.Format("[(REG {0})]", Reg.Type_Reg.ToUpper());
                    if ((Reg.ComportementReglement & ComportementReglement.Devise) != 0)
                    {
                        NFIMonnaie = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                        NFIMonnaie.CurrencySymbol = String.Format("[(SYM {0})]", Reg.Monnaies.ToUpper());
                        NFIMonnaie.CurrencyGroupSeparator = "";
                        Monnaie = string.Format(NFIMonnaie, "{0:c}", Reg.ValeurDevise);
                    }
                }
                if ((Reg.ComportementReglement & ComportementReglement.Date) != 0)
                    Monnaie += string.Format(" {0:d}", Reg.Date_Dif);
                str.AppendLine(string.Format(NFI, "{0} {2:c} {1}{3}<br/>", TypeReg, Monnaie, Reg.Rg, ProfilCourant));

                if (Reg.MsgBonEmit != null)
                {
                    str.AppendLine("<blockquote>");
                    NFI = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                    NFI.CurrencySymbol = String.Format("[(SYM {0}-1)]", Code_Magasin);
                    NFI.CurrencyGroupSeparator = "";
                    NFI.CurrencyDecimalDigits = UserParam.Comportement.TailleDecimal;
                    if (Reg.MsgBonEmit.Date_Validite != DateTime.MinValue)
                        str.AppendLine(string.Format(NFI, LoadPack.Translate("Création du bon <b>[{0}]</b> de {1:c} valable jusqu'au {2:d}<br/>"), TemplateObjet.API.FormatString.FormatageCodeBarre(Reg.MsgBonEmit.Code.Trim()), Reg.MsgBonEmit.Montant, Reg.MsgBonEmit.Date_Validite));
                    else
                        str.AppendLine(string.Format(NFI, LoadPack.Translate("Création du  <b>[{0}]</b> de {1:c}<br/>"), TemplateObjet.API.FormatString.FormatageCodeBarre(Reg.MsgBonEmit.Code.Trim()), Reg.MsgBonEmit.Montant, Reg.MsgBonEmit.Date_Validite));
                    str.AppendLine("</blockquote>");
                }
                if (Reg.MsgBonRetour != null)
                {
                    str.AppendLine("<blockquote>");

                    NFI = (NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                    NFI.CurrencySymbol = String.Format("[(SYM {0}-1)]", Code_Magasin);
                    NFI.CurrencyGroupSeparator = "";
                    NFI.CurrencyDecimalDigits = UserParam.Comportement.TailleDecimal;
                    if (Reg.MsgBonRetour.Date_Validite != DateTime.MinValue)
                        str.AppendLine(string.Format(NFI, LoadPack.Translate("Retour du bon <b>[{0}]</b> de {1:c} valable jusqu'au {2:d}<br/>"), TemplateObjet.API.FormatString.FormatageCodeBarre(Reg.MsgBonRetour.Code.Trim()), Reg.MsgBonRetour.Montant, Reg.MsgBonRetour.Date_Validite));
                    else
                        str.AppendLine(string.Format(NFI, LoadPack.Translate("Retour du bon <b>[{0}]</b> de {1:c}<br/>"), TemplateObjet.API.FormatString.FormatageCodeBarre(Reg.MsgBonRetour.Code.Trim()), Reg.MsgBonRetour.Montant, Reg.MsgBonRetour.Date_Validite));
                    str.AppendLine("</blockquote>");
                }
            }
            if (Fait)
                str.AppendLine("</blockquote>");

            // Every blockquote opened above has already been closed, so the fragment can be
            // embedded as it is.
            return str.ToString();
        }

        /// <summary>
        /// Description d'un envoi d'un bon
        /// </summary>
        public class MsgBonEmit
        {
            /// <summary>
            /// Trimmed and then passed through FormatageCodeBarre before display, so it must not be
            /// null.
            /// </summary>
            public string Code = "";
            public decimal Montant = 0;
            /// <summary>
            /// MinValue means "no validity date" and selects the shorter text without an expiry.
            /// </summary>
            public DateTime Date_Validite = DateTime.MinValue;
            public uint IdInstruction = 0;
        }

        /// <summary>
        /// Description d'un retour d'un bon
        /// </summary>
        public class MsgBonRetour
        {
            public string Code = "";
            public decimal Montant = 0;
            public DateTime Date_Validite = DateTime.MinValue;
        }

        /// <summary>
        /// Description d'un détail de vente pour le message
        /// </summary>
        public class MsgDetVte
        {
            /// <summary>
            /// Printed as an integer between the item label and the unit price.
            /// </summary>
            public int Qte = 0;
            /// <summary>
            /// Unit price, formatted as currency with the store token and TailleDecimal digits.
            /// </summary>
            public decimal PVU = 0;
            /// <summary>
            /// Line total, printed as given.
            /// </summary>
            public decimal PVT = 0;
            /// <summary>
            /// Empty or "%nil%" makes the line show RFS instead of a barcode.
            /// </summary>
            public string Code = "";
            public string RFS = "";
            /// <summary>
            /// Inserted into a seller token at the start of each line.
            /// </summary>
            public int CodeVendeur = -1;
            /// <summary>
            /// Compared with the debit's No_Profil to decide whether the "profile used" suffix
            /// appears.
            /// </summary>
            public string No_Profil = "";
        }

        /// <summary>
        /// Description d'un détail de règlement pour le message
        /// </summary>
        public class MsgReg
        {
            /// <summary>
            /// A bit-flag set tested with bitwise AND; a value of zero gives a payment line with
            /// only the type and the amount.
            /// </summary>
            public ComportementReglement ComportementReglement = 0;
            /// <summary>
            /// Always uppercased for the type token, so it must not be null.
            /// </summary>
            public string Type_Reg = "";
            /// <summary>
            /// Payment amount, formatted with the store currency token.
            /// </summary>
            public decimal Rg = 0;
            /// <summary>
            /// Date du différé ou vide si pas de différé
            /// </summary>
            public DateTime Date_Dif = DateTime.MinValue;
            public string Code = "";
            /// <summary>
            /// Printed only when SDMonnaies or Devise is set, with the culture's default number of
            /// decimals.
            /// </summary>
            public decimal ValeurDevise = 0;
            /// <summary>
            /// Uppercased into the symbol token when Devise is set without SDMonnaies, so it must
            /// not be null in that case.
            /// </summary>
            public string Monnaies = "";

            /// <summary>
            /// Null means this payment issued no voucher, and no nested block is written.
            /// </summary>
            public MsgBonEmit MsgBonEmit = null;

            /// <summary>
            /// Null means this payment took back no voucher.
            /// </summary>
            public MsgBonRetour MsgBonRetour = null;

            /// <summary>
            /// Same rule as for sold lines: a non-empty profile that differs from the debit's
            /// profile adds a suffix.
            /// </summary>
            public string No_Profil = "";
        }
    }
}
