/*
 * Edits one parcel of a customer order. A grid lists each order-line detail with its remaining
 * quantity and its quantity in this parcel, and the button beside the quantity box sets that
 * quantity for the selected detail. Valider then sets the carrier and parcel number and, for a new
 * parcel, the sender profile and address, then attaches the parcel to the order. Finally it calls
 * RecordCommande on the owner inside a Traitment. The form must therefore be shown with a
 * PrepareCde as its Owner, or the cast fails.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using DesignProgress;
using Listes;
using MelnoBex;
using ObnoTor;
using sydaZo.GestionCdes;
using TemplateObjet;

namespace iCatalog.UserInterface
{
    /// <summary>
    /// Préparation d'un colis d'une commande Internet : les quantités de chaque ligne mises dans
    /// le colis, son transporteur et son numéro ; validé, le colis est ajouté à la commande, qui
    /// est enregistrée par la fenêtre de la commande (PrepareCde).
    /// </summary>
    public class PrepareColis : VForm
    {
        private readonly CommandeClient _CdeClient;
        private readonly Colis _Colis;
        private readonly bool _Nouveau;

        private ListeAvecBouton browseDetails;
        private BColumnHeader bColProduit;
        private BColumnHeader bColTaille;
        private BColumnHeader bColReste;
        private BColumnHeader bColColis;
        private VLabel vLabelQte;
        private VNumericUpDown vNumericUpDownQte;
        private VButton vButtonQte;
        private VLabel vLabelTransporteur;
        private AvTextBox.AvRechFile avRechFileTransporteur;
        private VLabel vLabelIdColis;
        private VTextBox vTextBoxIdColis;
        private VButton vButtonValider;
        private VButton vButtonAnnuler;

        /// <summary>
        /// Without a parcel the form creates a new one.
        /// </summary>
        public PrepareColis(CommandeClient CdeClient, InfosReaders.InfosMagasin Magasin) : this(CdeClient, Magasin, null)
        {
        }

        public PrepareColis(CommandeClient CdeClient, InfosReaders.InfosMagasin Magasin, Colis Colis)
        {
            InitializeComponent();
            _CdeClient = CdeClient;
            // A new parcel is built here but only attached to the order on validation, through
            // AddColis.
            _Nouveau = Colis == null;
            _Colis = _Nouveau ? new Colis(CdeClient) : Colis;
            browseDetails.ThreadStart = DisplayDetails;
            // Default carrier: the order's carrier for a new parcel, otherwise the parcel's own
            // carrier.
            avRechFileTransporteur.Choix = _Nouveau ? CdeClient.Transporteur.NoTransporteur : _Colis.Transporteur.NoTransporteur;
            vTextBoxIdColis.Text = _Colis.IdColis;
            // GeneListe fills the grid through DisplayDetails, which was set as its ThreadStart
            // just above.
            browseDetails.GeneListe();
        }

        private void DisplayDetails(ref BListViewItem Selected, BListViewItemCollection Items)
        {
            foreach (LigneCommandeClient ligne in _CdeClient)
                foreach (DetailLigneCommandeClient detail in ligne)
                {
                    int DansColis = _Colis.QueryQty(detail);
                    // A detail is hidden only when nothing remains to prepare and none of it is in
                    // this parcel. For example, Qte_restante 0 with 2 in the parcel is still
                    // listed, so that quantity can be lowered.
                    if (detail.Qte_restante <= 0 && DansColis == 0)
                        continue;
                    BListViewItem row = new BListViewItem(browseDetails.Columns.Count);
                    // The detail is kept on the row so the quantity button can get it back from
                    // the selection.
                    row.Tag = detail;
                    row.data[0].donnee = ligne.Produit.ToString();
                    row.data[1].donnee = detail.Taille.Libelle;
                    row.data[2].donnee = detail.Qte_restante;
                    row.data[3].donnee = DansColis;
                    Items.Add(row);
                }
        }

        /// <summary>
        /// La quantité saisie devient celle de la ligne choisie dans le colis
        /// </summary>
        private void vButtonQte_Click(object sender, EventArgs e)
        {
            if (!browseDetails.SelectValide())
                return;
            DetailLigneCommandeClient detail = (DetailLigneCommandeClient)browseDetails.Items[browseDetails.Selected].Tag;
            try
            {
                // ChangeQty takes a difference, not a total: typing 5 with 2 already in the parcel
                // passes +3, and typing 0 passes -2.
                _Colis.ChangeQty(detail, (int)vNumericUpDownQte.Value - _Colis.QueryQty(detail));
            }
            catch (ArgumentException ex)
            {
                // Le message seul, sans le nom du paramètre qu'ArgumentException y ajoute
                MessageBox.Show(ex.Message.Split('\n')[0].TrimEnd('\r'), LoadResources.LoadPack.Translate("Attention"), MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                // When ChangeQty rejects the quantity, the warning is shown and the grid is not
                // refreshed.
                return;
            }
            // The grid is rebuilt to show the new remaining and parcel quantities.
            browseDetails.GeneListe();
        }

        private void vButtonValider_Click(object sender, EventArgs e)
        {
            if (!avRechFileTransporteur.CheckMustExist(true))
                return;
            // The carrier and number are read here, before the Traitment starts; the work only
            // uses these captured values.
            string NoTransporteur = avRechFileTransporteur.Choix;
            _Colis.IdColis = vTextBoxIdColis.Text.Trim();
            Traitment traitment = new Traitment();
            traitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                // An empty choice gives InfosTransporteur.Empty without any lookup.
                _Colis.Transporteur = NoTransporteur == "" ? InfosReaders.InfosTransporteur.Empty
                    : InfosReaders.InfosTransporteur.CreateFromNo(Source, LienSGBDM.SGBDM.ListeConnexions, NoTransporteur);
                // An existing parcel already belongs to the order, so it is only recorded again.
                if (_Nouveau)
                {
                    _Colis.ProfilExpediteur = InfosReaders.InfosProfil.CreateFromNo(Source, LienSGBDM.SGBDM.ListeConnexions, LienSGBDM.SGBDM.Replicateur.CurrentUser.No_Profil);
                    _Colis.AdresseExpedition = _CdeClient.AdresseLivraison;
                    _CdeClient.AddColis(_Colis);
                }
                ((PrepareCde)Owner).RecordCommande(Source);
            };
            traitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // On error the form stays open and DialogResult is not set.
                if (Error == null)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                }
            };
            traitment.BeginExecute(this);
        }

        private void vButtonAnnuler_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void InitializeComponent()
        {
            this.browseDetails = new ListeAvecBouton();
            this.bColProduit = new BColumnHeader();
            this.bColTaille = new BColumnHeader();
            this.bColReste = new BColumnHeader();
            this.bColColis = new BColumnHeader();
            this.vLabelQte = new VLabel();
            this.vNumericUpDownQte = new VNumericUpDown();
            this.vButtonQte = new VButton();
            this.vLabelTransporteur = new VLabel();
            this.avRechFileTransporteur = new AvTextBox.AvRechFile();
            this.vLabelIdColis = new VLabel();
            this.vTextBoxIdColis = new VTextBox();
            this.vButtonValider = new VButton();
            this.vButtonAnnuler = new VButton();
            this.SuspendLayout();
            // 
            // browseDetails
            // 
            this.bColProduit.Text = "Produit";
            this.bColProduit.Width = 200;
            this.bColTaille.Text = "Taille";
            this.bColTaille.Width = 70;
            this.bColReste.Text = "Reste à préparer";
            this.bColReste.Width = 100;
            this.bColReste.FormatChamp = ColumnCasing.Entier;
            this.bColColis.Text = "Dans le colis";
            this.bColColis.Width = 90;
            this.bColColis.FormatChamp = ColumnCasing.Entier;
            this.browseDetails.ActiveLecture = false;
            this.browseDetails.BCreer = null;
            this.browseDetails.BModifier = null;
            this.browseDetails.BSelect = null;
            this.browseDetails.BSupprimer = null;
            this.browseDetails.Columns.AddRange(new BColumnHeader[] { this.bColProduit, this.bColTaille, this.bColReste, this.bColColis });
            this.browseDetails.Location = new Point(12, 12);
            this.browseDetails.Name = "browseDetails";
            this.browseDetails.Size = new Size(480, 200);
            // 
            // vLabelQte
            // 
            this.vLabelQte.Location = new Point(12, 222);
            this.vLabelQte.Name = "vLabelQte";
            this.vLabelQte.Size = new Size(110, 20);
            this.vLabelQte.Text = "Quantité du colis";
            // 
            // vNumericUpDownQte
            // 
            this.vNumericUpDownQte.Location = new Point(128, 220);
            this.vNumericUpDownQte.Name = "vNumericUpDownQte";
            this.vNumericUpDownQte.Size = new Size(70, 20);
            // 
            // vButtonQte
            // 
            this.vButtonQte.Location = new Point(204, 218);
            this.vButtonQte.Name = "vButtonQte";
            this.vButtonQte.Size = new Size(140, 24);
            this.vButtonQte.Text = "Mettre dans le colis";
            this.vButtonQte.Click += new EventHandler(this.vButtonQte_Click);
            // 
            // vLabelTransporteur
            // 
            this.vLabelTransporteur.Location = new Point(12, 252);
            this.vLabelTransporteur.Name = "vLabelTransporteur";
            this.vLabelTransporteur.Size = new Size(110, 20);
            this.vLabelTransporteur.Text = "Transporteur";
            // 
            // avRechFileTransporteur
            // 
            this.avRechFileTransporteur.Location = new Point(128, 250);
            this.avRechFileTransporteur.Name = "avRechFileTransporteur";
            this.avRechFileTransporteur.Size = new Size(216, 20);
            this.avRechFileTransporteur.TableToUse = AvTextBox.AvRechFile.table.Transporteurs;
            // 
            // vLabelIdColis
            // 
            this.vLabelIdColis.Location = new Point(12, 280);
            this.vLabelIdColis.Name = "vLabelIdColis";
            this.vLabelIdColis.Size = new Size(110, 20);
            this.vLabelIdColis.Text = "N° de colis";
            // 
            // vTextBoxIdColis
            // 
            this.vTextBoxIdColis.Location = new Point(128, 278);
            this.vTextBoxIdColis.Name = "vTextBoxIdColis";
            this.vTextBoxIdColis.Size = new Size(216, 20);
            // 
            // vButtonValider
            // 
            this.vButtonValider.Location = new Point(312, 310);
            this.vButtonValider.Name = "vButtonValider";
            this.vButtonValider.Size = new Size(85, 24);
            this.vButtonValider.Text = "&Valider";
            this.vButtonValider.Click += new EventHandler(this.vButtonValider_Click);
            // 
            // vButtonAnnuler
            // 
            this.vButtonAnnuler.Location = new Point(407, 310);
            this.vButtonAnnuler.Name = "vButtonAnnuler";
            this.vButtonAnnuler.Size = new Size(85, 24);
            this.vButtonAnnuler.Text = "&Annuler";
            this.vButtonAnnuler.Click += new EventHandler(this.vButtonAnnuler_Click);
            // 
            // PrepareColis
            // 
            this.ClientSize = new Size(504, 346);
            this.Controls.Add(this.browseDetails);
            this.Controls.Add(this.vLabelQte);
            this.Controls.Add(this.vNumericUpDownQte);
            this.Controls.Add(this.vButtonQte);
            this.Controls.Add(this.vLabelTransporteur);
            this.Controls.Add(this.avRechFileTransporteur);
            this.Controls.Add(this.vLabelIdColis);
            this.Controls.Add(this.vTextBoxIdColis);
            this.Controls.Add(this.vButtonValider);
            this.Controls.Add(this.vButtonAnnuler);
            this.Name = "PrepareColis";
            this.Text = "Préparation d'un colis";
            this.ResumeLayout(false);
        }
    }
}
