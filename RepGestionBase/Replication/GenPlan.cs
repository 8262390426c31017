/*
 * Replication instructions that turn incoming rows into direct SQL work on the local database.
 * GenPlan runs for a critmod row and writes nothing itself. When real-time purchase plans are
 * enabled, it queues an InstPlantAchat carrying the same fields, size lines and movement type. On
 * its first run within an operation, InstPlantAchat caches the active plan headers and collection
 * date windows in `_Operation._EspaceOperation`. It then adds the movement's quantities and
 * amounts to the matching detplan rows, updating a row or inserting one when none exists.
 * InstGeneralResync rebuilds the rep_sync requests, InstMajArticle updates or increments article
 * columns, and InstCommande runs a caller-supplied SQL format string.
 */
using System;
using System.Collections.Generic;
using System.Text;
using RepGestionSQL;
using DalvaFen;
using System.Data;
using Npgsql;
using NpgsqlTypes;
using logger;
using System.Xml.Serialization;
using System.ComponentModel;

namespace RepGestionBase.Replication
{
#region GenCritere

    /// <summary>
    /// Instruction bound to the critmod table that carries size lines and a movement type; its only
    /// effect is to schedule an InstPlantAchat from `_WriteSql`.
    /// </summary>
    [Serializable()]
    public class GenPlan : GenerationInst
    {
        /// <summary>
        /// Passed unchanged to the queued InstPlantAchat, where Cde selects the
        /// qterestcde/parestcde columns of detplan and any other value selects
        /// qteencours/paencours.
        /// </summary>
        public InstPlantAchat.TypeMouvement TMvt
        {
            get { return _TMvt; }
            set { _TMvt = value; }
        }

        /// <summary>
        /// The constructors replace this list with the caller's list object, so the queued
        /// InstPlantAchat receives that same list and any changes it makes to the size lines are
        /// visible to the caller.
        /// </summary>
        private List<InstPlantAchat.NiveauTaille> _NTailles = new List<InstPlantAchat.NiveauTaille>();
        public List<InstPlantAchat.NiveauTaille> NTailles
        {
            get { return _NTailles; }
        }

        /// <summary>
        /// An instance built with the parameterless constructor counts as an order (Cde) until TMvt
        /// is set.
        /// </summary>
        private InstPlantAchat.TypeMouvement _TMvt = InstPlantAchat.TypeMouvement.Cde;

        public GenPlan()
            : base()
        {

        }

        /// <summary>
        /// Both constructors bind the instruction to the critmod table and keep the caller's size
        /// list reference rather than copying it.
        /// </summary>
        public GenPlan(Field[] Field, List<InstPlantAchat.NiveauTaille> NTailles, InstPlantAchat.TypeMouvement TMvt)
            : base("critmod", Field)
        {
            _NTailles = NTailles;
            _TMvt = TMvt;
        }

        public GenPlan(Fields Fields, List<InstPlantAchat.NiveauTaille> NTailles, InstPlantAchat.TypeMouvement TMvt)
            : base("critmod", Fields)
        {
            _NTailles = NTailles;
            _TMvt = TMvt;
        }

        protected internal override string _SqlQuery()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Acts only while the instruction is still a Requete and the user's behaviour settings
        /// enable PlanAchatTempReel; it then queues a new InstPlantAchat under
        /// TagOperation.PlanAchat, built from this instance's Fields, sizes and movement type. The
        /// type is switched to Replicateur in every case, so a later call on the same instance
        /// queues nothing more.
        /// </summary>
        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _Operation = Operation;
            if ((this.TypeInstruction == TypeInstruction.Requete) && (Operation._Environment.UserParams.Comportement.PlanAchatTempReel))
            {
                AddDifferer(TagOperation.PlanAchat, new InstPlantAchat(this.Fields, _NTailles, _TMvt), "", false, 30);
            }
            this.TypeInstruction = TypeInstruction.Replicateur;
        }
    }
#endregion //GenPlan
}

namespace RepGestionBase.Replication
{
#region InstPlanAchat

    /// <summary>
    /// Instruction on entplan that adds the quantities and purchase amounts of one movement to the
    /// detail rows (detplan) of every purchase plan that applies to it.
    /// </summary>
    [Serializable()]
    public class InstPlantAchat : InstructionIU
    {
        /// <summary>
        /// Movement kind; only Cde skips the collection date window check, only Tra requires the
        /// plan to be detailed by PointDeVente, and Cde writes to different detplan columns than
        /// the other two.
        /// </summary>
        public enum TypeMouvement
        {
            Cde = 0,
            Mvt = 1,
            Tra = 2,
        }

        /// <summary>
        /// One size line. No_LibTaille is the size as received, and an empty value means no size
        /// condition is used. No_LibTailleMapp receives the internal number from
        /// `_ReturnRNoInterne` and is the value actually written to SQL.
        /// </summary>
        public class NiveauTaille
        {
            public string No_LibTaille = "";
            public int Qte = 0;
            public decimal PA = 0;
            public string No_LibTailleMapp = "";
        }

        /// <summary>
        /// One cached plan header: its number, the SQL condition produced from its XML filter, the
        /// ElementDeSaisie flags that define its detail columns, and its collection.
        /// </summary>
        internal class _InfoPlan
        {
            public string No_EntPlan = "";
            public string SQLFiltrer = "";
            public ElementDeSaisie NiveauDetail = 0;
            public string No_Collection = "";
        }

        public TypeMouvement TMvt
        {
            get { return _TMvt; }
            set { _TMvt = value; }
        }

        private List<NiveauTaille> _NTailles = new List<NiveauTaille>();
        public List<NiveauTaille> NTailles
        {
            get { return _NTailles; }
        }

        /// <summary>
        /// Becomes true after the size codes have been mapped once, so that a second matching plan
        /// in the same call does not look the same list up again.
        /// </summary>
        bool _MappTaille = false;

        private TypeMouvement _TMvt = TypeMouvement.Cde;

        public InstPlantAchat()
        {

        }

        /// <summary>
        /// Both constructors bind the instruction to entplan and keep the caller's size list object
        /// as is.
        /// </summary>
        public InstPlantAchat(Field[] Field, List<NiveauTaille> NTaille, TypeMouvement TMvt)
            : base("entplan", Field)
        {
            _NTailles = NTaille;
            _TMvt = TMvt;
        }

        public InstPlantAchat(Fields Fields, List<NiveauTaille> NTaille, TypeMouvement TMvt)
            : base("entplan", Fields)
        {
            _NTailles = NTaille;
            _TMvt = TMvt;
        }

        /// <summary>
        /// Returns an empty string; all SQL for this instruction is built and run inside
        /// `_WriteSql` and `_Enregistrement`.
        /// </summary>
        protected internal override string _SqlQuery()
        {
            return "";
        }

        /// <summary>
        /// Works in stages. It reads the critmod descriptors into Fields and loads the plan and
        /// collection caches once per operation space. It then runs existing sub-instructions and,
        /// for each cached plan, checks collection, movement type, date and article filter before
        /// calling `_Enregistrement`. The entplan NoReturn, with a nested detplan NoReturn, is
        /// added to the caller's list at the end.
        /// </summary>
        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);
            NoReturn NoReturn = new NoReturn(this, Table);
            NoReturn.NoReturns.Add(new NoReturn(this, "detplan"));

            // Conversion des numeros internes
            _ChangeNumeroKey();

            // Mise en place du SqlFilter
            Filters.UserFilterComponent UserFilter = new Filters.UserFilterComponent(new SqlDirectConnection(Operation._Environment.Daemon.SqlPool, Operation._SqlConnection), Operation._Environment.UserParams, "");
            // The aliases m, c and a given here are the ones the per-plan filters are written
            // against, and the article check query below uses the same aliases.
            UserFilter.FilterQuery("FROM modele AS m, critmod AS c, article AS a");
            IDbCommand SqlCommand = _Operation._SqlConnection.CreateCommand();

            // Acquisition des descriptifs du critmod
            if (TypeInstruction == TypeInstruction.Requete)
            {
                string SqlCommandText = string.Format("SELECT c.no_niveau1, c.no_niveau2, c.no_niveau3, c.no_niveau4, m.no_categorie1, m.no_categorie2, m.no_categorie3, m.no_categorie4, m.no_marque, m.no_sous_famille, f.no_famille, f.no_rayon "
                   + "FROM critmod AS c "
                   + "LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) "
                   + "LEFT JOIN sous_famille AS sf ON(sf.no_sous_famille = m.no_sous_famille) "
                   + "LEFT JOIN famille AS f ON(f.no_famille = sf.no_famille) "
                   + "WHERE c.no_critmod = '{0}'", this._Fields.ValeurChamp("no_critmod"));
                SqlCommand.CommandText = SqlCommandText;
                IDataReader SqlReader = null;
                try
                {
                    SqlReader = SqlCommand.ExecuteReader();
                    if (!SqlReader.Read()) return;

                    // The twelve descriptors are copied into Fields because CondBase and the
                    // detail-level conditions read them back through ValeurChamp.
                    this._Fields.Add(new Field("no_niveau1", SqlReader.GetString(0)));
                    this._Fields.Add(new Field("no_niveau2", SqlReader.GetString(1)));
                    this._Fields.Add(new Field("no_niveau3", SqlReader.GetString(2)));
                    this._Fields.Add(new Field("no_niveau4", SqlReader.GetString(3)));

                    this._Fields.Add(new Field("no_categorie1", SqlReader.GetString(4)));
                    this._Fields.Add(new Field("no_categorie2", SqlReader.GetString(5)));
                    this._Fields.Add(new Field("no_categorie3", SqlReader.GetString(6)));
                    this._Fields.Add(new Field("no_categorie4", SqlReader.GetString(7)));

                    this._Fields.Add(new Field("no_marque", SqlReader.GetString(8)));
                    this._Fields.Add(new Field("no_sous_famille", SqlReader.GetString(9)));
                    this._Fields.Add(new Field("no_famille", SqlReader.GetString(10)));
                    this._Fields.Add(new Field("no_rayon", SqlReader.GetString(11)));

                }
                catch (Exception e)
                {
                    // Any failure while reading, including a conversion error on a column, is
                    // rethrown as UEG_Exception with the translated message.
                    throw new UEG_Exception(e, 16777314, LoadResources.LoadPack.Translate("Lecture des plans"));
                }
                finally
                {
                    if (SqlReader != null) SqlReader.Close(); SqlReader = null;
                }

            }

            // Chargement des infos plans
            if (!_Operation._EspaceOperation._Plan) // Plans non trouvés
            {
                if (_Operation._EspaceOperation._InfoPlans == null) _Operation._EspaceOperation._InfoPlans = new List<_InfoPlan>();
                if (_Operation._EspaceOperation._ListCollection == null) _Operation._EspaceOperation._ListCollection = new List<string>();

                // Only plan headers with maj = 2 and quarantaine = 0 are loaded.
                string SqlCommandText = string.Format("SELECT no_entplan, filtrexml, niveaudetail, no_collection FROM entplan WHERE maj = 2 AND quarantaine = 0", this._Fields.ValeurChamp("no_entplan"));

                SqlCommand.CommandText = SqlCommandText;
                IDataReader SqlReader = null;
                try
                {
                    SqlReader = SqlCommand.ExecuteReader();
                    while (SqlReader.Read())
                    {
                        _InfoPlan InfoPlan = new _InfoPlan();
                        InfoPlan.No_EntPlan = SqlReader.GetString(0);
                        // One UserFilterComponent is reused: assigning XMLFilter and then reading
                        // SQLFilter converts each plan's XML filter into its SQL condition.
                        UserFilter.XMLFilter = SqlReader.GetString(1);
                        InfoPlan.SQLFiltrer = UserFilter.SQLFilter;
                        InfoPlan.NiveauDetail = (ElementDeSaisie)SqlReader.GetInt32(2);
                        InfoPlan.No_Collection = SqlReader.GetString(3);
                        _Operation._EspaceOperation._InfoPlans.Add(InfoPlan);
                        // The collection list stays free of duplicates because it feeds the IN
                        // clause of the collection query.
                        if (_Operation._EspaceOperation._ListCollection.IndexOf(InfoPlan.No_Collection) < 0)
                            _Operation._EspaceOperation._ListCollection.Add(InfoPlan.No_Collection);
                    }
                }
                catch (Exception e)
                {
                    throw new UEG_Exception(e, 16777314, LoadResources.LoadPack.Translate("Lecture des plans"));
                }
                finally
                {
                    if (SqlReader != null) SqlReader.Close(); SqlReader = null;
                }
            }

            // With no plan loaded nothing is written; the else branch only records that the load
            // was done.
            if (_Operation._EspaceOperation._InfoPlans.Count > 0)
            {
                // Execution des sous-instructions
                if (Instructions.Count != 0)
                {
                    // Sub-instructions already attached run before this call's plan writes; the
                    // detplan inserts made below are appended to Instructions afterwards.
                    foreach (Instruction Inst in Instructions)
                        Inst._WriteSql(Operation, Version, NoReturns);
                }

                // Controle des numéros de collection
                if (Operation._EspaceOperation._DicCollection == null) Operation._EspaceOperation._DicCollection = new Dictionary<string, DateTime[]>();
                if (!_Operation._EspaceOperation._Plan)
                {
                    // For each collection this reads its start date and the earliest start date of
                    // any later collection, giving the window [start, next start). For example,
                    // with a start at day 10 and the next collection at day 40, a movement dated
                    // day 39 passes and one dated day 40 does not.
                    string SqlCommandText = string.Format("SELECT DISTINCT c.no_collection, c.date_debut, "
                    + "(SELECT MIN(c1.date_debut) FROM collection AS c1 WHERE c1.date_debut > c.date_debut) "
                    + "FROM collection AS c "
                    + "WHERE no_collection IN({0})", DalvaFen.StringSQL.GenerationIN(
                        _Operation._EspaceOperation._ListCollection));
                    SqlCommand.CommandText = SqlCommandText;
                    IDataReader SqlReader = null;
                    try
                    {
                        SqlReader = SqlCommand.ExecuteReader();
                        while (SqlReader.Read())
                        {
                            // When no later collection exists, the upper bound is
                            // DateTime.MaxValue, so the window has no end.
                            _Operation._EspaceOperation._DicCollection.Add(SqlReader.GetString(0), new DateTime[] { SqlReader.GetDateTime(1), SqlReader.IsDBNull(2) ? DateTime.MaxValue : SqlReader.GetDateTime(2) });
                        }
                    }
                    catch (Exception e)
                    {
                        throw new UEG_Exception(e, 16777314, LoadResources.LoadPack.Translate("Lecture des plans"));
                    }
                    finally
                    {
                        if (SqlReader != null) SqlReader.Close(); SqlReader = null;
                    }
                }

                // Set after both caches are filled, so the loading branches above are skipped for
                // the rest of the operation.
                _Operation._EspaceOperation._Plan = true;

                foreach(_InfoPlan InfoPlan in _Operation._EspaceOperation._InfoPlans)
                {
                    // Controle des collections
                    _InfoPlan _InfoPlan = InfoPlan;
                    // A plan is used only when its collection equals the row's no_collection and a
                    // date window was loaded for that collection.
                    if (_InfoPlan.No_Collection != this.Fields.ValeurChamp("no_collection")
                    || !_Operation._EspaceOperation._DicCollection.ContainsKey(_InfoPlan.No_Collection)) continue;

                    // Tra movements only affect plans whose detail flags include PointDeVente.
                    if ((_TMvt == TypeMouvement.Tra) && ((_InfoPlan.NiveauDetail & ElementDeSaisie.PointDeVente) != ElementDeSaisie.PointDeVente))
                        continue;

                    // Orders are counted regardless of date, while other movements must fall
                    // inside the collection's window.
                    if (_TMvt != TypeMouvement.Cde)
                    {
                        DateTime _Date = StringSQL.FromSQLDateTime(this.Fields.ValeurChamp("date"));
                        if (_Date < _Operation._EspaceOperation._DicCollection[_InfoPlan.No_Collection][0]
                            || _Date >= _Operation._EspaceOperation._DicCollection[_InfoPlan.No_Collection][1]) continue;
                    }

                    // Mise en place de la condition finale
                    string CondBase = string.Format("a.no_magasin = '{0}' AND m.no_marque = '{1}' AND m.no_sous_famille = '{2}' "
                        + "AND m.no_categorie1 = '{3}' AND m.no_categorie2 = '{4}' AND m.no_categorie3 = '{5}' AND m.no_categorie4 = '{6}' "
                        + "AND c.no_niveau1 = '{7}' AND c.no_niveau2 = '{8}' AND c.no_niveau3 = '{9}' AND c.no_niveau4 = '{10}' "
                        + "AND f.no_famille = '{11}' AND f.no_rayon = '{12}'",
                        this.Fields.ValeurChamp("no_magasin"),
                        this.Fields.ValeurChamp("no_marque"),
                        this.Fields.ValeurChamp("no_sous_famille"),
                        this.Fields.ValeurChamp("no_categorie1"),
                        this.Fields.ValeurChamp("no_categorie2"),
                        this.Fields.ValeurChamp("no_categorie3"),
                        this.Fields.ValeurChamp("no_categorie4"),
                        this.Fields.ValeurChamp("no_niveau1"),
                        this.Fields.ValeurChamp("no_niveau2"),
                        this.Fields.ValeurChamp("no_niveau3"),
                        this.Fields.ValeurChamp("no_niveau4"),
                        this.Fields.ValeurChamp("no_famille"),
                        this.Fields.ValeurChamp("no_rayon"));

                    // Controle de la condition
                    string SqlCommandText = "";
                    // Only Npgsql connections are handled, and any other connection throws
                    // TypeBaseNonSupporter. LIMIT 1 is enough because the query only asks whether
                    // at least one article satisfies both the row's attributes and the plan
                    // filter.
                    if (Operation._SqlConnection is NpgsqlConnection) SqlCommandText = string.Format("SELECT no_article FROM article AS a "
                        + "LEFT JOIN critmod AS c ON(c.no_critmod = a.no_critmod) "
                        + "LEFT JOIN modele AS m ON(m.no_modele = c.no_modele) "
                        + "LEFT JOIN sous_famille AS sf ON(sf.no_sous_famille = m.no_sous_famille) "
                        + "LEFT JOIN famille AS f ON(f.no_famille = sf.no_famille) "
                        + "WHERE {1} AND {0} LIMIT 1", _InfoPlan.SQLFiltrer, CondBase);
                    else throw new TypeBaseNonSupporter();

                    SqlCommand.CommandText = SqlCommandText;
                    object Scalar = SqlCommand.ExecuteScalar();
                    // A non-null result means the plan applies to this movement.
                    if (Scalar != null && Scalar != DBNull.Value)
                    {
                        // Identifies the target detplan rows: the plan number plus one equality
                        // for each flag set in NiveauDetail, using the column name from
                        // TagNInterne and the row's value. The zero value and Taille are skipped;
                        // for a plan flagged PointDeVente and Taille, only the PointDeVente column
                        // is added here and sizes are handled per line.
                        string Condition = string.Format("no_entplan = '{0}'", _InfoPlan.No_EntPlan);
                        foreach (ElementDeSaisie EDA in Enum.GetValues(typeof(ElementDeSaisie)))
                        {
                            if ((EDA == 0)
                            || (_InfoPlan.NiveauDetail & EDA) == 0
                            || EDA == ElementDeSaisie.Taille) continue;
                            string NomChamp = DalvaFen.TagNInterne.Return(_InfoPlan.NiveauDetail & EDA);
                            Condition += string.Format(" AND {0} = '{1}'", NomChamp, Fields.ValeurChamp(NomChamp));
                        }

                        // Ecriture dans les plans
                        if ((_InfoPlan.NiveauDetail & ElementDeSaisie.Taille) != ElementDeSaisie.Taille)
                        {
                            int TmpQte = 0;
                            decimal TmpPA = 0;
                            foreach (NiveauTaille NT in _NTailles)
                            {
                                NiveauTaille _NT = NT;
                                TmpQte += _NT.Qte;
                                TmpPA += _NT.PA;
                            }

                            NiveauTaille TmpNT = new NiveauTaille();
                            TmpNT.PA = TmpPA;
                            TmpNT.Qte = TmpQte;

                            List<NiveauTaille> ListTmp = new List<NiveauTaille>();
                            ListTmp.Add(TmpNT);

                            _Enregistrement(ListTmp, Condition, _InfoPlan);
                        }
                        else
                        {
                            // NiveauTaille is a class, so setting No_LibTailleMapp changes the
                            // objects in the shared list itself, including the list held by the
                            // GenPlan that created this instance.
                            if (!_MappTaille)
                            {
                                foreach (NiveauTaille T in _NTailles)
                                {
                                    NiveauTaille _T = T;
                                    _T.No_LibTailleMapp = _ReturnRNoInterne("no_libtaille", _T.No_LibTaille, "libtaille");
                                }
                                _MappTaille = true;
                            }
                            _Enregistrement(_NTailles, Condition, _InfoPlan);
                        }
                    }
                }
            }
            else
            {
                _Operation._EspaceOperation._Plan = true;
            }

            TypeInstruction = TypeInstruction.Replicateur;

            NoReturns.Add(NoReturn);
        }

        /// <summary>
        /// Writes each size line into detplan by adding to the existing totals. If exactly one row
        /// is updated the line is done, and more than one updated row raises an exception. If no
        /// row is updated, a detplan row is inserted at once through an InstructionInsert, which is
        /// then kept in Instructions.
        /// </summary>
        private void _Enregistrement(List<NiveauTaille> List, string Condition, _InfoPlan InfoPlan)
        {
            NoReturns NoReturns = new NoReturns();
            string CondTaille = "";

            foreach (NiveauTaille NT in List)
            {
                // A line with a size adds the mapped size number to the condition; a summed line
                // with an empty size uses the plan condition alone.
                if (NT.No_LibTaille != "") CondTaille = Condition + string.Format(" AND no_libtaille = '{0}'", NT.No_LibTailleMapp);
                else CondTaille = Condition;

                IDbCommand SqlCommand = _Operation._SqlConnection.CreateCommand();
                string SqlCommandText = "";
                // Orders accumulate into qterestcde/parestcde and other movements into
                // qteencours/paencours; the insert below uses the same pair, so both paths fill
                // the same columns.
                if (_TMvt == TypeMouvement.Cde)
                {
                    SqlCommandText = string.Format("UPDATE detplan SET qterestcde = qterestcde + {0}, parestcde = parestcde + {1} WHERE {2}", NT.Qte, StringSQL.FormatSQLDecimal(NT.PA), CondTaille);
                }
                else
                {
                    SqlCommandText = string.Format("UPDATE detplan SET qteencours = qteencours + {0}, paencours = paencours + {1} WHERE {2}", NT.Qte, StringSQL.FormatSQLDecimal(NT.PA), CondTaille);
                }
                SqlCommand.CommandText = SqlCommandText;

                int i = SqlCommand.ExecuteNonQuery();
                // More than one affected row means the condition does not single out one detail
                // row, and the whole write is aborted with "Ecriture de plan multiple".
                if (i > 1)
                {
                    throw new UEG_Exception(16777314, LoadResources.LoadPack.Translate("Ecriture de plan multiple"));
                }
                else if (i == 0)
                {
                    // The insert carries the same key columns as the update condition (plan
                    // number, detail-level columns, size), so the next movement for that key
                    // updates this row instead of inserting another.
                    Fields Fields = new Fields();
                    Fields.Add(new Field("no_entplan", InfoPlan.No_EntPlan));

                    foreach (ElementDeSaisie EDS in Enum.GetValues(typeof(ElementDeSaisie)))
                    {
                        if (EDS == 0
                            || (InfoPlan.NiveauDetail & EDS) == 0
                            || EDS == ElementDeSaisie.Taille) continue;

                        string NomChamp = DalvaFen.TagNInterne.Return(InfoPlan.NiveauDetail & EDS);

                        Fields.Add(new Field(NomChamp, this.Fields.ValeurChamp(NomChamp)));
                    }

                    if (NT.No_LibTaille != "")
                    {
                        Fields.Add(new Field("no_libtaille", NT.No_LibTailleMapp));
                    }

                    Field Qte = null;
                    Field PA = null;

                    if (_TMvt == TypeMouvement.Cde)
                    {
                        // For a new row the initial totals are simply this line's quantity and
                        // amount.
                        Qte = new Field("qterestcde", NT.Qte);
                        PA = new Field("parestcde", NT.PA);
                    }
                    else
                    {
                        Qte = new Field("qteencours", NT.Qte);
                        PA = new Field("paencours", NT.PA);
                    }

                    Fields.Add(Qte);
                    Fields.Add(PA);

                    InstructionInsert InstPlan = new InstructionInsert("detplan", Fields.ToArray());
                    // Executed immediately with version 1 and a local NoReturns, so its NoReturn
                    // entries do not reach the caller's list.
                    InstPlan._WriteSql(_Operation, 1, NoReturns);
                    Fields.Remove(Qte);
                    Fields.Remove(PA);

                    // The executed insert is kept as a sub-instruction of this instruction.
                    Instructions.Add(InstPlan);
                }
            }
        }

        /// <summary>
        /// True when the movement type is below Channel and is none of Export, Import, CodIntRemp
        /// or InvInitial; SqlTypeMvt expresses the same rule in SQL.
        /// </summary>
        public static bool GetTypeMvt(TypeMvt Type)
        {
            return !(Type >= TypeMvt.Channel || Type == TypeMvt.Export || Type == TypeMvt.Import || Type == TypeMvt.CodIntRemp || Type == TypeMvt.InvInitial);
        }

        /// <summary>
        /// Builds a WHERE fragment on `&lt;Alias&gt;.flag_type` using the enum's integer values;
        /// for alias "m" it yields "m.flag_type &lt; …" followed by four `&lt;&gt;` tests, one for
        /// each excluded type.
        /// </summary>
        public static string SqlTypeMvt(string Alias)
        {
            return string.Format("{0}.flag_type < {1} AND {0}.flag_type <> {2} AND {0}.flag_type <> {3} AND {0}.flag_type <> {4} AND {0}.flag_type <> {5}",
                Alias, (int)TypeMvt.Channel, (int)TypeMvt.Export, (int)TypeMvt.Import, (int)TypeMvt.CodIntRemp, (int)TypeMvt.InvInitial);
        }
    }
#endregion //InstPlanAchat
} 

#region Classe Generale d'Instrcution de Resynchronisation
namespace RepGestionBase.Replication
{
    /// <summary>
    /// Instruction bound to rep_sync that rebuilds the resynchronisation requests rather than
    /// inserting the row it carries.
    /// </summary>
    [Serializable()]
    public class InstGeneralResync : InstructionInsert
    {
        [DefaultValue(false)]
        public bool DoSync = false;

        public InstGeneralResync()
        {
            _Table = "rep_sync";
        }

        public InstGeneralResync(bool DoSync)
            : this()
        {
            this.DoSync = DoSync;
        }

        protected internal override string _SqlQuery()
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Every run deletes all rows of rep_sync. When DoSync is true, it then inserts one
        /// Requested row for each replicator with quarantaine = 0, using a number from CalNoInterne
        /// and a UTC timestamp as both request and modification date.
        /// </summary>
        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);

            NoReturn NoReturn = new NoReturn(this, Table);

            // Destruction absolues des demandes
            IDbCommand SqlCommand = _Operation._SqlConnection.CreateCommand();
            SqlCommand.CommandText = "DELETE FROM rep_sync";
            SqlCommand.ExecuteNonQuery();

            if (this.DoSync)
            {
                // All replicator numbers are read and the reader is closed before any insert runs
                // on the same connection.
                List<string> _ListReplicateur = new List<string>();

                SqlCommand = _Operation._SqlConnection.CreateCommand();
                SqlCommand.CommandText = "SELECT no_rep_replicateur FROM rep_replicateur AS r WHERE r.quarantaine = 0";
                IDataReader SqlReader = null;
                SqlReader = SqlCommand.ExecuteReader();
                try
                {
                    while (SqlReader.Read())
                    {
                        _ListReplicateur.Add(SqlReader.GetString(0));
                    }
                }
                finally
                {
                    SqlReader.Close();
                }

                foreach (string No_Replicateur in _ListReplicateur)
                {
                    SqlCommand = _Operation._SqlConnection.CreateCommand();
                    SqlCommand.CommandText = string.Format("INSERT INTO rep_sync (no_rep_replicateur, date_request, date_modif, state, no_rep_sync) "
                        + "VALUES ('{0}', '{1}', '{1}', '{2}', '{3}')", 
                        No_Replicateur, 
                        StringSQL.FormatSQLDate(System.DateTime.Now.ToUniversalTime()), 
                        Convert.ToString(Convert.ToInt32(RepSyncStates.Requested)), 
                        CalNoInterne());
                    SqlCommand.ExecuteNonQuery();
                }
            }

            this.TypeInstruction = TypeInstruction.Replicateur;
            NoReturns.Add(NoReturn);
        }
    }
}
#endregion //InstGeneralResync

#region Classe d'Instrcution de Mise à jour Article de base
namespace RepGestionBase.Replication
{

    /// <summary>
    /// Classe InstructionIU / MAJ Article Base 
    /// </summary>
    public class InstMajArticle : InstructionIU
    {
        /// <summary>
        /// Selects how `_SqlQuery` writes each column: true assigns the value, false adds it to the
        /// current value.
        /// </summary>
        private bool _Fixe = false;

        [DefaultValue(false)]
        [XmlAttribute("Fixe")]
        public bool Fixe
        {
            get { return _Fixe; }
            set { _Fixe = value; }
        }

        public InstMajArticle()
        {

        }

        /// <summary>
        /// The no_article key field is placed first, then the caller's fields are appended;
        /// `_SqlQuery` skips the key when building the SET list.
        /// </summary>
        public InstMajArticle(string No_Interne, bool Fixe, Field[] Field)
            : base("article", new Field[] { new Field("no_article", No_Interne) })
        {
            this.Fields.Add(Field);
            _Fixe = Fixe;
        }

        /// <summary>
        /// Builds "UPDATE article SET … WHERE no_article = …" from every non-key field. For
        /// example, a field qte with value 2 gives "qte = '2'" when Fixe is set and "qte = qte +
        /// '2'" otherwise; Substring(2) drops the space and comma that precede the first item. With
        /// no field besides the key, it throws UEG_Exception 16777305.
        /// </summary>
        protected internal override string _SqlQuery()
        {
            string Sql = "UPDATE article SET {0} WHERE no_article = '{1}'";
            string Requete = "";
            foreach (Field F in Fields)
            {
                if (F.Champ == "no_article") continue;
                else if (_Fixe) Requete += string.Format(" , {0} = '{1}'", F.Champ, F.Value);
                else Requete += string.Format(" , {0} = {0} + '{1}'", F.Champ, F.Value);
            }
            if (Requete.Length > 0)
            {
                Requete = Requete.Substring(2);
            }
            else
            {
                throw new UEG_Exception(16777305);
            }
            return string.Format(Sql, Requete, Fields.ValeurChamp("no_article"));
        }

        /// <summary>
        /// Runs the UPDATE built by `_SqlQuery`. When no article row is affected, the UEG_Exception
        /// raised inside the try is caught and rethrown as UEG_Exception 16777267 carrying the SQL
        /// text, like any other failure.
        /// </summary>
        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);

            NoReturn NoReturn = new NoReturn(this, Table);

            // Conversion des numeros internes
            _ChangeNumeroKey();

            string Sql = _SqlQuery();

            IDbCommand SqlCommand = _Operation._SqlConnection.CreateCommand();
            if (Sql.Length > 0)
            {
                SqlCommand.CommandText = Sql;
                try
                {
                    if (SqlCommand.ExecuteNonQuery() < 1)
                    {
                        throw new UEG_Exception(16777285, "");
                    }
                }
                catch (Exception e)
                {
                    throw new UEG_Exception(e, 16777267, Sql);
                }
            }

            this.TypeInstruction = TypeInstruction.Replicateur;

            NoReturns.Add(NoReturn);
        }
    }
}
#endregion //InstMajArticle


#region Classe d'Instrcution de Commande

namespace RepGestionBase.Replication
{

    /// <summary>
    /// Instruction that executes a caller-supplied SQL format string for a table, optionally bound
    /// to one internal number, and then runs its sub-instructions.
    /// </summary>
    public class InstCommande : InstructionIU
    {
        private string _CommandeSQL = "";

        private string _No_Interne = "";

        [XmlAttribute("No")]
        public string No_Interne
        {
            get { return _No_Interne; }
            set { _No_Interne = value; }
        }

        [XmlAttribute("ComSQL")]
        public string CommandeSQL
        {
            get { return _CommandeSQL; }
            set { _CommandeSQL = value; }
        }

        public InstCommande()
        {

        }

        public InstCommande(string Table, string CommandeSQL)
        {
            _Table = Table;
            _CommandeSQL = CommandeSQL;
        }

        public InstCommande(string Table, string CommandeSQL, string No_Interne)
            : this(Table, CommandeSQL)
        {
            _No_Interne = No_Interne;
        }

        /// <summary>
        /// CommandeSQL is a string.Format template: {0} is replaced by the value of the field named
        /// by ChampInterne(). For example, "DELETE FROM t WHERE no_t = '{0}'" with No "X" yields "…
        /// no_t = 'X'".
        /// </summary>
        protected internal override string _SqlQuery()
        {
            return string.Format(CommandeSQL, this.Fields.ValeurChamp(this.ChampInterne()));
        }

        protected internal override void _WriteSql(Operation Operation, double Version, NoReturns NoReturns)
        {
            _InitEnvironement(Operation);

            NoReturn NoReturn = new NoReturn(this, Table);

            // A non-empty No_Interne is added as a field under the internal-number column before
            // `_ChangeNumeroKey` runs, so it is among the fields present when numbers are
            // converted.
            if (_No_Interne != "")
            {
                this.Fields.Add(new Field(this.ChampInterne(), _No_Interne));
            }
            // Conversion des numeros internes
            _ChangeNumeroKey();

            _Execute();

            this.TypeInstruction = TypeInstruction.Replicateur;
            // Sub-instructions run only after this instruction's own statement and after its type
            // has been switched to Replicateur, sharing the caller's NoReturns.
            if (Instructions.Count != 0)
            {
                foreach (Instruction Inst in Instructions)
                    Inst._WriteSql(Operation, Version, NoReturns);
            }

            NoReturns.Add(NoReturn);
        }
    }
}
#endregion //InstCommande
