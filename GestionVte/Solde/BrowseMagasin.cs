/*
 * Shows one row per store in an editable grid, with a checkbox on the store column and up to six
 * start dates plus an end date. The constructor builds the columns, then wires the handlers: one
 * fills each row from its store object, one copies checkbox changes into the store's selection
 * flag, one allows edits only on checked rows, and one writes edited dates back and redraws the
 * row. InitPeriode chooses which date columns are visible from a count between one and six.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GestionVte.Solde
    {
    /// <summary>
    /// Nine columns, declared in display order; because the store column is added first it sits at
    /// index 0, which the edit guard below relies on.
    /// </summary>
    class BrowseMagasin : Listes.BrowseMem<norteRo.Metier.Mouvement.MetierSolde.SoldeMagasin>
        {
        Listes.BColumnHeader bMagasin;
        Listes.BColumnHeader bSociete;
        Listes.BColumnHeader bDate1;
        Listes.BColumnHeader bDate2;
        Listes.BColumnHeader bDate3;
        Listes.BColumnHeader bDate4;
        Listes.BColumnHeader bDate5;
        Listes.BColumnHeader bDate6;
        Listes.BColumnHeader bDate_fin;

        public BrowseMagasin()
        {
            InitializeComponent();
            
            // Formats the store column (its checkbox comes from the designer).
            Browse.AutoFormat.ForceFormat(bMagasin, Browse.FormatHeaderType.Magasin);

            // Adds the date input control that the grid can use when a date cell is edited.
            this.ControlSaisies.Add(new AvTextBox.AvRControlDate());

            // Runs for each row being drawn and copies the store's values into the cells, using
            // each column's Index so that cells line up with the column order set in
            // InitializeComponent.
            this.AppelLigneParLigne += delegate(List<norteRo.Metier.Mouvement.MetierSolde.SoldeMagasin> Liste, norteRo.Metier.Mouvement.MetierSolde.SoldeMagasin DonneeDansListe, Listes.BListViewItem Ligne)
                {
                Ligne.data[bMagasin.Index].donnee = DonneeDansListe.NomMagasin;

                Ligne.data[bMagasin.Index].Check = ((DonneeDansListe.SelectMagain ? CheckState.Checked : CheckState.Unchecked));
                Ligne.data[bSociete.Index].donnee = DonneeDansListe.NomMagasin[3];
                Ligne.data[bDate1.Index].donnee = DonneeDansListe.Date1;
                Ligne.data[bDate2.Index].donnee = DonneeDansListe.Date2;
                Ligne.data[bDate3.Index].donnee = DonneeDansListe.Date3;
                Ligne.data[bDate4.Index].donnee = DonneeDansListe.Date4;
                Ligne.data[bDate5.Index].donnee = DonneeDansListe.Date5;
                Ligne.data[bDate6.Index].donnee = DonneeDansListe.Date6;
                Ligne.data[bDate_fin.Index].donnee = DonneeDansListe.DateFin;

                // The slot just past the visible columns keeps the source store object with its
                // row.
                Ligne.data[this.Columns.Count].donnee = DonneeDansListe;
                };

            this.EvCheckBoxChange += delegate(object sender, Listes.EventArgsCheckBox e)
                {
                foreach (Listes.BListViewItem item in e.Items)
                    {
                    norteRo.Metier.Mouvement.MetierSolde.SoldeMagasin Mag = GetChampDeReference(item);
                    // The row's checkbox state becomes the store's selection flag, so ticking a
                    // store marks that store object itself as selected.
                    Mag.SelectMagain = (item.data[bMagasin.Index].Check == CheckState.Checked);
                    if (item.data[bMagasin.Index].Check != (Mag.SelectMagain ? CheckState.Checked : CheckState.Unchecked))
                        {
                        item.data[bMagasin.Index].Check = (Mag.SelectMagain ? CheckState.Checked : CheckState.Unchecked);
                        }
                    }
                };

            // A cell can be edited only when the row's store checkbox, which is column 0, is
            // ticked; unticked rows stay read-only.
            this.EvColonneEdit += delegate(object sender, Listes.EventArgsEdit e)
                {
                if (Items[e.Ligne].data[0].Check == CheckState.Checked)
                    e.Valide = true;
                else
                    e.Valide = false;
                };

            // Only the first start date and the end date are written back to the store, matching
            // the two columns set with ColonneEdit; the row is then redrawn from the updated
            // object so the grid shows the stored value.
            this.ValideChampSaisie += delegate(object sender, Listes.EventArgsEdit e)
                {
                norteRo.Metier.Mouvement.MetierSolde.SoldeMagasin Mag = GetChampDeReference(e.Ligne);
                if (e.Column == this.bDate1) Mag.Date1 = Convert.ToDateTime(e.ControlSaisie.Donnee);
                if (e.Column == this.bDate_fin) Mag.DateFin = Convert.ToDateTime(e.ControlSaisie.Donnee);
                OnAppelLigneParLigne(this.Liste, Mag, this.Items[e.Ligne]);
                };
            }

        /// <summary>
        /// Creates the columns, adds them in order, puts a checkbox on the store column and gives
        /// the date columns the Date format; all columns use the same fonts.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // bMagasin
            // 
            this.bMagasin = new Listes.BColumnHeader();
            // 
            // bSociete
            // 
            this.bSociete = new Listes.BColumnHeader();
            // 
            // bDate1
            // 
            this.bDate1 = new Listes.BColumnHeader();
            // 
            // bDate2
            // 
            this.bDate2 = new Listes.BColumnHeader();
            // 
            // bDate3
            // 
            this.bDate3 = new Listes.BColumnHeader();
            // 
            // bDate4
            // 
            this.bDate4 = new Listes.BColumnHeader();
            // 
            // bDate5
            // 
            this.bDate5 = new Listes.BColumnHeader();
            // 
            // bDate6
            // 
            this.bDate6 = new Listes.BColumnHeader();
            // 
            // bDate_fin
            // 
            this.bDate_fin = new Listes.BColumnHeader();
            // 
            // BrowseMagasin
            // 
            this.Columns.AddRange(new Listes.BColumnHeader[]
			{
			bMagasin,
			bSociete,
			bDate1,
			bDate2,
			bDate3,
			bDate4,
			bDate5,
			bDate6,
			bDate_fin
			});
            this.ActiveLecture = false;
            this.bMagasin.CheckBox = true;
            // 
            // bMagasin
            // 
            this.bMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bMagasin.ColForeColor = System.Drawing.Color.Black;
            this.bMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMagasin.IconPackImg = null;
            this.bMagasin.ListView = this;
            this.bMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bMagasin.Width = 90;
            this.bMagasin.ImageIndex = 0;
            // 
            // bSociete
            // 
            this.bSociete.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bSociete.ColForeColor = System.Drawing.Color.Black;
            this.bSociete.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bSociete.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bSociete.IconPackImg = null;
            this.bSociete.ListView = this;
            this.bSociete.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bSociete.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bSociete.Width = 90;
            this.bSociete.FormatChamp = Listes.ColumnCasing.Lower;
            this.bSociete.Text = "Sociétés";
            // 
            // bDate1
            // 
            this.bDate1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate1.ColForeColor = System.Drawing.Color.Black;
            this.bDate1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate1.FormatChamp = Listes.ColumnCasing.Date;
            this.bDate1.IconPackImg = null;
            this.bDate1.InfoToolTip = "Date début 1er démarque";
            this.bDate1.ListView = this;
            this.bDate1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate1.Text = "Date 1er";
            this.bDate1.TypeSaisie = 1;
            this.bDate1.ColonneEdit = true;
            this.bDate1.Width = 60;
            // 
            // bDate2
            // 
            this.bDate2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate2.ColForeColor = System.Drawing.Color.Black;
            this.bDate2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate2.FormatChamp = Listes.ColumnCasing.Date;
            this.bDate2.IconPackImg = null;
            this.bDate2.InfoToolTip = "Date début 2ème démarque";
            this.bDate2.ListView = this;
            this.bDate2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate2.Text = "Date 2éme";
            this.bDate2.TypeSaisie = 1;
            this.bDate2.Width = 60;
            // 
            // bDate3
            // 
            this.bDate3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate3.ColForeColor = System.Drawing.Color.Black;
            this.bDate3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate3.FormatChamp = Listes.ColumnCasing.Date;
            this.bDate3.IconPackImg = null;
            this.bDate3.InfoToolTip = "Date début 3ème démarque";
            this.bDate3.ListView = this;
            this.bDate3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate3.Text = "Date 3éme";
            this.bDate3.TypeSaisie = 1;
            this.bDate3.Width = 60;
            // 
            // bDate4
            // 
            this.bDate4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate4.ColForeColor = System.Drawing.Color.Black;
            this.bDate4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate4.FormatChamp = Listes.ColumnCasing.Date;
            this.bDate4.IconPackImg = null;
            this.bDate4.InfoToolTip = "Date début 4ème démarque";
            this.bDate4.ListView = this;
            this.bDate4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate4.Text = "Date 4éme";
            this.bDate4.TypeSaisie = 1;
            this.bDate4.Width = 60;
            // 
            // bDate5
            // 
            this.bDate5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate5.ColForeColor = System.Drawing.Color.Black;
            this.bDate5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate5.FormatChamp = Listes.ColumnCasing.Date;
            this.bDate5.IconPackImg = null;
            this.bDate5.InfoToolTip = "Date début 5ème démarque";
            this.bDate5.ListView = this;
            this.bDate5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate5.Text = "Date 5éme";
            this.bDate5.TypeSaisie = 1;
            this.bDate5.Width = 60;
            // 
            // bDate6
            // 
            this.bDate6.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate6.ColForeColor = System.Drawing.Color.Black;
            this.bDate6.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate6.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate6.FormatChamp = Listes.ColumnCasing.Date;
            this.bDate6.IconPackImg = null;
            this.bDate6.InfoToolTip = "Date début 6ème démarque";
            this.bDate6.ListView = this;
            this.bDate6.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate6.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate6.Text = "Date 6éme";
            this.bDate6.TypeSaisie = 1;
            this.bDate6.Width = 60;
            // 
            // bDate_fin
            // 
            this.bDate_fin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate_fin.ColForeColor = System.Drawing.Color.Black;
            this.bDate_fin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate_fin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate_fin.FormatChamp = Listes.ColumnCasing.Date;
            this.bDate_fin.IconPackImg = null;
            this.bDate_fin.InfoToolTip = "Date de fin du plan";
            this.bDate_fin.ListView = this;
            this.bDate_fin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate_fin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bDate_fin.Text = "Date de fin";
            this.bDate_fin.TypeSaisie = 1;
            this.bDate_fin.ColonneEdit = true;
            this.bDate_fin.Width = 60;
            this.FenetrePop = true;
            this.ResumeLayout();
        }

        /// <summary>
        /// Example: NDemarque 3 with Check true sets Check to false, so Date1 to Date3 and the end
        /// date are shown and Date4 to Date6 are hidden.
        /// </summary>
        public void InitPeriode(int NDemarque, bool Check)

        {
            // Check can hide the first and end dates only when there is a single markdown; for any
            // other count they are always shown.
            if (NDemarque != 1)
                {
                Check = false;
                }
            bDate1.NonVisible = Check;
            bDate_fin.NonVisible = Check;
            // Columns up to NDemarque follow Check and the later ones are hidden; a value outside
            // 1 to 6 matches no case and leaves Date2 to Date6 as they were.
            switch (NDemarque)
                {
                case 1:
                    bDate2.NonVisible = true;
                    bDate3.NonVisible = true;
                    bDate4.NonVisible = true;
                    bDate5.NonVisible = true;
                    bDate6.NonVisible = true;
                    break;

                case 2:
                    bDate2.NonVisible = Check;
                    bDate3.NonVisible = true;
                    bDate4.NonVisible = true;
                    bDate5.NonVisible = true;
                    bDate6.NonVisible = true;
                    break;

                case 3:
                    bDate2.NonVisible = Check;
                    bDate3.NonVisible = Check;
                    bDate4.NonVisible = true;
                    bDate5.NonVisible = true;
                    bDate6.NonVisible = true;
                    break;

                case 4:
                    bDate2.NonVisible = Check;
                    bDate3.NonVisible = Check;
                    bDate4.NonVisible = Check;
                    bDate5.NonVisible = true;
                    bDate6.NonVisible = true;
                    break;

                case 5:
                    bDate2.NonVisible = Check;
                    bDate3.NonVisible = Check;
                    bDate4.NonVisible = Check;
                    bDate5.NonVisible = Check;
                    bDate6.NonVisible = true;
                    break;

                case 6:
                    bDate2.NonVisible = Check;
                    bDate3.NonVisible = Check;
                    bDate4.NonVisible = Check;
                    bDate5.NonVisible = Check;
                    bDate6.NonVisible = Check;
                    break;
                }
            // Redraws so the visibility changes show at once.
            this.Refresh();
            }
        }
    }
