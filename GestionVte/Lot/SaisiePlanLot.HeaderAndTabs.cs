/*
 * Saves the header of a lot plan and keeps the form's two tab controls in step. The tabs are
 * paired: the promo list tab goes with the vTabEnsemble entry tab, and any other entry tab goes
 * with the vTabMPlan list tab. Saving the header copies the dates, stores and label into _LotPlan,
 * builds write instructions and runs them through a Traitment. Its worker sends them to the
 * replicator and records any new internal number; its completion handler then limits the
 * bModeleLot and bElement queries to that number. ContainHasBeenModified reports unsaved work
 * according to the entry tab that is shown.
 */
using System;
using System.Collections.Generic;


using System.Windows.Forms;


using DalvaFen;
using LoadResources;
using AvTextBox;
using TemplateObjet;
using AvControl;
using System.ComponentModel;
using RepGestionBase;
using GestionVte.Lot.ClassWrites;
using GestionVte.Lot.GestionPromo;
using TemplateRecord;
using GestionBase.ClassWrite;
using RepClient;
using RepGestionBase.Replication;
using ObnoTor;
using GestionBase;
using DesignProgress;
using Listes;

using Filters;
using SelectionUniversel;


namespace GestionVte.Lot
{
    internal sealed partial class SaisiePlanLot : BrowseForm
    {
        /// <summary>
        /// Pending changes are judged only for the entry tab now shown. The quantity tab uses its
        /// Modification flag, the model tab counts any listed model, and vTabEnsemble counts any
        /// write instruction saisiePormo1 would produce for _No_Interne. Any other tab reports no
        /// change.
        /// </summary>
        protected override Boolean ContainHasBeenModified()
        {
            if (vTabSaisie.SelectedTab == this.vTabLotQ)
                return vSaisieLotQuantite.Modification;
            else if (vTabSaisie.SelectedTab == this.vTabModele)
                return vListModeleLot.Liste.Count != 0;
            else if (vTabSaisie.SelectedTab == this.vTabEnsemble)
                return saisiePormo1.InstructionWrite(this._No_Interne).Count != 0;
            else return false;
        }

        #region ceci est spécifique a LoadPlanLot
        private void avListeRecherCriteres1_EvNewSelectModele(object sender, EventArgs e)
        {
            _LectureModeleQte(avListeRecherCriteres1.Choix);
        }

        /// <summary>
        /// Before another model is picked, asks whether to drop unsaved quantity edits; answering
        /// No cancels the selection and keeps the current entry. Nothing is asked when there are no
        /// modifications.
        /// </summary>
        private void avListeRecherCriteres1_EvAvantSelectModele(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (vSaisieLotQuantite.Modification)
            {
                if (MessageBox.Show(this, LoadPack.Translate("La dernière saisie n'est pas enregistrée. Voulez-vous annuler les modifications?"),
                    LoadPack.Translate("Attention"), MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button1) == DialogResult.No)
                    e.Cancel = true;
            }
        }

        /// <summary>
        /// Selects the quantity text before focusing, so typing replaces the value.
        /// </summary>
        private void avListeRecherCriteres1_EvSelectAutreControl(object sender, System.EventArgs e)
        {
            vNumericQte.SelectAll();
            vNumericQte.Focus();
        }
        #endregion

        /// <summary>
        /// Data is read as an object array. When its first element is a FilterComponent, both
        /// criteria lists receive that same filter; null data or another element type leaves them
        /// unchanged.
        /// </summary>
        public override void SetBrowseContext(Object Data)
        {
            if (Data != null)
            {
                object[] Context = (object[])Data;
                if (Context[0] != null && Context[0] is FilterComponent)
                {
                    avListeRecherCriteres1.SetFilterComponent((FilterComponent)Context[0]);
                    avCritModSelect1.SetFilterComponent((FilterComponent)Context[0]);
                }
            }
        }

        #region tab
        /// <summary>
        /// Rebuilds the lot list, then aligns the entry tab with the new list tab.
        /// </summary>
        private void vTabListe_SelectedIndexChanged(object sender, EventArgs e)
        {
            GeneListeLot();
            _ContoleTab();
        }

        /// <summary>
        /// Enforces the pairing from the list side: the promo list needs vTabEnsemble, and leaving
        /// it while vTabEnsemble is shown falls back to the quantity tab. Each change is made only
        /// when the tab differs from the one already selected.
        /// </summary>
        private void _ContoleTab()
        {
            if (this.vTabListe.SelectedTab == this.vTabPromo)
            {
                if (this.vTabSaisie.SelectedTab != this.vTabEnsemble)
                {
                    this.vTabSaisie.SelectedTab = this.vTabEnsemble;
                }
            }
            else if (this.vTabSaisie.SelectedTab == this.vTabEnsemble)
            {
                this.vTabSaisie.SelectedTab = this.vTabLotQ;
            }
        }

        /// <summary>
        /// Mirrors _ContoleTab from the entry side. Setting vTabListe.SelectedTab raises
        /// vTabListe_SelectedIndexChanged, which rebuilds the list and runs _ContoleTab; the
        /// pairing is already in place by then, so no further switch follows.
        /// </summary>
        private void vTabSaisie_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.vTabSaisie.SelectedTab == this.vTabEnsemble)
            {
                if (this.vTabListe.SelectedTab != this.vTabPromo)
                {
                    this.vTabListe.SelectedTab = this.vTabPromo;
                }
            }
            else
            {
                if (this.vTabListe.SelectedTab != this.vTabMPlan)
                    this.vTabListe.SelectedTab = vTabMPlan;
            }

            // Leaving vTabEnsemble discards pending promo input; leaving the model tab discards
            // the model field input and refreshes the grid.
            if (this.vTabSaisie.SelectedTab != this.vTabEnsemble)
            {
                saisiePormo1.Annulation();
            }

            if (this.vTabSaisie.SelectedTab != vTabModele)
            {
                champModele1.Annulation();
                this.avGrille.OnDataChanged();
            }
        }
        #endregion

        #region navigation par long clic
        /// <summary>
        /// Loads the selected promo group into saisiePormo1 by its reference value; the event is
        /// cancelled whether or not a valid row is selected.
        /// </summary>
        private void bElement_EventModification(object sender, BrowseEventDataArgs e)
        {
            if (bElement.SelectValide())
            {
                this.saisiePormo1.LoadPromoGroup(Convert.ToString(bElement.ChampDeReference));
            }
            e.Cancel = true;
        }
        #endregion

        #region Enregistrement
        private void vSauveEntete_Click(object sender, EventArgs e)
        {
            // A true result from CheckDataEntete stops the save before anything is changed.
            if (this.CheckDataEntete())
                return;

            bool isSetDateDeb = avDateDeb.IsUsed;
            DateTime dateDeb = avDateDeb.Date;
            bool isSetDateFin = avDateFin.IsUsed;
            DateTime dateFin = avDateFin.Date;
            List<string> LMagazin = avMultiMag1.GetListMags();
            string lib = vLibelle.Text;

            // An unused date is stored as DateTime.MinValue.
            if (isSetDateDeb)
                this._LotPlan.DateDebut = dateDeb;
            else this._LotPlan.DateDebut = DateTime.MinValue;

            if (isSetDateFin)
                this._LotPlan.DateFin = dateFin;
            else this._LotPlan.DateFin = DateTime.MinValue;

            // The store list is rebuilt from the selector, each entry tied to the plan's current
            // internal number, which may still be empty for a plan not yet saved.
            TLotPlanMagasins PlanMagasins = new TLotPlanMagasins();
            foreach (string CodeMag in LMagazin)
            {
                PlanMagasins.Add(new TLotPlanMagasin(_LotPlan.No_Interne, CodeMag));
            }
            _LotPlan.LotPlanMagasins.Implementation(PlanMagasins);


            this._LotPlan.Libelle = lib;
            this._LotPlan.No_Collection = this._No_Collection;
            this._LotPlan.Entmulti = this._Entmulti;
            this._LotPlan.Maj = OpMaj.NonMisAJour;

            Instructions vInstructions = this._LotPlan.InstructionWrite();

            Traitment Traitment = new Traitment();
            Traitment.TraitmentProc += EnregistrementEntete_TraitmentProc;
            Traitment.TraitmentComplete += EnregistrementEntete_TraitmentComplete;
            // The instructions travel as ContextDatas[0], where the worker reads them back.
            Traitment.BeginExecute(this, new Object[] { vInstructions });
        }

        private void EnregistrementEntete_TraitmentComplete(Traitment Source, Exception Error, ref Boolean ExceptionHandled)
        {
            // Only on success. A null number becomes an empty string, and single quotes are
            // doubled (O'K becomes O''K) so the value stays inside the SQL literal. Both queries
            // are then limited to this plan and the store selector is locked.
            if (Error == null)
            {
                string noInterne = ((string)_No_Interne ?? "").Replace("'", "''");
                this.bModeleLot.SqlAddWhere = "lo.no_lotplan = '" + noInterne + "'";
                this.bElement.SqlAddWhere = "pg.no_lotplan = '" + noInterne + "'";
                this.avMultiMag1.Enabled = false;
            }
        }

        private void EnregistrementEntete_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            // When there are no instructions, nothing is sent and _EngOk is left unchanged.
            Instructions vInstructions = (Instructions)Source.ContextDatas[0];

            if (vInstructions.Count > 0)
            {
                RepMessage vMess = LienSGBDM.SGBDM.SendToReplicateur(Source, vInstructions);

                // Any reply code other than OK is raised as a RepException.
                if (vMess.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                    throw new RepException(vMess);

                // StrErr carries the XML of returned numbers. For a plan with an empty No_Interne,
                // the "lotplan" number is stored both in _No_Interne, under a lock on the form,
                // and in _LotPlan, then ForceNew is called; an empty returned number leaves the
                // plan unnumbered.
                NoReturns returns = TemplateObjet.SerializableXml<NoReturns>.LoadFromXML(vMess.StrErr);
                if (_LotPlan.No_Interne == "")
                {
                    String No = returns.ReturnNo_Interne("lotplan");
                    if (No.Length != 0)
                    {
                        lock (this)
                            this._No_Interne = No;

                        _LotPlan.SetNoInterne(No);
                        _LotPlan.ForceNew();
                    }
                }

                this._EngOk = true;
            }
        }

        #endregion

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Disposes designer components only when disposing explicitly, then defers to the base
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }



        #endregion


    }
}
