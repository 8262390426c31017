/*
 * Edits a copy of a label format: LoadFormat deep-copies the given format through XML, fills the
 * field list and selects the first field. The size, data and name boxes write back into the
 * selected field through AppliqueSaisie, which the _Charge flag silences while code is filling
 * those boxes from the model. A click on the plan selects the field under the pointer, and
 * dragging it only sets the X and Y boxes, so moves reach the model through the same write-back
 * path. When the form is first shown, the example selector is initialised in a background
 * Traitment; the test preview then builds one sheet of the current format for the chosen example.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using BaseSetup.Etiquettes.TestSelectors;
using DalvaFen;
using DesignProgress;
using EditionsSpec.Etiquettes;
using LienSGBDM;
using LoadResources;
using TemplateObjet;
using VReport.Etiquette;

namespace BaseSetup.Etiquettes
{
    /// <summary>
    /// Conception d'un format d'étiquette : taille de l'étiquette, champs (donnée, nom, position et
    /// taille en mm) placés sur un plan de l'étiquette où ils se sélectionnent et se déplacent à la
    /// souris, et aperçu d'essai d'une planche sur l'article ou le client choisi. Fermée par OK,
    /// FormatEtiquette est le format conçu.
    /// </summary>
    public class EtiquetteDesigner : ObnoTor.VForm
    {
        /// <summary>Pixels par millimètre du plan</summary>
        private const float Echelle = 4;

        /// <summary>
        /// Chooses whether the test selector is a customer or an article, and is passed to
        /// GetPlanche for the preview.
        /// </summary>
        private readonly PlancheEtiquettes.TypePlanche _TypePlanche;
        private Etiquette _Format = new Etiquette();
        /// <summary>
        /// Field being edited; when it is null the field boxes are disabled and only the label size
        /// is applied.
        /// </summary>
        private EtiquetteField _Selection = null;
        /// <summary>
        /// Offset in mm from the field's top-left corner to the grabbed point, so the grip stays
        /// under the pointer: a field at X 10 clicked at 12 mm gives an offset of 2, and a pointer
        /// at 80 px (20 mm) sets X to 18.
        /// </summary>
        private PointF _Saisie;
        /// <summary>
        /// True only between a mouse-down that hit a field and the next mouse-up.
        /// </summary>
        private bool _Deplace = false;

        private Panel vPanelPlan = new Panel();
        private ListBox vListChamps = new ListBox();
        private NumericUpDown vLargeur = new NumericUpDown(), vHauteur = new NumericUpDown();
        private NumericUpDown vX = new NumericUpDown(), vY = new NumericUpDown(), vL = new NumericUpDown(), vH = new NumericUpDown();
        private ComboBox vDonnee = new ComboBox();
        private TextBox vNom = new TextBox();
        private Control _Essai;
        /// <summary>
        /// False while code fills the boxes, so their change handlers do not write half-filled
        /// values back. It starts false, so edits are ignored until LoadFormat or Selectionne has
        /// run.
        /// </summary>
        private bool _Charge = false;

        public EtiquetteDesigner(PlancheEtiquettes.TypePlanche TypePlanche)
        {
            _TypePlanche = TypePlanche;
            Text = LoadPack.Translate("Conception d'une étiquette");
            ClientSize = new Size(760, 470);
            StartPosition = FormStartPosition.CenterParent;

            Ligne(this, "Largeur (mm)", 8, 8, vLargeur, 100);
            Ligne(this, "Hauteur (mm)", 230, 8, vHauteur, 100);
            vPanelPlan.SetBounds(8, 38, 440, 346);
            vPanelPlan.BackColor = SystemColors.ControlDark;
            vPanelPlan.AutoScroll = true;
            vPanelPlan.Paint += vPanelPlan_Paint;
            vPanelPlan.MouseDown += vPanelPlan_MouseDown;
            vPanelPlan.MouseMove += vPanelPlan_MouseMove;
            vPanelPlan.MouseUp += delegate { _Deplace = false; };

            vListChamps.SetBounds(460, 8, 292, 120);
            vListChamps.SelectedIndexChanged += delegate { Selectionne(vListChamps.SelectedItem as EtiquetteField); };
            Button Ajouter = Bouton("Ajouter un champ", 460, 134, delegate { AjouteChamp(); });
            Button Supprimer = Bouton("Supprimer le champ", 610, 134, delegate { SupprimeChamp(); });
            vDonnee.DropDownStyle = ComboBoxStyle.DropDown;
            Ligne(this, "Donnée", 460, 170, vDonnee, 198);
            Ligne(this, "Nom", 460, 196, vNom, 198);
            Ligne(this, "X (mm)", 460, 222, vX, 198);
            Ligne(this, "Y (mm)", 460, 248, vY, 198);
            Ligne(this, "Largeur (mm)", 460, 274, vL, 198);
            Ligne(this, "Hauteur (mm)", 460, 300, vH, 198);
            // Every box takes 0 to 1000 mm, shown with one decimal, and every change goes through
            // AppliqueSaisie, including changes made by dragging.
            foreach (NumericUpDown Num in new NumericUpDown[] { vLargeur, vHauteur, vX, vY, vL, vH })
            {
                Num.DecimalPlaces = 1;
                Num.Maximum = 1000;
                Num.ValueChanged += delegate { AppliqueSaisie(); };
            }
            vDonnee.TextChanged += delegate { AppliqueSaisie(); };
            vNom.TextChanged += delegate { AppliqueSaisie(); };

            // Exemple de l'aperçu d'essai : un article ou un client selon la planche
            if (PlancheEtiquettes.PlancheAttribute.ReturnAttribute(TypePlanche).EtiquetteType == TypeEtiquette.Client)
                _Essai = new TestSelectors.Client();
            else
                _Essai = new TestSelectors.Article();
            _Essai.SetBounds(8, 392, 440, 36);
            Button Apercu = Bouton("Aperçu d'essai", 460, 392, delegate { AfficheApercu(); });

            Button Ok = Bouton("OK", 596, 436, delegate { DialogResult = DialogResult.OK; Close(); });
            Button Annuler = Bouton("Annuler", 676, 436, delegate { DialogResult = DialogResult.Cancel; Close(); });
            Ok.Width = Annuler.Width = 76;
            Controls.AddRange(new Control[] { vPanelPlan, vListChamps, Ajouter, Supprimer, _Essai, Apercu, Ok, Annuler });
            AcceptButton = Ok;
            CancelButton = Annuler;

            // Example initialisation runs with this form as parent; GoExample is called only if
            // InitExample raised no error.
            Shown += delegate
            {
                Traitment Init = new Traitment();
                Init.TraitmentProc += delegate(Traitment Source, ProgressStats Stats) { ((ITestSelector)_Essai).InitExample(Source); };
                Init.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                {
                    if (Error == null) ((ITestSelector)_Essai).GoExample();
                };
                Init.BeginExecute(this);
            };
        }

        /// <summary>Format conçu (une copie de celui chargé)</summary>
        public Etiquette FormatEtiquette
        {
            get { return _Format; }
        }

        /// <summary>Charge une copie du format à concevoir</summary>
        public void LoadFormat(Etiquette Format)
        {
            // Writing to XML and reading it back gives a separate object, so Cancel leaves the
            // caller's format untouched; a null format becomes a new empty one.
            VReport.Etiquette.Etiquettes Copie = new VReport.Etiquette.Etiquettes();
            Copie.Normal = Format ?? new Etiquette();
            _Format = VReport.Etiquette.Etiquettes.LoadFromXML(Copie.ToXml()).Normal;
            // Without this, setting the width would call AppliqueSaisie while the height box still
            // holds the previous format's value.
            _Charge = false;
            vLargeur.Value = (decimal)_Format.EtiquetteSize.Width;
            vHauteur.Value = (decimal)_Format.EtiquetteSize.Height;
            _Charge = true;
            RemplitListe();
            Selectionne(_Format.Fields.Length > 0 ? _Format.Fields[0] : null);
        }

        private void RemplitListe()
        {
            vListChamps.Items.Clear();
            vDonnee.Items.Clear();
            foreach (EtiquetteField Champ in _Format.Fields)
            {
                vListChamps.Items.Add(Champ);
                // The data combo offers each non-empty FieldUID already used in the format, once.
                if (Champ.FieldUID != "" && !vDonnee.Items.Contains(Champ.FieldUID))
                    vDonnee.Items.Add(Champ.FieldUID);
            }
            vListChamps.DisplayMember = "Name";
        }

        private void Selectionne(EtiquetteField Champ)
        {
            _Selection = Champ;
            // Turns write-back off while the boxes are filled from Champ, then back on at the end.
            _Charge = false;
            foreach (Control Saisie in new Control[] { vDonnee, vNom, vX, vY, vL, vH })
                Saisie.Enabled = Champ != null;
            if (Champ != null)
            {
                vDonnee.Text = Champ.FieldUID;
                vNom.Text = Champ.Name;
                vX.Value = (decimal)Champ.Bounds.X;
                vY.Value = (decimal)Champ.Bounds.Y;
                vL.Value = (decimal)Champ.Bounds.Width;
                vH.Value = (decimal)Champ.Bounds.Height;
                // Setting SelectedItem raises SelectedIndexChanged, which calls Selectionne again;
                // the second call finds the item already selected and stops there.
                if (vListChamps.SelectedItem != Champ)
                    vListChamps.SelectedItem = Champ;
            }
            _Charge = true;
            vPanelPlan.Invalidate();
        }

        private void AppliqueSaisie()
        {
            if (!_Charge) return;
            _Format.EtiquetteSize = new SizeF((float)vLargeur.Value, (float)vHauteur.Value);
            if (_Selection != null)
            {
                _Selection.FieldUID = vDonnee.Text;
                _Selection.Name = vNom.Text;
                _Selection.Bounds = new RectangleF((float)vX.Value, (float)vY.Value, (float)vL.Value, (float)vH.Value);
                // Assigning the item again makes the ListBox re-read its Name, so a renamed field
                // shows its new text in the list.
                int Index = vListChamps.Items.IndexOf(_Selection);
                if (Index >= 0) vListChamps.Items[Index] = _Selection;
            }
            vPanelPlan.Invalidate();
        }

        private void AjouteChamp()
        {
            EtiquetteField Champ = new EtiquetteField();
            Champ.Name = LoadPack.StringFormat("Champ {0}", _Format.Fields.Length + 1);
            Champ.FieldUID = "";
            // A new field sits at the origin, 20 by 5 mm, cut down to the label size: on a 15 mm
            // wide label it is 15 mm wide.
            Champ.Bounds = new RectangleF(0, 0, Math.Min(20, _Format.EtiquetteSize.Width), Math.Min(5, _Format.EtiquetteSize.Height));
            _Format.AddField(Champ);
            _Format.ReIndex();
            RemplitListe();
            Selectionne(Champ);
        }

        private void SupprimeChamp()
        {
            if (_Selection == null) return;
            _Format.RemoveField(_Selection);
            _Format.ReIndex();
            RemplitListe();
            // After a removal the first remaining field is selected, or nothing when the format is
            // empty.
            Selectionne(_Format.Fields.Length > 0 ? _Format.Fields[0] : null);
        }

        private void vPanelPlan_Paint(object sender, PaintEventArgs e)
        {
            Graphics G = e.Graphics;
            // The white area is the label at four pixels per millimetre, e.g. 100 by 50 mm gives
            // 400 by 200 px; the rest of the panel keeps its dark background.
            G.FillRectangle(Brushes.White, 0, 0, _Format.EtiquetteSize.Width * Echelle, _Format.EtiquetteSize.Height * Echelle);
            foreach (EtiquetteField Champ in _Format.Fields)
            {
                RectangleF Zone = new RectangleF(Champ.Bounds.X * Echelle, Champ.Bounds.Y * Echelle, Champ.Bounds.Width * Echelle, Champ.Bounds.Height * Echelle);
                // The selected field is outlined in red and the others in blue; the caption is the
                // FieldUID, or the Name when no data is set.
                G.DrawRectangle(Champ == _Selection ? Pens.Red : Pens.Blue, Zone.X, Zone.Y, Zone.Width, Zone.Height);
                G.DrawString(Champ.FieldUID != "" ? Champ.FieldUID : Champ.Name, Font, Brushes.Black, Zone);
            }
        }

        private void vPanelPlan_MouseDown(object sender, MouseEventArgs e)
        {
            // Pointer pixels are converted to millimetres: 40 px becomes 10 mm.
            PointF Mm = new PointF(e.X / Echelle, e.Y / Echelle);
            EtiquetteField Trouve = null;
            foreach (EtiquetteField Champ in _Format.Fields)
                if (Champ.Bounds.Contains(Mm)) Trouve = Champ;
            Selectionne(Trouve);
            _Deplace = Trouve != null;
            if (_Deplace) _Saisie = new PointF(Mm.X - Trouve.Bounds.X, Mm.Y - Trouve.Bounds.Y);
        }

        private void vPanelPlan_MouseMove(object sender, MouseEventArgs e)
        {
            if (!_Deplace || _Selection == null) return;
            // The new position is clamped between 0 and the box maximum, so dragging past the left
            // or top edge stops at 0.
            vX.Value = Math.Max(0, Math.Min(vX.Maximum, (decimal)(e.X / Echelle - _Saisie.X)));
            vY.Value = Math.Max(0, Math.Min(vY.Maximum, (decimal)(e.Y / Echelle - _Saisie.Y)));
        }

        /// <summary>
        /// Aperçu d'une planche du format conçu pour l'exemple choisi (une étiquette)
        /// </summary>
        private void AfficheApercu()
        {
            string Exemple = ((ITestSelector)_Essai).No_Test;
            // Without a chosen example, a hot spot is placed on the selector and no sheet is
            // built.
            if (Exemple == "")
            {
                new ObnoTor.VCtrlHotSpot(_Essai, 150994945);
                return;
            }
            // The sheet is built for the current copy of the format and the single chosen example.
            PlancheEtiquettes Planche = PlancheEtiquettes.GetPlanche(Parametre.CurrentUser.Params, SGBDM.ListeConnexions, _Format, _TypePlanche, "'1'", Exemple);
            Traitment Construction = new Traitment();
            Planche.OnCreateTraitment(Construction);
            Construction.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                // The built formatter goes through ContextReturnData to the completion handler,
                // which opens the preview only when no error occurred.
                Source.ContextReturnData = Planche.Build(SGBDM.ListeConnexions, Source, LoadPack.CurrentCulture);
            };
            Construction.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error == null)
                    LienSGBDM.Impressions.VPreviewWindow.CreatePreviewBox((VReport.Formaters.IPrintableFormater)Source.ContextReturnData);
            };
            Construction.BeginExecute(this);
        }

        private static void Ligne(Control Parent, string Libelle, int X, int Y, Control Saisie, int Largeur)
        {
            Label Etiquette = new Label();
            Etiquette.Text = LoadPack.Translate(Libelle);
            // Labels are 90 px wide and set 3 px lower so their text lines up with the box, which
            // starts 94 px to the right.
            Etiquette.SetBounds(X, Y + 3, 90, 20);
            Saisie.SetBounds(X + 94, Y, Largeur, 21);
            Parent.Controls.Add(Etiquette);
            Parent.Controls.Add(Saisie);
        }

        private Button Bouton(string Libelle, int X, int Y, EventHandler Clic)
        {
            Button B = new Button();
            B.Text = LoadPack.Translate(Libelle);
            // Every button is 144 by 26 px; the constructor narrows OK and Cancel to 76 px
            // afterwards.
            B.SetBounds(X, Y, 144, 26);
            B.Click += Clic;
            return B;
        }
    }
}
