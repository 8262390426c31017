/*
 * Exports the simple sales journal: SQLLecture builds one query whose rows hold a kind ('1'
 * product, '2' tax, '3' payment), sale date, store code, till, debit number or 0, an
 * "account|label" string, an amount and the sale header id. For each row, SQLWriteNormal or
 * SQLWriteEBP turns it into one semicolon- or comma-separated line, reading the columns by
 * position. Both writers throw UEG_Exception when a row has no account. Both also record the sale
 * header in _Data.DicEnt under the key "v-" plus its id. The date filter, store list, header mode,
 * currency and decimal count come from _Data.CronArgsCompta and _Data.UserParam.
 */
using System.Collections.Generic;
using System.Data;
using System.Text;
using LoadResources;
using logger;
using DalvaFen;
using TemplateObjet.API;

namespace valsaNo
{
	/// <summary>
	/// Export de journal des ventes.
	/// </summary>
	internal class JVenteSimple : ExportJournal
	{
		/// <summary>
		/// Récupère le type de journal.
		/// </summary>
		protected override JournauxCompta	JournauxCompta		{get{return JournauxCompta.VenteSimple;}}

		/// <summary>
		/// Constructeur.
		/// </summary>
		public JVenteSimple(Data Data) : base(Data){}
		
		/// <summary>
		/// Procédure d'écriture de fichier pour les exports classiques.
		/// </summary>
		protected override List<string> SQLWriteNormal(IDataReader Reader, string Journal)
		{
			List<string>	ListLigne	= new List<string>();
			StringBuilder	Builder		= new StringBuilder();
			// Column 0 is the row kind written by SQLLecture. It picks both the error message when
			// the account is missing and which side of the entry the amount goes to.
			string			Type		= Reader.GetString(0);
			
			// Récupération du journal dans les variables
			Builder.Append(Journal.ToUpper());
			// Field order in the normal format: journal, formatted date, day of month, empty piece
			// number, label, account, debit, credit, store, till, debit code.
			Builder.Append(";");
			
			// Récupération de la date d'écriture
			Builder.AppendFormat("{0:" + _Data.CronArgsCompta.FormatDate + "}", Reader.GetDateTime(1));
			Builder.Append(";");
			
			// Récupération du premier jour d'écriture.
			Builder.Append(Reader.GetDateTime(1).Day.ToString());
			Builder.Append(";");
			
			// Récupération du numéro de pièce, vide en vente simple
			Builder.Append(";");
			
			// Création de la première partie du libellé - 30 caractères max pour cette partie
			string Libelle = "";
			// With EntVte on, the query returns 0 instead of the debit number, so the debit part
			// is left out of the label. For example, store 12 and till 3 give the translated
			// "Magasin 12, Caisse 3".
			if(!_Data.CronArgsCompta.EntVte)
				Libelle = string.Format(LoadPack.Translate("Magasin {0}, Caisse {1}, Débit {2}"), Reader.GetInt32(2), Reader.GetInt16(3), ProcedureFormatage.PCode(null, Reader.GetInt64(4)));
			else
				Libelle = string.Format(LoadPack.Translate("Magasin {0}, Caisse {1}"), Reader.GetInt32(2), Reader.GetInt16(3));
			
			// Construction du début de libellé
			if(Reader.IsDBNull(5) || Reader.GetString(5).Trim() == "")		// Erreur sur le compte produit à la date de transaction
			{
				// The account column ends with a COALESCE to '', so an empty string means that
				// none of the four account lookups matched. SQLLecture only produces kinds 1 to 3,
				// so a missing account aborts the export at one of these throws.
				switch(Type)
				{
					case "1" :
						// Only the product message includes the sale date. The tax and payment
						// messages only append the label.
						throw new UEG_Exception(150995031, LoadPack.StringFormat("Erreur sur le compte produit du {0} à la date du {1:d}", Libelle, Reader.GetDateTime(1)));

					case "2" :
						throw new UEG_Exception(150995031, LoadPack.Translate("Erreur sur le compte TVA du ") + Libelle);
					
					case "3" :
						throw new UEG_Exception(150995031, LoadPack.Translate("Erreur sur le compte règlement du ") + Libelle);
				}
			}
			
			// Récupération du compte et de son libellé dans record
			string[]	Record = Reader.GetString(5).Split(new char[]{'|'});
			// The account column is built by addstr(compte, '|', libelle). For example,
			// "706100|Ventes" gives Compte "706100" and Nom "Ventes". With no '|', Nom stays
			// empty.
			string		Compte = Record[0].Trim().ToUpper();
			string		Nom = "";
			
			// Test de taille de record
			if(Record.Length > 1)
				Nom = Record[1].Trim();
			
			// Ecriture du premier champ
			Builder.Append(Libelle);
			Builder.Append(", ");
			// The label field is the store/till part, a comma, then the account name, ended by the
			// field separator.
			Builder.Append(FormatString.Style(Nom));
			Builder.Append(";");
			
			// Ecriture du compte
			Builder.Append(Compte);
			Builder.Append(";");
			
			// Récupération du montant
			decimal	Montant = Reader.GetDecimal(6);
			
			// Construction des montants.
			switch(Type)
			{
				// Products and taxes put a positive amount in the credit column, with 0 as the
				// debit. A negative amount is negated and goes to the debit column. With
				// TailleDecimal 2, an amount of 100 gives "0;100.00" and -12.5 gives "12.50;0". A
				// zero amount counts as positive.
				case "1"	:					// PU
				case "2"	:					// TVA
					if(Montant >= 0)
					{
						// _Format is the format provider, and the format string is built as "{0:n"
						// plus TailleDecimal "}", so the decimal count follows the user setting.
						Builder.AppendFormat(_Format, "0;{0:n" + _Data.UserParam.Comportement.TailleDecimal + "}", Montant);
					}
					else
					{
						Builder.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "};0", -Montant);
					}
					break;
					
				// Payments use the opposite side to sales: a positive payment is a debit and a
				// refund (negative) is a credit, which keeps each sale balanced against its
				// product and tax lines.
				case "3"	:					// Règlements
					if(Montant >= 0)
					{
						Builder.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "};0", Montant);
					}
					else
					{
						Builder.AppendFormat(_Format, "0;{0:n" + _Data.UserParam.Comportement.TailleDecimal + "}", -Montant);
					}
					break;
			}
			
			// Récupération des codes magasin, caisse et ticket.
			Builder.Append(";");
			// The trailing store, till and debit code repeat the raw values of columns 2 to 4 as
			// separate fields.
			Builder.Append(Reader.GetInt32(2));
			Builder.Append(";");
			Builder.Append(Reader.GetInt16(3));
			Builder.Append(";");
			Builder.Append(ProcedureFormatage.PCode(null, Reader.GetInt64(4)));
			// Each reader row yields exactly one line, so the returned list always holds one
			// element.
			ListLigne.Add(Builder.ToString());
			
			// Ajout de l'entvte à la liste d'entvte modifiées.
			if(!_Data.DicEnt.ContainsKey("v-" + Reader.GetString(7)))
				_Data.DicEnt.Add("v-" + Reader.GetString(7), true);
			return ListLigne;
		}
		
		/// <summary>
		/// Procédure d'écriture de fichier pour les exports EBp.
		/// </summary>
		protected override List<string> SQLWriteEBP(IDataReader Reader, string Journal, ref int CptLine)
		{
			List<string>	ListLigne	= new List<string>();
			StringBuilder	Builder		= new StringBuilder();
			// Same row layout as the normal writer. Only the line format and the sign convention
			// differ.
			string			Type		= Reader.GetString(0);
			
			// Comptage du nombre de groupe taxe - permet d'afficher le compte produit sur les lignes de TVA
			if(Type.CompareTo(MaxType) < 0) CptLine = 1;
			MaxType = Type;
			
			// Création de la première partie du libellé - 30 caractères max pour cette partie
			string Libelle = "";
			if(!_Data.CronArgsCompta.EntVte)
				Libelle = string.Format(LoadPack.Translate("Magasin {0}, Caisse {1}, Débit {2}"), Reader.GetInt32(2), Reader.GetInt16(3), ProcedureFormatage.PCode(null, Reader.GetInt64(4)));
			else
				Libelle = string.Format(LoadPack.Translate("Magasin {0}, Caisse {1}"), Reader.GetInt32(2), Reader.GetInt16(3));
			
			// Ecriture du numéro de ligne, de la date et du journal.
			Builder.Append(CptLine.ToString());
			Builder.Append(",");
			Builder.AppendFormat("{0:" + _Data.CronArgsCompta.FormatDate + "}", Reader.GetDateTime(1));
			Builder.Append(",");
			Builder.Append(Journal.ToUpper());
			Builder.Append(",");
			
			// Construction du début de libellé
			if(Reader.IsDBNull(5) || Reader.GetString(5).Trim() == "")		// Erreur sur le compte produit à la date de transaction
			{
				switch(Type)
				{
					case "1" :
						throw new UEG_Exception(150995031, LoadPack.StringFormat("Erreur sur le compte produit du {0} à la date du {1:d}", Libelle, Reader.GetDateTime(1)));
					
					case "2" :
						throw new UEG_Exception(150995031, LoadPack.Translate("Erreur sur le compte TVA du ") + Libelle);
					
					case "3" :
						throw new UEG_Exception(150995031, LoadPack.Translate("Erreur sur le compte règlement du ") + Libelle);
				}
			}
			
			// Récupération du compte et de son libellé dans record
			string[]	Record = Reader.GetString(5).Split(new char[]{'|'});
			string		Compte = Record[0].Trim().ToUpper();
			string		Nom = "";
			
			// Test de taille de record
			if(Record.Length > 1)
				Nom = Record[1].Trim();
			
			// Ecriture du compte
			Builder.Append(Compte);
			// The field right after the account is always left empty.
			Builder.Append(",");
			Builder.Append(",");
			// The label itself contains ", " so it is wrapped in double quotes to stay one field
			// in the comma-separated line.
			Builder.Append("\"");
			
			// Ecriture du premier champ
			Builder.Append(Libelle);
			Builder.Append(", ");
			Builder.Append(FormatString.Style(Nom));
			Builder.Append("\"");
			Builder.Append(",");
			// An empty quoted field follows the label.
			Builder.Append("\"\"");
			Builder.Append(",");
			
			// Récupération du montant
			decimal	Montant = Reader.GetDecimal(6);
			
			// Construction des montants. 
			switch(Type)
			{
				case "1"	:					// PU
				case "2"	:					// TVA
					// In EBP the amount is always written as a positive value followed by a D or C
					// sense. For products and taxes, a negative amount such as -20 becomes
					// "20.00,D" and any other amount, zero included, is written with C.
					if(Montant < 0)
					{
						Builder.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},D", -Montant);
					}
					else
					{
						Builder.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},C", Montant);
					}
					break;
					
				case "3"	:					// Règlements
					// For payments a positive or zero amount is a debit and a negative one is
					// written negated with C, the mirror of the sales lines.
					if(Montant >= 0)
					{
						Builder.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},D", Montant);
					}
					else
					{
						Builder.AppendFormat(_Format, "{0:n" + _Data.UserParam.Comportement.TailleDecimal + "},C", -Montant);
					}
					break;
			}
			
			// Ecriture du code journal et référence - toujours 2 champs vides.
			Builder.Append(",");
			Builder.Append(",");
			// Monnaies is the currency code from CronArgsCompta, "E" by default.
			Builder.Append(_Data.CronArgsCompta.Monnaies);
			Builder.Append(",");
			ListLigne.Add(Builder.ToString());
			
			// Ajout de l'entvte à la liste d'entvte modifiées.
			if(!_Data.DicEnt.ContainsKey("v-" + Reader.GetString(7)))
				_Data.DicEnt.Add("v-" + Reader.GetString(7), true);
			// Same header recording as SQLWriteNormal, so both formats mark the same sales in
			// DicEnt.
			return ListLigne;
		}

		/// <summary>
		/// Lecture complète.
		/// </summary>
		protected override string SQLLecture()
		{
			// The query is one UNION of three SELECTs: products, taxes and payments. All three
			// must keep the same column count, order and types, because the writers read them by
			// index. UNION ALL keeps rows that are exactly identical.
			StringBuilder	SQL	= new StringBuilder();

			// - Première requête : produits
			// ---------------------------------
			SQL.Append("(");
			// The opening parenthesis before this SELECT is closed just before ORDER BY, so the
			// sort applies to the whole UNION ALL.
			SQL.Append("SELECT ");
			// The type literal sorts products before taxes and payments, which the EBP line
			// counter relies on.
			SQL.Append("'1' As type, ");
			SQL.Append("e.date_vte, ");
			SQL.Append("m.code_magasin, ");
			SQL.Append("e.caisse, ");
			// In header mode a constant 0 replaces the debit number, keeping the column count and
			// positions that the writers read by index.
			if(!_Data.CronArgsCompta.EntVte)
				SQL.Append("l.n_debit, ");
			else
				SQL.Append("0, ");
			// version 3 : remplacement de sous famille par directement famille dans le cas eqv compte différents
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_liencomptarfs AS lc  " +
			                 "LEFT JOIN cpt_compte AS cc1 ON(lc.no_cpt_compte = cc1.no_cpt_compte AND cc1.no_magasin = m.no_magasin AND cc1.sens = {0} AND cc1.quarantaine = 0)  " +
			                 "WHERE addstr(cc1.compte, '|', cc1.libelle) IS NOT NULL AND lc.no_sous_famille = d.no_sous_famille " +
			                 "), ", (int)SensCompta.Credit);
			// The product account is looked up in this order: a store-level credit account linked
			// to the line's sub-family, the same at company level, then a store-level and a
			// company-level account of link type SousFamille whose link has no sub-family. Only
			// non-quarantined accounts count.
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_liencomptarfs AS lc  " +
			                 "LEFT JOIN cpt_compte AS cc2 ON(lc.no_cpt_compte = cc2.no_cpt_compte AND cc2.no_societe = m.no_societe AND cc2.sens = {0} AND cc2.quarantaine = 0)  " +
			                 "WHERE addstr(cc2.compte, '|', cc2.libelle) IS NOT NULL AND lc.no_sous_famille = d.no_sous_famille " +
			                 "), ", (int)SensCompta.Credit);
			
			// version 3 encore, remplacement de sous famille par famille dans le cas de liens sur les familles uniquement
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 " +
			                 "WHERE cc3.no_cpt_compte IN(SELECT lc2.no_cpt_compte FROM cpt_liencomptarfs AS lc2 WHERE lc2.no_sous_famille IS null) " + 
			                 "AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.sens = {1} AND cc3.quarantaine = 0), ", (int)LienCompta.SousFamille, (int)SensCompta.Credit);
			// The last fallback is '', and the four closing parentheses end the nested COALESCE
			// calls, so this column is never NULL.
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4 " +
			                 "WHERE cc4.no_cpt_compte IN(SELECT lc2.no_cpt_compte FROM cpt_liencomptarfs AS lc2 WHERE lc2.no_sous_famille IS null) " + 
			                 "AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.sens = {1} AND cc4.quarantaine = 0), '')))), ", (int)LienCompta.SousFamille, (int)SensCompta.Credit);
			// Product amount excluding tax: SDIV of the discounted price rounded to 2 and taxe1,
			// then rounded to 2. The tax query subtracts this same expression from the rounded
			// discounted price, so for each detail line the product and tax amounts add back to
			// ROUND(pvt - remise, 2).
			SQL.Append("SUM(ROUND(SDIV(ROUND(d.pvt - d.remise, 2), d.taxe1) :: numeric, 2)), ");
			// Column 7 holds the sale header id that both writers read as a string for the DicEnt
			// key.
			SQL.Append("e.no_entvte ");
			SQL.Append("FROM detvte AS d ");
			SQL.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) ");
			SQL.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
			SQL.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
			// Only closed sales with non-quarantined header and detail rows are exported. The
			// conditions on e also drop rows where the LEFT JOINs found no header.
			SQL.Append("WHERE d.quarantaine = 0 AND e.quarantaine = 0 AND e.cloture ");
			SQL.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));
			// Without ForceExport, the sale date must lie between DateDeb and DateFin inclusive.
			// With ForceExport, dates are ignored and only sales whose compta flag is false are
			// taken.
			if(!_Data.CronArgsCompta.ForceExport)
				SQL.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
			else
				SQL.Append("AND e.compta = false ");
			
			// The account expression is selected without aggregation, so it must be repeated
			// verbatim in the GROUP BY. d.taxe1 is also grouped so that each tax rate gives its
			// own product row.
			if(!_Data.CronArgsCompta.EntVte)
				SQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, l.n_debit, e.no_entvte, d.taxe1, ");
			else
				SQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, e.no_entvte, d.taxe1, ");
			// This copy must stay identical to the SELECT expression above; changing one without
			// the other makes the query invalid.
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_liencomptarfs AS lc  " +
			                 "LEFT JOIN cpt_compte AS cc1 ON(lc.no_cpt_compte = cc1.no_cpt_compte AND cc1.no_magasin = m.no_magasin AND cc1.sens = {0} AND cc1.quarantaine = 0)  " +
			                 "WHERE addstr(cc1.compte, '|', cc1.libelle) IS NOT NULL AND lc.no_sous_famille = d.no_sous_famille " +
			                 "), ", (int)SensCompta.Credit);
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_liencomptarfs AS lc  " +
			                 "LEFT JOIN cpt_compte AS cc2 ON(lc.no_cpt_compte = cc2.no_cpt_compte AND cc2.no_societe = m.no_societe AND cc2.sens = {0} AND cc2.quarantaine = 0)  " +
			                 "WHERE addstr(cc2.compte, '|', cc2.libelle) IS NOT NULL AND lc.no_sous_famille = d.no_sous_famille " +
			                 "), ", (int)SensCompta.Credit);
			
			// version 3 encore, remplacement de sous famille par famille dans le cas de liens sur les familles uniquement
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 " +
			                 "WHERE cc3.no_cpt_compte IN(SELECT lc2.no_cpt_compte FROM cpt_liencomptarfs AS lc2 WHERE lc2.no_sous_famille IS null) " + 
			                 "AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.sens = {1} AND cc3.quarantaine = 0), ", (int)LienCompta.SousFamille, (int)SensCompta.Credit);
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4 " +
			                 "WHERE cc4.no_cpt_compte IN(SELECT lc2.no_cpt_compte FROM cpt_liencomptarfs AS lc2 WHERE lc2.no_sous_famille IS null) " + 
			                 "AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.sens = {1} AND cc4.quarantaine = 0), ''))))", (int)LienCompta.SousFamille, (int)SensCompta.Credit);
			
			// - Deuxième requête : taxes
			// ---------------------------------
			SQL.Append(" UNION ALL ");
			// Tax rows use the same columns, filters and grouping as the products, so each product
			// row has a matching tax row per tax rate.
			SQL.Append("SELECT ");
			SQL.Append("'2' As type, ");
			SQL.Append("e.date_vte, ");
			SQL.Append("m.code_magasin, ");
			SQL.Append("e.caisse, ");
			if(!_Data.CronArgsCompta.EntVte)
				SQL.Append("l.n_debit, ");
			else
				SQL.Append("0, ");
			// The tax group comes from the model when it has one, otherwise from the sub-family.
			// The account is looked up at store level, then company level, then as a generic
			// GroupeTaxe account with no tax group at store and company level, then ''.
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 " +
			                 "WHERE COALESCE(mo.no_groupe_taxe, sf.no_groupe_taxe) = cc1.no_groupe_taxe AND cc1.no_magasin = m.no_magasin AND cc1.sens = {0} AND cc1.quarantaine = 0), ", (int)SensCompta.Credit);
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 " +
			                 "WHERE COALESCE(mo.no_groupe_taxe, sf.no_groupe_taxe) = cc2.no_groupe_taxe AND cc2.no_societe = m.no_societe AND cc2.sens = {0} AND cc2.quarantaine = 0), ", (int)SensCompta.Credit);
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 " +
			                 "WHERE cc3.no_groupe_taxe IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.sens = {1} AND cc3.quarantaine = 0), ", (int)LienCompta.GroupeTaxe, (int)SensCompta.Credit);
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4 " +
			                 "WHERE cc4.no_groupe_taxe IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.sens = {1} AND cc4.quarantaine = 0), '')))), ", (int)LienCompta.GroupeTaxe, (int)SensCompta.Credit);
			// The tax is the rounded discounted price minus the rounded amount excluding tax,
			// summed per group.
			SQL.Append("SUM(ROUND(d.pvt - d.remise, 2) - ROUND(SDIV(ROUND(d.pvt - d.remise, 2), d.taxe1) :: numeric, 2)), ");
			SQL.Append("e.no_entvte ");
			SQL.Append("FROM detvte AS d ");
			SQL.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = d.no_ligvte) ");
			SQL.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
			SQL.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
			// The critmod, modele and sous_famille joins exist only to find the tax group used by
			// the account lookup.
			SQL.Append("LEFT JOIN critmod AS c ON(c.no_critmod = d.no_critmod) ");
			SQL.Append("LEFT JOIN modele AS mo ON(c.no_modele = mo.no_modele) ");
			SQL.Append("LEFT JOIN sous_famille AS sf ON(sf.no_sous_famille = d.no_sous_famille) ");
			SQL.Append("WHERE d.quarantaine = 0 AND e.quarantaine = 0 AND e.cloture = true ");
			SQL.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));
			if(!_Data.CronArgsCompta.ForceExport)
				SQL.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
			else
				SQL.Append("AND e.compta = false ");
			
			// This grouping mirrors the product query, with the tax account expression repeated
			// verbatim below.
			if(!_Data.CronArgsCompta.EntVte)
				SQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, l.n_debit, e.no_entvte, d.taxe1, ");
			else
				SQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, e.no_entvte, d.taxe1, ");
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 " +
			                 "WHERE COALESCE(mo.no_groupe_taxe, sf.no_groupe_taxe) = cc1.no_groupe_taxe AND cc1.no_magasin = m.no_magasin AND cc1.sens = {0} AND cc1.quarantaine = 0), ", (int)SensCompta.Credit);
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 " +
			                 "WHERE COALESCE(mo.no_groupe_taxe, sf.no_groupe_taxe) = cc2.no_groupe_taxe AND cc2.no_societe = m.no_societe AND cc2.sens = {0} AND cc2.quarantaine = 0), ", (int)SensCompta.Credit);
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 " +
			                 "WHERE cc3.no_groupe_taxe IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.sens = {1} AND cc3.quarantaine = 0), ", (int)LienCompta.GroupeTaxe, (int)SensCompta.Credit);
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4 " +
			                 "WHERE cc4.no_groupe_taxe IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.sens = {1} AND cc4.quarantaine = 0), ''))))", (int)LienCompta.GroupeTaxe, (int)SensCompta.Credit);
			
			// - Troisième requête : règlements
			// ---------------------------------
			SQL.Append(" UNION ALL ");
			// Payment rows come from modreg. Their amount is the payment value, and the type '3'
			// sorts them after sales and taxes.
			SQL.Append("SELECT ");
			SQL.Append("'3' As type, ");
			SQL.Append("e.date_vte, ");
			SQL.Append("m.code_magasin, ");
			SQL.Append("e.caisse, ");
			if(!_Data.CronArgsCompta.EntVte)
				SQL.Append("l.n_debit, ");
			else
				SQL.Append("0, ");
			// Payment accounts are found by payment mode at store level, then company level, then
			// as a generic Reglements account at store and company level. Unlike the product and
			// tax lookups, no sens filter is applied.
			SQL.Append("COALESCE(( ");
			SQL.Append("SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 ");
			SQL.Append("WHERE mr.no_reglement = cc1.no_reglement AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
			SQL.Append("COALESCE(( ");
			SQL.Append("SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 ");
			SQL.Append("WHERE mr.no_reglement = cc2.no_reglement AND cc2.no_societe = m.no_societe AND cc2.quarantaine = 0), ");
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 " +
			                 "WHERE cc3.no_reglement IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Reglements);
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4 " +
			                 " WHERE cc4.no_reglement IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), '')))), ", (int)LienCompta.Reglements);
			// SUM(mr.rg) adds up the payments that fall in the same group; see the CASE in the
			// GROUP BY below.
			SQL.Append("SUM(mr.rg), ");
			SQL.Append("e.no_entvte ");
			SQL.Append("FROM modreg AS mr ");
			SQL.Append("LEFT JOIN ligvte AS l ON(l.no_ligvte = mr.no_ligvte) ");
			SQL.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
			SQL.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
			// The reglement join supplies the flag used to exclude discount-type and, optionally,
			// gift voucher payments.
			SQL.Append("LEFT JOIN reglement AS r ON(r.no_reglement = mr.no_reglement) ");
			SQL.Append("WHERE mr.quarantaine = 0 AND e.quarantaine = 0 AND e.cloture = true ");
			SQL.AppendFormat("AND e.no_magasin IN({0}) ", StringSQL.GenerationIN(_Data.CronArgsCompta.ListeMagasin));
			if(!_Data.CronArgsCompta.ForceExport)
				SQL.AppendFormat("AND e.date_vte >= '{0}' AND e.date_vte <= '{1}' ", StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateDeb), StringSQL.FormatSQLDate(_Data.CronArgsCompta.DateFin));
			else
				SQL.Append("AND e.compta = false ");
			// Unless IncludeFCJRegl is set, only payments on lines with typevente 0 are exported.
			if(!_Data.CronArgsCompta.IncludeFCJRegl)
				SQL.Append("AND l.typevente = 0 ");
			// Payment modes whose masked flag is Remise, Remisefidelite or RemiseAuto are excluded.
			SQL.AppendFormat("AND r.flag & {0} != {1} AND r.flag & {0} != {2} AND r.flag & {0} != {3}", (long)ComportementReglement.Type_Reglement, (int)ComportementReglement.Remise, (int)ComportementReglement.Remisefidelite, (int)ComportementReglement.RemiseAuto);
			// When RbRemise is on, sales from the activation date onward drop payments whose
			// masked flag equals BonCadeaux.
			if(_Data.UserParam.Comportement.RbRemise)
				SQL.AppendFormat(" AND (e.date_vte < '{0}' OR r.flag & {1} != {2})", StringSQL.FormatSQLDate(_Data.UserParam.Comportement.DateDActivation.Date), (long)ComportementReglement.Type_Reglement, (int)ComportementReglement.BonCadeaux);
			
			// Pour avoir une ligne par règlement
			SQL.Append(" ");
			// Payments are not grouped by tax rate, only by sale, the payment key below and the
			// account.
			if(!_Data.CronArgsCompta.EntVte)
				SQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, l.n_debit, e.no_entvte, ");
			else
				SQL.Append("GROUP BY e.date_vte, m.code_magasin, e.caisse, e.no_entvte, ");
			// Payments that are not Espece get one row each by grouping on no_modreg. Espece
			// payments share the key 0 and are summed per account.
			SQL.AppendFormat("CASE WHEN r.flag & {0} != {1} THEN mr.no_modreg ELSE 0 END, ", (int)ComportementReglement.Type_Reglement, (int)ComportementReglement.Espece);
			// The payment account expression is repeated here verbatim from the SELECT, as
			// required for a non-aggregated column.
			SQL.Append("COALESCE(( ");
			SQL.Append("SELECT addstr(cc1.compte, '|', cc1.libelle) FROM cpt_compte AS cc1 ");
			SQL.Append("WHERE mr.no_reglement = cc1.no_reglement AND cc1.no_magasin = m.no_magasin AND cc1.quarantaine = 0), ");
			SQL.Append("COALESCE(( ");
			SQL.Append("SELECT addstr(cc2.compte, '|', cc2.libelle) FROM cpt_compte AS cc2 ");
			SQL.Append("WHERE mr.no_reglement = cc2.no_reglement AND cc2.no_societe = m.no_societe AND cc2.quarantaine = 0), ");
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc3.compte, '|', cc3.libelle) FROM cpt_compte AS cc3 " +
			                 "WHERE cc3.no_reglement IS null AND cc3.lien = {0} AND cc3.no_magasin = m.no_magasin AND cc3.quarantaine = 0), ", (int)LienCompta.Reglements);
			SQL.AppendFormat("COALESCE(( " +
			                 "SELECT addstr(cc4.compte, '|', cc4.libelle) FROM cpt_compte AS cc4 " +
			                 " WHERE cc4.no_reglement IS null AND cc4.lien = {0} AND cc4.no_societe = m.no_societe AND cc4.quarantaine = 0), ''))))", (int)LienCompta.Reglements);
			
			// Fin de requête - Order By
			if(!_Data.CronArgsCompta.EntVte)
				SQL.Append(") ORDER BY date_vte, code_magasin, caisse, n_debit, type");
			else
				SQL.Append(") ORDER BY date_vte, code_magasin, caisse, type");
			// ORDER BY names resolve from the first SELECT's output names. In header mode that
			// column is an unnamed constant 0, so n_debit is left out of the sort. Sorting by type
			// last keeps products, taxes and payments in ascending order inside each group.
			return SQL.ToString();;
		}
	}
}
