/*
 * Edits one row of a referencier mapping table. The table name, code column and id column come
 * from the DataRef passed to SetBrowseContext. That call sets the schema table, the lookup table
 * and the SqlSelect column order, and ReceiptSQLData reads the columns back by that order.
 * UpdateIU then labels the lookup field and titles the form from the same DataRef. Once CheckData
 * passes, InstructionAdd or InstructionUpdate writes the referencier, the linked id and the
 * lowercased supplier code, while InstructionDelete switches quarantine on or off.
 */
using System;
using RepGestionBase.Replication;

namespace Referencier.TableRef
{
    /// <summary>
    /// Classe permettant de gérer la saisie d'un mappage du référencier
    /// </summary>
    public class SaisieRef : TemplateRecord.RecordSQLObject
    {
        /// <summary>
        /// Static, so every instance shares it. InstructionAdd stores the last referencier
        /// inserted, and SetBrowseContext proposes it on the next form opened without a fixed
        /// referencier.
        /// </summary>
        private static string _No_Param = "";

        private MelnoBex.VGroupBox vGroupBox1;
        private MelnoBex.VLabel vLabel1;
        private LienSGBDM.UIs.SchemaTextBox vCode;
        private AvTextBox.AvRechFile avRecherche;
        private MelnoBex.VLabel vLabelRef;
        private AvTextBox.AvRechFile avReferencier;
        private MelnoBex.VLabel vLabel3;
        /// <summary>
        /// Assigned only in SetBrowseContext; UpdateIU and every instruction builder read it.
        /// </summary>
        private DataRef _DataRef = null;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Initialisation de la classe SaisieRef
        /// </summary>
        public SaisieRef()
        {
            InitializeComponent();
        }

        #region Gestion CodeSQL & CodeIU

        public override void UpdateIU(TemplateObjet.UserConfort UserConfort)
        {
            // Returns before the base call, so in design mode neither the label nor the form title
            // is set.
            if (Parametre.Params.DesignMode)
                return;
            base.UpdateIU(UserConfort);

            // Table types not listed here keep the label text set in the designer.
            switch (_DataRef.TableRecherche)
            {
                case AvTextBox.AvRechFile.table.Catégorie1:
                    vLabelRef.Text = TemplateObjet.API.FormatString.Style(Parametre.CurrentUser.Params.Comportement.Categorie1);
                    break;
                case AvTextBox.AvRechFile.table.Catégorie2:
                    vLabelRef.Text = TemplateObjet.API.FormatString.Style(Parametre.CurrentUser.Params.Comportement.Categorie2);
                    break;
                case AvTextBox.AvRechFile.table.Catégorie3:
                    vLabelRef.Text = TemplateObjet.API.FormatString.Style(Parametre.CurrentUser.Params.Comportement.Categorie3);
                    break;
                case AvTextBox.AvRechFile.table.Catégorie4:
                    vLabelRef.Text = TemplateObjet.API.FormatString.Style(Parametre.CurrentUser.Params.Comportement.Categorie4);
                    break;
                case AvTextBox.AvRechFile.table.Marque:
                    vLabelRef.Text = LoadResources.LoadPack.Translate("Marque");
                    break;
                case AvTextBox.AvRechFile.table.Collection:
                    vLabelRef.Text = LoadResources.LoadPack.Translate("Collection");
                    break;
                case AvTextBox.AvRechFile.table.Magasin:
                    vLabelRef.Text = LoadResources.LoadPack.Translate("Magasin");
                    break;
                case AvTextBox.AvRechFile.table.Saison:
                    vLabelRef.Text = LoadResources.LoadPack.Translate("Saison");
                    break;
                case AvTextBox.AvRechFile.table.Sous_famille:
                    vLabelRef.Text = LoadResources.LoadPack.Translate("Sous-Famille");
                    break;
            }
            // An empty _Reference marks a new record, so the title says creation; any other value
            // gives the modification title.
            if (_Reference == "")
                FindForm().Text = LoadResources.LoadPack.StringFormat("Création d'un lien de référencier de \"{0}\"", vLabelRef.Text);
            else
                FindForm().Text = LoadResources.LoadPack.StringFormat("Modification d'un lien de référencier de \"{0}\"", vLabelRef.Text);
        }

        public override void SetBrowseContext(object Data)
        {
            _DataRef = (DataRef)Data;
            TableSchema.Table = _DataRef.Table;
            vCode.Champs = _DataRef.Code;
            avRecherche.TableToUse = _DataRef.TableRecherche;
            // A non-empty No_Referencier locks the form to that referencier. Otherwise the one
            // remembered from the last insert is proposed and stays editable.
            if (_DataRef.No_Referencier != "")
            {
                avReferencier.Choix = _DataRef.No_Referencier;
                avReferencier.Enabled = false;
            }
            else
            {
                if (_No_Param != "")
                    avReferencier.Choix = _No_Param;
                avReferencier.Enabled = true;
            }

            IdTable = _DataRef.IdTable;
            // The column order fixes the indexes used in ReceiptSQLData. With IdTable
            // no_ref_saison, Code code_saison and Table ref_saison, this gives "no_ref_saison,
            // code_saison, no_saison, no_param_referencier FROM ref_saison".
            SqlSelect = string.Format("{0}, {1}, {2}, no_param_referencier FROM {3}", _DataRef.IdTable, _DataRef.Code, _DataRef.IdTable.Replace("ref_", ""), _DataRef.Table);
        }

        #endregion

        #region Gestion CodeTemplate

        /// <summary>
        /// Retourne le nom de la table correspondant à l'objet
        /// </summary>
        /// <returns>Chaine de caractères correspondant au noms de la table SQL</returns>
        protected override  string GetSQLTableName()
        {
            return "";
        }
        protected override string GetTitleOnCreate()
        {
            // Reuses the creation title that UpdateIU has already put on the form.
            return FindForm().Text;
        }

        protected override string GetTitleOnUpdate()
        {
            return LoadResources.LoadPack.StringFormat("Modification d'un lien de référencier de \"{0}\"", vLabelRef.Text);
        }
        /// <summary>
        /// Récupération des données venant du serveur SQL
        /// </summary>
        /// <param name="SqlData">Données sous forme d'un tableau de string</param>
        protected override void ReceiptSQLData(string[] SqlData)
        {
            // Index 0 is the IdTable value and is not displayed. Indexes 1 to 3 follow the
            // SqlSelect order: code, linked id, then referencier.
            vCode.Text = SqlData[1];
            avRecherche.Choix = SqlData[2];
            avReferencier.Choix = SqlData[3]; //no_param_referencier
            // An existing mapping keeps its referencier, so the field is locked on load.
            avReferencier.Enabled = false;
        }

        #endregion

        #region Gestion des valeurs

        /// <summary>
        /// Vérification des données avant validation
        /// </summary>
        protected override bool CheckData()
        {
            // Every check runs even after an earlier one fails, so each faulty field is flagged in
            // a single pass.
            bool Value = true;
            if (!avReferencier.CheckMustExist(true))
                Value = false;
            if (!avRecherche.CheckMustExist(true))
                Value = false;
            // The code is trimmed here, which matches the trim applied when it is saved.
            if (vCode.Text.Trim() == "")
            {
                new ObnoTor.VCtrlHotSpot(vCode, LoadResources.LoadPack.Translate("Vous devez renseigner la réference du fournisseur."));
                Value = false;
            }
            return Value;
        }

        /// <summary>
        /// Instruction à effectuer pour mettre à jour les données SQL (côté Serveur)
        /// </summary>
        /// <returns>Retourne l'instruction SQL</returns>
        protected override Instruction InstructionAdd()
        {
            // Remembered statically, so the next creation proposes the same referencier.
            _No_Param = avReferencier.Choix;

            // The linked id column is IdTable without its ref_ prefix. The code is stored trimmed
            // and lowercased, so "AB12 " is saved as "ab12".
            return new InstructionInsert(_DataRef.Table, new Field[] { new Field("no_param_referencier", avReferencier.Choix), 
                   new Field(_DataRef.IdTable.Replace("ref_", ""), avRecherche.Choix), new Field(_DataRef.Code, vCode.Text.Trim().ToLower()  )});
        }

        /// <summary>
        /// Instruction à effectuer pour mettre à jour les données SQL (côté Serveur)
        /// </summary>
        /// <returns>Retourne l'instruction SQL</returns>
        protected override Instruction InstructionUpdate(string reference)
        {
            // Writes the same three fields as InstructionAdd, with the same trim and lowercase, to
            // the row identified by reference.
            return new InstructionUpdate(_DataRef.Table, new Field[] {new Field("no_param_referencier", avReferencier.Choix), new Field(_DataRef.IdTable.Replace("ref_", ""), avRecherche.Choix), 
                       new Field(_DataRef.Code, vCode.Text.Trim().ToLower()) }, reference);
        }

        /// <summary>
        /// Instruction à effectuer pour la suppression des données
        /// </summary>
        /// <param name="reference">No_CleUnique à supprimer</param>
        /// <param name="Quarantaine">Quarantaine</param>
        /// <returns>Retourne l'instruction SQL</returns>
        protected override Instruction InstructionDelete(string reference, string Quarantaine)
        {
            DalvaFen.TypeQuarantaine typeQuarantaine = DalvaFen.TypeQuarantaine.Quarantaine;
            // A Quarantaine value of "0" quarantines the row; any other value takes it out of
            // quarantine.
            if (Quarantaine != "0")
                typeQuarantaine = DalvaFen.TypeQuarantaine.DeQuarantaine;
            return new InstructionQuarantaine(_DataRef.Table, reference, typeQuarantaine);
        }

        #endregion

        /// <summary>
        /// Effectue le déchargement du composant
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le concepteur de composants

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.vGroupBox1 = new MelnoBex.VGroupBox();
            this.avReferencier = new AvTextBox.AvRechFile();
            this.vLabel3 = new MelnoBex.VLabel();
            this.avRecherche = new AvTextBox.AvRechFile();
            this.vLabelRef = new MelnoBex.VLabel();
            this.vLabel1 = new MelnoBex.VLabel();
            this.vCode = new LienSGBDM.UIs.SchemaTextBox();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.avReferencier);
            this.vGroupBox1.Controls.Add(this.vLabel3);
            this.vGroupBox1.Controls.Add(this.avRecherche);
            this.vGroupBox1.Controls.Add(this.vLabelRef);
            this.vGroupBox1.Controls.Add(this.vLabel1);
            this.vGroupBox1.Controls.Add(this.vCode);
            this.vGroupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.vGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(386, 103);
            this.vGroupBox1.TabIndex = 0;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Mappage";
            // 
            // avReferencier
            // 
            this.avReferencier.BackColor = System.Drawing.SystemColors.Control;
            this.avReferencier.FormSize = new System.Drawing.Size(0, 0);
            this.avReferencier.IgnoreRef = "";
            this.avReferencier.Location = new System.Drawing.Point(195, 19);
            this.avReferencier.Name = "avReferencier";
            this.avReferencier.PreActiveRechereche = false;
            this.avReferencier.Size = new System.Drawing.Size(176, 21);
            this.avReferencier.TabIndex = 1;
            this.avReferencier.TableToUse = AvTextBox.AvRechFile.table.Referencier;
            this.avReferencier.Titre = "";
            // 
            // vLabel3
            // 
            this.vLabel3.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel3.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel3.Location = new System.Drawing.Point(6, 19);
            this.vLabel3.Name = "vLabel3";
            this.vLabel3.Size = new System.Drawing.Size(170, 21);
            this.vLabel3.TabIndex = 0;
            this.vLabel3.Text = "Référencier";
            this.vLabel3.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // avRecherche
            // 
            this.avRecherche.BackColor = System.Drawing.SystemColors.Control;
            this.avRecherche.FormSize = new System.Drawing.Size(0, 0);
            this.avRecherche.IgnoreRef = "";
            this.avRecherche.Location = new System.Drawing.Point(195, 72);
            this.avRecherche.Name = "avRecherche";
            this.avRecherche.PreActiveRechereche = false;
            this.avRecherche.Size = new System.Drawing.Size(176, 21);
            this.avRecherche.TabIndex = 5;
            this.avRecherche.Titre = "";
            // 
            // vLabelRef
            // 
            this.vLabelRef.BackColor = System.Drawing.SystemColors.Control;
            this.vLabelRef.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabelRef.Location = new System.Drawing.Point(6, 72);
            this.vLabelRef.Name = "vLabelRef";
            this.vLabelRef.Size = new System.Drawing.Size(170, 21);
            this.vLabelRef.TabIndex = 4;
            this.vLabelRef.Text = "Référence rensaren";
            this.vLabelRef.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // vLabel1
            // 
            this.vLabel1.AutoSize = true;
            this.vLabel1.BackColor = System.Drawing.SystemColors.Control;
            this.vLabel1.ForeColor = System.Drawing.SystemColors.WindowText;
            this.vLabel1.Location = new System.Drawing.Point(6, 49);
            this.vLabel1.Name = "vLabel1";
            this.vLabel1.Size = new System.Drawing.Size(111, 13);
            this.vLabel1.TabIndex = 2;
            this.vLabel1.Text = "Référence fournisseur";
            // 
            // vCode
            // 
            this.vCode.FileSchema = this.TableSchema;
            this.vCode.ForceColor = false;
            this.vCode.Location = new System.Drawing.Point(195, 46);
            this.vCode.Name = "vCode";
            this.vCode.Size = new System.Drawing.Size(176, 20);
            this.vCode.TabIndex = 3;
            // 
            // SaisieRef
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.vGroupBox1);
            this.Name = "SaisieRef";
            this.Size = new System.Drawing.Size(386, 103);
            this.vGroupBox1.ResumeLayout(false);
            this.vGroupBox1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
