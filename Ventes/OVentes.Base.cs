using System;
using System.Collections.Generic;
using System.Windows.Forms;
using AvControl;
using ObnoTor;
using DesignProgress;
using GestionBase;
using GestionBase.Carte;
using GestionBase.ClassWrite;
using GestionVte.Lot.GestionPromo;
using DalvaFen;
using Listes;
using LienSGBDM;
using LoadResources;
using Parametre;
using ProtConcert;
using quaveZa;
using RepGestionBase.Replication;
using RepGestionSQL;
using TemplateObjet;

namespace Ventes
{
    /// <summary>
    /// Moteur de la vente en caisse : le débit en cours (_DebitEncours), sa fenêtre
    /// (IFenetreVente), les lignes et règlements qu'on y ajoute, l'écriture du débit validé.
    /// </summary>
    public partial class OVentes
    {
        #region Variables
        private IFenetreVente _FenetreVente = null;
        private InfoVente InfoVente = new InfoVente();
        private TLigVte _Debit = null;
        /// <summary>
        /// Le débit en cours ; un débit donné (repris) est affiché dans les listes de la fenêtre, avec ses totaux.
        /// </summary>
        private TLigVte _DebitEncours
        {
            get { return _Debit; }
            set
            {
                _Debit = value;
                if (value == null) return;
                AfficheDebit(value);
            }
        }

        private PhaseDeVente _Phase = PhaseDeVente.NDebit;
        /// <summary>
        /// L'étape de la saisie : un débit vide s'ouvre au numéro de la caisse quand la vente
        /// commence sans débit repris, et le débit est quitté avec la vente.
        /// </summary>
        private PhaseDeVente _PhaseDeVente
        {
            get { return _Phase; }
            set
            {
                _Phase = value;
                if (value != PhaseDeVente.Vente)
                {
                    // Le débit fini quitte la fenêtre avec la vente.
                    if (_Debit != null)
                        AfficheDebit(new TLigVte(_InfoEntete(), _OptionMaj()));
                    _Debit = null;
                }
                else if (_Debit == null)
                    _NouveauDebit();
            }
        }
        private Promo _Promo = null;
        /// <summary>Stock restant de chaque article (no_article) vendu dans le débit.</summary>
        private Dictionary<string, int> _DicStock = new Dictionary<string, int>();
        private ListeAvecBouton _Liste = null;
        private CartePrePayee _CartePrePayee = new CartePrePayee();

        private decimal TotalDetVte = 0;
        private decimal TotalReg = 0;
        /// <summary>Reste à régler : total des lignes moins les règlements.</summary>
        private decimal _TotalDebit { get { return TotalDetVte - TotalReg; } }
        private long _MaxNDebit = 0;
        private string _VendeurName = "";

        private bool _ControlNouveauDebit = false;
        private bool _Verrou = false;
        private bool _Validation = false;
        private bool _PullsRecherche = false;
        private bool _ModifDetail = false;
        private bool _FocusGeneDetail = false;
        /// <summary>Le débit ouvert est un débit existant repris en modification.</summary>
        private bool EnModif = false;

        private MenuItem _SuppListDetvte = new MenuItem(LoadPack.Translate("Supprimer la ligne"));
        private MenuItem _SuppListReglement = new MenuItem(LoadPack.Translate("Supprimer le règlement"));
        private MenuItem _SuppClient1 = new MenuItem(LoadPack.Translate("Supprimer le client"));
        private MenuItem _SuppClient2 = new MenuItem(LoadPack.Translate("Supprimer le client"));
        private MenuItem _ModificationOptionCarte = new MenuItem(LoadPack.Translate("Modifier l'option carte"));
        private MenuItem _ModificationDefectueux = new MenuItem(LoadPack.Translate("Modifier le message défectueux"));

        // Contrôle de la carte (Verif_Carte_*) : les listes remplies en tâche de fond.
        private Dictionary<string, TypeSA> listSA = null;
        private List<string> listeSFam = null;
        private LCarte Carte = null;
        private string no_magasin = "";
        #endregion

        /// <summary>
        /// Le débit peut être modifié : une vente est en cours, hors validation.
        /// </summary>
        private bool ActionModification
        {
            get { return _DebitEncours != null && _PhaseDeVente == PhaseDeVente.Vente && !_Validation; }
        }

        #region Run
        /// <summary>
        /// Ouvre la caisse No_EntVte (date, magasin, caisse) dans la fenêtre Fenetre : le moteur
        /// se branche sur ses zones et propose le débit suivant.
        /// </summary>
        public void Run(string No_EntVte, Form Owner, DateTime DateVte, int Code_Magasin, String No_Magasin, int Caisse, ListeAvecBouton Liste, IFenetreVente Fenetre)
        {
            _Liste = Liste;
            _FenetreVente = Fenetre;
            EnModif = No_EntVte != null && No_EntVte != "" && Liste != null;
            InfoVente.No_EntVte = No_EntVte ?? "";
            InfoVente.Date_Vte = DateVte.Date;
            InfoVente.Code_Magasin = Code_Magasin;
            InfoVente.No_Magasin = No_Magasin;
            InfoVente.Caisse = Caisse;
            InfoVente.OptionsVente = ((ICloneable)ParamVente.OptionVente).Clone() as ParamVente;

            _FenetreVente.ControlNDebit.Edit.PressTabKey += ControlNDebit_PressTabKey;
            _FenetreVente.ListDetvte.CanEditLine += ListDetvte_CanEditLine;
            _FenetreVente.ListDetvte.SelectEdit += ListDetvte_SelectEdit;
            _FenetreVente.ListDetvte.ValideEdit += ListDetvte_ValideEdit;
            _FenetreVente.ListReglement.ValideEdit += ListReglement_ValideEdit;
            _FenetreVente.ListDetvte.ContextMenu = new ContextMenu(new MenuItem[] { _SuppListDetvte, _SuppClient1, _ModificationOptionCarte, _ModificationDefectueux });
            _FenetreVente.ListDetvte.ContextMenu.Popup += MBrowse_PopupListDetvte;
            _FenetreVente.ListReglement.ContextMenu = new ContextMenu(new MenuItem[] { _SuppListReglement, _SuppClient2 });
            _FenetreVente.ListReglement.ContextMenu.Popup += MBrowse_PopupListReglement;
            _SuppListDetvte.Click += delegate { SuppressionDetVte(); };
            _SuppListReglement.Click += delegate { _SuppressionReglement(); };
            _FenetreVente.RechercheParListeDebit.Click += delegate { WindowsManager.Manager.Open(_FenetreVente.GetForm(), new ListeVentes(_RepriseParListe)); };

            TLigVte Choisi = EnModif ? _Liste.ChampDeReference as TLigVte : null;
            Traitment traitment = new Traitment();
            traitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                SQLDirectReader Reader = new SQLDirectReader(SGBDM.ListeConnexions);
                Reader.RawTraitement += _LectureCaisse;
                Reader.Execute(Source);
                // Les promotions des plans du magasin au jour de la vente (026 GestionPromo)
                _Promo = new Promo(InfoVente.Date_Vte, InfoVente.No_Magasin, InfoVente.ReglementRA, "");
                _Promo.Load(Source, SGBDM.ListeConnexions, CurrentUser.Params);
                // Les sortes de cartes pré-payées du magasin, que la recherche reconnaît à leur code
                SQLDirectReader LectureCartes = new SQLDirectReader(SGBDM.ListeConnexions);
                LectureCartes.RawTraitement += delegate(SQLDirectReader R) { _CartePrePayee.Lire(R.SQLConnection, InfoVente.No_Magasin); };
                LectureCartes.Execute(Source);
                if (Choisi != null)
                {
                    SQLDirectReader Lecture = new SQLDirectReader(SGBDM.ListeConnexions);
                    Lecture.RawTraitement += delegate(SQLDirectReader R)
                    {
                        TLigVte LigVte = TLigVte.CreateOnLigVte(Choisi.No_Interne, InfoVente.No_Pays, _InfoEntete(), _OptionMaj(), R);
                        LigVte.ModificationDebit = true;
                        Source.ContextReturnData = LigVte;
                    };
                    Lecture.Execute(Source);
                }
            };
            traitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error != null) return;
                if (Source.ContextReturnData is TLigVte)
                {
                    // Le débit choisi dans la liste des ventes est repris tel qu'il est écrit.
                    TLigVte LigVte = (TLigVte)Source.ContextReturnData;
                    InfoVente.N_Debit = Convert.ToInt64(LigVte.N_Debit) >> 14;
                    InfoVente.Vendeur = LigVte.Vendeur;
                    _RepriseDebit(LigVte);
                    AfficheDebit(_Debit);
                }
                else
                    InitNewDebit();
            };
            traitment.BeginExecute(_FenetreVente.GetForm());
        }

        /// <summary>
        /// Le débit choisi dans la « Liste des débits », avant la vente, est repris comme son numéro tapé.
        /// </summary>
        private void _RepriseParListe(long N_Debit)
        {
            _FenetreVente.ValeurNDebit = N_Debit;
            ControlNDebit_PressTabKey(_FenetreVente.ControlNDebit.Edit, new MelnoBex.VTextBox.EventArgTab());
        }

        /// <summary>
        /// Lit le magasin de la caisse (nom, ville, société, monnaies, pays), les règlements
        /// automatiques de la caisse et le plus haut débit déjà écrit.
        /// </summary>
        private void _LectureCaisse(SQLDirectReader Reader)
        {
            using (System.Data.IDbCommand Cmd = Reader.SQLConnection.CreateCommand())
            {
                Cmd.CommandText = "SELECT m.code_magasin, m.nom, m.ville, m.t_nomsociete, COALESCE(m.t_symbole, ''), COALESCE(CAST(m.no_monnaies AS text), ''), COALESCE(CAST(m.no_double_monnaie AS text), ''), COALESCE(CAST(m.no_pays AS text), ''), COALESCE(mo.nom, '') " +
                    "FROM magasin AS m LEFT JOIN monnaies AS mo ON(mo.no_monnaies = m.no_monnaies) WHERE m.no_magasin = CAST(@p0 AS int8)";
                AddParam(Cmd, "@p0", InfoVente.No_Magasin);
                using (System.Data.IDataReader R = Cmd.ExecuteReader())
                {
                    if (R.Read())
                    {
                        InfoVente.Code_Magasin = Convert.ToInt32(R.GetValue(0));
                        InfoVente.NomMagasin = Convert.ToString(R.GetValue(1));
                        InfoVente.VilleMagasin = Convert.ToString(R.GetValue(2));
                        InfoVente.NomSociete = Convert.ToString(R.GetValue(3));
                        InfoVente.SymboleMonetaire = R.GetString(4);
                        InfoVente.No_Monnaies = R.GetString(5);
                        InfoVente.No_Double_Monnaie = R.GetString(6);
                        InfoVente.No_Pays = R.GetString(7);
                        InfoVente.NomMonnaies = R.GetString(8);
                    }
                }
                Cmd.Parameters.Clear();
                Cmd.CommandText = "SELECT COALESCE(MAX(l.n_debit), 0) FROM ligvte AS l LEFT JOIN entvte AS e ON(e.no_entvte = l.no_entvte) WHERE e.no_magasin = CAST(@p0 AS int8) AND e.caisse = @p1";
                AddParam(Cmd, "@p0", InfoVente.No_Magasin);
                AddParam(Cmd, "@p1", InfoVente.Caisse);
                _MaxNDebit = Convert.ToInt64(Cmd.ExecuteScalar());
            }
            InfoVente.Monnaie = LMonnaies.CreateOnMonnaies(InfoVente.No_Monnaies, InfoVente.Date_Vte, Reader);
            InfoVente.ReglementRF = TReglement.CreateOnCR(ComportementReglement.Remisefidelite, InfoVente.Date_Vte, Reader);
            InfoVente.ReglementRA = TReglement.CreateOnCR(ComportementReglement.RemiseAuto, InfoVente.Date_Vte, Reader);

        }

        private static void AddParam(System.Data.IDbCommand Cmd, string Nom, object Valeur)
        {
            System.Data.IDbDataParameter P = Cmd.CreateParameter();
            P.ParameterName = Nom;
            P.Value = Valeur;
            Cmd.Parameters.Add(P);
        }
        #endregion

        #region Débit
        /// <summary>
        /// Numéro écrit du débit en cours (ligvte.n_debit) : son numéro dans la caisse sur les
        /// bits hauts, le numéro de la caisse sur les 14 bits bas.
        /// </summary>
        private string _NDebitEcrit
        {
            get { return ((InfoVente.N_Debit << 14) + InfoVente.Caisse).ToString(); }
        }

        private TLigVte.TInfoEntete _InfoEntete()
        {
            return new TLigVte.TInfoEntete(InfoVente.Date_Vte, InfoVente.No_Magasin, InfoVente.Caisse, InfoVente.Code_Magasin, SGBDM.Replicateur.CurrentUser.No_Profil);
        }

        internal static TLigVte.TOptionMaj _OptionMaj()
        {
            return new TLigVte.TOptionMaj(CurrentUser.Params.GetBool("ParamsMajVenteAuto"), CurrentUser.Params.GetBool("ParamsMajNegatif"),
                CurrentUser.Params.Comportement.RbRemise, CurrentUser.Params.Comportement.DateDActivation, CurrentUser.Params.Comportement.TailleDecimal);
        }

        /// <summary>
        /// Ouvre un débit vide au numéro de la fenêtre, pour le caissier de la vente.
        /// </summary>
        private void _NouveauDebit()
        {
            _Debit = new TLigVte(_InfoEntete(), _OptionMaj());
            _Debit.No_EntVte = InfoVente.No_EntVte;
            _Debit.N_Debit = _NDebitEcrit;
            _Debit.SetVendeur(InfoVente.Vendeur);
            _DicStock.Clear();
            if (_Promo != null) _Promo.SetDebit(_Debit);
            _FenetreVente.ListDetvte.ClassWrites = _Debit.DetVtes;
            _FenetreVente.ListReglement.ClassWrites = _Debit.ModRegs;
        }

        /// <summary>
        /// Remplit les deux listes de la fenêtre avec les lignes et les règlements du débit, puis
        /// recalcule les totaux.
        /// </summary>
        private void AfficheDebit(TLigVte LigVte)
        {
            _FenetreVente.ListDetvte.ControleLigneParLigne = _FenetreVente.ListReglement.ControleLigneParLigne = NonSupprime;
            _FenetreVente.ListDetvte.ClassWrites = LigVte.DetVtes;
            _FenetreVente.ListReglement.ClassWrites = LigVte.ModRegs;
            _FenetreVente.ListDetvte.ActiveFocus = false;
            _FenetreVente.ListDetvte.GeneListeNonThread();
            _FenetreVente.ListReglement.ActiveFocus = false;
            _FenetreVente.ListReglement.GeneListeNonThread();
            _ReCalculTotalDetvte();
            _ReCalculTotalReg();
        }

        /// <summary>
        /// Une ligne ou un règlement supprimé (en quarantaine) n'est plus montré.
        /// </summary>
        private static void NonSupprime(TClassWrites ClassWrites, TClassWrite ClassWrite, ref bool AfficherLigne)
        {
            AfficherLigne = !(ClassWrite is TDetVte && ((TDetVte)ClassWrite).Quarantaine == TypeQuarantaine.Quarantaine)
                && !(ClassWrite is TModReg && ((TModReg)ClassWrite).Quarantaine == TypeQuarantaine.Quarantaine);
        }

        /// <summary>
        /// Total du débit affiché : total des lignes et reste à régler.
        /// </summary>
        private string StringTotal()
        {
            return LoadPack.StringFormat("Total : {0:N2} {2}    Reste : {1:N2} {2}", TotalDetVte, _TotalDebit, InfoVente.SymboleMonetaire);
        }

        /// <summary>
        /// La saisie de la fenêtre est verrouillée pendant l'écriture du débit.
        /// </summary>
        private void _VerrouSaisie(bool Verrou)
        {
            _Verrou = Verrou;
            if (!Verrou) _Validation = false;
            _FenetreVente.ControlRecherche.Enabled = !Verrou && _PhaseDeVente == PhaseDeVente.Vente;
            _FenetreVente.ListDetvte.Enabled = !Verrou;
            _FenetreVente.ListReglement.Enabled = !Verrou;
        }

        /// <summary>
        /// Une demande de droit refusée : la saisie revient sur la recherche.
        /// </summary>
        private void _CancelVente(params object[] Parametre)
        {
            _VerrouSaisie(false);
            _FenetreVente.ControlRecherche.Focus();
        }

        /// <summary>
        /// Le débit comporte un bon d'achat de surplus : la caissière confirme sa remise. Vrai
        /// arrête la validation.
        /// </summary>
        private bool _MessageFc()
        {
            return MessageBox.Show(_FenetreVente.GetForm(), LoadPack.Translate("Un bon d'achat va être émis pour le surplus. Continuer ?"),
                LoadPack.Translate("Fin de débit"), MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes;
        }

        /// <summary>
        /// Un article soldé dans le débit demande son droit avant l'écriture.
        /// </summary>
        private void _ControleSoldeFT(bool SoldeFT, Traitment TraitmentFt, TLigVte LigVte)
        {
            if (SoldeFT)
            {
                RepGestionBase.Utilitaire.MessageLog.MsgLogin Msg = new RepGestionBase.Utilitaire.MessageLog.MsgLogin();
                Msg.Caisse = InfoVente.Caisse;
                Msg.CodeMagasin = InfoVente.Code_Magasin;
                Msg.Date = InfoVente.Date_Vte;
                Msg.Nofication = true;
                if (!VBVerrou.Autorisation(IOLicence.CSTRights.Autorisation_S, IOLicence.CSTRights.Question_S, _FenetreVente.GetForm(), Msg,
                    delegate(object[] P) { ((Traitment)P[0]).BeginExecute(_FenetreVente.GetForm()); }, _CancelVente, TraitmentFt))
                    new VCtrlHotSpot(_FenetreVente.ControlRecherche, 150994973);
            }
            else
                TraitmentFt.BeginExecute(_FenetreVente.GetForm());
        }

        /// <summary>
        /// Écrit le débit validé (ContextData[0]) : l'entête de caisse du jour s'il manque, puis
        /// le débit, ses lignes, ses règlements et ses bons, par la session du client.
        /// </summary>
        private void _SqlIns_RawTraitement(SQLDirectReader Reader)
        {
            TLigVte LigVte = (TLigVte)((object[])Reader.ContextData)[0];
            Instructions Ins = new Instructions();
            if (LigVte.No_EntVte == "" || LigVte.No_EntVte == "%nil%")
            {
                using (System.Data.IDbCommand Cmd = Reader.SQLConnection.CreateCommand())
                {
                    Cmd.CommandText = "SELECT CAST(no_entvte AS text) FROM entvte WHERE no_magasin = CAST(@p0 AS int8) AND caisse = @p1 AND date_vte = @p2";
                    AddParam(Cmd, "@p0", InfoVente.No_Magasin);
                    AddParam(Cmd, "@p1", InfoVente.Caisse);
                    AddParam(Cmd, "@p2", InfoVente.Date_Vte);
                    object No = Cmd.ExecuteScalar();
                    LigVte.No_EntVte = (No == null || No is DBNull) ? "" : (string)No;
                }
            }
            if (LigVte.No_EntVte == "")
            {
                Instruction InsEnt = GestionBase.Add.EntVte(InfoVente.Date_Vte, InfoVente.No_Magasin, InfoVente.Caisse, "", new List<ChampsFondCaisse>());
                InsEnt.Instructions.Add(LigVte.InstructionWrite());
                Ins.Add(InsEnt);
            }
            else
                Ins = LigVte.InstructionWrite();
            // Une ligne supprimée rend invendue la carte pré-payée qu'elle vendait (la carte de son code)
            foreach (TDetVte DetVte in LigVte.DetVtes)
                if (DetVte.MAJ == OpMaj.Suppression && DetVte.Quarantaine == TypeQuarantaine.Quarantaine)
                    using (System.Data.IDbCommand Cmd = Reader.SQLConnection.CreateCommand())
                    {
                        Cmd.CommandText = "SELECT CAST(cc.no_cp_carte AS text) FROM cp_carte AS cc JOIN code AS c ON(c.no_code = cc.no_code) WHERE c.code = @p0 AND cc.vendue";
                        AddParam(Cmd, "@p0", DetVte.Code);
                        object No = Cmd.ExecuteScalar();
                        if (No is string) Ins.Add(new InstructionUpdate("cp_carte", new Field[] { new Field("vendue", false) }, (string)No));
                    }
            RepClient.RepMessage Msg = SGBDM.SendToReplicateur(Reader, DalvaFen.Constantes.RepPriorities.RepSchedule, Ins);
            if (Msg != null && Msg.AnswerCode != RepClient.RepMessaging.RepProtocol.OK)
                throw new RepGestionBase.RepException(Msg);
            if (Msg != null && !string.IsNullOrEmpty(Msg.StrErr))
            {
                NoReturns Retours = TemplateObjet.SerializableXml<NoReturns>.LoadFromXML(Msg.StrErr);
                // Les cartes pré-payées vendues, dont la fin de la validation imprime le ticket (EditionTicketPrepaye)
                Reader.ContextReturnData = new object[] { Retours.ReturnNo_Internes("cp_carte") };
                // Un nouveau débit prend le numéro que le serveur lui a donné, que son ticket lit (TicketEpson)
                if (LigVte.No_Interne == "")
                    LigVte._I_No_LigVte = Retours.ReturnNo_Interne("ligvte");
            }
            if (InfoVente.No_EntVte == "")
                InfoVente.No_EntVte = LigVte.No_EntVte;
        }
        #endregion

        #region Lignes
        /// <summary>
        /// Ajoute au débit la ligne de l'article (critère modèle, taille) au prix du magasin, ou
        /// une ligne sans article pour un code inconnu accepté.
        /// </summary>
        private void AddArticle(string No_CritMod, string No_LibTaille, string Code, LectureCodeBarres.QueVeuxTu.TAction Action, int Qte, decimal PV, object Tag, int Stock, TypeQuarantaine Quarantaine)
        {
            if (!ActionModification) return;
            Traitment traitment = new Traitment();
            traitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                SQLDirectReader Reader = new SQLDirectReader(SGBDM.ListeConnexions);
                Reader.RawTraitement += delegate(SQLDirectReader R)
                {
                    TDetVte DetVte = new TDetVte();
                    // Un code inconnu accepté (%nil%) se vend sans article
                    LArticle Article = No_CritMod != "%nil%" ? TarificationArticle.CreateOnArticle(No_CritMod, No_LibTaille, InfoVente.No_Magasin, InfoVente.Date_Vte, R) : new LArticle();
                    DetVte.SetArticle(Article);
                    if (No_CritMod != "%nil%")
                    {
                        LCritmod Critmod = new LCritmod();
                        Critmod.Traitment = R;
                        Critmod.Read("critmod.no_critmod = CAST(@p0 AS int8)", No_CritMod);
                        DetVte.SetCritmod(Critmod);
                        DetVte.SetSousFamille(Critmod.Modele.Sous_Famille);
                    }
                    DetVte.SetTaxes(InfoVente.Date_Vte, InfoVente.No_Magasin, R);
                    decimal Prix = PV, PrixSolde = 0;
                    if (Prix == 0 && Article.ReadOk())
                    {
                        using (System.Data.IDbCommand Cmd = R.SQLConnection.CreateCommand())
                        {
                            // Le prix du magasin et, au jour de la vente, celui des plans de soldes et de promotions du magasin (0 sans)
                            Cmd.CommandText = "SELECT COALESCE(pva, 0), returnsolde(no_article, CAST(@p1 AS date), true, true, true, false, '') FROM article WHERE no_article = CAST(@p0 AS int8)";
                            AddParam(Cmd, "@p0", Article.No_Interne);
                            AddParam(Cmd, "@p1", InfoVente.Date_Vte.Date);
                            using (System.Data.IDataReader Lu = Cmd.ExecuteReader())
                                if (Lu.Read())
                                {
                                    Prix = Convert.ToDecimal(Lu[0]);
                                    PrixSolde = Convert.ToDecimal(Lu[1]);
                                }
                        }
                    }
                    DetVte.Code = Code;
                    DetVte.Heure = DateTime.Now;
                    DetVte.SetVendeur(InfoVente.Vendeur);
                    DetVte.Quarantaine = Quarantaine;
                    // Un retour (R devant le code) se vend en quantité négative.
                    DetVte.QT_Vte = (Action & LectureCodeBarres.QueVeuxTu.TAction.Retour) != 0 ? -Math.Abs(Qte) : Qte;
                    DetVte.PV = Prix;
                    // Soldé ou en promotion : le prix du plan, le prix de base restant le PV de la ligne
                    DetVte.PVS = PrixSolde != 0 && PrixSolde < Prix ? PrixSolde : Prix;
                    // Un code de carte pré-payée (027 PluginCodeCarteInterne) vend une carte de sa sorte, de la valeur de
                    // l'article de sa taille, au code lu
                    GestionVteBis.Cartepaiement.RechercheCode CarteLue = Tag as GestionVteBis.Cartepaiement.RechercheCode;
                    if (CarteLue != null && _CartePrePayee.Options.ContainsKey(CarteLue.No_CP_Param))
                    {
                        DonneeCarteInterne Carte = new DonneeCarteInterne();
                        Carte.No_CP_Param = CarteLue.No_CP_Param;
                        Carte.No_CP_Carte = "";
                        Carte.Option = _CartePrePayee.Options[CarteLue.No_CP_Param];
                        Carte.Code = CarteLue.RCode.PadLeft(13, '0');
                        Carte.Date_Vte = InfoVente.Date_Vte;
                        Carte.DateDeb = InfoVente.Date_Vte;
                        Carte.Montant = Prix;
                        DetVte.DonneeCarteInterne = Carte;
                        // La ligne garde le code de la carte : supprimée, elle retrouve la carte qu'elle vendait
                        DetVte.Code = Carte.Code;
                    }
                    R.ContextReturnData = DetVte;
                };
                Reader.Execute(Source);
                Source.ContextReturnData = Reader.ContextReturnData;
            };
            traitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error != null) return;
                TDetVte DetVte = (TDetVte)Source.ContextReturnData;
                DetVte.No_LigVte = _DebitEncours.No_Interne;
                _DebitEncours.DetVtes.Add(DetVte);
                _Action(_DebitEncours.DetVtes);
                _FenetreVente.ValeurRecherche = "";
                // La ligne ajoutée devient la ligne choisie, celle que « *N » multiplie
                _FenetreVente.ListDetvte.SelectReference = DetVte;
                AfficheDebit(_DebitEncours);
                _AddAfficheur(DetVte);
                _FenetreVente.ControlRecherche.Focus();
            };
            traitment.BeginExecute(_FenetreVente.GetForm());
        }

        /// <summary>
        /// Le stock restant de chaque article vendu, après un changement de quantité : le stock de la base, moins ce que
        /// la base n'a pas encore compté (d'une ligne écrite, sa quantité moins celle que la base a comptée, QteComptee).
        /// </summary>
        private void _Action(TDetVtes DetVtes)
        {
            Dictionary<string, int> Vendu = new Dictionary<string, int>();
            foreach (TDetVte Det in DetVtes)
            {
                if (!Det.Article.ReadOk()) continue;
                int Qte;
                Vendu.TryGetValue(Det.Article.No_Interne, out Qte);
                Vendu[Det.Article.No_Interne] = Qte + Det.QT_Vte - Det.QteComptee;
            }
            foreach (TDetVte Det in DetVtes)
                if (Det.Article.ReadOk())
                    _DicStock[Det.Article.No_Interne] = Det.Article.Stock - Vendu[Det.Article.No_Interne];
        }

        /// <summary>
        /// Le stock restant de l'article d'une ligne, celui que la colonne « Stock » de la caisse montre.
        /// </summary>
        internal int StockRestant(TDetVte DetVte)
        {
            int Reste;
            return _DicStock.TryGetValue(DetVte.Article.No_Interne, out Reste) ? Reste : DetVte.Article.Stock;
        }

        /// <summary>
        /// Supprime du débit la ligne choisie.
        /// </summary>
        private void SuppressionDetVte()
        {
            BrowseClassWrites_Supprime(_FenetreVente.ListDetvte);
        }

        private void _SuppressionReglement()
        {
            BrowseClassWrites_Supprime(_FenetreVente.ListReglement);
        }

        private void BrowseClassWrites_Supprime(Browse.BrowseClassWrites Liste)
        {
            if (!ActionModification || !Liste.SelectValide()) return;
            object Ligne = Liste.GetChampDeReference(Liste.Selected);
            if (Ligne is TDetVte)
            {
                TDetVte DetVte = (TDetVte)Ligne;
                if (DetVte.No_Interne.Length != 0)
                {
                    // Comme l'import des ventes (052) retire une ligne écrite : en quarantaine, sans quantité ni montant,
                    // sa mise à jour à défaire (maj Suppression : le stock reprend sa quantité)
                    DetVte.Quarantaine = TypeQuarantaine.Quarantaine;
                    DetVte.MAJ = OpMaj.Suppression;
                    DetVte.NoMAJ = false;
                    DetVte.QT_Vte = 0;
                    DetVte.PVT = 0;
                }
                else
                    _DebitEncours.DetVtes.Remove(DetVte);
                _Action(_DebitEncours.DetVtes);
            }
            else if (Ligne is TModReg)
                _DebitEncours.SuppressionReglement((TModReg)Ligne);
            AfficheDebit(_DebitEncours);
        }

        /// <summary>
        /// Un prix unitaire changé en saisie de ligne demande le droit de modification du PVU.
        /// </summary>
        private bool _AutoriseModifPVU(TDetVte DetVte, decimal PV)
        {
            if (LienSGBDM.SGBDM.Replicateur.CurrentRights.ContainsAll(IOLicence.CSTRights.Autorisation_ModifPVU))
                return true;
            new VCtrlHotSpot(_FenetreVente.ControlRecherche, 150994973);
            return false;
        }

        /// <summary>
        /// Libellé d'une ligne pour l'afficheur : le code et le libellé du modèle.
        /// </summary>
        private string _FormatDescriptif(TDetVte DetVte, bool Long)
        {
            string Libelle = DetVte.Critmod.ReadOk() ? DetVte.Critmod.Modele.Libelle : DetVte.Code;
            return Long ? (DetVte.Code + " " + Libelle).Trim() : Libelle;
        }
        #endregion

        #region Règlements
        /// <summary>
        /// Ajoute le règlement No_Reglement pour le reste à régler du débit.
        /// </summary>
        private void AddReglement(string No_Reglement)
        {
            if (!ActionModification) return;
            Traitment traitment = new Traitment();
            traitment.TraitmentProc += delegate(Traitment Source, ProgressStats Stats)
            {
                SQLDirectReader Reader = new SQLDirectReader(SGBDM.ListeConnexions);
                Reader.RawTraitement += delegate(SQLDirectReader R)
                {
                    R.ContextReturnData = TReglement.CreateOnReglement(No_Reglement, InfoVente.Date_Vte, R);
                };
                Reader.Execute(Source);
                Source.ContextReturnData = Reader.ContextReturnData;
            };
            traitment.TraitmentComplete += delegate(Traitment Source, Exception Error, ref bool ExceptionHandled)
            {
                if (Error != null) return;
                TModReg ModReg = new TModReg();
                ModReg.No_LigVte = _DebitEncours.No_Interne;
                ModReg.SetReglement((TReglement)Source.ContextReturnData);
                ModReg.Rg = _TotalDebit;
                if (OptionTPE.OptionTpe.Actif && (ModReg.Reglement.ComportementReglement & ComportementReglement.Type_Reglement) == ComportementReglement.CarteCredit)
                    _PaiementTpe(ModReg);
                else _AjouteReglement(ModReg);
            };
            traitment.BeginExecute(_FenetreVente.GetForm());
        }

        /// <summary>
        /// Le montant tapé dans la colonne Montant d'un règlement devient le sien : le reste à régler va au règlement suivant.
        /// </summary>
        private void ListReglement_ValideEdit(object sender, EventArgsEdit e)
        {
            ControlSaisie Saisie = _FenetreVente.ListReglement.ControlSaisies[_FenetreVente.Montant.TypeSaisie];
            string Montant = Convert.ToString(Saisie.Donnee).Trim();
            if (!TemplateObjet.API.FormatString.IsNumeric(Montant))
            {
                e.Valide = false;
                return;
            }
            TModReg ModReg = (TModReg)_FenetreVente.ListReglement.GetChampDeReference(e.Ligne);
            ModReg.Rg = Convert.ToDecimal(Montant);
            Saisie.Donnee = ModReg.Rg;
            _ReCalculTotalReg();
            InformationHtml();
        }

        private void _AjouteReglement(TModReg ModReg)
        {
            _DebitEncours.ModRegs.Add(ModReg);
            _FenetreVente.ValeurRecherche = "";
            AfficheDebit(_DebitEncours);
            _FenetreVente.ControlRecherche.Focus();
        }

        /// <summary>
        /// Une carte bancaire passe par le terminal de paiement de la caisse (OptionTPE) pour le montant du règlement :
        /// le règlement n'entre au débit, marqué passé par le terminal, que si celui-ci accepte ou autorise la transaction ;
        /// sinon (refus, abandon, erreur) la caisse montre le message du terminal et le débit reste à régler.
        /// </summary>
        private void _PaiementTpe(TModReg ModReg)
        {
            CommunicationTpe Tpe = new CommunicationTpe(OptionTPE.OptionTpe.TpePort.CreatePort(), _FenetreVente.GetForm());
            CommunicationTpe.PEventTpe Reponse = null;
            Reponse = delegate(object sender, EventArgsTPE e)
            {
                Tpe.EvReponceTPE -= Reponse;
                // La caisse reprend la main une fois fermée la fenêtre du terminal, qui la désactive
                _FenetreVente.GetForm().BeginInvoke(new MethodInvoker(delegate
                {
                    if (e.CodeTpe == StatTpe.Transaction_acceptee || e.CodeTpe == StatTpe.Transaction_autorisee)
                    {
                        ModReg.ActiveVerrouTPE();
                        _AjouteReglement(ModReg);
                        return;
                    }
                    new VCtrlHotSpot(_FenetreVente.ControlRecherche, e.MessageTpe);
                    _FenetreVente.ControlRecherche.Focus();
                }));
            };
            Tpe.EvReponceTPE += Reponse;
            Tpe.Run(ModReg.Rg, InfoVente.Caisse, OptionTPE.OptionTpe.CodeMonnaie);
        }

        /// <summary>
        /// Arrondit la détaxe à l'unité supérieure.
        /// </summary>
        private decimal _DeviceSup(decimal Valeur)
        {
            return Math.Ceiling(Valeur);
        }
        #endregion

        /// <summary>
        /// Information du débit : le total est réaffiché, le panneau de la fenêtre reçoit la page du débit,
        /// des alertes, du client et de sa carte, de ses règlements en cours.
        /// </summary>
        private void InformationHtml()
        {
            _FenetreVente.TotalDebit = StringTotal();
            HtmlFormat.MiniHtmlWriter Page = new HtmlFormat.MiniHtmlWriter();
            HtmlFormat.HTMLAlerte Alerte = new HtmlFormat.HTMLAlerte();
            HtmlFormat.HTMLClient Client = new HtmlFormat.HTMLClient();
            HtmlFormat.HTMLCarte Carte = new HtmlFormat.HTMLCarte();
            HtmlFormat.HTMLReglement Reglement = new HtmlFormat.HTMLReglement();
            Alerte.AddCSS(Page.CSS);
            Client.AddCSS(Page.CSS);
            Carte.AddCSS(Page.CSS);
            Reglement.AddCSS(Page.CSS);
            Page.Body.AddRange(new HtmlFormat.HTMLCodeDebit().Generation((InfoVente.N_Debit << 14) + InfoVente.Caisse, false));
            Page.Body.AddRange(Alerte.Generation(InfoVente.Carte, InfoVente.OComptes, InfoVente, _DebitEncours, TotalDetVte));
            if (InfoVente.Membre != null && InfoVente.Membre.ReadOk())
                Page.Body.AddRange(Client.Generation(InfoVente.Membre));
            if (InfoVente.Carte != null)
                Page.Body.AddRange(Carte.Generation(InfoVente.Carte, InfoVente, _DebitEncours));
            if (InfoVente.OComptes != null)
                Page.Body.AddRange(Reglement.Generation(InfoVente.OComptes, InfoVente));
            _FenetreVente.Information = Page.GenerationHtml();
        }
    }
}
