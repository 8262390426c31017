/*
 * Keeps one stock transfer in memory: a header and a set of lines, each moving quantities of one
 * critmod from a sending shop (E) to a receiving shop (R). Lines are keyed by
 * ManageTransfertLigneKey in _LignesTra, and most reads and changes of that set take
 * _MutexTransfert. Lines come from NouveauTransfert and CreerNouvelleLigne, or are loaded one at a
 * time through GetLigneByNoLigTra. Enregistrer turns the header and lines into Instructions.
 * MiseAJour filters the lines, updates them against stock, saves them, and can build a follow-up
 * demand transfer for what was left plus supplier orders. Commit and Rollback keep a cloned
 * snapshot of the lines.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Text;

using TemplateObjet;
using TemplateObjet.ParamsControl;
using RepGestionSQL;
using RepGestionBase;
using RepGestionBase.Utilitaire;
using RepGestionBase.Replication;
using DalvaFen;
using GestionBase;
using GestionBase.ClassWrite;
using GestionBase.ClassWrite.StuctureTable;
using InfosReaders;
using Filters;
using LoadResources;

using IOLicence;

namespace zenbeVex
{
    public class ManageTransfert
    {
        #region Struct ManageTransfertLigneKey

        /// <summary>
        /// Identifies one line in _LignesTra by its ligtra number, sending shop, receiving shop and
        /// critmod. NoLigTra is empty for lines built in memory by NouveauTransfert and
        /// CreerNouvelleLigne. It holds the database number for lines loaded by GetLigneByNoLigTra.
        /// A loaded line and an unsaved line for the same shops and critmod therefore stay separate
        /// entries.
        /// </summary>
        internal struct ManageTransfertLigneKey
        {
            public string NoLigTra;
            public string NoMagasinE;
            public string NoMagasinR;
            public string NoCritmod;

            public ManageTransfertLigneKey(string noLigTra, string noMagasinE, string noMagasinR, string noCritmod)
            {
                this.NoLigTra = noLigTra;
                this.NoMagasinE = noMagasinE;
                this.NoMagasinR = noMagasinR;
                this.NoCritmod = noCritmod;
            }
        }

        #endregion

        #region Struct TransitDetail

        /// <summary>
        /// Unlike the other helpers this is a class, and _FactorisationTransfert relies on that. It
        /// changes Qte in place through foreach variables, shares the same instances between lists,
        /// and tells items apart by reference (item != item2).
        /// </summary>
        private class TransitDetail
        {
            public string MagE;
            public string MagR;
            public Int32 Qte;

            public TransitDetail(string MagE, string MagR, Int32 qte)
            {
                this.MagE = MagE;
                this.MagR = MagR;
                this.Qte = qte;
            }
        }

        #endregion

        #region Struct FactorisationKey

        /// <summary>
        /// Groups TransitDetail entries by size label, so OptimizeTransfertForCritmod factorises
        /// each size on its own.
        /// </summary>
        private struct FactorisationKey
        {
            public string NoLibTaille;

            public FactorisationKey(string NoLibTaille)
            {
                this.NoLibTaille = NoLibTaille;
            }
        }

        #endregion

        #region Struct MiseAJourEntCdeKey

        /// <summary>
        /// One supplier order header is built per sending shop and supplier pair, and this key
        /// finds it again for later details.
        /// </summary>
        private struct MiseAJourEntCdeKey
        {
            public string NoMagasinE;
            public string NoFournisseur;

            public MiseAJourEntCdeKey(string noMagasinE, string noFournisseur)
            {
                this.NoFournisseur = noFournisseur;
                this.NoMagasinE = noMagasinE;
            }
        }

        #endregion

        #region Struct MiseAJourLigCdeKey

        /// <summary>
        /// Finds the order line for one critmod inside one order header, so each critmod gets a
        /// single ligcde insert per order.
        /// </summary>
        private struct MiseAJourLigCdeKey
        {
            public MiseAJourEntCdeKey Cde;
            public string NoCritmod;

            public MiseAJourLigCdeKey(MiseAJourEntCdeKey cde, string noCritmod)
            {
                this.Cde = cde;
                this.NoCritmod = noCritmod;
            }
        }

        #endregion

        #region Struct MiseAJourDetCdeKey

        /// <summary>
        /// Finds the order detail for one article inside one order line, so repeated sizes add to
        /// the same qt_cde instead of inserting twice.
        /// </summary>
        private struct MiseAJourDetCdeKey
        {
            public MiseAJourLigCdeKey CdeLigne;
            public string NoArticle;

            public MiseAJourDetCdeKey(MiseAJourLigCdeKey cdeLigne, string noArticle)
            {
                this.CdeLigne = cdeLigne;
                this.NoArticle = noArticle;
            }
        }

        #endregion

        /// <summary>
        /// Gives the formatting and behaviour settings used for codes, decimals, the default
        /// collection and log messages.
        /// </summary>
        public readonly IParamsValues UserParams;
        /// <summary>
        /// Attached to every TLigTra loaded in GetLigneByNoLigTra.
        /// </summary>
        internal OptionTra _OptionTra = null;

        #region Proprietes

        /// <summary>
        /// Only stored and exposed through ModificationAvecAnnulation; nothing else here reads it.
        /// </summary>
        private bool _ModifAvecAnnulation = false;
        public bool ModificationAvecAnnulation
        {
            get { return _ModifAvecAnnulation; }
            set { _ModifAvecAnnulation = value; }
        }

        /// <summary>
        /// Holds the header. Most public properties below read or write it directly, so changing
        /// them changes what Enregistrer writes.
        /// </summary>
        private TEntTra _EnteteTra = new TEntTra();

        public InfosCollection CollectionTransfert
        {
            get { return _CollectionTransfert; }
        }
        /// <summary>
        /// Set by the public constructor or by ChargerTransfert. A transfer built through the
        /// private constructor has null here until ChargerTransfert loads one.
        /// </summary>
        private InfosCollection _CollectionTransfert = null;

        /// <summary>
        /// Working set of lines. Every quantity query and every save walks this dictionary.
        /// </summary>
        private DictionaryLigne _LignesTra = new DictionaryLigne();

        public List<ManageTransfertLigne> LignesTra
        {
            get 
            {
                // Builds a new list on each call. Adding or removing items in it does not change
                // the transfer, but the line objects in it are the same instances the transfer
                // uses.
                List<ManageTransfertLigne> list = new List<ManageTransfertLigne>();
                list.AddRange(_LignesTra.Values);
                return list;
            }
        }

        public string NoTransfert
        {
            // Goes through SetNoInterne rather than assigning the field, so any extra work that
            // setter does also runs here.
            get { return _EnteteTra.No_Interne; }
            set { _EnteteTra.SetNoInterne(value); }
        }

        public bool Exists
        {
            // True once the header carries an internal number, which happens after
            // ChargerTransfert finds the row. MiseAJour refuses to run while this is false.
            get { return _EnteteTra.No_Interne != ""; }
        }

        public OpMaj Statut
        {
            // Casts the header's MAJ value straight to OpMaj. Cloturer does not change it, so it
            // keeps the old value until the header is loaded again.
            get { return (OpMaj)_EnteteTra.MAJ; }
        }

        public DateTime DateTransfert
        {
            get { return _EnteteTra.Date_Ent; }
            set { _EnteteTra.Date_Ent = value; }
        }

        public OpTra TypeTransfert
        {
            get { return _EnteteTra.Flag_OpTra; }
            set { _EnteteTra.Flag_OpTra = value; }
        }

        public TypeTra MethodeSaisie
        {
            get { return _EnteteTra.Flag_TypeTra; }
            set { _EnteteTra.Flag_TypeTra = value; }
        }

        public decimal CoefPA
        {
            get { return _EnteteTra.Coef_Pa; }
            set { _EnteteTra.Coef_Pa = value; }
        }

        public string LibelleCodeTransfert
        {
            get
            {
                // Formats the code only when the header has an internal number; otherwise it
                // returns the translated "n/a" text.
                if (_EnteteTra.No_Interne != "")
                    return ProcedureFormatage.PCode(this.UserParams, _EnteteTra.Code_Ent);
                else
                    return LoadPack.Translate("n/a");
            }
        }

        public string CodeTransfert
        {
            get
            {
                return _EnteteTra.Code_Ent;
            }
        }

        public string Libelle
        {
            get { return _EnteteTra.Libelle; }
            // The setter cuts the text to 50 characters through TruncateWithGlyph before storing
            // it; the getter returns the stored, possibly shortened value.
            set { _EnteteTra.Libelle = TemplateObjet.API.FormatString.TruncateWithGlyph(value, 50); }
        }

        /// <summary>
        /// Null until SetLogWriter or Enregistrer runs. Enregistrer replaces it with a new writer
        /// on every call.
        /// </summary>
        public LogWriter LogWriter { get { return _LogWriter; } }

        #endregion

        #region Vars Membres

        /// <summary>
        /// Taken by the line lookup and creation methods, the quantity sums, DoIHaveQteToTransfert
        /// and Enregistrer. The totals, the number lists, OptimizeTransfertForCritmod,
        /// AnnulerQuantitesLigne() and Commit/Rollback/Clear do not take it. Monitor is reentrant,
        /// so OptimizeTransfertForCritmod calling CreerNouvelleLigne would not block itself even if
        /// it held the lock.
        /// </summary>
        private readonly object _MutexTransfert = new object();
        /// <summary>
        /// Snapshot that Commit fills and Rollback restores from. It holds clones, so edits to live
        /// lines do not reach it.
        /// </summary>
        private DictionaryLigne _LignesTraLastCommitted = new DictionaryLigne();

        private LogWriter _LogWriter = null;

        #endregion

        /// <summary>
        /// Shared setup for both creation paths. It leaves _CollectionTransfert null and the header
        /// code empty. CreateFromNoEntTra and the remainder transfer in MiseAJour use it directly.
        /// </summary>
        private ManageTransfert(IParamsValues userParams, OptionTra OptionTra)
        {
            this.UserParams = userParams;
            _OptionTra = OptionTra;
            _EnteteTra.Code_Ent = "";
        }

        /// <summary>
        /// Dereferences Collection right away, so a null collection throws here. The header's
        /// collection number is copied from it.
        /// </summary>
        public ManageTransfert(IParamsValues userParams, InfosCollection Collection, OptionTra OptionTra) : this(userParams, OptionTra)
        {
            _CollectionTransfert = Collection;
            _EnteteTra.No_Collection = Collection.NoCollection;
        }

        /// <summary>
        /// Reads the general transfer options before loading. Those options are what
        /// GetLigneByNoLigTra later attaches to each line it loads for this transfer.
        /// </summary>
        public static ManageTransfert CreateFromNoEntTra(IParamsValues userParams, ProgressTraitment traitement, ISqlConnectionsPool sqlPool, string noEnteteTra)
        {
            OptionTra optionGeneraleTransfert = new OptionTra(userParams);
            optionGeneraleTransfert.Lecture(traitement, sqlPool);
            ManageTransfert manageTransfert = new ManageTransfert(userParams, optionGeneraleTransfert);
            manageTransfert.ChargerTransfert(traitement, sqlPool, noEnteteTra);
            return manageTransfert;
        }

        /// <summary>
        /// Loads only the header and its collection. _LignesTra stays empty, and lines come in
        /// later through GetLigneByNoLigTra, for example from GetLinesToMaj.
        /// </summary>
        public void ChargerTransfert(ProgressTraitment Traitement, ISqlConnectionsPool SqlPool, string NoEnteteTra)
        {
            // A null or empty number just resets the lines and snapshot and leaves the header as
            // it was.
            if (NoEnteteTra == "" || NoEnteteTra == null)
            {
                Clear();
            }
            else
            {
                // Lines are cleared before the read, so a failed load leaves an empty line set
                // rather than lines from an earlier transfer.
                Clear();
                SQLDirectReader reader = new SQLDirectReader(SqlPool);
                reader.RawTraitement +=
                    delegate(SQLDirectReader Reader)
                    {
                        // Runs inside the reader callback, which uses the connection the reader
                        // opened for both the header and the collection queries.
                        this._EnteteTra = TEntTra.CreateEntTra(NoEnteteTra, Reader);
                        // CreateEntTra gives back a header with an empty internal number when no
                        // row matches. This is turned into an exception thrown from inside the
                        // callback.
                        if (_EnteteTra.No_Interne == "")
                            throw new Exception(LoadPack.Translate("Le transfert spécifié n'existe pas !"));
                        _CollectionTransfert = InfosCollection.CreateFromNo(Reader, Reader.SQLConnection, _EnteteTra.No_Collection);
                        // Snapshots the just-loaded state, which is empty lines at this point, so
                        // a Rollback returns to it.
                        this.Commit();
                    };
                reader.Execute(Traitement);
            }
        }

        /// <summary>
        /// Changes only the header's collection number; _CollectionTransfert is not reloaded to
        /// match.
        /// </summary>
        public void SetNoCollection(string no_collection)
        {
            _EnteteTra.No_Collection = no_collection;
        }

        /// <summary>
        /// Nouveau transfert ou ajout sur une ligne deja existante
        /// </summary>
        /// <param name="articleE"></param>
        /// <param name="articleR"></param>
        public bool NouveauTransfert(InfosArticle articleE, InfosArticle articleR, int qte)
        {
            try
            {
                // Looks up or creates the unsaved line for this shop pair and critmod under the
                // lock. Repeated calls for the same pair add to one line instead of creating
                // duplicates. The result is whatever ModifierQteATransferer reports for the
                // requested quantity.
                Monitor.Enter(_MutexTransfert);
                ManageTransfertLigneKey ltKey = new ManageTransfertLigneKey("", articleE.Magasin.NoMagasin, articleR.Magasin.NoMagasin, articleR.Critmod.No_Interne);
                if (!_LignesTra.ContainsKey(ltKey))
                    _LignesTra.Add(ltKey, new ManageTransfertLigne(this, articleE.Magasin, articleR.Magasin, articleE.Critmod));
                //check the quantities
                return _LignesTra[ltKey].ModifierQteATransferer(articleE, articleR, qte);
            }
            finally
            {
                Monitor.Exit(_MutexTransfert);
            }
        }

        public ManageTransfertLigne CreerNouvelleLigne(InfosMagasin magasinE, InfosMagasin magasinR, SCritMod critmod)
        {
            try
            {
                // Same lookup as NouveauTransfert but sets no quantity. It returns the existing
                // unsaved line when there is one, so callers may get a line that already holds
                // quantities.
                Monitor.Enter(_MutexTransfert);
                ManageTransfertLigneKey ltKey = new ManageTransfertLigneKey("", magasinE.NoMagasin, magasinR.NoMagasin, critmod.No_Interne);
                if (!_LignesTra.ContainsKey(ltKey))
                {
                    ManageTransfertLigne ligne = new ManageTransfertLigne(this, magasinE, magasinR, critmod);
                    _LignesTra.Add(ltKey, ligne);
                    return ligne;
                }
                return _LignesTra[ltKey];
            }
            finally
            {
                Monitor.Exit(_MutexTransfert);
            }
        }

        public ManageTransfertLigne GetLigneByNoLigTra(SQLDirectReader Reader, ISqlConnectionsPool sqlPool, string noLigTra)
        {
            // si une ligne existe avec ce n-ligtra dans notre liste... on l'utilisera.
            // sinon on crée la ligne et on la rajoute
            try
            {
                Monitor.Enter(_MutexTransfert);
                // DicLigTra is a second index by ligtra number kept by DictionaryLigne. Checking
                // it first keeps a line that is already loaded, with any in-memory edits, from
                // being read again and replaced.
                if (_LignesTra.DicLigTra.ContainsKey(noLigTra))
                {
                    // c'est pour les chargements... dans le cas doù l'on charge un document déjà en cours il faut faire attention à
                    // ne pas crée de doublons en n-ligtra simple
                    return _LignesTra.DicLigTra[noLigTra];
                }
                // sinon on charge pour créer
                else
                {
                    // Reads the line through the caller's reader, so this method must run inside a
                    // reader callback such as the ones in GetLinesToMaj.
                    TLigTra ligtra = TLigTra.CreateLigTraNoLigne(noLigTra, Reader);
                    ligtra.OptionTra = _OptionTra;
                    // When the number matches no row, nothing is added and null is returned.
                    // AnnulerQuantitesLigne and RestaurerQuantitesLigne then do nothing.
                    if (ligtra.ReadOk())
                    {
                        // This key carries the line number, so it can only clash with an entry
                        // loaded under the same number. That entry is removed so the dictionary
                        // keeps one line per key.
                        ManageTransfertLigneKey ltKey = new ManageTransfertLigneKey(noLigTra, ligtra.No_MagasinD, ligtra.No_MagasinC, ligtra.No_Critmod);
                        // si la clef est présente dans la liste on l'enleve ce n'est pas logique
                        if (_LignesTra.ContainsKey(ltKey))
                            _LignesTra.Remove(ltKey);
                        // Both shops are read on new SqlDirectConnection wrappers around the
                        // reader's open connection, instead of opening new connections.
                        ManageTransfertLigne newLigne = new ManageTransfertLigne(
                            this,
                            ManageTransfertLigne.Ligne.CreateLigne(ligtra)
                            , ManageTransfertLigne.Ligne.CreateDetails(ligtra)
                            , InfosMagasin.CreateFromNo(Reader, new SqlDirectConnection(sqlPool, Reader.SQLConnection), ligtra.No_MagasinD),
                            InfosMagasin.CreateFromNo(Reader, new SqlDirectConnection(sqlPool, Reader.SQLConnection), ligtra.No_MagasinC));

                        // Stored under ligtra.No_Interne rather than the noLigTra argument.
                        // DicLigTra, checked above, is kept by DictionaryLigne and is not written
                        // here.
                        _LignesTra.Add(new ManageTransfertLigneKey(ligtra.No_Interne, ligtra.No_MagasinD, ligtra.No_MagasinC, ligtra.No_Critmod), newLigne);
                        return newLigne;
                    }
                    return null;
                }
            }
            finally
            {
                Monitor.Exit(_MutexTransfert);
            }
        }

        #region Quantites

        /// <summary>
        /// Le stock d'un article apres transfert
        /// </summary>
        /// <param name="article"></param>
        /// <returns></returns>
        public int GetQteEnStockApresTransfert(InfosArticle article)
        {
            // Demand and order transfers count every line, saved or not. Other types count only
            // lines not yet saved (!Exists). Example: stock 10, 3 leaving this shop and 1 arriving
            // gives 10 - 3 + 1 = 8.
            if (_EnteteTra.Flag_OpTra == OpTra.DemandeTransfert || _EnteteTra.Flag_OpTra == OpTra.CommandeTransfert)
            {
                return
                    article.QteEnStock
                    -
                    this.GetQteATransferer(article.Magasin, article.Critmod, article.Taille, true)
                        + this.GetQteARecevoir(article.Magasin, article.Critmod, article.Taille, true);
            }
            return
                article.QteEnStock
                -
                this.GetQteATransferer(article.Magasin, article.Critmod, article.Taille, false)
                    + this.GetQteARecevoir(article.Magasin, article.Critmod, article.Taille, false);
        }

        public int GetQteATransferer(InfosArticle artE, InfosMagasin magR)
        {
            // Matches critmod, sending shop and receiving shop together and ignores whether the
            // line is saved. The size comes from artE.Taille.
            int qte = 0;
            try
            {
                Monitor.Enter(_MutexTransfert);
                foreach (KeyValuePair<ManageTransfertLigneKey, ManageTransfertLigne> LT in _LignesTra)
                {
                    if (LT.Key.NoCritmod == artE.Critmod.No_Interne && LT.Key.NoMagasinE == artE.Magasin.NoMagasin && LT.Key.NoMagasinR == magR.NoMagasin)
                        qte += LT.Value.GetQteATransferer(artE.Taille);
                }
            }
            finally
            {
                Monitor.Exit(_MutexTransfert);
            }
            return qte;
        }

        /// <summary>
        /// qui sortent du magasin
        /// </summary>
        /// <param name="magE"></param>
        /// <returns></returns>
        public int GetQteATransferer(InfosMagasin magE, SCritMod critmod, TLibTaille taille, bool withAlreadyWritten)
        {
            // Sums what leaves magE for this critmod and size across every receiving shop. When
            // withAlreadyWritten is false, lines that already exist in the database are skipped.
            int qte = 0;
            try
            {
                Monitor.Enter(_MutexTransfert);
                foreach (KeyValuePair<ManageTransfertLigneKey, ManageTransfertLigne> LT in _LignesTra)
                {
                    if (LT.Key.NoCritmod == critmod.No_Interne && LT.Key.NoMagasinE == magE.NoMagasin && (withAlreadyWritten || !LT.Value.Exists))
                        qte += LT.Value.GetQteATransferer(taille);
                }
            }
            finally
            {
                Monitor.Exit(_MutexTransfert);
            }
            return qte;
        }

        public int GetQteARecevoir(InfosMagasin magR, SCritMod critmod, TLibTaille taille, bool withAlreadyWritten)
        {
            // What a line sends is what its receiving shop gets, so the incoming total reuses each
            // line's GetQteATransferer. Here the match is on the receiving shop instead of the
            // sending one.
            int qte = 0;
            try
            {
                Monitor.Enter(_MutexTransfert);
                foreach (KeyValuePair<ManageTransfertLigneKey, ManageTransfertLigne> LT in _LignesTra)
                {
                    if (LT.Key.NoCritmod == critmod.No_Interne && LT.Key.NoMagasinR == magR.NoMagasin && (withAlreadyWritten || !LT.Value.Exists))
                        qte += LT.Value.GetQteATransferer(taille);
                }
            }
            finally
            {
                Monitor.Exit(_MutexTransfert);
            }
            return qte;
        }

        public int GetQteARecevoir(InfosMagasin magE, InfosMagasin magR, SCritMod critmod, TLibTaille taille, bool withAlreadyWritten)
        {
            // Same as the overload above but restricted to one sending shop as well, so it gives
            // the flow along a single shop pair.
            int qte = 0;
            try
            {
                Monitor.Enter(_MutexTransfert);
                foreach (KeyValuePair<ManageTransfertLigneKey, ManageTransfertLigne> LT in _LignesTra)
                {
                    if (LT.Key.NoCritmod == critmod.No_Interne && LT.Key.NoMagasinE == magE.NoMagasin && LT.Key.NoMagasinR == magR.NoMagasin && (withAlreadyWritten || !LT.Value.Exists))
                        qte += LT.Value.GetQteATransferer(taille);
                }
            }
            finally
            {
                Monitor.Exit(_MutexTransfert);
            }
            return qte;
        }

        public void AnnulerQuantitesLigne(SQLDirectReader Reader, ISqlConnectionsPool sqlPool, string noLigtra)
        {
            // Loads the line from the database when it is not already in memory, so the reader
            // must be inside an open read.
            ManageTransfertLigne ligne = GetLigneByNoLigTra(Reader, sqlPool, noLigtra);
            if (ligne != null)
                ligne.AnnulerQteATransferer();
        }

        public void AnnulerQuantitesLigne()
        {
            // Drops every line but keeps the committed snapshot, so Rollback can still bring them
            // back.
            _LignesTra.Clear();
        }

        public void RestaurerQuantitesLigne(SQLDirectReader Reader, ISqlConnectionsPool sqlPool, string noLigtra)
        {
            // Restores through the same lookup as AnnulerQuantitesLigne, including loading the
            // line when needed.
            ManageTransfertLigne ligne = GetLigneByNoLigTra(Reader, sqlPool, noLigtra);
            if (ligne != null)
                ligne.RestaurerQteATransferer();
        }

        public int GetTotalQuantiteEnAnnulation()
        {
            // Adds up each line's cancelled quantity without taking the lock.
            int qteEnAnnulation = 0;
            foreach (ManageTransfertLigne ligne in _LignesTra.Values)
            {
                qteEnAnnulation += ligne.CalculTotalQuantiteEnAnnulation();
            }
            return qteEnAnnulation;
        }

        public int GetTotalQuantiteEnErreurMiseAJour()
        {
            // Adds up each line's quantity flagged in error after MiseAJour. MiseAJour uses the
            // per-line value to decide which lines need a remainder.
            int qteEnAnnulation = 0;
            foreach (ManageTransfertLigne ligne in _LignesTra.Values)
            {
                qteEnAnnulation += ligne.CalculTotalQuantiteEnErreurMiseAJour();
            }
            return qteEnAnnulation;
        }

        public bool DoIHaveQteToTransfert()
        {
            try
            {
                // Stops at the first line whose total in transfer is positive. With no lines it
                // returns false.
                Monitor.Enter(_MutexTransfert);
                foreach (KeyValuePair<ManageTransfertLigneKey, ManageTransfertLigne> lignekep in _LignesTra)
                {
                    if (lignekep.Value.CalculTotalQuantiteEnTransfert() > 0)
                        return true;
                }
                return false;
            }
            finally
            {
                Monitor.Exit(_MutexTransfert);
            }
        }

        #endregion

        #region

        public List<string> GetNumerosArticlesRecepteurs()
        {
            // Collects distinct receiving article numbers in first-seen order. List.Contains makes
            // each check linear, so the cost grows with the square of the detail count.
            List<string> list = new List<string>();
            foreach (ManageTransfertLigne ligne in _LignesTra.Values)
            {
                foreach (ManageTransfertDetail detail in ligne)
                {
                    if (!list.Contains(detail.NoArticleR))
                        list.Add(detail.NoArticleR);
                }
            }
            return list;
        }

        public List<string> GetNumerosCriteres()
        {
            // Distinct critmod numbers over all lines, in first-seen order.
            List<string> list = new List<string>();
            foreach (ManageTransfertLigne ligne in _LignesTra.Values)
                if (!list.Contains(ligne.NoCritmod)) list.Add(ligne.NoCritmod);
            return list;
        }

        #endregion

        public void SetLogWriter(LogWriter logWriter)
        {
            // Only lasts until the next Enregistrer, which always creates its own writer.
            _LogWriter = logWriter;
        }

        public void OptimizeTransfertForCritmod(WorkEnvironment workEnv)
        {
            // Works on one critmod: it gathers every unsaved line's details by size, deletes those
            // lines, merges chains of transfers, then rebuilds lines from the result. Saved lines
            // (Exists) and other critmods are left as they are.
            Dictionary<FactorisationKey, List<TransitDetail>> list = new Dictionary<FactorisationKey, List<TransitDetail>>();

            List<ManageTransfertLigneKey> keysToDel = new List<ManageTransfertLigneKey>();

            //listage des qtes à transférer en liste
            FactorisationKey fkey;
            foreach (KeyValuePair<ManageTransfertLigneKey, ManageTransfertLigne> ltkep in _LignesTra)
            {
                // Only unsaved lines are rebuilt, because lines already in the database are keyed
                // by their number and cannot be merged into new ones.
                if (!ltkep.Value.Exists && workEnv.CritMod.No_Interne == ltkep.Value.NoCritmod)
                {
                    foreach (ManageTransfertDetail tfd in ltkep.Value)
                    {
                        fkey = new FactorisationKey(tfd.NoLibTaille);
                        if (!list.ContainsKey(fkey))
                            list.Add(fkey, new List<TransitDetail>());
                        list[fkey].Add(new TransitDetail(ltkep.Value.NoMagasinE, ltkep.Value.NoMagasinR, tfd.QteATransferer));
                    }
                    // Keys are collected and removed after the loop, because removing entries
                    // while enumerating the dictionary would break the enumeration.
                    keysToDel.Add(ltkep.Key);
                }
            }

            ///supprimer de la liste les anciennes lignes
            foreach (ManageTransfertLigneKey ltkkey in keysToDel)
                _LignesTra.Remove(ltkkey);

            //on regroupe les ecarts
            foreach (KeyValuePair<FactorisationKey, List<TransitDetail>> kep in list)
            {
                // The return value is ignored on purpose. _FactorisationTransfert clears and
                // refills the list it is given, so kep.Value already holds the merged result.
                _FactorisationTransfert(kep.Value, 0);
            }

            //on recrée les lignes optimisees
            ManageTransfertLigne MTL;
            foreach (KeyValuePair<FactorisationKey, List<TransitDetail>> kep in list)
            {
                foreach (TransitDetail td in kep.Value)
                {
                    // CreerNouvelleLigne may return a line already created earlier in this loop
                    // for the same shop pair. Its other sizes then land on that same line.
                    MTL = this.CreerNouvelleLigne(workEnv.Magasins.GetByNo(td.MagE), workEnv.Magasins.GetByNo(td.MagR), workEnv.CritMod);
                    // Skips the checks of ModifierQteATransferer, because these totals come from
                    // lines that were already accepted.
                    MTL.ModifierQteATransfererSansControle(workEnv.GetArticleForMagasinAndTaille(td.MagE, kep.Key.NoLibTaille), workEnv.GetArticleForMagasinAndTaille(td.MagR, kep.Key.NoLibTaille), td.Qte);
                }
            }
        }

        private List<TransitDetail> _FactorisationTransfert(List<TransitDetail> liste, int index)
        {
            // Shortens chains: when the reference goes A→B and another item goes B→C, the overlap
            // is sent A→C directly. Example [A→B 5, B→C 3] becomes [A→B 2, A→C 3], and [A→B 3, B→C
            // 5] becomes [B→C 2, A→C 3]. The same list instance is cleared, refilled and returned.
            List<TransitDetail> nouvelleListe = new List<TransitDetail>();

            // An empty list is returned untouched; with at least one item, index is always valid
            // because callers pass 0 or an index below Count.
            if (liste.Count == 0)
                return liste;

            TransitDetail referenceItem = liste[index];

            // The body runs at most once per call: it either recurses or ends with index at Count.
            // The real loop is the recursion, which starts again at 0 after any change and
            // otherwise moves the index on by one.
            while (index < liste.Count)
            {
                bool modify = false;
                foreach (TransitDetail iterator in liste)
                {
                    // An item matches when it starts where the reference ends. Items that do not
                    // match are copied across unchanged.
                    if (referenceItem.MagR == iterator.MagE)
                    {
                        modify = true;
                        if (iterator.Qte >= referenceItem.Qte)
                        {
                            // A reference already used up adds nothing; the matching item goes
                            // through as it is.
                            if (referenceItem.Qte == 0)
                                nouvelleListe.Add(iterator);
                            else
                            {
                                // The onward item covers the whole reference amount. It keeps its
                                // surplus, and the amount moves to a direct E→R item, leaving the
                                // reference at zero.
                                iterator.Qte -= referenceItem.Qte;
                                nouvelleListe.Add(iterator);
                                nouvelleListe.Add(new TransitDetail(referenceItem.MagE, iterator.MagR, referenceItem.Qte));
                                referenceItem.Qte = 0;
                            }
                        }
                        else
                        {
                            // The onward item is smaller. Its full amount goes direct, the
                            // reference keeps the rest, and the item is left at zero. It is also
                            // not added to the new list.
                            referenceItem.Qte -= iterator.Qte;
                            nouvelleListe.Add(new TransitDetail(referenceItem.MagE, iterator.MagR, iterator.Qte));
                            iterator.Qte = 0;
                        }
                    }
                    else
                        nouvelleListe.Add(iterator);
                }
                // Merges items with the same sending and receiving shop into the first one met,
                // leaving the other at zero. The list itself is not changed during these loops.
                foreach (TransitDetail item in nouvelleListe)
                {
                    foreach (TransitDetail item2 in nouvelleListe)
                    {
                        if (item != item2)
                        {
                            if (item.MagE == item2.MagE && item.MagR == item2.MagR)
                            {
                                item.Qte += item2.Qte;
                                item2.Qte = 0;
                            }
                        }
                    }
                }
                //on vire les zéro qui ont été rajouté
                List<TransitDetail> listeaSuppr = new List<TransitDetail>();
                // Items at zero, whether used-up references or merged duplicates, are removed in a
                // second pass so the list is not changed while it is being walked.
                foreach (TransitDetail item in nouvelleListe)
                {
                    if (item.Qte == 0)
                        listeaSuppr.Add(item);
                }
                foreach(TransitDetail item in listeaSuppr)
                    nouvelleListe.Remove(item);

                // The caller's list is refilled in place, which is how OptimizeTransfertForCritmod
                // sees the result without using the return value.
                liste.Clear();
                liste.AddRange(nouvelleListe.ToArray());

                // Any change can create new chains, so the scan starts again from the first item.
                if (modify)
                    return _FactorisationTransfert(liste, 0);

                index++;
                if (index < liste.Count)
                    return _FactorisationTransfert(liste, index);
            }
            return liste;
        }

        #region Enregistrement/Validation

        public Instructions Enregistrer(ProgressTraitment saveTraitment, ISqlConnectionsPool sqlPool)
        {
            Instructions instructions = new Instructions();
            TLigTra newLigne;
            try
            {
                // Holds the lock for the whole save so the lines cannot change while their
                // instructions are built.
                Monitor.Enter(_MutexTransfert);
                // A new log is started on every save, replacing any writer set through
                // SetLogWriter.
                _LogWriter = new LogWriter(LoadPack.Translate("Enregistrement du bon de transfert"), TypeLogApplicatif.ENREGISTREMENT_TRANSFERT);
                _LogWriter.DateTime = DateTime.Now;
                // The header's line list is filled only for this call and emptied again before
                // returning.
                _EnteteTra.LigTras.Clear();
                foreach (ManageTransfertLigne ligne in _LignesTra.Values)
                {
                    // A null result means the line has nothing to write, and it is left out of the
                    // header.
                    newLigne = ligne.Enregistrer(saveTraitment, sqlPool, _LogWriter, this.UserParams.Comportement.TailleDecimal);
                    if (newLigne != null)
                    {
                        if (ligne.bMonnaiesDifferentes)
                            _LogWriter.Add(LoadPack.StringFormat("Vous avez effectué un transfert entre deux magasins ayant des monnaies différentes : du magasin «{0}» vers «{1}»", ligne.MagE.ToString(this.UserParams), ligne.MagR.ToString(this.UserParams)), Typeligne.Warning);
                        // Each written line is tied to the header's current internal number.
                        newLigne.No_EntTra = _EnteteTra.No_Interne;
                        _EnteteTra.LigTras.Add(newLigne);
                    }
                }
                // A new transfer with no line to write returns empty Instructions and no log. A
                // transfer that already exists always rewrites its header and log.
                if (_EnteteTra.LigTras.Count > 0 || this.Exists)
                {
                    instructions.Add(_EnteteTra.InstructionWrite());
                    instructions.Add(_LogWriter.InstructionsWrite());
                }
                // Runs after InstructionWrite has been built from the filled list, so the header
                // does not keep lines between saves.
                _EnteteTra.LigTras.Clear();
                return instructions;
            }
            finally
            {
                Monitor.Exit(_MutexTransfert);
            }
        }

        public Instructions Cloturer()
        {
            // setup instruction
            Instructions instruction = new Instructions();
            // Only builds the update that sets the header's maj to CLOTURE. _EnteteTra itself is
            // left unchanged, so Statut still shows the old value.
            instruction.Add(new InstructionUpdate("enttra",
                new Field[] {
                    new Field("no_enttra", _EnteteTra.No_Interne),
                    new Field("maj", (int)OpMaj.CLOTURE)
                },
                _EnteteTra.No_Interne
            ));

            return instruction;
        }

        public List<ManageTransfertLigne> GetLinesToMaj(ProgressTraitment majTraitment, ISqlConnectionsPool sqlPool, MiseAJourArgs args)
        {
            List<ManageTransfertLigne> filteredLignes;
            List<string> filteredNoLigTra;
            //récupère les lignes dans la variable de sortie filteredLignes et filteredNoLigTra
            GetLinesToMaj(majTraitment, sqlPool, args, out filteredLignes, out filteredNoLigTra);
            return filteredLignes;
        }

        private void GetLinesToMaj(ProgressTraitment majTraitment, ISqlConnectionsPool sqlPool, MiseAJourArgs args, out List<ManageTransfertLigne> filteredLignes, out List<string> filteredNoLigTra)
        {
            // Fills _LignesTra with the candidate lines from the database first, then filters
            // every line in memory. The in-memory pass also applies filters that the NoLigTras
            // branch never put into SQL.
            filteredLignes = new List<ManageTransfertLigne>();
            filteredNoLigTra = new List<string>();

            List<string> no_ligtras = null;
            // Explicit line numbers take priority, and every other selector is then only applied
            // in memory.
            if (args.NoLigTras != null)
            {
                no_ligtras = new List<string>();
                no_ligtras.AddRange(args.NoLigTras);
                SQLDirectReader readligne = new SQLDirectReader(sqlPool);
                // Lines are loaded inside the callback because GetLigneByNoLigTra needs a reader
                // that is already open.
                readligne.RawTraitement +=
                    delegate(SQLDirectReader Reader)
                    {
                        foreach (string noLigneTransfert in no_ligtras)
                            this.GetLigneByNoLigTra(readligne, sqlPool, noLigneTransfert);
                    };
                readligne.Execute(majTraitment);
            }
            else
            {
                #region récupération in

                // Text values are quoted after EchapperSql. The code range values are Int64, so
                // they are formatted straight into the query.
                string requeteGetNoLigtra = string.Format("SELECT l.no_ligtra FROM ligtra AS l WHERE l.no_enttra = '{0}'", EchapperSql(args.NoEntTra));
                if (args.NoMagasinE != null)
                    requeteGetNoLigtra += string.Format(" AND l.no_magasind = '{0}'", EchapperSql(args.NoMagasinE));
                if (args.NoMagasinR != null)
                    requeteGetNoLigtra += string.Format(" AND l.no_magasinc = '{0}'", EchapperSql(args.NoMagasinR));
                if (args.CodeLigTraDebut != null)
                    requeteGetNoLigtra += string.Format(" AND l.code_ligne >= '{0}'", args.CodeLigTraDebutInt64);
                if (args.CodeLigTraFin != null)
                    requeteGetNoLigtra += string.Format(" AND l.code_ligne <= '{0}'", args.CodeLigTraFinInt64);

                no_ligtras = new List<string>();
                SQLDirectReader readNoLigtra = new SQLDirectReader(sqlPool, requeteGetNoLigtra);
                readNoLigtra.DatasTraitment += delegate(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
                {
                    // CancelCheck runs on each row so a long read can be stopped through the
                    // processing object.
                    while (SqlDataResult.DataReader.Read())
                    {
                        Reader.CancelCheck();
                        no_ligtras.Add(SqlDataResult.DataReader.GetString(0));
                    }
                };
                readNoLigtra.Execute(majTraitment);

                #endregion
                //on récupère bien toutes les lignes à partir ddes n-ligtra récupérés
                SQLDirectReader readligne = new SQLDirectReader(sqlPool);
                readligne.RawTraitement +=
                    delegate(SQLDirectReader Reader)
                    {
                        foreach (string noLigneTransfert in no_ligtras)
                            this.GetLigneByNoLigTra(readligne, sqlPool, noLigneTransfert);
                    };
                readligne.Execute(majTraitment);
            }

            // no_ligtras is set in both branches, so the last filter always applies. Lines in
            // memory whose number was not fetched are dropped even if they pass the other filters.
            foreach (ManageTransfertLigne ligne in _LignesTra.Values)
            {
                // pas déjà clôture
                if (ligne.Statut == OpMaj.CLOTURE)
                    continue;

                // un filtre sur le magasin expéditeur
                if (args.NoMagasinE != null && ligne.NoMagasinE != args.NoMagasinE)
                    continue;
                // un filtre sur le magasin réceptionnaire
                if (args.NoMagasinR != null && ligne.NoMagasinR != args.NoMagasinR)
                    continue;
                // un filtre sur le codeligne
                if (args.CodeLigTraDebut != null && Convert.ToInt64(ligne.CodeLigne) < args.CodeLigTraDebutInt64)
                    continue;
                // un filtre sur le codeligne
                if (args.CodeLigTraFin != null && Convert.ToInt64(ligne.CodeLigne) > args.CodeLigTraFinInt64)
                    continue;
                // un filtre sur les numero de ligne de transfert
                if (no_ligtras != null && !no_ligtras.Contains(ligne.NoLigneTransfert))
                    continue;

                filteredLignes.Add(ligne);
                filteredNoLigTra.Add(ligne.NoLigneTransfert);
            }
        }

        private static string EchapperSql(string valeur)
        {
            // Doubles single quotes so a value cannot end the SQL literal early: l'article becomes
            // l''article. Null passes through, and string.Format then inserts nothing.
            return valeur == null ? null : valeur.Replace("'", "''");
        }

        public Instructions MiseAJour(ProgressTraitment majTraitment, ISqlConnectionsPool sqlPool, MiseAJourArgs args)
        {
            // Same update with no log of which lines were processed.
            return MiseAJour(majTraitment, sqlPool, null, args);
        }

        public Instructions MiseAJour(ProgressTraitment majTraitment, ISqlConnectionsPool sqlPool, LogWriter logWriter, MiseAJourArgs args)
        {
            // A transfer must have been saved, which gives it an internal number, and must be a
            // demand or an internal order before it can be updated.
            if (_EnteteTra.No_Interne == "")
                throw new Exception(LoadPack.Translate("Le transfert doit être sauvé avant d'être mis à jour !"));
            if (_EnteteTra.Flag_OpTra != OpTra.CommandeTransfert && _EnteteTra.Flag_OpTra != OpTra.DemandeTransfert)
                throw new Exception(LoadPack.Translate("Seules les demandes de transferts et les commandes internes peuvent être mises à jour !"));

            List<ManageTransfertLigne> filteredLignes;
            List<string> filteredNoLigTra;
            //récupère les lignes dans la variable de sortie filteredLignes et filteredNoLigTra
            GetLinesToMaj(majTraitment, sqlPool, args, out filteredLignes, out filteredNoLigTra);
            // When no line passes the filters, the only effect is an optional warning, and an
            // empty Instructions is returned further down.
            if (filteredLignes.Count == 0)
            {
                if (logWriter != null)
                    logWriter.Add(LoadPack.Translate("Aucune ligne de transfert à mettre à jour !"), Typeligne.Warning);
            }
            else
            {
                if(logWriter != null)
                    foreach (ManageTransfertLigne ligne in filteredLignes)
                        logWriter.Add(LoadPack.StringFormat("La ligne «{0}» va être mise à jour...", ligne.LibelleCodeLigne), Typeligne.Information);

                //va chercher les qtes en stocks (avant la maj des articles)
                Dictionary<string, Int32> QteStockEDic = new Dictionary<string, int>();
                // Stock is read before any line changes, so each line's MiseAJour sees the sending
                // articles' stock as it was before the update.
                string getStockRequete = string.Format("SELECT a.no_article, a.stock FROM article AS a WHERE a.no_article IN (SELECT d.no_articled FROM dettra AS d WHERE d.no_ligtra IN ({0}))", StringSQL.GenerationIN(filteredNoLigTra));
                SQLDirectReader getStockSR = new SQLDirectReader(sqlPool, getStockRequete);
                getStockSR.DatasTraitment += getQteStockE_DatasTraitment;
                getStockSR.ContextData = QteStockEDic;
                // The dictionary travels as ContextData. getQteStockE_DatasTraitment keeps the
                // first value read for each article.
                getStockSR.Execute(majTraitment);

                //si on arrive a aller jusque la c'est que nos sélecteurs sont bons on peux donc aller planter le transfert !
                Instructions instructions = new Instructions();

                foreach (ManageTransfertLigne ligne in filteredLignes)
                {
                    // Each line uses the stock snapshot and the options to fill its transferred,
                    // cancelled and error quantities, which the steps below read.
                    ligne.MiseAJour(QteStockEDic, args);
                }

                // Saves all lines, updated ones included. This replaces _LogWriter, but the
                // logWriter parameter is a separate object and stays as it is.
                instructions.Add(Enregistrer(majTraitment, sqlPool));

                // Bit test on the option flags. Nothing from here on runs unless remainders are to
                // become a new demand transfer.
                if ((args.Options & (OptionsMiseAJour.GenererDemandeTransfertAvecReliquats)) > 0)
                {
                    // These three maps make sure each order header, line and detail is inserted
                    // once, however many transfer details feed it.
                    Dictionary<MiseAJourEntCdeKey, InstructionInsert> entcde = new Dictionary<MiseAJourEntCdeKey, InstructionInsert>();
                    Dictionary<MiseAJourLigCdeKey, InstructionInsert> ligcde = new Dictionary<MiseAJourLigCdeKey, InstructionInsert>();
                    Dictionary<MiseAJourDetCdeKey, InstructionInsert> detcde = new Dictionary<MiseAJourDetCdeKey, InstructionInsert>();

                    InfosMagasins magasins = InfosMagasin.CreateFromBase(majTraitment, sqlPool, null);

                    #region recup des modèles-fournisseurs si besoin
                    Dictionary<string, string> priorite_modele = null;
                    // Supplier orders need a brand-to-supplier map. It is built only when that
                    // option is also set, and stays null otherwise.
                    if ((args.Options & (OptionsMiseAJour.GenererCommandesFournisseur)) > 0)
                    {
                        priorite_modele = new Dictionary<string, string>();
                        Dictionary<string, List<string>> reliquatsMarqueFournisseurs = new Dictionary<string, List<string>>();

                        List<string> priorite_fournisseur = new List<string>();
                        // Copied because the reader callback appends any supplier it meets that is
                        // not already listed. Such suppliers end up after the requested ones, with
                        // the lowest priority.
                        foreach (string no_fournisseur in args.PrioriteFournisseurs)
                        {
                            priorite_fournisseur.Add(no_fournisseur);
                        }

                        List<string> no_critmods = new List<string>();

                        // Only critmods with quantities left in error are looked up, which keeps
                        // the IN list small.
                        foreach (ManageTransfertLigne ligne in filteredLignes)
                        {
                            if (ligne.CalculTotalQuantiteEnErreurMiseAJour() > 0)
                            {
                                no_critmods.Add(ligne.NoCritmod);
                            }
                        }

                        SQLDirectReader readLienFourMarques = new SQLDirectReader(sqlPool, string.Format(
                            "SELECT DISTINCT lfm.no_fournisseur, lfm.no_marque FROM lienfourmarque AS lfm "
                            + "LEFT JOIN modele AS m ON (m.no_marque = lfm.no_marque) "
                            + "LEFT JOIN critmod AS c ON (c.no_modele = m.no_modele) "
                            + "WHERE c.no_critmod IN ({0})"
                            , StringSQL.GenerationIN(no_critmods)
                            ));
                        readLienFourMarques.DatasTraitment += readLienFourMarques_DatasTraitment;
                        // Both collections are handed to the callback as ContextDatas[0] and [1],
                        // in that order.
                        readLienFourMarques.Execute(majTraitment, priorite_fournisseur, reliquatsMarqueFournisseurs);

                        // on enregistre les fournisseurs dans l'ordre de priorité
                        foreach (string resa in priorite_fournisseur)
                        {
                            // Walks suppliers in priority order, and each brand keeps the first
                            // supplier that carries it. Example: priorities [F1] with rows
                            // (F2,M1), (F1,M1), (F1,M2) give M1→F1 and M2→F1; F2 gets no brand.
                            if (reliquatsMarqueFournisseurs.ContainsKey(resa))
                            {
                                foreach (string distinct_no_marque in reliquatsMarqueFournisseurs[resa])
                                {
                                    if (!priorite_modele.ContainsKey(distinct_no_marque))
                                        priorite_modele.Add(distinct_no_marque, resa);
                                }
                            }
                        }
                    }
                    #endregion

                    #region Creation transfert après montée en ligne...
                    //Creation transfert après montée en ligne...
                    //infos de calcul du coef pa moyen sur le transfert

                    OptionTra MATOptionTra = new OptionTra(this.UserParams);
                    // The remainder transfer reads its own copy of the options instead of sharing
                    // this one's.
                    MATOptionTra.Lecture(majTraitment, sqlPool);

                    // Built through the private constructor, so it has no collection object. Its
                    // collection number, purchase coefficient and entry type are copied from this
                    // header. Its date comes from the arguments, and its label names this
                    // transfer's code.
                    ManageTransfert transfert = new ManageTransfert(this.UserParams, MATOptionTra);
                    transfert._EnteteTra.Coef_Pa = _EnteteTra.Coef_Pa;
                    transfert._EnteteTra.Date_Ent = args.DateNouvelleDemandeTransfert;
                    transfert._EnteteTra.Code_Ent = "";
                    transfert._EnteteTra.Flag_OpTra = OpTra.DemandeTransfert;
                    transfert._EnteteTra.Flag_TypeTra = _EnteteTra.Flag_TypeTra;
                    transfert._EnteteTra.Libelle = LoadPack.StringFormat("Reliquats du transfert n°{0}", ProcedureFormatage.PCode(this.UserParams, _EnteteTra.Code_Ent));
                    transfert._EnteteTra.No_Collection = _EnteteTra.No_Collection;
                    #endregion
                    foreach (ManageTransfertLigne ligne in filteredLignes)
                    {
                        // Only lines with quantities still in error after the update get a
                        // remainder line.
                        if (ligne.CalculTotalQuantiteEnErreurMiseAJour() > 0)
                        {
                            // on récupère les infos necessaires pour le reliquat sur la ligne recepteur
                            WorkEnvironment WE = new WorkEnvironment(magasins, transfert);
                            // A new environment per line, set up for this line's critmod, supplies
                            // the model, critmod and per-size articles used below.
                            WE.SetupForNoCritmod(majTraitment, sqlPool, ligne.NoCritmod);

                            // Keeps the same sending and receiving shops as the original line,
                            // looked up in the shop list loaded above.
                            ManageTransfertLigne newLigneToRecv = transfert.CreerNouvelleLigne(magasins.GetByNo(ligne.NoMagasinE), magasins.GetByNo(ligne.NoMagasinR), WE.CritMod);
                            foreach (ManageTransfertDetail newDetailToRecv in ligne)
                            {
                                // Each size carries over only the quantity not transferred, with
                                // no checks, since these amounts were already accepted on the
                                // original line.
                                newLigneToRecv.ModifierQteATransfererSansControle(
                                    WE.GetArticleForMagasinAndTaille(ligne.NoMagasinE, newDetailToRecv.NoLibTaille),
                                    WE.GetArticleForMagasinAndTaille(ligne.NoMagasinR, newDetailToRecv.NoLibTaille),
                                    newDetailToRecv.QteNonTransfereeApresMiseAJour);
                            }

                            if ((args.Options & (OptionsMiseAJour.GenererCommandesFournisseur)) > 0)
                            {
                                foreach (ManageTransfertDetail detailManageTransfert in ligne)
                                {
                                    // An order detail is made only for sizes with a cancelled
                                    // quantity.
                                    if (detailManageTransfert.QteEnAnnulation > 0)
                                    {
                                        // A brand with no supplier stops the whole update with an
                                        // exception, and none of the instructions built so far are
                                        // returned.
                                        if(!priorite_modele.ContainsKey(WE.Modele.No_Marque))
                                            throw new Exception(LoadPack.StringFormat("Il n'y a pas de fournisseur associé à marque {0} !",
                                                "[(MARQUE " + WE.Modele.No_Marque + ")]"));

                                        // One order header per sending shop and chosen supplier.
                                        MiseAJourEntCdeKey entkey = new MiseAJourEntCdeKey(ligne.NoMagasinE, priorite_modele[WE.Modele.No_Marque]);
                                        InstructionInsert instEntCde = null;
                                        if (!entcde.ContainsKey(entkey))
                                        {
                                            // The header is built with maj set to CLOTURE and its
                                            // code and multi values left to the AutoCalCul
                                            // entries.
                                            instEntCde = new InstructionInsert("entcde",
                                                new Field[] {
                                                    new Field("no_collection", this.UserParams.Comportement.CollectionDefaut),
                                                    new Field("no_fournisseur", entkey.NoFournisseur),
                                                    new Field("no_magasin", entkey.NoMagasinE),
                                                    new Field("date_ent", DateTime.Now),
                                                    new Field("libelle", LoadPack.StringFormat("Commande pour reliquats du transfert n°{0}", ProcedureFormatage.PCode(this.UserParams, _EnteteTra.Code_Ent))),
                                                    new Field("coef_pa", 1),
                                                    new Field("maj", Convert.ToInt32(OpMaj.CLOTURE)),
                                                    new Field("flag_type", 256.ToString())
                                                },
                                                new AutoCalCul[] {
                                                    new AutoCode("code_ent", "no_collection", ""),
                                                    new AutoMulti("entmulti")
                                                });
                                            entcde.Add(entkey, instEntCde);
                                        }
                                        else
                                            instEntCde = entcde[entkey];


                                        #region transfert avec resto
                                        MiseAJourLigCdeKey ligkey = new MiseAJourLigCdeKey(entkey, WE.CritMod.No_Interne);
                                        InstructionInsert instLigCde = null;
                                        if (!ligcde.ContainsKey(ligkey))
                                        {
                                            // The line is nested inside the header's Instructions,
                                            // and details are nested inside the line's. This is
                                            // why only headers are added to the result at the end.
                                            instLigCde = new InstructionInsert("ligcde",
                                                new Field[] {
                                                    new Field("no_entcde", ""),
                                                    new Field("no_critmod", WE.CritMod.No_Interne),
                                                    new Field("date_liv", args.DateCommandeFournisseur)
                                                },
                                                new AutoCalCul[] {
                                                    new AutoCode("code_ligne", "no_entcde", ""),
                                                    new AutoMulti("ligmulti")
                                                });
                                            
                                            ligcde.Add(ligkey, instLigCde);

                                            instEntCde.Instructions.Add(instLigCde);
                                        }
                                        else
                                            instLigCde = ligcde[ligkey];
                                        #endregion
                                        #region transfert détail
                                        // The order is for the sending shop's article in this
                                        // size.
                                        InfosArticle artE = WE.GetArticleForMagasinAndTaille(ligne.NoMagasinE, detailManageTransfert.NoLibTaille);

                                        MiseAJourDetCdeKey detkey = new MiseAJourDetCdeKey(ligkey, artE.No_Article);
                                        InstructionInsert instDetCde = null;
                                        if (!detcde.ContainsKey(detkey))
                                        {
                                            // Each multiplier starts at 1 and becomes the rate
                                            // plus one for the matching tax type: a rate of 0.2
                                            // gives 1.2. A later tax of the same type replaces an
                                            // earlier one.
                                            decimal taxe1 = 1;
                                            decimal taxe2 = 1;
                                            foreach (LTaxe taxe in artE.Taxes)
                                            {
                                                switch (taxe.TypeTaxe)
                                                {
                                                    case TypeTaxe.TVA:
                                                        taxe1 = taxe.TauxTaxe.Taux + 1;
                                                        break;
                                                    case TypeTaxe.TVA_NF:
                                                        taxe2 = taxe.TauxTaxe.Taux + 1;
                                                        break;
                                                }
                                            }
                                            // The quantity starts at 0 and is increased below on
                                            // every pass, including this first one.
                                            instDetCde = new InstructionInsert("detcde",
                                                new Field[] {
                                                    new Field("no_article", artE.No_Article),
                                                    new Field("qt_cde", 0),
                                                    new Field("pa", artE.PA),
                                                    new Field("pa_hc", artE.PAHC),
                                                    new Field("pv", artE.PV),
                                                    new Field("taxe1", taxe1),
                                                    new Field("taxe2", taxe2)
                                                });
                                            detcde.Add(detkey, instDetCde);
                                            instLigCde.Instructions.Add(instDetCde);
                                        }
                                        else
                                            instDetCde = detcde[detkey];

                                        Field instDetCdeQte = instDetCde.Fields.ReturnObject("qt_cde");
                                        // The value starts as the integer 0 and is kept as a
                                        // string afterwards; Convert.ToInt32 reads both. It adds
                                        // the quantity not transferred: 0 then 2 gives "2", and a
                                        // later 3 gives "5".
                                        instDetCdeQte.Value = (Convert.ToInt32(instDetCdeQte.Value) + detailManageTransfert.QteNonTransfereeApresMiseAJour).ToString();
                                        #endregion
                                    }
                                }
                            }
                        }
                    }
                    // Only order headers are added, since their lines and details are nested
                    // inside them. The remainder transfer's save comes after the supplier orders.
                    foreach (InstructionInsert inst in entcde.Values)
                        instructions.Add(inst);
                    instructions.Add(transfert.Enregistrer(majTraitment, sqlPool));
                }
                return instructions;
            }
            return new Instructions();
        }

        private void readLienFourMarques_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // ContextDatas[0] is the supplier priority list; suppliers not yet in it are appended
            // in the order read.
            List<string> no_fournisseurActifs = (List<string>)Reader.ContextDatas[0];
            // ContextDatas[1] maps each supplier to its distinct brands, which MiseAJour then
            // walks in priority order.
            Dictionary<string, List<string>> reliquat_marque_fournisseurs = (Dictionary<string, List<string>>)Reader.ContextDatas[1];
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                string no_fournisseur = SqlDataResult.DataReader.GetString(0);
                string no_marque = SqlDataResult.DataReader.GetString(1);

                if (!no_fournisseurActifs.Contains(no_fournisseur))
                    no_fournisseurActifs.Add(no_fournisseur);
                if (!reliquat_marque_fournisseurs.ContainsKey(no_fournisseur))
                    reliquat_marque_fournisseurs.Add(no_fournisseur, new List<string>());
                List<string> distinct_no_marque = reliquat_marque_fournisseurs[no_fournisseur];
                if (!distinct_no_marque.Contains(no_marque))
                    distinct_no_marque.Add(no_marque);
            }
        }

        private void getQteStockE_DatasTraitment(SQLDirectReader Reader, SQLReaderResult SqlDataResult)
        {
            // Keyed by article number. A repeated row does not overwrite the first stock value
            // read.
            Dictionary<string, Int32> QteStockEDic = (Dictionary<string, Int32>)Reader.ContextData;
            while (SqlDataResult.DataReader.Read())
            {
                Reader.CancelCheck();
                if (!QteStockEDic.ContainsKey(SqlDataResult.DataReader.GetString(0)))
                    QteStockEDic.Add(SqlDataResult.DataReader.GetString(0), SqlDataResult.DataReader.GetInt32(1));
            }
        }
        #endregion

        #region Gestion (clone) Lignes

        private DictionaryLigne CloneLignes(DictionaryLigne original)
        {
            DictionaryLigne retour = new DictionaryLigne();
            // Keys are copied and each line is cloned, so the copy and the original can be changed
            // separately.
            foreach (KeyValuePair<ManageTransfertLigneKey, ManageTransfertLigne> htnp in original)
                retour.Add(htnp.Key, htnp.Value.Clone());
            return retour;
        }

        public void Commit()
        {
            // Takes a clone, so later edits to _LignesTra do not reach the snapshot.
            _LignesTraLastCommitted = CloneLignes(_LignesTra);
        }

        public void Rollback()
        {
            // Restores a clone and keeps the snapshot, so Rollback can be called again. Line
            // objects callers obtained earlier are no longer part of the transfer.
            _LignesTra = CloneLignes(_LignesTraLastCommitted);
        }

        public void Clear()
        {
            // Empties both the live lines and the snapshot. The header is left as it is.
            _LignesTra.Clear();
            _LignesTraLastCommitted.Clear();
        }

        #endregion
    }
}
