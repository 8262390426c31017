/*
 * Lets a user edit an existing customer order in a dialog: adding products by model, size and
 * quantity or by barcode, removing lines, and choosing a carrier and shipping fee. Each lookup
 * runs as a Traitment. Its TraitmentProc loads data from the database, and its TraitmentComplete
 * updates controls only when Error is null. Model selection must finish before a size can be
 * added, because LoadTaillesPV fills the per-size price dictionary that AddQte later indexes by
 * size. All edits go through the shared _CdeClient instance. Valider stores the carrier and fee on
 * it and hands it to the owning PrepareCde form to record.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using ObnoTor;
using AvTextBox;
using Browse;
using DesignProgress;
using InfosReaders;
using Listes;
using LoadResources;
using LectureCodeBarres;
using static LectureCodeBarres.QueVeuxTu;
using LienSGBDM.UIs.Fields;
using sydaZo.GestionCdes;
using sydaZo.GestionFP;
using DalvaFen;
using static RepGestionBase.Replication.InstArticle;
using RepGestionSQL;
using SqlPhotosCollection;
using TemplateObjet;
using MelnoBex.Templates;
using MelnoBex;

namespace iCatalog.UserInterface
{
	/// <summary>
	/// Dialog whose list, price dictionary and buttons all revolve around the single CommandeClient
	/// passed to the constructor.
	/// </summary>
	public class ModifCde : VForm
	{
		#region Attributes

		/// <summary>
		/// Order being edited; the list is rebuilt from it, and additions, removals and the carrier
		/// and fee are written to it.
		/// </summary>
		private CommandeClient _CdeClient;
		/// <summary>
		/// Product of the model last loaded by LoadModele or by a barcode scan; Empty until then.
		/// </summary>
		private InfosProduit _InfosProdToAdd = InfosProduit.Empty;
		/// <summary>
		/// Size last chosen in the size field or read from a barcode; its NoLibTaille is the key
		/// used into the price dictionary.
		/// </summary>
		private InfosTaille _InfosTailleToAdd = InfosTaille.Empty;

		/// <summary>
		/// Per-size price arguments keyed by size number, rebuilt by LoadTaillesPV for the current
		/// model and consumed by AddQte.
		/// </summary>
		private Dictionary<string, DetailLigneCommandeClient.DetailCommandeClientArgs> _DictNoLibTailleDetCdeClientArgs =
			new Dictionary<string, DetailLigneCommandeClient.DetailCommandeClientArgs>();

		#endregion

		#region Constructors

		public ModifCde(CommandeClient cdeclient)
		{
			InitializeComponent();

			_CdeClient = cdeclient;
			// Seeds the shipping fee field with the amount already stored on the order.
			vNumericUpDownFdP.Value = _CdeClient.TotalFraisDePortTTC;

			// The list fills itself through DisplayBrowse whenever GeneListe is called.
			browseCde.ThreadStart = DisplayBrowse;
			AutoFormat.ForceFormat(bColCdePVUTTC, FormatHeaderType.SymboleMonnaies, "");
			AutoFormat.ForceFormat(bColCdeMontant, FormatHeaderType.SymboleMonnaies, "");

			// Stays disabled until RefreshValideButton finds at least one row and a carrier.
			vButtonValider.Enabled = false;
		}

		#endregion

		#region Methodes

		private void ModifCde_Shown(object sender, EventArgs e)
		{
			// Preselects the order's current carrier before the first list load.
			avRechFileTransporteur.Choix = _CdeClient.Transporteur.NoTransporteur;
			
			browseCde.GeneListe();
		}

		private void DisplayBrowse(ref BListViewItem Selected, BListViewItemCollection Items)
		{
			// Walks every detail of every order line; details with zero ordered quantity are
			// skipped, and negative ones are built but never added, so only positive quantities
			// show.
			foreach (LigneCommandeClient ligne in _CdeClient)
				foreach (DetailLigneCommandeClient detail_ligne in ligne)
				{
					if (detail_ligne.Qte_cde != 0)
					{
						BListViewItem row = new BListViewItem(browseCde.Columns.Count);
						// The detail object is kept on the row so Supprimer can read it back from
						// the selection.
						row.Tag = detail_ligne;

						int i = 0;
						// Column order here must match the AddRange order of the designer columns:
						// product, size, unit price, ordered, cancelled, shipped, amount.
						row.data[i++].donnee = ligne.Produit.ToString();
						row.data[i++].donnee = detail_ligne.Taille.Libelle;
						// Money cells carry the value paired with the store currency symbol for
						// the Monetaire-formatted columns.
						row.data[i++].donnee = new object[]{detail_ligne.Pvuttc, _CdeClient.SiteInternet.Magasin.Monnaie.Symbole};
						row.data[i++].donnee = detail_ligne.Qte_cde;
						row.data[i++].donnee = detail_ligne.Qte_annul;
						row.data[i++].donnee = detail_ligne.Qte_exp;
						// Amount excludes cancelled units, e.g. 3 ordered, 1 cancelled at 25.00
						// gives (3 - 1) * 25.00 = 50.00.
						row.data[i++].donnee = new object[]{(detail_ligne.Qte_cde - detail_ligne.Qte_annul) * detail_ligne.Pvuttc, _CdeClient.SiteInternet.Magasin.Monnaie.Symbole};

						if (detail_ligne.Qte_cde > 0)
							Items.Add(row);
					}
				}
		}


		/// <summary>
		/// On recherche le modèle choisit et on rempli les tailles
		/// </summary>
		private void avCritmod1_AvValidated(object sender, EventArgs e)
		{
			LoadModele();
		}

		/// <summary>
		/// On recherche le modèle choisit et on rempli les tailles
		/// </summary>
		private void avCritmod1_ApresSelectionParBouton(object source, BrowseEventDataArgs e)
		{
			LoadModele();
		}

		private void LoadModele()
		{
			try
			{
				// Size entry stays locked while the model's sizes and prices load, and is
				// re-enabled only on success.
				avRechFileTaille.Enabled = false;
				Traitment traitment = new Traitment();
				traitment.TraitmentProc += getLibTailles_TraitmentProc;
				traitment.TraitmentComplete += getLibTailles_TraitmentComplete;
				// The chosen model number travels to the proc through ContextData.
				traitment.ContextData = avCritmod1.Choix;
				traitment.BeginExecute(this);
			}
			catch (Exception ex)
			{
				logger.RensarenLogs.logs.AddError(ex);
			}
		}

		private void getLibTailles_TraitmentProc(Traitment Source, ProgressStats Stats)
		{
			// Loads the product for this site, then its size prices; both must succeed before the
			// size field is unlocked.
			this._InfosProdToAdd = InfosProduit.CreateFromNo(Source, LienSGBDM.SGBDM.ListeConnexions, _CdeClient.SiteInternet.NoSite, Convert.ToString(Source.ContextData));
			this.LoadTaillesPV(Source);
		}

		private void getLibTailles_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			if (Error == null)
			{
				// Shows the photos of the newly loaded model.
				diaporamaModele1.NoDiaporama = Convert.ToInt64(_InfosProdToAdd.NoSequencePhoto);
				avRechFileTaille.Enabled = true;
				avRechFileTaille.Focus();
				RefreshValideButton();
			}
		}

		private void RefreshValideButton()
		{
			// Validation needs a non-empty list and a non-empty carrier choice.
			Boolean enabled = browseCde.Items.Count > 0;
			enabled &= avRechFileTransporteur.Choix != null && avRechFileTransporteur.Choix != "";
			vButtonValider.Enabled = enabled;
		}

		private void LoadTaillesPV(Traitment Source)
		{
			// The two price subqueries differ only in the third argument to returnsolde, true for
			// the pvs column and false for pvp, both evaluated at the order date.
			string solde_g = "(SELECT returnsolde(a.no_article, '" + StringSQL.FormatSQLDate(_CdeClient.DateCde) + "' :: date, true, true, true, true, ''))";
			string solde_p = "(SELECT returnsolde(a.no_article, '" + StringSQL.FormatSQLDate(_CdeClient.DateCde) + "' :: date, false, true, true, true, ''))";
			System.Text.StringBuilder query = new System.Text.StringBuilder();
			// taxe1 and taxe2 are returned as multipliers (one plus the rate valid at the order
			// date), so a missing tax row yields 1.
			query.AppendFormat("SELECT a.no_libtaille as libtaille, a.pva AS pv, {0} AS pvs, {1} AS pvp, 1::numeric + COALESCE(tt1.taux, 0::numeric) AS taxe1, 1::numeric + COALESCE(tt2.taux, 0::numeric) AS taxe2, a.no_magasin, monmag.no_monnaies, c.pm ", solde_g, solde_p);

			query.Append("FROM article AS a ");
			query.Append("LEFT JOIN critmod c ON(c.no_critmod = a.no_critmod) ");
			query.Append("LEFT JOIN modele mod ON (mod.no_modele = c.no_modele) ");
			query.Append("LEFT JOIN magasin mag ON(mag.no_magasin = a.no_magasin) ");
			query.AppendFormat("LEFT JOIN magasin AS monmag ON(monmag.no_magasin = '{0}') ", _CdeClient.SiteInternet.Magasin.NoMagasin);
			query.Append("LEFT JOIN taxe t1 ON(t1.no_groupe_taxe = mod.no_groupe_taxe AND t1.no_pays = monmag.no_pays AND t1.ordre = 1)");
			query.Append("LEFT JOIN taxe t2 ON t2.no_groupe_taxe = mod.no_groupe_taxe AND t2.no_pays = monmag.no_pays AND t2.ordre = 10 ");
			query.AppendFormat("LEFT JOIN tauxtaxe tt1 ON(tt1.no_taxe = t1.no_taxe AND tt1.date_debut <= '{0}' AND tt1.date_fin > '{0}') ", StringSQL.FormatSQLDate(_CdeClient.DateCde));
			query.AppendFormat("LEFT JOIN tauxtaxe tt2 ON(tt2.no_taxe = t2.no_taxe AND tt2.date_debut <= '{0}' AND tt2.date_fin > '{0}') ", StringSQL.FormatSQLDate(_CdeClient.DateCde));
			query.AppendFormat("WHERE a.no_critmod = '{0}' ", _InfosProdToAdd.NoCritmod);
			// Sorting by store code distance puts the rows of the store closest in code to the
			// site's store first for each size.
			query.Append("ORDER BY abs(monmag.code_magasin - mag.code_magasin) ");

			List<string> listetaille = new List<string>();
			Boolean pm = false;
			string no_monnaies = "";
			SQLDirectReader reader = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, query.ToString());
			reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
				{
					// The dictionary is emptied before reading, so it only ever holds the sizes of
					// the current model.
					_DictNoLibTailleDetCdeClientArgs.Clear();
					while (SqlDataResult.DataReader.Read())
					{
						Reader.CancelCheck();
						string no_libtaille = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("libtaille"));
						string no_magasin = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("no_magasin"));
						// Only the first row per size is kept; with the ordering above, a row from
						// the site's own store (distance 0) wins over any other store.
						if (!_DictNoLibTailleDetCdeClientArgs.ContainsKey(no_libtaille))
						{
							// Sizes whose kept row comes from another store are queued for
							// GuessPrice; pm and no_monnaies are overwritten by each such row, so
							// the last one read is used for all of them.
							if (no_magasin != _CdeClient.SiteInternet.Magasin.NoMagasin)
							{
								listetaille.Add(no_libtaille);
								pm = SqlDataResult.DataReader.GetBoolean(SqlDataResult.DataReader.GetOrdinal("pm"));
								no_monnaies = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("no_monnaies"));
							}
							decimal pv = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("pv"));
							decimal pva = pv;
							decimal solde_g2 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("pvs"));
							decimal solde_p2 = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("pvp"));

							// Price choice: a nonzero pvs wins (Genereux), else a nonzero pvp
							// (Promo), else pv (Normal). Example: pv 50, pvs 0, pvp 40 gives a
							// sale price of 40 with Promo, and 50 kept as the normal price.
							StatutVte statut = StatutVte.Normal;
							if (solde_g2 != 0)
							{
								pva = solde_g2;
								statut = StatutVte.Genereux;
							}
							else if (solde_p2 != 0)
							{
								pva = solde_p2;
								statut = StatutVte.Promo;
							}

							_DictNoLibTailleDetCdeClientArgs.Add(no_libtaille, new DetailLigneCommandeClient.DetailCommandeClientArgs(
									pva,
									pv,
									SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxe1")),
									SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("taxe2")),
									DateTime.MinValue,
									statut
								)
							);
						}
					}
				};
			reader.Execute(Source, new object[0]);
			// For sizes taken from another store, GuessPrice's PVA replaces both the sale and the
			// normal price, while the status computed above is kept.
			foreach (string libtaille in listetaille)
			{
				GuessPrice prix = new GuessPrice();
				prix.FindPrice(Source, LienSGBDM.SGBDM.ListeConnexions, pm, _InfosProdToAdd.NoCritmod, _CdeClient.SiteInternet.Magasin.NoMagasin, libtaille, no_monnaies,  Parametre.CurrentUser.Params.Comportement.MonnaieDefaut, Parametre.CurrentUser.Params.Comportement.TailleDecimal);
				_DictNoLibTailleDetCdeClientArgs[libtaille].Pvuttc = prix.PVA;
				_DictNoLibTailleDetCdeClientArgs[libtaille].Pvuttc_normal = prix.PVA;
			}

			// Restricts the size search to the sizes just loaded, so a size without a dictionary
			// entry cannot be picked from the field.
			avRechFileTaille.SqlAddWhere = "no_libtaille IN (" + StringSQL.GenerationIN(_DictNoLibTailleDetCdeClientArgs.Keys) + ")";
			avRechFileTaille.SQLAddCondition = " AND " + avRechFileTaille.SqlAddWhere;
		}

		/// <summary>
		/// On recherche la taille choisit
		/// </summary>
		private void avRechFileTaille_ApresSelectionParBouton(object source, BrowseEventDataArgs e)
		{
			LoadLibTaille();
		}

		/// <summary>
		/// On recherche la taille choisit
		/// </summary>
		private void avRechFileTaille_AvValidated(object sender, EventArgs e)
		{
			LoadLibTaille();
		}

		private void LoadLibTaille()
		{
			try
			{
				Traitment traitment = new Traitment();
				traitment.TraitmentProc += getInfosTaille_TraitmentProc;
				traitment.TraitmentComplete += getInfosTaille_TraitmentComplete;
				traitment.ContextData = avRechFileTaille.Choix;
				traitment.BeginExecute(this);
			}
			catch (Exception ex)
			{
				logger.RensarenLogs.logs.AddError(ex);
			}
		}

		private void getInfosTaille_TraitmentProc(Traitment Source, ProgressStats Stats)
		{
			// Only the size itself is loaded here; its price comes from the dictionary filled
			// during model loading.
			_InfosTailleToAdd = InfosTaille.CreateFromNo(Source, LienSGBDM.SGBDM.ListeConnexions, Convert.ToString(Source.ContextData));
		}

		private void getInfosTaille_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			if (Error == null)
			{
				// Quantity entry opens once a size is known; validating it adds the line.
				vNumericUpDownQte.Enabled = true;
				vNumericUpDownQte.Focus();
			}
		}

		private bool CheckData()
		{
			// All three checks run even after a failure, so every invalid field gets its own
			// marker.
			bool valide = true;

			if (vNumericUpDownQte.Value <= 0)
			{
				new VCtrlHotSpot(vNumericUpDownQte, (int)StockMsg.ArticleErrNegatif);
				valide = false;
			}

			if (!avRechFileTaille.CheckMustExist(true))
				valide = false;

			if (!avCritmod1.CheckMustExist(true))
				valide = false;

			return valide;
		}

		private void ReInitFields()
		{
			// Clears model and size and relocks size and quantity, forcing the next addition to go
			// through model, then size, then quantity again.
			avCritmod1.ResetObject();
			avRechFileTaille.ResetObject();

			avRechFileTaille.Enabled = false;
			vNumericUpDownQte.Value = 1;
			vNumericUpDownQte.Enabled = false;
		}

		private void vNumericUpDownQte_Validated(object sender, EventArgs e)
		{
			if (CheckData())
			{
				// Adds the typed quantity with the price arguments of the chosen size; the indexer
				// throws if that size was not loaded for the current model.
				_CdeClient.AddQte(_InfosProdToAdd, _InfosTailleToAdd, Convert.ToInt32(vNumericUpDownQte.Value), _DictNoLibTailleDetCdeClientArgs[_InfosTailleToAdd.NoLibTaille]);
				this.browseCde.GeneListe();
				this.RefreshValideButton();
				this.ReInitFields();

				avCritmod1.Focus();
			}
		}

		private void controlCode1_EvRechercheTerminee(object sender, EventArgsSelect e)
		{
			// The barcode result supplies both model and size, passed as a two-element array read
			// back by index in the proc.
			RetourArticle retourArticle = (RetourArticle)e.Parametre;
			string[] contexte = new string[]{retourArticle.No_CritMod, retourArticle.No_LibTaille};
			try
			{
				Traitment traitment = new Traitment();
				traitment.TraitmentProc += getInfosApresCB_TraitmentProc;
				traitment.TraitmentComplete += getInfosApresCB_TraitmentComplete;
				traitment.ContextData = contexte;
				traitment.BeginExecute(this);
			}
			catch (Exception ex)
			{
				logger.RensarenLogs.logs.AddError(ex);
			}
		}

		private void getInfosApresCB_TraitmentProc(Traitment Source, ProgressStats Stats)
		{
			string[] contexte = (string[])Source.ContextData;
			
			// Loads product, size and size prices in one pass, so no manual selection is needed
			// after a scan.
			this._InfosProdToAdd = InfosProduit.CreateFromNo(Source, LienSGBDM.SGBDM.ListeConnexions, _CdeClient.SiteInternet.NoSite, contexte[0]);
			this._InfosTailleToAdd = InfosTaille.CreateFromNo(Source, LienSGBDM.SGBDM.ListeConnexions, contexte[1]);
			
			this.LoadTaillesPV(Source);
		}

		private void getInfosApresCB_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			if (Error != null)
				return;

			// A scan always adds exactly one unit.
			_CdeClient.AddQte(_InfosProdToAdd, _InfosTailleToAdd, 1, _DictNoLibTailleDetCdeClientArgs[_InfosTailleToAdd.NoLibTaille]);
			ReInitFields();
			this.browseCde.GeneListe();
			controlCode1.Focus();
		}

		private void vButtonSupprimer_Click(object sender, EventArgs e)
		{
			if (browseCde.SelectValide())
			{
				DetailLigneCommandeClient detailcdeclient = (DetailLigneCommandeClient)browseCde.Items[browseCde.Selected].Tag;

				LigneCommandeClient cdeclient = detailcdeclient.LigneCdeClient;
				// Rebuilt arguments reuse the detail's own prices and taxes but always carry the
				// Normal status.
				DetailLigneCommandeClient.DetailCommandeClientArgs details = new DetailLigneCommandeClient.DetailCommandeClientArgs(detailcdeclient.Pvuttc, detailcdeclient.PvuttcNormal, detailcdeclient.Taxe1, detailcdeclient.Taxe2, detailcdeclient.Date_Pre, StatutVte.Normal);
				
				// A detail with an empty NoDetail is removed by adding its negated ordered
				// quantity (3 ordered adds -3); otherwise its remaining quantity is cancelled
				// through Annulation.
				if (detailcdeclient.NoDetail == "")
					_CdeClient.AddQte(cdeclient.Produit, detailcdeclient.Taille, -detailcdeclient.Qte_cde, details);
				else
					_CdeClient.Annulation(cdeclient.Produit.NoCritmod, detailcdeclient.Taille.NoLibTaille, detailcdeclient.Qte_restante);

				browseCde.GeneListeNonThread();
				this.RefreshValideButton();
				controlCode1.Focus();
			}
		}

		private void vButtonValider_Click(object sender, EventArgs e)
		{
			try
			{
				// Control values are read here, before the Traitment starts, and the proc uses
				// these captured copies.
				string no_transporteur = avRechFileTransporteur.Choix;
				decimal totalfdp = vNumericUpDownFdP.Value;

				Traitment traitment = new Traitment();
				traitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
				{
					_CdeClient.Transporteur = InfosTransporteur.CreateFromNo(Source, LienSGBDM.SGBDM.ListeConnexions, no_transporteur);
					_CdeClient.TotalFraisDePortTTC = totalfdp;

					// The dialog must be shown with a PrepareCde as Owner; that form records the
					// updated order.
					PrepareCde parent = (PrepareCde)this.Owner;
					parent.RecordCommande(Source);
				};
				traitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
				{
					if (Error == null)
					{
						// The dialog closes with OK only after recording succeeded; on error it
						// stays open.
						DialogResult = DialogResult.OK;
						this.Close();
					}
				};
				traitment.BeginExecute(this);
			}
			catch (Exception ex)
			{
				logger.RensarenLogs.logs.AddError(ex);
			}
		}

		private void vButtonAnnuler_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void CalculFP()
		{
			string noTransporteur = avRechFileTransporteur.Choix;
			// With no carrier, the fee is reset to 0 without querying.
			if (noTransporteur != null && noTransporteur != "")
			{
				Traitment traitment = new Traitment();
				decimal port = 0;
				traitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
				{
					// These exceptions become the Error of TraitmentComplete, which then leaves
					// the fee unchanged.
					if (_CdeClient.AdresseLivraison.NoAdresse == "")
						throw new Exception(LoadPack.Translate("Vous devez choisir une adresse de livraison pour cette commande avant de calculer les frais de port !"));

					if (_CdeClient.AdresseLivraison.Pays.NoPays == "")
						throw new Exception(LoadPack.Translate("Impossible de trouver le pays pour l'adresse de livraison choisie !"));

					// The rate grid depends on the carrier and the delivery country.
					FraisDePort fp = FraisDePort.LoadFromBase(Source, LienSGBDM.SGBDM.ListeConnexions, noTransporteur, _CdeClient.AdresseLivraison.Pays.NoPays);
					fp.CalculFrais(_CdeClient);
					port = fp.CalculFrais(_CdeClient);
				};
				traitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref Boolean ExceptionHandled)
				{
					if (Error == null) vNumericUpDownFdP.Value = Convert.ToDecimal(port);
					// Runs whether or not the calculation failed.
					this.RefreshValideButton();
				};
				traitment.BeginExecute(this);
			}
			else
				vNumericUpDownFdP.Value = 0;
		}

		private void vButtonCalculFP_Click(object sender, EventArgs e)
		{
			this.CalculFP();
		}

		private void avRechFileTransporteur_DataValidated(object sender, EventArgs e)
		{
			// DataValidated both enables the calculate button and recalculates the fee for the new
			// carrier.
			vButtonCalculFP.Enabled = avRechFileTransporteur.Choix != "";
			if (vButtonCalculFP.Enabled)
				this.CalculFP();
			this.RefreshValideButton();
		}

		private void browseCde_SelectedIndexChanged(object sender, EventArgs e)
		{
			// Deletion is allowed only while a valid row is selected.
			if (browseCde.SelectValide())
				vButtonSupprimer.Enabled = true;
			else
				vButtonSupprimer.Enabled = false;
		}

		private void avRechFileTransporteur_Validated(object sender, EventArgs e)
		{
			// Plain Validated only updates the button states without recalculating.
			vButtonCalculFP.Enabled = avRechFileTransporteur.Choix != "";
			this.RefreshValideButton();
		}
		#endregion

		#region Windows Form Designer generated code

		private System.ComponentModel.IContainer components = null;
		private MelnoBex.Templates.VButtonTemplate vButtonAnnuler;
		private MelnoBex.Templates.VButtonTemplate vButtonValider;
		private MelnoBex.VGroupBox vGroupBoxProduitsCde;
		private Listes.ListeAvecBouton browseCde;
		private Browse.BrowseColumnHeader bColCdeCritmod;
		private Browse.BrowseColumnHeader bColCdeQteCde;
		private Browse.BrowseColumnHeader bColCdeQteExp;
		private Browse.BrowseColumnHeader bColCdeTaille;
		private MelnoBex.Templates.VButtonTemplate vButtonSupprimer;
		private MelnoBex.VLabel vLabelCB;
		private MelnoBex.VLabel vLabelModele;
		private MelnoBex.VLabel vLabelTaille;
		private MelnoBex.VLabel vLabelQte;
		private MelnoBex.VNumericUpDown vNumericUpDownQte;
		private AvTextBox.AvCritmod avCritmod1;
		private LectureCodeBarres.ControlCode controlCode1;
		private AvTextBox.AvRechFile avRechFileTaille;
		private MelnoBex.VGroupBox vGroupBoxAddCrit;
		private LienSGBDM.UIs.FileSchema fileCode;
		private Listes.BColumnHeader bColCdePVUTTC;
		private Listes.BColumnHeader bColCdeMontant;
		private MelnoBex.VLabel vLabel1;
		private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownFdP;
		private MelnoBex.VButton vButtonCalculFP;
		private SqlPhotosCollection.MiniPhoto.DiaporamaModele diaporamaModele1;
		private AvTextBox.AvRechFile avRechFileTransporteur;
		private MelnoBex.VGroupBox vGroupBox1;
		private MelnoBex.VLabel vLabel2;
		private Listes.BColumnHeader bColCdeQteAnnul;
		private LienSGBDM.UIs.FileSchema filesi_det_fports;

		/// <summary>
		/// Disposes the designer-created components before the base form's own cleanup.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Designer layout; also attaches every event handler used above, including Shown, which
		/// triggers the first list load.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModifCde));
			this.vButtonAnnuler = new MelnoBex.Templates.VButtonTemplate();
			this.vButtonValider = new MelnoBex.Templates.VButtonTemplate();
			this.vGroupBoxProduitsCde = new MelnoBex.VGroupBox();
			this.vButtonSupprimer = new MelnoBex.Templates.VButtonTemplate();
			this.controlCode1 = new LectureCodeBarres.ControlCode();
			this.fileCode = new LienSGBDM.UIs.FileSchema(this.components);
			this.vLabelCB = new MelnoBex.VLabel();
			this.browseCde = new Listes.ListeAvecBouton();
			this.bColCdeCritmod = new Browse.BrowseColumnHeader();
			this.bColCdeTaille = new Browse.BrowseColumnHeader();
			this.bColCdePVUTTC = new Listes.BColumnHeader();
			this.bColCdeQteCde = new Browse.BrowseColumnHeader();
			this.bColCdeQteAnnul = new Listes.BColumnHeader();
			this.bColCdeQteExp = new Browse.BrowseColumnHeader();
			this.bColCdeMontant = new Listes.BColumnHeader();
			this.vLabelModele = new MelnoBex.VLabel();
			this.vLabelTaille = new MelnoBex.VLabel();
			this.vLabelQte = new MelnoBex.VLabel();
			this.vNumericUpDownQte = new MelnoBex.VNumericUpDown();
			this.avCritmod1 = new AvTextBox.AvCritmod();
			this.avRechFileTaille = new AvTextBox.AvRechFile();
			this.vGroupBoxAddCrit = new MelnoBex.VGroupBox();
			this.diaporamaModele1 = new SqlPhotosCollection.MiniPhoto.DiaporamaModele();
			this.vLabel1 = new MelnoBex.VLabel();
			this.vNumericUpDownFdP = new LienSGBDM.UIs.SchemaNumericUpDown();
			this.filesi_det_fports = new LienSGBDM.UIs.FileSchema(this.components);
			this.vButtonCalculFP = new MelnoBex.VButton();
			this.avRechFileTransporteur = new AvTextBox.AvRechFile();
			this.vGroupBox1 = new MelnoBex.VGroupBox();
			this.vLabel2 = new MelnoBex.VLabel();
			this.vGroupBoxProduitsCde.SuspendLayout();
			this.vGroupBoxAddCrit.SuspendLayout();
			this.vGroupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// vButtonAnnuler
			// 
			this.vButtonAnnuler.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonAnnuler.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Cancel;
			this.vButtonAnnuler.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.vButtonAnnuler.IconSize = 32;
			this.vButtonAnnuler.Image = null;
			this.vButtonAnnuler.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonAnnuler.ImageFromIconPack = "Annuler";
			this.vButtonAnnuler.Location = new System.Drawing.Point(385, 401);
			this.vButtonAnnuler.MultiLineLabel = true;
			this.vButtonAnnuler.Name = "vButtonAnnuler";
			this.vButtonAnnuler.Size = new System.Drawing.Size(75, 23);
			this.vButtonAnnuler.TabIndex = 4;
			this.vButtonAnnuler.Text = "&Annuler";
			this.vToolTip.SetToolTip(this.vButtonAnnuler, "Annule la modification des données et revient aux valeurs précédentes");
			this.vButtonAnnuler.UseVisualStyleBackColor = true;
			this.vButtonAnnuler.Click += new System.EventHandler(this.vButtonAnnuler_Click);
			// 
			// vButtonValider
			// 
			this.vButtonValider.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonValider.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.OK;
			this.vButtonValider.DialogResult = System.Windows.Forms.DialogResult.None;
			this.vButtonValider.IconSize = 32;
			this.vButtonValider.Image = null;
			this.vButtonValider.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonValider.ImageFromIconPack = "Ok";
			this.vButtonValider.Location = new System.Drawing.Point(304, 401);
			this.vButtonValider.MultiLineLabel = true;
			this.vButtonValider.Name = "vButtonValider";
			this.vButtonValider.Size = new System.Drawing.Size(75, 23);
			this.vButtonValider.TabIndex = 3;
			this.vButtonValider.Text = "&Valider";
			this.vToolTip.SetToolTip(this.vButtonValider, "Valide les modifications et ferme la fenêtre");
			this.vButtonValider.UseVisualStyleBackColor = true;
			this.vButtonValider.Click += new System.EventHandler(this.vButtonValider_Click);
			// 
			// vGroupBoxProduitsCde
			// 
			this.vGroupBoxProduitsCde.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBoxProduitsCde.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBoxProduitsCde.Controls.Add(this.vButtonSupprimer);
			this.vGroupBoxProduitsCde.Controls.Add(this.controlCode1);
			this.vGroupBoxProduitsCde.Controls.Add(this.vLabelCB);
			this.vGroupBoxProduitsCde.Controls.Add(this.browseCde);
			this.vGroupBoxProduitsCde.Location = new System.Drawing.Point(12, 123);
			this.vGroupBoxProduitsCde.Name = "vGroupBoxProduitsCde";
			this.vGroupBoxProduitsCde.Size = new System.Drawing.Size(448, 199);
			this.vGroupBoxProduitsCde.TabIndex = 1;
			this.vGroupBoxProduitsCde.TabStop = false;
			this.vGroupBoxProduitsCde.Text = "Produits de la commande client";
			this.vToolTip.SetToolTip(this.vGroupBoxProduitsCde, "");
			// 
			// vButtonSupprimer
			// 
			this.vButtonSupprimer.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.vButtonSupprimer.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Delete;
			this.vButtonSupprimer.Enabled = false;
			this.vButtonSupprimer.IconSize = 32;
			this.vButtonSupprimer.Image = null;
			this.vButtonSupprimer.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonSupprimer.ImageFromIconPack = "Supprimer";
			this.vButtonSupprimer.Location = new System.Drawing.Point(6, 170);
			this.vButtonSupprimer.MultiLineLabel = true;
			this.vButtonSupprimer.Name = "vButtonSupprimer";
			this.vButtonSupprimer.Size = new System.Drawing.Size(83, 23);
			this.vButtonSupprimer.TabIndex = 3;
			this.vButtonSupprimer.Text = "&Supprimer";
			this.vToolTip.SetToolTip(this.vButtonSupprimer, "Supprime l'enregistrement actuellement sélectionné");
			this.vButtonSupprimer.UseVisualStyleBackColor = true;
			this.vButtonSupprimer.Click += new System.EventHandler(this.vButtonSupprimer_Click);
			// 
			// controlCode1
			// 
			this.controlCode1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.controlCode1.Champs = "code";
			this.controlCode1.FileSchema = this.fileCode;
			this.controlCode1.ForceColor = false;
			this.controlCode1.KeepDisplay = false;
			this.controlCode1.Location = new System.Drawing.Point(291, 170);
			this.controlCode1.Name = "controlCode1";
			this.controlCode1.Size = new System.Drawing.Size(151, 20);
			this.controlCode1.TabIndex = 1;
			this.vToolTip.SetToolTip(this.controlCode1, "");
			this.controlCode1.TypeRecherche = LectureCodeBarres.TypeRecherche.Article;
			this.controlCode1.EvRechercheTerminee += new System.EventHandler<LectureCodeBarres.EventArgsSelect>(this.controlCode1_EvRechercheTerminee);
			// 
			// fileCode
			// 
			this.fileCode.Table = "code";
			// 
			// vLabelCB
			// 
			this.vLabelCB.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vLabelCB.AutoSize = true;
			this.vLabelCB.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelCB.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelCB.Location = new System.Drawing.Point(221, 173);
			this.vLabelCB.Name = "vLabelCB";
			this.vLabelCB.Size = new System.Drawing.Size(64, 13);
			this.vLabelCB.TabIndex = 0;
			this.vLabelCB.Text = "Code &barres";
			this.vToolTip.SetToolTip(this.vLabelCB, "");
			// 
			// browseCde
			// 
			this.browseCde.ActiveLecture = false;
			this.browseCde.AllowDrop = true;
			this.browseCde.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.browseCde.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.browseCde.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.browseCde.BCreer = null;
			this.browseCde.BModifier = null;
			this.browseCde.BSelect = null;
			this.browseCde.BSupprimer = null;
			this.browseCde.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.browseCde.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.browseCde.ColorGrille = System.Drawing.Color.LightGray;
			this.browseCde.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(237)))), ((int)(((byte)(245)))));
			this.browseCde.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.browseCde.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(203)))), ((int)(((byte)(231)))));
			this.browseCde.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.browseCde.Columns.AddRange(new Listes.BColumnHeader[] {
				this.bColCdeCritmod,
				this.bColCdeTaille,
				this.bColCdePVUTTC,
				this.bColCdeQteCde,
				this.bColCdeQteAnnul,
				this.bColCdeQteExp,
				this.bColCdeMontant});
			this.browseCde.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browseCde.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browseCde.Location = new System.Drawing.Point(6, 19);
			this.browseCde.Name = "browseCde";
			this.browseCde.SelectNiveauTree = 0;
			this.browseCde.Size = new System.Drawing.Size(436, 145);
			this.browseCde.TabIndex = 2;
			this.browseCde.TailleHeader = 20;
			this.browseCde.Tailleligne = 18;
			this.browseCde.TailleSupHeader = 20;
			this.browseCde.Text = "browse1";
			this.vToolTip.SetToolTip(this.browseCde, "");
			this.browseCde.TreeColumn = null;
			this.browseCde.TypeFormSaisie = "";
			this.browseCde.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browseCde_SelectedIndexChanged);
			// 
			// bColCdeCritmod
			// 
			this.bColCdeCritmod.ChampSQL = "mod.code_modele";
			this.bColCdeCritmod.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeCritmod.ColForeColor = System.Drawing.Color.Black;
			this.bColCdeCritmod.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeCritmod.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColCdeCritmod.IconPackImg = null;
			this.bColCdeCritmod.ListView = this.browseCde;
			this.bColCdeCritmod.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColCdeCritmod.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeCritmod.Text = "Produit";
			this.bColCdeCritmod.Width = 120;
			// 
			// bColCdeTaille
			// 
			this.bColCdeTaille.ChampSQL = "taille.libelle";
			this.bColCdeTaille.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeTaille.ColForeColor = System.Drawing.Color.Black;
			this.bColCdeTaille.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeTaille.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColCdeTaille.FormatChamp = Listes.ColumnCasing.Upper;
			this.bColCdeTaille.IconPackImg = null;
			this.bColCdeTaille.ListView = this.browseCde;
			this.bColCdeTaille.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColCdeTaille.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeTaille.Text = "Taille";
			this.bColCdeTaille.Width = 70;
			// 
			// bColCdePVUTTC
			// 
			this.bColCdePVUTTC.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bColCdePVUTTC.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdePVUTTC.ColForeColor = System.Drawing.Color.Black;
			this.bColCdePVUTTC.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdePVUTTC.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColCdePVUTTC.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.bColCdePVUTTC.IconPackImg = null;
			this.bColCdePVUTTC.ListView = this.browseCde;
			this.bColCdePVUTTC.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColCdePVUTTC.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdePVUTTC.Text = "PVUTTC";
			this.bColCdePVUTTC.Width = 90;
			// 
			// bColCdeQteCde
			// 
			this.bColCdeQteCde.ChampSQL = "det.qte_cde";
			this.bColCdeQteCde.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeQteCde.ColForeColor = System.Drawing.Color.Black;
			this.bColCdeQteCde.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeQteCde.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColCdeQteCde.FormatChamp = Listes.ColumnCasing.Entier;
			this.bColCdeQteCde.IconPackImg = null;
			this.bColCdeQteCde.ListView = this.browseCde;
			this.bColCdeQteCde.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColCdeQteCde.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeQteCde.Text = "Qté. commandée";
			this.bColCdeQteCde.Width = 70;
			// 
			// bColCdeQteAnnul
			// 
			this.bColCdeQteAnnul.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeQteAnnul.ColForeColor = System.Drawing.Color.Black;
			this.bColCdeQteAnnul.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeQteAnnul.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColCdeQteAnnul.FormatChamp = Listes.ColumnCasing.Entier;
			this.bColCdeQteAnnul.IconPackImg = null;
			this.bColCdeQteAnnul.ListView = this.browseCde;
			this.bColCdeQteAnnul.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColCdeQteAnnul.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeQteAnnul.Text = "Qté. Annulées";
			this.bColCdeQteAnnul.Width = 70;
			// 
			// bColCdeQteExp
			// 
			this.bColCdeQteExp.ChampSQL = "det.qte_exp";
			this.bColCdeQteExp.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeQteExp.ColForeColor = System.Drawing.Color.Black;
			this.bColCdeQteExp.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeQteExp.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColCdeQteExp.FormatChamp = Listes.ColumnCasing.Entier;
			this.bColCdeQteExp.IconPackImg = null;
			this.bColCdeQteExp.ListView = this.browseCde;
			this.bColCdeQteExp.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColCdeQteExp.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeQteExp.Text = "Qté. expédiée";
			this.bColCdeQteExp.Width = 70;
			// 
			// bColCdeMontant
			// 
			this.bColCdeMontant.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
			this.bColCdeMontant.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeMontant.ColForeColor = System.Drawing.Color.Black;
			this.bColCdeMontant.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeMontant.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColCdeMontant.FormatChamp = Listes.ColumnCasing.Monetaire;
			this.bColCdeMontant.IconPackImg = null;
			this.bColCdeMontant.ListView = this.browseCde;
			this.bColCdeMontant.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColCdeMontant.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColCdeMontant.Text = "Montant TTC";
			this.bColCdeMontant.Width = 90;
			// 
			// vLabelModele
			// 
			this.vLabelModele.AutoSize = true;
			this.vLabelModele.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelModele.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelModele.Location = new System.Drawing.Point(10, 23);
			this.vLabelModele.Name = "vLabelModele";
			this.vLabelModele.Size = new System.Drawing.Size(42, 13);
			this.vLabelModele.TabIndex = 0;
			this.vLabelModele.Text = "&Modèle";
			this.vToolTip.SetToolTip(this.vLabelModele, "");
			// 
			// vLabelTaille
			// 
			this.vLabelTaille.AutoSize = true;
			this.vLabelTaille.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelTaille.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelTaille.Location = new System.Drawing.Point(10, 51);
			this.vLabelTaille.Name = "vLabelTaille";
			this.vLabelTaille.Size = new System.Drawing.Size(32, 13);
			this.vLabelTaille.TabIndex = 2;
			this.vLabelTaille.Text = "&Taille";
			this.vToolTip.SetToolTip(this.vLabelTaille, "");
			// 
			// vLabelQte
			// 
			this.vLabelQte.AutoSize = true;
			this.vLabelQte.BackColor = System.Drawing.SystemColors.Control;
			this.vLabelQte.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabelQte.Location = new System.Drawing.Point(10, 77);
			this.vLabelQte.Name = "vLabelQte";
			this.vLabelQte.Size = new System.Drawing.Size(47, 13);
			this.vLabelQte.TabIndex = 4;
			this.vLabelQte.Text = "&Quantité";
			this.vToolTip.SetToolTip(this.vLabelQte, "");
			// 
			// vNumericUpDownQte
			// 
			this.vNumericUpDownQte.BackColor = System.Drawing.SystemColors.Window;
			this.vNumericUpDownQte.Enabled = false;
			this.vNumericUpDownQte.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vNumericUpDownQte.Location = new System.Drawing.Point(67, 73);
			this.vNumericUpDownQte.Name = "vNumericUpDownQte";
			this.vNumericUpDownQte.Size = new System.Drawing.Size(76, 21);
			this.vNumericUpDownQte.TabIndex = 5;
			this.vToolTip.SetToolTip(this.vNumericUpDownQte, "");
			this.vNumericUpDownQte.Value = new decimal(new int[] {
				1,
				0,
				0,
				0});
			this.vNumericUpDownQte.Validated += new System.EventHandler(this.vNumericUpDownQte_Validated);
			// 
			// avCritmod1
			// 
			this.avCritmod1.BackColor = System.Drawing.SystemColors.Control;
			this.avCritmod1.BaseModifier = "";
			this.avCritmod1.FormSize = new System.Drawing.Size(500, 300);
			this.avCritmod1.IgnoreRef = "";
			this.avCritmod1.Location = new System.Drawing.Point(67, 19);
			this.avCritmod1.Name = "avCritmod1";
			this.avCritmod1.PreActiveRechereche = false;
			this.avCritmod1.PremierMembre = true;
			this.avCritmod1.RefInterne = "c.no_critmod";
			this.avCritmod1.Size = new System.Drawing.Size(149, 21);
			this.avCritmod1.SqlAddTable = "_view_critere As _v";
			this.avCritmod1.SqlChampDeReference = "no_critmod";
			this.avCritmod1.TabIndex = 1;
			this.avCritmod1.Table = resources.GetString("avCritmod1.Table");
			this.avCritmod1.Titre = "Sélection d'un modèle et de ses critères";
			this.vToolTip.SetToolTip(this.avCritmod1, "");
			this.avCritmod1.ApresSelectionParBouton += new global::Templates.ManagingParent.SelectEventHandler(this.avCritmod1_ApresSelectionParBouton);
			this.avCritmod1.AvValidated += new System.EventHandler(this.avCritmod1_AvValidated);
			// 
			// avRechFileTaille
			// 
			this.avRechFileTaille.BackColor = System.Drawing.SystemColors.Control;
			this.avRechFileTaille.Enabled = false;
			this.avRechFileTaille.FormSize = new System.Drawing.Size(0, 0);
			this.avRechFileTaille.IgnoreRef = "";
			this.avRechFileTaille.Location = new System.Drawing.Point(67, 46);
			this.avRechFileTaille.Name = "avRechFileTaille";
			this.avRechFileTaille.PreActiveRechereche = false;
			this.avRechFileTaille.Size = new System.Drawing.Size(149, 21);
			this.avRechFileTaille.SqlAddOrder = "ordre";
			this.avRechFileTaille.SqlAddTable = "libtaille";
			this.avRechFileTaille.SqlChampDeReference = "no_libtaille";
			this.avRechFileTaille.TabIndex = 3;
			this.avRechFileTaille.TableToUse = AvTextBox.AvRechFile.table.LibTaille;
			this.avRechFileTaille.Titre = "";
			this.vToolTip.SetToolTip(this.avRechFileTaille, "");
			this.avRechFileTaille.ApresSelectionParBouton += new global::Templates.ManagingParent.SelectEventHandler(this.avRechFileTaille_ApresSelectionParBouton);
			this.avRechFileTaille.AvValidated += new System.EventHandler(this.avRechFileTaille_AvValidated);
			// 
			// vGroupBoxAddCrit
			// 
			this.vGroupBoxAddCrit.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBoxAddCrit.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBoxAddCrit.Controls.Add(this.diaporamaModele1);
			this.vGroupBoxAddCrit.Controls.Add(this.avCritmod1);
			this.vGroupBoxAddCrit.Controls.Add(this.avRechFileTaille);
			this.vGroupBoxAddCrit.Controls.Add(this.vLabelModele);
			this.vGroupBoxAddCrit.Controls.Add(this.vLabelTaille);
			this.vGroupBoxAddCrit.Controls.Add(this.vLabelQte);
			this.vGroupBoxAddCrit.Controls.Add(this.vNumericUpDownQte);
			this.vGroupBoxAddCrit.Location = new System.Drawing.Point(12, 12);
			this.vGroupBoxAddCrit.Name = "vGroupBoxAddCrit";
			this.vGroupBoxAddCrit.Size = new System.Drawing.Size(448, 105);
			this.vGroupBoxAddCrit.TabIndex = 0;
			this.vGroupBoxAddCrit.TabStop = false;
			this.vGroupBoxAddCrit.Text = "Ajout d'un nouveau produit";
			this.vToolTip.SetToolTip(this.vGroupBoxAddCrit, "");
			// 
			// diaporamaModele1
			// 
			this.diaporamaModele1.AllowDrop = true;
			this.diaporamaModele1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
				| System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.diaporamaModele1.BackColor = System.Drawing.SystemColors.Window;
			this.diaporamaModele1.Location = new System.Drawing.Point(234, 19);
			this.diaporamaModele1.Modifiable = SqlPhotosCollection.DiaporamaModifiableState.Never;
			this.diaporamaModele1.Name = "diaporamaModele1";
			this.diaporamaModele1.OnePictureOnly = false;
			this.diaporamaModele1.PhotosSizeMax = 0;
			this.diaporamaModele1.Size = new System.Drawing.Size(196, 71);
			this.diaporamaModele1.SlideTime = 2000;
			this.diaporamaModele1.TabIndex = 6;
			this.diaporamaModele1.TitleDiaporamaByDefault = "Diaporama";
			this.vToolTip.SetToolTip(this.diaporamaModele1, "");
			// 
			// vLabel1
			// 
			this.vLabel1.AutoSize = true;
			this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel1.Location = new System.Drawing.Point(6, 19);
			this.vLabel1.Name = "vLabel1";
			this.vLabel1.Size = new System.Drawing.Size(73, 13);
			this.vLabel1.TabIndex = 0;
			this.vLabel1.Text = "Transporteur :";
			this.vToolTip.SetToolTip(this.vLabel1, "");
			// 
			// vNumericUpDownFdP
			// 
			this.vNumericUpDownFdP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vNumericUpDownFdP.BackColor = System.Drawing.SystemColors.Window;
			this.vNumericUpDownFdP.Champs = "montantfrais";
			this.vNumericUpDownFdP.FileSchema = this.filesi_det_fports;
			this.vNumericUpDownFdP.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vNumericUpDownFdP.Location = new System.Drawing.Point(270, 36);
			this.vNumericUpDownFdP.Name = "vNumericUpDownFdP";
			this.vNumericUpDownFdP.Size = new System.Drawing.Size(87, 20);
			this.vNumericUpDownFdP.TabIndex = 3;
			this.vNumericUpDownFdP.TextAlign = System.Windows.Forms.HorizontalAlignment.Center;
			this.vToolTip.SetToolTip(this.vNumericUpDownFdP, "");
			// 
			// filesi_det_fports
			// 
			this.filesi_det_fports.Table = "si_det_fports";
			// 
			// vButtonCalculFP
			// 
			this.vButtonCalculFP.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonCalculFP.Enabled = false;
			this.vButtonCalculFP.IconSize = 32;
			this.vButtonCalculFP.ImageFromIconPack = null;
			this.vButtonCalculFP.Location = new System.Drawing.Point(364, 34);
			this.vButtonCalculFP.MultiLineLabel = true;
			this.vButtonCalculFP.Name = "vButtonCalculFP";
			this.vButtonCalculFP.Size = new System.Drawing.Size(66, 23);
			this.vButtonCalculFP.TabIndex = 4;
			this.vButtonCalculFP.Text = "&Calculer";
			this.vToolTip.SetToolTip(this.vButtonCalculFP, "");
			this.vButtonCalculFP.UseVisualStyleBackColor = true;
			this.vButtonCalculFP.Click += new System.EventHandler(this.vButtonCalculFP_Click);
			// 
			// avRechFileTransporteur
			// 
			this.avRechFileTransporteur.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.avRechFileTransporteur.BackColor = System.Drawing.SystemColors.Control;
			this.avRechFileTransporteur.FormSize = new System.Drawing.Size(0, 0);
			this.avRechFileTransporteur.IgnoreRef = "";
			this.avRechFileTransporteur.Location = new System.Drawing.Point(6, 36);
			this.avRechFileTransporteur.Name = "avRechFileTransporteur";
			this.avRechFileTransporteur.PreActiveRechereche = false;
			this.avRechFileTransporteur.Size = new System.Drawing.Size(258, 21);
			this.avRechFileTransporteur.TabIndex = 1;
			this.avRechFileTransporteur.TableToUse = AvTextBox.AvRechFile.table.Transporteurs;
			this.avRechFileTransporteur.Titre = "";
			this.vToolTip.SetToolTip(this.avRechFileTransporteur, "");
			this.avRechFileTransporteur.Validated += new System.EventHandler(this.avRechFileTransporteur_Validated);
			this.avRechFileTransporteur.DataValidated += new System.EventHandler(this.avRechFileTransporteur_DataValidated);
			// 
			// vGroupBox1
			// 
			this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
				| System.Windows.Forms.AnchorStyles.Right)));
			this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
			this.vGroupBox1.Controls.Add(this.vLabel2);
			this.vGroupBox1.Controls.Add(this.vLabel1);
			this.vGroupBox1.Controls.Add(this.vButtonCalculFP);
			this.vGroupBox1.Controls.Add(this.avRechFileTransporteur);
			this.vGroupBox1.Controls.Add(this.vNumericUpDownFdP);
			this.vGroupBox1.Location = new System.Drawing.Point(12, 328);
			this.vGroupBox1.Name = "vGroupBox1";
			this.vGroupBox1.Size = new System.Drawing.Size(448, 67);
			this.vGroupBox1.TabIndex = 2;
			this.vGroupBox1.TabStop = false;
			this.vGroupBox1.Text = "Frais de port";
			this.vToolTip.SetToolTip(this.vGroupBox1, "");
			// 
			// vLabel2
			// 
			this.vLabel2.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.vLabel2.AutoSize = true;
			this.vLabel2.BackColor = System.Drawing.SystemColors.Control;
			this.vLabel2.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vLabel2.Location = new System.Drawing.Point(267, 19);
			this.vLabel2.Name = "vLabel2";
			this.vLabel2.Size = new System.Drawing.Size(55, 13);
			this.vLabel2.TabIndex = 2;
			this.vLabel2.Text = "Montant : ";
			this.vToolTip.SetToolTip(this.vLabel2, "");
			// 
			// ModifCde
			// 
			this.AcceptButton = this.vButtonValider;
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
			this.CancelButton = this.vButtonAnnuler;
			this.ClientSize = new System.Drawing.Size(472, 438);
			this.Controls.Add(this.vGroupBox1);
			this.Controls.Add(this.vGroupBoxAddCrit);
			this.Controls.Add(this.vGroupBoxProduitsCde);
			this.Controls.Add(this.vButtonValider);
			this.Controls.Add(this.vButtonAnnuler);
			this.MinimumSize = new System.Drawing.Size(480, 380);
			this.Name = "ModifCde";
			this.Text = "Modification de la commande client";
			this.vToolTip.SetToolTip(this, "");
			this.Shown += new System.EventHandler(this.ModifCde_Shown);
			this.vGroupBoxProduitsCde.ResumeLayout(false);
			this.vGroupBoxProduitsCde.PerformLayout();
			this.vGroupBoxAddCrit.ResumeLayout(false);
			this.vGroupBoxAddCrit.PerformLayout();
			this.vGroupBox1.ResumeLayout(false);
			this.vGroupBox1.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
