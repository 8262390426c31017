/*
 * Edits the header of a sale or promotion plan held by a MetierSolde. When the record is
 * reassigned, the constructor's handler loads every field from the business object and then
 * regenerates the store and period lists once. After that, each control's change handler writes
 * its value back to the business object, and some of them also regenerate the lists. Saving runs
 * in three steps that share one Options array: AvantEnregistrement creates it,
 * ActionEnregistrement fills it with the numbers returned by the save, and ApresEnregistrement
 * reads them to narrow the price panels.
 */
using System;
using System.Collections.Generic;

using System.Windows.Forms;
using TemplateRecord.Block;
using GestionVte.Properties;
using LoadResources;
using RepMetier;
using TemplateObjet;
using norteRo.Metier.Mouvement;
using LienSGBDM.UIs;
using Listes;
using MelnoBex;
using ObnoTor;

namespace GestionVte.Solde
{
    internal partial class BEnteteSolde : TemplateRecord.Block.VBlockSaisie, TemplateRecord.Block.IBlockSaisie<MetierSolde>
    {
        public BEnteteSolde()
        {

            InitializeComponent();
            EvReAffectarion += new EventHandler(delegate(object sender, EventArgs e)
            {
                // While the flag is false, the handlers that check it skip regenerating the lists.
                // The finally block sets it back to true even if a getter throws, so later edits
                // still refresh the lists.
                _NotMultiModification = false;
                try
                {
                    vLibelle.Text = Metier.GetSoldeEnteteLibelle();
                    vCode.Text = Metier.GetSoldeEnteteCode();
                    vPromo.Checked = Metier.GetSoldeEntetePromotion();
                    vMagasin.Checked = Metier.GetSoldeEnteteMagasin();
                    vInternet.Checked = Metier.GetSoldeEnteteInternet();
                    vNDemarque.ValueInt = Metier.GetSoldeEnteteNDemarque();
                    vNDemarque.Minimum = 1;
                    vNDemarque.Maximum = 6;
                    browseMagasin.Liste = Metier.GetMagasins();
                    // The end is read before the start is set: a start later than the end field pushes that field, whose handler writes the plan's end
                    DateTime Fin = Metier.GetEnteteSoldeDateFin();
                    avDate1.Date = Metier.GetEnteteSoldeDateDebut();
                    avDate2.Date = Fin;
                    vDateIndentique.Checked = Metier.GetEnteteSoldeAllDate();
                    browseMagasin.ActiveFocus = false;
                    // With the flag off, the lists are regenerated once here, after all values are
                    // set, instead of once per field.
                    browseMagasin.GeneListeNonThread();
                    browsePeriode1.ActiveFocus = false;
                    browsePeriode1.GeneListeNonThread();
                    vLibelle.SelectAll();
                }
                finally
                {
                    _NotMultiModification = true;
                }
            });

            EvBoutonAction += new EventHandler<TemplateRecord.Block.EventArgBoutonAction>(delegate(object sender, EventArgBoutonAction e)
            {
                // When the plan is not in creation, the button action is forced to Annuler.
                if (!_GetMetier.Metier.IsCreation())
                {
                    e.BoutonAction = BoutonAction.Annuler;
                }

            });
        }
        /// <summary>
        /// Casts the shared business object at each access, so an object of another type raises an
        /// InvalidCastException here.
        /// </summary>
        public MetierSolde Metier{get{return (MetierSolde)_GetMetier.Metier;}}

        private void vLibelle_TextChanged(object sender, EventArgs e)
        {
            Metier.SetSoldeEnteteLibelle(vLibelle.Text);
        }

        /// <summary>
        /// The count is stored first. Then the store list's periods are rebuilt from the count and
        /// the same-dates option, and the period list is fetched again from the business object.
        /// </summary>
        private void vNDemarque_DataChanged(object sender, EventArgs e)
        {
            Metier.SetSoldeEnteteNDemarque(vNDemarque.ValueInt);
            // The second argument keeps the rebuilt periods in line with the current same-dates
            // choice.
            browseMagasin.InitPeriode(vNDemarque.ValueInt, vDateIndentique.Checked);
            browsePeriode1.Liste = Metier.GetPeriodes();
            if (_NotMultiModification) browsePeriode1.GeneListeNonThread();
            if (_NotMultiModification) browseMagasin.GeneListeNonThread();
        }

        private void vCode_DataChanged(object sender, EventArgs e)
        {
            Metier.SetSoldeEnteteCode(vCode.Text);
        }

        private void vPromo_DataChanged(object sender, EventArgs e)
        {
            Metier.SetSoldeEntetePromotion(vPromo.Checked);
        }
        private void vMagasin_DataChanged(object sender, EventArgs e)
        {
            Metier.SetSoldeEnteteMagasin(vMagasin.Checked);
        }

        private void vInternet_DataChanged(object sender, EventArgs e)
        {
            Metier.SetSoldeEnteteInternet(vInternet.Checked);
        }

        /// <summary>
        /// The two date fields are editable only when the same dates apply to all stores. In that
        /// case, per-store entry in the store list is turned off. When the option is unchecked, the
        /// dates are entered per store instead.
        /// </summary>
        private void vDateIndentique_DataChanged(object sender, EventArgs e)
        {
            avDate1.Enabled = vDateIndentique.Checked;
            avDate2.Enabled = vDateIndentique.Checked;
            browseMagasin.InitPeriode(vNDemarque.ValueInt, vDateIndentique.Checked);
            Metier.SetEnteteSoldeAllDate(vDateIndentique.Checked);
            if (_NotMultiModification) browseMagasin.GeneListeNonThread();
            // This is set after the regeneration, so that regeneration runs under the previous
            // setting.
            browseMagasin.SaisieBox = !vDateIndentique.Checked;
        }

        private void avDate1_DataChanged(object sender, EventArgs e)
        {
            Metier.SetEnteteSoldeDateDebut(avDate1.Date);
            if (_NotMultiModification)  browseMagasin.GeneListeNonThread();
        }

        private void avDate2_DataChanged(object sender, EventArgs e)
        {
            Metier.SetEnteteSoldeDateFin(avDate2.Date);
            if (_NotMultiModification) browseMagasin.GeneListeNonThread();
        }

        /// <summary>
        /// Any validated edit in the period list regenerates the store list, unless a reload is in
        /// progress.
        /// </summary>
        private void browsePeriode1_ValideChampSaisie(object sender, Listes.EventArgsEdit e)
        {
            if(_NotMultiModification) browseMagasin.GeneListeNonThread();
        }
        public override bool CheckData()
        {
            // The business check reports each error through this callback and returns the overall
            // result. Codes 1 to 7 each put a hotspot on the related control: 1 on the label, 2
            // and 3 on the markdown count, 4 on the periods, and 5 to 7 on the store list with
            // different icons.
            return Metier.CheckData(delegate(object sender, RepMetier.CMetier.CheckDataEventArgs e)
                {
                    switch (e.Erreur)
                    {
                        case 1:
                            new VCtrlHotSpot(vLibelle, (int)EnumIcone.IT_INVENTAIRE);
                            break;
                        case 2:
                        case 3:
                            new VCtrlHotSpot(vNDemarque, (int)EnumIcone.IT_INVENTAIRE);
                            break;
                        case 4:
                            new VCtrlHotSpot(browsePeriode1, (int)EnumIcone.IT_INVENTAIRE);
                            break;
                        case 5:
                            new VCtrlHotSpot(browseMagasin, (int)EnumIcone.IT_MAGASIN);
                            break;
                        case 6:
                            new VCtrlHotSpot(browseMagasin, (int)EnumIcone.IT_MAGASIN_FORCE);
                            break;
                        case 7:
                            new VCtrlHotSpot(browseMagasin, (int)EnumIcone.IT_ADRESSE);
                            break;
                        default:
                            // A code outside 1 to 7 gets no hotspot and sets ForceValidation
                            // instead.
                            e.ForceValidation = true;
                            break;
                    }
                }
                );
        }
        public override bool AvantEnregistrement(out object[] Options)
        {
            // Creates the single slot that carries the list of numbers from ActionEnregistrement
            // to ApresEnregistrement.
            Options = new object[1];
            return true;
        }
        public override bool ActionEnregistrement(ProgressTraitment ProgressTraitment, object[] Options)
        {
            List<long> noFilled = new List<long>();
            // Saving and renumbering run only when the plan is in creation. Otherwise
            // noFilled stays empty, so ApresEnregistrement returns true at once.
            if (_GetMetier.Metier.IsCreation())
            {
                Metier.ClearModele();
                Metier.Sauvegarde(new LienSGBDM.ContexteFrontEnd(ProgressTraitment), noFilled);
                // The record takes the header number read after the save.
                _GetMetier.SetNo(Metier.GetSoldeEnteteNo_SoldeEntete());
            }
            // The slot is always filled, so the cast in ApresEnregistrement finds a list, possibly
            // empty.
            Options[0] = noFilled;
            return true;
        }
        public override bool ApresEnregistrement(object[] Options)
        {
            List<long> listNo = (List<long>)Options[0];
            if (listNo.Count == 0) return true;
            // A non-empty list means some sale or promotion prices were left undetermined, and the
            // user is told to complete them.
            MessageBox.Show(this.FindForm(),LoadPack.Translate("Certain des prix de ventes soldé ou promotionnel n'ont put être déterminée à la suite de l'ajout d'un magasin!\nVous devez compléter votre saisie.\nVous pouvez le faire soit modèle par modèle ou en automatique les filtres sont déjà correctement positionnés."), LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            PlanSolde planSolde = this.FindForm() as PlanSolde;
            if (planSolde != null)
            {
                // These hard casts throw if the form's panels hold other block types.
                BSoldeEnMasse massBlock = (BSoldeEnMasse)planSolde._Mass.Block;
                BlockListeSolde blockPrix = (BlockListeSolde)planSolde._Prix.BlockListe.Block;
                // Both filters are cleared and every Modele is excluded. Then only the listed
                // numbers are included. For example, the list {12, 40} leaves both panels filtered
                // to models "12" and "40".
                massBlock.frontEndFilterComponent1.XMLFilter = "";
                massBlock.frontEndFilterComponent1.ExcludeAll("Modele");
                blockPrix.browseListe.CurrentFilter.XMLFilter = "";
                blockPrix.browseListe.CurrentFilter.ExcludeAll("Modele");
                string idMod;
                foreach (long no in listNo)
                {
                    idMod = no.ToString();
                    massBlock.frontEndFilterComponent1.Include("Modele",idMod);
                    blockPrix.browseListe.CurrentFilter.Include("Modele", idMod);
                }
                ForcePanneaux(planSolde._Mass, planSolde._Prix);
            }
            // Returns false whenever the list was non-empty, even when the form is not a PlanSolde
            // and only the message was shown.
            return false;
        }
    }
}
