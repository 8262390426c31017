/*
 * An editing panel for one level grid: a label plus an ordered list of links picked from a lookup
 * box. Setting Grille, usually through SetBrowseContext, fixes the level from 1 to 4, which
 * selects the lookup table, the captions, the SQL table name and the window titles. The base
 * record calls CreationMetier or ModificationMetier to build _MetierGrilleNiveau, and DataLoaded
 * then copies its label and links into the controls. The add, remove, swap and drag handlers
 * change both the business object and browseGrilleNiveau.Liste, so the two stay in step.
 * PrepareData writes the label back and CheckData validates. Every handler uses
 * _MetierGrilleNiveau without a null check, so it relies on that object having been built first.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using TemplateRecord;
using LoadResources;
using Listes.DragDroppers;
using Parametre;
using TemplateObjet;
using RepMetier;
using AvTextBox;
using MelnoBex;
using RepGestionSQL;
using ObnoTor;
using ObnoTor.VirtualForms;
using RepGestionBase;
using norteRo.Metier.BaseSetup;
using LienSGBDM;
using RepGestionBase.Replication;


namespace BaseSetup.AideSaisie
{
    public partial class SaisieGrilleNiveau : RecordMetier
    {
        /// <summary>
        /// Setting the level also sets _NumeroNiveau, which is written nowhere else. It stays 0
        /// until this setter runs, even though _Grille starts at Niveau1, so Grille must be set
        /// before CreationMetier or ModificationMetier. Column 0 of the grid takes the same
        /// user-configured level name as the label.
        /// </summary>
        public GrilleNiveau.TypeGrille Grille
        {
            get { return _Grille; }
            set
            {
                _Grille = value;
                
                switch (_Grille)
                {
                    case GrilleNiveau.TypeGrille.Niveau1:
                        avRechFile1.TableToUse = AvRechFile.table.GrilleNiveau1;
                        vLNiveaux.Text = Parametre.CurrentUser.Params.Comportement.Niveau1;
                        browseGrilleNiveau.Columns[0].Text = Parametre.CurrentUser.Params.Comportement.Niveau1;
                        _NumeroNiveau = 1;
                        break;
                    case GrilleNiveau.TypeGrille.Niveau2:
                        avRechFile1.TableToUse = AvRechFile.table.GrilleNiveau2;
                        vLNiveaux.Text = Parametre.CurrentUser.Params.Comportement.Niveau2;
                        browseGrilleNiveau.Columns[0].Text = Parametre.CurrentUser.Params.Comportement.Niveau2;
                        _NumeroNiveau = 2;
                        break;
                    case GrilleNiveau.TypeGrille.Niveau3:
                        avRechFile1.TableToUse = AvRechFile.table.GrilleNiveau3;
                        vLNiveaux.Text = Parametre.CurrentUser.Params.Comportement.Niveau3;
                        browseGrilleNiveau.Columns[0].Text = Parametre.CurrentUser.Params.Comportement.Niveau3;
                        _NumeroNiveau = 3;
                        break;
                    case GrilleNiveau.TypeGrille.Niveau4:
                        avRechFile1.TableToUse = AvRechFile.table.GrilleNiveau4;
                        vLNiveaux.Text = Parametre.CurrentUser.Params.Comportement.Niveau4;
                        browseGrilleNiveau.Columns[0].Text = Parametre.CurrentUser.Params.Comportement.Niveau4;
                        _NumeroNiveau = 4;
                        break;
                    
                }
            }
        }

        /// <summary>
        /// Error marker placed on a control by CheckData. It is closed and replaced on each check
        /// and closed again when the form closes.
        /// </summary>
        private VCtrlHotSpot _VCtrlHotSpot = null;
        private GrilleNiveau.TypeGrille _Grille = GrilleNiveau.TypeGrille.Niveau1;
        private MetierGrilleNiveau _MetierGrilleNiveau = null;
        /// <summary>
        /// Level number from 1 to 4 that is passed to MetierGrilleNiveau when the object is loaded
        /// or created.
        /// </summary>
        private byte _NumeroNiveau = 0;
        
        public SaisieGrilleNiveau()
        {
            InitializeComponent();

             // Starts with an empty list so that in create mode the + button has a list to append
             // to. DataLoaded replaces it in update mode.
             browseGrilleNiveau.Liste = new List<MetierGrilleNiveau.LienGrilleNiveau>();

        }

        /// <summary>
        /// Maps the level to its table name, so Niveau3 gives "grilleniveau3". Any other value
        /// gives an empty string.
        /// </summary>
        protected override string GetSQLTableName()
        {
            switch (_Grille)
            {
                case GrilleNiveau.TypeGrille.Niveau1:
                    return "grilleniveau1";
               
                case GrilleNiveau.TypeGrille.Niveau2:
                   return "grilleniveau2";
                
                case GrilleNiveau.TypeGrille.Niveau3:
                   return "grilleniveau3";
                
                case GrilleNiveau.TypeGrille.Niveau4:
                   return "grilleniveau4";
                
                default:
                    return "";
            }
        }

        /// <summary>
        /// The title contains the level name from the current user's settings, so the wording
        /// follows that user's names for the levels.
        /// </summary>
        protected override string GetTitleOnCreate()
        {
            switch (_Grille)
            {
                case GrilleNiveau.TypeGrille.Niveau1:
                    return LoadPack.StringFormat("Création d'une grille de \"{0}\"", Parametre.CurrentUser.Params.Comportement.Niveau1);

                case GrilleNiveau.TypeGrille.Niveau2:
                    return LoadPack.StringFormat("Création d'une grille de \"{0}\"", Parametre.CurrentUser.Params.Comportement.Niveau2);

                case GrilleNiveau.TypeGrille.Niveau3:
                    return LoadPack.StringFormat("Création d'une grille de \"{0}\"", Parametre.CurrentUser.Params.Comportement.Niveau3);

                case GrilleNiveau.TypeGrille.Niveau4:
                    return LoadPack.StringFormat("Création d'une grille de \"{0}\"", Parametre.CurrentUser.Params.Comportement.Niveau4);

                default:
                    return "";
            }
        }

        protected override string GetTitleOnUpdate()
        {
            switch (_Grille)
            {
                case GrilleNiveau.TypeGrille.Niveau1:
                    return LoadPack.StringFormat("Modification d'une grille de \"{0}\"", Parametre.CurrentUser.Params.Comportement.Niveau1);

                case GrilleNiveau.TypeGrille.Niveau2:
                    return LoadPack.StringFormat("Modification d'une grille de \"{0}\"", Parametre.CurrentUser.Params.Comportement.Niveau2);

                case GrilleNiveau.TypeGrille.Niveau3:
                    return LoadPack.StringFormat("Modification d'une grille de \"{0}\"", Parametre.CurrentUser.Params.Comportement.Niveau3);

                case GrilleNiveau.TypeGrille.Niveau4:
                    return LoadPack.StringFormat("Modification d'une grille de \"{0}\"", Parametre.CurrentUser.Params.Comportement.Niveau4);

                default:
                    return "";
            }
        }

        /// <summary>
        /// In design mode this returns before base.UpdateIU runs. Otherwise it reads the level
        /// names again, so the label and column header show the current user's settings.
        /// </summary>
        public override void UpdateIU(UserConfort UserConfort)
        {
            if (Parametre.Params.DesignMode)
                return;

            base.UpdateIU(UserConfort);

            switch (_Grille)
            {
                case GrilleNiveau.TypeGrille.Niveau1:
                    vLNiveaux.Text = Parametre.CurrentUser.Params.Comportement.Niveau1;
                    browseGrilleNiveau.Columns[0].Text = Parametre.CurrentUser.Params.Comportement.Niveau1;
                    break;
                case GrilleNiveau.TypeGrille.Niveau2:
                    vLNiveaux.Text = Parametre.CurrentUser.Params.Comportement.Niveau2;
                    browseGrilleNiveau.Columns[0].Text = Parametre.CurrentUser.Params.Comportement.Niveau2;
                    break;
                case GrilleNiveau.TypeGrille.Niveau3:
                    vLNiveaux.Text = Parametre.CurrentUser.Params.Comportement.Niveau3;
                    browseGrilleNiveau.Columns[0].Text = Parametre.CurrentUser.Params.Comportement.Niveau3;
                    break;
                case GrilleNiveau.TypeGrille.Niveau4:
                    vLNiveaux.Text = Parametre.CurrentUser.Params.Comportement.Niveau4;
                    browseGrilleNiveau.Columns[0].Text = Parametre.CurrentUser.Params.Comportement.Niveau4;
                    break;
            }
        }

		/// <summary>
		/// The keypad minus and plus keys act as clicks on the - and + buttons. Returning true uses
		/// up the key so that no other control handles it.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			switch (keyData)
			{
				case Keys.Subtract:
					vMoins.PerformClick();
					return true;
				case Keys.Add:
					vPlus.PerformClick();
					return true;
				default:
					// We don't want the key, so pass it to the base method.
					return base.ProcessCmdKey(ref msg, keyData);
			}
		}

        public override void SetBrowseContext(Object Data)
        {
            // Data must be a boxed GrilleNiveau.TypeGrille, or the cast throws
            // InvalidCastException. Assigning it through the property sets up all the
            // level-dependent controls.
            Grille = (GrilleNiveau.TypeGrille)Data;
        }

        /// <summary>
        /// Replaces the grid's list with the links of the loaded object and regenerates the grid on
        /// the calling thread.
        /// </summary>
        protected override void DataLoaded(object LoadedData)
        {
            schemaTextBox1.Text = _MetierGrilleNiveau.GetGrilleNiveauLibelle();
            browseGrilleNiveau.Liste = _MetierGrilleNiveau.GetLienGrilleNiveaux();
            browseGrilleNiveau.GeneListeNonThread();
        }

        protected override RepMetier.CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // Loads the grid row for this level, using the record reference converted to a string.
            _MetierGrilleNiveau = MetierGrilleNiveau.LoadFromGrilleNiveau(new ContexteFrontEnd(LoadingTraitment), _NumeroNiveau, Convert.ToString(_Reference), null);
            return _MetierGrilleNiveau;
        }

        protected override RepMetier.CMetier CreationMetier()
        {
            _MetierGrilleNiveau = new MetierGrilleNiveau(_NumeroNiveau);
            return _MetierGrilleNiveau;
        }

        /// <summary>
        /// The base preparation runs first, then the label typed in schemaTextBox1 is copied into
        /// the business object.
        /// </summary>
        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierGrilleNiveau.SetGrilleNiveauLibelle(schemaTextBox1.Text);

        }

        /// <summary>
        /// Closes any earlier marker first, so at most one marker is open at a time. Each error the
        /// business object reports may replace it, so the last error reported is the one that stays
        /// marked.
        /// </summary>
        protected override bool CheckData()
        {
            if (_VCtrlHotSpot != null)
                _VCtrlHotSpot.Close();

            _VCtrlHotSpot = null;

            return _MetierGrilleNiveau.CheckData(delegate(Object sender, RepMetier.CMetier.CheckDataEventArgs e)
            {
                // Error 1 marks the label box. Errors 2 and 3 mark the grid, each with a different
                // message id. Any other code sets no marker.
                switch (e.Erreur)
                {
                    case 1:
                        _VCtrlHotSpot = new ObnoTor.VCtrlHotSpot(schemaTextBox1, 150994945); 
                        break;
                    case 2:
                        _VCtrlHotSpot = new ObnoTor.VCtrlHotSpot(browseGrilleNiveau, 150994945);
                        break;
                    case 3:
                        _VCtrlHotSpot = new ObnoTor.VCtrlHotSpot(browseGrilleNiveau, 150994991);
                        break;
                }
            });


        }


        /// <summary>
        /// Does nothing until a choice has been made in the lookup. The business object returns a
        /// handle for the new link, the grid gets the link read back through that handle, and the
        /// lookup is cleared and focused for the next entry.
        /// </summary>
        private void vPlus_Click(object sender, EventArgs e)
        {
            if (avRechFile1.Choix != "")
            {
                MagicNumber Magic = _MetierGrilleNiveau.AddLienGrilleNiveau(avRechFile1.Text, avRechFile1.ChoixNo);

                browseGrilleNiveau.AddLigne(_MetierGrilleNiveau.GetLienGrilleNiveau(Magic));

                avRechFile1.Text = string.Empty;
                avRechFile1.Focus();
            }
        }
        /// <summary>
        /// The link is deleted from the business object by its own handle and from the list by its
        /// selected index, so both must refer to the same row.
        /// </summary>
        private void vMoins_Click(object sender, EventArgs e)
        {
            if (browseGrilleNiveau.SelectValide())
            {
                MetierGrilleNiveau.LienGrilleNiveau ChampSelectionnee
                    = (MetierGrilleNiveau.LienGrilleNiveau)browseGrilleNiveau.ChampDeReference;

                _MetierGrilleNiveau.DeleteLienGrilleNiveau(ChampSelectionnee.MagicLienGrilleNiveau);
                browseGrilleNiveau.Liste.RemoveAt(browseGrilleNiveau.Selected);

                // Clamps the selection after a removal. With 3 rows and row 2 removed, Count
                // becomes 2 and the selection moves to 1. If the list becomes empty, the selection
                // becomes -1.
                if (browseGrilleNiveau.Selected >= browseGrilleNiveau.Liste.Count)
                    browseGrilleNiveau.Selected = browseGrilleNiveau.Liste.Count - 1;

                browseGrilleNiveau.GeneListeNonThread();
            }
        }

        /// <summary>
        /// Slot 1 of the moved row holds its link object. The link is removed first, so e.Index
        /// counts positions in the shortened list. SetOrdre then receives the whole new order.
        /// </summary>
        private void boutonSwap1_EvAvantSwap(Object sender, SwapEventArgs e)
        {
            MetierGrilleNiveau.LienGrilleNiveau swap = (MetierGrilleNiveau.LienGrilleNiveau)e.Item.data[1].donnee;

            browseGrilleNiveau.Liste.Remove(swap);
            browseGrilleNiveau.Liste.Insert(e.Index, swap);
            _MetierGrilleNiveau.SetOrdre(browseGrilleNiveau.Liste);
        }

        /// <summary>
        /// Same reordering for drag and drop, which the designer limits to rows dragged from this
        /// grid.
        /// </summary>
        private void listDragDropper1_EvAvantSwap(object sender, SwapEventArgs e)
        {
            MetierGrilleNiveau.LienGrilleNiveau swap = (MetierGrilleNiveau.LienGrilleNiveau)e.Item.data[1].donnee;
            
            browseGrilleNiveau.Liste.Remove(swap);
            browseGrilleNiveau.Liste.Insert(e.Index, swap);
            _MetierGrilleNiveau.SetOrdre(browseGrilleNiveau.Liste);
        }

        /// <summary>
        /// Hooks FormClosed on the containing form, so this relies on the panel already sitting in
        /// a form when Load fires.
        /// </summary>
        private void SaisieGrilleNiveau_Load(object sender, EventArgs e)
        {
            this.FindForm().FormClosed += new FormClosedEventHandler(SaisieGrilleNiveau_FormClosed);
        }

        /// <summary>
        /// Closes the error marker so that it does not stay on screen after the form has closed.
        /// </summary>
        void SaisieGrilleNiveau_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_VCtrlHotSpot != null)
                _VCtrlHotSpot.Close();

            _VCtrlHotSpot = null;
        }
    }
}
