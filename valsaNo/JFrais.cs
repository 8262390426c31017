/*
 * Builds the lines of the fees journal export. SQLLecture sums modreg payment amounts whose
 * payment type flags match FraisCaisse, grouped per sale date, shop, cash desk and sale, and per
 * debit when EntVte is off. SQLWriteNormal (semicolon layout) and SQLWriteEBP (comma layout) turn
 * each row into one accounting line. Both read columns by position (0 type, 1 date, 2 shop code, 3
 * cash desk, 4 debit, 5 "account|label", 6 sum, 7 sale id), so the SELECT order must stay in step
 * with them. Each written row also records its sale in _Data.DicEnt under a "v-" key.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using DalvaFen;
using TemplateObjet.API;
using logger;

namespace valsaNo
{
    class JFrais : ExportJournal
    {
        #region attributs privés

        /// <summary>
        /// Fixes this exporter to the fees journal.
        /// </summary>
        protected override JournauxCompta JournauxCompta
        {
            get
            {
                return JournauxCompta.Frais;
            }
        }

        #endregion

        #region constructeur
        /// <summary>
        /// Keeps the shared Data, which holds the run arguments, user parameters and DicEnt used
        /// below.
        /// </summary>
        public JFrais(Data Data)
            : base(Data)
        {
        }
        #endregion

        #region SQLLecture
        protected override  string SQLLecture()
        {
            StringBuilder SQL = new StringBuilder();
                    
            SQL.Append("SELECT ");
            // Constant type column; both writers emit an amount, or raise the missing-account
            // error, only for type "1".
            SQL.Append("'1' As type, ");
            SQL.Append("e.date_vte, ");
            SQL.Append("m.code_magasin, ");
            SQL.Append("e.caisse, ");
            // With EntVte set, column 4 is the constant 0 and n_debit is left out of the GROUP BY
            // below, so all debits of one sale add into one row; this branch must match the GROUP
            // BY branch.
            if (!_Data.CronArgsCompta.EntVte)
                SQL.Append("l.n_debit, ");
            else
                SQL.Append("0, ");
            // Account cascade taking the first non-null: the account for this payment method at
            // shop level, then at company level, then the client-linked account with no payment
            // method at shop level, then at company level, else ''. For example, with no shop row
            // but a company row for the method, the company account wins. Each hit is
            // "compte|libelle".
            SQL.Append("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE mr.no_reglement = cc1.no_reglement AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
            SQL.Append("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE mr.no_reglement = cc2.no_reglement AND cc2.no_societe = m.no_societe AND cc2.quarantaine = 0), ");
            SQL.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_reglement IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Client);
            SQL.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4  WHERE cc4.no_reglement IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), '')))), ", (int)LienCompta.Client);
            SQL.Append("SUM(mr.rg), ");
            SQL.Append("e.no_entvte ");
            SQL.Append("FROM modreg AS mr ");
            // These are LEFT JOINs, but the WHERE conditions on e and r are never true for NULL
            // columns, so unmatched rows drop out.
            SQL.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = mr.no_ligvte) ");
            SQL.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
            SQL.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            SQL.Append("LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) ");
            // Only non-quarantined payments of non-quarantined, closed sales.
            SQL.Append("WHERE mr.quarantaine = 0 AND e.quarantaine = 0 AND e.cloture ");
            SQL.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));
            // ForceExport re-reads an inclusive date range whatever the compta flag; otherwise
            // only sales not yet flagged as exported are read.
            if (_Data.CronArgsCompta.ForceExport)
                SQL.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
            else
                SQL.Append("AND e.compta = false ");
            // Masks the payment flags with Type_Reglement and keeps only rows whose type bits
            // equal FraisCaisse.
            SQL.AppendFormat("AND r.flag & {0} = {1} ",  (int)ComportementReglement.Type_Reglement,  (int)ComportementReglement.FraisCaisse);
            // The account expression is repeated because it is a non-aggregated select column; the
            // debit branch mirrors the one in the SELECT.
            if (!_Data.CronArgsCompta.EntVte)
                SQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, l.n_debit, e.no_entvte, ");
            else
                SQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, e.no_entvte, ");
            SQL.Append("COALESCE((SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 WHERE mr.no_reglement = cc1.no_reglement AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
            SQL.Append("COALESCE((SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 WHERE mr.no_reglement = cc2.no_reglement AND cc2.no_societe = m.no_societe AND cc2.quarantaine = 0), ");
            SQL.AppendFormat("COALESCE((SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 WHERE cc3.no_reglement IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Client);
            SQL.AppendFormat("COALESCE((SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4  WHERE cc4.no_reglement IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), ''))))", (int)LienCompta.Client);

            return SQL.ToString();
        }
        #endregion

        #region SQLWriteNormal
        /// <summary>
        /// Writes one line: journal; date; piece; empty auxiliary; label; account; two amount
        /// columns; shop; cash desk; debit code.
        /// </summary>
        protected override List<string> SQLWriteNormal(IDataReader Reader, string Journal)
        {
            List<string> ListEcr = new List<string>();

            StringBuilder StrLine = new StringBuilder();

            //TYPE 
            string Type = Reader.GetString(0);

            //JOURNAL
            StrLine.Append(Journal.ToUpper());
            StrLine.Append(";");

            //DATE
            StrLine.AppendFormat("{0:" + _Data.CronArgsCompta.FormatDate + "}", Reader.GetDateTime(1));
            // The piece number is the day of month of the sale date, e.g. "14" for a sale on the
            // 14th, so all rows of a day share it.
            StrLine.Append(";");
           
            //N° DE PIECE
            StrLine.Append(Reader.GetDateTime(1).Day.ToString());
            StrLine.Append(";");
           
            //NUM AUXILIAIRE
            StrLine.Append(";");

            // The debit code appears in the label only when EntVte is off, matching column 4 of
            // the query.
            string Libelle = "";
            if (!_Data.CronArgsCompta.EntVte)
                Libelle = String.Format(LoadResources.LoadPack.Translate("Magasin {0}, Caisse {1}, Débit {2}"), Reader.GetInt32(2), Reader.GetInt16(3), ProcedureFormatage.PCode(null, Reader.GetInt64(4)));
            else
                Libelle = String.Format(LoadResources.LoadPack.Translate("Magasin {0}, Caisse {1}"), Reader.GetInt32(2), Reader.GetInt16(3));

            // An empty or null account on a type "1" row aborts the export with UEG_Exception,
            // naming the shop and cash desk.
            if (Reader.IsDBNull(5) || Reader.GetString(5).Trim() == "")
                switch (Type)
                {
                    case "1":
                        throw new UEG_Exception(150995031, LoadResources.LoadPack.Translate("Erreur sur le compte règlement du ") + Libelle);
                }

            //COMPTE/CONSUMPTION CENTRALIZED PAYMENT
            string[] Split = Reader.GetString(5).Split('|');
            // Text before '|' is the account, trimmed and uppercased; text after it is an optional
            // label, empty when there is no '|'. For example "411000|Clients" gives "411000" and
            // "Clients".
            string Compte = Split[0].Trim().ToUpper();
            string CompteLibelle = "";
            if (Split.Length > 1)
                CompteLibelle = Split[1].Trim();

            //LIBELLE/NOM SHOP, CASH DESK CASH DESK, IDENTIFIER
            StrLine.Append(Libelle);
            StrLine.Append(", ");
            StrLine.Append(FormatString.Style(CompteLibelle));
            StrLine.Append(";");

            //REGLEMENT
            StrLine.Append(Compte);
            StrLine.Append(";");

            // MONTANT/AMOUNT
            decimal Montant = Reader.GetDecimal(6);
            switch (Type)
            {
                case "1":
                    // A negative sum goes into the second amount column as a positive value,
                    // otherwise into the first; e.g. -12.5 with TailleDecimal 2 gives "0;12.50".
                    if (Montant < 0)
                        StrLine.AppendFormat(_Format, "0;{0:n" + _Data.UserParam.Comportement.TailleDecimal + "}", -Montant);
                    else
                        StrLine.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "};0", Montant);
                    break;
            }
            StrLine.Append(";");

            //NO_MAGASIN
            StrLine.Append(Reader.GetInt32(2));
            StrLine.Append(";");

            //NO_CAISSE
            StrLine.Append(Reader.GetInt16(3));
            StrLine.Append(";");

            //CODE ENTREPOT
            StrLine.Append(ProcedureFormatage.PCode(null, Reader.GetInt64(4)));

            ListEcr.Add(StrLine.ToString());

            // A sale can yield several rows (one per debit), so its "v-" key is added only once.
            if (!_Data.DicEnt.ContainsKey("v-" + Reader.GetString(7)))
                _Data.DicEnt.Add("v-" + Reader.GetString(7), true);

            return ListEcr;
        }
        #endregion

        #region SQLWriteEBP
        /// <summary>
        /// Writes one EBP line: line number, date, journal, account, empty piece, quoted label,
        /// empty quoted code, amount with D or C, an empty field, then the currency.
        /// </summary>
        protected override List<string> SQLWriteEBP(IDataReader Reader, string Journal, ref int CptLine)
        {
            List<string> ListEcr = new List<string>();

            StringBuilder StrLine = new StringBuilder();

            //TYPE 
            string Type = Reader.GetString(0);

            //MaxType permet savoir si on a changé de type comparé à la précédente
            if (Type.CompareTo(MaxType) < 0)
                CptLine = 1;

            // Stores the type for the next call's comparison; this method never increments
            // CptLine, it only resets it through ref.
            MaxType = Type;

            string Libelle = "";
            if (!_Data.CronArgsCompta.EntVte)
                Libelle = String.Format(LoadResources.LoadPack.Translate("Magasin {0}, Caisse {1}, Débit {2}"), Reader.GetInt32(2), Reader.GetInt16(3), ProcedureFormatage.PCode(null, Reader.GetInt64(4)));
            else
                Libelle = String.Format(LoadResources.LoadPack.Translate("Magasin {0}, Caisse {1}"), Reader.GetInt32(2), Reader.GetInt16(3));

            //N° LIGNE
            StrLine.Append(CptLine.ToString());
            StrLine.Append(",");

            //DATE
            StrLine.AppendFormat("{0:" + _Data.CronArgsCompta.FormatDate + "}", Reader.GetDateTime(1));
            StrLine.Append(",");

            //JOURNAL
            StrLine.Append(Journal.ToUpper());
            StrLine.Append(",");

            // Same rule as in the semicolon writer: a missing account on a type "1" row stops the
            // export.
            if (Reader.IsDBNull(5) || Reader.GetString(5).Trim() == "")
                switch (Type)
                {
                    case "1":
                        throw new UEG_Exception(150995031, LoadResources.LoadPack.Translate("Erreur sur le compte règlement du ") + Libelle);
                }

            //COMPTE/CONSUMPTION CENTRALIZED PAYMENT
            string[] Split = Reader.GetString(5).Split('|');
            string Compte = Split[0].Trim().ToUpper();
            string CompteLibelle = "";
            if (Split.Length > 1)
                CompteLibelle = Split[1].Trim();
            StrLine.Append(Compte);
            StrLine.Append(",");

            //N° DE PIECE
            StrLine.Append(",");

            //LIBELLE/NOM SHOP, CASH DESK CASH DESK, IDENTIFIER
            StrLine.Append("\"");
            StrLine.Append(Libelle);
            StrLine.Append(", ");
            StrLine.Append(FormatString.Style(CompteLibelle));
            StrLine.Append("\"");
            StrLine.Append(",");

            //CODE
            StrLine.Append("\"\"");
            StrLine.Append(",");

            //MONTANT/AMOUNT
            decimal Montant = Reader.GetDecimal(6);
            switch (Type)
            {
                case "1":
                    // A negative sum is written positive with D, otherwise with C; e.g. 30 with
                    // two decimals gives "30.00,C".
                    if (Montant < 0)
                        StrLine.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},D", -Montant);
                    else
                        StrLine.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},C", Montant);
                    break;
            }
            StrLine.Append(",");

            StrLine.Append(",");

            //CODE DEVISE
            StrLine.Append(",");
            // Currency code from the run arguments; the line ends with a trailing comma.
            StrLine.Append(_Data.CronArgsCompta.Monnaies);
            StrLine.Append(",");

            ListEcr.Add(StrLine.ToString());

            // Marks the sale in DicEnt with the same "v-" key as the semicolon writer, once per
            // sale.
            if (!_Data.DicEnt.ContainsKey("v-" + Reader.GetString(7)))
                _Data.DicEnt.Add("v-" + Reader.GetString(7), true);

            return ListEcr;
        }
        #endregion
    }
}
