/*
 * Runs the create-or-edit form for a payment schedule built from supplier receipt and order
 * vouchers. SetBrowseContext creates the ManageEcheancier instance that every handler reads and
 * writes, so it must run before any of them. Choosing a supplier, company or store drops the
 * vouchers that no longer match. RecalculMontantEtFrais then rebuilds the HT and TTC sums and the
 * total due, and CallComputeEcheances asks the manager to rebuild the instalments. Database reads
 * run in background Traitment jobs, and their completion delegates update the controls. SaveData
 * validates through CheckData and CheckBons, copies the fields into the manager and sends the
 * resulting instruction to the replicator before closing the form.
 */
using ObnoTor;
using ObnoTor.FormFlottante;
using ObnoTor.HotSpot;
using AvTextBox;
using Browse;
using DesignProgress;
using Listes;
using LoadResources;
using logger;
using LienSGBDM;
using LienSGBDM.UIs;
using Parametre;
using RepClient;
using DalvaFen;
using RepGestionBase.Replication;
using RepGestionSQL;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using TemplateObjet;
using TemplateRecord;
using MelnoBex;
using MelnoBex.Templates;

namespace Echeancier
{
    public partial class SaisieEcheancier : RecordObjectControl
    {
        /// <summary>
        /// Amount due, derived from the controls each time it is read. It uses the TTC sum when the
        /// taxes box is checked, otherwise the HT sum, then adds the fees and subtracts the credit
        /// note. Example: HT 1000, TTC 1200, fees 50 and credit 100 give 950 unchecked and 1150
        /// checked. Nothing here clamps the result, so a credit larger than the rest gives a
        /// negative total.
        /// </summary>
        public decimal TotalAPayer
        {
            get
            {
                if (vCheckBoxTTC.Checked)
                    return schemaNumericUpDownMontantTTC.Value + vNumericUpDownFrais.Value - schemaNumericUpDownAvoir.Value;

                return vNumericUpDownMontantHT.Value + vNumericUpDownFrais.Value - schemaNumericUpDownAvoir.Value;
            }
        }

        // Gestion d'un échéancier
        private ManageEcheancier _ManageEcheancier = null;

        // Browse a rafraîchir à la validation
        private Browse.Browse _BrowseToRefresh = null;

        // Pays actuel
        private string _CurrentPays = string.Empty;

        /// <summary>
        /// The constructor only wires the controls; no data is loaded until SetBrowseContext
        /// supplies the schedule context.
        /// </summary>
        public SaisieEcheancier()
        {
            this.InitializeComponent();

            // Methode dans un thread de rechargement des données du brose
            listeEcheances.ThreadStart = new ListeAvecBouton.ListDelegateOrder(this.BuildBrowseEcheances);

            // The alias strings match the aliases declared in the voucher lists' SqlAddTable
            // joins: "e" for the voucher header and "mag" for the store. The order list gets the
            // same formats except fees, because it has no fees column.
            AutoFormat.ForceFormat(bColCodeEntete, Browse.FormatHeaderType.IntNoLiaison, "e");
            AutoFormat.ForceFormat(bColPAHT, Browse.FormatHeaderType.Prix, "mag");
            AutoFormat.ForceFormat(bColFrais, Browse.FormatHeaderType.Prix, "mag");

            AutoFormat.ForceFormat(bColCodeEnteteCde, Browse.FormatHeaderType.IntNoLiaison, "e");
            AutoFormat.ForceFormat(bColPAHTCde, Browse.FormatHeaderType.Prix, "mag");
        }

        protected override string GetSQLTableName()
        {
            return "entech";
        }

        protected override string GetTitleOnCreate()
        {

            return "Création d'un échéancier";
        }

        protected override string GetTitleOnUpdate()
        {
            return "Modification d'un échéancier";
        }

        /// <summary>
        /// Data must be an object array. Index 0 is a string handed to the ManageEcheancier
        /// constructor. Index 1 is the list to refresh after saving; it may be null, which SaveData
        /// checks. An optional index 2 holds receipt voucher numbers to preload. An element of the
        /// wrong type throws InvalidCastException at its cast.
        /// </summary>
        public override void SetBrowseContext(object Data)
        {
            object[] Params = (object[])Data;
            
            _ManageEcheancier = new ManageEcheancier((string)Params[0], CurrentUser.Params);
            _BrowseToRefresh = (Browse.Browse)Params[1];
            // Subscribing here, before any computation, means every instalment recalculation can
            // refresh the schedule list.
            _ManageEcheancier.FinishedComputeEcheances += new EventHandler(_ManageEcheancier_FinishedComputeEcheances);

            // Chargement des bons de réception passés en sélection
            if (Params.Length > 2)
            {
                // A null or empty list skips the preload. The load runs in the background, so its
                // effects arrive later in LoadBonsReceptionComplete.
                List<string> bonsRec = (List<string>)Params[2];
                if (bonsRec != null && bonsRec.Count > 0)
                    LoadBonsReception(bonsRec);
            }

            // cas de la modification
            if (_ManageEcheancier.NoEcheancier == "")
                return;

            // For an existing schedule the supplier and the number of payments are frozen before
            // loading.
            avRechFileFournisseur.Enabled = false;

            vRadioButtonEnUneFois.Enabled = false;
            vRadioButtonEnDeuxFois.Enabled = false;
            vRadioButtonEnTroisFois.Enabled = false;
            vRadioButtonEnQuatreFois.Enabled = false;
            vTabControlEcheancier.TabPages.Remove(vTabPageEcheances); // pas de modif en modification

            // The load completes asynchronously and checks one of the payment radios.
            // NbPaiementsChanged then sees a non-empty schedule number and skips recomputing the
            // stored instalments.
            LoadEcheancier();
        }

        /// <summary>
        /// Reads the schedule in a background job using the number the manager already holds. The
        /// display happens in LoadEcheancierComplete.
        /// </summary>
        private void LoadEcheancier()
        {
            Traitment trt = new Traitment();
            trt.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                _ManageEcheancier.LoadFromNoEcheancier(Source, SGBDM.ListeConnexions, _ManageEcheancier.NoEcheancier);
            };
            trt.TraitmentComplete += this.LoadEcheancierComplete;
            trt.BeginExecute(this.FindForm());
        }

        /// <summary>
        /// Affichage de l'échéancier chargé
        /// </summary>
        private void LoadEcheancierComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            // On error the controls keep their defaults, and ExceptionHandled is not set here.
            if (Error != null)
                return;

            avRechFileFournisseur.Choix = _ManageEcheancier.NoFournisseur;

            if (_ManageEcheancier.NoMagasin != null && _ManageEcheancier.NoMagasin != string.Empty)
                avRechFileMagasin.Choix = _ManageEcheancier.NoMagasin;

            if (_ManageEcheancier.NoSociete != null && _ManageEcheancier.NoSociete != string.Empty)
                avRechFileSociete.Choix = _ManageEcheancier.NoSociete;

            // The scope radio follows the identifiers read back, and a store takes precedence over
            // a company. Checking the store radio fires its CheckedChanged handler, which clears
            // and disables the company lookup set just above.
            if (avRechFileMagasin.Choix != string.Empty)
                vRadioButtonMagasin.Checked = true;
            else
                vRadioButtonSociete.Checked = true;

            vTextBoxNumFacture.Text = _ManageEcheancier.NumFacture;
            avDateFacture.Date = _ManageEcheancier.DateFacture;
            // Setting the HT and fees values fires their DataChanged handlers, so the manager's
            // total due is refreshed several times, at first from partial values. The TTC flag is
            // set last. If it differs from the current box, its CheckedChanged handler runs
            // RecalculMontantEtFrais, which rebuilds HT and TTC from the loaded vouchers, and then
            // recomputes the instalments.
            vNumericUpDownMontantHT.Value = _ManageEcheancier.MontantHT;
            schemaNumericUpDownMontantTTC.Value = _ManageEcheancier.MontantTTC;
            vNumericUpDownFrais.Value = _ManageEcheancier.Frais;
            schemaNumericUpDownAvoir.Value = _ManageEcheancier.Avoir;
            vCheckBoxTTC.Checked = _ManageEcheancier.TTC;

            // Both lists regenerate, and their EventAvantGesliste handlers restrict each query to
            // the voucher numbers the manager now holds.
            browseBonsReception.GeneListe();
            browseBonsCde.GeneListe();

            // Nombre de paiements selon les échéances
            switch (_ManageEcheancier.Echeances.Count)
            {
                case 1:
                    vRadioButtonEnUneFois.Checked = true;
                    break;
                case 2:
                    vRadioButtonEnDeuxFois.Checked = true;
                    break;
                case 3:
                    vRadioButtonEnTroisFois.Checked = true;
                    break;
                // Zero instalments, and any count above four, also fall to the four-payment
                // choice. For example, a stored schedule of six instalments is shown as paid in
                // four.
                case 4:
                default:
                    vRadioButtonEnQuatreFois.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Turns the given numbers into an IN filter on e.no_entmvt and loads the matching vouchers
        /// into the manager in a background job.
        /// </summary>
        private void LoadBonsReception(List<string> bonsRec)
        {
            Traitment trt = new Traitment();
            trt.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                _ManageEcheancier.LoadBonsReception(Source, SGBDM.ListeConnexions, string.Format("e.no_entmvt IN ({0})", StringSQL.GenerationIN(bonsRec)));
            };
            trt.TraitmentComplete += this.LoadBonsReceptionComplete;
            trt.BeginExecute(this.FindForm());
        }

        /// <summary>
        /// Reprise du fournisseur, de la société ou du magasin communs aux bons de réception chargés
        /// </summary>
        private void LoadBonsReceptionComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error != null)
                return;

            // An empty result leaves the header untouched, fees included.
            if (_ManageEcheancier.BonsReception.Count == 0)
                return;

            // One pass over the vouchers. The first voucher's supplier, company and store become
            // the reference, and any later voucher with a different value clears the matching
            // flag. Fees are summed over all vouchers. Example: three vouchers from one supplier,
            // in stores M1, M1 and M2, keep memeFournisseur true and set memeMagasin false.
            bool memeFournisseur = true;
            bool memeSociete = true;
            bool memeMagasin = true;
            string noFournisseur = "";
            string noSociete = "";
            string noMagasin = "";
            bool premier = true;
            decimal totalFrais = 0;

            foreach (KeyValuePair<string, ManageBonsReception> kRec in _ManageEcheancier.BonsReception)
            {
                totalFrais += kRec.Value.Frais;

                // A comparison is skipped while the reference is still empty, so the first voucher
                // is never tested against itself. If the first voucher has a blank value, later
                // vouchers are not compared for that field either, and its flag stays true.
                if (noFournisseur != "" && noFournisseur != kRec.Value.NoFournisseur)
                    memeFournisseur = false;
                if (noSociete != "" && noSociete != kRec.Value.NoSociete)
                    memeSociete = false;
                if (noMagasin != "" && noMagasin != kRec.Value.NoMagasin)
                    memeMagasin = false;

                if (premier)
                {
                    noFournisseur = kRec.Value.NoFournisseur;
                    noSociete = kRec.Value.NoSociete;
                    noMagasin = kRec.Value.NoMagasin;
                    premier = false;
                }
            }

            // Replaces the fees with the summed voucher fees. This fires the fees DataChanged
            // handler, which refreshes the total due.
            vNumericUpDownFrais.Value = totalFrais;

            if (memeFournisseur)
                avRechFileFournisseur.Choix = noFournisseur;

            // A common store wins over a common company. The radio is checked first so that its
            // handler enables this lookup and clears the other one before Choix is assigned.
            // OnDataChanged is then raised explicitly.
            if (memeMagasin)
            {
                vRadioButtonMagasin.Checked = true;
                avRechFileMagasin.Choix = noMagasin;
                avRechFileMagasin.OnDataChanged();
            }
            else if (memeSociete)
            {
                vRadioButtonSociete.Checked = true;
                avRechFileSociete.Choix = noSociete;
                avRechFileSociete.OnDataChanged();
            }

            browseBonsReception.GeneListe();
        }

        /// <summary>
        /// Order-voucher counterpart of LoadBonsReception, filtering on e.no_entcde instead.
        /// </summary>
        private void LoadBonsCommande(List<string> bonsCde)
        {
            Traitment trt = new Traitment();
            trt.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                _ManageEcheancier.LoadBonsCommande(Source, SGBDM.ListeConnexions, string.Format("e.no_entcde IN ({0})", StringSQL.GenerationIN(bonsCde)));
            };
            trt.TraitmentComplete += this.LoadBonsCommandeComplete;
            trt.BeginExecute(this.FindForm());
        }

        /// <summary>
        /// Reprise du fournisseur, de la société ou du magasin communs aux bons de commande chargés
        /// </summary>
        private void LoadBonsCommandeComplete(Traitment Source, Exception Error, ref bool ExceptionHandled)
        {
            if (Error != null)
                return;

            if (_ManageEcheancier.BonsCommande.Count == 0)
                return;

            // Same first-voucher reference scan as for receipts, except that no fees are summed
            // and the fees field is not changed.
            bool memeFournisseur = true;
            bool memeSociete = true;
            bool memeMagasin = true;
            string noFournisseur = "";
            string noSociete = "";
            string noMagasin = "";
            bool premier = true;

            foreach (KeyValuePair<string, ManageBonsCommande> kCde in _ManageEcheancier.BonsCommande)
            {
                if (noFournisseur != "" && noFournisseur != kCde.Value.NoFournisseur)
                    memeFournisseur = false;
                if (noSociete != "" && noSociete != kCde.Value.NoSociete)
                    memeSociete = false;
                if (noMagasin != "" && noMagasin != kCde.Value.NoMagasin)
                    memeMagasin = false;

                if (premier)
                {
                    noFournisseur = kCde.Value.NoFournisseur;
                    noSociete = kCde.Value.NoSociete;
                    noMagasin = kCde.Value.NoMagasin;
                    premier = false;
                }
            }

            if (memeFournisseur)
                avRechFileFournisseur.Choix = noFournisseur;

            // Unlike the receipt variant, OnDataChanged is not raised after assigning Choix here.
            if (memeMagasin)
            {
                vRadioButtonMagasin.Checked = true;
                avRechFileMagasin.Choix = noMagasin;
            }
            else if (memeSociete)
            {
                vRadioButtonSociete.Checked = true;
                avRechFileSociete.Choix = noSociete;
            }

            browseBonsCde.GeneListe();
        }

        private void vRadioButtonSociete_CheckedChanged(object sender, EventArgs e)
        {
            // CheckedChanged also fires on the button being unchecked, so only the newly checked
            // one acts. Here the company lookup is enabled and the store lookup is cleared and
            // disabled, so that this path does not leave both scopes filled.
            if (!vRadioButtonSociete.Checked)
                return;
            avRechFileSociete.Enabled = true;
            avRechFileMagasin.ResetObject();
            avRechFileMagasin.Enabled = false;
        }

        private void vRadioButtonMagasin_CheckedChanged(object sender, EventArgs e)
        {
            // Mirror of the company handler: the store lookup is enabled, and the company lookup
            // is cleared and disabled.
            if (!vRadioButtonMagasin.Checked)
                return;
            avRechFileMagasin.Enabled = true;
            avRechFileSociete.ResetObject();
            avRechFileSociete.Enabled = false;
        }

        /// <summary>
        /// Action en cas de changement de fournisseur
        /// </summary>
        private void avRechFileFournisseur_DataValidated(object sender, EventArgs e)
        {
            // When the supplier is validated, vouchers from any other supplier are dropped from
            // both lists. The amounts, the instalments and the add buttons are then refreshed. An
            // empty supplier drops nothing.
            string NoFournisseur = avRechFileFournisseur.Choix;

            // recherche des Rec selectionnés
            List<string> bonsRecNotConform = new List<string>();

            foreach (KeyValuePair<string, ManageBonsReception> kRec in _ManageEcheancier.BonsReception)
            {
                if ((NoFournisseur != string.Empty) && (avRechFileFournisseur.Choix != kRec.Value.NoFournisseur))
                    bonsRecNotConform.Add(kRec.Key);
            }

            List<string> bonsCdeNotConform = new List<string>();

            foreach (KeyValuePair<string, ManageBonsCommande> kCde in _ManageEcheancier.BonsCommande)
            {
                if (((avRechFileFournisseur.Choix != string.Empty) && (avRechFileFournisseur.Choix != kCde.Value.NoFournisseur)))
                    bonsCdeNotConform.Add(kCde.Key);
            }

            // Si il y a effectivement des Rec et Cde à enlever
            if (bonsRecNotConform.Count > 0)
            {
                // PurgeRec also subtracts each dropped voucher's fees. Each list is regenerated
                // only when something was actually removed from it.
                PurgeRec(bonsRecNotConform);
                browseBonsReception.GeneListe();
            }

            if (bonsCdeNotConform.Count > 0)
            {
                PurgeCde(bonsCdeNotConform);
                browseBonsCde.GeneListe();
            }

            // RecalculMontantEtFrais runs first because it stores the rebuilt total due in the
            // manager, and the instalment computation comes after it.
            RecalculMontantEtFrais();
            CallComputeEcheances();
            EnableAjoutBonAndPurge(NoFournisseur, avRechFileMagasin.Choix, avRechFileSociete.Choix);
        }

        /// <summary>
        /// Removes the given receipt numbers from the manager and subtracts their fees from the
        /// fees field. For a new schedule, whose number is empty, the deleted list is cleared. For
        /// an existing schedule each removed number is recorded in BonsReceptionDeleted. A number
        /// that BonsReception does not hold fails at the indexer.
        /// </summary>
        private void PurgeRec(List<string> NoRec)
        {
            string no;
            
            if (_ManageEcheancier.NoEcheancier == "")
            {
                foreach (string n in NoRec)
                {
                    no = n;
                    // Example: fees of 80 and a removed voucher carrying 30 leave 50. Each
                    // decrement fires the fees DataChanged handler and refreshes the total due.
                    vNumericUpDownFrais.Value -= _ManageEcheancier.BonsReception[no].Frais;
                    _ManageEcheancier.BonsReception.Remove(no);
                }

                _ManageEcheancier.BonsReceptionDeleted.Clear();
            }
            else
            {
                foreach (string n in NoRec)
                {
                    no = n;
                    vNumericUpDownFrais.Value -= _ManageEcheancier.BonsReception[no].Frais;
                    _ManageEcheancier.BonsReception.Remove(no);

                    _ManageEcheancier.BonsReceptionDeleted.Add(no);
                }
            }
        }

        /// <summary>
        /// Order-voucher counterpart of PurgeRec, with the same new-versus-existing branching and
        /// no fees adjustment.
        /// </summary>
        private void PurgeCde(List<string> NoCde)
        {
            string no;

            if (_ManageEcheancier.NoEcheancier == "")
            {
                foreach (string n in NoCde)
                {
                    no = n;
                    _ManageEcheancier.BonsCommande.Remove(no);
                }

                _ManageEcheancier.BonsCommandeDeleted.Clear();
            }
            else
            {
                foreach (string n in NoCde)
                {
                    no = n;
                    _ManageEcheancier.BonsCommande.Remove(no);

                    _ManageEcheancier.BonsCommandeDeleted.Add(no);
                }
            }
        }

        /// <summary>
        /// Action en cas de changement de société
        /// </summary>
        private void avRechFileSociete_DataValidated(object sender, EventArgs e)
        {
            // ChoixSql is captured before the job starts and is placed directly into the query
            // text.
            string noSociete = avRechFileSociete.ChoixSql;

            Traitment trt = new Traitment();
            trt.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                // Reads the company's country into _CurrentPays, which RecalculMontantEtFrais
                // compares with each voucher's supplier country. If no row comes back,
                // _CurrentPays keeps its previous value.
                SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, "SELECT no_pays FROM societe WHERE no_societe = " + noSociete);
                reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    if (SqlDataResult.DataReader.Read())
                        _CurrentPays = SqlDataResult.DataReader.GetString(0);
                };
                reader.Execute(Source);
            };
            // The purge and recalculation run on completion, after the country read, so
            // RecalculMontantEtFrais sees the new country. Error is not checked, so they also run
            // after a failed read, using whatever country was stored last.
            trt.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // recherche des Rec selectionnés
                List<string> bonsRecNotConform = new List<string>();

                foreach (KeyValuePair<string, ManageBonsReception> kRec in _ManageEcheancier.BonsReception)
                {
                    if ((avRechFileSociete.Choix != string.Empty) && (avRechFileSociete.Choix != kRec.Value.NoSociete))
                        bonsRecNotConform.Add(kRec.Key);
                }

                List<string> bonsCdeNotConform = new List<string>();

                foreach (KeyValuePair<string, ManageBonsCommande> kCde in _ManageEcheancier.BonsCommande)
                {
                    if (((avRechFileSociete.Choix != string.Empty) && (avRechFileSociete.Choix != kCde.Value.NoSociete)))
                        bonsCdeNotConform.Add(kCde.Key);
                }

                // Si il y a effectivement des Rec et Cde à enlever
                if (bonsRecNotConform.Count > 0)
                {
                    PurgeRec(bonsRecNotConform);
                    browseBonsReception.GeneListe();
                }

                if (bonsCdeNotConform.Count > 0)
                {
                    PurgeCde(bonsCdeNotConform);
                    browseBonsCde.GeneListe();
                }

                RecalculMontantEtFrais();
                CallComputeEcheances();
                // The add-button check receives the ChoixSql value captured earlier, while the
                // voucher comparisons above use Choix.
                EnableAjoutBonAndPurge(avRechFileFournisseur.Choix, avRechFileMagasin.Choix, noSociete);
            };
            trt.BeginExecute(this.FindForm());
        }

        private void avRechFileMagasin_DataValidated(object sender, EventArgs e)
        {
            // Store counterpart of the company handler: it reads the store's country, then drops
            // the vouchers that belong to another store.
            string noMagasin = avRechFileMagasin.ChoixSql;

            Traitment trt = new Traitment();
            trt.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                SQLDirectReader reader = new SQLDirectReader(SGBDM.ListeConnexions, "SELECT no_pays FROM magasin WHERE no_magasin = " + noMagasin);
                reader.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    if (SqlDataResult.DataReader.Read())
                        _CurrentPays = SqlDataResult.DataReader.GetString(0);
                };
                reader.Execute(Source);
            };
            trt.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // recherche des Rec selectionnés - Magasin 
                List<string> bonsRecNotConform = new List<string>();

                foreach (KeyValuePair<string, ManageBonsReception> kRec in _ManageEcheancier.BonsReception)
                {
                    if ((avRechFileMagasin.Choix != string.Empty) && (avRechFileMagasin.Choix != kRec.Value.NoMagasin))
                        bonsRecNotConform.Add(kRec.Key);
                }

                List<string> bonsCdeNotConform = new List<string>();

                foreach (KeyValuePair<string, ManageBonsCommande> kCde in _ManageEcheancier.BonsCommande)
                {
                    if (((avRechFileMagasin.Choix != string.Empty) && (avRechFileMagasin.Choix != kCde.Value.NoMagasin)))
                        bonsCdeNotConform.Add(kCde.Key);
                }

                // Si il y a effectivement des Rec et Cde à enlever
                if (bonsRecNotConform.Count > 0)
                {
                    PurgeRec(bonsRecNotConform);
                    browseBonsReception.GeneListe();
                }

                if (bonsCdeNotConform.Count > 0)
                {
                    PurgeCde(bonsCdeNotConform);
                    browseBonsCde.GeneListe();
                }

                RecalculMontantEtFrais();
                CallComputeEcheances();
                EnableAjoutBonAndPurge(avRechFileFournisseur.Choix, noMagasin, avRechFileSociete.Choix);
            };
            trt.BeginExecute(this.FindForm());
        }

        /// <summary>
        /// Only enables or disables the two add buttons. Both are enabled when a supplier is set
        /// and the checked scope, store or company, has a value, unless the schedule has
        /// instalments and the manager reports them all paid. Example: a supplier is set, the
        /// company radio is checked and the company is empty, so both buttons stay disabled.
        /// </summary>
        private void EnableAjoutBonAndPurge(string NoFourn, string NoMag, string NoSoc)
        {
            bool AjouteBon = true;

            // Verifie si le fournisseur et la société ou le magasin sont renseignés
            if (NoFourn != string.Empty)
            {
                if (vRadioButtonMagasin.Checked && NoMag == string.Empty)
                    AjouteBon = false;
                if (vRadioButtonSociete.Checked && NoSoc == string.Empty)
                    AjouteBon = false;
            }
            else
                AjouteBon = false;

            // Vérifie si il y a des échéances et si elle sont toutes payées
            if (_ManageEcheancier.Echeances.Count > 0 && _ManageEcheancier.AllEcheancesPayees)
                AjouteBon = false;

            vButtonAjouterBonRec.Enabled = AjouteBon;
            vButtonAddBonCde.Enabled = AjouteBon;
        }

        private void vNumericUpDownMontantHT_DataChanged(object sender, EventArgs e)
        {
            // Each change pushes the total due to the manager and to the disabled total field.
            // Instalments are not recomputed here; that waits for Validated or an explicit
            // CallComputeEcheances call.
            _ManageEcheancier.TotalAPayer = TotalAPayer;
            schemaNumericUpDownMontantTotal.Value = TotalAPayer;
        }

        private void vNumericUpDownFrais_DataChanged(object sender, EventArgs e)
        {
            // Same refresh as for the HT amount, triggered by fee changes, including the
            // increments and decrements made by the voucher handlers.
            _ManageEcheancier.TotalAPayer = TotalAPayer;
            schemaNumericUpDownMontantTotal.Value = TotalAPayer;
        }

        private void vNumericUpDownFrais_Validated(object sender, EventArgs e)
        {
            // The typed fees reach the total (DataChanged) before the instalments are computed from it.
            vNumericUpDownFrais.ForceSaisie();
            CallComputeEcheances();
        }

        private void schemaNumericUpDownAvoir_DataChanged(object sender, EventArgs e)
        {
            _ManageEcheancier.TotalAPayer = TotalAPayer;
            // Same refresh as for the HT amount, triggered by the credit note.
            schemaNumericUpDownMontantTotal.Value = TotalAPayer;
        }

        private void schemaNumericUpDownAvoir_Validated(object sender, EventArgs e)
        {
            // Same sequence as for fees: the typed credit note is committed first, then the
            // instalments are computed from the updated total.
            schemaNumericUpDownAvoir.ForceSaisie();
            CallComputeEcheances();
        }

        // Change la date de première echeance
        private void avDateFacture_DataChanged(object sender, EventArgs e)
        {
            // Assigning the recomputed first due date can fire avDatePaiement's DataChanged
            // handler, which in turn recomputes the instalments.
            ReCalculDateFirstEcheance();
        }

        #region RadioButton de Nb de paiements

        private void vRadioButtonEnUneFois_CheckedChanged(object sender, EventArgs e)
        {
            // Each radio handler acts only for the button becoming checked, so switching from one
            // choice to another calls NbPaiementsChanged once rather than twice.
            if (vRadioButtonEnUneFois.Checked)
                NbPaiementsChanged();
        }

        private void vRadioButtonEnDeuxFois_CheckedChanged(object sender, EventArgs e)
        {
            if (vRadioButtonEnDeuxFois.Checked)
                NbPaiementsChanged();
        }

        private void vRadioButtonEnTroisFois_CheckedChanged(object sender, EventArgs e)
        {
            if (vRadioButtonEnTroisFois.Checked)
                NbPaiementsChanged();
        }

        private void vRadioButtonEnQuatreFois_CheckedChanged(object sender, EventArgs e)
        {
            if (vRadioButtonEnQuatreFois.Checked)
                NbPaiementsChanged();
        }

        /// <summary>
        /// Maps the checked radio to a count from 1 to 4. If no radio is checked, the manager keeps
        /// its previous count.
        /// </summary>
        private void NbPaiementsChanged()
        {
            // Selection du nombre de paiement de l'échéancier
            if (vRadioButtonEnUneFois.Checked)
                _ManageEcheancier.NbPaiements = 1;
            else if (vRadioButtonEnDeuxFois.Checked)
                _ManageEcheancier.NbPaiements = 2;
            else if (vRadioButtonEnTroisFois.Checked)
                _ManageEcheancier.NbPaiements = 3;
            else if (vRadioButtonEnQuatreFois.Checked)
                _ManageEcheancier.NbPaiements = 4;

            // Si il y a plus d'une echéance on n'a plus les eventuelles option
            avComboBoxEnumDelaiEcheance.Enabled = (_ManageEcheancier.NbPaiements == 1);
            avComboBoxEnumTypeMontant.Enabled = (_ManageEcheancier.NbPaiements == 1);
            avComboBoxEnumStatutRegl.Enabled = (_ManageEcheancier.NbPaiements == 1);

            // Passage en réception
            avComboBoxEnumDelaiEcheance.SelectedItem = DelaiPaiement.Zero;

            // Preselects half, third or quarter shares to match the count. For a single payment
            // the amount type keeps its current value. Each SelectedItem assignment can fire its
            // SelectedIndexChanged handler, which may recompute the due date or the instalments on
            // its own.
            if (_ManageEcheancier.NbPaiements == 2)
                avComboBoxEnumTypeMontant.SelectedItem = TypeMontant.Moitie;
            else if (_ManageEcheancier.NbPaiements == 3)
                avComboBoxEnumTypeMontant.SelectedItem = TypeMontant.Tiers;
            else if (_ManageEcheancier.NbPaiements >= 4)
                avComboBoxEnumTypeMontant.SelectedItem = TypeMontant.Quart;

            // Only a new schedule recomputes here. An edited schedule keeps the instalments loaded
            // from the database.
            if (_ManageEcheancier.NoEcheancier == "")
                CallComputeEcheances();
        }
        #endregion
        private void browseBonsReception_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The delete button follows whether the list currently has a valid selection.
            vButtonSupprimerBonRec.Enabled = browseBonsReception.SelectValide();
        }

        private void browseBonsCde_SelectedIndexChanged(object sender, EventArgs e)
        {
            vButtonDelCde.Enabled = browseBonsCde.SelectValide();
        }

        /// <summary>
        /// Protège une valeur insérée entre apostrophes dans une condition SQL
        /// </summary>
        private static string SqlQuote(string value)
        {
            // Doubles each apostrophe so the value can sit between single quotes; for example,
            // l'Est becomes l''Est. Null stays null, and string.Format then renders it as an empty
            // string.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Action du bouton ajouter bon (réception)
        /// </summary>
        private void vButtonAjouterBon_Click(object sender, EventArgs e)
        {

            // Mise en place des critères d'ouverture du browse sélection des bons de récepton
            // A condition qu'ils ne soient pas déjà assocités à un Echeancier
            string criteres = ManageBonsReception.GetConditionTypesBon();
            // The conditions are appended with AND to the voucher-type condition. They exclude the
            // numbers this schedule already holds and those matched by the no_entech subquery, and
            // they keep only rows where annulation is 'f' and maj equals the given value.
            criteres += string.Format(" AND e.no_entmvt NOT IN ({0}) AND e.no_entmvt NOT IN(SELECT DISTINCT no_entech FROM entmvt WHERE no_entech IS NOT null)", StringSQL.GenerationIN(_ManageEcheancier.GetNumerosBonsReception()));
            criteres += string.Format(" AND e.annulation = 'f' AND e.maj = {0} ", 2);

            // The supplier, then the company or store of the checked scope, narrow the offer to
            // the current header. Each value goes through SqlQuote because it sits inside quotes.
            if (avRechFileFournisseur.Choix != string.Empty)
                criteres += string.Format(" AND e.no_fournisseur = '{0}'", SqlQuote(avRechFileFournisseur.Choix));

            if (vRadioButtonSociete.Checked && avRechFileSociete.Choix != string.Empty)
                criteres += string.Format(" AND soc.no_societe = '{0}'", SqlQuote(avRechFileSociete.Choix));
            else if (vRadioButtonMagasin.Checked && avRechFileMagasin.Choix != string.Empty)
                criteres += string.Format(" AND e.no_magasin = '{0}'", SqlQuote(avRechFileMagasin.Choix));

                
            // Only an OK result, read once the parent is active again, loads the chosen voucher.
            SelectBonReception selectbon = new SelectBonReception(criteres);
            selectbon.ApresParentReactive += delegate(object sender2, EventArgs e2)
            {
                SelectBonReception selBon = (sender2 as SelectBonReception);
                if (selBon.DialogResult == DialogResult.OK)
                {
                    // Récupération des informations sur le bon de réception
                    Traitment trt = new Traitment();
                    string NoRec = null;
                    ManageBonsReception bonRec = null;

                    //Récupération du numéro du bon de réception selectionné
                    NoRec = selBon.NoBonReceptionSelected;

                    trt.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                    {
                        // Fetches the voucher by its number and indexes the result with that same
                        // number. If the number is absent from the result, the job throws, bonRec
                        // stays null, and the completion handler skips the add.
                        bonRec = ManageBonsReception.GetReceptionsWithCondition(Source, string.Format("e.no_entmvt = {0}", NoRec))[NoRec];
                    };
                    trt.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                    {
                        if (Error == null && bonRec != null)
                        {
                            // Ajout à la liste des bons de réception des articles du Bon sélectionné
                            _ManageEcheancier.BonsReception.Add(NoRec, bonRec);
                            if (_ManageEcheancier.BonsReceptionDeleted.Contains(NoRec))
                                _ManageEcheancier.BonsReceptionDeleted.Remove(NoRec);
                            // On met à jour les frais à partir du bon sélectionné
                            vNumericUpDownFrais.Value += bonRec.Frais;

                            browseBonsReception.GeneListe();
                            RecalculMontantEtFrais();
                            CallComputeEcheances();
                        }
                    };
                    trt.BeginExecute(this.FindForm());
                }
            };
            selectbon.ShowOwned(this.FindForm());
        }

        /// <summary>
        /// Action du bouton supprimer bon (réception)
        /// </summary>
        private void vButtonSupprimerBon_Click(object sender, EventArgs e)
        {
            // Without a valid selection nothing happens. ChampDeReference gives the selected row's
            // e.no_entmvt, the list's reference column, which is also the key in BonsReception.
            if (!browseBonsReception.SelectValide())
                return;

            // Récupération du bon sélectionné
            string keyNoBonSelect = (string)browseBonsReception.ChampDeReference;

            if (_ManageEcheancier.BonsReception.ContainsKey(keyNoBonSelect))
            {
                //Déduction des frais du bon sélectionné
                vNumericUpDownFrais.Value -= _ManageEcheancier.BonsReception[keyNoBonSelect].Frais;

                // Suppresion du bon sélectionné de la liste
                _ManageEcheancier.BonsReception.Remove(keyNoBonSelect);

                // On l'ajoute à la liste des bons supprimés : pour la suppresion en Save
                _ManageEcheancier.BonsReceptionDeleted.Add(keyNoBonSelect);

                // Le browse est mis à jour
                browseBonsReception.GeneListe();

                // Unlike PurgeRec, this path records the number as deleted even when the schedule
                // is new. The amounts and the instalments then follow the removal.
                RecalculMontantEtFrais();
                CallComputeEcheances();
            }
        }

        /// <summary>
        /// Action du bouton ajouter bon (Commande)
        /// </summary>
        private void vButtonAddCde_Click(object sender, EventArgs e)
        {
            // Mise en place des critères d'ouverture du browse sélection des bons de commande
            // A condition qu'ils ne soient pas déjà assocités à un Echeancier
            string criteres = ManageBonsCommande.GetConditionTypesBon();
            // Same criteria as for receipt vouchers, applied to entcde and e.no_entcde.
            criteres += string.Format(" AND e.no_entcde NOT IN ({0}) AND e.no_entcde NOT IN(SELECT DISTINCT no_entech FROM entcde WHERE no_entech IS NOT null)", StringSQL.GenerationIN(_ManageEcheancier.GetNumerosBonsCommande()));
            criteres += string.Format(" AND e.annulation = 'f' AND e.maj = {0} ", 2);

            if (avRechFileFournisseur.Choix != string.Empty)
                criteres += string.Format(" AND e.no_fournisseur = '{0}'", SqlQuote(avRechFileFournisseur.Choix));

            if (vRadioButtonSociete.Checked && avRechFileSociete.Choix != string.Empty)
                criteres += string.Format(" AND soc.no_societe = '{0}'", SqlQuote(avRechFileSociete.Choix));
            else if (vRadioButtonMagasin.Checked && avRechFileMagasin.Choix != string.Empty)
                criteres += string.Format(" AND e.no_magasin = '{0}'", SqlQuote(avRechFileMagasin.Choix));

            SelectBonCommande selectBon = new SelectBonCommande(criteres);
            selectBon.ApresParentReactive += delegate(object sender2, EventArgs e2)
            {
                // The closure reads selectBon directly rather than casting sender2.
                if (selectBon.DialogResult == DialogResult.OK)
                {
                    // Récupération des informations sur le bon de commande
                    Traitment trt = new Traitment();
                    string NoCde = null;
                    ManageBonsCommande bonCde = null;

                    //Récupération du numéro du bon de commande selectionné
                    NoCde = selectBon.NoBonCdeSelected;

                    trt.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
                    {
                        bonCde = ManageBonsCommande.GetCommandesForCondition(Source, string.Format("e.no_entcde = {0}",NoCde))[NoCde];
                    };
                    trt.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
                    {
                        if (Error == null && bonCde != null)
                        {
                            // Ajout à la liste des bons de commande du Bon sélectionné
                            _ManageEcheancier.BonsCommande.Add(selectBon.NoBonCdeSelected, bonCde);
                            if (_ManageEcheancier.BonsCommandeDeleted.Contains(selectBon.NoBonCdeSelected))
                                _ManageEcheancier.BonsCommandeDeleted.Remove(selectBon.NoBonCdeSelected);

                            browseBonsCde.GeneListe();
                            RecalculMontantEtFrais();
                            CallComputeEcheances();
                        }
                    };
                    trt.BeginExecute(this.FindForm());
                }
            };
            selectBon.ShowOwned(this.FindForm());
        }

        /// <summary>
        /// Action du bouton supprimer bon (Commande)
        /// </summary>
        private void vButtonDelCde_Click(object sender, EventArgs e)
        {
            // The reference column here is e.no_entcde. There are no fees to subtract for order
            // vouchers.
            if (!browseBonsCde.SelectValide())
                return;

            // Récupération du bon sélectionné
            string keyNoBonSelect = (string)browseBonsCde.ChampDeReference;

            if (_ManageEcheancier.BonsCommande.ContainsKey(keyNoBonSelect))
            {
                // Suppresion du bon sélectionné de la liste
                _ManageEcheancier.BonsCommande.Remove(keyNoBonSelect);

                // On l'ajoute à la liste des bons supprimés : pour la suppresion en Save
                _ManageEcheancier.BonsCommandeDeleted.Add(keyNoBonSelect);

                // Le browse est mis à jour
                browseBonsCde.GeneListe();

                // The sums and total are rebuilt from the remaining vouchers before the
                // instalments are recomputed.
                RecalculMontantEtFrais();
                CallComputeEcheances();
            }
        }

        /// <summary>
        /// Action de recalcul du montant total et des frais
        /// </summary>
        private void RecalculMontantEtFrais()
        {
            // Rebuilds HT and TTC from zero by summing every held receipt and order voucher, so
            // repeated calls do not add onto earlier sums. Example: receipts of 400 and 600 HT
            // plus an order of 250 HT give 1250. Fees are not summed here. Each += on the HT field
            // fires its DataChanged handler, so the total due passes through partial values first.
            vNumericUpDownMontantHT.Value = 0;
            schemaNumericUpDownMontantTTC.Value = 0;

            // Je calcul à partir du montant du bon
            bool paysDifferent = false;

            foreach (ManageBonsReception bon in _ManageEcheancier.BonsReception.Values)
            {
                vNumericUpDownMontantHT.Value += bon.Montant;
                schemaNumericUpDownMontantTTC.Value += bon.MontantTTC;

                // Vérification si le pays choisi correspond à tous les bons
                if (bon.NoPaysFournisseur != _CurrentPays)
                    paysDifferent = true;
            }

            foreach (ManageBonsCommande bon in _ManageEcheancier.BonsCommande.Values)
            {
                vNumericUpDownMontantHT.Value += bon.Montant;
                schemaNumericUpDownMontantTTC.Value += bon.MontantTTC;

                // Vérification si le pays choisi correspond à tous les bons
                if (bon.NoPaysFournisseur != _CurrentPays)
                    paysDifferent = true;
            }

            // Unchecking the box forces the total back to HT. The payment cannot include taxes
            // across countries, once the country of the store or company is read.
            if (paysDifferent && _CurrentPays != string.Empty) //  Si il y a difference on n'autorise que le HT
            {
                // Unchecking fires vCheckBoxTTC_CheckedChanged, which calls this method again.
                // That second pass finds the box already unchecked, changes nothing, and
                // recomputes the instalments before the first pass resumes.
                vCheckBoxTTC.Enabled = false;
                vCheckBoxTTC.Checked = false;
            }
            else
                vCheckBoxTTC.Enabled = true;

            // Written last so the manager gets the total built from the final sums and the final
            // state of the taxes box.
            _ManageEcheancier.TotalAPayer = TotalAPayer;
            schemaNumericUpDownMontantTotal.Value = TotalAPayer;
        }

        /// <summary>
        /// Action à effectuer avant le GeneListe (réception)
        /// Restitue uniquement les n° de bons présent dans la liste
        /// </summary>
        private void browseBonsReception_EventAvantGesliste(object sender, EventArgs e)
        {
            // Set just before each regeneration, so the list shows only the receipt numbers the
            // manager holds after every add or removal.
            browseBonsReception.SqlAddWhere = string.Format("e.no_entmvt IN ({0})", StringSQL.GenerationIN(_ManageEcheancier.GetNumerosBonsReception()));
        }

        /// <summary>
        /// Action à effectuer avant le GeneListe  (Commande)
        /// Restitue uniquement les n° de bons présent dans la liste
        /// </summary>
        private void browseBonsCde_EventAvantGesliste(object sender, EventArgs e)
        {
            // Same filter for order vouchers, on e.no_entcde.
            browseBonsCde.SqlAddWhere = string.Format("e.no_entcde IN ({0})", StringSQL.GenerationIN(_ManageEcheancier.GetNumerosBonsCommande()));
        }

        /// <summary>
        /// Check de la corrélation entre bons et Echéancier à sauvegarder
        /// </summary>
        private bool CheckBons()
        {
            // Checks every held voucher against the header: same supplier, available for this
            // schedule number, and same company or store depending on the checked radio. Checking
            // continues past failures, so one voucher can raise several hotspots. Receipt failures
            // use message identifiers, while order failures use translated texts.
            bool ok = true;

            // Bons de réception
            foreach (KeyValuePair<string, ManageBonsReception> kvp in _ManageEcheancier.BonsReception)
            {
                if (avRechFileFournisseur.Choix != string.Empty && avRechFileFournisseur.Choix != kvp.Value.NoFournisseur)
                {
                    new VCtrlHotSpot(browseBonsReception, 150995014);
                    ok = false;
                }

                if (!kvp.Value.AmIAvailable(_ManageEcheancier.NoEcheancier))
                {
                    new VCtrlHotSpot(browseBonsReception, 150995017);
                    ok = false;
                }

                // The checked scope radio picks whether the company or the store is checked against each
                // voucher.
                if (vRadioButtonSociete.Checked)
                {
                    if (avRechFileSociete.Choix != string.Empty && avRechFileSociete.Choix != kvp.Value.NoSociete)
                    {
                        new VCtrlHotSpot(browseBonsReception, 150995016);
                        ok = false;
                    }
                }
                else
                {
                    if (avRechFileMagasin.Choix != string.Empty && avRechFileMagasin.Choix != kvp.Value.NoMagasin)
                    {
                        new VCtrlHotSpot(browseBonsReception, 150995015);
                        ok = false;
                    }
                }
            }

            // Bons de commande
            foreach (KeyValuePair<string, ManageBonsCommande> kvp in _ManageEcheancier.BonsCommande)
            {
                if (avRechFileFournisseur.Choix != string.Empty && avRechFileFournisseur.Choix != kvp.Value.NoFournisseur)
                {
                    new VCtrlHotSpot
                    (
                        browseBonsCde,
                        LoadPack.Translate(@"Des bons de commande n'appartiennent pas au même fournisseur"),
                        LoadPack.Translate(@"Parmi les bons de commande, certains ne correspondent pas au fournisseur choisi pour cet échéancier."),
                        VCtrlHotSpotMode.PopAndStay
                    );
                    ok = false;
                }

                if (!kvp.Value.AmIAvailable(_ManageEcheancier.NoEcheancier))
                {
                    new VCtrlHotSpot
                    (
                        browseBonsCde,
                        LoadPack.Translate(@"Des bons de commande appartiennent déjà à un échéancier"),
                        LoadPack.Translate(@"Parmi les bons de commande sélectionnés, certains sont renseignés comme appartenant à un autre échéancier."),
                        VCtrlHotSpotMode.PopAndStay
                    );
                    ok = false;
                }

                if (vRadioButtonSociete.Checked)
                {
                    if (avRechFileSociete.Choix != string.Empty && avRechFileSociete.Choix != kvp.Value.NoSociete)
                    {
                        new VCtrlHotSpot
                        (
                            browseBonsCde,
                            LoadPack.Translate(@"Des bons de commande n'appartiennent pas à la même société"),
                            LoadPack.Translate(@"Parmi les bons de commande sélectionnés, certains ne correspondent pas à la société choisie pour cet échéancier."),
                            VCtrlHotSpotMode.PopAndStay
                        );
                        ok = false;
                    }
                }
                else
                {
                    if (avRechFileMagasin.Choix != string.Empty && avRechFileMagasin.Choix != kvp.Value.NoMagasin)
                    {
                        new VCtrlHotSpot
                        (
                            browseBonsCde,
                            LoadPack.Translate(@"Des bons de commande n'appartiennent pas au même magasin"),
                            LoadPack.Translate(@"Parmi les bons de commande sélectionnés, certains ne correspondent pas au magasin choisi pour cet échéancier."),
                            VCtrlHotSpotMode.PopAndStay
                        );
                        ok = false;
                    }
                }
            }

            // False if any check failed for any voucher.
            return ok;
        }
        #region Jour des échéances
        /// <summary>
        /// Recalcul des dates
        /// </summary>
        private void avComboBoxEnumDatePaiement_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new payment day recomputes the first due date, and through it the instalments.
            ReCalculDateFirstEcheance();
        }
        #endregion

        #region Delai avant premier paiement
        /// <summary>
        /// Changement du nb du délai avant premier paiement
        /// </summary>
        private void avComboBoxEnumDelaiEcheance_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The date field is editable only for the precise-date delay; any other choice
            // disables it. The recomputation below runs for every choice, the precise date
            // included, and overwrites the field from the invoice date, payment day and delay.
            avDatePaiement.Enabled = false;

            if ((DelaiPaiement)avComboBoxEnumDelaiEcheance.SelectedItem == DelaiPaiement.DatePrecise)
            {
                avDatePaiement.Enabled = true;
                avDatePaiement.Focus();
                avDatePaiement.SelectAll();
            }
            ReCalculDateFirstEcheance();
        }

        private void ReCalculDateFirstEcheance()
        {
            // Both combos are unboxed straight to their enums. With no item selected, SelectedItem
            // is null and the cast throws, so both combos need a selection before this runs.
            avDatePaiement.Date = _ManageEcheancier.CalculeDateFirstEcheance(avDateFacture.Date,(JourPaiement)avComboBoxEnumDatePaiement.SelectedItem, (DelaiPaiement)avComboBoxEnumDelaiEcheance.SelectedItem);
        }
        #endregion

        #region Terme et mode de réglément

        /// <summary>
        /// Changement de la date du premier paiement
        /// </summary>
        private void avDatePaiement_DataChanged(object sender, EventArgs e)
        {
            // A new first date, typed or computed, triggers a full instalment recomputation.
            CallComputeEcheances();
        }
        
        /// <summary>
        /// Changement d'un mode de règlement, recalcul des échéances
        /// </summary>
        private void avRechFileTypeReglEcheancier_DataValidated(object sender, EventArgs e)
        {
            CallComputeEcheances();
        }

        /// <summary>
        /// Changement du type de montant
        /// </summary>
        private void avComboBoxEnumTypeMontant_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Recalcul de montants des échéances
            switch ((TypeMontant)avComboBoxEnumTypeMontant.SelectedItem)
            {
                // A typed amount or a percentage enables the amount field and waits for its
                // Validated event to recompute. The preset shares disable the field and recompute
                // at once, but only for a new schedule.
                case TypeMontant.SaisieDirecte:
                case TypeMontant.Pourcentage:
                    vNumericUpDownMontant.Enabled = true;
                    vNumericUpDownMontant.Focus();
                    break;

                default:
                    vNumericUpDownMontant.Enabled = false;

                    if (_ManageEcheancier.NoEcheancier == "")
                        CallComputeEcheances();
                    break;
            }
        }

        private void vNumericUpDownMontant_Validated(object sender, EventArgs e)
        {
            // Leaving the amount field recomputes the instalments with the typed value.
            CallComputeEcheances();
        }

        /// <summary>
        /// Changement de statut du paiement
        /// </summary>
        private void avComboBoxEnumStatutRegl_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A new payment status is applied to the instalments through a full recomputation.
            CallComputeEcheances();
        }
        #endregion

        
        /// <summary>
        /// Appel du calcul des échénaces
        /// </summary>
        public void CallComputeEcheances()
        {
            // Passes every instalment setting on the Echeances tab to the manager. The four enum
            // casts need all of those combos to hold a selection. The list itself is refreshed by
            // the FinishedComputeEcheances handler.
            _ManageEcheancier.CalculEcheances(avDatePaiement.Date, avRechFileTypeReglEcheancier.Choix, avRechFileTypeReglEcheancier.Text, (StatutEcheance)avComboBoxEnumStatutRegl.SelectedItem, (TypeMontant)avComboBoxEnumTypeMontant.SelectedItem, vNumericUpDownMontant.Value, (JourPaiement)avComboBoxEnumDatePaiement.SelectedItem);

            // Sauf pour un pourcentage on reprend le montant de l'echéances
            if ((TypeMontant)avComboBoxEnumTypeMontant.SelectedItem != TypeMontant.Pourcentage && _ManageEcheancier.Echeances.Count > 0)
                vNumericUpDownMontant.Value = _ManageEcheancier.Echeances[0].Montant;
        }

        /// <summary>
        /// Action à effectuer à la fin de l'execution du calcul des échéances
        /// </summary>
        private void _ManageEcheancier_FinishedComputeEcheances(object sender, EventArgs e)
        {
           listeEcheances.GeneListeNonThread();
        }

        /// <summary>
        /// Fills one row per instalment: date, amount, payment-mode label and status description.
        /// The lock on the list serialises concurrent fills. Any exception is logged as critical,
        /// and the rows added before it stay.
        /// </summary>
        private void BuildBrowseEcheances(ref BListViewItem Selected, BListViewItemCollection Items)
        {
            BListViewItem Item;
            try
            {
                lock (listeEcheances)
                {
                    Item = null;

                    foreach (ManageEcheance kv in _ManageEcheancier.Echeances)
                    {
                        // Rows are sized from the column count, so writing indexes 0 to 3 requires
                        // the four columns declared in the designer, in that order.
                        Item = new BListViewItem(listeEcheances.Columns.Count);
                        Item.data[0].donnee = kv.DatePaiement;
                        Item.data[1].donnee = kv.Montant;
                        Item.data[2].donnee = kv.LibTypeReglement;
                        Item.data[3].donnee = EnumDescription.ReturnDescription(kv.StatutPaiement);
                        Items.Add(Item);
                    }
                }
            }
            catch (Exception e)
            {
                RensarenLogs.logs.AddCritical(e);
            }
        }

        /// <summary>
        /// Check de la saisie et de l'exploitabilité de l'échéancier
        /// </summary>
        protected override bool CheckData()
        {
            // Runs every check without stopping, so all problems are flagged together. The
            // supplier and scope lookups, the presence of vouchers and voucher consistency are
            // checked every time. The instalments and the payment mode are checked only when
            // creating.
            bool DataOk = true;

            if (!avRechFileFournisseur.CheckMustExist(true))
                DataOk = false;

            if ((vRadioButtonSociete.Checked) && (!avRechFileSociete.CheckMustExist(true)))
                DataOk = false;

            if ((vRadioButtonMagasin.Checked) && (!avRechFileMagasin.CheckMustExist(true)))
                DataOk = false;

            // At least one receipt or order voucher is required.
            if (_ManageEcheancier.BonsReception.Count < 1 && _ManageEcheancier.BonsCommande.Count < 1)
            {
                new VCtrlHotSpot(browseBonsReception, 150994945);
                DataOk = false;
            }

            // Check de la corrélation des bons avant sauvegarde
            if (!CheckBons()) DataOk = false;

            // check uniquement en création
            if (_ManageEcheancier.NoEcheancier == "")
            {
                if (_ManageEcheancier.Echeances.Count == 0)
                {
                    new VCtrlHotSpot(listeEcheances, 150995018);
                    DataOk = false;
                }

                if (!avRechFileTypeReglEcheancier.CheckMustExist(true))
                    DataOk = false;
            }

            return DataOk;
        }

        /// <summary>
        /// Action à effectuer à la sauvegarde
        /// </summary>
        public override void SaveData()
        {
            // Invalid data returns without saving; the problems are left flagged by the checks'
            // hotspots.
            if (!CheckData())
                return;

            _ManageEcheancier.NoFournisseur  = avRechFileFournisseur.Choix;
            // Only the identifier of the checked scope is copied. The other one keeps whatever the
            // manager already held, for example a store loaded from the database when the user
            // switched to the company scope.
            _ManageEcheancier.UseNoSociete = vRadioButtonSociete.Checked;

            if (_ManageEcheancier.UseNoSociete)
                _ManageEcheancier.NoSociete = avRechFileSociete.Choix;
            else
                _ManageEcheancier.NoMagasin = avRechFileMagasin.Choix;

            _ManageEcheancier.NumFacture       = vTextBoxNumFacture.Text.Trim();
            _ManageEcheancier.DateFacture      = avDateFacture.Date;
            _ManageEcheancier.MontantHT        = vNumericUpDownMontantHT.Value;
            _ManageEcheancier.MontantTTC       = schemaNumericUpDownMontantTTC.Value;
            _ManageEcheancier.Frais            = vNumericUpDownFrais.Value;
            _ManageEcheancier.Avoir            = schemaNumericUpDownAvoir.Value;
            _ManageEcheancier.TTC              = vCheckBoxTTC.Checked;

            Traitment trt = new Traitment();
            trt.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                // Sauvegarde de l'echancier
                Instruction it = _ManageEcheancier.SaveEcheancier();
                if (it == null)
                    return;
                
                RepMessage Result = SGBDM.SendToReplicateur(Source, it);

                // Any answer other than OK becomes a RepException, so the completion receives an
                // error and the form stays open.
                if (Result.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                    throw new RepGestionBase.RepException(Result);
            };
            trt.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                // Only a successful save refreshes the caller's list, when one was passed, and
                // closes the form.
                if (Error == null)
                {
                    // Rafraichissement du browse associé si il existe
                    if (_BrowseToRefresh != null)
                        _BrowseToRefresh.GeneListe();

                    FindForm().Close();
                }
            };
            trt.BeginExecute(this.FindForm());
        }

        private void vCheckBoxTTC_CheckedChanged(object sender, EventArgs e)
        {
            // Toggling taxes switches the total due between the TTC and HT bases, then the
            // instalments are recomputed from it.
            RecalculMontantEtFrais();
            CallComputeEcheances();
        }
    }
}
