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
    /// Fiche d'un modèle (no_modele donné au lancement) : son libellé et le conteneur où les
    /// plug-ins insèrent leurs onglets (photos), qui suivent les changements de ses critères ; ses
    /// pages Modèle et Informations complémentaires portent les conteneurs où 031 place ses onglets.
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
            public bool CheckDatas = false;
        }

        public event EventHandler<EventArgsCritModModification> EvCritModModification = null;
        public event EventHandler<EventArgsCritModCheckDatas> EvCritModCheckDatas = null;

        public void OnEvCritModModification(EventArgsCritModModification e)
        {
            if (EvCritModModification != null)
                EvCritModModification(this, e);
        }

        /// <summary>
        /// Collection et saison que prend un nouveau critère du modèle
        /// </summary>
        public long _No_Collection = 0;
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
            if (!(ParamPlug is string)) return;
            _MetierModele = MetierModele.LoadFromModele(new LienSGBDM.ContexteFrontEnd((TemplateObjet.ProgressTraitment)null), (string)ParamPlug, new List<RepMetier.PluginMetier>());
            vLabelModele.Text = _MetierModele.GetModeleLibelle();
        }

        #region Code généré par le Concepteur

        private VLabel vLabelModele;
        private ConteneurTabForm vTabControlMain;
        private VTabPage vTabPageModele, vTabPageInfoComp;
        private ConteneurTabForm vContainerModele, vContainerInfoComp;
        private VButtonTemplate vFermer;

        private void InitializeComponent()
        {
            vLabelModele = new VLabel();
            vTabControlMain = new ConteneurTabForm();
            vTabPageModele = new VTabPage();
            vTabPageInfoComp = new VTabPage();
            vContainerModele = new ConteneurTabForm();
            vContainerInfoComp = new ConteneurTabForm();
            vFermer = new VButtonTemplate();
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
            ClientSize = new System.Drawing.Size(784, 565);
            Controls.Add(vLabelModele);
            Controls.Add(vTabControlMain);
            Controls.Add(vFermer);
            Name = "ParamModeleModif";
            Text = "Modèle";
            ResumeLayout(false);
        }

        #endregion
    }
}
