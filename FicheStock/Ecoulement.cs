/*
 * Shows a month-by-month table and line chart of stock level, sales, deliveries and orders for the
 * model or criterion picked in a browse screen, over a chosen number of years ending at a chosen
 * month. ContextControlChanged and the option controls call UpdateData, which describes the
 * request in a TmpWorkData and, when it differs from the one in _CacheData, starts four SQL
 * queries in the background. CalculEcoulement receives each result set and feeds it through AddQte
 * into the shared DataByMonth array, rebuilding past stock backwards from the current stock. When
 * every query has finished, AffichageEcoulement fills the grid and DrawGraphic fills the chart.
 * Unpadded "year-month" keys link the index table, the query rows and the grid columns.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using ObnoTor.FormFlottante;

namespace FicheStock
{
	/// <summary>
	/// Description résumée de Ecoulement.
	/// </summary>
	internal class Ecoulement : ObnoTor.FormFlottante.TabForm
	{
		/// <summary>
		/// Holds the model information control; it is shown only while the tab floats.
		/// </summary>
		private MelnoBex.VPanel vPanel1;
		private MelnoBex.VPanel vPanel2;
		private MelnoBex.Templates.VButtonTemplate vButton1;
		/// <summary>
		/// Grid with one label column and twelve month columns; AffichageEcoulement relies on the
		/// 13 columns added by the designer.
		/// </summary>
		private Listes.BListView bListView1;
		private Listes.BColumnHeader bColumnHeader1;
		private Listes.BColumnHeader bColumnHeader2;
		private Listes.BColumnHeader bColumnHeader3;
		private Listes.BColumnHeader bColumnHeader4;
		private Listes.BColumnHeader bColumnHeader5;
		private Listes.BColumnHeader bColumnHeader6;
		private Listes.BColumnHeader bColumnHeader7;
		private Listes.BColumnHeader bColumnHeader8;
		private Listes.BColumnHeader bColumnHeader9;
		private Listes.BColumnHeader bColumnHeader10;
		private Listes.BColumnHeader bColumnHeader11;
		private Listes.BColumnHeader bColumnHeader12;
		private Listes.BColumnHeader bColumnHeader13;
		/// <summary>
		/// When checked, the queries filter on no_modele instead of no_critmod.
		/// </summary>
		private MelnoBex.VCheckBox vCheckBoxAllModele;
		private MelnoBex.VLabel vLabelMoisRef;
		/// <summary>
		/// Number of years analysed; it becomes OnYear, and its ValueChanged handler keeps it at 1
		/// or more.
		/// </summary>
		private MelnoBex.VNumericUpDown vNumericUpDown1;
		private MelnoBex.VLabel vLabelAnnee2;
		private MelnoBex.VLabel vLabelAnnee1;
		/// <summary>
		/// Lists the twelve most recent months; the selected index is the number of months
		/// UpdateData steps back from now.
		/// </summary>
		private MelnoBex.VComboBox vComboBoxMoisAnnee;
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Détermine l'opération a effectuer lors de l'écriture d'une valeur à différents endroit dans le tableau
		/// </summary>
		private enum OperationMath
		{
			/// <summary>Additionner l'ensemble des valeurs</summary>
			Addition,
			/// <summary>Retrancher l'ensemble des valeurs</summary>
			Soustraction,
			/// <summary>Ignorer les anciennes valeurs et écrire directement la nouvelle valeur</summary>
			NeRienFaire
		}
		
		/// <summary>
		/// Définit les ordonnées du graphique
		/// </summary>
		private enum TypeDeDonnee
		{
			/// <summary>Le niveau du stock</summary>
			Stock = 0,
			/// <summary>La demande (les ventes)</summary>
			Ventes,
			/// <summary>Les livraisons</summary>
			Livraisons,
			/// <summary>Les commandes</summary>
			Commandes
		}
	 
		/// <summary>
		/// Garde les valeurs insérées dans le tableau pour calculer aussi rapidement que possible et 
		/// d'éviter de recalculer à chaque changement d'information.
		/// Un ancien modèle est aussi gardé pour ne pas le recalculer de nouveau (utile en cas dépendance circulaire)
		/// </summary>
		private class TmpWorkData
		{
			/// <summary>Les données triées par mois</summary>
			public int[,] DataByMonth;
			/// <summary>Fonction simplifiée pour determiner l'sémiblance entre deux données de travail</summary>
			/// <param name="Other">Les données testées en binaire</param>
			/// <returns>vrai si le contenu est semblabes</returns>
			public bool IsSame(TmpWorkData Other)
			{
				// Only the request parameters are compared, not DataByMonth or Indexes, and
				// StartingDate is compared including its time of day.
				if (Other.Reference != Reference)
					return false;
				else if (Other.ReferenceType != ReferenceType)
					return false;
				else if (Other.Magasin != Magasin)
					return false;
				else if (Other.StartingDate != StartingDate)
					return false;
				else if (Other.OnYear != OnYear)
					return false;
				// All five parameters match, so the cached results describe the same request.
				return true;
			}
			/// <summary>NoCritmod a rechercher dans la base</summary>
			public string Reference = "";
			/// <summary>Champ de reference (Soit no_critmod soit no_modele)</summary>
			public string ReferenceType = "";
			/// <summary>Requete pour identifier le magasin (AND no_magasin = ...)</summary>
			public string Magasin = "";
			/// <summary>Mois de départ (ou date d'arrivée à l'envers)</summary>
			public DateTime StartingDate = DateTime.Now;
			/// <summary>Nombre d'année à calculer</summary>
			public int OnYear = 2;
			/// <summary>Position de chaque mois (AAAA-M) dans DataByMonth</summary>
			public Hashtable Indexes = new Hashtable();
		}
		/// <summary>No_critmod en cours</summary> 
		private string _noCritmod = "";
		/// <summary>no_modele en cours</summary>
		private string _noModele = "";
		/// <summary>Variables coupées du flot principal pour éviter les appels et calcul répétitifs (voir TmpWorkData pour plus de détails)</summary>
		private TmpWorkData _CacheData = new TmpWorkData();
		/// <summary>Information sur les modèles</summary>
		public IModele infoModele1;
		private Listes.BStyle bStyle1;
		private Listes.BStyle bStyle2;
		private MelnoBex.VSplitContainer vSplitContainer1;
		/// <summary>
		/// Chart filled by DrawGraphic with one line series per TypeDeDonnee value.
		/// </summary>
		private GraphStat.Graph graphStats;
		/// <summary>Choisi le magasin en cours si l'utilisateur n'en a pas définit, mettre à jour les transactions</summary>
		private bool _AllMag = false;
		/// <summary>numéro du magasin affiché, mettre à jour les transactions</summary>
		private string _No_Magasin = "";
		/// <summary>Sélecteur de magasin auquel l'onglet est abonné</summary>
		private AvTextBox.AvMagasin _CurrentMagasin = null;
		#region CONSTRUCTEUR

		/// <summary>
		/// Constructeur
		/// </summary>
		public Ecoulement()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Form
			//
			InitializeComponent();
			// The model information control is docked at the top of vPanel1, which is sized to it
			// plus 4 pixels and stays hidden until the tab floats.
			infoModele1 = new IModele();
			vPanel1.Visible = false;
			vPanel1.Controls.Add(infoModele1);
			vPanel1.Height = infoModele1.Height + 4;
			infoModele1.Dock = DockStyle.Top;
			// date
			DateTime dat = DateTime.Now;
			// mois
			for (int i = 0; i < 12; i++)
			{
				// Short month name in the current culture with its first letter upper-cased, so
				// "mars" becomes "Mars" and the item reads "Mars - 2024".
				string unite = dat.ToString("MMM");
				unite = unite[0].ToString().ToUpper() + unite.Substring(1,unite.Length-1);
				vComboBoxMoisAnnee.Items.Add(unite+" - "+dat.Year.ToString());
				// Item i is i months before now, which is why UpdateData subtracts SelectedIndex
				// months.
				dat = dat.AddMonths(-1);
			}
			vComboBoxMoisAnnee.SelectedIndex = 0;
			// Subscribed after index 0 is selected, so that initial selection does not reach the
			// handler.
			vComboBoxMoisAnnee.DataChanged += new System.EventHandler(vComboBoxMoisAnnee_DataChanged);
			bListView1.NomDeSauveGarde = "browse2"+this.GetType().ToString();
		}
		#endregion

		#region PARTIE METIER
		#region Affichage des statistiques de l'écoulement

		/// <summary>
		/// Affiche l'Ecoulement des produits dans les listview et détermine le graphisme
		/// </summary>
		private void AffichageEcoulement(DesignProgress.Traitment Source, System.Exception ex, ref bool ExHandled)
		{
			// The request object UpdateData gave to the reader, holding the filled DataByMonth and
			// Indexes.
			TmpWorkData Datas = (TmpWorkData)Source.ContextData;
			// Cleared before ex is checked, so a failed run leaves the grid empty and the chart
			// unchanged.
			bListView1.Items.Clear();
			// Lancement de la recherche et du calcul
			if (ex == null)
			{
				DateTime Cursor = Datas.StartingDate;
				// Walks from the last column to the second, so the last column gets the starting
				// month and each column to its left one month earlier; column 0 stays the label
				// column. With a March start, columns 1 to 12 show April to March.
				for(int i=bListView1.Columns.Count-1; i>0; i--)
				{
					bListView1.Columns[i].Width = 60;
					bListView1.Columns[i].FormatChamp = Listes.ColumnCasing.Normal;
					bListView1.Columns[i].ColAlign = System.Drawing.ContentAlignment.MiddleRight;
					string unite = Cursor.ToString("MMM");
					bListView1.Columns[i].Text = unite[0].ToString().ToUpper() + unite.Substring(1,unite.Length-1);
					// Month and year are stored on the column so the rows below can build their
					// lookup keys.
					bListView1.Columns[i].ContextData = new object[] {Cursor.Month,Cursor.Year};
					Cursor = Cursor.AddMonths(-1);
				}
				// mi is the DataByMonth row; Enum.GetNames returns names in value order, so rows
				// come as Stock, Ventes, Livraisons, Commandes, matching the enum values AddQte
				// writes.
				int mi = 0;
				// Les lignes 
				foreach(string field in Enum.GetNames(typeof(TypeDeDonnee)))
				{
					// Unité en cours
					Listes.BListViewItem[] lvInet = new Listes.BListViewItem[Datas.OnYear];
					for(int j=0; j<lvInet.Length; j++)
					{
						lvInet[j] = new Listes.BListViewItem(bListView1.Columns.Count);
						if (j==0)
						{
							string Name = "Ecoulement."+field;
							lvInet[j].data[0].donnee = LoadResources.LoadPack.Translate(Name);
							for(int i=0; i<lvInet[j].data.Length; i++)
								lvInet[j].data[i].Apparence = 1;
						}
						else 
						{
							for(int i=0; i<lvInet[j].data.Length; i++)
								lvInet[j].data[i].Apparence = 0;
							// A December start keeps the twelve columns in one calendar year, so
							// from 2024 line j=1 reads "Année 2023"; any other start month spans
							// two years and reads "Année 2022-2023".
							if (Datas.StartingDate.Month == 12)
								lvInet[j].data[0].donnee = LoadResources.LoadPack.Translate("Année")+" "+(Datas.StartingDate.Year-j).ToString();
							else lvInet[j].data[0].donnee = LoadResources.LoadPack.Translate("Année")+" "+(Datas.StartingDate.Year-j-1).ToString()+"-"+(Datas.StartingDate.Year-j).ToString();
						}
					}
					// Line j shows the same months shifted back j years; every such key exists
					// because Indexes covers OnYear*12 months ending at StartingDate and j <
					// OnYear.
					for(int i=1; i<bListView1.Columns.Count; i++)
						for(int j=0; j<lvInet.Length; j++)
						{
							// Récupération du Tag
							object[] Tag = bListView1.Columns[i].ContextData as object[];
							// Builds the key the same way UpdateData builds Indexes: year, dash,
							// month without padding.
							string date = ((int)Tag[1]-j).ToString()+"-"+Tag[0].ToString();
							// Mise en place de la valeur à l'endroit indiqué
							lvInet[j].data[i].donnee = Datas.DataByMonth[mi,(int)Datas.Indexes[date]];
						}
					bListView1.Items.AddRange(lvInet);
					mi++;
				}
				
				// The chart is built from the same request object as the grid.
				DrawGraphic(Datas);
			}
		}

		/// <summary>
		/// Affiche les éléments en cours de lecture des résultats
		/// </summary>
		private void CalculEcoulement(LienSGBDM.SQLReader Source, RepGestionSQL.SQLReaderResult Result)
		{
			// Called once per finished query; Result.Query.UID is the number given to that query
			// in UpdateData.
			System.Data.IDataReader read = Result.DataReader;
			switch(Result.Query.UID)
			{
				// The single stock total is booked on the current month. If the starting month is
				// earlier than now, that month has no index and AddQte spreads the total over
				// every column.
				case 1:// stock
					while(read.Read())
					{
						// Gives the reader a chance to stop between rows when the run is
						// cancelled.
						Source.CancelCheck();
						AddQte((TmpWorkData)Source.ContextData,
							TypeDeDonnee.Stock,System.DateTime.Now.Year.ToString()+"-"+System.DateTime.Now.Month.ToString(),
							read.GetInt32(0),OperationMath.Addition); 
					}
					break;
				// Sales raise the stock of earlier months, because going back in time undoes them.
				case 2:// ventes
					while(read.Read())
					{
						Source.CancelCheck();
						AddQte((TmpWorkData)Source.ContextData,
							TypeDeDonnee.Ventes,read.GetString(0)+"-"+read.GetString(1),
							read.GetInt32(2),OperationMath.Addition); 
					}
					break;
				// Deliveries lower the stock of earlier months, undoing their arrival.
				case 3:// livraisons
					while(read.Read())
					{
						Source.CancelCheck();
						AddQte((TmpWorkData)Source.ContextData,
							TypeDeDonnee.Livraisons,read.GetString(0)+"-"+read.GetString(1),
							read.GetInt32(2),OperationMath.Soustraction); 
					}
					break;
				// Orders only fill their own row and leave the stock row alone.
				case 4:// commandes
					while(read.Read())
					{
						Source.CancelCheck();
						AddQte((TmpWorkData)Source.ContextData,
							TypeDeDonnee.Commandes,read.GetString(0)+"-"+read.GetString(1),
							read.GetInt32(2),OperationMath.NeRienFaire); 
					}
					break;
			}
		}

		/// <summary>
		/// Gére les calculs des différents valeurs demandées
		/// </summary>
		/// <param name="WorkData">Interface de travail</param>
		/// <param name="Type">Type de valeur à éditer (livraison, vente, etc...)</param>
		/// <param name="Tag">Année-MoisTravaillé (AAAA-MM)</param>
		/// <param name="Qte">Valeur à ajouter</param>
		/// <param name="Op">Opération Mathématique à effectuer</param>
		private void AddQte(TmpWorkData WorkData, TypeDeDonnee Type, string Tag, int Qte, OperationMath Op)
		{
			// The default idx is the column count, so a month missing from the index table (newer
			// than the starting month) changes stock in every column and writes nothing to its own
			// row.
			int idx=WorkData.DataByMonth.GetLength(1);
			// Ajout à la position en cours
			if (WorkData.Indexes.ContainsKey(Tag))
			{
				idx = (int)WorkData.Indexes[Tag];
				// Worked example with OnYear=1 and a current stock of 10 booked at index 11:
				// columns 0-11 hold 10. A sale of 3 at index 5 adds 3 to the sales row there and
				// to stock columns 0-4, which read 13. A later delivery of 4 at index 8 leaves
				// columns 0-4 at 9, 5-7 at 6 and 8-11 at 10.
				WorkData.DataByMonth[(int)Type,idx] += Qte;
			}
			// Only columns strictly before idx change, so each column holds the stock at the end
			// of its month.
			switch(Op)
			{
				case OperationMath.Soustraction:
					for(int i=0; i<idx; i++)
						WorkData.DataByMonth[0,i] -= Qte;
					break;
				case OperationMath.Addition:
					for(int i=0; i<idx; i++)
						WorkData.DataByMonth[0,i] += Qte;
					break;
				case OperationMath.NeRienFaire:
					// Orders do not move the stock; only the order cell written above is kept.
					break;
				default:
					// Reached only by a value outside the three OperationMath members.
					throw new Exception("Ecoulement : Erreur sur l'opération à affecter");
			}
		}
		/// <summary>
		/// Permet de mettre à jour le graphisme
		/// </summary>
		private void DrawGraphic(TmpWorkData Datas)
		{
			try
			{
				// Null means redraw from the last request kept in _CacheData.
				if (Datas == null)
					Datas = _CacheData;
				// Comptage des objets
				int countGraph = 0;
				// One series per TypeDeDonnee member, in value order so index j matches
				// DataByMonth row j.
				countGraph = Enum.GetNames(typeof(TypeDeDonnee)).Length;
				// Creation des références
				VReport.Graphs.TypeDonnees.Serie[] line = null;
				System.Collections.Generic.List<VReport.Graphs.TypeDonnees.Serie>[] datas = new System.Collections.Generic.List<VReport.Graphs.TypeDonnees.Serie>[countGraph];
				for(int i = 0; i<countGraph; i++)
				{
					datas[i] = new System.Collections.Generic.List<VReport.Graphs.TypeDonnees.Serie>();
				}
				DateTime date, date2;
				line = new VReport.Graphs.TypeDonnees.Serie[countGraph];
				for (int j=0; j<line.Length; j++)
				{
					string un = System.Enum.GetName(typeof(TypeDeDonnee),j).ToString();
					line[j] = new VReport.Graphs.TypeDonnees.Serie(LoadResources.LoadPack.Translate(un),"#0.00",VReport.Graphs.TypeGraphSerie.Ligne);
					datas[j].Clear();
					// The chart covers OnYear years ending with the starting month, like the
					// indexed months; months with no index are plotted as zero.
					date = Datas.StartingDate.AddMonths(1-Datas.OnYear*12);
					date2 = Datas.StartingDate;
					// With OnYear=2 and a March 2024 start, the loop runs from April 2022 to March
					// 2024, giving 24 points labelled by short month name and year.
					for(;date<=date2;date = date.AddMonths(1))
					{
						string month = date.Year+"-"+date.Month;
						string row = date.ToString("MMM")+" "+date.Year;
						int qte = 0;
						if (Datas.Indexes.ContainsKey(month))
							qte = Datas.DataByMonth[j,(int)Datas.Indexes[month]];
						line[j].Add(row, qte);
					}
					datas[j].Add(line[j]);
				}
				// Créer le graphique
				if (line != null)
					graphStats.BeginGraph();
				// Series are keyed by their translated name.
				graphStats.Stat.Clear();
				foreach(System.Collections.Generic.List<VReport.Graphs.TypeDonnees.Serie> a in datas)
					foreach(VReport.Graphs.TypeDonnees.Serie b in a)
						graphStats.Stat.Add(b.Name, b);
			}
			finally
			{
				// Runs even when building the series throws.
				graphStats.EndGraph();
			}
		}
		#endregion

		#region Evennement du magasin en cours
		/// <summary>
		/// Store selector handler, subscribed in ContextControlChanged. When the selector is
		/// checked, all stores are used and no store clause is added. The refresh only happens
		/// while the tab is visible.
		/// </summary>
		private void CurrentMagasin_DataChanged(object sender, System.EventArgs e)
		{
			_AllMag = (sender as AvTextBox.AvMagasin).Checked;
			if (!_AllMag)
				_No_Magasin = (sender as AvTextBox.AvMagasin).Choix;
			if (this.Visible)
				UpdateData();
		}
		#endregion

		#region Evennement du contrôleur
		/// <summary>
		/// Evennement du contrôleur, recherche un modèle une fois appelé
		/// </summary>
		public override void ContextControlChanged(System.Windows.Forms.Control ContextControl, bool IsVisible)
		{
			// Only browse screens drive this tab; other controls go straight to the base class.
			if (ContextControl is Browse.Browse)
			{
				System.Windows.Forms.Form f = ContextControl.FindForm();
				FSMere FormMere = f as FSMere;
				// Outside an FSMere form no store or model can be read, so nothing is updated.
				if (FormMere == null)
				{
					base.ContextControlChanged(ContextControl, IsVisible);
					return;
				}
				AvTextBox.AvMagasin cm = FormMere.CurrentMagasin;
				// _No_Magasin is set to "0" or a store just below, so it is empty on the first
				// pass. The selector is kept in _CurrentMagasin so Dispose can detach from it.
				if (_No_Magasin == "")
				{
					cm.DataChanged+= new EventHandler(CurrentMagasin_DataChanged);
					_CurrentMagasin = cm;
				}
				// Reset to "0", then replaced by the selected store unless all stores are checked.
				_No_Magasin = "0";
				
				_AllMag = cm.Checked;
				if (!_AllMag)
					_No_Magasin = cm.Choix;
				if (f is FSMere && IsVisible)
				{
					Browse.Browse ecran = ContextControl as Browse.Browse;
					infoModele1.BrowseRef = ContextControl as Browse.Browse;
					infoModele1.ModifInfo(FormMere.InfoCurrentModele);
					bListView1.Text = infoModele1.NomDuModele();
					string nm = ecran.ChampDeReference.ToString();
					// An empty criterion becomes "0", so the queries still compare against a
					// quoted value.
					if (nm == "")
						nm = "0";
					_noCritmod = nm;
					_noModele = ecran.GetCustomData(1).ToString();
					// The queries run only while the tab is visible; while hidden, only the fields
					// above change.
					UpdateData();
				}
			}
			base.ContextControlChanged(ContextControl, IsVisible);
		}
		#endregion

		/// <summary>
		/// Double les apostrophes d'une valeur insérée dans une requête
		/// </summary>
		private static string EscapeSQL(string value)
		{
			// Null passes through unchanged; otherwise each single quote is doubled, so l'article
			// becomes l''article inside the quoted SQL literal.
			if (value == null)
				return value;
			return value.Replace("'", "''");
		}

		private void UpdateData()
		{
			// StartingDate defaults to the current time, so the analysed month is now minus the
			// selected months, time of day included.
			TmpWorkData td = new TmpWorkData();
			// Le magasin
			if (!_AllMag)
				td.Magasin = string.Format("AND no_magasin = '{0}' ",EscapeSQL(_No_Magasin));
			// Reference
			if (vCheckBoxAllModele.Checked)
			{
				td.ReferenceType = "no_modele";
				td.Reference = _noModele;
			}
			else
			{
				td.ReferenceType = "no_critmod";
				td.Reference = _noCritmod;
			}
			// Années
			td.OnYear = Convert.ToInt32(vNumericUpDown1.Value);
			// Cursor
			td.StartingDate = td.StartingDate.AddMonths(-vComboBoxMoisAnnee.SelectedIndex);
			// Comparaison
			if (!td.IsSame(_CacheData))
			{
				// The cache is replaced before the queries finish, so the next comparison and
				// DrawGraphic(null) already see this request while it runs.
				_CacheData = td;
			
				// Restaurations des données
				td.DataByMonth = new int[Enum.GetNames(typeof(TypeDeDonnee)).Length,td.OnYear*12];
				// Calcul de la date de début d'analyse
				string start = DalvaFen.StringSQL.FormatSQLDate(new DateTime(td.StartingDate.Year, td.StartingDate.Month, 1).AddMonths(1-td.OnYear*12));
				// Calcul de la table des indexes
				DateTime cu = td.StartingDate;
				// The last column, OnYear*12-1, is the starting month, and earlier months take
				// lower indexes. Keys such as "2024-3" are unpadded and must match those built in
				// AddQte's callers and in AffichageEcoulement.
				for(int i=td.OnYear*12-1;i>=0;i--)
				{
					td.Indexes.Add(cu.Year.ToString()+"-"+cu.Month.ToString(),i);
					cu = cu.AddMonths(-1);
				}
				// Query
				System.Text.StringBuilder str = new System.Text.StringBuilder();
				// The stock query has no date bound and returns one current total.
				str.Append("SELECT SUM(a.std + a.qlv + a.qrc - a.qrd - a.qvt) FROM article AS a LEFT JOIN critmod AS c ON (c.no_critmod = a.no_critmod) ");
				// ReferenceType is one of two fixed column names and is inserted unquoted; only
				// Reference is escaped.
				str.AppendFormat("WHERE c.{0} = '{1}' {2}", td.ReferenceType, EscapeSQL(td.Reference), td.Magasin);
				System.Text.StringBuilder strVte = new System.Text.StringBuilder();
				strVte.Append("SELECT date_part('year',e.date_vte) AS annee, date_part('month',e.date_vte) AS mois, SUM(d.qt_vte) ");
				strVte.Append("FROM detvte AS d LEFT JOIN ligvte AS l ON (d.no_ligvte = l.no_ligvte) LEFT JOIN entvte AS e ON (e.no_entvte = l.no_entvte) ");
				strVte.Append("LEFT JOIN critmod AS c ON (c.no_critmod = d.no_critmod) ");
				strVte.AppendFormat("WHERE e.date_vte >= '{0}' ",start);
				strVte.AppendFormat("AND c.{0} = '{1}' {2}", td.ReferenceType, EscapeSQL(td.Reference), td.Magasin);
				strVte.Append("GROUP BY annee, mois ORDER BY annee, mois");
				System.Text.StringBuilder strLiv = new System.Text.StringBuilder();
				strLiv.Append("SELECT\tdate_part('year', date_ent) AS annee, date_part('month', date_ent) AS mois, SUM(d.qt_liv) ");
				strLiv.Append("FROM detmvt AS d LEFT JOIN ligmvt AS l ON (l.no_ligmvt = d.no_ligmvt) LEFT JOIN entmvt AS e ON (e.no_entmvt = l.no_entmvt) ");
				strLiv.Append("LEFT JOIN critmod AS c ON (c.no_critmod = l.no_critmod) ");
				strLiv.AppendFormat("WHERE e.flag_type < 256 AND maj = 2 AND date_ent >= '{0}' ",start);
				strLiv.AppendFormat("AND c.{0} = '{1}' {2}", td.ReferenceType, EscapeSQL(td.Reference), td.Magasin);
				strLiv.Append("GROUP BY annee, mois ORDER BY annee, mois");
				System.Text.StringBuilder strCde = new System.Text.StringBuilder();
				strCde.Append("SELECT\tdate_part('year', date_ent) AS annee, date_part('month', date_ent) AS mois, SUM(d.qt_liv) ");
				strCde.Append("FROM detcde AS d LEFT JOIN ligcde AS l ON (l.no_ligcde = d.no_ligcde) LEFT JOIN entcde AS e ON (e.no_entcde = l.no_entcde) ");
				strCde.Append("LEFT JOIN critmod AS c ON (c.no_critmod = l.no_critmod) ");
				strCde.AppendFormat("WHERE e.flag_type < 256 AND maj = 2 AND date_ent >= '{0}' ",start);
				strCde.AppendFormat("AND c.{0} = '{1}' {2}", td.ReferenceType, EscapeSQL(td.Reference), td.Magasin);
				strCde.Append("GROUP BY annee, mois ORDER BY annee, mois");

				// UIDs 1 to 4 are the cases handled in CalculEcoulement, each with a translated
				// title and description.
				RepGestionSQL.SQLQuery[] Queries = new RepGestionSQL.SQLQuery[] 
					{
						new RepGestionSQL.SQLQuery(1, str.ToString() ,
							LoadResources.LoadPack.Translate("Analyse du stock"),
							LoadResources.LoadPack.Translate("Calcul de votre stock actuel.")),
						new RepGestionSQL.SQLQuery(2,strVte.ToString()
							,LoadResources.LoadPack.Translate("Analyse des ventes"),
							LoadResources.LoadPack.Translate("Pour retracer votre stock, toutes les ventes sont passées en revue.")),
						new RepGestionSQL.SQLQuery(3,strLiv.ToString(),
							LoadResources.LoadPack.Translate("Analyse des livraisons"),
							LoadResources.LoadPack.Translate("Pour retracer votre stock, toutes les livraisons sont passées en revue.")),
						new RepGestionSQL.SQLQuery(4,strCde.ToString(),
							LoadResources.LoadPack.Translate("Analyse des commandes"),
							LoadResources.LoadPack.Translate("Pour retracer votre stock, toutes les commandes sont passées en revue."))
					};

				LienSGBDM.SQLReader Query = new LienSGBDM.SQLReader(LoadResources.LoadPack.Translate("Calcul de l'écoulement"), Queries);
				// CalculEcoulement and AffichageEcoulement read the request back from ContextData,
				// so it must be set before execution.
				Query.ContextData = td;
				Query.DatasTraitment += new LienSGBDM.SQLReader.DataTraitmentEventHandler(this.CalculEcoulement);
				Query.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(AffichageEcoulement);

				// Both handlers are attached before execution starts, so every result and the
				// completion reach this tab.
				Query.BeginExecute(FindForm());
			}
		}

		#region Evennements des objets graphiques
		/// <summary>
		/// Appelle l'action de fermeture sur le bouton fermer
		/// </summary>
		private void vButton1_Click(object sender, System.EventArgs e)
		{
			// The close button only acts on the floating window.
			this.CloseFlotante();
		}

		/// <summary>
		/// Cache les boutons de commandes
		/// </summary>
		private void Transfert_EventEncrage(object sender, System.EventArgs e)
		{
			// When docked, the model information panel and the close button are hidden.
			vPanel1.Visible = false;
			vButton1.Visible = false;
		}
		
		/// <summary>
		/// montre les boutons de commandes
		/// </summary>
		private void Transfert_EventFlotant(object sender, System.EventArgs e)
		{
			// When floating, the model information panel and the close button are shown again.
			vPanel1.Visible = true;
			vButton1.Visible = true;
		}

		/// <summary>
		/// Une fois le magasin actualisé
		/// </summary>
		private void avMagasin1_DataChanged(object sender, System.EventArgs e)
		{
			if (IsVisible)
			{
				UpdateData();
			}
		}

		/// <summary>
		/// Une fois la case coché ou décoché
		/// </summary>
		private void vCheckBoxAllModele_CheckedChanged(object sender, System.EventArgs e)
		{
			// Switching between model and criterion changes Reference and ReferenceType, which
			// forces a new query run.
			if (IsVisible)
			{
				UpdateData();
			}
		}

		/// <summary>
		/// Année en cours
		/// </summary>
		private void vNumericUpDown1_ValueChanged(object sender, System.EventArgs e)
		{
			// Vérification chiffre négatif
			if (vNumericUpDown1.Value < 1)
			{
				// Values below 1 are forced back to 1; this branch does not call UpdateData
				// itself.
				vNumericUpDown1.Value = 1;
			}
			else if (IsVisible)
			{
				UpdateData();
			}
		}

		/// <summary>
		/// Mois en cours
		/// </summary>
		private void vComboBoxMoisAnnee_DataChanged(object sender, System.EventArgs e)
		{
			// The month selection moves StartingDate, so the request no longer matches the cache.
			if (IsVisible)
			{
				UpdateData();
			}
		}
		#endregion

		#region Nettoyage des ressources
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Detaches from the store selector so it stops calling this tab; removing a new
				// delegate works because delegates with the same target and method are equal.
				if (_CurrentMagasin != null)
				{
					_CurrentMagasin.DataChanged -= new EventHandler(CurrentMagasin_DataChanged);
					_CurrentMagasin = null;
				}
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		#endregion
		#endregion
		/// <summary>
		/// Creates the layout: the grid and chart share a split container above a row of options.
		/// The grid gets 13 columns, the first 120 pixels wide for labels. The year count starts at
		/// 2, and the control events are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.vPanel1 = new MelnoBex.VPanel();
			this.vPanel2 = new MelnoBex.VPanel();
			this.vSplitContainer1 = new MelnoBex.VSplitContainer();
			this.bListView1 = new Listes.BListView();
			this.bColumnHeader1 = new Listes.BColumnHeader();
			this.bColumnHeader2 = new Listes.BColumnHeader();
			this.bColumnHeader3 = new Listes.BColumnHeader();
			this.bColumnHeader4 = new Listes.BColumnHeader();
			this.bColumnHeader5 = new Listes.BColumnHeader();
			this.bColumnHeader6 = new Listes.BColumnHeader();
			this.bColumnHeader7 = new Listes.BColumnHeader();
			this.bColumnHeader8 = new Listes.BColumnHeader();
			this.bColumnHeader9 = new Listes.BColumnHeader();
			this.bColumnHeader10 = new Listes.BColumnHeader();
			this.bColumnHeader11 = new Listes.BColumnHeader();
			this.bColumnHeader12 = new Listes.BColumnHeader();
			this.bColumnHeader13 = new Listes.BColumnHeader();
			this.bStyle2 = new Listes.BStyle();
			this.bStyle1 = new Listes.BStyle();
			this.graphStats = new GraphStat.Graph();
			this.vComboBoxMoisAnnee = new MelnoBex.VComboBox();
			this.vLabelAnnee2 = new MelnoBex.VLabel();
			this.vLabelAnnee1 = new MelnoBex.VLabel();
			this.vNumericUpDown1 = new MelnoBex.VNumericUpDown();
			this.vLabelMoisRef = new MelnoBex.VLabel();
			this.vCheckBoxAllModele = new MelnoBex.VCheckBox();
			this.vButton1 = new MelnoBex.Templates.VButtonTemplate();
			this.vPanel2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).BeginInit();
			this.vSplitContainer1.Panel1.SuspendLayout();
			this.vSplitContainer1.Panel2.SuspendLayout();
			this.vSplitContainer1.SuspendLayout();
			this.SuspendLayout();
			// 
			// vPanel1
			// 
			this.vPanel1.BackColor = System.Drawing.SystemColors.Control;
			this.vPanel1.Dock = System.Windows.Forms.DockStyle.Top;
			this.vPanel1.Location = new System.Drawing.Point(0, 0);
			this.vPanel1.Name = "vPanel1";
			this.vPanel1.Size = new System.Drawing.Size(932, 25);
			this.vPanel1.TabIndex = 0;
			this.vToolTip.SetToolTip(this.vPanel1, "");
			// 
			// vPanel2
			// 
			this.vPanel2.BackColor = System.Drawing.SystemColors.Control;
			this.vPanel2.Controls.Add(this.vSplitContainer1);
			this.vPanel2.Controls.Add(this.vComboBoxMoisAnnee);
			this.vPanel2.Controls.Add(this.vLabelAnnee2);
			this.vPanel2.Controls.Add(this.vLabelAnnee1);
			this.vPanel2.Controls.Add(this.vNumericUpDown1);
			this.vPanel2.Controls.Add(this.vLabelMoisRef);
			this.vPanel2.Controls.Add(this.vCheckBoxAllModele);
			this.vPanel2.Controls.Add(this.vButton1);
			this.vPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vPanel2.Location = new System.Drawing.Point(0, 25);
			this.vPanel2.Name = "vPanel2";
			this.vPanel2.Size = new System.Drawing.Size(932, 288);
			this.vPanel2.TabIndex = 2;
			this.vToolTip.SetToolTip(this.vPanel2, "");
			// 
			// vSplitContainer1
			// 
			this.vSplitContainer1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.vSplitContainer1.Location = new System.Drawing.Point(0, 0);
			this.vSplitContainer1.Name = "vSplitContainer1";
			// 
			// vSplitContainer1.Panel1
			// 
			this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Panel1.Controls.Add(this.bListView1);
			this.vToolTip.SetToolTip(this.vSplitContainer1.Panel1, "");
			// 
			// vSplitContainer1.Panel2
			// 
			this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
			this.vSplitContainer1.Panel2.Controls.Add(this.graphStats);
			this.vToolTip.SetToolTip(this.vSplitContainer1.Panel2, "");
			this.vSplitContainer1.Size = new System.Drawing.Size(932, 258);
			this.vSplitContainer1.SplitterDistance = 635;
			this.vSplitContainer1.TabIndex = 13;
			this.vSplitContainer1.TabStop = false;
			this.vToolTip.SetToolTip(this.vSplitContainer1, "");
			// 
			// bListView1
			// 
			this.bListView1.AllowDrop = true;
			this.bListView1.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
			this.bListView1.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.bListView1.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.bListView1.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.bListView1.ColorGrille = System.Drawing.Color.LightGray;
			this.bListView1.ColorPreSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(233)), ((System.Byte)(242)), ((System.Byte)(250)));
			this.bListView1.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.bListView1.ColorSelectFond = System.Drawing.Color.FromArgb(((System.Byte)(189)), ((System.Byte)(219)), ((System.Byte)(248)));
			this.bListView1.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.bListView1.ColumnMove = false;
			this.bListView1.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColumnHeader1,
            this.bColumnHeader2,
            this.bColumnHeader3,
            this.bColumnHeader4,
            this.bColumnHeader5,
            this.bColumnHeader6,
            this.bColumnHeader7,
            this.bColumnHeader8,
            this.bColumnHeader9,
            this.bColumnHeader10,
            this.bColumnHeader11,
            this.bColumnHeader12,
            this.bColumnHeader13});
			this.bListView1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.bListView1.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.bListView1.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.bListView1.HeaderCliquable = false;
			this.bListView1.Location = new System.Drawing.Point(0, 0);
			this.bListView1.Metro = false;
			this.bListView1.Name = "bListView1";
			this.bListView1.Size = new System.Drawing.Size(635, 258);
			this.bListView1.StyleCase.AddRange(new Listes.BStyle[] {
            this.bStyle2,
            this.bStyle1});
			this.bListView1.TabIndex = 4;
			this.bListView1.TailleHeader = 20;
			this.bListView1.Tailleligne = 18;
			this.bListView1.TailleSupHeader = 20;
			this.bListView1.Text = "bListView1";
			this.vToolTip.SetToolTip(this.bListView1, "");
			this.bListView1.TreeColumn = null;
			// 
			// bColumnHeader1
			// 
			this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader1.IconPackImg = null;
			this.bColumnHeader1.ListView = this.bListView1;
			this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader1.Width = 120;
			// 
			// bColumnHeader2
			// 
			this.bColumnHeader2.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader2.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader2.IconPackImg = null;
			this.bColumnHeader2.ListView = this.bListView1;
			this.bColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader2.Width = 35;
			// 
			// bColumnHeader3
			// 
			this.bColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader3.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader3.IconPackImg = null;
			this.bColumnHeader3.ListView = this.bListView1;
			this.bColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader3.Width = 35;
			// 
			// bColumnHeader4
			// 
			this.bColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader4.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader4.IconPackImg = null;
			this.bColumnHeader4.ListView = this.bListView1;
			this.bColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader4.Width = 35;
			// 
			// bColumnHeader5
			// 
			this.bColumnHeader5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader5.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader5.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader5.IconPackImg = null;
			this.bColumnHeader5.ListView = this.bListView1;
			this.bColumnHeader5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader5.Width = 35;
			// 
			// bColumnHeader6
			// 
			this.bColumnHeader6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader6.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader6.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader6.IconPackImg = null;
			this.bColumnHeader6.ListView = this.bListView1;
			this.bColumnHeader6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader6.Width = 35;
			// 
			// bColumnHeader7
			// 
			this.bColumnHeader7.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader7.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader7.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader7.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader7.IconPackImg = null;
			this.bColumnHeader7.ListView = this.bListView1;
			this.bColumnHeader7.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader7.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader7.Width = 35;
			// 
			// bColumnHeader8
			// 
			this.bColumnHeader8.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader8.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader8.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader8.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader8.IconPackImg = null;
			this.bColumnHeader8.ListView = this.bListView1;
			this.bColumnHeader8.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader8.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader8.Width = 35;
			// 
			// bColumnHeader9
			// 
			this.bColumnHeader9.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader9.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader9.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader9.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader9.IconPackImg = null;
			this.bColumnHeader9.ListView = this.bListView1;
			this.bColumnHeader9.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader9.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader9.Width = 35;
			// 
			// bColumnHeader10
			// 
			this.bColumnHeader10.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader10.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader10.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader10.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader10.IconPackImg = null;
			this.bColumnHeader10.ListView = this.bListView1;
			this.bColumnHeader10.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader10.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader10.Width = 35;
			// 
			// bColumnHeader11
			// 
			this.bColumnHeader11.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader11.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader11.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader11.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader11.IconPackImg = null;
			this.bColumnHeader11.ListView = this.bListView1;
			this.bColumnHeader11.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader11.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader11.Width = 35;
			// 
			// bColumnHeader12
			// 
			this.bColumnHeader12.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader12.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader12.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader12.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader12.IconPackImg = null;
			this.bColumnHeader12.ListView = this.bListView1;
			this.bColumnHeader12.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader12.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader12.Width = 35;
			// 
			// bColumnHeader13
			// 
			this.bColumnHeader13.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader13.ColForeColor = System.Drawing.Color.Black;
			this.bColumnHeader13.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader13.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColumnHeader13.IconPackImg = null;
			this.bColumnHeader13.ListView = this.bListView1;
			this.bColumnHeader13.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColumnHeader13.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bColumnHeader13.Width = 35;
			// 
			// bStyle2
			// 
			this.bStyle2.BackColor = System.Drawing.Color.White;
			this.bStyle2.CadreColor = System.Drawing.Color.Black;
			this.bStyle2.EcritureStyleDefaut = false;
			this.bStyle2.FixFont = true;
			this.bStyle2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bStyle2.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
			this.bStyle2.IconPackImg = null;
			this.bStyle2.IconSize = 32;
			this.bStyle2.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle2.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bStyle2.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// bStyle1
			// 
			this.bStyle1.BackColor = System.Drawing.Color.White;
			this.bStyle1.Bordure = System.Windows.Forms.AnchorStyles.Top;
			this.bStyle1.CadreColor = System.Drawing.SystemColors.ControlDarkDark;
			this.bStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bStyle1.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bStyle1.IconPackImg = null;
			this.bStyle1.IconSize = 32;
			this.bStyle1.SelectBackColor = System.Drawing.SystemColors.Highlight;
			this.bStyle1.SelectFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((System.Byte)(0)));
			this.bStyle1.SelectForeColor = System.Drawing.SystemColors.ControlText;
			// 
			// graphStats
			// 
			this.graphStats.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.graphStats.AutoScroll = true;
			this.graphStats.BackColor = System.Drawing.SystemColors.Control;
			this.graphStats.Location = new System.Drawing.Point(0, 0);
			this.graphStats.Name = "graphStats";
			this.graphStats.Size = new System.Drawing.Size(291, 255);
			this.graphStats.TabIndex = 3;
			this.vToolTip.SetToolTip(this.graphStats, "");
			// 
			// vComboBoxMoisAnnee
			// 
			this.vComboBoxMoisAnnee.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vComboBoxMoisAnnee.BackColor_ligne1 = System.Drawing.Color.FromArgb(((System.Byte)(220)), ((System.Byte)(232)), ((System.Byte)(255)));
			this.vComboBoxMoisAnnee.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.vComboBoxMoisAnnee.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.vComboBoxMoisAnnee.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.vComboBoxMoisAnnee.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.vComboBoxMoisAnnee.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.vComboBoxMoisAnnee.FormattingEnabled = true;
			this.vComboBoxMoisAnnee.Location = new System.Drawing.Point(201, 266);
			this.vComboBoxMoisAnnee.Name = "vComboBoxMoisAnnee";
			this.vComboBoxMoisAnnee.Size = new System.Drawing.Size(106, 21);
			this.vComboBoxMoisAnnee.TabIndex = 11;
			this.vToolTip.SetToolTip(this.vComboBoxMoisAnnee, "");
			// 
			// vLabelAnnee2
			// 
			this.vLabelAnnee2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vLabelAnnee2.AutoSize = true;
			this.vLabelAnnee2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelAnnee2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelAnnee2.Location = new System.Drawing.Point(444, 269);
			this.vLabelAnnee2.Name = "vLabelAnnee2";
			this.vLabelAnnee2.Size = new System.Drawing.Size(30, 13);
			this.vLabelAnnee2.TabIndex = 10;
			this.vLabelAnnee2.Text = "an(s)";
			this.vToolTip.SetToolTip(this.vLabelAnnee2, "");
			// 
			// vLabelAnnee1
			// 
			this.vLabelAnnee1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vLabelAnnee1.AutoSize = true;
			this.vLabelAnnee1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelAnnee1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelAnnee1.Location = new System.Drawing.Point(313, 269);
			this.vLabelAnnee1.Name = "vLabelAnnee1";
			this.vLabelAnnee1.Size = new System.Drawing.Size(66, 13);
			this.vLabelAnnee1.TabIndex = 9;
			this.vLabelAnnee1.Text = "Analyses sur";
			this.vToolTip.SetToolTip(this.vLabelAnnee1, "");
			// 
			// vNumericUpDown1
			// 
			this.vNumericUpDown1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vNumericUpDown1.BackColor = System.Drawing.SystemColors.Window;
			this.vNumericUpDown1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vNumericUpDown1.Location = new System.Drawing.Point(385, 265);
			this.vNumericUpDown1.Name = "vNumericUpDown1";
			this.vNumericUpDown1.Size = new System.Drawing.Size(53, 21);
			this.vNumericUpDown1.TabIndex = 8;
			this.vToolTip.SetToolTip(this.vNumericUpDown1, "");
			this.vNumericUpDown1.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
			this.vNumericUpDown1.ValueChanged += new System.EventHandler(this.vNumericUpDown1_ValueChanged);
			// 
			// vLabelMoisRef
			// 
			this.vLabelMoisRef.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vLabelMoisRef.AutoSize = true;
			this.vLabelMoisRef.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelMoisRef.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelMoisRef.Location = new System.Drawing.Point(118, 269);
			this.vLabelMoisRef.Name = "vLabelMoisRef";
			this.vLabelMoisRef.Size = new System.Drawing.Size(77, 13);
			this.vLabelMoisRef.TabIndex = 7;
			this.vLabelMoisRef.Text = "Mois de &départ";
			this.vToolTip.SetToolTip(this.vLabelMoisRef, "");
			// 
			// vCheckBoxAllModele
			// 
			this.vCheckBoxAllModele.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vCheckBoxAllModele.BackColor = System.Drawing.SystemColors.Control;
			this.vCheckBoxAllModele.ImageFromIconPack = null;
			this.vCheckBoxAllModele.Location = new System.Drawing.Point(0, 265);
			this.vCheckBoxAllModele.Name = "vCheckBoxAllModele";
			this.vCheckBoxAllModele.Size = new System.Drawing.Size(112, 22);
			this.vCheckBoxAllModele.TabIndex = 5;
			this.vCheckBoxAllModele.Text = "Tous les modèles";
			this.vToolTip.SetToolTip(this.vCheckBoxAllModele, "");
			this.vCheckBoxAllModele.UseVisualStyleBackColor = true;
			this.vCheckBoxAllModele.CheckedChanged += new System.EventHandler(this.vCheckBoxAllModele_CheckedChanged);
			// 
			// vButton1
			// 
			this.vButton1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButton1.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
			this.vButton1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButton1.IconSize = 32;
			this.vButton1.Image = null;
			this.vButton1.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButton1.ImageFromIconPack = "Fermer";
			this.vButton1.Location = new System.Drawing.Point(857, 264);
			this.vButton1.MultiLineLabel = true;
			this.vButton1.Name = "vButton1";
			this.vButton1.Size = new System.Drawing.Size(75, 23);
			this.vButton1.TabIndex = 3;
			this.vButton1.Text = "&Fermer";
			this.vToolTip.SetToolTip(this.vButton1, "Ferme la fenêtre");
			this.vButton1.Click += new System.EventHandler(this.vButton1_Click);
			// 
			// Ecoulement
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.AutoScroll = true;
			this.AutoScrollMinSize = new System.Drawing.Size(200, 200);
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.vPanel2);
			this.Controls.Add(this.vPanel1);
			this.FormMinimumSize = new System.Drawing.Size(624, 300);
			this.FormSize = new System.Drawing.Size(624, 300);
			this.FormWidth = 624;
			this.Name = "Ecoulement";
			this.NomDeSauveGarde = "";
			this.Size = new System.Drawing.Size(932, 313);
			this.Titre = "Ecoulements";
			this.vToolTip.SetToolTip(this, "");
			this.EventEncrage += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.Transfert_EventEncrage);
			this.EventFlotant += new ObnoTor.FormFlottante.TabForm.EventMoveEncrage(this.Transfert_EventFlotant);
			this.vPanel2.ResumeLayout(false);
			this.vPanel2.PerformLayout();
			this.vSplitContainer1.Panel1.ResumeLayout(false);
			this.vSplitContainer1.Panel2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.vSplitContainer1)).EndInit();
			this.vSplitContainer1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
	}
}
