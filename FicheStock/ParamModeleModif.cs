/*
 * Opens one model, identified by the model number passed as the plug-in parameter, and shows its
 * label and criteria. On Load it loads the model, binds the criteria control to the model and this
 * form, then publishes the form as context to its tab containers so that hosted plug-in tabs can
 * read the open model. Validate first raises a check event that any subscriber can use to block
 * the save. It then saves the model in a background treatment and closes the form only if saving
 * succeeded. Criterion edits reach subscribers through OnEvCritModModification, which carries the
 * affected criterion or none for the whole model.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MelnoBex;
using MelnoBex.Templates;
using norteRo.Metier.Mouvement;
using ObnoTor;
using ObnoTor.FormFlottante;
using RepGestionBase.Replication;

namespace FicheStock
{
    /// <summary>
    /// Fiche d'un modèle (no_modele donné au lancement, par la fiche stock) : son libellé, ses coloris
    /// (critères : niveaux, collection, saison) sur sa page Modèle, écrits par « Valider », et le
    /// conteneur où les plug-ins insèrent leurs onglets (photos), qui suivent les changements de ses
    /// critères ; ses pages Modèle et Informations complémentaires portent les conteneurs où 031 place
    /// ses onglets.
    /// </summary>
    public class ParamModeleModif : VForm
    {
        /// <summary>
        /// Un critère du modèle a changé ; sans critère précis, c'est tout le modèle
        /// </summary>
        public class EventArgsCritModModification : EventArgs
        {
            public readonly MagicNumber MagicCritMod = null;

            public EventArgsCritModModification(MagicNumber MagicCritMod)
            {
                this.MagicCritMod = MagicCritMod;
            }

            public EventArgsCritModModification() : this(null)
            {
            }
        }

        /// <summary>
        /// Contrôle des critères : un abonné met CheckDatas à true s'il trouve une erreur
        /// </summary>
        public class EventArgsCritModCheckDatas : EventArgs
        {
            /// <summary>
            /// Starts false; a single subscriber setting it to true is enough to stop
            /// vValider_Click before saving.
            /// </summary>
            public bool CheckDatas = false;
        }

        public event EventHandler<EventArgsCritModModification> EvCritModModification = null;
        public event EventHandler<EventArgsCritModCheckDatas> EvCritModCheckDatas = null;

        public void OnEvCritModModification(EventArgsCritModModification e)
        {
            // With no subscriber the raise does nothing.
            if (EvCritModModification != null)
                EvCritModModification(this, e);
        }

        /// <summary>
        /// Collection et saison que prend un nouveau critère du modèle
        /// </summary>
        public long _No_Collection = 0;
        /// <summary>
        /// Labels are kept alongside the numbers because the MetierModele collection and season
        /// setters take both a number and a label.
        /// </summary>
        public string _CollectionLib = "";
        public long _No_Saison = 0;
        public string _SaisonLib = "";

        /// <summary>
        /// Le modèle ouvert
        /// </summary>
        public MetierModele _MetierModele = null;

        public ParamModeleModif()
        {
            InitializeComponent();
            Load += ParamModeleModif_Load;
        }

        private void ParamModeleModif_Load(object sender, EventArgs e)
        {
            // Without a string parameter nothing loads and _MetierModele stays null, so Validate
            // later returns without saving.
            if (!(ParamPlug is string)) return;
            // The parameter is used as a model number and loaded through a front-end context with
            // no progress reporting.
            _MetierModele = MetierModele.LoadFromModele(new LienSGBDM.ContexteFrontEnd((TemplateObjet.ProgressTraitment)null), (string)ParamPlug, new List<RepMetier.PluginMetier>());
            vLabelModele.Text = _MetierModele.GetModeleLibelle();
            // Ses critères sur sa page ; les onglets des plug-ins prennent la fiche
            avListeCriteres.SetCriteres(_MetierModele, this);
            // This runs after the model is loaded, so tabs that receive this form as context
            // already find _MetierModele set.
            vTabControlMain.ReturnControls(this);
            vContainerModele.PublishContextChanged(this);
            vContainerInfoComp.PublishContextChanged(this);
        }

        /// <summary>Les critères contrôlés, le modèle est écrit en tâche de fond, puis la fiche fermée</summary>
        private void vValider_Click(object sender, EventArgs e)
        {
            EventArgsCritModCheckDatas Controle = new EventArgsCritModCheckDatas();
            // The check runs before the null test, so subscribers are consulted even when no model
            // was loaded.
            if (EvCritModCheckDatas != null) EvCritModCheckDatas(this, Controle);
            if (_MetierModele == null || Controle.CheckDatas) return;
            DesignProgress.Traitment Ecriture = new DesignProgress.Traitment();
            Ecriture.TraitmentProc += delegate(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats) { _MetierModele.Sauvegarde(new LienSGBDM.ContexteFrontEnd(Source)); };
            // On error the form stays open, leaving the model unsaved and the user free to try
            // again or close.
            Ecriture.TraitmentComplete += delegate(DesignProgress.Traitment Source, Exception Erreur, ref bool Traitee) { if (Erreur == null) Close(); };
            Ecriture.BeginExecute(this);
        }

        #region Code généré par le Concepteur

        private VLabel vLabelModele;
        private ConteneurTabForm vTabControlMain;
        private VTabPage vTabPageModele, vTabPageInfoComp;
        private ConteneurTabForm vContainerModele, vContainerInfoComp;
        private VButtonTemplate vFermer, vValider;
        private Modele.AvListeCriteres avListeCriteres;

        private void InitializeComponent()
        {
            vLabelModele = new VLabel();
            vTabControlMain = new ConteneurTabForm();
            vTabPageModele = new VTabPage();
            vTabPageInfoComp = new VTabPage();
            vContainerModele = new ConteneurTabForm();
            vContainerInfoComp = new ConteneurTabForm();
            vFermer = new VButtonTemplate();
            vValider = new VButtonTemplate();
            avListeCriteres = new Modele.AvListeCriteres();
            SuspendLayout();
            vLabelModele.Location = new System.Drawing.Point(12, 9);
            vLabelModele.Size = new System.Drawing.Size(600, 20);
            vLabelModele.Name = "vLabelModele";
            vTabControlMain.Location = new System.Drawing.Point(12, 38);
            vTabControlMain.Size = new System.Drawing.Size(760, 482);
            vTabControlMain.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            vTabControlMain.Name = "vTabControlMain";
            vTabControlMain.TabPages.Add(vTabPageModele);
            vTabControlMain.TabPages.Add(vTabPageInfoComp);
            vTabPageModele.Text = "Modèle";
            vTabPageModele.Name = "vTabPageModele";
            vTabPageModele.Controls.Add(vContainerModele);
            vTabPageModele.Controls.Add(avListeCriteres);
            avListeCriteres.Dock = DockStyle.Top;
            avListeCriteres.Name = "avListeCriteres";
            vTabPageInfoComp.Text = "Informations complémentaires";
            vTabPageInfoComp.Name = "vTabPageInfoComp";
            vTabPageInfoComp.Controls.Add(vContainerInfoComp);
            vContainerModele.Dock = DockStyle.Fill;
            vContainerModele.Name = "vContainerModele";
            vContainerInfoComp.Dock = DockStyle.Fill;
            vContainerInfoComp.Name = "vContainerInfoComp";
            vFermer.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vFermer.ButtonTemplate = VButtonTemplateType.Close;
            vFermer.Location = new System.Drawing.Point(697, 530);
            vFermer.Size = new System.Drawing.Size(75, 23);
            vFermer.Text = "&Fermer";
            vFermer.Click += delegate { Close(); };
            CancelButton = vFermer;
            vValider.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vValider.ButtonTemplate = VButtonTemplateType.OK;
            vValider.Location = new System.Drawing.Point(616, 530);
            vValider.Size = new System.Drawing.Size(75, 23);
            vValider.Name = "vValider";
            vValider.Click += vValider_Click;
            ClientSize = new System.Drawing.Size(784, 565);
            Controls.Add(vLabelModele);
            Controls.Add(vTabControlMain);
            Controls.Add(vFermer);
            Controls.Add(vValider);
            Name = "ParamModeleModif";
            Text = "Modèle";
            ResumeLayout(false);
        }

        #endregion
    }
}
