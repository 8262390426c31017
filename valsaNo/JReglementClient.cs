/*
 * Builds the payment journal of the accounting export: one SQL query reads the payments of closed,
 * non-quarantined sales, and a writer turns each result row into one journal line, either
 * semicolon-separated or in an EBP comma layout. The query returns type '1' rows on customer
 * accounts and type '2' rows on payment-method accounts from the same filtered payments, and the
 * writers post the two types on opposite sides. Each account comes back as one string holding the
 * number and the name separated by '|'. An empty string makes the writers throw. Every written row
 * also records its sale header in _Data.DicEnt.
 */
namespace valsaNo
{
    using logger;
    using DalvaFen;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Text;

    /// <summary>
    /// Payment journal export; _Data, _Format and MaxType come from ExportJournal.
    /// </summary>
    internal class JReglementClient : ExportJournal
    {
        public JReglementClient(Data Data) : base(Data)
        {
        }

        /// <summary>
        /// Returns the whole read query as text, reading the option flags of CronArgsCompta and
        /// UserParam on each call. Both SELECTs share the same filters and grouping key, so the
        /// customer side and the payment-method side cover the same payments.
        /// </summary>
        protected override string SQLLecture()
        {
            StringBuilder sbSQL = new StringBuilder();
            sbSQL.Append("(");
            sbSQL.Append("SELECT ");
            sbSQL.Append("'1' As type, ");
            sbSQL.Append("e.date_vte, ");
            sbSQL.Append("m.code_magasin, ");
            sbSQL.Append("e.caisse, ");
            // With EntVte the debit number is replaced by the constant 0 and is also left out of
            // GROUP BY below, so all debits of one sale header fold together.
            if (!_Data.CronArgsCompta.EntVte)
                sbSQL.Append("l.n_debit, ");
            else
                sbSQL.Append("0, ");
            // Customer account lookup, where the first match wins: the member's account for the
            // store, then for the company, then the member's client family for the store, then for
            // the company, then the generic Client-linked account with no member and no family,
            // first for the store and then for the company. Quarantined accounts are skipped at
            // every level.
            sbSQL.Append("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE me.no_membre = cc1.no_membre AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
            sbSQL.Append("COALESCE((SELECT addstr(cc1_2.compte, '|', cc1_2.libelle) FROM cpt_compte AS cc1_2 WHERE me.no_membre = cc1_2.no_membre AND cc1_2.no_societe = m.no_societe AND cc1_2.quarantaine = 0), ");
            sbSQL.Append("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE me.no_familleclient = cc2.no_familleclient AND cc2.no_magasin = m.no_magasin AND cc2.quarantaine = 0), ");
            sbSQL.Append("COALESCE((SELECT addstr(cc2_2.compte, '|', cc2_2.libelle) FROM cpt_compte AS cc2_2 WHERE me.no_familleclient = cc2_2.no_familleclient AND cc2_2.no_societe = m.no_societe AND cc2_2.quarantaine = 0), ");
            sbSQL.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_familleclient IS null AND cc3.no_membre IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Client);
            // The final '' makes the column an empty string rather than NULL when no level
            // matched; the writers treat both as a missing account and throw.
            sbSQL.AppendFormat("COALESCE((SELECT addstr(cc3_2.compte, '|', cc3_2.libelle) FROM cpt_compte AS cc3_2 WHERE cc3_2.no_familleclient IS null AND cc3_2.no_membre IS null AND cc3_2.lien = {0} AND cc3_2.no_societe = m.no_societe AND cc3_2.quarantaine = 0), '')))))), ", (int)LienCompta.Client);
            // Column 6 is the amount summed over the grouped payment rows; its sign decides the
            // side in the writers.
            sbSQL.Append("SUM(mr.rg), ");
            sbSQL.Append("e.no_entvte ");
            sbSQL.Append("FROM modreg AS mr ");
            sbSQL.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = mr.no_ligvte) ");
            sbSQL.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
            sbSQL.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            sbSQL.Append("LEFT JOIN carte AS c ON(l.no_carte = c.no_carte) ");
            sbSQL.Append("LEFT JOIN membre AS me ON(me.no_membre = c.no_membre) ");
            sbSQL.Append("LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) ");
            // Only closed sales that are not quarantined. Because these conditions sit in WHERE,
            // rows whose left joins found no sale header drop out.
            sbSQL.Append("WHERE mr.quarantaine = 0 AND e.quarantaine = 0 AND e.cloture ");
            sbSQL.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));
            // A forced export takes every sale from DateDeb to DateFin inclusive, already exported
            // or not; a normal run takes only sales whose compta flag is still false.
            if (_Data.CronArgsCompta.ForceExport)
                sbSQL.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
            else
                sbSQL.Append("AND e.compta = false ");
            // Possibilité d'inclure les FCJ dans l'export
            if (!_Data.CronArgsCompta.IncludeFCJRegl)
                sbSQL.Append("AND l.typevente = 0 ");
            // The flags are masked with Type_Reglement and compared against three excluded values:
            // Remise, Remisefidelite and RemiseAuto (the discounts). These payments never reach
            // the journal.
            sbSQL.AppendFormat("AND r.flag & {0} != {1} AND r.flag & {0} != {2} AND r.flag & {0} != {3}", (int)ComportementReglement.Type_Reglement, (int)ComportementReglement.Remise, (int)ComportementReglement.Remisefidelite, (int)ComportementReglement.RemiseAuto);
            // When RbRemise is on, sales dated from the activation date onward also drop payments
            // whose masked type is BonCadeaux. Earlier sales keep them.
            if (_Data.UserParam.Comportement.RbRemise)
                sbSQL.AppendFormat(" AND (e.date_vte < '{0}' OR r.flag & {1} != {2})", StringSQL.FormatSQLDate(_Data.UserParam.Comportement.DateDActivation.Date), (int)ComportementReglement.Type_Reglement, (int)ComportementReglement.BonCadeaux);
            sbSQL.Append(" ");
            if (!_Data.CronArgsCompta.EntVte)
                sbSQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, l.n_debit, e.no_entvte, ");
            else
                sbSQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, e.no_entvte, ");
            // When the flags masked with Type_Reglement equal Espece, rows share key 0 and merge into one
            // sum per group. Every other payment row stays a separate line through its own
            // no_modreg.
            sbSQL.AppendFormat("CASE WHEN r.flag & {0} != {1} THEN mr.no_modreg ELSE 0 END, ", (int)ComportementReglement.Type_Reglement, (int)ComportementReglement.Espece);
            // The account expression is repeated in GROUP BY because it is selected without
            // aggregation. It must stay identical to the copy in the SELECT list above, so edit
            // both together.
            sbSQL.Append("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE me.no_membre = cc1.no_membre AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
            sbSQL.Append("COALESCE((SELECT addstr(cc1_2.compte, '|', cc1_2.libelle) FROM cpt_compte AS cc1_2 WHERE me.no_membre = cc1_2.no_membre AND cc1_2.no_societe = m.no_societe AND cc1_2.quarantaine = 0), ");
            sbSQL.Append("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE me.no_familleclient = cc2.no_familleclient AND cc2.no_magasin = m.no_magasin AND cc2.quarantaine = 0), ");
            sbSQL.Append("COALESCE((SELECT addstr(cc2_2.compte, '|', cc2_2.libelle) FROM cpt_compte AS cc2_2 WHERE me.no_familleclient = cc2_2.no_familleclient AND cc2_2.no_societe = m.no_societe AND cc2_2.quarantaine = 0), ");
            sbSQL.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_familleclient IS null AND cc3.no_membre IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Client);
            sbSQL.AppendFormat("COALESCE((SELECT addstr(cc3_2.compte, '|', cc3_2.libelle) FROM cpt_compte AS cc3_2 WHERE cc3_2.no_familleclient IS null AND cc3_2.no_membre IS null AND cc3_2.lien = {0} AND cc3_2.no_societe = m.no_societe AND cc3_2.quarantaine = 0), ''))))))", (int)LienCompta.Client);
            // UNION ALL keeps a customer row and a payment row even when they hold equal values;
            // UNION would merge such duplicates.
            sbSQL.Append(" UNION ALL ");
            sbSQL.Append("SELECT ");
            sbSQL.Append("'2' As type, ");
            sbSQL.Append("e.date_vte, ");
            sbSQL.Append("m.code_magasin, ");
            sbSQL.Append("e.caisse, ");
            if (!_Data.CronArgsCompta.EntVte)
                sbSQL.Append("l.n_debit, ");
            else
                sbSQL.Append("0, ");
            // Payment-method account lookup, where the first match wins: the account tied to this
            // payment method for the store, then for the company, then the generic
            // Reglements-linked account with no payment method, first for the store and then for
            // the company, else ''.
            sbSQL.Append("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE mr.no_reglement = cc1.no_reglement AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
            sbSQL.Append("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE mr.no_reglement = cc2.no_reglement AND cc2.no_societe = m.no_societe AND cc2.quarantaine = 0), ");
            sbSQL.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_reglement IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Reglements);
            sbSQL.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4  WHERE cc4.no_reglement IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), '')))), ", (int)LienCompta.Reglements);
            sbSQL.Append("SUM(mr.rg), ");
            sbSQL.Append("e.no_entvte ");
            sbSQL.Append("FROM modreg AS mr ");
            sbSQL.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = mr.no_ligvte) ");
            sbSQL.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
            sbSQL.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            // No carte or membre join on this side, since its account depends only on the payment
            // method.
            sbSQL.Append("LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) ");
            sbSQL.Append("WHERE mr.quarantaine = 0 AND e.quarantaine = 0 AND e.cloture ");
            sbSQL.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));
            if (_Data.CronArgsCompta.ForceExport)
                sbSQL.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
            else
                sbSQL.Append("AND e.compta = false ");
            // Possibilité d'inclure les FCJ dans l'export
            if (!_Data.CronArgsCompta.IncludeFCJRegl)
                sbSQL.Append("AND l.typevente = 0 ");
            // Same exclusions as the first SELECT. If the two differed, the customer side and the
            // payment-method side would no longer cover the same payments.
            sbSQL.AppendFormat("AND r.flag & {0} != {1} AND r.flag & {0} != {2} AND r.flag & {0} != {3}", (int)ComportementReglement.Type_Reglement, (int)ComportementReglement.Remise, (int)ComportementReglement.Remisefidelite, (int)ComportementReglement.RemiseAuto);
            if (_Data.UserParam.Comportement.RbRemise)
                sbSQL.AppendFormat(" AND (e.date_vte < '{0}' OR r.flag & {1} != {2})", StringSQL.FormatSQLDate(_Data.UserParam.Comportement.DateDActivation.Date), (int)ComportementReglement.Type_Reglement, (int)ComportementReglement.BonCadeaux);
            sbSQL.Append(" ");
            if (!_Data.CronArgsCompta.EntVte)
                sbSQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, l.n_debit, e.no_entvte, ");
            else
                sbSQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, e.no_entvte, ");
            // Same cash-merging key as the first SELECT, so cash is grouped the same way on both
            // sides.
            sbSQL.AppendFormat("CASE WHEN r.flag & {0} != {1} THEN mr.no_modreg ELSE 0 END, ", (int)ComportementReglement.Type_Reglement, (int)ComportementReglement.Espece);
            sbSQL.Append("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE mr.no_reglement = cc1.no_reglement AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
            sbSQL.Append("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE mr.no_reglement = cc2.no_reglement AND cc2.no_societe = m.no_societe AND cc2.quarantaine = 0), ");
            sbSQL.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_reglement IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Reglements);
            sbSQL.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4  WHERE cc4.no_reglement IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), ''))))", (int)LienCompta.Reglements);
            // Sorting by type last puts all type '1' rows before type '2' rows within each date,
            // store, register and debit. no_entvte is not a sort key. The EBP writer's line
            // counter relies on this order.
            if (!_Data.CronArgsCompta.EntVte)
                sbSQL.Append(") ORDER BY date_vte, code_magasin, caisse, n_debit, type");
            else
                sbSQL.Append(") ORDER BY date_vte, code_magasin, caisse, type");
            return sbSQL.ToString();
        }

        /// <summary>
        /// Marks this export as the Reglement journal.
        /// </summary>
        protected override JournauxCompta JournauxCompta => JournauxCompta.Reglement;

        /// <summary>
        /// Turns one query row into one semicolon-separated line. Its fields are: journal,
        /// formatted date, day of month, an empty field, label with account name, account number,
        /// two amount columns, store code, register and debit.
        /// </summary>
        protected override List<string> SQLWriteNormal(IDataReader Reader, string Journal)
        {
            List<string> res = new List<string>();
            StringBuilder sbTemp = new StringBuilder();
            string Type = Reader.GetString(0);
            string Libelle = Journal.ToUpper();
            sbTemp.Append(Libelle);
            sbTemp.Append(";");
            // Column 1 is written twice: once in the configured FormatDate and once as the bare
            // day of the month.
            sbTemp.AppendFormat("{0:" + _Data.CronArgsCompta.FormatDate + "}", Reader.GetDateTime(1));
            sbTemp.Append(";");
            sbTemp.Append(Reader.GetDateTime(1).Day.ToString());
            sbTemp.Append(";");
            sbTemp.Append(";");
            string Libelle1 = "";
            // The label names the store, the register and, unless EntVte is set, the debit
            // formatted by ProcedureFormatage.PCode. It is used both in the line and in the error
            // message.
            if (!_Data.CronArgsCompta.EntVte)
                Libelle1 = string.Format(LoadResources.LoadPack.Translate("Magasin {0}, Caisse {1}, Débit {2}"), Reader.GetInt32(2), Reader.GetInt16(3), ProcedureFormatage.PCode(null, Reader.GetInt64(4)));
            else
                Libelle1 = string.Format(LoadResources.LoadPack.Translate("Magasin {0}, Caisse {1}"), Reader.GetInt32(2), Reader.GetInt16(3));
            // A blank or NULL account means no cpt_compte level matched. The row is refused with
            // error 150995031 and a message that says whether the customer account or the
            // payment-method account is missing.
            if ((Reader.IsDBNull(5)) || (Reader.GetString(5).Trim() == ""))
                switch (Type)
                {
                    case "1":
                        throw new UEG_Exception(150995031, LoadResources.LoadPack.StringFormat("Erreur sur le compte client du {0} à la date du {1:d}", Libelle1, Reader.GetDateTime(1)));
                    case "2":
                        throw new UEG_Exception(150995031, LoadResources.LoadPack.Translate("Erreur sur le compte règlement du ") + Libelle1);
                }
            // The account string is split at '|'. The first part, trimmed and uppercased, is the
            // account number; the second part, if there is one, is the account name. Any further
            // parts are ignored.
            string[] s = Reader.GetString(5).Split('|');
            string Compte1 = s[0].Trim().ToUpper();
            string Compte2 = "";
            if (s.Length > 1)
                Compte2 = s[1].Trim();
            sbTemp.Append(Libelle1);
            sbTemp.Append(", ");
            sbTemp.Append(TemplateObjet.API.FormatString.Style(Compte2));
            sbTemp.Append(";");
            sbTemp.Append(Compte1);
            sbTemp.Append(";");
            decimal val = Reader.GetDecimal(6);
            // Amounts are always written as non-negative. A customer row puts a positive amount in
            // the first column and a negative one, negated, in the second; a payment row does the
            // opposite. With TailleDecimal 2, a customer row of -45.5 and a payment row of 45.5
            // both give 0;45.50, numbers styled by _Format.
            switch (Type)
            {
                case "1":
                    if (val < 0)
                        sbTemp.AppendFormat(_Format, "0;{0:n" + _Data.UserParam.Comportement.TailleDecimal + "}", -val);
                    else
                        sbTemp.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "};0", val);
                    break;
                case "2":
                    if (val >= 0)
                        sbTemp.AppendFormat(_Format, "0;{0:n" + _Data.UserParam.Comportement.TailleDecimal + "}", val);
                    else
                        sbTemp.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "};0", -val);
                    break;
            }
            sbTemp.Append(";");
            sbTemp.Append(Reader.GetInt32(2));
            sbTemp.Append(";");
            sbTemp.Append(Reader.GetInt16(3));
            sbTemp.Append(";");
            // Column 4 is used again here, so in EntVte mode this field holds the formatted
            // constant 0 from the query.
            sbTemp.Append(ProcedureFormatage.PCode(null, Reader.GetInt64(4)));
            res.Add(sbTemp.ToString());
            // Registers the sale header once, as 'v-' plus column 7. The check stops several rows
            // from the same sale from adding the same key twice.
            if (!_Data.DicEnt.ContainsKey("v-" + Reader.GetString(7)))
                _Data.DicEnt.Add("v-" + Reader.GetString(7), true);
            return res;
        }
        /// <summary>
        /// Writes the same row in the EBP comma layout: line number, date, journal, account number,
        /// an empty field, the quoted label, an empty quoted field, amount, D or C, an empty field,
        /// the currency from Monnaies, and a trailing comma.
        /// </summary>
        protected override List<string> SQLWriteEBP(IDataReader Reader, string Journal, ref int CptLine)
        {
            List<string> res = new List<string>();
            StringBuilder sbTemp = new StringBuilder();
            string Type = Reader.GetString(0);
            // Type strings compare as '1' < '2', so a drop from '2' back to '1' means the sorted
            // rows have reached a new group, and the counter passed by reference restarts at 1.
            // For types 1, 2, 2, 1 the fourth row resets it. MaxType keeps the last type between
            // calls.
            if (Type.CompareTo(MaxType) < 0)
                CptLine = 1;
            MaxType = Type;
            string Libelle = "";
            if (!_Data.CronArgsCompta.EntVte)
                Libelle = string.Format(LoadResources.LoadPack.Translate("Magasin {0}, Caisse {1}, Débit {2}"), Reader.GetInt32(2), Reader.GetInt16(3), ProcedureFormatage.PCode(null, Reader.GetInt64(4)));
            else
                Libelle = string.Format(LoadResources.LoadPack.Translate("Magasin {0}, Caisse {1}"), Reader.GetInt32(2), Reader.GetInt16(3));
            sbTemp.Append(CptLine.ToString());
            sbTemp.Append(",");
            sbTemp.AppendFormat("{0:" + _Data.CronArgsCompta.FormatDate + "}", Reader.GetDateTime(1));
            sbTemp.Append(",");
            sbTemp.Append(Journal.ToUpper());
            sbTemp.Append(",");
            if ((Reader.IsDBNull(5)) || (Reader.GetString(5).Trim() == ""))
                switch (Type)
                {
                    case "1":
                        throw new UEG_Exception(150995031, LoadResources.LoadPack.StringFormat("Erreur sur le compte client du {0} à la date du {1:d}", Libelle, Reader.GetDateTime(1)));
                    case "2":
                        throw new UEG_Exception(150995031, LoadResources.LoadPack.Translate("Erreur sur le compte règlement du ") + Libelle);
                }
            string[] s = Reader.GetString(5).Split('|');
            string Compte1 = s[0].Trim().ToUpper();
            string Compte2 = "";
            if (s.Length > 1)
                Compte2 = s[1].Trim();
            sbTemp.Append(Compte1);
            sbTemp.Append(",");
            sbTemp.Append(",");
            // The label is quoted so that the comma inside it does not split the field.
            sbTemp.Append("\"" + Libelle + ", " + TemplateObjet.API.FormatString.Style(Compte2) + "\"");
            sbTemp.Append(",");
            sbTemp.Append("\"\"");
            sbTemp.Append(",");
            decimal val = Reader.GetDecimal(6);
            // Sign handling mirrors the semicolon writer, but the side is a letter. A positive
            // customer amount is C and a positive payment amount is D; a negative amount swaps the
            // letter and is written negated. With two decimals, a payment row of -12 gives
            // 12.00,C.
            switch (Type)
            {
                case "1":
                    if (val < 0)
                        sbTemp.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},D", -val);
                    else
                        sbTemp.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},C", val);
                    break;
                case "2":
                    if (val >= 0)
                        sbTemp.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},D", val);
                    else
                        sbTemp.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},C", -val);
                    break;
            }
            sbTemp.Append(",");
            sbTemp.Append(",");
            // Currency code taken from CronArgsCompta.Monnaies, the same for every line.
            sbTemp.Append(_Data.CronArgsCompta.Monnaies);
            sbTemp.Append(",");
            res.Add(sbTemp.ToString());
            if (!_Data.DicEnt.ContainsKey("v-" + Reader.GetString(7)))
                _Data.DicEnt.Add("v-" + Reader.GetString(7), true);
            return res;
        }
    }
}
