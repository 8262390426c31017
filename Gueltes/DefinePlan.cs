/*
 * Edits one plan of gueltes: its label, start and optional end dates, a sales selection filter,
 * trigger and gain types, and a list of tiers (Palier), each a threshold with its gain.
 * SetBrowseContext loads an existing plan in the background into _ManageGuelte, and the completion
 * handler copies it into the controls. Tiers are held twice, in a dictionary keyed by threshold
 * and in a list that is sorted when the grid is rebuilt, and the two must be kept in step.
 * SaveData validates, copies the controls back into _ManageGuelte and sends the result to the
 * replicator in the background. On success it refreshes the calling browse and closes the form.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TemplateRecord;
using PlugIns;
using piu_Gueltes;
using ObnoTor;
using LienSGBDM;
using MelnoBex;

namespace Gueltes
{
    public partial class DefinePlan :  RecordObjectControl, IPluggable
    {
        /// <summary>
        /// Plan being edited. LoadFromNoPlanGuelte fills it when an existing plan is opened,
        /// SaveData writes every field back, and SavePlanGueltes serialises it.
        /// </summary>
        ManageGuelte _ManageGuelte = new ManageGuelte(Parametre.CurrentUser.Params);

        /// <summary>
        /// Every tier shown or hidden, including those flagged Deleted. It is re-sorted by
        /// LoadListePaliers and is the list handed to _ManageGuelte on save.
        /// </summary>
        List<Palier> _PaliersTries = new List<Palier>();
        /// <summary>
        /// Same tiers keyed by Valeur, used to reject duplicate thresholds. Flagged-deleted tiers
        /// stay here too, so their threshold stays taken.
        /// </summary>
        Dictionary<int, Palier> _Paliers = new Dictionary<int, Palier>();

        /// <summary>
        /// Browse passed in through SetBrowseContext and regenerated after a successful save. Null
        /// skips the refresh.
        /// </summary>
        Browse.Browse _BrowseToRefresh = null;
        /// <summary>
        /// Declared here rather than with the other controls, but InitializeComponent still creates
        /// and places it.
        /// </summary>
        private AvDate avDateDebut;

        #region	Constructeur
        public DefinePlan()
        {
            // Must run first: the lines below use frontEndFilterComponent1 and listPaliers, which
            // it creates.
            InitializeComponent();

            //Définit notre Query
            frontEndFilterComponent1.FilterQuery("FROM modele, magasin, vendeur, membre, libtaille, detvte, critmod");

            //Souscription sur un evenement de changement de filtre
            frontEndFilterComponent1.SelectionChanged += new EventHandler(frontEndFilterComponent1_SelectionChanged);

            //La saisie est forcément numérique
            //Palier
            listPaliers.ControlSaisies.Add(new AvTextBox.AvRControlNumerique());
            //Gain
            listPaliers.ControlSaisies.Add(new AvTextBox.AvRControlNumerique());
            // Set as the list's item loader. Each GeneListe call after a change relies on
            // LoadListePaliers to rebuild the rows from _PaliersTries.
            listPaliers.ThreadStart = new Listes.ListeAvecBouton.ListDelegateOrder(LoadListePaliers);
        }
        #endregion
        
        //***************************************************************************
        //   Evenements
        //***************************************************************************
        //***************************************************************************
        private void frontEndFilterComponent1_SelectionChanged(object sender, EventArgs e)
        {
            // Brings both check boxes in line with the new filter. They are written only when they
            // differ; their CheckedChanged handlers push back into the filter, and the setters do
            // nothing when the filter already matches, so no loop follows.
            bool IgnoreRemise = getIgnoreRemisesCaisse();
            bool IgnoreSoldes = getIgnoreRemisesSoldes();

            if (vCheckBoxOptVteRemise.Checked != IgnoreRemise)
                vCheckBoxOptVteRemise.Checked = IgnoreRemise;
            if (vCheckBoxOptVteSolde.Checked != IgnoreSoldes)
                vCheckBoxOptVteSolde.Checked = IgnoreSoldes;
        }
        //***************************************************************************
        //   Saisie du browse qui contient la liste 
        protected override string GetTitleOnCreate()
        {
            return "Création d'un plan de gueltes";
        }
        protected override string GetTitleOnUpdate()
        {
            return "Modification d'un plan de guelte";
        }
        public override void SetBrowseContext(object Data)
        {
            // Data must be an object array: [0] the plan code as a string, [1] the browse to
            // refresh. Any other shape throws on the casts.
            object[] data = (object[])Data;
            string code = (string)data[0];

            _BrowseToRefresh = (Browse.Browse)data[1];

            // An empty code means a new plan, so only the browse is kept and the controls stay
            // blank.
            if (code == "")
                return;

            // Loading runs through a Traitment. TraitmentProc reads the plan, TraitmentComplete
            // fills the controls, and ContextData carries the code between them.
            DesignProgress.Traitment t = new DesignProgress.Traitment();
            t.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(loadPlanGuelte_TraitmentProc);
            t.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(loadPlanGuelte_TraitmentComplete);
            t.ContextData = code;
            t.BeginExecute(FindForm());
        }
        private void loadPlanGuelte_TraitmentProc(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            // ContextData holds the code set in SetBrowseContext and is turned back into a string
            // here.
            _ManageGuelte.LoadFromNoPlanGuelte(Source, LienSGBDM.SGBDM.ListeConnexions, Convert.ToString(Source.ContextData));
        }
        private void loadPlanGuelte_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            vTextBoxGuelteName.Text = _ManageGuelte.LibellePlan;
            avDateDebut.Date = _ManageGuelte.DateDebut;
            
            // DateTime(1,1,1) marks a plan without an end date; SaveData writes the same value
            // when the end-date box is unused.
            if( _ManageGuelte.DateFin == new DateTime(1,1,1))
                avDateFin.IsUsed = false;
            else
            {
                avDateFin.IsUsed = true;
                avDateFin.Date = _ManageGuelte.DateFin;
            }

            // The filter must be set before the check boxes, because their values are read back
            // from this filter's criteria.
            frontEndFilterComponent1.XMLFilter = _ManageGuelte.FiltreXML;
            vCheckBoxOptVteRemise.Checked = getIgnoreRemisesCaisse();
            vCheckBoxOptVteSolde.Checked = getIgnoreRemisesSoldes();

            avComboBoxEnumDeclencheurs.SelectedItem = _ManageGuelte.TypeDeclencheur;
            avComboBoxEnumGains.SelectedItem = _ManageGuelte.TypeGain;

            // AddPalier skips a tier whose Valeur is already present, so duplicate thresholds
            // coming from the store keep only the first.
            foreach (Palier p in _ManageGuelte.ListPaliers)
                AddPalier(p);

            listPaliers.GeneListe();
        }
        //***************************************************************************
        //  Charge ma liste de palier
        void LoadListePaliers(ref Listes.BListViewItem IndexDeSelection, Listes.BListViewItemCollection Items)
        {
            // Sorting happens here, on every rebuild, so _PaliersTries is only as ordered as the
            // last GeneListe left it. Flagged-deleted tiers are skipped for display but stay in
            // the list.
            _PaliersTries.Sort( Palier.SortByQte);

            foreach (Palier p in _PaliersTries)
            {
                if (!p.Deleted)
                {
                    // Two cells: column 0 the threshold, column 1 the gain. The Palier sits in Tag
                    // so edits and deletion reach the object behind the row.
                    Listes.BListViewItem o = new Listes.BListViewItem(2);

                    o.data[0].donnee = p.Valeur;
                    o.data[1].donnee = p.Gain;
                    o.Tag = p;
                    Items.Add(o);
                }
            }
        }
        //***************************************************************************
        //   Validation de la saisie
        private void listePaliers_ValideEdit(object sender, Listes.EventArgsEdit e)
        {
            // Uses the input control chosen by the column's TypeSaisie (1 for the threshold, 2 for
            // the gain, as set in the designer), then checks that the row index exists.
            if (listPaliers.ControlSaisies[listPaliers.Columns[e.Colonne].TypeSaisie].OnValidating())
            {
                if (e.Ligne >= 0 && e.Ligne < listPaliers.Items.Count)
                {
                    Palier p = (Palier)listPaliers.Items[e.Ligne].Tag;

                    switch (e.Colonne)
                    {
                        // Threshold edit. With tiers 10 and 20, changing 10 to 20 sets Valide to
                        // false and leaves both unchanged, while changing 10 to 15 moves the
                        // dictionary entry from key 10 to key 15. Re-entering the same value
                        // passes because NewValeur equals OldValeur.
                        case 0:
                            int NewValeur = Convert.ToInt32(listPaliers.ControlSaisies[1].Donnee);
                            int OldValeur = Convert.ToInt32(listPaliers.Items[e.Ligne].data[e.Colonne].donnee);

                            if (_Paliers.ContainsKey(NewValeur) && NewValeur != OldValeur)
                            {
                                //Interdit de mettre une valeur existante
                                e.Valide = false;
                                break;
                            }
                            _Paliers.Remove(p.Valeur);
                            p.Valeur = NewValeur;
                            _Paliers[NewValeur] = p;
                            break;
                        // Gain edit, read as a decimal from the input control at index 2. No
                        // duplicate check applies to gains.
                        case 1:
                            p.Gain = Convert.ToDecimal(listPaliers.ControlSaisies[2].Donnee);
                            break;
                    }
                }
            }
        }
        //***************************************************************************
        //   Sélection d'une ligne de la liste
        private void listPaliers_SelectedIndexChanged(object sender, EventArgs e)
        {
            // _Paliers also counts flagged-deleted tiers, so the button can stay enabled when
            // every visible tier is gone, provided the selection is valid.
            if (listPaliers.SelectValide() && _Paliers.Count > 0)
                vButtonSuppPalier.Enabled = true;
            else
                vButtonSuppPalier.Enabled = false;
        }
        //***************************************************************************
        //   Bouton d'ajout d'un palier a notre liste
        private void vButtonAddPalier_Click(object sender, EventArgs e)
        {
            // Proposes the next threshold by extending the gap between the last two tiers. For 10
            // then 20, Prev ends at 10 and value at 20, giving 30; for a single tier of 5, Prev is
            // 0 and the result is 10; an empty list gives 0, raised to 1. Deleted tiers take part
            // in the walk.
            int value = 0; int Prev = 0;

            foreach (Palier p in _PaliersTries)
            {
                Prev = value;
                value = p.Valeur;
            }

            int NewValue = value + Convert.ToInt32(Math.Abs(value - Prev));

            if (NewValue == 0)
                NewValue = 1;
            Palier nouveauPalier = new Palier(NewValue);
            AddPalier(nouveauPalier);
        }
        //***************************************************************************
        //   Méthode qui ajoute un palier dans notre dictionnaire et notre liste
        private void AddPalier(Palier p)
        {
            // A threshold already present, including one on a flagged-deleted tier, is ignored
            // silently and no row appears.
            if (!_Paliers.ContainsKey(p.Valeur))
            {
                _Paliers.Add(p.Valeur, p);
                _PaliersTries.Add(p);

                listPaliers.GeneListe();
            }
        }
        //***************************************************************************
        //   Bouton de suppression d'un palier dans notre liste
        private void vButtonSuppPalier_Click(object sender, EventArgs e)
        {
            if (!listPaliers.SelectValide())
                return;

            // A tier with a NoPalier is only flagged Deleted and kept in both collections, so it
            // still reaches SavePlanGueltes. A tier with an empty NoPalier is removed outright.
            Palier p = (Palier)listPaliers.Items[listPaliers.Selected].Tag;

            if (p.NoPalier != "")
            {
                p.Deleted = true;
            }
            else
                RemovePalier(p);

            listPaliers.GeneListe();
        }
        //***************************************************************************
        //   Méthode qui supprime un palier dans notre dictionnaire et notre liste
        private void RemovePalier(Palier p)
        {
            // Removes by key, then from the list by reference. A tier whose Valeur is not a key is
            // left in the list.
            if (_Paliers.ContainsKey(p.Valeur))
            {
                _Paliers.Remove(p.Valeur);
                _PaliersTries.Remove(p);
            }
        }
        //***************************************************************************
        //   Changement des informations des cases à cocher
        private void vCheckBoxOptVteRemise_CheckedChanged(object sender, EventArgs e)
        {
            // Each box writes its state into the filter through the matching setter.
            setIgnoreRemisesCaisse(vCheckBoxOptVteRemise.Checked);
        }

        private void vCheckBoxOptVteSolde_CheckedChanged(object sender, EventArgs e)
        {
            setIgnoreRemisesSoldes(vCheckBoxOptVteSolde.Checked);
        }
        //***************************************************************************
        //   Validation de mes données avant la sauvegarde
        protected override bool CheckData()
        {
            // Every check runs, with none stopping early, so each faulty field gets its own
            // hotspot. A year below 1800 counts as a date that was never entered.
            bool check = true;

            if (vTextBoxGuelteName.Text.Trim() == "")
            {
                new VCtrlHotSpot(vTextBoxGuelteName, 150994945);//Ce champ est obligatoire
                check = false;
            }
            if (avDateDebut.Date.Year < 1800)
            {
                new VCtrlHotSpot(avDateDebut, 150994945);//Ce champ est obligatoire
                check = false;
            }
            if (avDateFin.IsUsed && avDateFin.Date.Year < 1800)
            {
                new VCtrlHotSpot(avDateFin, 150994945);//Ce champ est obligatoire
                check = false;
            }
            // Tiers flagged as deleted do not count here, so a plan needs at least one active
            // tier.
            if (_PaliersTries.TrueForAll(delegate(Palier p) { return p.Deleted; }))
            {
                // TrueForAll is true on an empty list, so a plan with no tiers at all also fails
                // here.
                new VCtrlHotSpot(listPaliers, 150994945);//Ce champ est obligatoire
                check = false;
            }
            // CheckMonnaies returns true when there is a problem, which is the opposite sense of
            // check.
            if (CheckMonnaies())
                check = false;
            return check;
        }
        public bool CheckMonnaies()
        {
            // The store selection taken from the filter must use a single currency; otherwise the
            // hotspot is placed on the filter button.
            if (LienSGBDM.SGBDM.Magasins.IsMultiMonnaie(frontEndFilterComponent1))
            {
                new VCtrlHotSpot(vButtonFiltre, 150995010);//La sélection des magasins doit être dans la même monnaie pour les gueltes
                return true;
            }
            return false;
        }
        //***************************************************************************
        //   Bouton de validation sur la page, saisie des zones puis sauvegarde
        public override void SaveData()
        {
            // Nothing is copied or sent unless every check in CheckData passes.
            if (!CheckData())
                return;

            _ManageGuelte.LibellePlan = vTextBoxGuelteName.Text;
            _ManageGuelte.DateDebut = avDateDebut.Date;

            if (avDateFin.IsUsed)
                _ManageGuelte.DateFin = avDateFin.Date;
            else
                _ManageGuelte.DateFin = new DateTime(1, 1, 1);

            _ManageGuelte.FiltreXML = frontEndFilterComponent1.XMLFilter;
            _ManageGuelte.TypeDeclencheur = (TypeDeclencheur)avComboBoxEnumDeclencheurs.SelectedItem;
            _ManageGuelte.TypeGain = (TypeGain)avComboBoxEnumGains.SelectedItem;
            // _ManageGuelte is handed _PaliersTries, flagged-deleted tiers included.
            _ManageGuelte.ListPaliers = _PaliersTries;

            // Unlike loading, no ContextData is needed; the proc works from _ManageGuelte filled
            // above.
            DesignProgress.Traitment t = new DesignProgress.Traitment();
            t.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(saveDatas_TraitmentProc);
            t.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(saveDatas_TraitmentComplete);
            t.BeginExecute(FindForm());

        }
        private void saveDatas_TraitmentProc(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            // Any answer code other than OK is thrown as a RepException, which reaches
            // TraitmentComplete as Error.
            RepClient.RepMessage msgRes = SGBDM.SendToReplicateur(Source, _ManageGuelte.SavePlanGueltes(Source));
            if (msgRes.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new RepGestionBase.RepException(msgRes);
        }
        private void saveDatas_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // The form closes only when there is no error. On failure it stays open with what was
            // entered.
            if (Error == null)
            {
                if (_BrowseToRefresh != null)
                    _BrowseToRefresh.GeneListe();
                FindForm().Close();
            }
        }

        #region Propriétés pour les cases à cocher de filtre
        public bool getIgnoreRemisesCaisse()
        {
            // "Ignore" means the "false" value of the RemisesCaisse criterion is filtered out; the
            // Soldes getter below follows the same rule.
            return frontEndFilterComponent1.RAWFilter.IsFiltered("RemisesCaisse", "false");
        }
        public bool getIgnoreRemisesSoldes()
        {
            return frontEndFilterComponent1.RAWFilter.IsFiltered("Soldes", "false");
        }
        public void setIgnoreRemisesCaisse(bool value)
        {
            if (getIgnoreRemisesCaisse() != value)
            {
                // Resets the criterion to include every value, then excludes "false" only when
                // ignoring is requested, so both directions start from the same state.
                frontEndFilterComponent1.IncludeAll("RemisesCaisse");

                if (value)
                    frontEndFilterComponent1.Exclude("RemisesCaisse", "false");
            }
        }
        public void setIgnoreRemisesSoldes(bool value)
        {
            if (getIgnoreRemisesSoldes() != value)
            {
                frontEndFilterComponent1.IncludeAll("Soldes");

                if (value)
                    frontEndFilterComponent1.Exclude("Soldes", "false");
            }
        }
        #endregion
        #region CRÉATION DE PLUGINS
        /// <summary>
        /// Handler d'évènement appelé lorsque le traitement s'est accompli
        /// </summary>
        private EventHandler _tmpHandlerAction = null;

        /// <summary>
        /// Evènement appelé lorsque l'appel de plugin est terminé
        /// </summary>
        public event EventHandler EvPlugIn
        {
            // Lock-free subscription: the current delegate is read and combined, and
            // CompareExchange stores the result only if no other thread changed the field in
            // between; otherwise the loop retries.
            add
            {
                EventHandler VD_EvPuginStatic;
                EventHandler VD_EvPlusVoisin;

                do
                {
                    VD_EvPuginStatic = _tmpHandlerAction;
                    VD_EvPlusVoisin = (EventHandler)System.Delegate.Combine(VD_EvPuginStatic, value);
                }
                while (!object.ReferenceEquals(System.Threading.Interlocked.CompareExchange<EventHandler>(ref _tmpHandlerAction, VD_EvPlusVoisin, VD_EvPuginStatic), VD_EvPuginStatic));
            }
            // Same retry loop as add, with Delegate.Remove.
            remove
            {
                EventHandler VD_EvPuginStatic;
                EventHandler VD_EvMoinsVoisin;

                do
                {
                    VD_EvPuginStatic = _tmpHandlerAction;
                    VD_EvMoinsVoisin = (EventHandler)System.Delegate.Remove(VD_EvPuginStatic, value);
                }
                while (!object.ReferenceEquals(System.Threading.Interlocked.CompareExchange<EventHandler>(ref _tmpHandlerAction, VD_EvMoinsVoisin, VD_EvPuginStatic), VD_EvPuginStatic));
            }
        }


        /// <summary>
        /// Execute le form en plugin avec ou sans options
        /// </summary>
        /// <param name="Options">Options passée au plugIn</param>
        /// <param name="Param">Paramètre </param>
        public void RunPlug(PluginEntry Options, object Param)
        {
            // Param must be an object array: [0] a TypeParam, [1] a FilterComponent whose XML
            // filter is copied. Anything other than Execute returns before a window is created.
            object[] rf = (object[])Param;
            if ((PluginSelectList.TypeParam)rf[0] != PluginSelectList.TypeParam.Execute) return;
            ObnoTor.VForm wfRechOrg = base.CreateRecordWindow(null);
            wfRechOrg.Owner = null;
            frontEndFilterComponent1.XMLFilter = ((Filters.FilterComponent)rf[1]).XMLFilter;
            this.LoadData("", false);
            // EvPlugIn is raised only when at least one handler is subscribed.
            if (_tmpHandlerAction != null)
                _tmpHandlerAction(this, EventArgs.Empty);
        }
        #endregion
    }
}
