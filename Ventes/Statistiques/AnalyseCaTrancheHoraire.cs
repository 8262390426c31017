/*
 * Charts sales and store-entry figures for the sales picked in blockDePassage1, redrawing whenever
 * that block raises its command event. _Lecture builds SQL based on the selected tab. Tab 0 gets
 * sales amount and distinct sale lines per hour, plus entry counts. Tabs 1 and 2 count gross
 * lines, net lines and entries, per hour or per weekday. Each set of queries runs through a
 * Traitment: its Proc handler reads rows with SQLDirectReader into dictionaries keyed by hour or
 * weekday and returns a sorted list in ContextReturnData. Its Complete handler turns that list
 * into chart series, padding missing keys with zero slots.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Globalization;
using System.Text;
using ObnoTor;
using GraphStat;
using DesignProgress;
using TemplateObjet;
using LoadResources;
using RepGestionSQL;
using LienSGBDM;
using MelnoBex;
using MelnoBex.Templates;
using VReport.Graphs;
using VReport.Graphs.TypeDonnees;

namespace Ventes.Statistiques {
	public class AnalyseCaTrancheHoraire : VForm {
		/// <summary>
		/// One hour bucket for tab 0: CA is the summed price minus discount, CptClient the count of
		/// distinct sale lines, Passage the summed entry count, Symbole the currency symbol from
		/// the store's currency.
		/// </summary>
		private class CAHeure {
			public int Heure = 0;
			public int CptClient = 0;
			public decimal CA = 0;
			public string Symbole = "";
			public int Passage = 0;
		}
		/// <summary>
		/// One bucket for tabs 1 and 2, keyed by HeureJour, which holds the hour on tab 1 and the
		/// date_part 'dow' day number on tab 2; Brut, Net and Passage are filled by three separate
		/// readers, so a field stays 0 when its query returned no row for that key.
		/// </summary>
		private class DonneeIndice {
			public int HeureJour = 0;
			public int Brut = 0;
			public int Net = 0;
			public int Passage;
		}
		private BlockDePassage blockDePassage1;
		private VButtonTemplate vClose;
		private VTabControl vTabControl1;
		private VTabPage vTabPage1;
		private VTabPage vTabPage2;
		private VTabPage vTabPage3;
		private Statistique statistique1;
		private Statistique statistique2;
		private Statistique statistique3;
		private IContainer components = null;
		public AnalyseCaTrancheHoraire() {
			InitializeComponent();
		}
		/// <summary>
		/// The register parameters are set on the block before it is asked to read, so that read
		/// already sees them.
		/// </summary>
		public AnalyseCaTrancheHoraire(DalvaFen.ParameCaisse ParameCaisse) : this() {
			blockDePassage1.ParameCaisse = ParameCaisse;
			blockDePassage1.Lecture();
		}
		private void vClose_Click(object sender, EventArgs e) {
			this.Close();
		}
		private void blockDePassage1_EvActionCommande(object sender, CommandeEventArgs e) {
			_Lecture(e.Commande);
		}
		private void _Lecture(string Commande) {
			// The selected tab decides which queries run and, through the Complete handlers, which
			// chart is redrawn.
			switch (vTabControl1.SelectedIndex) {
				case 0:
					// One row per hour and currency symbol; COALESCE turns an empty sum into 0
					// rather than NULL.
					StringBuilder cmdsql = new StringBuilder();
					cmdsql.Append("SELECT ");
					cmdsql.Append("COALESCE(SUM(d.pvt - d.remise), 0), ");
					cmdsql.Append("COUNT(distinct l.no_ligvte), "); 
					cmdsql.Append("date_part('hour', d.heure), "); 
					cmdsql.Append("mo.symbole ");
					cmdsql.Append("FROM detvte AS d ");
					cmdsql.Append("LEFT JOIN ligvte AS l ON(d.no_ligvte = l.no_ligvte) ");
					cmdsql.Append("LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) ");
					cmdsql.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
					cmdsql.Append("LEFT JOIN monnaies AS mo ON(mo.no_monnaies = m.no_monnaies) ");
					// The block's Commande() output fills an IN list of sale header numbers; every
					// query built here uses it, so all figures cover the same sales.
					cmdsql.AppendFormat("WHERE l.no_entvte IN({0}) ", blockDePassage1.Commande());
					cmdsql.Append("AND l.flag & 3 = 0 ");
					cmdsql.AppendFormat("AND l.typevente <> {0} ", 1);
					cmdsql.Append("GROUP BY date_part('hour', d.heure), mo.symbole ORDER BY date_part('hour', d.heure)");
					// Entries are matched to the selected sales by date and store; since one
					// counter row can join many sale headers of that day, the inner DISTINCT on
					// the counter row number keeps each counter row once, and negative counts are
					// summed as 0.
					StringBuilder cmdsqlcompter = new StringBuilder();
					cmdsqlcompter.Append("SELECT date_part('hour', l.heure), SUM(CASE WHEN l.passage > 0 THEN l.passage ELSE 0 END), l.symbole ");
					cmdsqlcompter.Append("FROM ");
					cmdsqlcompter.Append("(SELECT distinct ");
					cmdsqlcompter.Append("cp.no_compterpassage, cp.heure, cp.passage, mo.symbole  ");
					cmdsqlcompter.Append("FROM compterpassage AS cp ");
					cmdsqlcompter.Append("LEFT JOIN entvte AS e ON(cp.date = e.date_vte AND cp.no_magasin = e.no_magasin) ");
					cmdsqlcompter.Append("LEFT JOIN magasin AS m ON(m.no_magasin = e.no_magasin) ");
					cmdsqlcompter.Append("LEFT JOIN monnaies AS mo ON(mo.no_monnaies = m.no_monnaies) ");
					cmdsqlcompter.AppendFormat("WHERE e.no_entvte IN({0}) AND cp.quarantaine = 0 AND cp.sens <> {1}", blockDePassage1.Commande(), 2);
					cmdsqlcompter.Append(") AS l ");
					cmdsqlcompter.Append("GROUP BY date_part('hour', l.heure), l.symbole ORDER BY date_part('hour', l.heure) ");
					// The two SQL strings become ContextDatas[0] and [1] in this order, which is
					// how traitement_TraitmentProc reads them back.
					Traitment traitement = new Traitment();
					traitement.TraitmentProc += new Traitment.TraitmentEventHandler(traitement_TraitmentProc);
					traitement.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(traitement_TraitmentComplete);
					traitement.BeginExecute(this, cmdsql.ToString(), cmdsqlcompter.ToString());
					break;
				case 1:
				case 2:
					// caseheure0 groups detail rows and caseheure1 groups counter rows: by hour
					// for tab 1, by PostgreSQL day of week (0 = Sunday to 6 = Saturday) for tab 2.
					string caseheure0 = "";
					string caseheure1 = "";
					switch (vTabControl1.SelectedIndex) {
						case 1:
							caseheure0 = "date_part('hour', d.heure)";
							caseheure1 = "date_part('hour', l.heure)";
							break;
						case 2:
							caseheure0 = "date_part('dow', d.date_vte)";
							caseheure1 = "date_part('dow', l.date)";
							break;
					}
					// Gross figure: distinct sale lines per bucket, with the same line filters as
					// tab 0.
					StringBuilder sql = new StringBuilder();
					sql.Append("SELECT ");
					sql.AppendFormat("{0}, ", caseheure0);
					sql.Append("COUNT(distinct l.no_ligvte) ");
					sql.Append("FROM detvte AS d ");
					sql.Append("LEFT JOIN ligvte AS l ON(d.no_ligvte = l.no_ligvte) ");
					sql.AppendFormat("WHERE l.no_entvte IN({0}) ", blockDePassage1.Commande());
					sql.Append("AND l.flag & 3 = 0 ");
					sql.AppendFormat("AND l.typevente <> {0} ", 1);
					sql.AppendFormat("GROUP BY {0} ORDER BY {0}", caseheure0);
					// Net figure: like the gross query, but only detail rows with a positive
					// quantity, lines with at least one non-quarantined payment row, and lines
					// with no non-quarantined payment whose reglement flag matches the given mask
					// and value.
					StringBuilder sqltotal = new StringBuilder();
					sqltotal.Append("SELECT ");
					sqltotal.AppendFormat("{0}, ", caseheure0);
					sqltotal.Append("COUNT(distinct l.no_ligvte) ");
					sqltotal.Append("FROM detvte AS d ");
					sqltotal.Append("LEFT JOIN ligvte AS l ON(d.no_ligvte = l.no_ligvte) ");
					sqltotal.Append("LEFT JOIN modreg AS md ON(md.no_ligvte = l.no_ligvte) ");
					sqltotal.AppendFormat("WHERE l.no_entvte IN({0}) ", blockDePassage1.Commande());
					sqltotal.Append("AND l.flag & 3 = 0 ");
					sqltotal.Append("AND d.qt_vte > 0 ");
					sqltotal.AppendFormat("AND l.typevente <> {0} ", 1);
					sqltotal.Append("AND (SELECT COALESCE(MAX(COALESCE(no_ligvte, 0)), 0) FROM modreg AS mo LEFT JOIN reglement AS r ON(r.no_reglement = mo.no_reglement) WHERE mo.no_ligvte = l.no_ligvte AND mo.quarantaine = 0) <> 0 ");
					sqltotal.AppendFormat("AND (SELECT COALESCE(MAX(COALESCE(no_ligvte, 0)), 0) FROM modreg AS mo LEFT JOIN reglement AS r ON(r.no_reglement = mo.no_reglement) WHERE mo.no_ligvte = l.no_ligvte AND r.Flag & {0} = {1} AND mo.quarantaine = 0) = 0 ", 133693442, 3670018);
					sqltotal.AppendFormat("GROUP BY {0} ORDER BY {0}", caseheure0);
					// Entries per bucket, with the same DISTINCT subquery as tab 0 but keeping the
					// date for weekday grouping and dropping the currency.
					StringBuilder sqlpassage = new StringBuilder();
					sqlpassage.Append("SELECT ");
					sqlpassage.AppendFormat("{0}, ", caseheure1);
					sqlpassage.Append("SUM(CASE WHEN l.passage > 0 THEN l.passage ELSE 0 END) ");
					sqlpassage.Append("FROM (");
					sqlpassage.Append("SELECT DISTINCT no_compterpassage, cp.date, cp.heure, cp.passage ");
					sqlpassage.Append("FROM compterpassage AS cp ");
					sqlpassage.Append("LEFT JOIN entvte AS e ON(cp.date = e.date_vte AND cp.no_magasin = e.no_magasin) ");
					sqlpassage.AppendFormat("WHERE e.no_entvte IN({0}) AND cp.quarantaine = 0  AND cp.sens <> {1}", blockDePassage1.Commande(), 2);
					sqlpassage.Append(") AS l ");
					sqlpassage.AppendFormat("GROUP BY {0} ORDER BY {0}", caseheure1);
					Traitment traitementindice = new Traitment();
					traitementindice.TraitmentProc += new Traitment.TraitmentEventHandler(traitementindice_TraitmentProc);
					traitementindice.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(traitementindice_TraitmentComplete);
					// The three queries travel as ContextDatas[0..2] and the tab index as
					// ContextDatas[3], which the Complete handler uses to pick labels and the
					// target chart.
					traitementindice.BeginExecute(this, sql.ToString(), sqltotal.ToString(), sqlpassage.ToString(), vTabControl1.SelectedIndex);
					break;
			}
		}
		/// <summary>
		/// Does nothing when the background work reported an error. Otherwise it builds five
		/// aligned series from the sorted DonneeIndice list: gross, net and hidden entries as bars,
		/// and two index lines.
		/// </summary>
		void traitementindice_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled) {
			if (Error == null) {
				int tab = (int)Source.ContextDatas[3];
				List<DonneeIndice> listeindice = (List<DonneeIndice>)Source.ContextReturnData;

				Serie tcompletbrut = new Serie(LoadPack.Translate("Brut\nNombre de débits sans les mouvements de caisse et les débits en attente"), "#0.##", TypeGraphSerie.Histogramme);
				Serie tcompletnet = new Serie(LoadPack.Translate("Net\nNombre de débits sans les mouvements de caisse, les débits en attente, les retours et les émissions d'avoir"), "#0.##", TypeGraphSerie.Histogramme);
				Serie tcompletpassage = new Serie(LoadPack.Translate("Passage\nNombre d'entrées dans le magasin"), "#0.##", TypeGraphSerie.Histogramme);
				tcompletpassage.Visible = false;
				// Index values are plain ratios, e.g. 30 gross lines over 120 entries gives 0.25,
				// shown with the "p" format.
				Serie tindicebrut = new Serie(LoadPack.Translate("Indice Brut\nBrut / Passage"), "p", TypeGraphSerie.Ligne, 0);
				Serie tindicenet = new Serie(LoadPack.Translate("Indice Net\nNet / Passage"), "p", TypeGraphSerie.Ligne, 0);
				
				// posh holds the previous key (-1 before the first). On tab 1, caseformat is a
				// fixed hour template. On tab 2 it is replaced for each key by the weekday name
				// from StringSQL.Jour.
				int posh = -1;
				string caseformat = "";
				if(tab == 1)
					caseformat = LoadPack.Translate("{0} h");

				foreach(DonneeIndice d in listeindice) {
					if(posh != -1) {
						// Pads gaps between keys: keys 9 then 12 add zero slots for 10 and 11 to
						// all five series so they stay aligned; nothing is added before the first
						// key or after the last.
						if(posh < d.HeureJour - 1) {
							for(int i = posh + 1; i < d.HeureJour; i++) {
								if(tab == 2)
									caseformat = DalvaFen.StringSQL.Jour(i);
								tcompletbrut.Add(string.Format(caseformat, i), 0);
								tcompletnet.Add(string.Format(caseformat, i), 0);
								tcompletpassage.Add(string.Format(caseformat, i), 0);
								tindicebrut.Add(string.Format(caseformat, i), 0);
								tindicenet.Add(string.Format(caseformat, i), 0);
							}
						}
					}
					if (tab == 2)
						caseformat = DalvaFen.StringSQL.Jour(d.HeureJour);

					tcompletbrut.Add(string.Format(caseformat, d.HeureJour), d.Brut);
					tcompletnet.Add(string.Format(caseformat, d.HeureJour), d.Net);
					tcompletpassage.Add(string.Format(caseformat, d.HeureJour), d.Passage);

					// With no entries for a bucket, both indices are recorded as 0 instead of
					// dividing by zero.
					if(d.Passage != 0) {
						tindicebrut.Add(string.Format(caseformat, d.HeureJour), (decimal)d.Brut / d.Passage);
						tindicenet.Add(string.Format(caseformat, d.HeureJour), (decimal)d.Net / d.Passage);
					}
					else {
						tindicebrut.Add(string.Format(caseformat, d.HeureJour), 0);
						tindicenet.Add(string.Format(caseformat, d.HeureJour), 0);
					}
					posh = d.HeureJour;
				}
				// The overall index is total lines over total entries, not an average of bucket
				// ratios: buckets 10/20 and 30/40 give 40/60 ≈ 0.667, not 0.625; with no entries
				// at all, SetTotal is not called.
				decimal totalpassage = tcompletpassage.Total();
				if(totalpassage != 0) {
					tindicebrut.SetTotal(tcompletbrut.Total() / totalpassage);
					tindicenet.SetTotal(tcompletnet.Total() / totalpassage);
				}

				Statistique tgraph = null;
				if (tab == 2) tgraph = statistique3; else tgraph = statistique2;
				// BeginGraph and EndGraph bracket the rebuild, and the finally block runs EndGraph
				// even if adding a series throws.
				tgraph.BeginGraph();
				try {
					tgraph.Stat.Clear();
					tgraph.Stat.Add("Passage", tcompletbrut);
					tgraph.Stat.Add("Passage", tcompletnet);
					tgraph.Stat.Add("Passage", tcompletpassage);
					tgraph.Stat.Add("Indice\n(En pourcentage)", tindicebrut);
					tgraph.Stat.Add("Indice\n(En pourcentage)", tindicenet);
				}
				finally {
					tgraph.EndGraph();
				}
			}
		}
		/// <summary>
		/// Hands the three query strings to one reader whose RawTraitement handler runs them on a
		/// single connection. It then copies that handler's sorted list back onto the Traitment.
		/// </summary>
		void traitementindice_TraitmentProc(Traitment Source, ProgressStats Stats) {
			SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions);
			reader.RawTraitement += new SQLDirectReader.RawTraitementEventHandler(ReadIndice_RawTraitement);
			reader.Execute(Source, Source.ContextDatas[0], Source.ContextDatas[1], Source.ContextDatas[2]);
			Source.ContextReturnData = reader.ContextReturnData;
		}
		/// <summary>
		/// The three readers share the outer reader's connection and one dictionary. They run in
		/// order (gross, net, entries), and each one fills its own field of the bucket for a key.
		/// The dictionary values are then sorted by key, since the Complete handler depends on
		/// ascending order for gap filling.
		/// </summary>
		void ReadIndice_RawTraitement(SQLDirectReader Reader) {
			SQLDirectReader readerindice0 = new SQLDirectReader(Reader.SQLConnection, (string)Reader.ContextDatas[0]);
			SQLDirectReader readerindice1 = new SQLDirectReader(Reader.SQLConnection, (string)Reader.ContextDatas[1]);
			SQLDirectReader readerindice2 = new SQLDirectReader(Reader.SQLConnection, (string)Reader.ContextDatas[2]);

			readerindice0.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readIndice0_DatasTraitment);
			readerindice1.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readIndice1_DatasTraitment);
			readerindice2.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readIndice2_DatasTraitment);

			Dictionary<int, DonneeIndice> listeindice = new Dictionary<int, DonneeIndice>();

			readerindice0.Execute(Reader, listeindice);
			readerindice1.Execute(Reader, listeindice);
			readerindice2.Execute(Reader, listeindice);

			List<DonneeIndice> liste = new List<DonneeIndice>();
			liste.AddRange(listeindice.Values);
			liste.Sort(ComparisonDonneeIndice);

			Reader.ContextReturnData = liste;
		}
		/// <summary>
		/// Entries reader: creates the bucket when the key is new, else overwrites Passage; each
		/// key comes once per query because the SQL groups by it.
		/// </summary>
		void readIndice2_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult) {
			Dictionary<int, DonneeIndice> listeindice = (Dictionary<int, DonneeIndice>)Reader.ContextDatas[0];
			while(SqlDataResult.DataReader.Read()) {
				Reader.CancelCheck();
				int heurejour = SqlDataResult.DataReader.GetInt32(0);
				if(!listeindice.ContainsKey(heurejour)) {
					DonneeIndice d = new DonneeIndice();
					d.HeureJour = heurejour;
					d.Passage = SqlDataResult.DataReader.GetInt32(1);
					listeindice.Add(heurejour, d);
				}
				else
					listeindice[heurejour].Passage = SqlDataResult.DataReader.GetInt32(1);

			}
		}
		/// <summary>
		/// Net reader: same pattern, writing Net.
		/// </summary>
		void readIndice1_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult) {
			Dictionary<int, DonneeIndice> listeindice = (Dictionary<int, DonneeIndice>)Reader.ContextDatas[0];
			while(SqlDataResult.DataReader.Read()) {
				Reader.CancelCheck();
				int heurejour = SqlDataResult.DataReader.GetInt32(0);
				if(!listeindice.ContainsKey(heurejour)) {
					DonneeIndice d = new DonneeIndice();
					d.HeureJour = heurejour;
					d.Net = SqlDataResult.DataReader.GetInt32(1);
					listeindice.Add(heurejour, d);
				}
				else
					listeindice[heurejour].Net = SqlDataResult.DataReader.GetInt32(1);
				
			}
		}
		/// <summary>
		/// Gross reader: same pattern, writing Brut; being first, it creates most buckets.
		/// </summary>
		void readIndice0_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult) {
			Dictionary<int, DonneeIndice> listeindice = (Dictionary<int, DonneeIndice>)Reader.ContextDatas[0];
			while(SqlDataResult.DataReader.Read()) {
				Reader.CancelCheck();
				int heurejour = SqlDataResult.DataReader.GetInt32(0);
				if(!listeindice.ContainsKey(heurejour)) {
					DonneeIndice d = new DonneeIndice();
					d.HeureJour = heurejour;
					d.Brut = SqlDataResult.DataReader.GetInt32(1);
					listeindice.Add(heurejour, d);
				}
				else
					listeindice[heurejour].Brut = SqlDataResult.DataReader.GetInt32(1);
				
			}
		}
		private int ComparisonDonneeIndice(DonneeIndice x, DonneeIndice y) {
			return x.HeureJour.CompareTo(y.HeureJour);
		}
		/// <summary>
		/// Tab 0 drawing: does nothing on error. Otherwise it builds the sales amount, line count
		/// and hidden entry series from the sorted CAHeure list and puts them on statistique1.
		/// </summary>
		void traitement_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled) {
			if (Error == null) {
				List<CAHeure> liste = (List<CAHeure>)Source.ContextReturnData;

				string format = "#0.00";
				// The currency symbol comes from the first row only. An empty result keeps the
				// plain "#0.00" format. Otherwise formatting 0 as currency with no group separator
				// yields the chart pattern, "#" put before its digits (a symbol placed before them, as "€0.00", stays ahead).
				if (liste.Count > 0) {
					NumberFormatInfo monnaieformat = (NumberFormatInfo)NumberFormatInfo.CurrentInfo.Clone();
					monnaieformat.CurrencySymbol = liste[0].Symbole.Trim();
					monnaieformat.CurrencyGroupSeparator = "";
					// The decimal count comes from the user's TailleDecimal setting, e.g. 2 gives
					// two digits after the separator in the pattern.
					monnaieformat.CurrencyDecimalDigits = Parametre.CurrentUser.Params.Comportement.TailleDecimal;
					format = new System.Text.RegularExpressions.Regex("0").Replace(string.Format(monnaieformat, "{0:c}", 0m), "#0", 1);
				}

				VReport.Graphs.TypeDonnees.Serie tcompletvente = new VReport.Graphs.TypeDonnees.Serie(LoadPack.Translate("C.A"), format, VReport.Graphs.TypeGraphSerie.Histogramme);
				VReport.Graphs.TypeDonnees.Serie tcompletclient = new VReport.Graphs.TypeDonnees.Serie(LoadPack.Translate("Client\nNombre de débits sans les mouvements de caisse et les débits en attente"), "#0.##", VReport.Graphs.TypeGraphSerie.Histogramme);
				VReport.Graphs.TypeDonnees.Serie apassage = new VReport.Graphs.TypeDonnees.Serie(LoadPack.Translate("Passage\nNombre d'entrées dans le magasin"), "#0.##", VReport.Graphs.TypeGraphSerie.Histogramme);
				apassage.Visible = false;
				// Same gap padding as the index chart: hours 9 then 12 add zero slots labelled 10
				// h and 11 h to all three series.
				int lastlab = -1;
				foreach (CAHeure cah in liste) {
					if (lastlab != -1) {
						if (lastlab < cah.Heure - 1) {
							for (int i = lastlab + 1; i < cah.Heure; i++) {
								tcompletvente.Add(LoadPack.StringFormat("{0} h", i), 0);
								tcompletclient.Add(LoadPack.StringFormat("{0} h", i), 0);
								apassage.Add(LoadPack.StringFormat("{0} h", i), 0);
							}
						}
					}
					tcompletvente.Add(LoadPack.StringFormat("{0} h", cah.Heure), cah.CA);
					tcompletclient.Add(LoadPack.StringFormat("{0} h", cah.Heure), cah.CptClient);
					apassage.Add(LoadPack.StringFormat("{0} h", cah.Heure), cah.Passage);
					lastlab = cah.Heure;
				}

				// The sales amount series sits alone in the "C.A" group; the line count and hidden
				// entries share the "Passage" group.
				statistique1.BeginGraph();
				try {
					statistique1.Stat.Clear();
					statistique1.Stat.Add("C.A", tcompletvente);
					statistique1.Stat.Add("Passage", tcompletclient);
					statistique1.Stat.Add("Passage", apassage);
				}
				finally {
					statistique1.EndGraph();
				}
			}
		}
		/// <summary>
		/// The sales reader runs first and leaves a dictionary keyed by hour; the counter reader
		/// receives that dictionary as context, adds entries and returns the sorted list, so the
		/// order of the two calls matters.
		/// </summary>
		void traitement_TraitmentProc(Traitment Source, ProgressStats Stats) {
			SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, (string)Source.ContextDatas[0]);
			reader.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(reader_DatasTraitment);
			reader.Execute(Source);

			SQLDirectReader readercompter = new SQLDirectReader(SGBDM.ListeConnexions, (string)Source.ContextDatas[1]);
			readercompter.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readercompter_DatasTraitment);
			readercompter.Execute(Source, reader.ContextReturnData);

			Source.ContextReturnData = readercompter.ContextReturnData;
		}
		/// <summary>
		/// Adds entry counts to the hour buckets. An hour with entries but no sales gets a new
		/// bucket with zero sales and this row's symbol, and further rows for the same hour add to
		/// Passage.
		/// </summary>
		void readercompter_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult) {
			Dictionary<int, CAHeure> listecahdict = (Dictionary<int, CAHeure>)Reader.ContextDatas[0];
			while (SqlDataResult.DataReader.Read()) {
				Reader.CancelCheck();
				int heure = Convert.ToInt32(SqlDataResult.DataReader.GetString(0));
				if (!listecahdict.ContainsKey(heure)) {
					CAHeure cah = new CAHeure();
					cah.CA = 0;
					cah.CptClient = 0;
					cah.Heure = heure;
					cah.Symbole = SqlDataResult.DataReader.GetString(2);
					cah.Passage = SqlDataResult.DataReader.GetInt32(1);
					listecahdict.Add(cah.Heure, cah);
				}
				else {
					listecahdict[heure].Passage += SqlDataResult.DataReader.GetInt32(1);
				}
			}
			// The sorted list replaces the dictionary as the result, which the Complete handler
			// casts to List<CAHeure>.
			List<CAHeure> liste = new List<CAHeure>();
			liste.AddRange(listecahdict.Values);
			liste.Sort(ComparisonCAHeure);

			Reader.ContextReturnData = liste;
		}
		/// <summary>
		/// Builds the hour dictionary from the sales rows. Rows for the same hour with different
		/// symbols are merged: amounts of 100 and 50 with counts 3 and 2 give one bucket of 150 and
		/// 5, keeping the first row's symbol.
		/// </summary>
		void reader_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult) {
			Dictionary<int, CAHeure> listecah = new Dictionary<int, CAHeure>();
			while (SqlDataResult.DataReader.Read()) {
				Reader.CancelCheck();
				CAHeure cah = new CAHeure();
				cah.CA = SqlDataResult.DataReader.GetDecimal(0);
				cah.CptClient = SqlDataResult.DataReader.GetInt32(1);
				cah.Heure = Convert.ToInt32(SqlDataResult.DataReader.GetString(2));
				cah.Symbole = SqlDataResult.DataReader.GetString(3);
				if (listecah.ContainsKey(cah.Heure)) {
					listecah[cah.Heure].CA += cah.CA;
					listecah[cah.Heure].CptClient += cah.CptClient;
				}
				else
					listecah.Add(cah.Heure, cah);
			}
			Reader.ContextReturnData = listecah;
		}
		private int ComparisonCAHeure(CAHeure x, CAHeure y) {
			return x.Heure.CompareTo(y.Heure);
		}
		/// <summary>
		/// Only tab 2 puts the block in week mode; the block is then read again for the new tab.
		/// </summary>
		private void vTabControl1_SelectedIndexChanged(object sender, EventArgs e) {
			if(vTabControl1.SelectedIndex == 2)
				blockDePassage1.ModeSemaine = true;
			else blockDePassage1.ModeSemaine = false;
			blockDePassage1.Lecture();
		}
		/// <summary>
		/// Releases designer-created components before the base form disposes.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing && components != null) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// Lays out the form: three tab pages, each with one Statistique filling it, in the order
		/// whose SelectedIndex values _Lecture relies on. The close button is also the
		/// CancelButton, so Escape closes the form.
		/// </summary>
		private void InitializeComponent() {
			this.vClose = new VButtonTemplate();
			this.blockDePassage1 = new BlockDePassage();
			this.vTabControl1 = new VTabControl();
			this.vTabPage1 = new VTabPage();
			this.statistique1 = new Statistique();
			this.vTabPage2 = new VTabPage();
			this.statistique2 = new Statistique();
			this.vTabPage3 = new VTabPage();
			this.statistique3 = new Statistique();
			this.vTabControl1.SuspendLayout();
			this.vTabPage1.SuspendLayout();
			this.vTabPage2.SuspendLayout();
			this.vTabPage3.SuspendLayout();
			this.SuspendLayout();
			// 
			// vClose
			// 
			this.vClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			this.vClose.ButtonTemplate = (VButtonTemplateType)4;
			this.vClose.DialogResult = DialogResult.Cancel;
			this.vClose.IconSize = 32;
			this.vClose.Image = null;
			this.vClose.ImageAlign = ContentAlignment.MiddleLeft;
			this.vClose.ImageFromIconPack = "Fermer";
			this.vClose.Location = new Point(687, 450);
			this.vClose.MultiLineLabel = true;
			this.vClose.Name = "vClose";
			this.vClose.Size = new Size(75, 23);
			this.vClose.TabIndex = 2;
			this.vClose.Text = "&Fermer";
			this.vToolTip.SetToolTip(this.vClose, "Ferme la fenêtre");
			this.vClose.UseVisualStyleBackColor = true;
			this.vClose.Click += new EventHandler(this.vClose_Click);
			// 
			// blockDePassage1
			// 
			this.blockDePassage1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.blockDePassage1.BackColor = SystemColors.Control;
			this.blockDePassage1.Location = new Point(12, 12);
			this.blockDePassage1.Name = "blockDePassage1";
			this.blockDePassage1.ParameCaisse = null;
			this.blockDePassage1.Size = new Size(750, 24);
			this.blockDePassage1.TabIndex = 0;
			this.vToolTip.SetToolTip(this.blockDePassage1, "");
			this.blockDePassage1.EvActionCommande += new EventHandler<CommandeEventArgs>(this.blockDePassage1_EvActionCommande);
			// 
			// vTabControl1
			// 
			this.vTabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
			this.vTabControl1.Controls.Add(this.vTabPage1);
			this.vTabControl1.Controls.Add(this.vTabPage2);
			this.vTabControl1.Controls.Add(this.vTabPage3);
			this.vTabControl1.Location = new Point(12, 42);
			this.vTabControl1.Name = "vTabControl1";
			this.vTabControl1.SelectedIndex = 0;
			this.vTabControl1.Size = new Size(750, 402);
			this.vTabControl1.TabIndex = 3;
			this.vToolTip.SetToolTip(this.vTabControl1, "");
			this.vTabControl1.SelectedIndexChanged += new EventHandler(this.vTabControl1_SelectedIndexChanged);
			// 
			// vTabPage1
			// 
			this.vTabPage1.Controls.Add(this.statistique1);
			this.vTabPage1.Location = new Point(4, 22);
			this.vTabPage1.Name = "vTabPage1";
			this.vTabPage1.Size = new Size(742, 376);
			this.vTabPage1.TabIndex = 0;
			this.vTabPage1.Text = "C.A. Par tranches horaires";
			this.vToolTip.SetToolTip(this.vTabPage1, "");
			// 
			// statistique1
			// 
			this.statistique1.BackColor = SystemColors.Control;
			this.statistique1.Dock = DockStyle.Fill;
			this.statistique1.Location = new Point(0, 0);
			this.statistique1.Name = "statistique1";
			this.statistique1.Size = new Size(742, 376);
			this.statistique1.TabIndex = 0;
			this.vToolTip.SetToolTip(this.statistique1, "");
			// 
			// vTabPage2
			// 
			this.vTabPage2.Controls.Add(this.statistique2);
			this.vTabPage2.Location = new Point(4, 22);
			this.vTabPage2.Name = "vTabPage2";
			this.vTabPage2.Size = new Size(742, 376);
			this.vTabPage2.TabIndex = 1;
			this.vTabPage2.Text = "Indices de passages journaliers";
			this.vToolTip.SetToolTip(this.vTabPage2, "");
			// 
			// statistique2
			// 
			this.statistique2.BackColor = SystemColors.Control;
			this.statistique2.Dock = DockStyle.Fill;
			this.statistique2.Location = new Point(0, 0);
			this.statistique2.Name = "statistique2";
			this.statistique2.Size = new Size(742, 376);
			this.statistique2.TabIndex = 1;
			this.vToolTip.SetToolTip(this.statistique2, "");
			// 
			// vTabPage3
			// 
			this.vTabPage3.Controls.Add(this.statistique3);
			this.vTabPage3.Location = new Point(4, 22);
			this.vTabPage3.Name = "vTabPage3";
			this.vTabPage3.Size = new Size(742, 376);
			this.vTabPage3.TabIndex = 2;
			this.vTabPage3.Text = "Indices de passages hebdomadaires";
			this.vToolTip.SetToolTip(this.vTabPage3, "");
			// 
			// statistique3
			// 
			this.statistique3.BackColor = SystemColors.Control;
			this.statistique3.Dock = DockStyle.Fill;
			this.statistique3.Location = new Point(0, 0);
			this.statistique3.Name = "statistique3";
			this.statistique3.Size = new Size(742, 376);
			this.statistique3.TabIndex = 1;
			this.vToolTip.SetToolTip(this.statistique3, "");
			// 
			// AnalyseCaTrancheHoraire
			// 
			this.AutoScaleMode = AutoScaleMode.None;
			this.CancelButton = this.vClose;
			this.ClientSize = new Size(774, 485);
			this.Controls.Add(this.vTabControl1);
			this.Controls.Add(this.vClose);
			this.Controls.Add(this.blockDePassage1);
			this.Name = "AnalyseCaTrancheHoraire";
			this.Text = "C.A. par tranches horaires et indices de passages";
			this.vToolTip.SetToolTip(this, "");
			this.vTabControl1.ResumeLayout(false);
			this.vTabPage1.ResumeLayout(false);
			this.vTabPage2.ResumeLayout(false);
			this.vTabPage3.ResumeLayout(false);
			this.ResumeLayout(false);
		}
	}
}
