/*
 * Edits the arguments of the EDI export task, a CronArgsExportEDI kept in _OptionExport.
 * LoadFromString must run first: it creates that object from the XML, fills the controls, builds
 * one row per store from the database and then loads the brands of the chosen supplier.
 * SaveToString validates the input, copies the controls back into the same object, keeps only
 * checked stores and brands, and returns the XML. Brand rows are DonneParMarque objects; the row
 * callback displays them and the check box and edit events write changes straight back into them.
 * Picking another supplier reloads the brand rows.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MelnoBex;
using Listes;
using TemplateObjet;
using LoadResources;
using RepGestionBase.Utilitaire.TacheCron;
using CronDesigner.LocalControls;
using mellaNia.ExportationEDI;
using mellaNia.TacheCron;

namespace Referencier.Utilitaires
{
    /// <summary>
    /// Arguments de la tâche « Exportation EDI » (CronArgsExportEDI) : type de message, fournisseur,
    /// identifiants de l'émetteur et du destinataire, période, envoi, et les codes EDI par magasin
    /// (BMagasin) et par marque du fournisseur. Seuls les magasins et les marques cochés sont
    /// enregistrés : l'exportation prend tous ceux des arguments.
    /// </summary>
    public partial class ArgsExportationEDI : VUserControl, ICronConfControl
    {
        /// <summary>
        /// Created by LoadFromString and updated in place by SaveToString, so any property not set
        /// from the controls keeps its loaded value.
        /// </summary>
        private CronArgsExportEDI _OptionExport = null;
        /// <summary>
        /// Brand number to name for the current supplier, filled by _ChargeMarques; the row
        /// callback reads the displayed name from here.
        /// </summary>
        private Dictionary<string, string> _NomsMarques = new Dictionary<string, string>();

        public ArgsExportationEDI()
        {
            InitializeComponent();
            Browse.AutoFormat.ForceFormat(bColMagasin, Browse.FormatHeaderType.Magasin, new string[] { "" });
            sendWorkControl1.SaisieFilename = false;
            sendWorkControl1.AutoName = true;
            // Each brand row is rendered through this callback when the grid is generated.
            bMarque.AppelLigneParLigne += new BrowseMem<CronArgsExportEDI.DonneParMarque>.TAppelLigneParLigne(bMarque_AppelLigneParLigne);
        }

        public void PostData(string NoProfil)
        {
        }

        /// <summary>
        /// Remplit le panneau depuis le XML enregistré ; un XML absent ou illisible donne des
        /// arguments neufs. Chaque magasin de la base a sa ligne, cochée s'il est dans les arguments.
        /// </summary>
        public void LoadFromString(string XML)
        {
            _OptionExport = SerializableXml<CronArgsExportEDI>.LoadFromXML(XML);
            if (_OptionExport == null)
                _OptionExport = new CronArgsExportEDI();

            avTypeExport.SelectedItem = _OptionExport.TypeExportEdit;
            avFournisseur.Choix = _OptionExport.No_Fournisseur;
            vEmetteur.Text = _OptionExport.IdentificationDeLEmetteur;
            vDestinataire.Text = _OptionExport.IdentificationDuDestinataire;
            vDate.Text = _OptionExport.Date;
            vXJour.Value = _OptionExport.XJouDebut;
            vMessageEdi.Checked = _OptionExport.MessageEdi;
            sendWorkControl1.Destination = _OptionExport.URL;
            sendWorkControl1.EMail = _OptionExport.EmailAddress;
            sendWorkControl1.Subject = _OptionExport.EmailSubject;

            // Saved stores keyed by number so each database row can find its saved settings; a
            // duplicate number keeps the last one.
            Dictionary<string, CronArgsExportEDI.DonneParMagasin> Enregistres = new Dictionary<string, CronArgsExportEDI.DonneParMagasin>();
            foreach (CronArgsExportEDI.DonneParMagasin Magasin in _OptionExport.Magasins)
                Enregistres[Magasin.No_Magasin] = Magasin;
            List<RefMagasins> Lignes = new List<RefMagasins>();
            // Only non-quarantined stores get a row, and SaveToString rebuilds Magasins from these
            // rows, so a saved store that is now quarantined is dropped at the next save.
            foreach (object[] Row in _Lire("SELECT no_magasin, code_magasin, nom, ville, t_nomsociete FROM magasin WHERE quarantaine = 0 ORDER BY code_magasin", null))
            {
                RefMagasins Ligne = new RefMagasins();
                Ligne.Code_Magasin = Convert.ToString(Row[1]);
                Ligne.Nom = Convert.ToString(Row[2]);
                Ligne.Ville = Convert.ToString(Row[3]);
                Ligne.Societe = Convert.ToString(Row[4]);
                string No = Convert.ToString(Row[0]);
                // Reusing the saved object keeps its check state and codes; otherwise only the
                // store number is set on the row's own Magasin.
                if (Enregistres.ContainsKey(No))
                    Ligne.Magasin = Enregistres[No];
                else
                    Ligne.Magasin.No_Magasin = No;
                Lignes.Add(Ligne);
            }
            bMagasin.Liste = Lignes;
            bMagasin.GeneListeNonThread();
            // Must follow the supplier assignment above, because the brand query uses
            // avFournisseur.Choix.
            _ChargeMarques();
        }

        /// <summary>
        /// Vérifie la saisie et rend le XML des arguments, ou "" quand la saisie est refusée.
        /// </summary>
        public string SaveToString()
        {
            // The supplier and store checks both run even if the first fails; because of the
            // short-circuit below, the send settings are checked only when both passed.
            bool AEmpecher = false;
            if (!avFournisseur.CheckMustExist(true))
                AEmpecher = true;
            // The store grid is validated against the currently selected export type.
            if (!bMagasin.Check((TypeExportEdit)avTypeExport.SelectedItem))
                AEmpecher = true;
            if (AEmpecher || !sendWorkControl1.CheckData())
                return "";

            _OptionExport.TypeExportEdit = (TypeExportEdit)avTypeExport.SelectedItem;
            _OptionExport.No_Fournisseur = avFournisseur.Choix;
            _OptionExport.IdentificationDeLEmetteur = vEmetteur.Text;
            _OptionExport.IdentificationDuDestinataire = vDestinataire.Text;
            _OptionExport.Date = vDate.Text;
            _OptionExport.XJouDebut = (int)vXJour.Value;
            _OptionExport.MessageEdi = vMessageEdi.Checked;
            _OptionExport.URL = sendWorkControl1.Destination;
            _OptionExport.EmailAddress = sendWorkControl1.EMail;
            _OptionExport.EmailSubject = sendWorkControl1.Subject;
            // Rebuilt from the grid rows, so unchecked stores are not saved.
            _OptionExport.Magasins.Clear();
            foreach (RefMagasins Ligne in bMagasin.Liste)
                if (Ligne.Magasin.Actif)
                    _OptionExport.Magasins.Add(Ligne.Magasin);
            // Only the current supplier's brands are in the grid, so brands from a previously
            // chosen supplier are dropped here.
            _OptionExport.Marques.Clear();
            foreach (CronArgsExportEDI.DonneParMarque Marque in bMarque.Liste)
                if (Marque.Actif)
                    _OptionExport.Marques.Add(Marque);
            return _OptionExport.ToXml();
        }

        /// <summary>
        /// Une ligne par marque du fournisseur choisi, avec le code EDI du fournisseur pour cette
        /// marque déjà enregistré.
        /// </summary>
        private void _ChargeMarques()
        {
            // Saved objects are reused by number: if brand 12 was saved with a code, leaving that
            // supplier and coming back shows the same object with that code and check state.
            Dictionary<string, CronArgsExportEDI.DonneParMarque> Enregistrees = new Dictionary<string, CronArgsExportEDI.DonneParMarque>();
            foreach (CronArgsExportEDI.DonneParMarque Marque in _OptionExport.Marques)
                Enregistrees[Marque.No_Marque] = Marque;
            List<CronArgsExportEDI.DonneParMarque> Lignes = new List<CronArgsExportEDI.DonneParMarque>();
            _NomsMarques.Clear();
            // With no supplier chosen, no query runs and the brand grid and name map end up empty.
            if (avFournisseur.Choix != "")
                foreach (object[] Row in _Lire("SELECT m.no_marque, m.nom FROM marque AS m JOIN lienfourmarque AS lfm ON(lfm.no_marque = m.no_marque) WHERE lfm.no_fournisseur = @f AND m.quarantaine = 0 ORDER BY m.nom", Convert.ToInt64(avFournisseur.Choix)))
                {
                    string No = Convert.ToString(Row[0]);
                    _NomsMarques[No] = Convert.ToString(Row[1]);
                    CronArgsExportEDI.DonneParMarque Marque = Enregistrees.ContainsKey(No) ? Enregistrees[No] : new CronArgsExportEDI.DonneParMarque();
                    Marque.No_Marque = No;
                    Lignes.Add(Marque);
                }
            bMarque.Liste = Lignes;
            bMarque.GeneListeNonThread();
        }

        private static List<object[]> _Lire(string Sql, object Fournisseur)
        {
            List<object[]> Rows = new List<object[]>();
            IDbConnection Connexion = LienSGBDM.SGBDM.ListeConnexions.GetConnection(null);
            try
            {
                using (IDbCommand Commande = Connexion.CreateCommand())
                {
                    Commande.CommandText = Sql;
                    if (Fournisseur != null)
                    {
                        IDbDataParameter p = Commande.CreateParameter();
                        p.ParameterName = "@f";
                        p.Value = Fournisseur;
                        Commande.Parameters.Add(p);
                    }
                    using (IDataReader Reader = Commande.ExecuteReader())
                        while (Reader.Read())
                        {
                            object[] Row = new object[Reader.FieldCount];
                            Reader.GetValues(Row);
                            Rows.Add(Row);
                        }
                }
            }
            finally
            {
                // The pooled connection is released even when the query throws.
                LienSGBDM.SGBDM.ListeConnexions.Delock(Connexion);
            }
            return Rows;
        }

        private void bMarque_AppelLigneParLigne(List<CronArgsExportEDI.DonneParMarque> Liste, CronArgsExportEDI.DonneParMarque DonneeDansListe, BListViewItem Ligne)
        {
            // Both Lignes and _NomsMarques are filled from the same query in _ChargeMarques, so
            // every displayed brand has a name here.
            Ligne.data[0].donnee = _NomsMarques[DonneeDansListe.No_Marque];
            Ligne.data[0].Check = DonneeDansListe.Actif ? CheckState.Checked : CheckState.Unchecked;
            Ligne.data[1].donnee = DonneeDansListe.IdentificationDuFournisseur;
            // The third cell carries the data object itself so the event handlers below can reach
            // it from a grid item.
            Ligne.data[2].donnee = DonneeDansListe;
        }

        private void bMarque_EvCheckBoxChange(object sender, EventArgsCheckBox e)
        {
            // Every row's Actif flag is refreshed from its check box, not only the one that
            // changed.
            foreach (BListViewItem Item in bMarque.Items)
                ((CronArgsExportEDI.DonneParMarque)Item.data[2].donnee).Actif = Item.data[0].Check == CheckState.Checked;
        }

        /// <summary>
        /// The edited code is written into the row's object at once, so SaveToString reads it from
        /// bMarque.Liste.
        /// </summary>
        private void bMarque_ValideChampSaisie(object sender, EventArgsEdit e)
        {
            ((CronArgsExportEDI.DonneParMarque)bMarque.Items[e.Ligne].data[2].donnee).IdentificationDuFournisseur = (string)e.ControlSaisie.Donnee;
        }

        private void avFournisseur_DataValidated(object sender, EventArgs e)
        {
            // A new supplier means a new brand list; saved brands of that supplier are restored
            // from _OptionExport.Marques.
            _ChargeMarques();
        }
    }
}
