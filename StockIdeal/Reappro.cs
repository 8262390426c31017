/*
 * Edits the replenishment settings of a scheduled task, held in a ReapproArgs object: the alert
 * stock override, the safety margin, orders and/or transfers, how priorities are chosen, and the
 * article filter. LoadFromString fills the controls from XML, and SaveToString reads them back
 * into the same object and returns its XML. Store and supplier priority lists are loaded on a
 * background Traitment that Load queues with BeginInvoke, so it reads _Reappro_args only after
 * LoadFromString has set it. Each list is merged with the saved order and bound to the UI when the
 * load completes. Up/down buttons and row checkboxes change the ManagePrioMag/ManagePrioFourn
 * objects directly. CheckOptions validates the form, and SaveToString also starts a background
 * save of the priorities through the replicator.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

using Browse;
using Listes;
using ObnoTor;
using Filters;
using RepClient;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using MelnoBex;
using ExtractionWindow;
using LienSGBDM;
using LoadResources;
using Parametre;
using norteRo.StockMini;
using Templates;
using Filters.Extractor;
using DesignProgress;

namespace StockIdeal
{
    /// <summary>
    /// Classe permettant de définir les règles appliquées pour la calcul des transferts.
    /// </summary>
    public class Reappro : MelnoBex.VUserControl, RepGestionBase.Utilitaire.TacheCron.ICronConfControl
    {
        /// <summary>
        /// Liste des magasins émetteurs.
        /// </summary>
        private BrowseMag listeAvecBoutonPrioMagsE;

        /// <summary>
        /// Liste des magasins récepteurs.
        /// </summary>
        private BrowseMag listeAvecBoutonPrioMagsR;

        /// <summary>
        /// Colonne avec boutons de la liste des magasins émetteurs.
        /// </summary>
        private BColumnHeader bColMagPrioE;

        /// <summary>
        /// Colonne avec boutons de la liste des magasins récepteurs.
        /// </summary>
        private BColumnHeader bColMagPrioR;

        /// <summary>
        /// Bouton pour gérer les filtres.
        /// </summary>
        private FiltreBouton vButtonFiltre;

        /// <summary>
        /// Label avec la description du bouton pour définir les filtres.
        /// </summary>
        private VLabel vLabelFiltres;

        /// <summary>
        /// Component pour gérer les filtres.
        /// </summary>
        private FrontEndFilterComponent frontEndFilterComponent1;

        /// <summary>
        /// Bouton radio pour sélectionner une marge de sécurité fixe.
        /// </summary>
        private VRadioButton vRadioButtonFixe;

        /// <summary>
        /// Bouton radio pour sélectionner une marge de sécurité basée sur un pourcentage.
        /// </summary>
        private VRadioButton vRadioButtonPourcent;

        /// <summary>
        /// Valeur de la marge de sécurité fixe.
        /// </summary>
        private VNumericUpDown vNumericUpDownFixe;

        /// <summary>
        /// Valeur de la marge de sécurité en pourcentage.
        /// </summary>
        private VNumericUpDown vNumericUpDownPercent;

        /// <summary>
        /// Groupe pour déinir la marge de sécurité.
        /// </summary>
        private VGroupBox vGroupBoxStockSecu;

        /// <summary>
        /// Bouton radio pour indiquer que la marge de sécurité n'est pas gérée.
        /// </summary>
        private VRadioButton vRadioButtonAucun;

        /// <summary>
        /// Groupe avec les méthodes de réapprovisionnement.
        /// </summary>
        private VGroupBox vGroupBoxMethReappro;

        /// <summary>
        /// Checkbox pour les commandes.
        /// </summary>
        private VCheckBox vCheckBoxCommandes;

        /// <summary>
        /// Checkbox pour les transferts.
        /// </summary>
        private VCheckBox vCheckBoxTransferts;

        /// <summary>
        /// Libellé pour la date de prévisionnel de livraison.
        /// </summary>
        private VLabel vLabelDatePrev;

        /// <summary>
        /// Date de prévisionel de livraison par défaut.
        /// </summary>
        private AvDate avDatePrev;

        /// <summary>
        /// Controle d'onglets pour les prio mags, et prio fourns.
        /// </summary>
        private VTabControl vTabControlPriorites;

        /// <summary>
        /// Page d'onglet pour les prio magasin.
        /// </summary>
        private VTabPage tabPagePrioMags;

        /// <summary>
        /// Page d'onglet pour les prio fournisseurs multi-marques.
        /// </summary>
        private VTabPage tabPagePrioFourn;

        /// <summary>
        /// Liste des fournisseurs multi-marques avec boutons.
        /// </summary>
        private BrowseFourn listeAvecBoutonPrioFourn;

        /// <summary>
        /// Colonne avec boutons pour afficher la liste des fournisseurs.
        /// </summary>
        private BColumnHeader bColFournisseurs;

        /// <summary>
        /// Splits the store tab in two, with the emitter list and its buttons in Panel1 and the
        /// receiver list and its buttons in Panel2.
        /// </summary>
        private VSplitContainer vSplitContainer1;
        /// <summary>
        /// The six arrow buttons move the selected row of their list one rank down or up in the
        /// matching priority object.
        /// </summary>
        private BoutonSansFocus vButtonPrioMagE_Down;
        private BoutonSansFocus vButtonPrioMagE_Up;
        private BoutonSansFocus vButtonPrioMagR_Down;
        private BoutonSansFocus vButtonPrioMagR_Up;
        private BoutonSansFocus vButtonPrioFourn_Down;
        private BoutonSansFocus vButtonPrioFourn_Up;
        /// <summary>
        /// Text block above the safety margin radios, with an example of how the margin is added to
        /// the alert stock.
        /// </summary>
        private MelnoBex.Templates.VExplainations vExplainationStockSecu;
        /// <summary>
        /// Combo over the OpTra enumeration; SaveToString writes its selection as the int
        /// ModeTransfert.
        /// </summary>
        private AvComboBoxEnum avComboBoxEnumTypeTra;
        /// <summary>
        /// Combo over ModeCalculPrioReappro; TypePrioChanged enables it for the automatic priority
        /// mode and disables it for forced priorities.
        /// </summary>
        private AvComboBoxEnum avComboBoxEnumTypeCalcPrioReappro;

        /// <summary>
        /// Libellé pour afficher le type de transfert.
        /// </summary>
        private VLabel vLabelTypeTra;

        /// <summary>
        /// Checkbox pour indiquer si le stock d'alerte doit être forcé avec une valeur spécifique.
        /// </summary>
        private VCheckBox vCheckBoxRedifStockMini;

        /// <summary>
        /// Valeur pour définir le stock d'alerte.
        /// </summary>
        private VNumericUpDown vNumericUpDownForceStockAlerte;

        /// <summary>
        /// Groupe des paramètres de stock d'alerte.
        /// </summary>
        private VGroupBox vGroupBoxStockAlerte;

        /// <summary>
        /// CHeckBox pour indiquer si on doit écraser le stock d'alerte à null.
        /// </summary>
        private VCheckBox vCheckBoxRedifIfNull;

        /// <summary>
        /// Groupe des priorités.
        /// </summary>
        private VGroupBox vGroupBoxPrio;

        /// <summary>
        /// label pour le choix de la méthode de calcul des priorités.
        /// </summary>
        private VLabel vLabelMethCalc;

        /// <summary>
        /// RadioButton pour choisir la méthode de calcul des priorité forcé.
        /// </summary>
        private VRadioButton vRadioButtonForcePrioMag;

        /// <summary>
        /// RadioButton pour choisir la méthode de calcul des priorités du reappro.
        /// </summary>
        private VRadioButton vRadioButtonAutoCalcPrio;

        /// <summary>
        /// RadioButton pour choisir les priorités de réapprovisionnement définies par déclinaison.
        /// </summary>
        private VRadioButton vRadioButtonUseSavedPrio;
        /// <summary>
        /// When ticked, the alert stock is forced only where it is at most the value in
        /// vNumericUpDownForceCondition, as its label says.
        /// </summary>
        private VCheckBox vCheckBoxConditionForce;
        /// <summary>
        /// Threshold for the condition above, 0 to 1000; SaveToString keeps it only when it is
        /// above 0.
        /// </summary>
        private VNumericUpDown vNumericUpDownForceCondition;
        /// <summary>
        /// Reference date for sales used by the automatic priority calculation; Load sets it three
        /// months back.
        /// </summary>
        private AvDate avDateVte;
        /// <summary>
        /// Label before avDateVte; the constructor places the date box 5 px after its right edge.
        /// </summary>
        private VLabel vLabelDateRef;
        /// <summary>
        /// Reference date for stock movements, enabled together with avDateVte only in automatic
        /// priority mode.
        /// </summary>
        private AvDate avDateMvt;
        /// <summary>
        /// Label between the two reference dates.
        /// </summary>
        private VLabel vLabel1;

        /// <summary>
        /// Fenetre parente à bloquer pendant la recherche d'infos.
        /// </summary>
        private Form _ParentWindow = null;

        /// <summary>
        /// Tooltip affiché lors d'un message d'erreur ciblé sur la méthode de réapprovisionnement.
        /// </summary>
        private VCtrlHotSpot _WarningTypeReappro = null;

        /// <summary>
        /// Tooltip affiché lors d'un message d'erreur ciblé sur les fournisseurs.
        /// </summary>
        private VCtrlHotSpot _VFour = null;
        /// <summary>
        /// Tooltip affiché lors d'un message d'erreur ciblé sur les magasins émetteur.
        /// </summary>
        private VCtrlHotSpot _VMagE = null;
        /// <summary>
        /// Tooltip affiché lors d'un message d'erreur ciblé sur les magasins récepteur.
        /// </summary>
        private VCtrlHotSpot _VMagR = null;

        /// <summary>
        /// Paramètres du cron de réapprovisionnement.
        /// </summary>
        private ReapproArgs _Reappro_args = new ReapproArgs();

        /// <summary>
        /// Priorités magasins pour ce paramétrage de stock ideal.
        /// </summary>
        private ManagePrioMag _ManagePrioMags = new ManagePrioMag();

        /// <summary>
        /// Priorités fournisseurs multi-marques pour ce paramétrage de stock ideal.
        /// </summary>
        private ManagePrioFourn _ManagePrioFourns = new ManagePrioFourn();

        /// <summary>
        /// Designer container that owns frontEndFilterComponent1 and is disposed in Dispose.
        /// </summary>
        private IContainer components = null;
        #region Initialisation

        /// <summary>
        /// Constructeur.
        /// </summary>
        public Reappro()
            : base()
        {
            // The designer must create every control before the constructor can read their Right
            // edges and move them.
            InitializeComponent();
            // Mono's font writes the texts wider than they were drawn: each box stands after the text before it, what follows after it
            vNumericUpDownForceStockAlerte.Left = vCheckBoxRedifStockMini.Right + 5;
            // Chained assignment: the null checkbox and the condition checkbox share one column 15
            // px after the alert numeric. If the numeric ends at 200, both start at 215, and the
            // condition numeric then follows its checkbox by 5 px.
            vCheckBoxRedifIfNull.Left = vCheckBoxConditionForce.Left = vNumericUpDownForceStockAlerte.Right + 15;
            vNumericUpDownForceCondition.Left = vCheckBoxConditionForce.Right + 5;
            // Same rule for the percent box: a radio ending at 396 puts it at 401.
            vNumericUpDownPercent.Left = vRadioButtonPourcent.Right + 5;
            // The forecast delivery date, the sales date, the movement label and the movement date
            // are chained left to right in the same way, each placed from the control before it.
            avDatePrev.Left = vLabelDatePrev.Right + 5;
            avDateVte.Left = vLabelDateRef.Right + 5;
            vLabel1.Left = avDateVte.Right + 10;
            avDateMvt.Left = vLabel1.Right + 5;

           // Both store columns get the arrow string header format through AutoFormat, with an
           // empty extra argument.
           BColumnHeader _Column = this.bColMagPrioE;
           AutoFormat.ForceFormat(_Column, FormatHeaderType._type_string_fleche, "");
           _Column = this.bColMagPrioR;
           AutoFormat.ForceFormat(_Column, FormatHeaderType._type_string_fleche, "");

            // Replaces the designer header text with the translated one, after the format has been
            // forced.
            bColMagPrioE.Text = LoadPack.Translate("Magasins émetteurs");
            bColMagPrioR.Text = LoadPack.Translate("Magasins récepteurs");

            // On requête uniquement les articles actifs.
            this.frontEndFilterComponent1.FilterQuery(ManageReappro.GetBaseQuery(CurrentUser.Params));

            // Applies the combo's Filter with the two OpTra values passed, so the transfer type
            // list depends on this call.
            this.avComboBoxEnumTypeTra.Filter(OpTra._OpAstock, OpTra._OpAtrans);
        }

        #endregion

        #region Evènements

        /// <summary>
        /// Initialise les magasins émetteur et récepteur.
        /// </summary>
        /// <param name="OldPrioFourn">Anciennes priorités fournisseurs pour les récup.</param>
        /// <param name="OldPrioMag">Anciennes priorités magasins pour les récup.</param>
        public void LoadMagsAndFourns(Form windowToBlock, ManagePrioFourn OldPrioFourn, ManagePrioMag OldPrioMag)
        {
            // Keeps the window that the background load blocks; the window is also passed to
            // BeginExecute below.
            this._ParentWindow = windowToBlock;
            // On lance un processus de source de background infos.
                // on affiche une fenetre progress 
                Traitment _Traitment = new Traitment();

                // Evènements pour le TraitmentStart
                _Traitment.TraitmentProc += new Traitment.TraitmentEventHandler(loadPrios_TraitmentProc);

                // Evènements pour le TraitmentComplete
                _Traitment.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(loadPrios_TraitmentComplete);

                // On lance la recherche dans un Thread.
                _Traitment.BeginExecute(windowToBlock, new object[]{OldPrioFourn, OldPrioMag});
        }

        /// <summary>
        /// Traitement de chargement des infos magasin émetteurs / récepteurs.
        /// </summary>
        /// <param name="Source">Traitement ayant lancé l'évènement.</param>
        /// <param name="Stats">Statistiques du traitement.</param>
        private void loadPrios_TraitmentProc(Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            // Builds fresh priority objects on the worker thread, so the fields bound to the UI
            // stay unchanged until the end of the load.
            ManagePrioMag _PrioMags = new ManagePrioMag();
            ManagePrioFourn _PrioFourns = new ManagePrioFourn();
            // ContextDatas comes from the object array given to BeginExecute: index 0 is the
            // supplier priorities and index 1 the store priorities, so the casts depend on that
            // order.
            ManagePrioFourn OldFournisseurs = (ManagePrioFourn)Source.ContextDatas[0];
            ManagePrioMag OldMagasins = (ManagePrioMag)Source.ContextDatas[1];

            // On charge les magasins triés uniquement.
            _PrioMags.LoadAllMags(Source, CurrentUser.Params, FrontEndFilterComponent.CurrentSessionFF.ToXML(), SGBDM.ListeConnexions);
            _PrioFourns.LoadAllFourns(Source, CurrentUser.Params, FrontEndFilterComponent.CurrentSessionFF.ToXML(), SGBDM.ListeConnexions);

            // Supplier order is merged only when there are saved suppliers; with null or an empty
            // list, the freshly loaded order is kept.
            if (OldFournisseurs != null && OldFournisseurs.Fournisseurs.Count > 0)
                // On supprime les fournisseurs qui n'existent plus.
                _PrioFourns.MergePrio(OldFournisseurs);

            // Stores are merged only when both the emitter list and the receiver list were saved
            // non-empty. If either is empty, the whole fresh store order is used.
            if (OldMagasins != null && OldMagasins.MagasinsE.Count > 0 && OldMagasins.MagasinsR.Count > 0)
                // On supprime les magasins qui n'existent plus.
                _PrioMags.MergePrio(OldMagasins);

            // The new objects replace the fields only here, at the end of the load. Clicks on the
            // arrows before then act on the previous objects.
            this._ManagePrioMags = _PrioMags;
            this._ManagePrioFourns = _PrioFourns;
        }

        /// <summary>
        /// Met à jour les listes de priorités.
        /// </summary>
        private void RefreshPrioList()
        {
            // Each list is bound to its collection and filled synchronously, since this runs from
            // the completion handler.
            this.listeAvecBoutonPrioMagsE.Liste = _ManagePrioMags.MagasinsE;
            this.listeAvecBoutonPrioMagsE.GeneListeNonThread();

            this.listeAvecBoutonPrioMagsR.Liste = _ManagePrioMags.MagasinsR;
            this.listeAvecBoutonPrioMagsR.GeneListeNonThread();

            this.listeAvecBoutonPrioFourn.Liste = _ManagePrioFourns.Fournisseurs;
            this.listeAvecBoutonPrioFourn.GeneListeNonThread();

            // Filling the lists does not apply the priority mode, so their Enabled state is set
            // again from the radios.
            this.TypePrioChanged();
        }

        /// <summary>
        /// Traitement de chargement termine.
        /// </summary>
        /// <param name="Source">Traitement ayant lancé l'évènement.</param>
        /// <param name="Error">Erreur survenue pendant le traitement (NULL si pas d'erreur).</param>
        /// <param name="ExceptionHandled">Paramètre incité à savoir si l'erreur a été gérée.</param>
        private void loadPrios_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // The lists are refreshed only when the load ended without error; on error nothing is
            // bound and ExceptionHandled is not changed.
            if (Error == null)
                this.RefreshPrioList();
        }
        /// <summary>
        /// Si on choisi une marge de sécurité fixe ou en pourcentage
        /// </summary>
        private void vRadioButton_CheckedChanged(object sender, EventArgs e)
        {
            // Shared by the three margin radios: both boxes are switched off first, so with "Non
            // gérée" checked both stay off.
            vNumericUpDownFixe.Enabled = false;
            vNumericUpDownPercent.Enabled = false;

            // Only one radio of the group can be checked, so at most one box is enabled.
            if(vRadioButtonFixe.Checked)
                vNumericUpDownFixe.Enabled = true;
            if(vRadioButtonPourcent.Checked)
                vNumericUpDownPercent.Enabled = true;
        }

        /// <summary>
        /// Ferme l'avertissement sur la méthode de réapprovisionnement si les transferts sont cochés.
        /// </summary>
        /// <param name="sender">Objet à l'origine de l'évènement.</param>
        /// <param name="e">Evènement utilisateur.</param>
        private void vCheckBoxTransferts_CheckedChanged(object sender, EventArgs e)
        {
            // A warning is closed only if CheckOptions has created one and the box is being
            // ticked; unticking leaves it open.
            if (this._WarningTypeReappro != null && this.vCheckBoxTransferts.Checked)
                this._WarningTypeReappro.Close();
        }

        /// <summary>
        /// Ferme l'avertissement sur la méthode de réapprovisionnement si les commandes sont cochées,
        /// et active les contrôles liés aux commandes.
        /// </summary>
        /// <param name="sender">Objet à l'origine de l'évènement.</param>
        /// <param name="e">Evènement utilisateur.</param>
        private void vCheckBoxCommandes_CheckedChanged(object sender, EventArgs e)
        {
            // Same closing rule as for transfers, since either method alone is enough for
            // CheckOptions.
            if (this._WarningTypeReappro != null && this.vCheckBoxCommandes.Checked)
                this._WarningTypeReappro.Close();

            // Ticking orders resets the forecast delivery date to now and enables the supplier
            // priority list, which only matters for orders. This is why LoadFromString sets the
            // date again after the checkboxes.
            if(vCheckBoxCommandes.Checked)
            {
                this.avDatePrev.Date = System.DateTime.Now;
                this.listeAvecBoutonPrioFourn.Enabled = true;
            }
            else
                this.listeAvecBoutonPrioFourn.Enabled = false;

            // The date label and picker follow the checkbox whether it was ticked by the user or
            // by LoadFromString.
            this.vLabelDatePrev.Enabled = this.vCheckBoxCommandes.Checked;
            this.avDatePrev.Enabled = this.vCheckBoxCommandes.Checked;
        }

        /// <summary>
        /// Vérifie que le formulaire est correctement saisie.
        /// </summary>
        public bool CheckOptions()
        {
            // Every check runs even after a failure, so all warning hotspots show at once and the
            // result is their combined AND.
            bool AllIsOk = true;

            // At least one method is required. The hotspot is kept in _WarningTypeReappro so the
            // checkbox handlers can close it.
            if (!vCheckBoxCommandes.Checked && !vCheckBoxTransferts.Checked)
            {
                AllIsOk = false;
                this._WarningTypeReappro = new VCtrlHotSpot(vGroupBoxMethReappro, 150995003);
            }

            // A percentage margin must be above 0, while a fixed margin of 0 is accepted. With the
            // percent radio on and 0 in the box, validation fails.
            if(vRadioButtonPourcent.Checked && vNumericUpDownPercent.Value <= 0)
            {
                AllIsOk = false;
                new VCtrlHotSpot(vNumericUpDownPercent, 150994946);
            }

            // The store checks only apply to transfers with manually forced priorities. In the
            // other modes the store lists are disabled and not checked.
            int valideMag = 0;
            if (vCheckBoxTransferts.Checked && vRadioButtonForcePrioMag.Checked)
            {
                // On vérifie qu'il a au moins choisi un magasin émetteur pour les transferts.
                valideMag = 0;
                BListViewItem _Item;
                Magasin _Mag;
                // Stops at the first emitter whose ActifE is set, so valideMag ends at 0 or 1.
                foreach (object _BLVItem in this.listeAvecBoutonPrioMagsE.Items)
                {
                    _Item = (BListViewItem)_BLVItem;
                    // GetChampDeReference gives the Magasin behind the row, which is the same
                    // object the checkbox handler updates.
                    _Mag = this.listeAvecBoutonPrioMagsE.GetChampDeReference(_Item);
                    if (_Mag.ActifE)
                    {
                        valideMag++;
                        break;
                    }
                }
                if (valideMag == 0)
                {
                    AllIsOk = false;
                    // The hotspot is kept in _VMagE so that ticking a row in that list closes it.
                    _VMagE = new VCtrlHotSpot(this.listeAvecBoutonPrioMagsE, 150994945);
                }

                // On vérifie qu'il a au moins choisi un magasin récepteur pour les transferts.
                valideMag = 0;
                // Same search over the receiver list, this time on ActifR.
                foreach (object _BLVItem in this.listeAvecBoutonPrioMagsR.Items)
                {
                    _Item = (BListViewItem)_BLVItem;
                    _Mag = this.listeAvecBoutonPrioMagsR.GetChampDeReference(_Item);
                    if (_Mag.ActifR)
                    {
                        valideMag++;
                        break;
                    }
                }
                if (valideMag == 0)
                {
                    AllIsOk = false;
                    _VMagR = new VCtrlHotSpot(this.listeAvecBoutonPrioMagsR, 150994945);
                }

                // On signale un stock d'alerte forcé à zéro.
                if (vCheckBoxRedifStockMini.Checked)
                {
                    // Forcing the alert stock to 0 without a fixed margin shows two hotspots but
                    // leaves AllIsOk unchanged. Forced 0 with margin "Non gérée" warns and still
                    // passes.
                    if (vNumericUpDownForceStockAlerte.Value == 0 && !vRadioButtonFixe.Checked)
                    {
                        new VCtrlHotSpot(this.vRadioButtonFixe, 150994977);
                        new VCtrlHotSpot(this.vNumericUpDownForceStockAlerte, 150994977);
                    }
                }
            }

            return AllIsOk;
        }

        /// <summary>
        /// Classe la priorité magasin émetteur au-dessus.
        /// </summary>
        private void vButtonPrioMagE_Up_Click(object sender, EventArgs e)
        {
            // Acts only when a row is selected; the other arrow handlers follow the same pattern.
            if(this.listeAvecBoutonPrioMagsE.SelectValide())
            {
                int _Index = this.listeAvecBoutonPrioMagsE.Selected;
                // The row's cell just past the visible columns (index 1 with one column) holds the
                // Magasin object itself.
                Magasin _Mag = (Magasin)this.listeAvecBoutonPrioMagsE.Items[_Index].data[this.listeAvecBoutonPrioMagsE.Columns.Count].donnee;
                // A step of -1 moves the store one rank up in the emitter order and +1 one rank
                // down.
                this._ManagePrioMags.UpdatePrioMagE(_Mag, -1);
                // Rebuilds the list from the reordered data, given the moved store.
                this.listeAvecBoutonPrioMagsE.GeneListe(_Mag);
            }
        }

        /// <summary>
        /// Classe la priorité magasin émetteur en dessous.
        /// </summary>
        private void vButtonPrioMagE_Down_Click(object sender, EventArgs e)
        {
            if(this.listeAvecBoutonPrioMagsE.SelectValide())
            {
                int _Index = this.listeAvecBoutonPrioMagsE.Selected;
                Magasin _Mag = (Magasin)this.listeAvecBoutonPrioMagsE.Items[_Index].data[this.listeAvecBoutonPrioMagsE.Columns.Count].donnee;
                this._ManagePrioMags.UpdatePrioMagE(_Mag, 1);
                this.listeAvecBoutonPrioMagsE.GeneListe(_Mag);
            }
        }

        /// <summary>
        /// Classe la priorité magasin récepteur au-dessus.
        /// </summary>
        private void vButtonPrioMagR_Up_Click(object sender, EventArgs e)
        {
            // The receiver buttons change only the receiver order, through UpdatePrioMagR, so the
            // two store orders are independent.
            if(this.listeAvecBoutonPrioMagsR.SelectValide())
            {
                int _Index = this.listeAvecBoutonPrioMagsR.Selected;
                Magasin _Mag = (Magasin)this.listeAvecBoutonPrioMagsR.Items[_Index].data[this.listeAvecBoutonPrioMagsR.Columns.Count].donnee;
                this._ManagePrioMags.UpdatePrioMagR(_Mag, -1);
                this.listeAvecBoutonPrioMagsR.GeneListe(_Mag);
            }
        }

        /// <summary>
        /// Classe la priorité magasin récepteur en dessous.
        /// </summary>
        private void vButtonPrioMagR_Down_Click(object sender, EventArgs e)
        {
            if(this.listeAvecBoutonPrioMagsR.SelectValide())
            {
                int _Index = this.listeAvecBoutonPrioMagsR.Selected;
                Magasin _Mag = (Magasin)this.listeAvecBoutonPrioMagsR.Items[_Index].data[this.listeAvecBoutonPrioMagsR.Columns.Count].donnee;
                this._ManagePrioMags.UpdatePrioMagR(_Mag, 1);
                this.listeAvecBoutonPrioMagsR.GeneListe(_Mag);
            }
        }

        /// <summary>
        /// Classe la priorité fournisseur au-dessus.
        /// </summary>
        private void vButtonPrioFourn_Up_Click(object sender, EventArgs e)
        {
            // Supplier rows hold a Fournisseur in the same extra cell, and UpdatePrioFournisseur
            // uses the same -1/+1 steps.
            if(this.listeAvecBoutonPrioFourn.SelectValide())
            {
                int _Index = this.listeAvecBoutonPrioFourn.Selected;
                Fournisseur _Four = (Fournisseur)this.listeAvecBoutonPrioFourn.Items[_Index].data[this.listeAvecBoutonPrioFourn.Columns.Count].donnee;
                this._ManagePrioFourns.UpdatePrioFournisseur(_Four, -1);
                this.listeAvecBoutonPrioFourn.GeneListe(_Four);
            }
        }

        /// <summary>
        /// Classe la priorité fournisseur en dessous.
        /// </summary>
        private void vButtonPrioFourn_Down_Click(object sender, EventArgs e)
        {
            if(this.listeAvecBoutonPrioFourn.SelectValide())
            {
                int _Index = this.listeAvecBoutonPrioFourn.Selected;
                Fournisseur _Four = (Fournisseur)this.listeAvecBoutonPrioFourn.Items[_Index].data[this.listeAvecBoutonPrioFourn.Columns.Count].donnee;
                this._ManagePrioFourns.UpdatePrioFournisseur(_Four, 1);
                this.listeAvecBoutonPrioFourn.GeneListe(_Four);
            }
        }

        /// <summary>
        /// Sauvegarde l'ordre de priorité des magasins en BDD.
        /// </summary>
        public void SavePriorities()
        {
            // Starts the overload below on a background Traitment and returns at once. No
            // completion handler is attached here.
            Traitment _Traitment;

            _Traitment = new Traitment(LoadPack.Translate("Sauvegarde des priorités..."));

            // Evènements pour le TraitmentStart
            _Traitment.TraitmentProc += new Traitment.TraitmentEventHandler(savePriorities_TraitmentProc);

            // on lance le thread.
            _Traitment.BeginExecute(this.FindForm(), new object[0]);
        }

        /// <summary>
        /// Sauvegarde l'ordre de priorité des magasins en BDD.
        /// </summary>
        public void SavePriorities(TemplateObjet.ProgressTraitment SaveTraitment)
        {
            // SAUVEGARDE DES PRIORITES MAGASINS.
            Instructions _Instr = this._ManagePrioMags.GetSavePrioriteMagsInstructions(SaveTraitment, CurrentUser.Params);

            // A null or empty instruction set means there is nothing to send, and no call to the
            // replicator is made.
            if( _Instr != null && _Instr.Count > 0)
            {
                RepMessage _Ans = SGBDM.SendToReplicateur(SaveTraitment, _Instr);

                // Any answer other than OK throws a RepException, so the supplier save never runs
                // after a failed store save.
                if(_Ans.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                    throw new RepException(_Ans);
            }

            // SAUVEGARDE DES PRIORITES FOURNISSEURS.
            _Instr = this._ManagePrioFourns.GetSavePrioriteFournsInstructions(SaveTraitment, CurrentUser.Params);

            // Same send-and-check sequence for the supplier priorities.
            if( _Instr != null && _Instr.Count > 0)
            {
                RepMessage _Ans = SGBDM.SendToReplicateur(SaveTraitment, _Instr);

                if(_Ans.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                    throw new RepException(_Ans);
            }
        }


        /// <summary>
        /// Traitement de sauvegarde des priorités.
        /// </summary>
        /// <param name="Source">Traitement ayant lancé l'évènement.</param>
        /// <param name="Stats">Statistiques du traitement.</param>
        private void savePriorities_TraitmentProc(Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            // Runs on the worker thread and passes the traitment on as the progress reporter for
            // the replicator calls.
            this.SavePriorities(Source);
        }

        #endregion

        /// <summary>
        /// Charge les informations affichées à partir d'une chaine XML provenant de SQL.
        /// </summary>
        /// <param name="XML">Information affichée sous format xml.</param>
        public void LoadFromString(string  XML)
        {
            // On désérialise ce paramétrage.
            this._Reappro_args = ReapproArgs.LoadFromXML(XML);

            // Si le chargement a échoué on prend les valeurs par défaut.
            if (this._Reappro_args == null)
                this._Reappro_args = new ReapproArgs();

            // On charge l'IHM avec le paramétrage récupété.

            // Date prévisionnelle de livraison.
            this.avDatePrev.Date = this._Reappro_args.DatePrevLivraison;

            // Each case sets all three radios and both boxes explicitly; an unknown StockSecu
            // value throws NotImplementedException.
            switch (this._Reappro_args.StockSecuType)
            {
                case ManageReappro.StockSecu.Aucun:
                    this.vRadioButtonAucun.Checked = true;
                    this.vNumericUpDownPercent.Enabled = false;
                    this.vNumericUpDownFixe.Enabled = false;
                    break;
                case ManageReappro.StockSecu.Fixe:
                    this.vRadioButtonAucun.Checked = false;
                    this.vRadioButtonFixe.Checked = true;
                    this.vRadioButtonPourcent.Checked = false;
                    this.vNumericUpDownFixe.Enabled = true;
                    this.vNumericUpDownPercent.Enabled = false;
                    // The Value is set after Enabled. A value outside the box's range (default 0
                    // to 100) would be rejected by NumericUpDown.
                    this.vNumericUpDownFixe.Value = this._Reappro_args.StockSecuValue;
                    break;
                case ManageReappro.StockSecu.Pourcentage:
                    this.vRadioButtonAucun.Checked = false;
                    this.vRadioButtonFixe.Checked = false;
                    this.vRadioButtonPourcent.Checked = true;
                    this.vNumericUpDownPercent.Enabled = true;
                    this.vNumericUpDownFixe.Enabled = false;
                    this.vNumericUpDownPercent.Value = this._Reappro_args.StockSecuValue;
                    break;
                default:
                    throw new NotImplementedException();
            }

            // on initialise les checkbox pour le type de transferts.
            switch (this._Reappro_args.MethodeReappro)
            {
                // Setting the checkboxes fires their handlers, which also set the supplier list
                // and delivery date state. An unknown value leaves both boxes as they were.
                case ManageReappro.MethReappro.Both:
                    this.vCheckBoxTransferts.Checked = true;
                    this.vCheckBoxCommandes.Checked = true;
                    this.listeAvecBoutonPrioFourn.Enabled = true;
                    break;
                case ManageReappro.MethReappro.Cde:
                    this.vCheckBoxTransferts.Checked = false;
                    this.vCheckBoxCommandes.Checked = true;
                    this.listeAvecBoutonPrioFourn.Enabled = true;
                    break;
                case ManageReappro.MethReappro.Tra:
                    this.vCheckBoxTransferts.Checked = true;
                    this.vCheckBoxCommandes.Checked = false;
                    this.listeAvecBoutonPrioFourn.Enabled = false;
                    break;
            }

            // Date prévisionnelle de livraison, remise après les cases à cocher qui la modifient.
            if (this._Reappro_args.DatePrevLivraison != System.DateTime.MinValue)
                this.avDatePrev.Date = this._Reappro_args.DatePrevLivraison;

            // The int TypePriorite is read as TypePrio. Checking a radio fires TypePrioChanged,
            // and any other value throws.
            switch ((TypePrio)this._Reappro_args.TypePriorite)
            {
                case TypePrio.AutoPrio:
                    this.vRadioButtonAutoCalcPrio.Checked = true;
                    break;
                case TypePrio.ForcedPrio:
                    this.vRadioButtonForcePrioMag.Checked = true;
                    break;
                case TypePrio.SavedPrio:
                    this.vRadioButtonUseSavedPrio.Checked = true;
                    break;
                default:
                    throw new NotImplementedException("Type de priorité inconnue !!!");
            }

            // checkbox pour forcer le stock d'alerte si besoin.
            if (this._Reappro_args.ForcedStockMini != -1)
            {
                this.vCheckBoxRedifStockMini.Checked = true;
                // The box accepts 0 to 1000, so the saved value must fall in that range.
                this.vNumericUpDownForceStockAlerte.Value = this._Reappro_args.ForcedStockMini;
            }
            else
                this.vCheckBoxRedifStockMini.Checked = false;

            // condition sur le stock alerte.
            if (this._Reappro_args.ForceStockMiniInfA != -1)
            {
                this.vCheckBoxConditionForce.Checked = true;
                this.vNumericUpDownForceCondition.Value = this._Reappro_args.ForceStockMiniInfA;
            }

            // checkbox pour forcer le stock d'alerte même s'il n'est pas défini.
            this.vCheckBoxRedifIfNull.Checked = this._Reappro_args.ForceStockMiniWhen0;

            // Both combos store ints in the arguments and are set back through their enum types.
            this.avComboBoxEnumTypeCalcPrioReappro.SelectedItem = (ModeCalculPrioReappro)this._Reappro_args.ModeCalculPrioReappro;

            this.avComboBoxEnumTypeTra.SelectedItem = (OpTra)this._Reappro_args.ModeTransfert;

            // The component keeps the filter XML, and SaveToString reads it back from there.
            this.frontEndFilterComponent1.XMLFilter = this._Reappro_args.XMLFilter;

            // Called last so the enabled state matches the restored radio even if no
            // CheckedChanged fired.
            this.TypePrioChanged();
        }

        /// <summary>
        /// Has no body, so calling it has no effect in this control.
        /// </summary>
        public void PostData(string NoProfil)
        {
        }

        /// <summary>
        /// Génère une chaine XML contenant les infos à mettre dans les paramètres.
        /// </summary>
        public String SaveToString()
        {
            // Starts the background save of the priorities before the arguments are filled. The
            // same priority objects are also put into the arguments below.
            SavePriorities();

            // Date prévisionnelle de livraison.
            this._Reappro_args.DatePrevLivraison = this.avDatePrev.Date;

            // on paramètre la marge de sécurité.
            if (!this.vRadioButtonAucun.Checked)
            {
                if (vRadioButtonFixe.Checked)
                {
                    this._Reappro_args.StockSecuType = ManageReappro.StockSecu.Fixe;
                    // The decimal is converted to int. The boxes show whole numbers, so a Fixe
                    // value of 5 is stored as 5.
                    this._Reappro_args.StockSecuValue = Convert.ToInt32(this.vNumericUpDownFixe.Value);
                }
                else if(vRadioButtonPourcent.Checked)
                {
                    this._Reappro_args.StockSecuType = ManageReappro.StockSecu.Pourcentage;
                    this._Reappro_args.StockSecuValue = Convert.ToInt32(vNumericUpDownPercent.Value);
                }
            }
            else
            {
                // la marge de sécurité n'est pas gérée.
                this._Reappro_args.StockSecuType = ManageReappro.StockSecu.Aucun;
            }

            // Méthode de reappro.
            if (this.vCheckBoxTransferts.Checked && this.vCheckBoxCommandes.Checked)
                this._Reappro_args.MethodeReappro = ManageReappro.MethReappro.Both;
            else
            {
                if(this.vCheckBoxTransferts.Checked)
                    this._Reappro_args.MethodeReappro = ManageReappro.MethReappro.Tra;
                else if (this.vCheckBoxCommandes.Checked)
                    this._Reappro_args.MethodeReappro = ManageReappro.MethReappro.Cde;
            }

            // A ticked box stores its value, so a forced 0 is written as 0 and read back as
            // forced. An unticked box writes -1.
            if (this.vCheckBoxRedifStockMini.Checked && this.vNumericUpDownForceStockAlerte.Value >= 0)
                this._Reappro_args.ForcedStockMini = (int)this.vNumericUpDownForceStockAlerte.Value;
            else
                this._Reappro_args.ForcedStockMini = -1;

            // The condition is written only when it is ticked with a value above 0. Otherwise -1
            // is written, which LoadFromString reads as no condition.
            if (this.vCheckBoxConditionForce.Checked && this.vNumericUpDownForceCondition.Value > 0)
                this._Reappro_args.ForceStockMiniInfA = (int)vNumericUpDownForceCondition.Value;
            else
                this._Reappro_args.ForceStockMiniInfA = -1;

            // Stored as is, with no link to whether the alert stock is forced.
            this._Reappro_args.ForceStockMiniWhen0 = this.vCheckBoxRedifIfNull.Checked;

            // The selected OpTra is written as its int value, which LoadFromString casts back.
            this._Reappro_args.ModeTransfert = (int)this.avComboBoxEnumTypeTra.SelectedItem;

            this._Reappro_args.XMLFilter = this.frontEndFilterComponent1.XMLFilter;

            // The arguments hold the priority objects loaded by the background load, so the XML
            // carries their current order and flags.
            this._Reappro_args.PrioritesFournisseur = this._ManagePrioFourns;

            this._Reappro_args.PrioritesMagasin = this._ManagePrioMags;

            // Both reference dates are saved from the pickers even when they are disabled in the
            // current mode.
            this._Reappro_args.DateRefMvt = this.avDateMvt.Date;

            this._Reappro_args.DateRefVte = this.avDateVte.Date;

            this._Reappro_args.ModeCalculPrioReappro = (int)((ModeCalculPrioReappro)this.avComboBoxEnumTypeCalcPrioReappro.SelectedItem);

            // The first checked radio gives TypePriorite. With none checked, the previous value
            // stays.
            if (this.vRadioButtonAutoCalcPrio.Checked)
                this._Reappro_args.TypePriorite = (int)TypePrio.AutoPrio;
            else if (this.vRadioButtonForcePrioMag.Checked)
                this._Reappro_args.TypePriorite = (int)TypePrio.ForcedPrio;
            else if (this.vRadioButtonUseSavedPrio.Checked)
                this._Reappro_args.TypePriorite = (int)TypePrio.SavedPrio;

            // retourne les paramètres à sauvegarder.
            return this._Reappro_args.ToXml();
        }
        
        #region Marque la prio
        /// <summary>
        /// Evenement habillant le composant listeAvecBouton sur changement de la case a cocher.        
        /// </summary>
        private void listeAvecBoutonPrioFourn_EventCheckBoxChange(object sender, Listes.EventArgsCheckBox e)
        {
            // On définit les marqueurs d'action
            Fournisseur _Four;
            // For each row whose checkbox changed, the state of column 0 becomes the supplier's
            // Actif flag on the referenced object.
            foreach (BListViewItem _item in e.Items)
            {
                _Four = this.listeAvecBoutonPrioFourn.GetChampDeReference(_item);

                if (_item.data[0].Check == CheckState.Checked)
                    _Four.Actif = true;
                else
                    _Four.Actif = false;
            }

            // on ferme le tooltip.
            if (this._VFour != null)
                this._VFour.Close();
            this._VFour = null;
        }

        /// <summary>
        /// Evenement habillant le composant listeAvecBouton sur changement de la case a cocher.        
        /// </summary>
        private void listeAvecBoutonPrioMagsE_EventCheckBoxChange(object sender, Listes.EventArgsCheckBox e)
        {
            // Handles both store lists; the designer sets MagR to false on the emitter list and
            // true on the receiver list.
            BrowseMag _BLV = (BrowseMag)sender;
            Magasin _Mag;
            // On définit les marqueurs d'action.
            foreach (BListViewItem _item in e.Items)
            {
                _Mag = _BLV.GetChampDeReference(_item);

                // The receiver list sets ActifR and the emitter list sets ActifE, so one store can
                // be active on one side only. These are the flags CheckOptions looks for.
                if(_BLV.MagR)
                    _Mag.ActifR = _item.data[0].Check == CheckState.Checked;
                else
                    _Mag.ActifE = _item.data[0].Check == CheckState.Checked;
            }

            // on ferme le tooltip.
            if(_BLV.MagR)
            {
                if (this._VMagR != null)
                    this._VMagR.Close();
                this._VMagR = null;
            }
            else
            {
                if (this._VMagE != null)
                    this._VMagE.Close();
                this._VMagE = null;
            }
        }

        #endregion

        /// <summary>
        /// Change le type de prio.
        /// </summary>
        private void vRadioButtonUseSavedPrio_CheckedChanged(object sender, EventArgs e)
        {
            // A radio switch fires CheckedChanged on both the old and the new radio. That is
            // harmless because TypePrioChanged reads the current state each time.
            this.TypePrioChanged();
        }

        /// <summary>
        /// Change le type de prio.
        /// </summary>
        private void vRadioButtonAutoCalcPrio_CheckedChanged(object sender, EventArgs e)
        {
            this.TypePrioChanged();
        }

        /// <summary>
        /// Change le type de prio.
        /// </summary>
        private void vRadioButtonForcePrioMag_CheckedChanged(object sender, EventArgs e)
        {
            this.TypePrioChanged();
        }

        /// <summary>
        /// Change le type de prio.
        /// </summary>
        private void TypePrioChanged()
        {
            // Saved priorities turn off the store lists and both dates and leave the calculation
            // combo unchanged. With no radio checked, nothing changes.
            if (vRadioButtonUseSavedPrio.Checked)
            {
                this.listeAvecBoutonPrioMagsE.Enabled = false;
                this.listeAvecBoutonPrioMagsR.Enabled = false;
                this.avDateMvt.Enabled = false;
                this.avDateVte.Enabled = false;
            }
            else if (vRadioButtonAutoCalcPrio.Checked)
            {
                // Automatic calculation uses the method combo and the two reference dates, and the
                // lists stay disabled.
                this.listeAvecBoutonPrioMagsE.Enabled = false;
                this.listeAvecBoutonPrioMagsR.Enabled = false;
                this.avComboBoxEnumTypeCalcPrioReappro.Enabled = true;
                this.avDateMvt.Enabled = true;
                this.avDateVte.Enabled = true;
            }
            else if (vRadioButtonForcePrioMag.Checked)
            {
                // Forced priorities enable the store lists, the only mode in which the arrows and
                // checkboxes apply; CheckOptions then requires an active store on each side.
                this.listeAvecBoutonPrioMagsE.Enabled = true;
                this.listeAvecBoutonPrioMagsR.Enabled = true;
                this.avComboBoxEnumTypeCalcPrioReappro.Enabled = false;
                this.avDateMvt.Enabled = false;
                this.avDateVte.Enabled = false;
            }
        }

        private void Reappro_Load(object sender, EventArgs e)
        {
            // The lists start disabled until the load completes and TypePrioChanged applies the
            // chosen mode.
            listeAvecBoutonPrioMagsE.Enabled = false;
            listeAvecBoutonPrioMagsR.Enabled = false;

            // Defaults the reference dates to three months before now. AddMonths clamps the day,
            // so a 31st becomes the last day of a shorter month.
            this.avDateVte.Date = System.DateTime.Now.AddMonths(-3);
            this.avDateMvt.Date = System.DateTime.Now.AddMonths(-3);

            // The priorities passed in are those from _Reappro_args, read once the message that shows the control has ended:
            // the task record's LoadFromString follows the adding that runs Load (Mono), and its saved order is merged into the fresh lists.
            this.BeginInvoke((MethodInvoker)delegate { this.LoadMagsAndFourns(this.FindForm(), _Reappro_args.PrioritesFournisseur, _Reappro_args.PrioritesMagasin); });
        }

        #region Code généré par le Concepteur de composants
        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer container is disposed here; the base class handles the rest.
            if (disposing)
            {
                if (this.components != null)
                    this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Méthode requise pour la prise en charge du concepteur - ne pas modifier 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Reappro));
            this.vButtonFiltre = new ExtractionWindow.FiltreBouton();
            this.frontEndFilterComponent1 = new ExtractionWindow.FrontEndFilterComponent(this.components);
            this.vLabelFiltres = new MelnoBex.VLabel();
            this.vRadioButtonFixe = new MelnoBex.VRadioButton();
            this.vRadioButtonPourcent = new MelnoBex.VRadioButton();
            this.vNumericUpDownFixe = new MelnoBex.VNumericUpDown();
            this.vNumericUpDownPercent = new MelnoBex.VNumericUpDown();
            this.vGroupBoxStockSecu = new MelnoBex.VGroupBox();
            this.vExplainationStockSecu = new MelnoBex.Templates.VExplainations();
            this.vRadioButtonAucun = new MelnoBex.VRadioButton();
            this.vGroupBoxMethReappro = new MelnoBex.VGroupBox();
            this.vLabelTypeTra = new MelnoBex.VLabel();
            this.avComboBoxEnumTypeTra = new MelnoBex.AvComboBoxEnum();
            this.vLabelDatePrev = new MelnoBex.VLabel();
            this.avDatePrev = new ObnoTor.AvDate();
            this.vCheckBoxCommandes = new MelnoBex.VCheckBox();
            this.vCheckBoxTransferts = new MelnoBex.VCheckBox();
            this.vTabControlPriorites = new MelnoBex.VTabControl();
            this.tabPagePrioMags = new MelnoBex.VTabPage();
            this.vSplitContainer1 = new MelnoBex.VSplitContainer();
            this.vButtonPrioMagE_Down = new MelnoBex.BoutonSansFocus();
            this.vButtonPrioMagE_Up = new MelnoBex.BoutonSansFocus();
            this.vButtonPrioMagR_Down = new MelnoBex.BoutonSansFocus();
            this.vButtonPrioMagR_Up = new MelnoBex.BoutonSansFocus();
            this.tabPagePrioFourn = new MelnoBex.VTabPage();
            this.vButtonPrioFourn_Down = new MelnoBex.BoutonSansFocus();
            this.vButtonPrioFourn_Up = new MelnoBex.BoutonSansFocus();
            this.vCheckBoxRedifStockMini = new MelnoBex.VCheckBox();
            this.vNumericUpDownForceStockAlerte = new MelnoBex.VNumericUpDown();
            this.vGroupBoxStockAlerte = new MelnoBex.VGroupBox();
            this.vNumericUpDownForceCondition = new MelnoBex.VNumericUpDown();
            this.vCheckBoxConditionForce = new MelnoBex.VCheckBox();
            this.vCheckBoxRedifIfNull = new MelnoBex.VCheckBox();
            this.vGroupBoxPrio = new MelnoBex.VGroupBox();
            this.avDateMvt = new ObnoTor.AvDate();
            this.vLabel1 = new MelnoBex.VLabel();
            this.vLabelDateRef = new MelnoBex.VLabel();
            this.avDateVte = new ObnoTor.AvDate();
            this.vRadioButtonAutoCalcPrio = new MelnoBex.VRadioButton();
            this.vRadioButtonUseSavedPrio = new MelnoBex.VRadioButton();
            this.vRadioButtonForcePrioMag = new MelnoBex.VRadioButton();
            this.vLabelMethCalc = new MelnoBex.VLabel();
            this.avComboBoxEnumTypeCalcPrioReappro = new MelnoBex.AvComboBoxEnum();
            this.listeAvecBoutonPrioMagsE = new BrowseMag();
            this.bColMagPrioE = new Listes.BColumnHeader();
            this.listeAvecBoutonPrioMagsR = new BrowseMag();
            this.bColMagPrioR = new Listes.BColumnHeader();
            this.listeAvecBoutonPrioFourn = new BrowseFourn();
            this.bColFournisseurs = new Listes.BColumnHeader();
            this.vGroupBoxStockSecu.SuspendLayout();
            this.vGroupBoxMethReappro.SuspendLayout();
            this.vTabControlPriorites.SuspendLayout();
            this.tabPagePrioMags.SuspendLayout();
            this.vSplitContainer1.Panel1.SuspendLayout();
            this.vSplitContainer1.Panel2.SuspendLayout();
            this.vSplitContainer1.SuspendLayout();
            this.tabPagePrioFourn.SuspendLayout();
            this.vGroupBoxStockAlerte.SuspendLayout();
            this.vGroupBoxPrio.SuspendLayout();
            this.SuspendLayout();
            // 
            // vButtonFiltre
            // 
            this.vButtonFiltre.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonFiltre.BackColor = System.Drawing.SystemColors.Control;
            this.vButtonFiltre.ButtonType = ExtractionWindow.FiltreBouton.FilterButtonType._Button;
            this.vButtonFiltre.FilterComponent = this.frontEndFilterComponent1;
            this.vButtonFiltre.Location = new System.Drawing.Point(366, 8);
            this.vButtonFiltre.Name = "vButtonFiltre";
            this.vButtonFiltre.Size = new System.Drawing.Size(107, 31);
            this.vButtonFiltre.TabIndex = 1;
            // 
            // frontEndFilterComponent1
            // 
            this.frontEndFilterComponent1.IncludeQuarantineDatas = Filters.Extractor.Filters.QuarantineState.No;
            this.frontEndFilterComponent1.Name_OwnedFilter = "";
            this.frontEndFilterComponent1.No_OwnedFilter = "";
            this.frontEndFilterComponent1.XMLFilter = "";
            // 
            // vLabelFiltres
            // 
            this.vLabelFiltres.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vLabelFiltres.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelFiltres.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelFiltres.Location = new System.Drawing.Point(3, 8);
            this.vLabelFiltres.Name = "vLabelFiltres";
            this.vLabelFiltres.Size = new System.Drawing.Size(354, 45);
            this.vLabelFiltres.TabIndex = 0;
            this.vLabelFiltres.Text = resources.GetString("vLabelFiltres.Text");
            // 
            // vRadioButtonFixe
            // 
            this.vRadioButtonFixe.AutoSize = true;
            this.vRadioButtonFixe.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonFixe.Location = new System.Drawing.Point(125, 59);
            this.vRadioButtonFixe.Name = "vRadioButtonFixe";
            this.vRadioButtonFixe.Size = new System.Drawing.Size(44, 17);
            this.vRadioButtonFixe.TabIndex = 2;
            this.vRadioButtonFixe.TabStop = true;
            this.vRadioButtonFixe.Text = "Fi&xe";
            this.vRadioButtonFixe.UseVisualStyleBackColor = true;
            this.vRadioButtonFixe.CheckedChanged += new System.EventHandler(vRadioButton_CheckedChanged);
            // 
            // vRadioButtonPourcent
            // 
            this.vRadioButtonPourcent.AutoSize = true;
            this.vRadioButtonPourcent.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonPourcent.Location = new System.Drawing.Point(266, 59);
            this.vRadioButtonPourcent.Name = "vRadioButtonPourcent";
            this.vRadioButtonPourcent.Size = new System.Drawing.Size(130, 17);
            this.vRadioButtonPourcent.TabIndex = 4;
            this.vRadioButtonPourcent.TabStop = true;
            this.vRadioButtonPourcent.Text = "En % du stock d\'&alerte";
            this.vRadioButtonPourcent.UseVisualStyleBackColor = true;
            this.vRadioButtonPourcent.CheckedChanged += new System.EventHandler(vRadioButton_CheckedChanged);
            // 
            // vNumericUpDownFixe
            // 
            this.vNumericUpDownFixe.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownFixe.Enabled = false;
            this.vNumericUpDownFixe.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownFixe.Location = new System.Drawing.Point(175, 59);
            this.vNumericUpDownFixe.Name = "vNumericUpDownFixe";
            this.vNumericUpDownFixe.Size = new System.Drawing.Size(64, 21);
            this.vNumericUpDownFixe.TabIndex = 3;
            // 
            // vNumericUpDownPercent
            // 
            this.vNumericUpDownPercent.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownPercent.Enabled = false;
            this.vNumericUpDownPercent.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownPercent.Location = new System.Drawing.Point(401, 59);
            this.vNumericUpDownPercent.Name = "vNumericUpDownPercent";
            this.vNumericUpDownPercent.Size = new System.Drawing.Size(64, 21);
            this.vNumericUpDownPercent.TabIndex = 5;
            // 
            // vGroupBoxStockSecu
            // 
            this.vGroupBoxStockSecu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxStockSecu.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxStockSecu.Controls.Add(this.vExplainationStockSecu);
            this.vGroupBoxStockSecu.Controls.Add(this.vRadioButtonAucun);
            this.vGroupBoxStockSecu.Controls.Add(this.vNumericUpDownFixe);
            this.vGroupBoxStockSecu.Controls.Add(this.vNumericUpDownPercent);
            this.vGroupBoxStockSecu.Controls.Add(this.vRadioButtonFixe);
            this.vGroupBoxStockSecu.Controls.Add(this.vRadioButtonPourcent);
            this.vGroupBoxStockSecu.Location = new System.Drawing.Point(3, 125);
            this.vGroupBoxStockSecu.Name = "vGroupBoxStockSecu";
            this.vGroupBoxStockSecu.Size = new System.Drawing.Size(474, 90);
            this.vGroupBoxStockSecu.TabIndex = 3;
            this.vGroupBoxStockSecu.TabStop = false;
            this.vGroupBoxStockSecu.Text = "Marge de sécurité";
            // 
            // vExplainationStockSecu
            // 
            this.vExplainationStockSecu.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vExplainationStockSecu.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainationStockSecu.ColorFix = true;
            this.vExplainationStockSecu.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainationStockSecu.Image = null;
            this.vExplainationStockSecu.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainationStockSecu.Location = new System.Drawing.Point(16, 16);
            this.vExplainationStockSecu.Name = "vExplainationStockSecu";
            this.vExplainationStockSecu.Size = new System.Drawing.Size(449, 40);
            this.vExplainationStockSecu.TabIndex = 0;
            this.vExplainationStockSecu.Text = "La marge de sécurité est une quantité ajoutée à la quantité de stock d\'alerte déjà" +
    " définie. Par exemple : stock d\'alerte de 10 et marge de sécurité de 5, on réap" +
    "provisionne si le stock atteint 15.";
            this.vExplainationStockSecu.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vRadioButtonAucun
            // 
            this.vRadioButtonAucun.AutoSize = true;
            this.vRadioButtonAucun.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonAucun.Checked = true;
            this.vRadioButtonAucun.Location = new System.Drawing.Point(10, 59);
            this.vRadioButtonAucun.Name = "vRadioButtonAucun";
            this.vRadioButtonAucun.Size = new System.Drawing.Size(75, 17);
            this.vRadioButtonAucun.TabIndex = 1;
            this.vRadioButtonAucun.TabStop = true;
            this.vRadioButtonAucun.Text = "Non &gérée";
            this.vRadioButtonAucun.UseVisualStyleBackColor = true;
            this.vRadioButtonAucun.CheckedChanged += new System.EventHandler(vRadioButton_CheckedChanged);
            // 
            // vGroupBoxMethReappro
            // 
            this.vGroupBoxMethReappro.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxMethReappro.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxMethReappro.Controls.Add(this.vLabelTypeTra);
            this.vGroupBoxMethReappro.Controls.Add(this.avComboBoxEnumTypeTra);
            this.vGroupBoxMethReappro.Controls.Add(this.vLabelDatePrev);
            this.vGroupBoxMethReappro.Controls.Add(this.avDatePrev);
            this.vGroupBoxMethReappro.Controls.Add(this.vCheckBoxCommandes);
            this.vGroupBoxMethReappro.Controls.Add(this.vCheckBoxTransferts);
            this.vGroupBoxMethReappro.Location = new System.Drawing.Point(3, 221);
            this.vGroupBoxMethReappro.Name = "vGroupBoxMethReappro";
            this.vGroupBoxMethReappro.Size = new System.Drawing.Size(474, 72);
            this.vGroupBoxMethReappro.TabIndex = 4;
            this.vGroupBoxMethReappro.TabStop = false;
            this.vGroupBoxMethReappro.Text = "Méthode de réapprovisionnement";
            // 
            // vLabelTypeTra
            // 
            this.vLabelTypeTra.AutoSize = true;
            this.vLabelTypeTra.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelTypeTra.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelTypeTra.Location = new System.Drawing.Point(188, 20);
            this.vLabelTypeTra.Name = "vLabelTypeTra";
            this.vLabelTypeTra.Size = new System.Drawing.Size(93, 13);
            this.vLabelTypeTra.TabIndex = 1;
            this.vLabelTypeTra.Text = "Type de demande";
            // 
            // avComboBoxEnumTypeTra
            // 
            this.avComboBoxEnumTypeTra.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnumTypeTra.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnumTypeTra.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnumTypeTra.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnumTypeTra.DropDownWidth = 263;
            this.avComboBoxEnumTypeTra.Enumeration = "DalvaFen.OpTra, DalvaFen";
            this.avComboBoxEnumTypeTra.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumTypeTra.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumTypeTra.FormattingEnabled = true;
            this.avComboBoxEnumTypeTra.Location = new System.Drawing.Point(308, 16);
            this.avComboBoxEnumTypeTra.Name = "avComboBoxEnumTypeTra";
            this.avComboBoxEnumTypeTra.Size = new System.Drawing.Size(160, 21);
            this.avComboBoxEnumTypeTra.SortMode = MelnoBex.TypeTriEnum.LibelleAsc;
            this.avComboBoxEnumTypeTra.TabIndex = 2;
            // 
            // vLabelDatePrev
            // 
            this.vLabelDatePrev.AutoSize = true;
            this.vLabelDatePrev.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDatePrev.Enabled = false;
            this.vLabelDatePrev.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDatePrev.Location = new System.Drawing.Point(188, 45);
            this.vLabelDatePrev.Name = "vLabelDatePrev";
            this.vLabelDatePrev.Size = new System.Drawing.Size(159, 13);
            this.vLabelDatePrev.TabIndex = 4;
            this.vLabelDatePrev.Text = "&Date prévisionnelle de livraison :";
            // 
            // avDatePrev
            // 
            this.avDatePrev.BackColor = System.Drawing.SystemColors.Control;
            this.avDatePrev.DateMin = null;
            this.avDatePrev.Enabled = false;
            this.avDatePrev.Location = new System.Drawing.Point(363, 42);
            this.avDatePrev.Name = "avDatePrev";
            this.avDatePrev.Size = new System.Drawing.Size(105, 21);
            this.avDatePrev.TabIndex = 5;
            // 
            // vCheckBoxCommandes
            // 
            this.vCheckBoxCommandes.AutoSize = true;
            this.vCheckBoxCommandes.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxCommandes.ImageFromIconPack = null;
            this.vCheckBoxCommandes.Location = new System.Drawing.Point(10, 44);
            this.vCheckBoxCommandes.Name = "vCheckBoxCommandes";
            this.vCheckBoxCommandes.Size = new System.Drawing.Size(102, 17);
            this.vCheckBoxCommandes.TabIndex = 3;
            this.vCheckBoxCommandes.Text = "Par &commandes";
            this.vCheckBoxCommandes.UseVisualStyleBackColor = true;
            this.vCheckBoxCommandes.CheckedChanged += new System.EventHandler(this.vCheckBoxCommandes_CheckedChanged);
            // 
            // vCheckBoxTransferts
            // 
            this.vCheckBoxTransferts.AutoSize = true;
            this.vCheckBoxTransferts.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxTransferts.ImageFromIconPack = null;
            this.vCheckBoxTransferts.Location = new System.Drawing.Point(10, 19);
            this.vCheckBoxTransferts.Name = "vCheckBoxTransferts";
            this.vCheckBoxTransferts.Size = new System.Drawing.Size(88, 17);
            this.vCheckBoxTransferts.TabIndex = 0;
            this.vCheckBoxTransferts.Text = "Par &transferts";
            this.vCheckBoxTransferts.UseVisualStyleBackColor = true;
            this.vCheckBoxTransferts.CheckedChanged += new System.EventHandler(this.vCheckBoxTransferts_CheckedChanged);
            // 
            // vTabControlPriorites
            // 
            this.vTabControlPriorites.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vTabControlPriorites.Controls.Add(this.tabPagePrioMags);
            this.vTabControlPriorites.Controls.Add(this.tabPagePrioFourn);
            this.vTabControlPriorites.Location = new System.Drawing.Point(3, 148);
            this.vTabControlPriorites.Name = "vTabControlPriorites";
            this.vTabControlPriorites.SelectedIndex = 0;
            this.vTabControlPriorites.Size = new System.Drawing.Size(468, 170);
            this.vTabControlPriorites.TabIndex = 5;
            // 
            // tabPagePrioMags
            // 
            this.tabPagePrioMags.Controls.Add(this.vSplitContainer1);
            this.tabPagePrioMags.Location = new System.Drawing.Point(4, 22);
            this.tabPagePrioMags.Name = "tabPagePrioMags";
            this.tabPagePrioMags.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePrioMags.Size = new System.Drawing.Size(460, 144);
            this.tabPagePrioMags.TabIndex = 0;
            this.tabPagePrioMags.Text = "Priorités des magasins";
            this.tabPagePrioMags.UseVisualStyleBackColor = true;
            // 
            // vSplitContainer1
            // 
            this.vSplitContainer1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vSplitContainer1.Location = new System.Drawing.Point(3, 3);
            this.vSplitContainer1.Name = "vSplitContainer1";
            // 
            // vSplitContainer1.Panel1
            // 
            this.vSplitContainer1.Panel1.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel1.Controls.Add(this.vButtonPrioMagE_Down);
            this.vSplitContainer1.Panel1.Controls.Add(this.vButtonPrioMagE_Up);
            this.vSplitContainer1.Panel1.Controls.Add(this.listeAvecBoutonPrioMagsE);
            // 
            // vSplitContainer1.Panel2
            // 
            this.vSplitContainer1.Panel2.BackColor = System.Drawing.SystemColors.Control;
            this.vSplitContainer1.Panel2.Controls.Add(this.vButtonPrioMagR_Down);
            this.vSplitContainer1.Panel2.Controls.Add(this.vButtonPrioMagR_Up);
            this.vSplitContainer1.Panel2.Controls.Add(this.listeAvecBoutonPrioMagsR);
            this.vSplitContainer1.Size = new System.Drawing.Size(454, 138);
            this.vSplitContainer1.SplitterDistance = 226;
            this.vSplitContainer1.TabIndex = 10;
            this.vSplitContainer1.TabStop = false;
            // 
            // vButtonPrioMagE_Down
            // 
            this.vButtonPrioMagE_Down.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonPrioMagE_Down.IconSize = 32;
            this.vButtonPrioMagE_Down.ImageFromIconPack = "FlecheDown";
            this.vButtonPrioMagE_Down.Location = new System.Drawing.Point(201, 77);
            this.vButtonPrioMagE_Down.MultiLineLabel = true;
            this.vButtonPrioMagE_Down.Name = "vButtonPrioMagE_Down";
            this.vButtonPrioMagE_Down.Size = new System.Drawing.Size(20, 48);
            this.vButtonPrioMagE_Down.TabIndex = 2;
            this.vButtonPrioMagE_Down.UseVisualStyleBackColor = true;
            this.vButtonPrioMagE_Down.Click += new System.EventHandler(this.vButtonPrioMagE_Down_Click);
            // 
            // vButtonPrioMagE_Up
            // 
            this.vButtonPrioMagE_Up.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonPrioMagE_Up.IconSize = 32;
            this.vButtonPrioMagE_Up.ImageFromIconPack = "FlecheUp";
            this.vButtonPrioMagE_Up.Location = new System.Drawing.Point(201, 23);
            this.vButtonPrioMagE_Up.MultiLineLabel = true;
            this.vButtonPrioMagE_Up.Name = "vButtonPrioMagE_Up";
            this.vButtonPrioMagE_Up.Size = new System.Drawing.Size(20, 48);
            this.vButtonPrioMagE_Up.TabIndex = 1;
            this.vButtonPrioMagE_Up.UseVisualStyleBackColor = true;
            this.vButtonPrioMagE_Up.Click += new System.EventHandler(this.vButtonPrioMagE_Up_Click);
            // 
            // vButtonPrioMagR_Down
            // 
            this.vButtonPrioMagR_Down.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonPrioMagR_Down.IconSize = 32;
            this.vButtonPrioMagR_Down.ImageFromIconPack = "FlecheDown";
            this.vButtonPrioMagR_Down.Location = new System.Drawing.Point(199, 77);
            this.vButtonPrioMagR_Down.MultiLineLabel = true;
            this.vButtonPrioMagR_Down.Name = "vButtonPrioMagR_Down";
            this.vButtonPrioMagR_Down.Size = new System.Drawing.Size(20, 48);
            this.vButtonPrioMagR_Down.TabIndex = 2;
            this.vButtonPrioMagR_Down.UseVisualStyleBackColor = true;
            this.vButtonPrioMagR_Down.Click += new System.EventHandler(this.vButtonPrioMagR_Down_Click);
            // 
            // vButtonPrioMagR_Up
            // 
            this.vButtonPrioMagR_Up.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonPrioMagR_Up.IconSize = 32;
            this.vButtonPrioMagR_Up.ImageFromIconPack = "FlecheUp";
            this.vButtonPrioMagR_Up.Location = new System.Drawing.Point(199, 23);
            this.vButtonPrioMagR_Up.MultiLineLabel = true;
            this.vButtonPrioMagR_Up.Name = "vButtonPrioMagR_Up";
            this.vButtonPrioMagR_Up.Size = new System.Drawing.Size(20, 48);
            this.vButtonPrioMagR_Up.TabIndex = 1;
            this.vButtonPrioMagR_Up.UseVisualStyleBackColor = true;
            this.vButtonPrioMagR_Up.Click += new System.EventHandler(this.vButtonPrioMagR_Up_Click);
            // 
            // tabPagePrioFourn
            // 
            this.tabPagePrioFourn.Controls.Add(this.vButtonPrioFourn_Down);
            this.tabPagePrioFourn.Controls.Add(this.vButtonPrioFourn_Up);
            this.tabPagePrioFourn.Controls.Add(this.listeAvecBoutonPrioFourn);
            this.tabPagePrioFourn.Location = new System.Drawing.Point(4, 22);
            this.tabPagePrioFourn.Name = "tabPagePrioFourn";
            this.tabPagePrioFourn.Padding = new System.Windows.Forms.Padding(3);
            this.tabPagePrioFourn.Size = new System.Drawing.Size(460, 149);
            this.tabPagePrioFourn.TabIndex = 1;
            this.tabPagePrioFourn.Text = "Priorités des fournisseurs multi-marques";
            this.tabPagePrioFourn.UseVisualStyleBackColor = true;
            // 
            // vButtonPrioFourn_Down
            // 
            this.vButtonPrioFourn_Down.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonPrioFourn_Down.IconSize = 32;
            this.vButtonPrioFourn_Down.ImageFromIconPack = "FlecheDown";
            this.vButtonPrioFourn_Down.Location = new System.Drawing.Point(434, 77);
            this.vButtonPrioFourn_Down.MultiLineLabel = true;
            this.vButtonPrioFourn_Down.Name = "vButtonPrioFourn_Down";
            this.vButtonPrioFourn_Down.Size = new System.Drawing.Size(20, 48);
            this.vButtonPrioFourn_Down.TabIndex = 8;
            this.vButtonPrioFourn_Down.UseVisualStyleBackColor = true;
            this.vButtonPrioFourn_Down.Click += new System.EventHandler(this.vButtonPrioFourn_Down_Click);
            // 
            // vButtonPrioFourn_Up
            // 
            this.vButtonPrioFourn_Up.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.vButtonPrioFourn_Up.IconSize = 32;
            this.vButtonPrioFourn_Up.ImageFromIconPack = "FlecheUp";
            this.vButtonPrioFourn_Up.Location = new System.Drawing.Point(434, 23);
            this.vButtonPrioFourn_Up.MultiLineLabel = true;
            this.vButtonPrioFourn_Up.Name = "vButtonPrioFourn_Up";
            this.vButtonPrioFourn_Up.Size = new System.Drawing.Size(20, 48);
            this.vButtonPrioFourn_Up.TabIndex = 7;
            this.vButtonPrioFourn_Up.UseVisualStyleBackColor = true;
            this.vButtonPrioFourn_Up.Click += new System.EventHandler(this.vButtonPrioFourn_Up_Click);
            // 
            // vCheckBoxRedifStockMini
            // 
            this.vCheckBoxRedifStockMini.AutoSize = true;
            this.vCheckBoxRedifStockMini.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxRedifStockMini.ImageFromIconPack = null;
            this.vCheckBoxRedifStockMini.Location = new System.Drawing.Point(10, 17);
            this.vCheckBoxRedifStockMini.Name = "vCheckBoxRedifStockMini";
            this.vCheckBoxRedifStockMini.Size = new System.Drawing.Size(142, 17);
            this.vCheckBoxRedifStockMini.TabIndex = 0;
            this.vCheckBoxRedifStockMini.Text = "Forcer le stock d\'alerte à";
            this.vCheckBoxRedifStockMini.UseVisualStyleBackColor = true;
            // 
            // vNumericUpDownForceStockAlerte
            // 
            this.vNumericUpDownForceStockAlerte.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownForceStockAlerte.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownForceStockAlerte.Location = new System.Drawing.Point(157, 15);
            this.vNumericUpDownForceStockAlerte.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.vNumericUpDownForceStockAlerte.Name = "vNumericUpDownForceStockAlerte";
            this.vNumericUpDownForceStockAlerte.Size = new System.Drawing.Size(39, 21);
            this.vNumericUpDownForceStockAlerte.TabIndex = 1;
            // 
            // vGroupBoxStockAlerte
            // 
            this.vGroupBoxStockAlerte.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxStockAlerte.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxStockAlerte.Controls.Add(this.vNumericUpDownForceCondition);
            this.vGroupBoxStockAlerte.Controls.Add(this.vCheckBoxConditionForce);
            this.vGroupBoxStockAlerte.Controls.Add(this.vCheckBoxRedifIfNull);
            this.vGroupBoxStockAlerte.Controls.Add(this.vCheckBoxRedifStockMini);
            this.vGroupBoxStockAlerte.Controls.Add(this.vNumericUpDownForceStockAlerte);
            this.vGroupBoxStockAlerte.Location = new System.Drawing.Point(3, 56);
            this.vGroupBoxStockAlerte.Name = "vGroupBoxStockAlerte";
            this.vGroupBoxStockAlerte.Size = new System.Drawing.Size(474, 63);
            this.vGroupBoxStockAlerte.TabIndex = 2;
            this.vGroupBoxStockAlerte.TabStop = false;
            this.vGroupBoxStockAlerte.Text = "Stock d\'alerte";
            // 
            // vNumericUpDownForceCondition
            // 
            this.vNumericUpDownForceCondition.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownForceCondition.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownForceCondition.Location = new System.Drawing.Point(427, 38);
            this.vNumericUpDownForceCondition.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
            this.vNumericUpDownForceCondition.Name = "vNumericUpDownForceCondition";
            this.vNumericUpDownForceCondition.Size = new System.Drawing.Size(37, 21);
            this.vNumericUpDownForceCondition.TabIndex = 4;
            // 
            // vCheckBoxConditionForce
            // 
            this.vCheckBoxConditionForce.AutoSize = true;
            this.vCheckBoxConditionForce.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxConditionForce.ImageFromIconPack = null;
            this.vCheckBoxConditionForce.Location = new System.Drawing.Point(211, 40);
            this.vCheckBoxConditionForce.Name = "vCheckBoxConditionForce";
            this.vCheckBoxConditionForce.Size = new System.Drawing.Size(207, 17);
            this.vCheckBoxConditionForce.TabIndex = 3;
            this.vCheckBoxConditionForce.Text = "Si le stock d\'alerte est inférieur ou égal";
            this.vCheckBoxConditionForce.UseVisualStyleBackColor = true;
            // 
            // vCheckBoxRedifIfNull
            // 
            this.vCheckBoxRedifIfNull.AutoSize = true;
            this.vCheckBoxRedifIfNull.BackColor = System.Drawing.SystemColors.Control;
            this.vCheckBoxRedifIfNull.ImageFromIconPack = null;
            this.vCheckBoxRedifIfNull.Location = new System.Drawing.Point(211, 17);
            this.vCheckBoxRedifIfNull.Name = "vCheckBoxRedifIfNull";
            this.vCheckBoxRedifIfNull.Size = new System.Drawing.Size(215, 17);
            this.vCheckBoxRedifIfNull.TabIndex = 2;
            this.vCheckBoxRedifIfNull.Text = "Même si le stock d\'alerte n\'est pas défini";
            this.vCheckBoxRedifIfNull.UseVisualStyleBackColor = true;
            // 
            // vGroupBoxPrio
            // 
            this.vGroupBoxPrio.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBoxPrio.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBoxPrio.Controls.Add(this.avDateMvt);
            this.vGroupBoxPrio.Controls.Add(this.vLabel1);
            this.vGroupBoxPrio.Controls.Add(this.vLabelDateRef);
            this.vGroupBoxPrio.Controls.Add(this.avDateVte);
            this.vGroupBoxPrio.Controls.Add(this.vRadioButtonAutoCalcPrio);
            this.vGroupBoxPrio.Controls.Add(this.vRadioButtonUseSavedPrio);
            this.vGroupBoxPrio.Controls.Add(this.vRadioButtonForcePrioMag);
            this.vGroupBoxPrio.Controls.Add(this.vLabelMethCalc);
            this.vGroupBoxPrio.Controls.Add(this.vTabControlPriorites);
            this.vGroupBoxPrio.Controls.Add(this.avComboBoxEnumTypeCalcPrioReappro);
            this.vGroupBoxPrio.Location = new System.Drawing.Point(3, 297);
            this.vGroupBoxPrio.Name = "vGroupBoxPrio";
            this.vGroupBoxPrio.Size = new System.Drawing.Size(474, 327);
            this.vGroupBoxPrio.TabIndex = 5;
            this.vGroupBoxPrio.TabStop = false;
            this.vGroupBoxPrio.Text = "Priorités";
            // 
            // avDateMvt
            // 
            this.avDateMvt.BackColor = System.Drawing.SystemColors.Control;
            this.avDateMvt.DateMin = null;
            this.avDateMvt.Location = new System.Drawing.Point(380, 92);
            this.avDateMvt.Name = "avDateMvt";
            this.avDateMvt.Size = new System.Drawing.Size(101, 21);
            this.avDateMvt.TabIndex = 10;
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(291, 97);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(83, 13);
            this.vLabel1.TabIndex = 9;
            this.vLabel1.Text = "les mouvements";
            // 
            // vLabelDateRef
            // 
            this.vLabelDateRef.AutoSize = true;
            this.vLabelDateRef.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDateRef.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDateRef.Location = new System.Drawing.Point(17, 97);
            this.vLabelDateRef.Name = "vLabelDateRef";
            this.vLabelDateRef.Size = new System.Drawing.Size(173, 13);
            this.vLabelDateRef.TabIndex = 7;
            this.vLabelDateRef.Text = "Dates de référence pour les ventes";
            // 
            // avDateVte
            // 
            this.avDateVte.BackColor = System.Drawing.SystemColors.Control;
            this.avDateVte.DateMin = null;
            this.avDateVte.Location = new System.Drawing.Point(193, 92);
            this.avDateVte.Name = "avDateVte";
            this.avDateVte.Size = new System.Drawing.Size(101, 21);
            this.avDateVte.TabIndex = 6;
            // 
            // vRadioButtonAutoCalcPrio
            // 
            this.vRadioButtonAutoCalcPrio.AutoSize = true;
            this.vRadioButtonAutoCalcPrio.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonAutoCalcPrio.Location = new System.Drawing.Point(7, 43);
            this.vRadioButtonAutoCalcPrio.Name = "vRadioButtonAutoCalcPrio";
            this.vRadioButtonAutoCalcPrio.Size = new System.Drawing.Size(234, 17);
            this.vRadioButtonAutoCalcPrio.TabIndex = 1;
            this.vRadioButtonAutoCalcPrio.TabStop = true;
            this.vRadioButtonAutoCalcPrio.Text = "Calculer les priorités de réapprovisionnement";
            this.vRadioButtonAutoCalcPrio.UseVisualStyleBackColor = true;
            this.vRadioButtonAutoCalcPrio.CheckedChanged += new System.EventHandler(this.vRadioButtonAutoCalcPrio_CheckedChanged);
            // 
            // vRadioButtonUseSavedPrio
            // 
            this.vRadioButtonUseSavedPrio.AutoSize = true;
            this.vRadioButtonUseSavedPrio.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonUseSavedPrio.Checked = true;
            this.vRadioButtonUseSavedPrio.Location = new System.Drawing.Point(7, 19);
            this.vRadioButtonUseSavedPrio.Name = "vRadioButtonUseSavedPrio";
            this.vRadioButtonUseSavedPrio.Size = new System.Drawing.Size(340, 17);
            this.vRadioButtonUseSavedPrio.TabIndex = 0;
            this.vRadioButtonUseSavedPrio.TabStop = true;
            this.vRadioButtonUseSavedPrio.Text = "Utiliser les priorités de réapprovisionnement définies par déclinaison";
            this.vRadioButtonUseSavedPrio.UseVisualStyleBackColor = true;
            this.vRadioButtonUseSavedPrio.CheckedChanged += new System.EventHandler(this.vRadioButtonUseSavedPrio_CheckedChanged);
            // 
            // vRadioButtonForcePrioMag
            // 
            this.vRadioButtonForcePrioMag.AutoSize = true;
            this.vRadioButtonForcePrioMag.BackColor = System.Drawing.SystemColors.Control;
            this.vRadioButtonForcePrioMag.Location = new System.Drawing.Point(7, 125);
            this.vRadioButtonForcePrioMag.Name = "vRadioButtonForcePrioMag";
            this.vRadioButtonForcePrioMag.Size = new System.Drawing.Size(235, 17);
            this.vRadioButtonForcePrioMag.TabIndex = 4;
            this.vRadioButtonForcePrioMag.Text = "Définir manuellement la priorité des magasins";
            this.vRadioButtonForcePrioMag.UseVisualStyleBackColor = true;
            this.vRadioButtonForcePrioMag.CheckedChanged += new System.EventHandler(this.vRadioButtonForcePrioMag_CheckedChanged);
            // 
            // vLabelMethCalc
            // 
            this.vLabelMethCalc.AutoSize = true;
            this.vLabelMethCalc.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMethCalc.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMethCalc.Location = new System.Drawing.Point(17, 68);
            this.vLabelMethCalc.Name = "vLabelMethCalc";
            this.vLabelMethCalc.Size = new System.Drawing.Size(95, 13);
            this.vLabelMethCalc.TabIndex = 2;
            this.vLabelMethCalc.Text = "Méthode de calcul";
            // 
            // avComboBoxEnumTypeCalcPrioReappro
            // 
            this.avComboBoxEnumTypeCalcPrioReappro.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.avComboBoxEnumTypeCalcPrioReappro.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.avComboBoxEnumTypeCalcPrioReappro.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.avComboBoxEnumTypeCalcPrioReappro.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.avComboBoxEnumTypeCalcPrioReappro.DropDownWidth = 352;
            this.avComboBoxEnumTypeCalcPrioReappro.Enumeration = "norteRo.StockMini.ModeCalculPrioReappro";
            this.avComboBoxEnumTypeCalcPrioReappro.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumTypeCalcPrioReappro.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.avComboBoxEnumTypeCalcPrioReappro.FormattingEnabled = true;
            this.avComboBoxEnumTypeCalcPrioReappro.Location = new System.Drawing.Point(128, 65);
            this.avComboBoxEnumTypeCalcPrioReappro.Name = "avComboBoxEnumTypeCalcPrioReappro";
            this.avComboBoxEnumTypeCalcPrioReappro.Size = new System.Drawing.Size(340, 21);
            this.avComboBoxEnumTypeCalcPrioReappro.TabIndex = 3;
            // 
            // listeAvecBoutonPrioMagsE
            // 
            this.listeAvecBoutonPrioMagsE.ActiveLecture = false;
            this.listeAvecBoutonPrioMagsE.AllowDrop = true;
            this.listeAvecBoutonPrioMagsE.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listeAvecBoutonPrioMagsE.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.listeAvecBoutonPrioMagsE.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.listeAvecBoutonPrioMagsE.BCreer = null;
            this.listeAvecBoutonPrioMagsE.BModifier = null;
            this.listeAvecBoutonPrioMagsE.BSelect = null;
            this.listeAvecBoutonPrioMagsE.BSupprimer = null;
            this.listeAvecBoutonPrioMagsE.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.listeAvecBoutonPrioMagsE.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.listeAvecBoutonPrioMagsE.ColorGrille = System.Drawing.Color.LightGray;
            this.listeAvecBoutonPrioMagsE.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(237)))), ((int)(((byte)(245)))));
            this.listeAvecBoutonPrioMagsE.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.listeAvecBoutonPrioMagsE.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(203)))), ((int)(((byte)(231)))));
            this.listeAvecBoutonPrioMagsE.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.listeAvecBoutonPrioMagsE.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColMagPrioE});
            this.listeAvecBoutonPrioMagsE.Enabled = false;
            this.listeAvecBoutonPrioMagsE.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.listeAvecBoutonPrioMagsE.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.listeAvecBoutonPrioMagsE.Location = new System.Drawing.Point(3, 3);
            this.listeAvecBoutonPrioMagsE.MagR = false;
            this.listeAvecBoutonPrioMagsE.Name = "listeAvecBoutonPrioMagsE";
            this.listeAvecBoutonPrioMagsE.SelectNiveauTree = 0;
            this.listeAvecBoutonPrioMagsE.Size = new System.Drawing.Size(194, 132);
            this.listeAvecBoutonPrioMagsE.TabIndex = 0;
            this.listeAvecBoutonPrioMagsE.TailleHeader = 20;
            this.listeAvecBoutonPrioMagsE.Tailleligne = 18;
            this.listeAvecBoutonPrioMagsE.TailleSupHeader = 20;
            this.listeAvecBoutonPrioMagsE.Text = "listeAvecBouton1";
            this.listeAvecBoutonPrioMagsE.TreeColumn = null;
            this.listeAvecBoutonPrioMagsE.TypeFormSaisie = "";
            this.listeAvecBoutonPrioMagsE.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.listeAvecBoutonPrioMagsE_EventCheckBoxChange);
            // 
            // bColMagPrioE
            // 
            this.bColMagPrioE.AutoTrie = false;
            this.bColMagPrioE.CheckBox = true;
            this.bColMagPrioE.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagPrioE.ColForeColor = System.Drawing.Color.Black;
            this.bColMagPrioE.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagPrioE.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColMagPrioE.IconPackImg = null;
            this.bColMagPrioE.ListView = this.listeAvecBoutonPrioMagsE;
            this.bColMagPrioE.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColMagPrioE.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagPrioE.Text = "Magasins émetteurs";
            this.bColMagPrioE.Width = 189;
            // 
            // listeAvecBoutonPrioMagsR
            // 
            this.listeAvecBoutonPrioMagsR.ActiveLecture = false;
            this.listeAvecBoutonPrioMagsR.AllowDrop = true;
            this.listeAvecBoutonPrioMagsR.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listeAvecBoutonPrioMagsR.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.listeAvecBoutonPrioMagsR.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.listeAvecBoutonPrioMagsR.BCreer = null;
            this.listeAvecBoutonPrioMagsR.BModifier = null;
            this.listeAvecBoutonPrioMagsR.BSelect = null;
            this.listeAvecBoutonPrioMagsR.BSupprimer = null;
            this.listeAvecBoutonPrioMagsR.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.listeAvecBoutonPrioMagsR.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.listeAvecBoutonPrioMagsR.ColorGrille = System.Drawing.Color.LightGray;
            this.listeAvecBoutonPrioMagsR.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(237)))), ((int)(((byte)(245)))));
            this.listeAvecBoutonPrioMagsR.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.listeAvecBoutonPrioMagsR.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(203)))), ((int)(((byte)(231)))));
            this.listeAvecBoutonPrioMagsR.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.listeAvecBoutonPrioMagsR.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColMagPrioR});
            this.listeAvecBoutonPrioMagsR.Enabled = false;
            this.listeAvecBoutonPrioMagsR.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.listeAvecBoutonPrioMagsR.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.listeAvecBoutonPrioMagsR.Location = new System.Drawing.Point(3, 3);
            this.listeAvecBoutonPrioMagsR.MagR = true;
            this.listeAvecBoutonPrioMagsR.Name = "listeAvecBoutonPrioMagsR";
            this.listeAvecBoutonPrioMagsR.SelectNiveauTree = 0;
            this.listeAvecBoutonPrioMagsR.Size = new System.Drawing.Size(193, 132);
            this.listeAvecBoutonPrioMagsR.TabIndex = 0;
            this.listeAvecBoutonPrioMagsR.TailleHeader = 20;
            this.listeAvecBoutonPrioMagsR.Tailleligne = 18;
            this.listeAvecBoutonPrioMagsR.TailleSupHeader = 20;
            this.listeAvecBoutonPrioMagsR.Text = "listeAvecBouton2";
            this.listeAvecBoutonPrioMagsR.TreeColumn = null;
            this.listeAvecBoutonPrioMagsR.TypeFormSaisie = "";
            this.listeAvecBoutonPrioMagsR.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.listeAvecBoutonPrioMagsE_EventCheckBoxChange);
            // 
            // bColMagPrioR
            // 
            this.bColMagPrioR.AutoTrie = false;
            this.bColMagPrioR.CheckBox = true;
            this.bColMagPrioR.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagPrioR.ColForeColor = System.Drawing.Color.Black;
            this.bColMagPrioR.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagPrioR.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColMagPrioR.IconPackImg = null;
            this.bColMagPrioR.ListView = this.listeAvecBoutonPrioMagsR;
            this.bColMagPrioR.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColMagPrioR.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColMagPrioR.Text = "Magasins récepteurs";
            this.bColMagPrioR.Width = 188;
            // 
            // listeAvecBoutonPrioFourn
            // 
            this.listeAvecBoutonPrioFourn.ActiveLecture = false;
            this.listeAvecBoutonPrioFourn.AllowDrop = true;
            this.listeAvecBoutonPrioFourn.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.listeAvecBoutonPrioFourn.BackColor_ligne1 = System.Drawing.Color.FromArgb(((int)(((byte)(220)))), ((int)(((byte)(232)))), ((int)(((byte)(255)))));
            this.listeAvecBoutonPrioFourn.BackColor_ligne2 = System.Drawing.SystemColors.Window;
            this.listeAvecBoutonPrioFourn.BCreer = null;
            this.listeAvecBoutonPrioFourn.BModifier = null;
            this.listeAvecBoutonPrioFourn.BSelect = null;
            this.listeAvecBoutonPrioFourn.BSupprimer = null;
            this.listeAvecBoutonPrioFourn.ColorDisable = System.Drawing.SystemColors.GrayText;
            this.listeAvecBoutonPrioFourn.ColorFondTotal = System.Drawing.SystemColors.Window;
            this.listeAvecBoutonPrioFourn.ColorGrille = System.Drawing.Color.LightGray;
            this.listeAvecBoutonPrioFourn.ColorPreSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(231)))), ((int)(((byte)(237)))), ((int)(((byte)(245)))));
            this.listeAvecBoutonPrioFourn.ColorSelectContour = System.Drawing.SystemColors.Highlight;
            this.listeAvecBoutonPrioFourn.ColorSelectFond = System.Drawing.Color.FromArgb(((int)(((byte)(185)))), ((int)(((byte)(203)))), ((int)(((byte)(231)))));
            this.listeAvecBoutonPrioFourn.ColorTotal = System.Drawing.SystemColors.WindowText;
            this.listeAvecBoutonPrioFourn.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bColFournisseurs});
            this.listeAvecBoutonPrioFourn.ForeColor_ligne1 = System.Drawing.SystemColors.WindowText;
            this.listeAvecBoutonPrioFourn.ForeColor_ligne2 = System.Drawing.SystemColors.WindowText;
            this.listeAvecBoutonPrioFourn.Location = new System.Drawing.Point(3, 3);
            this.listeAvecBoutonPrioFourn.Name = "listeAvecBoutonPrioFourn";
            this.listeAvecBoutonPrioFourn.SelectNiveauTree = 0;
            this.listeAvecBoutonPrioFourn.Size = new System.Drawing.Size(425, 140);
            this.listeAvecBoutonPrioFourn.TabIndex = 6;
            this.listeAvecBoutonPrioFourn.TailleHeader = 20;
            this.listeAvecBoutonPrioFourn.Tailleligne = 18;
            this.listeAvecBoutonPrioFourn.TailleSupHeader = 20;
            this.listeAvecBoutonPrioFourn.Text = "listeAvecBoutonPrioFourn";
            this.listeAvecBoutonPrioFourn.TreeColumn = null;
            this.listeAvecBoutonPrioFourn.TypeFormSaisie = "";
            this.listeAvecBoutonPrioFourn.EvCheckBoxChange += new System.EventHandler<Listes.EventArgsCheckBox>(this.listeAvecBoutonPrioFourn_EventCheckBoxChange);
            // 
            // bColFournisseurs
            // 
            this.bColFournisseurs.AutoTrie = false;
            this.bColFournisseurs.CheckBox = true;
            this.bColFournisseurs.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColFournisseurs.ColForeColor = System.Drawing.Color.Black;
            this.bColFournisseurs.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColFournisseurs.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColFournisseurs.IconPackImg = null;
            this.bColFournisseurs.ListView = this.listeAvecBoutonPrioFourn;
            this.bColFournisseurs.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColFournisseurs.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColFournisseurs.Text = "Fournisseur";
            this.bColFournisseurs.Width = 420;
            // 
            // Reappro
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vGroupBoxPrio);
            this.Controls.Add(this.vGroupBoxStockAlerte);
            this.Controls.Add(this.vGroupBoxMethReappro);
            this.Controls.Add(this.vGroupBoxStockSecu);
            this.Controls.Add(this.vButtonFiltre);
            this.Controls.Add(this.vLabelFiltres);
            this.MinimumSize = new System.Drawing.Size(480, 613);
            this.Name = "Reappro";
            this.Size = new System.Drawing.Size(480, 615);
            this.Load += new System.EventHandler(this.Reappro_Load);
            this.vGroupBoxStockSecu.ResumeLayout(false);
            this.vGroupBoxStockSecu.PerformLayout();
            this.vGroupBoxMethReappro.ResumeLayout(false);
            this.vGroupBoxMethReappro.PerformLayout();
            this.vTabControlPriorites.ResumeLayout(false);
            this.tabPagePrioMags.ResumeLayout(false);
            this.vSplitContainer1.Panel1.ResumeLayout(false);
            this.vSplitContainer1.Panel2.ResumeLayout(false);
            this.vSplitContainer1.ResumeLayout(false);
            this.tabPagePrioFourn.ResumeLayout(false);
            this.vGroupBoxStockAlerte.ResumeLayout(false);
            this.vGroupBoxStockAlerte.PerformLayout();
            this.vGroupBoxPrio.ResumeLayout(false);
            this.vGroupBoxPrio.PerformLayout();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Groups a crit, a store and a size number as one composite key of three strings.
        /// </summary>
        private struct ArticleKey
        {
            public string NoCritmod;
            public string NoMagasin;
            public string NoLibTaille;

            /// <summary>
            /// Stores the three values in the order crit, store, size, which differs from the field
            /// names only in their prefixes.
            /// </summary>
            public ArticleKey(string NoCrit, string NoMag, string NoTaille)
            {
                this.NoCritmod = NoCrit;
                this.NoMagasin = NoMag;
                this.NoLibTaille = NoTaille;
            }

            /// <summary>
            /// The text shows only the crit and size numbers, so two keys that differ only by store
            /// print alike.
            /// </summary>
            public override string ToString()
            {
                return String.Format("Crit {0} | Taille {1}", this.NoCritmod, this.NoLibTaille);
            }
        }
        #endregion
    }
}
