using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Permissions;
using RepBase = RepGestionBase;

namespace zenbeVex
{
    /// <summary>
    /// Objet de traitement d'une ligne de transfert.
    /// La maj de l'objet de traitement est réalisée sur l'en-tête de transfert contenant les lignes de transferts.
    /// </summary>
    /// <remarks>
    /// L'objet gère une liste de d'objets de traitement ManageTransfertDetail.
    /// </remarks>    
    public class ManageTransfertLigne : IEnumerable<ManageTransfertDetail>
    {
        #region Objet de données

        /// <summary>
        /// Structure de données des informations de l'objet d e'ligne de transfert 
        /// </summary>        
        public class Ligne
        {
            #region Methods
            /// <summary>
            /// Création d'un objet structure de données à partir d'un objet de la couche données existant
            /// </summary>
            /// <param name="LigTra">Lignt de la couche de données</param>
            /// <returns>Structure de données</returns>
            public static Ligne CreateLigne(GestionBase.ClassWrite.TLigTra LigTra)
            {
                return new Ligne
                {
                    No_LigTra = LigTra.No_Interne,
                    No_MagasinD = LigTra.No_MagasinD,
                    No_MagasinC = LigTra.No_MagasinC,
                    No_Critmod = LigTra.No_Critmod,
                    Code_Ligne = LigTra.Code_Ligne,
                    Maj = (DalvaFen.OpMaj)LigTra.MAJ,
                    No_EntTra = LigTra.No_EntTra,
                    Date_Tra = LigTra.Date_Tra,
                    Pm = LigTra.CritMod.Pm,
                };
            }
            /// <summary>
            /// Cré la liste des informations des lignes de toutes les tailles du transfert
            /// </summary>
            /// <param name="LigTra">Ligne de données de la couche métier </param>
            /// <returns>TStructure de données</returns>
            public static List<ManageTransfertDetail.Detail> CreateDetails(GestionBase.ClassWrite.TLigTra LigTra)
            {
                List<ManageTransfertDetail.Detail> res = new List<ManageTransfertDetail.Detail>();
                foreach (GestionBase.ClassWrite.TDetTra det in LigTra.DetTras)
                    res.Add(ManageTransfertDetail.Detail.CreateDetail(det));

                return res;
            }

            /// <summary>
            /// Structure copy d'un objet de la couche donnée
            /// </summary>
            /// <returns>Objet métier</returns>
            public GestionBase.ClassWrite.TLigTra CreatLigTra(RepGestionBase.Utilitaire.OptionTra OptionTra)
            {
                GestionBase.ClassWrite.TLigTra res = new GestionBase.ClassWrite.TLigTra();
                res.SetNoInterne(No_LigTra);
                res.No_MagasinD = No_MagasinD;
                res.No_MagasinC = No_MagasinC;
                res.No_Critmod = No_Critmod;
                res.Code_Ligne = Code_Ligne;
                res.MAJ = (int)Maj;
                res.No_EntTra = No_EntTra;
                res.Date_Tra = Date_Tra;
                // Pm is copied to PM, and OptionTra comes from the parent transfer.
                res.PM = Pm;
                res.OptionTra = OptionTra;
                res.ForceNew();

                return res;
            }
            #endregion
            #region Define Properties
            #pragma warning disable 1591

            /// <summary> Numéro interne de la ligne de transfert </summary> 
            public string No_LigTra = ""; 	
             /// <summary> Numéro du magasin du dépot</summary>
            public string No_MagasinD = ""; 	
            /// <summary> Numéro de mangasin récepteur</summary>
            public string No_MagasinC = ""; 	
            /// <summary> Numéro interne du critère modèle définissant la ligne de transfert </summary>
            public string No_Critmod = ""; 	
             /// <summary> Code de la ligne de transfert</summary>
           public string Code_Ligne = ""; 	
            /// <summary> Statut de la maj de la ligne</summary>
           public DalvaFen.OpMaj Maj = DalvaFen.OpMaj.NonMisAJour; 	 
            /// <summary> Numéro interne de l'en-tête de transfert</summary>
            public string No_EntTra = "";

            /// <summary> Date de transfert</summary>
            public DateTime Date_Tra = DateTime.MinValue; 	 	
             /// <summary> Indique si le transfert ratter la tête frde lecture du code barre</summary>
            public bool Pm = false; 	
            #pragma warning restore 1591
            #endregion
        }
        #endregion
        #region Variables
        internal readonly ManageTransfert _TransfertParent;     // Transfert parent de la ligne
        private Ligne _Ligne = null;

        private readonly Dictionary<string, ManageTransfertDetail> _Details // Collection des objets de traitement des lignes de transfert
             = new Dictionary<string, ManageTransfertDetail>();

        private bool _bMonnaiesDifferentes = false;
        /// <summary>
        /// Indique si les codes de monnaies des magasins émetteur et récepteur sont différents
        /// </summary>
        public bool bMonnaiesDifferentes { get { return _bMonnaiesDifferentes; } }

        /// <summary>
        /// Magasin de départ
        /// </summary>
        public InfosReaders.InfosMagasin MagE = InfosReaders.InfosMagasin.Empty;
        /// <summary>
        /// Magasin de destination
        /// </summary>
        public InfosReaders.InfosMagasin MagR = InfosReaders.InfosMagasin.Empty;
        #endregion
        #region Init
        private ManageTransfertLigne(ManageTransfert transfertParent)
        {
            _TransfertParent = transfertParent;
        }

        internal ManageTransfertLigne(ManageTransfert transfertParent, Ligne ligTra, List<ManageTransfertDetail.Detail> Details, InfosReaders.InfosMagasin magasinE, InfosReaders.InfosMagasin magasinR)
        {
            _TransfertParent = transfertParent;
            _Ligne = ligTra;
            MagE = magasinE;
            MagR = magasinR; 
            foreach (ManageTransfertDetail.Detail det in Details)
                _Details.Add(det.No_LibTaille, new ManageTransfertDetail(this, det));
        }

        internal ManageTransfertLigne(ManageTransfert transfertParent, InfosReaders.InfosMagasin magasinE, InfosReaders.InfosMagasin magasinR, GestionBase.ClassWrite.SCritMod critmod)
            : this(transfertParent, new Ligne(), new List<ManageTransfertDetail.Detail>(), magasinE, magasinR)
        {
            // A new line takes its shops, date and header number from the parent and its
            // criterion, and has no code yet. No_LigTra stays empty, so Exists is false.
            _Ligne.Code_Ligne = "";
            _Ligne.No_MagasinD = magasinE.NoMagasin;
            _Ligne.No_MagasinC = magasinR.NoMagasin;
            _Ligne.Date_Tra = _TransfertParent.DateTransfert;
            _Ligne.No_EntTra = _TransfertParent.NoTransfert;
            _Ligne.No_Critmod = critmod.No_Critmod;
            _Ligne.Pm = critmod.Pm;
        }

        static internal ManageTransfertLigne _RawCopyHeaderFrom(ManageTransfert transfertParent, ManageTransfertLigne ligne, InfosReaders.InfosMagasin magasinE, InfosReaders.InfosMagasin magasinR)
        {
            // The header Ligne is shared with the source line, and the copy starts with no size
            // details.
            return new ManageTransfertLigne(transfertParent, ligne._Ligne, new List<ManageTransfertDetail.Detail>(), magasinE, magasinR);
        }
        #endregion
        #region Membres generiques
        /// <summary>
        /// Transfert parent de la ligne
        /// </summary>
        public ManageTransfert TransfertParent
        {
            get { return _TransfertParent; }
        }

        /// <summary>
        /// Indique si la ligne existe au sens de la couche donnée. Une ligne qui a été modifiée par l'utilisateur est considéré non existante
        /// </summary>
        public bool Exists
        {
            // An empty internal number marks a line that was never saved.
            get { return _Ligne.No_LigTra != ""; }
        }

        /// <summary>
        /// Donne le numéro de la ligne au sens de la couche donnée
        /// </summary>
        public string NoLigneTransfert
        {
            get { return _Ligne.No_LigTra; }
        }
     
        /// <summary>
        /// Retourne le pavé affiché dans la liste pour la ligne.
        /// </summary>
        public string LibelleCodeLigne
        {
            // Unsaved lines have no code to format, so a translated placeholder is shown.
            get { if (_Ligne.No_LigTra != "") return DalvaFen.ProcedureFormatage.PCode(_TransfertParent.UserParams, _Ligne.Code_Ligne); else return LoadResources.LoadPack.Translate("n/a"); }
        }

        /// <summary>
        /// Retourne le statut de la ligne selon la couche métier
        /// </summary>
        public DalvaFen.OpMaj Statut
        {
            get { return _Ligne.Maj; }
        }

        /// <summary>
        /// Donne le numéro interne du magasin récepteur
        /// </summary>
        public string NoMagasinR { get { return _Ligne.No_MagasinC; } }
        /// <summary>
        /// Donne le numéro interne du magasin emetteur
        /// </summary>
        public string NoMagasinE { get { return _Ligne.No_MagasinD; } }
        /// <summary> Donne le numéro interne du critère modèle, critère définissant la ligne de transfert</summary>
        public string NoCritmod { get { return _Ligne.No_Critmod; } }        

        /// <summary> Indique s'il s'agit d'une modification du transfert</summary>
        public bool bIsModification { get { return Exists; } }
        /// <summary> Donne le code de la ligne de transfert</summary>
        public string CodeLigne { get { return _Ligne.Code_Ligne; } }

        public bool Pm { get { return _Ligne.Pm; } }
        #endregion
        #region Calcul Totaux
        /// <summary>
        /// Calcule la quantité totale demandée
        /// </summary>
        /// <returns>Quantité</returns>
        public int CalculTotalQuantiteEnTransfert()
        {
            int qte = 0;
            // This sums over the sizes present. An empty line gives 0.
            foreach (ManageTransfertDetail det in _Details.Values)
                qte += det.QteATransferer;

            return qte;
            
        }

        /// <summary>
        /// Calcule la quantité totale originale demandée
        /// </summary>
        /// <returns>Quantité</returns>
        public int CalculTotalQuantiteOriginaleDemandee()
        {
            int qte = 0;
            foreach (ManageTransfertDetail det in _Details.Values)
                qte += det.QteOriginaleDemandee;

            return qte;

        }

        /// <summary>
        /// Calcule la quantité totale des articles en annulation
        /// </summary>
        public int CalculTotalQuantiteEnAnnulation()
        {
            int qte = 0;
            foreach (ManageTransfertDetail det in _Details.Values)
                qte += det.QteEnAnnulation;

            return qte;
       }

        /// <summary>
        /// Calcule la quantité total qui n'a pas été prise en compte lors de la mise à jour
        /// </summary>
        public int CalculTotalQuantiteEnErreurMiseAJour()
        {
            int qte = 0;
            foreach (ManageTransfertDetail det in _Details.Values)
                qte += det.QteNonTransfereeApresMiseAJour;

            return qte;
        }

        /// <summary>
        /// A size that has no detail yet counts as zero.
        /// </summary>
        public int GetQteATransferer(GestionBase.ClassWrite.TLibTaille taille)
        {
            if (_Details.ContainsKey(taille.No_Interne))
                return _Details[taille.No_Interne].QteATransferer;
            else
                return 0;
            
        }
        #endregion
        #region Modifications des valeurs

      #region Quantité à transférer
        /// <summary>
        /// Annule la quantité demandé au transfert
        /// </summary>
        public void AnnulerQteATransferer()
        {
            // A line already read from the data layer and already updated is processed. Its
            // quantities can no longer be cancelled.
            if (Exists && Statut == DalvaFen.OpMaj.Modification)
                throw new Exception(LoadResources.LoadPack.Translate("Il n'est pas possible d'annuler des quantités d'une demande de transfert ou d'une commande interne qui ont déjà été traitées !"));
            // The parent's flag is raised only for the loop. The finally block restores the
            // previous value even if a detail throws.
            bool OldValue = TransfertParent.ModificationAvecAnnulation;
            try
            {
                TransfertParent.ModificationAvecAnnulation = true;

                foreach (ManageTransfertDetail det in _Details.Values)
                    det.ModifierQteAnnuleTransferer();
                
            }
            finally
            {
                TransfertParent.ModificationAvecAnnulation = OldValue;
            }

        }

        /// <summary>
        /// Restaure la quantité à transférer si elle avait été annulée
        /// </summary>
        public void RestaurerQteATransferer()
        {
            // The same rule as for cancelling applies: processed lines cannot be restored.
            if (Exists && Statut == DalvaFen.OpMaj.Modification)
                throw new Exception(LoadResources.LoadPack.Translate("Il n'est pas possible de restaurer des quantités d'une demande de transfert ou d'une commande interne qui ont déjà été traitées !"));
            bool OldValue = TransfertParent.ModificationAvecAnnulation;
            try
            {
                TransfertParent.ModificationAvecAnnulation = true;

                foreach (ManageTransfertDetail det in _Details.Values)
                    det.RestaurerQteATransferer();

            }
            finally
            {
                TransfertParent.ModificationAvecAnnulation = OldValue;
            }
        }

        /// <summary>
        /// Modifie la quantité à transférer pour l'article d'une ligne de transfert
        /// </summary>
        /// <param name="articleE">Données du pavé au magasin émetteur</param>
        /// <param name="articleR">Données du pavé au magasin récepteur</param>
        /// <param name="qte">Nouvelle quantité à transférer</param>
        /// <returns>Vrai si la quantité à transférer est correcte</returns>
        public bool ModifierQteATransferer(InfosArticle articleE, InfosArticle articleR, int qte)
        {
            // Absolute change: the quantity this line already holds for the size is added back
            // before the new quantity is taken off. For example, 3 left after transfer, plus 2
            // already on the line, minus a new quantity of 6 gives -1, so the change is refused.
            // Transfers of type poTraCmdProfile skip this stock check.
            if ((TransfertParent.GetQteEnStockApresTransfert(articleE) + GetQteATransferer(articleE.Taille) - qte < 0) && (_TransfertParent.TypeTransfert != DalvaFen.OpTra.poTraCmdProfile))
                return false;
            ModifierQteATransfererSansControle(articleE, articleR, qte);
            return true;
        }

        /// <summary>
        /// Modifie la quantité à transférer pour l'article d'une ligne de transfert en incrémentant ou décrémentant les quantités actuelles.
        /// </summary>
        /// <param name="articleE">Données du pavé au magasin émetteur</param>
        /// <param name="articleR">Données du pavé au magasin récepteur</param>
        /// <param name="qte">Ajout ou soustraction de la quantités à transférer</param>
        /// <returns>Vrai si la quantité à transférer est correcte</returns>
        public bool ModifierQteATransfererRelatif(InfosArticle articleE, InfosArticle articleR, int qte)
        {
            // Relative change: the quantity already on the line is already counted in the stock
            // after transfer, so only the delta is checked. A positive qte takes stock, and a
            // negative qte always passes.
            if ((TransfertParent.GetQteEnStockApresTransfert(articleE) - qte < 0) && (_TransfertParent.TypeTransfert != DalvaFen.OpTra.poTraCmdProfile))
                return false;
            ModifierQteATransfererSansControleRealtif(articleE, articleR, qte);
            return true;
        }

        /// <summary>
        /// Modifie la quantité à transférer pour l'article d'une ligne de transfert sans control de stock
        /// </summary>
        /// <param name="articleE">Données du pavé au magasin émetteur</param>
        /// <param name="articleR">Données du pavé au magasin récepteur</param>
        /// <param name="qte">Nouvelle quantité à transférer</param>
        public void ModifierQteATransfererSansControle(InfosArticle articleE, InfosArticle articleR, int qte)
        {
            // The size detail is created on first use. Its last argument is true when the sending
            // shop is the receiving shop's depot.
            if (!_Details.ContainsKey(articleE.Taille.No_Interne))
                _Details.Add(articleE.Taille.No_Interne, new ManageTransfertDetail(this, articleE, articleR, articleR.Magasin.Depot != null && articleE.Magasin.NoMagasin == articleR.Magasin.Depot.NoMagasin));
            // The currency flag is recomputed on every call from the latest articles. The shops
            // are replaced only when the currencies differ, and otherwise keep their constructor
            // values.
            _bMonnaiesDifferentes = articleE.Magasin.Monnaie.NoMonnaie != articleR.Magasin.Monnaie.NoMonnaie;
            if (_bMonnaiesDifferentes)
            {
                MagE = articleE.Magasin;
                MagR = articleR.Magasin;
            }
            _Details[articleE.Taille.No_Interne].ModifierQteATransferer(qte);
        }

        /// <summary>
        /// Modifie la quantité à transférer pour l'article d'une ligne de transfert sans control de stock en incrémentant ou décrémentant les quantités actuelles.
        /// </summary>
        /// <param name="articleE">Données du pavé au magasin émetteur</param>
        /// <param name="articleR">Données du pavé au magasin récepteur</param>
        /// <param name="qte">Ajout ou soustraction de la quantité à transférer</param>
        public void ModifierQteATransfererSansControleRealtif(InfosArticle articleE, InfosArticle articleR, int qte)
        {
            // This follows the same creation and currency rules as the absolute setter.
            if (!_Details.ContainsKey(articleE.Taille.No_Interne))
                _Details.Add(articleE.Taille.No_Interne, new ManageTransfertDetail(this, articleE, articleR, articleR.Magasin.Depot != null && articleE.Magasin.NoMagasin == articleR.Magasin.Depot.NoMagasin));
            _bMonnaiesDifferentes = articleE.Magasin.Monnaie.NoMonnaie != articleR.Magasin.Monnaie.NoMonnaie;
            if (_bMonnaiesDifferentes)
            {
                MagE = articleE.Magasin;
                MagR = articleR.Magasin;
            }
            _Details[articleE.Taille.No_Interne].ModifierQteATransfererRelatif(qte);
        }


        /// <summary>
        /// Incrémente les quantités à transférer
        /// </summary>
        /// <param name="listArticlesE">Liste d'articles du magasin émetteur</param>
        /// <param name="listArticlesR">Liste d'articles du magasin récepteur</param>
        /// <param name="percent">Pourcentage de répartition</param>
        /// <param name="WorkEnv">Environnement de travail</param>
        /// <param name="MagasinR">Magasin récepteur</param>
        /// <returns>Vrai si la répartition c'est bien passé</returns>
        public bool ModifierQteATransfererParRepartition(List<InfosArticle> listArticlesE, List<InfosArticle> listArticlesR, int percent, WorkEnvironment WorkEnv, InfosReaders.InfosMagasin MagasinR)
        {
            bool bRes = true;
            Dictionary<string, InfosArticle> dic = new Dictionary<string, InfosArticle>();
            InfosArticle artR;
            int maxStockRepartition;
            int QteProposee;
            foreach(InfosArticle articleR in listArticlesR)
            {
                artR = articleR;
                // Each size may appear only once in the receiving list. A duplicate No_Interne
                // makes Dictionary.Add throw.
                dic.Add(artR.Taille.No_Interne, artR);
            }
            foreach (InfosArticle artE in listArticlesE)
            {
                artR = null;
                if (dic.ContainsKey(artE.Taille.No_Interne))
                    artR = dic[artE.Taille.No_Interne];
                else
                    artR = WorkEnv.AssumeExistsArticleR(artR, artE, MagasinR);
                // Sizes whose stock is already fully taken by this line are left unchanged.
                maxStockRepartition = artE.QteEnStock - GetQteATransferer(artE.Taille);
                if (maxStockRepartition <= 0)
                    continue;
                // The percentage applies to the whole stock of the size, not to what is left after
                // this line's current quantity. Math.Round uses banker's rounding here: 25% of 10
                // gives 2.5, which rounds to 2, and 15% of 10 gives 1.5, which rounds to 2.
                QteProposee = Convert.ToInt32(Math.Round((percent *  artE.QteEnStock ) / 100d));
                // Small stocks would round to nothing: 5% of 10 gives 0.5, which rounds to 0, so
                // it is forced to 1. This makes any non-zero percentage move at least one unit
                // when stock exists.
                if (QteProposee == 0 && percent != 0 && artE.QteEnStock > 0)
                    QteProposee = 1; // On force si il y a du stock, donc on peut partir sur la répartition
                // A zero percentage clears the size, because the quantity is set absolutely, not
                // added.
                if (percent == 0)
                    QteProposee = 0;
                // The change goes through the checked absolute setter, so it replaces the line's
                // quantity for the size. One refused size makes the result false, but the other
                // sizes are still applied.
                if (!ModifierQteATransferer(artE, artR, QteProposee))
                    bRes = false;
            }
            return bRes;
        }
            #endregion
        #endregion
        #region Clonage et Merge
        internal ManageTransfertLigne Clone()
        {
            ManageTransfertLigne ligne = new ManageTransfertLigne(TransfertParent);
            // The clone shares the same Ligne instance as the original, so header changes show in
            // both. Only the details are copied.
            ligne._Ligne = _Ligne;
            ligne.MagE = MagE;
            ligne.MagR = MagR;
            ligne._bMonnaiesDifferentes = _bMonnaiesDifferentes;
            foreach (KeyValuePair<string, ManageTransfertDetail> kv in _Details)
                ligne._Details.Add(kv.Key, kv.Value.Clone());
            return ligne;
        }
        #endregion
        #region Enregistrer
        /// <summary>
        /// Enregistre une ligne de transfert
        /// </summary>
        /// <param name="saveTraitment">Traitement de l'enregistrement</param>
        /// <param name="sqlPool">Pool de connexion en cours</param>
        /// <param name="logWriter">Ecriture des logs</param>         
        /// <param name="Round">Arrondi des calculs</param>
        public GestionBase.ClassWrite.TLigTra Enregistrer(TemplateObjet.ProgressTraitment saveTraitment, RepGestionSQL.ISqlConnectionsPool sqlPool, RepBase.Utilitaire.LogWriter logWriter, int Round)
        {
            // A new line with a zero total produces no record and returns null. A line that
            // already exists is always rebuilt, even when its total is zero.
            if (Exists || CalculTotalQuantiteEnTransfert() != 0)
            {
                GestionBase.ClassWrite.TLigTra ligTra = _Ligne.CreatLigTra(_TransfertParent._OptionTra);
                GestionBase.ClassWrite.TDetTra detTra;
                foreach (ManageTransfertDetail det in _Details.Values)
                {
                    detTra = det.Enregistrer(saveTraitment, sqlPool, logWriter, Round);
                    // A detail that returns null is not added to the record.
                    if (detTra != null)
                    {
                        ligTra.DetTras.Add(detTra);
                        // The detail takes the line's internal number, which CreatLigTra set from
                        // No_LigTra.
                        detTra.No_LigTra = ligTra.No_Interne;
                    }
                }
                // When the catalogue is used and the sending shop is the receiving shop's depot,
                // the line takes the PAC of its first detail as PCF. With no details, PCF is left
                // unchanged.
                if (_TransfertParent._OptionTra.ReturnInfo(MagE.NoMagasin, MagR.NoMagasin).UseCatalogue)
                    if (MagR.Depot != null && MagE.NoMagasin == MagR.Depot.NoMagasin) // on prend le premier PA catalogue dans ce cas
                    {
                        foreach (GestionBase.ClassWrite.TDetTra t in ligTra.DetTras) 
                        {
                            ligTra.PCF = t.PAC;
                            break;
                        }
                    }
                return ligTra;
            }
            return null;
             
        }
        #endregion
        #region Mise A jour
        internal void MiseAJour(Dictionary<string, int> stocks, MiseAJourArgs args)
        {
            foreach (ManageTransfertDetail d in this)
                d.MiseAJour(stocks, args);
            // After an update the line is marked mUpdate. From then on, cancelling and restoring
            // throw for an existing line.
            _Ligne.Maj = DalvaFen.OpMaj.Modification;
        }
        #endregion

        #region IEnumerable<ManageTransfertLigne> Membres
        /// <summary>
        /// Collection des détails lignes de transfert
        /// </summary>
        public IEnumerator<ManageTransfertDetail> GetEnumerator()
        {
            return _Details.Values.GetEnumerator();
        }
        /// <summary>
        /// Collection des détails lignes de transfert
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _Details.Values.GetEnumerator();
        }
        #endregion
        /// <summary>Renvoit la concaténation de la critère et des magasins</summary>
        public override string ToString()
        {
            return String.Format("Critère: {0}, Magasin E : {1}, Magasin R : {2}", _Ligne.No_Critmod, _Ligne.No_MagasinD, _Ligne.No_MagasinC);
        }
    }
}
