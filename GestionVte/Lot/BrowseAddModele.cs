/*
 * Editable in-memory grid of ModeleAddLot rows used to enter quantities and sizes per model. Each
 * row shows six fixed columns (model code, four labels, quantity) followed by one column per size.
 * The row's data slot at index Columns.Count holds the ModeleAddLot itself. AfficheLaGrille
 * switches the size columns to a given size grid and enables only the columns whose order appears
 * in it. SelectEdit narrows the size lookup to the row's size grid. ValideChampSaisie stores
 * accepted size choices in GroupeTaillesSaisie, keyed by column index, and stores quantities in
 * Qte.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TemplateObjet;
using LoadResources;
using Listes;
using GestionBase.ClassWrite;
using GestionBase;
using AvTextBox;
using Parametre;
using DalvaFen;
using TemplateRecord;

namespace GestionVte.Lot
{
    class BrowseAddModele : BrowseMem<ModeleAddLot>
    {
        #region Propriétés

        /// <summary>
        /// Starts true and is set true again by every edit, including rejected ones. Only a size
        /// choice equal to what the cell already held resets it to false.
        /// </summary>
        public bool Modif
        {
            get { return _Modif; }
        }

        #endregion

        #region Variables

        bool _Modif = true;
        AvRechFile _AvRecherche = null;
        /// <summary>
        /// Built once in the constructor and readonly. Later methods change only the properties of
        /// these headers.
        /// </summary>
        public readonly BColumnHeader[] BColumnHeaders = null;

        #endregion

        #region Constructeur
        /// <summary>
        /// Registers two input controls on the base: a lookup over the LibTaille table and a
        /// numeric entry. It also wires the row-filling, edit-start and validation handlers.
        /// </summary>
        public BrowseAddModele()
            : base()
        {
            this.AppelLigneParLigne += new TAppelLigneParLigne(BrowseAddModele_AppelLigneParLigne);
            this.Liste = new List<ModeleAddLot>();
            BColumnHeaders = ColonnesDeGrille(40);
            this.SaisieBox = true;
            
            ///Controle de saisi de la référence voulu
            _AvRecherche = new AvRechFile();
            // The lookup's filter is not fixed here; SelectEdit sets it for each row being edited.
            _AvRecherche.TableToUse = AvRechFile.table.LibTaille;
            AvRControlSaisie ControlSaisie = new AvRControlSaisie(_AvRecherche);
            base.ControlSaisies.Add(ControlSaisie);
            
            AvRControlNumerique ControlNumerique = new AvRControlNumerique();
            base.ControlSaisies.Add(ControlNumerique);

            ///Mise en place de laréférence de recherche contextuel
            this.SelectEdit += new BListView.PEdit(BrowseAddModele_SelectEdit);

            ///Mise en place visuel des ligne contenant des erreurs
            this.ValideChampSaisie += new BListView.PEdit(BrowseAddModele_ValideChampSaisie);
        }

        #endregion
        #region Ajout des Données

        /// <summary>
        /// Ajouter les informations à la ligne de la grille
        /// </summary>
        /// <param name="Liste"></param>
        /// <param name="DonneeDansListe"></param>
        /// <param name="Ligne"></param>
        void BrowseAddModele_AppelLigneParLigne(List<ModeleAddLot> Liste, ModeleAddLot DonneeDansListe, BListViewItem Ligne)
        {
            //Les Premières
            Ligne.data[0].donnee = DonneeDansListe.Code_Modele;
            Ligne.data[1].donnee = DonneeDansListe.LibN1;
            Ligne.data[2].donnee = DonneeDansListe.LibN2;
            Ligne.data[3].donnee = DonneeDansListe.LibN3;
            Ligne.data[4].donnee = DonneeDansListe.LibN4;
            Ligne.data[5].donnee = DonneeDansListe.Qte;

            //les Tailles
            for (Int32 i = 6; i < this.Columns.Count; i++)
            {
                // Size columns start at index 6. A column with no entry in GroupeTaillesSaisie
                // shows a pair of empty strings, so each size cell holds a two-element array,
                // which ValideChampSaisie reads through Donnees[1].
                if (DonneeDansListe.GroupeTaillesSaisie.ContainsKey(i))
                {
                    Ligne.data[i].donnee = DonneeDansListe.GroupeTaillesSaisie[i];
                }
                else
                    Ligne.data[i].donnee = new object[] { "", "" };
            }
            //Ajout du pointeur vaa la référence de la Donnée la plus età jour;
            Ligne.data[this.Columns.Count].donnee = DonneeDansListe;
        }

        /// <summary>
        /// Headers are added only after the base load. They are first given a label array of
        /// NombreMaxTaille null entries, and AfficheLaGrille replaces it later.
        /// </summary>
        protected override void VBrowse_Load(object sender, EventArgs e)
        {
            base.VBrowse_Load(sender, e);
            this.Columns.AddRange(BColumnHeaders);

            
            this.AddTableColAdd(BColumnHeaders, new string[Parametre.CurrentUser.Params.Comportement.NombreMaxTaille]);

        }

        /// <summary>
        /// Public overload that always applies the labels to BColumnHeaders.
        /// </summary>
        public void AddTableColAdd(string[] Taille)
        {
            this.AddTableColAdd(BColumnHeaders, Taille);
        }

        #endregion
        #region Evenement de La Grille

        //Mise en place de la Recherche contextuel.
        void BrowseAddModele_SelectEdit(object sender, EventArgsEdit e)
        {
            // Limits the size lookup to the edited row's size grid. The value is quote-escaped so
            // that a grid number containing ' stays inside the SQL literal.
            ModeleAddLot _Modele = GetChampDeReference(e.Ligne);
            _AvRecherche.SqlAddWhere = string.Format("no_grille_taille = '{0}'", EchapperSQL(_Modele.No_Grille_Taille));
            _AvRecherche.SQLAddCondition = string.Format("AND no_grille_taille = '{0}'", EchapperSQL(_Modele.No_Grille_Taille));
        }

        /// <summary>
        /// Doubles single quotes, so O'K becomes O''K. A null value becomes an empty string.
        /// </summary>
        private static string EchapperSQL(object valeur)
        {
            return Convert.ToString(valeur).Replace("'", "''");
        }

        /// <summary>
        /// BeginUpdate and EndUpdate in try/finally avoid a redraw per change, and drawing resumes
        /// even if a size order is out of range.
        /// </summary>
        public void AfficheLaGrille(TGrille_Taille Gt)
        {
            this.BeginUpdate();
            try
            {
                string[] TailleAAfficher = new string[Parametre.CurrentUser.Params.Comportement.NombreMaxTaille];

                // Every header is first made read-only and untagged, so columns from a previously
                // shown grid do not stay editable.
                foreach (BColumnHeader column in BColumnHeaders)
                {
                    column.ColonneEdit = false;
                    column.Tag = null;
                }

                foreach (TLibTaille lstTaille in Gt.LibTailles)
                {
                    // Ordre is 1-based, so a size with Ordre 1 goes to index 0. An Ordre of 0, or
                    // one above NombreMaxTaille, throws an IndexOutOfRangeException.
                    TailleAAfficher[lstTaille.Ordre - 1] = lstTaille.Libelle;
                    BColumnHeaders[lstTaille.Ordre - 1].Tag = lstTaille;
                    
                    BColumnHeaders[lstTaille.Ordre - 1].ColonneEdit = true;
                    BColumnHeaders[lstTaille.Ordre - 1].TypeSaisie = (Int32)ColumnCasingEdit.Text;
                    BColumnHeaders[lstTaille.Ordre - 1].FormatChamp = ColumnCasing.ProcString;
                    // Editable size columns take text entry and are displayed through _Transform.
                    BColumnHeaders[lstTaille.Ordre - 1].procStyle = new ProcedureFormatage.PTransform(_Transform);
                }
                AddTableColAdd(TailleAAfficher);
            }
            finally
            {
                this.EndUpdate();
            }
        }

        /// <summary>
        /// Shows the first element of the cell value in upper case. Because of the cast, that
        /// element has to be a string.
        /// </summary>
        private string _Transform(TemplateObjet.ParamsControl.IParamsValues UserParams, object[] Reader)
        {
            return ((string)Reader[0]).ToUpper();
        }

        /// <summary>
        /// Sauvegarde des modifications dans le Modèle
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        void BrowseAddModele_ValideChampSaisie(object sender, EventArgsEdit e)
        {
            _Modif = true;
            ModeleAddLot _Modele = GetChampDeReference(e.Ligne);
            if (e.ControlSaisie is AvRControlSaisie)
            {
                object[] data = (object[])e.ControlSaisie.Donnee;
                // A lookup result is accepted when its second element is non-empty, or when its
                // text is blank, which clears the cell. Text with an empty second element is
                // rejected through e.Valide.
                if (Convert.ToString(data[1]) != "" || ((string)data[0]).Trim() == "")
                {
                    // The new pair is compared with the second element already in the cell. For
                    // example, a cell holding {"M","12"} with an entry of {"M","12"} is no change,
                    // so nothing is written and Modif turns false.
                    if ((string)Items[e.Ligne].data[e.Colonne].Donnees[1] != Convert.ToString(data[1]))
                    {
                        if (_Modele.GroupeTaillesSaisie.ContainsKey(e.Colonne))
                        {
                            // The model and the cell get the same pair, so GroupeTaillesSaisie and
                            // the grid agree when rows are redrawn.
                            _Modele.GroupeTaillesSaisie[e.Colonne] = new string[] { (String)data[0], Convert.ToString(data[1]) };
                        }
                        else
                        {
                            _Modele.GroupeTaillesSaisie.Add(e.Colonne, new string[] { (String)data[0], Convert.ToString(data[1]) });
                        }
                        Items[e.Ligne].data[e.Colonne].donnee = new string[] { (String)data[0], Convert.ToString(data[1]) };
                    }
                    else
                        _Modif = false;
                }
                else
                    e.Valide = false;
            }
            else if (e.ControlSaisie is AvRControlNumerique)
            {
                // The numeric control's value becomes the row quantity. Convert.ToInt32 throws if
                // the value cannot be converted.
                _Modele.Qte = Convert.ToInt32(e.ControlSaisie.Donnee);
            }
        }
        #endregion
    }
}
