/*
 * Installation-progress wizard page. Launch starts a Traitment whose procedure creates the install
 * directory and then installs each eligible component in priority order. Meanwhile a 200 ms timer
 * copies the Traitment's nb_rec_done counter into the progress bar, and the procedure posts
 * component and step text to the labels through BeginInvoke. When the Traitment completes, the
 * handler records a fatal exception chain or the PostgreSQL-refused message in _Errors, forces the
 * bar to 100 and moves the window to the next screen. GetNext then chooses the error end page
 * whenever _Errors has entries.
 */
using System;
using System.Text;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using SetupRensaren.Utilitaire;

namespace SetupRensaren
{
    /// <summary>
    /// SetupElement affichant le déroulement de l'installation
    /// </summary>
    public class Progress : SetupElement
    {
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label labelIntro1;
        private System.Windows.Forms.Label labelTitle;
        private System.Windows.Forms.Timer timerMaj;
        private System.Windows.Forms.PictureBox pictureBox;
        /// <summary>
        /// Shows the current step inside a component; reset to the translated initialisation text
        /// whenever the component changes.
        /// </summary>
        private System.Windows.Forms.Label labelStep;
        private Label labelComponent;
        #region MAJ Textes

        /// <summary>
        /// Can be called from the installation procedure; BeginInvoke queues the label update on
        /// the control's thread and returns without waiting.
        /// </summary>
        public void SetStep(String Txt)
        {
            this.BeginInvoke(new SetUITxtHandler(_SetStep), Txt);
        }
        public void SetComponent(String Txt)
        {
            this.BeginInvoke(new SetUITxtHandler(_SetComponent), Txt);
        }
        private void _SetStep(string Txt)
        {
            labelStep.Text = Txt + "...";
        }
        private void _SetComponent(string Txt)
        {
            labelComponent.Text = Txt;
            // Each new component starts with a fresh step text, so a step from the previous
            // component is not left showing.
            labelStep.Text = Utils.Translate("Initialisation...");
        }
        private delegate void SetUITxtHandler(string Txt);

        #endregion

        public Traitment InstallTraitment
        {
            get { return _InstallTraitment; }
        }

        /// <summary>
        /// Handed to the error end page together with _Errors; the normal end page does not receive
        /// it.
        /// </summary>
        public readonly List<string> Warnings = new List<string>();

        /// <summary>
        /// Set in Launch and cleared by the completion handler, so a null value tells the timer and
        /// SimulateCancel that no installation is running.
        /// </summary>
        protected Traitment _InstallTraitment = null;

        private List<string> _Errors = new List<string>();

        public class ItemComparer : System.Collections.Generic.IComparer<TComponent>
        {
            public int Compare(TComponent comp1, TComponent comp2)
            {
                // Ascending priority, so lower Priority values are installed first; List.Sort is
                // not stable, so components with equal priority have no guaranteed order.
                return comp1.Priority - comp2.Priority;
            }
        }

        /// <summary>
        /// SetupElement de l'installation des composants
        /// </summary>
        public Progress()
        {
            InitializeComponent();

            Utils.ReplaceTags(labelTitle);
            Utils.ReplaceTags(labelIntro1);
        }

        # region Evenements standards
        //retourner la page suivante
        public override SetupElement GetNext()
        {
            // Any entry, fatal or not (such as the PostgreSQL refusal), routes to the error end
            // page.
            if (_Errors.Count > 0) return new EndInstallWithError(_Errors, Warnings);
            return new EndInstall(ModeInstall.Install);
        }

        //validation de la page
        public override bool Validation()
        {
            // The completion handler sets the bar to 100, so the page only validates once
            // installation has finished.
            if (progressBar1.Value == 100) return true;
            return false;
        }

        //Override de l'affichage de la page
        public override void Launch()
        {
            base.Launch();

            _InstallTraitment = new Traitment();
            // Handlers are attached before BeginExecute so that neither the procedure nor the
            // completion notification can be missed.
            _InstallTraitment.TraitementProc += new Traitment.TraitementProcEventHandler(InstallTraitment_TraitementProc);
            _InstallTraitment.TraitementComplete += new Traitment.TraitementProcEventErrorHandler(InstallTraitment_TraitementComplete);
            _InstallTraitment.BeginExecute(this.FindForm());
        }
        #endregion

        #region traitement d'installation

        //méthode d'installTraitment du traitement
        private void InstallTraitment_TraitementProc(Traitment Source)
        {
            //init du nombre d'étapes
            Source.nb_records = 100;
            // With nb_records at 100, nb_rec_done is read directly as a percentage by the timer.
            Source.nb_rec_done = 0;

            //élément à installer    
            string basePath = SetupWindow.Parametres.InstallPath;

            //calcul du pourcentage d'avancement
            int stepPer = SetupWindow.Parametres.ComponentsToInstall.Count;
            // Guards the division below when no components are selected; the single pass then
            // jumps straight to 100.
            if (stepPer == 0) stepPer = 1;
            // Integer division truncates: with 3 components each adds 33, reaching 99, and the
            // completion handler sets the final 100.
            int percentByComp = 100 / stepPer;

            // Création du répertoire d'installation
            Exception e;
            try
            {
                Directory.CreateDirectory(basePath);
            }
            catch (Exception ex)
            {
                e = ex;
                // Wraps the error with a translated prefix; the completion handler later lists
                // this message and the inner one on separate lines.
                throw new Exception(Utils.Translate("Création du répertoire d'installation : ") + e.Message, e);
            }
            Source.CancelCheck();

            //on trie les composants en fonction de leur priorité d'installation
            SetupWindow.Parametres.ComponentsToInstall.Sort(new ItemComparer());

            //appel de l'installation de tous les composants
            foreach (TComponent comp in SetupWindow.Parametres.ComponentsToInstall)
            {
                // Skipped components add nothing to nb_rec_done, so the bar can stay below 100
                // until completion.
                if (comp.Installable && comp.AvailableForThisSystem)
                {
                    try
                    {
                        SetComponent(Utils.StringFormat("Installation du composant «{0}» : ", comp.Name));
                        // The component receives this page so it can report progress through
                        // SetStep and SetComponent.
                        comp.Install(this);
                        Source.CancelCheck();
                        Source.nb_rec_done += percentByComp;
                    }
                    catch (Exception ex)
                    {
                        e = ex;
                        // The component name is prefixed so the fatal error report identifies
                        // which component failed.
                        throw new Exception(Utils.StringFormat("Composant «{0}» : ", comp.Name) + e.Message, e);
                    }
                }
            }
        }

        /// <summary>
        /// Used for Debug Only
        /// </summary>
        public void SimulateCancel()
        {
            // Copied to a local because the completion handler can null the field at any moment.
            Traitment Ti = _InstallTraitment;
            if (Ti != null)
                Ti.Cancel();
        }

        /// <summary>
        /// PG was cancelled
        /// </summary>
        public bool PgCancelled = false;

        //méthode installTraitmentComplete du traitement
        private void InstallTraitment_TraitementComplete(Traitment Source, Exception ex)
        {
            //on se détache du traîtement
            _InstallTraitment = null;

            //erreur non fatale
            if (ex == null)
            {
                //erreurs non fatales
                if (PgCancelled)
                {
                    // Non-fatal, yet it still goes into _Errors and therefore selects the error
                    // end page.
                    _Errors.Add(Utils.Translate("Vous avez refusé l'installation de PostgreSQL. L'installation s'est donc faîte sans ce composant. Si vous souhaitez l'installer ultérieurement il vous faudra relancer cet assistant d'installation."));
                }
            }
            //erreur fatale
            else
            {
                StringBuilder b = new StringBuilder();
                b.AppendLine(Utils.Translate("Une erreur s'est produite lors de l'installation du logiciel : "));
                // Walks the whole InnerException chain, one "-> " line per level, outermost first.
                for (Exception scan = ex; scan != null; scan = scan.InnerException)
                {
                    b.Append("-> ");
                    b.AppendLine(scan.Message);
                }
                _Errors.Add(b.ToString());
            }

            //message et fin d de l'installation
            Source.nb_rec_done = 100;
            // Forced to 100 so that Validation passes even if the last increments did not reach
            // it.
            progressBar1.Value = 100;
            // Blocks for one second while the full bar is shown, before the next screen is
            // requested.
            Thread.Sleep(1000);
            InformUI();
            ((SetupWindow)this.FindForm()).NextScreen();

        }

        #endregion

        //évents des formulaires
        # region Evenements des formulaires

        //Mise à jour de la barre de progression avec le timer
        private void timerMaj_Tick(object sender, System.EventArgs e)
        {
            // Local copy for the same reason as in SimulateCancel; after completion the timer
            // stops touching the bar.
            Traitment Ti = _InstallTraitment;
            if (Ti != null)
            {
                int nb_rec_done = Ti.nb_rec_done;
                // Assigns only on change, avoiding a redraw every 200 ms.
                if (nb_rec_done != progressBar1.Value)
                    progressBar1.Value = nb_rec_done;
            }
        }

        #endregion

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode ave l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.label3 = new System.Windows.Forms.Label();
            this.labelIntro1 = new System.Windows.Forms.Label();
            this.labelTitle = new System.Windows.Forms.Label();
            this.timerMaj = new System.Windows.Forms.Timer(this.components);
            this.pictureBox = new System.Windows.Forms.PictureBox();
            this.labelStep = new System.Windows.Forms.Label();
            this.labelComponent = new System.Windows.Forms.Label();
            this.panelLeft.SuspendLayout();
            this.panelRight.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // panelLeft
            // 
            this.panelLeft.Controls.Add(this.labelComponent);
            this.panelLeft.Controls.Add(this.labelStep);
            this.panelLeft.Controls.Add(this.progressBar1);
            this.panelLeft.Controls.Add(this.label3);
            this.panelLeft.Controls.Add(this.labelIntro1);
            this.panelLeft.Controls.Add(this.labelTitle);
            // 
            // panelRight
            // 
            this.panelRight.Controls.Add(this.pictureBox);
            // 
            // progressBar1
            // 
            this.progressBar1.Location = new System.Drawing.Point(47, 125);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(252, 14);
            this.progressBar1.TabIndex = 11;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label3.Location = new System.Drawing.Point(44, 109);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(73, 13);
            this.label3.TabIndex = 10;
            this.label3.Text = "Progression";
            // 
            // labelIntro1
            // 
            this.labelIntro1.Location = new System.Drawing.Point(20, 49);
            this.labelIntro1.Name = "labelIntro1";
            this.labelIntro1.Size = new System.Drawing.Size(317, 46);
            this.labelIntro1.TabIndex = 9;
            this.labelIntro1.Text = "Veuillez patienter pendant que l\'installation de [ProductName]. Cette opération p" +
                "eut durer plusieurs minutes.";
            // 
            // labelTitle
            // 
            this.labelTitle.Font = new System.Drawing.Font("Microsoft Sans Serif", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelTitle.Location = new System.Drawing.Point(12, 6);
            this.labelTitle.Name = "labelTitle";
            this.labelTitle.Size = new System.Drawing.Size(325, 38);
            this.labelTitle.TabIndex = 8;
            this.labelTitle.Text = "Installation de [ProductName] en cours";
            // 
            // timerMaj
            // 
            this.timerMaj.Enabled = true;
            this.timerMaj.Interval = 200;
            this.timerMaj.Tick += new System.EventHandler(this.timerMaj_Tick);
            // 
            // pictureBox
            // 
            this.pictureBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pictureBox.Location = new System.Drawing.Point(0, 0);
            this.pictureBox.Name = "pictureBox";
            this.pictureBox.Size = new System.Drawing.Size(323, 304);
            this.pictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox.TabIndex = 1;
            this.pictureBox.TabStop = false;
            // 
            // labelStep
            // 
            this.labelStep.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.labelStep.ForeColor = System.Drawing.SystemColors.ControlDark;
            this.labelStep.Location = new System.Drawing.Point(58, 216);
            this.labelStep.Name = "labelStep";
            this.labelStep.Size = new System.Drawing.Size(241, 68);
            this.labelStep.TabIndex = 12;
            this.labelStep.Text = "-";
            // 
            // labelComponent
            // 
            this.labelComponent.ForeColor = System.Drawing.SystemColors.ControlDarkDark;
            this.labelComponent.Location = new System.Drawing.Point(44, 159);
            this.labelComponent.Name = "labelComponent";
            this.labelComponent.Size = new System.Drawing.Size(272, 36);
            this.labelComponent.TabIndex = 13;
            this.labelComponent.Text = "-";
            // 
            // Progress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "Progress";
            this.panelLeft.ResumeLayout(false);
            this.panelLeft.PerformLayout();
            this.panelRight.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

    }
}
