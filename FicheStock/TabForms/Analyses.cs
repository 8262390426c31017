/*
 * Analysis report tab that narrows its mini-report to the model selected on its stock sheet. The
 * constructor hooks a static store-change event, and each firing passes the owning FSMere's
 * selected model to SetNoElem. Load sets the report type, caches the owner and hooks the enclosing
 * sheet's FormClosed so the static handler is removed when the sheet closes. Dispose removes the
 * handler as well.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FicheStock.TabForms
{
    public class Analyses : MReportDesigner.Manager.MiniReporterTab
    {
        FSMere _FS = null;
        private System.ComponentModel.IContainer components = null;
        #region Controles généré

        /// <summary> 
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            // Removing through a new delegate works because delegates for the same method and
            // instance compare equal, and removing it again after FormClosed already did is
            // harmless.
            FSMere.EvModificationDesMagasins -= new EventHandler(FSMere_EvModificationDesMagasins);
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            // 
            // Analyses
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            Name = "Analyses";
            Titre = "Analyses";
            vToolTip.SetToolTip(this, "");
            Load += new EventHandler(Analyses_Load);
            ResumeLayout(false);
        }
        #endregion
        #region constructeurs
        public Analyses()
        {
            InitializeComponent();
            // Not hooked in design mode, and the unhook in Form_FormClosed checks the same flag.
            if (!Parametre.Params.DesignMode)
                FSMere.EvModificationDesMagasins += new EventHandler(FSMere_EvModificationDesMagasins);
        }

        void FSMere_EvModificationDesMagasins(object sender, EventArgs e)
        {
            // The form is fetched lazily because the event can fire before Load has cached it. It is
            // the stock sheet holding the tab (Owner), also while the tab floats in a window of its own.
            if (this._FS == null)
                this._FS = (FSMere)this.Owner;
            string modele = this._FS.GetSelectedModele();
            // An empty selection leaves the current report elements unchanged.
            if (modele != string.Empty)
                this.SetNoElem(new string[] {modele});
        }
        #endregion

        private void Analyses_Load(object sender, EventArgs e)
        {
            TypeRapport(MReportDesigner.Manager.TypeMiniReport.MiniReportFiche);
            if (this._FS == null)
                this._FS = (FSMere)this.Owner;
            Form myForm = this.Parent.FindForm();
            // Closing the enclosing FSMere unhooks the static event, which would otherwise keep
            // this tab referenced after the sheet is gone.
            if (myForm is FSMere)
            {
                FSMere myFSMere = (FSMere)myForm;
                myFSMere.FormClosed += new FormClosedEventHandler(Form_FormClosed);
            }
        }
        void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (!Parametre.Params.DesignMode)
            {
                FSMere.EvModificationDesMagasins -= new EventHandler(FSMere_EvModificationDesMagasins);
            }
        }
    }
}
