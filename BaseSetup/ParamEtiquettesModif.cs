/*
 * Edits one record of the SQL table "etiquette": its name, reduction, start-of-printing and offset
 * values, plus up to three label designs stored as the Normal, Solde and Solde2 formats. The
 * RecordMetier overrides share one MetierEtiquettes object, built by CreationMetier or
 * ModificationMetier, which DataLoaded copies to the controls and CheckData and PrepareData
 * validate and fill back. PrepareEtiquette decides, from the label type, how many design buttons
 * are shown and which plate type each one opens. Each button opens an EtiquetteDesigner preloaded
 * with a stored format, and its ApresParentReactive handler writes the edited format back only on
 * an OK result.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using TemplateRecord;
using MelnoBex;
using ObnoTor;
using RepMetier;
using RepGestionSQL;
using LienSGBDM.UIs;
using LoadResources;
using static EditionsSpec.Etiquettes.PlancheEtiquettes;
using DalvaFen;
using LienSGBDM;
using RepGestionBase;
using norteRo.Metier.BaseSetup;

namespace BaseSetup
{
    /// <summary>
    /// Modif des format des etiquettes
    /// </summary>
    /// <seealso cref="TemplateRecord.RecordMetier"/>
    public class ParamEtiquettesModif : TemplateRecord.RecordMetier
    {
        #region Propriétés --------------------------------------------------

        /// <summary>
        /// Business object shared by every override and click handler; it is null until
        /// CreationMetier or ModificationMetier runs, and none of the users check for null.
        /// </summary>
        private MetierEtiquettes _MetierEtiquettes = null;
        /// <summary>
        /// Label type currently shown; set by the constructor and by PrepareEtiquette, and copied
        /// into the business object by PrepareData.
        /// </summary>
        private TypeEtiquette _EtiquetteType;
        /// <summary>
        /// Plate types chosen by PrepareEtiquette and handed to the designer by buttons 1, 2 and 3
        /// respectively.
        /// </summary>
        private TypePlanche _PlancheTypeButton1;
        private TypePlanche _PlancheTypeButton2;
        private TypePlanche _PlancheTypeButton3;

        #endregion

        #region Constructeur et callbacks -----------------------------------

        /// <summary>
        /// Crée une nouvelle instance de la classe
        /// </summary>
        public ParamEtiquettesModif()
            : this(TypeEtiquette.Client)
        { }

        /// <summary>
        /// Crée une nouvelle instance de la classe en spécifiant le type d'étiquette à modifier ou à créer
        /// </summary>
        /// <param name="EtiquetteType">permet de spécifier le type d'étiquette à modifier ou à créer</param>
        public ParamEtiquettesModif(TypeEtiquette EtiquetteType)
        {
            // Must run first, since PrepareEtiquette reads and changes the buttons created here.
            InitializeComponent();
            _EtiquetteType = EtiquetteType;
            PrepareEtiquette(EtiquetteType);
        }

        #endregion Constructeur et callbacks

        #region Méthodes surchargées ----------------------------------------

        #region TemplateRecord.RecordMetier

        /// <summary>
        /// Retourne le nom de la table SQL affecté à la fiche
        /// </summary>
        protected override string GetSQLTableName()
        {
            // The schema-bound controls name their columns of this table through Champs:
            // "libelle", "reduction", "debut_edition" and "decalage".
            return "etiquette";
        }


        /// <summary>
        /// Affiche les etiquettes en fonction du type d'étiquette
        /// </summary>
        protected void PrepareEtiquette(TypeEtiquette typeEtiquette)
        {
            try
            {
                // Paired with ResumeLayout in the finally block, so layout resumes even if the
                // attribute lookup or a translation throws.
                SuspendLayout();

                _EtiquetteType = typeEtiquette;

                // All three are hidden first so that switching to a type with fewer names leaves
                // no button from the previous type visible.
                buttonEtq1.Visible = false;
                buttonEtq3.Visible = false;
                buttonEtq2.Visible = false;

                // The number of names in EtiqNames sets how many buttons show; with two names,
                // buttons 1 and 2 become visible with translated captions and button 3 stays
                // hidden.
                EtiquetteTypeAttribute Attrib = EtiquetteTypeAttribute.ReturnAttribute(_EtiquetteType);

                // bouton n°1
                if (Attrib.EtiqNames.Length > 0)
                {
                    buttonEtq1.Visible = true;
                    buttonEtq1.Text = LoadPack.Translate(Attrib.EtiqNames[0]);
                }

                // bouton n°2
                if (Attrib.EtiqNames.Length > 1)
                {
                    buttonEtq2.Visible = true;
                    buttonEtq2.Text = LoadPack.Translate(Attrib.EtiqNames[1]);
                }

                // bouton n°3
                if (Attrib.EtiqNames.Length > 2)
                {
                    buttonEtq3.Visible = true;
                    buttonEtq3.Text = LoadPack.Translate(Attrib.EtiqNames[2]);
                }

                // Definition des formats des différentes Etiquettes
                switch (typeEtiquette)
                {
                    // Client: all three buttons open a Client plate.
                    case TypeEtiquette.Client:
                        _PlancheTypeButton1 = TypePlanche.Client;
                        _PlancheTypeButton2 = TypePlanche.Client;
                        _PlancheTypeButton3 = TypePlanche.Client;
                        break;
                    // Article: buttons 1 and 2 open an Article plate and button 3 opens a Solde
                    // plate.
                    case TypeEtiquette.Article:
                        _PlancheTypeButton1 = TypePlanche.Article;
                        _PlancheTypeButton2 = TypePlanche.Article;
                        _PlancheTypeButton3 = TypePlanche.Solde;
                        break;
                    // For any other type the three plate fields keep whatever they held before,
                    // their default value on the first call.
                    default:
                        break;
                }
            }
            finally
            {
                // Runs on success and on exception alike.
                ResumeLayout();
            }
        }

        /// <summary>
        /// Surcharge à effectuer pour implementer la mise à jour de l'objet metier à afficher.
        /// </summary>
        /// <param name="LoadingTraitment">Arguments d'accès à la base de données</param>
        /// <returns>L'objet metier à afficher</returns>
        protected override CMetier ModificationMetier(SQLDirectReader LoadingTraitment)
        {
            // The record key is converted to a string and the reader is wrapped in a
            // ContexteFrontEnd before loading; the result is kept in the shared field and also
            // returned to the base class.
            _MetierEtiquettes = MetierEtiquettes.LoadFromEtiquettes(
                new ContexteFrontEnd(LoadingTraitment), Convert.ToString(this._Reference));

            return _MetierEtiquettes;
        }


        /// <summary>
        /// Surcharge à effectuer pour implementer la création de l'objet metier à afficher.
        /// </summary>
        /// <returns>L'objet metier à afficher</returns>
        protected override CMetier CreationMetier()
        {
            // A new empty business object becomes the shared instance for the rest of the form's
            // life.
            _MetierEtiquettes = new MetierEtiquettes();
            return _MetierEtiquettes;
        }


        /// <summary>
        /// Surcharge à effectuer pour implementer le transfert des données de l'écran vers l'objet métier.
        /// </summary>
        protected override void PrepareData()
        {
            // Base transfer runs first, then the label values below are written onto the business
            // object.
            base.PrepareData();
            _MetierEtiquettes.SetEtiquettesLibelle(vTextBoxLibelle.Text);
            // The numeric controls hold decimals while the business setters take doubles, hence
            // each conversion.
            _MetierEtiquettes.SetEtiquettesReduction(Convert.ToDouble(vNumericUpDownReduc.Value));
            _MetierEtiquettes.SetEtiquettesDebutEdition(Convert.ToDouble(vNumericUpDownDebEdition.Value));
            _MetierEtiquettes.SetEtiquettesDecalage(Convert.ToDouble(vNumericUpDownDecalage.Value));
            // Writes back the current type, so a new record saves the type given to the
            // constructor and a loaded one keeps the type read in DataLoaded.
            _MetierEtiquettes.SetEtiquettesTypeEtiquette(_EtiquetteType);
        }


        /// <summary>
        /// Surcharge à effectuer pour implementer le transfert des données de l'objet métier à afficher vers l'écran .
        /// </summary>
        /// <param name="LoadedData">Données non utilisées</param>
        protected override void DataLoaded(object LoadedData)
        {
            // Appends the label name to whatever text the group box currently shows.
            vGroupMain.Text = vGroupMain.Text + " " + _MetierEtiquettes.GetEtiquettesLibelle();
            vTextBoxLibelle.Text = _MetierEtiquettes.GetEtiquettesLibelle();
            vNumericUpDownReduc.Value = Convert.ToDecimal(_MetierEtiquettes.GetEtiquettesReduction());
            vNumericUpDownDebEdition.Value = Convert.ToDecimal(_MetierEtiquettes.GetEtiquettesDebutEdition());
            vNumericUpDownDecalage.Value = Convert.ToDecimal(_MetierEtiquettes.GetEtiquettesDecalage());

            // Rebuilds the buttons and plate types from the stored type, so the record's own type,
            // not the constructor argument, decides what is shown.
            PrepareEtiquette(_MetierEtiquettes.GetEtiquettesTypeEtiquette());
        }


        /// <summary>
        /// Surcharge à effectuer pour implementer le contrôle de validité de saisie avant sauvegarde
        /// </summary>
        /// <returns>True si les données sont valides</returns>
        protected override bool CheckData()
        {
            // Validation is left to the business object; this callback only reacts on screen to
            // each reported error code, and the business result is returned unchanged.
            return _MetierEtiquettes.CheckData(delegate(object sender, CMetier.CheckDataEventArgs e)
            {
                switch (e.Erreur)
                {
                    case 1:
                        // Error code 1 puts a hot spot on the name text box; the object is only
                        // constructed, not stored, and other codes show nothing.
                        VCtrlHotSpot HotSpotLibelle = new VCtrlHotSpot(vTextBoxLibelle, 150994945);
                        break;
                    default:
                        break;
                }
            });
        }


        /// <summary>
        /// Surcharge à effectuer pour implementer le texte du Form lors d'une création de nouvel enregistrement
        /// </summary>
        protected override string GetTitleOnCreate()
        {
            return LoadResources.LoadPack.Translate("Création d'une étiquette");
        }


        /// <summary>
        /// Surcharge à effectuer pour implementer le texte du Form lors d'une modification d'un enregistrement existant
        /// </summary>
        protected override string GetTitleOnUpdate()
        {
            return LoadResources.LoadPack.Translate("Mise à jour d'une étiquette");
        }

        #endregion TemplateRecord.RecordMetier

        #endregion

        #region Méthodes privées --------------------------------------------

        /// <summary>
        /// Click pour afficher le second designer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonEtq2_Click(object sender, EventArgs e)
        {
            Etiquettes.EtiquetteDesigner etiq_designer = new Etiquettes.EtiquetteDesigner(_PlancheTypeButton2);
            // When Solde has no fields yet the designer starts from the Normal format; its OK
            // handler writes into Solde, so Normal itself is not changed.
            if (_MetierEtiquettes.GetEtiquettes().Solde.Fields.Length == 0)
                etiq_designer.LoadFormat(_MetierEtiquettes.GetEtiquettes().Normal);
            else
                etiq_designer.LoadFormat(_MetierEtiquettes.GetEtiquettes().Solde);
            // Each click creates a new designer, and the handler is attached to that instance
            // only.
            etiq_designer.ApresParentReactive += new EventHandler(etiq_designer_ApresParentReactive);
            etiq_designer.ShowOwned(FindForm());
        }


        /// <summary>
        /// Reception du dialogresul de l'etiquettedesigner
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void etiq_designer_ApresParentReactive(object sender, EventArgs e)
        {
            // Sender is the designer that raised the event; it is cast to Form to read the result,
            // and any result other than OK leaves the stored format unchanged.
            if (((System.Windows.Forms.Form)sender).DialogResult == DialogResult.OK)
            {
                // Replaces the Solde format with the edited one.
                _MetierEtiquettes.GetEtiquettes().Solde = ((Etiquettes.EtiquetteDesigner)sender).FormatEtiquette;
            }
        }


        /// <summary>
        /// Click pour afficher le premier designer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonEtq1_Click(object sender, EventArgs e)
        {
            Etiquettes.EtiquetteDesigner etiq_designer = new Etiquettes.EtiquetteDesigner(_PlancheTypeButton1);
            // Button 1 always starts from Normal and, through its handler, writes back to Normal.
            etiq_designer.LoadFormat(_MetierEtiquettes.GetEtiquettes().Normal);
            etiq_designer.ApresParentReactive += new EventHandler(etiq_designer_ApresParentReactive_normal);
            etiq_designer.ShowOwned(FindForm());
        }

        /// <summary>
        /// Réception du dialogresul de l'étiquettedesigner
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void etiq_designer_ApresParentReactive_normal(object sender, EventArgs e)
        {
            if (((System.Windows.Forms.Form)sender).DialogResult == DialogResult.OK)
            {
                // Replaces the Normal format with the edited one.
                _MetierEtiquettes.GetEtiquettes().Normal = ((Etiquettes.EtiquetteDesigner)sender).FormatEtiquette;
            }
        }

        /// <summary>
        /// Click pour afficher le troisième designer
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonEtq3_Click(object sender, EventArgs e)
        {
            Etiquettes.EtiquetteDesigner etiq_designer = new Etiquettes.EtiquetteDesigner(_PlancheTypeButton3);
            // Falls back in order Solde2, Solde, Normal, using the first with fields; for example
            // an empty Solde2 with a filled Solde starts from Solde.
            if (_MetierEtiquettes.GetEtiquettes().Solde2.Fields.Length == 0)
            {
                if (_MetierEtiquettes.GetEtiquettes().Solde.Fields.Length == 0)
                    etiq_designer.LoadFormat(_MetierEtiquettes.GetEtiquettes().Normal);
                else
                    etiq_designer.LoadFormat(_MetierEtiquettes.GetEtiquettes().Solde);
            }
            else
                etiq_designer.LoadFormat(_MetierEtiquettes.GetEtiquettes().Solde2);
            // The edited result is stored in Solde2 whichever format was loaded.
            etiq_designer.ApresParentReactive += new EventHandler(etiq_designer_ApresParentReactive_2mSolde);
            etiq_designer.ShowOwned(FindForm());
        }

        /// <summary>
        /// Réception de la dialogresul de l'étiquettedesigner 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void etiq_designer_ApresParentReactive_2mSolde(object sender, EventArgs e)
        {
            if (((System.Windows.Forms.Form)sender).DialogResult == DialogResult.OK)
            {
                _MetierEtiquettes.GetEtiquettes().Solde2 = ((Etiquettes.EtiquetteDesigner)sender).FormatEtiquette;
            }
        }

        /// <summary>
        /// Click sur le bouton étiquette client
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void vButtonClient_Click(object sender, EventArgs e)
        {
            Etiquettes.EtiquetteDesigner etiq_designer = new Etiquettes.EtiquetteDesigner(TypePlanche.Article);
            etiq_designer.LoadFormat(_MetierEtiquettes.GetEtiquettes().Normal);
            etiq_designer.ApresParentReactive += new EventHandler(etiq_designer_ApresParentReactive_normal);
            etiq_designer.ShowOwned(FindForm());
        }

        #endregion

        #region Code généré par le Concepteur Windows Form ---------------------- (A ne pas modifier)

        /// <summary>
        /// Libère les ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Releases the component container only when disposing and when it exists, then lets
            // the base class release its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vGroupMain = new MelnoBex.VGroupBox();
            this.vNumericUpDownDebEdition = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vNumericUpDownReduc = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vTextBoxLibelle = new LienSGBDM.UIs.SchemaTextBox();
            this.vLabelLibelle = new MelnoBex.VLabel();
            this.vLabelReduc = new MelnoBex.VLabel();
            this.vLabelDebEdition = new MelnoBex.VLabel();
            this.vNumericUpDownDecalage = new LienSGBDM.UIs.SchemaNumericUpDown();
            this.vLabelDecalage = new MelnoBex.VLabel();
            this.buttonEtq2 = new MelnoBex.VButton();
            this.buttonEtq1 = new MelnoBex.VButton();
            this.buttonEtq3 = new MelnoBex.VButton();
            this.vGroupBox1 = new MelnoBex.VGroupBox();
            this.vGroupMain.SuspendLayout();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupMain
            // 
            this.vGroupMain.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupMain.Controls.Add(this.vNumericUpDownDebEdition);
            this.vGroupMain.Controls.Add(this.vNumericUpDownReduc);
            this.vGroupMain.Controls.Add(this.vTextBoxLibelle);
            this.vGroupMain.Controls.Add(this.vLabelLibelle);
            this.vGroupMain.Controls.Add(this.vLabelReduc);
            this.vGroupMain.Controls.Add(this.vLabelDebEdition);
            this.vGroupMain.Controls.Add(this.vNumericUpDownDecalage);
            this.vGroupMain.Controls.Add(this.vLabelDecalage);
            this.vGroupMain.Location = new System.Drawing.Point(0, 0);
            this.vGroupMain.Name = "vGroupMain";
            this.vGroupMain.Size = new System.Drawing.Size(280, 125);
            this.vGroupMain.TabIndex = 0;
            this.vGroupMain.TabStop = false;
            this.vGroupMain.Text = "Etiquette";
            // 
            // vNumericUpDownDebEdition
            // 
            this.vNumericUpDownDebEdition.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vNumericUpDownDebEdition.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownDebEdition.Champs = "debut_edition";
            this.vNumericUpDownDebEdition.DecimalPlaces = 4;
            this.vNumericUpDownDebEdition.FileSchema = this.TableSchema;
            this.vNumericUpDownDebEdition.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownDebEdition.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vNumericUpDownDebEdition.Location = new System.Drawing.Point(110, 71);
            this.vNumericUpDownDebEdition.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.vNumericUpDownDebEdition.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNumericUpDownDebEdition.Name = "vNumericUpDownDebEdition";
            this.vNumericUpDownDebEdition.SelectionLength = 0;
            this.vNumericUpDownDebEdition.SelectionStart = 0;
            this.vNumericUpDownDebEdition.Size = new System.Drawing.Size(164, 21);
            this.vNumericUpDownDebEdition.TabIndex = 5;
            this.vNumericUpDownDebEdition.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNumericUpDownDebEdition.ValueDouble = 0;
            this.vNumericUpDownDebEdition.ValueInt = 0;
            // 
            // vNumericUpDownReduc
            // 
            this.vNumericUpDownReduc.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vNumericUpDownReduc.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownReduc.Champs = "reduction";
            this.vNumericUpDownReduc.DecimalPlaces = 4;
            this.vNumericUpDownReduc.FileSchema = this.TableSchema;
            this.vNumericUpDownReduc.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownReduc.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vNumericUpDownReduc.Location = new System.Drawing.Point(110, 44);
            this.vNumericUpDownReduc.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.vNumericUpDownReduc.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNumericUpDownReduc.Name = "vNumericUpDownReduc";
            this.vNumericUpDownReduc.SelectionLength = 0;
            this.vNumericUpDownReduc.SelectionStart = 0;
            this.vNumericUpDownReduc.Size = new System.Drawing.Size(164, 21);
            this.vNumericUpDownReduc.TabIndex = 3;
            this.vNumericUpDownReduc.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNumericUpDownReduc.ValueDouble = 0;
            this.vNumericUpDownReduc.ValueInt = 0;
            // 
            // vTextBoxLibelle
            // 
            this.vTextBoxLibelle.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vTextBoxLibelle.Champs = "libelle";
            this.vTextBoxLibelle.FileSchema = this.TableSchema;
            this.vTextBoxLibelle.ForceColor = false;
            this.vTextBoxLibelle.Location = new System.Drawing.Point(110, 19);
            this.vTextBoxLibelle.Name = "vTextBoxLibelle";
            this.vTextBoxLibelle.Size = new System.Drawing.Size(164, 20);
            this.vTextBoxLibelle.TabIndex = 1;
            // 
            // vLabelLibelle
            // 
            this.vLabelLibelle.AutoSize = true;
            this.vLabelLibelle.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelLibelle.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelLibelle.Location = new System.Drawing.Point(6, 22);
            this.vLabelLibelle.Name = "vLabelLibelle";
            this.vLabelLibelle.Size = new System.Drawing.Size(37, 13);
            this.vLabelLibelle.TabIndex = 0;
            this.vLabelLibelle.Text = "&Libellé";
            this.vLabelLibelle.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelReduc
            // 
            this.vLabelReduc.AutoSize = true;
            this.vLabelReduc.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelReduc.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelReduc.Location = new System.Drawing.Point(6, 49);
            this.vLabelReduc.Name = "vLabelReduc";
            this.vLabelReduc.Size = new System.Drawing.Size(77, 13);
            this.vLabelReduc.TabIndex = 2;
            this.vLabelReduc.Text = "% de &réduction";
            this.vLabelReduc.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vLabelDebEdition
            // 
            this.vLabelDebEdition.AutoSize = true;
            this.vLabelDebEdition.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDebEdition.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDebEdition.Location = new System.Drawing.Point(6, 74);
            this.vLabelDebEdition.Name = "vLabelDebEdition";
            this.vLabelDebEdition.Size = new System.Drawing.Size(89, 13);
            this.vLabelDebEdition.TabIndex = 4;
            this.vLabelDebEdition.Text = "&Début de l\'édition";
            this.vLabelDebEdition.TextAlign = System.Drawing.ContentAlignment.BottomLeft;
            // 
            // vNumericUpDownDecalage
            // 
            this.vNumericUpDownDecalage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vNumericUpDownDecalage.BackColor = System.Drawing.SystemColors.Window;
            this.vNumericUpDownDecalage.Champs = "decalage";
            this.vNumericUpDownDecalage.FileSchema = this.TableSchema;
            this.vNumericUpDownDecalage.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vNumericUpDownDecalage.Increment = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.vNumericUpDownDecalage.Location = new System.Drawing.Point(110, 97);
            this.vNumericUpDownDecalage.Maximum = new decimal(new int[] {
            100,
            0,
            0,
            0});
            this.vNumericUpDownDecalage.Minimum = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNumericUpDownDecalage.Name = "vNumericUpDownDecalage";
            this.vNumericUpDownDecalage.SelectionLength = 0;
            this.vNumericUpDownDecalage.SelectionStart = 0;
            this.vNumericUpDownDecalage.Size = new System.Drawing.Size(164, 20);
            this.vNumericUpDownDecalage.TabIndex = 7;
            this.vNumericUpDownDecalage.Value = new decimal(new int[] {
            0,
            0,
            0,
            0});
            this.vNumericUpDownDecalage.ValueDouble = 0;
            this.vNumericUpDownDecalage.ValueInt = 0;
            // 
            // vLabelDecalage
            // 
            this.vLabelDecalage.AutoSize = true;
            this.vLabelDecalage.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelDecalage.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelDecalage.Location = new System.Drawing.Point(6, 100);
            this.vLabelDecalage.Name = "vLabelDecalage";
            this.vLabelDecalage.Size = new System.Drawing.Size(53, 13);
            this.vLabelDecalage.TabIndex = 6;
            this.vLabelDecalage.Text = "Dé&calage";
            // 
            // buttonEtq2
            // 
            this.buttonEtq2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEtq2.IconSize = 32;
            this.buttonEtq2.ImageFromIconPack = null;
            this.buttonEtq2.Location = new System.Drawing.Point(106, 19);
            this.buttonEtq2.MultiLineLabel = true;
            this.buttonEtq2.Name = "buttonEtq2";
            this.buttonEtq2.Size = new System.Drawing.Size(83, 23);
            this.buttonEtq2.TabIndex = 1;
            this.buttonEtq2.Text = "&Solde";
            this.vToolTip.SetToolTip(this.buttonEtq2, "Accède au module de configuration de l\'étiquette");
            this.buttonEtq2.UseVisualStyleBackColor = true;
            this.buttonEtq2.Click += new System.EventHandler(this.buttonEtq2_Click);
            // 
            // buttonEtq1
            // 
            this.buttonEtq1.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.buttonEtq1.IconSize = 32;
            this.buttonEtq1.ImageFromIconPack = null;
            this.buttonEtq1.Location = new System.Drawing.Point(9, 19);
            this.buttonEtq1.MultiLineLabel = true;
            this.buttonEtq1.Name = "buttonEtq1";
            this.buttonEtq1.Size = new System.Drawing.Size(95, 23);
            this.buttonEtq1.TabIndex = 0;
            this.buttonEtq1.Text = "&Normal";
            this.vToolTip.SetToolTip(this.buttonEtq1, "Accède au module de configuration de l\'étiquette");
            this.buttonEtq1.UseVisualStyleBackColor = true;
            this.buttonEtq1.Click += new System.EventHandler(this.buttonEtq1_Click);
            // 
            // buttonEtq3
            // 
            this.buttonEtq3.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonEtq3.IconSize = 32;
            this.buttonEtq3.ImageFromIconPack = null;
            this.buttonEtq3.Location = new System.Drawing.Point(191, 19);
            this.buttonEtq3.MultiLineLabel = true;
            this.buttonEtq3.Name = "buttonEtq3";
            this.buttonEtq3.Size = new System.Drawing.Size(83, 23);
            this.buttonEtq3.TabIndex = 2;
            this.buttonEtq3.Text = "2ème s&olde";
            this.vToolTip.SetToolTip(this.buttonEtq3, "Accède au module de configuration de l\'étiquette");
            this.buttonEtq3.UseVisualStyleBackColor = true;
            this.buttonEtq3.Click += new System.EventHandler(this.buttonEtq3_Click);
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.buttonEtq3);
            this.vGroupBox1.Controls.Add(this.buttonEtq2);
            this.vGroupBox1.Controls.Add(this.buttonEtq1);
            this.vGroupBox1.Location = new System.Drawing.Point(0, 131);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(280, 48);
            this.vGroupBox1.TabIndex = 1;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Conception des étiquettes";
            // 
            // ParamEtiquettesModif
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vGroupBox1);
            this.Controls.Add(this.vGroupMain);
            this.Name = "ParamEtiquettesModif";
            this.Size = new System.Drawing.Size(280, 179);
            this.vGroupMain.ResumeLayout(false);
            this.vGroupMain.PerformLayout();
            this.vGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Container released by Dispose when not null.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private VGroupBox vGroupMain;
        private SchemaTextBox vTextBoxLibelle;
        private VLabel vLabelLibelle;
        private VLabel vLabelReduc;
        private VLabel vLabelDebEdition;
        private SchemaNumericUpDown vNumericUpDownDecalage;
        private VLabel vLabelDecalage;
        private SchemaNumericUpDown vNumericUpDownReduc;
        private SchemaNumericUpDown vNumericUpDownDebEdition;
        private VButton buttonEtq2;
        private VButton buttonEtq1;
        private VButton buttonEtq3;
        private VGroupBox vGroupBox1;

        #endregion
    }
}
