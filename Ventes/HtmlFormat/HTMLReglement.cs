/*
 * Builds the HTML body of a payment summary for one sale as up to five tables: credits, avoirs,
 * arrhes, acomptes and deferred cheques. Each table is written only when the matching OComptes
 * counter is above zero, and all of them go through one MiniHtmlWriter, whose GenerationBody
 * result is returned. AddCSS supplies width and alignment rules for class names built from the
 * eReglement members: "tr_" and "trd_" for header cells, and the bare name or "d_" for data cells.
 * Amounts are formatted with a copy of the current culture's number format, set to the sale's
 * currency symbol and the user's decimal count.
 */
namespace Ventes.HtmlFormat
{
    using DalvaFen;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Globalization;
    using TemplateObjet;

    internal class HTMLReglement
    {
        /// <summary>
        /// Appends the style rules to the caller's list, which must not be null. In each group the
        /// widths add up to 100%: tr_/plain 40+10+50 for the three-column tables, trd_/d_
        /// 40+10+25+25 for the four-column deferred cheque table, and 40+60 for the total row.
        /// Amount cells and total cells are right-aligned.
        /// </summary>
        public void AddCSS(List<string> CSS)
        {
            CSS.Add(".titre {text-align: center;}");
            CSS.Add(".tr_date {width: 40%;}");
            CSS.Add(".tr_type {width: 10%;}");
            CSS.Add(".tr_montant {width: 50%;}");
            CSS.Add(".date {width: 40%;}");
            CSS.Add(".type {width: 10%;}");
            CSS.Add(".montant {width: 50%;text-align: right;}");
            CSS.Add(".trd_date {width: 40%;}");
            CSS.Add(".trd_type {width: 10%;}");
            CSS.Add(".trd_montant {width: 25%;}");
            CSS.Add(".trd_date_dif {width: 25%;}");
            CSS.Add(".d_date {width: 40%;}");
            CSS.Add(".d_type {width: 10%;}");
            CSS.Add(".d_montant {width: 25%;text-align: right;}");
            CSS.Add(".d_date_dif {width: 25%;}");
            CSS.Add(".tr_total {width: 40%;}");
            CSS.Add(".total {width: 60%;text-align: right;}");
        }

        /// <summary>
        /// Returns the body lines from GenerationBody. If all five counters are zero, no table is
        /// written and the writer is returned untouched. OComptes supplies both the rows and the
        /// precomputed counts and totals, so a table's total row shows the counter's value, not a
        /// sum of the rows printed beneath it.
        /// </summary>
        public List<string> Generation(OComptes OComptes, InfoVente InfoVente)
        {
            MiniHtmlWriter miniHtmlWriter = new MiniHtmlWriter();
            // The clone gives a writable copy, so the symbol and decimal overrides below change
            // only this method's formatting and not the shared culture object.
            NumberFormatInfo numberFormat = (NumberFormatInfo) LoadResources.LoadPack.CurrentCulture.NumberFormat.Clone();
            numberFormat.CurrencySymbol = InfoVente.SymboleMonetaire;
            // CurrencyDecimalDigits must lie between 0 and 99, or the setter throws. With a value
            // of 3, an Rg of 12.5 renders with three decimals (12.500), plus the symbol placed the
            // way the culture's currency pattern dictates.
            numberFormat.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;
            // Tables are skipped when empty, and emptiness is judged by the counter that
            // OComptes.Add maintains, not by scanning the list here.
            if (OComptes.NBCredit > 0)
            {
                miniHtmlWriter.Table();
                miniHtmlWriter.Tr();
                // The title header spans 3 columns, matching the Date, Type and Montant columns
                // below it. Titre carries no Description, so only its name is used here, as the
                // class.
                miniHtmlWriter.ThClass(eReglement.Titre.ToString(),"idcredit", 3);
                miniHtmlWriter.AddBody(LoadResources.LoadPack.Translate("Crédits"));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.TrFin();
                miniHtmlWriter.Tr();
                miniHtmlWriter.ThClass("tr_" + eReglement.Date.ToString());
                // Header labels come from the Description attributes on eReglement, while the
                // class is "tr_" plus the member name, for example "tr_Date".
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Date));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.ThClass("tr_" + eReglement.Type.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Type));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.ThClass("tr_" + eReglement.Montant.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Montant));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.TrFin();
                foreach (OCompte compte in OComptes)
                {
                    // Masking with Type_Reglement keeps only the type bits. Because the masked
                    // value can equal only one constant, each line lands in at most one of the
                    // credit, avoir, arrhes and acompte tables.
                    if ((compte.ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Credit)
                    {
                        miniHtmlWriter.Tr();
                        miniHtmlWriter.TdClass(eReglement.Date.ToString());
                        // The date uses the thread's current culture short-date pattern, not
                        // numberFormat, because no provider is passed.
                        miniHtmlWriter.AddBody(string.Format("{0:d}", compte.Date_Vte));
                        miniHtmlWriter.TdFin();
                        miniHtmlWriter.TdClass(eReglement.Type.ToString());
                        // A null Type_Reg would throw NullReferenceException here.
                        miniHtmlWriter.AddBody(compte.Type_Reg.ToUpper());
                        miniHtmlWriter.TdFin();
                        miniHtmlWriter.TdClass(eReglement.Montant.ToString());
                        // Each row's amount goes through the adjusted numberFormat, so it carries
                        // the sale's currency symbol and the user's decimal count.
                        miniHtmlWriter.AddBody(string.Format(numberFormat, "{0:c}", new object[] { compte.Rg }));
                        miniHtmlWriter.TdFin();
                        miniHtmlWriter.TrFin();
                    }
                }
                miniHtmlWriter.Tr();
                miniHtmlWriter.ThClass("tr_" + eReglement.Total.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Total));
                miniHtmlWriter.ThFin();
                // The total cell spans 2 columns, so together with the total label it fills the
                // three-column table.
                miniHtmlWriter.TdClass(eReglement.Total.ToString(), 2);
                // TotalCredit is the running sum that OComptes.Add accumulated for credit lines.
                miniHtmlWriter.AddBody(string.Format(numberFormat, "{0:c}", new object[] { OComptes.TotalCredit }));
                miniHtmlWriter.TdFin();
                miniHtmlWriter.TrFin();
                miniHtmlWriter.TableFin();
            }
            // Avoirs repeat the credit layout exactly, differing only in id, title, type mask and
            // total.
            if (OComptes.NBAvoir > 0)
            {
                miniHtmlWriter.Table();
                miniHtmlWriter.Tr();
                miniHtmlWriter.ThClass(eReglement.Titre.ToString(), "idavoir", 3);
                miniHtmlWriter.AddBody(LoadResources.LoadPack.Translate("Avoirs"));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.TrFin();
                miniHtmlWriter.Tr();
                miniHtmlWriter.ThClass("tr_" + eReglement.Date.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Date));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.ThClass("tr_" + eReglement.Type.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Type));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.ThClass("tr_" + eReglement.Montant.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Montant));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.TrFin();
                foreach (OCompte compte2 in OComptes)
                {
                    // The mask compares against Avoir, the same test OComptes.Add uses to count
                    // NBAvoir, so this table's rows match its counter.
                    if ((compte2.ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Avoir)
                    {
                        miniHtmlWriter.Tr();
                        miniHtmlWriter.TdClass(eReglement.Date.ToString());
                        miniHtmlWriter.AddBody(string.Format("{0:d}", compte2.Date_Vte));
                        miniHtmlWriter.TdFin();
                        miniHtmlWriter.TdClass(eReglement.Type.ToString());
                        miniHtmlWriter.AddBody(compte2.Type_Reg.ToUpper());
                        miniHtmlWriter.TdFin();
                        miniHtmlWriter.TdClass(eReglement.Montant.ToString());
                        miniHtmlWriter.AddBody(string.Format(numberFormat, "{0:c}", new object[] { compte2.Rg }));
                        miniHtmlWriter.TdFin();
                        miniHtmlWriter.TrFin();
                    }
                }
                miniHtmlWriter.Tr();
                miniHtmlWriter.ThClass("tr_" + eReglement.Total.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Total));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.TdClass(eReglement.Total.ToString(), 2);
                miniHtmlWriter.AddBody(string.Format(numberFormat, "{0:c}", new object[] { OComptes.TotalAvoir }));
                miniHtmlWriter.TdFin();
                miniHtmlWriter.TrFin();
                miniHtmlWriter.TableFin();
            }
            // Arrhes table, in the same layout as the credit table.
            if (OComptes.NBArrhes > 0)
            {
                miniHtmlWriter.Table();
                miniHtmlWriter.Tr();
                miniHtmlWriter.ThClass(eReglement.Titre.ToString(), "idarrhes", 3);
                miniHtmlWriter.AddBody(LoadResources.LoadPack.Translate("Arrhes"));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.TrFin();
                miniHtmlWriter.Tr();
                miniHtmlWriter.ThClass("tr_" + eReglement.Date.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Date));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.ThClass("tr_" + eReglement.Type.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Type));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.ThClass("tr_" + eReglement.Montant.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Montant));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.TrFin();
                foreach (OCompte compte3 in OComptes)
                {
                    if ((compte3.ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Arrhes)
                    {
                        miniHtmlWriter.Tr();
                        miniHtmlWriter.TdClass(eReglement.Date.ToString());
                        miniHtmlWriter.AddBody(string.Format("{0:d}", compte3.Date_Vte));
                        miniHtmlWriter.TdFin();
                        miniHtmlWriter.TdClass(eReglement.Type.ToString());
                        miniHtmlWriter.AddBody(compte3.Type_Reg.ToUpper());
                        miniHtmlWriter.TdFin();
                        miniHtmlWriter.TdClass(eReglement.Montant.ToString());
                        miniHtmlWriter.AddBody(string.Format(numberFormat, "{0:c}", new object[] { compte3.Rg }));
                        miniHtmlWriter.TdFin();
                        miniHtmlWriter.TrFin();
                    }
                }
                miniHtmlWriter.Tr();
                miniHtmlWriter.ThClass("tr_" + eReglement.Total.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Total));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.TdClass(eReglement.Total.ToString(), 2);
                miniHtmlWriter.AddBody(string.Format(numberFormat, "{0:c}", new object[] { OComptes.TotalArrhes }));
                miniHtmlWriter.TdFin();
                miniHtmlWriter.TrFin();
                miniHtmlWriter.TableFin();
            }
            // Acompte table, in the same layout as the credit table.
            if (OComptes.NBAcompte > 0)
            {
                miniHtmlWriter.Table();
                miniHtmlWriter.Tr();
                miniHtmlWriter.ThClass(eReglement.Titre.ToString(), "idacompte", 3);
                miniHtmlWriter.AddBody(LoadResources.LoadPack.Translate("Acompte"));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.TrFin();
                miniHtmlWriter.Tr();
                miniHtmlWriter.ThClass("tr_" + eReglement.Date.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Date));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.ThClass("tr_" + eReglement.Type.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Type));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.ThClass("tr_" + eReglement.Montant.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Montant));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.TrFin();
                foreach (OCompte compte4 in OComptes)
                {
                    if ((compte4.ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.Acompte)
                    {
                        miniHtmlWriter.Tr();
                        miniHtmlWriter.TdClass(eReglement.Date.ToString());
                        miniHtmlWriter.AddBody(string.Format("{0:d}", compte4.Date_Vte));
                        miniHtmlWriter.TdFin();
                        miniHtmlWriter.TdClass(eReglement.Type.ToString());
                        miniHtmlWriter.AddBody(compte4.Type_Reg.ToUpper());
                        miniHtmlWriter.TdFin();
                        miniHtmlWriter.TdClass(eReglement.Montant.ToString());
                        miniHtmlWriter.AddBody(string.Format(numberFormat, "{0:c}", new object[] { compte4.Rg }));
                        miniHtmlWriter.TdFin();
                        miniHtmlWriter.TrFin();
                    }
                }
                miniHtmlWriter.Tr();
                miniHtmlWriter.ThClass("tr_" + eReglement.Total.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Total));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.TdClass(eReglement.Total.ToString(), 2);
                miniHtmlWriter.AddBody(string.Format(numberFormat, "{0:c}", new object[] { OComptes.TotalAcompte }));
                miniHtmlWriter.TdFin();
                miniHtmlWriter.TrFin();
                miniHtmlWriter.TableFin();
            }
            // The deferred cheque table has a fourth column, the remise date, so its title spans 4
            // and its headers use the "trd_" classes.
            if (OComptes.NBChequeDif > 0)
            {
                miniHtmlWriter.Table();
                miniHtmlWriter.Tr();
                miniHtmlWriter.ThClass(eReglement.Titre.ToString(), "idchdif", 4);
                miniHtmlWriter.AddBody(LoadResources.LoadPack.Translate("Chèques différés"));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.TrFin();
                miniHtmlWriter.Tr();
                miniHtmlWriter.ThClass("trd_" + eReglement.Date.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Date));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.ThClass("trd_" + eReglement.Type.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Type));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.ThClass("trd_" + eReglement.Date_Dif.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Date_Dif));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.ThClass("trd_" + eReglement.Montant.ToString());
                miniHtmlWriter.AddBody(EnumDescription.ReturnDescription(eReglement.Montant));
                miniHtmlWriter.ThFin();
                miniHtmlWriter.TrFin();
                foreach (OCompte compte5 in OComptes)
                {
                    // Rows here are chosen by the Date bit alone, with the type bits ignored.
                    // OComptes.Add, by contrast, counts NBChequeDif only for lines whose type bits
                    // matched none of the four kinds above.
                    if ((compte5.ComportementReglement & ComportementReglement.Date) != 0)
                    {
                        miniHtmlWriter.Tr();
                        miniHtmlWriter.TdClass("d_" + eReglement.Date.ToString());
                        miniHtmlWriter.AddBody(string.Format("{0:d}", compte5.Date_Vte));
                        miniHtmlWriter.TdFin();
                        miniHtmlWriter.TdClass("d_" + eReglement.Type.ToString());
                        miniHtmlWriter.AddBody(compte5.Type_Reg.ToUpper());
                        miniHtmlWriter.TdFin();
                        miniHtmlWriter.TdClass("d_" + eReglement.Date_Dif.ToString());
                        // A line whose date_dif was NULL in the database carries
                        // DateTime.MinValue, and that value is printed as a date.
                        miniHtmlWriter.AddBody(string.Format("{0:d}", compte5.Date_dif));
                        miniHtmlWriter.TdFin();
                        miniHtmlWriter.TdClass("d_" + eReglement.Montant.ToString());
                        miniHtmlWriter.AddBody(string.Format(numberFormat, "{0:c}", new object[] { compte5.Rg }));
                        miniHtmlWriter.TdFin();
                        miniHtmlWriter.TrFin();
                    }
                }
                miniHtmlWriter.Tr();
                miniHtmlWriter.ThClass("tr_" + eReglement.Total.ToString());
                // The label is a translated string rather than the enum's Description, because
                // this total is the amount still to remit, not a plain sum.
                miniHtmlWriter.AddBody(LoadResources.LoadPack.Translate("Total à remettre"));
                miniHtmlWriter.ThFin();
                // Spanning 3 columns fills the four-column table next to the label.
                miniHtmlWriter.TdClass(eReglement.Total.ToString(), 3);
                // TotalCheDifRestant includes only cheques whose Date_dif is later than the sale
                // date. For example, with cheques of 100 and 50 where only the 100 is dated after
                // the sale, the rows show 100 and 50 but the total reads 100.
                miniHtmlWriter.AddBody(string.Format(numberFormat, "{0:c}", new object[] { OComptes.TotalCheDifRestant }));
                miniHtmlWriter.TdFin();
                miniHtmlWriter.TrFin();
                miniHtmlWriter.TableFin();
            }
            return miniHtmlWriter.GenerationBody();
        }

        /// <summary>
        /// Member names serve as CSS class suffixes through ToString, and the Description
        /// attributes supply the column header text.
        /// </summary>
        private enum eReglement
        {
            Titre,
            [Description("Date")]
            Date,
            [Description("Type")]
            Type,
            [Description("Montant")]
            Montant,
            [Description("Date de remise")]
            Date_Dif,
            [Description("Total")]
            Total
        }
    }
}
