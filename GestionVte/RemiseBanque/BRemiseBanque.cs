/*
 * Shows in-memory DonneeBanque payment rows of a bank remittance as a list with eight columns, and
 * writes back onto each row any edit made in the bank, name, first name and note cells or on the
 * date checkbox. init must run after InitializeComponent, because it configures the column fields
 * that InitializeComponent creates and then hooks the edit events. AppelLigneParLigne fills a
 * row's cells and stores the row itself after the last column. The edit handlers get that row back
 * through GetChampDeReference, change its fields and set both the row's Modif flag and the
 * list-wide Modif flag.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.Collections.Generic;
using System.ComponentModel;

using DalvaFen;


namespace GestionVte.RemiseBanque
{
    class BRemiseBanque : Listes.BrowseMem<DonneeBanque>
    {
        private Listes.BColumnHeader bDate;
        private Listes.BColumnHeader bBanque;
        private Listes.BColumnHeader bNom;
        private Listes.BColumnHeader bPrenom;
        private Listes.BColumnHeader bMontant;
        private Listes.BColumnHeader bType;
        private Listes.BColumnHeader bNote;
        private Listes.BColumnHeader bMagasin;

        /// <summary>
        /// True once any handler in this class has changed a row; nothing here resets it, so
        /// callers clear it through the setter.
        /// </summary>
        public bool Modif
        {
            get { return _Modif; }
            set { _Modif = value; }
        }
        private bool _Modif = false;

        private System.ComponentModel.IContainer components = null;

        #region Constructeur
        public BRemiseBanque()
        {
            InitializeComponent();
            // Must follow InitializeComponent, since init dereferences the column headers that it
            // creates.
            init();
        }

        public BRemiseBanque(IContainer container)
        {
            ///
            /// Required for Windows.Forms Class Composition Designer support
            ///
            container.Add(this);
            InitializeComponent();
            init();
        }
        #endregion

        #region Initialisations

        /// <summary>
        /// bMontant is formatted by PPrix, and bType, bBanque and bNom have ProcString so their
        /// cells are drawn through _Transform and _Transform2. Two lookup input controls, bank
        /// first and then member, both in creation mode, are registered before the edit events are
        /// hooked.
        /// </summary>
        private void init()
        {
            // on défini les procédure de formatage automatique 
            bMontant.procStyle = new ProcedureFormatage.PTransform(ProcedureFormatage.PPrix);
            bType.procStyle = new ProcedureFormatage.PTransform(_Transform);
            bType.FormatChamp = Listes.ColumnCasing.ProcString;
            bBanque.procStyle = new ProcedureFormatage.PTransform(_Transform2);
            bBanque.FormatChamp = Listes.ColumnCasing.ProcString;
            bNom.procStyle = new ProcedureFormatage.PTransform(_Transform2);
            bNom.FormatChamp = Listes.ColumnCasing.ProcString;
            Browse.AutoFormat.ForceFormat(bMagasin,
                                          Browse.FormatHeaderType.Magasin);
            // on ajoute les controlSaisie de l'AvTextbox
            AvTextBox.AvRechFile Rech;
            Rech = new AvTextBox.AvRechFile();
            Rech.TableToUse = AvTextBox.AvRechFile.table.Banque;
            Rech.ModeCreation = true;
            ControlSaisies.Add(new AvTextBox.AvRControlSaisie(Rech));

            Rech = new AvTextBox.AvRechFile();
            Rech.TableToUse = AvTextBox.AvRechFile.table.Membre;
            Rech.ModeCreation = true;
            ControlSaisies.Add(new AvTextBox.AvRControlSaisie(Rech));

            AppelLigneParLigne += new TAppelLigneParLigne(BRemiseBanque_AppelLigneParLigne);
            ValideChampSaisie += new PEdit(BRemiseBanque_ValideChampSaisie);
            EvColonneEdit += new PEdit(BRemiseBanque_EvColonneEdit);
            EvCheckBoxChange += new EventHandler<Listes.EventArgsCheckBox>(BRemiseBanque_EvCheckBoxChange);

            if (!Parametre.Params.DesignMode)
                bDate.CheckBox = true;
        }

        /// <summary>
        /// One event may carry several items; an unchecked date box marks the row NotEdit, a
        /// checked one clears it, and either way the row is flagged as modified.
        /// </summary>
        private void BRemiseBanque_EvCheckBoxChange(object sender, Listes.EventArgsCheckBox e)
        {
            // un item a changé d'état on met  jour les Items de la remise
            _Modif = true;
            DonneeBanque Row;
            foreach (Listes.BListViewItem Item in e.Items)
            {
                Row = GetChampDeReference(Item);
                // Cell 0 is the date column, which carries the checkbox.
                if (Item.data[0].Check == CheckState.Unchecked)
                {
                    Row.NotEdit = true;
                    Row.Modif = true;
                }
                else
                {
                    Row.NotEdit = false;
                    Row.Modif = true;
                }
            }
        }

        /// <summary>
        /// Allows editing the first-name cell only when the row has no member number ("" or "0"),
        /// so a client linked to a member keeps that member's first name; other columns are left as
        /// they are.
        /// </summary>
        private void BRemiseBanque_EvColonneEdit(object sender, Listes.EventArgsEdit e)
        {
            if (Columns[e.Colonne] == bPrenom)
            {
                // Index 1 of the name cell holds No_Membre, as placed there by AppelLigneParLigne.
                string No_Membre = (string)Items[e.Ligne].data[bNom.Index].Donnees[1];

                if (No_Membre == "" || No_Membre == "0") e.Valide = true;
                else e.Valide = false;
            }
        }

        /// <summary>
        /// For each editable column the entered value is trimmed and lowercased, compared with the
        /// row, and written only when it differs, so the Modif flags stay false when a cell is left
        /// unchanged.
        /// </summary>
        private void BRemiseBanque_ValideChampSaisie(object sender, Listes.EventArgsEdit e)
        {
            Listes.BColumnHeader Col = Columns[e.Colonne];
            DonneeBanque Row = GetChampDeReference(e.Ligne);
            Listes.ControlSaisie Srcsaisi = e.ControlSaisie;

            if (Col == bBanque)
            {
                // "0" and "" both mean no linked bank; normalizing both sides makes a row holding
                // "0" and a lookup returning "0" compare equal.
                if (Row.No_Banque == "0") Row.No_Banque = "";
                string NomBanque = ((string)((object[])Srcsaisi.Donnee)[0]).Trim().ToLower();

                string No_Banque = (string)((object[])Srcsaisi.Donnee)[1];
                if (No_Banque == "0") No_Banque = "";

                AvTextBox.AvRControlSaisie rcs = (AvTextBox.AvRControlSaisie)e.ControlSaisie;
                string Text = rcs.Text.Trim().ToLower();

                // A different number means a bank was picked in the lookup, so its name is taken.
                // With no number, the free text typed is compared instead: " Caisse " becomes
                // "caisse" and replaces NomBanque if that differs.
                if (Row.No_Banque != No_Banque)
                {
                    Row.No_Banque = No_Banque;
                    Row.NomBanque = NomBanque;
                    Row.Modif = true;
                    _Modif = true;
                }
                else if (No_Banque == "" && Row.NomBanque != Text)
                {
                    Row.No_Banque = "";
                    Row.NomBanque = Text;
                    Row.Modif = true;
                    _Modif = true;
                }
            }
            else if (Col == bNom)
            {
                // Same "0" to "" rule as for the bank number.
                if (Row.No_Membre == "0") Row.No_Membre = "";

                AvTextBox.AvRControlSaisie rcs = (AvTextBox.AvRControlSaisie)e.ControlSaisie;
                string No_Membre = (string)((object[])Srcsaisi.Donnee)[1];
                if (No_Membre == "0") No_Membre = "";
                string Text = rcs.Text.Trim().ToLower();

                if (Row.No_Membre != No_Membre)
                {
                    // The control's Donnees give the member's name at index 0 and first name at
                    // index 1.
                    object[] values = rcs.Donnees;

                    string nom = ((string)values[0]).Trim().ToLower();
                    string prenom = ((string)values[1]).Trim().ToLower();

                    
                    Row.No_Membre = No_Membre;
                    Row.Nom = nom;
                    Row.Prenom = prenom;
                    Row.Modif = true;
                    _Modif = true;
                    
                    // Puts the new first name straight into the first-name cell, then resets the
                    // control to the chosen member number and name.
                    Items[e.Ligne].data[bPrenom.Index].donnee = prenom;
                    rcs.FixeValeur(No_Membre, nom);

                }
                else if (No_Membre == "" && Row.Nom != Text)
                {
                    Row.No_Membre = "";
                    Row.Nom = Text;
                    Row.Modif = true;
                    _Modif = true;
                }
            }
            else if (Col == bPrenom)
            {
                // The first-name cell's Donnee is a plain string, not an array.
                string prenom = ((string)Srcsaisi.Donnee).Trim().ToLower();

                if (Row.Prenom != prenom)
                {
                    Row.Prenom = prenom;
                    Row.Modif = true;
                    _Modif = true;
                }
            }
            else if (Col == bNote)
            {
                string Note = ((string)Srcsaisi.Donnee).Trim().ToLower();

                if (Row.Note != Note)
                {
                    Row.Note = Note;
                    Row.Modif = true;
                    _Modif = true;
                }
            }
        }

        /// <summary>
        /// The cell indexes follow the column order set in InitializeComponent: 0 date, 1 store, 2
        /// type, 3 bank, 4 name, 5 first name, 6 amount, 7 note. Reordering columns requires
        /// changing these indexes and the ones read by the edit handlers.
        /// </summary>
        private void BRemiseBanque_AppelLigneParLigne(List<DonneeBanque> Liste, DonneeBanque DonneeDansListe, Listes.BListViewItem Ligne)
        {
            Ligne.data[0].donnee = DonneeDansListe.Date_Vte;
            
            if (DonneeDansListe.NotEdit)
                Ligne.data[0].Check = CheckState.Unchecked;
            else
                Ligne.data[0].Check = CheckState.Checked;
            
            Ligne.data[1].donnee = new object[]
            {
                DonneeDansListe.Code_magasin,
                DonneeDansListe.NomMagasin,
                DonneeDansListe.Ville,
                DonneeDansListe.NomSociete
            };

            // _Transform receives this pair as Reader[0] and Reader[1].
            Ligne.data[2].donnee = new object[]
            {
                DonneeDansListe.Type,
                DonneeDansListe.DateDif
            };
            
            // The bank number sits at index 1 so ValideChampSaisie can compare it with the lookup
            // result.
            Ligne.data[3].donnee = new object[]
            {
                DonneeDansListe.NomBanque,
                DonneeDansListe.No_Banque
            };

            Ligne.data[4].donnee = new object[]
            {
                DonneeDansListe.Nom,
                DonneeDansListe.No_Membre
            };

            Ligne.data[5].donnee = DonneeDansListe.Prenom;

            Ligne.data[6].donnee = new object[]
            {
                DonneeDansListe.Montant,
                DonneeDansListe.Symbole
            };

            Ligne.data[7].donnee = DonneeDansListe.Note;

            // on renseigne le TemplateRecord
            Ligne.data[Columns.Count].donnee = DonneeDansListe;
        }

        /// <summary>
        /// The enum value's description serves as the format string, and DateDif fills any {0}
        /// placeholder in it.
        /// </summary>
        private string _Transform(TemplateObjet.ParamsControl.IParamsValues UserParams, object[] Reader)
        {
            return string.Format(
                                   TemplateObjet.EnumDescription.ReturnDescription(Reader[0]),
                                   (DateTime)Reader[1]);
        }

        /// <summary>
        /// Bank names and client names are stored lowercase, and this shows them in capitals.
        /// </summary>
        private string _Transform2(TemplateObjet.ParamsControl.IParamsValues UserParams, object[] Reader)
        {
            return ((string)Reader[0]).ToUpper();
        }

        #endregion

        #region Code généré par le Concepteur de composants
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit Dispose, not from a
            // finalizer.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.bDate = new Listes.BColumnHeader();
            this.bBanque = new Listes.BColumnHeader();
            this.bNom = new Listes.BColumnHeader();
            this.bPrenom = new Listes.BColumnHeader();
            this.bMontant = new Listes.BColumnHeader();
            this.bType = new Listes.BColumnHeader();
            this.bNote = new Listes.BColumnHeader();
            this.bMagasin = new Listes.BColumnHeader();

            this.Columns.AddRange(new Listes.BColumnHeader[] {
            this.bDate,
            this.bMagasin,
            this.bType,
            this.bBanque,
            this.bNom,
            this.bPrenom,
            this.bMontant,
            this.bNote});

            // 
            // bDate
            // 
            this.bDate.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate.ColForeColor = System.Drawing.Color.Black;
            this.bDate.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bDate.FormatChamp = Listes.ColumnCasing.Date;
            this.bDate.IconPackImg = null;
            this.bDate.InfoToolTip = "Date de ventes";
            this.bDate.ListView = this;
            this.bDate.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bDate.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bDate.Text = "Dates";
            this.bDate.Width = 60;
            this.bDate.ImageIndex = 0;
            this.bDate.CheckBox = true;
            // 
            // bMagasin
            // 
            this.bMagasin.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.ColForeColor = System.Drawing.Color.Black;
            this.bMagasin.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMagasin.IconPackImg = null;
            this.bMagasin.ListView = this;
            this.bMagasin.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMagasin.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMagasin.Text = "Magasins";
            this.bMagasin.Width = 120;
            this.bMagasin.ImageIndex = 0;
            // 
            // bBanque
            // 
            this.bBanque.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bBanque.ColForeColor = System.Drawing.Color.Black;
            this.bBanque.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bBanque.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bBanque.IconPackImg = null;
            this.bBanque.ListView = this;
            this.bBanque.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bBanque.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bBanque.Text = "Banques";
            this.bBanque.Width = 120;
            this.bBanque.ColonneEdit = true;
            this.bBanque.TypeSaisie = 1;
            this.bBanque.FormatChamp = Listes.ColumnCasing.Lower;
            // 
            // bNom
            // 
            this.bNom.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNom.ColForeColor = System.Drawing.Color.Black;
            this.bNom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bNom.FormatChamp = Listes.ColumnCasing.Upper;
            this.bNom.IconPackImg = null;
            this.bNom.InfoToolTip = "Nom du client";
            this.bNom.ListView = this;
            this.bNom.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bNom.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNom.Text = "Nom";
            this.bNom.Width = 90;
            this.bNom.ColonneEdit = true;
            this.bNom.TypeSaisie = 2;
            // 
            // bPrenom
            // 
            this.bPrenom.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPrenom.ColForeColor = System.Drawing.Color.Black;
            this.bPrenom.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPrenom.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bPrenom.FormatChamp = Listes.ColumnCasing.StylePrenom;
            this.bPrenom.IconPackImg = null;
            this.bPrenom.InfoToolTip = "Prénom du client";
            this.bPrenom.ListView = this;
            this.bPrenom.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bPrenom.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bPrenom.Text = "Prénom";
            this.bPrenom.Width = 90;
            this.bPrenom.ColonneEdit = true;
            // 
            // bMontant
            // 
            this.bMontant.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMontant.ColForeColor = System.Drawing.Color.Black;
            this.bMontant.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMontant.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bMontant.FormatChamp = Listes.ColumnCasing.ProcNumeric;
            this.bMontant.IconPackImg = null;
            this.bMontant.InfoToolTip = "Montant du réglement";
            this.bMontant.ListView = this;
            this.bMontant.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bMontant.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bMontant.Text = "Montant";
            this.bMontant.Width = 60;
            // 
            // bType
            // 
            this.bType.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bType.ColForeColor = System.Drawing.Color.Black;
            this.bType.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bType.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bType.IconPackImg = null;
            this.bType.InfoToolTip = "Type de règlements";
            this.bType.ListView = this;
            this.bType.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bType.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bType.Text = "Type ";
            this.bType.Width = 60;
            // 
            // bNote
            // 
            this.bNote.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNote.ColForeColor = System.Drawing.Color.Black;
            this.bNote.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNote.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bNote.FormatChamp = Listes.ColumnCasing.Style;
            this.bNote.IconPackImg = null;
            this.bNote.ListView = this;
            this.bNote.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bNote.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bNote.Text = "Notes";
            this.bNote.Width = 120;
            this.bNote.ColonneEdit = true;
        }
    }
    #endregion
}
