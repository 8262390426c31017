/*
 * Edits the photo-export task: the FTP destination, the size and background colour of the resized
 * photos, the file prefix and two switches. The controls are built in code with AddLine and
 * AddCheck, which are internal static so that other option forms can place labelled lines on any
 * parent. SaveToString checks the size and colour with LitTaille before copying anything into
 * _data, and returns the empty string when the check fails. LoadFromString replaces _data and
 * fills the controls from it.
 */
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

        /// <summary>
        /// Replaced by LoadFromString and updated in place by SaveToString before it is serialized.
        /// </summary>
        private EditionsSpec.Cron.ExportPhotosCronArgs _data = new EditionsSpec.Cron.ExportPhotosCronArgs();

        public ArgsExportPhotosConf()
        {
            ftpConfigurator = new CronDesigner.LocalControls.FTPConfigurator();
            // The FTP settings take the top 144 pixels; the input lines follow from 147 in steps
            // of 27.
            ftpConfigurator.SetBounds(0, 0, 392, 144);
            Controls.Add(ftpConfigurator);
            vTextBoxWidth = AddLine(this, "Largeur (pixels) :", 147);
            vTextBoxHeight = AddLine(this, "Hauteur (pixels) :", 174);
            vTextBoxColor = AddLine(this, "Couleur de fond :", 201);
            vTextBoxFilename = AddLine(this, "Préfixe des fichiers :", 228);
            vCheckBoxStrict = AddCheck(this, "Taille stricte (la photo est centrée sur le fond)", 255);
            vCheckBoxInform = AddCheck(this, "Rendre compte de l'exportation", 282);
            Size = new System.Drawing.Size(392, 310);
            MinimumSize = Size;
        }

        /// <summary>A labelled input line of a task's options window, at Top</summary>
        internal static VTextBox AddLine(Control Parent, string Libelle, int Top)
        {
            VLabel Label = new VLabel();
            Label.Text = LoadPack.Translate(Libelle);
            // The label sits 3 pixels below Top so that its text lines up with the box. The box is
            // anchored right so it widens with its parent.
            Label.SetBounds(3, Top + 3, 100, 20);
            VTextBox Saisie = new VTextBox();
            Saisie.SetBounds(106, Top, 280, 20);
            Saisie.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Parent.Controls.Add(Label);
            Parent.Controls.Add(Saisie);
            return Saisie;
        }

        internal static VCheckBox AddCheck(Control Parent, string Libelle, int Top)
        {
            VCheckBox Case = new VCheckBox();
            Case.Text = LoadPack.Translate(Libelle);
            Case.SetBounds(106, Top, 280, 20);
            Parent.Controls.Add(Case);
            return Case;
        }

        /// <summary>The photos' size and background colour as typed; false, once the user is told, when one is wrong</summary>
        internal static bool LitTaille(VTextBox Width, VTextBox Height, VTextBox Color, out int Largeur, out int Hauteur)
        {
            // The single | makes both TryParse calls run, so both out values are assigned before
            // the || tests read them. A width of abc or 0, for example, is refused.
            if (!int.TryParse(Width.Text.Trim(), out Largeur) | !int.TryParse(Height.Text.Trim(), out Hauteur) || Largeur < 1 || Hauteur < 1)
            {
                MessageBox.Show(LoadPack.Translate("Veuillez indiquer la taille des photos."), LoadPack.Translate("Saisie invalide"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            // The task fills the margins with this colour, given as #RRGGBB
            try { DalvaFen.StringSQL.FromHTMLColorCode(Color.Text.Trim()); }
            catch (ArgumentException)
            {
                // Only ArgumentException is treated as a wrong colour; other exceptions go up to
                // the caller. The parsed value itself is not used.
                MessageBox.Show(LoadPack.Translate("Veuillez indiquer la couleur de fond (#RRVVBB)."), LoadPack.Translate("Saisie invalide"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return false;
            }
            return true;
        }

        public void PostData(string NoProfil)
        {
        }

        public string SaveToString()
        {
            int Largeur, Hauteur;
            // On a refused size or colour, _data is left exactly as it was.
            if (!LitTaille(vTextBoxWidth, vTextBoxHeight, vTextBoxColor, out Largeur, out Hauteur)) return "";
            _data.FTP_URL = ftpConfigurator.URL;
            _data.Width = Largeur;
            _data.Height = Hauteur;
            // Stored trimmed, as it was checked; the file prefix is kept untrimmed.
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
            // A fresh ExportPhotosCronArgs shows its default numbers, which the user must correct
            // before LitTaille lets a save through.
            vTextBoxWidth.Text = _data.Width.ToString();
            vTextBoxHeight.Text = _data.Height.ToString();
            // A missing colour shows #FFFFFF so that the next save passes the colour check.
            vTextBoxColor.Text = _data.HTMLColor ?? "#FFFFFF";
            vTextBoxFilename.Text = _data.Filename;
            vCheckBoxStrict.Checked = _data.Strict;
            vCheckBoxInform.Checked = _data.Inform;
        }
    }
}
