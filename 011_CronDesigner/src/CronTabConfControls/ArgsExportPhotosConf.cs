using System;
using System.Windows.Forms;
using LoadResources;
using MelnoBex;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace CronDesigner.CronTabConfControls
{
    /// <summary>
    /// Réglages de la tâche « Exportation de photos » (051 EditionsSpec.Cron.ExportPhotos) : serveur
    /// FTP de destination, taille et fond des photos retaillées, préfixe des fichiers.
    /// </summary>
    public class ArgsExportPhotosConf : VUserControl, ICronConfControl
    {
        private CronDesigner.LocalControls.FTPConfigurator ftpConfigurator;
        private VTextBox vTextBoxWidth;
        private VTextBox vTextBoxHeight;
        private VTextBox vTextBoxColor;
        private VTextBox vTextBoxFilename;
        private VCheckBox vCheckBoxStrict;
        private VCheckBox vCheckBoxInform;

        private EditionsSpec.Cron.ExportPhotosCronArgs _data = new EditionsSpec.Cron.ExportPhotosCronArgs();

        public ArgsExportPhotosConf()
        {
            ftpConfigurator = new CronDesigner.LocalControls.FTPConfigurator();
            ftpConfigurator.SetBounds(0, 0, 392, 144);
            Controls.Add(ftpConfigurator);
            vTextBoxWidth = AddLine("Largeur (pixels) :", 0);
            vTextBoxHeight = AddLine("Hauteur (pixels) :", 1);
            vTextBoxColor = AddLine("Couleur de fond :", 2);
            vTextBoxFilename = AddLine("Préfixe des fichiers :", 3);
            vCheckBoxStrict = AddCheck("Taille stricte (la photo est centrée sur le fond)", 4);
            vCheckBoxInform = AddCheck("Rendre compte de l'exportation", 5);
            Size = new System.Drawing.Size(392, 310);
            MinimumSize = Size;
        }

        private VTextBox AddLine(string Libelle, int Ligne)
        {
            VLabel Label = new VLabel();
            Label.Text = LoadPack.Translate(Libelle);
            Label.SetBounds(3, 150 + Ligne * 27, 100, 20);
            VTextBox Saisie = new VTextBox();
            Saisie.SetBounds(106, 147 + Ligne * 27, 280, 20);
            Saisie.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(Label);
            Controls.Add(Saisie);
            return Saisie;
        }

        private VCheckBox AddCheck(string Libelle, int Ligne)
        {
            VCheckBox Case = new VCheckBox();
            Case.Text = LoadPack.Translate(Libelle);
            Case.SetBounds(106, 147 + Ligne * 27, 280, 20);
            Controls.Add(Case);
            return Case;
        }

        public void PostData(string NoProfil)
        {
        }

        public string SaveToString()
        {
            int Largeur, Hauteur;
            if (!int.TryParse(vTextBoxWidth.Text.Trim(), out Largeur) || !int.TryParse(vTextBoxHeight.Text.Trim(), out Hauteur) || Largeur < 1 || Hauteur < 1)
            {
                MessageBox.Show(LoadPack.Translate("Veuillez indiquer la taille des photos."), LoadPack.Translate("Saisie invalide"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return "";
            }
            // The task fills the margins with this colour, given as #RRGGBB
            try { DalvaFen.StringSQL.FromHTMLColorCode(vTextBoxColor.Text.Trim()); }
            catch (ArgumentException)
            {
                MessageBox.Show(LoadPack.Translate("Veuillez indiquer la couleur de fond (#RRVVBB)."), LoadPack.Translate("Saisie invalide"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return "";
            }
            _data.FTP_URL = ftpConfigurator.URL;
            _data.Width = Largeur;
            _data.Height = Hauteur;
            _data.HTMLColor = vTextBoxColor.Text.Trim();
            _data.Filename = vTextBoxFilename.Text;
            _data.Strict = vCheckBoxStrict.Checked;
            _data.Inform = vCheckBoxInform.Checked;
            return _data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            _data = SerializableXml<EditionsSpec.Cron.ExportPhotosCronArgs>.LoadFromXML(XML);
            if (_data == null) _data = new EditionsSpec.Cron.ExportPhotosCronArgs();
            ftpConfigurator.URL = _data.FTP_URL;
            vTextBoxWidth.Text = _data.Width.ToString();
            vTextBoxHeight.Text = _data.Height.ToString();
            vTextBoxColor.Text = _data.HTMLColor ?? "#FFFFFF";
            vTextBoxFilename.Text = _data.Filename;
            vCheckBoxStrict.Checked = _data.Strict;
            vCheckBoxInform.Checked = _data.Inform;
        }
    }
}
