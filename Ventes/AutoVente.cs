namespace Ventes
{
    using System;
    using System.Linq;
    using System.Drawing;
    using System.Windows.Forms;
    using Browse;
    using DalvaFen;
    using GestionBase.ClassWrite;
    using LienSGBDM;
    using Listes;
    using LoadResources;
    using ObnoTor;

    /// <summary>
    /// Fenêtre de caisse (menu Ventes › Vendre) : la caisse de la session, le débit proposé, le
    /// caissier, la recherche des articles et règlements, les lignes et les règlements du débit, à droite le
    /// panneau d'information du débit (client, carte). Entrée sur le caissier commence la vente, Entrée sur la recherche ajoute ce qu'elle trouve,
    /// F12 (ou Valider) valide le débit. Les claviers tactiles des options de la caisse s'affichent
    /// en bas et à droite.
    /// </summary>
    public class AutoVente : VForm, IFenetreVente
    {
        private readonly OVentes _Vente = new OVentes();
        private SData _DataReport = null;
        private readonly ListeAvecBouton _Liste = null;
        private readonly string _No_EntVte = "";
        private readonly DateTime _Date_Vte = DateTime.Today;
        /// <summary>L'étape de la saisie : F12 et Valider ne valident qu'une vente en cours.</summary>
        private PhaseDeVente _Phase = PhaseDeVente.NDebit;

        private Label _LNDebit = new Label();
        private EditBoxNDebit _NDebit = new EditBoxNDebit();
        private Label _LCaissier = new Label();
        private EditBoxVendeur _Caissier = new EditBoxVendeur();
        private Label _LRecherche = new Label();
        private MelnoBex.VTextBox _Recherche = new MelnoBex.VTextBox();
        private Label _LNote = new Label();
        private TextBox _Note = new TextBox();
        private CheckBox _Ticket = new CheckBox();
        private CheckBox _Facture = new CheckBox();
        private Button _ListeDebit = new Button();
        private Button _Valider = new Button();
        private Label _Total = new Label();
        private BrowseClassWrites _ListDetvte = new BrowseClassWrites();
        private BrowseClassWrites _ListReglement = new BrowseClassWrites();
        /// <summary>Panneau d'information du débit (client, carte) et la page qu'il a reçue.</summary>
        private MelnoBex.VWebBrowser _Information = new MelnoBex.VWebBrowser();
        private string _PageInformation = "";

        private BrowseColumnHeader _cCode = new BrowseColumnHeader();
        private BrowseColumnHeader _cVendeur = new BrowseColumnHeader();
        private BrowseColumnHeader _cQte = new BrowseColumnHeader();
        private BrowseColumnHeader _cRemSolde = new BrowseColumnHeader();
        private BrowseColumnHeader _cPVU = new BrowseColumnHeader();
        private BrowseColumnHeader _cPVT = new BrowseColumnHeader();
        private BrowseColumnHeader _cPVTHS = new BrowseColumnHeader();
        private BrowseColumnHeader _cStock = new BrowseColumnHeader();
        private BrowseColumnHeader _cStatut = new BrowseColumnHeader();
        private BrowseColumnHeader _cDefectueux = new BrowseColumnHeader();
        private BrowseColumnHeader _cPVTTC = new BrowseColumnHeader();
        private BrowseColumnHeader _cDevise = new BrowseColumnHeader();
        private BrowseColumnHeader _cReglement = new BrowseColumnHeader();
        private BrowseColumnHeader _cMontant = new BrowseColumnHeader();
        private readonly GestionVte.Tactile.ControleTactile _ClavierBas = new GestionVte.Tactile.ControleTactile();
        private readonly GestionVte.Tactile.ControleTactile _ClavierDroite = new GestionVte.Tactile.ControleTactile();

        public AutoVente()
        {
            Text = LoadPack.Translate("Vente");
            ClientSize = new Size(1000, 520);
            KeyPreview = true;

            _LNDebit.Text = LoadPack.Translate("Débit");
            _LNDebit.SetBounds(8, 10, 90, 20);
            _NDebit.SetBounds(100, 8, 120, 22);
            _LCaissier.Text = LoadPack.Translate("Caissier");
            _LCaissier.SetBounds(240, 10, 70, 20);
            _Caissier.SetBounds(310, 8, 160, 22);
            // Éditeurs de grille (cachés tant qu'ils ne sont pas placés sur une cellule) : ici toujours visibles
            _NDebit.Visible = _Caissier.Visible = true;
            _ListeDebit.Text = LoadPack.Translate("Liste des débits");
            _ListeDebit.SetBounds(490, 6, 130, 26);
            _LRecherche.Text = LoadPack.Translate("Recherche");
            _LRecherche.SetBounds(8, 42, 90, 20);
            _Recherche.SetBounds(100, 40, 370, 22);
            _Ticket.Text = LoadPack.Translate("Ticket");
            _Ticket.Checked = true;
            _Ticket.SetBounds(490, 40, 80, 22);
            _Facture.Text = LoadPack.Translate("Facture");
            _Facture.SetBounds(580, 40, 80, 22);

            _ListDetvte.SetBounds(8, 72, 744, 250);
            _ListDetvte.LigneTotal = true;
            Colonne(_cCode, "Code", 110, ColumnCasing.Normal);
            Colonne(_cVendeur, "Vendeur", 80, ColumnCasing.ProcString);
            Colonne(_cQte, "Qté", 50, ColumnCasing.Entier);
            Colonne(_cRemSolde, "Remise", 60, ColumnCasing.Pourcentage);
            Colonne(_cPVU, "P.V.U.", 70, ColumnCasing.Monetaire);
            Colonne(_cPVT, "P.V.T.", 70, ColumnCasing.Monetaire);
            Colonne(_cPVTHS, "P.V.T. hors solde", 80, ColumnCasing.Monetaire);
            Colonne(_cStock, "Stock", 50, ColumnCasing.Entier);
            Colonne(_cStatut, "Statut", 70, ColumnCasing.ProcString);
            Colonne(_cDefectueux, "Défectueux", 70, ColumnCasing.ProcString);
            _cStatut.procStyle = _cDefectueux.procStyle = DalvaFen.ProcedureFormatage.PEnum;
            _cVendeur.procStyle = DalvaFen.ProcedureFormatage.PVendeur;
            Colonne(_cPVTTC, "P.V. T.T.C.", 70, ColumnCasing.Monetaire);
            Colonne(_cDevise, "Devise", 70, ColumnCasing.Monetaire);
            _ListDetvte.Columns.AddRange(new BColumnHeader[] { _cCode, _cVendeur, _cQte, _cRemSolde, _cPVU, _cPVT, _cPVTHS, _cStock, _cStatut, _cDefectueux, _cPVTTC, _cDevise });
            _cQte.AutoTotal = _cPVT.AutoTotal = _cPVTHS.AutoTotal = _cPVTTC.AutoTotal = _cDevise.AutoTotal = true;
            // Zones de saisie des colonnes que le moteur laisse modifier (ListDetvte_ValideEdit)
            _cVendeur.TypeSaisie = _ListDetvte.ControlSaisies.Add(new EditBoxVendeur());
            _cQte.TypeSaisie = _ListDetvte.ControlSaisies.Add(new EditBoxQte());
            _cRemSolde.TypeSaisie = _ListDetvte.ControlSaisies.Add(new EditBoxP100());
            _cVendeur.ColonneEdit = _cQte.ColonneEdit = _cRemSolde.ColonneEdit = _cPVU.ColonneEdit = _cPVT.ColonneEdit = true;
            _ListDetvte.AppelLigneParLigne = LigneDetVte;
            // La ligne des totaux que le moteur remplit avant la première liste
            _ListDetvte.donneeTotal = new BListViewItem(_ListDetvte.Columns.Count);

            _ListReglement.SetBounds(8, 330, 480, 150);
            Colonne(_cReglement, "Règlement", 300, ColumnCasing.Normal);
            Colonne(_cMontant, "Montant", 120, ColumnCasing.Monetaire);
            _ListReglement.Columns.AddRange(new BColumnHeader[] { _cReglement, _cMontant });
            // Le montant d'un règlement se tape dans sa colonne (ListReglement_ValideEdit)
            _cMontant.ColonneEdit = true;
            _ListReglement.AppelLigneParLigne = LigneReglement;
            // Listes remplies par le moteur : pas de lecture à l'ouverture, dont la fin prendrait le focus du caissier
            _ListDetvte.ActiveLecture = _ListReglement.ActiveLecture = false;
            // Un clic droit choisit la ligne sous le pointeur, que les menus des listes suppriment
            _ListDetvte.SelectParClickDroit = _ListReglement.SelectParClickDroit = true;

            _LNote.Text = LoadPack.Translate("Note");
            _LNote.SetBounds(500, 332, 50, 20);
            _Note.SetBounds(550, 330, 202, 22);
            _Total.SetBounds(500, 366, 252, 40);
            _Valider.Text = LoadPack.Translate("Valider (F12)");
            _Valider.SetBounds(632, 450, 120, 30);
            _Valider.Click += delegate { if (_Phase == PhaseDeVente.Vente) _Vente.FinDeDebit(); };
            _Information.SetBounds(760, 8, 232, 472);

            Controls.AddRange(new Control[] { _LNDebit, _NDebit, _LCaissier, _Caissier, _ListeDebit, _LRecherche, _Recherche, _Ticket, _Facture,
                _ListDetvte, _ListReglement, _LNote, _Note, _Total, _Valider, _Information, _ClavierBas, _ClavierDroite });
        }

        /// <summary>
        /// Caisse ouverte sur le débit choisi dans la liste des ventes Liste (caisse No_EntVte du
        /// jour Date_Vte), repris en modification.
        /// </summary>
        public AutoVente(ListeAvecBouton Liste, string No_EntVte, DateTime Date_Vte)
            : this()
        {
            _Liste = Liste;
            _No_EntVte = No_EntVte;
            _Date_Vte = Date_Vte;
        }

        private void Colonne(BrowseColumnHeader Colonne, string Texte, int Largeur, ColumnCasing Format)
        {
            Colonne.Text = LoadPack.Translate(Texte);
            Colonne.Width = Largeur;
            Colonne.FormatChamp = Format;
        }

        private void LigneDetVte(GestionBase.ClassWrite.TClassWrites ClassWrites, GestionBase.ClassWrite.TClassWrite ClassWrite, BListViewItem Ligne)
        {
            TDetVte DetVte = (TDetVte)ClassWrite;
            Ligne.data[_cCode.Index].donnee = DetVte.Code;
            // Le vendeur comme sa zone de saisie (EditBoxVendeur) le lit : code, nom, prénom et numéro
            Ligne.data[_cVendeur.Index].donnee = new object[] { DetVte.Vendeur.Code_Vendeur, DetVte.Vendeur.Nom, DetVte.Vendeur.Prenom, DetVte.Vendeur.No_Interne };
            Ligne.data[_cQte.Index].donnee = DetVte.QT_Vte;
            Ligne.data[_cRemSolde.Index].donnee = DetVte.P100Solde;
            Ligne.data[_cPVU.Index].donnee = DetVte.PV;
            Ligne.data[_cPVT.Index].donnee = DetVte.PVT;
            Ligne.data[_cPVTHS.Index].donnee = DetVte.PVHS;
            Ligne.data[_cStock.Index].donnee = _Vente.StockRestant(DetVte);
            Ligne.data[_cStatut.Index].donnee = new object[] { DetVte.Statut };
            Ligne.data[_cDefectueux.Index].donnee = new object[] { DetVte.Defectueux ? CarteDefaut.Oui : CarteDefaut.Non };
            Ligne.data[_cPVTTC.Index].donnee = DetVte.PVTTC_Theo;
            Ligne.data[_cDevise.Index].donnee = 0m;
        }

        private void LigneReglement(GestionBase.ClassWrite.TClassWrites ClassWrites, GestionBase.ClassWrite.TClassWrite ClassWrite, BListViewItem Ligne)
        {
            TModReg ModReg = (TModReg)ClassWrite;
            Ligne.data[_cReglement.Index].donnee = ModReg.Reglement.Libelle;
            Ligne.data[_cMontant.Index].donnee = ModReg.Rg;
        }

        /// <summary>
        /// La caisse de la session (magasin, numéro de caisse) s'ouvre au jour de la vente.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            string No_Magasin = SGBDM.Replicateur.CurrentToken.NoMagasin;
            int Caisse = SGBDM.Replicateur.CurrentToken.CodeCaisse;
            _DataReport = new SData(SGBDM.ListeConnexions, No_Magasin, Caisse, _Date_Vte);
            Claviers(this, EventArgs.Empty);
            quaveZa.ParamVente.ChangementDeClavier += Claviers;
            ChangementDePhase(PhaseDeVente.NDebit);
            _Vente.Run(_No_EntVte, this, _Date_Vte, 0, No_Magasin, Caisse, _Liste, this);
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            quaveZa.ParamVente.ChangementDeClavier -= Claviers;
            base.OnFormClosed(e);
        }

        /// <summary>
        /// Les claviers tactiles que les options de la caisse choisissent (ParamVente), en bas et à
        /// droite de la caisse, qui s'agrandit d'autant ; refaits à chaque changement de clavier.
        /// </summary>
        private void Claviers(object sender, EventArgs e)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new EventHandler(Claviers), sender, e);
                return;
            }
            quaveZa.ParamVente Option = quaveZa.ParamVente.OptionVente;
            Clavier(_ClavierBas, Option.TactileBas ? Option.No_TactileBas : "", false);
            Clavier(_ClavierDroite, Option.TactileDroite ? Option.No_TactileDroite : "", true);
            _ClavierBas.Location = new Point(8, 488);
            _ClavierDroite.Location = new Point(1000, 8);
            ClientSize = new Size(_ClavierDroite.Visible ? 1008 + _ClavierDroite.Width : 1000,
                _ClavierBas.Visible ? Math.Max(496 + _ClavierBas.Height, 520) : 520);
        }

        private static void Clavier(GestionVte.Tactile.ControleTactile Clavier, string No_Clavier, bool Vertical)
        {
            long No;
            string Donnees = null;
            if (long.TryParse(No_Clavier, out No))
            {
                System.Data.IDbConnection Connexion = SGBDM.ListeConnexions.GetConnection(null);
                try
                {
                    using (System.Data.IDbCommand Commande = Connexion.CreateCommand())
                    {
                        Commande.CommandText = "SELECT donnees FROM clavierstactile WHERE no_clavierstactile = @p0 AND quarantaine = 0";
                        System.Data.IDbDataParameter Parametre = Commande.CreateParameter();
                        Parametre.ParameterName = "p0";
                        Parametre.Value = No;
                        Commande.Parameters.Add(Parametre);
                        Donnees = Commande.ExecuteScalar() as string;
                    }
                }
                finally
                {
                    SGBDM.ListeConnexions.Delock(Connexion);
                }
            }
            Clavier.Build(GestionVte.Tactile.ToucheTactiles.Lire(Donnees), GestionVte.Commun.Cases, Vertical);
            Clavier.Visible = Donnees != null;
        }

        /// <summary>
        /// Entrée et F12 qu'un clavier tactile envoie (SendKeys.SendWait) ne passent sous Mono que par là (KeyPreview) :
        /// la caisse les traite comme au clavier.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            Message Touche = new Message();
            if ((e.KeyData == Keys.Enter || e.KeyData == Keys.F12) && ProcessCmdKey(ref Touche, e.KeyData)) e.Handled = true;
            base.OnKeyDown(e);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.F12)
            {
                if (_Phase == PhaseDeVente.Vente) _Vente.FinDeDebit();
                return true;
            }
            if (keyData == Keys.Enter && _Caissier.ContainsFocus && _Caissier.Enabled)
            {
                _Vente.DebutDeLaVente(ValeurCaissier);
                return true;
            }
            if (keyData == Keys.Enter && _Recherche.Focused)
            {
                // Lue après les messages en attente : sous Mono, les caractères d'une séquence envoyée (clavier
                // tactile) passent après ses touches, Entrée comprise
                BeginInvoke(new MethodInvoker(delegate
                {
                    if (_Recherche.Text.Trim() != "") _Vente.Add(_Recherche.Text.Trim(), _Recherche);
                }));
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region IFenetreVente
        public Form GetForm() { return this; }
        public EditBoxNDebit ControlNDebit { get { return _NDebit; } }
        public EditBoxVendeur ControlCaissier { get { return _Caissier; } }
        public Control ControlRecherche { get { return _Recherche; } }
        public Control ControlTicket { get { return _Ticket; } }
        public Control ControlNote { get { return _Note; } }
        public Control RechercheParListeDebit { get { return _ListeDebit; } }

        public long ValeurNDebit
        {
            get { return Convert.ToInt64(((object[])_NDebit.Donnee)[0]); }
            set { _NDebit.FixeValeur(new object[] { value }, value.ToString().PadLeft(9, '0')); }
        }

        public string ValeurCaissier
        {
            // Sans caissier trouvé, le code saisi, que l'erreur du moteur nomme
            get { string Choix = _Caissier.Choix; return Choix != "" ? Choix : _Caissier.Controls.OfType<AvTextBox.AvRecherche>().Single().vSaisieText.Text.Trim(); }
            set { if (value == "") _Caissier.Defaut(); else _Caissier.FixeValeur(value, value); }
        }

        public string ValeurRecherche
        {
            get { return _Recherche.Text; }
            set { _Recherche.Text = value; }
        }

        public string TotalDebit
        {
            get { return _Total.Text; }
            set { _Total.Text = value; }
        }

        public BrowseClassWrites ListDetvte { get { return _ListDetvte; } }
        public BrowseClassWrites ListReglement { get { return _ListReglement; } }
        public BColumnHeader Vendeur { get { return _cVendeur; } }
        public BColumnHeader Qte { get { return _cQte; } }
        public BColumnHeader RemSolde { get { return _cRemSolde; } }
        public BColumnHeader PVU { get { return _cPVU; } }
        public BColumnHeader PVT { get { return _cPVT; } }
        public BColumnHeader PVTHS { get { return _cPVTHS; } }
        public BColumnHeader Statut { get { return _cStatut; } }
        public BColumnHeader Defectueux { get { return _cDefectueux; } }
        public BColumnHeader Montant { get { return _cMontant; } }
        public object DataReport { get { return _DataReport; } }
        /// <summary>The receipt layout kept by Base de travail › Tickets (007 TicketDesigner), none when none was kept.</summary>
        public BaseSetup.Ticket Ticket { get { return BaseSetup.Ticket.LoadKept(); } }
        public bool Facture { get { return _Facture.Checked; } }

        public string Information
        {
            get { return _PageInformation; }
            set { _PageInformation = value; _Information.DocumentText = value; }
        }

        /// <summary>
        /// Seules les zones de l'étape en cours sont ouvertes à la saisie.
        /// </summary>
        public void ChangementDePhase(PhaseDeVente Phase)
        {
            _Phase = Phase;
            _NDebit.Enabled = _ListeDebit.Enabled = Phase != PhaseDeVente.Vente;
            _Caissier.Enabled = Phase == PhaseDeVente.CodeCassier;
            _Recherche.Enabled = Phase == PhaseDeVente.Vente;
            _Valider.Enabled = Phase == PhaseDeVente.Vente;
            _Note.Enabled = Phase == PhaseDeVente.Vente;
        }
        #endregion
    }
}
