/*
 * Prints labels for a list of client numbers, one label each, from a label template the user
 * picks. Aperçu starts a background Traitment and passes the chosen template to it through
 * ContextData. On the worker side the template is loaded, a Client-type sheet is built for the
 * stored numbers, and the built result is handed back through ContextReturnData. The completion
 * handler opens a preview of that result when no error was raised.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using DesignProgress;
using EditionsSpec.Etiquettes;
using LoadResources;
using MelnoBex.Templates;
using ObnoTor;
using TemplateObjet;

namespace Clients.Etiquette
{
    /// <summary>
    /// Etiquettes des clients sélectionnés dans la liste des clients : l'utilisateur choisit un
    /// modèle d'étiquette client, la planche (051 PlancheEtiquettes, type Client, une étiquette
    /// par client) est construite en tâche de fond puis ouverte en aperçu avant impression.
    /// </summary>
    public class EtiquetteClient : VForm
    {
        /// <summary>
        /// Client numbers given at construction, read on the background task and passed as an array
        /// to GetPlanche.
        /// </summary>
        private readonly List<string> _NoClients;
        private AvTextBox.AvRechFile avRechFileEtiquette;
        private Label labelEtiquette;
        private VButtonTemplate vButtonApercu;
        private VButtonTemplate vButtonFermer;

        public EtiquetteClient(List<string> NoClients)
        {
            _NoClients = NoClients;
            InitializeComponent();
            // For example, three clients give the title "Etiquettes de 3 client(s)".
            Text = LoadPack.StringFormat("Etiquettes de {0} client(s)", NoClients.Count);
        }

        private void vButtonApercu_Click(object sender, EventArgs e)
        {
            // No template chosen: nothing is started.
            if (avRechFileEtiquette.Choix == string.Empty) return;

            Traitment Creation = new Traitment(LoadPack.Translate("Préparation de la planche d'étiquettes..."));
            Creation.TraitmentProc += new Traitment.TraitmentEventHandler(Creation_TraitmentProc);
            Creation.TraitmentComplete += new Traitment.TraitmentCompleteEventHandler(Creation_TraitmentComplete);
            // The template choice travels with the task, so the worker reads it from Source and
            // not from the control.
            Creation.ContextData = avRechFileEtiquette.Choix;
            Creation.BeginExecute(this);
        }

        private void Creation_TraitmentProc(Traitment Source, ProgressStats Stats)
        {
            VReport.Etiquette.Etiquettes Modele = PlancheEtiquettes.LoadEtiquettes(Source, LienSGBDM.SGBDM.ListeConnexions, (string)Source.ContextData, false);
            // A null template stops the work with an exception; the completion handler then
            // receives it as Error and opens no preview.
            if (Modele == null)
                throw new Exception(LoadPack.Translate("Le modèle d'étiquette n'existe plus."));
            PlancheEtiquettes Planche = PlancheEtiquettes.GetPlanche(Parametre.CurrentUser.Params, LienSGBDM.SGBDM.ListeConnexions, Modele.Normal,
                PlancheEtiquettes.TypePlanche.Client, null, _NoClients.ToArray());
            Planche.OnCreateTraitment(Source);
            // The built sheet is handed back through ContextReturnData, where the completion
            // handler reads it as an IPrintableFormater.
            Source.ContextReturnData = Planche.Build(LienSGBDM.SGBDM.ListeConnexions, Source, LoadPack.CurrentCulture);
        }

        private void Creation_TraitmentComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // If the task failed, ExceptionHandled is left as it is and no preview opens.
            if (Error == null)
                LienSGBDM.Impressions.VPreviewWindow.CreatePreviewBox((VReport.Formaters.IPrintableFormater)Source.ContextReturnData);
        }

        private void vButtonFermer_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            labelEtiquette = new Label();
            avRechFileEtiquette = new AvTextBox.AvRechFile();
            vButtonApercu = new VButtonTemplate();
            vButtonFermer = new VButtonTemplate();
            SuspendLayout();

            labelEtiquette.Location = new System.Drawing.Point(12, 15);
            labelEtiquette.Size = new System.Drawing.Size(130, 20);
            labelEtiquette.Text = LoadPack.Translate("Modèle d'étiquette :");

            avRechFileEtiquette.Location = new System.Drawing.Point(145, 12);
            avRechFileEtiquette.Size = new System.Drawing.Size(250, 20);
            avRechFileEtiquette.TableToUse = AvTextBox.AvRechFile.table.EtiquetteClient;

            vButtonApercu.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vButtonApercu.Location = new System.Drawing.Point(239, 50);
            vButtonApercu.Size = new System.Drawing.Size(75, 23);
            vButtonApercu.Text = LoadPack.Translate("&Aperçu");
            vButtonApercu.Click += new EventHandler(vButtonApercu_Click);

            vButtonFermer.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            vButtonFermer.ButtonTemplate = VButtonTemplateType.Close;
            vButtonFermer.Location = new System.Drawing.Point(320, 50);
            vButtonFermer.Size = new System.Drawing.Size(75, 23);
            vButtonFermer.Text = LoadPack.Translate("&Fermer");
            vButtonFermer.Click += new EventHandler(vButtonFermer_Click);

            AcceptButton = vButtonApercu;
            CancelButton = vButtonFermer;
            ClientSize = new System.Drawing.Size(407, 85);
            Controls.Add(labelEtiquette);
            Controls.Add(avRechFileEtiquette);
            Controls.Add(vButtonApercu);
            Controls.Add(vButtonFermer);
            Name = "EtiquetteClient";
            ResumeLayout(false);
        }
    }
}
