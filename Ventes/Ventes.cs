/*
 * Drives the sale window from the debit-number field to an open sale. A Tab in that field compares
 * the typed number with the highest known one, then either reloads a stored debit, assigns the
 * next number, or starts a fresh sale once a cashier is known. Lookups run in a Traitment's
 * TraitmentProc, and their results are applied to the window in TraitmentComplete, which then
 * moves _PhaseDeVente on and refocuses controls. In the Vente phase, grid edits change a TDetVte
 * and then go through AfficheDetail, which rewrites the row and rebuilds every total from the line
 * and payment lists.
 */
#region using ..
using System;
using System.Windows.Forms;

using AvControl;
using ObnoTor;
using Browse;
using DesignProgress;
using GestionBase;
using GestionBase.ClassWrite;
using GestionBase.ClassWrite.StuctureTable;
using GestionVte;
using GestionVte.Lot;
using Clients;
using IOLicence;
using Listes;
using logger;
using Parametre;
using quaveZa;
using DalvaFen;
using RepGestionBase;
using RepGestionBase.Utilitaire.MessageLog;
using RepGestionSQL;
using TemplateObjet;
using VTextBox = MelnoBex.VTextBox;
#endregion

namespace Ventes
{
    #region class OVentes : Partie pour l'ordinateur
    public partial class OVentes
    {
        #region ControlNDebit_PressTabKey
        /// <summary>
        /// A debit number has two parts: the low 14 bits and the value above them (&gt;&gt; 14).
        /// Compared with _MaxNDebit, a lower upper part or different low bits means a stored debit
        /// to look up, and a higher upper part with equal low bits asks for a new number. An exact
        /// match opens a new sale. Example: with max 81923 (5 &lt;&lt; 14 | 3), typing 65539 (4
        /// &lt;&lt; 14 | 3) looks up, and 98307 (6 &lt;&lt; 14 | 3) calls InitNewDebit.
        /// </summary>
        private void ControlNDebit_PressTabKey(Object sender, VTextBox.EventArgTab e)
        {
            // Cancelling stops the default Tab move; each branch below sets focus itself.
            e.Cancel = true;
            long N_Debit;
            if (_FenetreVente.ControlNDebit.OnValidating())
            {
                N_Debit = _FenetreVente.ValeurNDebit;

                // Subtraction binds tighter than &, so the mask is (2 << 13) - 1 = 16383, keeping
                // the 14 low bits.
                long ndebitMAx = (_MaxNDebit) & (2 << 13) - 1;
                long debit = (N_Debit) & (2 << 13) - 1;

                long iNDebit = _MaxNDebit >> 14;
                long debit2 = N_Debit >> 14;

                if ((debit2) < (iNDebit) || ndebitMAx != debit)
                {
                    _Demande(N_Debit, _FenetreVente.ControlNDebit);
                    _ControlNouveauDebit = false;
                }
                else if ((debit2) > (iNDebit))
                {
                    InitNewDebit();
                }
                else
                {
                    _ControlNouveauDebit = true;
                    // Each sale works on its own clone of ParamVente.OptionVente rather than on
                    // the shared options.
                    InfoVente.OptionsVente = ((ICloneable)ParamVente.OptionVente).Clone() as ParamVente;
                    // With AutoCaissier the cashier comes from the options; an empty or null
                    // No_Caissier only logs an error and the phase does not change.
                    if (InfoVente.OptionsVente.AutoCaissier)
                    {
                        if (InfoVente.OptionsVente.No_Caissier == "" || InfoVente.OptionsVente.No_Caissier == null)
                        {
                            RensarenLogs.logs.AddError(new UEG_Exception(33554612));
                        }
                        else
                        {
                            DebutDeLaVente(InfoVente.OptionsVente.No_Caissier);
                        }
                    }
                    else
                    {
                        // Otherwise the cashier must be typed: the field is cleared, enabled and
                        // focused, and the phase becomes CodeCassier.
                        _FenetreVente.ControlCaissier.Enabled = true;
                        _FenetreVente.ValeurCaissier = "";
                        _PhaseDeVente = PhaseDeVente.CodeCassier;
                        _FenetreVente.ChangementDePhase(_PhaseDeVente);
                        _FenetreVente.ControlCaissier.Focus();
                        if (InfoVente.OptionsVente.AutoVendeur)
                        {
                            _FenetreVente.ControlCaissier.FixeValeur("", _VendeurName.ToLower());
                            _PullsRecherche = true;
                        }
                    }
                }
            }
            else
            {
                // An invalid number is looked up as debit 0, so if nothing is stored under 0,
                // _Demande falls back to starting a sale.
                _ControlNouveauDebit = false;
                N_Debit = 0;
                _Demande(N_Debit, _FenetreVente.ControlNDebit);
            }


            System.Windows.Forms.SendKeys.Flush();
        }

        /// <summary>
        /// Fetches the stored lines of debit Demande (range Demande to Demande, stamps up to
        /// Base.GetMaxStamp()) in TraitmentProc and hands the link on through ContextReturnData. If
        /// no rows come back, a sale starts exactly as in the exact-match branch of
        /// ControlNDebit_PressTabKey. Otherwise the first record is resumed by _RepriseDebit.
        /// </summary>
        void _Demande(long Demande, Control Control)
        {
            Traitment traitment = new Traitment();
            TLigVte ligvte = null;
            traitment.TraitmentProc += delegate(Traitment sender, ProgressStats e)
            {
                VReportLink<TLigVte> link = new VReportLink<TLigVte>(((SData)_FenetreVente.DataReport).Link, true);
                ligvte = link.Report;
                BaseSql.Execute(link, null, Demande, Demande, null, Base.GetMaxStamp());
                sender.ContextReturnData = link;
            };
            traitment.TraitmentComplete += delegate(Traitment sender, Exception Error, ref bool ExceptionHandled)
            {
                VReportLink<TLigVte> link = sender.ContextReturnData as VReportLink<TLigVte>;
                if (link.Count == 0)
                {

                    InfoVente.OptionsVente = ((ICloneable)ParamVente.OptionVente).Clone() as ParamVente;
                    if (InfoVente.OptionsVente.AutoCaissier)
                    {
                        if (InfoVente.OptionsVente.No_Caissier == "" || InfoVente.OptionsVente.No_Caissier == null)
                        {
                            RensarenLogs.logs.AddError(new UEG_Exception(33554612));
                        }
                        else
                        {
                            DebutDeLaVente(InfoVente.OptionsVente.No_Caissier);
                        }
                    }
                    else
                    {
                        _FenetreVente.ControlCaissier.Enabled = true;
                        _FenetreVente.ValeurCaissier = "";
                        _PhaseDeVente = PhaseDeVente.CodeCassier;
                        _FenetreVente.ChangementDePhase(_PhaseDeVente);
                        _FenetreVente.ControlCaissier.Focus();
                        if (InfoVente.OptionsVente.AutoVendeur)
                        {
                            _FenetreVente.ControlCaissier.FixeValeur("", _VendeurName.ToLower());
                            _PullsRecherche = true;
                        }
                    }
                    link.Clear();
                }
                else
                {
                    // First positions the link so that link.Report is the found debit.
                    link.First();
                    _RepriseDebit(link.Report);
                }
                // The link is closed and disposed on both paths, after its record has been handed
                // on.
                link.Close();
                link.Dispose();
            };

            traitment.BeginExecute(_FenetreVente.GetForm());
        }

        /// <summary>
        /// Derives the next debit from the upper part of the highest stored N_Debit. For example,
        /// max 81923 (5 &lt;&lt; 14 | 3) gives N_Debit 6, shown as "000000006". With no stored
        /// debit (max 0), NumeroCaisse.Value is used instead. The sale then waits for the cashier
        /// code.
        /// </summary>
        public void InitNewDebit()
        {
            _ControlNouveauDebit = false;
            Traitment traitment = new Traitment();
            long max = 0;
            traitment.TraitmentProc += delegate(Traitment sender, ProgressStats e)
            {
                max = VReportLink<TCaisse>.ExecuteScalar<long>(new VReportLink<TLigVte>(((SData)_FenetreVente.DataReport).Link, true), "Max", null, null, "N_Debit");
            };
            traitment.TraitmentComplete += delegate(Traitment sender, Exception Error, ref bool ExceptionHandled)
            {
                if (max > 0)
                    InfoVente.N_Debit = (max >> 14) + 1;
                else
                    InfoVente.N_Debit = InfoVente.NumeroCaisse.Value;

                _FenetreVente.ControlNDebit.FixeValeur(new object[] { InfoVente.N_Debit }, InfoVente.N_Debit.ToString().PadLeft(9, '0'));
                _FenetreVente.ControlCaissier.Enabled = true;
                _FenetreVente.ValeurCaissier = "";
                _PhaseDeVente = PhaseDeVente.CodeCassier;
                _FenetreVente.ChangementDePhase(_PhaseDeVente);
                _FenetreVente.ControlCaissier.Focus();
            };
            traitment.BeginExecute(_FenetreVente.GetForm());
        }


        /// <summary>
        /// Stores the cashier number, fetches the matching LVendeur, then either reports the
        /// failure or opens the sale. On failure the keyboard error points at Code_Vendeur, and
        /// closing the message reapplies the current phase to the window. On success the debit and
        /// cashier fields lock, search and ticket unlock, and both grids take input in the Vente
        /// phase.
        /// </summary>
        public void DebutDeLaVente(string No_Caissier)
        {
            System.Windows.Forms.SendKeys.Flush();
            InfoVente.No_Caissier = No_Caissier;
            LVendeur Vendeur = null;
            Traitment traitment = new Traitment();
            traitment.TraitmentProc += delegate(Traitment sender, ProgressStats e)
            {
                Vendeur = ObjFoncPart.Instance.GetVendeur(No_Caissier);
            };
            traitment.TraitmentComplete += delegate(Traitment sender, Exception Error, ref bool ExceptionHandled)
            {
                // RienATrouver set means no vendor matched No_Caissier.
                if (Vendeur.RienATrouver != null)
                {
                    RensarenLogs.logs.AddError(Vendeur.RienATrouver,
                        InfoVente.MessageLog.Choose(null, null)
                        .AddErrorClavier(VentesTable.Code_Vendeur))
                        .OnClose = delegate(object sen, EventArgs ev)
                        { _FenetreVente.ChangementDePhase(_PhaseDeVente); };
                }
                else
                {
                    // Init runs before ValeurNDebit is read, so the field shows N_Debit as it
                    // stands after Init.
                    InfoVente.Init(Vendeur);
                    _FenetreVente.ValeurNDebit = InfoVente.N_Debit;
                    InfoVente.Vendeur = Vendeur;
                    _FenetreVente.RechercheParListeDebit.Enabled = false;
                    _FenetreVente.ControlRecherche.Enabled = true;
                    _FenetreVente.ControlTicket.Enabled = true;
                    _FenetreVente.ControlNDebit.Enabled = false;
                    _FenetreVente.ControlCaissier.Enabled = false;
                    _FenetreVente.ValeurRecherche = "";
                    _PhaseDeVente = PhaseDeVente.Vente;
                    _FenetreVente.ControlRecherche.Focus();
                    _FenetreVente.ChangementDePhase(_PhaseDeVente);
                    _FenetreVente.ListDetvte.SaisieBox = true;
                    _FenetreVente.ListReglement.SaisieBox = true;
                    // Totals are recomputed last, once the sale state and grids are set.
                    _ReCalculTotalDetvte();
                }
            };
            traitment.BeginExecute(_FenetreVente.GetForm());
        }

        #endregion
        #region _RepriseDebit
        /// <summary>
        /// Reopens a stored debit: its lines set the stock left, and it becomes _DebitEncours. The
        /// debit field shows only the upper part of its N_Debit (N_Debit &gt;&gt; 14). Cashier and
        /// vendor come from the stored record rather than the options, and the window moves
        /// straight to the Vente phase.
        /// </summary>
        private void _RepriseDebit(TLigVte LigVte)
        {
            // The stock left is counted before the lines are shown, which read it
            _Action(LigVte.DetVtes);
            _DebitEncours = LigVte;
            _FenetreVente.ValeurNDebit = Convert.ToInt64(LigVte.N_Debit) >> 14;
            InfoVente.No_Caissier = LigVte.No_Vendeur;
            InfoVente.Vendeur = LigVte.Vendeur;
            _FenetreVente.ControlRecherche.Enabled = true;
            _FenetreVente.ControlTicket.Enabled = true;
            _FenetreVente.ControlCaissier.Enabled = false;
            _FenetreVente.ControlNDebit.Enabled = false;
            _FenetreVente.RechercheParListeDebit.Enabled = false;
            _FenetreVente.ValeurRecherche = "";
            _FenetreVente.ControlRecherche.Focus();
            _PhaseDeVente = PhaseDeVente.Vente;
            _FenetreVente.ListDetvte.SaisieBox = true;
            _FenetreVente.ListReglement.SaisieBox = true;
            _FenetreVente.ChangementDePhase(_PhaseDeVente);
            _ReCalculTotalDetvte();
        }
        #endregion
        #region Popup
        /// <summary>
        /// Deleting a payment needs a valid selection during the Vente phase; removing the customer
        /// needs InfoVente.Carte in that phase.
        /// </summary>
        private void MBrowse_PopupListReglement(object sender, EventArgs e)
        {
            if (_FenetreVente.ListReglement.SelectValide() && _PhaseDeVente == PhaseDeVente.Vente)
            {
                _SuppListReglement.Enabled = true;
            }
            else
            {
                _SuppListReglement.Enabled = false;
            }
            if (InfoVente.Carte != null && _PhaseDeVente == PhaseDeVente.Vente)
            {
                _SuppClient2.Enabled = true;
            }
            else
            {
                _SuppClient2.Enabled = false;
            }
        }

        /// <summary>
        /// Same rules as the payment menu, plus two items that follow the selected line whatever
        /// the phase. Card options need a line carrying DonneeCarteInterne, and the defect entry
        /// needs a line marked Defectueux.
        /// </summary>
        private void MBrowse_PopupListDetvte(object sender, EventArgs e)
        {
            if (_FenetreVente.ListDetvte.SelectValide() && _PhaseDeVente == PhaseDeVente.Vente)
            {
                _SuppListDetvte.Enabled = true;
            }
            else
            {
                _SuppListDetvte.Enabled = false;
            }

            if (InfoVente.Carte != null && _PhaseDeVente == PhaseDeVente.Vente)
            {
                _SuppClient1.Enabled = true;
            }
            else
            {
                _SuppClient1.Enabled = false;
            }

            if (_FenetreVente.ListDetvte.SelectValide())
            {
                TDetVte detvte = (((TDetVte)_FenetreVente.ListDetvte.GetChampDeReference(_FenetreVente.ListDetvte.Selected)));
                _ModificationOptionCarte.Enabled = (detvte.DonneeCarteInterne != null);
                _ModificationDefectueux.Enabled = (detvte.Defectueux);
            }
            else
            {
                _ModificationOptionCarte.Enabled = false;
                _ModificationDefectueux.Enabled = false;
            }
        }
        #endregion

        #region _ReCalculTotalDetvte
        /// <summary>
        /// Rebuilds the line totals from zero each call. Every line adds its quantity, PVT, PVHS,
        /// PVTTC_Theo (slot 10) and its PVT converted with SDMonnaie (slot 11, adding 0 when no
        /// conversion is set). The refund payment lines are then aligned with _CalCulDetaxe, and
        /// the payment grid is regenerated.
        /// </summary>
        private void _ReCalculTotalDetvte()
        {
            // Runs before the sums, so whatever ValidePromo changes on the lines is counted.
            if (_Promo != null)
                _Promo.ValidePromo();
            // Slots 10 and 11 are the same fixed positions AfficheDetail writes for each row.
            _FenetreVente.ListDetvte.donneeTotal.data[_FenetreVente.Qte.Index].Int64 = 0;
            _FenetreVente.ListDetvte.donneeTotal.data[_FenetreVente.PVT.Index].Decimal = 0;
            _FenetreVente.ListDetvte.donneeTotal.data[_FenetreVente.PVTHS.Index].Decimal = 0;
            _FenetreVente.ListDetvte.donneeTotal.data[10].Decimal = 0;
            _FenetreVente.ListDetvte.donneeTotal.data[11].Decimal = 0;
            TotalDetVte = 0;
            {
                foreach (TDetVte DetVte in _FenetreVente.ListDetvte.ClassWrites)
                {
                    TotalDetVte += DetVte.PVT;
                    _FenetreVente.ListDetvte.donneeTotal.data[_FenetreVente.Qte.Index].Int64 += DetVte.QT_Vte;
                    _FenetreVente.ListDetvte.donneeTotal.data[_FenetreVente.PVT.Index].Decimal += DetVte.PVT;
                    _FenetreVente.ListDetvte.donneeTotal.data[_FenetreVente.PVTHS.Index].Decimal += DetVte.PVHS;
                    _FenetreVente.ListDetvte.donneeTotal.data[10].Decimal += DetVte.PVTTC_Theo;
                    decimal cPV = 0;
                    if (InfoVente.SDMonnaie != null)
                    {
                        cPV = InfoVente.SDMonnaie.ToConvert(DetVte.PVT, InfoVente.Monnaie, Parametre.CurrentUser.Params.Comportement.TailleDecimal);
                    }
                    _FenetreVente.ListDetvte.donneeTotal.data[11].Decimal += cPV;
                }
            }

            _FenetreVente.TotalDebit = StringTotal();
            _CalCulCarte();


            // The Saisie refund line must carry the refund amount, and the TauxDeCorrectionTVA
            // line must carry its negative, for example 12.50 and -12.50. With DetaxeFlottant the
            // amount is reset only while it is still 0, so a keyed amount stays. The grid row is
            // found by the ModRegs index, which relies on the grid listing ModRegs in the same
            // order.
            TModReg modReg = _DebitEncours.ModRegs.RechercherReg(ComportementReglement.Detaxe, ComportementReglement.Saisie);
            if (modReg != null)
            {
                decimal Detaxe = _CalCulDetaxe();
                if (modReg.Rg != Detaxe && ((!ParamVente.OptionVente.DetaxeFlottant) || modReg.Rg == 0))
                {
                    int i = _DebitEncours.ModRegs.IndexOf(modReg);
                    _FenetreVente.ListReglement.Items[i].data[_FenetreVente.Montant.Index].Decimal = Detaxe;
                    modReg.Rg = Detaxe;
                    _FenetreVente.ListReglement.Invalidate();
                    // Payment totals are redone at once because a refund amount just changed.
                    _ReCalculTotalReg(true);
                }
                // The line leaves quarantine whether or not its amount changed.
                modReg.Quarantaine = TypeQuarantaine.DeQuarantaine;
            }


            modReg = _DebitEncours.ModRegs.RechercherReg(ComportementReglement.Detaxe, ComportementReglement.TauxDeCorrectionTVA);
            if (modReg != null)
            {
                decimal Detaxe = -_CalCulDetaxe();
                if (modReg.Rg != Detaxe && ((!ParamVente.OptionVente.DetaxeFlottant) || modReg.Rg == 0))
                {
                    int i = _DebitEncours.ModRegs.IndexOf(modReg);
                    _FenetreVente.ListReglement.Items[i].data[_FenetreVente.Montant.Index].Decimal = Detaxe;
                    modReg.Rg = Detaxe;
                    _FenetreVente.ListReglement.Invalidate();
                    _ReCalculTotalReg(true);
                }
                modReg.Quarantaine = TypeQuarantaine.DeQuarantaine;
            }


            // The payment grid is regenerated without taking focus.
            _FenetreVente.ListReglement.ActiveFocus = false;
            _FenetreVente.ListReglement.GeneListeNonThread();
            InformationHtml();
        }

        #endregion
        #region ListDetvte_CanEditLine
        /// <summary>
        /// Lines built from a card (DonneeCarteInterne set) cannot be edited.
        /// </summary>
        private void ListDetvte_CanEditLine(object sender, EventArgsEdit e)
        {
            BrowseClassWrites liste = _FenetreVente.ListDetvte;

            if (liste.SelectValide())
            {
                TDetVte DetVte = liste.GetChampDeReference(e.Ligne) as TDetVte;
                if (DetVte.DonneeCarteInterne != null)
                {
                    e.Valide = false;
                }
            }
        }
        #endregion
        #region ListDetvte_SelectEdit
        /// <summary>
        /// Opening the discount cell, with promotions on and an automatic discount on the line,
        /// prefills the overall rate 1 - |(RemiseAuto + PVT) / |PV × QT_Vte||. Example: PV 20,
        /// quantity 2, PVT 30 and RemiseAuto 2 give 1 - 32/40 = 0.2. A zero gross amount shows 0
        /// instead of dividing by zero.
        /// </summary>
        private void ListDetvte_SelectEdit(object sender, EventArgsEdit e)
        {
            BrowseClassWrites liste = _FenetreVente.ListDetvte;
            BColumnHeader col = liste.Columns[e.Colonne];
            if (col == _FenetreVente.RemSolde && ParamVente.OptionVente.Promotion)
            {
                TDetVte DetVte = liste.GetChampDeReference(e.Ligne) as TDetVte;
                if (DetVte.RemiseAuto != 0)
                {
                    if (DetVte.PV * DetVte.QT_Vte != 0)
                        e.ControlSaisie.Donnee = 1 - Math.Abs(((DetVte.RemiseAuto + DetVte.PVT) / Math.Abs(DetVte.PV * DetVte.QT_Vte)));
                    else
                        e.ControlSaisie.Donnee = 0;
                }
            }
        }
        #endregion
        #region ListDetvte_ValideEdit
        /// <summary>
        /// The vendor column replaces the line's vendor. Quantity, discount, unit price, total,
        /// status and defect edits are validated first, and a failed validation refuses the edit.
        /// Numeric input, or any input for status and defect, updates the line, and AfficheDetail
        /// redraws it.
        /// </summary>
        private void ListDetvte_ValideEdit(object sender, EventArgsEdit e)
        {
            BrowseClassWrites liste = _FenetreVente.ListDetvte;

            BColumnHeader col = liste.Columns[e.Colonne];
            if (col == this._FenetreVente.Vendeur)
            {
                TDetVte DetVte = liste.GetChampDeReference(e.Ligne) as TDetVte;
                LVendeur pVendeur = LVendeur.CreateOnSaisie((object[])liste.ControlSaisies[col.TypeSaisie].Donnee);
                DetVte.SetVendeur(pVendeur);
            }
            else if (col == _FenetreVente.Qte || col == _FenetreVente.RemSolde || col == _FenetreVente.PVU || col == _FenetreVente.PVT || col == _FenetreVente.Statut || col == _FenetreVente.Defectueux)
            {


                if (liste.ControlSaisies[col.TypeSaisie].OnValidating())
                {
                    object TextSaisie = liste.ControlSaisies[col.TypeSaisie].Donnee;
                    if (TemplateObjet.API.FormatString.IsNumeric(TextSaisie.ToString()) || col == _FenetreVente.Statut || col == _FenetreVente.Defectueux)
                    {
                        TDetVte DetVte = liste.GetChampDeReference(e.Ligne) as TDetVte;
                        // Read before any change, so a new unit price keeps the line's current
                        // discount rate.
                        decimal P100Solde = DetVte.P100Solde;
                        #region Modification _Quantite
                        if (col == _FenetreVente.Qte)
                        {
                            int valeur = Convert.ToInt32(TextSaisie);
                            CSTRights rightDebut = CSTRights.MODIF_QUANTITE_VENTE;
                            CSTRights rightFin = CSTRights.MODIF_QUANTITE_VENTE;
                            int Ecran = 0;

                            // Stock defaults to 1, skipping the no-stock check when the article is
                            // unread, the line is NonMisAJour, or _DicStock has no entry.
                            // Otherwise the line's own quantity is added to the stock left. With 0
                            // left and 2 on the line, stock is 2 and no check applies; with 0 left
                            // and 0 on the line, asking for 1 needs the no-stock rights.
                            int Stock = 1;
                            if (DetVte.Article.ReadOk() && DetVte.MAJ != OpMaj.NonMisAJour && _DicStock.ContainsKey(DetVte.Article.No_Interne))
                            {
                                Stock = _DicStock[DetVte.Article.No_Interne] + DetVte.QT_Vte;
                            }
                            if (Stock <= 0 && valeur > 0)
                            {
                                rightDebut = CSTRights.Autorisation_VteSansStock;
                                rightFin = CSTRights.Question_VteSansStock;
                                Ecran = 150995038;
                            }
                            // Autorisation receives _ModifQte and _CancelQte with (DetVte, valeur,
                            // e.Ligne), the order both unpack. A false return shows the Ecran
                            // message at the search field.
                            if (Ecran != 0)
                            {
                                MsgLogin msgL = new MsgLogin();
                                msgL.Caisse = InfoVente.Caisse;
                                msgL.CodeMagasin = InfoVente.Code_Magasin;
                                msgL.Date = InfoVente.Date_Vte;
                                msgL.Nofication = true;
                                if (!VBVerrou.Autorisation(rightDebut, rightFin, _FenetreVente.GetForm(), msgL, _ModifQte, _CancelQte, DetVte, valeur, e.Ligne))
                                {
                                    new VCtrlHotSpot(_FenetreVente.ControlRecherche, Ecran);
                                }
                            }
                            else
                            {
                                _ModifQte(DetVte, valeur, e.Ligne);
                            }

                            // The quantity path ends here; redrawing is left to _ModifQte and
                            // _CancelQte, which both call AfficheDetail.
                            return;
                        }
                        #endregion
                        if (col == _FenetreVente.RemSolde)
                        {
                            #region Modification remise sur Solde
                            // The rate is a fraction. With BP100Solde and a cap of 30, an entered
                            // 0.45 (45 > 30) clamps to 0.30. A zero rate sets PVS back to PV;
                            // otherwise PVS is PV × (1 - rate), rounded by ArrondiSolde to
                            // TailleDecimal places.
                            P100Solde = Convert.ToDecimal(TextSaisie);
                            if (ParamVente.OptionVente.BP100Solde)
                            {
                                if (P100Solde * 100 > ParamVente.OptionVente.P100Solde)
                                {
                                    P100Solde = (decimal)ParamVente.OptionVente.P100Solde / 100;
                                }
                            }
                            if (P100Solde != 0)
                                DetVte.PVS = InfoVente.OptionsVente.ArrondiSolde.Round(DetVte.PV * (1 - P100Solde), Parametre.CurrentUser.Params.Comportement.TailleDecimal);
                            else
                                DetVte.PVS = DetVte.PV;
                            #endregion
                        }
                        else if (col == _FenetreVente.PVU)
                        {
                            #region Modification du PV
                            // The sign is dropped. A changed price needs _AutoriseModifPVU; a
                            // refusal puts the old PV back in the editor.
                            decimal PV = Math.Abs(Convert.ToDecimal(TextSaisie));
                            if (PV != DetVte.PV)
                            {
                                if (_AutoriseModifPVU(DetVte, PV))
                                {
                                    DetVte.PV = PV;
                                }
                                else
                                {
                                    liste.ControlSaisies[col.TypeSaisie].Donnee = DetVte.PV;
                                }
                                liste.Invalidate();
                            }
                            // The rate read before the change is reapplied to the new price.
                            if (P100Solde != 0)
                                DetVte.PVS = InfoVente.OptionsVente.ArrondiSolde.Round(DetVte.PV * (1 - P100Solde), Parametre.CurrentUser.Params.Comportement.TailleDecimal);
                            else
                                DetVte.PVS = DetVte.PV;
                            #endregion
                        }
                        else if (col == _FenetreVente.PVT)
                        {
                            #region PVT .
                            // A total above the gross amount needs a higher unit price: |PVT /
                            // QT_Vte|, or |PVT| at quantity 0, goes through _AutoriseModifPVU. A
                            // refusal resets PVT to PV × QT_Vte. Totals not above the gross are
                            // stored as typed.
                            decimal PVT = Convert.ToDecimal(TextSaisie);
                            if (Math.Abs(PVT) > Math.Abs(DetVte.PV * DetVte.QT_Vte))
                            {
                                decimal PV = 0;
                                if (DetVte.QT_Vte != 0)
                                    PV = Math.Abs(PVT / DetVte.QT_Vte);
                                else
                                    PV = Math.Abs(PVT);

                                if (_AutoriseModifPVU(DetVte, PV))
                                {
                                    DetVte.PV = PV;
                                }
                                else
                                {
                                    PVT = DetVte.PV * DetVte.QT_Vte;
                                    liste.ControlSaisies[col.TypeSaisie].Donnee = PVT;
                                }
                            }
                            DetVte.PVT = PVT;
                            // With promotions, the automatic discount is added onto the typed
                            // total.
                            if (ParamVente.OptionVente.Promotion)
                                DetVte.PVT += DetVte.RemiseAuto;

                            // Above the cap, PVT becomes the capped price, rounded to whole
                            // hundredths. Example: PV 9.99, quantity 1 and cap 30 give 699.3,
                            // which rounds to 699, so PVT is 6.99.
                            if (ParamVente.OptionVente.BP100Solde)
                            {
                                if (DetVte.P100Solde * 100 > ParamVente.OptionVente.P100Solde)
                                {
                                    DetVte.PVT = (Math.Round(DetVte.PV * DetVte.QT_Vte * (100 - ParamVente.OptionVente.P100Solde))) / 100;
                                }
                            }
                            #endregion
                        }
                        else if (col == _FenetreVente.Statut)
                        {
                            // Status and defect editors return an object array whose first item is
                            // the chosen value.
                            DetVte.Statut = (StatutVte)((object[])TextSaisie)[0];
                        }
                        else if (col == _FenetreVente.Defectueux)
                        {
                            DetVte.Defectueux = (CarteDefaut)((object[])TextSaisie)[0] == CarteDefaut.Oui;
                            // A line newly marked defective with no message opens the defect
                            // message prompt.
                            if (DetVte.Defectueux && DetVte.MessageDefectueux == "")
                                GestionVente.MessageDefectueux.Appel(DetVte, _FenetreVente.GetForm());
                        }
                        AfficheDetail(liste, DetVte, e.Ligne, col);
                    }
                    else if (TextSaisie.ToString().ToUpper() == Abandon)
                    {
                        (liste.ControlSaisies[col.TypeSaisie] as iDefaut).Defaut();
                        // Input equal to Abandon after ToUpper resets the editor to its default,
                        // deletes the line, and refuses the edit.
                        SuppressionDetVte();
                        e.Valide = false;
                    }
                }
                else
                {
                    e.Valide = false;
                }
            }
        }

        /// <summary>
        /// Passed to VBVerrou.Autorisation beside _ModifQte. It redraws the row from the line
        /// without setting the new quantity, then passes the same parameters to _CancelVente.
        /// </summary>
        private void _CancelQte(params object[] param)
        {
            TDetVte DetVte = (TDetVte)param[0];
            int valeur = (int)param[1];
            int Ligne = (int)param[2];
            AfficheDetail(_FenetreVente.ListDetvte, DetVte, Ligne, _FenetreVente.Qte);
            _CancelVente(param);
        }

        /// <summary>
        /// Copies the line's values into its grid row, then reruns all totals. Slots 8 and 9 hold
        /// status and defect as one-item arrays. Status shows only while the gross |QT_Vte × PV|
        /// exceeds |PVT| (for example 3 × 10 against 25), and an undefined status on such a line
        /// becomes RemisePs. The edited cell is copied back into the editor, and a Tab on the last
        /// row's PVT or Defectueux cell leaves the grid for the search field.
        /// </summary>
        private void AfficheDetail(BrowseClassWrites liste, TDetVte DetVte, int Ligne, BColumnHeader colonne)
        {
            liste.Items[Ligne].data[_FenetreVente.Qte.Index].donnee = DetVte.QT_Vte;
            liste.Items[Ligne].data[_FenetreVente.RemSolde.Index].donnee = DetVte.P100Solde;
            liste.Items[Ligne].data[_FenetreVente.PVU.Index].donnee = DetVte.PV;
            liste.Items[Ligne].data[_FenetreVente.PVT.Index].donnee = DetVte.PVT;
            liste.Items[Ligne].data[_FenetreVente.PVTHS.Index].donnee = DetVte.PVHS;

            decimal cPV = 0;
            if (InfoVente.SDMonnaie != null)
            {
                cPV = InfoVente.SDMonnaie.ToConvert(DetVte.PVT, InfoVente.Monnaie, Parametre.CurrentUser.Params.Comportement.TailleDecimal);
            }
            liste.Items[Ligne].data[10].donnee = DetVte.PVTTC_Theo;
            liste.Items[Ligne].data[11].donnee = cPV;

            if (Math.Abs(DetVte.QT_Vte * DetVte.PV) > Math.Abs(DetVte.PVT))
            {
                if (DetVte.Statut == StatutVte.NonDefini) DetVte.Statut = StatutVte.RemisePs;
                liste.Items[Ligne].data[8].donnee = new object[] { DetVte.Statut };
            }
            else
            {
                liste.Items[Ligne].data[8].donnee = new object[] { StatutVte.NonDefini };
            }
            if (DetVte.Defectueux)
            {
                liste.Items[Ligne].data[9].donnee = new object[] { CarteDefaut.Oui };
            }
            else
            {
                liste.Items[Ligne].data[9].donnee = new object[] { CarteDefaut.Non };
            }

            liste.ControlSaisies[colonne.TypeSaisie].Donnee = liste.Items[Ligne].data[colonne.Index].donnee;
            _ModifDetail = true;
            _ReCalculTotalDetvte();
            _AddTotal();
            if (Ligne == liste.Items.Count - 1 && liste.TabPress && (colonne == _FenetreVente.PVT || colonne == _FenetreVente.Defectueux))
            {
                _FocusGeneDetail = true;
                liste.AutoFocus = false;
                liste.ActiveFocus = false;
                liste.GeneListeNonThread();
                if(!_FenetreVente.ControlRecherche.Focused)
                    _AddAfficheur(DetVte);
                _FenetreVente.ControlRecherche.Focus();
            }
        }
        /// <summary>
        /// Applies an accepted quantity. The value is read back from the line, so what follows uses
        /// the stored quantity rather than the typed one. For a line of the current debit, the
        /// stock left is recounted and column 7 of every row is refreshed before the row is
        /// redrawn.
        /// </summary>
        private void _ModifQte(params object[] param)
        {
            TDetVte DetVte = (TDetVte)param[0];
            int valeur = (int)param[1];
            int Ligne = (int)param[2];
            DetVte.QT_Vte = valeur;
            valeur = DetVte.QT_Vte;
            if (_DebitEncours.DetVtes.IndexOf(DetVte) >= 0)
            {
                _Action(_DebitEncours.DetVtes);
                foreach (BListViewItem item in this._FenetreVente.ListDetvte.Items)
                {
                    TDetVte detvteEnCours = item.data[this._FenetreVente.ListDetvte.Columns.Count].donnee as TDetVte;
                    if (detvteEnCours == null)
                        continue;
                    // Remaining stock for each shown line is the stock left recorded in _DicStock.
                    // The grid keeps its line object in the slot just past the last column.
                    item.data[7].donnee = StockRestant(detvteEnCours);
                }
                this._FenetreVente.ListDetvte.Invalidate();
            }
            AfficheDetail(_FenetreVente.ListDetvte, DetVte, Ligne, _FenetreVente.Qte);
        }
        #endregion
        #region _ReCalculTotalReg
        /// <summary>
        /// Shorthand that always refreshes the total text.
        /// </summary>
        private void _ReCalculTotalReg()
        {
            _ReCalculTotalReg(true);
        }

        /// <summary>
        /// Sums Rg over every payment line. Passing false skips the total text, but _AddTotal still
        /// runs.
        /// </summary>
        private void _ReCalculTotalReg(bool Affiche)
        {
            TotalReg = 0;
            foreach (TModReg ModReg in _FenetreVente.ListReglement.ClassWrites)
            {
                TotalReg += ModReg.Rg;
            }
            if (Affiche)
                _FenetreVente.TotalDebit = StringTotal();
            _AddTotal();
        }
        #endregion
    }
    #endregion
}
