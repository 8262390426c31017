/*
 * Exports the sales journal. SQLLecture builds one query whose rows are tagged '1' for client, '2'
 * for TVA and '3' for product lines of closed sales. Each row carries the date, shop code, till,
 * debit code, an account string, an amount and the sale header number. SQLWriteNormal turns each
 * row into a semicolon-separated line, and SQLWriteEBP turns it into a comma-separated line with a
 * running line number. Both writers read the export options from _Data and record each exported
 * header in _Data.DicEnt. Numbering in SQLWriteEBP depends on the ORDER BY at the end of the
 * query.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using DalvaFen;
using TemplateObjet.ParamsControl;
using logger;
using LoadResources;

namespace valsaNo
{
    /// <summary>
    /// Journal vente client
    /// </summary>
    class JVenteClient : ExportJournal
    {
        /// <summary>
        /// Tells the shared ExportJournal logic that these lines belong to the sales journal.
        /// </summary>
        protected override JournauxCompta JournauxCompta
        {
            get
            {
                return JournauxCompta.Vente;
            }
        }

        /// <summary>
        /// The Data passed here is what every method below reads as _Data.
        /// </summary>
        public JVenteClient(Data Data)
            : base(Data)
        { }

        protected override string SQLLecture()
        {
            StringBuilder SQL = new StringBuilder();
            // This parenthesis wraps all three SELECTs and is closed just before ORDER BY, so the
            // sort applies to the combined UNION result.
            SQL.Append("(");
            
            // entête
            SQL.Append("SELECT ");
            // The tag is a string, so the final sort places '1' before '2' before '3' inside each
            // date, shop and till group, and both writers switch on it.
            SQL.Append("'1' As type, ");
            SQL.Append("e.date_vte, ");
            SQL.Append("m.code_magasin, ");
            SQL.Append("e.caisse, ");

            // With EntVte set, the fifth column becomes a constant 0 and rows are totalled per
            // sale header instead of per debit; the GROUP BY and ORDER BY branches below change in
            // step with this one.
            if (!_Data.CronArgsCompta.EntVte)
                SQL.Append("l.n_debit, ");
            else
                SQL.Append("0, ");

            // compte (Plan early access onglet COMPTABILITE)
            SQL.Append("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE me.no_membre = cc1.no_membre AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
            // Together with the line above, this chain takes the first account found: member at
            // the shop, then member at the company, then client family at the shop, then family at
            // the company, then the generic client-linked account at the shop, then at the
            // company, and finally ''.
            SQL.Append("COALESCE((SELECT addstr(cc1_2.compte, '|', cc1_2.libelle) FROM cpt_compte AS cc1_2 WHERE me.no_membre = cc1_2.no_membre AND cc1_2.no_societe = m.no_societe AND cc1_2.quarantaine = 0), ");
            SQL.Append("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE me.no_familleclient = cc2.no_familleclient AND cc2.no_magasin = m.no_magasin AND cc2.quarantaine = 0), ");
            SQL.Append("COALESCE((SELECT addstr(cc2_2.compte, '|', cc2_2.libelle) FROM cpt_compte AS cc2_2 WHERE me.no_familleclient = cc2_2.no_familleclient AND cc2_2.no_societe = m.no_societe AND cc2_2.quarantaine = 0), ");
            SQL.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_familleclient IS null AND cc3.no_membre IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Client);
            SQL.AppendFormat("COALESCE((SELECT addstr(cc3_2.compte, '|', cc3_2.libelle) FROM cpt_compte AS cc3_2 WHERE cc3_2.no_familleclient IS null AND cc3_2.no_membre IS null AND cc3_2.lien = {0} AND cc3_2.no_societe = m.no_societe AND cc3_2.quarantaine = 0), '')", (int)LienCompta.Client);
            // Closes the five outer COALESCE calls; the sixth is closed inside the previous
            // string.
            SQL.AppendFormat("))))), ");
                        
            // Each detail is rounded to 2 decimals before summing, matching the per-detail
            // rounding in the TVA and product parts.
            SQL.Append("SUM(ROUND(d.pvt - d.remise, 2)), ");
            SQL.Append("e.no_entvte ");
            
            SQL.Append("FROM detvte AS d ");
            SQL.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) ");
            SQL.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
            SQL.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            // A line without a card leaves me null, so the member and family comparisons never
            // match and the generic client account is used.
            SQL.Append("LEFT JOIN carte AS c ON(l.no_carte = c.no_carte) ");
            SQL.Append("LEFT JOIN membre AS me ON(me.no_membre = c.no_membre) ");

            // Only non-quarantined details of closed, non-quarantined sale headers are exported.
            SQL.Append("WHERE d.quarantaine = 0 AND e.quarantaine = 0 AND e.cloture ");
            SQL.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));

            // A forced export takes every sale in the inclusive date range, even ones already
            // flagged; otherwise it takes any date still having compta = false.
            if (_Data.CronArgsCompta.ForceExport)
                SQL.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
            else
                SQL.Append("AND e.compta = false ");

            
            // The account expression is a non-aggregated output column, so it is repeated in GROUP
            // BY and must stay identical to the SELECT copy.
            if (!_Data.CronArgsCompta.EntVte)
                SQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, l.n_debit, e.no_entvte, ");
            else
                SQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, e.no_entvte, ");
 
            // compte (Plan early access onglet COMPTABILITE)
            SQL.Append("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE me.no_membre = cc1.no_membre AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
            SQL.Append("COALESCE((SELECT addstr(cc1_2.compte, '|', cc1_2.libelle) FROM cpt_compte AS cc1_2 WHERE me.no_membre = cc1_2.no_membre AND cc1_2.no_societe = m.no_societe AND cc1_2.quarantaine = 0), ");
            SQL.Append("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE me.no_familleclient = cc2.no_familleclient AND cc2.no_magasin = m.no_magasin AND cc2.quarantaine = 0), ");
            SQL.Append("COALESCE((SELECT addstr(cc2_2.compte, '|', cc2_2.libelle) FROM cpt_compte AS cc2_2 WHERE me.no_familleclient = cc2_2.no_familleclient AND cc2_2.no_societe = m.no_societe AND cc2_2.quarantaine = 0), ");
            SQL.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_familleclient IS null AND cc3.no_membre IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Client);
            SQL.AppendFormat("COALESCE((SELECT addstr(cc3_2.compte, '|', cc3_2.libelle) FROM cpt_compte AS cc3_2 WHERE cc3_2.no_familleclient IS null AND cc3_2.no_membre IS null AND cc3_2.lien = {0} AND cc3_2.no_societe = m.no_societe AND cc3_2.quarantaine = 0), '')", (int)LienCompta.Client);
            // Closes the COALESCE chain in the same way as in the SELECT list.
            SQL.AppendFormat(")))))");

            // UNION ALL keeps every row, even rows identical in every column.
            SQL.Append(" UNION ALL ");

            //TVA
            SQL.Append("SELECT ");
            // TVA rows use the same column layout, so the UNION lines up and the writers read
            // every type alike.
            SQL.Append("'2' As type, ");
            SQL.Append("e.date_vte, ");
            SQL.Append("m.code_magasin, ");
            SQL.Append("e.caisse, ");

            if (!_Data.CronArgsCompta.EntVte)
                SQL.Append("l.n_debit, ");
            else
                SQL.Append("0, ");

            // compte (Plan early access onglet COMPTABILITE)
            SQL.AppendFormat("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE COALESCE(mo.no_groupe_taxe, sf.no_groupe_taxe) = cc1.no_groupe_taxe AND cc1.no_magasin = m.no_magasin AND cc1.sens = {0} AND cc1.quarantaine = 0), ", (int)SensCompta.Credit);
            SQL.AppendFormat("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE COALESCE(mo.no_groupe_taxe, sf.no_groupe_taxe) = cc2.no_groupe_taxe AND cc2.no_societe = m.no_societe AND cc2.sens = {0} AND cc2.quarantaine = 0), ", (int)SensCompta.Credit);
            SQL.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_groupe_taxe IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.sens = {1} AND cc3.quarantaine = 0), ", (int)LienCompta.GroupeTaxe, (int)SensCompta.Credit);
            SQL.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4 WHERE cc4.no_groupe_taxe IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.sens = {1} AND cc4.quarantaine = 0), '')))), ", (int)LienCompta.GroupeTaxe, (int)SensCompta.Credit);

            // montant TVA
            SQL.Append("SUM(ROUND(d.pvt - d.remise, 2) - ROUND(SDIV(ROUND(d.pvt - d.remise, 2), d.taxe1) :: numeric, 2)), ");
            SQL.Append("e.no_entvte ");

            SQL.Append("FROM detvte AS d ");
            SQL.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) ");
            SQL.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
            SQL.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            
            // Here c is critmod, unlike the carte alias in the client part.
            SQL.Append("LEFT JOIN critmod AS c ON(c.no_critmod = d.no_critmod) ");
            SQL.Append("LEFT JOIN modele AS mo ON(c.no_modele = mo.no_modele) ");
            SQL.Append("LEFT JOIN sous_famille AS sf ON(sf.no_sous_famille = d.no_sous_famille) ");


            SQL.Append("WHERE d.quarantaine = 0 AND e.quarantaine = 0 AND e.cloture ");
            SQL.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));

            if (_Data.CronArgsCompta.ForceExport)
                SQL.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
            else
                SQL.Append("AND e.compta = false ");

            // Grouping also by d.taxe1 gives each tax rate its own TVA row.
            if (!_Data.CronArgsCompta.EntVte)
                SQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, l.n_debit, e.no_entvte, d.taxe1, ");
            else
                SQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, e.no_entvte, d.taxe1, ");

            // compte (Plan early access onglet COMPTABILITE)
            SQL.AppendFormat("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE COALESCE(mo.no_groupe_taxe, sf.no_groupe_taxe) = cc1.no_groupe_taxe AND cc1.no_magasin = m.no_magasin AND cc1.sens = {0} AND cc1.quarantaine = 0), ", (int)SensCompta.Credit);
            SQL.AppendFormat("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE COALESCE(mo.no_groupe_taxe, sf.no_groupe_taxe) = cc2.no_groupe_taxe AND cc2.no_societe = m.no_societe AND cc2.sens = {0} AND cc2.quarantaine = 0), ", (int)SensCompta.Credit);
            SQL.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_groupe_taxe IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.sens = {1} AND cc3.quarantaine = 0), ", (int)LienCompta.GroupeTaxe, (int)SensCompta.Credit);
            SQL.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4 WHERE cc4.no_groupe_taxe IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.sens = {1} AND cc4.quarantaine = 0), ''))))", (int)LienCompta.GroupeTaxe, (int)SensCompta.Credit);
            SQL.Append(" UNION ALL ");
            SQL.Append("SELECT ");
            // Product rows carry the remainder of each detail total after TVA.
            SQL.Append("'3' As type, ");
            SQL.Append("e.date_vte, ");
            SQL.Append("m.code_magasin, ");
            SQL.Append("e.caisse, ");

            if (!_Data.CronArgsCompta.EntVte)
                SQL.Append("l.n_debit, ");
            else
                SQL.Append("0, ");

            // compte (Plan early access onglet COMPTABILITE)
            SQL.AppendFormat("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_liencomptarfs AS lc LEFT JOIN cpt_compte AS cc1 ON(lc.no_cpt_compte = cc1.no_cpt_compte AND cc1.no_magasin = m.no_magasin AND cc1.sens = {0} AND cc1.quarantaine = 0) WHERE addstr(cc1.compte, '|', cc1.libelle) IS NOT NULL AND lc.no_sous_famille = d.no_sous_famille), ", (int)SensCompta.Credit);
            SQL.AppendFormat("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_liencomptarfs AS lc LEFT JOIN cpt_compte AS cc2 ON(lc.no_cpt_compte = cc2.no_cpt_compte AND cc2.no_societe = m.no_societe AND cc2.sens = {0} AND cc2.quarantaine = 0) WHERE addstr(cc2.compte, '|', cc2.libelle) IS NOT NULL AND lc.no_sous_famille = d.no_sous_famille), ", (int)SensCompta.Credit);
            SQL.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_cpt_compte IN(SELECT lc2.no_cpt_compte FROM cpt_liencomptarfs AS lc2 WHERE lc2.no_sous_famille IS null) AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.sens = {1} AND cc3.quarantaine = 0), ", (int)LienCompta.SousFamille, (int)SensCompta.Credit);
            SQL.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4 WHERE cc4.no_cpt_compte IN(SELECT lc2.no_cpt_compte FROM cpt_liencomptarfs AS lc2 WHERE lc2.no_sous_famille IS null) AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.sens = {1} AND cc4.quarantaine = 0), '')))), ", (int)LienCompta.SousFamille, (int)SensCompta.Credit);
            
            // For one detail with total T = ROUND(pvt - remise, 2), let R be ROUND(SDIV(T, taxe1),
            // 2). The product row gets R and the TVA row gets T - R. With T = 12.00 and R = 10.00,
            // the rows are 10.00 and 2.00, which add back to the 12.00 client row.
            SQL.Append("SUM(ROUND(SDIV(ROUND(d.pvt - d.remise, 2), d.taxe1) :: numeric, 2)), ");
            SQL.Append("e.no_entvte ");

            SQL.Append("FROM detvte AS d ");
            SQL.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) ");
            SQL.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
            SQL.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            

            SQL.Append("WHERE d.quarantaine = 0 AND e.quarantaine = 0 AND e.cloture ");
            SQL.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));

            if (_Data.CronArgsCompta.ForceExport)
                SQL.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
            else
                SQL.Append("AND e.compta = false ");

            // As for TVA, each tax rate yields a separate product row.
            if (!_Data.CronArgsCompta.EntVte)
                SQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, l.n_debit, e.no_entvte, d.taxe1, ");
            else
                SQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, e.no_entvte, d.taxe1, ");

            // compte (Plan early access onglet COMPTABILITE)
            SQL.AppendFormat("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_liencomptarfs AS lc LEFT JOIN cpt_compte AS cc1 ON(lc.no_cpt_compte = cc1.no_cpt_compte AND cc1.no_magasin = m.no_magasin AND cc1.sens = {0} AND cc1.quarantaine = 0) WHERE addstr(cc1.compte, '|', cc1.libelle) IS NOT NULL AND lc.no_sous_famille = d.no_sous_famille), ", (int)SensCompta.Credit);
            SQL.AppendFormat("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_liencomptarfs AS lc LEFT JOIN cpt_compte AS cc2 ON(lc.no_cpt_compte = cc2.no_cpt_compte AND cc2.no_societe = m.no_societe AND cc2.sens = {0} AND cc2.quarantaine = 0) WHERE addstr(cc2.compte, '|', cc2.libelle) IS NOT NULL AND lc.no_sous_famille = d.no_sous_famille), ", (int)SensCompta.Credit);
            SQL.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_cpt_compte IN(SELECT lc2.no_cpt_compte FROM cpt_liencomptarfs AS lc2 WHERE lc2.no_sous_famille IS null) AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.sens = {1} AND cc3.quarantaine = 0), ", (int)LienCompta.SousFamille, (int)SensCompta.Credit);
            SQL.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4 WHERE cc4.no_cpt_compte IN(SELECT lc2.no_cpt_compte FROM cpt_liencomptarfs AS lc2 WHERE lc2.no_sous_famille IS null) AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.sens = {1} AND cc4.quarantaine = 0), ''))))", (int)LienCompta.SousFamille, (int)SensCompta.Credit);
            
            // ORDER BY uses the column names of the first SELECT. In EntVte mode the fifth column
            // is an unnamed 0, so n_debit cannot appear, and type stays last so client, TVA and
            // product rows follow each other in that order.
            if (!_Data.CronArgsCompta.EntVte)
                SQL.Append(") ORDER BY date_vte, code_magasin, caisse, n_debit, type");
            else
                SQL.Append(") ORDER BY date_vte, code_magasin, caisse, type");

            return SQL.ToString();
        }

        /// <summary>
        /// Reads columns 0 to 7 as type, date, shop code, till, debit, account, amount and header
        /// number, and returns a single semicolon-separated line.
        /// </summary>
        protected override List<string> SQLWriteNormal(IDataReader Reader, string Journal)
        {
            List<String> Retour = new List<String>();

            StringBuilder Str = new StringBuilder();

            String Type = Reader.GetString(0);


            // The line opens with the upper-cased journal, the date in FormatDate and the day of
            // the month, for example 7 on the seventh, followed by an empty field.
            Str.Append(Journal.ToUpper());
            Str.Append(";");
            Str.AppendFormat("{0:" + _Data.CronArgsCompta.FormatDate + "}", Reader.GetDateTime(1));
            Str.Append(";");
            Str.Append(Reader.GetDateTime(1).Day.ToString());
            Str.Append(";");
            Str.Append(";");

            String Info = "";

            // Info names the shop and till, and the debit too unless lines are totalled per
            // header; it serves both as label prefix and as error context.
            if (!_Data.CronArgsCompta.EntVte)
                Info = string.Format(LoadPack.Translate("Magasin {0}, Caisse {1}, Débit {2}"), Reader.GetInt32(2), Reader.GetInt16(3), ProcedureFormatage.PCode(null, Reader.GetInt64(4)));
            else
                Info = string.Format(LoadPack.Translate("Magasin {0}, Caisse {1}"), Reader.GetInt32(2), Reader.GetInt16(3));

            // A null or blank account stops the export with an exception whose text depends on the
            // row type; the TVA message carries no date.
            if (Reader.IsDBNull(5) || Reader.GetString(5).Trim() == "") // pas de compte
            {
                switch (Type)
                { 
                    case "1":
                        throw new UEG_Exception(150995031, LoadResources.LoadPack.StringFormat("Erreur sur le compte client du {0} à la date du {1:d}", Info, Reader.GetDateTime(1)));
                    case "2":
                        throw new UEG_Exception(150995031, LoadPack.Translate("Erreur sur le compte TVA du ") + Info);
                    case "3":
                        throw new UEG_Exception(150995031, LoadResources.LoadPack.StringFormat("Erreur sur le compte produit du {0} à la date du {1:d}", Info, Reader.GetDateTime(1)));
                }
            }

            // The account is the text before the first '|', trimmed and upper-cased; the label is
            // the second piece only, so anything after a second '|' is dropped.
            String[] StrCptLib = Reader.GetString(5).Split('|');

            String Cpt = StrCptLib[0].Trim().ToUpper();

            String Lib = "";
            if (StrCptLib.Length > 1)
                Lib = StrCptLib[1].Trim();

            Str.Append(Info);
            Str.Append(", ");
            Str.Append(TemplateObjet.API.FormatString.Style(Lib));
            Str.Append(";");
            Str.Append(Cpt);
            Str.Append(";");

            decimal Montant = Reader.GetDecimal(6);

            switch (Type)
            {
            case "1":
                // Amounts are always written non-negative, and the sign picks the column. A client
                // amount of 5.50 with TailleDecimal 2 gives 0;5.50, while -5.50 gives 5.50;0. TVA
                // and product rows use the mirror rule, formatted through _Format.
                if (Montant >= 0)
                    Str.AppendFormat(_Format, "0;{0:n" + _Data.UserParam.Comportement.TailleDecimal + "}", Montant);
                else
                    Str.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "};0", -Montant);
                    break;
                case "2":
                case "3":
                    if (Montant < 0)
                        Str.AppendFormat(_Format, "0;{0:n" + _Data.UserParam.Comportement.TailleDecimal + "}", -Montant);
                    else
                        Str.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "};0", Montant);
                    break;
            }
                
            // The line ends with the shop code, the till and the debit code from column 4, which
            // holds the constant 0 in EntVte mode.
            Str.Append(";");
            Str.Append(Reader.GetInt32(2));
            Str.Append(";");
            Str.Append(Reader.GetInt16(3));
            Str.Append(";");
            Str.Append(ProcedureFormatage.PCode(null, Reader.GetInt64(4)));

            Retour.Add(Str.ToString());

            // Records the sale header under "v-" plus its number; the check prevents a second Add
            // when several rows share one header.
            if (!_Data.DicEnt.ContainsKey("v-" + Reader.GetString(7)))
                _Data.DicEnt.Add("v-" + Reader.GetString(7), true);

            return Retour;
        }

        /// <summary>
        /// Builds a comma-separated line whose first field is CptLine. The caller owns the counter
        /// and it is not incremented here; this method only resets it when a new group starts.
        /// </summary>
        protected override List<string> SQLWriteEBP(IDataReader Reader, string Journal, ref int CptLine)
        {
            List<String> Retour = new List<String>();

            StringBuilder Str = new StringBuilder();
            string Type = Reader.GetString(0);

            // Because rows arrive sorted with type last, a drop in type marks a new group. After
            // rows of types 1, 2 and 3, a type 1 row compares lower than "3", so numbering
            // restarts at 1.
            if(Type.CompareTo(MaxType) < 0)
                CptLine = 1;
            MaxType = Type;

            string Info = "";

            if (!_Data.CronArgsCompta.EntVte)
                Info = string.Format(LoadPack.Translate("Magasin {0}, Caisse {1}, Débit {2}"), Reader.GetInt32(2), Reader.GetInt16(3), ProcedureFormatage.PCode(null, Reader.GetInt64(4)));
            else
                Info = string.Format(LoadPack.Translate("Magasin {0}, Caisse {1}"), Reader.GetInt32(2), Reader.GetInt16(3));

            
            Str.Append(CptLine.ToString());
            Str.Append(",");
            Str.AppendFormat("{0:" + _Data.CronArgsCompta.FormatDate + "}", Reader.GetDateTime(1));
            Str.Append(",");
            Str.Append(Journal.ToUpper());
            Str.Append(",");


            // A missing account fails exactly as in SQLWriteNormal.
            if (Reader.IsDBNull(5) || Reader.GetString(5).Trim() == "") // pas de compte
            {
                switch (Type)
                { 
                    case "1":
                        throw new UEG_Exception(150995031, LoadResources.LoadPack.StringFormat("Erreur sur le compte client du {0} à la date du {1:d}", Info, Reader.GetDateTime(1)));
                    case "2":
                        throw new UEG_Exception(150995031, LoadPack.Translate("Erreur sur le compte TVA du ") + Info);
                    case "3":
                        throw new UEG_Exception(150995031, LoadResources.LoadPack.StringFormat("Erreur sur le compte produit du {0} à la date du {1:d}", Info, Reader.GetDateTime(1)));
                }
            }

            String[] StrCptLib = Reader.GetString(5).Split('|');

            String Cpt = StrCptLib[0].Trim().ToUpper();

            String Lib = "";

            if (StrCptLib.Length > 1)
                Lib = StrCptLib[1].Trim();

            // Layout: account, an empty field, the quoted label, an empty quoted field, the
            // amount, D or C, an empty field, the currency from Monnaies and a trailing comma.
            Str.Append(Cpt);
            Str.Append(",");
            Str.Append(",");
            // Quoting keeps the commas inside Info, as in "Magasin 3, Caisse 1", from splitting
            // the label into several fields.
            Str.Append("\"");
            Str.Append(Info);
            Str.Append(", ");
            Str.Append(TemplateObjet.API.FormatString.Style(Lib));
            Str.Append("\"");
            Str.Append(",");
            Str.Append("\"\"");
            Str.Append(",");
            
            decimal Montant = Reader.GetDecimal(6);
            switch (Type)
            {
            case "1":
                // The amount is written non-negative with D or C taken from the sign. A client
                // amount of -5.50 gives 5.50,D and 5.50 gives 5.50,C, while a TVA or product
                // amount of 2.00 gives 2.00,D. A positive client amount thus lands on C here and
                // in the second amount column of SQLWriteNormal.
                if (Montant < 0)   
                    Str.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},D", -Montant);
                else
                    Str.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},C", Montant);
                break;
            case "2":
            case "3":
                if (Montant >= 0)
                    Str.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},D", Montant);
                else
                    Str.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},C", -Montant);
                break;
            }
            

            
            
            // These two commas end the D or C field and leave an empty field before the currency.
            Str.Append(",");
            Str.Append(",");
            Str.Append(_Data.CronArgsCompta.Monnaies);
            Str.Append(",");


            Retour.Add(Str.ToString());

            // Records the header exactly as SQLWriteNormal does, so either output format marks the
            // same headers.
            if (!_Data.DicEnt.ContainsKey("v-" + Reader.GetString(7)))
                _Data.DicEnt.Add("v-" + Reader.GetString(7), true);

            return Retour;
        }
    }
}
