/*
 * Base class for a business object made of several class tables, which it loads from and saves to
 * the database while notifying subscribed events and registered plugins at fixed points. A derived
 * class supplies the tables through NewClass and its validation rules through ListCheckData. Load
 * takes MutexRead, raises the before-load hooks, reads every table with one shared
 * ContexteDeLecture and where list, checks the where clauses, then raises the after-load hooks and
 * records the outcome in ReadStatus. Saving runs BeginTransation, which validates and then holds
 * MutexRead across calls, then BlockSauvegarde, which writes modified tables and sends their
 * instructions to the replicator in blocks, and finally Commit or RollBack, which release the
 * lock. Plugins and the magic-number lookup live in a ContexteCMetier that a child object shares
 * with its parent.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using LoadResources;
using logger;
using DalvaFen;
using DalvaFen.Constantes;
using RepGestionBase;
using RepGestionBase.Replication;
using RepGestionBase.Utilitaire;
using TemplateObjet;
using TemplateObjet.ParamsControl;

namespace RepMetier
{
    /// <summary>
    /// Classe de base des metiers
    /// </summary>
    public abstract class CMetier: IMetier
    {
        /// <summary>
        /// States recorded in ReadStatus: NonLue before any successful read, after a failed load or
        /// after a save that resets a deleted object; Encours while a load runs; Lue after a
        /// successful load or a reloading save.
        /// </summary>
        [Flags]
        public enum SqlPCState
        {
            NonLue    = 0,
            Encours   = 1,
            Lue       = 2,
        }

        /// <summary>
        /// Code d'erreur de validation applicative
        /// </summary>
        private const int ErreurValidationApplication = 16777379;

        #region variable
        /// <summary>
        /// Argument of EvCheckData, raised once per error code found by ListCheckData; a handler
        /// sets ForceValidation to accept that error, and CheckData succeeds only if every error is
        /// accepted this way or there are none.
        /// </summary>
        public class CheckDataEventArgs : EventArgs
        {
            /// <summary>
            /// Description de l'erreur du controle
            /// </summary>
            public int Erreur = 0;
            /// <summary>
            /// Permet de forcer la validation de l'erreur et de la valider (false de base)
            /// </summary>
            public bool ForceValidation = false;

            public CheckDataEventArgs()
            {}

            public CheckDataEventArgs(int Erreur) 
            {
                this.Erreur = Erreur;
            }

            /// <summary>
            /// Codes d'erreur du contrôle des monnaies et parités (MetierMonnaiesParites.ListCheckData)
            /// </summary>
            public enum TypeOfError
            {
                NO_MONNAIE = 1,
                PARITE_NULLE = 2
            }
        }

        /// <summary>
        /// Base argument of the events raised here, carrying the object that raised them.
        /// </summary>
        public class MetierEventArgs : EventArgs
        {
            public readonly CMetier Metier = null;

            public MetierEventArgs(CMetier Metier)
            {
                this.Metier = Metier;
            }
        }

        /// <summary>
        /// Adds the ContexteMetier passed to the load or save that raised the event;
        /// EvAvantSauvegarde uses this type.
        /// </summary>
        public class ContexteMetierEventArgs: MetierEventArgs
        {
            public readonly ContexteMetier ContexteMetier = null;

            public ContexteMetierEventArgs(ContexteMetier ContexteMetier, CMetier Metier)
                :base(Metier)
            {
                this.ContexteMetier = ContexteMetier;
            }
        }

        /// <summary>
        /// Argument of EvApresSauvegarde and EvApresSauvegardeAvantCommit, carrying the NoReturns
        /// collected so far from the replicator sends (and, after the commit, the commit result)
        /// plus the save's ContexteDeSauvegarde.
        /// </summary>
        public class ContexteMetierNoReturnsEventArgs : ContexteMetierEventArgs
        {
            public readonly NoReturns NoReturns = null;

            public readonly ContexteDeSauvegarde ContexteDeSauvegarde = null;

            public ContexteMetierNoReturnsEventArgs(ContexteMetier ContexteMetier, CMetier Metier, NoReturns NoReturns, ContexteDeSauvegarde ContexteDeSauvegarde)
                : base(ContexteMetier, Metier)
            {
                this.NoReturns = NoReturns;
                this.ContexteDeSauvegarde = ContexteDeSauvegarde;
            }
        }

        /// <summary>
        /// Argument of EvAvantLoad and EvApresLoad; ChampWheres is the same list object handed to
        /// every table's Read, so a before-load handler that changes it changes the list each Read
        /// receives, and ContexteDeLecture is the reading context shared by the whole load.
        /// </summary>
        public class ContexteMetierForLoadEventArgs : ContexteMetierEventArgs
        {
            public readonly List<ChampWhere> ChampWheres = null;

            public readonly ContexteDeLecture ContexteDeLecture = null;

            /// <summary>
            /// Lookup by alias built from ChampWheres on the first ReturnCondition call and reused
            /// afterwards.
            /// </summary>
            private Dictionary<string, ChampWhere> _DicWhere = null;
            public ContexteMetierForLoadEventArgs(ContexteMetier ContexteMetier, CMetier Metier, List<ChampWhere> ChampWheres, ContexteDeLecture ContexteDeLecture)
                : base(ContexteMetier, Metier)
            {
                this.ChampWheres = ChampWheres;
                this.ContexteDeLecture = ContexteDeLecture;
            }

            /// <summary>
            /// Retourne la condition (sans le where) pour un Alias donnée
            /// </summary>
            /// <param name="Alias"></param>
            /// <returns></returns>
            public string ReturnCondition(string Alias)
            {
                // Built on first use only; an alias without a clause yields an empty string, not
                // an exception.
                if (_DicWhere == null)
                    _DicWhere = ChampWhere.DicChampWhere(ChampWheres);
                if (_DicWhere.ContainsKey(Alias))
                    return _DicWhere[Alias].Condition;
                else
                    return "";
            }
        }

        /// <summary>
        /// Contient les class de chaque CMetier
        /// </summary>
        public class ContexteCMetier
        {
            /// <summary>
            /// Plugins keyed first by alias, then by the plugin's runtime type name, so each alias
            /// holds at most one plugin of a given type.
            /// </summary>
            internal readonly Dictionary<string, Dictionary<string, PluginMetier>> PluginMetiers = new Dictionary<string, Dictionary<string, PluginMetier>>();

            /// <summary>
            /// Permet de retrouver la class à partir d'un code magic
            /// </summary>
            public Dictionary<long, TClassTable> DicMagic = new Dictionary<long, TClassTable>();

            public ContexteCMetier()
            {
            }

            /// <summary>
            /// Looks up DicMagic by the Magic value of the number and returns null when it is not
            /// registered.
            /// </summary>
            public TClassTable GetClassTable(MagicNumber MagicNumber)
            {
                if (DicMagic.ContainsKey(MagicNumber.Magic))
                    return DicMagic[MagicNumber.Magic];
                else
                    return null;
            }
        }

        /// <summary>
        /// Raised in this order by Load: EvAvantLoad, plugins' OnAvantLoad, the reads, plugins'
        /// OnApresLoad, EvApresLoad; by a save: EvAvantSauvegarde, plugins' OnAvantSauvegarde,
        /// EvApresSauvegardeAvantCommit before the commit, plugins' OnApresSauvegarde,
        /// EvApresSauvegarde after it. NewMetier raises EvInitialisation.
        /// </summary>
        public event EventHandler<ContexteMetierEventArgs>         EvAvantSauvegarde         = null;
        public event EventHandler<ContexteMetierForLoadEventArgs>  EvApresLoad               = null;
        public event EventHandler<ContexteMetierForLoadEventArgs>  EvAvantLoad               = null;
        public event EventHandler<ContexteMetierNoReturnsEventArgs>EvApresSauvegarde         = null;
        public event EventHandler<ContexteMetierNoReturnsEventArgs>EvApresSauvegardeAvantCommit = null;
        public event EventHandler<MetierEventArgs>                 EvInitialisation          = null;

        /// <summary>
        /// Raisers for derived classes and the assembly; the methods of this class raise the same
        /// events directly rather than through them.
        /// </summary>
        protected internal void OnApresLoad(ContexteMetier ContexteMetier, List<ChampWhere> ChampWheres, ContexteDeLecture ContexteDeLecture)
        {
            if (EvApresLoad != null)
                EvApresLoad(this, new ContexteMetierForLoadEventArgs(ContexteMetier, this, ChampWheres, ContexteDeLecture));
        }

        protected internal void OnAvantSauvegarde(ContexteMetier ContexteMetier)
        {
            if (EvAvantSauvegarde != null)
                EvAvantSauvegarde(this, new ContexteMetierEventArgs(ContexteMetier, this));
        }

        protected internal void OnAvantLoad(ContexteMetier ContexteMetier, List<ChampWhere> ChampWheres, ContexteDeLecture ContexteDeLecture)
        {
            if (EvAvantLoad != null)
                EvAvantLoad(this, new ContexteMetierForLoadEventArgs(ContexteMetier, this, ChampWheres, ContexteDeLecture));
        }

        protected internal void OnApresSauvegarde(ContexteMetier ContexteMetier, NoReturns NoReturns, ContexteDeSauvegarde ContexteDeSauvegarde)
        {
            if (EvApresSauvegarde != null)
                EvApresSauvegarde(this, new ContexteMetierNoReturnsEventArgs(ContexteMetier, this, NoReturns, ContexteDeSauvegarde));
        }

        protected internal void OnInitialisation()
        {
            if (EvInitialisation != null)
                EvInitialisation(this, new MetierEventArgs(this));
        }



        /// <summary>
        /// Permet de suprimer tous les plugins enregistrés par cette instance
        /// </summary>
        public void ClearPlugin()
        {
            // Clears the ContexteCMetier this object uses, which after NewMetier(Parent) is the
            // parent's, so the parent's plugins are removed too.
            _ContexteCMetier.PluginMetiers.Clear();
        }
        /// <summary>
        /// Ajoute un plugin
        /// </summary>
        /// <param name="PluginMetier"></param>
        public void AddPlugin(PluginMetier PluginMetier)
        {
            // Creates the alias bucket on first use; the Add below throws ArgumentException if a
            // plugin of the same type name is already registered for this alias.
            if (!_ContexteCMetier.PluginMetiers.ContainsKey(PluginMetier._Alias))
            {
                _ContexteCMetier.PluginMetiers.Add(PluginMetier._Alias, new Dictionary<string, PluginMetier>());
            }
            _ContexteCMetier.PluginMetiers[PluginMetier._Alias].Add(PluginMetier.GetType().Name, PluginMetier);
        }
        /// <summary>
        /// Supprime un plugin de cette instance
        /// </summary>
        /// <param name="PluginMetier"></param>
        public void RemovePlugin(PluginMetier PluginMetier)
        {
            if (_ContexteCMetier.PluginMetiers.ContainsKey(PluginMetier._Alias))
            {
                // Removing the last plugin of an alias also drops the alias, so these methods
                // leave no empty bucket behind.
                if (_ContexteCMetier.PluginMetiers[PluginMetier._Alias].ContainsKey(PluginMetier.GetType().Name))
                    _ContexteCMetier.PluginMetiers[PluginMetier._Alias].Remove(PluginMetier.GetType().Name);
                if (_ContexteCMetier.PluginMetiers[PluginMetier._Alias].Count == 0)
                    _ContexteCMetier.PluginMetiers.Remove(PluginMetier._Alias);
            }
        }

        /// <summary>
        /// Supprime un plugin d'un alias et d'un type
        /// </summary>
        /// <param name="Alias"></param>
        /// <param name="TypePlugin"></param>
        public void RemovePlugin(string Alias, string TypePlugin)
        {
            // Same as the instance overload but by alias and type name; unknown keys are ignored.
            if (_ContexteCMetier.PluginMetiers.ContainsKey(Alias))
            {
                if (_ContexteCMetier.PluginMetiers[Alias].ContainsKey(TypePlugin))
                    _ContexteCMetier.PluginMetiers[Alias].Remove(TypePlugin);
                if (_ContexteCMetier.PluginMetiers[Alias].Count == 0)
                    _ContexteCMetier.PluginMetiers.Remove(Alias);
            }
        }

        /// <summary>
        /// Supprime tous les plugins d'un alias donné
        /// </summary>
        /// <param name="Alias"></param>
        public void RemovePlugin(string Alias)
        {
            if (_ContexteCMetier.PluginMetiers.ContainsKey(Alias))
            {
                _ContexteCMetier.PluginMetiers.Remove(Alias);
            }
        }
        /// <summary>
        /// Retourne la liste des plugin par type d'un alias donné
        /// </summary>
        /// <param name="Alias"></param>
        /// <returns></returns>
        public Dictionary<string, PluginMetier> GetPluginMetier(string Alias)
        {
            // Indexer access: an alias with no plugin throws KeyNotFoundException rather than
            // returning null.
            return _ContexteCMetier.PluginMetiers[Alias];
        }
        /// <summary>
        /// Retourne le plugin d'un alias et d'un type donné
        /// </summary>
        /// <param name="Alias"></param>
        /// <param name="TypePlugin"></param>
        /// <returns></returns>
        public PluginMetier GetPluginMetier(string Alias, string TypePlugin)
        {
            // Throws KeyNotFoundException if either the alias or the type name is not registered.
            return _ContexteCMetier.PluginMetiers[Alias][TypePlugin];
        }

        /// <summary>
        /// Permet de retourner un nouveau plugin générique associé à se metier et à l'alias
        /// </summary>
        /// <param name="Alias"></param>
        /// <returns></returns>
        public virtual GenericPluginMetier CreatePluginMetier(string Alias)
        {
            return new GenericPluginMetier(this, Alias);
        }

        /// <summary>
        ///  Contexte partagé du metier (plugins et classes par code magic)
        /// </summary>
        protected ContexteCMetier _ContexteCMetier = new ContexteCMetier();

        /// <summary>
        /// Journal applicatif
        /// </summary>
        private LogWriter _LogWriter = null;

        /// <summary>
        /// Classes tables du metier
        /// </summary>
        protected TClassTable[] ClassTables;

        /// <summary>
        /// Indique que le controle des Where doit se faire dans le load
        /// </summary>
        protected bool IsControleWhere = true;

        /// <summary>
        /// Evenement de post log
        /// </summary>
        public event EventHandler EvPostLog = null;

        /// <summary>
        /// Controle des données
        /// </summary>
        public event EventHandler<CheckDataEventArgs> EvCheckData = null;

        #endregion


        /// <summary>
        /// Default true; Sauvegarde passes it to BeginTransation. When false, no
        /// ContexteMetier.Transaction is opened, and Commit and RollBack skip the commit and the
        /// rollback.
        /// </summary>
        private bool _TransactionClient = true;
        /// <summary>
        /// Indique si la procedure de connexion doit ouvrir un transaction, necessaire pour les transactions imbriquées
        /// </summary>
        protected bool TransactionClient
        {
            get { return _TransactionClient; }
            set { _TransactionClient = value; }
        }

        /// <summary>
        /// Zero sends each block of instructions in one call; a positive value makes
        /// SauvegardeParBlock cut blocks through ConditionCoupureInstruction.
        /// </summary>
        private int _TailleBlockInstructions = 0;
        /// <summary>
        /// Indique une taille max, d'envoi d'instructions au repliquateur, l'envoi est controlé par les jobs
        /// </summary>
        protected int TailleBlockInstructions
        {
            get { return _TailleBlockInstructions; }
            set { _TailleBlockInstructions = value; }
        }

        /// <summary>
        /// Priority and job type (below) given to every replicator send of data instructions; the
        /// application log is sent with HighPriority and JobTypes.LogApplicatif instead.
        /// </summary>
        private RepPriorities _RepPriorities = RepPriorities.Normal;
        protected RepPriorities RepPriorities
        {
            get { return _RepPriorities; }
            set { _RepPriorities = value; }
        }

        /// <summary>
        /// Retourne la priorité, utilisé pour le tunel de log
        /// </summary>
        /// <returns></returns>
        public RepPriorities GetRepPriorities()
        {
            return _RepPriorities;
        }

        private JobTypes _JobTypes = JobTypes.Replication;
        /// <summary>
        /// Indique le type de job de replication à lancer
        /// </summary>
        protected JobTypes JobTypes
        {
            get { return _JobTypes; }
            set { _JobTypes = value; }
        }

        /// <summary>
        /// Passed to each ContexteDeSauvegarde and, when true, makes BlockSauvegarde send each
        /// block with the block's Magasins; when false every send gets an empty array.
        /// </summary>
        private bool _SegmentationMagasin = true;
        /// <summary>
        /// Indique que le metier est segmenté par magasin
        /// </summary>
        protected bool SegmentationMagasin
        {
            get { return _SegmentationMagasin; }
            set { _SegmentationMagasin = value; }
        }

        /// <summary>
        /// Mutex
        /// </summary>
        protected readonly object MutexRead = new object();

        /// <summary>
        /// Etat de readstatus
        /// </summary>
        private SqlPCState _SqlPCState = SqlPCState.NonLue;
        /// <summary>
        /// Read without taking MutexRead, so another thread may see Encours while a load is
        /// running.
        /// </summary>
        public SqlPCState ReadStatus { get { return _SqlPCState; } }

        /// <summary>
        /// Builds the tables immediately. NewMetier calls the abstract NewClass from this base
        /// constructor, so NewClass runs before the body of a derived constructor and cannot rely
        /// on fields that body sets.
        /// </summary>
        public CMetier()
            : this(true)
        { }

        /// <summary>
        /// With Init false, ClassTables stays null until NewMetier is called; Load then returns
        /// without reading, and IsModification, IsCreation and CloneNew would throw
        /// NullReferenceException.
        /// </summary>
        public CMetier(bool Init)
        {
            if (Init)
                NewMetier();
        }

        /// <summary>
        /// Plugins are registered before NewMetier so that each receives OnInitialisation; a null
        /// sequence just skips registration.
        /// </summary>
        public CMetier(IEnumerable<PluginMetier> PluginMetiers)
            : this(false)
        {
            if (PluginMetiers != null)
            {
                foreach (PluginMetier plugin in PluginMetiers)
                    AddPlugin(plugin);
            }
            NewMetier();
        }

        /// <summary>
        /// Same registration as above, with the table build left to the Init flag.
        /// </summary>
        public CMetier(IEnumerable<PluginMetier> PluginMetiers, bool Init)
            : this(false)
        {
            if (PluginMetiers != null)
            {
                foreach (PluginMetier plugin in PluginMetiers)
                    AddPlugin(plugin);
            }
            if (Init)
                NewMetier();
        }

        /// <summary>
        /// Retourne une nouvelle class pour saisir un enregistrement dans la base
        /// </summary>
        public void NewMetier()
        {
            NewMetier(null);
        }

        /// <summary>
        /// créé une nouvelle classe à partir d'un parent
        /// </summary>
        /// <param name="Parent"></param>
        public virtual void NewMetier(TClassTable Parent)
        {
            // With a parent, this object adopts the parent's ContexteCMetier, so plugins,
            // magic-number lookups and later AddPlugin calls are shared between both.
            if (Parent != null)
                _ContexteCMetier = Parent._ContexteCMetier;
            // Replaces all tables, dropping any loaded or edited data; Load and Commit call this
            // to reset after a failure or a deletion.
            ClassTables = NewClass(Parent, _ContexteCMetier);
            if (EvInitialisation != null)
                EvInitialisation(this, new MetierEventArgs(this));
            // Plugins are notified after EvInitialisation subscribers, in dictionary enumeration
            // order.
            foreach (Dictionary<string, PluginMetier> alias in _ContexteCMetier.PluginMetiers.Values)
            {
                foreach (PluginMetier metier in alias.Values)
                    metier.OnInitialisation(this);
            }
        }

        /// <summary>
        /// Indique si une des classes du metier est modifiée
        /// </summary>
        /// <returns></returns>
        public bool IsModification()
        {
            foreach (TClassTable ClassTable1 in ClassTables)
            {
                if (ClassTable1.IsModification)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Indique si une des classes du metier est en création
        /// </summary>
        /// <returns></returns>
        public bool IsCreation()
        {
            foreach (TClassTable ClassTable1 in ClassTables)
            {
                if (ClassTable1.IsCreation)
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Vide une classe table
        /// </summary>
        /// <param name="ClassTable"></param>
        protected virtual void Clear(TClassTable ClassTable)
        {
            ClassTable.Clear();
        }

        /// <summary>
        /// Duplique le metier en nouvel enregistrement, hors tables de lien
        /// </summary>
        public virtual void CloneNew()
        {
            foreach (TClassTable ClassTable1 in ClassTables)
            {
                // Tables of type Lien are left as they are; every other table is turned into a new
                // record by its own CloneNew.
                if (ClassTable1._RefTable.TypeInsWrite != TypeInsWrite.Lien)
                    ClassTable1.CloneNew();
            }
        }

        #region Class du metier

        /// <summary>
        /// Called by every NewMetier with the parent (or null) and the context to share; the array
        /// order is the order in which Load reads and BlockSauvegarde writes tables, and its first
        /// entry is the one RetourRef and InstructionDelete use.
        /// </summary>
        protected abstract TClassTable[] NewClass(TClassTable Parent, ContexteCMetier ContexteCMetier);

        #endregion



        #region classes abstraites controle et description

        /// <summary>
        /// Retourne la liste des erreurs métier
        /// </summary>
        /// <returns></returns>
        public abstract List<int> ListCheckData();

        /// <summary>
        /// Retourne la description de l'erreur
        /// </summary>
        /// <param name="Error"></param>
        /// <returns></returns>
        public virtual string DescriptionError(int Error)
        {
            // Default description is the numeric code itself; BeginTransation joins these texts
            // into its error message.
            return Error.ToString();
        }

        /// <summary>
        /// Controle si les données sont correctes, retourne false si echec
        /// </summary>
        public bool CheckData(out List<int> ListErreur)
        {
            // The out list is the same object as Erreurs, so the caller gets every error even when
            // handlers force them all and the method returns true.
            List<int> Erreurs = new List<int>();
            ListErreur = Erreurs;

            // Any exception from ListCheckData is wrapped in a UEG_Exception carrying the original
            // exception and the validation error code.
            try
            { Erreurs.AddRange(ListCheckData()); }
            catch (Exception e)
            {
                throw new UEG_Exception(e, ErreurValidationApplication, LoadPack.Translate("Donnée incompatible avec l'objet"));
            }
            if (EvCheckData != null)
            {
                // valid starts true and is ANDed with each ForceValidation. Example: errors 3 and
                // 7, handler forces 3 only: valid goes true, then false, and the method falls
                // through to Erreurs.Count == 0, which is false. With no errors the loop does not
                // run and the result is true either way.
                bool valid = true;
                foreach (int errors in Erreurs)
                {
                    CheckDataEventArgs EvArgs = new CheckDataEventArgs(errors);
                    EvCheckData(this, EvArgs);
                    valid &= EvArgs.ForceValidation;
                }
                //si tout à été validé, on retourne true, sinon on continue le controle
                if (valid)
                    return true;
            }
            return Erreurs.Count == 0;
        }

        /// <summary>
        /// Controle si les données sont correctes, l'evenement permet de gérer les controles de donneés
        /// </summary>
        /// <param name="EvCheckData"></param>
        /// <returns></returns>
        public bool CheckData(EventHandler<CheckDataEventArgs> EvCheckData)
        {
            // The handler is attached only for this call and removed in finally even when
            // ListCheckData throws; handlers already subscribed to EvCheckData also run.
            this.EvCheckData += EvCheckData;
            try
            {
                List<int> Erreurs = null;
                return CheckData(out Erreurs);
            }
            finally
            {
                this.EvCheckData -= EvCheckData;
            }
        }

        #endregion


        #region classes virtuelles

        /// <summary>
        /// Retourne la chaine à afficher pour l'identifiant
        /// </summary>
        /// <returns></returns>
        public virtual string RetourRef()
        {
            // Value of the first table's field named by _Comportement._NomNo_Interne; empty when
            // there is no table or the value is null.
            if ((ClassTables != null) && (ClassTables.Length > 0))
            {
                TClassTable Parent = ClassTables[0];
                object Ret = Parent[Parent._Comportement._NomNo_Interne];
                if (Ret == null)
                    return "";
                return Ret.ToString();
            }
            else
                return "";
        }


        /// <summary>
        /// Retourne la définiton de la suppresion
        /// </summary>
        /// <param name="No_Metier"></param>
        /// <param name="Quarantaine"></param>
        /// <returns></returns>
        public virtual Instructions InstructionDelete(string No_Metier, TypeQuarantaine Quarantaine)
        {
            // Requires at least one table: a single quarantine instruction targets the first
            // table's _Table with the given number and quarantine type.
            return new Instructions()
                {
                    new InstructionQuarantaine(ClassTables[0]._Comportement._Table, No_Metier, Quarantaine)
                };
        }
        #endregion

        #region Load
        /// <summary>
        /// Copies the params array into a new list (empty for null), which hooks and reads then
        /// share and may change without touching the caller's array.
        /// </summary>
        internal static List<ChampWhere> _GetListe(ChampWhere[] ChampWheres)
        {
            List<ChampWhere> ChampWheresL = new List<ChampWhere>();
            if (ChampWheres != null)
                ChampWheresL.AddRange(ChampWheres);
            return ChampWheresL;
        }
        /// <summary>
        /// recharge la class à partir d'un passé en paramètre
        /// </summary>
        /// <param name="ContexteMetier"></param>
        public void Load(ContexteMetier ContexteMetier, params ChampWhere[] ChampWheres)
        {
            // Held for the whole load, so it cannot overlap another thread's load or a save opened
            // by BeginTransation on this object; the lock is reentrant, so handlers on the same
            // thread may still call back in.
            lock (MutexRead)
            {
                try 
                {
                    // Returns before the state changes, so ReadStatus keeps its previous value.
                    if (ClassTables == null)
                        return;
                    _SqlPCState = SqlPCState.Encours;
                    // Pending application-log lines from earlier work are discarded before
                    // reading.
                    if (_LogWriter != null)
                        _LogWriter.LigneWriters.Clear();
                    List<ChampWhere> ChampWheresL = _GetListe(ChampWheres);
                    // One reading context for the whole load, passed to every hook and to each
                    // table's Read.
                    ContexteDeLecture ContexteDeLecture = new ContexteDeLecture();
                    if (EvAvantLoad != null)
                        EvAvantLoad(this, new ContexteMetierForLoadEventArgs(ContexteMetier, this, ChampWheresL, ContexteDeLecture));
                    foreach (Dictionary<string, PluginMetier> alias in _ContexteCMetier.PluginMetiers.Values)
                    {
                        foreach (PluginMetier metier in alias.Values)
                            metier.OnAvantLoad(ContexteMetier, this, ChampWheresL, ContexteDeLecture);
                    }
                    // Tables are read in ClassTables order with the same where list.
                    foreach (TClassTable ClassTable1 in ClassTables)
                    {
                        ClassTable1.Read(ContexteMetier.ProgressTraitment, ContexteMetier.Pool, ContexteDeLecture, ChampWheresL);
                    }
                    // Runs after all reads and before the after-load hooks, so a failing clause
                    // aborts the load through the catch below.
                    ControleWhere(ChampWheresL);
                    foreach (Dictionary<string, PluginMetier> alias in _ContexteCMetier.PluginMetiers.Values)
                    {
                        foreach (PluginMetier metier in alias.Values)
                            metier.OnApresLoad(ContexteMetier, this, ChampWheresL, ContexteDeLecture);
                    }
                    if (EvApresLoad != null)
                        EvApresLoad(this, new ContexteMetierForLoadEventArgs(ContexteMetier, this, ChampWheresL, ContexteDeLecture));
                    _SqlPCState = SqlPCState.Lue;
                }
                catch
                {
                    // On any failure the tables are rebuilt empty, so no half-read data stays, and
                    // the original exception is rethrown.
                    NewMetier();
                    _SqlPCState = SqlPCState.NonLue;
                    throw;
                }
            }
        }

        /// <summary>
        /// Each clause whose USE is still false after the reads is reported by its alias as
        /// unknown; clearing IsControleWhere disables the check.
        /// </summary>
        private void ControleWhere(List<ChampWhere> ChampWheres)
        {
            if (!IsControleWhere)
                return;
            foreach (ChampWhere ChampWhere in ChampWheres)
            {
                if (!ChampWhere.USE)
                    throw new UEG_Exception(ErreurValidationApplication, LoadPack.StringFormat("Where d'alias inconnue : {0}", ChampWhere.Alias));
            }
        }


        /// <summary>
        /// Reads one given table instead of all of them, with the same hooks, where check and state
        /// changes as the public Load; unlike it, it neither checks ClassTables for null nor clears
        /// pending log lines.
        /// </summary>
        protected void Load(ContexteMetier ContexteMetier, TClassTable ClassTable, params ChampWhere[] ChampWheres)
        {
            lock (MutexRead)
            {
                try
                {
                    _SqlPCState = SqlPCState.Encours;
                    List<ChampWhere> ChampWheresL = _GetListe(ChampWheres);
                    ContexteDeLecture ContexteDeLecture = new ContexteDeLecture();
                    if (EvAvantLoad != null)
                        EvAvantLoad(this, new ContexteMetierForLoadEventArgs(ContexteMetier, this, ChampWheresL, ContexteDeLecture));
                    foreach (Dictionary<string, PluginMetier> alias in _ContexteCMetier.PluginMetiers.Values)
                    {
                        foreach (PluginMetier metier in alias.Values)
                            metier.OnAvantLoad(ContexteMetier, this, ChampWheresL, ContexteDeLecture);
                    }
                    ClassTable.Read(ContexteMetier.ProgressTraitment, ContexteMetier.Pool, ContexteDeLecture, ChampWheresL);
                    ControleWhere(ChampWheresL);
                    foreach (Dictionary<string, PluginMetier> alias in _ContexteCMetier.PluginMetiers.Values)
                    {
                        foreach (PluginMetier metier in alias.Values)
                            metier.OnApresLoad(ContexteMetier, this, ChampWheresL, ContexteDeLecture);
                    }
                    if (EvApresLoad != null)
                        EvApresLoad(this, new ContexteMetierForLoadEventArgs(ContexteMetier, this, ChampWheresL, ContexteDeLecture));
                    _SqlPCState = SqlPCState.Lue;
                }
                catch
                {
                    // A failure still resets every table through NewMetier, not only the one that
                    // was being read.
                    NewMetier();
                    _SqlPCState = SqlPCState.NonLue;
                    throw;
                }
            }
        }

        /// <summary>
        /// Permet de lire un metier en fonction d'un Data passé en paramètre et non du où, n'est pas géré en transaction
        /// </summary>
        /// <param name="Contexte"></param>
        /// <param name="Data"></param>
        /// <param name="ChampWheres"></param>
        protected void LoadPartiel(ContexteMetier Contexte, object Data, params ChampWhere[] ChampWheres)
        {
            // Raises no load events and notifies no plugins; unlike Load, a failure only sets
            // ReadStatus to NonLue and leaves the tables as _LoadPartiel left them.
            lock (MutexRead)
            {
                try
                {
                    _SqlPCState = SqlPCState.Encours;
                    // The default _LoadPartiel does nothing, so a derived class must override it
                    // for this method to read anything.
                    _LoadPartiel(Contexte, Data, ChampWheres);
                    ControleWhere(_GetListe(ChampWheres));
                    _SqlPCState = SqlPCState.Lue;
                }
                catch
                {
                    _SqlPCState = SqlPCState.NonLue;
                    throw;
                }
            }
        }

        /// <summary>
        /// Permet de lire un metier en fonction d'un Data passé en paramètre et non du where
        /// </summary>
        /// <param name="Contexte"></param>
        /// <param name="Data"></param>
        /// <param name="ChampWheres"></param>
        protected virtual void _LoadPartiel(ContexteMetier Contexte, object Data, params ChampWhere[] ChampWheres)
        {
        }

        #endregion

        #region Sauvegarde

        /// <summary>
        /// Full save in one call: validation and lock in BeginTransation, then writes and sends,
        /// then commit. ForceSauve is turned off and Reload follows the argument, so by default the
        /// tables are not passed through SetLectureAllCascade after the save.
        /// </summary>
        public virtual void Sauvegarde(ContexteMetier ContexteMetier, bool Reload = false)
        {
            // Called outside the try: if validation fails the lock was never taken, and if a
            // before-save hook fails BeginTransation has already released it, so no RollBack is
            // needed.
            ContextTransaction Context = BeginTransation(ContexteMetier, TransactionClient);
            Context.ForceSauve = false;
            Context.Reload = Reload;
            try
            {
                BlockSauvegarde(Context);
                try
                {
                    // A CancelException from the commit is swallowed after rollback, so a
                    // cancelled save returns normally; any other exception is rethrown after
                    // rollback.
                    Commit(Context);
                }
                catch (CancelException)
                {
                    // Commit has already set Libere and exited the lock by then, so RollBack here
                    // does not exit MutexRead again.
                    RollBack(Context);
                }
                catch
                {
                    RollBack(Context);
                    throw;
                }
            }
            catch (CancelException)
            {
                // Reached from BlockSauvegarde failures and from the rethrow above; a second
                // RollBack on the same context neither rolls back again nor exits the lock, since
                // Transaction is false and Libere true.
                RollBack(Context);
            }
            catch
            {
                RollBack(Context);
                throw;
            }
        }

        /// <summary>
        /// State of one save from BeginTransation to Commit or RollBack; Ret collects every
        /// NoReturns from the replicator sends and the commit.
        /// </summary>
        protected class ContextTransaction
        {
            /// <summary>
            /// True when BeginTransation opened a transaction on ContexteMetier; cleared once it is
            /// rolled back.
            /// </summary>
            internal bool Transaction = false;
            internal ContexteDeSauvegarde ContextedeSauvegarde = null;
            internal NoReturns Ret = new NoReturns();
            internal ContexteMetier ContexteMetier = null;
            /// <summary>
            /// Reload makes Commit reset or re-mark the tables after committing; ForceSauve makes
            /// BlockSauvegarde run SetLectureAllCascade before committing. BeginTransation sets
            /// both true and Sauvegarde then overrides them.
            /// </summary>
            internal bool Reload = false;
            internal bool ForceSauve = false;
            // Set once BlockSauvegarde, Commit or RollBack has released the lock, so a later
            // RollBack does not exit a caller's lock.
            internal bool Libere = false;
        }


        /// <summary>
        /// Implémente la sauvegarde, utilisée par la pattern ConnectRollback pour le viewmodel
        /// </summary>
        /// <param name="ContexteMetier"></param>
        /// <param name="Transaction"></param>
        protected ContextTransaction BeginTransation(ContexteMetier ContexteMetier, bool Transaction = true)
        {
            // Validation runs before the lock is taken, so a refused save never holds MutexRead.
            List<int> ListErreur = null;
            if (!CheckData(out ListErreur)) //controle de toutes les données
            {
                StringBuilder Erreur = new StringBuilder();
                foreach (int erreur in ListErreur)
                {
                    Erreur.Append(DescriptionError(erreur));
                    Erreur.Append(" ,");
                }
                // CheckData returns false only with at least one error, so the trailing separator
                // exists. Example: errors 4 and 9 give "4 ,9 ," and removing the last two
                // characters leaves "4 ,9".
                Erreur.Remove(Erreur.Length - 2, 2);
                throw new UEG_Exception(ErreurValidationApplication, LoadPack.StringFormat("Une des données n'est pas correcte : {0}", Erreur.ToString()));
            }
            ContextTransaction Context = new ContextTransaction();
            // Entered here but not exited on success: the lock stays held after return until
            // Commit, RollBack or a failing BlockSauvegarde exits it, so these must run on the
            // same thread.
            Monitor.Enter(MutexRead);
            try
            {
                Context.ContexteMetier = ContexteMetier;
                Context.Transaction = Transaction;
                // Defaults for callers that drive BeginTransation, BlockSauvegarde and Commit
                // themselves; Sauvegarde changes both afterwards.
                Context.Reload = true;
                Context.ForceSauve = true;
                // Hooks run under the lock but before any transaction is opened.
                if (EvAvantSauvegarde != null)
                    EvAvantSauvegarde(this, new ContexteMetierEventArgs(ContexteMetier, this));
                foreach (Dictionary<string, PluginMetier> alias in _ContexteCMetier.PluginMetiers.Values)
                {
                    foreach (PluginMetier metier in alias.Values)
                        metier.OnAvantSauvegarde(ContexteMetier, this);
                }
                Context.ContextedeSauvegarde = new ContexteDeSauvegarde(SegmentationMagasin);
                // The transaction is opened last, so a hook failure above needs only the lock
                // released.
                if (Transaction)
                    ContexteMetier.Transaction();
            }
            catch
            {
                Monitor.Exit(MutexRead);
                throw;
            }
            return Context;
        }

        protected void BlockSauvegarde(ContextTransaction ContextTransaction)
        {
            // Cancellation is checked before any write, before each block, before each cut send
            // and before the log send; a CancelException raised here goes to the catch below.
            ContextTransaction.ContexteMetier.ProgressTraitment.CancelCheck();
            // Counts one processed object in the progress statistics.
            ContextTransaction.ContexteMetier.ProgressTraitment.Stats.CurrentNbMade++;
            List<BlockInstructions> ListInstructions = new List<BlockInstructions>();
            try
            {
                foreach (TClassTable ClassTable1 in ClassTables)
                {
                    // Only modified tables are written; a table whose Write returns null
                    // contributes nothing.
                    if (ClassTable1.IsModification)
                    {
                        BlockInstructions TInstructions = ClassTable1.Write(ContextTransaction.ContextedeSauvegarde);
                        if (TInstructions == null)
                            continue;
                        ListInstructions.Add(TInstructions);
                        foreach (BlockInstructions.InformationBlock InformationBlock in TInstructions)
                        {
                            ContextTransaction.ContexteMetier.ProgressTraitment.CancelCheck();
                            // Empty blocks are not sent.
                            if (InformationBlock.Instructions.Count == 0)
                                continue;
                            string[] No_Magasins = new string[0];
                            if (_SegmentationMagasin)
                                No_Magasins = InformationBlock.Magasins;
                            SauvegardeParBlock(ContextTransaction, _TailleBlockInstructions, InformationBlock.GetInstuctions(), No_Magasins);
                        }
                    }
                }

                // Raised after all data sends but before the log send and before Commit, with Ret
                // holding the send results so far.
                if (EvApresSauvegardeAvantCommit != null)
                    EvApresSauvegardeAvantCommit(this, new ContexteMetierNoReturnsEventArgs(ContextTransaction.ContexteMetier, this, ContextTransaction.Ret, ContextTransaction.ContextedeSauvegarde));

                // The application log is sent only when lines were added, as its own send with an
                // empty Magasins array.
                if ((_LogWriter != null) && (_LogWriter.LigneWriters.Count > 0))
                {
                    ContextTransaction.ContexteMetier.ProgressTraitment.CancelCheck();
                    ContextTransaction.Ret.Add(ContextTransaction.ContexteMetier.SendToReplicateur(_LogWriter.InstructionsWrite(), RepPriorities.HighPriority, JobTypes.LogApplicatif, new string[0]));
                    // The NoReturn stored under "logapplicatif", if any, is tagged with the
                    // writer's NiveauErreur.
                    NoReturn NRLog = ContextTransaction.Ret.ReturnNoReturn("logapplicatif");
                    if (NRLog != null)
                    {
                        NRLog.Tag = _LogWriter.NiveauErreur;
                    }
                    // Lines are cleared here only when Reload is set; otherwise they remain until
                    // a Load clears them.
                    if ((_LogWriter != null) && ContextTransaction.Reload)
                        _LogWriter.LigneWriters.Clear();
                    if (EvPostLog != null)
                        EvPostLog(this, EventArgs.Empty);
                }
                // One HashSet is shared by every table's SetLectureAllCascade call.
                if (ContextTransaction.ForceSauve)
                {
                    HashSet<TClassTable> HashSet = new HashSet<TClassTable>();
                    foreach (TClassTable ClassTable1 in ClassTables)
                        ClassTable1.SetLectureAllCascade(HashSet);
                }
            }
            catch
            {
                // Marks the lock as released before releasing it, so the RollBack calls that
                // follow in Sauvegarde do not exit MutexRead a second time.
                ContextTransaction.Libere = true;
                // Rollback and lock-release errors are swallowed so the original failure is what
                // propagates; Transaction is cleared so a later RollBack does not roll back again.
                try
                {
                    try
                    {
                        if (ContextTransaction.Transaction)
                            ContextTransaction.ContexteMetier.RollBack();
                    }
                    finally
                    {
                        ContextTransaction.Transaction = false;
                        Monitor.Exit(MutexRead);
                    }
                }
                catch
                {
                }
                throw;
            }
        }

        protected void SauvegardeParBlock(ContextTransaction ContextTransaction, int TailleBlockInstructions, Instructions Instructions, string[] No_Magasins)
        {
            // With _TailleBlockInstructions at zero, the whole block goes to the replicator in one
            // send.
            if (_TailleBlockInstructions == 0)
            {
                ContextTransaction.Ret.Add(ContextTransaction.ContexteMetier.SendToReplicateur(Instructions, _RepPriorities, _JobTypes, No_Magasins));
                return;
            }
            // Otherwise instructions accumulate and a send happens each time
            // ConditionCoupureInstruction says so. Example with a size of 3 and 7 instructions:
            // sends of 3 and 3 in the loop, then the remaining 1 after it.
            Instructions InsTemp = new Instructions();
            foreach (Instruction o in Instructions)
            {
                InsTemp.Add(o);
                if (ConditionCoupureInstruction(InsTemp, o))
                {
                    ContextTransaction.ContexteMetier.ProgressTraitment.CancelCheck();
                    ContextTransaction.Ret.Add(ContextTransaction.ContexteMetier.SendToReplicateur(InsTemp, _RepPriorities, _JobTypes, No_Magasins));
                    InsTemp = new Instructions();
                }
            }
            // Sends the remainder; nothing is sent when the last cut left the buffer empty, as
            // with 6 instructions and a size of 3.
            if (InsTemp.Count > 0)
            {
                ContextTransaction.Ret.Add(ContextTransaction.ContexteMetier.SendToReplicateur(InsTemp, _RepPriorities, _JobTypes, No_Magasins));
                InsTemp = new Instructions();
            }
        }

        /// <summary>
        /// Completes a save opened by BeginTransation; whatever happens, the finally sets Libere
        /// and exits MutexRead, so callers must not exit it again.
        /// </summary>
        protected void Commit(ContextTransaction ContextTransaction)
        {
            try
            {
                // Advances the progress to the next step only if one remains. Example: index 0 of
                // 2 steps moves to step 1; at index 1 of 2 it stays.
                if ((ContextTransaction.ContexteMetier.ProgressTraitment.Stats.CurrentStepIndex + 1) < ContextTransaction.ContexteMetier.ProgressTraitment.Stats.NbSteps)
                    ContextTransaction.ContexteMetier.ProgressTraitment.Stats.ChangeToStep(++ContextTransaction.ContexteMetier.ProgressTraitment.Stats.CurrentStepIndex, ContextTransaction.ContexteMetier.Compteur);

                // The commit result joins Ret before the reload, so SetMagic below sees it too.
                if (ContextTransaction.Transaction)
                    ContextTransaction.Ret.Add(ContextTransaction.ContexteMetier.Commit());
                if (ContextTransaction.Reload)
                {
                    // If any table is flagged A_Supprimer the object is reset to empty and NonLue;
                    // otherwise ContexteDeSauvegarde.SetMagic receives Ret, the tables go through
                    // SetLectureAllCascade with one shared HashSet, and ReadStatus becomes Lue.
                    bool a_supprimer = false;
                    foreach (TClassTable ClassTable1 in ClassTables)
                    {
                        if (ClassTable1.A_Supprimer) a_supprimer = true;
                    }
                    if (a_supprimer)
                    {
                        NewMetier();
                        _SqlPCState = SqlPCState.NonLue;
                    }
                    else
                    {
                        ContextTransaction.ContextedeSauvegarde.SetMagic(ContextTransaction.Ret);
                        HashSet<TClassTable> HashSet = new HashSet<TClassTable>();
                        foreach (TClassTable ClassTable1 in ClassTables)
                            ClassTable1.SetLectureAllCascade(HashSet);
                        _SqlPCState = SqlPCState.Lue;
                    }
                }
                // Plugins get OnApresSauvegarde before EvApresSauvegarde subscribers, both with
                // the final Ret.
                foreach (Dictionary<string, PluginMetier> alias in _ContexteCMetier.PluginMetiers.Values)
                {
                    foreach (PluginMetier metier in alias.Values)
                        metier.OnApresSauvegarde(ContextTransaction.ContexteMetier, this, ContextTransaction.Ret, ContextTransaction.ContextedeSauvegarde);
                }
                if (EvApresSauvegarde != null)
                    EvApresSauvegarde(this, new ContexteMetierNoReturnsEventArgs(ContextTransaction.ContexteMetier, this, ContextTransaction.Ret, ContextTransaction.ContextedeSauvegarde));
            }
            finally
            {
                ContextTransaction.Libere = true;
                // Errors from Monitor.Exit are swallowed so they cannot replace an exception
                // already leaving the try.
                try
                {
                    Monitor.Exit(MutexRead);
                }
                catch
                {
                }
            }
        }

        protected void RollBack(ContextTransaction ContextTransaction)
        {
            try
            {
                // Only a transaction opened by BeginTransation and not yet rolled back is rolled
                // back.
                if (ContextTransaction.Transaction)
                    ContextTransaction.ContexteMetier.RollBack();
            }
            finally
            {
                // A transaction is rolled back once, and the lock is exited only if BlockSauvegarde,
                // Commit or an earlier RollBack has not already released it.
                ContextTransaction.Transaction = false;
                if (!ContextTransaction.Libere)
                {
                    ContextTransaction.Libere = true;
                    try
                    {
                        Monitor.Exit(MutexRead);
                    }
                    catch
                    { }
                }
            }
        }

        /// <summary>
        /// Retourne true si on doit faire une coupure dans le block d'instructions
        /// </summary>
        /// <param name="InsTemp"></param>
        /// <param name="InsEnCours"></param>
        /// <returns></returns>
        protected virtual bool ConditionCoupureInstruction(Instructions InsTemp, Instruction InsEnCours)
        {
            // Default cut: once the buffer holds _TailleBlockInstructions instructions. An
            // override may also cut on the instruction itself, since the one just added is passed
            // in.
            return InsTemp.Count >= this._TailleBlockInstructions;
        }

        #endregion

        /// <summary>
        /// Either overload replaces the log writer, dropping any lines not yet sent; the AddLog
        /// methods below throw NullReferenceException if neither was called.
        /// </summary>
        protected void InitialiseLog(ContexteMetier ContexteMetier, string Nom, TypeLogApplicatif TypeLogApplicatif)
        {
            _LogWriter = new LogWriter(Nom, TypeLogApplicatif);
        }
        protected void InitialiseLog(IParamsValues UserParam, string Nom, TypeLogApplicatif TypeLogApplicatif)
        {
            _LogWriter = new LogWriter(Nom, TypeLogApplicatif);
        }
        /// <summary>
        /// Lines accumulate until BlockSauvegarde sends them to the replicator or Load clears them.
        /// </summary>
        protected void AddLogInformation(string Text)
        {
            _LogWriter.Add(Text, Typeligne.Information);
        }
        protected void AddLogWarning(string Text)
        {
            _LogWriter.Add(Text, Typeligne.Warning);
        }
        protected void AddLogErreur(string Text)
        {
            _LogWriter.Add(Text, Typeligne.Erreur);
        }
        protected void AddLogCritique(string Text)
        {
            _LogWriter.Add(Text, Typeligne.Critique);
        }
    }
}
