/*
 * Edits the settings of the model photo export task and turns them into an XML string and back.
 * The constructor builds every child control, including a filter component whose query joins
 * critmod with modele and the four niveau tables, so it must run before SaveToString or
 * LoadFromString. SaveToString checks the inputs, copies them into an ExportPhotosModeleCronArgs
 * and serializes it. LoadFromString does the reverse.
 */
using System;
using System.Windows.Forms;
using EditionsSpec.Cron;
using LoadResources;
using MelnoBex;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace CronDesigner.CronTabConfControls
{
    /// <summary>
    /// Réglages de la tâche « Exportation des photos des modeles » (051 EditionsSpec.Cron.ExportPhotosModele) :
    /// destination (répertoire, FTP ou e-mail) et nom des fichiers (&lt;Modele&gt;, &lt;Niveau1&gt;-&lt;Niveau4&gt;,
    /// &lt;Ordre&gt;), taille et fond des photos retaillées, modèles filtrés.
    /// </summary>
    public class ArgsExportPhotosModeleConf : VUserControl, ICronConfControl
    {
        private CronDesigner.LocalControls.SendWorkControl sendWorkControl1;
        private VTextBox vTextBoxWidth;
        private VTextBox vTextBoxHeight;
        private VTextBox vTextBoxColor;
        private VCheckBox vCheckBoxStrict;
        private VCheckBox vCheckBoxInform;
        private ExtractionWindow.FiltersControl filtersControl;
        /// <summary>
        /// The same instance drives the filter control's display and is read and written through
        /// XMLFilter on save and load, so both always see the same filters.
        /// </summary>
        private readonly ExtractionWindow.FrontEndFilterComponent _Filter = new ExtractionWindow.FrontEndFilterComponent();

        public ArgsExportPhotosModeleConf()
        {
            sendWorkControl1 = new CronDesigner.LocalControls.SendWorkControl();
            sendWorkControl1.SetBounds(0, 0, 392, 252);
            Controls.Add(sendWorkControl1);
            // The row arguments rise by 27 from 258, which is just past the 252 height of the send
            // control above.
            vTextBoxWidth = ArgsExportPhotosConf.AddLine(this, "Largeur (pixels) :", 258);
            vTextBoxHeight = ArgsExportPhotosConf.AddLine(this, "Hauteur (pixels) :", 285);
            vTextBoxColor = ArgsExportPhotosConf.AddLine(this, "Couleur de fond :", 312);
            vCheckBoxStrict = ArgsExportPhotosConf.AddCheck(this, "Taille stricte (la photo est centrée sur le fond)", 339);
            vCheckBoxInform = ArgsExportPhotosConf.AddCheck(this, "Rendre compte de l'exportation", 366);
            // Les filtres proposés sont ceux des modèles et de leurs niveaux, comme la tâche les applique
            _Filter.FilterQuery("SELECT c.no_critmod FROM critmod AS c " +
                "LEFT JOIN modele AS m ON(c.no_modele = m.no_modele) " +
                "LEFT JOIN niveau1 AS n1 ON(n1.no_niveau1 = c.no_niveau1) " +
                "LEFT JOIN niveau2 AS n2 ON(n2.no_niveau2 = c.no_niveau2) " +
                "LEFT JOIN niveau3 AS n3 ON(n3.no_niveau3 = c.no_niveau3) " +
                "LEFT JOIN niveau4 AS n4 ON(n4.no_niveau4 = c.no_niveau4)");
            filtersControl = new ExtractionWindow.FiltersControl();
            filtersControl.SetBounds(3, 394, 480, 180);
            filtersControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            filtersControl.ExtractComponent = _Filter;
            Controls.Add(filtersControl);
            Size = new System.Drawing.Size(486, 577);
            // Fixing the minimum at the built size stops the anchored filter control from being
            // squeezed below its 480 by 180 layout.
            MinimumSize = Size;
        }

        /// <summary>
        /// Nothing happens after the data is posted.
        /// </summary>
        public void PostData(string NoProfil)
        {
        }

        public string SaveToString()
        {
            int Largeur, Hauteur;
            // An empty string signals invalid input. Because of short-circuiting, the send control
            // is not checked when the size or colour fields fail.
            if (!ArgsExportPhotosConf.LitTaille(vTextBoxWidth, vTextBoxHeight, vTextBoxColor, out Largeur, out Hauteur) || !sendWorkControl1.CheckData()) return "";
            ExportPhotosModeleCronArgs Data = new ExportPhotosModeleCronArgs();
            Data.URL = sendWorkControl1.Destination;
            Data.EmailAddress = sendWorkControl1.EMail;
            Data.EmailSubject = sendWorkControl1.Subject;
            Data.Filename = sendWorkControl1.Filename;
            Data.Filters = _Filter.XMLFilter;
            Data.Width = Largeur;
            Data.Height = Hauteur;
            // The colour is stored trimmed but otherwise as typed.
            Data.HTMLColor = vTextBoxColor.Text.Trim();
            Data.Strict = vCheckBoxStrict.Checked;
            Data.Inform = vCheckBoxInform.Checked;
            return Data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            ExportPhotosModeleCronArgs Data = SerializableXml<ExportPhotosModeleCronArgs>.LoadFromXML(XML);
            // A null result is replaced by a default instance, so the form is still filled instead
            // of throwing on the assignments below.
            if (Data == null) Data = new ExportPhotosModeleCronArgs();
            sendWorkControl1.Destination = Data.URL;
            sendWorkControl1.EMail = Data.EmailAddress;
            sendWorkControl1.Subject = Data.EmailSubject;
            sendWorkControl1.Filename = Data.Filename;
            _Filter.XMLFilter = Data.Filters;
            vTextBoxWidth.Text = Data.Width.ToString();
            vTextBoxHeight.Text = Data.Height.ToString();
            // A missing colour is shown as white, while the width and height are always shown as
            // numbers.
            vTextBoxColor.Text = Data.HTMLColor ?? "#FFFFFF";
            vCheckBoxStrict.Checked = Data.Strict;
            vCheckBoxInform.Checked = Data.Inform;
        }
    }
}
