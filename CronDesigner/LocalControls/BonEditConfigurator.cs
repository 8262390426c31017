/*
 * Builds a panel that edits bon printing for a scheduled task and copies its choices to and from a
 * CronArgsBon. The bon type combo drives the rest. Its change handler passes the type to
 * uiBonSelecteur and uiParamBon, and enables the two price boxes only for transfers. LoadFrom
 * fills the controls from the task arguments, starting with the type, and SaveTo copies them back.
 * The properties in between read and write the controls directly, so the controls themselves hold
 * all the state.
 */
using System;
using System.Windows.Forms;
using DalvaFen;
using ExtractionWindow;
using LoadResources;
using RepGestionBase.Utilitaire.TacheCron;
using TemplateObjet;

namespace CronDesigner.LocalControls
{
    /// <summary>
    /// Edition de bons par une tâche automatisée (CronArgsBon) : le type de bon (commande, mouvement
    /// ou transfert), le type d'édition, la collection et les plages de bons (UIBonSelecteur), les
    /// options d'édition (UIParamBon) et, pour les transferts, les prix.
    /// </summary>
    public class BonEditConfigurator : MelnoBex.VUserControl
    {
        /// <summary>
        /// Order matters: the type combo gets one item per entry in this order, so combo index i
        /// stands for TypesBon[i] in both directions of TBon.
        /// </summary>
        private static readonly TypeBon[] TypesBon = new TypeBon[] { TypeBon.Commande, TypeBon.Mouvement, TypeBon.Transfert };

        private FrontEndFilterComponent _Filters = null;
        private bool _SelectTypeBon = true;
        private MelnoBex.VLabel vLabelTypeBon;
        private MelnoBex.VComboBox vComboBoxTypeBon;
        private MelnoBex.VComboBox vComboBoxEdition;
        private MelnoBex.VCheckBox vCheckBoxPrixHT;
        private MelnoBex.VCheckBox vCheckBoxPrixRec;
        private UIBonSelecteur uiBonSelecteur;
        private UIParamBon uiParamBon;

        public BonEditConfigurator()
        {
            vLabelTypeBon = new MelnoBex.VLabel();
            vLabelTypeBon.Text = LoadPack.Translate("Type de bon :");
            vLabelTypeBon.SetBounds(3, 6, 100, 20);
            vComboBoxTypeBon = new MelnoBex.VComboBox();
            vComboBoxTypeBon.DropDownStyle = ComboBoxStyle.DropDownList;
            vComboBoxTypeBon.SetBounds(106, 3, 180, 21);
            // Only the description text is stored, so the type is recovered from the index, never
            // from the item.
            foreach (TypeBon Type in TypesBon)
                vComboBoxTypeBon.Items.Add(EnumDescription.ReturnDescription(Type));
            // Attached before TBon is set at the end of the constructor, so the initial selection
            // already reaches the child controls and the price boxes.
            vComboBoxTypeBon.SelectedIndexChanged += new EventHandler(vComboBoxTypeBon_SelectedIndexChanged);

            MelnoBex.VLabel vLabelEdition = new MelnoBex.VLabel();
            vLabelEdition.Text = LoadPack.Translate("Edition :");
            vLabelEdition.SetBounds(300, 6, 60, 20);
            vComboBoxEdition = new MelnoBex.VComboBox();
            vComboBoxEdition.DropDownStyle = ComboBoxStyle.DropDownList;
            vComboBoxEdition.SetBounds(363, 3, 180, 21);
            // The items are the enum values themselves, so the list shows their ToString names and
            // TEditionBon can cast SelectedItem straight back.
            foreach (CronArgsBon.TypeEditionBon Edition in Enum.GetValues(typeof(CronArgsBon.TypeEditionBon)))
                vComboBoxEdition.Items.Add(Edition);

            vCheckBoxPrixHT = new MelnoBex.VCheckBox();
            vCheckBoxPrixHT.Text = LoadPack.Translate("Prix hors taxes");
            vCheckBoxPrixHT.SetBounds(106, 30, 180, 20);
            vCheckBoxPrixRec = new MelnoBex.VCheckBox();
            vCheckBoxPrixRec.Text = LoadPack.Translate("Prix de réception");
            vCheckBoxPrixRec.SetBounds(300, 30, 180, 20);

            uiBonSelecteur = new UIBonSelecteur();
            uiBonSelecteur.Location = new System.Drawing.Point(3, 56);
            uiParamBon = new UIParamBon();
            // Sits 6 pixels to the right of the selector, on the same top line.
            uiParamBon.Location = new System.Drawing.Point(uiBonSelecteur.Right + 6, uiBonSelecteur.Top);

            Controls.AddRange(new Control[] { vLabelTypeBon, vComboBoxTypeBon, vLabelEdition, vComboBoxEdition,
                vCheckBoxPrixHT, vCheckBoxPrixRec, uiBonSelecteur, uiParamBon });
            // Moving the index from -1 to 0 raises SelectedIndexChanged, so the selector and the
            // options get Commande and both price boxes start disabled.
            TBon = TypeBon.Commande;
            TEditionBon = CronArgsBon.TypeEditionBon.Bon;
        }

        /// <summary>
        /// Composant des filtres de l'édition (celui de la sortie de l'édition)
        /// </summary>
        public FrontEndFilterComponent Filters
        {
            get { return _Filters; }
            set { _Filters = value; }
        }

        /// <summary>
        /// Le type de bon peut être choisi
        /// </summary>
        public bool SelectTypeBon
        {
            get { return _SelectTypeBon; }
            set
            {
                _SelectTypeBon = value;
                // Only the user is blocked; TBon and LoadFrom can still change the type.
                vComboBoxTypeBon.Enabled = value;
                vLabelTypeBon.Enabled = value;
            }
        }

        public TypeBon TBon
        {
            get
            {
                int Index = vComboBoxTypeBon.SelectedIndex;
                // With no selection (-1) the getter answers Commande.
                return Index < 0 ? TypeBon.Commande : TypesBon[Index];
            }
            set
            {
                // A type missing from TypesBon falls back to index 0, that is Commande.
                int Index = Array.IndexOf(TypesBon, value);
                vComboBoxTypeBon.SelectedIndex = Index < 0 ? 0 : Index;
            }
        }

        public CronArgsBon.TypeEditionBon TEditionBon
        {
            // No selection reads as Bon.
            get { return vComboBoxEdition.SelectedItem == null ? CronArgsBon.TypeEditionBon.Bon : (CronArgsBon.TypeEditionBon)vComboBoxEdition.SelectedItem; }
            set { vComboBoxEdition.SelectedItem = value; }
        }

        /// <summary>
        /// Transferts : prix hors taxes
        /// </summary>
        public bool TraPrixHT
        {
            get { return vCheckBoxPrixHT.Checked; }
            set { vCheckBoxPrixHT.Checked = value; }
        }

        /// <summary>
        /// Transferts : prix de réception
        /// </summary>
        public bool TraPrixRec
        {
            get { return vCheckBoxPrixRec.Checked; }
            set { vCheckBoxPrixRec.Checked = value; }
        }

        public string NoCollection
        {
            get { return uiBonSelecteur.NoCollection; }
            set { uiBonSelecteur.NoCollection = value; }
        }

        /// <summary>
        /// Plages de bons à éditer
        /// </summary>
        public CronArgsBon.PlageBon[] SelectedBons
        {
            get { return uiBonSelecteur.GetSelection(); }
            set { uiBonSelecteur.SetSelection(value); }
        }

        private void vComboBoxTypeBon_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Reads the type through TBon, so an index of -1 still gives Commande.
            TypeBon Type = TBon;
            uiBonSelecteur.TypeBon = Type;
            uiParamBon.TypeBon = Type;
            // Les prix ne concernent que les transferts
            vCheckBoxPrixHT.Enabled = Type == TypeBon.Transfert;
            // The checked state is kept while the boxes are disabled.
            vCheckBoxPrixRec.Enabled = Type == TypeBon.Transfert;
        }

        /// <summary>
        /// Reporte la saisie dans les arguments de la tâche
        /// </summary>
        public void SaveTo(CronArgsBon Args)
        {
            Args.TBon = TBon;
            Args.TEditionBon = TEditionBon;
            Args.NoCollection = NoCollection;
            Args.NoBons = SelectedBons;
            Args.Options = uiParamBon.ParamEdition;
            // Both price flags are written for every bon type, taken from the boxes whether they
            // are enabled or not.
            Args.TraPrixHT = TraPrixHT;
            Args.TraPrixReception = TraPrixRec;
        }

        /// <summary>
        /// Affiche les arguments de la tâche
        /// </summary>
        public void LoadFrom(CronArgsBon Args)
        {
            // The type goes first: through the combo's change handler it reaches uiBonSelecteur
            // and uiParamBon before they are given the collection, the ranges and the options.
            TBon = Args.TBon;
            TEditionBon = Args.TEditionBon;
            NoCollection = Args.NoCollection;
            SelectedBons = Args.NoBons;
            uiParamBon.ParamEdition = Args.Options;
            TraPrixHT = Args.TraPrixHT;
            TraPrixRec = Args.TraPrixReception;
        }
    }
}
