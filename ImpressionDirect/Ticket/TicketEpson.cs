/*
 * Prints a sale receipt on a receipt printer. Print unpacks the sale and its options, and _Print
 * writes these parts in order: the shop header, a sale heading, client card lines, article lines
 * (optionally grouped by brand or sub-family), discounts, the total, payments, the VAT block, the
 * cashier and the closing messages, then cuts. CalculBufferEntete builds the shop header as a list
 * of Ligne byte buffers, each with a height, from shop data and a logo cached in the static
 * _InfoTicket. In economic mode the header is split at SautFin normal line heights: FinTicket
 * prints its top part where the other mode feeds blank lines, and DebutTicket prints the rest. The
 * file "Buffer Ticket.INT" carries, between runs, the shop number of the header top already
 * printed. TronqueLibelles shortens the category labels so that the article detail line fits the
 * paper width.
 */
using System;
using System.IO;
using GestionBase.ClassWrite;
using ImpressionDirect.Ticket;
using ImpressionDirect.PrintImage;
using logger;
using Parametre;
using TemplateObjet;
using TemplateObjet.ParamsControl;
using ImpressionDirect;
using TemplateObjet.API;
using RepGestionSQL;
using LoadResources;
using LienSGBDM;
using DalvaFen;
using System.Collections.Generic;
using System.Linq;


namespace ImpressionDirect.Ticket
{
    /// <summary>
    /// Takes its write, command and port methods from TEpson and is passed as the CodePos printer
    /// to the static header helpers. Per instance it holds only the progress object; the shop
    /// header cache is static and shared.
    /// </summary>
    public class TicketEpson : TEpson, Port.IEditPort
    {
        /// <summary>
        /// A relative path, so it is resolved against the process working directory. Its first line
        /// holds the shop number whose header top was printed by an economic-mode receipt, or "0"
        /// when there is none.
        /// </summary>
        const string NameFile = "Buffer Ticket.INT";

        /// <summary>
        /// Set by Print and read by the brand query and the receipt template lookup. It keeps the
        /// last value from one Print to the next.
        /// </summary>
        private ProgressTraitment _Traitement = null;

        public TicketEpson()
        {
        }

        #region IEditPort Membres

        /// <summary>
        /// donnees[0] must be the TLigVte sale and donnees[1] the Port.OptionVente. A shorter array
        /// or another type throws before anything reaches the port.
        /// </summary>
        public void Print(TemplateObjet.ProgressTraitment Traitment, params object[] donnees)
        {
            // Stored before _Print so that the brand query and the template lookup inside it can
            // use the same progress object.
            _Traitement = Traitment;
            _Print((TLigVte)donnees[0], (Port.OptionVente)donnees[1]);
        }

        void _Print(TLigVte LigVte, Port.OptionVente OptionVente)
        {
            // Checked before Open, so a missing port or a null sale throws without sending
            // anything to the printer.
            if (!IsPort() || LigVte == null)
                throw new UEG_Exception(150994989, LoadPack.Translate(": Erreur de paramétrage sur le port ou le port n'est pas disponible"));

            // try/finally makes sure Close runs even when a query, a format or a write throws
            // partway through the receipt.
            try
            {
                Open();
                // DebutTicket sends the printer initialisation and the start of the shop header
                // before any sale line, because the header layout depends on the state saved by
                // the previous receipt.
                DebutTicket(this, OptionVente);

                if (OptionVente.SansPrix) _SSomme = "";

                // The symbol comes from the sale's own currency when one is set, otherwise from
                // the option's default symbol.
                if (OptionVente.Devise == null)
                {
                    _Symbole = OptionVente.SymboleMonnaies.Trim();
                }
                else
                {
                    _Symbole = OptionVente.Devise.Symbole.Trim();
                }
                // Cloned so that the symbol, the empty group separator and the decimal count apply
                // only to this receipt and leave the culture's own format unchanged. With no group
                // separator, 1234.5 prints without a thousands mark.
                _NumberFormatInfo = (System.Globalization.NumberFormatInfo)OptionVente.Culture.NumberFormat.Clone();
                _NumberFormatInfo.CurrencySymbol = _Symbole.Trim();
                _NumberFormatInfo.CurrencyGroupSeparator = "";
                _NumberFormatInfo.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;

                // Keyed by the line's Taxe1 rate. Each bucket adds up the converted TTC and HT of
                // its lines for the VAT block printed near the end.
                Dictionary<decimal, cTva> TabTva = new Dictionary<decimal, cTva>();

                Command(CodePos.FontBNormal);

                SeparateurTiketB();

                // The heading time comes from the first sale line. It falls back to the current
                // time only when the sale has no lines.
                DateTime dh = DateTime.Now;
                if (LigVte.DetVtes.Count > 0) dh = LigVte.DetVtes[0].Heure;
                // The heading reads: vendor code after V, shop code after M, till after C,
                // formatted debit number after D, then the sale date (short form) and the time
                // (short form).
                WriteLn(OptionVente.Culture.StringLangFormat("V{4}M{0}C{1}D{3} {2:d} {5:t}",
                     OptionVente.Code_Magasin, OptionVente.Caisse,
                     OptionVente.Date_Vte,
                     ProcedureFormatage.PCode(Parametre.CurrentUser.Params, Convert.ToInt64(LigVte.N_Debit)),
                     LigVte.Vendeur.Code_Vendeur,
                     dh));

                // Client lines need a readable card and the EditeClient option. The member line
                // and the card message are then checked separately, so either one may print alone.
                if (LigVte.Carte != null && LigVte.Carte.ReadOk() && ParamIDirect.OptionIDirect.EditeClient)
                {
                    if (LigVte.Carte.Membre != null && LigVte.Carte.Membre.ReadOk())
                    {
                        LMembre mbr = LigVte.Carte.Membre;
                        string y = mbr.Ident.ToUpper() + " " + ProcedureFormatage.PMembre(Parametre.CurrentUser.Params, mbr.Nom, mbr.Prenom);
                        WriteLn(y.Trim());
                    }

                    if (!OptionVente.SansPrix)
                    {
                        // The card's closing message is printed only when prices are shown and the
                        // message is not blank.
                        string cms = LigVte.Carte.TypeCarte.OptionCarte.MessageFin;
                        if (cms.Trim().Length > 0)
                        {
                            // Each translated placeholder becomes a numbered format item, so the
                            // single string.Format below fills all of them from the card counters
                            // using the receipt's currency format.
                            cms = cms.Replace(LoadPack.Translate("<NombresPassages>"), "{0}");
                            cms = cms.Replace(LoadPack.Translate("<NombresArticles>"), "{1}");
                            cms = cms.Replace(LoadPack.Translate("<MontantVentes>"), "{2:c}");
                            cms = cms.Replace(LoadPack.Translate("<PourcentageRemise>"), "{3:p}");
                            cms = cms.Replace(LoadPack.Translate("<NombresPoints>"), "{4}");




                            // P_Rem is divided by 100 because the p format multiplies by 100: a
                            // P_Rem of 15 becomes 0.15 and prints as 15 percent.
                            cms = string.Format(_NumberFormatInfo, cms,
                                LigVte.Carte.N_Passage, LigVte.Carte.N_Article, LigVte.Carte.Vente,
                                LigVte.Carte.P_Rem / 100, LigVte.Carte.N_Point);
                            WriteLn(cms.Trim());
                        }
                    }
                }

                Command(CodePos.SautLigne);

                // acc is the printed total: it starts as the sum of converted line totals, and
                // discounts and vouchers are subtracted further down. QtArticle counts units, not
                // lines.
                decimal acc = 0;
                int QtArticle = 0;

                // A copy of the lines, so sorting them for grouping leaves LigVte.DetVtes in its
                // own order.
                List<TDetVte> ltListeDetailVente = LigVte.DetVtes.ToList();
                Dictionary<string, string> nosMarque = null;

                // Grouping needs brand names before sorting. RFS lines are looked up too: grouped by
                // sub-family, a line shows its brand under its article.
                if (ParamIDirect.OptionIDirect.TypeRegroupement != TypeRegroupementTicket.Aucun)
                {
                    // Récupération des no de marque des articles vendus
                    nosMarque = new Dictionary<string, string>();
                    // Each brand number is collected once with "" as its value. The query below
                    // replaces the value with the name, so a brand with no row in marque keeps "".
                    foreach (TDetVte detail in LigVte.DetVtes)
                    {
                        if (!nosMarque.ContainsKey(detail.Critmod.Modele.No_Marque))
                            nosMarque.Add(detail.Critmod.Modele.No_Marque, "");
                    }

                    // Récupération du libellé des marques
                    SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, "SELECT no_marque, nom FROM marque " +
                        "WHERE no_marque IN (" + StringSQL.GenerationIN(nosMarque.Keys) + ")");
                    // Reads every returned row: column 0 is the brand number used as the key,
                    // column 1 the name stored under it.
                    reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                    {
                        while (SqlDataResult.DataReader.Read())
                        {
                            nosMarque[SqlDataResult.DataReader.GetString(0)] = SqlDataResult.DataReader.GetString(1);
                        }
                    };
                    // The names must be filled in before the comparer and the loop below read
                    // nosMarque.
                    reader.Execute(_Traitement);

                    // Sorting places lines of the same group next to each other, so the loop
                    // prints each group heading once for its run of lines.
                    TDetVteComparer comp = new TDetVteComparer(ParamIDirect.OptionIDirect.TypeRegroupement, nosMarque);
                    ltListeDetailVente.Sort(comp);
                }

                string marqueEnCours = "";
                foreach (TDetVte detail in ltListeDetailVente)
                {
                    // Quarantined lines are left out of everything: the printed lines, the total,
                    // the item count and the VAT buckets.
                    if (detail.Quarantaine == TypeQuarantaine.Quarantaine) continue;

                    // Only positive quantities are counted, so a return line with a negative
                    // quantity does not lower the item count.
                    if (detail.QT_Vte > 0)
                    {
                        QtArticle += detail.QT_Vte;
                    }

                    string marqueRFS = "";
                    if (ParamIDirect.OptionIDirect.TypeRegroupement != TypeRegroupementTicket.Aucun)
                    {
                        // Si le type de regroupement est par marque ou par RFS on récupère le libellé à afficher selon le mode RFS
                        if (ParamIDirect.OptionIDirect.TypeRegroupement == TypeRegroupementTicket.Marque)
                            marqueRFS = detail.IsVteRFS ? detail.Critmod.Modele.Sous_Famille.Libelle : nosMarque[detail.Critmod.Modele.No_Marque];
                        else if (ParamIDirect.OptionIDirect.TypeRegroupement == TypeRegroupementTicket.RFS)
                            marqueRFS = detail.Critmod.Modele.Sous_Famille.Libelle;

                        // The label is styled before it is compared with the previous one, so the
                        // comparison and the printed heading use the same text.
                        marqueRFS = FormatString.Style(marqueRFS);

                        // A bold heading is printed whenever the label differs from the previous
                        // line's. Because the list is sorted, that happens once per group.
                        if (marqueEnCours == "" || marqueEnCours != marqueRFS)
                        {
                            // Le regroupement est actif est c'est la première marque où en passe dans une nouvelle marque.
                            Command(CodePos.FontBGras);
                            WriteLn(marqueRFS);
                            Command(CodePos.FontBNormal);
                        }
                    }

                    // Updated on every line. When grouping is off it stays "", so no heading is
                    // ever printed.
                    marqueEnCours = marqueRFS;

                    string enTete = "";
                    int decalage = 0;

                    // A line whose undiscounted value (QT_Vte × PV) is larger in magnitude than
                    // its total PVT carries a markdown. decalage then adds one column to the
                    // indent of the lines printed under it.
                    if (Math.Abs(detail.QT_Vte * detail.PV) > Math.Abs(detail.PVT))
                    {
                        // Cas où il existe une remise en cascade
                        enTete = OptionVente.Culture.StringLangFormat("{0}", ParamIDirect.ReturnLibelleArticle(detail));
                        decalage = 1;
                    }
                    else
                    {
                        enTete = ParamIDirect.ReturnLibelleArticle(detail);
                    }



                    // Article label and its converted line total on one line.
                    WriteSommeTiketB(enTete, OptionVente.ToConvert(detail.PVT));

                    // The total adds exactly the converted amount printed on the line, so the
                    // printed lines and the TOTAL agree before discounts.
                    acc += OptionVente.ToConvert(detail.PVT);


                    // The first line at a given rate creates that rate's bucket.
                    if (!TabTva.ContainsKey(detail.Taxe1))
                    {
                        TabTva.Add(detail.Taxe1, new cTva(detail.Taxe1));
                    }

                    cTva _Tva = TabTva[detail.Taxe1];

                    // The VAT block uses the real TTC and HT values, not PVT, so it is built from
                    // different fields than the total.
                    _Tva.TTC += OptionVente.ToConvert(detail.PVTTC_Reel);
                    _Tva.HT += OptionVente.ToConvert(detail.PVHT_Reel);

                    // The line under the article shows the other attribute of the group: the
                    // sub-family when grouping by brand, the brand when grouping by sub-family,
                    // and nothing when not grouping.
                    string marqueAAfficher = "";
                    if (ParamIDirect.OptionIDirect.TypeRegroupement == TypeRegroupementTicket.Marque)
                    {
                        marqueAAfficher = detail.Critmod.Modele.Sous_Famille.Libelle;
                    }
                    else if (ParamIDirect.OptionIDirect.TypeRegroupement == TypeRegroupementTicket.RFS)
                    {
                        // The brand is looked up only when Critmod reads. nosMarque holds every
                        // sold line's brand number, because it was filled from all lines.
                        marqueAAfficher = detail.Critmod.ReadOk() ? nosMarque[detail.Critmod.Modele.No_Marque] : "";
                    }

                    // Indented past the article code (code length + decalage + 1), with 11 columns
                    // kept free on the right for the amount column.
                    PrintInfoArt(detail.Code.Trim().Length + decalage + 1, 11, marqueAAfficher, detail.Critmod);


                    // Markdown detail: unit price × quantity and the percentage taken off, printed
                    // only when prices are shown.
                    if (Math.Abs(detail.QT_Vte * detail.PV) > Math.Abs(detail.PVT) && !OptionVente.SansPrix)
                    {
                        decimal Pourcent = 1;
                        // Pourcent = 1 − |PVT / PV / QT_Vte|. With PV 20, quantity 2 and PVT 30
                        // this gives 1 − 0.75 = 0.25, printed as 25 percent. A PV or quantity of 0
                        // leaves it at 1 and avoids dividing by zero.
                        if (detail.PV != 0 && detail.QT_Vte != 0) Pourcent = 1 - Math.Abs(detail.PVT / detail.PV / detail.QT_Vte);
                        // Promo status gives the promotion wording; every other status gives the
                        // sale wording.
                        if (detail.Statut == StatutVte.Promo)
                        {
                            WriteLn(string.Format(_NumberFormatInfo,
                                "".PadRight(decalage + 1) + "{0:c} x {1} En promo à {2:p}",
                                OptionVente.ToConvert(detail.PV), detail.QT_Vte, Pourcent));
                        }
                        else
                        {
                            WriteLn(string.Format(_NumberFormatInfo,
                                "".PadRight(decalage + 1) + "{0:c} x {1} En solde à {2:p}",
                                OptionVente.ToConvert(detail.PV), detail.QT_Vte, Pourcent));
                        }

                    }
                    else if (detail.QT_Vte != 1 && !OptionVente.SansPrix)
                    {
                        // Without a markdown, a quantity other than 1 gets a line with unit price
                        // × quantity, padded past the article code.
                        WriteLn(string.Format(_NumberFormatInfo,
                            "".PadRight(detail.Code.Trim().Length + decalage + 1) + "{0:c} x {1}", OptionVente.ToConvert(detail.PV), detail.QT_Vte));
                    }
                }

                // Discounts, the total and payments appear only when prices are shown. With
                // SansPrix the receipt goes straight to the item count.
                if (!OptionVente.SansPrix)
                {

                    // Every settlement printed here as a discount is recorded in this list so that
                    // the payment loop below does not print it again.
                    List<TModReg> remise = new List<TModReg>();
                    // Each of the three discount kinds is looked up once. Only a found,
                    // non-quarantined one lowers the total and prints as a negative amount.
                    TModReg _ModRem = LigVte.ModRegs.RechercherRemise(ComportementReglement.Remise);
                    if (_ModRem != null && _ModRem.Quarantaine == TypeQuarantaine.DeQuarantaine)
                    {
                        acc -= OptionVente.ToConvert(_ModRem.Rg);
                        WriteSommeTiketB(_ModRem.Reglement.LibelleCourt.Style(), -OptionVente.ToConvert(_ModRem.Rg));
                        remise.Add(_ModRem);
                    }

                    _ModRem = LigVte.ModRegs.RechercherRemise(ComportementReglement.Remisefidelite);
                    if (_ModRem != null && _ModRem.Quarantaine == TypeQuarantaine.DeQuarantaine)
                    {
                        acc -= OptionVente.ToConvert(_ModRem.Rg);
                        WriteSommeTiketB(_ModRem.Reglement.LibelleCourt.Style(), -OptionVente.ToConvert(_ModRem.Rg));
                        remise.Add(_ModRem);
                    }

                    _ModRem = LigVte.ModRegs.RechercherRemise(ComportementReglement.RemiseAuto);
                    if (_ModRem != null && _ModRem.Quarantaine == TypeQuarantaine.DeQuarantaine)
                    {
                        acc -= OptionVente.ToConvert(_ModRem.Rg);
                        WriteSommeTiketB(_ModRem.Reglement.LibelleCourt.Style(), -OptionVente.ToConvert(_ModRem.Rg));
                        remise.Add(_ModRem);
                    }

                    // Gift vouchers are printed as discounts only when RbRemise is on and its
                    // activation date is on or before the sale date. Otherwise they fall through
                    // to the payment lines.
                    if (Parametre.CurrentUser.Params.Comportement.RbRemise &&
                        Parametre.CurrentUser.Params.Comportement.DateDActivation.Date <= OptionVente.Date_Vte.Date)
                    {
                        foreach (TModReg ModReg in LigVte.ModRegs)
                        {
                            // Masking with Type_Reglement and comparing to BonCadeaux keeps only
                            // gift-voucher settlements.
                            if ((ModReg.Reglement.ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.BonCadeaux)
                            {
                                if (ModReg.Quarantaine == TypeQuarantaine.DeQuarantaine)
                                {
                                    acc -= OptionVente.ToConvert(ModReg.Rg);
                                    WriteSommeTiketB(ModReg.Reglement.LibelleCourt.Style(), -OptionVente.ToConvert(ModReg.Rg));
                                    remise.Add(ModReg);
                                }
                            }
                        }
                    }

                    // A total bar, then the TOTAL in a double-size bold font, after which the
                    // normal font is restored.
                    BarTotalisationTiketB();
                    Command(CodePos.FontBGrasX2);
                    // The total is the converted line totals minus every discount and voucher
                    // printed above.
                    WriteSommeTiketBX2(LoadPack.StringLangFormat(OptionVente.Culture, "TOTAL"), acc);
                    Command(CodePos.FontBNormal);

                    // Payments: every non-quarantined settlement that was not already printed as a
                    // discount.
                    foreach (TModReg ModReg in LigVte.ModRegs)
                    {
                        if (ModReg.Quarantaine == TypeQuarantaine.Quarantaine) continue;

                        if (remise.IndexOf(ModReg) < 0)
                        {
                            // The label may hold {0}, which is filled with the second currency's
                            // name. Settlements flagged SDMonnaies show the second currency's
                            // symbol.
                            WriteModReg(string.Format(ModReg.Reglement.LibelleCourt.Style(), OptionVente.NomMonnaies2), ModReg.Date_Dif,
                                ModReg.ValeurDevise,
                                (ModReg.Reglement.ComportementReglement & ComportementReglement.SDMonnaies) != 0 ?
                                OptionVente.SymboleMonnaies2 : ModReg.Reglement.Monnaies.Symbole, OptionVente.ToConvert(ModReg.Rg));

                            // Only an Avoir settlement adds the sale label under the payment.
                            if ((ModReg.Reglement.ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Avoir)
                            {
                                WriteDecaleTiketB(LigVte.Libelle);
                            }
                        }
                    }

                }

                // The item count is printed even without prices. It is the sum of positive
                // quantities of non-quarantined lines.
                WriteLn(OptionVente.Culture.StringLangFormat("Nombre d'articles : {0}", QtArticle));


                if (OptionVente.Duplicata)
                {
                    // The duplicate stamp shows the reprint moment (now), with date and time taken
                    // from the same value.
                    WriteLn(OptionVente.Culture.StringLangFormat("Duplicata du ticket {0:d} {0:t}", DateTime.Now));
                }

                if (!OptionVente.SansPrix)
                {

                    // The VAT block prints when the global EditeTVA option or this sale's TVA
                    // option is set.
                    if (ParamIDirect.OptionIDirect.EditeTVA || OptionVente.TVA)
                    {
                        List<cTva> TVAs = new List<cTva>();
                        TVAs.AddRange(TabTva.Values);

                        TVAs.Sort(new CompTva());
                        // A separate format based on LoadPack.CurrentCulture, with the same
                        // symbol, no group separator and the same decimal count.
                        System.Globalization.NumberFormatInfo NfiDevise = (System.Globalization.NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                        NfiDevise.CurrencySymbol = _Symbole.Trim();
                        NfiDevise.CurrencyGroupSeparator = "";
                        NfiDevise.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;


                        Command(CodePos.FontBGras);

                        foreach (cTva _Tva in TVAs)
                        {
                            // The left column is PoliceB − 18 wide and holds the rate and the tax
                            // amount (TTC − HT). After one space, the right column is 17 wide and
                            // holds the HT. With PoliceB 56 this gives 38 + 1 + 17 = 56 columns.
                            WriteLn(string.Format("{0} {1}",
                                FormatString.PadRight(OptionVente.Culture.StringLangFormat("TVA:{0:p} : {1}", --_Tva.Taux,
                                    string.Format(NfiDevise, "{0:c}", _Tva.TTC - _Tva.HT)),
                                        ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10 - 8),
                                FormatString.PadLeft(OptionVente.Culture.StringLangFormat("HT : {0}",
                                    string.Format(NfiDevise, "{0:c}", _Tva.HT)), 17)));//17 Pour arriver à la fin de ticket
                        }

                        Command(CodePos.FontBNormal);
                    }
                }


                SeparateurTiketB();

                if (ParamIDirect.OptionIDirect.EditeTCaissier)
                {
                    string st = ProcedureFormatage.PVendeur(Parametre.CurrentUser.Params, LigVte.Vendeur.Code_Vendeur, LigVte.Vendeur.Nom, LigVte.Vendeur.Prenom);
                    string st1 = LoadPack.StringLangFormat(OptionVente.Culture, "Vous avez été servi par  : ");

                    // Example with PoliceB 56: a 28-character label and a 20-character name make
                    // 48 ≤ 56, so the label is padded to 36 and the name ends at column 56. A
                    // 30-character name makes 58, so it moves to its own right-aligned line.
                    if (st.Length + st1.Length <= ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB)
                    {
                        WriteLn(FormatString.PadRight(st1, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - st.Length) + st);
                    }
                    else
                    {
                        WriteLn(st1);
                        WriteLn(FormatString.PadLeft(st, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                    }
                }

                // The receipt layout the till hands its edition after the sale and its options (EditionCaisse)
                DesignProgress.Traitment Contexte = _Traitement as DesignProgress.Traitment;
                // A template is used only when the progress object is a DesignProgress.Traitment
                // with at least three context items whose third item is a BaseSetup.Ticket. In any
                // other case nothing is added here.
                BaseSetup.Ticket Modele = Contexte != null && Contexte.ContextDatas.Length > 2 ? Contexte.ContextDatas[2] as BaseSetup.Ticket : null;
                if (Modele != null)
                {
                    // Rendered from the sale's internal number at the PoliceB width. Each returned
                    // line is written as it comes.
                    foreach (string ligne in Modele.RenderText(Modele.GetSaleData(LigVte.No_Interne, _Traitement, null), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB))
                        WriteLn(ligne);
                }

                if (LigVte.Message != "")
                {
                    WriteLn(LigVte.Message);
                }

                if (ParamIDirect.OptionIDirect.MessageDeFinDeTicket != "")
                {
                    // Each line of the closing message is centred separately.
                    _printMessageB(ParamIDirect.OptionIDirect.MessageDeFinDeTicket);
                }

                Command(CodePos.SautLigne);

                // FinTicket runs before the cut, so in economic mode the top of the next header is
                // printed in the space that the other mode fills with blank lines.
                FinTicket(this, OptionVente);

                CutTicket();
            }

            finally
            {
                // The port is closed on success and on failure alike.
                Close();
            }
        }

        /// <summary>
        /// Prints one line made of the brand or sub-family label and the model's four category
        /// labels, indented by decalage and shortened when it would pass the right margin.
        /// </summary>
        void PrintInfoArt(int decalage, int MargeDroite, string libMarqueRFS, LCritmod Critmod)
        {
            string cat1 = "";
            string cat2 = "";
            string cat3 = "";
            string cat4 = "";

            // Without a readable Critmod the categories stay empty, so only libMarqueRFS can
            // print.
            if (Critmod.ReadOk())
            {
                cat1 = SansNil(Critmod.Niveau1.Libelle);
                cat2 = SansNil(Critmod.Niveau2.Libelle);
                cat3 = SansNil(Critmod.Niveau3.Libelle);
                cat4 = SansNil(Critmod.Niveau4.Libelle);
            }

            int totalLongueurLibelle = libMarqueRFS.Length + cat1.Length + cat2.Length + cat3.Length + cat4.Length + decalage + 4;
            // 4 : décalage, 4 espaces entre chaque partie
            int nbCarATenir;
            // Example: PoliceB 56 and MargeDroite 11 give a limit of 45. A total of 50 asks
            // TronqueLibelles to remove 50 − 45 + 1 = 6 characters.
            if (totalLongueurLibelle > ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - MargeDroite)
            {
            
                nbCarATenir =  totalLongueurLibelle - ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB + MargeDroite + 1;
                // Si le total des longueurs dépasse la capacité on appelle la méthode qui détermine les coupes les plus pertinentes
                // Résultat, on modifie les variables par références
                TronqueLibelles(nbCarATenir, ref libMarqueRFS, ref cat1, ref cat2, ref cat3, ref cat4);
            }

            libMarqueRFS = libMarqueRFS.StylePrenom();
            cat1 = cat1.StylePrenom();
            cat2 = cat2.StylePrenom();
            cat3 = cat3.StylePrenom();
            cat4 = cat4.StylePrenom();

            // Pour des raisons de qualité d'impression on ne concatène pas les cat1, cat2, cat3, cat4.
            // En effet si la première cat est nulle pour un article définit, elle est omise et l'impression ne ressemble plus à rien
            string libelle = FormatString.SansChaineVide(new string[] { libMarqueRFS, cat1, cat2, cat3, cat4 });
            // Une chaîne vide revient à ne pas envoyer la requêter au portimprimante.
            libelle = libelle.Trim();
            // Nothing is sent when every part is empty. Otherwise the line is indented by decalage
            // spaces.
            if (libelle != "") WriteLn("".PadRight(decalage) + libelle);
        }

        /// <summary>
        /// A category the model lacks is read as "%nil%": it prints nothing.
        /// </summary>
        static string SansNil(string Libelle)
        {
            return Libelle == "%nil%" ? "" : Libelle;
        }

        /// <summary>
        /// Removes about nb characters from the five labels in rounds. Each round takes one
        /// character from the longest category first (a tie goes to the later category), then from
        /// the other three in an order fixed by the same comparisons, and finally from
        /// libMarqueRFS.
        /// </summary>
        void TronqueLibelles(int nb, ref string libMarqueRFS, ref string cat1, ref string cat2, ref string cat3, ref string cat4)
        {
            int restant = nb;
            // Example: with nb 2 and cat1 "Chemise" the longest, cat4 comes next. "Chemise"
            // becomes "Chemi." (restant 1), "Bleu" becomes "Bl." (restant 0), and the remaining
            // calls in the round take nothing.
            while (restant > 0)
            {
                // A round that shortens nothing more (labels of three characters or fewer) ends
                // the trimming: the line is printed as it is.
                int avant = restant;
                if (cat1.Length > cat2.Length)
                {
                    if (cat1.Length > cat3.Length)
                    {
                        if (cat1.Length > cat4.Length)
                        {
                            restant -= tronque(ref cat1, restant);
                            restant -= tronque(ref cat4, restant);
                        }
                        else
                        {
                            restant -= tronque(ref cat4, restant);
                            restant -= tronque(ref cat1, restant);
                        }
                        restant -= tronque(ref cat2, restant);
                        restant -= tronque(ref cat3, restant);
                    }
                    else
                    {
                        if (cat3.Length > cat4.Length)
                        {
                            restant -= tronque(ref cat3, restant);
                            restant -= tronque(ref cat4, restant);
                        }
                        else
                        {
                            restant -= tronque(ref cat4, restant);
                            restant -= tronque(ref cat3, restant);
                        }
                        restant -= tronque(ref cat1, restant);
                        restant -= tronque(ref cat2, restant);
                    }
                }
                else
                {
                    if (cat2.Length > cat3.Length)
                    {
                        if (cat2.Length > cat4.Length)
                        {
                            restant -= tronque(ref cat2, restant);
                            restant -= tronque(ref cat4, restant);
                        }
                        else
                        {
                            restant -= tronque(ref cat4, restant);
                            restant -= tronque(ref cat2, restant);
                        }
                        restant -= tronque(ref cat1, restant);
                        restant -= tronque(ref cat3, restant);
                    }
                    else
                    {
                        if (cat3.Length > cat4.Length)
                        {
                            restant -= tronque(ref cat3, restant);
                            restant -= tronque(ref cat4, restant);
                        }
                        else
                        {
                            restant -= tronque(ref cat4, restant);
                            restant -= tronque(ref cat3, restant);
                        }
                        restant -= tronque(ref cat1, restant);
                        restant -= tronque(ref cat2, restant);
                    }
                }
                restant -= tronque(ref libMarqueRFS, restant);
                if (restant >= avant) break;
            }
        }

        /// <summary>
        /// Shortens chaine by one character only while restant is still positive. It returns what
        /// tronqueLib actually removed, which is 0 for labels of three characters or fewer.
        /// </summary>
        int tronque(ref string chaine, int restant)
        {
            if (restant > 0)
            {
                return tronqueLib(ref chaine, 1);
            }
            return 0;
        }

        /// <summary>
        /// Returns the real change in length. A long label loses longueur + 1 characters and gains
        /// ".": with 1, "Chemise" becomes "Chemi.", and 1 is returned. A label of 3 characters
        /// becomes its first two plus ".", giving 0. A label of 2 characters or fewer is never changed.
        /// </summary>
        private int tronqueLib(ref string lib, int longueur)
        {
            if (longueur > 0)
            {
                if (longueur + 2 < lib.Length)
                {
                    // Two characters are cut before "." is added, so a label already ending in "."
                    // loses its dot and one more character: "Chemi." becomes "Chem.".
                    lib = lib.Substring(0, lib.Length - longueur - 1);
                    lib = lib + ".";
                    return longueur;
                }
                else
                {
                    if (lib.Length > 2)
                    {
                        int resultat = lib.Length;
                        lib = lib.Substring(0, 2);
                        lib = lib + ".";
                        return resultat - 3; // -3 car lib.Length - 2 car on tronque et -2 car on ajoute 1 et 1 est déjà retranché
                    }
                    else
                        return 0;
                }
            }
            else
                return 0;
        }

        /// <summary>
        /// Splits on '\n' only, so a message with "\r\n" keeps a '\r' at the end of each line. The
        /// centring command is sent again before every line.
        /// </summary>
        void _printMessageB(string message)
        {
            string[] lignes = message.Split('\n');

            foreach (string ligne in lignes)
            {
                Command(CodePos.Centrer);
                WriteLn(ligne);
            }
        }

        /// <summary>
        /// Starts a receipt. It reads the saved shop number, sends the init, code page and ticket
        /// selection commands, prints whatever part of the header is still due, and then saves the
        /// shop number for the next receipt.
        /// </summary>
        public static void DebutTicket(CodePos CodePos, Port.OptionVente OptionVente)
        {
            string No_Magasin = "0";
            // A missing or unreadable file leaves "0", which means no header top has been printed.
            if (System.IO.File.Exists(NameFile))
            {
                StreamReader ostrm = null;
                try
                {
                    ostrm = new StreamReader(NameFile);
                    No_Magasin = ostrm.ReadLine();
                }
                catch
                {
                    No_Magasin = "0";
                }
                finally
                {
                    if (ostrm != null) ostrm.Close();
                }
            }


            // The header is built before any command is sent, because it may run the shop query
            // and build the logo.
            List<Ligne> BufferTicket = CalculBufferEntete(CodePos, OptionVente);

            CodePos.Command(ImpressionDirect.CodePos.InitPrint);
            CodePos.CommandCodePage();
            CodePos.Command(ImpressionDirect.CodePos.SelectTicket);

            if (ParamIDirect.OptionIDirect.Economique)
            {
                // Setting the cached shop to the file's value makes the FinTicket call below
                // detect a change and reload the current shop's data and logo when the saved shop
                // differs.
                _InfoTicket.No_Magasin = No_Magasin;
                // When the printed top belongs to another shop, or to none ("0"), the current
                // shop's top part is printed and cut first, before the rest of the header is
                // written.
                if (OptionVente.No_Magasin != _InfoTicket.No_Magasin)
                {
                    FinTicket(CodePos, OptionVente);
                    CodePos.CutTicket();
                }

                int nb = 0;

                foreach (Ligne ligne in BufferTicket)
                    nb += ligne.Taille;

                // Only lines whose running height goes past SautFin × HauteurLigneNormal are
                // written here, which is exactly where FinTicket stops. With a threshold of 150
                // and lines of 60, 60 and 60, the running sums are 60, 120 and 180, so only the
                // third line prints here.
                if (nb >= ParamIDirect.OptionIDirect.InformationEpson.SautFin * ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal)
                {
                    nb = 0;
                    foreach (Ligne ligne in BufferTicket)
                    {
                        nb += ligne.Taille;
                        if (nb > ParamIDirect.OptionIDirect.InformationEpson.SautFin * ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal)
                        {
                            CodePos.Write(ligne.Donnee);
                        }
                    }
                }
                // The current shop is saved, because the FinTicket call at the end of this receipt
                // prints its header top.
                No_Magasin = OptionVente.No_Magasin;
            }
            else
            {
                // A saved shop other than "0" means a header top was printed by an economic
                // receipt. It is fed past with SautFin blank lines and cut, and this receipt's
                // header is not written. With "0", the whole header is written.
                if (No_Magasin != "0")
                {
                    for (int i = 0; i < ParamIDirect.OptionIDirect.InformationEpson.SautFin; i++)
                    {
                        CodePos.WriteLn("");
                    }
                    CodePos.CutTicket();
                }
                else
                {
                    foreach (Ligne ligne in BufferTicket)
                    {
                        CodePos.Write(ligne.Donnee);
                    }
                }
                No_Magasin = "0";
            }

            // The cache is marked as read for this shop, so later CalculBufferEntete calls reuse
            // the data without querying again.
            _InfoTicket.No_Magasin = OptionVente.No_Magasin;
            _InfoTicket.Lecture = true;

            StreamWriter ostream = null;
            try
            {
                // false overwrites the file, so it always holds a single shop number.
                ostream = new StreamWriter(NameFile, false);
                ostream.WriteLine(No_Magasin);
            }
            finally
            {
                if (ostream != null) ostream.Close();
            }
        }

        /// <summary>
        /// Resets the saved shop to "0". The next non-economic receipt then writes its full header
        /// instead of feeding and cutting, and the next economic one treats the header top as
        /// belonging to no shop.
        /// </summary>
        public static void AnnuleBufferEntete()
        {
            StreamWriter ostream = null;
            try
            {
                ostream = new StreamWriter(NameFile, false);
                ostream.WriteLine("0");
            }
            finally
            {
                if (ostream != null) ostream.Close();
            }
        }

        /// <summary>
        /// Ends a receipt before the caller's cut. In economic mode it prints the top of the
        /// header, up to SautFin × HauteurLigneNormal in height. Otherwise it feeds SautFin blank
        /// lines.
        /// </summary>
        public static void FinTicket(CodePos CodePos, Port.OptionVente OptionVente)
        {
            if (ParamIDirect.OptionIDirect.Economique)
            {
                List<Ligne> BufferTicket = CalculBufferEntete(CodePos, OptionVente);

                CodePos.Command(ImpressionDirect.CodePos.InitPrint);
                CodePos.CommandCodePage();
                CodePos.Command(ImpressionDirect.CodePos.SelectTicket);

                int nb = 0;

                foreach (Ligne ligne in BufferTicket)
                    nb += ligne.Taille;

                // A header shorter than the threshold is preceded by blank lines so that blanks
                // plus header stay within it. With a threshold of 150, line height 30 and a
                // 90-high header, the checks 120 ≤ 150 and 150 ≤ 150 add two blanks, 180 > 150
                // stops, and all 90 print.
                if (nb < ParamIDirect.OptionIDirect.InformationEpson.SautFin * ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal)
                {
                    int hauteurSautee = 0;
                    for (int i = 0; i < ParamIDirect.OptionIDirect.InformationEpson.SautFin; i++)
                    {
                        if (nb + hauteurSautee + ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal >
                            ParamIDirect.OptionIDirect.InformationEpson.SautFin * ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal)
                            break;
                        else
                        {
                            hauteurSautee += ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal;
                            CodePos.WriteLn("");
                        }
                    }

                    nb = hauteurSautee;
                }
                else
                    nb = 0;

                // Lines are written until the running height passes the threshold. DebutTicket
                // prints the lines after that point using the same sums.
                foreach (Ligne ligne in BufferTicket)
                {
                    nb += ligne.Taille;
                    if (nb > ParamIDirect.OptionIDirect.InformationEpson.SautFin * ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal)
                    {
                        break;

                    }
                    CodePos.Write(ligne.Donnee);
                }
            }
            else
            {
                for (int i = 0; i < ParamIDirect.OptionIDirect.InformationEpson.SautFin; i++)
                {
                    CodePos.WriteLn("");
                }
            }
        }
        #endregion

        /// <summary>
        /// Builds the shop header as height-tagged byte lines: logo rows, the name, address lines,
        /// postcode and city, country, phone and fax, mail and web. Each part is controlled by its
        /// own option and skipped when empty.
        /// </summary>
        static List<Ligne> CalculBufferEntete(CodePos CodePos, Port.OptionVente OptionVente)
        {
            // The query and the logo build run only when the cache has not been read or holds
            // another shop. Lecture and No_Magasin are set by DebutTicket, not here.
            if (!_InfoTicket.Lecture || _InfoTicket.No_Magasin != OptionVente.No_Magasin)
            {
                // Single quotes in the shop number are doubled so it stays inside the SQL literal.
                // A null shop becomes ''.
                SQLDirectReader Reader = new SQLDirectReader(SGBDM.ListeConnexions,
                    String.Format(@"SELECT m.no_magasin, m.nom, m.adresse1, m.adresse2, m.adresse3, m.code_postal, m.ville, m.tel1, m.fax, m.Mail1, m.web1, p.pays, p.province " +
                    @"FROM magasin AS m LEFT JOIN pays AS p ON(p.no_pays = m.no_pays) WHERE m.no_magasin = '{0}'", (OptionVente.No_Magasin ?? "").Replace("'", "''")));

                Reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(Read_DatasTraitment);
                Reader.Execute(CodePos.Source);
            }

            List<Ligne> listBuffer = null;
            if (!_InfoTicket.Lecture || _InfoTicket.No_Magasin != OptionVente.No_Magasin)
            {
                _InfoTicket.LogoEpson = new LogoEpson();
                _InfoTicket.LogoEpson.CalculBuffeur(OptionVente.No_Magasin, CodePos);
            }

            // Logo rows come first when EditeLogo is set. Otherwise the list starts empty.
            if (ParamIDirect.OptionIDirect.EditeLogo)
            {
                listBuffer = BufferLogo(LogoEpson.LogoTicket);
            }
            else
            {
                listBuffer = new List<Ligne>();
            }

            Ligne buffer = null;

            if (ParamIDirect.OptionIDirect.EditeTNomMag)
            {
                if (_InfoTicket.Nom != "")
                {
                    // The length is compared with half the column count, because double-width
                    // fonts hold half as many characters. With PoliceA 48, a 20-character name
                    // gives 20 < 24 and prints double size; a 40-character one prints normal size.
                    int taille = _InfoTicket.Nom.Length;

                    // The name line is given the height of a normal line plus a logo line.
                    buffer = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal + ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneLogo);

                    if (taille < ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA / 2)
                    {
                        buffer.Add(CodePos.FontAGrasX2Y2);
                        buffer.Add(FormatString.Centre(_InfoTicket.Nom.ToUpper(),
                            ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA / 2));
                    }
                    else if (taille < ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB / 2)
                    {
                        buffer.Add(CodePos.FontBGrasX2Y2);
                        buffer.Add(FormatString.Centre(_InfoTicket.Nom.ToUpper(),
                            ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB / 2));
                    }
                    else if (taille < ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA)
                    {
                        buffer.Add(CodePos.FontAGras);
                        buffer.Add(FormatString.Centre(_InfoTicket.Nom,
                            ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceA));
                    }
                    else
                    {
                        buffer.Add(CodePos.FontBGras);
                        buffer.Add(FormatString.Centre(_InfoTicket.Nom,
                            ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                    }

                    buffer.Add(ImpressionDirect.CodePos.SautLigne);
                    listBuffer.Add(buffer);
                }
            }

            if (ParamIDirect.OptionIDirect.EditeTAdresseMag)
            {
                // Each address line is centred in font B and skipped when empty.
                if (_InfoTicket.Adresss1 != "")
                {
                    buffer = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
                    buffer.Add(ImpressionDirect.CodePos.FontBNormal);
                    buffer.Add(FormatString.Centre(_InfoTicket.Adresss1.Style(),
                        ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                    buffer.Add(ImpressionDirect.CodePos.SautLigne);
                    listBuffer.Add(buffer);
                }

                if (_InfoTicket.Adresss2 != "")
                {
                    buffer = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
                    buffer.Add(ImpressionDirect.CodePos.FontBNormal);
                    buffer.Add(FormatString.Centre(_InfoTicket.Adresss2.Style(),
                        ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                    buffer.Add(ImpressionDirect.CodePos.SautLigne);
                    listBuffer.Add(buffer);
                }

                if (_InfoTicket.Adresss3 != "")
                {
                    buffer = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
                    buffer.Add(ImpressionDirect.CodePos.FontBNormal);
                    buffer.Add(FormatString.Centre(_InfoTicket.Adresss3.Style(),
                        ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                    buffer.Add(ImpressionDirect.CodePos.SautLigne);
                    listBuffer.Add(buffer);
                }

                // Printed when either value is present. The postcode is upper-cased and the city
                // styled.
                if (_InfoTicket.Ville != "" || _InfoTicket.Code_Postal != "")
                {
                    buffer = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
                    buffer.Add(ImpressionDirect.CodePos.FontBNormal);
                    buffer.Add(FormatString.Centre(_InfoTicket.Code_Postal.ToUpper() + " " + _InfoTicket.Ville.Style(),
                        ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                    buffer.Add(ImpressionDirect.CodePos.SautLigne);
                    listBuffer.Add(buffer);
                }
            }

            if (ParamIDirect.OptionIDirect.EditeTPaysMag)
            {
                string st = "";
                // A province is appended after the country only when it is present.
                if (_InfoTicket.Province != "")
                {
                    st = _InfoTicket.Pays.Style() + ", " + _InfoTicket.Province.Style();
                }
                else
                {
                    st = _InfoTicket.Pays.Style();
                }

                if (st != "")
                {
                    buffer = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
                    buffer.Add(ImpressionDirect.CodePos.FontBNormal);
                    buffer.Add(FormatString.Centre(st,
                        ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                    buffer.Add(ImpressionDirect.CodePos.SautLigne);
                    listBuffer.Add(buffer);
                }
            }


            if (ParamIDirect.OptionIDirect.EditeTTelFaxMag)
            {
                string st = "";
                if (_InfoTicket.Tel != "")
                {
                    // Phone and fax share one line. Trim removes the leading space when only the
                    // fax is present.
                    st += LoadPack.StringLangFormat(OptionVente.Culture, "Tel: " + _InfoTicket.Tel);
                }
                if (_InfoTicket.Fax != "")
                {
                    st += LoadPack.StringLangFormat(OptionVente.Culture, " Fax: " + _InfoTicket.Fax);
                }

                st = st.Trim();
                if (st != "")
                {
                    buffer = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
                    buffer.Add(ImpressionDirect.CodePos.FontBNormal);
                    buffer.Add(FormatString.Centre(st, ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                    buffer.Add(ImpressionDirect.CodePos.SautLigne);
                    listBuffer.Add(buffer);
                }
            }

            if (ParamIDirect.OptionIDirect.EditeTMailMag)
            {
                if (_InfoTicket.Mail != "")
                {
                    buffer = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
                    buffer.Add(ImpressionDirect.CodePos.FontBNormal);
                    buffer.Add(FormatString.Centre(_InfoTicket.Mail.Style(),
                        ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                    buffer.Add(ImpressionDirect.CodePos.SautLigne);
                    listBuffer.Add(buffer);
                }
            }

            if (ParamIDirect.OptionIDirect.EditeTWebMag)
            {
                if (_InfoTicket.Web != "")
                {
                    buffer = new Ligne(ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
                    buffer.Add(ImpressionDirect.CodePos.FontBNormal);
                    // The web address is centred and upper-cased.
                    buffer.Add(FormatString.Centre(_InfoTicket.Web.ToUpper(),
                        ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB));
                    buffer.Add(ImpressionDirect.CodePos.SautLigne);
                    listBuffer.Add(buffer);
                }
            }
            return listBuffer;
        }

        /// <summary>
        /// Reads only the first row and throws UEG_Exception when there is none. Columns 1 to 12
        /// fill the cache in the query's select order; column 0 is not read.
        /// </summary>
        static void Read_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            if (!SqlDataResult.DataReader.Read())
                throw new UEG_Exception(16777263);

            Reader.CancelCheck();

            _InfoTicket.Nom = SqlDataResult.DataReader.GetString(1);
            _InfoTicket.Adresss1 = SqlDataResult.DataReader.GetString(2);
            _InfoTicket.Adresss2 = SqlDataResult.DataReader.GetString(3);
            _InfoTicket.Adresss3 = SqlDataResult.DataReader.GetString(4);
            _InfoTicket.Code_Postal = SqlDataResult.DataReader.GetString(5);
            _InfoTicket.Ville = SqlDataResult.DataReader.GetString(6);
            _InfoTicket.Tel = SqlDataResult.DataReader.GetString(7);
            _InfoTicket.Fax = SqlDataResult.DataReader.GetString(8);
            _InfoTicket.Mail = SqlDataResult.DataReader.GetString(9);
            _InfoTicket.Web = SqlDataResult.DataReader.GetString(10);
            _InfoTicket.Pays = SqlDataResult.DataReader.GetString(11);
            _InfoTicket.Province = SqlDataResult.DataReader.GetString(12);
        }

        /// <summary>
        /// Makes one Ligne per logo row with the logo line height. Each row sets the line spacing
        /// to that height, sends the graphic command with the width in two bytes (low byte first),
        /// then the row bytes, a line feed, and a command restoring the default spacing.
        /// </summary>
        static List<Ligne> BufferLogo(byte[,] LogoTicket)
        {
            List<Ligne> listBuffer = new List<Ligne>();
            // With no logo the list stays empty, so the header starts with the name.
            if (LogoTicket == null) return listBuffer;

            int LongueurBuffer = LogoTicket.GetLength(1);

            for (int hauteur = 0; hauteur < LogoTicket.GetLength(0); hauteur++)
            {
                // The (byte) cast keeps only the low 8 bits of the configured height.
                Ligne buffer = new Ligne((byte)ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneLogo);
                buffer.Add(CodePos.EspaceLigne);
                buffer.Add((byte)ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneLogo);
                buffer.Add(CodePos.PrintLigneLogoNormal);
                // Example: a width of 300 is sent as 44 and then 1, since 44 + 1 × 256 = 300.
                buffer.Add((byte)(LongueurBuffer & 255));
                buffer.Add((byte)((LongueurBuffer >> 8) & 255));
                for (int largeur = 0; largeur < LongueurBuffer; largeur++)
                {
                    buffer.Add(LogoTicket[hauteur, largeur]);
                }
                buffer.Add(CodePos.SautLigne);
                buffer.Add(CodePos.EspaceDefautLigne);
                listBuffer.Add(buffer);
            }
            // One extra blank line of normal height separates the logo from the text below it.
            Ligne buffer1 = new Ligne((byte)ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal);
            buffer1.Add(CodePos.SautLigne);
            listBuffer.Add(buffer1);

            return listBuffer;
        }

        /// <summary>
        /// Static, so every TicketEpson instance and the static helpers share the data of the last
        /// shop read and its logo.
        /// </summary>
        internal static InfoTicket _InfoTicket = new InfoTicket();

        internal class InfoTicket
        {
            /// <summary>
            /// Set to true by DebutTicket. With No_Magasin it tells CalculBufferEntete whether to
            /// query again.
            /// </summary>
            public bool Lecture = false;
            public string No_Magasin = "";
            public string Nom = "";
            public string Adresss1 = "";
            public string Adresss2 = "";
            public string Adresss3 = "";
            public string Code_Postal = "";
            public string Ville = "";
            public string Tel = "";
            public string Fax = "";
            public string Mail = "";
            public string Web = "";
            public string Pays = "";
            public string Province = "";

            public LogoEpson LogoEpson = null;
        }

        /// <summary>
        /// One header line as raw printer bytes plus Taille, a height that DebutTicket and
        /// FinTicket add up to split the header at SautFin × HauteurLigneNormal.
        /// </summary>
        class Ligne
        {
            public int Taille = 0;
            public List<byte> Donnee = new System.Collections.Generic.List<byte>();

            public void Add(byte Byte)
            {
                Donnee.Add(Byte);
            }

            public void Add(byte[] Byte)
            {
                foreach (byte b in Byte)
                    Donnee.Add(b);
            }

            /// <summary>
            /// Strings go through the character mapping. Any other item goes through
            /// Convert.ToByte, which throws for values outside 0 to 255.
            /// </summary>
            public void Add(object[] Byte)
            {
                foreach (object b in Byte)
                {
                    if (b is string)
                    {
                        Add(b as string);
                    }
                    else
                        Donnee.Add(Convert.ToByte(b));
                }
            }

            /// <summary>
            /// Each character is mapped by CodePos.ConvertChar, and each resulting character passes
            /// through Convert.ToByte, which throws OverflowException above 255.
            /// </summary>
            public void Add(string donnees)
            {
                foreach (char c in donnees)
                {
                    string ch = CodePos.ConvertChar(c);
                    foreach (char cl in ch)
                    {
                        Donnee.Add(Convert.ToByte(cl));
                    }
                }
            }

            public Ligne()
            {
            }

            public Ligne(int taille)
            {
                this.Taille = taille;
            }

            /// <summary>
            /// A line built from text alone is given the normal line height.
            /// </summary>
            public Ligne(string donnee)
            {
                this.Taille = ParamIDirect.OptionIDirect.InformationEpson.HauteurLigneNormal;
                Add(donnee);
            }

            public Ligne(int taille, string donnee)
            {
                this.Taille = taille;
                Add(donnee);
            }
        }

        /// <summary>
        /// Prints a payment line: the label, an optional deferred date (DateTime.MinValue means
        /// none), an optional foreign-currency amount (0 means none), then the amount in the
        /// receipt currency. The widths are set so each variant fills PoliceB columns.
        /// </summary>
        public void WriteModReg(string libelle, DateTime DataARemettre, decimal Devise, string Symbole, decimal Montant)
        {
            // A missing symbol, or one read as "%nil%", prints as "?".
            if (Symbole == null || Symbole == "" || Symbole == "%nil%") Symbole = "?";

            Symbole = Symbole.Trim();

            if (Devise == 0)
            {
                if (DataARemettre != DateTime.MinValue)
                {
                    // Label, date, amount. With PoliceB 56 and a one-character symbol, the widths
                    // are 33 + 1 + 10 + 1 + 11 = 56.
                    WriteLn(string.Format("{0} {2} {1}",
                       FormatString.PadRight(libelle.ToString(), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10 - 12 - _Symbole.Length),
                       FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", Montant), 10 + _Symbole.Length),
                       FormatString.PadLeft(string.Format("{0:d}", DataARemettre), 10)));
                }
                else
                {
                    // Label and amount only. With PoliceB 56 and a one-character symbol, the
                    // widths are 44 + 1 + 11 = 56.
                    WriteLn(string.Format("{0} {1}",
                       FormatString.PadRight(libelle.ToString(), ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 10 - 1 - _Symbole.Length),
                       FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", Montant), 10 + _Symbole.Length)));
                }
            }
            else
            {
                // The foreign amount gets its own format carrying this settlement's symbol, while
                // the final amount keeps the receipt's format.
                System.Globalization.NumberFormatInfo NfiDevise = (System.Globalization.NumberFormatInfo)LoadPack.CurrentCulture.NumberFormat.Clone();
                NfiDevise.CurrencySymbol = Symbole.Trim();
                NfiDevise.CurrencyGroupSeparator = "";
                NfiDevise.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;

                if (DataARemettre != DateTime.MinValue)
                {
                    // Order is label, date, foreign amount, amount. The label width subtracts 20 +
                    // 13 plus both symbol lengths, so the line still totals PoliceB.
                    WriteLn(string.Format("{0} {3} {2} {1}",
                       FormatString.PadRight(libelle.ToString(),
                            ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 20 - 13 - Symbole.Length - _Symbole.Length),
                       FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", Montant), 10 + _Symbole.Length),
                       FormatString.PadLeft(string.Format(NfiDevise, "{0:c}", Devise), 10 + Symbole.Length),
                       FormatString.PadLeft(string.Format("{0:d}", DataARemettre), 10)));
                }
                else
                {
                    WriteLn(string.Format("{0} {2} {1}",
                        FormatString.PadRight(libelle.ToString(),
                            ParamIDirect.OptionIDirect.InformationEpson.LargeurTicket.PoliceB - 20 - 2 - Symbole.Length - _Symbole.Length),
                       FormatString.PadLeft(string.Format(_NumberFormatInfo, "{0:c}", Montant), 10 + _Symbole.Length),
                       FormatString.PadLeft(string.Format(NfiDevise, "{0:c}", Devise), 10 + Symbole.Length)));
                }
            }
        }
    }
}
