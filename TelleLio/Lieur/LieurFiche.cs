using System.Windows.Forms;
using Listes;
using ObnoTor;
using LienSGBDM;
using PlugIns;
using GestionBase;
using logger;
using zenbeVex;
using System;
using System.Collections.Generic;
using LoadResources;
using MelnoBex;
using Filters;
using ExtractionWindow;
using DesignProgress;
using TemplateObjet;
using RepClient;
using DalvaFen;

namespace TelleLio.Lieur
{
    /// <summary>
    /// Classe permettant de faire le lien entre une liste et l'affichage de la fiche du
    /// modèle renvoyé par la sélection de la liste en cours.
    /// </summary>
    public abstract class LieurFiche
    {
        #region MEMBRES

        /// <summary>
        /// Ce que la classe fille doit prévoir.
        /// </summary>
        public abstract string _No_Critmod { get; }

        /// <summary>
        /// Links a product list to the model actions of its context menu. The subclass supplies
        /// _No_Critmod for the selected row, and every action requires a valid selection and a
        /// non-empty model number.
        /// </summary>
        protected BListView _Liste = null;

        private VMenuItem _FicheStock = null;
        private VMenuItem _NewFicheStock = null;
        private VMenuItem _Separateur = null;
        private VMenuItem _MGencods = null;
        private VMenuItem _StockIdeaux = null;
        private VMenuItem _GenerateTransfert = null;
        private VMenuItem _CloturerTransfert = null;
        private VMenuItem _FermerTransfert = null;

        #endregion

        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur
        /// </summary>
        public LieurFiche(BListView Liste)
        {
            _Liste = Liste;
            _Liste.SelectedIndexChanged += new BListView.PSelectedIndexChanged(_Liste_SelectedIndexChanged);
            // A right click selects the row, so the menu acts on the row under the cursor.
            _Liste.SelectParClickDroit = true;

            _Separateur = new VMenuItem("-");
            _FicheStock = new VMenuItem(LoadPack.Translate("Voir le modèle dans la fiche stock en &cours"));
            _NewFicheStock = new VMenuItem(LoadPack.Translate("Voir le modèle dans une &nouvelle fiche stock"));
            _MGencods = new VMenuItem(LoadPack.Translate("Saisie des gencods du modèle"));
            _StockIdeaux = new VMenuItem(LoadPack.Translate("Saisie des stocks d'alerte du modèle"));
            _GenerateTransfert = new VMenuItem(LoadPack.Translate("Transférer ce modèle"));
            _CloturerTransfert = new VMenuItem(LoadPack.Translate("Clôturer le transfert en cours"));
            _FermerTransfert = new VMenuItem(LoadPack.Translate("Fermer le transfert en cours"));

            // Closing and ending a transfer start disabled, and only AllowCloturerTransfert
            // enables them once a transfer is current.
            _CloturerTransfert.Enabled = false;
            _FermerTransfert.Enabled = false;

            _Liste.MBrowse.MenuItems.AddRange(new  VMenuItem[] { _Separateur, _FicheStock, _NewFicheStock, _MGencods, _StockIdeaux,
                                                                  _GenerateTransfert, _CloturerTransfert, _FermerTransfert
                                                                });
            // After AddRange these indexes move the items to the head of the list's menu, in this
            // order, separator first.
            _Separateur.Index = 0;
            _FicheStock.Index = 1;
            _NewFicheStock.Index = 2;
            _MGencods.Index = 3;
            _StockIdeaux.Index = 4;
            _GenerateTransfert.Index = 5;
            _CloturerTransfert.Index = 6;
            _FermerTransfert.Index = 7;

            _FicheStock.Click += new System.EventHandler(_FicheStock_Click);
            _NewFicheStock.Click += new EventHandler(_NewFicheStock_Click);
            _MGencods.Click += new EventHandler(_MGencods_Click);

            // Enabled and visible states are recomputed every time the menu opens.
            _Liste.MBrowse.Popup += new EventHandler(MBrowse_Popup);
            _StockIdeaux.Click += new System.EventHandler(_StockIdeaux_Click);
            _GenerateTransfert.Click += new EventHandler(_GenerateTransfert_Click);
            _CloturerTransfert.Click += new EventHandler(_CloturerTransfert_Click);
            _FermerTransfert.Click += new EventHandler(_FermerTransfert_Click);
        }

        #endregion

        #region FONCTIONS PUBLIQUES

        #region Gestion des transferts

        /// <summary>
        /// The transfer in progress for this list, or null when there is none. The transfer windows
        /// get this object through their context and set it.
        /// </summary>
        public zenbeVex.ManageTransfert TransfertEnCours = null;
        public VForm WindowLinesTra = null;
        public VForm WindowSaisieTra = null;

        /// <summary>
        /// Returns to the no-transfer state and closes both transfer windows. The references are
        /// cleared after Close.
        /// </summary>
        public void ReInitTransfertMenu()
        {
            TransfertEnCours = null;
            _CloturerTransfert.Enabled = false;
            _FermerTransfert.Enabled = false;

            if (WindowSaisieTra != null)
                WindowSaisieTra.Close();

            if (WindowLinesTra != null)
                WindowLinesTra.Close();

            WindowLinesTra = null;
            WindowSaisieTra = null;
        }

        /// <summary>
        /// A manual transfer can be closed or ended, while automatic and quick ones can only be
        /// ended. Any other type, or no transfer, leaves both items as they are.
        /// </summary>
        public void AllowCloturerTransfert()
        {
            if (TransfertEnCours != null)
            {
                switch (TransfertEnCours.TypeTransfert)
                {
                    case OpTra.TransfertDirect: // Le transfert manuel, direct (on peut valider)
                        {
                            _CloturerTransfert.Enabled = true;
                            _FermerTransfert.Enabled = true;
                            break;
                        }
                    case OpTra.TRANSFERTAUTO: // Le transfert automatique (on ne peut pas valider, car diag. à effectuer)
                    case OpTra.TRANSFERTRAPIDE: // Le transfert rapide, comme une histoire par exemple (on ne peut pas valider, car diag. à effectuer)
                        {
                            _CloturerTransfert.Enabled = false;
                            _FermerTransfert.Enabled = true;
                            break;
                        }
                }
            }
        }

        private void _GenerateTransfert_Click(object sender, EventArgs e)
        {
            if (_Liste.SelectValide() && _No_Critmod != null && _No_Critmod != "")
            {
                // The filter keeps only the selected model.
                FrontEndFilterComponent critmodComp = new FrontEndFilterComponent();
                critmodComp.ExcludeAll("Modele");
                critmodComp.Include("Modele", _No_Critmod);
                critmodComp.FilterQuery("SELECT no_critmod FROM critmod");

                // With no transfer, the header window opens with this object and the filter as
                // context. Cancelling it resets the menu.
                if (TransfertEnCours == null)
                {
                    IBrowseRecordFormTemplate template = Activator.CreateInstance(TypeParNom("Mouvements.EnteteTransfert, Mouvements")) as IBrowseRecordFormTemplate;
                    VForm newForm = template.CreateRecordWindow((VForm)_Liste.FindForm());
                    newForm.ApresParentReactive += new System.EventHandler(this.windowEnteteTra_ApresParentReactive);

                    template.SetBrowseContext(new Object[] { this, critmodComp });
                    template.LoadData("", false);
                }
                else
                {
                    // S'il y a une fenetre des lignes de transfert, fermer
                    if (WindowLinesTra != null)
                        WindowLinesTra.Close();

                    // Only the manual entry method opens the entry window. Otherwise the step ends
                    // after closing the lines window.
                    if (TransfertEnCours.MethodeSaisie == TypeTra.TRANSFERTMANUEL)
                    {
                        IBrowseRecordFormTemplate template = Activator.CreateInstance(TypeParNom("Mouvements.SaisieMagAMag, Mouvements")) as IBrowseRecordFormTemplate;
                        VForm newForm = template.CreateRecordWindow(null);
                        WindowSaisieTra = newForm;

                        template.SetBrowseContext(new Object[] { this, TransfertEnCours, critmodComp });
                        template.LoadData("", false);
                    }
                }
            }
        }

        private void windowEnteteTra_ApresParentReactive(object sender, EventArgs e)
        {
            VForm window = (VForm)sender;
            // Only Cancel resets. Any other result leaves the transfer state as the header window
            // set it.
            if (window.DialogResult == DialogResult.Cancel)
                ReInitTransfertMenu();
        }


        private void _CloturerTransfert_Click(object sender, EventArgs e)
        {
            if (TransfertEnCours != null &&
                (TransfertEnCours.TypeTransfert != OpTra.TRANSFERTAUTO || TransfertEnCours.TypeTransfert != OpTra.TRANSFERTRAPIDE))
            {
                Traitment Trait = new Traitment();
                Trait.TraitmentProc += new Traitment.TraitmentEventHandler(this.cloturer_TraitmentProc);
                Trait.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(this.cloturer_TraitmentComplete);
                Trait.BeginExecute(new VForm());
            }

        }

        /// <summary>
        /// Sends the closing instructions. A rejected message throws, so the completion handler
        /// does not reset and the transfer stays current.
        /// </summary>
        private void cloturer_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            RepMessage R = SGBDM.SendToReplicateur(Source, TransfertEnCours.Cloturer());
            if (R.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new RepGestionBase.RepException(R);
        }
        private void cloturer_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error == null)
            {
                this.ReInitTransfertMenu();
            }
        }
        /// <summary>
        /// Ending sends nothing. It only drops the transfer and closes its windows.
        /// </summary>
        private void _FermerTransfert_Click(object sender, EventArgs e)
        {
            this.ReInitTransfertMenu();
        }

        #endregion


        /// <summary>
        /// Static, so stock sheets are shared by every list. The last entry is the target of the
        /// current stock sheet item. Disposed sheets are pruned by _ControlList before use.
        /// </summary>
        public static List<IFormLier> FicheEncours = new List<IFormLier>();

        /// <summary>
        /// Undoes the constructor's wiring by detaching the selection, click and popup handlers and
        /// removing the items from the list's menu.
        /// </summary>
        public void Clean()
        {
            _Liste.SelectedIndexChanged -= new BListView.PSelectedIndexChanged(_Liste_SelectedIndexChanged);
            _FicheStock.Click -= _FicheStock_Click;
            _NewFicheStock.Click -= _NewFicheStock_Click;
            _MGencods.Click -= _MGencods_Click;
            _Liste.MBrowse.Popup -= MBrowse_Popup;
            _StockIdeaux.Click -= _StockIdeaux_Click;
            _GenerateTransfert.Click -= _GenerateTransfert_Click;
            _CloturerTransfert.Click -= _CloturerTransfert_Click;
            _FermerTransfert.Click-=_FermerTransfert_Click;
            _Liste.MBrowse.MenuItems.Remove(_Separateur);
            _Liste.MBrowse.MenuItems.Remove(_FicheStock);
            _Liste.MBrowse.MenuItems.Remove(_NewFicheStock);
            _Liste.MBrowse.MenuItems.Remove(_MGencods);
            _Liste.MBrowse.MenuItems.Remove(_StockIdeaux);
            _Liste.MBrowse.MenuItems.Remove(_GenerateTransfert);
            _Liste.MBrowse.MenuItems.Remove(_CloturerTransfert);
            _Liste.MBrowse.MenuItems.Remove(_FermerTransfert);
        }

        #endregion

        #region FONCTIONS PRIVEES
        /// <summary>
        /// The type named with its old part assembly: the parts share one assembly, where it is found.
        /// </summary>
        internal static Type TypeParNom(string Nom)
        {
            return Type.GetType(Nom) ?? typeof(LieurFiche).Assembly.GetType(Nom.Split(',')[0].Trim());
        }

        private void _StockIdeaux_Click(object sender, System.EventArgs e)
        {
            if (_Liste.SelectValide() && _No_Critmod != null && _No_Critmod != "")
            {
                PluginManager.DefaultManager.GetPluginEntry(TypeParNom("StockIdeal.StockAlerte.SaisieManuelle, StockIdeal")).Launch(_No_Critmod);
            }
        }

        private void _MGencods_Click(object sender, EventArgs e)
        {
            if (_Liste.SelectValide() && _No_Critmod != null && _No_Critmod != "")
            {
                // The model is set in the initializer, so the grid is loaded before the dialog
                // opens, owned by the list's form.
                new TelleLio.Gencod.Gencods() { No_CritMod = _No_Critmod }.ShowOwned(_Liste.FindForm());
            }
        }

        /// <summary>
        /// Gestion du menu déroulé des listes (les clics sur les listes).
        /// Le problème ici est de savoir quel menu activer dans quelle liste.
        /// On capte l'événement Popup du menu de la liste (qui se déroule au clic droit de la souris).
        /// Dans l'événement est incorpore le test de valider de liste.
        /// Le menu sera actif que si la liste est valide.
        /// S'il y a bien une fiche modèle en cours, on active les menus pour aller sur cette fiche.
        /// S'il n'y a pas de fiche modèle encours, on n'active pas le menu pour aller sur cette fiche.
        /// Le plus simple est de toujours désactiver le menu en premier.
        /// S'il y a un fiche modèle en cours et on peut le réactiver, on le fera ainsi.
        /// 
        /// Le but est de faire que les feuilles modèles réagissent en fonction des ListesBase.
        /// Devant répondre aux listes BListView, cette fonction est positionnée sur l'évènement
        /// Popup du menu contextuel des listesBase; elle ne dépend plus maintenant de la feuille modèle.
        /// </summary>
        private void MBrowse_Popup(object sender, EventArgs e)
        {
            // Pruning first makes the count reflect only sheets still open.
            _ControlList();
            if (_Liste.SelectValide() && _No_Critmod != null && _No_Critmod != "")
            {
                //Pour l'apparition des fenetres
                if (FicheEncours.Count == 0)
                {
                    // Showing the model in the current sheet needs at least one open sheet.
                    _FicheStock.Enabled = false;
                }
                else
                {
                    _FicheStock.Enabled = true;
                }
                _NewFicheStock.Enabled = true;
                _MGencods.Enabled = true;
                _GenerateTransfert.Enabled = true;
                // Runs after the general enabling so that the transfer items follow the current
                // transfer type.
                AllowCloturerTransfert();

                _StockIdeaux.Enabled = true;
            }
            else
            {
                _FicheStock.Enabled = false;
                _NewFicheStock.Enabled = false;
                _MGencods.Enabled = false;
                _GenerateTransfert.Enabled = false;
                _CloturerTransfert.Enabled = false;
                _FermerTransfert.Enabled = false;
                _StockIdeaux.Enabled = false;
            }
            // Read-only and ACH profiles hide the entry and transfer items whatever their enabled
            // state. The stock sheet items stay visible for every profile.
            switch (SGBDM.Replicateur.CurrentUser.ProfilToken)
            {
                case IOLicence.TokenKind.Consultation:
                case IOLicence.TokenKind.Negoce:
                    {
                        _MGencods.Visible = false;
                        _StockIdeaux.Visible = false;
                        _GenerateTransfert.Visible = false;
                        _CloturerTransfert.Visible = false;
                        _FermerTransfert.Visible = false;
                        _StockIdeaux.Visible = false;
                        break;
                    }
                default:
                    {
                        _MGencods.Visible = true;
                        _StockIdeaux.Visible = true;
                        _GenerateTransfert.Visible = true;
                        _CloturerTransfert.Visible = true;
                        _FermerTransfert.Visible = true;
                        _StockIdeaux.Visible = true;
                        break;
                    }
            }
        }

        private void _NewFicheStock_Click(object sender, EventArgs e)
        {
            if (_Liste.SelectValide() && _No_Critmod != null && _No_Critmod != "")
            {
                // The parts share one assembly: the sheet named with its old part assembly is found there.
                PluginManager.DefaultManager.GetPluginEntry(System.Type.GetType("FicheStock.FSMere, FicheStock") ?? typeof(LieurFiche).Assembly.GetType("FicheStock.FSMere")).Launch(_No_Critmod);
            }
        }

        /// <summary>
        /// Appelle l'affichage de la fiche modèle.
        /// Vérifie quand même s'il y a une selection valide.
        /// </summary>
        private void _FicheStock_Click(object sender, System.EventArgs e)
        {
            // Pruning first keeps the sheet chosen below from being a disposed one.
            _ControlList();
            if (_Liste.SelectValide() && FicheEncours.Count > 0 && _No_Critmod != null && _No_Critmod != "")
            {
                // The most recently registered sheet receives the model.
                FicheEncours[FicheEncours.Count - 1].SelectModele(_No_Critmod);
            }
        }

        #region Mise à jour de la petite fenetre Photos

        /// <summary>
        /// Si on a un critmod dans la liste, on affiche une photo conforme.
        /// </summary>
        private void _Liste_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_Liste.SelectValide() && _No_Critmod != null && _No_Critmod != "")
            {
                // The mini photo window follows the selected model.
                SqlPhotosCollection.MiniPhoto.MiniPhoto.ChangePhotos(_No_Critmod);
            }
        }
        #endregion

        #endregion

        //On supprime les références dont l'objet a été supprimé
        private void _ControlList()
        {
            // The index only advances when nothing was removed, so the entry shifted into position
            // i is checked too.
            int i = 0;
            while(i < FicheEncours.Count)
            {
                if (FicheEncours[i].IsDisposed)
                {
                    FicheEncours.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }
    }

    /// <summary>
    /// Pour faire une Liste avec une colonne en plus (par exemple Modif de GT => Grand Compte),
    /// et donc le Critmod situé au bout (derniere colonne).
    /// </summary>
    public class GenericLieurFiche : LieurFiche
    {
        /// <summary>
        /// Reads the model number from column _Index of the selected row, or returns an empty
        /// string with no valid selection.
        /// </summary>
        public override string _No_Critmod
        {
            get
            {
                if(_Liste.SelectValide())
                    return Convert.ToString(_Liste.Items[_Liste.Selected].data[_Index].donnee);
                return "";
            }
        }

        #region MEMBRES
        protected int _Index = 0;
        #endregion

        #region CONSTRUCTEURS
        /// <summary>
        /// Il faut passer la Liste en paramètre
        /// </summary>
        /// <param name="Liste">La liste concernée.</param>
        public GenericLieurFiche(BListView Liste)
            : base(Liste)
        {
            // By default this reads the slot just past the visible columns.
            _Index = Liste.Columns.Count;
        }

        public GenericLieurFiche(BListView Liste, int Index)
            : base(Liste)
        {
            _Index = Index;
        }
        #endregion
        #region FONCTIONS PUBLIQUES

        public static GenericLieurFiche CreateForAddCol(Browse.Browse Browse, int Index)
        {
            // Index is counted from CustomDatasIndex. For example, CustomDatasIndex 5 and Index 1
            // read slot 6.
            return new GenericLieurFiche(Browse, Browse.CustomDatasIndex + Index);
        }
        #endregion
    }
}
