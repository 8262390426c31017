/*
 * Builds in code the form of the data-export task: a list of query blocks, four text boxes for the
 * selected block, then the union text, the CSV settings and the send control. _data is the
 * ExportCronArgs being edited. Blocks are edited in place: selecting one loads its four Base64
 * parts into the boxes, and each keystroke writes all four back into that same block. SaveToString
 * copies the other fields into _data and serializes it. LoadFromString replaces _data, refreshes
 * every control and rebuilds the block list last.
 */
using System;
using System.Text;
using System.Windows.Forms;
using EditionsSpec.Cron;
using LoadResources;
using MelnoBex;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace CronDesigner.CronTabConfControls
{
    /// <summary>
    /// Réglages de la tâche « Exportation de données » (051 EditionsSpec.Cron.Export) : les blocs de
    /// requête réunis par UNION (champs, tables, condition, suite), le format CSV et la destination
    /// du fichier, dont le nom peut porter le code du magasin ({mag:3}) pour un fichier par magasin.
    /// </summary>
    public class ArgsExportConf : VUserControl, ICronConfControl
    {
        private ListBox listBoxBlocs;
        private VButton vButtonAjouter;
        private VButton vButtonSupprimer;
        private VTextBox vTextBoxFields;
        private VTextBox vTextBoxJoin;
        private VTextBox vTextBoxWhere;
        private VTextBox vTextBoxNext;
        private VTextBox vTextBoxUnion;
        private VTextBox vTextBoxSeparateur;
        private VTextBox vTextBoxEncapsulateur;
        private ComboBox comboBoxEncapsulation;
        private ComboBox comboBoxEncodage;
        private VCheckBox vCheckBoxEOF;
        private VCheckBox vCheckBoxDate;
        private DateTimePicker dateTimePickerDate;
        private CronDesigner.LocalControls.SendWorkControl sendWorkControl1;

        /// <summary>
        /// The arguments being edited. LoadFromString replaces this object, and the add and remove
        /// buttons change its ListRequet.
        /// </summary>
        private ExportCronArgs _data = new ExportCronArgs();
        /// <summary>
        /// The block that the four query boxes write into. It is null while no block is selected
        /// and while the boxes are being refilled, so those text changes are ignored.
        /// </summary>
        private ExportCronArgs.BlockRequet _Bloc = null;

        public ArgsExportConf()
        {
            listBoxBlocs = new ListBox();
            listBoxBlocs.SetBounds(3, 3, 120, 160);
            listBoxBlocs.SelectedIndexChanged += new EventHandler(listBoxBlocs_SelectedIndexChanged);
            Controls.Add(listBoxBlocs);
            vButtonAjouter = new VButton();
            vButtonAjouter.Text = LoadPack.Translate("Ajouter");
            vButtonAjouter.SetBounds(3, 168, 58, 23);
            vButtonAjouter.Click += new EventHandler(vButtonAjouter_Click);
            Controls.Add(vButtonAjouter);
            vButtonSupprimer = new VButton();
            vButtonSupprimer.Text = LoadPack.Translate("Supprimer");
            vButtonSupprimer.SetBounds(65, 168, 58, 23);
            vButtonSupprimer.Click += new EventHandler(vButtonSupprimer_Click);
            Controls.Add(vButtonSupprimer);
            // A height above 20 makes a box multiline. That gives the four query parts 40 or 36
            // pixels, while the union and CSV fields stay single-line.
            vTextBoxFields = AddLine("SELECT", 3, 40);
            vTextBoxJoin = AddLine("FROM", 46, 40);
            vTextBoxWhere = AddLine("WHERE", 89, 36);
            vTextBoxNext = AddLine("Suite", 128, 36);
            vTextBoxUnion = AddLine("Après l'union", 200, 20);
            vTextBoxSeparateur = AddLine("Séparateur", 226, 20);
            vTextBoxEncapsulateur = AddLine("Encapsulateur", 252, 20);
            comboBoxEncapsulation = AddCombo("Encapsulation", 278, typeof(ExportTypeEncapsulationChamps));
            comboBoxEncodage = AddCombo("Encodage", 304, typeof(ExportEncodage));
            vCheckBoxEOF = AddCheck("Ligne EOF en fin de fichier", 330);
            vCheckBoxDate = AddCheck("Date fixe pour <date> (sinon le jour de l'exportation)", 356);
            dateTimePickerDate = new DateTimePicker();
            dateTimePickerDate.SetBounds(228, 382, 200, 20);
            Controls.Add(dateTimePickerDate);
            sendWorkControl1 = new CronDesigner.LocalControls.SendWorkControl();
            sendWorkControl1.SetBounds(3, 410, 560, 200);
            // Starts from the file name of a new ExportCronArgs until LoadFromString sets the
            // saved one.
            sendWorkControl1.Filename = _data.Name;
            Controls.Add(sendWorkControl1);
            // Only the four block parts follow the current block; the union, separator and other
            // fields are read only on save.
            foreach (Control Saisie in new Control[] { vTextBoxFields, vTextBoxJoin, vTextBoxWhere, vTextBoxNext })
                Saisie.TextChanged += new EventHandler(Bloc_TextChanged);
            Size = new System.Drawing.Size(570, 615);
            MinimumSize = Size;
        }

        private VTextBox AddLine(string Libelle, int Haut, int Hauteur)
        {
            VLabel Label = new VLabel();
            Label.Text = LoadPack.Translate(Libelle);
            Label.SetBounds(130, Haut + 3, 95, 20);
            VTextBox Saisie = new VTextBox();
            // A single-line text box keeps the height of its font, so Multiline is what lets the
            // 36- and 40-pixel heights take effect.
            Saisie.Multiline = Hauteur > 20;
            Saisie.SetBounds(228, Haut, 335, Hauteur);
            Saisie.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(Label);
            Controls.Add(Saisie);
            return Saisie;
        }

        private ComboBox AddCombo(string Libelle, int Haut, Type Enumeration)
        {
            VLabel Label = new VLabel();
            Label.Text = LoadPack.Translate(Libelle);
            Label.SetBounds(130, Haut + 3, 95, 20);
            ComboBox Choix = new ComboBox();
            Choix.DropDownStyle = ComboBoxStyle.DropDownList;
            Choix.SetBounds(228, Haut, 200, 20);
            foreach (object Valeur in Enum.GetValues(Enumeration))
                Choix.Items.Add(Valeur);
            Controls.Add(Label);
            Controls.Add(Choix);
            return Choix;
        }

        private VCheckBox AddCheck(string Libelle, int Haut)
        {
            VCheckBox Case = new VCheckBox();
            Case.Text = LoadPack.Translate(Libelle);
            Case.SetBounds(228, Haut, 335, 20);
            Controls.Add(Case);
            return Case;
        }

        /// <summary>
        /// Decodes Base64 of UTF-8 text; an empty string gives empty text without decoding.
        /// </summary>
        private static string Texte(string B64)
        {
            return B64 == "" ? "" : Encoding.UTF8.GetString(Convert.FromBase64String(B64));
        }

        /// <summary>
        /// Stored query parts are kept as Base64 of their UTF-8 bytes; empty text encodes to the
        /// empty string.
        /// </summary>
        private static string B64(string Texte)
        {
            return Convert.ToBase64String(Encoding.UTF8.GetBytes(Texte));
        }

        private void ListerBlocs()
        {
            // Rebuilds the labels from the block count: 3 blocks give Bloc 1 to Bloc 3, and index
            // 2 is then selected.
            listBoxBlocs.Items.Clear();
            for (int i = 0; i < _data.ListRequet.Count; i++)
                listBoxBlocs.Items.Add(LoadPack.StringFormat("Bloc {0}", i + 1));
            listBoxBlocs.SelectedIndex = _data.ListRequet.Count - 1;
            if (_data.ListRequet.Count == 0) listBoxBlocs_SelectedIndexChanged(this, EventArgs.Empty);
        }

        private void listBoxBlocs_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Cleared first because the Text assignments below raise TextChanged, which would
            // otherwise write the new block's text into the previous block.
            _Bloc = null;
            // With no selection the boxes show the fields of a fresh BlockRequet, and _Bloc stays
            // null, so text typed then is not kept.
            ExportCronArgs.BlockRequet Bloc = listBoxBlocs.SelectedIndex >= 0 ? _data.ListRequet[listBoxBlocs.SelectedIndex] : new ExportCronArgs.BlockRequet();
            vTextBoxFields.Text = Texte(Bloc.b64SqlQueryFields);
            vTextBoxJoin.Text = Texte(Bloc.b64SqlQueryJoin);
            vTextBoxWhere.Text = Texte(Bloc.b64SqlQueryWhere);
            vTextBoxNext.Text = Texte(Bloc.b64SqlQueryNext);
            // Only set once all four boxes hold the selected block's text.
            _Bloc = listBoxBlocs.SelectedIndex >= 0 ? Bloc : null;
        }

        private void Bloc_TextChanged(object sender, EventArgs e)
        {
            // Each change re-encodes all four boxes, not just the one edited, so the block always
            // matches what is shown.
            if (_Bloc == null) return;
            _Bloc.b64SqlQueryFields = B64(vTextBoxFields.Text);
            _Bloc.b64SqlQueryJoin = B64(vTextBoxJoin.Text);
            _Bloc.b64SqlQueryWhere = B64(vTextBoxWhere.Text);
            _Bloc.b64SqlQueryNext = B64(vTextBoxNext.Text);
        }

        private void vButtonAjouter_Click(object sender, EventArgs e)
        {
            // ListerBlocs selects the last block, so the new empty block becomes the one being
            // edited.
            _data.ListRequet.Add(new ExportCronArgs.BlockRequet());
            ListerBlocs();
        }

        private void vButtonSupprimer_Click(object sender, EventArgs e)
        {
            // After removal the list is rebuilt, and the selection moves to the last remaining
            // block, or the boxes are blanked if none is left.
            if (listBoxBlocs.SelectedIndex < 0) return;
            _data.ListRequet.RemoveAt(listBoxBlocs.SelectedIndex);
            ListerBlocs();
        }

        public void PostData(string NoProfil)
        {
        }

        public string SaveToString()
        {
            // Returns before anything is copied when the send control rejects its data, so _data
            // keeps its earlier values.
            if (!sendWorkControl1.CheckData()) return "";
            _data.FTP_URL = sendWorkControl1.Destination;
            _data.EmailAddress = sendWorkControl1.EMail;
            _data.EmailSubject = sendWorkControl1.Subject;
            _data.Name = sendWorkControl1.Filename;
            // A union text made only of spaces is stored as empty; otherwise the text is encoded
            // as typed, without trimming.
            _data.b64SqlQueryUnion = vTextBoxUnion.Text.Trim() == "" ? "" : B64(vTextBoxUnion.Text);
            _data.Separateur = vTextBoxSeparateur.Text;
            // Only the first character is kept, so typing two quote characters stores one. An
            // empty box leaves the previous Encapsulateur unchanged.
            if (vTextBoxEncapsulateur.Text != "") _data.Encapsulateur = vTextBoxEncapsulateur.Text[0];
            _data.TypeEncapsulation = (ExportTypeEncapsulationChamps)comboBoxEncapsulation.SelectedItem;
            _data.Encodage = (ExportEncodage)comboBoxEncodage.SelectedItem;
            _data.OptionEOF = vCheckBoxEOF.Checked;
            _data.UseDate = vCheckBoxDate.Checked;
            // Only the day is kept; the time part of the picker is dropped.
            _data.Date = dateTimePickerDate.Value.Date;
            return _data.ToXml();
        }

        public void LoadFromString(string XML)
        {
            _data = SerializableXml<ExportCronArgs>.LoadFromXML(XML);
            // Unreadable XML starts from a new ExportCronArgs with no blocks.
            if (_data == null) _data = new ExportCronArgs();
            sendWorkControl1.Destination = _data.FTP_URL;
            sendWorkControl1.EMail = _data.EmailAddress;
            sendWorkControl1.Subject = _data.EmailSubject;
            sendWorkControl1.Filename = _data.Name;
            vTextBoxUnion.Text = Texte(_data.b64SqlQueryUnion);
            vTextBoxSeparateur.Text = _data.Separateur;
            vTextBoxEncapsulateur.Text = _data.Encapsulateur.ToString();
            comboBoxEncapsulation.SelectedItem = _data.TypeEncapsulation;
            comboBoxEncodage.SelectedItem = _data.Encodage;
            vCheckBoxEOF.Checked = _data.OptionEOF;
            vCheckBoxDate.Checked = _data.UseDate;
            // DateTimePicker throws for a value below MinDate, so a default date, such as an unset
            // DateTime, leaves the picker as it is.
            if (_data.Date > dateTimePickerDate.MinDate) dateTimePickerDate.Value = _data.Date;
            // Runs last so that the blocks of the new _data are listed, the last one is selected
            // and _Bloc points into the new object.
            ListerBlocs();
        }
    }
}
