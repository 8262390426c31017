/*
 * Builds and previews the sale-price label sheet for one markdown plan. The user picks a label
 * template, and Preview starts a background Traitment that loads the template and builds a
 * Solde-type sheet limited to the plan number given to the constructor. The sort from the
 * parameters object is applied before the sheet is built, and the formatted result goes to the
 * print preview window.
 */
using System;
using System.Windows.Forms;
using DesignProgress;
using TemplateObjet;
using EditionsSpec.Etiquettes;
using LoadResources;
using MelnoBex.Templates;
using ObnoTor;

namespace GestionVte.Solde
{
    /// <summary>
    /// Etiquettes des prix soldés d'un plan de soldes (ListeSolde) : planche 051 de type Solde
    /// limitée au plan, triée selon ParamsEtiquettesSoldeEdit, sur le modèle d'étiquette choisi,
    /// ouverte en aperçu avant impression.
    /// </summary>
    public class EtiquettesSolde : VForm
    {
        private readonly string _NoPlan;
        private readonly ParamsEtiquettesSoldeEdit _Params = new ParamsEtiquettesSoldeEdit();
        private Label vLabelModele;
        private AvTextBox.AvRechFile vModele;
        private VButtonTemplate vApercu;
        private VButtonTemplate vFermer;

        public EtiquettesSolde(string NoPlan)
        {
            _NoPlan = NoPlan;
            InitializeComponent();
        }

        private void vApercu_Click(object sender, EventArgs e)
        {
            // With no template chosen, nothing starts.
            if (vModele.Choix == string.Empty) return;
            Traitment Planche = new Traitment(LoadPack.Translate("Préparation de la planche d'étiquettes..."));
            Planche.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                // The template name is read from ContextData, set just before BeginExecute,
                // instead of from the control.
                VReport.Etiquette.Etiquettes Modele = PlancheEtiquettes.LoadEtiquettes(Source, LienSGBDM.SGBDM.ListeConnexions, (string)Source.ContextData, false);
                if (Modele == null)
                    throw new Exception(LoadPack.Translate("Le modèle d'étiquette n'existe plus."));
                PlancheEtiquettes Etiquettes = PlancheEtiquettes.GetPlanche(Parametre.CurrentUser.Params, LienSGBDM.SGBDM.ListeConnexions, Modele.Normal,
                    PlancheEtiquettes.TypePlanche.Solde, null, _NoPlan);
                // The sort must be set before the sheet is prepared and built, or the labels come
                // out unsorted.
                Etiquettes.ConfigurationTravail.SortingStock = _Params.GetTri();
                Etiquettes.OnCreateTraitment(Source);
                // The built formatter reaches the completion handler through ContextReturnData.
                Source.ContextReturnData = Etiquettes.Build(LienSGBDM.SGBDM.ListeConnexions, Source, LoadPack.CurrentCulture);
            };
            Planche.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // The preview opens only without error; on failure, including a vanished template,
                // ExceptionHandled is left as it is.
                if (Error == null)
                    LienSGBDM.Impressions.VPreviewWindow.CreatePreviewBox((VReport.Formaters.IPrintableFormater)Source.ContextReturnData);
            };
            Planche.ContextData = vModele.Choix;
            Planche.BeginExecute(this);
        }

        private void InitializeComponent()
        {
            vLabelModele = new Label();
            vModele = new AvTextBox.AvRechFile();
            vApercu = new VButtonTemplate();
            vFermer = new VButtonTemplate();
            SuspendLayout();
            // 
            // vLabelModele
            // 
            vLabelModele.Location = new System.Drawing.Point(12, 15);
            vLabelModele.Size = new System.Drawing.Size(130, 20);
            vLabelModele.Text = "Modèle d'étiquette :";
            // 
            // vModele
            // 
            vModele.Location = new System.Drawing.Point(145, 12);
            vModele.Size = new System.Drawing.Size(250, 20);
            vModele.TableToUse = AvTextBox.AvRechFile.table.Etiquette;
            // 
            // vApercu
            // 
            vApercu.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vApercu.Location = new System.Drawing.Point(239, 50);
            vApercu.Size = new System.Drawing.Size(75, 23);
            vApercu.Text = "&Aperçu";
            vApercu.Click += new EventHandler(vApercu_Click);
            // 
            // vFermer
            // 
            vFermer.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vFermer.ButtonTemplate = VButtonTemplateType.Close;
            vFermer.Location = new System.Drawing.Point(320, 50);
            vFermer.Size = new System.Drawing.Size(75, 23);
            vFermer.Text = "&Fermer";
            vFermer.Click += delegate { Close(); };
            // 
            // EtiquettesSolde
            // 
            AcceptButton = vApercu;
            CancelButton = vFermer;
            ClientSize = new System.Drawing.Size(407, 85);
            Controls.Add(vLabelModele);
            Controls.Add(vModele);
            Controls.Add(vApercu);
            Controls.Add(vFermer);
            Name = "EtiquettesSolde";
            Text = "Etiquettes des soldes";
            ResumeLayout(false);
        }
    }
}
