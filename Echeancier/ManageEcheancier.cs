/*
 * Keeps one supplier payment schedule in memory: the invoice header and its amounts, the list of
 * instalments, and the receipts and orders linked to it. LoadFromNoEcheancier fills the header,
 * instalments and linked documents from the database and derives TotalAPayer.
 * CalculeDateFirstEcheance and CalculEcheances then build or rebalance the instalments from
 * TotalAPayer and NbPaiements. SaveEcheancier turns the current state into one replication
 * instruction that carries nested instructions for the instalments and linked documents. Whether
 * _NoEcheancier is empty decides, in both calculation and saving, between building a fresh
 * schedule and updating an existing one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows.Forms;

using TemplateRecord;
using TemplateObjet;
using DalvaFen;
using RepClient;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionSQL;
using LienSGBDM;
using Parametre;
using ExtractionWindow;
using System.ComponentModel;

namespace Echeancier
{
    /// <summary>
    /// Day of the month the first due date lands on; only DateExacte keeps the invoice date, the
    /// others pick a day in the current month.
    /// </summary>
    public enum JourPaiement
    {
        DateExacte,
        Premier,
        Dix,
        Quinze,
        Vingt,
        FinMois //Attention : necessaire lors du Calcul de le 1er echeance
    };

    /// <summary>
    /// How CalculMontantParEcheance sizes an instalment when a single payment is requested; with
    /// more payments the total is split evenly and this choice is ignored.
    /// </summary>
    public enum TypeMontant
    {
        Quart,
        Tiers,
        Moitie,
        DeuxTiers,
        TroisQuarts,
        ResteFacture,
        SaisieDirecte,
        Pourcentage
    };

    /// <summary>
    /// Whole months added to the first due date by CalculeDateFirstEcheance; Zero and DatePrecise
    /// add nothing.
    /// </summary>
    public enum DelaiPaiement
    {
        Zero,
        Trente,
        Soixante,
        QuatreVingtDix,
        CentVingt,
        DatePrecise
    };

    public class ManageEcheancier
    {
        #region Variables

        //Les reprise de prop pour les désigner en en-tête
        private string _NoEcheancier = "";
        /// <summary>
        /// Empty until a load fills it; SaveEcheancier inserts a new entech row while it is empty
        /// and updates the row with this key otherwise.
        /// </summary>
        public string NoEcheancier { get { return _NoEcheancier; } }
        private string _NoFournisseur;
        public string NoFournisseur { get { return _NoFournisseur; } set { _NoFournisseur = value; } }

        private string _NoSociete = string.Empty;
        public string NoSociete { get { return _NoSociete; } set { _NoSociete = value; } }

        private string _NoMagasin = string.Empty;
        public string NoMagasin { get { return _NoMagasin; } set { _NoMagasin = value; } }

        private bool _UseNoSociete = true;
        public bool UseNoSociete { get { return _UseNoSociete; } set { _UseNoSociete = value; } }

        private string _NumFacture;
        private DateTime _DateFacture;
        private decimal _MontantHT;
        private decimal _MontantTTC;
        private decimal _Frais;
        private decimal _Avoir;
        private bool _TTC = false;
        public DateTime DateFacture { get { return _DateFacture; } set { _DateFacture = value; } }
        public string NumFacture { get { return _NumFacture; } set { _NumFacture = value; } }
        public decimal MontantHT { get { return _MontantHT; } set { _MontantHT = value; } }
        public decimal MontantTTC { get { return _MontantTTC; } set { _MontantTTC = value; } }
        public decimal Frais { get { return _Frais; } set { _Frais = value; } }
        public decimal Avoir { get { return _Avoir; } set { _Avoir = value; } }
        /// <summary>
        /// Amount the instalments must add up to; in this class only LoadFromNoEcheancier computes
        /// it, and the amount setters above do not refresh it.
        /// </summary>
        public decimal TotalAPayer = 0; 
        public bool TTC { get { return _TTC; } set { _TTC = value; } }
        /// <summary>
        /// Number of instalments to create; must be at least 1, since a value of 0 with the even
        /// split in CalculMontantParEcheance divides by zero.
        /// </summary>
        public int NbPaiements = 1;

        //Les listes
        private List<ManageEcheance> _Echeances = new List<ManageEcheance>();
        /// <summary>
        /// Keyed by document number; SaveEcheancier writes no_entech on every key, on entmvt for
        /// receptions and entcde for orders.
        /// </summary>
        private Dictionary<string, ManageBonsReception> _BonsReception = new Dictionary<string,ManageBonsReception>();
        private Dictionary<string, ManageBonsCommande> _BonsCommandes = new Dictionary<string, ManageBonsCommande>();

        /// <summary>
        /// Read only by the update branch of SaveEcheancier, which rewrites no_entech of each
        /// listed entmvt row; the order list below does the same for entcde.
        /// </summary>
        private List<string> _BonsReceptionDeleted = new List<string>();
        public List<string> BonsReceptionDeleted { get { return _BonsReceptionDeleted; } }

        private List<string> _BonsCommandeDeleted = new List<string>();
        public List<string> BonsCommandeDeleted { get { return _BonsCommandeDeleted; } }

        //Infos corrélées utiles
        public List<ManageEcheance> Echeances { get { return _Echeances; } }
        /// <summary>
        /// Returns a new list, so callers can change it without touching the dictionary.
        /// </summary>
        public List<string> GetNumerosBonsReception()
        {
            return new List<string>(_BonsReception.Keys);
        }
        public List<string> GetNumerosBonsCommande()
        {
            return new List<string>(_BonsCommandes.Keys);
        }

        /// <summary>
        /// Exposes the dictionary itself, but a load replaces it with a new one, so a reference
        /// taken before a reload no longer reflects this object.
        /// </summary>
        public Dictionary<string, ManageBonsReception> BonsReception { get { return _BonsReception; } }
        public Dictionary<string, ManageBonsCommande> BonsCommande { get { return _BonsCommandes; } }

        //Compute Somme Option
        public decimal MontantTotalDesEcheances
        {
            get
            {
                decimal somme = 0;
                foreach (ManageEcheance echeance in _Echeances)
                    somme += echeance.Montant;
                return somme;
            }
        }

        /// <summary>
        /// Counts every status other than NonPaye as paid.
        /// </summary>
        public decimal MontantDejaPaye
        {
            get
            {
                decimal somme = 0;
                foreach (ManageEcheance echeance in _Echeances)
                    if (echeance.StatutPaiement != StatutEcheance.NonPaye)
                        somme += echeance.Montant;
                return somme;
            }
        }

        public decimal MontantPasEncorePaye
        {
            get
            {
                decimal somme = 0;
                foreach (ManageEcheance echeance in _Echeances)
                    if (echeance.StatutPaiement == StatutEcheance.NonPaye)
                        somme += echeance.Montant;
                return somme;
            }
        }

        /// <summary>
        /// True for an empty list, since no instalment is then unpaid.
        /// </summary>
        public bool AllEcheancesPayees
        {
            get
            {
                foreach (ManageEcheance echeance in _Echeances)
                    if (echeance.StatutPaiement == StatutEcheance.NonPaye)
                        return false;
                return true;
            }
        }

        /// <summary>
        /// Goes negative when the instalments exceed TotalAPayer, e.g. total 100 with instalments
        /// of 60 and 50 gives -10.
        /// </summary>
        public decimal MontantResteFacture
        {
            get
            {
                return TotalAPayer - MontantTotalDesEcheances;
            }
        }

        /// <summary>
        /// Raised only at the end of CalculEcheances when no schedule number is set, even if no
        /// instalment was created, and with null event arguments.
        /// </summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Description("FinishedComputeEcheances")]
        [System.ComponentModel.Category("Comportement")]
        public event EventHandler FinishedComputeEcheances;

        #endregion

        #region Methodes

        /// <summary>
        /// Only the number and user parameters are set here; amounts, lists and links stay empty
        /// until a load or the setters fill them.
        /// </summary>
        public ManageEcheancier(string noEcheancier, TemplateObjet.ParamsControl.IParamsValues userParams)
        {
            _NoEcheancier = noEcheancier;
            _UserParams = userParams;
        }

        /// <summary>
        /// Doubles each single quote so the value can sit inside a quoted SQL literal, e.g. O'Neil
        /// becomes O''Neil; null passes through as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Charge les infos de l'echeancier (en-tete et echeance) et les infos liees sur les bons de reception a partir du no_entech
        /// </summary>
        /// <param name="LoadingTraitment">Affiche de la fenetre de progression</param>
        /// <param name="SqlPool"></param>
        /// <param name="NoEcheancier">Clef de l'entete de l'Echeancier</param>
        public void LoadFromNoEcheancier(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string NoEcheancier)
        {
            // Held for the whole load so two loads on the same instance cannot interleave their
            // writes to the lists and header fields.
            lock (_Mutex)
            {
                string noEcheancierSql = EscapeSql(NoEcheancier);
                StringBuilder QueryEntech = new StringBuilder();
                QueryEntech.Append("SELECT e.no_entech AS e_no_entech, e.no_fournisseur AS e_no_fournisseur, e.no_magasin AS e_no_magasin, ");
                QueryEntech.Append("e.no_societe AS e_no_societe, e.facture AS e_facture, e.date_facture AS e_date_facture, ");
                QueryEntech.Append("e.montant AS e_montant, e.frais AS e_frais, e.avoir AS e_avoir, e.tva AS e_tva, e.montantttc AS e_mttc ");
                QueryEntech.Append("FROM entech AS e ");
                QueryEntech.AppendFormat("WHERE e.no_entech = '{0}'", noEcheancierSql);
                // Both dictionaries and the instalment list are replaced before the header query
                // runs, so a failure in the header read leaves new lists next to old header
                // fields.
                _BonsCommandes = ManageBonsCommande.GetCommandesForCondition(LoadingTraitment, string.Format("e.no_entech = '{0}'", noEcheancierSql));
                _BonsReception = ManageBonsReception.GetReceptionsWithCondition(LoadingTraitment, string.Format("e.no_entech = '{0}'", noEcheancierSql));
                // Instalment lines in quarantine are left out, so deleted instalments neither
                // count in the sums nor get rebalanced.
                _Echeances = ManageEcheance.GetEcheancesWithCondition(LoadingTraitment, this,
                                                                      string.Format("l.quarantaine <> {0} AND l.no_entech = '{1}'", (int)TypeQuarantaine.Quarantaine, noEcheancierSql, noEcheancierSql));

                // infos sur l'entete

                SQLDirectReader myReaderEntech = new SQLDirectReader(SqlPool, QueryEntech.ToString());
                myReaderEntech.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    // Each row overwrites the header fields, so with several rows the last one
                    // wins and with none the previous values stay.
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();

                        _NoEcheancier = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_entech"));
                        _NoFournisseur = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_fournisseur"));
                        _NoMagasin = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_magasin"));
                        if (_NoMagasin == null)
                            _NoMagasin = string.Empty;
                        _NoSociete = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_no_societe"));
                        if (_NoSociete == null)
                            _NoSociete = string.Empty;
                        // The invoice number is trimmed, so padding stored in the column does not
                        // reach the UI or the next save.
                        _NumFacture = SqlDataResult.DataReader.GetString(SqlDataResult.DataReader.GetOrdinal("e_facture")).Trim();
                        _MontantHT = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("e_montant"));
                        _Frais = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("e_frais"));
                        _Avoir = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("e_avoir"));
                        _DateFacture = SqlDataResult.DataReader.GetDateTime(SqlDataResult.DataReader.GetOrdinal("e_date_facture"));

                        _TTC = SqlDataResult.DataReader.GetBoolean(SqlDataResult.DataReader.GetOrdinal("e_tva"));
                        _MontantTTC = SqlDataResult.DataReader.GetDecimal(SqlDataResult.DataReader.GetOrdinal("e_mttc"));

                        // Uses the TTC amount when the tva flag is set, else the HT amount, e.g.
                        // TTC 120, fees 5, credit 20 gives 105.
                        if (_TTC) 
                            TotalAPayer = _MontantTTC + _Frais - _Avoir;
                        else
                            TotalAPayer = _MontantHT + _Frais - _Avoir;
                    }

                    return;
                };

                // Runs the query and the delegate above on the given progress window; CancelCheck
                // in the loop lets the user stop it row by row.
                myReaderEntech.Execute(LoadingTraitment);
            }
        }

        /// <summary>
        /// Recharge les infos liees aux bons de receptions 
        /// </summary>
        /// <param name="LoadingTraitment">Affiche de la fenetre de progression</param>
        /// <param name="SqlPool"></param>
        /// <param name="condition">Condition de selection des bons de receptions</param>
        public void LoadBonsReception(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string condition)
        {
            // Replaces the whole dictionary with the receptions matching the condition; the
            // deleted-number lists are left as they are.
            _BonsReception = ManageBonsReception.GetReceptionsWithCondition(LoadingTraitment, condition);
        }

        /// <summary>
        /// Recharge les infos liees aux commmandes 
        /// </summary>
        /// <param name="LoadingTraitment">Affiche de la fenetre de progression</param>
        /// <param name="SqlPool"></param>
        /// <param name="condition">Condition de selection des commandes</param>
        public void LoadBonsCommande(ProgressTraitment LoadingTraitment, ISqlConnectionsPool SqlPool, string condition)
        {
            // Same as LoadBonsReception, for orders.
            _BonsCommandes = ManageBonsCommande.GetCommandesForCondition(LoadingTraitment, condition);
        }

        #endregion

        #region CalculEcheancier
        /// <summary>
        /// Calcule de la première échéance en fonction de la date de facturation, du jour et du délai desiré
        /// </summary>
        /// <param name="dateFacture">Date de la facture, vise a traiter le cas date exacte comme 1er echeancier</param>
        /// <param name="jourPaiement">Une des choix possibles (Dans l'enumeration)</param>
        /// <param name="delaiPaiement">Delai de paiement pour la 1ere echeance</param>
        /// <returns></returns>
        public DateTime CalculeDateFirstEcheance(DateTime dateFacture, JourPaiement jourPaiement, DelaiPaiement delaiPaiement)
        {
            // Stays DateTime.MinValue only if jourPaiement holds a value outside the enumeration.
            DateTime dateEcheanceSimple = new DateTime();

            // Only DateExacte uses the invoice date; every other choice builds its day in today's
            // month and year.
            switch (jourPaiement)
            {
                case JourPaiement.DateExacte:
                    dateEcheanceSimple = dateFacture;
                    break;
                case JourPaiement.Premier:
                    dateEcheanceSimple = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1);
                    break;
                case JourPaiement.Dix:
                    dateEcheanceSimple = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 10);
                    break;
                case JourPaiement.Quinze:
                    dateEcheanceSimple = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 15);
                    break;
                case JourPaiement.Vingt:
                    dateEcheanceSimple = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 20);
                    break;
                case JourPaiement.FinMois:
                    int dernierJour = DateTime.DaysInMonth(DateTime.Now.Year, DateTime.Now.Month);
                    dateEcheanceSimple = new DateTime(DateTime.Now.Year, DateTime.Now.Month, dernierJour);
                    break;
            }

            // A chosen day already past this month moves to next month, e.g. on the 18th, Quinze
            // gives the 15th of next month; DateExacte is never moved.
            if (jourPaiement != JourPaiement.DateExacte && dateEcheanceSimple < DateTime.Now.Date)
                dateEcheanceSimple = dateEcheanceSimple.AddMonths(1);

            // Adds whole calendar months, not 30-day blocks, so Trente from the 15th gives the
            // 15th of the next month.
            switch (delaiPaiement)
            {
                case DelaiPaiement.Trente:
                    dateEcheanceSimple = dateEcheanceSimple.AddMonths(1);
                    break;
                case DelaiPaiement.Soixante:
                    dateEcheanceSimple = dateEcheanceSimple.AddMonths(2);
                    break;
                case DelaiPaiement.QuatreVingtDix:
                    dateEcheanceSimple = dateEcheanceSimple.AddMonths(3);
                    break;
                case DelaiPaiement.CentVingt:
                    dateEcheanceSimple = dateEcheanceSimple.AddMonths(4);
                    break;
            }

            // AddMonths keeps the day number, so the end of a 30-day month plus one month would
            // land on the 30th of a 31-day month; this snaps back to the real last day.
            if (jourPaiement == JourPaiement.FinMois)
                dateEcheanceSimple = new DateTime(dateEcheanceSimple.Year, dateEcheanceSimple.Month, DateTime.DaysInMonth(dateEcheanceSimple.Year, dateEcheanceSimple.Month));

            return dateEcheanceSimple;
        }


        #endregion

        #region Methode

        /// <summary>
        /// With one payment the amount follows typeMontant, rounded to the user's decimal count;
        /// otherwise the total is split evenly, e.g. 100 over 3 payments at 2 decimals gives 33.33.
        /// </summary>
        private decimal CalculMontantParEcheance(TypeMontant typeMontant, decimal saisieDirecte)
        {
            decimal montantCalcule = 0;

            // Examples at 2 decimals: total 100 with Tiers gives 33.33, with DeuxTiers 66.67, with
            // Pourcentage and 30 gives 30.00; SaisieDirecte is returned unrounded.
            if (NbPaiements == 1)
            {
                switch (typeMontant)
                {
                    case TypeMontant.Quart:
                        montantCalcule = Math.Round(TotalAPayer / 4, Parametre.CurrentUser.Params.Comportement.TailleDecimal);
                        break;
                    case TypeMontant.Tiers:
                        montantCalcule = Math.Round(TotalAPayer / 3, Parametre.CurrentUser.Params.Comportement.TailleDecimal);
                        break;
                    case TypeMontant.Moitie:
                        montantCalcule = Math.Round(TotalAPayer / 2, Parametre.CurrentUser.Params.Comportement.TailleDecimal);
                        break;
                    case TypeMontant.DeuxTiers:
                        montantCalcule = Math.Round(TotalAPayer * 2 / 3, Parametre.CurrentUser.Params.Comportement.TailleDecimal);
                        break;
                    case TypeMontant.TroisQuarts:
                        montantCalcule = Math.Round(TotalAPayer * 3 / 4, Parametre.CurrentUser.Params.Comportement.TailleDecimal);
                        break;
                    case TypeMontant.ResteFacture:
                        montantCalcule = MontantResteFacture;
                        break;
                    case TypeMontant.SaisieDirecte:
                        montantCalcule = saisieDirecte;
                        break;
                    case TypeMontant.Pourcentage:
                        montantCalcule = Math.Round(TotalAPayer * saisieDirecte / 100, Parametre.CurrentUser.Params.Comportement.TailleDecimal);
                        break;
                }

            }
            else
            {
                // The rounding gap is absorbed by the last instalment in CalculEcheances, not
                // here.
                montantCalcule = Math.Round(TotalAPayer / NbPaiements, Parametre.CurrentUser.Params.Comportement.TailleDecimal);
            }
            return montantCalcule;
        }


        /// <summary>
        /// Calcule les échéances de l'échéancier
        /// </summary>
        /// <param name="dateFirstEch">Date de le premiere echeance</param>
        /// <param name="statutEch">Statut amplitude (Non paye, .......)</param>
        /// <param name="typeMontant">Type de montant (1/2, tiers, 3eme partie,etc) OU Reste dus a Payer</param>
        /// <param name="saisieDirecte">Valeur si le type Montant est 'Saisie Directe'</param>
        /// <param name="jourPaiement">De la facture si montant total (Convient pour mensuel ou trimestriel)</param>
        public void CalculEcheances(DateTime dateFirstEch, string noRegl, string libRegl, StatutEcheance statutEch, TypeMontant typeMontant, decimal saisieDirecte, JourPaiement jourPaiement)
        {
            // With a schedule number the existing instalments are kept and only the unpaid ones
            // are rebalanced; the date, amount type and payment arguments are then not used.
            if (_NoEcheancier != "")
            {
                //Cagnote
                int nbEcheancePasEncorePayee = 0;
                // Starts from the full total and subtracts what is already paid, e.g. total 100
                // with one paid instalment of 40 leaves 60 for the unpaid ones.
                decimal totalAPayer = TotalAPayer;

                foreach (ManageEcheance echeance in _Echeances)
                {
                    if (echeance.StatutPaiement != StatutEcheance.NonPaye)
                    {
                        totalAPayer -= echeance.Montant;
                    }
                    else
                        nbEcheancePasEncorePayee++;
                }

                //Récupération des montants en fonctions de nb d'Echeances
                if (nbEcheancePasEncorePayee == 0)
                    return;

                // Equal share of the remainder; the last unpaid instalment takes whatever is left
                // so the sum matches exactly.
                decimal montantEch = System.Math.Round(totalAPayer / nbEcheancePasEncorePayee, Parametre.CurrentUser.Params.Comportement.TailleDecimal);

                //Attribution aux echeances
                int numEcheance = 1;
                foreach (ManageEcheance echeance in _Echeances)
                {
                    if (echeance.StatutPaiement != StatutEcheance.NonPaye)
                        continue;

                    echeance.BModified = true;
                    // Trace with 100 left over 3 unpaid at 2 decimals: 33.33, 33.33, then the last
                    // gets 100 - 66.66 = 33.34.
                    if (numEcheance == nbEcheancePasEncorePayee)
                        echeance.Montant = totalAPayer;
                    else
                        echeance.Montant = montantEch;

                    totalAPayer -= montantEch;
                    numEcheance++;
                }
            }
            else
            {
                // Without a schedule number the instalments are rebuilt from scratch; the list is
                // cleared first, so ResteFacture then yields the whole TotalAPayer.
                _Echeances.Clear();
                if (TotalAPayer != 0)
                {
                    #region Calcul
                    //Récupération des montants en fonctions
                    decimal montantEch = CalculMontantParEcheance(typeMontant, saisieDirecte);

                    //Creation des echeances
                    decimal totalAPayer = TotalAPayer;

                    // Counts from 1 so it matches NbPaiements on the last pass and gives the month
                    // offset for the following date.
                    int numEcheance = 1;
                    DateTime datePaiement = new DateTime();

                    //Calcul des date des echeances
                    datePaiement = dateFirstEch;
                    // The first instalment uses dateFirstEch as given; each later one is
                    // dateFirstEch plus its index in months.
                    for (int i = 0; i < NbPaiements; i++)
                    {
                        ManageEcheance echeance = new ManageEcheance(this, "");

                        echeance.DatePaiement = datePaiement;
                        echeance.NoTypeReglement = noRegl;
                        echeance.LibTypeReglement = libRegl;
                        echeance.StatutPaiement = statutEch;

                        // The percentage is also kept on the instalment, so the chosen rate
                        // travels with it.
                        if (typeMontant == TypeMontant.Pourcentage)
                            echeance.Pourcentage = saisieDirecte;

                        // With several payments the last takes the remainder, e.g. 100 over 3
                        // gives 33.33, 33.33, 33.34; a single payment keeps the typed amount,
                        // which can be less than the total.
                        if (numEcheance == NbPaiements && NbPaiements != 1)
                            echeance.Montant = totalAPayer;
                        else
                            echeance.Montant = montantEch;

                        _Echeances.Add(echeance);

                        // Offsets are taken from the first date, not the previous one, so a first
                        // date on the 31st goes to the 28th, 29th or 30th in short months but
                        // returns to the 31st afterwards.
                        datePaiement = dateFirstEch.AddMonths(numEcheance);
                        // With FinMois each date after the first is moved to the last day of its
                        // month.
                        if (jourPaiement == JourPaiement.FinMois)
                        {
                            int dernierJour = DateTime.DaysInMonth(datePaiement.Year, datePaiement.Month);
                            datePaiement = new DateTime(datePaiement.Year, datePaiement.Month, dernierJour);
                        }

                        totalAPayer -= montantEch;
                        numEcheance++;
                    }

                    #endregion
                }

                // Lets a bound form refresh once the new list is complete.
                if (FinishedComputeEcheances != null)
                    FinishedComputeEcheances(this, null);
            }
        }

        /// <summary>
        /// Builds no delete: it switches the quarantine state of the entech row with this key.
        /// </summary>
        public static RepGestionBase.Replication.Instruction DeleteEcheancier(string noEcheancier, string etatQuarantaine)
        {
            TypeQuarantaine tqTo = TypeQuarantaine.Quarantaine;
            // "0" asks to put the schedule into quarantine; any other value takes it out.
            if (etatQuarantaine != "0")
                tqTo = TypeQuarantaine.DeQuarantaine;

            return new InstructionQuarantaine("entech", noEcheancier, tqTo);
        }


        /// <summary>
        /// Returns a single entech instruction whose nested Instructions carry the instalment saves
        /// and the no_entech updates of linked documents.
        /// </summary>
        public RepGestionBase.Replication.Instruction SaveEcheancier()
        {
            Instruction instructions = null;
            Fields fields = new Fields();

            #region Header
            fields.Add(new Field("no_fournisseur", _NoFournisseur));
            // Store and company are written only when set, so an empty value never overwrites the
            // stored one on update.
            if (_NoSociete != "")
                fields.Add(new Field("no_societe", _NoSociete));

            if (_NoMagasin != "")
                fields.Add(new Field("no_magasin", _NoMagasin));

            fields.Add(new Field("facture", _NumFacture));
            fields.Add(new Field("date_facture", _DateFacture));

            fields.Add(new Field("montant", _MontantHT));
            fields.Add(new Field("montantttc", _MontantTTC));

            fields.Add(new Field("frais", _Frais));

            fields.Add(new Field("avoir", _Avoir));
            fields.Add(new Field("tva", _TTC));

            #endregion

            // Insert branch: every instalment is saved and each linked reception and order has its
            // no_entech field written with the value shown.
            if (_NoEcheancier == "")
            {
                instructions = new InstructionInsert("entech", fields);

                foreach (ManageEcheance e in _Echeances)
                    instructions.Instructions.Add(e.SaveEcheance());

                #region Bons de recpetion

                foreach (string noRecep in BonsReception.Keys)
                    instructions.Instructions.Add(
                        new InstructionUpdate("entmvt", new Field[] { new Field("no_entech", "") }, noRecep));

                foreach (string noRecep in BonsCommande.Keys)
                    instructions.Instructions.Add(
                        new InstructionUpdate("entcde", new Field[] { new Field("no_entech", "") }, noRecep));

                #endregion
            }
            else
            {
                // Update branch keyed by _NoEcheancier; only instalments flagged BModified, as
                // CalculEcheances does, are saved again.
                instructions = new InstructionUpdate("entech", fields, _NoEcheancier);

                foreach (ManageEcheance e in _Echeances)
                    if (e.BModified)
                        instructions.Instructions.Add(e.SaveEcheance());

                #region Bons de recpetion

                // Numbers in the deleted lists are written first, before the current links below.
                foreach (string noRecep in BonsReceptionDeleted)
                    instructions.Instructions.Add(
                        new InstructionUpdate("entmvt", new Field[] { new Field("no_entech", "%nil%") }, noRecep));

                foreach (string noRecep in BonsCommandeDeleted)
                    instructions.Instructions.Add(
                        new InstructionUpdate("entcde", new Field[] { new Field("no_entech", "%nil%") }, noRecep));

                // Every current reception and order gets this schedule's number in no_entech,
                // whether or not it was linked before.
                foreach (string noRecep in BonsReception.Keys)
                    instructions.Instructions.Add(
                        new InstructionUpdate("entmvt", new Field[] { new Field("no_entech", _NoEcheancier) }, noRecep));

                foreach (string noRecep in BonsCommande.Keys)
                    instructions.Instructions.Add(
                        new InstructionUpdate("entcde", new Field[] { new Field("no_entech", _NoEcheancier) }, noRecep));

                #endregion
            }

            return instructions;
        }

        /// <summary>
        /// Guards LoadFromNoEcheancier only; no other method here takes it.
        /// </summary>
        private readonly object _Mutex = new object();
        private readonly TemplateObjet.ParamsControl.IParamsValues _UserParams;

        #endregion
    }
}
