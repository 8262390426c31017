/*
 * Edits one touch keyboard record: its label and an ordered list of keys, each key edited in a
 * FicheTouche dialog. The record is read with a parameterized query whose donnees text becomes a
 * ToucheTactiles list through ToucheTactiles.Lire. It is saved by serializing the list back with
 * Donnees() inside add, update or delete instructions sent to the replicator, and any answer other
 * than OK raises a RepException. _Touches is shared by the list box, the preview and saving, and
 * each change to it is followed by Afficher so both views stay in step. FicheTouche changes a key
 * only on Valider, and its nested SaisieSequence records key codes instead of text.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DesignProgress;
using LienSGBDM;
using LoadResources;
using MelnoBex;
using ObnoTor;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateRecord;

namespace GestionVte.Tactile
{
    /// <summary>
    /// Fiche d'un clavier tactile (table clavierstactile), ouverte par la liste ClaviersTactile : son
    /// libellé et ses touches, ajoutées ou modifiées dans FicheTouche, supprimées par ModifBouton,
    /// placées sur l'aperçu comme la caisse les place (ControleTactile). Les touches sont écrites dans
    /// donnees sous la forme que ToucheTactiles relit.
    /// </summary>
    public class ModifClavierTactile : RecordObjectControl
    {
        /// <summary>
        /// Keys of the keyboard being edited; creation and loading replace the list instead of
        /// clearing it, and the handlers read the field when they run, so they always see the
        /// current list.
        /// </summary>
        private ToucheTactiles _Touches = new ToucheTactiles();
        private readonly VGroupBox vGroupMain = new VGroupBox();
        private readonly VTextBox vTextBoxLibelle = new VTextBox();
        private readonly ListBox vTouches = new ListBox();
        private readonly VButton vAjouter = new VButton();
        private readonly VButton vModifier = new VButton();
        private readonly VButton vSupprimer = new VButton();
        private readonly Panel vPanelApercu = new Panel();
        /// <summary>
        /// Preview laid out from _Touches by Afficher, inside a scrolling panel.
        /// </summary>
        private readonly ControleTactile vApercu = new ControleTactile();

        public ModifClavierTactile()
        {
            VLabel LabelLibelle = new VLabel();
            LabelLibelle.Text = LoadPack.Translate("&Libellé");
            LabelLibelle.SetBounds(8, 23, 80, 17);
            vTextBoxLibelle.SetBounds(90, 20, 200, 20);
            vTextBoxLibelle.Name = "vTextBoxLibelle";
            VLabel LabelTouches = new VLabel();
            LabelTouches.Text = LoadPack.Translate("Touches");
            LabelTouches.SetBounds(8, 50, 80, 17);
            vTouches.SetBounds(8, 70, 282, 150);
            vTouches.Name = "vTouches";
            // Double-clicking a key does the same as Modify.
            vTouches.DoubleClick += delegate { Modifier(); };
            vAjouter.Text = LoadPack.Translate("Ajouter");
            vAjouter.SetBounds(8, 226, 90, 24);
            // Add opens the dialog on a blank key.
            vAjouter.Click += delegate { Ouvrir(null); };
            vModifier.Text = LoadPack.Translate("Modifier");
            vModifier.SetBounds(104, 226, 90, 24);
            vModifier.Click += delegate { Modifier(); };
            vSupprimer.Text = LoadPack.Translate("Supprimer");
            vSupprimer.SetBounds(200, 226, 90, 24);
            vSupprimer.Click += vSupprimer_Click;
            vPanelApercu.SetBounds(300, 20, 300, 230);
            vPanelApercu.AutoScroll = true;
            vPanelApercu.BorderStyle = BorderStyle.FixedSingle;
            vPanelApercu.Controls.Add(vApercu);
            vGroupMain.Dock = DockStyle.Fill;
            vGroupMain.Controls.AddRange(new Control[] { LabelLibelle, vTextBoxLibelle, LabelTouches, vTouches, vAjouter, vModifier, vSupprimer, vPanelApercu });
            Controls.Add(vGroupMain);
            Size = new Size(610, 260);
            Name = "ModifClavierTactile";
            // Fills the views once so the Modify and Delete buttons start disabled.
            Afficher();
        }

        protected override string GetSQLTableName() { return "clavierstactile"; }
        protected override string GetTitleOnCreate() { return LoadPack.Translate("Création d'un clavier tactile"); }
        protected override string GetTitleOnUpdate() { return LoadPack.Translate("Modification d'un clavier tactile"); }

        /// <summary>Les touches en liste, et placées sur l'aperçu comme le clavier du bas de la caisse</summary>
        private void Afficher()
        {
            // Entries keep the order of _Touches, so SelectedIndex indexes the list directly. The
            // button text is shown, or the name when the text is empty.
            vTouches.Items.Clear();
            foreach (ToucheTactile t in _Touches)
                vTouches.Items.Add(t.TextBouton != "" ? t.TextBouton : t.Nom);
            // Modify and Delete are usable only while there is at least one key.
            vModifier.Enabled = vSupprimer.Enabled = _Touches.Count > 0;
            vApercu.Build(_Touches, Commun.Cases, false);
        }

        private void Modifier()
        {
            // Without a selection nothing opens.
            if (vTouches.SelectedIndex >= 0) Ouvrir(_Touches[vTouches.SelectedIndex]);
        }

        /// <summary>Fiche d'une touche : une touche neuve (Touche nulle) est ajoutée au clavier une fois validée</summary>
        private void Ouvrir(ToucheTactile Touche)
        {
            // An existing key is edited in place, so Valider changes the object already in
            // _Touches. A new key is added only when the dialog closes with OK, so cancelling
            // leaves the list unchanged.
            FicheTouche Fiche = new FicheTouche(Touche ?? new ToucheTactile());
            // The dialog is shown modelessly, so the refresh is done in FormClosed rather than
            // after the call.
            Fiche.Owner = FindForm();
            Fiche.FormClosed += delegate
            {
                if (Fiche.DialogResult != DialogResult.OK) return;
                // Touche is the captured argument, still null for a new key; an edited key is
                // already in the list.
                if (Touche == null) _Touches.Add(Fiche.Touche);
                Afficher();
            };
            Fiche.Show();
        }

        private void vSupprimer_Click(object sender, EventArgs e)
        {
            // Without a selection nothing is deleted.
            if (vTouches.SelectedIndex < 0) return;
            ModifBouton Suppression = new ModifBouton();
            // Removal goes through ModifBouton with the key list as its browse context; the
            // delegate passed last calls Afficher to refresh both views.
            Suppression.SetBrowseContext(_Touches);
            Suppression.DeleteRecord(new object[] { _Touches[vTouches.SelectedIndex] }, null, delegate { Afficher(); });
        }

        protected override void OnOpeningCreation()
        {
            // A fresh list, so a creation does not carry over keys from a previously shown record.
            _Touches = new ToucheTactiles();
            vTextBoxLibelle.Text = "";
            Afficher();
        }

        protected override object LoadingData(Traitment ReadingTraitment)
        {
            // Stays null when no row matches, which DataLoaded treats as nothing to show.
            object[] Donnees = null;
            SQLDirectReader Lecteur = new SQLDirectReader(SGBDM.ListeConnexions);
            Lecteur.RawTraitement += delegate(SQLDirectReader Reader)
            {
                using (System.Data.IDbCommand Commande = Reader.SQLConnection.CreateCommand())
                {
                    // COALESCE turns a null label or data into empty strings, so GetString never
                    // meets DBNull. The reference is sent as text and cast to int8 in SQL.
                    Commande.CommandText = "SELECT COALESCE(libelle, ''), COALESCE(donnees, '') FROM clavierstactile WHERE no_clavierstactile = CAST(@p0 AS int8)";
                    System.Data.IDbDataParameter Parametre = Commande.CreateParameter();
                    Parametre.ParameterName = "p0";
                    Parametre.Value = Convert.ToString(_Reference);
                    Commande.Parameters.Add(Parametre);
                    using (System.Data.IDataReader Lecture = Commande.ExecuteReader())
                        if (Lecture.Read())
                            Donnees = new object[] { Lecture.GetString(0), ToucheTactiles.Lire(Lecture.GetString(1)) };
                }
            };
            Lecteur.Execute(ReadingTraitment);
            return Donnees;
        }

        protected override void DataLoaded(object LoadedData)
        {
            object[] Donnees = LoadedData as object[];
            // With no row the form is left as it is.
            if (Donnees == null) return;
            vTextBoxLibelle.Text = (string)Donnees[0];
            _Touches = (ToucheTactiles)Donnees[1];
            Afficher();
        }

        protected override bool CheckData()
        {
            // The label must have non-blank text; otherwise VCtrlHotSpot marks the field and
            // saving stops.
            if (vTextBoxLibelle.Text.Trim() != "") return true;
            new VCtrlHotSpot(vTextBoxLibelle, 150994945);
            return false;
        }

        protected override object PrepareSaving(ref bool Cancel)
        {
            Instructions Retour = new Instructions();
            // The label is trimmed and the keys are serialized at this moment, so later edits to
            // _Touches do not change the prepared instructions.
            if (_CreationMode)
                Retour.Add(GestionBase.Add.ClaviersTactile(vTextBoxLibelle.Text.Trim(), _Touches.Donnees()));
            else
                Retour.Add(GestionBase.Update.ClaviersTactile(Convert.ToString(_Reference), vTextBoxLibelle.Text.Trim(), _Touches.Donnees()));
            return Retour;
        }

        protected override void WritingData(Traitment WritingTraitment, object Data)
        {
            // Data is the Instructions object built by PrepareSaving.
            Envoi(WritingTraitment, (Instructions)Data);
        }

        protected override void DeletingData(Traitment DeleteTraitment, object[] reference, object[] Quarantaine)
        {
            Instructions Retour = new Instructions();
            // One delete per reference; without Quarantaine each gets "0", otherwise values are
            // paired by index, so Quarantaine must be at least as long as reference.
            for (int i = 0; i < reference.Length; i++)
                Retour.Add(GestionBase.Delete.ClaviersTactile(Convert.ToString(reference[i]), Quarantaine == null ? "0" : Convert.ToString(Quarantaine[i])));
            Envoi(DeleteTraitment, Retour);
        }

        private static void Envoi(Traitment Source, Instructions Instructions)
        {
            // Sends the whole batch at once and turns any answer other than OK into an exception
            // for the calling Traitment.
            RepClient.RepMessage Reponse = SGBDM.SendToReplicateur(Source, Instructions);
            if (Reponse.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new RepGestionBase.RepException(Reponse);
        }
    }

    /// <summary>
    /// Fiche d'une touche d'un clavier tactile : son nom (infobulle), son texte, sa taille, son image
    /// (un fichier déposé) et les touches du clavier qu'elle envoie, tapées dans « Séquence ».
    /// </summary>
    public class FicheTouche : VForm
    {
        /// <summary>
        /// The key being edited, written only by Valider; the caller reads it after an OK close.
        /// </summary>
        public readonly ToucheTactile Touche;
        private readonly VTextBox vNom = new VTextBox();
        private readonly VTextBox vTexte = new VTextBox();
        private readonly ComboBox vTaille = new ComboBox();
        private readonly SaisieSequence vSequence = new SaisieSequence();
        private readonly PanelImage vImage = new PanelImage();

        public FicheTouche(ToucheTactile Touche)
        {
            this.Touche = Touche;
            Text = LoadPack.Translate("Touche du clavier tactile");
            ClientSize = new Size(400, 230);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            vNom.Name = "vNom";
            vNom.Text = Touche.Nom;
            vTexte.Name = "vTexte";
            vTexte.Text = Touche.TextBouton;
            vTaille.Name = "vTaille";
            vTaille.DropDownStyle = ComboBoxStyle.DropDownList;
            // The list holds every TailleBouton value boxed, so setting SelectedItem to the key's
            // size selects the matching entry.
            vTaille.Items.AddRange(Enum.GetValues(typeof(TailleBouton)).Cast<object>().ToArray());
            vTaille.SelectedItem = Touche.Taille;
            vSequence.Name = "vSequence";
            // The codes are copied, so typing or Effacer changes only the dialog's copy until
            // Valider.
            vSequence.Touches.AddRange(Touche.SequenceTouchess);
            vSequence.Affiche();
            // The image box is a square of Commun.Taille pixels on each side.
            vImage.SetBounds(100, 128, Commun.Taille, Commun.Taille);
            vImage.BorderStyle = BorderStyle.FixedSingle;
            vImage.Picture = Touche.Image;
            Ligne(8, "Nom", vNom);
            Ligne(38, "Texte", vTexte);
            Ligne(68, "Taille", vTaille);
            Ligne(98, "Séquence", vSequence);
            VButton Effacer = new VButton();
            Effacer.Text = LoadPack.Translate("Effacer");
            Effacer.SetBounds(310, 97, 80, 24);
            // Effacer empties the sequence and gives focus back so a new sequence can be typed at
            // once.
            Effacer.Click += delegate { vSequence.Touches.Clear(); vSequence.Affiche(); vSequence.Focus(); };
            VLabel LabelImage = new VLabel();
            LabelImage.Text = LoadPack.Translate("Image");
            LabelImage.SetBounds(8, 131, 90, 17);
            VButton Valider = new VButton();
            Valider.Text = LoadPack.Translate("Valider");
            Valider.Name = "Valider";
            Valider.SetBounds(214, 196, 84, 26);
            // Writes every field back to Touche and replaces the sequence contents in the existing
            // list instead of swapping the list. It then closes with OK, which the caller checks
            // in FormClosed.
            Valider.Click += delegate
            {
                Touche.Nom = vNom.Text;
                Touche.TextBouton = vTexte.Text;
                Touche.Taille = (TailleBouton)vTaille.SelectedItem;
                Touche.Image = vImage.Picture;
                Touche.SequenceTouchess.Clear();
                Touche.SequenceTouchess.AddRange(vSequence.Touches);
                DialogResult = DialogResult.OK;
                Close();
            };
            VButton Annuler = new VButton();
            Annuler.Text = LoadPack.Translate("Annuler");
            Annuler.SetBounds(306, 196, 84, 26);
            // Annuler closes without touching Touche.
            Annuler.Click += delegate { DialogResult = DialogResult.Cancel; Close(); };
            Controls.AddRange(new Control[] { Effacer, LabelImage, vImage, Valider, Annuler });
        }

        /// <summary>
        /// Places a label and its field on one row; the label sits 3 pixels lower to line up with
        /// the field's text.
        /// </summary>
        private void Ligne(int Haut, string Libelle, Control Saisie)
        {
            VLabel Label = new VLabel();
            Label.Text = LoadPack.Translate(Libelle);
            Label.SetBounds(8, Haut + 3, 90, 17);
            // The sequence box is narrowed to 204 so it ends at x 304, before the Effacer button
            // at x 310.
            Saisie.SetBounds(100, Haut, Saisie == vSequence ? 204 : 290, 21);
            Controls.Add(Label);
            Controls.Add(Saisie);
        }

        /// <summary>Zone qui retient chaque touche tapée (Entrée et Tab compris) au lieu de l'écrire</summary>
        private class SaisieSequence : TextBox
        {
            /// <summary>
            /// Codes are KeyData values, so a modifier and its key are kept together as a single
            /// code.
            /// </summary>
            public readonly System.Collections.Generic.List<int> Touches = new System.Collections.Generic.List<int>();

            public SaisieSequence()
            {
                // Read-only stops typed characters from entering the text, and the window
                // background undoes the greyed look a read-only box would take.
                ReadOnly = true;
                BackColor = SystemColors.Window;
            }

            public void Affiche()
            {
                // The text is rebuilt from the codes each time, through
                // ControleTactile.ConvertKeys.
                Text = string.Concat(Touches.Select(k => ControleTactile.ConvertKeys((Keys)k)));
            }

            protected override bool IsInputKey(Keys keyData)
            {
                // Treats every key as input, so arrows, Tab and Enter reach the box instead of
                // moving focus.
                return true;
            }

            /// <summary>La zone prend ses touches avant la fenêtre (F12 et ses combinaisons, qu'un VForm garde pour ses copies d'écran)</summary>
            protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
            {
                // Every command key is sent to OnKeyDown and reported handled, so no combination
                // goes on to the form's own processing.
                OnKeyDown(new KeyEventArgs(keyData));
                return true;
            }

            protected override void OnKeyDown(KeyEventArgs e)
            {
                Keys Code = e.KeyCode;
                // A modifier pressed alone is not recorded; Ctrl+C is recorded as one code, C
                // combined with Control.
                if (Code != Keys.ShiftKey && Code != Keys.ControlKey && Code != Keys.Menu)
                {
                    Touches.Add((int)e.KeyData);
                    Affiche();
                }
                // The key press is suppressed so no character is written into the box.
                e.Handled = e.SuppressKeyPress = true;
            }
        }
    }
}
