/*
 * Shows one purchase plan, identified by No_EntPlan, as totals, detail rows and an optional
 * per-size chart, and lets the user enter a quantity and purchase value at the plan's entry level.
 * On load a background job reads the plan header, which sets the detail level, entry level and
 * filter XML on _Gestionliste, then sums the plan's detail rows. Each time the selection changes
 * in the thirteen browsers held by _Gestionliste, SQL is rebuilt from the selected values and run
 * in another background job. The completion handlers put the results into the lists and graph and
 * store the saved entry values in the entry state fields.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using LienSGBDM;
using ObnoTor;
using Browse;
using Listes;
using Templates;
using LoadResources;
using VReport.Graphs;
using VReport.Graphs.TypeDonnees;

namespace PlanAchat
{
	public partial class SaisiePLan : VForm
	{
		#region Privé

		/// <summary>
		/// Column list shared by the total and detail reads: quantity and value sums in pairs, two
		/// literal zero columns, and the row count last.
		/// </summary>
		private const string _Lecture = "SELECT SUM(dp.qtestodeb), SUM(dp.pastodeb), SUM(dp.qtestofin), SUM(dp.pastofin), SUM(dp.qtecde), SUM(dp.pacde), SUM(dp.qtevte), SUM(dp.pavte), SUM(dp.qtevts), SUM(dp.pavts), 0, 0, SUM(dp.qteencours), SUM(dp.paencours), SUM(dp.qterestcde), SUM(dp.parestcde), SUM(dp.ca), SUM(dp.remise), SUM(dp.solde), Count(*) ";
		private MelnoBex.VTabControl vTabControl1;
		private MelnoBex.VTabPage vTabPage1;
		private MelnoBex.Templates.VButtonTemplate vAnnuler;
		private MelnoBex.Templates.VButtonTemplate vOk;
		private MelnoBex.VSplitContainer vSplitContainer1;
		private MelnoBex.VSplitContainer vSplitContainer2;
		private Listes.BListView bListInfo1;
		private Browse.BrowseColumnHeader bArbre;
		private MelnoBex.VSplitContainer vSplitContainer3;
		private Listes.BListView bListDonnee;
		private Listes.BColumnHeader bStat;
		private Listes.BColumnHeader bPa;
		private Listes.BColumnHeader bQte;
		private Listes.BColumnHeader bPaMoy;
		private Listes.BListView bListInfo2;
		private Listes.BColumnHeader bCa;
		private Listes.BColumnHeader bRemise;
		private Listes.BColumnHeader bSolde;
		private Listes.BColumnHeader bMarge;
		private Listes.BColumnHeader bCde;
		private Listes.BColumnHeader bRec;
		private Listes.BColumnHeader bStock;
		private Listes.BColumnHeader bPMarge;
		private Listes.BColumnHeader bPRemise;
		private Listes.BColumnHeader bPSolde;
		private Listes.BColumnHeader bIndice;
		private Listes.BColumnHeader bRotation;
		private Listes.BColumnHeader bPGeneral;
		private Listes.BColumnHeader bPVariation;
		private BrowseRetract bFamille;
		private BrowseRetract bRayon;
		private BrowseRetract bN4;
		private BrowseRetract bN3;
		private BrowseRetract bN2;
		private BrowseRetract bN1;
		private BrowseRetract bCat4;
		private BrowseRetract bCat3;
		private BrowseRetract bCat2;
		private BrowseRetract bCat1;
		private BrowseRetract bMagasin;
		private BrowseRetract bMarque;
		private BrowseRetract subFamilyBrowser;
		private BrowseColumnHeader cMarque;
		private BrowseColumnHeader cRfs;
		private BrowseColumnHeader cN2;
		private BrowseColumnHeader cN1;
		private BrowseColumnHeader cCat4;
		private BrowseColumnHeader cCat1;
		private BrowseColumnHeader cMagasin;
		private BrowseColumnHeader cN4;
		private BrowseColumnHeader cN3;
		private BrowseColumnHeader cCat2;
		private BrowseColumnHeader cCat3;
		private BrowseColumnHeader cFamille;
		private BrowseColumnHeader cRayon;
		private MelnoBex.VButton vBAuto;
		private BStyle bStyle1;
		private BStyle bStyle2;
		private BStyle bStyle3;
		private BStyle bStyle4;
		private BStyle bStyle5;
		private MelnoBex.VSplitContainer vSplitContainer4;
		private BListView bListDonneeT;
		private BColumnHeader bStatT;
		private BColumnHeader bPaT;
		private BColumnHeader bQteT;
		private BColumnHeader bPaMoyT;
		private MelnoBex.VTabControl vTabControl3;
		private MelnoBex.VTabControl vTabControl2;
		private MelnoBex.VTabPage vTabPage2;
		private MelnoBex.VTabPage vTabPage3;
		private MelnoBex.VTabControl vTabControl4;
		private MelnoBex.VTabPage vTabPage4;
		private GraphStat.Statistique statGraph1;
		private MelnoBex.BoutonSansFocus UpButton;
		private MelnoBex.BoutonSansFocus vDown;
		private MelnoBex.VButton vSuivant;
		private MelnoBex.VButton vPrecedent;

		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;
		
		#endregion

		#region Propriétée

		/// <summary>
		/// Set through the constructor or the property before the form loads, because every query
		/// is filtered on this value.
		/// </summary>
		private string _No_EntPlan = "";
		public string No_EntPlan { get { return _No_EntPlan; } set { _No_EntPlan=value; } }

		#endregion

		#region Constructeur

		private GestionDesListe _Gestionliste = new GestionDesListe();
		private bool _ActiveSaisie = false;
		private bool _SousSaisie = false;
		/// <summary>
		/// _SavPA and _SavQte hold the entry values as read from the database, and _PA and _Qte the
		/// current ones. A selection change resets all four to zero and a finished read sets each
		/// pair back to the same value.
		/// </summary>
		private decimal _SavPA = 0;
		private int _SavQte = 0;
		private decimal _PA = 0;
		private int _Qte = 0;
		/// <summary>
		/// True when the last detail read returned zero rows.
		/// </summary>
		private bool _Create = false;
		private bool _FocusSaisie = false;

		public SaisiePLan()
		{
			//
			// Requis pour la prise en charge du concepteur Windows Forms
			//
			InitializeComponent();
			// Gestion des listes

			_Gestionliste.Add(bRayon);
			// Thirteen browsers are registered before the selection events are hooked, so a
			// selection change always covers the full set.
			_Gestionliste.Add(bFamille);
			_Gestionliste.Add(subFamilyBrowser);
			_Gestionliste.Add(bMagasin);
			_Gestionliste.Add(bMarque);
			_Gestionliste.Add(bCat1);
			_Gestionliste.Add(bCat2);
			_Gestionliste.Add(bCat3);
			_Gestionliste.Add(bCat4);
			_Gestionliste.Add(bN1);
			_Gestionliste.Add(bN2);
			_Gestionliste.Add(bN3);
			_Gestionliste.Add(bN4);

			_Gestionliste.EvChangeSelection+=new EventHandler(_Gestionliste_EvChangeSelection);
			_Gestionliste.EvAvantChangeSelection+=new EventHandler(_Gestionliste_EvAvantChangeSelection);
			_Gestionliste.Enter += new EventHandler(_Gestionliste_Enter);
			_Gestionliste.Leave += new EventHandler(_Gestionliste_Leave);

			#region Format des entetes

			// Each header gets a fixed format type and a short alias, such as "sf" for the
			// sub-family column.
			AutoFormat.ForceFormat(cRfs, FormatHeaderType.Sous_famille, "sf");
			AutoFormat.ForceFormat(cFamille, FormatHeaderType.Famille, "f");
			AutoFormat.ForceFormat(cRayon, FormatHeaderType.Rayon, "r");
			AutoFormat.ForceFormat(cMarque, FormatHeaderType.Marque, "ma");
			AutoFormat.ForceFormat(cMagasin, FormatHeaderType.Magasin, "mag");
			AutoFormat.ForceFormat(cCat1, FormatHeaderType.Categorie1, "c1");
			AutoFormat.ForceFormat(cCat2, FormatHeaderType.Categorie2, "c2");
			AutoFormat.ForceFormat(cCat3, FormatHeaderType.Categorie3, "c3");
			AutoFormat.ForceFormat(cCat4, FormatHeaderType.Categorie4, "c4");
			AutoFormat.ForceFormat(cN1, FormatHeaderType.Niveau1, "n1");
			AutoFormat.ForceFormat(cN2, FormatHeaderType.Niveau2, "n2");
			AutoFormat.ForceFormat(cN3, FormatHeaderType.Niveau3, "n3");
			AutoFormat.ForceFormat(cN4, FormatHeaderType.Niveau4, "n4");
			#endregion
			#region Saisie
			// Each list gets its own entry control instance rather than sharing one.
			AvRControlNumeriqueString e = new AvRControlNumeriqueString();
			AvRControlNumeriqueString l = new AvRControlNumeriqueString();
			bListDonnee.ControlSaisies.Add(e);
			bListDonneeT.ControlSaisies.Add(l);
			// The auto button needs either the order movement right or the sales read right, and
			// the same test gates entry in _Gestionliste_EvChangeSelection.
			bool rights=SGBDM.Replicateur.CurrentRights[IOLicence.CSTRights.Mouvement_Commande]
				|| SGBDM.Replicateur.CurrentRights[IOLicence.CSTRights.Ventes_Read];
			if (!rights)
				vBAuto.Enabled=false;
			#endregion
		}
		/// <summary>
		/// Runs the default constructor first, so all controls and list wiring exist before the
		/// plan number is stored.
		/// </summary>
		public SaisiePLan(string No_EntPlan):this()
		{
			_No_EntPlan=No_EntPlan;
		}
		#endregion

		#region Comportement graphique
		public override void UpdateIU(TemplateObjet.UserConfort UserConfort)
		{
			// Returns before the base call in design mode, so neither sizing nor theme colours are
			// applied there.
			if (Parametre.Params.DesignMode) return;
			base.UpdateIU(UserConfort);
			_CalCulTailleBrowse();
			// Styles 3 and 4 take the third alert colour of the current theme and style 5 the
			// first.
			bStyle3.ForeColor=Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert3Html;
			bStyle4.ForeColor=Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert3Html;
			bStyle5.ForeColor=Parametre.CurrentUser.Params.Theme.ParamsCouleurAlert1Html;
		}
		#endregion

		#region Chargement Fenetre
		private void SaisiePLan_Load(object sender, EventArgs e)
		{
			// The database reads run through DesignProgress.Traitment; lecteurInfo_TraitmentProc
			// does the work and readerent_TraitmentComplete updates the controls.
			_CalCulTailleBrowse();

			DesignProgress.Traitment proc=new DesignProgress.Traitment();
			proc.TraitmentProc+=new DesignProgress.Traitment.TraitmentEventHandler(lecteurInfo_TraitmentProc);
			proc.TraitmentComplete+=new DesignProgress.Traitment.TraitmentCompleteEventHandler(readerent_TraitmentComplete);
			proc.BeginExecute(this);

		}

		/// <summary>
		/// Double les apostrophes d'une valeur placée dans une requête
		/// </summary>
		private static string _ProtegeSql(object Valeur)
		{
			// A null value gives null, which string.Format writes as nothing, so the filter
			// becomes an empty quoted string.
			if (Valeur==null) return null;
			// Doubles apostrophes so the value stays inside its quoted SQL literal, for example
			// l'été becomes l''été.
			return Valeur.ToString().Replace("'", "''");
		}

		/// <summary>
		/// Récupère L'ent plan
		/// </summary>
		private void lecteurInfo_TraitmentProc(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
		{
			// Reads the plan header. readerent_DatasReady copies the detail level, entry level and
			// filter XML into _Gestionliste.
			SQLReader Reader=new SQLReader(string.Format("SELECT e.niveaudetail, e.niveausaisie, e.filtrexml FROM entplan AS e WHERE e.no_entplan = '{0}'", _ProtegeSql(_No_EntPlan)));
			Reader.ThrowErrors=true;
			Reader.DatasReady+=new SQLReader.DataReadyEventHandler(readerent_DatasReady);
			Reader.Execute(Source);

			// Runs after the header read because _CalculTotal builds its grouping from
			// _Gestionliste.NiveauSaisie, which that read sets.
			_CalculTotal(Source);
		}

		private void _CalculTotal(DesignProgress.Traitment Source)
		{
			string No_InterneDetail="";
			string GroupBy="";
			// With no entry level there is no grouping and the saved totals are summed over the
			// whole plan.
			if (_Gestionliste.NiveauSaisie!=DalvaFen.ElementDeSaisie.Aucun)
			{
				List<string> NInterne=new List<string>();
				foreach(DalvaFen.ElementDeSaisie rep in Enum.GetValues(typeof(DalvaFen.ElementDeSaisie)) )
				{
					// Walks the enum values and keeps each one that overlaps the entry level,
					// adding the dp column that DalvaFen.TagNInterne.Return gives for it.
					if (rep==DalvaFen.ElementDeSaisie.Aucun || (_Gestionliste.NiveauSaisie&rep)==DalvaFen.ElementDeSaisie.Aucun) continue;
					NInterne.Add(string.Format("dp.{0}",DalvaFen.TagNInterne.Return(_Gestionliste.NiveauSaisie&rep)));
				}
				No_InterneDetail=", "+DalvaFen.StringSQL.GenerationIN(NInterne);
				GroupBy=" GROUP BY "+DalvaFen.StringSQL.GenerationIN(NInterne);
			}

			// The inner query takes the MAX of the saved values per entry-level group and the
			// outer one sums those maxima, so each group counts once however many detail rows it
			// has. A group of three rows each holding qtesai 5 adds 5, not 15.
			string TotalSql=string.Format(
				"SELECT SUM(dp.qtesai), SUM(dp.pasai) FROM " +
				"(SELECT MAX(dp.qtesai) AS qtesai, MAX(dp.pasai) AS pasai {1} FROM detplan AS dp WHERE dp.no_entplan = '{0}'{2}) AS dp",
				_ProtegeSql(_No_EntPlan), No_InterneDetail, GroupBy);

			BListViewItemCollection ListItem;
			BListViewItemCollection Info1;
			BListViewItemCollection Info2;

			// _FormeListe supplies the three empty item collections that the plan read fills.
			_FormeListe(out ListItem, out Info1, out Info2);
			string ReadSql=string.Format("{0} FROM detplan AS dp WHERE dp.no_entplan = '{1}'",_Lecture, _ProtegeSql(_No_EntPlan));
			SQLReader TotalReader=new SQLReader(TotalSql);
			TotalReader.DatasTraitment+=new SQLReader.DataTraitmentEventHandler(readsaisie_DatasTraitment);
			TotalReader.ThrowErrors=true;

			TotalReader.Execute(Source);
			int SavQte=0;
			decimal SavPA=0;
			// Without a total row the saved quantity and value stay at zero.
			if (TotalReader.ContextReturnData!=null)
			{
				SavQte=(int)TotalReader.ContextReturnDatas[0];
				SavPA=(decimal)TotalReader.ContextReturnDatas[1];
			}
			SQLReader Reader=new SQLReader(ReadSql);
			Reader.ThrowErrors=true;
			Reader.DatasTraitment+=new SQLReader.DataTraitmentEventHandler(readPlan_DatasTraitment);
			// The saved totals and the three collections go to the plan read as extra arguments.
			Reader.Execute(Source, ListItem, Info1, Info2, SavQte, SavPA);
			// Hands back the collections in the order main, info 1, info 2, the order
			// readerent_TraitmentComplete reads them.
			Source.ContextReturnData=new object[]{ListItem, Info1, Info2};
		}

		private void readerent_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			// On a failed load the form is closed. ForceVisible runs in both cases.
			if (Error==null)
			{
				// affiche données
				bListDonneeT.Items.Clear();
				bListDonneeT.Items=(Listes.BListViewItemCollection)Source.ContextReturnDatas[0];
				bListInfo1.Items=(Listes.BListViewItemCollection)Source.ContextReturnDatas[1];
				bListInfo2.Items=(Listes.BListViewItemCollection)Source.ContextReturnDatas[2];

				// With the header data in place, the browsers are shown, sized to the panel,
				// filtered and filled, in that order.
				_Gestionliste.Visible();
				_Gestionliste.DefTaille(vSplitContainer1.Panel1.Height);
				_Gestionliste.ApplicationFiltre();
				_Gestionliste.GeneListe();
				// The lower panel of vSplitContainer3 is shown only when the detail level includes
				// the Taille flag.
				if ((_Gestionliste.NiveauDetail&DalvaFen.ElementDeSaisie.Taille)==DalvaFen.ElementDeSaisie.Taille)
				{
					vSplitContainer3.Panel2Collapsed=false;
				}
				else
				{
					vSplitContainer3.Panel2Collapsed=true;
				}

				// With no detail level the browser panels are collapsed and only the totals
				// remain.
				if (_Gestionliste.NiveauDetail==DalvaFen.ElementDeSaisie.Aucun)
				{
					vSplitContainer1.Panel1Collapsed=true;
					vSplitContainer4.Panel1Collapsed=true;
				}
				else
				{
					vSplitContainer1.Panel1Collapsed=false;
					vSplitContainer4.Panel1Collapsed=false;
				}
			}
			else
			{
				Close();
			}
			ForceVisible();
		}

		private void readerent_DatasReady(LienSGBDM.SQLReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
		{
			// A plan number with no header row raises an error, which makes
			// readerent_TraitmentComplete close the form.
			if (!SqlDataResult.DataReader.Read()) throw new logger.UEG_Exception(0x0100005E);
			_Gestionliste.NiveauDetail=(DalvaFen.ElementDeSaisie)SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("niveaudetail"));
			_Gestionliste.NiveauSaisie=(DalvaFen.ElementDeSaisie)SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("niveausaisie"));
			_Gestionliste.FiltreXml=SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("filtrexml"));
		}

		#endregion

		#region Gestion des browse
		/// <summary>
		/// Adapte les info1 et info2 en fonction des besoins
		/// </summary>
		private void _CalCulTailleBrowse()
		{
			SuspendLayout();
			// Each info list gets room for its header, one row and six pixels, plus a scrollbar
			// when one is shown. A header of 20 and a row of 18 give 44, and 61 with a 17-pixel
			// scrollbar.
			int Hauteur1=bListInfo1.TailleHeader+bListInfo1.Tailleligne+6;
			if (bListInfo1.IsHScrollVisible()) Hauteur1+=bListInfo1.HauteurScrollBarH;
			bListInfo1.Height=Hauteur1;

			int Hauteur2=bListInfo2.TailleHeader+bListInfo2.Tailleligne+6;
			if (bListInfo2.IsHScrollVisible()) Hauteur2+=bListInfo1.HauteurScrollBarH;
			bListInfo2.Height=Hauteur2;

			// The splitter sits one pixel below both info lists stacked together.
			vSplitContainer2.SplitterDistance=Hauteur1+Hauteur2+1;
			ResumeLayout();
		}

		/// <summary>
		/// A scrollbar appearing or disappearing changes the needed height, so sizes are worked out
		/// again.
		/// </summary>
		private void bListInfo1_ChangeVisibleHScrollbar(object sender, EventArgs e)
		{
			_CalCulTailleBrowse();
		}

		private void bListInfo2_ChangeVisibleHScrollbar(object sender, EventArgs e)
		{
			_CalCulTailleBrowse();
		}

		private void vSplitContainer1_Panel1_Resize(object sender, EventArgs e)
		{
			// Keeps the browsers' size in line with the panel height.
			_Gestionliste.DefTaille(vSplitContainer1.Panel1.Height);
		}
		#endregion

		#region Sauvegarde
		private void SaisiePLan_ApresLectureXml(object sender, EventArgs e)
		{
			// Browser state is read back after the form's XML settings are loaded and written just
			// before they are saved, under the same save name.
			_Gestionliste.Lecture(NomDeSauveGarde);
		}

		private void SaisiePLan_AvantSauvegardXml(object sender, EventArgs e)
		{
			_Gestionliste.Sauvegarde(NomDeSauveGarde);
		}
		#endregion

		#region Gestion de la liste
		/// <summary>
		/// Gestion des modifications des liste
		/// </summary>
		private void _Gestionliste_EvChangeSelection(object sender, EventArgs e)
		{
			DalvaFen.ElementDeSaisie Saisie=DalvaFen.ElementDeSaisie.Aucun;
			string TailleSql="";
			string WhereSql="";
			string WhereSqlSaisie="";
			bool SaisieComplete=false;
			// Only visible browsers with a valid selection that is not the whole list add a filter
			// and their flag to Saisie.
			foreach(BrowseRetract b in _Gestionliste.Liste)
			{
				if (b.Visible && b.SelectValide() && !b.TotalList)
				{
					Saisie|=b.ElementDeSaisie;
					// The reference field is split on the dot and the second part is used as the
					// dp column, so alias.column gives dp.column.
					string[] RefInt=b.SqlChampDeReference.Split('.');
					// Several selected values give an IN filter, and a single value gives an
					// equality on its reference.
					if (b.GetMultiSelect().Count>1)
					{
						string lst=DalvaFen.StringSQL.GenerationIN(b.GetSelectedNoInterne());
						WhereSql+=string.Format(" AND dp.{0} IN({1})", RefInt[1], lst);

						// A multiple selection at the entry level marks the entry as covering
						// several targets, which blocks entry below.
						if ((_Gestionliste.NiveauSaisie&b.ElementDeSaisie)==b.ElementDeSaisie)
						{
							SaisieComplete=true;
							WhereSqlSaisie+=string.Format(" AND dp.{0} IN({1})", RefInt[1], lst);
						}
					}
					else
					{
						WhereSql+=string.Format(" AND dp.{0} = '{1}'", RefInt[1], _ProtegeSql(b.ChampDeReference));

						if ((_Gestionliste.NiveauSaisie&b.ElementDeSaisie)==b.ElementDeSaisie)
						{
							WhereSqlSaisie+=string.Format(" AND dp.{0} = '{1}'", RefInt[1], _ProtegeSql(b.ChampDeReference));
						}

						// The size query is built only when exactly one sub-family is selected,
						// since it needs that sub-family's size grid.
						if (b.ElementDeSaisie==DalvaFen.ElementDeSaisie.SousFamille)
							TailleSql=string.Format("SELECT lt.libelle, lt.ordre FROM libtaille AS lt LEFT JOIN sous_famille AS sf ON(lt.no_grille_taille = sf.no_grille_taille) WHERE sf.no_sous_famille = '{0}' ORDER BY lt.ordre", _ProtegeSql(b.ChampDeReference));
					}
				}
			}

			bool rights=SGBDM.Replicateur.CurrentRights[IOLicence.CSTRights.Mouvement_Commande]
				|| SGBDM.Replicateur.CurrentRights[IOLicence.CSTRights.Ventes_Read];

			// Activation de la saisie
			_ActiveSaisie=Saisie==_Gestionliste.NiveauSaisie && !SaisieComplete
				&& rights;
			// Entry values are cleared until the new read finishes.
			_SavPA=_PA=0;
			_SavQte=_Qte=0;

			// With no detail level, entry goes to the total list and the next and previous buttons
			// are disabled. Otherwise entry goes to the detail list and the buttons follow the
			// entry state.
			if (_Gestionliste.NiveauDetail==DalvaFen.ElementDeSaisie.Aucun)
			{
				bListDonneeT.SaisieBox=_ActiveSaisie;
				vSuivant.Enabled=false;
				vPrecedent.Enabled=false;
			}
			else
			{
				bListDonnee.SaisieBox=_ActiveSaisie;
				vSuivant.Enabled=_ActiveSaisie;
				vPrecedent.Enabled=_ActiveSaisie;
			}
			// True when the selection includes a flag outside the entry level. With entry at
			// Famille and a sub-family also selected, the OR differs from the entry level and the
			// result is true.
			_SousSaisie=!((Saisie|_Gestionliste.NiveauSaisie)==_Gestionliste.NiveauSaisie);

			// Same column list as _Lecture, filtered by every selected value.
			const string Read1Sql="SELECT SUM(dp.qtestodeb), SUM(dp.pastodeb), SUM(dp.qtestofin), SUM(dp.pastofin), SUM(dp.qtecde), SUM(dp.pacde), SUM(dp.qtevte), SUM(dp.pavte), SUM(dp.qtevts), SUM(dp.pavts), 0, 0, SUM(dp.qteencours), SUM(dp.paencours), SUM(dp.qterestcde), SUM(dp.parestcde), SUM(dp.ca), SUM(dp.remise), SUM(dp.solde), Count(*) ";
			string ReadSql=Read1Sql+string.Format("FROM detplan AS dp WHERE dp.no_entplan = '{0}'{1}", _ProtegeSql(_No_EntPlan), WhereSql);
			// The same sums broken down per size order, with detail rows joined to their size
			// label.
			string Read2Sql="SELECT SUM(dp.qtestodeb), SUM(dp.pastodeb), SUM(dp.qtestofin), SUM(dp.pastofin), SUM(dp.qtecde), SUM(dp.pacde), SUM(dp.qtevte), SUM(dp.pavte), SUM(dp.qtevts), SUM(dp.pavts), 0, 0, SUM(dp.qteencours), SUM(dp.paencours), SUM(dp.qterestcde), SUM(dp.parestcde), SUM(dp.ca), SUM(dp.remise), SUM(dp.solde), Count(*) , lt.ordre "
				+"FROM detplan AS dp LEFT JOIN libtaille AS lt ON(lt.no_libtaille = dp.no_libtaille)"
				+string.Format("WHERE dp.no_entplan = '{0}'{1} GROUP BY lt.ordre ORDER BY lt.ordre", _ProtegeSql(_No_EntPlan), WhereSql);
			string No_InterneSave="";
			string GroupBy="";
			// Same grouping as in _CalculTotal, so the saved values of each entry-level group
			// count once.
			if (_Gestionliste.NiveauSaisie!=DalvaFen.ElementDeSaisie.Aucun)
			{
				List<string> NInterne=new List<string>();
				foreach(DalvaFen.ElementDeSaisie rep in Enum.GetValues(typeof(DalvaFen.ElementDeSaisie)) )
				{
					if (rep==DalvaFen.ElementDeSaisie.Aucun || (_Gestionliste.NiveauSaisie&rep)==DalvaFen.ElementDeSaisie.Aucun) continue;
					NInterne.Add(string.Format("dp.{0}",DalvaFen.TagNInterne.Return(_Gestionliste.NiveauSaisie&rep)));
				}
				No_InterneSave=", "+DalvaFen.StringSQL.GenerationIN(NInterne);
				GroupBy=" GROUP BY "+DalvaFen.StringSQL.GenerationIN(NInterne);
			}
			// Removes the first five characters, the leading " AND ", so " AND dp.x = '1'" becomes
			// "WHERE dp.x = '1'". This filter applies to the grouped subquery, and so only to
			// entry-level columns.
			if (WhereSqlSaisie.Length>0) WhereSqlSaisie="WHERE "+WhereSqlSaisie.Substring(5);
			string SqlSaisie=string.Format("SELECT SUM(dp.qtesai), SUM(dp.pasai) FROM (SELECT MAX(dp.qtesai) AS qtesai, MAX(dp.pasai) AS pasai {2} FROM detplan AS dp WHERE dp.no_entplan = '{0}'{3}) AS dp {1}", _ProtegeSql(_No_EntPlan), WhereSqlSaisie, No_InterneSave, GroupBy);

			DesignProgress.Traitment proc=new DesignProgress.Traitment();
			proc.TraitmentProc+=new DesignProgress.Traitment.TraitmentEventHandler(RechercheDonnee_TraitmentProc);
			proc.TraitmentComplete+=new DesignProgress.Traitment.TraitmentCompleteEventHandler(RechercheDonnee_TraitmentComplete);
			// The flag passed after Read2Sql is true only when the detail level includes Taille
			// and a single sub-family produced a size query.
			proc.BeginExecute(this, ReadSql, TailleSql, Read2Sql, (_Gestionliste.NiveauDetail&DalvaFen.ElementDeSaisie.Taille)==DalvaFen.ElementDeSaisie.Taille && TailleSql!="", SqlSaisie);
		}

		private void RechercheDonnee_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			if (Error==null)
			{
				// affiche données
				bListDonnee.Items.Clear();
				bListDonnee.Items=(Listes.BListViewItemCollection)Source.ContextReturnDatas[0];
				// When the selection is finer than the entry level, the items at positions 7 and 8
				// are removed; after the first removal the second item moves to position 7.
				if (_SousSaisie)
				{
					bListDonnee.Items.RemoveAt(7);
					bListDonnee.Items.RemoveAt(7);
				}
				bListInfo1.Items=(Listes.BListViewItemCollection)Source.ContextReturnDatas[1];
				bListInfo2.Items=(Listes.BListViewItemCollection)Source.ContextReturnDatas[2];

				// The per-size results keyed by int. When null, the graph is left as it is.
				Dictionary<int, DonneesPlan> StatList=(Dictionary<int, DonneesPlan>)Source.ContextReturnDatas[3];
				if (StatList!=null)
				{
					// EndGraph sits in a finally block, so it runs even if building the series
					// throws.
					statGraph1.BeginGraph();
					try
					{
						statGraph1.Stat.Clear();
						Serie StockDebSerie=new Serie(LoadPack.Translate("Stock début"), "n", TypeGraphSerie.Histogramme);
						Serie CdeSerie=new Serie(LoadPack.Translate("Commandes"), "n", TypeGraphSerie.Histogramme);
						Serie VteSerie=new Serie(LoadPack.Translate("Ventes totales"), "n", TypeGraphSerie.Histogramme);
						Serie VtsSerie=new Serie(LoadPack.Translate("Ventes soldées"), "n", TypeGraphSerie.Histogramme);
						Serie EncoursSerie=new Serie(LoadPack.Translate("Reçus + Transférés"), "n", TypeGraphSerie.Histogramme);
						Serie StockFinSerie=new Serie(LoadPack.Translate("Stock fin"), "n", TypeGraphSerie.Histogramme);
						Serie RelicatSerie=new Serie(LoadPack.Translate("Reliquat de commandes"), "n", TypeGraphSerie.Histogramme);
						Serie RecuSerie=new Serie(LoadPack.Translate("Reçus + Transférés réalisés"), "n", TypeGraphSerie.Histogramme);
						int nb=0;
						foreach(int key in StatList.Keys)
						{
							DonneesPlan DP=StatList[key];
							// Entries with an empty size label are not plotted. Labels are
							// upper-cased so the same size always gives the same category.
							if (DP.Taille.Length>0)
							{
								VteSerie.Add(DP.Taille.ToUpper(), DP.Vte);
								StockFinSerie.Add(DP.Taille.ToUpper(), DP.StockFin);
								StockDebSerie.Add(DP.Taille.ToUpper(), DP.StockDeb);
								CdeSerie.Add(DP.Taille.ToUpper(), DP.Cde);
								// Received plus transferred is worked out as end stock - start stock +
								// sales. For example 40 - 20 + 30 = 50.
								EncoursSerie.Add(DP.Taille.ToUpper(), DP.StockFin-DP.StockDeb+DP.Vte);
								VtsSerie.Add(DP.Taille.ToUpper(), DP.Vts);
								RelicatSerie.Add(DP.Taille.ToUpper(), DP.QteRestCde);
								RecuSerie.Add(DP.Taille.ToUpper(), DP.StockEncours);
								++nb;
							}
						}
						// All eight series go under the same translated quantity group, in stock,
						// order, movement, sales, end stock and remaining order sequence.
						statGraph1.Stat.Add(LoadPack.Translate("Quantité"), StockDebSerie);
						statGraph1.Stat.Add(LoadPack.Translate("Quantité"), CdeSerie);
						statGraph1.Stat.Add(LoadPack.Translate("Quantité"), EncoursSerie);
						statGraph1.Stat.Add(LoadPack.Translate("Quantité"), VteSerie);
						statGraph1.Stat.Add(LoadPack.Translate("Quantité"), VtsSerie);
						statGraph1.Stat.Add(LoadPack.Translate("Quantité"), StockFinSerie);
						statGraph1.Stat.Add(LoadPack.Translate("Quantité"), RelicatSerie);
						statGraph1.Stat.Add(LoadPack.Translate("Quantité"), RecuSerie);
					}
					finally
					{
						statGraph1.EndGraph();
					}
				}
				// Results 4 and 5 are the saved quantity and value, and each becomes both the
				// saved and the current entry value.
				_SavQte=(int)Source.ContextReturnDatas[4];
				_Qte=_SavQte;
				_SavPA=(decimal)Source.ContextReturnDatas[5];
				_PA=_SavPA;
				// Result 6 is a row count, and zero marks the selection as having no rows yet,
				// before _ReActive runs.
				_Create=(int)Source.ContextReturnDatas[6]==0;
				_ReActive();
			}
		}
		#endregion
	}
}
