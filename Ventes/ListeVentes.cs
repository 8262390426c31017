namespace Ventes
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Browse;
    using GestionBase.ClassWrite;
    using LienSGBDM;
    using Listes;
    using LoadResources;
    using ObnoTor;

    /// <summary>
    /// Liste des ventes (menu Ventes › Liste des ventes) : les débits écrits de la caisse de la
    /// session, leur total et leurs règlements ; « Modifier » reprend le débit choisi dans une
    /// fenêtre de caisse, « Clôturer la journée » clôture la journée de la caisse au jour choisi.
    /// </summary>
    public class ListeVentes : VForm
    {
        private BrowseClassWrites _Liste = new BrowseClassWrites();
        private BrowseColumnHeader _cDebit = new BrowseColumnHeader();
        private BrowseColumnHeader _cCaissier = new BrowseColumnHeader();
        private BrowseColumnHeader _cTotal = new BrowseColumnHeader();
        private BrowseColumnHeader _cRegle = new BrowseColumnHeader();
        private Button _Modifier = new Button();
        private Button _Cloturer = new Button();
        private AvDate _Jour = new AvDate();
        private TLigVtes _Debits = new TLigVtes();
        /// <summary>La caisse qui l'a ouverte par « Liste des débits » reprend le débit choisi (son numéro) ; sans elle, une fenêtre de caisse le reprend.</summary>
        private readonly Action<long> _Reprise = null;

        public ListeVentes()
        {
            Text = LoadPack.Translate("Liste des ventes");
            ClientSize = new Size(560, 400);
            _Liste.SetBounds(8, 8, 544, 344);
            _Liste.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            Colonne(_cDebit, "Débit", 120, ColumnCasing.Normal);
            Colonne(_cCaissier, "Caissier", 160, ColumnCasing.Normal);
            Colonne(_cTotal, "Total", 110, ColumnCasing.Monetaire);
            Colonne(_cRegle, "Réglé", 110, ColumnCasing.Monetaire);
            _Liste.Columns.AddRange(new BColumnHeader[] { _cDebit, _cCaissier, _cTotal, _cRegle });
            _Liste.AppelLigneParLigne = Ligne;
            _Liste.ClassWrites = _Debits;
            _Modifier.Text = LoadPack.Translate("Modifier");
            _Modifier.SetBounds(452, 362, 100, 28);
            _Modifier.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _Modifier.Click += delegate { Modifier(); };
            _Cloturer.Text = LoadPack.Translate("Clôturer la journée");
            _Cloturer.SetBounds(312, 362, 130, 28);
            _Cloturer.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            _Cloturer.Enabled = SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.MiseAJourVente);
            _Cloturer.Click += delegate { Cloturer(); };
            // Le jour des ventes listées (celui de la caisse par défaut)
            _Jour.Location = new Point(8, 364);
            _Jour.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            _Jour.Date = DateTime.Today;
            _Jour.DataChanged += delegate { if (IsHandleCreated) Relire(); };
            Controls.AddRange(new Control[] { _Liste, _Jour, _Cloturer, _Modifier });
        }

        public ListeVentes(Action<long> Reprise)
            : this()
        {
            _Reprise = Reprise;
        }

        private void Colonne(BrowseColumnHeader Colonne, string Texte, int Largeur, ColumnCasing Format)
        {
            Colonne.Text = LoadPack.Translate(Texte);
            Colonne.Width = Largeur;
            Colonne.FormatChamp = Format;
        }

        private void Ligne(TClassWrites ClassWrites, TClassWrite ClassWrite, BListViewItem Ligne)
        {
            TLigVte LigVte = (TLigVte)ClassWrite;
            decimal Total = 0, Regle = 0;
            // Les lignes et règlements supprimés (mis en quarantaine) ne comptent plus
            foreach (TDetVte DetVte in LigVte.DetVtes) if (DetVte.Quarantaine != DalvaFen.TypeQuarantaine.Quarantaine) Total += DetVte.PVT;
            foreach (TModReg ModReg in LigVte.ModRegs) if (ModReg.Quarantaine != DalvaFen.TypeQuarantaine.Quarantaine) Regle += ModReg.Rg;
            // Le numéro du débit dans sa caisse (n_debit le porte au-dessus des 14 bits du numéro de caisse)
            Ligne.data[_cDebit.Index].donnee = Convert.ToInt64(LigVte.N_Debit) >> 14;
            Ligne.data[_cCaissier.Index].donnee = LigVte.Vendeur.ReadOk() ? LigVte.Vendeur.Nom : "";
            Ligne.data[_cTotal.Index].donnee = Total;
            Ligne.data[_cRegle.Index].donnee = Regle;
        }

        protected override void OnLoad(EventArgs e)
        {
            base.OnLoad(e);
            Relire();
        }

        /// <summary>
        /// Relit les débits de la caisse de la session au jour choisi.
        /// </summary>
        public void Relire()
        {
            VReportLink<TLigVte> Link = new VReportLink<TLigVte>(new SData(SGBDM.ListeConnexions, SGBDM.Replicateur.CurrentToken.NoMagasin, SGBDM.Replicateur.CurrentToken.CodeCaisse, _Jour.Date.Date).Link, true);
            BaseSql.Execute(Link, null, 0, long.MaxValue >> 14, null, Base.GetMaxStamp());
            _Debits.Clear();
            for (Link.First(); Link.Report != null; Link.Suivant())
                _Debits.Add(Link.Report);
            Link.Close();
            _Liste.GeneListeNonThread();
        }

        /// <summary>
        /// La mise à jour des ventes du service (« traitment MAJVTE ») clôture la journée de la caisse de la session au
        /// jour choisi : ses ventes partent alors en comptabilité (050).
        /// </summary>
        private void Cloturer()
        {
            DalvaFen.ParameCaisse Journee = new DalvaFen.ParameCaisse { DateDeb = _Jour.Date.Date, DateFin = _Jour.Date.Date, Cloture = true,
                CaisseDeb = SGBDM.Replicateur.CurrentToken.CodeCaisse, CaisseFin = SGBDM.Replicateur.CurrentToken.CodeCaisse,
                ListMagasin = new System.Collections.Generic.List<string> { Convert.ToString(SGBDM.Replicateur.CurrentToken.NoMagasin) } };
            DesignProgress.Traitment Envoi = new DesignProgress.Traitment(LoadPack.Translate("Clôture de la journée"));
            Envoi.TraitmentProc += delegate(DesignProgress.Traitment Source, TemplateObjet.ProgressStats Stats)
            {
                RepClient.RepMessage Reponse = SGBDM.Replicateur.Send(Source, NetworkLayer.Comm.TALDABEXPacket.BuildQuery("TRAITMENT", "MAJVTE " + Journee.ToXml()));
                if (Reponse.AnswerCode != RepClient.RepMessaging.RepProtocol.OK) throw new RepGestionBase.RepException(Reponse);
            };
            Envoi.BeginExecute(this);
        }

        /// <summary>
        /// Le débit choisi est repris dans une fenêtre de caisse, au jour de sa vente (celle qui a ouvert la liste, s'il y en a une).
        /// </summary>
        private void Modifier()
        {
            if (!_Liste.SelectValide()) return;
            TLigVte LigVte = (TLigVte)_Liste.ChampDeReference;
            if (_Reprise != null)
            {
                Close();
                _Reprise(Convert.ToInt64(LigVte.N_Debit) >> 14);
                return;
            }
            DateTime Date_Vte = DateTime.Today;
            RepGestionSQL.SQLDirectReader Reader = new RepGestionSQL.SQLDirectReader(SGBDM.ListeConnexions);
            Reader.RawTraitement += delegate(RepGestionSQL.SQLDirectReader Source)
            {
                using (System.Data.IDbCommand Cmd = Source.SQLConnection.CreateCommand())
                {
                    Cmd.CommandText = "SELECT date_vte FROM entvte WHERE no_entvte = CAST(@p0 AS int8)";
                    VReportLink.Param(Cmd, "@p0", LigVte.No_EntVte);
                    object Date = Cmd.ExecuteScalar();
                    if (Date != null && !(Date is DBNull)) Date_Vte = Convert.ToDateTime(Date);
                }
            };
            Reader.Execute((TemplateObjet.ProgressTraitment)null);
            AutoVente Caisse = new AutoVente(_Liste, LigVte.No_EntVte, Date_Vte);
            WindowsManager.Manager.Open(this, Caisse);
        }
    }
}
