/*
 * Handles navigation on the entry form: it reorders the focused BrowseRetract among its sibling
 * panels, maps the keypad plus and minus keys to the vSuivant and vPrecedent buttons while
 * _ActiveSaisie is set, and cascades the bRayon selection into filters on bFamille and
 * subFamilyBrowser, and the bFamille selection into subFamilyBrowser.
 */
#region Using Directives

using System;
using System.Windows.Forms;
using System.Collections.Generic;

using ObnoTor;
using Listes;
using Browse;

#endregion

namespace PlanAchat
{	
	public partial class SaisiePLan : VForm
	{
		private void vDown_Click(object sender, EventArgs e)
		{
			if (vSplitContainer1.Panel1.ContainsFocus)
			{
				List<BrowseRetract> l = _ListConstruction();

				if (l.Count > 1)
				{
					// The loop stops at index 1, so l[0] is never moved. If l[2] is focused and
					// l[1] has child index 4, l[2] takes index 4 and the other controls shift.
					for (int i = l.Count - 1; i > 0; i--)
					{
						if (l[i].Focused == true)
						{
							int nuCurrent = vSplitContainer1.Panel1.Controls.GetChildIndex(l[i - 1]);
							vSplitContainer1.Panel1.Controls.SetChildIndex(l[i], nuCurrent);

							vSplitContainer1.Panel1.Update();
							break;
						}
					}
				}
			}
		}
		
		protected override bool ProcessCmdKey(ref System.Windows.Forms.Message msg, System.Windows.Forms.Keys keyData)
		{
			if (_ActiveSaisie)
			{
				// Returning true consumes the key; any other key, or any key while _ActiveSaisie
				// is false, goes to the base handling.
				switch (keyData)
				{
					case Keys.Add:
						vSuivant.PerformClick();
						return true;
						
					case Keys.Subtract:
						vPrecedent.PerformClick();
						return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}
		
		private void bRayon_EvChangeSelection(object sender, EventArgs e)
		{
			if (bRayon.SelectValide() == true)
			{
				// TotalList clears the filter and reloads the full list. Only the first visible
				// browser among bFamille and subFamilyBrowser is refreshed.
				if (bRayon.TotalList == true)
				{
					// On l'affiche de nouveau.
					if (bFamille.Visible == true)
					{
						bFamille.SqlAddWhere = "";
						bFamille.GeneListe();
					}
					else if (subFamilyBrowser.Visible == true)
					{
						subFamilyBrowser.SqlAddWhere = "";
						subFamilyBrowser.GeneListe();
					}
				}
				else
				{
					if (bFamille.Visible == true)
					{
						// The old selection is reset before the list is reloaded under the new
						// filter.
						bFamille.Selected = -1;
						// Doubling single quotes keeps the value inside the SQL literal, so O'K
						// becomes 'O''K'.
						bFamille.SqlAddWhere = string.Format("f.no_rayon = '{0}'", Convert.ToString(bRayon.ChampDeReference).Replace("'", "''"));
						bFamille.GeneListe();
					}
					else if (subFamilyBrowser.Visible == true)
					{
						subFamilyBrowser.Selected = -1;
						subFamilyBrowser.SqlAddWhere = string.Format("f.no_rayon = '{0}'", Convert.ToString(bRayon.ChampDeReference).Replace("'", "''"));
						subFamilyBrowser.GeneListe();
					}
				}
			}
			else
			{

				// On l'efface
				bFamille.Items.Clear();
				// Both lists are emptied whether or not they are visible.
				subFamilyBrowser.Items.Clear();
			}
		}
		
		private void bFamille_EvChangeSelection(object sender, EventArgs e)
		{
			if (bFamille.SelectValide() == true)
			{
				if (bFamille.TotalList == true)
				{
					// On l'affiche de nouveau.
					if (subFamilyBrowser.Visible == true)
					{
						subFamilyBrowser.SqlAddWhere = "";
						subFamilyBrowser.GeneListe();
					}
				}
				else
				{
					if (subFamilyBrowser.Visible == true)
					{
						subFamilyBrowser.Selected = -1;
						subFamilyBrowser.SqlAddWhere = string.Format("f.no_famille = '{0}'", Convert.ToString(bFamille.ChampDeReference).Replace("'", "''"));
						subFamilyBrowser.GeneListe();
					}
				}
			}
			else
			{

				// On l'efface
				subFamilyBrowser.Items.Clear();
			}
		}

		protected override void Dispose(bool disposing)
		{
			// The components field is null when the designer created no components.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
	
}
