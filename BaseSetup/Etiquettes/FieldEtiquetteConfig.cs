using System;
using System.Windows.Forms;
using LienSGBDM;
using LoadResources;
using TemplateObjet;
using VReport.Etiquette;

namespace BaseSetup.Etiquettes
{
    /// <summary>
    /// Réglages du champ choisi d'une étiquette ou d'un ticket : son nom, sa donnée et son libellé
    /// (éléments de la bibliothèque des analyses, _EMCollection), son alignement.
    /// </summary>
    public class FieldEtiquetteConfig : UserControl
    {
        public event EventHandler NameValueChanged;
        public event EventHandler ValueChanged;
        public event EventHandler DataUIDChanged;
        public event EventHandler RefLibValueChanged;

        /// <summary>Bibliothèque des éléments proposés comme données, lue au premier champ montré</summary>
        public ManagedReports.Elements.EMElementLibrary _EMCollection = null;

        private DesignableField _Field = null;
        private bool _Charge = false;
        private readonly TextBox vNom = new TextBox();
        private readonly ComboBox vDonnee = new ComboBox();
        private readonly ComboBox vLibelle = new ComboBox();
        private readonly ComboBox vAlignement = new ComboBox();

        public FieldEtiquetteConfig()
        {
            // Its lines' width, before they are anchored on its right (at the control's default 150, they ran 98 px past its right)
            Width = 252;
            Ligne("Nom", 8, vNom);
            Ligne("Donnée", 36, vDonnee);
            Ligne("Libellé", 64, vLibelle);
            Ligne("Alignement", 92, vAlignement);
            vAlignement.DropDownStyle = ComboBoxStyle.DropDownList;
            vAlignement.Items.AddRange(new object[] { PdfSharp.Drawing.XStringAlignment.Near, PdfSharp.Drawing.XStringAlignment.Center, PdfSharp.Drawing.XStringAlignment.Far });
            vNom.TextChanged += delegate { if (Applique()) { _Field.Name = vNom.Text; Signale(NameValueChanged); } };
            // Un élément choisi dans la liste y est sélectionné avant que son nom ne s'affiche : le changement du texte le lit
            vDonnee.TextChanged += delegate { if (Applique()) { _Field.FieldUID = Uid(vDonnee); Signale(DataUIDChanged); } };
            vLibelle.TextChanged += delegate { if (Applique()) { _Field.FieldUIDLibs = Uid(vLibelle); Signale(RefLibValueChanged); } };
            vAlignement.SelectedIndexChanged += delegate { if (Applique() && vAlignement.SelectedItem != null) { _Field.Alignment = (PdfSharp.Drawing.XStringAlignment)vAlignement.SelectedItem; Signale(ValueChanged); } };
        }

        private void Ligne(string Libelle, int Y, Control Saisie)
        {
            Label Etiquette = new Label();
            Etiquette.Text = LoadPack.Translate(Libelle);
            Etiquette.SetBounds(4, Y + 3, 70, 20);
            Saisie.SetBounds(78, Y, 170, 21);
            Saisie.Anchor = AnchorStyles.Left | AnchorStyles.Top | AnchorStyles.Right;
            Controls.Add(Etiquette);
            Controls.Add(Saisie);
        }

        /// <summary>L'UID de l'élément choisi dans la liste, qui le montre par son nom, sinon le texte saisi</summary>
        private static string Uid(ComboBox Liste)
        {
            ManagedReports.Elements.EMElement Element = Liste.SelectedItem as ManagedReports.Elements.EMElement;
            return Element != null && Element.ToString() == Liste.Text ? Element.UID : Liste.Text;
        }

        /// <summary>Montre dans la liste l'élément de l'UID, par son nom, ou l'UID tel quel</summary>
        private void Montre(ComboBox Liste, string UID)
        {
            ManagedReports.Elements.EMElement Element = _EMCollection[UID];
            if (Element != null)
                Liste.SelectedItem = Element;
            else
                Liste.Text = UID;
        }

        private bool Applique()
        {
            return _Charge && _Field != null;
        }

        private void Signale(EventHandler Evenement)
        {
            if (Evenement != null) Evenement(this, EventArgs.Empty);
        }

        /// <summary>
        /// Montre les réglages du champ ; ce qui y est changé va dans le champ
        /// </summary>
        public void SetField(DesignableField Field)
        {
            if (_EMCollection == null)
                _EMCollection = ManagedReports.Elements.EMElementLibrary.CreateFromBdd(new ProgressTraitment(), SGBDM.ListeConnexions);
            _Charge = false;
            _Field = Field;
            vDonnee.Items.Clear();
            vLibelle.Items.Clear();
            foreach (ManagedReports.Elements.EMElement Element in _EMCollection)
            {
                vDonnee.Items.Add(Element);
                vLibelle.Items.Add(Element);
            }
            vNom.Text = Field == null ? "" : Field.Name;
            Montre(vDonnee, Field == null ? "" : Field.FieldUID);
            Montre(vLibelle, Field == null ? "" : Field.FieldUIDLibs);
            vAlignement.SelectedItem = Field == null ? null : Field.Alignment;
            _Charge = true;
        }
    }
}
