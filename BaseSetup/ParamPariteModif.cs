/*
 * Edits one row of exchange rates. SetBrowseContext supplies the currency to preselect when a row
 * is created. ModificationMetier loads the business object by the current reference, or
 * CreationMetier makes an empty one, and that object is held in a field shared by every later
 * step. DataLoaded copies the object's rate, date and currency into the controls. PrepareData
 * copies them back, and CheckData turns business errors into markers on the controls. Changes to
 * the rate or the currency rebuild a sentence giving what one unit is worth, which is the inverse
 * of the rate.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using RepMetier;
using ObnoTor;
using MelnoBex;
using RepGestionSQL;
using LienSGBDM;
using TemplateRecord;
using LoadResources;
using Parametre;
using norteRo.Metier.BaseSetup;
using LienSGBDM.UIs;
using RepGestionBase;

namespace BaseSetup 
{
    /// <summary>
    /// Edit screen for one row of the "parites" table: a currency, its rate and the date the rate
    /// applies from.
    /// </summary>
    public class ParamPariteModif : RecordMetier 
    {
        /// <summary>
        /// Set only by ModificationMetier or CreationMetier. DataLoaded, PrepareData and CheckData
        /// use it without a null check, so one of those two must have run first.
        /// </summary>
        MetierMonnaiesParites _MetierMonnaiesParites = null;

        /// <summary>
        /// Currency to preselect when a new rate is created.
        /// </summary>
        public string monnaie = "";

        public ParamPariteModif()
        {
            InitializeComponent();
        }
         
        protected override string GetSQLTableName()
        {
            return "parites";
        }

        /// <summary>La monnaie de la liste des parités qui crée la parité (ParamParites)</summary>
        public override void SetBrowseContext(object Data)
        {
            // Convert.ToString turns a null context into an empty string, so monnaie is then left
            // empty.
            monnaie = Convert.ToString(Data);
        }

        //Protection Principale pour création
        protected override void OnOpeningCreation()
        {
            // This runs before the currency is preselected, so the example may not show the
            // currency name yet.
            RefreshPariteExample();

            // The currency text taken from SetBrowseContext becomes the search control's choice.
            avRechercheMonnaie.Choix = monnaie;
            avRechercheMonnaie.BaseModifier = "";

            base.OnOpeningCreation();
        }

        //Chargement
        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // Loads the record by the current reference, passed as a string.
            _MetierMonnaiesParites = MetierMonnaiesParites.LoadFromParite(
                new ContexteFrontEnd(LoadingTraitment),
                Convert.ToString(_Reference));

            return _MetierMonnaiesParites;
        }

        //Création
        protected override CMetier CreationMetier()
        {
            _MetierMonnaiesParites = new MetierMonnaiesParites();
            return _MetierMonnaiesParites;
        }

        //Optionnel mais mieux que rien - Permet de préparer son objet métier
        protected override void PrepareData()
        {
            // Base preparation runs first, then the rate, date and currency are copied from the
            // controls.
            base.PrepareData();

            // The date and rate are read from the controls as they stand when this runs.
            _MetierMonnaiesParites.SetPariteDateValidite(avDate1.Date);
            _MetierMonnaiesParites.SetPariteParite(vNumericUpDownParite.Value);

            // The currency is stored by its number (ChoixNo), not by its displayed text.
            // DataLoaded restores it the same way.
            _MetierMonnaiesParites.SetPariteNoMonnaies(avRechercheMonnaie.ChoixNo);
        }


        //Optionnel - Permet de personnaliser le titre
        protected override void DataLoaded(object LoadedData)
        {
            // The currency name is added to the group title, which the designer sets to "Parite".
            vGroupMain.Text = vGroupMain.Text + " " + _MetierMonnaiesParites.GetMonnaiesNom();
            vNumericUpDownParite.Value = _MetierMonnaiesParites.GetPariteParite();
            avDate1.Date = _MetierMonnaiesParites.GetPariteDateValidite();
            // Refreshed before the currency number is restored, so the example uses the currency
            // text showing at this point.
            RefreshPariteExample();
            // The currency is restored by number, which is the same value PrepareData writes back.
            avRechercheMonnaie.ChoixNo = _MetierMonnaiesParites.GetPariteNoMonnaies();
            avRechercheMonnaie.BaseModifier = "";
        }

        /// <summary>
        /// Builds the sentence under the fields from the currency search text and the inverse of
        /// the rate. The amount is formatted as currency with the shared culture.
        /// </summary>
        void RefreshPariteExample()
        {
            try
            {
                // The user's decimal setting is applied to the shared culture so that {1:C} rounds
                // to it. For example, with 2 decimals and a rate of 3, the example shows 0.33.
                LoadPack.CurrentCulture.NumberFormat.CurrencyDecimalDigits = CurrentUser.Params.Comportement.TailleDecimal;
                // The example shows the inverse of the rate: a rate of 4 gives 0.25.
                vExplainations1.Text =
                    LoadPack.StringLangFormat(
                    LoadPack.CurrentCulture,
                    "A partir de la date indiquée ci-dessus, 1 {0} vaudra {1:C}",
                    avRechercheMonnaie.Text,
                    1 / vNumericUpDownParite.Value);
            }
            catch
            {
                // A rate of 0 is the control's default and minimum, and it makes the division
                // throw. The example is then left blank.
                vExplainations1.Text = "";
            }
        }

        /// <summary>
        /// Returns the business check's result. Error codes other than the two handled below mark
        /// no control.
        /// </summary>
        protected override bool CheckData()
        {
            // Each error code from the business check marks the matching control.
            return _MetierMonnaiesParites.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e)
            {
                switch (e.Erreur)
                {
                    case (int)CMetier.CheckDataEventArgs.TypeOfError.NO_MONNAIE:

                        // A missing currency is flagged on the search control itself.
                        avRechercheMonnaie.CheckMustExist(true);

                        break;
                    case (int)CMetier.CheckDataEventArgs.TypeOfError.PARITE_NULLE:

                        new VCtrlHotSpot(vNumericUpDownParite, 150994946); //La parité doit être non nulle

                        break;
                }
            });
        }

        #region Optionnel
        //Permet de personnaliser le titre de la fenetre
        //Si non surchargé, On met le nom de la table
        protected override string GetTitleOnCreate() { return LoadPack.Translate("Création d'une parité"); }
        protected override string GetTitleOnUpdate() { return LoadPack.Translate("Modification d'une parité"); }
        #endregion

        /// <summary>
        /// These three handlers are wired in InitializeComponent. Each one keeps the example line
        /// in step with the rate or the currency.
        /// </summary>
        private void vNumericUpDownParite_ValueChanged(object sender, EventArgs e)
        {
            RefreshPariteExample();
        }

        private void avRechercheMonnaie_AvValidated(object sender, EventArgs e)
        {
            RefreshPariteExample();
        }

        private void avRechercheMonnaie_DataChanged(object sender, EventArgs e)
        {
            RefreshPariteExample();
        }

        #region Component Designer generated code

        /// <summary>
        /// Lays out the form's controls and wires the three change handlers. The currency search
        /// queries the monnaies table by no_monnaies and lists nom and symbole. The rate spinner is
        /// bound to the parite column and runs from 0 to 100 in steps of 1. The form also holds the
        /// date field and the example text.
        /// </summary>
        private void InitializeComponent()
        {
            this.vGroupMain = new MelnoBex.VGroupBox();
            this.avDate1 = new ObnoTor.AvDate();
            this.avRechercheMonnaie = new AvTextBox.AvRechFile();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
            this.vLabelMonnaie = new MelnoBex.VLabel();
            this.vNumericUpDownParite = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabelParite = new MelnoBex.VLabel();
            this.vLabelDateValidite = new MelnoBex.VLabel();
            this.vExplainations1 = new MelnoBex.Templates.VExplainations();
            this.vGroupMain.SuspendLayout();
            this.SuspendLayout();
            this.TableSchema.Table = "parites";
            // 
            // vGroupMain
            // 
            this.vGroupMain.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupMain.Controls.Add(this.vExplainations1);
            this.vGroupMain.Controls.Add(this.avDate1);
            this.vGroupMain.Controls.Add(this.avRechercheMonnaie);
            this.vGroupMain.Controls.Add(this.vLabelMonnaie);
            this.vGroupMain.Controls.Add(this.vNumericUpDownParite);
            this.vGroupMain.Controls.Add(this.vLabelParite);
            this.vGroupMain.Controls.Add(this.vLabelDateValidite);
            this.vGroupMain.Location = new System.Drawing.Point(0, 0);
            this.vGroupMain.Name = "vGroupMain";
            this.vGroupMain.Size = new System.Drawing.Size(245, 156);
            this.vGroupMain.TabIndex = 0;
            this.vGroupMain.TabStop = false;
            this.vGroupMain.Text = "Parite";
            // 
            // avDate1
            // 
            this.avDate1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.avDate1.BackColor = System.Drawing.SystemColors.Control;
            this.avDate1.DateMin = null;
            this.avDate1.Location = new System.Drawing.Point(81, 75);
            this.avDate1.Name = "avDate1";
            this.avDate1.Size = new System.Drawing.Size(156, 21);
            this.avDate1.TabIndex = 5;
            // 
            // avRechercheMonnaie
            // 
            this.avRechercheMonnaie.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.avRechercheMonnaie.BackColor = System.Drawing.SystemColors.Control;
            this.avRechercheMonnaie.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeader1,
            this.browseColumnHeader2});
            this.avRechercheMonnaie.FormSize = new System.Drawing.Size(300, 250);
            this.avRechercheMonnaie.IgnoreRef = "";
            this.avRechercheMonnaie.Location = new System.Drawing.Point(81, 19);
            this.avRechercheMonnaie.Name = "avRechercheMonnaie";
            this.avRechercheMonnaie.Size = new System.Drawing.Size(156, 21);
            this.avRechercheMonnaie.SqlAddColSelect = "nom, symbole";
            this.avRechercheMonnaie.SqlAddTable = "monnaies";
            this.avRechercheMonnaie.SqlChampDeReference = "no_monnaies";
            this.avRechercheMonnaie.TabIndex = 1;
            this.avRechercheMonnaie.TableToUse = AvTextBox.AvRechFile.table.Monnaie;
            this.avRechercheMonnaie.Titre = "Monnaies";
            this.avRechercheMonnaie.AvValidated += new System.EventHandler(this.avRechercheMonnaie_AvValidated);
            this.avRechercheMonnaie.DataChanged += new System.EventHandler(this.avRechercheMonnaie_DataChanged);
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.ChampSQL = "nom";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.PosIndex = -1;
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader1.Text = "Nom";
            this.browseColumnHeader1.Width = 120;
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.ChampSQL = "symbole";
            this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.PosIndex = -1;
            this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F);
            this.browseColumnHeader2.Text = "Symbole";
            this.browseColumnHeader2.Width = 70;
            // 
            // vLabelMonnaie
            // 
            this.vLabelMonnaie.AutoSize = true;
            this.vLabelMonnaie.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelMonnaie.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelMonnaie.Location = new System.Drawing.Point(6, 24);
            this.vLabelMonnaie.Name = "vLabelMonnaie";
            this.vLabelMonnaie.Size = new System.Drawing.Size(48, 13);
            this.vLabelMonnaie.TabIndex = 0;
            this.vLabelMonnaie.Text = "&Monnaie";
            this.vLabelMonnaie.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vNumericUpDownParite
            // 
            this.vNumericUpDownParite.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vNumericUpDownParite.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownParite.Champs = "parite";
            this.vNumericUpDownParite.FileSchema = TableSchema;
            this.vNumericUpDownParite.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownParite.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vNumericUpDownParite.Location = new System.Drawing.Point(81, 49);
            this.vNumericUpDownParite.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.vNumericUpDownParite.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNumericUpDownParite.Name = "vNumericUpDownParite";
            this.vNumericUpDownParite.SelectionLength = 0;
            this.vNumericUpDownParite.SelectionStart = 0;
            this.vNumericUpDownParite.Size = new System.Drawing.Size(156, 20);
            this.vNumericUpDownParite.TabIndex = 3;
            this.vNumericUpDownParite.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNumericUpDownParite.ValueDouble = 0D;
            this.vNumericUpDownParite.ValueInt = 0;
            this.vNumericUpDownParite.ValueChanged += new System.EventHandler(this.vNumericUpDownParite_ValueChanged);
            // 
            // vLabelParite
            // 
            this.vLabelParite.AutoSize = true;
            this.vLabelParite.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelParite.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelParite.Location = new System.Drawing.Point(6, 53);
            this.vLabelParite.Name = "vLabelParite";
            this.vLabelParite.Size = new System.Drawing.Size(34, 13);
            this.vLabelParite.TabIndex = 2;
            this.vLabelParite.Text = "&Parité";
            this.vLabelParite.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelDateValidite
            // 
            this.vLabelDateValidite.AutoSize = true;
            this.vLabelDateValidite.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDateValidite.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDateValidite.Location = new System.Drawing.Point(6, 80);
            this.vLabelDateValidite.Name = "vLabelDateValidite";
            this.vLabelDateValidite.Size = new System.Drawing.Size(55, 13);
            this.vLabelDateValidite.TabIndex = 4;
            this.vLabelDateValidite.Text = "&A partir de";
            this.vLabelDateValidite.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vExplainations1
            // 
            this.vExplainations1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vExplainations1.BackColor = System.Drawing.SystemColors.Control;
            this.vExplainations1.ColorFix = true;
            this.vExplainations1.ForeColor = System.Drawing.SystemColors.Highlight;
            this.vExplainations1.Image = null;
            this.vExplainations1.ImageAlign = System.Drawing.ContentAlignment.TopLeft;
            this.vExplainations1.Location = new System.Drawing.Point(6, 110);
            this.vExplainations1.Name = "vExplainations1";
            this.vExplainations1.Size = new System.Drawing.Size(233, 43);
            this.vExplainations1.TabIndex = 6;
            this.vExplainations1.Text = "A partir de la date indiquée ci-dessus, 1 X vaudra Y";
            this.vExplainations1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // ParamPariteModif
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.Controls.Add(this.vGroupMain);
            this.Name = "ParamPariteModif";
            this.Size = new System.Drawing.Size(300, 158);
            this.vGroupMain.ResumeLayout(false);
            this.vGroupMain.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private MelnoBex.VGroupBox vGroupMain;
        private LienSGBDM.UIs.SchemaNumericUpDown vNumericUpDownParite;
        private MelnoBex.VLabel vLabelParite;
        private MelnoBex.VLabel vLabelDateValidite;
        private MelnoBex.VLabel vLabelMonnaie;
        private AvTextBox.AvRechFile avRechercheMonnaie;
        private ObnoTor.AvDate avDate1;
        private Browse.BrowseColumnHeader browseColumnHeader1;
        private Browse.BrowseColumnHeader browseColumnHeader2;
        private MelnoBex.Templates.VExplainations vExplainations1;

    }
}
