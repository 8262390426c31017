/*
 * Lists the markdown periods, one row each, showing the markdown number and its length in days.
 * Only the day count is editable, through an integer numeric control, and each validated entry is
 * converted to an int and written back to its period object.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace GestionVte.Solde
    {
    class BrowsePeriode : Listes.BrowseMem<norteRo.Metier.Mouvement.MetierSolde.Periode>
        {
        Listes.BColumnHeader bNPeriode;
        Listes.BColumnHeader bValeurPeriode;

        public BrowsePeriode()
        {
            InitializeComponent();

            // Zero decimal places keeps the entry to whole days.
            AvTextBox.AvRControlNumerique AvRControlNumerique = new AvTextBox.AvRControlNumerique();
            AvRControlNumerique.AvNumerique.DecimalPlaces = 0;
            this.ControlSaisies.Add(AvRControlNumerique);

            this.AppelLigneParLigne += delegate(List<norteRo.Metier.Mouvement.MetierSolde.Periode> Liste, norteRo.Metier.Mouvement.MetierSolde.Periode DonneeDansListe, Listes.BListViewItem Ligne)
                {
                // Cells are addressed by fixed positions 0 and 1, so the order in Columns.AddRange
                // must stay number first, then value.
                Ligne.data[0].donnee = DonneeDansListe.NPeriode;
                Ligne.data[1].donnee = DonneeDansListe.Valeur;

                Ligne.data[this.Columns.Count].donnee = DonneeDansListe;
                };

            this.ValideChampSaisie += delegate(object sender, Listes.EventArgsEdit e)
                {
                    norteRo.Metier.Mouvement.MetierSolde.Periode Periode = GetChampDeReference(e.Ligne);
                    // Convert.ToInt32 throws if the entered value cannot be read as a number.
                    Periode.Valeur = Convert.ToInt32(e.ControlSaisie.Donnee);
                };
            }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // bNPeriode
            // 
            this.bNPeriode = new Listes.BColumnHeader();
            // 
            // bValeurPeriode
            // 
            this.bValeurPeriode = new Listes.BColumnHeader();
            // 
            // BrowsePeriode 
            // 
            this.SaisieBox = true;
            this.Columns.AddRange(new Listes.BColumnHeader[]
			{
			bNPeriode,
			bValeurPeriode
			});
            this.ActiveLecture = false;
            // 
            // bNPeriode
            // 
            this.bNPeriode.AutoTrie = false;
            this.bNPeriode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bNPeriode.ColForeColor = System.Drawing.Color.Black;
            this.bNPeriode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bNPeriode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bNPeriode.FormatChamp = Listes.ColumnCasing.Upper;
            this.bNPeriode.IconPackImg = null;
            this.bNPeriode.InfoToolTip = "Numéro de démarque";
            this.bNPeriode.ListView = this;
            this.bNPeriode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bNPeriode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bNPeriode.Text = "Démarque";
            this.bNPeriode.Width = 160;
            // 
            // bValeurPeriode
            // 
            this.bValeurPeriode.AutoTrie = false;
            this.bValeurPeriode.ColAlign = System.Drawing.ContentAlignment.MiddleRight;
            this.bValeurPeriode.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bValeurPeriode.ColForeColor = System.Drawing.Color.Black;
            this.bValeurPeriode.ColonneEdit = true;
            this.bValeurPeriode.TypeSaisie = 1;
            this.bValeurPeriode.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bValeurPeriode.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bValeurPeriode.FormatChamp = Listes.ColumnCasing.Upper;
            this.bValeurPeriode.IconPackImg = null;
            this.bValeurPeriode.InfoToolTip = "Durée de la démarque en nombre de jours";
            this.bValeurPeriode.ListView = this;
            this.bValeurPeriode.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bValeurPeriode.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.bValeurPeriode.Text = "Jours";
            this.bValeurPeriode.Width = 60;
            this.ResumeLayout();
        }
        }
    }
