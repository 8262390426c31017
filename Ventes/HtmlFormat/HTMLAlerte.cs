/*
 * Builds the alert panel shown for a sale as an HTML table. AddCSS writes the colour rules and
 * Generation writes the rows, and the two meet through ids made by lowercasing eAlerte member
 * names. Generation opens a table with a blinking title header, then adds one row for each alert
 * found for the loyalty card, its dates and the customer's account, counting them in Nb.
 * Generation calls EventDate for each of the card member's three day/month dates, and EventDate
 * reports whether it wrote a row. Once the rows are written, Generation patches the header so the
 * title cell spans all of them, and it returns nothing when no alert applied.
 */
using System;
using System.Collections.Generic;
using TemplateObjet;

namespace Ventes.HtmlFormat
{
    /// <summary>
    /// Holds no state: each Generation call builds its own MiniHtmlWriter, so separate calls don't
    /// share output.
    /// </summary>
    class HTMLAlerte
    {
        /// <summary>
        /// Each member name, lowercased, is both the id written on an alert link and the CSS
        /// selector in AddCSS, so renaming a member changes both together. Only Titre carries a
        /// Description, which supplies the header text.
        /// </summary>
        private enum eAlerte
        {
            [System.ComponentModel.Description("Alerte")]
            Titre = 0,
            DateEventMois,
            DateEventSemaine,
            DateEventJour,
            Credit,
            Avoir,
            ChDiff,
            Acompte,
            Arrhes,
            InvalideA,
            PerimeA,
            FidelisationActive
        }

        /// <summary>
        /// Appends one id-selector rule for each alert kind to the caller's list, taking colours
        /// from the current user's theme. The three date proximities run from Alert3 (month)
        /// through Alert2 (week) to Alert1 (same day).
        /// </summary>
        public void AddCSS(List<string> CSS)
        {
            CSS.Add(string.Format("#{0} {{color: {1};}}", eAlerte.DateEventMois.ToString().ToLower(), TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert3Html)));
            CSS.Add(string.Format("#{0} {{color: {1};}}", eAlerte.DateEventSemaine.ToString().ToLower(), TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert2Html)));
            CSS.Add(string.Format("#{0} {{color: {1};}}", eAlerte.DateEventJour.ToString().ToLower(), TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert1Html)));

            // Only this rule targets the title header, through a tha_ prefixed id, and it sets a
            // background rather than a text colour.
            CSS.Add("#tha_" + eAlerte.Titre.ToString().ToLower() + " {background-color: #ff0000;}");
            
            CSS.Add(string.Format("#{0} {{color: {1};}}", eAlerte.Credit.ToString().ToLower(), TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert1Html)));
            CSS.Add(string.Format("#{0} {{color: {1};}}", eAlerte.Avoir.ToString().ToLower(), TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert3Html)));
            CSS.Add(string.Format("#{0} {{color: {1};}}", eAlerte.ChDiff.ToString().ToLower(), TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert3Html)));
            CSS.Add(string.Format("#{0} {{color: {1};}}", eAlerte.Acompte.ToString().ToLower(), TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert3Html)));
            CSS.Add(string.Format("#{0} {{color: {1};}}", eAlerte.Arrhes.ToString().ToLower(), TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert3Html)));
            CSS.Add(string.Format("#{0} {{color: {1};}}", eAlerte.PerimeA.ToString().ToLower(), TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert1Html)));
            CSS.Add(string.Format("#{0} {{color: {1};}}", eAlerte.InvalideA.ToString().ToLower(), TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert1Html)));
            // The selector matches the id "fidelisationactive" that Generation gives to loyalty rows.
            CSS.Add(string.Format("#{0} {{color: {1};}}", eAlerte.FidelisationActive.ToString().ToLower(), TemplateObjet.API.HTML.CouleurToHtml(Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert3Html)));
        }

        /// <summary>
        /// Returns the HTML lines of the alert table, or an empty list when no alert applies. Carte
        /// and OComptes may each be null, which skips their alerts. A null LigVte skips only the
        /// loyalty-benefit checks. TotalDetVte is the sale total that the loyalty discount is
        /// checked against.
        /// </summary>
        public List<string> Generation(GestionBase.ClassWrite.LCarte Carte, OComptes OComptes, InfoVente InfoVente, GestionBase.ClassWrite.TLigVte LigVte, decimal TotalDetVte)
        {
            int Pos = 0;
            int Nb = 0;
            // MiniHtmlWriter collects the table's lines in Body, and Generation later edits that
            // list by index.
            MiniHtmlWriter html = new MiniHtmlWriter();

            html.Table();
            html.Tr();
            // Remembers where the title header starts in the writer's body, so it can be edited
            // once the number of rows is known.
            Pos = html.Body.Count;
            html.Th("tha_" + eAlerte.Titre.ToString());// avec un titre sans lien.
            html.AddBody("<blink>" + TemplateObjet.EnumDescription.ReturnDescription(eAlerte.Titre) + "</blink>");
            html.ThFin();

            // Card alerts need a card whose member record was read successfully.
            if (Carte != null && Carte.Membre.ReadOk())
            {
                //------------------------------------------
                // Test date validité
                if (Carte.Date_Validite < InfoVente.Date_Vte && Carte.Date_Validite != System.DateTime.MinValue)
                {
                    // A MinValue expiry date means none is set, so only a real date earlier than
                    // the sale date marks the card as expired.
                    Nb++;
                    html.Tr();
                    html.Td();
                    html.AddBody("<a href=\"#carte\" id=\"" + eAlerte.PerimeA.ToString().ToLower() + "\">");
                    html.AddBody(LoadResources.LoadPack.Translate("La carte fidélisation est périmée"));
                    html.AddBody("</a>");
                    html.TrFin();
                }

                //------------------------------------------
                // Test Magasin valide
                if (!Carte.TypeCarte.CarteMagasins.MagasinExist(InfoVente.No_Magasin))
                {
                    // Raised when the sale's store isn't among the stores listed for the card's
                    // type.
                    Nb++;
                    html.Tr();
                    html.Td();
                    html.AddBody("<a href=\"#carte\" id=\"" + eAlerte.InvalideA.ToString().ToLower() + "\">");
                    html.AddBody(LoadResources.LoadPack.Translate("La carte de fidélisation n'est pas valide dans ce magasin"));
                    html.AddBody("</a>");
                    html.TrFin();
                }

                //------------------------------------------
                // Affichage des dates importantes.
                //---> Anniversaire.
                if (EventDate(Carte.Membre.JJ1, Carte.Membre.MM1, InfoVente, LoadResources.LoadPack.Translate("Anniversaire"), html, "date0"))
                {
                    // EventDate writes its own row and returns true only when it did, which keeps
                    // Nb equal to the number of rows written.
                    Nb++;
                }
                //---> Date Perso 1
                if (EventDate(Carte.Membre.JJ2, Carte.Membre.MM2, InfoVente, Parametre.CurrentUser.Params.Comportement.EvtClient1, html, "date1"))
                {
                    Nb++;
                }
                //---> Date Perso 2
                if (EventDate(Carte.Membre.JJ3, Carte.Membre.MM3, InfoVente, Parametre.CurrentUser.Params.Comportement.EvtClient2, html, "date2"))
                {
                    Nb++;
                }

                // Min is the cheapest benefit the customer could claim. It stays decimal.MaxValue
                // when none is found, so a "points >= Min" test then never passes.
                decimal Min = 0;
                if (LigVte != null)
                {
                    //------------------------------------------
                    // Activation fidélisation.
                    GestionBase.ClassWrite.TModReg tModReg = LigVte.ModRegs.RechercherRemise(DalvaFen.ComportementReglement.Remisefidelite);
                    if (tModReg != null && tModReg.Quarantaine == DalvaFen.TypeQuarantaine.Quarantaine) tModReg = null;
                    bool Err = false;
                    // Point is the card balance plus the points earned by this sale line. Montant
                    // is this line's FPoint, minus the previous line's FPoint when there is one.
                    int Point = Carte.N_Point + LigVte.N_Point;
                    int Montant = LigVte.FPoint;
                    if (LigVte.LigVteAvant != null)
                    {
                        Montant -= LigVte.LigVteAvant.FPoint;
                    }
                    // For point cards, Min is the lowest threshold among the enabled options. It
                    // reads index 1 of each amount and percentage entry and the Donnee of each
                    // active article gift selector. Example: thresholds 100 and 200 with an
                    // article gift at 80 give Min = 80.
                    if (Carte.TypeCarte.OptionCarte is GestionBase.Carte.TPoint)
                    {
                        GestionBase.Carte.TPoint pt = (GestionBase.Carte.TPoint)Carte.TypeCarte.OptionCarte;
                        Min = decimal.MaxValue;

                        // Minimum
                        if (pt.Montant)
                        {
                            foreach (List<decimal> OneMontant in pt.ListMontant)
                            {
                                if (OneMontant[1] < Min) Min = OneMontant[1];
                            }
                        }
                        if (pt.Pourcentage)
                        {
                            foreach (List<decimal> OneMontant in pt.ListPourcentage)
                            {
                                if (OneMontant[1] < Min) Min = OneMontant[1];
                            }
                        }
                        if (pt.Cadeau)
                        {
                            foreach (GestionBase.ClassWrite.TSelecteur OneCadeau in Carte.TypeCarte.Selecteurs)
                            {
                                if ((DalvaFen.TypeQuarantaine)OneCadeau.Quarantaine == DalvaFen.TypeQuarantaine.DeQuarantaine && OneCadeau.Type == DalvaFen.TypeSelecteur.Article)
                                {
                                    if (OneCadeau.Donnee < Min) Min = OneCadeau.Donnee;
                                }
                            }
                        }

                        //----------------
                        // Cadeaux acquis.
                        foreach (GestionBase.ClassWrite.TLigVte.TInfoCadeaux OneInfo in LigVte.ListCadeaux.Values)
                        {
                            // Points already spent on gifts chosen in this sale are deducted. A
                            // negative balance means more was taken than the customer holds, which
                            // flags an error.
                            Point -= OneInfo.Point * OneInfo.Qte;
                        }

                        if (Point < 0)
                        {
                            Err = true;
                        }
                    }
                    else if (Carte.TypeCarte.OptionCarte is GestionBase.Carte.TFidelite)
                    {
                        // For loyalty cards, gifts with an article number are paid from Montant,
                        // and Min becomes the point cost of the cheapest such gift. Spending
                        // beyond Montant flags an error.
                        Min = decimal.MaxValue;
                        GestionBase.Carte.TFidelite fidel = (GestionBase.Carte.TFidelite)Carte.TypeCarte.OptionCarte;
                        //----------------
                        // Cadeaux acquis.
                        foreach (GestionBase.ClassWrite.TLigVte.TInfoCadeaux OneInfo in LigVte.ListCadeaux.Values)
                        {
                            if (OneInfo.No_Article != "")
                            {
                                Montant -= OneInfo.Point * OneInfo.Qte;
                                if (Min > OneInfo.Point) Min = OneInfo.Point;
                            }
                        }

                        if (Montant < 0)
                        {
                            Err = true;
                        }
                    }
                    // Once a gift or a loyalty discount is on the sale, the row reports the bonus
                    // as active. It shows an error instead when the balance went negative or the
                    // discount exceeds TotalDetVte.
                    if (LigVte.ListCadeaux.Count != 0 || tModReg != null)
                    {
                        if (tModReg != null && tModReg.Rg > TotalDetVte)
                        {
                            Err = true;
                        }

                        Nb++;
                        html.Tr();
                        html.Td();
                        html.AddBody("<a href=\"#fidelisation\" id=\"" + eAlerte.FidelisationActive.ToString().ToLower() + "\">");
                        if (Err)
                        {
                            html.AddBody("<blink>" + LoadResources.LoadPack.Translate("Erreur sur la fidélisation") + "</blink>");
                        }
                        else
                        {
                            html.AddBody(LoadResources.LoadPack.Translate("Bonus activé"));
                        }
                        html.AddBody("</a>");
                    }
                    else if (Carte.TypeCarte.OptionCarte is GestionBase.Carte.TPoint && Point >= InfoVente.MinPoint && (Err || Point >= Min)) //Peut être encaissé
                    {
                        Nb++;
                        html.Tr();
                        html.Td();
                        html.AddBody("<a href=\"#fidelisation\" id=\"" + eAlerte.FidelisationActive.ToString().ToLower() + "\">");
                        if (Err)
                        {
                            html.AddBody("<blink>" + LoadResources.LoadPack.Translate("Erreur sur la fidélisation") + "</blink>");
                        }
                        else
                            if (Point >= Min)
                            {
                                html.AddBody("<blink>" + LoadResources.LoadPack.Translate("Le client peut disposer d'avantages") + "</blink>");
                            }
                        html.AddBody("</a>");
                    }
                    else if (Carte.TypeCarte.OptionCarte is GestionBase.Carte.TFidelite && Montant >= InfoVente.MinPoint && ((GestionBase.Carte.TFidelite)Carte.TypeCarte.OptionCarte).Cadeau)
                    {
                        // Loyalty cards with the gift option get a row once Montant reaches
                        // InfoVente.MinPoint.
                        Nb++;
                        html.Tr();
                        html.Td();
                        html.AddBody("<a href=\"#fidelisation\" id=\"" + eAlerte.FidelisationActive.ToString().ToLower() + "\">");
                        if (Err)
                        {
                            html.AddBody("<blink>" + LoadResources.LoadPack.Translate("Erreur sur la fidélisation") + "</blink>");
                        }
                        else
                            if (Montant >= Min)
                            {
                                html.AddBody("<blink>" + LoadResources.LoadPack.Translate("Le client peut choisir un cadeaux") + "</blink>");
                            }
                        html.AddBody("</a>");
                    }
                    else if (Err)
                    {
                        // An error that none of the branches above covers still produces its own
                        // error row.
                        Nb++;
                        html.Tr();
                        html.Td();
                        html.AddBody("<a href=\"#fidelisation\" id=\"" + eAlerte.FidelisationActive.ToString().ToLower() + "\">");
                        html.AddBody("<blink>" + LoadResources.LoadPack.Translate("Erreur sur la fidélisation") + "</blink>");
                        html.AddBody("</a>");
                    }
                }
            }

            if (OComptes != null)
            {
                // The culture's NumberFormatInfo is cloned before it is changed. The writable copy
                // applies the sale's currency symbol and the configured decimal count to the {0:c}
                // amounts below without altering the shared culture.
                System.Globalization.NumberFormatInfo nf = (System.Globalization.NumberFormatInfo)LoadResources.LoadPack.CurrentCulture.NumberFormat.Clone();
                nf.CurrencySymbol = InfoVente.SymboleMonetaire;
                nf.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;
                //-------------------------------
                // Affichage Crédit compte.
                if (OComptes.TotalCredit > 0)
                {
                    // A positive account credit gets a row showing the amount in the sale's
                    // currency.
                    Nb++;
                    html.Tr();
                    html.Td();
                    html.AddBody("<a href=\"#idcredit\" id=\"" + eAlerte.Credit.ToString().ToLower() + "\">");
                    html.AddBody(string.Format(nf, LoadResources.LoadPack.Translate("Le client a un crédit de {0:c}"), OComptes.TotalCredit));
                    html.AddBody("</a>");
                    html.TdFin();
                    html.TrFin();
                }

                //-------------------------------
                // Affichage ICheque.
                if (OComptes.TotalCheDifRestant > 0)
                {
                    // Outstanding deferred cheques get a single row, worded in the plural when
                    // more than one cheque is open.
                    Nb++;
                    html.Tr();
                    html.Td();
                    html.AddBody("<a href=\"#idchdif\" id=\"" + eAlerte.ChDiff.ToString().ToLower() + "\">");
                    if (OComptes.NBChequeDif > 1)
                    {
                        html.AddBody(string.Format(nf, LoadResources.LoadPack.Translate("Des chèques différés sont en cours pour un montant de {0:c}"), OComptes.TotalCheDifRestant));
                    }
                    else
                    {
                        html.AddBody(string.Format(nf, LoadResources.LoadPack.Translate("Un chèque différé est en cours pour un montant de {0:c}"), OComptes.TotalCheDifRestant));
                    }
                    html.AddBody("</a>");
                    html.TdFin();
                    html.TrFin();
                }
            }


            html.TableFin();
            // Removes the body entry at Pos + 3. The offset depends on how many entries Th,
            // AddBody and ThFin wrote for the header, so changing the header changes which entry
            // is removed. This runs whether or not any alert row followed.
            html.Body.RemoveAt(Pos + 3);
            if (Nb > 1)
            {
                // With several alerts, the header's opening entry is replaced by one with rowspan
                // = Nb, so the title cell spans every alert row. With a single alert the original
                // header stays.
                html.Body[Pos] = string.Format("<th rowspan=\"{1}\" id =\"{0}\">",
                        "tha_" + eAlerte.Titre.ToString().ToLower(), Nb);
            }

            // Callers get an empty list when no alert was counted, even though the table was
            // built.
            if (Nb > 0) return html.GenerationBody();
            else
                return new List<string>();
        }

        /// <summary>
        /// Writes at most one row for a recurring day/month event relative to the sale date and
        /// returns whether it did. A Jour or Mois of 0 means that part is unset, and lien is the
        /// anchor the row links to.
        /// </summary>
        private bool EventDate(int Jour, int Mois, InfoVente InfoVente, string Nom, MiniHtmlWriter html, string lien)
        {
            bool Affic = false;

            if (Jour != 0 && Mois != 0)
            {
                // Same day and month as the sale: the row gets the same-day style.
                if (Mois == InfoVente.Date_Vte.Month && Jour == InfoVente.Date_Vte.Day)
                {
                    Affic = true;
                    html.Tr();
                    html.Td();
                    html.AddBody("<a href=\"#" + lien + "\" id=\"" + eAlerte.DateEventJour.ToString().ToLower() + "\">");
                    html.AddBody(TemplateObjet.API.FormatString.Style(Nom));
                    html.AddBody("</a>");
                    html.TdFin();
                    html.TrFin();
                }
                else
                {
                    // A 29 February event falls back to the 28th in non-leap sale years, so it
                    // still lands within that year.
                    if (Mois == 2 && Jour == 29 && !DateTime.IsLeapYear(InfoVente.Date_Vte.Year)) Jour = 28;
                    TimeSpan Diff;

                    try // test si existe pas 30 février.
                    {
                        // Both dates are placed in the sale's year. A wrap across the new year is
                        // handled after this block.
                        Diff = (new System.DateTime(InfoVente.Date_Vte.Year, Mois, Jour, 0, 0, 0) - new System.DateTime(InfoVente.Date_Vte.Year, InfoVente.Date_Vte.Month, InfoVente.Date_Vte.Day, 0, 0, 0));
                    }
                    catch
                    {
                        // A day that doesn't exist in the month, such as the 31st of a 30-day
                        // month, is retried as the 30th. If that still fails, as for February,
                        // Diff becomes TimeSpan.MinValue, which stays far below every window
                        // below, so no row is written.
                        if (Jour == 31) Jour = 30;
                        try
                        {
                            Diff = (new System.DateTime(InfoVente.Date_Vte.Year, Mois, Jour, 0, 0, 0) - new System.DateTime(InfoVente.Date_Vte.Year, InfoVente.Date_Vte.Month, InfoVente.Date_Vte.Day, 0, 0, 0));
                        }
                        catch
                        {
                            Diff = TimeSpan.MinValue;
                        }
                    }
                    // Brings an event just across the new year back next to the sale date.
                    if (Diff.Days > 182) Diff -= TimeSpan.FromDays(DateTime.IsLeapYear(InfoVente.Date_Vte.Year) ? 366 : 365);
                    else if (Diff.Days < -182) Diff += TimeSpan.FromDays(DateTime.IsLeapYear(InfoVente.Date_Vte.Year) ? 366 : 365);

                    // The windows are tested in order. From 0 to 7 days the row gets the week
                    // style, from 8 to 30 the month style, each with future or past wording, and
                    // farther dates write nothing. Example: for a sale on 28 December and an event
                    // on 3 January, Diff is -359 days, shifted by 365 to 6, giving "in 6 day(s)"
                    // with the week style.
                    if (Diff.Days <= 7 && Diff.Days >= 0)
                    {
                        Affic = true;
                        html.Tr();
                        html.Td();
                        html.AddBody("<a href=\"#" + lien + "\" id=\"" + eAlerte.DateEventSemaine.ToString().ToLower() + "\">");
                        html.AddBody(LoadResources.LoadPack.StringFormat("{0} dans {1} jour(s)", TemplateObjet.API.FormatString.Style(Nom), Diff.Days));
                        html.AddBody("</a>");
                        html.TdFin();
                        html.TrFin();
                    }
                    else if (Diff.Days >= -7 && Diff.Days <= 0)
                    {
                        Affic = true;
                        html.Tr();
                        html.Td();
                        html.AddBody("<a href=\"#" + lien + "\" id=\"" + eAlerte.DateEventSemaine.ToString().ToLower() + "\">");
                        html.AddBody(LoadResources.LoadPack.StringFormat("{0} est passé, il y a {1} jour(s)", TemplateObjet.API.FormatString.Style(Nom), Math.Abs(Diff.Days)));
                        html.AddBody("</a>");
                        html.TdFin();
                        html.TrFin();
                    }
                    else if (Diff.Days <= 30 && Diff.Days >= 0)
                    {
                        Affic = true;
                        html.Tr();
                        html.Td();
                        html.AddBody("<a href=\"#" + lien + "\" id=\"" + eAlerte.DateEventMois.ToString().ToLower() + "\">");
                        html.AddBody(LoadResources.LoadPack.StringFormat("{0} dans {1} jour(s)", TemplateObjet.API.FormatString.Style(Nom), Diff.Days));
                        html.AddBody("</a>");
                        html.TdFin();
                        html.TrFin();
                    }
                    else if (Diff.Days >= -30 && Diff.Days <= 0)
                    {
                        Affic = true;
                        html.Tr();
                        html.Td();
                        html.AddBody("<a href=\"#" + lien + "\" id=\"" + eAlerte.DateEventMois.ToString().ToLower() + "\">");
                        html.AddBody(LoadResources.LoadPack.StringFormat("{0} est passé, il y a {1} jour(s)", TemplateObjet.API.FormatString.Style(Nom), Math.Abs(Diff.Days)));
                        html.AddBody("</a>");
                        html.TdFin();
                        html.TrFin();
                    }
                }
            }
            else if (Mois != 0 && Mois == InfoVente.Date_Vte.Month)
            {
                // With only a month known, the event is shown as near for the whole of that month.
                // A day without a month shows nothing.
                Affic = true;
                html.Tr();
                html.Td();
                html.AddBody("<a href=\"#" + lien + "\" id=\"" + eAlerte.DateEventMois.ToString().ToLower() + "\">");
                html.AddBody(LoadResources.LoadPack.StringFormat("{0} proche", TemplateObjet.API.FormatString.Style(Nom)));
                html.AddBody("</a>");
                html.TdFin();
                html.TrFin();
            }
            return Affic;
        }
    }
}
