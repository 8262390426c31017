/*
 * Edits a FactureTransfertCumuleeOptions object through a fixed panel of text boxes, check boxes,
 * combo boxes and a filter editor. Post copies the held options into the controls; the constructor
 * and the Options setter call it. Get copies the controls back into that same object each time
 * Options is read. The filter XML goes through _Filter, which OnLoad sets up with the transfer
 * filter query and attaches to filtersControl. Bons are typed as ";"-separated entries, each a
 * single number or a "start-end" range.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;
using EditionsSpec.FactureTraCumulee;
using ExtractionWindow;
using LoadResources;
using RepGestionBase.Utilitaire.TacheCron;

namespace CronDesigner.TransfertCumule
{
    /// <summary>
    /// Options de la facture cumulée des transferts : bons (plages de numéros), filtres des
    /// transferts, totaux, taxes, titre, prix et tri.
    /// </summary>
    /// <remarks>
    /// Les numéros des bons sont ceux de la collection choisie, comme dans le sélecteur des bons
    /// (BonEditConfigurator). Les options que l'utilisateur ne modifie pas (demandes de transfert,
    /// numéro et texte de facture) sont reprises telles qu'elles ont été données.
    /// </remarks>
    public class FactureTraCumuleeParamControl : MelnoBex.VUserControl
    {
        /// <summary>
        /// Get writes into this one instance, so an object handed to the setter is changed by later
        /// reads of Options. The getter returns this instance itself.
        /// </summary>
        private FactureTransfertCumuleeOptions _Options = new FactureTransfertCumuleeOptions();
        /// <summary>
        /// Created with the control so that Post can set its XMLFilter in the constructor, before
        /// OnLoad attaches it to filtersControl.
        /// </summary>
        private readonly FrontEndFilterComponent _Filter = new FrontEndFilterComponent();

        private MelnoBex.VTextBox vTextBoxBons;
        private AvTextBox.AvRechFile avRechFileCollection;
        private MelnoBex.VCheckBox vCheckBoxSociete;
        private MelnoBex.VCheckBox vCheckBoxTotalRayon;
        private MelnoBex.VCheckBox vCheckBoxTotalMarque;
        private MelnoBex.VCheckBox vCheckBoxTotalRFS;
        private MelnoBex.VCheckBox vCheckBoxDetailTaille;
        private MelnoBex.VCheckBox vCheckBoxPasDeTVA;
        private MelnoBex.VCheckBox vCheckBoxTaxeHabillement;
        private MelnoBex.VTextBox vTextBoxTaxeHabillement;
        private MelnoBex.VCheckBox vCheckBoxLibellePrix;
        private MelnoBex.VComboBox vComboBoxTitre;
        private MelnoBex.VComboBox vComboBoxPrix;
        private MelnoBex.VComboBox vComboBoxTri;
        private FiltersControl filtersControl;

        public FactureTraCumuleeParamControl()
        {
            Size = new System.Drawing.Size(600, 431);
            MelnoBex.VLabel vLabelBons = new MelnoBex.VLabel();
            vLabelBons.Text = LoadPack.Translate("Bons (ex. 100-120;135) :");
            vLabelBons.SetBounds(3, 6, 150, 20);
            vTextBoxBons = new MelnoBex.VTextBox();
            vTextBoxBons.SetBounds(156, 3, 200, 20);
            Controls.Add(vLabelBons);
            Controls.Add(vTextBoxBons);
            MelnoBex.VLabel vLabelCollection = new MelnoBex.VLabel();
            vLabelCollection.Text = LoadPack.Translate("Collection :");
            vLabelCollection.SetBounds(362, 6, 70, 20);
            avRechFileCollection = new AvTextBox.AvRechFile();
            avRechFileCollection.TableToUse = AvTextBox.AvRechFile.table.Collection;
            avRechFileCollection.SetBounds(433, 3, 160, 21);
            avRechFileCollection.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(vLabelCollection);
            Controls.Add(avRechFileCollection);

            // The check boxes form two columns, at x=3 and x=200, with rows 24 pixels apart. The
            // combos sit in the right column from Top 104, below its three check boxes.
            vCheckBoxSociete = NewCheck(LoadPack.Translate("Facturer par société"), 3, 32);
            vCheckBoxTotalRayon = NewCheck(LoadPack.Translate("Total par rayon"), 3, 56);
            vCheckBoxTotalMarque = NewCheck(LoadPack.Translate("Total par marque"), 3, 80);
            vCheckBoxTotalRFS = NewCheck(LoadPack.Translate("Total par sous-famille"), 3, 104);
            vCheckBoxDetailTaille = NewCheck(LoadPack.Translate("Détail par taille"), 3, 128);
            vCheckBoxPasDeTVA = NewCheck(LoadPack.Translate("Pas de TVA"), 200, 32);
            vCheckBoxTaxeHabillement = NewCheck(LoadPack.Translate("Taxe habillement (%) :"), 200, 56);
            vTextBoxTaxeHabillement = new MelnoBex.VTextBox();
            vTextBoxTaxeHabillement.SetBounds(400, 55, 60, 20);
            Controls.Add(vTextBoxTaxeHabillement);
            vCheckBoxLibellePrix = NewCheck(LoadPack.Translate("Utiliser le libellé du prix"), 200, 80);

            vComboBoxTitre = NewCombo(LoadPack.Translate("Titre :"), 104, typeof(FactureTraCumuleeTitres));
            vComboBoxPrix = NewCombo(LoadPack.Translate("Prix :"), 130, typeof(FactureTraCumuleePrix));
            vComboBoxTri = NewCombo(LoadPack.Translate("Tri :"), 156, typeof(FactureTraCumuleeTris));

            filtersControl = new FiltersControl();
            filtersControl.SetBounds(3, 186, 590, 240);
            filtersControl.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right | AnchorStyles.Bottom;
            Controls.Add(filtersControl);

            // Fills every control from a default options object, so the panel shows defaults
            // before any setter call. It must come after all the controls above are created.
            Post();
        }

        /// <summary>
        /// Les filtres proposés sont ceux des transferts, préparés à l'affichage du contrôle
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            // The filter query is given to _Filter before it is attached, so filtersControl
            // receives a component already set up for transfers.
            _Filter.FilterQuery(FactureTransfertCumuleeOptions.FilterQuery);
            filtersControl.ExtractComponent = _Filter;
        }

        private MelnoBex.VCheckBox NewCheck(string Libelle, int Left, int Top)
        {
            MelnoBex.VCheckBox Case = new MelnoBex.VCheckBox();
            Case.Text = Libelle;
            // The width of 195 keeps a left-column box clear of the right column, which starts at
            // x=200.
            Case.SetBounds(Left, Top, 195, 20);
            Controls.Add(Case);
            return Case;
        }

        private MelnoBex.VComboBox NewCombo(string Libelle, int Top, Type Valeurs)
        {
            MelnoBex.VLabel Label = new MelnoBex.VLabel();
            Label.Text = Libelle;
            Label.SetBounds(200, Top + 3, 60, 20);
            MelnoBex.VComboBox Liste = new MelnoBex.VComboBox();
            Liste.DropDownStyle = ComboBoxStyle.DropDownList;
            Liste.SetBounds(263, Top, 197, 21);
            // The items are the enum values themselves, not strings. Post can then select by value
            // and Get can cast SelectedItem straight back.
            foreach (object Valeur in Enum.GetValues(Valeurs))
                Liste.Items.Add(Valeur);
            Controls.Add(Label);
            Controls.Add(Liste);
            return Liste;
        }

        /// <summary>
        /// Options de la facture, avec la saisie reportée ; null, refusées sur le champ de la collection,
        /// quand des bons sont donnés sans leur collection
        /// </summary>
        public FactureTransfertCumuleeOptions Options
        {
            get
            {
                Get();
                // This check runs after Get, so it sees the current text. When null is returned,
                // the entered values have still been written into _Options.
                if (_Options.CodeBons.Length > 0 && String.IsNullOrEmpty(_Options.NoCollection))
                {
                    new ObnoTor.VCtrlHotSpot(avRechFileCollection, 150994945);
                    return null;
                }
                return _Options;
            }
            set
            {
                // A null value resets the panel to a default options object.
                _Options = value == null ? new FactureTransfertCumuleeOptions() : value;
                Post();
            }
        }

        private void Post()
        {
            List<string> Plages = new List<string>();
            foreach (CronArgsBon.PlageBon Plage in _Options.CodeBons)
                Plages.Add(Plage.Start == Plage.End ? Plage.Start : Plage.Start + "-" + Plage.End);
            vTextBoxBons.Text = String.Join(";", Plages.ToArray());
            avRechFileCollection.Choix = _Options.NoCollection;
            vCheckBoxSociete.Checked = _Options.OptionSociete;
            vCheckBoxTotalRayon.Checked = _Options.TotalRayon;
            vCheckBoxTotalMarque.Checked = _Options.TotalMarque;
            vCheckBoxTotalRFS.Checked = _Options.TotalRFS;
            vCheckBoxDetailTaille.Checked = _Options.DetailTaille;
            vCheckBoxPasDeTVA.Checked = _Options.PasDeTVA;
            vCheckBoxTaxeHabillement.Checked = _Options.TaxeHabillement;
            // The stored rate is a fraction shown as a percentage. For example, 0.2 displays as
            // 20.0, with the current culture's decimal separator.
            vTextBoxTaxeHabillement.Text = (_Options.ValeurTaxeHabillement * 100m).ToString(CultureInfo.CurrentCulture);
            vCheckBoxLibellePrix.Checked = _Options.UtiliserLibellePrix;
            vComboBoxTitre.SelectedItem = _Options.Titre;
            vComboBoxPrix.SelectedItem = _Options.MethodPrix;
            vComboBoxTri.SelectedItem = _Options.Tri;
            _Filter.XMLFilter = _Options.XMLFilters;
        }

        private void Get()
        {
            List<CronArgsBon.PlageBon> Plages = new List<CronArgsBon.PlageBon>();
            // Empty entries are dropped, so "100-120;;135" gives two ranges. An entry with more
            // than one dash, such as "1-2-3", does not split into exactly two parts and is kept
            // whole as a single bon. "-5" gives a range with an empty start. An entry of only
            // spaces is skipped by the Trim test.
            foreach (string Plage in vTextBoxBons.Text.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] Bornes = Plage.Split('-');
                if (Bornes.Length == 2)
                    Plages.Add(new CronArgsBon.PlageBon(Bornes[0].Trim(), Bornes[1].Trim()));
                else if (Plage.Trim() != "")
                    Plages.Add(new CronArgsBon.PlageBon(Plage.Trim()));
            }
            _Options.CodeBons = Plages.ToArray();
            _Options.NoCollection = avRechFileCollection.Choix;
            _Options.OptionSociete = vCheckBoxSociete.Checked;
            _Options.TotalRayon = vCheckBoxTotalRayon.Checked;
            _Options.TotalMarque = vCheckBoxTotalMarque.Checked;
            _Options.TotalRFS = vCheckBoxTotalRFS.Checked;
            _Options.DetailTaille = vCheckBoxDetailTaille.Checked;
            _Options.PasDeTVA = vCheckBoxPasDeTVA.Checked;
            _Options.TaxeHabillement = vCheckBoxTaxeHabillement.Checked;
            decimal Taux;
            // Text that does not parse leaves the previous rate in place. For example, "20" is
            // stored as 0.2. The rate is read whether or not its check box is ticked.
            if (Decimal.TryParse(vTextBoxTaxeHabillement.Text, NumberStyles.Number, CultureInfo.CurrentCulture, out Taux))
                _Options.ValeurTaxeHabillement = Taux / 100m;
            _Options.UtiliserLibellePrix = vCheckBoxLibellePrix.Checked;
            // With nothing selected, the previous enum value is kept instead of being cleared.
            if (vComboBoxTitre.SelectedItem != null) _Options.Titre = (FactureTraCumuleeTitres)vComboBoxTitre.SelectedItem;
            if (vComboBoxPrix.SelectedItem != null) _Options.MethodPrix = (FactureTraCumuleePrix)vComboBoxPrix.SelectedItem;
            if (vComboBoxTri.SelectedItem != null) _Options.Tri = (FactureTraCumuleeTris)vComboBoxTri.SelectedItem;
            // Brings back the filter edits made in filtersControl through the shared component.
            _Options.XMLFilters = _Filter.XMLFilter;
        }
    }
}
