/*
 * Shows sales turnover and payment totals for the sales picked in the block at the top of the
 * form. When that block raises a command, _Lecture starts a background Traitment with a context
 * array: the command string (used as an IN list of sale header ids), then the column counts of the
 * article list and the payment list. The processing callback runs two SQL readers.
 * readArticle_DatasTraitment builds the Articles, Accessoires and Remises rows plus a total row.
 * readreg_DatasTraitment builds one row per payment type, a "C.A. encaissé" subtotal and grouped
 * rows for credit notes, deposits and similar. traitment_TraitmentComplete then assigns all these
 * rows to the two lists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Data;
using ObnoTor;
using AvControl;
using Browse;

using TemplateObjet.API;
using RepGestionSQL;
using LienSGBDM;
using DalvaFen;
using LoadResources;
using DesignProgress;
using logger;

namespace Ventes.Statistiques
{
	public partial class AnalyseGeneral : VForm
	{
		/// <summary>
		/// Controls created and configured by InitializeComponent; bLArticle holds turnover by item
		/// kind and bLReglement holds totals by payment type.
		/// </summary>
		private MelnoBex.Templates.VButtonTemplate vClose;
		private BlockDePassage blockDePassage1;
		private MelnoBex.VTabControl vTabControl1;
		private MelnoBex.VTabPage vTabPage1;
		private MelnoBex.VTabControl vTabControl2;
		private MelnoBex.VTabPage vTabPage2;
		private Listes.ListeAvecBouton bLReglement;
		private Listes.BColumnHeader bTypeA;
		private Listes.BColumnHeader bCaPA;
		private Listes.BColumnHeader bCaMA;
		private Listes.BColumnHeader bCaSA;
		private Listes.BColumnHeader bPiecePA;
		private Listes.BColumnHeader bPieceMA;
		private Listes.BColumnHeader bPieceSA;
		private Listes.BColumnHeader bReglement;
		private Listes.BColumnHeader bQteP;
		private Listes.BColumnHeader bQteM;
		private Listes.BColumnHeader bMontantP;
		private Listes.BColumnHeader bMontantM;
		private Listes.BColumnHeader bMontantS;
		private Listes.ListeAvecBouton bLArticle;
		private MelnoBex.VSplitContainer vSplitContainer1;
		private Listes.BStyle bStyle1;
		private Listes.BStyle bStyle2;

		/// <summary>
		/// Designer constructor: it builds the controls but leaves the block without a
		/// ParameCaisse, so it is not meant for loading data.
		/// </summary>
		public AnalyseGeneral()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();
		}

		/// <summary>
		/// ParameCaisse is given to the block before its Lecture call, so the block has it when it
		/// reads. The monetary headers of both lists are forced to show the currency symbol.
		/// </summary>
		public AnalyseGeneral(ParameCaisse ParameCaisse) : this()
		{
			blockDePassage1.ParameCaisse = ParameCaisse;
			bLArticle.ControlMono();
			bLReglement.ControlMono();
			blockDePassage1.Lecture();
			AutoFormat.ForceFormat(this.bCaMA, FormatHeaderType.SymboleMonnaies, "");
			AutoFormat.ForceFormat(this.bCaPA, FormatHeaderType.SymboleMonnaies, "");
			AutoFormat.ForceFormat(this.bCaSA, FormatHeaderType.SymboleMonnaies, "");
			AutoFormat.ForceFormat(this.bMontantM, FormatHeaderType.SymboleMonnaies, "");
			AutoFormat.ForceFormat(this.bMontantP, FormatHeaderType.SymboleMonnaies, "");
			AutoFormat.ForceFormat(this.bMontantS, FormatHeaderType.SymboleMonnaies, "");
		}


		/// <summary>
		/// Reapplies the user's theme to the two payment-list styles; it does nothing in design
		/// mode.
		/// </summary>
		public override void UpdateIU(TemplateObjet.UserConfort UserConfort)
		{
			if (Parametre.Params.DesignMode == true) return;
			base.UpdateIU (UserConfort);
			bStyle1.ForeColor = Parametre.CurrentUser.Params.Theme.ParamsCouleurTextTotal;
			bStyle1.Font = Parametre.CurrentUser.Params.Theme.ParamsFontLigne;
			bStyle2.ForeColor = Parametre.CurrentUser.Params.Theme.ParamsCouleurTextTotal;
			// bStyle2 is the bold variant of the row font. A new Font is built because Font
			// objects are immutable, only when the row font has changed since the last call.
			if (_FontLigne != Parametre.CurrentUser.Params.Theme.ParamsFontLigne)
			{
				_FontLigne = Parametre.CurrentUser.Params.Theme.ParamsFontLigne;
				bStyle2.Font = new Font(_FontLigne, FontStyle.Bold);
			}
		}
		/// <summary>
		/// Last row font seen by UpdateIU, kept so the bold copy for bStyle2 is rebuilt only when
		/// the theme font changes; null forces the first build.
		/// </summary>
		private Font _FontLigne = null;


		/// <summary>
		/// Bound to the Close button, which is also the form's CancelButton, so Escape closes the
		/// form as well.
		/// </summary>
		private void vClose_Click(object sender, System.EventArgs e)
		{
			this.Close ();
		}
		/// <summary>
		/// Creates a fresh Traitment for each read. Context slot 0 is the id list, slot 1 is the
		/// article column count and slot 2 is the payment column count; the reader callbacks use
		/// these counts to size their rows.
		/// </summary>
		private void _Lecture(string IN)
		{
			Traitment traitment = new Traitment();
			
			traitment.TraitmentComplete+=new Traitment.TraitmentCompleteEventHandler(traitment_TraitmentComplete);
			traitment.TraitmentProc+=new Traitment.TraitmentEventHandler(traitment_TraitmentProc);
			traitment.BeginExecute(this, new object[]{IN, bLArticle.Columns.Count, bLReglement.Columns.Count});
		}
		/// <summary>
		/// Runs inside the Traitment and builds both result sets. It then stores them in
		/// Source.ContextReturnData as {article rows, article total row, payment rows}, which is
		/// the order traitment_TraitmentComplete expects.
		/// </summary>
		private void traitment_TraitmentProc(Traitment Source, TemplateObjet.ProgressStats Stats)
		{
			string IN = (string)Source.ContextDatas[0];

			// Three UNION arms tagged by num. Arm 1 covers detail lines with a code, shown as
			// Articles. Arm 2 covers detail lines without a code, shown as Accessoires. Arm 3
			// covers payments whose type counts as a discount, shown as Remises. Each arm splits
			// values into positive (Entrée), negative (Sortie) and net (Solde). For pvt values 10,
			// -3 and 5 this gives 15, -3 and 12.
			StringBuilder commande = new StringBuilder();
			commande.Append("SELECT 1 AS num, ");
			commande.Append("COALESCE(SUM(CASE WHEN d.pvt > 0 THEN d.pvt ELSE 0 END), 0), ");
			commande.Append("COALESCE(SUM(CASE WHEN d.pvt < 0 THEN d.pvt ELSE 0 END), 0), ");
			commande.Append("COALESCE(SUM(d.pvt), 0), ");
			commande.Append("COALESCE(SUM(CASE WHEN d.qt_vte > 0 THEN d.qt_vte ELSE 0 END), 0), ");
			commande.Append("COALESCE(SUM(CASE WHEN d.qt_vte < 0 THEN d.qt_vte ELSE 0 END), 0), ");
			commande.Append("COALESCE(SUM(d.qt_vte), 0), ");
			commande.Append("mon.symbole ");
			commande.Append("FROM detvte AS d ");
			commande.Append("LEFT JOIN ligvte AS l ON(d.no_ligvte = l.no_ligvte) ");
			commande.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
			commande.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            commande.Append("LEFT JOIN monnaies AS mon ON(mon.no_monnaies = m.no_monnaies) ");
			// IN is inserted verbatim between the parentheses, so the command string from the
			// block must already be a comma-separated id list.
			commande.AppendFormat("WHERE l.no_entvte IN({0}) AND d.code IS NOT NULL ", IN);
			commande.Append("GROUP BY mon.symbole ");
			commande.Append("UNION ");
			commande.Append("SELECT 2 AS num, ");
			commande.Append("COALESCE(SUM(CASE WHEN d.pvt > 0 THEN d.pvt ELSE 0 END), 0), ");
			commande.Append("COALESCE(SUM(CASE WHEN d.pvt < 0 THEN d.pvt ELSE 0 END), 0), ");
			commande.Append("COALESCE(SUM(d.pvt), 0), ");
			commande.Append("COALESCE(SUM(CASE WHEN d.qt_vte > 0 THEN d.qt_vte ELSE 0 END), 0), ");
			commande.Append("COALESCE(SUM(CASE WHEN d.qt_vte < 0 THEN d.qt_vte ELSE 0 END), 0), ");
			commande.Append("COALESCE(SUM(d.qt_vte), 0), ");
			commande.Append("mon.symbole ");
			commande.Append("FROM detvte AS d ");
			commande.Append("LEFT JOIN ligvte AS l ON(d.no_ligvte = l.no_ligvte) ");
			commande.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
			commande.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            commande.Append("LEFT JOIN monnaies AS mon ON(mon.no_monnaies = m.no_monnaies) ");
			commande.AppendFormat("WHERE l.no_entvte IN({0}) AND d.code IS NULL ", IN);
			commande.Append("GROUP BY mon.symbole ");
			commande.Append("UNION ");
			commande.Append("SELECT 3 AS num, ");
			commande.Append("COALESCE(SUM(CASE WHEN mr.rg > 0 THEN mr.rg ELSE 0 END), 0), ");
			commande.Append("COALESCE(SUM(CASE WHEN mr.rg < 0 THEN mr.rg ELSE 0 END), 0), ");
			commande.Append("COALESCE(SUM(mr.rg), 0), ");
			// The discount arm has no quantities, so it returns three zero columns to keep the
			// same column count as the other arms.
			commande.Append("0, 0, 0, ");
			commande.Append("mon.symbole ");
			commande.Append("FROM modreg AS mr ");
			commande.Append("LEFT JOIN ligvte AS l ON(mr.no_ligvte = l.no_ligvte) ");
			commande.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
			commande.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            commande.Append("LEFT JOIN monnaies AS mon ON(mon.no_monnaies = m.no_monnaies) ");
			commande.Append("LEFT JOIN reglement AS r ON(mr.no_reglement = r.no_reglement) ");
			// The flag is masked with Type_Reglement to get the payment type. Remise,
			// Remisefidelite and RemiseAuto always count as discounts. BonCadeaux counts only for
			// sales dated on or after the activation date, and only when the RbRemise setting is
			// true; that bool is formatted straight into the SQL text as {7}.
			commande.AppendFormat("WHERE l.no_entvte IN({0}) AND (r.flag & {1} = {2} OR r.flag & {1} = {3} OR r.flag & {1} = {4} OR (r.flag & {1} = {5} AND e.date_vte >= '{6}' AND {7})) ", IN,
				(int)(ComportementReglement.Type_Reglement),
				(int)(ComportementReglement.Remise), 
				(int)(ComportementReglement.Remisefidelite), 
				(int)(ComportementReglement.RemiseAuto), 
				(int)(ComportementReglement.BonCadeaux), 
				StringSQL.FormatSQLDate(Parametre.CurrentUser.Params.Comportement.DateDActivation), 
				Parametre.CurrentUser.Params.Comportement.RbRemise);//Regle de pourcentage sur le C.A
			commande.Append("GROUP BY mon.symbole ");
			// Sorting by num puts the groups in order, but the callback matches rows by their num
			// value, so the order does not change the result.
			commande.Append("ORDER BY num ");


			// The result is read from ContextReturnDatas right after Execute returns, so
			// readArticle_DatasTraitment has to have filled it by then.
			SQLDirectReader readArticle = new SQLDirectReader(SGBDM.ListeConnexions, commande.ToString());
			readArticle.DatasTraitment+=new SQLDirectReader.DataTraitmentEventHandler(readArticle_DatasTraitment);
			readArticle.ContextData = Source.ContextData;
			readArticle.Execute(Source);

			// First arm: every non-cash payment, grouped by type flag, label and currency. The
			// count columns use 1 for each positive payment and -1 for each negative one, so with
			// rg values 20, -5 and 8 the counts are 2 and -1 and the amounts are 28, -5 and 23.
			StringBuilder readregle = new StringBuilder();
			readregle.Append("SELECT 1, ");
			readregle.Append("COALESCE(SUM(CASE WHEN mr.rg > 0 THEN 1 ELSE 0 END), 0), ");
			readregle.Append("COALESCE(SUM(CASE WHEN mr.rg < 0 THEN -1 ELSE 0 END), 0), ");
			readregle.Append("COALESCE(SUM(CASE WHEN mr.rg > 0 THEN mr.rg ELSE 0 END), 0), ");
			readregle.Append("COALESCE(SUM(CASE WHEN mr.rg < 0 THEN mr.rg ELSE 0 END), 0), ");
			readregle.Append("COALESCE(SUM(mr.rg), 0), ");
			readregle.Append("r.flag, r.libelle, ");
			readregle.Append("mon.symbole, MIN(e.date_vte), MAX(e.date_vte) ");
			readregle.Append("FROM modreg AS mr ");
			readregle.Append("LEFT JOIN ligvte AS l ON(mr.no_ligvte = l.no_ligvte) ");
			readregle.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
			readregle.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            readregle.Append("LEFT JOIN monnaies AS mon ON(mon.no_monnaies = m.no_monnaies) ");
			readregle.Append("LEFT JOIN reglement AS r ON(mr.no_reglement = r.no_reglement) ");
			readregle.AppendFormat("WHERE l.no_entvte IN({0}) AND r.flag & {1} != {2} ", IN, (int)(ComportementReglement.Type_Reglement),
				(int)ComportementReglement.Espece);
			readregle.Append("GROUP BY r.flag, r.libelle, mon.symbole ");

			readregle.Append("UNION ");
			// Second arm: cash payments under the translated label "Espèces", with Espece as their
			// flag, so that the callback handles them like any other payment type.
			readregle.Append("SELECT 2, ");
			readregle.Append("COALESCE(SUM(CASE WHEN rges > 0 THEN 1 ELSE 0 END), 0), ");
			readregle.Append("COALESCE(SUM(CASE WHEN rges < 0 THEN -1 ELSE 0 END), 0), ");
			readregle.Append("COALESCE(SUM(CASE WHEN rges > 0 THEN rges ELSE 0 END), 0), ");
			readregle.Append("COALESCE(SUM(CASE WHEN rges < 0 THEN rges ELSE 0 END), 0), ");
			readregle.Append("COALESCE(SUM(rges), 0), ");
			// Single quotes in the translated label are doubled because the label is placed inside
			// a SQL string literal; a null translation becomes an empty label.
			readregle.AppendFormat("{0}, '{1}', ", (int)ComportementReglement.Espece, 
				(LoadPack.Translate("Espèces") ?? "").Replace("'", "''"));
			readregle.Append("sym, MIN(date), MAX(datem) ");
			readregle.Append("FROM (");
			// Cash is first netted per sale line and only then counted. A line paid 50 with 10
			// given back (rg 50 and -10) becomes one positive entry of 40, not one positive and
			// one negative payment.
			readregle.Append("SELECT SUM(mr.rg) AS rges, mr.no_ligvte, mon.symbole AS sym, MIN(e.date_vte) As date, MAX(e.date_vte) AS datem ");
			readregle.Append("FROM modreg AS mr ");
			readregle.Append("LEFT JOIN ligvte AS l ON(mr.no_ligvte = l.no_ligvte) ");
			readregle.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
			readregle.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
            readregle.Append("LEFT JOIN monnaies AS mon ON(mon.no_monnaies = m.no_monnaies) ");
			readregle.Append("LEFT JOIN reglement AS r ON(mr.no_reglement = r.no_reglement) ");
			readregle.AppendFormat("WHERE l.no_entvte IN({0}) AND r.flag & {1} = {2} ", IN, 
				(int)(ComportementReglement.Type_Reglement), 
				(int)ComportementReglement.Espece);
			readregle.Append("GROUP BY mr.no_ligvte, mon.symbole ");
			readregle.Append(") AS rs ");
			readregle.Append("GROUP BY rs.sym");


			SQLDirectReader readreg = new SQLDirectReader(SGBDM.ListeConnexions, readregle.ToString());
			readreg.DatasTraitment+=new SQLDirectReader.DataTraitmentEventHandler(readreg_DatasTraitment);
			readreg.ContextData = Source.ContextData;
			readreg.Execute(Source);

			// Slots 0 and 1 come from the article reader ({rows, total}) and slot 2 from the
			// payment reader.
			Source.ContextReturnData = new object[]{readArticle.ContextReturnDatas[0],
													   readArticle.ContextReturnDatas[1],
													   readreg.ContextReturnDatas[0]};
		}

		/// <summary>
		/// Turns each payment result row into list rows. Plain payment types, cash included, go to
		/// datas_Ens and are summed into the "C.A. encaissé" row. Credit notes, deposits, credit,
		/// gift cheques and vouchers are merged into one row per kind in datas_avoir. Each
		/// cash-register fee row gets its own row in datas_avoir.
		/// </summary>
		private void readreg_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			Listes.BListViewItemCollection datas_Ens = new Listes.BListViewItemCollection();
			Listes.BListViewItemCollection datas_avoir = new Listes.BListViewItemCollection();

			Listes.BListViewItem ligne_ENS = null;
			Listes.BListViewItem ligne_avoir = null;
			Listes.BListViewItem ligne_etrang = null;
			Listes.BListViewItem ligne_arrhes = null;
			Listes.BListViewItem ligne_acompte = null;
			Listes.BListViewItem ligne_credit = null;
			Listes.BListViewItem ligne_avoirG = null;
			Listes.BListViewItem ligne_chadeau = null;
			Listes.BListViewItem ligne_bocadeau = null;
			// Reader.CancelCheck is called on every row so the user can cancel a long read.
			while(SqlDataResult.DataReader.Read() == true)
			{
				Reader.CancelCheck();
				string symbole = SqlDataResult.DataReader.GetString(8);
				// The subtotal row is created from the first result row only, so its currency
				// symbol is the symbol of that row. If no rows come back it stays null and is not
				// added.
				if(ligne_ENS == null)
				{
					ligne_ENS = _InitRegle(LoadPack.Translate("C.A. encaissé"), (int)Reader.ContextDatas[2], symbole);
					ligne_ENS.data[0].Apparence = (int)Listes.ApparenceBListView.Titre1;
					for(int i = 1; i < ligne_ENS.data.Length; ++i) ligne_ENS.data[i].Apparence = (int)Listes.ApparenceBListView.Image;
				}
				ComportementReglement flag = (ComportementReglement)SqlDataResult.DataReader.GetInt32(6);
				DateTime dateMin = SqlDataResult.DataReader.GetDateTime(9);
				DateTime dateMax = SqlDataResult.DataReader.GetDateTime(10);
				// Discount types are skipped here because the article query already counts them
				// under Remises.
				switch(flag & (ComportementReglement.Type_Reglement))
				{
					case ComportementReglement.Remise:
					case ComportementReglement.Remisefidelite:
					case ComportementReglement.RemiseAuto: continue;
					// With RbRemise on, vouchers are treated as discounts from the activation date
					// on. A group whose sale dates fall on both sides of that date, across more
					// than one day, cannot be split and raises the exception. A group that starts
					// on or after the activation date is skipped, since the article query counts
					// it as a discount.
					case ComportementReglement.BonCadeaux:
						if(Parametre.CurrentUser.Params.Comportement.RbRemise == true)//Regle de pourcentage sur le C.A
						{
							if(Parametre.CurrentUser.Params.Comportement.DateDActivation.Date > dateMin.Date && Parametre.CurrentUser.Params.Comportement.DateDActivation <= dateMax && dateMin.Date != dateMax.Date)
							{
								throw new UEG_Exception(150995022);//Des dates de vente sont mutuelles au seuil d'activation
							}
						}
						if(Parametre.CurrentUser.Params.Comportement.RbRemise == true && Parametre.CurrentUser.Params.Comportement.DateDActivation.Date <= dateMin.Date) continue;//Regle de pourcentage sur le C.A
						break;
				}
				Listes.BListViewItem ligne = null;
				// The Avoir bit is tested on the whole flag, before any type comparison, so a
				// credit note of any payment type goes to the Avoirs row.
				if((flag & ComportementReglement.Avoir) == ComportementReglement.Avoir)
				{
					if(ligne_avoirG == null)
					{
						ligne_avoirG = _InitRegle(LoadPack.Translate("Avoirs"), (int)Reader.ContextDatas[2], symbole);
						datas_avoir.Add(ligne_avoirG);
					}
					ligne = ligne_avoirG;
				}
				else if((flag & (ComportementReglement.Type_Reglement)) == ComportementReglement.Arrhes)
				{
					if(ligne_arrhes == null)
					{
						ligne_arrhes = _InitRegle(LoadPack.Translate("Arrhes"), (int)Reader.ContextDatas[2], symbole);
						datas_avoir.Add(ligne_arrhes);
					}
					ligne = ligne_arrhes;
				}
				else if((flag & (ComportementReglement.Type_Reglement)) == ComportementReglement.Acompte)
				{
					if(ligne_acompte == null)
					{
						ligne_acompte = _InitRegle(LoadPack.Translate("Acompte"), (int)Reader.ContextDatas[2], symbole);
						datas_avoir.Add(ligne_acompte);
					}
					ligne = ligne_acompte;
				}
				else if((flag & (ComportementReglement.Type_Reglement)) == ComportementReglement.Credit)
				{
					if(ligne_credit == null)
					{
						ligne_credit = _InitRegle(LoadPack.Translate("Crédit"), (int)Reader.ContextDatas[2], symbole);
						datas_avoir.Add(ligne_credit);
					}
					ligne = ligne_credit;
				}
				else if((flag & (ComportementReglement.Type_Reglement)) == ComportementReglement.ChequeCadeaux)
				{
					if(ligne_chadeau == null)
					{
						ligne_chadeau = _InitRegle(LoadPack.Translate("Chèques cadeaux"), (int)Reader.ContextDatas[2], symbole);
						datas_avoir.Add(ligne_chadeau);
					}
					ligne = ligne_chadeau;
				}
				else if((flag & (ComportementReglement.Type_Reglement)) == ComportementReglement.BonCadeaux)
				{
					if(ligne_bocadeau == null)
					{
						ligne_bocadeau = _InitRegle(LoadPack.Translate("Bons cadeaux"), (int)Reader.ContextDatas[2], symbole);
						datas_avoir.Add(ligne_bocadeau);
					}
					ligne = ligne_bocadeau;
				}
				else if((flag & (ComportementReglement.Type_Reglement)) == ComportementReglement.FraisCaisse)
				{
					// Fee rows are not merged: each result row makes a new row titled with its own
					// label.
					ligne = _InitRegle(FormatString.Style(SqlDataResult.DataReader.GetString(7)), (int)Reader.ContextDatas[2], symbole);
					datas_avoir.Add(ligne);
				}
				else
				{
					ligne = _InitRegle(FormatString.Style(SqlDataResult.DataReader.GetString(7)), (int)Reader.ContextDatas[2], symbole);
					datas_Ens.Add(ligne);
				}
				_add(ligne, SqlDataResult.DataReader);
				// Remembers the cash row and the fee row for the fold below; if several fee rows
				// exist, only the last one is kept.
				switch(flag & (ComportementReglement.Type_Reglement))
				{
					case ComportementReglement.Espece: ligne_avoir = ligne;break;
					case ComportementReglement.FraisCaisse: ligne_etrang = ligne;break;
				}
			}
			// The fee row is folded into the cash row with its sides swapped: fee Sortie goes to
			// cash Entrée and fee Entrée goes to cash Sortie, while the Solde columns are simply
			// added. With cash Entrée 100 and fee Sortie -4, cash Entrée becomes 96. The fee row
			// stays in datas_avoir as well.
			if(ligne_avoir != null && ligne_etrang != null)
			{
				ligne_avoir.data[1].Int64 += ligne_etrang.data[2].Int64;
				ligne_avoir.data[2].Int64 += ligne_etrang.data[1].Int64;
				ligne_avoir.data[3].Donnees[0] = Convert.ToDecimal(ligne_avoir.data[3].Donnees[0]) + Convert.ToDecimal(ligne_etrang.data[4].Donnees[0]);
				ligne_avoir.data[4].Donnees[0] = Convert.ToDecimal(ligne_avoir.data[4].Donnees[0]) + Convert.ToDecimal(ligne_etrang.data[3].Donnees[0]);
				ligne_avoir.data[5].Donnees[0] = Convert.ToDecimal(ligne_avoir.data[5].Donnees[0]) + Convert.ToDecimal(ligne_etrang.data[5].Donnees[0]);
			}
			// The subtotal is summed after the fold, so it includes the adjusted cash values.
			foreach(Listes.BListViewItem ligne in datas_Ens)
			{
				ligne_ENS.data[1].Int64 += ligne.data[1].Int64;
				ligne_ENS.data[2].Int64 += ligne.data[2].Int64;
				ligne_ENS.data[3].Donnees[0] = Convert.ToDecimal(ligne_ENS.data[3].Donnees[0]) + Convert.ToDecimal(ligne.data[3].Donnees[0]);
				ligne_ENS.data[4].Donnees[0] = Convert.ToDecimal(ligne_ENS.data[4].Donnees[0]) + Convert.ToDecimal(ligne.data[4].Donnees[0]);
				ligne_ENS.data[5].Donnees[0] = Convert.ToDecimal(ligne_ENS.data[5].Donnees[0]) + Convert.ToDecimal(ligne.data[5].Donnees[0]);
			}
			// Final order: the plain payment rows sorted by title, then the "C.A. encaissé" row
			// below them, then the grouped rows sorted by title.
			datas_Ens.Sort(new _Comparer());
			if(ligne_ENS != null) datas_Ens.Add(ligne_ENS);
			datas_avoir.Sort(new _Comparer());
			if(datas_avoir != null) datas_Ens.AddRange(datas_avoir);
			Reader.ContextReturnData = new object[]{datas_Ens};
		}
		/// <summary>
		/// Sorts rows by the text of their first cell. It implements both the generic and the
		/// non-generic interface so it works with either Sort overload.
		/// </summary>
		private class _Comparer : IComparer<Listes.BListViewItem>, IComparer
		{
			#region IComparer<BListViewItem> Membres

			public int Compare(Listes.BListViewItem x, Listes.BListViewItem y)
			{
				return ((string)x.data[0].donnee).CompareTo((string)y.data[0].donnee);
			}

			#endregion
			#region IComparer Membres

			public int Compare(object x, object y)
			{
				return Compare((Listes.BListViewItem)x, (Listes.BListViewItem)y);
			}

			#endregion
		}
		/// <summary>
		/// Adds the count columns (1, 2) and amount columns (3 to 5) of a payment result row to an
		/// existing row. The amounts sit in Donnees[0] of each {amount, symbol} pair, so the
		/// currency symbol is kept.
		/// </summary>
		private void _add(Listes.BListViewItem Item, IDataReader DataReader)
		{
			
			Item.data[1].Int64 += DataReader.GetInt32(1);//Nb
			Item.data[2].Int64 += DataReader.GetInt32(2);//Nbm
			Item.data[3].Donnees[0] = Convert.ToDecimal(Item.data[3].Donnees[0]) + DataReader.GetDecimal(3);
			Item.data[4].Donnees[0] = Convert.ToDecimal(Item.data[4].Donnees[0]) + DataReader.GetDecimal(4);//rgm
			Item.data[5].Donnees[0] = Convert.ToDecimal(Item.data[5].Donnees[0]) + DataReader.GetDecimal(5);//rgt


		}
		/// <summary>
		/// Builds an empty payment row with zero counts and {0, Symbole} amount pairs; taille has
		/// to be at least 6. The title is passed through string.Format with one argument, so any
		/// braces in a translated title are read as format items.
		/// </summary>
		private Listes.BListViewItem _InitRegle(string titre, int taille, string Symbole)
		{
			Listes.BListViewItem ligne = new Listes.BListViewItem(taille);
			ligne.data[0].donnee = string.Format(titre, "SD Monnais");
			ligne.data[1].donnee = 0;//Nb
			ligne.data[2].donnee = 0;//Nbm
			ligne.data[3].donnee = new object[]{new decimal(0),Symbole};
			ligne.data[4].donnee = new object[]{new decimal(0),Symbole};//rgm
			ligne.data[5].donnee = new object[]{new decimal(0),Symbole};//rgt
			return ligne;
		}

		/// <summary>
		/// Builds the three fixed rows, always present even when zero, and a separate total row
		/// that is assigned as the list's donneeTotal rather than added to its items. Amounts are
		/// {decimal, symbol} pairs and quantities are plain numbers.
		/// </summary>
		private void readArticle_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			Listes.BListViewItemCollection datas = new Listes.BListViewItemCollection();
			Listes.BListViewItem ligne_tt = new Listes.BListViewItem((int)Reader.ContextDatas[1]);
			ligne_tt.data[0].donnee = LoadPack.Translate("Total C.A.");
			ligne_tt.data[1].donnee = new object[]{new decimal(0), ""};
			ligne_tt.data[2].donnee = new object[]{new decimal(0), ""};
			ligne_tt.data[3].donnee = new object[]{new decimal(0), ""};
			ligne_tt.data[4].donnee = 0;//Nbm
			ligne_tt.data[5].donnee = 0;
			ligne_tt.data[6].donnee = 0;
			Listes.BListViewItem ligne_a = new Listes.BListViewItem((int)Reader.ContextDatas[1]);
			ligne_a.data[0].donnee = LoadPack.Translate("Articles");
			ligne_a.data[1].donnee = new object[]{new decimal(0), ""};
			ligne_a.data[2].donnee = new object[]{new decimal(0), ""};
			ligne_a.data[3].donnee = new object[]{new decimal(0), ""};
			ligne_a.data[4].donnee = 0;//Nbm
			ligne_a.data[5].donnee = 0;
			ligne_a.data[6].donnee = 0;
			datas.Add(ligne_a);
			Listes.BListViewItem ligne_ac = new Listes.BListViewItem((int)Reader.ContextDatas[1]);
			ligne_ac.data[0].donnee = LoadPack.Translate("Accessoires");
			ligne_ac.data[1].donnee = new object[]{new decimal(0), ""};
			ligne_ac.data[2].donnee = new object[]{new decimal(0), ""};
			ligne_ac.data[3].donnee = new object[]{new decimal(0), ""};
			ligne_ac.data[4].donnee = 0;//Nbm
			ligne_ac.data[5].donnee = 0;
			ligne_ac.data[6].donnee = 0;
			datas.Add(ligne_ac);
			Listes.BListViewItem ligne_mo = new Listes.BListViewItem((int)Reader.ContextDatas[1]);
			ligne_mo.data[0].donnee = LoadPack.Translate("Remises");
			ligne_mo.data[1].donnee = new object[]{new decimal(0), ""};
			ligne_mo.data[2].donnee = new object[]{new decimal(0), ""};
			ligne_mo.data[3].donnee = new object[]{new decimal(0), ""};
			ligne_mo.data[4].donnee = 0;//Nbm
			ligne_mo.data[5].donnee = 0;
			ligne_mo.data[6].donnee = 0;
			datas.Add(ligne_mo);
			string symbole = "";
			// The num column is compared as the strings "1", "2" and "3". Each result row replaces
			// the values of the matching group row, while the total adds up every row that is
			// read.
			while(SqlDataResult.DataReader.Read() == true)
			{
				symbole = SqlDataResult.DataReader.GetString(7);
				if(SqlDataResult.DataReader.GetString(0) == "1")
				{
					ligne_a.data[1].donnee = new object[]{SqlDataResult.DataReader.GetDecimal(1), ""};
					ligne_a.data[2].donnee = new object[]{SqlDataResult.DataReader.GetDecimal(2), ""};
					ligne_a.data[3].donnee = new object[]{SqlDataResult.DataReader.GetDecimal(3), ""};
					ligne_a.data[4].donnee = SqlDataResult.DataReader.GetInt32(4);//Nbm
					ligne_a.data[5].donnee = SqlDataResult.DataReader.GetInt32(5);
					ligne_a.data[6].donnee = SqlDataResult.DataReader.GetInt32(6);
					ligne_tt.data[1].Donnees[0] = Convert.ToDecimal(ligne_tt.data[1].Donnees[0]) + Convert.ToDecimal(ligne_a.data[1].Donnees[0]);
					ligne_tt.data[2].Donnees[0] = Convert.ToDecimal(ligne_tt.data[2].Donnees[0]) + Convert.ToDecimal(ligne_a.data[2].Donnees[0]);
					ligne_tt.data[3].Donnees[0] = Convert.ToDecimal(ligne_tt.data[3].Donnees[0]) + Convert.ToDecimal(ligne_a.data[3].Donnees[0]);
					ligne_tt.data[4].Int64 += ligne_a.data[4].Int64;
					ligne_tt.data[5].Int64 += ligne_a.data[5].Int64;
					ligne_tt.data[6].Int64 += ligne_a.data[6].Int64;
				}
				if(SqlDataResult.DataReader.GetString(0) == "2")
				{
					ligne_ac.data[1].donnee = new object[]{SqlDataResult.DataReader.GetDecimal(1), ""};
					ligne_ac.data[2].donnee = new object[]{SqlDataResult.DataReader.GetDecimal(2), ""};
					ligne_ac.data[3].donnee = new object[]{SqlDataResult.DataReader.GetDecimal(3), ""};
					ligne_ac.data[4].donnee = SqlDataResult.DataReader.GetInt32(4);//Nbm
					ligne_ac.data[5].donnee = SqlDataResult.DataReader.GetInt32(5);
					ligne_ac.data[6].donnee = SqlDataResult.DataReader.GetInt32(6);
					ligne_tt.data[1].Donnees[0] = Convert.ToDecimal(ligne_tt.data[1].Donnees[0]) + Convert.ToDecimal(ligne_ac.data[1].Donnees[0]);
					ligne_tt.data[2].Donnees[0] = Convert.ToDecimal(ligne_tt.data[2].Donnees[0]) + Convert.ToDecimal(ligne_ac.data[2].Donnees[0]);
					ligne_tt.data[3].Donnees[0] = Convert.ToDecimal(ligne_tt.data[3].Donnees[0]) + Convert.ToDecimal(ligne_ac.data[3].Donnees[0]);
					ligne_tt.data[4].Int64 += ligne_ac.data[4].Int64;
					ligne_tt.data[5].Int64 += ligne_ac.data[5].Int64;
					ligne_tt.data[6].Int64 += ligne_ac.data[6].Int64;
				}
				// Remises rows carry amounts only, and these are subtracted from the total. For
				// example, Articles Entrée 200, Accessoires 50 and Remises 30 give a total Entrée
				// of 220.
				if(SqlDataResult.DataReader.GetString(0) == "3")
				{
					ligne_mo.data[1].donnee = new object[]{SqlDataResult.DataReader.GetDecimal(1), ""};
					ligne_mo.data[2].donnee = new object[]{SqlDataResult.DataReader.GetDecimal(2), ""};
					ligne_mo.data[3].donnee = new object[]{SqlDataResult.DataReader.GetDecimal(3), ""};
					ligne_mo.data[4].donnee = 0;//Nbm
					ligne_mo.data[5].donnee = 0;
					ligne_mo.data[6].donnee = 0;
					ligne_tt.data[1].Donnees[0] = Convert.ToDecimal(ligne_tt.data[1].Donnees[0]) - Convert.ToDecimal(ligne_mo.data[1].Donnees[0]);
					ligne_tt.data[2].Donnees[0] = Convert.ToDecimal(ligne_tt.data[2].Donnees[0]) - Convert.ToDecimal(ligne_mo.data[2].Donnees[0]);
					ligne_tt.data[3].Donnees[0] = Convert.ToDecimal(ligne_tt.data[3].Donnees[0]) - Convert.ToDecimal(ligne_mo.data[3].Donnees[0]);
				}
			}
			// Every row gets the symbol of the last result row, or an empty string when there were
			// no rows.
			ligne_tt.data[1].Donnees[1] = symbole;
			ligne_tt.data[2].Donnees[1] = symbole;
			ligne_tt.data[3].Donnees[1] = symbole;
			ligne_a.data[1].Donnees[1] = symbole;
			ligne_a.data[2].Donnees[1] = symbole;
			ligne_a.data[3].Donnees[1] = symbole;
			ligne_ac.data[1].Donnees[1] = symbole;
			ligne_ac.data[2].Donnees[1] = symbole;
			ligne_ac.data[3].Donnees[1] = symbole;
			ligne_mo.data[1].Donnees[1] = symbole;
			ligne_mo.data[2].Donnees[1] = symbole;
			ligne_mo.data[3].Donnees[1] = symbole;
			Reader.ContextReturnData = new object[]{datas, ligne_tt};
		}

		/// <summary>
		/// Fills the lists only when the processing succeeded; on error the lists keep their
		/// previous content and ExceptionHandled is left as it is.
		/// </summary>
		private void traitment_TraitmentComplete(Traitment Source, System.Exception Error, ref bool ExceptionHandled)
		{
			if(Error == null)
			{
				bLArticle.Items = (Listes.BListViewItemCollection)Source.ContextReturnDatas[0];
				bLArticle.donneeTotal = (Listes.BListViewItem)Source.ContextReturnDatas[1];
				bLReglement.Items = (Listes.BListViewItemCollection)Source.ContextReturnDatas[2];
			}
		}
		/// <summary>
		/// Each command from the block starts a new read, with the command text used as the id
		/// list.
		/// </summary>
		private void blockDePassage1_EvActionCommande(object sender, CommandeEventArgs e)
		{
			_Lecture(e.Commande);
		}
	}
}
