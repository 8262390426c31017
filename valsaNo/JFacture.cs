/*
 * Builds the purchase-invoice accounting journal for the selected stores and writes one export
 * line per result row, in either a semicolon layout or an EBP comma layout. SQLLecture returns
 * three kinds of row per stock entry. Type 1 is the supplier account with the tax-included amount.
 * Type 2 is the tax account with the tax amount only. Type 3 is the product account with the
 * pre-tax amount. SQLWriteNormal and SQLWriteEBP each read one of these rows by column position (0
 * type, 1 date, 2 store code, 3 entry code, 4 collection label, 5 "account|label", 6 amount, 7
 * entry number) and set debit or credit from the type and the sign. Both writers record each entry
 * number in the shared _Data.DicEnt. SQLWriteEBP also carries MaxType and the caller's CptLine
 * from one row to the next, so it depends on the row order the query sets.
 */
using logger;
using LoadResources;
using DalvaFen;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using TemplateObjet;
using TemplateObjet.API;
using TemplateObjet.ParamsControl;

namespace valsaNo
{
    /// <summary>
    /// Supplies the invoice-specific query and line formats to the ExportJournal base, which owns
    /// _Data, _Format and MaxType.
    /// </summary>
    class JFacture : ExportJournal
    {
        /// <summary>
        /// Identifies this exporter as the invoice journal.
        /// </summary>
        override protected JournauxCompta JournauxCompta
        {
            get { return JournauxCompta.Facture; }
        }

        public JFacture(Data Data)
            : base(Data)
        {

        }

        /// <summary>
        /// Returns a single UNION ALL of three SELECTs with identical filters, so that for any
        /// entry the supplier, tax and product rows come from the same set of detail lines. For
        /// example, 3 units at pa 10.00 with taxe1 1.20 give type 1 = 36.00, type 2 = 6.00 and type
        /// 3 = 30.00, so the two debits balance the credit.
        /// </summary>
        protected override string SQLLecture()
        {
            StringBuilder CmdSql = new StringBuilder();

            CmdSql.Append("(");
            CmdSql.Append("SELECT ");
            CmdSql.Append("'1' As type, ");
            CmdSql.Append("e.date_ent, ");
            CmdSql.Append("m.code_magasin, ");
            CmdSql.Append("e.code_ent, ");
            CmdSql.Append("c.libelle, ");
            // Account lookup falls through four levels: the supplier's own account for this store,
            // then for the store's company, then the store default (no supplier, lien =
            // Fournisseur), then the company default. If none match, the value is an empty string,
            // which the writers reject. Quarantined accounts are skipped at every level.
            CmdSql.Append("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE f.no_fournisseur = cc1.no_fournisseur AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
            CmdSql.Append("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE f.no_fournisseur = cc2.no_fournisseur AND cc2.no_societe = m.no_societe AND cc2.quarantaine = 0), ");
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_fournisseur IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Fournisseur);
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4 WHERE cc4.no_fournisseur IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), '')))), ", (int)LienCompta.Fournisseur);
            // taxe1 is applied as a multiplier, and each detail line is rounded to 2 decimals
            // before summing.
            CmdSql.Append("SUM(ROUND(d.qt_liv * d.pa * d.taxe1, 2)), ");
            CmdSql.Append("e.no_entmvt ");
            CmdSql.Append("FROM detmvt AS d ");
            CmdSql.Append("LEFT JOIN ligmvt AS l ON(l.no_ligmvt = d.no_ligmvt) ");
            CmdSql.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
            CmdSql.Append("LEFT JOIN collection AS c ON(e.no_collection = c.no_collection) ");
            CmdSql.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            CmdSql.Append("LEFT JOIN fournisseur AS f ON(f.no_fournisseur = e.no_fournisseur) ");
            // Only entries with quarantaine = 0, maj = 2 and one of the seven invoice-like flag
            // types are read, and only for the stores listed in the cron arguments.
            CmdSql.Append("WHERE e.quarantaine = 0 AND e.maj = 2 ");
            CmdSql.AppendFormat("AND (e.flag_type = {0} OR e.flag_type = {1} OR e.flag_type = {2} OR e.flag_type = {3} OR e.flag_type = {4} OR e.flag_type = {5} OR e.flag_type = {6}) ", (int)TypeFlagEnt.Facture, (int)TypeFlagEnt.ImportEdi, (int)TypeFlagEnt.Echange, (int)TypeFlagEnt.FactureLiee, (int)TypeFlagEnt.ImportEdiInt, (int)TypeFlagEnt.FactureLieeEchange, (int)TypeFlagEnt.TransfertInvIm);
            CmdSql.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));

            // In forced mode every entry dated between DateDeb and DateFin (both inclusive) is
            // re-read, whether or not it was already exported. Otherwise only entries with compta
            // = false are read.
            if (_Data.CronArgsCompta.ForceExport)
                CmdSql.AppendFormat("AND e.date_ent >= '{0}' AND e.date_ent <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
            else
                CmdSql.Append("AND e.compta = false ");
            // The GROUP BY repeats the whole account expression because it is not an aggregate.
            // Grouping also by d.taxe1 yields one row per tax rate, so an entry with two rates
            // gives two rows of each type.
            CmdSql.Append("GROUP BY e.date_ent, m.code_magasin, e.code_ent, c.libelle, e.no_entmvt, d.taxe1, ");
            CmdSql.Append("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE f.no_fournisseur = cc1.no_fournisseur AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
            CmdSql.Append("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE f.no_fournisseur = cc2.no_fournisseur AND cc2.no_societe = m.no_societe AND cc2.quarantaine = 0), ");
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_fournisseur IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Fournisseur);
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4 WHERE cc4.no_fournisseur IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), ''))))", (int)LienCompta.Fournisseur);
            // UNION ALL keeps the duplicate rows that UNION would merge, such as two identical tax
            // rows for different rates on the same account.
            CmdSql.Append(" UNION ALL ");

            CmdSql.Append("SELECT ");
            CmdSql.Append("'2' As type, ");
            CmdSql.Append("e.date_ent, ");
            CmdSql.Append("m.code_magasin, ");
            CmdSql.Append("e.code_ent, ");
            CmdSql.Append("c.libelle, ");
            // The tax account is chosen from the model's tax group, restricted to debit-side
            // accounts, with the same four-level store, company and default fallback as the
            // supplier account.
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE mo.no_groupe_taxe = cc1.no_groupe_taxe AND cc1.no_magasin = m.no_magasin AND cc1.sens = {0} AND cc1.quarantaine = 0), ", (int)SensCompta.Debit);
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE mo.no_groupe_taxe = cc2.no_groupe_taxe AND cc2.no_societe = m.no_societe AND cc2.sens = {0} AND cc2.quarantaine = 0), ", (int)SensCompta.Debit);
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_groupe_taxe IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.sens = {1} AND cc3.quarantaine = 0), ", (int)LienCompta.GroupeTaxe, (int)SensCompta.Debit);
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4 WHERE cc4.no_groupe_taxe IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.sens = {1} AND cc4.quarantaine = 0), '')))), ", (int)LienCompta.GroupeTaxe, (int)SensCompta.Debit);
            // (taxe1 - 1) keeps only the tax part. For example, a multiplier of 1.20 on 30.00
            // gives 6.00, rounded per line to 2 decimals.
            CmdSql.Append("SUM(ROUND(d.qt_liv * d.pa * (d.taxe1 - 1), 2)) , ");
            CmdSql.Append("e.no_entmvt ");
            CmdSql.Append("FROM detmvt AS d ");
            CmdSql.Append("LEFT JOIN ligmvt AS l ON(l.no_ligmvt = d.no_ligmvt) ");
            CmdSql.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
            CmdSql.Append("LEFT JOIN collection AS c ON(e.no_collection = c.no_collection) ");
            CmdSql.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            CmdSql.Append("LEFT JOIN critmod AS cm ON(cm.no_critmod = l.no_critmod) ");
            CmdSql.Append("LEFT JOIN modele AS mo ON(cm.no_modele = mo.no_modele) ");
            CmdSql.Append("WHERE e.quarantaine = 0 AND e.maj = 2 ");
            CmdSql.AppendFormat("AND (e.flag_type = {0} OR e.flag_type = {1} OR e.flag_type = {2} OR e.flag_type = {3} OR e.flag_type = {4} OR e.flag_type = {5} OR e.flag_type = {6}) ", (int)TypeFlagEnt.Facture, (int)TypeFlagEnt.ImportEdi, (int)TypeFlagEnt.Echange, (int)TypeFlagEnt.FactureLiee, (int)TypeFlagEnt.ImportEdiInt, (int)TypeFlagEnt.FactureLieeEchange, (int)TypeFlagEnt.TransfertInvIm);
            CmdSql.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));

            if (_Data.CronArgsCompta.ForceExport)
                CmdSql.AppendFormat("AND e.date_ent >= '{0}' AND e.date_ent <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
            else
                CmdSql.Append("AND e.compta = false ");

            CmdSql.Append("GROUP BY e.date_ent, m.code_magasin, e.code_ent, c.libelle, e.no_entmvt, d.taxe1, ");
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE mo.no_groupe_taxe = cc1.no_groupe_taxe AND cc1.no_magasin = m.no_magasin AND cc1.sens = {0} AND cc1.quarantaine = 0), ", (int)SensCompta.Debit);
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE mo.no_groupe_taxe = cc2.no_groupe_taxe AND cc2.no_societe = m.no_societe AND cc2.sens = {0} AND cc2.quarantaine = 0), ", (int)SensCompta.Debit);
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_groupe_taxe IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.sens = {1} AND cc3.quarantaine = 0), ", (int)LienCompta.GroupeTaxe, (int)SensCompta.Debit);
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4 WHERE cc4.no_groupe_taxe IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.sens = {1} AND cc4.quarantaine = 0), ''))))", (int)LienCompta.GroupeTaxe, (int)SensCompta.Debit);
            
            CmdSql.Append(" UNION ALL ");

            CmdSql.Append("SELECT ");
            CmdSql.Append("'3' As type, ");
            CmdSql.Append("e.date_ent, ");
            CmdSql.Append("m.code_magasin, ");
            CmdSql.Append("e.code_ent, ");
            CmdSql.Append("c.libelle, ");
            // The product account comes from the link table between sub-families and accounts. It
            // tries the model's sub-family at store level, then at company level, then links with
            // no sub-family (lien = SousFamille) at store and company level.
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_liencomptarfs AS lc LEFT JOIN cpt_compte AS cc1 ON(lc.no_cpt_compte = cc1.no_cpt_compte AND cc1.no_magasin = m.no_magasin AND cc1.sens = {0} AND cc1.quarantaine = 0) WHERE addstr(cc1.compte, '|', cc1.libelle) IS NOT NULL AND  lc.no_sous_famille = mo.no_sous_famille), ", (int)SensCompta.Debit);
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_liencomptarfs AS lc LEFT JOIN cpt_compte AS cc2 ON(lc.no_cpt_compte = cc2.no_cpt_compte AND cc2.no_societe = m.no_societe AND cc2.sens = {0} AND cc2.quarantaine = 0) WHERE addstr(cc2.compte, '|', cc2.libelle) IS NOT NULL AND lc.no_sous_famille = mo.no_sous_famille), ", (int)SensCompta.Debit);
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_cpt_compte IN(SELECT lc2.no_cpt_compte FROM cpt_liencomptarfs AS lc2 WHERE lc2.no_sous_famille IS null) AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.sens = {1} AND cc3.quarantaine = 0), ", (int)LienCompta.SousFamille, (int)SensCompta.Debit);
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4 WHERE cc4.no_cpt_compte IN(SELECT lc2.no_cpt_compte FROM cpt_liencomptarfs AS lc2 WHERE lc2.no_sous_famille IS null) AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.sens = {1} AND cc4.quarantaine = 0), '')))), ", (int)LienCompta.SousFamille, (int)SensCompta.Debit);
            // This amount is not rounded, unlike the supplier and tax amounts, so decimals beyond
            // 2 reach the writers as-is.
            CmdSql.Append("SUM(d.qt_liv * d.pa) , ");
            CmdSql.Append("e.no_entmvt ");
            CmdSql.Append("FROM detmvt AS d ");
            CmdSql.Append("LEFT JOIN ligmvt AS l ON(l.no_ligmvt = d.no_ligmvt) ");
            CmdSql.Append("LEFT JOIN entmvt AS e ON(e.no_entmvt = l.no_entmvt) ");
            CmdSql.Append("LEFT JOIN collection AS c ON(e.no_collection = c.no_collection) ");
            CmdSql.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            CmdSql.Append("LEFT JOIN critmod AS cm ON(cm.no_critmod = l.no_critmod) ");
            CmdSql.Append("LEFT JOIN modele AS mo ON(cm.no_modele = mo.no_modele) ");
            CmdSql.Append("WHERE e.quarantaine = 0 AND e.maj = 2 ");
            CmdSql.AppendFormat("AND (e.flag_type = {0} OR e.flag_type = {1} OR e.flag_type = {2} OR e.flag_type = {3} OR e.flag_type = {4} OR e.flag_type = {5} OR e.flag_type = {6}) ", (int)TypeFlagEnt.Facture, (int)TypeFlagEnt.ImportEdi, (int)TypeFlagEnt.Echange, (int)TypeFlagEnt.FactureLiee, (int)TypeFlagEnt.ImportEdiInt, (int)TypeFlagEnt.FactureLieeEchange, (int)TypeFlagEnt.TransfertInvIm);
            CmdSql.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));

            if (_Data.CronArgsCompta.ForceExport)
                CmdSql.AppendFormat("AND e.date_ent >= '{0}' AND e.date_ent <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
            else
                CmdSql.Append("AND e.compta = false ");

            // Grouped the same way as the two other branches, so there is one product row per
            // entry, tax rate and account.
            CmdSql.Append("GROUP BY e.date_ent, m.code_magasin, e.code_ent, c.libelle, e.no_entmvt, d.taxe1, ");
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_liencomptarfs AS lc LEFT JOIN cpt_compte AS cc1 ON(lc.no_cpt_compte = cc1.no_cpt_compte AND cc1.no_magasin = m.no_magasin AND cc1.sens = {0} AND cc1.quarantaine = 0) WHERE addstr(cc1.compte, '|', cc1.libelle) IS NOT NULL AND  lc.no_sous_famille = mo.no_sous_famille), ", (int)SensCompta.Debit);
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_liencomptarfs AS lc LEFT JOIN cpt_compte AS cc2 ON(lc.no_cpt_compte = cc2.no_cpt_compte AND cc2.no_societe = m.no_societe AND cc2.sens = {0} AND cc2.quarantaine = 0) WHERE addstr(cc2.compte, '|', cc2.libelle) IS NOT NULL AND lc.no_sous_famille = mo.no_sous_famille), ", (int)SensCompta.Debit);
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_cpt_compte IN(SELECT lc2.no_cpt_compte FROM cpt_liencomptarfs AS lc2 WHERE lc2.no_sous_famille IS null) AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.sens = {1} AND cc3.quarantaine = 0), ", (int)LienCompta.SousFamille, (int)SensCompta.Debit);
            CmdSql.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4 WHERE cc4.no_cpt_compte IN(SELECT lc2.no_cpt_compte FROM cpt_liencomptarfs AS lc2 WHERE lc2.no_sous_famille IS null) AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.sens = {1} AND cc4.quarantaine = 0), ''))))", (int)LienCompta.SousFamille, (int)SensCompta.Debit);
            
            // Sorting by type last puts each entry's rows in the order 1, 2, 3. SQLWriteEBP relies
            // on this order to detect where a new entry starts.
            CmdSql.Append(") ORDER BY date_ent, code_magasin, libelle, code_ent, type");

            return CmdSql.ToString();
        }

        /// <summary>
        /// Builds one semicolon line:
        /// journal;date;day;;label;account;debit;credit;store;collection;code. It throws if the row
        /// has no account.
        /// </summary>
        protected override List<string> SQLWriteNormal(IDataReader Reader, string Journal)
        {
            List<string> Liste = new List<string>();

            StringBuilder CmdSql = new StringBuilder();
            // The type arrives as the text '1', '2' or '3' from the query, not as a number, so the
            // switches below compare strings.
            string Type = Reader.GetString(0);

            // The journal code is upper-cased so that the output does not depend on how the caller
            // spelled it.
            CmdSql.Append(Journal.ToUpper());
            CmdSql.Append(";");

            // The date is written with the pattern from the cron arguments, and then the day of
            // month on its own. For 2 March that second field is "2". The empty field after it is
            // kept to preserve the column count.
            CmdSql.AppendFormat("{0:" + _Data.CronArgsCompta.FormatDate + "}", Reader.GetDateTime(1));
            CmdSql.Append(";");
            CmdSql.Append(Reader.GetDateTime(1).Day.ToString());
            CmdSql.Append(";");
            CmdSql.Append(";");

            // The label is built from a translated template filled with the store code, the
            // collection label and the entry code formatted by PCode. The same text is reused in
            // the error messages.
            string BEn = LoadPack.Translate("Magasin {0}, Collection {1} et numéro de bon {2}");
            string BonEnt = string.Format(BEn, Reader.GetInt32(2), Reader.GetString(4), ProcedureFormatage.PCode(null, Reader.GetInt64(3)));

            //test si on a le numero de compte
            if (Reader.IsDBNull(5) || Reader.GetString(5).Trim() == "")
                switch (Type)
                {
                    // Every type has its own message, so the error says which of the three lookups
                    // failed. An empty string counts as missing, just like NULL.
                    case "1":
                        throw new UEG_Exception(150995031, new object[] { LoadPack.Translate("Erreur sur le compte fournisseur du ") + BonEnt });
                    case "2":
                        throw new UEG_Exception(150995031, new object[] { LoadPack.Translate("Erreur sur le compte TVA du ") + BonEnt });
                    case "3":
                        throw new UEG_Exception(150995031, new object[] { LoadPack.Translate("Erreur sur le compte produit du ") + BonEnt });
                }

            //[<compte>|<libelle>]
            string[] Sep = Reader.GetString(5).Split('|');

            // With "401000|Supplier X" the account becomes "401000" and the label "Supplier X".
            // Without a '|' the label stays empty.
            string Compte = Sep[0].Trim().ToUpper();
            string Libelle = "";
            if (Sep.Length > 1)
                Libelle = Sep[1].Trim();

            // The account's label is appended to the entry description after going through
            // FormatString.Style.
            CmdSql.Append(BonEnt);
            CmdSql.Append(", ");
            CmdSql.Append(FormatString.Style(Libelle));
            CmdSql.Append(";");

            CmdSql.Append(Compte);
            CmdSql.Append(";");

            // Column 6 is the summed amount; it can be negative, for instance for exchanges, and
            // its sign decides the side below.
            decimal ValCol = Reader.GetDecimal(6);

            //faire test pour avoir le signe et afficher
            switch (Type)
            {
                // The supplier row goes to credit: a positive or zero amount prints "0;amount". A
                // negative amount is written as a positive debit. The number of decimals comes
                // from TailleDecimal, and _Format gives the culture. For example, 36 with 2
                // decimals prints 0;36.00 under a dot-decimal culture.
                case "1":
                    if (ValCol >= 0)
                        CmdSql.AppendFormat(_Format, "0;{0:n" + _Data.UserParam.Comportement.TailleDecimal + "}", ValCol);
                    else
                        CmdSql.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "};0", -ValCol);
                    break;
                // Tax and product rows go to debit. A negative amount is negated and moved to
                // credit, so printed amounts are never negative. Zero prints on the debit side.
                case "2":
                case "3":
                    if (ValCol < 0)
                        CmdSql.AppendFormat(_Format, "0;{0:n" + _Data.UserParam.Comportement.TailleDecimal + "}", -ValCol);
                    else
                        CmdSql.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "};0", ValCol);
                    break;
            }

            // The trailing store, collection and code fields repeat the values already inside the
            // label, as separate columns.
            CmdSql.Append(";");
            CmdSql.Append(Reader.GetInt32(2));
            CmdSql.Append(";");
            CmdSql.Append(Reader.GetString(4));
            CmdSql.Append(";");
            CmdSql.Append(ProcedureFormatage.PCode(null, Reader.GetInt64(3)));

            // Only one line is ever added, but a list is returned to fit the base signature.
            Liste.Add(CmdSql.ToString());

            // Several rows share the same entry, so the key "l-" plus the entry number is added
            // only once. Adding it twice to the dictionary would throw.
            if (!_Data.DicEnt.ContainsKey("l-" + Reader.GetString(7)))
                _Data.DicEnt.Add("l-" + Reader.GetString(7), true);

            return Liste;
        }

        /// <summary>
        /// Builds one EBP comma line: line number, date, journal, account, an empty field, the
        /// quoted label, an empty quoted field, the amount, D or C, two empty fields and the
        /// currency.
        /// </summary>
        protected override List<string> SQLWriteEBP(IDataReader Reader, string Journal, ref int CptLine)
        {
            List<string> Liste = new List<string>();

            StringBuilder CmdSql = new StringBuilder();
            string Type = Reader.GetString(0);

            // When the type drops below the previous row's type (for example from "3" back to
            // "1"), a new entry has started and the line counter goes back to 1. Two rows of the
            // same type in a row, such as two tax rates, do not reset it.
            if (Type.CompareTo(MaxType) < 0)
                CptLine = 1;

            // MaxType keeps this row's type for the comparison on the next call.
            MaxType = Type;

            string BEn = LoadPack.Translate("Magasin {0}, Collection {1} et numéro de bon {2}");
            string BonEnt = string.Format(BEn, Reader.GetInt32(2), Reader.GetString(4), ProcedureFormatage.PCode(null, Reader.GetInt64(3)));

            // The line number comes from the caller's counter, which is passed by reference and is
            // only reset here.
            CmdSql.Append(CptLine.ToString());
            CmdSql.Append(",");
            CmdSql.AppendFormat("{0:" + this._Data.CronArgsCompta.FormatDate + "}", Reader.GetDateTime(1));
            CmdSql.Append(",");
            CmdSql.Append(Journal.ToUpper());
            CmdSql.Append(",");

            //test si on a le numero de compte
            if (Reader.IsDBNull(5) || Reader.GetString(5).Trim() == "")
            {
                // A missing or blank account stops the export with a message that names the
                // supplier, tax or product account of this entry.
                switch (Type)
                {
                    case "1":
                        throw new UEG_Exception(150995031, new object[] { LoadPack.Translate("Erreur sur le compte fournisseur du ") + BonEnt });
                    case "2":
                        throw new UEG_Exception(150995031, new object[] { LoadPack.Translate("Erreur sur le compte TVA du ") + BonEnt });
                    case "3":
                        throw new UEG_Exception(150995031, new object[] { LoadPack.Translate("Erreur sur le compte produit du ") + BonEnt });
                }
            }

            //[<compte>|<libelle>]
            string[] Sep = Reader.GetString(5).Split('|');

            string Compte = Sep[0].Trim().ToUpper();
            string Libelle = "";
            if (Sep.Length > 1)
                Libelle = Sep[1].Trim();

            // The double comma leaves an empty field between the account and the label.
            CmdSql.Append(Compte);
            CmdSql.Append(",");
            CmdSql.Append(",");
            // The label is wrapped in double quotes because it contains a comma itself ("Magasin
            // …, Collection …").
            CmdSql.Append("\"");
            CmdSql.Append(BonEnt);
            CmdSql.Append(", ");
            CmdSql.Append(FormatString.Style(Libelle));
            CmdSql.Append("\"");
            CmdSql.Append(",");
            CmdSql.Append("\"\"");
            CmdSql.Append(",");    

            // The sign of the summed amount together with the row type decides between D and C.
            decimal ValCol = Reader.GetDecimal(6);

            //faire test pour avoir le signe et afficher
            switch (Type)
            {
                // Supplier rows are C when the amount is zero or positive. A negative amount
                // prints as its absolute value with D, for example -36 gives 36.00,D.
                case "1":
                    if (ValCol < 0)
                        CmdSql.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},D", -ValCol);
                    else
                        CmdSql.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},C", ValCol);
                    break;
                // Tax and product rows are D when the amount is zero or positive, otherwise C with
                // the amount negated, so the D/C column carries the sign.
                case "2":
                case "3":
                    if (ValCol >= 0)
                        CmdSql.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},D", ValCol);
                    else
                        CmdSql.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},C", -ValCol);
                    break;
            }

            CmdSql.Append(",");
            CmdSql.Append(",");
            // The currency comes from the cron arguments and is followed by a trailing comma.
            CmdSql.Append(_Data.CronArgsCompta.Monnaies);
            CmdSql.Append(",");

            Liste.Add(CmdSql.ToString());

            // Records the entry as exported once, the same way SQLWriteNormal does, whichever
            // layout is used.
            if (!_Data.DicEnt.ContainsKey("l-" + Reader.GetString(7)))
                _Data.DicEnt.Add("l-" + Reader.GetString(7), true);

            return Liste;
        }

    }
}
