/*
 * Checks the coherence of a card type's gift and article selector tables, removes entries from the
 * point percentage list, and keeps linked check boxes in step. After a table is validated, or the
 * window reactivates, _RechercheSelecteur builds one UNION query from the filter of each selector
 * not in quarantine. The query runs asynchronously. reader_DatasTraitment flags an article that
 * comes back twice, and reader_TraitmentComplete stores that flag in _ErreurCoherence before
 * calling CheckData. A zero Donnee on any active selector sets the error at once, without
 * querying.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TemplateRecord;
using MelnoBex;
using GestionBase;
using Browse;
using ObnoTor;
using Listes;
using Parametrage;
using ExtractionWindow;
using System.Data;
using RepGestionSQL;
using LienSGBDM;
using DesignProgress;
using TemplateObjet;

namespace Clients.Carte
{
	public partial class ParamTypeCarteModif : TemplateRecord.RecordTClassWrite
    {

        /// <summary>
        /// Gestion de la creation et de la manipulation des boutons des
        /// tables des paramètres de cartes.
        /// </summary>
        #region ParamCarte

        private void vSuppPointP_Click(object sender, EventArgs e)
        {

            if (this.ListPointPourcentage.SelectValide())
            {
                // Removes the item at the Selected index, which SelectValide has just confirmed is
                // valid.
                this.ListPointPourcentage.Items.Remove(this.ListPointPourcentage.Items[ListPointPourcentage.Selected]);
                

                if (this.ListPointPourcentage.Items.Count > 0)
                {
                    // After the removal the selected index can point one past the end, so it is
                    // moved back to the last row.
                    if (!this.ListPointPourcentage.SelectValide())
                    {
                        
                        this.ListPointPourcentage.Selected = this.ListPointPourcentage.Items.Count - 1;
                    }

                    this.ListPointPourcentage.Focus();
                    // Editing always reopens on the first column of the last row, whatever row was
                    // deleted.
                    this.ListPointPourcentage.EditCase(this.ListPointPourcentage.Items.Count - 1, 0);
                }
            }
        }

        #endregion

        #region COHERENCE

        // se traitment et extraction permet de traiter le cas un mal fiqué cad le selecteur vient en double. 
        // une fois fiqué les extraction ne pose pas de problèmes.
        private void reader_DatasTraitment(LienSGBDM.SQLReader Reader, RepGestionSQL.SQLReaderResult SqlDataResult)
        {
            // Only the keys matter; the bool values are never read.
            Dictionary<string, bool> dico = new Dictionary<string, bool>();
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                string Cle = SqlDataResult.DataReader.GetString(0);
                if (dico.ContainsKey(Cle))
                {   // il y a un probleme de cohérence, on a deux fois le même article.
                    // The result is handed back to reader_TraitmentComplete through
                    // ContextReturnData. Reading stops at the first repeated key, so the rows "A",
                    // "B", "A" give true on the third row.
                    Reader.ContextReturnData = true;
                    return;
                }
                dico.Add(Cle, true);
            }
            Reader.ContextReturnData = false;
            return;
        }

        private void _SuppErreur()
        {
            // Null entries and hot spots that are already closed are skipped.
            foreach (VCtrlHotSpot spot in _ListeErreur)
            {
                if (spot != null && !spot.Closed)
                {
                    spot.Close();
                }
            }
        }

        private void TWListeFideliteCadeaux_EventApresCreation(object sender, EventRecord e)
        {
            // The gifts table is rechecked each time the created window's parent becomes active
            // again.
            e.CtrlModif.GetWindow().ApresParentReactive += ParamTypeCarteModif_ApresParentReactive2;
        }

        void ParamTypeCarteModif_ApresParentReactive2(object sender, EventArgs e)
        {
            _RechercheSelecteur(TWListeFideliteCadeaux.ClassWrites);
        }

		private void _RechercheSelecteur( GestionBase.ClassWrite.TClassWrites Selecteurs )
		{
            // In design mode the method returns early, so CheckData is not called.
            if (Parametre.Params.DesignMode)
            {
                return;
            }

			string     vSQL     = "";

			FrontEndFilterComponent Filter = new FrontEndFilterComponent();
			// The filter component is primed with the base query, tagged 0, before each selector's
			// XML filter is turned into a WHERE clause.
			Filter.FilterQuery(String.Format("SELECT a.no_article, {0}, a.no_critmod, a.no_libtaille FROM article AS a LEFT JOIN critmod AS c ON(a.no_critmod = c.no_critmod) LEFT JOIN libtaille AS lt ON (a.no_libtaille = lt.no_libtaille) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele)", 0));
			int i = 0;
			foreach( GestionBase.ClassWrite.TSelecteur Selecteur in Selecteurs )
			{
				// i counts every selector, quarantined ones included, so each tag follows the
				// selector's position in the list. With selector 1 quarantined, the tags are 2 and
				// 3.
				i = i + 1;

				if( Selecteur.Quarantaine == 0 ) // si il est supprimé il est en quarantaine
				{
					Filter.XMLFilter = Selecteur.ParamSelecteur;
					string vSQLFilter = Filter.SQLFilter;
					string vSQL2 = "";
					if( vSQLFilter != "" )
					{
						// The constant tag column keeps rows from different selectors distinct
						// under UNION, so one article matched by two selectors still comes back
						// twice.
						vSQL2 = String.Format("{0} WHERE {1}",String.Format("SELECT a.no_article, {0}, a.no_critmod, a.no_libtaille FROM article AS a LEFT JOIN critmod AS c ON(a.no_critmod = c.no_critmod) LEFT JOIN libtaille AS lt ON (a.no_libtaille = lt.no_libtaille) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele)",i) , vSQLFilter);

					}
					else
					{
						vSQL2 = String.Format("{0}",String.Format("SELECT a.no_article, {0}, a.no_critmod, a.no_libtaille FROM article AS a LEFT JOIN critmod AS c ON(a.no_critmod = c.no_critmod) LEFT JOIN libtaille AS lt ON (a.no_libtaille = lt.no_libtaille) LEFT JOIN modele AS m ON(m.no_modele = c.no_modele)",i) );
					}
					if( vSQL == "" )
					{
						vSQL = vSQL2;
					}
					else
					{
						vSQL = vSQL + " UNION " + vSQL2;
					}
					// This check returns early, which discards the query built so far; no reader
					// is started.
					if( Selecteur.Donnee == Decimal.Zero ) // il ne faut pas de valeur nulle comme cadeaux
					{
						// la coherence n'est pas conforme
						_ErreurCoherence = true;
						CheckData();
						return;
					}
				}
			}
			// When no selector is active, the query is empty and the coherence error is cleared.
			if( vSQL != "" )
			{
				SQLReader Reader = new LienSGBDM.SQLReader(vSQL);
                Reader.DatasTraitment+=reader_DatasTraitment;
                Reader.TraitmentComplete+=reader_TraitmentComplete;
				// Runs asynchronously with the form as owner; the result arrives through the two
				// handlers subscribed above.
				Reader.BeginExecute(FindForm());
			}
			else
			{
				_ErreurCoherence = false;
				CheckData();
			}
		}

		private void reader_TraitmentComplete( Traitment Source, Exception Error, ref bool ExceptionHandled )
		{
			// On error, _ErreurCoherence keeps its previous value and CheckData is not called.
			if( Error == null )
			{
				_ErreurCoherence = (bool)Source.ContextReturnData;
				CheckData();
			}
		}

		private void TWListeFideliteArticle_EventApresValidation(Object sender, EventArgs e)
		{
			_RechercheSelecteur( TWListeFideliteArticle.ClassWrites );
		}

		private void TWListeFideliteCadeaux_EventApresValidation(Object sender, EventArgs e)
		{
			_RechercheSelecteur( TWListeFideliteCadeaux.ClassWrites );
		}

		private void TWListePointCadeaux_EventApresValidation(Object sender, EventArgs e)
		{
			_RechercheSelecteur( TWListePointCadeaux.ClassWrites );
		}

        #endregion

        private void vFideliteRepate_CheckedChanged(object sender, EventArgs e)
        {
            // A counter needs a repeating loyalty scheme, so clearing the repeat box also clears
            // the counter.
            if (this.vCheckCompteur.Checked && !this.vFideliteRepate.Checked)
                this.vCheckCompteur.Checked = false;
        }

        private void vCheckCompteur_CheckedChanged(object sender, EventArgs e)
        {
            if (this.vCheckCompteur.Checked)
                this.vFideliteRepate.Checked = true;
        }

        private void vEnChequeCadeaux_CheckedChanged(object sender, EventArgs e)
        {
            // The two gift cheque boxes mirror each other. The inequality test stops each handler
            // from setting the other endlessly.
            if (this.vEnChequeCadeaux.Checked != this.vEnChequeCadeauxP.Checked)
                this.vEnChequeCadeauxP.Checked = this.vEnChequeCadeaux.Checked;
        }

        private void vEnChequeCadeauxP_CheckedChanged(object sender, EventArgs e)
        {
            if (this.vEnChequeCadeaux.Checked != this.vEnChequeCadeauxP.Checked)
                this.vEnChequeCadeaux.Checked = this.vEnChequeCadeauxP.Checked;
        }

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// components can be null when the designer added no components.
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
	}
}
