/*
 * Loads, shows and checks a lot plan in a browse form. LoadingData reads the plan into _LotPlan
 * through a raw reader. DataLoaded then copies it into the header controls, ties two browse lists
 * to the plan number and calls GeneListeLot. lecturelot_TraitmentProc runs two SQL readers: one
 * for the articles of the given critmods and shops, one for the plan's existing lot components.
 * Each reader's callback stores a list or a dictionary, and the procedure returns both together.
 * _OnSort compares a load counter with _Compte under _MutexCpt so that a stale load can stop
 * early. CheckData returns true on any error and marks the faulty controls with hotspots.
 */
#region Using Directives

using System;
using System.Data;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ObnoTor;
using TelleLio;
using AvTextBox;
using TemplateRecord;
using Browse;
using LienSGBDM;
using LienSGBDM.UIs;
using DesignProgress;
using RepGestionSQL;
using RepGestionBase;
using RepGestionBase.Replication;
using RepClient;
using TemplateObjet;
using DalvaFen;
using MelnoBex;
using VReport;
using Parametrage;
using GestionBase.ClassWrite;
using Listes;

#region using Directives

using GestionVte.Lot;
using GestionVte.Lot.ClassWrites;
using TemplateObjet.ParamsControl;

#endregion using Directives
#endregion

namespace GestionVte.Lot
{
	/// <summary>
	/// Description résumée de Form1.
	/// </summary>
	sealed internal partial class SaisiePlanLot : BrowseForm
	{
		#region Constructeur

		/// <summary>
		/// Applies the display formats before any data arrives: shop headers, price and size styles
		/// for the two grids, an empty rounding setting, the user's default collection and the
		/// search list filter.
		/// </summary>
		public SaisiePlanLot()
		{
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			//
			InitializeComponent();

			AutoFormat.ForceFormat(bMagasinQte, FormatHeaderType.Magasin, "");
			AutoFormat.ForceFormat(bMag, FormatHeaderType.Magasin, "");

			// The four columns with the Qte suffix and the four without get the same styles: PPrix
			// for the three price columns and PTaille for the size column.
			bNewPvQte.procStyle = DalvaFen.ProcedureFormatage.PPrix;
			bPvQte.procStyle = DalvaFen.ProcedureFormatage.PPrix;
			bPaQte.procStyle = DalvaFen.ProcedureFormatage.PPrix;
			bTailleQte.procStyle = DalvaFen.ProcedureFormatage.PTaille;

			bNewPv.procStyle = DalvaFen.ProcedureFormatage.PPrix;
			bPv.procStyle = DalvaFen.ProcedureFormatage.PPrix;
			bPa.procStyle = DalvaFen.ProcedureFormatage.PPrix;
			bTaille.procStyle = DalvaFen.ProcedureFormatage.PTaille;

			controlArrondi1.Arrondi = TemplateObjet.ParamsControl.TypeParametre.Arrondi.Empty();

			_No_Collection = Parametre.CurrentUser.Params.Comportement.CollectionDefaut;

			// The filter is built as "m.flag & 15 = 0", so it keeps only rows whose flag has its
			// lowest four bits clear. For example, flag 16 passes and flag 17 is rejected.
			avListeRecherCriteres1.SQLAddWhere = string.Format("m.flag & {0} = {1}", 15, 0);

			// The third argument is a short prefix for each search result column; "m" is used for
			// both the model code column and the model label column.
			AutoFormat.ForceFormat(b2CodeModele, FormatHeaderType.Code_Modele, "m");
			AutoFormat.ForceFormat(b2Marque, FormatHeaderType.Marque, "ma");
			AutoFormat.ForceFormat(b2Rfs, FormatHeaderType.Sous_famille, "sf");
			AutoFormat.ForceFormat(b2Cat1, FormatHeaderType.Categorie1, "c1");
			AutoFormat.ForceFormat(b2Cat2, FormatHeaderType.Categorie2, "c2");
			AutoFormat.ForceFormat(b2Cat3, FormatHeaderType.Categorie3, "c3");
			AutoFormat.ForceFormat(b2Cat4, FormatHeaderType.Categorie4, "c4");
			AutoFormat.ForceFormat(b2Niv1, FormatHeaderType.Niveau1, "n1");
			AutoFormat.ForceFormat(b2Niv2, FormatHeaderType.Niveau2, "n2");
			AutoFormat.ForceFormat(b2Niv3, FormatHeaderType.Niveau3, "n3");
			AutoFormat.ForceFormat(b2Niv4, FormatHeaderType.Niveau4, "n4");
			AutoFormat.ForceFormat(b2Saison, FormatHeaderType.Saison, "sa");
			AutoFormat.ForceFormat(b2Collection, FormatHeaderType.Collection, "col");
			AutoFormat.ForceFormat(b2LibelleModele, FormatHeaderType.Modele, "m");
			AutoFormat.ForceFormat(b2LibelleCritere, FormatHeaderType.Critere, "c");
		}

		#endregion

		#region Gestion des évenements

		/// <summary>
		/// Cancel closes the form directly, without running CheckData.
		/// </summary>
		private void vAnnuler_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}

		#endregion

		#region Méthodes diverses
		/// <summary>
		/// Suppression d'enregistrement
		/// </summary>
		/// <param name="reference">Identifiant de l'enregistrement</param>
		/// <returns>La valeur de retour</returns>
		protected override Instruction InstructionDelete(string reference, string Quarantaine)
		{
			// Delete goes through the static DeleteLotPlan, so the base form and outside callers
			// build the same instruction.
			return DeleteLotPlan(reference, Quarantaine);
		}

		/// <summary>
		/// Builds a quarantine instruction on the lotplan table rather than a row delete. Only the
		/// exact string "0" gives Quarantaine; any other value, null included, gives DeQuarantaine.
		/// </summary>
		public static InstructionDelete DeleteLotPlan(string numero, string Quarantaine)
		{
			TypeQuarantaine quarantaine = TypeQuarantaine.Quarantaine;
			if (Quarantaine != "0") quarantaine = TypeQuarantaine.DeQuarantaine;
			return new InstructionQuarantaine("lotplan", numero, quarantaine);
        }

        /// <summary>
        /// ContextDatas must hold, in this order, the load counter, the lot plan number, the
        /// critmod list and the shop list. On completion ContextReturnData is an array of two
        /// items: the article list from readmodele, then the lot dictionary from readlot.
        /// </summary>
        void lecturelot_TraitmentProc(Traitment Source, TemplateObjet.ProgressStats Stats)
		{
			int Cpt = (int)(Source.ContextDatas[0]);
            string No_LotPlan = (string)(Source.ContextDatas[1]);
            string cp = (string)(Source.ContextDatas[2]);
            List<string> listmagasin = (List<string>)(Source.ContextDatas[3]);

            StringBuilder sql = new StringBuilder();
            // The column order of this query is the order readmodele_DatasTraitment reads by index
            // (0 to 34), so adding or moving a column means changing those indexes too.
            sql.Append("SELECT ma.code_magasin, ma.nom, ma.ville, ma.t_nomsociete, ma.no_magasin, a.pamp, a.stock, a.pva, lt.libelle, lt.ordre, lt.no_libtaille, mo.symbole, mo.no_monnaies, m.code_modele, m.libelle, m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, m.no_grille_taille, m.no_sous_famille, m.no_marque, c.libelle, c.no_niveau1, c.no_niveau2, c.no_niveau3, c.no_niveau4, c.no_saison, c.no_collection, c.pm, m.no_etiquette, m.no_groupe_taxe, a.pa_hc, a.pa, a.no_article ");
            sql.Append("FROM article AS a ");
            sql.Append("LEFT JOIN libtaille AS lt ON(lt.no_libtaille = a.no_libtaille) ");
            sql.Append("LEFT JOIN magasin AS ma ON(ma.no_magasin = a.no_magasin) ");
            sql.Append("LEFT JOIN monnaies AS mo ON(mo.no_monnaies = ma.no_monnaies) ");
            sql.Append("LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) ");
            sql.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
            // cp goes into IN() exactly as given, so it must already be a valid SQL value list;
            // the shops are formatted by StringSQL.GenerationIN.
            sql.AppendFormat("WHERE a.no_critmod IN({0}) AND a.no_magasin IN({1})", cp, StringSQL.GenerationIN(listmagasin));

            SQLDirectReader readmodele = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, sql.ToString());
            readmodele.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readmodele_DatasTraitment);
			// If a newer load has changed _Compte, the procedure leaves here without running the
			// query or setting ContextReturnData.
			if (_OnSort(Cpt)) return;

            // The handler reads ContextDatas[0] as the counter and ContextDatas[2] as cp, which
            // matches these arguments; the empty string fills the slot in between.
            readmodele.Execute(Source, Cpt, "", cp);

            sql = new StringBuilder();
            // Second query: the plan's existing lot components for the same critmods. Its column
            // order matches the indexes read in readlot_DatasTraitment.
            sql.Append("SELECT lp.no_article, l.no_critmod, lc.no_libtaille, l.no_lot, lc.no_lotcomposant, lp.no_lotprix, a.no_magasin, l.qte, a.stock, lp.pv, m.no_modele, a.pa_hc, a.pamp ");
            sql.Append("FROM lotcomposant AS lc ");
            sql.Append("LEFT JOIN lotprix AS lp ON(lp.no_lotprix = lc.no_lotprix) ");
            sql.Append("LEFT JOIN lot AS l ON(l.no_lot = lp.no_lot) ");
            sql.Append("LEFT JOIN lotplan AS lpl ON(lpl.no_lotplan = l.no_lotplan) ");
            sql.Append("LEFT JOIN article AS a ON(a.no_article = lp.no_article) ");
            sql.Append("LEFT JOIN critmod AS c ON(c.no_critmod = l.no_critmod) ");
            sql.Append("LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ");
            // l.qte > 1 keeps only lots of at least two pieces. The plan number is placed between
            // quotes in the text.
            sql.AppendFormat("WHERE lpl.no_lotplan = '{0}' AND lc.no_critmod IN({1}) AND l.qte > 1", No_LotPlan, cp);
            
            SQLDirectReader readlot = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, sql.ToString());
            readlot.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readlot_DatasTraitment);
			if (_OnSort(Cpt)) return;

			// A new plan has no number yet, so the lot query is skipped and an empty dictionary is
			// returned instead. Consumers therefore always receive two elements.
			if (No_LotPlan != null && No_LotPlan != "")
			{
                readlot.Execute(Source, Cpt);
                Source.ContextReturnData = new object[] { readmodele.ContextReturnData, readlot.ContextReturnData };
			}
			else
			{
                Source.ContextReturnData = new object[] { readmodele.ContextReturnData, new Dictionary<string, DonneeSaisieLot>() };
			}
		}

		/// <summary>
		/// Builds one DonneeSaisieLot for each lot component row, keyed by shop, lot quantity and
		/// size.
		/// </summary>
		void readlot_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			Dictionary<string, DonneeSaisieLot> Datas = new Dictionary<string, DonneeSaisieLot>();
			int Cpt = (int)(Reader.ContextDatas[0]);
			while (SqlDataResult.DataReader.Read())
			{
				// CancelCheck lets the running treatment stop between rows. After it, a stale
				// counter ends the loop before ContextReturnData is assigned.
				Reader.CancelCheck();
				if (_OnSort(Cpt)) return;

				DonneeSaisieLot Donnee = new DonneeSaisieLot();
				Donnee.No_Article = SqlDataResult.DataReader.GetString(0);
				Donnee.No_Critmod = SqlDataResult.DataReader.GetString(1);
				Donnee.No_LibTaille = SqlDataResult.DataReader.GetString(2);
				Donnee.No_Lot = SqlDataResult.DataReader.GetString(3);
				Donnee.No_LotPrix = SqlDataResult.DataReader.GetString(5);
				Donnee.No_Magasin = SqlDataResult.DataReader.GetString(6);
				Donnee.QteLot = SqlDataResult.DataReader.GetInt32(7);
				Donnee.Qte = SqlDataResult.DataReader.GetInt32(8);
				Donnee.Pv = SqlDataResult.DataReader.GetDecimal(9);
				Donnee.No_Modele = SqlDataResult.DataReader.GetString(10);
				Donnee.Pa_HC = SqlDataResult.DataReader.GetDecimal(11);
				Donnee.Pamp = SqlDataResult.DataReader.GetDecimal(12);
				// NewPv and NewQte start equal to the stored values, so the later checks see real
				// values until the user changes them.
				Donnee.NewPv = Donnee.Pv;
				Donnee.NewQte = Donnee.Qte;

				// Example key: shop "12", lot quantity 3, size "5" gives "12-3-5". Dictionary.Add
				// throws if two rows produce the same key.
				string index = string.Format("{0}-{1}-{2}", Donnee.No_Magasin, Donnee.QteLot, Donnee.No_LibTaille);
				Datas.Add(index, Donnee);

                // The lot component number (column 4) is stored under a shop-size key such as
                // "12-5"; if that key is already present, the existing value is kept.
                string index2 = string.Format("{0}-{1}", Donnee.No_Magasin, Donnee.No_LibTaille);
                if (!Donnee.DicNo_LotComposant.ContainsKey(index2)) Donnee.DicNo_LotComposant.Add(index2, SqlDataResult.DataReader.GetString(4));
			}
			Reader.ContextReturnData = Datas;
		}

		/// <summary>
		/// Produces one DonneeSaisieQte per article row. Each one carries exactly one
		/// DonneeArticle, whose quantity starts at 1.
		/// </summary>
		void readmodele_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			List<DonneeSaisieQte> Datas = new List<DonneeSaisieQte>();
			int Cpt = (int)(Reader.ContextDatas[0]);
			// cp is read from slot 2, which lecturelot_TraitmentProc filled through Execute.
			string cp = (string)(Reader.ContextDatas[2]);
			while (SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				if (_OnSort(Cpt)) return;

                DonneeSaisieQte donnee = new DonneeSaisieQte();
                DonneeArticle article = new DonneeArticle();
                donnee.DonneeArticle.Add(article);
                donnee.Code_Magasin = SqlDataResult.DataReader.GetInt32(0);
                donnee.NomMagasin = SqlDataResult.DataReader.GetString(1);
                donnee.Ville = SqlDataResult.DataReader.GetString(2);
                donnee.Societe = SqlDataResult.DataReader.GetString(3);
                donnee.No_Magasin = SqlDataResult.DataReader.GetString(4);
                article.Pamp = SqlDataResult.DataReader.GetDecimal(5);
                article.Stock = SqlDataResult.DataReader.GetInt32(6);
                article.Qte = 1;
                article.Pv = SqlDataResult.DataReader.GetDecimal(7);
                donnee.Taille = SqlDataResult.DataReader.GetString(8);
                donnee.Postaille = SqlDataResult.DataReader.GetInt32(9);
                article.No_LibTaille = SqlDataResult.DataReader.GetString(10);
                // Column 10 is copied to both the row and its article, so both hold the same size
                // number.
                donnee.No_LibTaille = SqlDataResult.DataReader.GetString(10);
                donnee.Symbole = SqlDataResult.DataReader.GetString(11);
                donnee.No_Monnaies = SqlDataResult.DataReader.GetString(12);
                donnee.Code_Modele = SqlDataResult.DataReader.GetString(13);
                donnee.LibelleModele = SqlDataResult.DataReader.GetString(14);
                donnee.No_Categorie1 = SqlDataResult.DataReader.GetString(15);
                donnee.No_Categorie2 = SqlDataResult.DataReader.GetString(16);
                donnee.No_Categorie3 = SqlDataResult.DataReader.GetString(17);
                donnee.No_Categorie4 = SqlDataResult.DataReader.GetString(18);
                donnee.No_Grille_Taille = SqlDataResult.DataReader.GetString(19);
                donnee.No_Sous_famille = SqlDataResult.DataReader.GetString(20);
                donnee.No_Marque = SqlDataResult.DataReader.GetString(21);
                donnee.LibelleCrit = SqlDataResult.DataReader.GetString(22);
                donnee.No_Niveau1 = SqlDataResult.DataReader.GetString(23);
                donnee.No_Niveau2 = SqlDataResult.DataReader.GetString(24);
                donnee.No_Niveau3 = SqlDataResult.DataReader.GetString(25);
                donnee.No_Niveau4 = SqlDataResult.DataReader.GetString(26);
                donnee.No_Saison = SqlDataResult.DataReader.GetString(27);
                donnee.No_Collection = SqlDataResult.DataReader.GetString(28);
                donnee.Pm = SqlDataResult.DataReader.GetBoolean(29);
                donnee.No_Etiquette = SqlDataResult.DataReader.GetString(30);
                donnee.No_Groupe_Taxe = SqlDataResult.DataReader.GetString(31);
                article.Pa_HC = SqlDataResult.DataReader.GetDecimal(32);
                article.Pa = SqlDataResult.DataReader.GetDecimal(33);
                article.No_Article = SqlDataResult.DataReader.GetString(34);
                article.No_Magasin = donnee.No_Magasin;
                // The article gets the whole cp string, which is a single critmod number only when
                // cp holds one value.
                article.No_CritMod = cp;
				Datas.Add(donnee);
			}
			Reader.ContextReturnData = Datas;
		}

		/// <summary>
		/// Returns true when Cpt no longer equals _Compte, meaning a newer load has started and
		/// this one should stop. For example, a load started with 3 stops once _Compte becomes 4.
		/// </summary>
		private bool _OnSort(int Cpt)
		{
			bool Lock = false;
			try
			{
				// Monitor.Enter with ref Lock sets Lock only if the lock was taken, and the
				// finally block releases it only in that case, even on the early return.
				System.Threading.Monitor.Enter(_MutexCpt, ref Lock);
				if (_Compte == Cpt) return false;
				else return true;
			}
			finally
			{
				if (Lock) System.Threading.Monitor.Exit(_MutexCpt);
			}
		}
		#endregion

		#region Fonction virtual OVERRIDE

		/// <summary>
		/// A new plan starts as an empty TLotPlan. Both browse lists are filtered on plan number
		/// '0' until DataLoaded replaces the filter with the real number.
		/// </summary>
		public override void EnCreation()
		{
			_LotPlan = new TLotPlan();
			bModeleLot.SqlAddWhere = "lo.no_lotplan = '0'";
			bElement.SqlAddWhere = "pg.no_lotplan = '0'";
		}

		protected override void DataLoaded(object LoadedData, bool Clone = false)
		{
			vLibelle.Text = _LotPlan.Libelle;
			// DateTime.MinValue means no date, so the matching date control is switched off
			// instead of showing that value.
			if (_LotPlan.DateDebut == DateTime.MinValue) avDateDeb.IsUsed = false;
			else
			{
				avDateDeb.IsUsed = true;
				avDateDeb.Date = _LotPlan.DateDebut;
			}
			if (_LotPlan.DateFin == DateTime.MinValue) avDateFin.IsUsed = false;
			else
			{
				avDateFin.IsUsed = true;
				avDateFin.Date = _LotPlan.DateFin;
			}

			avMultiMag1.LoadListMags(_LotPlan.LotPlanMagasins.GetListMagasin());
			// _No_Interne is placed inside quotes in both filters, which must be set before
			// GeneListeLot builds the lot list.
			bModeleLot.SqlAddWhere = "lo.no_lotplan = '" + _No_Interne + "'";
			bElement.SqlAddWhere = "pg.no_lotplan = '" + _No_Interne + "'";
			GeneListeLot();
		}

		/// <summary>
		/// Returns _LotPlan as the loaded data; it is whatever redplan_RawTraitement stored during
		/// Execute.
		/// </summary>
		protected override object LoadingData(Traitment ReadingTraitment)
		{
			RepGestionSQL.SQLDirectReader readplan = new RepGestionSQL.SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions);
			readplan.RawTraitement += new SQLDirectReader.RawTraitementEventHandler(redplan_RawTraitement);
			readplan.Execute(ReadingTraitment);
			return _LotPlan;
		}

		void redplan_RawTraitement(SQLDirectReader Reader)
		{
			// The plan is built from the raw reader and the form's internal number, converted to a
			// string.
			_LotPlan = TLotPlan.CreateLotPlan(Convert.ToString(_No_Interne), Reader);
		}

		/// <summary>
		/// Vérif des données de l'entête
		/// </summary>
		/// <returns>True si en erreur</returns>
		private bool CheckDataEntete()
		{
			// Closes and clears the stored hotspots from the previous check so that old error
			// marks do not stay on screen. _VCtrlHotSpot2 is not touched here.
			if (_VCtrlHotSpot != null) _VCtrlHotSpot.Close();
			_VCtrlHotSpot = null;
			if (_VCtrlHotSpot3 != null) _VCtrlHotSpot3.Close();
			_VCtrlHotSpot3 = null;
			if (_VCtrlHotSpot4 != null) _VCtrlHotSpot4.Close();
			_VCtrlHotSpot4 = null;

			bool Erreur = false;
			// The date order is checked only when both dates are in use; an open start or end is
			// always accepted.
			if (avDateDeb.IsUsed && avDateFin.IsUsed)
			{
				if (avDateDeb.Date > avDateFin.Date)
				{
					VCtrlHotSpot Ctrl_sp = new VCtrlHotSpot(avDateDeb, 150994952);
					Erreur = true;
				}
			}

			// All three header checks run even after an error, so every faulty field gets marked.
			// Returns true if any check failed.
			if (avMultiMag1.GetArrayListMags().Count == 0)
			{
				_VCtrlHotSpot = new VCtrlHotSpot(avMultiMag1, 150994945);
				Erreur = true;
			}
			if (vLibelle.Text == "")
			{
				VCtrlHotSpot Ctrl_sp = new VCtrlHotSpot(vLibelle, 150994945);
				Erreur = true;
			}
			return Erreur;
		}

		/// <summary>
		/// Vérif des infos BDD
		/// </summary>
		/// <returns>True si en erreur</returns>
		private bool CheckData()
		{
			// Checks the header first, then only the tab that is currently selected; any failing
			// check sets the result to true.
			bool Erreur = CheckDataEntete();

			if (vTabSaisie.SelectedTab == vTabLotQ)
			{
				foreach (DonneeSaisieLot d in vSaisieLotQuantite.DicSaisieLot.Values)
				{
					// && binds tighter than ||, so a line fails if it has an article and no new
					// price, or no new price but a nonzero new quantity. Example: no article,
					// NewPv 0, NewQte 2 fails; no article, NewPv 0, NewQte 0 passes.
					if (d.No_Article != "" && d.NewPv == 0 || d.NewPv == 0 && d.NewQte != 0)
					{
						Erreur = true;
						_VCtrlHotSpot4 = new VCtrlHotSpot(vSaisieLotQuantite, 150995006);
						break;
					}
				}
				// An empty entry list is an error in its own right, even though the loop above
				// found nothing.
				if (vSaisieLotQuantite.DicSaisieLot.Count == 0)
				{
					Erreur = true;
					_VCtrlHotSpot4 = new VCtrlHotSpot(vSaisieLotQuantite, 150994945);
				}
			}
			if (vTabSaisie.SelectedTab == vTabModele)
			{
				foreach (DonneeSaisieLot d in vListeQuantiteLot.DicSaisieLot.Values)
				{
					if (d.No_Article != "" && d.NewPv == 0 || d.NewPv == 0 && d.NewQte != 0)
					{
						Erreur = true;
						_VCtrlHotSpot4 = new VCtrlHotSpot(vListeQuantiteLot, 150995006);
						break;
					}
				}
				if (vListeQuantiteLot.DicSaisieLot.Count == 0)
				{
					Erreur = true;
					_VCtrlHotSpot4 = new VCtrlHotSpot(vListeQuantiteLot, 150994945);
				}

				// Within each model, two size entries with the same size number (s[1]) are an
				// error. Entries that are null or shorter than two items are skipped, and the loop
				// keeps going after a duplicate.
				foreach (ModeleAddLot p in vListModeleLot.Liste)
				{
					Dictionary<string, bool> dic = new Dictionary<string, bool>();
					foreach (string[] s in p.GroupeTaillesSaisie.Values)
					{
						if (s == null || s.Length<2) continue;
						string no_libTail = s[1];
						if (dic.ContainsKey(no_libTail))
						{
							_VCtrlHotSpot3 = new VCtrlHotSpot(vListModeleLot, 150995005);
							Erreur = true;
						}
						else dic.Add(no_libTail, true);
					}
				}
				#region Vérif fiche critmod
				if (champModele1.avModele.Text == "")
				{
					VCtrlHotSpot Ctrl_sp = new VCtrlHotSpot(champModele1.avModele, 150994945);
					Erreur = true;
				}
				// A false result from CheckMustExist(true) counts as an error.
				if (!champModele1.avMarque.CheckMustExist(true)) Erreur = true;
				if (!avGrille.CheckMustExist(true)) Erreur = true;
				if (!champModele1.avEtiquette.CheckMustExist(true)) Erreur = true;
				if (!champModele1.avTaxes.CheckMustExist(true)) Erreur = true;
				if (!champModele1.avSaison.CheckMustExist(true)) Erreur = true;
				if (!champModele1.avCollection.CheckMustExist(true)) Erreur = true;
				// Category, level, label and subfamily fields are required only when the user's
				// setting for them is Toujours. Text is trimmed, so blank spaces count as empty.
				if (Parametre.CurrentUser.Params.Comportement.UCategorie1 == (int)PreParamsComportement.TypeUtilisation.Toujours)
				{
					if (champModele1.avCat1.Text.Trim() == "")
					{
						VCtrlHotSpot Ctrl_sp = new VCtrlHotSpot(champModele1.avCat1, 150994945);
						Erreur = true;
					}
				}
				if (Parametre.CurrentUser.Params.Comportement.UCategorie2 == (int)PreParamsComportement.TypeUtilisation.Toujours)
				{
					if (champModele1.avCat2.Text.Trim() == "")
					{
						VCtrlHotSpot Ctrl_sp = new VCtrlHotSpot(champModele1.avCat2, 150994945);
						Erreur = true;
					}
				}
				if (Parametre.CurrentUser.Params.Comportement.UCategorie3 == (int)PreParamsComportement.TypeUtilisation.Toujours)
				{
					if (champModele1.avCat3.Text.Trim() == "")
					{
						VCtrlHotSpot Ctrl_sp = new VCtrlHotSpot(champModele1.avCat3, 150994945);
						Erreur = true;
					}
				}
				if (Parametre.CurrentUser.Params.Comportement.UCategorie4 == (int)PreParamsComportement.TypeUtilisation.Toujours)
				{
					if (champModele1.avCat4.Text.Trim() == "")
					{
						VCtrlHotSpot Ctrl_sp = new VCtrlHotSpot(champModele1.avCat4, 150994945);
						Erreur = true;
					}
				}

				if (Parametre.CurrentUser.Params.Comportement.ULibModeles == (int)PreParamsComportement.TypeUtilisation.Toujours)
				{
					if (champModele1.vLibelleModele.Text.Trim() == "")
					{
						VCtrlHotSpot Ctrl_sp = new VCtrlHotSpot(champModele1.vLibelleModele, 150994945);
						Erreur = true;
					}
				}

				if (Parametre.CurrentUser.Params.Comportement.USous_Famille == (int)PreParamsComportement.TypeUtilisation.Toujours)
				{
					if (champModele1.avSousFamille.Text.Trim() == "")
					{
						VCtrlHotSpot Ctrl_sp = new VCtrlHotSpot(champModele1.avSousFamille, 150994945);
						Erreur = true;
					}
				}

				if (Parametre.CurrentUser.Params.Comportement.UNiveau1 == (int)PreParamsComportement.TypeUtilisation.Toujours)
				{
					if (champModele1.avNiveau1.Text.Trim() == "")
					{
						VCtrlHotSpot Ctrl_sp = new VCtrlHotSpot(champModele1.avNiveau1, 150994945);
						Erreur = true;
					}
				}

				if (Parametre.CurrentUser.Params.Comportement.UNiveau2 == (int)PreParamsComportement.TypeUtilisation.Toujours)
				{
					if (champModele1.avNiveau2.Text.Trim() == "")
					{
						VCtrlHotSpot Ctrl_sp = new VCtrlHotSpot(champModele1.avNiveau2, 150994945);
						Erreur = true;
					}
				}

				if (Parametre.CurrentUser.Params.Comportement.UNiveau3 == (int)PreParamsComportement.TypeUtilisation.Toujours)
				{
					if (champModele1.avNiveau3.Text.Trim() == "")
					{
						VCtrlHotSpot Ctrl_sp = new VCtrlHotSpot(champModele1.avNiveau3, 150994945);
						Erreur = true;
					}
				}

				if (Parametre.CurrentUser.Params.Comportement.UNiveau4 == (int)PreParamsComportement.TypeUtilisation.Toujours)
				{
					if (champModele1.avNiveau4.Text.Trim() == "")
					{
						VCtrlHotSpot Ctrl_sp = new VCtrlHotSpot(champModele1.avNiveau4, 150994945);
						Erreur = true;
					}
				}

				if (Parametre.CurrentUser.Params.Comportement.ULibCritere == (int)PreParamsComportement.TypeUtilisation.Toujours)
				{
					if (champModele1.vLibelleCritere.Text.Trim() == "")
					{
						VCtrlHotSpot Ctrl_sp = new VCtrlHotSpot(champModele1.vLibelleCritere, 150994945);
						Erreur = true;
					}
				}
				#endregion
			}
            // The Ensemble tab hands checking to saisiePormo1.CheckData, whose true result is
            // treated as an error here as well.
            if (vTabSaisie.SelectedTab == vTabEnsemble)
			{
                if (saisiePormo1.CheckData())
                {
                    Erreur = true;
                }
			}
			return Erreur;
		}
		#endregion

		#region variable globale
		/// <summary>
		/// pour savoir si le contenu de la page est modifiee
		/// </summary>
		private bool _Modif = false;
		/// <summary>
		/// pour savoir si le hotspot est actif
		/// </summary>
		private VCtrlHotSpot _VCtrlHotSpot = null;
		private VCtrlHotSpot _VCtrlHotSpot2 = null;
		private VCtrlHotSpot _VCtrlHotSpot3 = null;
		private VCtrlHotSpot _VCtrlHotSpot4 = null;
		/// <summary>
		/// _Compte is the current load number that _OnSort compares against; it is read under the
		/// _MutexCpt lock.
		/// </summary>
		private int _Compte = 0;
		private readonly object _MutexCpt = new object();

		// ClassWrite du lotPlan : TLotPlan
		private TLotPlan _LotPlan = null;
		private PEntMvts _EntMvts = new PEntMvts();
		private string _Entmulti = "";
		private Dictionary<string, PEntMvt> _DicEnt = new Dictionary<string, PEntMvt>();
		private string _No_Collection = "";
		private TGrille_Taille _GrilleGT = null;
		/// <summary>
		/// _IndexQte starts at -1, which is before any valid position in _ListQte.
		/// </summary>
		private List<int> _ListQte = new List<int>();
		private int _IndexQte = -1;
		#endregion

		#region Composants désignés

		/// <summary>
		/// Variable nécessaire au concepteur.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#endregion
	}
}
