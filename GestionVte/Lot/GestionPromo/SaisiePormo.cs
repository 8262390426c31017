/*
 * Edits one TPromoGroup: its label, a discount taken either as a percentage or as a fixed price,
 * two inclusion flags, and its units, each a quantity plus an XML article filter. The PromoGroup
 * setter copies the group into the controls, and InstructionWrite copies the controls back into
 * the same object and asks it for write instructions. The group's PromoUnites and the grid's Liste
 * are separate lists holding the same unit objects, so quantity and filter edits reach the group
 * directly, but adding and removing must touch both lists. LoadPromoGroup reads a group in the
 * background and shows it through the setter.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DalvaFen;
using DesignProgress;
using ExtractionWindow;
using GestionVte.Lot.GestionPromo.ClassWrites;
using Listes;
using LoadResources;
using MelnoBex;
using ObnoTor;
using RepGestionBase.Replication;
using RepGestionSQL;

namespace GestionVte.Lot.GestionPromo
{
    /// <summary>
    /// Saisie d'une promotion par ensemble (onglet « Promotions par ensembles » de SaisiePlanLot) :
    /// son libellé, sa remise (pourcentage, ou prix fixe de l'ensemble), et ses éléments
    /// (TPromoUnite), chacun une quantité d'articles pris dans un filtre d'articles.
    /// </summary>
    public class SaisiePormo : VUserControl
    {
        /// <summary>Requête que filtrent les éléments, celle que Promo lit à la vente.</summary>
        private const string _RequeteArticles = "SELECT no_critmod FROM critmod AS c LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) ";

        /// <summary>
        /// Never null, because the setter replaces a null with an empty group.
        /// </summary>
        private TPromoGroup _PromoGroup = new TPromoGroup();
        private VTextBox vLibelle;
        private VRadioButton vRadioPourcentage;
        private VRadioButton vRadioFixe;
        private VNumericUpDown vPourcentage;
        private VNumericUpDown vPvFixe;
        private VCheckBox vVteRFS;
        private VCheckBox vSolde;
        private BrowsePromoUnite browseUnites;
        private BColumnHeader bElement;
        private BColumnHeader bQte;
        private VButton vAjoute;
        private VButton vSupprime;
        private FiltreBouton vFiltre;
        private FrontEndFilterComponent filtreUnite;
        /// <summary>
        /// Hotspot left by the last CheckData, closed before the next check.
        /// </summary>
        private VCtrlHotSpot _Erreur = null;

        public SaisiePormo()
        {
            InitializeComponent();
            browseUnites.Liste = new System.Collections.Generic.List<TPromoUnite>();
            browseUnites.AppelLigneParLigne += (Liste, Unite, Ligne) => Ligne.data[bQte.Index].donnee = Unite.Qte;
            // A quantity below 1 is refused; a valid one is written straight into the unit, which
            // the group also holds.
            browseUnites.ValideChampSaisie += (sender, e) =>
                {
                    int Qte = Convert.ToInt32(e.ControlSaisie.Donnee);
                    if (Qte < 1)
                        e.Valide = false;
                    else
                        browseUnites.GetChampDeReference(e.Ligne).Qte = Qte;
                };
            // Moving the selection shows the filter of the newly selected unit.
            browseUnites.SelectedIndexChanged += (sender, Index) => _AfficheFiltre();
            filtreUnite.FilterQuery(_RequeteArticles);
            // Filter edits go to the selected unit only; with no valid selection they are not
            // stored.
            filtreUnite.SelectionChanged += (sender, e) =>
                {
                    if (browseUnites.SelectValide())
                        browseUnites.GetChampDeReference(browseUnites.Selected).FiltreXML = filtreUnite.XMLFilter;
                };
        }

        private void InitializeComponent()
        {
            SuspendLayout();
            vLibelle = new VTextBox();
            vRadioPourcentage = new VRadioButton();
            vRadioFixe = new VRadioButton();
            vPourcentage = new VNumericUpDown();
            vPvFixe = new VNumericUpDown();
            vVteRFS = new VCheckBox();
            vSolde = new VCheckBox();
            browseUnites = new BrowsePromoUnite();
            bElement = new BColumnHeader();
            bQte = new BColumnHeader();
            vAjoute = new VButton();
            vSupprime = new VButton();
            vFiltre = new FiltreBouton();
            filtreUnite = new FrontEndFilterComponent();

            VLabel Libelle = new VLabel();
            Libelle.Text = LoadPack.Translate("Libellé");
            Libelle.Location = new Point(4, 6);
            Libelle.Size = new Size(110, 20);
            vLibelle.Location = new Point(120, 6);
            vLibelle.Size = new Size(250, 20);

            _Remise(vRadioPourcentage, "Remise en %", vPourcentage, 100, 32);
            vRadioPourcentage.Checked = true;
            _Remise(vRadioFixe, "Prix fixe", vPvFixe, 1000000, 58);

            vVteRFS.Text = LoadPack.Translate("Ventes par sous-famille comprises");
            vVteRFS.Location = new Point(220, 32);
            vVteRFS.Size = new Size(250, 20);
            vSolde.Text = LoadPack.Translate("Articles soldés compris");
            vSolde.Location = new Point(220, 58);
            vSolde.Size = new Size(250, 20);

            bElement.Text = LoadPack.Translate("Eléments");
            bElement.Width = 150;
            bElement.ListView = browseUnites;
            bQte.Text = LoadPack.Translate("Quantité");
            bQte.Width = 80;
            bQte.FormatChamp = ColumnCasing.Entier;
            bQte.ColonneEdit = true;
            bQte.TypeSaisie = 1;
            bQte.ListView = browseUnites;
            browseUnites.Columns.AddRange(new BColumnHeader[] { bElement, bQte });
            browseUnites.ControlSaisies.Add(new AvTextBox.AvRControlNumerique(0));
            browseUnites.SaisieBox = true;
            browseUnites.Quarantaine = false;
            browseUnites.Location = new Point(4, 86);
            browseUnites.Size = new Size(366, 150);
            browseUnites.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;

            vAjoute.Text = LoadPack.Translate("&Ajouter un élément");
            vAjoute.Location = new Point(376, 86);
            vAjoute.Size = new Size(130, 23);
            vAjoute.Click += (sender, e) => _AjouteUnite();
            vSupprime.Text = LoadPack.Translate("&Supprimer l'élément");
            vSupprime.Location = new Point(376, 115);
            vSupprime.Size = new Size(130, 23);
            vSupprime.Click += (sender, e) => _SupprimeUnite();
            vFiltre.FilterComponent = filtreUnite;
            vFiltre.Location = new Point(376, 144);
            vFiltre.Size = new Size(130, 31);

            Controls.AddRange(new Control[] { Libelle, vLibelle, vRadioPourcentage, vPourcentage, vRadioFixe, vPvFixe, vVteRFS, vSolde, browseUnites, vAjoute, vSupprime, vFiltre });
            Name = "SaisiePormo";
            Size = new Size(520, 240);
            ResumeLayout(false);
        }

        /// <summary>Un choix de remise et sa valeur, sur la ligne Y.</summary>
        private static void _Remise(VRadioButton Choix, string Texte, VNumericUpDown Valeur, decimal Maximum, int Y)
        {
            // The choice is labelled at x 4 and its value placed at x 120 on row Y, with two
            // decimals; the percentage stops at 100 and the fixed price at 1000000.
            Choix.Text = LoadPack.Translate(Texte);
            Choix.Location = new Point(4, Y);
            Choix.Size = new Size(110, 20);
            Valeur.Location = new Point(120, Y);
            Valeur.Size = new Size(80, 20);
            Valeur.DecimalPlaces = 2;
            Valeur.Maximum = Maximum;
        }

        /// <summary>La promotion affichée ; en donner une l'affiche.</summary>
        public TPromoGroup PromoGroup
        {
            get { return _PromoGroup; }
            set
            {
                _PromoGroup = value ?? new TPromoGroup();
                vLibelle.Text = _PromoGroup.Libelle ?? "";
                vRadioFixe.Checked = _PromoGroup.IsFixe;
                vRadioPourcentage.Checked = !_PromoGroup.IsFixe;
                // Pourcentage is stored as a fraction: 0.15 shows as 15.00, and a stored value
                // above 1 is shown capped at 100.
                vPourcentage.Value = Math.Min(100m, _PromoGroup.Pourcentage * 100m);
                vPvFixe.Value = _PromoGroup.PvFixe;
                vVteRFS.Checked = _PromoGroup.VteRFS;
                vSolde.Checked = _PromoGroup.Solde;
                // The grid gets a new list holding the same units, so removing a unit from one
                // list does not remove it from the other.
                browseUnites.Liste = new System.Collections.Generic.List<TPromoUnite>(_PromoGroup.PromoUnites);
                browseUnites.GeneListeNonThread();
                _AfficheFiltre();
            }
        }

        private void _AjouteUnite()
        {
            TPromoUnite Unite = new TPromoUnite();
            Unite.FiltreXML = "";
            Unite.Quarantaine = TypeQuarantaine.DeQuarantaine;
            // The unit is added to the group and to the grid alike, so it is written with the
            // group and also shown at once.
            _PromoGroup.PromoUnites.Add(Unite);
            browseUnites.Liste.Add(Unite);
            browseUnites.GeneListeNonThread(Unite);
            _AfficheFiltre();
        }

        /// <summary>Un élément enregistré passe en quarantaine, un nouveau est retiré.</summary>
        private void _SupprimeUnite()
        {
            if (!browseUnites.SelectValide())
                return;
            TPromoUnite Unite = browseUnites.GetChampDeReference(browseUnites.Selected);
            // An empty No_Interne means the unit was never saved, so it is dropped from both
            // lists; a saved unit stays in both lists with the Quarantaine state.
            if (Unite.No_Interne == "")
            {
                _PromoGroup.PromoUnites.Remove(Unite);
                browseUnites.Liste.Remove(Unite);
            }
            else
                Unite.Quarantaine = TypeQuarantaine.Quarantaine;
            browseUnites.GeneListeNonThread();
            _AfficheFiltre();
        }

        /// <summary>Le filtre est celui de l'élément choisi.</summary>
        private void _AfficheFiltre()
        {
            vFiltre.Enabled = browseUnites.SelectValide();
            // With no valid selection the button is disabled and the filter is emptied, and a unit
            // whose filter is null also shows an empty one.
            filtreUnite.XMLFilter = vFiltre.Enabled ? browseUnites.GetChampDeReference(browseUnites.Selected).FiltreXML ?? "" : "";
        }

        private bool _Saisie()
        {
            // Quarantined units are counted too, so a group whose units were all deleted still
            // counts as entered.
            return vLibelle.Text.Trim() != "" || browseUnites.Liste.Count != 0;
        }

        /// <summary>Vrai quand la saisie est en erreur : sans libellé, sans élément ou sans remise.</summary>
        public bool CheckData()
        {
            // Only the first failing check gets a hotspot, in the order label, rows, then the
            // value of the chosen discount; for example, a fixed price of 0 marks vPvFixe.
            if (_Erreur != null)
                _Erreur.Close();
            _Erreur = null;
            if (vLibelle.Text.Trim() == "")
                _Erreur = new VCtrlHotSpot(vLibelle, 150994945);
            else if (browseUnites.Items.Count == 0)
                _Erreur = new VCtrlHotSpot(browseUnites, 150994945);
            else if (vRadioFixe.Checked ? vPvFixe.Value == 0 : vPourcentage.Value == 0)
                _Erreur = new VCtrlHotSpot(vRadioFixe.Checked ? vPvFixe : vPourcentage, 150994945);
            return _Erreur != null;
        }

        /// <summary>Instructions d'écriture de la promotion du plan No_LotPlan (aucune si rien n'est saisi).</summary>
        public Instructions InstructionWrite(object No_LotPlan)
        {
            // A group never saved with nothing entered yields no instruction, which the plan
            // screen reads as no pending change.
            if (_PromoGroup.No_Interne == "" && !_Saisie())
                return new Instructions();
            if ((_PromoGroup.Libelle ?? "") != vLibelle.Text.Trim()) _PromoGroup.Libelle = vLibelle.Text.Trim();
            _PromoGroup.IsFixe = vRadioFixe.Checked;
            // The discount that is not chosen is written as 0, and the percentage goes back to a
            // fraction, so 15 becomes 0.15.
            _PromoGroup.Pourcentage = vRadioFixe.Checked ? 0 : vPourcentage.Value / 100m;
            _PromoGroup.PvFixe = vRadioFixe.Checked ? vPvFixe.Value : 0;
            _PromoGroup.VteRFS = vVteRFS.Checked;
            _PromoGroup.Solde = vSolde.Checked;
            if (_PromoGroup.No_LotPlan != Convert.ToString(No_LotPlan)) _PromoGroup.No_LotPlan = Convert.ToString(No_LotPlan);
            return _PromoGroup.InstructionWrite();
        }

        /// <summary>Abandonne la saisie en cours.</summary>
        public void Annulation()
        {
            // A fresh group goes through the setter, which clears every control and the grid.
            PromoGroup = new TPromoGroup();
        }

        /// <summary>Lit et affiche la promotion No_PromoGroup.</summary>
        public void LoadPromoGroup(string No_PromoGroup)
        {
            // The group number travels in the context data, and the background step builds the
            // group from the reader and hands it back through ContextReturnData.
            Traitment Lecture = new Traitment();
            Lecture.TraitmentProc += (Source, Stats) =>
                {
                    SQLDirectReader Lecteur = new SQLDirectReader(LienSGBDM.SGBDM.ListeConnexions);
                    Lecteur.RawTraitement += Reader => Reader.ContextReturnData = TPromoGroup.CreatePromoGroup((string)Reader.ContextDatas[0], Reader);
                    Lecteur.Execute(Source, Source.ContextDatas[0]);
                    Source.ContextReturnData = Lecteur.ContextReturnData;
                };
            Lecture.TraitmentComplete += (Traitment Source, Exception Error, ref bool ExceptionHandled) =>
                {
                    // The group is shown on completion only when the read succeeded; on error the
                    // current entry stays displayed.
                    if (Error == null)
                        PromoGroup = (TPromoGroup)Source.ContextReturnData;
                };
            Lecture.BeginExecute(FindForm(), No_PromoGroup);
        }
    }
}
