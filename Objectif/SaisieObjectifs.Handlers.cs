/*
 * Event handlers of the objectives entry form. Buttons copy the selected month's objectives to
 * other stores or sellers, apply last year's figures or another entity's figures scaled by a rate,
 * and spread store objectives across sellers. Checkboxes show or hide groups of four list columns.
 * _CalculCheck reads the column layout back into those checkboxes and the sort selector, and it
 * clears the shared _Action flag while doing so to mute the handlers it triggers. Graph tabs are
 * filled from the rows of listeObjectif1. The CheckMJ and CheckRelatif preferences are read after
 * the XML load and written before the XML save.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;

using Listes;
using Browse;
using ObnoTor;
using AvControl;
using Parametre;
using IOLicence;
using VReport;
using IOGraph = VReport.Graphs;
using VReport.Graphs.TypeDonnees;
using TemplateObjet.API;
using LoadResources;
using LienSGBDM;
using RepGestionSQL;
using DesignProgress;
using AvTextBox;
using GraphStat;

namespace Objectif
{
	/// <summary>
	/// Summary description for SaisiObj.
	/// </summary>
	public partial class SaisieObjectifs : ObnoTor.VForm
	{
		#region " Bouton Dupliquer mois seléctionné sur les autres Magasins "
		/// <summary>
		/// Copies the objectives of the month that contains avDate to every store picked in
		/// avMultiMag1. For a date of 15 March, the range passed to CopieObjectifs is 1 March to 31
		/// March.
		/// </summary>
		private void vDupliquation_Click(object sender, System.EventArgs e)
		{
			listeObjectif1.AnnuleSaisie();

			List<string> listEntites = avMultiMag1.GetListMags();
			// The current entity is taken out so it is not listed as a copy target. List.Remove
			// does nothing if the entity is absent.
			listEntites.Remove(_NoEntite);

			DateTime dateDebut = FormatDate.PremierJourDuMois(avDate.Date);
			DateTime dateFin = FormatDate.DernierJourDuMois(avDate.Date);
			CopieObjectifs(listEntites, dateDebut, dateFin);
		}
		#endregion

		#region " Bouton Dupliquer mois seléctionné sur les autres vendeurs "
		/// <summary>
		/// Does the same month copy as the store button, but the targets are the sellers picked in
		/// avMultiVd1 and the work goes to CopieObjectifsVendeurs.
		/// </summary>
		private void vButtonDVendeur_Click(object sender, System.EventArgs e)
		{
			listeObjectif1.AnnuleSaisie();

			List<string> listEntites = avMultiVd1.GetListVendeurs();
			listEntites.Remove(_NoEntite);

			DateTime dateDebut = FormatDate.PremierJourDuMois(avDate.Date);
			DateTime dateFin = FormatDate.DernierJourDuMois(avDate.Date);
			CopieObjectifsVendeurs(listEntites, dateDebut, dateFin);
		}
		#endregion

		#region " Bouton Appliquer pour les objectifs "
		/// <summary>
		/// Fills objectives from one of two sources, scaled by the percentage in vNmoins1. With
		/// vRAnnee_1, each date in the list takes the value of its matching prior-year day from
		/// _AN1Objectifs. With vRSelection, another entity's month is passed to Copie. vRObjectif
		/// picks the target value; otherwise the realised value is used.
		/// </summary>
		private void vApRepoter_Click(object sender, System.EventArgs e)
		{
			listeObjectif1.AnnuleSaisie();

			// The percentage entered is turned into a multiplier by dividing by 100.
			decimal taux = vNmoins1.Value / 100;
            if (vRAnnee_1.Checked) //AN-1
            {
                foreach (DateTime dt in listeObjectif1.Liste)
                {
                    DateTime MemeJour = dt;
                    // With vCheckMJ, the prior-year day comes from FormatDate.MemeJourAnn_1.
                    // Otherwise it is the same calendar date one year back, and DateTime.AddYears
                    // turns 29 February into 28 February.
                    if (vCheckMJ.Checked)
                        MemeJour = FormatDate.MemeJourAnn_1(dt);
                    else
                        MemeJour = dt.AddYears(-1);
                    if (vRObjectif.Checked)
                        _CurrentObjectifs.ModifierObjectif(_NoEntite, dt, _AN1Objectifs[_NoEntite][MemeJour].ObjectifToDo * taux);
                    else
                        _CurrentObjectifs.ModifierObjectif(_NoEntite, dt, _AN1Objectifs[_NoEntite][MemeJour].ObjectifDone * taux);
                }
                // The list is rebuilt once, after every date has been modified, not once per date.
                listeObjectif1.GeneListeNonThread();
            }
			else if (vRSelection.Checked)//Copie
			{
				// Stops when the chosen copy source fails the existence check, so Copie never
				// receives an invalid entity.
				if(!avRechFileObjCopie.CheckMustExist(true))
					return;
				
				string copyNoEntite = avRechFileObjCopie.Choix;
				// Only the month of the chosen date matters, so it is set to the first day of that
				// month.
				DateTime copyDate = FormatDate.PremierJourDuMois(avDateObjCopieMag.Date);
				bool copyObjectif = vRObjectif.Checked;

                Copie(copyNoEntite, copyDate, copyObjectif, taux);
			}
		}
		#endregion

	
		#region " Ventilation des objectifs magasin pour les vendeurs séléctionnés " 
		/// <summary>
		/// Adds the percentage in vVentilObjPerc of the store's objectives to each seller picked in
		/// avMultiVendeurs1, over the month of avDate. Unlike the duplicate buttons, the current
		/// entity is not removed from the list.
		/// </summary>
		private void vButtonVentilObj_Click(object sender, System.EventArgs e)
		{
			listeObjectif1.AnnuleSaisie();

			List<string> listEntites = avMultiVendeurs1.GetListVendeurs();
			DateTime dateDebut = FormatDate.PremierJourDuMois(avDate.Date);
			DateTime dateFin = FormatDate.DernierJourDuMois(avDate.Date);
			decimal perc = vVentilObjPerc.Value;
			AjoutePercPrevisionnelMagasin(listEntites, dateDebut, dateFin, perc);
		}
		#endregion

        /// <summary>
        /// Regenerates the list only when _Action is set, so changes made by code during
        /// _CalculCheck do not trigger a rebuild.
        /// </summary>
        private void vCheckMJ_CheckedChanged(object sender, EventArgs e)
        {
            if (_Action) listeObjectif1.GeneListeNonThread();
        }

        /// <summary>
        /// Like vCheckMJ, a rebuild happens only when _Action is set.
        /// </summary>
        private void vCheckRelatif_CheckedChanged(object sender, EventArgs e)
        {
            if (_Action) listeObjectif1.GeneListeNonThread();
        }

        /// <summary>
        /// Shows or hides the four current-year columns. The current-versus-prior-year variation
        /// column stays visible only when both vCheckO and vCheckOn are checked. Invalidate
        /// repaints the list without reloading data.
        /// </summary>
        private void vCheckO_CheckedChanged(object sender, EventArgs e)
        {
            if (!_Action)
                return;

            if (vCheckO.Checked)
            {
                bJour.Montrer();
                bObjectif.Montrer();
                bRealiser.Montrer();
                bVariation.Montrer();
            }
            else
            {
                bJour.Cacher();
                bObjectif.Cacher();
                bRealiser.Cacher();
                bVariation.Cacher();
            }
            if (vCheckO.Checked && vCheckOn.Checked)
            {
                bVariationAAnn_1.Montrer();
            }
            else
            {
                bVariationAAnn_1.Cacher();
            }

            listeObjectif1.Invalidate();
        }

        /// <summary>
        /// Handles the four prior-year columns in the same way, and applies the same two-checkbox
        /// rule to bVariationAAnn_1.
        /// </summary>
        private void vCheckOn_CheckedChanged(object sender, EventArgs e)
        {
            if (!_Action)
                return;

            if (vCheckOn.Checked)
            {
                bJour2.Montrer();
                bOjectifAnn_1.Montrer();
                bRaliserAnn_1.Montrer();
                bVariationAnn_1.Montrer();
            }
            else
            {
                bJour2.Cacher();
                bOjectifAnn_1.Cacher();
                bRaliserAnn_1.Cacher();
                bVariationAnn_1.Cacher();
            }
            if (vCheckO.Checked && vCheckOn.Checked)
            {
                bVariationAAnn_1.Montrer();
            }
            else
            {
                bVariationAAnn_1.Cacher();
            }
            listeObjectif1.Invalidate();
        }

        /// <summary>
        /// Gives the cumulative current-year columns the same show or hide logic. bVariationAAnn_1C
        /// needs both vCheckC and vCheckCn.
        /// </summary>
        private void vCheckC_CheckedChanged(object sender, EventArgs e)
        {
            if (!_Action)
                return;

            if (vCheckC.Checked)
            {
                bJourC.Montrer();
                bObjectifC.Montrer();
                bRealiserC.Montrer();
                bVariationC.Montrer();
            }
            else
            {
                bJourC.Cacher();
                bObjectifC.Cacher();
                bRealiserC.Cacher();
                bVariationC.Cacher();
            }
            if (vCheckC.Checked && vCheckCn.Checked)
            {
                bVariationAAnn_1C.Montrer();
            }
            else
            {
                bVariationAAnn_1C.Cacher();
            }
            listeObjectif1.Invalidate();
        }

        /// <summary>
        /// Gives the cumulative prior-year columns the same show or hide logic, tied to the same
        /// bVariationAAnn_1C rule.
        /// </summary>
        private void vCheckCn_CheckedChanged(object sender, EventArgs e)
        {
            if (!_Action)
                return;

            if (vCheckCn.Checked)
            {
                bJour2C.Montrer();
                bOjectifAnn_1C.Montrer();
                bRaliserAnn_1C.Montrer();
                bVariationAnn_1C.Montrer();
            }
            else
            {
                bJour2C.Cacher();
                bOjectifAnn_1C.Cacher();
                bRaliserAnn_1C.Cacher();
                bVariationAnn_1C.Cacher();
            }
            if (vCheckC.Checked && vCheckCn.Checked)
            {
                bVariationAAnn_1C.Montrer();
            }
            else
            {
                bVariationAAnn_1C.Cacher();
            }
            listeObjectif1.Invalidate();
        }

		/// <summary>
		/// After the XML settings are loaded, restores the two user preferences, with defaults of
		/// true for CheckMJ and false for CheckRelatif. It then syncs the checkboxes to the
		/// restored columns, switches the entity when Choix gives a value other than "" or "0", and
		/// loads objectives for avDate.
		/// </summary>
		private void SaisieObjectifs_ApresLectureXml(object sender, System.EventArgs e)
		{
            vCheckMJ.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam(NomDeSauveGarde, "CheckMJ", true);
            vCheckRelatif.Checked = (bool)Parametre.CurrentUser.ConfortParams.GetParam(NomDeSauveGarde, "CheckRelatif", false );
            _CalculCheck();

			// Maj avMagasin ou avVendeur
			if (Choix() != "" && Choix() != "0")
				ChangeEntite(Choix());

			LoadObjectifs(avDate.Date);
		}

        /// <summary>
        /// Maps the number of visible columns in a group of four to a checkbox state. 4 gives
        /// Checked, 0 gives Unchecked, and 1 to 3 gives Indeterminate, so 2 visible columns show a
        /// partial tick.
        /// </summary>
        private void _CheckBoxState(MelnoBex.VCheckBox CB, int cpt)
        {
            switch (cpt)
            {
                case 4:
                    CB.CheckState = CheckState.Checked;
                    break;
                case 0:
                    CB.CheckState = CheckState.Unchecked;
                    break;
                default:
                    CB.CheckState = CheckState.Indeterminate;
                    break;
            }
        }
        /// <summary>
        /// Counts the visible columns in each of the four groups and sets the matching checkbox.
        /// _Action is cleared first because setting CheckState can raise the CheckedChanged
        /// handlers, which would otherwise show or hide columns again.
        /// </summary>
        private void _CalculCheck()
        {
            _Action = false;
            int cpt = 0;
            if (!bJour.IsCacher()) cpt++;
            if (!bObjectif.IsCacher()) cpt++;
            if (!bRealiser.IsCacher()) cpt++;
            if (!bVariation.IsCacher()) cpt++;
            _CheckBoxState(vCheckO, cpt);
            cpt = 0;
            if (!bJour2.IsCacher()) cpt++;
            if (!bOjectifAnn_1.IsCacher()) cpt++;
            if (!bRaliserAnn_1.IsCacher()) cpt++;
            if (!bVariationAnn_1.IsCacher()) cpt++;
            _CheckBoxState(vCheckOn, cpt);

            cpt = 0;
            if (!bJourC.IsCacher()) cpt++;
            if (!bObjectifC.IsCacher()) cpt++;
            if (!bRealiserC.IsCacher()) cpt++;
            if (!bVariationC.IsCacher()) cpt++;
            _CheckBoxState(vCheckC, cpt);
            cpt = 0;
            if (!bJour2C.IsCacher()) cpt++;
            if (!bOjectifAnn_1C.IsCacher()) cpt++;
            if (!bRaliserAnn_1C.IsCacher()) cpt++;
            if (!bVariationAnn_1C.IsCacher()) cpt++;
            _CheckBoxState(vCheckCn, cpt);

            bool equals = true;
            // Each TrieRapide value indexes a stored column list in _Buffer. The loop compares
            // that list with the current columns position by position, using !=, and sets vTrie to
            // a value whose list matches.
            foreach (TrieRapide sel in Enum.GetValues(typeof(TrieRapide)))
            {
                equals = true;
                for (int index = 0; index < listeObjectif1.Columns.Count; index++)
                {
                    BColumnHeader col = listeObjectif1.Columns[index];
                    if (col != _Buffer[(int)sel][index])
                    {
                        equals = false;
                        break;
                    }

                }
                if (equals)
                    vTrie.SelectedItem = sel;
            }
            if (!equals)
                vTrie.SelectedItem = null;
            // Handlers are re-enabled only after every checkbox and vTrie have been set.
            _Action = true;
        }

		/// <summary>
		/// Saves the two preferences under NomDeSauveGarde so SaisieObjectifs_ApresLectureXml can
		/// read them back.
		/// </summary>
		private void SaisieObjectifs_AvantSauvegardXml(object sender, System.EventArgs e)
		{
            Parametre.CurrentUser.ConfortParams.SetParam(NomDeSauveGarde, "CheckMJ", vCheckMJ.Checked);
            Parametre.CurrentUser.ConfortParams.SetParam(NomDeSauveGarde, "CheckRelatif", vCheckRelatif.Checked);
        }

        /// <summary>
        /// A restored layout can change which columns are visible, so the checkboxes are recomputed
        /// without waiting on _Action.
        /// </summary>
        private void listeObjectif1_ApresRestaureColonnes(object sender, EventArgs e)
        {
            _CalculCheck();
        }

        private void listeObjectif1_ApresDefautColonne(object sender, EventArgs e)
        {
            _CalculCheck();
        }

        /// <summary>
        /// Skipped while _Action is cleared, which avoids recomputing during _CalculCheck's own
        /// updates.
        /// </summary>
        private void listeObjectif1_EventResizeColonne(object sender, EventArgs e)
        {
            if (!_Action) return;
            _CalculCheck();
        }

        private void listeObjectif1_ChangeColonneDePlace(object sender, EventArgsColonneChange e)
        {
            if (!_Action) return;
            _CalculCheck();
        }
        /// <summary>
        /// Returns an empty string here. Derived forms can override it.
        /// </summary>
        protected virtual string RequestMois()
        {
            return "";
        }

        /// <summary>
        /// Rebuilds the graph for the newly selected tab, using the current date, the all-entities
        /// flag and the chosen entity.
        /// </summary>
        private void vTabControlObjectif_SelectedIndexChanged(object sender, EventArgs e)
        {
            CalculGraph(avDate.Date, vCheckTout.Checked, Choix());
        }

        /// <summary>
        /// Does nothing unless a month or year graph tab is selected. On the year tab the series
        /// built here go unused and MajGraphStat does the work.
        /// </summary>
        private void CalculGraph(DateTime DateRef, bool Tous, string NoRef)
        {
            if (vTabControlObjectif.SelectedTab == vTabGrapheMois ||
                vTabControlObjectif.SelectedTab == vTabGrapheAnnee)
            {
                Serie Serie1 = new Serie(LoadPack.Translate("Objectif"), "#0.##", IOGraph.TypeGraphSerie.Histogramme);
                Serie Serie2 = new Serie(LoadPack.Translate("Réalisé"), "#0.##", IOGraph.TypeGraphSerie.Ligne);
                Serie Serie3 = new Serie(LoadPack.Translate("Objectif N-1"), "#0.##", IOGraph.TypeGraphSerie.Histogramme);
                Serie Serie4 = new Serie(LoadPack.Translate("Réalisé N-1"), "#0.##", IOGraph.TypeGraphSerie.Ligne);
                Serie Serie5 = new Serie(LoadPack.Translate("Variation"), "p", IOGraph.TypeGraphSerie.Ligne, 0);
                Serie Serie11 = new Serie(LoadPack.Translate("Variation N-1"), "p", IOGraph.TypeGraphSerie.Ligne, 0);
                Serie Serie12 = new Serie(LoadPack.Translate("Variation A/AN-1"), "p", IOGraph.TypeGraphSerie.Ligne, 0);
                Serie Serie6 = new Serie(LoadPack.Translate("Objectif cumulé"), "#0.##", IOGraph.TypeGraphSerie.Histogramme);
                Serie Serie7 = new Serie(LoadPack.Translate("Réalisé cumulé"), "#0.##", IOGraph.TypeGraphSerie.Ligne);
                Serie Serie8 = new Serie(LoadPack.Translate("Objectif cumulé N-1"), "#0.##", IOGraph.TypeGraphSerie.Histogramme);
                Serie Serie9 = new Serie(LoadPack.Translate("Réalisé cumulé N-1"), "#0.##", IOGraph.TypeGraphSerie.Ligne);
                Serie Serie10 = new Serie(LoadPack.Translate("Variation cumulé"), "p", IOGraph.TypeGraphSerie.Ligne, 0);
                Serie Serie13 = new Serie(LoadPack.Translate("Variation cumulé N-1"), "p", IOGraph.TypeGraphSerie.Ligne, 0);
                Serie Serie14 = new Serie(LoadPack.Translate("Variation cumulé A/AN-1"), "p", IOGraph.TypeGraphSerie.Ligne, 0);

                if (vTabControlObjectif.SelectedTab == vTabGrapheMois)
                {
                    for (int i = 0; i < listeObjectif1.Items.Count; i++)
                    {
                        // The cell in the day column must hold a DateTime, or this cast throws.
                        DateTime jour = (DateTime)listeObjectif1.Items[i].data[bJour.Index].Donnees[0];
                        string date = "";
                        // Without vCheckMJ the axis label is the day number, such as "15". With
                        // it, the label comes from _Transform of the day cell's data.
                        if (!vCheckMJ.Checked)
                            date = jour.Day.ToString();
                            else 
                        {
                            date = _Transform(Parametre.CurrentUser.Params, listeObjectif1.Items[i].data[bJour.Index].Donnees);
                        }
                        // Amount columns are read from Donnees[0], while the variation columns
                        // below are read from donnee and shown with the "p" format.
                        Serie1.Add(date, Convert.ToDecimal(listeObjectif1.Items[i].data[bObjectif.Index].Donnees[0]));
                        Serie2.Add(date, Convert.ToDecimal(listeObjectif1.Items[i].data[bRealiser.Index].Donnees[0]));
                        Serie3.Add(date, Convert.ToDecimal(listeObjectif1.Items[i].data[bOjectifAnn_1.Index].Donnees[0]));
                        Serie4.Add(date, Convert.ToDecimal(listeObjectif1.Items[i].data[bRaliserAnn_1.Index].Donnees[0]));
                        Serie5.Add(date, Convert.ToDecimal(listeObjectif1.Items[i].data[bVariation.Index].donnee));
                        Serie11.Add(date, Convert.ToDecimal(listeObjectif1.Items[i].data[bVariationAnn_1.Index].donnee));
                        Serie12.Add(date, Convert.ToDecimal(listeObjectif1.Items[i].data[bVariationAAnn_1.Index].donnee));
                        
                        Serie6.Add(date, Convert.ToDecimal(listeObjectif1.Items[i].data[bObjectifC.Index].Donnees[0]));
                        Serie7.Add(date, Convert.ToDecimal(listeObjectif1.Items[i].data[bRealiserC.Index].Donnees[0]));
                        Serie8.Add(date, Convert.ToDecimal(listeObjectif1.Items[i].data[bOjectifAnn_1C.Index].Donnees[0]));
                        Serie9.Add(date, Convert.ToDecimal(listeObjectif1.Items[i].data[bRaliserAnn_1C.Index].Donnees[0]));
                        Serie10.Add(date, Convert.ToDecimal(listeObjectif1.Items[i].data[bVariationC.Index].donnee));
                        Serie13.Add(date, Convert.ToDecimal(listeObjectif1.Items[i].data[bVariationAnn_1C.Index].donnee));
                        Serie14.Add(date, Convert.ToDecimal(listeObjectif1.Items[i].data[bVariationAAnn_1C.Index].donnee));
                    }
                    // EndGraph sits in finally so it runs even if a series fails to add. The
                    // series are grouped into three charts: objectives, cumulative values and
                    // percentage variations.
                    statistiqueMois.BeginGraph();
                    try
                    {
                        statistiqueMois.Stat.Clear();

                        statistiqueMois.Stat.Add("Objectif", Serie1);
                        statistiqueMois.Stat.Add("Objectif", Serie2);
                        statistiqueMois.Stat.Add("Objectif", Serie3);
                        statistiqueMois.Stat.Add("Objectif", Serie4);
                        statistiqueMois.Stat.Add("Cumule", Serie6);
                        statistiqueMois.Stat.Add("Cumule", Serie7);
                        statistiqueMois.Stat.Add("Cumule", Serie8);
                        statistiqueMois.Stat.Add("Cumule", Serie9);
                        statistiqueMois.Stat.Add("Variation\n(En pourcentage)", Serie5);
                        statistiqueMois.Stat.Add("Variation\n(En pourcentage)", Serie10);
                        statistiqueMois.Stat.Add("Variation\n(En pourcentage)", Serie11);
                        statistiqueMois.Stat.Add("Variation\n(En pourcentage)", Serie12);
                        statistiqueMois.Stat.Add("Variation\n(En pourcentage)", Serie13);
                        statistiqueMois.Stat.Add("Variation\n(En pourcentage)", Serie14);
                    }
                    finally
                    {
                        statistiqueMois.EndGraph();
                    }
                }
                else if (vTabControlObjectif.SelectedTab == vTabGrapheAnnee)
                {
                    MajGraphStat(DateRef, Tous, NoRef);
                }
            }
        }

        /// <summary>
        /// In all-entities mode, editing and the entity selectors are disabled, and objectives are
        /// only viewed. Leaving that mode re-enables each selector only if it is visible. Editing
        /// and vTabControl1 are re-enabled only when the user holds the Ventes_WriteObjectif right.
        /// The list is then reloaded in both cases.
        /// </summary>
        private void vCheckTout_CheckedChanged(object sender, EventArgs e)
        {
            listeObjectif1.AnnuleSaisie();
            if (vCheckTout.Checked)//All
            {
                bObjectif.ColonneEdit = false;
                avMagasin.Enabled = false;
                avVendeur.Enabled = false;
                vTabControl1.Enabled = false;
            }
            else
            {
                bObjectif.ColonneEdit = true;

                avMagasin.Enabled = avMagasin.Visible;
                avVendeur.Enabled = avVendeur.Visible;
                vTabControl1.Enabled = true;

                if (!SGBDM.Replicateur.CurrentRights[CSTRights.Ventes_WriteObjectif])
                {
                    vTabControl1.Enabled = false;
                    bObjectif.ColonneEdit = false;
                }
            }

            LoadObjectifs(avDate.Date);
        }

        /// <summary>
        /// Disposes the designer components only when called with disposing true, then hands off to
        /// the base form.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
