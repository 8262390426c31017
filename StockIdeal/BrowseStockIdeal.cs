/*
 * A Windows Forms control that shows and edits ideal stock quantities in a grid with one row per
 * store and criterion pair and one column per size. LoadBrowseStockIdeal fills the shared
 * ManageStockI (_StockIdeal) in a background Traitment, then regenerates the grid through
 * BuildBrowseQte. BuildBrowseQte first relabels the size columns on the UI thread, then reads
 * quantities back out of _StockIdeal. Cell edits, automatic entry, the bulk menu commands and
 * quantity grids all write through CreateOrUpdateQteIdeale and then regenerate the list.
 * Enregistrer sends the saved instructions to the replicator and can replay the per-store
 * quantities captured by SauveRef onto other criterion models, matching sizes by order.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MelnoBex;
using AvTextBox;
using Listes;
using RepGestionBase;
using Replication = RepGestionBase.Replication;
using LienSGBDM;
using RepGestionSQL;
using RepClient;
using norteRo.StockMini;
using System.Collections.Generic;
using GestionBase.ClassWrite;
using Parametre;
using DesignProgress;
using ObnoTor;
using BaseSetup;
using LoadResources;
using TemplateObjet;
using logger;
using Browse;

namespace StockIdeal
{
	public class BrowseStockIdeal : VUserControl
	{
		private MelnoBex.VFlowPanelResize vFlowPanelResizeQte;
		private MelnoBex.VPanelFlow vPanelFlowMag;
		private AvTextBox.AvMagasin avMagasinQTe;
		private MelnoBex.VTabControl vTabControlQte;
		private MelnoBex.VTabPage vTabPage1;
		/// <summary>
		/// Grid layout: column 0 shows the store and holds its number in Tag; column 1 shows the
		/// row total and holds the criterion number in Tag; the size columns start at index 2.
		/// </summary>
		private Listes.ListeAvecBouton browseQte;
		private Listes.BColumnHeader bColMagasin;
		private MelnoBex.VMenuItem vMenuItemQtesAuto;
		private MelnoBex.VMenuItem vMenuItemQtesOneCritInEachMag;
		private MelnoBex.VMenuItem vMenuItemQtesAllCritInOneMag;
		private MelnoBex.VMenuItem vMenuItemQtesAllCritInEachMag;
		private MelnoBex.VMenuItem vMenuItemQtesAllEmptyFields;
		private MelnoBex.VMenuItem vMenuItemQtesAllTailles;
		private Listes.BColumnHeader bColTotal;
		private MelnoBex.VRetractGroup2 vRetractGroupSaisieAuto;
		private MelnoBex.Templates.VExplainations vExplainationsQteAuto;
		private MelnoBex.VRadioButton vRadioButtonQteFixe;
		private MelnoBex.VNumericUpDown vNumericUpDownQteAuto;
		private MelnoBex.VRadioButton vRadioButtonPercentStock;
		private MelnoBex.VRadioButton vRadioButtonPercentVentes;
		private MelnoBex.Templates.VButtonTemplate vButtonSaisieAuto;
		private VTooltip vTooltip1;

		#region properties

		/// <summary>
		/// Single in-memory model that every load, edit and save goes through; ResetBrowse and
		/// Enregistrer change what it holds.
		/// </summary>
		private ManageStockI _StockIdeal = new ManageStockI();

		/// <summary>
		/// Set by cell edits and automatic entry, and cleared once a load completes without error.
		/// </summary>
		[System.ComponentModel.Browsable(false)]
		public bool HasBeenAModification
		{
			get { return _bHasBeenAModification; }
			set { _bHasBeenAModification = value; }
		}

		/// <summary>
		/// Optional companion whose HasBeenAModification flag is kept in step with this control's
		/// flag.
		/// </summary>
		private SelectionUniversel.AvListeRecherCriteres _AvListeRecherCriteres = null;
		public SelectionUniversel.AvListeRecherCriteres AvListeRecherCriteres
		{
			get { return _AvListeRecherCriteres; }
			set { _AvListeRecherCriteres = value; }
		}

		/// <summary>
		/// Fixed pool of NombreMaxTaille size columns, created once in the constructor;
		/// BuildColumns relabels it for each grid and hides the columns it does not use.
		/// </summary>
		private BColumnHeader[] _ColonnesTailles = null;
		private VForm _ParentWindow = null;
		private bool _bHasBeenAModification = false;
		/// <summary>
		/// The current loading job; each call to LoadBrowseStockIdeal cancels it and replaces it.
		/// </summary>
		private Traitment _LoadingStockI = new Traitment();
		/// <summary>
		/// Lets only one load run LoadFromCritMod at a time, so a new load waits until the previous
		/// one leaves the model.
		/// </summary>
		private readonly object _LoadingStockIGeneralMutex = new object();
		/// <summary>
		/// An empty string means all stores; otherwise only rows for this store number are built
		/// and auto-filled.
		/// </summary>
		private string _FilterNoMag = "";
		/// <summary>
		/// An empty string means all criteria; otherwise only this criterion's rows are built and
		/// auto-filled.
		/// </summary>
		private string _FilterNoCrit = "";
		private System.ComponentModel.IContainer components = null;

		#endregion

		#region constructors

		/// <summary>
		/// Initialise une nouvelle instance de la classe <see cref="BrowseStockIdeal"/>.
		/// </summary>
		public BrowseStockIdeal()
		{
			// Cet appel est requis par le Concepteur Windows Forms.
			InitializeComponent();

			// The starting text matches the percent-of-sales radio button, which the designer
			// checks by default.
			vExplainationsQteAuto.Text = LoadPack.Translate("Applique une quantité calculée en pourcentage des ventes aux articles existants affichés ci-dessous.\nPar ex : 10 articles vendus, 20% saisi, 2 sera alors le stock d'alerte.");

			#region construction des set qte (grille de taille)
			// The list calls BuildBrowseQte whenever it regenerates its items.
			browseQte.ThreadStart = new ListeAvecBouton.ListDelegateOrder(BuildBrowseQte);
			MelnoBex.VMenuItem imGrilleQte = new MelnoBex.VMenuItem(LoadPack.Translate("Grilles quantitatives"));
			imGrilleQte.Click += new EventHandler(menuGrilleQte_Click);
			browseQte.MBrowse.MenuItems.Add(1, imGrilleQte);
			// The cell handlers read the entered value from ControlSaisies[1].
			browseQte.ControlSaisies.Add( new AvRControlNumerique());
			browseQte.MBrowse.MenuItems.Add(3, vMenuItemQtesAuto);
			#endregion
			#region construction de la grille de taille
			// One integer, unsortable, editable column per possible size; the count and default
			// width come from the current user's parameters.
			_ColonnesTailles = new BColumnHeader[Parametre.CurrentUser.Params.Comportement.NombreMaxTaille];
			for (int i = 0; i < _ColonnesTailles.Length; i++)
			{
				_ColonnesTailles[i] = new BColumnHeader();
				_ColonnesTailles[i].AutoTrie = false;
				_ColonnesTailles[i].Width = Parametre.CurrentUser.Params.Comportement.TailleDefaut;
				_ColonnesTailles[i].SauvWidth = Parametre.CurrentUser.Params.Comportement.TailleDefaut;
				_ColonnesTailles[i].TypeSaisie = 1;
				_ColonnesTailles[i].FormatChamp = ColumnCasing.Entier0;
			}
			// Appended after the Magasin and Total columns, so size column i sits at grid index 2
			// + i.
			browseQte.Columns.AddRange(_ColonnesTailles);
			#endregion
			AutoFormat.ForceFormat(bColMagasin, FormatHeaderType.Magasin, new string[] { "" });
		}

		#endregion

		#region public methods

		/// <summary>
		/// Charger la liste de critères du magasin pour la saisie des quantités.
		/// </summary>
		/// <param name="windowToBlock">VForm sur lequel lancer le chargement et appliquer le blocage de l'interface</param>
		/// <param name="No_CritMod">numero interne de la grille de taille</param>
		public void LoadBrowseStockIdeal(VForm windowToBlock, string No_CritMod)
		{
			// Cancels the previous load before replacing it; its completion arrives as a
			// system-abort CancelException, which the handler below swallows.
			_LoadingStockI.SystemCancel();

			_ParentWindow = windowToBlock;
			_LoadingStockI = new Traitment();
			// Runs in the background; the mutex is held for the whole model load and released in
			// finally.
			_LoadingStockI.TraitmentProc += new Traitment.TraitmentEventHandler(delegate(Traitment Source, ProgressStats Stats) {
				Source.CancelableEnterMonitor(_LoadingStockIGeneralMutex);
				try
				{
					_StockIdeal.LoadFromCritMod(Source, SGBDM.ListeConnexions, No_CritMod);
				}
				finally
				{
					System.Threading.Monitor.Exit(_LoadingStockIGeneralMutex);
				}
			});
			_LoadingStockI.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
			{
				// A superseded load is marked handled so it raises no error; other errors are left
				// unhandled.
				if (Error is TemplateObjet.CancelException && (Error as TemplateObjet.CancelException).SystemAbort)
					ExceptionHandled = true;
				else
				{
					if (Error == null)
					{
						// Activates every store, then turns off each store the loaded model
						// reports as inactive.
						avMagasinQTe.SetAllMagasinActive();
						foreach (InfosReaders.InfosMagasin mag in avMagasinQTe.MagasinsDispo)
							avMagasinQTe.SetActivity(mag, _StockIdeal.IsMagasinActif(mag.NoMagasin));
						// Regenerates the grid synchronously, which runs BuildBrowseQte against
						// the freshly loaded model.
						browseQte.GeneListeNonThread();

						//apres l'initialisation on reset le flag de modification
						_bHasBeenAModification = false;
						if (_AvListeRecherCriteres != null)
							_AvListeRecherCriteres.HasBeenAModification = false;

						// Only when the left mouse button is held at completion does focus move
						// into the first cell.
						if ((Control.MouseButtons & System.Windows.Forms.MouseButtons.Left) == System.Windows.Forms.MouseButtons.Left)
						{
							browseQte.Focus();
							browseQte.EditPremiereCase();
						}
					}
				}
			};
			_LoadingStockI.QuietTime = 1000;
			_LoadingStockI.BeginExecute(windowToBlock);
		}

		/// <summary>
		/// Appelle BuildColumns passant pour critère _ColonnesTailles
		/// </summary>
		private void InvokeGenerateColums()
		{
			BuildColumns(_ColonnesTailles);
		}
		/// <summary>
		/// Gives all columns empty titles, then titles each size by its 1-based Ordre; for example,
		/// with 10 columns and sizes of order 1 to 4, columns 0 to 3 get titles and the other six
		/// are hidden. Sizes whose Ordre exceeds the column count are ignored, and nothing changes
		/// when there is no grid or no labels.
		/// </summary>
		private void BuildColumns(BColumnHeader[] TColumnHeader)
		{
			if (_StockIdeal.GrilleTaille != null && _StockIdeal.GrilleTaille.LibTailles != null)
			{
				browseQte.BeginUpdate();
				try
				{
					for (int i = 0; i < TColumnHeader.Length; i++)
					{
						// Clearing first keeps a previous grid's titles and Tags from surviving on
						// columns the new grid does not use.
						TColumnHeader[i].Text = "";
						TColumnHeader[i].ColAlign = System.Drawing.ContentAlignment.MiddleRight;
						TColumnHeader[i].Tag = null;
						TColumnHeader[i].ColonneEdit = true;
					}
					for (int i = 0; i < _StockIdeal.GrilleTaille.LibTailles.Count; i++)
					{
						if (_StockIdeal.GrilleTaille.LibTailles[i].Ordre <= TColumnHeader.Length)
						{
							TColumnHeader[_StockIdeal.GrilleTaille.LibTailles[i].Ordre - 1].Text = _StockIdeal.GrilleTaille.LibTailles[i].Libelle.ToUpper();
							// The TLibTaille in Tag is what BuildBrowseQte, ValideChampSaisie and
							// SauveRef use to map a column to a size.
							TColumnHeader[_StockIdeal.GrilleTaille.LibTailles[i].Ordre - 1].Tag = _StockIdeal.GrilleTaille.LibTailles[i];
						}
					}
					for (int i = 0; i < TColumnHeader.Length; i++)
					{
						// Visibility follows the title alone, so any column left untitled is
						// hidden.
						if (TColumnHeader[i].Text == "")
							TColumnHeader[i].Cacher();
						else
							TColumnHeader[i].Montrer();
					}
				}
				finally
				{
					browseQte.EndUpdate();
				}
			}
		}

		/// <summary>
		/// A snapshot of one store's quantities keyed by size Ordre; SauveRef builds it and
		/// Enregistrer replays it.
		/// </summary>
		internal class _Donnee_Ref
		{
			public string No_Magasin = "";
			public Dictionary<int, int> DicTaille = new Dictionary<int, int>();
		}

		/// <summary>
		/// The list's generation delegate. Column building is marshalled to the form's thread with
		/// Invoke, so the column Tags are set before rows are matched against them. Any exception
		/// is logged, not rethrown, so a failure can leave the list partly filled.
		/// </summary>
		private void BuildBrowseQte(ref BListViewItem Selected, BListViewItemCollection Items)
		{
			try
			{
				this.FindForm().Invoke(new System.Threading.ThreadStart(InvokeGenerateColums));
				lock (browseQte)
				{
					BListViewItem elem = null;

					foreach (KeyValuePair<string, Magasin> mag in _StockIdeal.MagasinsList)
					{
						// Skips stores, and on the next filter criteria, that do not match a
						// non-empty filter.
						if (_FilterNoMag != "" && _FilterNoMag != mag.Key) continue;
						foreach (SCritMod cri in _StockIdeal.Modele.CritMods)
						{
							if (_FilterNoCrit != "" && _FilterNoCrit != cri.No_Interne) continue;

							//création de la nouvelle ligne
							elem = new BListViewItem(browseQte.Columns.Count);
							// Column 0 carries code, label, city and company for display, and the
							// store number in Tag.
							elem.data[0].donnee = new object[] { mag.Value.Code_Magasin, mag.Value.Libelle, mag.Value.Ville, mag.Value.Libelle_Societe };
							elem.data[0].Tag = mag.Key; //No_Magasin
							elem.data[1].Tag = cri.No_Critmod;//No_CritMod
							for (int i = 0; i < Parametre.CurrentUser.Params.Comportement.NombreMaxTaille; i++)
							{
								//settages des tailles à 0
								elem.data[browseQte.Columns.Count - _ColonnesTailles.Length + i].donnee = 0;
							}
							List<StockArticle> Articles = _StockIdeal.GetArticlesFromCritMag(cri.No_Critmod, mag.Key);
							int total = 0;
							foreach (StockArticle artStock in Articles)
							{
								// Scans the columns from the right for the one whose TLibTaille
								// matches the article's size. An article with no matching column
								// adds nothing to the row or the total. For example, S = 3 and M =
								// 5 give cells 3 and 5 and a total of 8.
								for (int i = browseQte.Columns.Count - 1; i >= 0; i--)
								{
									if (browseQte.Columns[i].Tag != null && browseQte.Columns[i].Tag is TLibTaille)
									{
										TLibTaille taille = (TLibTaille)browseQte.Columns[i].Tag;
										if (taille.No_Interne == artStock.Key.NoLibTaille)
										{
											elem.data[i].donnee = artStock.StockIdeal;
											total += artStock.StockIdeal;
											break;
										}
									}
								}
							}
							elem.data[1].donnee = total;
							Items.Add(elem);
						}
					}
					browseQte.EditPremiereCase();
				}
			}
			catch (Exception ex)
			{
				logger.RensarenLogs.logs.AddCritical(ex);
			}
		}

		/// <summary>
		/// Drops every unsaved quantity held in memory, along with the grid rows, and returns the
		/// store selector to its home state.
		/// </summary>
		public void ResetBrowse()
		{
			browseQte.Items.Clear();
			avMagasinQTe.SetHome();
			_StockIdeal = new ManageStockI();
		}

		#endregion

		#region piu private methods

		private void BrowseStockIdeal_Enter(object sender, EventArgs e)
		{
			browseQte.Focus();
			browseQte.EditPremiereCase();
		}

		/// <summary>
		/// After regeneration, when a single store is selected rather than "all", the store filter
		/// is resynchronised with it.
		/// </summary>
		private void browseQte_ApresGenerationList(object sender, EventArgs e)
		{
			lock (browseQte)
			{
				if (!avMagasinQTe.Checked) //Sélection d'un magasin
					_FilterNoMag = avMagasinQTe.Choix;
			}
		}
		#endregion

		#region piu menu saisie automatique
		/// <summary>
		/// Checked means the "all stores" option is selected. After regeneration, sending Alt+B
		/// routes through ProcessCmdKey, which focuses the grid.
		/// </summary>
		private void avMagasinQTe_DataChanged(object sender, EventArgs e)
		{
			if (avMagasinQTe.Checked) //Pas de sélection --> All
				_FilterNoMag = "";
			else
				_FilterNoMag = avMagasinQTe.Choix;
			browseQte.ActiveFocus = false;
			browseQte.GeneListeNonThread();

			browseQte.EditPremiereCase();

			SendKeys.Send("%b");
		}
		/// <summary>
		/// Applies one quantity to every article in the current filters. For example, with 20
		/// entered: fixed sets 20; percent of stock on 10 units gives ceil(20 × 10 / 100) = 2; 15%
		/// of 10 gives ceil(1.5) = 2. A value of zero or less only flags the numeric box.
		/// </summary>
		private void vButtonSaisieAuto_Click(object sender, EventArgs e)
		{
			if (vNumericUpDownQteAuto.Value <= 0)
				new VCtrlHotSpot(vNumericUpDownQteAuto, 150994946);
			else
			{
				List<StockArticle> Articles = _StockIdeal.GetArticlesFromCritMag(_FilterNoCrit, _FilterNoMag);
				foreach (StockArticle artStock in Articles)
				{
					// Percentages round up, so any non-zero stock or sales figure with a positive
					// rate yields at least 1.
					int QteCalcul = Convert.ToInt32(vNumericUpDownQteAuto.Value);
					if (vRadioButtonPercentStock.Checked)
						QteCalcul = Convert.ToInt32(Math.Ceiling(QteCalcul * artStock.Stock / 100.0));
					else if (vRadioButtonPercentVentes.Checked)
						QteCalcul = Convert.ToInt32(Math.Ceiling(QteCalcul * artStock.QteVendue / 100.0));
					_StockIdeal.CreateOrUpdateQteIdeale(new CleArticle(artStock.Key.NoCritmod, artStock.No_Magasin, artStock.Key.NoLibTaille), QteCalcul);
				}
				_bHasBeenAModification = true;
				if (_AvListeRecherCriteres != null)
					_AvListeRecherCriteres.HasBeenAModification = true;
				browseQte.ActiveFocus = false;
				browseQte.GeneListeNonThread();
			}
		}
		/// <summary>
		/// The three radio handlers keep the explanation text in step with the selected calculation
		/// mode.
		/// </summary>
		private void vRadioButtonPercentVentes_CheckedChanged(object sender, EventArgs e)
		{
			vExplainationsQteAuto.Text = LoadPack.Translate("Applique une quantité calculée en pourcentage des ventes aux articles existants affichés ci-dessous.\nPar ex : 10 articles vendus, 20% saisi, 2 sera alors le stock d'alerte.");
		}
		private void vRadioButtonPercentStock_CheckedChanged(object sender, EventArgs e)
		{
			vExplainationsQteAuto.Text = LoadPack.Translate("Applique une quantité calculée en pourcentage du stock aux articles existants affichés ci-dessous.\nPar ex : 10 articles en stock, 20% saisi, 2 sera alors le stock d'alerte.");
		}
		private void vRadioButtonQteFixe_CheckedChanged(object sender, EventArgs e)
		{
			vExplainationsQteAuto.Text = LoadPack.Translate("Applique un stock d'alerte fixe aux articles existants affichés ci-dessous.");
		}
		/// <summary>
		/// Each bulk menu handler takes the store and criterion from the selected row's Tags and
		/// runs a background Traitment. The numeric code it passes first (1 to 5) selects the
		/// ManageStockI operation in makeSameTraitment_TraitmentProc.
		/// </summary>
		private void vMenuItemQtesOneCritInEachMag_Click(object sender, EventArgs e)
		{
			if (browseQte.SelectValide())
			{
				string NoCritMod = Convert.ToString(browseQte.Items[browseQte.Selected].data[1].Tag);
				string NoMag = Convert.ToString(browseQte.Items[browseQte.Selected].data[0].Tag);
				Traitment MakeSameOneCritInEachMag = new Traitment(LoadPack.Translate("Application des valeurs"));
				MakeSameOneCritInEachMag.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(makeSameTraitment_TraitmentComplete);
				MakeSameOneCritInEachMag.TraitmentProc += new Traitment.TraitmentEventHandler(makeSameTraitment_TraitmentProc);
				MakeSameOneCritInEachMag.BeginExecute(this.FindForm(), 1, NoCritMod, NoMag);
			}
		}
		private void vMenuItemQtesAllCritInOneMag_Click(object sender, EventArgs e)
		{
			if (browseQte.SelectValide())
			{
				string NoCritMod = Convert.ToString(browseQte.Items[browseQte.Selected].data[1].Tag);
				string NoMag = Convert.ToString(browseQte.Items[browseQte.Selected].data[0].Tag);
				Traitment MakeSameAllCritInOneMag = new Traitment(LoadPack.Translate("Application des valeurs"));
				MakeSameAllCritInOneMag.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(makeSameTraitment_TraitmentComplete);
				MakeSameAllCritInOneMag.TraitmentProc += new Traitment.TraitmentEventHandler(makeSameTraitment_TraitmentProc);
				MakeSameAllCritInOneMag.BeginExecute(this.FindForm(), 2, NoCritMod, NoMag);
			}
		}
		private void vMenuItemQtesAllCritInEachMag_Click(object sender, EventArgs e)
		{
			if (browseQte.SelectValide())
			{
				string NoCritMod = Convert.ToString(browseQte.Items[browseQte.Selected].data[1].Tag);
				string NoMag = Convert.ToString(browseQte.Items[browseQte.Selected].data[0].Tag);
				Traitment MakeSameAllCritInEachMag = new Traitment(LoadPack.Translate("Application des valeurs"));
				MakeSameAllCritInEachMag.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(makeSameTraitment_TraitmentComplete);
				MakeSameAllCritInEachMag.TraitmentProc += new Traitment.TraitmentEventHandler(makeSameTraitment_TraitmentProc);
				MakeSameAllCritInEachMag.BeginExecute(this.FindForm(), 3, NoCritMod, NoMag);
			}
		}
		private void vMenuItemQtesAllTailles_Click(object sender, EventArgs e)
		{
			if (browseQte.SelectValide())
			{
				string NoCritMod = Convert.ToString(browseQte.Items[browseQte.Selected].data[1].Tag);
				string NoMag = Convert.ToString(browseQte.Items[browseQte.Selected].data[0].Tag);
				// Only code 5 carries a quantity: the value currently in the grid's numeric entry
				// control.
				int Qte = Convert.ToInt32(browseQte.ControlSaisies[1].Donnee);
				Traitment MakeSameAllTailles = new Traitment(LoadPack.Translate("Application des valeurs"));
				MakeSameAllTailles.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(makeSameTraitment_TraitmentComplete);
				MakeSameAllTailles.TraitmentProc += new Traitment.TraitmentEventHandler(makeSameTraitment_TraitmentProc);
				MakeSameAllTailles.BeginExecute(this.FindForm(), 5, NoCritMod, NoMag, Qte);
			}
		}
		private void vMenuItemQtesAllEmptyFields_Click(object sender, EventArgs e)
		{
			if (browseQte.SelectValide())
			{
				string NoCritMod = Convert.ToString(browseQte.Items[browseQte.Selected].data[1].Tag);
				string NoMag = Convert.ToString(browseQte.Items[browseQte.Selected].data[0].Tag);
				Traitment MakeSameAllEmptyFields = new Traitment(LoadPack.Translate("Application des valeurs"));
				MakeSameAllEmptyFields.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(makeSameTraitment_TraitmentComplete);
				MakeSameAllEmptyFields.TraitmentProc += new Traitment.TraitmentEventHandler(makeSameTraitment_TraitmentProc);
				MakeSameAllEmptyFields.BeginExecute(this.FindForm(), 4, NoCritMod, NoMag);
			}
		}

		/// <summary>
		/// ContextDatas holds the code, then the criterion, the store and, for code 5, the
		/// quantity. The codes are 1 one criterion in every store, 2 all criteria in one store, 3
		/// all criteria in every store, 4 empty fields, 5 all sizes. Any other code does nothing.
		/// </summary>
		private void makeSameTraitment_TraitmentProc(Traitment Source, ProgressStats Stats)
		{
			object[] ContextDatas = Source.ContextDatas;
			int TypeMakeSame = Convert.ToInt32(ContextDatas[0]);
			switch (TypeMakeSame)
			{
				case 1:
					_StockIdeal.MakeSameOneCritInEachMag(Source, (string)ContextDatas[1], (string)ContextDatas[2]);
					break;
				case 2:
					_StockIdeal.MakeSameAllCritInOneMag(Source, (string)ContextDatas[1], (string)ContextDatas[2]);
					break;
				case 3:
					_StockIdeal.MakeSameAllCritInEachMag(Source, (string)ContextDatas[1], (string)ContextDatas[2]);
					break;
				case 4:
					_StockIdeal.MakeSameAllEmptyFields(Source, (string)ContextDatas[1], (string)ContextDatas[2]);
					break;
				case 5:
					_StockIdeal.MakeSameAllTailles(Source, (string)ContextDatas[1], (string)ContextDatas[2], (int)ContextDatas[3]);
					break;
			}
		}

		/// <summary>
		/// Regenerates whether or not an error occurred; ExceptionHandled is left untouched.
		/// </summary>
		private void makeSameTraitment_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			browseQte.ActiveFocus = false;
			browseQte.GeneListeNonThread();
		}
		#endregion

		#region plumbing
		/// <summary>
		/// Ctrl+F5 to Ctrl+F9 trigger the matching bulk menu item only when the grid holds focus;
		/// otherwise the key goes to the base handler. Alt+B always focuses the grid and is
		/// reported handled.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			#region alt raccourcis clavier
			switch (keyData)
			{
				case Keys.F5 | Keys.Control://changement d'une qté pour tous magasins pour le critère courant dans le browse
					if (browseQte.ContainsFocus)
					{
						vMenuItemQtesAllCritInEachMag.PerformClick();
						return true;
					}
					break;
				case Keys.F6 | Keys.Control://changement d'une qté dans tous les magasins
					if (browseQte.ContainsFocus)
					{
						vMenuItemQtesOneCritInEachMag.PerformClick();
						return true;
					}
					break;
				case Keys.F7 | Keys.Control://changement d'une qté pour tous les critères le magasin courant dans le browse
					if (browseQte.ContainsFocus)
					{
						vMenuItemQtesAllCritInOneMag.PerformClick();
						return true;
					}
					break;
				case Keys.F8 | Keys.Control://changement d'une qté si pas de qté présente
					if (browseQte.ContainsFocus)
					{
						vMenuItemQtesAllEmptyFields.PerformClick();
						return true;
					}
					break;
				case Keys.F9 | Keys.Control://changement d'une qté pour toutes les tailles
					if (browseQte.ContainsFocus)
					{
						vMenuItemQtesAllTailles.PerformClick();
						return true;
					}
					break;
				case Keys.B | Keys.Alt:
					browseQte.Focus();
					return true;//handled
			}
			#endregion
			return base.ProcessCmdKey(ref msg, keyData);
		}
		#endregion

		#region piu grille qté
		/// <summary>
		/// Opens the quantity-grid browser filtered on the model's size grid, owned by this form;
		/// it does nothing when the model has no size grid.
		/// </summary>
		private void menuGrilleQte_Click(object sender, EventArgs e)
		{
			if (_StockIdeal.GrilleTaille == null) return;//Aucune grille pour le modèle
			ParamGestionQtes QTE = new ParamGestionQtes();
			QTE.Filtre(_StockIdeal.GrilleTaille.No_Grille_Taille);
			QTE.OnSelect += new Templates.ManagingParent.SelectEventHandler(ParamGestionQtes_OnSelect);
			QTE.ApresParentReactive += new EventHandler(ParamGestionQtes_ApresParentReactive);
			QTE.ShowOwned(this.FindForm());
		}

		/// <summary>
		/// The selected quantity-grid key travels in ContextData to the background read.
		/// </summary>
		private void ParamGestionQtes_OnSelect(object source, BrowseEventDataArgs e)
		{
			Traitment getGrilleQuantitativeFromBase = new Traitment();
			getGrilleQuantitativeFromBase.ContextData = e.ChampDeSelection;
			getGrilleQuantitativeFromBase.TraitmentProc += new Traitment.TraitmentEventHandler(getGrilleQuantitative_TraitmentProc);
			getGrilleQuantitativeFromBase.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(getGrilleQuantitative_TraitmentComplete);
			getGrilleQuantitativeFromBase.BeginExecute(this.FindForm());
		}

		private void getGrilleQuantitative_TraitmentProc(Traitment Source, ProgressStats Stats)
		{
			// Doubling single quotes keeps the key inside the SQL string literal; rows come back
			// ordered by size order.
			string sql = string.Format("SELECT ordre, qt_liv FROM liste_grille_qte WHERE no_grille_qte = '{0}' ORDER BY ordre", Convert.ToString(Source.ContextData).Replace("'", "''"));
			SQLDirectReader getGrilleQuantitative = new SQLDirectReader(SGBDM.ListeConnexions, sql);
			getGrilleQuantitative.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(readerQte_DatasTraitment);
			getGrilleQuantitative.Execute(Source);
			Source.ContextReturnData = getGrilleQuantitative.ContextReturnData;
		}
		/// <summary>
		/// Builds a map from size order to delivered quantity, checking for cancellation on each
		/// row; a repeated order makes Dictionary.Add throw.
		/// </summary>
		private void readerQte_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
		{
			Dictionary<int, int> Qtes = new Dictionary<int, int>();
			while (SqlDataResult.DataReader.Read())
			{
				Reader.CancelCheck();
				Qtes.Add(SqlDataResult.DataReader.GetInt32(0),
					SqlDataResult.DataReader.GetInt32(1));
			}
			Reader.ContextReturnData = Qtes;
		}
		/// <summary>
		/// Applies the grid's quantities to the selected row's store and criterion, translating
		/// each order into a size number, then regenerates. Nothing happens on error or when no row
		/// is selected.
		/// </summary>
		private void getGrilleQuantitative_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
		{
			if (Error == null && browseQte.SelectValide())
			{
				//mest à jour les qtes du browse
				Dictionary<int, int> Qtes = (Dictionary<int, int>)Source.ContextReturnData;
				// remplace les qtés concernés
				string NoMag = Convert.ToString(browseQte.Items[browseQte.Selected].data[0].Tag);
				string No_CritMod = Convert.ToString(browseQte.Items[browseQte.Selected].data[1].Tag);
				foreach (KeyValuePair<int, int> aQte in Qtes)
				{
					CleArticle key = new CleArticle(No_CritMod, NoMag, GetNoTailleFromOrdre(aQte.Key));
					_StockIdeal.CreateOrUpdateQteIdeale(key, aQte.Value);
				}
				browseQte.GeneListeNonThread();
			}
		}
		/// <summary>
		/// Returns an empty string when no size in the grid has the given order.
		/// </summary>
		private string GetNoTailleFromOrdre(int ordre)
		{
			foreach (TLibTaille t in _StockIdeal.GrilleTaille.LibTailles)
				if (t.Ordre == ordre)
					return t.No_Interne;
			return "";
		}

		private void ParamGestionQtes_ApresParentReactive(object sender, EventArgs e)
		{
			browseQte.Focus();
		}

		/// <summary>
		/// Rejects non-integer input and ignores an unchanged value. The first real change raises
		/// both modification flags. The edited column must be a size column, because its Tag is
		/// cast to TLibTaille.
		/// </summary>
		private void browseQte_ValideChampSaisie(object sender, Listes.EventArgsEdit e)
		{
			string donnee = browseQte.ControlSaisies[1].Donnee.ToString();
			int newDonnee = 0;
			if (!int.TryParse(donnee, out newDonnee))
			{
				e.Valide = false;
				return;
			}
			int StockIdealOld = Convert.ToInt32(browseQte.Items[e.Ligne].data[e.Colonne].donnee);
			int StockIdealNew = newDonnee;
			if (StockIdealOld == StockIdealNew)
				return;

			if (_bHasBeenAModification == false)
			{
				_bHasBeenAModification = true;
				if (_AvListeRecherCriteres != null)
					_AvListeRecherCriteres.HasBeenAModification = true;
			}

			string NoMag = Convert.ToString(browseQte.Items[e.Ligne].data[0].Tag);
			string NoCritMod = Convert.ToString(browseQte.Items[e.Ligne].data[1].Tag);
			string NoTaille = ((TLibTaille)browseQte.Columns[e.Colonne].Tag).No_Interne;
			CleArticle key = new CleArticle(NoCritMod, NoMag, NoTaille);
			_StockIdeal.CreateOrUpdateQteIdeale(key, StockIdealNew);
		}

		/// <summary>
		/// Recomputes the edited row's total from every titled column from index 2 on. int.Parse on
		/// the cell text throws if any text is not an integer; for example, cells 3, 0 and 5 give a
		/// total of 8.
		/// </summary>
		private void browseQte_EvColonneEdit(object sender, Listes.EventArgsEdit e)
		{
			int Total = 0;
			lock (browseQte)
			{
				for (int c = 2; c < browseQte.Columns.Count; c++)
				{
					if (browseQte.Columns[c].Text != "")
						Total += int.Parse(browseQte.Items[e.Ligne].data[c].Text);
				}
				browseQte.Items[e.Ligne].data[1].donnee = Total;
			}
		}

		/// <summary>
		/// Same total recomputation, applied to the row about to lose selection; without a
		/// pre-selected row nothing is written.
		/// </summary>
		private void browseQte_EvAvantSelectedIndexChanged(object sender, System.ComponentModel.CancelEventArgs e)
		{
			int Total = 0;
			lock (browseQte)
			{
				for (int c = 2; c < browseQte.Columns.Count; c++)
				{
					if (browseQte.Columns[c].Text != "")
					{
						if (browseQte.PreSelectedItem != null)
							Total += int.Parse(browseQte.PreSelectedItem.data[c].Text);
					}
				}
				if (browseQte.PreSelectedItem != null)
					browseQte.PreSelectedItem.data[1].donnee = Total;
			}
		}

		#endregion

		/// <summary>
		/// Saves the current model and sends the instructions to the replicator, throwing
		/// RepException on any non-OK answer. When more than one criterion is listed, each one is
		/// loaded into _StockIdeal in turn, so the model ends holding the last one. Each store's
		/// DicRef quantities are then applied by size order; for example, {1:3, 2:5} on a grid with
		/// orders 1 to 3 sets sizes 1 and 2 and leaves 3 alone. Each criterion is saved and sent
		/// the same way.
		/// </summary>
		internal void Enregistrer(ProgressTraitment Source, Dictionary<string, _Donnee_Ref> DicRef, List<string> ListeCritmod)
		{
			Replication.Instructions listInstruction = _StockIdeal.Sauvegarder(Source);

			RepMessage replyMessage;
			if (listInstruction.Count > 0)
			{
				replyMessage = SGBDM.SendToReplicateur(Source, listInstruction);
				if (replyMessage.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
				{
					throw new RepException(replyMessage);
				}
			}
			if (ListeCritmod.Count > 1)
			{
				// Progress counts one step per criterion in the list.
				Source.Stats.ChangeToStep(0, ListeCritmod.Count);
				Dictionary<int, string> Tailles;
				foreach (string critmod in ListeCritmod)
				{
					_StockIdeal.LoadFromCritMod(Source, SGBDM.ListeConnexions, critmod);
					Tailles = new Dictionary<int, string>();
					foreach (TLibTaille t in _StockIdeal.GrilleTaille.LibTailles)
					{
						Tailles.Add(t.Ordre, t.No_LibTaille);
					}
					foreach (_Donnee_Ref item in DicRef.Values)
						foreach (KeyValuePair<int, int> kv in item.DicTaille)
						{
							if (Tailles.ContainsKey(kv.Key))
							{
								CleArticle key = new CleArticle(critmod, item.No_Magasin, Tailles[kv.Key]);
								_StockIdeal.CreateOrUpdateQteIdeale(key, kv.Value);
							}
						}
					listInstruction = _StockIdeal.Sauvegarder(Source);
					if (listInstruction.Count > 0)
					{
						replyMessage = SGBDM.SendToReplicateur(Source, listInstruction);
						if (replyMessage.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
						{
							throw new RepException(replyMessage);
						}
					}
					Source.Stats.CurrentNbMade++;
				}
			}
		}

		/// <summary>
		/// Captures each row's non-negative size quantities, keyed by size Ordre, under its store
		/// number. Rows with no sizes are skipped, and two rows with the same store number make
		/// Dictionary.Add throw.
		/// </summary>
		internal Dictionary<string, _Donnee_Ref> SauveRef()
		{
			Dictionary<string, _Donnee_Ref> dic = new Dictionary<string, _Donnee_Ref>();
			foreach (BListViewItem item in browseQte.Items)
			{
				_Donnee_Ref d = new _Donnee_Ref();
				d.No_Magasin = Convert.ToString(item.data[0].Tag);
				for (int i = 2; i < browseQte.Columns.Count; i++)
				{
					TLibTaille aTaille = browseQte.Columns[i].Tag as TLibTaille;
					if (aTaille != null)
					{
						int NewQte = Convert.ToInt32(item.data[i].donnee);
						if (NewQte >= 0)
							d.DicTaille.Add(Convert.ToInt32(aTaille.Ordre), Convert.ToInt32(item.data[i].donnee));
					}
				}
				if (d.DicTaille.Count > 0)
					dic.Add(d.No_Magasin, d);
			}
			return dic;
		}

		#region Code généré par le Concepteur Windows Forms
		/// <summary>
		/// Nettoyage des ressources utilisées.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The designer container is disposed only on explicit disposal, before the base
			// control releases its own resources.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Code généré par le Concepteur de composant

		/// <summary>
		/// Méthode requise pour le support du concepteur - ne pas modifier
		/// le contenu de cette méthode avec l'éditeur de code.
		/// </summary>
		private void InitializeComponent()
		{
			this.vFlowPanelResizeQte = new MelnoBex.VFlowPanelResize();
			this.vPanelFlowMag = new MelnoBex.VPanelFlow();
			this.avMagasinQTe = new AvMagasin();
			this.vTabControlQte = new MelnoBex.VTabControl();
			this.vTabPage1 = new MelnoBex.VTabPage();
			this.browseQte = new Listes.ListeAvecBouton();
			this.bColMagasin = new Listes.BColumnHeader();
			this.bColTotal = new Listes.BColumnHeader();
			this.vMenuItemQtesAuto = new MelnoBex.VMenuItem();
			this.vMenuItemQtesOneCritInEachMag = new MelnoBex.VMenuItem();
			this.vMenuItemQtesAllCritInOneMag = new MelnoBex.VMenuItem();
			this.vMenuItemQtesAllCritInEachMag = new MelnoBex.VMenuItem();
			this.vMenuItemQtesAllTailles = new MelnoBex.VMenuItem();
			this.vMenuItemQtesAllEmptyFields = new MelnoBex.VMenuItem();
			this.vRetractGroupSaisieAuto = new MelnoBex.VRetractGroup2();
			this.vExplainationsQteAuto = new MelnoBex.Templates.VExplainations();
			this.vRadioButtonQteFixe = new MelnoBex.VRadioButton();
			this.vNumericUpDownQteAuto = new MelnoBex.VNumericUpDown();
			this.vRadioButtonPercentStock = new MelnoBex.VRadioButton();
			this.vRadioButtonPercentVentes = new MelnoBex.VRadioButton();
			this.vButtonSaisieAuto = new MelnoBex.Templates.VButtonTemplate();
			this.vTooltip1 = new MelnoBex.VTooltip();
			this.vFlowPanelResizeQte.SuspendLayout();
			this.vPanelFlowMag.SuspendLayout();
			this.vTabControlQte.SuspendLayout();
			this.vTabPage1.SuspendLayout();
			this.vRetractGroupSaisieAuto.vPanelContainer.SuspendLayout();
			this.vRetractGroupSaisieAuto.SuspendLayout();
			this.SuspendLayout();
			// 
			// vFlowPanelResizeQte
			// 
			this.vFlowPanelResizeQte.BackColor = System.Drawing.SystemColors.Control;
			this.vFlowPanelResizeQte.Controls.Add(this.vPanelFlowMag);
			this.vFlowPanelResizeQte.Dock = System.Windows.Forms.DockStyle.Top;
			this.vFlowPanelResizeQte.Location = new System.Drawing.Point(0, 0);
			this.vFlowPanelResizeQte.Name = "vFlowPanelResizeQte";
			this.vFlowPanelResizeQte.Size = new System.Drawing.Size(537, 57);
			this.vFlowPanelResizeQte.TabIndex = 1;
			this.vTooltip1.SetToolTip(this.vFlowPanelResizeQte, "");
			// 
			// vPanelFlowMag
			// 
			this.vPanelFlowMag.BackColor = System.Drawing.SystemColors.Control;
			this.vPanelFlowMag.Controls.Add(this.avMagasinQTe);
			this.vPanelFlowMag.ListPos = 1;
			this.vPanelFlowMag.Location = new System.Drawing.Point(0, 27);
			this.vPanelFlowMag.MinWidth = 352;
			this.vPanelFlowMag.Name = "vPanelFlowMag";
			this.vPanelFlowMag.Size = new System.Drawing.Size(300, 27);
			this.vPanelFlowMag.TabIndex = 1;
			this.vTooltip1.SetToolTip(this.vPanelFlowMag, "");
			// 
			// avMagasinQTe
			// 
			this.avMagasinQTe.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.avMagasinQTe.BackColor = System.Drawing.SystemColors.Control;
			this.avMagasinQTe.Checked = true;
			this.avMagasinQTe.Location = new System.Drawing.Point(0, 0);
			this.avMagasinQTe.MinimumSize = new System.Drawing.Size(178, 0);
			this.avMagasinQTe.Name = "avMagasinQTe";
			this.avMagasinQTe.Size = new System.Drawing.Size(296, 21);
			this.avMagasinQTe.TabIndex = 0;
			this.avMagasinQTe.TMagasin = AvTextBox.AvMagasin.TypeAvMagasin.AvecToutStr;
			this.vTooltip1.SetToolTip(this.avMagasinQTe, "");
			this.avMagasinQTe.DataChanged += new System.EventHandler(this.avMagasinQTe_DataChanged);
			// 
			// vTabControlQte
			// 
			this.vTabControlQte.Controls.Add(this.vTabPage1);
			this.vTabControlQte.Dock = System.Windows.Forms.DockStyle.Fill;
			this.vTabControlQte.Location = new System.Drawing.Point(0, 151);
			this.vTabControlQte.Name = "vTabControlQte";
			this.vTabControlQte.SelectedIndex = 0;
			this.vTabControlQte.Size = new System.Drawing.Size(537, 212);
			this.vTabControlQte.TabIndex = 0;
			this.vTabControlQte.TabStop = false;
			this.vTooltip1.SetToolTip(this.vTabControlQte, "");
			// 
			// vTabPage1
			// 
			this.vTabPage1.Controls.Add(this.browseQte);
			this.vTabPage1.Location = new System.Drawing.Point(4, 22);
			this.vTabPage1.Name = "vTabPage1";
			this.vTabPage1.Size = new System.Drawing.Size(529, 186);
			this.vTabPage1.TabIndex = 0;
			this.vTabPage1.Text = "Par défaut";
			this.vTooltip1.SetToolTip(this.vTabPage1, "");
			this.vTabPage1.UseVisualStyleBackColor = true;
			// 
			// browseQte
			// 
			this.browseQte.ActiveLecture = false;
			this.browseQte.AllowDrop = true;
			this.browseQte.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
			this.browseQte.BackColor_ligne2 = System.Drawing.SystemColors.Window;
			this.browseQte.BCreer = null;
			this.browseQte.BModifier = null;
			this.browseQte.BSelect = null;
			this.browseQte.BSupprimer = null;
			this.browseQte.ColorDisable = System.Drawing.SystemColors.GrayText;
			this.browseQte.ColorFondTotal = System.Drawing.SystemColors.Window;
			this.browseQte.ColorGrille = System.Drawing.Color.LightGray;
			this.browseQte.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(233)))), ((int)(((byte)(242)))), ((int)(((byte)(250)))));
			this.browseQte.ColorSelectContour = System.Drawing.SystemColors.Highlight;
			this.browseQte.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(189)))), ((int)(((byte)(219)))), ((int)(((byte)(248)))));
			this.browseQte.ColorTotal = System.Drawing.SystemColors.WindowText;
			this.browseQte.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColMagasin,
            this.bColTotal});
			this.browseQte.Dock = System.Windows.Forms.DockStyle.Fill;
			this.browseQte.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
			this.browseQte.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
			this.browseQte.Location = new System.Drawing.Point(0, 0);
			this.browseQte.Name = "browseQte";
			this.browseQte.SaisieBox = true;
			this.browseQte.SelectNiveauTree = 0;
			this.browseQte.SelectParClickDroit = true;
			this.browseQte.Size = new System.Drawing.Size(529, 186);
			this.browseQte.TabIndex = 0;
			this.browseQte.TailleHeader = 20;
			this.browseQte.Tailleligne = 18;
			this.browseQte.TailleSupHeader = 20;
			this.browseQte.Text = "browse1";
			this.vTooltip1.SetToolTip(this.browseQte, "Saisie des quantités (ALT + B)");
			this.browseQte.TreeColumn = null;
			this.browseQte.TypeFormSaisie = "";
			this.browseQte.EvAvantSelectedIndexChanged += new System.EventHandler<System.ComponentModel.CancelEventArgs>(this.browseQte_EvAvantSelectedIndexChanged);
			this.browseQte.EvColonneEdit += new Listes.BListView.PEdit(this.browseQte_EvColonneEdit);
			this.browseQte.ApresGenerationList += new System.EventHandler(this.browseQte_ApresGenerationList);
			this.browseQte.ValideChampSaisie += new Listes.BListView.PEdit(this.browseQte_ValideChampSaisie);
			// 
			// bColMagasin
			// 
			this.bColMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColMagasin.ColForeColor = System.Drawing.Color.Black;
			this.bColMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColMagasin.IconPackImg = null;
			this.bColMagasin.ImageIndex = 0;
			this.bColMagasin.ListView = this.browseQte;
			this.bColMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColMagasin.Text = "Magasins";
			this.bColMagasin.VideSiDouble = true;
			this.bColMagasin.Width = 75;
			// 
			// bColTotal
			// 
			this.bColTotal.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColTotal.ColForeColor = System.Drawing.Color.Black;
			this.bColTotal.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColTotal.ForeColor = System.Drawing.SystemColors.ControlText;
			this.bColTotal.FormatChamp = Listes.ColumnCasing.Entier0;
			this.bColTotal.IconPackImg = null;
			this.bColTotal.ListView = this.browseQte;
			this.bColTotal.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
			this.bColTotal.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.bColTotal.Text = "Total";
			this.bColTotal.Width = 55;
			// 
			// vMenuItemQtesAuto
			// 
			this.vMenuItemQtesAuto.Image = null;
			this.vMenuItemQtesAuto.ImageFromIconPack = null;
			this.vMenuItemQtesAuto.Index = -1;
			this.vMenuItemQtesAuto.MenuItems.AddRange(new MelnoBex.VMenuItem[] {
            this.vMenuItemQtesOneCritInEachMag,
            this.vMenuItemQtesAllCritInOneMag,
            this.vMenuItemQtesAllCritInEachMag,
            this.vMenuItemQtesAllTailles,
            this.vMenuItemQtesAllEmptyFields});
			this.vMenuItemQtesAuto.Text = "Changement automatique des quantités pour ...";
			// 
			// vMenuItemQtesOneCritInEachMag
			// 
			this.vMenuItemQtesOneCritInEachMag.Image = null;
			this.vMenuItemQtesOneCritInEachMag.ImageFromIconPack = null;
			this.vMenuItemQtesOneCritInEachMag.Index = 0;
			this.vMenuItemQtesOneCritInEachMag.OwnerDraw = true;
			this.vMenuItemQtesOneCritInEachMag.Text = "Le critère dans tous les magasins (Ctrl + F6)";
			this.vMenuItemQtesOneCritInEachMag.Click += new System.EventHandler(this.vMenuItemQtesOneCritInEachMag_Click);
			// 
			// vMenuItemQtesAllCritInOneMag
			// 
			this.vMenuItemQtesAllCritInOneMag.Image = null;
			this.vMenuItemQtesAllCritInOneMag.ImageFromIconPack = null;
			this.vMenuItemQtesAllCritInOneMag.Index = 1;
			this.vMenuItemQtesAllCritInOneMag.OwnerDraw = true;
			this.vMenuItemQtesAllCritInOneMag.Text = "Tous critères dans le magasin (Ctrl + F7)";
			this.vMenuItemQtesAllCritInOneMag.Click += new System.EventHandler(this.vMenuItemQtesAllCritInOneMag_Click);
			// 
			// vMenuItemQtesAllCritInEachMag
			// 
			this.vMenuItemQtesAllCritInEachMag.Image = null;
			this.vMenuItemQtesAllCritInEachMag.ImageFromIconPack = null;
			this.vMenuItemQtesAllCritInEachMag.Index = 2;
			this.vMenuItemQtesAllCritInEachMag.OwnerDraw = true;
			this.vMenuItemQtesAllCritInEachMag.Text = "Tous critères dans tous magasins (Ctrl + F5)";
			this.vMenuItemQtesAllCritInEachMag.Click += new System.EventHandler(this.vMenuItemQtesAllCritInEachMag_Click);
			// 
			// vMenuItemQtesAllTailles
			// 
			this.vMenuItemQtesAllTailles.Image = null;
			this.vMenuItemQtesAllTailles.ImageFromIconPack = null;
			this.vMenuItemQtesAllTailles.Index = 3;
			this.vMenuItemQtesAllTailles.OwnerDraw = true;
			this.vMenuItemQtesAllTailles.Text = "Toutes les tailles existantes (Ctrl + F9)";
			this.vMenuItemQtesAllTailles.Click += new System.EventHandler(this.vMenuItemQtesAllTailles_Click);
			// 
			// vMenuItemQtesAllEmptyFields
			// 
			this.vMenuItemQtesAllEmptyFields.Image = null;
			this.vMenuItemQtesAllEmptyFields.ImageFromIconPack = null;
			this.vMenuItemQtesAllEmptyFields.Index = 4;
			this.vMenuItemQtesAllEmptyFields.OwnerDraw = true;
			this.vMenuItemQtesAllEmptyFields.Text = "Toutes les zones vides (Ctrl + F8)";
			this.vMenuItemQtesAllEmptyFields.Click += new System.EventHandler(this.vMenuItemQtesAllEmptyFields_Click);
			// 
			// vRetractGroupSaisieAuto
			// 
			this.vRetractGroupSaisieAuto.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
			this.vRetractGroupSaisieAuto.BackColor = System.Drawing.SystemColors.Control;
			this.vRetractGroupSaisieAuto.Dock = System.Windows.Forms.DockStyle.Top;
			this.vRetractGroupSaisieAuto.Location = new System.Drawing.Point(0, 57);
			this.vRetractGroupSaisieAuto.MinimumSize = new System.Drawing.Size(1, 15);
			this.vRetractGroupSaisieAuto.Name = "vRetractGroupSaisieAuto";
			this.vRetractGroupSaisieAuto.Size = new System.Drawing.Size(537, 94);
			this.vRetractGroupSaisieAuto.TabIndex = 2;
			this.vRetractGroupSaisieAuto.Title = "Saisie automatique";
			this.vTooltip1.SetToolTip(this.vRetractGroupSaisieAuto, "");
			this.vRetractGroupSaisieAuto.UseLeftMargin = false;
			// 
			// _vPanelContainer
			// 
			this.vRetractGroupSaisieAuto.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
			this.vRetractGroupSaisieAuto.vPanelContainer.Controls.Add(this.vExplainationsQteAuto);
			this.vRetractGroupSaisieAuto.vPanelContainer.Controls.Add(this.vRadioButtonQteFixe);
			this.vRetractGroupSaisieAuto.vPanelContainer.Controls.Add(this.vNumericUpDownQteAuto);
			this.vRetractGroupSaisieAuto.vPanelContainer.Controls.Add(this.vRadioButtonPercentStock);
			this.vRetractGroupSaisieAuto.vPanelContainer.Controls.Add(this.vRadioButtonPercentVentes);
			this.vRetractGroupSaisieAuto.vPanelContainer.Controls.Add(this.vButtonSaisieAuto);
			this.vRetractGroupSaisieAuto.vPanelContainer.Location = new System.Drawing.Point(0, 21);
			this.vRetractGroupSaisieAuto.vPanelContainer.Name = "_vPanelContainer";
			this.vRetractGroupSaisieAuto.vPanelContainer.Size = new System.Drawing.Size(537, 73);
			this.vRetractGroupSaisieAuto.vPanelContainer.TabIndex = 2;
			this.vTooltip1.SetToolTip(this.vRetractGroupSaisieAuto.vPanelContainer, "");
			// 
			// vExplainationsQteAuto
			// 
			this.vExplainationsQteAuto.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
			this.vExplainationsQteAuto.BackColor = System.Drawing.SystemColors.Control;
			this.vExplainationsQteAuto.ColorFix = true;
			this.vExplainationsQteAuto.ForeColor = System.Drawing.SystemColors.Highlight;
			this.vExplainationsQteAuto.Image = null;
			this.vExplainationsQteAuto.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
			this.vExplainationsQteAuto.Location = new System.Drawing.Point(12, 5);
			this.vExplainationsQteAuto.Name = "vExplainationsQteAuto";
			this.vExplainationsQteAuto.Size = new System.Drawing.Size(521, 33);
			this.vExplainationsQteAuto.TabIndex = 0;
			this.vExplainationsQteAuto.Text = "Explications sur la saisie automatique";
			this.vExplainationsQteAuto.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vTooltip1.SetToolTip(this.vExplainationsQteAuto, "");
			// 
			// vRadioButtonQteFixe
			// 
			this.vRadioButtonQteFixe.AutoSize = true;
			this.vRadioButtonQteFixe.BackColor = System.Drawing.SystemColors.Control;
			this.vRadioButtonQteFixe.Location = new System.Drawing.Point(297, 45);
			this.vRadioButtonQteFixe.Name = "vRadioButtonQteFixe";
			this.vRadioButtonQteFixe.Size = new System.Drawing.Size(84, 17);
			this.vRadioButtonQteFixe.TabIndex = 4;
			this.vRadioButtonQteFixe.Text = "Quantité &fixe";
			this.vTooltip1.SetToolTip(this.vRadioButtonQteFixe, "");
			this.vRadioButtonQteFixe.UseVisualStyleBackColor = true;
			this.vRadioButtonQteFixe.CheckedChanged += new System.EventHandler(this.vRadioButtonQteFixe_CheckedChanged);
			// 
			// vNumericUpDownQteAuto
			// 
			this.vNumericUpDownQteAuto.BackColor = System.Drawing.SystemColors.Window;
			this.vNumericUpDownQteAuto.ForeColor = System.Drawing.SystemColors.WindowText;
			this.vNumericUpDownQteAuto.Location = new System.Drawing.Point(15, 41);
			this.vNumericUpDownQteAuto.Name = "vNumericUpDownQteAuto";
			this.vNumericUpDownQteAuto.Size = new System.Drawing.Size(62, 21);
			this.vNumericUpDownQteAuto.TabIndex = 1;
			this.vTooltip1.SetToolTip(this.vNumericUpDownQteAuto, "");
			// 
			// vRadioButtonPercentStock
			// 
			this.vRadioButtonPercentStock.AutoSize = true;
			this.vRadioButtonPercentStock.BackColor = System.Drawing.SystemColors.Control;
			this.vRadioButtonPercentStock.Location = new System.Drawing.Point(205, 44);
			this.vRadioButtonPercentStock.Name = "vRadioButtonPercentStock";
			this.vRadioButtonPercentStock.Size = new System.Drawing.Size(77, 17);
			this.vRadioButtonPercentStock.TabIndex = 3;
			this.vRadioButtonPercentStock.Text = "% du st&ock";
			this.vTooltip1.SetToolTip(this.vRadioButtonPercentStock, "");
			this.vRadioButtonPercentStock.UseVisualStyleBackColor = true;
			this.vRadioButtonPercentStock.CheckedChanged += new System.EventHandler(this.vRadioButtonPercentStock_CheckedChanged);
			// 
			// vRadioButtonPercentVentes
			// 
			this.vRadioButtonPercentVentes.AutoSize = true;
			this.vRadioButtonPercentVentes.BackColor = System.Drawing.SystemColors.Control;
			this.vRadioButtonPercentVentes.Checked = true;
			this.vRadioButtonPercentVentes.Location = new System.Drawing.Point(98, 44);
			this.vRadioButtonPercentVentes.Name = "vRadioButtonPercentVentes";
			this.vRadioButtonPercentVentes.Size = new System.Drawing.Size(88, 17);
			this.vRadioButtonPercentVentes.TabIndex = 2;
			this.vRadioButtonPercentVentes.TabStop = true;
			this.vRadioButtonPercentVentes.Text = "% des ve&ntes";
			this.vTooltip1.SetToolTip(this.vRadioButtonPercentVentes, "");
			this.vRadioButtonPercentVentes.UseVisualStyleBackColor = true;
			this.vRadioButtonPercentVentes.CheckedChanged += new System.EventHandler(this.vRadioButtonPercentVentes_CheckedChanged);
			// 
			// vButtonSaisieAuto
			// 
			this.vButtonSaisieAuto.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.vButtonSaisieAuto.ButtonTemplate = MelnoBex.Templates.VButtonTemplateType.Apply;
			this.vButtonSaisieAuto.IconSize = 32;
			this.vButtonSaisieAuto.Image = null;
			this.vButtonSaisieAuto.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.vButtonSaisieAuto.ImageFromIconPack = "Appliquer";
			this.vButtonSaisieAuto.Location = new System.Drawing.Point(462, 48);
			this.vButtonSaisieAuto.MultiLineLabel = true;
			this.vButtonSaisieAuto.Name = "vButtonSaisieAuto";
			this.vButtonSaisieAuto.Size = new System.Drawing.Size(75, 23);
			this.vButtonSaisieAuto.TabIndex = 5;
			this.vButtonSaisieAuto.Text = "Appli&quer";
			this.vTooltip1.SetToolTip(this.vButtonSaisieAuto, "Applique toutes les modifications sans fermer la fenêtre");
			this.vButtonSaisieAuto.UseVisualStyleBackColor = true;
			this.vButtonSaisieAuto.Click += new System.EventHandler(this.vButtonSaisieAuto_Click);
			// 
			// BrowseStockIdeal
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.BackColor = System.Drawing.SystemColors.Control;
			this.Controls.Add(this.vTabControlQte);
			this.Controls.Add(this.vRetractGroupSaisieAuto);
			this.Controls.Add(this.vFlowPanelResizeQte);
			this.Name = "BrowseStockIdeal";
			this.Size = new System.Drawing.Size(537, 363);
			this.vTooltip1.SetToolTip(this, "");
			this.Enter += new System.EventHandler(this.BrowseStockIdeal_Enter);
			this.vFlowPanelResizeQte.ResumeLayout(false);
			this.vPanelFlowMag.ResumeLayout(false);
			this.vTabControlQte.ResumeLayout(false);
			this.vTabPage1.ResumeLayout(false);
			this.vRetractGroupSaisieAuto.vPanelContainer.ResumeLayout(false);
			this.vRetractGroupSaisieAuto.vPanelContainer.PerformLayout();
			this.vRetractGroupSaisieAuto.ResumeLayout(false);
			this.vRetractGroupSaisieAuto.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#endregion

	}
}
