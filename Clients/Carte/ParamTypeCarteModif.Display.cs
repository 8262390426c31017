/*
 * Keeps the card-type editing form's controls in line with its current selections, and handles its
 * small button and browse events. Most change handlers lead to _ControlAffichage, which reads the
 * validity, card-type, trigger and advantage combos and several checkboxes, then shows, hides,
 * enables or disables fields and adds or removes tab pages to match. A card-type change first
 * settles the option object, replacing it and clearing the selectors only when the type really
 * differs. It then calls _Affecte and refreshes the layout. The point-list buttons append a zero
 * row ready for editing, or remove the selected row.
 */
#region Using directives

using System;
using System.Collections.Generic;
using System.Data.SqlTypes;
using System.Drawing;
using System.Windows.Forms;

using TemplateRecord;
using LoadResources;
using DalvaFen;
using Listes;
using AvControl;

using GestionBase;

using ImpressionDirect;
using Browse;
using Parametre;

#endregion

namespace Clients.Carte {
	#region ParamTypeCarteModif

	public partial class ParamTypeCarteModif : RecordTClassWrite {

		/// <summary>
		/// Can be called any number of times from any change event. Every branch sets each control
		/// it handles, and tab pages are added only when IndexOf reports them absent and removed
		/// only when present, so no page is ever duplicated or removed twice.
		/// </summary>
		private void _ControlAffichage() {
			// The encoding field can be used only while the coding checkbox is ticked.
			if(vCheckCodage.Checked) {
				vEncodage.Enabled = true;
			} else {
				vEncodage.Enabled = false;
			}

			// The `as Validite?` cast gives null when nothing is selected or the item is not a
			// Validite, so that case falls to default, which hides every date field and forces
			// auto-change off and locked.
			switch(avValidite.SelectedItem as GestionBase.Carte.Validite?) {
				// Fixed-date validity shows the fixed date and the script date and hides the day
				// count, leaving auto-change up to the user.
				case GestionBase.Carte.Validite.AnDateFix:
					vFix.Visible = true;
					vNbj.Visible = false;
					vNumericNbj.Visible = false;
					vScriptDate.Visible = true;
					vCheckAutoChange.Enabled = true;
					break;
				// This mode shows the day count instead of the dates, and auto-change stays
				// optional.
				case GestionBase.Carte.Validite.JoursMaj:
					vCheckAutoChange.Enabled = true;
					vFix.Visible = false;
					vNbj.Visible = true;
					vNumericNbj.Visible = true;
					vScriptDate.Visible = false;
					break;
				// This mode also shows the day count, but auto-change is forced on and locked, so
				// the user cannot turn it off.
				case GestionBase.Carte.Validite.JoursFix:
					vCheckAutoChange.Checked = true;
					vCheckAutoChange.Enabled = false;
					vFix.Visible = false;
					vNbj.Visible = true;
					vNumericNbj.Visible = true;
					vScriptDate.Visible = false;
					break;
				default:
					vCheckAutoChange.Checked = false;
					vCheckAutoChange.Enabled = false;
					vFix.Visible = false;
					vNbj.Visible = false;
					vNumericNbj.Visible = false;
					vScriptDate.Visible = false;
					break;
			}

			// The filter list and vCheckArtErr follow vCheckFiltre together.
			if(vCheckFiltre.Checked) {
				filters.Enabled = true;
				vCheckArtErr.Enabled = true;
			} else {
				filters.Enabled = false;
				vCheckArtErr.Enabled = false;
			}

			// The card type picks the main tab pages. Fidelite keeps only vFidelite, Point keeps
			// only vPoint and Remise keeps vRemise plus vTArrondi. Any other value, including
			// null, removes all four. For Fidelite, vTArrondi is decided later by the advantage
			// switch.
			switch(avTypeCarte.SelectedItem as GestionBase.Carte.TypeCarte?) {
				case GestionBase.Carte.TypeCarte.Fidelite:
					if(vTabTypeCarte.TabPages.IndexOf(vRemise) >= 0)
						vTabTypeCarte.TabPages.Remove(vRemise);
					if(vTabTypeCarte.TabPages.IndexOf(vPoint) >= 0)
						vTabTypeCarte.TabPages.Remove(vPoint);
					if(vTabTypeCarte.TabPages.IndexOf(vFidelite) < 0)
						vTabTypeCarte.TabPages.Add(vFidelite);

					// The trigger sets the threshold column's caption and format. Article triggers
					// count articles as integers, ticket-maximum triggers take a monetary amount,
					// and TicketSimple counts passages. Invalidate repaints the list so the new
					// caption and format appear. With no trigger, the tier, list and advantage
					// controls are disabled and the caption is cleared.
					switch(avFideliteDeclancheur.SelectedItem as GestionBase.Carte.Declancheur?) {
						case GestionBase.Carte.Declancheur.ArticleQte:
						case GestionBase.Carte.Declancheur.ArticleMontant:
							bFideliteSeuil.Text = LoadPack.Translate("Nombre d'articles");
							bFideliteSeuil.FormatChamp = ColumnCasing.Entier;
							ListeFideliteSeuil.Invalidate();
							vFideliteRepate.Enabled = true;
							vFidelitePaliers.Enabled = true;
							ListeFideliteSeuil.Enabled = true;
							vFideliteAvantage.Enabled = true;
							break;
						case GestionBase.Carte.Declancheur.TicketMaxiSomme:
						case GestionBase.Carte.Declancheur.TicketMaxiNombre:
							bFideliteSeuil.Text = LoadPack.Translate("Montant");
							bFideliteSeuil.FormatChamp = ColumnCasing.Monetaire;
							ListeFideliteSeuil.Invalidate();
							vFideliteRepate.Enabled = true;
							vFidelitePaliers.Enabled = true;
							ListeFideliteSeuil.Enabled = true;
							vFideliteAvantage.Enabled = true;
							break;
						case GestionBase.Carte.Declancheur.TicketSimple:
							bFideliteSeuil.Text = LoadPack.Translate("Nombre de passages");
							bFideliteSeuil.FormatChamp = ColumnCasing.Entier;
							ListeFideliteSeuil.Invalidate();
							vFideliteRepate.Enabled = true;
							vFidelitePaliers.Enabled = true;
							ListeFideliteSeuil.Enabled = true;
							vFideliteAvantage.Enabled = true;
							break;
						default:
							vFideliteRepate.Enabled = false;
							vFidelitePaliers.Enabled = false;
							ListeFideliteSeuil.Enabled = false;
							vFideliteAvantage.Enabled = false;
							bFideliteSeuil.Text = "";
							break;
					}
					// The counter option applies only to TicketSimple and ArticleQte. For any
					// other trigger it is unticked as well as disabled, so a hidden tick cannot
					// stay set.
					switch(avFideliteDeclancheur.SelectedItem as GestionBase.Carte.Declancheur?) {
						case GestionBase.Carte.Declancheur.TicketSimple:
						case GestionBase.Carte.Declancheur.ArticleQte:
							vCheckCompteur.Enabled = true;
							break;
						default:
							vCheckCompteur.Enabled = false;
							vCheckCompteur.Checked = false;
							break;
					}

					//	AFFICHAGE DES BONS DE FIDELTE
					if(vFideliteCadeaux.Checked) {
						// The gift page follows the gifts checkbox and is added or removed without
						// touching the other advantage pages.
						if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabCadeaux) < 0)
							vFideliteTabAvantage.TabPages.Add(vFideliteTabCadeaux);
					} else {
						if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabCadeaux) >= 0)
							vFideliteTabAvantage.TabPages.Remove(vFideliteTabCadeaux);
					}
					//	AFFICHAGE AVANTAGE
					switch(avFideliteAvantage.SelectedItem as GestionBase.Carte.Avantage?) {
						// Both percentage advantages show only the percentage page and also put
						// the rounding tab vTArrondi on the main tabs. Every other advantage
						// removes vTArrondi, so a loyalty card shows rounding only for percentage
						// advantages.
						case GestionBase.Carte.Avantage.PourcentageTotal:
						case GestionBase.Carte.Avantage.PourcentageDebit:
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMessage) >= 0)
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabMessage);
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMontanFix) >= 0)
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabMontanFix);
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabP100) < 0)
								vFideliteTabAvantage.TabPages.Add(vFideliteTabP100);
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabSArticle) >= 0)
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabSArticle);
							if(vTabTypeCarte.TabPages.IndexOf(vTArrondi) < 0)
								vTabTypeCarte.TabPages.Add(vTArrondi);
							break;
						// A fixed-amount advantage shows only the fixed-amount page.
						case GestionBase.Carte.Avantage.Montant:
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMessage) >= 0)
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabMessage);
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMontanFix) < 0)
								vFideliteTabAvantage.TabPages.Add(vFideliteTabMontanFix);
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabP100) >= 0)
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabP100);
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabSArticle) >= 0)
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabSArticle);
							if(vTabTypeCarte.TabPages.IndexOf(vTArrondi) >= 0)
								vTabTypeCarte.TabPages.Remove(vTArrondi);
							break;
						// A per-article advantage shows only the per-article page.
						case GestionBase.Carte.Avantage.SelonArticle:
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMessage) >= 0)
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabMessage);
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMontanFix) >= 0)
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabMontanFix);
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabP100) >= 0)
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabP100);
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabSArticle) < 0)
								vFideliteTabAvantage.TabPages.Add(vFideliteTabSArticle);
							if(vTabTypeCarte.TabPages.IndexOf(vTArrondi) >= 0)
								vTabTypeCarte.TabPages.Remove(vTArrondi);
							break;
						// A message advantage shows only the message page.
						case GestionBase.Carte.Avantage.TypeMessage:
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMessage) < 0)
								vFideliteTabAvantage.TabPages.Add(vFideliteTabMessage);
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMontanFix) >= 0)
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabMontanFix);
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabP100) >= 0)
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabP100);
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabSArticle) >= 0)
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabSArticle);
							if(vTabTypeCarte.TabPages.IndexOf(vTArrondi) >= 0)
								vTabTypeCarte.TabPages.Remove(vTArrondi);
							break;
						// With no advantage selected, all four advantage pages and the rounding
						// tab are removed.
						default:
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMessage) >= 0)
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabMessage);
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabMontanFix) >= 0)
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabMontanFix);
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabP100) >= 0)
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabP100);
							if(vFideliteTabAvantage.TabPages.IndexOf(vFideliteTabSArticle) >= 0)
								vFideliteTabAvantage.TabPages.Remove(vFideliteTabSArticle);
							if(vTabTypeCarte.TabPages.IndexOf(vTArrondi) >= 0)
								vTabTypeCarte.TabPages.Remove(vTArrondi);
							break;
					}
					break;
				// A point card never shows the rounding tab, whatever its advantages.
				case GestionBase.Carte.TypeCarte.Point:
					if(vTabTypeCarte.TabPages.IndexOf(vRemise) >= 0)
						vTabTypeCarte.TabPages.Remove(vRemise);
					if(vTabTypeCarte.TabPages.IndexOf(vPoint) < 0)
						vTabTypeCarte.TabPages.Add(vPoint);
					if(vTabTypeCarte.TabPages.IndexOf(vFidelite) >= 0)
						vTabTypeCarte.TabPages.Remove(vFidelite);
					if(vTabTypeCarte.TabPages.IndexOf(vTArrondi) >= 0)
						vTabTypeCarte.TabPages.Remove(vTArrondi);

					// The caption and format rules match the loyalty trigger switch but apply to
					// the point threshold list. Each case sets vFideliteAvantage to the same
					// enabled state as vPointAvantage.
					switch(avPointDeclancheur.SelectedItem as GestionBase.Carte.Declancheur?) {
						case GestionBase.Carte.Declancheur.ArticleQte:
						case GestionBase.Carte.Declancheur.ArticleMontant:
							bPointSeuil.Text = LoadPack.Translate("Nombre d'articles");
							bPointSeuil.FormatChamp = ColumnCasing.Entier;
							ListePointSeuil.Invalidate();
							vPointRepate.Enabled = true;
							vPointPaliers.Enabled = true;
							ListePointSeuil.Enabled = true;
							vFideliteAvantage.Enabled = true;
							vPointAvantage.Enabled = true;
							break;
						case GestionBase.Carte.Declancheur.TicketMaxiSomme:
						case GestionBase.Carte.Declancheur.TicketMaxiNombre:
							bPointSeuil.Text = LoadPack.Translate("Montant");
							bPointSeuil.FormatChamp = ColumnCasing.Monetaire;
							ListePointSeuil.Invalidate();
							vPointRepate.Enabled = true;
							vPointPaliers.Enabled = true;
							ListePointSeuil.Enabled = true;
							vFideliteAvantage.Enabled = true;
							vPointAvantage.Enabled = true;
							break;
						case GestionBase.Carte.Declancheur.TicketSimple:
							bPointSeuil.Text = LoadPack.Translate("Nombre de passages");
							bPointSeuil.FormatChamp = ColumnCasing.Entier;
							ListePointSeuil.Invalidate();
							vPointRepate.Enabled = true;
							vPointPaliers.Enabled = true;
							ListePointSeuil.Enabled = true;
							vFideliteAvantage.Enabled = true;
							vPointAvantage.Enabled = true;
							break;
						default:
							vPointRepate.Enabled = false;
							vPointPaliers.Enabled = false;
							ListePointSeuil.Enabled = false;
							vFideliteAvantage.Enabled = false;
							bPointSeuil.Text = "";
							vPointAvantage.Enabled = false;
							break;
					}

					//	AFFICHAGE DES BONS DE FIDELTE
					if(vPointCadeaux.Checked) {
						// Unlike the loyalty advantages, which are exclusive, each point advantage
						// page follows its own checkbox, so any combination of gift, money and
						// percentage pages can be shown at once.
						if(vPointTabAvantage.TabPages.IndexOf(vPointTabCadeaux) < 0)
							vPointTabAvantage.TabPages.Add(vPointTabCadeaux);
					} else {
						if(vPointTabAvantage.TabPages.IndexOf(vPointTabCadeaux) >= 0)
							vPointTabAvantage.TabPages.Remove(vPointTabCadeaux);
					}
					//	AFFICHAGE DES PTS ARGENT
					if(vPointMontant.Checked) {
						// The money page appears only while vPointMontant is ticked.
						if(vPointTabAvantage.TabPages.IndexOf(vPointTabMontant) < 0)
							vPointTabAvantage.TabPages.Add(vPointTabMontant);
					} else {
						if(vPointTabAvantage.TabPages.IndexOf(vPointTabMontant) >= 0)
							vPointTabAvantage.TabPages.Remove(vPointTabMontant);
					}
					//	AFFICHAGE DES POURCENTAGE
					if(vPointPourcentage.Checked) {
						// The percentage page appears only while vPointPourcentage is ticked.
						if(vPointTabAvantage.TabPages.IndexOf(vPointTabPourcentage) < 0)
							vPointTabAvantage.TabPages.Add(vPointTabPourcentage);
					} else {
						if(vPointTabAvantage.TabPages.IndexOf(vPointTabPourcentage) >= 0)
							vPointTabAvantage.TabPages.Remove(vPointTabPourcentage);
					}
					break;
				// A discount card shows its own page and the rounding tab and removes the point
				// and loyalty pages.
				case GestionBase.Carte.TypeCarte.Remise:
					if(vTabTypeCarte.TabPages.IndexOf(vRemise) < 0)
						vTabTypeCarte.TabPages.Add(vRemise);
					if(vTabTypeCarte.TabPages.IndexOf(vPoint) >= 0)
						vTabTypeCarte.TabPages.Remove(vPoint);
					if(vTabTypeCarte.TabPages.IndexOf(vFidelite) >= 0)
						vTabTypeCarte.TabPages.Remove(vFidelite);
					if(vTabTypeCarte.TabPages.IndexOf(vTArrondi) < 0)
						vTabTypeCarte.TabPages.Add(vTArrondi);
					break;
				// With no card type selected, none of the type-specific pages stay visible.
				default:
					if(vTabTypeCarte.TabPages.IndexOf(vRemise) >= 0)
						vTabTypeCarte.TabPages.Remove(vRemise);
					if(vTabTypeCarte.TabPages.IndexOf(vPoint) >= 0)
						vTabTypeCarte.TabPages.Remove(vPoint);
					if(vTabTypeCarte.TabPages.IndexOf(vFidelite) >= 0)
						vTabTypeCarte.TabPages.Remove(vFidelite);
					if(vTabTypeCarte.TabPages.IndexOf(vTArrondi) >= 0)
						vTabTypeCarte.TabPages.Remove(vTArrondi);
					break;
			}

			// Model entry stays disabled while the record's reference converts to an empty string,
			// because vSModele_Click opens it with the card type's internal number.
			if(Convert.ToString(_Reference) == "") {
				vSModele.Enabled = false;
			} else {
				vSModele.Enabled = true;
			}
		}

		/// <summary>
		/// Shared change handler that only re-runs the layout. Unlike avTypeCarte_DataChanged, it
		/// never replaces the option object.
		/// </summary>
		private void _DataChanged(object sender, System.EventArgs e) {
			_ControlAffichage();
		}

		/// <summary>
		/// Each typed case replaces _OptionCarteSelect and clears _Selecteurs only when the current
		/// option's ActionCarte differs from the selection, so picking the same type again keeps
		/// options already entered. The cast of SelectedItem is reached only after a case has
		/// matched a non-null value. The default branch always resets to a plain TOptionCarte.
		/// </summary>
		private void avTypeCarte_DataChanged(object sender, System.EventArgs e) {
			switch(avTypeCarte.SelectedItem as GestionBase.Carte.TypeCarte?) {
				case GestionBase.Carte.TypeCarte.Fidelite:
					if(_OptionCarteSelect.ActionCarte != (GestionBase.Carte.TypeCarte)avTypeCarte.SelectedItem) {
						_OptionCarteSelect = new GestionBase.Carte.TFidelite();
						_Selecteurs.Clear();
					}
					break;
				case GestionBase.Carte.TypeCarte.Point:
					if(_OptionCarteSelect.ActionCarte != (GestionBase.Carte.TypeCarte)avTypeCarte.SelectedItem) {
						_OptionCarteSelect = new GestionBase.Carte.TPoint();
						_Selecteurs.Clear();
					}
					break;
				case GestionBase.Carte.TypeCarte.Remise:
					if(_OptionCarteSelect.ActionCarte != (GestionBase.Carte.TypeCarte)avTypeCarte.SelectedItem) {
						_OptionCarteSelect = new GestionBase.Carte.TRemise();
						_Selecteurs.Clear();
					}
					break;
				default:
					_OptionCarteSelect = new GestionBase.Carte.TOptionCarte();
					_Selecteurs.Clear();
					break;
			}
			// _Affecte runs once the option object is settled and before the layout refresh.
			_Affecte();
			_ControlAffichage();
		}

		/// <summary>
		/// Turning tiers on or off re-checks all four loyalty lists through
		/// _Controle_listeFidelite.
		/// </summary>
		private void vFidelitePaliers_DataChanged(object sender, System.EventArgs e) {
			_Controle_listeFidelite(ListeFideliteSeuil);
			_Controle_listeFidelite(ListeFideliteCadeaux);
			_Controle_listeFidelite(ListFidelitePourcentage);
			_Controle_listeFidelite(ListFideliteMontant);
		}

		/// <summary>
		/// Only the three point lists are re-checked, and the point gift list is not among them.
		/// </summary>
		private void vPointPaliers_DataChanged(object sender, System.EventArgs e) {
			_Controle_listePoint(ListePointSeuil);
			_Controle_listePoint(ListPointMontant);
			_Controle_listePoint(ListPointPourcentage);
		}

		/// <summary>
		/// The browse context is a two-item array holding the list's ClassWrites and the selector
		/// kind. The gift lists browse articles, while the loyalty article list browses families.
		/// </summary>
		private void TWListeFideliteCadeaux_EventCreation(object sender, Listes.BrowseEventDataArgs e) {
			e.BrowseContext = new object[] {
				TWListeFideliteCadeaux.ClassWrites,
				TypeSelecteur.Article
			};
		}

		private void TWListeFideliteArticle_EventCreation(object sender, Listes.BrowseEventDataArgs e) {
			e.BrowseContext = new object[] {
				TWListeFideliteArticle.ClassWrites,
				TypeSelecteur.Famille
			};
		}

		private void TWListePointCadeaux_EventCreation(object sender, Listes.BrowseEventDataArgs e) {
			e.BrowseContext = new object[] {
				TWListePointCadeaux.ClassWrites,
				TypeSelecteur.Article
			};
		}

		/// <summary>
		/// Runs after the shop browse has been built. A new card starts with every shop selected.
		/// An existing card reloads the shop numbers stored in _TypeCarte.CarteMagasins. Focus then
		/// moves to the label field.
		/// </summary>
		private void avMultiMagasin_BrowseGenerated(object sender, System.EventArgs e) {
			if(IsInCreation) {
				avMultiMagasin.SelectTousMagasin();
			} else {
				List<String> z = new List<String>();
				foreach(GestionBase.ClassWrite.TCarteMagasin k in _TypeCarte.CarteMagasins) {
					z.Add(k.No_Magasin);
				}
				avMultiMagasin.LoadListMags(z);
			}

			vLibelle.Focus();
		}

		private void vSModele_Click(object sender, System.EventArgs e) {
			// The model entry window opens for this card type's internal number and is owned by
			// the form that contains this control.
			new SaisieModeleCarte { No_Ent = _TypeCarte.No_Interne }.ShowOwned(this.FindForm());
		}

		/// <summary>
		/// AnnuleSaisie runs first so no cell editor is still open when the row is added. The new
		/// row holds two zero cells, then becomes the selection and opens for editing in its first
		/// column.
		/// </summary>
		private void vAddPoint_Click(object sender, System.EventArgs e) {
			ListPointMontant.AnnuleSaisie();
			ListPointMontant.Items.Add(new BListViewItem(new object[] {
				0,
				0
			}));
			ListPointMontant.Focus();
			ListPointMontant.Selected = ListPointMontant.Items.Count - 1;
			ListPointMontant.EditCase(ListPointMontant.Items.Count - 1, 0);
		}

		private void vSuppPoint_Click(object sender, System.EventArgs e) {
			// Nothing happens unless a valid row is selected.
			if(ListPointMontant.SelectValide()) {
				ListPointMontant.Items.Remove(ListPointMontant.Items[ListPointMontant.Selected]);
				if(ListPointMontant.Items.Count > 0) {
					// If the old index is no longer valid after the removal, for instance when the
					// last of three rows is removed, the selection moves to the new last row.
					if(!ListPointMontant.SelectValide()) {
						ListPointMontant.Selected = ListPointMontant.Items.Count - 1;
					}
					ListPointMontant.Focus();
					// Editing reopens on the first cell of the last row, whichever row stays
					// selected.
					ListPointMontant.EditCase(ListPointMontant.Items.Count - 1, 0);
				}
			}
		}

		/// <summary>
		/// Same steps as vAddPoint_Click, but for the percentage list: cancel any open edit, add a
		/// row of two zeros, select it and edit its first cell.
		/// </summary>
		private void vAddPointP_Click(object sender, System.EventArgs e) {
			ListPointPourcentage.AnnuleSaisie();
			ListPointPourcentage.Items.Add(new BListViewItem(new object[] {
				0,
				0
			}));
			ListPointPourcentage.Focus();
			ListPointPourcentage.Selected = ListPointPourcentage.Items.Count - 1;
			ListPointPourcentage.EditCase(ListPointPourcentage.Items.Count - 1, 0);
		}
	}

	#endregion

}
