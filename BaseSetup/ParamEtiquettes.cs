/*
 * Lists the label formats stored in the etiquette table, lets the user create article or client
 * labels, and moves selected formats to and from XML files. Import runs as a background Traitment.
 * It first reads the file as replication instructions; when that yields nothing, it reopens the
 * file as a distribution archive. Each label is matched by libelle against existing rows, and on a
 * match the user is asked on the window's thread whether to overwrite, which turns the insert into
 * an update. Export streams the selected rows through an SQLReader into a distribution file, and
 * the list is regenerated after a successful import or when a modification window hands control
 * back.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using Templates;
using ObnoTor;
using MelnoBex;
using LienSGBDM;
using RepGestionSQL;
using RepGestionBase;
using RepClient;
using Listes;
using IOLicence;
using logger;
using System.IO;
using LoadResources;
using TemplateObjet;
using DalvaFen;
using System.Windows;
using TemplateRecord;
using VReport.Etiquette;
using DesignProgress;
using VReport;
using IOLicence.Distribution;
using ParamsControl = TemplateObjet.ParamsControl;
using Replication = RepGestionBase.Replication;

namespace BaseSetup
{
    public class ParamEtiquettes : ManagingWindow
    {
        /// <summary>
        /// Columns 2 to 4 (reduction, debut_edition, decalage) are hidden by the constructor, so
        /// only the libelle and the type column stay visible.
        /// </summary>
        private Browse.BrowseColumnHeader browseColumnHeader1;
        private Browse.BrowseColumnHeader browseColumnHeader2;
        private Browse.BrowseColumnHeader browseColumnHeader3;
        private Browse.BrowseColumnHeader browseColumnHeader4;
        private MelnoBex.VButton vButtonImport;
        private MelnoBex.VButton vButtonExport;
        private Browse.BrowseColumnHeader browseColumnHeader5;
        /// <summary>
        /// Shown under the Create button; its two items open the modification window preset for an
        /// article or a client label.
        /// </summary>
        private VContextMenu vContextMenu1;
        private VMenuItem vMenuItemEtqArticle;
        private VMenuItem vMenuItemEtqClient;

        /// <summary>
        /// Passes straight through to the browse filter, the same property that
        /// SetEtiquetteRestriction overwrites.
        /// </summary>
        public override string AddConditionWhere
        {
            get { return this.browse.SqlAddWhere; }
            set { this.browse.SqlAddWhere = value; }
        }

        /// <summary>
        /// Nécessaire pour la gestion de la sérialisation
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Rights decide what the user may do: without Designer_Etiquettes, creation is disabled
        /// and export hidden.
        /// </summary>
        public ParamEtiquettes()
        {
            InitializeComponent();
            // Returns before any rights lookup or column setup when the control is hosted by the
            // designer.
            if (this.DesignMode) return;

            if (SGBDM.Replicateur.CurrentRights.ContainsAll(CSTRights.Designer_Etiquettes))
            {
                this.vButtonCreate.Enabled = true;
                this.vButtonExport.Visible = true;
            }
            else
            {
                this.vButtonExport.Visible = false;
                this.vButtonCreate.Enabled = false;
                // Clearing BCreer detaches the browse from the Create button, on top of disabling
                // the button itself.
                this.browse.BCreer = null;
            }

            browseColumnHeader2.Cacher();
            browseColumnHeader3.Cacher();
            browseColumnHeader4.Cacher();
            // The type column shows the enum description through FormatEnumTypeEtiquette rather
            // than the raw stored number.
            browseColumnHeader5.procStyle = FormatEnumTypeEtiquette;
        }

        /// <summary>
        /// Replaces any earlier filter instead of combining with it; the enum is written as its
        /// integer value, so a type whose value is 1 gives "e.typeetiquette = '1'".
        /// </summary>
        public void SetEtiquetteRestriction(TypeEtiquette RestrictionEtiquetteType)
        {
            this.browse.SqlAddWhere = "e.typeetiquette = '" + Convert.ToInt32(RestrictionEtiquetteType).ToString() + "'";

        }

        private string FormatEnumTypeEtiquette(ParamsControl.IParamsValues UserParams, object[] Values)
        {
            // A null or empty value row yields an empty cell instead of an index error.
            if (Values == null || Values.Length < 1) return "";

            return EnumDescription.ReturnDescription((TypeEtiquette)Values[0]);
        }

        private void vButtonImport_Click(object sender, EventArgs e)
        {
            OpenFileDialog FileDlg = new OpenFileDialog();
            FileDlg.Title = LoadPack.Translate("Importer les étiquettes de...");
            FileDlg.CheckPathExists = true;
            FileDlg.AddExtension = true;
            FileDlg.DefaultExt = "xml";
            FileDlg.Filter = LoadPack.Translate("Fichier XML") + "|*.xml";
            FileDlg.RestoreDirectory = true;

            // Cancelling the dialog, or an empty file name, leaves the window unchanged.
            if (FileDlg.ShowDialog() == DialogResult.OK && FileDlg.FileName != "")
            {
                Traitment impEtiq = new Traitment();
                impEtiq.Title = LoadPack.Translate("Importation des étiquettes");
                impEtiq.QuietTime = 1;
                impEtiq.TraitmentProc += new Traitment.TraitmentEventHandler(this.importEtiq_TraitmentProc);
                // The list is regenerated only when the import finished without an exception.
                impEtiq.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                {
                    if (Error == null)
                        this.browse.GeneListe();
                };

                // The chosen path travels to importEtiq_TraitmentProc through ContextData.
                impEtiq.ContextData = FileDlg.FileName;
		        impEtiq.BeginExecute(this);
            }
        }

        /// <summary>
        /// Tries the instruction format first and the distribution archive second. Labels are sent
        /// one at a time, so an exception part way through leaves the labels already sent in place.
        /// </summary>
        private void importEtiq_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            // Set only when LoadFromXML returns null; the reader is closed in the finally block
            // before the file is opened again for the second format.
            bool NewImportationTried = false;
            StreamReader insLoader = new StreamReader((string)Source.ContextData);
            try
            {
                Replication.Instructions replicationInstructions = Replication.Instructions.LoadFromXML(insLoader);
                if (replicationInstructions != null)
                {
                    // The licence check applies to the instruction format; the archive path relies
                    // on its own option test below.
                    if (!(SGBDM.Replicateur.CurrentLicence).ContainsAll(IOLicenceOptions.OptionCreateEtiquette))
                        throw new Exception("Vous n'avez pas l'autorisation de lire ce type de fichier !");

                    //Version archaïque
                    foreach (Replication.InstructionInsert insert in replicationInstructions)
                    {
                        // Starts as the original insert and may become an update, or null when the
                        // user declines the overwrite.
                        Replication.Instruction instruction = insert;
                        // A single instruction aimed at any other table aborts the whole import.
                        if (insert.Table.ToLower() != "etiquette") throw new UEG_Exception((uint)APICoreErrorCodes.ERR_DATABASE_MUST_MATCH_FILE_DATABASE);
                        Replication.Field champLibelle = null;
                        // Field names are compared case-insensitively; an insert without a libelle
                        // field is sent unchanged, with no duplicate test.
                        foreach (Replication.Field fld in insert.Fields)
                            if (fld.Champ.ToLower() == "libelle") 
                            { 
                                champLibelle = fld;
                                break;
                            }

                        if (champLibelle != null)
                        {
                            SQLDirectReader TesteExistanceLibelle = new SQLDirectReader(
                                SGBDM.ListeConnexions,
                                string.Format("SELECT no_etiquette FROM etiquette WHERE libelle = '{0}'", Convert.ToString(champLibelle.Value).Replace("'", "''")));
                            TesteExistanceLibelle.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLDirectReader.ReadScalarDataTraitment);
                            TesteExistanceLibelle.ContextReturnData = null;
                            // ContextReturnData is reset beforehand, so after execution it holds
                            // the no_etiquette of a matching row, or stays null when there is
                            // none.
                            TesteExistanceLibelle.Execute(Source);

                            if (TesteExistanceLibelle.ContextReturnData != null)
                            {
                                // Invoke runs the question on the window's thread and waits for
                                // the answer before the loop continues.
                                if ((bool)this.Invoke(new AskForFusionDelegate(this.AskForFusion), new object[] { champLibelle.Value }))
                                {
                                    // The update reuses the file's fields and targets the existing
                                    // row by its no_etiquette.
                                    instruction = new Replication.InstructionUpdate(insert.Table, insert.Fields, Convert.ToString(TesteExistanceLibelle.ContextReturnData));
                                }
                                else
                                    instruction = null;
                            }

                        }
                        if (instruction != null)
                        {
                            RepMessage ans = SGBDM.SendToReplicateur(
                                Source,
                                DalvaFen.Constantes.RepPriorities.LowPriority,
                                instruction
                                );
                            // Any answer other than OK stops the import with a RepException
                            // carrying the reply.
                            if (ans.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                                throw new RepException(ans);
                        }
                    }
                }
                else
                {
                    NewImportationTried = true;
                }
            }
            finally
            {
                insLoader.Close();
            }

            if (NewImportationTried)
            {
                // Opened read-only with shared read, as a new stream, since the StreamReader above
                // is already closed.
                Stream distFileStream = System.IO.File.Open((string)Source.ContextData, FileMode.Open, FileAccess.Read, FileShare.Read);
                try
                {
                    DistributionFile<EtiquettesExportFormat> DistributionFile = DistributionFile<EtiquettesExportFormat>.ImportFromStdAuthArchiveXml(distFileStream);

                    // --------- Test de signature du fichier ------------------
                    string OptVAL = (SGBDM.Replicateur.CurrentLicence).GetOption(IOLicenceOptions.OptionCreateEtiquette);
                    // An option value of exactly "2" skips the authentication test; any other
                    // value, including null, requires an authenticated archive.
                    if (OptVAL != "2")//Pour ce test on considère que S = Fichier jamais crypté si DM = Tout
                    {
                        if (!DistributionFile.IsAuthentified)
                            throw new SignatureException();
                    }
                    // ------------------------------------------------------------


                    if (DistributionFile.Data.Etiquettes != null)
                    {
                        foreach (EtiquetteExportFormat etq in DistributionFile.Data.Etiquettes)
                        {
                            // A null entry or an entry without a libelle aborts the import rather
                            // than being skipped.
                            if (etq != null && etq.Libelle != null)
                            {
                                Replication.Instruction instruction = null;
                                Replication.Fields newFields = new Replication.Fields();
                                // The label is stored in lower case, while the existence lookup
                                // below uses it as written in the file.
                                newFields.Add(new Replication.Field("libelle", etq.Libelle.ToLower()));
                                newFields.Add(new Replication.Field("reduction", etq.Reduction));
                                newFields.Add(new Replication.Field("debut_edition", etq.DebutEdition));
                                newFields.Add(new Replication.Field("decalage", etq.Decalage));
                                newFields.Add(new Replication.Field("xml_def", etq.Format.ToXml()));
                                newFields.Add(new Replication.Field("typeetiquette", etq.TypeEtiquette));
                                // Imported labels are always written with quarantaine set to "0".
                                newFields.Add(new Replication.Field("quarantaine", "0"));

                                SQLDirectReader TesteExistanceLibelle = new SQLDirectReader(
                                    SGBDM.ListeConnexions,
                                    string.Format("SELECT no_etiquette FROM etiquette WHERE libelle = '{0}'", etq.Libelle.Replace("'", "''")));
                                TesteExistanceLibelle.DatasTraitment += new SQLDirectReader.DataTraitmentEventHandler(SQLDirectReader.ReadScalarDataTraitment);
                                TesteExistanceLibelle.ContextReturnData = null;
                                TesteExistanceLibelle.Execute(Source);

                                if (TesteExistanceLibelle.ContextReturnData != null)
                                {
                                    if ((bool)this.Invoke(new AskForFusionDelegate(this.AskForFusion), new object[] { etq.Libelle }))
                                    {
                                        instruction = new Replication.InstructionUpdate("etiquette", newFields, Convert.ToString(TesteExistanceLibelle.ContextReturnData));
                                    }
                                    else
                                        instruction = null;
                                }
                                else
                                {
                                    // No existing row with that label, so the label is added as a
                                    // new row.
                                    instruction = new Replication.InstructionInsert("etiquette", newFields);
                                }

                                if (instruction != null)
                                {
                                    RepMessage ans = SGBDM.SendToReplicateur(
                                        Source,
                                        DalvaFen.Constantes.RepPriorities.LowPriority,
                                        instruction
                                        );
                                    if (ans.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                                        throw new RepException(ans);
                                }
                            }
                            else
                                throw new Exception(LoadPack.Translate("Format étiquette non reconnu !"));
                        }
                    }
                    else
                        throw new Exception(LoadPack.Translate("Mauvais format d'importation, ou fichier vide !"));
                }
                finally
                {
                    distFileStream.Close();
                }
            }
        }

        /// <summary>
        /// Lets the background import call AskForFusion through Invoke.
        /// </summary>
        private delegate bool AskForFusionDelegate(string Libelle);
        /// <summary>
        /// Returns true only when the user answers Yes; closing the box counts as No.
        /// </summary>
        private bool AskForFusion(string Libelle)
        {
            if (MessageBox.Show(
                   LoadPack.StringFormat(
                   "Le fichier que vous tentez d'importer contient la définition du format «{0}» que vous avez déjà paramétré. Souhaitez vous écraser votre version avec celle que vous essayez d'importer ?",
                   Libelle),
                   LoadPack.Translate("Conflit !"),
                   MessageBoxButtons.YesNo,
                   MessageBoxIcon.Warning) == DialogResult.Yes)
                return true;
            else
                return false;
        }

        private void vButtonExport_Click(object sender, EventArgs e)
        {
            // Does nothing without a valid selection in the browse.
            if (this.browse.SelectValide())
            {
                // Builds the IN clause from the internal numbers of the selected rows; it is
                // appended to the SELECT below.
                string selection = string.Format(" no_etiquette IN({0})", StringSQL.GenerationIN(browse.GetSelectedNoInterne()));
    
                SaveFileDialog FileDlg = new SaveFileDialog();
                FileDlg.Title = LoadPack.Translate("Sauver les étiquettes exportées dans...");
                FileDlg.CheckPathExists = true;
                FileDlg.AddExtension = true;
                FileDlg.DefaultExt = "xml";
                FileDlg.OverwritePrompt = true;
                FileDlg.Filter = LoadPack.Translate("Fichier XML") + "|*.xml";
                FileDlg.RestoreDirectory = true;

                if (FileDlg.ShowDialog() == DialogResult.OK && FileDlg.FileName != "")
                {
                    // The query runs asynchronously; rows reach export_traitment_DatasTraitment
                    // and the target path travels in ContextData.
                    SQLReader DbToXmlReader = new SQLReader("SELECT * FROM etiquette WHERE " + selection);
                    DbToXmlReader.Title = LoadPack.Translate("Exportation des étiquettes");
                    DbToXmlReader.ContextData = FileDlg.FileName;
                    DbToXmlReader.DatasTraitment += new SQLReader.DataTraitmentEventHandler(this.export_traitment_DatasTraitment);
                    DbToXmlReader.BeginExecute(this);
                }
            }
        }

        /// <summary>
        /// Copies each selected row into the export format and writes the file only once, after the
        /// reader is exhausted.
        /// </summary>
        private void export_traitment_DatasTraitment(SQLReader Reader, SQLReaderResult SqlDataResult)
        {
            DistributionFile<EtiquettesExportFormat> DistFile = new DistributionFile<EtiquettesExportFormat>();


            while (SqlDataResult.DataReader.Read())
            {
                // Checked on every row so that a cancel request can stop a long export between
                // rows.
                Reader.CancelCheck();
                EtiquetteExportFormat etqF = new EtiquetteExportFormat();
                etqF.DebutEdition = SqlDataResult.DataReader.GetDouble(SqlDataResult.DataReader.GetOrdinal("debut_edition"));
                etqF.Reduction = SqlDataResult.DataReader.GetDouble(SqlDataResult.DataReader.GetOrdinal("reduction"));
                etqF.Decalage = SqlDataResult.DataReader.GetDouble(SqlDataResult.DataReader.GetOrdinal("decalage"));
                etqF.TypeEtiquette = SqlDataResult.DataReader.GetInt32(SqlDataResult.DataReader.GetOrdinal("typeetiquette"));
                etqF.Libelle = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("libelle"));
                // The stored xml_def text is parsed back into a format object before being placed
                // in the archive.
                etqF.Format = VReport.Etiquette.Etiquettes.LoadFromXML(SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("xml_def")));

                DistFile.Data.Liste.Add(etqF);
            }

            DistFile.Save((string)Reader.ContextData);
        }

        /// <summary>
        /// Export is available only while the browse holds a valid selection.
        /// </summary>
        private void browse_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (browse.SelectValide())
            {
                this.vButtonExport.Enabled = true;
            }
            else
            {
                this.vButtonExport.Enabled = false;
            }
        }

        /// <summary>
        /// Same rule as on selection change, reapplied after the list is regenerated, since the
        /// selection may have changed.
        /// </summary>
        private void browse_ApresGenerationList(object sender, EventArgs e)
        {
            if (browse.SelectValide())
            {
                this.vButtonExport.Enabled = true;
            }
            else
            {
                this.vButtonExport.Enabled = false;
            }
        }

        private void vButtonCreate_Click(object sender, EventArgs e)
        {
            // Opens the article or client choice at the top-left corner of the Create button.
            this.vContextMenu1.Show(this.vButtonCreate, new System.Drawing.Point(0, 0));
        }

        private void vMenuItemEtqArticle_Click(object sender, EventArgs e)
        {
            LaunchModifWin(new ParamEtiquettesModif(TypeEtiquette.Article));
        }

        private void vMenuItemEtqClient_Click(object sender, EventArgs e)
        {
            LaunchModifWin(new ParamEtiquettesModif(TypeEtiquette.Client));
        }

        /// <summary>
        /// The reactivation handler is attached before LoadData, so the list is regenerated when
        /// the new window returns control to this one.
        /// </summary>
        private void LaunchModifWin(ParamEtiquettesModif modifCtrl)
        {
            VForm modifWin = modifCtrl.CreateRecordWindow(this);
            modifWin.ApresParentReactive += new EventHandler(modifWin_ApresParentReactive);
            modifCtrl.LoadData("", false);
        }

        private void vButtonModify_Click(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Regenerates the list so that labels created or changed in the modification window
        /// appear.
        /// </summary>
        private void modifWin_ApresParentReactive(object sender, EventArgs e)
        {
            browse.GeneListe();
        }

        /// <summary>
        /// Releases the designer component container before the base window cleanup runs.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary> 
        /// Méthode requise pour la gestion du concepteur - ne modifiez pas 
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Listes.ORecherche ORecherche1 = new Listes.ORecherche();
            Listes.ORecherche ORecherche2 = new Listes.ORecherche();
            this.browseColumnHeader1 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader5 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader2 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader3 = new Browse.BrowseColumnHeader();
            this.browseColumnHeader4 = new Browse.BrowseColumnHeader();
            this.vButtonImport = new MelnoBex.VButton();
            this.vButtonExport = new MelnoBex.VButton();
            this.vContextMenu1 = new global::MelnoBex.VContextMenu();
            this.vMenuItemEtqArticle = new global::MelnoBex.VMenuItem();
            this.vMenuItemEtqClient = new global::MelnoBex.VMenuItem();
            ((global::System.ComponentModel.ISupportInitialize)(this.vPictureBox)).BeginInit();
            this.vTabControl.SuspendLayout();
            this.vTabPageMain.SuspendLayout();
            this.SuspendLayout();
            // 
            // vSeparator1
            // 
            this.vSeparator1.Size = new System.Drawing.Size(449, 16);
            this.vToolTip.SetToolTip(this.vSeparator1, "");
            // 
            // vSeparator2
            // 
            this.vSeparator2.Location = new System.Drawing.Point(8, 245);
            this.vSeparator2.Size = new System.Drawing.Size(505, 16);
            this.vToolTip.SetToolTip(this.vSeparator2, "");
            // 
            // vLabelTxt
            // 
            this.vLabelTxt.Size = new System.Drawing.Size(449, 40);
            this.vLabelTxt.Text = "Gérer ici les étiquettes.";
            this.vToolTip.SetToolTip(this.vLabelTxt, "");
            // 
            // vButtonClose
            // 
            this.vButtonClose.Location = new System.Drawing.Point(438, 261);
            this.vToolTip.SetToolTip(this.vButtonClose, "Ferme la fenêtre");
            // 
            // vButtonSelect
            // 
            this.vButtonSelect.Location = new System.Drawing.Point(341, 261);
            this.vToolTip.SetToolTip(this.vButtonSelect, "Sélectionne l\'élément");
            // 
            // vButtonCreate
            // 
            this.vButtonCreate.Location = new System.Drawing.Point(8, 261);
            this.vToolTip.SetToolTip(this.vButtonCreate, "Crée un nouvel enregistrement");
            this.vButtonCreate.Click += new System.EventHandler(this.vButtonCreate_Click);
            // 
            // vButtonModify
            // 
            this.vButtonModify.Location = new System.Drawing.Point(88, 261);
            this.vButtonModify.Click += new System.EventHandler(this.vButtonModify_Click);
            this.vToolTip.SetToolTip(this.vButtonModify, "Modifie l\'enregistrement actuellement sélectionné");
            // 
            // vButtonDelete
            // 
            this.vButtonDelete.Location = new System.Drawing.Point(169, 261);
            this.vToolTip.SetToolTip(this.vButtonDelete, "Supprime l\'enregistrement actuellement sélectionné");
            // 
            // vPictureBox
            // 
            this.vPictureBox.ImageFromIconPack = "paramEtiquette";
            this.vToolTip.SetToolTip(this.vPictureBox, "");
            // 
            // vTabControl
            // 
            this.vTabControl.Size = new System.Drawing.Size(509, 183);
            this.vToolTip.SetToolTip(this.vTabControl, "");
            // 
            // vTabPageMain
            // 
            this.vTabPageMain.Size = new System.Drawing.Size(501, 157);
            this.vToolTip.SetToolTip(this.vTabPageMain, "");
            // 
            // browse
            // 
            this.browse.ActiveLimite = true;
            this.browse.BCreer = null;
            ORecherche1.ColonneRecherche = this.browseColumnHeader1;
            ORecherche1.OrdreCroissant = true;
            ORecherche2.ColonneRecherche = this.browseColumnHeader5;
            ORecherche2.OrdreCroissant = false;
            this.browse.ColonnesRecherche.Add(ORecherche1);
            this.browse.ColonnesRecherche.Add(ORecherche2);
            this.browse.Columns.AddRange(new Listes.BColumnHeader[] {
            this.browseColumnHeader1,
            this.browseColumnHeader5,
            this.browseColumnHeader2,
            this.browseColumnHeader3,
            this.browseColumnHeader4});
            this.browse.SauveIcone = true;
            this.browse.Size = new System.Drawing.Size(501, 157);
            this.browse.SqlAddTable = "etiquette AS e";
            this.browse.SqlChampDeReference = "e.no_etiquette";
            this.browse.SqlLimite = 2;
            this.browse.TailleHeader = 20;
            this.browse.Tailleligne = 18;
            this.browse.TailleSupHeader = 20;
            this.vToolTip.SetToolTip(this.browse, "");
            this.browse.TypeFormSaisie = "BaseSetup.ParamEtiquettesModif,BaseSetup";
            this.browse.SelectedIndexChanged += new Listes.BListView.PSelectedIndexChanged(this.browse_SelectedIndexChanged);
            this.browse.ApresGenerationList += new System.EventHandler(this.browse_ApresGenerationList);
            // 
            // browseColumnHeader1
            // 
            this.browseColumnHeader1.ChampSQL = "e.libelle";
            this.browseColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader1.IconPackImg = null;
            this.browseColumnHeader1.ImageIndex = 0;
            this.browseColumnHeader1.ListView = this.browse;
            this.browseColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader1.PosIndex = 0;
            this.browseColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader1.Text = "Libellé";
            this.browseColumnHeader1.Width = 120;
            // 
            // browseColumnHeader5
            // 
            this.browseColumnHeader5.ChampSQL = "e.TypeEtiquette";
            this.browseColumnHeader5.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader5.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader5.FormatChamp = Listes.ColumnCasing.ProcString;
            this.browseColumnHeader5.IconPackImg = null;
            this.browseColumnHeader5.ImageIndex = 1;
            this.browseColumnHeader5.ListView = this.browse;
            this.browseColumnHeader5.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader5.PosIndex = 1;
            this.browseColumnHeader5.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader5.Text = "Type d\'étiquette";
            this.browseColumnHeader5.Width = 110;
            // 
            // browseColumnHeader2
            // 
            this.browseColumnHeader2.ChampSQL = "e.reduction";
            this.browseColumnHeader2.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader2.IconPackImg = null;
            this.browseColumnHeader2.ListView = this.browse;
            this.browseColumnHeader2.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader2.PosIndex = 2;
            this.browseColumnHeader2.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader2.Text = "% de réduction";
            this.browseColumnHeader2.Width = 120;
            // 
            // browseColumnHeader3
            // 
            this.browseColumnHeader3.ChampSQL = "e.debut_edition";
            this.browseColumnHeader3.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader3.IconPackImg = null;
            this.browseColumnHeader3.ListView = this.browse;
            this.browseColumnHeader3.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader3.PosIndex = 3;
            this.browseColumnHeader3.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader3.Text = "Début de l\'édition";
            this.browseColumnHeader3.Width = 120;
            // 
            // browseColumnHeader4
            // 
            this.browseColumnHeader4.ChampSQL = "e.decalage";
            this.browseColumnHeader4.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ColForeColor = System.Drawing.Color.Black;
            this.browseColumnHeader4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.ForeColor = System.Drawing.SystemColors.ControlText;
            this.browseColumnHeader4.IconPackImg = null;
            this.browseColumnHeader4.ListView = this.browse;
            this.browseColumnHeader4.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.browseColumnHeader4.PosIndex = 4;
            this.browseColumnHeader4.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.browseColumnHeader4.Text = "Décalage";
            this.browseColumnHeader4.Width = 120;
            // 
            // vButtonImport
            // 
            this.vButtonImport.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
            this.vButtonImport.IconSize = 32;
            this.vButtonImport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonImport.ImageFromIconPack = "import";
            this.vButtonImport.Location = new System.Drawing.Point(258, 261);
            this.vButtonImport.MultiLineLabel = true;
            this.vButtonImport.Name = "vButtonImport";
            this.vButtonImport.Size = new System.Drawing.Size(75, 23);
            this.vButtonImport.TabIndex = 6011;
            this.vButtonImport.Text = "&Importer";
            this.vToolTip.SetToolTip(this.vButtonImport, "");
            this.vButtonImport.UseVisualStyleBackColor = true;
            this.vButtonImport.Click += new System.EventHandler(this.vButtonImport_Click);
            // 
            // vButtonExport
            // 
            this.vButtonExport.IconSize = 32;
            this.vButtonExport.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.vButtonExport.ImageFromIconPack = "export";
            this.vButtonExport.Location = new System.Drawing.Point(124, 55);
            this.vButtonExport.MultiLineLabel = true;
            this.vButtonExport.Name = "vButtonExport";
            this.vButtonExport.Size = new System.Drawing.Size(75, 21);
            this.vButtonExport.TabIndex = 6012;
            this.vButtonExport.Text = "&Exporter";
            this.vToolTip.SetToolTip(this.vButtonExport, "Exporte les formats d\'étiquettes sélectionnées");
            this.vButtonExport.UseVisualStyleBackColor = true;
            this.vButtonExport.Click += new System.EventHandler(this.vButtonExport_Click);
            // 
            // vContextMenu1
            // 
            this.vContextMenu1.ColorBar = System.Drawing.SystemColors.Highlight;
            this.vContextMenu1.IconMenu = null;
            this.vContextMenu1.MenuItems.AddRange(new MelnoBex.VMenuItem[] {
            this.vMenuItemEtqArticle,
            this.vMenuItemEtqClient});
            // 
            // vMenuItemEtqArticle
            // 
            this.vMenuItemEtqArticle.Image = null;
            this.vMenuItemEtqArticle.ImageFromIconPack = null;
            this.vMenuItemEtqArticle.Index = 0;
            this.vMenuItemEtqArticle.OwnerDraw = true;
            this.vMenuItemEtqArticle.Text = "Etiquette article";
            this.vMenuItemEtqArticle.Click += new System.EventHandler(this.vMenuItemEtqArticle_Click);
            // 
            // vMenuItemEtqClient
            // 
            this.vMenuItemEtqClient.Image = null;
            this.vMenuItemEtqClient.ImageFromIconPack = null;
            this.vMenuItemEtqClient.Index = 1;
            this.vMenuItemEtqClient.OwnerDraw = true;
            this.vMenuItemEtqClient.Text = "Etiquette client";
            this.vMenuItemEtqClient.Click += new System.EventHandler(this.vMenuItemEtqClient_Click);
            // 
            // ParamEtiquettes
            // 
            this.ClientSize = new System.Drawing.Size(521, 291);
            this.Controls.Add(this.vButtonExport);
            this.Controls.Add(this.vButtonImport);
            this.Intro = "Gérer ici les étiquettes.";
            this.MinimumSize = new System.Drawing.Size(529, 325);
            this.Name = "ParamEtiquettes";
            this.Picture = "paramEtiquette";
            this.Rights = IOLicence.CSTRights.Params_WriteEtiquette;
            this.Text = "Fenêtre des étiquettes";
            this.vToolTip.SetToolTip(this, "");
            this.Controls.SetChildIndex(this.vButtonImport, 0);
            this.Controls.SetChildIndex(this.vButtonDelete, 0);
            this.Controls.SetChildIndex(this.vTabControl, 0);
            this.Controls.SetChildIndex(this.vLabelTxt, 0);
            this.Controls.SetChildIndex(this.vButtonSelect, 0);
            this.Controls.SetChildIndex(this.vButtonClose, 0);
            this.Controls.SetChildIndex(this.vSeparator2, 0);
            this.Controls.SetChildIndex(this.vButtonCreate, 0);
            this.Controls.SetChildIndex(this.vButtonModify, 0);
            this.Controls.SetChildIndex(this.vPictureBox, 0);
            this.Controls.SetChildIndex(this.vSeparator1, 0);
            this.Controls.SetChildIndex(this.vButtonExport, 0);
            ((global::System.ComponentModel.ISupportInitialize)(this.vPictureBox)).EndInit();
            this.vTabControl.ResumeLayout(false);
            this.vTabPageMain.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
