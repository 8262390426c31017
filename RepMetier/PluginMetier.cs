/*
 * Provides the business layer around table objects. MetierData and AutoMetierData expose values by
 * property or by "table.field" name. PluginMetier declares load, save and initialisation events
 * that its internal On* methods raise, and GenericPluginMetier forwards each event to a CMetier
 * and creates that CMetier when its nested TPluginTable receives EvConstruction.
 * ContexteDeSauvegarde gathers save options, store numbers and the fields waiting for returned
 * magic values, and BlockInstructions groups replication instructions by store set. ChampWhere
 * carries per-alias filters, and EnumerableNonQuarantaine walks a table list while skipping
 * quarantined or deleted entries.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using RepGestionBase;
using RepMetier.Lecteur;

namespace RepMetier
{
    /// <summary>
    /// Base class whose virtual members return neutral defaults: no element, no id, ignored writes
    /// and every right granted, so a subclass overrides only what it supports.
    /// </summary>
    public class MetierData
    {
        public MetierData()
        {

        }

        /// <summary>
        /// Returns null here; AutoMetierData resolves "table.field" names instead.
        /// </summary>
        public virtual object GetElement(string propriete, string sqlField = null, object indice = null)
        {
            return null;
        }
        public virtual object GetId()
        {
            return null;
        }
        public virtual void SetElement(string propriete, object valeur, string sqlField = null, object indice = null)
        {

        }

        /// <summary>
        /// Grants access whatever property, rights, licence or TypeRW is passed.
        /// </summary>
        public virtual bool Droit(string Propriete, IOLicence.Rights Rights, IOLicence.IOLicence IOLicence, DalvaFen.TypeRW TypeRW = DalvaFen.TypeRW.LectureEcriture)
        {
            return true;
        }

    }

    /// <summary>
    /// Reads values straight from a parent TClassTable or from a table reached through it, with no
    /// mapping of its own.
    /// </summary>
    public class AutoMetierData : MetierData
    {
        protected readonly TClassTable ParentClassTable = null;

        public AutoMetierData(TClassTable parentClassTable)
            : base()
        {
            ParentClassTable = parentClassTable;
        }

        public override object GetElement(string propriete, string sqlField = null, object indice = null)
        {
            // Only one form is handled: an sqlField with no indice. Any other call, or a field
            // without a dot, falls through to null.
            if (sqlField != null && indice == null)
            {
                // Splits at the first dot, so "client.nom" gives table "client" and field "nom",
                // and "a.b.c" gives table "a" and field "b.c".
                int point = sqlField.IndexOf('.');
                if (point >= 0)
                    return _GetElementFromSimpleSqlField(sqlField.Substring(0, point), sqlField.Substring(point + 1));
            }

            return null;
        }

        public override object GetId()
        {
            // Uses the parent table's MagicNumber as the identifier.
            return ParentClassTable.MagicNumber;
        }

        private object _GetElementFromSimpleSqlField(string sqlTable, string sqlField)
        {
            // The parent's own table is matched by its SQL table name from Comportement, not by
            // alias. Other names go through GetTable, and a table it does not find yields null
            // instead of throwing.
            if (sqlTable == ParentClassTable.Comportement.Table)
                return ParentClassTable[sqlField];
            else
            {
                TClassTable classTable = ParentClassTable.GetTable(sqlTable);
                if (classTable != null)
                    return classTable[sqlField];
                else
                    return null;
            }
        }
    }

    /// <summary>
    /// Declares the five lifecycle events. Each internal On* method below builds the matching
    /// event-args object and skips the call when no handler is attached.
    /// </summary>
    public abstract class PluginMetier
    {
        #region ==> Définition des evenements

        public event EventHandler EvInitialisation;

        public event EventHandler<CMetier.ContexteMetierForLoadEventArgs> EvAvantLoad;
        public event EventHandler<CMetier.ContexteMetierForLoadEventArgs> EvApresLoad;

        public event EventHandler<CMetier.ContexteMetierEventArgs> EvAvantSauvegarde;
        public event EventHandler<CMetier.ContexteMetierNoReturnsEventArgs> EvApresSauvegarde;

        #endregion

        /// <summary>
        /// Set only by the public constructor; the internal parameterless constructor leaves it
        /// empty.
        /// </summary>
        protected internal readonly string _Alias = "";

        /// <summary>
        /// Filled in by NewMetier in GenericPluginMetier when construction supplies a parent.
        /// </summary>
        protected internal TClassTable _Parent = null;

        #region ==> Constructeur
        internal PluginMetier() : base() { }
        public PluginMetier(string Alias)
        {
            // Pour le plugin
            _Alias = Alias;
        }

        #endregion

        #region ==> Méthode (interne) lanceur d'événement

        internal void OnInitialisation(CMetier Metier) { if (EvInitialisation != null) EvInitialisation(this, new CMetier.MetierEventArgs(Metier)); }

        internal void OnApresLoad(ContexteMetier ContexteMetier, CMetier Metier, List<ChampWhere> ChampWheres, ContexteDeLecture ContexteDeLecture) { if (EvApresLoad != null) EvApresLoad(this, new CMetier.ContexteMetierForLoadEventArgs(ContexteMetier, Metier, ChampWheres, ContexteDeLecture)); }

        internal void OnAvantSauvegarde(ContexteMetier ContexteMetier, CMetier Metier) { if (EvAvantSauvegarde != null) EvAvantSauvegarde(this, new CMetier.ContexteMetierEventArgs(ContexteMetier, Metier)); }

        internal void OnAvantLoad(ContexteMetier ContexteMetier, CMetier Metier, List<ChampWhere> ChampWheres, ContexteDeLecture ContexteDeLecture) { if (EvAvantLoad != null) EvAvantLoad(this, new CMetier.ContexteMetierForLoadEventArgs(ContexteMetier, Metier, ChampWheres, ContexteDeLecture)); }

        internal void OnApresSauvegarde(ContexteMetier ContexteMetier, CMetier Metier, RepGestionBase.Replication.NoReturns NoReturns, ContexteDeSauvegarde ContexteDeSauvegarde) { if (EvApresSauvegarde != null) EvApresSauvegarde(this, new CMetier.ContexteMetierNoReturnsEventArgs(ContexteMetier, Metier, NoReturns, ContexteDeSauvegarde)); }
        #endregion

        public virtual void SetData(object Data)
        {

        }

        /// <summary>
        /// Gives the table layer the object whose EvConstruction it calls when a table is built.
        /// </summary>
        protected internal abstract TPluginTable PluginTable { get; }

    }
    public class GenericPluginMetier : PluginMetier
    {
        /// <summary>
        /// La structure metier principale
        /// </summary>
        public CMetier _Metier;
        private PGenericPluginMetier _PGenericPluginMetier;
        /// <summary>
        /// Each event is wired to the matching CMetier method and uses the stored _Metier, not a
        /// Metier carried in the event args. Load and save contexts, filters and replication
        /// returns are passed on as each call needs them.
        /// </summary>
        public GenericPluginMetier(CMetier Metier, string Alias) : base(Alias)
        {
            // Pour le metier
            _Metier = null;
            _PGenericPluginMetier = null;


            _Metier = Metier;
            // The nested plugin table keeps a reference back to this instance, so its
            // EvConstruction can reach NewMetier.
            _PGenericPluginMetier = new PGenericPluginMetier(this);
            EvApresLoad += new EventHandler<CMetier.ContexteMetierForLoadEventArgs>((sender, e) =>
            {
                _Metier.OnApresLoad(e.ContexteMetier, e.ChampWheres, e.ContexteDeLecture);
            });

            EvApresSauvegarde += new EventHandler<CMetier.ContexteMetierNoReturnsEventArgs>((sender, e) =>
            {
                _Metier.OnApresSauvegarde(e.ContexteMetier, e.NoReturns, e.ContexteDeSauvegarde);
            });

            EvAvantLoad += new EventHandler<CMetier.ContexteMetierForLoadEventArgs>((sender, e) =>
            {
                _Metier.OnAvantLoad(e.ContexteMetier, e.ChampWheres, e.ContexteDeLecture);
            });

            EvAvantSauvegarde += new EventHandler<CMetier.ContexteMetierEventArgs>((sender, e) =>
            {
                _Metier.OnAvantSauvegarde(e.ContexteMetier);
            });

            EvInitialisation += new EventHandler((sender, e) =>
            {
                _Metier.OnInitialisation();
            });
        }

        /// <summary>
        /// Instancie la table de Metier
        /// </summary>
        protected internal virtual void NewMetier(TClassTable Parent)
        {
            // A null parent keeps the previous _Parent, so a construction with no parent rebuilds
            // the metier against the last known table.
            if (Parent != null)
                _Parent = Parent;
            _Metier.NewMetier(_Parent);
        }
        protected internal override TPluginTable PluginTable { 
            get { 
                return _PGenericPluginMetier;
            } 
        }

        #region >> Classe interne

        /// <summary>
        /// Links table construction to the metier: when the table layer raises EvConstruction, the
        /// metier is created for e.Parent.
        /// </summary>
        private class PGenericPluginMetier : TPluginTable
        {
            private GenericPluginMetier _GenericPluginMetier = null;

            public PGenericPluginMetier(GenericPluginMetier GenericPluginMetier)
                : base()
            {
                _GenericPluginMetier = GenericPluginMetier;
            }

            public override void EvConstruction(object sender, TRefTable.EventArgsConstruction e)
            {
                _GenericPluginMetier.NewMetier(e.Parent);
            }
        }

        #endregion
    }

    public abstract class TPluginTable
    {
        public abstract void EvConstruction(object sender, TRefTable.EventArgsConstruction e);
        protected TPluginTable() { }
    }

    /// <summary>
    /// Justes des infomations pour la sauvegarde
    /// </summary>
    public class ContexteDeSauvegarde
    {
        /// <summary>
        /// Détermine si les magasins on désiré une segmentation
        /// </summary>
        public bool Segmentation { get { return _Segmentation; } }
        /// <summary>
        /// Defaults to true, but the constructor always overwrites it.
        /// </summary>
        private bool _Segmentation = true;

        /// <summary>
        /// Store numbers for the save; each SetMagasin call replaces the whole list.
        /// </summary>
        internal List<long> _ListMagasin = new List<long>();
        /// <summary>
        /// Maps a magic identifier to the field that must receive the value the save returns for
        /// it.
        /// </summary>
        private Dictionary<long, Lecteur.ChampDonnee> _DicChamp = new Dictionary<long, ChampDonnee>();
        public ContexteDeSauvegarde(bool Segmentation)
        {
            _Segmentation = Segmentation;
        }

        internal void SetIDMagic(long Magic, ChampDonnee Champ)
        {
            // Only the first field registered for a given magic is kept; later registrations with
            // the same key are ignored.
            if (!_DicChamp.ContainsKey(Magic))
            {
                _DicChamp.Add(Magic, Champ);
            }
        }

        public void SetMagic(RepGestionBase.Replication.NoReturns Returns)
        {
            // Returned magics with no registered field are skipped. When IsInt64 is set, the value
            // goes through Convert.ToInt64 before SetLecture, so it is stored as a long; otherwise
            // the raw value is stored.
            foreach (var item in Returns.ListMagic)
            {

                if (_DicChamp.ContainsKey(item.IDMagic))
                {
                    if (item.IsInt64)
                        _DicChamp[item.IDMagic].SetLecture(Convert.ToInt64(item.Valeur));
                    else
                        _DicChamp[item.IDMagic].SetLecture(item.Valeur);
                }
            }
        }

        public void SetMagasin(params long[] No_Magasins)
        {
            _ListMagasin = new List<long>();
            _ListMagasin.AddRange(No_Magasins);
        }

        /// <summary>
        /// Each string is parsed with Convert.ToInt64: "42" gives 42 and a null string gives 0.
        /// Non-numeric text throws FormatException and leaves the new list only partly filled.
        /// </summary>
        public void SetMagasin(params string[] No_Magasins)
        {
            _ListMagasin = new List<long>();
            foreach (string m in No_Magasins)
                _ListMagasin.Add(Convert.ToInt64(m));

        }
    }

    /// <summary>
    /// Groups replication instructions by the exact set of store numbers. Blocks are kept in
    /// creation order for indexing and enumeration, and in a dictionary keyed by the joined
    /// numbers.
    /// </summary>
    public class BlockInstructions : IEnumerable<BlockInstructions.InformationBlock>
    {
        public class InformationBlock
        {
            public readonly long[] No_Magasins;
            public readonly List<RepGestionBase.Replication.Instruction> Instructions;
            public RepGestionBase.Replication.Instructions GetInstuctions()
            {
                // Builds a new Instructions collection from an array copy of the current list.
                return new RepGestionBase.Replication.Instructions() { Instructions.ToArray() };
            }
            public string[] Magasins
            {
                get
                {
                    List<string> Retour = new List<string>();
                    // No_Magasins is null only if a caller passes null on purpose. The default
                    // block gets an empty array from params, so it returns no stores.
                    if (No_Magasins != null)
                    {
                        foreach (long magasin in No_Magasins)
                            Retour.Add(magasin.ToString());
                    }
                    return Retour.ToArray();
                }
            }

            private InformationBlock()
            { }
            public InformationBlock(List<RepGestionBase.Replication.Instruction> Instructions, params long[]No_Magasins)
            {
                this.Instructions = Instructions;
                this.No_Magasins = No_Magasins;
            }

        }

        private List<InformationBlock> _ListI = new List<InformationBlock>();
        private Dictionary<string, InformationBlock> _DicI = new Dictionary<string,InformationBlock>();

        public BlockInstructions()
        {
            // The default block, keyed by the empty string, always sits at index 0. Count
            // therefore starts at 1, and RetourEnCours called with no store numbers returns this
            // block's list.
            InformationBlock Default = new InformationBlock(new List<RepGestionBase.Replication.Instruction>());
            _DicI.Add("", Default);
            _ListI.Add(Default);
        }
        public InformationBlock this[int Index] { get { return _ListI[Index]; } }
        public int Count { get { return _ListI.Count; } }

        public IEnumerator<InformationBlock> GetEnumerator()
        {
            return _ListI.GetEnumerator();
        }
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return _ListI.GetEnumerator();
        }

        /// <summary>
        /// Retourne la liste et ajoute un block pour les magasins
        /// </summary>
        /// <param name="No_Magasins">No_Magasins crées si les No_Magasins ne sont pas présent</param>
        /// <returns></returns>
        public List<RepGestionBase.Replication.Instruction> RetourEnCours(params long[] No_Magasins)
        {
            // The key joins the numbers with trailing dashes: (12, 5) gives "12-5-", while (5, 12)
            // gives "5-12-" and so gets its own block. Both order and duplicates change the key.
            string Index = "";
            foreach (long no_magasin in No_Magasins) Index += string.Format("{0}-", no_magasin);
            if (!_DicI.ContainsKey(Index))
            {
                InformationBlock AddI = new InformationBlock(new List<RepGestionBase.Replication.Instruction>(), No_Magasins);
                _DicI.Add(Index, AddI);
                _ListI.Add(AddI);
            }
            // The live list is returned, so callers append instructions directly to the block.
            return _DicI[Index].Instructions;
        }
    }


    /// <summary>
    /// Classe Permetent le filtrage des tables et l'ordre de déclaration des champ
    /// </summary>
    public class ChampWhere
    {
        /// <summary>
        /// Alias de la classe avec laquel on veut filtrer la recherche
        /// </summary>
        public readonly string Alias;
        /// WHEREs imbriquées dans les parenthèses doivent retourner une seule valeur 
        /// sous peine d'une erreur du type "Subquery returned more than 1 value..."
        public readonly string Condition;
        public readonly string Order;
        public readonly string ConditionON;

        internal bool USE = false;

        private ChampWhere() { }
        public ChampWhere(string Alias, string Condition = "", string Order = "", string ConditionON = "")
        {
            this.Alias = Alias; this.Condition = Condition; this.Order = Order; this.ConditionON = ConditionON;
        }

        /// <summary>
        /// Indexes the filters by Alias; two filters with the same alias make Dictionary.Add throw
        /// ArgumentException.
        /// </summary>
        public static Dictionary<string, ChampWhere> DicChampWhere(List<ChampWhere> ChampWhere)
        {
            Dictionary<string, ChampWhere> Retour = new Dictionary<string, ChampWhere>();

            foreach (ChampWhere cWhere in ChampWhere)
                Retour.Add(cWhere.Alias, cWhere);

            return Retour;
        }
    }

    /// <summary>
    /// Acts as both the enumerable and its own enumerator over a table's _ClassTables list, and
    /// yields only entries that are neither in quarantine nor marked for deletion.
    /// </summary>
    public class EnumerableNonQuarantaine : IEnumerator<TClassTable>
    {
        private int _IEnumeratorPos = -1;
        private List<TClassTable> _List = null;

        public EnumerableNonQuarantaine(TClassTable TClassTable)
        {
            // The list is held by reference, so entries added to the table later are seen by the
            // enumeration.
            _List = TClassTable._ClassTables;

            // A plain TClassTable adds itself to its own list, so it is enumerated as that list's
            // element; a TClassTables instance is not added.
            if (TClassTable as TClassTables != null)
            {
                // Déjà initialisé par TClassTables
            }
            else
            {
                TClassTable._ClassTables.Add(TClassTable);
            }
        }

        public IEnumerator<TClassTable> GetEnumerator()
        {
            // Returns this same object after resetting the position, so every enumeration of one
            // instance shares a single cursor.
            _IEnumeratorPos = -1;
            return this;
        }

        TClassTable IEnumerator<TClassTable>.Current
        {
            get
            {
                // Reading Current before the first MoveNext, or after the end, throws
                // InvalidOperationException.
                if (_IEnumeratorPos >= 0 && _IEnumeratorPos < _List.Count)
                    return _List[_IEnumeratorPos];
                else throw new InvalidOperationException();
            }
        }

        public bool MoveNext()
        {
            // The position moves in step with i, so when an entry qualifies the position already
            // points at it. A rejected entry moves the position on once more before the next test.
            _IEnumeratorPos++;
            for (int i = _IEnumeratorPos; i < _List.Count; i++)
            {
                TClassTable Item = _List[i];
                // When a quarantaine column exists, it alone decides: the entry is kept only when
                // its value, cast to int, is 0, and _A_Supprimer is not checked. Tables without
                // the column are kept unless they are marked for deletion.
                if (Item._TableDonnee.ContainsKey("quarantaine"))
                {
                    if ((int)Item._TableDonnee["quarantaine"].Valeur == 0)
                        return true;
                }
                else if (!Item._A_Supprimer)
                {
                    return true;
                }
                _IEnumeratorPos++;
            }
            // At the end the position is at or past the list count, so Current throws until Reset
            // or GetEnumerator is called.
            return false;
        }

        public void Reset()
        {
            _IEnumeratorPos = -1;
        }

        public void Dispose()
        {
        }

        object System.Collections.IEnumerator.Current
        {
            get
            {
                if (_IEnumeratorPos >= 0 && _IEnumeratorPos < _List.Count)
                    return _List[_IEnumeratorPos];
                else throw new InvalidOperationException();
            }
        }
    }
}
