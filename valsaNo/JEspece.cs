/*
 * Exports the cash journal of closed sales days in two text layouts: a semicolon-separated one and
 * a comma-separated EBP one. SQLLecture builds a single UNION query with five kinds of rows,
 * tagged '1' to '5': cash taken per sale or per debit, the day's cash total, register fees, cash
 * deposited at the bank, and the day's total expenses. Each row carries the accounting account to
 * use as a "compte|libelle" string. The base ExportJournal feeds every row of that query to
 * SQLWriteNormal or SQLWriteEBP. Each writer turns the row into one line and records the sale
 * header in _Data.DicEnt. Both writers read columns by position, so the nine-column layout and the
 * ORDER BY of the query must stay in step with them.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;

using TemplateObjet.ParamsControl;
using DalvaFen;
using RepGestionBase;
using logger;
using LoadResources;

namespace valsaNo
{
    class JEspece : ExportJournal
    {
        /// <summary>
        /// Every branch that picks payment modes by behaviour ANDs reglement.flag with this mask
        /// and compares the result with a ComportementReglement value, so flag bits outside the
        /// mask never affect the match.
        /// </summary>
        private const int MasqueFlagReglement = 133693440;
        /// <summary>
        /// Error code carried by every UEG_Exception that either writer throws when a row has no
        /// usable account string.
        /// </summary>
        private const int CodeErreurCompte = 150995031;

        /// <summary>
        /// A fixed journal kind for this exporter; it does not depend on the run arguments or the
        /// data.
        /// </summary>
        protected override JournauxCompta JournauxCompta
        {
            get { return JournauxCompta.Cash; }
        }

        /// <summary>
        /// The Data passed here becomes _Data. CronArgsCompta in it drives the query filters and
        /// the date, currency and grouping options. UserParam gives the decimal count, and DicEnt
        /// collects the exported sale headers.
        /// </summary>
        public JEspece(Data Data)
            : base(Data)
        {
        }

        /// <summary>
        /// Retourne la requête à utiliser pour obtenir les informations de la classe
        /// </summary>
        /// <returns></returns>
        protected override string SQLLecture()
        {
            // The opening parenthesis wraps the whole five-branch UNION and is closed just before
            // the final ORDER BY. Each branch must produce the same nine columns in the same
            // order: type, date_vte, code_magasin, caisse, debit number, account string, amount,
            // no_entvte and fee label. The writers read them by index 0 to 8.
            StringBuilder SB = new StringBuilder();
            SB.Append("(");
            
            /* RÉCUPÉRATION DES MONTANTS ESPÈCES */
            
            SB.Append("SELECT ");
            // Elément "type"
            SB.Append("'1' As type, ");
            // Date de vente
            SB.Append("e.date_vte, ");
            // Code magasin
            SB.Append("m.code_magasin, ");
            // With EntVte set, cash is summed per sale header rather than per debit. The debit
            // column is then the constant 0, and the GROUP BY below leaves out l.n_debit to match.
            SB.Append("e.caisse, ");
            if (!_Data.CronArgsCompta.EntVte)
                SB.Append("l.n_debit, ");
            else
                SB.Append("0, ");
            // The account is resolved in four steps, and the first non-null one wins. The steps
            // are: an account tied to this payment mode for the store, then for the store's
            // company, then a generic payments account (lien Reglements, no payment mode) for the
            // store, then for the company. When none exists the column is '', and the writers
            // throw on that.
            SB.Append("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE mr.no_reglement = cc1.no_reglement AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
            SB.Append("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE mr.no_reglement = cc2.no_reglement AND cc2.no_societe = m.no_societe AND cc2.quarantaine = 0), ");
            SB.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_reglement IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Reglements);
            SB.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4  WHERE cc4.no_reglement IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), '')))), ", (int)LienCompta.Reglements);
            // Sum of the cash payment amounts of the group. Rows whose payment modes resolve to
            // different accounts stay in separate groups because the account expression is
            // grouped.
            SB.Append("SUM(mr.rg), ");
            SB.Append("e.no_entvte,'' ");
            // These are LEFT JOINs, but the WHERE clause tests e.quarantaine, e.cloture and
            // r.flag. A payment with no matching sale line, header or payment mode gives NULL
            // there and is dropped.
            SB.Append("FROM modreg AS mr ");
            SB.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = mr.no_ligvte) ");
            SB.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
            SB.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            SB.Append("LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) ");
            // Only closed, non-quarantined sale headers of the stores listed in the run arguments
            // are read.
            SB.Append("WHERE mr.quarantaine = 0 AND e.quarantaine = 0 AND e.cloture ");
            SB.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));

            // A forced export takes every header dated between DateDeb and DateFin inclusive,
            // whether or not it was already exported. Otherwise only headers still marked compta =
            // false are taken, at any date.
            if (_Data.CronArgsCompta.ForceExport)
                SB.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
            else
                SB.Append("AND e.compta = false ");
            SB.Append("AND l.typevente = 0 ");  // N'envoit que les montants ventes
            // Keeps only payment modes whose masked flag equals the cash behaviour.
            SB.AppendFormat("AND r.flag & {0} = {1} ", MasqueFlagReglement, (int)ComportementReglement.Espece);
            // The GROUP BY must repeat the non-aggregated select expressions exactly, including
            // the whole COALESCE account chain. Any change to the select list here must be
            // mirrored there, or the query fails on an ungrouped column.
            if (!_Data.CronArgsCompta.EntVte)
                SB.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, l.n_debit, e.no_entvte, ");
            else
                SB.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, e.no_entvte, ");
            SB.Append("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE mr.no_reglement = cc1.no_reglement AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
            SB.Append("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE mr.no_reglement = cc2.no_reglement AND cc2.no_societe = m.no_societe AND cc2.quarantaine = 0), ");
            SB.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_reglement IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Reglements);
            SB.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4  WHERE cc4.no_reglement IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), ''))))", (int)LienCompta.Reglements);

            /* RÉCUPÉRATION DES MONTANTS TOTAUX ESPÈCES */
            
           SB.Append(" UNION ");
 
            // Type 2 is the cash total of each sale header. It uses the same filters as type 1, so
            // its amount equals the sum of that header's type-1 amounts. For example, cash rows of
            // 40 and 60 give a total row of 100. Only the generic payments account (steps three
            // and four of the chain) is looked up, because no single payment mode applies.
            SB.Append("SELECT ");
            // Elément "type"
            SB.Append("'2' As type, ");
            // Date de vente
            SB.Append("e.date_vte, ");
            // Code magasin
            SB.Append("m.code_magasin, ");
            SB.Append("e.caisse, ");
            // Total rows have no debit. This constant fills the fifth column so all branches stay
            // numeric. The writers still read and format it at index 4.
            SB.AppendFormat("{0}, ", long.MaxValue);
            SB.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_reglement IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Reglements);
            SB.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4  WHERE cc4.no_reglement IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), '')), ", (int)LienCompta.Reglements);
            SB.Append("SUM(mr.rg), ");
            SB.Append("e.no_entvte,'' ");
            SB.Append("FROM modreg AS mr ");
            SB.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = mr.no_ligvte) ");
            SB.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
            SB.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            SB.Append("LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) ");
            SB.Append("WHERE mr.quarantaine = 0 AND e.quarantaine = 0 AND e.cloture ");
            SB.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));

            if (_Data.CronArgsCompta.ForceExport)
                SB.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
            else
                SB.Append("AND e.compta = false ");
            SB.Append("AND l.typevente = 0 ");  // N'envoit que les montants ventes
            SB.AppendFormat("AND r.flag & {0} = {1} ", MasqueFlagReglement, (int)ComportementReglement.Espece);
            SB.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, e.no_entvte, ");
            SB.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_reglement IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Reglements);
            SB.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4  WHERE cc4.no_reglement IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), ''))", (int)LienCompta.Reglements);

            /* RÉCUPÉRATION DES MONTANTS FRAIS DE CAISSE */

            SB.Append(" UNION ");
            
            // Type 3 covers register fees. It differs from type 1 in three ways: it matches the
            // FraisCaisse behaviour, it has no typevente filter so any sale line kind counts, and
            // it groups by l.libelle. As a result each fee label of a header gets its own row,
            // with the label in column 8.
            SB.Append("SELECT ");
            // Elément "type"
            SB.Append("'3' As type, ");
            // Date de vente
            SB.Append("e.date_vte, ");
            // Code magasin
            SB.Append("m.code_magasin, ");
            SB.Append("e.caisse, ");
            if (!_Data.CronArgsCompta.EntVte)
                SB.Append("l.n_debit, ");
            else
                SB.Append("0, ");
            SB.Append("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE mr.no_reglement = cc1.no_reglement AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
            SB.Append("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE mr.no_reglement = cc2.no_reglement AND cc2.no_societe = m.no_societe AND cc2.quarantaine = 0), ");
            SB.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_reglement IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Reglements);
            SB.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4  WHERE cc4.no_reglement IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), '')))), ", (int)LienCompta.Reglements);
            SB.Append("SUM(mr.rg), ");
            SB.Append("e.no_entvte, ");
            SB.Append("l.libelle ");
            SB.Append("FROM modreg AS mr ");
            SB.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = mr.no_ligvte) ");
            SB.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
            SB.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            SB.Append("LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) ");
            SB.Append("WHERE mr.quarantaine = 0 AND e.quarantaine = 0 AND e.cloture ");
            SB.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));

            if (_Data.CronArgsCompta.ForceExport)
                SB.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
            else
                SB.Append("AND e.compta = false ");
            // Register fee payment modes only. The type 5 expenses subquery applies the same test.
            SB.AppendFormat("AND r.flag & {0} = {1} ", MasqueFlagReglement, (int)ComportementReglement.FraisCaisse);
            if (!_Data.CronArgsCompta.EntVte)
                SB.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, l.n_debit, e.no_entvte, l.libelle, ");
            else
                SB.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, e.no_entvte, l.libelle, ");
            SB.Append("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE mr.no_reglement = cc1.no_reglement AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
            SB.Append("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE mr.no_reglement = cc2.no_reglement AND cc2.no_societe = m.no_societe AND cc2.quarantaine = 0), ");
            SB.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_reglement IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Reglements);
            SB.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4  WHERE cc4.no_reglement IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), ''))))", (int)LienCompta.Reglements);

            /* RÉCUPÉRATION DES MONTANTS REMISE EN BANQUE ESPÈCES */
            
            SB.Append(" UNION ");

            // Type 4 is the cash put in the bank. Its amount comes from gestioncaisse.remiseespece
            // for the store's currency instead of from payment lines. Its payment mode is found by
            // type_reg equal to 'rbe', ignoring case, and that mode's no_reglement feeds the
            // account chain.
            SB.Append("SELECT ");
            // Elément "type"
            SB.Append("'4' As type, ");
            // Date de vente
            SB.Append("e.date_vte, ");
            // Code magasin
            SB.Append("m.code_magasin, ");
            SB.Append("e.caisse, ");
            SB.AppendFormat("{0}, ", long.MaxValue);
            SB.Append("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE r.no_reglement = cc1.no_reglement AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
            SB.Append("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE r.no_reglement = cc2.no_reglement AND cc2.no_societe = m.no_societe AND cc2.quarantaine = 0), ");
            SB.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_reglement IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Reglements);
            SB.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4  WHERE cc4.no_reglement IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), '')))), ", (int)LienCompta.Reglements);
            SB.Append("SUM(gc.remiseespece), ");
            SB.Append("e.no_entvte, ");
            SB.Append("'' ");
            SB.Append("FROM entvte AS e ");
            SB.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            // Only the gestioncaisse rows of the store's own currency (m.no_monnaies) are joined,
            // so amounts in other currencies do not enter the sum.
            SB.Append("LEFT JOIN gestioncaisse AS gc ON(e.no_entvte = gc.no_entvte AND gc.no_monnaies = m.no_monnaies) ");
            SB.Append("LEFT JOIN reglement AS r ON(lower(r.type_reg) = 'rbe') ");
            SB.Append("WHERE e.quarantaine = 0 AND e.cloture ");
            SB.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));

            if (_Data.CronArgsCompta.ForceExport)
                SB.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
            else
                SB.Append("AND e.compta = false ");
            SB.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, e.no_entvte, ");
            SB.Append("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE r.no_reglement = cc1.no_reglement AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
            SB.Append("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE r.no_reglement = cc2.no_reglement AND cc2.no_societe = m.no_societe AND cc2.quarantaine = 0), ");
            SB.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_reglement IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Reglements);
            SB.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4  WHERE cc4.no_reglement IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), ''))))", (int)LienCompta.Reglements);
            // Drops headers with no deposit. A sum of 0 fails the test, and a header with no
            // gestioncaisse row sums to NULL, which also fails it.
            SB.Append(" HAVING SUM(gc.remiseespece) <> 0");

            /* RÉCUPÉRATION DES MONTANTS TOTAUX DÉPENSES */

            SB.Append(" UNION ");

            // Type 5 is the day's total expenses of each sale header. It adds the header's
            // register fee payments to its cash deposit amounts, both taken from the derived table
            // depence, and books them on the generic payments account only.
            SB.Append("SELECT ");
            // Elément "type"
            SB.Append("'5' As type, ");
            // Date de vente
            SB.Append("e.date_vte, ");
            // Code magasin
            SB.Append("m.code_magasin, ");
            SB.Append("e.caisse, ");
            SB.AppendFormat("{0}, ", long.MaxValue);
            SB.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_reglement IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Reglements);
            SB.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4  WHERE cc4.no_reglement IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), '')), ", (int)LienCompta.Reglements);
            SB.Append("SUM(depence.rg), ");
            SB.Append("e.no_entvte,'' ");
            SB.Append("FROM entvte AS e ");
            SB.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");

            // Première partie
            SB.Append("LEFT JOIN (");

            // First source: each register fee payment amount, under the same header filters as
            // type 3 but without grouping.
            SB.Append("SELECT mr.rg, e.no_entvte ");
            SB.Append("FROM modreg AS mr ");
            SB.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = mr.no_ligvte) ");
            SB.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
            SB.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            SB.Append("LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) ");
            SB.Append("WHERE mr.quarantaine = 0 AND e.quarantaine = 0 AND e.cloture ");
            SB.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));

            if (_Data.CronArgsCompta.ForceExport)
                SB.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
            else
                SB.Append("AND e.compta = false ");
            SB.AppendFormat("AND r.flag & {0} = {1} ", MasqueFlagReglement, (int)ComportementReglement.FraisCaisse);

            // Jonction
            SB.Append(" UNION ALL ");

            // Seconde partie 
            SB.Append("SELECT DISTINCT gc.remiseespece AS rg, e.no_entvte ");
            // Second part: cash deposit amounts of the same closed days with their sale header,
            // each once: the join on the cash payment modes repeats them.
            SB.Append("FROM entvte AS e ");
            SB.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            SB.Append("LEFT JOIN gestioncaisse AS gc ON(e.no_entvte = gc.no_entvte AND gc.no_monnaies = m.no_monnaies) ");
            SB.AppendFormat("LEFT JOIN reglement AS r ON(r.flag & {0} = {1}) ", MasqueFlagReglement, (int)ComportementReglement.Espece);
            SB.Append("WHERE e.quarantaine = 0 AND e.cloture ");
            SB.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));

            if (_Data.CronArgsCompta.ForceExport)
                SB.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
            else
                SB.Append("AND e.compta = false ");

            // Fin
            SB.Append(") AS depence ON(depence.no_entvte = e.no_entvte) ");
            
            // The outer query repeats the header filters. The derived table only limits which
            // amounts attach, while this clause limits which headers produce a row.
            SB.Append("WHERE e.quarantaine = 0 AND e.cloture ");
            SB.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));
            if (_Data.CronArgsCompta.ForceExport)
                SB.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
            else
                SB.Append("AND e.compta = false ");
            SB.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, e.no_entvte, ");
            SB.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_reglement IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Reglements);
            SB.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4  WHERE cc4.no_reglement IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), ''))", (int)LienCompta.Reglements);
            // Headers whose fees and deposits add up to zero, or that have none, give no type 5
            // row.
            SB.Append(" HAVING SUM(depence.rg) <> 0");
            
            // Within each date, store and register, rows come out by type '1' to '5'. The type is
            // text, but single digits sort the same as numbers. n_debit orders rows inside a type
            // only when EntVte is off, because it is not a real column otherwise. The line counter
            // in SQLWriteEBP relies on this order.
            if (!_Data.CronArgsCompta.EntVte)
                SB.Append(") ORDER BY date_vte, code_magasin, caisse, type, n_debit");
            else
                SB.Append(") ORDER BY date_vte, code_magasin, caisse, type");

            return SB.ToString();
        }

        /// <summary>
        /// Ecrit une ligne dans un fichier au format ELFIC
        /// </summary>
        /// <param name="Reader"></param>
        /// <param name="Journal"></param>
        /// <returns></returns>
        protected override List<string> SQLWriteNormal(IDataReader Reader, string Journal)
        {
            // Builds one semicolon-separated line per row. The fields are: journal, formatted
            // date, day of month, an empty field, description, account, two amount columns, store
            // code, register and formatted debit number. The list returned always holds that
            // single line.
            List<string> List = new List<string>();
            StringBuilder SB = new StringBuilder();
            string type = Reader.GetString(0);

            SB.Append(Journal.ToUpper());
            SB.Append(";");
            // The date is formatted with the pattern FormatDate from the run arguments. The next
            // field is the bare day number, so the 7th of a month gives 7, not 07.
            SB.AppendFormat("{0:" + _Data.CronArgsCompta.FormatDate + "}", Reader.GetDateTime(1));
            SB.Append(";");
            SB.Append(Reader.GetDateTime(1).Day.ToString());
            SB.Append(";");
            SB.Append(";");
            string Info = "";
            // The debit number goes into the description only for per-debit rows, meaning types 1
            // and 3 with EntVte off. The other rows hold 0 or long.MaxValue in that column.
            if (_Data.CronArgsCompta.EntVte || (type != "1" && type != "3"))
                Info = string.Format(LoadPack.Translate("Magasin {0}, Caisse {1}"), Reader.GetInt32(2), Reader.GetInt16(3));
            else
                Info = string.Format(LoadPack.Translate("Magasin {0}, Caisse {1}, Débit {2}"), Reader.GetInt32(2), Reader.GetInt16(3), ProcedureFormatage.PCode(null, Reader.GetInt64(4)));

            SB.Append(Info);
            switch (type)
            {
                case "1":
                    SB.Append(LoadPack.Translate(", Espèce"));
                    break;
                case "3":
                    // Register fee rows add their line label, read from column 8, which only type
                    // 3 fills with real text.
                    SB.Append(LoadPack.Translate(", Frais de caisse : "));
                    SB.Append(Reader.GetString(8)); // Libellé frais
                    break;
                case "2":
                    SB.Append(LoadPack.Translate(", Total espèce du jour"));
                    break;
                case "5":
                    SB.Append(LoadPack.Translate(", Total dépenses du jour"));
                    break;
                case "4":
                    SB.Append(LoadPack.Translate(", Remise en banque"));
                    break;
            }
            SB.Append(";");
            // A NULL or blank account string stops the export with a message naming the kind of
            // account and the store and register. Info is built before this check so the message
            // can include it.
            if (Reader.IsDBNull(5) || Reader.GetString(5).Trim() == "")
            {
                switch (type)
                {
                    case "1":
                    case "4":
                        throw new UEG_Exception(CodeErreurCompte, LoadPack.Translate("Erreur sur le compte espèce du ") + Info);
                    case "2":
                    case "5":
                        throw new UEG_Exception(CodeErreurCompte, LoadPack.Translate("Erreur sur le compte total règlement du ") + Info);
                    case "3":
                        throw new UEG_Exception(CodeErreurCompte, LoadPack.Translate("Erreur sur le compte frais de caisse du ") + Info);
                }
            }
            // The account string has the form "compte|libelle". The part before the first '|' is
            // trimmed and upper-cased. If there is no '|', the whole string is the account.
            string[] Cpt = Reader.GetString(5).Split('|');
            string Compte             = Cpt[0].Trim().ToUpper();
            string LibelleCompte      = "";
            if (Cpt.Length > 1)
                LibelleCompte         = Cpt[1].Trim();
            
            SB.Append(Compte);
            SB.Append(";");
            // The amount is split over two columns, with the other column set to 0. Types 1 and 5
            // put a positive amount in the first column, and types 2, 3 and 4 put it in the
            // second. A negative amount is written as its absolute value in the opposite column.
            // With TailleDecimal 2 the pattern becomes {0:n2}, so a type 1 amount of -12.5 gives
            // 0;12.50, formatted through the provider _Format.
            decimal Montant = Reader.GetDecimal(6);
            switch (type)
            {
                case "1":
                case "5":
                    if (Montant < 0)
                        SB.AppendFormat(_Format, "0;{0:n" + _Data.UserParam.Comportement.TailleDecimal + "}", -Montant);
                    else
                        SB.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "};0", Montant);
                    break;
                case "3":
                case "4":
                case "2":
                    if (Montant >= 0)
                        SB.AppendFormat(_Format, "0;{0:n" + _Data.UserParam.Comportement.TailleDecimal + "}", Montant);
                    else
                        SB.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "};0", -Montant);
                    break;
            }
        
            SB.Append(";");
            // The trailing fields repeat the store code and register, then the debit number. Total
            // rows therefore show long.MaxValue run through PCode.
            SB.Append(Reader.GetInt32(2));
            SB.Append(";");
            SB.Append(Reader.GetInt16(3));
            SB.Append(";");
            SB.Append(ProcedureFormatage.PCode(null, Reader.GetInt64(4)));
            
            List.Add(SB.ToString());
            /* Sauvegarde de l'information : numéro du no_entvte pour permettre l'ajout à la table dbo.composants_compta_enventecompta */
            if (!_Data.DicEnt.ContainsKey("v-" + Reader.GetString(7)))
                _Data.DicEnt.Add("v-" + Reader.GetString(7), true);
            return List;
        }

        /// <summary>
        /// Ecrit une ligne dans un fichier EBP Comptabilité RM
        /// </summary>
        /// <param name="Reader"></param>
        /// <param name="Journal"></param>
        /// <returns></returns>
        protected override List<string> SQLWriteEBP(IDataReader Reader, string Journal, ref int CptLine)
        {
            // Builds one comma-separated EBP line per row. The fields are: line number, date,
            // journal, account, an empty field, quoted description, empty quoted field, amount
            // with a D or C side, an empty field and the currency.
            List<string> List = new List<string>();
            StringBuilder SB = new StringBuilder();
            string type = Reader.GetString(0);

            // The line number restarts at 1 in two cases: when the type goes down from the
            // previous row, or when the type moves from 1 or 2 to 3, 4 or 5. Rows arrive ordered
            // by date, store, register and type. For example, the sequence 1, 1, 2, 3, 5, 1
            // restarts at the 3 and again at the final 1. Types 1 and 2 therefore share a
            // numbering, as do 3, 4 and 5. This method only sets CptLine to 1 and never increments
            // it.
            if (type.CompareTo(this.MaxType) < 0 || ((type == "3" || type == "4" || type == "5") && (this.MaxType == "2" || this.MaxType == "1")))
                CptLine = 1;
            this.MaxType = type;
            string Info = "";
            if (_Data.CronArgsCompta.EntVte || (type != "1" && type != "3"))
                Info = string.Format(LoadPack.Translate("Magasin {0}, Caisse {1}"), Reader.GetInt32(2), Reader.GetInt16(3));
            else
                Info = string.Format(LoadPack.Translate("Magasin {0}, Caisse {1}, Débit {2}"), Reader.GetInt32(2), Reader.GetInt16(3), ProcedureFormatage.PCode(null, Reader.GetInt64(4)));
            // The current value of the shared counter is the first field of the line.
            SB.Append(CptLine.ToString());
            SB.Append(",");
            SB.AppendFormat("{0:" + _Data.CronArgsCompta.FormatDate + "}", Reader.GetDateTime(1));
            SB.Append(",");
            SB.Append(Journal.ToUpper());
            SB.Append(",");

            // Same blank-account check and messages as SQLWriteNormal. It runs before any account
            // field is written.
            if (Reader.IsDBNull(5) || Reader.GetString(5).Trim() == "")
            {
                switch (type)
                {
                    case "1":
                    case "4":
                        throw new UEG_Exception(CodeErreurCompte, LoadPack.Translate("Erreur sur le compte espèce du ") + Info);
                    case "2":
                    case "5":
                        throw new UEG_Exception(CodeErreurCompte, LoadPack.Translate("Erreur sur le compte total règlement du ") + Info);                       
                    case "3":
                        throw new UEG_Exception(CodeErreurCompte, LoadPack.Translate("Erreur sur le compte frais de caisse du ") + Info);
                }
            }

            string[] Cpt = Reader.GetString(5).Split('|');
            string Compte = Cpt[0].Trim().ToUpper();
            string LibelleCompte = "";
            if (Cpt.Length > 1)
                LibelleCompte = Cpt[1].Trim();

            SB.Append(Compte);
            SB.Append(",");
            SB.Append(",");
            // The description is wrapped in double quotes because it contains commas, such as
            // "Magasin 3, Caisse 1". A fee label from column 8 is inserted inside the quotes as it
            // is.
            SB.Append("\"");
            SB.Append(Info);
            switch (type)
            {
                case "1":
                    SB.Append(LoadPack.Translate(", Espèce"));
                    break;
                case "4":
                    SB.Append(LoadPack.Translate(", Remise en banque"));
                    break;
                case "2":
                    SB.Append(LoadPack.Translate(", Total espèce du jour"));
                    break;
                case "5":
                    SB.Append(LoadPack.Translate(", Total dépenses du jour"));
                    break;
                case "3":
                    SB.Append(LoadPack.Translate(", Frais de caisse : "));
                    SB.Append(Reader.GetString(8)); // Libellé frais
                    break;
            }
            SB.Append("\"");
            SB.Append(",");
            SB.Append("\"\"");
            SB.Append(",");
            // The side letter follows the same split as the other layout. Types 1 and 5 write a
            // positive amount with C and a negative one with D. Types 2, 3 and 4 write a positive
            // amount with D. The absolute value is always written. For example, with two decimals
            // a day total of 150 gives 150.00,D, while a cash row of 150 gives 150.00,C.
            decimal Montant = Reader.GetDecimal(6);
            switch (type)
            {
                case "1":
                case "5":
                    if (Montant < 0)
                        SB.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},D", -Montant);
                    else
                        SB.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},C", Montant);
                    break;
                case "4":
                case "2":
                case "3":
                    if (Montant >= 0)
                        SB.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},D", Montant);
                    else
                        SB.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},C", -Montant);
                    break;
            }

            SB.Append(",");
            SB.Append(",");
            // The currency comes from the run arguments, not from the row. The final comma leaves
            // an empty last field.
            SB.Append(_Data.CronArgsCompta.Monnaies);
            SB.Append(",");

            List.Add(SB.ToString());
            /* Sauvegarde de l'information : numéro du no_entvte pour permettre l'ajout à la table dbo.composants_compta_enventecompta */
            if (!_Data.DicEnt.ContainsKey("v-" + Reader.GetString(7)))
                _Data.DicEnt.Add("v-" + Reader.GetString(7), true);
            return List;
        }
    }
}
