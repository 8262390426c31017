/*
 * Holds the record forms for collections, seasons, size groups, size grids, keyword groups and
 * keywords, plus the keyword group list. Each form lays out its fields in its constructor with the
 * FicheMetier helpers. It creates or loads its business object and keeps it in a typed field.
 * DataLoaded copies the object's values to the controls, and PrepareData copies them back after
 * the base call. The size grid form adds a grid with one row per size position. The keyword form
 * lets a group be chosen only while creating, and builds the business object from that group when
 * saving.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AvTextBox;
using LienSGBDM;
using RepGestionSQL;
using RepMetier;
using TemplateObjet;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>
    /// Fiche d'une collection (MetierCollection) : son libellé et sa date de début.
    /// </summary>
    public class ParamCollectionsModif : FicheMetier
    {
        MetierCollection _MetierCollection = null;
        TextBox textBoxLibelle;
        DateTimePicker dateDebut;

        public ParamCollectionsModif()
            : base("Collection", 1, 2, "collection", "Création d'une collection", "Modification d'une collection")
        {
            textBoxLibelle = Texte(0, 0, "Libellé", "textBoxLibelle", 1);
            dateDebut = Champ(0, 1, "Début", "dateDebut", new DateTimePicker(), 2, 3);
            dateDebut.Format = DateTimePickerFormat.Short;
        }

        /// <summary>
        /// The business object is stored in the typed field and returned in one expression, so
        /// later steps can call its specific getters and setters.
        /// </summary>
        protected override CMetier CreationMetier() { return _MetierCollection = new MetierCollection(null); }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            return _MetierCollection = MetierCollection.LoadFromCollection(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference), null);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxLibelle.Text = _MetierCollection.GetCollectionLibelle();
            // Without a start date, the picker keeps its current value.
            if (_MetierCollection.IsDateDebut())
                dateDebut.Value = (DateTime)_MetierCollection.GetCollectionDateDebut();
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierCollection.SetCollectionLibelle(textBoxLibelle.Text);
            // Date drops the time part so only the day is stored, and the picker's value is
            // written whether or not a date was loaded.
            _MetierCollection.SetCollectionDateDebut(dateDebut.Value.Date);
        }
    }

    /// <summary>
    /// Fiche d'une saison (MetierSaison) : son libellé.
    /// </summary>
    public class ParamSaisonsModif : FicheMetier
    {
        MetierSaison _MetierSaison = null;
        TextBox textBoxLibelle;

        public ParamSaisonsModif()
            : base("Saison", 1, 1, "saison", "Création d'une saison", "Modification d'une saison")
        {
            textBoxLibelle = Texte(0, 0, "Libellé", "textBoxLibelle", 1);
        }

        /// <summary>
        /// Seasons, size groups and keyword groups follow the same create, load, show and save
        /// steps as collections, with only a label.
        /// </summary>
        protected override CMetier CreationMetier() { return _MetierSaison = new MetierSaison(null); }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            return _MetierSaison = MetierSaison.LoadFromSaison(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference), null);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxLibelle.Text = _MetierSaison.GetSaisonLibelle();
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierSaison.SetSaisonLibelle(textBoxLibelle.Text);
        }
    }

    /// <summary>
    /// Fiche d'un groupe de tailles (MetierGroupeTaille) : son libellé.
    /// </summary>
    public class ParamGroupeTailleModif : FicheMetier
    {
        MetierGroupeTaille _MetierGroupeTaille = null;
        TextBox textBoxLibelle;

        public ParamGroupeTailleModif()
            : base("Groupe de tailles", 1, 1, "groupe_taille", "Création d'un groupe de tailles", "Modification d'un groupe de tailles")
        {
            textBoxLibelle = Texte(0, 0, "Libellé", "textBoxLibelle", 1);
        }

        protected override CMetier CreationMetier() { return _MetierGroupeTaille = new MetierGroupeTaille(); }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            return _MetierGroupeTaille = MetierGroupeTaille.LoadFromGroupeTaille(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference));
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxLibelle.Text = _MetierGroupeTaille.GetGroupeTailleLibelle();
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierGroupeTaille.SetGroupeTailleLibelle(textBoxLibelle.Text);
        }
    }

    /// <summary>
    /// Fiche d'une grille de tailles (MetierGrilleTaille) : son libellé, son groupe et ses tailles, une
    /// par position jusqu'à NombreMaxTaille (les positions laissées vides n'en ont pas).
    /// </summary>
    public class ParamGTModif : FicheMetier
    {
        MetierGrilleTaille _MetierGrilleTaille = null;
        TextBox textBoxLibelle;
        AvRechFile avGroupe;
        DataGridView gridTailles;
        /// <summary>
        /// PrepareData pairs grid row i with entry i, which relies on the rows staying in the order
        /// Affiche added them; users cannot add or delete rows.
        /// </summary>
        List<MetierGrilleTaille.LibTaille> _Tailles = null;

        public ParamGTModif()
            : base("Grille de tailles", 1, 8, "grille_taille", "Création d'une grille de tailles", "Modification d'une grille de tailles")
        {
            textBoxLibelle = Texte(0, 0, "Libellé", "textBoxLibelle", 1);
            avGroupe = Choix(0, 1, "Groupe de tailles", "avGroupe", AvRechFile.table.Groupe_tailles, 2);
            gridTailles = Champ(0, 2, "Tailles", "gridTailles", new DataGridView(), 3, 4, 5, 6);
            gridTailles.Height = 151;
            gridTailles.AllowUserToAddRows = false;
            gridTailles.AllowUserToDeleteRows = false;
            gridTailles.RowHeadersWidth = 40;
            gridTailles.Columns.Add("Taille", LoadResources.LoadPack.Translate("Taille"));
            gridTailles.Columns[0].Width = 140;
        }

        /// <summary>
        /// A new grid is built from the current user's parameters.
        /// </summary>
        protected override CMetier CreationMetier() { return _MetierGrilleTaille = new MetierGrilleTaille(Parametre.CurrentUser.Params); }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            return _MetierGrilleTaille = MetierGrilleTaille.LoadFromGrilleTaille(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference));
        }

        protected override void OnOpeningCreation()
        {
            // A new grid also shows its positions, taken from the fresh business object.
            base.OnOpeningCreation();
            Affiche();
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxLibelle.Text = _MetierGrilleTaille.GetGrilleTailleLibelle();
            avGroupe.ChoixNo = _MetierGrilleTaille.GetGrilleTailleNoGroupeTaille();
            Affiche();
        }

        /// <summary>Une ligne par position, numérotée</summary>
        void Affiche()
        {
            // The list is reloaded from the business object each time, and each entry gives one
            // row holding its label, with its Ordre shown as the row header.
            _Tailles = _MetierGrilleTaille.GetLibTailles();
            gridTailles.Rows.Clear();
            foreach (MetierGrilleTaille.LibTaille Taille in _Tailles)
            {
                int Ligne = gridTailles.Rows.Add(Taille.Libelle);
                gridTailles.Rows[Ligne].HeaderCell.Value = Taille.Ordre.ToString();
            }
        }

        /// <summary>Les tailles saisies sont aussi la grille de contrôle : chaque position remplie l'est ici</summary>
        protected override void PrepareData()
        {
            base.PrepareData();
            // EndEdit commits a cell still being edited, so its last typed value is the one read
            // below.
            gridTailles.EndEdit();
            _MetierGrilleTaille.SetGrilleTailleLibelle(textBoxLibelle.Text);
            _MetierGrilleTaille.SetGrilleTailleNoGroupeTaille(avGroupe.ChoixNo);
            List<string> Libelles = new List<string>();
            for (int i = 0; i < _Tailles.Count; i++)
            {
                // A null cell converts to an empty string, and labels are trimmed; " XL " is
                // stored as "XL" and added to the check list as "xl".
                string Libelle = Convert.ToString(gridTailles.Rows[i].Cells[0].Value).Trim();
                _MetierGrilleTaille.SetLibTailleLibelle(_Tailles[i].MagicRef, Libelle);
                Libelles.Add(Libelle.ToLower());
            }
            // The check list holds every position's label in position order, empty ones included.
            _MetierGrilleTaille.SetListeGrilleCheckData(Libelles);
        }
    }

    /// <summary>
    /// Liste des groupes de mots clés, où la fiche d'un mot clé choisit le sien.
    /// </summary>
    public class ParamGroupesThemes : ParamListe
    {
        public ParamGroupesThemes()
        {
            // The list reads groupetheme keyed by no_groupetheme, opens ParamGroupesThemesModif
            // from this assembly for a row, and shows the libelle column under the header Groupe
            // de mots clés.
            Decrit("groupetheme", "no_groupetheme", "BaseSetup.ParamGroupesThemesModif, BaseSetup", "Fenêtre des groupes de mots clés", "Gérer ici les groupes de mots clés.", IOLicence.CSTRights.Params_WriteTheme,
                "libelle", "Groupe de mots clés");
        }
    }

    /// <summary>
    /// Fiche d'un groupe de mots clés (MetierGroupeMotCle) : son libellé.
    /// </summary>
    public class ParamGroupesThemesModif : FicheMetier
    {
        MetierGroupeMotCle _MetierGroupeMotCle = null;
        TextBox textBoxLibelle;

        public ParamGroupesThemesModif()
            : base("Groupe de mots clés", 1, 1, "groupetheme", "Création d'un groupe de mots clés", "Modification d'un groupe de mots clés")
        {
            textBoxLibelle = Texte(0, 0, "Libellé", "textBoxLibelle", 1);
        }

        protected override CMetier CreationMetier() { return _MetierGroupeMotCle = new MetierGroupeMotCle(null); }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            return _MetierGroupeMotCle = MetierGroupeMotCle.LoadFromGroupeMotCle(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference), null);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxLibelle.Text = _MetierGroupeMotCle.GetGroupeMotCleLibelle();
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            _MetierGroupeMotCle.SetGroupeMotCleLibelle(textBoxLibelle.Text);
        }
    }

    /// <summary>
    /// Fiche d'un mot clé (MetierMotCle) : son groupe, choisi à la création (le mot clé y est créé) puis
    /// montré, et son libellé ; première page de vContainer, où 031 ajoute son onglet Site Internet.
    /// </summary>
    public class ParamThemesModif : FicheMetier
    {
        MetierMotCle _MetierMotCle = null;
        TextBox textBoxLibelle, textBoxGroupe;
        AvRechFile avGroupe;

        public ParamThemesModif()
            : base("Mot clé", 1, 2, "theme", "Création d'un mot clé", "Modification d'un mot clé")
        {
            // With table None, the search is set up by hand on groupetheme, showing libelle and
            // returning no_groupetheme, and BaseModifier names the keyword group list.
            avGroupe = Choix(0, 0, "Groupe", "avGroupe", AvRechFile.table.None);
            avGroupe.Table = "groupetheme";
            avGroupe.Champ = "libelle";
            avGroupe.RefInterne = "no_groupetheme";
            avGroupe.BaseModifier = "BaseSetup.ParamGroupesThemes, BaseSetup";
            // A read-only box with the same bounds takes the search box's place once an existing
            // keyword is loaded, so its group is shown but cannot be changed.
            textBoxGroupe = new TextBox();
            textBoxGroupe.Name = "textBoxGroupe";
            textBoxGroupe.Bounds = avGroupe.Bounds;
            textBoxGroupe.ReadOnly = true;
            textBoxGroupe.Visible = false;
            vGroupMain.Controls.Add(textBoxGroupe);
            textBoxLibelle = Texte(0, 1, "Libellé", "textBoxLibelle", 1);
            ConteneurFiche.Place(this, "vContainer", "Général");
        }

        /// <summary>Le groupe se choisit d'abord : le mot clé naît dans celui choisi à l'enregistrement (PrepareSaving)</summary>
        protected override CMetier CreationMetier() { return _MetierMotCle = new MetierMotCle(null); }

        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            return _MetierMotCle = MetierMotCle.LoadFromMotCle(new ContexteFrontEnd(LoadingTraitment), Convert.ToString(_Reference), null);
        }

        protected override void DataLoaded(object LoadedData)
        {
            base.DataLoaded(LoadedData);
            textBoxLibelle.Text = _MetierMotCle.GetMotCleLibelle();
            textBoxGroupe.Text = _MetierMotCle.GetGroupeMotCleLibelle();
            // Swapping visibility here means only new keywords show the group search box.
            textBoxGroupe.Visible = true;
            avGroupe.Visible = false;
        }

        protected override void PrepareData()
        {
            base.PrepareData();
            if (IsInCreation)
            {
                // With no group chosen, the method returns before setting the label; CheckData
                // requires a group in that case.
                if (avGroupe.ChoixNo == 0)
                    return;
                // The object made by CreationMetier is replaced by one created from the chosen
                // group, and both _Metier and _MetierMotCle receive it.
                _Metier = _MetierMotCle = MetierMotCle.CreateFromGroupeTheme(new ContexteFrontEnd(new ProgressTraitment()), avGroupe.Choix, null);
            }
            _MetierMotCle.SetMotCleLibelle(textBoxLibelle.Text);
        }

        protected override bool CheckData()
        {
            // In creation, a missing group is settled by the search box's own CheckMustExist
            // result instead of the base check.
            if (IsInCreation && avGroupe.ChoixNo == 0)
                return avGroupe.CheckMustExist(true);
            return base.CheckData();
        }
    }
}
