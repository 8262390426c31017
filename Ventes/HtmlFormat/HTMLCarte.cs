/*
 * Builds a customer-card summary as an HTML table for the sales screen, plus a list of CSS rules
 * that style it. Generation reads the card, the current sale and an optional sale line, and writes
 * one row per item of information through a fresh MiniHtmlWriter, returning its body lines. Rows
 * are added, left out or split into two value columns depending on the card's action type (Atout,
 * Fidelite or Pourcentage). AddCSS is separate and never called here, so callers add the rules to
 * their page themselves.
 */
using System;
using System.Collections.Generic;

namespace Ventes.HtmlFormat
{
    class HTMLCarte
    {
        /// <summary>
        /// CSS 3 pour les Carte
        /// </summary>
        public void AddCSS(List<string> CSS)
        {
            CSS.Add("#n_article {text-align: right;}");
            CSS.Add("#n_passage {text-align: right;}");
            CSS.Add("#vente {text-align: right;}");
            CSS.Add("#total_article {text-align: right;}");
            CSS.Add("#total_passage {text-align: right;}");
            CSS.Add("#total_vente {text-align: right;}");
            CSS.Add("#point {text-align: right;}");
            CSS.Add("#p100rem {text-align: right;}");
            CSS.Add("#montantcadeaux {text-align: right;}");
            CSS.Add("#th_Titre1 {width: 30%;}");
            CSS.Add("#th_Titre2 {width: 30%;}");
            CSS.Add("#perime {width: 100%;background-color: #ff0000;color:White;font-weight: bold;text-align: center;}");
            CSS.Add("#invalide {width: 100%;background-color: #ff0000;color:White;font-weight: bold;text-align: center;}");
            CSS.Add(String.Format("#remise {{color: {0};}}", TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert3Html)));
            CSS.Add(String.Format("#bonCadeaux {{color: {0};}}", TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert3Html)));
            CSS.Add(String.Format("#cadeaux {{color: {0};}}", TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert3Html)));
            CSS.Add(String.Format("#message {{color: {0};}}", TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert3Html)));
        }

        /// <summary>
        /// Each member's name doubles as an element id (prefixed with "th_" for header cells), and
        /// its Description text, read through ReturnDescription, is the row label. Invalide and
        /// Perime have no Description because they only serve as ids for banner rows. Cumulative
        /// and total members share labels because Fidelite cards show them side by side under the
        /// Cumule and Total headers.
        /// </summary>
        private enum eCarte
        {
            [System.ComponentModel.Description("Carte de fidélisation")]
            Carte,
            [System.ComponentModel.Description("Nombre d'articles")]
            N_Article,
            [System.ComponentModel.Description("Nombre de passages")]
            N_Passage,
            [System.ComponentModel.Description("Ventes totales")]
            Vente,
            [System.ComponentModel.Description("Nombre d'articles")]
            Total_Article,
            [System.ComponentModel.Description("Ventes totales")]
            Total_Vente,
            [System.ComponentModel.Description("Nombre de passages")]
            Total_Passage,
            [System.ComponentModel.Description("Date de validité")]
            DateValide,
            [System.ComponentModel.Description("Date de création")]
            DateEmit,
            [System.ComponentModel.Description("Date du dernier passage")]
            DateDernier,
            [System.ComponentModel.Description("Nombre de points")]
            Point,
            [System.ComponentModel.Description("Pourcentage de remise")]
            P100Rem,
            [System.ComponentModel.Description("Montant en cadeaux")]
            MontantCadeaux,
            Invalide,
            Perime,
            [System.ComponentModel.Description("Remise accordée")]
            Remise,
            [System.ComponentModel.Description("Montant des bons cadeaux accordé")]
            BonCadeaux,
            [System.ComponentModel.Description("Articles en cadeaux accordés")]
            Cadeaux,
            [System.ComponentModel.Description("Message")]
            Message,
            [System.ComponentModel.Description("Points cadeaux")]
            PointCadeaux
        }

        /// <summary>
        /// Génération HTML des Carte
        /// </summary>
        public List<string> Generation(GestionBase.ClassWrite.LCarte Carte, InfoVente InfoVente, GestionBase.ClassWrite.TLigVte LigVte)
        {
            MiniHtmlWriter HTML = new MiniHtmlWriter();

            // The culture's format is cloned so that setting the sale's currency symbol and the
            // user's decimal count does not alter the shared culture object used elsewhere.
            System.Globalization.NumberFormatInfo NumberFormatInfo = (System.Globalization.NumberFormatInfo)LoadResources.LoadPack.CurrentCulture.NumberFormat.Clone();
            NumberFormatInfo.CurrencySymbol = InfoVente.SymboleMonetaire;
            NumberFormatInfo.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;

            // Point is the running balance: stored card points plus the points this sale line
            // earns, later reduced by the points spent on gifts when the card is Atout. Example:
            // N_Point 120 and LigVte.N_Point 15 give 135.
            int Point = Carte.N_Point;
            int cadeauxPoint = 0;
            if (LigVte != null)
            {
                Point += LigVte.N_Point;
                // cadeauxPoint is the FPoint gained by this line alone: when a previous line
                // exists its FPoint is subtracted, so 80 now and 30 before gives 50.
                cadeauxPoint = LigVte.FPoint;
                if (LigVte.LigVteAvant != null) cadeauxPoint -= LigVte.LigVteAvant.FPoint;
            }

            #region Table
            HTML.Table();

            #region Carte
            HTML.Tr();
            HTML.Th("th_" + eCarte.Carte.ToString());
            HTML.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eCarte.Carte));
            HTML.ThFin();
            // Td's second argument follows the number of columns the cell stands in for: 2 beside
            // a header cell, 3 for a banner row that has no header.
            HTML.Td(eCarte.Carte.ToString(), 2);
            // Only the first registered code is shown; a card with no codes shows the translated
            // word for unknown instead.
            if (Carte.CodeCartes.Count > 0) HTML.AddBody(TemplateObjet.API.FormatString.FormatageCodeBarre(Carte.CodeCartes[0].Code.Code));
            else HTML.AddBody(LoadResources.LoadPack.Translate("Inconnue"));
            HTML.TdFin();
            HTML.TrFin();
            #endregion

            #region Périmé
            // DateTime.MinValue marks an unset validity date; it is excluded here because it is
            // earlier than any sale date and would otherwise flag every card without a date as
            // expired.
            if (Carte.Date_Validite < InfoVente.Date_Vte && Carte.Date_Validite != DateTime.MinValue)
            {
                HTML.Tr();
                HTML.Td(eCarte.Perime.ToString(), 3);
                HTML.AddBody("<blink>" + LoadResources.LoadPack.Translate("Périmé") + "</blink>");
                HTML.TrFin();
            }
            // Checked separately from expiry, so a card can show both banners at once.
            if (!Carte.TypeCarte.CarteMagasins.MagasinExist(InfoVente.No_Magasin))
            {
                HTML.Tr();
                HTML.Td(eCarte.Invalide.ToString(), 3);
                HTML.AddBody("<blink>" + LoadResources.LoadPack.Translate("Invalide dans ce magasin") + "</blink>");
                HTML.TrFin();
            }
            #endregion

            #region Date de validité
            if (Carte.Date_Validite != DateTime.MinValue)
            {
                HTML.Tr();
                HTML.Th("th_" + eCarte.DateValide.ToString());
                HTML.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eCarte.DateValide));
                HTML.ThFin();
                HTML.Td(eCarte.DateValide.ToString(), 2);
                HTML.AddBody(Carte.Date_Validite.ToString("d"));
                HTML.TdFin();
                HTML.TrFin();
            }
            #endregion

            #region Point, Cadeaux
            if (LigVte != null)
            {
                #region Remise
                // Looks up the fidelity-discount payment on the sale line; a match in quarantine
                // is treated as absent so no discount row is drawn for it.
                GestionBase.ClassWrite.TModReg Reg = LigVte.ModRegs.RechercherRemise(DalvaFen.ComportementReglement.Remisefidelite);
                if (Reg != null && Reg.Quarantaine == DalvaFen.TypeQuarantaine.Quarantaine) Reg = null;
                if (Reg != null)
                {
                    HTML.Tr();
                    HTML.Th("th_" + eCarte.Remise.ToString());
                    HTML.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eCarte.Remise));
                    HTML.ThFin();
                    HTML.Td(eCarte.Remise.ToString(), 2);
                    // The currency format string goes through Translate, so a language pack can
                    // change the layout; the cloned NumberFormatInfo supplies the sale's symbol
                    // and decimal count.
                    HTML.AddBody(String.Format(NumberFormatInfo, LoadResources.LoadPack.Translate("{0:c}"), Reg.Rg));
                    HTML.TdFin();
                    HTML.TrFin();
                }
                #endregion

                #region Point
                // Only point-based cards (Atout and Fidelite) list gifts; Pourcentage cards fall
                // through to their own row further down.
                if (Carte.TypeCarte.OptionCarte.ActionCarte == GestionBase.Carte.TypeCarte.Atout || Carte.TypeCarte.OptionCarte.ActionCarte == GestionBase.Carte.TypeCarte.Fidelite)
                {
                    decimal ChequeCadeaux = 0;
                    int ArticleCadeaux = 0;
                    switch (Carte.TypeCarte.OptionCarte.ActionCarte)
                    {
                        case GestionBase.Carte.TypeCarte.Atout:
                            GestionBase.Carte.TPoint Atout = (GestionBase.Carte.TPoint)Carte.TypeCarte.OptionCarte;
                            // Each gift is either a voucher (an amount with no article number,
                            // counted only when the card type allows vouchers) or an article gift.
                            // Atout subtracts the gift's points from the balance for every gift,
                            // whichever branch matched. Example: balance 135, a gift worth 50
                            // points with quantity 2 leaves 35.
                            foreach (GestionBase.ClassWrite.TLigVte.TInfoCadeaux Cadeaux in LigVte.ListCadeaux.Values)
                            {
                                GestionBase.ClassWrite.TLigVte.TInfoCadeaux c = Cadeaux;
                                if (Atout.Cheque && c.Montant != 0 && c.No_Article == "") ChequeCadeaux += c.Montant * c.Qte;
                                else if (c.No_Article != "") ArticleCadeaux += c.Qte;
                                Point -= c.Point * c.Qte;
                            }
                            break;
                        case GestionBase.Carte.TypeCarte.Fidelite:
                            GestionBase.Carte.TFidelite Fidelite = (GestionBase.Carte.TFidelite)Carte.TypeCarte.OptionCarte;
                            // Fidelite adds one more condition for vouchers: the sale line itself
                            // must not be flagged Cadeaux. Only article gifts reduce cadeauxPoint
                            // here, so 50 points gained minus one article worth 20 points shows
                            // 30.
                            foreach (GestionBase.ClassWrite.TLigVte.TInfoCadeaux Cadeaux in LigVte.ListCadeaux.Values)
                            {
                                GestionBase.ClassWrite.TLigVte.TInfoCadeaux c = Cadeaux;
                                if (Fidelite.Cheque && LigVte.Cadeaux == false && c.Montant != 0 && c.No_Article == "") ChequeCadeaux += c.Montant * c.Qte;
                                else if (c.No_Article != "")
                                {
                                    ArticleCadeaux += c.Qte;
                                    cadeauxPoint -= c.Point * c.Qte;
                                }
                            }
                            // The gift-points row is shown only when the Fidelite options enable
                            // article gifts, and it sits before the voucher and article rows.
                            if (Fidelite.Cadeau)
                            {
                                HTML.Tr();
                                HTML.Th("th_" + eCarte.PointCadeaux.ToString());
                                HTML.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eCarte.PointCadeaux));
                                HTML.ThFin();
                                HTML.Td(eCarte.PointCadeaux.ToString(), 2);
                                HTML.AddBody(String.Format(NumberFormatInfo, LoadResources.LoadPack.Translate("{0}"), cadeauxPoint));
                                HTML.TdFin();
                                HTML.TrFin();
                            }
                            break;
                    }
                    // Voucher and article rows appear only when the loop found a non-zero total,
                    // so a sale without gifts adds neither.
                    if (ChequeCadeaux != 0)
                    {
                        HTML.Tr();
                        HTML.Th("th_" + eCarte.BonCadeaux.ToString());
                        HTML.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eCarte.BonCadeaux));
                        HTML.ThFin();
                        HTML.Td(eCarte.BonCadeaux.ToString(), 2);
                        HTML.AddBody(String.Format(NumberFormatInfo, LoadResources.LoadPack.Translate("{0:c}"), ChequeCadeaux));
                        HTML.TdFin();
                        HTML.TrFin();
                    }
                    if (ArticleCadeaux != 0)
                    {
                        HTML.Tr();
                        HTML.Th("th_" + eCarte.Cadeaux.ToString());
                        HTML.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eCarte.Cadeaux));
                        HTML.ThFin();
                        HTML.Td(eCarte.Cadeaux.ToString(), 2);
                        HTML.AddBody(String.Format(NumberFormatInfo, LoadResources.LoadPack.Translate("{0}"), ArticleCadeaux));
                        HTML.TdFin();
                        HTML.TrFin();
                    }
                    // The message text itself is not shown; the row only states that a message is
                    // active.
                    if (LigVte.Message != "")
                    {
                        HTML.Tr();
                        HTML.Th("th_" + eCarte.Message.ToString());
                        HTML.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eCarte.Message));
                        HTML.ThFin();
                        HTML.Td(eCarte.Message.ToString(), 2);
                        HTML.AddBody(LoadResources.LoadPack.Translate("Activé"));
                        HTML.TdFin();
                        HTML.TrFin();
                    }
                }
                #endregion
            }
            #endregion

            #region Date du dernier passage
            // An unset last-visit date (MinValue) hides the row.
            if (Carte.Date_Passage != DateTime.MinValue)
            {
                HTML.Tr();
                HTML.Th("th_" + eCarte.DateDernier.ToString());
                HTML.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eCarte.DateDernier));
                HTML.ThFin();
                HTML.Td(eCarte.DateDernier.ToString(), 2);
                HTML.AddBody(Carte.Date_Passage.ToString("d"));
                HTML.TdFin();
                HTML.TrFin();
            }
            #endregion

            #region Atout
            // The Atout balance shown here is the value after the sale line's earned points and
            // gift deductions were applied above; without a sale line it is N_Point unchanged.
            if (Carte.TypeCarte.OptionCarte.ActionCarte == GestionBase.Carte.TypeCarte.Atout)
            {
                HTML.Tr();
                HTML.Th("th_" + eCarte.Point.ToString());
                HTML.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eCarte.Point));
                HTML.ThFin();
                HTML.Td(eCarte.Point.ToString(), 2);
                HTML.AddBody(Point.ToString());
                HTML.TdFin();
                HTML.TrFin();
            }
            #endregion

            #region Pourcentage
            if (Carte.TypeCarte.OptionCarte.ActionCarte == GestionBase.Carte.TypeCarte.Pourcentage)
            {
                HTML.Tr();
                HTML.Th("th_" + eCarte.P100Rem.ToString());
                HTML.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eCarte.P100Rem));
                HTML.ThFin();
                HTML.Td(eCarte.P100Rem.ToString(), 2);
                // The "P" format multiplies by 100, so the stored percentage is first divided by
                // 100 to bring it back to a fraction.
                HTML.AddBody((Carte.P_Rem / 100).ToString("P"));
                HTML.TdFin();
                HTML.TrFin();
            }
            #endregion

            // Fidelite cards get a three-column header row (empty, Cumule, Total); the count and
            // sales rows below then emit two value cells to fill those columns.
            if (Carte.TypeCarte.OptionCarte.ActionCarte == GestionBase.Carte.TypeCarte.Fidelite)
            {
                #region Header Cumul, Total
                HTML.Tr();
                HTML.Th("th_Titre0");
                HTML.AddBody("");
                HTML.ThFin();
                HTML.Th("th_Titre1");
                HTML.AddBody(LoadResources.LoadPack.Translate("Cumule"));
                HTML.ThFin();
                HTML.Th("th_Titre2");
                HTML.AddBody(LoadResources.LoadPack.Translate("Total"));
                HTML.ThFin();
                HTML.TrFin();
                #endregion
            }

            #region N_Article
            HTML.Tr();
            HTML.Th("th_" + eCarte.N_Article.ToString());
            HTML.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eCarte.N_Article));
            HTML.ThFin();
            // For Fidelite the cumulative count goes in its own cell and the total opens a second
            // cell; other types open one wide cell. Both paths share the AddBody and TdFin that
            // follow, so that cell is always closed once.
            if (Carte.TypeCarte.OptionCarte.ActionCarte == GestionBase.Carte.TypeCarte.Fidelite)
            {
                HTML.Td(eCarte.N_Article.ToString());
                HTML.AddBody(Carte.N_Article.ToString());
                HTML.TdFin();
                HTML.Td(eCarte.Total_Article.ToString());
            }
            else HTML.Td(eCarte.Total_Article.ToString(), 2);
            HTML.AddBody(Carte.Total_Article.ToString());
            HTML.TdFin();
            HTML.TrFin();
            #endregion

            #region N_Passage
            HTML.Tr();
            HTML.Th("th_" + eCarte.N_Passage.ToString());
            HTML.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eCarte.N_Passage));
            HTML.ThFin();
            if (Carte.TypeCarte.OptionCarte.ActionCarte == GestionBase.Carte.TypeCarte.Fidelite)
            {
                HTML.Td(eCarte.N_Passage.ToString());
                HTML.AddBody(Carte.N_Passage.ToString());
                HTML.TdFin();
                HTML.Td(eCarte.Total_Passage.ToString());
            }
            else HTML.Td(eCarte.Total_Passage.ToString(), 2);
            HTML.AddBody(Carte.Total_Passage.ToString());
            HTML.TdFin();
            HTML.TrFin();
            #endregion

            #region Vente
            HTML.Tr();
            HTML.Th("th_" + eCarte.Vente.ToString());
            HTML.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eCarte.Vente));
            HTML.ThFin();
            if (Carte.TypeCarte.OptionCarte.ActionCarte == GestionBase.Carte.TypeCarte.Fidelite)
            {
                HTML.Td(eCarte.Vente.ToString());
                // Sales amounts use the plain "{0:c}" pattern without Translate, unlike the
                // discount and voucher rows.
                HTML.AddBody(String.Format(NumberFormatInfo, "{0:c}", Carte.Vente));
                HTML.TdFin();
                HTML.Td(eCarte.Total_Vente.ToString());
            }
            else HTML.Td(eCarte.Total_Vente.ToString(), 2);
            HTML.AddBody(String.Format(NumberFormatInfo, "{0:c}", Carte.Total_Vente));
            HTML.TdFin();
            HTML.TrFin();
            #endregion

            #region Montant cadeaux
            // The gift amount row exists only for Fidelite cards.
            if (Carte.TypeCarte.OptionCarte.ActionCarte == GestionBase.Carte.TypeCarte.Fidelite)
            {
                HTML.Tr();
                HTML.Th("th_" + eCarte.MontantCadeaux.ToString());
                HTML.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eCarte.MontantCadeaux));
                HTML.ThFin();
                HTML.Td(eCarte.MontantCadeaux.ToString(), 2);
                HTML.AddBody(String.Format(NumberFormatInfo, "{0:c}", Carte.Montant_Cadeaux));
                HTML.TdFin();
                HTML.TrFin();
            }
            #endregion

            #region Date de création
            // Creation date is always shown, with no check for an unset date.
            HTML.Tr();
            HTML.Th("th_" + eCarte.DateEmit.ToString());
            HTML.AddBody(TemplateObjet.EnumDescription.ReturnDescription(eCarte.DateEmit));
            HTML.ThFin();
            HTML.Td(eCarte.DateEmit.ToString(), 2);
            HTML.AddBody(Carte.Date_Emit.ToString("d"));
            HTML.TdFin();
            HTML.TrFin();
            #endregion

            HTML.TableFin();
            #endregion

            // The returned lines are the body only; the page assembling them must also bring in
            // the rules from AddCSS.
            return HTML.GenerationBody();
        }
    }
}
