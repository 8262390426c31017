/*
 * Two WinForms controls edit the arguments of scheduled report jobs and round-trip them through
 * XML strings. ArgsMReportConf pairs a report picker with an output-options panel. LoadFromString
 * deserializes the arguments and fills the output panel, then asks the picker to load its list and
 * reselects the stored report when LoadListDone fires. Picking a report reads its definition from
 * the mr_report table and precomputes its filter query in a DesignProgress task, whose result is
 * handed to the output panel. ArgsBonsConf pairs a voucher configurator with the same output
 * panel, and both controls return an empty string from SaveToString when the panel yields no
 * options.
 */
#region Using
using System;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using System.Xml.Serialization;

using MelnoBex;
using AvControl;
using ObnoTor;
using TemplateObjet;
using ManagedReports.Elements;
using ManagedReports.Params;
using MReportDesigner.Manager;
using RepGestionBase.Utilitaire.TacheCron;
#endregion

namespace CronDesigner.CronTabConfControls
{
	public class ArgsMReportConf : VUserControl, ICronConfControl
	{
        private VPanel panel1;
        private VGroupBox vGroupBox1;
        private Listes.BColumnHeader bColumnHeader1;
        private VTooltip vTooltip1;
        private CronDesigner.LocalControls.CronReportConfig cronReportConfig1;
        private CategoriseurAnalyses categoriseurAnalyses1;

        /// <summary>
        /// Element library cached on the first precompute and reused by every later one, so the
        /// database is read for it only once per control.
        /// </summary>
        EMElementLibrary _ElementCollection = null;
        
        /// <summary>
        /// Arguments shared by load, save and the LoadListDone handler; SaveToString replaces it,
        /// and loadEdition overwrites its NoEdition with the id read back from the database.
        /// </summary>
        private CronArgsMReport _data = null;

        private System.ComponentModel.IContainer components = null;

        public ArgsMReportConf()
        {
            InitializeComponent();
            Load += new EventHandler(ArgsMReportConf_Load);
        }

        public void PostData(string NoProfil)
        {
            //Post la création de l'enregistrement de Profil
            cronReportConfig1.PostData(NoProfil);
        }
        
        private void ArgsMReportConf_Load(object sender, EventArgs e)
        {
            // Runs on Load so the picker only offers existing reports and cannot create one.
            categoriseurAnalyses1.CanCreate(false);
        }
        
        public string SaveToString()
        {
            _data = new CronArgsMReport();
            _data.ReportOptions = cronReportConfig1.Value;
            // An empty result tells the caller that nothing valid was saved.
            if (_data.ReportOptions == null)
                return "";

            // An empty id counts the same as no selection; the field is flagged on screen and the
            // save is refused with an empty string.
            if (categoriseurAnalyses1.SelectedItem == null || categoriseurAnalyses1.SelectedItem.Id == "")
            {
                new VCtrlHotSpot(categoriseurAnalyses1, 150994945);
                return "";
            }

            _data.NoEdition = categoriseurAnalyses1.SelectedItem.Id;

            return _data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            _data = SerializableXml<CronArgsMReport>.LoadFromXML(XML);
            if (_data == null)
                _data = new CronArgsMReport();

            //Charge les infos de OutputOptions et sauvegarde...
            cronReportConfig1.Value = _data.ReportOptions;

            //Puis charge les modèles...
            categoriseurAnalyses1.LoadListDone += new CategoriseurAnalyses.LoadListDoneEventHandler(categoriseurAnalyses1_LoadListDone);
            categoriseurAnalyses1.LoadAnalyses();
            
        }

        void categoriseurAnalyses1_LoadListDone(CategoriseurAnalyses Source, CategoriseurAnalyses.LoadListDoneEventArgs Args)
        {
            categoriseurAnalyses1.SelectedEntry(_data.NoEdition);
            // ReplaceTitle is false here so the stored output filename is kept rather than rebuilt
            // from the report title.
            if (_data.NoEdition != "")
                loadEdition(_data.NoEdition, false);
        }

        private void loadEdition(string Id, bool ReplaceTitle)
        {
            ManagedReports.Params.EMEdition selectedReport;

            selectedReport = null;
            //On charge le En Tête de l'édition complète... depuis la base de données...
            RepGestionSQL.SQLDirectReader Reader = new RepGestionSQL.SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions, string.Format("SELECT no_mr_report, xml_def FROM mr_report WHERE no_mr_report = '{0}'", (Id ?? "").Replace("'", "''")));
            Reader.DatasTraitment += delegate(RepGestionSQL.SQLDirectReader Reader2, RepGestionSQL.SQLReaderResult SqlDataResult)
            {
                // The captured selectedReport stays null when no row matches; the check after
                // Execute depends on this handler having run by the time Execute returns.
                if (SqlDataResult.DataReader.Read())
                {
                    selectedReport = new EMEdition();
                    selectedReport = SerializableXml<EMEdition>.LoadFromXMLWithError(SqlDataResult.DataReader.GetString(1));
                    selectedReport.No_Interne = SqlDataResult.DataReader.GetString(0);
                    _data.NoEdition = selectedReport.No_Interne;
                }
            };
            Reader.Execute();
            // An unknown id leaves the output panel and filename untouched.
            if (selectedReport == null)
                return;
            //On charge la requête.... et on precalcul si besoin est...
            DesignProgress.Traitment trt = new DesignProgress.Traitment();
            trt.Title = LoadResources.LoadPack.Translate("Chargement de l'analyse...");

            trt.TraitmentProc += new DesignProgress.Traitment.TraitmentEventHandler(LoadEdition_TraitmentProc);
            trt.TraitmentComplete += new DesignProgress.Traitment.TraitmentCompleteEventHandler(LoadEdition_TraitmentComplete);
            //Init du contexte...
            trt.ContextData = selectedReport;
            // ContextData carries the report into TraitmentProc, which returns the filter query
            // through ContextReturnData to TraitmentComplete. When ReplaceTitle is set and the
            // format is left as written, a title Ventes gives the filename "Ventes du
            // {y}-{m}-{d}-{h}-{i}".
            trt.BeginExecute(this.FindForm());
            //Aide à la saisie du nom du fichier...
            if (ReplaceTitle)
                cronReportConfig1.Filename = LoadResources.LoadPack.StringLangFormat(cronReportConfig1.RenderCulture, "{0} du {1}", new string[] { selectedReport.Title[cronReportConfig1.RenderCulture], "{y}-{m}-{d}-{h}-{i}" });
        }

        private void categoriseurAnalyses1_SelectedChange(object sender, EventArgs e)
        {
            if (categoriseurAnalyses1.SelectedItem != null)
            {
                // A selection made by the user also rebuilds the output filename from the report
                // title.
                loadEdition(categoriseurAnalyses1.SelectedItem.Id, true);
            }
        }

        private void LoadEdition_TraitmentComplete(DesignProgress.Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // If precomputing failed, the panel keeps its previous filter query.
            if (Error == null)
                cronReportConfig1.ChangeFilterQuery((string)Source.ContextReturnData);
        }


        private void LoadEdition_TraitmentProc(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
        {
            //Chargement des données de ManagedReport...
            ManagedReports.Elements.EMElementLibrary elem = this._ElementCollection;
            //On charge l'explication des colonnes...
            if (elem == null)
            {
                // Source is passed so the library build can report progress on the same task.
                elem = ManagedReports.Elements.EMElementLibrary.CreateFromBdd(Source, LienSGBDM.SGBDM.ListeConnexions);
                this._ElementCollection = elem;
            }

            // Runs with the current user's parameters, so the precomputed query can differ between
            // users.
            ManagedReports.ManagedReport mr = new ManagedReports.ManagedReport(LienSGBDM.SGBDM.ListeConnexions, Parametre.CurrentUser.Params, elem);
            mr.Parametres = (EMEdition)Source.ContextData;
            //requete...
            mr.PreCompute(Source);

            //Retour mise à jour
            Source.ContextReturnData = mr.FilterQuery;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.panel1 = new VPanel();
            this.cronReportConfig1 = new CronDesigner.LocalControls.CronReportConfig();
            this.vGroupBox1 = new VGroupBox();
            this.categoriseurAnalyses1 = new CategoriseurAnalyses();
            this.vTooltip1 = new VTooltip();
            this.panel1.SuspendLayout();
            this.vGroupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Width = 280;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.cronReportConfig1);
            this.panel1.Controls.Add(this.vGroupBox1);
            this.panel1.Location = new System.Drawing.Point(10, 13);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(680, 439);
            this.panel1.TabIndex = 3;
            this.vTooltip1.SetToolTip(this.panel1, "");
            // 
            // cronReportConfig1
            // 
            this.cronReportConfig1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.cronReportConfig1.BackColor = System.Drawing.SystemColors.Control;
            this.cronReportConfig1.Filename = "";
            this.cronReportConfig1.Location = new System.Drawing.Point(329, 0);
            this.cronReportConfig1.Name = "cronReportConfig1";
            this.cronReportConfig1.ReportFilterActived = true;
            this.cronReportConfig1.SaisieFilename = true;
            this.cronReportConfig1.Size = new System.Drawing.Size(351, 436);
            this.cronReportConfig1.TabIndex = 0;
            this.vTooltip1.SetToolTip(this.cronReportConfig1, "");
            // 
            // vGroupBox1
            // 
            this.vGroupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.vGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            this.vGroupBox1.Controls.Add(this.categoriseurAnalyses1);
            this.vGroupBox1.Location = new System.Drawing.Point(0, 0);
            this.vGroupBox1.Name = "vGroupBox1";
            this.vGroupBox1.Size = new System.Drawing.Size(323, 439);
            this.vGroupBox1.TabIndex = 0;
            this.vGroupBox1.TabStop = false;
            this.vGroupBox1.Text = "Choix de l'édition";
            this.vTooltip1.SetToolTip(this.vGroupBox1, "");
            // 
            // categoriseurAnalyses1
            // 
            this.categoriseurAnalyses1.BackColor = System.Drawing.SystemColors.Control;
            this.categoriseurAnalyses1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.categoriseurAnalyses1.ImgDefaultDossier = "EditionDossier48";
            this.categoriseurAnalyses1.Location = new System.Drawing.Point(3, 16);
            this.categoriseurAnalyses1.Name = "categoriseurAnalyses1";
            this.categoriseurAnalyses1.Size = new System.Drawing.Size(317, 420);
            this.categoriseurAnalyses1.TabIndex = 0;
            this.vTooltip1.SetToolTip(this.categoriseurAnalyses1, "");
            this.categoriseurAnalyses1.SelectedChange += new System.EventHandler(this.categoriseurAnalyses1_SelectedChange);
            // 
            // ArgsMReportConf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel1);
            this.Name = "ArgsMReportConf";
            this.Size = new System.Drawing.Size(700, 467);
            this.vTooltip1.SetToolTip(this, "");
            this.panel1.ResumeLayout(false);
            this.vGroupBox1.ResumeLayout(false);
            this.ResumeLayout(false);
        }

    }

    public class ArgsBonsConf : VUserControl, ICronConfControl
    {
        private VPanel panel1;
        private Listes.BColumnHeader bColumnHeader1;
        private VTooltip vTooltip1;
        private CronDesigner.LocalControls.CronReportConfig cronReportConfig1;
        private VRetractGroup2 vRetractGroup22;
        private VRetractGroup2 vRetractGroup21;
        private CronDesigner.LocalControls.BonEditConfigurator bonEditConfigurator1;

        private CronArgsBon _data = null;

        private System.ComponentModel.IContainer components = null;

        public ArgsBonsConf()
        {
            InitializeComponent();
            // Must follow InitializeComponent, which sets Filters to null; the configurator then
            // works on the output panel's own filter component.
            bonEditConfigurator1.Filters = cronReportConfig1.GetFilterComponent();
        }

        public void PostData(string NoProfil)
        {
            //Post la création de l'enregistrement de Profil
            cronReportConfig1.PostData(NoProfil);
        }


        public string SaveToString()
        {
            _data = new CronArgsBon();
            //On charge les infos de Bons...
            bonEditConfigurator1.SaveTo(_data);

            _data.ReportOptions = cronReportConfig1.Value;
            
            if (_data.ReportOptions == null)
                return "";

            return _data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            _data = SerializableXml<CronArgsBon>.LoadFromXML(XML);
            // Unparsable XML falls back to default arguments, so both child controls are still
            // reset.
            if (_data == null)
                _data = new CronArgsBon();
            //On charge les infos de Bons...
            bonEditConfigurator1.LoadFrom(_data);

            cronReportConfig1.Value = _data.ReportOptions;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.bColumnHeader1 = new Listes.BColumnHeader();
            this.panel1 = new VPanel();
            this.vRetractGroup22 = new VRetractGroup2();
            this.cronReportConfig1 = new CronDesigner.LocalControls.CronReportConfig();
            this.vRetractGroup21 = new VRetractGroup2();
            this.bonEditConfigurator1 = new CronDesigner.LocalControls.BonEditConfigurator();
            this.vTooltip1 = new VTooltip();
            this.panel1.SuspendLayout();
            this.vRetractGroup22.vPanelContainer.SuspendLayout();
            this.vRetractGroup22.SuspendLayout();
            this.vRetractGroup21.vPanelContainer.SuspendLayout();
            this.vRetractGroup21.SuspendLayout();
            this.SuspendLayout();
            // 
            // bColumnHeader1
            // 
            this.bColumnHeader1.ColFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ColForeColor = System.Drawing.Color.Black;
            this.bColumnHeader1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.bColumnHeader1.IconPackImg = null;
            this.bColumnHeader1.MargeColumn = new System.Drawing.Rectangle(0, 0, 0, 0);
            this.bColumnHeader1.SFont = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.bColumnHeader1.Width = 280;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
                        | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.AutoScroll = true;
            this.panel1.BackColor = System.Drawing.SystemColors.Control;
            this.panel1.Controls.Add(this.vRetractGroup22);
            this.panel1.Controls.Add(this.vRetractGroup21);
            this.panel1.Location = new System.Drawing.Point(10, 13);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(680, 439);
            this.panel1.TabIndex = 3;
            this.vTooltip1.SetToolTip(this.panel1, "");
            // 
            // vRetractGroup22
            // 
            this.vRetractGroup22.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vRetractGroup22.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup22.Dock = System.Windows.Forms.DockStyle.Top;
            this.vRetractGroup22.Location = new System.Drawing.Point(0, 530);
            this.vRetractGroup22.MinimumSize = new System.Drawing.Size(1, 1);
            this.vRetractGroup22.Name = "vRetractGroup22";
            this.vRetractGroup22.Size = new System.Drawing.Size(663, 498);
            this.vRetractGroup22.TabIndex = 2;
            this.vRetractGroup22.Title = "Configuration de la sortie";
            this.vTooltip1.SetToolTip(this.vRetractGroup22, "");
            // 
            // vRetractGroup22.vPanelContainer
            // 
            this.vRetractGroup22.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup22.vPanelContainer.Controls.Add(this.cronReportConfig1);
            this.vRetractGroup22.vPanelContainer.Location = new System.Drawing.Point(18, 21);
            this.vRetractGroup22.vPanelContainer.Name = "_vPanelContainer";
            this.vRetractGroup22.vPanelContainer.Size = new System.Drawing.Size(645, 477);
            this.vRetractGroup22.vPanelContainer.TabIndex = 2;
            this.vTooltip1.SetToolTip(this.vRetractGroup22.vPanelContainer, "");
            // 
            // cronReportConfig1
            // 
            this.cronReportConfig1.BackColor = System.Drawing.SystemColors.Control;
            this.cronReportConfig1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cronReportConfig1.Filename = "";
            this.cronReportConfig1.Location = new System.Drawing.Point(0, 0);
            this.cronReportConfig1.Name = "cronReportConfig1";
            this.cronReportConfig1.ReportFilterActived = true;
            this.cronReportConfig1.SaisieFilename = true;
            this.cronReportConfig1.Size = new System.Drawing.Size(645, 477);
            this.cronReportConfig1.TabIndex = 0;
            this.vTooltip1.SetToolTip(this.cronReportConfig1, "");
            // 
            // vRetractGroup21
            // 
            this.vRetractGroup21.AutoValidate = System.Windows.Forms.AutoValidate.EnablePreventFocusChange;
            this.vRetractGroup21.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.Dock = System.Windows.Forms.DockStyle.Top;
            this.vRetractGroup21.Location = new System.Drawing.Point(0, 0);
            this.vRetractGroup21.MinimumSize = new System.Drawing.Size(1, 1);
            this.vRetractGroup21.Name = "vRetractGroup21";
            this.vRetractGroup21.Size = new System.Drawing.Size(663, 530);
            this.vRetractGroup21.TabIndex = 1;
            this.vRetractGroup21.Title = "Configuration des bons à sortir";
            this.vTooltip1.SetToolTip(this.vRetractGroup21, "");
            // 
            // vRetractGroup21.vPanelContainer
            // 
            this.vRetractGroup21.vPanelContainer.BackColor = System.Drawing.SystemColors.Control;
            this.vRetractGroup21.vPanelContainer.Controls.Add(this.bonEditConfigurator1);
            this.vRetractGroup21.vPanelContainer.Location = new System.Drawing.Point(18, 21);
            this.vRetractGroup21.vPanelContainer.Name = "_vPanelContainer";
            this.vRetractGroup21.vPanelContainer.Size = new System.Drawing.Size(645, 509);
            this.vRetractGroup21.vPanelContainer.TabIndex = 2;
            this.vTooltip1.SetToolTip(this.vRetractGroup21.vPanelContainer, "");
            // 
            // bonEditConfigurator1
            // 
            this.bonEditConfigurator1.BackColor = System.Drawing.SystemColors.Control;
            this.bonEditConfigurator1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bonEditConfigurator1.Filters = null;
            this.bonEditConfigurator1.Location = new System.Drawing.Point(0, 0);
            this.bonEditConfigurator1.Name = "bonEditConfigurator1";
            this.bonEditConfigurator1.NoCollection = "";
            this.bonEditConfigurator1.SelectedBons = new CronArgsBon.PlageBon[0];
            this.bonEditConfigurator1.SelectTypeBon = true;
            this.bonEditConfigurator1.Size = new System.Drawing.Size(645, 509);
            this.bonEditConfigurator1.TabIndex = 0;
            this.bonEditConfigurator1.TBon = default(DalvaFen.TypeBon);
            this.bonEditConfigurator1.TEditionBon = default(CronArgsBon.TypeEditionBon);
            this.vTooltip1.SetToolTip(this.bonEditConfigurator1, "");
            this.bonEditConfigurator1.TraPrixHT = false;
            this.bonEditConfigurator1.TraPrixRec = false;
            // 
            // vTooltip1
            // 
            this.vTooltip1.AutoPopDelay = 5000;
            this.vTooltip1.ToolTipTitle = "";
            // 
            // ArgsBonsConf
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Control;
            this.Controls.Add(this.panel1);
            this.Name = "ArgsBonsConf";
            this.Size = new System.Drawing.Size(700, 467);
            this.vTooltip1.SetToolTip(this, "");
            this.panel1.ResumeLayout(false);
            this.vRetractGroup22.vPanelContainer.ResumeLayout(false);
            this.vRetractGroup22.ResumeLayout(false);
            this.vRetractGroup22.PerformLayout();
            this.vRetractGroup21.vPanelContainer.ResumeLayout(false);
            this.vRetractGroup21.ResumeLayout(false);
            this.vRetractGroup21.PerformLayout();
            this.ResumeLayout(false);
        }

    }
}
